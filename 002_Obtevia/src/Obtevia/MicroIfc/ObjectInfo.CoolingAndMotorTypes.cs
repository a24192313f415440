/*
 * Builds one static, read-only declaration record for each of four IFC type definitions: cooled
 * beam, cooling tower, electric generator and electric motor. Each nested class fills three
 * private tables when it is initialized: a list of entity property path ids, a list of property
 * groups, and a set of object ids. Its public Info field then joins those tables with a version
 * tag covering Ifc2X3, Ifc4 and Ifc4X3. Data flows one way, from PsetInfo path collections and
 * ObjectDefConstraints values into the groups, then into Info. The file has no methods and changes
 * nothing after initialization. Because every nested class is private, Info can be read only by
 * code inside ObjectInfo.
 */
using System.IO.MemoryMappedFiles;
using System.Collections.Generic;
using Obtevia.MicroIfc;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Declaration record for the cooled beam type. The static fields below are initialized in
        /// textual order before Info is first read, so each field can use only the fields declared
        /// above it. If _groups were moved above _entityPaths, the first group would capture null
        /// instead of the path list. If Info were moved above _groups or _descendants, it would
        /// capture null as well.
        /// </summary>
        private static class IfcCooledBeamTypeInfo
        {

            /// <summary>
            /// Direct entity paths for this type, made of six ids. The first five (79, 33, 9, 230,
            /// 39) are the same in all four classes of this file; only the sixth differs, here
            /// EntityPath114. The wrapped array has no other reference, so the collection's
            /// contents are fixed once built. Editing this list changes only the group that wraps
            /// it at index 0 of _groups.
            /// </summary>
            static private readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[]
            {
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath79),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath33),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath9),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath230),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath39),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath114)
            });
            /// <summary>
            /// Property groups for the cooled beam, 38 in all: the entity-path group at index 0,
            /// then 37 Pset groups whose labels run in alphabetical order. Each Pset group pairs a
            /// path collection from PsetInfo with a constraint from ObjectDefConstraints. For
            /// example, index 3 is CooledBeamTypeActive with CooledBeamActiveConstraint, and index
            /// 4 is CooledBeamTypeCommon with TypeConstraint. This is the only table in the file
            /// with two type-specific groups, so it has one more entry than the other three
            /// classes. The trailing comments are labels only; the code uses the Paths field and
            /// the constraint, not the comment.
            /// </summary>
            static private readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[]
            {
                        new DeclarationTable.PropertyGroup(_entityPaths, null),                                             //EntityPaths
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.ConditionConstraint),               //Pset_Condition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.AdministrationConstraint),//Pset_ConstructionAdministration
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCooledBeamTypeActive, ObjectDefConstraints.CooledBeamActiveConstraint),   //Pset_CooledBeamTypeActive
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCooledBeamTypeCommon, ObjectDefConstraints.TypeConstraint),   //Pset_CooledBeamTypeCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.OccurrenceConstraint),//Pset_DistributionFlowElementCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.OccurrenceConstraint),              //Pset_Draughting
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.OccurrenceConstraint),          //Pset_DuctConnection
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.TypeConstraint), //Pset_ElectricalDeviceCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.AdministrationConstraint),      //Pset_ElementKinematics
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.OccurrenceConstraint),          //Pset_ElementShading
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.AdministrationConstraint),            //Pset_ElementSize
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceCoil
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceSpaceHeaterPanel
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceSpaceHeaterSectional
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.AdministrationConstraint),    //Pset_EnergyRequirements
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.AdministrationConstraint),//Pset_EnvironmentalCondition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.AdministrationConstraint),//Pset_EnvironmentalEmissions
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.ConditionConstraint),//Pset_EnvironmentalImpactIndicators
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.ConditionConstraint),//Pset_EnvironmentalImpactValues
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.OccurrenceConstraint),   //Pset_FireRatingProperties
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.AdministrationConstraint),   //Pset_MaintenanceStrategy
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerCondition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerDuration
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerPerformance
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.OccurrenceConstraint),//Pset_ManufacturerOccurrence
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.TypeConstraint),//Pset_ManufacturerTypeInformation
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.OccurrenceConstraint),   //Pset_PackingInstructions
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.OccurrenceConstraint),         //Pset_PipeConnection
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.OccurrenceConstraint),  //Pset_PipeConnectionFlanged
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.OccurrenceConstraint),    //Pset_ProductRequirements
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.OccurrenceConstraint),        //Pset_QuantityTakeOff
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.OccurrenceConstraint),            //Pset_Reliability
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.RiskConstraint),                   //Pset_Risk
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.ConditionConstraint),           //Pset_ServiceLife
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.AdministrationConstraint),             //Pset_Tolerance
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.AdministrationConstraint),           //Pset_Uncertainty
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.TypeConstraint),              //Pset_Warranty
            });
            /// <summary>
            /// Object ids that this record covers. Here that is the single IfcCooledBeamType entry,
            /// so the set holds exactly one element. Adding another ObjectId would make the same
            /// groups and version tag apply to that id too. Whether two ids count as duplicates
            /// depends on ObjectId's equality, because HashSet compares by it.
            /// </summary>
            private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new()
            {
                    new ObjectId(IfcObjectDefinitionEnum.IfcCooledBeamType)
            };
            /// <summary>
            /// Public record that combines the id set, the version tag and the groups. The tag
            /// lists three versions: Ifc2X3, Ifc4 and Ifc4X3. The third argument is left at its
            /// type's default, which is the same in all four classes. Info is passed the same
            /// objects the private fields hold, so the record and the fields share one set and one
            /// group list rather than separate copies made here.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2X3, IfcVersion.Ifc4, IfcVersion.Ifc4X3), default, _groups);
        }
        /// <summary>
        /// Declaration record for the cooling tower type, with the same three-table layout and the
        /// same initialization order rule as the cooled beam class above. It differs only in the
        /// sixth entity path, its type-specific Pset group and its object id. Everything else,
        /// including the version tag and the default third argument, is unchanged, so a change to
        /// the shared parts must be repeated in each class.
        /// </summary>
        private static class IfcCoolingTowerTypeInfo
        {

            /// <summary>
            /// Six entity path ids. The first five are shared with the other classes in this file;
            /// the sixth, EntityPath115, is specific to this type. As in every class here, this
            /// list must stay declared above _groups so that it is already built when the first
            /// group wraps it.
            /// </summary>
            static private readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[]
            {
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath79),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath33),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath9),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath230),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath39),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath115)
            });
            /// <summary>
            /// Property groups for the cooling tower, 37 entries in all. Compared with the cooled
            /// beam list, CooledBeamTypeActive is dropped and CoolingTowerTypeCommon
            /// (TypeConstraint) takes the place of CooledBeamTypeCommon, at index 3. The other 35
            /// Pset groups and their constraints match the cooled beam list entry for entry. Entity
            /// paths come first with a null constraint, which is the only group in each list built
            /// that way.
            /// </summary>
            static private readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[]
            {
                        new DeclarationTable.PropertyGroup(_entityPaths, null),                                             //EntityPaths
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.ConditionConstraint),               //Pset_Condition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.AdministrationConstraint),//Pset_ConstructionAdministration
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCoolingTowerTypeCommon, ObjectDefConstraints.TypeConstraint), //Pset_CoolingTowerTypeCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.OccurrenceConstraint),//Pset_DistributionFlowElementCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.OccurrenceConstraint),              //Pset_Draughting
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.OccurrenceConstraint),          //Pset_DuctConnection
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.TypeConstraint), //Pset_ElectricalDeviceCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.AdministrationConstraint),      //Pset_ElementKinematics
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.OccurrenceConstraint),          //Pset_ElementShading
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.AdministrationConstraint),            //Pset_ElementSize
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceCoil
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceSpaceHeaterPanel
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceSpaceHeaterSectional
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.AdministrationConstraint),    //Pset_EnergyRequirements
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.AdministrationConstraint),//Pset_EnvironmentalCondition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.AdministrationConstraint),//Pset_EnvironmentalEmissions
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.ConditionConstraint),//Pset_EnvironmentalImpactIndicators
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.ConditionConstraint),//Pset_EnvironmentalImpactValues
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.OccurrenceConstraint),   //Pset_FireRatingProperties
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.AdministrationConstraint),   //Pset_MaintenanceStrategy
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerCondition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerDuration
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerPerformance
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.OccurrenceConstraint),//Pset_ManufacturerOccurrence
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.TypeConstraint),//Pset_ManufacturerTypeInformation
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.OccurrenceConstraint),   //Pset_PackingInstructions
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.OccurrenceConstraint),         //Pset_PipeConnection
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.OccurrenceConstraint),  //Pset_PipeConnectionFlanged
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.OccurrenceConstraint),    //Pset_ProductRequirements
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.OccurrenceConstraint),        //Pset_QuantityTakeOff
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.OccurrenceConstraint),            //Pset_Reliability
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.RiskConstraint),                   //Pset_Risk
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.ConditionConstraint),           //Pset_ServiceLife
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.AdministrationConstraint),             //Pset_Tolerance
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.AdministrationConstraint),           //Pset_Uncertainty
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.TypeConstraint),              //Pset_Warranty
            });
            /// <summary>
            /// Single-entry id set, holding IfcCoolingTowerType. This set is what ties this
            /// record's groups to that one object definition.
            /// </summary>
            private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new()
            {
                    new ObjectId(IfcObjectDefinitionEnum.IfcCoolingTowerType)
            };
            /// <summary>
            /// Combines the cooling tower id set, the tag for the three versions, a default third
            /// argument and the 37 groups into the record. The arguments are identical to those in
            /// the other three classes apart from the set and the groups.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2X3, IfcVersion.Ifc4, IfcVersion.Ifc4X3), default, _groups);
        }
        /// <summary>
        /// Declaration record for the electric generator type. It follows the same field order as
        /// the classes above: paths, then groups, then ids, then Info. Its group list carries one
        /// type-specific Pset group, like the cooling tower and the motor.
        /// </summary>
        private static class IfcElectricGeneratorTypeInfo
        {

            /// <summary>
            /// Entity path ids for the generator. The five shared ids come first, then
            /// EntityPath126 as the type-specific sixth. The order matches the other classes, so a
            /// reader can compare the lists position by position.
            /// </summary>
            static private readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[]
            {
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath79),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath33),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath9),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath230),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath39),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath126)
            });
            /// <summary>
            /// Property groups for the generator, 37 entries. ElectricGeneratorTypeCommon
            /// (TypeConstraint) sits at index 7, right after ElectricalDeviceCommon. That position
            /// follows case-insensitive alphabetical order of the labels, because "Electrical"
            /// sorts before "ElectricG" when letter case is ignored. The remaining 35 Pset groups
            /// and their constraints are the same as in the cooling tower list. As in every list
            /// here, ElementKinematics and ElementSize use AdministrationConstraint, ServiceLife
            /// uses ConditionConstraint, and Warranty uses TypeConstraint.
            /// </summary>
            static private readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[]
            {
                        new DeclarationTable.PropertyGroup(_entityPaths, null),                                             //EntityPaths
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.ConditionConstraint),               //Pset_Condition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.AdministrationConstraint),//Pset_ConstructionAdministration
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.OccurrenceConstraint),//Pset_DistributionFlowElementCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.OccurrenceConstraint),              //Pset_Draughting
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.OccurrenceConstraint),          //Pset_DuctConnection
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.TypeConstraint), //Pset_ElectricalDeviceCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricGeneratorTypeCommon, ObjectDefConstraints.TypeConstraint),//Pset_ElectricGeneratorTypeCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.AdministrationConstraint),      //Pset_ElementKinematics
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.OccurrenceConstraint),          //Pset_ElementShading
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.AdministrationConstraint),            //Pset_ElementSize
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceCoil
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceSpaceHeaterPanel
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceSpaceHeaterSectional
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.AdministrationConstraint),    //Pset_EnergyRequirements
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.AdministrationConstraint),//Pset_EnvironmentalCondition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.AdministrationConstraint),//Pset_EnvironmentalEmissions
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.ConditionConstraint),//Pset_EnvironmentalImpactIndicators
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.ConditionConstraint),//Pset_EnvironmentalImpactValues
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.OccurrenceConstraint),   //Pset_FireRatingProperties
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.AdministrationConstraint),   //Pset_MaintenanceStrategy
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerCondition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerDuration
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerPerformance
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.OccurrenceConstraint),//Pset_ManufacturerOccurrence
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.TypeConstraint),//Pset_ManufacturerTypeInformation
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.OccurrenceConstraint),   //Pset_PackingInstructions
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.OccurrenceConstraint),         //Pset_PipeConnection
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.OccurrenceConstraint),  //Pset_PipeConnectionFlanged
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.OccurrenceConstraint),    //Pset_ProductRequirements
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.OccurrenceConstraint),        //Pset_QuantityTakeOff
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.OccurrenceConstraint),            //Pset_Reliability
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.RiskConstraint),                   //Pset_Risk
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.ConditionConstraint),           //Pset_ServiceLife
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.AdministrationConstraint),             //Pset_Tolerance
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.AdministrationConstraint),           //Pset_Uncertainty
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.TypeConstraint),              //Pset_Warranty
            });
            /// <summary>
            /// Single-entry id set, holding IfcElectricGeneratorType. It is the only value in this
            /// class that names the generator definition directly.
            /// </summary>
            private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new()
            {
                    new ObjectId(IfcObjectDefinitionEnum.IfcElectricGeneratorType)
            };
            /// <summary>
            /// Generator record built from the fields above, using the same three-version tag and
            /// default third argument as its siblings. Because it is declared last, all of its
            /// inputs are already set when it is built.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2X3, IfcVersion.Ifc4, IfcVersion.Ifc4X3), default, _groups);
        }
        /// <summary>
        /// Declaration record for the electric motor type. Its layout and initialization order
        /// match the generator class, and only its sixth entity path, one Pset group and its object
        /// id differ from the generator.
        /// </summary>
        private static class IfcElectricMotorTypeInfo
        {

            /// <summary>
            /// Entity path ids for the motor. They are the five shared ids plus EntityPath128 in
            /// sixth place; every other position is identical to the generator list.
            /// </summary>
            static private readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[]
            {
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath79),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath33),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath9),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath230),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath39),
                        new FullPropertyPathId(EntityPropertyPathEnum.EntityPath128)
            });
            /// <summary>
            /// Property groups for the motor, 37 entries. ElectricMotorTypeCommon (TypeConstraint)
            /// takes the generator's index 7 slot, next to ElectricalDeviceCommon, for the same
            /// case-insensitive alphabetical reason. All other entries, including the entity-path
            /// group at index 0 with its null constraint, match the generator list one for one.
            /// </summary>
            static private readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[]
            {
                        new DeclarationTable.PropertyGroup(_entityPaths, null),                                             //EntityPaths
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.ConditionConstraint),               //Pset_Condition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.AdministrationConstraint),//Pset_ConstructionAdministration
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.OccurrenceConstraint),//Pset_DistributionFlowElementCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.OccurrenceConstraint),              //Pset_Draughting
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.OccurrenceConstraint),          //Pset_DuctConnection
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.TypeConstraint), //Pset_ElectricalDeviceCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricMotorTypeCommon, ObjectDefConstraints.TypeConstraint),//Pset_ElectricMotorTypeCommon
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.AdministrationConstraint),      //Pset_ElementKinematics
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.OccurrenceConstraint),          //Pset_ElementShading
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.AdministrationConstraint),            //Pset_ElementSize
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceCoil
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceSpaceHeaterPanel
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.OccurrenceConstraint),//Pset_EnergyConversionDeviceSpaceHeaterSectional
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.AdministrationConstraint),    //Pset_EnergyRequirements
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.AdministrationConstraint),//Pset_EnvironmentalCondition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.AdministrationConstraint),//Pset_EnvironmentalEmissions
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.ConditionConstraint),//Pset_EnvironmentalImpactIndicators
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.ConditionConstraint),//Pset_EnvironmentalImpactValues
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.OccurrenceConstraint),   //Pset_FireRatingProperties
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.AdministrationConstraint),   //Pset_MaintenanceStrategy
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerCondition
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerDuration
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.AdministrationConstraint),//Pset_MaintenanceTriggerPerformance
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.OccurrenceConstraint),//Pset_ManufacturerOccurrence
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.TypeConstraint),//Pset_ManufacturerTypeInformation
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.OccurrenceConstraint),   //Pset_PackingInstructions
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.OccurrenceConstraint),         //Pset_PipeConnection
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.OccurrenceConstraint),  //Pset_PipeConnectionFlanged
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.OccurrenceConstraint),    //Pset_ProductRequirements
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.OccurrenceConstraint),        //Pset_QuantityTakeOff
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.OccurrenceConstraint),            //Pset_Reliability
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.RiskConstraint),                   //Pset_Risk
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.ConditionConstraint),           //Pset_ServiceLife
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.AdministrationConstraint),             //Pset_Tolerance
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.AdministrationConstraint),           //Pset_Uncertainty
                        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.TypeConstraint),              //Pset_Warranty
            });
            /// <summary>
            /// Single-entry id set, holding IfcElectricMotorType. Adding an id here would extend
            /// this record's groups and version tag to that object definition.
            /// </summary>
            private static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new()
            {
                    new ObjectId(IfcObjectDefinitionEnum.IfcElectricMotorType)
            };
            /// <summary>
            /// Motor record, combining the id set, the three-version tag, a default third argument
            /// and the 37 groups. It is readable through ObjectInfo only, since the enclosing class
            /// is private.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2X3, IfcVersion.Ifc4, IfcVersion.Ifc4X3), default, _groups);
        }
    }
}
