/*
 * Declares five nested private static classes, and each one builds a single
 * DeclarationTable.ObjectDefInfo from static read-only data and exposes it as Info. Each class
 * follows the same steps in the same order. It starts with seven entity property paths wrapped in
 * a read-only collection. Next comes a list of property groups: the first pairs those paths with a
 * null constraint, and the rest pair a PsetInfo path list with an ObjectDefConstraints member.
 * Then comes a one-element set of ObjectId. Last is Info, which combines the set, two version tags
 * and the group list. The five classes differ only in the last entity path, the single ObjectId
 * and a few extra groups.
 */
namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{
	/// <summary>
	/// Has the shortest group list of the five, 23 entries. It holds just the entity group and the
	/// 22 property-set groups that all five classes carry. The nested class is private, so its Info
	/// can be read only by code inside ObjectInfo, including the other parts of this partial class.
	/// </summary>
	private static class IfcBridgePartInfo
	{
		/// <summary>
		/// Static field initializers run in textual order, so this field must stay above _groups.
		/// If it were moved below, _groups would capture null as the path list of its first group.
		/// The first six paths are identical in all five classes, and only the last one, 335 here,
		/// belongs to this class alone. Nothing else holds a reference to the array, so the wrapped
		/// contents cannot change after initialization.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[7]
		{
			new FullPropertyPathId((EntityPropertyPathEnum)79),
			new FullPropertyPathId((EntityPropertyPathEnum)33),
			new FullPropertyPathId((EntityPropertyPathEnum)85),
			new FullPropertyPathId((EntityPropertyPathEnum)71),
			new FullPropertyPathId((EntityPropertyPathEnum)22),
			new FullPropertyPathId((EntityPropertyPathEnum)370),
			new FullPropertyPathId((EntityPropertyPathEnum)335)
		});

		/// <summary>
		/// The declared size of 23 must equal the number of initializers, or the compiler rejects
		/// the array, so adding or removing a group means changing the size as well. After the
		/// entity-path entry, which is the only one with a null constraint, the groups are sorted
		/// by PsetInfo name. That makes this list easy to line up against the four below it.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[23]
		{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489)
		});

		/// <summary>
		/// Holds a single ObjectId, 375, which is passed to ObjectDefInfo as its first argument. A
		/// HashSet keeps only one copy of any duplicate ObjectId added to the initializer. It must
		/// be declared above Info, because Info reads it during the same static initialization.
		/// </summary>
		private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId>(new ObjectId[1]
		{
			new ObjectId((IfcObjectDefinitionEnum)375)
		});

		/// <summary>
		/// Declared last because it reads _descendants and _groups, and static initialization fills
		/// fields in textual order. Placed any earlier, it would receive null for both arguments.
		/// The version arguments are a tag built from (IfcVersion)3 and a default IfcVersionTag,
		/// the same pair used in all five classes.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)3), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Carries 25 groups. It adds PathsRailwayLevelCrossing, paired with X4aaa960f, and
	/// PathsRoadDesignCriteriaCommon to the groups shared by all five classes.
	/// </summary>
	private static class IfcFacilityPartCommonInfo
	{
		/// <summary>
		/// Same first six paths as the sibling classes, with 344 as the last entry that sets this
		/// list apart. It has to stay above _groups for the same initialization-order reason as in
		/// IfcBridgePartInfo.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[7]
		{
			new FullPropertyPathId((EntityPropertyPathEnum)79),
			new FullPropertyPathId((EntityPropertyPathEnum)33),
			new FullPropertyPathId((EntityPropertyPathEnum)85),
			new FullPropertyPathId((EntityPropertyPathEnum)71),
			new FullPropertyPathId((EntityPropertyPathEnum)22),
			new FullPropertyPathId((EntityPropertyPathEnum)370),
			new FullPropertyPathId((EntityPropertyPathEnum)344)
		});

		/// <summary>
		/// The size of 25 counts the entity group, the 22 groups shared with IfcBridgePartInfo and
		/// the two extra ones. PathsRoadDesignCriteriaCommon is paired with X5f358b6e here, whereas
		/// IfcRoadPartInfo pairs the same path list with X075a7eae. The constraint therefore
		/// belongs to each pairing and cannot be assumed from the property set.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[25]
		{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRailwayLevelCrossing, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X4aaa960f),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRoadDesignCriteriaCommon, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X5f358b6e),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489)
		});

		/// <summary>
		/// One ObjectId, 393. Together with the last entity path, it is what distinguishes this
		/// definition from the other four.
		/// </summary>
		private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId>(new ObjectId[1]
		{
			new ObjectId((IfcObjectDefinitionEnum)393)
		});

		/// <summary>
		/// Built from the same two version tags as the other classes, so only the set and the group
		/// list passed in differ. It is declared last so that both have already been assigned when
		/// it runs.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)3), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Also carries 25 groups, adding PathsGateHeadCommon and PathsMarinePartChamberCommon. Each is
	/// paired with a constraint member, X33a113f3 or Xfb62d690, that no other group in these
	/// classes uses.
	/// </summary>
	private static class IfcMarinePartInfo
	{
		/// <summary>
		/// Ends with path 350, and the six paths before it match the siblings. A change to the
		/// shared part has to be repeated by hand in all five lists, because nothing here derives
		/// them from a common source.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[7]
		{
			new FullPropertyPathId((EntityPropertyPathEnum)79),
			new FullPropertyPathId((EntityPropertyPathEnum)33),
			new FullPropertyPathId((EntityPropertyPathEnum)85),
			new FullPropertyPathId((EntityPropertyPathEnum)71),
			new FullPropertyPathId((EntityPropertyPathEnum)22),
			new FullPropertyPathId((EntityPropertyPathEnum)370),
			new FullPropertyPathId((EntityPropertyPathEnum)350)
		});

		/// <summary>
		/// The two extra groups sit between PathsFireRatingProperties and PathsPackingInstructions,
		/// which keeps the name order used in every list. The size of 25 must be updated with any
		/// insertion or removal, or the array will not compile.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[25]
		{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsGateHeadCommon, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X33a113f3),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMarinePartChamberCommon, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.Xfb62d690),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489)
		});

		/// <summary>
		/// The one ObjectId, 408, handed to ObjectDefInfo. Adding a second id here would also mean
		/// checking that it differs from the ids used by the sibling classes, if they are meant to
		/// stay distinct.
		/// </summary>
		private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId>(new ObjectId[1]
		{
			new ObjectId((IfcObjectDefinitionEnum)408)
		});

		/// <summary>
		/// A static class with field initializers and no static constructor runs those initializers
		/// at or before the first access to one of its static fields. Reading Info therefore builds
		/// the other fields of this class first, in their declared order.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)3), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Carries 24 groups: the entity group, the 22 shared groups and
	/// PathsRailwayTrackStructurePart, paired with X70463fc5.
	/// </summary>
	private static class IfcRailwayPartInfo
	{
		/// <summary>
		/// The last path, 356, is what distinguishes this list, and the first six are the shared
		/// ones. Like the other lists, it must stay above _groups.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[7]
		{
			new FullPropertyPathId((EntityPropertyPathEnum)79),
			new FullPropertyPathId((EntityPropertyPathEnum)33),
			new FullPropertyPathId((EntityPropertyPathEnum)85),
			new FullPropertyPathId((EntityPropertyPathEnum)71),
			new FullPropertyPathId((EntityPropertyPathEnum)22),
			new FullPropertyPathId((EntityPropertyPathEnum)370),
			new FullPropertyPathId((EntityPropertyPathEnum)356)
		});

		/// <summary>
		/// PathsRailwayTrackStructurePart sorts by name between PathsPropertyAgreement and
		/// PathsReliability. Unlike IfcFacilityPartCommonInfo, this class has no
		/// PathsRailwayLevelCrossing group, so the two railway-related lists are not
		/// interchangeable. Any edit must keep the size of 24 in step with the entries.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[24]
		{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRailwayTrackStructurePart, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X70463fc5),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489)
		});

		/// <summary>
		/// Holds only ObjectId 421, the value passed as the set for this definition.
		/// </summary>
		private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId>(new ObjectId[1]
		{
			new ObjectId((IfcObjectDefinitionEnum)421)
		});

		/// <summary>
		/// Same version pair as its siblings. Its difference from them comes entirely from
		/// _descendants and _groups, which must both be initialized above this line.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)3), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Carries 24 groups: the entity group, the 22 shared groups and PathsRoadDesignCriteriaCommon
	/// with a constraint that no other class pairs with that list.
	/// </summary>
	private static class IfcRoadPartInfo
	{
		/// <summary>
		/// The last path is 360, and the other six match every sibling class. Keep this field above
		/// _groups so the first group does not see null.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[7]
		{
			new FullPropertyPathId((EntityPropertyPathEnum)79),
			new FullPropertyPathId((EntityPropertyPathEnum)33),
			new FullPropertyPathId((EntityPropertyPathEnum)85),
			new FullPropertyPathId((EntityPropertyPathEnum)71),
			new FullPropertyPathId((EntityPropertyPathEnum)22),
			new FullPropertyPathId((EntityPropertyPathEnum)370),
			new FullPropertyPathId((EntityPropertyPathEnum)360)
		});

		/// <summary>
		/// PathsRoadDesignCriteriaCommon is paired with X075a7eae here, not with the X5f358b6e used
		/// for the same list in IfcFacilityPartCommonInfo. A group copied between classes must take
		/// the constraint of the class it lands in. The group sits between PathsRisk and
		/// PathsSpaceAirHandlingDimensioning in name order.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[24]
		{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRoadDesignCriteriaCommon, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X075a7eae),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X9e5658a1),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, global::Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints.X3d587489)
		});

		/// <summary>
		/// Holds only ObjectId 425 for this definition.
		/// </summary>
		private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId>(new ObjectId[1]
		{
			new ObjectId((IfcObjectDefinitionEnum)425)
		});

		/// <summary>
		/// Declared last for the same reason as in the other classes. Its arguments are the
		/// one-element set, the (IfcVersion)3 tag, a default tag and the 24-entry group list, all
		/// fixed once static initialization of this class completes.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)3), default(IfcVersionTag), _groups);
	}
}
