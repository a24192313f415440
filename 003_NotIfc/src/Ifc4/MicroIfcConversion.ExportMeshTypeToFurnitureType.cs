/*
 * Turns stored entity properties into IFC4 type objects for reinforcing meshes, tendon anchors,
 * tendon conduits, tendons, signs, vibration dampers and isolators, furnishing elements, furniture
 * and system furniture. Each method reads string and numeric properties for one guid from the
 * ExportContext and maps a stored predefined-type string onto an IFC4 enum. It then passes these,
 * with the common type attributes, to the matching constructor in ctx.Database. Tendon conduits,
 * signs and vibration dampers are written as IfcBuildingElementProxyType with USERDEFINED, and
 * their stored kind is carried in the object type text instead. An enum value whose underlying
 * number is zero is written as a null entry.
 */
using Obtevia;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Builds an IfcReinforcingMeshType from the guid's properties. The only derived value is
        /// the predefined type. Mesh dimensions, bar diameters, areas and spacings pass through
        /// DoublePropertyToDefaultUnits, and the bending parameters pass through SelectListToArray.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ReinforcingMeshType(QGuid guid, ExportContext ctx)
        {
            // Matching is exact and case-sensitive, so only "USERDEFINED" and "NOTDEFINED" are
            // recognised. Any other text, a missing property or one without a value yields
            // NOTDEFINED. For example, a stored "userdefined" lands on the default arm and becomes
            // NOTDEFINED.
            IfcReinforcingMeshTypeEnum ele = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1ReinforcingMeshPredefinedType), out var s) && s.HasValue
                ? s.Value switch
                {
                    "USERDEFINED" => IfcReinforcingMeshTypeEnum.USERDEFINED,//ConstantStringLookupValue
                    "NOTDEFINED" => IfcReinforcingMeshTypeEnum.NOTDEFINED,//ConstantStringLookupValue
                    _ => IfcReinforcingMeshTypeEnum.NOTDEFINED // alternateStringLookupValue
                }
                : IfcReinforcingMeshTypeEnum.NOTDEFINED;

            // Arguments are evaluated left to right, so NextMaxIfcId is read before any property
            // conversion runs. Unlike the proxy-based methods, the object type here is copied
            // straight from the ElementType property, and no text is derived from the predefined
            // type for a USERDEFINED mesh.
            return new IfcReinforcingMeshType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), //StringPropertyName
                new Entry<IfcReinforcingMeshTypeEnum>
                    (ele == 0 ? DataEntry.Null : DataEntry.Value, ele), // ReinforcingMeshTypeEnumPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_MeshLength)), // ConcreteLengthPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_MeshWidth)), // ConcreteLengthPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_LongitudinalBarNominalDiameter)), // ReinforcingBarDiameterPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_TransverseBarNominalDiameter)), // ReinforcingBarDiameterPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_LongitudinalBarCrossSectionArea)), // CrossSectionAreaPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_TransverseBarCrossSectionArea)), // CrossSectionAreaPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_LongitudinalBarSpacing)), // ConcreteLengthPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_TransverseBarSpacing)), // ConcreteLengthPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_BendingShapeCode)), //StringPropertyName
                ctx.SelectListToArray(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_BendingParameters)));
        }

        /// <summary>
        /// Builds an IfcTendonAnchorType carrying the common type attributes, the object type from
        /// ElementType and the predefined type, with no numeric properties.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1TendonAnchorType(QGuid guid, ExportContext ctx)
        {
            // Recognises COUPLER, FIXED_END, TENSIONING_END, USERDEFINED and NOTDEFINED by exact
            // spelling. Anything else, including a lower-case or misspelled value, falls back to
            // NOTDEFINED, as does a missing property.
            IfcTendonAnchorTypeEnum ele = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1TendonAnchorPredefinedType), out var s) && s.HasValue
                ? s.Value switch
                {
                    "COUPLER" => IfcTendonAnchorTypeEnum.COUPLER,//ConstantStringLookupValue
                    "FIXED_END" => IfcTendonAnchorTypeEnum.FIXED_END,//ConstantStringLookupValue
                    "TENSIONING_END" => IfcTendonAnchorTypeEnum.TENSIONING_END,//ConstantStringLookupValue
                    "USERDEFINED" => IfcTendonAnchorTypeEnum.USERDEFINED,//ConstantStringLookupValue
                    "NOTDEFINED" => IfcTendonAnchorTypeEnum.NOTDEFINED,//ConstantStringLookupValue
                    _ => IfcTendonAnchorTypeEnum.NOTDEFINED // alternateStringLookupValue
                }
                : IfcTendonAnchorTypeEnum.NOTDEFINED;

            // The last argument becomes a null entry when the mapped enum has underlying value
            // zero and a value entry otherwise, so which member is dropped depends on the enum's
            // numbering, not on this method.
            return new IfcTendonAnchorType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), //StringPropertyName
                new Entry<IfcTendonAnchorTypeEnum>
                    (ele == 0 ? DataEntry.Null : DataEntry.Value, ele)); // TendonAnchorTypeEnumPropertyName
        }

        /// <summary>
        /// Exports a tendon conduit type through the IfcBuildingElementProxyType constructor, so
        /// the conduit kind survives only in the object type text.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1TendonConduitType(QGuid guid, ExportContext ctx)
        {
            // The raw predefined-type string is kept, not just the enum, because it is needed
            // again below to build the object type text. It is null when the property is missing
            // or has no value.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1TendonConduitPredefinedType), out var s) && s.HasValue ? s.Value : null;
            // Every arm, including the default and null, yields USERDEFINED, so the listed conduit
            // names have no effect on the enum result.
            IfcBuildingElementProxyTypeEnum ele = predefinedType switch
            {
                "COUPLER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "DIABOLO" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "DUCT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "GROUTING_DUCT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "TRUMPET" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                _ => IfcBuildingElementProxyTypeEnum.USERDEFINED
            };

            // An explicit ElementType property takes precedence: when present it becomes the
            // object type and no text is derived from the predefined type.
            string? ele_userDefined = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var s1) && s1.HasValue? s1.Value : null;
            // Text is derived only when the type is USERDEFINED (always true here), the stored
            // kind is not literally "USERDEFINED", and no ElementType was found. For "DUCT" with
            // no ElementType the object type becomes "Ifc4x3.IfcTendonConduitType.DUCT"; for
            // "USERDEFINED" with no ElementType it stays null.
            if (ele == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && ele_userDefined is null)
            {
                // If the predefined-type property was absent, predefinedType is null and C#
                // concatenation treats it as empty. The object type then becomes the prefix
                // "Ifc4x3.IfcTendonConduitType." with nothing after the dot.
                ele_userDefined = "Ifc4x3.IfcTendonConduitType." + predefinedType;
            }
            
            // The object type text is spawned as a string in ctx.Database and referenced by its
            // IfcId. With no text, a null entry holding IfcId.Null is written instead.
            return new IfcBuildingElementProxyType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ele_userDefined != null
                    ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ele_userDefined).IfcId)
                    : new Entry<IfcId>(DataEntry.Null, IfcId.Null), // ObjectTypeName
                new Entry<IfcBuildingElementProxyTypeEnum>
                    (ele == 0 ? DataEntry.Null : DataEntry.Value, ele)); // IfcBuildingElementProxyTypeEnumPropertyName
        }

        /// <summary>
        /// Builds an IfcTendonType with its predefined type plus three numeric values converted by
        /// DoublePropertyToDefaultUnits.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1TendonType(QGuid guid, ExportContext ctx)
        {
            // BAR, COATED, STRAND, WIRE, USERDEFINED and NOTDEFINED map to the same-named members.
            // Any other text or a missing value gives NOTDEFINED.
            IfcTendonTypeEnum ele = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1TendonPredefinedType), out var s) && s.HasValue
                ? s.Value switch
                {
                    "BAR" => IfcTendonTypeEnum.BAR,//ConstantStringLookupValue
                    "COATED" => IfcTendonTypeEnum.COATED,//ConstantStringLookupValue
                    "STRAND" => IfcTendonTypeEnum.STRAND,//ConstantStringLookupValue
                    "WIRE" => IfcTendonTypeEnum.WIRE,//ConstantStringLookupValue
                    "USERDEFINED" => IfcTendonTypeEnum.USERDEFINED,//ConstantStringLookupValue
                    "NOTDEFINED" => IfcTendonTypeEnum.NOTDEFINED,//ConstantStringLookupValue
                    _ => IfcTendonTypeEnum.NOTDEFINED // alternateStringLookupValue
                }
                : IfcTendonTypeEnum.NOTDEFINED;

            // The three trailing numeric arguments are positional. Reordering those calls would,
            // for example, write the sheath diameter into the slot that receives the nominal
            // diameter.
            return new IfcTendonType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), //StringPropertyName
                new Entry<IfcTendonTypeEnum>
                    (ele == 0 ? DataEntry.Null : DataEntry.Value, ele), // TendonTypeEnumPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4x3Tc1NominalDiameter)), // ReinforcingBarDiameterPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc2Tc1CrossSectionArea)), // CrossSectionAreaPropertyName
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1SheathDiameter))); // ConcreteLengthPropertyName
        }

        /// <summary>
        /// Exports a sign type as an IfcBuildingElementProxyType, using the same fallback as the
        /// tendon conduit method with its own "Ifc4x3.IfcSignType." prefix.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1SignType(QGuid guid, ExportContext ctx)
        {
            // Null when the property is missing or valueless; the raw text is kept for the object
            // type built below.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1SignPredefinedType), out var s) && s.HasValue ? s.Value : null;
            // All arms give USERDEFINED, so a stored "PICTORAL" differs from "MARKER" only in the
            // object type text built below.
            IfcBuildingElementProxyTypeEnum ele = predefinedType switch
            {
                "MARKER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "MIRROR" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "PICTORAL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                _ => IfcBuildingElementProxyTypeEnum.USERDEFINED
            };

            // A stored ElementType wins over derived text and is used unchanged.
            string? ele_userDefined = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var s1) && s1.HasValue? s1.Value : null;
            // For "MIRROR" with no ElementType the object type becomes
            // "Ifc4x3.IfcSignType.MIRROR". For "USERDEFINED" without an ElementType no text is
            // produced, and the object type entry is null.
            if (ele == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && ele_userDefined is null)
            {
                // An unlisted kind such as "BANNER" is also kept verbatim, because the default arm
                // yields USERDEFINED too. The branch is decided by the switch result, not by
                // membership in the listed names.
                ele_userDefined = "Ifc4x3.IfcSignType." + predefinedType;
            }
            
            // Same argument layout as the other proxy exports: common attributes, then the object
            // type as a spawned string reference or a null entry, then the proxy enum.
            return new IfcBuildingElementProxyType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ele_userDefined != null
                    ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ele_userDefined).IfcId)
                    : new Entry<IfcId>(DataEntry.Null, IfcId.Null), // ObjectTypeName
                new Entry<IfcBuildingElementProxyTypeEnum>
                    (ele == 0 ? DataEntry.Null : DataEntry.Value, ele)); // IfcBuildingElementProxyTypeEnumPropertyName
        }

        /// <summary>
        /// Exports a vibration damper type as an IfcBuildingElementProxyType and keeps the damper
        /// kind in the object type text.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1VibrationDamperType(QGuid guid, ExportContext ctx)
        {
            // Null when missing or valueless. Without an ElementType, that later yields the bare
            // prefix as the object type.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1VibrationDamperPredefinedType), out var s) && s.HasValue ? s.Value : null;
            // Six damper kinds plus USERDEFINED and NOTDEFINED are listed, but every arm,
            // including the default, returns USERDEFINED.
            IfcBuildingElementProxyTypeEnum ele = predefinedType switch
            {
                "AXIAL_YIELD" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "BENDING_YIELD" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "FRICTION" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "RUBBER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "SHEAR_YIELD" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "VISCOUS" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
                _ => IfcBuildingElementProxyTypeEnum.USERDEFINED
            };

            // An ElementType from the stored properties overrides any derived label.
            string? ele_userDefined = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var s1) && s1.HasValue? s1.Value : null;
            // A stored "NOTDEFINED" also passes this test, so with no ElementType the object type
            // becomes "Ifc4x3.IfcVibrationDamperType.NOTDEFINED". "VISCOUS" likewise becomes
            // "Ifc4x3.IfcVibrationDamperType.VISCOUS".
            if (ele == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && ele_userDefined is null)
            {
                // The prefix differs per method, and keeping it in step with the exported kind is
                // what lets the object type name the stored damper kind.
                ele_userDefined = "Ifc4x3.IfcVibrationDamperType." + predefinedType;
            }
            
            // The object type text is spawned as a string in ctx.Database and referenced by IfcId;
            // absent text gives a null entry.
            return new IfcBuildingElementProxyType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ele_userDefined != null
                    ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ele_userDefined).IfcId)
                    : new Entry<IfcId>(DataEntry.Null, IfcId.Null), // ObjectTypeName
                new Entry<IfcBuildingElementProxyTypeEnum>
                    (ele == 0 ? DataEntry.Null : DataEntry.Value, ele)); // IfcBuildingElementProxyTypeEnumPropertyName
        }

        /// <summary>
        /// Builds an IfcVibrationIsolatorType. Unlike the damper, this kind has its own constructor
        /// here, so only one stored kind is folded into USERDEFINED.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1VibrationIsolatorType(QGuid guid, ExportContext ctx)
        {
            // Kept as raw text because the BASE case needs it for the object type.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1VibrationIsolatorPredefinedType), out var s) && s.HasValue ? s.Value : null;
            // COMPRESSION, SPRING, USERDEFINED and NOTDEFINED map directly, and "BASE" becomes
            // USERDEFINED. Other text or null gives NOTDEFINED, so it never reaches the label step
            // below.
            IfcVibrationIsolatorTypeEnum ele = predefinedType switch
            {
                "COMPRESSION" => IfcVibrationIsolatorTypeEnum.COMPRESSION,
                "SPRING" => IfcVibrationIsolatorTypeEnum.SPRING,
                "USERDEFINED" => IfcVibrationIsolatorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcVibrationIsolatorTypeEnum.NOTDEFINED,
                "BASE" => IfcVibrationIsolatorTypeEnum.USERDEFINED,
                _ => IfcVibrationIsolatorTypeEnum.NOTDEFINED
            };

            // A stored ElementType is used as the object type as is and stops the BASE label from
            // being derived.
            string? ele_userDefined = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var s1) && s1.HasValue? s1.Value : null;
            // Only "BASE" can pass this test, since it is the one string other than "USERDEFINED"
            // that maps to USERDEFINED. COMPRESSION, SPRING and NOTDEFINED fail the first
            // condition and leave the object type to ElementType alone.
            if (ele == IfcVibrationIsolatorTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && ele_userDefined is null)
            {
                // With "BASE" and no ElementType, this yields
                // "Ifc4x3.IfcVibrationIsolatorType.BASE".
                ele_userDefined = "Ifc4x3.IfcVibrationIsolatorType." + predefinedType;
            }
            
            // The object type is spawned as a string in ctx.Database or written as a null entry.
            // The enum entry is null only when its underlying value is zero.
            return new IfcVibrationIsolatorType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ele_userDefined != null
                    ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ele_userDefined).IfcId)
                    : new Entry<IfcId>(DataEntry.Null, IfcId.Null), // ObjectTypeName
                new Entry<IfcVibrationIsolatorTypeEnum>
                    (ele == 0 ? DataEntry.Null : DataEntry.Value, ele)); // IfcVibrationIsolatorTypeEnumPropertyName
        }

        /// <summary>
        /// Builds an IfcFurnishingElementType from the common type attributes alone. No
        /// predefined-type property is read, and the object type comes straight from ElementType.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1FurnishingElementType(QGuid guid, ExportContext ctx)
        {
            // Argument order matches the other type exports up to the tag, with the ElementType
            // conversion as the final argument.
            return new IfcFurnishingElementType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType))); //StringPropertyName
        }

        /// <summary>
        /// Builds an IfcFurnitureType with two enums, the assembly place and the furniture kind,
        /// plus an object type that may be derived from the kind.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1FurnitureType(QGuid guid, ExportContext ctx)
        {
            // SITE, FACTORY and NOTDEFINED map to same-named members; any other text or a missing
            // value gives NOTDEFINED.
            IfcAssemblyPlaceEnum ele1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Prod_AssemblyPlace), out var s) && s.HasValue
                ? s.Value switch
                {
                    "SITE" => IfcAssemblyPlaceEnum.SITE,
                    "FACTORY" => IfcAssemblyPlaceEnum.FACTORY,
                    "NOTDEFINED" => IfcAssemblyPlaceEnum.NOTDEFINED,
                    _ => IfcAssemblyPlaceEnum.NOTDEFINED
                }
                : IfcAssemblyPlaceEnum.NOTDEFINED;

            // A separate out variable s1 is needed because s is still in scope from the
            // assembly-place lookup above.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1FurniturePredefinedType), out var s1) && s1.HasValue ? s1.Value : null;
            // NOTDEFINED, unknown text and null map to NULL rather than to a NOTDEFINED member.
            // The seven named kinds map directly, and "TECHNICALCABINET" becomes USERDEFINED.
            IfcFurnitureTypeEnum ele2 = predefinedType switch
            {
                "NOTDEFINED" => IfcFurnitureTypeEnum.NULL,
                "CHAIR" => IfcFurnitureTypeEnum.CHAIR,
                "TABLE" => IfcFurnitureTypeEnum.TABLE,
                "DESK" => IfcFurnitureTypeEnum.DESK,
                "BED" => IfcFurnitureTypeEnum.BED,
                "FILECABINET" => IfcFurnitureTypeEnum.FILECABINET,
                "SHELF" => IfcFurnitureTypeEnum.SHELF,
                "SOFA" => IfcFurnitureTypeEnum.SOFA,
                "USERDEFINED" => IfcFurnitureTypeEnum.USERDEFINED,
                "TECHNICALCABINET" => IfcFurnitureTypeEnum.USERDEFINED,
                _ => IfcFurnitureTypeEnum.NULL
            };

            // A stored ElementType takes precedence and is used unchanged as the object type.
            string? ele_userDefined = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var s2) && s2.HasValue? s2.Value : null;
            // For "TECHNICALCABINET" with no ElementType, the object type becomes
            // "Ifc4x3.IfcFurnitureType.TECHNICALCABINET". For "CHAIR" or "USERDEFINED", no text is
            // derived.
            if (ele2 == IfcFurnitureTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && ele_userDefined is null)
            {
                // Given the switch above, only "TECHNICALCABINET" satisfies the test, so
                // predefinedType is not null when this concatenation runs.
                ele_userDefined = "Ifc4x3.IfcFurnitureType." + predefinedType;
            }
            
            // The two enum entries follow the object type in the order assembly place, then
            // furniture kind. Each is written as a null entry when its value is zero.
            return new IfcFurnitureType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ele_userDefined != null
                    ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ele_userDefined).IfcId)
                    : new Entry<IfcId>(DataEntry.Null, IfcId.Null), // ObjectTypeName
                new Entry<IfcAssemblyPlaceEnum>
                    (ele1 == 0 ? DataEntry.Null : DataEntry.Value, ele1), // IfcAssemblyPlaceEnumPropertyName
                new Entry<IfcFurnitureTypeEnum>
                    (ele2 == 0 ? DataEntry.Null : DataEntry.Value, ele2)); // IfcFurnitureTypeEnumPropertyName
        }

        /// <summary>
        /// Builds an IfcSystemFurnitureElementType, folding the one stored kind without a member
        /// here into USERDEFINED.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1SystemFurnitureElementType(QGuid guid, ExportContext ctx)
        {
            // The raw text is retained for the SUBRACK label below; it is null when missing or
            // valueless.
            string? predefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Add_Ifc4Tc1SystemFurnitureElementPredefinedType), out var s) && s.HasValue ? s.Value : null;
            // NOTDEFINED, unknown text and null give NULL. PANEL, WORKSURFACE and USERDEFINED map
            // directly, and "SUBRACK" becomes USERDEFINED.
            IfcSystemFurnitureElementTypeEnum ele = predefinedType switch
            {
                "NOTDEFINED" => IfcSystemFurnitureElementTypeEnum.NULL,
                "PANEL" => IfcSystemFurnitureElementTypeEnum.PANEL,
                "WORKSURFACE" => IfcSystemFurnitureElementTypeEnum.WORKSURFACE,
                "USERDEFINED" => IfcSystemFurnitureElementTypeEnum.USERDEFINED,
                "SUBRACK" => IfcSystemFurnitureElementTypeEnum.USERDEFINED,
                _ => IfcSystemFurnitureElementTypeEnum.NULL
            };

            // ElementType, when stored, is the object type and suppresses the derived label.
            string? ele_userDefined = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var s1) && s1.HasValue? s1.Value : null;
            // Only "SUBRACK" passes: "USERDEFINED" is excluded by the string test, and the other
            // kinds never map to USERDEFINED.
            if (ele == IfcSystemFurnitureElementTypeEnum.USERDEFINED && predefinedType != "USERDEFINED" && ele_userDefined is null)
            {
                // With "SUBRACK" and no ElementType, the object type becomes
                // "Ifc4x3.IfcSystemFurnitureElementType.SUBRACK".
                ele_userDefined = "Ifc4x3.IfcSystemFurnitureElementType." + predefinedType;
            }
            
            // The predefined type entry is null when the enum value is zero and a value otherwise.
            // The object type is a spawned string reference or a null entry.
            return new IfcSystemFurnitureElementType(ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), //CompactStringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), //StringPropertyName
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), //StringPropertyName
                ctx.HasPropertySets(guid), // _unusedHasPropertySets
                ctx.RepresentationMaps(guid), // _unusedRepresentationMaps
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), //CompactStringPropertyName
                ele_userDefined != null
                    ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ele_userDefined).IfcId)
                    : new Entry<IfcId>(DataEntry.Null, IfcId.Null), // ObjectTypeName
                new Entry<IfcSystemFurnitureElementTypeEnum>
                    (ele == 0 ? DataEntry.Null : DataEntry.Value, ele)); // IfcSystemFurnitureElementTypeEnumPropertyName
        }
    }
}
