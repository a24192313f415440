/*
 * Maps an IfcObjectDefinitionEnum member that names a type definition to the member that names its
 * matching instance object, as an extension method on the enum. Most arms drop a trailing "Type"
 * from the name, such as IfcWallType to IfcWall. IfcTypeObject and IfcTypeProduct, where the word
 * comes first, give IfcObject and IfcProduct. Every other input, including every member the method
 * returns, goes to the default arm and yields IfcObjectDefinitionEnum.Null, so callers compare the
 * result with Null instead of catching an exception. The method reads nothing but its argument and
 * keeps no state, so calls need no set-up and no order.
 */
#pragma warning disable

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Because of the this modifier it is called as value.AssociatedInstanceObject(), and since
        /// the argument is an enum value it can never be null. The lookup runs one way only:
        /// passing a result back in, for example IfcWall, lands on the default arm and gives Null,
        /// not IfcWallType. An integer cast to the enum that matches no label also gives Null.
        /// </summary>
        public static IfcObjectDefinitionEnum AssociatedInstanceObject(this IfcObjectDefinitionEnum objectDefinition)
        {
            // The switch matches the exact enum value and each arm returns at once, so nothing
            // falls through and the order of the arms has no bearing on the result. The arms run
            // alphabetically by label, ignoring letter case, only to help readers. A new pair may
            // go anywhere, but a label written twice will not compile.
            switch (objectDefinition)
            {
                // Traced example:
                // IfcObjectDefinitionEnum.IfcActuatorType.AssociatedInstanceObject() matches this
                // label and returns IfcActuator, and no later arm is looked at.
                case IfcObjectDefinitionEnum.IfcActuatorType:
                    return IfcObjectDefinitionEnum.IfcActuator;
                // IfcAirTerminalBoxType and IfcAirTerminalType are separate labels with separate
                // results, IfcAirTerminalBox and IfcAirTerminal. Matching compares whole values,
                // so one name being a prefix of another never makes them collide.
                case IfcObjectDefinitionEnum.IfcAirTerminalBoxType:
                    return IfcObjectDefinitionEnum.IfcAirTerminalBox;
                case IfcObjectDefinitionEnum.IfcAirTerminalType:
                    return IfcObjectDefinitionEnum.IfcAirTerminal;
                case IfcObjectDefinitionEnum.IfcAirToAirHeatRecoveryType:
                    return IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery;
                case IfcObjectDefinitionEnum.IfcAlarmType:
                    return IfcObjectDefinitionEnum.IfcAlarm;
                case IfcObjectDefinitionEnum.IfcAudioVisualApplianceType:
                    return IfcObjectDefinitionEnum.IfcAudioVisualAppliance;
                // IfcBeamType gives IfcBeam, and IfcBearingType on the next arm gives IfcBearing.
                // The shared opening letters have no effect, because labels match whole values.
                case IfcObjectDefinitionEnum.IfcBeamType:
                    return IfcObjectDefinitionEnum.IfcBeam;
                case IfcObjectDefinitionEnum.IfcBearingType:
                    return IfcObjectDefinitionEnum.IfcBearing;
                case IfcObjectDefinitionEnum.IfcBoilerType:
                    return IfcObjectDefinitionEnum.IfcBoiler;
                // The three building-element labels that start here are
                // IfcBuildingElementPartType, IfcBuildingElementProxyType and IfcBuiltElementType.
                // Each gives only its own instance member, and none is folded into another despite
                // the similar names.
                case IfcObjectDefinitionEnum.IfcBuildingElementPartType:
                    return IfcObjectDefinitionEnum.IfcBuildingElementPart;
                case IfcObjectDefinitionEnum.IfcBuildingElementProxyType:
                    return IfcObjectDefinitionEnum.IfcBuildingElementProxy;
                case IfcObjectDefinitionEnum.IfcBuiltElementType:
                    return IfcObjectDefinitionEnum.IfcBuiltElement;
                case IfcObjectDefinitionEnum.IfcBurnerType:
                    return IfcObjectDefinitionEnum.IfcBurner;
                case IfcObjectDefinitionEnum.IfcCableCarrierFittingType:
                    return IfcObjectDefinitionEnum.IfcCableCarrierFitting;
                case IfcObjectDefinitionEnum.IfcCableCarrierSegmentType:
                    return IfcObjectDefinitionEnum.IfcCableCarrierSegment;
                case IfcObjectDefinitionEnum.IfcCableFittingType:
                    return IfcObjectDefinitionEnum.IfcCableFitting;
                case IfcObjectDefinitionEnum.IfcCableSegmentType:
                    return IfcObjectDefinitionEnum.IfcCableSegment;
                // IfcCaissonFoundationType maps to IfcCaissonFoundation here, while
                // IfcDeepFoundationType has its own arm further down. The method draws no link
                // between a narrower member and a broader one.
                case IfcObjectDefinitionEnum.IfcCaissonFoundationType:
                    return IfcObjectDefinitionEnum.IfcCaissonFoundation;
                case IfcObjectDefinitionEnum.IfcChillerType:
                    return IfcObjectDefinitionEnum.IfcChiller;
                case IfcObjectDefinitionEnum.IfcChimneyType:
                    return IfcObjectDefinitionEnum.IfcChimney;
                case IfcObjectDefinitionEnum.IfcCivilElementType:
                    return IfcObjectDefinitionEnum.IfcCivilElement;
                case IfcObjectDefinitionEnum.IfcCoilType:
                    return IfcObjectDefinitionEnum.IfcCoil;
                case IfcObjectDefinitionEnum.IfcColumnType:
                    return IfcObjectDefinitionEnum.IfcColumn;
                case IfcObjectDefinitionEnum.IfcCommunicationsApplianceType:
                    return IfcObjectDefinitionEnum.IfcCommunicationsAppliance;
                case IfcObjectDefinitionEnum.IfcCompressorType:
                    return IfcObjectDefinitionEnum.IfcCompressor;
                case IfcObjectDefinitionEnum.IfcCondenserType:
                    return IfcObjectDefinitionEnum.IfcCondenser;
                case IfcObjectDefinitionEnum.IfcControllerType:
                    return IfcObjectDefinitionEnum.IfcController;
                case IfcObjectDefinitionEnum.IfcConveyorSegmentType:
                    return IfcObjectDefinitionEnum.IfcConveyorSegment;
                // IfcCooledBeamType gives IfcCooledBeam, not IfcBeam. The word the names share
                // plays no part, because only the exact label counts.
                case IfcObjectDefinitionEnum.IfcCooledBeamType:
                    return IfcObjectDefinitionEnum.IfcCooledBeam;
                case IfcObjectDefinitionEnum.IfcCoolingTowerType:
                    return IfcObjectDefinitionEnum.IfcCoolingTower;
                case IfcObjectDefinitionEnum.IfcCourseType:
                    return IfcObjectDefinitionEnum.IfcCourse;
                case IfcObjectDefinitionEnum.IfcCoveringType:
                    return IfcObjectDefinitionEnum.IfcCovering;
                case IfcObjectDefinitionEnum.IfcCurtainWallType:
                    return IfcObjectDefinitionEnum.IfcCurtainWall;
                case IfcObjectDefinitionEnum.IfcDamperType:
                    return IfcObjectDefinitionEnum.IfcDamper;
                case IfcObjectDefinitionEnum.IfcDeepFoundationType:
                    return IfcObjectDefinitionEnum.IfcDeepFoundation;
                case IfcObjectDefinitionEnum.IfcDiscreteAccessoryType:
                    return IfcObjectDefinitionEnum.IfcDiscreteAccessory;
                case IfcObjectDefinitionEnum.IfcDistributionBoardType:
                    return IfcObjectDefinitionEnum.IfcDistributionBoard;
                case IfcObjectDefinitionEnum.IfcDistributionChamberElementType:
                    return IfcObjectDefinitionEnum.IfcDistributionChamberElement;
                // Broad members map the same way as specific ones.
                // IfcDistributionControlElementType gives IfcDistributionControlElement, and the
                // neighbouring IfcDistributionElementType gives IfcDistributionElement rather than
                // any narrower distribution member.
                case IfcObjectDefinitionEnum.IfcDistributionControlElementType:
                    return IfcObjectDefinitionEnum.IfcDistributionControlElement;
                case IfcObjectDefinitionEnum.IfcDistributionElementType:
                    return IfcObjectDefinitionEnum.IfcDistributionElement;
                case IfcObjectDefinitionEnum.IfcDistributionFlowElementType:
                    return IfcObjectDefinitionEnum.IfcDistributionFlowElement;
                case IfcObjectDefinitionEnum.IfcDoorType:
                    return IfcObjectDefinitionEnum.IfcDoor;
                case IfcObjectDefinitionEnum.IfcDuctFittingType:
                    return IfcObjectDefinitionEnum.IfcDuctFitting;
                case IfcObjectDefinitionEnum.IfcDuctSegmentType:
                    return IfcObjectDefinitionEnum.IfcDuctSegment;
                case IfcObjectDefinitionEnum.IfcDuctSilencerType:
                    return IfcObjectDefinitionEnum.IfcDuctSilencer;
                case IfcObjectDefinitionEnum.IfcElectricApplianceType:
                    return IfcObjectDefinitionEnum.IfcElectricAppliance;
                // IfcElectricFlowStorageDeviceType and the later IfcFlowStorageDeviceType are
                // distinct inputs with distinct results. A caller holding either one gets back its
                // matching instance member and never the other.
                case IfcObjectDefinitionEnum.IfcElectricFlowStorageDeviceType:
                    return IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice;
                case IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDeviceType:
                    return IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDevice;
                case IfcObjectDefinitionEnum.IfcElectricGeneratorType:
                    return IfcObjectDefinitionEnum.IfcElectricGenerator;
                case IfcObjectDefinitionEnum.IfcElectricMotorType:
                    return IfcObjectDefinitionEnum.IfcElectricMotor;
                case IfcObjectDefinitionEnum.IfcElectricTimeControlType:
                    return IfcObjectDefinitionEnum.IfcElectricTimeControl;
                case IfcObjectDefinitionEnum.IfcElementAssemblyType:
                    return IfcObjectDefinitionEnum.IfcElementAssembly;
                case IfcObjectDefinitionEnum.IfcElementComponentType:
                    return IfcObjectDefinitionEnum.IfcElementComponent;
                // IfcElementType gives IfcElement even though more specific element members, such
                // as IfcElementAssemblyType just above, have arms of their own. The result depends
                // on the exact input and not on any ranking among members.
                case IfcObjectDefinitionEnum.IfcElementType:
                    return IfcObjectDefinitionEnum.IfcElement;
                case IfcObjectDefinitionEnum.IfcEnergyConversionDeviceType:
                    return IfcObjectDefinitionEnum.IfcEnergyConversionDevice;
                case IfcObjectDefinitionEnum.IfcEngineType:
                    return IfcObjectDefinitionEnum.IfcEngine;
                case IfcObjectDefinitionEnum.IfcEvaporativeCoolerType:
                    return IfcObjectDefinitionEnum.IfcEvaporativeCooler;
                case IfcObjectDefinitionEnum.IfcEvaporatorType:
                    return IfcObjectDefinitionEnum.IfcEvaporator;
                case IfcObjectDefinitionEnum.IfcFanType:
                    return IfcObjectDefinitionEnum.IfcFan;
                // IfcFastenerType gives IfcFastener, while IfcMechanicalFastenerType has a
                // separate arm further down that gives IfcMechanicalFastener.
                case IfcObjectDefinitionEnum.IfcFastenerType:
                    return IfcObjectDefinitionEnum.IfcFastener;
                case IfcObjectDefinitionEnum.IfcFilterType:
                    return IfcObjectDefinitionEnum.IfcFilter;
                case IfcObjectDefinitionEnum.IfcFireSuppressionTerminalType:
                    return IfcObjectDefinitionEnum.IfcFireSuppressionTerminal;
                // The nine IfcFlow...Type labels from here through IfcFlowTreatmentDeviceType each
                // map to the same name without the suffix, for example IfcFlowMeterType to
                // IfcFlowMeter.
                case IfcObjectDefinitionEnum.IfcFlowControllerType:
                    return IfcObjectDefinitionEnum.IfcFlowController;
                case IfcObjectDefinitionEnum.IfcFlowFittingType:
                    return IfcObjectDefinitionEnum.IfcFlowFitting;
                case IfcObjectDefinitionEnum.IfcFlowInstrumentType:
                    return IfcObjectDefinitionEnum.IfcFlowInstrument;
                case IfcObjectDefinitionEnum.IfcFlowMeterType:
                    return IfcObjectDefinitionEnum.IfcFlowMeter;
                case IfcObjectDefinitionEnum.IfcFlowMovingDeviceType:
                    return IfcObjectDefinitionEnum.IfcFlowMovingDevice;
                case IfcObjectDefinitionEnum.IfcFlowSegmentType:
                    return IfcObjectDefinitionEnum.IfcFlowSegment;
                case IfcObjectDefinitionEnum.IfcFlowStorageDeviceType:
                    return IfcObjectDefinitionEnum.IfcFlowStorageDevice;
                case IfcObjectDefinitionEnum.IfcFlowTerminalType:
                    return IfcObjectDefinitionEnum.IfcFlowTerminal;
                case IfcObjectDefinitionEnum.IfcFlowTreatmentDeviceType:
                    return IfcObjectDefinitionEnum.IfcFlowTreatmentDevice;
                case IfcObjectDefinitionEnum.IfcFootingType:
                    return IfcObjectDefinitionEnum.IfcFooting;
                case IfcObjectDefinitionEnum.IfcFurnishingElementType:
                    return IfcObjectDefinitionEnum.IfcFurnishingElement;
                // IfcFurnitureType, IfcFurnishingElementType above and
                // IfcSystemFurnitureElementType further down are three separate inputs, and each
                // returns its own instance member.
                case IfcObjectDefinitionEnum.IfcFurnitureType:
                    return IfcObjectDefinitionEnum.IfcFurniture;
                case IfcObjectDefinitionEnum.IfcGeographicElementType:
                    return IfcObjectDefinitionEnum.IfcGeographicElement;
                case IfcObjectDefinitionEnum.IfcHeatExchangerType:
                    return IfcObjectDefinitionEnum.IfcHeatExchanger;
                case IfcObjectDefinitionEnum.IfcHumidifierType:
                    return IfcObjectDefinitionEnum.IfcHumidifier;
                case IfcObjectDefinitionEnum.IfcImpactProtectionDeviceType:
                    return IfcObjectDefinitionEnum.IfcImpactProtectionDevice;
                case IfcObjectDefinitionEnum.IfcInterceptorType:
                    return IfcObjectDefinitionEnum.IfcInterceptor;
                case IfcObjectDefinitionEnum.IfcJunctionBoxType:
                    return IfcObjectDefinitionEnum.IfcJunctionBox;
                case IfcObjectDefinitionEnum.IfcKerbType:
                    return IfcObjectDefinitionEnum.IfcKerb;
                case IfcObjectDefinitionEnum.IfcLampType:
                    return IfcObjectDefinitionEnum.IfcLamp;
                case IfcObjectDefinitionEnum.IfcLightFixtureType:
                    return IfcObjectDefinitionEnum.IfcLightFixture;
                case IfcObjectDefinitionEnum.IfcLiquidTerminalType:
                    return IfcObjectDefinitionEnum.IfcLiquidTerminal;
                case IfcObjectDefinitionEnum.IfcMechanicalFastenerType:
                    return IfcObjectDefinitionEnum.IfcMechanicalFastener;
                case IfcObjectDefinitionEnum.IfcMedicalDeviceType:
                    return IfcObjectDefinitionEnum.IfcMedicalDevice;
                case IfcObjectDefinitionEnum.IfcMemberType:
                    return IfcObjectDefinitionEnum.IfcMember;
                // IfcMobileTelecommunicationsApplianceType gives
                // IfcMobileTelecommunicationsAppliance. It is kept apart from
                // IfcCommunicationsApplianceType near the top, which gives
                // IfcCommunicationsAppliance.
                case IfcObjectDefinitionEnum.IfcMobileTelecommunicationsApplianceType:
                    return IfcObjectDefinitionEnum.IfcMobileTelecommunicationsAppliance;
                case IfcObjectDefinitionEnum.IfcMooringDeviceType:
                    return IfcObjectDefinitionEnum.IfcMooringDevice;
                case IfcObjectDefinitionEnum.IfcMotorConnectionType:
                    return IfcObjectDefinitionEnum.IfcMotorConnection;
                case IfcObjectDefinitionEnum.IfcNavigationElementType:
                    return IfcObjectDefinitionEnum.IfcNavigationElement;
                case IfcObjectDefinitionEnum.IfcOutletType:
                    return IfcObjectDefinitionEnum.IfcOutlet;
                case IfcObjectDefinitionEnum.IfcPavementType:
                    return IfcObjectDefinitionEnum.IfcPavement;
                case IfcObjectDefinitionEnum.IfcPileType:
                    return IfcObjectDefinitionEnum.IfcPile;
                case IfcObjectDefinitionEnum.IfcPipeFittingType:
                    return IfcObjectDefinitionEnum.IfcPipeFitting;
                case IfcObjectDefinitionEnum.IfcPipeSegmentType:
                    return IfcObjectDefinitionEnum.IfcPipeSegment;
                case IfcObjectDefinitionEnum.IfcPlateType:
                    return IfcObjectDefinitionEnum.IfcPlate;
                // IfcProtectiveDeviceTrippingUnitType has its own arm and gives
                // IfcProtectiveDeviceTrippingUnit. IfcProtectiveDeviceType, on the next arm, gives
                // IfcProtectiveDevice, so the longer name never lands on the shorter result.
                case IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnitType:
                    return IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnit;
                case IfcObjectDefinitionEnum.IfcProtectiveDeviceType:
                    return IfcObjectDefinitionEnum.IfcProtectiveDevice;
                case IfcObjectDefinitionEnum.IfcPumpType:
                    return IfcObjectDefinitionEnum.IfcPump;
                // IfcRailingType and IfcRailType are different members: this arm gives IfcRailing
                // and the next gives IfcRail.
                case IfcObjectDefinitionEnum.IfcRailingType:
                    return IfcObjectDefinitionEnum.IfcRailing;
                case IfcObjectDefinitionEnum.IfcRailType:
                    return IfcObjectDefinitionEnum.IfcRail;
                // Flight members are kept apart from their parents: IfcRampFlightType gives
                // IfcRampFlight and IfcRampType gives IfcRamp. The stair pair further down works
                // the same way.
                case IfcObjectDefinitionEnum.IfcRampFlightType:
                    return IfcObjectDefinitionEnum.IfcRampFlight;
                case IfcObjectDefinitionEnum.IfcRampType:
                    return IfcObjectDefinitionEnum.IfcRamp;
                case IfcObjectDefinitionEnum.IfcReinforcingBarType:
                    return IfcObjectDefinitionEnum.IfcReinforcingBar;
                case IfcObjectDefinitionEnum.IfcReinforcingElementType:
                    return IfcObjectDefinitionEnum.IfcReinforcingElement;
                case IfcObjectDefinitionEnum.IfcReinforcingMeshType:
                    return IfcObjectDefinitionEnum.IfcReinforcingMesh;
                case IfcObjectDefinitionEnum.IfcRoofType:
                    return IfcObjectDefinitionEnum.IfcRoof;
                case IfcObjectDefinitionEnum.IfcSanitaryTerminalType:
                    return IfcObjectDefinitionEnum.IfcSanitaryTerminal;
                case IfcObjectDefinitionEnum.IfcSensorType:
                    return IfcObjectDefinitionEnum.IfcSensor;
                case IfcObjectDefinitionEnum.IfcShadingDeviceType:
                    return IfcObjectDefinitionEnum.IfcShadingDevice;
                // IfcSignalType gives IfcSignal, and the next arm maps IfcSignType to IfcSign. The
                // two labels differ by only a few letters, so an edit to one must leave the other
                // alone.
                case IfcObjectDefinitionEnum.IfcSignalType:
                    return IfcObjectDefinitionEnum.IfcSignal;
                case IfcObjectDefinitionEnum.IfcSignType:
                    return IfcObjectDefinitionEnum.IfcSign;
                case IfcObjectDefinitionEnum.IfcSlabType:
                    return IfcObjectDefinitionEnum.IfcSlab;
                case IfcObjectDefinitionEnum.IfcSolarDeviceType:
                    return IfcObjectDefinitionEnum.IfcSolarDevice;
                case IfcObjectDefinitionEnum.IfcSpaceHeaterType:
                    return IfcObjectDefinitionEnum.IfcSpaceHeater;
                // IfcSpaceType gives IfcSpace. The spatial labels that follow,
                // IfcSpatialElementType, IfcSpatialStructureElementType and IfcSpatialZoneType,
                // each give their own instance member rather than IfcSpace.
                case IfcObjectDefinitionEnum.IfcSpaceType:
                    return IfcObjectDefinitionEnum.IfcSpace;
                case IfcObjectDefinitionEnum.IfcSpatialElementType:
                    return IfcObjectDefinitionEnum.IfcSpatialElement;
                case IfcObjectDefinitionEnum.IfcSpatialStructureElementType:
                    return IfcObjectDefinitionEnum.IfcSpatialStructureElement;
                case IfcObjectDefinitionEnum.IfcSpatialZoneType:
                    return IfcObjectDefinitionEnum.IfcSpatialZone;
                case IfcObjectDefinitionEnum.IfcStackTerminalType:
                    return IfcObjectDefinitionEnum.IfcStackTerminal;
                // This mirrors the ramp pair above: IfcStairFlightType gives IfcStairFlight, and
                // the next arm gives IfcStair for IfcStairType.
                case IfcObjectDefinitionEnum.IfcStairFlightType:
                    return IfcObjectDefinitionEnum.IfcStairFlight;
                case IfcObjectDefinitionEnum.IfcStairType:
                    return IfcObjectDefinitionEnum.IfcStair;
                case IfcObjectDefinitionEnum.IfcSwitchingDeviceType:
                    return IfcObjectDefinitionEnum.IfcSwitchingDevice;
                case IfcObjectDefinitionEnum.IfcSystemFurnitureElementType:
                    return IfcObjectDefinitionEnum.IfcSystemFurnitureElement;
                case IfcObjectDefinitionEnum.IfcTankType:
                    return IfcObjectDefinitionEnum.IfcTank;
                // The three tendon labels, IfcTendonAnchorType, IfcTendonConduitType and
                // IfcTendonType, return IfcTendonAnchor, IfcTendonConduit and IfcTendon
                // respectively.
                case IfcObjectDefinitionEnum.IfcTendonAnchorType:
                    return IfcObjectDefinitionEnum.IfcTendonAnchor;
                case IfcObjectDefinitionEnum.IfcTendonConduitType:
                    return IfcObjectDefinitionEnum.IfcTendonConduit;
                case IfcObjectDefinitionEnum.IfcTendonType:
                    return IfcObjectDefinitionEnum.IfcTendon;
                case IfcObjectDefinitionEnum.IfcTrackElementType:
                    return IfcObjectDefinitionEnum.IfcTrackElement;
                case IfcObjectDefinitionEnum.IfcTransformerType:
                    return IfcObjectDefinitionEnum.IfcTransformer;
                case IfcObjectDefinitionEnum.IfcTransportationDeviceType:
                    return IfcObjectDefinitionEnum.IfcTransportationDevice;
                case IfcObjectDefinitionEnum.IfcTransportElementType:
                    return IfcObjectDefinitionEnum.IfcTransportElement;
                case IfcObjectDefinitionEnum.IfcTubeBundleType:
                    return IfcObjectDefinitionEnum.IfcTubeBundle;
                // Here "Type" leads the name instead of ending it, so stripping a trailing "Type"
                // from the label would not give the answer: IfcTypeObject maps to IfcObject.
                case IfcObjectDefinitionEnum.IfcTypeObject:
                    return IfcObjectDefinitionEnum.IfcObject;
                // IfcTypeProduct follows the same leading-word pattern and maps to IfcProduct.
                // These two arms are the only ones whose result is not the label with its final
                // "Type" removed.
                case IfcObjectDefinitionEnum.IfcTypeProduct:
                    return IfcObjectDefinitionEnum.IfcProduct;
                case IfcObjectDefinitionEnum.IfcUnitaryControlElementType:
                    return IfcObjectDefinitionEnum.IfcUnitaryControlElement;
                case IfcObjectDefinitionEnum.IfcUnitaryEquipmentType:
                    return IfcObjectDefinitionEnum.IfcUnitaryEquipment;
                case IfcObjectDefinitionEnum.IfcValveType:
                    return IfcObjectDefinitionEnum.IfcValve;
                case IfcObjectDefinitionEnum.IfcVehicleType:
                    return IfcObjectDefinitionEnum.IfcVehicle;
                // IfcVibrationDamperType gives IfcVibrationDamper. This is separate from the
                // IfcDamperType arm near the top, which gives IfcDamper.
                case IfcObjectDefinitionEnum.IfcVibrationDamperType:
                    return IfcObjectDefinitionEnum.IfcVibrationDamper;
                case IfcObjectDefinitionEnum.IfcVibrationIsolatorType:
                    return IfcObjectDefinitionEnum.IfcVibrationIsolator;
                case IfcObjectDefinitionEnum.IfcWallType:
                    return IfcObjectDefinitionEnum.IfcWall;
                case IfcObjectDefinitionEnum.IfcWasteTerminalType:
                    return IfcObjectDefinitionEnum.IfcWasteTerminal;
                // This is the last labelled arm: IfcWindowType gives IfcWindow, and anything not
                // matched by now goes to the default arm.
                case IfcObjectDefinitionEnum.IfcWindowType:
                    return IfcObjectDefinitionEnum.IfcWindow;
                // Every member without a label above ends here, including every member this method
                // returns, such as IfcWall and IfcObject, and Null itself, so Null in gives Null
                // out. Because the method returns Null instead of throwing, callers must compare
                // the result with IfcObjectDefinitionEnum.Null. A new type member yields Null
                // until it is given an arm above.
                default:
                    return IfcObjectDefinitionEnum.Null;
            }
        }
    }
}
