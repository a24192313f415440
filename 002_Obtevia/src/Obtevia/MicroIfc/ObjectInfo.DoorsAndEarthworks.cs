/*
 * Declares static lookup records for four IFC object definitions (IfcDoor, IfcEarthworksElement,
 * IfcEarthworksFill and IfcReinforcedSoil), each in its own private nested class of the partial
 * ObjectInfo. Every nested class builds the same chain of static fields in declaration order.
 * First comes a read-only list of entity property paths. Next, a read-only list of property groups
 * starts with those paths and then pairs PsetInfo path lists with ObjectDefConstraints members.
 * Then a set of ObjectId values, and last a public Info object that bundles the set, two
 * IfcVersionTag values and the groups. No method runs here: all the work happens once, in each
 * class's static initialization, and other ObjectInfo code can reach the results only through the
 * Info fields.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;

namespace Obtevia.MicroIfc {
    public static partial class ObjectInfo {
        /// <summary>
        /// Holds the declaration for IfcDoor, the largest entry here. It has 9 entity paths and 40
        /// pset groups, so its group list has 41 entries, against 28 or 29 in the earthworks
        /// classes. It is also the only class whose first version tag lists more than one
        /// IfcVersion value.
        /// </summary>
        private static class IfcDoorInfo {
            /// <summary>
            /// Entity-level paths drawn from EntityPropertyPathEnum, as opposed to the PsetInfo
            /// lists used by the later groups. The first four (global id, name, description, object
            /// type) open the entity list of every class in this file. The door adds five more:
            /// tag, predefined type, user-defined predefined type, element type and operation type.
            /// The array is created inline and wrapped at once, so no shown reference can change
            /// the list after initialization.
            /// </summary>
            static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new FullPropertyPathId[] {
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_id_global),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_name),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_description),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_object_type),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_tag),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_predefined_type),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_predefined_type_userdefined),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_element_type),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_operation_type),
                });

            /// <summary>
            /// Must stay below _entityPaths, because C# runs static field initializers in textual
            /// order; moved above, the first group would be built while _entityPaths is still null.
            /// The entity group comes first with a null constraint. The pset groups follow in
            /// alphabetical order of their PsetInfo names, each paired with one
            /// ObjectDefConstraints member. Within this file, a pset that several classes list is
            /// paired with the same member in each of them, for example PathsRisk with X596486ad in
            /// all four classes.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorCommon, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorLiningProperties, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorPanelProperties, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorTypeTurnstile, ObjectDefConstraints.X36c71831),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorWindowGlazingType, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorWindowShadingType, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPermeableCoveringProperties, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTicketProcessing, ObjectDefConstraints.Xc7e32042),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// Single-member set naming IfcDoor. The Info initializer below reads it, so it has to
            /// be declared, and therefore initialized, before Info.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
                new ObjectId(IfcObjectDefinitionEnum.IfcDoor)
            };

            /// <summary>
            /// Bundles the set, the two version tags and the groups into the only member of this
            /// class that code outside it can reach. The first tag names IFC2X3TC1, IFC4ADD2 and
            /// IFC4X3. The second is built with no arguments, as in every class here. Declared last
            /// so that _descendants and _groups already hold their values when this initializer
            /// reads them; placed earlier, it would receive nulls.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, 
                new IfcVersionTag(IfcVersion.IFC2X3TC1, IfcVersion.IFC4ADD2, IfcVersion.IFC4X3), 
                new IfcVersionTag(), 
                _groups);
        }

        /// <summary>
        /// Holds the declaration for IfcEarthworksElement: 4 entity paths and 27 pset groups, 28
        /// groups in all. Its pset lineup and the constraint paired with each pset match
        /// IfcReinforcedSoilInfo entry for entry. IfcEarthworksFillInfo differs only by one extra
        /// pset group and one extra entity path.
        /// </summary>
        private static class IfcEarthworksElementInfo {
            /// <summary>
            /// Only the four paths that open every entity list in this file. Unlike the fill and
            /// reinforced soil classes, it carries no predefined-type path, so its entity group is
            /// the shortest here.
            /// </summary>
            static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new FullPropertyPathId[] {
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_id_global),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_name),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_description),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_object_type),
                });

            /// <summary>
            /// Built by the same rule as the door's groups: entity paths first with a null
            /// constraint, then pset groups in alphabetical order. Compared with the door, it
            /// leaves out 13 sets: the three concrete element sets, four door sets, two door-window
            /// sets, and the permeable covering, precast, process capacity and ticket processing
            /// sets. That leaves 40 − 13 = 27. Each remaining pset keeps the constraint member the
            /// door pairs it with.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// This is the only set in the file with more than one member. It lists
            /// IfcEarthworksElement, IfcEarthworksFill and IfcReinforcedSoil. Fill and reinforced soil
            /// each also have their own entry below, whose sets name just that one type, so both
            /// types appear in two entries of this file.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
                new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksElement),
                new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksFill),
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcedSoil)
            };

            /// <summary>
            /// As in every earthworks class here, the first tag names only IFC4X3, and the second
            /// is empty. Its position after _descendants and _groups ensures that both are assigned
            /// before this constructor call reads them.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, 
                new IfcVersionTag(IfcVersion.IFC4X3), 
                new IfcVersionTag(), 
                _groups);
        }

        /// <summary>
        /// Holds the declaration for IfcEarthworksFill: 5 entity paths and 28 pset groups, 29
        /// groups in all. That is one entity path and one pset group more than the earthworks
        /// element entry.
        /// </summary>
        private static class IfcEarthworksFillInfo {
            /// <summary>
            /// The four shared paths plus entity_earthworks_fill_predefined_type. That last path is
            /// the only difference between this entity list and the earthworks element's.
            /// </summary>
            static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new FullPropertyPathId[] {
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_id_global),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_name),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_description),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_object_type),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_earthworks_fill_predefined_type),
                });

            /// <summary>
            /// Matches IfcEarthworksElementInfo's groups except for PathsTransitionSectionCommon,
            /// which sits between PathsTolerance and PathsUncertainty to keep the alphabetical
            /// order. It is paired with X9cfd1c90, the only use of that member in this file. The
            /// first group captures this class's own _entityPaths, which is why this field must
            /// stay below it.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTransitionSectionCommon, ObjectDefConstraints.X9cfd1c90),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// Set naming IfcEarthworksFill alone. The Info initializer below reads it, so it
            /// precedes Info.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
                new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksFill)
            };

            /// <summary>
            /// Same version tags as the other earthworks classes: IFC4X3 alone in the first, none
            /// in the second. Declared after _descendants and _groups, which it reads.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, 
                new IfcVersionTag(IfcVersion.IFC4X3), 
                new IfcVersionTag(), 
                _groups);
        }

        /// <summary>
        /// Holds the declaration for IfcReinforcedSoil: 5 entity paths and 27 pset groups, 28
        /// groups in all. It is the same pset list as the earthworks element, with one more entity
        /// path.
        /// </summary>
        private static class IfcReinforcedSoilInfo {
            /// <summary>
            /// The four shared paths plus entity_reinforced_soil_predefined_type. This list differs
            /// from the fill class's only in that fifth, predefined-type path.
            /// </summary>
            static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(
                new FullPropertyPathId[] {
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_id_global),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_name),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_description),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_object_type),
                    new FullPropertyPathId(EntityPropertyPathEnum.entity_reinforced_soil_predefined_type),
                });

            /// <summary>
            /// Pset groups and their constraint members line up one for one with
            /// IfcEarthworksElementInfo's 27. Only the entity group in front differs, through this
            /// class's own _entityPaths, which must be initialized first. Unlike the fill entry,
            /// there is no PathsTransitionSectionCommon group here.
            /// </summary>
            private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// Set naming IfcReinforcedSoil alone, read by the Info initializer that follows.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>{
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcedSoil)
            };

            /// <summary>
            /// Like every Info in this file, it reads _descendants and _groups, so it has to stay
            /// below them. Its first tag names only IFC4X3, and its second is built with no
            /// arguments.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, 
                new IfcVersionTag(IfcVersion.IFC4X3), 
                new IfcVersionTag(), 
                _groups);
        }
    }
}
