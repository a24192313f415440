/*
 * Holds the unit state for one import: a mutable unit table, a map from dimensions to the units
 * that share them, and a cache from imported ids to converted units. The constructor seeds the map
 * with every unit in the table.
 */
using System;
using System.Collections.Generic;

namespace Obtevia.Units
{
    public class UnitContext
    {
        public readonly MutableUnitTable UnitTable = new MutableUnitTable();

        public readonly Dictionary<Dimensions, List<Unit>> DimensionMap = new Dictionary<Dimensions, List<Unit>>();

        public readonly Dictionary<NotIfc.IfcId, Unit> ImportConversion = new Dictionary<NotIfc.IfcId, Unit>();

        /// <summary>
        /// Static, so one instance with one random Guid is shared by every context in the process.
        /// </summary>
        public static readonly Unit UnknownUnit = Unit.CreateUnit(Source.Import, Guid.NewGuid(), "Unknown", "", 1, null, 0);

        public UnitContext()
        {
            foreach (var unit in this.UnitTable.AllUnits())
            {
                AddToDimensionsMap(unit);
            }
        }

        /// <summary>
        /// Appends to the existing list for these dimensions, or creates the list on first use.
        /// </summary>
        public void AddToDimensionsMap(Unit unit)
        {
            if (DimensionMap.TryGetValue(unit.Dimensions, out var units))
            {
                units.Add(unit);
                return;
            }

            DimensionMap[unit.Dimensions] = new List<Unit> { unit };
        }
    }
}
