/*
 * Declares, for three segment object definitions (cable, conveyor and duct), a fixed table of
 * which property paths each one carries and which constraint applies to each set of paths. Each
 * nested private class builds its data in three steps. First comes a five-entry list of entity
 * attribute and relation paths. Next comes an ordered list of property groups: the first entry
 * wraps that list, and each later entry pairs a PsetInfo path collection with an
 * ObjectDefConstraints value. Last comes a one-entry descendant set. These parts are passed into a
 * public Info field of type DeclarationTable.ObjectDefInfo, the only non-private member each class
 * has.
 */
namespace Obtevia.MicroIfc
{
    using Obtevia.MicroIfc;
    using System.Collections.Generic;

    public static partial class ObjectInfo
    {
        /// <summary>
        /// Holds the cable segment definition, the largest of the three tables at 58 groups. It
        /// shares 36 property-set groups with the conveyor segment and adds 21 of its own: the
        /// fifteen CableSegment sets, plus the coaxial, symmetric pair, patch cord, telecom,
        /// optical pigtail and electrical feeder line sets. Its five entity paths follow the same
        /// pattern as the other two classes and differ only in the entity prefix of each enum
        /// member. Nothing here is shared with the duct or conveyor tables except the PsetInfo
        /// members they all reference.
        /// </summary>
        private static class IfcCableSegmentInfo
        {
            /// <summary>
            /// Lists the paths read directly off the entity rather than from property sets:
            /// interference geometry, object placement, representation, the inverse IsDefinedBy
            /// link through property-definition relations, and the optional flow element
            /// assignment. The ReadOnlyCollection wrapper offers no way to add or replace entries,
            /// and the backing array is reachable only through it. This field must stay above
            /// _groups, because C# runs static field initializers in textual order. If it moved
            /// below, the group at index 0 would be built from a null collection.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.IfcCableSegment_Attribute_InterferenceGeometryRepresentation), // 79
                new FullPropertyPathId(EntityPropertyPathEnum.IfcCableSegment_Attribute_ObjectPlacement), // 33
                new FullPropertyPathId(EntityPropertyPathEnum.IfcCableSegment_Attribute_Representation), // 85
                new FullPropertyPathId(EntityPropertyPathEnum.IfcCableSegment_Inverse_IsDefinedBy_IfcRelDefinesByProperties_RelatedObjects), // 230
                new FullPropertyPathId(EntityPropertyPathEnum.IfcCableSegment_Optional_AssignedToFlowElement_IfcRelAssignsToFlowElement_RelatingFlowElement), // 107
            });

