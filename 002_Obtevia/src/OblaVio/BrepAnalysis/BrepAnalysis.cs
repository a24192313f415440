/*
 * Extension helpers measure and take apart boundary representations that are held either as an
 * exact IwBrep or a polygonal IwPolyBrep, mostly reached through Brep and Face wrappers whose
 * Get() returns the underlying object. Each wrapper overload switches on that object's type and
 * calls the matching concrete overload. Unknown types fall back to false, 0, null or default,
 * except in ComputePreciseProperties, which throws. Volume paths funnel into
 * ComputePreciseProperties, which picks an origin and a default mass behavior before calling the
 * kernel. The remaining helpers split face loops into outer and inner curve lists, copy faces and
 * test two edges in separate frames for overlap.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.Utils;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepAnalysis
{
    public static class BrepAnalysis
    {
        public static bool IsEmpty(this IwBrep brep)
        {
            // Null counts as empty, so callers need no separate null check; otherwise vertices,
            // edges and faces must all be absent.
            if (brep == null)
                return true;
            return (brep.FacesCount() == 0 && brep.VerticesCount() == 0 && brep.EdgesCount() == 0);
        }

        public static bool IsEmpty(this IwPolyBrep polyBrep)
        {
            if (polyBrep == null)
                return true;
            // The polygonal variant counts vertices through its vertex list head rather than a
            // count method.
            return polyBrep.VertexListHead.Count == 0 && polyBrep.FacesCount() == 0 && polyBrep.EdgesCount() == 0;
        }

        public static bool IsClosed(this Brep brep)
        {
            // Dispatches on the wrapped object; anything that is neither kind is reported as not
            // closed.
            switch (brep.Get())
            {
                case IwBrep brep1:
                    return brep1.IsClosed();
                case IwPolyBrep polyBrep:
                    return polyBrep.IsClosed();
                default:
                    return false;
            }
        }

        public static bool IsClosed(this IwBrep brep)
        {
            // Closedness is judged only by region count: more than one region is treated as
            // closed, and null is not closed.
            if (brep != null)
                return brep.GetRegions().Count > 1;
            return false;

        }

        public static bool IsClosed(this IwPolyBrep polyBrep)
        {
            // Enumerable.All is true on an empty sequence, so a non-null polybrep with no shells
            // reports closed.
            return polyBrep != null && polyBrep.EnumerateShells().All(s => s.IsClosed());
        }

        public static double CalculateVolume(this IwBrep brep, double relativeAccuracy)
        {
            // Null short-circuits to 0 before the brep is wrapped, so the wrapper overload never
            // sees a null.
            if (brep == null) return 0;
            return new Brep(brep).CalculateVolume(relativeAccuracy);
        }

        public static double CalculateVolume(this IwPolyBrep polyBrep)
        {
            return polyBrep == null ? 0 : new Brep(polyBrep).CalculateVolume();
        }

        public static double CalculateVolume(this Brep brep, double relativeAccuracy = 1E-5)
        {
            // An empty brep returns 0 without calling the kernel.
            if (brep.IsEmpty()) return 0;
            List<IwVector3d> moments = new List<IwVector3d>();
            // Passing null origin and behavior makes ComputePreciseProperties use the bounding-box
            // midpoint and the default behavior; only the volume output is kept.
            brep.ComputePreciseProperties(relativeAccuracy, null, null, false, out var _, out var volume, out var _, out var _, moments);
            return volume;
        }

        public static double CalculateArea(this Brep brep, double relativeAccuracy)
        {
            // Sums per-face areas starting from 0, so a brep with no faces gives 0 and faces of
            // unknown type add 0.
            return brep.EnumerateFaces().Aggregate(0d, (a, f) => a + f.CalculateFaceArea(relativeAccuracy));
        }

        public static void ComputePreciseProperties(this Brep brep, double relativeAccuracy, IwVector3d? crOriginOfComputation, IwMassPropertyBehavior crBehavior, bool useCog, out double area, out double volume, out double mass, out IwVector3d cog, List<IwVector3d> moments)
        {
            // Outputs are zeroed first, so the early return for a missing bounding box leaves
            // area, volume, mass and cog all at zero.
            area = volume = mass = 0;
            cog = IwVector3d.Zero;
            IwVector3d origin;

            if (crOriginOfComputation.HasValue)
                origin = crOriginOfComputation.Value;
            else
            {
                var bb = brep.CalculateBoundingBox();
                if (!bb.HasValue) return;
                origin = bb.Value.Mid;
            }

            // When no behavior is supplied, one is built with zero numeric arguments and the
            // solid-region face area mode.
            var behavior = crBehavior ?? new IwMassPropertyBehavior(0, 0, 0, 0, IwMassPropertyBehavior.EFaceAreaBehaviour.eSolidRegion, 0);

            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    iwBrep.ComputePreciseProperties(relativeAccuracy, origin, behavior, useCog, out area, out volume, out mass, out cog, moments);
                    break;
                case IwPolyBrep iwPolyBrep:
                    {
                        // Properties are computed on a new IwPolyBrep built from the source rather
                        // than on the source object itself.
                        var pBrep = new IwPolyBrep(iwPolyBrep, false);
                        pBrep.ComputeProperties(origin, out area, out volume, out cog, moments, behavior.m_dFaceThickness);
                        // Mass is computed here from density times volume, e.g. density 2 and
                        // volume 3 give mass 6.
                        mass = behavior.m_dDensity * volume;
                        break;
                    }
                default:
                    // Unlike the other dispatchers, an unknown kind is an error here, because the
                    // outputs have no meaningful fallback.
                    throw new InvalidOperationException("Unknown type");
            }
        }

        public static double CalculateFaceArea(this Face face, double relativeAccuracy)
        {
            switch (face.Get())
            {
                case IwFace iwFace:
                    return iwFace.CalculateFaceArea(relativeAccuracy);
                case IwPolyFace iwPolyFace:
                    return iwPolyFace.CalculateFaceArea();
                default:
                    return 0;
            }
        }

        public static double CalculateFaceArea(this IwFace face, double relativeAccuracy)
        {
            // A face without a bounding box has area 0.
            var bb = face.CalculateBoundingBox(true);
            if (!bb.HasValue)
                return 0d;
            var box = bb.Value;
            var diagLength = box.DiagonalVector.Length();
            List<IwVector3d> moments = new List<IwVector3d>();
            // The box midpoint is the origin and the squared diagonal is passed along; e.g. a 3 by
            // 4 by 0 box has diagonal 5 and passes 25.
            face.ComputePreciseProperties(IwOrientationType.SameOrientation, relativeAccuracy, box.Mid, diagLength * diagLength, 0, out var areaProp, out _, moments);
            return areaProp;
        }

        public static double GetMaxTolerance(this IwBrep brep, bool useBoundingBox = true)
        {
            double res = 0;
            // With the bounding box, a floor of 1e-5 times its diagonal is added, e.g. diagonal
            // 200 gives 0.002; without a box the diagonal is taken as 1, giving 1e-5.
            if (useBoundingBox)
            {
                var brepBoundingBox = brep.CalculateBoundingBox(false);
                var bbDiag = brepBoundingBox.HasValue ? brepBoundingBox.Value.DiagonalVector.Length() : 1;
                res = 0.00001 * bbDiag;
            }
            // Enumerable.Max throws on an empty sequence, so the brep needs at least one vertex,
            // one edge and one face.
            double maxTol = brep.EnumerateVertices().Max(v => v.Tolerance);
            double maxEdgeTol = brep.EnumerateEdges().Max(e => e.Tolerance);
            double maxFaceTol = brep.EnumerateFaces().Max(f => f.Tolerance);
            // The result is the largest of the brep tolerance, the element tolerances and the
            // floor, which stays 0 when useBoundingBox is false.
            return Std.Enumerate(new double[] { brep.Tolerance, maxTol, maxEdgeTol, maxFaceTol, res }).Max();
        }

        public static (List<IwCurve> outer, List<List<IwCurve>> inner) GetLoopCurves(this Face face)
        {
            switch(face.Get())
            {
                case IwFace iwFace:
                    return iwFace.GetLoopCurves();
                case IwPolyFace polyFace:
                    return polyFace.GetLoopCurves();
                default:
                    return (null, null);
            }
        }

        public static Brep CopyFaces(this Brep brep, IEnumerable<Face> faces)
        {
            switch (brep.Get())
            {
                case IwBrep iwBrep:
                    // The cast with as maps faces of the other kind to null entries, so the faces
                    // must match the brep's kind.
                    var sourceFaces = new List<IwFace>(faces.Select(face => face.Get() as IwFace));
                    var target = new IwBrep();
                    iwBrep.CopyFaces(sourceFaces, target, null);
                    return target;
                case IwPolyBrep iwPolyBrep:
                    var polyFaces = faces.Select(face => face.Get() as IwPolyFace);
                    // The copy inherits the source polybrep's tolerance.
                    var copy = new IwPolyBrep(iwPolyBrep.Tolerance);
                    copy.CopyFacesFrom(iwPolyBrep, polyFaces, true, null, null);
                    return copy;
                default:
                    return default;
            }
        }

        public static (List<IwCurve> outer, List<List<IwCurve>> inner) GetLoopCurves(this IwFace face)
        {
            // Loops are read from the upward faceuse when the surface normal is outward, otherwise
            // from its partner, so their orientations are judged on the outward side.
            var faceUse = face.SurfaceNormalIsOutward() ? face.UpwardFaceuse : face.UpwardFaceuse.OtherFaceuse;
            List<IwCurve> outer = null;
            List<List<IwCurve>> inner = new List<List<IwCurve>>();
            foreach (var loop in faceUse.EnumerateLoopuses())
            {
                switch (loop.Orientation)
                {
                    case IwOrientationType.SameOrientation:
                        // At most one loop may have the same orientation; if none does, outer
                        // stays null while inner is still a list.
                        if (outer != null)
                            throw new ArgumentException("Multiple outer loops for face");
                        // Each edgeuse yields a trimmed curve, reversed where needed, so the list
                        // follows the loop direction.
                        outer = new List<IwCurve>(loop.EnumerateEdgeuses().Select(eu => eu.GetOrientedCurve()));
                        break;
                    case IwOrientationType.OppositeOrientation:
                        inner.Add(new List<IwCurve>(loop.EnumerateEdgeuses().Select(eu => eu.GetOrientedCurve())));
                        break;
                    default:
                        throw new ArgumentException("Unknown orientation for loop of face");
                }
            }

            return (outer, inner);
        }

        public static (List<IwCurve> outer, List<List<IwCurve>> inner) GetLoopCurves(this IwPolyFace face)
        {
            var loops = face.GetPolyLoops();

            List<IwCurve> outer = null;
            List<List<IwCurve>> inner = new List<List<IwCurve>>();
            foreach (var loop in loops)
            {
                var edges = new List<IwPolyEdge>();
                // GetPolyEdges fills the supplied list in place.
                loop.GetPolyEdges(edges);
                switch (loop.Orientation)
                {
                    case IwOrientationType.SameOrientation:
                        if (outer != null)
                            throw new ArgumentException("Multiple outer loops for face");
                        // Polygon edges are turned into straight line segments, mirroring the
                        // exact-face version.
                        outer = new List<IwCurve>(edges.Select(e => e.GetLineSegmentFromPolyEdge()));
                        break;
                    case IwOrientationType.OppositeOrientation:
                        inner.Add(new List<IwCurve>(edges.Select(e => e.GetLineSegmentFromPolyEdge())));
                        break;
                    default:
                        throw new ArgumentException("Unknown orientation for loop of face");
                }
            }

            return (outer, inner);
        }

        public static bool AreOverlappingEdges(Edge edge, TransformSRT edgeToWorld, Edge otherEdge, TransformSRT otherEdgeToWorld, double tol, out IwExtent1d? interval, out IwExtent1d? otherInterval) {
            // Combining the inverse of edgeToWorld with otherEdgeToWorld expresses the other edge
            // in this edge's frame, so all comparisons happen in one coordinate system.
            TransformSRT inverse = edgeToWorld.Invert();
            TransformSRT transform = inverse.ConcatenateAfter(otherEdgeToWorld);

            if (edge.IsLinear() && otherEdge.IsLinear()) {
                // Two linear edges are compared only by their points at 0 and 1, skipping the
                // general curve intersection.
                return OblaVio.MathUtilities.Misc.AreOverlappingSegments(edge.EvaluatePoint(0), edge.EvaluatePoint(1), transform.TransformPoint(otherEdge.EvaluatePoint(0)), transform.TransformPoint(otherEdge.EvaluatePoint(1)), tol, out interval, out otherInterval);
            }

            IwCurve curve = edge.GetEdgeCurve();
            IwCurve otherCurve = otherEdge.GetEdgeCurve();

            // Outputs are reset so every false return below leaves both intervals null.
            interval = null;
            otherInterval = null;

            otherCurve = transform.GetTransformedCurve(otherCurve);

            // The solution list comes from a pool and is returned when the using block ends,
            // including on early returns.
            using (ObjectPool.CheckoutList<IwSolution>(6, out var solutions)) {
                curve.GlobalCurveIntersect(edge.Interval, otherCurve, otherEdge.Interval, tol, solutions);
                if (solutions.Count == 0) {
                    return false;
                }

                foreach (IwSolution s in solutions) {
                    // Only a range solution counts as overlap; isolated crossing points alone give
                    // false, and the first range found wins.
                    if (s.m_eSolutionType == IwSolutionType.RangeOfValues) {
                        // Raw parameters are normalized to each edge's interval, e.g. an interval
                        // of 2 to 6 with a solution from 3 to 5 gives 0.25 to 0.75; index 0
                        // belongs to this edge and index 1 to the other.
                        interval = new IwExtent1d(edge.Interval.GetNormalizedParameter(s.m_vStart[0]), edge.Interval.GetNormalizedParameter(s.m_vEnd[0]), true);
                        otherInterval = new IwExtent1d(otherEdge.Interval.GetNormalizedParameter(s.m_vStart[1]), otherEdge.Interval.GetNormalizedParameter(s.m_vEnd[1]), true);
                        return true;
                    }
                }

                return false;
            }
        }

        private static IwCurve GetOrientedCurve(this IwEdgeuse edgeUse)
        {
            // The curve obtained from Copy is trimmed to the edge interval and reversed for
            // opposite-oriented edgeuses, and the edge's own curve is not used directly.
            edgeUse.Edge.Curve.Copy(out IwCurve curve);
            var extent1d = edgeUse.Edge.Interval;
            curve.Trim(ref extent1d);
            if (edgeUse.Orientation == IwOrientationType.OppositeOrientation)
                curve.ReverseParameterization();
            return curve;
        }
    }
}
