/*
 * Builds static metadata for five IFC type objects: beam, bearing, building element proxy, chimney
 * and column. Each lives in a private nested class whose public Info field bundles a set of object
 * ids, a version tag, a second tag left at its default, and an ordered list of property groups.
 * Every group list starts with the type's six entity property paths paired with null, then
 * continues with property-set path collections from PsetInfo, each paired with one
 * ObjectDefConstraints value. C# runs static field initializers in textual order, so in each class
 * _entityPaths must come before _groups and both before Info, or Info would capture nulls.
 */
using System.Collections.Generic;

namespace Obtevia.MicroIfc {
	public static partial class ObjectInfo {
		/// <summary>
		/// Beam type table with 31 property sets after the entity group. It differs from
		/// IfcColumnTypeInfo only in the common set and the reinforcement pitch set, which name the
		/// beam instead of the column; every constraint paired with a set is identical in both
		/// classes. Being a private nested class, its Info is reachable only from code inside
		/// ObjectInfo, including the other partial declarations.
		/// </summary>
		private static class IfcBeamTypeInfo
		{
			/// <summary>
			/// Six entity paths. The first five are the same in every class in this file; only the
			/// last, the type's own PredefinedType path, changes. The array is created inline and
			/// held only by the ReadOnlyCollection wrapper, so nothing else holds a reference
			/// through which the list could be edited.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				 = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>
				 (new FullPropertyPathId[] {
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectData_HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcDefinitionSelect_IfcTypeObject),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition_HasAssociations),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_PredefinedType),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcBeamType_PredefinedType)});
			/// <summary>
			/// Entry 0 is the entity path group and is the only entry given null instead of an
			/// ObjectDefConstraints value. The remaining entries are sorted alphabetically by set
			/// name, which lets this list be compared line by line with the other classes. For
			/// example, Risk is paired with X596486ad here and in every other class, while
			/// ReinforcementBarPitchOfBeam appears only in this class.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups
				 = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>
				 (new DeclarationTable.PropertyGroup[] {
					new DeclarationTable.PropertyGroup(_entityPaths, null),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsBeamCommon, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReinforcementBarPitchOfBeam, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
			/// <summary>
			/// Contains a single id, IfcBeamType itself, and is neither exposed nor modified after
			/// initialization except through the reference handed to Info.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
			 	new ObjectId(IfcObjectDefinitionEnum.IfcBeamType)
			};
			/// <summary>
			/// Combines _descendants, a version tag listing IFC2X2, IFC2X3 and IFC4, a default
			/// second tag, and the 32 groups above. It is the last initializer in the class, so
			/// both fields it reads hold values when it runs. Any exception thrown by an
			/// initializer here surfaces as a TypeInitializationException when Info is read, and
			/// the class stays unusable afterwards.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info
				 = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Bearing type table with the shortest list in this file: 25 property sets after the
		/// entity group, and none of the concrete, precast or reinforcement sets that the beam and
		/// column carry. BearingCommon is paired with X6e8050bf, whereas the beam, column and proxy
		/// common sets use X4eebe940.
		/// </summary>
		private static class IfcBearingTypeInfo
		{
			/// <summary>
			/// Same five shared entity paths as the other classes, ending with
			/// IfcBearingType_PredefinedType as the sixth.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				 = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>
				 (new FullPropertyPathId[] {
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectData_HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcDefinitionSelect_IfcTypeObject),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition_HasAssociations),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_PredefinedType),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcBearingType_PredefinedType)});
			/// <summary>
			/// 26 groups in all. Apart from BearingCommon, every set here also appears in the beam
			/// list, paired with the same constraint. A change to one of those shared pairings
			/// therefore has to be repeated here and in each other class that lists the set,
			/// because nothing in this file derives the constraints from a common source.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups
				 = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>
				 (new DeclarationTable.PropertyGroup[] {
					new DeclarationTable.PropertyGroup(_entityPaths, null),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsBearingCommon, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
			/// <summary>
			/// Contains only the IfcBearingType id.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
			 	new ObjectId(IfcObjectDefinitionEnum.IfcBearingType)
			};
			/// <summary>
			/// Like the chimney, the bearing's first version tag lists IFC4 alone, while the beam,
			/// proxy and column also list IFC2X2 and IFC2X3. It is declared after _descendants and
			/// _groups so that both are assigned before this constructor call reads them.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info
				 = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Building element proxy type table. It takes the beam's list, swaps the common set for
		/// BuildingElementProxyCommon, drops ReinforcementBarPitchOfBeam, and adds
		/// BuildingElementProxyProvisionForVoid. That set is the only one in this file paired with
		/// Xa4753c54.
		/// </summary>
		private static class IfcBuildingElementProxyTypeInfo
		{
			/// <summary>
			/// Shared entity paths, with IfcBuildingElementProxyType_PredefinedType as the sixth.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				 = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>
				 (new FullPropertyPathId[] {
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectData_HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcDefinitionSelect_IfcTypeObject),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition_HasAssociations),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_PredefinedType),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcBuildingElementProxyType_PredefinedType)});
			/// <summary>
			/// 32 groups: the null-constrained entity group, two proxy-specific sets, then the
			/// concrete, precast and general sets with the same constraints the beam uses. A new
			/// set goes in its alphabetical position with a constraint chosen by hand, since none
			/// of these values are computed from anything in this file.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups
				 = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>
				 (new DeclarationTable.PropertyGroup[] {
					new DeclarationTable.PropertyGroup(_entityPaths, null),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsBuildingElementProxyCommon, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsBuildingElementProxyProvisionForVoid, ObjectDefConstraints.Xa4753c54),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
			/// <summary>
			/// Contains only the IfcBuildingElementProxyType id.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
			 	new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementProxyType)
			};
			/// <summary>
			/// The version tag lists IFC2X2, IFC2X3 and IFC4, matching the beam and column. This
			/// initializer must stay below _groups and _descendants, because static initializers
			/// run top to bottom and an earlier position would pass nulls.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info
				 = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Chimney type table with 28 property sets after the entity group. It keeps
		/// ConcreteElementGeneral and both precast sets but has no concrete quantity, surface
		/// finish or reinforcement sets. It pairs ChimneyCommon, ConcreteElementGeneral and
		/// PrecastConcreteElementGeneral with Xb49a920b, whereas the beam and column use X4eebe940
		/// for the corresponding sets.
		/// </summary>
		private static class IfcChimneyTypeInfo
		{
			/// <summary>
			/// Shared entity paths ending with IfcChimneyType_PredefinedType.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				 = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>
				 (new FullPropertyPathId[] {
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectData_HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcDefinitionSelect_IfcTypeObject),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition_HasAssociations),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_PredefinedType),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcChimneyType_PredefinedType)});
			/// <summary>
			/// 29 groups. Besides the three sets paired with Xb49a920b, every shared set keeps the
			/// constraint the beam gives it; for example, PrecastConcreteElementFabrication stays
			/// on Xb49a920b and Warranty on X4eebe940. Copying a line from another class therefore
			/// needs its constraint checked against this class's pattern.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups
				 = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>
				 (new DeclarationTable.PropertyGroup[] {
					new DeclarationTable.PropertyGroup(_entityPaths, null),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsChimneyCommon, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
			/// <summary>
			/// Contains only the IfcChimneyType id.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
			 	new ObjectId(IfcObjectDefinitionEnum.IfcChimneyType)
			};
			/// <summary>
			/// The first tag lists IFC4 only, not IFC2X2 or IFC2X3, so the chimney's version set
			/// differs from the beam's and column's. Keep this field after the fields it reads.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info
				 = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Column type table, parallel to IfcBeamTypeInfo. It has the same 31 property sets and
		/// constraints, except that ColumnCommon and ReinforcementBarPitchOfColumn replace their
		/// beam counterparts, both still paired with X4eebe940.
		/// </summary>
		private static class IfcColumnTypeInfo
		{
			/// <summary>
			/// Shared entity paths ending with IfcColumnType_PredefinedType.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				 = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>
				 (new FullPropertyPathId[] {
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectData_HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcDefinitionSelect_IfcTypeObject),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition_HasAssociations),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject_PredefinedType),
					new FullPropertyPathId(EntityPropertyPathEnum.IfcColumnType_PredefinedType)});
			/// <summary>
			/// 32 groups. Entry 0 pairs the entity paths with null, and
			/// ReinforcementBarPitchOfColumn sits between QuantityTakeOff and Reliability, the same
			/// alphabetical position the beam's pitch set takes in its list.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups
				 = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>
				 (new DeclarationTable.PropertyGroup[] {
					new DeclarationTable.PropertyGroup(_entityPaths, null),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsColumnCommon, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReinforcementBarPitchOfColumn, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
			/// <summary>
			/// Contains only the IfcColumnType id.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
			 	new ObjectId(IfcObjectDefinitionEnum.IfcColumnType)
			};
			/// <summary>
			/// Tagged for IFC2X2, IFC2X3 and IFC4 with a default second tag, the same as the beam
			/// and proxy. It reads _descendants and _groups, so it stays last in the class.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info
				 = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4), default(IfcVersionTag), _groups);
		}
	}
}
