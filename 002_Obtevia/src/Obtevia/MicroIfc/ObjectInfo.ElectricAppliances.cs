/*
 * Supplies ObjectInfo with the static description of one more object definition, laid out like its
 * sibling classes: an entity path list, property groups that couple each PsetInfo path set with an
 * ObjectDefConstraints value, and a single ObjectId in the descendant set, all combined into Info.
 * The fields depend on each other from the top down and are built once, when the nested class is
 * first touched.
 */
namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{
	/// <summary>
	/// Only code inside ObjectInfo can reach this class, and it exposes nothing but Info.
	/// </summary>
	private static class IfcElectricApplianceInfo
	{
		/// <summary>
		/// The first four entries match the sibling lists; the fifth, 124, is what sets this one
		/// apart. Each number is cast through ushort straight to EntityPropertyPathEnum, with no
		/// check that it names a member.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>	_entityPaths = new([ new((EntityPropertyPathEnum) ( ushort ) 79), new((EntityPropertyPathEnum) ( ushort ) 33), new((EntityPropertyPathEnum) ( ushort ) 85), new((EntityPropertyPathEnum) ( ushort ) 230), new((EntityPropertyPathEnum) ( ushort ) 124) ]);

		/// <summary>
		/// The first entry wraps _entityPaths without a constraint value, and every later entry
		/// adds one. The ElectricApplianceType sets take their alphabetical place after
		/// ElectricalDeviceCommon rather than heading the list. Their Common set shares Xb49a920b
		/// with Condition and ServiceLife, while Dishwasher and ElectricCooker carry values used
		/// nowhere else in the list. TicketVendingMachine, with X9988a274, is the only general
		/// group here that the fire suppression list lacks.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>	_groups = new([
				new(_entityPaths)
				,
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new(PsetInfo.PathsElectricApplianceTypeCommon, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsElectricApplianceTypeDishwasher, ObjectDefConstraints.Xafa208c4),
				new(PsetInfo.PathsElectricApplianceTypeElectricCooker, ObjectDefConstraints.Xbb42e31d),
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
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsTicketVendingMachine, ObjectDefConstraints.X9988a274),
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
		]);

		/// <summary>
		/// One ObjectId, cast from 276 through ushort to IfcObjectDefinitionEnum; the initializer
		/// adds it with the set's Add.
		/// </summary>
		private static readonly global::System.Collections.Generic.HashSet<ObjectId>			_descendants = new() { new((IfcObjectDefinitionEnum) (ushort) 276) };

		/// <summary>
		/// Must come after the fields it reads; the version pair and the default third argument are
		/// the same as in the sibling classes.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo									Info = new(_descendants, new(IfcVersion.Ifc2x3, IfcVersion.Ifc4), default, _groups);
	}
}
