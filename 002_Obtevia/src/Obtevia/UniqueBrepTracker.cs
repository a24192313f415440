/*
 * Deduplicates Brep geometry in a mutable geometry table. Candidates are bucketed by a tolerant
 * compare key and then checked with a translation-invariant comparison. A match is reused, wrapped
 * in a transform if it is offset; otherwise a new geometry is created and tracked.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using OblaVio.MathUtilities;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using TransformSRT = OblaVio.Transformations.TransformSRT;

namespace Obtevia;

public partial class UniqueBrepTracker
{
    private readonly MutableGeometryTable _table;
    /// <summary>
    /// Key collisions are possible, so each list holds candidates rather than confirmed duplicates.
    /// </summary>
    private readonly Dictionary<int, List<uint>> _uniqueBrepGeometries = new();

    public UniqueBrepTracker(MutableGeometryTable table)
    {
        _table = table;
    }

    public async Task<(GeometryTable.BrepGeometry? match, TransformSRT transform, int compareKey)>
        FindMatchingGeometry(Brep brep, int? optKey = null)
    {
        // The key is returned even without a match, so ConstructGeometry can track the new
        // geometry without recomputing it.
        int compareKey = optKey ?? GetTolerantCompareKey(brep);
        if (_uniqueBrepGeometries.TryGetValue(compareKey, out var potentialMatches))
        {
            foreach (var id in potentialMatches)
            {
                var brepGeom = _table.GetGeometry(id) as GeometryTable.BrepGeometry;
                Brep existingBrep = await brepGeom.GetBrep();
                if (CompareTranslationInvariant(existingBrep, brep, out var transform))
                    return (brepGeom, transform, compareKey);
            }
        }

        return (null, TransformSRT.Identity(), compareKey);
    }

    public async Task<GeometryTable.Geometry> ConstructGeometry(Brep brep)
    {
        var (matchingBrepGeometry, transform, compareKey) = await FindMatchingGeometry(brep);
        if (matchingBrepGeometry is not null)
        {
            return !transform.IsIdentity ?
                _table.TransformGeometry(matchingBrepGeometry, transform) : matchingBrepGeometry;
        }

        var geom = new GeometryTable.BrepValueGeometry(_table, brep);
        TrackGeometry(geom.Id, compareKey);

        return geom;
    }

    public void TrackGeometry(uint geomId, int compareKey)
    {
        if (!_uniqueBrepGeometries.TryGetValue(compareKey, out var sameHashGeometries))
            _uniqueBrepGeometries[compareKey] = sameHashGeometries = new();

        sameHashGeometries.Add(geomId);
    }

    /// <summary>
    /// Doubles the value and scales it to three significant digits so that nearby values share a
    /// key. For example, 0.1234 becomes 0.2468, then 246.8, then 247, while a value within tol of
    /// zero gives 0.
    /// </summary>
    internal static int QuantizeValue(double num, double tol)
    {
        if (DoubleCompare.Equal(num, 0, tol))
            return 0;

        num *= 2;

        var sign = num < 0 ? -1 : 1;
        num *= sign;

        while (num >= 1000)
            num /= 10;

        while (num < 100)
            num *= 10;

        int iv = (int)Math.Round(num);
        // Rounding 999.5 or above yields 1000, which is folded to 100, the same digits one decade
        // down.
        if (iv == 1000)
            iv = 100;

        return sign * iv;
    }
}
