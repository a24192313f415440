/*
 * Declares, for four IFC type objects, which property paths belong to each and which constraint
 * goes with each group of paths, as static tables read through each nested class's Info field.
 * Each nested class first lists six entity attribute paths and makes them the first group of its
 * property-group list. It then adds one group per property set taken from PsetInfo. Last, it
 * combines that list with a one-member object set and a version tag into a
 * DeclarationTable.ObjectDefInfo. The classes keep no state of their own beyond these read-only
 * fields and point at the same PsetInfo and ObjectDefConstraints members. Within each class the
 * fields must stay in their written order, because C# runs static field initializers top to
 * bottom.
 */
namespace Obtevia.MicroIfc
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Holds the table for IfcFireSuppressionTerminalType, which has the longest group list
        /// here at 39 groups. Five FireSuppressionTerminalType property sets (breeching inlet,
        /// common, fire hydrant, hose reel, sprinkler) are added to the 33 sets it shares with the
        /// other three classes, plus the entity group. Being private and nested, this class and its
        /// Info can be reached only from code inside ObjectInfo, including the other parts of that
        /// partial class.
        /// </summary>
        private static class IfcFireSuppressionTerminalTypeInfo
        {
            /// <summary>
            /// Six entity attribute paths. Five of them (Location, Axis, Name, Description,
            /// OwnerHistoryCreationDate) are the same in all four classes here; only the sixth, the
            /// PredefinedType path, names this type. The array is wrapped in a ReadOnlyCollection,
            /// so code holding the list cannot add or remove paths through it. It must stay above
            /// _groups, which reads it in its own initializer; if it were moved below, _groups
            /// would capture null for the entity group.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.Location),
                new FullPropertyPathId(EntityPropertyPathEnum.Axis),
                new FullPropertyPathId(EntityPropertyPathEnum.Name),
                new FullPropertyPathId(EntityPropertyPathEnum.Description),
                new FullPropertyPathId(EntityPropertyPathEnum.OwnerHistoryCreationDate),
                new FullPropertyPathId(EntityPropertyPathEnum.FireSuppressionTerminalTypePredefinedType)});
            
            /// <summary>
            /// One row per group: first the entity paths, then one group per property set, in
            /// alphabetical order of set name, each pairing a PsetInfo path list with an
            /// ObjectDefConstraints member. Only the entity group passes null in place of a
            /// constraint. Each shared set has the same constraint in all four classes, for example
            /// Condition with Xb49a920b and Risk with X596486ad. Changing one pairing here alone
            /// would make the classes disagree. Four of the fire-suppression sets, all but the
            /// common one, use constraints that appear nowhere else in this file.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireSuppressionTerminalTypeBreechingInlet, ObjectInfo.ObjectDefConstraints.Xe5cc8e3f),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireSuppressionTerminalTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireSuppressionTerminalTypeFireHydrant, ObjectInfo.ObjectDefConstraints.X41bc21a4),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireSuppressionTerminalTypeHoseReel, ObjectInfo.ObjectDefConstraints.Xab968dbf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireSuppressionTerminalTypeSprinkler, ObjectInfo.ObjectDefConstraints.X64e639b8),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)});
            
            /// <summary>
            /// The set holds one ObjectId, for IfcFireSuppressionTerminalType itself, and lists no
            /// other ids. Because it is a HashSet, adding the same id a second time would still
            /// leave one entry. It must be initialized before Info, which takes it as its first
            /// argument.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {new ObjectId(IfcObjectDefinitionEnum.IfcFireSuppressionTerminalType)};
            
            /// <summary>
            /// Combines the object set, a version tag built from IFC4, IFC4X3_RC2 and IFC4X3_RC3, a
            /// second tag left at default(IfcVersionTag), and the group list into this type's
            /// public table entry. As the last initializer in the class, it runs after every field
            /// it reads has been set. The runtime runs these initializers before Info is first
            /// read.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3_RC2, IfcVersion.IFC4X3_RC3), default(IfcVersionTag), _groups);
        }
        
        /// <summary>
        /// Holds the table for IfcLampType: the 33 shared sets plus LampTypeCommon, which makes 35
        /// groups with the entity group. LampTypeCommon sits between FlowTerminalAirTerminal and
        /// MaintenanceStrategy. It is paired with X4eebe940, the constraint also used here for
        /// ElectricalDeviceCommon, ManufacturerTypeInformation and Warranty.
        /// </summary>
        private static class IfcLampTypeInfo
        {
            /// <summary>
            /// The same five shared entity paths as the other classes, with LampTypePredefinedType
            /// as the sixth. It is declared first so that _groups below, which reads it, never sees
            /// null.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.Location),
                new FullPropertyPathId(EntityPropertyPathEnum.Axis),
                new FullPropertyPathId(EntityPropertyPathEnum.Name),
                new FullPropertyPathId(EntityPropertyPathEnum.Description),
                new FullPropertyPathId(EntityPropertyPathEnum.OwnerHistoryCreationDate),
                new FullPropertyPathId(EntityPropertyPathEnum.LampTypePredefinedType)});
            
            /// <summary>
            /// 35 groups: the entity group with a null constraint, then 34 property sets in
            /// alphabetical order. Apart from the added LampTypeCommon row, each row matches the
            /// corresponding row of the liquid-terminal list exactly, in path list and in
            /// constraint. Keeping the lists in that shared order lets them be compared row by row.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsLampTypeCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)});
            
            /// <summary>
            /// The set holds only IfcLampType, with no other ids. Info below reads it, so it has to
            /// stay above that field.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {new ObjectId(IfcObjectDefinitionEnum.IfcLampType)};
            
            /// <summary>
            /// Uses the same three-version tag and default second tag as the fire-suppression and
            /// light-fixture entries. The liquid-terminal entry further down differs: its tag lists
            /// only IFC4X3_RC3.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3_RC2, IfcVersion.IFC4X3_RC3), default(IfcVersionTag), _groups);
        }
        
        /// <summary>
        /// Holds the table for IfcLightFixtureType, with four type-specific sets (common, exit
        /// sign, security lighting, thermal) added to the 33 shared ones. The common set uses
        /// X4eebe940, and exit sign and thermal use X3d587489. Security lighting uses Xb6d26f58,
        /// which no other group in this file uses.
        /// </summary>
        private static class IfcLightFixtureTypeInfo
        {
            /// <summary>
            /// Entity paths for light fixtures. Only the sixth entry,
            /// LightFixtureTypePredefinedType, differs from the other classes. _groups depends on
            /// this field having already been initialized, so it must stay first.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.Location),
                new FullPropertyPathId(EntityPropertyPathEnum.Axis),
                new FullPropertyPathId(EntityPropertyPathEnum.Name),
                new FullPropertyPathId(EntityPropertyPathEnum.Description),
                new FullPropertyPathId(EntityPropertyPathEnum.OwnerHistoryCreationDate),
                new FullPropertyPathId(EntityPropertyPathEnum.LightFixtureTypePredefinedType)});
            
            /// <summary>
            /// 38 groups: the entity group, then 37 property sets sorted by name, so the four
            /// LightFixtureType sets fall between FlowTerminalAirTerminal and MaintenanceStrategy.
            /// A shared set placed here by name and given the constraint it has in the other three
            /// classes keeps the four lists aligned row for row.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsLightFixtureTypeCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsLightFixtureTypeExitSign, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsLightFixtureTypeSecurityLighting, ObjectInfo.ObjectDefConstraints.Xb6d26f58),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsLightFixtureTypeThermal, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)});
            
            /// <summary>
            /// A single-entry set holding IfcLightFixtureType. Info reads it, so it must come
            /// before that field.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {new ObjectId(IfcObjectDefinitionEnum.IfcLightFixtureType)};
            
            /// <summary>
            /// Uses the same version tags as the lamp and fire-suppression entries. Each class
            /// builds its own ObjectDefInfo, so changing the tag or the group list here affects
            /// only the light-fixture entry.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3_RC2, IfcVersion.IFC4X3_RC3), default(IfcVersionTag), _groups);
        }
        
        /// <summary>
        /// Holds the table for IfcLiquidTerminalType, the only class here with no property set of
        /// its own. Its 34 groups are the entity group plus the 33 sets shared by all four classes.
        /// The rows that appear in another class's list but not here are exactly the sets that
        /// class adds for its own type.
        /// </summary>
        private static class IfcLiquidTerminalTypeInfo
        {
            /// <summary>
            /// The sixth path is LiquidTerminalTypePredefinedType; the other five match the other
            /// classes. The order matters only relative to _groups, which must read an initialized
            /// list rather than null.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.Location),
                new FullPropertyPathId(EntityPropertyPathEnum.Axis),
                new FullPropertyPathId(EntityPropertyPathEnum.Name),
                new FullPropertyPathId(EntityPropertyPathEnum.Description),
                new FullPropertyPathId(EntityPropertyPathEnum.OwnerHistoryCreationDate),
                new FullPropertyPathId(EntityPropertyPathEnum.LiquidTerminalTypePredefinedType)});
            
            /// <summary>
            /// 34 groups. Each row is identical, in path list and constraint, to the matching row
            /// in the lamp, light-fixture and fire-suppression lists. This list is therefore the
            /// common part that the other three contain, each with its own sets inserted in
            /// alphabetical place.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)});
            
            /// <summary>
            /// Holds only IfcLiquidTerminalType. The HashSet must be initialized before Info reads
            /// it.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {new ObjectId(IfcObjectDefinitionEnum.IfcLiquidTerminalType)};
            
            /// <summary>
            /// Unlike the other three entries, the version tag here is built from IFC4X3_RC3 alone,
            /// so this entry's tag differs from theirs even though its group list is the shared
            /// one. The second tag is again default(IfcVersionTag), and _descendants and _groups
            /// are passed in the same positions as in the other classes.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4X3_RC3), default(IfcVersionTag), _groups);
        }
    }
}
