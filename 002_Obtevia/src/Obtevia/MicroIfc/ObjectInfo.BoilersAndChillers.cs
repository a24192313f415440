/*
 * Builds static lookup tables for four object definitions, one private nested class each, that
 * pair a definition with property path groups. Each class makes a five-entry list of entity
 * property paths, wraps it as the first property group, then adds property-set path groups from
 * PsetInfo, each paired with a constraint from ObjectInfo.ObjectDefConstraints. It bundles those
 * groups with a one-element descendant set and a version tag into a public Info value. Static
 * field initializers run in declaration order, so each class declares its inputs before Info. The
 * classes are private, so only code inside ObjectInfo can reach Info.
 */
namespace Obtevia.MicroIfc;

public static partial class ObjectInfo {
	/// <summary>
	/// Table for the object definition whose descendant set holds IfcObjectDefinitionEnum value
	/// 236. Its layout is the one the other three classes follow: one entity-path group, one
	/// type-specific property-set group, then 38 shared groups. That gives 40 entries.
	/// </summary>
	private static class IfcAirToAirHeatRecoveryInfo {
		/// <summary>
		/// The first four path values (79, 33, 85, 230) are the same in all four classes. Only the
		/// fifth value differs: 99 here, against 103, 274 and 108 in the other classes. The array
		/// length of 5 must match the initializer count, or the code will not compile.
		/// ReadOnlyCollection wraps the array rather than copying it, and nothing else holds the
		/// array, so the list cannot change after start-up.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId[5]
		{
			new FullPropertyPathId((EntityPropertyPathEnum)79),
			new FullPropertyPathId((EntityPropertyPathEnum)33),
			new FullPropertyPathId((EntityPropertyPathEnum)85),
			new FullPropertyPathId((EntityPropertyPathEnum)230),
			new FullPropertyPathId((EntityPropertyPathEnum)99)
		});

		/// <summary>
		/// Entry 0 wraps _entityPaths and is the only group passed null instead of a constraint.
		/// This is why _entityPaths must be declared above this field: a static initializer that
		/// reads a later field sees null. Entry 1 is the type-specific group. Entries 2 to 39 are
		/// the shared groups, in alphabetical order by property-set name. The type-specific group
		/// uses Xb49a920b, and the shared groups use Xb49a920b four times, X6e8050bf 15 times,
		/// X3d587489 14 times, X4eebe940 four times and X596486ad once. Adding or removing a group
		/// means changing the declared length of 40 to match.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup[40]
		{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsAirToAirHeatRecoveryTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
		});

		/// <summary>
		/// A one-element set holding IfcObjectDefinitionEnum value 236. It is handed to the
		/// ObjectDefInfo constructor below. The set is private, and nothing in this class changes
		/// it after it is built.
		/// </summary>
		private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId> { new ObjectId((IfcObjectDefinitionEnum)236) };

		/// <summary>
		/// Combines the descendant set, a version tag built from IfcVersion values 2 and 3, a
		/// second tag left at its default value, and the group list. Because it is declared last,
		/// _descendants and _groups are already set when this initializer runs. Moving it above
		/// either field would pass null for that argument.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Table for the object definition whose descendant set holds value 240. It differs from the
	/// other three by carrying two type-specific property-set groups instead of one, which raises
	/// its group count to 41.
	/// </summary>
	private static class IfcBoilerInfo {
		/// <summary>
		/// Same first four entity paths as the other classes. The fifth value is 103. The declared
		/// length of 5 has to stay equal to the number of entries listed.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId[5]
		{
			new FullPropertyPathId((EntityPropertyPathEnum)79),
			new FullPropertyPathId((EntityPropertyPathEnum)33),
			new FullPropertyPathId((EntityPropertyPathEnum)85),
			new FullPropertyPathId((EntityPropertyPathEnum)230),
			new FullPropertyPathId((EntityPropertyPathEnum)103)
		});

		/// <summary>
		/// Entry 0 is the entity-path group with a null constraint. Entry 1 is
		/// PathsBoilerTypeCommon under Xb49a920b. Entry 2 is PathsBoilerTypeSteam under X7a8bece5,
		/// which is the only use of that constraint in these tables. The 38 shared groups follow,
		/// with the same constraints as in the other classes. Worked count: 1 entity group, plus 2
		/// type-specific groups, plus 38 shared groups, gives 41, which is the declared array
		/// length. The steam entry sits before PathsCondition, which keeps the alphabetical order
		/// by set name.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup[41]
		{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBoilerTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBoilerTypeSteam, ObjectInfo.ObjectDefConstraints.X7a8bece5),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
		});

		/// <summary>
		/// The descendant set for this definition contains only IfcObjectDefinitionEnum value 240.
		/// </summary>
		private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId> { new ObjectId((IfcObjectDefinitionEnum)240) };

		/// <summary>
		/// Built the same way as the other Info fields: version tag (2, 3), a default second tag,
		/// and this class's 41-entry group list. It depends on _groups and _descendants being
		/// initialized above it.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Table for the object definition with descendant value 243. Its layout matches the first
	/// class: 40 groups, a single type-specific group, and the same 38 shared groups.
	/// </summary>
	private static class IfcBurnerInfo {
		/// <summary>
		/// The fifth entity path, value 274, is the only entry that differs from the other classes'
		/// lists.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId[5]
		{
			new FullPropertyPathId((EntityPropertyPathEnum)79),
			new FullPropertyPathId((EntityPropertyPathEnum)33),
			new FullPropertyPathId((EntityPropertyPathEnum)85),
			new FullPropertyPathId((EntityPropertyPathEnum)230),
			new FullPropertyPathId((EntityPropertyPathEnum)274)
		});

		/// <summary>
		/// Entry 1 is PathsBurnerTypeCommon under Xb49a920b. The rest, from PathsCondition to
		/// PathsWarranty, repeats the shared 38 groups with identical constraints. A change to a
		/// shared group's constraint has to be made in all four classes, because each class builds
		/// its own array.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup[40]
		{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsBurnerTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
		});

		/// <summary>
		/// The descendant set for this definition contains only value 243.
		/// </summary>
		private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId> { new ObjectId((IfcObjectDefinitionEnum)243) };

		/// <summary>
		/// Uses the same version tag (2, 3) and default second tag as the other three classes. It
		/// relies on the fields above having been initialized first.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Table for the object definition with descendant value 250. Its layout is the same as the
	/// first and third classes: 40 groups with one type-specific group.
	/// </summary>
	private static class IfcChillerInfo {
		/// <summary>
		/// The fifth entity path is value 108. The first four entries match every other class.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId[5]
		{
			new FullPropertyPathId((EntityPropertyPathEnum)79),
			new FullPropertyPathId((EntityPropertyPathEnum)33),
			new FullPropertyPathId((EntityPropertyPathEnum)85),
			new FullPropertyPathId((EntityPropertyPathEnum)230),
			new FullPropertyPathId((EntityPropertyPathEnum)108)
		});

		/// <summary>
		/// Entry 1 is PathsChillerTypeCommon with Xb49a920b. The remaining 38 entries are the
		/// shared groups, in alphabetical order, so the declared length stays 40.
		/// </summary>
		private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup[40]
		{
			new DeclarationTable.PropertyGroup(_entityPaths, null),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsChillerTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
			new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
		});

		/// <summary>
		/// The descendant set for this definition contains only value 250.
		/// </summary>
		private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId> { new ObjectId((IfcObjectDefinitionEnum)250) };

		/// <summary>
		/// This is the last Info in the file, assembled from the three private fields declared
		/// above it in this class.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
	}
}
