/*
 * Finds extreme points of solid bodies and faces along a direction, and the interval a body or
 * face covers when projected onto a curve's parameter. For exact bodies and faces, GetArgMax
 * builds a plane from an enlarged bounding sphere and the reversed direction. It asks the topology
 * solver for a single minimizing solution against that plane, then turns the solver's solutions
 * into points and keeps the one with the largest dot product with the direction. Polygonal bodies
 * are handled by scanning vertices instead. Projection intervals start from vertex projections
 * and, for curved faces, refine each end by repeatedly calling the face GetArgMax along the
 * curve's tangent.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepAnalysis {
    public static class BrepExtrema {
        /// <summary>
        /// Turns one solver solution into a model-space point: a face hit is evaluated on its
        /// surface at the solution's (u, v) start values, an edge hit on its curve at the first
        /// start value, and a vertex hit is its stored point. Any other topology kind yields null,
        /// which callers skip.
        /// </summary>
        static IwVector3d? GetSolution(IwBrep brep, IwSolution sol) {
            IwAssert.IsTrue(sol.m_apObjects[1] is IwSurface);

            IwFace? face = sol.m_apObjects[0] as IwFace;
            if (face != null) {
                IwAssert.IsTrue(face.Brep == brep);

                IwVector2d uv = new(sol.m_vStart[0], sol.m_vStart[1]);
                face.Surface.EvaluatePoint(uv, out IwVector3d point);
                return point;
            }

            IwEdge? edge = sol.m_apObjects[0] as IwEdge;
            if (edge != null) {
                IwAssert.IsTrue(edge.Brep == brep);

                double u = sol.m_vStart[0];
                edge.Curve.EvaluatePoint(u, out IwVector3d point);
                return point;
            }

            IwVertex? vertex = sol.m_apObjects[0] as IwVertex;
            if (vertex != null) {
                IwAssert.IsTrue(vertex.Brep == brep);

                return vertex.Point;
            }

            return null;
        }

        static IwVector3d? GetArgMaxSolution(IwBrep brep, in IwVector3d dir, in List<IwSolution> solutions) {
            // Starts below any real dot product so the first evaluable solution always becomes the
            // current best; the strict comparison keeps the earliest of several equally extreme
            // points.
            double maxValue = double.MinValue;
            IwVector3d? maxVector = null;
            foreach (var solution in solutions) {
                var vector = GetSolution(brep, solution);
                if (vector == null) {
                    continue;
                }

                var value = vector.Value.Dot(in dir);
                if (value > maxValue) {
                    maxValue = value;
                    maxVector = vector;
                }
            }

            // Null when the list is empty or no solution could be turned into a point.
            return maxVector;
        }

        public static IwVector3d? GetArgMax(this IwBrep brep, in IwVector3d dir) {
            // An empty body has no bounding box, so there is nothing to search.
            var extent = brep.CalculateBoundingBox();
            if (!extent.HasValue) {
                return null;
            }

            extent.Value.ComputeSphereBound(out var origin, out double radius);
            // The sphere is widened by ten percent before building the plane, e.g. a bounding
            // radius of 5 becomes 5.5.
            radius *= 1.1;

            var reverseDir = -dir;

            IwSurface faceSurface = IwPrimitiveCreation.CreatePlaneFromSphere(origin, radius, reverseDir);
            if (faceSurface == null) {
                return null;
            }

            double tolerance = brep.Tolerance;
            // The pooled list goes back to the pool when the method returns, so the solutions have
            // to be read by GetArgMaxSolution before that, as they are on the return line.
            using var pool = ObjectPool.CheckoutList<IwSolution>(16, out var outSolutions);
            IwTopologySolver.BrepSurfaceSolve(
                brep,
                faceSurface,
                faceSurface.NaturalUVDomain,
                IwSolverOperationType.Minimize,
                IwSolutionRequestedType.Single,
                tolerance,
                1.7976931348623158e+307,
                null,
                outSolutions);

            return GetArgMaxSolution(brep, in dir, outSolutions);
        }

        public static IwVector3d? GetArgMax(this IwFace face, in IwVector3d dir) {
            // Same plane-and-solver search as the body overload, but limited to one face;
            // solutions are checked against the face's owning body in GetSolution.
            var extent = face.CalculateBoundingBox(true);
            if (!extent.HasValue) {
                return null;
            }

            extent.Value.ComputeSphereBound(out var origin, out double radius);
            radius *= 1.1;

            var reverseDir = -dir;

            IwSurface faceSurface = IwPrimitiveCreation.CreatePlaneFromSphere(origin, radius, reverseDir);
            if (faceSurface == null) {
                return null;
            }

            double tolerance = face.Tolerance;
            using var pool = ObjectPool.CheckoutList<IwSolution>(16, out var outSolutions);
            IwTopologySolver.FaceSurfaceSolve(
                face,
                false,
                faceSurface,
                faceSurface.NaturalUVDomain,
                IwSolverOperationType.Minimize,
                IwSolutionRequestedType.Single,
                tolerance,
                1.7976931348623158e+307,
                null,
                outSolutions);

            return GetArgMaxSolution(face.Brep, in dir, outSolutions);
        }

        public static IwVector3d? GetArgMax(this IwPolyBrep polyBrep, in IwVector3d dir) {
            // Aggregate throws on an empty sequence, so a vertex-free body returns null here
            // first.
            if (polyBrep.VerticesCount() == 0) {
                return null;
            }

            // The in parameter is copied to a local because a lambda cannot capture an in
            // parameter.
            var statingDir = dir;
            // Keeps the vertex with the largest projection on the direction; on ties the earlier
            // vertex wins because the comparison is strict.
            return polyBrep.EnumerateVertices().Aggregate((agg, next) => next.Point.Dot(in statingDir) > agg.Point.Dot(in statingDir) ? next : agg).Point;
        }

        public static IwVector3d? GetArgMax(this Brep brep, in IwVector3d dir) {
            // Only exact and polygonal bodies are supported; any other underlying object yields
            // null.
            var obj = brep.Get();
            if (obj is IwBrep iwBrep) {
                return GetArgMax(iwBrep, in dir);
            }

            if (obj is IwPolyBrep polyBrep) {
                return GetArgMax(polyBrep, in dir);
            }

            return null;
        }

        /// <summary>
        /// Computes the interval of the projection of the brep into a curve's vector space.
        /// That is, The result is an interval with 1D coordinate that represents the min and max extents
        /// of the brep when the reference frame in the direction of <paramref name="curve"/>
        /// </summary>
        /// <returns>If the brep has a valid extent, a value, otherwise nothing is returned.</returns>
        public static IwExtent1d? GetProjectionInterval(this Brep brep, IwCurve curve) {
            if (curve == null || brep.IsEmpty()) {
                return null;
            }

            return GetProjectionInterval(brep.EnumerateFaces(), curve);
        }

        public static IwExtent1d? GetProjectionInterval(this Face face, IwCurve curve, bool extremaOnUVBorder = false) {
            if (curve == null) {
                return null;
            }

            // Faces whose edges are all straight and lie in one plane, and all polygonal faces,
            // are handled by projecting their vertices alone.
            if (face.Get() is IwPolyFace || (face.IsPlanar() && face.EnumerateEdges().All(edge => edge.IsLinear()))) {
                return GetProjectionIntervalFromVertices(face, curve);
            }

            var iwface = face.Get<IwFace>();
            if (!extremaOnUVBorder) {
                return GetProjectionIntervalGeneral(iwface, curve);
            } else {
                return GetProjectionIntervalFromUV(iwface, curve);
            }
        }

        public static IwExtent1d? GetProjectionInterval(IEnumerable<Face> faces, IwCurve curve, bool extremaOnUVBorder = false) {
            if (curve == null) {
                return null;
            }

            IwExtent1dBuilder builder = new();
            // A single face that cannot be projected makes the whole result null rather than a
            // partial interval.
            foreach (Face face in faces) {
                IwExtent1d? interval = GetProjectionInterval(face, curve, extremaOnUVBorder);
                if (interval == null) {
                    return null;
                }

                IwExtent1d interval_ = interval.Value;
                builder.AddValue(in interval_);
            }

            return builder.ToExtent();
        }

        static IwExtent1d GetProjectionIntervalFromVertices(Face face, IwCurve curve) {
            // Each vertex is mapped to the parameter of its closest point on the curve, and the
            // interval spans the smallest to largest of those parameters.
            var vertexParams = face.EnumerateVertices().Select(v => curve.ClosestPoint(v.GetPoint(), 1e-5));
            return new IwExtent1d(vertexParams);
        }

        static IwExtent1d GetProjectionIntervalFromUV(IwFace iwface, IwCurve curve) {

            // Only the minimum and maximum corners of the trim-curve UV box are evaluated and
            // projected, so the result covers just those two surface points.
            iwface.CalculateUVDomainFromTrimCurves(out IwExtent2d uvExtent);

            Span<double> projection = stackalloc double[2];
            for (int i = 0; i < 2; ++i) {
                IwVector2d uv = (i == 0) ? uvExtent.Min : uvExtent.Max;
                iwface.Surface.EvaluatePoint(uv, out IwVector3d pt);
                projection[i] = curve.ClosestPoint(pt, 1e-5);
            }

            return new IwExtent1d(projection[0], projection[1], true);
        }

        private static IwExtent1d? GetProjectionIntervalGeneral(IwFace face, IwCurve curve) {
            // The vertex interval serves as the starting guess for both ends, which are then
            // pushed outward by iteration.
            var extent = GetProjectionIntervalFromVertices(face, curve);

            // min
            var optMin = GetProjectionParamByIterations(face, curve, extent.Min, true);
            // If either end cannot be refined, no interval is returned.
            if (!optMin.HasValue) {
                return null;
            }

            // max
            var optMax = GetProjectionParamByIterations(face, curve, extent.Max, false);
            if (!optMax.HasValue) {
                return null;
            }
            return new IwExtent1d(optMin.Value, optMax.Value, false);
        }

        /// <summary>
        /// Climbs along the curve from a start parameter: at each step it takes the curve tangent
        /// there, finds the face point lying furthest along it (or along its reverse when
        /// inverseDir is set), and moves the guess to that point's closest curve parameter. It
        /// stops once a step no longer moves the parameter further out. For example, for the
        /// maximum, a guess of 2.0 whose extreme point projects to 2.4 moves to 2.4; if the next
        /// step projects to 2.4 or less, 2.4 is returned.
        /// </summary>
        private static double? GetProjectionParamByIterations(IwFace face, IwCurve curve, double guessParam, bool inverseDir) {
            const double tolerance = 1e-5;

            const int MAX_ITERATIONS = 10;
            for (int i = 0; i < MAX_ITERATIONS; ++i) {
                curve.Evaluate1st(guessParam, true, out IwVector3d point, out IwVector3d dir);
                if (inverseDir) {
                    dir = -dir;
                }

                var solution = GetArgMax(face, in dir);
                if (!solution.HasValue) {
                    return null;
                }

                var param = curve.ClosestPoint(solution.Value, tolerance);
                // For the maximum, a projected parameter not above the guess means no progress;
                // for the minimum, one not below it. Either way, the current guess is final.
                if ((!inverseDir && DoubleCompare.LessOrEqual(param, guessParam, 1e-10)) || inverseDir && DoubleCompare.GreaterOrEqual(param, guessParam, 1e-10)) {
                    return guessParam;
                }

                guessParam = param;
            }
            // After ten steps the latest guess is returned even if it was still moving.
            return guessParam;
        }
    }
}
