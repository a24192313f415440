/*
 * Declares four static lookup tables for IfcElement, IfcBuiltElement, IfcBeam and IfcBearing. Each
 * table records which object kinds count as that kind or fall beneath it, which IfcVersion values
 * it is tagged with, and which property paths it can carry. Each private holder class builds its
 * parts in declaration order: a read-only list of entity attribute paths, then a read-only list of
 * property groups pairing PsetInfo path lists with ObjectDefConstraints masks, then a HashSet of
 * ObjectId values. It passes them into one DeclarationTable.ObjectDefInfo exposed as Info. Because
 * the holders are private nested classes of ObjectInfo, only ObjectInfo's own partial parts can
 * read Info. The code here never writes to these collections after the type initializers have run.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

#pragma warning disable CS1591
namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Holds the declaration of IfcElement. Unlike the other holders, it builds no entity paths
        /// or property groups of its own and passes null for the groups. Its Info therefore carries
        /// only its descendant set and its two version tags. The field is static readonly, so the
        /// runtime builds it once, before Info is first read, and every reader afterwards shares
        /// the same instance.
        /// </summary>
        private static class IfcElementInfo
        {
            /// <summary>
            /// Lists IfcElement itself first and then every kind this file places under it. A
            /// membership test therefore succeeds for an element's own id as well as for a
            /// subtype's id; for example, an IfcPump id is found here but not in
            /// IfcBuiltElementInfo's set. The set holds each entry of IfcBuiltElementInfo's set in
            /// the same order, then adds further branches such as civil, distribution, element
            /// component, feature, furnishing, geographic, geotechnical, transport and virtual
            /// elements. The HashSet uses ObjectId's default equality, ignores order for lookups
            /// and keeps a repeated id only once. The sets in this file are written out by hand,
            /// and none is built from another.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcElement), // IfcElement
                new ObjectId(IfcObjectDefinitionEnum.IfcBuiltElement), // IfcBuiltElement
                new ObjectId(IfcObjectDefinitionEnum.IfcBeam), // IfcBeam
                new ObjectId(IfcObjectDefinitionEnum.IfcBearing), // IfcBearing
                new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementProxy), // IfcBuildingElementProxy
                new ObjectId(IfcObjectDefinitionEnum.IfcChimney), // IfcChimney
                new ObjectId(IfcObjectDefinitionEnum.IfcColumn), // IfcColumn
                new ObjectId(IfcObjectDefinitionEnum.IfcCourse), // IfcCourse
                new ObjectId(IfcObjectDefinitionEnum.IfcCovering), // IfcCovering
                new ObjectId(IfcObjectDefinitionEnum.IfcCurtainWall), // IfcCurtainWall
                new ObjectId(IfcObjectDefinitionEnum.IfcDeepFoundation), // IfcDeepFoundation
                new ObjectId(IfcObjectDefinitionEnum.IfcCaissonFoundation), // IfcCaissonFoundation
                new ObjectId(IfcObjectDefinitionEnum.IfcPile), // IfcPile
                new ObjectId(IfcObjectDefinitionEnum.IfcDoor), // IfcDoor
                new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksElement), // IfcEarthworksElement
                new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksFill), // IfcEarthworksFill
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcedSoil), // IfcReinforcedSoil
                new ObjectId(IfcObjectDefinitionEnum.IfcFooting), // IfcFooting
                new ObjectId(IfcObjectDefinitionEnum.IfcKerb), // IfcKerb
                new ObjectId(IfcObjectDefinitionEnum.IfcMember), // IfcMember
                new ObjectId(IfcObjectDefinitionEnum.IfcMooringDevice), // IfcMooringDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcNavigationElement), // IfcNavigationElement
                new ObjectId(IfcObjectDefinitionEnum.IfcPavement), // IfcPavement
                new ObjectId(IfcObjectDefinitionEnum.IfcPlate), // IfcPlate
                new ObjectId(IfcObjectDefinitionEnum.IfcRail), // IfcRail
                new ObjectId(IfcObjectDefinitionEnum.IfcRailing), // IfcRailing
                new ObjectId(IfcObjectDefinitionEnum.IfcRamp), // IfcRamp
                new ObjectId(IfcObjectDefinitionEnum.IfcRampFlight), // IfcRampFlight
                new ObjectId(IfcObjectDefinitionEnum.IfcRoof), // IfcRoof
                new ObjectId(IfcObjectDefinitionEnum.IfcShadingDevice), // IfcShadingDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcSlab), // IfcSlab
                new ObjectId(IfcObjectDefinitionEnum.IfcStair), // IfcStair
                new ObjectId(IfcObjectDefinitionEnum.IfcStairFlight), // IfcStairFlight
                new ObjectId(IfcObjectDefinitionEnum.IfcTrackElement), // IfcTrackElement
                new ObjectId(IfcObjectDefinitionEnum.IfcWall), // IfcWall
                new ObjectId(IfcObjectDefinitionEnum.IfcWindow), // IfcWindow
                new ObjectId(IfcObjectDefinitionEnum.IfcCivilElement), // IfcCivilElement
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionElement), // IfcDistributionElement
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionControlElement), // IfcDistributionControlElement
                new ObjectId(IfcObjectDefinitionEnum.IfcActuator), // IfcActuator
                new ObjectId(IfcObjectDefinitionEnum.IfcAlarm), // IfcAlarm
                new ObjectId(IfcObjectDefinitionEnum.IfcController), // IfcController
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowInstrument), // IfcFlowInstrument
                new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnit), // IfcProtectiveDeviceTrippingUnit
                new ObjectId(IfcObjectDefinitionEnum.IfcSensor), // IfcSensor
                new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryControlElement), // IfcUnitaryControlElement
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionFlowElement), // IfcDistributionFlowElement
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionChamberElement), // IfcDistributionChamberElement
                new ObjectId(IfcObjectDefinitionEnum.IfcEnergyConversionDevice), // IfcEnergyConversionDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery), // IfcAirToAirHeatRecovery
                new ObjectId(IfcObjectDefinitionEnum.IfcBoiler), // IfcBoiler
                new ObjectId(IfcObjectDefinitionEnum.IfcBurner), // IfcBurner
                new ObjectId(IfcObjectDefinitionEnum.IfcChiller), // IfcChiller
                new ObjectId(IfcObjectDefinitionEnum.IfcCoil), // IfcCoil
                new ObjectId(IfcObjectDefinitionEnum.IfcCondenser), // IfcCondenser
                new ObjectId(IfcObjectDefinitionEnum.IfcCooledBeam), // IfcCooledBeam
                new ObjectId(IfcObjectDefinitionEnum.IfcCoolingTower), // IfcCoolingTower
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricGenerator), // IfcElectricGenerator
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricMotor), // IfcElectricMotor
                new ObjectId(IfcObjectDefinitionEnum.IfcEngine), // IfcEngine
                new ObjectId(IfcObjectDefinitionEnum.IfcEvaporativeCooler), // IfcEvaporativeCooler
                new ObjectId(IfcObjectDefinitionEnum.IfcEvaporator), // IfcEvaporator
                new ObjectId(IfcObjectDefinitionEnum.IfcHeatExchanger), // IfcHeatExchanger
                new ObjectId(IfcObjectDefinitionEnum.IfcHumidifier), // IfcHumidifier
                new ObjectId(IfcObjectDefinitionEnum.IfcMotorConnection), // IfcMotorConnection
                new ObjectId(IfcObjectDefinitionEnum.IfcSolarDevice), // IfcSolarDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcTransformer), // IfcTransformer
                new ObjectId(IfcObjectDefinitionEnum.IfcTubeBundle), // IfcTubeBundle
                new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryEquipment), // IfcUnitaryEquipment
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowController), // IfcFlowController
                new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminalBox), // IfcAirTerminalBox
                new ObjectId(IfcObjectDefinitionEnum.IfcDamper), // IfcDamper
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionBoard), // IfcDistributionBoard
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricTimeControl), // IfcElectricTimeControl
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowMeter), // IfcFlowMeter
                new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDevice), // IfcProtectiveDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcSwitchingDevice), // IfcSwitchingDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcValve), // IfcValve
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowFitting), // IfcFlowFitting
                new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierFitting), // IfcCableCarrierFitting
                new ObjectId(IfcObjectDefinitionEnum.IfcCableFitting), // IfcCableFitting
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctFitting), // IfcDuctFitting
                new ObjectId(IfcObjectDefinitionEnum.IfcJunctionBox), // IfcJunctionBox
                new ObjectId(IfcObjectDefinitionEnum.IfcPipeFitting), // IfcPipeFitting
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowMovingDevice), // IfcFlowMovingDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcCompressor), // IfcCompressor
                new ObjectId(IfcObjectDefinitionEnum.IfcFan), // IfcFan
                new ObjectId(IfcObjectDefinitionEnum.IfcPump), // IfcPump
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowSegment), // IfcFlowSegment
                new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierSegment), // IfcCableCarrierSegment
                new ObjectId(IfcObjectDefinitionEnum.IfcCableSegment), // IfcCableSegment
                new ObjectId(IfcObjectDefinitionEnum.IfcConveyorSegment), // IfcConveyorSegment
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctSegment), // IfcDuctSegment
                new ObjectId(IfcObjectDefinitionEnum.IfcPipeSegment), // IfcPipeSegment
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowStorageDevice), // IfcFlowStorageDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice), // IfcElectricFlowStorageDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcTank), // IfcTank
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowTerminal), // IfcFlowTerminal
                new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminal), // IfcAirTerminal
                new ObjectId(IfcObjectDefinitionEnum.IfcAudioVisualAppliance), // IfcAudioVisualAppliance
                new ObjectId(IfcObjectDefinitionEnum.IfcCommunicationsAppliance), // IfcCommunicationsAppliance
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricAppliance), // IfcElectricAppliance
                new ObjectId(IfcObjectDefinitionEnum.IfcFireSuppressionTerminal), // IfcFireSuppressionTerminal
                new ObjectId(IfcObjectDefinitionEnum.IfcLamp), // IfcLamp
                new ObjectId(IfcObjectDefinitionEnum.IfcLightFixture), // IfcLightFixture
                new ObjectId(IfcObjectDefinitionEnum.IfcLiquidTerminal), // IfcLiquidTerminal
                new ObjectId(IfcObjectDefinitionEnum.IfcMedicalDevice), // IfcMedicalDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcMobileTelecommunicationsAppliance), // IfcMobileTelecommunicationsAppliance
                new ObjectId(IfcObjectDefinitionEnum.IfcOutlet), // IfcOutlet
                new ObjectId(IfcObjectDefinitionEnum.IfcSanitaryTerminal), // IfcSanitaryTerminal
                new ObjectId(IfcObjectDefinitionEnum.IfcSignal), // IfcSignal
                new ObjectId(IfcObjectDefinitionEnum.IfcSpaceHeater), // IfcSpaceHeater
                new ObjectId(IfcObjectDefinitionEnum.IfcStackTerminal), // IfcStackTerminal
                new ObjectId(IfcObjectDefinitionEnum.IfcWasteTerminal), // IfcWasteTerminal
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowTreatmentDevice), // IfcFlowTreatmentDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctSilencer), // IfcDuctSilencer
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDevice), // IfcElectricFlowTreatmentDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcFilter), // IfcFilter
                new ObjectId(IfcObjectDefinitionEnum.IfcInterceptor), // IfcInterceptor
                new ObjectId(IfcObjectDefinitionEnum.IfcElementAssembly), // IfcElementAssembly
                new ObjectId(IfcObjectDefinitionEnum.IfcElementComponent), // IfcElementComponent
                new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementPart), // IfcBuildingElementPart
                new ObjectId(IfcObjectDefinitionEnum.IfcDiscreteAccessory), // IfcDiscreteAccessory
                new ObjectId(IfcObjectDefinitionEnum.IfcFastener), // IfcFastener
                new ObjectId(IfcObjectDefinitionEnum.IfcImpactProtectionDevice), // IfcImpactProtectionDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcMechanicalFastener), // IfcMechanicalFastener
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingElement), // IfcReinforcingElement
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingBar), // IfcReinforcingBar
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingMesh), // IfcReinforcingMesh
                new ObjectId(IfcObjectDefinitionEnum.IfcTendon), // IfcTendon
                new ObjectId(IfcObjectDefinitionEnum.IfcTendonAnchor), // IfcTendonAnchor
                new ObjectId(IfcObjectDefinitionEnum.IfcTendonConduit), // IfcTendonConduit
                new ObjectId(IfcObjectDefinitionEnum.IfcSign), // IfcSign
                new ObjectId(IfcObjectDefinitionEnum.IfcVibrationDamper), // IfcVibrationDamper
                new ObjectId(IfcObjectDefinitionEnum.IfcVibrationIsolator), // IfcVibrationIsolator
                new ObjectId(IfcObjectDefinitionEnum.IfcFeatureElement), // IfcFeatureElement
                new ObjectId(IfcObjectDefinitionEnum.IfcFeatureElementSubtraction), // IfcFeatureElementSubtraction
                new ObjectId(IfcObjectDefinitionEnum.IfcOpeningElement), // IfcOpeningElement
                new ObjectId(IfcObjectDefinitionEnum.IfcFurnishingElement), // IfcFurnishingElement
                new ObjectId(IfcObjectDefinitionEnum.IfcFurniture), // IfcFurniture
                new ObjectId(IfcObjectDefinitionEnum.IfcSystemFurnitureElement), // IfcSystemFurnitureElement
                new ObjectId(IfcObjectDefinitionEnum.IfcGeographicElement), // IfcGeographicElement
                new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalElement), // IfcGeotechnicalElement
                new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalAssembly), // IfcGeotechnicalAssembly
                new ObjectId(IfcObjectDefinitionEnum.IfcBorehole), // IfcBorehole
                new ObjectId(IfcObjectDefinitionEnum.IfcGeomodel), // IfcGeomodel
                new ObjectId(IfcObjectDefinitionEnum.IfcGeoslice), // IfcGeoslice
                new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalStratum), // IfcGeotechnicalStratum
                new ObjectId(IfcObjectDefinitionEnum.IfcTransportationDevice), // IfcTransportationDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcTransportElement), // IfcTransportElement
                new ObjectId(IfcObjectDefinitionEnum.IfcVehicle), // IfcVehicle
                new ObjectId(IfcObjectDefinitionEnum.IfcVirtualElement), // IfcVirtualElement
            };
            /// <summary>
            /// Combines the descendant set with two version tags that both name Ifc2x3, Ifc4 and
            /// Ifc4x3, and passes null where the other holders pass a group list. This field must
            /// stay below _descendants. Static field initializers run in textual order, so moving
            /// Info above it would hand the constructor a null set.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), null);
        }

        /// <summary>
        /// Holds the declaration of IfcBuiltElement, the branch of IfcElement that gathers built
        /// parts from IfcBeam through IfcWindow. Its fields feed each other in a chain: the entity
        /// paths go into the first group, and the groups and descendants go into Info. Their
        /// textual order is therefore required for every field to be non-null when it is read.
        /// </summary>
        private static class IfcBuiltElementInfo
        {
            /// <summary>
            /// Lists the entity attributes a built element exposes directly: ObjectType, Tag, Name
            /// and PredefinedType. ReadOnlyCollection wraps the array, so code receiving this list
            /// cannot add, remove or replace entries through it. IfcBeamInfo and IfcBearingInfo
            /// each start from these same four paths in the same order and append one attribute. A
            /// change to these four has to be made in those holders too.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityObjectType), // ObjectType
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityTag), // Tag
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityName), // Name
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityPredefinedType), // PredefinedType
            });
            /// <summary>
            /// Builds the property groups for IfcBuiltElement. The first group wraps _entityPaths
            /// with a null constraint. Every following group pairs one PsetInfo path list with one
            /// ObjectDefConstraints mask, one group per property set named in the trailing comment,
            /// listed alphabetically by that name. The masks used are ObjectDef, ObjectDefPset,
            /// ObjectPerson, ObjectType and ObjectRisk, and each property set keeps the same mask
            /// in the beam and bearing holders below; for example, Pset_Risk uses ObjectRisk and
            /// Pset_Warranty uses ObjectType in all three. This field reads _entityPaths, so it
            /// must stay below that field, or its first group would receive null.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_Condition
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_ConstructionAdministration
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_ConstructionOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_Draughting
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_ElementKinematics
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_ElementShading
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_EnvironmentalCondition
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_EnvironmentalImpactIndicators
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_EnvironmentalImpactValues
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_FireRatingProperties
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_InstallationOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceStrategy
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceTriggerCondition
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceTriggerDuration
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceTriggerPerformance
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_ManufacturerOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_ManufacturerTypeInformation
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_PackingInstructions
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_ProductRequirements
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_QuantityTakeOff
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_Reliability
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_RepairOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.ConstraintMaskObjectRisk), // Pset_Risk
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_ServiceLife
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_Tolerance
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_Uncertainty
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_Warranty
            });
            /// <summary>
            /// Names IfcBuiltElement itself and the built kinds beneath it, from IfcBeam to
            /// IfcWindow, including IfcDeepFoundation with IfcCaissonFoundation and IfcPile. The
            /// same entries appear in the same order as the second through thirty-sixth entries of
            /// IfcElementInfo's set. Any id found here is therefore also found there. IfcBeam and
            /// IfcBearing in this set match the single-entry sets of their own holders further
            /// down.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcBuiltElement), // IfcBuiltElement
                new ObjectId(IfcObjectDefinitionEnum.IfcBeam), // IfcBeam
                new ObjectId(IfcObjectDefinitionEnum.IfcBearing), // IfcBearing
                new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementProxy), // IfcBuildingElementProxy
                new ObjectId(IfcObjectDefinitionEnum.IfcChimney), // IfcChimney
                new ObjectId(IfcObjectDefinitionEnum.IfcColumn), // IfcColumn
                new ObjectId(IfcObjectDefinitionEnum.IfcCourse), // IfcCourse
                new ObjectId(IfcObjectDefinitionEnum.IfcCovering), // IfcCovering
                new ObjectId(IfcObjectDefinitionEnum.IfcCurtainWall), // IfcCurtainWall
                new ObjectId(IfcObjectDefinitionEnum.IfcDeepFoundation), // IfcDeepFoundation
                new ObjectId(IfcObjectDefinitionEnum.IfcCaissonFoundation), // IfcCaissonFoundation
                new ObjectId(IfcObjectDefinitionEnum.IfcPile), // IfcPile
                new ObjectId(IfcObjectDefinitionEnum.IfcDoor), // IfcDoor
                new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksElement), // IfcEarthworksElement
                new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksFill), // IfcEarthworksFill
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcedSoil), // IfcReinforcedSoil
                new ObjectId(IfcObjectDefinitionEnum.IfcFooting), // IfcFooting
                new ObjectId(IfcObjectDefinitionEnum.IfcKerb), // IfcKerb
                new ObjectId(IfcObjectDefinitionEnum.IfcMember), // IfcMember
                new ObjectId(IfcObjectDefinitionEnum.IfcMooringDevice), // IfcMooringDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcNavigationElement), // IfcNavigationElement
                new ObjectId(IfcObjectDefinitionEnum.IfcPavement), // IfcPavement
                new ObjectId(IfcObjectDefinitionEnum.IfcPlate), // IfcPlate
                new ObjectId(IfcObjectDefinitionEnum.IfcRail), // IfcRail
                new ObjectId(IfcObjectDefinitionEnum.IfcRailing), // IfcRailing
                new ObjectId(IfcObjectDefinitionEnum.IfcRamp), // IfcRamp
                new ObjectId(IfcObjectDefinitionEnum.IfcRampFlight), // IfcRampFlight
                new ObjectId(IfcObjectDefinitionEnum.IfcRoof), // IfcRoof
                new ObjectId(IfcObjectDefinitionEnum.IfcShadingDevice), // IfcShadingDevice
                new ObjectId(IfcObjectDefinitionEnum.IfcSlab), // IfcSlab
                new ObjectId(IfcObjectDefinitionEnum.IfcStair), // IfcStair
                new ObjectId(IfcObjectDefinitionEnum.IfcStairFlight), // IfcStairFlight
                new ObjectId(IfcObjectDefinitionEnum.IfcTrackElement), // IfcTrackElement
                new ObjectId(IfcObjectDefinitionEnum.IfcWall), // IfcWall
                new ObjectId(IfcObjectDefinitionEnum.IfcWindow), // IfcWindow
            };
            /// <summary>
            /// The second argument lists Ifc2x3, Ifc4 and Ifc4x3, while the third lists only Ifc2x3
            /// and Ifc4, unlike IfcElementInfo whose two tags are identical. The group list is
            /// passed here instead of null. The constructor reads _descendants and _groups, so both
            /// must be declared above this line; the runtime initializes them in textual order
            /// before Info is first read.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants, 
                new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), 
                new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4), 
                _groups);
        }

        /// <summary>
        /// Holds the declaration of IfcBeam, a kind whose descendant set holds only itself. Its
        /// entity paths and groups repeat those of IfcBuiltElementInfo as separate literal lists
        /// rather than references. An edit to a property set shared by all three holders therefore
        /// has to be made in each holder.
        /// </summary>
        private static class IfcBeamInfo
        {
            /// <summary>
            /// Repeats the four entity paths of IfcBuiltElementInfo in the same order and appends
            /// RelatedObjects, the one attribute path this holder adds. ReadOnlyCollection keeps
            /// the order of the wrapped array, so RelatedObjects stays last in the list handed to
            /// the first group.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityObjectType), // ObjectType
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityTag), // Tag
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityName), // Name
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityPredefinedType), // PredefinedType
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityRelatedObjects), // RelatedObjects
            });
            /// <summary>
            /// Keeps every property group IfcBuiltElementInfo declares, with the same masks, and
            /// adds the beam-specific sets in their alphabetical positions. These are
            /// Pset_BeamCommon, three concrete element sets, two precast concrete sets and
            /// Pset_ReinforcementBarPitchOfBeam. Pset_BeamCommon, Pset_ConcreteElementGeneral,
            /// Pset_PrecastConcreteElementGeneral and Pset_ReinforcementBarPitchOfBeam use the
            /// ObjectType mask. The two concrete quantity sets use ObjectDefPset, and
            /// Pset_PrecastConcreteElementFabrication uses ObjectDef. The entity group stays first
            /// and wraps this holder's own _entityPaths, which must be declared above it.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsBeamCommon, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_BeamCommon
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_ConcreteElementGeneral
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_ConcreteElementQuantityGeneral
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_ConcreteElementSurfaceFinishQuantityGeneral
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_Condition
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_ConstructionAdministration
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_ConstructionOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_Draughting
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_ElementKinematics
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_ElementShading
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_EnvironmentalCondition
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_EnvironmentalImpactIndicators
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_EnvironmentalImpactValues
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_FireRatingProperties
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_InstallationOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceStrategy
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceTriggerCondition
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceTriggerDuration
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceTriggerPerformance
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_ManufacturerOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_ManufacturerTypeInformation
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_PackingInstructions
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_PrecastConcreteElementFabrication
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_PrecastConcreteElementGeneral
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_ProductRequirements
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_QuantityTakeOff
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReinforcementBarPitchOfBeam, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_ReinforcementBarPitchOfBeam
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_Reliability
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_RepairOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.ConstraintMaskObjectRisk), // Pset_Risk
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_ServiceLife
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_Tolerance
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_Uncertainty
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_Warranty
            });
            /// <summary>
            /// Contains only IfcBeam, so a test against this set matches a beam id and nothing
            /// else. No kind in this file is placed beneath IfcBeam. A beam id also passes the
            /// membership tests of IfcBuiltElementInfo's and IfcElementInfo's sets, which both list
            /// it.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcBeam), // IfcBeam
            };
            /// <summary>
            /// Passes the same three-version second tag as the two broader holders, but passes
            /// default for the third argument where those holders give explicit version lists. It
            /// is declared after _descendants and _groups so both are already built when the
            /// constructor runs.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants, 
                new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3),
                default, 
                _groups);
        }

        /// <summary>
        /// Holds the declaration of IfcBearing, built the same way as IfcBeamInfo. It has its own
        /// entity paths, a group list that repeats IfcBuiltElementInfo's property sets plus one
        /// bearing-specific set, a one-entry descendant set, and an Info combining them.
        /// </summary>
        private static class IfcBearingInfo
        {
            /// <summary>
            /// Repeats the four shared entity paths and appends PredefinedClassification, where
            /// IfcBeamInfo appends RelatedObjects instead. Each holder builds its own separate
            /// list, so neither extra path appears in the other holder's entity group or in
            /// IfcBuiltElementInfo's.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityObjectType), // ObjectType
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityTag), // Tag
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityName), // Name
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityPredefinedType), // PredefinedType
                new FullPropertyPathId(EntityPropertyPathEnum.AttributeEntityPredefinedClassification), // PredefinedClassification
            });
            /// <summary>
            /// Matches IfcBuiltElementInfo's groups entry for entry, with the same masks, plus one
            /// extra group. That extra is Pset_BearingCommon, placed alphabetically right after the
            /// entity group and paired with the ObjectPerson mask, whereas Pset_BeamCommon in
            /// IfcBeamInfo uses ObjectType. None of the concrete, precast or reinforcement sets
            /// that IfcBeamInfo adds appear here.
            /// </summary>
            private static readonly System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
            {
                new DeclarationTable.PropertyGroup(_entityPaths, null),
                new DeclarationTable.PropertyGroup(PsetInfo.PathsBearingCommon, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_BearingCommon
                new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_Condition
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_ConstructionAdministration
                new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_ConstructionOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_Draughting
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_ElementKinematics
                new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_ElementShading
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_EnvironmentalCondition
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_EnvironmentalImpactIndicators
                new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_EnvironmentalImpactValues
                new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_FireRatingProperties
                new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_InstallationOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceStrategy
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceTriggerCondition
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceTriggerDuration
                new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_MaintenanceTriggerPerformance
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_ManufacturerOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_ManufacturerTypeInformation
                new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_PackingInstructions
                new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_ProductRequirements
                new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_QuantityTakeOff
                new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.ConstraintMaskObjectDefPset), // Pset_Reliability
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_RepairOccurrence
                new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.ConstraintMaskObjectRisk), // Pset_Risk
                new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.ConstraintMaskObjectDef), // Pset_ServiceLife
                new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_Tolerance
                new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.ConstraintMaskObjectPerson), // Pset_Uncertainty
                new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.ConstraintMaskObjectType), // Pset_Warranty
            });
            /// <summary>
            /// Contains only IfcBearing. IfcBuiltElementInfo's and IfcElementInfo's sets list it
            /// too, so a bearing id passes the membership test of all three sets, while an IfcBeam
            /// id fails this one.
            /// </summary>
            private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcBearing), // IfcBearing
            };
            /// <summary>
            /// The second argument names Ifc4x3 alone, where every other holder in this file names
            /// Ifc2x3, Ifc4 and Ifc4x3. The third argument is default, as in IfcBeamInfo. As in the
            /// other holders, this field must stay below _descendants and _groups so the
            /// constructor receives both already built rather than null.
            /// </summary>
            public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
                _descendants, 
                new IfcVersionTag(IfcVersion.Ifc4x3),
                default, 
                _groups);
        }
    }
}
#pragma warning restore CS1591
