/*
 * Declares static lookup tables for three IFC object definitions (pumps, flow segments and cable
 * carrier segments), each as a nested class of the partial ObjectInfo class. Each nested class
 * builds its fields in the order they are written: a list of entity attribute paths, a list of
 * property groups, a set of object ids, and a public Info object. The property groups pair that
 * path list and many PsetInfo path lists with ObjectDefConstraints values, and Info bundles these
 * tables with a set of IFC versions. The only work done is these static initializers, and callers
 * can read only Info because every other field is private.
 */
#pragma warning disable CA1008, CS0649, IDE0040, IDE0079, IDE1006, RCS1032, RCS1090
using System.Collections.Generic;
using System.Collections.ObjectModel;
using IfcPropertySetId = System.UInt32;
using IfcPropertyId = System.UInt32;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Tables for IfcPump alone, since its descendant set holds just that one id. Among the
		/// three classes here, Pset_FlowMovingDevicePump, Pset_PumpOccurrence, Pset_PumpTypeCommon
		/// and Pset_ElementSize appear only in this class's groups.
		/// </summary>
		private static class IfcPumpInfo
		{
			/// <summary>
			/// EntityPropertyPathEnum paths for this object, which become the first property group
			/// below. Compared with the segment classes, the pump list adds the distribution-system
			/// path as its last entry. The array is created inline and only the ReadOnlyCollection
			/// holds it, so the list cannot change after initialization.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
				new(new FullPropertyPathId[] {
					new(EntityPropertyPathEnum.IfcObjectDefinition_ObjectType),
					new(EntityPropertyPathEnum.IfcObject_Name),
					new(EntityPropertyPathEnum.IfcProduct_ObjectPlacement),
					new(EntityPropertyPathEnum.IfcElement_Tag),
					new(EntityPropertyPathEnum.IfcDistributionElement_DistributionSystem)});

			/// <summary>
			/// The first group carries the entity paths with a null constraint, and each later
			/// group pairs one PsetInfo path list with an ObjectDefConstraints value. The trailing
			/// comment names the property set, and the sets follow the alphabetical order of that
			/// name. Several sets share one constraint value; for example,
			/// Pset_ConstructionAdministration and Pset_Tolerance both use X6e8050bf. This field
			/// must stay below _entityPaths, because static initializers run in textual order and
			/// moving it above would capture null in the first group.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] {
				new(_entityPaths, null),
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), // Pset_Condition
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // Pset_ConstructionAdministration
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // Pset_ConstructionOccurence
				new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), // Pset_DistributionFlowElementCommon
				new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), // Pset_Draughting
				new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), // Pset_DuctConnection
				new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), // Pset_ElectricalDeviceCommon
				new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // Pset_ElementKinematics
				new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), // Pset_ElementShading
				new(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), // Pset_ElementSize
				new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), // Pset_EnergyRequirements
				new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // Pset_EnvironmentalCondition
				new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), // Pset_EnvironmentalEmissions
				new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // Pset_EnvironmentalImpactIndicators
				new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // Pset_EnvironmentalImpactValues
				new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // Pset_FireRatingProperties
				new(PsetInfo.PathsFlowMovingDeviceCompressor, ObjectDefConstraints.X3d587489), // Pset_FlowMovingDeviceCompressor
				new(PsetInfo.PathsFlowMovingDeviceFan, ObjectDefConstraints.X3d587489), // Pset_FlowMovingDeviceFan
				new(PsetInfo.PathsFlowMovingDeviceFanCentrifugal, ObjectDefConstraints.X3d587489), // Pset_FlowMovingDeviceFanCentrifugal
				new(PsetInfo.PathsFlowMovingDevicePump, ObjectDefConstraints.X3d587489), // Pset_FlowMovingDevicePump
				new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // Pset_InstallationOccurrence
				new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceStrategy
				new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceTriggerCondition
				new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceTriggerDuration
				new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceTriggerPerformance
				new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // Pset_ManufacturerOccurrence
				new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // Pset_ManufacturerTypeInformation
				new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), // Pset_PackingInstructions
				new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), // Pset_PipeConnection
				new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), // Pset_PipeConnectionFlanged
				new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), // Pset_ProductRequirements
				new(PsetInfo.PathsPumpOccurrence, ObjectDefConstraints.Xb49a920b), // Pset_PumpOccurrence
				new(PsetInfo.PathsPumpTypeCommon, ObjectDefConstraints.Xb49a920b), // Pset_PumpTypeCommon
				new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // Pset_QuantityTakeOff
				new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), // Pset_Reliability
				new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // Pset_RepairOccurrence
				new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), // Pset_Risk
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), // Pset_ServiceLife
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), // Pset_Tolerance
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), // Pset_Uncertainty
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), // Pset_Warranty
			});

			/// <summary>
			/// The object ids this Info applies to. A HashSet collection initializer calls Add for
			/// each entry, so a repeated id is dropped silently instead of throwing, and ObjectId's
			/// equality decides what counts as repeated.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new() {
				new(IfcObjectDefinitionEnum.IfcPump),
			};

			/// <summary>
			/// Bundles the tables in argument order: the descendant set, a version set of IFC4 and
			/// IFC4X3_ADD2, a default third argument, and the groups. It is declared last so that
			/// every table it reads is already initialized; declared earlier, it would receive
			/// nulls for those fields.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC4, IfcVersion.IFC4X3_ADD2), default, _groups);
		}

		/// <summary>
		/// Tables shared by IfcFlowSegment and five segment kinds listed in its descendant set, so
		/// one Info serves six object ids. Unlike the other two classes, it also lists IFC2X3 among
		/// its versions.
		/// </summary>
		private static class IfcFlowSegmentInfo
		{
			/// <summary>
			/// Four paths, the same as the pump list without the distribution-system path and
			/// without any predefined-type path.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
				new(new FullPropertyPathId[] {
					new(EntityPropertyPathEnum.IfcObjectDefinition_ObjectType),
					new(EntityPropertyPathEnum.IfcObject_Name),
					new(EntityPropertyPathEnum.IfcProduct_ObjectPlacement),
					new(EntityPropertyPathEnum.IfcElement_Tag)});

			/// <summary>
			/// Same layout and constraint pairing as the pump groups. The duct and pipe segment
			/// sets take the place of the flow-moving-device, pump and element-size sets, while the
			/// shared sets keep the same constraint values as in the pump class.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] {
				new(_entityPaths, null),
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), // Pset_Condition
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // Pset_ConstructionAdministration
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // Pset_ConstructionOccurence
				new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), // Pset_DistributionFlowElementCommon
				new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), // Pset_Draughting
				new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), // Pset_DuctConnection
				new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), // Pset_ElectricalDeviceCommon
				new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // Pset_ElementKinematics
				new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), // Pset_ElementShading
				new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), // Pset_EnergyRequirements
				new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // Pset_EnvironmentalCondition
				new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), // Pset_EnvironmentalEmissions
				new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // Pset_EnvironmentalImpactIndicators
				new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // Pset_EnvironmentalImpactValues
				new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // Pset_FireRatingProperties
				new(PsetInfo.PathsFlowSegmentDuctSegment, ObjectDefConstraints.X3d587489), // Pset_FlowSegmentDuctSegment
				new(PsetInfo.PathsFlowSegmentPipeSegment, ObjectDefConstraints.X3d587489), // Pset_FlowSegmentPipeSegment
				new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // Pset_InstallationOccurrence
				new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceStrategy
				new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceTriggerCondition
				new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceTriggerDuration
				new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceTriggerPerformance
				new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // Pset_ManufacturerOccurrence
				new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // Pset_ManufacturerTypeInformation
				new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), // Pset_PackingInstructions
				new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), // Pset_PipeConnection
				new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), // Pset_PipeConnectionFlanged
				new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), // Pset_ProductRequirements
				new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // Pset_QuantityTakeOff
				new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), // Pset_Reliability
				new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // Pset_RepairOccurrence
				new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), // Pset_Risk
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), // Pset_ServiceLife
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), // Pset_Tolerance
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), // Pset_Uncertainty
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), // Pset_Warranty
			});

			/// <summary>
			/// The set lists the base IfcFlowSegment id itself plus the five segment kinds.
			/// IfcCableCarrierSegment appears here and also in IfcCableCarrierSegmentInfo below, so
			/// that id belongs to two descendant sets with different group lists.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new() {
				new(IfcObjectDefinitionEnum.IfcFlowSegment),
				new(IfcObjectDefinitionEnum.IfcCableCarrierSegment),
				new(IfcObjectDefinitionEnum.IfcCableSegment),
				new(IfcObjectDefinitionEnum.IfcConveyorSegment),
				new(IfcObjectDefinitionEnum.IfcDuctSegment),
				new(IfcObjectDefinitionEnum.IfcPipeSegment),
			};

			/// <summary>
			/// Same argument layout as the pump Info, but with three versions: IFC2X3, IFC4 and
			/// IFC4X3_ADD2.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3_ADD2), default, _groups);
		}

		/// <summary>
		/// Tables for IfcCableCarrierSegment alone. They extend the flow segment tables with a
		/// predefined-type path and cable-carrier property sets.
		/// </summary>
		private static class IfcCableCarrierSegmentInfo
		{
			/// <summary>
			/// The predefined-type path takes the slot that the pump list gives to the
			/// distribution-system path, as the last of five entries.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
				new(new FullPropertyPathId[] {
					new(EntityPropertyPathEnum.IfcObjectDefinition_ObjectType),
					new(EntityPropertyPathEnum.IfcObject_Name),
					new(EntityPropertyPathEnum.IfcProduct_ObjectPlacement),
					new(EntityPropertyPathEnum.IfcElement_Tag),
					new(EntityPropertyPathEnum.IfcCableCarrierSegment_PredefinedType)});

			/// <summary>
			/// Opens with seven Pset_CableCarrierSegmentType sets. Each has its own constraint
			/// value except Common, which shares Xb49a920b with Pset_Condition and
			/// Pset_ServiceLife. The remaining sets match the flow segment groups plus
			/// Pset_RailwayCableCarrier. As in the other classes, a new entry needs both a PsetInfo
			/// path list and a constraint value, and this field must stay after _entityPaths.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new(new DeclarationTable.PropertyGroup[] {
				new(_entityPaths, null),
				new(PsetInfo.PathsCableCarrierSegmentTypeCableLadderSegment, ObjectDefConstraints.X0fd11ce0), // Pset_CableCarrierSegmentTypeCableLadderSegment
				new(PsetInfo.PathsCableCarrierSegmentTypeCableTraySegment, ObjectDefConstraints.X841f7887), // Pset_CableCarrierSegmentTypeCableTraySegment
				new(PsetInfo.PathsCableCarrierSegmentTypeCableTrunkingSegment, ObjectDefConstraints.X1fe82da2), // Pset_CableCarrierSegmentTypeCableTrunkingSegment
				new(PsetInfo.PathsCableCarrierSegmentTypeCatenaryWire, ObjectDefConstraints.X51d011dc), // Pset_CableCarrierSegmentTypeCatenaryWire
				new(PsetInfo.PathsCableCarrierSegmentTypeCommon, ObjectDefConstraints.Xb49a920b), // Pset_CableCarrierSegmentTypeCommon
				new(PsetInfo.PathsCableCarrierSegmentTypeConduitSegment, ObjectDefConstraints.X123f3d18), // Pset_CableCarrierSegmentTypeConduitSegment
				new(PsetInfo.PathsCableCarrierSegmentTypeDropper, ObjectDefConstraints.Xb0ae993c), // Pset_CableCarrierSegmentTypeDropper
				new(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), // Pset_Condition
				new(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), // Pset_ConstructionAdministration
				new(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), // Pset_ConstructionOccurence
				new(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), // Pset_DistributionFlowElementCommon
				new(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), // Pset_Draughting
				new(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), // Pset_DuctConnection
				new(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), // Pset_ElectricalDeviceCommon
				new(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), // Pset_ElementKinematics
				new(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), // Pset_ElementShading
				new(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), // Pset_EnergyRequirements
				new(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), // Pset_EnvironmentalCondition
				new(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), // Pset_EnvironmentalEmissions
				new(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), // Pset_EnvironmentalImpactIndicators
				new(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), // Pset_EnvironmentalImpactValues
				new(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), // Pset_FireRatingProperties
				new(PsetInfo.PathsFlowSegmentDuctSegment, ObjectDefConstraints.X3d587489), // Pset_FlowSegmentDuctSegment
				new(PsetInfo.PathsFlowSegmentPipeSegment, ObjectDefConstraints.X3d587489), // Pset_FlowSegmentPipeSegment
				new(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), // Pset_InstallationOccurrence
				new(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceStrategy
				new(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceTriggerCondition
				new(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceTriggerDuration
				new(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), // Pset_MaintenanceTriggerPerformance
				new(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), // Pset_ManufacturerOccurrence
				new(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), // Pset_ManufacturerTypeInformation
				new(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), // Pset_PackingInstructions
				new(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), // Pset_PipeConnection
				new(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), // Pset_PipeConnectionFlanged
				new(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), // Pset_ProductRequirements
				new(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), // Pset_QuantityTakeOff
				new(PsetInfo.PathsRailwayCableCarrier, ObjectDefConstraints.X6e8050bf), // Pset_RailwayCableCarrier
				new(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), // Pset_Reliability
				new(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), // Pset_RepairOccurrence
				new(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), // Pset_Risk
				new(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), // Pset_ServiceLife
				new(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), // Pset_Tolerance
				new(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), // Pset_Uncertainty
				new(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), // Pset_Warranty
			});

			/// <summary>
			/// Holds only the cable carrier segment id, so this Info covers one object definition,
			/// unlike the flow segment set that also contains it.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new() {
				new(IfcObjectDefinitionEnum.IfcCableCarrierSegment),
			};

			/// <summary>
			/// Same layout as the pump Info, with versions IFC4 and IFC4X3_ADD2. It is declared
			/// last for the same initialization-order reason.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new(_descendants, new(IfcVersion.IFC4, IfcVersion.IFC4X3_ADD2), default, _groups);
		}
	}
}
#pragma warning restore CA1008, CS0649, IDE0040, IDE0079, IDE1006, RCS1032, RCS1090
