/*
 * Declares static lookup records for four element kinds. Each is a private nested class whose one
 * public field, Info, bundles four things into a DeclarationTable.ObjectDefInfo: a one-entry
 * ObjectId set, an IfcVersionTag, a third argument built with bare new(), and an ordered list of
 * property groups. Each list opens with an unconstrained group of entity property paths, then
 * continues with PsetInfo path lists, each paired with an ObjectDefConstraints member. Because the
 * nested classes are private, Info is reachable only from other parts of the partial ObjectInfo
 * class. Static field initializers run in textual order when a class initializes, so each field
 * refers only to fields declared above it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc;

public static partial class ObjectInfo {

    /// <summary>
    /// Slab record. Of the four classes here its group list is the longest. It is the only one with
    /// cess-between-rails, embedded-track, track-base, precast-slab, slab-common and slab
    /// reinforcement-pitch groups.
    /// </summary>
    private static class IfcSlabInfo {
        /// <summary>
        /// Entity-level paths for slabs, given as raw EntityPropertyPathEnum values. The first four
        /// (79, 33, 85, 230) open the list in the same order in every class of this file, and only
        /// the last entry differs here. Keep this field above _groups, which reads it during static
        /// initialization; if it were declared below, _groups would read it while it is still null.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new([
            new((EntityPropertyPathEnum)79),
            new((EntityPropertyPathEnum)33),
            new((EntityPropertyPathEnum)85),
            new((EntityPropertyPathEnum)230),
            new((EntityPropertyPathEnum)167),
        ]);
        /// <summary>
        /// Ordered property groups for slabs. The first wraps _entityPaths with no constraint
        /// argument. The rest pair a PsetInfo path list with an ObjectDefConstraints member and run
        /// alphabetically by PsetInfo name. Each PsetInfo list takes the same constraint member in
        /// all four classes here, for example PathsCondition with Xb49a920b and PathsRisk with
        /// X596486ad. Matching that pairing when adding a group keeps the records consistent.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new([
            new(_entityPaths),
            new(PsetInfo.PathsCessBetweenRails, ObjectDefConstraints.X324fb681),
            new(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsEmbeddedTrack, ObjectDefConstraints.X324fb681),
            new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsPrecastSlab, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsReinforcementBarPitchOfSlab, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
            new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsSlabCommon, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsTrackBase, ObjectDefConstraints.Xfa4f6dbc),
            new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
        ]);
        /// <summary>
        /// Holds a single ObjectId, built from IfcObjectDefinitionEnum value 171. Because it is a
        /// HashSet, a repeated id added here would be stored only once.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = [
            new((IfcObjectDefinitionEnum)171),
        ];
        /// <summary>
        /// Public entry point for the slab record, assembled from the fields above when the class
        /// initializes. The version tag lists IfcVersion values 1, 2 and 3. The bare new() builds
        /// an instance of whatever type the third ObjectDefInfo parameter has, with no arguments,
        /// as in every class here.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new(
            _descendants,
            new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3),
            new(),
            _groups
        );
    }

    /// <summary>
    /// Stair record. It has the same layout as the slab one, but drops the rail, track-base and
    /// slab-specific groups and adds a stair-common group in their place.
    /// </summary>
    private static class IfcStairInfo {
        /// <summary>
        /// Shares its first four entries with the other classes; only the last value, 172, appears
        /// in no other list in this file.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new([
            new((EntityPropertyPathEnum)79),
            new((EntityPropertyPathEnum)33),
            new((EntityPropertyPathEnum)85),
            new((EntityPropertyPathEnum)230),
            new((EntityPropertyPathEnum)172),
        ]);
        /// <summary>
        /// Differs from the slab list only in the groups named on the class; every shared group
        /// keeps the constraint member it has there.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new([
            new(_entityPaths),
            new(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
            new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsStairCommon, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
        ]);
        /// <summary>
        /// One ObjectId, from IfcObjectDefinitionEnum value 180.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = [
            new((IfcObjectDefinitionEnum)180),
        ];
        /// <summary>
        /// Same version tag and construction as the slab record; only the fields passed in differ.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new(
            _descendants,
            new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3),
            new(),
            _groups
        );
    }

    /// <summary>
    /// Stair-flight record. Its group list matches the stair one, except that
    /// PathsStairFlightCommon replaces PathsStairCommon. Its entity path list is the longest in
    /// this file.
    /// </summary>
    private static class IfcStairFlightInfo {
        /// <summary>
        /// Nine entries: the usual four leading values, then five more (82, 83, 210, 243, 171).
        /// ReadOnlyCollection wraps the list without reordering it, so the order stays as written.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new([
            new((EntityPropertyPathEnum)79),
            new((EntityPropertyPathEnum)33),
            new((EntityPropertyPathEnum)85),
            new((EntityPropertyPathEnum)230),
            new((EntityPropertyPathEnum)82),
            new((EntityPropertyPathEnum)83),
            new((EntityPropertyPathEnum)210),
            new((EntityPropertyPathEnum)243),
            new((EntityPropertyPathEnum)171),
        ]);
        /// <summary>
        /// Same group order as the stair list, with the stair-flight common group in the slot the
        /// stair-common group takes there.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new([
            new(_entityPaths),
            new(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
            new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsStairFlightCommon, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
        ]);
        /// <summary>
        /// One ObjectId, from IfcObjectDefinitionEnum value 181.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = [
            new((IfcObjectDefinitionEnum)181),
        ];
        /// <summary>
        /// Built like the stair record, with version values 1, 2 and 3 and the same no-argument
        /// third parameter.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new(
            _descendants,
            new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3),
            new(),
            _groups
        );
    }

    /// <summary>
    /// Track-element record. It drops the concrete and precast groups that the other three share
    /// and adds sleeper and derailer groups. It is the only class here tagged with a single
    /// IfcVersion.
    /// </summary>
    private static class IfcTrackElementInfo {
        /// <summary>
        /// The leading four values as elsewhere, then 365 as the one entry that belongs to this
        /// record alone.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new([
            new((EntityPropertyPathEnum)79),
            new((EntityPropertyPathEnum)33),
            new((EntityPropertyPathEnum)85),
            new((EntityPropertyPathEnum)230),
            new((EntityPropertyPathEnum)365),
        ]);
        /// <summary>
        /// The three track-element groups use constraint members that appear nowhere else in this
        /// file. Both sleeper groups, occurrence and type, share X061bd39d, and the derailer group
        /// takes X22b5bd7b. The general groups keep the same pairings as in the other records.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new([
            new(_entityPaths),
            new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
            new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
            new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
            new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
            new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsTrackElementOccurrenceSleeper, ObjectDefConstraints.X061bd39d),
            new(PsetInfo.PathsTrackElementTypeDerailer, ObjectDefConstraints.X22b5bd7b),
            new(PsetInfo.PathsTrackElementTypeSleeper, ObjectDefConstraints.X061bd39d),
            new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
            new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
        ]);
        /// <summary>
        /// One ObjectId, from IfcObjectDefinitionEnum value 432.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = [
            new((IfcObjectDefinitionEnum)432),
        ];
        /// <summary>
        /// The version tag holds only IfcVersion 3, unlike the 1, 2, 3 tag on the other three
        /// records. The remaining arguments are built the same way as theirs.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new(
            _descendants,
            new IfcVersionTag((IfcVersion)3),
            new(),
            _groups
        );
    }

}
