/*
 * Converts stored type objects, each identified by a QGuid, into Obtevia.MicroIfc type entities
 * for nine kinds: flow meter, protective device, switching device, valve, cable carrier fitting,
 * cable fitting, duct fitting, junction box and pipe fitting. Every method reads a kind-specific
 * predefined-type text from ctx.Properties.StringProperties and maps it by exact string match onto
 * that kind's enum. It then builds the entity from the shared ExportContext helpers for owner
 * history, name, description, applicable occurrence, property sets, representation maps, tag and
 * element type. Four of the methods also accept texts that have no member in their enum: they
 * export those as USERDEFINED and keep the original text by generating an element type when none
 * is stored.
 */
using Obtevia;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4 {
    public static partial class MicroIfcConversion {
        /// <summary>
        /// Builds an IfcFlowMeterType for guid. The predefined type comes from the
        /// FlowMeterTypePredefinedType string property, and every other attribute comes from the
        /// ctx helpers shared by all methods here.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1FlowMeterType(QGuid guid, ExportContext ctx) {
            PropertyTable.StringProperty property = default;
            // predefinedText is null both when TryGetValue finds no property and when the property
            // exists but HasValue is false, so a stored but valueless property counts as absent.
            string predefinedText = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.FlowMeterTypePredefinedType), out property) && property.HasValue ? property.Value : null;
            IfcFlowMeterTypeEnum predefinedType;
            // A C# string switch matches exactly and case-sensitively. "GASMETER" gives GASMETER,
            // but "GasMeter" or a null text falls to default and gives NOTDEFINED. This kind has
            // no element-type fallback, so an unrecognised text is not kept anywhere in the
            // output.
            switch (predefinedText) {
            case "USERDEFINED": predefinedType = IfcFlowMeterTypeEnum.USERDEFINED; break;
            case "ENERGYMETER": predefinedType = IfcFlowMeterTypeEnum.ENERGYMETER; break;
            case "GASMETER": predefinedType = IfcFlowMeterTypeEnum.GASMETER; break;
            case "OILMETER": predefinedType = IfcFlowMeterTypeEnum.OILMETER; break;
            case "WATERMETER": predefinedType = IfcFlowMeterTypeEnum.WATERMETER; break;
            default: predefinedType = IfcFlowMeterTypeEnum.NOTDEFINED; break;
            }
            // Arguments are positional and must follow the constructor's order: database, id from
            // ctx.NextMaxIfcId, guid, owner history, Name, Description, ApplicableOccurrence,
            // property sets, representation maps, Tag, ElementType, predefined type. The final
            // Entry is marked Null when the enum's underlying value cast to byte is zero, and
            // Value otherwise, so a zero-valued member is written as an unset attribute.
            // ElementType goes straight through StringPropertyToObteviaString.
            return new IfcFlowMeterType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new Entry<IfcFlowMeterTypeEnum>((byte)predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
        }

        /// <summary>
        /// Builds an IfcProtectiveDeviceType. Unlike the flow meter, it folds some texts into
        /// USERDEFINED and can generate the ElementType so those texts are not lost.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ProtectiveDeviceType(QGuid guid, ExportContext ctx) {
            PropertyTable.StringProperty property = default;
            // Uses the same lookup as the other methods: a missing property or one without a value
            // yields null, which the switch sends to NOTDEFINED.
            string predefinedText = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ProtectiveDeviceTypePredefinedType), out property) && property.HasValue ? property.Value : null;
            IfcProtectiveDeviceTypeEnum predefinedType;
            switch (predefinedText) {
            case "FUSEDISCONNECTOR": predefinedType = IfcProtectiveDeviceTypeEnum.FUSEDISCONNECTOR; break;
            case "CIRCUITBREAKER": predefinedType = IfcProtectiveDeviceTypeEnum.CIRCUITBREAKER; break;
            case "EARTHLEAKAGECIRCUITBREAKER": predefinedType = IfcProtectiveDeviceTypeEnum.EARTHLEAKAGECIRCUITBREAKER; break;
            case "RESIDUALCURRENTCIRCUITBREAKER": predefinedType = IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTCIRCUITBREAKER; break;
            case "RESIDUALCURRENTSWITCH": predefinedType = IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTSWITCH; break;
            case "VARISTOR": predefinedType = IfcProtectiveDeviceTypeEnum.VARISTOR; break;
            // The literal "USERDEFINED" maps directly. Because the check below excludes this exact
            // text, it never triggers a generated element type.
            case "USERDEFINED": predefinedType = IfcProtectiveDeviceTypeEnum.USERDEFINED; break;
            case "EARTHINGSWITCH": predefinedType = IfcProtectiveDeviceTypeEnum.EARTHINGSWITCH; break;
            // These three texts have no case of their own in IfcProtectiveDeviceTypeEnum here, so
            // they are exported as USERDEFINED. Their original text survives only through the
            // generated ElementType below.
            case "ANTI_ARCING_DEVICE":
            case "SPARKGAP":
            case "VOLTAGELIMITER":
                predefinedType = IfcProtectiveDeviceTypeEnum.USERDEFINED; break;
            // Any other text, including null, becomes NOTDEFINED. Since the generated element type
            // requires USERDEFINED, an unknown text is dropped rather than preserved.
            default: predefinedType = IfcProtectiveDeviceTypeEnum.NOTDEFINED; break;
            }
            PropertyTable.StringProperty elementTypeProperty = default;
            // The raw ElementType text is read here, not through StringPropertyToObteviaString,
            // because the check below must know whether a stored value exists before it decides to
            // generate one. A valueless property counts as null, just as for the predefined type.
            string elementType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out elementTypeProperty) && elementTypeProperty.HasValue ? elementTypeProperty.Value : null;
            // All three conditions must hold: the text was folded into USERDEFINED, it is not the
            // literal "USERDEFINED", and no ElementType is stored. predefinedText cannot be null
            // at this point, because null maps to NOTDEFINED.
            if (predefinedType == IfcProtectiveDeviceTypeEnum.USERDEFINED && predefinedText != "USERDEFINED" && elementType == null) {
                // Example: "SPARKGAP" with no stored ElementType becomes
                // "Ifc4x3.IfcProtectiveDeviceType.SPARKGAP". If ElementType already holds some
                // text, that text is kept, and "SPARKGAP" appears nowhere in the exported entity.
                elementType = "Ifc4x3.IfcProtectiveDeviceType." + predefinedText;
            }
            // Here ElementType is built from the local string. A non-null string, including an
            // empty one, is added to the database with ObteviaString.Spawn and referenced by its
            // IfcId. A null string gives a Null entry holding IfcId.Null. The predefined-type
            // entry uses the same zero-byte Null rule as the other methods.
            return new IfcProtectiveDeviceType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                elementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, elementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcProtectiveDeviceTypeEnum>((byte)predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
        }

        /// <summary>
        /// Builds an IfcSwitchingDeviceType with the same fold-and-generate pattern as the
        /// protective device. Here the texts without a target member are RELAY and
        /// START_AND_STOP_EQUIPMENT.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1SwitchingDeviceType(QGuid guid, ExportContext ctx) {
            PropertyTable.StringProperty property = default;
            string predefinedText = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.SwitchingDeviceTypePredefinedType), out property) && property.HasValue ? property.Value : null;
            IfcSwitchingDeviceTypeEnum predefinedType;
            switch (predefinedText) {
            case "CONTACTOR": predefinedType = IfcSwitchingDeviceTypeEnum.CONTACTOR; break;
            case "EMERGENCYSTOP": predefinedType = IfcSwitchingDeviceTypeEnum.EMERGENCYSTOP; break;
            case "STARTER": predefinedType = IfcSwitchingDeviceTypeEnum.STARTER; break;
            case "SWITCHDISCONNECTOR": predefinedType = IfcSwitchingDeviceTypeEnum.SWITCHDISCONNECTOR; break;
            case "TOGGLESWITCH": predefinedType = IfcSwitchingDeviceTypeEnum.TOGGLESWITCH; break;
            case "USERDEFINED": predefinedType = IfcSwitchingDeviceTypeEnum.USERDEFINED; break;
            case "DIMMERSWITCH": predefinedType = IfcSwitchingDeviceTypeEnum.DIMMERSWITCH; break;
            case "KEYPAD": predefinedType = IfcSwitchingDeviceTypeEnum.KEYPAD; break;
            case "MOMENTARYSWITCH": predefinedType = IfcSwitchingDeviceTypeEnum.MOMENTARYSWITCH; break;
            case "SELECTORSWITCH": predefinedType = IfcSwitchingDeviceTypeEnum.SELECTORSWITCH; break;
            // Example: "RELAY" becomes USERDEFINED. With no stored ElementType, the element type
            // is written as "Ifc4x3.IfcSwitchingDeviceType.RELAY".
            case "RELAY":
            case "START_AND_STOP_EQUIPMENT":
                predefinedType = IfcSwitchingDeviceTypeEnum.USERDEFINED; break;
            default: predefinedType = IfcSwitchingDeviceTypeEnum.NOTDEFINED; break;
            }
            PropertyTable.StringProperty elementTypeProperty = default;
            string elementType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out elementTypeProperty) && elementTypeProperty.HasValue ? elementTypeProperty.Value : null;
            // The literal "USERDEFINED" with no stored ElementType leaves the element type Null,
            // because only folded texts generate one.
            if (predefinedType == IfcSwitchingDeviceTypeEnum.USERDEFINED && predefinedText != "USERDEFINED" && elementType == null) {
                elementType = "Ifc4x3.IfcSwitchingDeviceType." + predefinedText;
            }
            // Uses the same positional order as the other constructors. The ElementType entry
            // comes from the local string, which may have been generated above.
            return new IfcSwitchingDeviceType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                elementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, elementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcSwitchingDeviceTypeEnum>((byte)predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
        }

        /// <summary>
        /// Builds an IfcValveType. Each case text equals the name of the enum member it selects,
        /// with no folding and no element-type generation, so ElementType passes through unchanged.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ValveType(QGuid guid, ExportContext ctx) {
            PropertyTable.StringProperty property = default;
            string predefinedText = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ValveTypePredefinedType), out property) && property.HasValue ? property.Value : null;
            IfcValveTypeEnum predefinedType;
            switch (predefinedText) {
            case "AIRRELEASE": predefinedType = IfcValveTypeEnum.AIRRELEASE; break;
            case "ANTIVACUUM": predefinedType = IfcValveTypeEnum.ANTIVACUUM; break;
            case "CHANGEOVER": predefinedType = IfcValveTypeEnum.CHANGEOVER; break;
            case "CHECK": predefinedType = IfcValveTypeEnum.CHECK; break;
            case "COMMISSIONING": predefinedType = IfcValveTypeEnum.COMMISSIONING; break;
            case "DIVERTING": predefinedType = IfcValveTypeEnum.DIVERTING; break;
            case "DRAWOFFCOCK": predefinedType = IfcValveTypeEnum.DRAWOFFCOCK; break;
            case "DOUBLECHECK": predefinedType = IfcValveTypeEnum.DOUBLECHECK; break;
            case "DOUBLEREGULATING": predefinedType = IfcValveTypeEnum.DOUBLEREGULATING; break;
            case "FAUCET": predefinedType = IfcValveTypeEnum.FAUCET; break;
            case "FLUSHING": predefinedType = IfcValveTypeEnum.FLUSHING; break;
            case "GASCOCK": predefinedType = IfcValveTypeEnum.GASCOCK; break;
            case "GASTAP": predefinedType = IfcValveTypeEnum.GASTAP; break;
            case "ISOLATING": predefinedType = IfcValveTypeEnum.ISOLATING; break;
            case "MIXING": predefinedType = IfcValveTypeEnum.MIXING; break;
            case "PRESSUREREDUCING": predefinedType = IfcValveTypeEnum.PRESSUREREDUCING; break;
            case "PRESSURERELIEF": predefinedType = IfcValveTypeEnum.PRESSURERELIEF; break;
            case "REGULATING": predefinedType = IfcValveTypeEnum.REGULATING; break;
            case "SAFETYCUTOFF": predefinedType = IfcValveTypeEnum.SAFETYCUTOFF; break;
            case "STEAMTRAP": predefinedType = IfcValveTypeEnum.STEAMTRAP; break;
            case "STOPCOCK": predefinedType = IfcValveTypeEnum.STOPCOCK; break;
            case "USERDEFINED": predefinedType = IfcValveTypeEnum.USERDEFINED; break;
            // Unmatched or null text becomes NOTDEFINED. The constructor call below then marks the
            // entry Null or Value by the same zero-byte test.
            default: predefinedType = IfcValveTypeEnum.NOTDEFINED; break;
            }
            return new IfcValveType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new Entry<IfcValveTypeEnum>((byte)predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
        }

        /// <summary>
        /// Builds an IfcCableCarrierFittingType with the fold-and-generate pattern. The texts
        /// folded here are CONNECTOR, JUNCTION and TRANSITION.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1CableCarrierFittingType(QGuid guid, ExportContext ctx) {
            PropertyTable.StringProperty property = default;
            string predefinedText = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.CableCarrierFittingTypePredefinedType), out property) && property.HasValue ? property.Value : null;
            IfcCableCarrierFittingTypeEnum predefinedType;
            switch (predefinedText) {
            case "BEND": predefinedType = IfcCableCarrierFittingTypeEnum.BEND; break;
            case "CROSS": predefinedType = IfcCableCarrierFittingTypeEnum.CROSS; break;
            case "REDUCER": predefinedType = IfcCableCarrierFittingTypeEnum.REDUCER; break;
            case "TEE": predefinedType = IfcCableCarrierFittingTypeEnum.TEE; break;
            case "USERDEFINED": predefinedType = IfcCableCarrierFittingTypeEnum.USERDEFINED; break;
            // These same three texts map to their own members in the cable fitting and pipe
            // fitting methods. The result of a text therefore depends on which method handles it,
            // not on the text alone.
            case "CONNECTOR":
            case "JUNCTION":
            case "TRANSITION":
                predefinedType = IfcCableCarrierFittingTypeEnum.USERDEFINED; break;
            default: predefinedType = IfcCableCarrierFittingTypeEnum.NOTDEFINED; break;
            }
            PropertyTable.StringProperty elementTypeProperty = default;
            string elementType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out elementTypeProperty) && elementTypeProperty.HasValue ? elementTypeProperty.Value : null;
            // Example: "JUNCTION" with no stored ElementType exports as USERDEFINED, with
            // ElementType "Ifc4x3.IfcCableCarrierFittingType.JUNCTION". "BEND" maps directly, so
            // no element type is generated.
            if (predefinedType == IfcCableCarrierFittingTypeEnum.USERDEFINED && predefinedText != "USERDEFINED" && elementType == null) {
                elementType = "Ifc4x3.IfcCableCarrierFittingType." + predefinedText;
            }
            // The ElementType entry follows the same Spawn-or-Null rule as the protective device.
            // The other arguments keep the shared positional order.
            return new IfcCableCarrierFittingType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                elementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, elementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcCableCarrierFittingTypeEnum>((byte)predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
        }

        /// <summary>
        /// Builds an IfcCableFittingType. FANOUT is the only text folded into USERDEFINED, and
        /// CONNECTOR, JUNCTION and TRANSITION map to their own members.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1CableFittingType(QGuid guid, ExportContext ctx) {
            PropertyTable.StringProperty property = default;
            string predefinedText = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.CableFittingTypePredefinedType), out property) && property.HasValue ? property.Value : null;
            IfcCableFittingTypeEnum predefinedType;
            switch (predefinedText) {
            case "CONNECTOR": predefinedType = IfcCableFittingTypeEnum.CONNECTOR; break;
            case "ENTRY": predefinedType = IfcCableFittingTypeEnum.ENTRY; break;
            case "EXIT": predefinedType = IfcCableFittingTypeEnum.EXIT; break;
            case "JUNCTION": predefinedType = IfcCableFittingTypeEnum.JUNCTION; break;
            case "TRANSITION": predefinedType = IfcCableFittingTypeEnum.TRANSITION; break;
            case "USERDEFINED": predefinedType = IfcCableFittingTypeEnum.USERDEFINED; break;
            // FANOUT has its own case rather than a grouped one, with the same effect as the
            // grouped folds in the other methods: USERDEFINED plus possible element-type
            // generation.
            case "FANOUT": predefinedType = IfcCableFittingTypeEnum.USERDEFINED; break;
            default: predefinedType = IfcCableFittingTypeEnum.NOTDEFINED; break;
            }
            PropertyTable.StringProperty elementTypeProperty = default;
            string elementType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out elementTypeProperty) && elementTypeProperty.HasValue ? elementTypeProperty.Value : null;
            // Example: "FANOUT" with no stored ElementType gives
            // "Ifc4x3.IfcCableFittingType.FANOUT". A stored ElementType always takes precedence
            // over the generated one.
            if (predefinedType == IfcCableFittingTypeEnum.USERDEFINED && predefinedText != "USERDEFINED" && elementType == null) {
                elementType = "Ifc4x3.IfcCableFittingType." + predefinedText;
            }
            // The ElementType comes from the local, possibly generated, string, so it goes through
            // ObteviaString.Spawn rather than StringPropertyToObteviaString.
            return new IfcCableFittingType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                elementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, elementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
                new Entry<IfcCableFittingTypeEnum>((byte)predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
        }

        /// <summary>
        /// Builds an IfcDuctFittingType by direct mapping only. Its case texts are the same as the
        /// pipe fitting's but select members of IfcDuctFittingTypeEnum.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1DuctFittingType(QGuid guid, ExportContext ctx) {
            PropertyTable.StringProperty property = default;
            string predefinedText = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.DuctFittingTypePredefinedType), out property) && property.HasValue ? property.Value : null;
            IfcDuctFittingTypeEnum predefinedType;
            switch (predefinedText) {
            case "BEND": predefinedType = IfcDuctFittingTypeEnum.BEND; break;
            case "CONNECTOR": predefinedType = IfcDuctFittingTypeEnum.CONNECTOR; break;
            case "ENTRY": predefinedType = IfcDuctFittingTypeEnum.ENTRY; break;
            case "EXIT": predefinedType = IfcDuctFittingTypeEnum.EXIT; break;
            case "JUNCTION": predefinedType = IfcDuctFittingTypeEnum.JUNCTION; break;
            case "OBSTRUCTION": predefinedType = IfcDuctFittingTypeEnum.OBSTRUCTION; break;
            case "TRANSITION": predefinedType = IfcDuctFittingTypeEnum.TRANSITION; break;
            case "USERDEFINED": predefinedType = IfcDuctFittingTypeEnum.USERDEFINED; break;
            // Null or unmatched text becomes NOTDEFINED, and nothing of the original text is kept.
            default: predefinedType = IfcDuctFittingTypeEnum.NOTDEFINED; break;
            }
            // ElementType is passed through StringPropertyToObteviaString, because this kind never
            // generates one.
            return new IfcDuctFittingType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new Entry<IfcDuctFittingTypeEnum>((byte)predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
        }

        /// <summary>
        /// Builds an IfcJunctionBoxType. Only USERDEFINED, DATA and POWER are recognised, and every
        /// other text becomes NOTDEFINED.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1JunctionBoxType(QGuid guid, ExportContext ctx) {
            PropertyTable.StringProperty property = default;
            string predefinedText = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.JunctionBoxTypePredefinedType), out property) && property.HasValue ? property.Value : null;
            IfcJunctionBoxTypeEnum predefinedType;
            switch (predefinedText) {
            case "USERDEFINED": predefinedType = IfcJunctionBoxTypeEnum.USERDEFINED; break;
            case "DATA": predefinedType = IfcJunctionBoxTypeEnum.DATA; break;
            case "POWER": predefinedType = IfcJunctionBoxTypeEnum.POWER; break;
            default: predefinedType = IfcJunctionBoxTypeEnum.NOTDEFINED; break;
            }
            // Uses the same constructor order and the same zero-byte Null rule for the predefined
            // type as the other direct-mapping methods.
            return new IfcJunctionBoxType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new Entry<IfcJunctionBoxTypeEnum>((byte)predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
        }

        /// <summary>
        /// Builds an IfcPipeFittingType by direct mapping, with the same case texts as the duct
        /// fitting and no element-type generation.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1PipeFittingType(QGuid guid, ExportContext ctx) {
            PropertyTable.StringProperty property = default;
            string predefinedText = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PipeFittingTypePredefinedType), out property) && property.HasValue ? property.Value : null;
            IfcPipeFittingTypeEnum predefinedType;
            switch (predefinedText) {
            case "BEND": predefinedType = IfcPipeFittingTypeEnum.BEND; break;
            case "CONNECTOR": predefinedType = IfcPipeFittingTypeEnum.CONNECTOR; break;
            case "ENTRY": predefinedType = IfcPipeFittingTypeEnum.ENTRY; break;
            case "EXIT": predefinedType = IfcPipeFittingTypeEnum.EXIT; break;
            case "JUNCTION": predefinedType = IfcPipeFittingTypeEnum.JUNCTION; break;
            case "OBSTRUCTION": predefinedType = IfcPipeFittingTypeEnum.OBSTRUCTION; break;
            case "TRANSITION": predefinedType = IfcPipeFittingTypeEnum.TRANSITION; break;
            case "USERDEFINED": predefinedType = IfcPipeFittingTypeEnum.USERDEFINED; break;
            // Null, unmatched or differently cased text, such as "Bend", becomes NOTDEFINED.
            default: predefinedType = IfcPipeFittingTypeEnum.NOTDEFINED; break;
            }
            // Uses the shared positional order. ElementType passes straight through, and the
            // predefined-type entry is Null when its byte value is zero.
            return new IfcPipeFittingType(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
                ctx.HasPropertySets(guid),
                ctx.RepresentationMaps(guid),
                ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
                ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
                new Entry<IfcPipeFittingTypeEnum>((byte)predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
        }
    }
}
