/*
 * Holds the lookup tables that the MicroIfcConversion partial class uses to pick per-entity work
 * during export. The first table holds actions that write an object's attributes into
 * property-table modifications. The second holds factories that build an IfcObjectDefinition from
 * a QGuid and an ExportContext. A shared null id entry rounds out the file. Both arrays are
 * selected only by position, so an index must match the order written here. Many positions share
 * one handler, and the factory table leaves many positions null, so a lookup must allow for a
 * missing factory.
 */
using IfcIdEntry = NotIfc.Entry<NotIfc.IfcId>;
using System;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// One shared Entry&lt;IfcId&gt; that pairs DataEntry.Null with IfcId.Null. Because it is
        /// static, code that needs an empty id entry can reuse this single instance instead of
        /// building a new one each time. It has the same type as the IfcIdEntry alias declared at
        /// the top of the file.
        /// </summary>
        private static readonly Entry<IfcId> _nullIfcIdEntry = new Entry<IfcId>(DataEntry.Null, IfcId.Null);

        /// <summary>
        /// Table of attribute writers, one per position, where each trailing comment names the
        /// entity that position stands for. Each handler receives the modifications to fill, the
        /// object definition, its type object and the unit table. The position decides which
        /// handler runs, not the delegate name, so inserting or removing a line shifts every later
        /// entity onto the wrong handler. Many entities share a general handler: IfcBeam and
        /// IfcWall both map to InsertElement, and IfcBeamType maps to InsertElementType, while
        /// IfcDoor, IfcPile and IfcWindow get their own. The field is readonly, but its elements
        /// can still be reassigned.
        /// </summary>
        private static readonly Action<PropertyTableModifications, IfcObjectDefinition, IfcTypeObject, UnitTable>[]
            _attributes = new Action<PropertyTableModifications, IfcObjectDefinition, IfcTypeObject, UnitTable>[]
            {
                Void, // IfcObjectDefinition
                Void, // IfcContext
                InsertProject, // IfcProject
                InsertProjectLibrary, // IfcProjectLibrary
                Void, // IfcObject
                Void, // IfcActor
                Void, // IfcOccupant
                Void, // IfcControl
                Void, // IfcActionRequest
                Void, // IfcCostItem
                Void, // IfcCostSchedule
                Void, // IfcPerformanceHistory
                Void, // IfcPermit
                Void, // IfcProjectOrder
                Void, // IfcWorkCalendar
                Void, // IfcWorkControl
                Void, // IfcWorkPlan
                Void, // IfcWorkSchedule
                InsertObject, // IfcGroup
                Void, // IfcAsset
                Void, // IfcInventory
                Void, // IfcStructuralLoadGroup
                Void, // IfcStructuralLoadCase
                Void, // IfcStructuralResultGroup
                InsertObject, // IfcSystem
                InsertBuildingSystem, // IfcBuildingSystem
                InsertDistributionSystem, // IfcDistributionSystem
                InsertDistributionCircuit, // IfcDistributionCircuit
                Void, // IfcStructuralAnalysisModel
                InsertZone, // IfcZone
                Void, // IfcProcess
                Void, // IfcEvent
                Void, // IfcProcedure
                Void, // IfcTask
                Void, // IfcProduct
                InsertObject, // IfcAnnotation
                Void, // IfcElement
                InsertElement, // IfcBuildingElement
                InsertElement, // IfcBeam
                InsertElement, // IfcBeamStandardCase
                InsertElement, // IfcBuildingElementProxy
                InsertElement, // IfcChimney
                InsertElement, // IfcColumn
                InsertElement, // IfcColumnStandardCase
                InsertElement, // IfcCovering
                InsertElement, // IfcCurtainWall
                InsertDoor, // IfcDoor
                InsertDoor, // IfcDoorStandardCase
                InsertElement, // IfcFooting
                InsertElement, // IfcMember
                InsertElement, // IfcMemberStandardCase
                InsertPile, // IfcPile
                InsertElement, // IfcPlate
                InsertElement, // IfcPlateStandardCase
                InsertElement, // IfcRailing
                InsertElement, // IfcRamp
                InsertElement, // IfcRampFlight
                InsertElement, // IfcRoof
                InsertElement, // IfcShadingDevice
                InsertElement, // IfcSlab
                InsertElement, // IfcSlabElementedCase
                InsertElement, // IfcSlabStandardCase
                InsertElement, // IfcStair
                InsertStairFlight, // IfcStairFlight
                InsertElement, // IfcWall
                InsertElement, // IfcWallElementedCase
                InsertElement, // IfcWallStandardCase
                InsertWindow, // IfcWindow
                InsertWindow, // IfcWindowStandardCase
                InsertElement, // IfcCivilElement
                InsertElement, // IfcDistributionElement
                InsertElement, // IfcDistributionControlElement
                InsertElement, // IfcActuator
                InsertElement, // IfcAlarm
                InsertElement, // IfcController
                InsertElement, // IfcFlowInstrument
                InsertElement, // IfcProtectiveDeviceTrippingUnit
                InsertElement, // IfcSensor
                InsertElement, // IfcUnitaryControlElement
                InsertElement, // IfcDistributionFlowElement
                InsertElement, // IfcDistributionChamberElement
                InsertElement, // IfcEnergyConversionDevice
                InsertElement, // IfcAirToAirHeatRecovery
                InsertElement, // IfcBoiler
                InsertElement, // IfcBurner
                InsertElement, // IfcChiller
                InsertElement, // IfcCoil
                InsertElement, // IfcCondenser
                InsertElement, // IfcCooledBeam
                InsertElement, // IfcCoolingTower
                InsertElement, // IfcElectricGenerator
                InsertElement, // IfcElectricMotor
                InsertElement, // IfcEngine
                InsertElement, // IfcEvaporativeCooler
                InsertElement, // IfcEvaporator
                InsertElement, // IfcHeatExchanger
                InsertElement, // IfcHumidifier
                InsertElement, // IfcMotorConnection
                InsertElement, // IfcSolarDevice
                InsertElement, // IfcTransformer
                InsertElement, // IfcTubeBundle
                InsertElement, // IfcUnitaryEquipment
                InsertElement, // IfcFlowController
                InsertElement, // IfcAirTerminalBox
                InsertElement, // IfcDamper
                CustomElectricDistributionBoard, // IfcElectricDistributionBoard
                InsertElement, // IfcElectricTimeControl
                InsertElement, // IfcFlowMeter
                InsertElement, // IfcProtectiveDevice
                InsertElement, // IfcSwitchingDevice
                InsertElement, // IfcValve
                InsertElement, // IfcFlowFitting
                InsertElement, // IfcCableCarrierFitting
                InsertElement, // IfcCableFitting
                InsertElement, // IfcDuctFitting
                InsertElement, // IfcJunctionBox
                InsertElement, // IfcPipeFitting
                InsertElement, // IfcFlowMovingDevice
                InsertElement, // IfcCompressor
                InsertElement, // IfcFan
                InsertElement, // IfcPump
                InsertElement, // IfcFlowSegment
                InsertElement, // IfcCableCarrierSegment
                InsertElement, // IfcCableSegment
                InsertElement, // IfcDuctSegment
                InsertElement, // IfcPipeSegment
                InsertElement, // IfcFlowStorageDevice
                InsertElement, // IfcElectricFlowStorageDevice
                InsertElement, // IfcTank
                InsertElement, // IfcFlowTerminal
                InsertElement, // IfcAirTerminal
                InsertElement, // IfcAudioVisualAppliance
                InsertElement, // IfcCommunicationsAppliance
                InsertElement, // IfcElectricAppliance
                InsertElement, // IfcFireSuppressionTerminal
                InsertElement, // IfcLamp
                InsertElement, // IfcLightFixture
                InsertElement, // IfcMedicalDevice
                InsertElement, // IfcOutlet
                InsertElement, // IfcSanitaryTerminal
                InsertElement, // IfcSpaceHeater
                InsertElement, // IfcStackTerminal
                InsertElement, // IfcWasteTerminal
                InsertElement, // IfcFlowTreatmentDevice
                InsertElement, // IfcDuctSilencer
                InsertElement, // IfcFilter
                InsertElement, // IfcInterceptor
                InsertElementAssembly, // IfcElementAssembly
                InsertElement, // IfcElementComponent
                InsertElement, // IfcBuildingElementPart
                InsertElement, // IfcDiscreteAccessory
                InsertElement, // IfcFastener
                InsertMechanicalFastener, // IfcMechanicalFastener
                InsertElement, // IfcReinforcingElement
                InsertReinforcingBar, // IfcReinforcingBar
                InsertReinforcingMesh, // IfcReinforcingMesh
                InsertTendon, // IfcTendon
                InsertTendonAnchor, // IfcTendonAnchor
                InsertElement, // IfcVibrationIsolator
                InsertElement, // IfcFeatureElement
                InsertElement, // IfcFeatureElementAddition
                InsertElement, // IfcProjectionElement
                InsertElement, // IfcFeatureElementSubtraction
                InsertElement, // IfcOpeningElement
                InsertElement, // IfcOpeningStandardCase
                InsertElement, // IfcVoidingFeature
                InsertElement, // IfcSurfaceFeature
                InsertElement, // IfcFurnishingElement
                InsertElement, // IfcFurniture
                InsertElement, // IfcSystemFurnitureElement
                InsertElement, // IfcGeographicElement
                InsertElement, // IfcTransportElement
                InsertElement, // IfcVirtualElement
                InsertObject, // IfcGrid
                InsertObject, // IfcPort
                InsertDistributionPort, // IfcDistributionPort
                CustomProxy, // IfcProxy
                InsertObject, // IfcSpatialElement
                InsertObject, // IfcExternalSpatialStructureElement
                InsertExternalSpatialElement, // IfcExternalSpatialElement
                InsertObject, // IfcSpatialStructureElement
                InsertBuilding, // IfcBuilding
                InsertBuildingStorey, // IfcBuildingStorey
                InsertSite, // IfcSite
                InsertSpace, // IfcSpace
                InsertSpatialZone, // IfcSpatialZone
                Void, // IfcStructuralActivity
                Void, // IfcStructuralAction
                Void, // IfcStructuralCurveAction
                Void, // IfcStructuralLinearAction
                Void, // IfcStructuralPointAction
                Void, // IfcStructuralSurfaceAction
                Void, // IfcStructuralPlanarAction
                Void, // IfcStructuralReaction
                Void, // IfcStructuralCurveReaction
                Void, // IfcStructuralPointReaction
                Void, // IfcStructuralSurfaceReaction
                Void, // IfcStructuralItem
                Void, // IfcStructuralConnection
                Void, // IfcStructuralCurveConnection
                Void, // IfcStructuralPointConnection
                Void, // IfcStructuralSurfaceConnection
                Void, // IfcStructuralMember
                Void, // IfcStructuralCurveMember
                Void, // IfcStructuralCurveMemberVarying
                Void, // IfcStructuralSurfaceMember
                Void, // IfcStructuralSurfaceMemberVarying
                Void, // IfcResource
                Void, // IfcConstructionResource
                Void, // IfcConstructionEquipmentResource
                Void, // IfcConstructionMaterialResource
                Void, // IfcConstructionProductResource
                Void, // IfcCrewResource
                Void, // IfcLaborResource
                Void, // IfcSubContractResource
                InsertTypeObject, // IfcTypeObject
                Void, // IfcTypeProcess
                Void, // IfcEventType
                Void, // IfcProcedureType
                Void, // IfcTaskType
                InsertTypeProduct, // IfcTypeProduct
                CustomDoorStyle, // IfcDoorStyle
                Void, // IfcElementType
                InsertElementType, // IfcBuildingElementType
                InsertElementType, // IfcBeamType
                InsertElementType, // IfcBuildingElementProxyType
                InsertElementType, // IfcChimneyType
                InsertElementType, // IfcColumnType
                InsertElementType, // IfcCoveringType
                InsertElementType, // IfcCurtainWallType
                InsertDoorType, // IfcDoorType
                InsertElementType, // IfcFootingType
                InsertElementType, // IfcMemberType
                InsertElementType, // IfcPileType
                InsertElementType, // IfcPlateType
                InsertElementType, // IfcRailingType
                InsertElementType, // IfcRampFlightType
                InsertElementType, // IfcRampType
                InsertElementType, // IfcRoofType
                InsertElementType, // IfcShadingDeviceType
                InsertElementType, // IfcSlabType
                InsertElementType, // IfcStairFlightType
                InsertElementType, // IfcStairType
                InsertElementType, // IfcWallType
                InsertWindowType, // IfcWindowType
                InsertElementType, // IfcCivilElementType
                InsertElementType, // IfcDistributionElementType
                InsertElementType, // IfcDistributionControlElementType
                InsertElementType, // IfcActuatorType
                InsertElementType, // IfcAlarmType
                InsertElementType, // IfcControllerType
                InsertElementType, // IfcFlowInstrumentType
                InsertElementType, // IfcProtectiveDeviceTrippingUnitType
                InsertElementType, // IfcSensorType
                InsertElementType, // IfcUnitaryControlElementType
                InsertElementType, // IfcDistributionFlowElementType
                InsertElementType, // IfcDistributionChamberElementType
                InsertElementType, // IfcEnergyConversionDeviceType
                InsertElementType, // IfcAirToAirHeatRecoveryType
                InsertElementType, // IfcBoilerType
                InsertElementType, // IfcBurnerType
                InsertElementType, // IfcChillerType
                InsertElementType, // IfcCoilType
                InsertElementType, // IfcCondenserType
                InsertElementType, // IfcCooledBeamType
                InsertElementType, // IfcCoolingTowerType
                InsertElementType, // IfcElectricGeneratorType
                InsertElementType, // IfcElectricMotorType
                InsertElementType, // IfcEngineType
                InsertElementType, // IfcEvaporativeCoolerType
                InsertElementType, // IfcEvaporatorType
                InsertElementType, // IfcHeatExchangerType
                InsertElementType, // IfcHumidifierType
                InsertElementType, // IfcMotorConnectionType
                InsertElementType, // IfcSolarDeviceType
                InsertElementType, // IfcTransformerType
                InsertElementType, // IfcTubeBundleType
                InsertElementType, // IfcUnitaryEquipmentType
                InsertElementType, // IfcFlowControllerType
                InsertElementType, // IfcAirTerminalBoxType
                InsertElementType, // IfcDamperType
                CustomElectricDistributionBoardType, // IfcElectricDistributionBoardType
                InsertElementType, // IfcElectricTimeControlType
                InsertElementType, // IfcFlowMeterType
                InsertElementType, // IfcProtectiveDeviceType
                InsertElementType, // IfcSwitchingDeviceType
                InsertElementType, // IfcValveType
                InsertElementType, // IfcFlowFittingType
                InsertElementType, // IfcCableCarrierFittingType
                InsertElementType, // IfcCableFittingType
                InsertElementType, // IfcDuctFittingType
                InsertElementType, // IfcJunctionBoxType
                InsertElementType, // IfcPipeFittingType
                InsertElementType, // IfcFlowMovingDeviceType
                InsertElementType, // IfcCompressorType
                InsertElementType, // IfcFanType
                InsertElementType, // IfcPumpType
                InsertElementType, // IfcFlowSegmentType
                InsertElementType, // IfcCableCarrierSegmentType
                InsertElementType, // IfcCableSegmentType
                InsertElementType, // IfcDuctSegmentType
                InsertElementType, // IfcPipeSegmentType
                InsertElementType, // IfcFlowStorageDeviceType
                InsertElementType, // IfcElectricFlowStorageDeviceType
                InsertElementType, // IfcTankType
                InsertElementType, // IfcFlowTerminalType
                InsertElementType, // IfcAirTerminalType
                InsertElementType, // IfcAudioVisualApplianceType
                InsertElementType, // IfcCommunicationsApplianceType
                InsertElementType, // IfcElectricApplianceType
                InsertElementType, // IfcFireSuppressionTerminalType
                InsertElementType, // IfcLampType
                InsertElementType, // IfcLightFixtureType
                InsertElementType, // IfcMedicalDeviceType
                InsertElementType, // IfcOutletType
                InsertElementType, // IfcSanitaryTerminalType
                InsertElementType, // IfcSpaceHeaterType
                InsertElementType, // IfcStackTerminalType
                InsertElementType, // IfcWasteTerminalType
                InsertElementType, // IfcFlowTreatmentDeviceType
                InsertElementType, // IfcDuctSilencerType
                InsertElementType, // IfcFilterType
                InsertElementType, // IfcInterceptorType
                InsertElementType, // IfcElementAssemblyType
                InsertElementType, // IfcElementComponentType
                InsertElementType, // IfcBuildingElementPartType
                InsertElementType, // IfcDiscreteAccessoryType
                InsertElementType, // IfcFastenerType
                InsertMechanicalFastenerType, // IfcMechanicalFastenerType
                InsertElementType, // IfcReinforcingElementType
                InsertReinforcingBarType, // IfcReinforcingBarType
                InsertReinforcingMeshType, // IfcReinforcingMeshType
                InsertElementType, // IfcTendonAnchorType
                InsertTendonType, // IfcTendonType
                InsertElementType, // IfcVibrationIsolatorType
                InsertElementType, // IfcFurnishingElementType
                InsertFurnitureType, // IfcFurnitureType
                InsertElementType, // IfcSystemFurnitureElementType
                InsertElementType, // IfcGeographicElementType
                InsertElementType, // IfcTransportElementType
                InsertTypeProduct, // IfcSpatialElementType
                InsertTypeProduct, // IfcSpatialStructureElementType
                InsertSpaceType, // IfcSpaceType
                InsertSpatialZoneType, // IfcSpatialZoneType
                CustomWindowStyle, // IfcWindowStyle
                Void, // IfcTypeResource
                Void, // IfcConstructionResourceType
                Void, // IfcConstructionEquipmentResourceType
                Void, // IfcConstructionMaterialResourceType
                Void, // IfcConstructionProductResourceType
                Void, // IfcCrewResourceType
                Void, // IfcLaborResourceType
                Void, // IfcSubContractResourceType
            };

        /// <summary>
        /// Table of factories that build an IfcObjectDefinition from a QGuid and an ExportContext,
        /// selected by position. Its order differs from _attributes. For example, position 3 here
        /// is the ActuatorType factory, while position 3 in _attributes is labelled
        /// IfcProjectLibrary. The names here are alphabetical only within stretches, and the run
        /// restarts at Actuator after Zone and again at Bearing. A null position has no factory,
        /// and invoking it throws NullReferenceException, so callers must test for null first. A
        /// new delegate must sit at the exact index that selects it, not where its name would sort.
        /// </summary>
        private static Func<QGuid, ExportContext, IfcObjectDefinition>[] _exportObjectDefinitions =
            new Func<QGuid, ExportContext, IfcObjectDefinition>[]
            {
                null,
                null,
                null,
                ExportIfc4Add2Tc1ActuatorType,
                ExportIfc4Add2Tc1AirTerminalBoxType,
                ExportIfc4Add2Tc1AirTerminalType,
                ExportIfc4Add2Tc1AirToAirHeatRecoveryType,
                ExportIfc4Add2Tc1AlarmType,
                null,
                null,
                ExportIfc4Add2Tc1Beam,
                ExportIfc4Add2Tc1BeamType,
                ExportIfc4Add2Tc1BoilerType,
                ExportIfc4Add2Tc1Building,
                ExportIfc4Add2Tc1BuiltElement,
                null,
                ExportIfc4Add2Tc1BuildingElementPart,
                ExportIfc4Add2Tc1BuildingElementProxy,
                ExportIfc4Add2Tc1BuildingElementProxyType,
                ExportIfc4Add2Tc1BuiltElementType,
                ExportIfc4Add2Tc1BuildingStorey,
                ExportIfc4Add2Tc1CableCarrierFittingType,
                ExportIfc4Add2Tc1CableCarrierSegmentType,
                ExportIfc4Add2Tc1CableSegmentType,
                null,
                ExportIfc4Add2Tc1ChillerType,
                ExportIfc4Add2Tc1CoilType,
                ExportIfc4Add2Tc1Column,
                ExportIfc4Add2Tc1ColumnType,
                ExportIfc4Add2Tc1CompressorType,
                ExportIfc4Add2Tc1CondenserType,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                ExportIfc4Add2Tc1ControllerType,
                ExportIfc4Add2Tc1CooledBeamType,
                ExportIfc4Add2Tc1CoolingTowerType,
                null,
                null,
                ExportIfc4Add2Tc1Covering,
                ExportIfc4Add2Tc1CoveringType,
                null,
                ExportIfc4Add2Tc1CurtainWall,
                ExportIfc4Add2Tc1CurtainWallType,
                ExportIfc4Add2Tc1DamperType,
                ExportIfc4Add2Tc1DiscreteAccessory,
                ExportIfc4Add2Tc1DiscreteAccessoryType,
                ExportIfc4Add2Tc1DistributionChamberElement,
                ExportIfc4Add2Tc1DistributionChamberElementType,
                ExportIfc4Add2Tc1DistributionControlElement,
                null,
                ExportIfc4Add2Tc1DistributionElement,
                ExportIfc4Add2Tc1DistributionElementType,
                ExportIfc4Add2Tc1DistributionFlowElement,
                null,
                ExportIfc4Add2Tc1DistributionPort,
                ExportIfc4Add2Tc1Door,
                null,
                ExportIfc4Add2Tc1DuctFittingType,
                ExportIfc4Add2Tc1DuctSegmentType,
                ExportIfc4Add2Tc1DuctSilencerType,
                null,
                null,
                null,
                ExportIfc4Add2Tc1ElectricApplianceType,
                null,
                ExportIfc4Add2Tc1ElectricFlowStorageDeviceType,
                ExportIfc4Add2Tc1ElectricGeneratorType,
                null,
                ExportIfc4Add2Tc1ElectricMotorType,
                ExportIfc4Add2Tc1ElectricTimeControlType,
                null,
                ExportIfc4Add2Tc1ElementAssembly,
                null,
                null,
                null,
                ExportIfc4Add2Tc1EnergyConversionDevice,
                null,
                null,
                null,
                ExportIfc4Add2Tc1EvaporativeCoolerType,
                ExportIfc4Add2Tc1EvaporatorType,
                ExportIfc4Add2Tc1FanType,
                ExportIfc4Add2Tc1Fastener,
                ExportIfc4Add2Tc1FastenerType,
                null,
                null,
                null,
                ExportIfc4Add2Tc1FilterType,
                ExportIfc4Add2Tc1FireSuppressionTerminalType,
                ExportIfc4Add2Tc1FlowController,
                null,
                ExportIfc4Add2Tc1FlowFitting,
                null,
                ExportIfc4Add2Tc1FlowInstrumentType,
                ExportIfc4Add2Tc1FlowMeterType,
                ExportIfc4Add2Tc1FlowMovingDevice,
                null,
                ExportIfc4Add2Tc1FlowSegment,
                null,
                ExportIfc4Add2Tc1FlowStorageDevice,
                null,
                ExportIfc4Add2Tc1FlowTerminal,
                null,
                ExportIfc4Add2Tc1FlowTreatmentDevice,
                null,
                ExportIfc4Add2Tc1Footing,
                ExportIfc4Add2Tc1FurnishingElement,
                ExportIfc4Add2Tc1FurnishingElementType,
                null,
                ExportIfc4Add2Tc1FurnitureType,
                null,
                null,
                ExportIfc4Add2Tc1Group,
                ExportIfc4Add2Tc1HeatExchangerType,
                ExportIfc4Add2Tc1HumidifierType,
                null,
                ExportIfc4Add2Tc1JunctionBoxType,
                null,
                ExportIfc4Add2Tc1LampType,
                ExportIfc4Add2Tc1LightFixtureType,
                ExportIfc4Add2Tc1MechanicalFastener,
                ExportIfc4Add2Tc1MechanicalFastenerType,
                ExportIfc4Add2Tc1Member,
                ExportIfc4Add2Tc1MemberType,
                ExportIfc4Add2Tc1MotorConnectionType,
                null,
                null,
                null,
                null,
                ExportIfc4Add2Tc1OpeningElement,
                null,
                ExportIfc4Add2Tc1OutletType,
                null,
                null,
                ExportIfc4Add2Tc1Pile,
                ExportIfc4Add2Tc1PipeFittingType,
                ExportIfc4Add2Tc1PipeSegmentType,
                ExportIfc4Add2Tc1Plate,
                ExportIfc4Add2Tc1PlateType,
                null,
                null,
                null,
                null,
                ExportIfc4Add2Tc1Project,
                null,
                null,
                null,
                ExportIfc4Add2Tc1ProtectiveDeviceType,
                null,
                ExportIfc4Add2Tc1PumpType,
                ExportIfc4Add2Tc1Railing,
                ExportIfc4Add2Tc1RailingType,
                ExportIfc4Add2Tc1Ramp,
                ExportIfc4Add2Tc1RampFlight,
                ExportIfc4Add2Tc1RampFlightType,
                ExportIfc4Add2Tc1ReinforcingBar,
                null,
                ExportIfc4Add2Tc1ReinforcingMesh,
                null,
                ExportIfc4Add2Tc1Roof,
                null,
                ExportIfc4Add2Tc1SanitaryTerminalType,
                null,
                ExportIfc4Add2Tc1SensorType,
                null,
                ExportIfc4Add2Tc1Site,
                ExportIfc4Add2Tc1Slab,
                ExportIfc4Add2Tc1SlabType,
                ExportIfc4Add2Tc1Space,
                ExportIfc4Add2Tc1SpaceHeaterType,
                null,
                ExportIfc4Add2Tc1SpaceType,
                null,
                null,
                ExportIfc4Add2Tc1StackTerminalType,
                ExportIfc4Add2Tc1Stair,
                ExportIfc4Add2Tc1StairFlight,
                ExportIfc4Add2Tc1StairFlightType,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                ExportIfc4Add2Tc1SwitchingDeviceType,
                ExportIfc4Add2Tc1System,
                ExportIfc4Add2Tc1SystemFurnitureElementType,
                ExportIfc4Add2Tc1TankType,
                null,
                ExportIfc4Add2Tc1Tendon,
                ExportIfc4Add2Tc1TendonAnchor,
                null,
                ExportIfc4Add2Tc1TransformerType,
                ExportIfc4Add2Tc1TransportElement,
                ExportIfc4Add2Tc1TransportElementType,
                ExportIfc4Add2Tc1TubeBundleType,
                ExportIfc4Add2Tc1TypeObject,
                ExportIfc4Add2Tc1TypeProduct,
                ExportIfc4Add2Tc1UnitaryEquipmentType,
                ExportIfc4Add2Tc1ValveType,
                ExportIfc4Add2Tc1VibrationIsolatorType,
                ExportIfc4Add2Tc1VirtualElement,
                ExportIfc4Add2Tc1Wall,
                ExportIfc4Add2Tc1WallType,
                ExportIfc4Add2Tc1WasteTerminalType,
                ExportIfc4Add2Tc1Window,
                null,
                null,
                null,
                null,
                ExportIfc4Add2Tc1Zone,
                ExportIfc4Add2Tc1Actuator,
                ExportIfc4Add2Tc1AirTerminal,
                ExportIfc4Add2Tc1AirTerminalBox,
                ExportIfc4Add2Tc1AirToAirHeatRecovery,
                ExportIfc4Add2Tc1Alarm,
                ExportIfc4Add2Tc1AudioVisualAppliance,
                ExportIfc4Add2Tc1AudioVisualApplianceType,
                ExportIfc4Add2Tc1Boiler,
                ExportIfc4Add2Tc1BuildingElementPartType,
                ExportIfc4Add2Tc1BuiltSystem,
                ExportIfc4Add2Tc1Burner,
                ExportIfc4Add2Tc1BurnerType,
                ExportIfc4Add2Tc1CableCarrierFitting,
                ExportIfc4Add2Tc1CableCarrierSegment,
                ExportIfc4Add2Tc1CableFitting,
                ExportIfc4Add2Tc1CableFittingType,
                ExportIfc4Add2Tc1CableSegment,
                ExportIfc4Add2Tc1Chiller,
                ExportIfc4Add2Tc1Chimney,
                ExportIfc4Add2Tc1ChimneyType,
                ExportIfc4Add2Tc1CivilElement,
                ExportIfc4Add2Tc1CivilElementType,
                ExportIfc4Add2Tc1Coil,
                ExportIfc4Add2Tc1CommunicationsAppliance,
                ExportIfc4Add2Tc1CommunicationsApplianceType,
                ExportIfc4Add2Tc1Compressor,
                ExportIfc4Add2Tc1Condenser,
                null,
                null,
                null,
                null,
                null,
                ExportIfc4Add2Tc1Controller,
                ExportIfc4Add2Tc1CooledBeam,
                ExportIfc4Add2Tc1CoolingTower,
                null,
                ExportIfc4Add2Tc1Damper,
                ExportIfc4Add2Tc1DistributionCircuit,
                ExportIfc4Add2Tc1DistributionSystem,
                ExportIfc4Add2Tc1DoorType,
                ExportIfc4Add2Tc1DuctFitting,
                ExportIfc4Add2Tc1DuctSegment,
                ExportIfc4Add2Tc1DuctSilencer,
                ExportIfc4Add2Tc1ElectricAppliance,
                null,
                null,
                ExportIfc4Add2Tc1ElectricFlowStorageDevice,
                ExportIfc4Add2Tc1ElectricGenerator,
                ExportIfc4Add2Tc1ElectricMotor,
                ExportIfc4Add2Tc1ElectricTimeControl,
                ExportIfc4Add2Tc1ElementAssemblyType,
                ExportIfc4Add2Tc1Engine,
                ExportIfc4Add2Tc1EngineType,
                ExportIfc4Add2Tc1EvaporativeCooler,
                ExportIfc4Add2Tc1Evaporator,
                null,
                null,
                ExportIfc4Add2Tc1ExternalSpatialElement,
                null,
                ExportIfc4Add2Tc1Fan,
                ExportIfc4Add2Tc1Filter,
                ExportIfc4Add2Tc1FireSuppressionTerminal,
                ExportIfc4Add2Tc1FlowInstrument,
                ExportIfc4Add2Tc1FlowMeter,
                ExportIfc4Add2Tc1FootingType,
                ExportIfc4Add2Tc1Furniture,
                ExportIfc4Add2Tc1GeographicElement,
                ExportIfc4Add2Tc1GeographicElementType,
                ExportIfc4Add2Tc1HeatExchanger,
                ExportIfc4Add2Tc1Humidifier,
                ExportIfc4Add2Tc1Interceptor,
                ExportIfc4Add2Tc1InterceptorType,
                ExportIfc4Add2Tc1JunctionBox,
                null,
                ExportIfc4Add2Tc1Lamp,
                ExportIfc4Add2Tc1LightFixture,
                ExportIfc4Add2Tc1MedicalDevice,
                ExportIfc4Add2Tc1MedicalDeviceType,
                ExportIfc4Add2Tc1MotorConnection,
                ExportIfc4Add2Tc1Outlet,
                ExportIfc4Add2Tc1PileType,
                ExportIfc4Add2Tc1PipeFitting,
                ExportIfc4Add2Tc1PipeSegment,
                null,
                ExportIfc4Add2Tc1ProjectLibrary,
                ExportIfc4Add2Tc1ProtectiveDevice,
                ExportIfc4Add2Tc1ProtectiveDeviceTrippingUnit,
                ExportIfc4Add2Tc1ProtectiveDeviceTrippingUnitType,
                ExportIfc4Add2Tc1Pump,
                ExportIfc4Add2Tc1RampType,
                ExportIfc4Add2Tc1ReinforcingBarType,
                null,
                ExportIfc4Add2Tc1ReinforcingMeshType,
                ExportIfc4Add2Tc1RoofType,
                ExportIfc4Add2Tc1SanitaryTerminal,
                ExportIfc4Add2Tc1Sensor,
                ExportIfc4Add2Tc1ShadingDevice,
                ExportIfc4Add2Tc1ShadingDeviceType,
                ExportIfc4Add2Tc1SolarDevice,
                ExportIfc4Add2Tc1SolarDeviceType,
                ExportIfc4Add2Tc1SpaceHeater,
                null,
                null,
                ExportIfc4Add2Tc1SpatialZone,
                ExportIfc4Add2Tc1SpatialZoneType,
                ExportIfc4Add2Tc1StackTerminal,
                ExportIfc4Add2Tc1StairType,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                ExportIfc4Add2Tc1SwitchingDevice,
                ExportIfc4Add2Tc1SystemFurnitureElement,
                ExportIfc4Add2Tc1Tank,
                null,
                ExportIfc4Add2Tc1TendonAnchorType,
                ExportIfc4Add2Tc1TendonType,
                ExportIfc4Add2Tc1Transformer,
                ExportIfc4Add2Tc1TubeBundle,
                null,
                null,
                ExportIfc4Add2Tc1UnitaryControlElement,
                ExportIfc4Add2Tc1UnitaryControlElementType,
                ExportIfc4Add2Tc1UnitaryEquipment,
                ExportIfc4Add2Tc1Valve,
                ExportIfc4Add2Tc1VibrationIsolator,
                null,
                ExportIfc4Add2Tc1WasteTerminal,
                ExportIfc4Add2Tc1WindowType,
                null,
                null,
                null,
                null,
                null,
                null,
                ExportIfc4Add2Tc1Bearing,
                ExportIfc4Add2Tc1BearingType,
                null,
                null,
                null,
                ExportIfc4Add2Tc1CaissonFoundation,
                ExportIfc4Add2Tc1CaissonFoundationType,
                ExportIfc4Add2Tc1ConveyorSegment,
                ExportIfc4Add2Tc1ConveyorSegmentType,
                ExportIfc4Add2Tc1Course,
                ExportIfc4Add2Tc1CourseType,
                ExportIfc4Add2Tc1DeepFoundation,
                ExportIfc4Add2Tc1DeepFoundationType,
                ExportIfc4Add2Tc1DistributionBoard,
                ExportIfc4Add2Tc1DistributionBoardType,
                null,
                ExportIfc4Add2Tc1EarthworksElement,
                ExportIfc4Add2Tc1EarthworksFill,
                ExportIfc4Add2Tc1ElectricFlowTreatmentDevice,
                ExportIfc4Add2Tc1ElectricFlowTreatmentDeviceType,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                ExportIfc4Add2Tc1ImpactProtectionDevice,
                ExportIfc4Add2Tc1ImpactProtectionDeviceType,
                ExportIfc4Add2Tc1Kerb,
                ExportIfc4Add2Tc1KerbType,
                null,
                null,
                ExportIfc4Add2Tc1LiquidTerminal,
                ExportIfc4Add2Tc1LiquidTerminalType,
                null,
                null,
                ExportIfc4Add2Tc1MobileTelecommunicationsAppliance,
                ExportIfc4Add2Tc1MobileTelecommunicationsApplianceType,
                ExportIfc4Add2Tc1MooringDevice,
                ExportIfc4Add2Tc1MooringDeviceType,
                ExportIfc4Add2Tc1NavigationElement,
                ExportIfc4Add2Tc1NavigationElementType,
                ExportIfc4Add2Tc1Pavement,
                ExportIfc4Add2Tc1PavementType,
                null,
                ExportIfc4Add2Tc1Rail,
                ExportIfc4Add2Tc1RailType,
                null,
                null,
                null,
                ExportIfc4Add2Tc1ReinforcedSoil,
                null,
                null,
                ExportIfc4Add2Tc1Sign,
                ExportIfc4Add2Tc1Signal,
                ExportIfc4Add2Tc1SignalType,
                ExportIfc4Add2Tc1SignType,
                ExportIfc4Add2Tc1TendonConduit,
                ExportIfc4Add2Tc1TendonConduitType,
                ExportIfc4Add2Tc1TrackElement,
                ExportIfc4Add2Tc1TrackElementType,
                null,
                null,
                ExportIfc4Add2Tc1Vehicle,
                ExportIfc4Add2Tc1VehicleType,
                ExportIfc4Add2Tc1VibrationDamper,
                ExportIfc4Add2Tc1VibrationDamperType,
            };
    }
}
