/*
 * Declares static lookup records for four IFC entity types (lamp, light fixture, liquid terminal
 * and medical device) inside the partial ObjectInfo class. Each private nested class builds its
 * data in field order. First comes a read-only list of entity-level property paths. Next is a
 * read-only list of property groups that puts those paths first and then pairs PsetInfo path sets
 * with ObjectDefConstraints values. Last is a one-entry ObjectId set. Its public Info field
 * bundles these with IFC version tags into a DeclarationTable.ObjectDefInfo. There are no methods;
 * all state comes from static field initializers.
 */
namespace Obtevia.MicroIfc
{

	public static partial class ObjectInfo
	{

		/// <summary>
		/// Holds the declaration record for IfcLamp. Because the class is private and nested, only
		/// code inside ObjectInfo can read its Info field. The field order matters because C# runs
		/// static initializers top to bottom. _entityPaths must exist before _groups wraps it, and
		/// both _groups and _descendants must exist before Info is built. If any were moved below
		/// its user, that user would capture null instead of the collection.
		/// </summary>
		private static class IfcLampInfo
		{
			/// <summary>
			/// Five entity-level paths: global id, name path, name, tag and the lamp-specific
			/// predefined type. The first four are the same paths in the same order in all four
			/// classes here; only the last entry changes per entity. The array exists only inside
			/// the ReadOnlyCollection, so holders of this field cannot replace its elements.
			/// </summary>
			private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_GLOBAL_ID), new FullPropertyPathId(EntityPropertyPathEnum.EX_NAME_PATH), new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_NAME), new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_TAG), new FullPropertyPathId(EntityPropertyPathEnum.EX_NAMED_PROPERTY_PREDEFINED_TYPE_LAMP), });
			/// <summary>
			/// Thirty-eight groups in the order the record will hold them: the entity paths first
			/// with a null constraint, then 37 property-set groups, each paired with an
			/// ObjectDefConstraints value. After the entity group, entries follow alphabetical
			/// order of the PsetInfo names. PathsLampTypeCommon, the only lamp-specific set, sits
			/// between InstallationOccurrence and MaintenanceStrategy with constraint Xb49a920b.
			/// Every other set and its constraint matches the liquid terminal list one for one.
			/// </summary>
			private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsLampTypeCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), });
			/// <summary>
			/// A set holding only the IfcLamp id, passed to ObjectDefInfo as its first argument.
			/// Because it is a HashSet, adding the same id twice would still leave one entry.
			/// </summary>
			private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId> { new ObjectId(IfcObjectDefinitionEnum.IfcLamp) };
		
			/// <summary>
			/// The record ObjectInfo reads for this entity. It is built from the three fields
			/// above, an IfcVersionTag naming IFC4 and IFC4x3, and a default IfcVersionTag as the
			/// third argument. Since it is initialized last, every field it captures already holds
			/// its final collection.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Declaration record for IfcLightFixture, with the same layout as IfcLampInfo. The same
		/// top-to-bottom initializer rule applies, so _entityPaths, _groups and _descendants must
		/// stay above Info and in this order.
		/// </summary>
		private static class IfcLightFixtureInfo
		{
			/// <summary>
			/// Matches the lamp paths except for the last entry, which selects the light-fixture
			/// predefined type. Global id, name path, name and tag keep the same positions.
			/// </summary>
			private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_GLOBAL_ID), new FullPropertyPathId(EntityPropertyPathEnum.EX_NAME_PATH), new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_NAME), new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_TAG), new FullPropertyPathId(EntityPropertyPathEnum.EX_NAMED_PROPERTY_PREDEFINED_TYPE_LIGHT_FIXTURE), });
			/// <summary>
			/// Thirty-nine groups: the lamp list with PathsLampTypeCommon swapped for
			/// PathsLightFixtureTypeCommon (Xb49a920b), plus PathsLightFixtureTypeSecurityLighting
			/// placed right after it. That extra entry carries Xb6d26f58, a constraint no other
			/// group in this file uses. Each class lists its own copy of the shared pairs, so
			/// changing a shared set's constraint here does not change it for the other three
			/// classes.
			/// </summary>
			private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsLightFixtureTypeCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsLightFixtureTypeSecurityLighting, ObjectDefConstraints.Xb6d26f58), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), });
			/// <summary>
			/// A one-entry set holding only the IfcLightFixture id, passed first to ObjectDefInfo
			/// just as in the lamp class.
			/// </summary>
			private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId> { new ObjectId(IfcObjectDefinitionEnum.IfcLightFixture) };
		
			/// <summary>
			/// Uses the same two-version IfcVersionTag as the lamp record (IFC4 and IFC4x3) and the
			/// same default third argument. It differs from the lamp record only in the three
			/// fields it wraps.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Declaration record for IfcLiquidTerminal, laid out like the lamp class with the same
		/// initializer order. It differs in having no entity-specific property set and in the
		/// version tag it passes.
		/// </summary>
		private static class IfcLiquidTerminalInfo
		{
			/// <summary>
			/// Entity paths ending in the liquid-terminal predefined type. The first four entries
			/// match the other three classes position by position.
			/// </summary>
			private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_GLOBAL_ID), new FullPropertyPathId(EntityPropertyPathEnum.EX_NAME_PATH), new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_NAME), new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_TAG), new FullPropertyPathId(EntityPropertyPathEnum.EX_NAMED_PROPERTY_PREDEFINED_TYPE_LIQUID_TERMINAL), });
			/// <summary>
			/// Thirty-seven groups: the entity group plus the 36 property sets shared by all four
			/// classes in this file, each with the same constraint it has elsewhere. Because this
			/// list holds only the common core, comparing it with another class's list shows that
			/// class's own additions. For example, the lamp adds one set, giving 38, and the light
			/// fixture adds two, giving 39.
			/// </summary>
			private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), });
			/// <summary>
			/// A one-entry set holding only the IfcLiquidTerminal id.
			/// </summary>
			private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId> { new ObjectId(IfcObjectDefinitionEnum.IfcLiquidTerminal) };
		
			/// <summary>
			/// Unlike the other three records, its IfcVersionTag is built from IFC4x3 alone instead
			/// of the IFC4 and IFC4x3 pair. The third argument is still default(IfcVersionTag), and
			/// the groups list is passed in the same last position.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
		}

		/// <summary>
		/// Declaration record for IfcMedicalDevice. It has the same layout and the same
		/// top-to-bottom initializer order as the lamp class, so the three private fields must stay
		/// above Info.
		/// </summary>
		private static class IfcMedicalDeviceInfo
		{
			/// <summary>
			/// Entity paths ending in the medical-device predefined type. The other four paths are
			/// identical to those of the other classes.
			/// </summary>
			private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId> _entityPaths = new global::System.Collections.ObjectModel.ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[] { new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_GLOBAL_ID), new FullPropertyPathId(EntityPropertyPathEnum.EX_NAME_PATH), new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_NAME), new FullPropertyPathId(EntityPropertyPathEnum.EX_PROPERTY_TAG), new FullPropertyPathId(EntityPropertyPathEnum.EX_NAMED_PROPERTY_PREDEFINED_TYPE_MEDICAL_DEVICE), });
			/// <summary>
			/// Thirty-eight groups: the shared core from the liquid terminal list plus
			/// PathsMedicalDeviceTypeCommon with Xb49a920b. The new set is inserted between
			/// ManufacturerTypeInformation and PackingInstructions, which keeps the alphabetical
			/// run intact. Like the lamp and light-fixture type-common sets, this entity-specific
			/// set is paired with Xb49a920b.
			/// </summary>
			private static readonly global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new global::System.Collections.ObjectModel.ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] { new DeclarationTable.PropertyGroup(_entityPaths, null), new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionOccurence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsFlowTerminalAirTerminal, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsInstallationOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940), new DeclarationTable.PropertyGroup(PsetInfo.PathsMedicalDeviceTypeCommon, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489), new DeclarationTable.PropertyGroup(PsetInfo.PathsRepairOccurrence, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad), new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b), new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf), new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940), });
			/// <summary>
			/// A one-entry set holding only the IfcMedicalDevice id.
			/// </summary>
			private static readonly global::System.Collections.Generic.HashSet<ObjectId> _descendants = new global::System.Collections.Generic.HashSet<ObjectId> { new ObjectId(IfcObjectDefinitionEnum.IfcMedicalDevice) };
		
			/// <summary>
			/// Built with the IFC4 and IFC4x3 version pair and a default third tag, matching the
			/// lamp and light-fixture records. It is the only member of this class visible outside
			/// it, and only within ObjectInfo.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new IfcVersionTag(IfcVersion.IFC4, IfcVersion.IFC4x3), default(IfcVersionTag), _groups);
		}

	}

}
