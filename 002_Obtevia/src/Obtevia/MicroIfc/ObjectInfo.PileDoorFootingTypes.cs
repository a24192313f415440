/*
 * Builds, for four object kinds, static declaration tables that describe which properties each
 * kind carries, for use elsewhere in the partial ObjectInfo class. Each private nested class
 * follows the same chain. It wraps a fixed list of entity property path ids, pairs that list and a
 * series of PsetInfo path collections with ObjectDefConstraints values as property groups, and
 * keeps a one-element set of object ids. These three pieces feed a single public ObjectDefInfo
 * named Info. Nothing is computed at run time beyond constructing these objects once per class,
 * and no state is shared between the four classes except the PsetInfo and ObjectDefConstraints
 * members they reference.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Being a private nested class of the partial ObjectInfo, this type and its public Info
		/// field are reachable only from code inside ObjectInfo, including its other partial files.
		/// Its static fields are set up once, before Info is first read.
		/// </summary>
		private static class IfcPileTypeInfo
		{
			/// <summary>
			/// Six entity property path ids, given as raw enum casts. The first five values are the
			/// same, in the same order, in all four classes here, and only the last one differs. A
			/// change to that shared head has to be repeated in each class. The array is wrapped in
			/// a ReadOnlyCollection, so code holding this list cannot add or remove entries through
			/// it.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new[]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)79),
				new FullPropertyPathId((EntityPropertyPathEnum)33),
				new FullPropertyPathId((EntityPropertyPathEnum)9),
				new FullPropertyPathId((EntityPropertyPathEnum)230),
				new FullPropertyPathId((EntityPropertyPathEnum)39),
				new FullPropertyPathId((EntityPropertyPathEnum)151)
			});

			/// <summary>
			/// The entity path list above goes first as its own group with a null constraint, which
			/// no other group in this file has. Every later group takes its paths from PsetInfo and
			/// its constraint from ObjectDefConstraints. These groups are listed in alphabetical
			/// order of the PsetInfo member name. This initializer reads _entityPaths, and static
			/// field initializers run in declaration order, so _entityPaths must stay declared
			/// above this field or the first group would receive null.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPileCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});

			/// <summary>
			/// The set holds exactly one object id, given as a raw enum cast. Unlike the two lists,
			/// it is a plain HashSet rather than a read-only wrapper.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new() { new ObjectId((IfcObjectDefinitionEnum)313) };

			/// <summary>
			/// Bundles the descendant set, a version tag covering IFC2x3 and IFC4, a default third
			/// argument and the group list into the exposed record. It is declared after
			/// _descendants and _groups, which it reads, so both are already built when it runs.
			/// Moving it above them would pass null for whichever field was not yet initialized.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4), default, _groups);
		}
		/// <summary>
		/// Same layout as the other three classes, but it has the longest entity path list and the
		/// most groups of the four.
		/// </summary>
		private static class IfcDoorTypeInfo
		{
			/// <summary>
			/// Nine entity path ids. The first five repeat the shared head used by every class in
			/// this file, and the remaining four (286, 268, 94, 328) appear in no other class here.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new[]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)79),
				new FullPropertyPathId((EntityPropertyPathEnum)33),
				new FullPropertyPathId((EntityPropertyPathEnum)9),
				new FullPropertyPathId((EntityPropertyPathEnum)230),
				new FullPropertyPathId((EntityPropertyPathEnum)39),
				new FullPropertyPathId((EntityPropertyPathEnum)286),
				new FullPropertyPathId((EntityPropertyPathEnum)268),
				new FullPropertyPathId((EntityPropertyPathEnum)94),
				new FullPropertyPathId((EntityPropertyPathEnum)328)
			});

			/// <summary>
			/// Besides the PsetInfo collections common to several classes, this list has the
			/// door-specific ones: common, lining, panel, turnstile and glazing. It also has
			/// permeable covering, process capacity and ticket processing. The turnstile and
			/// ticket-processing groups are the only ones in the file that use the X36c71831 and
			/// Xc7e32042 constraints. Unlike the pile and footing classes, this list has no
			/// concrete or precast groups. As elsewhere, this field depends on _entityPaths being
			/// initialized first.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorLiningProperties, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorPanelProperties, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorTypeTurnstile, ObjectDefConstraints.X36c71831),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorWindowGlazingType, ObjectDefConstraints.Xb49a920b),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPermeableCoveringProperties, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTicketProcessing, ObjectDefConstraints.Xc7e32042),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});

			/// <summary>
			/// The set has a single id, cast from a different raw value than in the other three
			/// classes.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new() { new ObjectId((IfcObjectDefinitionEnum)272) };

			/// <summary>
			/// Uses the same IFC2x3 and IFC4 version tag as the pile and footing classes. Like
			/// every Info field here, it must stay below the fields it reads.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4), default, _groups);
		}
		/// <summary>
		/// Same layout as the pile class. It shares the concrete and precast groups with it and
		/// adds footing-specific groups.
		/// </summary>
		private static class IfcFootingTypeInfo
		{
			/// <summary>
			/// Six entity path ids: the five-entry shared head followed by 138, the one entry that
			/// differs from the pile list.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new[]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)79),
				new FullPropertyPathId((EntityPropertyPathEnum)33),
				new FullPropertyPathId((EntityPropertyPathEnum)9),
				new FullPropertyPathId((EntityPropertyPathEnum)230),
				new FullPropertyPathId((EntityPropertyPathEnum)39),
				new FullPropertyPathId((EntityPropertyPathEnum)138)
			});

			/// <summary>
			/// Matches the pile list in its concrete-element and precast groups. It adds footing
			/// common, pad footing (the only user of the Xc5ec0e67 constraint), and two
			/// reinforcement-bar groups, all of which take Xb49a920b. It has no pile-specific
			/// group. The first entry again depends on _entityPaths already being initialized.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFootingCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFootingTypePadFooting, ObjectDefConstraints.Xc5ec0e67),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReinforcementBarCountOfIndependentFooting, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReinforcementBarPitchOfContinuousFooting, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});

			/// <summary>
			/// The set has a single id, cast from a raw enum value that no other class in this file
			/// uses.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new() { new ObjectId((IfcObjectDefinitionEnum)297) };

			/// <summary>
			/// Same constructor shape and version tag as the pile and door classes. Its group list
			/// differs from the pile list only in the footing-specific entries.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4), default, _groups);
		}
		/// <summary>
		/// Differs from the other three classes only in its entity path tail, its kerb-specific
		/// groups, its descendant id and a narrower version tag.
		/// </summary>
		private static class IfcKerbTypeInfo
		{
			/// <summary>
			/// Six entity path ids: the shared five-entry head followed by 347, the entry specific
			/// to this class.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new[]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)79),
				new FullPropertyPathId((EntityPropertyPathEnum)33),
				new FullPropertyPathId((EntityPropertyPathEnum)9),
				new FullPropertyPathId((EntityPropertyPathEnum)230),
				new FullPropertyPathId((EntityPropertyPathEnum)39),
				new FullPropertyPathId((EntityPropertyPathEnum)347)
			});

			/// <summary>
			/// Has no concrete or precast groups. It adds kerb-specific collections: common, stone,
			/// on-site cast, precast stone and radii. Each of these takes the X6e8050bf constraint.
			/// The shared maintenance, environmental and lifecycle groups keep the same constraints
			/// as in the other three classes. Declaring this list above _entityPaths would pass
			/// null in its first group.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsKerbCommon, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsKerbStone, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsOnSiteCastKerb, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastKerbStone, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRadiiKerbStone, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});

			/// <summary>
			/// The set has a single id, with a raw value distinct from the other three classes.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new() { new ObjectId((IfcObjectDefinitionEnum)402) };

			/// <summary>
			/// This is the only Info in the file whose version tag names IFC4 alone rather than
			/// IFC2x3 and IFC4. As with the others, it relies on _descendants and _groups being
			/// declared above it.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC4), default, _groups);
		}
	}
}
