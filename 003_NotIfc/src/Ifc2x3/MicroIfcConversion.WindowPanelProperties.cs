/*
 * Copies an IFC 2x3 window panel property set into a property-table diff for the objects listed in
 * guids. The two enumerated attributes become IfcLabel strings, and the two frame measures become
 * length doubles in the unit table's default length unit. An absent attribute is imported as
 * NoValue rather than skipped.
 */
using System.Collections.Generic;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;
using NotIfc.Ifc2x3;

namespace NotIfc.Ifc2x3
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Makes four Import calls, each with the same guid list, and no call depends on another's
        /// result.
        /// </summary>
        static void InsertWindowPanelProperties(PropertyTableModifications diff, IList<Obtevia.QGuid> guids, IfcWindowPanelProperties source, UnitTable unitTable)
        {
            FullPropertyPathId opPropPathId = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_OperationType);
            // A null OperationType and an explicit NULL member both map to NULL, so the next line
            // writes NoValue for either; any other member is stored by its enum name.
            IfcWindowPanelOperationEnum op = source.OperationType == null ? IfcWindowPanelOperationEnum.NULL : source.OperationType.Value;
            diff.StringDiffs.Import(guids, opPropPathId, op == IfcWindowPanelOperationEnum.NULL ? StringProperty.NoValue : StringProperty.Create(DefinedTypeEnum.IfcLabel, op.ToString()));
            FullPropertyPathId ppPropPathId = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_PanelPosition);
            IfcWindowPanelPositionEnum pp = source.PanelPosition == null ? IfcWindowPanelPositionEnum.NULL : source.PanelPosition.Value;
            diff.StringDiffs.Import(guids, ppPropPathId, pp == IfcWindowPanelPositionEnum.NULL ? StringProperty.NoValue : StringProperty.Create(DefinedTypeEnum.IfcLabel, pp.ToString()));
            FullPropertyPathId frameDepthPropPathId = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_FrameDepth);
            // The raw number is stored unchanged and tagged with the default length unit, so
            // nothing is converted here.
            diff.DoubleDiffs.Import(guids, frameDepthPropPathId, source.FrameDepth == null ? DoubleProperty.NoValue : new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.FrameDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
            FullPropertyPathId frameThicknessPropPathId = new FullPropertyPathId(PsetPropertyPathEnum.Pset_WindowPanelProperties_FrameThickness);
            diff.DoubleDiffs.Import(guids, frameThicknessPropPathId, source.FrameThickness == null ? DoubleProperty.NoValue : new DoubleProperty(DefinedTypeEnum.IfcLengthMeasure, source.FrameThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcLengthMeasure)));
        }
    }
}
