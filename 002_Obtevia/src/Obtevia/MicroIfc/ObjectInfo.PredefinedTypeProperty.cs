/*
 * Maps an object-definition kind to the id of the property path that holds its PredefinedType
 * value, so one call finds where that value lives for an entity kind or for its ...Type
 * counterpart. All the work is one switch in a single extension method: it reads only its
 * argument, shares no state and needs no setup or call order. Most groups stack an entity kind and
 * its Type counterpart over one return, so both resolve to the same path. Some kinds stand alone,
 * two paths are each reached from two separate returns, and every value with no label gets
 * FullPropertyPathId.Null instead of an exception.
 */
namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// Returns the path id for the PredefinedType of the given kind. Because the parameter is
        /// an enum it cannot be null, but it can hold a numeric value that names no member; such a
        /// value ends in the default branch, like any member without a label. Example:
        /// IfcWallType.PredefinedTypePropertyId() matches the label stacked under IfcWall, runs
        /// that group's return and yields a FullPropertyPathId built from IfcWall_PredefinedType,
        /// the same member IfcWall itself gets.
        /// </summary>
        public static FullPropertyPathId PredefinedTypePropertyId(this IfcObjectDefinitionEnum objectDefinition)
        {
            // C# rejects duplicate case labels at compile time, so each enum value appears at most
            // once and a kind can never map to two paths. Labels with no statements between them
            // share the next return, which is the only fall-through C# permits. Groups are sorted
            // by entity name. The order does not change which branch runs, so a new group could go
            // anywhere, but keeping the sort makes a missing or misplaced label easier to spot.
            switch (objectDefinition)
            {
                // First of the paired groups: the Type counterpart has no path of its own and
                // returns the entity's path. Tracing IfcActuatorType: it matches the second label,
                // drops to the shared return and yields the id for IfcActuator_PredefinedType.
                case IfcObjectDefinitionEnum.IfcActuator:
                case IfcObjectDefinitionEnum.IfcActuatorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcActuator_PredefinedType); // 96

                // IfcAirTerminalBox and IfcAirTerminal share a name prefix but have separate
                // paths. The box pair must stay in its own group, because stacking its labels over
                // the next return would give a box the air terminal's path.
                case IfcObjectDefinitionEnum.IfcAirTerminalBox:
                case IfcObjectDefinitionEnum.IfcAirTerminalBoxType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminalBox_PredefinedType); // 97

                case IfcObjectDefinitionEnum.IfcAirTerminal:
                case IfcObjectDefinitionEnum.IfcAirTerminalType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminal_PredefinedType); // 98

                case IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery:
                case IfcObjectDefinitionEnum.IfcAirToAirHeatRecoveryType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcAirToAirHeatRecovery_PredefinedType); // 99

                case IfcObjectDefinitionEnum.IfcAlarm:
                case IfcObjectDefinitionEnum.IfcAlarmType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcAlarm_PredefinedType); // 100

                case IfcObjectDefinitionEnum.IfcAudioVisualAppliance:
                case IfcObjectDefinitionEnum.IfcAudioVisualApplianceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcAudioVisualAppliance_PredefinedType); // 271

                // Similar names do not mean a shared group: IfcBeam and IfcCooledBeam, further
                // down, return different members, so each keeps its own return.
                case IfcObjectDefinitionEnum.IfcBeam:
                case IfcObjectDefinitionEnum.IfcBeamType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcBeam_PredefinedType); // 102

                case IfcObjectDefinitionEnum.IfcBearing:
                case IfcObjectDefinitionEnum.IfcBearingType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcBearing_PredefinedType); // 334

                case IfcObjectDefinitionEnum.IfcBoiler:
                case IfcObjectDefinitionEnum.IfcBoilerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcBoiler_PredefinedType); // 103

                // IfcBridge has a label only for the entity kind, with no Type counterpart stacked
                // above its return. To give another value this path, stack its label directly
                // above this return; without a label it ends in the default branch.
                case IfcObjectDefinitionEnum.IfcBridge:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcBridge_PredefinedType); // 336

                // IfcBridgePart gets its own path rather than the one for IfcBridge, so a part and
                // the facility it belongs to yield different ids. The same split between a
                // facility and its part recurs for the marine, railway and road kinds further
                // down.
                case IfcObjectDefinitionEnum.IfcBridgePart:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcBridgePart_PredefinedType); // 335

                case IfcObjectDefinitionEnum.IfcBuildingElementPart:
                case IfcObjectDefinitionEnum.IfcBuildingElementPartType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcBuildingElementPart_PredefinedType); // 272

                case IfcObjectDefinitionEnum.IfcBuildingElementProxy:
                case IfcObjectDefinitionEnum.IfcBuildingElementProxyType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcBuildingElementProxy_PredefinedType); // 104

                case IfcObjectDefinitionEnum.IfcBuiltSystem:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcBuiltSystem_PredefinedType); // 273

                case IfcObjectDefinitionEnum.IfcBurner:
                case IfcObjectDefinitionEnum.IfcBurnerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcBurner_PredefinedType); // 274

                // The four cable groups that follow stay apart: carrier fittings, carrier
                // segments, fittings and segments each have their own path. Tracing
                // IfcCableFittingType: it lands in the third group and yields
                // IfcCableFitting_PredefinedType, not the carrier fitting's path.
                case IfcObjectDefinitionEnum.IfcCableCarrierFitting:
                case IfcObjectDefinitionEnum.IfcCableCarrierFittingType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCableCarrierFitting_PredefinedType); // 105

                case IfcObjectDefinitionEnum.IfcCableCarrierSegment:
                case IfcObjectDefinitionEnum.IfcCableCarrierSegmentType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCableCarrierSegment_PredefinedType); // 106

                case IfcObjectDefinitionEnum.IfcCableFitting:
                case IfcObjectDefinitionEnum.IfcCableFittingType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCableFitting_PredefinedType); // 275

                case IfcObjectDefinitionEnum.IfcCableSegment:
                case IfcObjectDefinitionEnum.IfcCableSegmentType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCableSegment_PredefinedType); // 107

                case IfcObjectDefinitionEnum.IfcCaissonFoundation:
                case IfcObjectDefinitionEnum.IfcCaissonFoundationType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCaissonFoundation_PredefinedType); // 337

                case IfcObjectDefinitionEnum.IfcChiller:
                case IfcObjectDefinitionEnum.IfcChillerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcChiller_PredefinedType); // 108

                case IfcObjectDefinitionEnum.IfcChimney:
                case IfcObjectDefinitionEnum.IfcChimneyType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcChimney_PredefinedType); // 276

                case IfcObjectDefinitionEnum.IfcCoil:
                case IfcObjectDefinitionEnum.IfcCoilType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCoil_PredefinedType); // 109

                // Tracing IfcColumnType: it is the second label here and yields the id for
                // IfcColumn_PredefinedType. The labels for other kinds above it have no bearing on
                // the result.
                case IfcObjectDefinitionEnum.IfcColumn:
                case IfcObjectDefinitionEnum.IfcColumnType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcColumn_PredefinedType); // 110

                case IfcObjectDefinitionEnum.IfcCommunicationsAppliance:
                case IfcObjectDefinitionEnum.IfcCommunicationsApplianceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCommunicationsAppliance_PredefinedType); // 277

                case IfcObjectDefinitionEnum.IfcCompressor:
                case IfcObjectDefinitionEnum.IfcCompressorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCompressor_PredefinedType); // 111

                case IfcObjectDefinitionEnum.IfcCondenser:
                case IfcObjectDefinitionEnum.IfcCondenserType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCondenser_PredefinedType); // 112

                case IfcObjectDefinitionEnum.IfcController:
                case IfcObjectDefinitionEnum.IfcControllerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcController_PredefinedType); // 113

                case IfcObjectDefinitionEnum.IfcConveyorSegment:
                case IfcObjectDefinitionEnum.IfcConveyorSegmentType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcConveyorSegment_PredefinedType); // 338

                case IfcObjectDefinitionEnum.IfcCooledBeam:
                case IfcObjectDefinitionEnum.IfcCooledBeamType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCooledBeam_PredefinedType); // 114

                case IfcObjectDefinitionEnum.IfcCoolingTower:
                case IfcObjectDefinitionEnum.IfcCoolingTowerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCoolingTower_PredefinedType); // 115

                case IfcObjectDefinitionEnum.IfcCourse:
                case IfcObjectDefinitionEnum.IfcCourseType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCourse_PredefinedType); // 339

                // IfcCovering and IfcCoveringType share one path. The Type value reaches it only
                // because its label is stacked directly above the same return, with no statement
                // between the two labels.
                case IfcObjectDefinitionEnum.IfcCovering:
                case IfcObjectDefinitionEnum.IfcCoveringType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCovering_PredefinedType); // 117

                case IfcObjectDefinitionEnum.IfcCurtainWall:
                case IfcObjectDefinitionEnum.IfcCurtainWallType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcCurtainWall_PredefinedType); // 118

                case IfcObjectDefinitionEnum.IfcDamper:
                case IfcObjectDefinitionEnum.IfcDamperType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDamper_PredefinedType); // 119

                case IfcObjectDefinitionEnum.IfcDiscreteAccessory:
                case IfcObjectDefinitionEnum.IfcDiscreteAccessoryType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDiscreteAccessory_PredefinedType); // 283

                // IfcDistributionBoard and IfcDistributionChamberElement are separate pairs with
                // separate paths. Neither shares the system path used by the circuit and system
                // labels just below.
                case IfcObjectDefinitionEnum.IfcDistributionBoard:
                case IfcObjectDefinitionEnum.IfcDistributionBoardType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType); // 340

                case IfcObjectDefinitionEnum.IfcDistributionChamberElement:
                case IfcObjectDefinitionEnum.IfcDistributionChamberElementType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionChamberElement_PredefinedType); // 120

                // IfcDistributionCircuit has no path named after itself. It returns the path for
                // IfcDistributionSystem_PredefinedType, the same member the IfcDistributionSystem
                // label returns below. The two labels sit in separate groups with their own
                // returns, so editing one return does not move the other; to keep them equal,
                // change both together.
                case IfcObjectDefinitionEnum.IfcDistributionCircuit:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionSystem_PredefinedType); // 285

                // IfcDistributionPort has its own path. It sits between the circuit and system
                // labels only because of the name sort and does not share their path.
                case IfcObjectDefinitionEnum.IfcDistributionPort:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionPort_PredefinedType); // 284

                // Second route to the system path. A system and a circuit both yield ids built
                // from IfcDistributionSystem_PredefinedType, so this result alone cannot tell them
                // apart.
                case IfcObjectDefinitionEnum.IfcDistributionSystem:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionSystem_PredefinedType); // 285

                case IfcObjectDefinitionEnum.IfcDoor:
                case IfcObjectDefinitionEnum.IfcDoorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDoor_PredefinedType); // 286

                case IfcObjectDefinitionEnum.IfcDuctFitting:
                case IfcObjectDefinitionEnum.IfcDuctFittingType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctFitting_PredefinedType); // 121

                case IfcObjectDefinitionEnum.IfcDuctSegment:
                case IfcObjectDefinitionEnum.IfcDuctSegmentType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSegment_PredefinedType); // 122

                case IfcObjectDefinitionEnum.IfcDuctSilencer:
                case IfcObjectDefinitionEnum.IfcDuctSilencerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSilencer_PredefinedType); // 123

                // Single-label entry: only IfcEarthworksFill itself reaches
                // IfcEarthworksFill_PredefinedType; no Type label is stacked above it.
                case IfcObjectDefinitionEnum.IfcEarthworksFill:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcEarthworksFill_PredefinedType); // 342

                case IfcObjectDefinitionEnum.IfcElectricAppliance:
                case IfcObjectDefinitionEnum.IfcElectricApplianceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricAppliance_PredefinedType); // 124

                case IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice:
                case IfcObjectDefinitionEnum.IfcElectricFlowStorageDeviceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricFlowStorageDevice_PredefinedType); // 125

                case IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDevice:
                case IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDeviceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricFlowTreatmentDevice_PredefinedType); // 343

                case IfcObjectDefinitionEnum.IfcElectricGenerator:
                case IfcObjectDefinitionEnum.IfcElectricGeneratorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricGenerator_PredefinedType); // 126

                case IfcObjectDefinitionEnum.IfcElectricMotor:
                case IfcObjectDefinitionEnum.IfcElectricMotorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricMotor_PredefinedType); // 128

                case IfcObjectDefinitionEnum.IfcElectricTimeControl:
                case IfcObjectDefinitionEnum.IfcElectricTimeControlType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricTimeControl_PredefinedType); // 129

                // IfcElementAssembly and its Type counterpart share one path, like the other
                // pairs. Tracing IfcElementAssembly: it matches the group's first label and
                // returns the id for IfcElementAssembly_PredefinedType without reaching any later
                // case.
                case IfcObjectDefinitionEnum.IfcElementAssembly:
                case IfcObjectDefinitionEnum.IfcElementAssemblyType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcElementAssembly_PredefinedType); // 130

                case IfcObjectDefinitionEnum.IfcEngine:
                case IfcObjectDefinitionEnum.IfcEngineType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcEngine_PredefinedType); // 288

                case IfcObjectDefinitionEnum.IfcEvaporativeCooler:
                case IfcObjectDefinitionEnum.IfcEvaporativeCoolerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcEvaporativeCooler_PredefinedType); // 131

                case IfcObjectDefinitionEnum.IfcEvaporator:
                case IfcObjectDefinitionEnum.IfcEvaporatorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcEvaporator_PredefinedType); // 132

                // IfcExternalSpatialElement and IfcFacilityPartCommon, just below, each have one
                // label and their own path. No other value in the switch returns either member, so
                // either return can be repointed without touching any other group.
                case IfcObjectDefinitionEnum.IfcExternalSpatialElement:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcExternalSpatialElement_PredefinedType); // 290

                case IfcObjectDefinitionEnum.IfcFacilityPartCommon:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcFacilityPartCommon_PredefinedType); // 344

                case IfcObjectDefinitionEnum.IfcFan:
                case IfcObjectDefinitionEnum.IfcFanType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcFan_PredefinedType); // 133

                case IfcObjectDefinitionEnum.IfcFastener:
                case IfcObjectDefinitionEnum.IfcFastenerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcFastener_PredefinedType); // 291

                case IfcObjectDefinitionEnum.IfcFilter:
                case IfcObjectDefinitionEnum.IfcFilterType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcFilter_PredefinedType); // 134

                case IfcObjectDefinitionEnum.IfcFireSuppressionTerminal:
                case IfcObjectDefinitionEnum.IfcFireSuppressionTerminalType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcFireSuppressionTerminal_PredefinedType); // 135

                case IfcObjectDefinitionEnum.IfcFlowInstrument:
                case IfcObjectDefinitionEnum.IfcFlowInstrumentType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcFlowInstrument_PredefinedType); // 136

                case IfcObjectDefinitionEnum.IfcFlowMeter:
                case IfcObjectDefinitionEnum.IfcFlowMeterType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcFlowMeter_PredefinedType); // 137

                case IfcObjectDefinitionEnum.IfcFooting:
                case IfcObjectDefinitionEnum.IfcFootingType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcFooting_PredefinedType); // 138

                case IfcObjectDefinitionEnum.IfcFurniture:
                case IfcObjectDefinitionEnum.IfcFurnitureType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcFurniture_PredefinedType); // 292

                case IfcObjectDefinitionEnum.IfcGeographicElement:
                case IfcObjectDefinitionEnum.IfcGeographicElementType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcGeographicElement_PredefinedType); // 293

                case IfcObjectDefinitionEnum.IfcGeotechnicalStratum:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcGeotechnicalStratum_PredefinedType); // 345

                case IfcObjectDefinitionEnum.IfcHeatExchanger:
                case IfcObjectDefinitionEnum.IfcHeatExchangerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcHeatExchanger_PredefinedType); // 140

                case IfcObjectDefinitionEnum.IfcHumidifier:
                case IfcObjectDefinitionEnum.IfcHumidifierType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcHumidifier_PredefinedType); // 141

                case IfcObjectDefinitionEnum.IfcImpactProtectionDevice:
                case IfcObjectDefinitionEnum.IfcImpactProtectionDeviceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcImpactProtectionDevice_PredefinedType); // 346

                case IfcObjectDefinitionEnum.IfcInterceptor:
                case IfcObjectDefinitionEnum.IfcInterceptorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcInterceptor_PredefinedType); // 295

                case IfcObjectDefinitionEnum.IfcJunctionBox:
                case IfcObjectDefinitionEnum.IfcJunctionBoxType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcJunctionBox_PredefinedType); // 143

                case IfcObjectDefinitionEnum.IfcKerb:
                case IfcObjectDefinitionEnum.IfcKerbType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcKerb_PredefinedType); // 347

                // IfcLamp and IfcLightFixture sit next to each other but return different members.
                // A lamp type and a light fixture type therefore resolve to different ids.
                case IfcObjectDefinitionEnum.IfcLamp:
                case IfcObjectDefinitionEnum.IfcLampType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcLamp_PredefinedType); // 144

                case IfcObjectDefinitionEnum.IfcLightFixture:
                case IfcObjectDefinitionEnum.IfcLightFixtureType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcLightFixture_PredefinedType); // 145

                case IfcObjectDefinitionEnum.IfcLiquidTerminal:
                case IfcObjectDefinitionEnum.IfcLiquidTerminalType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcLiquidTerminal_PredefinedType); // 348

                // Facility and part split again: IfcMarineFacility and IfcMarinePart each have one
                // label and return separate members, so a marine part never yields the facility's
                // id.
                case IfcObjectDefinitionEnum.IfcMarineFacility:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcMarineFacility_PredefinedType); // 349

                case IfcObjectDefinitionEnum.IfcMarinePart:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcMarinePart_PredefinedType); // 350

                // IfcMechanicalFastener has its own path, separate from the IfcFastener group
                // above. A mechanical fastener type resolves to
                // IfcMechanicalFastener_PredefinedType, not to the general fastener path.
                case IfcObjectDefinitionEnum.IfcMechanicalFastener:
                case IfcObjectDefinitionEnum.IfcMechanicalFastenerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcMechanicalFastener_PredefinedType); // 297

                case IfcObjectDefinitionEnum.IfcMedicalDevice:
                case IfcObjectDefinitionEnum.IfcMedicalDeviceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcMedicalDevice_PredefinedType); // 298

                case IfcObjectDefinitionEnum.IfcMember:
                case IfcObjectDefinitionEnum.IfcMemberType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcMember_PredefinedType); // 147

                case IfcObjectDefinitionEnum.IfcMobileTelecommunicationsAppliance:
                case IfcObjectDefinitionEnum.IfcMobileTelecommunicationsApplianceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcMobileTelecommunicationsAppliance_PredefinedType); // 351

                case IfcObjectDefinitionEnum.IfcMooringDevice:
                case IfcObjectDefinitionEnum.IfcMooringDeviceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcMooringDevice_PredefinedType); // 352

                case IfcObjectDefinitionEnum.IfcMotorConnection:
                case IfcObjectDefinitionEnum.IfcMotorConnectionType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcMotorConnection_PredefinedType); // 148

                case IfcObjectDefinitionEnum.IfcNavigationElement:
                case IfcObjectDefinitionEnum.IfcNavigationElementType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcNavigationElement_PredefinedType); // 353

                // IfcOpeningElement is single-label. Unlike the pairs around it, no ...Type value
                // is stacked here, so only the element kind itself gets
                // IfcOpeningElement_PredefinedType.
                case IfcObjectDefinitionEnum.IfcOpeningElement:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcOpeningElement_PredefinedType); // 299

                case IfcObjectDefinitionEnum.IfcOutlet:
                case IfcObjectDefinitionEnum.IfcOutletType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcOutlet_PredefinedType); // 150

                case IfcObjectDefinitionEnum.IfcPavement:
                case IfcObjectDefinitionEnum.IfcPavementType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcPavement_PredefinedType); // 354

                case IfcObjectDefinitionEnum.IfcPile:
                case IfcObjectDefinitionEnum.IfcPileType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcPile_PredefinedType); // 151

                case IfcObjectDefinitionEnum.IfcPipeFitting:
                case IfcObjectDefinitionEnum.IfcPipeFittingType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcPipeFitting_PredefinedType); // 152

                case IfcObjectDefinitionEnum.IfcPipeSegment:
                case IfcObjectDefinitionEnum.IfcPipeSegmentType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcPipeSegment_PredefinedType); // 153

                case IfcObjectDefinitionEnum.IfcPlate:
                case IfcObjectDefinitionEnum.IfcPlateType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcPlate_PredefinedType); // 154

                // IfcProtectiveDevice and IfcProtectiveDeviceTrippingUnit are separate groups.
                // Tracing IfcProtectiveDeviceTrippingUnitType: it does not match the first group,
                // whose labels name only the device and its type, and returns
                // IfcProtectiveDeviceTrippingUnit_PredefinedType.
                case IfcObjectDefinitionEnum.IfcProtectiveDevice:
                case IfcObjectDefinitionEnum.IfcProtectiveDeviceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcProtectiveDevice_PredefinedType); // 158

                case IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnit:
                case IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnitType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcProtectiveDeviceTrippingUnit_PredefinedType); // 303

                case IfcObjectDefinitionEnum.IfcPump:
                case IfcObjectDefinitionEnum.IfcPumpType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcPump_PredefinedType); // 159

                // IfcRail and IfcRailing differ by a few letters but map to different members.
                // Merging these groups would give railings the rail path.
                case IfcObjectDefinitionEnum.IfcRail:
                case IfcObjectDefinitionEnum.IfcRailType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcRail_PredefinedType); // 355

                case IfcObjectDefinitionEnum.IfcRailing:
                case IfcObjectDefinitionEnum.IfcRailingType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcRailing_PredefinedType); // 160

                // IfcRailway and IfcRailwayPart are single labels with separate members, so a
                // railway part does not resolve to the railway's path.
                case IfcObjectDefinitionEnum.IfcRailway:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcRailway_PredefinedType); // 357

                case IfcObjectDefinitionEnum.IfcRailwayPart:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcRailwayPart_PredefinedType); // 356

                // IfcRamp and IfcRampFlight are separate groups, mirroring the stair and stair
                // flight groups further down. A ramp flight type yields the flight path, not the
                // ramp path.
                case IfcObjectDefinitionEnum.IfcRamp:
                case IfcObjectDefinitionEnum.IfcRampType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcRamp_PredefinedType); // 162

                case IfcObjectDefinitionEnum.IfcRampFlight:
                case IfcObjectDefinitionEnum.IfcRampFlightType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcRampFlight_PredefinedType); // 161

                // IfcReinforcedSoil is single-label and has a path separate from the two
                // reinforcing groups that follow; the shared word in the names has no effect on
                // the lookup.
                case IfcObjectDefinitionEnum.IfcReinforcedSoil:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcReinforcedSoil_PredefinedType); // 359

                // IfcReinforcingBar and IfcReinforcingMesh each pair an entity with its Type
                // counterpart but return different members, so bars and meshes do not share an id.
                case IfcObjectDefinitionEnum.IfcReinforcingBar:
                case IfcObjectDefinitionEnum.IfcReinforcingBarType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcReinforcingBar_PredefinedType); // 163

                case IfcObjectDefinitionEnum.IfcReinforcingMesh:
                case IfcObjectDefinitionEnum.IfcReinforcingMeshType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcReinforcingMesh_PredefinedType); // 304

                // Road and road part follow the same facility and part split: IfcRoad yields
                // IfcRoad_PredefinedType and IfcRoadPart yields IfcRoadPart_PredefinedType, with
                // no Type labels stacked on either.
                case IfcObjectDefinitionEnum.IfcRoad:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcRoad_PredefinedType); // 361

                case IfcObjectDefinitionEnum.IfcRoadPart:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcRoadPart_PredefinedType); // 360

                case IfcObjectDefinitionEnum.IfcRoof:
                case IfcObjectDefinitionEnum.IfcRoofType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcRoof_PredefinedType); // 164

                case IfcObjectDefinitionEnum.IfcSanitaryTerminal:
                case IfcObjectDefinitionEnum.IfcSanitaryTerminalType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSanitaryTerminal_PredefinedType); // 165

                case IfcObjectDefinitionEnum.IfcSensor:
                case IfcObjectDefinitionEnum.IfcSensorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSensor_PredefinedType); // 166

                case IfcObjectDefinitionEnum.IfcShadingDevice:
                case IfcObjectDefinitionEnum.IfcShadingDeviceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcShadingDevice_PredefinedType); // 305

                // IfcSign and IfcSignal are adjacent only by name. Tracing IfcSignalType: it does
                // not match the sign group and returns the id for IfcSignal_PredefinedType.
                case IfcObjectDefinitionEnum.IfcSign:
                case IfcObjectDefinitionEnum.IfcSignType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSign_PredefinedType); // 363

                case IfcObjectDefinitionEnum.IfcSignal:
                case IfcObjectDefinitionEnum.IfcSignalType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSignal_PredefinedType); // 362

                case IfcObjectDefinitionEnum.IfcSlab:
                case IfcObjectDefinitionEnum.IfcSlabType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSlab_PredefinedType); // 167

                case IfcObjectDefinitionEnum.IfcSolarDevice:
                case IfcObjectDefinitionEnum.IfcSolarDeviceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSolarDevice_PredefinedType); // 306

                // IfcSpace is not stacked with IfcSpaceType, because the name sort puts the
                // IfcSpaceHeater group between them. Both labels still return the same member, so
                // a space and its type get the same path, but through two separate returns that
                // must be kept in step by hand.
                case IfcObjectDefinitionEnum.IfcSpace:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSpace_PredefinedType); // 169

                // The heater group has its own path. Its place between the two space labels does
                // not change their result, because each label belongs to exactly one group.
                case IfcObjectDefinitionEnum.IfcSpaceHeater:
                case IfcObjectDefinitionEnum.IfcSpaceHeaterType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSpaceHeater_PredefinedType); // 168

                // Second return for the space path, matching the IfcSpace label above:
                // IfcSpaceType yields an id built from IfcSpace_PredefinedType, not from a member
                // named after the type.
                case IfcObjectDefinitionEnum.IfcSpaceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSpace_PredefinedType); // 169

                case IfcObjectDefinitionEnum.IfcSpatialZone:
                case IfcObjectDefinitionEnum.IfcSpatialZoneType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSpatialZone_PredefinedType); // 307

                case IfcObjectDefinitionEnum.IfcStackTerminal:
                case IfcObjectDefinitionEnum.IfcStackTerminalType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcStackTerminal_PredefinedType); // 170

                // Both IfcStair and IfcStairType return the member named
                // IfcStairType_PredefinedType, while the other pairs return the member named after
                // the entity. The flight group below is separate, so a stair flight does not
                // resolve to this path.
                case IfcObjectDefinitionEnum.IfcStair:
                case IfcObjectDefinitionEnum.IfcStairType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcStairType_PredefinedType); // 172

                case IfcObjectDefinitionEnum.IfcStairFlight:
                case IfcObjectDefinitionEnum.IfcStairFlightType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcStairFlight_PredefinedType); // 171

                case IfcObjectDefinitionEnum.IfcSwitchingDevice:
                case IfcObjectDefinitionEnum.IfcSwitchingDeviceType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSwitchingDevice_PredefinedType); // 175

                case IfcObjectDefinitionEnum.IfcSystemFurnitureElement:
                case IfcObjectDefinitionEnum.IfcSystemFurnitureElementType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcSystemFurnitureElement_PredefinedType); // 312

                case IfcObjectDefinitionEnum.IfcTank:
                case IfcObjectDefinitionEnum.IfcTankType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcTank_PredefinedType); // 176

                // Three tendon groups follow, each with its own path: tendons, anchors and
                // conduits. Tracing IfcTendonConduitType: it matches neither of the first two
                // groups and returns IfcTendonConduit_PredefinedType.
                case IfcObjectDefinitionEnum.IfcTendon:
                case IfcObjectDefinitionEnum.IfcTendonType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcTendon_PredefinedType); // 177

                case IfcObjectDefinitionEnum.IfcTendonAnchor:
                case IfcObjectDefinitionEnum.IfcTendonAnchorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcTendonAnchor_PredefinedType); // 314

                case IfcObjectDefinitionEnum.IfcTendonConduit:
                case IfcObjectDefinitionEnum.IfcTendonConduitType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcTendonConduit_PredefinedType); // 364

                case IfcObjectDefinitionEnum.IfcTrackElement:
                case IfcObjectDefinitionEnum.IfcTrackElementType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcTrackElement_PredefinedType); // 365

                case IfcObjectDefinitionEnum.IfcTransformer:
                case IfcObjectDefinitionEnum.IfcTransformerType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcTransformer_PredefinedType); // 178

                case IfcObjectDefinitionEnum.IfcTransportElement:
                case IfcObjectDefinitionEnum.IfcTransportElementType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcTransportElement_PredefinedType); // 179

                case IfcObjectDefinitionEnum.IfcTubeBundle:
                case IfcObjectDefinitionEnum.IfcTubeBundleType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcTubeBundle_PredefinedType); // 180

                case IfcObjectDefinitionEnum.IfcUnitaryControlElement:
                case IfcObjectDefinitionEnum.IfcUnitaryControlElementType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType); // 315

                case IfcObjectDefinitionEnum.IfcUnitaryEquipment:
                case IfcObjectDefinitionEnum.IfcUnitaryEquipmentType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryEquipment_PredefinedType); // 181

                case IfcObjectDefinitionEnum.IfcValve:
                case IfcObjectDefinitionEnum.IfcValveType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcValve_PredefinedType); // 182

                case IfcObjectDefinitionEnum.IfcVehicle:
                case IfcObjectDefinitionEnum.IfcVehicleType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcVehicle_PredefinedType); // 366

                // IfcVibrationDamper and IfcVibrationIsolator map to different members, so a
                // damper type and an isolator type do not share an id.
                case IfcObjectDefinitionEnum.IfcVibrationDamper:
                case IfcObjectDefinitionEnum.IfcVibrationDamperType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcVibrationDamper_PredefinedType); // 367

                case IfcObjectDefinitionEnum.IfcVibrationIsolator:
                case IfcObjectDefinitionEnum.IfcVibrationIsolatorType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcVibrationIsolator_PredefinedType); // 183

                // IfcVirtualElement is the last single-label kind. Only the element value itself
                // is listed, so the id for IfcVirtualElement_PredefinedType comes from this return
                // alone.
                case IfcObjectDefinitionEnum.IfcVirtualElement:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcVirtualElement_PredefinedType); // 368

                case IfcObjectDefinitionEnum.IfcWall:
                case IfcObjectDefinitionEnum.IfcWallType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcWall_PredefinedType); // 184

                case IfcObjectDefinitionEnum.IfcWasteTerminal:
                case IfcObjectDefinitionEnum.IfcWasteTerminalType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcWasteTerminal_PredefinedType); // 185

                // Last explicit group: IfcWindow and IfcWindowType both yield
                // IfcWindow_PredefinedType. New groups go among the others by name, above the
                // default branch.
                case IfcObjectDefinitionEnum.IfcWindow:
                case IfcObjectDefinitionEnum.IfcWindowType:
                    return new FullPropertyPathId(EntityPropertyPathEnum.IfcWindow_PredefinedType); // 317

                // Any value with no label lands here, including numeric values cast to the enum
                // that name no member. No exception is thrown for an unknown kind, so the result
                // must be compared with FullPropertyPathId.Null before it is treated as a real
                // path.
                default:
                    // FullPropertyPathId.Null is returned as is, not built from a path member. A
                    // missing mapping therefore shows up as that one value, not as a thrown
                    // exception or a made-up path.
                    return FullPropertyPathId.Null;
            }
        }
    }
}
