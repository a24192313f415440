/*
 * Builds export entities for flow elements from the property tables, keyed by guid. Every method
 * here takes an element guid and the shared ExportContext, reads that element's stored properties
 * and constructs one entity in ctx.Database. All of them fill the same leading attributes in the
 * same order: owner history, the strings at property paths 79, 33 and 85, object placement,
 * representation, and the compact string at path 230. Methods whose entity carries a predefined
 * type also read a type-name string and match it against literal names. Four of them map names the
 * enum lacks to USERDEFINED and keep the original name in the path 85 slot.
 */
namespace NotIfc.Ifc4 {
    public static partial class MicroIfcConversion {
        /// <summary>
        /// Plain factory with no predefined-type attribute. Every argument is looked up by the same
        /// guid through ctx, so the element must already be known to ctx.Properties and to the
        /// placement and representation lookups before this runs.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ConveyorSegment(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            // The property ids are cast from raw numbers. A maintainer changing the attribute
            // order must keep these casts paired with the constructor slot they fill, because the
            // compact and non-compact string helpers are not interchangeable between positions.
            return new IfcFlowSegment(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85))), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))));
        }
        /// <summary>
        /// Adds a predefined-type attribute to the shared argument list, derived from the type-name
        /// string stored at path 122.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1DuctSegment(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            // Starts at default and is overwritten by TryGetValue. It is only read after
            // TryGetValue succeeds.
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue = default;
            // s is null when the guid has no entry at this path or when the stored entry reports
            // no value. Both cases then fall to the discard arm below.
            var s = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)122), out propValue) && propValue.HasValue ? propValue.Value : (string)null;
            // Exact, case-sensitive match on the stored text. "NOTDEFINED", null and any unlisted
            // name all give NULL. For example, "rigidsegment" in lower case gives NULL, not
            // RIGIDSEGMENT. Unlisted names are not preserved anywhere by this method.
            var enumValue = s switch {
                "RIGIDSEGMENT" => IfcDuctSegmentTypeEnum.RIGIDSEGMENT,
                "FLEXIBLESEGMENT" => IfcDuctSegmentTypeEnum.FLEXIBLESEGMENT,
                "USERDEFINED" => IfcDuctSegmentTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcDuctSegmentTypeEnum.NULL,
                _ => IfcDuctSegmentTypeEnum.NULL,
            };
            // The final Entry is marked Null when the enum's underlying byte is 0 and Value
            // otherwise, so the NULL mapping above is only written as an absent attribute if NULL
            // has byte value 0. The third string slot here comes straight from path 85, with no
            // fallback name.
            return new IfcDuctSegment(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85))), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))), new Entry<IfcDuctSegmentTypeEnum>(((byte)enumValue == 0) ? DataEntry.Null : DataEntry.Value, enumValue));
        }
        /// <summary>
        /// Same pattern as the duct factory, reading the type name from path 153 and mapping it to
        /// the pipe segment enum.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1PipeSegment(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue = default;
            // Absent entry or an entry without a value yields null, which the switch below sends
            // to NULL.
            var s = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)153), out propValue) && propValue.HasValue ? propValue.Value : (string)null;
            // Six names map one-to-one onto enum members. "NOTDEFINED", null and unknown text all
            // collapse to NULL, so a misspelt value such as "SPOOLS" is exported as no predefined
            // type.
            var enumValue = s switch {
                "CULVERT" => IfcPipeSegmentTypeEnum.CULVERT,
                "FLEXIBLESEGMENT" => IfcPipeSegmentTypeEnum.FLEXIBLESEGMENT,
                "RIGIDSEGMENT" => IfcPipeSegmentTypeEnum.RIGIDSEGMENT,
                "GUTTER" => IfcPipeSegmentTypeEnum.GUTTER,
                "SPOOL" => IfcPipeSegmentTypeEnum.SPOOL,
                "USERDEFINED" => IfcPipeSegmentTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcPipeSegmentTypeEnum.NULL,
                _ => IfcPipeSegmentTypeEnum.NULL,
            };
            // The predefined type is wrapped as a Null entry when its byte value is 0. The object
            // type string at path 85 is passed unchanged.
            return new IfcPipeSegment(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85))), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))), new Entry<IfcPipeSegmentTypeEnum>(((byte)enumValue == 0) ? DataEntry.Null : DataEntry.Value, enumValue));
        }
        /// <summary>
        /// Plain factory like the conveyor segment: no type-name lookup, only the shared
        /// attributes.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1FlowStorageDevice(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            return new IfcFlowStorageDevice(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85))), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))));
        }
        /// <summary>
        /// Unlike the switch-expression factories, this one also accepts extra names that have no
        /// member in the enum. It keeps those names by moving them into the path 85 string when
        /// that slot is empty.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ElectricFlowStorageDevice(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue = default;
            // Type name is read from path 125. A missing property or one without a value gives s =
            // null, which matches no case below.
            var s = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)125), out propValue) && propValue.HasValue ? propValue.Value : (string)null;
            IfcElectricFlowStorageDeviceTypeEnum enumValue;
            // A switch statement on a null string jumps to default, so the null case ends as NULL,
            // the same as "NOTDEFINED".
            switch (s) {
                case "BATTERY":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.BATTERY;
                    break;
                case "CAPACITORBANK":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.CAPACITORBANK;
                    break;
                case "HARMONICFILTER":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.HARMONICFILTER;
                    break;
                case "INDUCTORBANK":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.INDUCTORBANK;
                    break;
                case "UPS":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.UPS;
                    break;
                case "USERDEFINED":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.NULL;
                    break;
                // From here to the default, names absent from the enum become USERDEFINED instead
                // of NULL. This is what lets the check after the switch recover the original text.
                case "CAPACITOR":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED;
                    break;
                case "COMPENSATOR":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED;
                    break;
                case "INDUCTOR":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED;
                    break;
                case "RECHARGER":
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED;
                    break;
                default:
                    enumValue = IfcElectricFlowStorageDeviceTypeEnum.NULL;
                    break;
            }
            // Reads path 85 separately, as a raw string. An explicitly stored value must win over
            // the synthesized name built below.
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue2 = default;
            var predefinedTypeProperty = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), out propValue2) && propValue2.HasValue ? propValue2.Value : (string)null;
            // All three conditions are needed. The enum must be USERDEFINED, the input must not
            // literally be "USERDEFINED" (that has no specific name to keep), and path 85 must be
            // empty. Example: s = "RECHARGER" with no path 85 value gives
            // "Ifc4x3.IfcElectricFlowStorageDevice.RECHARGER". If path 85 already holds "Spare
            // unit", that text is kept and "RECHARGER" is not written.
            if ((enumValue == IfcElectricFlowStorageDeviceTypeEnum.USERDEFINED) && (s != "USERDEFINED") && (predefinedTypeProperty == null)) {
                // s cannot be null here, because null never reaches USERDEFINED. The concatenation
                // therefore always has a name after the prefix.
                predefinedTypeProperty = "Ifc4x3.IfcElectricFlowStorageDevice." + s;
            }
            // When a string is present it is spawned as a new string in ctx.Database and its IfcId
            // is wrapped as a Value entry. Otherwise a Null entry with IfcId.Null fills the slot.
            // This replaces the direct StringPropertyToObteviaString call that the plain factories
            // use for path 85.
            return new IfcElectricFlowStorageDevice(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))),( (predefinedTypeProperty != null) ?
                                                new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedTypeProperty).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))), new Entry<IfcElectricFlowStorageDeviceTypeEnum>(((byte)enumValue == 0) ? DataEntry.Null : DataEntry.Value, enumValue));
        }
        /// <summary>
        /// Tank factory using the same fallback scheme, reading its type name from path 176.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1Tank(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue = default;
            // Null or valueless lookups make s null, and the switch below gives NULL for it.
            var s = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)176), out propValue) && propValue.HasValue ? propValue.Value : (string)null;
            IfcTankTypeEnum enumValue;
            switch (s) {
                case "BASIN":
                    enumValue = IfcTankTypeEnum.BASIN;
                    break;
                case "BREAKPRESSURE":
                    enumValue = IfcTankTypeEnum.BREAKPRESSURE;
                    break;
                case "EXPANSION":
                    enumValue = IfcTankTypeEnum.EXPANSION;
                    break;
                case "FEEDANDEXPANSION":
                    enumValue = IfcTankTypeEnum.FEEDANDEXPANSION;
                    break;
                case "PRESSUREVESSEL":
                    enumValue = IfcTankTypeEnum.PRESSUREVESSEL;
                    break;
                case "STORAGE":
                    enumValue = IfcTankTypeEnum.STORAGE;
                    break;
                case "VESSEL":
                    enumValue = IfcTankTypeEnum.VESSEL;
                    break;
                case "USERDEFINED":
                    enumValue = IfcTankTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    enumValue = IfcTankTypeEnum.NULL;
                    break;
                // "OILRETENTIONTRAY" has no IfcTankTypeEnum member. Mapping it to USERDEFINED lets
                // the check below keep the name, for example as "Ifc4x3.IfcTank.OILRETENTIONTRAY"
                // when path 85 is empty.
                case "OILRETENTIONTRAY":
                    enumValue = IfcTankTypeEnum.USERDEFINED;
                    break;
                default:
                    enumValue = IfcTankTypeEnum.NULL;
                    break;
            }
            // A value already stored at path 85 takes priority over any synthesized tank name.
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue2 = default;
            var predefinedTypeProperty = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), out propValue2) && propValue2.HasValue ? propValue2.Value : (string)null;
            // "USERDEFINED" itself is excluded, so that input leaves path 85 null or as stored
            // rather than producing "Ifc4x3.IfcTank.USERDEFINED".
            if ((enumValue == IfcTankTypeEnum.USERDEFINED) && (s != "USERDEFINED") && (predefinedTypeProperty == null)) {
                predefinedTypeProperty = "Ifc4x3.IfcTank." + s;
            }
            // The third slot is either the chosen string spawned into ctx.Database or a Null
            // entry. The enum entry is Null when its byte value is 0.
            return new IfcTank(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))),
                                                ((predefinedTypeProperty != null) ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedTypeProperty).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))), new Entry<IfcTankTypeEnum>(((byte)enumValue == 0) ? DataEntry.Null : DataEntry.Value, enumValue));
        }
        /// <summary>
        /// Plain factory with only the shared attributes.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1FlowTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            return new IfcFlowTerminal(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85))), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))));
        }
        /// <summary>
        /// Air terminal factory without the extra-name fallback, reading its type name from path
        /// 98.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1AirTerminal(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue = default;
            // Missing or valueless type name gives null.
            var s = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)98), out propValue) && propValue.HasValue ? propValue.Value : (string)null;
            // Four concrete names map directly. Anything else, including null and "NOTDEFINED",
            // gives NULL, and the unmatched text is not carried into the entity.
            var enumValue = s switch {
                "DIFFUSER" => IfcAirTerminalTypeEnum.DIFFUSER,
                "GRILLE" => IfcAirTerminalTypeEnum.GRILLE,
                "LOUVRE" => IfcAirTerminalTypeEnum.LOUVRE,
                "REGISTER" => IfcAirTerminalTypeEnum.REGISTER,
                "USERDEFINED" => IfcAirTerminalTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcAirTerminalTypeEnum.NULL,
                _ => IfcAirTerminalTypeEnum.NULL,
            };
            // Path 85 is passed as stored. No synthesized name is added, unlike the storage-device
            // and tank factories.
            return new IfcAirTerminal(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85))), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))), new Entry<IfcAirTerminalTypeEnum>(((byte)enumValue == 0) ? DataEntry.Null : DataEntry.Value, enumValue));
        }
        /// <summary>
        /// Audio-visual factory with the extra-name fallback, reading its type name from path 271.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1AudioVisualAppliance(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue = default;
            // s stays null if the property is absent or reports no value.
            var s = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)271), out propValue) && propValue.HasValue ? propValue.Value : (string)null;
            IfcAudioVisualApplianceTypeEnum enumValue;
            switch (s) {
                case "AMPLIFIER":
                    enumValue = IfcAudioVisualApplianceTypeEnum.AMPLIFIER;
                    break;
                case "CAMERA":
                    enumValue = IfcAudioVisualApplianceTypeEnum.CAMERA;
                    break;
                case "DISPLAY":
                    enumValue = IfcAudioVisualApplianceTypeEnum.DISPLAY;
                    break;
                case "MICROPHONE":
                    enumValue = IfcAudioVisualApplianceTypeEnum.MICROPHONE;
                    break;
                case "PLAYER":
                    enumValue = IfcAudioVisualApplianceTypeEnum.PLAYER;
                    break;
                case "PROJECTOR":
                    enumValue = IfcAudioVisualApplianceTypeEnum.PROJECTOR;
                    break;
                case "RECEIVER":
                    enumValue = IfcAudioVisualApplianceTypeEnum.RECEIVER;
                    break;
                case "SPEAKER":
                    enumValue = IfcAudioVisualApplianceTypeEnum.SPEAKER;
                    break;
                case "SWITCHER":
                    enumValue = IfcAudioVisualApplianceTypeEnum.SWITCHER;
                    break;
                case "TELEPHONE":
                    enumValue = IfcAudioVisualApplianceTypeEnum.TELEPHONE;
                    break;
                case "TUNER":
                    enumValue = IfcAudioVisualApplianceTypeEnum.TUNER;
                    break;
                case "USERDEFINED":
                    enumValue = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    enumValue = IfcAudioVisualApplianceTypeEnum.NULL;
                    break;
                // "COMMUNICATIONTERMINAL" and "RECORDINGEQUIPMENT" have no member here.
                // USERDEFINED marks them for the name-keeping step below.
                case "COMMUNICATIONTERMINAL":
                    enumValue = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                case "RECORDINGEQUIPMENT":
                    enumValue = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
                    break;
                default:
                    enumValue = IfcAudioVisualApplianceTypeEnum.NULL;
                    break;
            }
            // The explicit path 85 string, if any, overrides the synthesized name.
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue2 = default;
            var predefinedTypeProperty = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), out propValue2) && propValue2.HasValue ? propValue2.Value : (string)null;
            // Example: s = "CAMERA" stays CAMERA and nothing is synthesized. s =
            // "RECORDINGEQUIPMENT" with no path 85 value yields
            // "Ifc4x3.IfcAudioVisualAppliance.RECORDINGEQUIPMENT".
            if ((enumValue == IfcAudioVisualApplianceTypeEnum.USERDEFINED) && (s != "USERDEFINED") && (predefinedTypeProperty == null)) {
                predefinedTypeProperty = "Ifc4x3.IfcAudioVisualAppliance." + s;
            }
            // Spawns the chosen string into ctx.Database only when one exists. Otherwise a Null
            // IfcId entry is written.
            return new IfcAudioVisualAppliance(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))),( (predefinedTypeProperty != null) ?
                                                new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedTypeProperty).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))), new Entry<IfcAudioVisualApplianceTypeEnum>(((byte)enumValue == 0) ? DataEntry.Null : DataEntry.Value, enumValue));
        }
        /// <summary>
        /// Communications factory with the largest set of extra names, reading its type name from
        /// path 277.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1CommunicationsAppliance(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue = default;
            // A null s falls through to default and becomes NULL.
            var s = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)277), out propValue) && propValue.HasValue ? propValue.Value : (string)null;
            IfcCommunicationsApplianceTypeEnum enumValue;
            switch (s) {
                case "ANTENNA":
                    enumValue = IfcCommunicationsApplianceTypeEnum.ANTENNA;
                    break;
                case "COMPUTER":
                    enumValue = IfcCommunicationsApplianceTypeEnum.COMPUTER;
                    break;
                case "FAX":
                    enumValue = IfcCommunicationsApplianceTypeEnum.FAX;
                    break;
                case "GATEWAY":
                    enumValue = IfcCommunicationsApplianceTypeEnum.GATEWAY;
                    break;
                case "MODEM":
                    enumValue = IfcCommunicationsApplianceTypeEnum.MODEM;
                    break;
                case "NETWORKAPPLIANCE":
                    enumValue = IfcCommunicationsApplianceTypeEnum.NETWORKAPPLIANCE;
                    break;
                case "NETWORKBRIDGE":
                    enumValue = IfcCommunicationsApplianceTypeEnum.NETWORKBRIDGE;
                    break;
                case "NETWORKHUB":
                    enumValue = IfcCommunicationsApplianceTypeEnum.NETWORKHUB;
                    break;
                case "PRINTER":
                    enumValue = IfcCommunicationsApplianceTypeEnum.PRINTER;
                    break;
                case "REPEATER":
                    enumValue = IfcCommunicationsApplianceTypeEnum.REPEATER;
                    break;
                case "ROUTER":
                    enumValue = IfcCommunicationsApplianceTypeEnum.ROUTER;
                    break;
                case "SCANNER":
                    enumValue = IfcCommunicationsApplianceTypeEnum.SCANNER;
                    break;
                case "USERDEFINED":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "NOTDEFINED":
                    enumValue = IfcCommunicationsApplianceTypeEnum.NULL;
                    break;
                // Every case from here to default is a name outside
                // IfcCommunicationsApplianceTypeEnum. Each is mapped to USERDEFINED so its text
                // can be kept in path 85.
                case "AUTOMATON":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "INTELLIGENTPERIPHERAL":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "IPNETWORKEQUIPMENT":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "LINESIDEELECTRONICUNIT":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "OPTICALLINETERMINAL":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "OPTICALNETWORKUNIT":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "RADIOBLOCKCENTER":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "TELECOMMAND":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "TELEPHONYEXCHANGE":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "TRANSITIONCOMPONENT":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "TRANSPONDER":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                case "TRANSPORTEQUIPMENT":
                    enumValue = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
                    break;
                default:
                    enumValue = IfcCommunicationsApplianceTypeEnum.NULL;
                    break;
            }
            // Read after the switch, so the override check can compare the stored string with the
            // mapped enum.
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue2 = default;
            var predefinedTypeProperty = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85), out propValue2) && propValue2.HasValue ? propValue2.Value : (string)null;
            // Only fires for the extra names above, and only when path 85 is empty. For example,
            // "TRANSPONDER" becomes "Ifc4x3.IfcCommunicationsAppliance.TRANSPONDER".
            if ((enumValue == IfcCommunicationsApplianceTypeEnum.USERDEFINED) && (s != "USERDEFINED") && (predefinedTypeProperty == null)) {
                predefinedTypeProperty = "Ifc4x3.IfcCommunicationsAppliance." + s;
            }
            // The argument order matches the other fallback factories: the computed string
            // occupies the slot that plain factories fill from path 85.
            return new IfcCommunicationsAppliance(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))),
                                                 (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))), (
                                                     (predefinedTypeProperty != null) ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedTypeProperty).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null)), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))), new Entry<IfcCommunicationsApplianceTypeEnum>(((byte)enumValue == 0) ? DataEntry.Null : DataEntry.Value, enumValue));
        }
        /// <summary>
        /// Electric appliance factory without the extra-name fallback, reading its type name from
        /// path 124.
        /// </summary>
        private static IfcObjectDefinition ExportIfc4Add2Tc1ElectricAppliance(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx) {
            Obtevia.MicroIfc.PropertyTable.StringProperty propValue = default;
            // Null when the property is missing or has no value.
            var s = ctx.Properties.StringProperties.TryGetValue(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)124), out propValue) && propValue.HasValue ? propValue.Value : (string)null;
            // Sixteen concrete names map one-to-one, including "FRIDGE_FREEZER" with its
            // underscore. NULL covers "NOTDEFINED", null and any other text.
            var enumValue = s switch {
                "DISHWASHER" => IfcElectricApplianceTypeEnum.DISHWASHER,
                "ELECTRICCOOKER" => IfcElectricApplianceTypeEnum.ELECTRICCOOKER,
                "FREESTANDINGELECTRICHEATER" => IfcElectricApplianceTypeEnum.FREESTANDINGELECTRICHEATER,
                "FREESTANDINGFAN" => IfcElectricApplianceTypeEnum.FREESTANDINGFAN,
                "FREESTANDINGWATERHEATER" => IfcElectricApplianceTypeEnum.FREESTANDINGWATERHEATER,
                "FREESTANDINGWATERCOOLER" => IfcElectricApplianceTypeEnum.FREESTANDINGWATERCOOLER,
                "FREEZER" => IfcElectricApplianceTypeEnum.FREEZER,
                "FRIDGE_FREEZER" => IfcElectricApplianceTypeEnum.FRIDGE_FREEZER,
                "HANDDRYER" => IfcElectricApplianceTypeEnum.HANDDRYER,
                "KITCHENMACHINE" => IfcElectricApplianceTypeEnum.KITCHENMACHINE,
                "MICROWAVE" => IfcElectricApplianceTypeEnum.MICROWAVE,
                "PHOTOCOPIER" => IfcElectricApplianceTypeEnum.PHOTOCOPIER,
                "REFRIGERATOR" => IfcElectricApplianceTypeEnum.REFRIGERATOR,
                "TUMBLEDRYER" => IfcElectricApplianceTypeEnum.TUMBLEDRYER,
                "VENDINGMACHINE" => IfcElectricApplianceTypeEnum.VENDINGMACHINE,
                "WASHINGMACHINE" => IfcElectricApplianceTypeEnum.WASHINGMACHINE,
                "USERDEFINED" => IfcElectricApplianceTypeEnum.USERDEFINED,
                "NOTDEFINED" => IfcElectricApplianceTypeEnum.NULL,
                _ => IfcElectricApplianceTypeEnum.NULL,
            };
            // The enum entry is Null when its byte value is 0. Path 85 is passed unchanged, with
            // no synthesized name.
            return new IfcElectricAppliance(ctx.Database, ctx.NextMaxIfcId, guid, (ctx.OwnerHistory(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)79))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)33))), (ctx.StringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)85))), (ctx.ObjectPlacement(guid)), (ctx.Representation(guid)), (ctx.CompactStringPropertyToObteviaString(guid, new Obtevia.MicroIfc.FullPropertyPathId((Obtevia.MicroIfc.EntityPropertyPathEnum)230))), new Entry<IfcElectricApplianceTypeEnum>(((byte)enumValue == 0) ? DataEntry.Null : DataEntry.Value, enumValue));
        }
    }
}
