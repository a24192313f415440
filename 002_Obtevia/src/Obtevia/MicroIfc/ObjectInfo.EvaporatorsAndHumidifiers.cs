/*
 * Builds static lookup tables for four entity kinds: evaporator, heat exchanger, humidifier and
 * motor connection. Each table ties its kind to the property paths it can carry. Every nested
 * class follows the same chain. First comes a read-only list of entity property paths. Next is a
 * read-only list of property groups: it starts with that entity list and then pairs property-set
 * path lists shared through PsetInfo with values from ObjectInfo.ObjectDefConstraints. A
 * one-element set of object ids follows. Last, a public Info object bundles the set, two
 * IfcVersionTag values and the groups. All state is static readonly and built once per nested
 * class, so field order inside each class matters.
 */
#nullable enable

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Holds the tables for IfcEvaporator. The class is private and nested, so its only public
        /// field, Info, can be reached only from code inside ObjectInfo. Its static fields are
        /// initialized together, no later than the first read of any of them.
        /// </summary>
        private static class IfcEvaporatorInfo
        {
            /// <summary>
            /// Lists five direct entity paths: the global id, the relating type reached through the
            /// object-type relationship, that type's name and predefined type, and last the
            /// evaporator's own predefined type. The array is wrapped in a ReadOnlyCollection and
            /// no other reference to it is kept, so the list cannot change after construction. It
            /// must stay declared above _groups. Static initializers run in textual order, so
            /// moving it below would make _groups capture null.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((global::System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId [] {
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_GLOBALID),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE_NAME),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE_PREDEFINEDTYPE),
	                new FullPropertyPathId(EntityPropertyPathEnum.EVAPORATOR_PREDEFINEDTYPE)});
            /// <summary>
            /// Forty groups: the entity paths with a null constraint, then 39 property-set path
            /// lists, each paired with one ObjectDefConstraints value. The property sets follow the
            /// alphabetical order of their names, with PathsEvaporatorTypeCommon placed between the
            /// environmental sets and PathsFireRatingProperties. A new set should be inserted by
            /// name so the four tables stay comparable line for line. Each set is paired with the
            /// same constraint in all four classes, so changing a pairing in one class alone makes
            /// the tables diverge.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((global::System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup [] {
	                new DeclarationTable.PropertyGroup(_entityPaths, null),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEvaporatorTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)});
            /// <summary>
            /// Contains a single ObjectId, the one for IfcEvaporator itself, so no other entity
            /// kind is listed. It sits above Info because Info reads it during initialization.
            /// </summary>
            private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcEvaporator) };
            /// <summary>
            /// Combines the id set, a version tag built from IfcVersion.Ifc4 and
            /// IfcVersion.Ifc4X3_Rc2 in that order, a second tag from the parameterless
            /// IfcVersionTag constructor, and the group list. It must stay the last field. It reads
            /// _descendants and _groups directly and _entityPaths through _groups, and any of them
            /// declared below it would still be null when it runs.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4X3_Rc2), new IfcVersionTag(), _groups);
        }
        /// <summary>
        /// Holds the tables for IfcHeatExchanger. Its layout matches the evaporator class, except
        /// that the heat exchanger's predefined type and two heat-exchanger property sets replace
        /// the evaporator-specific entries.
        /// </summary>
        private static class IfcHeatExchangerInfo
        {
            /// <summary>
            /// The same four shared paths as the other classes come first, and
            /// HEATEXCHANGER_PREDEFINEDTYPE comes last. The shared prefix keeps the global id and
            /// the relating-type data in identical positions across the four lists. The list must
            /// be declared before _groups, which reads it during static initialization.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((global::System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId [] {
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_GLOBALID),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE_NAME),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE_PREDEFINEDTYPE),
	                new FullPropertyPathId(EntityPropertyPathEnum.HEATEXCHANGER_PREDEFINEDTYPE)});
            /// <summary>
            /// Forty-one groups, one more than in the other three classes. Besides
            /// PathsHeatExchangerTypeCommon, paired with Xb49a920b like the other type-common sets,
            /// it adds PathsHeatExchangerTypePlate paired with X98985e69. No other group here uses
            /// that constraint. Both sets keep alphabetical order between PathsFireRatingProperties
            /// and PathsInstallationOccurrence. As in every class, only the first group, the entity
            /// paths, has a null constraint.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((global::System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup [] {
	                new DeclarationTable.PropertyGroup(_entityPaths, null),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsHeatExchangerTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsHeatExchangerTypePlate, ObjectInfo.ObjectDefConstraints.X98985e69),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)});
            /// <summary>
            /// Holds only the IfcHeatExchanger object id. Adding more ids here would make the same
            /// Info, and with it the same groups, describe those kinds as well.
            /// </summary>
            private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcHeatExchanger) };
            /// <summary>
            /// Built from Ifc4 and Ifc4X3_Rc2 plus an empty IfcVersionTag, exactly like the other
            /// three Info objects. Changing the tags for one kind does not affect the others, since
            /// each class passes its own freshly constructed tags.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4X3_Rc2), new IfcVersionTag(), _groups);
        }
        /// <summary>
        /// Holds the tables for IfcHumidifier. The structure is the same as the other nested
        /// classes, and only the humidifier-specific predefined-type path, type-common property set
        /// and object id differ.
        /// </summary>
        private static class IfcHumidifierInfo
        {
            /// <summary>
            /// Ends with HUMIDIFIER_PREDEFINEDTYPE after the four shared paths. The read-only
            /// wrapper keeps callers from inserting or removing entries, while the entries
            /// themselves are whatever FullPropertyPathId holds. Declaration before _groups is
            /// required by static initialization order.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((global::System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId [] {
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_GLOBALID),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE_NAME),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE_PREDEFINEDTYPE),
	                new FullPropertyPathId(EntityPropertyPathEnum.HUMIDIFIER_PREDEFINEDTYPE)});
            /// <summary>
            /// Forty groups: the entity group with a null constraint, then 39 property sets in
            /// alphabetical order. PathsHumidifierTypeCommon sits between PathsFireRatingProperties
            /// and PathsInstallationOccurrence and uses Xb49a920b. The remaining pairings repeat
            /// the evaporator table. For example, PathsRisk is the only set paired with X596486ad,
            /// and PathsWarranty uses X4eebe940.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((global::System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup [] {
	                new DeclarationTable.PropertyGroup(_entityPaths, null),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsHumidifierTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)});
            /// <summary>
            /// A one-element set holding the IfcHumidifier id. Being a HashSet, adding a duplicate
            /// ObjectId would leave it unchanged, so an id listed twice counts once.
            /// </summary>
            private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcHumidifier) };
            /// <summary>
            /// Bundles the set, the Ifc4 and Ifc4X3_Rc2 tag, an empty tag and the groups into the
            /// humidifier's Info. It reads the fields above it, so it must remain declared last.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4X3_Rc2), new IfcVersionTag(), _groups);
        }
        /// <summary>
        /// Holds the tables for IfcMotorConnection. It is the last of the four parallel classes in
        /// this partial of ObjectInfo and follows the same field order and pattern.
        /// </summary>
        private static class IfcMotorConnectionInfo
        {
            /// <summary>
            /// Four shared paths followed by MOTORCONNECTION_PREDEFINEDTYPE, giving five entries as
            /// in every class here. The entity list is reused as the first group below, so it is
            /// initialized before _groups.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>((global::System.Collections.Generic.IList<FullPropertyPathId>)new FullPropertyPathId [] {
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_GLOBALID),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE_NAME),
	                new FullPropertyPathId(EntityPropertyPathEnum.OBJECTDEF_OBJECTTYPERELATIONSHIP_RELATINGTYPE_PREDEFINEDTYPE),
	                new FullPropertyPathId(EntityPropertyPathEnum.MOTORCONNECTION_PREDEFINEDTYPE)});
            /// <summary>
            /// Forty groups. PathsMotorConnectionTypeCommon falls between
            /// PathsManufacturerTypeInformation and PathsPackingInstructions by name, which is
            /// later than the other classes' type-common sets, and it keeps the Xb49a920b pairing.
            /// Several shared sets, such as the duct, pipe and space-heater ones, appear in all
            /// four tables with X3d587489 regardless of the entity kind.
            /// </summary>
            private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>((global::System.Collections.Generic.IList<DeclarationTable.PropertyGroup>)new DeclarationTable.PropertyGroup [] {
	                new DeclarationTable.PropertyGroup(_entityPaths, null),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsMotorConnectionTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
	                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940)});
            /// <summary>
            /// Holds just the IfcMotorConnection id. It must be declared above Info, which passes
            /// this exact set instance to the ObjectDefInfo constructor.
            /// </summary>
            private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcMotorConnection) };
            /// <summary>
            /// Final field of the class. It depends on _descendants and _groups being initialized
            /// first, and it carries the same pair of version tags as the other three Info objects
            /// in this file.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4X3_Rc2), new IfcVersionTag(), _groups);
        }
    }
}
