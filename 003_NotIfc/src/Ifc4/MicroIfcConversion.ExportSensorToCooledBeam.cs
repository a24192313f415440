/*
 * Builds IFC4 product entities for an entity's stored properties, one static method per entity
 * class: sensors, unitary control elements, distribution flow and chamber elements, and several
 * HVAC devices. Each method looks up string properties for the given guid in ctx and maps any
 * stored predefined-type string onto its enum with an exact-match switch. It then passes these
 * values, with owner history, placement and representation, positionally into the entity
 * constructor against ctx.Database. Missing, unknown and "NOTDEFINED" strings all end as the
 * enum's NULL member. The sensor and unitary-control methods also keep type names their enums lack
 * by writing them into ObjectType.
 */
using Obtevia;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// Creates an IfcSensor for guid. The predefined type comes from the
		/// IfcSensor_PredefinedType property. A type name outside the enum is kept as an ObjectType
		/// string instead of being dropped.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1Sensor(QGuid guid, ExportContext ctx)
		{
			// Yields null both when no property exists for this guid and path and when the stored
			// property has HasValue false, so the switch below cannot tell these cases apart.
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcSensor_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// Matching is exact and case-sensitive, so "smokesensor" or a null value falls to the
			// discard arm and gives NULL. Names from EARTHQUAKESENSOR down to WHEELSENSOR have no
			// member here and map to USERDEFINED, which the override step below depends on.
			IfcSensorTypeEnum predefinedType = predefinedType__PropValue switch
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
				"NOTDEFINED" => IfcSensorTypeEnum.NULL, 
				"EARTHQUAKESENSOR" => IfcSensorTypeEnum.USERDEFINED, 
				"FOREIGNOBJECTDETECTIONSENSOR" => IfcSensorTypeEnum.USERDEFINED, 
				"OBSTACLESENSOR" => IfcSensorTypeEnum.USERDEFINED, 
				"RAINSENSOR" => IfcSensorTypeEnum.USERDEFINED, 
				"SNOWDEPTHSENSOR" => IfcSensorTypeEnum.USERDEFINED, 
				"TRAINSENSOR" => IfcSensorTypeEnum.USERDEFINED, 
				"TURNOUTCLOSURESENSOR" => IfcSensorTypeEnum.USERDEFINED, 
				"WHEELSENSOR" => IfcSensorTypeEnum.USERDEFINED, 
				_ => IfcSensorTypeEnum.NULL
			};
			// Reads any ObjectType already stored for the entity. If one exists, it takes priority
			// over the generated type name.
			string? predefinedTypeOverride__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct_ObjectType), out StringProperty ptov__Property) && ptov__Property.HasValue ? ptov__Property.Value : null;
			// The generated name is built only when all three conditions hold. For a stored
			// "RAINSENSOR" with no ObjectType, the type becomes USERDEFINED and ObjectType becomes
			// "Ifc4x3.IfcSensor.RAINSENSOR". A literal "USERDEFINED" adds nothing, and an existing
			// ObjectType is kept, so the raw name is then lost.
			if ((predefinedType == IfcSensorTypeEnum.USERDEFINED) && (predefinedType__PropValue != "USERDEFINED") && (predefinedTypeOverride__PropValue == null))
				predefinedTypeOverride__PropValue = "Ifc4x3.IfcSensor." + predefinedType__PropValue;
			// Arguments are positional: id source, guid, owner history, Name, Description,
			// ObjectType, placement, representation, Tag, predefined type. ObjectType is spawned
			// as a new string in the database only when non-null, otherwise it is a null entry. A
			// zero enum value is written as DataEntry.Null.
			return new IfcSensor(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), predefinedTypeOverride__PropValue != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedTypeOverride__PropValue).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcSensorTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
		
		/// <summary>
		/// Creates an IfcUnitaryControlElement by the same steps as the sensor export: read the
		/// predefined type, map it, add an ObjectType override if needed, then construct.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1UnitaryControlElement(QGuid guid, ExportContext ctx)
		{
			// Null when the property is absent or has no value. The switch then resolves it to
			// NULL.
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// BASESTATIONCONTROLLER and COMBINED have no member in this enum. They are exported as
			// USERDEFINED so that the check below can carry their names in ObjectType. Any other
			// unlisted string, including wrong casing, becomes NULL.
			IfcUnitaryControlElementTypeEnum predefinedType = predefinedType__PropValue switch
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
				"NOTDEFINED" => IfcUnitaryControlElementTypeEnum.NULL, 
				"BASESTATIONCONTROLLER" => IfcUnitaryControlElementTypeEnum.USERDEFINED, 
				"COMBINED" => IfcUnitaryControlElementTypeEnum.USERDEFINED, 
				_ => IfcUnitaryControlElementTypeEnum.NULL
			};
			// An ObjectType stored on the product wins over any generated value.
			string? predefinedTypeOverride__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct_ObjectType), out StringProperty ptov__Property) && ptov__Property.HasValue ? ptov__Property.Value : null;
			// For a stored "COMBINED" with no ObjectType, this sets ObjectType to
			// "Ifc4x3.IfcUnitaryControlElement.COMBINED". A plain "USERDEFINED" or a NULL result
			// leaves ObjectType as read.
			if ((predefinedType == IfcUnitaryControlElementTypeEnum.USERDEFINED) && (predefinedType__PropValue != "USERDEFINED") && (predefinedTypeOverride__PropValue == null))
				predefinedTypeOverride__PropValue = "Ifc4x3.IfcUnitaryControlElement." + predefinedType__PropValue;
			// The argument order matches the sensor constructor. ObjectType becomes a database
			// string only when set, and the predefined-type entry is null for a zero enum value.
			return new IfcUnitaryControlElement(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), predefinedTypeOverride__PropValue != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, predefinedTypeOverride__PropValue).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcUnitaryControlElementTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
		
		/// <summary>
		/// Creates an IfcDistributionFlowElement. It has no predefined type, so only the ten shared
		/// attributes are exported.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1DistributionFlowElement(QGuid guid, ExportContext ctx)
		{
			// ObjectType is converted directly from the stored ObjectType property; no generated
			// override is applied here. Name and Tag use the compact string conversion, while
			// Description uses the plain one.
			return new IfcDistributionFlowElement(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)));
		}
		
		/// <summary>
		/// Creates an IfcDistributionChamberElement with a predefined type read from its own
		/// property path.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1DistributionChamberElement(QGuid guid, ExportContext ctx)
		{
			// Null when the property is missing or has no value.
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionChamberElement_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// This enum has no USERDEFINED remapping of foreign names. An unlisted string becomes
			// NULL and its text is not kept anywhere in the exported entity.
			IfcDistributionChamberElementTypeEnum predefinedType = predefinedType__PropValue switch
			{
				"NOTDEFINED" => IfcDistributionChamberElementTypeEnum.NULL, 
				"FORMEDDUCT" => IfcDistributionChamberElementTypeEnum.FORMEDDUCT, 
				"INSPECTIONCHAMBER" => IfcDistributionChamberElementTypeEnum.INSPECTIONCHAMBER, 
				"INSPECTIONPIT" => IfcDistributionChamberElementTypeEnum.INSPECTIONPIT, 
				"MANHOLE" => IfcDistributionChamberElementTypeEnum.MANHOLE, 
				"METERCHAMBER" => IfcDistributionChamberElementTypeEnum.METERCHAMBER, 
				"SUMP" => IfcDistributionChamberElementTypeEnum.SUMP, 
				"TRENCH" => IfcDistributionChamberElementTypeEnum.TRENCH, 
				"VALVECHAMBER" => IfcDistributionChamberElementTypeEnum.VALVECHAMBER, 
				"USERDEFINED" => IfcDistributionChamberElementTypeEnum.USERDEFINED, 
				_ => IfcDistributionChamberElementTypeEnum.NULL
			};
			// ObjectType comes straight from the stored property, unlike the sensor export. The
			// final entry is null when the enum value is zero.
			return new IfcDistributionChamberElement(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcDistributionChamberElementTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
		
		/// <summary>
		/// Creates an IfcEnergyConversionDevice from the shared attributes only, since this class
		/// takes no predefined type.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1EnergyConversionDevice(QGuid guid, ExportContext ctx)
		{
			// This is the same ten-argument pattern as the distribution flow element export, with
			// ObjectType read directly from its property.
			return new IfcEnergyConversionDevice(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)));
		}
		
		/// <summary>
		/// Creates an IfcAirToAirHeatRecovery. Its predefined type is read from the
		/// IfcAirToAirHeatRecovery_PredefinedType path.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1AirToAirHeatRecovery(QGuid guid, ExportContext ctx)
		{
			// Null when absent or valueless, which the switch resolves to NULL.
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirToAirHeatRecovery_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// Each of the nine named exchanger kinds maps to its same-named member. "NOTDEFINED",
			// null and any other text become NULL, so a mistyped name exports with no predefined
			// type.
			IfcAirToAirHeatRecoveryTypeEnum predefinedType = predefinedType__PropValue switch
			{
				"FIXEDPLATECOUNTERFLOWEXCHANGER" => IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATECOUNTERFLOWEXCHANGER, 
				"FIXEDPLATECROSSFLOWEXCHANGER" => IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATECROSSFLOWEXCHANGER, 
				"FIXEDPLATEPARALLELFLOWEXCHANGER" => IfcAirToAirHeatRecoveryTypeEnum.FIXEDPLATEPARALLELFLOWEXCHANGER, 
				"ROTARYWHEEL" => IfcAirToAirHeatRecoveryTypeEnum.ROTARYWHEEL, 
				"RUNAROUNDCOILLOOP" => IfcAirToAirHeatRecoveryTypeEnum.RUNAROUNDCOILLOOP, 
				"HEATPIPE" => IfcAirToAirHeatRecoveryTypeEnum.HEATPIPE, 
				"TWINTOWERENTHALPYRECOVERYLOOPS" => IfcAirToAirHeatRecoveryTypeEnum.TWINTOWERENTHALPYRECOVERYLOOPS, 
				"THERMOSIPHONSEALEDTUBEHEATEXCHANGERS" => IfcAirToAirHeatRecoveryTypeEnum.THERMOSIPHONSEALEDTUBEHEATEXCHANGERS, 
				"THERMOSIPHONCOILTYPEHEATEXCHANGERS" => IfcAirToAirHeatRecoveryTypeEnum.THERMOSIPHONCOILTYPEHEATEXCHANGERS, 
				"USERDEFINED" => IfcAirToAirHeatRecoveryTypeEnum.USERDEFINED, 
				"NOTDEFINED" => IfcAirToAirHeatRecoveryTypeEnum.NULL, 
				_ => IfcAirToAirHeatRecoveryTypeEnum.NULL
			};
			// ObjectType is taken as stored, with no generated override. A zero enum value is
			// written as DataEntry.Null.
			return new IfcAirToAirHeatRecovery(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcAirToAirHeatRecoveryTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
		
		/// <summary>
		/// Creates an IfcBoiler. Only "WATER", "STEAM" and "USERDEFINED" yield a set predefined
		/// type.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1Boiler(QGuid guid, ExportContext ctx)
		{
			// Null when the boiler type property is missing or has no value.
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcBoiler_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// For example, "WATER" gives WATER, while "Water" misses the case-sensitive match and
			// gives NULL.
			IfcBoilerTypeEnum predefinedType = predefinedType__PropValue switch
			{
				"WATER" => IfcBoilerTypeEnum.WATER, 
				"STEAM" => IfcBoilerTypeEnum.STEAM, 
				"USERDEFINED" => IfcBoilerTypeEnum.USERDEFINED, 
				"NOTDEFINED" => IfcBoilerTypeEnum.NULL, 
				_ => IfcBoilerTypeEnum.NULL
			};
			// The remaining attributes use the same conversions as the other devices. The type
			// entry is null when the enum is zero.
			return new IfcBoiler(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcBoilerTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
		
		/// <summary>
		/// Creates an IfcBurner. Its enum offers no specific kinds, so the predefined type is
		/// either USERDEFINED or NULL.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1Burner(QGuid guid, ExportContext ctx)
		{
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcBurner_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// Every string except "USERDEFINED", including null, ends as NULL.
			IfcBurnerTypeEnum predefinedType = predefinedType__PropValue switch
			{
				"USERDEFINED" => IfcBurnerTypeEnum.USERDEFINED, 
				"NOTDEFINED" => IfcBurnerTypeEnum.NULL, 
				_ => IfcBurnerTypeEnum.NULL
			};
			// ObjectType is read directly, so a user-defined burner's description must already be
			// stored there to appear in the output.
			return new IfcBurner(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcBurnerTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
		
		/// <summary>
		/// Creates an IfcChiller with its predefined type read from the IfcChiller_PredefinedType
		/// path.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1Chiller(QGuid guid, ExportContext ctx)
		{
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcChiller_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// AIRCOOLED, WATERCOOLED and HEATRECOVERY map one to one. Anything else that is not
			// "USERDEFINED" becomes NULL.
			IfcChillerTypeEnum predefinedType = predefinedType__PropValue switch
			{
				"AIRCOOLED" => IfcChillerTypeEnum.AIRCOOLED, 
				"WATERCOOLED" => IfcChillerTypeEnum.WATERCOOLED, 
				"HEATRECOVERY" => IfcChillerTypeEnum.HEATRECOVERY, 
				"USERDEFINED" => IfcChillerTypeEnum.USERDEFINED, 
				"NOTDEFINED" => IfcChillerTypeEnum.NULL, 
				_ => IfcChillerTypeEnum.NULL
			};
			return new IfcChiller(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcChillerTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
		
		/// <summary>
		/// Creates an IfcCoil. Seven named coil kinds are recognised besides USERDEFINED.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1Coil(QGuid guid, ExportContext ctx)
		{
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcCoil_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// Matching needs the exact upper-case name, such as "HYDRONICCOIL". Other text, null
			// and "NOTDEFINED" give NULL.
			IfcCoilTypeEnum predefinedType = predefinedType__PropValue switch
			{
				"DXCOOLINGCOIL" => IfcCoilTypeEnum.DXCOOLINGCOIL, 
				"ELECTRICHEATINGCOIL" => IfcCoilTypeEnum.ELECTRICHEATINGCOIL, 
				"GASHEATINGCOIL" => IfcCoilTypeEnum.GASHEATINGCOIL, 
				"HYDRONICCOIL" => IfcCoilTypeEnum.HYDRONICCOIL, 
				"STEAMHEATINGCOIL" => IfcCoilTypeEnum.STEAMHEATINGCOIL, 
				"WATERCOOLINGCOIL" => IfcCoilTypeEnum.WATERCOOLINGCOIL, 
				"WATERHEATINGCOIL" => IfcCoilTypeEnum.WATERHEATINGCOIL, 
				"USERDEFINED" => IfcCoilTypeEnum.USERDEFINED, 
				"NOTDEFINED" => IfcCoilTypeEnum.NULL, 
				_ => IfcCoilTypeEnum.NULL
			};
			return new IfcCoil(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcCoilTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
		
		/// <summary>
		/// Creates an IfcCondenser with its predefined type read from the
		/// IfcCondenser_PredefinedType path.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1Condenser(QGuid guid, ExportContext ctx)
		{
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcCondenser_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// The seven condenser kinds map to same-named members, and unlisted values fall
			// through to NULL without a USERDEFINED fallback.
			IfcCondenserTypeEnum predefinedType = predefinedType__PropValue switch
			{
				"AIRCOOLED" => IfcCondenserTypeEnum.AIRCOOLED, 
				"EVAPORATIVECOOLED" => IfcCondenserTypeEnum.EVAPORATIVECOOLED, 
				"WATERCOOLED" => IfcCondenserTypeEnum.WATERCOOLED, 
				"WATERCOOLEDBRAZEDPLATE" => IfcCondenserTypeEnum.WATERCOOLEDBRAZEDPLATE, 
				"WATERCOOLEDSHELLCOIL" => IfcCondenserTypeEnum.WATERCOOLEDSHELLCOIL, 
				"WATERCOOLEDSHELLTUBE" => IfcCondenserTypeEnum.WATERCOOLEDSHELLTUBE, 
				"WATERCOOLEDTUBEINTUBE" => IfcCondenserTypeEnum.WATERCOOLEDTUBEINTUBE, 
				"USERDEFINED" => IfcCondenserTypeEnum.USERDEFINED, 
				"NOTDEFINED" => IfcCondenserTypeEnum.NULL, 
				_ => IfcCondenserTypeEnum.NULL
			};
			return new IfcCondenser(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcCondenserTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
		
		/// <summary>
		/// Creates an IfcCooledBeam. Only ACTIVE, PASSIVE and USERDEFINED produce a set predefined
		/// type.
		/// </summary>
		static IfcObjectDefinition ExportIfc4Add2Tc1CooledBeam(QGuid guid, ExportContext ctx)
		{
			string? predefinedType__PropValue = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IfcCooledBeam_PredefinedType), out StringProperty pt__Property) && pt__Property.HasValue ? pt__Property.Value : null;
			// "ACTIVE" gives ACTIVE, while a missing property gives null and so NULL through the
			// discard arm.
			IfcCooledBeamTypeEnum predefinedType = predefinedType__PropValue switch
			{
				"ACTIVE" => IfcCooledBeamTypeEnum.ACTIVE, 
				"PASSIVE" => IfcCooledBeamTypeEnum.PASSIVE, 
				"USERDEFINED" => IfcCooledBeamTypeEnum.USERDEFINED, 
				"NOTDEFINED" => IfcCooledBeamTypeEnum.NULL, 
				_ => IfcCooledBeamTypeEnum.NULL
			};
			// Argument order and null handling match the other device exports. ObjectType is read
			// as stored, and the type entry is null for a zero enum value.
			return new IfcCooledBeam(
				ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcCooledBeamTypeEnum>(predefinedType == 0 ? DataEntry.Null : DataEntry.Value, predefinedType));
		}
	}
}
