/*
 * Turns an IFC4 object definition into a MicroIfcTools.FullCategoryInfo by switching on its class
 * id and, for classes that carry a predefined type, pattern-matching to the concrete class and
 * passing its attributes to the private Category helper. Occurrences pass their PredefinedType
 * with ObjectType, while type objects pass their PredefinedType with ElementType. The helper turns
 * the enum into its member name and reads the id's text from the entity's own Database. Classes
 * without such attributes get a category whose two paths are FullPropertyPathId.Null and whose two
 * texts are null. Neither method touches a field, so calls are independent of each other and of
 * their order.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// Maps an object definition to its MicroIfc category, as the Ifc2x3 conversion does: the
		/// entity class, the path and text of its predefined type, and the path and text of its
		/// user-defined type (ObjectType for occurrences, ElementType for types). Controls, processes,
		/// resources, structural analysis items and abstract supertypes get FullCategoryInfo.Null;
		/// standard-case subclasses take their parent's category. The switch matches the exact class id.
		/// </summary>
		public static MicroIfcTools.FullCategoryInfo GetFullCategoryInfo(this IfcObjectDefinition objDef)
		{
			// Returns before ClassId is called, so a missing definition never reaches the switch.
			// The caller receives the same Null result it gets for an unmapped class and cannot
			// tell the two cases apart from the return value alone.
			if (objDef == null)
			{
				return MicroIfcTools.FullCategoryInfo.Null;
			}
			// Because dispatch is by id and not by a type test, a derived class is mapped only
			// when it has a label of its own. IfcBeamStandardCase reaches the beam category only
			// through its separate case. An id that has no label here drops to default and yields
			// Null even when its parent class is mapped.
			switch (objDef.ClassId())
			{
			// The roots of the hierarchy, IfcObjectDefinition, IfcContext and IfcObject, yield
			// Null. IfcProject and IfcProjectLibrary are subclasses of IfcContext, yet they get
			// categories further down because each has its own label.
			case IfcClassId.IfcObjectDefinition:
			case IfcClassId.IfcContext:
			case IfcClassId.IfcObject:
			// Actors and occupants share the Null return. A person or organisation role therefore
			// produces no category, whatever attributes it holds.
			case IfcClassId.IfcActor:
			case IfcClassId.IfcOccupant:
			// This is the control branch. IfcControl and each control subclass listed down to
			// IfcInventory yields Null, including schedules, cost items, permits, work plans and
			// assets, so none of their attributes are read.
			case IfcClassId.IfcControl:
			case IfcClassId.IfcActionRequest:
			case IfcClassId.IfcCostItem:
			case IfcClassId.IfcCostSchedule:
			case IfcClassId.IfcPerformanceHistory:
			case IfcClassId.IfcPermit:
			case IfcClassId.IfcProjectOrder:
			case IfcClassId.IfcWorkCalendar:
			case IfcClassId.IfcWorkControl:
			case IfcClassId.IfcWorkPlan:
			case IfcClassId.IfcWorkSchedule:
			case IfcClassId.IfcAsset:
			case IfcClassId.IfcInventory:
			// The structural group subclasses are Null even though IfcGroup itself gets a category
			// below. This shows that a parent's mapping is not inherited: only the exact id
			// decides.
			case IfcClassId.IfcStructuralLoadGroup:
			case IfcClassId.IfcStructuralLoadCase:
			case IfcClassId.IfcStructuralResultGroup:
			case IfcClassId.IfcStructuralAnalysisModel:
			// Processes, events, procedures and tasks yield Null. Their type counterparts
			// (IfcTypeProcess and its subclasses) are likewise listed further down in this same
			// group.
			case IfcClassId.IfcProcess:
			case IfcClassId.IfcEvent:
			case IfcClassId.IfcProcedure:
			case IfcClassId.IfcTask:
			// IfcProduct, IfcAnnotation, IfcElement and IfcBuildingElement yield Null. Their
			// concrete subclasses such as IfcWall or IfcBeam are mapped individually. By contrast,
			// the supertype IfcDistributionElement is given a path-less category of its own below.
			case IfcClassId.IfcProduct:
			case IfcClassId.IfcAnnotation:
			case IfcClassId.IfcElement:
			case IfcClassId.IfcBuildingElement:
			// IfcElementComponent yields Null. Its subclasses (element assembly aside, which is
			// not a component) such as IfcDiscreteAccessory, IfcFastener and the reinforcing
			// classes carry categories through their own labels.
			case IfcClassId.IfcElementComponent:
			// The feature hierarchy yields Null down to IfcSurfaceFeature, including
			// IfcProjectionElement. Only IfcOpeningElement, IfcOpeningStandardCase and
			// IfcVoidingFeature from this family are mapped, each by its own label below.
			case IfcClassId.IfcFeatureElement:
			case IfcClassId.IfcFeatureElementAddition:
			case IfcClassId.IfcProjectionElement:
			case IfcClassId.IfcFeatureElementSubtraction:
			case IfcClassId.IfcSurfaceFeature:
			// Grids and generic ports yield Null. IfcDistributionPort, a port subclass, is mapped
			// below with a predefined-type path, so a distribution port keeps its category while a
			// plain port does not.
			case IfcClassId.IfcGrid:
			case IfcClassId.IfcPort:
			// The abstract spatial supertypes yield Null. The concrete spatial classes IfcSite,
			// IfcBuilding, IfcBuildingStorey, IfcSpace, IfcSpatialZone and the external spatial
			// classes get categories below.
			case IfcClassId.IfcSpatialElement:
			case IfcClassId.IfcSpatialStructureElement:
			// Every structural activity (actions, reactions and their curve, point, surface,
			// linear and planar variants) shares the Null return, so structural analysis content
			// contributes no category.
			case IfcClassId.IfcStructuralActivity:
			case IfcClassId.IfcStructuralAction:
			case IfcClassId.IfcStructuralCurveAction:
			case IfcClassId.IfcStructuralLinearAction:
			case IfcClassId.IfcStructuralPointAction:
			case IfcClassId.IfcStructuralSurfaceAction:
			case IfcClassId.IfcStructuralPlanarAction:
			case IfcClassId.IfcStructuralReaction:
			case IfcClassId.IfcStructuralCurveReaction:
			case IfcClassId.IfcStructuralPointReaction:
			case IfcClassId.IfcStructuralSurfaceReaction:
			// Structural items, connections and members, including the varying curve and surface
			// members, also yield Null. The ids are listed one by one because the switch cannot
			// match a whole branch of the hierarchy at once.
			case IfcClassId.IfcStructuralItem:
			case IfcClassId.IfcStructuralConnection:
			case IfcClassId.IfcStructuralCurveConnection:
			case IfcClassId.IfcStructuralPointConnection:
			case IfcClassId.IfcStructuralSurfaceConnection:
			case IfcClassId.IfcStructuralMember:
			case IfcClassId.IfcStructuralCurveMember:
			case IfcClassId.IfcStructuralCurveMemberVarying:
			case IfcClassId.IfcStructuralSurfaceMember:
			case IfcClassId.IfcStructuralSurfaceMemberVarying:
			// Resources and each construction resource subclass yield Null, with the same result
			// for their type objects listed further down.
			case IfcClassId.IfcResource:
			case IfcClassId.IfcConstructionResource:
			case IfcClassId.IfcConstructionEquipmentResource:
			case IfcClassId.IfcConstructionMaterialResource:
			case IfcClassId.IfcConstructionProductResource:
			case IfcClassId.IfcCrewResource:
			case IfcClassId.IfcLaborResource:
			case IfcClassId.IfcSubContractResource:
			// Process type objects yield Null, the type-side counterpart of the process
			// occurrences above.
			case IfcClassId.IfcTypeProcess:
			case IfcClassId.IfcEventType:
			case IfcClassId.IfcProcedureType:
			case IfcClassId.IfcTaskType:
			// IfcElementType and IfcBuildingElementType yield Null. By contrast,
			// IfcDistributionElementType and IfcCivilElementType get path-less categories below,
			// so type supertypes are not treated uniformly.
			case IfcClassId.IfcElementType:
			case IfcClassId.IfcBuildingElementType:
			// The control and flow element type supertypes yield Null. Their occurrence
			// counterparts, IfcDistributionControlElement and IfcDistributionFlowElement, do get
			// path-less categories, so an occurrence and its type can differ in whether any
			// category is produced.
			case IfcClassId.IfcDistributionControlElementType:
			case IfcClassId.IfcDistributionFlowElementType:
			// The abstract flow device type supertypes, from energy conversion through treatment
			// devices, yield Null. Each concrete type below them, such as IfcBoilerType or
			// IfcValveType, has its own mapped label. This differs from the occurrence side, where
			// IfcFlowController and the other flow supertypes each get a category.
			case IfcClassId.IfcEnergyConversionDeviceType:
			case IfcClassId.IfcFlowControllerType:
			case IfcClassId.IfcFlowFittingType:
			case IfcClassId.IfcFlowMovingDeviceType:
			case IfcClassId.IfcFlowSegmentType:
			case IfcClassId.IfcFlowStorageDeviceType:
			case IfcClassId.IfcFlowTerminalType:
			case IfcClassId.IfcFlowTreatmentDeviceType:
			// Element component and spatial type supertypes yield Null. The concrete spatial types
			// IfcSpaceType and IfcSpatialZoneType are mapped below with ElementType as their
			// user-defined path.
			case IfcClassId.IfcElementComponentType:
			case IfcClassId.IfcSpatialElementType:
			case IfcClassId.IfcSpatialStructureElementType:
			// Resource type objects close the Null group, mirroring the resource occurrences
			// listed earlier.
			case IfcClassId.IfcTypeResource:
			case IfcClassId.IfcConstructionResourceType:
			case IfcClassId.IfcConstructionEquipmentResourceType:
			case IfcClassId.IfcConstructionMaterialResourceType:
			case IfcClassId.IfcConstructionProductResourceType:
			case IfcClassId.IfcCrewResourceType:
			case IfcClassId.IfcLaborResourceType:
			case IfcClassId.IfcSubContractResourceType:
				// Every label from the top of the switch down to here ends at this single return.
				// Null is a distinct result from a FullCategoryInfo that names a category but has
				// two FullPropertyPathId.Null paths: the first says nothing is known, the second
				// names the entity class only.
				return MicroIfcTools.FullCategoryInfo.Null;
			// The project gets a category with no attribute paths: FullPropertyPathId.Null with
			// null text in both the predefined-type and the user-defined slot. Only the entity
			// class is recorded, and no attribute of the project is read.
			case IfcClassId.IfcProject:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcProject, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The project library is handled the same way as the project: the category alone, with
			// both paths and texts empty.
			case IfcClassId.IfcProjectLibrary:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcProjectLibrary, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Only the exact IfcGroup id lands here. Its subclasses either have their own labels
			// (IfcSystem, IfcZone and the systems below) or fall into the Null group (the
			// structural groups), so none of them reach this category.
			case IfcClassId.IfcGroup:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcGroup, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// A plain system gets a path-less category. Its subclasses below read PredefinedType
			// and ObjectType, so only they can carry predefined and user-defined texts.
			case IfcClassId.IfcSystem:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSystem, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The output names differ from the input class here. A building system yields the
			// IfcBuiltSystem category and the IfcBuiltSystem_PredefinedType path, so results for
			// this class are keyed under the built-system names and not under IfcBuildingSystem.
			case IfcClassId.IfcBuildingSystem:
				// The class-id label is paired with a type pattern. Category is called only when
				// objDef really is an IfcBuildingSystem. Otherwise Null is returned, so an id and
				// a runtime type that disagree cannot cause an invalid cast. Each such label in
				// the switch uses this same guard.
				return objDef is IfcBuildingSystem e1 ? Category(IfcObjectDefinitionEnum.IfcBuiltSystem, EntityPropertyPathEnum.IfcBuiltSystem_PredefinedType, e1.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e1.ObjectType, e1.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Each distribution system reports its PredefinedType under the
			// IfcDistributionSystem_PredefinedType path and its ObjectType under
			// IfcObject_ObjectType, with the entity's Database supplying the ObjectType text.
			case IfcClassId.IfcDistributionSystem:
				return objDef is IfcDistributionSystem e2 ? Category(IfcObjectDefinitionEnum.IfcDistributionSystem, EntityPropertyPathEnum.IfcDistributionSystem_PredefinedType, e2.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e2.ObjectType, e2.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A circuit keeps its own IfcDistributionCircuit category but reuses the parent's
			// IfcDistributionSystem_PredefinedType path, because the PredefinedType it inherits
			// belongs to the distribution system. A circuit and a system with equal values
			// therefore differ only in category.
			case IfcClassId.IfcDistributionCircuit:
				return objDef is IfcDistributionCircuit e3 ? Category(IfcObjectDefinitionEnum.IfcDistributionCircuit, EntityPropertyPathEnum.IfcDistributionSystem_PredefinedType, e3.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e3.ObjectType, e3.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Zones are recorded by class only, like IfcGroup and IfcSystem: both paths are
			// FullPropertyPathId.Null and both texts are null.
			case IfcClassId.IfcZone:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcZone, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// This is the pattern used for occurrences. The beam passes the IfcBeam category, the
			// IfcBeam_PredefinedType path with e4.PredefinedType, and the IfcObject_ObjectType
			// path with e4.ObjectType. For a beam whose PredefinedType holds a member named JOIST
			// and whose ObjectType is unset, Category yields (IfcBeam, IfcBeam_PredefinedType,
			// "JOIST", IfcObject_ObjectType, null).
			case IfcClassId.IfcBeam:
				return objDef is IfcBeam e4 ? Category(IfcObjectDefinitionEnum.IfcBeam, EntityPropertyPathEnum.IfcBeam_PredefinedType, e4.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e4.ObjectType, e4.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The standard-case beam passes the same category and the same path as IfcBeam, so a
			// standard-case beam and a plain beam with equal PredefinedType and ObjectType give
			// identical results. Nothing in the output records the standard-case class.
			case IfcClassId.IfcBeamStandardCase:
				return objDef is IfcBeamStandardCase e5 ? Category(IfcObjectDefinitionEnum.IfcBeam, EntityPropertyPathEnum.IfcBeam_PredefinedType, e5.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e5.ObjectType, e5.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A building element proxy is read like any other occurrence. The plain IfcProxy below
			// also uses the IfcBuildingElementProxy category, but it supplies no paths or texts.
			case IfcClassId.IfcBuildingElementProxy:
				return objDef is IfcBuildingElementProxy e6 ? Category(IfcObjectDefinitionEnum.IfcBuildingElementProxy, EntityPropertyPathEnum.IfcBuildingElementProxy_PredefinedType, e6.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e6.ObjectType, e6.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcChimney:
				// Each label from chimney through window follows the beam pattern. The category,
				// the predefined-type path and the entity class all use the same name, and the
				// user-defined text always comes from ObjectType.
				return objDef is IfcChimney e7 ? Category(IfcObjectDefinitionEnum.IfcChimney, EntityPropertyPathEnum.IfcChimney_PredefinedType, e7.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e7.ObjectType, e7.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcColumn:
				return objDef is IfcColumn e8 ? Category(IfcObjectDefinitionEnum.IfcColumn, EntityPropertyPathEnum.IfcColumn_PredefinedType, e8.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e8.ObjectType, e8.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The standard-case column is folded into IfcColumn for both category and path.
			// Removing this label would send such columns to default and return Null for them.
			case IfcClassId.IfcColumnStandardCase:
				return objDef is IfcColumnStandardCase e9 ? Category(IfcObjectDefinitionEnum.IfcColumn, EntityPropertyPathEnum.IfcColumn_PredefinedType, e9.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e9.ObjectType, e9.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCovering:
				return objDef is IfcCovering e10 ? Category(IfcObjectDefinitionEnum.IfcCovering, EntityPropertyPathEnum.IfcCovering_PredefinedType, e10.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e10.ObjectType, e10.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCurtainWall:
				return objDef is IfcCurtainWall e11 ? Category(IfcObjectDefinitionEnum.IfcCurtainWall, EntityPropertyPathEnum.IfcCurtainWall_PredefinedType, e11.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e11.ObjectType, e11.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDoor:
				return objDef is IfcDoor e12 ? Category(IfcObjectDefinitionEnum.IfcDoor, EntityPropertyPathEnum.IfcDoor_PredefinedType, e12.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e12.ObjectType, e12.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The standard-case door reports as IfcDoor, with the IfcDoor_PredefinedType path,
			// exactly as a plain door would.
			case IfcClassId.IfcDoorStandardCase:
				return objDef is IfcDoorStandardCase e13 ? Category(IfcObjectDefinitionEnum.IfcDoor, EntityPropertyPathEnum.IfcDoor_PredefinedType, e13.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e13.ObjectType, e13.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFooting:
				return objDef is IfcFooting e14 ? Category(IfcObjectDefinitionEnum.IfcFooting, EntityPropertyPathEnum.IfcFooting_PredefinedType, e14.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e14.ObjectType, e14.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMember:
				return objDef is IfcMember e15 ? Category(IfcObjectDefinitionEnum.IfcMember, EntityPropertyPathEnum.IfcMember_PredefinedType, e15.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e15.ObjectType, e15.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The standard-case member takes IfcMember's category and path. Its PredefinedType is
			// still read from the subclass instance e16.
			case IfcClassId.IfcMemberStandardCase:
				return objDef is IfcMemberStandardCase e16 ? Category(IfcObjectDefinitionEnum.IfcMember, EntityPropertyPathEnum.IfcMember_PredefinedType, e16.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e16.ObjectType, e16.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPile:
				return objDef is IfcPile e17 ? Category(IfcObjectDefinitionEnum.IfcPile, EntityPropertyPathEnum.IfcPile_PredefinedType, e17.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e17.ObjectType, e17.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPlate:
				return objDef is IfcPlate e18 ? Category(IfcObjectDefinitionEnum.IfcPlate, EntityPropertyPathEnum.IfcPlate_PredefinedType, e18.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e18.ObjectType, e18.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The standard-case plate is mapped to IfcPlate in the same way.
			case IfcClassId.IfcPlateStandardCase:
				return objDef is IfcPlateStandardCase e19 ? Category(IfcObjectDefinitionEnum.IfcPlate, EntityPropertyPathEnum.IfcPlate_PredefinedType, e19.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e19.ObjectType, e19.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRailing:
				return objDef is IfcRailing e20 ? Category(IfcObjectDefinitionEnum.IfcRailing, EntityPropertyPathEnum.IfcRailing_PredefinedType, e20.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e20.ObjectType, e20.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRamp:
				return objDef is IfcRamp e21 ? Category(IfcObjectDefinitionEnum.IfcRamp, EntityPropertyPathEnum.IfcRamp_PredefinedType, e21.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e21.ObjectType, e21.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Ramps and ramp flights, like stairs and stair flights below, get separate
			// categories, so an aggregate and its flights are never merged into one category.
			case IfcClassId.IfcRampFlight:
				return objDef is IfcRampFlight e22 ? Category(IfcObjectDefinitionEnum.IfcRampFlight, EntityPropertyPathEnum.IfcRampFlight_PredefinedType, e22.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e22.ObjectType, e22.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRoof:
				return objDef is IfcRoof e23 ? Category(IfcObjectDefinitionEnum.IfcRoof, EntityPropertyPathEnum.IfcRoof_PredefinedType, e23.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e23.ObjectType, e23.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcShadingDevice:
				return objDef is IfcShadingDevice e24 ? Category(IfcObjectDefinitionEnum.IfcShadingDevice, EntityPropertyPathEnum.IfcShadingDevice_PredefinedType, e24.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e24.ObjectType, e24.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSlab:
				return objDef is IfcSlab e25 ? Category(IfcObjectDefinitionEnum.IfcSlab, EntityPropertyPathEnum.IfcSlab_PredefinedType, e25.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e25.ObjectType, e25.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Both slab subclasses, elemented and standard case, report IfcSlab and
			// IfcSlab_PredefinedType. A slab of any of the three classes with the same values
			// therefore yields the same result.
			case IfcClassId.IfcSlabElementedCase:
				return objDef is IfcSlabElementedCase e26 ? Category(IfcObjectDefinitionEnum.IfcSlab, EntityPropertyPathEnum.IfcSlab_PredefinedType, e26.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e26.ObjectType, e26.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSlabStandardCase:
				return objDef is IfcSlabStandardCase e27 ? Category(IfcObjectDefinitionEnum.IfcSlab, EntityPropertyPathEnum.IfcSlab_PredefinedType, e27.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e27.ObjectType, e27.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStair:
				return objDef is IfcStair e28 ? Category(IfcObjectDefinitionEnum.IfcStair, EntityPropertyPathEnum.IfcStair_PredefinedType, e28.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e28.ObjectType, e28.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStairFlight:
				return objDef is IfcStairFlight e29 ? Category(IfcObjectDefinitionEnum.IfcStairFlight, EntityPropertyPathEnum.IfcStairFlight_PredefinedType, e29.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e29.ObjectType, e29.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWall:
				return objDef is IfcWall e30 ? Category(IfcObjectDefinitionEnum.IfcWall, EntityPropertyPathEnum.IfcWall_PredefinedType, e30.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e30.ObjectType, e30.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The elemented and standard-case walls, like the two slab subclasses, collapse onto
			// IfcWall and its predefined-type path.
			case IfcClassId.IfcWallElementedCase:
				return objDef is IfcWallElementedCase e31 ? Category(IfcObjectDefinitionEnum.IfcWall, EntityPropertyPathEnum.IfcWall_PredefinedType, e31.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e31.ObjectType, e31.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWallStandardCase:
				return objDef is IfcWallStandardCase e32 ? Category(IfcObjectDefinitionEnum.IfcWall, EntityPropertyPathEnum.IfcWall_PredefinedType, e32.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e32.ObjectType, e32.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWindow:
				return objDef is IfcWindow e33 ? Category(IfcObjectDefinitionEnum.IfcWindow, EntityPropertyPathEnum.IfcWindow_PredefinedType, e33.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e33.ObjectType, e33.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The standard-case window is mapped to IfcWindow.
			case IfcClassId.IfcWindowStandardCase:
				return objDef is IfcWindowStandardCase e34 ? Category(IfcObjectDefinitionEnum.IfcWindow, EntityPropertyPathEnum.IfcWindow_PredefinedType, e34.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e34.ObjectType, e34.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A civil element is recorded by class only, with both paths and texts empty, just
			// like its type IfcCivilElementType further down.
			case IfcClassId.IfcCivilElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCivilElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The distribution element supertype gets a path-less category, whereas the IfcElement
			// and IfcBuildingElement supertypes above yield Null.
			case IfcClassId.IfcDistributionElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The control element supertype is recorded by class only. Its subclasses from
			// actuator to unitary control element read PredefinedType and ObjectType.
			case IfcClassId.IfcDistributionControlElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionControlElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// This label starts the control devices. Each reports its own category and the
			// predefined-type path of the same name, with ObjectType as the user-defined text.
			case IfcClassId.IfcActuator:
				return objDef is IfcActuator e35 ? Category(IfcObjectDefinitionEnum.IfcActuator, EntityPropertyPathEnum.IfcActuator_PredefinedType, e35.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e35.ObjectType, e35.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAlarm:
				return objDef is IfcAlarm e36 ? Category(IfcObjectDefinitionEnum.IfcAlarm, EntityPropertyPathEnum.IfcAlarm_PredefinedType, e36.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e36.ObjectType, e36.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcController:
				return objDef is IfcController e37 ? Category(IfcObjectDefinitionEnum.IfcController, EntityPropertyPathEnum.IfcController_PredefinedType, e37.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e37.ObjectType, e37.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFlowInstrument:
				return objDef is IfcFlowInstrument e38 ? Category(IfcObjectDefinitionEnum.IfcFlowInstrument, EntityPropertyPathEnum.IfcFlowInstrument_PredefinedType, e38.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e38.ObjectType, e38.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The tripping unit keeps its own category and path, separate from IfcProtectiveDevice
			// further down, so neither is folded into the other.
			case IfcClassId.IfcProtectiveDeviceTrippingUnit:
				return objDef is IfcProtectiveDeviceTrippingUnit e39 ? Category(IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnit, EntityPropertyPathEnum.IfcProtectiveDeviceTrippingUnit_PredefinedType, e39.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e39.ObjectType, e39.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSensor:
				return objDef is IfcSensor e40 ? Category(IfcObjectDefinitionEnum.IfcSensor, EntityPropertyPathEnum.IfcSensor_PredefinedType, e40.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e40.ObjectType, e40.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcUnitaryControlElement:
				return objDef is IfcUnitaryControlElement e41 ? Category(IfcObjectDefinitionEnum.IfcUnitaryControlElement, EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType, e41.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e41.ObjectType, e41.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The flow element supertype is recorded by class only. IfcDistributionChamberElement
			// sits directly under it with full paths, and the six flow supertypes below follow it,
			// each with a path-less category.
			case IfcClassId.IfcDistributionFlowElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionFlowElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// A distribution chamber reads its own predefined type and ObjectType.
			case IfcClassId.IfcDistributionChamberElement:
				return objDef is IfcDistributionChamberElement e42 ? Category(IfcObjectDefinitionEnum.IfcDistributionChamberElement, EntityPropertyPathEnum.IfcDistributionChamberElement_PredefinedType, e42.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e42.ObjectType, e42.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The energy conversion device supertype has a path-less category. The labels from
			// air-to-air heat recovery through unitary equipment read PredefinedType and
			// ObjectType, each under a path named after its own class.
			case IfcClassId.IfcEnergyConversionDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcEnergyConversionDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcAirToAirHeatRecovery:
				return objDef is IfcAirToAirHeatRecovery e43 ? Category(IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery, EntityPropertyPathEnum.IfcAirToAirHeatRecovery_PredefinedType, e43.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e43.ObjectType, e43.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBoiler:
				return objDef is IfcBoiler e44 ? Category(IfcObjectDefinitionEnum.IfcBoiler, EntityPropertyPathEnum.IfcBoiler_PredefinedType, e44.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e44.ObjectType, e44.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBurner:
				return objDef is IfcBurner e45 ? Category(IfcObjectDefinitionEnum.IfcBurner, EntityPropertyPathEnum.IfcBurner_PredefinedType, e45.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e45.ObjectType, e45.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcChiller:
				return objDef is IfcChiller e46 ? Category(IfcObjectDefinitionEnum.IfcChiller, EntityPropertyPathEnum.IfcChiller_PredefinedType, e46.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e46.ObjectType, e46.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoil:
				return objDef is IfcCoil e47 ? Category(IfcObjectDefinitionEnum.IfcCoil, EntityPropertyPathEnum.IfcCoil_PredefinedType, e47.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e47.ObjectType, e47.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCondenser:
				return objDef is IfcCondenser e48 ? Category(IfcObjectDefinitionEnum.IfcCondenser, EntityPropertyPathEnum.IfcCondenser_PredefinedType, e48.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e48.ObjectType, e48.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCooledBeam:
				return objDef is IfcCooledBeam e49 ? Category(IfcObjectDefinitionEnum.IfcCooledBeam, EntityPropertyPathEnum.IfcCooledBeam_PredefinedType, e49.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e49.ObjectType, e49.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoolingTower:
				return objDef is IfcCoolingTower e50 ? Category(IfcObjectDefinitionEnum.IfcCoolingTower, EntityPropertyPathEnum.IfcCoolingTower_PredefinedType, e50.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e50.ObjectType, e50.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The electric generator, motor, engine and the coolers that follow repeat the
			// occurrence pattern. Only the enum category and path name change from label to label.
			case IfcClassId.IfcElectricGenerator:
				return objDef is IfcElectricGenerator e51 ? Category(IfcObjectDefinitionEnum.IfcElectricGenerator, EntityPropertyPathEnum.IfcElectricGenerator_PredefinedType, e51.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e51.ObjectType, e51.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricMotor:
				return objDef is IfcElectricMotor e52 ? Category(IfcObjectDefinitionEnum.IfcElectricMotor, EntityPropertyPathEnum.IfcElectricMotor_PredefinedType, e52.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e52.ObjectType, e52.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEngine:
				return objDef is IfcEngine e53 ? Category(IfcObjectDefinitionEnum.IfcEngine, EntityPropertyPathEnum.IfcEngine_PredefinedType, e53.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e53.ObjectType, e53.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEvaporativeCooler:
				return objDef is IfcEvaporativeCooler e54 ? Category(IfcObjectDefinitionEnum.IfcEvaporativeCooler, EntityPropertyPathEnum.IfcEvaporativeCooler_PredefinedType, e54.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e54.ObjectType, e54.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEvaporator:
				return objDef is IfcEvaporator e55 ? Category(IfcObjectDefinitionEnum.IfcEvaporator, EntityPropertyPathEnum.IfcEvaporator_PredefinedType, e55.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e55.ObjectType, e55.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcHeatExchanger:
				return objDef is IfcHeatExchanger e56 ? Category(IfcObjectDefinitionEnum.IfcHeatExchanger, EntityPropertyPathEnum.IfcHeatExchanger_PredefinedType, e56.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e56.ObjectType, e56.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcHumidifier:
				return objDef is IfcHumidifier e57 ? Category(IfcObjectDefinitionEnum.IfcHumidifier, EntityPropertyPathEnum.IfcHumidifier_PredefinedType, e57.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e57.ObjectType, e57.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Motor connections and solar devices are energy conversion devices here as well. Each
			// keeps its own category rather than the supertype's.
			case IfcClassId.IfcMotorConnection:
				return objDef is IfcMotorConnection e58 ? Category(IfcObjectDefinitionEnum.IfcMotorConnection, EntityPropertyPathEnum.IfcMotorConnection_PredefinedType, e58.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e58.ObjectType, e58.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSolarDevice:
				return objDef is IfcSolarDevice e59 ? Category(IfcObjectDefinitionEnum.IfcSolarDevice, EntityPropertyPathEnum.IfcSolarDevice_PredefinedType, e59.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e59.ObjectType, e59.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTransformer:
				return objDef is IfcTransformer e60 ? Category(IfcObjectDefinitionEnum.IfcTransformer, EntityPropertyPathEnum.IfcTransformer_PredefinedType, e60.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e60.ObjectType, e60.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTubeBundle:
				return objDef is IfcTubeBundle e61 ? Category(IfcObjectDefinitionEnum.IfcTubeBundle, EntityPropertyPathEnum.IfcTubeBundle_PredefinedType, e61.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e61.ObjectType, e61.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcUnitaryEquipment:
				return objDef is IfcUnitaryEquipment e62 ? Category(IfcObjectDefinitionEnum.IfcUnitaryEquipment, EntityPropertyPathEnum.IfcUnitaryEquipment_PredefinedType, e62.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e62.ObjectType, e62.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The flow controller supertype is recorded by class only. The concrete controllers
			// below it read their attributes.
			case IfcClassId.IfcFlowController:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowController, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Air terminal boxes and dampers report their own category and path, with ObjectType
			// as the user-defined text.
			case IfcClassId.IfcAirTerminalBox:
				return objDef is IfcAirTerminalBox e63 ? Category(IfcObjectDefinitionEnum.IfcAirTerminalBox, EntityPropertyPathEnum.IfcAirTerminalBox_PredefinedType, e63.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e63.ObjectType, e63.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDamper:
				return objDef is IfcDamper e64 ? Category(IfcObjectDefinitionEnum.IfcDamper, EntityPropertyPathEnum.IfcDamper_PredefinedType, e64.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e64.ObjectType, e64.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The electric distribution board is renamed on output: its category is
			// IfcDistributionBoard and its predefined-type path is
			// IfcDistributionBoard_PredefinedType. Results for this class are therefore keyed
			// under the distribution board names, while the value is still read from e65.
			case IfcClassId.IfcElectricDistributionBoard:
				return objDef is IfcElectricDistributionBoard e65 ? Category(IfcObjectDefinitionEnum.IfcDistributionBoard, EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType, e65.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e65.ObjectType, e65.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Time controls, flow meters, protective devices, switching devices and valves follow,
			// each mapped under its own name.
			case IfcClassId.IfcElectricTimeControl:
				return objDef is IfcElectricTimeControl e66 ? Category(IfcObjectDefinitionEnum.IfcElectricTimeControl, EntityPropertyPathEnum.IfcElectricTimeControl_PredefinedType, e66.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e66.ObjectType, e66.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFlowMeter:
				return objDef is IfcFlowMeter e67 ? Category(IfcObjectDefinitionEnum.IfcFlowMeter, EntityPropertyPathEnum.IfcFlowMeter_PredefinedType, e67.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e67.ObjectType, e67.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProtectiveDevice:
				return objDef is IfcProtectiveDevice e68 ? Category(IfcObjectDefinitionEnum.IfcProtectiveDevice, EntityPropertyPathEnum.IfcProtectiveDevice_PredefinedType, e68.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e68.ObjectType, e68.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSwitchingDevice:
				return objDef is IfcSwitchingDevice e69 ? Category(IfcObjectDefinitionEnum.IfcSwitchingDevice, EntityPropertyPathEnum.IfcSwitchingDevice_PredefinedType, e69.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e69.ObjectType, e69.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcValve:
				return objDef is IfcValve e70 ? Category(IfcObjectDefinitionEnum.IfcValve, EntityPropertyPathEnum.IfcValve_PredefinedType, e70.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e70.ObjectType, e70.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The flow fitting supertype is recorded by class only, with both paths
			// FullPropertyPathId.Null.
			case IfcClassId.IfcFlowFitting:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowFitting, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Cable carrier fittings and cable fittings are two distinct categories, each with its
			// own path.
			case IfcClassId.IfcCableCarrierFitting:
				return objDef is IfcCableCarrierFitting e71 ? Category(IfcObjectDefinitionEnum.IfcCableCarrierFitting, EntityPropertyPathEnum.IfcCableCarrierFitting_PredefinedType, e71.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e71.ObjectType, e71.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableFitting:
				return objDef is IfcCableFitting e72 ? Category(IfcObjectDefinitionEnum.IfcCableFitting, EntityPropertyPathEnum.IfcCableFitting_PredefinedType, e72.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e72.ObjectType, e72.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Duct fittings, junction boxes and pipe fittings complete the fittings, each reading
			// PredefinedType and ObjectType.
			case IfcClassId.IfcDuctFitting:
				return objDef is IfcDuctFitting e73 ? Category(IfcObjectDefinitionEnum.IfcDuctFitting, EntityPropertyPathEnum.IfcDuctFitting_PredefinedType, e73.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e73.ObjectType, e73.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcJunctionBox:
				return objDef is IfcJunctionBox e74 ? Category(IfcObjectDefinitionEnum.IfcJunctionBox, EntityPropertyPathEnum.IfcJunctionBox_PredefinedType, e74.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e74.ObjectType, e74.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPipeFitting:
				return objDef is IfcPipeFitting e75 ? Category(IfcObjectDefinitionEnum.IfcPipeFitting, EntityPropertyPathEnum.IfcPipeFitting_PredefinedType, e75.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e75.ObjectType, e75.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The moving device supertype is recorded by class only. Compressors, fans and pumps
			// below it carry full paths.
			case IfcClassId.IfcFlowMovingDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowMovingDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcCompressor:
				return objDef is IfcCompressor e76 ? Category(IfcObjectDefinitionEnum.IfcCompressor, EntityPropertyPathEnum.IfcCompressor_PredefinedType, e76.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e76.ObjectType, e76.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFan:
				return objDef is IfcFan e77 ? Category(IfcObjectDefinitionEnum.IfcFan, EntityPropertyPathEnum.IfcFan_PredefinedType, e77.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e77.ObjectType, e77.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPump:
				return objDef is IfcPump e78 ? Category(IfcObjectDefinitionEnum.IfcPump, EntityPropertyPathEnum.IfcPump_PredefinedType, e78.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e78.ObjectType, e78.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The flow segment supertype is recorded by class only. The cable carrier, cable, duct
			// and pipe segments below it each read their own PredefinedType.
			case IfcClassId.IfcFlowSegment:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowSegment, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcCableCarrierSegment:
				return objDef is IfcCableCarrierSegment e79 ? Category(IfcObjectDefinitionEnum.IfcCableCarrierSegment, EntityPropertyPathEnum.IfcCableCarrierSegment_PredefinedType, e79.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e79.ObjectType, e79.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableSegment:
				return objDef is IfcCableSegment e80 ? Category(IfcObjectDefinitionEnum.IfcCableSegment, EntityPropertyPathEnum.IfcCableSegment_PredefinedType, e80.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e80.ObjectType, e80.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDuctSegment:
				return objDef is IfcDuctSegment e81 ? Category(IfcObjectDefinitionEnum.IfcDuctSegment, EntityPropertyPathEnum.IfcDuctSegment_PredefinedType, e81.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e81.ObjectType, e81.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPipeSegment:
				return objDef is IfcPipeSegment e82 ? Category(IfcObjectDefinitionEnum.IfcPipeSegment, EntityPropertyPathEnum.IfcPipeSegment_PredefinedType, e82.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e82.ObjectType, e82.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The storage device supertype is recorded by class only, above electric flow storage
			// devices and tanks.
			case IfcClassId.IfcFlowStorageDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowStorageDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Electric flow storage devices report under their own name and path, as tanks do
			// below.
			case IfcClassId.IfcElectricFlowStorageDevice:
				return objDef is IfcElectricFlowStorageDevice e83 ? Category(IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice, EntityPropertyPathEnum.IfcElectricFlowStorageDevice_PredefinedType, e83.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e83.ObjectType, e83.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTank:
				return objDef is IfcTank e84 ? Category(IfcObjectDefinitionEnum.IfcTank, EntityPropertyPathEnum.IfcTank_PredefinedType, e84.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e84.ObjectType, e84.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The flow terminal supertype is recorded by class only. Each terminal from air
			// terminal to waste terminal reads its own attributes.
			case IfcClassId.IfcFlowTerminal:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowTerminal, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcAirTerminal:
				return objDef is IfcAirTerminal e85 ? Category(IfcObjectDefinitionEnum.IfcAirTerminal, EntityPropertyPathEnum.IfcAirTerminal_PredefinedType, e85.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e85.ObjectType, e85.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAudioVisualAppliance:
				return objDef is IfcAudioVisualAppliance e86 ? Category(IfcObjectDefinitionEnum.IfcAudioVisualAppliance, EntityPropertyPathEnum.IfcAudioVisualAppliance_PredefinedType, e86.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e86.ObjectType, e86.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCommunicationsAppliance:
				return objDef is IfcCommunicationsAppliance e87 ? Category(IfcObjectDefinitionEnum.IfcCommunicationsAppliance, EntityPropertyPathEnum.IfcCommunicationsAppliance_PredefinedType, e87.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e87.ObjectType, e87.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricAppliance:
				return objDef is IfcElectricAppliance e88 ? Category(IfcObjectDefinitionEnum.IfcElectricAppliance, EntityPropertyPathEnum.IfcElectricAppliance_PredefinedType, e88.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e88.ObjectType, e88.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFireSuppressionTerminal:
				return objDef is IfcFireSuppressionTerminal e89 ? Category(IfcObjectDefinitionEnum.IfcFireSuppressionTerminal, EntityPropertyPathEnum.IfcFireSuppressionTerminal_PredefinedType, e89.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e89.ObjectType, e89.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Lamps and light fixtures are kept as two separate categories with separate
			// predefined-type paths.
			case IfcClassId.IfcLamp:
				return objDef is IfcLamp e90 ? Category(IfcObjectDefinitionEnum.IfcLamp, EntityPropertyPathEnum.IfcLamp_PredefinedType, e90.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e90.ObjectType, e90.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLightFixture:
				return objDef is IfcLightFixture e91 ? Category(IfcObjectDefinitionEnum.IfcLightFixture, EntityPropertyPathEnum.IfcLightFixture_PredefinedType, e91.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e91.ObjectType, e91.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMedicalDevice:
				return objDef is IfcMedicalDevice e92 ? Category(IfcObjectDefinitionEnum.IfcMedicalDevice, EntityPropertyPathEnum.IfcMedicalDevice_PredefinedType, e92.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e92.ObjectType, e92.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcOutlet:
				return objDef is IfcOutlet e93 ? Category(IfcObjectDefinitionEnum.IfcOutlet, EntityPropertyPathEnum.IfcOutlet_PredefinedType, e93.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e93.ObjectType, e93.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSanitaryTerminal:
				return objDef is IfcSanitaryTerminal e94 ? Category(IfcObjectDefinitionEnum.IfcSanitaryTerminal, EntityPropertyPathEnum.IfcSanitaryTerminal_PredefinedType, e94.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e94.ObjectType, e94.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpaceHeater:
				return objDef is IfcSpaceHeater e95 ? Category(IfcObjectDefinitionEnum.IfcSpaceHeater, EntityPropertyPathEnum.IfcSpaceHeater_PredefinedType, e95.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e95.ObjectType, e95.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStackTerminal:
				return objDef is IfcStackTerminal e96 ? Category(IfcObjectDefinitionEnum.IfcStackTerminal, EntityPropertyPathEnum.IfcStackTerminal_PredefinedType, e96.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e96.ObjectType, e96.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWasteTerminal:
				return objDef is IfcWasteTerminal e97 ? Category(IfcObjectDefinitionEnum.IfcWasteTerminal, EntityPropertyPathEnum.IfcWasteTerminal_PredefinedType, e97.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e97.ObjectType, e97.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The treatment device supertype is recorded by class only. Duct silencers, filters
			// and interceptors below it carry full paths.
			case IfcClassId.IfcFlowTreatmentDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowTreatmentDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcDuctSilencer:
				return objDef is IfcDuctSilencer e98 ? Category(IfcObjectDefinitionEnum.IfcDuctSilencer, EntityPropertyPathEnum.IfcDuctSilencer_PredefinedType, e98.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e98.ObjectType, e98.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFilter:
				return objDef is IfcFilter e99 ? Category(IfcObjectDefinitionEnum.IfcFilter, EntityPropertyPathEnum.IfcFilter_PredefinedType, e99.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e99.ObjectType, e99.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcInterceptor:
				return objDef is IfcInterceptor e100 ? Category(IfcObjectDefinitionEnum.IfcInterceptor, EntityPropertyPathEnum.IfcInterceptor_PredefinedType, e100.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e100.ObjectType, e100.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// An element assembly reads its own predefined type and ObjectType, like any concrete
			// occurrence.
			case IfcClassId.IfcElementAssembly:
				return objDef is IfcElementAssembly e101 ? Category(IfcObjectDefinitionEnum.IfcElementAssembly, EntityPropertyPathEnum.IfcElementAssembly_PredefinedType, e101.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e101.ObjectType, e101.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Building element parts, discrete accessories and fasteners each map to a category of
			// the same name.
			case IfcClassId.IfcBuildingElementPart:
				return objDef is IfcBuildingElementPart e102 ? Category(IfcObjectDefinitionEnum.IfcBuildingElementPart, EntityPropertyPathEnum.IfcBuildingElementPart_PredefinedType, e102.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e102.ObjectType, e102.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDiscreteAccessory:
				return objDef is IfcDiscreteAccessory e103 ? Category(IfcObjectDefinitionEnum.IfcDiscreteAccessory, EntityPropertyPathEnum.IfcDiscreteAccessory_PredefinedType, e103.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e103.ObjectType, e103.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFastener:
				return objDef is IfcFastener e104 ? Category(IfcObjectDefinitionEnum.IfcFastener, EntityPropertyPathEnum.IfcFastener_PredefinedType, e104.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e104.ObjectType, e104.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A mechanical fastener keeps its own category and path, not IfcFastener's. The two
			// classes therefore stay distinct in the output, unlike the standard-case classes.
			case IfcClassId.IfcMechanicalFastener:
				return objDef is IfcMechanicalFastener e105 ? Category(IfcObjectDefinitionEnum.IfcMechanicalFastener, EntityPropertyPathEnum.IfcMechanicalFastener_PredefinedType, e105.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e105.ObjectType, e105.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The reinforcing element supertype is recorded by class only. Bars, meshes, tendons
			// and tendon anchors read their own attributes.
			case IfcClassId.IfcReinforcingElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcReinforcingElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcReinforcingBar:
				return objDef is IfcReinforcingBar e106 ? Category(IfcObjectDefinitionEnum.IfcReinforcingBar, EntityPropertyPathEnum.IfcReinforcingBar_PredefinedType, e106.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e106.ObjectType, e106.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcReinforcingMesh:
				return objDef is IfcReinforcingMesh e107 ? Category(IfcObjectDefinitionEnum.IfcReinforcingMesh, EntityPropertyPathEnum.IfcReinforcingMesh_PredefinedType, e107.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e107.ObjectType, e107.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTendon:
				return objDef is IfcTendon e108 ? Category(IfcObjectDefinitionEnum.IfcTendon, EntityPropertyPathEnum.IfcTendon_PredefinedType, e108.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e108.ObjectType, e108.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTendonAnchor:
				return objDef is IfcTendonAnchor e109 ? Category(IfcObjectDefinitionEnum.IfcTendonAnchor, EntityPropertyPathEnum.IfcTendonAnchor_PredefinedType, e109.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e109.ObjectType, e109.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Vibration isolators follow the occurrence pattern with their own category and path.
			case IfcClassId.IfcVibrationIsolator:
				return objDef is IfcVibrationIsolator e110 ? Category(IfcObjectDefinitionEnum.IfcVibrationIsolator, EntityPropertyPathEnum.IfcVibrationIsolator_PredefinedType, e110.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e110.ObjectType, e110.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// An opening element reads its PredefinedType under IfcOpeningElement_PredefinedType.
			// It is one of the three feature classes that get a category at all.
			case IfcClassId.IfcOpeningElement:
				return objDef is IfcOpeningElement e111 ? Category(IfcObjectDefinitionEnum.IfcOpeningElement, EntityPropertyPathEnum.IfcOpeningElement_PredefinedType, e111.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e111.ObjectType, e111.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The standard-case opening reports as IfcOpeningElement with the same path, so the
			// two opening classes give identical results for equal values.
			case IfcClassId.IfcOpeningStandardCase:
				return objDef is IfcOpeningStandardCase e112 ? Category(IfcObjectDefinitionEnum.IfcOpeningElement, EntityPropertyPathEnum.IfcOpeningElement_PredefinedType, e112.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e112.ObjectType, e112.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A voiding feature gets a category with both paths empty, so its attributes are not
			// read.
			case IfcClassId.IfcVoidingFeature:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcVoidingFeature, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The furnishing element supertype is recorded by class only. Furniture and system
			// furniture elements below it carry full paths.
			case IfcClassId.IfcFurnishingElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFurnishingElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFurniture:
				return objDef is IfcFurniture e113 ? Category(IfcObjectDefinitionEnum.IfcFurniture, EntityPropertyPathEnum.IfcFurniture_PredefinedType, e113.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e113.ObjectType, e113.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSystemFurnitureElement:
				return objDef is IfcSystemFurnitureElement e114 ? Category(IfcObjectDefinitionEnum.IfcSystemFurnitureElement, EntityPropertyPathEnum.IfcSystemFurnitureElement_PredefinedType, e114.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e114.ObjectType, e114.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Geographic and transport elements each report their own predefined type and
			// ObjectType.
			case IfcClassId.IfcGeographicElement:
				return objDef is IfcGeographicElement e115 ? Category(IfcObjectDefinitionEnum.IfcGeographicElement, EntityPropertyPathEnum.IfcGeographicElement_PredefinedType, e115.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e115.ObjectType, e115.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTransportElement:
				return objDef is IfcTransportElement e116 ? Category(IfcObjectDefinitionEnum.IfcTransportElement, EntityPropertyPathEnum.IfcTransportElement_PredefinedType, e116.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e116.ObjectType, e116.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A virtual element is recorded by class only, with no predefined or user-defined
			// text.
			case IfcClassId.IfcVirtualElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcVirtualElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Among ports, only distribution ports reach Category. The plain IfcPort label is in
			// the Null group.
			case IfcClassId.IfcDistributionPort:
				return objDef is IfcDistributionPort e117 ? Category(IfcObjectDefinitionEnum.IfcDistributionPort, EntityPropertyPathEnum.IfcDistributionPort_PredefinedType, e117.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e117.ObjectType, e117.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A generic proxy borrows the IfcBuildingElementProxy category but passes no paths, so
			// none of its own attributes are read. It shares the category of a building element
			// proxy, yet its result never carries texts.
			case IfcClassId.IfcProxy:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuildingElementProxy, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The external spatial structure supertype is recorded by class only, with no
			// attribute read.
			case IfcClassId.IfcExternalSpatialStructureElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcExternalSpatialStructureElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// An external spatial element reads its PredefinedType and ObjectType like other
			// occurrences.
			case IfcClassId.IfcExternalSpatialElement:
				return objDef is IfcExternalSpatialElement e118 ? Category(IfcObjectDefinitionEnum.IfcExternalSpatialElement, EntityPropertyPathEnum.IfcExternalSpatialElement_PredefinedType, e118.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e118.ObjectType, e118.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Buildings, storeys and sites are recorded by class only. None of their attributes
			// reach the result.
			case IfcClassId.IfcBuilding:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuilding, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcBuildingStorey:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuildingStorey, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcSite:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSite, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// A space reads its predefined type and ObjectType, unlike the building, storey and
			// site above it, which are class-only.
			case IfcClassId.IfcSpace:
				return objDef is IfcSpace e119 ? Category(IfcObjectDefinitionEnum.IfcSpace, EntityPropertyPathEnum.IfcSpace_PredefinedType, e119.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e119.ObjectType, e119.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A spatial zone follows the same pattern as a space, under its own category and path.
			case IfcClassId.IfcSpatialZone:
				return objDef is IfcSpatialZone e120 ? Category(IfcObjectDefinitionEnum.IfcSpatialZone, EntityPropertyPathEnum.IfcSpatialZone_PredefinedType, e120.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e120.ObjectType, e120.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The type object and type product supertypes get path-less categories, whereas
			// IfcElementType and the process and resource types yield Null.
			case IfcClassId.IfcTypeObject:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTypeObject, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcTypeProduct:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTypeProduct, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// A door style is mapped to the IfcDoorType category with both paths empty. A style
			// and a door type with equal values therefore share a category, but only the type
			// carries texts.
			case IfcClassId.IfcDoorStyle:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDoorType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// This is the pattern used for types. The category is the type's own, but the
			// predefined-type path is the occurrence's (IfcBeam_PredefinedType), and the
			// user-defined text comes from ElementType under IfcElementType_ElementType. A beam
			// type with PredefinedType JOIST and ElementType text "Girder" yields (IfcBeamType,
			// IfcBeam_PredefinedType, "JOIST", IfcElementType_ElementType, "Girder").
			case IfcClassId.IfcBeamType:
				return objDef is IfcBeamType e121 ? Category(IfcObjectDefinitionEnum.IfcBeamType, EntityPropertyPathEnum.IfcBeam_PredefinedType, e121.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e121.ElementType, e121.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// From this label on, each type passes the occurrence's predefined-type path with
			// ElementType as the user-defined source. A type and its occurrences thus report the
			// predefined value under one shared path.
			case IfcClassId.IfcBuildingElementProxyType:
				return objDef is IfcBuildingElementProxyType e122 ? Category(IfcObjectDefinitionEnum.IfcBuildingElementProxyType, EntityPropertyPathEnum.IfcBuildingElementProxy_PredefinedType, e122.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e122.ElementType, e122.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcChimneyType:
				return objDef is IfcChimneyType e123 ? Category(IfcObjectDefinitionEnum.IfcChimneyType, EntityPropertyPathEnum.IfcChimney_PredefinedType, e123.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e123.ElementType, e123.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcColumnType:
				return objDef is IfcColumnType e124 ? Category(IfcObjectDefinitionEnum.IfcColumnType, EntityPropertyPathEnum.IfcColumn_PredefinedType, e124.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e124.ElementType, e124.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoveringType:
				return objDef is IfcCoveringType e125 ? Category(IfcObjectDefinitionEnum.IfcCoveringType, EntityPropertyPathEnum.IfcCovering_PredefinedType, e125.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e125.ElementType, e125.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCurtainWallType:
				return objDef is IfcCurtainWallType e126 ? Category(IfcObjectDefinitionEnum.IfcCurtainWallType, EntityPropertyPathEnum.IfcCurtainWall_PredefinedType, e126.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e126.ElementType, e126.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A door type reads both attributes, although it shares its IfcDoorType category with
			// the path-less IfcDoorStyle result above.
			case IfcClassId.IfcDoorType:
				return objDef is IfcDoorType e127 ? Category(IfcObjectDefinitionEnum.IfcDoorType, EntityPropertyPathEnum.IfcDoor_PredefinedType, e127.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e127.ElementType, e127.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFootingType:
				return objDef is IfcFootingType e128 ? Category(IfcObjectDefinitionEnum.IfcFootingType, EntityPropertyPathEnum.IfcFooting_PredefinedType, e128.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e128.ElementType, e128.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMemberType:
				return objDef is IfcMemberType e129 ? Category(IfcObjectDefinitionEnum.IfcMemberType, EntityPropertyPathEnum.IfcMember_PredefinedType, e129.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e129.ElementType, e129.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPileType:
				return objDef is IfcPileType e130 ? Category(IfcObjectDefinitionEnum.IfcPileType, EntityPropertyPathEnum.IfcPile_PredefinedType, e130.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e130.ElementType, e130.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPlateType:
				return objDef is IfcPlateType e131 ? Category(IfcObjectDefinitionEnum.IfcPlateType, EntityPropertyPathEnum.IfcPlate_PredefinedType, e131.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e131.ElementType, e131.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRailingType:
				return objDef is IfcRailingType e132 ? Category(IfcObjectDefinitionEnum.IfcRailingType, EntityPropertyPathEnum.IfcRailing_PredefinedType, e132.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e132.ElementType, e132.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRampFlightType:
				return objDef is IfcRampFlightType e133 ? Category(IfcObjectDefinitionEnum.IfcRampFlightType, EntityPropertyPathEnum.IfcRampFlight_PredefinedType, e133.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e133.ElementType, e133.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRampType:
				return objDef is IfcRampType e134 ? Category(IfcObjectDefinitionEnum.IfcRampType, EntityPropertyPathEnum.IfcRamp_PredefinedType, e134.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e134.ElementType, e134.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRoofType:
				return objDef is IfcRoofType e135 ? Category(IfcObjectDefinitionEnum.IfcRoofType, EntityPropertyPathEnum.IfcRoof_PredefinedType, e135.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e135.ElementType, e135.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcShadingDeviceType:
				return objDef is IfcShadingDeviceType e136 ? Category(IfcObjectDefinitionEnum.IfcShadingDeviceType, EntityPropertyPathEnum.IfcShadingDevice_PredefinedType, e136.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e136.ElementType, e136.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSlabType:
				return objDef is IfcSlabType e137 ? Category(IfcObjectDefinitionEnum.IfcSlabType, EntityPropertyPathEnum.IfcSlab_PredefinedType, e137.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e137.ElementType, e137.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStairFlightType:
				return objDef is IfcStairFlightType e138 ? Category(IfcObjectDefinitionEnum.IfcStairFlightType, EntityPropertyPathEnum.IfcStairFlight_PredefinedType, e138.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e138.ElementType, e138.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStairType:
				return objDef is IfcStairType e139 ? Category(IfcObjectDefinitionEnum.IfcStairType, EntityPropertyPathEnum.IfcStair_PredefinedType, e139.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e139.ElementType, e139.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWallType:
				return objDef is IfcWallType e140 ? Category(IfcObjectDefinitionEnum.IfcWallType, EntityPropertyPathEnum.IfcWall_PredefinedType, e140.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e140.ElementType, e140.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A window type reads its PredefinedType under IfcWindow_PredefinedType and its
			// ElementType text, while IfcWindowStyle at the end of the switch maps to the same
			// category with no paths.
			case IfcClassId.IfcWindowType:
				return objDef is IfcWindowType e141 ? Category(IfcObjectDefinitionEnum.IfcWindowType, EntityPropertyPathEnum.IfcWindow_PredefinedType, e141.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e141.ElementType, e141.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The civil element type is recorded by class only, like the civil element occurrence.
			case IfcClassId.IfcCivilElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCivilElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The distribution element type is recorded by class only. Its direct control and flow
			// type subclasses yield Null, while the concrete device types below read their
			// attributes.
			case IfcClassId.IfcDistributionElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// This label starts the control element types. Each uses the matching occurrence's
			// predefined-type path and the ElementType path.
			case IfcClassId.IfcActuatorType:
				return objDef is IfcActuatorType e142 ? Category(IfcObjectDefinitionEnum.IfcActuatorType, EntityPropertyPathEnum.IfcActuator_PredefinedType, e142.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e142.ElementType, e142.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAlarmType:
				return objDef is IfcAlarmType e143 ? Category(IfcObjectDefinitionEnum.IfcAlarmType, EntityPropertyPathEnum.IfcAlarm_PredefinedType, e143.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e143.ElementType, e143.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcControllerType:
				return objDef is IfcControllerType e144 ? Category(IfcObjectDefinitionEnum.IfcControllerType, EntityPropertyPathEnum.IfcController_PredefinedType, e144.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e144.ElementType, e144.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFlowInstrumentType:
				return objDef is IfcFlowInstrumentType e145 ? Category(IfcObjectDefinitionEnum.IfcFlowInstrumentType, EntityPropertyPathEnum.IfcFlowInstrument_PredefinedType, e145.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e145.ElementType, e145.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProtectiveDeviceTrippingUnitType:
				return objDef is IfcProtectiveDeviceTrippingUnitType e146 ? Category(IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnitType, EntityPropertyPathEnum.IfcProtectiveDeviceTrippingUnit_PredefinedType, e146.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e146.ElementType, e146.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSensorType:
				return objDef is IfcSensorType e147 ? Category(IfcObjectDefinitionEnum.IfcSensorType, EntityPropertyPathEnum.IfcSensor_PredefinedType, e147.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e147.ElementType, e147.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcUnitaryControlElementType:
				return objDef is IfcUnitaryControlElementType e148 ? Category(IfcObjectDefinitionEnum.IfcUnitaryControlElementType, EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType, e148.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e148.ElementType, e148.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDistributionChamberElementType:
				return objDef is IfcDistributionChamberElementType e149 ? Category(IfcObjectDefinitionEnum.IfcDistributionChamberElementType, EntityPropertyPathEnum.IfcDistributionChamberElement_PredefinedType, e149.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e149.ElementType, e149.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The energy conversion device types follow, with each concrete type mapped
			// individually because their supertype is in the Null group.
			case IfcClassId.IfcAirToAirHeatRecoveryType:
				return objDef is IfcAirToAirHeatRecoveryType e150 ? Category(IfcObjectDefinitionEnum.IfcAirToAirHeatRecoveryType, EntityPropertyPathEnum.IfcAirToAirHeatRecovery_PredefinedType, e150.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e150.ElementType, e150.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBoilerType:
				return objDef is IfcBoilerType e151 ? Category(IfcObjectDefinitionEnum.IfcBoilerType, EntityPropertyPathEnum.IfcBoiler_PredefinedType, e151.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e151.ElementType, e151.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBurnerType:
				return objDef is IfcBurnerType e152 ? Category(IfcObjectDefinitionEnum.IfcBurnerType, EntityPropertyPathEnum.IfcBurner_PredefinedType, e152.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e152.ElementType, e152.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcChillerType:
				return objDef is IfcChillerType e153 ? Category(IfcObjectDefinitionEnum.IfcChillerType, EntityPropertyPathEnum.IfcChiller_PredefinedType, e153.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e153.ElementType, e153.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoilType:
				return objDef is IfcCoilType e154 ? Category(IfcObjectDefinitionEnum.IfcCoilType, EntityPropertyPathEnum.IfcCoil_PredefinedType, e154.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e154.ElementType, e154.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCondenserType:
				return objDef is IfcCondenserType e155 ? Category(IfcObjectDefinitionEnum.IfcCondenserType, EntityPropertyPathEnum.IfcCondenser_PredefinedType, e155.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e155.ElementType, e155.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCooledBeamType:
				return objDef is IfcCooledBeamType e156 ? Category(IfcObjectDefinitionEnum.IfcCooledBeamType, EntityPropertyPathEnum.IfcCooledBeam_PredefinedType, e156.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e156.ElementType, e156.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoolingTowerType:
				return objDef is IfcCoolingTowerType e157 ? Category(IfcObjectDefinitionEnum.IfcCoolingTowerType, EntityPropertyPathEnum.IfcCoolingTower_PredefinedType, e157.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e157.ElementType, e157.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricGeneratorType:
				return objDef is IfcElectricGeneratorType e158 ? Category(IfcObjectDefinitionEnum.IfcElectricGeneratorType, EntityPropertyPathEnum.IfcElectricGenerator_PredefinedType, e158.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e158.ElementType, e158.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricMotorType:
				return objDef is IfcElectricMotorType e159 ? Category(IfcObjectDefinitionEnum.IfcElectricMotorType, EntityPropertyPathEnum.IfcElectricMotor_PredefinedType, e159.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e159.ElementType, e159.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEngineType:
				return objDef is IfcEngineType e160 ? Category(IfcObjectDefinitionEnum.IfcEngineType, EntityPropertyPathEnum.IfcEngine_PredefinedType, e160.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e160.ElementType, e160.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEvaporativeCoolerType:
				return objDef is IfcEvaporativeCoolerType e161 ? Category(IfcObjectDefinitionEnum.IfcEvaporativeCoolerType, EntityPropertyPathEnum.IfcEvaporativeCooler_PredefinedType, e161.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e161.ElementType, e161.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEvaporatorType:
				return objDef is IfcEvaporatorType e162 ? Category(IfcObjectDefinitionEnum.IfcEvaporatorType, EntityPropertyPathEnum.IfcEvaporator_PredefinedType, e162.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e162.ElementType, e162.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcHeatExchangerType:
				return objDef is IfcHeatExchangerType e163 ? Category(IfcObjectDefinitionEnum.IfcHeatExchangerType, EntityPropertyPathEnum.IfcHeatExchanger_PredefinedType, e163.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e163.ElementType, e163.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcHumidifierType:
				return objDef is IfcHumidifierType e164 ? Category(IfcObjectDefinitionEnum.IfcHumidifierType, EntityPropertyPathEnum.IfcHumidifier_PredefinedType, e164.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e164.ElementType, e164.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMotorConnectionType:
				return objDef is IfcMotorConnectionType e165 ? Category(IfcObjectDefinitionEnum.IfcMotorConnectionType, EntityPropertyPathEnum.IfcMotorConnection_PredefinedType, e165.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e165.ElementType, e165.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSolarDeviceType:
				return objDef is IfcSolarDeviceType e166 ? Category(IfcObjectDefinitionEnum.IfcSolarDeviceType, EntityPropertyPathEnum.IfcSolarDevice_PredefinedType, e166.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e166.ElementType, e166.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTransformerType:
				return objDef is IfcTransformerType e167 ? Category(IfcObjectDefinitionEnum.IfcTransformerType, EntityPropertyPathEnum.IfcTransformer_PredefinedType, e167.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e167.ElementType, e167.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTubeBundleType:
				return objDef is IfcTubeBundleType e168 ? Category(IfcObjectDefinitionEnum.IfcTubeBundleType, EntityPropertyPathEnum.IfcTubeBundle_PredefinedType, e168.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e168.ElementType, e168.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcUnitaryEquipmentType:
				return objDef is IfcUnitaryEquipmentType e169 ? Category(IfcObjectDefinitionEnum.IfcUnitaryEquipmentType, EntityPropertyPathEnum.IfcUnitaryEquipment_PredefinedType, e169.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e169.ElementType, e169.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The flow controller types follow, each reading PredefinedType and ElementType.
			case IfcClassId.IfcAirTerminalBoxType:
				return objDef is IfcAirTerminalBoxType e170 ? Category(IfcObjectDefinitionEnum.IfcAirTerminalBoxType, EntityPropertyPathEnum.IfcAirTerminalBox_PredefinedType, e170.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e170.ElementType, e170.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDamperType:
				return objDef is IfcDamperType e171 ? Category(IfcObjectDefinitionEnum.IfcDamperType, EntityPropertyPathEnum.IfcDamper_PredefinedType, e171.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e171.ElementType, e171.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The distribution board type is renamed in the same way as its occurrence: it uses
			// the IfcDistributionBoardType category and the IfcDistributionBoard_PredefinedType
			// path.
			case IfcClassId.IfcElectricDistributionBoardType:
				return objDef is IfcElectricDistributionBoardType e172 ? Category(IfcObjectDefinitionEnum.IfcDistributionBoardType, EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType, e172.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e172.ElementType, e172.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricTimeControlType:
				return objDef is IfcElectricTimeControlType e173 ? Category(IfcObjectDefinitionEnum.IfcElectricTimeControlType, EntityPropertyPathEnum.IfcElectricTimeControl_PredefinedType, e173.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e173.ElementType, e173.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFlowMeterType:
				return objDef is IfcFlowMeterType e174 ? Category(IfcObjectDefinitionEnum.IfcFlowMeterType, EntityPropertyPathEnum.IfcFlowMeter_PredefinedType, e174.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e174.ElementType, e174.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProtectiveDeviceType:
				return objDef is IfcProtectiveDeviceType e175 ? Category(IfcObjectDefinitionEnum.IfcProtectiveDeviceType, EntityPropertyPathEnum.IfcProtectiveDevice_PredefinedType, e175.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e175.ElementType, e175.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSwitchingDeviceType:
				return objDef is IfcSwitchingDeviceType e176 ? Category(IfcObjectDefinitionEnum.IfcSwitchingDeviceType, EntityPropertyPathEnum.IfcSwitchingDevice_PredefinedType, e176.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e176.ElementType, e176.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcValveType:
				return objDef is IfcValveType e177 ? Category(IfcObjectDefinitionEnum.IfcValveType, EntityPropertyPathEnum.IfcValve_PredefinedType, e177.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e177.ElementType, e177.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The fitting, moving device, segment, storage, terminal and treatment device types
			// follow. Each is mapped one by one, since every flow type supertype yields Null.
			case IfcClassId.IfcCableCarrierFittingType:
				return objDef is IfcCableCarrierFittingType e178 ? Category(IfcObjectDefinitionEnum.IfcCableCarrierFittingType, EntityPropertyPathEnum.IfcCableCarrierFitting_PredefinedType, e178.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e178.ElementType, e178.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableFittingType:
				return objDef is IfcCableFittingType e179 ? Category(IfcObjectDefinitionEnum.IfcCableFittingType, EntityPropertyPathEnum.IfcCableFitting_PredefinedType, e179.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e179.ElementType, e179.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDuctFittingType:
				return objDef is IfcDuctFittingType e180 ? Category(IfcObjectDefinitionEnum.IfcDuctFittingType, EntityPropertyPathEnum.IfcDuctFitting_PredefinedType, e180.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e180.ElementType, e180.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcJunctionBoxType:
				return objDef is IfcJunctionBoxType e181 ? Category(IfcObjectDefinitionEnum.IfcJunctionBoxType, EntityPropertyPathEnum.IfcJunctionBox_PredefinedType, e181.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e181.ElementType, e181.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPipeFittingType:
				return objDef is IfcPipeFittingType e182 ? Category(IfcObjectDefinitionEnum.IfcPipeFittingType, EntityPropertyPathEnum.IfcPipeFitting_PredefinedType, e182.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e182.ElementType, e182.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCompressorType:
				return objDef is IfcCompressorType e183 ? Category(IfcObjectDefinitionEnum.IfcCompressorType, EntityPropertyPathEnum.IfcCompressor_PredefinedType, e183.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e183.ElementType, e183.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFanType:
				return objDef is IfcFanType e184 ? Category(IfcObjectDefinitionEnum.IfcFanType, EntityPropertyPathEnum.IfcFan_PredefinedType, e184.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e184.ElementType, e184.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPumpType:
				return objDef is IfcPumpType e185 ? Category(IfcObjectDefinitionEnum.IfcPumpType, EntityPropertyPathEnum.IfcPump_PredefinedType, e185.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e185.ElementType, e185.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableCarrierSegmentType:
				return objDef is IfcCableCarrierSegmentType e186 ? Category(IfcObjectDefinitionEnum.IfcCableCarrierSegmentType, EntityPropertyPathEnum.IfcCableCarrierSegment_PredefinedType, e186.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e186.ElementType, e186.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableSegmentType:
				return objDef is IfcCableSegmentType e187 ? Category(IfcObjectDefinitionEnum.IfcCableSegmentType, EntityPropertyPathEnum.IfcCableSegment_PredefinedType, e187.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e187.ElementType, e187.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDuctSegmentType:
				return objDef is IfcDuctSegmentType e188 ? Category(IfcObjectDefinitionEnum.IfcDuctSegmentType, EntityPropertyPathEnum.IfcDuctSegment_PredefinedType, e188.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e188.ElementType, e188.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPipeSegmentType:
				return objDef is IfcPipeSegmentType e189 ? Category(IfcObjectDefinitionEnum.IfcPipeSegmentType, EntityPropertyPathEnum.IfcPipeSegment_PredefinedType, e189.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e189.ElementType, e189.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricFlowStorageDeviceType:
				return objDef is IfcElectricFlowStorageDeviceType e190 ? Category(IfcObjectDefinitionEnum.IfcElectricFlowStorageDeviceType, EntityPropertyPathEnum.IfcElectricFlowStorageDevice_PredefinedType, e190.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e190.ElementType, e190.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTankType:
				return objDef is IfcTankType e191 ? Category(IfcObjectDefinitionEnum.IfcTankType, EntityPropertyPathEnum.IfcTank_PredefinedType, e191.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e191.ElementType, e191.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAirTerminalType:
				return objDef is IfcAirTerminalType e192 ? Category(IfcObjectDefinitionEnum.IfcAirTerminalType, EntityPropertyPathEnum.IfcAirTerminal_PredefinedType, e192.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e192.ElementType, e192.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAudioVisualApplianceType:
				return objDef is IfcAudioVisualApplianceType e193 ? Category(IfcObjectDefinitionEnum.IfcAudioVisualApplianceType, EntityPropertyPathEnum.IfcAudioVisualAppliance_PredefinedType, e193.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e193.ElementType, e193.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCommunicationsApplianceType:
				return objDef is IfcCommunicationsApplianceType e194 ? Category(IfcObjectDefinitionEnum.IfcCommunicationsApplianceType, EntityPropertyPathEnum.IfcCommunicationsAppliance_PredefinedType, e194.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e194.ElementType, e194.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricApplianceType:
				return objDef is IfcElectricApplianceType e195 ? Category(IfcObjectDefinitionEnum.IfcElectricApplianceType, EntityPropertyPathEnum.IfcElectricAppliance_PredefinedType, e195.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e195.ElementType, e195.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFireSuppressionTerminalType:
				return objDef is IfcFireSuppressionTerminalType e196 ? Category(IfcObjectDefinitionEnum.IfcFireSuppressionTerminalType, EntityPropertyPathEnum.IfcFireSuppressionTerminal_PredefinedType, e196.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e196.ElementType, e196.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLampType:
				return objDef is IfcLampType e197 ? Category(IfcObjectDefinitionEnum.IfcLampType, EntityPropertyPathEnum.IfcLamp_PredefinedType, e197.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e197.ElementType, e197.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLightFixtureType:
				return objDef is IfcLightFixtureType e198 ? Category(IfcObjectDefinitionEnum.IfcLightFixtureType, EntityPropertyPathEnum.IfcLightFixture_PredefinedType, e198.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e198.ElementType, e198.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMedicalDeviceType:
				return objDef is IfcMedicalDeviceType e199 ? Category(IfcObjectDefinitionEnum.IfcMedicalDeviceType, EntityPropertyPathEnum.IfcMedicalDevice_PredefinedType, e199.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e199.ElementType, e199.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcOutletType:
				return objDef is IfcOutletType e200 ? Category(IfcObjectDefinitionEnum.IfcOutletType, EntityPropertyPathEnum.IfcOutlet_PredefinedType, e200.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e200.ElementType, e200.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSanitaryTerminalType:
				return objDef is IfcSanitaryTerminalType e201 ? Category(IfcObjectDefinitionEnum.IfcSanitaryTerminalType, EntityPropertyPathEnum.IfcSanitaryTerminal_PredefinedType, e201.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e201.ElementType, e201.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpaceHeaterType:
				return objDef is IfcSpaceHeaterType e202 ? Category(IfcObjectDefinitionEnum.IfcSpaceHeaterType, EntityPropertyPathEnum.IfcSpaceHeater_PredefinedType, e202.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e202.ElementType, e202.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStackTerminalType:
				return objDef is IfcStackTerminalType e203 ? Category(IfcObjectDefinitionEnum.IfcStackTerminalType, EntityPropertyPathEnum.IfcStackTerminal_PredefinedType, e203.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e203.ElementType, e203.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWasteTerminalType:
				return objDef is IfcWasteTerminalType e204 ? Category(IfcObjectDefinitionEnum.IfcWasteTerminalType, EntityPropertyPathEnum.IfcWasteTerminal_PredefinedType, e204.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e204.ElementType, e204.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDuctSilencerType:
				return objDef is IfcDuctSilencerType e205 ? Category(IfcObjectDefinitionEnum.IfcDuctSilencerType, EntityPropertyPathEnum.IfcDuctSilencer_PredefinedType, e205.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e205.ElementType, e205.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFilterType:
				return objDef is IfcFilterType e206 ? Category(IfcObjectDefinitionEnum.IfcFilterType, EntityPropertyPathEnum.IfcFilter_PredefinedType, e206.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e206.ElementType, e206.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcInterceptorType:
				return objDef is IfcInterceptorType e207 ? Category(IfcObjectDefinitionEnum.IfcInterceptorType, EntityPropertyPathEnum.IfcInterceptor_PredefinedType, e207.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e207.ElementType, e207.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The element assembly type and the component types follow, each under its own
			// category and with the occurrence's predefined-type path.
			case IfcClassId.IfcElementAssemblyType:
				return objDef is IfcElementAssemblyType e208 ? Category(IfcObjectDefinitionEnum.IfcElementAssemblyType, EntityPropertyPathEnum.IfcElementAssembly_PredefinedType, e208.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e208.ElementType, e208.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBuildingElementPartType:
				return objDef is IfcBuildingElementPartType e209 ? Category(IfcObjectDefinitionEnum.IfcBuildingElementPartType, EntityPropertyPathEnum.IfcBuildingElementPart_PredefinedType, e209.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e209.ElementType, e209.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDiscreteAccessoryType:
				return objDef is IfcDiscreteAccessoryType e210 ? Category(IfcObjectDefinitionEnum.IfcDiscreteAccessoryType, EntityPropertyPathEnum.IfcDiscreteAccessory_PredefinedType, e210.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e210.ElementType, e210.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFastenerType:
				return objDef is IfcFastenerType e211 ? Category(IfcObjectDefinitionEnum.IfcFastenerType, EntityPropertyPathEnum.IfcFastener_PredefinedType, e211.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e211.ElementType, e211.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMechanicalFastenerType:
				return objDef is IfcMechanicalFastenerType e212 ? Category(IfcObjectDefinitionEnum.IfcMechanicalFastenerType, EntityPropertyPathEnum.IfcMechanicalFastener_PredefinedType, e212.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e212.ElementType, e212.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The reinforcing element type is recorded by class only, mirroring its occurrence
			// supertype.
			case IfcClassId.IfcReinforcingElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcReinforcingElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The bar, mesh, tendon anchor and tendon types read their attributes, using the
			// occurrence-side paths.
			case IfcClassId.IfcReinforcingBarType:
				return objDef is IfcReinforcingBarType e213 ? Category(IfcObjectDefinitionEnum.IfcReinforcingBarType, EntityPropertyPathEnum.IfcReinforcingBar_PredefinedType, e213.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e213.ElementType, e213.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcReinforcingMeshType:
				return objDef is IfcReinforcingMeshType e214 ? Category(IfcObjectDefinitionEnum.IfcReinforcingMeshType, EntityPropertyPathEnum.IfcReinforcingMesh_PredefinedType, e214.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e214.ElementType, e214.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTendonAnchorType:
				return objDef is IfcTendonAnchorType e215 ? Category(IfcObjectDefinitionEnum.IfcTendonAnchorType, EntityPropertyPathEnum.IfcTendonAnchor_PredefinedType, e215.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e215.ElementType, e215.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTendonType:
				return objDef is IfcTendonType e216 ? Category(IfcObjectDefinitionEnum.IfcTendonType, EntityPropertyPathEnum.IfcTendon_PredefinedType, e216.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e216.ElementType, e216.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcVibrationIsolatorType:
				return objDef is IfcVibrationIsolatorType e217 ? Category(IfcObjectDefinitionEnum.IfcVibrationIsolatorType, EntityPropertyPathEnum.IfcVibrationIsolator_PredefinedType, e217.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e217.ElementType, e217.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The furnishing element type is recorded by class only. Furniture and system
			// furniture types below it read their attributes.
			case IfcClassId.IfcFurnishingElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFurnishingElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFurnitureType:
				return objDef is IfcFurnitureType e218 ? Category(IfcObjectDefinitionEnum.IfcFurnitureType, EntityPropertyPathEnum.IfcFurniture_PredefinedType, e218.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e218.ElementType, e218.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSystemFurnitureElementType:
				return objDef is IfcSystemFurnitureElementType e219 ? Category(IfcObjectDefinitionEnum.IfcSystemFurnitureElementType, EntityPropertyPathEnum.IfcSystemFurnitureElement_PredefinedType, e219.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e219.ElementType, e219.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Geographic and transport element types use the type pattern with their occurrence
			// paths.
			case IfcClassId.IfcGeographicElementType:
				return objDef is IfcGeographicElementType e220 ? Category(IfcObjectDefinitionEnum.IfcGeographicElementType, EntityPropertyPathEnum.IfcGeographicElement_PredefinedType, e220.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e220.ElementType, e220.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTransportElementType:
				return objDef is IfcTransportElementType e221 ? Category(IfcObjectDefinitionEnum.IfcTransportElementType, EntityPropertyPathEnum.IfcTransportElement_PredefinedType, e221.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e221.ElementType, e221.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Spatial types also take their user-defined text from ElementType, under the same
			// IfcElementType_ElementType path that element types use.
			case IfcClassId.IfcSpaceType:
				return objDef is IfcSpaceType e222 ? Category(IfcObjectDefinitionEnum.IfcSpaceType, EntityPropertyPathEnum.IfcSpace_PredefinedType, e222.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e222.ElementType, e222.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpatialZoneType:
				return objDef is IfcSpatialZoneType e223 ? Category(IfcObjectDefinitionEnum.IfcSpatialZoneType, EntityPropertyPathEnum.IfcSpatialZone_PredefinedType, e223.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e223.ElementType, e223.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A window style maps to the IfcWindowType category with both paths empty, matching
			// the treatment of IfcDoorStyle.
			case IfcClassId.IfcWindowStyle:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcWindowType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Any id without a label, including ids unknown to this switch, yields Null rather
			// than an exception.
			default:
				return MicroIfcTools.FullCategoryInfo.Null;
			}
		}

		/// <summary>
		/// A category with its predefined type (NULL and NOTDEFINED are dropped by FullCategoryInfo)
		/// and its user-defined text, read from the entity's database.
		/// </summary>
		private static MicroIfcTools.FullCategoryInfo Category<T>(IfcObjectDefinitionEnum category, EntityPropertyPathEnum predefinedTypePath, Entry<T> predefinedType, EntityPropertyPathEnum userDefinedPath, Entry<IfcId> userDefined, IfcDatabase database) where T : struct, System.Enum
		{
			// Both paths are always built from the given enums, even when a text is null, so the
			// result records where a value would be held. The predefined text is the enum's member
			// name from ToString, or null when the entry has no value. The user-defined text is
			// looked up through the entity's own database only when the entry has a value and its
			// id is not IsNull. The && short-circuit means Value is never read from an empty
			// entry.
			return new MicroIfcTools.FullCategoryInfo(category, new FullPropertyPathId(predefinedTypePath), predefinedType.HasValue ? predefinedType.Value.ToString() : null,
				new FullPropertyPathId(userDefinedPath), (userDefined.HasValue && !userDefined.Value.IsNull) ? database.GetString(userDefined.Value) : null);
		}
	}
}
