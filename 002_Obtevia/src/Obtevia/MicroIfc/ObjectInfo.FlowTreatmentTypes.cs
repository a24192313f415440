/*
 * Declares static metadata records for four IFC distribution type objects, which the enclosing
 * ObjectInfo partial class can look up. Each nested class builds its record in three steps. First
 * comes a fixed list of entity attribute paths. Next is a list of property groups that pairs that
 * list, and a series of shared PsetInfo path lists, with ObjectDefConstraints values or null. Last
 * is a one-element set of object ids. These feed one DeclarationTable.ObjectDefInfo, together with
 * the IFC schema versions the type applies to. All data is built once by static field
 * initializers, which C# runs in textual order within each class, so every field must stay below
 * the fields it reads.
 */
namespace Obtevia.MicroIfc;

using System.Collections.Generic;
using System.Collections.ObjectModel;

/// <summary>
/// IFC object infos
/// </summary>
public static partial class ObjectInfo
{
	/// <summary>
	/// Holds the declaration for IfcDuctSilencerType. Because this class is private and nested, its
	/// public Info field is reachable only from code inside ObjectInfo. The three sibling classes
	/// below repeat this layout field for field. They differ only in the PredefinedType path, the
	/// pset groups, the object id and the schema versions.
	/// </summary>
	private static class IfcDuctSilencerTypeInfo
	{
		/// <summary>
		/// Entity attribute paths in a fixed order. The first five entries are identical in all
		/// four classes, and only the last, the type's own PredefinedType path, differs. The
		/// ReadOnlyCollection wrapper stops holders of this list from adding or removing entries
		/// through it. It is declared first because _groups reads it during static initialization;
		/// placed below _groups, it would still be null when the first group is built.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
			new ReadOnlyCollection<FullPropertyPathId>(
			[
				new((EntityPropertyPathEnum)79), // IfcRoot.GlobalId in IfcRoot
				new((EntityPropertyPathEnum)33), // IfcTypeObject.Tag in IfcTypeObject
				new((EntityPropertyPathEnum)9), // IfcRoot.Name in IfcRoot
				new((EntityPropertyPathEnum)230), // IfcProduct.ObjectPlacement in IfcProduct
				new((EntityPropertyPathEnum)39), // IfcProduct.Representation in IfcProduct
				new((EntityPropertyPathEnum)123), // IfcDuctSilencerType.PredefinedType in IfcDuctSilencerType
			]);

		/// <summary>
		/// Property groups for this type. The first wraps the entity paths with a null constraint,
		/// and each later one pairs a shared PsetInfo path list with an ObjectDefConstraints value.
		/// Pset groups follow alphabetical order by name. DuctSilencerTypeCommon is the only entry
		/// here that none of the other three classes has. One constraint value is often reused by
		/// many groups; for example, X6e8050bf serves ConstructionAdministration,
		/// ElementKinematics, the environmental groups and all maintenance groups.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
			new ReadOnlyCollection<DeclarationTable.PropertyGroup>(
			[
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctSilencerTypeCommon, ObjectDefConstraints.X4eebe940),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			]);

		/// <summary>
		/// Set of object ids this declaration covers, holding just IfcDuctSilencerType itself. As a
		/// HashSet, a repeated entry would collapse to one. It must be initialized before Info,
		/// which reads it.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants =
		[
			new((IfcObjectDefinitionEnum)64), // IfcDuctSilencerType in IfcDistributionFlowElementType
		];

