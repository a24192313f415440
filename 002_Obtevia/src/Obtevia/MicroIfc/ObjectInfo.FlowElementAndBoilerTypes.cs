/*
 * Holds, as static read-only tables nested in the partial ObjectInfo class, the ObjectDefInfo
 * records for five IFC definitions: the distribution flow element and energy conversion device
 * families, and the distribution chamber element, air-to-air heat recovery and boiler types. Each
 * nested class builds its data in field order, and each later field uses the ones above it: entity
 * property paths, then property groups that pair PsetInfo path lists with ObjectDefConstraints
 * members, then the set of ObjectIds covered, and last the Info record that wraps them all. The
 * two family records pass only a descendant set and two version tags. The other three also pass a
 * property-group list and an empty second tag. Because the nested classes are private, only code
 * inside ObjectInfo can read these Info fields, and the runtime builds each class's fields once,
 * before their first use.
 */
namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Family-level record with no property groups of its own. Its only job is to say which
        /// object definitions count as distribution flow elements, through the descendant set
        /// below.
        /// </summary>
        private static class IfcDistributionFlowElementTypeInfo
        {
            /// <summary>
            /// Lists 73 ObjectIds. First comes IfcDistributionFlowElement itself, then
            /// IfcDistributionChamberElement, then eight sub-families in turn, each as its head
            /// followed by its members. For example, IfcFlowMovingDevice is followed by
            /// IfcCompressor, IfcFan and IfcPump, giving four entries. All 21 entries of the energy
            /// conversion set further down appear here as well. A new subtype must therefore be
            /// added both here and in its sub-family's own set, or the two sets drift apart.
            /// HashSet.Add drops an entry that equals an existing one under ObjectId's equality,
            /// and it does so without error.
            /// </summary>
            static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId> {
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionFlowElement), 
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionChamberElement), 
                new ObjectId(IfcObjectDefinitionEnum.IfcEnergyConversionDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery), 
                new ObjectId(IfcObjectDefinitionEnum.IfcBoiler), 
                new ObjectId(IfcObjectDefinitionEnum.IfcBurner), 
                new ObjectId(IfcObjectDefinitionEnum.IfcChiller), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCoil), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCondenser), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCooledBeam), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCoolingTower), 
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricGenerator), 
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricMotor), 
                new ObjectId(IfcObjectDefinitionEnum.IfcEngine), 
                new ObjectId(IfcObjectDefinitionEnum.IfcEvaporativeCooler), 
                new ObjectId(IfcObjectDefinitionEnum.IfcEvaporator), 
                new ObjectId(IfcObjectDefinitionEnum.IfcHeatExchanger), 
                new ObjectId(IfcObjectDefinitionEnum.IfcHumidifier), 
                new ObjectId(IfcObjectDefinitionEnum.IfcMotorConnection), 
                new ObjectId(IfcObjectDefinitionEnum.IfcSolarDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcTransformer), 
                new ObjectId(IfcObjectDefinitionEnum.IfcTubeBundle), 
                new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryEquipment), 
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowController), 
                new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminalBox), 
                new ObjectId(IfcObjectDefinitionEnum.IfcDamper), 
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricDistributionBoard), 
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricTimeControl), 
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowMeter), 
                new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcSwitchingDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcValve), 
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowFitting), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierFitting), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCableFitting), 
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctFitting), 
                new ObjectId(IfcObjectDefinitionEnum.IfcJunctionBox), 
                new ObjectId(IfcObjectDefinitionEnum.IfcPipeFitting), 
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowMovingDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCompressor), 
                new ObjectId(IfcObjectDefinitionEnum.IfcFan), 
                new ObjectId(IfcObjectDefinitionEnum.IfcPump), 
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowSegment), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierSegment), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCableSegment), 
                new ObjectId(IfcObjectDefinitionEnum.IfcConveyorSegment), 
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctSegment), 
                new ObjectId(IfcObjectDefinitionEnum.IfcPipeSegment), 
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowStorageDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcTank), 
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
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowTreatmentDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctSilencer), 
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcFilter), 
                new ObjectId(IfcObjectDefinitionEnum.IfcInterceptor)
            };

            /// <summary>
            /// Uses the three-argument ObjectDefInfo constructor, so no property groups are
            /// attached. Both tags name the same three versions: IFC2X3, IFC4_ADD2_TC1 and
            /// IFC4X3_RC1. Static fields are initialized in text order. _descendants must therefore
            /// stay above this line, or a null set would be passed in.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4_ADD2_TC1, IfcVersion.IFC4X3_RC1),
                new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4_ADD2_TC1, IfcVersion.IFC4X3_RC1));
        }

        /// <summary>
        /// Leaf-level record for the distribution chamber element. It carries the fullest
        /// property-group list in this file, with eight chamber-variant property sets that the
        /// other records lack.
        /// </summary>
        private static class IfcDistributionChamberElementTypeInfo
        {
            /// <summary>
            /// Six entity property paths. The first five are the same entries, in the same order,
            /// as the entity paths of the air-to-air and boiler records. Only the sixth,
            /// TypeEnumIfcManholeTableLayout, differs. ReadOnlyCollection wraps the inline array
            /// without copying it. No other reference to that array is kept, so the list cannot be
            /// changed after the class is initialized.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.ParameterizedManholeElementTypeEnum), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcBedding), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcDistributionChamberElementType), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcElementDecomposition), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcObjectTypeEnum), 
                new FullPropertyPathId(EntityPropertyPathEnum.TypeEnumIfcManholeTableLayout)
            });

            /// <summary>
            /// Holds 42 groups. The first wraps _entityPaths and uses the one-argument constructor,
            /// so it has no constraint. The other 41 each pair a PsetInfo path list with an
            /// ObjectDefConstraints member, and they appear in alphabetical order of property set
            /// name. Several constraint members are shared: Condition and
            /// DistributionChamberElementCommon both use Xb49a920b. Each of the eight
            /// DistributionChamberElementType variants (FormedDuct through ValveChamber) uses a
            /// member that appears nowhere else in this file. _entityPaths must be declared above
            /// this field, or the first group would receive null.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
                new DeclarationTable.PropertyGroup(_entityPaths), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionChamberElementCommon, ObjectDefConstraints.Xb49a920b), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionChamberElementTypeFormedDuct, ObjectDefConstraints.X46607f30), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionChamberElementTypeInspectionChamber, ObjectDefConstraints.Xa32d6bb5), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionChamberElementTypeInspectionPit, ObjectDefConstraints.X6de38add), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionChamberElementTypeManhole, ObjectDefConstraints.Xee45afa7), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionChamberElementTypeMeterChamber, ObjectDefConstraints.Xef9a834f), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionChamberElementTypeSump, ObjectDefConstraints.X6eabfc41), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionChamberElementTypeTrench, ObjectDefConstraints.X0f69ffb8), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionChamberElementTypeValveChamber, ObjectDefConstraints.Xd2bbc357), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), 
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
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
            });

            /// <summary>
            /// Contains only IfcDistributionChamberElement. That ObjectId also sits in the flow
            /// element family set, and this record adds no subtypes beneath it.
            /// </summary>
            static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId> {
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionChamberElement)
            };

            /// <summary>
            /// Uses the four-argument constructor. The first tag lists the same three versions as
            /// the family records, the second tag is built empty with IfcVersionTag(), and the
            /// property groups come last. This call depends on both _descendants and _groups being
            /// initialized above it in text order.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4_ADD2_TC1, IfcVersion.IFC4X3_RC1),
                new IfcVersionTag(),
                _groups);
        }

        /// <summary>
        /// Family-level record for energy conversion devices, with the same shape as the flow
        /// element record: a descendant set and two identical version tags, with no property
        /// groups.
        /// </summary>
        private static class IfcEnergyConversionDeviceTypeInfo
        {
            /// <summary>
            /// Lists 21 ObjectIds: IfcEnergyConversionDevice followed by its 20 members, from
            /// IfcAirToAirHeatRecovery through IfcUnitaryEquipment. The same 21 entries also appear
            /// in the flow element set. Two of the members, IfcAirToAirHeatRecovery and IfcBoiler,
            /// have their own leaf records further down, whose sets hold just that one ObjectId.
            /// </summary>
            static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId> {
                new ObjectId(IfcObjectDefinitionEnum.IfcEnergyConversionDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery), 
                new ObjectId(IfcObjectDefinitionEnum.IfcBoiler), 
                new ObjectId(IfcObjectDefinitionEnum.IfcBurner), 
                new ObjectId(IfcObjectDefinitionEnum.IfcChiller), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCoil), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCondenser), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCooledBeam), 
                new ObjectId(IfcObjectDefinitionEnum.IfcCoolingTower), 
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricGenerator), 
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricMotor), 
                new ObjectId(IfcObjectDefinitionEnum.IfcEngine), 
                new ObjectId(IfcObjectDefinitionEnum.IfcEvaporativeCooler), 
                new ObjectId(IfcObjectDefinitionEnum.IfcEvaporator), 
                new ObjectId(IfcObjectDefinitionEnum.IfcHeatExchanger), 
                new ObjectId(IfcObjectDefinitionEnum.IfcHumidifier), 
                new ObjectId(IfcObjectDefinitionEnum.IfcMotorConnection), 
                new ObjectId(IfcObjectDefinitionEnum.IfcSolarDevice), 
                new ObjectId(IfcObjectDefinitionEnum.IfcTransformer), 
                new ObjectId(IfcObjectDefinitionEnum.IfcTubeBundle), 
                new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryEquipment)
            };

            /// <summary>
            /// Passes the same three-version tag twice and no groups, exactly as the flow element
            /// record does. Its _descendants field must remain declared above this one.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4_ADD2_TC1, IfcVersion.IFC4X3_RC1),
                new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4_ADD2_TC1, IfcVersion.IFC4X3_RC1));
        }

        /// <summary>
        /// Leaf-level record for air-to-air heat recovery. Its property groups start with one
        /// type-specific property set and then a shared list that the boiler record repeats entry
        /// for entry.
        /// </summary>
        private static class IfcAirToAirHeatRecoveryTypeInfo
        {
            /// <summary>
            /// Matches the chamber and boiler entity paths in its first five entries. Only the
            /// sixth, TypeEnumIfcAirToAirHeatRecoveryTypeEnum, is specific to this type. Since it
            /// is passed straight into _groups, changing an entry here changes the first group of
            /// this record alone.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.ParameterizedManholeElementTypeEnum), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcBedding), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcDistributionChamberElementType), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcElementDecomposition), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcObjectTypeEnum), 
                new FullPropertyPathId(EntityPropertyPathEnum.TypeEnumIfcAirToAirHeatRecoveryTypeEnum)
            });

            /// <summary>
            /// Holds 37 groups: the unconstrained entity-path group, AirToAirHeatRecoveryTypeCommon
            /// paired with X4eebe940, and then 35 shared groups in alphabetical order. Unlike the
            /// chamber list, this one includes the three EnergyConversionDevice property sets
            /// (Coil, SpaceHeaterPanel, SpaceHeaterSectional) and none of the chamber variants. The
            /// 35 shared groups use the same constraint members here as in the boiler list. For
            /// example, Risk takes X596486ad in both.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
                new DeclarationTable.PropertyGroup(_entityPaths), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsAirToAirHeatRecoveryTypeCommon, ObjectDefConstraints.X4eebe940), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), 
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
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
            });

            /// <summary>
            /// Single-entry set holding IfcAirToAirHeatRecovery, which is also a member of the
            /// energy conversion and flow element family sets.
            /// </summary>
            static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId> {
                new ObjectId(IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery)
            };

            /// <summary>
            /// Built the same way as the chamber and boiler records: the three-version first tag,
            /// an empty second tag, and this class's own _groups. That requires _descendants and
            /// _groups to be initialized above it.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4_ADD2_TC1, IfcVersion.IFC4X3_RC1),
                new IfcVersionTag(),
                _groups);
        }

        /// <summary>
        /// Leaf-level record for the boiler. Its data differs from the air-to-air record only in
        /// the sixth entity path and in the type-specific groups at the head of its list.
        /// </summary>
        private static class IfcBoilerTypeInfo
        {
            /// <summary>
            /// Same first five entity paths as the other two leaf records, with
            /// TypeEnumIfcBoilerTypeEnum as the sixth. Like the others, the list is wrapped
            /// read-only and is referenced only by the first group below.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.ParameterizedManholeElementTypeEnum), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcBedding), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcDistributionChamberElementType), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcElementDecomposition), 
                new FullPropertyPathId(EntityPropertyPathEnum.PredefinedTypeEnumIfcObjectTypeEnum), 
                new FullPropertyPathId(EntityPropertyPathEnum.TypeEnumIfcBoilerTypeEnum)
            });

            /// <summary>
            /// Holds 38 groups: the unconstrained entity-path group, then BoilerTypeCommon paired
            /// with X4eebe940 and BoilerTypeSteam paired with Xb95dbb0f, then the same 35 groups,
            /// with the same constraints, as the air-to-air list. Xb95dbb0f is used nowhere else in
            /// this file. To add a property set shared by both leaf energy-conversion records, it
            /// has to be inserted here and in the air-to-air list, keeping the alphabetical order
            /// the two lists follow.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
                new DeclarationTable.PropertyGroup(_entityPaths), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsBoilerTypeCommon, ObjectDefConstraints.X4eebe940), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsBoilerTypeSteam, ObjectDefConstraints.Xb95dbb0f), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), 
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
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), 
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
            });

            /// <summary>
            /// Single-entry set holding IfcBoiler. The same ObjectId also appears in both family
            /// sets above.
            /// </summary>
            static readonly System.Collections.Generic.HashSet<ObjectId> _descendants = new System.Collections.Generic.HashSet<ObjectId> {
                new ObjectId(IfcObjectDefinitionEnum.IfcBoiler)
            };

            /// <summary>
            /// Last field initialized in this class, so _entityPaths, _groups and _descendants are
            /// all in place before the record is built. The tags match those of the other two leaf
            /// records: three named versions first, then an empty tag.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants,
                new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4_ADD2_TC1, IfcVersion.IFC4X3_RC1),
                new IfcVersionTag(),
                _groups);
        }
    }
}
