/*
 * Declares, inside the partial ObjectInfo class, static descriptor tables for five object
 * definitions: covering, curtain wall, deep foundation, caisson foundation and pile. Each nested
 * class builds its data in the same order: entity attribute paths, then property groups that pair
 * a PsetInfo path list with an ObjectDefConstraints value, then the set of object ids it covers,
 * and finally a public Info value that combines these with the IFC schema versions in which the
 * definition exists. There are no methods here, and all of the work happens in static field
 * initializers. C# runs those initializers in textual order, so each field may only use fields
 * declared above it. The nested classes are private, so only members of ObjectInfo can reach their
 * Info fields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{
	/// <summary>
	/// Descriptor for IfcCovering. Besides the element property sets shared with the other tables,
	/// it lists the four covering-specific sets (ceiling, common, flooring, type membrane) and
	/// Tiling, which no other table in this file has.
	/// </summary>
	private static class IfcCoveringInfo
	{
		/// <summary>
		/// Attributes read directly off the entity: the four shared by every table here, plus the
		/// covering predefined type. The ReadOnlyCollection wraps the array, so the list cannot be
		/// changed through this field.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
			new FullPropertyPathId[]
			{
				new(EntityPropertyPathEnum.Name),
				new(EntityPropertyPathEnum.Description),
				new(EntityPropertyPathEnum.ObjectType),
				new(EntityPropertyPathEnum.Tag),
				new(EntityPropertyPathEnum.IfcCoveringPredefinedType)
			});

		/// <summary>
		/// Every table in this file puts the entity group first, and that group alone takes no
		/// constraint argument. Each later group pairs a PsetInfo path list with an
		/// ObjectDefConstraints value that is defined elsewhere and only passed along here. Entries
		/// after the first run alphabetically by set name, for example CoveringTypeMembrane before
		/// Draughting. Keep that order when adding a set so the tables in this file stay comparable
		/// line by line. This field must stay below _entityPaths, because otherwise its first group
		/// would be built from a null collection.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(
			new DeclarationTable.PropertyGroup[]
			{
				new(_entityPaths),
				new(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsCoveringCeiling, ObjectDefConstraints.X012d344e),
				new(PsetInfo.PathsCoveringCommon, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsCoveringFlooring, ObjectDefConstraints.Xc0962645),
				new(PsetInfo.PathsCoveringTypeMembrane, ObjectDefConstraints.Xddbc1af4),
				new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsTiling, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			});

		/// <summary>
		/// Contains only IfcCovering itself, unlike IfcDeepFoundationInfo, whose set also names
		/// subtypes. The HashSet is mutable, but it is private, and nothing in this file adds to it
		/// after initialization.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new()
		{
			new(IfcObjectDefinitionEnum.IfcCovering),
		};

		/// <summary>
		/// Declared last because static initializers run top to bottom. If it were placed above
		/// _groups or _descendants, it would receive null for those arguments. Presence lists
		/// Ifc2x3, Ifc4 and Ifc4x3, and isAbstract is left at the default value of its type.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(
			descendants: _descendants,
			presence: new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
			isAbstract: default,
			propertyGroups: _groups);
	}

	/// <summary>
	/// Descriptor for IfcCurtainWall. It has the same layout as the covering table. The
	/// curtain-wall predefined type and CurtainWallCommon take the place of the covering-specific
	/// path and sets, and there is no Tiling entry.
	/// </summary>
	private static class IfcCurtainWallInfo
	{
		/// <summary>
		/// The four shared attributes plus IfcCurtainWallPredefinedType. In each table, only the
		/// entries after Tag differ.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
			new FullPropertyPathId[]
			{
				new(EntityPropertyPathEnum.Name),
				new(EntityPropertyPathEnum.Description),
				new(EntityPropertyPathEnum.ObjectType),
				new(EntityPropertyPathEnum.Tag),
				new(EntityPropertyPathEnum.IfcCurtainWallPredefinedType)
			});

		/// <summary>
		/// Apart from CurtainWallCommon (paired with X4eebe940) and the absence of the
		/// covering-specific and Tiling sets, every entry and constraint value matches the covering
		/// groups. Shared sets are repeated in each table rather than referenced from one place, so
		/// changing one table's entry does not carry over to the others.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(
			new DeclarationTable.PropertyGroup[]
			{
				new(_entityPaths),
				new(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsCurtainWallCommon, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			});

		/// <summary>
		/// Contains only IfcCurtainWall.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new()
		{
			new(IfcObjectDefinitionEnum.IfcCurtainWall),
		};

		/// <summary>
		/// Same three schema versions as the covering table.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(
			descendants: _descendants,
			presence: new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
			isAbstract: default,
			propertyGroups: _groups);
	}

	/// <summary>
	/// Descriptor for IfcDeepFoundation. It is the broadest table in this file: its descendant set
	/// also names caisson foundations and piles, and each of those has its own table below.
	/// </summary>
	private static class IfcDeepFoundationInfo
	{
		/// <summary>
		/// Only the four shared attributes. Unlike the other four tables, this one has no
		/// predefined-type path.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
			new FullPropertyPathId[]
			{
				new(EntityPropertyPathEnum.Name),
				new(EntityPropertyPathEnum.Description),
				new(EntityPropertyPathEnum.ObjectType),
				new(EntityPropertyPathEnum.Tag)
			});

		/// <summary>
		/// Compared with the covering list, this one has no ConcreteElement sets, no
		/// PrecastConcreteElementGeneral and no type-specific set. The remaining entries keep the
		/// same constraint values, for instance Risk with X596486ad and ServiceLife with Xb49a920b.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(
			new DeclarationTable.PropertyGroup[]
			{
				new(_entityPaths),
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			});

		/// <summary>
		/// Three ids: the type itself plus IfcCaissonFoundation and IfcPile. As a result, IfcPile
		/// appears in two descendant sets in this file, here and in IfcPileInfo, and
		/// IfcCaissonFoundation likewise appears here and in IfcCaissonFoundationInfo.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new()
		{
			new(IfcObjectDefinitionEnum.IfcDeepFoundation),
			new(IfcObjectDefinitionEnum.IfcCaissonFoundation),
			new(IfcObjectDefinitionEnum.IfcPile),
		};

		/// <summary>
		/// Presence is Ifc4x3 only. IfcPileInfo, which covers one of the ids listed above, declares
		/// Ifc2x3, Ifc4 and Ifc4x3.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(
			descendants: _descendants,
			presence: new IfcVersionTag(IfcVersion.Ifc4x3),
			isAbstract: default,
			propertyGroups: _groups);
	}

	/// <summary>
	/// Descriptor for IfcCaissonFoundation. Its group list matches IfcDeepFoundationInfo entry for
	/// entry. It differs only in the predefined-type path and in a descendant set that holds just
	/// itself.
	/// </summary>
	private static class IfcCaissonFoundationInfo
	{
		/// <summary>
		/// The four shared attributes plus IfcCaissonFoundationPredefinedType.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
			new FullPropertyPathId[]
			{
				new(EntityPropertyPathEnum.Name),
				new(EntityPropertyPathEnum.Description),
				new(EntityPropertyPathEnum.ObjectType),
				new(EntityPropertyPathEnum.Tag),
				new(EntityPropertyPathEnum.IfcCaissonFoundationPredefinedType)
			});

		/// <summary>
		/// Same sets and constraint values as the deep foundation groups, in the same order. An
		/// edit to either list leaves the other unchanged.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(
			new DeclarationTable.PropertyGroup[]
			{
				new(_entityPaths),
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			});

		/// <summary>
		/// Contains only IfcCaissonFoundation.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new()
		{
			new(IfcObjectDefinitionEnum.IfcCaissonFoundation),
		};

		/// <summary>
		/// Ifc4x3 only, the same single version as the deep foundation table.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(
			descendants: _descendants,
			presence: new IfcVersionTag(IfcVersion.Ifc4x3),
			isAbstract: default,
			propertyGroups: _groups);
	}

	/// <summary>
	/// Descriptor for IfcPile. It has two type-specific entity paths and adds PileCommon and
	/// PrecastConcreteElementFabrication to the element sets.
	/// </summary>
	private static class IfcPileInfo
	{
		/// <summary>
		/// Six paths: the four shared attributes, the predefined type and the construction type.
		/// This is the only table in this file with an entry after the predefined type.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
			new FullPropertyPathId[]
			{
				new(EntityPropertyPathEnum.Name),
				new(EntityPropertyPathEnum.Description),
				new(EntityPropertyPathEnum.ObjectType),
				new(EntityPropertyPathEnum.Tag),
				new(EntityPropertyPathEnum.IfcPilePredefinedType),
				new(EntityPropertyPathEnum.IfcPileConstructionType)
			});

		/// <summary>
		/// ConcreteElementGeneral and PrecastConcreteElementGeneral are paired with X4eebe940 here,
		/// whereas the covering and curtain wall tables give both X3d587489.
		/// ConcreteElementQuantityGeneral and the surface finish set keep X3d587489. PileCommon and
		/// PrecastConcreteElementFabrication take Xb49a920b, and they sit in alphabetical order
		/// between PackingInstructions and PrecastConcreteElementGeneral.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(
			new DeclarationTable.PropertyGroup[]
			{
				new(_entityPaths),
				new(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsPileCommon, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			});

		/// <summary>
		/// Contains only IfcPile. The deep foundation set above also lists this id.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants = new()
		{
			new(IfcObjectDefinitionEnum.IfcPile),
		};

		/// <summary>
		/// Declares Ifc2x3, Ifc4 and Ifc4x3, a wider range than the Ifc4x3-only deep foundation
		/// table.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(
			descendants: _descendants,
			presence: new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
			isAbstract: default,
			propertyGroups: _groups);
	}

}
