/*
 * Turns one element, given by its guid, into an IFC4 entity object, with one static builder per
 * element kind. Each builder reads string and double properties for that guid from the export
 * context. It maps the stored predefined-type text onto the entity's enum through a case-sensitive
 * switch. It then calls the entity constructor with the shared attribute sequence: database, next
 * id, guid, owner history, name, description, object type, placement, representation and tag,
 * followed by any kind-specific attributes. Values the target enum cannot hold become USERDEFINED,
 * and where no object type is stored the original text is kept in a synthesized object type.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        #region Ifc4_Add2_Tc1.IfcStairFlight.cs

        /// <summary>
        /// Builds an IfcStairFlight from the guid's properties. Only the predefined type is
        /// translated; every other attribute is either fetched through the context helpers or, for
        /// the four numeric attributes, written as null.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1StairFlight(QGuid guid, ExportContext ctx)
        {
            // A missing key and a stored property without a value both give null here, so the
            // switch cannot tell them apart and both end in the default branch.
            var partitioningEnumString =
                    ctx.Properties.StringProperties.TryGetValue(
                            guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcStairFlight_PredefinedType), out var partitioningEnumStringProp) &&
                    partitioningEnumStringProp.HasValue
                    ? partitioningEnumStringProp.Value
                    : null;
            IfcStairFlightTypeEnum partitioningEnum;
            // The switch is ordinal and case-sensitive, so "straight" in lower case does not match
            // STRAIGHT and falls to the default branch as NULL.
            switch (partitioningEnumString)
            {
                // NOTDEFINED maps to the NULL enum member. The constructor call below turns NULL
                // into a null entry, so the value is exported as absent rather than as NOTDEFINED.
                case "NOTDEFINED":
                    partitioningEnum =
                            IfcStairFlightTypeEnum.NULL;
                    break;
                case "STRAIGHT":
                    partitioningEnum =
                            IfcStairFlightTypeEnum.STRAIGHT;
                    break;
                case "WINDER":
                    partitioningEnum =
                            IfcStairFlightTypeEnum.WINDER;
                    break;
                case "SPIRAL":
                    partitioningEnum =
                            IfcStairFlightTypeEnum.SPIRAL;
                    break;
                case "CURVED":
                    partitioningEnum =
                            IfcStairFlightTypeEnum.CURVED;
                    break;
                case "FREEFORM":
                    partitioningEnum =
                            IfcStairFlightTypeEnum.FREEFORM;
                    break;
                case "USERDEFINED":
                    partitioningEnum =
                            IfcStairFlightTypeEnum.USERDEFINED;
                    break;
                // This branch catches null (no property or no value) and any text not listed
                // above. All of these are exported as a null predefined type without any error.
                default:
                    partitioningEnum =
                            IfcStairFlightTypeEnum.NULL;
                    break;
            }
            // The four Entry<int>/Entry<double> arguments always carry DataEntry.Null with zero
            // payloads, so these attributes are never filled from the element. The last argument
            // is flagged Value only when the switch produced a member other than NULL. For
            // example, "SPIRAL" gives (Value, SPIRAL), and "NOTDEFINED" gives (Null, NULL).
            return new IfcStairFlight(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                    new Entry<int>(DataEntry.Null, 0),
                    new Entry<int>(DataEntry.Null, 0),
                    new Entry<double>(DataEntry.Null, 0d),
                    new Entry<double>(DataEntry.Null, 0d),
                    new Entry<IfcStairFlightTypeEnum>(
                            partitioningEnum == IfcStairFlightTypeEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, partitioningEnum));
        }

        #endregion // Ifc4_Add2_Tc1.IfcStairFlight.cs

        #region Ifc4_Add2_Tc1.IfcTrackElement.cs

        /// <summary>
        /// Exports the element as an IfcBuildingElementProxy, not as a track-specific entity. Every
        /// track-specific predefined type is collapsed to USERDEFINED, and the original text is
        /// carried in the object type when no object type is already stored.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1TrackElement(QGuid guid, ExportContext ctx)
        {
            // Null here means no usable predefined type. It also blocks the object-type synthesis
            // below, because that path needs the switch to have produced USERDEFINED.
            var predefinedTypeString =
                    ctx.Properties.StringProperties.TryGetValue(
                            guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcTrackElement_PredefinedType), out var predefinedTypeStringProp) &&
                    predefinedTypeStringProp.HasValue
                    ? predefinedTypeStringProp.Value
                    : null;

            IfcBuildingElementProxyTypeEnum predefinedType;

            // The eight track-specific names have no proxy counterpart, so each maps to
            // USERDEFINED. Any text outside this list, including null, ends as NULL and is
            // exported as absent.
            switch (predefinedTypeString)
            {
                case "BLOCKINGDEVICE": // Not supported, use userdefined
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "DERAILER": // Not supported, use userdefined
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "FROG": // Not supported, use userdefined
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "HALF_SET_OF_BLADES": // Not supported, use userdefined
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "SLEEPER": // Not supported, use userdefined
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "SPEEDREGULATOR": // Not supported, use userdefined
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "TRACKENDOFALIGNMENT": // Not supported, use userdefined
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "VEHICLESTOP": // Not supported, use userdefined
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                // A literal USERDEFINED also maps to USERDEFINED. It is excluded from object-type
                // synthesis below, so the element's own object type, if any, is used unchanged.
                case "USERDEFINED":
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.NULL;
                    break;
                // Unknown text is dropped completely, not preserved as USERDEFINED. Only the names
                // listed above get the object-type treatment.
                default:
                    predefinedType =
                            IfcBuildingElementProxyTypeEnum.NULL;
                    break;
            }

            // The stored object type is read after the switch because the synthesis test needs
            // both the mapped enum and the raw string.
            var objectType = ctx.Properties.StringProperties.TryGetValue(
                    guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                    out var objectTypeStringProperty) && objectTypeStringProperty.HasValue
                    ? objectTypeStringProperty.Value : null;

            // Synthesis happens only when all three conditions hold. Example: "FROG" with no
            // stored object type gives USERDEFINED plus the object type
            // "Ifc4x3.IfcTrackElement.FROG". "FROG" with a stored object type "Rail part" keeps
            // "Rail part", and the FROG text is not exported.
            if (predefinedType == IfcBuildingElementProxyTypeEnum.USERDEFINED
                            && predefinedTypeString != "USERDEFINED"
                            && objectType == null) // avoid potential collision
            {
                // The result is the literal prefix followed by the untouched predefined-type text.
                // Because predefinedType can only be USERDEFINED here for a listed name, this text
                // is never null.
                objectType = "Ifc4x3.IfcTrackElement." + predefinedTypeString;
            }

            // Unlike the builders that call StringPropertyToObteviaString for the object type,
            // this one builds the entry itself. A non-null objectType is spawned as a string in
            // ctx.Database and referenced by its IfcId under DataEntry.Value. Otherwise a null
            // entry holding IfcId.Null is written.
            return new IfcBuildingElementProxy(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    objectType != null
                        ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId)
                        : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                    new Entry<IfcBuildingElementProxyTypeEnum>(
                            predefinedType == IfcBuildingElementProxyTypeEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, predefinedType));
        }

        #endregion // Ifc4_Add2_Tc1.IfcTrackElement.cs

        #region Ifc4_Add2_Tc1.IfcWall.cs

        /// <summary>
        /// Builds an IfcWall. The standard IFC4 wall types are mapped one to one. Two further names
        /// are folded into USERDEFINED with a synthesized object type, following the same rules as
        /// the track element builder.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1Wall(QGuid guid, ExportContext ctx)
        {
            var predefinedTypeString =
                    ctx.Properties.StringProperties.TryGetValue(
                            guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcWall_PredefinedType), out var predefinedTypeStringProp) &&
                    predefinedTypeStringProp.HasValue
                    ? predefinedTypeStringProp.Value
                    : null;
            IfcWallTypeEnum predefinedType;
            // Comparison is exact text, so only these upper-case spellings are recognised.
            // Everything else, including null, reaches the default branch.
            switch (predefinedTypeString)
            {
                case "NOTDEFINED":
                    predefinedType =
                            IfcWallTypeEnum.NULL;
                    break;
                case "MOVABLE":
                    predefinedType =
                            IfcWallTypeEnum.MOVABLE;
                    break;
                case "PARAPET":
                    predefinedType =
                            IfcWallTypeEnum.PARAPET;
                    break;
                case "PARTITIONING":
                    predefinedType =
                            IfcWallTypeEnum.PARTITIONING;
                    break;
                case "PLUMBINGWALL":
                    predefinedType =
                            IfcWallTypeEnum.PLUMBINGWALL;
                    break;
                case "SHEAR":
                    predefinedType =
                            IfcWallTypeEnum.SHEAR;
                    break;
                case "SOLIDWALL":
                    predefinedType =
                            IfcWallTypeEnum.SOLIDWALL;
                    break;
                case "STANDARD":
                    predefinedType =
                            IfcWallTypeEnum.STANDARD;
                    break;
                case "POLYGONAL":
                    predefinedType =
                            IfcWallTypeEnum.POLYGONAL;
                    break;
                case "ELEMENTEDWALL":
                    predefinedType =
                            IfcWallTypeEnum.ELEMENTEDWALL;
                    break;
                case "USERDEFINED":
                    predefinedType =
                            IfcWallTypeEnum.USERDEFINED;
                    break;
                // RETAININGWALL and WAVEWALL both become USERDEFINED. When no object type is
                // stored, the original name survives as "Ifc4x3.IfcWall.RETAININGWALL" or
                // "Ifc4x3.IfcWall.WAVEWALL".
                case "RETAININGWALL": // Not supported, use userdefined
                    predefinedType =
                            IfcWallTypeEnum.USERDEFINED;
                    break;
                case "WAVEWALL":
                    predefinedType =
                            IfcWallTypeEnum.USERDEFINED;
                    break;
                // Unknown or missing text becomes NULL and is exported as an absent predefined
                // type. No object type is synthesized for it.
                default:
                    predefinedType =
                            IfcWallTypeEnum.NULL;
                    break;
            }

            // Read after the mapping because the synthesis test below combines this value with the
            // mapped enum and the raw text.
            var objectType = ctx.Properties.StringProperties.TryGetValue(
                    guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                    out var objectTypeStringProperty) && objectTypeStringProperty.HasValue
                    ? objectTypeStringProperty.Value : null;

            // The middle test stops a literal USERDEFINED from producing
            // "Ifc4x3.IfcWall.USERDEFINED". The last test means a stored object type always takes
            // priority over the synthesized one.
            if (predefinedType == IfcWallTypeEnum.USERDEFINED
                            && predefinedTypeString != "USERDEFINED"
                            && objectType == null) // avoid potential collision
            {
                objectType = "Ifc4x3.IfcWall." + predefinedTypeString;
            }

            // The object type goes in the seventh position, after the description. It is a spawned
            // string reference when objectType is set and a null entry otherwise. The predefined
            // type is null only for the NULL member.
            return new IfcWall(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    objectType != null 
                        ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId) 
                        : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                    new Entry<IfcWallTypeEnum>(
                            predefinedType == IfcWallTypeEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, predefinedType));
        }

        #endregion // Ifc4_Add2_Tc1.IfcWall.cs

        #region Ifc4_Add2_Tc1.IfcWindow.cs

        /// <summary>
        /// Builds an IfcWindow from two independently mapped enums, the predefined type and the
        /// partitioning type. It also passes overall height and width and a free-text user-defined
        /// partitioning type. Unlike the wall, alarm, flow instrument and track element builders,
        /// it does no object-type synthesis.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1Window(QGuid guid, ExportContext ctx)
        {
            // Null when the key is missing or the stored property has no value. Either way the
            // switch below yields NULL.
            string predefinedTypeEnumString =
                    ctx.Properties.StringProperties.TryGetValue(
                            guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcWindow_PredefinedType),
                            out var predefinedTypeEnumStringProp) &&
                    predefinedTypeEnumStringProp.HasValue
                    ? predefinedTypeEnumStringProp.Value
                    : null;
            IfcWindowTypeEnum predefinedType;
            // Only WINDOW, SKYLIGHT, LIGHTDOME and USERDEFINED give a value. NOTDEFINED, null and
            // unrecognised text are all exported as a null predefined type.
            switch (predefinedTypeEnumString)
            {
                case "NOTDEFINED":
                    predefinedType =
                            IfcWindowTypeEnum.NULL;
                    break;
                case "WINDOW":
                    predefinedType =
                            IfcWindowTypeEnum.WINDOW;
                    break;
                case "SKYLIGHT":
                    predefinedType =
                            IfcWindowTypeEnum.SKYLIGHT;
                    break;
                case "LIGHTDOME":
                    predefinedType =
                            IfcWindowTypeEnum.LIGHTDOME;
                    break;
                case "USERDEFINED":
                    predefinedType =
                            IfcWindowTypeEnum.USERDEFINED;
                    break;
                default:
                    predefinedType =
                            IfcWindowTypeEnum.NULL;
                    break;
            }

            // The partitioning type is read from its own property path, separate from the
            // predefined type. One of them can be present while the other is absent.
            string partitioningTypeEnumString =
                    ctx.Properties.StringProperties.TryGetValue(
                            guid, new FullPropertyPathId(EntityPropertyPathEnum.PartitioningType),
                            out var partitioningTypeEnumStringProp) &&
                    partitioningTypeEnumStringProp.HasValue
                    ? partitioningTypeEnumStringProp.Value
                    : null;
            IfcWindowTypePartitioningEnum partitioningType;
            // Exact-text mapping onto the partitioning enum. There is no folding to USERDEFINED
            // here, so an unlisted layout name is exported as absent.
            switch (partitioningTypeEnumString)
            {
                case "SINGLE_PANEL":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.SINGLE_PANEL;
                    break;
                case "DOUBLE_PANEL_VERTICAL":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.DOUBLE_PANEL_VERTICAL;
                    break;
                case "DOUBLE_PANEL_HORIZONTAL":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.DOUBLE_PANEL_HORIZONTAL;
                    break;
                case "TRIPLE_PANEL_VERTICAL":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.TRIPLE_PANEL_VERTICAL;
                    break;
                case "TRIPLE_PANEL_BOTTOM":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.TRIPLE_PANEL_BOTTOM;
                    break;
                case "TRIPLE_PANEL_TOP":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.TRIPLE_PANEL_TOP;
                    break;
                case "TRIPLE_PANEL_LEFT":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.TRIPLE_PANEL_LEFT;
                    break;
                case "TRIPLE_PANEL_RIGHT":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.TRIPLE_PANEL_RIGHT;
                    break;
                case "TRIPLE_PANEL_HORIZONTAL":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.TRIPLE_PANEL_HORIZONTAL;
                    break;
                case "USERDEFINED":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    partitioningType =
                            IfcWindowTypePartitioningEnum.NULL;
                    break;
                // Covers NOTDEFINED, null and any unknown text. All of them give NULL and so a
                // null partitioning entry.
                default:
                    partitioningType =
                            IfcWindowTypePartitioningEnum.NULL;
                    break;
            }

            // Height and width come from DoublePropertyToDefaultUnits, the only double conversions
            // in these builders. The partitioning entry is flagged Value only for a mapped member.
            // UserDefinedPartitioningType is passed as read, whatever partitioningType resolved
            // to.
            return new IfcWindow(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                    ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.OverallHeight)),
                    ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.OverallWidth)),
                    new Entry<IfcWindowTypeEnum>(
                            predefinedType == IfcWindowTypeEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, predefinedType),
                    new Entry<IfcWindowTypePartitioningEnum>(
                            partitioningType == IfcWindowTypePartitioningEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, partitioningType),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedPartitioningType)));
        }

        #endregion // Ifc4_Add2_Tc1.IfcWindow.cs

        #region Ifc4_Add2_Tc1.IfcCivilElement.cs

        /// <summary>
        /// IfcCivilElement has no predefined type here, so the builder passes only the shared
        /// attributes. Name and tag go through the compact string helper, while description and
        /// object type use the plain one.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1CivilElement(QGuid guid, ExportContext ctx)
        {
            return new IfcCivilElement(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid,
                        new FullPropertyPathId(EntityPropertyPathEnum.Tag)));
        }

        #endregion // Ifc4_Add2_Tc1.IfcCivilElement.cs

        #region Ifc4_Add2_Tc1.IfcDistributionElement.cs

        /// <summary>
        /// Same attribute sequence as the civil element builder, with no enum mapping and no
        /// kind-specific attributes.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1DistributionElement(QGuid guid, ExportContext ctx)
        {
            return new IfcDistributionElement(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid,
                        new FullPropertyPathId(EntityPropertyPathEnum.Tag)));
        }

        #endregion // Ifc4_Add2_Tc1.IfcDistributionElement.cs

        #region Ifc4_Add2_Tc1.IfcDistributionControlElement.cs

        /// <summary>
        /// Identical in shape to the distribution element builder, differing only in the entity
        /// constructed.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1DistributionControlElement(QGuid guid, ExportContext ctx)
        {
            return new IfcDistributionControlElement(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid,
                        new FullPropertyPathId(EntityPropertyPathEnum.Tag)));
        }

        #endregion // Ifc4_Add2_Tc1.IfcDistributionControlElement.cs

        #region Ifc4_Add2_Tc1.IfcActuator.cs

        /// <summary>
        /// Builds an IfcActuator. Its predefined type is mapped one to one, with no USERDEFINED
        /// folding and no object-type synthesis.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1Actuator(QGuid guid, ExportContext ctx)
        {
            string predefinedTypeEnumString =
                ctx.Properties.StringProperties.TryGetValue(
                        guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcActuator_PredefinedType),
                        out var predefinedTypeEnumStringProp) &&
                predefinedTypeEnumStringProp.HasValue
                        ? predefinedTypeEnumStringProp.Value
                        : null;
            IfcActuatorTypeEnum predefinedType;
            // The five actuator kinds and USERDEFINED give values. Any other text, including
            // lower-case spellings and null, reaches NULL.
            switch (predefinedTypeEnumString)
            {
                case "ELECTRICACTUATOR":
                    predefinedType =
                            IfcActuatorTypeEnum.ELECTRICACTUATOR;
                    break;
                case "HANDOPERATEDACTUATOR":
                    predefinedType =
                            IfcActuatorTypeEnum.HANDOPERATEDACTUATOR;
                    break;
                case "HYDRAULICACTUATOR":
                    predefinedType =
                            IfcActuatorTypeEnum.HYDRAULICACTUATOR;
                    break;
                case "PNEUMATICACTUATOR":
                    predefinedType =
                            IfcActuatorTypeEnum.PNEUMATICACTUATOR;
                    break;
                case "THERMOSTATICACTUATOR":
                    predefinedType =
                            IfcActuatorTypeEnum.THERMOSTATICACTUATOR;
                    break;
                case "USERDEFINED":
                    predefinedType =
                            IfcActuatorTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedType =
                            IfcActuatorTypeEnum.NULL;
                    break;
                // Unknown text is not kept anywhere. The actuator is exported with a null
                // predefined type.
                default:
                    predefinedType =
                            IfcActuatorTypeEnum.NULL;
                    break;
            }

            // The object type is taken directly from the stored property, because this builder
            // never rewrites it.
            return new IfcActuator(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                    new Entry<IfcActuatorTypeEnum>(
                            predefinedType == IfcActuatorTypeEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, predefinedType));
        }

        #endregion // Ifc4_Add2_Tc1.IfcActuator.cs

        #region Ifc4_Add2_Tc1.IfcAlarm.cs

        /// <summary>
        /// Builds an IfcAlarm. The standard alarm types are mapped directly. Two extra names become
        /// USERDEFINED, with their text preserved in a synthesized object type when none is stored.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1Alarm(QGuid guid, ExportContext ctx)
        {
            var predefinedTypeEnumString = ctx.Properties.StringProperties.TryGetValue(
                    guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcAlarm_PredefinedType),
                    out var predefinedTypeEnumStringProp) && predefinedTypeEnumStringProp.HasValue
                    ? predefinedTypeEnumStringProp.Value
                    : null;
            IfcAlarmTypeEnum predefinedType;
            // The case list includes both the IFC4 members and the two extra names. Anything
            // unlisted falls to NULL.
            switch (predefinedTypeEnumString)
            {
                case "BELL":
                    predefinedType =
                            IfcAlarmTypeEnum.BELL;
                    break;
                case "BREAKGLASSBUTTON":
                    predefinedType =
                            IfcAlarmTypeEnum.BREAKGLASSBUTTON;
                    break;
                case "LIGHT":
                    predefinedType =
                            IfcAlarmTypeEnum.LIGHT;
                    break;
                case "MANUALPULLBOX":
                    predefinedType =
                            IfcAlarmTypeEnum.MANUALPULLBOX;
                    break;
                case "SIREN":
                    predefinedType =
                            IfcAlarmTypeEnum.SIREN;
                    break;
                case "WHISTLE":
                    predefinedType =
                            IfcAlarmTypeEnum.WHISTLE;
                    break;
                case "USERDEFINED":
                    predefinedType =
                            IfcAlarmTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedType =
                            IfcAlarmTypeEnum.NULL;
                    break;
                // RAILWAYCROCODILE and RAILWAYDETONATOR map to USERDEFINED so that the synthesis
                // step below can record which one was meant.
                case "RAILWAYCROCODILE": // Customized.
                    predefinedType =
                                IfcAlarmTypeEnum.USERDEFINED;
                    break;
                case "RAILWAYDETONATOR": // Customized.
                    predefinedType =
                                IfcAlarmTypeEnum.USERDEFINED;
                    break;
                default:
                    predefinedType =
                            IfcAlarmTypeEnum.NULL;
                    break;
            }

            // Must follow the switch, since the condition below depends on the mapped
            // predefinedType.
            var objectType = ctx.Properties.StringProperties.TryGetValue(
                guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType), out var objectTypeStringProperty) && objectTypeStringProperty.HasValue
                    ? objectTypeStringProperty.Value : null;

            // Same three-part test as the wall builder. For example, "RAILWAYDETONATOR" with no
            // stored object type exports USERDEFINED with the object type
            // "Ifc4x3.IfcAlarm.RAILWAYDETONATOR". A literal "USERDEFINED" leaves the object type
            // null.
            if (predefinedType == IfcAlarmTypeEnum.USERDEFINED
                 && predefinedTypeEnumString != "USERDEFINED"
                 && objectType == null)
            {
                objectType = "Ifc4x3.IfcAlarm." + predefinedTypeEnumString;
            }

            // A set objectType is spawned into ctx.Database and referenced by id. The predefined
            // type entry is null only for NULL, so a folded value is always exported as
            // USERDEFINED.
            return new IfcAlarm(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    objectType != null
                            ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId)
                            : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                    new Entry<IfcAlarmTypeEnum>(
                            predefinedType == IfcAlarmTypeEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, predefinedType));
        }

        #endregion // Ifc4_Add2_Tc1.IfcAlarm.cs

        #region Ifc4_Add2_Tc1.IfcController.cs

        /// <summary>
        /// Builds an IfcController with a one-to-one predefined-type mapping and no object-type
        /// rewriting.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1Controller(QGuid guid, ExportContext ctx)
        {
            string predefinedTypeEnumString =
                ctx.Properties.StringProperties.TryGetValue(
                        guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcController_PredefinedType),
                        out var predefinedTypeEnumStringProp) &&
                predefinedTypeEnumStringProp.HasValue
                        ? predefinedTypeEnumStringProp.Value
                        : null;
            IfcControllerTypeEnum predefinedType;
            // FLOATING, PROGRAMMABLE, PROPORTIONAL, MULTIPOSITION, TWOPOSITION and USERDEFINED
            // give values. NOTDEFINED, null and other text give NULL.
            switch (predefinedTypeEnumString)
            {
                case "FLOATING":
                    predefinedType =
                            IfcControllerTypeEnum.FLOATING;
                    break;
                case "PROGRAMMABLE":
                    predefinedType =
                            IfcControllerTypeEnum.PROGRAMMABLE;
                    break;
                case "PROPORTIONAL":
                    predefinedType =
                            IfcControllerTypeEnum.PROPORTIONAL;
                    break;
                case "MULTIPOSITION":
                    predefinedType =
                            IfcControllerTypeEnum.MULTIPOSITION;
                    break;
                case "TWOPOSITION":
                    predefinedType =
                            IfcControllerTypeEnum.TWOPOSITION;
                    break;
                case "USERDEFINED":
                    predefinedType =
                            IfcControllerTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedType =
                            IfcControllerTypeEnum.NULL;
                    break;
                default:
                    predefinedType =
                            IfcControllerTypeEnum.NULL;
                    break;
            }

            // Shared attributes followed by the controller type. The type is flagged null only
            // when the switch produced NULL.
            return new IfcController(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                    new Entry<IfcControllerTypeEnum>(
                            predefinedType == IfcControllerTypeEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, predefinedType));
        }

        #endregion // Ifc4_Add2_Tc1.IfcController.cs

        #region Ifc4_Add2_Tc1.IfcFlowInstrument.cs

        /// <summary>
        /// Builds an IfcFlowInstrument. Meter types are mapped directly, while COMBINED and
        /// VOLTMETER are folded to USERDEFINED and may be kept in a synthesized object type.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1FlowInstrument(QGuid guid, ExportContext ctx)
        {
            var predefinedTypeEnumString =
                    ctx.Properties.StringProperties.TryGetValue(
                            guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcFlowInstrument_PredefinedType),
                            out var predefinedTypeEnumStringProp) &&
                    predefinedTypeEnumStringProp.HasValue
                    ? predefinedTypeEnumStringProp.Value
                    : null;
            IfcFlowInstrumentTypeEnum predefinedType;
            // Exact text only. VOLTMETER_PEAK and VOLTMETER_RMS have their own members, but plain
            // VOLTMETER does not and is handled further down.
            switch (predefinedTypeEnumString)
            {
                case "PRESSUREGAUGE":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.PRESSUREGAUGE;
                    break;
                case "THERMOMETER":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.THERMOMETER;
                    break;
                case "AMMETER":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.AMMETER;
                    break;
                case "FREQUENCYMETER":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.FREQUENCYMETER;
                    break;
                case "POWERFACTORMETER":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.POWERFACTORMETER;
                    break;
                case "PHASEANGLEMETER":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.PHASEANGLEMETER;
                    break;
                case "VOLTMETER_PEAK":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.VOLTMETER_PEAK;
                    break;
                case "VOLTMETER_RMS":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.VOLTMETER_RMS;
                    break;
                case "USERDEFINED":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.NULL;
                    break;
                // COMBINED and VOLTMETER map to USERDEFINED so that the synthesis step can carry
                // the name, as in "Ifc4x3.IfcFlowInstrument.VOLTMETER".
                case "COMBINED": // Not supported, use userdefined
                    predefinedType =
                                IfcFlowInstrumentTypeEnum.USERDEFINED;
                    break;
                case "VOLTMETER": // Not supported, use userdefined
                    predefinedType =
                                IfcFlowInstrumentTypeEnum.USERDEFINED;
                    break;
                default:
                    predefinedType =
                            IfcFlowInstrumentTypeEnum.NULL;
                    break;
            }

            // Read after the mapping for the same reason as in the alarm builder: the synthesis
            // test needs the mapped enum first.
            var objectType = ctx.Properties.StringProperties.TryGetValue(
                guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType), out var objectTypeStringProperty) && objectTypeStringProperty.HasValue
                    ? objectTypeStringProperty.Value : null;

            // When an object type is already stored it is kept, and the COMBINED or VOLTMETER text
            // is not exported.
            if (predefinedType == IfcFlowInstrumentTypeEnum.USERDEFINED
                 && predefinedTypeEnumString != "USERDEFINED"
                 && objectType == null)
            {
                // predefinedTypeEnumString is non-null here, since only a listed name can reach
                // USERDEFINED by this path.
                objectType = "Ifc4x3.IfcFlowInstrument." + predefinedTypeEnumString;
            }

            // The object type entry is built directly, as in the other synthesizing builders. The
            // instrument type entry is null only for NULL.
            return new IfcFlowInstrument(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    objectType != null
                            ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId)
                            : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                    new Entry<IfcFlowInstrumentTypeEnum>(
                            predefinedType == IfcFlowInstrumentTypeEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, predefinedType));
        }

        #endregion // Ifc4_Add2_Tc1.IfcFlowInstrument.cs

        #region Ifc4_Add2_Tc1.IfcProtectiveDeviceTrippingUnit.cs

        /// <summary>
        /// Builds an IfcProtectiveDeviceTrippingUnit with a direct enum mapping and no object-type
        /// synthesis.
        /// </summary>
        static IfcObjectDefinition
            ExportIfc4Add2Tc1ProtectiveDeviceTrippingUnit(QGuid guid, ExportContext ctx)
        {
            var predefinedTypeEnumString =
                    ctx.Properties.StringProperties.TryGetValue(
                            guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcProtectiveDeviceTrippingUnit_PredefinedType),
                            out var predefinedTypeEnumStringProp) &&
                    predefinedTypeEnumStringProp.HasValue
                    ? predefinedTypeEnumStringProp.Value
                    : null;
            IfcProtectiveDeviceTrippingUnitTypeEnum predefinedType;
            // ELECTRONIC, ELECTROMAGNETIC, RESIDUALCURRENT, THERMAL and USERDEFINED give values,
            // and all other input gives NULL.
            switch (predefinedTypeEnumString)
            {
                case "ELECTRONIC":
                    predefinedType =
                            IfcProtectiveDeviceTrippingUnitTypeEnum.ELECTRONIC;
                    break;
                case "ELECTROMAGNETIC":
                    predefinedType =
                            IfcProtectiveDeviceTrippingUnitTypeEnum.ELECTROMAGNETIC;
                    break;
                case "RESIDUALCURRENT":
                    predefinedType =
                            IfcProtectiveDeviceTrippingUnitTypeEnum.RESIDUALCURRENT;
                    break;
                case "THERMAL":
                    predefinedType =
                            IfcProtectiveDeviceTrippingUnitTypeEnum.THERMAL;
                    break;
                case "USERDEFINED":
                    predefinedType =
                            IfcProtectiveDeviceTrippingUnitTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedType =
                            IfcProtectiveDeviceTrippingUnitTypeEnum.NULL;
                    break;
                // Covers null, NOTDEFINED and unrecognised text. Each is exported as an absent
                // predefined type.
                default:
                    predefinedType =
                            IfcProtectiveDeviceTrippingUnitTypeEnum.NULL;
                    break;
            }

            // Shared attributes, with the object type read straight from the stored property,
            // followed by the tripping unit type entry. That entry is flagged Value for every
            // member except NULL.
            return new IfcProtectiveDeviceTrippingUnit(ctx.Database, ctx.NextMaxIfcId,
                    guid,
                    ctx.OwnerHistory(guid),
                    ctx.CompactStringPropertyToObteviaString(guid,
                            new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                    ctx.StringPropertyToObteviaString(guid,
                            new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                    ctx.StringPropertyToObteviaString(guid,
                            new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                    ctx.ObjectPlacement(guid),
                    ctx.Representation(guid),
                    ctx.CompactStringPropertyToObteviaString(guid,
                            new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                    new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(
                            predefinedType == IfcProtectiveDeviceTrippingUnitTypeEnum.NULL
                                    ? DataEntry.Null
                                    : DataEntry.Value, predefinedType));
        }

        #endregion // Ifc4_Add2_Tc1.IfcProtectiveDeviceTrippingUnit.cs
    }
}
