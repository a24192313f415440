/*
 * Builds IFC entities for pavement, plate, rail, railing, ramp, ramp flight, roof, shading device,
 * slab and stair objects from the string properties stored for a guid in the export context. Each
 * method reads the object's predefined-type string, maps it through a switch to the target enum,
 * wraps the result in an Entry, and passes it together with owner history, placement,
 * representation, name, description and tag from ctx to the entity constructor. The shared state
 * is ctx itself: its property tables, its Database and its id source. Values with no matching enum
 * member are folded into USERDEFINED. For those, the exporters that read IFCObject_ObjectType
 * synthesize an object type from a fixed prefix plus the raw value, unless an object type is
 * already stored.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace NotIfc.Ifc4
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// Produces an IfcBuildingElementProxy rather than a pavement-specific entity. Every
		/// recognised pavement value other than NOTDEFINED becomes USERDEFINED, so the actual
		/// pavement kind survives only through the synthesized object type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Pavement(
			QGuid guid,
			ExportContext ctx)
		{
			// TryGetValue must succeed and the stored value must also report HasValue; if either
			// fails, property stays null, and the switch below sends null to its default arm.
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCPavement_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			// String matching is exact and case sensitive. "FLEXIBLE" gives USERDEFINED, while
			// "flexible", a null property or an unlisted value all give the NULL member.
			var predefinedTypeValue = property switch
			{
				"FLEXIBLE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"RIGID" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
				_ => IfcBuildingElementProxyTypeEnum.NULL,
			};
			// The stored object type is read before the USERDEFINED check, so an explicit stored
			// value takes precedence over the synthesized one.
			var objectTypeValue =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCObject_ObjectType), out var objectTypeTemp) &&
				objectTypeTemp.HasValue
					? objectTypeTemp.Value
					: null;
			{
				// property cannot be null when isCustom holds, because null only reaches the
				// default arm, which never yields USERDEFINED. The literal "USERDEFINED" is
				// excluded so that a plain user-defined type gets no synthesized name.
				var isCustom = predefinedTypeValue == IfcBuildingElementProxyTypeEnum.USERDEFINED;
				if (isCustom && property != "USERDEFINED" && objectTypeValue == null)
				{
					// Example: property "RIGID" with no stored object type gives
					// "Ifc4x3.IfcPavement.RIGID"; with a stored object type "Asphalt", that value
					// is kept unchanged.
					objectTypeValue = "Ifc4x3.IfcPavement." + property;
				}
			}
			// A present object type is passed to ObteviaString.Spawn with ctx.Database and
			// referenced by the resulting IfcId. Absence is encoded as a Null entry carrying
			// IfcId.Null rather than as a missing argument.
			var objectType = objectTypeValue != null
				? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectTypeValue).IfcId)
				: new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			// The NULL enum member doubles as the unset marker: it yields a Null entry and every
			// other member a Value entry, so NOTDEFINED and unknown inputs export as an unset
			// predefined type.
			var predefinedType = new Entry<IfcBuildingElementProxyTypeEnum>(
				predefinedTypeValue == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			// Name and Tag go through the compact string conversion while Description uses the
			// plain one. The same split repeats in every exporter here, so changing one field's
			// conversion means changing it in each method to keep them consistent.
			return new IfcBuildingElementProxy(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				objectType,
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
		
		/// <summary>
		/// Plates export as IfcPlate. CURTAIN_PANEL and SHEET map to their own members, while the
		/// seven *_PLATE kinds listed after USERDEFINED are folded into USERDEFINED.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Plate(
			QGuid guid,
			ExportContext ctx)
		{
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCPlate_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			var predefinedTypeValue = property switch
			{
				"NOTDEFINED" => IfcPlateTypeEnum.NULL,
				"CURTAIN_PANEL" => IfcPlateTypeEnum.CURTAIN_PANEL,
				"SHEET" => IfcPlateTypeEnum.SHEET,
				"USERDEFINED" => IfcPlateTypeEnum.USERDEFINED,
				"BASE_PLATE" => IfcPlateTypeEnum.USERDEFINED,
				"COVER_PLATE" => IfcPlateTypeEnum.USERDEFINED,
				"FLANGE_PLATE" => IfcPlateTypeEnum.USERDEFINED,
				"GUSSET_PLATE" => IfcPlateTypeEnum.USERDEFINED,
				"SPLICE_PLATE" => IfcPlateTypeEnum.USERDEFINED,
				"STIFFENER_PLATE" => IfcPlateTypeEnum.USERDEFINED,
				"WEB_PLATE" => IfcPlateTypeEnum.USERDEFINED,
				_ => IfcPlateTypeEnum.NULL,
			};
			var objectTypeValue =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCObject_ObjectType), out var objectTypeTemp) &&
				objectTypeTemp.HasValue
					? objectTypeTemp.Value
					: null;
			{
				var isCustom = predefinedTypeValue == IfcPlateTypeEnum.USERDEFINED;
				if (isCustom && property != "USERDEFINED" && objectTypeValue == null)
				{
					// Example: "GUSSET_PLATE" with no stored object type exports as predefined
					// type USERDEFINED plus object type "Ifc4x3.IfcPlate.GUSSET_PLATE"; "SHEET" is
					// not custom, so it keeps whatever object type was stored, possibly null.
					objectTypeValue = "Ifc4x3.IfcPlate." + property;
				}
			}
			var objectType = objectTypeValue != null
				? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectTypeValue).IfcId)
				: new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			var predefinedType = new Entry<IfcPlateTypeEnum>(
				predefinedTypeValue == IfcPlateTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			return new IfcPlate(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				objectType,
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
		
		/// <summary>
		/// Rails also become IfcBuildingElementProxy, with all six rail kinds plus USERDEFINED
		/// mapped to USERDEFINED and NOTDEFINED or unknown values left unset.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Rail(
			QGuid guid,
			ExportContext ctx)
		{
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCRail_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			// The rail value GUARDRAIL here is independent of IfcRailingTypeEnum.GUARDRAIL in the
			// railing exporter: for a rail it becomes a proxy with object type
			// "Ifc4x3.IfcRail.GUARDRAIL" when none is stored.
			var predefinedTypeValue = property switch
			{
				"BLADE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"CHECKRAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"GUARDRAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"RACKRAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"RAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"STOCKRAIL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.NULL,
				_ => IfcBuildingElementProxyTypeEnum.NULL,
			};
			var objectTypeValue =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCObject_ObjectType), out var objectTypeTemp) &&
				objectTypeTemp.HasValue
					? objectTypeTemp.Value
					: null;
			{
				var isCustom = predefinedTypeValue == IfcBuildingElementProxyTypeEnum.USERDEFINED;
				if (isCustom && property != "USERDEFINED" && objectTypeValue == null)
				{
					objectTypeValue = "Ifc4x3.IfcRail." + property;
				}
			}
			var objectType = objectTypeValue != null
				? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectTypeValue).IfcId)
				: new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			var predefinedType = new Entry<IfcBuildingElementProxyTypeEnum>(
				predefinedTypeValue == IfcBuildingElementProxyTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			return new IfcBuildingElementProxy(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				objectType,
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
		
		/// <summary>
		/// Railings keep their native enum members for HANDRAIL, GUARDRAIL and BALUSTRADE. FENCE is
		/// redirected to USERDEFINED, which makes it the only input that can trigger a synthesized
		/// name.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Railing(
			QGuid guid,
			ExportContext ctx)
		{
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCRailing_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			var predefinedTypeValue = property switch
			{
				"HANDRAIL" => IfcRailingTypeEnum.HANDRAIL,
				"GUARDRAIL" => IfcRailingTypeEnum.GUARDRAIL,
				"BALUSTRADE" => IfcRailingTypeEnum.BALUSTRADE,
				"USERDEFINED" => IfcRailingTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcRailingTypeEnum.NULL,
				"FENCE" => IfcRailingTypeEnum.USERDEFINED,
				_ => IfcRailingTypeEnum.NULL,
			};
			var objectTypeValue =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCObject_ObjectType), out var objectTypeTemp) &&
				objectTypeTemp.HasValue
					? objectTypeTemp.Value
					: null;
			{
				var isCustom = predefinedTypeValue == IfcRailingTypeEnum.USERDEFINED;
				if (isCustom && property != "USERDEFINED" && objectTypeValue == null)
				{
					// Example: "FENCE" with no stored object type yields
					// "Ifc4x3.IfcRailing.FENCE", while "HANDRAIL" leaves objectTypeValue as
					// whatever was stored, possibly null.
					objectTypeValue = "Ifc4x3.IfcRailing." + property;
				}
			}
			var objectType = objectTypeValue != null
				? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectTypeValue).IfcId)
				: new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			var predefinedType = new Entry<IfcRailingTypeEnum>(
				predefinedTypeValue == IfcRailingTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			return new IfcRailing(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				objectType,
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
		
		/// <summary>
		/// Ramps map every listed value to its own member, so no object type is synthesized. The
		/// ObjectType argument is read straight from the EntityPropertyPathEnum.ObjectType path,
		/// not the IFCObject_ObjectType path used by the exporters that synthesize names.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Ramp(
			QGuid guid,
			ExportContext ctx)
		{
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCRamp_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			// USERDEFINED still yields a Value entry here. Any accompanying object type text comes
			// only from the stored ObjectType property.
			var predefinedTypeValue = property switch
			{
				"STRAIGHT_RUN_RAMP" => IfcRampTypeEnum.STRAIGHT_RUN_RAMP,
				"TWO_STRAIGHT_RUN_RAMP" => IfcRampTypeEnum.TWO_STRAIGHT_RUN_RAMP,
				"QUARTER_TURN_RAMP" => IfcRampTypeEnum.QUARTER_TURN_RAMP,
				"TWO_QUARTER_TURN_RAMP" => IfcRampTypeEnum.TWO_QUARTER_TURN_RAMP,
				"HALF_TURN_RAMP" => IfcRampTypeEnum.HALF_TURN_RAMP,
				"SPIRAL_RAMP" => IfcRampTypeEnum.SPIRAL_RAMP,
				"USERDEFINED" => IfcRampTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcRampTypeEnum.NULL,
				_ => IfcRampTypeEnum.NULL,
			};
			var predefinedType = new Entry<IfcRampTypeEnum>(
				predefinedTypeValue == IfcRampTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			// Unlike the exporters that build an Entry for objectType, this argument is whatever
			// StringPropertyToObteviaString returns for the ObjectType path.
			return new IfcRamp(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
		
		/// <summary>
		/// Ramp flights follow the same direct pattern as ramps. STRAIGHT, SPIRAL and USERDEFINED
		/// keep their members; NOTDEFINED and unknown values collapse to NULL.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1RampFlight(
			QGuid guid,
			ExportContext ctx)
		{
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCRampFlight_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			var predefinedTypeValue = property switch
			{
				"NOTDEFINED" => IfcRampFlightTypeEnum.NULL,
				"STRAIGHT" => IfcRampFlightTypeEnum.STRAIGHT,
				"SPIRAL" => IfcRampFlightTypeEnum.SPIRAL,
				"USERDEFINED" => IfcRampFlightTypeEnum.USERDEFINED,
				_ => IfcRampFlightTypeEnum.NULL,
			};
			var predefinedType = new Entry<IfcRampFlightTypeEnum>(
				predefinedTypeValue == IfcRampFlightTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			return new IfcRampFlight(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
		
		/// <summary>
		/// Roofs map thirteen named shapes plus USERDEFINED one to one. NOTDEFINED and any other
		/// string become an unset predefined type, and the object type is passed through unchanged.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Roof(
			QGuid guid,
			ExportContext ctx)
		{
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCRoof_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			var predefinedTypeValue = property switch
			{
				"FLAT_ROOF" => IfcRoofTypeEnum.FLAT_ROOF,
				"SHED_ROOF" => IfcRoofTypeEnum.SHED_ROOF,
				"GABLE_ROOF" => IfcRoofTypeEnum.GABLE_ROOF,
				"HIP_ROOF" => IfcRoofTypeEnum.HIP_ROOF,
				"HIPPED_GABLE_ROOF" => IfcRoofTypeEnum.HIPPED_GABLE_ROOF,
				"GAMBREL_ROOF" => IfcRoofTypeEnum.GAMBREL_ROOF,
				"MANSARD_ROOF" => IfcRoofTypeEnum.MANSARD_ROOF,
				"BARREL_ROOF" => IfcRoofTypeEnum.BARREL_ROOF,
				"RAINBOW_ROOF" => IfcRoofTypeEnum.RAINBOW_ROOF,
				"BUTTERFLY_ROOF" => IfcRoofTypeEnum.BUTTERFLY_ROOF,
				"PAVILION_ROOF" => IfcRoofTypeEnum.PAVILION_ROOF,
				"DOME_ROOF" => IfcRoofTypeEnum.DOME_ROOF,
				"FREEFORM" => IfcRoofTypeEnum.FREEFORM,
				"NOTDEFINED" => IfcRoofTypeEnum.NULL,
				"USERDEFINED" => IfcRoofTypeEnum.USERDEFINED,
				_ => IfcRoofTypeEnum.NULL,
			};
			var predefinedType = new Entry<IfcRoofTypeEnum>(
				predefinedTypeValue == IfcRoofTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			return new IfcRoof(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
		
		/// <summary>
		/// Shading devices take JALOUSIE, SHUTTER, AWNING or USERDEFINED as-is. The object type is
		/// passed through from the ObjectType path with no synthesis.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ShadingDevice(
			QGuid guid,
			ExportContext ctx)
		{
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCShadingDevice_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			var predefinedTypeValue = property switch
			{
				"JALOUSIE" => IfcShadingDeviceTypeEnum.JALOUSIE,
				"SHUTTER" => IfcShadingDeviceTypeEnum.SHUTTER,
				"AWNING" => IfcShadingDeviceTypeEnum.AWNING,
				"USERDEFINED" => IfcShadingDeviceTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcShadingDeviceTypeEnum.NULL,
				_ => IfcShadingDeviceTypeEnum.NULL,
			};
			var predefinedType = new Entry<IfcShadingDeviceTypeEnum>(
				predefinedTypeValue == IfcShadingDeviceTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			return new IfcShadingDevice(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ObjectType)),
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
		
		/// <summary>
		/// Slabs keep FLOOR, ROOF, LANDING and BASESLAB as their own members and fold the five
		/// kinds listed after NOTDEFINED into USERDEFINED, which triggers name synthesis for them.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Slab(
			QGuid guid,
			ExportContext ctx)
		{
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCSlab_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			var predefinedTypeValue = property switch
			{
				"FLOOR" => IfcSlabTypeEnum.FLOOR,
				"ROOF" => IfcSlabTypeEnum.ROOF,
				"LANDING" => IfcSlabTypeEnum.LANDING,
				"BASESLAB" => IfcSlabTypeEnum.BASESLAB,
				"USERDEFINED" => IfcSlabTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcSlabTypeEnum.NULL,
				"APPROACH_SLAB" => IfcSlabTypeEnum.USERDEFINED,
				"PAVING" => IfcSlabTypeEnum.USERDEFINED,
				"SIDEWALK" => IfcSlabTypeEnum.USERDEFINED,
				"TRACKSLAB" => IfcSlabTypeEnum.USERDEFINED,
				"WEARING" => IfcSlabTypeEnum.USERDEFINED,
				_ => IfcSlabTypeEnum.NULL,
			};
			var objectTypeValue =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCObject_ObjectType), out var objectTypeTemp) &&
				objectTypeTemp.HasValue
					? objectTypeTemp.Value
					: null;
			{
				var isCustom = predefinedTypeValue == IfcSlabTypeEnum.USERDEFINED;
				if (isCustom && property != "USERDEFINED" && objectTypeValue == null)
				{
					// Example: "TRACKSLAB" with no stored object type gives
					// "Ifc4x3.IfcSlab.TRACKSLAB". By contrast, "ROOF" maps to IfcSlabTypeEnum.ROOF
					// and produces a slab, not a roof entity.
					objectTypeValue = "Ifc4x3.IfcSlab." + property;
				}
			}
			var objectType = objectTypeValue != null
				? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectTypeValue).IfcId)
				: new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			var predefinedType = new Entry<IfcSlabTypeEnum>(
				predefinedTypeValue == IfcSlabTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			return new IfcSlab(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				objectType,
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
		
		/// <summary>
		/// Stairs map fourteen shapes plus USERDEFINED directly. LADDER is the only value
		/// redirected to USERDEFINED and given a synthesized object type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1Stair(
			QGuid guid,
			ExportContext ctx)
		{
			var property =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCStair_PredefinedType), out var predefinedTypeTemp) &&
				predefinedTypeTemp.HasValue
					? predefinedTypeTemp.Value
					: null;
			var predefinedTypeValue = property switch
			{
				"STRAIGHT_RUN_STAIR" => IfcStairTypeEnum.STRAIGHT_RUN_STAIR,
				"TWO_STRAIGHT_RUN_STAIR" => IfcStairTypeEnum.TWO_STRAIGHT_RUN_STAIR,
				"QUARTER_WINDING_STAIR" => IfcStairTypeEnum.QUARTER_WINDING_STAIR,
				"QUARTER_TURN_STAIR" => IfcStairTypeEnum.QUARTER_TURN_STAIR,
				"HALF_WINDING_STAIR" => IfcStairTypeEnum.HALF_WINDING_STAIR,
				"HALF_TURN_STAIR" => IfcStairTypeEnum.HALF_TURN_STAIR,
				"TWO_QUARTER_WINDING_STAIR" => IfcStairTypeEnum.TWO_QUARTER_WINDING_STAIR,
				"TWO_QUARTER_TURN_STAIR" => IfcStairTypeEnum.TWO_QUARTER_TURN_STAIR,
				"THREE_QUARTER_WINDING_STAIR" => IfcStairTypeEnum.THREE_QUARTER_WINDING_STAIR,
				"THREE_QUARTER_TURN_STAIR" => IfcStairTypeEnum.THREE_QUARTER_TURN_STAIR,
				"SPIRAL_STAIR" => IfcStairTypeEnum.SPIRAL_STAIR,
				"DOUBLE_RETURN_STAIR" => IfcStairTypeEnum.DOUBLE_RETURN_STAIR,
				"CURVED_RUN_STAIR" => IfcStairTypeEnum.CURVED_RUN_STAIR,
				"TWO_CURVED_RUN_STAIR" => IfcStairTypeEnum.TWO_CURVED_RUN_STAIR,
				"USERDEFINED" => IfcStairTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcStairTypeEnum.NULL,
				"LADDER" => IfcStairTypeEnum.USERDEFINED,
				_ => IfcStairTypeEnum.NULL,
			};
			var objectTypeValue =
				ctx.Properties.StringProperties
					.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.IFCObject_ObjectType), out var objectTypeTemp) &&
				objectTypeTemp.HasValue
					? objectTypeTemp.Value
					: null;
			{
				var isCustom = predefinedTypeValue == IfcStairTypeEnum.USERDEFINED;
				if (isCustom && property != "USERDEFINED" && objectTypeValue == null)
				{
					// Example: "LADDER" gives "Ifc4x3.IfcStair.LADDER" unless an object type is
					// already stored; "USERDEFINED" alone leaves the object type as stored or
					// null.
					objectTypeValue = "Ifc4x3.IfcStair." + property;
				}
			}
			var objectType = objectTypeValue != null
				? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, objectTypeValue).IfcId)
				: new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			var predefinedType = new Entry<IfcStairTypeEnum>(
				predefinedTypeValue == IfcStairTypeEnum.NULL ? DataEntry.Null : DataEntry.Value,
				predefinedTypeValue);
			// objectType here is the Entry built above, not a direct string conversion as in the
			// ramp, roof and shading device exporters. Argument order follows the same constructor
			// layout used by every exporter in this class.
			return new IfcStair(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				objectType,
				ctx.ObjectPlacement(guid),
				ctx.Representation(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				predefinedType);
		}
	}
}
