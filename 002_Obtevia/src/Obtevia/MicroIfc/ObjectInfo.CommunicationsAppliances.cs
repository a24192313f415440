/*
 * Describes one object definition as static data for ObjectInfo: a list of five entity property
 * paths, a list of property groups that opens with those paths and then pairs each PsetInfo path
 * set with an ObjectDefConstraints value, and a set holding one ObjectId. Info bundles the set, a
 * version pair of Ifc2x3 and Ifc4, a default third argument and the groups. Each field reads the
 * ones declared above it, so their order matters.
 */
namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{
	/// <summary>
	/// Private and nested, so only ObjectInfo's own code, in any of its partial files, can reach
	/// Info; its static fields are built once, when the class is first used.
	/// </summary>
	private static class IfcCommunicationsApplianceInfo
	{
		/// <summary>
		/// Each number is cast through ushort to EntityPropertyPathEnum, which yields the enum
		/// value with that number whether or not a named member exists for it. The first four
		/// numbers, 79, 33, 85 and 230, recur in this order in the sibling classes; only the fifth,
		/// here 277, differs.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>	_entityPaths = new([ new((EntityPropertyPathEnum) ( ushort ) 79), new((EntityPropertyPathEnum) ( ushort ) 33), new((EntityPropertyPathEnum) ( ushort ) 85), new((EntityPropertyPathEnum) ( ushort ) 230), new((EntityPropertyPathEnum) ( ushort ) 277) ]);

		/// <summary>
		/// Static initializers run top to bottom, so this must stay below _entityPaths or its first
		/// group would wrap a null reference. That first group has no constraint value; each later
		/// one pairs a PsetInfo path set with an ObjectDefConstraints value, in the alphabetical
		/// order of the PsetInfo names. Some values are shared: DataTransmissionUnit reuses Modem's
		/// Xdde2de70, TransportEquipmentOTN reuses TransportEquipment's X122ddc06, and Common
		/// shares Xb49a920b with Condition, ServiceLife and the two environmental impact sets.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>	_groups = new([
				new(_entityPaths)
				,
				new(PsetInfo.PathsCommunicationsApplianceTypeAntenna, ObjectDefConstraints.X268c9718),
				new(PsetInfo.PathsCommunicationsApplianceTypeAutomaton, ObjectDefConstraints.Xdf13d494),
				new(PsetInfo.PathsCommunicationsApplianceTypeCommon, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsCommunicationsApplianceTypeComputer, ObjectDefConstraints.Xd4361be7),
				new(PsetInfo.PathsCommunicationsApplianceTypeIntelligentPeripheral, ObjectDefConstraints.X4f9bcb00),
				new(PsetInfo.PathsCommunicationsApplianceTypeIpNetworkEquipment, ObjectDefConstraints.X2910639f),
				new(PsetInfo.PathsCommunicationsApplianceTypeModem, ObjectDefConstraints.Xdde2de70),
				new(PsetInfo.PathsCommunicationsApplianceTypeOpticalLineTerminal, ObjectDefConstraints.Xc488e501),
				new(PsetInfo.PathsCommunicationsApplianceTypeOpticalNetworkUnit, ObjectDefConstraints.Xc3593db0),
				new(PsetInfo.PathsCommunicationsApplianceTypeTelecommand, ObjectDefConstraints.X3f812c2a),
				new(PsetInfo.PathsCommunicationsApplianceTypeTelephonyExchange, ObjectDefConstraints.X71a8a16b),
				new(PsetInfo.PathsCommunicationsApplianceTypeTransportEquipment, ObjectDefConstraints.X122ddc06),
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsDataTransmissionUnit, ObjectDefConstraints.Xdde2de70),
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
				new(PsetInfo.PathsRailwayBalise, ObjectDefConstraints.X8ccdbdbe),
				new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsTransportEquipmentOTN, ObjectDefConstraints.X122ddc06),
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
		]);

		/// <summary>
		/// The collection initializer adds one ObjectId, made by casting 256 through ushort to
		/// IfcObjectDefinitionEnum; within this class the set is used only as Info's first
		/// argument.
		/// </summary>
		private static readonly global::System.Collections.Generic.HashSet<ObjectId>			_descendants = new() { new((IfcObjectDefinitionEnum) (ushort) 256) };

		/// <summary>
		/// Declared last because it reads _descendants and _groups; placed above them, it would be
		/// built from null fields.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo									Info = new(_descendants, new(IfcVersion.Ifc2x3, IfcVersion.Ifc4), default, _groups);
	}
}
