/*
 * Builds ObjectInfo's static record for another object definition, using the same pattern as its
 * siblings: five entity paths, property groups pairing PsetInfo path sets with
 * ObjectDefConstraints values, and a one-entry descendant set, all wrapped into Info. Field
 * initializers run in declaration order, once, on first use of the nested class, and each reads
 * only fields declared above it.
 */
namespace Obtevia.MicroIfc;

public static partial class ObjectInfo
{
	/// <summary>
	/// Nested as private, so Info is visible only to the rest of ObjectInfo.
	/// </summary>
	private static class IfcFireSuppressionTerminalInfo
	{
		/// <summary>
		/// The fifth path number, 135, is the only one that differs from the sibling lists. The
		/// cast through ushort turns any number into an EntityPropertyPathEnum value, even one
		/// without a named member.
		/// </summary>
		private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>	_entityPaths = new([ new((EntityPropertyPathEnum) ( ushort ) 79), new((EntityPropertyPathEnum) ( ushort ) 33), new((EntityPropertyPathEnum) ( ushort ) 85), new((EntityPropertyPathEnum) ( ushort ) 230), new((EntityPropertyPathEnum) ( ushort ) 135) ]);

		/// <summary>
		/// Must follow _entityPaths, which its first group reads during static initialization. The
		/// general groups and their constraint values match the electric appliance list entry for
		/// entry, except that this list lacks the ticket vending machine set. The
		/// FireSuppressionTerminalType sets fall alphabetically between FireRatingProperties and
		/// FlowTerminalAirTerminal. Their Common set uses the shared Xb49a920b, while
		/// BreechingInlet, FireHydrant, HoseReel and Sprinkler each have a distinct value.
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
				new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new(PsetInfo.PathsFireSuppressionTerminalTypeBreechingInlet, ObjectDefConstraints.Xd4359986),
				new(PsetInfo.PathsFireSuppressionTerminalTypeCommon, ObjectDefConstraints.Xb49a920b),
				new(PsetInfo.PathsFireSuppressionTerminalTypeFireHydrant, ObjectDefConstraints.Xfa61b558),
				new(PsetInfo.PathsFireSuppressionTerminalTypeHoseReel, ObjectDefConstraints.X5e1288e1),
				new(PsetInfo.PathsFireSuppressionTerminalTypeSprinkler, ObjectDefConstraints.X227bef78),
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
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
		]);

		/// <summary>
		/// One ObjectId, from 294 cast through ushort to IfcObjectDefinitionEnum.
		/// </summary>
		private static readonly global::System.Collections.Generic.HashSet<ObjectId>			_descendants = new() { new((IfcObjectDefinitionEnum) (ushort) 294) };

		/// <summary>
		/// The version pair and the default third argument are the same as in the other two
		/// classes, so these definitions differ only in their descendant set and their groups.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo									Info = new(_descendants, new(IfcVersion.Ifc2x3, IfcVersion.Ifc4), default, _groups);
	}
}
