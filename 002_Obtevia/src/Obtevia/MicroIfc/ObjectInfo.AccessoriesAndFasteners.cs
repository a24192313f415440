/*
 * Builds one declaration record each for discrete accessories, fasteners, impact protection
 * devices, mechanical fasteners and reinforcing elements, all from static read-only data set up
 * once. Each nested private class gathers the ObjectIds it covers, a list of property groups and
 * its IFC version tags, and hands them to the DeclarationTable.ObjectDefInfo constructor through
 * its public Info field. A property group pairs a list of FullPropertyPathId values with a
 * constraint: entity attribute paths go with null, and PsetInfo path lists go with an
 * ObjectDefConstraints value. Static initializers run in textual order, so within each class Info
 * must stay after the fields it reads. The reinforcing element entry is built differently: it
 * covers several types, sets its second version tag and has no groups.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Declaration for IfcDiscreteAccessory alone. Its fields are static readonly and are set
        /// up no later than the first read of Info, so the record is built once and every caller
        /// inside ObjectInfo shares the same instance. The class is private, so Info can only be
        /// reached from code in the ObjectInfo partial class.
        /// </summary>
        private static class IfcDiscreteAccessoryInfo
        {
            /// <summary>
            /// Entity attribute paths: the four that every list in this file starts with (Category,
            /// Description, ObjectType, Tag), then the accessory's own predefined type. The array
            /// is wrapped in a ReadOnlyCollection and no other reference to it is kept, so the list
            /// cannot change after initialization. This field must stay above _groups. Static
            /// initializers run top to bottom, so if it were moved below, _groups would capture
            /// null here.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.Category),
                new FullPropertyPathId(EntityPropertyPathEnum.Description),
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                new FullPropertyPathId(EntityPropertyPathEnum.DiscreteAccessoryPredefinedType)
            });
            /// <summary>
            /// The entity group comes first and is the only group with a null constraint. Each
            /// later group couples a PsetInfo path list with an ObjectDefConstraints value, and
            /// these groups are sorted alphabetically by pset name. One constraint object serves
            /// many groups: Manufacturer covers the fixing-plate and connector groups as well as
            /// ManufacturerOccurrence and Warranty, so editing one constraint in
            /// ObjectDefConstraints affects every such group. Constraint names need not match group
            /// names. For example, SectioningDevice and SectionInsulator both use
            /// DiscreteAccessoryTypeInsulator, and SpringTensioner uses
            /// DiscreteAccessoryTypeTensioningEquipment.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryAnchorBolt, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryColumnShoe, ObjectDefConstraints.DiscreteAccessoryColumnShoe),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryCornerFixingPlate, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryDiagonalTrussConnector, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryEdgeFixingPlate, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryFixingSocket, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryLadderTrussConnector, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryStandardFixingPlate, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeBracket, ObjectDefConstraints.DiscreteAccessoryTypeBracket),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeCableArranger, ObjectDefConstraints.DiscreteAccessoryTypeCableArranger),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeInsulator, ObjectDefConstraints.DiscreteAccessoryTypeInsulator),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeLock, ObjectDefConstraints.DiscreteAccessoryTypeLock),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeRailBrace, ObjectDefConstraints.DiscreteAccessoryTypeRailBrace),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeRailLubrication, ObjectDefConstraints.DiscreteAccessoryTypeRailLubrication),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeRailPad, ObjectDefConstraints.DiscreteAccessoryTypeRailPad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeSlidingChair, ObjectDefConstraints.DiscreteAccessoryTypeSlidingChair),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeSoundAbsorption, ObjectDefConstraints.DiscreteAccessoryTypeSoundAbsorption),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeTensioningEquipment, ObjectDefConstraints.DiscreteAccessoryTypeTensioningEquipment),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDiscreteAccessoryWireLoop, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSectioningDevice, ObjectDefConstraints.DiscreteAccessoryTypeInsulator),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSectionInsulator, ObjectDefConstraints.DiscreteAccessoryTypeInsulator),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsSpringTensioner, ObjectDefConstraints.DiscreteAccessoryTypeTensioningEquipment),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.Manufacturer)
            });
            /// <summary>
            /// Holds only IfcDiscreteAccessory itself, with no subtype listed. Because it is a
            /// HashSet, listing the same ObjectId twice leaves one entry, according to ObjectId's
            /// equality.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
                new ObjectId(IfcObjectDefinitionEnum.IfcDiscreteAccessory),
            };
            /// <summary>
            /// Arguments in order: the covered types, a version tag with Ifc2x2, Ifc2x3 and Ifc4, a
            /// default second tag, and the groups. Info must stay the last field declared because
            /// its initializer reads _descendants and _groups. Moving it above them would pass null
            /// for both.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x2, IfcVersion.Ifc2x3, IfcVersion.Ifc4), default(IfcVersionTag), _groups);
        }
        /// <summary>
        /// Same layout as the discrete accessory declaration, but for IfcFastener. The
        /// accessory-specific pset groups are replaced by the two weld groups. Each class keeps its
        /// own full list rather than sharing a common one, so a generic pset added to one class has
        /// to be added to the others by hand.
        /// </summary>
        private static class IfcFastenerInfo
        {
            /// <summary>
            /// The same four shared attribute paths, followed by FastenerPredefinedType. As above,
            /// this field must be declared before _groups so that the first group does not receive
            /// null.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.Category),
                new FullPropertyPathId(EntityPropertyPathEnum.Description),
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                new FullPropertyPathId(EntityPropertyPathEnum.FastenerPredefinedType)
            });
            /// <summary>
            /// Apart from the entity group, only FastenerRailWeld and FastenerWeld get constraints
            /// of their own. Every other group reuses the same pset-to-constraint pairing found in
            /// the sibling classes, for example Risk with Risk and Tolerance with
            /// ConstructionAdministration. Keep these pairings aligned across classes when one is
            /// edited.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFastenerRailWeld, ObjectDefConstraints.FastenerRailWeld),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFastenerWeld, ObjectDefConstraints.FastenerWeld),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.Manufacturer)
            });
            /// <summary>
            /// A single type, IfcFastener, and no subtypes. The set is handed to ObjectDefInfo as
            /// the object instance itself, not a copy made here.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
                new ObjectId(IfcObjectDefinitionEnum.IfcFastener),
            };
            /// <summary>
            /// Same version tags as the discrete accessory entry: Ifc2x2, Ifc2x3 and Ifc4 first,
            /// and a default second tag. This line must remain below _descendants and _groups,
            /// which it reads during static initialization.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x2, IfcVersion.Ifc2x3, IfcVersion.Ifc4), default(IfcVersionTag), _groups);
        }
        /// <summary>
        /// Declaration for IfcImpactProtectionDevice. It is built the same way as the other
        /// single-type entries, but its version tag names Ifc4 only.
        /// </summary>
        private static class IfcImpactProtectionDeviceInfo
        {
            /// <summary>
            /// The four shared attribute paths, followed by ImpactProtectionDevicePredefinedType.
            /// Declaration order matters for the same reason as in the other classes: _groups reads
            /// this field while it is being initialized.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.Category),
                new FullPropertyPathId(EntityPropertyPathEnum.Description),
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                new FullPropertyPathId(EntityPropertyPathEnum.ImpactProtectionDevicePredefinedType)
            });
            /// <summary>
            /// The type-specific groups are FenderCommon, with its own constraint, and the bumper
            /// occurrence and bumper type groups, which share the single
            /// ImpactProtectionDeviceBumper constraint. Changing that constraint therefore affects
            /// both bumper groups at once. The remaining groups repeat the generic pairings used by
            /// the fastener list.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFenderCommon, ObjectDefConstraints.FenderCommon),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsImpactProtectionDeviceOccurrenceBumper, ObjectDefConstraints.ImpactProtectionDeviceBumper),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsImpactProtectionDeviceTypeBumper, ObjectDefConstraints.ImpactProtectionDeviceBumper),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.Manufacturer)
            });
            /// <summary>
            /// Only IfcImpactProtectionDevice is listed. The trailing comma after the last element
            /// is allowed in a C# collection initializer and adds no entry.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
                new ObjectId(IfcObjectDefinitionEnum.IfcImpactProtectionDevice),
            };
            /// <summary>
            /// Unlike the other three single-type entries, the first version tag holds only Ifc4
            /// rather than Ifc2x2, Ifc2x3 and Ifc4. The second tag is again left at its default
            /// value.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc4), default(IfcVersionTag), _groups);
        }
        /// <summary>
        /// Declaration for IfcMechanicalFastener. It has the longest entity path list in this file
        /// and the most type-specific pset groups.
        /// </summary>
        private static class IfcMechanicalFastenerInfo
        {
            /// <summary>
            /// Between Tag and the predefined type sit NominalDiameter and NominalLength, so this
            /// list has seven entries, against five in the other classes. New entity paths can go
            /// anywhere in the array, but the field itself must stay above _groups.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.Category),
                new FullPropertyPathId(EntityPropertyPathEnum.Description),
                new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
                new FullPropertyPathId(EntityPropertyPathEnum.Tag),
                new FullPropertyPathId(EntityPropertyPathEnum.NominalDiameter),
                new FullPropertyPathId(EntityPropertyPathEnum.NominalLength),
                new FullPropertyPathId(EntityPropertyPathEnum.MechanicalFastenerPredefinedType)
            });
            /// <summary>
            /// The type-specific groups are the six MechanicalFastener pset lists and
            /// VesselLineCommon, each paired with a constraint named after it. All other groups
            /// reuse the generic constraints. The entity group stays first with a null constraint,
            /// and the pset groups keep alphabetical order, with VesselLineCommon placed just
            /// before Warranty.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.Manufacturer),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerAnchorBolt, ObjectDefConstraints.MechanicalFastenerAnchorBolt),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerBolt, ObjectDefConstraints.MechanicalFastenerBolt),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerCommon, ObjectDefConstraints.MechanicalFastenerCommon),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerOCSFitting, ObjectDefConstraints.MechanicalFastenerOCSFitting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerTypeRailFastening, ObjectDefConstraints.MechanicalFastenerTypeRailFastening),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMechanicalFastenerTypeRailJoint, ObjectDefConstraints.MechanicalFastenerTypeRailJoint),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.Draughting),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Condition),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.ConstructionAdministration),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsVesselLineCommon, ObjectDefConstraints.VesselLineCommon),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.Manufacturer)
            });
            /// <summary>
            /// Only IfcMechanicalFastener is listed. As elsewhere, the HashSet relies on ObjectId
            /// equality to keep entries unique.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
                new ObjectId(IfcObjectDefinitionEnum.IfcMechanicalFastener),
            };
            /// <summary>
            /// Version tags match the fastener and discrete accessory entries: Ifc2x2, Ifc2x3 and
            /// Ifc4, with a default second tag. Info must stay after the fields it reads, or it
            /// would receive null for them.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x2, IfcVersion.Ifc2x3, IfcVersion.Ifc4), default(IfcVersionTag), _groups);
        }
        /// <summary>
        /// Unlike the classes above, this declaration has no entity paths and no property groups.
        /// It only names a family of types and its two version tags.
        /// </summary>
        private static class IfcReinforcingElementInfo
        {
            /// <summary>
            /// Lists IfcReinforcingElement itself together with IfcReinforcingBar,
            /// IfcReinforcingMesh, IfcTendon, IfcTendonAnchor and IfcTendonConduit. It is the only
            /// set in this file with more than one type. The order of the initializer does not
            /// matter because a HashSet keeps no order.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingBar),
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingElement),
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingMesh),
                new ObjectId(IfcObjectDefinitionEnum.IfcTendon),
                new ObjectId(IfcObjectDefinitionEnum.IfcTendonAnchor),
                new ObjectId(IfcObjectDefinitionEnum.IfcTendonConduit)
            };
            /// <summary>
            /// Passes null for the group list instead of a collection, so this record carries no
            /// property groups of its own. Both version tags are set to Ifc2x2, Ifc2x3 and Ifc4,
            /// whereas every other entry leaves the second tag at its default. Info depends only on
            /// _descendants here, so only that field must precede it.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x2, IfcVersion.Ifc2x3, IfcVersion.Ifc4), new IfcVersionTag(IfcVersion.Ifc2x2, IfcVersion.Ifc2x3, IfcVersion.Ifc4), null);
        }
    }
}
