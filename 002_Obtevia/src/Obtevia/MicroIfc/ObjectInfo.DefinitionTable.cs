/*
 * Maps integer object-definition codes to DeclarationTable.ObjectDefInfo descriptors using one
 * array in which each element's position is its code, so a code resolves in a single indexed read
 * with no search or hashing. Codes that have no descriptor keep a null slot rather than being left
 * out, which holds every later entry at its own index. Each non-null slot takes the value of a
 * descriptor class's Info member, read once when ObjectInfo's static fields are initialized.
 */
namespace Obtevia.MicroIfc;

using System.Linq.Expressions;

public static partial class ObjectInfo
{
    /// <summary>
    /// Element order is the contract: the comment above each entry names the code it must sit at,
    /// so adding, removing or reordering any line, null or not, moves every later entry to a wrong
    /// code with no compile error. For example, deleting the one null between codes 60 and 62 would
    /// put the duct fitting type descriptor at 61 and shift all later entries down by one. A
    /// negative code, or one past the last element, throws IndexOutOfRangeException, and a null
    /// result means that code has no descriptor. readonly fixes only the array reference, not its
    /// elements.
    /// </summary>
    private static readonly DeclarationTable.ObjectDefInfo?[] _objectDefInfo = new DeclarationTable.ObjectDefInfo?[]
    {
        null,
        null,
        null,
        // IfcActuatorType = 3
        IfcActuatorTypeInfo.Info,
        // IfcAirTerminalBoxType = 4
        IfcAirTerminalBoxTypeInfo.Info,
        // IfcAirTerminalType = 5
        IfcAirTerminalTypeInfo.Info,
        // IfcAirToAirHeatRecoveryType = 6
        IfcAirToAirHeatRecoveryTypeInfo.Info,
        // IfcAlarmType = 7
        IfcAlarmTypeInfo.Info,
        null,
        null,
        // IfcBeam = 10
        IfcBeamInfo.Info,
        // IfcBeamType = 11
        IfcBeamTypeInfo.Info,
        // IfcBoilerType = 12
        IfcBoilerTypeInfo.Info,
        // IfcBuilding = 13
        IfcBuildingInfo.Info,
        // IfcBuiltElement = 14
        IfcBuiltElementInfo.Info,
        null,
        // IfcBuildingElementPart = 16
        IfcBuildingElementPartInfo.Info,
        // IfcBuildingElementProxy = 17
        IfcBuildingElementProxyInfo.Info,
        // IfcBuildingElementProxyType = 18
        IfcBuildingElementProxyTypeInfo.Info,
        // IfcBuiltElementType = 19
        IfcBuiltElementTypeInfo.Info,
        // IfcBuildingStorey = 20
        IfcBuildingStoreyInfo.Info,
        // IfcCableCarrierFittingType = 21
        IfcCableCarrierFittingTypeInfo.Info,
        // IfcCableCarrierSegmentType = 22
        IfcCableCarrierSegmentTypeInfo.Info,
        // IfcCableSegmentType = 23
        IfcCableSegmentTypeInfo.Info,
        null,
        // IfcChillerType = 25
        IfcChillerTypeInfo.Info,
        // IfcCoilType = 26
        IfcCoilTypeInfo.Info,
        // IfcColumn = 27
        IfcColumnInfo.Info,
        // IfcColumnType = 28
        IfcColumnTypeInfo.Info,
        // IfcCompressorType = 29
        IfcCompressorTypeInfo.Info,
        // IfcCondenserType = 30
        IfcCondenserTypeInfo.Info,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        // IfcControllerType = 38
        IfcControllerTypeInfo.Info,
        // IfcCooledBeamType = 39
        IfcCooledBeamTypeInfo.Info,
        // IfcCoolingTowerType = 40
        IfcCoolingTowerTypeInfo.Info,
        null,
        null,
        // IfcCovering = 43
        IfcCoveringInfo.Info,
        // IfcCoveringType = 44
        IfcCoveringTypeInfo.Info,
        null,
        // IfcCurtainWall = 46
        IfcCurtainWallInfo.Info,
        // IfcCurtainWallType = 47
        IfcCurtainWallTypeInfo.Info,
        // IfcDamperType = 48
        IfcDamperTypeInfo.Info,
        // IfcDiscreteAccessory = 49
        IfcDiscreteAccessoryInfo.Info,
        // IfcDiscreteAccessoryType = 50
        IfcDiscreteAccessoryTypeInfo.Info,
        // IfcDistributionChamberElement = 51
        IfcDistributionChamberElementInfo.Info,
        // IfcDistributionChamberElementType = 52
        IfcDistributionChamberElementTypeInfo.Info,
        // IfcDistributionControlElement = 53
        IfcDistributionControlElementInfo.Info,
        // IfcDistributionControlElementType = 54
        IfcDistributionControlElementTypeInfo.Info,
        // IfcDistributionElement = 55
        IfcDistributionElementInfo.Info,
        // IfcDistributionElementType = 56
        IfcDistributionElementTypeInfo.Info,
        // IfcDistributionFlowElement = 57
        IfcDistributionFlowElementInfo.Info,
        // IfcDistributionFlowElementType = 58
        IfcDistributionFlowElementTypeInfo.Info,
        // IfcDistributionPort = 59
        IfcDistributionPortInfo.Info,
        // IfcDoor = 60
        IfcDoorInfo.Info,
        null,
        // IfcDuctFittingType = 62
        IfcDuctFittingTypeInfo.Info,
        // IfcDuctSegmentType = 63
        IfcDuctSegmentTypeInfo.Info,
        // IfcDuctSilencerType = 64
        IfcDuctSilencerTypeInfo.Info,
        null,
        null,
        null,
        // IfcElectricApplianceType = 68
        IfcElectricApplianceTypeInfo.Info,
        null,
        // IfcElectricFlowStorageDeviceType = 70
        IfcElectricFlowStorageDeviceTypeInfo.Info,
        // IfcElectricGeneratorType = 71
        IfcElectricGeneratorTypeInfo.Info,
        null,
        // IfcElectricMotorType = 73
        IfcElectricMotorTypeInfo.Info,
        // IfcElectricTimeControlType = 74
        IfcElectricTimeControlTypeInfo.Info,
        // IfcElement = 75
        IfcElementInfo.Info,
        // IfcElementAssembly = 76
        IfcElementAssemblyInfo.Info,
        // IfcElementComponent = 77
        IfcElementComponentInfo.Info,
        // IfcElementComponentType = 78
        IfcElementComponentTypeInfo.Info,
        // IfcElementType = 79
        IfcElementTypeInfo.Info,
        // IfcEnergyConversionDevice = 80
        IfcEnergyConversionDeviceInfo.Info,
        // IfcEnergyConversionDeviceType = 81
        IfcEnergyConversionDeviceTypeInfo.Info,
        null,
        null,
        // IfcEvaporativeCoolerType = 84
        IfcEvaporativeCoolerTypeInfo.Info,
        // IfcEvaporatorType = 85
        IfcEvaporatorTypeInfo.Info,
        // IfcFanType = 86
        IfcFanTypeInfo.Info,
        // IfcFastener = 87
        IfcFastenerInfo.Info,
        // IfcFastenerType = 88
        IfcFastenerTypeInfo.Info,
        // IfcFeatureElement = 89
        IfcFeatureElementInfo.Info,
        null,
        // IfcFeatureElementSubtraction = 91
        IfcFeatureElementSubtractionInfo.Info,
        // IfcFilterType = 92
        IfcFilterTypeInfo.Info,
        // IfcFireSuppressionTerminalType = 93
        IfcFireSuppressionTerminalTypeInfo.Info,
        // IfcFlowController = 94
        IfcFlowControllerInfo.Info,
        // IfcFlowControllerType = 95
        IfcFlowControllerTypeInfo.Info,
        // IfcFlowFitting = 96
        IfcFlowFittingInfo.Info,
        // IfcFlowFittingType = 97
        IfcFlowFittingTypeInfo.Info,
        // IfcFlowInstrumentType = 98
        IfcFlowInstrumentTypeInfo.Info,
        // IfcFlowMeterType = 99
        IfcFlowMeterTypeInfo.Info,
        // IfcFlowMovingDevice = 100
        IfcFlowMovingDeviceInfo.Info,
        // IfcFlowMovingDeviceType = 101
        IfcFlowMovingDeviceTypeInfo.Info,
        // IfcFlowSegment = 102
        IfcFlowSegmentInfo.Info,
        // IfcFlowSegmentType = 103
        IfcFlowSegmentTypeInfo.Info,
        // IfcFlowStorageDevice = 104
        IfcFlowStorageDeviceInfo.Info,
        // IfcFlowStorageDeviceType = 105
        IfcFlowStorageDeviceTypeInfo.Info,
        // IfcFlowTerminal = 106
        IfcFlowTerminalInfo.Info,
        // IfcFlowTerminalType = 107
        IfcFlowTerminalTypeInfo.Info,
        // IfcFlowTreatmentDevice = 108
        IfcFlowTreatmentDeviceInfo.Info,
        // IfcFlowTreatmentDeviceType = 109
        IfcFlowTreatmentDeviceTypeInfo.Info,
        // IfcFooting = 110
        IfcFootingInfo.Info,
        // IfcFurnishingElement = 111
        IfcFurnishingElementInfo.Info,
        // IfcFurnishingElementType = 112
        IfcFurnishingElementTypeInfo.Info,
        null,
        // IfcFurnitureType = 114
        IfcFurnitureTypeInfo.Info,
        null,
        null,
        // IfcGroup = 117
        IfcGroupInfo.Info,
        // IfcHeatExchangerType = 118
        IfcHeatExchangerTypeInfo.Info,
        // IfcHumidifierType = 119
        IfcHumidifierTypeInfo.Info,
        null,
        // IfcJunctionBoxType = 121
        IfcJunctionBoxTypeInfo.Info,
        null,
        // IfcLampType = 123
        IfcLampTypeInfo.Info,
        // IfcLightFixtureType = 124
        IfcLightFixtureTypeInfo.Info,
        // IfcMechanicalFastener = 125
        IfcMechanicalFastenerInfo.Info,
        // IfcMechanicalFastenerType = 126
        IfcMechanicalFastenerTypeInfo.Info,
        // IfcMember = 127
        IfcMemberInfo.Info,
        // IfcMemberType = 128
        IfcMemberTypeInfo.Info,
        // IfcMotorConnectionType = 129
        IfcMotorConnectionTypeInfo.Info,
        null,
        // IfcObject = 131
        IfcObjectInfo.Info,
        // IfcObjectDefinition = 132
        IfcObjectDefinitionInfo.Info,
        null,
        // IfcOpeningElement = 134
        IfcOpeningElementInfo.Info,
        null,
        // IfcOutletType = 136
        IfcOutletTypeInfo.Info,
        null,
        null,
        // IfcPile = 139
        IfcPileInfo.Info,
        // IfcPipeFittingType = 140
        IfcPipeFittingTypeInfo.Info,
        // IfcPipeSegmentType = 141
        IfcPipeSegmentTypeInfo.Info,
        // IfcPlate = 142
        IfcPlateInfo.Info,
        // IfcPlateType = 143
        IfcPlateTypeInfo.Info,
        // IfcPort = 144
        IfcPortInfo.Info,
        null,
        null,
        // IfcProduct = 147
        IfcProductInfo.Info,
        // IfcProject = 148
        IfcProjectInfo.Info,
        null,
        null,
        null,
        // IfcProtectiveDeviceType = 152
        IfcProtectiveDeviceTypeInfo.Info,
        null,
        // IfcPumpType = 154
        IfcPumpTypeInfo.Info,
        // IfcRailing = 155
        IfcRailingInfo.Info,
        // IfcRailingType = 156
        IfcRailingTypeInfo.Info,
        // IfcRamp = 157
        IfcRampInfo.Info,
        // IfcRampFlight = 158
        IfcRampFlightInfo.Info,
        // IfcRampFlightType = 159
        IfcRampFlightTypeInfo.Info,
        // IfcReinforcingBar = 160
        IfcReinforcingBarInfo.Info,
        // IfcReinforcingElement = 161
        IfcReinforcingElementInfo.Info,
        // IfcReinforcingMesh = 162
        IfcReinforcingMeshInfo.Info,
        null,
        // IfcRoof = 164
        IfcRoofInfo.Info,
        null,
        // IfcSanitaryTerminalType = 166
        IfcSanitaryTerminalTypeInfo.Info,
        null,
        // IfcSensorType = 168
        IfcSensorTypeInfo.Info,
        null,
        // IfcSite = 170
        IfcSiteInfo.Info,
        // IfcSlab = 171
        IfcSlabInfo.Info,
        // IfcSlabType = 172
        IfcSlabTypeInfo.Info,
        // IfcSpace = 173
        IfcSpaceInfo.Info,
        // IfcSpaceHeaterType = 174
        IfcSpaceHeaterTypeInfo.Info,
        null,
        // IfcSpaceType = 176
        IfcSpaceTypeInfo.Info,
        // IfcSpatialStructureElement = 177
        IfcSpatialStructureElementInfo.Info,
        // IfcSpatialStructureElementType = 178
        IfcSpatialStructureElementTypeInfo.Info,
        // IfcStackTerminalType = 179
        IfcStackTerminalTypeInfo.Info,
        // IfcStair = 180
        IfcStairInfo.Info,
        // IfcStairFlight = 181
        IfcStairFlightInfo.Info,
        // IfcStairFlightType = 182
        IfcStairFlightTypeInfo.Info,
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
        // IfcSwitchingDeviceType = 206
        IfcSwitchingDeviceTypeInfo.Info,
        // IfcSystem = 207
        IfcSystemInfo.Info,
        // IfcSystemFurnitureElementType = 208
        IfcSystemFurnitureElementTypeInfo.Info,
        // IfcTankType = 209
        IfcTankTypeInfo.Info,
        null,
        // IfcTendon = 211
        IfcTendonInfo.Info,
        // IfcTendonAnchor = 212
        IfcTendonAnchorInfo.Info,
        null,
        // IfcTransformerType = 214
        IfcTransformerTypeInfo.Info,
        // IfcTransportElement = 215
        IfcTransportElementInfo.Info,
        // IfcTransportElementType = 216
        IfcTransportElementTypeInfo.Info,
        // IfcTubeBundleType = 217
        IfcTubeBundleTypeInfo.Info,
        // IfcTypeObject = 218
        IfcTypeObjectInfo.Info,
        // IfcTypeProduct = 219
        IfcTypeProductInfo.Info,
        // IfcUnitaryEquipmentType = 220
        IfcUnitaryEquipmentTypeInfo.Info,
        // IfcValveType = 221
        IfcValveTypeInfo.Info,
        // IfcVibrationIsolatorType = 222
        IfcVibrationIsolatorTypeInfo.Info,
        // IfcVirtualElement = 223
        IfcVirtualElementInfo.Info,
        // IfcWall = 224
        IfcWallInfo.Info,
        // IfcWallType = 225
        IfcWallTypeInfo.Info,
        // IfcWasteTerminalType = 226
        IfcWasteTerminalTypeInfo.Info,
        // IfcWindow = 227
        IfcWindowInfo.Info,
        null,
        null,
        null,
        null,
        // IfcZone = 232
        IfcZoneInfo.Info,
        // IfcActuator = 233
        IfcActuatorInfo.Info,
        // IfcAirTerminal = 234
        IfcAirTerminalInfo.Info,
        // IfcAirTerminalBox = 235
        IfcAirTerminalBoxInfo.Info,
        // IfcAirToAirHeatRecovery = 236
        IfcAirToAirHeatRecoveryInfo.Info,
        // IfcAlarm = 237
        IfcAlarmInfo.Info,
        // IfcAudioVisualAppliance = 238
        IfcAudioVisualApplianceInfo.Info,
        // IfcAudioVisualApplianceType = 239
        IfcAudioVisualApplianceTypeInfo.Info,
        // IfcBoiler = 240
        IfcBoilerInfo.Info,
        // IfcBuildingElementPartType = 241
        IfcBuildingElementPartTypeInfo.Info,
        // IfcBuiltSystem = 242
        IfcBuiltSystemInfo.Info,
        // IfcBurner = 243
        IfcBurnerInfo.Info,
        // IfcBurnerType = 244
        IfcBurnerTypeInfo.Info,
        // IfcCableCarrierFitting = 245
        IfcCableCarrierFittingInfo.Info,
        // IfcCableCarrierSegment = 246
        IfcCableCarrierSegmentInfo.Info,
        // IfcCableFitting = 247
        IfcCableFittingInfo.Info,
        // IfcCableFittingType = 248
        IfcCableFittingTypeInfo.Info,
        // IfcCableSegment = 249
        IfcCableSegmentInfo.Info,
        // IfcChiller = 250
        IfcChillerInfo.Info,
        // IfcChimney = 251
        IfcChimneyInfo.Info,
        // IfcChimneyType = 252
        IfcChimneyTypeInfo.Info,
        // IfcCivilElement = 253
        IfcCivilElementInfo.Info,
        // IfcCivilElementType = 254
        IfcCivilElementTypeInfo.Info,
        // IfcCoil = 255
        IfcCoilInfo.Info,
        // IfcCommunicationsAppliance = 256
        IfcCommunicationsApplianceInfo.Info,
        // IfcCommunicationsApplianceType = 257
        IfcCommunicationsApplianceTypeInfo.Info,
        // IfcCompressor = 258
        IfcCompressorInfo.Info,
        // IfcCondenser = 259
        IfcCondenserInfo.Info,
        null,
        null,
        null,
        null,
        // IfcContext = 264
        IfcContextInfo.Info,
        // IfcController = 265
        IfcControllerInfo.Info,
        // IfcCooledBeam = 266
        IfcCooledBeamInfo.Info,
        // IfcCoolingTower = 267
        IfcCoolingTowerInfo.Info,
        null,
        // IfcDamper = 269
        IfcDamperInfo.Info,
        // IfcDistributionCircuit = 270
        IfcDistributionCircuitInfo.Info,
        // IfcDistributionSystem = 271
        IfcDistributionSystemInfo.Info,
        // IfcDoorType = 272
        IfcDoorTypeInfo.Info,
        // IfcDuctFitting = 273
        IfcDuctFittingInfo.Info,
        // IfcDuctSegment = 274
        IfcDuctSegmentInfo.Info,
        // IfcDuctSilencer = 275
        IfcDuctSilencerInfo.Info,
        // IfcElectricAppliance = 276
        IfcElectricApplianceInfo.Info,
        null,
        null,
        // IfcElectricFlowStorageDevice = 279
        IfcElectricFlowStorageDeviceInfo.Info,
        // IfcElectricGenerator = 280
        IfcElectricGeneratorInfo.Info,
        // IfcElectricMotor = 281
        IfcElectricMotorInfo.Info,
        // IfcElectricTimeControl = 282
        IfcElectricTimeControlInfo.Info,
        // IfcElementAssemblyType = 283
        IfcElementAssemblyTypeInfo.Info,
        // IfcEngine = 284
        IfcEngineInfo.Info,
        // IfcEngineType = 285
        IfcEngineTypeInfo.Info,
        // IfcEvaporativeCooler = 286
        IfcEvaporativeCoolerInfo.Info,
        // IfcEvaporator = 287
        IfcEvaporatorInfo.Info,
        null,
        null,
        // IfcExternalSpatialElement = 290
        IfcExternalSpatialElementInfo.Info,
        // IfcExternalSpatialStructureElement = 291
        IfcExternalSpatialStructureElementInfo.Info,
        // IfcFan = 292
        IfcFanInfo.Info,
        // IfcFilter = 293
        IfcFilterInfo.Info,
        // IfcFireSuppressionTerminal = 294
        IfcFireSuppressionTerminalInfo.Info,
        // IfcFlowInstrument = 295
        IfcFlowInstrumentInfo.Info,
        // IfcFlowMeter = 296
        IfcFlowMeterInfo.Info,
        // IfcFootingType = 297
        IfcFootingTypeInfo.Info,
        // IfcFurniture = 298
        IfcFurnitureInfo.Info,
        // IfcGeographicElement = 299
        IfcGeographicElementInfo.Info,
        // IfcGeographicElementType = 300
        IfcGeographicElementTypeInfo.Info,
        // IfcHeatExchanger = 301
        IfcHeatExchangerInfo.Info,
        // IfcHumidifier = 302
        IfcHumidifierInfo.Info,
        // IfcInterceptor = 303
        IfcInterceptorInfo.Info,
        // IfcInterceptorType = 304
        IfcInterceptorTypeInfo.Info,
        // IfcJunctionBox = 305
        IfcJunctionBoxInfo.Info,
        null,
        // IfcLamp = 307
        IfcLampInfo.Info,
        // IfcLightFixture = 308
        IfcLightFixtureInfo.Info,
        // IfcMedicalDevice = 309
        IfcMedicalDeviceInfo.Info,
        // IfcMedicalDeviceType = 310
        IfcMedicalDeviceTypeInfo.Info,
        // IfcMotorConnection = 311
        IfcMotorConnectionInfo.Info,
        // IfcOutlet = 312
        IfcOutletInfo.Info,
        // IfcPileType = 313
        IfcPileTypeInfo.Info,
        // IfcPipeFitting = 314
        IfcPipeFittingInfo.Info,
        // IfcPipeSegment = 315
        IfcPipeSegmentInfo.Info,
        null,
        // IfcProjectLibrary = 317
        IfcProjectLibraryInfo.Info,
        // IfcProtectiveDevice = 318
        IfcProtectiveDeviceInfo.Info,
        // IfcProtectiveDeviceTrippingUnit = 319
        IfcProtectiveDeviceTrippingUnitInfo.Info,
        // IfcProtectiveDeviceTrippingUnitType = 320
        IfcProtectiveDeviceTrippingUnitTypeInfo.Info,
        // IfcPump = 321
        IfcPumpInfo.Info,
        // IfcRampType = 322
        IfcRampTypeInfo.Info,
        // IfcReinforcingBarType = 323
        IfcReinforcingBarTypeInfo.Info,
        // IfcReinforcingElementType = 324
        IfcReinforcingElementTypeInfo.Info,
        // IfcReinforcingMeshType = 325
        IfcReinforcingMeshTypeInfo.Info,
        // IfcRoofType = 326
        IfcRoofTypeInfo.Info,
        // IfcSanitaryTerminal = 327
        IfcSanitaryTerminalInfo.Info,
        // IfcSensor = 328
        IfcSensorInfo.Info,
        // IfcShadingDevice = 329
        IfcShadingDeviceInfo.Info,
        // IfcShadingDeviceType = 330
        IfcShadingDeviceTypeInfo.Info,
        // IfcSolarDevice = 331
        IfcSolarDeviceInfo.Info,
        // IfcSolarDeviceType = 332
        IfcSolarDeviceTypeInfo.Info,
        // IfcSpaceHeater = 333
        IfcSpaceHeaterInfo.Info,
        // IfcSpatialElement = 334
        IfcSpatialElementInfo.Info,
        // IfcSpatialElementType = 335
        IfcSpatialElementTypeInfo.Info,
        // IfcSpatialZone = 336
        IfcSpatialZoneInfo.Info,
        // IfcSpatialZoneType = 337
        IfcSpatialZoneTypeInfo.Info,
        // IfcStackTerminal = 338
        IfcStackTerminalInfo.Info,
        // IfcStairType = 339
        IfcStairTypeInfo.Info,
        null,
        null,
        null,
        null,
        null,
        null,
        null,
        // IfcSwitchingDevice = 347
        IfcSwitchingDeviceInfo.Info,
        // IfcSystemFurnitureElement = 348
        IfcSystemFurnitureElementInfo.Info,
        // IfcTank = 349
        IfcTankInfo.Info,
        null,
        // IfcTendonAnchorType = 351
        IfcTendonAnchorTypeInfo.Info,
        // IfcTendonType = 352
        IfcTendonTypeInfo.Info,
        // IfcTransformer = 353
        IfcTransformerInfo.Info,
        // IfcTubeBundle = 354
        IfcTubeBundleInfo.Info,
        null,
        null,
        // IfcUnitaryControlElement = 357
        IfcUnitaryControlElementInfo.Info,
        // IfcUnitaryControlElementType = 358
        IfcUnitaryControlElementTypeInfo.Info,
        // IfcUnitaryEquipment = 359
        IfcUnitaryEquipmentInfo.Info,
        // IfcValve = 360
        IfcValveInfo.Info,
        // IfcVibrationIsolator = 361
        IfcVibrationIsolatorInfo.Info,
        null,
        // IfcWasteTerminal = 363
        IfcWasteTerminalInfo.Info,
        // IfcWindowType = 364
        IfcWindowTypeInfo.Info,
        null,
        null,
        null,
        null,
        null,
        null,
        // IfcBearing = 371
        IfcBearingInfo.Info,
        // IfcBearingType = 372
        IfcBearingTypeInfo.Info,
        // IfcBorehole = 373
        IfcBoreholeInfo.Info,
        // IfcBridge = 374
        IfcBridgeInfo.Info,
        // IfcBridgePart = 375
        IfcBridgePartInfo.Info,
        // IfcCaissonFoundation = 376
        IfcCaissonFoundationInfo.Info,
        // IfcCaissonFoundationType = 377
        IfcCaissonFoundationTypeInfo.Info,
        // IfcConveyorSegment = 378
        IfcConveyorSegmentInfo.Info,
        // IfcConveyorSegmentType = 379
        IfcConveyorSegmentTypeInfo.Info,
        // IfcCourse = 380
        IfcCourseInfo.Info,
        // IfcCourseType = 381
        IfcCourseTypeInfo.Info,
        // IfcDeepFoundation = 382
        IfcDeepFoundationInfo.Info,
        // IfcDeepFoundationType = 383
        IfcDeepFoundationTypeInfo.Info,
        // IfcDistributionBoard = 384
        IfcDistributionBoardInfo.Info,
        // IfcDistributionBoardType = 385
        IfcDistributionBoardTypeInfo.Info,
        null,
        // IfcEarthworksElement = 387
        IfcEarthworksElementInfo.Info,
        // IfcEarthworksFill = 388
        IfcEarthworksFillInfo.Info,
        // IfcElectricFlowTreatmentDevice = 389
        IfcElectricFlowTreatmentDeviceInfo.Info,
        // IfcElectricFlowTreatmentDeviceType = 390
        IfcElectricFlowTreatmentDeviceTypeInfo.Info,
        // IfcFacility = 391
        IfcFacilityInfo.Info,
        // IfcFacilityPart = 392
        IfcFacilityPartInfo.Info,
        // IfcFacilityPartCommon = 393
        IfcFacilityPartCommonInfo.Info,
        // IfcGeomodel = 394
        IfcGeomodelInfo.Info,
        // IfcGeoslice = 395
        IfcGeosliceInfo.Info,
        // IfcGeotechnicalAssembly = 396
        IfcGeotechnicalAssemblyInfo.Info,
        // IfcGeotechnicalElement = 397
        IfcGeotechnicalElementInfo.Info,
        // IfcGeotechnicalStratum = 398
        IfcGeotechnicalStratumInfo.Info,
        // IfcImpactProtectionDevice = 399
        IfcImpactProtectionDeviceInfo.Info,
        // IfcImpactProtectionDeviceType = 400
        IfcImpactProtectionDeviceTypeInfo.Info,
        // IfcKerb = 401
        IfcKerbInfo.Info,
        // IfcKerbType = 402
        IfcKerbTypeInfo.Info,
        null,
        null,
        // IfcLiquidTerminal = 405
        IfcLiquidTerminalInfo.Info,
        // IfcLiquidTerminalType = 406
        IfcLiquidTerminalTypeInfo.Info,
        // IfcMarineFacility = 407
        IfcMarineFacilityInfo.Info,
        // IfcMarinePart = 408
        IfcMarinePartInfo.Info,
        // IfcMobileTelecommunicationsAppliance = 409
        IfcMobileTelecommunicationsApplianceInfo.Info,
        // IfcMobileTelecommunicationsApplianceType = 410
        IfcMobileTelecommunicationsApplianceTypeInfo.Info,
        // IfcMooringDevice = 411
        IfcMooringDeviceInfo.Info,
        // IfcMooringDeviceType = 412
        IfcMooringDeviceTypeInfo.Info,
        // IfcNavigationElement = 413
        IfcNavigationElementInfo.Info,
        // IfcNavigationElementType = 414
        IfcNavigationElementTypeInfo.Info,
        // IfcPavement = 415
        IfcPavementInfo.Info,
        // IfcPavementType = 416
        IfcPavementTypeInfo.Info,
        null,
        // IfcRail = 418
        IfcRailInfo.Info,
        // IfcRailType = 419
        IfcRailTypeInfo.Info,
        // IfcRailway = 420
        IfcRailwayInfo.Info,
        // IfcRailwayPart = 421
        IfcRailwayPartInfo.Info,
        null,
        // IfcReinforcedSoil = 423
        IfcReinforcedSoilInfo.Info,
        // IfcRoad = 424
        IfcRoadInfo.Info,
        // IfcRoadPart = 425
        IfcRoadPartInfo.Info,
        // IfcSign = 426
        IfcSignInfo.Info,
        // IfcSignal = 427
        IfcSignalInfo.Info,
        // IfcSignalType = 428
        IfcSignalTypeInfo.Info,
        // IfcSignType = 429
        IfcSignTypeInfo.Info,
        // IfcTendonConduit = 430
        IfcTendonConduitInfo.Info,
        // IfcTendonConduitType = 431
        IfcTendonConduitTypeInfo.Info,
        // IfcTrackElement = 432
        IfcTrackElementInfo.Info,
        // IfcTrackElementType = 433
        IfcTrackElementTypeInfo.Info,
        // IfcTransportationDevice = 434
        IfcTransportationDeviceInfo.Info,
        // IfcTransportationDeviceType = 435
        IfcTransportationDeviceTypeInfo.Info,
        // IfcVehicle = 436
        IfcVehicleInfo.Info,
        // IfcVehicleType = 437
        IfcVehicleTypeInfo.Info,
        // IfcVibrationDamper = 438
        IfcVibrationDamperInfo.Info,
        // IfcVibrationDamperType = 439
        IfcVibrationDamperTypeInfo.Info,
    };
}
