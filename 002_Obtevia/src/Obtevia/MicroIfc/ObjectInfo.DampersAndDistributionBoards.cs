/*
 * Builds static lookup tables for one flow-controller object definition and three narrower ones.
 * Each table ties a definition to its entity property paths, its property-set groups with their
 * constraints, a set of descendant object ids and a version tag, and folds them into one Info
 * record. Within each nested class, the static initializers build the entity path list first, then
 * the group list that holds that path list as its first entry, then the descendant set, and
 * finally Info from those three. The three narrower tables repeat the flow controller's 37
 * property-set groups with the same constraints and add sets of their own. Their entity path lists
 * extend the flow controller's four paths by one path each. Only code inside ObjectInfo can reach
 * any Info field, because every nested class is private.
 */
namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Table for the broadest definition here. Its descendant set lists nine object ids,
		/// including the single ids found in the three tables below. Its version tag is built from
		/// three version values, where the other tables use two or one.
		/// </summary>
		private static class IfcFlowControllerInfo
		{
			/// <summary>
			/// Entity-level paths that start every table in this file: the three tables below begin
			/// with these same four values in the same order and append one path each. The array is
			/// created inline and wrapped in a ReadOnlyCollection, so no other reference to it
			/// exists and the list cannot change once the type initializer has run.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId[4]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)79),
				new FullPropertyPathId((EntityPropertyPathEnum)33),
				new FullPropertyPathId((EntityPropertyPathEnum)85),
				new FullPropertyPathId((EntityPropertyPathEnum)230)
			});

			/// <summary>
			/// This field must stay after _entityPaths, because C# runs static field initializers
			/// in textual order; moved above it, the first group would capture a null path list.
			/// The first group passes null as its constraint, while every later group pairs a
			/// PsetInfo path list with an ObjectDefConstraints member. The later groups are in
			/// alphabetical order of set name, which makes it easy to line this list up against the
			/// longer tables below, since they contain all 37 of these sets.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});

			/// <summary>
			/// The collection initializer calls HashSet.Add for each entry, and Add ignores an id
			/// the set already holds instead of throwing. So if ObjectId equality ever matched two
			/// of these entries, the set would silently hold fewer than nine. Three of these ids
			/// are each the only member of the air terminal box, damper and distribution board
			/// descendant sets.
			/// </summary>
			private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>
			{
				new ObjectId((IfcObjectDefinitionEnum)94),
				new ObjectId((IfcObjectDefinitionEnum)235),
				new ObjectId((IfcObjectDefinitionEnum)269),
				new ObjectId((IfcObjectDefinitionEnum)384),
				new ObjectId((IfcObjectDefinitionEnum)282),
				new ObjectId((IfcObjectDefinitionEnum)296),
				new ObjectId((IfcObjectDefinitionEnum)318),
				new ObjectId((IfcObjectDefinitionEnum)347),
				new ObjectId((IfcObjectDefinitionEnum)360)
			};

			/// <summary>
			/// Textual order guarantees that this initializer runs after the three fields above are
			/// set, so it never sees a null collection. The version tag is built from three version
			/// values, and the second tag argument stays at its default. This class passes its own
			/// collection instances to ObjectDefInfo and makes no copies of them itself.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Table for a narrower definition with a single descendant id, which is also one of the
		/// flow controller's nine. Its group list is the flow controller's 37 sets plus one
		/// type-specific set, giving 39 groups after the entity group.
		/// </summary>
		private static class IfcAirTerminalBoxInfo
		{
			/// <summary>
			/// The four shared entity paths in the shared order, followed by a fifth path value
			/// that only this table uses.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId[5]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)79),
				new FullPropertyPathId((EntityPropertyPathEnum)33),
				new FullPropertyPathId((EntityPropertyPathEnum)85),
				new FullPropertyPathId((EntityPropertyPathEnum)230),
				new FullPropertyPathId((EntityPropertyPathEnum)97)
			});

			/// <summary>
			/// Laid out like the flow controller's groups: entity paths first with a null
			/// constraint, then property sets in alphabetical order. The only addition is the air
			/// terminal box type set, which comes first by name and uses the same constraint member
			/// as the condition set.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAirTerminalBoxTypeCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});

			/// <summary>
			/// A single id that also appears in the flow controller's descendant set, so changing
			/// it here without changing it there leaves the two tables disagreeing.
			/// </summary>
			private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>
			{
				new ObjectId((IfcObjectDefinitionEnum)235)
			};

			/// <summary>
			/// The version tag is built from two version values, the second and third of the three
			/// the flow controller lists. The second tag argument again stays at its default.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Damper table: five entity paths, 44 property-set groups after the entity group, and one
		/// descendant id.
		/// </summary>
		private static class IfcDamperInfo
		{
			/// <summary>
			/// The first four entries are the shared prefix used by every table here; only the
			/// fifth value is specific to this table.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId[5]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)79),
				new FullPropertyPathId((EntityPropertyPathEnum)33),
				new FullPropertyPathId((EntityPropertyPathEnum)85),
				new FullPropertyPathId((EntityPropertyPathEnum)230),
				new FullPropertyPathId((EntityPropertyPathEnum)119)
			});

			/// <summary>
			/// Six damper sets join the 37 shared ones, each placed in alphabetical order. The
			/// occurrence and common type sets use the same constraint member as the condition set.
			/// The control, fire, fire-smoke and smoke damper type sets each get a constraint
			/// member that no other group in this file uses.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperOccurrence, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeControlDamper, ObjectDefConstraints.Xfa771b7c),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeFireDamper, ObjectDefConstraints.X03b62d3e),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeFireSmokeDamper, ObjectDefConstraints.X7452dacb),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeSmokeDamper, ObjectDefConstraints.X02273dd8),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});

			/// <summary>
			/// Only descendant id of this table, and also one of the nine ids in the flow
			/// controller's set.
			/// </summary>
			private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>
			{
				new ObjectId((IfcObjectDefinitionEnum)269)
			};

			/// <summary>
			/// Uses the same two-value version tag as the air terminal box table.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Distribution board table, the largest here: five entity paths, 45 property-set groups
		/// after the entity group, and one descendant id.
		/// </summary>
		private static class IfcDistributionBoardInfo
		{
			/// <summary>
			/// The shared four-path prefix, then a fifth path value that appears in no other table
			/// in this file.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId[5]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)79),
				new FullPropertyPathId((EntityPropertyPathEnum)33),
				new FullPropertyPathId((EntityPropertyPathEnum)85),
				new FullPropertyPathId((EntityPropertyPathEnum)230),
				new FullPropertyPathId((EntityPropertyPathEnum)340)
			});

			/// <summary>
			/// Seven sets join the 37 shared ones. The distribution board occurrence and common
			/// type sets use the same constraint member as the construction and maintenance sets.
			/// The dispatching board and distribution frame sets each have a member no other group
			/// uses, and the two electric distribution board sets share a member of their own. The
			/// electric distribution point set uses the member of the flow element common set. The
			/// alphabetical order ignores case, which is why the electrical device set comes before
			/// the electric distribution sets.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionBoardOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionBoardTypeCommon, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionBoardTypeDispatchingBoard, ObjectDefConstraints.Xef9837b6),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionBoardTypeDistributionFrame, ObjectDefConstraints.Xc438be60),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricDistributionBoardOccurrence, ObjectDefConstraints.Xef5ebae3),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricDistributionBoardTypeCommon, ObjectDefConstraints.Xef5ebae3),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricDistributionPointCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});

			/// <summary>
			/// Only descendant id of this table, and also present in the flow controller's nine-id
			/// set.
			/// </summary>
			private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>
			{
				new ObjectId((IfcObjectDefinitionEnum)384)
			};

			/// <summary>
			/// The version tag is built from one version value, the last of the three the flow
			/// controller lists, so this tag holds the fewest values of the four tables.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)3), default(IfcVersionTag), _groups);
		}
	}
}
