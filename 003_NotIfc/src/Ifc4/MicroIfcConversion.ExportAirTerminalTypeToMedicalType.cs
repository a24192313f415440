/*
 * Exports stored element-type records as IFC4 type entities for terminals, appliances, lamps,
 * light fixtures and medical devices. Each exporter reads a predefined-type keyword for the
 * element's guid from the context's string property table, maps it case-sensitively to the target
 * enum, and builds the entity from positional arguments drawn from the shared ExportContext:
 * database, next id, owner history, name, description, applicable occurrence, property sets,
 * representation maps, tag and element type. Plain mappers pass the stored ElementType through
 * unchanged. The audio-visual, communications and fire-suppression exporters instead fold keywords
 * their enum lacks into USERDEFINED and can build an ElementType label that keeps the keyword. The
 * liquid terminal is exported as a generic distribution element type with no enum.
 */
using Obtevia.MicroIfc;
using System.Numerics;
using Obtevia;

namespace NotIfc.Ifc4 {
	public static partial class MicroIfcConversion {
		/// <summary>
		/// Maps the stored air-terminal keyword to IfcAirTerminalTypeEnum. An absent property, a
		/// property without a value, or an unknown keyword all become NOTDEFINED. ElementType is
		/// passed straight through as the user-defined label, with no synthesis.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1AirTerminalType(QGuid guid, ExportContext ctx) {
			// Declared outside the block so it outlives the inner scope. The switch expression
			// below assigns it on every path, including the discard arm.
			IfcAirTerminalTypeEnum predefinedType;
			{
				// The lookup must fail softly. A missing entry or an entry without a value yields
				// null, and the switch then maps null to the NOTDEFINED fallback.
				string value = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_AirTerminalType), out var e) && e.HasValue ? e.Value : null;
				// Matching is exact. "Grille" or " GRILLE" reaches the discard arm and exports the
				// same way as a missing property.
				predefinedType = value switch {
					"GRILLE" => IfcAirTerminalTypeEnum.GRILLE,
					"REGISTER" => IfcAirTerminalTypeEnum.REGISTER,
					"DIFFUSER" => IfcAirTerminalTypeEnum.DIFFUSER,
					"USERDEFINED" => IfcAirTerminalTypeEnum.USERDEFINED,
					"NOTDEFINED" => IfcAirTerminalTypeEnum.NOTDEFINED,
					"LOUVRE" => IfcAirTerminalTypeEnum.LOUVRE,
					_ => IfcAirTerminalTypeEnum.NOTDEFINED
				};
			}
			
			// The constructor arguments are positional, so their order must match the entity's
			// attribute order: name, description, applicable occurrence, property sets,
			// representation maps, tag, element type. Name and tag go through the compact string
			// conversion, as the import stores them, the others through the plain one.
			var entity = new IfcAirTerminalType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
				new Entry<IfcAirTerminalTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType)
				);
			// Returned through the IfcObjectDefinition base type, so this exporter has the same
			// signature as every other exporter in the class.
			return entity;
		}

		/// <summary>
		/// Unlike the simple mappers, this one also builds the ElementType entry. That
		/// lets keywords with no member of this enum still keep their meaning through a label.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1AudioVisualApplianceType(QGuid guid, ExportContext ctx) {
			// The switch below assigns predefinedType in every case, and elementType is set
			// unconditionally after the label step. Both are therefore definitely assigned when
			// the constructor runs.
			IfcAudioVisualApplianceTypeEnum predefinedType;
			// ElementType is passed as a ready-built Entry, not converted through
			// ctx.StringPropertyToObteviaString, because its content depends on which keyword was
			// mapped.
			Entry<IfcId> elementType;
			{
				// Both lookups live in the same block scope, so the out variable is named e here
				// and p for the ElementType lookup.
				string value = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_AudioVisualApplianceType), out var e) && e.HasValue ? e.Value : null;
				switch (value) {
					// TELEPHONE through TUNER, plus USERDEFINED and NOTDEFINED, have direct
					// members. None of them ever gets a synthesized label.
					case "TELEPHONE":
						predefinedType = IfcAudioVisualApplianceTypeEnum.TELEPHONE;
						break;
					case "DISPLAY":
						predefinedType = IfcAudioVisualApplianceTypeEnum.DISPLAY;
						break;
					case "AMPLIFIER":
						predefinedType = IfcAudioVisualApplianceTypeEnum.AMPLIFIER;
						break;
					case "CAMERA":
						predefinedType = IfcAudioVisualApplianceTypeEnum.CAMERA;
						break;
					case "MICROPHONE":
						predefinedType = IfcAudioVisualApplianceTypeEnum.MICROPHONE;
						break;
					case "PLAYER":
						predefinedType = IfcAudioVisualApplianceTypeEnum.PLAYER;
						break;
					case "PROJECTOR":
						predefinedType = IfcAudioVisualApplianceTypeEnum.PROJECTOR;
						break;
					case "RECEIVER":
						predefinedType = IfcAudioVisualApplianceTypeEnum.RECEIVER;
						break;
					case "SPEAKER":
						predefinedType = IfcAudioVisualApplianceTypeEnum.SPEAKER;
						break;
					case "SWITCHER":
						predefinedType = IfcAudioVisualApplianceTypeEnum.SWITCHER;
						break;
					case "TUNER":
						predefinedType = IfcAudioVisualApplianceTypeEnum.TUNER;
						break;
					case "USERDEFINED":
						predefinedType = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
						break;
					case "NOTDEFINED":
						predefinedType = IfcAudioVisualApplianceTypeEnum.NOTDEFINED;
						break;
					// COMMUNICATIONTERMINAL and the next case are the two keywords with no member
					// in this enum. Both take USERDEFINED and rely on the label step below.
					case "COMMUNICATIONTERMINAL":
						predefinedType = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
						break;
					// Trace: RECORDINGEQUIPMENT with no stored ElementType gives USERDEFINED and
					// the label "Ifc4x3.IfcAudioVisualApplianceType.RECORDINGEQUIPMENT". With a
					// stored ElementType "Recorder", the label is "Recorder" and the keyword
					// itself is not kept.
					case "RECORDINGEQUIPMENT":
						predefinedType = IfcAudioVisualApplianceTypeEnum.USERDEFINED;
						break;
					// Null, meaning nothing is stored, and any unrecognised keyword both fall to
					// NOTDEFINED. That also means they never trigger the label synthesis below.
					case null:
					default:
						predefinedType = IfcAudioVisualApplianceTypeEnum.NOTDEFINED;
						break;
				}
				// ElementType is read as a raw string, not through the context's conversion
				// helper, so the null test below can tell whether anything is stored before a
				// label is built.
				string userDefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var p) && p.HasValue ? p.Value : null;
				// A keyword that has no member of this enum, such as COMMUNICATIONTERMINAL, lands
				// on USERDEFINED, so it would be lost. When no ElementType is stored, a label of
				// the form "Ifc4x3.IfcAudioVisualApplianceType.<keyword>" is built to keep it. A
				// stored ElementType always wins, and a literal "USERDEFINED" keyword never gets a
				// synthesized label.
				if (predefinedType == IfcAudioVisualApplianceTypeEnum.USERDEFINED && value != "USERDEFINED" && userDefinedType == null) {
					// value cannot be null here, because null maps to NOTDEFINED. Only a matched
					// keyword reaches this concatenation, and its upper-case spelling is kept
					// verbatim as the suffix.
					userDefinedType = "Ifc4x3.IfcAudioVisualApplianceType."+value;
				}
				// The label is written as the type's ElementType. When neither a stored ElementType
				// nor a synthesized label exists, it is written as null.
				elementType = userDefinedType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefinedType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			// C# evaluates arguments left to right, so ctx.NextMaxIfcId is read before
			// OwnerHistory, the string helpers and RepresentationMaps are called. The slot after
			// the tag takes the elementType entry built above.
			var entity = new IfcAudioVisualApplianceType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType,
				new Entry<IfcAudioVisualApplianceTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType)
				);
			return entity;
		}

		/// <summary>
		/// Same pattern as the audio-visual appliance: direct members map one to one, and the extra
		/// keywords become USERDEFINED with a synthesized label.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1CommunicationsApplianceType(QGuid guid, ExportContext ctx) {
			// This method follows the same definite-assignment pattern as the audio-visual
			// exporter. The switch assigns predefinedType on every case, and elementType is set
			// once after the label step.
			IfcCommunicationsApplianceTypeEnum predefinedType;
			Entry<IfcId> elementType;
			{
				// The keyword is read only from the communications-appliance path, so a keyword
				// stored under another type's path is not seen here.
				string value = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CommunicationsApplianceType), out var e) && e.HasValue ? e.Value : null;
				switch (value) {
					// COMPUTER through ROUTER map one to one and produce no label. For example,
					// "MODEM" exports as MODEM with whatever ElementType is stored, or a null one.
					case "COMPUTER":
						predefinedType = IfcCommunicationsApplianceTypeEnum.COMPUTER;
						break;
					case "FAX":
						predefinedType = IfcCommunicationsApplianceTypeEnum.FAX;
						break;
					case "PRINTER":
						predefinedType = IfcCommunicationsApplianceTypeEnum.PRINTER;
						break;
					case "SCANNER":
						predefinedType = IfcCommunicationsApplianceTypeEnum.SCANNER;
						break;
					case "ANTENNA":
						predefinedType = IfcCommunicationsApplianceTypeEnum.ANTENNA;
						break;
					case "GATEWAY":
						predefinedType = IfcCommunicationsApplianceTypeEnum.GATEWAY;
						break;
					case "MODEM":
						predefinedType = IfcCommunicationsApplianceTypeEnum.MODEM;
						break;
					case "NETWORKAPPLIANCE":
						predefinedType = IfcCommunicationsApplianceTypeEnum.NETWORKAPPLIANCE;
						break;
					case "NETWORKBRIDGE":
						predefinedType = IfcCommunicationsApplianceTypeEnum.NETWORKBRIDGE;
						break;
					case "NETWORKHUB":
						predefinedType = IfcCommunicationsApplianceTypeEnum.NETWORKHUB;
						break;
					case "REPEATER":
						predefinedType = IfcCommunicationsApplianceTypeEnum.REPEATER;
						break;
					case "ROUTER":
						predefinedType = IfcCommunicationsApplianceTypeEnum.ROUTER;
						break;
					// An explicit USERDEFINED keyword maps here but is excluded from label
					// synthesis. Without a stored ElementType, it therefore exports with a null
					// ElementType.
					case "USERDEFINED":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					// A NOTDEFINED keyword and a missing property produce the same exported
					// entity.
					case "NOTDEFINED":
						predefinedType = IfcCommunicationsApplianceTypeEnum.NOTDEFINED;
						break;
					// The twelve keywords from here through TRANSPORTEQUIPMENT share one outcome:
					// USERDEFINED, with the keyword recoverable only through the label.
					case "AUTOMATON":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "INTELLIGENTPERIPHERAL":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "IPNETWORKEQUIPMENT":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "LINESIDEELECTRONICUNIT":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "OPTICALLINETERMINAL":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "OPTICALNETWORKUNIT":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "RADIOBLOCKCENTER":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "TELECOMMAND":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "TELEPHONYEXCHANGE":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "TRANSITIONCOMPONENT":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "TRANSPONDER":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					case "TRANSPORTEQUIPMENT":
						predefinedType = IfcCommunicationsApplianceTypeEnum.USERDEFINED;
						break;
					// A missing or valueless property arrives as null and lands here with unknown
					// keywords, so neither can reach the label step.
					case null:
					default:
						predefinedType = IfcCommunicationsApplianceTypeEnum.NOTDEFINED;
						break;
				}
				string userDefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var p) && p.HasValue ? p.Value : null;
				// Keywords with no member of this enum, from AUTOMATON through TRANSPORTEQUIPMENT,
				// are folded into USERDEFINED. Unless an ElementType is already stored, the
				// original keyword survives only in the
				// "Ifc4x3.IfcCommunicationsApplianceType.<keyword>" label built here. For example,
				// "ROUTER" maps directly and gets no label, while "TRANSPONDER" yields
				// "Ifc4x3.IfcCommunicationsApplianceType.TRANSPONDER".
				if (predefinedType == IfcCommunicationsApplianceTypeEnum.USERDEFINED && value != "USERDEFINED" && userDefinedType == null) {
					userDefinedType = "Ifc4x3.IfcCommunicationsApplianceType."+value;
				}
				// Spawn adds a string to ctx.Database only when a label exists. With no label,
				// Spawn is not called and ElementType is a null entry holding IfcId.Null.
				elementType = userDefinedType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefinedType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			// The positional order matches the audio-visual constructor: root fields, applicable
			// occurrence, property sets, representation maps, tag, the element type entry, then
			// the predefined type.
			var entity = new IfcCommunicationsApplianceType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType,
				new Entry<IfcCommunicationsApplianceTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType)
				);
			return entity;
		}

		/// <summary>
		/// Plain keyword-to-enum mapping. Unknown keywords and null both give NOTDEFINED, and
		/// ElementType is written unchanged.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ElectricApplianceType(QGuid guid, ExportContext ctx) {
			// Assigned once by the switch expression in the block. The discard arm guarantees that
			// every input, null included, yields a member.
			IfcElectricApplianceTypeEnum predefinedType;
			{
				string value = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ElectricApplianceType), out var e) && e.HasValue ? e.Value : null;
				// KITCHENMACHINE and FREESTANDINGWATERCOOLER are matched to direct members, so no
				// keyword in this mapper needs folding into USERDEFINED.
				predefinedType = value switch {
					"FREESTANDINGWATERHEATER" => IfcElectricApplianceTypeEnum.FREESTANDINGWATERHEATER,
					"DISHWASHER" => IfcElectricApplianceTypeEnum.DISHWASHER,
					"ELECTRICCOOKER" => IfcElectricApplianceTypeEnum.ELECTRICCOOKER,
					"FREESTANDINGELECTRICHEATER" => IfcElectricApplianceTypeEnum.FREESTANDINGELECTRICHEATER,
					"FREESTANDINGFAN" => IfcElectricApplianceTypeEnum.FREESTANDINGFAN,
					"FREEZER" => IfcElectricApplianceTypeEnum.FREEZER,
					"FRIDGE_FREEZER" => IfcElectricApplianceTypeEnum.FRIDGE_FREEZER,
					"HANDDRYER" => IfcElectricApplianceTypeEnum.HANDDRYER,
					"MICROWAVE" => IfcElectricApplianceTypeEnum.MICROWAVE,
					"PHOTOCOPIER" => IfcElectricApplianceTypeEnum.PHOTOCOPIER,
					"REFRIGERATOR" => IfcElectricApplianceTypeEnum.REFRIGERATOR,
					"TUMBLEDRYER" => IfcElectricApplianceTypeEnum.TUMBLEDRYER,
					"VENDINGMACHINE" => IfcElectricApplianceTypeEnum.VENDINGMACHINE,
					"WASHINGMACHINE" => IfcElectricApplianceTypeEnum.WASHINGMACHINE,
					"FREESTANDINGWATERCOOLER" => IfcElectricApplianceTypeEnum.FREESTANDINGWATERCOOLER,
					"USERDEFINED" => IfcElectricApplianceTypeEnum.USERDEFINED,
					"NOTDEFINED" => IfcElectricApplianceTypeEnum.NOTDEFINED,
					"KITCHENMACHINE" => IfcElectricApplianceTypeEnum.KITCHENMACHINE,
					_ => IfcElectricApplianceTypeEnum.NOTDEFINED
				};
			}
			
			// ElementType comes straight from ctx.StringPropertyToObteviaString, so an unset
			// property stays unset and no label is ever built here.
			var entity = new IfcElectricApplianceType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
				new Entry<IfcElectricApplianceTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType)
				);
			return entity;
		}

		/// <summary>
		/// Follows the label-synthesis pattern, with a single keyword that has no member of this
		/// enum.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1FireSuppressionTerminalType(QGuid guid, ExportContext ctx) {
			// The same two-local pattern as the other label-building exporters, filled inside the
			// block below.
			IfcFireSuppressionTerminalTypeEnum predefinedType;
			Entry<IfcId> elementType;
			{
				// Reads the fire-suppression path. BREECHINGINLET through SPRINKLERDEFLECTOR map
				// to same-named members.
				string value = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_FireSuppressionTerminalType), out var e) && e.HasValue ? e.Value : null;
				switch (value) {
					case "BREECHINGINLET":
						predefinedType = IfcFireSuppressionTerminalTypeEnum.BREECHINGINLET;
						break;
					case "FIREHYDRANT":
						predefinedType = IfcFireSuppressionTerminalTypeEnum.FIREHYDRANT;
						break;
					case "HOSEREEL":
						predefinedType = IfcFireSuppressionTerminalTypeEnum.HOSEREEL;
						break;
					case "SPRINKLER":
						predefinedType = IfcFireSuppressionTerminalTypeEnum.SPRINKLER;
						break;
					case "SPRINKLERDEFLECTOR":
						predefinedType = IfcFireSuppressionTerminalTypeEnum.SPRINKLERDEFLECTOR;
						break;
					case "USERDEFINED":
						predefinedType = IfcFireSuppressionTerminalTypeEnum.USERDEFINED;
						break;
					case "NOTDEFINED":
						predefinedType = IfcFireSuppressionTerminalTypeEnum.NOTDEFINED;
						break;
					// This keyword is folded into USERDEFINED, and only the label step keeps its
					// meaning.
					case "FIREMONITOR":
						predefinedType = IfcFireSuppressionTerminalTypeEnum.USERDEFINED;
						break;
					// Null and unknown keywords end at NOTDEFINED and therefore never build a
					// label.
					case null:
					default:
						predefinedType = IfcFireSuppressionTerminalTypeEnum.NOTDEFINED;
						break;
				}
				string userDefinedType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var p) && p.HasValue ? p.Value : null;
				// FIREMONITOR is the only keyword here folded into USERDEFINED, so it is the only
				// one that can produce a synthesized
				// "Ifc4x3.IfcFireSuppressionTerminalType.FIREMONITOR" label. A stored ElementType
				// is kept as it is.
				if (predefinedType == IfcFireSuppressionTerminalTypeEnum.USERDEFINED && value != "USERDEFINED" && userDefinedType == null) {
					// Like the other exporters, this one builds the prefix with plain
					// concatenation. A stored ElementType skips this line entirely, so the keyword
					// is then lost.
					userDefinedType = "Ifc4x3.IfcFireSuppressionTerminalType."+value;
				}
				elementType = userDefinedType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefinedType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			
			// As in every typed exporter here, the predefined-type entry is written as null when
			// the mapped member's underlying value is 0, and as a value otherwise.
			var entity = new IfcFireSuppressionTerminalType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType,
				new Entry<IfcFireSuppressionTerminalTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType)
				);
			return entity;
		}

		/// <summary>
		/// Plain keyword-to-enum mapping. Unknown keywords and null give NOTDEFINED, and keyword
		/// matching is case-sensitive.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1LampType(QGuid guid, ExportContext ctx) {
			IfcLampTypeEnum predefinedType;
			{
				string value = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_LampType), out var e) && e.HasValue ? e.Value : null;
				// HALOGEN, LED and OLED are matched like the older members. Any other lamp
				// keyword, such as a lower-case "led", falls to NOTDEFINED.
				predefinedType = value switch {
					"COMPACTFLUORESCENT" => IfcLampTypeEnum.COMPACTFLUORESCENT,
					"FLUORESCENT" => IfcLampTypeEnum.FLUORESCENT,
					"HIGHPRESSUREMERCURY" => IfcLampTypeEnum.HIGHPRESSUREMERCURY,
					"HIGHPRESSURESODIUM" => IfcLampTypeEnum.HIGHPRESSURESODIUM,
					"METALHALIDE" => IfcLampTypeEnum.METALHALIDE,
					"TUNGSTENFILAMENT" => IfcLampTypeEnum.TUNGSTENFILAMENT,
					"USERDEFINED" => IfcLampTypeEnum.USERDEFINED,
					"NOTDEFINED" => IfcLampTypeEnum.NOTDEFINED,
					"HALOGEN" => IfcLampTypeEnum.HALOGEN,
					"LED" => IfcLampTypeEnum.LED,
					"OLED" => IfcLampTypeEnum.OLED,
					_ => IfcLampTypeEnum.NOTDEFINED
				};
			}
			
			// ElementType is passed through unchanged, so a lamp keyword that falls to NOTDEFINED
			// leaves no trace in the exported entity.
			var entity = new IfcLampType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
				new Entry<IfcLampTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType)
				);
			return entity;
		}

		/// <summary>
		/// Plain mapping with only five recognised keywords. Anything else, including null, becomes
		/// NOTDEFINED.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1LightFixtureType(QGuid guid, ExportContext ctx) {
			IfcLightFixtureTypeEnum predefinedType;
			{
				string value = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_LightFixtureType), out var e) && e.HasValue ? e.Value : null;
				// Only the listed strings are recognised. For example, "SECURITYLIGHTING" maps
				// directly, while "EMERGENCY" becomes NOTDEFINED.
				predefinedType = value switch {
					"POINTSOURCE" => IfcLightFixtureTypeEnum.POINTSOURCE,
					"DIRECTIONSOURCE" => IfcLightFixtureTypeEnum.DIRECTIONSOURCE,
					"USERDEFINED" => IfcLightFixtureTypeEnum.USERDEFINED,
					"NOTDEFINED" => IfcLightFixtureTypeEnum.NOTDEFINED,
					"SECURITYLIGHTING" => IfcLightFixtureTypeEnum.SECURITYLIGHTING,
					_ => IfcLightFixtureTypeEnum.NOTDEFINED
				};
			}
			
			// There is no label step here, so an unrecognised light-fixture keyword is not carried
			// into ElementType.
			var entity = new IfcLightFixtureType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
				new Entry<IfcLightFixtureTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType)
				);
			return entity;
		}

		/// <summary>
		/// Keeps the common guid-and-context signature of the other exporters, even though it reads
		/// no keyword from the property table.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1LiquidTerminalType(QGuid guid, ExportContext ctx) {
			
			// The liquid terminal is exported as the generic IfcDistributionElementType, with no
			// predefined-type attribute. Any stored liquid-terminal keyword is therefore not
			// carried over, and only ElementType holds a subtype label.
			var entity = new IfcDistributionElementType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType))
				);
			// The argument list ends at ElementType, with no enum entry after it, because the
			// generic entity has no predefined-type attribute.
			return entity;
		}

		/// <summary>
		/// Plain mapping. An unrecognised keyword is dropped to NOTDEFINED rather than being kept
		/// as a label.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1MedicalDeviceType(QGuid guid, ExportContext ctx) {
			IfcMedicalDeviceTypeEnum predefinedType;
			{
				string value = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_MedicalDeviceType), out var e) && e.HasValue ? e.Value : null;
				// Besides the two generic keywords, only AIRSTATION, FEEDAIRUNIT, OXYGENGENERATOR,
				// OXYGENPLANT and VACUUMSTATION are recognised. For example, "OXYGENPLANT" maps
				// directly.
				predefinedType = value switch {
					"AIRSTATION" => IfcMedicalDeviceTypeEnum.AIRSTATION,
					"FEEDAIRUNIT" => IfcMedicalDeviceTypeEnum.FEEDAIRUNIT,
					"OXYGENGENERATOR" => IfcMedicalDeviceTypeEnum.OXYGENGENERATOR,
					"OXYGENPLANT" => IfcMedicalDeviceTypeEnum.OXYGENPLANT,
					"VACUUMSTATION" => IfcMedicalDeviceTypeEnum.VACUUMSTATION,
					"USERDEFINED" => IfcMedicalDeviceTypeEnum.USERDEFINED,
					"NOTDEFINED" => IfcMedicalDeviceTypeEnum.NOTDEFINED,
					_ => IfcMedicalDeviceTypeEnum.NOTDEFINED
				};
			}
			
			// ElementType is converted directly and never synthesized, as in the other plain
			// mappers.
			var entity = new IfcMedicalDeviceType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
				new Entry<IfcMedicalDeviceTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType)
				);
			return entity;
		}
	}
}
