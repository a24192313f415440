#pragma warning disable IDE1006 // Naming Styles
namespace Obtevia.MicroIfc;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using static DeclarationTable;
using static ObjectInfo;
using static PsetInfo;
public static partial class ObjectInfo {
	/// <summary>
	/// Table describing which property sets and attribute paths can apply to a building element
	/// proxy. Its Info is built from the fields above it, so those fields must keep their
	/// declaration order to be initialized before Info.
	/// </summary>
	private static class IfcBuildingElementProxyInfo {
		/// <summary>
		/// The four shared attribute paths come first, then one path of this kind's own. Here that
		/// last path is the proxy's predefined type path.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] {
			ID_PropertyPath_IfcRoot_Name, // 79
			ID_PropertyPath_IfcRoot_Description, // 33
			ID_PropertyPath_IfcObject_ObjectType, // 85
			ID_PropertyPath_IfcElement_Tag, // 230
			ID_PropertyPath_IfcBuildingElementProxy_PredefinedType, // 104
		});
		/// <summary>
		/// The first group is always the entity's own paths with a null constraint, so it is never
		/// filtered by an ObjectDefConstraints rule. Each later group pairs a set's paths with the
		/// rule deciding where that set applies. The trailing comments list the definition kinds
		/// each group can reach.
		/// </summary>
		private static readonly ReadOnlyCollection<PropertyGroup> _groups = new(new PropertyGroup[] {
			new (_entityPaths, null), // IfcObjectDefinition, IfcTypeObject
			new (PathsBuildingElementProxyCommon, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsBuildingElementProxyProvisionForVoid, ObjectDefConstraints.Xa4753c54), // IfcObjectDefinition
			new (PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsCondition, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsDrainageOutfall, ObjectDefConstraints.X8dd0e4c4), // IfcTypeObject
			new (PathsDraughting, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsElementShading, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsPackingInstructions, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsProductRequirements, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsProvisionForVoid, ObjectDefConstraints.X61f7f188), // IfcObjectDefinition
			new (PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsReliability, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsRisk, ObjectDefConstraints.X596486ad), // IfcObjectDefinition, IfcTypeObject
			new (PathsServiceLife, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsTolerance, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsUncertainty, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsWarranty, ObjectDefConstraints.X4eebe940), // IfcTypeObject
		});
		/// <summary>
		/// Holds only the kind itself, so this entry counts no other kind as a descendant.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new (){
			ID_EntityType_IfcBuildingElementProxy,
		};
		/// <summary>
		/// Lists IFC2X2, IFC2X3 and IFC4 as supporting this kind. The third argument is left at its
		/// default value.
		/// </summary>
		public static readonly ObjectDefInfo Info = new (_descendants, new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4), default, _groups);
	}
	/// <summary>
	/// Same layout as the proxy table, for chimneys. It differs in its own predefined type path,
	/// its common set, a narrower version range and several constraints.
	/// </summary>
	private static class IfcChimneyInfo {
		/// <summary>
		/// The last path is the chimney's predefined type, in place of the proxy's predefined type
		/// path.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] {
			ID_PropertyPath_IfcRoot_Name, // 79
			ID_PropertyPath_IfcRoot_Description, // 33
			ID_PropertyPath_IfcObject_ObjectType, // 85
			ID_PropertyPath_IfcElement_Tag, // 230
			ID_PropertyPath_IfcChimney_PredefinedType, // 276
		});
		/// <summary>
		/// Unlike the proxy and column tables, the concrete general and precast general sets here
		/// use the Xb49a920b rule instead of X4eebe940. This table also has no concrete quantity,
		/// surface finish or provision for void groups. Construction administration reaches only
		/// object definitions and type objects here, not spatial elements.
		/// </summary>
		private static readonly ReadOnlyCollection<PropertyGroup> _groups = new(new PropertyGroup[] {
			new (_entityPaths, null), // IfcObjectDefinition, IfcTypeObject
			new (PathsChimneyCommon, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsConcreteElementGeneral, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsCondition, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsDraughting, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsElementShading, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsPackingInstructions, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsPrecastConcreteElementGeneral, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsProductRequirements, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsReliability, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsRisk, ObjectDefConstraints.X596486ad), // IfcObjectDefinition, IfcTypeObject
			new (PathsServiceLife, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsTolerance, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsUncertainty, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsWarranty, ObjectDefConstraints.X4eebe940), // IfcTypeObject
		});
		private static readonly HashSet<ObjectId> _descendants = new (){
			ID_EntityType_IfcChimney,
		};
		/// <summary>
		/// Chimneys are tagged for IFC4 only, not IFC2X2 or IFC2X3.
		/// </summary>
		public static readonly ObjectDefInfo Info = new (_descendants, new IfcVersionTag(IfcVersion.IFC4), default, _groups);
	}
	/// <summary>
	/// Same layout as the proxy table, for columns. It adds a reinforcement bar pitch set and has
	/// no provision for void groups.
	/// </summary>
	private static class IfcColumnInfo {
		/// <summary>
		/// The last path is the column's predefined type.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] {
			ID_PropertyPath_IfcRoot_Name, // 79
			ID_PropertyPath_IfcRoot_Description, // 33
			ID_PropertyPath_IfcObject_ObjectType, // 85
			ID_PropertyPath_IfcElement_Tag, // 230
			ID_PropertyPath_IfcColumn_PredefinedType, // 110
		});
		/// <summary>
		/// Apart from the column common set and the reinforcement bar pitch group, this list
		/// matches the proxy table's groups and constraints. Adding or dropping a set here does not
		/// change the other tables.
		/// </summary>
		private static readonly ReadOnlyCollection<PropertyGroup> _groups = new(new PropertyGroup[] {
			new (_entityPaths, null), // IfcObjectDefinition, IfcTypeObject
			new (PathsColumnCommon, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsCondition, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsDraughting, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsElementShading, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsPackingInstructions, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsProductRequirements, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsReinforcementBarPitchOfColumn, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsReliability, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsRisk, ObjectDefConstraints.X596486ad), // IfcObjectDefinition, IfcTypeObject
			new (PathsServiceLife, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsTolerance, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsUncertainty, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsWarranty, ObjectDefConstraints.X4eebe940), // IfcTypeObject
		});
		private static readonly HashSet<ObjectId> _descendants = new (){
			ID_EntityType_IfcColumn,
		};
		/// <summary>
		/// Columns share the proxy's version range of IFC2X2 through IFC4.
		/// </summary>
		public static readonly ObjectDefInfo Info = new (_descendants, new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4), default, _groups);
	}
	/// <summary>
	/// Same layout, for courses. This kind is supported only in IFC4.
	/// </summary>
	private static class IfcCourseInfo {
		/// <summary>
		/// The last path is the course's predefined type.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] {
			ID_PropertyPath_IfcRoot_Name, // 79
			ID_PropertyPath_IfcRoot_Description, // 33
			ID_PropertyPath_IfcObject_ObjectType, // 85
			ID_PropertyPath_IfcElement_Tag, // 230
			ID_PropertyPath_IfcCourse_PredefinedType, // 339
		});
		/// <summary>
		/// The bounded course, course application conditions and course common sets all use the
		/// X6e8050bf rule, while the matching common sets in the other tables use X4eebe940 or
		/// Xb49a920b. There are no concrete or precast groups here.
		/// </summary>
		private static readonly ReadOnlyCollection<PropertyGroup> _groups = new(new PropertyGroup[] {
			new (_entityPaths, null), // IfcObjectDefinition, IfcTypeObject
			new (PathsBoundedCourseCommon, ObjectDefConstraints.X6e8050bf), // IfcTypeObject
			new (PathsCondition, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsCourseApplicationConditions, ObjectDefConstraints.X6e8050bf), // IfcTypeObject
			new (PathsCourseCommon, ObjectDefConstraints.X6e8050bf), // IfcTypeObject
			new (PathsDraughting, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsElementShading, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcSpatialElement, IfcTypeObject
			new (PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // IfcTypeObject
			new (PathsPackingInstructions, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsProductRequirements, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsReliability, ObjectDefConstraints.X3d587489), // IfcTypeObject
			new (PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsRisk, ObjectDefConstraints.X596486ad), // IfcObjectDefinition, IfcTypeObject
			new (PathsServiceLife, ObjectDefConstraints.Xb49a920b), // IfcTypeObject
			new (PathsTolerance, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsUncertainty, ObjectDefConstraints.X6e8050bf), // IfcObjectDefinition, IfcTypeObject
			new (PathsWarranty, ObjectDefConstraints.X4eebe940), // IfcTypeObject
		});
		private static readonly HashSet<ObjectId> _descendants = new (){
			ID_EntityType_IfcCourse,
		};
		/// <summary>
		/// IFC4 is the only version tag, so under an earlier version this table should not be
		/// offered.
		/// </summary>
		public static readonly ObjectDefInfo Info = new (_descendants, new IfcVersionTag(IfcVersion.IFC4), default, _groups);
	}
}
