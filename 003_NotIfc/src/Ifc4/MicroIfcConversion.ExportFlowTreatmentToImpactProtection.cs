/*
 * Builds IFC entity objects for a group of element kinds from an entity's guid and an
 * ExportContext. The context supplies the database, the id passed to each constructor, owner
 * history, placement, representation and the stored string properties. Most methods read an
 * optional predefined type as text and turn it into the target enum by exact string match. They
 * then pass every value positionally to the entity constructor. NOTDEFINED, unrecognised text and
 * absent properties all end up as a null PredefinedType entry. Recognised values with no direct
 * enum member become USERDEFINED, and four of the methods then copy the original text into
 * ObjectType when none is stored.
 */
using Obtevia;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{

    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Builds an IfcFlowTreatmentDevice from the common object attributes only. No
        /// PredefinedType is read or passed, so a predefined type stored for this entity does not
        /// reach the result through this method.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1FlowTreatmentDevice(QGuid guid, ExportContext ctx)
        {
            // Arguments are positional: database and id, then guid, owner history, Name,
            // Description, ObjectType, placement, representation and Tag. Name and Tag go through
            // the compact string conversion, while Description and ObjectType go through the plain
            // one; keep that split when copying this block.
            return new IfcFlowTreatmentDevice(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag))
            );
        }

        /// <summary>
        /// Builds an IfcDuctSilencer and adds a PredefinedType decoded from the stored duct
        /// silencer type text.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1DuctSilencer(QGuid guid, ExportContext ctx)
        {
            // The lookup yields null both when the property is missing and when it exists without
            // a value, so the switch below needs only one fallback arm for both cases.
            var prop_PredefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_DuctSilencerType), out var temp_PredefinedType) && temp_PredefinedType.HasValue
                             ? temp_PredefinedType.Value
                             : null;
            // Matching is exact and case-sensitive: "ROUND" gives ROUND, but "round",
            // "NOTDEFINED", null or any unlisted text give NULL. NULL is then turned into a null
            // entry below.
            var enum_PredefinedType = prop_PredefinedType switch
            {
                "FLATOVAL" => IfcDuctSilencerTypeEnum.FLATOVAL,
                "RECTANGULAR" => IfcDuctSilencerTypeEnum.RECTANGULAR,
                "ROUND" => IfcDuctSilencerTypeEnum.ROUND,
                "USERDEFINED" => IfcDuctSilencerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcDuctSilencerTypeEnum.NULL,
                _ => IfcDuctSilencerTypeEnum.NULL
            };
            
            // The last argument wraps the enum in an Entry flagged DataEntry.Null when the decoded
            // value is NULL and DataEntry.Value otherwise. As a result, NOTDEFINED and a missing
            // property produce the same null PredefinedType.
            return new IfcDuctSilencer(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcDuctSilencerTypeEnum>(enum_PredefinedType == IfcDuctSilencerTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, enum_PredefinedType)
            );
        }

        /// <summary>
        /// Produces the same IfcFlowTreatmentDevice, from the same properties, as the plain flow
        /// treatment device export above. Nothing in the result distinguishes the two inputs.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1ElectricFlowTreatmentDevice(QGuid guid, ExportContext ctx)
        {
            // The argument list is identical to the method above, so a change to one should be
            // checked against the other.
            return new IfcFlowTreatmentDevice(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag))
            );
        }

        /// <summary>
        /// Builds an IfcFilter with a PredefinedType decoded from the filter type property.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Filter(QGuid guid, ExportContext ctx)
        {
            var prop_PredefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_FilterType), out var temp_PredefinedType) && temp_PredefinedType.HasValue
                             ? temp_PredefinedType.Value
                             : null;
            // The six concrete filter kinds map one to one. For example, "OILFILTER" gives
            // OILFILTER with a Value entry, while "NOTDEFINED" gives NULL and therefore a null
            // entry. Unlike the exports further down, unrecognised text is dropped here rather
            // than kept in ObjectType.
            var enum_PredefinedType = prop_PredefinedType switch
            {
                "AIRPARTICLEFILTER" => IfcFilterTypeEnum.AIRPARTICLEFILTER,
                "COMPRESSEDAIRFILTER" => IfcFilterTypeEnum.COMPRESSEDAIRFILTER,
                "ODORFILTER" => IfcFilterTypeEnum.ODORFILTER,
                "OILFILTER" => IfcFilterTypeEnum.OILFILTER,
                "STRAINER" => IfcFilterTypeEnum.STRAINER,
                "WATERFILTER" => IfcFilterTypeEnum.WATERFILTER,
                "USERDEFINED" => IfcFilterTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcFilterTypeEnum.NULL,
                _ => IfcFilterTypeEnum.NULL
            };
            
            // ObjectType is passed through the ctx helper unchanged, so a USERDEFINED filter
            // relies on whatever ObjectType text is already stored.
            return new IfcFilter(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcFilterTypeEnum>(enum_PredefinedType == IfcFilterTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, enum_PredefinedType)
            );
        }

        /// <summary>
        /// Builds an IfcInterceptor using the same read, decode and construct pattern as the filter
        /// export, with the interceptor type property.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Interceptor(QGuid guid, ExportContext ctx)
        {
            var prop_PredefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_InterceptorType), out var temp_PredefinedType) && temp_PredefinedType.HasValue
                                          ? temp_PredefinedType.Value
                                          : null;
            // "GREASE" becomes GREASE, while lowercase spellings, unlisted values and NOTDEFINED
            // all become NULL.
            var enum_PredefinedType = prop_PredefinedType switch
            {
                "CYCLONIC" => IfcInterceptorTypeEnum.CYCLONIC,
                "GREASE" => IfcInterceptorTypeEnum.GREASE,
                "OIL" => IfcInterceptorTypeEnum.OIL,
                "PETROL" => IfcInterceptorTypeEnum.PETROL,
                "USERDEFINED" => IfcInterceptorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcInterceptorTypeEnum.NULL,
                _ => IfcInterceptorTypeEnum.NULL
            };
            
            // The Entry flag is derived from the decoded enum, not from whether the property
            // existed. A stored but unrecognised value is therefore exported as null.
            return new IfcInterceptor(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcInterceptorTypeEnum>(enum_PredefinedType == IfcInterceptorTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, enum_PredefinedType)
            );
        }

        /// <summary>
        /// Builds an IfcElementAssembly with two optional enums, AssemblyPlace and PredefinedType.
        /// For predefined values that have no direct enum member, it may write ObjectType text in
        /// their place.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1ElementAssembly(QGuid guid, ExportContext ctx)
        {
            // AssemblyPlace is read the same way as a predefined type: a missing property and a
            // property without a value both give null.
            var prop_AssemblyPlace = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.AssemblyPlace), out var temp_AssemblyPlace) && temp_AssemblyPlace.HasValue
                         ? temp_AssemblyPlace.Value
                         : null;
            // Only SITE and FACTORY are kept; NOTDEFINED, null and any other text give NULL and
            // later a null AssemblyPlace entry. The two enums are decoded independently, so one
            // can be null while the other holds a value.
            var enumAssemblyPlace = prop_AssemblyPlace switch
            {
                "SITE" => IfcAssemblyPlaceEnum.SITE,
                "FACTORY" => IfcAssemblyPlaceEnum.FACTORY,
                "NOTDEFINED" => IfcAssemblyPlaceEnum.NULL,
                _ => IfcAssemblyPlaceEnum.NULL
            };
            
            // The raw text is kept in prop_PredefinedType because the ObjectType fallback below
            // needs the original spelling, not just the decoded enum.
            var prop_PredefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ElementAssemblyType), out var temp_PredefinedType) && temp_PredefinedType.HasValue
                         ? temp_PredefinedType.Value
                         : null;
            // The arms fall into three groups. Listed IFC members map one to one, the other
            // recognised values collapse to USERDEFINED, and everything else, including NOTDEFINED
            // and null, becomes NULL. Adding a value to the USERDEFINED group is enough to give it
            // the ObjectType fallback below.
            var enumPredefinedType = prop_PredefinedType switch
            {
                "ACCESSORY_ASSEMBLY" => IfcElementAssemblyTypeEnum.ACCESSORY_ASSEMBLY,
                "ARCH" => IfcElementAssemblyTypeEnum.ARCH,
                "BEAM_GRID" => IfcElementAssemblyTypeEnum.BEAM_GRID,
                "BRACED_FRAME" => IfcElementAssemblyTypeEnum.BRACED_FRAME,
                "GIRDER" => IfcElementAssemblyTypeEnum.GIRDER,
                "REINFORCEMENT_UNIT" => IfcElementAssemblyTypeEnum.REINFORCEMENT_UNIT,
                "RIGID_FRAME" => IfcElementAssemblyTypeEnum.RIGID_FRAME,
                "SLAB_FIELD" => IfcElementAssemblyTypeEnum.SLAB_FIELD,
                "TRUSS" => IfcElementAssemblyTypeEnum.TRUSS,
                "USERDEFINED"  => IfcElementAssemblyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcElementAssemblyTypeEnum.NULL,
                // -> convert "weird" MicroIfc values to their closest(?) IFC primitives
                "ABUTMENT" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "CROSS_BRACING" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "DECK" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "DILATATIONPANEL" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "ENTRANCEWORKS" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "GRID" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "MAST" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "PIER" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "PYLON" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "RAIL_MECHANICAL_EQUIPMENT_ASSEMBLY" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "SHELTER" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "SIGNALASSEMBLY" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "SUMPBUSTER" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "SUPPORTINGASSEMBLY" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "SUSPENSIONASSEMBLY" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "TRACKPANEL" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "TRACTION_SWITCHING_ASSEMBLY" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "TRAFFIC_CALMING_DEVICE" => IfcElementAssemblyTypeEnum.USERDEFINED,
                "TURNOUTPANEL" => IfcElementAssemblyTypeEnum.USERDEFINED,
                _ => IfcElementAssemblyTypeEnum.NULL
            };

            // ObjectType is read as raw text here, not through ctx.StringPropertyToObteviaString,
            // because it may need to be replaced before it is stored.
            var propObjectType = ctx.Properties.StringProperties.TryGetValue(
                    guid,
                    new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                    out var objectType
                ) && objectType.HasValue
                    ? objectType.Value
                    : null;
            // All three conditions are needed: the decoded value is USERDEFINED, the source text
            // is not itself "USERDEFINED", and no ObjectType is stored. Without the second, a
            // plain USERDEFINED input would get ObjectType
            // "Ifc4x3.IfcElementAssembly.USERDEFINED". Without the third, a stored ObjectType
            // would be overwritten. A USERDEFINED result only comes from a listed string, so
            // prop_PredefinedType is not null here.
            if (enumPredefinedType == IfcElementAssemblyTypeEnum.USERDEFINED && prop_PredefinedType != "USERDEFINED" && propObjectType == null)
            {
                // Example: PredefinedType "PIER" with no ObjectType decodes to USERDEFINED and
                // sets ObjectType to "Ifc4x3.IfcElementAssembly.PIER". If ObjectType "Bridge pier"
                // is already stored, that text is kept and the PIER spelling does not appear in
                // the output.
                propObjectType = "Ifc4x3.IfcElementAssembly." + prop_PredefinedType;
            }

            // ObjectType is passed as a new string spawned in ctx.Database from the possibly
            // replaced text. When no text exists, it is a null entry holding IfcId.Null. The other
            // string attributes still go through the ctx helpers.
            return new IfcElementAssembly(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                propObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, propObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcAssemblyPlaceEnum>(enumAssemblyPlace is not IfcAssemblyPlaceEnum.NULL ? DataEntry.Value : DataEntry.Null, enumAssemblyPlace),
                new Entry<IfcElementAssemblyTypeEnum>(enumPredefinedType is not IfcElementAssemblyTypeEnum.NULL ? DataEntry.Value : DataEntry.Null, enumPredefinedType)
            );
        }
        
        /// <summary>
        /// Builds an IfcBuildingElementPart using the same decode step and ObjectType fallback as
        /// the element assembly export.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1BuildingElementPart(QGuid guid, ExportContext ctx)
        {
            var prop_PredefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_BuildingElementPartType), out var temp_PredefinedType) && temp_PredefinedType.HasValue
                         ? temp_PredefinedType.Value
                         : null;
            // INSULATION and PRECASTPANEL map directly, and APRON, ARMOURUNIT and SAFETYCAGE
            // become USERDEFINED. NOTDEFINED, null and any other text become NULL.
            var enumPredefinedType = prop_PredefinedType switch
            {
                "NOTDEFINED" => IfcBuildingElementPartTypeEnum.NULL,
                "INSULATION" => IfcBuildingElementPartTypeEnum.INSULATION,
                "PRECASTPANEL" => IfcBuildingElementPartTypeEnum.PRECASTPANEL,
                "USERDEFINED" => IfcBuildingElementPartTypeEnum.USERDEFINED,
                // -> convert "weird" MicroIfc values to their closest(?) IFC primitives
                "APRON" => IfcBuildingElementPartTypeEnum.USERDEFINED,
                "ARMOURUNIT" => IfcBuildingElementPartTypeEnum.USERDEFINED,
                "SAFETYCAGE" => IfcBuildingElementPartTypeEnum.USERDEFINED,
                _ => IfcBuildingElementPartTypeEnum.NULL
            };

            // ObjectType is read as raw text so the fallback below can test it for null and
            // replace it before a string is spawned.
            var propObjectType = ctx.Properties.StringProperties.TryGetValue(
                    guid,
                    new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                    out var objectType
                ) && objectType.HasValue
                    ? objectType.Value
                    : null;
            // This is the same three-part condition as in the assembly export. For example,
            // "ARMOURUNIT" with no stored ObjectType yields ObjectType
            // "Ifc4x3.IfcBuildingElementPart.ARMOURUNIT".
            if (enumPredefinedType == IfcBuildingElementPartTypeEnum.USERDEFINED && prop_PredefinedType != "USERDEFINED" && propObjectType == null)
            {
                propObjectType = "Ifc4x3.IfcBuildingElementPart." + prop_PredefinedType;
            }

            // The PredefinedType entry is flagged Value for INSULATION, PRECASTPANEL and
            // USERDEFINED, and Null otherwise.
            return new IfcBuildingElementPart(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                propObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, propObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcBuildingElementPartTypeEnum>(enumPredefinedType is not IfcBuildingElementPartTypeEnum.NULL ? DataEntry.Value : DataEntry.Null, enumPredefinedType)
            );
        }
        
        /// <summary>
        /// Builds an IfcDiscreteAccessory. Its list of recognised values that collapse to
        /// USERDEFINED is the longest in this file, but the handling matches the other fallback
        /// exports.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1DiscreteAccessory(QGuid guid, ExportContext ctx)
        {
            var prop_PredefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_DiscreteAccessoryType), out var temp_PredefinedType) && temp_PredefinedType.HasValue
                         ? temp_PredefinedType.Value
                         : null;
            // Only ANCHORPLATE, BRACKET, SHOE and USERDEFINED are direct members. For instance,
            // "RAILPAD" becomes USERDEFINED, while "railpad" becomes NULL because matching is
            // case-sensitive.
            var enumPredefinedType = prop_PredefinedType switch
            {
                "NOTDEFINED" => IfcDiscreteAccessoryTypeEnum.NULL,
                "ANCHORPLATE" => IfcDiscreteAccessoryTypeEnum.ANCHORPLATE,
                "BRACKET" => IfcDiscreteAccessoryTypeEnum.BRACKET,
                "SHOE" => IfcDiscreteAccessoryTypeEnum.SHOE,
                "USERDEFINED" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                // -> convert "weird" MicroIfc values to their closest(?) IFC primitives
                "BIRDPROTECTION" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "CABLEARRANGER" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "ELASTIC_CUSHION" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "EXPANSION_JOINT_DEVICE" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "FILLER" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "FLASHING" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "INSULATOR" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "LOCK" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "PANEL_STRENGTHENING" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "POINTMACHINEMOUNTINGDEVICE" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "POINT_MACHINE_LOCKING_DEVICE" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "RAILBRACE" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "RAILPAD" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "RAIL_LUBRICATION" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "RAIL_MECHANICAL_EQUIPMENT" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "SLIDINGCHAIR" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "SOUNDABSORPTION" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                "TENSIONINGEQUIPMENT" => IfcDiscreteAccessoryTypeEnum.USERDEFINED,
                _ => IfcDiscreteAccessoryTypeEnum.NULL
            };

            var propObjectType = ctx.Properties.StringProperties.TryGetValue(
                    guid,
                    new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                    out var objectType
                ) && objectType.HasValue
                    ? objectType.Value
                    : null;
            // A USERDEFINED result can only come from a listed string, so prop_PredefinedType is
            // non-null whenever this branch runs and the concatenation never appends an empty
            // value.
            if (enumPredefinedType == IfcDiscreteAccessoryTypeEnum.USERDEFINED && prop_PredefinedType != "USERDEFINED" && propObjectType == null)
            {
                // The suffix is the original text unchanged. For example,
                // "POINT_MACHINE_LOCKING_DEVICE" with no ObjectType becomes
                // "Ifc4x3.IfcDiscreteAccessory.POINT_MACHINE_LOCKING_DEVICE".
                propObjectType = "Ifc4x3.IfcDiscreteAccessory." + prop_PredefinedType;
            }

            // The ObjectType argument is either the spawned string or a null entry, and the
            // PredefinedType entry is flagged by whether the value decoded to NULL.
            return new IfcDiscreteAccessory(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                propObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, propObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcDiscreteAccessoryTypeEnum>(enumPredefinedType is not IfcDiscreteAccessoryTypeEnum.NULL ? DataEntry.Value : DataEntry.Null, enumPredefinedType)
            );
        }
        
        /// <summary>
        /// Builds an IfcFastener with a decoded PredefinedType but without the ObjectType fallback.
        /// It recognises no values beyond the direct members, so nothing collapses to USERDEFINED.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Fastener(QGuid guid, ExportContext ctx)
        {
            var prop_PredefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_FastenerType), out var temp_PredefinedType) && temp_PredefinedType.HasValue
                         ? temp_PredefinedType.Value
                         : null;
            // GLUE, MORTAR, WELD and USERDEFINED map directly; NOTDEFINED, null and other text map
            // to NULL.
            var enumPredefinedType = prop_PredefinedType switch
            {
                "NOTDEFINED" => IfcFastenerTypeEnum.NULL,
                "GLUE" => IfcFastenerTypeEnum.GLUE,
                "MORTAR" => IfcFastenerTypeEnum.MORTAR,
                "WELD" => IfcFastenerTypeEnum.WELD,
                "USERDEFINED" => IfcFastenerTypeEnum.USERDEFINED,
                _ => IfcFastenerTypeEnum.NULL
            };

            // ObjectType comes from the ctx helper unchanged, so a USERDEFINED fastener with no
            // stored ObjectType is exported without one.
            return new IfcFastener(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcFastenerTypeEnum>(enumPredefinedType is not IfcFastenerTypeEnum.NULL ? DataEntry.Value : DataEntry.Null, enumPredefinedType)
            );
        }

        /// <summary>
        /// Exports an impact protection device as an IfcBuildingElementProxy, decoding its type
        /// text into the proxy type enum. The device kind itself survives only through ObjectType.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1ImpactProtectionDevice(QGuid guid, ExportContext ctx)
        {
            var prop_PredefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ImpactProtectionDeviceType), out var temp_PredefinedType) && temp_PredefinedType.HasValue
                         ? temp_PredefinedType.Value
                         : null;
            // Each recognised device kind, and USERDEFINED too, becomes the proxy USERDEFINED,
            // while NOTDEFINED and anything else become NULL. No arm maps to a member that names
            // the kind, so without the fallback below the kind would be lost.
            var enumPredefinedType = prop_PredefinedType switch
            {
                "BUMPER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "CRASHCUSHION" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "DAMPINGSYSTEM" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "FENDER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                // -> map 'invalid' cases to defaults
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL
            };
            
            var propObjectType = ctx.Properties.StringProperties.TryGetValue(
                    guid,
                    new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                    out var objectType
                ) && objectType.HasValue
                    ? objectType.Value
                    : null;
            // Example: "FENDER" with no ObjectType gives ObjectType
            // "Ifc4x3.IfcImpactProtectionDevice.FENDER" and PredefinedType USERDEFINED.
            // "USERDEFINED" with no ObjectType leaves ObjectType null.
            if (enumPredefinedType == IfcBuildingElementProxyTypeEnum.USERDEFINED && prop_PredefinedType != "USERDEFINED" && propObjectType == null)
            {
                propObjectType = "Ifc4x3.IfcImpactProtectionDevice." + prop_PredefinedType;
            }
            
            // The output entity is a building element proxy, not a dedicated impact protection
            // entity. Its PredefinedType entry is Value for the recognised kinds and Null
            // otherwise.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                propObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, propObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcBuildingElementProxyTypeEnum>(enumPredefinedType is not IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Value : DataEntry.Null, enumPredefinedType)
            );
        }
    }
}
