/*
 * Geometry helpers for feature detection: a test for whether two surfaces run parallel, edge
 * sampling for exact and polygonal solids and faces, a weighted plane fit over those samples, and
 * a heuristic that flags polygon solids as likely tessellated. The sampling methods give each
 * sample a weight tied to edge length. Samples that compare equal are merged and their weights
 * summed, so long edges and shared end points count more. FitPlaneToEdgeSamples takes such
 * weighted samples as input. The tolerance constants are exposed through read-only properties so
 * callers can reuse the same thresholds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.Profiles;

namespace Obtevia.GeometryOperations
{
    public static class DetectionUtilities
    {
        public static int SamplesParallel { get; } = _nSamplesParallel;
        public static double AngleTolParallelNURBSDegrees { get; } = _angleTolParallelNURBSDegrees;
     
        public static double DistTolMultNURBSSampling { get; } = _distTolMultNURBSSampling;
   
        public static double OverlapFractionParallelNURBS { get; } = _overlapFractionParallelNURBS;

        /// <summary>
        /// Number of points taken along each exact edge; both SampleEdge overloads use it as their
        /// default.
        /// </summary>
        private const int _nCurvedEdgeSamples = 3;
        private const double _angleTolParallelNURBSDegrees = 1;
        private const int _nSamplesParallel = 10;
        private const double _overlapFractionParallelNURBS = 0.5;
        private const double _distTolMultNURBSSampling = 5;

        /// <summary>
        /// Returns each distinct sample point once, with the weights of all edges that produced it
        /// summed. Solids that are neither exact nor meshed give an empty sequence.
        /// </summary>
        /// <summary>
        /// Whether two surfaces run parallel: their normals agree (or are opposite) within
        /// normalEqualTol degrees and their distance is the same everywhere within tolerance.
        /// Two planes are compared directly. Other surfaces are compared at a grid of
        /// SamplesParallel × SamplesParallel points of the first surface dropped onto the
        /// second: at least OverlapFractionParallelNURBS of them must land, all with matching
        /// normals on the same side, and their distances may spread by DistTolMultNURBSSampling ×
        /// tolerance at most. Returns whether they are parallel, whether the normals point
        /// against each other, and the (mean) distance between them.
        /// </summary>
        public static (bool parallel, bool opposing, double distance) SurfaceIsParallelTo(IwSurface surface, IwSurface other, double tolerance,
            double normalEqualTol = _angleTolParallelNURBSDegrees)
        {
            if (surface == null || other == null)
                return (false, false, 0);
            // Normals are compared by the absolute dot product, so opposite normals also pass;
            // with the default of 1 degree, cosTol is about 0.99985 and any |dot| below it
            // rejects.
            double cosTol = Math.Cos(IwMath.DegreesToRadians(normalEqualTol));

            if (surface is IwPlane plane && other is IwPlane otherPlane)
            {
                // A plane has one normal everywhere, so evaluating both planes at the middle of
                // their UV domains is enough.
                var uv = plane.NaturalUVDomain.Mid;
                var otherUv = otherPlane.NaturalUVDomain.Mid;
                var normal = plane.EvaluateNormal(uv);
                var otherNormal = otherPlane.EvaluateNormal(otherUv);
                var dot = normal.Dot(otherNormal);
                if (Math.Abs(dot) < cosTol)
                    return (false, false, 0);
                // The offset between the two mid points is projected onto the first normal; for
                // the planes z=0 and z=2 with normal (0,0,1), the distance is 2.
                var distance = Math.Abs((otherPlane.EvaluatePoint(otherUv) - plane.EvaluatePoint(uv)).Dot(normal));
                return (true, dot < 0, distance);
            }

            var domain = surface.NaturalUVDomain;
            int total = 0;
            int landed = 0;
            int opposingCount = 0;
            double minDistance = double.MaxValue;
            double maxDistance = double.MinValue;
            double sumDistance = 0;
            for (int i = 0; i < _nSamplesParallel; i++)
            {
                // Cell-centred parameters (i+0.5)/n keep samples off the domain boundary; for a
                // domain of [0,1] and n=10, u runs 0.05, 0.15, …, 0.95.
                double u = domain.Min.x + (domain.Max.x - domain.Min.x) * (i + 0.5) / _nSamplesParallel;
                for (int j = 0; j < _nSamplesParallel; j++)
                {
                    double v = domain.Min.y + (domain.Max.y - domain.Min.y) * (j + 0.5) / _nSamplesParallel;
                    total++;
                    var uv = new IwVector2d(u, v);
                    var point = surface.EvaluatePoint(uv);
                    // A point that does not drop onto the other surface still counts toward total
                    // but not toward landed, which lowers the overlap fraction.
                    if (!other.DropPoint(point, out IwVector2d otherUv, out double distance))
                        continue;
                    var normal = surface.EvaluateNormal(uv);
                    var otherNormal = other.EvaluateNormal(otherUv);
                    var dot = normal.Dot(otherNormal);
                    // A single landed sample with mismatched normals rejects the whole pair at
                    // once.
                    if (Math.Abs(dot) < cosTol)
                        return (false, false, 0);
                    landed++;
                    if (dot < 0) opposingCount++;
                    minDistance = Math.Min(minDistance, distance);
                    maxDistance = Math.Max(maxDistance, distance);
                    sumDistance += distance;
                }
            }

            // With a 10×10 grid and a fraction of 0.5, at least 50 of the 100 samples must land.
            if (landed == 0 || landed < total * _overlapFractionParallelNURBS)
                return (false, false, 0);
            // Landed samples must all face the same way or all face opposite ways; a mix rejects.
            if (opposingCount != 0 && opposingCount != landed)
                return (false, false, 0);
            // Only the spread of the distances is bounded, not their size; with tolerance 0.01 the
            // spread may be at most 0.05.
            if (maxDistance - minDistance > tolerance * _distTolMultNURBSSampling)
                return (false, false, 0);
            // opposing is true only when every landed sample had opposite normals, and the
            // distance returned is the mean over landed samples.
            return (true, opposingCount == landed, sumDistance / landed);
        }

        public static IEnumerable<(IwVector3d point, double weight)> SampleEdges(this OblaVio.BrepVariants.Brep solid)
        {
            // Keyed by point, so an end point shared by several edges becomes one entry whose
            // weight is the sum of its edges' contributions.
            var samplesWithWeights = new Dictionary<IwVector3d, double>();
            var brep = solid.Get();
            if (brep is IwBrep b)
            {
                var samples = b.EnumerateEdges().SelectMany(e => e.SampleEdge(_nCurvedEdgeSamples));
                foreach (var sample in samples)
                    AddToWeightedDict(samplesWithWeights, sample);
            }
            else if (brep is IwPolyBrep pb)
            {
                foreach (var edge in pb.EnumerateEdges())
                {
                    // A polygonal edge gives only its two end points, each weighted half the edge
                    // length; a vertex shared by edges of length 2 and 4 ends with weight 1 + 2 =
                    // 3.
                    var samples = SamplePolyEdge(edge);
                    foreach (var sample in samples)
                        AddToWeightedDict(samplesWithWeights, sample);
                }

            }
            else
            {
                return Enumerable.Empty<(IwVector3d point, double weight)>();
            }
            return samplesWithWeights.Select(kvp => (kvp.Key, kvp.Value));
        }

        public static IEnumerable<(IwVector3d point, double weight)> SampleEdges(this OblaVio.BrepVariants.Face face)
        {
            var brep = face.Get();
            if (brep is IwFace b)
            {
                var samplesWithWeights = new Dictionary<IwVector3d, double>();
                var samples = b.EnumerateEdges().SelectMany(e => e.SampleEdge(_nCurvedEdgeSamples));
                foreach (var sample in samples)
                    AddToWeightedDict(samplesWithWeights, sample);
                return samplesWithWeights.Select(kvp => (kvp.Key, kvp.Value));
            }

            if (brep is IwPolyFace pb)
            {
                // Keyed by vertex rather than by point, so end points merge when their vertices
                // compare equal; the output then reads each vertex's Point.
                var samplesWithWeights = new Dictionary<IwPolyVertex, double>();
                foreach (var edge in pb.EnumerateEdges())
                {
                    var weight = edge.Length() * 0.5;
                    AddToWeightedDict(samplesWithWeights, (edge.StartVertex, weight));
                    AddToWeightedDict(samplesWithWeights, (edge.EndVertex, weight));
                }
                return samplesWithWeights.Select(kvp => (kvp.Key.Point, kvp.Value));
            }
            return Enumerable.Empty<(IwVector3d point, double weight)>();
        }

        private static void AddToWeightedDict<T>(Dictionary<T, double> dict, (T point, double weight) edge)
        {
            // Adds to an existing weight instead of overwriting it, which is what makes repeated
            // points accumulate.
            if(dict.TryGetValue(edge.point, out var oldWeight))
                dict[edge.point] = edge.weight + oldWeight;
            else
                dict[edge.point] = edge.weight;
        }
        
        public static IEnumerable<IwVector3d> SampleEdge(this in OblaVio.BrepVariants.Edge edge, IwExtent3d boundingBox, OblaVio.Transformations.TransformSRT worldToEdge, int samplesCount = _nCurvedEdgeSamples)
        {
            var curve = edge.GetEdgeCurve();
            // An extent has exactly eight corners, so they fit in a fixed stack buffer with no
            // heap allocation.
            Span<IwVector3d> corners = stackalloc IwVector3d[8];
                
            boundingBox.ComputeEightCorners(corners);

            IwExtent1dBuilder extentBuilder = default;
            for (var i = 0; i < corners.Length; i++)
            {
                // Each box corner is moved into the edge's frame and mapped to its closest curve
                // parameter; the span of those parameters is the part of the curve that faces the
                // box.
                var local = worldToEdge.TransformPoint(corners[i]);
                var proj = curve.ClosestPoint(local, edge.Tolerance);
                extentBuilder.AddValue(proj);
            }

            var interval = extentBuilder.ToExtent();
            // A null extent means no parameter was added, and the result is then empty.
            if (interval is null)
                return Enumerable.Empty<IwVector3d>();
            
            // The end parameter is included as well: for an interval of [2,6] and 3 samples, the
            // step is 2 and the parameters are 2, 4 and 6.
            var step = interval.Value.Length / (samplesCount - 1);
            // Evaluates samplesCount parameters starting at the range minimum.
            return Enumerable.Range(0, samplesCount)
                .Select(i => curve.EvaluatePoint(interval.Value.Min+i*step));
        }

        public static IEnumerable<(IwVector3d point, double weight)> SampleEdge(this IwEdge edge, int samplesCount = _nCurvedEdgeSamples)
        {
            // The pooled list goes back to the pool when the method returns, so the result must be
            // copied out before that point.
            using var pool = ObjectPool.CheckoutList<IwVector3d>(samplesCount, out var points);
            points.AddRange(edge.PrimaryEdgeuse.SampleEdgeUse(true, true, samplesCount));
            if (!points.Any())
                return Enumerable.Empty<(IwVector3d point, double weight)>();
            var length = 0.0;
            // The length is measured along the polyline through the samples, not along the exact
            // curve.
            for (var i = 0; i < points.Count-1; i++)
                length += points[i].DistanceBetween(points[i + 1]);
            // Every sample gets the same weight, and the weights add up to the length; samples at
            // x = 0, 1 and 2 give length 2 and weight 2/3 each.
            var weight = length / points.Count;
            // ToList copies the results now; a lazy Select would read the pooled list after it has
            // gone back to the pool.
            return points.Select(p => (p, weight)).ToList();
        }

        public static IEnumerable<(IwVector3d point, double weight)> SamplePolyEdge(this IwPolyEdge polyEdge)
        {
            // Half the length goes to each end, so one edge's weights add up to its length, the
            // same as for sampled exact edges.
            var weight = polyEdge.Length() * 0.5;
            yield return (polyEdge.StartPoint, weight);
            yield return (polyEdge.EndPoint, weight);
        }
        
        public static IwPlane FitPlaneToEdgeSamples(List<(IwVector3d point, double weight)> samples)
        {
            // convert tuples into separate lists for .net .NET standard 2.0
            var onlyPoints = samples.Select(s => s.point).ToList();
            // The weights list matches onlyPoints index by index, so the two projections must keep
            // the order of samples.
            var weights = samples.Select(s => s.weight).ToList();
            
            IwGeometryUtilities.BestFitPlane(onlyPoints, weights, out var norm, out var pointOnPlane);
            return new IwPlane(pointOnPlane, norm, null);
        }
        
        public static bool IsProbablyTesselated(this OblaVio.BrepVariants.Brep brep)
        {
            if (brep.IsEmpty() || !brep.Is<IwPolyBrep>())
                return false;
            var poly = brep.Get<IwPolyBrep>();

            var overallFaces = 0;
            var voidFaces = 0;
            foreach (var face in poly.EnumerateFaces())
            {
                // Every loop after a face's first counts as a hole, so faces with holes raise the
                // threshold below.
                voidFaces += Math.Max(0,face.LoopsCount()-1);
                overallFaces++;
            }
            // This is checked before the small-count test: with 10 hole loops the threshold is 500
            // + 10 × 50 = 1000 faces.
            if (overallFaces > 500 + voidFaces*50)
                return true;
            if (overallFaces < 20)
                return false;
            // The faces are enumerated a second time to count triangles; 60 triangles among 100
            // faces give 0.6, which is above one half and returns true.
            return (double)poly.EnumerateFaces().Count(face => face.NumberOfVertices() == 3)/overallFaces > 0.5;
        }

    }
}
