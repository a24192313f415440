/*
 * Builds three read-only ObjectDefInfo records, one per nested static class, each describing an
 * IFC object definition by the object ids it covers, the IFC versions it is tagged with, and the
 * property paths grouped for it. Each class follows the same sequence: a read-only list of entity
 * property paths, then a read-only list of PropertyGroup entries, then a set of ObjectId values,
 * and finally one ObjectDefInfo built from these and exposed as Info. Every PropertyGroup pairs a
 * path list with a constraint. The entity-path list is paired with null, and every PsetInfo list
 * is paired with an ObjectDefConstraints member. C# runs static field initializers in textual
 * order, so each field must stay below every field it reads. The classes share no state and read
 * only PsetInfo, ObjectDefConstraints and the enums brought in through DeclarationTable.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Describes the broadest definition of the three: its object set holds 17 ids, and its
        /// group list holds 37 entries (1 entity group plus 36 PsetInfo groups). Nested types
        /// default to private, so Info here is reachable only from code inside ObjectInfo.
        /// </summary>
        static class IfcFlowTerminalInfo
        {
            /// <summary>
            /// The four entity paths that every class in this file starts with. The two narrower
            /// classes below repeat these four in the same order and add a fifth PredefinedType
            /// path of their own. The array is created inline and wrapped at once, so nothing else
            /// holds a reference that could change these entries.
            /// </summary>
            static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition_Types),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_IsDefinedBy),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct_HasAssociations),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_ExtendedProperties),
            });

            /// <summary>
            /// Must stay below _entityPaths: initializers run top to bottom, so if this field moved
            /// above it, the first PropertyGroup would be built with a null path list and no error
            /// would occur here. After the leading entity group, the PsetInfo entries run
            /// alphabetically by name, from PathsCondition to PathsWarranty. Both narrower classes
            /// repeat this same run of 36 entries with the same constraint on each, so a change to
            /// one pairing here usually needs the same change in the other two lists.
            /// </summary>
            static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]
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
                new PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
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
            });

            /// <summary>
            /// Holds IfcFlowTerminal itself plus 16 more ids, among them IfcAirTerminal and
            /// IfcAudioVisualAppliance, which also get their own classes below whose sets contain
            /// only their own id. An id added here is therefore not added to either narrower class.
            /// The set is private, so only this class names it directly, and any repeated entry
            /// passed to the HashSet constructor would be dropped.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new[]
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcAudioVisualAppliance),
                new ObjectId(IfcObjectDefinitionEnum.IfcCommunicationsAppliance),
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricAppliance),
                new ObjectId(IfcObjectDefinitionEnum.IfcFireSuppressionTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcLamp),
                new ObjectId(IfcObjectDefinitionEnum.IfcLightFixture),
                new ObjectId(IfcObjectDefinitionEnum.IfcLiquidTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcMedicalDevice),
                new ObjectId(IfcObjectDefinitionEnum.IfcMobileTelecommunicationsAppliance),
                new ObjectId(IfcObjectDefinitionEnum.IfcOutlet),
                new ObjectId(IfcObjectDefinitionEnum.IfcSanitaryTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcSignal),
                new ObjectId(IfcObjectDefinitionEnum.IfcSpaceHeater),
                new ObjectId(IfcObjectDefinitionEnum.IfcStackTerminal),
                new ObjectId(IfcObjectDefinitionEnum.IfcWasteTerminal),
            });

            /// <summary>
            /// Declared last so that _descendants and _groups are already assigned when the
            /// constructor runs; moved higher, it would receive null for both. The first version
            /// tag lists three versions (IFC2X3_TC1, IFC4 and IFC4X3), while the two narrower
            /// classes list only IFC4 and IFC4X3. The second tag is built with no arguments, and
            /// all three classes do the same.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3_TC1, IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// Narrower definition covering only IfcAirTerminal, with 39 groups: the 37 of the flow
        /// terminal class plus two air-terminal-specific PsetInfo entries.
        /// </summary>
        static class IfcAirTerminalInfo
        {
            /// <summary>
            /// Identical to the flow terminal entity paths except for the fifth entry,
            /// IfcAirTerminal_PredefinedType, which is the path that the broader list does not
            /// carry.
            /// </summary>
            static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition_Types),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_IsDefinedBy),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct_HasAssociations),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_ExtendedProperties),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminal_PredefinedType),
            });

            /// <summary>
            /// After the entity group come PathsAirTerminalOccurrence and
            /// PathsAirTerminalTypeCommon, both paired with Xb49a920b and placed first to keep the
            /// alphabetical order. From PathsCondition onward, the 36 entries match the flow
            /// terminal list line for line, so adding or changing a shared PsetInfo group means
            /// editing both lists, plus the audio-visual one.
            /// </summary>
            static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]
            {
                new PropertyGroup(_entityPaths, null),
                new PropertyGroup(PsetInfo.PathsAirTerminalOccurrence, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsAirTerminalTypeCommon, ObjectDefConstraints.Xb49a920b),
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
                new PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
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
            });

            /// <summary>
            /// Contains one id only, so this definition does not extend to the other 16 ids that
            /// the flow terminal set lists.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new[]
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminal),
            });

            /// <summary>
            /// Same construction as the flow terminal Info, but the first tag omits IFC2X3_TC1 and
            /// lists only IFC4 and IFC4X3. The air terminal and audio-visual Info fields are built
            /// with identical version tags.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), _groups);
        }

        /// <summary>
        /// Narrowest of the audio-visual definitions, covering only IfcAudioVisualAppliance, and it
        /// has the longest group list in the file: 48 entries, because 11 type-specific groups sit
        /// between the entity group and the shared run.
        /// </summary>
        static class IfcAudioVisualApplianceInfo
        {
            /// <summary>
            /// Uses the same four shared paths followed by IfcAudioVisualAppliance_PredefinedType,
            /// the fifth entry that sets this class apart from the flow terminal list.
            /// </summary>
            static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[]
            {
                new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition_Types),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_IsDefinedBy),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct_HasAssociations),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcRoot_ExtendedProperties),
                new FullPropertyPathId(EntityPropertyPathEnum.IfcAudioVisualAppliance_PredefinedType),
            });

            /// <summary>
            /// The 11 PathsAudioVisualApplianceType entries (Amplifier through Tuner) appear only
            /// in this class. Each is paired with its own ObjectDefConstraints member, except
            /// TypeCommon, which uses Xb49a920b like the other Common and Occurrence groups. For
            /// example, PathsAudioVisualApplianceTypeCamera with Xfb38dc79 is found here and in
            /// neither other list. The remaining 36 entries, from PathsCondition to PathsWarranty,
            /// copy the flow terminal run exactly. Counting 1 + 11 + 36 gives the 48 groups passed
            /// to ObjectDefInfo.
            /// </summary>
            static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]
            {
                new PropertyGroup(_entityPaths, null),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeAmplifier, ObjectDefConstraints.X62e80d35),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeCamera, ObjectDefConstraints.Xfb38dc79),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeCommon, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeDisplay, ObjectDefConstraints.X20293b0e),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypePlayer, ObjectDefConstraints.X6358c2dc),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeProjector, ObjectDefConstraints.Xa2e2e19a),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeRailwayCommunicationTerminal, ObjectDefConstraints.X1cd9be74),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeReceiver, ObjectDefConstraints.Xc8d2152b),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeRecordingEquipment, ObjectDefConstraints.X0ebea60a),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeSpeaker, ObjectDefConstraints.X62940f7a),
                new PropertyGroup(PsetInfo.PathsAudioVisualApplianceTypeTuner, ObjectDefConstraints.X77f53151),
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
                new PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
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
            });

            /// <summary>
            /// Holds a single id, matching the entry for the same id in the flow terminal set. A
            /// change to which ids this definition covers does not carry over to that set.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(new[]
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcAudioVisualAppliance),
            });

            /// <summary>
            /// Built last so that both private fields are already assigned. The version tags match
            /// the air terminal class: IFC4 and IFC4X3 first, and an argument-free second tag.
            /// </summary>
            public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3), new IfcVersionTag(), _groups);
        }
   }
}