            /// <summary>
            /// Orders the groups with the entity paths first, then the property-set groups sorted
            /// by PsetInfo member name, e.g. CableSegmentConnector, then
            /// CableSegmentOccurenceFiberSegment, then CoaxialCable. The index comments record each
            /// position, so inserting a set renumbers every later entry. Only index 0 passes
            /// default as its constraint; each property-set group passes a named
            /// ObjectDefConstraints member. One member can serve several groups: X76aca352 is used
            /// at indices 2 and 11, and Xb49a920b at 3, 6, 17, 30, 31 and 52.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, default), // index 0
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentConnector, ObjectDefConstraints.X6e8050bf), // index 1
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentOccurenceFiberSegment, ObjectDefConstraints.X76aca352), // index 2
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentOccurrence, ObjectDefConstraints.Xb49a920b), // index 3
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeBusBarSegment, ObjectDefConstraints.Xb39ee43f), // index 4
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeCableSegment, ObjectDefConstraints.X31ae5711), // index 5
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeCommon, ObjectDefConstraints.Xb49a920b), // index 6
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeConductorSegment, ObjectDefConstraints.X91171381), // index 7
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeContactWire, ObjectDefConstraints.X18a21f8e), // index 8
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeCoreSegment, ObjectDefConstraints.X12144ebe), // index 9
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeEarthingConductor, ObjectDefConstraints.Xf65bad4b), // index 10
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeFiberSegment, ObjectDefConstraints.X76aca352), // index 11
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeFiberTubeSegment, ObjectDefConstraints.Xe3542242), // index 12
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeOpticalCableSegment, ObjectDefConstraints.X1824937b), // index 13
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeStitchWire, ObjectDefConstraints.X70c6cf33), // index 14
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCableSegmentTypeWirePairSegment, ObjectDefConstraints.Xd3a07adb), // index 15
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCoaxialCable, ObjectDefConstraints.X04937224), // index 16
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), // index 17
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // index 18
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // index 19
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), // index 20
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), // index 21
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), // index 22
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), // index 23
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalFeederLine, ObjectDefConstraints.Xf65bad4b), // index 24
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // index 25
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), // index 26
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), // index 27
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // index 28
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), // index 29
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // index 30
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // index 31
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // index 32
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowSegmentDuctSegment, ObjectDefConstraints.X3d587489), // index 33
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowSegmentPipeSegment, ObjectDefConstraints.X3d587489), // index 34
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // index 35
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // index 36
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // index 37
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // index 38
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // index 39
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // index 40
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // index 41
                new DeclarationTable.PropertyGroup(PsetInfo.PathsOpticalPigtail, ObjectDefConstraints.X1824937b), // index 42
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), // index 43
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPatchCordCable, ObjectDefConstraints.X409f992a), // index 44
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), // index 45
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), // index 46
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), // index 47
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // index 48
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), // index 49
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // index 50
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), // index 51
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), // index 52
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSymmetricPairCable, ObjectDefConstraints.X04937224), // index 53
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTelecomCableGeneral, ObjectDefConstraints.X6e8050bf), // index 54
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), // index 55
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), // index 56
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), // index 57
            });

            // includes self
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() // length 1
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcCableSegment), // Index: 249
            };

            /// <summary>
            /// Combines the descendant set, a version tag built from both IFC2X3 and IFC4, a
            /// defaulted third argument and the group list. Because _descendants and _groups are
            /// declared above it, both are already assigned when this initializer runs, and that
            /// happens before Info is first read. Moving Info above either field would pass null
            /// into the constructor. Info is public, but its enclosing class is private to
            /// ObjectInfo, so only code inside ObjectInfo, in any of its partial files, can reach
            /// it.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4),
                default,
                _groups
            );
        }

        /// <summary>
        /// Holds the conveyor segment definition. Its 37 groups are the entity-path group plus the
        /// 36 property sets that all three classes here have in common, with no set specific to
        /// conveyors. It is the only one of the three whose version tag is built from IFC4 alone;
        /// the cable and duct segments also name IFC2X3.
        /// </summary>
        private static class IfcConveyorSegmentInfo
        {
            /// <summary>
            /// Uses the same five path kinds as the cable segment, each taken from the
            /// IfcConveyorSegment members. Of its trailing comments, only the one on the flow
            /// element assignment path differs from the matching paths in the other two classes. As
            /// in the other classes, declaring this field before _groups is what gives index 0 a
            /// filled collection rather than null.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.IfcConveyorSegment_Attribute_InterferenceGeometryRepresentation), // 79
                new FullPropertyPathId(EntityPropertyPathEnum.IfcConveyorSegment_Attribute_ObjectPlacement), // 33
                new FullPropertyPathId(EntityPropertyPathEnum.IfcConveyorSegment_Attribute_Representation), // 85
                new FullPropertyPathId(EntityPropertyPathEnum.IfcConveyorSegment_Inverse_IsDefinedBy_IfcRelDefinesByProperties_RelatedObjects), // 230
                new FullPropertyPathId(EntityPropertyPathEnum.IfcConveyorSegment_Optional_AssignedToFlowElement_IfcRelAssignsToFlowElement_RelatingFlowElement), // 338
            });

            /// <summary>
            /// Holds the 36 shared property-set groups after the entity-path group, in the same
            /// alphabetical order and with the same constraint per set as the cable and duct
            /// tables, e.g. PathsRisk with X596486ad and PathsWarranty with X4eebe940. A set shared
            /// by every segment is listed separately in each table, and nothing here derives one
            /// table from another. A new shared set therefore has to be added to each list at its
            /// sorted position, with the same constraint, to keep the tables consistent.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, default), // index 0
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), // index 1
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // index 2
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // index 3
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), // index 4
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), // index 5
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), // index 6
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), // index 7
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // index 8
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), // index 9
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), // index 10
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // index 11
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), // index 12
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // index 13
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // index 14
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // index 15
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowSegmentDuctSegment, ObjectDefConstraints.X3d587489), // index 16
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowSegmentPipeSegment, ObjectDefConstraints.X3d587489), // index 17
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // index 18
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // index 19
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // index 20
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // index 21
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // index 22
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // index 23
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // index 24
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), // index 25
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), // index 26
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), // index 27
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), // index 28
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // index 29
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), // index 30
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // index 31
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), // index 32
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), // index 33
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), // index 34
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), // index 35
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), // index 36
            });

            // includes self
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() // length 1
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcConveyorSegment), // Index: 378
            };

            /// <summary>
            /// Built like the other Info fields, but its version tag receives IFC4 only. Like the
            /// other two classes, its descendant set names only the conveyor segment itself and no
            /// other object definition. The group list passed here has two fewer entries than the
            /// duct table and 21 fewer than the cable table, and the entity-path group is at index
            /// 0 in all three.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC4),
                default,
                _groups
            );
        }

        /// <summary>
        /// Holds the duct segment definition: the 37 groups of the conveyor table plus two
        /// duct-specific sets, DuctSegmentOccurrence and DuctSegmentTypeCommon, for 39 groups in
        /// total. Its version tag is built from the same two versions as the cable segment's. Its
        /// entity paths and descendant set follow the same layout as the other two classes.
        /// </summary>
        private static class IfcDuctSegmentInfo
        {
            /// <summary>
            /// Uses the same five path kinds as the other two classes, with IfcDuctSegment members.
            /// The placement, representation, interference geometry and IsDefinedBy inverse paths
            /// carry the same trailing comment numbers in every class, while the flow element
            /// assignment path carries a different one in each. This field must stay above _groups
            /// so that index 0 receives it.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSegment_Attribute_InterferenceGeometryRepresentation), // 79
                new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSegment_Attribute_ObjectPlacement), // 33
                new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSegment_Attribute_Representation), // 85
                new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSegment_Inverse_IsDefinedBy_IfcRelDefinesByProperties_RelatedObjects), // 230
                new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSegment_Optional_AssignedToFlowElement_IfcRelAssignsToFlowElement_RelatingFlowElement), // 122
            });

            /// <summary>
            /// The two duct-specific sets sit at indices 7 and 8, between PathsDuctConnection and
            /// PathsElectricalDeviceCommon. Every shared set from PathsElectricalDeviceCommon
            /// onward therefore sits two places later than in the conveyor table; for example,
            /// PathsWarranty moves from index 36 to 38. Both duct-specific sets use Xb49a920b, the
            /// same constraint as PathsCondition and PathsServiceLife in this list.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, default), // index 0
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), // index 1
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // index 2
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // index 3
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), // index 4
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), // index 5
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), // index 6
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctSegmentOccurrence, ObjectDefConstraints.Xb49a920b), // index 7
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctSegmentTypeCommon, ObjectDefConstraints.Xb49a920b), // index 8
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), // index 9
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // index 10
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), // index 11
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), // index 12
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // index 13
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), // index 14
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // index 15
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // index 16
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // index 17
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowSegmentDuctSegment, ObjectDefConstraints.X3d587489), // index 18
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowSegmentPipeSegment, ObjectDefConstraints.X3d587489), // index 19
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // index 20
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // index 21
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // index 22
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // index 23
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // index 24
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // index 25
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // index 26
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), // index 27
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), // index 28
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), // index 29
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), // index 30
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // index 31
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), // index 32
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // index 33
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), // index 34
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), // index 35
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), // index 36
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), // index 37
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), // index 38
            });

            // includes self
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() // length 1
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctSegment), // Index: 274
            };

            /// <summary>
            /// Like the cable segment's Info, it passes both IFC2X3 and IFC4 to the version tag.
            /// Like every Info here, it relies on _descendants and _groups being initialized first
            /// because they are declared above it.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4),
                default,
                _groups
            );
        }
    }
}
