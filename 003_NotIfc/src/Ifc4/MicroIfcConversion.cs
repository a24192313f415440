/*
 * Turns IFC entities into property-table diffs and turns units back into IFC entities. Each Custom
 * method first runs a shared insert helper for its base category, then adds the entity's own
 * fields under its GlobalId. The pset helpers write one property per field to a whole list of
 * guids at once. On export, each measure type's default unit is passed through ToIfc. ToIfc tries
 * a derived unit, then a monetary unit, then a named unit. A shared exportConversion dictionary
 * maps each Unit to its created IfcId, so a unit met again reuses the same entity instead of
 * spawning a new one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;
using OblaVio.MathUtilities;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Adds nothing beyond the generic element insert; the distribution board has no fields of
        /// its own to carry over.
        /// </summary>
        private static void CustomElectricDistributionBoard(PropertyTableModifications diff,
                                    IfcObjectDefinition basis,
                                    IfcTypeObject typeObject,
                                    UnitTable unitTable)
        {
            InsertElement(diff, basis, typeObject, unitTable);
        }

        /// <summary>
        /// The type counterpart of the method above: it runs only the generic element-type insert.
        /// </summary>
        private static void CustomElectricDistributionBoardType(PropertyTableModifications diff,
                                            IfcObjectDefinition basis,
                                            IfcTypeObject typeObject,
                                            UnitTable unitTable)
        {
            InsertElementType(diff, basis, typeObject, unitTable);
        }

        /// <summary>
        /// Writes the generic object properties first, then the proxy's Tag, keyed by the proxy's
        /// own GlobalId.
        /// </summary>
        private static void CustomProxy(PropertyTableModifications diff,
                                   IfcObjectDefinition basis,
                                   IfcTypeObject typeObject,
                                   UnitTable unitTable)
        {
            InsertObject(diff, basis, typeObject, unitTable);

            // The cast assumes the caller passed an IfcProxy; any other runtime type throws
            // InvalidCastException here.
            IfcProxy src = (IfcProxy)basis;

            // A tag is read only when the optional is present and its reference is not null; both
            // an absent tag and a null reference give null.
            var tag = src.Tag.HasValue && !src.Tag.Value.IsNull ? src.Database.GetString(src.Tag.Value) : null;

            // Unlike the pset helpers below, a missing tag writes no entry at all rather than a
            // NoValue placeholder.
            if (tag != null)
            {
                diff.CompactStringDiffs.Import(src.GlobalId,
                                          new FullPropertyPathId(EntityPropertyPathEnum.ProxyCommon_Tag),
                                          CompactStringProperty.Decompose(tag));
            }
        }

        /// <summary>
        /// Runs the type-product insert, then adds the door style's operation type and its
        /// ParameterTakesPrecedence flag.
        /// </summary>
        private static void CustomDoorStyle(PropertyTableModifications diff,
                                   IfcObjectDefinition basis,
                                   IfcTypeObject typeObject,
                                   UnitTable unitTable)
        {
            InsertTypeProduct(diff, basis, typeObject, unitTable);

            // The cast throws InvalidCastException if basis is not an IfcDoorStyle.
            IfcDoorStyle src = (IfcDoorStyle)basis;

            // Each style operation is translated to the same-named member of the door type
            // operation enum, and that member's name is stored. For example, SLIDING_TO_LEFT
            // becomes the text "SLIDING_TO_LEFT". NULL, NOTDEFINED and any value not listed all
            // give null, and the absent optional does too.
            var operationType_str = src.OperationType.HasValue
                ? src.OperationType.Value switch
                {
                    IfcDoorStyleOperationEnum.NULL => null,
                    IfcDoorStyleOperationEnum.SINGLE_SWING_LEFT => IfcDoorTypeOperationEnum.SINGLE_SWING_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.SINGLE_SWING_RIGHT => IfcDoorTypeOperationEnum.SINGLE_SWING_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SINGLE_SWING_OPPOSITE_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_SWING_LEFT => IfcDoorTypeOperationEnum.DOUBLE_SWING_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_SWING_RIGHT => IfcDoorTypeOperationEnum.DOUBLE_SWING_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_DOUBLE_SWING => IfcDoorTypeOperationEnum.DOUBLE_DOOR_DOUBLE_SWING.ToString(),
                    IfcDoorStyleOperationEnum.SLIDING_TO_LEFT => IfcDoorTypeOperationEnum.SLIDING_TO_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.SLIDING_TO_RIGHT => IfcDoorTypeOperationEnum.SLIDING_TO_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_SLIDING => IfcDoorTypeOperationEnum.DOUBLE_DOOR_SLIDING.ToString(),
                    IfcDoorStyleOperationEnum.FOLDING_TO_LEFT => IfcDoorTypeOperationEnum.FOLDING_TO_LEFT.ToString(),
                    IfcDoorStyleOperationEnum.FOLDING_TO_RIGHT => IfcDoorTypeOperationEnum.FOLDING_TO_RIGHT.ToString(),
                    IfcDoorStyleOperationEnum.DOUBLE_DOOR_FOLDING => IfcDoorTypeOperationEnum.DOUBLE_DOOR_FOLDING.ToString(),
                    IfcDoorStyleOperationEnum.REVOLVING => IfcDoorTypeOperationEnum.REVOLVING.ToString(),
                    IfcDoorStyleOperationEnum.ROLLINGUP => IfcDoorTypeOperationEnum.ROLLINGUP.ToString(),
                    IfcDoorStyleOperationEnum.USERDEFINED => IfcDoorTypeOperationEnum.USERDEFINED.ToString(),
                    IfcDoorStyleOperationEnum.NOTDEFINED => null,
                    _ => null
                }
                : null;

            // A null result means nothing meaningful was set, so no string property is written for
            // the operation.
            if (operationType_str != null)
            {
                diff.StringDiffs.Import(src.GlobalId,
                                        new FullPropertyPathId(EntityPropertyPathEnum.DoorStyle_OperationType),
                                        StringProperty.Create(DefinedTypeEnum.IfcText, operationType_str));
            }

            // The flag is copied only when present; door and window styles share the same
            // ParameterTakesPrecedence path id.
            if (src.ParameterTakesPrecedence.HasValue)
            {
                diff.BooleanDiffs.Import(src.GlobalId,
                                         new FullPropertyPathId(EntityPropertyPathEnum.ParameterTakesPrecedence),
                                         new BooleanProperty(src.ParameterTakesPrecedence.Value));
            }
        }

        /// <summary>
        /// Mirrors CustomDoorStyle for windows: the type-product insert comes first, then the
        /// operation type and the precedence flag.
        /// </summary>
        private static void CustomWindowStyle(PropertyTableModifications diff,
                                   IfcObjectDefinition basis,
                                   IfcTypeObject typeObject,
                                   UnitTable unitTable)
        {
            InsertTypeProduct(diff, basis, typeObject, unitTable);

            // The cast throws InvalidCastException if basis is not an IfcWindowStyle.
            IfcWindowStyle src = (IfcWindowStyle)basis;

            // The style operation value is mapped to the name of the matching window partitioning
            // enum member. That name is stored under the window style's operation-type path, so
            // TRIPLE_PANEL_TOP gives "TRIPLE_PANEL_TOP". NULL, NOTDEFINED and unlisted values give
            // null.
            var operationType_str = src.OperationType.HasValue
                ? src.OperationType.Value switch
                {
                    IfcWindowStyleOperationEnum.NULL => null,
                    IfcWindowStyleOperationEnum.SINGLE_PANEL => IfcWindowTypePartitioningEnum.SINGLE_PANEL.ToString(),
                    IfcWindowStyleOperationEnum.DOUBLE_PANEL_VERTICAL => IfcWindowTypePartitioningEnum.DOUBLE_PANEL_VERTICAL.ToString(),
                    IfcWindowStyleOperationEnum.DOUBLE_PANEL_HORIZONTAL => IfcWindowTypePartitioningEnum.DOUBLE_PANEL_HORIZONTAL.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_VERTICAL => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_VERTICAL.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_BOTTOM => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_BOTTOM.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_TOP => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_TOP.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_LEFT => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_LEFT.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_RIGHT => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_RIGHT.ToString(),
                    IfcWindowStyleOperationEnum.TRIPLE_PANEL_HORIZONTAL => IfcWindowTypePartitioningEnum.TRIPLE_PANEL_HORIZONTAL.ToString(),
                    IfcWindowStyleOperationEnum.USERDEFINED => IfcWindowTypePartitioningEnum.USERDEFINED.ToString(),
                    IfcWindowStyleOperationEnum.NOTDEFINED => null,
                    _ => null
                }
                : null;

            // No property is written when the mapping produced null.
            if (operationType_str != null)
            {
                diff.StringDiffs.Import(src.GlobalId,
                                        new FullPropertyPathId(EntityPropertyPathEnum.WindowStyle_OperationType),
                                        StringProperty.Create(DefinedTypeEnum.IfcText, operationType_str));
            }

            // Written only when the optional flag carries a value.
            if (src.ParameterTakesPrecedence.HasValue)
            {
                diff.BooleanDiffs.Import(src.GlobalId,
                                         new FullPropertyPathId(EntityPropertyPathEnum.ParameterTakesPrecedence),
                                         new BooleanProperty(src.ParameterTakesPrecedence.Value));
            }
        }

        /// <summary>
        /// Writes twelve lining measurements to every guid in the list, one Import call per field.
        /// A missing source value is written as DoubleProperty.NoValue, so each guid still gets an
        /// entry for all twelve fields.
        /// </summary>
        private static void InsertDoorLiningProperties(PropertyTableModifications diff,
                                                       IList<QGuid> guids,
                                                       IfcDoorLiningProperties source,
                                                       UnitTable unitTable)
        {
            // The number is passed through unchanged and paired with the unit table's current
            // default length unit; no conversion happens here.
            var liningDepth = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningDepth);
            // Calls to DoubleDiffs.Import take the whole guid list, so a single call covers every
            // target object for this field.
            diff.DoubleDiffs.Import(guids,
                                    liningDepth,
                                    source.LiningDepth.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.LiningDepth.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

            // Lining thickness is tagged as a positive length measure and uses that measure type's
            // default unit, which may differ from the plain length unit.
            var liningThickness = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningThickness);
            diff.DoubleDiffs.Import(guids,
                                    liningThickness,
                                    source.LiningThickness.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure,
                                                             source.LiningThickness.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure))
                                        : DoubleProperty.NoValue);

            // Threshold depth is a plain length measure with the same NoValue fallback.
            var thresholdDepth = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_ThresholdDepth);
            diff.DoubleDiffs.Import(guids,
                                    thresholdDepth,
                                    source.ThresholdDepth.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.ThresholdDepth.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

            // Threshold thickness uses the positive length measure and its default unit.
            var thresholdThickness = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_ThresholdThickness);
            diff.DoubleDiffs.Import(guids,
                                    thresholdThickness,
                                    source.ThresholdThickness.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure,
                                                             source.ThresholdThickness.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure))
                                        : DoubleProperty.NoValue);

            // Transom thickness also uses the positive length measure.
            var transomThickness = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_TransomThickness);
            diff.DoubleDiffs.Import(guids,
                                    transomThickness,
                                    source.TransomThickness.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure,
                                                             source.TransomThickness.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure))
                                        : DoubleProperty.NoValue);

            // Transom offset is stored as a plain length measure.
            var transomOffset = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_TransomOffset);
            diff.DoubleDiffs.Import(guids,
                                    transomOffset,
                                    source.TransomOffset.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.TransomOffset.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

            // Lining offset is stored as a plain length measure.
            var liningOffset = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningOffset);
            diff.DoubleDiffs.Import(guids,
                                    liningOffset,
                                    source.LiningOffset.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.LiningOffset.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

            // Threshold offset is stored as a plain length measure.
            var thresholdOffset = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_ThresholdOffset);
            diff.DoubleDiffs.Import(guids,
                                    thresholdOffset,
                                    source.ThresholdOffset.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.ThresholdOffset.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

            // Casing thickness is tagged as a plain length measure, not the positive one used for
            // the other thickness fields above.
            var casingThickness = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_CasingThickness);
            diff.DoubleDiffs.Import(guids,
                                    casingThickness,
                                    source.CasingThickness.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.CasingThickness.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

            // Casing depth is stored as a plain length measure.
            var casingDepth = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_CasingDepth);
            diff.DoubleDiffs.Import(guids,
                                    casingDepth,
                                    source.CasingDepth.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.CasingDepth.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

            // The X offset from lining to panel is a plain length measure.
            var liningToPanelOffsetX = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningToPanelOffsetX);
            diff.DoubleDiffs.Import(guids,
                                    liningToPanelOffsetX,
                                    source.LiningToPanelOffsetX.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.LiningToPanelOffsetX.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

            // The Y offset is the last of the twelve fields and follows the same pattern.
            var liningToPanelOffsetY = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorLiningProperties_LiningToPanelOffsetY);
            diff.DoubleDiffs.Import(guids,
                                    liningToPanelOffsetY,
                                    source.LiningToPanelOffsetY.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.LiningToPanelOffsetY.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

        }

        /// <summary>
        /// Writes four panel fields to every guid: two numbers (depth, width) and two enum names
        /// (operation, position). Each missing value becomes the matching NoValue.
        /// </summary>
        private static void InsertDoorPanelProperties(PropertyTableModifications diff,
                                       IList<QGuid> guids,
                                       IfcDoorPanelProperties source,
                                       UnitTable unitTable)
        {
            // Panel depth is a length measure in the default length unit.
            var panelDepth = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelDepth);
            diff.DoubleDiffs.Import(guids,
                                    panelDepth,
                                    source.PanelDepth.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure,
                                                             source.PanelDepth.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure))
                                        : DoubleProperty.NoValue);

            var operation = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelOperation);
            // An absent optional is folded into NULL, so the single test below covers both a
            // missing value and an explicit NULL.
            var doorPanelOperationEnum = (source.PanelOperation.HasValue ? source.PanelOperation.Value : IfcDoorPanelOperationEnum.NULL);

            // A set enum is stored as its member name in text; NULL becomes
            // StringProperty.NoValue.
            diff.StringDiffs.Import(guids,
                                    operation,
                                    doorPanelOperationEnum != IfcDoorPanelOperationEnum.NULL
                                        ? StringProperty.Create(DefinedTypeEnum.IfcText, doorPanelOperationEnum.ToString())
                                        : StringProperty.NoValue);

            var panelWidth = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelWidth);
            // Panel width is stored as a ratio measure with the ratio default unit, not as a
            // length.
            diff.DoubleDiffs.Import(guids,
                                    panelWidth,
                                    source.PanelWidth.HasValue
                                        ? new DoubleProperty(DefinedTypeEnum.IfcRatioMeasure,
                                                             source.PanelWidth.Value,
                                                             unitTable.DefaultUnit(DefinedTypeEnum.IfcRatioMeasure))
                                        : DoubleProperty.NoValue);

            var position = new FullPropertyPathId(PsetPropertyPathEnum.Pset_DoorPanelProperties_PanelPosition);
            // Uses the same folding into NULL as the operation field above.
            var panelPosition = (source.PanelPosition.HasValue ? source.PanelPosition.Value : IfcDoorPanelPositionEnum.NULL);

            // The position name is stored as text, or NoValue when NULL.
            diff.StringDiffs.Import(guids,
                                    position,
                                    panelPosition != IfcDoorPanelPositionEnum.NULL
                                        ? StringProperty.Create(DefinedTypeEnum.IfcText, panelPosition.ToString())
                                        : StringProperty.NoValue);
        }

        #region MicroIFC <=> IFC

        /// <returns> The IfcId of the <see cref="IfcUnitAssignment"/> instance spawned based on <paramref name="unitTable"/>.
        /// </returns>
        public static IfcId ExportUnitAssignment(IfcDatabase db, UnitTable unitTable, Dictionary<Unit, IfcId> exportConversion)
        {
            // Produces one IfcId per measure type, in the order AllMeasureTypes yields them.
            // Conversion goes through the shared exportConversion cache, so when several measure
            // types share a default unit, that unit's entity is created once and its id appears
            // once for each of them.
            ReadOnlyCollection<IfcId> ifcUnits =
                // We explicitly iterate over all measure types and then get the corresponding unit so we don't
                // have to handle the case of a null unit.
                UnitTable.AllMeasureTypes()
                 .Select(measureType => (measureType, unit: unitTable.DefaultUnit(measureType)))
                 .Select(pair => pair.unit.ToIfc(db, pair.measureType, exportConversion))
                 .ToList()
                 .AsReadOnly();

            // The collected ids are wrapped as a single entry, and the new assignment's id is
            // returned to the caller.
            return IfcUnitAssignment.Spawn(db, ifcUnits.AsEntry()).IfcId;
        }

        /// <summary>
        /// Resolves a unit to an IFC entity by checking the cache, then trying a derived unit, a
        /// monetary unit and finally a named unit. Each converter returns IfcId.Null to hand the
        /// unit on to the next one. The optional measureType only steers which IFC unit-type enum
        /// is recorded.
        /// </summary>
        public static IfcId ToIfc(this Unit unit, IfcDatabase db, MeasureType? measureType, Dictionary<Unit, IfcId> exportConversion)
        {
            // A null unit maps to IfcId.Null and leaves the cache untouched.
            if (unit.IsNull) return IfcId.Null;

            // Note that we can't compare to ProductUnit's that are known like Unit.Milli. Doing so would come down to fuzzy
            // comparison of doubles with a high risk of additional false positives. If we want that
            // to work in the future we'll have to solve that issue.
            if (exportConversion.TryGetValue(unit, out var result))
            {
                return result;
            }

            // Derived units are tried first, so compound units such as m/s or m^2 are caught
            // before the named-unit path, which accepts only single-element units.
            var draft = ToIfcDerivedUnit(unit, db, measureType, exportConversion);
            if (!draft.IsNull) return draft;

            var monetaryUnit = ToIfcMonetaryUnit(unit, db, measureType, exportConversion);
            if (!monetaryUnit.IsNull) return monetaryUnit;

            return ToIfcNamedUnit(unit, db, measureType, exportConversion);
        }

        /// <summary>
        /// Spawns an IfcDerivedUnit for compound units with a prefactor of one. Each element
        /// becomes an IfcDerivedUnitElement, and the result is cached.
        /// </summary>
        private static IfcId ToIfcDerivedUnit(this Unit unit, IfcDatabase db, MeasureType? measureType, Dictionary<Unit, IfcId> exportConversion)
        {
            // The prefactor must be 1 within 1e-6. A unit with prefactor 1000 is rejected here and
            // left to the SI or conversion-based paths.
            if (!DoubleCompare.Equal(unit.Prefactor, 1, 1e-06)) return IfcId.Null;

            // A total absolute exponent below 2 with only positive exponents means a lone element
            // with exponent 1, or no elements at all. Such units go on to the named path. Metre
            // (m^1) is rejected here, while m^-1 (sum 1, negative), m^2 (sum 2) and m/s (sum 2)
            // carry on.
            if (unit.Elements.Sum(elem => Math.Abs(elem.exponent)) < 2)
            {
                if (unit.Elements.All(elem => 0 < elem.exponent))
                    return IfcId.Null;
            }

            // The cast to a nullable enum lets ?? fall back to USERDEFINED when no measure type is
            // given.
            var unitType = (IfcDerivedUnitEnum?)measureType?.ToIfcDerivedUnitEnum() ?? IfcDerivedUnitEnum.USERDEFINED;

            // The unit's name is spawned as a user-defined label only when the mapped enum value
            // is zero, and in that case USERDEFINED is written as the type. Any other value is
            // written directly with a null label.
            var ifcId = IfcDerivedUnit.Spawn(db,
                                             unit.Elements
                                                 .Select(elem => elem.ToIfc(db, exportConversion))
                                                 .ToList()
                                                 .AsReadOnly()
                                                 .AsEntry(),
                                             (unitType != 0) ? unitType.AsEntry() : IfcDerivedUnitEnum.USERDEFINED.AsEntry(),
                                             (unitType != 0) ? new Entry<IfcId>(DataEntry.Null, IfcId.Null) : ObteviaString.Spawn(db, unit.Name).IfcId.AsEntry()).IfcId;

            // Caching under the full unit lets later requests for the same unit return at the
            // cache check in ToIfc.
            exportConversion[unit] = ifcId;
            return ifcId;
        }

        /// <summary>
        /// Wraps one (unit, exponent) pair as an IfcDerivedUnitElement. The base unit goes through
        /// ToIfcNamedUnit with no measure type, so its unit type is recorded as NULL, and the
        /// shared cache is reused.
        /// </summary>
        private static IfcId ToIfc(this (Unit Unit, int Exponent) element, IfcDatabase db, Dictionary<Unit, IfcId> exportConversion)
        {
            return IfcDerivedUnitElement.Spawn(db,
                                               element.Unit.ToIfcNamedUnit(db, null, exportConversion).AsEntry(),
                                               element.Exponent.AsEntry()).IfcId;
        }

        /// <summary>
        /// Tries SI, conversion-based-with-offset, plain conversion-based and then
        /// context-dependent units, in that order. The first non-null id wins.
        /// </summary>
        private static IfcId ToIfcNamedUnit(this Unit unit, IfcDatabase db, MeasureType? measureType, Dictionary<Unit, IfcId> exportConversion)
        {
            // Elements of derived units enter here directly and bypass ToIfc, so the cache must
            // also be checked here.
            if (exportConversion.TryGetValue(unit, out var result))
            {
                return result;
            }

            // Without a measure type, the unit type is NULL.
            var unitType = (IfcUnitEnum?)measureType?.ToIfcUnitEnum() ?? IfcUnitEnum.NULL;

            var raw = unit.ToIfcSIUnit(db, unitType, exportConversion);
            if (!raw.IsNull) return raw;

            var derivedVersion = unit.ToIfcConversionBasedUnitWithOffset(db, unitType, measureType, exportConversion);
            if (!derivedVersion.IsNull) return derivedVersion;

            var regular = unit.ToIfcConversionBasedUnit(db, unitType, measureType, exportConversion);
            if (!regular.IsNull) return regular;

            return unit.ToIfcContextDependentUnit(db, unitType, exportConversion);
        }

        /// <summary>
        /// Spawns an IfcSIUnit when the unit, or its only element, has an SI name. The prefix comes
        /// from the unit's own prefactor.
        /// </summary>
        private static IfcId ToIfcSIUnit(this Unit unit, IfcDatabase db, IfcUnitEnum unitType, Dictionary<Unit, IfcId> exportConversion)
        {
            // Handle kilogram as a special case.
            List<(Unit Unit, int Exponent)> elementList =
                unit.AsUnitName != UnitName.Kilogram
                    ? unit.Elements.ToList()
                    : new List<(Unit Unit, int Exponent)> { (new Unit(UnitName.Gram), 1) };

            // Zero from ToIfcSIUnit means the unit itself has no SI name, and the element fallback
            // below is tried.
            var unitName = unit.ToIfcSIUnit();

            // The fallback accepts exactly one element with exponent 1 and uses that element's SI
            // name. A unit with elements [(metre, 2)] fails here and goes on to the
            // conversion-based paths. Kilogram is checked as a single gram element, so its name
            // comes from gram while the prefix still comes from kilogram's prefactor.
            if (unitName == 0)
            {
                if (elementList.Count != 1) return IfcId.Null;
                var (element, exponent) = elementList.FirstOrDefault();
                if (exponent != 1) return IfcId.Null;
                unitName = element.ToIfcSIUnit();
                if (unitName == 0) return IfcId.Null;
            }

            // Dimensions, unit type, prefix and name make up the SI unit; the prefix is derived
            // from the prefactor rather than from the elements.
            var ifcValue =
                IfcSIUnit.Spawn(db,
                                unit.Dimensions.ToIfc(db).AsEntry(),
                                unitType.AsEntry(),
                                unit.Prefactor.ToPrefix().AsEntry(),
                                ((IfcSIUnitName)unitName).AsEntry()).IfcId;

            // Cached so that repeated references to this unit, for example from derived-unit
            // elements, share one entity.
            exportConversion[unit] = ifcValue;
            return ifcValue;
        }

        /// <summary>
        /// Expresses a unit as a factor times one base unit. Radian and decibel elements are first
        /// folded into the factor. The result is accepted only if exactly one element with exponent
        /// 1 remains.
        /// </summary>
        private static IfcId ToIfcConversionBasedUnit(this Unit unit,
                                                      IfcDatabase db,
                                                      IfcUnitEnum unitType,
                                                      MeasureType? measureType,
                                                      Dictionary<Unit, IfcId> exportConversion)
        {
            // We now convert derived units into a (usually) simple conversion based unit.
            var value = unit.Prefactor;
            // ToList makes a private copy, so the removals below never change unit.Elements.
            var elementList = unit.Elements.ToList();

            // Remove eventual radians
            var radian = new Unit(UnitName.Radian);
            // Only a (radian, 1) pair is removed, and only once; radian's prefactor is multiplied
            // into the factor.
            if (elementList.Remove((radian, 1))) value *= radian.Prefactor;

            // Remove eventual exponents of 10, currently only Decibel can have denominators.
            var decibel = elementList.FirstOrDefault(pair => pair.unit.AsUnitName == UnitName.Decibel);
            // FirstOrDefault yields a default tuple whose unit is null when no decibel is present,
            // hence the IsNull test.
            if (!decibel.unit.IsNull)
            {
                elementList.Remove(decibel);
                // The decibel exponent becomes a power of ten; an exponent of -1 multiplies the
                // factor by 0.1 and an exponent of 2 by 100.
                value *= Math.Pow(10, decibel.exponent);
            }

            // Check that there is only a single element left.
            if (elementList.Count != 1)
                return IfcId.Null;

            // Check that it has exponent 1.
            if (elementList.First().exponent != 1)
                return IfcId.Null;

            // The factor is stored as a positive ratio, and the remaining unit is converted
            // through the full ToIfc chain. For a prefactor of 0.3048 and the single element
            // (metre, 1), this gives a measure of 0.3048 paired with the metre's id.
            var unitComponent =
                IfcMeasureWithUnit.Spawn(db,
                                         IfcPositiveRatioMeasure.Spawn(db, value).IfcId.AsEntry(),
                                         elementList.First().unit.ToIfc(db, measureType, exportConversion).AsEntry()).IfcId;

            // The conversion-based unit gets the original unit's dimensions and name, and the
            // measure built above as its conversion factor.
            var ifcValue =
                IfcConversionBasedUnit.Spawn(db,
                                             unit.Dimensions.ToIfc(db).AsEntry(),
                                             unitType.AsEntry(),
                                             ObteviaString.Spawn(db, unit.Name).IfcId.AsEntry(),
                                             unitComponent.AsEntry()).IfcId;

            // Cached under the original unit, not under the remaining base element.
            exportConversion[unit] = ifcValue;
            return ifcValue;
        }
        #endregion
    }
}
