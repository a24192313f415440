/*
 * Builds the static lookup data for three IFC object kinds: switching devices, valves and flow
 * fittings. For each kind it records which entity attribute paths and which property set paths
 * apply, pairing each path list with a constraint. It also records which object kinds belong to
 * the kind and which IFC schema versions carry it. Each private nested class fills its fields
 * through initializers that run in textual order, so the paths and groups exist before Info
 * bundles them. Only Info is public, and because the classes are private it can be reached only
 * inside ObjectInfo. The property set path lists and constraint fields live in PsetInfo and
 * ObjectDefConstraints and are shared by reference across all three kinds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

#pragma warning disable CA1513 // Use ObjectDisposedException throw helper
#pragma warning disable IDE0040 // Add accessibility modifiers
#pragma warning disable IDE0060 // Remove unused parameter

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Holds the lookup data for IfcSwitchingDevice. Its field initializers run no later than
        /// the first read of Info, and once they have run the values stay in place for the life of
        /// the process. Its shape matches IfcValveInfo. The differences are the predefined type
        /// path and the device-specific property set groups.
        /// </summary>
        private static class IfcSwitchingDeviceInfo
        {
            /// <summary>
            /// Lists the attribute paths read straight off the entity rather than out of a property
            /// set. The last one is the switching device predefined type path, which the flow
            /// fitting list below does not have. This field has to stay declared above _groups.
            /// Static initializers run top to bottom, so if it were moved below, _groups would
            /// capture a null reference here instead of this list.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new([
                new(EntityPropertyPathEnum.GlobalId),
                new(EntityPropertyPathEnum.OwnerHistory),
                new(EntityPropertyPathEnum.Name),
                new(EntityPropertyPathEnum.ObjectType),
                new(EntityPropertyPathEnum.SwitchingDevicePredefinedType)]);

            /// <summary>
            /// Pairs each path list with the constraint that governs it. The first group holds the
            /// entity paths and is the only one whose constraint is null. The remaining groups are
            /// property set paths in alphabetical order of their PsetInfo names. General sets reuse
            /// a few shared constraint fields, while each SwitchingDeviceType set, except the
            /// common one, gets a constraint field of its own. For example, the relay group uses
            /// Xb03720eb and the toggle switch group uses X9a6d1eeb. The common set shares
            /// Xb49a920b with Condition and ServiceLife.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new([
                new(
                    _entityPaths,
                    null),
                new(
                    PsetInfo.PathsCondition,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsConstructionAdministration,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsConstructionOccurence,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsDistributionFlowElementCommon,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsDraughting,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsDuctConnection,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsElectricalDeviceCommon,
                    ObjectDefConstraints.X4eebe940),
                new(
                    PsetInfo.PathsElementKinematics,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsElementShading,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsElementSize,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnergyRequirements,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnvironmentalCondition,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnvironmentalEmissions,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnvironmentalImpactIndicators,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsEnvironmentalImpactValues,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsFireRatingProperties,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsFlowControllerDamper,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsFlowControllerFlowMeter,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsInstallationOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceStrategy,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceTriggerCondition,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceTriggerDuration,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceTriggerPerformance,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsManufacturerOccurrence,
                    ObjectDefConstraints.X4eebe940),
                new(
                    PsetInfo.PathsManufacturerTypeInformation,
                    ObjectDefConstraints.X4eebe940),
                new(
                    PsetInfo.PathsPackingInstructions,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsPipeConnection,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsPipeConnectionFlanged,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsProductRequirements,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsQuantityTakeOff,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsReliability,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsRepairOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsRisk,
                    ObjectDefConstraints.X596486ad),
                new(
                    PsetInfo.PathsServiceLife,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeCommon,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeContactor,
                    ObjectDefConstraints.X3ac1d01a),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeDimmerSwitch,
                    ObjectDefConstraints.Xdbe74d5b),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeEmergencyStop,
                    ObjectDefConstraints.X61ab8329),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeKeypad,
                    ObjectDefConstraints.X7052cc46),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeMomentarySwitch,
                    ObjectDefConstraints.X40150c8e),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeRelay,
                    ObjectDefConstraints.Xb03720eb),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeSelectorSwitch,
                    ObjectDefConstraints.Xa05e64b2),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeStarter,
                    ObjectDefConstraints.X2b5f3c49),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeSwitchDisconnector,
                    ObjectDefConstraints.X0bbcf4a2),
                new(
                    PsetInfo.PathsSwitchingDeviceTypeToggleSwitch,
                    ObjectDefConstraints.X9a6d1eeb),
                new(
                    PsetInfo.PathsTolerance,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsUncertainty,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsWarranty,
                    ObjectDefConstraints.X4eebe940)]);

            /// <summary>
            /// Holds only the switching device kind itself and none of its subtypes, unlike the
            /// six-member set in IfcFlowFittingInfo.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants =
            [
                new(IfcObjectDefinitionEnum.IfcSwitchingDevice),
            ];

            /// <summary>
            /// Combines the member set, the version tags and the groups into the one public value
            /// of this class. It is declared last so that _descendants and _groups are already
            /// assigned when the constructor reads them. The first tag names Ifc4 and Ifc4x3 but
            /// not Ifc2x3, and the second tag is left at its default value.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(
                _descendants,
                new IfcVersionTag(
                    IfcVersion.Ifc4,
                    IfcVersion.Ifc4x3),
                default(IfcVersionTag),
                _groups);
        }

        /// <summary>
        /// Holds the lookup data for IfcValve and follows the same four-field layout and
        /// initialization order as IfcSwitchingDeviceInfo. A change to the shared groups usually
        /// has to be made in all three classes, since each spells out its own list.
        /// </summary>
        private static class IfcValveInfo
        {
            /// <summary>
            /// Lists the valve's own entity attribute paths, ending with the valve predefined type
            /// path in place of the switching device one. Like its twin above, it must be declared
            /// before _groups so the group list captures a filled collection rather than null.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new([
                new(EntityPropertyPathEnum.GlobalId),
                new(EntityPropertyPathEnum.OwnerHistory),
                new(EntityPropertyPathEnum.Name),
                new(EntityPropertyPathEnum.ObjectType),
                new(EntityPropertyPathEnum.ValvePredefinedType)]);

            /// <summary>
            /// Keeps the same leading entity group with a null constraint and the same general
            /// property set groups, also in alphabetical order, as the switching device list.
            /// Between Uncertainty and Warranty it adds the ValveType sets. ValveTypeCommon reuses
            /// the shared Xb49a920b constraint, and each specific valve set has its own field. For
            /// example, the faucet group uses Xdf03abb5 and the pressure relief group uses
            /// X2eb3aab1.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new([
                new(
                    _entityPaths,
                    null),
                new(
                    PsetInfo.PathsCondition,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsConstructionAdministration,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsConstructionOccurence,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsDistributionFlowElementCommon,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsDraughting,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsDuctConnection,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsElectricalDeviceCommon,
                    ObjectDefConstraints.X4eebe940),
                new(
                    PsetInfo.PathsElementKinematics,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsElementShading,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsElementSize,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnergyRequirements,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnvironmentalCondition,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnvironmentalEmissions,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnvironmentalImpactIndicators,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsEnvironmentalImpactValues,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsFireRatingProperties,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsFlowControllerDamper,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsFlowControllerFlowMeter,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsInstallationOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceStrategy,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceTriggerCondition,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceTriggerDuration,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceTriggerPerformance,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsManufacturerOccurrence,
                    ObjectDefConstraints.X4eebe940),
                new(
                    PsetInfo.PathsManufacturerTypeInformation,
                    ObjectDefConstraints.X4eebe940),
                new(
                    PsetInfo.PathsPackingInstructions,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsPipeConnection,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsPipeConnectionFlanged,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsProductRequirements,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsQuantityTakeOff,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsReliability,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsRepairOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsRisk,
                    ObjectDefConstraints.X596486ad),
                new(
                    PsetInfo.PathsServiceLife,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsTolerance,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsUncertainty,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsValveTypeAirRelease,
                    ObjectDefConstraints.Xecc26920),
                new(
                    PsetInfo.PathsValveTypeCommon,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsValveTypeDrawOffCock,
                    ObjectDefConstraints.Xa46792b7),
                new(
                    PsetInfo.PathsValveTypeFaucet,
                    ObjectDefConstraints.Xdf03abb5),
                new(
                    PsetInfo.PathsValveTypeFlushing,
                    ObjectDefConstraints.Xfd0cdb81),
                new(
                    PsetInfo.PathsValveTypeGasTap,
                    ObjectDefConstraints.X934277da),
                new(
                    PsetInfo.PathsValveTypeIsolating,
                    ObjectDefConstraints.X495e69a9),
                new(
                    PsetInfo.PathsValveTypeMixing,
                    ObjectDefConstraints.X7e3555ec),
                new(
                    PsetInfo.PathsValveTypePressureReducing,
                    ObjectDefConstraints.X9b050343),
                new(
                    PsetInfo.PathsValveTypePressureRelief,
                    ObjectDefConstraints.X2eb3aab1),
                new(
                    PsetInfo.PathsWarranty,
                    ObjectDefConstraints.X4eebe940)]);

            /// <summary>
            /// Contains only the valve kind, so no subtype is counted as a valve through this set.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants =
            [
                new(IfcObjectDefinitionEnum.IfcValve),
            ];

            /// <summary>
            /// Gives the valve the same version range as the switching device, Ifc4 and Ifc4x3,
            /// with the second tag left at its default. The constructor reads _descendants and
            /// _groups, so those two must stay declared above this field.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(
                _descendants,
                new IfcVersionTag(
                    IfcVersion.Ifc4,
                    IfcVersion.Ifc4x3),
                default(IfcVersionTag),
                _groups);
        }

        /// <summary>
        /// Lookup data for IfcFlowFitting; its descendant set also lists its five fitting
        /// subtypes, whose own lookup data lies elsewhere.
        /// </summary>
        private static class IfcFlowFittingInfo
        {
            /// <summary>
            /// Lists only the four common attribute paths, with no predefined type path, unlike the
            /// switching device and valve lists. It is built with an explicit array rather than a
            /// collection expression, but the resulting read-only collection holds the same kind of
            /// elements. It must still precede _groups so that the first group does not capture
            /// null.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[]
            {
                new(EntityPropertyPathEnum.GlobalId),
                new(EntityPropertyPathEnum.OwnerHistory),
                new(EntityPropertyPathEnum.Name),
                new(EntityPropertyPathEnum.ObjectType),
            });
            /// <summary>
            /// Keeps the same leading entity group with a null constraint and the alphabetical
            /// order of the other lists. It omits the ElementSize group and the two FlowController
            /// groups. In their place it adds FlowFittingDuctFitting and FlowFittingPipeFitting,
            /// both under the shared X3d587489 constraint. It has no fitting-specific constraint
            /// fields, because every property set group here reuses one of the shared constraint
            /// fields.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new([
                new(
                    _entityPaths,
                    null),
                new(
                    PsetInfo.PathsCondition,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsConstructionAdministration,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsConstructionOccurence,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsDistributionFlowElementCommon,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsDraughting,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsDuctConnection,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsElectricalDeviceCommon,
                    ObjectDefConstraints.X4eebe940),
                new(
                    PsetInfo.PathsElementKinematics,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsElementShading,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsEnergyRequirements,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnvironmentalCondition,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnvironmentalEmissions,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsEnvironmentalImpactIndicators,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsEnvironmentalImpactValues,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsFireRatingProperties,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsFlowFittingDuctFitting,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsFlowFittingPipeFitting,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsInstallationOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceStrategy,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceTriggerCondition,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceTriggerDuration,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsMaintenanceTriggerPerformance,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsManufacturerOccurrence,
                    ObjectDefConstraints.X4eebe940),
                new(
                    PsetInfo.PathsManufacturerTypeInformation,
                    ObjectDefConstraints.X4eebe940),
                new(
                    PsetInfo.PathsPackingInstructions,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsPipeConnection,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsPipeConnectionFlanged,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsProductRequirements,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsQuantityTakeOff,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsReliability,
                    ObjectDefConstraints.X3d587489),
                new(
                    PsetInfo.PathsRepairOccurrence,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsRisk,
                    ObjectDefConstraints.X596486ad),
                new(
                    PsetInfo.PathsServiceLife,
                    ObjectDefConstraints.Xb49a920b),
                new(
                    PsetInfo.PathsTolerance,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsUncertainty,
                    ObjectDefConstraints.X6e8050bf),
                new(
                    PsetInfo.PathsWarranty,
                    ObjectDefConstraints.X4eebe940)]);

            /// <summary>
            /// The kind itself and its subtypes, which IsOfType matches as flow fittings. Each
            /// subtype has its own entry with its own groups and version range, so subtypes that
            /// Ifc2x3 lacks (the five here) are listed too, as in the other supertypes' sets.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants =
            [
                new(IfcObjectDefinitionEnum.IfcFlowFitting),
                new(IfcObjectDefinitionEnum.IfcCableCarrierFitting),
                new(IfcObjectDefinitionEnum.IfcCableFitting),
                new(IfcObjectDefinitionEnum.IfcDuctFitting),
                new(IfcObjectDefinitionEnum.IfcJunctionBox),
                new(IfcObjectDefinitionEnum.IfcPipeFitting),
            ];

            /// <summary>
            /// This is the only Info in this part whose first version tag also names Ifc2x3, next
            /// to Ifc4 and Ifc4x3. The second tag is left at its default value here as in the other
            /// two classes. The constructor reads _descendants and _groups, so both must stay
            /// declared above this field.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(
                _descendants,
                new IfcVersionTag(
                    IfcVersion.Ifc2x3,
                    IfcVersion.Ifc4,
                    IfcVersion.Ifc4x3),
                default(IfcVersionTag),
                _groups);
        }
    }
}
