/*
 * Declares static metadata for five IFC type entities: signal, space heater, stack terminal, waste
 * terminal and flow treatment device types. Each is a private nested static class that exposes one
 * DeclarationTable.ObjectDefInfo named Info. For the first four, Info combines a set of ObjectIds,
 * an IfcVersionTag of schema versions, and an ordered list of property groups. That list holds one
 * group of entity attribute paths with a default constraint, then pset path groups from PsetInfo,
 * each paired with an ObjectDefConstraints value. Static fields in each class are initialized top
 * to bottom, so every field refers only to fields declared above it.
 */
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Metadata for IfcSignalType. It is the only class in this file whose version tag lists
        /// just IFC4X3. Besides the pset groups shared by all four group lists here, it adds the
        /// railway signal aspect, railway signal type and signal frame groups.
        /// </summary>
        private static class IfcSignalTypeInfo
        {
            /// <summary>
            /// Entity attribute paths: representation context, GlobalId, Name, Tag, the generic
            /// predefined-type enum and the signal-specific predefined-type enum. The
            /// ReadOnlyCollection wrapper keeps holders of this reference from adding or removing
            /// paths. This field must stay above _groups, because static initializers run in
            /// declaration order and _groups would otherwise capture null.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[] { new FullPropertyPathId(EntityPropertyPathEnum.ContextOfItemsRep), new FullPropertyPathId(EntityPropertyPathEnum.GlobalId), new FullPropertyPathId(EntityPropertyPathEnum.Name), new FullPropertyPathId(EntityPropertyPathEnum.Tag), new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnum), new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeSignalTypeEnum) });
            /// <summary>
            /// Ordered property groups. The entity paths come first with a default constraint, then
            /// PsetInfo path collections sorted by pset name, each with the ObjectDefConstraints
            /// value it is declared under. The shared psets carry the same constraint values in all
            /// four lists of this file. Editing one list does not change the others.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            { new DeclarationTable.PropertyGroup(_entityPaths, default),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsRailwaySignalAspect, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsRailwaySignalType, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsSignalFrame, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), });
            /// <summary>
            /// Holds only IfcSignalType itself, so no subtype shares this entry. Because this is a
            /// HashSet, a repeated ObjectId would be stored once.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcSignalType) };
            /// <summary>
            /// Declared last so that _descendants and _groups are already assigned when the
            /// constructor runs; moving it above them would pass null. The third argument is
            /// default here, while the flow treatment device entry passes a second version tag in
            /// that position. Info is public, but the enclosing class is private, so it is
            /// reachable only from inside ObjectInfo and its other partial parts.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4X3), default, _groups);
        }
        /// <summary>
        /// Metadata for IfcSpaceHeaterType, tagged for IFC2X3, IFC4 and IFC4X3. On top of the
        /// shared groups it adds the common, convector, hydronic and radiator space heater psets.
        /// </summary>
        private static class IfcSpaceHeaterTypeInfo
        {
            /// <summary>
            /// Same five leading paths as the other entity lists here, ending with the space-heater
            /// predefined-type enum instead of the signal one. It is declared before _groups for
            /// the same initializer-order reason.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[] { new FullPropertyPathId(EntityPropertyPathEnum.ContextOfItemsRep), new FullPropertyPathId(EntityPropertyPathEnum.GlobalId), new FullPropertyPathId(EntityPropertyPathEnum.Name), new FullPropertyPathId(EntityPropertyPathEnum.Tag), new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnum), new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeSpaceHeaterTypeEnum) });
            /// <summary>
            /// The space heater groups fall in alphabetical place between ServiceLife and Tolerance
            /// rather than at the end. The common group reuses X4eebe940 and the hydronic group
            /// reuses X3d587489, values also paired with shared psets. The convector and radiator
            /// groups get values used nowhere else in this file.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            { new DeclarationTable.PropertyGroup(_entityPaths, default),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHeaterTypeCommon, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHeaterTypeConvector, ObjectDefConstraints.X46fc6857),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHeaterTypeHydronic, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsSpaceHeaterTypeRadiator, ObjectDefConstraints.Xe723a3ea),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), });
            /// <summary>
            /// Holds only IfcSpaceHeaterType. Unlike the flow treatment device entry, no subtype
            /// ObjectIds are listed with it.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcSpaceHeaterType) };
            /// <summary>
            /// Same constructor shape as the signal entry: descendants, one version tag, default,
            /// then groups. The tag lists IFC2X3, IFC4 and IFC4X3 instead of IFC4X3 alone.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), default, _groups);
        }
        /// <summary>
        /// Metadata for IfcStackTerminalType, tagged for the same three versions as the space
        /// heater entry. Its only type-specific pset group is the stack terminal common set.
        /// </summary>
        private static class IfcStackTerminalTypeInfo
        {
            /// <summary>
            /// Entity paths matching the other classes except the last entry, which is the
            /// stack-terminal predefined-type enum. It must remain above _groups so the first group
            /// does not receive null.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[] { new FullPropertyPathId(EntityPropertyPathEnum.ContextOfItemsRep), new FullPropertyPathId(EntityPropertyPathEnum.GlobalId), new FullPropertyPathId(EntityPropertyPathEnum.Name), new FullPropertyPathId(EntityPropertyPathEnum.Tag), new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnum), new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeStackTerminalTypeEnum) });
            /// <summary>
            /// The first group pairs the entity paths with default, as in every group list here.
            /// StackTerminalTypeCommon sits between ServiceLife and Tolerance by name. It takes
            /// Xb49a920b, the same value paired with Condition, the two environmental impact groups
            /// and ServiceLife.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] { 
              new DeclarationTable.PropertyGroup(_entityPaths, default),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsStackTerminalTypeCommon, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), });
            /// <summary>
            /// Holds only IfcStackTerminalType. Membership in this set determines which ObjectIds
            /// this Info entry is built for.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcStackTerminalType) };
            /// <summary>
            /// Built after _descendants and _groups so both are non-null. The arguments mirror the
            /// space heater entry, so the two differ only in their sets and group lists.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), default, _groups);
        }
        /// <summary>
        /// Metadata for IfcWasteTerminalType, with the longest group list in the file. It holds the
        /// shared groups plus a common waste terminal pset and ten variant psets, running from
        /// floor trap to waste trap.
        /// </summary>
        private static class IfcWasteTerminalTypeInfo
        {
            /// <summary>
            /// Entity paths ending with the waste-terminal predefined-type enum. The first five
            /// entries are identical across all four entity lists in this file.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[] { new FullPropertyPathId(EntityPropertyPathEnum.ContextOfItemsRep), new FullPropertyPathId(EntityPropertyPathEnum.GlobalId), new FullPropertyPathId(EntityPropertyPathEnum.Name), new FullPropertyPathId(EntityPropertyPathEnum.Tag), new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnum), new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeWasteTerminalTypeEnum) });
            /// <summary>
            /// The waste terminal pset names sort after Warranty, so these groups close the list
            /// instead of sitting mid-list as in the other classes. The common set shares Xb49a920b
            /// with other groups. Each of the ten variant psets has an ObjectDefConstraints value
            /// that appears nowhere else in this file, so every variant carries its own constraint.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            { new DeclarationTable.PropertyGroup(_entityPaths, default),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeCommon, ObjectDefConstraints.Xb49a920b),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeFloorTrap, ObjectDefConstraints.X9d1fcc52),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeFloorWaste, ObjectDefConstraints.Xd7d0c2d5),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeGreaseInterceptor, ObjectDefConstraints.X14709c55),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeGullySump, ObjectDefConstraints.Xba192bef),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeGullyTrap, ObjectDefConstraints.Xf36dc8ea),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeOilInterceptor, ObjectDefConstraints.X317260a8),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypePetrolInterceptor, ObjectDefConstraints.Xc51bc24f),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeRoofDrain, ObjectDefConstraints.Xdecfcefb),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeWasteDisposalUnit, ObjectDefConstraints.X6fec13e8),
              new DeclarationTable.PropertyGroup(PsetInfo.PathsWasteTerminalTypeWasteTrap, ObjectDefConstraints.Xb5fa7fea)});
            /// <summary>
            /// Holds only IfcWasteTerminalType. Because this is a HashSet, its element order
            /// carries no meaning.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcWasteTerminalType) };
            /// <summary>
            /// Declared last among the fields so that _descendants and _groups exist when it runs.
            /// It uses the same three-version tag and default third argument as the stack terminal
            /// and space heater entries.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), default, _groups);
        }
        /// <summary>
        /// Unlike the four classes above, it declares no entity paths or property groups. It covers
        /// a family of type entities and passes default where the others pass _groups.
        /// </summary>
        private static class IfcFlowTreatmentDeviceTypeInfo
        {
            /// <summary>
            /// Five ObjectIds: the flow treatment device type itself plus the duct silencer,
            /// electric flow treatment device, filter and interceptor types. Listing order does not
            /// matter because HashSet is unordered, and a repeated id would collapse to one entry.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcFlowTreatmentDeviceType),
            new ObjectId(IfcObjectDefinitionEnum.IfcDuctSilencerType),
            new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDeviceType),
            new ObjectId(IfcObjectDefinitionEnum.IfcFilterType),
            new ObjectId(IfcObjectDefinitionEnum.IfcInterceptorType) };
            /// <summary>
            /// Passes the same three-version IfcVersionTag twice, in the second and third
            /// positions, where the other entries pass one tag and then default. The fourth
            /// position receives default instead of a group list. _descendants is declared above,
            /// so it is assigned before this initializer runs.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), default);
        }
    }
}
