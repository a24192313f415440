// ReSharper disable ConvertToConstant.Local
// ReSharper disable once CheckNamespace
#nullable enable
#pragma warning disable 1591

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc {
	public static partial class ObjectInfo {
		/// <summary>
		/// Builds fixed schema tables for three IFC type entities, each kept in a private nested
		/// class of ObjectInfo whose only non-private member is an Info field of type
		/// DeclarationTable.ObjectDefInfo. Each class builds Info from the same three parts: a
		/// HashSet of descendant ObjectIds, an IfcVersionTag listing IfcVersion values plus a
		/// default second tag, and an ordered ReadOnlyCollection of property groups. In every class
		/// the first group wraps that class's own entity attribute paths with a null constraint,
		/// and every later group pairs a PsetInfo path list with an ObjectDefConstraints value. C#
		/// runs static field initializers in textual order, so each class declares its paths, then
		/// its groups, then its descendants, and Info last.
		/// </summary>
		private static class IfcProtectiveDeviceTrippingUnitTypeInfo {
			/// <summary>
			/// Six entity attribute paths made by casting raw EntityPropertyPathEnum numbers. The
			/// first five numbers, 79, 33, 9, 230 and 39, are the same in all three classes, in the
			/// same order, and only the sixth differs, here 303. An attribute meant for all three
			/// types therefore has to be added to all three lists. The array is wrapped in a
			/// ReadOnlyCollection, so code holding the collection cannot add, remove or replace
			/// entries through it.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
			 new FullPropertyPathId((EntityPropertyPathEnum)79),
			 new FullPropertyPathId((EntityPropertyPathEnum)33),
			 new FullPropertyPathId((EntityPropertyPathEnum)9),
			 new FullPropertyPathId((EntityPropertyPathEnum)230),
			 new FullPropertyPathId((EntityPropertyPathEnum)39),
			 new FullPropertyPathId((EntityPropertyPathEnum)303)
				});
			/// <summary>
			/// 48 groups: the entity paths first, then 47 property set groups in alphabetical order
			/// of their PsetInfo field names. This initializer reads _entityPaths, which is already
			/// set only because that field is declared above it. If it were declared below, the
			/// first group would receive null. The 36 sets shared by all three classes, such as
			/// Condition, Risk and Warranty, carry the same ObjectDefConstraints value in each
			/// class. Of the eleven protective device sets, ElectroMagnetic, Electronic,
			/// ResidualCurrent and Thermal each get a distinct value. The curve, adjustment and
			/// TypeCommon sets reuse the value given to Condition and ServiceLife.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingFunctionGCurve, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingFunctionICurve, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingFunctionLCurve, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingFunctionSCurve, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitCurrentAdjustment, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTimeAdjustment, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeElectroMagnetic, ObjectDefConstraints.X32958436),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeElectronic, ObjectDefConstraints.X210e4f2f),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeResidualCurrent, ObjectDefConstraints.X283846be),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingUnitTypeThermal, ObjectDefConstraints.X74e4a647),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});
			/// <summary>
			/// Holds one descendant id, made from the raw IfcObjectDefinitionEnum number 320. The
			/// collection initializer calls HashSet.Add, which returns false for a repeated id and
			/// does not throw. A duplicate added here would vanish from the set without any error.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
			 new ObjectId((IfcObjectDefinitionEnum) 320)
			};
			/// <summary>
			/// Built after every field it reads, so none of them is null when it runs. The first
			/// IfcVersionTag names IFC2x2 and IFC2x3, and the second tag is left at its default
			/// value. The groups collection is passed by reference, so ObjectDefInfo receives the
			/// groups in exactly the order listed above, with the entity group first.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2x2, IfcVersion.IFC2x3), default(IfcVersionTag), _groups);
		}
		/// <summary>
		/// Same layout as the tripping unit table, with four differences: the sixth entity path, a
		/// different descendant id, a version tag that adds IFC1x2, and a longer pset list that
		/// adds AxleCountingEquipment and 29 SensorType sets to the 36 shared ones.
		/// </summary>
		private static class IfcSensorTypeInfo {
			/// <summary>
			/// The first five path numbers match the sibling lists entry for entry. The sixth, 166,
			/// is the only path specific to this entity. Keep the shared five in the same order as
			/// in the other classes so that the three lists stay aligned.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
			 new FullPropertyPathId((EntityPropertyPathEnum)79),
			 new FullPropertyPathId((EntityPropertyPathEnum)33),
			 new FullPropertyPathId((EntityPropertyPathEnum)9),
			 new FullPropertyPathId((EntityPropertyPathEnum)230),
			 new FullPropertyPathId((EntityPropertyPathEnum)39),
			 new FullPropertyPathId((EntityPropertyPathEnum)166)
				});
			/// <summary>
			/// 67 groups, the longest table here: the entity paths, then 66 pset groups in
			/// alphabetical order. AxleCountingEquipment falls between AnalogOutput and
			/// BinaryInput, and the SensorType sets sit between Risk and ServiceLife. Every
			/// SensorType set except Common has an ObjectDefConstraints value that no other set in
			/// this list uses. AxleCountingEquipment also has a value of its own. SensorTypeCommon
			/// takes the value shared by Condition and ServiceLife, just as the TypeCommon sets do
			/// in the sibling classes. _entityPaths must stay declared above this field.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAxleCountingEquipment, ObjectDefConstraints.X15a9f1ee),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeCO2Sensor, ObjectDefConstraints.X37a3a025),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeConductanceSensor, ObjectDefConstraints.X8b65dc41),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeContactSensor, ObjectDefConstraints.Xebb4d6c9),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeEarthquakeSensor, ObjectDefConstraints.X79448755),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeFireSensor, ObjectDefConstraints.X176bdb1e),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeFlowSensor, ObjectDefConstraints.Xf8c1c27b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeForeignObjectDetectionSensor, ObjectDefConstraints.Xe2080dd8),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeFrostSensor, ObjectDefConstraints.X909b9641),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeGasSensor, ObjectDefConstraints.Xd307614f),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeHeatSensor, ObjectDefConstraints.Xa855762c),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeHumiditySensor, ObjectDefConstraints.X8125cb31),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeIdentifierSensor, ObjectDefConstraints.X24d9b428),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeIonConcentrationSensor, ObjectDefConstraints.Xca4d9213),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeLevelSensor, ObjectDefConstraints.Xf2917bb3),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeLightSensor, ObjectDefConstraints.X17d781c6),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeMoistureSensor, ObjectDefConstraints.X7ba0ba18),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeMovementSensor, ObjectDefConstraints.X1a9370a7),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypePHSensor, ObjectDefConstraints.X782500c0),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypePressureSensor, ObjectDefConstraints.X990302b2),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeRadiationSensor, ObjectDefConstraints.X95c9045f),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeRadioactivitySensor, ObjectDefConstraints.X036112c2),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeRainSensor, ObjectDefConstraints.X4dd279d9),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeSmokeSensor, ObjectDefConstraints.X12353ee7),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeSnowSensor, ObjectDefConstraints.X7efdeedc),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeSoundSensor, ObjectDefConstraints.X37e3ea3e),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeTemperatureSensor, ObjectDefConstraints.Xa7323bc5),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeTurnoutClosureSensor, ObjectDefConstraints.X7b705980),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSensorTypeWindSensor, ObjectDefConstraints.X3bdf1ff6),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});
			/// <summary>
			/// One descendant id, the raw number 168. It differs from the ids in the other two
			/// classes, so each table has a single-entry set of its own.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
			 new ObjectId((IfcObjectDefinitionEnum) 168)
			};
			/// <summary>
			/// The only table here whose first version tag lists three IfcVersion values: IFC1x2
			/// ahead of IFC2x2 and IFC2x3. The second tag is again the default. Because it is
			/// declared last, _descendants and _groups are both set when this initializer runs.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC1x2, IfcVersion.IFC2x2, IfcVersion.IFC2x3), default(IfcVersionTag), _groups);
		}
		/// <summary>
		/// Same layout again, for the unitary control element type. It has the five shared entity
		/// paths plus one specific path, the 36 pset groups common to all three classes, and five
		/// UnitaryControlElement sets, but no AxleCountingEquipment or protective device sets.
		/// </summary>
		private static class IfcUnitaryControlElementTypeInfo {
			/// <summary>
			/// The sixth number, 315, is the only entry that differs from the sibling lists. The
			/// other five repeat 79, 33, 9, 230 and 39 in the same order.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
			 new FullPropertyPathId((EntityPropertyPathEnum)79),
			 new FullPropertyPathId((EntityPropertyPathEnum)33),
			 new FullPropertyPathId((EntityPropertyPathEnum)9),
			 new FullPropertyPathId((EntityPropertyPathEnum)230),
			 new FullPropertyPathId((EntityPropertyPathEnum)39),
			 new FullPropertyPathId((EntityPropertyPathEnum)315)
				});
			/// <summary>
			/// 42 groups: the entity paths and 41 pset groups, the 36 shared sets plus five
			/// UnitaryControlElement sets. By alphabetical order the five fall between Uncertainty
			/// and Warranty, so Warranty stays last. BaseStationController, ControlPanel,
			/// IndicatorPanel and Thermostat each get a distinct ObjectDefConstraints value.
			/// TypeCommon reuses the value shared with Condition and ServiceLife. As in the other
			/// classes, this list reads _entityPaths and depends on that field being initialized
			/// first.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUnitaryControlElementBaseStationController, ObjectDefConstraints.Xed231e7f),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUnitaryControlElementTypeCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUnitaryControlElementTypeControlPanel, ObjectDefConstraints.Xdfeb9a87),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUnitaryControlElementTypeIndicatorPanel, ObjectDefConstraints.X28c855b9),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUnitaryControlElementTypeThermostat, ObjectDefConstraints.Xfe461469),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});
			/// <summary>
			/// One descendant id, the raw number 358, distinct from the 320 and 168 used by the
			/// other two classes.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
			 new ObjectId((IfcObjectDefinitionEnum) 358)
			};
			/// <summary>
			/// Uses the same version tag as the tripping unit table, IFC2x2 and IFC2x3, with a
			/// default second tag. It is declared last so that _descendants and _groups are already
			/// set when this initializer reads them.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2x2, IfcVersion.IFC2x3), default(IfcVersionTag), _groups);
		}
	}
}
