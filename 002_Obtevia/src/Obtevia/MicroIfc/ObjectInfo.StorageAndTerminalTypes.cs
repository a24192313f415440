/*
 * Builds fixed metadata records for four IFC type-object definitions as nested static classes of
 * the partial ObjectInfo class. Each nested class fills private fields with entity property paths,
 * property-set groups and the occurrence entities it applies to, then hands them to a single
 * public Info value of type DeclarationTable.ObjectDefInfo. Three of the classes pair their own
 * entity paths with property-set path lists from PsetInfo, each tied to an ObjectDefConstraints
 * value. The flow terminal class lists occurrence entities only and carries no groups. C# runs
 * static field initializers in textual order on first use, so each helper field has to be declared
 * above the Info that reads it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Metadata for the electric flow storage device type. Its group list matches the tank
        /// type's list except for six sets tied to this type: Battery, Capacitor, Common, Inductor,
        /// Recharger and UPS.
        /// </summary>
        private static class IfcElectricFlowStorageDeviceTypeInfo
        {
            /// <summary>
            /// The first five paths are the same in all three classes that have entity paths:
            /// GlobalId, Name, Description, ApplicableOccurrence and Tag. Only the last one, the
            /// PredefinedType enum path, is specific to this type. The array is created inline and
            /// wrapped at once, so no other reference to it exists, and the list cannot change
            /// after initialization.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProductCommonP_String_GlobalId_0),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProductCommonP_NullableString_Name_1),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProductCommonP_NullableString_Description_2),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectCommon_NullableString_ApplicableOccurrence),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectCommon_NullableString_Tag),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricFlowStorageDeviceType_Enum_PredefinedType),
            });

            /// <summary>
            /// Holds one group built from _entityPaths, then 39 property-set groups, in
            /// alphabetical order by set name ignoring case. The entity group is the only one with
            /// a null constraint; every other group passes an ObjectDefConstraints value. Shared
            /// sets use the same value in all three classes, for example Condition with Xb49a920b
            /// and Warranty with X4eebe940. The Battery, Capacitor, Inductor, Recharger and UPS
            /// groups each have a different value, while the type's Common set uses X4eebe940.
            /// _entityPaths must be declared above this field; otherwise it would still be null
            /// when this initializer reads it.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeBattery, ObjectDefConstraints.Xbd0793e6),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeCapacitor, ObjectDefConstraints.X7aa367df),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeCommon, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeInductor, ObjectDefConstraints.Xc345ea51),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeRecharger, ObjectDefConstraints.Xe3ad7369),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeUPS, ObjectDefConstraints.Xc96d7feb),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowStorageDeviceTank, ObjectDefConstraints.X3d587489),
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
            });

            /// <summary>
            /// Lists the occurrence entities that this type definition covers. Here that is only
            /// IfcElectricFlowStorageDevice.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice),
            };

            /// <summary>
            /// Reads _descendants and _groups, so it must stay below both of them. The version tag
            /// names the same three schema versions as every other Info in this file. The third
            /// argument is default here, unlike the flow terminal class, which repeats the version
            /// tag in that position.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4, IfcVersion.IFC4X3_ADD2), default, _groups);
        }

        /// <summary>
        /// Metadata for the tank type. It has the same shared property-set groups and constraint
        /// values as the storage device type. The storage device sets are replaced by five tank
        /// type sets: Common, Expansion, Preformed, PressureVessel and Sectional.
        /// </summary>
        private static class IfcTankTypeInfo
        {
            /// <summary>
            /// Follows the same path layout as the storage device list: five shared paths, then
            /// this type's own PredefinedType enum path.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProductCommonP_String_GlobalId_0),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProductCommonP_NullableString_Name_1),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProductCommonP_NullableString_Description_2),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectCommon_NullableString_ApplicableOccurrence),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectCommon_NullableString_Tag),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcTankType_Enum_PredefinedType),
            });

            /// <summary>
            /// Again one entity group with a null constraint plus 39 property-set groups in
            /// alphabetical order. The tank-specific groups come between ServiceLife and Tolerance.
            /// Their constraints are X4eebe940 for Common, and X9a9281a6, X657f1746, X8a2fe935 and
            /// X28062e13 for the other four, each a different value. The entity group reads
            /// _entityPaths, so that field must be declared first.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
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
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowStorageDeviceTank, ObjectDefConstraints.X3d587489),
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
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTankTypeCommon, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTankTypeExpansion, ObjectDefConstraints.X9a9281a6),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTankTypePreformed, ObjectDefConstraints.X657f1746),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTankTypePressureVessel, ObjectDefConstraints.X8a2fe935),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTankTypeSectional, ObjectDefConstraints.X28062e13),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// Covers one occurrence entity, IfcTank.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcTank),
            };

            /// <summary>
            /// Built from the fields above in the same way as the storage device Info, with the
            /// same three-version tag and default in the third position.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4, IfcVersion.IFC4X3_ADD2), default, _groups);
        }

        /// <summary>
        /// Metadata for the flow terminal type. Unlike the other three classes, it has no entity
        /// paths and no property groups; it holds only its set of occurrence entities.
        /// </summary>
        private static class IfcFlowTerminalTypeInfo
        {
            /// <summary>
            /// Lists 17 occurrence entities, from appliances and air terminals to waste terminals.
            /// IfcAirTerminal also appears, alone, in the descendant set of the air terminal type
            /// class below, so the two records overlap on that entity.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcAudioVisualAppliance),
                new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcCommunicationsAppliance),
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricAppliance),
                new ObjectId(IfcObjectDefinitionEnum.IfcFireSuppressionTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcLamp),
                new ObjectId(IfcObjectDefinitionEnum.IfcLightFixture),
                new ObjectId(IfcObjectDefinitionEnum.IfcLiquidTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcMedicalDevice),
                new ObjectId(IfcObjectDefinitionEnum.IfcMobileTelecommunicationsAppliance),
                new ObjectId(IfcObjectDefinitionEnum.IfcOutlet),
                new ObjectId(IfcObjectDefinitionEnum.IfcSanitaryTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcSignal),
                new ObjectId(IfcObjectDefinitionEnum.IfcSign),
                new ObjectId(IfcObjectDefinitionEnum.IfcSpaceHeater),
                new ObjectId(IfcObjectDefinitionEnum.IfcStackTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcWasteTerminal),
            };

            /// <summary>
            /// Differs from the other Info values in two ways. It passes the same three-version tag
            /// twice, where the others pass default as the third argument. It passes null instead
            /// of a group list, so anything reading this record's groups must handle null.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4, IfcVersion.IFC4X3_ADD2), new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4, IfcVersion.IFC4X3_ADD2), null);
        }

        /// <summary>
        /// Metadata for the air terminal type. Its shared property-set groups and constraints match
        /// the storage device and tank types. It adds five air terminal sets (Common, Rectangular,
        /// Round, Slot, Square), and FlowTerminalAirTerminal takes the place of
        /// FlowStorageDeviceTank.
        /// </summary>
        private static class IfcAirTerminalTypeInfo
        {
            /// <summary>
            /// The same five shared paths as the other entity lists, ending with the air terminal
            /// type's own PredefinedType enum path.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProductCommonP_String_GlobalId_0),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProductCommonP_NullableString_Name_1),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProductCommonP_NullableString_Description_2),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectCommon_NullableString_ApplicableOccurrence),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcTypeObjectCommon_NullableString_Tag),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminalType_Enum_PredefinedType),
            });

            /// <summary>
            /// One entity group with a null constraint, then 39 property-set groups in alphabetical
            /// order. The air terminal sets sort first, ahead of Condition. Unlike the storage
            /// device and tank variant sets, the Rectangular, Round, Slot and Square groups do not
            /// get their own constraint values. They share X3d587489, the value also used by shared
            /// sets such as Draughting and PipeConnection. The Common set uses X4eebe940, like the
            /// Common sets of the other types.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsAirTerminalTypeCommon, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsAirTerminalTypeRectangular, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsAirTerminalTypeRound, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsAirTerminalTypeSlot, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsAirTerminalTypeSquare, ObjectDefConstraints.X3d587489),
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
            });

            /// <summary>
            /// Covers one occurrence entity, IfcAirTerminal, the same entity that is also listed in
            /// the flow terminal type's descendant set.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminal),
            };

            /// <summary>
            /// Assembled like the storage device and tank records, with the same version tag and
            /// default in the third position. It has to stay below _descendants and _groups so that
            /// both are set when it is built.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4, IfcVersion.IFC4X3_ADD2), default, _groups);
        }
    }
}
