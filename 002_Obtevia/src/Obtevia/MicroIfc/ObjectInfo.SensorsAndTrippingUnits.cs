/*
 * Declares, for three element kinds (protective device tripping units, sensors and unitary control
 * elements), a static ObjectDefInfo that bundles an id set, a version tag and an ordered list of
 * property groups. Each nested class builds its data in field initializers. First comes a
 * five-entry list of entity attribute paths. Next is a group list whose first entry wraps those
 * paths and whose other entries pair a PsetInfo path list with an ObjectDefConstraints member.
 * Then comes a one-member id set, and finally Info, which takes all of these. Info is the only
 * non-private field, and the enclosing classes are private, so only code inside ObjectInfo can
 * reach it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{
	/// <summary>
	/// Nested and private, so its public Info field is reachable only from code inside ObjectInfo,
	/// including its other partial parts. As a static class with field initializers and no static
	/// constructor, its fields are built in declaration order no later than the first read of one
	/// of them.
	/// </summary>
	private static class IfcProtectiveDeviceTrippingUnitInfo
	{
		/// <summary>
		/// Entity-level attribute paths: the four general identity and text attributes, plus the
		/// predefined-type attribute specific to tripping units. Wrapping the collection expression
		/// in ReadOnlyCollection means code that receives it through the first property group
		/// cannot add or remove paths through that wrapper.
		/// </summary>
		static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
		[
			new FullPropertyPathId(EntityPropertyPathEnum.GlobalId),
			new FullPropertyPathId(EntityPropertyPathEnum.Name),
			new FullPropertyPathId(EntityPropertyPathEnum.Description),
			new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
			new FullPropertyPathId(EntityPropertyPathEnum.ProtectiveDeviceTrippingUnitPredefinedType)
		]);

		/// <summary>
		/// Fifty-one groups: the entity group first, then fifty property-set path lists. The entity
		/// group passes null with the null-forgiving operator in place of a constraint, so anything
		/// reading that group's constraint gets null. X3d587489, X6e8050bf, Xb49a920b, X4eebe940
		/// and X596486ad are reused across all three classes, so editing one changes every group
		/// naming it. The ElectroMagnetic, Electronic, ResidualCurrent and Thermal sets each name
		/// their own member instead. This initializer reads _entityPaths, which must stay declared
		/// above it.
		/// </summary>
		static readonly ReadOnlyCollection<PropertyGroup> _groups = new(
		[
			new PropertyGroup(_entityPaths, null!),
			new PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingFunctionGCurve, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingFunctionICurve, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingFunctionLCurve, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingFunctionSCurve, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitCurrentAdjustment, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTimeAdjustment, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeCommon, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeElectroMagnetic, ObjectDefConstraints.X32958436),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeElectronic, ObjectDefConstraints.X210e4f2f),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeResidualCurrent, ObjectDefConstraints.X283846be),
			new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeThermal, ObjectDefConstraints.X74e4a647),
			new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
		]);

		/// <summary>
		/// Holds only this class's own IfcProtectiveDeviceTrippingUnit id. Being a HashSet, adding
		/// an id already present would still leave one entry, and lookups do not depend on
		/// position.
		/// </summary>
		static readonly HashSet<ObjectId> _descendants =
		[
			new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnit),
		];

		/// <summary>
		/// Built last because static initializers run top to bottom; moved above _descendants or
		/// _groups, it would receive null for them. The version tag is built from IFC4X3_RC1 and
		/// IFC4X3_RC2, and the third argument is the default value of its parameter type. The same
		/// construction closes each class in this file, so a change to ObjectDefInfo's constructor
		/// touches all three.
		/// </summary>
		public static readonly ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC4X3_RC1, IfcVersion.IFC4X3_RC2), default, _groups);
	}
	/// <summary>
	/// Same shape as the tripping-unit class, for IfcSensor. It differs in the predefined-type
	/// path, adds an axle-counting equipment set and one set per sensor subtype, and carries none
	/// of the protective-device sets.
	/// </summary>
	private static class IfcSensorInfo
	{
		/// <summary>
		/// Only the last entry differs from the other two classes, using SensorPredefinedType; the
		/// first four match them entry for entry.
		/// </summary>
		static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
		[
			new FullPropertyPathId(EntityPropertyPathEnum.GlobalId),
			new FullPropertyPathId(EntityPropertyPathEnum.Name),
			new FullPropertyPathId(EntityPropertyPathEnum.Description),
			new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
			new FullPropertyPathId(EntityPropertyPathEnum.SensorPredefinedType)
		]);

		/// <summary>
		/// Seventy groups: the entity group, forty general sets, SensorTypeCommon and twenty-eight
		/// specific SensorType sets from CO2Sensor through WindSensor. SensorTypeCommon uses
		/// Xb49a920b like Condition and ServiceLife, while each specific SensorType set names a
		/// member not repeated anywhere in this file. Groups here name the same PsetInfo fields as
		/// the other classes, so a change to one of those fields reaches all three kinds. The null
		/// entity constraint and the need for _entityPaths to be declared first apply here as
		/// above.
		/// </summary>
		static readonly ReadOnlyCollection<PropertyGroup> _groups = new(
		[
			new PropertyGroup(_entityPaths, null!),
			new PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsAxleCountingEquipment, ObjectDefConstraints.X15a9f1ee),
			new PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new PropertyGroup(PsetInfo.PathsSensorTypeCO2Sensor, ObjectDefConstraints.X14ba57cf),
			new PropertyGroup(PsetInfo.PathsSensorTypeCommon, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsSensorTypeConductanceSensor, ObjectDefConstraints.X8b65dc41),
			new PropertyGroup(PsetInfo.PathsSensorTypeContactSensor, ObjectDefConstraints.Xebb4d6c9),
			new PropertyGroup(PsetInfo.PathsSensorTypeEarthquakeSensor, ObjectDefConstraints.X79448755),
			new PropertyGroup(PsetInfo.PathsSensorTypeFireSensor, ObjectDefConstraints.X9456f4b7),
			new PropertyGroup(PsetInfo.PathsSensorTypeFlowSensor, ObjectDefConstraints.Xf8c1c27b),
			new PropertyGroup(PsetInfo.PathsSensorTypeForeignObjectDetectionSensor, ObjectDefConstraints.Xe2080dd8),
			new PropertyGroup(PsetInfo.PathsSensorTypeFrostSensor, ObjectDefConstraints.X909b9641),
			new PropertyGroup(PsetInfo.PathsSensorTypeGasSensor, ObjectDefConstraints.X9009715d),
			new PropertyGroup(PsetInfo.PathsSensorTypeHeatSensor, ObjectDefConstraints.X85a8d453),
			new PropertyGroup(PsetInfo.PathsSensorTypeHumiditySensor, ObjectDefConstraints.X1d82ede1),
			new PropertyGroup(PsetInfo.PathsSensorTypeIdentifierSensor, ObjectDefConstraints.X24d9b428),
			new PropertyGroup(PsetInfo.PathsSensorTypeIonConcentrationSensor, ObjectDefConstraints.Xca4d9213),
			new PropertyGroup(PsetInfo.PathsSensorTypeLevelSensor, ObjectDefConstraints.Xf2917bb3),
			new PropertyGroup(PsetInfo.PathsSensorTypeLightSensor, ObjectDefConstraints.X62ed9afe),
			new PropertyGroup(PsetInfo.PathsSensorTypeMoistureSensor, ObjectDefConstraints.X7ba0ba18),
			new PropertyGroup(PsetInfo.PathsSensorTypeMovementSensor, ObjectDefConstraints.X921ba764),
			new PropertyGroup(PsetInfo.PathsSensorTypePHSensor, ObjectDefConstraints.X782500c0),
			new PropertyGroup(PsetInfo.PathsSensorTypePressureSensor, ObjectDefConstraints.X43b1d468),
			new PropertyGroup(PsetInfo.PathsSensorTypeRadiationSensor, ObjectDefConstraints.X95c9045f),
			new PropertyGroup(PsetInfo.PathsSensorTypeRadioactivitySensor, ObjectDefConstraints.X036112c2),
			new PropertyGroup(PsetInfo.PathsSensorTypeRainSensor, ObjectDefConstraints.X4dd279d9),
			new PropertyGroup(PsetInfo.PathsSensorTypeSmokeSensor, ObjectDefConstraints.X95c7e451),
			new PropertyGroup(PsetInfo.PathsSensorTypeSnowSensor, ObjectDefConstraints.X7efdeedc),
			new PropertyGroup(PsetInfo.PathsSensorTypeSoundSensor, ObjectDefConstraints.Xdafbe049),
			new PropertyGroup(PsetInfo.PathsSensorTypeTemperatureSensor, ObjectDefConstraints.Xedfe3f67),
			new PropertyGroup(PsetInfo.PathsSensorTypeTurnoutClosureSensor, ObjectDefConstraints.X7b705980),
			new PropertyGroup(PsetInfo.PathsSensorTypeWindSensor, ObjectDefConstraints.X3bdf1ff6),
			new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
		]);

		/// <summary>
		/// As in each class, the set holds a single id, the element kind itself, so the set handed
		/// to Info has one entry.
		/// </summary>
		static readonly HashSet<ObjectId> _descendants =
		[
			new ObjectId(IfcObjectDefinitionEnum.IfcSensor),
		];

		/// <summary>
		/// Same version tag and default third argument as the other classes. It must remain the
		/// last field so that _groups and _descendants are already assigned when it is built.
		/// </summary>
		public static readonly ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC4X3_RC1, IfcVersion.IFC4X3_RC2), default, _groups);
	}
	/// <summary>
	/// Same layout again, for IfcUnitaryControlElement. Besides the shared sets it adds
	/// ElectricDistributionPointCommon and five UnitaryControlElement sets, and carries no sensor
	/// or tripping-unit sets.
	/// </summary>
	private static class IfcUnitaryControlElementInfo
	{
		/// <summary>
		/// The fifth entry uses UnitaryControlElementPredefinedType; the other four match the other
		/// classes entry for entry, so the entity group differs across kinds only in its
		/// predefined-type path.
		/// </summary>
		static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
		[
			new FullPropertyPathId(EntityPropertyPathEnum.GlobalId),
			new FullPropertyPathId(EntityPropertyPathEnum.Name),
			new FullPropertyPathId(EntityPropertyPathEnum.Description),
			new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
			new FullPropertyPathId(EntityPropertyPathEnum.UnitaryControlElementPredefinedType)
		]);

		/// <summary>
		/// Forty-six groups: the entity group plus forty-five sets. ElectricDistributionPointCommon
		/// takes X3d587489, the member shared by many general sets. UnitaryControlElementTypeCommon
		/// takes Xb49a920b, as do the TypeCommon sets of the other two classes.
		/// BaseStationController, ControlPanel, IndicatorPanel and Thermostat each name a member of
		/// their own. As in the other lists, only the entity group passes null, and _entityPaths
		/// must be declared above this field.
		/// </summary>
		static readonly ReadOnlyCollection<PropertyGroup> _groups = new(
		[
			new PropertyGroup(_entityPaths, null!),
			new PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new PropertyGroup(PsetInfo.PathsElectricDistributionPointCommon, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new PropertyGroup(PsetInfo.PathsUnitaryControlElementBaseStationController, ObjectDefConstraints.Xed231e7f),
			new PropertyGroup(PsetInfo.PathsUnitaryControlElementTypeCommon, ObjectDefConstraints.Xb49a920b),
			new PropertyGroup(PsetInfo.PathsUnitaryControlElementTypeControlPanel, ObjectDefConstraints.Xdfeb9a87),
			new PropertyGroup(PsetInfo.PathsUnitaryControlElementTypeIndicatorPanel, ObjectDefConstraints.X28c855b9),
			new PropertyGroup(PsetInfo.PathsUnitaryControlElementTypeThermostat, ObjectDefConstraints.Xfe461469),
			new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
		]);

		/// <summary>
		/// One id, IfcUnitaryControlElement, matching the kind whose predefined-type path heads the
		/// entity group above.
		/// </summary>
		static readonly HashSet<ObjectId> _descendants =
		[
			new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryControlElement),
		];

		/// <summary>
		/// Final field, built like the other two Info fields. Because it comes after every other
		/// initializer, code in ObjectInfo that reads it sees the completed group list and id set
		/// rather than nulls.
		/// </summary>
		public static readonly ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC4X3_RC1, IfcVersion.IFC4X3_RC2), default, _groups);
	}
}
