/*
 * Builds static lookup records of type DeclarationTable.ObjectDefInfo for four IFC object
 * definitions. Each record sits in the public Info field of a private nested class inside the
 * partial ObjectInfo. A record combines a set of ObjectId values passed as descendants, two
 * IfcVersionTag values and, for three of the four classes, a read-only list of property groups. In
 * each list, the first group pairs entity property paths with a null constraint, and every later
 * group pairs a PsetInfo path list with an ObjectDefConstraints member. All fields are static
 * readonly initializers, so they run once per nested class during type initialization, and each
 * must come after the fields it reads.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Holds the record for the interceptor definition. It is the only record here whose first
        /// version tag leaves out IFC2x3 and names just IFC4 and IFC4x3.
        /// </summary>
        private static class IfcInterceptorInfo
        {
            /// <summary>
            /// Entity-level property paths, given as raw EntityPropertyPathEnum values. The first
            /// four, 79, 33, 85 and 230, appear in the same order in the assembly and part tables;
            /// only the entries after them differ (295 here). Wrapping the array in
            /// ReadOnlyCollection blocks changes through this field, since nothing else holds the
            /// array.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)85), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)295) });
            /// <summary>
            /// Group list handed to Info. Entry zero is the entity path list with a null
            /// constraint, and the rest are PsetInfo path lists kept in name order, each tied to an
            /// ObjectDefConstraints member. Several lists share one member; for example, Condition
            /// and ServiceLife both use Xb49a920b. This initializer reads _entityPaths, so it must
            /// stay below that field: static initializers run in textual order, and a field
            /// declared later would still be null here.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsInterceptorTypeCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });
            /// <summary>
            /// Descendant set with a single id, 303. It is built as a mutable HashSet and passed
            /// straight into Info.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){new ObjectId((IfcObjectDefinitionEnum)303)};
            /// <summary>
            /// Declared last because it reads all three fields above. The second IfcVersionTag is
            /// left at its default, while the first names IFC4 and IFC4x3.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
        }
        /// <summary>
        /// Holds the record for element assemblies, whose group list is the longest in this file.
        /// Besides the common maintenance, environmental and manufacturer sets shared with the
        /// other records, it adds eleven ElementAssemblyType entries.
        /// </summary>
        private static class IfcElementAssemblyInfo
        {
            /// <summary>
            /// Six entity paths instead of five: after the shared 79, 33, 85 and 230 it adds 12 and
            /// 130.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)85), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)12), new FullPropertyPathId((EntityPropertyPathEnum)130) });
            /// <summary>
            /// Same layout as the other group lists: entity paths first with null, then PsetInfo
            /// lists in name order. Cantilever, OCSSuspension and SteadyDevice share X8d926c5d, and
            /// HeadSpan and SupportingAssembly share X3e228619. Changing one of those members
            /// therefore affects every group that names it, here and in any other table using it.
            /// The _entityPaths-before-_groups ordering rule applies here too.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeCantilever, ObjectDefConstraints.X8d926c5d), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeDilatationPanel, ObjectDefConstraints.Xad9686aa), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeHeadSpan, ObjectDefConstraints.X3e228619), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeMast, ObjectDefConstraints.X7878664a), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeOCSSuspension, ObjectDefConstraints.X8d926c5d), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeRigidFrame, ObjectDefConstraints.Xa918f2f7), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeSteadyDevice, ObjectDefConstraints.X8d926c5d), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeSupportingAssembly, ObjectDefConstraints.X3e228619), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeTrackPanel, ObjectDefConstraints.X33d6e227), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeTractionSwitchingAssembly, ObjectDefConstraints.X12b3e593), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementAssemblyTypeTurnoutPanel, ObjectDefConstraints.Xcd92a8b0), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsMarkerGeneral, ObjectDefConstraints.X5ac5aa85), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsSumpBusterCommon, ObjectDefConstraints.X633f051c), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsTrafficCalmingDeviceCommon, ObjectDefConstraints.Xa5f3cbea), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });
            /// <summary>
            /// Single descendant id, 76, passed into Info as the descendants argument.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){new ObjectId((IfcObjectDefinitionEnum)76)};
            /// <summary>
            /// Marked for all three versions, IFC2x3, IFC4 and IFC4x3, with a default second tag,
            /// as in the interceptor record.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4, IfcVersion.IFC4x3),
                default(IfcVersionTag),
                _groups);
        }
        /// <summary>
        /// The only record here with no property groups. It declares no entity path or group fields
        /// and passes null for the groups argument.
        /// </summary>
        private static class IfcElementComponentInfo
        {
            /// <summary>
            /// Largest descendant set in this file, with fifteen ids. It contains 16, the same id
            /// that IfcBuildingElementPartInfo lists as its only descendant. A HashSet ignores
            /// repeated entries, so adding an id that is already present would leave the set and
            /// its count unchanged.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){new ObjectId((IfcObjectDefinitionEnum)77), new ObjectId((IfcObjectDefinitionEnum)16), new ObjectId((IfcObjectDefinitionEnum)49), new ObjectId((IfcObjectDefinitionEnum)87), new ObjectId((IfcObjectDefinitionEnum)399), new ObjectId((IfcObjectDefinitionEnum)125), new ObjectId((IfcObjectDefinitionEnum)161), new ObjectId((IfcObjectDefinitionEnum)160), new ObjectId((IfcObjectDefinitionEnum)162), new ObjectId((IfcObjectDefinitionEnum)211), new ObjectId((IfcObjectDefinitionEnum)212), new ObjectId((IfcObjectDefinitionEnum)430), new ObjectId((IfcObjectDefinitionEnum)426), new ObjectId((IfcObjectDefinitionEnum)438), new ObjectId((IfcObjectDefinitionEnum)361)};
            /// <summary>
            /// Unlike the other three records, the second tag is not default; it names the same
            /// three versions as the first. The group argument is null rather than an empty list,
            /// which sets this record apart from the others.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4, IfcVersion.IFC4x3),
                new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4, IfcVersion.IFC4x3),
                null);
        }
        /// <summary>
        /// Holds the record for building element parts. Its groups include three concrete sets and
        /// a precast set that the interceptor and assembly records do not list.
        /// </summary>
        private static class IfcBuildingElementPartInfo
        {
            /// <summary>
            /// Five entity paths: the shared four (79, 33, 85, 230) followed by 272 in place of the
            /// interceptor's 295.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)85), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)272) });
            /// <summary>
            /// Group list in the same shape as the others. It uses ElementComponentCommon where the
            /// assembly list uses ElementAssemblyCommon, and both are tied to Xb49a920b. As
            /// elsewhere, it must be declared after _entityPaths so the first group does not
            /// receive a null path list.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });
            /// <summary>
            /// Single descendant id, 16, which also appears in the component record's fifteen-id
            /// set.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){new ObjectId((IfcObjectDefinitionEnum)16)};
            /// <summary>
            /// Same version tags as the assembly record: IFC2x3, IFC4 and IFC4x3 in the first tag,
            /// default in the second. It is declared last so that _descendants and _groups are
            /// already built.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2x3, IfcVersion.IFC4, IfcVersion.IFC4x3),
                default(IfcVersionTag),
                _groups);
        }
    }

}
