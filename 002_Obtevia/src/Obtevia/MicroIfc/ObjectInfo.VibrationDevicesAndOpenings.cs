/*
 * Builds fixed metadata records for a few entity kinds inside a partial static class. Each private
 * nested class feeds an ObjectDefInfo with four things: a set of object ids it covers, an
 * IfcVersionTag of schema versions, a third argument, and a list of property groups. Each property
 * group pairs a list of path ids with a value from ObjectDefConstraints. The first group holds the
 * entity's own inherited paths with a default constraint, and the rest reuse shared PsetInfo path
 * lists. All fields are static readonly and are set by static initializers, which run in textual
 * order within each nested class. The two feature-element classes pass null instead of property
 * groups.
 */
using System.Collections.Generic;

namespace Obtevia.MicroIfc
{
	/// <summary>
	/// Metadata for all non-abstract entities that occur or may occur inside an IfcProject.
	/// </summary>
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Covers only IfcTendonConduit, since its descendant set holds just that id. Info is
		/// public, but the enclosing class is private, so only code inside ObjectInfo can reach it.
		/// Its inherited path list has six entries, where most sibling classes have five. After the
		/// four shared leading paths (IsTypedBy, HasPropertySets, Types, IsDefinedBy) it ends with
		/// both HasProperties and ObjectTypeOf.
		/// </summary>
		private static class IfcTendonConduitInfo
		{
			// Inherited entity paths
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				= new([
					new FullPropertyPathId(EntityPropertyPathEnum.IsTypedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IsDefinedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.HasProperties),
					new FullPropertyPathId(EntityPropertyPathEnum.ObjectTypeOf),
					]);

			/// <summary>
			/// This initializer reads _entityPaths, so it must stay below that field. Static
			/// initializers run top to bottom, and moving this field above would hand a null list
			/// to the first PropertyGroup. Only the first group passes default as its constraint;
			/// every PsetInfo group after it names an ObjectDefConstraints member. The sets are in
			/// alphabetical order by name, so an added or missing set stands out when compared with
			/// the sibling classes.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
				new([
					new DeclarationTable.PropertyGroup(_entityPaths, default),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
					]);

