/*
 * Builds static declaration data for four IFC entities: IfcSignal, IfcSpaceHeater,
 * IfcStackTerminal and IfcWasteTerminal. Each private nested class builds its data in the same
 * order: first a list of entity property paths, then a list of property groups that starts with
 * those paths, then a set of object ids, and finally a public Info object that combines them with
 * the IFC schema versions. The field order inside each class matters because static field
 * initializers run in the order they are written. Only Info is public, and because the nested
 * classes are private, only code inside ObjectInfo can reach it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc;

public static partial class ObjectInfo { 

	/// <summary>
	/// Holds the declaration data for IfcSignal. It has the same four-field layout as the other
	/// three classes.
	/// </summary>
	private static class IfcSignalInfo { 
		/// <summary>
		/// Holds five entity property paths. The first four are the same in all four classes, and
		/// the last is the PredefinedType path of this class's own entity. The array is created
		/// inline and only the ReadOnlyCollection wrapper keeps a reference to it, so nothing
		/// outside can change its contents.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] { 
			new(EntityPropertyPathEnum.IfcObjectDefinition_IsDefinedBy_2),
			new(EntityPropertyPathEnum.IfcRoot_Name_2),
			new(EntityPropertyPathEnum.IfcRoot_LongName_1),
			new(EntityPropertyPathEnum.IfcObjectDefinition_ComponentOfAssembly_2),
			new(EntityPropertyPathEnum.IfcSignal_PredefinedType_1)
		});
		/// <summary>
		/// This field must stay below _entityPaths, because static initializers run in textual
		/// order. If it were moved above, the first group would store a null path list. Each entry
		/// pairs a path list with a constraint, and the entity paths take null where every
		/// property-set group takes one. The entries follow the alphabetical order of the
		/// property-set names. The three RailwaySignal groups and SignalFrame appear only in this
		/// class.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] {
			new(_entityPaths, null),
			new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsRailwaySignalAspect, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRailwaySignalOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRailwaySignalSighting, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRailwaySignalType, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsSignalFrame, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
		});
		/// <summary>
		/// The set has a single entry, the class's own entity. HashSet makes membership checks
		/// constant-time and silently ignores a duplicate added here.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new() { 
			new ObjectId(IfcObjectDefinitionEnum.IfcSignal),
		};
		/// <summary>
		/// Info is declared last so that _descendants and _groups are already built when this
		/// initializer reads them. Its version argument names IFC4X3 alone, while the other three
		/// classes name both IFC4 and IFC4X3. The third argument is left at its default value.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC4X3), default, _groups);
	}
	/// <summary>
	/// Holds the declaration data for IfcSpaceHeater. Each property set that these four classes
	/// share is paired with the same constraint in all of them. Changing one shared pairing here
	/// leaves the classes out of step unless the others are changed too.
	/// </summary>
	private static class IfcSpaceHeaterInfo { 
		/// <summary>
		/// This list differs from the other classes only in its last entry, the IfcSpaceHeater
		/// PredefinedType path.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] { 
			new(EntityPropertyPathEnum.IfcObjectDefinition_IsDefinedBy_2),
			new(EntityPropertyPathEnum.IfcRoot_Name_2),
			new(EntityPropertyPathEnum.IfcRoot_LongName_1),
			new(EntityPropertyPathEnum.IfcObjectDefinition_ComponentOfAssembly_2),
			new(EntityPropertyPathEnum.IfcSpaceHeater_PredefinedType_1)
		});
		/// <summary>
		/// Compared with IfcSignalInfo, this list drops the RailwaySignal and SignalFrame groups
		/// and adds three SpaceHeaterType groups, for 40 entries in all. The common set takes the
		/// same constraint as Condition and ServiceLife, while Convector and Radiator each take a
		/// constraint that no other group here uses. Like every _groups field, it must stay below
		/// _entityPaths.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] {
			new(_entityPaths, null),
			new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsSpaceHeaterTypeCommon, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsSpaceHeaterTypeConvector, ObjectDefConstraints.X46fc6857),
			new(PsetInfo.PathsSpaceHeaterTypeRadiator, ObjectDefConstraints.Xe723a3ea),
			new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
		});
		/// <summary>
		/// Like every _descendants set here, it holds only the class's own entity id.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new() { 
			new ObjectId(IfcObjectDefinitionEnum.IfcSpaceHeater),
		};
		/// <summary>
		/// Lists both IFC4 and IFC4X3, unlike IfcSignalInfo, and otherwise builds Info the same way
		/// from the fields above.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC4, IfcVersion.IFC4X3), default, _groups);
	}
	/// <summary>
	/// Holds the declaration data for IfcStackTerminal, built in the same field order and with the
	/// same shared property-set groups.
	/// </summary>
	private static class IfcStackTerminalInfo { 
		/// <summary>
		/// Only the final PredefinedType path differs from the lists in the other classes.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] { 
			new(EntityPropertyPathEnum.IfcObjectDefinition_IsDefinedBy_2),
			new(EntityPropertyPathEnum.IfcRoot_Name_2),
			new(EntityPropertyPathEnum.IfcRoot_LongName_1),
			new(EntityPropertyPathEnum.IfcObjectDefinition_ComponentOfAssembly_2),
			new(EntityPropertyPathEnum.IfcStackTerminal_PredefinedType_1)
		});
		/// <summary>
		/// Adds a single StackTerminalTypeCommon group to the shared groups, for 38 entries
		/// counting the entity paths. It reuses the Condition and ServiceLife constraint rather
		/// than taking one of its own. The group sits between ServiceLife and Tolerance, which
		/// keeps the alphabetical order.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] {
			new(_entityPaths, null),
			new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsStackTerminalTypeCommon, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
		});
		/// <summary>
		/// Holds one entry, IfcStackTerminal.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new() { 
			new ObjectId(IfcObjectDefinitionEnum.IfcStackTerminal),
		};
		/// <summary>
		/// Declared after _descendants and _groups so that both are non-null when it runs.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC4, IfcVersion.IFC4X3), default, _groups);
	}
	/// <summary>
	/// Holds the declaration data for IfcWasteTerminal, which has the largest group list of the
	/// four classes.
	/// </summary>
	private static class IfcWasteTerminalInfo { 
		/// <summary>
		/// Ends with the IfcWasteTerminal PredefinedType path. The preceding four paths are the
		/// same as in the other classes.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] { 
			new(EntityPropertyPathEnum.IfcObjectDefinition_IsDefinedBy_2),
			new(EntityPropertyPathEnum.IfcRoot_Name_2),
			new(EntityPropertyPathEnum.IfcRoot_LongName_1),
			new(EntityPropertyPathEnum.IfcObjectDefinition_ComponentOfAssembly_2),
			new(EntityPropertyPathEnum.IfcWasteTerminal_PredefinedType_1)
		});
		/// <summary>
		/// Has 45 entries. After the shared groups come WasteTerminalTypeCommon, which reuses the
		/// Condition constraint, and seven type-specific groups. Each of those seven is paired with
		/// a constraint that no other group in these four classes uses. They follow Warranty
		/// because they sort after it alphabetically.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] {
			new(_entityPaths, null),
			new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsWasteTerminalTypeCommon, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsWasteTerminalTypeFloorTrap, ObjectDefConstraints.X3cde2e4c),
			new(PsetInfo.PathsWasteTerminalTypeFloorWaste, ObjectDefConstraints.X312baa04),
			new(PsetInfo.PathsWasteTerminalTypeGullySump, ObjectDefConstraints.Xe141989d),
			new(PsetInfo.PathsWasteTerminalTypeGullyTrap, ObjectDefConstraints.X6ee612de),
			new(PsetInfo.PathsWasteTerminalTypeRoofDrain, ObjectDefConstraints.Xc2b31931),
			new(PsetInfo.PathsWasteTerminalTypeWasteDisposalUnit, ObjectDefConstraints.X50814f69),
			new(PsetInfo.PathsWasteTerminalTypeWasteTrap, ObjectDefConstraints.Xf72f5a45),
		});
		/// <summary>
		/// Holds one entry, IfcWasteTerminal.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new() { 
			new ObjectId(IfcObjectDefinitionEnum.IfcWasteTerminal),
		};
		/// <summary>
		/// Lists IFC4 and IFC4X3, like the heater and stack terminal classes. It must remain the
		/// last field so that every value it reads is already initialized.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC4, IfcVersion.IFC4X3), default, _groups);
	}
}
