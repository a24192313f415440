/*
 * Builds five fixed property tables for IFC object-definition types, one per private nested class
 * of the partial ObjectInfo class. Each table has four parts: a list of entity attribute paths, a
 * list of property groups that pair PsetInfo path lists with ObjectDefConstraints values, a set of
 * object ids, and a version tag. Each class combines these into a single public static Info value
 * of type DeclarationTable.ObjectDefInfo. Static field initializers do all the work, and they run
 * in declaration order when a class is first touched, so every field must sit below the fields it
 * reads. No method runs here, and no field is reassigned after type initialization.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;


namespace Obtevia.MicroIfc
{
    static public partial class ObjectInfo
    {
        /// <summary>
        /// Table for IfcShadingDeviceType. The class is private, so only code inside ObjectInfo can
        /// reach it. Its public Info field is the only member that such code can read, because
        /// every other field is private.
        /// </summary>
        static private class IfcShadingDeviceTypeInfo
        {
            /// <summary>
            /// Six entity attribute paths. DescriptionSN, Name, ObjectType, Tag and ObjectTypeEnum
            /// appear in the same order in every class of this file, and the sixth is the enum path
            /// for this type. The array is created inline and wrapped at once, so nothing else
            /// holds a reference that could change the list.
            /// </summary>
            static private readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId(EntityPropertyPathEnum.DescriptionSN),
				new FullPropertyPathId(EntityPropertyPathEnum.Name),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectTypeEnum),
				new FullPropertyPathId(EntityPropertyPathEnum.ShadingDeviceTypeEnum),
            });

            /// <summary>
            /// Index 0 wraps _entityPaths and is the only group built with a null constraint. Every
            /// later group pairs a PsetInfo path list with an ObjectDefConstraints value, in
            /// alphabetical order of pset name. _entityPaths must stay declared above this field:
            /// initializers run top to bottom, and a field declared later would still be null here,
            /// which would hand null to the first group.
            /// </summary>
            static private readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsShadingDeviceCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// Holds only this type's own id and lists no subtype ids. Because it is a HashSet,
            /// adding an id that is already present would leave the set unchanged.
            /// </summary>
            static private readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
				new ObjectId(IfcObjectDefinitionEnum.IfcShadingDeviceType),
            };

            /// <summary>
            /// Combines _descendants, a version tag built from IfcVersion2x2 and IfcVersion2x3,
            /// default(IfcVersionTag) as the third argument, and _groups. It is declared last
            /// because it reads both fields above it. Moving it higher would pass null for
            /// whichever of those had not yet been initialized.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IfcVersion2x2, IfcVersion.IfcVersion2x3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Table for IfcSlabType and the largest group list in this file. On top of the psets
        /// shared by every class here, it adds concrete and precast psets, three rail-related psets
        /// (CessBetweenRails, EmbeddedTrack, TrackBase), PrecastSlab, ReinforcementBarPitchOfSlab
        /// and SlabCommon.
        /// </summary>
        static private class IfcSlabTypeInfo
        {
            /// <summary>
            /// Same five shared paths in the same order, followed by SlabTypeEnum as the
            /// type-specific sixth path.
            /// </summary>
            static private readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId(EntityPropertyPathEnum.DescriptionSN),
				new FullPropertyPathId(EntityPropertyPathEnum.Name),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectTypeEnum),
				new FullPropertyPathId(EntityPropertyPathEnum.SlabTypeEnum),
            });

            /// <summary>
            /// Shared psets keep the constraint they carry in the other classes; Risk, for example,
            /// is paired with X596486ad everywhere. CessBetweenRails and EmbeddedTrack both use
            /// X324fb681, and TrackBase uses Xfa4f6dbc; neither constraint appears in any other
            /// class here. ConcreteElementGeneral and PrecastConcreteElementGeneral use X4eebe940
            /// here, as in the stair flight table. The entity group must remain first and
            /// _entityPaths must remain declared above.
            /// </summary>
            static private readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCessBetweenRails, ObjectDefConstraints.X324fb681),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEmbeddedTrack, ObjectDefConstraints.X324fb681),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastSlab, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReinforcementBarPitchOfSlab, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSlabCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTrackBase, ObjectDefConstraints.Xfa4f6dbc),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// One-element set holding this type's own id, in the same shape as the other classes.
            /// </summary>
            static private readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
				new ObjectId(IfcObjectDefinitionEnum.IfcSlabType),
            };

            /// <summary>
            /// This version tag lists three versions, IfcVersion2x1, IfcVersion2x2 and
            /// IfcVersion2x3, one more than the shading device and stair tables. Across this file,
            /// IfcVersionTag is built from one, two or three versions. As in every class here, Info
            /// must stay below _descendants and _groups.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IfcVersion2x1, IfcVersion.IfcVersion2x2, IfcVersion.IfcVersion2x3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Table for IfcStairFlightType. It uses the same concrete and precast pset set as the slab
        /// table but leaves out the rail-related and slab-specific entries, and it adds
        /// StairFlightCommon.
        /// </summary>
        static private class IfcStairFlightTypeInfo
        {
            /// <summary>
            /// The five shared paths, followed by StairFlightTypeEnum.
            /// </summary>
            static private readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId(EntityPropertyPathEnum.DescriptionSN),
				new FullPropertyPathId(EntityPropertyPathEnum.Name),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectTypeEnum),
				new FullPropertyPathId(EntityPropertyPathEnum.StairFlightTypeEnum),
            });

            /// <summary>
            /// ConcreteElementGeneral, PrecastConcreteElementGeneral and StairFlightCommon use
            /// X4eebe940, matching the slab table's choice for the first two.
            /// ConcreteElementQuantityGeneral and ConcreteElementSurfaceFinishQuantityGeneral use
            /// X3d587489, the same constraint that the slab table gives them. Alphabetical order
            /// still holds, so a new pset belongs at its sorted position after the entity group.
            /// </summary>
            static private readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsStairFlightCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// One-element set with this type's own id.
            /// </summary>
            static private readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
				new ObjectId(IfcObjectDefinitionEnum.IfcStairFlightType),
            };

            /// <summary>
            /// Uses the same three-version tag as the slab table (IfcVersion2x1, IfcVersion2x2,
            /// IfcVersion2x3), with default(IfcVersionTag) as the third argument.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IfcVersion2x1, IfcVersion.IfcVersion2x2, IfcVersion.IfcVersion2x3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Table for IfcStairType. Unlike the stair flight table, it has no
        /// ConcreteElementQuantityGeneral or ConcreteElementSurfaceFinishQuantityGeneral groups,
        /// and it uses StairCommon in place of StairFlightCommon.
        /// </summary>
        static private class IfcStairTypeInfo
        {
            /// <summary>
            /// The five shared paths, followed by StairTypeEnum.
            /// </summary>
            static private readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId(EntityPropertyPathEnum.DescriptionSN),
				new FullPropertyPathId(EntityPropertyPathEnum.Name),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectTypeEnum),
				new FullPropertyPathId(EntityPropertyPathEnum.StairTypeEnum),
            });

            /// <summary>
            /// Here ConcreteElementGeneral and PrecastConcreteElementGeneral are paired with
            /// Xb49a920b, whereas the slab and stair flight tables give both X4eebe940. StairCommon
            /// also uses Xb49a920b. Because of this, a pset's constraint is not always the same in
            /// every class. When adding or moving an entry, check the constraint for each class on
            /// its own rather than copying it from a neighbouring table.
            /// </summary>
            static private readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsStairCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// One-element set with this type's own id.
            /// </summary>
            static private readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
				new ObjectId(IfcObjectDefinitionEnum.IfcStairType),
            };

            /// <summary>
            /// Two-version tag (IfcVersion2x2, IfcVersion2x3), the same as the shading device
            /// table, with default(IfcVersionTag) as the third argument.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IfcVersion2x2, IfcVersion.IfcVersion2x3), default(IfcVersionTag), _groups);
        }

        /// <summary>
        /// Table for IfcTrackElementType. It holds the psets shared by every class here plus two
        /// track-specific psets, and it has no concrete or precast groups.
        /// </summary>
        static private class IfcTrackElementTypeInfo
        {
            /// <summary>
            /// The five shared paths, followed by TrackElementTypeEnum.
            /// </summary>
            static private readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId(EntityPropertyPathEnum.DescriptionSN),
				new FullPropertyPathId(EntityPropertyPathEnum.Name),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.Tag),
				new FullPropertyPathId(EntityPropertyPathEnum.ObjectTypeEnum),
				new FullPropertyPathId(EntityPropertyPathEnum.TrackElementTypeEnum),
            });

            /// <summary>
            /// The shared groups carry the same constraints as in the shading device table.
            /// TrackElementTypeDerailer uses X22b5bd7b and TrackElementTypeSleeper uses X061bd39d;
            /// each of these constraints appears only once in this file. Both entries sit between
            /// Tolerance and Uncertainty to keep the alphabetical order.
            /// </summary>
            static private readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTrackElementTypeDerailer, ObjectDefConstraints.X22b5bd7b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTrackElementTypeSleeper, ObjectDefConstraints.X061bd39d),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
            });

            /// <summary>
            /// One-element set with this type's own id.
            /// </summary>
            static private readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){
				new ObjectId(IfcObjectDefinitionEnum.IfcTrackElementType),
            };

            /// <summary>
            /// This is the only table whose version tag names a single version, IfcVersion2x3. The
            /// rest of the call has the same shape as in the other classes, so Info must again be
            /// declared after _descendants and _groups.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IfcVersion2x3), default(IfcVersionTag), _groups);
        }
    }
}
