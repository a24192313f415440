/*
 * Maps an IFC occurrence kind, given as an IfcObjectDefinitionEnum value, to the enum value of the
 * type object that can describe it, and returns IfcObjectDefinitionEnum.Null when no pairing is
 * listed. The work is a single extension method holding one switch with no state, no allocation
 * and no side effects, so calls can happen from any thread and in any order. Each pairing is
 * written out by hand. Nothing is derived from member names or from the enum's numeric values, so
 * renumbering members does not change any result.
 */
namespace Obtevia.MicroIfc
{
  public static partial class ObjectInfo
  {
    /// <summary>
    /// Called as an extension, for example IfcObjectDefinitionEnum.IfcDoor.AssociatedTypeObject(),
    /// which yields IfcDoorType. The lookup is a single step and does not walk up from a specific
    /// kind to a more general one, so the result for a kind depends only on whether that exact kind
    /// has a case below. The result is either a listed type value or Null, and callers that need a
    /// real type must check for Null before using it.
    /// </summary>
    public static IfcObjectDefinitionEnum AssociatedTypeObject(this IfcObjectDefinitionEnum objectDefinition)
    {
       // Each case returns at once, so there is no fall-through and case order has no effect on
       // the result. The labels run in roughly alphabetical order, which makes a missing or
       // doubled entry easier to spot. Listing the same enum member under two cases is a compile
       // error, so every input maps to at most one result.
       switch( objectDefinition ) {
       // Most pairings append Type to the occurrence name, as IfcActuator gives IfcActuatorType. A
       // new pairing added here must still name both members explicitly, because the switch never
       // builds a name from another.
       case IfcObjectDefinitionEnum.IfcActuator: return IfcObjectDefinitionEnum.IfcActuatorType;
       case IfcObjectDefinitionEnum.IfcAirTerminal: return IfcObjectDefinitionEnum.IfcAirTerminalType;
       case IfcObjectDefinitionEnum.IfcAirTerminalBox: return IfcObjectDefinitionEnum.IfcAirTerminalBoxType;
       case IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery: return IfcObjectDefinitionEnum.IfcAirToAirHeatRecoveryType;
       case IfcObjectDefinitionEnum.IfcAlarm: return IfcObjectDefinitionEnum.IfcAlarmType;
       case IfcObjectDefinitionEnum.IfcAudioVisualAppliance: return IfcObjectDefinitionEnum.IfcAudioVisualApplianceType;
       case IfcObjectDefinitionEnum.IfcBeam: return IfcObjectDefinitionEnum.IfcBeamType;
       case IfcObjectDefinitionEnum.IfcBearing: return IfcObjectDefinitionEnum.IfcBearingType;
       case IfcObjectDefinitionEnum.IfcBoiler: return IfcObjectDefinitionEnum.IfcBoilerType;
       case IfcObjectDefinitionEnum.IfcBuildingElementPart: return IfcObjectDefinitionEnum.IfcBuildingElementPartType;
       case IfcObjectDefinitionEnum.IfcBuildingElementProxy: return IfcObjectDefinitionEnum.IfcBuildingElementProxyType;
       // General kinds are paired with their own general type, not with anything more specific.
       // IfcBuiltElement gives IfcBuiltElementType, and an IfcBuiltElement value never yields,
       // say, IfcWallType.
       case IfcObjectDefinitionEnum.IfcBuiltElement: return IfcObjectDefinitionEnum.IfcBuiltElementType;
       case IfcObjectDefinitionEnum.IfcBurner: return IfcObjectDefinitionEnum.IfcBurnerType;
       case IfcObjectDefinitionEnum.IfcCableCarrierFitting: return IfcObjectDefinitionEnum.IfcCableCarrierFittingType;
       case IfcObjectDefinitionEnum.IfcCableCarrierSegment: return IfcObjectDefinitionEnum.IfcCableCarrierSegmentType;
       case IfcObjectDefinitionEnum.IfcCableFitting: return IfcObjectDefinitionEnum.IfcCableFittingType;
       case IfcObjectDefinitionEnum.IfcCableSegment: return IfcObjectDefinitionEnum.IfcCableSegmentType;
       case IfcObjectDefinitionEnum.IfcCaissonFoundation: return IfcObjectDefinitionEnum.IfcCaissonFoundationType;
       case IfcObjectDefinitionEnum.IfcChiller: return IfcObjectDefinitionEnum.IfcChillerType;
       case IfcObjectDefinitionEnum.IfcChimney: return IfcObjectDefinitionEnum.IfcChimneyType;
       case IfcObjectDefinitionEnum.IfcCivilElement: return IfcObjectDefinitionEnum.IfcCivilElementType;
       case IfcObjectDefinitionEnum.IfcCoil: return IfcObjectDefinitionEnum.IfcCoilType;
       case IfcObjectDefinitionEnum.IfcColumn: return IfcObjectDefinitionEnum.IfcColumnType;
       case IfcObjectDefinitionEnum.IfcCommunicationsAppliance: return IfcObjectDefinitionEnum.IfcCommunicationsApplianceType;
       case IfcObjectDefinitionEnum.IfcCompressor: return IfcObjectDefinitionEnum.IfcCompressorType;
       case IfcObjectDefinitionEnum.IfcCondenser: return IfcObjectDefinitionEnum.IfcCondenserType;
       case IfcObjectDefinitionEnum.IfcController: return IfcObjectDefinitionEnum.IfcControllerType;
       case IfcObjectDefinitionEnum.IfcConveyorSegment: return IfcObjectDefinitionEnum.IfcConveyorSegmentType;
       case IfcObjectDefinitionEnum.IfcCooledBeam: return IfcObjectDefinitionEnum.IfcCooledBeamType;
       case IfcObjectDefinitionEnum.IfcCoolingTower: return IfcObjectDefinitionEnum.IfcCoolingTowerType;
       case IfcObjectDefinitionEnum.IfcCourse: return IfcObjectDefinitionEnum.IfcCourseType;
       case IfcObjectDefinitionEnum.IfcCovering: return IfcObjectDefinitionEnum.IfcCoveringType;
       case IfcObjectDefinitionEnum.IfcCurtainWall: return IfcObjectDefinitionEnum.IfcCurtainWallType;
       case IfcObjectDefinitionEnum.IfcDamper: return IfcObjectDefinitionEnum.IfcDamperType;
       case IfcObjectDefinitionEnum.IfcDeepFoundation: return IfcObjectDefinitionEnum.IfcDeepFoundationType;
       case IfcObjectDefinitionEnum.IfcDiscreteAccessory: return IfcObjectDefinitionEnum.IfcDiscreteAccessoryType;
       case IfcObjectDefinitionEnum.IfcDistributionBoard: return IfcObjectDefinitionEnum.IfcDistributionBoardType;
       case IfcObjectDefinitionEnum.IfcDistributionChamberElement: return IfcObjectDefinitionEnum.IfcDistributionChamberElementType;
       // IfcDistributionControlElement, IfcDistributionElement and IfcDistributionFlowElement are
       // three separate kinds with three separate results. Nothing checks that a result belongs to
       // its input, so swapping two right-hand sides would compile and quietly send callers to the
       // wrong type value.
       case IfcObjectDefinitionEnum.IfcDistributionControlElement: return IfcObjectDefinitionEnum.IfcDistributionControlElementType;
       case IfcObjectDefinitionEnum.IfcDistributionElement: return IfcObjectDefinitionEnum.IfcDistributionElementType;
       case IfcObjectDefinitionEnum.IfcDistributionFlowElement: return IfcObjectDefinitionEnum.IfcDistributionFlowElementType;
       case IfcObjectDefinitionEnum.IfcDoor: return IfcObjectDefinitionEnum.IfcDoorType;
       case IfcObjectDefinitionEnum.IfcDuctFitting: return IfcObjectDefinitionEnum.IfcDuctFittingType;
       case IfcObjectDefinitionEnum.IfcDuctSegment: return IfcObjectDefinitionEnum.IfcDuctSegmentType;
       case IfcObjectDefinitionEnum.IfcDuctSilencer: return IfcObjectDefinitionEnum.IfcDuctSilencerType;
       case IfcObjectDefinitionEnum.IfcElectricAppliance: return IfcObjectDefinitionEnum.IfcElectricApplianceType;
       case IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice: return IfcObjectDefinitionEnum.IfcElectricFlowStorageDeviceType;
       case IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDevice: return IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDeviceType;
       case IfcObjectDefinitionEnum.IfcElectricGenerator: return IfcObjectDefinitionEnum.IfcElectricGeneratorType;
       case IfcObjectDefinitionEnum.IfcElectricMotor: return IfcObjectDefinitionEnum.IfcElectricMotorType;
       case IfcObjectDefinitionEnum.IfcElectricTimeControl: return IfcObjectDefinitionEnum.IfcElectricTimeControlType;
       // IfcElement maps to IfcElementType, another general-to-general pairing. A caller holding a
       // specific kind such as IfcPump gets IfcPumpType from that kind's own case, not
       // IfcElementType from this one.
       case IfcObjectDefinitionEnum.IfcElement: return IfcObjectDefinitionEnum.IfcElementType;
       case IfcObjectDefinitionEnum.IfcElementAssembly: return IfcObjectDefinitionEnum.IfcElementAssemblyType;
       case IfcObjectDefinitionEnum.IfcElementComponent: return IfcObjectDefinitionEnum.IfcElementComponentType;
       case IfcObjectDefinitionEnum.IfcEnergyConversionDevice: return IfcObjectDefinitionEnum.IfcEnergyConversionDeviceType;
       case IfcObjectDefinitionEnum.IfcEngine: return IfcObjectDefinitionEnum.IfcEngineType;
       case IfcObjectDefinitionEnum.IfcEvaporativeCooler: return IfcObjectDefinitionEnum.IfcEvaporativeCoolerType;
       case IfcObjectDefinitionEnum.IfcEvaporator: return IfcObjectDefinitionEnum.IfcEvaporatorType;
       case IfcObjectDefinitionEnum.IfcFan: return IfcObjectDefinitionEnum.IfcFanType;
       case IfcObjectDefinitionEnum.IfcFastener: return IfcObjectDefinitionEnum.IfcFastenerType;
       case IfcObjectDefinitionEnum.IfcFilter: return IfcObjectDefinitionEnum.IfcFilterType;
       case IfcObjectDefinitionEnum.IfcFireSuppressionTerminal: return IfcObjectDefinitionEnum.IfcFireSuppressionTerminalType;
       // The flow family lists abstract kinds such as IfcFlowController alongside concrete ones
       // such as IfcValve further down, each with its own entry. Changing the abstract pairing
       // here leaves the concrete results unaffected.
       case IfcObjectDefinitionEnum.IfcFlowController: return IfcObjectDefinitionEnum.IfcFlowControllerType;
       case IfcObjectDefinitionEnum.IfcFlowFitting: return IfcObjectDefinitionEnum.IfcFlowFittingType;
       case IfcObjectDefinitionEnum.IfcFlowInstrument: return IfcObjectDefinitionEnum.IfcFlowInstrumentType;
       case IfcObjectDefinitionEnum.IfcFlowMeter: return IfcObjectDefinitionEnum.IfcFlowMeterType;
       case IfcObjectDefinitionEnum.IfcFlowMovingDevice: return IfcObjectDefinitionEnum.IfcFlowMovingDeviceType;
       case IfcObjectDefinitionEnum.IfcFlowSegment: return IfcObjectDefinitionEnum.IfcFlowSegmentType;
       case IfcObjectDefinitionEnum.IfcFlowStorageDevice: return IfcObjectDefinitionEnum.IfcFlowStorageDeviceType;
       case IfcObjectDefinitionEnum.IfcFlowTerminal: return IfcObjectDefinitionEnum.IfcFlowTerminalType;
       case IfcObjectDefinitionEnum.IfcFlowTreatmentDevice: return IfcObjectDefinitionEnum.IfcFlowTreatmentDeviceType;
       case IfcObjectDefinitionEnum.IfcFooting: return IfcObjectDefinitionEnum.IfcFootingType;
       case IfcObjectDefinitionEnum.IfcFurnishingElement: return IfcObjectDefinitionEnum.IfcFurnishingElementType;
       case IfcObjectDefinitionEnum.IfcFurniture: return IfcObjectDefinitionEnum.IfcFurnitureType;
       case IfcObjectDefinitionEnum.IfcGeographicElement: return IfcObjectDefinitionEnum.IfcGeographicElementType;
       case IfcObjectDefinitionEnum.IfcHeatExchanger: return IfcObjectDefinitionEnum.IfcHeatExchangerType;
       case IfcObjectDefinitionEnum.IfcHumidifier: return IfcObjectDefinitionEnum.IfcHumidifierType;
       case IfcObjectDefinitionEnum.IfcImpactProtectionDevice: return IfcObjectDefinitionEnum.IfcImpactProtectionDeviceType;
       case IfcObjectDefinitionEnum.IfcInterceptor: return IfcObjectDefinitionEnum.IfcInterceptorType;
       case IfcObjectDefinitionEnum.IfcJunctionBox: return IfcObjectDefinitionEnum.IfcJunctionBoxType;
       case IfcObjectDefinitionEnum.IfcKerb: return IfcObjectDefinitionEnum.IfcKerbType;
       case IfcObjectDefinitionEnum.IfcLamp: return IfcObjectDefinitionEnum.IfcLampType;
       case IfcObjectDefinitionEnum.IfcLightFixture: return IfcObjectDefinitionEnum.IfcLightFixtureType;
       case IfcObjectDefinitionEnum.IfcLiquidTerminal: return IfcObjectDefinitionEnum.IfcLiquidTerminalType;
       case IfcObjectDefinitionEnum.IfcMechanicalFastener: return IfcObjectDefinitionEnum.IfcMechanicalFastenerType;
       case IfcObjectDefinitionEnum.IfcMedicalDevice: return IfcObjectDefinitionEnum.IfcMedicalDeviceType;
       case IfcObjectDefinitionEnum.IfcMember: return IfcObjectDefinitionEnum.IfcMemberType;
       case IfcObjectDefinitionEnum.IfcMobileTelecommunicationsAppliance: return IfcObjectDefinitionEnum.IfcMobileTelecommunicationsApplianceType;
       case IfcObjectDefinitionEnum.IfcMooringDevice: return IfcObjectDefinitionEnum.IfcMooringDeviceType;
       case IfcObjectDefinitionEnum.IfcMotorConnection: return IfcObjectDefinitionEnum.IfcMotorConnectionType;
       case IfcObjectDefinitionEnum.IfcNavigationElement: return IfcObjectDefinitionEnum.IfcNavigationElementType;
       // This is one of two pairings that break the appended-Type pattern: IfcObject maps to
       // IfcTypeObject, not to a member named IfcObjectType. Code that formed a type name by
       // adding Type to an occurrence name would get this case and IfcProduct wrong, so the
       // pairing has to be spelled out here.
       case IfcObjectDefinitionEnum.IfcObject: return IfcObjectDefinitionEnum.IfcTypeObject;
       case IfcObjectDefinitionEnum.IfcOutlet: return IfcObjectDefinitionEnum.IfcOutletType;
       case IfcObjectDefinitionEnum.IfcPavement: return IfcObjectDefinitionEnum.IfcPavementType;
       case IfcObjectDefinitionEnum.IfcPile: return IfcObjectDefinitionEnum.IfcPileType;
       case IfcObjectDefinitionEnum.IfcPipeFitting: return IfcObjectDefinitionEnum.IfcPipeFittingType;
       case IfcObjectDefinitionEnum.IfcPipeSegment: return IfcObjectDefinitionEnum.IfcPipeSegmentType;
       case IfcObjectDefinitionEnum.IfcPlate: return IfcObjectDefinitionEnum.IfcPlateType;
       // This is the second exception to the pattern: IfcProduct gives IfcTypeProduct. In the IFC
       // schema these two occurrence kinds sit above all the others in this switch, and here they
       // return the matching general type values rather than Null.
       case IfcObjectDefinitionEnum.IfcProduct: return IfcObjectDefinitionEnum.IfcTypeProduct;
       case IfcObjectDefinitionEnum.IfcProtectiveDevice: return IfcObjectDefinitionEnum.IfcProtectiveDeviceType;
       case IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnit: return IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnitType;
       case IfcObjectDefinitionEnum.IfcPump: return IfcObjectDefinitionEnum.IfcPumpType;
       case IfcObjectDefinitionEnum.IfcRail: return IfcObjectDefinitionEnum.IfcRailType;
       case IfcObjectDefinitionEnum.IfcRailing: return IfcObjectDefinitionEnum.IfcRailingType;
       case IfcObjectDefinitionEnum.IfcRamp: return IfcObjectDefinitionEnum.IfcRampType;
       case IfcObjectDefinitionEnum.IfcRampFlight: return IfcObjectDefinitionEnum.IfcRampFlightType;
       case IfcObjectDefinitionEnum.IfcReinforcingBar: return IfcObjectDefinitionEnum.IfcReinforcingBarType;
       // IfcReinforcingElement sits between the specific IfcReinforcingBar and IfcReinforcingMesh
       // entries and has its own general type. A bar value returns IfcReinforcingBarType, never
       // IfcReinforcingElementType.
       case IfcObjectDefinitionEnum.IfcReinforcingElement: return IfcObjectDefinitionEnum.IfcReinforcingElementType;
       case IfcObjectDefinitionEnum.IfcReinforcingMesh: return IfcObjectDefinitionEnum.IfcReinforcingMeshType;
       case IfcObjectDefinitionEnum.IfcRoof: return IfcObjectDefinitionEnum.IfcRoofType;
       case IfcObjectDefinitionEnum.IfcSanitaryTerminal: return IfcObjectDefinitionEnum.IfcSanitaryTerminalType;
       case IfcObjectDefinitionEnum.IfcSensor: return IfcObjectDefinitionEnum.IfcSensorType;
       case IfcObjectDefinitionEnum.IfcShadingDevice: return IfcObjectDefinitionEnum.IfcShadingDeviceType;
       case IfcObjectDefinitionEnum.IfcSign: return IfcObjectDefinitionEnum.IfcSignType;
       case IfcObjectDefinitionEnum.IfcSignal: return IfcObjectDefinitionEnum.IfcSignalType;
       case IfcObjectDefinitionEnum.IfcSlab: return IfcObjectDefinitionEnum.IfcSlabType;
       case IfcObjectDefinitionEnum.IfcSolarDevice: return IfcObjectDefinitionEnum.IfcSolarDeviceType;
       // IfcSpace and the spatial kinds that follow (IfcSpatialElement, IfcSpatialStructureElement
       // and IfcSpatialZone) each get their own type value. Any spatial kind without a case in
       // this switch falls to the default and returns Null.
       case IfcObjectDefinitionEnum.IfcSpace: return IfcObjectDefinitionEnum.IfcSpaceType;
       case IfcObjectDefinitionEnum.IfcSpaceHeater: return IfcObjectDefinitionEnum.IfcSpaceHeaterType;
       case IfcObjectDefinitionEnum.IfcSpatialElement: return IfcObjectDefinitionEnum.IfcSpatialElementType;
       case IfcObjectDefinitionEnum.IfcSpatialStructureElement: return IfcObjectDefinitionEnum.IfcSpatialStructureElementType;
       case IfcObjectDefinitionEnum.IfcSpatialZone: return IfcObjectDefinitionEnum.IfcSpatialZoneType;
       case IfcObjectDefinitionEnum.IfcStackTerminal: return IfcObjectDefinitionEnum.IfcStackTerminalType;
       case IfcObjectDefinitionEnum.IfcStair: return IfcObjectDefinitionEnum.IfcStairType;
       case IfcObjectDefinitionEnum.IfcStairFlight: return IfcObjectDefinitionEnum.IfcStairFlightType;
       case IfcObjectDefinitionEnum.IfcSwitchingDevice: return IfcObjectDefinitionEnum.IfcSwitchingDeviceType;
       case IfcObjectDefinitionEnum.IfcSystemFurnitureElement: return IfcObjectDefinitionEnum.IfcSystemFurnitureElementType;
       case IfcObjectDefinitionEnum.IfcTank: return IfcObjectDefinitionEnum.IfcTankType;
       case IfcObjectDefinitionEnum.IfcTendon: return IfcObjectDefinitionEnum.IfcTendonType;
       case IfcObjectDefinitionEnum.IfcTendonAnchor: return IfcObjectDefinitionEnum.IfcTendonAnchorType;
       case IfcObjectDefinitionEnum.IfcTendonConduit: return IfcObjectDefinitionEnum.IfcTendonConduitType;
       case IfcObjectDefinitionEnum.IfcTrackElement: return IfcObjectDefinitionEnum.IfcTrackElementType;
       case IfcObjectDefinitionEnum.IfcTransformer: return IfcObjectDefinitionEnum.IfcTransformerType;
       case IfcObjectDefinitionEnum.IfcTransportationDevice: return IfcObjectDefinitionEnum.IfcTransportationDeviceType;
       case IfcObjectDefinitionEnum.IfcTransportElement: return IfcObjectDefinitionEnum.IfcTransportElementType;
       case IfcObjectDefinitionEnum.IfcTubeBundle: return IfcObjectDefinitionEnum.IfcTubeBundleType;
       case IfcObjectDefinitionEnum.IfcUnitaryControlElement: return IfcObjectDefinitionEnum.IfcUnitaryControlElementType;
       case IfcObjectDefinitionEnum.IfcUnitaryEquipment: return IfcObjectDefinitionEnum.IfcUnitaryEquipmentType;
       case IfcObjectDefinitionEnum.IfcValve: return IfcObjectDefinitionEnum.IfcValveType;
       case IfcObjectDefinitionEnum.IfcVehicle: return IfcObjectDefinitionEnum.IfcVehicleType;
       case IfcObjectDefinitionEnum.IfcVibrationDamper: return IfcObjectDefinitionEnum.IfcVibrationDamperType;
       case IfcObjectDefinitionEnum.IfcVibrationIsolator: return IfcObjectDefinitionEnum.IfcVibrationIsolatorType;
       // As a worked case, AssociatedTypeObject on IfcWall matches this label and returns
       // IfcWallType at once. Passing IfcWallType back in matches no label and returns Null, so
       // the mapping is one-way, and applying it twice never returns to the first value.
       case IfcObjectDefinitionEnum.IfcWall: return IfcObjectDefinitionEnum.IfcWallType;
       case IfcObjectDefinitionEnum.IfcWasteTerminal: return IfcObjectDefinitionEnum.IfcWasteTerminalType;
       case IfcObjectDefinitionEnum.IfcWindow: return IfcObjectDefinitionEnum.IfcWindowType;
       // Every input without a case lands here. That includes all type values (IfcWallType,
       // IfcTypeObject, IfcTypeProduct and the rest), Null itself, any enum member without a
       // matching case, and any integer cast to the enum that names no member. None of these
       // throws; all of them return Null. A forgotten entry therefore shows up only as a Null
       // result at the caller, never as an exception.
       default: return IfcObjectDefinitionEnum.Null;
       }
    }
  }
}
