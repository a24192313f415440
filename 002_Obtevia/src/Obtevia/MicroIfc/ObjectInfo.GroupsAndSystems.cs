/*
 * Builds the static declaration records for IfcObject and for the group branch under it: IfcGroup,
 * IfcSystem, IfcBuiltSystem and IfcDistributionSystem. Each gets a private nested class that ends
 * in a public readonly Info field of type DeclarationTable.ObjectDefInfo. Each Info is built from
 * three parts: a HashSet of ObjectId values naming the entity itself and the entities nested under
 * it, one or two IfcVersionTag values, and an optional read-only list of PropertyGroup entries.
 * Each group pairs a list of property path ids with a constraint from
 * ObjectInfo.ObjectDefConstraints, and most path lists come from PsetInfo. Within each nested
 * class the field initializers run once, in textual order, before Info is first read, so Info is
 * always declared last.
 */
#pragma warning disable 1591

using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc {

public static partial class ObjectInfo {
  /// <summary>
  /// Holds the record for IfcObject, which has the widest descendant set in this file. Unlike the
  /// other classes here, it supplies no property groups and passes the same version tag twice.
  /// </summary>
  private static class IfcObjectInfo {
    /// <summary>
    /// Lists IfcObject itself plus every entity id placed beneath it, covering groups, products,
    /// elements, ports and spatial elements. Its first six entries match the IfcGroupInfo set
    /// exactly, so the sets nest. Any id added to a narrower set below must also be added here, or
    /// a membership test against this set would miss an entity that the narrower set accepts. Order
    /// in the initializer carries no meaning for a HashSet lookup.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.IfcObject),
      new ObjectId(IfcObjectDefinitionEnum.IfcGroup),
      new ObjectId(IfcObjectDefinitionEnum.IfcSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcBuiltSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionCircuit),
      new ObjectId(IfcObjectDefinitionEnum.IfcZone),
      new ObjectId(IfcObjectDefinitionEnum.IfcProduct),
      new ObjectId(IfcObjectDefinitionEnum.IfcElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcBuiltElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcBeam),
      new ObjectId(IfcObjectDefinitionEnum.IfcBearing),
      new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementProxy),
      new ObjectId(IfcObjectDefinitionEnum.IfcChimney),
      new ObjectId(IfcObjectDefinitionEnum.IfcColumn),
      new ObjectId(IfcObjectDefinitionEnum.IfcCourse),
      new ObjectId(IfcObjectDefinitionEnum.IfcCovering),
      new ObjectId(IfcObjectDefinitionEnum.IfcCurtainWall),
      new ObjectId(IfcObjectDefinitionEnum.IfcDeepFoundation),
      new ObjectId(IfcObjectDefinitionEnum.IfcCaissonFoundation),
      new ObjectId(IfcObjectDefinitionEnum.IfcPile),
      new ObjectId(IfcObjectDefinitionEnum.IfcDoor),
      new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcEarthworksFill),
      new ObjectId(IfcObjectDefinitionEnum.IfcReinforcedSoil),
      new ObjectId(IfcObjectDefinitionEnum.IfcFooting),
      new ObjectId(IfcObjectDefinitionEnum.IfcKerb),
      new ObjectId(IfcObjectDefinitionEnum.IfcMember),
      new ObjectId(IfcObjectDefinitionEnum.IfcMooringDevice),
      new ObjectId(IfcObjectDefinitionEnum.IfcNavigationElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcPavement),
      new ObjectId(IfcObjectDefinitionEnum.IfcPlate),
      new ObjectId(IfcObjectDefinitionEnum.IfcRail),
      new ObjectId(IfcObjectDefinitionEnum.IfcRailing),
      new ObjectId(IfcObjectDefinitionEnum.IfcRamp),
      new ObjectId(IfcObjectDefinitionEnum.IfcRampFlight),
      new ObjectId(IfcObjectDefinitionEnum.IfcRoof),
      new ObjectId(IfcObjectDefinitionEnum.IfcShadingDevice),
      new ObjectId(IfcObjectDefinitionEnum.IfcSlab),
      new ObjectId(IfcObjectDefinitionEnum.IfcStair),
      new ObjectId(IfcObjectDefinitionEnum.IfcStairFlight),
      new ObjectId(IfcObjectDefinitionEnum.IfcTrackElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcWall),
      new ObjectId(IfcObjectDefinitionEnum.IfcWindow),
      new ObjectId(IfcObjectDefinitionEnum.IfcCivilElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionControlElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcActuator),
      new ObjectId(IfcObjectDefinitionEnum.IfcAlarm),
      new ObjectId(IfcObjectDefinitionEnum.IfcController),
      new ObjectId(IfcObjectDefinitionEnum.IfcFlowInstrument),
      new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnit),
      new ObjectId(IfcObjectDefinitionEnum.IfcSensor),
      new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryControlElement),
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
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionBoard),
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
      new ObjectId(IfcObjectDefinitionEnum.IfcInterceptor),
      new ObjectId(IfcObjectDefinitionEnum.IfcElementAssembly),
      new ObjectId(IfcObjectDefinitionEnum.IfcElementComponent),
      new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementPart),
      new ObjectId(IfcObjectDefinitionEnum.IfcDiscreteAccessory),
      new ObjectId(IfcObjectDefinitionEnum.IfcFastener),
      new ObjectId(IfcObjectDefinitionEnum.IfcImpactProtectionDevice),
      new ObjectId(IfcObjectDefinitionEnum.IfcMechanicalFastener),
      new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingBar),
      new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingMesh),
      new ObjectId(IfcObjectDefinitionEnum.IfcTendon),
      new ObjectId(IfcObjectDefinitionEnum.IfcTendonAnchor),
      new ObjectId(IfcObjectDefinitionEnum.IfcTendonConduit),
      new ObjectId(IfcObjectDefinitionEnum.IfcSign),
      new ObjectId(IfcObjectDefinitionEnum.IfcVibrationDamper),
      new ObjectId(IfcObjectDefinitionEnum.IfcVibrationIsolator),
      new ObjectId(IfcObjectDefinitionEnum.IfcFeatureElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcFeatureElementSubtraction),
      new ObjectId(IfcObjectDefinitionEnum.IfcOpeningElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcFurnishingElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcFurniture),
      new ObjectId(IfcObjectDefinitionEnum.IfcSystemFurnitureElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcGeographicElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalAssembly),
      new ObjectId(IfcObjectDefinitionEnum.IfcBorehole),
      new ObjectId(IfcObjectDefinitionEnum.IfcGeomodel),
      new ObjectId(IfcObjectDefinitionEnum.IfcGeoslice),
      new ObjectId(IfcObjectDefinitionEnum.IfcGeotechnicalStratum),
      new ObjectId(IfcObjectDefinitionEnum.IfcTransportationDevice),
      new ObjectId(IfcObjectDefinitionEnum.IfcTransportElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcVehicle),
      new ObjectId(IfcObjectDefinitionEnum.IfcVirtualElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcPort),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionPort),
      new ObjectId(IfcObjectDefinitionEnum.IfcSpatialElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcExternalSpatialStructureElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcExternalSpatialElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcSpatialStructureElement),
      new ObjectId(IfcObjectDefinitionEnum.IfcBuildingStorey),
      new ObjectId(IfcObjectDefinitionEnum.IfcFacility),
      new ObjectId(IfcObjectDefinitionEnum.IfcBridge),
      new ObjectId(IfcObjectDefinitionEnum.IfcBuilding),
      new ObjectId(IfcObjectDefinitionEnum.IfcMarineFacility),
      new ObjectId(IfcObjectDefinitionEnum.IfcRailway),
      new ObjectId(IfcObjectDefinitionEnum.IfcRoad),
      new ObjectId(IfcObjectDefinitionEnum.IfcFacilityPart),
      new ObjectId(IfcObjectDefinitionEnum.IfcBridgePart),
      new ObjectId(IfcObjectDefinitionEnum.IfcFacilityPartCommon),
      new ObjectId(IfcObjectDefinitionEnum.IfcMarinePart),
      new ObjectId(IfcObjectDefinitionEnum.IfcRailwayPart),
      new ObjectId(IfcObjectDefinitionEnum.IfcRoadPart),
      new ObjectId(IfcObjectDefinitionEnum.IfcSite),
      new ObjectId(IfcObjectDefinitionEnum.IfcSpace),
      new ObjectId(IfcObjectDefinitionEnum.IfcSpatialZone),
    };

    /// <summary>
    /// Passes _descendants by name and the two version tags by position, which C# allows because
    /// the named argument sits in its own position. Both tags list XFF1, X8 and X9, whereas the
    /// other Info fields in this file pass default for the second tag. propertyGroups is null here
    /// rather than an empty list. _descendants is declared above this field, and because static
    /// initializers run top to bottom, swapping them would hand null to the constructor.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.XFF1, IfcVersion.X8, IfcVersion.X9),
      new IfcVersionTag(IfcVersion.XFF1, IfcVersion.X8, IfcVersion.X9),
      propertyGroups: null
    );
  }

  /// <summary>
  /// Holds the record for IfcGroup, the root of the group branch. Its property groups are the base
  /// entity paths plus a single pset group.
  /// </summary>
  private static class IfcGroupInfo {
    /// <summary>
    /// Three entity property path ids, X4F, X21 and X55, form the base list. IfcSystemInfo repeats
    /// it, while IfcBuiltSystemInfo and IfcDistributionSystemInfo extend it. The array is wrapped
    /// in a ReadOnlyCollection and kept nowhere else, so its contents cannot change after
    /// initialization.
    /// </summary>
    private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
      new FullPropertyPathId(EntityPropertyPathEnum.X4F),
      new FullPropertyPathId(EntityPropertyPathEnum.X21),
      new FullPropertyPathId(EntityPropertyPathEnum.X55),
    });

    /// <summary>
    /// The entity path list comes first with a null constraint. The second entry links
    /// PsetInfo.PathsRisk to constraint X596486ad, the same pairing each later class in this file
    /// repeats. _entityPaths must be declared above this field, because initializers run in order
    /// and a later declaration would leave it null when this array is built.
    /// </summary>
    private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new [] {
      new DeclarationTable.PropertyGroup(
        _entityPaths,
        null
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRisk,
        ObjectInfo.ObjectDefConstraints.X596486ad
      ),
    });

    /// <summary>
    /// Holds IfcGroup plus exactly the five ids of IfcSystemInfo's set, matching the first six
    /// entries of IfcObjectInfo's set. For example, a lookup of IfcDistributionCircuit succeeds
    /// here, in IfcSystemInfo and in IfcDistributionSystemInfo. It fails in IfcBuiltSystemInfo,
    /// whose set holds only its own id.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.IfcGroup),
      new ObjectId(IfcObjectDefinitionEnum.IfcSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcBuiltSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionCircuit),
      new ObjectId(IfcObjectDefinitionEnum.IfcZone),
    };

    /// <summary>
    /// Uses the same first version tag as IfcObjectInfo, passes default for the second, and
    /// attaches the two-entry group list. It is declared last so that both _descendants and _groups
    /// already exist when it runs.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.XFF1, IfcVersion.X8, IfcVersion.X9),
      default,
      propertyGroups: _groups
    );
  }

  /// <summary>
  /// Holds the record for IfcSystem. Its property groups are the two from IfcGroup plus fourteen
  /// further pset groups.
  /// </summary>
  private static class IfcSystemInfo {
    /// <summary>
    /// Holds the same three path ids, in the same order, as IfcGroupInfo's list, but as a separate
    /// instance rather than a shared one.
    /// </summary>
    private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
      new FullPropertyPathId(EntityPropertyPathEnum.X4F),
      new FullPropertyPathId(EntityPropertyPathEnum.X21),
      new FullPropertyPathId(EntityPropertyPathEnum.X55),
    });

    /// <summary>
    /// Sixteen groups: the entity paths with a null constraint, then fifteen PsetInfo path lists,
    /// each with one ObjectDefConstraints entry and ordered alphabetically by path-list name.
    /// Constraints repeat: X3d587489 serves the air-side, culvert, duct, thermal and warranty
    /// lists, and X6e8050bf serves the condition, installation, maintenance and repair lists. An
    /// edit to one constraint field therefore reaches every group that names it. PathsRisk keeps
    /// X596486ad, matching IfcGroupInfo.
    /// </summary>
    private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new [] {
      new DeclarationTable.PropertyGroup(
        _entityPaths,
        null
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsAirSideSystemInformation,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDrainageCulvert,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDuctDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsInstallationOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceStrategy,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerDuration,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerPerformance,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRepairOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRisk,
        ObjectInfo.ObjectDefConstraints.X596486ad
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsServiceLifeFactors,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadAggregate,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsWarranty,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
    });

    /// <summary>
    /// Holds IfcSystem and the four ids below it, which is the IfcGroup set without IfcGroup.
    /// IfcZone is included, so in this file it also counts as lying under IfcSystem.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.IfcSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcBuiltSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionCircuit),
      new ObjectId(IfcObjectDefinitionEnum.IfcZone),
    };

    /// <summary>
    /// Has the same tags and layout as IfcGroupInfo.Info; only the descendant set and the sixteen
    /// groups differ.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.XFF1, IfcVersion.X8, IfcVersion.X9),
      default,
      propertyGroups: _groups
    );
  }

  /// <summary>
  /// Holds the record for IfcBuiltSystem, a leaf in this file: its descendant set names only
  /// itself. Its version tag lists X8 and X9 but not XFF1.
  /// </summary>
  private static class IfcBuiltSystemInfo {
    /// <summary>
    /// Extends the base three path ids with X111 and X47, in that order. IfcDistributionSystemInfo
    /// also adds X47 but places it before X11D, so the two lists differ from the fourth entry on.
    /// </summary>
    private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
      new FullPropertyPathId(EntityPropertyPathEnum.X4F),
      new FullPropertyPathId(EntityPropertyPathEnum.X21),
      new FullPropertyPathId(EntityPropertyPathEnum.X55),
      new FullPropertyPathId(EntityPropertyPathEnum.X111),
      new FullPropertyPathId(EntityPropertyPathEnum.X47),
    });

    /// <summary>
    /// Twenty groups: IfcSystem's list with four additions merged in, keeping alphabetical order by
    /// path-list name. The additions are PathsBuildingSystemCommon (Xb49a920b), the two
    /// PathsBuiltSystemRailway lists (X4edaff26 and Xb3958ccf) and PathsProcessCapacity
    /// (X6e8050bf). Each pset group shared with IfcSystemInfo keeps the same constraint it has
    /// there.
    /// </summary>
    private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new [] {
      new DeclarationTable.PropertyGroup(
        _entityPaths,
        null
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsAirSideSystemInformation,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsBuildingSystemCommon,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsBuiltSystemRailwayLine,
        ObjectInfo.ObjectDefConstraints.X4edaff26
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsBuiltSystemRailwayTrack,
        ObjectInfo.ObjectDefConstraints.Xb3958ccf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDrainageCulvert,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDuctDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsInstallationOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceStrategy,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerDuration,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerPerformance,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsProcessCapacity,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRepairOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRisk,
        ObjectInfo.ObjectDefConstraints.X596486ad
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsServiceLifeFactors,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadAggregate,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsWarranty,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
    });

    /// <summary>
    /// Holds only IfcBuiltSystem, so a membership test here succeeds for that id alone, even though
    /// the id also appears in the IfcSystem, IfcGroup and IfcObject sets.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.IfcBuiltSystem),
    };

    /// <summary>
    /// The first version tag lists only X8 and X9, unlike the XFF1, X8, X9 tag of the broader
    /// classes above. The second tag is default, as in the other group-branch records.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.X8, IfcVersion.X9),
      default,
      propertyGroups: _groups
    );
  }

  /// <summary>
  /// Holds the record for IfcDistributionSystem, which has the longest group list in this file and
  /// a descendant set of two ids.
  /// </summary>
  private static class IfcDistributionSystemInfo {
    /// <summary>
    /// Holds the base three path ids followed by X47 and X11D.
    /// </summary>
    private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new [] {
      new FullPropertyPathId(EntityPropertyPathEnum.X4F),
      new FullPropertyPathId(EntityPropertyPathEnum.X21),
      new FullPropertyPathId(EntityPropertyPathEnum.X55),
      new FullPropertyPathId(EntityPropertyPathEnum.X47),
      new FullPropertyPathId(EntityPropertyPathEnum.X11D),
    });

    /// <summary>
    /// Twenty-two groups: IfcSystem's fifteen pset groups plus PathsProcessCapacity, the four
    /// PathsDistributionSystem lists and PathsTractionPowerSystem, again alphabetical after the
    /// entity group. The three type lists use their own constraints (Xee25a193, X8dcb015f,
    /// Xc6f19e95), and traction power uses X8af81c0a. PathsDistributionSystemCommon shares
    /// Xb49a920b with the service-life group. The building-system and railway lists of
    /// IfcBuiltSystemInfo do not appear here.
    /// </summary>
    private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new [] {
      new DeclarationTable.PropertyGroup(
        _entityPaths,
        null
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsAirSideSystemInformation,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDistributionSystemCommon,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDistributionSystemTypeElectrical,
        ObjectInfo.ObjectDefConstraints.Xee25a193
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDistributionSystemTypeOverheadContactlineSystem,
        ObjectInfo.ObjectDefConstraints.X8dcb015f
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDistributionSystemTypeVentilation,
        ObjectInfo.ObjectDefConstraints.Xc6f19e95
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDrainageCulvert,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsDuctDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsInstallationOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceStrategy,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerCondition,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerDuration,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsMaintenanceTriggerPerformance,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsProcessCapacity,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRepairOccurrence,
        ObjectInfo.ObjectDefConstraints.X6e8050bf
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsRisk,
        ObjectInfo.ObjectDefConstraints.X596486ad
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsServiceLifeFactors,
        ObjectInfo.ObjectDefConstraints.Xb49a920b
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadAggregate,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsThermalLoadDesignCriteria,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsTractionPowerSystem,
        ObjectInfo.ObjectDefConstraints.X8af81c0a
      ),
      new DeclarationTable.PropertyGroup(
        PsetInfo.PathsWarranty,
        ObjectInfo.ObjectDefConstraints.X3d587489
      ),
    });

    /// <summary>
    /// Holds IfcDistributionSystem and IfcDistributionCircuit. The circuit id also appears in every
    /// enclosing set above, which keeps the nesting consistent.
    /// </summary>
    private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>() {
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionSystem),
      new ObjectId(IfcObjectDefinitionEnum.IfcDistributionCircuit),
    };

    /// <summary>
    /// Uses the same version tags as IfcBuiltSystemInfo.Info: X8 and X9 first, default second.
    /// </summary>
    public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
      descendants: _descendants,
      new IfcVersionTag(IfcVersion.X8, IfcVersion.X9),
      default,
      propertyGroups: _groups
    );
  }
}


} // end of namespace
