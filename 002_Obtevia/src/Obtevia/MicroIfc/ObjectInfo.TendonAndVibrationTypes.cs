/*
 * Declares five fixed lookup records inside ObjectInfo, one each for tendon conduit, tendon, sign,
 * vibration damper and vibration isolator type objects, and exposes each as a
 * DeclarationTable.ObjectDefInfo named Info. Every record is built in the same four steps: a
 * read-only list of entity property paths, then a read-only list of property groups, then a set
 * holding one ObjectId, then Info. The group list puts the entity path list first with a default
 * constraint, then pairs each PsetInfo path list with an ObjectDefConstraints value. Info takes
 * the set, an IfcVersionTag, a default argument and the group list, in that order. The records
 * differ only in extra entity paths, extra property sets and the IFC versions they are tagged
 * with.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

#pragma warning disable CA1707

namespace Obtevia.MicroIfc {

  public static partial class ObjectInfo {

    /// <summary>
    /// Holds the record for IfcTendonConduitType. The class is private, so Info is reachable only
    /// from code inside ObjectInfo even though the field is public. Its four static fields are
    /// built by static field initializers, which C# runs in textual order before Info is first
    /// read. Each field must therefore stay below the fields it uses.
    /// </summary>
    private static class IfcTendonConduitTypeInfo {
      /// <summary>
      /// Six entity paths: IfcElementType, IfcTypeObject, IfcObject, IfcObjectDefinition and
      /// IfcPropertySetDefinition, then the entry for this type itself. This must stay above
      /// _groups. If it were moved below, _groups would be initialized first and its first
      /// PropertyGroup would receive null.
      /// </summary>
      static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcPropertySetDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTendonConduitType),
      });
      /// <summary>
      /// Twenty-six groups: the entity path list with a default constraint, then 25 property sets
      /// in alphabetical order, each with an ObjectDefConstraints member. The ReadOnlyCollection
      /// wraps the array, so callers holding the list cannot add, remove or replace groups. Adding
      /// a property set means adding a line here in alphabetical position with its constraint.
      /// </summary>
      static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
        new DeclarationTable.PropertyGroup(_entityPaths, default),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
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
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
      });
      /// <summary>
      /// A set with one ObjectId, IfcTendonConduit. Being a HashSet, a repeated ObjectId added here
      /// would be kept only once.
      /// </summary>
      static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new ObjectId[] {
        new ObjectId(IfcObjectDefinitionEnum.IfcTendonConduit),
      });
      /// <summary>
      /// Built last because it reads _descendants and _groups, which must already be initialized.
      /// The version tag names only IFC4X3. The third constructor argument is left at its default.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC4X3),
        default,
        _groups);
    }

    /// <summary>
    /// Holds the record for IfcTendonType. It follows the same four-field layout and textual
    /// initialization order as the conduit record, with more entity paths, one more property set
    /// and a wider version tag.
    /// </summary>
    private static class IfcTendonTypeInfo {
      /// <summary>
      /// Nine entity paths: the usual five shared ancestors, the IfcTendonType entry, then
      /// IfcMechanicalProperties, IfcRelAssociatesMaterial and IfcMaterialProperties. Among these
      /// five records, this is the only path list with entries after the type's own entry.
      /// </summary>
      static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcPropertySetDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTendonType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcMechanicalProperties),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcRelAssociatesMaterial),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcMaterialProperties),
      });
      /// <summary>
      /// Twenty-seven groups. The entity path list comes first with a default constraint, followed
      /// by 26 property sets. Alphabetically, TendonCommon sits between ServiceLife and Tolerance.
      /// It is paired with ObjectDefConstraints.Xef5ebae3, which no other group among these five
      /// records uses. All other pairings match the conduit list line for line.
      /// </summary>
      static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
        new DeclarationTable.PropertyGroup(_entityPaths, default),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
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
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTendonCommon, ObjectDefConstraints.Xef5ebae3),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
      });
      /// <summary>
      /// A set holding the single ObjectId IfcTendon, passed as the first argument to Info.
      /// </summary>
      static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new ObjectId[] {
        new ObjectId(IfcObjectDefinitionEnum.IfcTendon),
      });
      /// <summary>
      /// The version tag lists two versions, IFC4 and IFC4X3, unlike the conduit, sign and damper
      /// records, which list IFC4X3 alone. Declared after _groups and _descendants so both are
      /// non-null when the constructor runs.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3),
        default,
        _groups);
    }

    /// <summary>
    /// Holds the record for IfcSignType. It uses the same four-field pattern and textual
    /// initialization order. It differs from the conduit record in two added property sets.
    /// </summary>
    private static class IfcSignTypeInfo {
      /// <summary>
      /// Six entity paths: the five shared ancestor entries followed by the IfcSignType entry, in
      /// the same order as the conduit and damper lists.
      /// </summary>
      static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcPropertySetDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcSignType),
      });
      /// <summary>
      /// Twenty-eight groups: the entity path list with a default constraint, then 27 property
      /// sets. RailwaySignalAspect is inserted between QuantityTakeOff and Reliability, and
      /// SignCommon between ServiceLife and Tolerance. Both are paired with
      /// ObjectDefConstraints.X6e8050bf. The remaining 25 pairings match the conduit list.
      /// </summary>
      static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
        new DeclarationTable.PropertyGroup(_entityPaths, default),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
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
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRailwaySignalAspect, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsSignCommon, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
      });
      /// <summary>
      /// A set with one ObjectId, IfcSign.
      /// </summary>
      static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new ObjectId[] {
        new ObjectId(IfcObjectDefinitionEnum.IfcSign),
      });
      /// <summary>
      /// Tagged with IFC4X3 only. Like the other records, the third argument is default and the
      /// group list comes last.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC4X3),
        default,
        _groups);
    }

    /// <summary>
    /// Holds the record for IfcVibrationDamperType. Apart from the type's own path entry and its
    /// ObjectId, its content matches the conduit record.
    /// </summary>
    private static class IfcVibrationDamperTypeInfo {
      /// <summary>
      /// Six entity paths ending with the IfcVibrationDamperType entry. The first five entries are
      /// the same ancestor chain used by every record here.
      /// </summary>
      static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcPropertySetDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcVibrationDamperType),
      });
      /// <summary>
      /// Twenty-six groups: the entity path list with a default constraint plus 25 property sets.
      /// The property set list and every constraint pairing are identical to the conduit list. A
      /// change meant for all five records has to be repeated in each list separately.
      /// </summary>
      static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
        new DeclarationTable.PropertyGroup(_entityPaths, default),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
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
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
      });
      /// <summary>
      /// A set with one ObjectId, IfcVibrationDamper.
      /// </summary>
      static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new ObjectId[] {
        new ObjectId(IfcObjectDefinitionEnum.IfcVibrationDamper),
      });
      /// <summary>
      /// Tagged with IFC4X3 only. It must remain the last field so that _descendants and _groups
      /// are initialized before it.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC4X3),
        default,
        _groups);
    }

    /// <summary>
    /// Holds the record for IfcVibrationIsolatorType. It follows the same four-field pattern. It
    /// adds one type-specific property set and carries the broadest version tag of the five
    /// records.
    /// </summary>
    private static class IfcVibrationIsolatorTypeInfo {
      /// <summary>
      /// Six entity paths: the five shared ancestors, then the IfcVibrationIsolatorType entry.
      /// </summary>
      static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
        new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObject),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcPropertySetDefinition),
        new FullPropertyPathId(EntityPropertyPathEnum.IfcVibrationIsolatorType),
      });
      /// <summary>
      /// Twenty-seven groups: the entity path list with a default constraint, then 26 property
      /// sets. VibrationIsolatorTypeCommon sits alphabetically between Uncertainty and Warranty. It
      /// is paired with ObjectDefConstraints.X4eebe940, the same value used here for
      /// ManufacturerTypeInformation and Warranty.
      /// </summary>
      static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
        new DeclarationTable.PropertyGroup(_entityPaths, default),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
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
        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsVibrationIsolatorTypeCommon, ObjectDefConstraints.X4eebe940),
        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
      });
      /// <summary>
      /// A set with one ObjectId, IfcVibrationIsolator.
      /// </summary>
      static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new ObjectId[] {
        new ObjectId(IfcObjectDefinitionEnum.IfcVibrationIsolator),
      });
      /// <summary>
      /// The version tag lists three versions, IFC2X3, IFC4 and IFC4X3. This record is the only one
      /// of the five that includes IFC2X3.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
        _descendants,
        new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3),
        default,
        _groups);
    }

  }

}
#pragma warning restore
