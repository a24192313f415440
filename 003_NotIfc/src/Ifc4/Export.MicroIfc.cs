/*
 * Turns property values stored per guid in the export context into IFC4 type objects. Each method
 * reads the object's kind text from a string property and matches it exactly against the IFC4
 * predefined-type enum. It passes the result, with the shared attributes read from the same guid,
 * to a constructor that works on ctx.Database. Kinds with no member in the IFC4 enum become
 * USERDEFINED, and if no element type is stored, a label of the form "Ifc4x3.<Type>.<kind>" keeps
 * the original kind. Track element types are written as building element proxy types, and civil
 * and distribution element types carry no kind at all.
 */
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// Exports a shading device type from the kind under EnumInfixIfcShadingDeviceType; the
		/// element type attribute is copied from the stored property rather than built from a
		/// label.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ShadingDeviceType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// The kind text is null both when the property is absent and when it exists without a
			// value, so the two cases cannot be told apart afterwards.
			var type_IfcShadingDeviceType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EnumInfixIfcShadingDeviceType), out var pathValue_IfcShadingDeviceType) && pathValue_IfcShadingDeviceType.HasValue ? pathValue_IfcShadingDeviceType.Value : null;
			// Matching is exact and case-sensitive. A missing property, a property without a
			// value, and unknown text all end as NOTDEFINED. IFC4 has all of its kinds, so no
			// qualified label is needed.
			var enumValue_IfcShadingDeviceType = type_IfcShadingDeviceType switch
			{
				"JALOUSIE" => IfcShadingDeviceTypeEnum.JALOUSIE,
				"SHUTTER" => IfcShadingDeviceTypeEnum.SHUTTER,
				"AWNING" => IfcShadingDeviceTypeEnum.AWNING,
				"USERDEFINED" => IfcShadingDeviceTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcShadingDeviceTypeEnum.NOTDEFINED,
				_ => IfcShadingDeviceTypeEnum.NOTDEFINED
			};
			// The stored element type is passed straight through; no label is generated.
			return new IfcShadingDeviceType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcShadingDeviceTypeEnum>(enumValue_IfcShadingDeviceType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcShadingDeviceType));
		}

		/// <summary>
		/// Exports a slab type; unlike the shading device method, the element type attribute here
		/// may come from a generated label instead of the stored property alone.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1SlabType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Same lookup pattern as in the other methods: null unless the property exists and
			// holds a value.
			var type_IfcSlabType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EnumInfixIfcSlabType), out var pathValue_IfcSlabType) && pathValue_IfcSlabType.HasValue ? pathValue_IfcSlabType.Value : null;
			// Matching is exact, so "floor" or "Floor" falls to NOTDEFINED, as does a null kind.
			// APPROACH_SLAB, PAVING, SIDEWALK, TRACKSLAB and WEARING have no member here and
			// become USERDEFINED, which triggers the label below.
			var enumValue_IfcSlabType = type_IfcSlabType switch
			{
				"FLOOR" => IfcSlabTypeEnum.FLOOR,
				"ROOF" => IfcSlabTypeEnum.ROOF,
				"LANDING" => IfcSlabTypeEnum.LANDING,
				"BASESLAB" => IfcSlabTypeEnum.BASESLAB,
				"USERDEFINED" => IfcSlabTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcSlabTypeEnum.NOTDEFINED,
				"APPROACH_SLAB" => IfcSlabTypeEnum.USERDEFINED,
				"PAVING" => IfcSlabTypeEnum.USERDEFINED,
				"SIDEWALK" => IfcSlabTypeEnum.USERDEFINED,
				"TRACKSLAB" => IfcSlabTypeEnum.USERDEFINED,
				"WEARING" => IfcSlabTypeEnum.USERDEFINED,
				_ => IfcSlabTypeEnum.NOTDEFINED
			};
			// The label is the stored element type. A value stored there always takes precedence
			// over the qualified label built below.
			var userDefinedType_IfcSlabType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var pathValue_IfcSlabType2) && pathValue_IfcSlabType2.HasValue ? pathValue_IfcSlabType2.Value : null;
			// When the kind maps to USERDEFINED only because IFC4 lacks it, and nothing is stored
			// as element type, the original kind is kept as a qualified label. For example,
			// "PAVING" with no stored value gives "Ifc4x3.IfcSlabType.PAVING". A literal
			// "USERDEFINED" kind never gets this label, and a stored value is never overwritten.
			if (enumValue_IfcSlabType == IfcSlabTypeEnum.USERDEFINED && type_IfcSlabType != "USERDEFINED" && userDefinedType_IfcSlabType == null) userDefinedType_IfcSlabType = $"Ifc4x3.IfcSlabType.{type_IfcSlabType}";
			// A non-null label is passed to ObteviaString.Spawn on ctx.Database and referenced by
			// the IfcId it returns; a null label becomes a null entry holding IfcId.Null. The enum
			// entry is null only when the enum value's underlying number is zero, and which member
			// that is depends on the enum's declaration.
			return new IfcSlabType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				userDefinedType_IfcSlabType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefinedType_IfcSlabType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
				new Entry<IfcSlabTypeEnum>(enumValue_IfcSlabType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcSlabType));
		}

		/// <summary>
		/// Exports a stair flight type; each kind in the switch has its own IFC4 member, so no
		/// label is generated and the element type is copied as stored.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1StairFlightType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Null when the property is missing or has no value; the switch turns that null into
			// NOTDEFINED.
			var type_IfcStairFlightType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EnumInfixIfcStairFlightType), out var pathValue_IfcStairFlightType) && pathValue_IfcStairFlightType.HasValue ? pathValue_IfcStairFlightType.Value : null;
			// Case-sensitive exact match; any text other than the seven listed gives NOTDEFINED.
			var enumValue_IfcStairFlightType = type_IfcStairFlightType switch
			{
				"STRAIGHT" => IfcStairFlightTypeEnum.STRAIGHT,
				"WINDER" => IfcStairFlightTypeEnum.WINDER,
				"SPIRAL" => IfcStairFlightTypeEnum.SPIRAL,
				"CURVED" => IfcStairFlightTypeEnum.CURVED,
				"FREEFORM" => IfcStairFlightTypeEnum.FREEFORM,
				"USERDEFINED" => IfcStairFlightTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcStairFlightTypeEnum.NOTDEFINED,
				_ => IfcStairFlightTypeEnum.NOTDEFINED
			};
			// The predefined type goes last and is a null entry only for an enum value with
			// underlying number zero.
			return new IfcStairFlightType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcStairFlightTypeEnum>(enumValue_IfcStairFlightType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcStairFlightType));
		}

		/// <summary>
		/// Exports a stair type; fourteen stair kinds plus USERDEFINED and NOTDEFINED map
		/// one-to-one, and LADDER becomes USERDEFINED.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1StairType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Null for a missing or valueless property, which the switch sends to NOTDEFINED.
			var type_IfcStairType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EnumInfixIfcStairType), out var pathValue_IfcStairType) && pathValue_IfcStairType.HasValue ? pathValue_IfcStairType.Value : null;
			var enumValue_IfcStairType = type_IfcStairType switch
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
				"NOTDEFINED" => IfcStairTypeEnum.NOTDEFINED,
				"LADDER" => IfcStairTypeEnum.USERDEFINED,
				_ => IfcStairTypeEnum.NOTDEFINED
			};
			// The label is the stored element type. Any stored value wins over the generated
			// "Ifc4x3.IfcStairType.LADDER" label.
			var userDefinedType_IfcStairType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var pathValue_IfcStairType2) && pathValue_IfcStairType2.HasValue ? pathValue_IfcStairType2.Value : null;
			// LADDER is the only kind that can reach this assignment: a literal USERDEFINED is
			// excluded, and every other text maps to its own member or to NOTDEFINED.
			if (enumValue_IfcStairType == IfcStairTypeEnum.USERDEFINED && type_IfcStairType != "USERDEFINED" && userDefinedType_IfcStairType == null) userDefinedType_IfcStairType = $"Ifc4x3.IfcStairType.{type_IfcStairType}";
			// The element type argument here is built from the label string via
			// ObteviaString.Spawn, not read through StringPropertyToObteviaString as in the stair
			// flight method.
			return new IfcStairType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				userDefinedType_IfcStairType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefinedType_IfcStairType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
				new Entry<IfcStairTypeEnum>(enumValue_IfcStairType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcStairType));
		}

		/// <summary>
		/// Writes a track element type as an IfcBuildingElementProxyType; after export, the
		/// original track kind survives only in the element type label.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1TrackElementType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// The kind is read from the EnumInfixIfcTrackElementType path even though the object
			// is written as a proxy type.
			var type_IfcTrackElementType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EnumInfixIfcTrackElementType), out var pathValue_IfcTrackElementType) && pathValue_IfcTrackElementType.HasValue ? pathValue_IfcTrackElementType.Value : null;
			// Every arm, including NOTDEFINED, a null kind and unknown text, yields USERDEFINED,
			// so the proxy's predefined type is always USERDEFINED.
			var enumValue_IfcTrackElementType = type_IfcTrackElementType switch
			{
				"BLOCKINGDEVICE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"DERAILER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"FROG" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"HALF_SET_OF_BLADES" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"SLEEPER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"SPEEDREGULATOR" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"TRACKENDOFALIGNMENT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"VEHICLESTOP" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				_ => IfcBuildingElementProxyTypeEnum.USERDEFINED
			};
			// A stored element type is used unchanged as the label and prevents a generated one.
			var userDefinedType_IfcTrackElementType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var pathValue_IfcTrackElementType2) && pathValue_IfcTrackElementType2.HasValue ? pathValue_IfcTrackElementType2.Value : null;
			// Because the enum is always USERDEFINED, a label is built whenever the kind is not
			// literally "USERDEFINED" and nothing is stored. "SLEEPER" gives
			// "Ifc4x3.IfcTrackElementType.SLEEPER" and "NOTDEFINED" gives
			// "Ifc4x3.IfcTrackElementType.NOTDEFINED". A missing kind interpolates null as empty
			// text, giving "Ifc4x3.IfcTrackElementType.". A literal "USERDEFINED" with nothing
			// stored leaves the label null.
			if (enumValue_IfcTrackElementType == IfcBuildingElementProxyTypeEnum.USERDEFINED && type_IfcTrackElementType != "USERDEFINED" && userDefinedType_IfcTrackElementType == null) userDefinedType_IfcTrackElementType = $"Ifc4x3.IfcTrackElementType.{type_IfcTrackElementType}";
			// The enum entry is always a value unless USERDEFINED has underlying number zero in
			// IfcBuildingElementProxyTypeEnum.
			return new IfcBuildingElementProxyType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				userDefinedType_IfcTrackElementType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefinedType_IfcTrackElementType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
				new Entry<IfcBuildingElementProxyTypeEnum>(enumValue_IfcTrackElementType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcTrackElementType));
		}

		/// <summary>
		/// Exports a wall type; eleven texts map to their own members, including MOVABLE, PARAPET,
		/// PARTITIONING and SOLIDWALL, while RETAININGWALL and WAVEWALL become USERDEFINED.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1WallType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Null when the property is missing or valueless, giving NOTDEFINED and no label.
			var type_IfcWallType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EnumInfixIfcWallType), out var pathValue_IfcWallType) && pathValue_IfcWallType.HasValue ? pathValue_IfcWallType.Value : null;
			var enumValue_IfcWallType = type_IfcWallType switch
			{
				"STANDARD" => IfcWallTypeEnum.STANDARD,
				"POLYGONAL" => IfcWallTypeEnum.POLYGONAL,
				"SHEAR" => IfcWallTypeEnum.SHEAR,
				"ELEMENTEDWALL" => IfcWallTypeEnum.ELEMENTEDWALL,
				"PLUMBINGWALL" => IfcWallTypeEnum.PLUMBINGWALL,
				"USERDEFINED" => IfcWallTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcWallTypeEnum.NOTDEFINED,
				"MOVABLE" => IfcWallTypeEnum.MOVABLE,
				"PARAPET" => IfcWallTypeEnum.PARAPET,
				"PARTITIONING" => IfcWallTypeEnum.PARTITIONING,
				"SOLIDWALL" => IfcWallTypeEnum.SOLIDWALL,
				"RETAININGWALL" => IfcWallTypeEnum.USERDEFINED,
				"WAVEWALL" => IfcWallTypeEnum.USERDEFINED,
				_ => IfcWallTypeEnum.NOTDEFINED
			};
			// The label is the stored element type. Any stored value wins over a generated label
			// such as "Ifc4x3.IfcWallType.RETAININGWALL".
			var userDefinedType_IfcWallType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out var pathValue_IfcWallType2) && pathValue_IfcWallType2.HasValue ? pathValue_IfcWallType2.Value : null;
			// Trace: kind "WAVEWALL" with nothing stored gives USERDEFINED and the label
			// "Ifc4x3.IfcWallType.WAVEWALL". Kind "SHEAR" gives SHEAR and no generated label, so
			// the element type stays null unless one is stored.
			if (enumValue_IfcWallType == IfcWallTypeEnum.USERDEFINED && type_IfcWallType != "USERDEFINED" && userDefinedType_IfcWallType == null) userDefinedType_IfcWallType = $"Ifc4x3.IfcWallType.{type_IfcWallType}";
			// The label, stored or generated, becomes an ObteviaString in ctx.Database; with no
			// label, the entry is null with IfcId.Null.
			return new IfcWallType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				userDefinedType_IfcWallType != null ? new Entry<IfcId>(DataEntry.Value, ObteviaString.Spawn(ctx.Database, userDefinedType_IfcWallType).IfcId) : new Entry<IfcId>(DataEntry.Null, IfcId.Null),
				new Entry<IfcWallTypeEnum>(enumValue_IfcWallType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcWallType));
		}

		/// <summary>
		/// Exports a window type with two enums, the predefined type and the partitioning type.
		/// Both are read from string properties and matched exactly, and the element type is copied
		/// as stored with no generated label.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1WindowType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Null for a missing or valueless property; the switch maps it to NOTDEFINED.
			var type_IfcWindowType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EnumInfixIfcWindowType), out var pathValue_IfcWindowType) && pathValue_IfcWindowType.HasValue ? pathValue_IfcWindowType.Value : null;
			// Only WINDOW, SKYLIGHT, LIGHTDOME, USERDEFINED and NOTDEFINED are recognised; all
			// other text gives NOTDEFINED.
			var enumValue_IfcWindowType = type_IfcWindowType switch
			{
				"NOTDEFINED" => IfcWindowTypeEnum.NOTDEFINED,
				"WINDOW" => IfcWindowTypeEnum.WINDOW,
				"SKYLIGHT" => IfcWindowTypeEnum.SKYLIGHT,
				"LIGHTDOME" => IfcWindowTypeEnum.LIGHTDOME,
				"USERDEFINED" => IfcWindowTypeEnum.USERDEFINED,
				_ => IfcWindowTypeEnum.NOTDEFINED
			};
			// The partitioning kind has its own property path, read the same way: null if absent
			// or valueless.
			var partitioningType_IfcWindowType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EntityWindowTypePartitioningType), out var pathValue_IfcWindowType2) && pathValue_IfcWindowType2.HasValue ? pathValue_IfcWindowType2.Value : null;
			// A null or unrecognised partitioning text gives NOTDEFINED. The text itself is not
			// kept; the last constructor argument is read separately from
			// UserDefinedPartitioningType, whatever this enum comes to.
			var partitioningType_enum_IfcWindowType = partitioningType_IfcWindowType switch
			{
				"SINGLE_PANEL" => IfcWindowTypePartitioningEnum.SINGLE_PANEL,
				"DOUBLE_PANEL_VERTICAL" => IfcWindowTypePartitioningEnum.DOUBLE_PANEL_VERTICAL,
				"DOUBLE_PANEL_HORIZONTAL" => IfcWindowTypePartitioningEnum.DOUBLE_PANEL_HORIZONTAL,
				"TRIPLE_PANEL_VERTICAL" => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_VERTICAL,
				"TRIPLE_PANEL_BOTTOM" => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_BOTTOM,
				"TRIPLE_PANEL_TOP" => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_TOP,
				"TRIPLE_PANEL_LEFT" => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_LEFT,
				"TRIPLE_PANEL_RIGHT" => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_RIGHT,
				"TRIPLE_PANEL_HORIZONTAL" => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_HORIZONTAL,
				"USERDEFINED" => IfcWindowTypePartitioningEnum.USERDEFINED,
				"NOTDEFINED" => IfcWindowTypePartitioningEnum.NOTDEFINED,
				_ => IfcWindowTypePartitioningEnum.NOTDEFINED
			};
			// Both enums are wrapped the same way: a null entry for underlying number zero,
			// otherwise a value. ParameterTakesPrecedence is converted by BooleanToValue from its
			// own property path.
			return new IfcWindowType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcWindowTypeEnum>(enumValue_IfcWindowType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcWindowType),
				new Entry<IfcWindowTypePartitioningEnum>(partitioningType_enum_IfcWindowType is 0 ? DataEntry.Null : DataEntry.Value, partitioningType_enum_IfcWindowType),
				ctx.BooleanToValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EntityWindowTypeParameterTakesPrecedence)), // .EntityWindowTypeParameterTakesPrecedence.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedPartitioningType)));
		}

		/// <summary>
		/// Exports a civil element type with only the shared attributes; no kind property is read
		/// and no enum is passed.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1CivilElementType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// The element type is copied from the stored property, since there is no kind from
			// which to build a label.
			return new IfcCivilElementType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)));
		}

		/// <summary>
		/// Exports a distribution element type with only the shared attributes, like the civil
		/// element type.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1DistributionElementType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Same argument sequence as the civil element type; only the constructed class
			// differs.
			return new IfcDistributionElementType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)));
		}

		/// <summary>
		/// Exports an actuator type; the five actuator kinds plus USERDEFINED and NOTDEFINED map
		/// directly.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ActuatorType(Obtevia.QGuid guid, MicroIfcConversion.ExportContext ctx)
		{
			// Null when the property is missing or valueless, which gives NOTDEFINED below.
			var type_IfcActuatorType = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.EnumInfixIfcActuatorType), out var pathValue_IfcActuatorType) && pathValue_IfcActuatorType.HasValue ? pathValue_IfcActuatorType.Value : null;
			// Case-sensitive exact match; unrecognised text and a null kind both give NOTDEFINED.
			var enumValue_IfcActuatorType = type_IfcActuatorType switch
			{
				"ELECTRICACTUATOR" => IfcActuatorTypeEnum.ELECTRICACTUATOR,
				"HANDOPERATEDACTUATOR" => IfcActuatorTypeEnum.HANDOPERATEDACTUATOR,
				"HYDRAULICACTUATOR" => IfcActuatorTypeEnum.HYDRAULICACTUATOR,
				"PNEUMATICACTUATOR" => IfcActuatorTypeEnum.PNEUMATICACTUATOR,
				"THERMOSTATICACTUATOR" => IfcActuatorTypeEnum.THERMOSTATICACTUATOR,
				"USERDEFINED" => IfcActuatorTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcActuatorTypeEnum.NOTDEFINED,
				_ => IfcActuatorTypeEnum.NOTDEFINED
			};
			// The element type is copied through StringPropertyToObteviaString; this method never
			// generates a qualified label.
			return new IfcActuatorType(ctx.Database, ctx.NextMaxIfcId, guid,
				ctx.OwnerHistory(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)), // .Name.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)), // .Description.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)), // .ApplicableOccurrence.
				ctx.HasPropertySets(guid), ctx.RepresentationMaps(guid), ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)), // .Tag.
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)), // .ElementType.
				new Entry<IfcActuatorTypeEnum>(enumValue_IfcActuatorType is 0 ? DataEntry.Null : DataEntry.Value, enumValue_IfcActuatorType));
		}
	}
}
