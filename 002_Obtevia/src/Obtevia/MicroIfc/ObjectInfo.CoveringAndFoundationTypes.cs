/*
 * Five IFC type definitions (course, covering, curtain wall, deep foundation, caisson foundation)
 * are each described as static, read-only metadata in a private nested class of ObjectInfo. Each
 * class builds four fields in sequence: a list of entity property paths, a list of property groups
 * that opens with those paths, a set of the object ids the type applies to, and a public Info that
 * bundles the set, a version tag and the groups into one ObjectDefInfo. The static field
 * initializers run in the order they are written, so each field may only use fields declared above
 * it. Nothing here changes after type initialization, and no method runs on this data in this
 * file.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc
{
  public static partial class ObjectInfo
  {
    /// <summary>
    /// Applies only to IFC4X3. Its property groups match those of the deep foundation type, plus
    /// three course-specific sets: bounded-course common, course application conditions and course
    /// common.
    /// </summary>
    static class IfcCourseTypeInfo
    {
      /// <summary>
      /// The six entity paths for a course type. The first five (object definition, property set
      /// definition, type object, type object HasPropertySets, root) are repeated in the same order
      /// in every class below. The sixth, the course type's PredefinedType, is the only path unique
      /// to this type. The ReadOnlyCollection wraps the array, and since nothing else holds the
      /// array, the list stays fixed.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
        new FullPropertyPathId[]
        {
          new(EntityPropertyPathEnum.IfcObjectDefinition_770515666),
          new(EntityPropertyPathEnum.IfcPropertySetDefinition_34131764),
          new(EntityPropertyPathEnum.IfcTypeObject_441786151),
          new(EntityPropertyPathEnum.IfcTypeObject_HasPropertySets_588707982),
          new(EntityPropertyPathEnum.IfcRoot_1118433808),
          new(EntityPropertyPathEnum.IfcCourseType_PredefinedType_1575214847),
        });

      /// <summary>
      /// The first group takes _entityPaths with no constraint argument, which sets it apart from
      /// every property-set group after it. It relies on _entityPaths being initialized already: if
      /// the two fields swapped places, this would read null. The remaining groups each pair a
      /// PsetInfo path list with an ObjectDefConstraints member and run alphabetically by
      /// property-set name. Many groups, including groups in other classes, pass the same
      /// constraint member, so editing one of those members changes every group that names it.
      /// </summary>
      private static readonly ReadOnlyCollection<PropertyGroup> _groups = new(
        new PropertyGroup[]
        {
          new(_entityPaths),
          new(PsetInfo.PathsBoundedCourseCommon, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsCondition, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsCourseApplicationConditions, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsCourseCommon, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsDraughting, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsElementShading, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
          new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsReliability, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsRisk, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1829771917),
          new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsTolerance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsUncertainty, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsWarranty, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
        });

      /// <summary>
      /// Holds the single object id IfcCourse, so this type definition lists exactly one described
      /// object type. Being a HashSet, it is queried by membership rather than position.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new()
      {
        new( IfcObjectDefinitionEnum.IfcCourse ),
      };

      /// <summary>
      /// Must stay below _groups and _descendants, because static initializers run top to bottom
      /// and either field would still be null here if declared later. The version tag names IFC4X3
      /// only. The third argument is left at its type's default, as in all five classes in this
      /// file.
      /// </summary>
      public static readonly ObjectDefInfo Info = new(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC4X3),
        default,
        _groups);
    }

    /// <summary>
    /// Tagged for IFC2X3, IFC4 and IFC4X3, unlike the course type. Its groups add concrete,
    /// precast, tiling and four covering-specific sets (ceiling, common, flooring, type membrane)
    /// to the sets shared with the other types.
    /// </summary>
    static class IfcCoveringTypeInfo
    {
      /// <summary>
      /// Uses the same five leading entity paths as the other classes, in the same order, and ends
      /// with the covering type's PredefinedType path.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
        new FullPropertyPathId[]
        {
          new(EntityPropertyPathEnum.IfcObjectDefinition_770515666),
          new(EntityPropertyPathEnum.IfcPropertySetDefinition_34131764),
          new(EntityPropertyPathEnum.IfcTypeObject_441786151),
          new(EntityPropertyPathEnum.IfcTypeObject_HasPropertySets_588707982),
          new(EntityPropertyPathEnum.IfcRoot_1118433808),
          new(EntityPropertyPathEnum.IfcCoveringType_PredefinedType_303370535),
        });

      /// <summary>
      /// Uses the same layout as the course groups: the unconstrained entity-path group comes
      /// first, then alphabetically ordered property-set groups. Three ConcreteElement groups and
      /// PrecastConcreteElementGeneral appear here and in the curtain wall type, but not in the
      /// course or foundation types. CoveringCeiling, CoveringFlooring and CoveringTypeMembrane are
      /// the only groups in this file with a constraint member named after their own set.
      /// CoveringCommon instead reuses the same constraint member as the
      /// ManufacturerTypeInformation and Warranty groups.
      /// </summary>
      private static readonly ReadOnlyCollection<PropertyGroup> _groups = new(
        new PropertyGroup[]
        {
          new(_entityPaths),
          new(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsCondition, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsCoveringCeiling, ObjectDefConstraints.Pset_CoveringCeiling_421623524),
          new(PsetInfo.PathsCoveringCommon, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
          new(PsetInfo.PathsCoveringFlooring, ObjectDefConstraints.Pset_CoveringFlooring_723174584),
          new(PsetInfo.PathsCoveringTypeMembrane, ObjectDefConstraints.Pset_CoveringTypeMembrane_539463716),
          new(PsetInfo.PathsDraughting, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsElementShading, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
          new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsReliability, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsRisk, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1829771917),
          new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsTiling, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsTolerance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsUncertainty, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsWarranty, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
        });

      /// <summary>
      /// Holds one id, IfcCovering. A type definition with wider use would add more ids here, as
      /// the deep foundation class does.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new()
      {
        new( IfcObjectDefinitionEnum.IfcCovering ),
      };

      /// <summary>
      /// Declared last so that _descendants and _groups already hold their values when the
      /// constructor reads them. This version tag lists three versions, compared with one for the
      /// course and foundation types.
      /// </summary>
      public static readonly ObjectDefInfo Info = new(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3),
        default,
        _groups);
    }

    /// <summary>
    /// Has the same versions and the same concrete and precast groups as the covering type. The
    /// only set specific to this type is the curtain wall common set.
    /// </summary>
    static class IfcCurtainWallTypeInfo
    {
      /// <summary>
      /// The five shared leading paths are followed by the curtain wall type's PredefinedType path,
      /// so this list has six paths like every class except the deep foundation type.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
        new FullPropertyPathId[]
        {
          new(EntityPropertyPathEnum.IfcObjectDefinition_770515666),
          new(EntityPropertyPathEnum.IfcPropertySetDefinition_34131764),
          new(EntityPropertyPathEnum.IfcTypeObject_441786151),
          new(EntityPropertyPathEnum.IfcTypeObject_HasPropertySets_588707982),
          new(EntityPropertyPathEnum.IfcRoot_1118433808),
          new(EntityPropertyPathEnum.IfcCurtainWallType_PredefinedType_1745745156),
        });

      /// <summary>
      /// Matches the covering group list except in the type-specific sets: the covering's ceiling,
      /// common, flooring, type membrane and tiling groups are replaced by a single
      /// CurtainWallCommon group. CurtainWallCommon passes the same constraint member as
      /// ManufacturerTypeInformation and Warranty. The entity-path group stays first and has no
      /// constraint, so reordering this array would move that group away from index zero.
      /// </summary>
      private static readonly ReadOnlyCollection<PropertyGroup> _groups = new(
        new PropertyGroup[]
        {
          new(_entityPaths),
          new(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsCondition, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsCurtainWallCommon, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
          new(PsetInfo.PathsDraughting, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsElementShading, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
          new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsReliability, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsRisk, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1829771917),
          new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsTolerance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsUncertainty, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsWarranty, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
        });

      /// <summary>
      /// Holds one id, IfcCurtainWall.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new()
      {
        new( IfcObjectDefinitionEnum.IfcCurtainWall ),
      };

      /// <summary>
      /// Follows the same initialization rule and version tag as the covering type. Declaring it
      /// above _groups would pass null groups to ObjectDefInfo.
      /// </summary>
      public static readonly ObjectDefInfo Info = new(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3),
        default,
        _groups);
    }

    /// <summary>
    /// The most general foundation type here: its descendant set covers three object types, not
    /// just one. Only IFC4X3 is tagged.
    /// </summary>
    static class IfcDeepFoundationTypeInfo
    {
      /// <summary>
      /// Has only the five shared leading paths and no PredefinedType path, so this list has five
      /// entries where every other class has six. Code that expects a type-specific last path will
      /// find the IfcRoot path at the end here.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
        new FullPropertyPathId[]
        {
          new(EntityPropertyPathEnum.IfcObjectDefinition_770515666),
          new(EntityPropertyPathEnum.IfcPropertySetDefinition_34131764),
          new(EntityPropertyPathEnum.IfcTypeObject_441786151),
          new(EntityPropertyPathEnum.IfcTypeObject_HasPropertySets_588707982),
          new(EntityPropertyPathEnum.IfcRoot_1118433808),
        });

      /// <summary>
      /// Holds the shared base sets only, with no type-specific property set: condition,
      /// construction administration, draughting, kinematics, shading, environmental, fire rating,
      /// maintenance, manufacturer, packing, product requirements, quantity take-off, reliability,
      /// risk, service life, tolerance, uncertainty and warranty. The caisson foundation class
      /// below repeats this list entry for entry, so a change made here has to be copied there to
      /// keep the two in step.
      /// </summary>
      private static readonly ReadOnlyCollection<PropertyGroup> _groups = new(
        new PropertyGroup[]
        {
          new(_entityPaths),
          new(PsetInfo.PathsCondition, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsDraughting, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsElementShading, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
          new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsReliability, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsRisk, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1829771917),
          new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsTolerance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsUncertainty, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsWarranty, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
        });

      /// <summary>
      /// Lists the deep foundation itself and two further ids, IfcCaissonFoundation and IfcPile.
      /// IfcCaissonFoundation also forms the whole descendant set of the next class, so a lookup by
      /// that id can match both type definitions.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new()
      {
        new( IfcObjectDefinitionEnum.IfcDeepFoundation ),
        new( IfcObjectDefinitionEnum.IfcCaissonFoundation ),
        new( IfcObjectDefinitionEnum.IfcPile ),
      };

      /// <summary>
      /// IFC4X3 only, with a default third argument. It has to come after _descendants, which is
      /// initialized just above it.
      /// </summary>
      public static readonly ObjectDefInfo Info = new(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC4X3),
        default,
        _groups);
    }

    /// <summary>
    /// Same version and the same property-set groups as the deep foundation type. It differs only
    /// in the PredefinedType entity path and in a descendant set narrowed to a single id.
    /// </summary>
    static class IfcCaissonFoundationTypeInfo
    {
      /// <summary>
      /// The five shared paths plus the caisson foundation type's PredefinedType path. That extra
      /// path is the only difference between this list and the deep foundation's entity paths.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
        new FullPropertyPathId[]
        {
          new(EntityPropertyPathEnum.IfcObjectDefinition_770515666),
          new(EntityPropertyPathEnum.IfcPropertySetDefinition_34131764),
          new(EntityPropertyPathEnum.IfcTypeObject_441786151),
          new(EntityPropertyPathEnum.IfcTypeObject_HasPropertySets_588707982),
          new(EntityPropertyPathEnum.IfcRoot_1118433808),
          new(EntityPropertyPathEnum.IfcCaissonFoundationType_PredefinedType_1594259170),
        });

      /// <summary>
      /// Entry for entry the same sequence of PsetInfo lists and constraint members as the deep
      /// foundation groups. It is still built as a separate collection whose first element wraps
      /// this class's own _entityPaths, so the two types report different entity paths.
      /// </summary>
      private static readonly ReadOnlyCollection<PropertyGroup> _groups = new(
        new PropertyGroup[]
        {
          new(_entityPaths),
          new(PsetInfo.PathsCondition, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsDraughting, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsElementShading, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
          new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsReliability, ObjectDefConstraints.Pset_BeamTypeCommon_863028290),
          new(PsetInfo.PathsRisk, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1829771917),
          new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Pset_Condition_673550638),
          new(PsetInfo.PathsTolerance, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsUncertainty, ObjectDefConstraints.Pset_BoundedCourseCommon_132213398),
          new(PsetInfo.PathsWarranty, ObjectDefConstraints.Pset_BoundedCourseTypeMembrane_1796114340),
        });

      /// <summary>
      /// Holds only IfcCaissonFoundation, which also sits among the three ids of the deep
      /// foundation type above.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new()
      {
        new( IfcObjectDefinitionEnum.IfcCaissonFoundation ),
      };

      /// <summary>
      /// Initialized last in the class, after _groups and _descendants are set, with an IFC4X3-only
      /// version tag and a default third argument.
      /// </summary>
      public static readonly ObjectDefInfo Info = new(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC4X3),
        default,
        _groups);
    }
  }
}
