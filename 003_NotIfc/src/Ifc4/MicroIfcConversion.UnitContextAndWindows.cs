/*
 * Builds a UnitContext from an IFC database's units and writes window lining and panel properties
 * into a PropertyTableModifications diff. GenerateUnitContext first sets default units from the
 * first unit assignment, then converts every named, derived and monetary unit against that same
 * context. The two Insert methods call Import once per property path for the whole list of guids.
 * Each numeric value takes its unit from a UnitTable's default for that value's measure type, so
 * the table should already hold its defaults, for instance the UnitTable of a context produced by
 * GenerateUnitContext.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Obtevia.Units;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Shared.MicroIfcConversion;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        public static UnitContext GenerateUnitContext(IfcDatabase db) {
            // Only the first unit assignment entity is used and any further ones are ignored; when
            // there is none, the empty list below means this loop sets no defaults.
            var assignment = db.GetAllEntitiesOfType(NotIfc.Ifc4.IfcClassId.IfcUnitAssignment).OfType<NotIfc.IUnitAssignment>().FirstOrDefault();
            var units = assignment?.AssignedUnits ?? new List<NotIfc.IUnit>();
            var result = new UnitContext();
            foreach (var unit in units) {
                // ToUnit is handed the context being built, not a fresh one. A unit becomes a
                // default only when both its measure type and the converted unit exist; otherwise
                // it is skipped without error.
                var measure = UnitImportUtils.MeasureType(unit);
                var u = UnitImportUtils.ToUnit(unit, result);
                if (measure != null && !u.IsNull)
                    result.UnitTable.AssignDefaultUnit(measure.Value, u);
            }
            // Runs after the first loop, so any conversion here sees the defaults already
            // assigned.
            foreach (var unit in
                db.GetAllEntitiesOfType(NotIfc.Ifc4.IfcClassId.IfcNamedUnit).
                Concat(db.GetAllEntitiesOfType(NotIfc.Ifc4.IfcClassId.IfcDerivedUnit)).
                Concat(db.GetAllEntitiesOfType(NotIfc.Ifc4.IfcClassId.IfcMonetaryUnit)).OfType<NotIfc.IUnit>())
            {
                // The return value is discarded, so only what ToUnit does with result counts.
                // Units of these three classes are passed to it even when no assignment lists
                // them.
                _ = UnitImportUtils.ToUnit(unit, result);
            }
            return result;
        }

        /// <summary>
        /// Every one of the ten lining values is imported whether present or not: a missing value
        /// becomes DoubleProperty.NoValue instead of skipping the path. A present value is tagged
        /// with the defined type chosen below and the table's default unit for that same type. For
        /// example, a LiningDepth of 0.05 becomes an IfcPositiveLengthMeasure of 0.05 in whatever
        /// unit the table holds for IfcPositiveLengthMeasure.
        /// </summary>
        static void InsertWindowLiningProperties(PropertyTableModifications diff, IList<Obtevia.QGuid> guids, NotIfc.Ifc4.IfcWindowLiningProperties source, UnitTable unitTable) {
            var LiningDepth = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningDepth);
            diff.DoubleDiffs.Import(guids, LiningDepth, source.LiningDepth.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.LiningDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            var LiningThickness = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningThickness);
            diff.DoubleDiffs.Import(guids, LiningThickness, source.LiningThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.LiningThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
            var TransomThickness = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_TransomThickness);
            diff.DoubleDiffs.Import(guids, TransomThickness, source.TransomThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.TransomThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
            var MullionThickness = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_MullionThickness);
            diff.DoubleDiffs.Import(guids, MullionThickness, source.MullionThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNonNegativeLengthMeasure, source.MullionThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNonNegativeLengthMeasure)) : DoubleProperty.NoValue);
            var FirstTransomOffset = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_FirstTransomOffset);
            // The four transom and mullion offsets use IfcNormalisedRatioMeasure, so their unit is
            // the table's default for that ratio type, not for a length type.
            diff.DoubleDiffs.Import(guids, FirstTransomOffset, source.FirstTransomOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.FirstTransomOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            var SecondTransomOffset = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_SecondTransomOffset);
            diff.DoubleDiffs.Import(guids, SecondTransomOffset, source.SecondTransomOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.SecondTransomOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            var FirstMullionOffset = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_FirstMullionOffset);
            diff.DoubleDiffs.Import(guids, FirstMullionOffset, source.FirstMullionOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.FirstMullionOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            var SecondMullionOffset = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_SecondMullionOffset);
            diff.DoubleDiffs.Import(guids, SecondMullionOffset, source.SecondMullionOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcNormalisedRatioMeasure, source.SecondMullionOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcNormalisedRatioMeasure)) : DoubleProperty.NoValue);
            var LiningOffset = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningOffset);
            // LiningOffset and the two panel offsets use plain IfcLengthMeasure, while the depth
            // and thicknesses above use the positive and non-negative length types. Each takes its
            // own type's default unit, and these can differ if the table holds different units for
            // those types.
            diff.DoubleDiffs.Import(guids, LiningOffset, source.LiningOffset.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningOffset.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
            var LiningToPanelOffsetX = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningToPanelOffsetX);
            diff.DoubleDiffs.Import(guids, LiningToPanelOffsetX, source.LiningToPanelOffsetX.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningToPanelOffsetX.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
            var LiningToPanelOffsetY = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowLiningProperties_LiningToPanelOffsetY);
            diff.DoubleDiffs.Import(guids, LiningToPanelOffsetY, source.LiningToPanelOffsetY.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.LiningToPanelOffsetY.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)) : DoubleProperty.NoValue);
        }

        /// <summary>
        /// Imports two enum values as IfcLabel strings and two frame sizes as
        /// IfcPositiveLengthMeasure doubles, each for the whole list of guids.
        /// </summary>
        static void InsertWindowPanelProperties(PropertyTableModifications diff, IList<Obtevia.QGuid> guids, NotIfc.Ifc4.IfcWindowPanelProperties source, UnitTable unitTable) {
            var OperationType = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_OperationType);
            // A missing enum is mapped to the NULL member, and NULL then maps to
            // StringProperty.NoValue, so an explicit NULL is imported the same as a missing value.
            // Any other member is stored as the name its ToString returns.
            var psetWindow_Common_OperationType = source.OperationType.HasValue ? source.OperationType.Value : NotIfc.Ifc4.IfcWindowPanelOperationEnum.NULL;
            diff.StringDiffs.Import(guids, OperationType, psetWindow_Common_OperationType != NotIfc.Ifc4.IfcWindowPanelOperationEnum.NULL ? StringProperty.Create(DefinedTypeEnum.IfcLabel, psetWindow_Common_OperationType.ToString()) : StringProperty.NoValue);
            var PanelPosition = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_PanelPosition);
            var psetWindow_Common_PanelPosition = source.PanelPosition.HasValue ? source.PanelPosition.Value : NotIfc.Ifc4.IfcWindowPanelPositionEnum.NULL;
            diff.StringDiffs.Import(guids, PanelPosition, psetWindow_Common_PanelPosition != NotIfc.Ifc4.IfcWindowPanelPositionEnum.NULL ? StringProperty.Create(DefinedTypeEnum.IfcLabel, psetWindow_Common_PanelPosition.ToString()) : StringProperty.NoValue);
            var FrameDepth = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_FrameDepth);
            // Frame depth and thickness follow the lining pattern: the value with the
            // IfcPositiveLengthMeasure default unit, or NoValue when absent.
            diff.DoubleDiffs.Import(guids, FrameDepth, source.FrameDepth.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.FrameDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            var FrameThickness = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_FrameThickness);
            diff.DoubleDiffs.Import(guids, FrameThickness, source.FrameThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.FrameThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
        }
    }
}
