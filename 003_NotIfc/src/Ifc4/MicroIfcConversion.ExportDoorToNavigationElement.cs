/*
 * Builds IFC entities for the Ifc4Add2Tc1 export from the properties stored for one element guid
 * in ctx.Properties. Each builder looks up the element's IFC 4.3 predefined type string and maps
 * it onto an enum the target schema offers. It then passes names, placement, representation and
 * the mapped enums to one constructor call on ctx.Database. Doors, footings and members keep their
 * own entity class, while earthworks, reinforced soil, kerbs, mooring devices and navigation
 * elements become IfcBuildingElementProxy. A 4.3 value with no target counterpart is sent as
 * USERDEFINED and, when no ObjectType is stored, is kept as a derived ObjectType such as
 * "Ifc4x3.IfcMember.TIEBAR".
 */
namespace NotIfc.Ifc4
{
    using Entry = NotIfc.Entry<NotIfc.IfcId>;
    using BoolEntry = NotIfc.Entry<bool>;

    using Obtevia;
    using Obtevia.MicroIfc;

    #pragma warning disable CS0162
    public static partial class MicroIfcConversion
    {
        #region Builders

        /// <summary>
        /// Exports a door as IfcDoor. The 4.3 predefined and operation types are kept where the
        /// target enums have them, and OverallHeight and OverallWidth are converted through
        /// DoublePropertyToDefaultUnits.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Door(QGuid guid, ExportContext ctx)
        {
            // The lookup yields null both when the property is missing and when it is present
            // without a value, so the switch below treats the two cases the same way.
            string PredefinedTypeEnum = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.Ifc4x3_IfcDoor_PredefinedType),
                out var ifcDoor_PredefinedTypeProp) &&
                ifcDoor_PredefinedTypeProp.HasValue ? ifcDoor_PredefinedTypeProp.Value : null;

            // String matching here is ordinal and case-sensitive, so "door" or a null string falls
            // to the discard arm and becomes NULL. BOOM_BARRIER and TURNSTILE have no member in
            // IfcDoorTypeEnum and are folded into USERDEFINED. NOTDEFINED also becomes NULL, and
            // NULL is later written as an absent value.
            var ifcDoor_PredefinedType = PredefinedTypeEnum switch
            {
"NOTDEFINED" => IfcDoorTypeEnum.NULL,
"DOOR" => IfcDoorTypeEnum.DOOR,
"GATE" => IfcDoorTypeEnum.GATE,
"TRAPDOOR" => IfcDoorTypeEnum.TRAPDOOR,
"USERDEFINED" => IfcDoorTypeEnum.USERDEFINED,
"BOOM_BARRIER" => IfcDoorTypeEnum.USERDEFINED,
"TURNSTILE" => IfcDoorTypeEnum.USERDEFINED,
                _ => IfcDoorTypeEnum.NULL,
            };

