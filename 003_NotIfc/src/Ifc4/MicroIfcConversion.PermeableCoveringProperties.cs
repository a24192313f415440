/*
 * Copies the permeable-covering property set of an IFC source into property-table diffs for a
 * group of objects, writing one entry per property. Each of the four properties is always
 * imported: when the source field is missing, the entry is NoValue instead of being left out.
 */
using System.Collections.Generic;
using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;
using Obtevia.Units;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        /// <summary>
        /// Each Import call applies the same value to every guid in the list, so all objects
        /// sharing this source get identical entries.
        /// </summary>
        private static void InsertPermeableCoveringProperties(PropertyTableModifications diff, IList<QGuid> guids, IfcPermeableCoveringProperties source, UnitTable unitTable)
        {
            // An absent OperationType and an explicit NULL enum member both end as NoValue; any
            // other member is stored by its enum name as an IfcLabel.
            IfcPermeableCoveringOperationEnum operationType = (source.OperationType.HasValue ? source.OperationType.Value : IfcPermeableCoveringOperationEnum.NULL);
            diff.StringDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_PermeableCoveringProperties_OperationType), operationType == IfcPermeableCoveringOperationEnum.NULL ? StringProperty.NoValue : StringProperty.Create(DefinedTypeEnum.IfcLabel, operationType.ToString()));
            IfcWindowPanelPositionEnum panelPosition = (source.PanelPosition.HasValue ? source.PanelPosition.Value : IfcWindowPanelPositionEnum.NULL);
            diff.StringDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_PermeableCoveringProperties_PanelPosition), panelPosition == IfcWindowPanelPositionEnum.NULL ? StringProperty.NoValue : StringProperty.Create(DefinedTypeEnum.IfcLabel, panelPosition.ToString()));
            // Frame depth and thickness carry the raw number together with the table's default
            // unit for IfcPositiveLengthMeasure; no conversion is done here.
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_PermeableCoveringProperties_FrameDepth), source.FrameDepth.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.FrameDepth.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
            diff.DoubleDiffs.Import(guids, new FullPropertyPathId(PsetPropertyPathEnum.Pset_PermeableCoveringProperties_FrameThickness), source.FrameThickness.HasValue ? new DoubleProperty(DefinedTypeEnum.IfcPositiveLengthMeasure, source.FrameThickness.Value, unitTable.DefaultUnit(DefinedTypeEnum.IfcPositiveLengthMeasure)) : DoubleProperty.NoValue);
        }
    }
}
