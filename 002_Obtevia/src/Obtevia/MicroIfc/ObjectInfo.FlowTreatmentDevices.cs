/*
 * Declares, as static data only, the property layout of four related object definitions inside the
 * partial ObjectInfo class. Each nested private static class builds its fields from top to bottom.
 * First comes a read-only list of entity property paths. Then a read-only list of property groups
 * that starts with those paths and pairs shared PsetInfo path lists with ObjectDefConstraints
 * values. Then a set of ObjectId values, and last a public Info object that combines the set, a
 * version tag and the groups. No methods run here: every value is built by static initialization,
 * and Info is the only member the rest of ObjectInfo can read.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
		/// <summary>
		/// The widest entry of the four. Its ObjectId set holds every id the other three classes
		/// list, and its version tag carries each IfcVersion value any of them uses. The other
		/// three classes repeat its four entity paths and its thirty-five Pset groups and only add
		/// to them. Each class builds its own arrays, though, so editing a shared entry here leaves
		/// the copies in the other classes unchanged.
		/// </summary>
		private static class IfcFlowTreatmentDeviceInfo
		{
			/// <summary>
			/// Four entity property paths, given as raw numbers cast to EntityPropertyPathEnum. The
			/// three classes below start with the same four values in the same order and append one
			/// more each. ReadOnlyCollection wraps a freshly built array that nothing else
			/// references, so the list can't change after initialization.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths
				= new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)85), new FullPropertyPathId((EntityPropertyPathEnum)230)});

			/// <summary>
			/// Thirty-six groups. The first wraps _entityPaths with a null constraint, the only
			/// group built that way. Every later group pairs a shared PsetInfo path list with one
			/// of five ObjectDefConstraints values. _entityPaths must stay declared above this
			/// field: C# runs static initializers in textual order, so moving it below would hand
			/// null to the first group.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups
				= new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {new DeclarationTable.PropertyGroup(IfcFlowTreatmentDeviceInfo._entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });

			/// <summary>
			/// Five ObjectId values, given as raw IfcObjectDefinitionEnum numbers. Three of them,
			/// 275, 389 and 293, are exactly the single ids held by the duct silencer, electric
			/// flow treatment device and filter classes below. The other two, 108 and 303, appear
			/// in no other set in this file. HashSet merges a repeated id silently, so listing one
			/// twice changes nothing.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants
				= new HashSet<ObjectId>(new ObjectId[] {new ObjectId((IfcObjectDefinitionEnum)108), new ObjectId((IfcObjectDefinitionEnum)275), new ObjectId((IfcObjectDefinitionEnum)389), new ObjectId((IfcObjectDefinitionEnum)293), new ObjectId((IfcObjectDefinitionEnum)303)});

			/// <summary>
			/// The arguments go in this order: the id set, a version tag with three IfcVersion
			/// values, a defaulted third argument, and the group list. All three fields it reads
			/// are declared above it. Because of the textual order of static initialization, any of
			/// them declared below would still be null at this point.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info
				= new DeclarationTable.ObjectDefInfo(IfcFlowTreatmentDeviceInfo._descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default, IfcFlowTreatmentDeviceInfo._groups);
		}

		/// <summary>
		/// Follows the same layout as the class above. It differs in three places: one extra entity
		/// path, one extra property group, and a narrower id set and version tag.
		/// </summary>
		private static class IfcDuctSilencerInfo
		{
			/// <summary>
			/// The shared four paths followed by 123, five in all. The extra value is placed after
			/// the shared four rather than among them.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths
				= new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)85), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)123)});

			/// <summary>
			/// Thirty-seven groups: the first class's thirty-six plus PathsDuctSilencerTypeCommon
			/// under the Xb49a920b constraint. The extra group sits between PathsDuctConnection and
			/// PathsElectricalDeviceCommon, keeping the name order the rest of the list follows.
			/// The first group points at this class's own five-path _entityPaths, not at the
			/// four-path list of the first class.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups
				= new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {new DeclarationTable.PropertyGroup(IfcDuctSilencerInfo._entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctSilencerTypeCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });

			/// <summary>
			/// A single id, 275, which also appears in the first class's set. That set is built
			/// separately, so adding or removing an id here does not change it.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants
				= new HashSet<ObjectId>(new ObjectId[] {new ObjectId((IfcObjectDefinitionEnum)275)});

			/// <summary>
			/// The version tag keeps two of the three IfcVersion values the first class uses, 2 and
			/// 3, and drops 1. Otherwise Info is built the same way, with the same defaulted third
			/// argument and the same requirement that the fields above be declared first.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info
				= new DeclarationTable.ObjectDefInfo(IfcDuctSilencerInfo._descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default, IfcDuctSilencerInfo._groups);
		}

		/// <summary>
		/// The third variant of the shared layout. It adds entity path 343 and one electronic
		/// filter group, and of the four classes it has the narrowest version tag.
		/// </summary>
		private static class IfcElectricFlowTreatmentDeviceInfo
		{
			/// <summary>
			/// The shared four paths with 343 appended as the fifth entry.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths
				= new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)85), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)343)});

			/// <summary>
			/// Thirty-seven groups. The extra PathsElectricFlowTreatmentDeviceTypeElectronicFilter
			/// group uses Xf41a863a, a constraint no other group in this file uses, and sits right
			/// after PathsElectricalDeviceCommon. The first group again wraps this class's own
			/// _entityPaths, so that field must stay declared above this one, as in the first
			/// class.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups
				= new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {new DeclarationTable.PropertyGroup(IfcElectricFlowTreatmentDeviceInfo._entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricFlowTreatmentDeviceTypeElectronicFilter, ObjectDefConstraints.Xf41a863a), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });

			/// <summary>
			/// A single id, 389, also present in the first class's set and nowhere else in this
			/// file.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants
				= new HashSet<ObjectId>(new ObjectId[] {new ObjectId((IfcObjectDefinitionEnum)389)});

			/// <summary>
			/// The tag holds only IfcVersion value 3. That is the one value all four version tags
			/// in this file share: the first has 1, 2 and 3, the duct silencer and filter have 2
			/// and 3, and this one has 3 alone.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info
				= new DeclarationTable.ObjectDefInfo(IfcElectricFlowTreatmentDeviceInfo._descendants, new IfcVersionTag((IfcVersion)3), default, IfcElectricFlowTreatmentDeviceInfo._groups);
		}

		/// <summary>
		/// The fourth variant, with the most property groups of the four. It adds entity path 134
		/// and four filter-type groups to the shared layout.
		/// </summary>
		private static class IfcFilterInfo
		{
			/// <summary>
			/// The shared four paths with 134 appended, five entries in all.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths
				= new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)85), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)134)});

			/// <summary>
			/// Forty groups: the thirty-six shared ones plus four filter groups inserted after
			/// PathsEnvironmentalImpactValues and before PathsFireRatingProperties. Three of the
			/// four use constraints found nowhere else in this file: Xba6ba402, X6eeee2a5 and
			/// X6f66edba. PathsFilterTypeCommon uses the widely shared Xb49a920b, as the duct
			/// silencer's type group does.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups
				= new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {new DeclarationTable.PropertyGroup(IfcFilterInfo._entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFilterTypeAirParticleFilter, ObjectDefConstraints.Xba6ba402), new DeclarationTable.PropertyGroup(PsetInfo.PathsFilterTypeCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFilterTypeCompressedAirFilter, ObjectDefConstraints.X6eeee2a5), new DeclarationTable.PropertyGroup(PsetInfo.PathsFilterTypeWaterFilter, ObjectDefConstraints.X6f66edba), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });

			/// <summary>
			/// A single id, 293, also listed in the first class's set.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants
				= new HashSet<ObjectId>(new ObjectId[] {new ObjectId((IfcObjectDefinitionEnum)293)});

			/// <summary>
			/// The same version tag as the duct silencer class, values 2 and 3. The defaulted third
			/// argument is passed here too, so no class in this file sets it.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info
				= new DeclarationTable.ObjectDefInfo(IfcFilterInfo._descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default, IfcFilterInfo._groups);
		}
	}
}
