/*
 * Builds one static record per nested class, tying an IFC type-object definition to the property
 * paths declared for it and to the IFC schema versions it is tagged with. Each record with groups
 * is built the same way. A fixed list of entity attribute paths becomes the first property group.
 * Property-set path lists from PsetInfo, each paired with an ObjectDefConstraints entry, form the
 * remaining groups. The groups and a set of object identifiers then go into a
 * DeclarationTable.ObjectDefInfo stored in Info. The nested classes are private, so only code
 * inside ObjectInfo can reach their Info fields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{
    //IfcTubeBundleTypeInfo
    private static class IfcTubeBundleTypeInfo
    {
        /// <summary>
        /// Six entity attribute paths for the tube bundle type. The first five, _79_0, _33_7, _9_0,
        /// _230_0 and _39_1, appear in the same order in every path list in this file, and only the
        /// sixth changes from type to type. The array is created inline and only the
        /// ReadOnlyCollection keeps a reference to it, so the list cannot be changed after
        /// initialization.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new (new FullPropertyPathId[6] { new FullPropertyPathId(EntityPropertyPathEnum._79_0), new FullPropertyPathId(EntityPropertyPathEnum._33_7), new FullPropertyPathId(EntityPropertyPathEnum._9_0), new FullPropertyPathId(EntityPropertyPathEnum._230_0), new FullPropertyPathId(EntityPropertyPathEnum._39_1), new FullPropertyPathId(EntityPropertyPathEnum._180_0) });
        /// <summary>
        /// The group list begins with the entity-path group. It is built with the one-argument
        /// constructor, so no constraint is attached to it. After it come the property-set groups,
        /// each with a constraint, sorted alphabetically by property-set name. C# requires the
        /// declared length to equal the number of initializers, so adding or removing a group also
        /// means changing the 38. TubeBundleTypeCommon and TubeBundleTypeFinned are the only groups
        /// unique to this list. Finned carries X500cbca1, which no other group in this file uses.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new (new DeclarationTable.PropertyGroup[38] {
            new DeclarationTable.PropertyGroup(_entityPaths),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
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
            new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsTubeBundleTypeCommon, ObjectDefConstraints.X4eebe940),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsTubeBundleTypeFinned, ObjectDefConstraints.X500cbca1),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
        });
        /// <summary>
        /// Holds a single identifier, the tube bundle type itself. The flow controller class below
        /// shows the same field holding several identifiers. A HashSet keeps only one copy of an
        /// ObjectId that repeats, using ObjectId's default equality comparer.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcTubeBundleType) };
        /// <summary>
        /// Passes four arguments: the identifier set, a version tag listing Ifc2x3, Ifc4 and
        /// Ifc4x3, default for the third argument, and the group list. Static field initializers
        /// run in textual order, and this line reads _descendants and _groups. It must therefore
        /// stay below both; moved above them, it would receive null for each.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), default, _groups);
    }

    //IfcUnitaryEquipmentTypeInfo
    private static class IfcUnitaryEquipmentTypeInfo
    {
        /// <summary>
        /// Uses the same first five entity paths as the tube bundle list. Only the sixth entry
        /// differs, here _181_0 instead of _180_0.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new (new FullPropertyPathId[6] { new FullPropertyPathId(EntityPropertyPathEnum._79_0), new FullPropertyPathId(EntityPropertyPathEnum._33_7), new FullPropertyPathId(EntityPropertyPathEnum._9_0), new FullPropertyPathId(EntityPropertyPathEnum._230_0), new FullPropertyPathId(EntityPropertyPathEnum._39_1), new FullPropertyPathId(EntityPropertyPathEnum._181_0) });
        /// <summary>
        /// Start from the tube bundle's 38 groups, drop its two tube-bundle groups (36 left) and
        /// add three unitary-equipment groups, giving the declared 39. AirConditioningUnit pairs
        /// with Xfb6bb620 and AirHandler with X5e5ce3b5, and neither constraint appears anywhere
        /// else in this file. UnitaryEquipmentTypeCommon shares Xb49a920b with Condition,
        /// ServiceLife and the two environmental impact groups. The three sit in alphabetical order
        /// between Uncertainty and Warranty.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new (new DeclarationTable.PropertyGroup[39] {
            new DeclarationTable.PropertyGroup(_entityPaths),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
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
            new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsUnitaryEquipmentTypeAirConditioningUnit, ObjectDefConstraints.Xfb6bb620),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsUnitaryEquipmentTypeAirHandler, ObjectDefConstraints.X5e5ce3b5),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsUnitaryEquipmentTypeCommon, ObjectDefConstraints.Xb49a920b),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
        });
        /// <summary>
        /// Holds a single identifier, the unitary equipment type itself.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryEquipmentType) };
        /// <summary>
        /// Has the same argument layout as the tube bundle record: the three-version tag, default
        /// as the third argument, and this class's own group list. It has to stay after
        /// _descendants and _groups, because it reads both of them.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), default, _groups);
    }

    //IfcFlowControllerTypeInfo
    private static class IfcFlowControllerTypeInfo
    {
        /// <summary>
        /// Holds nine identifiers: the flow controller type itself and eight others. Air terminal
        /// box and damper types appear here as well as in their own single-member sets below.
        /// Unlike the other classes, this one declares no entity-path or group fields, so this set
        /// is the only field Info depends on.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcFlowControllerType), new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminalBoxType), new ObjectId(IfcObjectDefinitionEnum.IfcDamperType), new ObjectId(IfcObjectDefinitionEnum.IfcDistributionBoardType), new ObjectId(IfcObjectDefinitionEnum.IfcElectricTimeControlType), new ObjectId(IfcObjectDefinitionEnum.IfcFlowMeterType), new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDeviceType), new ObjectId(IfcObjectDefinitionEnum.IfcSwitchingDeviceType), new ObjectId(IfcObjectDefinitionEnum.IfcValveType) };
        /// <summary>
        /// This is the only record in this file that passes a version tag as the third argument
        /// rather than default. That tag repeats the three versions of the second. It is also the
        /// only record that passes null where the other records pass their group list.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), null);
    }

    //IfcAirTerminalBoxTypeInfo
    private static class IfcAirTerminalBoxTypeInfo
    {
        /// <summary>
        /// Uses the same first five entity paths as the other lists. The sixth entry is _97_0,
        /// specific to this type.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new (new FullPropertyPathId[6] { new FullPropertyPathId(EntityPropertyPathEnum._79_0), new FullPropertyPathId(EntityPropertyPathEnum._33_7), new FullPropertyPathId(EntityPropertyPathEnum._9_0), new FullPropertyPathId(EntityPropertyPathEnum._230_0), new FullPropertyPathId(EntityPropertyPathEnum._39_1), new FullPropertyPathId(EntityPropertyPathEnum._97_0) });
        /// <summary>
        /// Has 36 groups. AirTerminalBoxTypeCommon sorts ahead of Condition, which makes it the
        /// second entry. The list has no energy conversion device groups, which the tube bundle and
        /// unitary lists contain. It adds FlowControllerDamper and FlowControllerFlowMeter, both
        /// under X3d587489, and the damper list repeats these two groups with the same constraint.
        /// Apart from the entity group, Risk is the only group paired with X596486ad, as in every
        /// list here.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new (new DeclarationTable.PropertyGroup[36] {
            new DeclarationTable.PropertyGroup(_entityPaths),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsAirTerminalBoxTypeCommon, ObjectDefConstraints.X4eebe940),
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
            new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489),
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
        /// Holds a single identifier, the air terminal box type itself. This identifier also
        /// appears in the flow controller's nine-member set.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminalBoxType) };
        /// <summary>
        /// Has the same argument layout and ordering requirement as the other records with groups:
        /// it must stay after _descendants and _groups.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), default, _groups);
    }

    //IfcDamperTypeInfo
    private static class IfcDamperTypeInfo
    {
        /// <summary>
        /// Uses the same first five entity paths as the other lists. The sixth entry is _119_0,
        /// specific to this type.
        /// </summary>
        private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new (new FullPropertyPathId[6] { new FullPropertyPathId(EntityPropertyPathEnum._79_0), new FullPropertyPathId(EntityPropertyPathEnum._33_7), new FullPropertyPathId(EntityPropertyPathEnum._9_0), new FullPropertyPathId(EntityPropertyPathEnum._230_0), new FullPropertyPathId(EntityPropertyPathEnum._39_1), new FullPropertyPathId(EntityPropertyPathEnum._119_0) });
        /// <summary>
        /// Has 40 groups, the longest list in this file. Take the air terminal box's 36 and drop
        /// AirTerminalBoxTypeCommon, leaving 35. Then add DamperTypeCommon and four damper-kind
        /// groups, giving 40. DamperTypeCommon uses X4eebe940, like the other common type groups.
        /// The ControlDamper, FireDamper, FireSmokeDamper and SmokeDamper groups each pair with a
        /// constraint used only once in this file. Alphabetical order places all five between
        /// ConstructionAdministration and DistributionFlowElementCommon.
        /// </summary>
        private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new (new DeclarationTable.PropertyGroup[40] {
            new DeclarationTable.PropertyGroup(_entityPaths),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeCommon, ObjectDefConstraints.X4eebe940),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeControlDamper, ObjectDefConstraints.Xe994439e),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeFireDamper, ObjectDefConstraints.X46eb4867),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeFireSmokeDamper, ObjectDefConstraints.Xa3b6e55c),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsDamperTypeSmokeDamper, ObjectDefConstraints.X43b5ad9e),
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
            new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489),
            new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489),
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
        /// Holds a single identifier, the damper type itself. This identifier also appears in the
        /// flow controller's nine-member set.
        /// </summary>
        private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() { new ObjectId(IfcObjectDefinitionEnum.IfcDamperType) };
        /// <summary>
        /// Has the same argument layout and ordering requirement as the other records with groups:
        /// it must stay after _descendants and _groups.
        /// </summary>
        public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), default, _groups);
    }
}
