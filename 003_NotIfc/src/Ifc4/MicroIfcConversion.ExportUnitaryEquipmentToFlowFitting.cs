/*
 * Builds IFC4 entities for exported objects, one method per element kind, each keyed by a QGuid
 * and driven entirely by the ExportContext passed in. Methods with a predefined type first read it
 * as a string from ctx.Properties.StringProperties. A switch turns that string into the entity's
 * enum, and the result goes to the constructor together with the shared attributes: owner history,
 * name, description, object type, placement, representation and tag. Every constructor also
 * receives ctx.Database and an id read from ctx.NextMaxIfcId. Strings the target enum has no
 * member for usually fall back to NULL. Three methods instead fold a few extra names into
 * USERDEFINED and record them in ObjectType under an "Ifc4x3." prefix. The methods keep no state
 * of their own, so they can be called in any order; all lookups and allocation go through the
 * context.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using System.Buffers;
using System.Numerics;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {

		/// <summary>
		/// Exports unitary equipment. A missing property, a property whose HasValue is false, the
		/// string "NOTDEFINED" and any string not listed all end in
		/// IfcUnitaryEquipmentTypeEnum.NULL. Matching is exact and case-sensitive, so "airhandler"
		/// in lower case also falls to NULL.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1UnitaryEquipment(QGuid guid, ExportContext ctx)
		{
			var controlling_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			// TryGetValue fills controlling_prop. The HasValue test makes a stored but valueless
			// property behave like a missing one, so controlling is null and the switch takes its
			// default arm.
			var controlling = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcUnitaryEquipment_PredefinedType), out controlling_prop) && controlling_prop.HasValue ? controlling_prop.Value : (string)null;
			var Ifc4Add2Tc1TranslatedPredefinedType = controlling switch
			{
				"AIRHANDLER" => IfcUnitaryEquipmentTypeEnum.AIRHANDLER,
				"AIRCONDITIONINGUNIT" => IfcUnitaryEquipmentTypeEnum.AIRCONDITIONINGUNIT,
				"DEHUMIDIFIER" => IfcUnitaryEquipmentTypeEnum.DEHUMIDIFIER,
				"SPLITSYSTEM" => IfcUnitaryEquipmentTypeEnum.SPLITSYSTEM,
				"ROOFTOPUNIT" => IfcUnitaryEquipmentTypeEnum.ROOFTOPUNIT,
				"USERDEFINED" => IfcUnitaryEquipmentTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcUnitaryEquipmentTypeEnum.NULL,
				_ => IfcUnitaryEquipmentTypeEnum.NULL,
			};
			// C# evaluates arguments left to right, so the id is read from ctx.NextMaxIfcId before
			// the owner history, string, placement and representation helpers run. Name and Tag
			// use the compact string conversion, while Description and ObjectType use the plain
			// one. The predefined type entry is marked DataEntry.Null when the enum's underlying
			// value is zero and DataEntry.Value otherwise, so the switch result alone decides
			// whether the attribute is set.
			var item = new IfcUnitaryEquipment(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcUnitaryEquipmentTypeEnum>(Ifc4Add2Tc1TranslatedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, Ifc4Add2Tc1TranslatedPredefinedType));
			return item;
		}

		/// <summary>
		/// Exports a flow controller, which takes no predefined type. There is therefore no
		/// property lookup and no switch, only the shared attributes taken straight from the
		/// context.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1FlowController(QGuid guid, ExportContext ctx)
		{
			var item = new IfcFlowController(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)));
			return item;
		}

		/// <summary>
		/// Exports an air terminal box with the same steps as the unitary equipment export, but
		/// reading IfcAirTerminalBox_PredefinedType. The three flow variants and USERDEFINED map
		/// one to one; everything else, including a null string, maps to NULL.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1AirTerminalBox(QGuid guid, ExportContext ctx)
		{
			var controlling_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var controlling = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcAirTerminalBox_PredefinedType), out controlling_prop) && controlling_prop.HasValue ? controlling_prop.Value : (string)null;
			var Ifc4Add2Tc1TranslatedPredefinedType = controlling switch
			{
				"CONSTANTFLOW" => IfcAirTerminalBoxTypeEnum.CONSTANTFLOW,
				"VARIABLEFLOWPRESSUREDEPENDANT" => IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREDEPENDANT,
				"VARIABLEFLOWPRESSUREINDEPENDANT" => IfcAirTerminalBoxTypeEnum.VARIABLEFLOWPRESSUREINDEPENDANT,
				"USERDEFINED" => IfcAirTerminalBoxTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcAirTerminalBoxTypeEnum.NULL,
				_ => IfcAirTerminalBoxTypeEnum.NULL,
			};
			// ObjectType is copied from the stored property with no synthesis. Only the literal
			// "USERDEFINED" can yield USERDEFINED here, so there is no folded name that would need
			// recording.
			var item = new IfcAirTerminalBox(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcAirTerminalBoxTypeEnum>(Ifc4Add2Tc1TranslatedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, Ifc4Add2Tc1TranslatedPredefinedType));
			return item;
		}

		/// <summary>
		/// Exports a damper. Eleven damper names plus USERDEFINED map to members of the same name.
		/// NOTDEFINED, unknown strings and a missing property give IfcDamperTypeEnum.NULL.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Damper(QGuid guid, ExportContext ctx)
		{
			var controlling_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var controlling = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcDamper_PredefinedType), out controlling_prop) && controlling_prop.HasValue ? controlling_prop.Value : (string)null;
			var Ifc4Add2Tc1TranslatedPredefinedType = controlling switch
			{
				"BACKDRAFTDAMPER" => IfcDamperTypeEnum.BACKDRAFTDAMPER,
				"BALANCINGDAMPER" => IfcDamperTypeEnum.BALANCINGDAMPER,
				"BLASTDAMPER" => IfcDamperTypeEnum.BLASTDAMPER,
				"CONTROLDAMPER" => IfcDamperTypeEnum.CONTROLDAMPER,
				"FIREDAMPER" => IfcDamperTypeEnum.FIREDAMPER,
				"FIRESMOKEDAMPER" => IfcDamperTypeEnum.FIRESMOKEDAMPER,
				"FUMEHOODEXHAUST" => IfcDamperTypeEnum.FUMEHOODEXHAUST,
				"GRAVITYDAMPER" => IfcDamperTypeEnum.GRAVITYDAMPER,
				"GRAVITYRELIEFDAMPER" => IfcDamperTypeEnum.GRAVITYRELIEFDAMPER,
				"RELIEFDAMPER" => IfcDamperTypeEnum.RELIEFDAMPER,
				"SMOKEDAMPER" => IfcDamperTypeEnum.SMOKEDAMPER,
				"USERDEFINED" => IfcDamperTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcDamperTypeEnum.NULL,
				_ => IfcDamperTypeEnum.NULL,
			};
			var item = new IfcDamper(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcDamperTypeEnum>(Ifc4Add2Tc1TranslatedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, Ifc4Add2Tc1TranslatedPredefinedType));
			return item;
		}

		/// <summary>
		/// Exports a distribution board. Its source key is PredefinedType_DistributionBoardType
		/// rather than an entity-prefixed path. Two names with no member in this enum,
		/// DISPATCHINGBOARD and DISTRIBUTIONFRAME, become USERDEFINED instead of NULL, and the
		/// condition below keeps their original name in ObjectType.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1DistributionBoard(QGuid guid, ExportContext ctx)
		{
			var controlling_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var controlling = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_DistributionBoardType), out controlling_prop) && controlling_prop.HasValue ? controlling_prop.Value : (string)null;
			var Ifc4Add2Tc1TranslatedPredefinedType = controlling switch
			{
				"CONSUMERUNIT" => IfcElectricDistributionBoardTypeEnum.CONSUMERUNIT,
				"DISTRIBUTIONBOARD" => IfcElectricDistributionBoardTypeEnum.DISTRIBUTIONBOARD,
				"MOTORCONTROLCENTRE" => IfcElectricDistributionBoardTypeEnum.MOTORCONTROLCENTRE,
				"SWITCHBOARD" => IfcElectricDistributionBoardTypeEnum.SWITCHBOARD,
				"USERDEFINED" => IfcElectricDistributionBoardTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcElectricDistributionBoardTypeEnum.NULL,
				"DISPATCHINGBOARD" => IfcElectricDistributionBoardTypeEnum.USERDEFINED,
				"DISTRIBUTIONFRAME" => IfcElectricDistributionBoardTypeEnum.USERDEFINED,
				_ => IfcElectricDistributionBoardTypeEnum.NULL,
			};
			var customObjectType_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			// The existing object type is read as a plain string from the IfcProduct_ObjectType
			// path. That way it can be tested and replaced before any string entity is created for
			// it.
			var customObjectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcProduct_ObjectType), out customObjectType_prop) && customObjectType_prop.HasValue ? customObjectType_prop.Value : (string)null;
			// A synthetic ObjectType is written only when the type was folded (the source was not
			// literally USERDEFINED) and no object type was stored, so a stored ObjectType is
			// kept. controlling cannot be null inside this branch because a null string maps to
			// NULL. Example: DISTRIBUTIONFRAME with no ObjectType gives
			// "Ifc4x3.IfcDistributionBoard.DISTRIBUTIONFRAME", while USERDEFINED with no
			// ObjectType leaves it null.
			if (Ifc4Add2Tc1TranslatedPredefinedType == IfcElectricDistributionBoardTypeEnum.USERDEFINED && controlling != "USERDEFINED" && customObjectType == null)
			{
				customObjectType = "Ifc4x3.IfcDistributionBoard." + controlling;
			}
			var Ifc4Add2Tc1TranslatedObjectType = customObjectType;
			// A non-null ObjectType becomes a string entity through ObteviaString.Spawn, and its
			// IfcId goes into a value entry; a null one gives a null entry holding IfcId.Null.
			// Spawn runs after NextMaxIfcId is read, because of the left-to-right argument order.
			var obj = new IfcElectricDistributionBoard(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), Ifc4Add2Tc1TranslatedObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, Ifc4Add2Tc1TranslatedObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcElectricDistributionBoardTypeEnum>(Ifc4Add2Tc1TranslatedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, Ifc4Add2Tc1TranslatedPredefinedType));
			return obj;
		}

		/// <summary>
		/// Exports an electric time control from IfcElectricTimeControl_PredefinedType. TIMECLOCK,
		/// TIMEDELAY, RELAY and USERDEFINED map directly; anything else becomes NULL, and
		/// ObjectType is copied unchanged.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ElectricTimeControl(QGuid guid, ExportContext ctx)
		{
			var controlling_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var controlling = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcElectricTimeControl_PredefinedType), out controlling_prop) && controlling_prop.HasValue ? controlling_prop.Value : (string)null;
			var Ifc4Add2Tc1TranslatedPredefinedType = controlling switch
			{
				"TIMECLOCK" => IfcElectricTimeControlTypeEnum.TIMECLOCK,
				"TIMEDELAY" => IfcElectricTimeControlTypeEnum.TIMEDELAY,
				"RELAY" => IfcElectricTimeControlTypeEnum.RELAY,
				"USERDEFINED" => IfcElectricTimeControlTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcElectricTimeControlTypeEnum.NULL,
				_ => IfcElectricTimeControlTypeEnum.NULL,
			};
			var item = new IfcElectricTimeControl(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcElectricTimeControlTypeEnum>(Ifc4Add2Tc1TranslatedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, Ifc4Add2Tc1TranslatedPredefinedType));
			return item;
		}

		/// <summary>
		/// Exports a flow meter. Energy, gas, oil and water meters and USERDEFINED map to their
		/// members. Other strings, or no property at all, give IfcFlowMeterTypeEnum.NULL.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1FlowMeter(QGuid guid, ExportContext ctx)
		{
			var controlling_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var controlling = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcFlowMeter_PredefinedType), out controlling_prop) && controlling_prop.HasValue ? controlling_prop.Value : (string)null;
			var Ifc4Add2Tc1TranslatedPredefinedType = controlling switch
			{
				"ENERGYMETER" => IfcFlowMeterTypeEnum.ENERGYMETER,
				"GASMETER" => IfcFlowMeterTypeEnum.GASMETER,
				"OILMETER" => IfcFlowMeterTypeEnum.OILMETER,
				"WATERMETER" => IfcFlowMeterTypeEnum.WATERMETER,
				"USERDEFINED" => IfcFlowMeterTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcFlowMeterTypeEnum.NULL,
				_ => IfcFlowMeterTypeEnum.NULL,
			};
			var item = new IfcFlowMeter(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcFlowMeterTypeEnum>(Ifc4Add2Tc1TranslatedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, Ifc4Add2Tc1TranslatedPredefinedType));
			return item;
		}

		/// <summary>
		/// Exports a protective device. Besides the seven direct members, ANTI_ARCING_DEVICE,
		/// SPARKGAP and VOLTAGELIMITER are folded into USERDEFINED so that their name can be
		/// recorded in ObjectType below. Other unknown strings still map to NULL and carry no name.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ProtectiveDevice(QGuid guid, ExportContext ctx)
		{
			var controlling_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var controlling = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcProtectiveDevice_PredefinedType), out controlling_prop) && controlling_prop.HasValue ? controlling_prop.Value : (string)null;
			var Ifc4Add2Tc1TranslatedPredefinedType = controlling switch
			{
				"CIRCUITBREAKER" => IfcProtectiveDeviceTypeEnum.CIRCUITBREAKER,
				"EARTHLEAKAGECIRCUITBREAKER" => IfcProtectiveDeviceTypeEnum.EARTHLEAKAGECIRCUITBREAKER,
				"EARTHINGSWITCH" => IfcProtectiveDeviceTypeEnum.EARTHINGSWITCH,
				"FUSEDISCONNECTOR" => IfcProtectiveDeviceTypeEnum.FUSEDISCONNECTOR,
				"RESIDUALCURRENTCIRCUITBREAKER" => IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTCIRCUITBREAKER,
				"RESIDUALCURRENTSWITCH" => IfcProtectiveDeviceTypeEnum.RESIDUALCURRENTSWITCH,
				"VARISTOR" => IfcProtectiveDeviceTypeEnum.VARISTOR,
				"USERDEFINED" => IfcProtectiveDeviceTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcProtectiveDeviceTypeEnum.NULL,
				"ANTI_ARCING_DEVICE" => IfcProtectiveDeviceTypeEnum.USERDEFINED,
				"SPARKGAP" => IfcProtectiveDeviceTypeEnum.USERDEFINED,
				"VOLTAGELIMITER" => IfcProtectiveDeviceTypeEnum.USERDEFINED,
				_ => IfcProtectiveDeviceTypeEnum.NULL,
			};
			var customObjectType_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var customObjectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcProduct_ObjectType), out customObjectType_prop) && customObjectType_prop.HasValue ? customObjectType_prop.Value : (string)null;
			// The same three-part test as the distribution board, using this entity's own prefix.
			// Example: SPARKGAP with no stored object type gives
			// "Ifc4x3.IfcProtectiveDevice.SPARKGAP". SPARKGAP with a stored object type keeps the
			// stored text, and the enum stays USERDEFINED.
			if (Ifc4Add2Tc1TranslatedPredefinedType == IfcProtectiveDeviceTypeEnum.USERDEFINED && controlling != "USERDEFINED" && customObjectType == null)
			{
				customObjectType = "Ifc4x3.IfcProtectiveDevice." + controlling;
			}
			var Ifc4Add2Tc1TranslatedObjectType = customObjectType;
			// The ObjectType slot is built from the local string instead of the context helper, so
			// the synthesized name reaches the entity; the predefined type entry follows the same
			// zero-means-null rule.
			var obj = new IfcProtectiveDevice(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), Ifc4Add2Tc1TranslatedObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, Ifc4Add2Tc1TranslatedObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcProtectiveDeviceTypeEnum>(Ifc4Add2Tc1TranslatedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, Ifc4Add2Tc1TranslatedPredefinedType));
			return obj;
		}

		/// <summary>
		/// Exports a switching device. RELAY and START_AND_STOP_EQUIPMENT are folded into
		/// USERDEFINED, and nine switch kinds plus USERDEFINED map directly. The same RELAY string
		/// maps to a real member in the time control export, so each switch is local to its entity.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1SwitchingDevice(QGuid guid, ExportContext ctx)
		{
			var controlling_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var controlling = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcSwitchingDevice_PredefinedType), out controlling_prop) && controlling_prop.HasValue ? controlling_prop.Value : (string)null;
			var Ifc4Add2Tc1TranslatedPredefinedType = controlling switch
			{
				"CONTACTOR" => IfcSwitchingDeviceTypeEnum.CONTACTOR,
				"DIMMERSWITCH" => IfcSwitchingDeviceTypeEnum.DIMMERSWITCH,
				"EMERGENCYSTOP" => IfcSwitchingDeviceTypeEnum.EMERGENCYSTOP,
				"KEYPAD" => IfcSwitchingDeviceTypeEnum.KEYPAD,
				"MOMENTARYSWITCH" => IfcSwitchingDeviceTypeEnum.MOMENTARYSWITCH,
				"SELECTORSWITCH" => IfcSwitchingDeviceTypeEnum.SELECTORSWITCH,
				"STARTER" => IfcSwitchingDeviceTypeEnum.STARTER,
				"SWITCHDISCONNECTOR" => IfcSwitchingDeviceTypeEnum.SWITCHDISCONNECTOR,
				"TOGGLESWITCH" => IfcSwitchingDeviceTypeEnum.TOGGLESWITCH,
				"USERDEFINED" => IfcSwitchingDeviceTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcSwitchingDeviceTypeEnum.NULL,
				"RELAY" => IfcSwitchingDeviceTypeEnum.USERDEFINED,
				"START_AND_STOP_EQUIPMENT" => IfcSwitchingDeviceTypeEnum.USERDEFINED,
				_ => IfcSwitchingDeviceTypeEnum.NULL,
			};
			var customObjectType_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var customObjectType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcProduct_ObjectType), out customObjectType_prop) && customObjectType_prop.HasValue ? customObjectType_prop.Value : (string)null;
			// Example: START_AND_STOP_EQUIPMENT with no stored object type yields
			// "Ifc4x3.IfcSwitchingDevice.START_AND_STOP_EQUIPMENT". A source of USERDEFINED never
			// triggers the prefix, because the second condition excludes it.
			if (Ifc4Add2Tc1TranslatedPredefinedType == IfcSwitchingDeviceTypeEnum.USERDEFINED && controlling != "USERDEFINED" && customObjectType == null)
			{
				customObjectType = "Ifc4x3.IfcSwitchingDevice." + controlling;
			}
			var Ifc4Add2Tc1TranslatedObjectType = customObjectType;
			// Object type handling matches the distribution board: Spawn for a present string,
			// otherwise a null entry with IfcId.Null.
			var obj = new IfcSwitchingDevice(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), Ifc4Add2Tc1TranslatedObjectType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, Ifc4Add2Tc1TranslatedObjectType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcSwitchingDeviceTypeEnum>(Ifc4Add2Tc1TranslatedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, Ifc4Add2Tc1TranslatedPredefinedType));
			return obj;
		}

		/// <summary>
		/// Exports a valve. Twenty-one valve kinds plus USERDEFINED map one to one. NOTDEFINED,
		/// unlisted strings and a missing or valueless property give IfcValveTypeEnum.NULL, and no
		/// name is folded into ObjectType.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Valve(QGuid guid, ExportContext ctx)
		{
			var controlling_prop = (Obtevia.MicroIfc.PropertyTable.StringProperty) default;
			var controlling = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.IfcValve_PredefinedType), out controlling_prop) && controlling_prop.HasValue ? controlling_prop.Value : (string)null;
			var Ifc4Add2Tc1TranslatedPredefinedType = controlling switch
			{
				"AIRRELEASE" => IfcValveTypeEnum.AIRRELEASE,
				"ANTIVACUUM" => IfcValveTypeEnum.ANTIVACUUM,
				"CHANGEOVER" => IfcValveTypeEnum.CHANGEOVER,
				"CHECK" => IfcValveTypeEnum.CHECK,
				"COMMISSIONING" => IfcValveTypeEnum.COMMISSIONING,
				"DIVERTING" => IfcValveTypeEnum.DIVERTING,
				"DRAWOFFCOCK" => IfcValveTypeEnum.DRAWOFFCOCK,
				"DOUBLECHECK" => IfcValveTypeEnum.DOUBLECHECK,
				"DOUBLEREGULATING" => IfcValveTypeEnum.DOUBLEREGULATING,
				"FAUCET" => IfcValveTypeEnum.FAUCET,
				"FLUSHING" => IfcValveTypeEnum.FLUSHING,
				"GASCOCK" => IfcValveTypeEnum.GASCOCK,
				"GASTAP" => IfcValveTypeEnum.GASTAP,
				"ISOLATING" => IfcValveTypeEnum.ISOLATING,
				"MIXING" => IfcValveTypeEnum.MIXING,
				"PRESSUREREDUCING" => IfcValveTypeEnum.PRESSUREREDUCING,
				"PRESSURERELIEF" => IfcValveTypeEnum.PRESSURERELIEF,
				"REGULATING" => IfcValveTypeEnum.REGULATING,
				"SAFETYCUTOFF" => IfcValveTypeEnum.SAFETYCUTOFF,
				"STEAMTRAP" => IfcValveTypeEnum.STEAMTRAP,
				"STOPCOCK" => IfcValveTypeEnum.STOPCOCK,
				"USERDEFINED" => IfcValveTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcValveTypeEnum.NULL,
				_ => IfcValveTypeEnum.NULL,
			};
			var item = new IfcValve(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), new Entry<IfcValveTypeEnum>(Ifc4Add2Tc1TranslatedPredefinedType == 0 ? DataEntry.Null : DataEntry.Value, Ifc4Add2Tc1TranslatedPredefinedType));
			return item;
		}

		/// <summary>
		/// Exports a flow fitting. Like the flow controller, it takes no predefined type, so only
		/// the shared attributes are read and the id is again taken first from ctx.NextMaxIfcId.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1FlowFitting(QGuid guid, ExportContext ctx)
		{
			var item = new IfcFlowFitting(ctx.Database, ctx.NextMaxIfcId, guid, ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)), ctx.ObjectPlacement(guid), ctx.Representation(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)));
			return item;
		}
    }
}
