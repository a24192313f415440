/*
 * Declares static descriptors for four object definitions, each of type
 * DeclarationTable.ObjectDefInfo and each built inside its own private nested class of the partial
 * ObjectInfo class. A descriptor combines a set of descendant object ids, an IfcVersionTag listing
 * schema versions, a default third argument and an ordered list of property groups. The first
 * group in every list holds entity property paths with a null constraint, and each later group
 * pairs a PsetInfo path collection with an ObjectDefConstraints member. Inside each nested class
 * the fields must keep their declared order, because C# runs static initializers top to bottom and
 * later fields read earlier ones.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Everything except Info is private, so other code reaches this definition only through
        /// Info, and because the nested class is private, only members of ObjectInfo can reach
        /// Info.
        /// </summary>
        private static class IfcPipeFittingInfo
        {
            /// <summary>
            /// CommonEWA, CommonEWB, CommonEWC and CompConstraints_IMPA open the entity path list
            /// in all four classes here, and this definition appends PSetOutlet_OUTLET as a fifth
            /// entry. The array goes straight into a ReadOnlyCollection and no other reference to
            /// it is kept, so the list cannot change after initialization. This field must stay
            /// above _groups, which reads it; declared below, it would still be null when _groups
            /// captures it.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.CommonEWA), new FullPropertyPathId(EntityPropertyPathEnum.CommonEWB), new FullPropertyPathId(EntityPropertyPathEnum.CommonEWC), new FullPropertyPathId(EntityPropertyPathEnum.CompConstraints_IMPA), new FullPropertyPathId(EntityPropertyPathEnum.PSetOutlet_OUTLET) });
            /// <summary>
            /// The entity group comes first and is the only one given null instead of a constraint,
            /// and the remaining groups follow in alphabetical order of their PsetInfo names.
            /// Constraint members recur across groups: X6e8050bf serves the maintenance,
            /// construction and EnvironmentalCondition groups, while the fitting groups take their
            /// own (FittingBend X3ba78bd4, FittingJunction Xfa4f63ef, FittingTransition Xaac5bff5,
            /// PipeFittingTypeBend X69b026b9, PipeFittingTypeJunction X93359194). Unlike the other
            /// three lists in this file, this one has no ElementSize group.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] { new(_entityPaths, null), new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFittingBend, ObjectDefConstraints.X3ba78bd4), new(PsetInfo.PathsFittingJunction, ObjectDefConstraints.Xfa4f63ef), new(PsetInfo.PathsFittingTransition, ObjectDefConstraints.Xaac5bff5), new(PsetInfo.PathsFlowFittingDuctFitting, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowFittingPipeFitting, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsPipeFittingOccurrence, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsPipeFittingTypeBend, ObjectDefConstraints.X69b026b9), new(PsetInfo.PathsPipeFittingTypeCommon, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsPipeFittingTypeJunction, ObjectDefConstraints.X93359194), new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });
            /// <summary>
            /// The descendant set holds a single id, IfcObjectDefinitionEnum.IFCANNOTATION, and
            /// because it is a HashSet, adding the same id twice would store it only once.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new() { new ObjectId(IfcObjectDefinitionEnum.IFCANNOTATION) };
            /// <summary>
            /// Info is assigned last because it reads both _descendants and _groups. Its version
            /// tag lists Ifc2x3 and Ifc4, and its third argument is passed as default.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4), default, _groups);
        }
        
        /// <summary>
        /// Descriptor for the flow moving device definition. Its descendant set names the
        /// compressor, fan, pump and vibration damper ids, and the compressor and fan definitions
        /// below reuse most of its group list.
        /// </summary>
        private static class IfcFlowMovingDeviceInfo
        {
            /// <summary>
            /// Only the four common entity paths appear here. Each of the other three classes adds
            /// a fifth, definition-specific path.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.CommonEWA), new FullPropertyPathId(EntityPropertyPathEnum.CommonEWB), new FullPropertyPathId(EntityPropertyPathEnum.CommonEWC), new FullPropertyPathId(EntityPropertyPathEnum.CompConstraints_IMPA) });
            /// <summary>
            /// Compared with the pipe fitting list, this one adds ElementSize under X6e8050bf and
            /// the four FlowMovingDevice groups (Compressor, Fan, FanCentrifugal, Pump), all under
            /// X3d587489. It drops the fitting, flow fitting and pipe fitting groups. Risk again
            /// takes X596486ad, a constraint that each class in this file uses for that group and
            /// no other.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] { new(_entityPaths, null), new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDeviceCompressor, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDeviceFan, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDeviceFanCentrifugal, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDevicePump, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });
            /// <summary>
            /// Four descendant ids. IfcCompressor and IfcFan also have their own descriptor classes
            /// below, whose descendant sets name IfcFan and IfcPump respectively.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new() { new ObjectId(IfcObjectDefinitionEnum.IfcCompressor), new ObjectId(IfcObjectDefinitionEnum.IfcFan), new ObjectId(IfcObjectDefinitionEnum.IfcPump), new ObjectId(IfcObjectDefinitionEnum.IfcVibrationDamper) };
            /// <summary>
            /// This is the only definition in this file whose version tag includes Ifc2x2 as well
            /// as Ifc2x3 and Ifc4.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x2, IfcVersion.Ifc2x3, IfcVersion.Ifc4), default, _groups);
        }
        
        /// <summary>
        /// Compressor descriptor, built the same way. Its group list repeats the flow moving device
        /// list with one type-specific group added, and one entity path is appended.
        /// </summary>
        private static class IfcCompressorInfo
        {
            /// <summary>
            /// PSetDuty_IN is the compressor-specific fifth path after the four shared ones.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.CommonEWA), new FullPropertyPathId(EntityPropertyPathEnum.CommonEWB), new FullPropertyPathId(EntityPropertyPathEnum.CommonEWC), new FullPropertyPathId(EntityPropertyPathEnum.CompConstraints_IMPA), new FullPropertyPathId(EntityPropertyPathEnum.PSetDuty_IN) });
            /// <summary>
            /// Apart from one addition, this is the IfcFlowMovingDeviceInfo list entry for entry.
            /// The addition is PathsCompressorTypeCommon with Xb49a920b, placed directly after the
            /// entity group because "Compressor" sorts before "Condition". The four
            /// FlowMovingDevice groups, including the fan and pump ones, are kept unchanged.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] { new(_entityPaths, null), new(PsetInfo.PathsCompressorTypeCommon, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDeviceCompressor, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDeviceFan, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDeviceFanCentrifugal, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDevicePump, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });
            /// <summary>
            /// The descendant set names IfcFan alone, and IfcFanInfo below in turn names IfcPump.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new() { new ObjectId(IfcObjectDefinitionEnum.IfcFan) };
            /// <summary>
            /// The version tag lists Ifc2x3 and Ifc4 only, the same as IfcPipeFittingInfo and
            /// IfcFanInfo.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4), default, _groups);
        }
        
        /// <summary>
        /// Fan descriptor, assembled like the compressor one but with three fan-specific groups in
        /// place of the compressor group, and its own extra entity path.
        /// </summary>
        private static class IfcFanInfo
        {
            /// <summary>
            /// PSetFanPerformance_OUT is appended as the fifth entity path, in the same position
            /// that PSetDuty_IN takes for the compressor.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.CommonEWA), new FullPropertyPathId(EntityPropertyPathEnum.CommonEWB), new FullPropertyPathId(EntityPropertyPathEnum.CommonEWC), new FullPropertyPathId(EntityPropertyPathEnum.CompConstraints_IMPA), new FullPropertyPathId(EntityPropertyPathEnum.PSetFanPerformance_OUT) });
            /// <summary>
            /// This matches the flow moving device list plus three groups: PathsFanCentrifugal
            /// under Xf4c6d293, and PathsFanOccurrence and PathsFanTypeCommon under Xb49a920b. By
            /// name order, these three sit between EnvironmentalImpactValues and
            /// FireRatingProperties. Xf4c6d293 appears nowhere else in this file, so a change to it
            /// affects only this group here.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] { new(_entityPaths, null), new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsFanCentrifugal, ObjectDefConstraints.Xf4c6d293), new(PsetInfo.PathsFanOccurrence, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsFanTypeCommon, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDeviceCompressor, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDeviceFan, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDeviceFanCentrifugal, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsFlowMovingDevicePump, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });
            /// <summary>
            /// The descendant set holds the single id IfcPump.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new() { new ObjectId(IfcObjectDefinitionEnum.IfcPump) };
            /// <summary>
            /// Info is initialized after _descendants and _groups, which it reads, and its version
            /// tag lists Ifc2x3 and Ifc4, as for the compressor.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4), default, _groups);
        }
    }
}
