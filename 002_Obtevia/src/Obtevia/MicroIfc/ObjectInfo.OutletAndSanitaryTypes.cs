/*
 * Declares, for four IFC type entities, which property paths and property sets ObjectInfo attaches
 * to each, and under which IFC schema versions each entity is declared. Each nested static class
 * follows one pattern: an entity-path list, a group list that puts those paths first and then
 * pairs PsetInfo path collections with ObjectDefConstraints members, a one-element descendant set,
 * and a public Info that bundles them into a DeclarationTable.ObjectDefInfo. The fields inside a
 * class depend on one another, and static initializers run in textual order, so Info has to stay
 * last. Only ObjectInfo can reach these classes, because they are private nested types of this
 * partial class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Declaration for IfcMedicalDeviceType. Its only type-specific property set is
		/// MedicalDeviceTypeCommon. The other 33 sets, and the constraint paired with each, repeat
		/// in the same order in all three classes below. Each class lists its own pairings, so
		/// changing the constraint of a shared set here leaves the other classes unchanged, and
		/// such a change has to be made in every class.
		/// </summary>
		private static class IfcMedicalDeviceTypeInfo
		{
			/// <summary>
			/// Six entity-level paths. The first five (ObjectType, Representations,
			/// ObjectPlacement, IsTypedBy, HasAssociations) are identical in all four classes, and
			/// only the last, PredefinedType, belongs to this entity. The ReadOnlyCollection
			/// wrapper lets holders of the collection read entries but not add, remove or replace
			/// them. The wrapped array is not stored anywhere else.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct__ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProductRepresentation__Representations),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct__ObjectPlacement),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition__IsTypedBy),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition__HasAssociations),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcMedicalDeviceType__PredefinedType)
			});
			/// <summary>
			/// Holds 35 groups: the entity paths first, then 34 property sets listed in
			/// alphabetical order of their names. The entity group is the only one given null
			/// instead of an ObjectDefConstraints member. _entityPaths must stay declared above
			/// this field. Static field initializers run top to bottom, so if it were moved below,
			/// it would still be null when this array is built.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMedicalDeviceTypeCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});
			/// <summary>
			/// Contains only this entity's own ObjectId and names no other entity. The set stays
			/// private and is reachable only through the Info object built from it below.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcMedicalDeviceType)
			};
			/// <summary>
			/// Bundles the descendant set, the version tag, a third argument left at its default
			/// value, and the group list. Because it reads _descendants and _groups, it must remain
			/// the last initializer in the class. The tag names IFC4 and IFC4X3 and leaves out the
			/// IFC2X3 that the outlet and sanitary classes include.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4X3), default, _groups);
		}

		/// <summary>
		/// Declaration for IfcMobileTelecommunicationsApplianceType, laid out like the medical
		/// device class. It has ten type-specific property sets instead of one: a Common set plus
		/// nine named after particular kinds of appliance.
		/// </summary>
		private static class IfcMobileTelecommunicationsApplianceTypeInfo
		{
			/// <summary>
			/// Matches the entity paths of the other classes except for the final PredefinedType
			/// path, which belongs to IfcMobileTelecommunicationsApplianceType. Keeping the first
			/// five identical across classes lets a reader compare the classes line by line.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct__ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProductRepresentation__Representations),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct__ObjectPlacement),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition__IsTypedBy),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition__HasAssociations),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcMobileTelecommunicationsApplianceType__PredefinedType)
			});
			/// <summary>
			/// Holds 44 groups: the entity paths first, then the 33 shared property sets with the
			/// ten appliance sets inserted in alphabetical position after
			/// ManufacturerTypeInformation. Each of the nine kind-specific sets is paired with a
			/// constraint name used by no other group in this document. The Common set shares
			/// X6e8050bf with sets such as ConstructionAdministration, Tolerance and Uncertainty.
			/// As in every class, the entity group comes first with null and must be declared after
			/// _entityPaths.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTelecommunicationsApplianceTypeAccessPoint, ObjectDefConstraints.Xdbf3050d),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTelecommunicationsApplianceTypeBasebandUnit, ObjectDefConstraints.Xfe52d166),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTelecommunicationsApplianceTypeBaseTransceiverStation, ObjectDefConstraints.X988cc6ea),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTelecommunicationsApplianceTypeCommon, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTelecommunicationsApplianceTypeEUtranNodeB, ObjectDefConstraints.X7c7fa775),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTelecommunicationsApplianceTypeMasterUnit, ObjectDefConstraints.X92dd44d9),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTelecommunicationsApplianceTypeMobileSwitchingCenter, ObjectDefConstraints.X522e7e61),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTelecommunicationsApplianceTypeMSCServer, ObjectDefConstraints.X9e117675),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTeleCommunicationsApplianceTypeRemoteRadioUnit, ObjectDefConstraints.Xcbeec33d),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMobileTelecommunicationsApplianceTypeRemoteUnit, ObjectDefConstraints.X83a912a6),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});
			/// <summary>
			/// Contains only the IfcMobileTelecommunicationsApplianceType ObjectId. No other entity
			/// is listed, so the set has exactly one element.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcMobileTelecommunicationsApplianceType)
			};
			/// <summary>
			/// The version tag names IFC4X3 alone, the fewest of the four classes. The other
			/// arguments follow the same pattern as the medical device Info, and this line must
			/// also stay after the fields it reads.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4X3), default, _groups);
		}

		/// <summary>
		/// Declaration for IfcOutletType. Its only type-specific property set is OutletTypeCommon.
		/// That set is paired with X4eebe940, the same constraint that ElectricalDeviceCommon,
		/// ManufacturerTypeInformation and Warranty use in this class.
		/// </summary>
		private static class IfcOutletTypeInfo
		{
			/// <summary>
			/// The first five entity paths are shared with the other classes. The sixth is
			/// IfcOutletType's own PredefinedType path. Apart from that last path, changes here
			/// should stay in step with the other classes, since every class keeps its own copy of
			/// the five.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct__ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProductRepresentation__Representations),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct__ObjectPlacement),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition__IsTypedBy),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition__HasAssociations),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcOutletType__PredefinedType)
			});
			/// <summary>
			/// Holds 35 groups, the same count as the medical device class: the entity paths first,
			/// then the 33 shared sets with OutletTypeCommon placed alphabetically between
			/// ManufacturerTypeInformation and PackingInstructions. The entity group alone carries
			/// null. All other groups reuse constraint names that appear elsewhere in this
			/// document.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsOutletTypeCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});
			/// <summary>
			/// Contains only the IfcOutletType ObjectId. Like every descendant set here, it is
			/// private and only handed to the Info constructor below.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcOutletType)
			};
			/// <summary>
			/// The version tag names IFC2X3, IFC4 and IFC4X3, the widest of the four classes and
			/// the same as the sanitary terminal class. Info reads the group and descendant fields,
			/// so it must stay last among the initializers.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), default, _groups);
		}

		/// <summary>
		/// Declaration for IfcSanitaryTerminalType. It has eleven type-specific property sets: a
		/// Common set plus ten named after fixtures such as Bath, Shower, Sink and WCSeat.
		/// </summary>
		private static class IfcSanitaryTerminalTypeInfo
		{
			/// <summary>
			/// The shared five entity paths come first, followed by IfcSanitaryTerminalType's
			/// PredefinedType path. This is the only entry that differs from the other classes'
			/// lists.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct__ObjectType),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProductRepresentation__Representations),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcProduct__ObjectPlacement),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition__IsTypedBy),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcObjectDefinition__HasAssociations),
				new FullPropertyPathId(EntityPropertyPathEnum.IfcSanitaryTerminalType__PredefinedType)
			});
			/// <summary>
			/// Holds 45 groups, the most in this document: the entity paths first, then the 33
			/// shared sets with the eleven sanitary sets inserted after Risk and before ServiceLife
			/// in alphabetical order. Each of the ten fixture-specific sets is paired with a
			/// constraint name found nowhere else here. The Common set uses Xb49a920b, as
			/// Condition, ServiceLife and the two EnvironmentalImpact sets do.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[]
			{
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeBath, ObjectDefConstraints.X3296f91a),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeBidet, ObjectDefConstraints.X942633db),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeCistern, ObjectDefConstraints.X50c40347),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeCommon, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeSanitaryFountain, ObjectDefConstraints.Xa495f5a8),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeShower, ObjectDefConstraints.X2bfa0f84),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeSink, ObjectDefConstraints.Xa1f0e77a),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeToiletPan, ObjectDefConstraints.X691494f4),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeUrinal, ObjectDefConstraints.X9b753189),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeWashHandBasin, ObjectDefConstraints.Xdc49b526),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsSanitaryTerminalTypeWCSeat, ObjectDefConstraints.Xc2f77de4),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
			});
			/// <summary>
			/// Contains only the IfcSanitaryTerminalType ObjectId, a one-element set like the other
			/// three descendant sets.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcSanitaryTerminalType)
			};
			/// <summary>
			/// The version tag lists IFC2X3, IFC4 and IFC4X3, matching the outlet class. As the
			/// last initializer, it receives _descendants and _groups after both are built, so
			/// moving it above either field would pass null to the constructor.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4, IfcVersion.IFC4X3), default, _groups);
		}
	}
}
