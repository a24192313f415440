/*
 * Holds property search data for an IFC explorer and describes one fixed search filter.
 * SearchPropData exposes read-only lists of typed properties in two groupings: by property path,
 * where each entry pairs a path with the (QGuid, value) pairs found there, and by concrete value,
 * where each value is paired with the (QGuid, path) pairs holding it. FixedSearchItem carries one
 * filter: a single value, a list of values, or a numeric range. It also carries a filter type, a
 * unit and a set name. Each constructor derives the display string FilterValue from its inputs,
 * and ExpandWithSet returns a copy of an item carrying a different set name.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace Obtevia
{
    public static partial class IfcExplorerUtils
    {
        public partial struct SearchPropData
        {
            /// <summary>
            /// Path-grouped lists pair each FullPropertyPathId with every (QGuid, value) pair under
            /// that path, so a search by path can enumerate the values present.
            /// </summary>
            public List<(FullPropertyPathId, IEnumerable<(QGuid, LogicalProperty)>)> LogicalPropertiesGroupedByPath { get; }

            public List<(FullPropertyPathId, IEnumerable<(QGuid, ComplexNumberProperty)>)> ComplexNumberPropertiesGroupedByPath { get; }

            public List<(FullPropertyPathId, IEnumerable<(QGuid, IntegerProperty)>)> IntPropertiesGroupedByPath { get; }

            public List<(FullPropertyPathId, IEnumerable<(QGuid, DoubleProperty)>)> DoublePropertiesGroupedByPath { get; }

            public List<(FullPropertyPathId, IEnumerable<(QGuid, SelectProperty)>)> SelectPropertiesGroupedByPath { get; }

            public List<(FullPropertyPathId, IEnumerable<(QGuid, CompoundPlaneAngleProperty)>)> CompoundPlaneAnglePropertiesGroupedByPath { get; }

            public List<(FullPropertyPathId, IEnumerable<(QGuid, PropertyList<BooleanProperty>)>)> BoolListPropertiesGroupedByPath { get; }
            public List<(FullPropertyPathId, IEnumerable<(QGuid, PropertyList<DoubleProperty>)>)> DoubleListPropertiesGroupedByPath { get; }
            public List<(FullPropertyPathId, IEnumerable<(QGuid, PropertyList<SelectProperty>)>)> SelectListPropertiesGroupedByPath { get; }
            public List<(FullPropertyPathId, IEnumerable<(QGuid, PropertyList<IntegerProperty>)>)> IntListPropertiesGroupedByPath { get; }
            public List<(FullPropertyPathId, IEnumerable<(QGuid, PropertyList<StringProperty>)>)> StringListPropertiesGroupedByPath { get; }

            // StringProperties grouped by concrete value
            public List<(StringProperty, IEnumerable<(QGuid, FullPropertyPathId)>)> StringPropertiesGroupedByValue { get; }
            /// <summary>
            /// Value-grouped lists invert the path grouping: each distinct value is paired with the
            /// (QGuid, path) pairs where it occurs.
            /// </summary>
            public List<(CompactStringProperty, IEnumerable<(QGuid, FullPropertyPathId)>)> CompactStringPropertiesGroupedByValue { get; }
            public List<(BooleanProperty, IEnumerable<(QGuid, FullPropertyPathId)>)> BoolPropertiesGroupedByValue { get; }
            public List<(LogicalProperty, IEnumerable<(QGuid, FullPropertyPathId)>)> LogicalPropertiesGroupedByValue { get; }
            public List<(ComplexNumberProperty, IEnumerable<(QGuid, FullPropertyPathId)>)> ComplexNumberPropertiesGroupedByValue { get; }
            public List<(IntegerProperty, IEnumerable<(QGuid, FullPropertyPathId)>)> IntPropertiesGroupedByValue { get; }
            public List<(DoubleProperty, IEnumerable<(QGuid, FullPropertyPathId)>)> DoublePropertiesGroupedByValue { get; }
            public List<(SelectProperty, IEnumerable<(QGuid, FullPropertyPathId)>)> SelectPropertiesGroupedByValue { get; }
            public List<(CompoundPlaneAngleProperty, IEnumerable<(QGuid, FullPropertyPathId)>)> CompoundPlaneAnglePropertiesGroupedByValue { get; }
            public List<(PropertyList<BooleanProperty>, IEnumerable<(QGuid, FullPropertyPathId)>)> BoolListPropertiesGroupedByValue { get; }
            public List<(PropertyList<DoubleProperty>, IEnumerable<(QGuid, FullPropertyPathId)>)> DoubleListPropertiesGroupedByValue { get; }
            public List<(PropertyList<SelectProperty>, IEnumerable<(QGuid, FullPropertyPathId)>)> SelectListPropertiesGroupedByValue { get; }
            public List<(PropertyList<IntegerProperty>, IEnumerable<(QGuid, FullPropertyPathId)>)> IntListPropertiesGroupedByValue { get; }
            public List<(PropertyList<StringProperty>, IEnumerable<(QGuid, FullPropertyPathId)>)> StringListPropertiesGroupedByValue { get; }

        }

        public struct FixedSearchItem
        {
            public readonly ISelectProperty PropVal;

            public readonly List<ISelectProperty> PropValList;

            /// <summary>
            /// Set is the only field not marked readonly, which lets ExpandWithSet assign it on a
            /// copy after construction.
            /// </summary>
            public string Set;

            public readonly string FilterValue;

            public readonly string FilterType;

            public readonly string Unit;

            public readonly float Min;

            public readonly float Max;

            public readonly bool RangeProp;

            /// <summary>
            /// The chained this() zero-initializes every field first, so PropVal and PropValList
            /// stay null and Min and Max stay 0 here.
            /// </summary>
            public FixedSearchItem(string filterValue, string filterType) : this()
            {
                this.FilterValue = filterValue;
                this.FilterType = filterType;
                this.Unit = "";
                this.RangeProp = false;
                this.Set = "";
            }

            public FixedSearchItem(ISelectProperty propVal, string filterType, string unit) : this()
            {
                PropVal = propVal;
                this.FilterType = filterType;
                // FilterValue is the ToString of the value, so propVal must not be null or this
                // line throws.
                this.FilterValue = propVal.ToString();
                this.Unit = unit;
                this.RangeProp = false;
                this.Set = "";

            }

            public FixedSearchItem(ISelectProperty propVal, string set, string filterType, string unit) : this()
            {
                PropVal = propVal;
                Set = set;
                this.FilterType = filterType;
                this.FilterValue = propVal.ToString();
                this.Unit = unit;
                this.RangeProp = false;

            }

            /// <summary>
            /// Chaining to the two-string constructor passes set as its filterValue, so FilterValue
            /// ends up equal to the set name, and Unit ends up "".
            /// </summary>
            public FixedSearchItem(string set, string filterType, float min, float max) : this(set, filterType)
            {
                // the value is a range
                this.Min = min;
                this.Max = max;
                this.RangeProp = true;
                // The chained constructor left Set as "", so it is assigned again here.
                this.Set = set;
            }

            /// <summary>
            /// RangeProp is not assigned and keeps the false from this(); PropVal also stays null,
            /// so only PropValList carries the values.
            /// </summary>
            public FixedSearchItem(List<ISelectProperty> propValList, string filterType, string unit) : this()
            {
                PropValList = propValList;
                // Values are joined with commas and no spaces, e.g. a list whose items print as 1,
                // 2 and 3 gives "1,2,3". An empty list gives "" and a null list throws.
                FilterValue = string.Join(",", propValList.Select(v => { return v.ToString(); }));
                this.FilterType = filterType;
                this.Unit = unit;
                this.Set = "";
            }

            /// <summary>
            /// FixedSearchItem is a struct, so item arrives as a copy. Assigning Set changes only
            /// that copy, and the caller's original keeps its old set unless the result is stored
            /// back.
            /// </summary>
            public static FixedSearchItem ExpandWithSet(FixedSearchItem item, string set)
            {
                item.Set = set;
                return item;
            }
        }
    }

}
