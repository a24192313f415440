using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{
	/// <summary>
	/// The three tables in this file share one layout: five entity paths (Name, Description,
	/// ObjectType, Tag and the type's own predefined type), a first group pairing those paths with
	/// default, which for the constraint list is null, then the property set groups in alphabetical
	/// order, each paired with a list from ObjectDefConstraints. The descendant set holds only the
	/// type itself.
	/// </summary>
	private static class IfcMobileTelecommunicationsApplianceInfo
	{
		// Common paths
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
		[
			new(EntityPropertyPathEnum.Name),
			new(EntityPropertyPathEnum.Description),
			new(EntityPropertyPathEnum.ObjectType),
			new(EntityPropertyPathEnum.Tag),
			new(EntityPropertyPathEnum.MobileTelecommunicationsAppliancePredefinedType)
		]);

		// Object def-specific properties
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(
		[
			new(_entityPaths, default),
			new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsMobileTelecommunicationsApplianceTypeAccessPoint, ObjectDefConstraints.Xdbf3050d),
			new(PsetInfo.PathsMobileTelecommunicationsApplianceTypeBasebandUnit, ObjectDefConstraints.Xfe52d166),
			new(PsetInfo.PathsMobileTelecommunicationsApplianceTypeBaseTransceiverStation, ObjectDefConstraints.X988cc6ea),
			new(PsetInfo.PathsMobileTelecommunicationsApplianceTypeCommon, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMobileTelecommunicationsApplianceTypeEUtranNodeB, ObjectDefConstraints.X7c7fa775),
			new(PsetInfo.PathsMobileTelecommunicationsApplianceTypeMasterUnit, ObjectDefConstraints.X92dd44d9),
			new(PsetInfo.PathsMobileTelecommunicationsApplianceTypeMobileSwitchingCenter, ObjectDefConstraints.X522e7e61),
			new(PsetInfo.PathsMobileTelecommunicationsApplianceTypeMSCServer, ObjectDefConstraints.X9e117675),
			new(PsetInfo.PathsMobileTeleCommunicationsApplianceTypeRemoteRadioUnit, ObjectDefConstraints.Xcbeec33d),
			new(PsetInfo.PathsMobileTelecommunicationsApplianceTypeRemoteUnit, ObjectDefConstraints.X83a912a6),
			new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
		]);

		// Descendants
		private static readonly HashSet<ObjectId> _descendants =
		[
			new ObjectId(IfcObjectDefinitionEnum.IfcMobileTelecommunicationsAppliance)
		];


		/// <summary>
		/// Static fields initialise in textual order, so _descendants and _groups must stay
		/// declared above Info; moved below, Info would receive null for them. This table lists
		/// IFC4 alone as its second argument, and passes the empty version tag as its third.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC4), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Its groups match the mobile telecommunications table except for the type-specific sets,
	/// where only OutletTypeCommon appears, paired with Xb49a920b.
	/// </summary>
	private static class IfcOutletInfo
	{
		// Common paths
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
		[
			new(EntityPropertyPathEnum.Name),
			new(EntityPropertyPathEnum.Description),
			new(EntityPropertyPathEnum.ObjectType),
			new(EntityPropertyPathEnum.Tag),
			new(EntityPropertyPathEnum.OutletPredefinedType)
		]);

		// Object def-specific properties
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(
		[
			new(_entityPaths, default),
			new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsOutletTypeCommon, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
		]);

		// Descendants
		private static readonly HashSet<ObjectId> _descendants =
		[
			new ObjectId(IfcObjectDefinitionEnum.IfcOutlet)
		];


		/// <summary>
		/// Lists IFC2X3 and IFC4, where the mobile telecommunications table lists IFC4 alone; the
		/// third argument is again the empty tag, and the field order rule above applies here too.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC2X3, IfcVersion.IFC4), default(IfcVersionTag), _groups);
	}

	/// <summary>
	/// Shares the common groups of the other two tables and adds ten sanitary terminal sets: the
	/// Common one uses Xb49a920b, while each specific terminal type has its own constraint list.
	/// </summary>
	private static class IfcSanitaryTerminalInfo
	{
		// Common paths
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new(
		[
			new(EntityPropertyPathEnum.Name),
			new(EntityPropertyPathEnum.Description),
			new(EntityPropertyPathEnum.ObjectType),
			new(EntityPropertyPathEnum.Tag),
			new(EntityPropertyPathEnum.SanitaryTerminalPredefinedType)
		]);

		// Object def-specific properties
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(
		[
			new(_entityPaths, default),
			new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
			new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
			new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
			new(PsetInfo.PathsSanitaryTerminalTypeBath, ObjectDefConstraints.Xa920d336),
			new(PsetInfo.PathsSanitaryTerminalTypeBidet, ObjectDefConstraints.X88ae827a),
			new(PsetInfo.PathsSanitaryTerminalTypeCistern, ObjectDefConstraints.Xd6f44e57),
			new(PsetInfo.PathsSanitaryTerminalTypeCommon, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsSanitaryTerminalTypeSanitaryFountain, ObjectDefConstraints.Xd8e36e36),
			new(PsetInfo.PathsSanitaryTerminalTypeShower, ObjectDefConstraints.X0c82d5e1),
			new(PsetInfo.PathsSanitaryTerminalTypeSink, ObjectDefConstraints.Xa66fd896),
			new(PsetInfo.PathsSanitaryTerminalTypeToiletPan, ObjectDefConstraints.X1a3ae385),
			new(PsetInfo.PathsSanitaryTerminalTypeUrinal, ObjectDefConstraints.X8668c9ac),
			new(PsetInfo.PathsSanitaryTerminalTypeWashHandBasin, ObjectDefConstraints.Xfc15cd4d),
			new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
			new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
			new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
		]);

		// Descendants
		private static readonly HashSet<ObjectId> _descendants =
		[
			new ObjectId(IfcObjectDefinitionEnum.IfcSanitaryTerminal)
		];


		/// <summary>
		/// Same version arguments as the outlet table, and it also depends on _descendants and
		/// _groups being declared above it.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC2X3, IfcVersion.IFC4), default(IfcVersionTag), _groups);
	}
}
