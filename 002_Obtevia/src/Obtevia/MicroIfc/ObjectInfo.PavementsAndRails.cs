/*
 * Builds static lookup tables for five IFC object types: navigation element, pavement, rail,
 * railing and plate. Each table ties a type to the property path groups it exposes, the object ids
 * it covers and the IFC versions it is tagged with. Each private nested class fills its static
 * readonly fields in a fixed order. The entity path list feeds the first property group, and the
 * group list and the id set then feed a single ObjectDefInfo exposed as Info. The pset path lists
 * come from PsetInfo and the constraints from ObjectDefConstraints, so several types share the
 * same instances. The nested classes are private, so only code inside the partial ObjectInfo class
 * can reach their Info fields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc;

/// <summary>
///     Info about all objects of a given type.
/// </summary>
public static partial class ObjectInfo
{
    /// <summary>
    ///     <see cref="IfcNavigationElement" /> object type.
    /// </summary>
    private static class IfcNavigationElementInfo
    {
        /// <summary>
        /// Holds five entity-level paths: four shared base entries (IfcCivilElement, IfcElement,
        /// IfcProduct, IfcRoot), then the type's own entity last. This field must stay above
        /// _groups, because C# runs static field initializers in textual order. If _groups came
        /// first, it would read this field while it is still null and pass null into the first
        /// PropertyGroup.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId>
            _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new[]
                {
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcCivilElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot),
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcNavigationElement)
                });

        /// <summary>
        /// Lists every property group this type offers. The first group wraps the entity paths and
        /// is the only one built with a null constraint. Every later group pairs a PsetInfo path
        /// list with one ObjectDefConstraints member, and the groups are kept in alphabetical order
        /// of pset name. This list acts as the common base: the other four types in the file repeat
        /// these pset groups with the same constraint members and add their own type-specific psets
        /// in alphabetical position. Compare against this list when adding a pset to a sibling
        /// type.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
            new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk,
                    ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty,
                    ObjectDefConstraints.X4eebe940)
            });

        /// <summary>
        /// Contains only this type's own ObjectId, even though the field is named for descendants.
        /// As a HashSet, it keeps a single entry if the same id is added twice. It is declared
        /// before Info because Info reads it during the same ordered static initialization.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants =
            new HashSet<ObjectId>
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcNavigationElement)
            };

        /// <summary>
        /// Gathers the id set, the version tags and the group list into the single public value
        /// this nested class exposes. It is declared last so that _descendants and _groups are
        /// already built when it runs; moving it higher would hand null to the ObjectDefInfo
        /// constructor for either field. The first tag names only IFC4X3, and the second tag is
        /// left at its default value, as for every type in this file.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
            _descendants,
            new IfcVersionTag(IfcVersion.IFC4X3),
            default(IfcVersionTag),
            _groups);
    }

    /// <summary>
    ///     <see cref="IfcPavement" /> object type.
    /// </summary>
    private static class IfcPavementInfo
    {
        /// <summary>
        /// Repeats the same four base entity paths as the navigation element and ends with
        /// IfcPavement. Each nested class builds its own collection instance rather than sharing
        /// one, so editing this list changes only the pavement entry. It must still precede
        /// _groups, for the same initialization-order reason as in the other classes.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId>
            _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new[]
                {
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcCivilElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot),
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcPavement)
                });

        /// <summary>
        /// Matches the navigation element's group list, constraint for constraint, and adds three
        /// pavement-specific groups in their alphabetical slots. PavementCommon and
        /// PavementSurfaceCommon are inserted after PackingInstructions, and Tiling after
        /// ServiceLife. All three use X6e8050bf. The result is 31 entries: the unconstrained entity
        /// group followed by 30 pset groups.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
            new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPavementCommon,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPavementSurfaceCommon,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk,
                    ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTiling,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty,
                    ObjectDefConstraints.X4eebe940)
            });

        /// <summary>
        /// Holds only IfcPavement's own id. It is built before Info, which captures this set when
        /// the class initializes.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants =
            new HashSet<ObjectId>
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcPavement)
            };

        /// <summary>
        /// Tags pavements with IFC4X3 alone, the same as the navigation element and rail, and
        /// leaves the second tag at its default. It must stay the last field so that the id set and
        /// groups above it are initialized first.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info =
            new DeclarationTable.ObjectDefInfo(_descendants,
                new IfcVersionTag(IfcVersion.IFC4X3),
                default(IfcVersionTag), _groups);
    }

    /// <summary>
    ///     <see cref="IfcRail" /> object type.
    /// </summary>
    private static class IfcRailInfo
    {
        /// <summary>
        /// Uses the four base entity paths shared by every type here, with IfcRail as the last and
        /// type-specific entry. Because _groups reads this collection in its own initializer, this
        /// declaration has to remain above it.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId>
            _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new[]
                {
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcCivilElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot),
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcRail)
                });

        /// <summary>
        /// Keeps the common base groups with their usual constraints and adds five RailType groups
        /// between QuantityTakeOff and Reliability. Blade, CheckRail, GuardRail, Rail and StockRail
        /// each use a different ObjectDefConstraints member, and none of these members appears
        /// elsewhere in this list. The guard rail's X1a47692c is the same member the railing uses
        /// for its RoadGuardElement group, so any change to that member affects both types.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
            new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeBlade,
                    ObjectDefConstraints.X547ead75),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeCheckRail,
                    ObjectDefConstraints.X72ac52e9),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeGuardRail,
                    ObjectDefConstraints.X1a47692c),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeRail,
                    ObjectDefConstraints.X9025f45c),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeStockRail,
                    ObjectDefConstraints.Xf410e84d),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk,
                    ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty,
                    ObjectDefConstraints.X4eebe940)
            });

        /// <summary>
        /// Holds only IfcRail's own id. It is declared above Info so that the set exists when Info
        /// captures it.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants =
            new HashSet<ObjectId> { new ObjectId(IfcObjectDefinitionEnum.IfcRail) };

        /// <summary>
        /// Tags rails with IFC4X3 only and leaves the second tag at its default. It is built after
        /// the id set and group list, which it needs.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info =
            new DeclarationTable.ObjectDefInfo(_descendants,
                new IfcVersionTag(IfcVersion.IFC4X3),
                default(IfcVersionTag), _groups);
    }

    /// <summary>
    ///     <see cref="IfcRailing" /> object type.
    /// </summary>
    private static class IfcRailingInfo
    {
        /// <summary>
        /// Uses the same four base entity paths as the other types and closes with IfcRailing. It
        /// must be declared above _groups, which reads it when the class initializes.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId>
            _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new[]
                {
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcCivilElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot),
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcRailing)
                });

        /// <summary>
        /// Adds six railing-specific groups to the common base, each placed alphabetically. The
        /// three ConcreteElement groups go before Condition, PrecastConcreteElementGeneral before
        /// ProductRequirements, and RailingCommon and RoadGuardElement around Reliability. The
        /// constraint is chosen per type, not fixed per pset: ConcreteElementGeneral uses X4eebe940
        /// here but Xb49a920b in the plate list, and PrecastConcreteElementGeneral uses X3d587489
        /// here but Xb49a920b there. Copying a group between types therefore means checking its
        /// constraint member as well.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
            new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(
                    PsetInfo
                        .PathsConcreteElementSurfaceFinishQuantityGeneral,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRailingCommon,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk,
                    ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRoadGuardElement,
                    ObjectDefConstraints.X1a47692c),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty,
                    ObjectDefConstraints.X4eebe940)
            });

        /// <summary>
        /// Holds only IfcRailing's own id, ready before Info reads it.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants =
            new HashSet<ObjectId>
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcRailing)
            };

        /// <summary>
        /// Tags railings with three versions, IFC2x3, IFC4 and IFC4X3, unlike the first three types
        /// in this file, which carry only IFC4X3. The second tag stays at its default. As the last
        /// field, it runs after the set and group list it depends on.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
            _descendants,
            new IfcVersionTag(IfcVersion.IFC2x3,
                IfcVersion.IFC4, IfcVersion.IFC4X3),
            default(IfcVersionTag),
            _groups);
    }

    /// <summary>
    ///     <see cref="IfcPlate" /> object type.
    /// </summary>
    private static class IfcPlateInfo
    {
        /// <summary>
        /// Uses the four shared base entity paths and ends with IfcPlate. As in every nested class,
        /// this list must initialize before _groups, which wraps it as its first group.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId>
            _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new[]
                {
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcCivilElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElement),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot),
                    new FullPropertyPathId(
                        EntityPropertyPathEnum.IfcPlate)
                });

        /// <summary>
        /// Adds six plate-specific groups to the common base, each in alphabetical position.
        /// ConcreteElementGeneral goes first, DoorPanelProperties sits before Draughting, and
        /// PlateCommon and the two PrecastConcreteElement groups come after PackingInstructions.
        /// WindowPanelProperties becomes the final entry, after Warranty. In this list both
        /// concrete groups and PrecastConcreteElementFabrication use Xb49a920b, while PlateCommon
        /// shares X4eebe940 with the manufacturer and warranty groups. Both panel property groups
        /// use X6e8050bf.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
            new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorPanelProperties,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPlateCommon,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability,
                    ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk,
                    ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife,
                    ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty,
                    ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty,
                    ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWindowPanelProperties,
                    ObjectDefConstraints.X6e8050bf)
            });

        /// <summary>
        /// Holds only IfcPlate's own id. It is declared before Info, which uses it as the object id
        /// set for this type.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants =
            new HashSet<ObjectId>
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcPlate)
            };

        /// <summary>
        /// Tags plates with IFC2x3, IFC4 and IFC4X3, the same version set as the railing, and
        /// leaves the second tag at its default. Declared last, it sees fully built id and group
        /// collections.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info =
            new DeclarationTable.ObjectDefInfo(_descendants,
                new IfcVersionTag(IfcVersion.IFC2x3,
                    IfcVersion.IFC4, IfcVersion.IFC4X3),
                default(IfcVersionTag), _groups);
    }
}
