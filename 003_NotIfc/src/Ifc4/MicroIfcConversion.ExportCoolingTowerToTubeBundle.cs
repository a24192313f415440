/*
 * Converts one source object, identified by a QGuid, into the matching Ifc4 Add2 TC1 entity, with
 * one static exporter per entity type from cooling tower to tube bundle. Each exporter reads the
 * predefined-type string for the guid from the context's string properties. It maps that string
 * through an exact, case-sensitive switch to the entity's type enum. It then builds the entity in
 * ctx.Database from shared context helpers for owner history, name, description, object type,
 * placement, representation and tag. The heat exchanger and transformer exporters also accept some
 * predefined-type strings that have no Ifc4 member. They fold these into USERDEFINED and, when no
 * object type is stored, record the source string in a generated object type.
 */
using Obtevia;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1CoolingTower(QGuid guid, ExportContext ctx)
        {
            // typePath is null when no string property is stored under this guid and path, or when
            // the stored entry has no value. A null then falls through to the default arm of the
            // switch below.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcCoolingTower_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // Matching is exact and case-sensitive: "NATURALDRAFT" maps to its member, while
            // "naturaldraft", null or any unknown text take the default arm. NOTDEFINED has its
            // own arm but yields the same NULL member as the default.
            IfcCoolingTowerTypeEnum type = typePath switch
            {
                "NATURALDRAFT" => IfcCoolingTowerTypeEnum.NATURALDRAFT,
                "MECHANICALINDUCEDDRAFT" => IfcCoolingTowerTypeEnum.MECHANICALINDUCEDDRAFT,
                "MECHANICALFORCEDDRAFT" => IfcCoolingTowerTypeEnum.MECHANICALFORCEDDRAFT,
                "USERDEFINED" => IfcCoolingTowerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcCoolingTowerTypeEnum.NULL,
                _ => IfcCoolingTowerTypeEnum.NULL,
            } ;

            // The last argument's flag comes from the numeric enum value: zero is written as
            // DataEntry.Null and any other value as DataEntry.Value, with the enum passed either
            // way. Arguments are evaluated left to right, so the context calls run in the order
            // written here.
            var entity = new IfcCoolingTower(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcCoolingTowerTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            // Returned as the base type IfcObjectDefinition, the return type shared by all twelve
            // exporters in this class.
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1ElectricGenerator(QGuid guid, ExportContext ctx)
        {
            // Same lookup as the cooling tower exporter, keyed by the generator's own
            // predefined-type path. A missing property and a property without a value both leave
            // typePath null.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId( EntityPropertyPathEnum.IfcElectricGenerator_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // Three named kinds, CHP, ENGINEGENERATOR and STANDALONE, plus USERDEFINED. For
            // example, "STANDALONE" yields STANDALONE, while "NOTDEFINED" or an empty string
            // yields NULL.
            IfcElectricGeneratorTypeEnum type = typePath switch
            {
                "CHP" => IfcElectricGeneratorTypeEnum.CHP,
                "ENGINEGENERATOR" => IfcElectricGeneratorTypeEnum.ENGINEGENERATOR,
                "STANDALONE" => IfcElectricGeneratorTypeEnum.STANDALONE,
                "USERDEFINED" => IfcElectricGeneratorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcElectricGeneratorTypeEnum.NULL,
                _ => IfcElectricGeneratorTypeEnum.NULL,
            } ;

            // ObjectType is converted straight from the stored property. Unlike the heat exchanger
            // and transformer exporters, nothing is generated for it when the predefined type is
            // unrecognized.
            var entity = new IfcElectricGenerator(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcElectricGeneratorTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1ElectricMotor(QGuid guid, ExportContext ctx)
        {
            // Keyed by the motor's predefined-type path; a null result is valid and leads to the
            // NULL member.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricMotor_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // Five named kinds map one to one. Text outside this list, such as a lowercase "dc",
            // is not recognized, and the entity then carries the NULL member.
            IfcElectricMotorTypeEnum type = typePath switch
            {
                "DC" => IfcElectricMotorTypeEnum.DC,
                "INDUCTION" => IfcElectricMotorTypeEnum.INDUCTION,
                "POLYPHASE" => IfcElectricMotorTypeEnum.POLYPHASE,
                "RELUCTANCESYNCHRONOUS" => IfcElectricMotorTypeEnum.RELUCTANCESYNCHRONOUS,
                "SYNCHRONOUS" => IfcElectricMotorTypeEnum.SYNCHRONOUS,
                "USERDEFINED" => IfcElectricMotorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcElectricMotorTypeEnum.NULL,
                _ => IfcElectricMotorTypeEnum.NULL,
            } ;

            // Name and Tag go through the compact string conversion, while Description and
            // ObjectType go through the plain one. These are two distinct helpers, so moving an
            // attribute from one to the other changes how it is converted.
            var entity = new IfcElectricMotor(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcElectricMotorTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Engine(QGuid guid, ExportContext ctx)
        {
            // typePath stays null unless the engine's predefined-type property exists and carries
            // a value.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcEngine_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // Only EXTERNALCOMBUSTION and INTERNALCOMBUSTION are named kinds. Anything else,
            // including null and NOTDEFINED, resolves to NULL.
            IfcEngineTypeEnum type = typePath switch
            {
                "EXTERNALCOMBUSTION" => IfcEngineTypeEnum.EXTERNALCOMBUSTION,
                "INTERNALCOMBUSTION" => IfcEngineTypeEnum.INTERNALCOMBUSTION,
                "USERDEFINED" => IfcEngineTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcEngineTypeEnum.NULL,
                _ => IfcEngineTypeEnum.NULL,
            } ;

            // Even when type is NULL the enum entry is still built. Its flag depends only on
            // whether the enum's numeric value is zero, not on whether a property was found.
            var entity = new IfcEngine(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcEngineTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1EvaporativeCooler(QGuid guid, ExportContext ctx)
        {
            // Keyed by the evaporative cooler's predefined-type path; the value is used as stored,
            // with no trimming or case folding.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcEvaporativeCooler_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // Nine named kinds, whose strings must match letter for letter. For example, the
            // expected "INDIRECTEVAPORATIVEPACKAGEAIRCOOLER" has no D after PACKAGE, so
            // "INDIRECTEVAPORATIVEPACKAGEDAIRCOOLER" would fall to the default arm and yield NULL.
            IfcEvaporativeCoolerTypeEnum type = typePath switch
            {
                "DIRECTEVAPORATIVERANDOMMEDIAAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVERANDOMMEDIAAIRCOOLER,
                "DIRECTEVAPORATIVERIGIDMEDIAAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVERIGIDMEDIAAIRCOOLER,
                "DIRECTEVAPORATIVESLINGERSPACKAGEDAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVESLINGERSPACKAGEDAIRCOOLER,
                "DIRECTEVAPORATIVEPACKAGEDROTARYAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVEPACKAGEDROTARYAIRCOOLER,
                "DIRECTEVAPORATIVEAIRWASHER" => IfcEvaporativeCoolerTypeEnum.DIRECTEVAPORATIVEAIRWASHER,
                "INDIRECTEVAPORATIVEPACKAGEAIRCOOLER" => IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVEPACKAGEAIRCOOLER,
                "INDIRECTEVAPORATIVEWETCOIL" => IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVEWETCOIL,
                "INDIRECTEVAPORATIVECOOLINGTOWERORCOILCOOLER" => IfcEvaporativeCoolerTypeEnum.INDIRECTEVAPORATIVECOOLINGTOWERORCOILCOOLER,
                "INDIRECTDIRECTCOMBINATION" => IfcEvaporativeCoolerTypeEnum.INDIRECTDIRECTCOMBINATION,
                "USERDEFINED" => IfcEvaporativeCoolerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcEvaporativeCoolerTypeEnum.NULL,
                _ => IfcEvaporativeCoolerTypeEnum.NULL,
            } ;

            // Built from the mapped type plus the same context helpers as the other exporters.
            // ObjectType here comes only from the stored property.
            var entity = new IfcEvaporativeCooler(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcEvaporativeCoolerTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Evaporator(QGuid guid, ExportContext ctx)
        {
            // Keyed by the evaporator's predefined-type path; null when absent or valueless.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcEvaporator_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // Six named kinds, several sharing the DIRECTEXPANSION prefix. Because each arm is an
            // exact match, "DIRECTEXPANSION" and "DIRECTEXPANSIONBRAZEDPLATE" stay distinct and no
            // prefix matching takes place.
            IfcEvaporatorTypeEnum type = typePath switch
            {
                "DIRECTEXPANSION" => IfcEvaporatorTypeEnum.DIRECTEXPANSION,
                "DIRECTEXPANSIONSHELLANDTUBE" => IfcEvaporatorTypeEnum.DIRECTEXPANSIONSHELLANDTUBE,
                "DIRECTEXPANSIONTUBEINTUBE" => IfcEvaporatorTypeEnum.DIRECTEXPANSIONTUBEINTUBE,
                "DIRECTEXPANSIONBRAZEDPLATE" => IfcEvaporatorTypeEnum.DIRECTEXPANSIONBRAZEDPLATE,
                "FLOODEDSHELLANDTUBE" => IfcEvaporatorTypeEnum.FLOODEDSHELLANDTUBE,
                "SHELLANDCOIL" => IfcEvaporatorTypeEnum.SHELLANDCOIL,
                "USERDEFINED" => IfcEvaporatorTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcEvaporatorTypeEnum.NULL,
                _ => IfcEvaporatorTypeEnum.NULL,
            } ;

            // The enum entry is the final constructor argument; its flag follows the zero test on
            // the enum value.
            var entity = new IfcEvaporator(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcEvaporatorTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1HeatExchanger(QGuid guid, ExportContext ctx)
        {
            // Keyed by the heat exchanger's predefined-type path. The raw typePath is kept after
            // the switch because the block below inspects it again.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcHeatExchanger_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // TURNOUTHEATING has no Ifc4 member, so it is folded into USERDEFINED. The block below
            // detects this by comparing the mapped member with the raw string.
            IfcHeatExchangerTypeEnum type = typePath switch
            {
                "PLATE" => IfcHeatExchangerTypeEnum.PLATE,
                "SHELLANDTUBE" => IfcHeatExchangerTypeEnum.SHELLANDTUBE,
                "USERDEFINED" => IfcHeatExchangerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcHeatExchangerTypeEnum.NULL,
                "TURNOUTHEATING" => IfcHeatExchangerTypeEnum.USERDEFINED, // ifc4x3
                _ => IfcHeatExchangerTypeEnum.NULL,
            } ;

            // ObjectType is read here as a raw string, not through StringPropertyToObteviaString,
            // because it may need to be replaced before a string entity is spawned for it.
            var userDefinedTypePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_ObjectType), out var udpValue) && udpValue.HasValue ? udpValue.Value : null;
            // All three tests are needed. The member must be USERDEFINED, and the raw string must
            // not be USERDEFINED itself, so only a folded value qualifies. Finally, no ObjectType
            // may be stored, so a stored value is never replaced. In this switch only
            // TURNOUTHEATING passes the first two tests.
            if (type == IfcHeatExchangerTypeEnum.USERDEFINED && typePath != "USERDEFINED" && userDefinedTypePath == null)
            {
                // Example: typePath "TURNOUTHEATING" with no ObjectType gives
                // "Ifc4x3.IfcHeatExchanger.TURNOUTHEATING". If an ObjectType is stored, it is
                // exported as is and TURNOUTHEATING is not recorded.
                userDefinedTypePath = "Ifc4x3.IfcHeatExchanger." + typePath;
            }

            // The fourth argument is built inline. A non-null userDefinedTypePath is spawned as a
            // string in ctx.Database and its IfcId is passed with DataEntry.Value. A null passes
            // IfcId.Null flagged as DataEntry.Null. This exporter reads the IfcRoot_ObjectType
            // path, while most others read the ObjectType path.
            var entity = new IfcHeatExchanger(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                userDefinedTypePath != null ?  new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefinedTypePath).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcHeatExchangerTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            // Returned like the other exporters; any generated object type string lives in
            // ctx.Database.
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Humidifier(QGuid guid, ExportContext ctx)
        {
            // Keyed by the humidifier's predefined-type path; a null typePath is handled by the
            // default arm.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcHumidifier_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // Thirteen named kinds, grouped by the prefixes STEAM, ADIABATIC and ASSISTED in their
            // names. Each must match exactly; for example, "ADIABATICULTRASONIC" yields its
            // member, but "ULTRASONIC" alone yields NULL.
            IfcHumidifierTypeEnum type = typePath switch
            {
                "STEAMINJECTION" => IfcHumidifierTypeEnum.STEAMINJECTION,
                "ADIABATICAIRWASHER" => IfcHumidifierTypeEnum.ADIABATICAIRWASHER,
                "ADIABATICPAN" => IfcHumidifierTypeEnum.ADIABATICPAN,
                "ADIABATICWETTEDELEMENT" => IfcHumidifierTypeEnum.ADIABATICWETTEDELEMENT,
                "ADIABATICATOMIZING" => IfcHumidifierTypeEnum.ADIABATICATOMIZING,
                "ADIABATICULTRASONIC" => IfcHumidifierTypeEnum.ADIABATICULTRASONIC,
                "ADIABATICRIGIDMEDIA" => IfcHumidifierTypeEnum.ADIABATICRIGIDMEDIA,
                "ADIABATICCOMPRESSEDAIRNOZZLE" => IfcHumidifierTypeEnum.ADIABATICCOMPRESSEDAIRNOZZLE,
                "ASSISTEDELECTRIC" => IfcHumidifierTypeEnum.ASSISTEDELECTRIC,
                "ASSISTEDNATURALGAS" => IfcHumidifierTypeEnum.ASSISTEDNATURALGAS,
                "ASSISTEDPROPANE" => IfcHumidifierTypeEnum.ASSISTEDPROPANE,
                "ASSISTEDBUTANE" => IfcHumidifierTypeEnum.ASSISTEDBUTANE,
                "ASSISTEDSTEAM" => IfcHumidifierTypeEnum.ASSISTEDSTEAM,
                "USERDEFINED" => IfcHumidifierTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcHumidifierTypeEnum.NULL,
                _ => IfcHumidifierTypeEnum.NULL,
            } ;

            // No object type is generated here, so a humidifier with an unrecognized type gets
            // only whatever ObjectType is stored.
            var entity = new IfcHumidifier(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcHumidifierTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1MotorConnection(QGuid guid, ExportContext ctx)
        {
            // Keyed by the motor connection's predefined-type path.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcMotorConnection_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // BELTDRIVE, COUPLING and DIRECTDRIVE are the named kinds. NOTDEFINED, null and any
            // other text all end as NULL.
            IfcMotorConnectionTypeEnum type = typePath switch
            {
                "BELTDRIVE" => IfcMotorConnectionTypeEnum.BELTDRIVE,
                "COUPLING" => IfcMotorConnectionTypeEnum.COUPLING,
                "DIRECTDRIVE" => IfcMotorConnectionTypeEnum.DIRECTDRIVE,
                "USERDEFINED" => IfcMotorConnectionTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcMotorConnectionTypeEnum.NULL,
                _ => IfcMotorConnectionTypeEnum.NULL,
            } ;

            // Same argument order as the other exporters: database, id, guid, owner history, name,
            // description, object type, placement, representation, tag, type.
            var entity = new IfcMotorConnection(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcMotorConnectionTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1SolarDevice(QGuid guid, ExportContext ctx)
        {
            // Keyed by the solar device's predefined-type path; null when absent or valueless.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcSolarDevice_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // Only SOLARCOLLECTOR and SOLARPANEL are named. For example, "SOLARPANEL" yields
            // SOLARPANEL, and "PHOTOVOLTAIC" yields NULL.
            IfcSolarDeviceTypeEnum type = typePath switch
            {
                "SOLARCOLLECTOR" => IfcSolarDeviceTypeEnum.SOLARCOLLECTOR,
                "SOLARPANEL" => IfcSolarDeviceTypeEnum.SOLARPANEL,
                "USERDEFINED" => IfcSolarDeviceTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcSolarDeviceTypeEnum.NULL,
                _ => IfcSolarDeviceTypeEnum.NULL,
            } ;

            // The enum entry is flagged as Null or Value from the zero test, as in every exporter
            // here.
            var entity = new IfcSolarDevice(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcSolarDeviceTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1Transformer(QGuid guid, ExportContext ctx)
        {
            // Keyed by the transformer's predefined-type path. typePath is reused after the switch
            // to detect folded values.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcTransformer_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // CHOPPER and COMBINED are accepted and both folded into USERDEFINED. After the switch
            // the two can be told apart only through typePath, which the block below uses.
            IfcTransformerTypeEnum type = typePath switch
            {
                "CURRENT" => IfcTransformerTypeEnum.CURRENT,
                "FREQUENCY" => IfcTransformerTypeEnum.FREQUENCY,
                "INVERTER" => IfcTransformerTypeEnum.INVERTER,
                "RECTIFIER" => IfcTransformerTypeEnum.RECTIFIER,
                "VOLTAGE" => IfcTransformerTypeEnum.VOLTAGE,
                "USERDEFINED" => IfcTransformerTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcTransformerTypeEnum.NULL,
                "CHOPPER" => IfcTransformerTypeEnum.USERDEFINED, // ifc4x3
                "COMBINED" => IfcTransformerTypeEnum.USERDEFINED, // ifc4x3
                _ => IfcTransformerTypeEnum.NULL,
            } ;

            // Read raw from the IfcRoot_ObjectType path so that a fallback string can be put in
            // its place before any string entity is created. A missing or valueless property
            // leaves it null.
            var userDefinedTypePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_ObjectType), out var udpValue) && udpValue.HasValue ? udpValue.Value : null;
            // Only CHOPPER and COMBINED pass the first two tests, because a literal USERDEFINED is
            // excluded. A stored ObjectType blocks the fallback.
            if (type == IfcTransformerTypeEnum.USERDEFINED && typePath != "USERDEFINED" && userDefinedTypePath == null)
            {
                // Example: "COMBINED" without an ObjectType becomes
                // "Ifc4x3.IfcTransformer.COMBINED". With a stored ObjectType of, say, "StepDown",
                // that text is exported instead and COMBINED is not recorded.
                userDefinedTypePath = "Ifc4x3.IfcTransformer." + typePath;
            }

            // The object type entry is spawned from the possibly substituted string. A null string
            // yields a Null entry with IfcId.Null, and no string is spawned.
            var entity = new IfcTransformer(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                userDefinedTypePath != null ?  new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefinedTypePath).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcTransformerTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            // Returned as IfcObjectDefinition; as with the heat exchanger, any generated object
            // type string lives in ctx.Database.
            return entity;
        }

        /// <summary>
        /// ObteviaId → IfcId
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1TubeBundle(QGuid guid, ExportContext ctx)
        {
            // Keyed by the tube bundle's predefined-type path.
            string typePath = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcTubeBundle_PredefinedType), out var pValue) && pValue.HasValue ? pValue.Value : null;
            // FINNED is the only named kind besides USERDEFINED. Everything else, including null
            // and NOTDEFINED, becomes NULL.
            IfcTubeBundleTypeEnum type = typePath switch
            {
                "FINNED" => IfcTubeBundleTypeEnum.FINNED,
                "USERDEFINED" => IfcTubeBundleTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcTubeBundleTypeEnum.NULL,
                _ => IfcTubeBundleTypeEnum.NULL,
            } ;

            // ObjectType is taken directly from the stored property; there is no fallback for
            // unrecognized predefined types.
            var entity = new IfcTubeBundle(ctx.Database,ctx.NextMaxIfcId,guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
                ctx.ObjectPlacement(guid),
                ctx.Representation(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                new Entry<IfcTubeBundleTypeEnum>(type == 0 ? DataEntry.Null : DataEntry.Value, type)
                );
            // Returned as the shared base type, like every exporter in this class.
            return entity;
        }

    }
}
