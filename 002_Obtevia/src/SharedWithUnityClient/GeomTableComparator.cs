/*
 * Decides whether two lists of products, each stored in its own geometry table, hold the same
 * geometry once the comparison table's unit is scaled to the reference table's unit. Every
 * reference product is first turned into per-shell vertex sets, each carrying vertex and edge
 * counts and a center. Each comparison product then gets candidate references from an
 * extent-overlap query and is characterized in the reference unit. Candidates are checked first on
 * summed counts and then shell by shell. Pairing is greedy and first-fit, and the result is true
 * only when every product on both sides ends up paired.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using Obtevia.CalculationBasis;
using OblaVio.BrepCompare;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace SharedWithUnityClient;

public static class GeomTableComparator
{
    /// <summary>
    /// Base tolerance in meters, turned into the reference unit before use.
    /// </summary>
    public const double ToleranceBase = 1e-6;

    public static async Task<bool> CompareProductGeometries(IList<QGuid> guids, IList<QGuid> guidsRef,
        GeometryTable geomTable, GeometryTable geomTableRef)
    {
        // Converts comparison coordinates into reference units: with comparison OneMeter 1 and
        // reference OneMeter 1000, scaling is 1000, so a coordinate of 2.5 becomes 2500.
        double scaling = geomTableRef.OneMeter / geomTable.OneMeter;
        // Tolerance of 1e-6 meters expressed in the reference table's unit, the unit the scaled
        // comparison vertices are compared in; with OneMeter 1000 it becomes 1e-3.
        double scaledTolerance = geomTableRef.OneMeter * ToleranceBase;
        if (guids.Count != guidsRef.Count)
            return false;
        //Characterize references
        var guidToVertsRef = new Dictionary<QGuid, Dictionary<LabeledVertices, Characteristic>>();
        await foreach ((QGuid guidRef, var lBrepsRef) in GetLabeledBreps(guidsRef, geomTableRef))
        {
            guidToVertsRef[guidRef] = GetCharacterization(lBrepsRef);
        }

        // Per reference product, the shell characteristics collapse into summed counts and one
        // center, which serves as a cheap pre-filter.
        var guidToCharRef = guidToVertsRef.ToDictionary(kv => kv.Key, kv => Characteristic.Combine(kv.Value.Values));

        var matchingGuids = new Dictionary<QGuid, QGuid>(); //Key: ref, Value: comparison
        await foreach ((QGuid guid, var guidsRefInitial) in InitialCulling(guids, guidsRef, geomTable, geomTableRef))
        {
            var lBreps = await guid.GetLabeledBreps(geomTable);
            var lVertsCharac = GetCharacterization(lBreps, scaling);
            var characSum = Characteristic.Combine(lVertsCharac.Values);
            var matchingGuidRef = QGuid.Empty;
            // Skips references already claimed by an earlier product, so each reference pairs with
            // at most one comparison product.
            var culled = guidsRefInitial
                .Where(g => guidToCharRef.ContainsKey(g))
                .Where(g => !matchingGuids.ContainsKey(g));


            foreach (var guidRef in culled)
            {
                // The count test runs first so the costly shell-by-shell comparison runs only on
                // plausible candidates.
                if (characSum.EqualOnCounts(guidToCharRef[guidRef]) &&
                    CompareVertexSets(lVertsCharac, guidToVertsRef[guidRef], scaledTolerance))
                {
                    matchingGuidRef = guidRef;
                    break;
                }
            }
            
            // When no candidate passes, matchingGuidRef keeps its Empty start value and nothing is
            // recorded, which leaves this product unmatched.
            if (matchingGuidRef.IsValid)
            {
                matchingGuids.Add(matchingGuidRef, guid); //Key: ref, Value: comparison
            }
        }

        // Building HashSets collapses duplicate ids, and any product or reference left without a
        // partner makes the result false.
        var unmatchedComparisons = new HashSet<QGuid>(guids).Except(matchingGuids.Values);
        var unmatchedRefs = new HashSet<QGuid>(guidsRef).Except(matchingGuids.Keys);
        if (unmatchedComparisons.Any() || unmatchedRefs.Any())
            return false;
        return true;
    }

    /// <summary>
    /// Yields candidate references for each comparison product. References with no extents are
    /// never added to the tree. Comparison products with no extents are never yielded, so they stay
    /// unmatched.
    /// </summary>
    private static async IAsyncEnumerable<(QGuid, IEnumerable<QGuid>)> InitialCulling(IList<QGuid> guids,
        IList<QGuid> guidsRef, GeometryTable geomTable, GeometryTable geomTableRef)
    {
        var refExtentTree = new IwTree<QGuid>();
        foreach (var guidRef in guidsRef)
        {
            var extCellRef = await geomTableRef.GetExtents(guidRef);
            if (extCellRef != null)
                refExtentTree.AddToSpatialTree(extCellRef.Value, guidRef);
        }

        double scaling = geomTableRef.OneMeter / geomTable.OneMeter;
        foreach (var guid in guids)
        {
            var extCell = await geomTable.GetExtents(guid);
            if (extCell != null)
            {
                // The candidate list is every reference whose extents overlap this product's
                // extents, brought into the reference unit.
                yield return (guid, refExtentTree.EnumerateObjectsInBox(extCell.Value.Scale(scaling)));
            }
        }
    }

    /// <summary>
    /// Each comparison shell must claim a distinct reference shell. The tree query uses a fixed
    /// 1e-5 box around the center, and survivors must have equal counts, a center within tolerance
    /// and pass BrepTolerantCompare. The first shell with no match returns false at once.
    /// </summary>
    private static bool CompareVertexSets(Dictionary<LabeledVertices, Characteristic> labeledVertsChars,
        Dictionary<LabeledVertices, Characteristic> labeledVertsCharsRef, double tolerance)
    {
        if (labeledVertsChars.Count != labeledVertsCharsRef.Count)
            return false;
        var tree = TreeExtensions.BuildTree(labeledVertsCharsRef.ToDictionary(b => b.Key, b => b.Value.Center), 1e-5);
        var matchingLVerts = new Dictionary<LabeledVertices, LabeledVertices>();

        
        foreach (var (lVert, charac) in labeledVertsChars)
        {
            var candidates = TreeExtensions.EnumerateObjectsInBox(tree, charac.Center, 1e-5)
                .Where(lv => labeledVertsCharsRef.ContainsKey(lv))
                .Where(lv=> !matchingLVerts.ContainsKey(lv))
                .Where(lv => charac.EqualOnCounts(labeledVertsCharsRef[lv]))
                .Where(lv => charac.Center.Equal(labeledVertsCharsRef[lv].Center,
                    tolerance))
                .Where(lv => new BrepTolerantCompare(lVert, lv).Compare());
            // LabeledVertices.Empty() is the sentinel for an empty candidate list and fails
            // IsValid.
            var match = candidates.DefaultIfEmpty(LabeledVertices.Empty()).First();
            if (match.IsValid())
            {
                // Keyed by the reference shell, so a later shell cannot reuse it.
                matchingLVerts.Add(match, lVert);
            }
            else return false;
        }

        var unmatched = new HashSet<LabeledVertices>(labeledVertsChars.Keys).Except(matchingLVerts.Values);
        var unmatchedRefs = new HashSet<LabeledVertices>(labeledVertsCharsRef.Keys).Except(matchingLVerts.Keys);
        if(unmatched.Any() || unmatchedRefs.Any()) 
            return false;
        return true;
    }

    /// <summary>
    /// Holds vertex, edge and face counts packed into one vector, plus a center point.
    /// </summary>
    private class Characteristic
    {
        private readonly IwVector3d _elementCounts;
        public IwVector3d Center;

        public Characteristic(int nVertices, int nEdges, int nFaces, IwVector3d center)
        {
            _elementCounts = new IwVector3d(nVertices, nEdges, nFaces);
            Center = center;
        }

        public Characteristic(IwVector3d counts, IwVector3d center)
        {
            _elementCounts = counts;
            Center = center;
        }

        public static Characteristic Combine(IEnumerable<Characteristic> characteristics)
        {
            // An empty input gives zero counts and a zero center.
            if (!characteristics.Any()) return new Characteristic(IwVector3d.Zero, IwVector3d.Zero);
            var totalCount = characteristics.Select(c => c._elementCounts).Aggregate((c1, c2) => c1 + c2);
            var centers = characteristics.Select(c => c.Center);
            var extent = new IwExtent3dBuilder();
            extent.AddPoints(centers);
            // The combined center is the midpoint of the bounding box of the part centers, not
            // their mean: for centers at x = 0, 2 and 10 it gives x = 5.
            return new Characteristic(totalCount, extent.ToExtent(0).Value.Mid);
        }

        public bool EqualOnCounts(Characteristic other)
        {
            // Counts are whole numbers, so a 1e-10 tolerance amounts to exact equality.
            return _elementCounts.Equal(other._elementCounts, 1e-10);
        }
    }

    /// <summary>
    /// Creates one entry per shell of each distinct labeled brep. Its transformation is
    /// concatenated with the unit scaling so that vertex positions land in the reference unit.
    /// ToDictionary throws if two entries are equal keys.
    /// </summary>
    private static Dictionary<LabeledVertices, Characteristic> GetCharacterization(IEnumerable<LabeledBrep> lBreps,
        double scaling = 1)
    {
        return lBreps
            .Distinct()
            .SelectMany(lbrep => lbrep.Brep.GetShellVertices().Select(
                // vertices are transformed
                sv => new LabeledVertices(sv,
                    lbrep.Transformation.ConcatenateBefore(TransformCreator.Scale(scaling)))))
            .ToDictionary(lVert => lVert, lVert => CreateCharacteristic(lVert));
    }

    /// <summary>
    /// The edge count sums the outgoing coedges of every vertex, and the face count stays 0. The
    /// center is the midpoint of the vertex bounding box, or zero when there is no box.
    /// </summary>
    private static Characteristic CreateCharacteristic(LabeledVertices vertices)
    {
        int nVerts = 0;
        int nEdges = 0;
        foreach (var vertex in vertices.Vertices)
        {
            nVerts++;
            nEdges += vertex.CountOutgoingCoEdges();
        }

        return new Characteristic(nVerts, nEdges, default, TreeExtensions.BoundingBoxFromVerticesOnly(vertices)?.Mid ?? IwVector3d.Zero);
    }
    
    /// <summary>
    /// Loads each product's labeled breps one after another, yielding each pair as soon as it is
    /// loaded.
    /// </summary>
    private static async IAsyncEnumerable<(QGuid, IList<LabeledBrep>)> GetLabeledBreps(IEnumerable<QGuid> guids,
        GeometryTable geomTable)
    {
        foreach (QGuid guid in guids)
        {
            var lBreps = await guid.GetLabeledBreps(geomTable);
            yield return (guid, lBreps);
        }
    }

}
