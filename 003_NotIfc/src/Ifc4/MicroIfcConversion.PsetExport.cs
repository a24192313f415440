/*
 * Turns the in-scope values of every typed property table into IFC4 property-set data. Each table
 * is walked value by value. Its entries are filtered by _exportScope and grouped by path, then
 * mapped through ExportToIfc4Pset and ConvertPath to a pset name, a property name and a
 * definition. The value is converted to an IfcId by a converter chosen by table and property kind,
 * and Insert files each result into two dictionaries shared by all tables. After the last table,
 * pending complex entries are appended, inherited pset properties are cleaned up against
 * _instanceToTypeCache, and the pset cache is filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Obtevia;
using Obtevia.MicroIfc;
using static Obtevia.MicroIfc.PropertyTable;

namespace NotIfc.Ifc4
{
    public static partial class MicroIfcConversion
    {
        public sealed partial class ExportContext
        {
            /// <summary>
            /// Has no return value; its results leave through the calls at the end, which receive
            /// the two dictionaries built here. A NotImplementedException thrown partway stops the
            /// method before those final calls run.
            /// </summary>
            private void ExportPsets()
            {

                // Three-level map keyed by QGuid, then by one string, then by another string, down
                // to a set of IfcIds. Insert fills it, and it is handed to AppendComplexProperties
                // only when it is non-empty at the end.
                var pendingComplex = new Dictionary<QGuid, Dictionary<string, Dictionary<string, HashSet<IfcId>>>>();
                // Two-level map keyed by QGuid and then by string, down to a set of IfcIds. Insert
                // fills it for every table, and it is later passed to the complex append, the
                // inherited-property cleanup and FillPsetCache, in that order.
                var cachedComplex = new Dictionary<QGuid, Dictionary<string, HashSet<IfcId>>>();

                // Each item pairs one value (prop) with all pairs that carry it, so a value is
                // converted once per path rather than once per pair. The boolean, complex number,
                // compound plane angle and logical tables use the converter overload without
                // Units.
                foreach (var (prop, pathsToValue) in Properties.BooleanProperties.GetValueGroupedEnumerator())
                {
                    // Pairs whose first item is outside _exportScope are dropped, and the rest are
                    // grouped by their second item, the path. For example, pairs (a, p1), (b, p1)
                    // and (c, p2), with a and b in scope and c out, give a single group p1 holding
                    // a and b.
                    foreach(var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        // A null result skips the whole group without error.
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;

                        // The switch is on the kind that the mapped path's Info reports, not on
                        // the table being walked.
                        switch(pInfo.PropertyType)
                        {
                            // Only Single is accepted for this table; any other kind reaches the
                            // default branch and throws with the path text.
                            case PropertyTable.PropertyType.Single:

                                string? pset;
                                string? propName;
                                Entry<IfcId> propDef;
                                (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                                // A null or empty pset name skips the group. This continue leaves
                                // the switch and moves on to the next group of the inner loop.
                                if (pset is null || pset.Length == 0)
                                    continue;

                                // The resulting IfcId is passed to Insert together with the whole
                                // group, rather than being converted once per pair.
                                var value = ConvertPropertySingleValue(Database, prop, propDef);

                                // Insert is the single point through which every table writes to
                                // cachedComplex and pendingComplex.
                                Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                                break;

                            default:
                                // Throwing here aborts the whole export, including the final
                                // append, cleanup and cache fill.
                                throw new NotImplementedException(fPath.ToString());
                        }

                    }

                }

                // Compact string properties have no conversion here, so the method throws if any
                // entry maps to an IFC4 pset. This check runs over all entries without the
                // _exportScope filter the other tables apply, and Any stops at the first match.
                if(Properties.CompactStringProperties.GetEnumerator().Any(x => ExportToIfc4Pset(x.Item2) is not null))
                {
                    throw new NotImplementedException();
                }

                // Complex number values take the same Single-only route as booleans.
                foreach (var (prop, pathsToValue) in Properties.ComplexNumberProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Single:

                                string? pset;
                                string? propName;
                                Entry<IfcId> propDef;
                                (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                                if (pset is null || pset.Length == 0)
                                    continue;

                                var value = ConvertPropertySingleValue(Database, prop, propDef);

                                Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                                break;

                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }

                    }

                }
                // Compound plane angle values also follow the Single-only route and use the
                // converter overload without Units.
                foreach (var (prop, pathsToValue) in Properties.CompoundPlaneAngleProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Single:

                                string? pset;
                                string? propName;
                                Entry<IfcId> propDef;
                                (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                                if (pset is null || pset.Length == 0)
                                    continue;

                                var value = ConvertPropertySingleValue(Database, prop, propDef);

                                Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                                break;

                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }

                    }

                }
                // Double values follow the Single-only route but use the unit-aware converter,
                // which receives Units and the _unitCache shared by every unit-aware call in this
                // method.
                foreach (var (prop, pathsToValue) in Properties.DoubleProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Single:

                                string? pset;
                                string? propName;
                                Entry<IfcId> propDef;
                                (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                                if (pset is null || pset.Length == 0)
                                    continue;

                                var value = ConvertPropertySingleValue(Database, Units, _unitCache, prop, propDef);

                                Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                                break;

                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }

                    }

                }
                // Integer values use the Single-only route with the unit-aware converter, like
                // doubles.
                foreach (var (prop, pathsToValue) in Properties.IntegerProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Single:

                                string? pset;
                                string? propName;
                                Entry<IfcId> propDef;
                                (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                                if (pset is null || pset.Length == 0)
                                    continue;

                                var value = ConvertPropertySingleValue(Database, Units, _unitCache, prop, propDef);

                                Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                                break;

                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }

                    }

                }

                // Logical values follow the Single-only route with the converter overload without
                // Units.
                foreach (var (prop, pathsToValue) in Properties.LogicalProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Single:

                                string? pset;
                                string? propName;
                                Entry<IfcId> propDef;
                                (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                                if (pset is null || pset.Length == 0)
                                    continue;

                                var value = ConvertPropertySingleValue(Database, prop, propDef);

                                Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                                break;

                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }

                    }

                }
                // Select values use the Single-only route with the unit-aware converter.
                foreach (var (prop, pathsToValue) in Properties.SelectProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Single:

                                string? pset;
                                string? propName;
                                Entry<IfcId> propDef;
                                (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                                if (pset is null || pset.Length == 0)
                                    continue;

                                var value = ConvertPropertySingleValue(Database, Units, _unitCache, prop, propDef);

                                Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                                break;

                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }

                    }

                }
                // String values accept two kinds, Single and Enum, so ConvertPath runs before the
                // switch rather than inside one case.
                foreach (var (prop, pathsToValue) in Properties.StringProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;


                        string? pset;
                        string? propName;
                        Entry<IfcId> propDef;
                        (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                        // The empty-pset check comes before the kind switch here. A group with an
                        // unsupported kind but an empty pset name is therefore skipped instead of
                        // throwing, unlike in the Single-only tables above.
                        if (pset is null || pset.Length == 0)
                            continue;

                        // Declared unassigned; every branch of the switch that does not throw
                        // assigns it, which definite assignment requires before Insert reads it.
                        IfcId value;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Single:

                                value = ConvertPropertySingleValue(Database, prop, propDef);
                                break;
                            // Enum string properties go through the enumerated-value converter
                            // with the same property definition.
                            case PropertyTable.PropertyType.Enum:

                                value = ConvertPropertyEnumeratedValue(Database, prop, propDef);
                                break;
                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }
                        // Both kinds share this Insert, so Single and Enum results land in the
                        // same maps.
                        Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);

                    }

                }

                // List tables accept the Bounded and List kinds and put ConvertPath before the
                // switch, as strings do. Boolean and string lists use the overloads without Units;
                // double, integer and select lists use the unit-aware ones.
                foreach (var (prop, pathsToValue) in Properties.BooleanListProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;


                        string? pset;
                        string? propName;
                        Entry<IfcId> propDef;
                        (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                        if (pset is null || pset.Length == 0)
                            continue;

                        IfcId value;

                        switch (pInfo.PropertyType)
                        {
                            // Bounded and List kinds each get their own converter. Both return an
                            // IfcId that is inserted in the same way as single values.
                            case PropertyTable.PropertyType.Bounded:

                                value = ConvertPropertyBoundedValue(Database, prop, propDef);
                                break;
                            case PropertyTable.PropertyType.List:

                                value = ConvertPropertyListValue(Database, prop, propDef);
                                break;
                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }
                        Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                    }
                }
                // Double list values pass Units and _unitCache to both the bounded converter and
                // the list converter.
                foreach (var (prop, pathsToValue) in Properties.DoubleListProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;


                        string? pset;
                        string? propName;
                        Entry<IfcId> propDef;
                        (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                        if (pset is null || pset.Length == 0)
                            continue;

                        IfcId value;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Bounded:

                                value = ConvertPropertyBoundedValue(Database, Units, _unitCache, prop, propDef);
                                break;
                            case PropertyTable.PropertyType.List:

                                value = ConvertPropertyListValue(Database, Units, _unitCache, prop, propDef);
                                break;
                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }
                        Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);

                    }
                }
                // Integer lists mirror double lists and are unit-aware for both kinds.
                foreach (var (prop, pathsToValue) in Properties.IntegerListProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;


                        string? pset;
                        string? propName;
                        Entry<IfcId> propDef;
                        (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                        if (pset is null || pset.Length == 0)
                            continue;

                        IfcId value;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Bounded:

                                value = ConvertPropertyBoundedValue(Database, Units, _unitCache, prop, propDef);
                                break;
                            case PropertyTable.PropertyType.List:

                                value = ConvertPropertyListValue(Database, Units, _unitCache, prop, propDef);
                                break;
                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }
                        Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                    }
                }
                // Select lists mirror double lists and are unit-aware for both kinds.
                foreach (var (prop, pathsToValue) in Properties.SelectListProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;


                        string? pset;
                        string? propName;
                        Entry<IfcId> propDef;
                        (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                        if (pset is null || pset.Length == 0)
                            continue;

                        IfcId value;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Bounded:

                                value = ConvertPropertyBoundedValue(Database, Units, _unitCache, prop, propDef);
                                break;
                            case PropertyTable.PropertyType.List:

                                value = ConvertPropertyListValue(Database, Units, _unitCache, prop, propDef);
                                break;
                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }
                        Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);

                    }
                }
                // String lists mirror boolean lists and use the overloads without Units.
                foreach (var (prop, pathsToValue) in Properties.StringListProperties.GetValueGroupedEnumerator())
                {
                    foreach (var pathToValue in pathsToValue.Where(pair => _exportScope.Contains(pair.Item1)).GroupBy(x => x.Item2))
                    {
                        var fPath = ExportToIfc4Pset(pathToValue.Key);
                        if (fPath is null)
                            continue;

                        var pInfo = fPath.Value.Info;


                        string? pset;
                        string? propName;
                        Entry<IfcId> propDef;
                        (pset, propName, propDef) = ConvertPath(fPath.Value, pInfo, Database);
                        if (pset is null || pset.Length == 0)
                            continue;

                        IfcId value;

                        switch (pInfo.PropertyType)
                        {
                            case PropertyTable.PropertyType.Bounded:

                                value = ConvertPropertyBoundedValue(Database, prop, propDef);
                                break;
                            case PropertyTable.PropertyType.List:

                                value = ConvertPropertyListValue(Database, prop, propDef);
                                break;
                            default:
                                throw new NotImplementedException(fPath.ToString());
                        }
                        Insert(cachedComplex, pendingComplex, pset, propName, value, pathToValue);
                    }
                }

                // The complex append runs only when some Insert left pending entries; with none,
                // cachedComplex goes straight to cleanup.
                if (pendingComplex.Count != 0)
                {
                    // Runs once, after every table has been processed, so it receives all pending
                    // entries together along with Database.
                    AppendComplexProperties(cachedComplex, pendingComplex, Database);
                }

                // Runs after the append, so cachedComplex already holds anything the append added;
                // _instanceToTypeCache is passed alongside it.
                CleanUpInheritedPsetProperties(_instanceToTypeCache, cachedComplex);

                // The cleaned cachedComplex map is the last thing handed on, so FillPsetCache sees
                // the state after both the append and the cleanup.
                FillPsetCache(cachedComplex);

            }
        }
    }
}
