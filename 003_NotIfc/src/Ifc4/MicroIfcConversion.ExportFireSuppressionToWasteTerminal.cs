/*
 * Converts stored entities of several terminal, fixture and appliance kinds into IFC4 entity
 * objects, with one private static method per kind that takes an entity guid and an ExportContext
 * and returns an IfcObjectDefinition. Most methods read a predefined-type string from
 * ctx.Properties.StringProperties under a numeric property path id and map it through a
 * case-sensitive switch to the target enum. They then pass that enum to the target constructor,
 * together with name, description, object type, placement, representation and tag taken from ctx.
 * Where the source kind lists labels the target enum lacks, those labels map to USERDEFINED and
 * the method writes a fallback object type string so the label is kept. The methods hold no state
 * of their own: all reads and writes go through ctx, whose Database is handed to every constructor
 * and to string spawning.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Builds an IfcFireSuppressionTerminal. Unlike the plain methods in this class, it
        /// resolves the object type itself so that an unmapped predefined label can be written into
        /// it. Predefined type is read first, then object type, because the fallback depends on the
        /// mapped enum.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1FireSuppressionTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            // The default value is replaced by TryGetValue's out argument, and it is only read
            // when the lookup returns true.
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Gives null both when there is no entry for this guid and path id and when the entry
            // exists but HasValue is false, so an absent property and an unset one are treated the
            // same below.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)135), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcFireSuppressionTerminalTypeEnum predefinedTypeEnum;
            // C# string switch matching is ordinal and case-sensitive, so "sprinkler" or
            // "SPRINKLER " falls through to default; a null string matches no case label and also
            // lands in default.
            switch (predefinedTypeRaw)
            {
                case "BREECHINGINLET":
                    predefinedTypeEnum = IfcFireSuppressionTerminalTypeEnum.BREECHINGINLET;
                    break;
                case "FIREHYDRANT":
                    predefinedTypeEnum = IfcFireSuppressionTerminalTypeEnum.FIREHYDRANT;
                    break;
                case "HOSEREEL":
                    predefinedTypeEnum = IfcFireSuppressionTerminalTypeEnum.HOSEREEL;
                    break;
                case "SPRINKLER":
                    predefinedTypeEnum = IfcFireSuppressionTerminalTypeEnum.SPRINKLER;
                    break;
                case "SPRINKLERDEFLECTOR":
                    predefinedTypeEnum = IfcFireSuppressionTerminalTypeEnum.SPRINKLERDEFLECTOR;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcFireSuppressionTerminalTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED is not written as a value. It is folded into NULL, the same result as
                // an absent or unknown string.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcFireSuppressionTerminalTypeEnum.NULL;
                    break;
                // FIREMONITOR has no member of its own in the target enum, so it becomes
                // USERDEFINED; the fallback below is what keeps the word FIREMONITOR in the
                // output.
                case "FIREMONITOR":
                    predefinedTypeEnum = IfcFireSuppressionTerminalTypeEnum.USERDEFINED;
                    break;
                // Unknown labels are dropped silently rather than raising an error, which leaves
                // the entity with a null predefined type.
                default:
                    predefinedTypeEnum = IfcFireSuppressionTerminalTypeEnum.NULL;
                    break;
            }
            // The same HasValue-gated lookup pattern as the predefined type, here under path id
            // 85. The plain string is needed so the null test and fallback can run before any
            // string is spawned in the database.
            Obtevia.MicroIfc.PropertyTable.StringProperty objectTypeRaw = default;
            string objectType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), out objectTypeRaw) && objectTypeRaw.HasValue ? objectTypeRaw.Value : null;
            // The fallback fires only when the raw label mapped to USERDEFINED without being
            // USERDEFINED itself, and only if no object type was stored. Here that can only be
            // FIREMONITOR: with no stored object type, objectType becomes
            // "Ifc4x3.IfcFireSuppressionTerminal.FIREMONITOR". For raw "USERDEFINED" or
            // "SPRINKLER" nothing is added. A null raw label always maps to NULL, so null is never
            // concatenated. A stored object type always wins over the fallback.
            if (predefinedTypeEnum == IfcFireSuppressionTerminalTypeEnum.USERDEFINED && predefinedTypeRaw != "USERDEFINED" && objectType == null) objectType = "Ifc4x3.IfcFireSuppressionTerminal." + predefinedTypeRaw;
            // A null objectType yields an Entry flagged Null with IfcId.Null. Otherwise the string
            // is spawned in ctx.Database and its IfcId is stored. The predefined-type Entry is
            // flagged Null when the enum value is zero and Value otherwise.
            return new IfcFireSuppressionTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), objectType == null ? new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null) : new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcFireSuppressionTerminalTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Builds an IfcLamp. Each of the nine named lamp labels has a matching enum member, so no
        /// label is lost and no object type fallback is needed. Object type is passed straight
        /// through ctx.StringPropertyToObteviaString.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Lamp(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Same lookup as in the other methods but under path id 144; each kind uses its own
            // id, so a copied method must have its id changed.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)144), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcLampTypeEnum predefinedTypeEnum;
            // Exact, case-sensitive matching; for example "LED" maps to LED, while "Led" or a
            // missing property gives NULL.
            switch (predefinedTypeRaw)
            {
                case "COMPACTFLUORESCENT":
                    predefinedTypeEnum = IfcLampTypeEnum.COMPACTFLUORESCENT;
                    break;
                case "FLUORESCENT":
                    predefinedTypeEnum = IfcLampTypeEnum.FLUORESCENT;
                    break;
                case "HALOGEN":
                    predefinedTypeEnum = IfcLampTypeEnum.HALOGEN;
                    break;
                case "HIGHPRESSUREMERCURY":
                    predefinedTypeEnum = IfcLampTypeEnum.HIGHPRESSUREMERCURY;
                    break;
                case "HIGHPRESSURESODIUM":
                    predefinedTypeEnum = IfcLampTypeEnum.HIGHPRESSURESODIUM;
                    break;
                case "LED":
                    predefinedTypeEnum = IfcLampTypeEnum.LED;
                    break;
                case "METALHALIDE":
                    predefinedTypeEnum = IfcLampTypeEnum.METALHALIDE;
                    break;
                case "OLED":
                    predefinedTypeEnum = IfcLampTypeEnum.OLED;
                    break;
                case "TUNGSTENFILAMENT":
                    predefinedTypeEnum = IfcLampTypeEnum.TUNGSTENFILAMENT;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcLampTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED collapses to NULL like any unknown label, so the output cannot tell
                // the two apart.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcLampTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcLampTypeEnum.NULL;
                    break;
            }
            // Argument order matches the fire suppression constructor, except that object type
            // comes from the context helper rather than a locally built Entry. The predefined
            // Entry is Null exactly when the mapped enum is zero.
            return new IfcLamp(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcLampTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Builds an IfcLightFixture from a three-label enum plus USERDEFINED and NOTDEFINED; every
        /// named label maps to its own member.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1LightFixture(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Reads the predefined type under path id 145, with null meaning either no entry or an
            // entry without a value.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)145), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcLightFixtureTypeEnum predefinedTypeEnum;
            // Only the exact upper-case labels listed here are recognised; anything else,
            // including null, falls to default.
            switch (predefinedTypeRaw)
            {
                case "POINTSOURCE":
                    predefinedTypeEnum = IfcLightFixtureTypeEnum.POINTSOURCE;
                    break;
                case "DIRECTIONSOURCE":
                    predefinedTypeEnum = IfcLightFixtureTypeEnum.DIRECTIONSOURCE;
                    break;
                case "SECURITYLIGHTING":
                    predefinedTypeEnum = IfcLightFixtureTypeEnum.SECURITYLIGHTING;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcLightFixtureTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED and unknown labels both end as NULL.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcLightFixtureTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcLightFixtureTypeEnum.NULL;
                    break;
            }
            // Object type, name, description and tag come straight from the stored properties
            // through the context helpers, with no fallback.
            return new IfcLightFixture(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcLightFixtureTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Builds a generic IfcFlowTerminal with only the common attributes and no predefined-type
        /// argument, so no predefined-type string is read for this kind and none is written to the
        /// output.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1LiquidTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) => new IfcFlowTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)));
        /// <summary>
        /// Builds an IfcMedicalDevice; its five named labels each map to a member of the same name,
        /// so no fallback object type is needed.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1MedicalDevice(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Predefined type lookup under path id 298, gated on both TryGetValue and HasValue.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)298), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcMedicalDeviceTypeEnum predefinedTypeEnum;
            // Case-sensitive match: "OXYGENPLANT" maps to OXYGENPLANT, while "OxygenPlant" maps to
            // NULL through default.
            switch (predefinedTypeRaw)
            {
                case "AIRSTATION":
                    predefinedTypeEnum = IfcMedicalDeviceTypeEnum.AIRSTATION;
                    break;
                case "FEEDAIRUNIT":
                    predefinedTypeEnum = IfcMedicalDeviceTypeEnum.FEEDAIRUNIT;
                    break;
                case "OXYGENGENERATOR":
                    predefinedTypeEnum = IfcMedicalDeviceTypeEnum.OXYGENGENERATOR;
                    break;
                case "OXYGENPLANT":
                    predefinedTypeEnum = IfcMedicalDeviceTypeEnum.OXYGENPLANT;
                    break;
                case "VACUUMSTATION":
                    predefinedTypeEnum = IfcMedicalDeviceTypeEnum.VACUUMSTATION;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcMedicalDeviceTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED is written as NULL, the same as a missing value.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcMedicalDeviceTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcMedicalDeviceTypeEnum.NULL;
                    break;
            }
            // The predefined Entry is flagged Null when the mapped enum is zero, and carries the
            // enum value otherwise.
            return new IfcMedicalDevice(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcMedicalDeviceTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Exports a mobile telecommunications appliance as an IfcCommunicationsAppliance. None of
        /// its thirteen named labels has a matching member, so each becomes USERDEFINED, and the
        /// label is kept through the object type fallback, as in the fire suppression method.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1MobileTelecommunicationsAppliance(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Reads the predefined-type label under path id 351; null when absent or unset.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)351), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcCommunicationsApplianceTypeEnum predefinedTypeEnum;
            // All thirteen named labels, plus USERDEFINED itself, produce USERDEFINED. Which label
            // it was is therefore known only from predefinedTypeRaw, which the fallback below
            // reads.
            switch (predefinedTypeRaw)
            {
                case "ACCESSPOINT":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "BASEBANDUNIT":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "BASETRANSCEIVERSTATION":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "E_UTRAN_NODE_B":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "GATEWAY_GPRS_SUPPORT_NODE":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "MASTERUNIT":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "MOBILESWITCHINGCENTER":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "MSCSERVER":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "PACKETCONTROLUNIT":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "REMOTERADIOUNIT":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "REMOTEUNIT":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "SERVICE_GPRS_SUPPORT_NODE":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "SUBSCRIBERSERVER":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED and unknown labels give NULL, so they never trigger the fallback.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcCommunicationsApplianceTypeEnum.NULL;
                    break;
            }
            Obtevia.MicroIfc.PropertyTable.StringProperty objectTypeRaw = default;
            // Object type is read as a plain string under the same path id 85 used in the other
            // fallback methods, so it can be tested for null before spawning.
            string objectType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), out objectTypeRaw) && objectTypeRaw.HasValue ? objectTypeRaw.Value : null;
            // Example: raw "E_UTRAN_NODE_B" with no stored object type gives
            // "Ifc4x3.IfcMobileTelecommunicationsAppliance.E_UTRAN_NODE_B". Raw "USERDEFINED" adds
            // nothing, and any stored object type is kept unchanged.
            if (predefinedTypeEnum == IfcCommunicationsApplianceTypeEnum.USERDEFINED && predefinedTypeRaw != "USERDEFINED" && objectType == null) objectType = "Ifc4x3.IfcMobileTelecommunicationsAppliance." + predefinedTypeRaw;
            // A null objectType becomes a Null Entry with IfcId.Null. Otherwise the string is
            // spawned in ctx.Database and referenced by its IfcId. The predefined Entry is Null
            // only when the enum value is zero.
            return new IfcCommunicationsAppliance(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), objectType == null ? new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null) : new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcCommunicationsApplianceTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Builds an IfcOutlet; its five named labels each map one-to-one, so object type is passed
        /// through unchanged.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Outlet(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Predefined type lookup under path id 150; null if there is no entry or no value.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)150), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcOutletTypeEnum predefinedTypeEnum;
            // For example "DATAOUTLET" maps to DATAOUTLET, while "DATA_OUTLET" or null maps to
            // NULL.
            switch (predefinedTypeRaw)
            {
                case "AUDIOVISUALOUTLET":
                    predefinedTypeEnum = IfcOutletTypeEnum.AUDIOVISUALOUTLET;
                    break;
                case "COMMUNICATIONSOUTLET":
                    predefinedTypeEnum = IfcOutletTypeEnum.COMMUNICATIONSOUTLET;
                    break;
                case "POWEROUTLET":
                    predefinedTypeEnum = IfcOutletTypeEnum.POWEROUTLET;
                    break;
                case "DATAOUTLET":
                    predefinedTypeEnum = IfcOutletTypeEnum.DATAOUTLET;
                    break;
                case "TELEPHONEOUTLET":
                    predefinedTypeEnum = IfcOutletTypeEnum.TELEPHONEOUTLET;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcOutletTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED is stored as NULL, not as its own member.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcOutletTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcOutletTypeEnum.NULL;
                    break;
            }
            // Constructor arguments follow the shared order; the predefined Entry's Null flag
            // follows from the mapped enum being zero.
            return new IfcOutlet(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcOutletTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Builds an IfcSanitaryTerminal; its ten named labels each have a same-named enum member,
        /// so no fallback is needed.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1SanitaryTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Reads the predefined type under path id 165, with the usual HasValue gate.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)165), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcSanitaryTerminalTypeEnum predefinedTypeEnum;
            // Ordinal, case-sensitive matching; for example "WCSEAT" maps to WCSEAT, while
            // "WcSeat" goes to default and NULL.
            switch (predefinedTypeRaw)
            {
                case "BATH":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.BATH;
                    break;
                case "BIDET":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.BIDET;
                    break;
                case "CISTERN":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.CISTERN;
                    break;
                case "SHOWER":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.SHOWER;
                    break;
                case "SINK":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.SINK;
                    break;
                case "SANITARYFOUNTAIN":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.SANITARYFOUNTAIN;
                    break;
                case "TOILETPAN":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.TOILETPAN;
                    break;
                case "URINAL":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.URINAL;
                    break;
                case "WASHHANDBASIN":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.WASHHANDBASIN;
                    break;
                case "WCSEAT":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.WCSEAT;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED and unmatched labels both end as NULL.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcSanitaryTerminalTypeEnum.NULL;
                    break;
            }
            // Object type comes directly from the context helper here, so a stored object type
            // passes through unchanged and none is synthesised.
            return new IfcSanitaryTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcSanitaryTerminalTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Exports a signal as an IfcAudioVisualAppliance. Its three named labels have no member in
        /// the target enum and map to USERDEFINED, so the method builds the object type itself to
        /// keep the label.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Signal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Predefined type lookup under path id 362; null if absent or without a value.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)362), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcAudioVisualApplianceTypeEnum predefinedTypeEnum;
            // AUDIO, MIXED, VISUAL and USERDEFINED all produce USERDEFINED; only the raw string
            // tells them apart afterwards.
            switch (predefinedTypeRaw)
            {
                case "AUDIO":
                    predefinedTypeEnum = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                case "MIXED":
                    predefinedTypeEnum = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                case "VISUAL":
                    predefinedTypeEnum = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED becomes NULL and so never triggers the fallback.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcAudioVisualApplianceTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcAudioVisualApplianceTypeEnum.NULL;
                    break;
            }
            Obtevia.MicroIfc.PropertyTable.StringProperty objectTypeRaw = default;
            // Object type is read as a plain string under path id 85 so the fallback test can run
            // on it.
            string objectType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), out objectTypeRaw) && objectTypeRaw.HasValue ? objectTypeRaw.Value : null;
            // Example: raw "VISUAL" with no stored object type gives "Ifc4x3.IfcSignal.VISUAL".
            // Raw "USERDEFINED", a stored object type or a NULL mapping leaves objectType as it
            // was.
            if (predefinedTypeEnum == IfcAudioVisualApplianceTypeEnum.USERDEFINED && predefinedTypeRaw != "USERDEFINED" && objectType == null) objectType = "Ifc4x3.IfcSignal." + predefinedTypeRaw;
            // Null objectType gives a Null Entry with IfcId.Null; any other value is spawned in
            // ctx.Database. The predefined Entry is Null only for a zero enum value.
            return new IfcAudioVisualAppliance(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), objectType == null ? new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Null, NotIfc.IfcId.Null) : new Entry<NotIfc.IfcId>(NotIfc.DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectType).IfcId), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcAudioVisualApplianceTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Builds an IfcSpaceHeater from a two-label enum plus USERDEFINED and NOTDEFINED; both
        /// named labels map directly.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1SpaceHeater(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Reads the predefined type under path id 168; null means no entry or no value.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)168), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcSpaceHeaterTypeEnum predefinedTypeEnum;
            // For example "RADIATOR" maps to RADIATOR, while "Radiator", any other label or null
            // maps to NULL.
            switch (predefinedTypeRaw)
            {
                case "CONVECTOR":
                    predefinedTypeEnum = IfcSpaceHeaterTypeEnum.CONVECTOR;
                    break;
                case "RADIATOR":
                    predefinedTypeEnum = IfcSpaceHeaterTypeEnum.RADIATOR;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcSpaceHeaterTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED is treated the same as an unknown label.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcSpaceHeaterTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcSpaceHeaterTypeEnum.NULL;
                    break;
            }
            // Object type is passed through from the stored property, and the predefined Entry is
            // Null when the enum value is zero.
            return new IfcSpaceHeater(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcSpaceHeaterTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Builds an IfcStackTerminal; its three named labels each map to a same-named member.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1StackTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Predefined type lookup under path id 170, gated on TryGetValue and HasValue.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)170), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcStackTerminalTypeEnum predefinedTypeEnum;
            // Exact matching only; for example "COWL" maps to COWL, while null or any unlisted
            // label gives NULL.
            switch (predefinedTypeRaw)
            {
                case "BIRDCAGE":
                    predefinedTypeEnum = IfcStackTerminalTypeEnum.BIRDCAGE;
                    break;
                case "COWL":
                    predefinedTypeEnum = IfcStackTerminalTypeEnum.COWL;
                    break;
                case "RAINWATERHOPPER":
                    predefinedTypeEnum = IfcStackTerminalTypeEnum.RAINWATERHOPPER;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcStackTerminalTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED is not kept as a value and yields NULL.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcStackTerminalTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcStackTerminalTypeEnum.NULL;
                    break;
            }
            // Shared constructor layout, with the object type taken unchanged from the stored
            // property.
            return new IfcStackTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcStackTerminalTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Builds an IfcWasteTerminal; its seven named labels each map one-to-one, so no object
        /// type fallback is built.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1WasteTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // Reads the predefined type under path id 185; null if absent or unset.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)185), out predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            IfcWasteTerminalTypeEnum predefinedTypeEnum;
            // Ordinal, case-sensitive matching; for example "ROOFDRAIN" maps to ROOFDRAIN, while
            // "Roof Drain" or null falls to default.
            switch (predefinedTypeRaw)
            {
                case "FLOORTRAP":
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.FLOORTRAP;
                    break;
                case "FLOORWASTE":
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.FLOORWASTE;
                    break;
                case "GULLYSUMP":
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.GULLYSUMP;
                    break;
                case "GULLYTRAP":
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.GULLYTRAP;
                    break;
                case "ROOFDRAIN":
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.ROOFDRAIN;
                    break;
                case "WASTEDISPOSALUNIT":
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.WASTEDISPOSALUNIT;
                    break;
                case "WASTETRAP":
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.WASTETRAP;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.USERDEFINED;
                    break;
                // NOTDEFINED and unknown labels both give NULL.
                case "NOTDEFINED":
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = IfcWasteTerminalTypeEnum.NULL;
                    break;
            }
            // The predefined Entry is flagged Null when the mapped enum is zero and Value
            // otherwise; the other attributes come straight from ctx.
            return new IfcWasteTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcWasteTerminalTypeEnum>(predefinedTypeEnum == 0 ? NotIfc.DataEntry.Null : NotIfc.DataEntry.Value, predefinedTypeEnum));
        }
    }
}