		/// <summary>
		/// Combines the fields above into the published record, valid for IFC2x2, IFC2x3 and IFC4.
		/// The third constructor argument is passed as its type's default value. This initializer
		/// runs last in the class, so every field it reads has already been set.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new(IfcVersion.IFC2x2, IfcVersion.IFC2x3, IfcVersion.IFC4), default, _groups);
	}

	/// <summary>
	/// Declaration for IfcElectricFlowTreatmentDeviceType, following the same field pattern and
	/// initialization order as IfcDuctSilencerTypeInfo.
	/// </summary>
	private static class IfcElectricFlowTreatmentDeviceTypeInfo
	{
		/// <summary>
		/// Uses the same first five paths as the other classes, and only the closing PredefinedType
		/// path differs. It must stay above _groups, which reads it, because static fields are
		/// initialized in the order written.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
			new ReadOnlyCollection<FullPropertyPathId>(
			[
				new((EntityPropertyPathEnum)79), // IfcRoot.GlobalId in IfcRoot
				new((EntityPropertyPathEnum)33), // IfcTypeObject.Tag in IfcTypeObject
				new((EntityPropertyPathEnum)9), // IfcRoot.Name in IfcRoot
				new((EntityPropertyPathEnum)230), // IfcProduct.ObjectPlacement in IfcProduct
				new((EntityPropertyPathEnum)39), // IfcProduct.Representation in IfcProduct
				new((EntityPropertyPathEnum)343), // IfcElectricFlowTreatmentDeviceType.PredefinedType in IfcElectricFlowTreatmentDeviceType
			]);

		/// <summary>
		/// Differs from the duct silencer groups by dropping DuctSilencerTypeCommon and adding
		/// ElectricFlowTreatmentDeviceTypeElectronicFilter. That group is the only one in this file
		/// paired with Xf41a863a. Every pset group that also appears in a sibling class keeps the
		/// same constraint value here as there, so changing a shared pairing means editing all four
		/// lists.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
			new ReadOnlyCollection<DeclarationTable.PropertyGroup>(
			[
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricFlowTreatmentDeviceTypeElectronicFilter, ObjectDefConstraints.Xf41a863a),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			]);

		/// <summary>
		/// Holds only IfcElectricFlowTreatmentDeviceType. Info below reads this set, so it must be
		/// initialized first.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants =
		[
			new((IfcObjectDefinitionEnum)390), // IfcElectricFlowTreatmentDeviceType in IfcDistributionFlowElementType
		];

		/// <summary>
		/// Unlike its siblings, this type is declared for IFC4 alone, so the version set passed
		/// here has a single member.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new(IfcVersion.IFC4), default, _groups);
	}

	/// <summary>
	/// Declaration for IfcFilterType. Because of its filter-specific psets, it carries the most
	/// property groups of the four classes: 37 entries against 34 in each of the others.
	/// </summary>
	private static class IfcFilterTypeInfo
	{
		/// <summary>
		/// Only the last path, IfcFilterType's PredefinedType, differs from the sibling lists. Keep
		/// this field above _groups so it is already set when _groups is built.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
			new ReadOnlyCollection<FullPropertyPathId>(
			[
				new((EntityPropertyPathEnum)79), // IfcRoot.GlobalId in IfcRoot
				new((EntityPropertyPathEnum)33), // IfcTypeObject.Tag in IfcTypeObject
				new((EntityPropertyPathEnum)9), // IfcRoot.Name in IfcRoot
				new((EntityPropertyPathEnum)230), // IfcProduct.ObjectPlacement in IfcProduct
				new((EntityPropertyPathEnum)39), // IfcProduct.Representation in IfcProduct
				new((EntityPropertyPathEnum)134), // IfcFilterType.PredefinedType in IfcFilterType
			]);

		/// <summary>
		/// Adds four filter-specific groups: AirParticleFilter, Common, CompressedAirFilter and
		/// WaterFilter. Three of them are paired with constraint values used nowhere else in this
		/// file (X3d181ea4, X6eeee2a5, X6f66edba). FilterTypeCommon shares X4eebe940 with
		/// ManufacturerTypeInformation and Warranty. The new entries keep the alphabetical order
		/// used by the other lists.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
			new ReadOnlyCollection<DeclarationTable.PropertyGroup>(
			[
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFilterTypeAirParticleFilter, ObjectDefConstraints.X3d181ea4),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFilterTypeCommon, ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFilterTypeCompressedAirFilter, ObjectDefConstraints.X6eeee2a5),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFilterTypeWaterFilter, ObjectDefConstraints.X6f66edba),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			]);

		/// <summary>
		/// One-element set holding IfcFilterType. Info below depends on it being initialized first.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants =
		[
			new((IfcObjectDefinitionEnum)92), // IfcFilterType in IfcFlowTreatmentDeviceType
		];

		/// <summary>
		/// Declared for IFC2x2, IFC2x3 and IFC4, the same version set as the duct silencer type.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new(IfcVersion.IFC2x2, IfcVersion.IFC2x3, IfcVersion.IFC4), default, _groups);
	}

	/// <summary>
	/// Declaration for IfcInterceptorType, built the same way as the three classes above.
	/// </summary>
	private static class IfcInterceptorTypeInfo
	{
		/// <summary>
		/// As in the siblings, five shared root, type-object and product paths come first, followed
		/// by this type's PredefinedType path. Its position above _groups matters for static
		/// initialization.
		/// </summary>
		private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths =
			new ReadOnlyCollection<FullPropertyPathId>(
			[
				new((EntityPropertyPathEnum)79), // IfcRoot.GlobalId in IfcRoot
				new((EntityPropertyPathEnum)33), // IfcTypeObject.Tag in IfcTypeObject
				new((EntityPropertyPathEnum)9), // IfcRoot.Name in IfcRoot
				new((EntityPropertyPathEnum)230), // IfcProduct.ObjectPlacement in IfcProduct
				new((EntityPropertyPathEnum)39), // IfcProduct.Representation in IfcProduct
				new((EntityPropertyPathEnum)295), // IfcInterceptorType.PredefinedType in IfcInterceptorType
			]);

		/// <summary>
		/// The one type-specific group, InterceptorTypeCommon, is paired with Xb49a920b. By
		/// contrast, the common groups of the duct silencer and filter types
		/// (DuctSilencerTypeCommon, FilterTypeCommon) use X4eebe940. All other entries match the
		/// sibling lists in name, order and constraint.
		/// </summary>
		private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups =
			new ReadOnlyCollection<DeclarationTable.PropertyGroup>(
			[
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsInterceptorTypeCommon, ObjectDefConstraints.Xb49a920b),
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
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			]);

		/// <summary>
		/// Holds only IfcInterceptorType and is initialized before Info reads it.
		/// </summary>
		private static readonly HashSet<ObjectId> _descendants =
		[
			new((IfcObjectDefinitionEnum)304), // IfcInterceptorType in IfcFlowTreatmentDeviceType
		];

		/// <summary>
		/// Declared for IFC2x3 and IFC4 only. Unlike the filter and duct silencer types, this
		/// record is not listed for IFC2x2.
		/// </summary>
		public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(_descendants, new(IfcVersion.IFC2x3, IfcVersion.IFC4), default, _groups);
	}
}
