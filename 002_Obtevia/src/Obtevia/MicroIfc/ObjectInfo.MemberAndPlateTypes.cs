/*
 * Declares, as static read-only data, which property paths five element-type entities accept and
 * which IFC version tags they carry. Each nested class builds the same chain of fields. First
 * comes a list of six entity attribute paths. Next is a list of property groups that pairs that
 * list, and many pset path lists from PsetInfo, with values from ObjectDefConstraints. Then comes
 * a one-entry set of object ids, and last a public Info object built from the set, two version
 * tags and the group list. Static field initializers run in textual order, so each class depends
 * on its fields keeping that sequence.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static Obtevia.MicroIfc.DeclarationTable;

namespace Obtevia.MicroIfc
{
	public static partial class ObjectInfo
    {

		/// <summary>
		/// Private to ObjectInfo, so its public Info field can only be reached from code inside
		/// ObjectInfo's partial declarations. Its fields hold only objects built once during static
		/// initialization, no later than the first access to Info. Of the five classes here, this
		/// one has the most groups, because it adds the member-specific pset lists.
		/// </summary>
		private static class IfcMemberTypeInfo
		{
			/// <summary>
			/// Six attribute paths. The first five are identical in all five classes of this file,
			/// and only the last, the PREDEFINEDTYPE path of the entity itself, differs. The
			/// ReadOnlyCollection wraps a fresh array that nothing else references, so the list
			/// cannot be altered once built.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>
				(
				    new[]
				    {
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENTTYPE_ELEMENTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_OBJECTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_PREDEFINEDTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCPRODUCT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCMEMBERTYPE_PREDEFINEDTYPE)
				    }
				);
			/// <summary>
			/// The first group pairs the entity paths with null, and it is the only group in any
			/// class here given null. Every later group pairs one PsetInfo path list with one
			/// ObjectDefConstraints value, in alphabetical order of pset name. The five MemberType
			/// groups each use a constraint value that appears nowhere else in this file. This
			/// initializer reads _entityPaths, so that field must stay declared above it; if it
			/// were moved below, the group would receive null.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>
				(
				    new[]
				    {
				        new DeclarationTable.PropertyGroup(_entityPaths, null),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementQuantityGeneral, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementSurfaceFinishQuantityGeneral, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorLiningProperties, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMemberCommon, ObjectDefConstraints.X4eebe940),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMemberTypeAnchoringBar, ObjectDefConstraints.X26d5a2e6),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMemberTypeCatenaryStay, ObjectDefConstraints.Xdd4340ed),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMemberTypeOCSRigidSupport, ObjectDefConstraints.Xc3a58305),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMemberTypePost, ObjectDefConstraints.Xb941f2b0),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMemberTypeTieBar, ObjectDefConstraints.X70ab219a),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPermeableCoveringProperties, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.X4eebe940),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsWindowLiningProperties, ObjectDefConstraints.X6e8050bf)
				    }
				);
			/// <summary>
			/// Holds only the entity's own id; the trailing number is a comment beside the enum
			/// member and plays no part in the value. Any further ids added here would become part
			/// of the set handed to Info below.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcMemberType) /*128*/,
			};
			/// <summary>
			/// Built last because it reads _descendants and _groups, and both must already be
			/// initialized when this constructor runs. The first tag lists VERSION_1, VERSION_2 and
			/// VERSION_3, the same as the plate class. The second tag is constructed empty, as it
			/// is in all five classes.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo
			(
				_descendants,
				new IfcVersionTag(IfcVersion.VERSION_1, IfcVersion.VERSION_2, IfcVersion.VERSION_3),
				new IfcVersionTag(),
				_groups
			);
		}
		/// <summary>
		/// Same field layout as the member class, but its groups hold no concrete, precast, door,
		/// window or member psets. Its only group not shared with the other classes is
		/// MooringDeviceCommon, and its first version tag names VERSION_3 alone.
		/// </summary>
		private static class IfcMooringDeviceTypeInfo
		{
			/// <summary>
			/// Differs from the other entity path lists only in its final entry, which is the
			/// mooring device type's own PREDEFINEDTYPE path; the first five are copies of those in
			/// every other class here.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>
				(
				    new[]
				    {
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENTTYPE_ELEMENTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_OBJECTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_PREDEFINEDTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCPRODUCT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCMOORINGDEVICETYPE_PREDEFINEDTYPE)
				    }
				);
			/// <summary>
			/// Apart from the entity group, every pset group here also appears in the navigation
			/// element list below with the same constraint value. MooringDeviceCommon is the one
			/// extra entry, placed alphabetically between ManufacturerTypeInformation and
			/// PackingInstructions with X6e8050bf. As in every class here, this field must come
			/// after _entityPaths, which it reads.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>
				(
				    new[]
				    {
				        new DeclarationTable.PropertyGroup(_entityPaths, null),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactIndicators, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalImpactValues, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsFireRatingProperties, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceStrategy, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerCondition, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerDuration, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMaintenanceTriggerPerformance, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerOccurrence, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsManufacturerTypeInformation, ObjectDefConstraints.X4eebe940),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsMooringDeviceCommon, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPackingInstructions, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
				    }
				);
			/// <summary>
			/// One id only, the mooring device type itself; no other ObjectId is added.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcMooringDeviceType) /*412*/,
			};
			/// <summary>
			/// The first tag names only VERSION_3, whereas the member and plate classes list three
			/// versions. Both fields it reads are declared above it, as the textual order of static
			/// initialization requires.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo
			(
				_descendants,
				new IfcVersionTag(IfcVersion.VERSION_3),
				new IfcVersionTag(),
				_groups
			);
		}
		/// <summary>
		/// The plainest of the five classes: its groups contain only the pset groups shared by
		/// every class here, with no group specific to this entity.
		/// </summary>
		private static class IfcNavigationElementTypeInfo
		{
			/// <summary>
			/// P_IFCELEMENT_TAG and P_IFCPRODUCT_TAG both appear in each list here. Only the sixth
			/// entry, the navigation element type's own PREDEFINEDTYPE path, is particular to this
			/// class.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>
				(
				    new[]
				    {
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENTTYPE_ELEMENTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_OBJECTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_PREDEFINEDTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCPRODUCT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCNAVIGATIONELEMENTTYPE_PREDEFINEDTYPE)
				    }
				);
			/// <summary>
			/// These entries form the common core. Each pset listed here appears in all five
			/// classes of this file, paired with the same constraint value every time; for example,
			/// Risk always takes X596486ad and Warranty always takes X4eebe940. A group added here
			/// alone makes navigation element types differ from the rest. A change meant for all
			/// five must be repeated in each group list, because no list is shared between the
			/// classes.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>
				(
				    new[]
				    {
				        new DeclarationTable.PropertyGroup(_entityPaths, null),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
				    }
				);
			/// <summary>
			/// The single id is the navigation element type itself.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcNavigationElementType) /*414*/,
			};
			/// <summary>
			/// Tagged with VERSION_3 only, like the mooring and pavement classes. The second tag is
			/// empty, as everywhere in this file.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo
			(
				_descendants,
				new IfcVersionTag(IfcVersion.VERSION_3),
				new IfcVersionTag(),
				_groups
			);
		}
		/// <summary>
		/// Shares the common pset core and adds three pavement-specific groups: PavementCommon,
		/// PavementSurfaceCommon and Tiling, each paired with X6e8050bf.
		/// </summary>
		private static class IfcPavementTypeInfo
		{
			/// <summary>
			/// Ends with the pavement type's own PREDEFINEDTYPE path; the five paths before it
			/// repeat those of the other classes exactly.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>
				(
				    new[]
				    {
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENTTYPE_ELEMENTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_OBJECTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_PREDEFINEDTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCPRODUCT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCPAVEMENTTYPE_PREDEFINEDTYPE)
				    }
				);
			/// <summary>
			/// The three extra groups are placed in alphabetical order rather than appended.
			/// PavementCommon and PavementSurfaceCommon follow PackingInstructions, and Tiling
			/// falls between ServiceLife and Tolerance. The entity group still comes first with a
			/// null constraint. Like the other classes, this field reads _entityPaths and so must
			/// stay below it.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>
				(
				    new[]
				    {
				        new DeclarationTable.PropertyGroup(_entityPaths, null),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPavementCommon, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPavementSurfaceCommon, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsTiling, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940)
				    }
				);
			/// <summary>
			/// One entry, the pavement type's own id.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcPavementType) /*416*/,
			};
			/// <summary>
			/// Declared after _descendants and _groups so that both are already set when this
			/// constructor reads them. The first tag names VERSION_3 alone and the second is empty.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo
			(
				_descendants,
				new IfcVersionTag(IfcVersion.VERSION_3),
				new IfcVersionTag(),
				_groups
			);
		}
		/// <summary>
		/// Beyond the common core, this class carries concrete, precast, door panel, window panel
		/// and PlateCommon groups. It shares the member class's three-version tag.
		/// </summary>
		private static class IfcPlateTypeInfo
		{
			/// <summary>
			/// Same five leading paths as every class here, followed by the plate type's own
			/// PREDEFINEDTYPE path.
			/// </summary>
			private static readonly ReadOnlyCollection<FullPropertyPathId> _entityPaths = new ReadOnlyCollection<FullPropertyPathId>
				(
				    new[]
				    {
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCELEMENTTYPE_ELEMENTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_OBJECTTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCOBJECT_PREDEFINEDTYPE),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCPRODUCT_TAG),
				        new FullPropertyPathId(Obtevia.MicroIfc.EntityPropertyPathEnum.P_IFCPLATETYPE_PREDEFINEDTYPE)
				    }
				);
			/// <summary>
			/// ConcreteElementGeneral and PrecastConcreteElementGeneral are paired with Xb49a920b
			/// here but with X4eebe940 in the member class. A pset's constraint value is therefore
			/// set per entity and cannot be copied from one list to another without checking.
			/// PrecastConcreteElementFabrication takes Xb49a920b in both classes.
			/// DoorPanelProperties and WindowPanelProperties appear here where the member class has
			/// the lining psets, and PlateCommon takes X4eebe940 like MemberCommon.
			/// </summary>
			private static readonly ReadOnlyCollection<DeclarationTable.PropertyGroup> _groups = new ReadOnlyCollection<DeclarationTable.PropertyGroup>
				(
				    new[]
				    {
				        new DeclarationTable.PropertyGroup(_entityPaths, null),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsConcreteElementGeneral, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsCondition, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsConstructionAdministration, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsDoorPanelProperties, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsDraughting, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementKinematics, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsElementShading, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsEnvironmentalCondition, ObjectDefConstraints.X6e8050bf),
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
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPlateCommon, ObjectDefConstraints.X4eebe940),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementFabrication, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsPrecastConcreteElementGeneral, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsProductRequirements, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsQuantityTakeOff, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsReliability, ObjectDefConstraints.X3d587489),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsRisk, ObjectDefConstraints.X596486ad),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsServiceLife, ObjectDefConstraints.Xb49a920b),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsTolerance, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsUncertainty, ObjectDefConstraints.X6e8050bf),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsWarranty, ObjectDefConstraints.X4eebe940),
				        new DeclarationTable.PropertyGroup(PsetInfo.PathsWindowPanelProperties, ObjectDefConstraints.X6e8050bf)
				    }
				);
			/// <summary>
			/// Only the plate type's own id is listed.
			/// </summary>
			private static readonly HashSet<ObjectId> _descendants = new HashSet<ObjectId>
			{
				new ObjectId(IfcObjectDefinitionEnum.IfcPlateType) /*143*/,
			};
			/// <summary>
			/// Lists VERSION_1 through VERSION_3, like the member class, with an empty second tag.
			/// Although public, this field can only be reached from inside ObjectInfo, because the
			/// enclosing class is private.
			/// </summary>
			public static readonly DeclarationTable.ObjectDefInfo Info = new DeclarationTable.ObjectDefInfo
			(
				_descendants,
				new IfcVersionTag(IfcVersion.VERSION_1, IfcVersion.VERSION_2, IfcVersion.VERSION_3),
				new IfcVersionTag(),
				_groups
			);
		}
    };
}