            // An ObjectType already stored on the element wins over any name derived from the
            // predefined type, because the default below is only applied while ElementType is
            // still null.
            string ElementType = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                out var elementTypeProp) &&
                elementTypeProp.HasValue ? elementTypeProp.Value : null;

            // Default ElementType to PredefinedType
            if (ifcDoor_PredefinedType == IfcDoorTypeEnum.USERDEFINED && PredefinedTypeEnum != "USERDEFINED" && ElementType == null)
            {
                // Example: PredefinedType "TURNSTILE" with no ObjectType gives USERDEFINED plus
                // ElementType "Ifc4x3.IfcDoor.TURNSTILE". A stored "USERDEFINED" is excluded by
                // the condition, so it leaves ElementType null and the entry is written as null.
                ElementType = "Ifc4x3.IfcDoor." + PredefinedTypeEnum;
            }

            // This is read like the predefined type: a missing property and a valueless one both
            // give null, and the switch below maps null to NULL.
            string OperationType = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.Ifc4x3_IfcDoor_OperationType),
                out var ifcDoor_OperationTypeProp) &&
                ifcDoor_OperationTypeProp.HasValue ? ifcDoor_OperationTypeProp.Value : null;

            // Every named operation type has a same-named member in IfcDoorTypeOperationEnum, so
            // nothing is folded into USERDEFINED here. Only NOTDEFINED, null and unrecognised
            // strings become NULL.
            var ifcDoor_OperationType = OperationType switch
            {
                "SINGLE_SWING_LEFT" => IfcDoorTypeOperationEnum.SINGLE_SWING_LEFT,
                "SINGLE_SWING_RIGHT" => IfcDoorTypeOperationEnum.SINGLE_SWING_RIGHT,
                "DOUBLE_DOOR_SINGLE_SWING" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING,
                "DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT,
                "DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT,
                "DOUBLE_SWING_LEFT" => IfcDoorTypeOperationEnum.DOUBLE_SWING_LEFT,
                "DOUBLE_SWING_RIGHT" => IfcDoorTypeOperationEnum.DOUBLE_SWING_RIGHT,
                "DOUBLE_DOOR_DOUBLE_SWING" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_DOUBLE_SWING,
                "SLIDING_TO_LEFT" => IfcDoorTypeOperationEnum.SLIDING_TO_LEFT,
                "SLIDING_TO_RIGHT" => IfcDoorTypeOperationEnum.SLIDING_TO_RIGHT,
                "DOUBLE_DOOR_SLIDING" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SLIDING,
                "FOLDING_TO_LEFT" => IfcDoorTypeOperationEnum.FOLDING_TO_LEFT,
                "FOLDING_TO_RIGHT" => IfcDoorTypeOperationEnum.FOLDING_TO_RIGHT,
                "DOUBLE_DOOR_FOLDING" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_FOLDING,
                "REVOLVING" => IfcDoorTypeOperationEnum.REVOLVING,
                "ROLLINGUP" => IfcDoorTypeOperationEnum.ROLLINGUP,
                "SWING_FIXED_LEFT" => IfcDoorTypeOperationEnum.SWING_FIXED_LEFT,
                "SWING_FIXED_RIGHT" => IfcDoorTypeOperationEnum.SWING_FIXED_RIGHT,
                "USERDEFINED" => IfcDoorTypeOperationEnum.USERDEFINED,
                "NOTDEFINED" => IfcDoorTypeOperationEnum.NULL,
                _ => IfcDoorTypeOperationEnum.NULL,
            };

            // Each enum is wrapped in an Entry flagged DataEntry.Null when its mapped value is
            // NULL and DataEntry.Value otherwise, so NOTDEFINED and a missing type export the same
            // way. ElementType is written by spawning an ObteviaString in ctx.Database and
            // referencing its IfcId. UserDefinedOperationType goes through
            // StringPropertyToObteviaString without any mapping.
            return new IfcDoor(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ElementType != null ? new Entry(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ElementType).IfcId) : new Entry(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.OverallHeight)),
                ctx.DoublePropertyToDefaultUnits(guid, new FullPropertyPathId(EntityPropertyPathEnum.OverallWidth)),
                new Entry<IfcDoorTypeEnum>(ifcDoor_PredefinedType == IfcDoorTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, ifcDoor_PredefinedType),
                new Entry<IfcDoorTypeOperationEnum>(ifcDoor_OperationType == IfcDoorTypeOperationEnum.NULL ? DataEntry.Null : DataEntry.Value, ifcDoor_OperationType),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedOperationType))
                 );
        }

        /// <summary>
        /// Exports an earthworks element as IfcBuildingElementProxy. No predefined type is read,
        /// and the proxy's type is fixed at USERDEFINED.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1EarthworksElement(QGuid guid, ExportContext ctx)
        {
            // A stored ObjectType is kept verbatim. Only its absence triggers the default below.
            string ElementType = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                out var elementTypeProp) &&
                elementTypeProp.HasValue ? elementTypeProp.Value : null;

            // Default ElementType to the entity name
            if (ElementType == null)
            {
                // With no stored ObjectType, the entity name itself becomes the ObjectType, so the
                // proxy still records which 4.3 class it came from even though no predefined type
                // is mapped.
                ElementType = "Ifc4x3.IfcEarthworksElement";
            }

            // The last argument is hard-wired to USERDEFINED with DataEntry.Value, so this proxy
            // always carries a type flag alongside the ObjectType string set above.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ElementType != null ? new Entry(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ElementType).IfcId) : new Entry(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcBuildingElementProxyTypeEnum>(DataEntry.Value, IfcBuildingElementProxyTypeEnum.USERDEFINED)
                 );
        }

        /// <summary>
        /// Exports earthworks fill as IfcBuildingElementProxy. The fill's 4.3 predefined type
        /// becomes USERDEFINED plus a derived ObjectType.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1EarthworksFill(QGuid guid, ExportContext ctx)
        {
            // The out variable is named after the proxy, but it holds the IfcEarthworksFill
            // predefined type property for this guid.
            string PredefinedTypeEnum = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.Ifc4x3_IfcEarthworksFill_PredefinedType),
                out var ifcBuildingElementProxy_PredefinedTypeProp) &&
                ifcBuildingElementProxy_PredefinedTypeProp.HasValue ? ifcBuildingElementProxy_PredefinedTypeProp.Value : null;

            // Each named fill kind becomes USERDEFINED, because the proxy enum has no matching
            // members. NOTDEFINED, null and unknown strings become NULL, and a NULL type blocks
            // the derived ObjectType below.
            var ifcBuildingElementProxy_PredefinedType = PredefinedTypeEnum switch
            {
"BACKFILL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"COUNTERWEIGHT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"EMBANKMENT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"SLOPEFILL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"SUBGRADE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"SUBGRADEBED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"TRANSITIONSECTION" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL,
            };

            // When an ObjectType is present it is exported unchanged, and the fill kind is then
            // not recorded anywhere in the output.
            string ElementType = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                out var elementTypeProp) &&
                elementTypeProp.HasValue ? elementTypeProp.Value : null;

            // Default ElementType to PredefinedType
            if (ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.USERDEFINED && PredefinedTypeEnum != "USERDEFINED" && ElementType == null)
            {
                // Example: "EMBANKMENT" with no ObjectType yields
                // "Ifc4x3.IfcEarthworksFill.EMBANKMENT". An element typed "SUBGRADE" that already
                // has ObjectType "Road base" keeps "Road base".
                ElementType = "Ifc4x3.IfcEarthworksFill." + PredefinedTypeEnum;
            }

            // This has the same argument shape as the earthworks element builder. The difference
            // is that the type flag follows the mapped value, so a NULL type is written with
            // DataEntry.Null instead of USERDEFINED.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ElementType != null ? new Entry(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ElementType).IfcId) : new Entry(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcBuildingElementProxyTypeEnum>(ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, ifcBuildingElementProxy_PredefinedType)
                 );
        }

        /// <summary>
        /// Exports reinforced soil as IfcBuildingElementProxy, using the same
        /// predefined-type-to-ObjectType scheme as earthworks fill.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ReinforcedSoil(QGuid guid, ExportContext ctx)
        {
            // This reads the IfcReinforcedSoil predefined type path and gives null when the
            // property is absent or has no value.
            string PredefinedTypeEnum = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.Ifc4x3_IfcReinforcedSoil_PredefinedType),
                out var ifcBuildingElementProxy_PredefinedTypeProp) &&
                ifcBuildingElementProxy_PredefinedTypeProp.HasValue ? ifcBuildingElementProxy_PredefinedTypeProp.Value : null;

            // All six named soil kinds collapse to USERDEFINED, so only the derived ObjectType
            // keeps them apart in the output. NOTDEFINED and anything unrecognised become NULL.
            var ifcBuildingElementProxy_PredefinedType = PredefinedTypeEnum switch
            {
"DYNAMICALLYCOMPACTED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"GROUTED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"REPLACED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"ROLLERCOMPACTED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"SURCHARGEPRELOADED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"VERTICALLYDRAINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL,
            };

            string ElementType = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                out var elementTypeProp) &&
                elementTypeProp.HasValue ? elementTypeProp.Value : null;

            // Default ElementType to PredefinedType
            if (ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.USERDEFINED && PredefinedTypeEnum != "USERDEFINED" && ElementType == null)
            {
                // Example: "GROUTED" with no stored ObjectType gives
                // "Ifc4x3.IfcReinforcedSoil.GROUTED". A "GROUTED" element that has an ObjectType
                // keeps that string, and "GROUTED" appears nowhere in the output.
                ElementType = "Ifc4x3.IfcReinforcedSoil." + PredefinedTypeEnum;
            }

            // Placement, representation, owner history and names are all fetched from ctx for the
            // same guid. A NULL mapped type is flagged DataEntry.Null.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ElementType != null ? new Entry(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ElementType).IfcId) : new Entry(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcBuildingElementProxyTypeEnum>(ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, ifcBuildingElementProxy_PredefinedType)
                 );
        }

        /// <summary>
        /// Exports a footing as IfcFooting. Every named footing value here maps to its own
        /// IfcFootingTypeEnum member, so no ObjectType is derived from the predefined type.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Footing(QGuid guid, ExportContext ctx)
        {
            // This reads the IfcFooting predefined type path. Null covers both a missing and a
            // valueless property.
            string PredefinedTypeEnum = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.Ifc4x3_IfcFooting_PredefinedType),
                out var ifcFooting_PredefinedTypeProp) &&
                ifcFooting_PredefinedTypeProp.HasValue ? ifcFooting_PredefinedTypeProp.Value : null;

            // CAISSON_FOUNDATION maps to its own member rather than to USERDEFINED. NOTDEFINED,
            // null and unknown strings become NULL, and USERDEFINED passes through as USERDEFINED.
            var ifcFooting_PredefinedType = PredefinedTypeEnum switch
            {
"FOOTING_BEAM" => IfcFootingTypeEnum.FOOTING_BEAM,
"PAD_FOOTING" => IfcFootingTypeEnum.PAD_FOOTING,
"PILE_CAP" => IfcFootingTypeEnum.PILE_CAP,
"STRIP_FOOTING" => IfcFootingTypeEnum.STRIP_FOOTING,
"USERDEFINED" => IfcFootingTypeEnum.USERDEFINED,
"NOTDEFINED" => IfcFootingTypeEnum.NULL,
"CAISSON_FOUNDATION" => IfcFootingTypeEnum.CAISSON_FOUNDATION,
                _ => IfcFootingTypeEnum.NULL,
            };

            // Unlike the other builders, ObjectType goes straight through
            // StringPropertyToObteviaString. A footing without a stored ObjectType therefore gets
            // whatever that helper returns, with no default string.
            return new IfcFooting(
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
                new Entry<IfcFootingTypeEnum>(ifcFooting_PredefinedType == IfcFootingTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, ifcFooting_PredefinedType)
                 );
        }

        /// <summary>
        /// Exports a kerb as IfcBuildingElementProxy.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Kerb(QGuid guid, ExportContext ctx)
        {
            // This reads the IfcKerb predefined type path, and the value is null when absent or
            // valueless.
            string PredefinedTypeEnum = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.Ifc4x3_IfcKerb_PredefinedType),
                out var ifcBuildingElementProxy_PredefinedTypeProp) &&
                ifcBuildingElementProxy_PredefinedTypeProp.HasValue ? ifcBuildingElementProxy_PredefinedTypeProp.Value : null;

            // Only the literal USERDEFINED maps to USERDEFINED. Every other value, including null
            // and NOTDEFINED, becomes NULL and is written as an absent type.
            var ifcBuildingElementProxy_PredefinedType = PredefinedTypeEnum switch
            {
"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL,
            };

            // A stored ObjectType is exported as the proxy's ObjectType. Without one, the entry is
            // flagged DataEntry.Null unless the default below assigns a string.
            string ElementType = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                out var elementTypeProp) &&
                elementTypeProp.HasValue ? elementTypeProp.Value : null;

            // Default ElementType to PredefinedType
            if (ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.USERDEFINED && PredefinedTypeEnum != "USERDEFINED" && ElementType == null)
            {
                ElementType = "Ifc4x3.IfcKerb." + PredefinedTypeEnum;
            }

            // The type entry carries DataEntry.Value only when the mapped type is USERDEFINED.
            // Otherwise it is flagged DataEntry.Null.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ElementType != null ? new Entry(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ElementType).IfcId) : new Entry(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcBuildingElementProxyTypeEnum>(ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, ifcBuildingElementProxy_PredefinedType)
                 );
        }

        /// <summary>
        /// Exports a member as IfcMember. Types the target enum knows are kept, and the rest are
        /// folded into USERDEFINED.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Member(QGuid guid, ExportContext ctx)
        {
            // This reads the IfcMember predefined type path. A missing or valueless property gives
            // null, which the switch maps to NULL.
            string PredefinedTypeEnum = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.Ifc4x3_IfcMember_PredefinedType),
                out var ifcMember_PredefinedTypeProp) &&
                ifcMember_PredefinedTypeProp.HasValue ? ifcMember_PredefinedTypeProp.Value : null;

            // Twelve named types, BRACE through STUD, map to same-named IfcMemberTypeEnum members.
            // The seven from ARCH_SEGMENT to TIEBAR have no member and become USERDEFINED.
            // NOTDEFINED, null and unknown strings become NULL.
            var ifcMember_PredefinedType = PredefinedTypeEnum switch
            {
"NOTDEFINED" => IfcMemberTypeEnum.NULL,
"BRACE" => IfcMemberTypeEnum.BRACE,
"CHORD" => IfcMemberTypeEnum.CHORD,
"COLLAR" => IfcMemberTypeEnum.COLLAR,
"MEMBER" => IfcMemberTypeEnum.MEMBER,
"MULLION" => IfcMemberTypeEnum.MULLION,
"PLATE" => IfcMemberTypeEnum.PLATE,
"POST" => IfcMemberTypeEnum.POST,
"PURLIN" => IfcMemberTypeEnum.PURLIN,
"RAFTER" => IfcMemberTypeEnum.RAFTER,
"STRINGER" => IfcMemberTypeEnum.STRINGER,
"STRUT" => IfcMemberTypeEnum.STRUT,
"STUD" => IfcMemberTypeEnum.STUD,
"USERDEFINED" => IfcMemberTypeEnum.USERDEFINED,
"ARCH_SEGMENT" => IfcMemberTypeEnum.USERDEFINED,
"STAY_CABLE" => IfcMemberTypeEnum.USERDEFINED,
"STIFFENING_RIB" => IfcMemberTypeEnum.USERDEFINED,
"STRUCTURALCABLE" => IfcMemberTypeEnum.USERDEFINED,
"SUSPENDER" => IfcMemberTypeEnum.USERDEFINED,
"SUSPENSION_CABLE" => IfcMemberTypeEnum.USERDEFINED,
"TIEBAR" => IfcMemberTypeEnum.USERDEFINED,
                _ => IfcMemberTypeEnum.NULL,
            };

            // A stored ObjectType takes precedence over the derived name below. It is also
            // exported for natively typed members such as POST.
            string ElementType = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                out var elementTypeProp) &&
                elementTypeProp.HasValue ? elementTypeProp.Value : null;

            // Default ElementType to PredefinedType
            if (ifcMember_PredefinedType == IfcMemberTypeEnum.USERDEFINED && PredefinedTypeEnum != "USERDEFINED" && ElementType == null)
            {
                // Example: "STAY_CABLE" with no ObjectType yields "Ifc4x3.IfcMember.STAY_CABLE".
                // "POST" keeps its own enum member and leaves ElementType null, so the ObjectType
                // entry is written as null.
                ElementType = "Ifc4x3.IfcMember." + PredefinedTypeEnum;
            }

            // The predefined type entry is DataEntry.Null only for NULL. Both native members and
            // USERDEFINED are written with DataEntry.Value.
            return new IfcMember(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ElementType != null ? new Entry(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ElementType).IfcId) : new Entry(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcMemberTypeEnum>(ifcMember_PredefinedType == IfcMemberTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, ifcMember_PredefinedType)
                 );
        }

        /// <summary>
        /// Exports a mooring device as IfcBuildingElementProxy, keeping the device kind only
        /// through the derived ObjectType.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1MooringDevice(QGuid guid, ExportContext ctx)
        {
            // This reads the IfcMooringDevice predefined type path, and the value is null when
            // absent or valueless.
            string PredefinedTypeEnum = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.Ifc4x3_IfcMooringDevice_PredefinedType),
                out var ifcBuildingElementProxy_PredefinedTypeProp) &&
                ifcBuildingElementProxy_PredefinedTypeProp.HasValue ? ifcBuildingElementProxy_PredefinedTypeProp.Value : null;

            // The five named device kinds and USERDEFINED all become USERDEFINED. NOTDEFINED, null
            // and unrecognised strings become NULL, and then no ObjectType is derived.
            var ifcBuildingElementProxy_PredefinedType = PredefinedTypeEnum switch
            {
"BOLLARD" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"LINETENSIONER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"MAGNETICDEVICE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"MOORINGHOOKS" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"VACUUMDEVICE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL,
            };

            // A stored ObjectType takes precedence over the derived name below.
            string ElementType = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                out var elementTypeProp) &&
                elementTypeProp.HasValue ? elementTypeProp.Value : null;

            // Default ElementType to PredefinedType
            if (ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.USERDEFINED && PredefinedTypeEnum != "USERDEFINED" && ElementType == null)
            {
                // Example: "BOLLARD" with no ObjectType gives "Ifc4x3.IfcMooringDevice.BOLLARD".
                ElementType = "Ifc4x3.IfcMooringDevice." + PredefinedTypeEnum;
            }

            // The type entry is DataEntry.Value with USERDEFINED for every recognised kind and
            // DataEntry.Null otherwise.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ElementType != null ? new Entry(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ElementType).IfcId) : new Entry(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcBuildingElementProxyTypeEnum>(ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, ifcBuildingElementProxy_PredefinedType)
                 );
        }

        /// <summary>
        /// Exports a navigation element as IfcBuildingElementProxy.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1NavigationElement(QGuid guid, ExportContext ctx)
        {
            // This reads the IfcNavigationElement predefined type path, and the value is null when
            // absent or valueless.
            string PredefinedTypeEnum = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.Ifc4x3_IfcNavigationElement_PredefinedType),
                out var ifcBuildingElementProxy_PredefinedTypeProp) &&
                ifcBuildingElementProxy_PredefinedTypeProp.HasValue ? ifcBuildingElementProxy_PredefinedTypeProp.Value : null;

            // BEACON and BUOY become USERDEFINED, since the proxy enum has no members for them.
            // NOTDEFINED and anything unrecognised become NULL.
            var ifcBuildingElementProxy_PredefinedType = PredefinedTypeEnum switch
            {
"BEACON" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"BUOY" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
                _ => IfcBuildingElementProxyTypeEnum.NULL,
            };

            // A stored ObjectType takes precedence over the derived name below.
            string ElementType = ctx.Properties.StringProperties.TryGetValue(
                guid,
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                out var elementTypeProp) &&
                elementTypeProp.HasValue ? elementTypeProp.Value : null;

            // Default ElementType to PredefinedType
            if (ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.USERDEFINED && PredefinedTypeEnum != "USERDEFINED" && ElementType == null)
            {
                // Example: "BUOY" with no ObjectType gives "Ifc4x3.IfcNavigationElement.BUOY". A
                // stored "USERDEFINED" leaves ElementType null.
                ElementType = "Ifc4x3.IfcNavigationElement." + PredefinedTypeEnum;
            }

            // This uses the same argument order as the other proxy builders. Only the ObjectType
            // string and the predefined type flag depend on the navigation element's own
            // properties.
            return new IfcBuildingElementProxy(
                ctx.Database,
                ctx.NextMaxIfcId,
                guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ElementType != null ? new Entry(DataEntry.Value, ObteviaString.Spawn(ctx.Database, ElementType).IfcId) : new Entry(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcBuildingElementProxyTypeEnum>(ifcBuildingElementProxy_PredefinedType == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value, ifcBuildingElementProxy_PredefinedType)
                 );
        }
        #endregion
    }
    #pragma warning restore CS0162
}
