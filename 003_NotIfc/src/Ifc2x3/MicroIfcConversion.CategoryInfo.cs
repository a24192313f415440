/*
 * Turns an IFC2x3 object or type definition into a MicroIfcTools.FullCategoryInfo. It switches on
 * the class id that ClassId() reports and builds one result per class. Null input, many supertype
 * ids, unhandled classes and the default branch give FullCategoryInfo.Null. Plain classes give
 * only a target category, with null paths and null texts. Classes with an enumerated attribute
 * also give a predefined-type path and text, plus an object-type or element-type path and text
 * read through the entity's Database string store. A few classes are mapped onto a different
 * target category with fixed texts. The method keeps no state, so calls are independent and can
 * come in any order.
 */
using Obtevia.MicroIfc;
namespace NotIfc.Ifc2x3
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// Extension method whose branch is chosen by the exact class id, not by `is` tests. A
		/// subclass whose id has no case of its own falls to default and gets Null, even when its
		/// base class is handled. Most cases that read attributes first cast objDef to the class
		/// their id names. If the id and the runtime type ever disagree, the cast yields null and
		/// the case returns Null instead of failing on member access.
		/// </summary>
		public static MicroIfcTools.FullCategoryInfo GetFullCategoryInfo(this IfcObjectDefinition objDef)
		{
			// Checked before ClassId() so that the id lookup is never reached with a null
			// receiver. A null input and an unmapped class both come back as the same Null info,
			// so a caller cannot tell the two apart from the result alone.
			if (objDef == null)
			{
				return MicroIfcTools.FullCategoryInfo.Null;
			}
			// Each case below names exactly one id, so matching is exact and inheritance plays no
			// part in which branch runs. Every branch returns, so there is no fall-through between
			// cases. Adding a class means giving its id a case; an id already listed must have its
			// existing line edited, because a second case with the same label does not compile.
			IfcClassId categoryId = objDef.ClassId();
			switch (categoryId)
			{
			// Every id from IfcObjectDefinition down to IfcBuildingElement returns the Null info.
			// This covers the root definitions, actors, controls, groups of structural loads and
			// results, processes, and the product and element supertypes. The default branch would
			// give the same result. Listing them explicitly means that giving one of them a
			// category means editing its existing line rather than adding a new case.
			case IfcClassId.IfcObjectDefinition:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcObject:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcActor:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcOccupant:
				return MicroIfcTools.FullCategoryInfo.Null;
			// Control objects such as cost items, schedules, permits, orders and work plans get no
			// target category here. They reach the caller as Null, exactly like a null input.
			case IfcClassId.IfcControl:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcActionRequest:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcConditionCriterion:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCostItem:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCostSchedule:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEquipmentStandard:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFurnitureStandard:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPerformanceHistory:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPermit:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProcedure:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProjectOrder:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProjectOrderRecord:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcScheduleTimeControl:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcServiceLife:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpaceProgram:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTimeSeriesSchedule:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWorkControl:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWorkPlan:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcWorkSchedule:
				return MicroIfcTools.FullCategoryInfo.Null;
			// Asset, condition, inventory and the structural load, result and analysis model
			// groups are also unmapped. Note that IfcSystem, IfcZone and IfcGroup do get
			// categories near the end, so group-like ids are not handled uniformly and each must
			// be checked on its own.
			case IfcClassId.IfcAsset:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCondition:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcInventory:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralLoadGroup:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralResultGroup:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralAnalysisModel:
				return MicroIfcTools.FullCategoryInfo.Null;
			// Processes, tasks, moves and order actions have no category in the target vocabulary
			// used here. All four return Null.
			case IfcClassId.IfcProcess:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTask:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcMove:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcOrderAction:
				return MicroIfcTools.FullCategoryInfo.Null;
			// IfcProduct, IfcAnnotation, IfcElement and IfcBuildingElement return Null only when
			// the class id is exactly one of these. Concrete building elements such as IfcBeam
			// carry their own ids and have their own cases below, so these Null lines do not reach
			// them.
			case IfcClassId.IfcProduct:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAnnotation:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElement:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBuildingElement:
				return MicroIfcTools.FullCategoryInfo.Null;
			// A beam instance maps to the same-named target with both paths set to
			// FullPropertyPathId.Null and both texts null. No attribute of the instance is read,
			// so no cast is needed. Every beam produces the same four empty fields whatever its
			// attributes hold; only IfcBeamType further down reads a predefined type.
			case IfcClassId.IfcBeam:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBeam, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The component supertype returns Null while its part subtype on the next case gets a
			// category. A component is only categorised when the class id is exactly
			// IfcBuildingElementPart.
			case IfcClassId.IfcBuildingElementComponent:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBuildingElementPart:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuildingElementPart, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The reinforcing supertype returns Null. Its subtypes IfcReinforcingBar,
			// IfcReinforcingMesh, IfcTendon and IfcTendonAnchor each have their own case further
			// down.
			case IfcClassId.IfcReinforcingElement:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBuildingElementProxy:
				{
					// The `as` cast is what turns a mismatch between class id and runtime type
					// into a null. The check below then turns that null into the Null info before
					// any member of the proxy is touched.
					IfcBuildingElementProxy buildingElementProxy = objDef as IfcBuildingElementProxy;
					if (buildingElementProxy == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// The predefined-type text comes from CompositionType and is sent under the
					// IfcBuildingElementProxy_PredefinedType path. Only the NULL member is
					// filtered, so any other member's name is passed as Enum.ToString writes it.
					// For example, an absent CompositionType gives a null third argument, and a
					// member M gives "M". ObjectType is fetched through Database.GetString only
					// after HasValue and !IsNull both hold; otherwise the fifth argument is null.
					// In both cases the path arguments are still set.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuildingElementProxy, new FullPropertyPathId(EntityPropertyPathEnum.IfcBuildingElementProxy_PredefinedType), (buildingElementProxy.CompositionType.HasValue && buildingElementProxy.CompositionType.Value != IfcElementCompositionEnum.NULL) ? buildingElementProxy.CompositionType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (buildingElementProxy.ObjectType.HasValue && !buildingElementProxy.ObjectType.Value.IsNull) ? buildingElementProxy.Database.GetString(buildingElementProxy.ObjectType.Value) : null);
				}
			// Columns, curtain walls, doors, members and plates carry only their own target
			// category. They need no cast-and-check guard because no attribute of the instance is
			// read.
			case IfcClassId.IfcColumn:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcColumn, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcCurtainWall:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCurtainWall, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcDoor:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDoor, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcMember:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcMember, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcPlate:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcPlate, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcRailing:
				{
					// Railing instances, unlike beams or columns, read their enum, so the cast
					// result is needed and must be checked before use.
					IfcRailing railing = objDef as IfcRailing;
					if (railing == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// A NULL or NOTDEFINED predefined type becomes a null text, so the receiver
					// sees no predefined type rather than the literal word NOTDEFINED. Any other
					// member is passed by name. The HasValue test comes first in the && chain, so
					// .Value is read only when a value is present. The ObjectType text follows the
					// same present-and-not-IsNull rule before Database.GetString is called.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcRailing, new FullPropertyPathId(EntityPropertyPathEnum.IfcRailing_PredefinedType), (railing.PredefinedType.HasValue && railing.PredefinedType.Value != IfcRailingTypeEnum.NULL && railing.PredefinedType.Value != IfcRailingTypeEnum.NOTDEFINED) ? railing.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (railing.ObjectType.HasValue && !railing.ObjectType.Value.IsNull) ? railing.Database.GetString(railing.ObjectType.Value) : null);
				}
			case IfcClassId.IfcRamp:
				{
					// Ramps use the same guard as railings; a failed cast returns Null without
					// reading ShapeType.
					IfcRamp ramp = objDef as IfcRamp;
					if (ramp == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// The source attribute is ShapeType, yet it is sent under the
					// IfcRamp_PredefinedType path. So the attribute read and the target path name
					// differ here, and likewise for roofs and stairs below. Trace: ShapeType
					// holding a member S (neither NULL nor NOTDEFINED) with no ObjectType gives
					// (IfcRamp, IfcRamp_PredefinedType, "S", IfcObject_ObjectType, null).
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcRamp, new FullPropertyPathId(EntityPropertyPathEnum.IfcRamp_PredefinedType), (ramp.ShapeType.HasValue && ramp.ShapeType.Value != IfcRampTypeEnum.NULL && ramp.ShapeType.Value != IfcRampTypeEnum.NOTDEFINED) ? ramp.ShapeType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (ramp.ObjectType.HasValue && !ramp.ObjectType.Value.IsNull) ? ramp.Database.GetString(ramp.ObjectType.Value) : null);
				}
			// Ramp flight instances get only their category, while IfcRampFlightType further down
			// reads its PredefinedType. Instance and type classes are handled independently, and a
			// change to one does not carry over to the other.
			case IfcClassId.IfcRampFlight:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcRampFlight, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcRoof:
				{
					IfcRoof roof = objDef as IfcRoof;
					if (roof == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// A roof also reads ShapeType and sends it under IfcRoof_PredefinedType. NULL
					// and NOTDEFINED both collapse to a null text, and the object-type text is
					// resolved from the Database string store only for a present, non-null handle.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcRoof, new FullPropertyPathId(EntityPropertyPathEnum.IfcRoof_PredefinedType), (roof.ShapeType.HasValue && roof.ShapeType.Value != IfcRoofTypeEnum.NULL && roof.ShapeType.Value != IfcRoofTypeEnum.NOTDEFINED) ? roof.ShapeType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (roof.ObjectType.HasValue && !roof.ObjectType.Value.IsNull) ? roof.Database.GetString(roof.ObjectType.Value) : null);
				}
			case IfcClassId.IfcSlab:
				{
					IfcSlab slab = objDef as IfcSlab;
					if (slab == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// A slab reads its PredefinedType attribute directly, so here the attribute
					// name and the target path agree. Both the NULL and NOTDEFINED members give a
					// null third argument.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSlab, new FullPropertyPathId(EntityPropertyPathEnum.IfcSlab_PredefinedType), (slab.PredefinedType.HasValue && slab.PredefinedType.Value != IfcSlabTypeEnum.NULL && slab.PredefinedType.Value != IfcSlabTypeEnum.NOTDEFINED) ? slab.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (slab.ObjectType.HasValue && !slab.ObjectType.Value.IsNull) ? slab.Database.GetString(slab.ObjectType.Value) : null);
				}
			case IfcClassId.IfcStair:
				{
					IfcStair stair = objDef as IfcStair;
					if (stair == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Stairs follow the ramp and roof pattern: ShapeType is sent under
					// IfcStair_PredefinedType, and ObjectType is resolved through the instance's
					// own Database.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcStair, new FullPropertyPathId(EntityPropertyPathEnum.IfcStair_PredefinedType), (stair.ShapeType.HasValue && stair.ShapeType.Value != IfcStairTypeEnum.NULL && stair.ShapeType.Value != IfcStairTypeEnum.NOTDEFINED) ? stair.ShapeType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (stair.ObjectType.HasValue && !stair.ObjectType.Value.IsNull) ? stair.Database.GetString(stair.ObjectType.Value) : null);
				}
			// Stair flights carry the category only; the flight's type class further down is the
			// one that reads a predefined type.
			case IfcClassId.IfcStairFlight:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcStairFlight, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// IfcWall and IfcWallStandardCase both produce the IfcWall target with empty paths and
			// texts. After conversion the two source classes cannot be told apart from this info.
			case IfcClassId.IfcWall:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcWall, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcWallStandardCase:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcWall, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Windows map to their own category with no attributes read. IfcWindowStyle, handled
			// further down, becomes IfcWindowType instead.
			case IfcClassId.IfcWindow:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcWindow, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Accessories, fasteners, openings, furnishings and virtual elements each map to the
			// same-named target with all four remaining fields empty.
			case IfcClassId.IfcDiscreteAccessory:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDiscreteAccessory, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFastener:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFastener, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcMechanicalFastener:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcMechanicalFastener, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcOpeningElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcOpeningElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFurnishingElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFurnishingElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcVirtualElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcVirtualElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Grids and generic ports have no target category. A distribution port, the one port
			// subclass listed, does get one.
			case IfcClassId.IfcGrid:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcPort:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDistributionPort:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionPort, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Building, storey and site map to their own categories without reading any attribute.
			// IfcSpace, the remaining spatial class, has a case further down that reads
			// InteriorOrExteriorSpace.
			case IfcClassId.IfcBuilding:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuilding, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcBuildingStorey:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuildingStorey, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcSite:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSite, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Every structural activity, action, reaction, connection and member id from here to
			// IfcStructuralSurfaceMemberVarying returns Null. None of the structural analysis
			// classes has a category in the target vocabulary used here.
			case IfcClassId.IfcStructuralActivity:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralAction:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralLinearAction:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralLinearActionVarying:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralPlanarAction:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralPlanarActionVarying:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralPointAction:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralReaction:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralPointReaction:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralItem:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralConnection:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralCurveConnection:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralPointConnection:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralSurfaceConnection:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralMember:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralCurveMember:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralCurveMemberVarying:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralSurfaceMember:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcStructuralSurfaceMemberVarying:
				return MicroIfcTools.FullCategoryInfo.Null;
			// The project is the only context-level class mapped in this method, again with no
			// attributes read.
			case IfcClassId.IfcProject:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcProject, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// All resource classes, from the base class through crews, labour and subcontracts,
			// return Null.
			case IfcClassId.IfcResource:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcConstructionResource:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcConstructionEquipmentResource:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcConstructionMaterialResource:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcConstructionProductResource:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCrewResource:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcLaborResource:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSubContractResource:
				return MicroIfcTools.FullCategoryInfo.Null;
			// IfcTypeObject and IfcTypeProduct get categories of their own, while IfcElementType
			// and IfcBuildingElementType just below return Null. Which ids are mapped does not
			// follow the inheritance order, so each id's line must be checked on its own.
			case IfcClassId.IfcTypeObject:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTypeObject, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcTypeProduct:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTypeProduct, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcElementType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBuildingElementType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcBeamType:
				{
					// Type objects use the same cast-and-check guard as the instance cases before
					// reading any attribute.
					IfcBeamType element3 = objDef as IfcBeamType;
					if (element3 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Type cases differ from instance cases in their second text, which comes from
					// ElementType under the IfcElementType_ElementType path instead of ObjectType.
					// The predefined path is the instance one, IfcBeam_PredefinedType, so a beam
					// and a beam type share a path id. Trace: a member M plus an ElementType
					// handle storing "Main" gives (IfcBeamType, IfcBeam_PredefinedType, "M",
					// IfcElementType_ElementType, "Main"). With PredefinedType absent, only the
					// third argument becomes null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBeamType, new FullPropertyPathId(EntityPropertyPathEnum.IfcBeam_PredefinedType), (element3.PredefinedType.HasValue && element3.PredefinedType.Value != IfcBeamTypeEnum.NULL && element3.PredefinedType.Value != IfcBeamTypeEnum.NOTDEFINED) ? element3.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element3.ElementType.HasValue && !element3.ElementType.Value.IsNull) ? element3.Database.GetString(element3.ElementType.Value) : null);
				}
			case IfcClassId.IfcBuildingElementProxyType:
				{
					IfcBuildingElementProxyType element4 = objDef as IfcBuildingElementProxyType;
					if (element4 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Unlike the proxy instance case, which reads CompositionType and filters only
					// NULL, the proxy type reads PredefinedType and filters both NULL and
					// NOTDEFINED. It still shares the IfcBuildingElementProxy_PredefinedType path
					// with the instance.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuildingElementProxyType, new FullPropertyPathId(EntityPropertyPathEnum.IfcBuildingElementProxy_PredefinedType), (element4.PredefinedType.HasValue && element4.PredefinedType.Value != IfcBuildingElementProxyTypeEnum.NULL && element4.PredefinedType.Value != IfcBuildingElementProxyTypeEnum.NOTDEFINED) ? element4.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element4.ElementType.HasValue && !element4.ElementType.Value.IsNull) ? element4.Database.GetString(element4.ElementType.Value) : null);
				}
			case IfcClassId.IfcColumnType:
				{
					IfcColumnType element7 = objDef as IfcColumnType;
					if (element7 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Column types read PredefinedType under the instance path
					// IfcColumn_PredefinedType. IfcColumn instances themselves carry no predefined
					// text at all, so only the type side supplies one for columns.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcColumnType, new FullPropertyPathId(EntityPropertyPathEnum.IfcColumn_PredefinedType), (element7.PredefinedType.HasValue && element7.PredefinedType.Value != IfcColumnTypeEnum.NULL && element7.PredefinedType.Value != IfcColumnTypeEnum.NOTDEFINED) ? element7.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element7.ElementType.HasValue && !element7.ElementType.Value.IsNull) ? element7.Database.GetString(element7.ElementType.Value) : null);
				}
			case IfcClassId.IfcCoveringType:
				{
					IfcCoveringType element14 = objDef as IfcCoveringType;
					if (element14 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Covering types share the IfcCovering_PredefinedType path with the
					// IfcCovering instance case near the end. Both drop NULL and NOTDEFINED, and
					// they differ only in which second text they read: ElementType here,
					// ObjectType there.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCoveringType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCovering_PredefinedType), (element14.PredefinedType.HasValue && element14.PredefinedType.Value != IfcCoveringTypeEnum.NULL && element14.PredefinedType.Value != IfcCoveringTypeEnum.NOTDEFINED) ? element14.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element14.ElementType.HasValue && !element14.ElementType.Value.IsNull) ? element14.Database.GetString(element14.ElementType.Value) : null);
				}
			case IfcClassId.IfcCurtainWallType:
				{
					IfcCurtainWallType element18 = objDef as IfcCurtainWallType;
					if (element18 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Curtain wall types follow the generic type pattern. The predefined text is
					// the member name or null, and the element-type text is looked up only for a
					// present, non-null handle.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCurtainWallType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCurtainWall_PredefinedType), (element18.PredefinedType.HasValue && element18.PredefinedType.Value != IfcCurtainWallTypeEnum.NULL && element18.PredefinedType.Value != IfcCurtainWallTypeEnum.NOTDEFINED) ? element18.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element18.ElementType.HasValue && !element18.ElementType.Value.IsNull) ? element18.Database.GetString(element18.ElementType.Value) : null);
				}
			case IfcClassId.IfcMemberType:
				{
					IfcMemberType element10 = objDef as IfcMemberType;
					if (element10 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Member types use the member path and the same two-step filter. A member type
					// whose ElementType handle IsNull yields a null fifth argument without calling
					// Database.GetString.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcMemberType, new FullPropertyPathId(EntityPropertyPathEnum.IfcMember_PredefinedType), (element10.PredefinedType.HasValue && element10.PredefinedType.Value != IfcMemberTypeEnum.NULL && element10.PredefinedType.Value != IfcMemberTypeEnum.NOTDEFINED) ? element10.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element10.ElementType.HasValue && !element10.ElementType.Value.IsNull) ? element10.Database.GetString(element10.ElementType.Value) : null);
				}
			case IfcClassId.IfcPlateType:
				{
					IfcPlateType element22 = objDef as IfcPlateType;
					if (element22 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Plate, railing, ramp flight, slab, stair flight and wall types below all
					// repeat this shape. Each uses its own enum's NULL and NOTDEFINED members for
					// the filter and its own instance's predefined path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcPlateType, new FullPropertyPathId(EntityPropertyPathEnum.IfcPlate_PredefinedType), (element22.PredefinedType.HasValue && element22.PredefinedType.Value != IfcPlateTypeEnum.NULL && element22.PredefinedType.Value != IfcPlateTypeEnum.NOTDEFINED) ? element22.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element22.ElementType.HasValue && !element22.ElementType.Value.IsNull) ? element22.Database.GetString(element22.ElementType.Value) : null);
				}
			case IfcClassId.IfcRailingType:
				{
					IfcRailingType element9 = objDef as IfcRailingType;
					if (element9 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Railing types share IfcRailing_PredefinedType with the railing instance
					// case. The instance reads ObjectType and the type reads ElementType, so the
					// fourth argument differs between the two.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcRailingType, new FullPropertyPathId(EntityPropertyPathEnum.IfcRailing_PredefinedType), (element9.PredefinedType.HasValue && element9.PredefinedType.Value != IfcRailingTypeEnum.NULL && element9.PredefinedType.Value != IfcRailingTypeEnum.NOTDEFINED) ? element9.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element9.ElementType.HasValue && !element9.ElementType.Value.IsNull) ? element9.Database.GetString(element9.ElementType.Value) : null);
				}
			case IfcClassId.IfcRampFlightType:
				{
					IfcRampFlightType element19 = objDef as IfcRampFlightType;
					if (element19 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Ramp flight types read PredefinedType even though ramp flight instances
					// carry no predefined text. This is the only place where ramp flight
					// classification data reaches the result.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcRampFlightType, new FullPropertyPathId(EntityPropertyPathEnum.IfcRampFlight_PredefinedType), (element19.PredefinedType.HasValue && element19.PredefinedType.Value != IfcRampFlightTypeEnum.NULL && element19.PredefinedType.Value != IfcRampFlightTypeEnum.NOTDEFINED) ? element19.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element19.ElementType.HasValue && !element19.ElementType.Value.IsNull) ? element19.Database.GetString(element19.ElementType.Value) : null);
				}
			case IfcClassId.IfcSlabType:
				{
					IfcSlabType element11 = objDef as IfcSlabType;
					if (element11 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Slab types pair with the slab instance case on IfcSlab_PredefinedType. Both
					// read PredefinedType, so the same member yields the same third argument for a
					// slab and its type.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSlabType, new FullPropertyPathId(EntityPropertyPathEnum.IfcSlab_PredefinedType), (element11.PredefinedType.HasValue && element11.PredefinedType.Value != IfcSlabTypeEnum.NULL && element11.PredefinedType.Value != IfcSlabTypeEnum.NOTDEFINED) ? element11.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element11.ElementType.HasValue && !element11.ElementType.Value.IsNull) ? element11.Database.GetString(element11.ElementType.Value) : null);
				}
			case IfcClassId.IfcStairFlightType:
				{
					IfcStairFlightType element8 = objDef as IfcStairFlightType;
					if (element8 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Stair flight types are the only source of stair flight predefined text,
					// since the stair flight instance case is category-only.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcStairFlightType, new FullPropertyPathId(EntityPropertyPathEnum.IfcStairFlight_PredefinedType), (element8.PredefinedType.HasValue && element8.PredefinedType.Value != IfcStairFlightTypeEnum.NULL && element8.PredefinedType.Value != IfcStairFlightTypeEnum.NOTDEFINED) ? element8.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element8.ElementType.HasValue && !element8.ElementType.Value.IsNull) ? element8.Database.GetString(element8.ElementType.Value) : null);
				}
			case IfcClassId.IfcWallType:
				{
					IfcWallType element13 = objDef as IfcWallType;
					if (element13 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Wall types pass their predefined text under IfcWall_PredefinedType. Wall
					// instances, including the standard-case subclass, pass none.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcWallType, new FullPropertyPathId(EntityPropertyPathEnum.IfcWall_PredefinedType), (element13.PredefinedType.HasValue && element13.PredefinedType.Value != IfcWallTypeEnum.NULL && element13.PredefinedType.Value != IfcWallTypeEnum.NOTDEFINED) ? element13.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element13.ElementType.HasValue && !element13.ElementType.Value.IsNull) ? element13.Database.GetString(element13.ElementType.Value) : null);
				}
			// The distribution element type base gets a category of its own, while the control and
			// flow type bases, here and below, return Null. Only their concrete subtypes are
			// categorised.
			case IfcClassId.IfcDistributionElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcDistributionControlElementType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcActuatorType:
				{
					IfcActuatorType element6 = objDef as IfcActuatorType;
					if (element6 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Control element types from actuator through sensor each read PredefinedType
					// under their instance's path and ElementType for the second text. A
					// NOTDEFINED actuator type therefore reaches the receiver with a null third
					// argument, not the word NOTDEFINED.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcActuatorType, new FullPropertyPathId(EntityPropertyPathEnum.IfcActuator_PredefinedType), (element6.PredefinedType.HasValue && element6.PredefinedType.Value != IfcActuatorTypeEnum.NULL && element6.PredefinedType.Value != IfcActuatorTypeEnum.NOTDEFINED) ? element6.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element6.ElementType.HasValue && !element6.ElementType.Value.IsNull) ? element6.Database.GetString(element6.ElementType.Value) : null);
				}
			case IfcClassId.IfcAlarmType:
				{
					IfcAlarmType element23 = objDef as IfcAlarmType;
					if (element23 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Alarm types follow the same guard, filter and ElementType lookup as actuator
					// types; only the enum and the path ids change.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAlarmType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAlarm_PredefinedType), (element23.PredefinedType.HasValue && element23.PredefinedType.Value != IfcAlarmTypeEnum.NULL && element23.PredefinedType.Value != IfcAlarmTypeEnum.NOTDEFINED) ? element23.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element23.ElementType.HasValue && !element23.ElementType.Value.IsNull) ? element23.Database.GetString(element23.ElementType.Value) : null);
				}
			case IfcClassId.IfcControllerType:
				{
					IfcControllerType element12 = objDef as IfcControllerType;
					if (element12 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Controller types carry their enum name under IfcController_PredefinedType.
					// ElementType is resolved through the type's own Database, so the string store
					// used is the one the entity belongs to.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcControllerType, new FullPropertyPathId(EntityPropertyPathEnum.IfcController_PredefinedType), (element12.PredefinedType.HasValue && element12.PredefinedType.Value != IfcControllerTypeEnum.NULL && element12.PredefinedType.Value != IfcControllerTypeEnum.NOTDEFINED) ? element12.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element12.ElementType.HasValue && !element12.ElementType.Value.IsNull) ? element12.Database.GetString(element12.ElementType.Value) : null);
				}
			case IfcClassId.IfcFlowInstrumentType:
				{
					IfcFlowInstrumentType element15 = objDef as IfcFlowInstrumentType;
					if (element15 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Flow instrument types follow the generic type pattern; an absent
					// PredefinedType gives a null text while keeping the path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowInstrumentType, new FullPropertyPathId(EntityPropertyPathEnum.IfcFlowInstrument_PredefinedType), (element15.PredefinedType.HasValue && element15.PredefinedType.Value != IfcFlowInstrumentTypeEnum.NULL && element15.PredefinedType.Value != IfcFlowInstrumentTypeEnum.NOTDEFINED) ? element15.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element15.ElementType.HasValue && !element15.ElementType.Value.IsNull) ? element15.Database.GetString(element15.ElementType.Value) : null);
				}
			case IfcClassId.IfcSensorType:
				{
					IfcSensorType element17 = objDef as IfcSensorType;
					if (element17 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Sensor types end the control group. All five control types share the
					// IfcElementType_ElementType path for their second text.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSensorType, new FullPropertyPathId(EntityPropertyPathEnum.IfcSensor_PredefinedType), (element17.PredefinedType.HasValue && element17.PredefinedType.Value != IfcSensorTypeEnum.NULL && element17.PredefinedType.Value != IfcSensorTypeEnum.NOTDEFINED) ? element17.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element17.ElementType.HasValue && !element17.ElementType.Value.IsNull) ? element17.Database.GetString(element17.ElementType.Value) : null);
				}
			// The flow element type base returns Null. Each of its concrete families that follow
			// also has a base id returning Null before its subtypes.
			case IfcClassId.IfcDistributionFlowElementType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDistributionChamberElementType:
				{
					IfcDistributionChamberElementType element16 = objDef as IfcDistributionChamberElementType;
					if (element16 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Distribution chamber element types read PredefinedType under the chamber
					// instance path. A failed cast returns Null before either attribute is
					// touched.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionChamberElementType, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionChamberElement_PredefinedType), (element16.PredefinedType.HasValue && element16.PredefinedType.Value != IfcDistributionChamberElementTypeEnum.NULL && element16.PredefinedType.Value != IfcDistributionChamberElementTypeEnum.NOTDEFINED) ? element16.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element16.ElementType.HasValue && !element16.ElementType.Value.IsNull) ? element16.Database.GetString(element16.ElementType.Value) : null);
				}
			// The energy conversion type base returns Null. Each concrete energy conversion type
			// below, from air-to-air heat recovery through unitary equipment, uses the generic
			// type pattern under its own instance path.
			case IfcClassId.IfcEnergyConversionDeviceType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAirToAirHeatRecoveryType:
				{
					IfcAirToAirHeatRecoveryType element25 = objDef as IfcAirToAirHeatRecoveryType;
					if (element25 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Trace: an ElementType handle that IsNull and a PredefinedType of NOTDEFINED
					// give (IfcAirToAirHeatRecoveryType, IfcAirToAirHeatRecovery_PredefinedType,
					// null, IfcElementType_ElementType, null). Both texts are empty, but both
					// paths are set.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAirToAirHeatRecoveryType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirToAirHeatRecovery_PredefinedType), (element25.PredefinedType.HasValue && element25.PredefinedType.Value != IfcAirToAirHeatRecoveryTypeEnum.NULL && element25.PredefinedType.Value != IfcAirToAirHeatRecoveryTypeEnum.NOTDEFINED) ? element25.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element25.ElementType.HasValue && !element25.ElementType.Value.IsNull) ? element25.Database.GetString(element25.ElementType.Value) : null);
				}
			case IfcClassId.IfcBoilerType:
				{
					IfcBoilerType element27 = objDef as IfcBoilerType;
					if (element27 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Boiler types keep their category name unchanged in the target. Only the
					// filtered enum name and the element-type text vary between boiler types.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBoilerType, new FullPropertyPathId(EntityPropertyPathEnum.IfcBoiler_PredefinedType), (element27.PredefinedType.HasValue && element27.PredefinedType.Value != IfcBoilerTypeEnum.NULL && element27.PredefinedType.Value != IfcBoilerTypeEnum.NOTDEFINED) ? element27.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element27.ElementType.HasValue && !element27.ElementType.Value.IsNull) ? element27.Database.GetString(element27.ElementType.Value) : null);
				}
			case IfcClassId.IfcChillerType:
				{
					IfcChillerType element26 = objDef as IfcChillerType;
					if (element26 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Chiller types: the predefined text is the chiller enum member's ToString
					// name, so renaming a member in that enum changes the text sent to the
					// receiver.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcChillerType, new FullPropertyPathId(EntityPropertyPathEnum.IfcChiller_PredefinedType), (element26.PredefinedType.HasValue && element26.PredefinedType.Value != IfcChillerTypeEnum.NULL && element26.PredefinedType.Value != IfcChillerTypeEnum.NOTDEFINED) ? element26.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element26.ElementType.HasValue && !element26.ElementType.Value.IsNull) ? element26.Database.GetString(element26.ElementType.Value) : null);
				}
			case IfcClassId.IfcCoilType:
				{
					IfcCoilType element29 = objDef as IfcCoilType;
					if (element29 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Coil types follow the same pattern; GetString is only reached when the
					// ElementType handle is present and not IsNull.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCoilType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCoil_PredefinedType), (element29.PredefinedType.HasValue && element29.PredefinedType.Value != IfcCoilTypeEnum.NULL && element29.PredefinedType.Value != IfcCoilTypeEnum.NOTDEFINED) ? element29.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element29.ElementType.HasValue && !element29.ElementType.Value.IsNull) ? element29.Database.GetString(element29.ElementType.Value) : null);
				}
			case IfcClassId.IfcCondenserType:
				{
					IfcCondenserType element28 = objDef as IfcCondenserType;
					if (element28 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Condenser types read PredefinedType and ElementType with the usual NULL and
					// NOTDEFINED filter.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCondenserType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCondenser_PredefinedType), (element28.PredefinedType.HasValue && element28.PredefinedType.Value != IfcCondenserTypeEnum.NULL && element28.PredefinedType.Value != IfcCondenserTypeEnum.NOTDEFINED) ? element28.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element28.ElementType.HasValue && !element28.ElementType.Value.IsNull) ? element28.Database.GetString(element28.ElementType.Value) : null);
				}
			case IfcClassId.IfcCooledBeamType:
				{
					IfcCooledBeamType element30 = objDef as IfcCooledBeamType;
					if (element30 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Cooled beam types share nothing with beam types. They use their own
					// IfcCooledBeam_PredefinedType path and their own enum for the filter.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCooledBeamType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCooledBeam_PredefinedType), (element30.PredefinedType.HasValue && element30.PredefinedType.Value != IfcCooledBeamTypeEnum.NULL && element30.PredefinedType.Value != IfcCooledBeamTypeEnum.NOTDEFINED) ? element30.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element30.ElementType.HasValue && !element30.ElementType.Value.IsNull) ? element30.Database.GetString(element30.ElementType.Value) : null);
				}
			case IfcClassId.IfcCoolingTowerType:
				{
					IfcCoolingTowerType element31 = objDef as IfcCoolingTowerType;
					if (element31 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Cooling tower types use the generic pattern with the
					// IfcCoolingTower_PredefinedType path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCoolingTowerType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCoolingTower_PredefinedType), (element31.PredefinedType.HasValue && element31.PredefinedType.Value != IfcCoolingTowerTypeEnum.NULL && element31.PredefinedType.Value != IfcCoolingTowerTypeEnum.NOTDEFINED) ? element31.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element31.ElementType.HasValue && !element31.ElementType.Value.IsNull) ? element31.Database.GetString(element31.ElementType.Value) : null);
				}
			case IfcClassId.IfcElectricGeneratorType:
				{
					IfcElectricGeneratorType element33 = objDef as IfcElectricGeneratorType;
					if (element33 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Electric generator and motor types are converted one-for-one by name, unlike
					// the electric heater type further down, which is folded into the appliance
					// category.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcElectricGeneratorType, new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricGenerator_PredefinedType), (element33.PredefinedType.HasValue && element33.PredefinedType.Value != IfcElectricGeneratorTypeEnum.NULL && element33.PredefinedType.Value != IfcElectricGeneratorTypeEnum.NOTDEFINED) ? element33.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element33.ElementType.HasValue && !element33.ElementType.Value.IsNull) ? element33.Database.GetString(element33.ElementType.Value) : null);
				}
			case IfcClassId.IfcElectricMotorType:
				{
					IfcElectricMotorType element34 = objDef as IfcElectricMotorType;
					if (element34 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Electric motor types keep their own target category and predefined path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcElectricMotorType, new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricMotor_PredefinedType), (element34.PredefinedType.HasValue && element34.PredefinedType.Value != IfcElectricMotorTypeEnum.NULL && element34.PredefinedType.Value != IfcElectricMotorTypeEnum.NOTDEFINED) ? element34.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element34.ElementType.HasValue && !element34.ElementType.Value.IsNull) ? element34.Database.GetString(element34.ElementType.Value) : null);
				}
			case IfcClassId.IfcEvaporativeCoolerType:
				{
					IfcEvaporativeCoolerType element32 = objDef as IfcEvaporativeCoolerType;
					if (element32 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Evaporative cooler and evaporator types are separate cases with separate
					// enums and paths, even though their names overlap.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcEvaporativeCoolerType, new FullPropertyPathId(EntityPropertyPathEnum.IfcEvaporativeCooler_PredefinedType), (element32.PredefinedType.HasValue && element32.PredefinedType.Value != IfcEvaporativeCoolerTypeEnum.NULL && element32.PredefinedType.Value != IfcEvaporativeCoolerTypeEnum.NOTDEFINED) ? element32.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element32.ElementType.HasValue && !element32.ElementType.Value.IsNull) ? element32.Database.GetString(element32.ElementType.Value) : null);
				}
			case IfcClassId.IfcEvaporatorType:
				{
					IfcEvaporatorType element35 = objDef as IfcEvaporatorType;
					if (element35 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Evaporator types follow the generic type pattern.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcEvaporatorType, new FullPropertyPathId(EntityPropertyPathEnum.IfcEvaporator_PredefinedType), (element35.PredefinedType.HasValue && element35.PredefinedType.Value != IfcEvaporatorTypeEnum.NULL && element35.PredefinedType.Value != IfcEvaporatorTypeEnum.NOTDEFINED) ? element35.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element35.ElementType.HasValue && !element35.ElementType.Value.IsNull) ? element35.Database.GetString(element35.ElementType.Value) : null);
				}
			case IfcClassId.IfcHeatExchangerType:
				{
					IfcHeatExchangerType element36 = objDef as IfcHeatExchangerType;
					if (element36 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Heat exchanger types read PredefinedType under
					// IfcHeatExchanger_PredefinedType; NOTDEFINED is dropped to null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcHeatExchangerType, new FullPropertyPathId(EntityPropertyPathEnum.IfcHeatExchanger_PredefinedType), (element36.PredefinedType.HasValue && element36.PredefinedType.Value != IfcHeatExchangerTypeEnum.NULL && element36.PredefinedType.Value != IfcHeatExchangerTypeEnum.NOTDEFINED) ? element36.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element36.ElementType.HasValue && !element36.ElementType.Value.IsNull) ? element36.Database.GetString(element36.ElementType.Value) : null);
				}
			case IfcClassId.IfcHumidifierType:
				{
					IfcHumidifierType element37 = objDef as IfcHumidifierType;
					if (element37 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Humidifier types follow the same pattern and the same string-store lookup
					// rule.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcHumidifierType, new FullPropertyPathId(EntityPropertyPathEnum.IfcHumidifier_PredefinedType), (element37.PredefinedType.HasValue && element37.PredefinedType.Value != IfcHumidifierTypeEnum.NULL && element37.PredefinedType.Value != IfcHumidifierTypeEnum.NOTDEFINED) ? element37.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element37.ElementType.HasValue && !element37.ElementType.Value.IsNull) ? element37.Database.GetString(element37.ElementType.Value) : null);
				}
			case IfcClassId.IfcMotorConnectionType:
				{
					IfcMotorConnectionType element40 = objDef as IfcMotorConnectionType;
					if (element40 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Motor connection types keep their own category; the element-type text comes
					// from the type's ElementType attribute.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcMotorConnectionType, new FullPropertyPathId(EntityPropertyPathEnum.IfcMotorConnection_PredefinedType), (element40.PredefinedType.HasValue && element40.PredefinedType.Value != IfcMotorConnectionTypeEnum.NULL && element40.PredefinedType.Value != IfcMotorConnectionTypeEnum.NOTDEFINED) ? element40.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element40.ElementType.HasValue && !element40.ElementType.Value.IsNull) ? element40.Database.GetString(element40.ElementType.Value) : null);
				}
			case IfcClassId.IfcSpaceHeaterType:
				{
					IfcSpaceHeaterType element38 = objDef as IfcSpaceHeaterType;
					if (element38 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Space heater types stay in their own category, whereas electric heater types
					// are mapped onto electric appliances.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSpaceHeaterType, new FullPropertyPathId(EntityPropertyPathEnum.IfcSpaceHeater_PredefinedType), (element38.PredefinedType.HasValue && element38.PredefinedType.Value != IfcSpaceHeaterTypeEnum.NULL && element38.PredefinedType.Value != IfcSpaceHeaterTypeEnum.NOTDEFINED) ? element38.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element38.ElementType.HasValue && !element38.ElementType.Value.IsNull) ? element38.Database.GetString(element38.ElementType.Value) : null);
				}
			case IfcClassId.IfcTransformerType:
				{
					IfcTransformerType element41 = objDef as IfcTransformerType;
					if (element41 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Transformer types use the generic pattern with their own enum for the
					// two-member filter.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTransformerType, new FullPropertyPathId(EntityPropertyPathEnum.IfcTransformer_PredefinedType), (element41.PredefinedType.HasValue && element41.PredefinedType.Value != IfcTransformerTypeEnum.NULL && element41.PredefinedType.Value != IfcTransformerTypeEnum.NOTDEFINED) ? element41.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element41.ElementType.HasValue && !element41.ElementType.Value.IsNull) ? element41.Database.GetString(element41.ElementType.Value) : null);
				}
			case IfcClassId.IfcTubeBundleType:
				{
					IfcTubeBundleType element42 = objDef as IfcTubeBundleType;
					if (element42 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Tube bundle types end with the same five-argument shape as every other
					// energy conversion type here.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTubeBundleType, new FullPropertyPathId(EntityPropertyPathEnum.IfcTubeBundle_PredefinedType), (element42.PredefinedType.HasValue && element42.PredefinedType.Value != IfcTubeBundleTypeEnum.NULL && element42.PredefinedType.Value != IfcTubeBundleTypeEnum.NOTDEFINED) ? element42.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element42.ElementType.HasValue && !element42.ElementType.Value.IsNull) ? element42.Database.GetString(element42.ElementType.Value) : null);
				}
			case IfcClassId.IfcUnitaryEquipmentType:
				{
					IfcUnitaryEquipmentType element43 = objDef as IfcUnitaryEquipmentType;
					if (element43 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Unitary equipment types are the last energy conversion case. The flow
					// controller type base that follows returns Null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcUnitaryEquipmentType, new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryEquipment_PredefinedType), (element43.PredefinedType.HasValue && element43.PredefinedType.Value != IfcUnitaryEquipmentTypeEnum.NULL && element43.PredefinedType.Value != IfcUnitaryEquipmentTypeEnum.NOTDEFINED) ? element43.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element43.ElementType.HasValue && !element43.ElementType.Value.IsNull) ? element43.Database.GetString(element43.ElementType.Value) : null);
				}
			case IfcClassId.IfcFlowControllerType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAirTerminalBoxType:
				{
					IfcAirTerminalBoxType element45 = objDef as IfcAirTerminalBoxType;
					if (element45 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Flow controller types, from air terminal box through valve, each read
					// PredefinedType under their instance path. They pass ElementType under
					// IfcElementType_ElementType.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAirTerminalBoxType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminalBox_PredefinedType), (element45.PredefinedType.HasValue && element45.PredefinedType.Value != IfcAirTerminalBoxTypeEnum.NULL && element45.PredefinedType.Value != IfcAirTerminalBoxTypeEnum.NOTDEFINED) ? element45.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element45.ElementType.HasValue && !element45.ElementType.Value.IsNull) ? element45.Database.GetString(element45.ElementType.Value) : null);
				}
			case IfcClassId.IfcDamperType:
				{
					IfcDamperType element46 = objDef as IfcDamperType;
					if (element46 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Damper types follow the flow controller pattern; an absent ElementType gives
					// a null fifth argument.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDamperType, new FullPropertyPathId(EntityPropertyPathEnum.IfcDamper_PredefinedType), (element46.PredefinedType.HasValue && element46.PredefinedType.Value != IfcDamperTypeEnum.NULL && element46.PredefinedType.Value != IfcDamperTypeEnum.NOTDEFINED) ? element46.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element46.ElementType.HasValue && !element46.ElementType.Value.IsNull) ? element46.Database.GetString(element46.ElementType.Value) : null);
				}
			case IfcClassId.IfcElectricTimeControlType:
				{
					IfcElectricTimeControlType element47 = objDef as IfcElectricTimeControlType;
					if (element47 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Electric time control types keep their own category and path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcElectricTimeControlType, new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricTimeControl_PredefinedType), (element47.PredefinedType.HasValue && element47.PredefinedType.Value != IfcElectricTimeControlTypeEnum.NULL && element47.PredefinedType.Value != IfcElectricTimeControlTypeEnum.NOTDEFINED) ? element47.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element47.ElementType.HasValue && !element47.ElementType.Value.IsNull) ? element47.Database.GetString(element47.ElementType.Value) : null);
				}
			case IfcClassId.IfcFlowMeterType:
				{
					IfcFlowMeterType element48 = objDef as IfcFlowMeterType;
					if (element48 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Flow meter types follow the same filter: only members other than NULL and
					// NOTDEFINED produce text.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowMeterType, new FullPropertyPathId(EntityPropertyPathEnum.IfcFlowMeter_PredefinedType), (element48.PredefinedType.HasValue && element48.PredefinedType.Value != IfcFlowMeterTypeEnum.NULL && element48.PredefinedType.Value != IfcFlowMeterTypeEnum.NOTDEFINED) ? element48.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element48.ElementType.HasValue && !element48.ElementType.Value.IsNull) ? element48.Database.GetString(element48.ElementType.Value) : null);
				}
			case IfcClassId.IfcProtectiveDeviceType:
				{
					IfcProtectiveDeviceType element54 = objDef as IfcProtectiveDeviceType;
					if (element54 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Protective device types use the generic pattern with the
					// IfcProtectiveDevice_PredefinedType path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcProtectiveDeviceType, new FullPropertyPathId(EntityPropertyPathEnum.IfcProtectiveDevice_PredefinedType), (element54.PredefinedType.HasValue && element54.PredefinedType.Value != IfcProtectiveDeviceTypeEnum.NULL && element54.PredefinedType.Value != IfcProtectiveDeviceTypeEnum.NOTDEFINED) ? element54.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element54.ElementType.HasValue && !element54.ElementType.Value.IsNull) ? element54.Database.GetString(element54.ElementType.Value) : null);
				}
			case IfcClassId.IfcSwitchingDeviceType:
				{
					IfcSwitchingDeviceType element56 = objDef as IfcSwitchingDeviceType;
					if (element56 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Switching device types follow the same pattern.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSwitchingDeviceType, new FullPropertyPathId(EntityPropertyPathEnum.IfcSwitchingDevice_PredefinedType), (element56.PredefinedType.HasValue && element56.PredefinedType.Value != IfcSwitchingDeviceTypeEnum.NULL && element56.PredefinedType.Value != IfcSwitchingDeviceTypeEnum.NOTDEFINED) ? element56.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element56.ElementType.HasValue && !element56.ElementType.Value.IsNull) ? element56.Database.GetString(element56.ElementType.Value) : null);
				}
			case IfcClassId.IfcValveType:
				{
					IfcValveType element53 = objDef as IfcValveType;
					if (element53 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Valve types end the flow controller group; the flow fitting type base right
					// after returns Null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcValveType, new FullPropertyPathId(EntityPropertyPathEnum.IfcValve_PredefinedType), (element53.PredefinedType.HasValue && element53.PredefinedType.Value != IfcValveTypeEnum.NULL && element53.PredefinedType.Value != IfcValveTypeEnum.NOTDEFINED) ? element53.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element53.ElementType.HasValue && !element53.ElementType.Value.IsNull) ? element53.Database.GetString(element53.ElementType.Value) : null);
				}
			case IfcClassId.IfcFlowFittingType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableCarrierFittingType:
				{
					IfcCableCarrierFittingType element44 = objDef as IfcCableCarrierFittingType;
					if (element44 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Fitting types for cable carriers, ducts, junction boxes and pipes each use
					// the generic type pattern under their own instance path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCableCarrierFittingType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCableCarrierFitting_PredefinedType), (element44.PredefinedType.HasValue && element44.PredefinedType.Value != IfcCableCarrierFittingTypeEnum.NULL && element44.PredefinedType.Value != IfcCableCarrierFittingTypeEnum.NOTDEFINED) ? element44.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element44.ElementType.HasValue && !element44.ElementType.Value.IsNull) ? element44.Database.GetString(element44.ElementType.Value) : null);
				}
			case IfcClassId.IfcDuctFittingType:
				{
					IfcDuctFittingType element50 = objDef as IfcDuctFittingType;
					if (element50 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Duct fitting types: the member name passes through ToString, and the
					// ElementType text through Database.GetString.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDuctFittingType, new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctFitting_PredefinedType), (element50.PredefinedType.HasValue && element50.PredefinedType.Value != IfcDuctFittingTypeEnum.NULL && element50.PredefinedType.Value != IfcDuctFittingTypeEnum.NOTDEFINED) ? element50.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element50.ElementType.HasValue && !element50.ElementType.Value.IsNull) ? element50.Database.GetString(element50.ElementType.Value) : null);
				}
			case IfcClassId.IfcJunctionBoxType:
				{
					IfcJunctionBoxType element52 = objDef as IfcJunctionBoxType;
					if (element52 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Junction box types follow the fitting pattern.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcJunctionBoxType, new FullPropertyPathId(EntityPropertyPathEnum.IfcJunctionBox_PredefinedType), (element52.PredefinedType.HasValue && element52.PredefinedType.Value != IfcJunctionBoxTypeEnum.NULL && element52.PredefinedType.Value != IfcJunctionBoxTypeEnum.NOTDEFINED) ? element52.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element52.ElementType.HasValue && !element52.ElementType.Value.IsNull) ? element52.Database.GetString(element52.ElementType.Value) : null);
				}
			case IfcClassId.IfcPipeFittingType:
				{
					IfcPipeFittingType element51 = objDef as IfcPipeFittingType;
					if (element51 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Pipe fitting types end the fitting group; the moving device type base that
					// follows returns Null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcPipeFittingType, new FullPropertyPathId(EntityPropertyPathEnum.IfcPipeFitting_PredefinedType), (element51.PredefinedType.HasValue && element51.PredefinedType.Value != IfcPipeFittingTypeEnum.NULL && element51.PredefinedType.Value != IfcPipeFittingTypeEnum.NOTDEFINED) ? element51.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element51.ElementType.HasValue && !element51.ElementType.Value.IsNull) ? element51.Database.GetString(element51.ElementType.Value) : null);
				}
			case IfcClassId.IfcFlowMovingDeviceType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCompressorType:
				{
					IfcCompressorType element49 = objDef as IfcCompressorType;
					if (element49 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Moving device types, compressor, fan and pump, follow the generic type
					// pattern.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCompressorType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCompressor_PredefinedType), (element49.PredefinedType.HasValue && element49.PredefinedType.Value != IfcCompressorTypeEnum.NULL && element49.PredefinedType.Value != IfcCompressorTypeEnum.NOTDEFINED) ? element49.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element49.ElementType.HasValue && !element49.ElementType.Value.IsNull) ? element49.Database.GetString(element49.ElementType.Value) : null);
				}
			case IfcClassId.IfcFanType:
				{
					IfcFanType element55 = objDef as IfcFanType;
					if (element55 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Fan types read PredefinedType under IfcFan_PredefinedType with the usual
					// filter.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFanType, new FullPropertyPathId(EntityPropertyPathEnum.IfcFan_PredefinedType), (element55.PredefinedType.HasValue && element55.PredefinedType.Value != IfcFanTypeEnum.NULL && element55.PredefinedType.Value != IfcFanTypeEnum.NOTDEFINED) ? element55.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element55.ElementType.HasValue && !element55.ElementType.Value.IsNull) ? element55.Database.GetString(element55.ElementType.Value) : null);
				}
			case IfcClassId.IfcPumpType:
				{
					IfcPumpType element57 = objDef as IfcPumpType;
					if (element57 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Pump types end the moving device group; the segment type base that follows
					// returns Null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcPumpType, new FullPropertyPathId(EntityPropertyPathEnum.IfcPump_PredefinedType), (element57.PredefinedType.HasValue && element57.PredefinedType.Value != IfcPumpTypeEnum.NULL && element57.PredefinedType.Value != IfcPumpTypeEnum.NOTDEFINED) ? element57.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element57.ElementType.HasValue && !element57.ElementType.Value.IsNull) ? element57.Database.GetString(element57.ElementType.Value) : null);
				}
			case IfcClassId.IfcFlowSegmentType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcCableCarrierSegmentType:
				{
					IfcCableCarrierSegmentType element39 = objDef as IfcCableCarrierSegmentType;
					if (element39 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Segment types for cable carriers, cables, ducts and pipes each read
					// PredefinedType and ElementType the generic way.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCableCarrierSegmentType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCableCarrierSegment_PredefinedType), (element39.PredefinedType.HasValue && element39.PredefinedType.Value != IfcCableCarrierSegmentTypeEnum.NULL && element39.PredefinedType.Value != IfcCableCarrierSegmentTypeEnum.NOTDEFINED) ? element39.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element39.ElementType.HasValue && !element39.ElementType.Value.IsNull) ? element39.Database.GetString(element39.ElementType.Value) : null);
				}
			case IfcClassId.IfcCableSegmentType:
				{
					IfcCableSegmentType element43 = objDef as IfcCableSegmentType;
					if (element43 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Cable segment types follow the segment pattern with the
					// IfcCableSegment_PredefinedType path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCableSegmentType, new FullPropertyPathId(EntityPropertyPathEnum.IfcCableSegment_PredefinedType), (element43.PredefinedType.HasValue && element43.PredefinedType.Value != IfcCableSegmentTypeEnum.NULL && element43.PredefinedType.Value != IfcCableSegmentTypeEnum.NOTDEFINED) ? element43.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element43.ElementType.HasValue && !element43.ElementType.Value.IsNull) ? element43.Database.GetString(element43.ElementType.Value) : null);
				}
			case IfcClassId.IfcDuctSegmentType:
				{
					IfcDuctSegmentType element47 = objDef as IfcDuctSegmentType;
					if (element47 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Duct segment types follow the same pattern.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDuctSegmentType, new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSegment_PredefinedType), (element47.PredefinedType.HasValue && element47.PredefinedType.Value != IfcDuctSegmentTypeEnum.NULL && element47.PredefinedType.Value != IfcDuctSegmentTypeEnum.NOTDEFINED) ? element47.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element47.ElementType.HasValue && !element47.ElementType.Value.IsNull) ? element47.Database.GetString(element47.ElementType.Value) : null);
				}
			case IfcClassId.IfcPipeSegmentType:
				{
					IfcPipeSegmentType element46 = objDef as IfcPipeSegmentType;
					if (element46 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Pipe segment types end the segment group; the storage device type base that
					// follows returns Null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcPipeSegmentType, new FullPropertyPathId(EntityPropertyPathEnum.IfcPipeSegment_PredefinedType), (element46.PredefinedType.HasValue && element46.PredefinedType.Value != IfcPipeSegmentTypeEnum.NULL && element46.PredefinedType.Value != IfcPipeSegmentTypeEnum.NOTDEFINED) ? element46.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element46.ElementType.HasValue && !element46.ElementType.Value.IsNull) ? element46.Database.GetString(element46.ElementType.Value) : null);
				}
			case IfcClassId.IfcFlowStorageDeviceType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcElectricFlowStorageDeviceType:
				{
					IfcElectricFlowStorageDeviceType element58 = objDef as IfcElectricFlowStorageDeviceType;
					if (element58 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Electric flow storage device types keep their own category, with the usual
					// predefined and element-type texts.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcElectricFlowStorageDeviceType, new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricFlowStorageDevice_PredefinedType), (element58.PredefinedType.HasValue && element58.PredefinedType.Value != IfcElectricFlowStorageDeviceTypeEnum.NULL && element58.PredefinedType.Value != IfcElectricFlowStorageDeviceTypeEnum.NOTDEFINED) ? element58.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element58.ElementType.HasValue && !element58.ElementType.Value.IsNull) ? element58.Database.GetString(element58.ElementType.Value) : null);
				}
			case IfcClassId.IfcTankType:
				{
					IfcTankType element59 = objDef as IfcTankType;
					if (element59 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Tank types end the storage group; the terminal type base that follows
					// returns Null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTankType, new FullPropertyPathId(EntityPropertyPathEnum.IfcTank_PredefinedType), (element59.PredefinedType.HasValue && element59.PredefinedType.Value != IfcTankTypeEnum.NULL && element59.PredefinedType.Value != IfcTankTypeEnum.NOTDEFINED) ? element59.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element59.ElementType.HasValue && !element59.ElementType.Value.IsNull) ? element59.Database.GetString(element59.ElementType.Value) : null);
				}
			case IfcClassId.IfcFlowTerminalType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcAirTerminalType:
				{
					IfcAirTerminalType element3 = objDef as IfcAirTerminalType;
					if (element3 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Air terminal types are read directly here. The gas terminal type case
					// further down also produces the IfcAirTerminalType category, so two source
					// classes share this target.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAirTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminal_PredefinedType), (element3.PredefinedType.HasValue && element3.PredefinedType.Value != IfcAirTerminalTypeEnum.NULL && element3.PredefinedType.Value != IfcAirTerminalTypeEnum.NOTDEFINED) ? element3.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element3.ElementType.HasValue && !element3.ElementType.Value.IsNull) ? element3.Database.GetString(element3.ElementType.Value) : null);
				}
			case IfcClassId.IfcElectricApplianceType:
				{
					IfcElectricApplianceType element60 = objDef as IfcElectricApplianceType;
					if (element60 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Electric appliance types read their own enum. Electric heater types, next,
					// reach the same target with a fixed predefined text.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcElectricApplianceType, new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricAppliance_PredefinedType), (element60.PredefinedType.HasValue && element60.PredefinedType.Value != IfcElectricApplianceTypeEnum.NULL && element60.PredefinedType.Value != IfcElectricApplianceTypeEnum.NOTDEFINED) ? element60.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element60.ElementType.HasValue && !element60.ElementType.Value.IsNull) ? element60.Database.GetString(element60.ElementType.Value) : null);
				}
			case IfcClassId.IfcElectricHeaterType:
			{
				IfcElectricHeaterType element61 = objDef as IfcElectricHeaterType;
				if (element61 == null)
				{
						return MicroIfcTools.FullCategoryInfo.Null;
				}
				// No attribute of the heater is read. The result always names
				// IfcElectricApplianceType with the fixed text "FREESTANDINGELECTRICHEATER" under
				// IfcElectricAppliance_PredefinedType. The element-type text is null even when the
				// heater has an ElementType. The cast remains so that an id that disagrees with
				// the runtime type still gives Null.
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcElectricApplianceType, new FullPropertyPathId(EntityPropertyPathEnum.IfcElectricAppliance_PredefinedType), "FREESTANDINGELECTRICHEATER", new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), null);
			}
			case IfcClassId.IfcFireSuppressionTerminalType:
				{
					IfcFireSuppressionTerminalType element62 = objDef as IfcFireSuppressionTerminalType;
					if (element62 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Fire suppression terminal types follow the generic type pattern under their
					// own path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFireSuppressionTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcFireSuppressionTerminal_PredefinedType), (element62.PredefinedType.HasValue && element62.PredefinedType.Value != IfcFireSuppressionTerminalTypeEnum.NULL && element62.PredefinedType.Value != IfcFireSuppressionTerminalTypeEnum.NOTDEFINED) ? element62.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element62.ElementType.HasValue && !element62.ElementType.Value.IsNull) ? element62.Database.GetString(element62.ElementType.Value) : null);
				}
			case IfcClassId.IfcGasTerminalType:
			{
					IfcGasTerminalType element63 = objDef as IfcGasTerminalType;
					if (element63 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// An absent PredefinedType is folded into NULL, so it lands in the
					// NULL/NOTDEFINED branch instead of default. Every branch below returns an
					// IfcAirTerminalType result with predefined text "USERDEFINED", and only the
					// fifth text varies.
					switch (element63.PredefinedType.HasValue ? element63.PredefinedType.Value : IfcGasTerminalTypeEnum.NULL)
					{
					// Each named gas terminal member becomes a user-defined air terminal, and the
					// original class and member are recorded as the element-type text. For
					// example, GASBURNER gives "IfcGasTerminalType.GASBURNER". The gas terminal's
					// own ElementType is not read in these three branches.
					case IfcGasTerminalTypeEnum.GASAPPLIANCE:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAirTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminal_PredefinedType), "USERDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), "IfcGasTerminalType.GASAPPLIANCE");
					case IfcGasTerminalTypeEnum.GASBOOSTER:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAirTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminal_PredefinedType), "USERDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), "IfcGasTerminalType.GASBOOSTER");
					case IfcGasTerminalTypeEnum.GASBURNER:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAirTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminal_PredefinedType), "USERDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), "IfcGasTerminalType.GASBURNER");
					case IfcGasTerminalTypeEnum.USERDEFINED:
						// Only this branch appends the gas terminal's ElementType. With a stored
						// text "Hob", the fifth argument becomes
						// "IfcGasTerminalType.USERDEFINED.Hob". With no handle or an IsNull
						// handle, string.Empty is appended and the text stays
						// "IfcGasTerminalType.USERDEFINED", with no trailing dot.
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAirTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminal_PredefinedType), "USERDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), "IfcGasTerminalType.USERDEFINED" + ((element63.ElementType.HasValue && !element63.ElementType.Value.IsNull) ? ("." + element63.Database.GetString(element63.ElementType.Value)) : string.Empty));
					case IfcGasTerminalTypeEnum.NULL:
					case IfcGasTerminalTypeEnum.NOTDEFINED:
						// An absent value, NULL and NOTDEFINED all record
						// "IfcGasTerminalType.NOTDEFINED", so a missing predefined type and an
						// explicit NOTDEFINED look the same downstream.
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAirTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminal_PredefinedType), "USERDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), "IfcGasTerminalType.NOTDEFINED");
					// Catches any member with no branch of its own, such as one added to the enum
					// later or an out-of-range value cast from an integer. It repeats the
					// NOTDEFINED result.
					default:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcAirTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcAirTerminal_PredefinedType), "USERDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), "IfcGasTerminalType.NOTDEFINED");
					}
			}
			case IfcClassId.IfcLampType:
				{
					IfcLampType element64 = objDef as IfcLampType;
					if (element64 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Lamp types return to the generic type pattern after the gas terminal
					// remapping.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcLampType, new FullPropertyPathId(EntityPropertyPathEnum.IfcLamp_PredefinedType), (element64.PredefinedType.HasValue && element64.PredefinedType.Value != IfcLampTypeEnum.NULL && element64.PredefinedType.Value != IfcLampTypeEnum.NOTDEFINED) ? element64.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element64.ElementType.HasValue && !element64.ElementType.Value.IsNull) ? element64.Database.GetString(element64.ElementType.Value) : null);
				}
			case IfcClassId.IfcLightFixtureType:
				{
					IfcLightFixtureType element65 = objDef as IfcLightFixtureType;
					if (element65 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Light fixture types follow the generic pattern under
					// IfcLightFixture_PredefinedType.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcLightFixtureType, new FullPropertyPathId(EntityPropertyPathEnum.IfcLightFixture_PredefinedType), (element65.PredefinedType.HasValue && element65.PredefinedType.Value != IfcLightFixtureTypeEnum.NULL && element65.PredefinedType.Value != IfcLightFixtureTypeEnum.NOTDEFINED) ? element65.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element65.ElementType.HasValue && !element65.ElementType.Value.IsNull) ? element65.Database.GetString(element65.ElementType.Value) : null);
				}
			case IfcClassId.IfcOutletType:
				{
					IfcOutletType element66 = objDef as IfcOutletType;
					if (element66 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Outlet types follow the same pattern.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcOutletType, new FullPropertyPathId(EntityPropertyPathEnum.IfcOutlet_PredefinedType), (element66.PredefinedType.HasValue && element66.PredefinedType.Value != IfcOutletTypeEnum.NULL && element66.PredefinedType.Value != IfcOutletTypeEnum.NOTDEFINED) ? element66.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element66.ElementType.HasValue && !element66.ElementType.Value.IsNull) ? element66.Database.GetString(element66.ElementType.Value) : null);
				}
			case IfcClassId.IfcSanitaryTerminalType:
				{
					IfcSanitaryTerminalType element67 = objDef as IfcSanitaryTerminalType;
					if (element67 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Sanitary terminal types read PredefinedType and ElementType the generic way.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSanitaryTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcSanitaryTerminal_PredefinedType), (element67.PredefinedType.HasValue && element67.PredefinedType.Value != IfcSanitaryTerminalTypeEnum.NULL && element67.PredefinedType.Value != IfcSanitaryTerminalTypeEnum.NOTDEFINED) ? element67.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element67.ElementType.HasValue && !element67.ElementType.Value.IsNull) ? element67.Database.GetString(element67.ElementType.Value) : null);
				}
			case IfcClassId.IfcStackTerminalType:
				{
					IfcStackTerminalType element68 = objDef as IfcStackTerminalType;
					if (element68 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Stack terminal types keep their own category and path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcStackTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcStackTerminal_PredefinedType), (element68.PredefinedType.HasValue && element68.PredefinedType.Value != IfcStackTerminalTypeEnum.NULL && element68.PredefinedType.Value != IfcStackTerminalTypeEnum.NOTDEFINED) ? element68.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element68.ElementType.HasValue && !element68.ElementType.Value.IsNull) ? element68.Database.GetString(element68.ElementType.Value) : null);
				}
			case IfcClassId.IfcWasteTerminalType:
				{
					IfcWasteTerminalType element69 = objDef as IfcWasteTerminalType;
					if (element69 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Waste terminal types end the terminal group; the treatment device type base
					// that follows returns Null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcWasteTerminalType, new FullPropertyPathId(EntityPropertyPathEnum.IfcWasteTerminal_PredefinedType), (element69.PredefinedType.HasValue && element69.PredefinedType.Value != IfcWasteTerminalTypeEnum.NULL && element69.PredefinedType.Value != IfcWasteTerminalTypeEnum.NOTDEFINED) ? element69.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element69.ElementType.HasValue && !element69.ElementType.Value.IsNull) ? element69.Database.GetString(element69.ElementType.Value) : null);
				}
			case IfcClassId.IfcFlowTreatmentDeviceType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcDuctSilencerType:
				{
					IfcDuctSilencerType element70 = objDef as IfcDuctSilencerType;
					if (element70 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Duct silencer types follow the generic type pattern.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDuctSilencerType, new FullPropertyPathId(EntityPropertyPathEnum.IfcDuctSilencer_PredefinedType), (element70.PredefinedType.HasValue && element70.PredefinedType.Value != IfcDuctSilencerTypeEnum.NULL && element70.PredefinedType.Value != IfcDuctSilencerTypeEnum.NOTDEFINED) ? element70.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element70.ElementType.HasValue && !element70.ElementType.Value.IsNull) ? element70.Database.GetString(element70.ElementType.Value) : null);
				}
			case IfcClassId.IfcFilterType:
				{
					IfcFilterType element71 = objDef as IfcFilterType;
					if (element71 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Filter types end the treatment group; the element component type base that
					// follows returns Null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFilterType, new FullPropertyPathId(EntityPropertyPathEnum.IfcFilter_PredefinedType), (element71.PredefinedType.HasValue && element71.PredefinedType.Value != IfcFilterTypeEnum.NULL && element71.PredefinedType.Value != IfcFilterTypeEnum.NOTDEFINED) ? element71.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element71.ElementType.HasValue && !element71.ElementType.Value.IsNull) ? element71.Database.GetString(element71.ElementType.Value) : null);
				}
			case IfcClassId.IfcElementComponentType:
				return MicroIfcTools.FullCategoryInfo.Null;
			// Discrete accessory types carry only their category. Vibration isolator types, next,
			// read a predefined type.
			case IfcClassId.IfcDiscreteAccessoryType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDiscreteAccessoryType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcVibrationIsolatorType:
				{
					IfcVibrationIsolatorType element73 = objDef as IfcVibrationIsolatorType;
					if (element73 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Vibration isolator types use the generic type pattern under
					// IfcVibrationIsolator_PredefinedType.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcVibrationIsolatorType, new FullPropertyPathId(EntityPropertyPathEnum.IfcVibrationIsolator_PredefinedType), (element73.PredefinedType.HasValue && element73.PredefinedType.Value != IfcVibrationIsolatorTypeEnum.NULL && element73.PredefinedType.Value != IfcVibrationIsolatorTypeEnum.NOTDEFINED) ? element73.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element73.ElementType.HasValue && !element73.ElementType.Value.IsNull) ? element73.Database.GetString(element73.ElementType.Value) : null);
				}
			// Fastener, mechanical fastener, furnishing, furniture and system furniture types each
			// map to the same-named category with empty paths and texts.
			case IfcClassId.IfcFastenerType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFastenerType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcMechanicalFastenerType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcMechanicalFastenerType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFurnishingElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFurnishingElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFurnitureType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFurnitureType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcSystemFurnitureElementType:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSystemFurnitureElementType, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The spatial structure type base returns Null; only the space type subclass is
			// categorised.
			case IfcClassId.IfcSpatialStructureElementType:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpaceType:
				{
					IfcSpaceType element72 = objDef as IfcSpaceType;
					if (element72 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Space types read PredefinedType under IfcSpace_PredefinedType. The IfcSpace
					// instance case sends InteriorOrExteriorSpace under that same path, so the two
					// fill one path from different attributes.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSpaceType, new FullPropertyPathId(EntityPropertyPathEnum.IfcSpace_PredefinedType), (element72.PredefinedType.HasValue && element72.PredefinedType.Value != IfcSpaceTypeEnum.NULL && element72.PredefinedType.Value != IfcSpaceTypeEnum.NOTDEFINED) ? element72.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element72.ElementType.HasValue && !element72.ElementType.Value.IsNull) ? element72.Database.GetString(element72.ElementType.Value) : null);
				}
			case IfcClassId.IfcTransportElementType:
				{
					IfcTransportElementType element74 = objDef as IfcTransportElementType;
					if (element74 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Transport element types read PredefinedType. The IfcTransportElement
					// instance case sends OperationType, using the same enum, under the same path.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTransportElementType, new FullPropertyPathId(EntityPropertyPathEnum.IfcTransportElement_PredefinedType), (element74.PredefinedType.HasValue && element74.PredefinedType.Value != IfcTransportElementTypeEnum.NULL && element74.PredefinedType.Value != IfcTransportElementTypeEnum.NOTDEFINED) ? element74.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), (element74.ElementType.HasValue && !element74.ElementType.Value.IsNull) ? element74.Database.GetString(element74.ElementType.Value) : null);
				}
			case IfcClassId.IfcWindowStyle:
			{
				IfcWindowStyle element75 = objDef as IfcWindowStyle;
				if (element75 == null)
				{
					return MicroIfcTools.FullCategoryInfo.Null;
				}
				// A window style becomes an IfcWindowType with the PredefinedType_WindowType path
				// and the literal text "NOTDEFINED". No attribute of the style is read, and the
				// element-type text is always null. Unlike the generic cases, the NOTDEFINED word
				// is passed as text rather than dropped to null.
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcWindowType, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_WindowType), "NOTDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), null);
			}
			case IfcClassId.IfcDoorStyle:
			{
				IfcDoorStyle element14 = objDef as IfcDoorStyle;
				if (element14 == null)
				{
					return MicroIfcTools.FullCategoryInfo.Null;
				}
				// A door style mirrors the window style: IfcDoorType, the PredefinedType_DoorType
				// path, a literal "NOTDEFINED" and a null element-type text.
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDoorType, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_DoorType), "NOTDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcElementType_ElementType), null);
			}
			// Distribution element instances and their control, flow, chamber, energy conversion
			// and flow controller subclasses each keep their own category, with no attributes
			// read.
			case IfcClassId.IfcDistributionElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcDistributionControlElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionControlElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcDistributionFlowElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionFlowElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcDistributionChamberElement:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionChamberElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcEnergyConversionDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcEnergyConversionDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFlowController:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowController, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcElectricDistributionPoint:
				{
					// The cast guard comes before DistributionPointFunction is read. The function
					// alone decides which of two target categories is produced.
					IfcElectricDistributionPoint element0 = objDef as IfcElectricDistributionPoint;
					if (element0 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// An absent function is folded into NULL, so it takes the NOTDEFINED branch
					// rather than default. Every branch sets IfcObject_ObjectType as the fourth
					// path but, apart from USERDEFINED, passes a null text for it.
					switch (element0.DistributionPointFunction.HasValue ? element0.DistributionPointFunction.Value : IfcElectricDistributionPointFunctionEnum.NULL)
					{
					// Panel-like functions, the alarm, control, gas detector, indicator and mimic
					// panels, become IfcUnitaryControlElement under its predefined path. Consumer
					// units, distribution boards, motor control centres, switchboards and the
					// remaining values become IfcDistributionBoard.
					case IfcElectricDistributionPointFunctionEnum.ALARMPANEL:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcUnitaryControlElement, new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType), "ALARMPANEL", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					case IfcElectricDistributionPointFunctionEnum.CONSUMERUNIT:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionBoard, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType), "CONSUMERUNIT", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					case IfcElectricDistributionPointFunctionEnum.CONTROLPANEL:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcUnitaryControlElement, new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType), "CONTROLPANEL", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					case IfcElectricDistributionPointFunctionEnum.DISTRIBUTIONBOARD:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionBoard, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType), "DISTRIBUTIONBOARD", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					// The emitted text differs from the member name here: GASDETECTORPANEL is
					// written as "GASDETECTIONPANEL". Unlike the other branches, this text is not
					// a copy of the member name.
					case IfcElectricDistributionPointFunctionEnum.GASDETECTORPANEL:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcUnitaryControlElement, new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType), "GASDETECTIONPANEL", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					case IfcElectricDistributionPointFunctionEnum.INDICATORPANEL:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcUnitaryControlElement, new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType), "INDICATORPANEL", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					case IfcElectricDistributionPointFunctionEnum.MIMICPANEL:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcUnitaryControlElement, new FullPropertyPathId(EntityPropertyPathEnum.IfcUnitaryControlElement_PredefinedType), "MIMICPANEL", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					case IfcElectricDistributionPointFunctionEnum.MOTORCONTROLCENTRE:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionBoard, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType), "MOTORCONTROLCENTRE", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					case IfcElectricDistributionPointFunctionEnum.SWITCHBOARD:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionBoard, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType), "SWITCHBOARD", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					case IfcElectricDistributionPointFunctionEnum.USERDEFINED:
						// The user-defined function text is appended after a dot when its handle
						// is present and not IsNull. A stored "Panel A" gives
						// "IfcElectricDistributionPoint.USERDEFINED.Panel A". Otherwise the text
						// stays "IfcElectricDistributionPoint.USERDEFINED". The predefined text is
						// "USERDEFINED" on the distribution board target.
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionBoard, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType), "USERDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), "IfcElectricDistributionPoint.USERDEFINED" + ((element0.UserDefinedFunction.HasValue && !element0.UserDefinedFunction.Value.IsNull) ? ("." + element0.Database.GetString(element0.UserDefinedFunction.Value)) : string.Empty));
					// NULL, NOTDEFINED and an absent function all give a distribution board with
					// the literal text "NOTDEFINED". Unlike the generic cases, this text is not
					// dropped to null.
					case IfcElectricDistributionPointFunctionEnum.NULL:
					case IfcElectricDistributionPointFunctionEnum.NOTDEFINED:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionBoard, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType), "NOTDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					default:
						return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionBoard, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionBoard_PredefinedType), "NOTDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
					}
				}
			case IfcClassId.IfcProxy:
				{
					IfcProxy element1 = objDef as IfcProxy;
					if (element1 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Proxies become building element proxies with the fixed predefined text
					// "USERDEFINED" and the fixed object-type text "IfcProxy.". The proxy's own
					// ObjectType is never read, so every proxy produces the same fields.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcBuildingElementProxy, new FullPropertyPathId(EntityPropertyPathEnum.IfcBuildingElementProxy_PredefinedType), "USERDEFINED", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), "IfcProxy.");
				}
			// Flow fitting, moving device, segment, storage, terminal and treatment instances map
			// one-for-one by name, with no attributes read.
			case IfcClassId.IfcFlowFitting:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowFitting, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFlowMovingDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowMovingDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFlowSegment:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowSegment, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFlowStorageDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowStorageDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFlowTerminal:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowTerminal, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcFlowTreatmentDevice:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFlowTreatmentDevice, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcElectricalCircuit:
				// Uses an `is` test instead of a cast because no member of the circuit is needed.
				// A match becomes IfcDistributionCircuit with the fixed text "ELECTRICAL" under
				// the IfcDistributionSystem_PredefinedType path, and a null object-type text.
				if (objDef is IfcElectricalCircuit)
				{
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionCircuit, new FullPropertyPathId(EntityPropertyPathEnum.IfcDistributionSystem_PredefinedType), "ELECTRICAL", new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), null);
				}
				else
				{
					return MicroIfcTools.FullCategoryInfo.Null;
				}
			case IfcClassId.IfcElectricalElement:
				// Electrical elements are folded into the generic IfcDistributionElement category
				// with empty fields, the same result that IfcDistributionElement itself produces.
				if (objDef is IfcElectricalElement)
				{
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
				}
				else
				{
					return MicroIfcTools.FullCategoryInfo.Null;
				}
			case IfcClassId.IfcElementAssembly:
				{
					IfcElementAssembly element4 = objDef as IfcElementAssembly;
					if (element4 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Element assemblies follow the generic instance pattern: PredefinedType
					// filtered for NULL and NOTDEFINED, and ObjectType resolved through
					// Database.GetString.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcElementAssembly, new FullPropertyPathId(EntityPropertyPathEnum.IfcElementAssembly_PredefinedType), (element4.PredefinedType.HasValue && element4.PredefinedType.Value != IfcElementAssemblyTypeEnum.NULL && element4.PredefinedType.Value != IfcElementAssemblyTypeEnum.NOTDEFINED) ? element4.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (element4.ObjectType.HasValue && !element4.ObjectType.Value.IsNull) ? element4.Database.GetString(element4.ObjectType.Value) : null);
				}
			// The element component base returns Null, although its fastener and accessory
			// subclasses have cases of their own above.
			case IfcClassId.IfcElementComponent:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEquipmentElement:
				// Equipment elements, like electrical elements, become the generic
				// IfcDistributionElement category, so the source class is not kept in the result.
				if (objDef is IfcEquipmentElement)
				{
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcDistributionElement, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
				}
				else
				{
					return MicroIfcTools.FullCategoryInfo.Null;
				}
			// Feature elements, additions, projections, subtractions and edge features all return
			// Null. IfcOpeningElement is the one feature-like class with its own case, near the
			// top of the switch.
			case IfcClassId.IfcFeatureElement:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFeatureElementAddition:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcProjectionElement:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcFeatureElementSubtraction:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcEdgeFeature:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcChamferEdgeFeature:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcRoundedEdgeFeature:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcTransportElement:
				{
					IfcTransportElement element2 = objDef as IfcTransportElement;
					if (element2 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Transport elements send OperationType under
					// IfcTransportElement_PredefinedType. The attribute name and the path name
					// differ, as they do for ramps, roofs and stairs.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTransportElement, new FullPropertyPathId(EntityPropertyPathEnum.IfcTransportElement_PredefinedType), (element2.OperationType.HasValue && element2.OperationType.Value != IfcTransportElementTypeEnum.NULL && element2.OperationType.Value != IfcTransportElementTypeEnum.NOTDEFINED) ? element2.OperationType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (element2.ObjectType.HasValue && !element2.ObjectType.Value.IsNull) ? element2.Database.GetString(element2.ObjectType.Value) : null);
				}
			case IfcClassId.IfcCovering:
				{
					IfcCovering element5 = objDef as IfcCovering;
					if (element5 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Covering instances send PredefinedType under the same path as
					// IfcCoveringType, with ObjectType as the second text.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcCovering, new FullPropertyPathId(EntityPropertyPathEnum.IfcCovering_PredefinedType), (element5.PredefinedType.HasValue && element5.PredefinedType.Value != IfcCoveringTypeEnum.NULL && element5.PredefinedType.Value != IfcCoveringTypeEnum.NOTDEFINED) ? element5.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (element5.ObjectType.HasValue && !element5.ObjectType.Value.IsNull) ? element5.Database.GetString(element5.ObjectType.Value) : null);
				}
			case IfcClassId.IfcFooting:
				{
					IfcFooting element6 = objDef as IfcFooting;
					if (element6 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Footings follow the generic instance pattern under
					// IfcFooting_PredefinedType.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcFooting, new FullPropertyPathId(EntityPropertyPathEnum.IfcFooting_PredefinedType), (element6.PredefinedType.HasValue && element6.PredefinedType.Value != IfcFootingTypeEnum.NULL && element6.PredefinedType.Value != IfcFootingTypeEnum.NOTDEFINED) ? element6.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (element6.ObjectType.HasValue && !element6.ObjectType.Value.IsNull) ? element6.Database.GetString(element6.ObjectType.Value) : null);
				}
			case IfcClassId.IfcPile:
				{
					IfcPile element7 = objDef as IfcPile;
					if (element7 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Piles follow the same pattern; an ObjectType handle that IsNull yields a
					// null fifth argument.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcPile, new FullPropertyPathId(EntityPropertyPathEnum.IfcPile_PredefinedType), (element7.PredefinedType.HasValue && element7.PredefinedType.Value != IfcPileTypeEnum.NULL && element7.PredefinedType.Value != IfcPileTypeEnum.NOTDEFINED) ? element7.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (element7.ObjectType.HasValue && !element7.ObjectType.Value.IsNull) ? element7.Database.GetString(element7.ObjectType.Value) : null);
				}
			case IfcClassId.IfcReinforcingBar:
				{
					// The cast guard here protects the BarRole and ObjectType reads that follow.
					IfcReinforcingBar element8 = objDef as IfcReinforcingBar;
					if (element8 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// The reinforcing bar's BarRole supplies the predefined-type text, through the
					// IfcReinforcingBar_PredefinedType path (IFC4 replaced BarRole by PredefinedType).
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcReinforcingBar, new FullPropertyPathId(EntityPropertyPathEnum.IfcReinforcingBar_PredefinedType), (element8.BarRole.HasValue && element8.BarRole.Value != IfcReinforcingBarRoleEnum.NULL && element8.BarRole.Value != IfcReinforcingBarRoleEnum.NOTDEFINED) ? element8.BarRole.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (element8.ObjectType.HasValue && !element8.ObjectType.Value.IsNull) ? element8.Database.GetString(element8.ObjectType.Value) : null);
				}
			// Reinforcing meshes carry only their category, unlike bars and tendons, which read an
			// enum.
			case IfcClassId.IfcReinforcingMesh:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcReinforcingMesh, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcTendon:
				{
					IfcTendon element9 = objDef as IfcTendon;
					if (element9 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Tendons read PredefinedType under IfcTendon_PredefinedType; tendon anchors,
					// next, carry only their category.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTendon, new FullPropertyPathId(EntityPropertyPathEnum.IfcTendon_PredefinedType), (element9.PredefinedType.HasValue && element9.PredefinedType.Value != IfcTendonTypeEnum.NULL && element9.PredefinedType.Value != IfcTendonTypeEnum.NOTDEFINED) ? element9.PredefinedType.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (element9.ObjectType.HasValue && !element9.ObjectType.Value.IsNull) ? element9.Database.GetString(element9.ObjectType.Value) : null);
				}
			case IfcClassId.IfcTendonAnchor:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcTendonAnchor, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// The spatial structure base returns Null, while building, storey, site and space are
			// each mapped by their own ids.
			case IfcClassId.IfcSpatialStructureElement:
				return MicroIfcTools.FullCategoryInfo.Null;
			case IfcClassId.IfcSpace:
				{
					IfcSpace element2 = objDef as IfcSpace;
					if (element2 == null)
					{
						return MicroIfcTools.FullCategoryInfo.Null;
					}
					// Spaces send InteriorOrExteriorSpace under IfcSpace_PredefinedType, so the
					// predefined text is that enum's member name. Its NULL and NOTDEFINED members
					// are dropped to null.
					return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSpace, new FullPropertyPathId(EntityPropertyPathEnum.IfcSpace_PredefinedType), (element2.InteriorOrExteriorSpace.HasValue && element2.InteriorOrExteriorSpace.Value != IfcInternalOrExternalEnum.NULL && element2.InteriorOrExteriorSpace.Value != IfcInternalOrExternalEnum.NOTDEFINED) ? element2.InteriorOrExteriorSpace.Value.ToString() : null, new FullPropertyPathId(EntityPropertyPathEnum.IfcObject_ObjectType), (element2.ObjectType.HasValue && !element2.ObjectType.Value.IsNull) ? element2.Database.GetString(element2.ObjectType.Value) : null);
				}
			// Systems, zones and plain groups each map to their own category, while the structural
			// load and result groups near the top return Null.
			case IfcClassId.IfcSystem:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcSystem, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcZone:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcZone, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			case IfcClassId.IfcGroup:
				return new MicroIfcTools.FullCategoryInfo(IfcObjectDefinitionEnum.IfcGroup, FullPropertyPathId.Null, null, FullPropertyPathId.Null, null);
			// Any class id without a case of its own lands here and yields Null, so newly added
			// source classes stay unmapped until they are given a case.
			default:
				return MicroIfcTools.FullCategoryInfo.Null;
			}
		}
	}
}
