/*
 * Builds four fixed metadata descriptors, each in a private nested static class of ObjectInfo and
 * exposed through that class's Info field. Each descriptor is built the same way. Six entity
 * property paths become the first PropertyGroup, which has a null constraint. Then come groups
 * that each pair a PsetInfo path collection with an ObjectDefConstraints member. That group list,
 * a one-element ObjectId set and two version tags go to the ObjectDefInfo constructor. The classes
 * share no state with one another beyond the PsetInfo and ObjectDefConstraints members they read,
 * and within each class every field depends on the ones declared above it.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Collections.ObjectModel;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc
{
    public static partial class ObjectInfo
    {
      /// <summary>
      /// Descriptor for the distribution board type. It is the only class in this file whose first
      /// version tag is built from a single IfcVersion value rather than three.
      /// </summary>
      private static class IfcDistributionBoardTypeInfo
      {
      /// <summary>
      /// The first five path values (79, 33, 9, 230, 39) appear in this order in all four classes;
      /// only the sixth differs, here 340. Only the ReadOnlyCollection wrapper holds the inline
      /// array, so the list cannot change after initialization.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)9), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)39), new FullPropertyPathId((EntityPropertyPathEnum)340)});
      /// <summary>
      /// Static field initializers run in textual order, so _entityPaths is already set when it
      /// becomes the first group; declaring this field above it would wrap null instead. After the
      /// first entry, groups follow the alphabetical order of their PsetInfo member names. Most
      /// pairs, such as PathsCondition with Xb49a920b, recur unchanged in the sibling classes. Four
      /// entries appear only here: PathsDistributionBoardTypeCommon,
      /// PathsDistributionBoardTypeDispatchingBoard, PathsDistributionBoardTypeDistributionFrame
      /// and PathsElectricDistributionBoardTypeCommon.
      /// </summary>
      private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]{new PropertyGroup(_entityPaths, null), new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsDistributionBoardTypeCommon, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsDistributionBoardTypeDispatchingBoard, ObjectDefConstraints.Xef9837b6), new PropertyGroup(PsetInfo.PathsDistributionBoardTypeDistributionFrame, ObjectDefConstraints.Xc438be60), new PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsElectricDistributionBoardTypeCommon, ObjectDefConstraints.Xef5ebae3), new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
      /// <summary>
      /// Holds a single ObjectId, cast from 385. It must be initialized before Info, which reads it
      /// on the next line.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){new ObjectId((IfcObjectDefinitionEnum)385)};
      /// <summary>
      /// Info is public, but its class is private, so only code inside ObjectInfo can read it. The
      /// runtime initializes this class's fields, in the order above, no later than the first read
      /// of Info. The version tag is built from the single value 3, and the following tag argument
      /// is default(IfcVersionTag), as in every class here.
      /// </summary>
      public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)3), default(IfcVersionTag), _groups);
      }
      /// <summary>
      /// Descriptor for the electric time control type, built with the same field layout and
      /// initialization order as its siblings.
      /// </summary>
      private static class IfcElectricTimeControlTypeInfo
      {
      /// <summary>
      /// This matches the other classes' path lists except for the last value, which is 129 here.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)9), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)39), new FullPropertyPathId((EntityPropertyPathEnum)129)});
      /// <summary>
      /// This depends on _entityPaths being initialized first. Its only entry not found in another
      /// class here is PathsElectricTimeControlTypeCommon, which uses Xb49a920b, the same member as
      /// the shared PathsCondition entry. Every other entry, with the same constraint member, also
      /// appears in the distribution board list; that list additionally has four board entries. An
      /// entry added here in alphabetical place keeps the list consistent with its siblings.
      /// </summary>
      private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]{new PropertyGroup(_entityPaths, null), new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsElectricTimeControlTypeCommon, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
      /// <summary>
      /// Holds a single ObjectId, cast from 74. It has to be set before Info below, which reads it.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){new ObjectId((IfcObjectDefinitionEnum)74)};
      /// <summary>
      /// Unlike the distribution board class, this passes three IfcVersion values (1, 2 and 3) to
      /// the first tag. The following tag argument is again the default value.
      /// </summary>
      public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
      }
      /// <summary>
      /// Descriptor for the flow meter type. Its layout matches the other classes; only the sixth
      /// entity path, the type-specific groups and the descendant id differ.
      /// </summary>
      private static class IfcFlowMeterTypeInfo
      {
      /// <summary>
      /// The sixth and only differing path value here is 137; the first five are the same as in the
      /// sibling classes.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)9), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)39), new FullPropertyPathId((EntityPropertyPathEnum)137)});
      /// <summary>
      /// Besides the entries shared with the electric time control list, this adds five
      /// PathsFlowMeterType entries, placed between PathsFlowControllerFlowMeter and
      /// PathsMaintenanceStrategy. PathsFlowMeterTypeCommon uses X4eebe940. The energy, gas, oil
      /// and water meter entries each use a constraint member (X4a13b5fc, X480a6723, X108add61,
      /// X9ab90108) that no other entry in this file uses.
      /// </summary>
      private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]{new PropertyGroup(_entityPaths, null), new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsFlowMeterTypeCommon, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsFlowMeterTypeEnergyMeter, ObjectDefConstraints.X4a13b5fc), new PropertyGroup(PsetInfo.PathsFlowMeterTypeGasMeter, ObjectDefConstraints.X480a6723), new PropertyGroup(PsetInfo.PathsFlowMeterTypeOilMeter, ObjectDefConstraints.X108add61), new PropertyGroup(PsetInfo.PathsFlowMeterTypeWaterMeter, ObjectDefConstraints.X9ab90108), new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
      /// <summary>
      /// Holds a single ObjectId, cast from 99, which Info below reads.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){new ObjectId((IfcObjectDefinitionEnum)99)};
      /// <summary>
      /// Gets the same three-value version tag and default second tag as the electric time control
      /// class, so only the groups and the descendant set set these two apart.
      /// </summary>
      public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
      }
      /// <summary>
      /// Descriptor for the protective device type, which has the longest group list of the four
      /// classes in this file.
      /// </summary>
      private static class IfcProtectiveDeviceTypeInfo
      {
      /// <summary>
      /// The sixth and only differing path value is 158; the first five are the same as in the
      /// sibling classes.
      /// </summary>
      private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]{new FullPropertyPathId((EntityPropertyPathEnum)79), new FullPropertyPathId((EntityPropertyPathEnum)33), new FullPropertyPathId((EntityPropertyPathEnum)9), new FullPropertyPathId((EntityPropertyPathEnum)230), new FullPropertyPathId((EntityPropertyPathEnum)39), new FullPropertyPathId((EntityPropertyPathEnum)158)});
      /// <summary>
      /// Sixteen protective device entries sit between PathsProductRequirements and
      /// PathsQuantityTakeOff, in alphabetical order like the rest. Five of them (the I2T, I2T fuse
      /// and IPI curve entries, motor protection and tripping curve) use Xb49a920b, and
      /// PathsProtectiveDeviceTypeCommon uses X4eebe940. Each of the other ten uses a constraint
      /// member that appears nowhere else in this file. Everything outside that block matches the
      /// electric time control list minus its PathsElectricTimeControlTypeCommon entry.
      /// </summary>
      private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]{new PropertyGroup(_entityPaths, null), new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsFlowControllerDamper, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsFlowControllerFlowMeter, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsProtectiveDeviceBreakerUnitI2TCurve, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsProtectiveDeviceBreakerUnitI2TFuseCurve, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsProtectiveDeviceBreakerUnitIPICurve, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsProtectiveDeviceBreakerUnitTypeMCB, ObjectDefConstraints.Xd31c0764), new PropertyGroup(PsetInfo.PathsProtectiveDeviceBreakerUnitTypeMotorProtection, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTrippingCurve, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeAntiArcingDevice, ObjectDefConstraints.X22d02927), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeCircuitBreaker, ObjectDefConstraints.Xc446023f), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeCommon, ObjectDefConstraints.X4eebe940), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeEarthFailureDevice, ObjectDefConstraints.X416884ee), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeEarthLeakageCircuitBreaker, ObjectDefConstraints.X8c6d9c8c), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeFuseDisconnector, ObjectDefConstraints.X724b8f7a), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeResidualCurrentCircuitBreaker, ObjectDefConstraints.X59aa0dca), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeResidualCurrentSwitch, ObjectDefConstraints.Xcd2ae6ab), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeSparkGap, ObjectDefConstraints.Xed7fb09c), new PropertyGroup(PsetInfo.PathsProtectiveDeviceTypeVaristor, ObjectDefConstraints.X73c648e0), new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)});
      /// <summary>
      /// Holds a single ObjectId, cast from 152. It has to be initialized before Info reads it on
      /// the next line.
      /// </summary>
      private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>(){new ObjectId((IfcObjectDefinitionEnum)152)};
      /// <summary>
      /// Built exactly like the flow meter and electric time control descriptors: a three-value
      /// version tag, a default second tag, and the group list declared above it.
      /// </summary>
      public static readonly ObjectDefInfo Info = new ObjectDefInfo(_descendants, new IfcVersionTag((IfcVersion)1, (IfcVersion)2, (IfcVersion)3), default(IfcVersionTag), _groups);
      }
    }
}