			/// <summary>
			/// Holds only the entity's own id. Being a HashSet, membership tests depend on how
			/// ObjectId defines equality and hashing, and a second equal id would not add an entry.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new()
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcTendonConduit),
			};

			/// <summary>
			/// Declared last because its initializer reads both _descendants and _groups; placed
			/// earlier it would receive null for them. The version tag names only Ifc4x3. The third
			/// argument stays default, unlike IfcFeatureElementInfo and
			/// IfcFeatureElementSubtractionInfo, which fill it with a version tag.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc4x3),
				default,
				_groups);
		}

		/// <summary>
		/// Covers only IfcSign. After the four shared leading paths, its inherited paths end with
		/// ObjectType.
		/// </summary>
		private static class IfcSignInfo
		{
			// Inherited entity paths
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				= new([
					new FullPropertyPathId(EntityPropertyPathEnum.IsTypedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IsDefinedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
					]);

			/// <summary>
			/// Same property sets and constraints as the tendon conduit, plus three more:
			/// RailwaySignalAspect, RailwaySignalSighting and SignCommon, each paired with
			/// X6e8050bf. Each class builds its own group list, so editing this one leaves the
			/// others unchanged. The PsetInfo path lists are referenced, not rebuilt, so any change
			/// inside PsetInfo reaches every class that names them.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
				new([
					new DeclarationTable.PropertyGroup(_entityPaths, default),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRailwaySignalAspect, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRailwaySignalSighting, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsSignCommon, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
					]);

			/// <summary>
			/// Holds IfcSign alone, so this record describes a single entity kind.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new()
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcSign),
			};

			/// <summary>
			/// Reads the two fields above, so it must keep its place at the end. Only Ifc4x3 is
			/// tagged, and the third argument is left as default.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc4x3),
				default,
				_groups);
		}

		/// <summary>
		/// Covers only IfcVibrationDamper. After the four shared leading paths, its inherited path
		/// list ends with ApplicableValueRatio.
		/// </summary>
		private static class IfcVibrationDamperInfo
		{
			// Inherited entity paths
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				= new([
					new FullPropertyPathId(EntityPropertyPathEnum.IsTypedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IsDefinedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.ApplicableValueRatio),
					]);

			/// <summary>
			/// Lists exactly the same PsetInfo sets with the same constraint values as the tendon
			/// conduit. Only the first, inherited-path group differs, because it uses this class's
			/// own _entityPaths.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
				new([
					new DeclarationTable.PropertyGroup(_entityPaths, default),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
					]);

			/// <summary>
			/// Holds IfcVibrationDamper alone.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new()
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcVibrationDamper),
			};

			/// <summary>
			/// Must follow _descendants and _groups, which it reads. It is tagged for Ifc4x3 only,
			/// with a default third argument.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc4x3),
				default,
				_groups);
		}

		/// <summary>
		/// Covers only IfcVibrationIsolator. After the four shared leading paths, its inherited
		/// path list ends with Decomposes.
		/// </summary>
		private static class IfcVibrationIsolatorInfo
		{
			// Inherited entity paths
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				= new([
					new FullPropertyPathId(EntityPropertyPathEnum.IsTypedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IsDefinedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.Decomposes),
					]);

			/// <summary>
			/// Matches the damper's sets plus VibrationIsolatorTypeCommon with constraint
			/// Xb49a920b. That set sits between Uncertainty and Warranty to keep the alphabetical
			/// order.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
				new([
					new DeclarationTable.PropertyGroup(_entityPaths, default),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsVibrationIsolatorTypeCommon, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
					]);

			/// <summary>
			/// Holds IfcVibrationIsolator alone.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new()
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcVibrationIsolator),
			};

			/// <summary>
			/// Tagged with two versions, Ifc4 and Ifc4x3, where the three classes above name only
			/// Ifc4x3. The third argument stays default.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3),
				default,
				_groups);
		}

		/// <summary>
		/// Declares no inherited paths and no property groups of its own, so it has no _entityPaths
		/// or _groups fields.
		/// </summary>
		private static class IfcFeatureElementInfo
		{
			/// <summary>
			/// Holds three ids: FeatureElementAddition, IfcFeatureElementSubtraction and
			/// IfcOpeningElement. The set has no IfcFeatureElement id. IfcOpeningElement also
			/// appears in the subtraction class and the opening class, so one id can sit in several
			/// descendant sets. Any lookup from id to record must not assume the sets are disjoint.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new()
			{
				new ObjectId(IfcObjectDefinitionEnum.FeatureElementAddition),
				new ObjectId(IfcObjectDefinitionEnum.IfcFeatureElementSubtraction),
				new ObjectId(IfcObjectDefinitionEnum.IfcOpeningElement),
			};

			/// <summary>
			/// Passes null for the groups, not an empty list, so code that walks the groups of each
			/// ObjectDefInfo must allow for null here. Both the second and third arguments name the
			/// same three versions: Ifc2x3, Ifc4 and Ifc4x3.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
				new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
				null);
		}

		/// <summary>
		/// Like IfcFeatureElementInfo, it carries only descendant ids and version tags, with no
		/// paths or groups.
		/// </summary>
		private static class IfcFeatureElementSubtractionInfo
		{
			/// <summary>
			/// Contains its own id, IfcFeatureElementSubtraction, together with IfcOpeningElement.
			/// These are a subset of the three ids in IfcFeatureElementInfo's set.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new()
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcFeatureElementSubtraction),
				new ObjectId(IfcObjectDefinitionEnum.IfcOpeningElement),
			};

			/// <summary>
			/// Same shape as the IfcFeatureElementInfo record: null groups, and identical
			/// three-version tags in the second and third arguments.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
				new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
				null);
		}

		/// <summary>
		/// Covers only IfcOpeningElement. After the four shared leading paths, its inherited path
		/// list ends with HasOpenings.
		/// </summary>
		private static class IfcOpeningElementInfo
		{
			// Inherited entity paths
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths
				= new([
					new FullPropertyPathId(EntityPropertyPathEnum.IsTypedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.HasPropertySets),
					new FullPropertyPathId(EntityPropertyPathEnum.Types),
					new FullPropertyPathId(EntityPropertyPathEnum.IsDefinedBy),
					new FullPropertyPathId(EntityPropertyPathEnum.HasOpenings),
					]);

			/// <summary>
			/// Differs from the damper's list in two places. It leaves out ElementComponentCommon
			/// and adds OpeningElementCommon, paired with X4eebe940, the same value used here for
			/// the two Manufacturer sets and Warranty. Its inherited-path group still comes first
			/// with a default constraint.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
				new([
					new DeclarationTable.PropertyGroup(_entityPaths, default),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsOpeningElementCommon, ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
					]);

			/// <summary>
			/// Holds IfcOpeningElement alone, which is also listed in both feature-element
			/// descendant sets.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new()
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcOpeningElement),
			};

			/// <summary>
			/// Unlike the two feature-element records, it passes a real group list and a default
			/// third argument. It still names the same three versions (Ifc2x3, Ifc4 and Ifc4x3) in
			/// its version tag.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
				default,
				_groups);
		}
	}
}
