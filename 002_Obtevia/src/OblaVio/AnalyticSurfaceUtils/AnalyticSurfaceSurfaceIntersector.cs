/*
 * Intersects two analytic surfaces, each limited to a UV domain, and returns the intersection
 * curves with their types. The public Intersect clears the caller's output lists and fills in a
 * default tolerance. The private Intersect then rejects pairs whose bounding boxes do not meet,
 * and IntersectorsFactory picks an IIntersector from the two surface types to compute the
 * untrimmed curves. Each curve is then cut where it crosses the iso-curves on the domain
 * boundaries of either surface, and only pieces whose midpoint lies on both bounded surfaces are
 * kept. The needNumericCalculations flag goes through the whole chain to tell the caller whether a
 * numeric fallback is still needed.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using static OblaVio.AnalyticSurfaceUtils.AnalyticPointFinders;
using OblaVio.MathUtilities;

namespace OblaVio.AnalyticSurfaceUtils
{
    public static partial class AnalyticSurfaceSurfaceIntersector
    {
        /// <summary>
        /// Contract for one analytic surface-pair solver, which the factory builds with the two
        /// surfaces it will intersect.
        /// </summary>
        public interface IIntersector
        {
            /// <summary>
            /// A null result makes Intersect return null, and an intersector may update
            /// needNumericCalculations, which Intersect sets to true before the call.
            /// </summary>
            List<(IwCurve, IwTsectCurveType)> Run(double distTol, ref bool needNumericCalculations);
        }

        /// <summary>
        /// Quick rejection test: only the second box is grown by tol, so two boxes that are apart
        /// by less than tol still count as overlapping. If either box cannot be computed, the
        /// result is false, so the pair is treated as not intersecting.
        /// </summary>
        private static bool HaveCommonVolume(IwSurface surface1,
            in IwExtent2d domain1,
            IwSurface surface2,
            in IwExtent2d domain2,
            double tol)
        {
            IwExtent3d? bb1 = surface1.CalculateBoundingBox(in domain1);
            IwExtent3d? bb2Tmp = surface2.CalculateBoundingBox(in domain2);
            if (bb1 == null || bb2Tmp == null)
            {
                return false;
            }

            // Example: with tol 0.01, the boxes [0,1] and [1.005,2] on an axis overlap once the
            // second box becomes [0.995,2.01].
            IwExtent3d bb2 = bb2Tmp.Value.GetAbsoluteExpanded(tol);
            return !bb1.Value.AreDisjoint(in bb2);
        }

        /// <summary>
        /// Cuts initialCurve at every parameter where it crosses a domain-boundary iso-curve of
        /// either surface. It keeps only the pieces whose midpoint lies inside both UV domains, so
        /// the result may be empty.
        /// </summary>
        private static List<IwCurve> TrimByIsoCurves(IwCurve initialCurve,
          IwSurface surface1,
          in IwExtent2d uvDomain1,
          IwSurface surface2,
          in IwExtent2d uvDomain2,
          double tol)
        {
            // A split is accepted only if both halves pass this test: a parameter span longer than
            // 1, or end points farther apart than tol. This stops splits that would leave a
            // sliver.
            bool isOK(IwCurve m)
            {
                if (m.NaturalInterval.Length > 1)
                {
                    return true;
                }

                return m.StartPoint.DistanceBetween(m.EndPoint) > tol;
            }
            using (ObjectPool.CheckoutList(256, out List<double> splitPrms))
            {
                // splitPrms arrives sorted ascending with near-duplicates removed, which the split
                // loop below needs because it always splits the last piece.
                CalculateSplitPrms(initialCurve, surface1, uvDomain1, surface2, uvDomain2, tol, splitPrms);
                using (ObjectPool.CheckoutList(8, out List<IwCurve> trimming))
                {
                    // rangeLength stays 360 unless the seam of a closed curve is moved, and then
                    // it takes the new interval length.
                    bool isEditJoinPoint = false;
                    double rangeLength = 360;

                    // A closed curve whose first and last split points are both inside its
                    // interval would otherwise give a piece that wraps across the seam. Moving the
                    // start of the curve to the first split point avoids that piece.
                    if (initialCurve.IsClosed() && splitPrms.Count >= 1 &&
                        !initialCurve.NaturalInterval.IsValueOnBoundary(splitPrms[0], tol) &&
                        !initialCurve.NaturalInterval.IsValueOnBoundary(splitPrms[splitPrms.Count - 1], tol))
                    {
                        // EditJoinPoint throws for curves other than ellipses and B-splines, and
                        // the exception passes out of Intersect.
                        initialCurve = EditJoinPoint(initialCurve, splitPrms[0]);
                        isEditJoinPoint = true;
                        rangeLength = initialCurve.NaturalInterval.Length;
                    }

                    // The list starts with one piece, and each accepted split replaces the last
                    // piece with its first part and adds the second part.
                    trimming.Add(initialCurve);
                    // Example for an open curve on [0,10] with splits 3 and 7: [0,10] becomes
                    // [0,3] and [3,10], then [3,10] becomes [3,7] and [7,10].
                    for (int i = 0; i < splitPrms.Count; i++)
                    {
                        // After the seam is moved, a split parameter that falls in the current
                        // last piece once the period length is taken off is replaced with that
                        // shifted value. Otherwise, parameters outside the last piece are skipped.
                        if (isEditJoinPoint && trimming[trimming.Count - 1].NaturalInterval.ContainsValue(splitPrms[i] - rangeLength, 1e-10))
                        {
                            splitPrms[i] -= rangeLength;
                        }
                        else if (!trimming[trimming.Count - 1].NaturalInterval.ContainsValue(splitPrms[i], 1e-10))
                        {
                            continue;
                        }

                        // A parameter at either end of the piece would give a zero-length part, so
                        // only interior parameters split.
                        if (!trimming[trimming.Count - 1].NaturalInterval.IsValueOnBoundary(splitPrms[i], 1e-10))
                        {
                            // The split works on a copy, so a rejected split leaves the current
                            // piece unchanged.
                            trimming[trimming.Count - 1].Copy(out IwCurve firstParam);
                            firstParam.CreateBySplitCurve(splitPrms[i], out IwCurve secondParam);
                            if (isOK(firstParam) && isOK(secondParam))
                            {
                                trimming[trimming.Count - 1] = firstParam;
                                trimming.Add(secondParam);
                            }
                        }
                    }

                    // A piece is kept only when its midpoint is on both surfaces within their
                    // domains, using tol and a 1e-5 parametric tolerance. This drops the pieces
                    // that lie outside either trimmed patch.
                    List<IwCurve> actualTrimming = new List<IwCurve>();
                    foreach (IwCurve crv in trimming)
                    {
                        if (surface1.IsPointOnSurface(crv.MidPoint, uvDomain1, tol, 1e-5) &&
                            surface2.IsPointOnSurface(crv.MidPoint, uvDomain2, tol, 1e-5))
                        {
                            actualTrimming.Add(crv);
                        }
                    }

                    return actualTrimming;
                }
            }
        }

        /// <summary>
        /// Returns a closed curve of the same kind that starts at newStartParameter. Only IwEllipse
        /// and IwBSplineCurve are handled.
        /// </summary>
        private static IwCurve EditJoinPoint(IwCurve curve, double newStartParameter)
        {
            switch (curve)
            {
                case IwEllipse ellipse: return ellipse.CreateBySplitAndJoinClosed(newStartParameter);
                case IwBSplineCurve bspline: return bspline.CreateBySplitAndJoinClosed(newStartParameter);
                default: throw new InvalidOperationException($"curve: {curve} has not supported yet");
            }
        }

        /// <summary>
        /// Merges the split parameters from the boundary iso-curves of both surfaces into
        /// resultSplitPrms, sorted ascending. The list is cleared first, so it stays empty when no
        /// crossings are found.
        /// </summary>
        private static void CalculateSplitPrms(IwCurve initialCurve,
            IwSurface surface1,
            in IwExtent2d uvDomain1,
            IwSurface surface2,
            in IwExtent2d uvDomain2,
            double tol,
            List<double> resultSplitPrms)
        {
            resultSplitPrms.Clear();
            using (ObjectPool.CheckoutList(256, out List<double> splitPrms))
            {
                CalculateSplitPrms(initialCurve, surface1, uvDomain1, tol, splitPrms);
                CalculateSplitPrms(initialCurve, surface2, uvDomain2, tol, splitPrms);
                if (splitPrms.Count == 0)
                {
                    return;
                }

                // Sorting is required both by the de-duplication pass below and by
                // TrimByIsoCurves.
                splitPrms.Sort();
                resultSplitPrms.Add(splitPrms[0]);
                for (int i = 1; i < splitPrms.Count; i++)
                {
                    // Each value is compared with the last kept value, so a run of close values
                    // collapses to its first. Example: 2.0, 2.0+5e-11 and 3.0 give 2.0 and 3.0.
                    if (!resultSplitPrms[resultSplitPrms.Count - 1].Equal(splitPrms[i], 1e-10))
                        resultSplitPrms.Add(splitPrms[i]);
                }
            }
        }

        /// <summary>
        /// Appends, without clearing, the parameters where initialCurve meets the four iso-curves
        /// on the edges of one UV domain: u = min and max, then v = min and max.
        /// </summary>
        private static void CalculateSplitPrms(IwCurve initialCurve,
            IwSurface surface,
            in IwExtent2d uvDomain,
            double tol,
            List<double> splitPrms)
        {
            // The pooled iso-curves are given back when the using blocks end, so they must not be
            // kept after this method returns.
            using (surface.PooledCreateIsoParametricCurve(IwSrfParamType.UDirection, uvDomain.Min.x, tol, out IwCurve minUCurve))
            using (surface.PooledCreateIsoParametricCurve(IwSrfParamType.UDirection, uvDomain.Max.x, tol, out IwCurve maxUCurve))
            using (surface.PooledCreateIsoParametricCurve(IwSrfParamType.VDirection, uvDomain.Min.y, tol, out IwCurve minVCurve))
            using (surface.PooledCreateIsoParametricCurve(IwSrfParamType.VDirection, uvDomain.Max.y, tol, out IwCurve maxVCurve))
            {
                CalculateSplitParams(initialCurve, minUCurve, tol, splitPrms);
                CalculateSplitParams(initialCurve, maxUCurve, tol, splitPrms);
                CalculateSplitParams(initialCurve, minVCurve, tol, splitPrms);
                CalculateSplitParams(initialCurve, maxVCurve, tol, splitPrms);
            }
        }

        /// <summary>
        /// Uses a closed-form solver to find up to four points where the hyperbola meets the full
        /// ellipse, and appends the hyperbola parameter for each point inside the ellipse's angular
        /// range.
        /// </summary>
        private static void CalculateHyperbolaSplitByEllipseParams(IwHyperbola hyperbola,
            IwEllipse ellipse,
            double tol,
            List<double> splitPrms)
        {
            // Four is the buffer size passed to the solver, and nIter is read as the number of
            // points it filled.
            Span<IwVector3d> solPts = stackalloc IwVector3d[4];
            IwGeometryUtilities.EllipseHyperbolaIntersect(hyperbola.Position.Origin,
                hyperbola.Position.XAxis,
                hyperbola.Position.YAxis,
                hyperbola.GetSemiAxis(),
                hyperbola.GetSemiImageAxis(),
                ellipse.Position.Origin,
                ellipse.Position.XAxis,
                ellipse.Position.YAxis,
                ellipse.XRadius,
                ellipse.YRadius,
                1e-5,
                out int nIter,
                solPts);
            if (nIter == 0)
            {
                return;
            }

            for (int i = 0; i < nIter; i++)
            {
                double? param2 = ellipse.GetParam(solPts[i], tol);
                // Points off the ellipse, or outside StartAngleInDegrees to EndAngleInDegrees with
                // 1e-10 slack, are crossings with the full ellipse and not with the arc, so they
                // are skipped.
                if (!param2.HasValue || param2.Value.Less(ellipse.StartAngleInDegrees, 1e-10) || param2.Value.Greater(ellipse.EndAngleInDegrees, 1e-10))
                {
                    continue;
                }

                // A point whose hyperbola parameter cannot be found adds nothing.
                double? param = hyperbola.GetParam(solPts[i], tol);
                if (param.HasValue)
                {
                    splitPrms.Add(param.Value);
                }
            }
        }

        /// <summary>
        /// Appends to splitPrms the parameters on testCurve where it meets one iso-curve.
        /// </summary>
        private static void CalculateSplitParams(IwCurve testCurve, IwCurve isoCurve, double tol, List<double> splitPrms)
        {
            // An iso-curve reported as degenerate gives no split points.
            if (isoCurve.IsDegenerate())
            {
                return;
            }

            // Hyperbolas against lines or ellipses go to dedicated routines and return early. A
            // hyperbola against any other iso-curve type falls through to the general curve
            // intersection below.
            if (testCurve is IwHyperbola hyperbola)
            {
                switch (isoCurve)
                {
                    case IwLine line: CalculateHyperbolaSplitByLineParams(hyperbola, line, tol, splitPrms); return;
                    case IwEllipse ellipse: CalculateHyperbolaSplitByEllipseParams(hyperbola, ellipse, tol, splitPrms); return;
                }
            }

            // A SingleValue solution adds one crossing parameter, and a RangeOfValues (overlap)
            // solution adds its start and end. These are parameters of testCurve, taken from
            // m_vStart[0] and m_vEnd[0].
            using (ObjectPool.CheckoutList(4, out List<IwSolution> solutions))
            {
                testCurve.GlobalCurveIntersect(testCurve.NaturalInterval, isoCurve, isoCurve.NaturalInterval, tol, solutions);
                // On a closed curve, one overlap starting at the seam and another ending there are
                // one overlap across the seam: its seam ends are no split points.
                IwExtent1d ivl = testCurve.NaturalInterval;
                bool acrossSeam = testCurve.IsClosed() && solutions.Exists(s => s.m_eSolutionType == IwSolutionType.RangeOfValues && s.m_vStart[0].Equal(ivl.Min, 1e-10)) &&
                    solutions.Exists(s => s.m_eSolutionType == IwSolutionType.RangeOfValues && s.m_vEnd[0].Equal(ivl.Max, 1e-10));
                foreach (IwSolution solution in solutions)
                {
                    if (solution.m_eSolutionType == IwSolutionType.SingleValue)
                    {
                        splitPrms.Add(solution.m_vStart[0]);
                    }
                    else if (solution.m_eSolutionType == IwSolutionType.RangeOfValues)
                    {
                        if (!acrossSeam || !solution.m_vStart[0].Equal(ivl.Min, 1e-10)) splitPrms.Add(solution.m_vStart[0]);
                        if (!acrossSeam || !solution.m_vEnd[0].Equal(ivl.Max, 1e-10)) splitPrms.Add(solution.m_vEnd[0]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when the boxes are disjoint, when no intersector fits the surface types, or
        /// when the intersector returns null. Otherwise it returns the trimmed pieces, each
        /// carrying the type of the curve it came from.
        /// </summary>
        private static List<(IwCurve, IwTsectCurveType)> Intersect(IwSurface surface1,
            in IwExtent2d domain1,
            IwSurface surface2,
            in IwExtent2d domain2,
            double distTol,
            ref bool needNumericCalculations)
        {
            // The flag is set to true first, so every early exit that follows reports that numeric
            // calculation is still needed, except the disjoint-box case.
            needNumericCalculations = true;
            if (!HaveCommonVolume(surface1, in domain1, surface2, in domain2, distTol))
            {
                needNumericCalculations = false;
                return null;
            }

            // The order of the surfaces is not significant to the factory, because mixed pairs map
            // to the same intersector class whichever surface comes first.
            IIntersector intersector = IntersectorsFactory.CreateIntersector(surface1, surface2, distTol);
            if (intersector == null)
            {
                return null;
            }

            List<(IwCurve, IwTsectCurveType)> intersections = intersector.Run(distTol, ref needNumericCalculations);
            if (intersections == null)
            {
                return null;
            }

            // One intersection curve can give several pieces or none, so the output count can
            // differ from the intersector's count.
            List<(IwCurve, IwTsectCurveType)> filteredIntersections = new List<(IwCurve, IwTsectCurveType)>();
            foreach ((IwCurve, IwTsectCurveType) intersection in intersections)
                foreach (IwCurve trimmingedCurve in TrimByIsoCurves(intersection.Item1, surface1, in domain1, surface2, in domain2, distTol))
                {
                    filteredIntersections.Add((trimmingedCurve, intersection.Item2));
                }

            return filteredIntersections;
        }

        /// <summary>
        /// Fills the output lists in parallel, one entry per curve at the same index. intCurves
        /// must not be null, and the other lists are optional. The UV curve entries are null and
        /// the deviations are 0.
        /// </summary>
        public static void Intersect(IwSurface surface1,
            in IwExtent2d domain1,
            IwSurface surface2,
            in IwExtent2d domain2,
            double? opt3DApproximationTol,
            double? optAngleTolRadians,
            List<IwCurve> intCurves,
            List<IwCurve> uvCurvesOn1stSurface,
            List<IwCurve> uvCurvesOn2ndSurface,
            List<IwTsectCurveType> curveTypes,
            List<double> deviations,
            ref bool needNumericCalculations)
        {
            intCurves.Clear();
            uvCurvesOn1stSurface?.Clear();
            uvCurvesOn2ndSurface?.Clear();
            curveTypes?.Clear();
            deviations?.Clear();
            // When no tolerance is given, distTol is 1e-10, which is used both for the box test
            // and for trimming.
            double distTol = opt3DApproximationTol.GetValueOrDefault(1e-10);
            List<(IwCurve, IwTsectCurveType)> interscs = Intersect(surface1, in domain1, surface2, in domain2, distTol, ref needNumericCalculations);
            if (interscs == null)
            {
                return;
            }

            // Nothing is added when the result is null, so all lists stay empty and the caller
            // uses needNumericCalculations to tell the cases apart.
            foreach ((IwCurve, IwTsectCurveType) inters in interscs)
            {
                intCurves.Add(inters.Item1);
                uvCurvesOn1stSurface?.Add(null);
                uvCurvesOn2ndSurface?.Add(null);
                curveTypes?.Add(inters.Item2);
                deviations?.Add(0.0);
            }
        }

        private partial class AnalyticConeConeIntersector : IIntersector
        {
            private readonly IwCone _cone1;
            private readonly IwCone _cone2;

            public AnalyticConeConeIntersector(IwCone cone1, IwCone cone2)
            {
                _cone1 = cone1;
                _cone2 = cone2;
            }

            /// <summary>
            /// Projects commonPt onto each cone, evaluates the surface normal there, and reports
            /// whether the two normals are parallel within a tolerance of 1. Parallel normals mean
            /// the cones touch tangentially at that point.
            /// </summary>
            private bool CompareNormals(in IwVector3d commonPt, double pointDeviationTol)
            {
                IwVector3d? normalAt(IwCone cone, in IwVector3d point)
                {
                    // The u direction is periodic over a full turn of 0 to 360, and v spans a wide
                    // symmetric range so that the inversion is not cut off along the axis.
                    IwPeriodicUVDomain domain = new IwPeriodicUVDomain(new IwPeriodicExtent1d(0.0, 360.0, 360), new IwPeriodicExtent1d(-1.234567E+06, 1.234567E+06));
                    if (cone.SwapUVFlag)
                    {
                        domain = domain.GetWithSwappedUV();
                    }
                    // The location type is not used; only the projected uv feeds the normal
                    // evaluation.
                    cone.STEPInversion(domain, point, pointDeviationTol, out IwVector2d uv, out IwLocationType locType);
                    cone.EvaluateNormal(in uv, true, true, out IwVector3d normal);
                    return normal;
                }

                IwVector3d? n1 = normalAt(_cone1, in commonPt);
                if (!n1.HasValue)
                {
                    return false;
                }

                IwVector3d? n2 = normalAt(_cone2, in commonPt);
                if (!n2.HasValue)
                {
                    return false;
                }

                return n1.Value.IsParallelTo(n2.Value, 1d);
            }

            /// <summary>
            /// A point counts as common only when it lies within distTol of both cones, over a full
            /// turn in u and an almost unlimited range in v.
            /// </summary>
            private bool IsCommonPoint(in IwVector3d testPt, double distTol)
            {
              IwExtent2d domain = new IwExtent2d(new IwVector2d(0d, -1.7976931348623158e+307),
                new IwVector2d(360d, 1.7976931348623158e+307));
              return _cone1.IsPointOnSurface(in testPt, in domain, distTol, 1e-5)
                && _cone2.IsPointOnSurface(in testPt, in domain, distTol, 1e-5);
            }

            /// <summary>
            /// Adds elliptical arcs to curves when OnOneSideFromVertex holds for the first cone
            /// with the two major-axis directions, and hyperbolic arcs otherwise. Only the
            /// hyperbolic branch receives distTol.
            /// </summary>
            private void CreateIntersectionCurves(in IwVector3d slicePlaneNormal,
                IwVector3d[] singularPts,
                in IwVector3d startMajorAxis,
                in IwVector3d endMajorAxis,
                double distTol,
                List<IwCurve> curves)
            {
                if (OnOneSideFromVertex(_cone1, in startMajorAxis, in endMajorAxis))
                {
                    CreateIntersectionEllipticalArcs(in slicePlaneNormal, singularPts, in startMajorAxis, in endMajorAxis, curves);
                }
                else
                {
                    CreateIntersectionHyperbolicArcs(in slicePlaneNormal, singularPts, in startMajorAxis, in endMajorAxis, distTol, curves);
                }
            }

            /// <summary>
            /// Each line is given by the two points stored at [k,0] and [k,1]. All four pairs of
            /// two lines against two lines are tested, and result[i,j] says whether endPoints[i,j]
            /// holds a real intersection of line i with line j.
            /// </summary>
            private static (IwVector3d[,] endPoints, bool[,] result) IntersectLines(IwVector3d[,] lines1,
                IwVector3d[,] lines2,
                double distTol)
            {
                IwVector3d[,] endPoints = new IwVector3d[2, 2];
                bool[,] result = new bool[2, 2];

                for (int i = 0; i < 2; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        result[i, j] = IwGeometryUtilities.LineLineIntersect(in lines1[i, 0], in lines1[i, 1], in lines2[j, 0], in lines2[j, 1], distTol, out endPoints[i, j]);
                    }
                }

                return (endPoints, result);
            }
        }

        private partial class AnalyticConeSphereIntersector : IIntersector
        {
            private readonly IwCone _cone;
            private readonly IwSphere _sphere;

            public AnalyticConeSphereIntersector(IwCone cone, IwSphere sphere)
            {
                _cone = cone;
                _sphere = sphere;
            }
        }

        private partial class AnalyticConeTorusIntersector : IIntersector
        {
            private readonly IwCone _cone;
            private readonly IwTorus _torus;

            public AnalyticConeTorusIntersector(IwCone cone, IwTorus torus)
            {
                _cone = cone;
                _torus = torus;
            }
        }

        private partial class AnalyticPlaneConeIntersector : IIntersector
        {
            private readonly IwPlane _plane;
            private readonly IwCone _cone;
            /// <summary>
            /// This is the only intersector in this file that keeps the tolerance passed to the
            /// factory.
            /// </summary>
            private readonly double _tol;

            public AnalyticPlaneConeIntersector(IwPlane plane, IwCone cone, double tol)
            {
                _plane = plane;
                _cone = cone;
                _tol = tol;
            }

            /// <summary>
            /// Gives the cone radius at an axis point: the distance from the vertex multiplied by
            /// the tangent of the absolute semi-angle. Example: at 45 degrees and distance 2, the
            /// radius is 2. When Vertex() has no value, BottomRadius is returned.
            /// </summary>
            private double LocalRadiusOfCone(in IwVector3d ptOnConeAxis)
            {
                double localRadiusOfCone = _cone.BottomRadius;
                if (_cone.Vertex().HasValue)
                {
                    double semiAngledRadians = Math.Tan(IwMath.DegreesToRadians(Math.Abs(_cone.SemiAngle)));
                    localRadiusOfCone = _cone.Vertex().Value.DistanceBetween(in ptOnConeAxis) * semiAngledRadians;
                }

                return localRadiusOfCone;
            }
        }

        private partial class AnalyticPlanePlaneIntersector : IIntersector
        {
            private readonly IwPlane _plane1;
            private readonly IwPlane _plane2;

            public AnalyticPlanePlaneIntersector(IwPlane plane1, IwPlane plane2)
            {
                _plane1 = plane1;
                _plane2 = plane2;
            }
        }

        private partial class AnalyticPlaneSphereIntersector : IIntersector
        {
            private readonly IwPlane _plane;
            private readonly IwSphere _sphere;

            public AnalyticPlaneSphereIntersector(IwPlane plane, IwSphere sphere)
            {
                _plane = plane;
                _sphere = sphere;
            }
        }

        private partial class AnalyticPlaneSurfOfRevolutionIntersector : IIntersector
        {
            private readonly IwPlane _plane;
            private readonly IwSurfOfRevolution _surfOfRev;

            public AnalyticPlaneSurfOfRevolutionIntersector(IwPlane plane, IwSurfOfRevolution rev)
            {
                _plane = plane;
                _surfOfRev = rev;
            }
        }

        private partial class AnalyticPlaneTorusIntersector : IIntersector
        {
            private readonly IwPlane _plane;
            private readonly IwTorus _torus;

            public AnalyticPlaneTorusIntersector(IwPlane plane, IwTorus torus)
            {
                _plane = plane;
                _torus = torus;
            }
        }

        private partial class AnalyticSphereSphereIntersector : IIntersector
        {
            private readonly IwSphere _sphere1;
            private readonly IwSphere _sphere2;

            public AnalyticSphereSphereIntersector(IwSphere sphere1, IwSphere sphere2)
            {
                _sphere1 = sphere1;
                _sphere2 = sphere2;
            }
        }

        private partial class AnalyticSphereTorusIntersector : IIntersector
        {
            private readonly IwSphere _sphere;
            private readonly IwTorus _torus;

            public AnalyticSphereTorusIntersector(IwSphere sphere, IwTorus torus)
            {
                _sphere = sphere;
                _torus = torus;
            }
        }

        private partial class AnalyticSurfOfRevolutionIntersector : IIntersector
        {
            private readonly IwSurfOfRevolution _revolution;
            private readonly IwAnalyticSurface _other;

            public AnalyticSurfOfRevolutionIntersector(IwSurfOfRevolution revolution, IwAnalyticSurface other)
            {
                _revolution = revolution;
                _other = other;
            }
        }

        private partial class AnalyticTorusTorusIntersector : IIntersector
        {
            private readonly IwTorus _torus1;
            private readonly IwTorus _torus2;

            public AnalyticTorusTorusIntersector(IwTorus torus1, IwTorus torus2)
            {
                _torus1 = torus1;
                _torus2 = torus2;
            }
        }

        /// <summary>
        /// Maps a surface pair to its analytic intersector, returning null for pairs it does not
        /// cover. Mixed pairs are normalised so that, for example, cone and plane and plane and
        /// cone both give AnalyticPlaneConeIntersector.
        /// </summary>
        private static class IntersectorsFactory
        {
            /// <summary>
            /// The first surface's type selects the helper, and a first surface of any other type
            /// gives null.
            /// </summary>
            public static IIntersector CreateIntersector(IwSurface surface1, IwSurface surface2, double tol)
            {
                return surface1 switch
                {
                    IwPlane plane => PlaneAndOther(plane, surface2, tol),
                    IwCone cone => ConeAndOther(cone, surface2, tol),
                    IwSphere sphere => SphereAndOther(sphere, surface2, tol),
                    IwTorus torus => TorusAndOther(torus, surface2, tol),
                    IwSurfOfRevolution rev => SurfOfRevolutionAndOther(rev, surface2, tol),
                    _ => null
                };
            }

            /// <summary>
            /// With a surface of revolution first, only a plane or another surface of revolution is
            /// paired here, and any other second surface gives null.
            /// </summary>
            private static IIntersector SurfOfRevolutionAndOther(IwSurfOfRevolution surfOfRev,
                IwSurface other,
                double tol)
            {
                return other switch
                {
                    IwPlane plane => new AnalyticPlaneSurfOfRevolutionIntersector(plane, surfOfRev),
                    IwSurfOfRevolution rev => new AnalyticSurfOfRevolutionIntersector(surfOfRev, rev),
                    _ => null
                };
            }

            private static IIntersector PlaneAndOther(IwPlane plane,
                IwSurface other,
                double tol)
            {
                return other switch
                {
                    IwPlane plane2 => new AnalyticPlanePlaneIntersector(plane, plane2),
                    IwCone cone => new AnalyticPlaneConeIntersector(plane, cone, tol),
                    IwSphere sphere => new AnalyticPlaneSphereIntersector(plane, sphere),
                    IwTorus torus => new AnalyticPlaneTorusIntersector(plane, torus),
                    IwSurfOfRevolution rev => new AnalyticPlaneSurfOfRevolutionIntersector(plane, rev),
                    _ => null
                };
            }

            /// <summary>
            /// When the other surface is a surface of revolution, it is passed first to
            /// AnalyticSurfOfRevolutionIntersector and the cone second, as in the sphere and torus
            /// helpers.
            /// </summary>
            private static IIntersector ConeAndOther(IwCone cone, IwSurface other, double tol)
            {
                return other switch
                {
                    IwPlane plane => new AnalyticPlaneConeIntersector(plane, cone, tol),
                    IwCone cone2 => new AnalyticConeConeIntersector(cone, cone2),
                    IwSphere sphere => new AnalyticConeSphereIntersector(cone, sphere),
                    IwTorus torus => new AnalyticConeTorusIntersector(cone, torus),
                    IwSurfOfRevolution rev => new AnalyticSurfOfRevolutionIntersector(rev, cone),
                    _ => null
                };
            }

            private static IIntersector SphereAndOther(IwSphere sphere, IwSurface other, double tol)
            {
                return other switch
                {
                    IwPlane plane => new AnalyticPlaneSphereIntersector(plane, sphere),
                    IwCone cone => new AnalyticConeSphereIntersector(cone, sphere),
                    IwSphere sphere2 => new AnalyticSphereSphereIntersector(sphere, sphere2),
                    IwTorus torus => new AnalyticSphereTorusIntersector(sphere, torus),
                    IwSurfOfRevolution rev => new AnalyticSurfOfRevolutionIntersector(rev, sphere),
                    _ => null
                };
            }

            private static IIntersector TorusAndOther(IwTorus torus, IwSurface other, double tol)
            {
                return other switch
                {
                    IwPlane plane => new AnalyticPlaneTorusIntersector(plane, torus),
                    IwCone cone => new AnalyticConeTorusIntersector(cone, torus),
                    IwSphere sphere => new AnalyticSphereTorusIntersector(sphere, torus),
                    IwTorus torus2 => new AnalyticTorusTorusIntersector(torus, torus2),
                    IwSurfOfRevolution rev => new AnalyticSurfOfRevolutionIntersector(rev, torus),
                    _ => null
                };
            }
        }
    }
}
