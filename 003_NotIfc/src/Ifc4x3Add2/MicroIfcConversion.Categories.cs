/*
 * Turns an IFC 4.3 object definition into the category record MicroIfc works with, using one
 * switch over the value of ClassId(). Every case ends in one of three results:
 * FullCategoryInfo.Null, a plain record that names only the category, or a call to Category, which
 * adds the predefined-type path and enum name and the user-defined path and text. Occurrence cases
 * pass Category their PredefinedType and ObjectType. Type cases pass PredefinedType and
 * ElementType but record the predefined value under the occurrence entity's path.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2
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
			// GetFullCategoryInfo is an extension method, so it can be reached with a null
			// receiver; without this check the ClassId() call below would throw a
			// NullReferenceException instead of returning the empty category.
			if (objDef == null)
			{
				return MicroIfcTools.FullCategoryInfo.Null;
			}
			// Dispatch is on the value ClassId() returns, not on the runtime type, so an entity is
			// matched only by its own id and never by an ancestor's label. The is-patterns inside
			// the cases serve only to reach typed properties such as PredefinedType.
			switch (objDef.ClassId())
			{
			// Every label from here down to IfcSubContractResourceType shares the single return
			// below them. Because default returns the same FullCategoryInfo.Null, removing a label
			// from this run changes no result; a class gets a category only by moving it out into
			// a case of its own.
			case IfcClassId.IfcObjectDefinition:
			case IfcClassId.IfcContext:
			case IfcClassId.IfcObject:
			// IfcActor and IfcOccupant have no record of their own in the result, so their
			// ObjectType is never read here.
			case IfcClassId.IfcActor:
			case IfcClassId.IfcOccupant:
			case IfcClassId.IfcControl:
			case IfcClassId.IfcActionRequest:
			// The cost, permit, order, calendar, work-control and schedule classes are in this run
			// too, so no predefined-type or user-defined text is read for any of them.
			case IfcClassId.IfcCostItem:
			case IfcClassId.IfcCostSchedule:
			case IfcClassId.IfcPerformanceHistory:
			case IfcClassId.IfcPermit:
			case IfcClassId.IfcProjectOrder:
			case IfcClassId.IfcWorkCalendar:
			case IfcClassId.IfcWorkControl:
			case IfcClassId.IfcWorkPlan:
			case IfcClassId.IfcWorkSchedule:
			// IfcAsset and IfcInventory get the empty result here, while IfcGroup further down
			// gets a plain category. Matching is by exact id, so a class listed here does not take
			// IfcGroup's category.
			case IfcClassId.IfcAsset:
			case IfcClassId.IfcInventory:
			// The structural load group, load case, result group and analysis model also give the
			// empty result, unlike IfcSystem and its subclasses further down, which each get a
			// category.
			case IfcClassId.IfcStructuralLoadGroup:
			case IfcClassId.IfcStructuralLoadCase:
			case IfcClassId.IfcStructuralResultGroup:
			case IfcClassId.IfcStructuralAnalysisModel:
			// Processes, from IfcProcess to IfcTask, give no category, so whatever predefined type
			// a task holds is not read by this conversion.
			case IfcClassId.IfcProcess:
			case IfcClassId.IfcEvent:
			case IfcClassId.IfcProcedure:
			case IfcClassId.IfcTask:
			// IfcProduct, IfcAnnotation, IfcElement and IfcElementComponent get no category, while
			// IfcBuiltElement, IfcDistributionElement and other mid-level classes below get a
			// plain one. Which abstract levels appear in the result is decided case by case, not
			// by their depth in the hierarchy.
			case IfcClassId.IfcProduct:
			case IfcClassId.IfcAnnotation:
			case IfcClassId.IfcElement:
			case IfcClassId.IfcElementComponent:
			// The feature-element supertypes, IfcProjectionElement and IfcSurfaceFeature return
			// nothing. IfcEarthworksCut and IfcOpeningElement are mapped with their predefined
			// types further down, and IfcVoidingFeature gets a plain category there.
			case IfcClassId.IfcFeatureElement:
			case IfcClassId.IfcFeatureElementAddition:
			case IfcClassId.IfcProjectionElement:
			case IfcClassId.IfcFeatureElementSubtraction:
			case IfcClassId.IfcSurfaceFeature:
			// IfcLinearElement and the four alignment classes for cant, horizontal, segment and
			// vertical give the empty result; only IfcAlignment itself, further down, carries its
			// predefined type into a category.
			case IfcClassId.IfcLinearElement:
			case IfcClassId.IfcAlignmentCant:
			case IfcClassId.IfcAlignmentHorizontal:
			case IfcClassId.IfcAlignmentSegment:
			case IfcClassId.IfcAlignmentVertical:
			// IfcPort gives nothing, but IfcDistributionPort has its own case that reads its
			// predefined type and ObjectType.
			case IfcClassId.IfcPort:
			// IfcGrid, IfcLinearPositioningElement and IfcReferent are listed here, while
			// IfcPositioningElement gets a plain category and IfcAlignment a typed one below, so
			// the positioning classes are split between the two outcomes.
			case IfcClassId.IfcGrid:
			case IfcClassId.IfcLinearPositioningElement:
			case IfcClassId.IfcReferent:
			// IfcSpatialElement and IfcSpatialStructureElement get nothing, yet
			// IfcExternalSpatialStructureElement, IfcFacility, IfcFacilityPart and the site,
			// building and storey cases below all return categories.
			case IfcClassId.IfcSpatialElement:
			case IfcClassId.IfcSpatialStructureElement:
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
			// IfcLaborResource is among these resources, so a labor resource never reaches the
			// point where its predefined type would be turned into text.
			case IfcClassId.IfcResource:
			case IfcClassId.IfcConstructionResource:
			case IfcClassId.IfcConstructionEquipmentResource:
			case IfcClassId.IfcConstructionMaterialResource:
			case IfcClassId.IfcConstructionProductResource:
			case IfcClassId.IfcCrewResource:
			case IfcClassId.IfcLaborResource:
			case IfcClassId.IfcSubContractResource:
			// The process types IfcTypeProcess, IfcEventType, IfcProcedureType and IfcTaskType are
			// treated the same way as the processes above.
			case IfcClassId.IfcTypeProcess:
			case IfcClassId.IfcEventType:
			case IfcClassId.IfcProcedureType:
			case IfcClassId.IfcTaskType:
			// IfcElementType and the distribution control and flow element types return nothing,
			// yet IfcDistributionElementType, IfcTypeObject and IfcTypeProduct below each get a
			// plain category, so the type hierarchy is not mapped uniformly.
			case IfcClassId.IfcElementType:
			case IfcClassId.IfcDistributionControlElementType:
			case IfcClassId.IfcDistributionFlowElementType:
			// The type supertypes of the energy conversion and flow families (controller, fitting,
			// moving device, segment, storage device, terminal, treatment device) give the empty
			// result. Their occurrence counterparts, such as IfcFlowController and
			// IfcFlowTerminal, each return a plain category further down.
			case IfcClassId.IfcEnergyConversionDeviceType:
			case IfcClassId.IfcFlowControllerType:
			case IfcClassId.IfcFlowFittingType:
			case IfcClassId.IfcFlowMovingDeviceType:
			case IfcClassId.IfcFlowSegmentType:
			case IfcClassId.IfcFlowStorageDeviceType:
			case IfcClassId.IfcFlowTerminalType:
			case IfcClassId.IfcFlowTreatmentDeviceType:
			// IfcElementComponentType and the spatial element types give nothing, but leaf types
			// such as IfcSpaceType, IfcSpatialZoneType and the fastener and accessory types are
			// mapped near the end.
			case IfcClassId.IfcElementComponentType:
			case IfcClassId.IfcSpatialElementType:
			case IfcClassId.IfcSpatialStructureElementType:
			// The construction resource types, including IfcLaborResourceType, close the run and
			// take its shared return.
			case IfcClassId.IfcTypeResource:
			case IfcClassId.IfcConstructionResourceType:
			case IfcClassId.IfcConstructionEquipmentResourceType:
			case IfcClassId.IfcConstructionMaterialResourceType:
			case IfcClassId.IfcConstructionProductResourceType:
			case IfcClassId.IfcCrewResourceType:
			case IfcClassId.IfcLaborResourceType:
			case IfcClassId.IfcSubContractResourceType:
				// Callers get the same value here as for a null argument or an unlisted class, so
				// the return value alone cannot tell those cases apart.
				return MicroIfcTools.FullCategoryInfo.Null;
			// IFC4.3 instantiates the built element and its type (IFC4's abstract building element).
			case IfcClassId.IfcBuiltElement:
				// The FullCategoryInfo arguments are, in order, the category, the predefined-type
				// path and its text, and the user-defined path and its text. Plain records pass
				// FullPropertyPathId.Null and null for all four, unlike Category, which always
				// fills in both path ids even when the texts are null.
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuiltElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The built element type gets the same plain record, so its ElementType text is not
			// read here, even though the leaf types below read theirs.
			case IfcClassId.IfcBuiltElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuiltElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// IfcProject and IfcProjectLibrary get plain categories while their parent IfcContext
			// is in the empty run; no predefined or user-defined text is read for either.
			case IfcClassId.IfcProject:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcProject, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcProjectLibrary:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcProjectLibrary, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// This plain category applies only to objects whose ClassId() is IfcGroup itself.
			// IfcZone, IfcSystem and the system subclasses have their own cases, and the asset and
			// inventory groups map to nothing.
			case IfcClassId.IfcGroup:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcGroup, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// A bare IfcSystem gets a plain record, while each of its subclasses below reads
			// PredefinedType and ObjectType.
			case IfcClassId.IfcSystem:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSystem, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// An IfcBuildingSystem is reported with the IfcBuiltSystem category and the
			// IfcBuiltSystem predefined-type path, so its record carries the same category and
			// path ids as one for an IfcBuiltSystem. The pattern still binds IfcBuildingSystem to
			// read the properties.
			case IfcClassId.IfcBuildingSystem:
				return objDef is IfcBuildingSystem e1 ? Category(IfcObjectDefinitionEnum.IfcBuiltSystem, EntityPropertyPathEnum.IfcBuiltSystem_PredefinedType, e1.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e1.ObjectType, e1.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBuiltSystem:
				return objDef is IfcBuiltSystem e2 ? Category(IfcObjectDefinitionEnum.IfcBuiltSystem, EntityPropertyPathEnum.IfcBuiltSystem_PredefinedType, e2.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e2.ObjectType, e2.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcDistributionSystem reads its own PredefinedType under
			// IfcDistributionSystem_PredefinedType and its ObjectType under the
			// IfcObject_ObjectType path shared by all occurrences.
			case IfcClassId.IfcDistributionSystem:
				return objDef is IfcDistributionSystem e3 ? Category(IfcObjectDefinitionEnum.IfcDistributionSystem, EntityPropertyPathEnum.IfcDistributionSystem_PredefinedType, e3.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e3.ObjectType, e3.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcDistributionCircuit keeps its own category but records its predefined type under
			// the IfcDistributionSystem_PredefinedType path, so circuits and systems share one
			// path id while their categories differ.
			case IfcClassId.IfcDistributionCircuit:
				return objDef is IfcDistributionCircuit e4 ? Category(IfcObjectDefinitionEnum.IfcDistributionCircuit, EntityPropertyPathEnum.IfcDistributionSystem_PredefinedType, e4.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e4.ObjectType, e4.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcZone is returned as a plain category; no predefined-type or ObjectType text is
			// read for zones.
			case IfcClassId.IfcZone:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcZone, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The first typed element case shows the pattern the rest follow. The is-pattern both
			// tests and binds the object, so an object whose ClassId() says IfcBeam without it
			// being an IfcBeam gives FullCategoryInfo.Null instead of throwing. For example, a
			// beam whose PredefinedType holds a member named USERDEFINED and whose ObjectType
			// points to a stored string gives category IfcBeam, the text "USERDEFINED" under
			// IfcBeam_PredefinedType, and that string under IfcObject_ObjectType.
			case IfcClassId.IfcBeam:
				return objDef is IfcBeam e5 ? Category(IfcObjectDefinitionEnum.IfcBeam, EntityPropertyPathEnum.IfcBeam_PredefinedType, e5.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e5.ObjectType, e5.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBearing:
				return objDef is IfcBearing e6 ? Category(IfcObjectDefinitionEnum.IfcBearing, EntityPropertyPathEnum.IfcBearing_PredefinedType, e6.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e6.ObjectType, e6.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The proxy reads its predefined type like any other element, under a path named after
			// IfcBuildingElementProxy; its ObjectType path is the same IfcObject_ObjectType
			// constant used by every occurrence case.
			case IfcClassId.IfcBuildingElementProxy:
				return objDef is IfcBuildingElementProxy e7 ? Category(IfcObjectDefinitionEnum.IfcBuildingElementProxy, EntityPropertyPathEnum.IfcBuildingElementProxy_PredefinedType, e7.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e7.ObjectType, e7.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcChimney:
				return objDef is IfcChimney e8 ? Category(IfcObjectDefinitionEnum.IfcChimney, EntityPropertyPathEnum.IfcChimney_PredefinedType, e8.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e8.ObjectType, e8.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// If a column's PredefinedType entry has no value, Category passes null as the text
			// but still fills in the IfcColumn_PredefinedType path id, so the record names a path
			// that has no value.
			case IfcClassId.IfcColumn:
				return objDef is IfcColumn e9 ? Category(IfcObjectDefinitionEnum.IfcColumn, EntityPropertyPathEnum.IfcColumn_PredefinedType, e9.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e9.ObjectType, e9.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCourse:
				return objDef is IfcCourse e10 ? Category(IfcObjectDefinitionEnum.IfcCourse, EntityPropertyPathEnum.IfcCourse_PredefinedType, e10.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e10.ObjectType, e10.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A covering whose ObjectType entry holds a null id gets null user-defined text;
			// Category looks a string up in the database only for an entry that has a value and a
			// non-null id.
			case IfcClassId.IfcCovering:
				return objDef is IfcCovering e11 ? Category(IfcObjectDefinitionEnum.IfcCovering, EntityPropertyPathEnum.IfcCovering_PredefinedType, e11.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e11.ObjectType, e11.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCurtainWall:
				return objDef is IfcCurtainWall e12 ? Category(IfcObjectDefinitionEnum.IfcCurtainWall, EntityPropertyPathEnum.IfcCurtainWall_PredefinedType, e12.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e12.ObjectType, e12.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcDeepFoundation returns a plain category with nothing read, while its subclasses
			// IfcCaissonFoundation and IfcPile below read their predefined types; an object never
			// gets both, because only its exact id is matched.
			case IfcClassId.IfcDeepFoundation:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDeepFoundation, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcCaissonFoundation:
				return objDef is IfcCaissonFoundation e13 ? Category(IfcObjectDefinitionEnum.IfcCaissonFoundation, EntityPropertyPathEnum.IfcCaissonFoundation_PredefinedType, e13.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e13.ObjectType, e13.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPile:
				return objDef is IfcPile e14 ? Category(IfcObjectDefinitionEnum.IfcPile, EntityPropertyPathEnum.IfcPile_PredefinedType, e14.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e14.ObjectType, e14.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Only a door's PredefinedType and ObjectType are read; no other door attribute
			// affects the category.
			case IfcClassId.IfcDoor:
				return objDef is IfcDoor e15 ? Category(IfcObjectDefinitionEnum.IfcDoor, EntityPropertyPathEnum.IfcDoor_PredefinedType, e15.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e15.ObjectType, e15.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcEarthworksElement is plain, and its subclasses IfcEarthworksFill and
			// IfcReinforcedSoil read their types. IfcEarthworksCut is handled further down next to
			// IfcOpeningElement.
			case IfcClassId.IfcEarthworksElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcEarthworksElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcEarthworksFill:
				return objDef is IfcEarthworksFill e16 ? Category(IfcObjectDefinitionEnum.IfcEarthworksFill, EntityPropertyPathEnum.IfcEarthworksFill_PredefinedType, e16.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e16.ObjectType, e16.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcReinforcedSoil:
				return objDef is IfcReinforcedSoil e17 ? Category(IfcObjectDefinitionEnum.IfcReinforcedSoil, EntityPropertyPathEnum.IfcReinforcedSoil_PredefinedType, e17.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e17.ObjectType, e17.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The database handed to Category is the footing's own, because the ObjectType entry
			// is a string id that has meaning only in the database holding that entity.
			case IfcClassId.IfcFooting:
				return objDef is IfcFooting e18 ? Category(IfcObjectDefinitionEnum.IfcFooting, EntityPropertyPathEnum.IfcFooting_PredefinedType, e18.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e18.ObjectType, e18.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcKerb:
				return objDef is IfcKerb e19 ? Category(IfcObjectDefinitionEnum.IfcKerb, EntityPropertyPathEnum.IfcKerb_PredefinedType, e19.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e19.ObjectType, e19.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMember:
				return objDef is IfcMember e20 ? Category(IfcObjectDefinitionEnum.IfcMember, EntityPropertyPathEnum.IfcMember_PredefinedType, e20.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e20.ObjectType, e20.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMooringDevice:
				return objDef is IfcMooringDevice e21 ? Category(IfcObjectDefinitionEnum.IfcMooringDevice, EntityPropertyPathEnum.IfcMooringDevice_PredefinedType, e21.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e21.ObjectType, e21.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcNavigationElement:
				return objDef is IfcNavigationElement e22 ? Category(IfcObjectDefinitionEnum.IfcNavigationElement, EntityPropertyPathEnum.IfcNavigationElement_PredefinedType, e22.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e22.ObjectType, e22.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPavement:
				return objDef is IfcPavement e23 ? Category(IfcObjectDefinitionEnum.IfcPavement, EntityPropertyPathEnum.IfcPavement_PredefinedType, e23.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e23.ObjectType, e23.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The predefined-type text is the enum value's ToString, so it is the member name; a
			// stored value that matches no declared member would come out as its number instead.
			case IfcClassId.IfcPlate:
				return objDef is IfcPlate e24 ? Category(IfcObjectDefinitionEnum.IfcPlate, EntityPropertyPathEnum.IfcPlate_PredefinedType, e24.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e24.ObjectType, e24.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRail:
				return objDef is IfcRail e25 ? Category(IfcObjectDefinitionEnum.IfcRail, EntityPropertyPathEnum.IfcRail_PredefinedType, e25.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e25.ObjectType, e25.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRailing:
				return objDef is IfcRailing e26 ? Category(IfcObjectDefinitionEnum.IfcRailing, EntityPropertyPathEnum.IfcRailing_PredefinedType, e26.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e26.ObjectType, e26.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRamp:
				return objDef is IfcRamp e27 ? Category(IfcObjectDefinitionEnum.IfcRamp, EntityPropertyPathEnum.IfcRamp_PredefinedType, e27.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e27.ObjectType, e27.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRampFlight:
				return objDef is IfcRampFlight e28 ? Category(IfcObjectDefinitionEnum.IfcRampFlight, EntityPropertyPathEnum.IfcRampFlight_PredefinedType, e28.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e28.ObjectType, e28.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRoof:
				return objDef is IfcRoof e29 ? Category(IfcObjectDefinitionEnum.IfcRoof, EntityPropertyPathEnum.IfcRoof_PredefinedType, e29.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e29.ObjectType, e29.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcShadingDevice:
				return objDef is IfcShadingDevice e30 ? Category(IfcObjectDefinitionEnum.IfcShadingDevice, EntityPropertyPathEnum.IfcShadingDevice_PredefinedType, e30.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e30.ObjectType, e30.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Slabs, like every other typed occurrence, put the category and the predefined-type
			// path under the same entity name, here IfcSlab and IfcSlab_PredefinedType.
			case IfcClassId.IfcSlab:
				return objDef is IfcSlab e31 ? Category(IfcObjectDefinitionEnum.IfcSlab, EntityPropertyPathEnum.IfcSlab_PredefinedType, e31.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e31.ObjectType, e31.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStair:
				return objDef is IfcStair e32 ? Category(IfcObjectDefinitionEnum.IfcStair, EntityPropertyPathEnum.IfcStair_PredefinedType, e32.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e32.ObjectType, e32.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStairFlight:
				return objDef is IfcStairFlight e33 ? Category(IfcObjectDefinitionEnum.IfcStairFlight, EntityPropertyPathEnum.IfcStairFlight_PredefinedType, e33.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e33.ObjectType, e33.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTrackElement:
				return objDef is IfcTrackElement e34 ? Category(IfcObjectDefinitionEnum.IfcTrackElement, EntityPropertyPathEnum.IfcTrackElement_PredefinedType, e34.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e34.ObjectType, e34.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Each typed element case returns Null when its pattern fails, so a wall case can
			// never return a wall category for an object that is not an IfcWall.
			case IfcClassId.IfcWall:
				return objDef is IfcWall e35 ? Category(IfcObjectDefinitionEnum.IfcWall, EntityPropertyPathEnum.IfcWall_PredefinedType, e35.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e35.ObjectType, e35.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The pattern here tests for IfcWallStandardCase and reads through that binding, while
			// the category and path ids are the wall's, so the record matches one built for a
			// plain wall.
			case IfcClassId.IfcWallStandardCase:
				return objDef is IfcWallStandardCase e36 ? Category(IfcObjectDefinitionEnum.IfcWall, EntityPropertyPathEnum.IfcWall_PredefinedType, e36.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e36.ObjectType, e36.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWindow:
				return objDef is IfcWindow e37 ? Category(IfcObjectDefinitionEnum.IfcWindow, EntityPropertyPathEnum.IfcWindow_PredefinedType, e37.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e37.ObjectType, e37.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcCivilElement is plain; no predefined-type or ObjectType text is taken from it.
			case IfcClassId.IfcCivilElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCivilElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// IfcDistributionElement is plain, and the control and flow element classes below it
			// each get a plain record too, while their leaf classes read predefined types.
			case IfcClassId.IfcDistributionElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The distribution control leaves that follow, actuator through unitary control
			// element, each read PredefinedType and ObjectType under paths named after themselves.
			case IfcClassId.IfcDistributionControlElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionControlElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// An actuator gets category IfcActuator and path IfcActuator_PredefinedType; the enum
			// name of its predefined type becomes the text.
			case IfcClassId.IfcActuator:
				return objDef is IfcActuator e38 ? Category(IfcObjectDefinitionEnum.IfcActuator, EntityPropertyPathEnum.IfcActuator_PredefinedType, e38.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e38.ObjectType, e38.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAlarm:
				return objDef is IfcAlarm e39 ? Category(IfcObjectDefinitionEnum.IfcAlarm, EntityPropertyPathEnum.IfcAlarm_PredefinedType, e39.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e39.ObjectType, e39.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcController:
				return objDef is IfcController e40 ? Category(IfcObjectDefinitionEnum.IfcController, EntityPropertyPathEnum.IfcController_PredefinedType, e40.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e40.ObjectType, e40.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFlowInstrument:
				return objDef is IfcFlowInstrument e41 ? Category(IfcObjectDefinitionEnum.IfcFlowInstrument, EntityPropertyPathEnum.IfcFlowInstrument_PredefinedType, e41.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e41.ObjectType, e41.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The tripping unit is mapped like the other control leaves, with its own category and
			// predefined-type path.
			case IfcClassId.IfcProtectiveDeviceTrippingUnit:
				return objDef is IfcProtectiveDeviceTrippingUnit e42 ? Category(IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnit, EntityPropertyPathEnum.IfcProtectiveDeviceTrippingUnit_PredefinedType, e42.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e42.ObjectType, e42.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSensor:
				return objDef is IfcSensor e43 ? Category(IfcObjectDefinitionEnum.IfcSensor, EntityPropertyPathEnum.IfcSensor_PredefinedType, e43.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e43.ObjectType, e43.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcUnitaryControlElement:
				return objDef is IfcUnitaryControlElement e44 ? Category(IfcObjectDefinitionEnum.IfcUnitaryControlElement, EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType, e44.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e44.ObjectType, e44.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcDistributionFlowElement is plain. Each flow family below also starts with a plain
			// supertype case, followed by typed leaf cases.
			case IfcClassId.IfcDistributionFlowElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionFlowElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The distribution chamber element stands directly under the flow element rather than
			// in one of the families, and reads its predefined type like the leaves do.
			case IfcClassId.IfcDistributionChamberElement:
				return objDef is IfcDistributionChamberElement e45 ? Category(IfcObjectDefinitionEnum.IfcDistributionChamberElement, EntityPropertyPathEnum.IfcDistributionChamberElement_PredefinedType, e45.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e45.ObjectType, e45.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A bare IfcEnergyConversionDevice gets a plain record; the air-to-air heat recovery
			// through unitary equipment cases below read predefined types.
			case IfcClassId.IfcEnergyConversionDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcEnergyConversionDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcAirToAirHeatRecovery:
				return objDef is IfcAirToAirHeatRecovery e46 ? Category(IfcObjectDefinitionEnum.IfcAirToAirHeatRecovery, EntityPropertyPathEnum.IfcAirToAirHeatRecovery_PredefinedType, e46.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e46.ObjectType, e46.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBoiler:
				return objDef is IfcBoiler e47 ? Category(IfcObjectDefinitionEnum.IfcBoiler, EntityPropertyPathEnum.IfcBoiler_PredefinedType, e47.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e47.ObjectType, e47.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBurner:
				return objDef is IfcBurner e48 ? Category(IfcObjectDefinitionEnum.IfcBurner, EntityPropertyPathEnum.IfcBurner_PredefinedType, e48.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e48.ObjectType, e48.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcChiller:
				return objDef is IfcChiller e49 ? Category(IfcObjectDefinitionEnum.IfcChiller, EntityPropertyPathEnum.IfcChiller_PredefinedType, e49.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e49.ObjectType, e49.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoil:
				return objDef is IfcCoil e50 ? Category(IfcObjectDefinitionEnum.IfcCoil, EntityPropertyPathEnum.IfcCoil_PredefinedType, e50.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e50.ObjectType, e50.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCondenser:
				return objDef is IfcCondenser e51 ? Category(IfcObjectDefinitionEnum.IfcCondenser, EntityPropertyPathEnum.IfcCondenser_PredefinedType, e51.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e51.ObjectType, e51.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCooledBeam:
				return objDef is IfcCooledBeam e52 ? Category(IfcObjectDefinitionEnum.IfcCooledBeam, EntityPropertyPathEnum.IfcCooledBeam_PredefinedType, e52.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e52.ObjectType, e52.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoolingTower:
				return objDef is IfcCoolingTower e53 ? Category(IfcObjectDefinitionEnum.IfcCoolingTower, EntityPropertyPathEnum.IfcCoolingTower_PredefinedType, e53.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e53.ObjectType, e53.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricGenerator:
				return objDef is IfcElectricGenerator e54 ? Category(IfcObjectDefinitionEnum.IfcElectricGenerator, EntityPropertyPathEnum.IfcElectricGenerator_PredefinedType, e54.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e54.ObjectType, e54.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricMotor:
				return objDef is IfcElectricMotor e55 ? Category(IfcObjectDefinitionEnum.IfcElectricMotor, EntityPropertyPathEnum.IfcElectricMotor_PredefinedType, e55.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e55.ObjectType, e55.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEngine:
				return objDef is IfcEngine e56 ? Category(IfcObjectDefinitionEnum.IfcEngine, EntityPropertyPathEnum.IfcEngine_PredefinedType, e56.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e56.ObjectType, e56.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEvaporativeCooler:
				return objDef is IfcEvaporativeCooler e57 ? Category(IfcObjectDefinitionEnum.IfcEvaporativeCooler, EntityPropertyPathEnum.IfcEvaporativeCooler_PredefinedType, e57.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e57.ObjectType, e57.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEvaporator:
				return objDef is IfcEvaporator e58 ? Category(IfcObjectDefinitionEnum.IfcEvaporator, EntityPropertyPathEnum.IfcEvaporator_PredefinedType, e58.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e58.ObjectType, e58.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcHeatExchanger:
				return objDef is IfcHeatExchanger e59 ? Category(IfcObjectDefinitionEnum.IfcHeatExchanger, EntityPropertyPathEnum.IfcHeatExchanger_PredefinedType, e59.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e59.ObjectType, e59.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcHumidifier:
				return objDef is IfcHumidifier e60 ? Category(IfcObjectDefinitionEnum.IfcHumidifier, EntityPropertyPathEnum.IfcHumidifier_PredefinedType, e60.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e60.ObjectType, e60.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMotorConnection:
				return objDef is IfcMotorConnection e61 ? Category(IfcObjectDefinitionEnum.IfcMotorConnection, EntityPropertyPathEnum.IfcMotorConnection_PredefinedType, e61.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e61.ObjectType, e61.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSolarDevice:
				return objDef is IfcSolarDevice e62 ? Category(IfcObjectDefinitionEnum.IfcSolarDevice, EntityPropertyPathEnum.IfcSolarDevice_PredefinedType, e62.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e62.ObjectType, e62.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTransformer:
				return objDef is IfcTransformer e63 ? Category(IfcObjectDefinitionEnum.IfcTransformer, EntityPropertyPathEnum.IfcTransformer_PredefinedType, e63.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e63.ObjectType, e63.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTubeBundle:
				return objDef is IfcTubeBundle e64 ? Category(IfcObjectDefinitionEnum.IfcTubeBundle, EntityPropertyPathEnum.IfcTubeBundle_PredefinedType, e64.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e64.ObjectType, e64.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcUnitaryEquipment:
				return objDef is IfcUnitaryEquipment e65 ? Category(IfcObjectDefinitionEnum.IfcUnitaryEquipment, EntityPropertyPathEnum.IfcUnitaryEquipment_PredefinedType, e65.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e65.ObjectType, e65.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A bare IfcFlowController is plain; the controller leaves below read their predefined
			// types.
			case IfcClassId.IfcFlowController:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowController, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcAirTerminalBox:
				return objDef is IfcAirTerminalBox e66 ? Category(IfcObjectDefinitionEnum.IfcAirTerminalBox, EntityPropertyPathEnum.IfcAirTerminalBox_PredefinedType, e66.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e66.ObjectType, e66.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDamper:
				return objDef is IfcDamper e67 ? Category(IfcObjectDefinitionEnum.IfcDamper, EntityPropertyPathEnum.IfcDamper_PredefinedType, e67.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e67.ObjectType, e67.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDistributionBoard:
				return objDef is IfcDistributionBoard e68 ? Category(IfcObjectDefinitionEnum.IfcDistributionBoard, EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType, e68.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e68.ObjectType, e68.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcElectricDistributionBoard is reported with the IfcDistributionBoard category and
			// the IfcDistributionBoard_PredefinedType path, so its record carries the same ids as
			// one for a distribution board.
			case IfcClassId.IfcElectricDistributionBoard:
				return objDef is IfcElectricDistributionBoard e69 ? Category(IfcObjectDefinitionEnum.IfcDistributionBoard, EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType, e69.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e69.ObjectType, e69.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricTimeControl:
				return objDef is IfcElectricTimeControl e70 ? Category(IfcObjectDefinitionEnum.IfcElectricTimeControl, EntityPropertyPathEnum.IfcElectricTimeControl_PredefinedType, e70.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e70.ObjectType, e70.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFlowMeter:
				return objDef is IfcFlowMeter e71 ? Category(IfcObjectDefinitionEnum.IfcFlowMeter, EntityPropertyPathEnum.IfcFlowMeter_PredefinedType, e71.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e71.ObjectType, e71.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProtectiveDevice:
				return objDef is IfcProtectiveDevice e72 ? Category(IfcObjectDefinitionEnum.IfcProtectiveDevice, EntityPropertyPathEnum.IfcProtectiveDevice_PredefinedType, e72.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e72.ObjectType, e72.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSwitchingDevice:
				return objDef is IfcSwitchingDevice e73 ? Category(IfcObjectDefinitionEnum.IfcSwitchingDevice, EntityPropertyPathEnum.IfcSwitchingDevice_PredefinedType, e73.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e73.ObjectType, e73.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcValve:
				return objDef is IfcValve e74 ? Category(IfcObjectDefinitionEnum.IfcValve, EntityPropertyPathEnum.IfcValve_PredefinedType, e74.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e74.ObjectType, e74.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A bare IfcFlowFitting is plain; cable carrier, cable, duct, junction box and pipe
			// fittings read their types below.
			case IfcClassId.IfcFlowFitting:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowFitting, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcCableCarrierFitting:
				return objDef is IfcCableCarrierFitting e75 ? Category(IfcObjectDefinitionEnum.IfcCableCarrierFitting, EntityPropertyPathEnum.IfcCableCarrierFitting_PredefinedType, e75.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e75.ObjectType, e75.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableFitting:
				return objDef is IfcCableFitting e76 ? Category(IfcObjectDefinitionEnum.IfcCableFitting, EntityPropertyPathEnum.IfcCableFitting_PredefinedType, e76.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e76.ObjectType, e76.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDuctFitting:
				return objDef is IfcDuctFitting e77 ? Category(IfcObjectDefinitionEnum.IfcDuctFitting, EntityPropertyPathEnum.IfcDuctFitting_PredefinedType, e77.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e77.ObjectType, e77.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcJunctionBox:
				return objDef is IfcJunctionBox e78 ? Category(IfcObjectDefinitionEnum.IfcJunctionBox, EntityPropertyPathEnum.IfcJunctionBox_PredefinedType, e78.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e78.ObjectType, e78.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPipeFitting:
				return objDef is IfcPipeFitting e79 ? Category(IfcObjectDefinitionEnum.IfcPipeFitting, EntityPropertyPathEnum.IfcPipeFitting_PredefinedType, e79.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e79.ObjectType, e79.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A bare IfcFlowMovingDevice is plain; the compressor, fan and pump cases read their
			// predefined types.
			case IfcClassId.IfcFlowMovingDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowMovingDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcCompressor:
				return objDef is IfcCompressor e80 ? Category(IfcObjectDefinitionEnum.IfcCompressor, EntityPropertyPathEnum.IfcCompressor_PredefinedType, e80.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e80.ObjectType, e80.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFan:
				return objDef is IfcFan e81 ? Category(IfcObjectDefinitionEnum.IfcFan, EntityPropertyPathEnum.IfcFan_PredefinedType, e81.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e81.ObjectType, e81.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPump:
				return objDef is IfcPump e82 ? Category(IfcObjectDefinitionEnum.IfcPump, EntityPropertyPathEnum.IfcPump_PredefinedType, e82.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e82.ObjectType, e82.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A bare IfcFlowSegment is plain; cable carrier, cable, conveyor, duct and pipe
			// segments read their types below.
			case IfcClassId.IfcFlowSegment:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowSegment, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcCableCarrierSegment:
				return objDef is IfcCableCarrierSegment e83 ? Category(IfcObjectDefinitionEnum.IfcCableCarrierSegment, EntityPropertyPathEnum.IfcCableCarrierSegment_PredefinedType, e83.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e83.ObjectType, e83.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableSegment:
				return objDef is IfcCableSegment e84 ? Category(IfcObjectDefinitionEnum.IfcCableSegment, EntityPropertyPathEnum.IfcCableSegment_PredefinedType, e84.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e84.ObjectType, e84.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The conveyor segment reads PredefinedType and ObjectType under its own category like
			// the other segments.
			case IfcClassId.IfcConveyorSegment:
				return objDef is IfcConveyorSegment e85 ? Category(IfcObjectDefinitionEnum.IfcConveyorSegment, EntityPropertyPathEnum.IfcConveyorSegment_PredefinedType, e85.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e85.ObjectType, e85.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDuctSegment:
				return objDef is IfcDuctSegment e86 ? Category(IfcObjectDefinitionEnum.IfcDuctSegment, EntityPropertyPathEnum.IfcDuctSegment_PredefinedType, e86.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e86.ObjectType, e86.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPipeSegment:
				return objDef is IfcPipeSegment e87 ? Category(IfcObjectDefinitionEnum.IfcPipeSegment, EntityPropertyPathEnum.IfcPipeSegment_PredefinedType, e87.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e87.ObjectType, e87.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A bare IfcFlowStorageDevice is plain; the electric storage device and tank read
			// their types.
			case IfcClassId.IfcFlowStorageDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowStorageDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcElectricFlowStorageDevice:
				return objDef is IfcElectricFlowStorageDevice e88 ? Category(IfcObjectDefinitionEnum.IfcElectricFlowStorageDevice, EntityPropertyPathEnum.IfcElectricFlowStorageDevice_PredefinedType, e88.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e88.ObjectType, e88.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTank:
				return objDef is IfcTank e89 ? Category(IfcObjectDefinitionEnum.IfcTank, EntityPropertyPathEnum.IfcTank_PredefinedType, e89.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e89.ObjectType, e89.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A bare IfcFlowTerminal is plain; each terminal leaf from air terminal to waste
			// terminal reads its own predefined type.
			case IfcClassId.IfcFlowTerminal:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowTerminal, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcAirTerminal:
				return objDef is IfcAirTerminal e90 ? Category(IfcObjectDefinitionEnum.IfcAirTerminal, EntityPropertyPathEnum.IfcAirTerminal_PredefinedType, e90.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e90.ObjectType, e90.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAudioVisualAppliance:
				return objDef is IfcAudioVisualAppliance e91 ? Category(IfcObjectDefinitionEnum.IfcAudioVisualAppliance, EntityPropertyPathEnum.IfcAudioVisualAppliance_PredefinedType, e91.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e91.ObjectType, e91.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCommunicationsAppliance:
				return objDef is IfcCommunicationsAppliance e92 ? Category(IfcObjectDefinitionEnum.IfcCommunicationsAppliance, EntityPropertyPathEnum.IfcCommunicationsAppliance_PredefinedType, e92.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e92.ObjectType, e92.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricAppliance:
				return objDef is IfcElectricAppliance e93 ? Category(IfcObjectDefinitionEnum.IfcElectricAppliance, EntityPropertyPathEnum.IfcElectricAppliance_PredefinedType, e93.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e93.ObjectType, e93.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFireSuppressionTerminal:
				return objDef is IfcFireSuppressionTerminal e94 ? Category(IfcObjectDefinitionEnum.IfcFireSuppressionTerminal, EntityPropertyPathEnum.IfcFireSuppressionTerminal_PredefinedType, e94.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e94.ObjectType, e94.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLamp:
				return objDef is IfcLamp e95 ? Category(IfcObjectDefinitionEnum.IfcLamp, EntityPropertyPathEnum.IfcLamp_PredefinedType, e95.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e95.ObjectType, e95.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLightFixture:
				return objDef is IfcLightFixture e96 ? Category(IfcObjectDefinitionEnum.IfcLightFixture, EntityPropertyPathEnum.IfcLightFixture_PredefinedType, e96.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e96.ObjectType, e96.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLiquidTerminal:
				return objDef is IfcLiquidTerminal e97 ? Category(IfcObjectDefinitionEnum.IfcLiquidTerminal, EntityPropertyPathEnum.IfcLiquidTerminal_PredefinedType, e97.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e97.ObjectType, e97.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMedicalDevice:
				return objDef is IfcMedicalDevice e98 ? Category(IfcObjectDefinitionEnum.IfcMedicalDevice, EntityPropertyPathEnum.IfcMedicalDevice_PredefinedType, e98.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e98.ObjectType, e98.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMobileTelecommunicationsAppliance:
				return objDef is IfcMobileTelecommunicationsAppliance e99 ? Category(IfcObjectDefinitionEnum.IfcMobileTelecommunicationsAppliance, EntityPropertyPathEnum.IfcMobileTelecommunicationsAppliance_PredefinedType, e99.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e99.ObjectType, e99.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcOutlet:
				return objDef is IfcOutlet e100 ? Category(IfcObjectDefinitionEnum.IfcOutlet, EntityPropertyPathEnum.IfcOutlet_PredefinedType, e100.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e100.ObjectType, e100.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSanitaryTerminal:
				return objDef is IfcSanitaryTerminal e101 ? Category(IfcObjectDefinitionEnum.IfcSanitaryTerminal, EntityPropertyPathEnum.IfcSanitaryTerminal_PredefinedType, e101.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e101.ObjectType, e101.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSignal:
				return objDef is IfcSignal e102 ? Category(IfcObjectDefinitionEnum.IfcSignal, EntityPropertyPathEnum.IfcSignal_PredefinedType, e102.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e102.ObjectType, e102.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpaceHeater:
				return objDef is IfcSpaceHeater e103 ? Category(IfcObjectDefinitionEnum.IfcSpaceHeater, EntityPropertyPathEnum.IfcSpaceHeater_PredefinedType, e103.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e103.ObjectType, e103.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStackTerminal:
				return objDef is IfcStackTerminal e104 ? Category(IfcObjectDefinitionEnum.IfcStackTerminal, EntityPropertyPathEnum.IfcStackTerminal_PredefinedType, e104.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e104.ObjectType, e104.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWasteTerminal:
				return objDef is IfcWasteTerminal e105 ? Category(IfcObjectDefinitionEnum.IfcWasteTerminal, EntityPropertyPathEnum.IfcWasteTerminal_PredefinedType, e105.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e105.ObjectType, e105.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A device built by IfcFlowTreatmentDevice, whose ClassId() returns this id, lands
			// here with a plain category. The duct silencer, electric treatment device, filter and
			// interceptor below read their predefined types.
			case IfcClassId.IfcFlowTreatmentDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowTreatmentDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcDuctSilencer:
				return objDef is IfcDuctSilencer e106 ? Category(IfcObjectDefinitionEnum.IfcDuctSilencer, EntityPropertyPathEnum.IfcDuctSilencer_PredefinedType, e106.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e106.ObjectType, e106.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricFlowTreatmentDevice:
				return objDef is IfcElectricFlowTreatmentDevice e107 ? Category(IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDevice, EntityPropertyPathEnum.IfcElectricFlowTreatmentDevice_PredefinedType, e107.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e107.ObjectType, e107.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFilter:
				return objDef is IfcFilter e108 ? Category(IfcObjectDefinitionEnum.IfcFilter, EntityPropertyPathEnum.IfcFilter_PredefinedType, e108.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e108.ObjectType, e108.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcInterceptor:
				return objDef is IfcInterceptor e109 ? Category(IfcObjectDefinitionEnum.IfcInterceptor, EntityPropertyPathEnum.IfcInterceptor_PredefinedType, e109.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e109.ObjectType, e109.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Element assemblies read their predefined type, although their parent IfcElement is
			// in the empty run.
			case IfcClassId.IfcElementAssembly:
				return objDef is IfcElementAssembly e110 ? Category(IfcObjectDefinitionEnum.IfcElementAssembly, EntityPropertyPathEnum.IfcElementAssembly_PredefinedType, e110.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e110.ObjectType, e110.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The element component leaves from here to the vibration isolator read their
			// predefined types, while IfcElementComponent itself gives nothing.
			case IfcClassId.IfcBuildingElementPart:
				return objDef is IfcBuildingElementPart e111 ? Category(IfcObjectDefinitionEnum.IfcBuildingElementPart, EntityPropertyPathEnum.IfcBuildingElementPart_PredefinedType, e111.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e111.ObjectType, e111.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDiscreteAccessory:
				return objDef is IfcDiscreteAccessory e112 ? Category(IfcObjectDefinitionEnum.IfcDiscreteAccessory, EntityPropertyPathEnum.IfcDiscreteAccessory_PredefinedType, e112.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e112.ObjectType, e112.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFastener:
				return objDef is IfcFastener e113 ? Category(IfcObjectDefinitionEnum.IfcFastener, EntityPropertyPathEnum.IfcFastener_PredefinedType, e113.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e113.ObjectType, e113.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcImpactProtectionDevice:
				return objDef is IfcImpactProtectionDevice e114 ? Category(IfcObjectDefinitionEnum.IfcImpactProtectionDevice, EntityPropertyPathEnum.IfcImpactProtectionDevice_PredefinedType, e114.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e114.ObjectType, e114.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMechanicalFastener:
				return objDef is IfcMechanicalFastener e115 ? Category(IfcObjectDefinitionEnum.IfcMechanicalFastener, EntityPropertyPathEnum.IfcMechanicalFastener_PredefinedType, e115.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e115.ObjectType, e115.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcReinforcingElement is plain; the bar, mesh, tendon, tendon anchor and tendon
			// conduit cases below read their types.
			case IfcClassId.IfcReinforcingElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcReinforcingElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcReinforcingBar:
				return objDef is IfcReinforcingBar e116 ? Category(IfcObjectDefinitionEnum.IfcReinforcingBar, EntityPropertyPathEnum.IfcReinforcingBar_PredefinedType, e116.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e116.ObjectType, e116.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcReinforcingMesh:
				return objDef is IfcReinforcingMesh e117 ? Category(IfcObjectDefinitionEnum.IfcReinforcingMesh, EntityPropertyPathEnum.IfcReinforcingMesh_PredefinedType, e117.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e117.ObjectType, e117.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTendon:
				return objDef is IfcTendon e118 ? Category(IfcObjectDefinitionEnum.IfcTendon, EntityPropertyPathEnum.IfcTendon_PredefinedType, e118.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e118.ObjectType, e118.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Tendon anchors and conduits each keep their own category and predefined-type path
			// rather than sharing the tendon's.
			case IfcClassId.IfcTendonAnchor:
				return objDef is IfcTendonAnchor e119 ? Category(IfcObjectDefinitionEnum.IfcTendonAnchor, EntityPropertyPathEnum.IfcTendonAnchor_PredefinedType, e119.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e119.ObjectType, e119.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTendonConduit:
				return objDef is IfcTendonConduit e120 ? Category(IfcObjectDefinitionEnum.IfcTendonConduit, EntityPropertyPathEnum.IfcTendonConduit_PredefinedType, e120.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e120.ObjectType, e120.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Signs and the vibration damper and isolator are mapped like the other component
			// leaves.
			case IfcClassId.IfcSign:
				return objDef is IfcSign e121 ? Category(IfcObjectDefinitionEnum.IfcSign, EntityPropertyPathEnum.IfcSign_PredefinedType, e121.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e121.ObjectType, e121.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcVibrationDamper:
				return objDef is IfcVibrationDamper e122 ? Category(IfcObjectDefinitionEnum.IfcVibrationDamper, EntityPropertyPathEnum.IfcVibrationDamper_PredefinedType, e122.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e122.ObjectType, e122.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcVibrationIsolator:
				return objDef is IfcVibrationIsolator e123 ? Category(IfcObjectDefinitionEnum.IfcVibrationIsolator, EntityPropertyPathEnum.IfcVibrationIsolator_PredefinedType, e123.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e123.ObjectType, e123.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcEarthworksCut reads its own predefined type and ObjectType, unlike the feature
			// supertypes in the empty run.
			case IfcClassId.IfcEarthworksCut:
				return objDef is IfcEarthworksCut e124 ? Category(IfcObjectDefinitionEnum.IfcEarthworksCut, EntityPropertyPathEnum.IfcEarthworksCut_PredefinedType, e124.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e124.ObjectType, e124.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The opening element reads its predefined type, so openings carry a typed category
			// while their supertypes give nothing.
			case IfcClassId.IfcOpeningElement:
				return objDef is IfcOpeningElement e125 ? Category(IfcObjectDefinitionEnum.IfcOpeningElement, EntityPropertyPathEnum.IfcOpeningElement_PredefinedType, e125.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e125.ObjectType, e125.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcVoidingFeature gets a plain category with no predefined-type text read.
			case IfcClassId.IfcVoidingFeature:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcVoidingFeature, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// IfcFurnishingElement is plain; furniture and system furniture elements read their
			// predefined types.
			case IfcClassId.IfcFurnishingElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFurnishingElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFurniture:
				return objDef is IfcFurniture e126 ? Category(IfcObjectDefinitionEnum.IfcFurniture, EntityPropertyPathEnum.IfcFurniture_PredefinedType, e126.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e126.ObjectType, e126.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSystemFurnitureElement:
				return objDef is IfcSystemFurnitureElement e127 ? Category(IfcObjectDefinitionEnum.IfcSystemFurnitureElement, EntityPropertyPathEnum.IfcSystemFurnitureElement_PredefinedType, e127.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e127.ObjectType, e127.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A geographic element reads PredefinedType and ObjectType under IfcGeographicElement
			// paths.
			case IfcClassId.IfcGeographicElement:
				return objDef is IfcGeographicElement e128 ? Category(IfcObjectDefinitionEnum.IfcGeographicElement, EntityPropertyPathEnum.IfcGeographicElement_PredefinedType, e128.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e128.ObjectType, e128.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The geotechnical element, assembly, borehole, geomodel and geoslice all give plain
			// records; only the stratum below reads a predefined type.
			case IfcClassId.IfcGeotechnicalElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcGeotechnicalElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcGeotechnicalAssembly:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcGeotechnicalAssembly, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcBorehole:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBorehole, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcGeomodel:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcGeomodel, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcGeoslice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcGeoslice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The geotechnical stratum is the one geotechnical case that passes its predefined
			// type on.
			case IfcClassId.IfcGeotechnicalStratum:
				return objDef is IfcGeotechnicalStratum e129 ? Category(IfcObjectDefinitionEnum.IfcGeotechnicalStratum, EntityPropertyPathEnum.IfcGeotechnicalStratum_PredefinedType, e129.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e129.ObjectType, e129.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcTransportationDevice is plain; the transport element and vehicle cases below read
			// their predefined types.
			case IfcClassId.IfcTransportationDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTransportationDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcTransportElement:
				return objDef is IfcTransportElement e130 ? Category(IfcObjectDefinitionEnum.IfcTransportElement, EntityPropertyPathEnum.IfcTransportElement_PredefinedType, e130.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e130.ObjectType, e130.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcVehicle:
				return objDef is IfcVehicle e131 ? Category(IfcObjectDefinitionEnum.IfcVehicle, EntityPropertyPathEnum.IfcVehicle_PredefinedType, e131.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e131.ObjectType, e131.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A virtual element reads its predefined type like a physical element does.
			case IfcClassId.IfcVirtualElement:
				return objDef is IfcVirtualElement e132 ? Category(IfcObjectDefinitionEnum.IfcVirtualElement, EntityPropertyPathEnum.IfcVirtualElement_PredefinedType, e132.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e132.ObjectType, e132.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The distribution port is the only port class with a category; it reads its
			// predefined type and ObjectType.
			case IfcClassId.IfcDistributionPort:
				return objDef is IfcDistributionPort e133 ? Category(IfcObjectDefinitionEnum.IfcDistributionPort, EntityPropertyPathEnum.IfcDistributionPort_PredefinedType, e133.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e133.ObjectType, e133.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcPositioningElement is plain, while IfcAlignment below reads its predefined type.
			case IfcClassId.IfcPositioningElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcPositioningElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// IfcAlignment reads its predefined type, although the alignment classes for cant,
			// horizontal, segment and vertical give nothing.
			case IfcClassId.IfcAlignment:
				return objDef is IfcAlignment e134 ? Category(IfcObjectDefinitionEnum.IfcAlignment, EntityPropertyPathEnum.IfcAlignment_PredefinedType, e134.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e134.ObjectType, e134.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcExternalSpatialStructureElement is plain; IfcExternalSpatialElement below reads
			// its predefined type.
			case IfcClassId.IfcExternalSpatialStructureElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcExternalSpatialStructureElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The external spatial element gets a typed category, although its spatial supertypes
			// give none or a plain one.
			case IfcClassId.IfcExternalSpatialElement:
				return objDef is IfcExternalSpatialElement e135 ? Category(IfcObjectDefinitionEnum.IfcExternalSpatialElement, EntityPropertyPathEnum.IfcExternalSpatialElement_PredefinedType, e135.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e135.ObjectType, e135.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// A building storey gets a plain record, so no storey attribute beyond its class
			// reaches the result.
			case IfcClassId.IfcBuildingStorey:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuildingStorey, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// IfcFacility is plain; bridge, marine facility, railway and road below read
			// predefined types, while IfcBuilding gets a plain record.
			case IfcClassId.IfcFacility:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFacility, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcBridge:
				return objDef is IfcBridge e136 ? Category(IfcObjectDefinitionEnum.IfcBridge, EntityPropertyPathEnum.IfcBridge_PredefinedType, e136.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e136.ObjectType, e136.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcBuilding is plain, unlike its sibling facilities, which read their predefined
			// types.
			case IfcClassId.IfcBuilding:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuilding, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcMarineFacility:
				return objDef is IfcMarineFacility e137 ? Category(IfcObjectDefinitionEnum.IfcMarineFacility, EntityPropertyPathEnum.IfcMarineFacility_PredefinedType, e137.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e137.ObjectType, e137.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRailway:
				return objDef is IfcRailway e138 ? Category(IfcObjectDefinitionEnum.IfcRailway, EntityPropertyPathEnum.IfcRailway_PredefinedType, e138.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e138.ObjectType, e138.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRoad:
				return objDef is IfcRoad e139 ? Category(IfcObjectDefinitionEnum.IfcRoad, EntityPropertyPathEnum.IfcRoad_PredefinedType, e139.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e139.ObjectType, e139.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcFacilityPart is plain; each facility part leaf below reads its own predefined
			// type.
			case IfcClassId.IfcFacilityPart:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFacilityPart, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcBridgePart:
				return objDef is IfcBridgePart e140 ? Category(IfcObjectDefinitionEnum.IfcBridgePart, EntityPropertyPathEnum.IfcBridgePart_PredefinedType, e140.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e140.ObjectType, e140.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The common facility part reads PredefinedType and ObjectType like the bridge,
			// marine, railway and road parts.
			case IfcClassId.IfcFacilityPartCommon:
				return objDef is IfcFacilityPartCommon e141 ? Category(IfcObjectDefinitionEnum.IfcFacilityPartCommon, EntityPropertyPathEnum.IfcFacilityPartCommon_PredefinedType, e141.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e141.ObjectType, e141.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMarinePart:
				return objDef is IfcMarinePart e142 ? Category(IfcObjectDefinitionEnum.IfcMarinePart, EntityPropertyPathEnum.IfcMarinePart_PredefinedType, e142.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e142.ObjectType, e142.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRailwayPart:
				return objDef is IfcRailwayPart e143 ? Category(IfcObjectDefinitionEnum.IfcRailwayPart, EntityPropertyPathEnum.IfcRailwayPart_PredefinedType, e143.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e143.ObjectType, e143.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRoadPart:
				return objDef is IfcRoadPart e144 ? Category(IfcObjectDefinitionEnum.IfcRoadPart, EntityPropertyPathEnum.IfcRoadPart_PredefinedType, e144.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e144.ObjectType, e144.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcSite gets a plain record with no texts.
			case IfcClassId.IfcSite:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSite, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Spaces read PredefinedType and ObjectType, although their spatial supertypes give
			// nothing.
			case IfcClassId.IfcSpace:
				return objDef is IfcSpace e145 ? Category(IfcObjectDefinitionEnum.IfcSpace, EntityPropertyPathEnum.IfcSpace_PredefinedType, e145.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e145.ObjectType, e145.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpatialZone:
				return objDef is IfcSpatialZone e146 ? Category(IfcObjectDefinitionEnum.IfcSpatialZone, EntityPropertyPathEnum.IfcSpatialZone_PredefinedType, e146.PredefinedType, EntityPropertyPathEnum.IfcObject_ObjectType, e146.ObjectType, e146.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcTypeObject and IfcTypeProduct get plain records, while the element types between
			// them and the leaf types give nothing.
			case IfcClassId.IfcTypeObject:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTypeObject, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcTypeProduct:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTypeProduct, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The first type case shows how types differ from occurrences: the category is the
			// type's own, but the predefined-type path is the occurrence's, here
			// IfcBeam_PredefinedType, and the user-defined text comes from ElementType under
			// IfcElementType_ElementType. A beam type and a beam with the same predefined value
			// thus share a path id but differ in category.
			case IfcClassId.IfcBeamType:
				return objDef is IfcBeamType e147 ? Category(IfcObjectDefinitionEnum.IfcBeamType, EntityPropertyPathEnum.IfcBeam_PredefinedType, e147.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e147.ElementType, e147.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBearingType:
				return objDef is IfcBearingType e148 ? Category(IfcObjectDefinitionEnum.IfcBearingType, EntityPropertyPathEnum.IfcBearing_PredefinedType, e148.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e148.ElementType, e148.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBuildingElementProxyType:
				return objDef is IfcBuildingElementProxyType e149 ? Category(IfcObjectDefinitionEnum.IfcBuildingElementProxyType, EntityPropertyPathEnum.IfcBuildingElementProxy_PredefinedType, e149.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e149.ElementType, e149.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcChimneyType:
				return objDef is IfcChimneyType e150 ? Category(IfcObjectDefinitionEnum.IfcChimneyType, EntityPropertyPathEnum.IfcChimney_PredefinedType, e150.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e150.ElementType, e150.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcColumnType:
				return objDef is IfcColumnType e151 ? Category(IfcObjectDefinitionEnum.IfcColumnType, EntityPropertyPathEnum.IfcColumn_PredefinedType, e151.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e151.ElementType, e151.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCourseType:
				return objDef is IfcCourseType e152 ? Category(IfcObjectDefinitionEnum.IfcCourseType, EntityPropertyPathEnum.IfcCourse_PredefinedType, e152.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e152.ElementType, e152.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoveringType:
				return objDef is IfcCoveringType e153 ? Category(IfcObjectDefinitionEnum.IfcCoveringType, EntityPropertyPathEnum.IfcCovering_PredefinedType, e153.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e153.ElementType, e153.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCurtainWallType:
				return objDef is IfcCurtainWallType e154 ? Category(IfcObjectDefinitionEnum.IfcCurtainWallType, EntityPropertyPathEnum.IfcCurtainWall_PredefinedType, e154.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e154.ElementType, e154.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcDeepFoundationType is plain; the caisson and pile types below read their
			// predefined types.
			case IfcClassId.IfcDeepFoundationType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDeepFoundationType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcCaissonFoundationType:
				return objDef is IfcCaissonFoundationType e155 ? Category(IfcObjectDefinitionEnum.IfcCaissonFoundationType, EntityPropertyPathEnum.IfcCaissonFoundation_PredefinedType, e155.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e155.ElementType, e155.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPileType:
				return objDef is IfcPileType e156 ? Category(IfcObjectDefinitionEnum.IfcPileType, EntityPropertyPathEnum.IfcPile_PredefinedType, e156.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e156.ElementType, e156.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Door types read their predefined value under IfcDoor_PredefinedType and their
			// ElementType text.
			case IfcClassId.IfcDoorType:
				return objDef is IfcDoorType e157 ? Category(IfcObjectDefinitionEnum.IfcDoorType, EntityPropertyPathEnum.IfcDoor_PredefinedType, e157.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e157.ElementType, e157.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFootingType:
				return objDef is IfcFootingType e158 ? Category(IfcObjectDefinitionEnum.IfcFootingType, EntityPropertyPathEnum.IfcFooting_PredefinedType, e158.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e158.ElementType, e158.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcKerbType:
				return objDef is IfcKerbType e159 ? Category(IfcObjectDefinitionEnum.IfcKerbType, EntityPropertyPathEnum.IfcKerb_PredefinedType, e159.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e159.ElementType, e159.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMemberType:
				return objDef is IfcMemberType e160 ? Category(IfcObjectDefinitionEnum.IfcMemberType, EntityPropertyPathEnum.IfcMember_PredefinedType, e160.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e160.ElementType, e160.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMooringDeviceType:
				return objDef is IfcMooringDeviceType e161 ? Category(IfcObjectDefinitionEnum.IfcMooringDeviceType, EntityPropertyPathEnum.IfcMooringDevice_PredefinedType, e161.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e161.ElementType, e161.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcNavigationElementType:
				return objDef is IfcNavigationElementType e162 ? Category(IfcObjectDefinitionEnum.IfcNavigationElementType, EntityPropertyPathEnum.IfcNavigationElement_PredefinedType, e162.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e162.ElementType, e162.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPavementType:
				return objDef is IfcPavementType e163 ? Category(IfcObjectDefinitionEnum.IfcPavementType, EntityPropertyPathEnum.IfcPavement_PredefinedType, e163.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e163.ElementType, e163.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPlateType:
				return objDef is IfcPlateType e164 ? Category(IfcObjectDefinitionEnum.IfcPlateType, EntityPropertyPathEnum.IfcPlate_PredefinedType, e164.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e164.ElementType, e164.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRailingType:
				return objDef is IfcRailingType e165 ? Category(IfcObjectDefinitionEnum.IfcRailingType, EntityPropertyPathEnum.IfcRailing_PredefinedType, e165.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e165.ElementType, e165.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRailType:
				return objDef is IfcRailType e166 ? Category(IfcObjectDefinitionEnum.IfcRailType, EntityPropertyPathEnum.IfcRail_PredefinedType, e166.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e166.ElementType, e166.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRampFlightType:
				return objDef is IfcRampFlightType e167 ? Category(IfcObjectDefinitionEnum.IfcRampFlightType, EntityPropertyPathEnum.IfcRampFlight_PredefinedType, e167.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e167.ElementType, e167.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRampType:
				return objDef is IfcRampType e168 ? Category(IfcObjectDefinitionEnum.IfcRampType, EntityPropertyPathEnum.IfcRamp_PredefinedType, e168.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e168.ElementType, e168.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRoofType:
				return objDef is IfcRoofType e169 ? Category(IfcObjectDefinitionEnum.IfcRoofType, EntityPropertyPathEnum.IfcRoof_PredefinedType, e169.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e169.ElementType, e169.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcShadingDeviceType:
				return objDef is IfcShadingDeviceType e170 ? Category(IfcObjectDefinitionEnum.IfcShadingDeviceType, EntityPropertyPathEnum.IfcShadingDevice_PredefinedType, e170.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e170.ElementType, e170.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSlabType:
				return objDef is IfcSlabType e171 ? Category(IfcObjectDefinitionEnum.IfcSlabType, EntityPropertyPathEnum.IfcSlab_PredefinedType, e171.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e171.ElementType, e171.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStairFlightType:
				return objDef is IfcStairFlightType e172 ? Category(IfcObjectDefinitionEnum.IfcStairFlightType, EntityPropertyPathEnum.IfcStairFlight_PredefinedType, e172.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e172.ElementType, e172.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStairType:
				return objDef is IfcStairType e173 ? Category(IfcObjectDefinitionEnum.IfcStairType, EntityPropertyPathEnum.IfcStair_PredefinedType, e173.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e173.ElementType, e173.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTrackElementType:
				return objDef is IfcTrackElementType e174 ? Category(IfcObjectDefinitionEnum.IfcTrackElementType, EntityPropertyPathEnum.IfcTrackElement_PredefinedType, e174.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e174.ElementType, e174.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWallType:
				return objDef is IfcWallType e175 ? Category(IfcObjectDefinitionEnum.IfcWallType, EntityPropertyPathEnum.IfcWall_PredefinedType, e175.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e175.ElementType, e175.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWindowType:
				return objDef is IfcWindowType e176 ? Category(IfcObjectDefinitionEnum.IfcWindowType, EntityPropertyPathEnum.IfcWindow_PredefinedType, e176.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e176.ElementType, e176.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcCivilElementType gets a plain record with no texts.
			case IfcClassId.IfcCivilElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCivilElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// IfcDistributionElementType is plain, while the control and flow element types are in
			// the empty run; the control types that follow read their predefined types.
			case IfcClassId.IfcDistributionElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcActuatorType:
				return objDef is IfcActuatorType e177 ? Category(IfcObjectDefinitionEnum.IfcActuatorType, EntityPropertyPathEnum.IfcActuator_PredefinedType, e177.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e177.ElementType, e177.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAlarmType:
				return objDef is IfcAlarmType e178 ? Category(IfcObjectDefinitionEnum.IfcAlarmType, EntityPropertyPathEnum.IfcAlarm_PredefinedType, e178.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e178.ElementType, e178.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcControllerType:
				return objDef is IfcControllerType e179 ? Category(IfcObjectDefinitionEnum.IfcControllerType, EntityPropertyPathEnum.IfcController_PredefinedType, e179.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e179.ElementType, e179.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFlowInstrumentType:
				return objDef is IfcFlowInstrumentType e180 ? Category(IfcObjectDefinitionEnum.IfcFlowInstrumentType, EntityPropertyPathEnum.IfcFlowInstrument_PredefinedType, e180.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e180.ElementType, e180.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProtectiveDeviceTrippingUnitType:
				return objDef is IfcProtectiveDeviceTrippingUnitType e181 ? Category(IfcObjectDefinitionEnum.IfcProtectiveDeviceTrippingUnitType, EntityPropertyPathEnum.IfcProtectiveDeviceTrippingUnit_PredefinedType, e181.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e181.ElementType, e181.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSensorType:
				return objDef is IfcSensorType e182 ? Category(IfcObjectDefinitionEnum.IfcSensorType, EntityPropertyPathEnum.IfcSensor_PredefinedType, e182.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e182.ElementType, e182.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcUnitaryControlElementType:
				return objDef is IfcUnitaryControlElementType e183 ? Category(IfcObjectDefinitionEnum.IfcUnitaryControlElementType, EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType, e183.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e183.ElementType, e183.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The chamber element type uses the chamber occurrence's predefined-type path and its
			// own ElementType.
			case IfcClassId.IfcDistributionChamberElementType:
				return objDef is IfcDistributionChamberElementType e184 ? Category(IfcObjectDefinitionEnum.IfcDistributionChamberElementType, EntityPropertyPathEnum.IfcDistributionChamberElement_PredefinedType, e184.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e184.ElementType, e184.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The energy conversion types read their predefined types under the matching
			// occurrence paths, although their supertype gives nothing.
			case IfcClassId.IfcAirToAirHeatRecoveryType:
				return objDef is IfcAirToAirHeatRecoveryType e185 ? Category(IfcObjectDefinitionEnum.IfcAirToAirHeatRecoveryType, EntityPropertyPathEnum.IfcAirToAirHeatRecovery_PredefinedType, e185.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e185.ElementType, e185.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBoilerType:
				return objDef is IfcBoilerType e186 ? Category(IfcObjectDefinitionEnum.IfcBoilerType, EntityPropertyPathEnum.IfcBoiler_PredefinedType, e186.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e186.ElementType, e186.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBurnerType:
				return objDef is IfcBurnerType e187 ? Category(IfcObjectDefinitionEnum.IfcBurnerType, EntityPropertyPathEnum.IfcBurner_PredefinedType, e187.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e187.ElementType, e187.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcChillerType:
				return objDef is IfcChillerType e188 ? Category(IfcObjectDefinitionEnum.IfcChillerType, EntityPropertyPathEnum.IfcChiller_PredefinedType, e188.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e188.ElementType, e188.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoilType:
				return objDef is IfcCoilType e189 ? Category(IfcObjectDefinitionEnum.IfcCoilType, EntityPropertyPathEnum.IfcCoil_PredefinedType, e189.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e189.ElementType, e189.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCondenserType:
				return objDef is IfcCondenserType e190 ? Category(IfcObjectDefinitionEnum.IfcCondenserType, EntityPropertyPathEnum.IfcCondenser_PredefinedType, e190.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e190.ElementType, e190.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCooledBeamType:
				return objDef is IfcCooledBeamType e191 ? Category(IfcObjectDefinitionEnum.IfcCooledBeamType, EntityPropertyPathEnum.IfcCooledBeam_PredefinedType, e191.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e191.ElementType, e191.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCoolingTowerType:
				return objDef is IfcCoolingTowerType e192 ? Category(IfcObjectDefinitionEnum.IfcCoolingTowerType, EntityPropertyPathEnum.IfcCoolingTower_PredefinedType, e192.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e192.ElementType, e192.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricGeneratorType:
				return objDef is IfcElectricGeneratorType e193 ? Category(IfcObjectDefinitionEnum.IfcElectricGeneratorType, EntityPropertyPathEnum.IfcElectricGenerator_PredefinedType, e193.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e193.ElementType, e193.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricMotorType:
				return objDef is IfcElectricMotorType e194 ? Category(IfcObjectDefinitionEnum.IfcElectricMotorType, EntityPropertyPathEnum.IfcElectricMotor_PredefinedType, e194.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e194.ElementType, e194.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEngineType:
				return objDef is IfcEngineType e195 ? Category(IfcObjectDefinitionEnum.IfcEngineType, EntityPropertyPathEnum.IfcEngine_PredefinedType, e195.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e195.ElementType, e195.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEvaporativeCoolerType:
				return objDef is IfcEvaporativeCoolerType e196 ? Category(IfcObjectDefinitionEnum.IfcEvaporativeCoolerType, EntityPropertyPathEnum.IfcEvaporativeCooler_PredefinedType, e196.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e196.ElementType, e196.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEvaporatorType:
				return objDef is IfcEvaporatorType e197 ? Category(IfcObjectDefinitionEnum.IfcEvaporatorType, EntityPropertyPathEnum.IfcEvaporator_PredefinedType, e197.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e197.ElementType, e197.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcHeatExchangerType:
				return objDef is IfcHeatExchangerType e198 ? Category(IfcObjectDefinitionEnum.IfcHeatExchangerType, EntityPropertyPathEnum.IfcHeatExchanger_PredefinedType, e198.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e198.ElementType, e198.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcHumidifierType:
				return objDef is IfcHumidifierType e199 ? Category(IfcObjectDefinitionEnum.IfcHumidifierType, EntityPropertyPathEnum.IfcHumidifier_PredefinedType, e199.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e199.ElementType, e199.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMotorConnectionType:
				return objDef is IfcMotorConnectionType e200 ? Category(IfcObjectDefinitionEnum.IfcMotorConnectionType, EntityPropertyPathEnum.IfcMotorConnection_PredefinedType, e200.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e200.ElementType, e200.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSolarDeviceType:
				return objDef is IfcSolarDeviceType e201 ? Category(IfcObjectDefinitionEnum.IfcSolarDeviceType, EntityPropertyPathEnum.IfcSolarDevice_PredefinedType, e201.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e201.ElementType, e201.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTransformerType:
				return objDef is IfcTransformerType e202 ? Category(IfcObjectDefinitionEnum.IfcTransformerType, EntityPropertyPathEnum.IfcTransformer_PredefinedType, e202.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e202.ElementType, e202.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTubeBundleType:
				return objDef is IfcTubeBundleType e203 ? Category(IfcObjectDefinitionEnum.IfcTubeBundleType, EntityPropertyPathEnum.IfcTubeBundle_PredefinedType, e203.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e203.ElementType, e203.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcUnitaryEquipmentType:
				return objDef is IfcUnitaryEquipmentType e204 ? Category(IfcObjectDefinitionEnum.IfcUnitaryEquipmentType, EntityPropertyPathEnum.IfcUnitaryEquipment_PredefinedType, e204.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e204.ElementType, e204.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The flow controller types read their types; their supertype IfcFlowControllerType
			// gives nothing.
			case IfcClassId.IfcAirTerminalBoxType:
				return objDef is IfcAirTerminalBoxType e205 ? Category(IfcObjectDefinitionEnum.IfcAirTerminalBoxType, EntityPropertyPathEnum.IfcAirTerminalBox_PredefinedType, e205.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e205.ElementType, e205.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDamperType:
				return objDef is IfcDamperType e206 ? Category(IfcObjectDefinitionEnum.IfcDamperType, EntityPropertyPathEnum.IfcDamper_PredefinedType, e206.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e206.ElementType, e206.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDistributionBoardType:
				return objDef is IfcDistributionBoardType e207 ? Category(IfcObjectDefinitionEnum.IfcDistributionBoardType, EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType, e207.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e207.ElementType, e207.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcElectricDistributionBoardType is reported with the IfcDistributionBoardType
			// category and path, so its record carries the same ids as one for a distribution
			// board type.
			case IfcClassId.IfcElectricDistributionBoardType:
				return objDef is IfcElectricDistributionBoardType e208 ? Category(IfcObjectDefinitionEnum.IfcDistributionBoardType, EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType, e208.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e208.ElementType, e208.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricTimeControlType:
				return objDef is IfcElectricTimeControlType e209 ? Category(IfcObjectDefinitionEnum.IfcElectricTimeControlType, EntityPropertyPathEnum.IfcElectricTimeControl_PredefinedType, e209.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e209.ElementType, e209.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFlowMeterType:
				return objDef is IfcFlowMeterType e210 ? Category(IfcObjectDefinitionEnum.IfcFlowMeterType, EntityPropertyPathEnum.IfcFlowMeter_PredefinedType, e210.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e210.ElementType, e210.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProtectiveDeviceType:
				return objDef is IfcProtectiveDeviceType e211 ? Category(IfcObjectDefinitionEnum.IfcProtectiveDeviceType, EntityPropertyPathEnum.IfcProtectiveDevice_PredefinedType, e211.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e211.ElementType, e211.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSwitchingDeviceType:
				return objDef is IfcSwitchingDeviceType e212 ? Category(IfcObjectDefinitionEnum.IfcSwitchingDeviceType, EntityPropertyPathEnum.IfcSwitchingDevice_PredefinedType, e212.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e212.ElementType, e212.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcValveType:
				return objDef is IfcValveType e213 ? Category(IfcObjectDefinitionEnum.IfcValveType, EntityPropertyPathEnum.IfcValve_PredefinedType, e213.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e213.ElementType, e213.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The fitting types read their predefined types; IfcFlowFittingType itself gives
			// nothing.
			case IfcClassId.IfcCableCarrierFittingType:
				return objDef is IfcCableCarrierFittingType e214 ? Category(IfcObjectDefinitionEnum.IfcCableCarrierFittingType, EntityPropertyPathEnum.IfcCableCarrierFitting_PredefinedType, e214.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e214.ElementType, e214.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableFittingType:
				return objDef is IfcCableFittingType e215 ? Category(IfcObjectDefinitionEnum.IfcCableFittingType, EntityPropertyPathEnum.IfcCableFitting_PredefinedType, e215.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e215.ElementType, e215.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDuctFittingType:
				return objDef is IfcDuctFittingType e216 ? Category(IfcObjectDefinitionEnum.IfcDuctFittingType, EntityPropertyPathEnum.IfcDuctFitting_PredefinedType, e216.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e216.ElementType, e216.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcJunctionBoxType:
				return objDef is IfcJunctionBoxType e217 ? Category(IfcObjectDefinitionEnum.IfcJunctionBoxType, EntityPropertyPathEnum.IfcJunctionBox_PredefinedType, e217.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e217.ElementType, e217.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPipeFittingType:
				return objDef is IfcPipeFittingType e218 ? Category(IfcObjectDefinitionEnum.IfcPipeFittingType, EntityPropertyPathEnum.IfcPipeFitting_PredefinedType, e218.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e218.ElementType, e218.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Compressor, fan and pump types read their types; IfcFlowMovingDeviceType gives
			// nothing.
			case IfcClassId.IfcCompressorType:
				return objDef is IfcCompressorType e219 ? Category(IfcObjectDefinitionEnum.IfcCompressorType, EntityPropertyPathEnum.IfcCompressor_PredefinedType, e219.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e219.ElementType, e219.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFanType:
				return objDef is IfcFanType e220 ? Category(IfcObjectDefinitionEnum.IfcFanType, EntityPropertyPathEnum.IfcFan_PredefinedType, e220.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e220.ElementType, e220.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPumpType:
				return objDef is IfcPumpType e221 ? Category(IfcObjectDefinitionEnum.IfcPumpType, EntityPropertyPathEnum.IfcPump_PredefinedType, e221.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e221.ElementType, e221.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The segment types read their types under the segment occurrence paths;
			// IfcFlowSegmentType gives nothing.
			case IfcClassId.IfcCableCarrierSegmentType:
				return objDef is IfcCableCarrierSegmentType e222 ? Category(IfcObjectDefinitionEnum.IfcCableCarrierSegmentType, EntityPropertyPathEnum.IfcCableCarrierSegment_PredefinedType, e222.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e222.ElementType, e222.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableSegmentType:
				return objDef is IfcCableSegmentType e223 ? Category(IfcObjectDefinitionEnum.IfcCableSegmentType, EntityPropertyPathEnum.IfcCableSegment_PredefinedType, e223.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e223.ElementType, e223.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcConveyorSegmentType:
				return objDef is IfcConveyorSegmentType e224 ? Category(IfcObjectDefinitionEnum.IfcConveyorSegmentType, EntityPropertyPathEnum.IfcConveyorSegment_PredefinedType, e224.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e224.ElementType, e224.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDuctSegmentType:
				return objDef is IfcDuctSegmentType e225 ? Category(IfcObjectDefinitionEnum.IfcDuctSegmentType, EntityPropertyPathEnum.IfcDuctSegment_PredefinedType, e225.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e225.ElementType, e225.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPipeSegmentType:
				return objDef is IfcPipeSegmentType e226 ? Category(IfcObjectDefinitionEnum.IfcPipeSegmentType, EntityPropertyPathEnum.IfcPipeSegment_PredefinedType, e226.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e226.ElementType, e226.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The storage device types read their types; IfcFlowStorageDeviceType gives nothing.
			case IfcClassId.IfcElectricFlowStorageDeviceType:
				return objDef is IfcElectricFlowStorageDeviceType e227 ? Category(IfcObjectDefinitionEnum.IfcElectricFlowStorageDeviceType, EntityPropertyPathEnum.IfcElectricFlowStorageDevice_PredefinedType, e227.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e227.ElementType, e227.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTankType:
				return objDef is IfcTankType e228 ? Category(IfcObjectDefinitionEnum.IfcTankType, EntityPropertyPathEnum.IfcTank_PredefinedType, e228.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e228.ElementType, e228.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The terminal types, air terminal through waste terminal, each read their predefined
			// type under the matching occurrence path.
			case IfcClassId.IfcAirTerminalType:
				return objDef is IfcAirTerminalType e229 ? Category(IfcObjectDefinitionEnum.IfcAirTerminalType, EntityPropertyPathEnum.IfcAirTerminal_PredefinedType, e229.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e229.ElementType, e229.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAudioVisualApplianceType:
				return objDef is IfcAudioVisualApplianceType e230 ? Category(IfcObjectDefinitionEnum.IfcAudioVisualApplianceType, EntityPropertyPathEnum.IfcAudioVisualAppliance_PredefinedType, e230.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e230.ElementType, e230.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCommunicationsApplianceType:
				return objDef is IfcCommunicationsApplianceType e231 ? Category(IfcObjectDefinitionEnum.IfcCommunicationsApplianceType, EntityPropertyPathEnum.IfcCommunicationsAppliance_PredefinedType, e231.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e231.ElementType, e231.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricApplianceType:
				return objDef is IfcElectricApplianceType e232 ? Category(IfcObjectDefinitionEnum.IfcElectricApplianceType, EntityPropertyPathEnum.IfcElectricAppliance_PredefinedType, e232.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e232.ElementType, e232.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFireSuppressionTerminalType:
				return objDef is IfcFireSuppressionTerminalType e233 ? Category(IfcObjectDefinitionEnum.IfcFireSuppressionTerminalType, EntityPropertyPathEnum.IfcFireSuppressionTerminal_PredefinedType, e233.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e233.ElementType, e233.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLampType:
				return objDef is IfcLampType e234 ? Category(IfcObjectDefinitionEnum.IfcLampType, EntityPropertyPathEnum.IfcLamp_PredefinedType, e234.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e234.ElementType, e234.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLightFixtureType:
				return objDef is IfcLightFixtureType e235 ? Category(IfcObjectDefinitionEnum.IfcLightFixtureType, EntityPropertyPathEnum.IfcLightFixture_PredefinedType, e235.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e235.ElementType, e235.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLiquidTerminalType:
				return objDef is IfcLiquidTerminalType e236 ? Category(IfcObjectDefinitionEnum.IfcLiquidTerminalType, EntityPropertyPathEnum.IfcLiquidTerminal_PredefinedType, e236.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e236.ElementType, e236.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMedicalDeviceType:
				return objDef is IfcMedicalDeviceType e237 ? Category(IfcObjectDefinitionEnum.IfcMedicalDeviceType, EntityPropertyPathEnum.IfcMedicalDevice_PredefinedType, e237.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e237.ElementType, e237.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMobileTelecommunicationsApplianceType:
				return objDef is IfcMobileTelecommunicationsApplianceType e238 ? Category(IfcObjectDefinitionEnum.IfcMobileTelecommunicationsApplianceType, EntityPropertyPathEnum.IfcMobileTelecommunicationsAppliance_PredefinedType, e238.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e238.ElementType, e238.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcOutletType:
				return objDef is IfcOutletType e239 ? Category(IfcObjectDefinitionEnum.IfcOutletType, EntityPropertyPathEnum.IfcOutlet_PredefinedType, e239.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e239.ElementType, e239.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSanitaryTerminalType:
				return objDef is IfcSanitaryTerminalType e240 ? Category(IfcObjectDefinitionEnum.IfcSanitaryTerminalType, EntityPropertyPathEnum.IfcSanitaryTerminal_PredefinedType, e240.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e240.ElementType, e240.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSignalType:
				return objDef is IfcSignalType e241 ? Category(IfcObjectDefinitionEnum.IfcSignalType, EntityPropertyPathEnum.IfcSignal_PredefinedType, e241.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e241.ElementType, e241.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpaceHeaterType:
				return objDef is IfcSpaceHeaterType e242 ? Category(IfcObjectDefinitionEnum.IfcSpaceHeaterType, EntityPropertyPathEnum.IfcSpaceHeater_PredefinedType, e242.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e242.ElementType, e242.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStackTerminalType:
				return objDef is IfcStackTerminalType e243 ? Category(IfcObjectDefinitionEnum.IfcStackTerminalType, EntityPropertyPathEnum.IfcStackTerminal_PredefinedType, e243.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e243.ElementType, e243.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWasteTerminalType:
				return objDef is IfcWasteTerminalType e244 ? Category(IfcObjectDefinitionEnum.IfcWasteTerminalType, EntityPropertyPathEnum.IfcWasteTerminal_PredefinedType, e244.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e244.ElementType, e244.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The treatment device types read their types, while IfcFlowTreatmentDeviceType itself
			// is in the empty run.
			case IfcClassId.IfcDuctSilencerType:
				return objDef is IfcDuctSilencerType e245 ? Category(IfcObjectDefinitionEnum.IfcDuctSilencerType, EntityPropertyPathEnum.IfcDuctSilencer_PredefinedType, e245.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e245.ElementType, e245.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricFlowTreatmentDeviceType:
				return objDef is IfcElectricFlowTreatmentDeviceType e246 ? Category(IfcObjectDefinitionEnum.IfcElectricFlowTreatmentDeviceType, EntityPropertyPathEnum.IfcElectricFlowTreatmentDevice_PredefinedType, e246.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e246.ElementType, e246.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFilterType:
				return objDef is IfcFilterType e247 ? Category(IfcObjectDefinitionEnum.IfcFilterType, EntityPropertyPathEnum.IfcFilter_PredefinedType, e247.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e247.ElementType, e247.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcInterceptorType:
				return objDef is IfcInterceptorType e248 ? Category(IfcObjectDefinitionEnum.IfcInterceptorType, EntityPropertyPathEnum.IfcInterceptor_PredefinedType, e248.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e248.ElementType, e248.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The element assembly type reads its predefined type under
			// IfcElementAssembly_PredefinedType.
			case IfcClassId.IfcElementAssemblyType:
				return objDef is IfcElementAssemblyType e249 ? Category(IfcObjectDefinitionEnum.IfcElementAssemblyType, EntityPropertyPathEnum.IfcElementAssembly_PredefinedType, e249.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e249.ElementType, e249.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The element component types from here to the vibration isolator type read their
			// types, while IfcElementComponentType gives nothing.
			case IfcClassId.IfcBuildingElementPartType:
				return objDef is IfcBuildingElementPartType e250 ? Category(IfcObjectDefinitionEnum.IfcBuildingElementPartType, EntityPropertyPathEnum.IfcBuildingElementPart_PredefinedType, e250.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e250.ElementType, e250.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDiscreteAccessoryType:
				return objDef is IfcDiscreteAccessoryType e251 ? Category(IfcObjectDefinitionEnum.IfcDiscreteAccessoryType, EntityPropertyPathEnum.IfcDiscreteAccessory_PredefinedType, e251.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e251.ElementType, e251.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFastenerType:
				return objDef is IfcFastenerType e252 ? Category(IfcObjectDefinitionEnum.IfcFastenerType, EntityPropertyPathEnum.IfcFastener_PredefinedType, e252.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e252.ElementType, e252.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcImpactProtectionDeviceType:
				return objDef is IfcImpactProtectionDeviceType e253 ? Category(IfcObjectDefinitionEnum.IfcImpactProtectionDeviceType, EntityPropertyPathEnum.IfcImpactProtectionDevice_PredefinedType, e253.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e253.ElementType, e253.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMechanicalFastenerType:
				return objDef is IfcMechanicalFastenerType e254 ? Category(IfcObjectDefinitionEnum.IfcMechanicalFastenerType, EntityPropertyPathEnum.IfcMechanicalFastener_PredefinedType, e254.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e254.ElementType, e254.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcReinforcingElementType is plain; the bar, mesh and tendon types below read their
			// types.
			case IfcClassId.IfcReinforcingElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcReinforcingElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcReinforcingBarType:
				return objDef is IfcReinforcingBarType e255 ? Category(IfcObjectDefinitionEnum.IfcReinforcingBarType, EntityPropertyPathEnum.IfcReinforcingBar_PredefinedType, e255.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e255.ElementType, e255.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcReinforcingMeshType:
				return objDef is IfcReinforcingMeshType e256 ? Category(IfcObjectDefinitionEnum.IfcReinforcingMeshType, EntityPropertyPathEnum.IfcReinforcingMesh_PredefinedType, e256.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e256.ElementType, e256.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The tendon anchor, tendon conduit and tendon types each use their own occurrence
			// path.
			case IfcClassId.IfcTendonAnchorType:
				return objDef is IfcTendonAnchorType e257 ? Category(IfcObjectDefinitionEnum.IfcTendonAnchorType, EntityPropertyPathEnum.IfcTendonAnchor_PredefinedType, e257.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e257.ElementType, e257.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTendonConduitType:
				return objDef is IfcTendonConduitType e258 ? Category(IfcObjectDefinitionEnum.IfcTendonConduitType, EntityPropertyPathEnum.IfcTendonConduit_PredefinedType, e258.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e258.ElementType, e258.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTendonType:
				return objDef is IfcTendonType e259 ? Category(IfcObjectDefinitionEnum.IfcTendonType, EntityPropertyPathEnum.IfcTendon_PredefinedType, e259.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e259.ElementType, e259.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSignType:
				return objDef is IfcSignType e260 ? Category(IfcObjectDefinitionEnum.IfcSignType, EntityPropertyPathEnum.IfcSign_PredefinedType, e260.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e260.ElementType, e260.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcVibrationDamperType:
				return objDef is IfcVibrationDamperType e261 ? Category(IfcObjectDefinitionEnum.IfcVibrationDamperType, EntityPropertyPathEnum.IfcVibrationDamper_PredefinedType, e261.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e261.ElementType, e261.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcVibrationIsolatorType:
				return objDef is IfcVibrationIsolatorType e262 ? Category(IfcObjectDefinitionEnum.IfcVibrationIsolatorType, EntityPropertyPathEnum.IfcVibrationIsolator_PredefinedType, e262.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e262.ElementType, e262.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcFurnishingElementType is plain; the furniture and system furniture types read
			// their types.
			case IfcClassId.IfcFurnishingElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFurnishingElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFurnitureType:
				return objDef is IfcFurnitureType e263 ? Category(IfcObjectDefinitionEnum.IfcFurnitureType, EntityPropertyPathEnum.IfcFurniture_PredefinedType, e263.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e263.ElementType, e263.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSystemFurnitureElementType:
				return objDef is IfcSystemFurnitureElementType e264 ? Category(IfcObjectDefinitionEnum.IfcSystemFurnitureElementType, EntityPropertyPathEnum.IfcSystemFurnitureElement_PredefinedType, e264.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e264.ElementType, e264.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// The geographic element type reads its predefined type and ElementType text.
			case IfcClassId.IfcGeographicElementType:
				return objDef is IfcGeographicElementType e265 ? Category(IfcObjectDefinitionEnum.IfcGeographicElementType, EntityPropertyPathEnum.IfcGeographicElement_PredefinedType, e265.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e265.ElementType, e265.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// IfcTransportationDeviceType is plain; the transport element and vehicle types read
			// their types.
			case IfcClassId.IfcTransportationDeviceType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTransportationDeviceType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcTransportElementType:
				return objDef is IfcTransportElementType e266 ? Category(IfcObjectDefinitionEnum.IfcTransportElementType, EntityPropertyPathEnum.IfcTransportElement_PredefinedType, e266.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e266.ElementType, e266.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcVehicleType:
				return objDef is IfcVehicleType e267 ? Category(IfcObjectDefinitionEnum.IfcVehicleType, EntityPropertyPathEnum.IfcVehicle_PredefinedType, e267.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e267.ElementType, e267.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Space and spatial zone types read their ElementType under the same
			// IfcElementType_ElementType path as the element types.
			case IfcClassId.IfcSpaceType:
				return objDef is IfcSpaceType e268 ? Category(IfcObjectDefinitionEnum.IfcSpaceType, EntityPropertyPathEnum.IfcSpace_PredefinedType, e268.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e268.ElementType, e268.Database) : MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpatialZoneType:
				return objDef is IfcSpatialZoneType e269 ? Category(IfcObjectDefinitionEnum.IfcSpatialZoneType, EntityPropertyPathEnum.IfcSpatialZone_PredefinedType, e269.PredefinedType, EntityPropertyPathEnum.IfcElementType_ElementType, e269.ElementType, e269.Database) : MicroIfcTools.FullCategoryInfo.Null;
			// Any class id without a case of its own, including one added to IfcClassId without a
			// matching label, ends here with the empty record.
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
			// Both path ids are always filled in, even when a value is missing. The enum text
			// comes from ToString on the stored value. The user text is read from the given
			// database only when the entry has a value and its id is not null; otherwise it is
			// null. For example, a predefined entry without a value and a null ObjectType id give
			// a record with both paths set and two null texts.
			return new MicroIfcTools.FullCategoryInfo(category, new FullPropertyPathId(predefinedTypePath), predefinedType.HasValue ? predefinedType.Value.ToString() : null,
				new FullPropertyPathId(userDefinedPath), (userDefined.HasValue && !userDefined.Value.IsNull) ? database.GetString(userDefined.Value) : null);
		}
	}
}
