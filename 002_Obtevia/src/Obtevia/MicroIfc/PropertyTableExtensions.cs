/*
 * Answers read-only queries over a property table made of typed buckets, each holding values keyed
 * by (guid, full property path). Per-bucket extension methods narrow keys by scope and group
 * entries by value, by path, or by set and property name. A path's first segment is used as the
 * set name and its last segment as the property name. Table-level methods run the same per-bucket
 * query over all fourteen buckets and concatenate or merge the results. GetPath, TryGetValue and
 * ContainsData instead send the request to the one bucket named by a BucketEnum. Most results are
 * deferred LINQ sequences, so buckets and scope filters are read when the caller enumerates, not
 * when the method returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Obtevia.Units;

namespace Obtevia.MicroIfc
{
    /// <summary>
    /// When a property cannot be found, it is not being set. It has na value.
    /// </summary>
    public static partial class PropertyTableExtensions
    {
        /// <summary>
        /// Yields each distinct value with the (guid, path) keys that hold it, keeping only keys
        /// whose guid is in scope. The filter runs inside each group, so a value whose keys are all
        /// out of scope is still yielded, with an empty key sequence. Callers that count groups or
        /// test for any group will see it.
        /// </summary>
        public static IEnumerable<(T, IEnumerable<(QGuid, FullPropertyPathId)>)> GetValueGroupedEnumerator<T>(this PropertyTable.IReadOnlyStateBucket<T> bucket, ScopeFilter scopeFilter) where T : struct, IEquatable<T>
        {
            // A null filter, or one that reports no scope, returns the bucket's own sequence as is
            // and skips the IsInScope call for every key.
            if (scopeFilter == null || !scopeFilter.HasScope())
                return bucket.GetValueGroupedEnumerator();

            // Only the guid (Item1) of a key is tested; the path has no part in scope.
            return bucket.GetValueGroupedEnumerator().Select(p => (p.Item1, p.Item2.Where(key => scopeFilter
                .IsInScope(key.Item1))));
        }

        /// <summary>
        /// Gives the same grouping with each value replaced by its ToString text.
        /// GetAllGroupedByStringValue and GetAllPaths then compare values from different buckets as
        /// plain strings.
        /// </summary>
        public static IEnumerable<(string, IEnumerable<(QGuid, FullPropertyPathId)>)> GetStringValueGroupedEnumerator<T>(this PropertyTable.IReadOnlyStateBucket<T> bucket, ScopeFilter scopeFilter) where T : struct, IEquatable<T>
        {
            return GetValueGroupedEnumerator<T>(bucket, scopeFilter).Select(kvp => (kvp.Item1.ToString(), kvp.Item2));
        }

        /// <summary>
        /// Returns every (guid, path) key of the bucket, less out-of-scope guids. A path appears
        /// once for each guid that has it. The empty-value branch of GetAllPaths is built on this.
        /// </summary>
        public static IEnumerable<(QGuid, FullPropertyPathId)> GetAllKeys<T>(this PropertyTable.IReadOnlyStateBucket<T> bucket, ScopeFilter scopeFilter) where T : struct, IEquatable<T>
        {
            if (scopeFilter == null || !scopeFilter.HasScope())
                return bucket.GetAllKeys();

            return bucket.GetAllKeys().Where(duo => scopeFilter.IsInScope(duo.Item1));
        }

        /// <summary>
        /// Returns every (guid, path, value) entry, filtered by guid in the same way as GetAllKeys.
        /// </summary>
        public static IEnumerable<(QGuid, FullPropertyPathId, T)> GetEnumerator<T>(this PropertyTable.IReadOnlyStateBucket<T> bucket, ScopeFilter scopeFilter) where T : struct, IEquatable<T>
        {
            if (scopeFilter == null || !scopeFilter.HasScope())
                return bucket.GetEnumerator();

            return bucket.GetEnumerator().Where(trio => scopeFilter.IsInScope(trio.Item1));
        }

        /// <summary>
        /// Regroups all entries by full path id, so each path comes with the (guid, value) pairs
        /// set under it. No scope is applied here. GroupBy reads the whole bucket the first time
        /// the result is enumerated.
        /// </summary>
        public static IEnumerable<(FullPropertyPathId, IEnumerable<(QGuid, T)>)> GetFullPropertyPathGroupedEnumerator<T>(this PropertyTable.IReadOnlyStateBucket<T> bucket) where T : struct, IEquatable<T>
        {
            return bucket.GetEnumerator().GroupBy(trio => trio.Item2).Select(grp =>
                (grp.Key, grp.Select(trio => (trio.Item1, trio.Item3))));
        }

        /// <summary>
        /// For each property name (the last path segment), lists the distinct string forms of its
        /// values across all guids. Paths in different sets merge when their last segments match:
        /// [SetA, Width] and [SetB, Width] give a single "Width" entry holding the strings of both
        /// values. Distinct works on the strings, so values with equal text count once.
        /// </summary>
        public static IEnumerable<(string, IEnumerable<string>)> GetPropValuesPerProperty<T>(
            this PropertyTable.IReadOnlyStateBucket<T> bucket) where T : struct, IEquatable<T>
        {
            return bucket.GetEnumerator().GroupBy(trio => trio.Item2.Info.Path.Last()).Select(grp =>
                (grp.Key, grp.Select(trio => trio.Item3.ToString()).Distinct()));
        }

        /// <summary>
        /// Works like the overload above, but only over the properties of one guid, taken from
        /// GetAllProperties.
        /// </summary>
        public static IEnumerable<(string, IEnumerable<string>)> GetPropValuesPerProperty<T>(
            this PropertyTable.IReadOnlyStateBucket<T> bucket, QGuid guid) where T : struct, IEquatable<T>
        {
            return bucket.GetAllProperties(guid).GroupBy(duo => duo.Item1.Info.Path.Last()).Select(grp =>
                (grp.Key, grp.Select(duo => duo.Item2.ToString()).Distinct()));
        }

        /// <summary>
        /// Retrieves the guids of the bucket that have their last path equal to propName and have their previous path equal to propSet (if specified)
        /// </summary>
        public static IEnumerable<QGuid> QueryPropSetProperties<T>(this PropertyTable.IReadOnlyStateBucket<T> bucket, T data, string propName, string propSet = "", bool equalsOnly = true) where T : struct, IEquatable<T>
        {
            // GetAllKeys(data) yields only the keys whose stored value equals data; those keys are
            // then matched on names. An empty or null propSet matches any set, and otherwise the
            // first segment must equal it exactly. A guid can be returned more than once if it
            // holds the value under several matching paths.
            return bucket.GetAllKeys(data).Where(key =>
            {
                if (string.IsNullOrEmpty(propSet) || key.Item2.Info.Path.First() == propSet)
                {
                    // With equalsOnly false, the property name only has to contain propName,
                    // ignoring case: "width" matches "OverallWidth". With equalsOnly true, the
                    // next line needs an exact, case-sensitive match.
                    if (!equalsOnly)
                        return key.Item2.Info.Path.Last().Contains(propName, StringComparison.OrdinalIgnoreCase);
                    return key.Item2.Info.Path.Last() == propName;
                }

                return false;
            }).Select(key => key.Item1);
        }

        /// <summary>
        /// Returns the paths of in-scope keys that have at least a set and a property segment. When
        /// setFilter is given, the first segment must contain it, case-sensitively, unlike
        /// GroupByPropertyName. A null scopeFilter passes every key; a non-null filter is asked
        /// about each guid even when it has no scope. A path repeats once per guid.
        /// </summary>
        public static IEnumerable<FullPropertyPathId> GetPathsOfPropSetProps<T>(
            this PropertyTable.IReadOnlyStateBucket<T> bucket, ScopeFilter scopeFilter, string setFilter = "")
            where T : struct, IEquatable<T>
        {
            return bucket.GetAllKeys().Where(x => scopeFilter == null || scopeFilter.IsInScope(x.Item1)).Select(x => x.Item2)
                .Where(path => path.Info.Path.Count() >= 2).Where(path =>
                    setFilter == "" || path.Info.Path.First().Contains(setFilter));
        }

        public static IEnumerable<(string, IEnumerable<(QGuid, T)>)> GroupByPropertyName<T>(this PropertyTable.IReadOnlyStateBucket<T> bucket, string propFilter, string setFilter) where T : struct, IEquatable<T>
        {
            // Filters the path groups and merges them by property name. Single-segment paths
            // survive only when setFilter is empty. The name must contain propFilter, ignoring
            // case, and an empty propFilter matches every name. The set must contain setFilter,
            // also ignoring case. Groups whose last segment is the same are then merged by
            // concatenating their (guid, value) pairs. With setFilter empty, [Height] and [SetA,
            // Height] both land under "Height".
            return bucket.GetFullPropertyPathGroupedEnumerator().Where(p => p.Item1.Info.Path.Count() >= 2 || setFilter.IsNullOrEmpty()).Where(p => p.Item1.Info.Path.Last().Contains(propFilter, StringComparison.OrdinalIgnoreCase)).Where(p => setFilter.IsNullOrEmpty() || p.Item1.Info.Path.First().Contains(setFilter, StringComparison.OrdinalIgnoreCase)).GroupBy(p => p.Item1.Info.Path.Last()).Select(grp => (grp.Key, grp.SelectMany(it => it.Item2)));
        }

        /// <summary>
        /// The unit of a property value: that of double and integer values, no unit for others.
        /// </summary>
        private static Unit Unit<T>(T value) => value switch
        {
            PropertyTable.DoubleProperty doubleProperty => doubleProperty.Unit,
            PropertyTable.IntegerProperty integerProperty => integerProperty.Unit,
            _ => Obtevia.Units.Unit.Null,
        };

        /// <summary>
        /// Gets the property value overview for the given combination of distinct property name + distinct property value
        /// combination and the list of element guids that match that combination.
        /// </summary>
        /// <param name="bucket">bucket to query</param>
        public static IEnumerable<(string, IEnumerable<(FullPropertyPathId, Unit, string, List<QGuid>)>)> GetPropertyOverview<T>(this PropertyTable.IReadOnlyStateBucket<T> bucket, HashSet<QGuid> guids) where T : struct, IEquatable<T>
        {
            // Takes each requested guid's properties in this bucket and drops single-segment
            // paths. It groups the rest by set name, then inside each set by the (path id, value)
            // pair. Guids with the same path and an equal value, by T's equality, fold into one
            // row. For example, A and B with [SetX, Height]=3 and C with [SetX, Height]=4 give two
            // rows under "SetX": one listing [A, B] and one listing [C]. Guids with no entries add
            // nothing. The guid list follows the HashSet's enumeration order.
            return 
                guids
                    .SelectMany(guid => bucket.GetAllProperties(guid).Select(duo => (guid, duo.Item1, duo.Item2)))
                    .Where(trio => trio.Item2.Info.Path.Count() >= 2)
                    // Group by product property name!
                    .GroupBy(trio => trio.Item2.Info.Path.First())
                    .Select(grp =>
                        (
                            grp.Key, // product property name 
                            grp.GroupBy(trio => (trio.Item2, trio.Item3)).Select(innerGroup => (
                                innerGroup.Key.Item1, // property path
                                Unit<T>(innerGroup.Key.Item2), // unit
                                innerGroup.Key.Item2.ToString(), // value
                                guids: innerGroup.Select(x => x.Item1).ToList()))
                        ));
        }

        /// <summary>
        /// Gets the FullPropertyPathId using the propset name and the property name.
        /// Returns FullPropertyPathId.Null if not found. 
        /// </summary>
        public static FullPropertyPathId GetFullPropertyPathId<T>(this PropertyTable.IReadOnlyStateBucket<T> bucket, string setName, string propName) where T : struct, IEquatable<T>
        {
            // Finds the first key whose path starts with setName and ends with propName, both
            // compared exactly. Middle segments are not checked, so [SetA, Group, Height] matches
            // ("SetA", "Height"). The scan runs over every key, so the same path is met once per
            // guid. If nothing matches, FirstOrDefault returns the default FullPropertyPathId.
            return bucket.GetAllKeys()
                .Select(pair => (pair.Item2, pair.Item2.Info))
                .Where(pair => pair.Info.Path.Count() >= 2 && pair.Info.Path.First() == setName &&
                               pair.Info.Path.Last() == propName)
                .Select(pair => pair.Item1)
                .FirstOrDefault();
        }

        public static IEnumerable<Obtevia.MicroIfc.FullPropertyPathId> GetAllFppIdForGuid(this PropertyTable.PropertyTableState table, QGuid guid)
        {
            // The HasInfoAbout check returns an empty sequence at once, so a guid the table does
            // not know never reaches the fourteen bucket scans.
            if (!table.HasInfoAbout(guid))
                return Enumerable.Empty<FullPropertyPathId>();
            // Concatenates the guid's paths from all fourteen buckets; each path belongs to
            // exactly one bucket's sequence.
            return
                table.BooleanProperties.GetAllPaths(guid)
                    .Concat(table.CompactStringProperties.GetAllPaths(guid))
                    .Concat(table.ComplexNumberProperties.GetAllPaths(guid))
                    .Concat(table.CompoundPlaneAngleProperties.GetAllPaths(guid))
                    .Concat(table.DoubleProperties.GetAllPaths(guid))
                    .Concat(table.IntegerProperties.GetAllPaths(guid))
                    .Concat(table.LogicalProperties.GetAllPaths(guid))
                    .Concat(table.SelectProperties.GetAllPaths(guid))
                    .Concat(table.StringProperties.GetAllPaths(guid))
                    .Concat(table.BooleanListProperties.GetAllPaths(guid))
                    .Concat(table.DoubleListProperties.GetAllPaths(guid))
                    .Concat(table.IntegerListProperties.GetAllPaths(guid))
                    .Concat(table.SelectListProperties.GetAllPaths(guid))
                    .Concat(table.StringListProperties.GetAllPaths(guid));
        }

        public static IEnumerable<(string, IEnumerable<string>)> GetAll(this PropertyTable.PropertyTableState table)
        {
            // Each bucket groups by property name on its own, so a name used in several buckets
            // appears once per bucket in this concatenation, each with its own distinct value
            // strings.
            return
                table.BooleanProperties.GetPropValuesPerProperty()
                    .Concat(table.CompactStringProperties.GetPropValuesPerProperty())
                    .Concat(table.ComplexNumberProperties.GetPropValuesPerProperty())
                    .Concat(table.CompoundPlaneAngleProperties.GetPropValuesPerProperty())
                    .Concat(table.DoubleProperties.GetPropValuesPerProperty())
                    .Concat(table.IntegerProperties.GetPropValuesPerProperty())
                    .Concat(table.LogicalProperties.GetPropValuesPerProperty())
                    .Concat(table.SelectProperties.GetPropValuesPerProperty())
                    .Concat(table.StringProperties.GetPropValuesPerProperty())
                    .Concat(table.BooleanListProperties.GetPropValuesPerProperty())
                    .Concat(table.DoubleListProperties.GetPropValuesPerProperty())
                    .Concat(table.IntegerListProperties.GetPropValuesPerProperty())
                    .Concat(table.SelectListProperties.GetPropValuesPerProperty())
                    .Concat(table.StringListProperties.GetPropValuesPerProperty());
        }

        public static IEnumerable<(string, IEnumerable<string>)> GetAll(this PropertyTable.PropertyTableState table, QGuid guid)
        {
            // Works like the table-wide GetAll, but each bucket only reports the properties of
            // this one guid.
            return
                table.BooleanProperties.GetPropValuesPerProperty(guid)
                    .Concat(table.CompactStringProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.ComplexNumberProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.CompoundPlaneAngleProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.DoubleProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.IntegerProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.LogicalProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.SelectProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.StringProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.BooleanListProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.DoubleListProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.IntegerListProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.SelectListProperties.GetPropValuesPerProperty(guid))
                    .Concat(table.StringListProperties.GetPropValuesPerProperty(guid));
        }

        public static IEnumerable<(string, HashSet<(QGuid, FullPropertyPathId)>)>
            GetAllGroupedByStringValue(this PropertyTable.PropertyTableState table, ScopeFilter scopeFilter)
        {
            // After concatenating the string-grouped buckets, groups again by the value text.
            // Equal texts from different buckets merge into one entry, and ToHashSet drops any
            // (guid, path) key met twice. Because the per-bucket scope filtering can leave empty
            // key sequences, a value text can come back with an empty set.
            return
                table.BooleanProperties.GetStringValueGroupedEnumerator(scopeFilter)
                    .Concat(table.CompactStringProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.ComplexNumberProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.CompoundPlaneAngleProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.DoubleProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.IntegerProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.LogicalProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.SelectProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.StringProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.BooleanListProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.IntegerListProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.DoubleListProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.SelectListProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(table.StringListProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .GroupBy(item => item.Item1)
                    .Select(grp => (grp.Key, grp.SelectMany(a => a.Item2).ToHashSet()));
        }

        /// <summary>
        /// Retrieve all property names that are part of the property set that matches the filter
        /// </summary>
        /// <param name="setFilter">set filter string</param>
        /// <returns>A list of property names that are child of all properties sets that match the filter</returns>
        public static IEnumerable<string> GetPropertyNamesOfPropsFromPropset(
            this PropertyTable.PropertyTableState table, ScopeFilter scopeFilter, string setFilter = "")
        {
            // Turns the set-property paths of every bucket into their property names. No Distinct
            // is applied, so a name repeats once per guid and per bucket that has it.
            return table.BooleanProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                .Select(path => path.Info.Path.Last())
                .Concat(table.CompactStringProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.ComplexNumberProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.CompoundPlaneAngleProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.DoubleProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.IntegerProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.LogicalProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.SelectProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.StringProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.BooleanListProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.DoubleListProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.IntegerListProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.SelectListProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()))
                .Concat(table.StringListProperties.GetPathsOfPropSetProps(scopeFilter, setFilter)
                    .Select(path => path.Info.Path.Last()));
        }


        /// <summary>
        /// Works for all prop datatypes.
        /// Retrieve all prop sets that have a path with a length of 2 and the last propname of the path is "propName".
        /// THen return the first path name.
        /// </summary>
        /// <param name="propName">must be a property with depth 2</param>
        public static IEnumerable<string> GetPropertySets(this PropertyTable.PropertyTableState table, string propName, string propValue, ScopeFilter scopeFilter)
        {
            // With propValue empty, GetAllPaths gives every in-scope path; otherwise it gives only
            // paths whose value text equals propValue. Only two-segment paths are kept, and an
            // empty propName accepts any property name. For a matching [Pset_Wall, FireRating]
            // path, "Pset_Wall" is yielded once per matching key, so set names can repeat.
            return table.GetAllPaths(propValue, scopeFilter)
                .Where(p => p.Info.Path.Count() == 2 && (String.IsNullOrEmpty(propName) || p.Info.Path.Last() == propName))
                .Select(p => p.Info.Path.First());
        }
        
        public static FullPropertyPathId GetPath(this PropertyTable.PropertyTableState table,
            PropertyTable.BucketEnum bucketEnum, string setName, string propName)
        {
            // Runs GetFullPropertyPathId on the bucket matching bucketEnum. Null, or any value not
            // listed, gives FullPropertyPathId.Null without a search, unlike ContainsData, which
            // throws for unlisted values.
            return bucketEnum switch
            {
                PropertyTable.BucketEnum.Boolean =>
                    table.BooleanProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.CompactString =>
                    table.CompactStringProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.ComplexNumber =>
                    table.ComplexNumberProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.CompoundPlaneAngle =>
                    table.CompoundPlaneAngleProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.Double =>
                    table.DoubleProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.Integer =>
                    table.IntegerProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.Logical =>
                    table.LogicalProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.Select =>
                    table.SelectProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.String =>
                    table.StringProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.ListBoolean => table.BooleanListProperties.GetFullPropertyPathId(setName,
                    propName),
                PropertyTable.BucketEnum.ListDouble =>
                    table.DoubleListProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.ListInteger => table.IntegerListProperties.GetFullPropertyPathId(setName,
                    propName),
                PropertyTable.BucketEnum.ListSelect =>
                    table.SelectListProperties.GetFullPropertyPathId(setName, propName),
                PropertyTable.BucketEnum.ListString =>
                    table.StringListProperties.GetFullPropertyPathId(setName, propName),
                _ => FullPropertyPathId.Null
            };
        }

        public static string TryGetValue(this PropertyTable.PropertyTableState table,
            FullPropertyPathId fullPropertyPathId, QGuid guid)
        {
            // The bucket comes from the path itself, so the path must have been made for the
            // bucket it names; a path is never tried in any other bucket.
            switch (fullPropertyPathId.Info.Bucket())
            {
                case PropertyTable.BucketEnum.Boolean when
                    table.BooleanProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.BooleanProperty propVal):
                    return propVal.ToString();
                case PropertyTable.BucketEnum.CompactString when
                    table.CompactStringProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.CompactStringProperty propVal):
                    return propVal.ToString();
                case PropertyTable.BucketEnum.ComplexNumber when
                    table.ComplexNumberProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.ComplexNumberProperty propVal):
                    return propVal.ToString();
                case PropertyTable.BucketEnum.CompoundPlaneAngle when
                    table.CompoundPlaneAngleProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.CompoundPlaneAngleProperty propVal):
                    return propVal.ToString();
                // Double, Integer and Logical return the text of the wrapped Value, while the
                // other cases return the text of the whole property struct. The two forms need not
                // match the text from GetStringValueGroupedEnumerator.
                case PropertyTable.BucketEnum.Double when
                    table.DoubleProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.DoubleProperty propVal):
                    return propVal.Value.ToString();
                case PropertyTable.BucketEnum.Integer when
                    table.IntegerProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.IntegerProperty propVal):
                    return propVal.Value.ToString();
                case PropertyTable.BucketEnum.Logical when
                    table.LogicalProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.LogicalProperty propVal):
                    return propVal.Value.ToString();
                case PropertyTable.BucketEnum.Select when
                    table.SelectProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.SelectProperty propVal):
                    return propVal.ToString();
                case PropertyTable.BucketEnum.String when
                    table.StringProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.StringProperty propVal):
                    return propVal.ToString();
                case PropertyTable.BucketEnum.ListBoolean when
                    table.BooleanListProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.PropertyList<PropertyTable.BooleanProperty> propVal):
                    return propVal.ToString();
                case PropertyTable.BucketEnum.ListDouble when
                    table.DoubleListProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.PropertyList<PropertyTable.DoubleProperty> propVal):
                    return propVal.ToString();
                case PropertyTable.BucketEnum.ListInteger when
                    table.IntegerListProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.PropertyList<PropertyTable.IntegerProperty> propVal):
                    return propVal.ToString();
                case PropertyTable.BucketEnum.ListSelect when
                    table.SelectListProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.PropertyList<PropertyTable.SelectProperty> propVal):
                    return propVal.ToString();
                case PropertyTable.BucketEnum.ListString when
                    table.StringListProperties.TryGetValue(guid, fullPropertyPathId,
                        out PropertyTable.PropertyList<PropertyTable.StringProperty> propVal):
                    return propVal.ToString();
                // This is reached both for a bucket with no case and when a case's guarded lookup
                // fails. A failed when-guard moves on to later cases, and none of them has the
                // same enum constant, so a missing value gives null, not an empty string.
                default:
                    return null;
            }
        }

        /// <param name="propVal">If the string is empty or null, all paths will be returned</param>
        public static IEnumerable<FullPropertyPathId> GetAllPaths(this PropertyTable.PropertyTableState table,
            string propVal, ScopeFilter scopeFilter)
        {
            // An empty propVal skips value matching and returns the path of every in-scope key in
            // every bucket, one path per (guid, path) key.
            if (string.IsNullOrEmpty(propVal))
            {
                return
                    table.BooleanProperties.GetAllKeys(scopeFilter).Select(duo => duo.Item2)
                        .Concat(table.CompactStringProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.ComplexNumberProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.CompoundPlaneAngleProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.DoubleProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.IntegerProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.LogicalProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.SelectProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.StringProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.BooleanListProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.DoubleListProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.IntegerListProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.SelectListProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2))
                        .Concat(table.StringListProperties.GetAllKeys(scopeFilter)
                            .Select(duo => duo.Item2));
            }

            // Otherwise each bucket is grouped by value text, and FilterOnValue keeps the paths
            // whose text equals propVal exactly.
            return
                FilterOnValue(propVal, table.BooleanProperties.GetStringValueGroupedEnumerator(scopeFilter))
                    .Concat(FilterOnValue(propVal,
                        table.CompactStringProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.ComplexNumberProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.CompoundPlaneAngleProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal, table.DoubleProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.IntegerProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.LogicalProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.SelectProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal, table.StringProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.BooleanListProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.DoubleListProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.IntegerListProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.SelectListProperties.GetStringValueGroupedEnumerator(scopeFilter)))
                    .Concat(FilterOnValue(propVal,
                        table.StringListProperties.GetStringValueGroupedEnumerator(scopeFilter)));
        }

        private static IEnumerable<FullPropertyPathId> FilterOnValue(string propVal,
            IEnumerable<(string, IEnumerable<(QGuid, FullPropertyPathId)>)> props)
        {
            // Compares with string.Equals, which is ordinal and case-sensitive. It keeps the
            // groups whose text matches, flattens their keys and drops the guid, so only paths
            // leave. A path held by three guids with that value is yielded three times.
            return props.Where(p => p.Item1.Equals(propVal)).SelectMany(grp => grp.Item2)
                .Select(pKey => pKey.Item2);
        }

        public static string GetName(this PropertyTable.PropertyTableState table, QGuid guid)
        {
            // The name is read only from the CompactString bucket under the fixed Name entity
            // path; a name stored in any other bucket is not found.
            if (table.CompactStringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Name),
                out PropertyTable.CompactStringProperty val))
                return val.Value;
            // The caller gets an empty string both when the name is missing and when it is stored
            // as empty.
            return string.Empty;
        }

        public static string GetDescription(this PropertyTable.PropertyTableState table, QGuid guid)
        {
            // The description is read only from the String bucket under the fixed Description
            // path. A missing description gives an empty string, just as with GetName.
            if (table.StringProperties.TryGetValue(guid, new FullPropertyPathId(EntityPropertyPathEnum.Description), out PropertyTable.StringProperty val))
                return val.Value;
            return string.Empty;
        }

        public static bool ContainsData(this PropertyTable.PropertyTableState state, QGuid guid, FullPropertyPathId fppId)
        {
            // The bucket is taken from the path, and each bucket then answers for this exact
            // (guid, path) pair.
            switch (fppId.Info.Bucket())
            {
                // A path whose bucket is Null cannot hold data, so it gives false without touching
                // any bucket.
                case PropertyTable.BucketEnum.Null: return false;
                case PropertyTable.BucketEnum.Boolean: return state.BooleanProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.Double: return state.DoubleProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.Integer: return state.IntegerProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.Logical: return state.LogicalProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.String: return state.StringProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.Select: return state.SelectProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.ComplexNumber: return state.ComplexNumberProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.CompoundPlaneAngle: return state.CompoundPlaneAngleProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.CompactString: return state.CompactStringProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.ListBoolean: return state.BooleanListProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.ListDouble: return state.DoubleListProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.ListInteger: return state.IntegerListProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.ListSelect: return state.SelectListProperties.ContainsData(guid,fppId);
                case PropertyTable.BucketEnum.ListString: return state.StringListProperties.ContainsData(guid,fppId);
                // An unlisted bucket value throws, with the bucket's name in the message. Adding a
                // BucketEnum member therefore needs a case here as well as in GetPath and
                // TryGetValue.
                default: throw new NotImplementedException(fppId.Info.Bucket().ToString());
            }
        }
    }
}
