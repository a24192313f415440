/*
 * Builds, for six IFC object definitions, a static DeclarationTable.ObjectDefInfo record that
 * pairs the ObjectIds it covers with an IfcVersionTag, a second tag argument and a collection of
 * property groups. Each nested class builds its data from the top down in static field
 * initializers. First comes a read-only list of entity attribute paths. Next comes a read-only
 * list of PropertyGroup entries that puts those paths first with a null constraint and then pairs
 * PsetInfo path lists with ObjectDefConstraints values. Last come a HashSet of ObjectIds and the
 * Info record built from them. C# runs static initializers in textual order, so each field must
 * stay above every field that reads it, and because the nested classes are private, their Info
 * fields are reachable only from code inside ObjectInfo.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Declaration record for IfcGeomodel. Its entity paths and property groups match
		/// IfcGeosliceInfo entry for entry, so a change that should apply to both has to be made in
		/// both classes.
		/// </summary>
		private static class IfcGeomodelInfo
		{
			/// <summary>
			/// Entity attribute paths ProductRepresentation, LocalPlacement, GlobalId and
			/// ObjectType, wrapped in a ReadOnlyCollection over an array that nothing else
			/// references, so the contents are fixed once initialized. This field must stay above
			/// _groups: static initializers run top to bottom, and moving it below would hand a
			/// null collection to the first PropertyGroup.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.ProductRepresentation),
				new FullPropertyPathId(EntityPropertyPathEnum.LocalPlacement),
				new FullPropertyPathId(EntityPropertyPathEnum.GlobalId),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
			});

			/// <summary>
			/// Property groups for IfcGeomodel. The first entry pairs the entity attribute paths
			/// with null, the only null in this list. Every later entry pairs a PsetInfo path list
			/// with an ObjectDefConstraints value, and those entries run in alphabetical order of
			/// the PsetInfo names, so a new set can be slotted in by name. The constraint values
			/// used here are Condition, BimObject, Element, Product and Risk, and several sets
			/// share each one.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsGeotechnicalAssemblyCommon, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.Product),
			});

			/// <summary>
			/// The ObjectIds this record covers, here a single entry for IfcGeomodel itself. The
			/// set is private and is only handed to the ObjectDefInfo constructor below.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcGeomodel)
			};

			/// <summary>
			/// The record exposed to the rest of ObjectInfo. It is built from the covered ids, a
			/// version tag built from Ifc4x3 alone, default for the second tag argument, and the
			/// groups. It is declared last because it reads both _descendants and _groups while
			/// initializing, and being readonly it is assigned once and never replaced.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc4x3),
				default,
				_groups
				);
		}

		/// <summary>
		/// Declaration record for IfcGeoslice. Apart from the ObjectId in _descendants it repeats
		/// IfcGeomodelInfo, including GeotechnicalAssemblyCommon under the BimObject constraint.
		/// </summary>
		private static class IfcGeosliceInfo
		{
			/// <summary>
			/// The same four entity attribute paths as the geomodel record. It stays above _groups
			/// for the same initialization-order reason.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.ProductRepresentation),
				new FullPropertyPathId(EntityPropertyPathEnum.LocalPlacement),
				new FullPropertyPathId(EntityPropertyPathEnum.GlobalId),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
			});

			/// <summary>
			/// Groups for IfcGeoslice, identical in content and order to the geomodel list: the
			/// entity paths with a null constraint first, then the PsetInfo sets alphabetically,
			/// each with its ObjectDefConstraints value.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsGeotechnicalAssemblyCommon, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.Product),
			});

			/// <summary>
			/// Covers IfcGeoslice only.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcGeoslice)
			};

			/// <summary>
			/// Same shape as the geomodel record: a tag built from Ifc4x3 alone, default as the
			/// second tag argument, and this class's groups. It is declared after both fields it
			/// reads.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc4x3),
				default,
				_groups
				);
		}

		/// <summary>
		/// Declaration record for IfcGeotechnicalStratum. Compared with the geomodel record, it
		/// adds the Tag attribute, uses GeotechnicalStratumCommon where the geomodel record uses
		/// GeotechnicalAssemblyCommon, and adds three sets tied to the SolidStratum and
		/// WaterStratum constraints.
		/// </summary>
		private static class IfcGeotechnicalStratumInfo
		{
			/// <summary>
			/// Entity attribute paths: the four shared by the other geotechnical records, plus Tag
			/// as a fifth.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.ProductRepresentation),
				new FullPropertyPathId(EntityPropertyPathEnum.LocalPlacement),
				new FullPropertyPathId(EntityPropertyPathEnum.GlobalId),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
			});

			/// <summary>
			/// Groups for IfcGeotechnicalStratum. SolidStratumCapacity and SolidStratumComposition
			/// share the constraint ObjectDefConstraints.SolidStratum, while WaterStratumCommon
			/// uses WaterStratum. Because the list stays alphabetical, WaterStratumCommon sits
			/// after Warranty at the very end, and GeotechnicalStratumCommon keeps BimObject like
			/// its geomodel counterpart.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsGeotechnicalStratumCommon, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSolidStratumCapacity, ObjectDefConstraints.SolidStratum),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSolidStratumComposition, ObjectDefConstraints.SolidStratum),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWaterStratumCommon, ObjectDefConstraints.WaterStratum),
			});

			/// <summary>
			/// Covers IfcGeotechnicalStratum only.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalStratum)
			};

			/// <summary>
			/// A tag built from Ifc4x3 alone, with default as the second tag argument, matching the
			/// other geotechnical records.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc4x3),
				default,
				_groups
				);
		}

		/// <summary>
		/// Declaration record for IfcTransportationDevice. It is the only class in this file with
		/// no entity path list and no property group list of its own.
		/// </summary>
		private static class IfcTransportationDeviceInfo
		{
			/// <summary>
			/// Three ObjectIds, unlike the single-id sets of the other classes: the device itself
			/// plus IfcTransportElement and IfcVehicle. Both of those ids also appear in their own
			/// records below, each with its own groups.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcTransportationDevice),
				new ObjectId(IfcObjectDefinitionEnum.IfcTransportElement),
				new ObjectId(IfcObjectDefinitionEnum.IfcVehicle),
			};

			/// <summary>
			/// Passes IfcVersionTag(Ifc4x3) in both tag positions, where the other records pass
			/// default as the second, and passes null where the others pass a group collection.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc4x3),
				new IfcVersionTag(IfcVersion.Ifc4x3),
				null
				);
		}

		/// <summary>
		/// Declaration record for IfcTransportElement. It is the only record here whose version tag
		/// names Ifc2x3 and Ifc4 besides Ifc4x3. Its attribute paths add OperationType, Capacity
		/// and CapacityType, and its groups add energy, emissions, process-capacity and
		/// transport-element sets.
		/// </summary>
		private static class IfcTransportElementInfo
		{
			/// <summary>
			/// Seven entity attribute paths: the four shared ones followed by OperationType,
			/// Capacity and CapacityType. It stays above _groups so the first PropertyGroup
			/// receives a built collection.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.ProductRepresentation),
				new FullPropertyPathId(EntityPropertyPathEnum.LocalPlacement),
				new FullPropertyPathId(EntityPropertyPathEnum.GlobalId),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.OperationType),
				new FullPropertyPathId(EntityPropertyPathEnum.Capacity),
				new FullPropertyPathId(EntityPropertyPathEnum.CapacityType)
			});

			/// <summary>
			/// Groups for IfcTransportElement. TransportElementCommon is tied to the Product
			/// constraint, and TransportElementElevator has its own TransportElementElevator
			/// constraint. EnergyRequirements, EnvironmentalEmissions and ProcessCapacity use
			/// BimObject, and the remaining sets carry the same constraints as in the geotechnical
			/// lists.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTransportElementCommon, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTransportElementElevator, ObjectDefConstraints.TransportElementElevator),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.Product),
			});

			/// <summary>
			/// Covers IfcTransportElement only, though the same id is also listed in
			/// IfcTransportationDeviceInfo.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcTransportElement)
			};

			/// <summary>
			/// The tag is built from three versions, Ifc2x3, Ifc4 and Ifc4x3, and default is the
			/// second tag argument. It is declared last, after both fields it reads.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
				default,
				_groups
				);
		}

		/// <summary>
		/// Declaration record for IfcVehicle. Its attribute paths add PredefinedType, and its
		/// groups add cargo, marine-vehicle and vehicle-availability sets alongside those it shares
		/// with the transport-element record.
		/// </summary>
		private static class IfcVehicleInfo
		{
			/// <summary>
			/// Five entity attribute paths: the four shared ones plus PredefinedType.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.ProductRepresentation),
				new FullPropertyPathId(EntityPropertyPathEnum.LocalPlacement),
				new FullPropertyPathId(EntityPropertyPathEnum.GlobalId),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType),
			});

			/// <summary>
			/// Groups for IfcVehicle. CargoCommon sorts before Condition, so the list still runs
			/// alphabetically after the entity group, and both marine sets share the
			/// MarineVehicleCommon constraint. TransportElementCommon appears here with BimObject,
			/// whereas IfcTransportElementInfo pairs the same set with Product, so check the
			/// constraint when copying a group line from one list to the other.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCargoCommon, ObjectDefConstraints.CargoCommon),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Product),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMarineVehicleCommon, ObjectDefConstraints.MarineVehicleCommon),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMarineVehicleDesignCriteria, ObjectDefConstraints.MarineVehicleCommon),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.Element),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Condition),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTransportElementCommon, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.BimObject),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsVehicleAvailability, ObjectDefConstraints.VehicleAvailability),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.Product),
			});

			/// <summary>
			/// Covers IfcVehicle only; the same id is also listed in IfcTransportationDeviceInfo.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcVehicle)
			};

			/// <summary>
			/// A tag built from Ifc4x3 alone, with default as the second tag argument, like the
			/// geotechnical records. It is declared after both fields it reads.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc4x3),
				default,
				_groups
				);
		}
	}
}
