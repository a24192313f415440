/*
 * Declares the property layout for four object definitions: cable carrier fitting, cable fitting,
 * duct fitting and junction box. Code inside ObjectInfo reaches each layout through the Info field
 * of its nested class. Every nested class builds the same shape of data: a read-only list of five
 * entity property paths, a read-only list of property groups, and a one-element set of ObjectId
 * values. The group list pairs the entity paths and many PsetInfo path collections with
 * ObjectInfo.ObjectDefConstraints members. These are handed, with two IfcVersionTag values, to a
 * DeclarationTable.ObjectDefInfo constructor. All fields are static readonly and assigned once
 * when their nested class initializes, and the four classes pass the same PsetInfo collections and
 * constraint members.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Builds the ObjectDefInfo for the object definition with id 245. Its fields depend on one
		/// another, and C# runs static field initializers in textual order. So the declaration
		/// order must stay as it is: _entityPaths before _groups, and _groups and _descendants
		/// before Info. Moving a dependent field above its source would capture null instead of the
		/// collection.
		/// </summary>
		private static class IfcCableCarrierFittingInfo
		{
			/// <summary>
			/// Five entity property paths. The first four (79, 33, 85, 230) are repeated verbatim
			/// in the other three classes of this file, and the last (105) belongs to this class
			/// only. The ReadOnlyCollection wrapper lets holders of this list read entries but not
			/// add, remove or replace them, and the underlying array is reachable only through the
			/// wrapper.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(
					new FullPropertyPathId[]
					{
							new FullPropertyPathId((EntityPropertyPathEnum)79),
							new FullPropertyPathId((EntityPropertyPathEnum)33),
							new FullPropertyPathId((EntityPropertyPathEnum)85),
							new FullPropertyPathId((EntityPropertyPathEnum)230),
							new FullPropertyPathId((EntityPropertyPathEnum)105)
					}
			);

			/// <summary>
			/// Property groups for this definition. The first pairs the entity paths with a null
			/// constraint, and every other group pairs a PsetInfo path collection with an
			/// ObjectInfo.ObjectDefConstraints member. After the entity group, the property sets
			/// run in alphabetical order of their names, so PathsCableCarrierFittingTypeCommon
			/// comes just ahead of PathsCondition. Unlike IfcCableFittingInfo, this list includes
			/// PathsFittingBend with X3ba78bd4 and has none of the cable-fitting sets such as
			/// PathsOpticalAdapter or PathsTelecomCableGeneral.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(
				new DeclarationTable.PropertyGroup[]
				{
					new DeclarationTable.PropertyGroup(_entityPaths, null),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCableCarrierFittingTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingBend, ObjectInfo.ObjectDefConstraints.X3ba78bd4),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingJunction, ObjectInfo.ObjectDefConstraints.Xfa4f63ef),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingTransition, ObjectInfo.ObjectDefConstraints.Xaac5bff5),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingDuctFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingPipeFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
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
				}
			);

			/// <summary>
			/// The set of object ids this Info applies to. It holds one entry, so a membership test
			/// on it matches id 245 and none of the other ids declared in this file. A HashSet
			/// makes such tests constant time on average.
			/// </summary>
			private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>(new ObjectId[]
			{
				new ObjectId((IfcObjectDefinitionEnum)245),			// IfcCableCarrierFitting
			});

			/// <summary>
			/// Assembled last because it reads _descendants and _groups. The version arguments are
			/// an IfcVersionTag built from IfcVersion values 2 and 3, followed by
			/// default(IfcVersionTag). They are identical in all four classes here, so changing one
			/// definition's versions means editing only its own Info line. Info is public, but as a
			/// member of a private nested class it can be reached only from code inside ObjectInfo.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Builds the ObjectDefInfo for the definition with id 247, in the same shape as
		/// IfcCableCarrierFittingInfo. Only the fifth entity path, the object id and the
		/// property-group list differ. The same top-to-bottom initialization rule applies to its
		/// four fields.
		/// </summary>
		private static class IfcCableFittingInfo
		{
			/// <summary>
			/// The same first four paths as the other classes. The fifth entry, 275, is where this
			/// list diverges from the cable carrier fitting's 105.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(
					new FullPropertyPathId[]
					{
							new FullPropertyPathId((EntityPropertyPathEnum)79),
							new FullPropertyPathId((EntityPropertyPathEnum)33),
							new FullPropertyPathId((EntityPropertyPathEnum)85),
							new FullPropertyPathId((EntityPropertyPathEnum)230),
							new FullPropertyPathId((EntityPropertyPathEnum)275)
					}
			);

			/// <summary>
			/// Groups for this definition, with the entity group first and a null constraint. Three
			/// sets follow it: PathsCableFittingTypeCommon, PathsCableFittingTypeExit and
			/// PathsCableFittingTypeFanout, paired with Xb49a920b, Xdd90b439 and X7c05dcb6. Exit
			/// and Fanout are the only groups in this file that use those last two members. The
			/// list also adds PathsOpticalAdapter and PathsTelecomCableGeneral, and it omits
			/// PathsFittingBend, which the carrier and duct fitting lists include.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(
				new DeclarationTable.PropertyGroup[]
				{
					new DeclarationTable.PropertyGroup(_entityPaths, null),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCableFittingTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCableFittingTypeExit, ObjectInfo.ObjectDefConstraints.Xdd90b439),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCableFittingTypeFanout, ObjectInfo.ObjectDefConstraints.X7c05dcb6),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingJunction, ObjectInfo.ObjectDefConstraints.Xfa4f63ef),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingTransition, ObjectInfo.ObjectDefConstraints.Xaac5bff5),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingDuctFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingPipeFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsOpticalAdapter, ObjectInfo.ObjectDefConstraints.Xaac5bff5),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTelecomCableGeneral, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)
				}
			);

			/// <summary>
			/// One-element set holding id 247, the only ObjectId this Info covers. Putting a second
			/// id here would make this layout apply to that definition as well.
			/// </summary>
			private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>(new ObjectId[]
			{
				new ObjectId((IfcObjectDefinitionEnum)247),			// IfcCableFitting
			});

			/// <summary>
			/// Built after _descendants and _groups, so both are already assigned when the
			/// constructor runs. The version tags match those of the other three definitions in
			/// this file.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Builds the ObjectDefInfo for the definition with id 273. Unlike the two cable classes,
		/// no type-specific set directly follows the entity group. Under the alphabetical ordering,
		/// its duct-specific sets fall after PathsDuctConnection. Field order matters here for the
		/// same initialization reason as in the other classes.
		/// </summary>
		private static class IfcDuctFittingInfo
		{
			/// <summary>
			/// Entity paths 79, 33, 85 and 230, shared with the other classes, followed by 121,
			/// which only this definition uses. The ReadOnlyCollection keeps the array's indexing,
			/// so the entries stay in the order written.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(
					new FullPropertyPathId[]
					{
							new FullPropertyPathId((EntityPropertyPathEnum)79),
							new FullPropertyPathId((EntityPropertyPathEnum)33),
							new FullPropertyPathId((EntityPropertyPathEnum)85),
							new FullPropertyPathId((EntityPropertyPathEnum)230),
							new FullPropertyPathId((EntityPropertyPathEnum)121)
					}
			);

			/// <summary>
			/// Groups for this definition. PathsDuctFittingOccurrence and
			/// PathsDuctFittingTypeCommon are both paired with Xb49a920b, the member also used by
			/// PathsCondition, PathsServiceLife and the two environmental impact sets.
			/// PathsFittingBend, PathsFittingJunction and PathsFittingTransition use X3ba78bd4,
			/// Xfa4f63ef and Xaac5bff5, matching their pairing in IfcCableCarrierFittingInfo.
			/// Across this file, each PsetInfo collection that appears in more than one list is
			/// paired with the same constraint member in each list.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(
				new DeclarationTable.PropertyGroup[]
				{
					new DeclarationTable.PropertyGroup(_entityPaths, null),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctFittingOccurrence, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctFittingTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingBend, ObjectInfo.ObjectDefConstraints.X3ba78bd4),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingJunction, ObjectInfo.ObjectDefConstraints.Xfa4f63ef),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingTransition, ObjectInfo.ObjectDefConstraints.Xaac5bff5),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingDuctFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingPipeFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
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
				}
			);

			/// <summary>
			/// Covers only id 273. None of the other classes' sets in this file contain it.
			/// </summary>
			private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>(new ObjectId[]
			{
				new ObjectId((IfcObjectDefinitionEnum)273),			// IfcDuctFitting
			});

			/// <summary>
			/// Same argument order as the other Info fields: descendants set, first version tag,
			/// default tag, then groups. It must stay below _descendants and _groups in the class
			/// body.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Builds the ObjectDefInfo for the definition with id 305. It is the only class in this
		/// file that uses Xaeab0e7e. It also has no PathsFittingBend, PathsFittingJunction or
		/// PathsFittingTransition group, which the fitting classes carry in some combination.
		/// </summary>
		private static class IfcJunctionBoxInfo
		{
			/// <summary>
			/// Entity paths again begin with 79, 33, 85 and 230. The fifth, 143, is the one value
			/// that sets this list apart from the other three classes' lists.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(
					new FullPropertyPathId[]
					{
							new FullPropertyPathId((EntityPropertyPathEnum)79),
							new FullPropertyPathId((EntityPropertyPathEnum)33),
							new FullPropertyPathId((EntityPropertyPathEnum)85),
							new FullPropertyPathId((EntityPropertyPathEnum)230),
							new FullPropertyPathId((EntityPropertyPathEnum)143)
					}
			);

			/// <summary>
			/// Groups for this definition. PathsJunctionBoxTypeCommon uses Xb49a920b, like the
			/// type-common sets of the other three classes. PathsJunctionBoxTypeData and
			/// PathsOpticalSplitter share Xaeab0e7e. Both junction box sets sit between
			/// PathsInstallationOccurrence and PathsMaintenanceStrategy under the alphabetical
			/// ordering. The list keeps PathsFlowFittingDuctFitting and PathsFlowFittingPipeFitting
			/// with X3d587489, as the fitting classes do.
			/// </summary>
			private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(
				new DeclarationTable.PropertyGroup[]
				{
					new DeclarationTable.PropertyGroup(_entityPaths, null),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingDuctFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingPipeFitting, ObjectInfo.ObjectDefConstraints.X3d587489),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsJunctionBoxTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsJunctionBoxTypeData, ObjectInfo.ObjectDefConstraints.Xaeab0e7e),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
					new DeclarationTable.PropertyGroup(PsetInfo.PathsOpticalSplitter, ObjectInfo.ObjectDefConstraints.Xaeab0e7e),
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
				}
			);

			/// <summary>
			/// Single-entry set for id 305, so this layout covers that one definition only.
			/// </summary>
			private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId>(new ObjectId[]
			{
				new ObjectId((IfcObjectDefinitionEnum)305),			// IfcJunctionBox
			});

			/// <summary>
			/// Created from _descendants and _groups after both are initialized. The version tags
			/// are the same as in the other three classes.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
		}
	}
}
