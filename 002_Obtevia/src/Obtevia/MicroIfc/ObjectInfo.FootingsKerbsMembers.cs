/*
 * Builds fixed descriptions of four element object types, each in a private nested static class
 * whose only public member is Info. Every class follows one pattern: a list of entity property
 * paths, a list of property groups, and a set of descendant object ids, all handed to the
 * ObjectDefInfo constructor together with a version set and AbstractInNoVersion. The property
 * groups start with the entity paths and then pair pset path lists from PsetInfo with an
 * ObjectDefConstraints value. Static field initializers run in textual order, so each field may
 * only refer to fields declared above it. The types differ in their last entity path, the pset
 * groups they list, and whether they take Versions234 or Versions3.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc {
    public static partial class ObjectInfo {
        // These classes define property sets and other attributes 
        // for various IFC object types.
        
        private static class IfcFootingInfo {
            /// <summary>
            /// Entity-level paths for a footing. The first four entityPath entries are repeated
            /// word for word in every class here, followed by the one path specific to this type.
            /// Wrapping the array in a ReadOnlyCollection means code reading it through this field
            /// cannot add or remove entries. Changing the shared four in one class alone would make
            /// this type's entity paths diverge from those of kerb, member and mooring device.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
                new ReadOnlyCollection<FullPropertyPathId>(new[] {
                    entityPath(79), entityPath(33), entityPath(85), entityPath(230),
                    new FullPropertyPathId(EntityPropertyPathEnum.EPP_138_IfcFooting),
            });
            /// <summary>
            /// Property groups for a footing. The first group holds _entityPaths with a null
            /// constraint, and it is the only group in each class without one. Every later group
            /// pairs a PsetInfo path list with an ObjectDefConstraints value and is listed
            /// alphabetically by pset name. _entityPaths must stay declared above this field:
            /// initializers run in textual order, so moving it below would put a null collection
            /// into the first group. Footing and member are the only classes here that carry the
            /// concrete-element and precast-concrete groups.
            /// </summary>
            private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new[] {
                new PropertyGroup(_entityPaths, null),
                new PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsFootingCommon, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsFootingTypePadFooting, ObjectDefConstraints.Xc5ec0e67),
                new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsReinforcementBarCountOfIndependentFooting, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsReinforcementBarPitchOfContinuousFooting, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });
            /// <summary>
            /// Holds only IfcFooting itself, with no other object id listed. As a HashSet, it would
            /// keep a single copy of a repeated id, by whatever equality ObjectId defines.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new[] {
                new ObjectId(IfcObjectDefinitionEnum.IfcFooting),
            });
            /// <summary>
            /// Combines the fields above into the footing's description. It uses Versions234, the
            /// same set member uses, whereas kerb and mooring device use Versions3. As the last
            /// field, it runs after _descendants and _groups have been assigned.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, Versions234, AbstractInNoVersion, _groups);
        }
        
        /// <summary>
        /// Describes the kerb object type with the same field order and shared entity paths as
        /// footing. It has no concrete-element or precast-concrete groups. Instead it adds five
        /// kerb-specific groups, KerbCommon, KerbStone, OnSiteCastKerb, PrecastKerbStone and
        /// RadiiKerbStone, and every one of them is bound to X6e8050bf.
        /// </summary>
        private static class IfcKerbInfo {
            /// <summary>
            /// Differs from the other classes' entity paths only in the last entry,
            /// EPP_347_IfcKerb. The four shared entityPath entries must stay first and in this
            /// order to match the other types.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
                new ReadOnlyCollection<FullPropertyPathId>(new[] {
                    entityPath(79), entityPath(33), entityPath(85), entityPath(230),
                    new FullPropertyPathId(EntityPropertyPathEnum.EPP_347_IfcKerb),
            });
            /// <summary>
            /// Kerb groups, again led by the entity-path group with a null constraint and followed
            /// by pset groups in alphabetical order. The general groups such as Condition,
            /// Draughting, Risk and Warranty carry the same constraint values as in footing. Only
            /// the five kerb-specific entries are new.
            /// </summary>
            private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new[] {
                new PropertyGroup(_entityPaths, null),
                new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsKerbCommon, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsKerbStone, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsOnSiteCastKerb, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsPrecastKerbStone, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsRadiiKerbStone, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });
            /// <summary>
            /// Only IfcKerb is listed, so, as with footing, no further ids are included in this
            /// set.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new[] {
                new ObjectId(IfcObjectDefinitionEnum.IfcKerb),
            });
            /// <summary>
            /// Uses Versions3 instead of Versions234; otherwise the arguments match those in
            /// footing's call. It is declared last so that _descendants and _groups are already
            /// assigned.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, Versions3, AbstractInNoVersion, _groups);
        }
        
        /// <summary>
        /// Describes the member object type. It shares footing's concrete and precast groups and
        /// its Versions234 set, and adds door lining, window lining and permeable covering groups.
        /// It also adds five member-type groups, each bound to its own constraint value that no
        /// other group in this file uses.
        /// </summary>
        private static class IfcMemberInfo {
            /// <summary>
            /// Same four shared entity paths as the other classes, ending with EPP_147_IfcMember.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
                new ReadOnlyCollection<FullPropertyPathId>(new[] {
                    entityPath(79), entityPath(33), entityPath(85), entityPath(230),
                    new FullPropertyPathId(EntityPropertyPathEnum.EPP_147_IfcMember),
            });
            /// <summary>
            /// The longest group list in this file, still alphabetical after the leading
            /// entity-path group. MemberCommon is bound to X4eebe940, while FootingCommon uses
            /// Xb49a920b and KerbCommon and MooringDeviceCommon use X6e8050bf. Each type's common
            /// pset therefore does not share one constraint, so the constraint has to be chosen per
            /// group when adding entries. The five MemberType groups each pair with a distinct
            /// constraint: X26d5a2e6, Xdd4340ed, Xc3a58305, Xb941f2b0 and X70ab219a.
            /// </summary>
            private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new[] {
                new PropertyGroup(_entityPaths, null),
                new PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsDoorLiningProperties, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsMemberCommon, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsMemberTypeAnchoringBar, ObjectDefConstraints.X26d5a2e6),
                new PropertyGroup(PsetInfo.PathsMemberTypeCatenaryStay, ObjectDefConstraints.Xdd4340ed),
                new PropertyGroup(PsetInfo.PathsMemberTypeOCSRigidSupport, ObjectDefConstraints.Xc3a58305),
                new PropertyGroup(PsetInfo.PathsMemberTypePost, ObjectDefConstraints.Xb941f2b0),
                new PropertyGroup(PsetInfo.PathsMemberTypeTieBar, ObjectDefConstraints.X70ab219a),
                new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsPermeableCoveringProperties, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsWindowLiningProperties, ObjectDefConstraints.X6e8050bf),
            });
            /// <summary>
            /// Holds only IfcMember, the single id this description is built for.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new[] {
                new ObjectId(IfcObjectDefinitionEnum.IfcMember),
            });
            /// <summary>
            /// This uses the same Versions234 and AbstractInNoVersion arguments as footing. It must
            /// follow _descendants and _groups in the file so that both are non-null when this
            /// runs.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, Versions234, AbstractInNoVersion, _groups);
        }
        
        /// <summary>
        /// Describes the mooring device object type. Its group list is kerb's list without the five
        /// kerb-specific groups, plus MooringDeviceCommon bound to X6e8050bf. Like kerb, it uses
        /// Versions3.
        /// </summary>
        private static class IfcMooringDeviceInfo {
            /// <summary>
            /// Entity paths end with EPP_352_IfcMooringDevice, and the first four match every other
            /// class in this file.
            /// </summary>
            private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
                new ReadOnlyCollection<FullPropertyPathId>(new[] {
                    entityPath(79), entityPath(33), entityPath(85), entityPath(230),
                    new FullPropertyPathId(EntityPropertyPathEnum.EPP_352_IfcMooringDevice),
            });
            /// <summary>
            /// Groups for a mooring device. The shared groups carry the same constraint values as
            /// in the other three classes, for example Risk with X596486ad and Tolerance with
            /// X6e8050bf. Changing one of them here alone would make the types disagree about that
            /// pset.
            /// </summary>
            private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new[] {
                new PropertyGroup(_entityPaths, null),
                new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsMooringDeviceCommon, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });
            /// <summary>
            /// Holds only IfcMooringDevice, with no other ids added.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new[] {
                new ObjectId(IfcObjectDefinitionEnum.IfcMooringDevice),
            });
            /// <summary>
            /// As the last field, it sees _descendants and _groups already assigned. It passes
            /// Versions3 and AbstractInNoVersion, the same arguments kerb uses.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, Versions3, AbstractInNoVersion, _groups);
        }
        
    }
}
