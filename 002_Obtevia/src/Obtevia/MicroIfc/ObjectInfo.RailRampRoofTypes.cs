/*
 * Builds a static description table for five IFC type entities: railings, rails, ramp flights,
 * ramps and roofs. Each table is a DeclarationTable.ObjectDefInfo that the enclosing ObjectInfo
 * class can reach through the holder's Info field. Every nested holder class is built in the same
 * order. It lists the direct entity attribute paths, then a read-only list of property groups that
 * pairs a path collection with a constraint set, then the set of object ids it covers. Last comes
 * the public Info value, which combines these with two version tags. The holders share no state
 * with one another and only read path collections from PsetInfo and constraint sets from
 * ObjectDefConstraints.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Holder for the railing type entity, whose table holds 31 groups: the entity group plus
        /// 30 pset groups. Three groups set it apart from the other holders here: the railing
        /// common group, the road guard element group under TextWithUnitLocation, and the precast
        /// concrete general group under NumericUserDefined. It also carries all three concrete
        /// element groups but no precast fabrication group, which the ramp flight, ramp and roof
        /// holders do have.
        /// </summary>
        private static class IfcRailingTypeInfo
        {
            /// <summary>
            /// The first five attribute paths are the same in all five holders in this file; only
            /// the sixth changes, here the railing type attribute. Wrapping the array in a
            /// ReadOnlyCollection stops callers from replacing its elements through this field. It
            /// must stay declared above _groups, because C# runs static initializers in textual
            /// order and _groups would otherwise capture null as its first path list.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.AttributeElementType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeGlobalId), new FullPropertyPathId(EntityPropertyPathEnum.AttributeName), new FullPropertyPathId(EntityPropertyPathEnum.AttributePredefinedType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeTag), new FullPropertyPathId(EntityPropertyPathEnum.AttributeRailingType) });
            /// <summary>
            /// The entity attribute group always comes first and is the only group given a null
            /// constraint. The pset groups after it are kept in alphabetical order of their
            /// PsetInfo names. Constraints are chosen per holder, not per path list. For example,
            /// the precast concrete general paths use NumericUserDefined here, ObjectDocument for
            /// ramp flights and NumericWithDocuments for ramps and roofs, so a line copied between
            /// holders must have its constraint checked.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
             new DeclarationTable.PropertyGroup(_entityPaths, null),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRailingCommon, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRoadGuardElement, ObjectDefConstraints.TextWithUnitLocation),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.ObjectDocument),
            });
            /// <summary>
            /// Contains exactly one id, IfcRailing. Because this is a HashSet, adding the same id
            /// twice would leave one entry. The set is passed to the Info constructor below, so it
            /// must be initialized before Info.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
            new ObjectId(IfcObjectDefinitionEnum.IfcRailing),};

            /// <summary>
            /// Built from the id set, a version tag naming Ifc2x3, Ifc4 and Ifc4x3_rc2, a second
            /// tag built with no versions, and the group list. It is the holder's only public
            /// member and is declared last, since any field it reads that was declared after it
            /// would still be null when this initializer runs.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3_rc2), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// Holder for the rail type entity, the only holder in this file whose first version tag
        /// names just Ifc4x3_rc2. It has no concrete element or precast concrete groups at all.
        /// Instead it carries five rail groups (blade, check rail, guard rail, rail and stock
        /// rail), each paired with its own constraint.
        /// </summary>
        private static class IfcRailTypeInfo
        {
            /// <summary>
            /// Same five shared attribute paths as the other holders, ending with the rail type
            /// attribute instead of a railing, ramp or roof one. Declaration order against _groups
            /// matters for the same reason as in the railing holder.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.AttributeElementType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeGlobalId), new FullPropertyPathId(EntityPropertyPathEnum.AttributeName), new FullPropertyPathId(EntityPropertyPathEnum.AttributePredefinedType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeTag), new FullPropertyPathId(EntityPropertyPathEnum.AttributeRailType) });
            /// <summary>
            /// 30 groups: the entity group followed by 29 pset groups in alphabetical order. The
            /// rail groups use constraint sets that appear only in this holder: CheckRail, Rail and
            /// StockRail, plus TextWithDocuments for the blade group. The guard rail group shares
            /// TextWithUnitLocation with the railing holder's road guard element group.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
             new DeclarationTable.PropertyGroup(_entityPaths, null),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeBlade, ObjectDefConstraints.TextWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeCheckRail, ObjectDefConstraints.CheckRail),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeGuardRail, ObjectDefConstraints.TextWithUnitLocation),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeRail, ObjectDefConstraints.Rail),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRailTypeStockRail, ObjectDefConstraints.StockRail),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.ObjectDocument),
            });
            /// <summary>
            /// Contains only the IfcRail id and feeds the Info constructor, so it has to stay above
            /// Info.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
            new ObjectId(IfcObjectDefinitionEnum.IfcRail),};

            /// <summary>
            /// Unlike the other four holders, the first tag here lists only Ifc4x3_rc2, while the
            /// second tag is again built with no versions.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4x3_rc2), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// Holder for the ramp flight type entity, with 31 groups. It is the fullest concrete set
        /// in this file: all three concrete element groups plus both the precast fabrication and
        /// precast general groups. The concrete element general, precast general and ramp flight
        /// common groups all use ObjectDocument here, whereas the ramp and roof holders give their
        /// general and common groups NumericWithDocuments.
        /// </summary>
        private static class IfcRampFlightTypeInfo
        {
            /// <summary>
            /// Shares the five leading attribute paths with the other holders and ends with the
            /// ramp flight type attribute. It is read by the first entry of _groups, so it must be
            /// initialized first.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.AttributeElementType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeGlobalId), new FullPropertyPathId(EntityPropertyPathEnum.AttributeName), new FullPropertyPathId(EntityPropertyPathEnum.AttributePredefinedType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeTag), new FullPropertyPathId(EntityPropertyPathEnum.AttributeRampFlightType) });
            /// <summary>
            /// The entity group comes first with a null constraint, followed by the pset groups in
            /// alphabetical order. Precast fabrication sits just before precast general, and the
            /// ramp flight common group falls between quantity take-off and reliability.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
             new DeclarationTable.PropertyGroup(_entityPaths, null),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRampFlightCommon, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.ObjectDocument),
            });
            /// <summary>
            /// Contains only the IfcRampFlight id, and is consumed by Info below.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
            new ObjectId(IfcObjectDefinitionEnum.IfcRampFlight),};

            /// <summary>
            /// Uses the same three-version first tag as the railing holder, Ifc2x3, Ifc4 and
            /// Ifc4x3_rc2, and an empty second tag.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3_rc2), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// Holder for the ramp type entity, with 29 groups. It carries concrete element general but
        /// not the concrete quantity or surface finish groups. Its concrete general, precast
        /// general and ramp common groups all use NumericWithDocuments. Apart from the final entity
        /// attribute and the ramp common group in place of roof common, its group list matches the
        /// roof holder entry for entry.
        /// </summary>
        private static class IfcRampTypeInfo
        {
            /// <summary>
            /// The sixth path is the ramp type attribute; the five before it are shared with every
            /// holder here. It must be declared before _groups, which reads it.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.AttributeElementType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeGlobalId), new FullPropertyPathId(EntityPropertyPathEnum.AttributeName), new FullPropertyPathId(EntityPropertyPathEnum.AttributePredefinedType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeTag), new FullPropertyPathId(EntityPropertyPathEnum.AttributeRampType) });
            /// <summary>
            /// Alphabetical after the leading entity group, as in the other holders. The ramp
            /// common group therefore falls between quantity take-off and reliability, while roof
            /// common in the next holder sits after risk.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
             new DeclarationTable.PropertyGroup(_entityPaths, null),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRampCommon, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.ObjectDocument),
            });
            /// <summary>
            /// Contains only the IfcRamp id and must precede Info.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
            new ObjectId(IfcObjectDefinitionEnum.IfcRamp),};

            /// <summary>
            /// The first tag names Ifc4 and Ifc4x3_rc2 but not Ifc2x3, which sets it apart from the
            /// railing and ramp flight holders. The second tag is empty.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3_rc2), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// Holder for the roof type entity, with 29 groups. It mirrors the ramp holder's constraint
        /// choices, giving NumericWithDocuments to concrete element general, both precast groups
        /// and the roof common group, and ObjectDocument to manufacturer type information and
        /// warranty.
        /// </summary>
        private static class IfcRoofTypeInfo
        {
            /// <summary>
            /// Ends with the roof type attribute after the five shared paths. As elsewhere, it is
            /// declared before _groups so that the first group does not capture null.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.AttributeElementType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeGlobalId), new FullPropertyPathId(EntityPropertyPathEnum.AttributeName), new FullPropertyPathId(EntityPropertyPathEnum.AttributePredefinedType), new FullPropertyPathId(EntityPropertyPathEnum.AttributeTag), new FullPropertyPathId(EntityPropertyPathEnum.AttributeRoofType) });
            /// <summary>
            /// The entity group with a null constraint comes first, then the pset groups
            /// alphabetically, with roof common placed between risk and service life.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
             new DeclarationTable.PropertyGroup(_entityPaths, null),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.ObjectDocument),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.NumericUserDefined),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.Risk),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsRoofCommon, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.NumericWithDocuments),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.TextWithUnit),
             new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.ObjectDocument),
            });
            /// <summary>
            /// Contains only the IfcRoof id, and is read by the Info initializer below.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
            new ObjectId(IfcObjectDefinitionEnum.IfcRoof),};

            /// <summary>
            /// Built with the same version tags as the ramp holder, Ifc4 and Ifc4x3_rc2 plus an
            /// empty second tag. It is declared last so that _descendants and _groups are already
            /// assigned when this constructor call runs.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3_rc2), new IfcVersionTag(), _groups);
        }
    }
}
