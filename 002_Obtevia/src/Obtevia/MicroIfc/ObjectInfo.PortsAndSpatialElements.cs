/*
 * Declares fixed metadata for nine object definitions, each held in the Info field of a private
 * nested class so that only other code inside ObjectInfo can read it. Each record is a
 * DeclarationTable.ObjectDefInfo built from four things: a set of ObjectId values, two
 * IfcVersionTag values, and an optional list of property groups. Each group pairs a collection of
 * property paths with a constraint brought in from ObjectDefConstraints. The five classes with
 * groups start their list with their own entity-path collection and pass default(IfcVersionTag) as
 * the second tag. The four without groups pass null and repeat the first tag. All of it is built
 * during type initialization, and because static initializers run in textual order, each field is
 * declared after every field it reads.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Obtevia.MicroIfc.ObjectInfo.ObjectDefConstraints;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Info is the only member meant to be read from outside. Its fields are set no later than
        /// the first read of Info and are not reassigned afterwards.
        /// </summary>
        private static class IfcVirtualElementInfo
        {
            /// <summary>
            /// Holds the entity-level property paths. The leading ids 79, 33 and 85 open every
            /// entity-path list here, while 230 and 368 appear in no other list. The array is
            /// wrapped at once and never referenced again, so the list's contents stay as written.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[5]
            {
                new FullPropertyPathId((EntityPropertyPathEnum)79),
                new FullPropertyPathId((EntityPropertyPathEnum)33),
                new FullPropertyPathId((EntityPropertyPathEnum)85),
                new FullPropertyPathId((EntityPropertyPathEnum)230),
                new FullPropertyPathId((EntityPropertyPathEnum)368)
            });

            /// <summary>
            /// Must stay below _entityPaths, because static initializers run in textual order. If
            /// the order were swapped, the first group would capture a still-null _entityPaths. The
            /// explicit length 29 must equal the number of entries or the code won't compile, so
            /// adding or dropping a group means changing it too. The entity-path group comes first
            /// and is the only one with a null constraint; the rest follow in name order. A
            /// PsetInfo collection's constraint belongs to this class, not to the collection:
            /// PathsWarranty takes X4eebe940 here but X3d587489 in IfcDistributionPortInfo.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[29]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProvisionForVoid, X61f7f188),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, X4eebe940)
            });

            /// <summary>
            /// Holds a single id. Collection-initializer entries go through HashSet.Add, so an id
            /// written twice is silently dropped, as judged by ObjectId's own equality, instead of
            /// raising an error.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                new ObjectId((IfcObjectDefinitionEnum)223)
            };

            /// <summary>
            /// The arguments, in order, are the id set, a tag listing IfcVersion values 1, 2 and 3,
            /// an empty default tag, and the groups. Both fields it reads are declared above, so
            /// neither is null when this runs.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Carries no property groups; its record lists only ids and version tags.
        /// </summary>
        private static class IfcPortInfo
        {
            /// <summary>
            /// Id 59 here is also the only id of IfcDistributionPortInfo. The two sets are written
            /// out separately, so editing one never updates the other.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                new ObjectId((IfcObjectDefinitionEnum)144),
                new ObjectId((IfcObjectDefinitionEnum)59)
            };

            /// <summary>
            /// This is the shape used by every class here without groups: null for the groups, and
            /// a second tag that repeats the first instead of default. A new entry should follow
            /// whichever of the two shapes matches whether it has groups.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), null);
        }

        private static class IfcDistributionPortInfo
        {
            /// <summary>
            /// Keeps the shared leading 79, 33 and 85, then adds 47, 284 and 324, which no other
            /// list here uses.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[6]
            {
                new FullPropertyPathId((EntityPropertyPathEnum)79),
                new FullPropertyPathId((EntityPropertyPathEnum)33),
                new FullPropertyPathId((EntityPropertyPathEnum)85),
                new FullPropertyPathId((EntityPropertyPathEnum)47),
                new FullPropertyPathId((EntityPropertyPathEnum)284),
                new FullPropertyPathId((EntityPropertyPathEnum)324)
            });

            /// <summary>
            /// Sits after _entityPaths for the same initialization-order reason as in the other
            /// classes, and its length of 16 has to match the entries. Each of the three
            /// DistributionPortType collections takes a different constraint (Xa994e966, Xe928535e,
            /// X3ea21ed2). By contrast, PathsDistributionPortDuct and PathsDistributionPortPipe
            /// both take X3d587489.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[16]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDesignPoint, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionPortCommon, Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionPortDuct, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionPortPipe, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionPortTypeCable, Xa994e966),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionPortTypeDuct, Xe928535e),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionPortTypePipe, X3ea21ed2),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWiredCommunicationPortCommon, Xd58b70de)
            });

            /// <summary>
            /// Holds only id 59, which IfcPortInfo's set lists as well.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                new ObjectId((IfcObjectDefinitionEnum)59)
            };

            /// <summary>
            /// Uses the group-carrying shape with versions 1, 2 and 3, the same as
            /// IfcVirtualElementInfo.Info.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Holds the widest id set here and no groups.
        /// </summary>
        private static class IfcSpatialElementInfo
        {
            /// <summary>
            /// Contains twenty ids. Sixteen are those of IfcSpatialStructureElementInfo, two (291
            /// and 290) are those of IfcExternalSpatialStructureElementInfo, and 334 and 336 appear
            /// in no other set. The sets are kept in step by hand, since nothing derives one from
            /// another, so an id added to a narrower set must be added here too.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                new ObjectId((IfcObjectDefinitionEnum)334),
                new ObjectId((IfcObjectDefinitionEnum)291),
                new ObjectId((IfcObjectDefinitionEnum)290),
                new ObjectId((IfcObjectDefinitionEnum)177),
                new ObjectId((IfcObjectDefinitionEnum)20),
                new ObjectId((IfcObjectDefinitionEnum)391),
                new ObjectId((IfcObjectDefinitionEnum)374),
                new ObjectId((IfcObjectDefinitionEnum)13),
                new ObjectId((IfcObjectDefinitionEnum)407),
                new ObjectId((IfcObjectDefinitionEnum)420),
                new ObjectId((IfcObjectDefinitionEnum)424),
                new ObjectId((IfcObjectDefinitionEnum)392),
                new ObjectId((IfcObjectDefinitionEnum)375),
                new ObjectId((IfcObjectDefinitionEnum)393),
                new ObjectId((IfcObjectDefinitionEnum)408),
                new ObjectId((IfcObjectDefinitionEnum)421),
                new ObjectId((IfcObjectDefinitionEnum)425),
                new ObjectId((IfcObjectDefinitionEnum)170),
                new ObjectId((IfcObjectDefinitionEnum)173),
                new ObjectId((IfcObjectDefinitionEnum)336)
            };

            /// <summary>
            /// Both tags list only versions 2 and 3. IfcSpatialStructureElementInfo, whose ids this
            /// set contains, lists 1, 2 and 3.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), new IfcVersionTag((IfcVersion)2, (IfcVersion)3), null);
        }

        private static class IfcExternalSpatialStructureElementInfo
        {
            /// <summary>
            /// Both ids also appear in IfcSpatialElementInfo's set, and 290 is the only id of
            /// IfcExternalSpatialElementInfo.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                new ObjectId((IfcObjectDefinitionEnum)291),
                new ObjectId((IfcObjectDefinitionEnum)290)
            };

            /// <summary>
            /// Lists versions 2 and 3 in both tags, matching IfcSpatialElementInfo.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), new IfcVersionTag((IfcVersion)2, (IfcVersion)3), null);
        }

        private static class IfcExternalSpatialElementInfo
        {
            /// <summary>
            /// Shares its first four ids (79, 33, 85, 71) with IfcFacilityInfo's list but ends with
            /// 290 instead of 22.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[5]
            {
                new FullPropertyPathId((EntityPropertyPathEnum)79),
                new FullPropertyPathId((EntityPropertyPathEnum)33),
                new FullPropertyPathId((EntityPropertyPathEnum)85),
                new FullPropertyPathId((EntityPropertyPathEnum)71),
                new FullPropertyPathId((EntityPropertyPathEnum)290)
            });

            /// <summary>
            /// Its length of 20 must match the entries. The space-related collections are the same
            /// ones IfcBuildingStoreyInfo and IfcFacilityInfo use, but the constraints differ.
            /// PathsAirSideSystemInformation takes X6e8050bf here against X596486ad there, and
            /// PathsThermalLoadAggregate and PathsThermalLoadDesignCriteria take Xef5ebae3 against
            /// X9e5658a1. A row copied between these classes therefore needs its constraint
            /// checked.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[20]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, Xef5ebae3),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, Xef5ebae3),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, X3d587489)
            });

            /// <summary>
            /// Holds only id 290, which both external spatial sets above also list.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                new ObjectId((IfcObjectDefinitionEnum)290)
            };

            /// <summary>
            /// Uses the group-carrying shape, but with versions 2 and 3 only.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
        }

        private static class IfcSpatialStructureElementInfo
        {
            /// <summary>
            /// Contains sixteen ids, all repeated in IfcSpatialElementInfo's set. They include the
            /// six ids of IfcFacilityInfo and the single id of IfcBuildingStoreyInfo.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                new ObjectId((IfcObjectDefinitionEnum)177),
                new ObjectId((IfcObjectDefinitionEnum)20),
                new ObjectId((IfcObjectDefinitionEnum)391),
                new ObjectId((IfcObjectDefinitionEnum)374),
                new ObjectId((IfcObjectDefinitionEnum)13),
                new ObjectId((IfcObjectDefinitionEnum)407),
                new ObjectId((IfcObjectDefinitionEnum)420),
                new ObjectId((IfcObjectDefinitionEnum)424),
                new ObjectId((IfcObjectDefinitionEnum)392),
                new ObjectId((IfcObjectDefinitionEnum)375),
                new ObjectId((IfcObjectDefinitionEnum)393),
                new ObjectId((IfcObjectDefinitionEnum)408),
                new ObjectId((IfcObjectDefinitionEnum)421),
                new ObjectId((IfcObjectDefinitionEnum)425),
                new ObjectId((IfcObjectDefinitionEnum)170),
                new ObjectId((IfcObjectDefinitionEnum)173)
            };

            /// <summary>
            /// Lists versions 1, 2 and 3 in both tags, wider than the 2 and 3 of
            /// IfcSpatialElementInfo even though that set contains all these ids.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), null);
        }

        private static class IfcBuildingStoreyInfo
        {
            /// <summary>
            /// Holds IfcFacilityInfo's five entity paths, in the same order, with 40 appended.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[6]
            {
                new FullPropertyPathId((EntityPropertyPathEnum)79),
                new FullPropertyPathId((EntityPropertyPathEnum)33),
                new FullPropertyPathId((EntityPropertyPathEnum)85),
                new FullPropertyPathId((EntityPropertyPathEnum)71),
                new FullPropertyPathId((EntityPropertyPathEnum)22),
                new FullPropertyPathId((EntityPropertyPathEnum)40)
            });

            /// <summary>
            /// Has 24 entries. These are the 23 groups of IfcFacilityInfo, with the same
            /// constraints and in the same order, plus PathsBuildingStoreyCommon in the first named
            /// slot after the entity group. The two lists are separate arrays, so changing a shared
            /// row in one does not change the other.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[24]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsBuildingStoreyCommon, X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, X9e5658a1),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, X9e5658a1),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, X3d587489)
            });

            /// <summary>
            /// Holds id 20, which also appears in IfcSpatialStructureElementInfo's and
            /// IfcSpatialElementInfo's sets.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                new ObjectId((IfcObjectDefinitionEnum)20)
            };

            /// <summary>
            /// Uses the group-carrying shape with versions 1, 2 and 3 and a default second tag.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
        }

        private static class IfcFacilityInfo
        {
            /// <summary>
            /// These five paths are exactly the first five of IfcBuildingStoreyInfo's six.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[5]
            {
                new FullPropertyPathId((EntityPropertyPathEnum)79),
                new FullPropertyPathId((EntityPropertyPathEnum)33),
                new FullPropertyPathId((EntityPropertyPathEnum)85),
                new FullPropertyPathId((EntityPropertyPathEnum)71),
                new FullPropertyPathId((EntityPropertyPathEnum)22)
            });

            /// <summary>
            /// Its length of 23 must match the entries. The list equals IfcBuildingStoreyInfo's
            /// groups without PathsBuildingStoreyCommon, so rows changed in one usually need the
            /// same change in the other.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[23]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsAirSideSystemInformation, X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPropertyAgreement, X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceAirHandlingDimensioning, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCommon, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceCoveringRequirements, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHVACDesign, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceLightingDesign, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceThermalLoad, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoad, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadAggregate, X9e5658a1),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, X9e5658a1),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, X3d587489)
            });

            /// <summary>
            /// All six ids are among IfcSpatialStructureElementInfo's sixteen and
            /// IfcSpatialElementInfo's twenty, and none is shared with IfcBuildingStoreyInfo.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
            {
                new ObjectId((IfcObjectDefinitionEnum)391),
                new ObjectId((IfcObjectDefinitionEnum)374),
                new ObjectId((IfcObjectDefinitionEnum)13),
                new ObjectId((IfcObjectDefinitionEnum)407),
                new ObjectId((IfcObjectDefinitionEnum)420),
                new ObjectId((IfcObjectDefinitionEnum)424)
            };

            /// <summary>
            /// The tag lists only IfcVersion value 3, the narrowest range here; every other tag
            /// also includes 2. The second tag is default, as in every group-carrying class.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)3), default(IfcVersionTag), _groups);
        }
    }
}
