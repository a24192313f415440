/*
 * Declares static metadata tables for the vehicle type and the spatial element type hierarchy, as
 * nested classes of the partial ObjectInfo class. Each nested class exposes one Info value. Info
 * is built from the set of object ids the entry covers, the IFC versions it is tagged with and,
 * for the types that have them, an ordered list of property groups. A property group pairs a
 * collection of property paths with a constraint reference. In each list the first group holds the
 * entity's own relation paths with a null constraint, and the rest reuse property-set path
 * collections from PsetInfo. Fields are read by static initializers in the same class, which run
 * in textual order, so each field must stay below every field it reads.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		#region IfcObjectDefinition
		// IfcVehicleType
		private static class IfcVehicleTypeInfo
		{
			/// <summary>
			/// Relation paths the vehicle type exposes directly. They are wrapped in a
			/// ReadOnlyCollection over an array that nothing else references, so the list cannot
			/// change after initialization. Unlike the spatial entries below, it uses the
			/// IfcTypeProduct ReferencedBy path rather than the IfcTypeObject one, and it has no
			/// long-name path. It must stay above _groups, which reads it during static
			/// initialization; declared after _groups, it would still be null when read.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasAssignments),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasContext),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasDefines),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasDefinitionType),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasObjectTypeOf),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcTypeProductHasReferencedBy),
			});

			/// <summary>
			/// Ordered property groups for the vehicle type. The entity paths come first with a
			/// null constraint, then one group per property set in alphabetical order, each tied to
			/// a constraint from ObjectDefConstraints. The path collections come from PsetInfo and
			/// are shared with other entries, while the constraint is chosen per entry here.
			/// Several sets share one constraint; for example, Draughting, ElementShading and
			/// FireRatingProperties all use X3d587489.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCargoCommon, ObjectDefConstraints.Xbce1a21a),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMarineVehicleCommon, ObjectDefConstraints.X52923815),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMarineVehicleDesignCriteria, ObjectDefConstraints.X52923815),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTransportElementCommon, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsVehicleAvailability, ObjectDefConstraints.Xce7e269e),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),

			});

			/// <summary>
			/// Holds only IfcVehicleType itself. Info, below, is the last initializer in the class
			/// and reads this set together with _groups. Its version tag lists IFC4X3_RC4 alone,
			/// and its third argument is left at default.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
					new ObjectId(IfcObjectDefinitionEnum.IfcVehicleType),
			};

			/// <summary> Information of an object or type</summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4X3_RC4), default, _groups);
		}
		#endregion

		#region IfcSpatialElement
		// IfcSpatialElementType
		private static class IfcSpatialElementTypeInfo
		{
			/// <summary>
			/// Covers the spatial element type and every other type in this region: itself,
			/// IfcSpatialStructureElementType, IfcSpaceType and IfcSpatialZoneType. Every entry in
			/// this file includes its own id in its set. Here Info gets no property group list. It
			/// passes the same IFC4 and IFC4X3_RC4 tag as both its second and third argument,
			/// whereas the entries with groups pass default as the third.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
					new ObjectId(IfcObjectDefinitionEnum.IfcSpatialElementType),
					new ObjectId(IfcObjectDefinitionEnum.IfcSpatialStructureElementType),
					new ObjectId(IfcObjectDefinitionEnum.IfcSpaceType),
					new ObjectId(IfcObjectDefinitionEnum.IfcSpatialZoneType),
			};

			/// <summary> Information of an object or type</summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3_RC4), new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3_RC4));
		}

		// IfcSpatialStructureElementType
		private static class IfcSpatialStructureElementTypeInfo
		{
			/// <summary>
			/// Holds the spatial structure element type and IfcSpaceType, but not
			/// IfcSpatialZoneType, which appears only in the set above. These sets are written out
			/// by hand, so a new spatial type must be added to each set that should contain it. The
			/// version tag adds IFC2X3_TC1 to the IFC4 and IFC4X3_RC4 of the entry above, and, as
			/// there, the same tag is passed twice with no groups.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
					new ObjectId(IfcObjectDefinitionEnum.IfcSpatialStructureElementType),
					new ObjectId(IfcObjectDefinitionEnum.IfcSpaceType),
			};

			/// <summary> Information of an object or type</summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4, IfcVersion.IFC4X3_RC4), new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4, IfcVersion.IFC4X3_RC4));
		}

		// IfcSpaceType
		private static class IfcSpaceTypeInfo
		{

			/// <summary>
			/// Relation paths for the space type. They are the five object-definition paths every
			/// entry here starts with, the IfcSpatialElementType long-name path, and the
			/// IfcTypeObject ReferencedBy path. It is declared before _groups because _groups reads
			/// it when initialized.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasAssignments),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasContext),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasDefines),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasDefinitionType),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasObjectTypeOf),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcSpatialElementTypeHasLongName),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcTypeObjectHasReferencedBy),
			});

			/// <summary>
			/// Property groups for the space type: the entity paths first with a null constraint,
			/// then the property sets alphabetically. A set can carry a different constraint here
			/// than in another entry. Warranty uses X3d587489 here but X4eebe940 for the vehicle
			/// type, and SpaceCommon uses X4eebe940 here but X6e8050bf for the zone type. When
			/// copying a line between entries, check its constraint.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X9e5658a1),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsBerthCommon, ObjectDefConstraints.X0879e79e),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFenderDesignCriteria, ObjectDefConstraints.X0879e79e),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingRequirements, ObjectDefConstraints.X9e5658a1),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceParking, ObjectDefConstraints.Xcea74b30),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceParkingAisle, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalDesign, ObjectDefConstraints.X9e5658a1),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalRequirements, ObjectDefConstraints.X9e5658a1),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X9e5658a1),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X9e5658a1),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),

			});

			/// <summary>
			/// Only IfcSpaceType itself. The version tag of Info spans IFC2X3_TC1, IFC4 and
			/// IFC4X3_RC4, matching the structure element entry. The zone type below is tagged for
			/// IFC4 and IFC4X3_RC4 only.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
					new ObjectId(IfcObjectDefinitionEnum.IfcSpaceType),
			};

			/// <summary> Information of an object or type</summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4, IfcVersion.IFC4X3_RC4), default, _groups);
		}

		// IfcSpatialZoneType
		private static class IfcSpatialZoneTypeInfo
		{
			/// <summary>
			/// Same layout as the space type's paths, except that the long-name path comes from
			/// IfcSpatialZoneType rather than IfcSpatialElementType. Keep it above _groups so it is
			/// set before being read.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasAssignments),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasContext),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasDefines),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasDefinitionType),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcObjectDefinitionHasObjectTypeOf),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcSpatialZoneTypeHasLongName),
				new FullPropertyPathId(EntityPropertyPathEnum.PathIfcTypeObjectHasReferencedBy),
			});

			/// <summary>
			/// Zone type groups, with the entity paths first and a null constraint. Several sets
			/// appear in both this list and the space type's but with other constraints.
			/// AirSideSystemInformation, SpaceLightingRequirements, SpaceThermalRequirements,
			/// ThermalLoadAggregate and ThermalLoadDesignCriteria use Xef5ebae3 here but X9e5658a1
			/// for the space type. This list also lacks several of the space type's sets, among
			/// them the berth, fender and parking ones, and adds SpatialZoneCommon.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.Xef5ebae3),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingRequirements, ObjectDefConstraints.Xef5ebae3),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalRequirements, ObjectDefConstraints.Xef5ebae3),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSpatialZoneCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.Xef5ebae3),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.Xef5ebae3),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),

			});

			/// <summary>
			/// Only IfcSpatialZoneType itself. It is also listed in the spatial element type's set
			/// but not in the structure element type's. Info is the last initializer and reads both
			/// this set and _groups.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
					new ObjectId(IfcObjectDefinitionEnum.IfcSpatialZoneType),
			};

			/// <summary> Information of an object or type</summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3_RC4), default, _groups);
		}
		#endregion
	}
}
