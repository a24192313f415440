/*
 * Declares, as static read-only tables, the property layout of three IFC distribution element
 * kinds: the generic flow element, the chamber element and the energy conversion device. Each
 * nested holder builds its data through field initializers, in this order: a list of entity
 * property paths, then a list of property groups, then a set of object ids the entry covers, and
 * finally an ObjectDefInfo that bundles these with a version tag. Each property group pairs a path
 * list from PsetInfo with a value from ObjectDefConstraints. Beyond these constructor calls
 * nothing is computed, and no field in this file is written after initialization.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc {

	public static partial class ObjectInfo {

		/// <summary>
		/// Holder for the flow element entry. Its id set is the broadest here: it covers itself,
		/// the chamber element, the energy conversion device and every other listed subtype. As a
		/// nested class with no access modifier it is private to ObjectInfo, so only code inside
		/// ObjectInfo's partial parts can reach its Info field. Its field initializers run in
		/// textual order when the type is first initialized, so each field may only rely on fields
		/// declared above it.
		/// </summary>
		static class IfcDistributionFlowElementInfo {
			/// <summary>
			/// Entity-level paths used by the first group: attributes, quantities, materials and
			/// parts. The array is wrapped rather than exposed, so readers get a view they cannot
			/// add to or replace items in. Nothing else holds the array, so the list stays fixed.
			/// Unlike the chamber element entry below, this list has no Relationships_Types path.
			/// </summary>
			static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId( EntityPropertyPathEnum.Attributes ),
				new FullPropertyPathId( EntityPropertyPathEnum.Quantities ),
				new FullPropertyPathId( EntityPropertyPathEnum.Materials ),
				new FullPropertyPathId( EntityPropertyPathEnum.Parts )
			});

			/// <summary>
			/// Property groups kept in declaration order. The first pairs the entity paths with a
			/// null constraint, and every later group pairs one PsetInfo path list with an
			/// ObjectDefConstraints value. Several groups share one constraint; for example
			/// DistributionFlowElementCommon, Draughting and DuctConnection all use X3d587489. This
			/// field must stay below _entityPaths: moved above it, the first group would be built
			/// while _entityPaths is still null. This list has no ElementSize group, which the
			/// other two entries both include.
			/// </summary>
			static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup( _entityPaths, null ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940 )
			});

			/// <summary>
			/// Ids covered by this entry: the flow element itself, intermediate kinds such as
			/// IfcFlowController, IfcFlowFitting, IfcFlowSegment and IfcFlowTerminal, and the
			/// concrete kinds under each. The collection initializer calls HashSet.Add for each
			/// item, so a repeated id would be dropped silently rather than raise an error. Lookups
			/// depend on ObjectId's equality and hash code. Every id in the energy conversion set
			/// below also appears here, as does the chamber element id. Adding a new subtype means
			/// updating each set that should contain it.
			/// </summary>
			static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> { new ObjectId(IfcObjectDefinitionEnum.IfcDistributionFlowElement), new ObjectId(IfcObjectDefinitionEnum.IfcDistributionChamberElement), new ObjectId(IfcObjectDefinitionEnum.IfcEnergyConversionDevice), new ObjectId(IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery), new ObjectId(IfcObjectDefinitionEnum.IfcBoiler), new ObjectId(IfcObjectDefinitionEnum.IfcBurner), new ObjectId(IfcObjectDefinitionEnum.IfcChiller), new ObjectId(IfcObjectDefinitionEnum.IfcCoil), new ObjectId(IfcObjectDefinitionEnum.IfcCondenser), new ObjectId(IfcObjectDefinitionEnum.IfcCooledBeam), new ObjectId(IfcObjectDefinitionEnum.IfcCoolingTower), new ObjectId(IfcObjectDefinitionEnum.IfcElectricGenerator), new ObjectId(IfcObjectDefinitionEnum.IfcElectricMotor), new ObjectId(IfcObjectDefinitionEnum.IfcEngine), new ObjectId(IfcObjectDefinitionEnum.IfcEvaporativeCooler), new ObjectId(IfcObjectDefinitionEnum.IfcEvaporator), new ObjectId(IfcObjectDefinitionEnum.IfcHeatExchanger), new ObjectId(IfcObjectDefinitionEnum.IfcHumidifier), new ObjectId(IfcObjectDefinitionEnum.IfcMotorConnection), new ObjectId(IfcObjectDefinitionEnum.IfcSolarDevice), new ObjectId(IfcObjectDefinitionEnum.IfcTransformer), new ObjectId(IfcObjectDefinitionEnum.IfcTubeBundle), new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryEquipment), new ObjectId(IfcObjectDefinitionEnum.IfcFlowController), new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminalBox), new ObjectId(IfcObjectDefinitionEnum.IfcDamper), new ObjectId(IfcObjectDefinitionEnum.IfcDistributionBoard), new ObjectId(IfcObjectDefinitionEnum.IfcElectricTimeControl), new ObjectId(IfcObjectDefinitionEnum.IfcFlowMeter), new ObjectId(IfcObjectDefinitionEnum.IfcProtectiveDevice), new ObjectId(IfcObjectDefinitionEnum.IfcSwitchingDevice), new ObjectId(IfcObjectDefinitionEnum.IfcValve), new ObjectId(IfcObjectDefinitionEnum.IfcFlowFitting), new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierFitting), new ObjectId(IfcObjectDefinitionEnum.IfcCableFitting), new ObjectId(IfcObjectDefinitionEnum.IfcDuctFitting), new ObjectId(IfcObjectDefinitionEnum.IfcJunctionBox), new ObjectId(IfcObjectDefinitionEnum.IfcPipeFitting), new ObjectId(IfcObjectDefinitionEnum.IfcFlowMovingDevice), new ObjectId(IfcObjectDefinitionEnum.IfcCompressor), new ObjectId(IfcObjectDefinitionEnum.IfcFan), new ObjectId(IfcObjectDefinitionEnum.IfcPump), new ObjectId(IfcObjectDefinitionEnum.IfcFlowSegment), new ObjectId(IfcObjectDefinitionEnum.IfcCableCarrierSegment), new ObjectId(IfcObjectDefinitionEnum.IfcCableSegment), new ObjectId(IfcObjectDefinitionEnum.IfcConveyorSegment), new ObjectId(IfcObjectDefinitionEnum.IfcDuctSegment), new ObjectId(IfcObjectDefinitionEnum.IfcPipeSegment), new ObjectId(IfcObjectDefinitionEnum.IfcFlowStorageDevice), new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice), new ObjectId(IfcObjectDefinitionEnum.IfcTank), new ObjectId(IfcObjectDefinitionEnum.IfcFlowTerminal), new ObjectId(IfcObjectDefinitionEnum.IfcAirTerminal), new ObjectId(IfcObjectDefinitionEnum.IfcAudioVisualAppliance), new ObjectId(IfcObjectDefinitionEnum.IfcCommunicationsAppliance), new ObjectId(IfcObjectDefinitionEnum.IfcElectricAppliance), new ObjectId(IfcObjectDefinitionEnum.IfcFireSuppressionTerminal), new ObjectId(IfcObjectDefinitionEnum.IfcLamp), new ObjectId(IfcObjectDefinitionEnum.IfcLightFixture), new ObjectId(IfcObjectDefinitionEnum.IfcLiquidTerminal), new ObjectId(IfcObjectDefinitionEnum.IfcMedicalDevice), new ObjectId(IfcObjectDefinitionEnum.IfcMobileTelecommunicationsAppliance), new ObjectId(IfcObjectDefinitionEnum.IfcOutlet), new ObjectId(IfcObjectDefinitionEnum.IfcSanitaryTerminal), new ObjectId(IfcObjectDefinitionEnum.IfcSignal), new ObjectId(IfcObjectDefinitionEnum.IfcSpaceHeater), new ObjectId(IfcObjectDefinitionEnum.IfcStackTerminal), new ObjectId(IfcObjectDefinitionEnum.IfcWasteTerminal), new ObjectId(IfcObjectDefinitionEnum.IfcFlowTreatmentDevice), new ObjectId(IfcObjectDefinitionEnum.IfcDuctSilencer), new ObjectId(IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDevice), new ObjectId(IfcObjectDefinitionEnum.IfcFilter), new ObjectId(IfcObjectDefinitionEnum.IfcInterceptor) };

			/// <summary>
			/// Combines the id set, a version tag built from Ifc2x3, Ifc4 and Ifc4x3, a default
			/// second tag and the group list into the one public value of this holder. It is
			/// declared last so that _descendants and _groups are already assigned when the
			/// constructor runs; placed earlier, it would receive null for them. The other two
			/// entries in this file use the same three versions and the same default tag.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag( IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3 ),
				default(IfcVersionTag),
				_groups
			);
		}

		/// <summary>
		/// Holder for the chamber element entry. It is built the same way as the flow element
		/// holder, but its property layout is wider and its id set holds only its own kind. Its
		/// group list uses several constraint values that no other holder here uses.
		/// </summary>
		static class IfcDistributionChamberElementInfo {
			/// <summary>
			/// The same four entity paths as the flow element, plus Relationships_Types as a fifth;
			/// this is the only entry in the file that includes it.
			/// </summary>
			static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId( EntityPropertyPathEnum.Attributes ),
				new FullPropertyPathId( EntityPropertyPathEnum.Quantities ),
				new FullPropertyPathId( EntityPropertyPathEnum.Materials ),
				new FullPropertyPathId( EntityPropertyPathEnum.Parts ),
				new FullPropertyPathId( EntityPropertyPathEnum.Relationships_Types )
			});

			/// <summary>
			/// Starts like the flow element list, then adds DistributionChamberElementCommon and
			/// one group per chamber type, from FormedDuct to ValveChamber. Each type group has its
			/// own constraint value, none repeated. All constraints go to the same constructor
			/// parameter, so swapping two names would still compile and silently pair a path list
			/// with a different constraint. ElementSize also appears here, after ElementShading. As
			/// above, the first group reads _entityPaths, which has to be declared earlier.
			/// </summary>
			static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup( _entityPaths, null ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionChamberElementCommon, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionChamberElementTypeFormedDuct, ObjectDefConstraints.X59b7e06b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionChamberElementTypeInspectionChamber, ObjectDefConstraints.X14dc6402 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionChamberElementTypeInspectionPit, ObjectDefConstraints.Xccb7c166 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionChamberElementTypeManhole, ObjectDefConstraints.X902ffd9a ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionChamberElementTypeMeterChamber, ObjectDefConstraints.X8ce3cd7d ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionChamberElementTypeSump, ObjectDefConstraints.Xbd91582c ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionChamberElementTypeTrench, ObjectDefConstraints.X94af6ea7 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionChamberElementTypeValveChamber, ObjectDefConstraints.X5ba80c5a ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940 )
			});

			/// <summary>
			/// Holds only the chamber element's own id, so this entry covers no subtypes. The same
			/// id also sits in the flow element set, so a membership test for it succeeds against
			/// both sets.
			/// </summary>
			static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> { new ObjectId(IfcObjectDefinitionEnum.IfcDistributionChamberElement) };

			/// <summary>
			/// Wraps this holder's data with the same version tag and default tag as the flow
			/// element entry. Declaration order matters for the same reason as above: Info reads
			/// both fields declared above it, and would receive null if moved before them.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag( IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3 ),
				default(IfcVersionTag),
				_groups
			);
		}

		/// <summary>
		/// Holder for the energy conversion device entry. Its id set lies between the other two:
		/// broader than the chamber element's and fully contained in the flow element's. The layout
		/// differs from the flow element's only by the groups listed below.
		/// </summary>
		static class IfcEnergyConversionDeviceInfo {
			/// <summary>
			/// The same four entity paths as the flow element entry, without Relationships_Types.
			/// It is a separate array, so this entry shares no list instance with the other
			/// holders.
			/// </summary>
			static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] {
				new FullPropertyPathId( EntityPropertyPathEnum.Attributes ),
				new FullPropertyPathId( EntityPropertyPathEnum.Quantities ),
				new FullPropertyPathId( EntityPropertyPathEnum.Materials ),
				new FullPropertyPathId( EntityPropertyPathEnum.Parts )
			});

			/// <summary>
			/// Matches the flow element groups plus four more: ElementSize and three groups
			/// specific to this kind (Coil, SpaceHeaterPanel and SpaceHeaterSectional), each paired
			/// with X3d587489. The order otherwise follows the flow element list, so comparing the
			/// two lists shows exactly these four additions. The first group again needs
			/// _entityPaths to be assigned already.
			/// </summary>
			static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup( _entityPaths, null ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnergyConversionDeviceCoil, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489 ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf ),
				new DeclarationTable.PropertyGroup( PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940 )
			});

			/// <summary>
			/// The energy conversion device itself and the concrete kinds below it, from
			/// IfcAirToAirHeatRecovery to IfcUnitaryEquipment. Each of these ids is also in the
			/// flow element set. As with that set, HashSet.Add would drop duplicates silently, and
			/// membership depends on ObjectId equality.
			/// </summary>
			static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> { new ObjectId(IfcObjectDefinitionEnum.IfcEnergyConversionDevice), new ObjectId(IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery), new ObjectId(IfcObjectDefinitionEnum.IfcBoiler), new ObjectId(IfcObjectDefinitionEnum.IfcBurner), new ObjectId(IfcObjectDefinitionEnum.IfcChiller), new ObjectId(IfcObjectDefinitionEnum.IfcCoil), new ObjectId(IfcObjectDefinitionEnum.IfcCondenser), new ObjectId(IfcObjectDefinitionEnum.IfcCooledBeam), new ObjectId(IfcObjectDefinitionEnum.IfcCoolingTower), new ObjectId(IfcObjectDefinitionEnum.IfcElectricGenerator), new ObjectId(IfcObjectDefinitionEnum.IfcElectricMotor), new ObjectId(IfcObjectDefinitionEnum.IfcEngine), new ObjectId(IfcObjectDefinitionEnum.IfcEvaporativeCooler), new ObjectId(IfcObjectDefinitionEnum.IfcEvaporator), new ObjectId(IfcObjectDefinitionEnum.IfcHeatExchanger), new ObjectId(IfcObjectDefinitionEnum.IfcHumidifier), new ObjectId(IfcObjectDefinitionEnum.IfcMotorConnection), new ObjectId(IfcObjectDefinitionEnum.IfcSolarDevice), new ObjectId(IfcObjectDefinitionEnum.IfcTransformer), new ObjectId(IfcObjectDefinitionEnum.IfcTubeBundle), new ObjectId(IfcObjectDefinitionEnum.IfcUnitaryEquipment) };

			/// <summary>
			/// Bundles this holder's id set, the shared three-version tag, the default tag and its
			/// groups. It must stay after _descendants and _groups, or the constructor would
			/// receive null for them.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag( IfcVersion.Ifc2x3, IfcVersion.Ifc4, IfcVersion.Ifc4x3 ),
				default(IfcVersionTag),
				_groups
			);
		}

	}
}
