/*
 * Builds IFC4 type-object entities, such as heat exchanger, humidifier, transformer and damper
 * types, from the property store of an ExportContext, one static method per entity class and one
 * guid per call. Each method reads the guid's PredefinedType string and maps it by exact member
 * name onto the matching IFC4 enum, with anything unrecognised falling back to NOTDEFINED. It then
 * passes the shared type-object attributes to the entity constructor in a fixed order: owner
 * history, Name, Description, ApplicableOccurrence, property sets, representation maps, Tag,
 * ElementType and PredefinedType. The heat exchanger, transformer and distribution board methods
 * also accept codes that have no IFC4 member. They turn these codes into USERDEFINED and, when no
 * ElementType was stored, write a synthesized label so the code is not lost. The methods use only
 * their arguments and do not call each other.
 */
namespace NotIfc.Ifc4
{
    using Obtevia;
    using Obtevia.MicroIfc;
    using static Obtevia.MicroIfc.PropertyTable;

    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Creates an IfcHeatExchangerType for the guid and stores TURNOUTHEATING as a user-defined
        /// type. Like the other methods here, it returns the new entity as IfcObjectDefinition, and
        /// the constructor receives ctx.Database.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1HeatExchangerType(QGuid guid, ExportContext ctx)
        {
            // The result is null in two cases: when the guid has no
            // PredefinedType_HeatExchangerType entry, and when the entry exists but HasValue is
            // false. Either way the switch below sends it to the default branch.
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_HeatExchangerType), out var p) && p.HasValue) ? p.Value : null);
            IfcHeatExchangerTypeEnum specType;
            // C# string switches compare exactly and are case-sensitive, so "PLATE" maps to PLATE
            // but "Plate" falls to NOTDEFINED. Each nameof case matches the member's own name.
            switch (entityPropCaseSpec)
            {
                case nameof(IfcHeatExchangerTypeEnum.PLATE): specType = IfcHeatExchangerTypeEnum.PLATE; break;
                case nameof(IfcHeatExchangerTypeEnum.SHELLANDTUBE): specType = IfcHeatExchangerTypeEnum.SHELLANDTUBE; break;
                case nameof(IfcHeatExchangerTypeEnum.USERDEFINED): specType = IfcHeatExchangerTypeEnum.USERDEFINED; break;
                case nameof(IfcHeatExchangerTypeEnum.NOTDEFINED): specType = IfcHeatExchangerTypeEnum.NOTDEFINED; break;
                // TURNOUTHEATING has no IFC4 member. It becomes USERDEFINED here, and the code
                // text itself is kept through the ElementType label built below.
                case "TURNOUTHEATING": specType = IfcHeatExchangerTypeEnum.USERDEFINED; break;
                // Null, empty and unknown strings all end up as NOTDEFINED rather than raising an
                // error, so export goes on for odd input.
                default: specType = IfcHeatExchangerTypeEnum.NOTDEFINED; break;
            }

            // This reads the raw PredefinedType string rather than converting it straight away,
            // because it may be replaced by the synthetic label below before it is turned into a
            // database string. Exporters without newer-only codes pass it through
            // StringPropertyToObteviaString directly.
            var userDefType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var p2) && p2.HasValue ? p2.Value : null;
            // A label is synthesized only when three things hold: the string was mapped to
            // USERDEFINED, the string was not literally "USERDEFINED", and no ElementType was
            // stored. A stored ElementType always wins over the synthesized label. For a plain
            // "USERDEFINED" with no ElementType, userDefType stays null and is written as a null
            // entry.
            if (specType == IfcHeatExchangerTypeEnum.USERDEFINED
             && entityPropCaseSpec != nameof(IfcHeatExchangerTypeEnum.USERDEFINED)
             && userDefType == null)
            {
                // For example, PredefinedType "TURNOUTHEATING" with no ElementType gives the label
                // "Ifc4x3.IfcHeatExchangerType.TURNOUTHEATING", because nameof yields the
                // unqualified class name.
                userDefType = $"Ifc4x3.{nameof(IfcHeatExchangerType)}.{entityPropCaseSpec}";
            }

            // The ElementType argument here is built from the raw string through
            // ObteviaString.Spawn, not through StringPropertyToObteviaString, because the value
            // may be the synthesized label. The last argument writes the enum as a null entry when
            // its underlying byte is zero and as a value otherwise.
            return new IfcHeatExchangerType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                userDefType != null ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefType).IfcId) : new(DataEntry.Null, IfcId.Null),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Creates an IfcHumidifierType. Every accepted code is an IFC4 member, so no label is
        /// synthesized and ElementType goes straight through ctx.StringPropertyToObteviaString.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1HumidifierType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_HumidifierType), out var p) && p.HasValue) ? p.Value : null);
            IfcHumidifierTypeEnum specType;
            // There are thirteen concrete codes plus USERDEFINED and NOTDEFINED. A stored string
            // must spell a member name exactly; for example, "steaminjection" maps to NOTDEFINED.
            switch (entityPropCaseSpec)
            {
                case nameof(IfcHumidifierTypeEnum.STEAMINJECTION): specType = IfcHumidifierTypeEnum.STEAMINJECTION; break;
                case nameof(IfcHumidifierTypeEnum.ADIABATICAIRWASHER): specType = IfcHumidifierTypeEnum.ADIABATICAIRWASHER; break;
                case nameof(IfcHumidifierTypeEnum.ADIABATICPAN): specType = IfcHumidifierTypeEnum.ADIABATICPAN; break;
                case nameof(IfcHumidifierTypeEnum.ADIABATICWETTEDELEMENT): specType = IfcHumidifierTypeEnum.ADIABATICWETTEDELEMENT; break;
                case nameof(IfcHumidifierTypeEnum.ADIABATICATOMIZING): specType = IfcHumidifierTypeEnum.ADIABATICATOMIZING; break;
                case nameof(IfcHumidifierTypeEnum.ADIABATICULTRASONIC): specType = IfcHumidifierTypeEnum.ADIABATICULTRASONIC; break;
                case nameof(IfcHumidifierTypeEnum.ADIABATICRIGIDMEDIA): specType = IfcHumidifierTypeEnum.ADIABATICRIGIDMEDIA; break;
                case nameof(IfcHumidifierTypeEnum.ADIABATICCOMPRESSEDAIRNOZZLE): specType = IfcHumidifierTypeEnum.ADIABATICCOMPRESSEDAIRNOZZLE; break;
                case nameof(IfcHumidifierTypeEnum.ASSISTEDELECTRIC): specType = IfcHumidifierTypeEnum.ASSISTEDELECTRIC; break;
                case nameof(IfcHumidifierTypeEnum.ASSISTEDNATURALGAS): specType = IfcHumidifierTypeEnum.ASSISTEDNATURALGAS; break;
                case nameof(IfcHumidifierTypeEnum.ASSISTEDPROPANE): specType = IfcHumidifierTypeEnum.ASSISTEDPROPANE; break;
                case nameof(IfcHumidifierTypeEnum.ASSISTEDBUTANE): specType = IfcHumidifierTypeEnum.ASSISTEDBUTANE; break;
                case nameof(IfcHumidifierTypeEnum.ASSISTEDSTEAM): specType = IfcHumidifierTypeEnum.ASSISTEDSTEAM; break;
                case nameof(IfcHumidifierTypeEnum.USERDEFINED): specType = IfcHumidifierTypeEnum.USERDEFINED; break;
                case nameof(IfcHumidifierTypeEnum.NOTDEFINED): specType = IfcHumidifierTypeEnum.NOTDEFINED; break;
                // An unknown code falls back to NOTDEFINED and does not become USERDEFINED. This
                // means the stored text is not kept anywhere on the exported entity.
                default: specType = IfcHumidifierTypeEnum.NOTDEFINED; break;
            }

            // The arguments follow the same order as in every method in this class. Name and Tag
            // go through the compact string conversion, while Description, ApplicableOccurrence
            // and ElementType go through the plain one.
            return new IfcHumidifierType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Creates an IfcMotorConnectionType. It accepts BELTDRIVE, COUPLING and DIRECTDRIVE, plus
        /// USERDEFINED and NOTDEFINED, and maps everything else to NOTDEFINED.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1MotorConnectionType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_MotorConnectionType), out var p) && p.HasValue) ? p.Value : null);
            IfcMotorConnectionTypeEnum specType;
            switch (entityPropCaseSpec)
            {
                case nameof(IfcMotorConnectionTypeEnum.BELTDRIVE): specType = IfcMotorConnectionTypeEnum.BELTDRIVE; break;
                case nameof(IfcMotorConnectionTypeEnum.COUPLING): specType = IfcMotorConnectionTypeEnum.COUPLING; break;
                case nameof(IfcMotorConnectionTypeEnum.DIRECTDRIVE): specType = IfcMotorConnectionTypeEnum.DIRECTDRIVE; break;
                case nameof(IfcMotorConnectionTypeEnum.USERDEFINED): specType = IfcMotorConnectionTypeEnum.USERDEFINED; break;
                case nameof(IfcMotorConnectionTypeEnum.NOTDEFINED): specType = IfcMotorConnectionTypeEnum.NOTDEFINED; break;
                default: specType = IfcMotorConnectionTypeEnum.NOTDEFINED; break;
            }

            // Since USERDEFINED is only passed through, a stored ElementType is the only place a
            // user-defined name can come from. No label is generated.
            return new IfcMotorConnectionType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Creates an IfcSolarDeviceType from SOLARCOLLECTOR or SOLARPANEL. A missing or unknown
        /// PredefinedType gives NOTDEFINED.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1SolarDeviceType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_SolarDeviceType), out var p) && p.HasValue) ? p.Value : null);
            IfcSolarDeviceTypeEnum specType;
            switch (entityPropCaseSpec)
            {
                case nameof(IfcSolarDeviceTypeEnum.SOLARCOLLECTOR): specType = IfcSolarDeviceTypeEnum.SOLARCOLLECTOR; break;
                case nameof(IfcSolarDeviceTypeEnum.SOLARPANEL): specType = IfcSolarDeviceTypeEnum.SOLARPANEL; break;
                case nameof(IfcSolarDeviceTypeEnum.USERDEFINED): specType = IfcSolarDeviceTypeEnum.USERDEFINED; break;
                case nameof(IfcSolarDeviceTypeEnum.NOTDEFINED): specType = IfcSolarDeviceTypeEnum.NOTDEFINED; break;
                default: specType = IfcSolarDeviceTypeEnum.NOTDEFINED; break;
            }

            // As in the sibling methods, the PredefinedType entry is null only when the enum's
            // underlying byte is zero, whatever string produced it.
            return new IfcSolarDeviceType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Creates an IfcTransformerType. It accepts the IFC4 members and also two codes without a
        /// member, CHOPPER and COMBINED, which are kept through a synthesized ElementType label.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1TransformerType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_TransformerType), out var p) && p.HasValue) ? p.Value : null);
            IfcTransformerTypeEnum specType;
            switch (entityPropCaseSpec)
            {
                case nameof(IfcTransformerTypeEnum.CURRENT): specType = IfcTransformerTypeEnum.CURRENT; break;
                case nameof(IfcTransformerTypeEnum.FREQUENCY): specType = IfcTransformerTypeEnum.FREQUENCY; break;
                case nameof(IfcTransformerTypeEnum.VOLTAGE): specType = IfcTransformerTypeEnum.VOLTAGE; break;
                case nameof(IfcTransformerTypeEnum.USERDEFINED): specType = IfcTransformerTypeEnum.USERDEFINED; break;
                case nameof(IfcTransformerTypeEnum.NOTDEFINED): specType = IfcTransformerTypeEnum.NOTDEFINED; break;
                // INVERTER and RECTIFIER are real members of IfcTransformerTypeEnum and map
                // directly. Because they are not USERDEFINED, no label is generated for them.
                case nameof(IfcTransformerTypeEnum.INVERTER): specType = IfcTransformerTypeEnum.INVERTER; break;
                case nameof(IfcTransformerTypeEnum.RECTIFIER): specType = IfcTransformerTypeEnum.RECTIFIER; break;
                // Both codes collapse to USERDEFINED. This means only the label written below
                // tells CHOPPER and COMBINED apart on the exported entity.
                case "CHOPPER": specType = IfcTransformerTypeEnum.USERDEFINED; break;
                case "COMBINED": specType = IfcTransformerTypeEnum.USERDEFINED; break;
                default: specType = IfcTransformerTypeEnum.NOTDEFINED; break;
            }

            // The ElementType is read as a raw string rather than converted, so it can be replaced
            // before the conversion happens. Null means it is missing or has no value.
            var userDefType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var p2) && p2.HasValue ? p2.Value : null;
            // If ElementType is already stored, for example "Step-down", then PredefinedType
            // "CHOPPER" keeps that ElementType, and the text CHOPPER does not appear on the
            // entity.
            if (specType == IfcTransformerTypeEnum.USERDEFINED
             && entityPropCaseSpec != nameof(IfcTransformerTypeEnum.USERDEFINED)
             && userDefType == null)
            {
                // For example, "COMBINED" with no ElementType gives
                // "Ifc4x3.IfcTransformerType.COMBINED".
                userDefType = $"Ifc4x3.{nameof(IfcTransformerType)}.{entityPropCaseSpec}";
            }

            // ElementType is spawned from the possibly synthesized string. When userDefType is
            // null, the argument is a null entry with IfcId.Null and no string is created in the
            // database.
            return new IfcTransformerType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                userDefType != null ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefType).IfcId) : new(DataEntry.Null, IfcId.Null),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Creates an IfcTubeBundleType. FINNED is the only concrete code; anything other than
        /// FINNED, USERDEFINED or NOTDEFINED ends up as NOTDEFINED.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1TubeBundleType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_TubeBundleType), out var p) && p.HasValue) ? p.Value : null);
            IfcTubeBundleTypeEnum specType;
            switch (entityPropCaseSpec)
            {
                case nameof(IfcTubeBundleTypeEnum.FINNED): specType = IfcTubeBundleTypeEnum.FINNED; break;
                case nameof(IfcTubeBundleTypeEnum.USERDEFINED): specType = IfcTubeBundleTypeEnum.USERDEFINED; break;
                case nameof(IfcTubeBundleTypeEnum.NOTDEFINED): specType = IfcTubeBundleTypeEnum.NOTDEFINED; break;
                default: specType = IfcTubeBundleTypeEnum.NOTDEFINED; break;
            }

            // ElementType is converted directly, so a USERDEFINED tube bundle carries whatever
            // ElementType was stored, or nothing if none was.
            return new IfcTubeBundleType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Creates an IfcUnitaryEquipmentType from the five concrete codes and the two catch-all
        /// members.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1UnitaryEquipmentType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_UnitaryEquipmentType), out var p) && p.HasValue) ? p.Value : null);
            IfcUnitaryEquipmentTypeEnum specType;
            switch (entityPropCaseSpec)
            {
                case nameof(IfcUnitaryEquipmentTypeEnum.AIRHANDLER): specType = IfcUnitaryEquipmentTypeEnum.AIRHANDLER; break;
                case nameof(IfcUnitaryEquipmentTypeEnum.AIRCONDITIONINGUNIT): specType = IfcUnitaryEquipmentTypeEnum.AIRCONDITIONINGUNIT; break;
                case nameof(IfcUnitaryEquipmentTypeEnum.SPLITSYSTEM): specType = IfcUnitaryEquipmentTypeEnum.SPLITSYSTEM; break;
                case nameof(IfcUnitaryEquipmentTypeEnum.ROOFTOPUNIT): specType = IfcUnitaryEquipmentTypeEnum.ROOFTOPUNIT; break;
                case nameof(IfcUnitaryEquipmentTypeEnum.USERDEFINED): specType = IfcUnitaryEquipmentTypeEnum.USERDEFINED; break;
                case nameof(IfcUnitaryEquipmentTypeEnum.NOTDEFINED): specType = IfcUnitaryEquipmentTypeEnum.NOTDEFINED; break;
                // DEHUMIDIFIER is a direct IFC4 member. It needs no USERDEFINED mapping and no
                // label.
                case nameof(IfcUnitaryEquipmentTypeEnum.DEHUMIDIFIER): specType = IfcUnitaryEquipmentTypeEnum.DEHUMIDIFIER; break;
                default: specType = IfcUnitaryEquipmentTypeEnum.NOTDEFINED; break;
            }

            return new IfcUnitaryEquipmentType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Creates an IfcAirTerminalBoxType from CONSTANTFLOW and the two variable-flow codes. The
        /// names must match exactly, including the spelling DEPENDANT.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1AirTerminalBoxType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_AirTerminalBoxType), out var p) && p.HasValue) ? p.Value : null);
            IfcAirTerminalBoxTypeEnum specType;
            switch (entityPropCaseSpec)
            {
                case nameof(IfcAirTerminalBoxTypeEnum.CONSTANTFLOW): specType = IfcAirTerminalBoxTypeEnum.CONSTANTFLOW; break;
                case nameof(IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREDEPENDANT): specType = IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREDEPENDANT; break;
                case nameof(IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREINDEPENDANT): specType = IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREINDEPENDANT; break;
                case nameof(IfcAirTerminalBoxTypeEnum.USERDEFINED): specType = IfcAirTerminalBoxTypeEnum.USERDEFINED; break;
                case nameof(IfcAirTerminalBoxTypeEnum.NOTDEFINED): specType = IfcAirTerminalBoxTypeEnum.NOTDEFINED; break;
                default: specType = IfcAirTerminalBoxTypeEnum.NOTDEFINED; break;
            }

            return new IfcAirTerminalBoxType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Creates an IfcDamperType. It accepts eleven concrete damper codes plus USERDEFINED and
        /// NOTDEFINED and passes ElementType straight through.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1DamperType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_DamperType), out var p) && p.HasValue) ? p.Value : null);
            IfcDamperTypeEnum specType;
            switch (entityPropCaseSpec)
            {
                case nameof(IfcDamperTypeEnum.CONTROLDAMPER): specType = IfcDamperTypeEnum.CONTROLDAMPER; break;
                case nameof(IfcDamperTypeEnum.FIREDAMPER): specType = IfcDamperTypeEnum.FIREDAMPER; break;
                case nameof(IfcDamperTypeEnum.SMOKEDAMPER): specType = IfcDamperTypeEnum.SMOKEDAMPER; break;
                case nameof(IfcDamperTypeEnum.FIRESMOKEDAMPER): specType = IfcDamperTypeEnum.FIRESMOKEDAMPER; break;
                case nameof(IfcDamperTypeEnum.BACKDRAFTDAMPER): specType = IfcDamperTypeEnum.BACKDRAFTDAMPER; break;
                case nameof(IfcDamperTypeEnum.RELIEFDAMPER): specType = IfcDamperTypeEnum.RELIEFDAMPER; break;
                case nameof(IfcDamperTypeEnum.BLASTDAMPER): specType = IfcDamperTypeEnum.BLASTDAMPER; break;
                case nameof(IfcDamperTypeEnum.GRAVITYDAMPER): specType = IfcDamperTypeEnum.GRAVITYDAMPER; break;
                case nameof(IfcDamperTypeEnum.GRAVITYRELIEFDAMPER): specType = IfcDamperTypeEnum.GRAVITYRELIEFDAMPER; break;
                case nameof(IfcDamperTypeEnum.BALANCINGDAMPER): specType = IfcDamperTypeEnum.BALANCINGDAMPER; break;
                case nameof(IfcDamperTypeEnum.FUMEHOODEXHAUST): specType = IfcDamperTypeEnum.FUMEHOODEXHAUST; break;
                case nameof(IfcDamperTypeEnum.USERDEFINED): specType = IfcDamperTypeEnum.USERDEFINED; break;
                case nameof(IfcDamperTypeEnum.NOTDEFINED): specType = IfcDamperTypeEnum.NOTDEFINED; break;
                default: specType = IfcDamperTypeEnum.NOTDEFINED; break;
            }

            return new IfcDamperType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Reads PredefinedType_DistributionBoardType but produces an
        /// IfcElectricDistributionBoardType. The enum type therefore differs from the property path
        /// name.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1DistributionBoardType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_DistributionBoardType), out var p) && p.HasValue) ? p.Value : null);
            IfcElectricDistributionBoardTypeEnum specType;
            switch (entityPropCaseSpec)
            {
                case nameof(IfcElectricDistributionBoardTypeEnum.CONSUMERUNIT): specType = IfcElectricDistributionBoardTypeEnum.CONSUMERUNIT; break;
                case nameof(IfcElectricDistributionBoardTypeEnum.DISTRIBUTIONBOARD): specType = IfcElectricDistributionBoardTypeEnum.DISTRIBUTIONBOARD; break;
                case nameof(IfcElectricDistributionBoardTypeEnum.MOTORCONTROLCENTRE): specType = IfcElectricDistributionBoardTypeEnum.MOTORCONTROLCENTRE; break;
                case nameof(IfcElectricDistributionBoardTypeEnum.SWITCHBOARD): specType = IfcElectricDistributionBoardTypeEnum.SWITCHBOARD; break;
                case nameof(IfcElectricDistributionBoardTypeEnum.USERDEFINED): specType = IfcElectricDistributionBoardTypeEnum.USERDEFINED; break;
                case nameof(IfcElectricDistributionBoardTypeEnum.NOTDEFINED): specType = IfcElectricDistributionBoardTypeEnum.NOTDEFINED; break;
                // DISPATCHINGBOARD and DISTRIBUTIONFRAME have no member in
                // IfcElectricDistributionBoardTypeEnum. Both become USERDEFINED, and the label
                // below keeps the original code.
                case "DISPATCHINGBOARD": specType = IfcElectricDistributionBoardTypeEnum.USERDEFINED; break;
                case "DISTRIBUTIONFRAME": specType = IfcElectricDistributionBoardTypeEnum.USERDEFINED; break;
                default: specType = IfcElectricDistributionBoardTypeEnum.NOTDEFINED; break;
            }

            var userDefType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var p2) && p2.HasValue ? p2.Value : null;
            // The rule matches the heat exchanger and transformer methods: a label is synthesized
            // only for mapped codes, and only when no ElementType was stored.
            if (specType == IfcElectricDistributionBoardTypeEnum.USERDEFINED
             && entityPropCaseSpec != nameof(IfcElectricDistributionBoardTypeEnum.USERDEFINED)
             && userDefType == null)
            {
                // The class name is written as a literal rather than taken from nameof. The label
                // therefore uses IfcDistributionBoardType, not the name of the entity built below.
                // For example, "DISTRIBUTIONFRAME" gives
                // "Ifc4x3.IfcDistributionBoardType.DISTRIBUTIONFRAME".
                userDefType = $"Ifc4x3.IfcDistributionBoardType.{entityPropCaseSpec}";
            }

            // Builds the entity the same way as the other label-producing methods: ElementType is
            // spawned from userDefType, and PredefinedType is null only for a zero byte.
            return new IfcElectricDistributionBoardType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                userDefType != null ? new(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefType).IfcId) : new(DataEntry.Null, IfcId.Null),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }

        /// <summary>
        /// Creates an IfcElectricTimeControlType from TIMECLOCK, TIMEDELAY or RELAY. Anything
        /// unrecognised maps to NOTDEFINED, and no label is synthesized.
        /// </summary>
        static IfcObjectDefinition ExportIfc4Add2Tc1ElectricTimeControlType(QGuid guid, ExportContext ctx)
        {
            var entityPropCaseSpec = (string)((ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ElectricTimeControlType), out var p) && p.HasValue) ? p.Value : null);
            IfcElectricTimeControlTypeEnum specType;
            switch (entityPropCaseSpec)
            {
                case nameof(IfcElectricTimeControlTypeEnum.TIMECLOCK): specType = IfcElectricTimeControlTypeEnum.TIMECLOCK; break;
                case nameof(IfcElectricTimeControlTypeEnum.TIMEDELAY): specType = IfcElectricTimeControlTypeEnum.TIMEDELAY; break;
                case nameof(IfcElectricTimeControlTypeEnum.RELAY): specType = IfcElectricTimeControlTypeEnum.RELAY; break;
                case nameof(IfcElectricTimeControlTypeEnum.USERDEFINED): specType = IfcElectricTimeControlTypeEnum.USERDEFINED; break;
                case nameof(IfcElectricTimeControlTypeEnum.NOTDEFINED): specType = IfcElectricTimeControlTypeEnum.NOTDEFINED; break;
                default: specType = IfcElectricTimeControlTypeEnum.NOTDEFINED; break;
            }

            // ElementType passes through ctx.StringPropertyToObteviaString unchanged, so a
            // USERDEFINED time control keeps only a stored ElementType.
            return new IfcElectricTimeControlType(ctx.Database, ctx.NextMaxIfcId, guid,
                ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new((byte)specType == 0 ? DataEntry.Null : DataEntry.Value, specType));
        }
    }
}
