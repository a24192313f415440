/*
 * Builds fixed descriptions of three IFC object definitions (distribution circuit, zone and
 * product), each held as one ObjectDefInfo. Each description is made from a set of ObjectIds,
 * version tags and, for two of them, a list of PropertyGroups. Each nested class fills static
 * readonly fields that feed one another in declaration order: path lists go into groups, and
 * groups plus the id set go into the public Info field. The circuit and zone descriptions pair
 * entity attribute paths and PsetInfo property-set paths with ObjectDefConstraints values. The
 * product description passes no groups at all. There are no methods here; all work happens in the
 * type initializers.
 */
using System.Collections.Generic;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
        /// <summary>
        /// This nested class has default private accessibility, so only ObjectInfo code, including
        /// its other partial files, can reach Info even though Info is public. The type initializer
        /// runs the static field initializers in textual order. _entityPaths must therefore stay
        /// above _groups, and _groups and _descendants above Info. A field read before its own
        /// initializer has run is still null. If Info were moved to the top, ObjectDefInfo would
        /// receive null for both the id set and the groups, with no compile-time warning.
        /// </summary>
        static class IfcDistributionCircuitInfo
        {
            /// <summary>
            /// These are the entity attribute paths offered for a circuit. They are wrapped in a
            /// ReadOnlyCollection over an inline array that nothing else references, so the list
            /// cannot be changed after construction. Unlike the zone list, it adds
            /// ComponentOfTotalObjectReference as a fifth path after the same four shared paths.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] {
                new(EntityPropertyPathEnum.Name),
                new(EntityPropertyPathEnum.ObjectType),
                new(EntityPropertyPathEnum.Tag),
                new(EntityPropertyPathEnum.Description),
                new(EntityPropertyPathEnum.ComponentOfTotalObjectReference)
            });

            /// <summary>
            /// Each group pairs a list of property paths with an ObjectDefConstraints value. The
            /// entity-attribute group comes first and is the only one with a null constraint. The
            /// property-set groups follow in alphabetical order of set name, which makes the right
            /// place for a new set easy to find. One constraint field is reused across many groups.
            /// For example, X6e8050bf serves Condition, InstallationOccurrence, all the maintenance
            /// sets, ProcessCapacity and RepairOccurrence. Warranty and the thermal-load sets share
            /// X3d587489, while Risk alone uses X596486ad.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<PropertyGroup> _groups = new(new PropertyGroup[]{
                new PropertyGroup(_entityPaths, null),
                new PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsDistributionSystemCommon, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsDistributionSystemTypeElectrical, ObjectDefConstraints.Xee25a193),
                new PropertyGroup(PsetInfo.PathsDistributionSystemTypeOverheadContactlineSystem, ObjectDefConstraints.X8dcb015f),
                new PropertyGroup(PsetInfo.PathsDistributionSystemTypeVentilation, ObjectDefConstraints.Xc6f19e95),
                new PropertyGroup(PsetInfo.PathsDrainageCulvert, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsDuctDesignCriteria, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsElectricalCircuit, ObjectDefConstraints.X9b51a485),
                new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new PropertyGroup(PsetInfo.PathsServiceLifeFactors, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsTractionPowerSystem, ObjectDefConstraints.X8af81c0a),
                new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489)
            });

            /// <summary>
            /// Only the circuit entity's own id is listed, so this description covers that one
            /// object definition and no subtypes. The ObjectId is built from the enum member alone.
            /// The trailing number is an existing note and takes no part in the value.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionCircuit), // 270
            };

            /// <summary>
            /// Combines the id set, a version tag naming only Ifc4 and Ifc4x3, default for the
            /// third argument, and the group list. Ifc2x3 is absent here, unlike the zone and
            /// product descriptions, so this is the one description in the file tagged with two
            /// versions rather than three. The fields passed in are the very instances held by this
            /// class; no copy is made on this line.
            /// </summary>
            public static readonly ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3), default, _groups);
        }

        /// <summary>
        /// Follows the circuit description's layout. The same declaration-order rule applies: the
        /// path list before the groups, and the groups and id set before Info. Otherwise null is
        /// passed into ObjectDefInfo.
        /// </summary>
        static class IfcZoneInfo
        {
            /// <summary>
            /// These are the zone's entity attribute paths: Name, ObjectType, Tag and Description,
            /// the same first four as the circuit list. ComponentOfTotalObjectReference is not
            /// included, so a zone exposes one entity path fewer than a circuit.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(new FullPropertyPathId[] {
                new(EntityPropertyPathEnum.Name),
                new(EntityPropertyPathEnum.ObjectType),
                new(EntityPropertyPathEnum.Tag),
                new(EntityPropertyPathEnum.Description)
            });

            /// <summary>
            /// Again led by the null-constraint entity group, then sorted by set name. Most sets
            /// shared with the circuit list keep the same constraint field.
            /// AirSideSystemInformation differs: it is paired with X4eebe940 here but X3d587489 in
            /// the circuit class. A line copied between the two classes must therefore take on the
            /// target class's constraint. The Space sets and ZoneCommon appear only here. The
            /// DistributionSystem, ElectricalCircuit and TractionPowerSystem sets appear only in
            /// the circuit list.
            /// </summary>
            static readonly System.Collections.ObjectModel.ReadOnlyCollection<PropertyGroup> _groups = new(new PropertyGroup[]{
                new PropertyGroup(_entityPaths, null),
                new PropertyGroup(PsetInfo.PathsAirSideSystemInformation, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsDrainageCulvert, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsDuctDesignCriteria, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsProcessCapacity, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
                new PropertyGroup(PsetInfo.PathsServiceLifeFactors, ObjectDefConstraints.Xb49a920b),
                new PropertyGroup(PsetInfo.PathsSpaceFireSafetyRequirements, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsSpaceHVACDesign, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsSpaceLightingDesign, ObjectDefConstraints.X6e8050bf),
                new PropertyGroup(PsetInfo.PathsSpaceLightingRequirements, ObjectDefConstraints.X9e5658a1),
                new PropertyGroup(PsetInfo.PathsSpaceOccupancyRequirements, ObjectDefConstraints.X4eebe940),
                new PropertyGroup(PsetInfo.PathsSpaceThermalRequirements, ObjectDefConstraints.X9e5658a1),
                new PropertyGroup(PsetInfo.PathsThermalLoadAggregate, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsThermalLoadDesignCriteria, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X3d587489),
                new PropertyGroup(PsetInfo.PathsZoneCommon, ObjectDefConstraints.X4eebe940)
            });

            /// <summary>
            /// As with the circuit, only the zone entity's own id is listed. The set therefore
            /// names one object definition, and the trailing number does not feed into the
            /// ObjectId.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcZone), // 232
            };

            /// <summary>
            /// Tagged for Ifc2x3, Ifc4 and Ifc4x3, with default as the third argument like the
            /// circuit. The zone group list is the fourth argument.
            /// </summary>
            public static readonly ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), default, _groups);
        }

        /// <summary>
        /// Unlike the other two classes, this one declares no path or group fields. Only
        /// _descendants has to stay above Info in the file, for the same static
        /// initialization-order reason.
        /// </summary>
        static class IfcProductInfo
        {
            /// <summary>
            /// The set starts with IfcProduct itself, followed by many further enum members in no
            /// sorted order. The collection initializer calls HashSet.Add once per entry. Add
            /// ignores an element equal to one already present without raising an error, so an
            /// entry that compares equal to an earlier one leaves the set smaller without notice.
            /// To check whether a definition is covered, search by enum member name. The trailing
            /// numbers are notes only and are not part of any ObjectId.
            /// </summary>
            static readonly HashSet<ObjectId> _descendants = new()
            {
                new ObjectId(IfcObjectDefinitionEnum.IfcProduct), // 147
                new ObjectId(IfcObjectDefinitionEnum.IfcElement), // 75
                new ObjectId(IfcObjectDefinitionEnum.IfcBuilding), // 14
                new ObjectId(IfcObjectDefinitionEnum.IfcBuildingStorey), // 10
                new ObjectId(IfcObjectDefinitionEnum.IfcCivilElement), // 371
                new ObjectId(IfcObjectDefinitionEnum.IfcSite), // 17
                new ObjectId(IfcObjectDefinitionEnum.IfcBurnerType), // 251
                new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementProxyType), // 27
                new ObjectId(IfcObjectDefinitionEnum.IfcCivilElementType), // 380
                new ObjectId(IfcObjectDefinitionEnum.IfcCondenserType), // 43
                new ObjectId(IfcObjectDefinitionEnum.IfcCooledBeamType), // 46
                new ObjectId(IfcObjectDefinitionEnum.IfcCoolingTowerType), // 382
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionElementType), // 376
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionControlElementType), // 139
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricApplianceType), // 60
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricDistributionBoardType), // 387
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowStorageDeviceType), // 388
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricHeaterType), // 423
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricMotorType), // 110
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricTimeControlType), // 401
                new ObjectId(IfcObjectDefinitionEnum.IfcEnergyConversionDeviceType), // 127
                new ObjectId(IfcObjectDefinitionEnum.IfcEngineType), // 411
                new ObjectId(IfcObjectDefinitionEnum.IfcEvaporativeCoolerType), // 413
                new ObjectId(IfcObjectDefinitionEnum.IfcEvaporatorType), // 415
                new ObjectId(IfcObjectDefinitionEnum.IfcFilterType), // 142
                new ObjectId(IfcObjectDefinitionEnum.IfcFireSuppressionTerminalType), // 418
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowTerminalType), // 155
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowTreatmentDeviceType), // 157
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowInstrumentType), // 158
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowMovingDeviceType), // 164
                new ObjectId(IfcObjectDefinitionEnum.IfcMechanicalFastenerType), // 329
                new ObjectId(IfcObjectDefinitionEnum.IfcMedicalDeviceType), // 171
                new ObjectId(IfcObjectDefinitionEnum.IfcProcessExtensionType), // 180
                new ObjectId(IfcObjectDefinitionEnum.IfcProjectionElementType), // 181
                new ObjectId(IfcObjectDefinitionEnum.IfcSensorType), // 432
                new ObjectId(IfcObjectDefinitionEnum.IfcTransportElementType), // 224
                new ObjectId(IfcObjectDefinitionEnum.IfcTubeBundleType), // 227
                new ObjectId(IfcObjectDefinitionEnum.IfcVehicleType), // 253
                new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminalType), // 55
                new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminalBoxType), // 53
                new ObjectId(IfcObjectDefinitionEnum.IfcBoilerType), // 233
                new ObjectId(IfcObjectDefinitionEnum.IfcBoxedObjectType), // 237
                new ObjectId(IfcObjectDefinitionEnum.IfcChillerType), // 265
                new ObjectId(IfcObjectDefinitionEnum.IfcCoilType), // 295
                new ObjectId(IfcObjectDefinitionEnum.IfcColumnType), // 319
                new ObjectId(IfcObjectDefinitionEnum.IfcCompressorType), // 328
                new ObjectId(IfcObjectDefinitionEnum.IfcConstructionMaterialResourceType), // 357
                new ObjectId(IfcObjectDefinitionEnum.IfcBeam), // 57
                new ObjectId(IfcObjectDefinitionEnum.IfcBearing), // 51
                new ObjectId(IfcObjectDefinitionEnum.IfcDamperType), // 80
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionChamberElementType), // 236
                new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementProxy), // 240
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionFlowElementType), // 243
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionPortType), // 250
                new ObjectId(IfcObjectDefinitionEnum.IfcDoorType), // 255
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctFittingType), // 259
                new ObjectId(IfcObjectDefinitionEnum.IfcChimney), // 266
                new ObjectId(IfcObjectDefinitionEnum.IfcColumn), // 267
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDeviceType), // 280
                new ObjectId(IfcObjectDefinitionEnum.IfcElectricGeneratorType), // 281
                new ObjectId(IfcObjectDefinitionEnum.IfcCurtainWall), // 284
                new ObjectId(IfcObjectDefinitionEnum.IfcDoor), // 286
                new ObjectId(IfcObjectDefinitionEnum.IfcElementAssemblyType), // 287
                new ObjectId(IfcObjectDefinitionEnum.IfcFooting), // 301
                new ObjectId(IfcObjectDefinitionEnum.IfcMember), // 302
                new ObjectId(IfcObjectDefinitionEnum.IfcPile), // 311
                new ObjectId(IfcObjectDefinitionEnum.IfcPlate), // 331
                new ObjectId(IfcObjectDefinitionEnum.IfcFastenerType), // 353
                new ObjectId(IfcObjectDefinitionEnum.IfcRailing), // 354
                new ObjectId(IfcObjectDefinitionEnum.IfcRamp), // 359
                new ObjectId(IfcObjectDefinitionEnum.IfcPipeFittingType), // 94
                new ObjectId(IfcObjectDefinitionEnum.IfcRampFlight), // 235
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowMeterType), // 269
                new ObjectId(IfcObjectDefinitionEnum.IfcRailingType), // 384
                new ObjectId(IfcObjectDefinitionEnum.IfcElementComponentType), // 282
                new ObjectId(IfcObjectDefinitionEnum.IfcRoof), // 296
                new ObjectId(IfcObjectDefinitionEnum.IfcShadingDevice), // 318
                new ObjectId(IfcObjectDefinitionEnum.IfcStair), // 347
                new ObjectId(IfcObjectDefinitionEnum.IfcMotorConnectionType), // 360
                new ObjectId(IfcObjectDefinitionEnum.IfcPipeSegmentType), // 96
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionCircuitType), // 245
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionBoardType), // 247
                new ObjectId(IfcObjectDefinitionEnum.IfcFanType), // 273
                new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDeviceTypeType), // 305
                new ObjectId(IfcObjectDefinitionEnum.IfcPumpType), // 314
                new ObjectId(IfcObjectDefinitionEnum.IfcStairType), // 100
                new ObjectId(IfcObjectDefinitionEnum.IfcStairFlight), // 258
                new ObjectId(IfcObjectDefinitionEnum.IfcWindow), // 292
                new ObjectId(IfcObjectDefinitionEnum.IfcKerb), // 321
                new ObjectId(IfcObjectDefinitionEnum.IfcWindowType), // 102
                new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierFittingType), // 246
                new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierSegmentType), // 249
                new ObjectId(IfcObjectDefinitionEnum.IfcFurnitureType), // 378
                new ObjectId(IfcObjectDefinitionEnum.IfcInterceptorType), // 274
                new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDeviceType), // 315
                new ObjectId(IfcObjectDefinitionEnum.IfcRoofType), // 104
                new ObjectId(IfcObjectDefinitionEnum.IfcLightFixtureType), // 279
                new ObjectId(IfcObjectDefinitionEnum.IfcPavement), // 349
                new ObjectId(IfcObjectDefinitionEnum.IfcSpaceType), // 106
                new ObjectId(IfcObjectDefinitionEnum.IfcBeamType), // 234
                new ObjectId(IfcObjectDefinitionEnum.IfcRail), // 238
                new ObjectId(IfcObjectDefinitionEnum.IfcSpace), // 256
                new ObjectId(IfcObjectDefinitionEnum.IfcSpatialZone), // 276
                new ObjectId(IfcObjectDefinitionEnum.IfcGrid), // 294
                new ObjectId(IfcObjectDefinitionEnum.IfcAlignment), // 307
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowControllerType), // 308
                new ObjectId(IfcObjectDefinitionEnum.IfcPort), // 405
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionPort), // 309
                new ObjectId(IfcObjectDefinitionEnum.IfcTankType), // 409
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctSegment), // 312
                new ObjectId(IfcObjectDefinitionEnum.IfcVibrationIsolatorType), // 327
                new ObjectId(IfcObjectDefinitionEnum.IfcValveType), // 427
                new ObjectId(IfcObjectDefinitionEnum.IfcFacilityPartType), // 333
                new ObjectId(IfcObjectDefinitionEnum.IfcFlowSegmentType), // 338
                new ObjectId(IfcObjectDefinitionEnum.IfcMemberType), // 363
                new ObjectId(IfcObjectDefinitionEnum.IfcCurtainWallType), // 108
                new ObjectId(IfcObjectDefinitionEnum.IfcRoad), // 275
                new ObjectId(IfcObjectDefinitionEnum.IfcRailway), // 389
                new ObjectId(IfcObjectDefinitionEnum.IfcFacility), // 293
                new ObjectId(IfcObjectDefinitionEnum.IfcGeographicElement), // 303
                new ObjectId(IfcObjectDefinitionEnum.IfcCourse), // 76
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingElement), // 77
                new ObjectId(IfcObjectDefinitionEnum.IfcCovering), // 16
                new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksFill), // 49
                new ObjectId(IfcObjectDefinitionEnum.IfcMarineFacilityPart), // 87
                new ObjectId(IfcObjectDefinitionEnum.IfcTendon), // 399
                new ObjectId(IfcObjectDefinitionEnum.IfcElementComponent), // 125
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionChamberElement), // 161
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionFlowElement), // 160
                new ObjectId(IfcObjectDefinitionEnum.IfcDuctFitting), // 162
                new ObjectId(IfcObjectDefinitionEnum.IfcStructuralActivity), // 211
                new ObjectId(IfcObjectDefinitionEnum.IfcStructuralItem), // 212
                new ObjectId(IfcObjectDefinitionEnum.IfcWall), // 430
                new ObjectId(IfcObjectDefinitionEnum.IfcSlab), // 426
                new ObjectId(IfcObjectDefinitionEnum.IfcTrackElement), // 438
                new ObjectId(IfcObjectDefinitionEnum.IfcOpeningElement), // 361
                new ObjectId(IfcObjectDefinitionEnum.IfcBridge), // 89
                new ObjectId(IfcObjectDefinitionEnum.IfcSystemFurnitureElement), // 91
                new ObjectId(IfcObjectDefinitionEnum.IfcFurnishingElement), // 134
                new ObjectId(IfcObjectDefinitionEnum.IfcFrozenTreatment), // 111
                new ObjectId(IfcObjectDefinitionEnum.IfcNonConvergedActionDeviation), // 298
                new ObjectId(IfcObjectDefinitionEnum.IfcOccurrence), // 348
                new ObjectId(IfcObjectDefinitionEnum.IfcNonConvergedActionViolation), // 299
                new ObjectId(IfcObjectDefinitionEnum.IfcPerformedAction), // 397
                new ObjectId(IfcObjectDefinitionEnum.IfcPerformedThing), // 396
                new ObjectId(IfcObjectDefinitionEnum.IfcProcessActivity), // 373
                new ObjectId(IfcObjectDefinitionEnum.IfcProcessState), // 394
                new ObjectId(IfcObjectDefinitionEnum.IfcProjectedEvent), // 395
                new ObjectId(IfcObjectDefinitionEnum.IfcRealizedAction), // 398
                new ObjectId(IfcObjectDefinitionEnum.IfcService), // 434
                new ObjectId(IfcObjectDefinitionEnum.IfcStructuralAction), // 215
                new ObjectId(IfcObjectDefinitionEnum.IfcTask), // 436
                new ObjectId(IfcObjectDefinitionEnum.IfcCivilOccurrence), // 223
                new ObjectId(IfcObjectDefinitionEnum.IfcAsset), // 144
                new ObjectId(IfcObjectDefinitionEnum.IfcConstructionMaterialResource), // 59
                new ObjectId(IfcObjectDefinitionEnum.IfcFailureConnectionCondition), // 334
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionDamagePropertiesCondition), // 291
                new ObjectId(IfcObjectDefinitionEnum.IfcActorRoleDamagePropertiesCondition), // 290
                new ObjectId(IfcObjectDefinitionEnum.IfcDescriptionOfCondition), // 177
                new ObjectId(IfcObjectDefinitionEnum.IfcAnnotation), // 20
                new ObjectId(IfcObjectDefinitionEnum.IfcGroup), // 391
                new ObjectId(IfcObjectDefinitionEnum.IfcActor), // 374
                new ObjectId(IfcObjectDefinitionEnum.IfcControl), // 13
                new ObjectId(IfcObjectDefinitionEnum.IfcVirtualElement), // 407
                new ObjectId(IfcObjectDefinitionEnum.IfcTransportElementPropertiesCondition), // 420
                new ObjectId(IfcObjectDefinitionEnum.IfcVehicleDamagePropertiesCondition), // 424
                new ObjectId(IfcObjectDefinitionEnum.IfcProcedure), // 392
                new ObjectId(IfcObjectDefinitionEnum.IfcProperty), // 375
                new ObjectId(IfcObjectDefinitionEnum.IfcResource), // 393
                new ObjectId(IfcObjectDefinitionEnum.IfcCalendarDate), // 408
                new ObjectId(IfcObjectDefinitionEnum.IfcSecurityProviderIssuanceEvidence), // 421
                new ObjectId(IfcObjectDefinitionEnum.IfcTrafficRoute), // 425
                new ObjectId(IfcObjectDefinitionEnum.IfcDamagePropertiesCondition), // 170
                new ObjectId(IfcObjectDefinitionEnum.IfcDistributionLoadPropertiesCondition), // 173
                new ObjectId(IfcObjectDefinitionEnum.IfcPropertyDependenceRelationship), // 336
                new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementPart), // 16
                new ObjectId(IfcObjectDefinitionEnum.IfcMechanicalFastener), // 125
                new ObjectId(IfcObjectDefinitionEnum.IfcProjectionElement), // 687
                new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingBar) // 160
            };

            /// <summary>
            /// Passes the same three-version tag twice; the circuit and zone descriptions pass
            /// default in the second tag position. It also passes null where they pass their group
            /// lists, so this file supplies no PropertyGroups for the product description. Only the
            /// id set and the two tags reach ObjectDefInfo here.
            /// </summary>
            public static readonly ObjectDefInfo Info = new(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), null);
        }
    }
}
