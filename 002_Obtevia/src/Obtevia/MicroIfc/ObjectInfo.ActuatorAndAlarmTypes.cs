/*
 * Builds static declaration data for four IFC type definitions: actuator, alarm, controller and
 * flow instrument types. Each is a private nested static class with four fields: _entityPaths,
 * _groups, _descendants and Info. Each class lists entity attribute paths and wraps them as its
 * first property group. It then adds one group per property set, pairing a PsetInfo path list with
 * an ObjectDefConstraints member. Those groups, a one-element ObjectId set and two IfcVersionTag
 * values go into a DeclarationTable.ObjectDefInfo. C# runs static field initializers in textual
 * order, so each class's fields must keep the order they are written in.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
#pragma warning disable 0162

namespace Obtevia.MicroIfc {
	public static partial class ObjectInfo {

		/// <summary>
		/// Declaration data for IfcActuatorType. The class is private to ObjectInfo, so its public
		/// Info can only be read by ObjectInfo's own code, which as a partial class may sit in
		/// other files. With no static constructor, the runtime initializes these fields no later
		/// than the first read of Info, top to bottom.
		/// </summary>
		private static class IfcActuatorTypeInfo {

			/// <summary>
			/// Entity attribute paths for the type itself. The first five (Is, Description, Tag,
			/// PredefinedType, Name) open the list in the same order in all four classes, and the
			/// sixth is the one path specific to this type. The array is created inline and held
			/// only by this read-only wrapper, so the list cannot change after initialization. It
			/// must stay above _groups, which reads it; declared below, _groups would capture null
			/// instead.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId(EntityPropertyPathEnum.Is),
				new FullPropertyPathId(EntityPropertyPathEnum.Description),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
				new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType),
				new FullPropertyPathId(EntityPropertyPathEnum.Name),
				new FullPropertyPathId(EntityPropertyPathEnum.ActuatorType_96)
			});
			/// <summary>
			/// The entity group comes first and passes null for its constraints. Every property-set
			/// group instead names an ObjectDefConstraints member, and NoChecks is one of those
			/// members, so a null here is a different value from NoChecks. After the entity group,
			/// the sets run alphabetically by name, so the six ActuatorType sets lead and
			/// PointMachine sits between PipeConnectionFlanged and ProductRequirements. Constraints
			/// differ per set within the class: ActuatorTypeCommon uses
			/// NameAndTagAndPredefinedTypeOptional_DesOpt, while ActuatorTypeHydraulicActuator has
			/// its own HydraulicActuator rule. Every set shared by all four classes carries the
			/// same constraint in each, so changing a shared pairing here leaves the other three
			/// classes with the old one.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsActuatorTypeCommon, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsActuatorTypeElectricActuator, ObjectDefConstraints.NameAndPredefinedTypeUserDefined_DesOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsActuatorTypeHydraulicActuator, ObjectDefConstraints.HydraulicActuator),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsActuatorTypeLinearActuation, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsActuatorTypePneumaticActuator, ObjectDefConstraints.NamePredefinedTypeUserDefinedAndTag_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsActuatorTypeRotationalActuation, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPointMachine, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_PredefinedTypeDefaultPointMachine),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.PredefinedType_PredefinedTypeUserDefined_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt)
			});
			/// <summary>
			/// Holds only the IfcActuatorType id, not any other object definition. As a HashSet it
			/// would ignore a repeated id, so adding the same ObjectId twice leaves one entry.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
				new ObjectId(IfcObjectDefinitionEnum.IfcActuatorType)
			};
			/// <summary>
			/// The only non-private member and the value the rest of ObjectInfo reads. It uses
			/// _descendants and _groups, so it must remain the last field; placed earlier it would
			/// receive nulls. The first IfcVersionTag lists IFC2X3, IFC4 and IFC4X3, and the second
			/// is built with no arguments. All four classes pass this same pair of tags.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants,
				new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3),
				new IfcVersionTag(),
				_groups);
		}

		/// <summary>
		/// Declaration data for IfcAlarmType, built the same way as the actuator class. It has the
		/// shortest property-set list of the four: the sets every class shares plus
		/// AlarmTypeCommon.
		/// </summary>
		private static class IfcAlarmTypeInfo {

			/// <summary>
			/// The five shared entity paths in the usual order, followed by AlarmType_100 as the
			/// one path specific to alarm types. It is declared before _groups because _groups
			/// wraps it during initialization.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId(EntityPropertyPathEnum.Is),
				new FullPropertyPathId(EntityPropertyPathEnum.Description),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
				new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType),
				new FullPropertyPathId(EntityPropertyPathEnum.Name),
				new FullPropertyPathId(EntityPropertyPathEnum.AlarmType_100)
			});
			/// <summary>
			/// Starts with the entity group and its null constraints, then lists the sets
			/// alphabetically. The only alarm-specific set is AlarmTypeCommon, paired with
			/// NameAndPredefinedType_DESOpt_TagOpt rather than the
			/// NameAndTagAndPredefinedTypeOptional_DesOpt used for ActuatorTypeCommon. Because
			/// common sets of different types carry different rules, a constraint should not be
			/// copied from one type's common set to another's. Unlike the actuator list, this one
			/// has no PointMachine entry.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAlarmTypeCommon, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.PredefinedType_PredefinedTypeUserDefined_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt)
			});
			/// <summary>
			/// Contains the IfcAlarmType id and no other; it is built before Info, which takes it
			/// as its first argument.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
				new ObjectId(IfcObjectDefinitionEnum.IfcAlarmType)
			};
			/// <summary>
			/// Combines the alarm id set, the same two version tags as the other classes, and
			/// _groups into the value this class exposes. Its position after the fields it reads is
			/// required by textual initialization order.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants,
				new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3),
				new IfcVersionTag(),
				_groups);
		}

		/// <summary>
		/// Declaration data for IfcControllerType. It follows the same four-field layout, with six
		/// ControllerType sets and OnSiteTelecomControlUnit added to the shared sets.
		/// </summary>
		private static class IfcControllerTypeInfo {

			/// <summary>
			/// The shared five entity paths, then ControllerType_113 as the controller-specific
			/// path. Keeping the shared paths first and in the same order matches the other three
			/// classes.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId(EntityPropertyPathEnum.Is),
				new FullPropertyPathId(EntityPropertyPathEnum.Description),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
				new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType),
				new FullPropertyPathId(EntityPropertyPathEnum.Name),
				new FullPropertyPathId(EntityPropertyPathEnum.ControllerType_113)
			});
			/// <summary>
			/// After the entity group, the ControllerType sets fall between
			/// ConstructionAdministration and Draughting by alphabetical order. Five of them
			/// (Floating, MultiPosition, Programmable, Proportional, TwoPosition) each use a
			/// constraint named for that set. ControllerTypeCommon uses
			/// NameAndTagAndPredefinedTypeOptional_DesOpt, the same rule as ActuatorTypeCommon.
			/// OnSiteTelecomControlUnit is the one controller-only set paired with NoChecks, an
			/// explicit member rather than the null reserved for the entity group.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeCommon, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeFloating, ObjectDefConstraints.ControllerFloating),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeMultiPosition, ObjectDefConstraints.ControllerMultiPosition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeProgrammable, ObjectDefConstraints.ControllerProgrammable),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeProportional, ObjectDefConstraints.ControllerProportional),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsControllerTypeTwoPosition, ObjectDefConstraints.ControllerTwoPosition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsOnSiteTelecomControlUnit, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.PredefinedType_PredefinedTypeUserDefined_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt)
			});
			/// <summary>
			/// Holds the IfcControllerType id alone; Info receives this set as its first argument.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
				new ObjectId(IfcObjectDefinitionEnum.IfcControllerType)
			};
			/// <summary>
			/// The single exposed value for controller types. It takes the same supported-version
			/// tag (IFC2X3, IFC4, IFC4X3) and empty second tag as the other classes, and must stay
			/// below _descendants and _groups so both are built when it is constructed.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants,
				new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3),
				new IfcVersionTag(),
				_groups);
		}

		/// <summary>
		/// Declaration data for IfcFlowInstrumentType, laid out like the other three. Its
		/// type-specific sets are the flow-instrument sets plus the current and voltage instrument
		/// transformer sets.
		/// </summary>
		private static class IfcFlowInstrumentTypeInfo {

			/// <summary>
			/// The five shared entity paths, then FlowInstrumentType_136 as the path for this type.
			/// It is declared first because _groups reads it during initialization.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId(EntityPropertyPathEnum.Is),
				new FullPropertyPathId(EntityPropertyPathEnum.Description),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
				new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType),
				new FullPropertyPathId(EntityPropertyPathEnum.Name),
				new FullPropertyPathId(EntityPropertyPathEnum.FlowInstrumentType_136)
			});
			/// <summary>
			/// After the entity group, alphabetical order places CurrentInstrumentTransformer after
			/// ConstructionAdministration and VoltageInstrumentTransformer just before Warranty.
			/// The three FlowInstrumentType sets sit after FireRatingProperties.
			/// FlowInstrumentTypeCommon takes NameAndPredefinedType_DESOpt_TagOpt, like
			/// AlarmTypeCommon. PressureGauge, Thermometer and the two transformer sets each use a
			/// constraint named after the set. All remaining entries are the shared sets with the
			/// same constraints as in the other three classes.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAnalogOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBinaryOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCurrentInstrumentTransformer, ObjectDefConstraints.CurrentInstrumentTransformer),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowInstrumentTypeCommon, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowInstrumentTypePressureGauge, ObjectDefConstraints.PressureGauge),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowInstrumentTypeThermometer, ObjectDefConstraints.Thermometer),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateInput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMultiStateOutput, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.PredefinedType_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.PredefinedType_PredefinedTypeUserDefined_DES_TAG_OPT),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.NameAndPredefinedType_DESOpt_TagOpt),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.NoChecks),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsVoltageInstrumentTransformer, ObjectDefConstraints.VoltageInstrumentTransformer),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.NameAndTagAndPredefinedTypeOptional_DesOpt)
			});
			/// <summary>
			/// Contains only the IfcFlowInstrumentType id; it must be built before Info reads it.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
				new ObjectId(IfcObjectDefinitionEnum.IfcFlowInstrumentType)
			};
			/// <summary>
			/// The value this class exposes, built from the flow instrument id set, the same two
			/// version tags as the other classes, and _groups. As the last field, it is constructed
			/// only after everything it references has been initialized.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants,
				new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3),
				new IfcVersionTag(),
				_groups);
		}
	}
}
