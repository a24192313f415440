/*
 * Converts a stored entity, identified by its guid, into an IFC4 element-type object created in
 * the export context's database, with one method per type. Each method follows the same path. It
 * reads the entity's predefined-type string from the context's string properties and maps it
 * through a switch to an enum member. It then constructs the IFC object from the database, an id,
 * the owner history and the shared attributes, all fetched by the same guid. The methods keep no
 * state of their own, do not call one another and need no particular call order.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// Builds an IFC4 air-to-air heat recovery type. The kind is read from the key the import writes it
		/// under; unknown or missing kinds become NOTDEFINED, as for the actuator type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1AirToAirHeatRecoveryType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// The lookup gives null in two cases: there is no entry for this guid under the
			// predefined-type key, or the entry's HasValue is false. Both cases fall through to
			// the discard arm below, so an entity without a stored kind still gets an enum value
			// instead of causing an error.
			var type_IfcAirToAirHeatRecoveryType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirToAirHeatRecovery_PredefinedType), out var pathValue_IfcAirToAirHeatRecoveryType) && pathValue_IfcAirToAirHeatRecoveryType.HasValue ? pathValue_IfcAirToAirHeatRecoveryType.Value : null;
			// String constant patterns use exact, case-sensitive equality. For example,
			// "ROTARYWHEEL" gives ROTARYWHEEL, while "RotaryWheel", "ROTARYWHEEL " with a trailing
			// space, or null all reach the discard arm and give NOTDEFINED. The explicit
			// NOTDEFINED arm gives the same result as the default.
			var enumValue_IfcAirToAirHeatRecoveryType = type_IfcAirToAirHeatRecoveryType switch
			{
				"FIXEDPLATECOUNTERFLOWEXCHANGER" => IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATECOUNTERFLOWEXCHANGER,
				"FIXEDPLATECROSSFLOWEXCHANGER" => IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATECROSSFLOWEXCHANGER,
				"FIXEDPLATEPARALLELFLOWEXCHANGER" => IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATEPARALLELFLOWEXCHANGER,
				"HEATPIPE" => IfcAirToAirHeatRecoveryTypeEnum.HEATPIPE,
				"ROTARYWHEEL" => IfcAirToAirHeatRecoveryTypeEnum.ROTARYWHEEL,
				"RUNAROUNDCOILLOOP" => IfcAirToAirHeatRecoveryTypeEnum.RUNAROUNDCOILLOOP,
				"THERMOSIPHONCOILTYPEHEATEXCHANGERS" => IfcAirToAirHeatRecoveryTypeEnum.THERMOSIPHONCOILTYPEHEATEXCHANGERS,
				"THERMOSIPHONSEALEDTUBEHEATEXCHANGERS" => IfcAirToAirHeatRecoveryTypeEnum.THERMOSIPHONSEALEDTUBEHEATEXCHANGERS,
				"TWINTOWERENTHALPYRECOVERYLOOPS" => IfcAirToAirHeatRecoveryTypeEnum.TWINTOWERENTHALPYRECOVERYLOOPS,
				"USERDEFINED" => IfcAirToAirHeatRecoveryTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcAirToAirHeatRecoveryTypeEnum.NOTDEFINED,
				_ => IfcAirToAirHeatRecoveryTypeEnum.NOTDEFINED
			};
			// The arguments are positional, so they must follow the constructor's parameter order:
			// name, description, applicable occurrence, property sets, representation maps, tag,
			// element type, then the predefined type. Name and Tag go through the compact string
			// helper, and the other three text attributes go through the plain one. The last entry
			// is flagged Null when the mapped enum's underlying value is zero and Value otherwise,
			// so whichever member has value zero is written as absent.
			return new IfcAirToAirHeatRecoveryType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcAirToAirHeatRecoveryTypeEnum>(enumValue_IfcAirToAirHeatRecoveryType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcAirToAirHeatRecoveryType));
		}

		/// <summary>
		/// Builds an IFC4 alarm type. The kind is read from the key the import writes it
		/// under; unknown or missing kinds become NOTDEFINED, as for the actuator type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1AlarmType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// The read is keyed by the alarm's own path id. If this key did not match where the
			// kind is stored, every lookup would miss and each alarm type would export as
			// NOTDEFINED with no error raised.
			var type_IfcAlarmType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcAlarm_PredefinedType), out var pathValue_IfcAlarmType) && pathValue_IfcAlarmType.HasValue ? pathValue_IfcAlarmType.Value : null;
			// Six named kinds plus USERDEFINED and NOTDEFINED are recognised. For example, "SIREN"
			// maps to SIREN, while "FIREBELL", an empty string or a missing value all land on the
			// discard arm and become NOTDEFINED.
			var enumValue_IfcAlarmType = type_IfcAlarmType switch
			{
				"BELL" => IfcAlarmTypeEnum.BELL,
				"BREAKGLASSBUTTON" => IfcAlarmTypeEnum.BREAKGLASSBUTTON,
				"LIGHT" => IfcAlarmTypeEnum.LIGHT,
				"MANUALPULLBOX" => IfcAlarmTypeEnum.MANUALPULLBOX,
				"SIREN" => IfcAlarmTypeEnum.SIREN,
				"WHISTLE" => IfcAlarmTypeEnum.WHISTLE,
				"USERDEFINED" => IfcAlarmTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcAlarmTypeEnum.NOTDEFINED,
				_ => IfcAlarmTypeEnum.NOTDEFINED
			};
			// Same argument layout as the heat recovery type. The guid is passed both as the
			// object's identity and to every attribute helper, so all attributes come from the one
			// stored entity.
			return new IfcAlarmType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcAlarmTypeEnum>(enumValue_IfcAlarmType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcAlarmType));
		}

		/// <summary>
		/// Builds an IFC4 controller type. The kind is read from the key the import writes it
		/// under; unknown or missing kinds become NOTDEFINED, as for the actuator type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ControllerType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Uses the controller's predefined-type key. A missing entry and an entry without a
			// value are treated alike and become null.
			var type_IfcControllerType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcController_PredefinedType), out var pathValue_IfcControllerType) && pathValue_IfcControllerType.HasValue ? pathValue_IfcControllerType.Value : null;
			// MULTIPOSITION and TWOPOSITION must be spelled as single uppercase words to match.
			// For example, "TWO_POSITION" is not one of the arms and becomes NOTDEFINED.
			var enumValue_IfcControllerType = type_IfcControllerType switch
			{
				"FLOATING" => IfcControllerTypeEnum.FLOATING,
				"PROGRAMMABLE" => IfcControllerTypeEnum.PROGRAMMABLE,
				"PROPORTIONAL" => IfcControllerTypeEnum.PROPORTIONAL,
				"MULTIPOSITION" => IfcControllerTypeEnum.MULTIPOSITION,
				"TWOPOSITION" => IfcControllerTypeEnum.TWOPOSITION,
				"USERDEFINED" => IfcControllerTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcControllerTypeEnum.NOTDEFINED,
				_ => IfcControllerTypeEnum.NOTDEFINED
			};
			// The predefined-type entry is built from the value mapped above. A kind that maps to
			// the zero-valued member is emitted with the Null flag, even though the enum value
			// itself is still passed along.
			return new IfcControllerType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcControllerTypeEnum>(enumValue_IfcControllerType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcControllerType));
		}

		/// <summary>
		/// Builds an IFC4 distribution chamber element type. The kind is read from the key the import writes it
		/// under; unknown or missing kinds become NOTDEFINED, as for the actuator type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1DistributionChamberElementType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Reads the distribution chamber element's predefined type by guid. Null here means
			// either no entry or an entry without a value.
			var type_IfcDistributionChamberElementType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionChamberElement_PredefinedType), out var pathValue_IfcDistributionChamberElementType) && pathValue_IfcDistributionChamberElementType.HasValue ? pathValue_IfcDistributionChamberElementType.Value : null;
			// Eight chamber kinds are accepted. For example, "MANHOLE" gives MANHOLE, and
			// "Manhole" misses every arm because matching is case-sensitive, so it becomes
			// NOTDEFINED.
			var enumValue_IfcDistributionChamberElementType = type_IfcDistributionChamberElementType switch
			{
				"FORMEDDUCT" => IfcDistributionChamberElementTypeEnum.FORMEDDUCT,
				"INSPECTIONCHAMBER" => IfcDistributionChamberElementTypeEnum.INSPECTIONCHAMBER,
				"INSPECTIONPIT" => IfcDistributionChamberElementTypeEnum.INSPECTIONPIT,
				"MANHOLE" => IfcDistributionChamberElementTypeEnum.MANHOLE,
				"METERCHAMBER" => IfcDistributionChamberElementTypeEnum.METERCHAMBER,
				"SUMP" => IfcDistributionChamberElementTypeEnum.SUMP,
				"TRENCH" => IfcDistributionChamberElementTypeEnum.TRENCH,
				"VALVECHAMBER" => IfcDistributionChamberElementTypeEnum.VALVECHAMBER,
				"USERDEFINED" => IfcDistributionChamberElementTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcDistributionChamberElementTypeEnum.NOTDEFINED,
				_ => IfcDistributionChamberElementTypeEnum.NOTDEFINED
			};
			// Constructs the chamber type with the same attribute sequence as the other methods.
			// Only the class and the enum type of the final entry differ, so a change to the
			// shared attributes has to be repeated in each method.
			return new IfcDistributionChamberElementType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcDistributionChamberElementTypeEnum>(enumValue_IfcDistributionChamberElementType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcDistributionChamberElementType));
		}

		/// <summary>
		/// Builds an IFC4 flow instrument type. The kind is read from the key the import writes it
		/// under; unknown or missing kinds become NOTDEFINED, as for the actuator type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1FlowInstrumentType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Looks up the flow instrument's predefined-type key for this guid. Absence leads to
			// NOTDEFINED through the default arm.
			var type_IfcFlowInstrumentType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcFlowInstrument_PredefinedType), out var pathValue_IfcFlowInstrumentType) && pathValue_IfcFlowInstrumentType.HasValue ? pathValue_IfcFlowInstrumentType.Value : null;
			// The two voltmeter kinds keep their underscore. "VOLTMETER_RMS" matches, while
			// "VOLTMETERRMS" or "VOLTMETER RMS" falls to NOTDEFINED.
			var enumValue_IfcFlowInstrumentType = type_IfcFlowInstrumentType switch
			{
				"AMMETER" => IfcFlowInstrumentTypeEnum.AMMETER,
				"FREQUENCYMETER" => IfcFlowInstrumentTypeEnum.FREQUENCYMETER,
				"PHASEANGLEMETER" => IfcFlowInstrumentTypeEnum.PHASEANGLEMETER,
				"POWERFACTORMETER" => IfcFlowInstrumentTypeEnum.POWERFACTORMETER,
				"PRESSUREGAUGE" => IfcFlowInstrumentTypeEnum.PRESSUREGAUGE,
				"THERMOMETER" => IfcFlowInstrumentTypeEnum.THERMOMETER,
				"VOLTMETER_PEAK" => IfcFlowInstrumentTypeEnum.VOLTMETER_PEAK,
				"VOLTMETER_RMS" => IfcFlowInstrumentTypeEnum.VOLTMETER_RMS,
				"USERDEFINED" => IfcFlowInstrumentTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcFlowInstrumentTypeEnum.NOTDEFINED,
				_ => IfcFlowInstrumentTypeEnum.NOTDEFINED
			};
			// Builds the flow instrument type. The Entry flag is derived from the enum's
			// underlying value, not from whether a string was found, so a missing kind and an
			// explicit "NOTDEFINED" produce the same entry.
			return new IfcFlowInstrumentType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcFlowInstrumentTypeEnum>(enumValue_IfcFlowInstrumentType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcFlowInstrumentType));
		}

		/// <summary>
		/// Builds an IFC4 protective device tripping unit type. The kind is read from the key the import writes it
		/// under; unknown or missing kinds become NOTDEFINED, as for the actuator type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ProtectiveDeviceTrippingUnitType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Reads the tripping unit's predefined-type string by guid, with the same null
			// handling as the other reads.
			var type_IfcProtectiveDeviceTrippingUnitType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcProtectiveDeviceTrippingUnit_PredefinedType), out var pathValue_IfcProtectiveDeviceTrippingUnitType) && pathValue_IfcProtectiveDeviceTrippingUnitType.HasValue ? pathValue_IfcProtectiveDeviceTrippingUnitType.Value : null;
			// Four tripping mechanisms plus USERDEFINED and NOTDEFINED are accepted. For example,
			// "THERMAL" gives THERMAL, and "THERMALMAGNETIC" has no arm and becomes NOTDEFINED.
			var enumValue_IfcProtectiveDeviceTrippingUnitType = type_IfcProtectiveDeviceTrippingUnitType switch
			{
				"ELECTRONIC" => IfcProtectiveDeviceTrippingUnitTypeEnum.ELECTRONIC,
				"ELECTROMAGNETIC" => IfcProtectiveDeviceTrippingUnitTypeEnum.ELECTROMAGNETIC,
				"RESIDUALCURRENT" => IfcProtectiveDeviceTrippingUnitTypeEnum.RESIDUALCURRENT,
				"THERMAL" => IfcProtectiveDeviceTrippingUnitTypeEnum.THERMAL,
				"USERDEFINED" => IfcProtectiveDeviceTrippingUnitTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcProtectiveDeviceTrippingUnitTypeEnum.NOTDEFINED,
				_ => IfcProtectiveDeviceTrippingUnitTypeEnum.NOTDEFINED
			};
			// Builds the protective device tripping unit type with the shared attributes. The
			// owner history and representation maps are resolved by the context for this guid.
			return new IfcProtectiveDeviceTrippingUnitType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcProtectiveDeviceTrippingUnitTypeEnum>(enumValue_IfcProtectiveDeviceTrippingUnitType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcProtectiveDeviceTrippingUnitType));
		}

		/// <summary>
		/// Builds an IFC4 sensor type. The kind is read from the key the import writes it
		/// under; unknown or missing kinds become NOTDEFINED, as for the actuator type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1SensorType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Looks up the sensor's predefined type. This is the longest mapping in the file, so
			// the fallback matters most here for spelling variants.
			var type_IfcSensorType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcSensor_PredefinedType), out var pathValue_IfcSensorType) && pathValue_IfcSensorType.HasValue ? pathValue_IfcSensorType.Value : null;
			// Each of the twenty-four sensor kinds must match exactly. For example, "CO2SENSOR"
			// gives CO2SENSOR, while "CO2 SENSOR" or "co2sensor" becomes NOTDEFINED. Order does
			// not matter, because the patterns are distinct constants and at most one of them can
			// match.
			var enumValue_IfcSensorType = type_IfcSensorType switch
			{
				"COSENSOR" => IfcSensorTypeEnum.COSENSOR,
				"CO2SENSOR" => IfcSensorTypeEnum.CO2SENSOR,
				"CONDUCTANCESENSOR" => IfcSensorTypeEnum.CONDUCTANCESENSOR,
				"CONTACTSENSOR" => IfcSensorTypeEnum.CONTACTSENSOR,
				"FIRESENSOR" => IfcSensorTypeEnum.FIRESENSOR,
				"FLOWSENSOR" => IfcSensorTypeEnum.FLOWSENSOR,
				"FROSTSENSOR" => IfcSensorTypeEnum.FROSTSENSOR,
				"GASSENSOR" => IfcSensorTypeEnum.GASSENSOR,
				"HEATSENSOR" => IfcSensorTypeEnum.HEATSENSOR,
				"HUMIDITYSENSOR" => IfcSensorTypeEnum.HUMIDITYSENSOR,
				"IDENTIFIERSENSOR" => IfcSensorTypeEnum.IDENTIFIERSENSOR,
				"IONCONCENTRATIONSENSOR" => IfcSensorTypeEnum.IONCONCENTRATIONSENSOR,
				"LEVELSENSOR" => IfcSensorTypeEnum.LEVELSENSOR,
				"LIGHTSENSOR" => IfcSensorTypeEnum.LIGHTSENSOR,
				"MOISTURESENSOR" => IfcSensorTypeEnum.MOISTURESENSOR,
				"MOVEMENTSENSOR" => IfcSensorTypeEnum.MOVEMENTSENSOR,
				"PHSENSOR" => IfcSensorTypeEnum.PHSENSOR,
				"PRESSURESENSOR" => IfcSensorTypeEnum.PRESSURESENSOR,
				"RADIATIONSENSOR" => IfcSensorTypeEnum.RADIATIONSENSOR,
				"RADIOACTIVITYSENSOR" => IfcSensorTypeEnum.RADIOACTIVITYSENSOR,
				"SMOKESENSOR" => IfcSensorTypeEnum.SMOKESENSOR,
				"SOUNDSENSOR" => IfcSensorTypeEnum.SOUNDSENSOR,
				"TEMPERATURESENSOR" => IfcSensorTypeEnum.TEMPERATURESENSOR,
				"WINDSENSOR" => IfcSensorTypeEnum.WINDSENSOR,
				"USERDEFINED" => IfcSensorTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcSensorTypeEnum.NOTDEFINED,
				_ => IfcSensorTypeEnum.NOTDEFINED
			};
			// Builds the sensor type. As in the other methods, the zero-valued enum member is
			// emitted with the Null flag, and every other member is emitted with the Value flag.
			return new IfcSensorType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcSensorTypeEnum>(enumValue_IfcSensorType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcSensorType));
		}

		/// <summary>
		/// Builds an IFC4 unitary control element type. The kind is read from the key the import writes it
		/// under; unknown or missing kinds become NOTDEFINED, as for the actuator type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1UnitaryControlElementType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Reads the unitary control element's predefined type by guid. A missing entry and an
			// entry without a value both give null.
			var type_IfcUnitaryControlElementType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType), out var pathValue_IfcUnitaryControlElementType) && pathValue_IfcUnitaryControlElementType.HasValue ? pathValue_IfcUnitaryControlElementType.Value : null;
			// Panel kinds, HUMIDISTAT, THERMOSTAT and WEATHERSTATION are accepted. For example,
			// "THERMOSTAT" gives THERMOSTAT, and anything else that is not USERDEFINED becomes
			// NOTDEFINED.
			var enumValue_IfcUnitaryControlElementType = type_IfcUnitaryControlElementType switch
			{
				"ALARMPANEL" => IfcUnitaryControlElementTypeEnum.ALARMPANEL,
				"CONTROLPANEL" => IfcUnitaryControlElementTypeEnum.CONTROLPANEL,
				"GASDETECTIONPANEL" => IfcUnitaryControlElementTypeEnum.GASDETECTIONPANEL,
				"INDICATORPANEL" => IfcUnitaryControlElementTypeEnum.INDICATORPANEL,
				"MIMICPANEL" => IfcUnitaryControlElementTypeEnum.MIMICPANEL,
				"HUMIDISTAT" => IfcUnitaryControlElementTypeEnum.HUMIDISTAT,
				"THERMOSTAT" => IfcUnitaryControlElementTypeEnum.THERMOSTAT,
				"WEATHERSTATION" => IfcUnitaryControlElementTypeEnum.WEATHERSTATION,
				"USERDEFINED" => IfcUnitaryControlElementTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcUnitaryControlElementTypeEnum.NOTDEFINED,
				_ => IfcUnitaryControlElementTypeEnum.NOTDEFINED
			};
			// Builds the unitary control element type with the same attribute order and null
			// flagging as the other types in this class.
			return new IfcUnitaryControlElementType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcUnitaryControlElementTypeEnum>(enumValue_IfcUnitaryControlElementType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcUnitaryControlElementType));
		}
	}
}
