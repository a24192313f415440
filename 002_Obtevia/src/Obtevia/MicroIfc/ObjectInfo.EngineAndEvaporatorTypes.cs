/*
 * Declares fixed schema records for four IFC type entities (engine, evaporative cooler, evaporator
 * and heat exchanger types) as nested private static classes of ObjectInfo. Each class builds the
 * same three pieces: a six-entry list of entity property paths, a list of property groups that
 * pair PsetInfo path collections with ObjectInfo.ObjectDefConstraints values, and a one-element
 * ObjectId set. It then passes them, with two IfcVersionTag values, to a
 * DeclarationTable.ObjectDefInfo exposed as Info. No method bodies run here. All work happens in
 * static field initializers, which C# runs top to bottom within each class, so a field must sit
 * below every field it reads.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Holds the declaration record for the engine type. Being private and nested, its Info
		/// field can only be reached from code inside ObjectInfo, which may span other partial
		/// files. The class's static fields are initialized no later than the first read of Info,
		/// and only once for the process.
		/// </summary>
		private static class IfcEngineTypeInfo
		{
			/// <summary>
			/// Wraps a fresh array in a ReadOnlyCollection. The array is reachable only through the
			/// wrapper, so the six ids cannot be changed after initialization. The first five
			/// entries are identical in all four classes of this file, and only the last one names
			/// the specific type. This field must stay above _groups, which reads it during its own
			/// initializer; if it were moved below, _groups would capture null.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)0x004F), // IfcObject
				new FullPropertyPathId((EntityPropertyPathEnum)0x0021), // IfcObjectDefinition
				new FullPropertyPathId((EntityPropertyPathEnum)0x0009), // IfcRoot
				new FullPropertyPathId((EntityPropertyPathEnum)0x00E6), // IfcTypeObject
				new FullPropertyPathId((EntityPropertyPathEnum)0x0027), // IfcTypeProduct
				new FullPropertyPathId((EntityPropertyPathEnum)0x0120), // IfcEngineType
			});

			/// <summary>
			/// Builds 37 property groups. The first pairs this type's own entity paths with a null
			/// constraint, while every other group takes a PsetInfo path collection and an
			/// ObjectDefConstraints member. After the entity group, the entries run in alphabetical
			/// order of pset name. Because the PsetInfo members are shared, editing one of them
			/// changes every type in this file that lists it. The engine-specific group,
			/// EngineTypeCommon, is paired with Xb49a920b.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEngineTypeCommon, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
			});

			/// <summary>
			/// Holds a single ObjectId, the engine type itself, so this set currently has one
			/// member. It is built from IfcObjectDefinitionEnum, not the EntityPropertyPathEnum
			/// used in _entityPaths. The two numbers for the same type name therefore come from
			/// separate enumerations and are not interchangeable. Being a HashSet, any id added
			/// twice is kept only once.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
				new ObjectId((IfcObjectDefinitionEnum)0x011D), // IfcEngineType
			};

			/// <summary>
			/// Combines the fields above into the record other ObjectInfo code reads. _descendants
			/// and _groups are both declared above, so they are already set when this initializer
			/// runs. The first IfcVersionTag is built from Ifc22 and Ifc23 only, unlike the other
			/// three classes here, which also pass Ifc20. The second tag is built with no
			/// arguments, as it is in every class of this file.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc22, IfcVersion.Ifc23),
				new IfcVersionTag(),
				_groups);
		}

		/// <summary>
		/// Holds the declaration record for the evaporative cooler type. It follows the same layout
		/// and initialization order as the engine class above. Only the final entity path, the
		/// type-specific pset group, the ObjectId and the version list differ.
		/// </summary>
		private static class IfcEvaporativeCoolerTypeInfo
		{
			/// <summary>
			/// Contains the same first five paths as the engine class, followed by the evaporative
			/// cooler's own path. This field must stay declared before _groups, because static
			/// initializers read fields in textual order and _groups uses it as its first entry.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)0x004F), // IfcObject
				new FullPropertyPathId((EntityPropertyPathEnum)0x0021), // IfcObjectDefinition
				new FullPropertyPathId((EntityPropertyPathEnum)0x0009), // IfcRoot
				new FullPropertyPathId((EntityPropertyPathEnum)0x00E6), // IfcTypeObject
				new FullPropertyPathId((EntityPropertyPathEnum)0x0027), // IfcTypeProduct
				new FullPropertyPathId((EntityPropertyPathEnum)0x0083), // IfcEvaporativeCoolerType
			});

			/// <summary>
			/// Builds 37 groups in the same order as the engine list. The engine-specific entry is
			/// dropped, and EvaporativeCoolerTypeCommon is inserted alphabetically after
			/// EnvironmentalImpactValues. That new entry uses X4eebe940, where the engine's
			/// type-specific group used Xb49a920b. All other pairings of path collection and
			/// constraint match the engine class entry for entry, so a change meant for every type
			/// has to be repeated in each class.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEvaporativeCoolerTypeCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
			});

			/// <summary>
			/// Contains only the evaporative cooler type's own ObjectId, cast from
			/// IfcObjectDefinitionEnum. Its number is unrelated to the EntityPropertyPathEnum value
			/// used for the same type in _entityPaths.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
				new ObjectId((IfcObjectDefinitionEnum)0x0054), // IfcEvaporativeCoolerType
			};

			/// <summary>
			/// Creates the cooler's record from fields that are all initialized above. The first
			/// version tag lists Ifc20, Ifc22 and Ifc23, and the second tag is empty, the same
			/// pattern used by the evaporator and heat exchanger classes.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc20, IfcVersion.Ifc22, IfcVersion.Ifc23),
				new IfcVersionTag(),
				_groups);
		}

		/// <summary>
		/// Holds the declaration record for the evaporator type. Its structure matches the
		/// evaporative cooler class, differing only in the type-specific path, pset group and
		/// ObjectId.
		/// </summary>
		private static class IfcEvaporatorTypeInfo
		{
			/// <summary>
			/// Repeats the five shared leading paths and ends with the evaporator's own entity
			/// path. As in the other classes, it must stay above _groups, whose initializer reads
			/// it.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)0x004F), // IfcObject
				new FullPropertyPathId((EntityPropertyPathEnum)0x0021), // IfcObjectDefinition
				new FullPropertyPathId((EntityPropertyPathEnum)0x0009), // IfcRoot
				new FullPropertyPathId((EntityPropertyPathEnum)0x00E6), // IfcTypeObject
				new FullPropertyPathId((EntityPropertyPathEnum)0x0027), // IfcTypeProduct
				new FullPropertyPathId((EntityPropertyPathEnum)0x0084), // IfcEvaporatorType
			});

			/// <summary>
			/// Builds 37 groups. EvaporatorTypeCommon, paired with X4eebe940, sits in the same
			/// alphabetical slot that the cooler class uses for its own common set. Every other
			/// entry matches the cooler's list exactly, including Risk with X596486ad and the
			/// ServiceLife, Condition and environmental impact groups with Xb49a920b.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEvaporatorTypeCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
			});

			/// <summary>
			/// Contains a single ObjectId for the evaporator type, taken from
			/// IfcObjectDefinitionEnum rather than the path enumeration used in _entityPaths.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
				new ObjectId((IfcObjectDefinitionEnum)0x0055), // IfcEvaporatorType
			};

			/// <summary>
			/// Assembles the evaporator's record after the set and group list it reads have been
			/// initialized. It uses the same version tags as the cooler and heat exchanger classes:
			/// Ifc20, Ifc22 and Ifc23, followed by an empty tag.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc20, IfcVersion.Ifc22, IfcVersion.Ifc23),
				new IfcVersionTag(),
				_groups);
		}

		/// <summary>
		/// Holds the declaration record for the heat exchanger type. It is the only class in this
		/// file with two type-specific pset groups, so its group list is one entry longer than the
		/// others.
		/// </summary>
		private static class IfcHeatExchangerTypeInfo
		{
			/// <summary>
			/// Lists the five leading paths shared by every class here, followed by the heat
			/// exchanger's own path. It must stay declared above _groups, which reads it.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId((EntityPropertyPathEnum)0x004F), // IfcObject
				new FullPropertyPathId((EntityPropertyPathEnum)0x0021), // IfcObjectDefinition
				new FullPropertyPathId((EntityPropertyPathEnum)0x0009), // IfcRoot
				new FullPropertyPathId((EntityPropertyPathEnum)0x00E6), // IfcTypeObject
				new FullPropertyPathId((EntityPropertyPathEnum)0x0027), // IfcTypeProduct
				new FullPropertyPathId((EntityPropertyPathEnum)0x008C), // IfcHeatExchangerType
			});

			/// <summary>
			/// Builds 38 groups, where the other three classes have 37. After FireRatingProperties
			/// come two type-specific entries: HeatExchangerTypeCommon with X4eebe940, then
			/// HeatExchangerTypePlate with Xd34f4658. In this file, Xd34f4658 is used only for that
			/// plate group. The remaining entries keep the same constraints as in the other
			/// classes.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>(new DeclarationTable.PropertyGroup[] {
				new DeclarationTable.PropertyGroup(_entityPaths, null),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDistributionFlowElementCommon, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsDuctConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElectricalDeviceCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsElementSize, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceCoil, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterPanel, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyConversionDeviceSpaceHeaterSectional, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnergyRequirements, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalEmissions, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsHeatExchangerTypeCommon, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsHeatExchangerTypePlate, ObjectInfo.ObjectDefConstraints.Xd34f4658),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectInfo.ObjectDefConstraints.X4eebe940),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnection, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsPipeConnectionFlanged, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectInfo.ObjectDefConstraints.X3d587489),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectInfo.ObjectDefConstraints.X596486ad),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectInfo.ObjectDefConstraints.Xb49a920b),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectInfo.ObjectDefConstraints.X6e8050bf),
				new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectInfo.ObjectDefConstraints.X4eebe940),
			});

			/// <summary>
			/// Contains only the heat exchanger type's own ObjectId. It is cast from
			/// IfcObjectDefinitionEnum, so its value does not line up with the path enum value in
			/// _entityPaths.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId> {
				new ObjectId((IfcObjectDefinitionEnum)0x0076), // IfcHeatExchangerType
			};

			/// <summary>
			/// Creates the heat exchanger's record from the fields declared above. The version tags
			/// follow the same pattern as the cooler and evaporator classes: a tag built from
			/// Ifc20, Ifc22 and Ifc23, then a tag built with no arguments.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.Ifc20, IfcVersion.Ifc22, IfcVersion.Ifc23),
				new IfcVersionTag(),
				_groups);
		}
	}
}
