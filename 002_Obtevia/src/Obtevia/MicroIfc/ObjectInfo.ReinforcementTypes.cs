/*
 * Builds static lookup data for six IFC type definitions. Each one lives in its own private nested
 * class, whose public Info field holds an ObjectDefInfo. Each descriptor combines a set of
 * ObjectIds, two IfcVersionTag values and, for all but the reinforcing element type, a list of
 * property groups. A property group pairs a read-only collection of property path ids with a
 * member of ObjectInfo.ObjectDefConstraints. The first group of each list holds the type's own
 * entity attribute paths with a null constraint, and the rest reuse path collections from
 * PsetInfo. Everything is computed once in static field initializers, so within each class the
 * fields must stay declared in dependency order.
 */
namespace Obtevia.MicroIfc
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    using static Obtevia.MicroIfc.DeclarationTable;

    /// <summary>
    /// Provides information about IFC Object Types.
    /// </summary>
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Descriptor for IfcImpactProtectionDeviceType, the only entry here whose first version
        /// tag lists IFC4ADD2 alone. The class is private, so its public Info field can be read
        /// only by code inside ObjectInfo, including the other parts of that partial class.
        /// </summary>
        private static class IfcImpactProtectionDeviceTypeInfo
        {
            /// <summary>
            /// Starts with the five entity paths shared by every type entry that has groups here
            /// (Name, Description, ApplicableOccurrence, Tag, ElementType), then the type's own
            /// PredefinedType path. Wrapping the array in a ReadOnlyCollection stops consumers from
            /// adding, removing or replacing entries. This field must stay above _groups, because
            /// C# runs static initializers in textual order and _groups would otherwise read null
            /// here.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
                new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.Name),
                    new FullPropertyPathId(EntityPropertyPathEnum.Description),
                    new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence),
                    new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                    new FullPropertyPathId(EntityPropertyPathEnum.ElementType),
                    new FullPropertyPathId(EntityPropertyPathEnum.ImpactProtectionDeviceTypePredefinedType)
                });

            /// <summary>
            /// The entity paths come first with a null constraint. After them comes one group per
            /// PsetInfo path collection, listed alphabetically, each paired with an
            /// ObjectDefConstraints member. Across all types in this file a given set keeps the
            /// same member: PathsCondition always goes with Xb49a920b and PathsWarranty with
            /// X4eebe940. The two sets found only in this list, PathsFenderCommon and
            /// PathsImpactProtectionDeviceTypeBumper, take X849c7d22 and X78167bfc. When adding a
            /// set, copy its member from another entry to keep that pairing consistent.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
                new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
                {
                    new DeclarationTable.PropertyGroup(_entityPaths, null),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFenderCommon, ObjectInfo.ObjectDefConstraints.X849c7d22),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsImpactProtectionDeviceTypeBumper, ObjectInfo.ObjectDefConstraints.X78167bfc),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
                });

            /// <summary>
            /// Holds only this type's own id. Membership checks in a HashSet go through ObjectId's
            /// equality and hash code, so two ids built from the same enum value count as one entry
            /// only if ObjectId compares them that way.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants =
                new HashSet<ObjectId>()
                {
                    new ObjectId(IfcObjectDefinitionEnum.IfcImpactProtectionDeviceType),
                };

            /// <summary>
            /// Declared last because it reads both _descendants and _groups; placed above either
            /// one, it would receive null for it. The second IfcVersionTag is built with no
            /// versions here. Only IfcReinforcingElementTypeInfo fills that tag.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info =
                new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4ADD2), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// Descriptor for IfcMechanicalFastenerType, the only entry here whose first version tag
        /// includes IFC2X3 alongside IFC4 and IFC4ADD2.
        /// </summary>
        private static class IfcMechanicalFastenerTypeInfo
        {
            /// <summary>
            /// The five shared entity paths, then PredefinedType, NominalDiameter and
            /// NominalLength. NominalDiameter is the same EntityPropertyPathEnum member used by
            /// IfcReinforcingBarTypeInfo, so both types expose it through one path id. Must stay
            /// above _groups, which captures it during static initialization.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
                new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.Name),
                    new FullPropertyPathId(EntityPropertyPathEnum.Description),
                    new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence),
                    new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                    new FullPropertyPathId(EntityPropertyPathEnum.ElementType),
                    new FullPropertyPathId(EntityPropertyPathEnum.MechanicalFastenerTypePredefinedType),
                    new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter),
                    new FullPropertyPathId(EntityPropertyPathEnum.NominalLength)
                });

            /// <summary>
            /// The longest group list in this file. Besides the twenty-five sets shared with the
            /// other types, it holds seven more, each with its own constraint member:
            /// PathsMechanicalFastenerAnchorBolt, PathsMechanicalFastenerBolt,
            /// PathsMechanicalFastenerCommon, PathsMechanicalFastenerOCSFitting,
            /// PathsMechanicalFastenerTypeRailFastening, PathsMechanicalFastenerTypeRailJoint and
            /// PathsVesselLineCommon. PathsMechanicalFastenerCommon pairs with Xef5ebae3, the same
            /// member given to the Common set of the bar, mesh and tendon anchor types.
            /// Alphabetical order places these seven among the shared sets, not at the end.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
                new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
                {
                    new DeclarationTable.PropertyGroup(_entityPaths, null),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerAnchorBolt, ObjectInfo.ObjectDefConstraints.Xbdd46c7b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerBolt, ObjectInfo.ObjectDefConstraints.X8e9e53f1),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerCommon, ObjectInfo.ObjectDefConstraints.Xef5ebae3),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerOCSFitting, ObjectInfo.ObjectDefConstraints.Xd86269cd),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerTypeRailFastening, ObjectInfo.ObjectDefConstraints.X25a4b204),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerTypeRailJoint, ObjectInfo.ObjectDefConstraints.Xd7d385b4),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsVesselLineCommon, ObjectInfo.ObjectDefConstraints.Xd8220cbf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
                });

            /// <summary>
            /// Holds only IfcMechanicalFastenerType; the descendant set of
            /// IfcReinforcingElementTypeInfo does not list this id.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants =
                new HashSet<ObjectId>()
                {
                    new ObjectId(IfcObjectDefinitionEnum.IfcMechanicalFastenerType),
                };

            /// <summary>
            /// The first tag lists three versions and the second is empty. Declared after
            /// _descendants and _groups, because static initialization would otherwise hand it null
            /// for whichever one came later.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info =
                new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4ADD2), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// A descriptor with no entity paths and no property groups. Its descendant set lists five
        /// other type ids besides its own, and its two version tags carry the same pair of
        /// versions.
        /// </summary>
        private static class IfcReinforcingElementTypeInfo
        {
            /// <summary>
            /// Contains IfcReinforcingElementType plus its IFC subtypes IfcReinforcingBarType,
            /// IfcReinforcingMeshType, IfcTendonAnchorType, IfcTendonConduitType and IfcTendonType.
            /// Three of these, the bar, mesh and tendon anchor types, also have their own Info
            /// entries in this file, and each of their descendant sets holds only itself.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants =
                new HashSet<ObjectId>()
                {
                    new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingElementType),
                    new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingBarType),
                    new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingMeshType),
                    new ObjectId(IfcObjectDefinitionEnum.IfcTendonAnchorType),
                    new ObjectId(IfcObjectDefinitionEnum.IfcTendonConduitType),
                    new ObjectId(IfcObjectDefinitionEnum.IfcTendonType),
                };

            /// <summary>
            /// Unlike every other entry here, both version tags hold IFC4 and IFC4ADD2, and null is
            /// passed where the other entries pass _groups. Info reads only _descendants, so that
            /// field is the only one that must be declared above it.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info =
                new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4ADD2), new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4ADD2), null);
        }

        /// <summary>
        /// Descriptor for IfcReinforcingBarType, listed for IFC4 and IFC4ADD2, with a group list
        /// built the same way as the mesh and tendon anchor entries below.
        /// </summary>
        private static class IfcReinforcingBarTypeInfo
        {
            /// <summary>
            /// The five shared paths, then PredefinedType, the bar's NominalDiameter,
            /// CrossSectionArea, BarLength and BarSurface, and the bending data BendingShapeCode
            /// and BendingParameters. IfcReinforcingMeshTypeInfo also lists those two bending
            /// paths. Must precede _groups for static initialization order.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
                new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.Name),
                    new FullPropertyPathId(EntityPropertyPathEnum.Description),
                    new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence),
                    new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                    new FullPropertyPathId(EntityPropertyPathEnum.ElementType),
                    new FullPropertyPathId(EntityPropertyPathEnum.ReinforcingBarTypePredefinedType),
                    new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter),
                    new FullPropertyPathId(EntityPropertyPathEnum.CrossSectionArea),
                    new FullPropertyPathId(EntityPropertyPathEnum.BarLength),
                    new FullPropertyPathId(EntityPropertyPathEnum.BarSurface),
                    new FullPropertyPathId(EntityPropertyPathEnum.BendingShapeCode),
                    new FullPropertyPathId(EntityPropertyPathEnum.BendingParameters),
                });

            /// <summary>
            /// The twenty-five shared property sets plus PathsReinforcingBarCommon, which sorts
            /// between PathsQuantityTakeOff and PathsReliability and pairs with Xef5ebae3. The
            /// shared sets keep the same constraint members as in every other list here, so a
            /// change to one set's pairing would normally be repeated in each type.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
                new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
                {
                    new DeclarationTable.PropertyGroup(_entityPaths, null),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReinforcingBarCommon, ObjectInfo.ObjectDefConstraints.Xef5ebae3),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
                });

            /// <summary>
            /// Holds only IfcReinforcingBarType, though the same id also appears in the descendant
            /// set of IfcReinforcingElementTypeInfo.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants =
                new HashSet<ObjectId>()
                {
                    new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingBarType),
                };

            /// <summary>
            /// Same version pair as the parent reinforcing element entry, but with an empty second
            /// tag and a real group list. Must stay after _descendants and _groups so both are
            /// assigned when it is built.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info =
                new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4ADD2), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// Descriptor for IfcReinforcingMeshType, listed for IFC4 and IFC4ADD2. Its structure
        /// matches the bar entry, with mesh-specific attribute paths and common set.
        /// </summary>
        private static class IfcReinforcingMeshTypeInfo
        {
            /// <summary>
            /// The five shared paths and PredefinedType, then MeshLength and MeshWidth. Next come
            /// three longitudinal and transverse pairs (bar nominal diameter, bar cross-section
            /// area, bar spacing), each with the longitudinal member first, and last the two
            /// bending paths shared with the bar type. Declared before _groups, which reads it.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
                new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.Name),
                    new FullPropertyPathId(EntityPropertyPathEnum.Description),
                    new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence),
                    new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                    new FullPropertyPathId(EntityPropertyPathEnum.ElementType),
                    new FullPropertyPathId(EntityPropertyPathEnum.ReinforcingMeshTypePredefinedType),
                    new FullPropertyPathId(EntityPropertyPathEnum.MeshLength),
                    new FullPropertyPathId(EntityPropertyPathEnum.MeshWidth),
                    new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarNominalDiameter),
                    new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarNominalDiameter),
                    new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarCrossSectionArea),
                    new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarCrossSectionArea),
                    new FullPropertyPathId(EntityPropertyPathEnum.LongitudinalBarSpacing),
                    new FullPropertyPathId(EntityPropertyPathEnum.TransverseBarSpacing),
                    new FullPropertyPathId(EntityPropertyPathEnum.BendingShapeCode),
                    new FullPropertyPathId(EntityPropertyPathEnum.BendingParameters),
                });

            /// <summary>
            /// The twenty-five shared sets plus PathsReinforcingMeshCommon, which sorts after
            /// PathsQuantityTakeOff and pairs with Xef5ebae3, like the other Common sets of the
            /// reinforcing types. The entity group is still first with a null constraint.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
                new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
                {
                    new DeclarationTable.PropertyGroup(_entityPaths, null),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReinforcingMeshCommon, ObjectInfo.ObjectDefConstraints.Xef5ebae3),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
                });

            /// <summary>
            /// Holds only IfcReinforcingMeshType; the same id is also listed under
            /// IfcReinforcingElementTypeInfo.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants =
                new HashSet<ObjectId>()
                {
                    new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingMeshType),
                };

            /// <summary>
            /// Same version pair as the bar entry, with an empty second tag. Must stay below
            /// _descendants and _groups so neither is read before it is assigned.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info =
                new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4ADD2), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// Descriptor for IfcTendonAnchorType, listed for IFC4 and IFC4ADD2. Among the
        /// tendon-related ids in the reinforcing element descendant set, this is the only one with
        /// its own entry in this file.
        /// </summary>
        private static class IfcTendonAnchorTypeInfo
        {
            /// <summary>
            /// Like the impact protection device entry, only the five shared paths plus the type's
            /// PredefinedType path, with no other attribute paths. Must be declared above _groups.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
                new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.Name),
                    new FullPropertyPathId(EntityPropertyPathEnum.Description),
                    new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence),
                    new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                    new FullPropertyPathId(EntityPropertyPathEnum.ElementType),
                    new FullPropertyPathId(EntityPropertyPathEnum.TendonAnchorTypePredefinedType),
                });

            /// <summary>
            /// The twenty-five shared sets plus PathsTendonAnchorCommon, which sorts between
            /// PathsServiceLife and PathsTolerance and pairs with Xef5ebae3. Keeping the
            /// alphabetical order makes the lists easy to compare across type entries.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
                new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
                {
                    new DeclarationTable.PropertyGroup(_entityPaths, null),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsTendonAnchorCommon, ObjectInfo.ObjectDefConstraints.Xef5ebae3),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                    new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
                });

            /// <summary>
            /// Holds only IfcTendonAnchorType; the same id also appears in the descendant set of
            /// IfcReinforcingElementTypeInfo.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants =
                new HashSet<ObjectId>()
                {
                    new ObjectId(IfcObjectDefinitionEnum.IfcTendonAnchorType),
                };

            /// <summary>
            /// Built from the fields above it, with the IFC4 and IFC4ADD2 pair and an empty second
            /// tag, the same pattern as the bar and mesh entries.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info =
                new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4ADD2), new IfcVersionTag(), _groups);
        }
    }
}
