using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Maps the stored predefined type onto the export enum. Values the enum cannot hold are
        /// kept as USERDEFINED plus an ObjectType name.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1FireSuppressionTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            // The raw predefined type is null when the property is missing or has no value. A null
            // string falls through the switch to the default case.
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)135), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcFireSuppressionTerminalTypeEnum predefinedTypeEnum;
            // Matching is exact and case-sensitive. NOTDEFINED, null and any unlisted string all
            // end up as NULL, and no ObjectType name is synthesized for them.
            switch (predefinedTypeRaw)
            {
                case "BREECHINGINLET":
                    predefinedTypeEnum = ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.BREECHINGINLET;
                    break;
                case "FIREHYDRANT":
                    predefinedTypeEnum = ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.FIREHYDRANT;
                    break;
                case "HOSEREEL":
                    predefinedTypeEnum = ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.HOSEREEL;
                    break;
                case "SPRINKLER":
                    predefinedTypeEnum = ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.SPRINKLER;
                    break;
                case "SPRINKLERDEFLECTOR":
                    predefinedTypeEnum = ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.SPRINKLERDEFLECTOR;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.NULL;
                    break;
                // This value has no member of its own in the target enum. It is exported as
                // USERDEFINED, and the ObjectType fallback below keeps the original name.
                case "FIREMONITOR":
                    predefinedTypeEnum = ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.USERDEFINED;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.NULL;
                    break;
            }
            Obtevia.MicroIfc.PropertyTable.StringProperty objectTypeRaw = default;
            string objectType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), ref objectTypeRaw) && objectTypeRaw.HasValue ? objectTypeRaw.Value : null;
            // An explicit ObjectType always wins. Only when it is absent, and the raw value was
            // folded into USERDEFINED, is a name built from the raw value, so the original type
            // still reaches the output. For example, "FIREMONITOR" with no ObjectType becomes
            // "Ifc4x3.IfcFireSuppressionTerminal.FIREMONITOR". A literal "USERDEFINED" is left
            // alone, because it carries no extra information.
            if (predefinedTypeEnum == ObteviaExporter.IfcFireSuppressionTerminalTypeEnum.USERDEFINED && predefinedTypeRaw != "USERDEFINED" && objectType == null) objectType = "Ifc4x3.IfcFireSuppressionTerminal." + predefinedTypeRaw;
            // The ObjectType argument is built here rather than read by the context helper, so
            // that the synthesized fallback name can be used. A null string becomes an absent
            // entry. The predefined type is written as absent whenever its enum value is zero.
            return new ObteviaExporter.IfcFireSuppressionTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), objectType == null ? new ObteviaExporter.Entry<Obtevia.IfcId>(Obtevia.DataEntry.Null, Obtevia.IfcId.Null) : new ObteviaExporter.Entry<Obtevia.IfcId>(Obtevia.DataEntry.Value, Obtevia.ObteviaString.Spawn(ctx.Database, objectType).IfcId), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcFireSuppressionTerminalTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Every listed value has a direct enum member here. No ObjectType fallback is needed, and
        /// ObjectType is passed through unchanged.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1Lamp(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)144), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcLampTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                case "COMPACTFLUORESCENT":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.COMPACTFLUORESCENT;
                    break;
                case "FLUORESCENT":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.FLUORESCENT;
                    break;
                case "HALOGEN":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.HALOGEN;
                    break;
                case "HIGHPRESSUREMERCURY":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.HIGHPRESSUREMERCURY;
                    break;
                case "HIGHPRESSURESODIUM":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.HIGHPRESSURESODIUM;
                    break;
                case "LED":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.LED;
                    break;
                case "METALHALIDE":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.METALHALIDE;
                    break;
                case "OLED":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.OLED;
                    break;
                case "TUNGSTENFILAMENT":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.TUNGSTENFILAMENT;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcLampTypeEnum.NULL;
                    break;
            }
            // A predefined type whose enum value is zero is written as absent, not as a value.
            return new ObteviaExporter.IfcLamp(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcLampTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// The mapping is direct: listed values map to their own members, and NOTDEFINED or unknown
        /// strings map to NULL. ObjectType is passed through unchanged.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1LightFixture(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)145), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcLightFixtureTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                case "POINTSOURCE":
                    predefinedTypeEnum = ObteviaExporter.IfcLightFixtureTypeEnum.POINTSOURCE;
                    break;
                case "DIRECTIONSOURCE":
                    predefinedTypeEnum = ObteviaExporter.IfcLightFixtureTypeEnum.DIRECTIONSOURCE;
                    break;
                case "SECURITYLIGHTING":
                    predefinedTypeEnum = ObteviaExporter.IfcLightFixtureTypeEnum.SECURITYLIGHTING;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcLightFixtureTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcLightFixtureTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcLightFixtureTypeEnum.NULL;
                    break;
            }
            return new ObteviaExporter.IfcLightFixture(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcLightFixtureTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Exported as a generic flow terminal. No predefined type is read or written for this
        /// element.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1LiquidTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) => new ObteviaExporter.IfcFlowTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)));
        /// <summary>
        /// The mapping is direct, with no ObjectType fallback. Unknown values are dropped to NULL
        /// rather than kept.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1MedicalDevice(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)298), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcMedicalDeviceTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                case "AIRSTATION":
                    predefinedTypeEnum = ObteviaExporter.IfcMedicalDeviceTypeEnum.AIRSTATION;
                    break;
                case "FEEDAIRUNIT":
                    predefinedTypeEnum = ObteviaExporter.IfcMedicalDeviceTypeEnum.FEEDAIRUNIT;
                    break;
                case "OXYGENGENERATOR":
                    predefinedTypeEnum = ObteviaExporter.IfcMedicalDeviceTypeEnum.OXYGENGENERATOR;
                    break;
                case "OXYGENPLANT":
                    predefinedTypeEnum = ObteviaExporter.IfcMedicalDeviceTypeEnum.OXYGENPLANT;
                    break;
                case "VACUUMSTATION":
                    predefinedTypeEnum = ObteviaExporter.IfcMedicalDeviceTypeEnum.VACUUMSTATION;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcMedicalDeviceTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcMedicalDeviceTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcMedicalDeviceTypeEnum.NULL;
                    break;
            }
            return new ObteviaExporter.IfcMedicalDevice(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcMedicalDeviceTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Exports a mobile telecommunications appliance as a communications appliance. The
        /// specific subtype is carried only in ObjectType.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1MobileTelecommunicationsAppliance(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)351), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcCommunicationsApplianceTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                // Every specific value in this switch collapses to USERDEFINED on the
                // communications-appliance enum. The raw string survives only through the
                // ObjectType fallback after the switch.
                case "ACCESSPOINT":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "BASEBANDUNIT":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "BASETRANSCEIVERSTATION":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "E_UTRAN_NODE_B":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "GATEWAY_GPRS_SUPPORT_NODE":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "MASTERUNIT":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "MOBILESWITCHINGCENTER":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "MSCSERVER":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "PACKETCONTROLUNIT":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "REMOTERADIOUNIT":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "REMOTEUNIT":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "SERVICE_GPRS_SUPPORT_NODE":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "SUBSCRIBERSERVER":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcCommunicationsApplianceTypeEnum.NULL;
                    break;
            }
            Obtevia.MicroIfc.PropertyTable.StringProperty objectTypeRaw = default;
            string objectType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), ref objectTypeRaw) && objectTypeRaw.HasValue ? objectTypeRaw.Value : null;
            // Same rule as for fire-suppression terminals. A raw value such as "MASTERUNIT" with
            // no ObjectType becomes "Ifc4x3.IfcMobileTelecommunicationsAppliance.MASTERUNIT". An
            // ObjectType that is already present is never overwritten.
            if (predefinedTypeEnum == ObteviaExporter.IfcCommunicationsApplianceTypeEnum.USERDEFINED && predefinedTypeRaw != "USERDEFINED" && objectType == null) objectType = "Ifc4x3.IfcMobileTelecommunicationsAppliance." + predefinedTypeRaw;
            // The element is written as a communications appliance. ObjectType is passed as an
            // explicit entry, so that the synthesized name built above is used.
            return new ObteviaExporter.IfcCommunicationsAppliance(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), objectType == null ? new ObteviaExporter.Entry<Obtevia.IfcId>(Obtevia.DataEntry.Null, Obtevia.IfcId.Null) : new ObteviaExporter.Entry<Obtevia.IfcId>(Obtevia.DataEntry.Value, Obtevia.ObteviaString.Spawn(ctx.Database, objectType).IfcId), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcCommunicationsApplianceTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// The mapping is direct, with no ObjectType fallback. Unknown values are dropped to NULL
        /// rather than kept.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1Outlet(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)150), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcOutletTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                case "AUDIOVISUALOUTLET":
                    predefinedTypeEnum = ObteviaExporter.IfcOutletTypeEnum.AUDIOVISUALOUTLET;
                    break;
                case "COMMUNICATIONSOUTLET":
                    predefinedTypeEnum = ObteviaExporter.IfcOutletTypeEnum.COMMUNICATIONSOUTLET;
                    break;
                case "POWEROUTLET":
                    predefinedTypeEnum = ObteviaExporter.IfcOutletTypeEnum.POWEROUTLET;
                    break;
                case "DATAOUTLET":
                    predefinedTypeEnum = ObteviaExporter.IfcOutletTypeEnum.DATAOUTLET;
                    break;
                case "TELEPHONEOUTLET":
                    predefinedTypeEnum = ObteviaExporter.IfcOutletTypeEnum.TELEPHONEOUTLET;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcOutletTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcOutletTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcOutletTypeEnum.NULL;
                    break;
            }
            return new ObteviaExporter.IfcOutlet(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcOutletTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// The mapping is direct, with no ObjectType fallback. Unknown values are dropped to NULL
        /// rather than kept.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1SanitaryTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)165), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcSanitaryTerminalTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                case "BATH":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.BATH;
                    break;
                case "BIDET":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.BIDET;
                    break;
                case "CISTERN":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.CISTERN;
                    break;
                case "SHOWER":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.SHOWER;
                    break;
                case "SINK":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.SINK;
                    break;
                case "SANITARYFOUNTAIN":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.SANITARYFOUNTAIN;
                    break;
                case "TOILETPAN":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.TOILETPAN;
                    break;
                case "URINAL":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.URINAL;
                    break;
                case "WASHHANDBASIN":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.WASHHANDBASIN;
                    break;
                case "WCSEAT":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.WCSEAT;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcSanitaryTerminalTypeEnum.NULL;
                    break;
            }
            return new ObteviaExporter.IfcSanitaryTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcSanitaryTerminalTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// Exports a signal as an audio-visual appliance. The specific subtype is carried only in
        /// ObjectType.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1Signal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)362), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcAudioVisualApplianceTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                // A signal is exported as an audio-visual appliance. None of its raw values has a
                // matching member there, so all of them become USERDEFINED.
                case "AUDIO":
                    predefinedTypeEnum = ObteviaExporter.IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                case "MIXED":
                    predefinedTypeEnum = ObteviaExporter.IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                case "VISUAL":
                    predefinedTypeEnum = ObteviaExporter.IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcAudioVisualApplianceTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcAudioVisualApplianceTypeEnum.NULL;
                    break;
            }
            Obtevia.MicroIfc.PropertyTable.StringProperty objectTypeRaw = default;
            string objectType = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), ref objectTypeRaw) && objectTypeRaw.HasValue ? objectTypeRaw.Value : null;
            // Same rule again. "AUDIO", "MIXED" and "VISUAL" become "Ifc4x3.IfcSignal.<raw>" when
            // ObjectType is absent.
            if (predefinedTypeEnum == ObteviaExporter.IfcAudioVisualApplianceTypeEnum.USERDEFINED && predefinedTypeRaw != "USERDEFINED" && objectType == null) objectType = "Ifc4x3.IfcSignal." + predefinedTypeRaw;
            // The element is written as an audio-visual appliance. ObjectType is passed as an
            // explicit entry, so that the synthesized name built above is used.
            return new ObteviaExporter.IfcAudioVisualAppliance(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), objectType == null ? new ObteviaExporter.Entry<Obtevia.IfcId>(Obtevia.DataEntry.Null, Obtevia.IfcId.Null) : new ObteviaExporter.Entry<Obtevia.IfcId>(Obtevia.DataEntry.Value, Obtevia.ObteviaString.Spawn(ctx.Database, objectType).IfcId), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcAudioVisualApplianceTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// The mapping is direct, with no ObjectType fallback. Unknown values are dropped to NULL
        /// rather than kept.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1SpaceHeater(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)168), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcSpaceHeaterTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                case "CONVECTOR":
                    predefinedTypeEnum = ObteviaExporter.IfcSpaceHeaterTypeEnum.CONVECTOR;
                    break;
                case "RADIATOR":
                    predefinedTypeEnum = ObteviaExporter.IfcSpaceHeaterTypeEnum.RADIATOR;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcSpaceHeaterTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcSpaceHeaterTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcSpaceHeaterTypeEnum.NULL;
                    break;
            }
            return new ObteviaExporter.IfcSpaceHeater(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcSpaceHeaterTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// The mapping is direct, with no ObjectType fallback. Unknown values are dropped to NULL
        /// rather than kept.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1StackTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)170), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcStackTerminalTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                case "BIRDCAGE":
                    predefinedTypeEnum = ObteviaExporter.IfcStackTerminalTypeEnum.BIRDCAGE;
                    break;
                case "COWL":
                    predefinedTypeEnum = ObteviaExporter.IfcStackTerminalTypeEnum.COWL;
                    break;
                case "RAINWATERHOPPER":
                    predefinedTypeEnum = ObteviaExporter.IfcStackTerminalTypeEnum.RAINWATERHOPPER;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcStackTerminalTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcStackTerminalTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcStackTerminalTypeEnum.NULL;
                    break;
            }
            return new ObteviaExporter.IfcStackTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcStackTerminalTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
        /// <summary>
        /// The mapping is direct, with no ObjectType fallback. Unknown values are dropped to NULL
        /// rather than kept.
        /// </summary>
        private static ObteviaExporter.IfcObjectDefinition ExportIfc4Add2Tc1WasteTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
        {
            Obtevia.MicroIfc.PropertyTable.StringProperty predefinedTypeProperty = default;
            string predefinedTypeRaw = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)185), ref predefinedTypeProperty) && predefinedTypeProperty.HasValue ? predefinedTypeProperty.Value : null;
            ObteviaExporter.IfcWasteTerminalTypeEnum predefinedTypeEnum;
            switch (predefinedTypeRaw)
            {
                case "FLOORTRAP":
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.FLOORTRAP;
                    break;
                case "FLOORWASTE":
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.FLOORWASTE;
                    break;
                case "GULLYSUMP":
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.GULLYSUMP;
                    break;
                case "GULLYTRAP":
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.GULLYTRAP;
                    break;
                case "ROOFDRAIN":
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.ROOFDRAIN;
                    break;
                case "WASTEDISPOSALUNIT":
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.WASTEDISPOSALUNIT;
                    break;
                case "WASTETRAP":
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.WASTETRAP;
                    break;
                case "USERDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.NULL;
                    break;
                default:
                    predefinedTypeEnum = ObteviaExporter.IfcWasteTerminalTypeEnum.NULL;
                    break;
            }
            return new ObteviaExporter.IfcWasteTerminal(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33)), ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230)), new ObteviaExporter.Entry<ObteviaExporter.IfcWasteTerminalTypeEnum>(predefinedTypeEnum == 0 ? Obtevia.DataEntry.Null : Obtevia.DataEntry.Value, predefinedTypeEnum));
        }
    }
}
