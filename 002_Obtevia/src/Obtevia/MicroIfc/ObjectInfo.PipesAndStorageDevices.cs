/*
 * Builds fixed, read-only property tables for four element definitions: pipe segments, flow
 * storage devices, electric flow storage devices and tanks. Each private nested class first builds
 * its own list of entity attribute paths and wraps it as the first PropertyGroup. It then adds
 * property-set groups, each pairing a shared PsetInfo path list with an ObjectDefConstraints
 * value. Finally it packs those groups, a set of ObjectId values and two IfcVersionTag values into
 * one ObjectDefInfo exposed as Info. Because the nested classes are private, their Info fields can
 * be read only from code inside the partial ObjectInfo class. Nothing here is assigned again after
 * type initialization, and the four tables share state only through the PsetInfo fields they all
 * read.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Table for pipe segments. It is the only table here whose groups include the
        /// FlowSegmentDuctSegment, FlowSegmentPipeSegment and PipeSegment type sets. It also lacks
        /// the ElementSize and FlowStorageDeviceTank groups that all three storage-device tables
        /// carry.
        /// </summary>
        private static class IfcPipeSegmentInfo
        {
            /// <summary>
            /// Five attribute paths read straight from the entity: the four that all four tables
            /// share (Name, Description, ObjectType, Tag) plus this type's PredefinedType. It must
            /// stay declared above _groups, because C# runs static field initializers in textual
            /// order; declared below, the first PropertyGroup would receive null. The array literal
            /// is reachable only through this read-only wrapper, so the list cannot be changed
            /// after initialization.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new []
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Description),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcPipeSegment_PredefinedType)
                }
            );

            /// <summary>
            /// 41 groups: the entity-attribute group first, with null in place of a constraint,
            /// then 40 property-set groups in alphabetical order of their PsetInfo field names, as
            /// in the other three tables. PipeConnectionFlanged is paired with X4eebe940 here,
            /// while the three storage-device tables pair it with X3d587489. The Culvert and Gutter
            /// type sets get Xd5373ad6 and Xb5ed50f3, values no other row in this file uses; every
            /// other shared set carries the same constraint as in the sibling tables.
            /// </summary>
            private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(
                new []
                {
                    new PropertyGroup(_entityPaths, null),
                    new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFlowSegmentDuctSegment, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFlowSegmentPipeSegment, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsPipeSegmentOccurrence, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsPipeSegmentTypeCommon, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsPipeSegmentTypeCulvert, ObjectDefConstraints.Xd5373ad6),
                    new PropertyGroup(PsetInfo.PathsPipeSegmentTypeGutter, ObjectDefConstraints.Xb5ed50f3),
                    new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
                }
            );

            /// <summary>
            /// Holds only IfcPipeSegment itself, a single member. The collection initializer calls
            /// HashSet.Add for each entry, so a repeated ObjectId would be dropped silently rather
            /// than raise an error. Membership tests rely on ObjectId's equality and hash code.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
                new ObjectId(IfcObjectDefinitionEnum.IfcPipeSegment)};

            /// <summary>
            /// Declared last because it reads both _descendants and _groups, which textual
            /// initialization order has already filled by this point. The first tag lists Version4
            /// and Version4x3Rc1; the second is an empty IfcVersionTag, as in all four tables. The
            /// type initializer runs no later than the first read of Info, so a failure while
            /// building any of these fields surfaces on that read as a TypeInitializationException.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.Version4, IfcVersion.Version4x3Rc1),
                new IfcVersionTag(),
                _groups);
        }

        /// <summary>
        /// Table for the general flow storage device. Its groups are the common sets plus
        /// ElementSize and FlowStorageDeviceTank. It has none of the battery, capacitor, tank-type
        /// or other subtype-specific sets that the two tables below add, and its entity paths carry
        /// no PredefinedType.
        /// </summary>
        private static class IfcFlowStorageDeviceInfo
        {
            /// <summary>
            /// Four attribute paths only: Name, Description, ObjectType and Tag. The other three
            /// tables append a PredefinedType path after these; this one has none. It stays ahead
            /// of _groups so that the first group row sees a filled collection rather than null.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new []
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Description),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag)
                }
            );

            /// <summary>
            /// 37 groups: the entity group with a null constraint, then 36 property-set groups in
            /// alphabetical order. These 36 rows reappear, with identical constraints, in both the
            /// electric and the tank tables below. Those two tables add only their six
            /// type-specific rows each. PipeConnectionFlanged is paired with X3d587489 here, as in
            /// those two tables, not with the X4eebe940 used by the pipe segment table.
            /// </summary>
            private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(
                new []
                {
                    new PropertyGroup(_entityPaths, null),
                    new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFlowStorageDeviceTank, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
                }
            );

            /// <summary>
            /// Three members: the general type plus IfcElectricFlowStorageDevice and IfcTank. Both
            /// subtypes also appear in their own tables' single-member sets below, so each of those
            /// ObjectIds occurs in two tables. This is the only set in the file with more than one
            /// member.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowStorageDevice),
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice),
                new ObjectId(IfcObjectDefinitionEnum.IfcTank)};

            /// <summary>
            /// The first tag is the only one in this file that lists Version2x3 as well as Version4
            /// and Version4x3Rc1; the two subtype tables list just the latter two. The second tag
            /// is empty. As in every table here, Info must stay the last field so that _descendants
            /// and _groups are already assigned when it reads them.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.Version2x3, IfcVersion.Version4, IfcVersion.Version4x3Rc1),
                new IfcVersionTag(),
                _groups);
        }

        /// <summary>
        /// Table for electric flow storage devices. Its groups are the 36 rows of the flow storage
        /// device table with identical constraints, plus six ElectricFlowStorageDeviceType rows.
        /// Those six rows sit directly after ElectricalDeviceCommon.
        /// </summary>
        private static class IfcElectricFlowStorageDeviceInfo
        {
            /// <summary>
            /// Five paths: the four shared attribute paths plus
            /// IfcElectricFlowStorageDevice_PredefinedType. It must precede _groups, whose first
            /// row reads it during static initialization.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new []
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Description),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricFlowStorageDevice_PredefinedType)
                }
            );

            /// <summary>
            /// 43 groups. The six ElectricFlowStorageDeviceType sets each get their own constraint:
            /// Battery Xbd0793e6, Capacitor X7aa367df, Common Xb49a920b, Inductor Xc345ea51,
            /// Recharger Xe3ad7369, UPS Xc96d7feb. Only Common reuses a value found elsewhere in
            /// the file. They follow ElectricalDeviceCommon because the alphabetical order ignores
            /// case, which puts "Electrica..." ahead of "ElectricF...".
            /// </summary>
            private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(
                new []
                {
                    new PropertyGroup(_entityPaths, null),
                    new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeBattery, ObjectDefConstraints.Xbd0793e6),
                    new PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeCapacitor, ObjectDefConstraints.X7aa367df),
                    new PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeCommon, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeInductor, ObjectDefConstraints.Xc345ea51),
                    new PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeRecharger, ObjectDefConstraints.Xe3ad7369),
                    new PropertyGroup(PsetInfo.PathsElectricFlowStorageDeviceTypeUPS, ObjectDefConstraints.Xc96d7feb),
                    new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFlowStorageDeviceTank, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
                }
            );

            /// <summary>
            /// Holds only IfcElectricFlowStorageDevice. The same ObjectId is also a member of the
            /// flow storage device table's three-member set.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice)};

            /// <summary>
            /// Lists Version4 and Version4x3Rc1 only, without the Version2x3 entry of the general
            /// flow storage device table. The second tag is empty, as elsewhere in the file.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.Version4, IfcVersion.Version4x3Rc1),
                new IfcVersionTag(),
                _groups);
        }

        /// <summary>
        /// Table for tanks: the 36 flow storage device rows with the same constraints plus six tank
        /// rows. All six tank rows sit between ServiceLife and Tolerance in the alphabetical order.
        /// </summary>
        private static class IfcTankInfo
        {
            /// <summary>
            /// Five paths, ending with IfcTank_PredefinedType after the four shared attribute
            /// paths. It is declared above _groups for the same initialization-order reason as in
            /// the other tables.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new []
                {
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Name),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_Description),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcElement_Tag),
                    new FullPropertyPathId(EntityPropertyPathEnum.IfcTank_PredefinedType)
                }
            );

            /// <summary>
            /// 43 groups. TankOccurrence, TankTypeCommon, TankTypePreformed and TankTypeSectional
            /// all reuse Xb49a920b. TankTypeExpansion gets Xff3191ee and TankTypePressureVessel
            /// gets Xc0c1851a, values no other row in the file uses. Each row reads the same
            /// PsetInfo field as the matching row in the other tables, so a path list such as
            /// PathsWarranty comes from one field for all four.
            /// </summary>
            private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(
                new []
                {
                    new PropertyGroup(_entityPaths, null),
                    new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsFlowStorageDeviceTank, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                    new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                    new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                    new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsTankOccurrence, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsTankTypeCommon, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsTankTypeExpansion, ObjectDefConstraints.Xff3191ee),
                    new PropertyGroup(PsetInfo.PathsTankTypePreformed, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsTankTypePressureVessel, ObjectDefConstraints.Xc0c1851a),
                    new PropertyGroup(PsetInfo.PathsTankTypeSectional, ObjectDefConstraints.Xb49a920b),
                    new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                    new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
                }
            );

            /// <summary>
            /// Holds only IfcTank. That ObjectId also appears in the flow storage device table's
            /// three-member set.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
                new ObjectId(IfcObjectDefinitionEnum.IfcTank)};

            /// <summary>
            /// Uses the same tags as the pipe segment and electric tables: Version4 and
            /// Version4x3Rc1, then an empty IfcVersionTag. Like every Info here, it is built from
            /// the two fields declared above it in this class.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.Version4, IfcVersion.Version4x3Rc1),
                new IfcVersionTag(),
                _groups);
        }
    }
}
