/*
 * Builds IFC4 type entities from stored type objects keyed by a QGuid, with one private factory
 * per source type that reads its values through the ExportContext. Most factories read a
 * predefined-type keyword and map it through a switch onto the target enum. Where a keyword has no
 * member of its own, it becomes USERDEFINED, and the keyword is kept in ElementType as
 * "Ifc4x3.<Type>.<KEYWORD>" unless an ElementType is already stored. Course, caisson-foundation,
 * deep-foundation and kerb types are exported as IfcBuildingElementProxyType. The shared
 * attributes come from the same ctx calls, in the same constructor order, in every factory.
 */
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace NotIfc.Ifc4
{
	public static partial class MicroIfcConversion
	{
		/// <summary>
		/// Exports a column type as IfcColumnType. COLUMN, PILASTER, USERDEFINED and NOTDEFINED
		/// keep their own members, while the other three listed keywords are folded into
		/// USERDEFINED and their keyword is preserved in ElementType.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1ColumnType(QGuid guid, ExportContext ctx)
		{
			// The keyword is used only when the property exists and HasValue is true; otherwise it
			// stays null, and the switch below sends null to its discard arm.
			string predefinedType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_ColumnType), out StringProperty enumKey) && enumKey.HasValue ? enumKey.Value : null;
			// Unlisted or missing keywords fall to NOTDEFINED, so nothing is synthesised for them
			// and the keyword is not kept anywhere. For example, "PIERSTEM" maps to USERDEFINED
			// and "FOO" maps to NOTDEFINED.
			var predefinedTypeValue_1 = predefinedType_1 switch
			{
				"COLUMN" => IfcColumnTypeEnum.COLUMN,
				"USERDEFINED" => IfcColumnTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcColumnTypeEnum.NOTDEFINED,
				"PILASTER" => IfcColumnTypeEnum.PILASTER,
				"PIERSTEM" => IfcColumnTypeEnum.USERDEFINED,
				"PIERSTEM_SEGMENT" => IfcColumnTypeEnum.USERDEFINED,
				"STANDCOLUMN" => IfcColumnTypeEnum.USERDEFINED,
				_ => IfcColumnTypeEnum.NOTDEFINED,
			};
			string elementType__2 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out StringProperty elementType) && elementType.HasValue ? elementType.Value : null;
			// Synthesis happens only for folded keywords. An explicit "USERDEFINED" is excluded,
			// and a stored ElementType always wins. Trace: "STANDCOLUMN" with no ElementType gives
			// "Ifc4x3.IfcColumnType.STANDCOLUMN". The same keyword with ElementType "Custom" keeps
			// "Custom".
			if (predefinedTypeValue_1 == IfcColumnTypeEnum.USERDEFINED && predefinedType_1 != "USERDEFINED" && elementType__2 == null) {
				elementType__2 = $"Ifc4x3.IfcColumnType.{predefinedType_1}";
			}
			// The arguments are positional and must follow the constructor's attribute order.
			// ElementType is spawned as a database string and referenced by its IfcId, or written
			// as a null entry with IfcId.Null when absent. The predefined type is flagged
			// DataEntry.Null when it equals the enum's default (zero) value.
			return new IfcColumnType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType__2 != null ? new Entry<IfcId>(data: DataEntry.Value, value: ObteviaString.Spawn(ctx.Database, elementType__2).IfcId) : new Entry<IfcId>(data: DataEntry.Null, value: IfcId.Null),
				new Entry<IfcColumnTypeEnum>(data: predefinedTypeValue_1 == default(IfcColumnTypeEnum) ? DataEntry.Null : DataEntry.Value, predefinedTypeValue_1)
			);
		}

		/// <summary>
		/// Exports a course type as IfcBuildingElementProxyType because the target offers no course
		/// entity here. The proxy's predefined type is always USERDEFINED, and the source keyword
		/// survives only through ElementType.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1CourseType(QGuid guid, ExportContext ctx)
		{
			string predefinedType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CourseType), out StringProperty enumKey) && enumKey.HasValue ? enumKey.Value : null;
			// Every arm, including "NOTDEFINED" and the discard arm, yields USERDEFINED. This
			// makes the synthesis condition below depend only on the keyword text and on whether
			// an ElementType exists.
			var predefinedTypeValue_1 = predefinedType_1 switch
			{
				"ARMOUR" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"BALLASTBED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"CORE" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"FILTER" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"PAVEMENT" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"PROTECTION" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				_ => IfcBuildingElementProxyTypeEnum.USERDEFINED,
			};
			string elementType__2 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out StringProperty elementType) && elementType.HasValue ? elementType.Value : null;
			// Because every keyword maps to USERDEFINED, any keyword other than "USERDEFINED" is
			// recorded. For example, "NOTDEFINED" with no ElementType gives
			// "Ifc4x3.IfcCourseType.NOTDEFINED", and "PAVEMENT" gives
			// "Ifc4x3.IfcCourseType.PAVEMENT".
			if (predefinedTypeValue_1 == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType_1 != "USERDEFINED" && elementType__2 == null) {
				elementType__2 = $"Ifc4x3.IfcCourseType.{predefinedType_1}";
			}
			// The same proxy construction is used by the caisson-foundation and kerb factories.
			// The trailing Entry is flagged Null only if USERDEFINED equals the enum's default
			// value.
			return new IfcBuildingElementProxyType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType__2 != null ? new Entry<IfcId>(data: DataEntry.Value, value: ObteviaString.Spawn(ctx.Database, elementType__2).IfcId) : new Entry<IfcId>(data: DataEntry.Null, value: IfcId.Null),
				new Entry<IfcBuildingElementProxyTypeEnum>(data: predefinedTypeValue_1 == default(IfcBuildingElementProxyTypeEnum) ? DataEntry.Null : DataEntry.Value, predefinedTypeValue_1)
			);
		}

		/// <summary>
		/// Exports a covering type as IfcCoveringType. Twelve listed keywords map to members of the
		/// same name, and COPING and TOPPING are folded into USERDEFINED.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1CoveringType(QGuid guid, ExportContext ctx)
		{
			string predefinedType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CoveringType), out StringProperty enumKey) && enumKey.HasValue ? enumKey.Value : null;
			// Unknown or missing keywords end up as NOTDEFINED, and no ElementType text is
			// produced for them.
			var predefinedTypeValue_1 = predefinedType_1 switch
			{
				"CEILING" => IfcCoveringTypeEnum.CEILING,
				"FLOORING" => IfcCoveringTypeEnum.FLOORING,
				"CLADDING" => IfcCoveringTypeEnum.CLADDING,
				"ROOFING" => IfcCoveringTypeEnum.ROOFING,
				"INSULATION" => IfcCoveringTypeEnum.INSULATION,
				"MEMBRANE" => IfcCoveringTypeEnum.MEMBRANE,
				"SLEEVING" => IfcCoveringTypeEnum.SLEEVING,
				"WRAPPING" => IfcCoveringTypeEnum.WRAPPING,
				"USERDEFINED" => IfcCoveringTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcCoveringTypeEnum.NOTDEFINED,
				"MOLDING" => IfcCoveringTypeEnum.MOLDING,
				"SKIRTINGBOARD" => IfcCoveringTypeEnum.SKIRTINGBOARD,
				"COPING" => IfcCoveringTypeEnum.USERDEFINED,
				"TOPPING" => IfcCoveringTypeEnum.USERDEFINED,
				_ => IfcCoveringTypeEnum.NOTDEFINED,
			};
			string elementType__2 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out StringProperty elementType) && elementType.HasValue ? elementType.Value : null;
			// Trace: "TOPPING" with no stored ElementType gives ElementType
			// "Ifc4x3.IfcCoveringType.TOPPING" and predefined type USERDEFINED. "CEILING" leaves
			// ElementType as stored, which may be null.
			if (predefinedTypeValue_1 == IfcCoveringTypeEnum.USERDEFINED && predefinedType_1 != "USERDEFINED" && elementType__2 == null) {
				elementType__2 = $"Ifc4x3.IfcCoveringType.{predefinedType_1}";
			}
			return new IfcCoveringType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType__2 != null ? new Entry<IfcId>(data: DataEntry.Value, value: ObteviaString.Spawn(ctx.Database, elementType__2).IfcId) : new Entry<IfcId>(data: DataEntry.Null, value: IfcId.Null),
				new Entry<IfcCoveringTypeEnum>(data: predefinedTypeValue_1 == default(IfcCoveringTypeEnum) ? DataEntry.Null : DataEntry.Value, predefinedTypeValue_1)
			);
		}

		/// <summary>
		/// Exports a curtain wall type. Only USERDEFINED and NOTDEFINED are recognised, so there is
		/// nothing to fold and ElementType is never synthesised.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1CurtainWallType(QGuid guid, ExportContext ctx)
		{
			string predefinedType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CurtainWallType), out StringProperty enumKey) && enumKey.HasValue ? enumKey.Value : null;
			// Any other keyword, or a missing property, becomes NOTDEFINED.
			var predefinedTypeValue_1 = predefinedType_1 switch
			{
				"USERDEFINED" => IfcCurtainWallTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcCurtainWallTypeEnum.NOTDEFINED,
				_ => IfcCurtainWallTypeEnum.NOTDEFINED,
			};
			// ElementType is passed straight through StringPropertyToObteviaString instead of
			// being built locally, because no keyword needs to be preserved.
			return new IfcCurtainWallType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
				new Entry<IfcCurtainWallTypeEnum>(data: predefinedTypeValue_1 == default(IfcCurtainWallTypeEnum) ? DataEntry.Null : DataEntry.Value, predefinedTypeValue_1)
			);
		}

		/// <summary>
		/// Exports a deep foundation type as a proxy type. It reads no predefined-type property at
		/// all, and the proxy is always tagged USERDEFINED.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1DeepFoundationType(QGuid guid, ExportContext ctx)
		{
			string elementType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out StringProperty elementType) && elementType.HasValue ? elementType.Value : null;
			// Without a stored ElementType, the bare "Ifc4x3.IfcDeepFoundationType" name, with no
			// keyword suffix, is what identifies the source type in the output.
			if (elementType_1 == null) {
				elementType_1 = $"Ifc4x3.IfcDeepFoundationType";
			}
			// Unlike the other proxy factories, the last argument is built directly with
			// DataEntry.Value, so the predefined type is always written as a value and never
			// compared with the enum default.
			return new IfcBuildingElementProxyType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType_1 != null ? new Entry<IfcId>(data: DataEntry.Value, value: ObteviaString.Spawn(ctx.Database, elementType_1).IfcId) : new Entry<IfcId>(data: DataEntry.Null, value: IfcId.Null),
				new Entry<IfcBuildingElementProxyTypeEnum>(data: DataEntry.Value, value: IfcBuildingElementProxyTypeEnum.USERDEFINED)
			);
		}

		/// <summary>
		/// Exports a caisson foundation type as a proxy type, following the same fold-everything
		/// pattern as the course and kerb factories.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1CaissonFoundationType(QGuid guid, ExportContext ctx)
		{
			string predefinedType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_CaissonFoundationType), out StringProperty enumKey) && enumKey.HasValue ? enumKey.Value : null;
			// CAISSON, WELL, NOTDEFINED and unlisted keywords all collapse to USERDEFINED.
			var predefinedTypeValue_1 = predefinedType_1 switch
			{
				"CAISSON" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"WELL" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				_ => IfcBuildingElementProxyTypeEnum.USERDEFINED,
			};
			string elementType__2 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out StringProperty elementType) && elementType.HasValue ? elementType.Value : null;
			// Trace: "WELL" with no ElementType gives "Ifc4x3.IfcCaissonFoundationType.WELL". An
			// explicit "USERDEFINED" leaves ElementType as stored.
			if (predefinedTypeValue_1 == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType_1 != "USERDEFINED" && elementType__2 == null) {
				elementType__2 = $"Ifc4x3.IfcCaissonFoundationType.{predefinedType_1}";
			}
			// The result is an IfcBuildingElementProxyType, so callers receive a proxy rather than
			// a foundation-specific entity. The return type IfcObjectDefinition covers both.
			return new IfcBuildingElementProxyType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType__2 != null ? new Entry<IfcId>(data: DataEntry.Value, value: ObteviaString.Spawn(ctx.Database, elementType__2).IfcId) : new Entry<IfcId>(data: DataEntry.Null, value: IfcId.Null),
				new Entry<IfcBuildingElementProxyTypeEnum>(data: predefinedTypeValue_1 == default(IfcBuildingElementProxyTypeEnum) ? DataEntry.Null : DataEntry.Value, predefinedTypeValue_1)
			);
		}

		/// <summary>
		/// Exports a pile type as IfcPileType. Every listed keyword has a member of its own, so no
		/// ElementType is synthesised.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1PileType(QGuid guid, ExportContext ctx)
		{
			string predefinedType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_PileType), out StringProperty enumKey) && enumKey.HasValue ? enumKey.Value : null;
			// Unlisted or missing keywords fall back to NOTDEFINED.
			var predefinedTypeValue_1 = predefinedType_1 switch
			{
				"BORED" => IfcPileTypeEnum.BORED,
				"DRIVEN" => IfcPileTypeEnum.DRIVEN,
				"JETGROUTING" => IfcPileTypeEnum.JETGROUTING,
				"COHESION" => IfcPileTypeEnum.COHESION,
				"FRICTION" => IfcPileTypeEnum.FRICTION,
				"SUPPORT" => IfcPileTypeEnum.SUPPORT,
				"USERDEFINED" => IfcPileTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcPileTypeEnum.NOTDEFINED,
				_ => IfcPileTypeEnum.NOTDEFINED,
			};
			// ElementType is taken as stored. The predefined type Entry is flagged Null when the
			// mapped value equals the enum's default value.
			return new IfcPileType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
				new Entry<IfcPileTypeEnum>(data: predefinedTypeValue_1 == default(IfcPileTypeEnum) ? DataEntry.Null : DataEntry.Value, predefinedTypeValue_1)
			);
		}

		/// <summary>
		/// Exports a door type as IfcDoorType. It resolves two independent enums: the door
		/// predefined type, which can fold keywords and synthesise ElementType, and the operation
		/// type, which cannot.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1DoorType(QGuid guid, ExportContext ctx)
		{
			string predefinedType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_DoorType), out StringProperty enumKey) && enumKey.HasValue ? enumKey.Value : null;
			// BOOM_BARRIER and TURNSTILE are folded into USERDEFINED, and unknown keywords become
			// NOTDEFINED.
			var predefinedTypeValue_1 = predefinedType_1 switch
			{
				"NOTDEFINED" => IfcDoorTypeEnum.NOTDEFINED,
				"DOOR" => IfcDoorTypeEnum.DOOR,
				"GATE" => IfcDoorTypeEnum.GATE,
				"TRAPDOOR" => IfcDoorTypeEnum.TRAPDOOR,
				"USERDEFINED" => IfcDoorTypeEnum.USERDEFINED,
				"BOOM_BARRIER" => IfcDoorTypeEnum.USERDEFINED,
				"TURNSTILE" => IfcDoorTypeEnum.USERDEFINED,
				_ => IfcDoorTypeEnum.NOTDEFINED,
			};
			string elementType__2 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out StringProperty elementType) && elementType.HasValue ? elementType.Value : null;
			// Trace: "TURNSTILE" with no ElementType gives "Ifc4x3.IfcDoorType.TURNSTILE". "GATE"
			// leaves ElementType untouched.
			if (predefinedTypeValue_1 == IfcDoorTypeEnum.USERDEFINED && predefinedType_1 != "USERDEFINED" && elementType__2 == null) {
				elementType__2 = $"Ifc4x3.IfcDoorType.{predefinedType_1}";
			}
			// The operation type comes from its own OperationType property and does not affect
			// ElementType.
			string operationType__3 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.OperationType), out StringProperty operationType) && operationType.HasValue ? operationType.Value : null;
			// Each listed operation keyword maps to the member of the same name. An unrecognised
			// or missing keyword becomes NOTDEFINED, and that keyword is not recorded anywhere.
			var operationTypeValue__3 = operationType__3 switch
			{
				"SINGLE_SWING_LEFT" => IfcDoorTypeOperationEnum.SINGLE_SWING_LEFT,
				"SINGLE_SWING_RIGHT" => IfcDoorTypeOperationEnum.SINGLE_SWING_RIGHT,
				"DOUBLE_DOOR_SINGLE_SWING" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING,
				"DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT,
				"DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT,
				"DOUBLE_SWING_LEFT" => IfcDoorTypeOperationEnum.DOUBLE_SWING_LEFT,
				"DOUBLE_SWING_RIGHT" => IfcDoorTypeOperationEnum.DOUBLE_SWING_RIGHT,
				"DOUBLE_DOOR_DOUBLE_SWING" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_DOUBLE_SWING,
				"SLIDING_TO_LEFT" => IfcDoorTypeOperationEnum.SLIDING_TO_LEFT,
				"SLIDING_TO_RIGHT" => IfcDoorTypeOperationEnum.SLIDING_TO_RIGHT,
				"DOUBLE_DOOR_SLIDING" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SLIDING,
				"FOLDING_TO_LEFT" => IfcDoorTypeOperationEnum.FOLDING_TO_LEFT,
				"FOLDING_TO_RIGHT" => IfcDoorTypeOperationEnum.FOLDING_TO_RIGHT,
				"DOUBLE_DOOR_FOLDING" => IfcDoorTypeOperationEnum.DOUBLE_DOOR_FOLDING,
				"REVOLVING" => IfcDoorTypeOperationEnum.REVOLVING,
				"ROLLINGUP" => IfcDoorTypeOperationEnum.ROLLINGUP,
				"SWING_FIXED_LEFT" => IfcDoorTypeOperationEnum.SWING_FIXED_LEFT,
				"SWING_FIXED_RIGHT" => IfcDoorTypeOperationEnum.SWING_FIXED_RIGHT,
				"USERDEFINED" => IfcDoorTypeOperationEnum.USERDEFINED,
				"NOTDEFINED" => IfcDoorTypeOperationEnum.NOTDEFINED,
				_ => IfcDoorTypeOperationEnum.NOTDEFINED,
			};
			// Besides the shared attributes, the constructor takes the operation Entry, which is
			// Null when it equals its enum default. It also takes ParameterTakesPrecedence through
			// BooleanToValue and the UserDefinedOperationType text, in that order.
			return new IfcDoorType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType__2 != null ? new Entry<IfcId>(data: DataEntry.Value, value: ObteviaString.Spawn(ctx.Database, elementType__2).IfcId) : new Entry<IfcId>(data: DataEntry.Null, value: IfcId.Null),
				new Entry<IfcDoorTypeEnum>(data: predefinedTypeValue_1 == default(IfcDoorTypeEnum) ? DataEntry.Null : DataEntry.Value, predefinedTypeValue_1),
				new Entry<IfcDoorTypeOperationEnum>(data: operationTypeValue__3 == default(IfcDoorTypeOperationEnum) ? DataEntry.Null : DataEntry.Value, operationTypeValue__3),
				ctx.BooleanToValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ParameterTakesPrecedence)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.UserDefinedOperationType))
			);
		}

		/// <summary>
		/// Exports a footing type as IfcFootingType. All listed keywords have members of their own,
		/// so ElementType is passed through unchanged.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1FootingType(QGuid guid, ExportContext ctx)
		{
			string predefinedType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_FootingType), out StringProperty enumKey) && enumKey.HasValue ? enumKey.Value : null;
			// Keywords outside the seven listed, or a missing property, become NOTDEFINED.
			var predefinedTypeValue_1 = predefinedType_1 switch
			{
				"CAISSON_FOUNDATION" => IfcFootingTypeEnum.CAISSON_FOUNDATION,
				"FOOTING_BEAM" => IfcFootingTypeEnum.FOOTING_BEAM,
				"PAD_FOOTING" => IfcFootingTypeEnum.PAD_FOOTING,
				"PILE_CAP" => IfcFootingTypeEnum.PILE_CAP,
				"STRIP_FOOTING" => IfcFootingTypeEnum.STRIP_FOOTING,
				"USERDEFINED" => IfcFootingTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcFootingTypeEnum.NOTDEFINED,
				_ => IfcFootingTypeEnum.NOTDEFINED,
			};
			// The argument layout matches the pile and curtain wall factories, differing only in
			// the entity and enum types.
			return new IfcFootingType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType)),
				new Entry<IfcFootingTypeEnum>(data: predefinedTypeValue_1 == default(IfcFootingTypeEnum) ? DataEntry.Null : DataEntry.Value, predefinedTypeValue_1)
			);
		}

		/// <summary>
		/// Exports a kerb type as a proxy type. Only USERDEFINED and NOTDEFINED are listed, and
		/// every keyword becomes USERDEFINED.
		/// </summary>
		private static IfcObjectDefinition ExportIfc4Add2Tc1KerbType(QGuid guid, ExportContext ctx)
		{
			string predefinedType_1 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.PredefinedType_KerbType), out StringProperty enumKey) && enumKey.HasValue ? enumKey.Value : null;
			// The discard arm also yields USERDEFINED, so any stored keyword can reach the
			// synthesis step below.
			var predefinedTypeValue_1 = predefinedType_1 switch
			{
				"USERDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				"NOTDEFINED" => IfcBuildingElementProxyTypeEnum.USERDEFINED,
				_ => IfcBuildingElementProxyTypeEnum.USERDEFINED,
			};
			string elementType__2 = ctx.Properties.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.ElementType), out StringProperty elementType) && elementType.HasValue ? elementType.Value : null;
			// Trace: "NOTDEFINED" with no ElementType gives "Ifc4x3.IfcKerbType.NOTDEFINED".
			// "USERDEFINED" keeps whatever ElementType is stored, including none.
			if (predefinedTypeValue_1 == IfcBuildingElementProxyTypeEnum.USERDEFINED && predefinedType_1 != "USERDEFINED" && elementType__2 == null) {
				elementType__2 = $"Ifc4x3.IfcKerbType.{predefinedType_1}";
			}
			// The proxy is built the same way as in the course and caisson factories, with
			// ElementType spawned into ctx.Database when present.
			return new IfcBuildingElementProxyType(
				ctx.Database,
				ctx.NextMaxIfcId,
				guid,
				ctx.OwnerHistory(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description)),
				ctx.StringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.ApplicableOccurrence)),
				ctx.HasPropertySets(guid),
				ctx.RepresentationMaps(guid),
				ctx.CompactStringPropertyToObteviaString(guid, new FullPropertyPathId(EntityPropertyPathEnum.Tag)),
				elementType__2 != null ? new Entry<IfcId>(data: DataEntry.Value, value: ObteviaString.Spawn(ctx.Database, elementType__2).IfcId) : new Entry<IfcId>(data: DataEntry.Null, value: IfcId.Null),
				new Entry<IfcBuildingElementProxyTypeEnum>(data: predefinedTypeValue_1 == default(IfcBuildingElementProxyTypeEnum) ? DataEntry.Null : DataEntry.Value, predefinedTypeValue_1)
			);
		}
	}
}
