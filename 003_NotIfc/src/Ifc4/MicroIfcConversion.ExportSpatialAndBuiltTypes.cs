/*
 * Converts stored entities, keyed by QGuid and described by property tables, into IFC4 spatial
 * structure objects (storeys, buildings, sites, spaces, zones) and element type objects. Each
 * method works alone and follows the same path: it reads string properties from ctx.Properties,
 * maps predefined-type or composition strings onto a target enum through a switch, and then builds
 * one entity in ctx.Database. The other attributes come from ExportContext helpers. The methods
 * share no state except what ctx holds. Source values with no matching target member become
 * USERDEFINED, and the object type then carries an "Ifc4x3."-qualified string that records the
 * original value.
 */
namespace NotIfc.Ifc4
{
    using System.Runtime.CompilerServices;
    using Obtevia;
    using Obtevia.MicroIfc;
    using static Obtevia.MicroIfc.PropertyTable;

    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Builds an IfcBuildingStorey for guid. Name goes through the compact string helper, while
        /// Description, ObjectType and LongName use the plain one. Elevation is converted to the
        /// default units by DoublePropertyToDefaultUnits.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1BuildingStorey(QGuid guid, ExportContext ctx)
        {
            // Yields null when the property is absent or present without a value, so the switch
            // falls to its default branch in both cases.
            var conversionBasedUnit_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.BuildingStorey__2_4_3_2_2_1_1__CompositionType), out var composition_prop) && composition_prop.HasValue ? composition_prop.Value : null;
            IfcElementCompositionEnum ifcEnumValue;
            // Only the three composition keywords are recognised, and the match is exact and
            // case-sensitive, so "complex" or any other string maps to NULL.
            switch (conversionBasedUnit_enumValue)
            {
                case "COMPLEX":
                    ifcEnumValue = IfcElementCompositionEnum.COMPLEX;
                    break;
                case "ELEMENT":
                    ifcEnumValue = IfcElementCompositionEnum.ELEMENT;
                    break;
                case "PARTIAL":
                    ifcEnumValue = IfcElementCompositionEnum.PARTIAL;
                    break;
                default:
                    ifcEnumValue = IfcElementCompositionEnum.NULL;
                    break;
            }

            // The composition entry is written as Null whenever the mapped value equals the enum's
            // zero value, and as a value otherwise. That check decides whether the attribute
            // appears at all.
            return new IfcBuildingStorey(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)),
                new Entry<IfcElementCompositionEnum>(ifcEnumValue == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.BuildingStorey__2_4_3_2_2_1_1__Elevation)));
        }

        /// <summary>
        /// Builds an IfcBuilding. It carries the same composition handling as the storey export,
        /// plus two elevations in default units and a postal address.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Building(QGuid guid, ExportContext ctx)
        {
            // Reads the composition type through the storey's property path id, exactly as the
            // storey export does. Changing that path id in one method does not affect the others.
            var conversionBasedUnit_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.BuildingStorey__2_4_3_2_2_1_1__CompositionType), out var composition_prop) && composition_prop.HasValue ? composition_prop.Value : null;
            IfcElementCompositionEnum ifcEnumValue;
            // Same exact-match table as for storeys: COMPLEX, ELEMENT and PARTIAL pass through,
            // and anything else, including a missing property, becomes NULL.
            switch (conversionBasedUnit_enumValue)
            {
                case "COMPLEX":
                    ifcEnumValue = IfcElementCompositionEnum.COMPLEX;
                    break;
                case "ELEMENT":
                    ifcEnumValue = IfcElementCompositionEnum.ELEMENT;
                    break;
                case "PARTIAL":
                    ifcEnumValue = IfcElementCompositionEnum.PARTIAL;
                    break;
                default:
                    ifcEnumValue = IfcElementCompositionEnum.NULL;
                    break;
            }
            // The address is built from the entity's property set before the building is
            // constructed, so the building can reference it. It is passed as the last constructor
            // argument.
            var ifcValue4 = PostalAddressFromPset(guid, ctx);
            // ElevationOfRefHeight and TerrainElevation are each converted separately to default
            // units. A missing value is left to DoublePropertyToDefaultUnits to represent.
            return new IfcBuilding(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)),
                new Entry<IfcElementCompositionEnum>(ifcEnumValue == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Building__2_4_3_2_2_1_2__ElevationOfRefHeight)),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Building__2_4_3_2_2_1_2__TerrainElevation)),
                ifcValue4);
        }

        /// <summary>
        /// Builds an IfcSite. It adds reference latitude and longitude as compound plane angle
        /// arrays, a reference elevation in default units, a land title number and the postal
        /// address.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Site(QGuid guid, ExportContext ctx)
        {
            // The composition type again comes from the storey's property path id, shared by all
            // four spatial exports in this file.
            var conversionBasedUnit_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.BuildingStorey__2_4_3_2_2_1_1__CompositionType), out var composition_prop) && composition_prop.HasValue ? composition_prop.Value : null;
            IfcElementCompositionEnum ifcEnumValue;
            // Unrecognised or missing composition strings map to NULL, which the constructor call
            // below then turns into a Null entry when NULL is the zero value.
            switch (conversionBasedUnit_enumValue)
            {
                case "COMPLEX":
                    ifcEnumValue = IfcElementCompositionEnum.COMPLEX;
                    break;
                case "ELEMENT":
                    ifcEnumValue = IfcElementCompositionEnum.ELEMENT;
                    break;
                case "PARTIAL":
                    ifcEnumValue = IfcElementCompositionEnum.PARTIAL;
                    break;
                default:
                    ifcEnumValue = IfcElementCompositionEnum.NULL;
                    break;
            }
            // The address is derived the same way as for buildings and is referenced by the site
            // as its last attribute.
            var ifcValue4 = PostalAddressFromPset(guid, ctx);
            // Latitude and longitude are converted by CompoundPlaneAngleMeasureToArray rather than
            // by the double helper, because the site expects them as compound angle arrays and not
            // as single numbers.
            return new IfcSite(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)),
                new Entry<IfcElementCompositionEnum>(ifcEnumValue == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue),
                ctx.CompoundPlaneAngleMeasureToArray(guid, new FullPropertyPathId(EntityPropertyPathEnum.Site__2_4_3_2_2_1_2__RefLatitude)),
                ctx.CompoundPlaneAngleMeasureToArray(guid, new FullPropertyPathId(EntityPropertyPathEnum.Site__2_4_3_2_2_1_2__RefLongitude)),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Site__2_4_3_2_2_1_2__RefElevation)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Site__2_4_3_2_2_1_2__LandTitleNumber)),
                ifcValue4);
        }

        /// <summary>
        /// Builds an IfcSpace. It maps both a composition type and a space predefined type, then
        /// derives the object type from the predefined type when no object type is stored.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Space(QGuid guid, ExportContext ctx)
        {
            // Reads the composition type through the storey's property path id, as the other
            // spatial exports do.
            var conversionBasedUnit_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.BuildingStorey__2_4_3_2_2_1_1__CompositionType), out var composition_prop) && composition_prop.HasValue ? composition_prop.Value : null;
            IfcElementCompositionEnum ifcEnumValue;
            switch (conversionBasedUnit_enumValue)
            {
                case "COMPLEX":
                    ifcEnumValue = IfcElementCompositionEnum.COMPLEX;
                    break;
                case "ELEMENT":
                    ifcEnumValue = IfcElementCompositionEnum.ELEMENT;
                    break;
                case "PARTIAL":
                    ifcEnumValue = IfcElementCompositionEnum.PARTIAL;
                    break;
                default:
                    ifcEnumValue = IfcElementCompositionEnum.NULL;
                    break;
            }
            // Reads the space predefined type. A missing or value-less property yields null, which
            // the default branch maps to NULL.
            var Common_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_SpaceType), out var predefinedType_prop) && predefinedType_prop.HasValue ? predefinedType_prop.Value : null;
            IfcSpaceTypeEnum ifcEnumValue4;
            // NOTDEFINED maps to NULL rather than to a member of its own. BERTH has no direct
            // member and falls back to USERDEFINED. For example, "PARKING" maps to PARKING, while
            // "BERTH" maps to USERDEFINED.
            switch (Common_enumValue)
            {
                case "INTERNAL":
                    ifcEnumValue4 = IfcSpaceTypeEnum.INTERNAL;
                    break;
                case "EXTERNAL":
                    ifcEnumValue4 = IfcSpaceTypeEnum.EXTERNAL;
                    break;
                case "NOTDEFINED":
                    ifcEnumValue4 = IfcSpaceTypeEnum.NULL;
                    break;
                case "SPACE":
                    ifcEnumValue4 = IfcSpaceTypeEnum.SPACE;
                    break;
                case "PARKING":
                    ifcEnumValue4 = IfcSpaceTypeEnum.PARKING;
                    break;
                case "GFA":
                    ifcEnumValue4 = IfcSpaceTypeEnum.GFA;
                    break;
                case "USERDEFINED":
                    ifcEnumValue4 = IfcSpaceTypeEnum.USERDEFINED;
                    break;
                case "BERTH":
                    ifcEnumValue4 = IfcSpaceTypeEnum.USERDEFINED;
                    break;
                default:
                    ifcEnumValue4 = IfcSpaceTypeEnum.NULL;
                    break;
            }
            // The object type read here uses the Object_2_3_2_1_5_ObjectType path id, not the
            // plain ObjectType id that the storey, building and site exports pass to
            // StringPropertyToObteviaString.
            var objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Object_2_3_2_1_5_ObjectType), out var ObjectType_prop) && ObjectType_prop.HasValue ? ObjectType_prop.Value : null;
            var ownObjectType = objectType;
            // An object type is derived only for values that became USERDEFINED through the
            // fallback. An explicit "USERDEFINED" keeps the stored object type, even when that is
            // null, and any stored object type always wins. For example, "BERTH" with no object
            // type gives "Ifc4x3.IfcSpace.BERTH". Common_enumValue is never null inside this
            // branch, because a null string maps to NULL.
            if (ifcEnumValue4 == IfcSpaceTypeEnum.USERDEFINED && Common_enumValue != "USERDEFINED" && objectType == null)
            {
                ownObjectType = "Ifc4x3.IfcSpace." + Common_enumValue;
            }

            // The object type is spawned as an ObteviaString only when one exists. Otherwise a
            // Null entry with IfcId.Null is written.
            return new IfcSpace(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ownObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ownObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)),
                new Entry<IfcElementCompositionEnum>(ifcEnumValue == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue),
                new Entry<IfcSpaceTypeEnum>(ifcEnumValue4 == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue4),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Space__2_4_3_2_2_1_3__ElevationWithFlooring)));
        }

        /// <summary>
        /// Builds an IfcSpatialZone from its predefined type and an object type. It reads no
        /// composition type, unlike the other spatial exports in this file.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1SpatialZone(QGuid guid, ExportContext ctx)
        {
            // Missing or value-less predefined types become null and fall to the default branch.
            var Common_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_SpatialZoneType), out var predefinedType_prop) && predefinedType_prop.HasValue ? predefinedType_prop.Value : null;
            IfcSpatialZoneTypeEnum ifcEnumValue;
            // NOTDEFINED and any unknown string map to NULL. INTERFERENCE and RESERVATION have no
            // direct member and map to USERDEFINED, so the check below gives them a derived object
            // type.
            switch (Common_enumValue)
            {
                case "CONSTRUCTION":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.CONSTRUCTION;
                    break;
                case "FIRESAFETY":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.FIRESAFETY;
                    break;
                case "LIGHTING":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.LIGHTING;
                    break;
                case "OCCUPANCY":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.OCCUPANCY;
                    break;
                case "SECURITY":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.SECURITY;
                    break;
                case "THERMAL":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.THERMAL;
                    break;
                case "TRANSPORT":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.TRANSPORT;
                    break;
                case "VENTILATION":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.VENTILATION;
                    break;
                case "USERDEFINED":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.NULL;
                    break;
                case "INTERFERENCE":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.USERDEFINED;
                    break;
                case "RESERVATION":
                    ifcEnumValue = IfcSpatialZoneTypeEnum.USERDEFINED;
                    break;
                default:
                    ifcEnumValue = IfcSpatialZoneTypeEnum.NULL;
                    break;
            }
            // As with spaces, the object type comes from the Object_2_3_2_1_5_ObjectType path id
            // and takes precedence over any derived value.
            var objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Object_2_3_2_1_5_ObjectType), out var ObjectType_prop) && ObjectType_prop.HasValue ? ObjectType_prop.Value : null;
            var ownObjectType = objectType;
            // Only fallback USERDEFINED values with no stored object type are qualified. For
            // example, "RESERVATION" becomes "Ifc4x3.IfcSpatialZone.RESERVATION", while
            // "USERDEFINED" with no object type stays null.
            if (ifcEnumValue == IfcSpatialZoneTypeEnum.USERDEFINED && Common_enumValue != "USERDEFINED" && objectType == null)
            {
                ownObjectType = "Ifc4x3.IfcSpatialZone." + Common_enumValue;
            }

            // The predefined-type entry is Null when the mapped value equals the enum's zero
            // value, and the object type entry is Null when ownObjectType is null.
            return new IfcSpatialZone(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ownObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ownObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.LongName)),
                new Entry<IfcSpatialZoneTypeEnum>(ifcEnumValue == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue));
        }

        /// <summary>
        /// Builds a plain IfcTypeObject from Name, Description and ApplicableOccurrence. Its
        /// property sets come from ctx.HasPropertySets. There is no predefined type or
        /// representation.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1TypeObject(QGuid guid, ExportContext ctx)
        {
            return new IfcTypeObject(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid));
        }

        /// <summary>
        /// Builds an IfcTypeProduct. It extends the type object attributes with representation maps
        /// from ctx.RepresentationMaps and a Tag read through the compact string helper.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1TypeProduct(QGuid guid, ExportContext ctx)
        {
            return new IfcTypeProduct(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)));
        }

        /// <summary>
        /// Exports a built element type as an IfcBuildingElementProxyType whose predefined type is
        /// always USERDEFINED. The element type is taken from the proxy type's ElementType
        /// property.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1BuiltElementType(QGuid guid, ExportContext ctx)
        {
            // The element type is read through the proxy type's own property path id, not through
            // the plain ElementType id used by the proxy and chimney exports below.
            var name = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.BuildingElementProxyType__2_4_3_2_2_1_4__ElementType), out var name_prop) && name_prop.HasValue ? name_prop.Value : null;
            // With no stored element type, a fixed "Ifc4x3.IfcBuiltElementType" name is used, so
            // the USERDEFINED proxy still carries an element type that identifies its source.
            if (name == null)
            {
                name = "Ifc4x3.IfcBuiltElementType";
            }

            // The predefined type entry is written as a value unconditionally, without the
            // zero-value check the other exports use.
            return new IfcBuildingElementProxyType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                name != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, name).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IfcBuildingElementProxyTypeEnum.USERDEFINED));
        }

        /// <summary>
        /// Builds an IfcBeamType. It maps the beam predefined type and derives an element type for
        /// source values that have no matching member.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1BeamType(QGuid guid, ExportContext ctx)
        {
            // A missing predefined type yields null, which the default branch maps to NOTDEFINED
            // rather than NULL, unlike the spatial exports.
            var Common_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_BeamType), out var predefinedType_prop) && predefinedType_prop.HasValue ? predefinedType_prop.Value : null;
            IfcBeamTypeEnum ifcEnumValue;
            // Members present in the target enum pass through unchanged. CORNICE, DIAPHRAGM,
            // EDGEBEAM, GIRDER_SEGMENT, HATSTONE and PIERCAP map to USERDEFINED, and unknown
            // strings map to NOTDEFINED.
            switch (Common_enumValue)
            {
                case "BEAM":
                    ifcEnumValue = IfcBeamTypeEnum.BEAM;
                    break;
                case "JOIST":
                    ifcEnumValue = IfcBeamTypeEnum.JOIST;
                    break;
                case "LINTEL":
                    ifcEnumValue = IfcBeamTypeEnum.LINTEL;
                    break;
                case "T_BEAM":
                    ifcEnumValue = IfcBeamTypeEnum.T_BEAM;
                    break;
                case "USERDEFINED":
                    ifcEnumValue = IfcBeamTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    ifcEnumValue = IfcBeamTypeEnum.NOTDEFINED;
                    break;
                case "HOLLOWCORE":
                    ifcEnumValue = IfcBeamTypeEnum.HOLLOWCORE;
                    break;
                case "SPANDREL":
                    ifcEnumValue = IfcBeamTypeEnum.SPANDREL;
                    break;
                case "CORNICE":
                    ifcEnumValue = IfcBeamTypeEnum.USERDEFINED;
                    break;
                case "DIAPHRAGM":
                    ifcEnumValue = IfcBeamTypeEnum.USERDEFINED;
                    break;
                case "EDGEBEAM":
                    ifcEnumValue = IfcBeamTypeEnum.USERDEFINED;
                    break;
                case "GIRDER_SEGMENT":
                    ifcEnumValue = IfcBeamTypeEnum.USERDEFINED;
                    break;
                case "HATSTONE":
                    ifcEnumValue = IfcBeamTypeEnum.USERDEFINED;
                    break;
                case "PIERCAP":
                    ifcEnumValue = IfcBeamTypeEnum.USERDEFINED;
                    break;
                default:
                    ifcEnumValue = IfcBeamTypeEnum.NOTDEFINED;
                    break;
            }
            // The beam's object type is read from the proxy type's ElementType path id, the same
            // id the built element and bearing exports use.
            var objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.BuildingElementProxyType__2_4_3_2_2_1_4__ElementType), out var ObjectType_prop) && ObjectType_prop.HasValue ? ObjectType_prop.Value : null;
            var ownObjectType = objectType;
            // Only fallback values get a derived name. For example, "PIERCAP" with no stored
            // element type becomes "Ifc4x3.IfcBeamType.PIERCAP", while "USERDEFINED" and
            // "NOTDEFINED" leave it unchanged.
            if (ifcEnumValue == IfcBeamTypeEnum.USERDEFINED && Common_enumValue != "USERDEFINED" && objectType == null)
            {
                ownObjectType = "Ifc4x3.IfcBeamType." + Common_enumValue;
            }

            // The element type entry is Null when ownObjectType is null. The predefined-type entry
            // is Null when the mapped value equals the enum's zero value.
            return new IfcBeamType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ownObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ownObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcBeamTypeEnum>(ifcEnumValue == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue));
        }

        /// <summary>
        /// Exports a bearing type as an IfcBuildingElementProxyType. Every bearing predefined value
        /// maps to the proxy's USERDEFINED, and the bearing kind is carried in the element type
        /// string.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1BearingType(QGuid guid, ExportContext ctx)
        {
            var Common_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_BearingType), out var predefinedType_prop) && predefinedType_prop.HasValue ? predefinedType_prop.Value : null;
            IfcBuildingElementProxyTypeEnum ifcEnumValue;
            // Every branch, default included, yields USERDEFINED, so the first part of the check
            // below always holds. Whether an element type is derived then depends only on the
            // source string and on whether an element type is stored.
            switch (Common_enumValue)
            {
                case "CYLINDRICAL":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "DISK":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "ELASTOMERIC":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "GUIDE":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "POT":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "ROCKER":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "ROLLER":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "SPHERICAL":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "USERDEFINED":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                default:
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
            }
            // A stored element type from the proxy type's ElementType path id wins over any
            // derived name.
            var objectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.BuildingElementProxyType__2_4_3_2_2_1_4__ElementType), out var ObjectType_prop) && ObjectType_prop.HasValue ? ObjectType_prop.Value : null;
            var ownObjectType = objectType;
            // For example, "ROLLER" with no stored element type gives
            // "Ifc4x3.IfcBearingType.ROLLER", and "NOTDEFINED" gives
            // "Ifc4x3.IfcBearingType.NOTDEFINED". A missing predefined type leaves
            // Common_enumValue null, and C# concatenation turns null into an empty string, giving
            // "Ifc4x3.IfcBearingType.".
            if (ifcEnumValue == IfcBuildingElementProxyTypeEnum.USERDEFINED && Common_enumValue != "USERDEFINED" && objectType == null)
            {
                ownObjectType = "Ifc4x3.IfcBearingType." + Common_enumValue;
            }

            // The predefined-type entry passes through the zero-value check like the others,
            // although every path here assigns USERDEFINED.
            return new IfcBuildingElementProxyType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ownObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ownObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcBuildingElementProxyTypeEnum>(ifcEnumValue == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue));
        }

        /// <summary>
        /// Builds an IfcBuildingElementProxyType directly from the proxy predefined type. Its
        /// element type comes from the plain ElementType property, with no derived fallback.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1BuildingElementProxyType(QGuid guid, ExportContext ctx)
        {
            var conversionBasedUnit_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_BuildingElementProxyType), out var predefinedType_prop) && predefinedType_prop.HasValue ? predefinedType_prop.Value : null;
            IfcBuildingElementProxyTypeEnum ifcEnumValue;
            // Recognised strings map one to one, including the composition-style values and both
            // provision values. Unknown or missing strings map to NOTDEFINED.
            switch (conversionBasedUnit_enumValue)
            {
                case "USERDEFINED":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.NOTDEFINED;
                    break;
                case "COMPLEX":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.COMPLEX;
                    break;
                case "ELEMENT":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.ELEMENT;
                    break;
                case "PARTIAL":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.PARTIAL;
                    break;
                case "PROVISIONFORVOID":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.PROVISIONFORVOID;
                    break;
                case "PROVISIONFORSPACE":
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.PROVISIONFORSPACE;
                    break;
                default:
                    ifcEnumValue = IfcBuildingElementProxyTypeEnum.NOTDEFINED;
                    break;
            }

            // Unlike the beam and bearing exports, the element type is passed as read through
            // StringPropertyToObteviaString. No "Ifc4x3." name is synthesised.
            return new IfcBuildingElementProxyType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new Entry<IfcBuildingElementProxyTypeEnum>(ifcEnumValue == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue));
        }

        /// <summary>
        /// Builds an IfcChimneyType. It keeps only USERDEFINED and NOTDEFINED from the source, and
        /// the element type comes from the plain ElementType property.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ChimneyType(QGuid guid, ExportContext ctx)
        {
            var conversionBasedUnit_enumValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ChimneyType), out var predefinedType_prop) && predefinedType_prop.HasValue ? predefinedType_prop.Value : null;
            IfcChimneyTypeEnum ifcEnumValue;
            // Any string other than USERDEFINED, including a missing property, becomes NOTDEFINED,
            // and no derived element type records the original value.
            switch (conversionBasedUnit_enumValue)
            {
                case "USERDEFINED":
                    ifcEnumValue = IfcChimneyTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    ifcEnumValue = IfcChimneyTypeEnum.NOTDEFINED;
                    break;
                default:
                    ifcEnumValue = IfcChimneyTypeEnum.NOTDEFINED;
                    break;
            }

            // The predefined-type entry is Null when the mapped value equals the chimney enum's
            // zero value, and a value otherwise.
            return new IfcChimneyType(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new Entry<IfcChimneyTypeEnum>(ifcEnumValue == default ? DataEntry.Null : DataEntry.Value, ifcEnumValue));
        }
    }
}
