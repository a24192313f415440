/*
 * Builds fixed declaration data for four IFC object definitions: the electric generator, the
 * electric motor, the engine and the evaporative cooler. Each gets its own private nested class
 * inside the partial ObjectInfo class. Each nested class builds three things in order: a list of
 * entity property paths, a list of property groups, and a one-element object id set. It then
 * passes them, with a version tag built from IFC4 and IFC4x3, into one public Info field. The four
 * classes differ only in their type-specific path, their type-common property set and their object
 * id; the other 38 groups and their constraints are identical.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Holds the declaration for the electric generator. Its fields are static initializers, so
		/// they run once, in textual order, before Info is first read. _entityPaths must stay above
		/// _groups, and both _groups and _descendants must stay above Info. If a field were moved
		/// below the one that reads it, the reader would see null instead of the collection.
		/// </summary>
		private static class @IfcElectricGeneratorInfo
		{
			/// <summary>
			/// Lists the five relationship paths the generator's own group follows. The first three
			/// are P1 paths shared by all four classes. The fourth is the P2 path into property set
			/// definitions, also shared. The last, IfcElectricGeneratorType_HasPropertySets, is the
			/// only entry specific to this class. The ReadOnlyCollection wraps an array that no
			/// other code holds, so the path list cannot change after construction.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{new FullPropertyPathId(EntityPropertyPathEnum.@P1_IsDefinedBy) , new FullPropertyPathId(EntityPropertyPathEnum.@P1_DefinesOccurrence)
			, new FullPropertyPathId(EntityPropertyPathEnum.@P1_HasPropertySets), new FullPropertyPathId(EntityPropertyPathEnum.@P2_IfcPropertySetDefinition_HasProperties), new FullPropertyPathId(EntityPropertyPathEnum.@P2_IfcElectricGeneratorType_HasPropertySets)});
			/// <summary>
			/// Builds 40 groups. The first pairs _entityPaths with a null constraint and is the
			/// only group without one. The other 39 each pair a PsetInfo path collection with an
			/// ObjectDefConstraints value. They are listed alphabetically by set name, so
			/// ElectricGeneratorTypeCommon sits between ElectricalDeviceCommon and
			/// ElementKinematics. A new set should go at its alphabetical place. Note the
			/// constraint for the new set: for example, the type-common set uses Xb49a920b, like
			/// Condition, EnvironmentalImpactIndicators, EnvironmentalImpactValues and ServiceLife.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{new DeclarationTable.PropertyGroup(_entityPaths, null)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricGeneratorTypeCommon, ObjectDefConstraints.Xb49a920b)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
			/// <summary>
			/// Contains only the generator's own object id. No subtype ids are added, so only
			/// IfcElectricGenerator is recorded here.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{new ObjectId(IfcObjectDefinitionEnum.IfcElectricGenerator)};
			/// <summary>
			/// Combines the descendant set, a version tag built from IFC4 and IFC4x3, a default
			/// second version tag and the group list into the single value that code elsewhere in
			/// ObjectInfo reads. The class is private, so this public field is reachable only from
			/// inside ObjectInfo.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo @Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.@IFC4, IfcVersion.@IFC4x3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Holds the declaration for the electric motor. It follows the same layout and
		/// initialization order as the generator class. Only the type path, the type-common set and
		/// the object id differ.
		/// </summary>
		private static class @IfcElectricMotorInfo
		{
			/// <summary>
			/// Five paths again. The three P1 paths and the property set definition path repeat
			/// those of the other classes. The final entry, IfcElectricMotorType_HasPropertySets,
			/// ties this group to the motor type.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{new FullPropertyPathId(EntityPropertyPathEnum.@P1_IsDefinedBy) , new FullPropertyPathId(EntityPropertyPathEnum.@P1_DefinesOccurrence)
			, new FullPropertyPathId(EntityPropertyPathEnum.@P1_HasPropertySets), new FullPropertyPathId(EntityPropertyPathEnum.@P2_IfcPropertySetDefinition_HasProperties), new FullPropertyPathId(EntityPropertyPathEnum.@P2_IfcElectricMotorType_HasPropertySets)});
			/// <summary>
			/// Holds the same 40 groups as the generator, in the same alphabetical order and with
			/// the same constraint per set. The only difference is that ElectricMotorTypeCommon
			/// replaces the generator's type-common set at the same position and keeps constraint
			/// Xb49a920b. An edit to a shared set here may need repeating in the three sibling
			/// classes to keep them aligned.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{new DeclarationTable.PropertyGroup(_entityPaths, null)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricMotorTypeCommon, ObjectDefConstraints.Xb49a920b)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
			/// <summary>
			/// Holds only IfcElectricMotor, so no subtype ids are recorded for the motor.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{new ObjectId(IfcObjectDefinitionEnum.IfcElectricMotor)};
			/// <summary>
			/// Uses the same version tag arguments as the other three classes: IFC4 and IFC4x3 for
			/// the first tag, and default for the second. Only the descendant set and the group
			/// list tie this Info to the motor.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo @Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.@IFC4, IfcVersion.@IFC4x3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Holds the declaration for the engine, built the same way as the two electric classes.
		/// Its static fields depend on the same top-to-bottom declaration order.
		/// </summary>
		private static class @IfcEngineInfo
		{
			/// <summary>
			/// The engine's path list differs from the others only in its last entry,
			/// IfcEngineType_HasPropertySets. The four shared paths come first in the same order.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{new FullPropertyPathId(EntityPropertyPathEnum.@P1_IsDefinedBy) , new FullPropertyPathId(EntityPropertyPathEnum.@P1_DefinesOccurrence)
			, new FullPropertyPathId(EntityPropertyPathEnum.@P1_HasPropertySets), new FullPropertyPathId(EntityPropertyPathEnum.@P2_IfcPropertySetDefinition_HasProperties), new FullPropertyPathId(EntityPropertyPathEnum.@P2_IfcEngineType_HasPropertySets)});
			/// <summary>
			/// Holds 40 groups: the unconstrained entity-path group, then 39 constrained set
			/// groups. Because the list is alphabetical, EngineTypeCommon falls after
			/// EnergyRequirements and before EnvironmentalCondition. It is not next to
			/// ElectricalDeviceCommon as in the electric classes, so its position in the array
			/// differs even though the group count is the same. Its constraint is Xb49a920b,
			/// matching the type-common sets of the sibling classes.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{new DeclarationTable.PropertyGroup(_entityPaths, null)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEngineTypeCommon, ObjectDefConstraints.Xb49a920b)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
			/// <summary>
			/// Records only IfcEngine. As in the other classes, no further ids are added.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{new ObjectId(IfcObjectDefinitionEnum.IfcEngine)};
			/// <summary>
			/// Takes the same version range and default second tag as its siblings. A change to the
			/// supported range would need making in all four Info fields to keep them consistent.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo @Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.@IFC4, IfcVersion.@IFC4x3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Holds the declaration for the evaporative cooler, the last of the four. It follows the
		/// same static field order and the same shape of group list.
		/// </summary>
		private static class @IfcEvaporativeCoolerInfo
		{
			/// <summary>
			/// The cooler's five paths end with IfcEvaporativeCoolerType_HasPropertySets. The first
			/// four match every other class in this document.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{new FullPropertyPathId(EntityPropertyPathEnum.@P1_IsDefinedBy) , new FullPropertyPathId(EntityPropertyPathEnum.@P1_DefinesOccurrence)
			, new FullPropertyPathId(EntityPropertyPathEnum.@P1_HasPropertySets), new FullPropertyPathId(EntityPropertyPathEnum.@P2_IfcPropertySetDefinition_HasProperties), new FullPropertyPathId(EntityPropertyPathEnum.@P2_IfcEvaporativeCoolerType_HasPropertySets)});
			/// <summary>
			/// Holds 40 groups with the same shared sets and constraints as the other classes.
			/// EvaporativeCoolerTypeCommon sorts after EnvironmentalImpactValues and before
			/// FireRatingProperties. It takes constraint Xb49a920b, the same as every type-common
			/// set in this document.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]{new DeclarationTable.PropertyGroup(_entityPaths, null)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsEvaporativeCoolerTypeCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b)
			, new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
			/// <summary>
			/// Contains just IfcEvaporativeCooler.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{new ObjectId(IfcObjectDefinitionEnum.IfcEvaporativeCooler)};
			/// <summary>
			/// Builds the cooler's single ObjectDefInfo from the same version tags as its siblings.
			/// After this runs, the field, the group list and the path list stay fixed for the life
			/// of the process.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo @Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.@IFC4, IfcVersion.@IFC4x3), default(IfcVersionTag), _groups);
		}

	}
}
