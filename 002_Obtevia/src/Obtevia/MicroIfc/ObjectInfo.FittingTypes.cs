/*
 * Builds static tables that describe four distribution types (cable fitting, duct fitting,
 * junction box, pipe fitting) and the flow moving device type. Each fitting class builds its data
 * in the same order: a list of entity paths, a list of property groups, a set of object ids, and
 * finally an ObjectDefInfo that bundles that set, two version tags and the group list. The group
 * list starts with the entity paths and then holds one PsetInfo path list per group, each paired
 * with a field from ObjectDefConstraints. No logic runs beyond building these values during static
 * initialization. Each Info is public, but its class is private inside ObjectInfo, so only code in
 * that partial class can reach it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc {
  public static partial class ObjectInfo {
    /// <summary>
    /// Holds the declaration data for IfcCableFittingType. Its group list is the only one here with
    /// the cable-specific psets (CableFittingTypeCommon, Exit and Fanout), OpticalAdapter and
    /// TelecomCableGeneral. It has no FittingBend group, which the duct and pipe fitting lists
    /// carry.
    /// </summary>
    private static class IfcCableFittingTypeInfo {
      /// <summary>
      /// Five generic paths shared by all four fitting classes (attributes, relations, psets,
      /// qsets, classifications), then the predefined-type path for this entity. The
      /// ReadOnlyCollection wraps the array, so holders of the field cannot add or remove paths
      /// through it. Static fields initialize in textual order, so this field must stay above
      /// _groups; declared below it, _groups would wrap a null reference.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[] { new FullPropertyPathId(EntityPropertyPathEnum.Attributes), new FullPropertyPathId(EntityPropertyPathEnum.Relations), new FullPropertyPathId(EntityPropertyPathEnum.Psets), new FullPropertyPathId(EntityPropertyPathEnum.Qsets), new FullPropertyPathId(EntityPropertyPathEnum.Classifications), new FullPropertyPathId(EntityPropertyPathEnum.CableFittingTypePredefinedType) });

      /// <summary>
      /// The first group wraps the entity paths with a null constraint, and it is the only group in
      /// the list without one. Every later group pairs a PsetInfo path list with an
      /// ObjectDefConstraints field, in alphabetical order of pset name. A pset that also appears
      /// in the other lists uses the same field each time, for example Risk with X596486ad and
      /// FittingTransition with Xaac5bff5. Editing one pairing therefore leaves the lists out of
      /// step unless the other classes are edited too.
      /// </summary>
      private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCableFittingTypeCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsCableFittingTypeExit, ObjectDefConstraints.Xdd90b439), new DeclarationTable.PropertyGroup(PsetInfo.PathsCableFittingTypeFanout, ObjectDefConstraints.X7c05dcb6), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingJunction, ObjectDefConstraints.Xfa4f63ef), new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingTransition, ObjectDefConstraints.Xaac5bff5), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingDuctFitting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingPipeFitting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsOpticalAdapter, ObjectDefConstraints.Xaac5bff5), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTelecomCableGeneral, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });

      /// <summary>
      /// One entry, an ObjectId built from the enum value. It must be declared before Info, which
      /// reads it during the same static initialization.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
        new ObjectId(IfcObjectDefinitionEnum.IfcCableFittingType)
      };

      /// <summary>
      /// The descendant set holds only IfcCableFittingType, so these groups apply to no subtype.
      /// The version tag lists Ifc4 and Ifc4x3 but not Ifc2x3, which has no cable fitting type,
      /// unlike the other fitting types in this file. The second tag is left at its default value.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc4, IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
    }
    /// <summary>
    /// Declaration data for IfcDuctFittingType. Like the pipe fitting list, its group list includes
    /// FittingBend, FittingJunction and FittingTransition. It differs from that list only by having
    /// DuctFittingTypeCommon where the pipe list has its three PipeFittingType groups.
    /// </summary>
    private static class IfcDuctFittingTypeInfo {
      /// <summary>
      /// Same five generic paths as the other fitting classes; only the last entry, the duct
      /// fitting predefined-type path, differs. Each class builds its own array rather than sharing
      /// one, so a change to the generic paths has to be made in every class.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[] { new FullPropertyPathId(EntityPropertyPathEnum.Attributes), new FullPropertyPathId(EntityPropertyPathEnum.Relations), new FullPropertyPathId(EntityPropertyPathEnum.Psets), new FullPropertyPathId(EntityPropertyPathEnum.Qsets), new FullPropertyPathId(EntityPropertyPathEnum.Classifications), new FullPropertyPathId(EntityPropertyPathEnum.DuctFittingTypePredefinedType) });

      /// <summary>
      /// Entity group first with a null constraint, then the psets in alphabetical order. That
      /// ordering places DuctFittingTypeCommon between DuctConnection and ElectricalDeviceCommon.
      /// It uses X4eebe940, the same field as ElectricalDeviceCommon, ManufacturerTypeInformation
      /// and Warranty. FittingBend with X3ba78bd4 appears here and in the pipe fitting list, but
      /// not in the cable fitting or junction box lists.
      /// </summary>
      private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctFittingTypeCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingBend, ObjectDefConstraints.X3ba78bd4), new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingJunction, ObjectDefConstraints.Xfa4f63ef), new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingTransition, ObjectDefConstraints.Xaac5bff5), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingDuctFitting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingPipeFitting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });

      /// <summary>
      /// Like the cable fitting set, this holds only the type itself. The flow moving device set at
      /// the end of this file holds four entries.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
        new ObjectId(IfcObjectDefinitionEnum.IfcDuctFittingType)
      };

      /// <summary>
      /// The version tag covers Ifc2x3, Ifc4 and Ifc4x3. The second tag is left at its default
      /// value.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
    }
    /// <summary>
    /// Declaration data for IfcJunctionBoxType. Its group list has no fitting bend, junction or
    /// transition group. In their place it carries JunctionBoxTypeCommon, JunctionBoxTypeData and
    /// OpticalSplitter, each slotted in by name among the psets it shares with the other lists.
    /// </summary>
    private static class IfcJunctionBoxTypeInfo {
      /// <summary>
      /// The five generic entries, then the junction box predefined-type path as the sixth and
      /// last.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[] { new FullPropertyPathId(EntityPropertyPathEnum.Attributes), new FullPropertyPathId(EntityPropertyPathEnum.Relations), new FullPropertyPathId(EntityPropertyPathEnum.Psets), new FullPropertyPathId(EntityPropertyPathEnum.Qsets), new FullPropertyPathId(EntityPropertyPathEnum.Classifications), new FullPropertyPathId(EntityPropertyPathEnum.JunctionBoxTypePredefinedType) });

      /// <summary>
      /// JunctionBoxTypeData and OpticalSplitter both use Xaeab0e7e, a field that appears in no
      /// other list in this file. JunctionBoxTypeCommon uses Xb49a920b, like Condition, the two
      /// EnvironmentalImpact groups and ServiceLife. The entity group again leads with the only
      /// null constraint.
      /// </summary>
      private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingDuctFitting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingPipeFitting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsJunctionBoxTypeCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsJunctionBoxTypeData, ObjectDefConstraints.Xaeab0e7e), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsOpticalSplitter, ObjectDefConstraints.Xaeab0e7e), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });

      /// <summary>
      /// Single entry for the junction box type; no subtype is listed.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
        new ObjectId(IfcObjectDefinitionEnum.IfcJunctionBoxType)
      };

      /// <summary>
      /// Same three-version tag and default second tag as the duct and pipe fitting entries; of the
      /// four fitting entries, only the cable fitting one leaves out Ifc2x3. Info is declared last,
      /// so _descendants and _groups are already set when it is built.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
    }
    /// <summary>
    /// Declaration data for IfcPipeFittingType. It carries PipeFittingTypeBend,
    /// PipeFittingTypeCommon and PipeFittingTypeJunction alongside the shared fitting bend,
    /// junction and transition groups.
    /// </summary>
    private static class IfcPipeFittingTypeInfo {
      /// <summary>
      /// Ends with the pipe fitting predefined-type path; the five generic paths before it are the
      /// same as in the other classes.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new[] { new FullPropertyPathId(EntityPropertyPathEnum.Attributes), new FullPropertyPathId(EntityPropertyPathEnum.Relations), new FullPropertyPathId(EntityPropertyPathEnum.Psets), new FullPropertyPathId(EntityPropertyPathEnum.Qsets), new FullPropertyPathId(EntityPropertyPathEnum.Classifications), new FullPropertyPathId(EntityPropertyPathEnum.PipeFittingTypePredefinedType) });

      /// <summary>
      /// The three PipeFittingType groups use three different fields: X69b026b9 for the bend,
      /// X4eebe940 for the common set and X93359194 for the junction. The first and last appear
      /// nowhere else in this file. Apart from these three and the absent DuctFittingTypeCommon,
      /// this list matches the duct fitting list entry for entry, with the same constraint fields.
      /// </summary>
      private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingBend, ObjectDefConstraints.X3ba78bd4), new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingJunction, ObjectDefConstraints.Xfa4f63ef), new DeclarationTable.PropertyGroup(PsetInfo.PathsFittingTransition, ObjectDefConstraints.Xaac5bff5), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingDuctFitting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowFittingPipeFitting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeFittingTypeBend, ObjectDefConstraints.X69b026b9), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeFittingTypeCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeFittingTypeJunction, ObjectDefConstraints.X93359194), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940) });

      /// <summary>
      /// Only the pipe fitting type itself, as in the other fitting classes.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
        new ObjectId(IfcObjectDefinitionEnum.IfcPipeFittingType)
      };

      /// <summary>
      /// Same version tags as the duct fitting and junction box entries. As in every class here,
      /// this initializer reads _descendants and _groups, so it has to stay below both of them.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), default(IfcVersionTag), _groups);
    }
    /// <summary>
    /// Unlike the classes above, this one defines no entity paths and no group list, only a
    /// descendant set and the Info built from it.
    /// </summary>
    private static class IfcFlowMovingDeviceTypeInfo {
      /// <summary>
      /// Four ids: the base type, then the compressor, fan and pump types. A HashSet ignores
      /// initializer order, and a repeated id would be kept once without an error. Adding another
      /// subtype therefore takes one more line here and nothing else in this class.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
        new ObjectId(IfcObjectDefinitionEnum.IfcFlowMovingDeviceType),
        new ObjectId(IfcObjectDefinitionEnum.IfcCompressorType),
        new ObjectId(IfcObjectDefinitionEnum.IfcFanType),
        new ObjectId(IfcObjectDefinitionEnum.IfcPumpType)
      };

      /// <summary>
      /// The group list is null here, not empty, and both version tags name Ifc2x3, Ifc4 and
      /// Ifc4x3. A reader of this Info must handle a null group list alongside the non-null lists
      /// built for the fitting types.
      /// </summary>
      public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), new IfcVersionTag(IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3), null);
    }
  }
}
