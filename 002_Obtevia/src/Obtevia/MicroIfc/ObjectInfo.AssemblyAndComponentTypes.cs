/*
 * Builds, inside the partial ObjectInfo class, one private static holder per IFC object type, and
 * each holder exposes one ObjectDefInfo as its Info field. Static field initializers build all of
 * these values once, no later than the first read of a field. Most holders build their tables
 * first: a read-only list of entity property paths, then a read-only list of property groups that
 * pairs path lists with ObjectDefConstraints members, then a set of ObjectId values. Info then
 * wraps these tables with two IfcVersionTag values. The holders share no mutable state, but many
 * reuse the same PsetInfo path lists and constraint members.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
	{
		/// <summary>
		/// Holder for the element assembly type. It is nested without an access modifier, so it is
		/// private to ObjectInfo, and only code inside ObjectInfo can read its Info.
		/// </summary>
		static class IfcElementAssemblyTypeInfo
		{
			/// <summary>
			/// Six entity paths. The first five match every other entity path list in this file,
			/// and only the sixth (BF00820001 here) differs. The ReadOnlyCollection wraps an array
			/// that no other code references, so the list cannot change after initialization.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.BF004F0001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00210001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00090001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00E60001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00270001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00820001),
			});

			/// <summary>
			/// Must stay below _entityPaths. Static field initializers run in textual order, so
			/// moving this list above it would put a null path list into the first group. Only that
			/// first group has a null constraint. Every other entry pairs a PsetInfo path list with
			/// an ObjectDefConstraints member, and one member is often shared. For example,
			/// X6e8050bf serves the construction administration, kinematics, maintenance, tolerance
			/// and uncertainty entries.
			/// </summary>
			private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]
			{
				new PropertyGroup(_entityPaths, null),
				new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsElementAssemblyCommon, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeCantilever, ObjectDefConstraints.X8d926c5d),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeDilatationPanel, ObjectDefConstraints.Xad9686aa),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeHeadSpan, ObjectDefConstraints.X3e228619),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeMast, ObjectDefConstraints.X7878664a),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeOCSSuspension, ObjectDefConstraints.X8d926c5d),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeRigidFrame, ObjectDefConstraints.Xa918f2f7),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeSteadyDevice, ObjectDefConstraints.X8d926c5d),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeSupportingAssembly, ObjectDefConstraints.X3e228619),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeTrackPanel, ObjectDefConstraints.X33d6e227),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeTractionSwitchingAssembly, ObjectDefConstraints.X12b3e593),
				new PropertyGroup(PsetInfo.PathsElementAssemblyTypeTurnoutPanel, ObjectDefConstraints.Xcd92a8b0),
				new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsMarkerGeneral, ObjectDefConstraints.X5ac5aa85),
				new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsSumpBusterCommon, ObjectDefConstraints.X633f051c),
				new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsTrafficCalmingDeviceCommon, ObjectDefConstraints.Xa5f3cbea),
				new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			});

			/// <summary>
			/// Holds only this holder's own ObjectId, unlike the component-type holder below, whose
			/// set lists many ids. A HashSet can be changed, so keeping it private is what keeps
			/// its contents fixed after initialization.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcElementAssemblyType),
			};

			/// <summary>
			/// Declared last because it reads _descendants and _groups. Placed above either of
			/// them, it would receive null in their place. The first tag lists IFC2X3 and IFC4, and
			/// the second tag is created with no versions.
			/// </summary>
			public static readonly ObjectDefInfo Info = new ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4),
				new IfcVersionTag(),
				_groups);
		}

		/// <summary>
		/// Holder for the element component type. Unlike the other holders here, it builds no
		/// entity path list and no property groups, only an id set and Info.
		/// </summary>
		static class IfcElementComponentTypeInfo
		{
			/// <summary>
			/// Fifteen ids: the component type itself plus fourteen other type ids. Three of them
			/// (building element part, discrete accessory and fastener types) also have their own
			/// holder in this file, and each of those holders' sets holds just that one id. Adding
			/// or removing a type here does not change those narrower sets.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcElementComponentType),
				new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementPartType),
				new ObjectId(IfcObjectDefinitionEnum.IfcDiscreteAccessoryType),
				new ObjectId(IfcObjectDefinitionEnum.IfcFastenerType),
				new ObjectId(IfcObjectDefinitionEnum.IfcMechanicalFastenerType),
				new ObjectId(IfcObjectDefinitionEnum.IfcImpactProtectionDeviceType),
				new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingElementType),
				new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingBarType),
				new ObjectId(IfcObjectDefinitionEnum.IfcReinforcingMeshType),
				new ObjectId(IfcObjectDefinitionEnum.IfcTendonType),
				new ObjectId(IfcObjectDefinitionEnum.IfcTendonAnchorType),
				new ObjectId(IfcObjectDefinitionEnum.IfcTendonConduitType),
				new ObjectId(IfcObjectDefinitionEnum.IfcSignType),
				new ObjectId(IfcObjectDefinitionEnum.IfcVibrationDamperType),
				new ObjectId(IfcObjectDefinitionEnum.IfcVibrationIsolatorType),
			};

			/// <summary>
			/// Passes null as the group list, so this Info carries no property groups. Both version
			/// tags get the same three versions (IFC2X2, IFC2X3 and IFC4), whereas every other
			/// holder here leaves the second tag empty. It is declared after _descendants for the
			/// same textual-order reason as the others.
			/// </summary>
			public static readonly ObjectDefInfo Info = new ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4),
				new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4),
				null);
		}

		/// <summary>
		/// Holder for the building element part type. It uses the assembly holder's layout and
		/// declaration order: paths, then groups, then ids, then Info.
		/// </summary>
		static class IfcBuildingElementPartTypeInfo
		{
			/// <summary>
			/// The first five paths are the same as in the other holders, and only the sixth,
			/// BF01100001, is specific to this type.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.BF004F0001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00210001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00090001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00E60001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00270001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF01100001),
			});

			/// <summary>
			/// Declared after _entityPaths because its first group reads that field during
			/// initialization. Compared with the assembly list, this one uses
			/// ElementComponentCommon in place of ElementAssemblyCommon and drops the
			/// assembly-specific entries. The remaining common sets keep the same constraint
			/// members as in the assembly holder, for example Xb49a920b for condition and service
			/// life.
			/// </summary>
			private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]
			{
				new PropertyGroup(_entityPaths, null),
				new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			});

			/// <summary>
			/// Only this type's own id. The component-type holder's set also contains it, so the id
			/// appears in two sets in this file.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcBuildingElementPartType),
			};

			/// <summary>
			/// Same version tags as the assembly holder: IFC2X3 and IFC4 in the first, and an empty
			/// second tag. It must follow _descendants and _groups in the source so neither is
			/// still null when it runs.
			/// </summary>
			public static readonly ObjectDefInfo Info = new ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.IFC2X3, IfcVersion.IFC4),
				new IfcVersionTag(),
				_groups);
		}

		/// <summary>
		/// Holder for the discrete accessory type, which has the longest group list in this file.
		/// Its structure matches the part and fastener holders.
		/// </summary>
		static class IfcDiscreteAccessoryTypeInfo
		{
			/// <summary>
			/// The sixth path, BF011B0001, is the only entry that differs from the other holders'
			/// entity path lists.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.BF004F0001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00210001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00090001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00E60001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00270001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF011B0001),
			});

			/// <summary>
			/// Must stay below _entityPaths because of initializer order. Besides the common sets,
			/// it adds accessory-specific path lists, and several of them share constraint members.
			/// Xa29d96b5 serves the insulator, sectioning device and section insulator sets.
			/// X1cee64ba serves both tensioning equipment and spring tensioner. X4eebe940 serves
			/// the fixing plate, connector, socket and wire loop sets as well as warranty and
			/// manufacturer type information.
			/// </summary>
			private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]
			{
				new PropertyGroup(_entityPaths, null),
				new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryAnchorBolt, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryColumnShoe, ObjectDefConstraints.X86cb1de7),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryCornerFixingPlate, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryDiagonalTrussConnector, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryEdgeFixingPlate, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryFixingSocket, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryLadderTrussConnector, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryStandardFixingPlate, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeBracket, ObjectDefConstraints.X6652d37f),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeCableArranger, ObjectDefConstraints.X9672f000),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeInsulator, ObjectDefConstraints.Xa29d96b5),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeLock, ObjectDefConstraints.X7cf36798),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeRailBrace, ObjectDefConstraints.X9200e9c9),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeRailLubrication, ObjectDefConstraints.Xd551c47b),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeRailPad, ObjectDefConstraints.X57bbef73),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeSlidingChair, ObjectDefConstraints.Xe7f8f647),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeSoundAbsorption, ObjectDefConstraints.Xeff42cca),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryTypeTensioningEquipment, ObjectDefConstraints.X1cee64ba),
				new PropertyGroup(PsetInfo.PathsDiscreteAccessoryWireLoop, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new PropertyGroup(PsetInfo.PathsSectioningDevice, ObjectDefConstraints.Xa29d96b5),
				new PropertyGroup(PsetInfo.PathsSectionInsulator, ObjectDefConstraints.Xa29d96b5),
				new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsSpringTensioner, ObjectDefConstraints.X1cee64ba),
				new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			});

			/// <summary>
			/// Holds only this holder's own id. The same id also sits in the component-type
			/// holder's set.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcDiscreteAccessoryType),
			};

			/// <summary>
			/// Unlike the assembly and part holders, the first tag also includes IFC2X2, which
			/// matches the component-type holder. The second tag is empty.
			/// </summary>
			public static readonly ObjectDefInfo Info = new ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4),
				new IfcVersionTag(),
				_groups);
		}

		/// <summary>
		/// Holder for the fastener type, with the same layout and declaration order as the other
		/// holders that build groups.
		/// </summary>
		static class IfcFastenerTypeInfo
		{
			/// <summary>
			/// Differs from the other entity path lists only in its sixth entry, BF01230001.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>(new FullPropertyPathId[]
			{
				new FullPropertyPathId(EntityPropertyPathEnum.BF004F0001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00210001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00090001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00E60001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF00270001),
				new FullPropertyPathId(EntityPropertyPathEnum.BF01230001),
			});

			/// <summary>
			/// Reads _entityPaths during initialization, so it has to stay below it. It adds the
			/// two weld sets, each with its own constraint member (X62be221c and X2074f0e6),
			/// between the environmental impact and fire rating entries. Apart from those two, its
			/// entries and constraint members match the part holder's list one for one.
			/// </summary>
			private static readonly ReadOnlyCollection<PropertyGroup> _groups = new ReadOnlyCollection<PropertyGroup>(new PropertyGroup[]
			{
				new PropertyGroup(_entityPaths, null),
				new PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsElementComponentCommon, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsFastenerRailWeld, ObjectDefConstraints.X62be221c),
				new PropertyGroup(PsetInfo.PathsFastenerWeld, ObjectDefConstraints.X2074f0e6),
				new PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				new PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				new PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				new PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				new PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				new PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
			});

			/// <summary>
			/// Holds just the fastener type id. In this file, the mechanical fastener type id
			/// appears only in the component-type holder's set, not here.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcFastenerType),
			};

			/// <summary>
			/// Same tags as the discrete accessory holder: IFC2X2, IFC2X3 and IFC4 first, then an
			/// empty tag. It is declared last so that both tables it reads are already assigned.
			/// </summary>
			public static readonly ObjectDefInfo Info = new ObjectDefInfo(
				_descendants,
				new IfcVersionTag(IfcVersion.IFC2X2, IfcVersion.IFC2X3, IfcVersion.IFC4),
				new IfcVersionTag(),
				_groups);
		}
	}
}
