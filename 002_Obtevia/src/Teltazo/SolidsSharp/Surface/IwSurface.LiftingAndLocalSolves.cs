using System;
using System.Collections.Generic;
using Obtevia;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Lifting UV curves, local curve/surface solves, dropping 3D curves into parameter space and
    /// the solver helpers of the cache trees.
    /// </summary>
    public abstract partial class IwSurface
    {
        #region lifting

        /// <summary>
        /// The 3D curve S(uv(t)) of the UV curve over the interval, approximated by cubic Hermite
        /// spans within the tolerance (broken at the UV curve's knots and, unless
        /// skipContinuityChecks, where it crosses the surface's knot lines of lower than C2
        /// continuity). maxDistToSurf is the achieved deviation. Error when nothing is made.
        /// </summary>
        public virtual IwStatus LiftCurve(IwExtent2d uvDomain, IwCurve uvCurveToLift, IwExtent1d interval, double tol,
            out double maxDistToSurf, out IwCurve curve, bool skipContinuityChecks = false)
        {
            maxDistToSurf = 0.0;
            curve = null;
            var breaks = new List<double>();
            uvCurveToLift.GetKnots(breaks);
            if (!skipContinuityChecks)
                my_add_knot_line_crossings(uvCurveToLift, interval, breaks);
            breaks.RemoveAll(b => !interval.ContainsValue(b, 1e-12));
            breaks.Add(interval.Min);
            breaks.Add(interval.Max);
            breaks.Sort();
            var lifted = new IwCrvOnSurfInterval(uvCurveToLift, this, uvDomain, interval);
            lifted.ApproximateCurve(IwApproxAlgorithmType.Hermite, breaks, tol, out maxDistToSurf, out IwBSplineCurve spline, false);
            if (spline == null)
                return IwStatus.Error;
            curve = spline;
            return IwStatus.Success;
        }

        /// <summary>
        /// Adds the parameters where the UV curve crosses the surface's interior knots whose
        /// continuity is below C2 (found on 64 samples, refined by bisection).
        /// </summary>
        private void my_add_knot_line_crossings(IwCurve uvCurve, IwExtent1d interval, List<double> breaks)
        {
            for (int dir = 0; dir < 2; dir++)
            {
                var knots = new List<double>();
                var continuities = new List<IwContinuityType>();
                IwSrfParamType param = dir == 0 ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
                GetKnots(param, knots);
                CalculateContinuities(param, out _, continuities);
                for (int k = 1; k + 1 < knots.Count; k++)
                {
                    if (k < continuities.Count && continuities[k] >= IwContinuityType.MathContinuity1And2)
                        continue;
                    double knot = knots[k];
                    double Side(double t)
                    {
                        uvCurve.EvaluatePoint(t, out IwVector3d uv);
                        return (dir == 0 ? uv.x : uv.y) - knot;
                    }
                    const int samples = 64;
                    double prevT = interval.Min, prev = Side(prevT);
                    for (int i = 1; i <= samples; i++)
                    {
                        double t = interval.Evaluate((double)i / samples);
                        double value = Side(t);
                        if (prev * value < 0.0)
                        {
                            double lo = prevT, hi = t, flo = prev;
                            for (int it = 0; it < 60; it++)
                            {
                                double mid = 0.5 * (lo + hi);
                                double fm = Side(mid);
                                if (fm * flo > 0.0) { lo = mid; flo = fm; } else hi = mid;
                            }
                            breaks.Add(0.5 * (lo + hi));
                        }
                        prev = value;
                        prevT = t;
                    }
                }
            }
        }

        /// <summary>
        /// The curve S(uv(t)) of a UV curve on the surface over an interval (for the lift's
        /// approximation): points through the clamped UV, first and second derivatives by the
        /// chain rule (C' = Su u' + Sv v', C'' = Suu u'^2 + 2 Suv u'v' + Svv v'^2 + Su u'' + Sv v''),
        /// higher ones by differences.
        /// </summary>
        private sealed class IwCrvOnSurfInterval : IwUserDefinedCurve
        {
            private readonly IwCurve m_uvCurve;
            private readonly IwSurface m_surface;
            private readonly IwExtent2d m_domain;

            public IwCrvOnSurfInterval(IwCurve uvCurve, IwSurface surface, IwExtent2d domain, IwExtent1d interval)
                : base(3, 0.0, 0.0, interval)
            {
                m_uvCurve = uvCurve;
                m_surface = surface;
                m_domain = domain;
            }

            public override void EvaluatePoint(double dParameter, out IwVector3d rPoint)
            {
                m_uvCurve.EvaluatePoint(SourceParameter(dParameter), out IwVector3d uv);
                m_surface.EvaluatePoint(m_domain.ClampPoint2d(new IwVector2d(uv.x, uv.y)), out IwVector3d point);
                rPoint = FinishPoint(point);
            }

            public override void Evaluate(double dParameter, int lNumDerivatives, bool bFromLeft, Span<IwVector3d> aPointAndDerivatives)
            {
                int analytic = Math.Min(lNumDerivatives, 2);
                Span<IwVector3d> uvDers = stackalloc IwVector3d[3];
                m_uvCurve.Evaluate(SourceParameter(dParameter), analytic, bFromLeft, uvDers);
                Span<IwVector3d> data = stackalloc IwVector3d[9];
                var s = new Span2d<IwVector3d>(data, 3, 3);
                var uv = m_domain.ClampPoint2d(new IwVector2d(uvDers[0].x, uvDers[0].y));
                m_surface.Evaluate(uv, analytic, analytic, bFromLeft, bFromLeft, true, s);
                aPointAndDerivatives[0] = FinishPoint(s[0, 0]);
                double k = SourceScale;
                if (analytic >= 1)
                {
                    double u1 = uvDers[1].x, v1 = uvDers[1].y;
                    aPointAndDerivatives[1] = FinishVector((s[1, 0] * u1 + s[0, 1] * v1) * k);
                    if (analytic >= 2)
                    {
                        double u2 = uvDers[2].x, v2 = uvDers[2].y;
                        IwVector3d second = s[2, 0] * (u1 * u1) + s[1, 1] * (2.0 * u1 * v1) + s[0, 2] * (v1 * v1) + s[1, 0] * u2 + s[0, 1] * v2;
                        aPointAndDerivatives[2] = FinishVector(second * (k * k));
                    }
                }
                FillDerivativesByDifferences(dParameter, 3, lNumDerivatives, aPointAndDerivatives);
            }
        }

        #endregion

        #region local solves

        /// <summary>
        /// Solves a 3x3 linear system by Cramer's rule; false when singular.
        /// </summary>
        private static bool my_solve3(double[,] a, ReadOnlySpan<double> b, Span<double> x)
        {
            double det = a[0, 0] * (a[1, 1] * a[2, 2] - a[1, 2] * a[2, 1])
                       - a[0, 1] * (a[1, 0] * a[2, 2] - a[1, 2] * a[2, 0])
                       + a[0, 2] * (a[1, 0] * a[2, 1] - a[1, 1] * a[2, 0]);
            double scale = 0.0;
            foreach (double v in a)
                scale = Math.Max(scale, Math.Abs(v));
            if (!(Math.Abs(det) > 1e-300 * Math.Max(1.0, scale * scale * scale)))
                return false;
            for (int c = 0; c < 3; c++)
            {
                var m = (double[,])a.Clone();
                for (int r = 0; r < 3; r++)
                    m[r, c] = b[r];
                double d = m[0, 0] * (m[1, 1] * m[2, 2] - m[1, 2] * m[2, 1])
                         - m[0, 1] * (m[1, 0] * m[2, 2] - m[1, 2] * m[2, 0])
                         + m[0, 2] * (m[1, 0] * m[2, 1] - m[1, 1] * m[2, 0]);
                x[c] = d / det;
            }
            return true;
        }

        /// <summary>
        /// Local solve between a curve and the surface from the guesses (t, u, v): Newton on the
        /// stationary condition of |C(t) - S(u, v)|^2 (Gauss-Newton when the full Hessian is
        /// singular), kept inside the interval and the domain. Minimize, Normalize, Intersect
        /// and SignedDirectedMinimize3D look for the closest pair, Maximize for the farthest.
        /// The solution holds t, u, v and the distance; rbFoundAnswer when it converged (and, for
        /// Intersect, within the tolerance).
        /// </summary>
        public virtual void LocalCurveSolve(IwExtent2d crUVDomain, IwCurve crCurve, IwExtent1d crInterval, IwSolverOperationType eSolverOperation,
            double dDistanceTolerance, double? cpdOptTargetDistance, IwVector3d[] cpOptVectors, IwVector2d crUVGuess, double dTGuess,
            out bool rbFoundAnswer, ref IwSolution rSolution)
        {
            rbFoundAnswer = false;
            double t = crInterval.ClampValue(dTGuess);
            double u = Math.Clamp(crUVGuess.x, crUVDomain.Min.x, crUVDomain.Max.x);
            double v = Math.Clamp(crUVGuess.y, crUVDomain.Min.y, crUVDomain.Max.y);
            Span<IwVector3d> c = stackalloc IwVector3d[3];
            Span<IwVector3d> sData = stackalloc IwVector3d[9];
            var s = new Span2d<IwVector3d>(sData, 3, 3);
            var hessian = new double[3, 3];
            Span<double> rhs = stackalloc double[3];
            Span<double> step = stackalloc double[3];
            bool converged = false;
            double distance = double.MaxValue;
            double scale = Math.Max(crInterval.Length, Math.Max(crUVDomain.Max.x - crUVDomain.Min.x, crUVDomain.Max.y - crUVDomain.Min.y));
            for (int iteration = 0; iteration < 60; iteration++)
            {
                crCurve.Evaluate(t, 2, true, c);
                Evaluate(new IwVector2d(u, v), 2, 2, true, true, true, s);
                IwVector3d r = c[0] - s[0, 0];
                distance = r.Length();
                // Jacobian columns of r: C', -Su, -Sv.
                IwVector3d j0 = c[1], j1 = -s[1, 0], j2 = -s[0, 1];
                rhs[0] = -r.Dot(j0);
                rhs[1] = -r.Dot(j1);
                rhs[2] = -r.Dot(j2);
                if (distance <= 1e-14 * Math.Max(1.0, c[0].MaxDimension))
                {
                    converged = true;
                    break;
                }
                double gradient = Math.Sqrt(rhs[0] * rhs[0] + rhs[1] * rhs[1] + rhs[2] * rhs[2]);
                double jScale = Math.Max(j0.Length(), Math.Max(j1.Length(), j2.Length()));
                if (gradient <= 1e-12 * distance * Math.Max(jScale, 1e-300))
                {
                    converged = true;
                    break;
                }
                IwVector3d[] cols = { j0, j1, j2 };
                for (int a = 0; a < 3; a++)
                    for (int b = 0; b < 3; b++)
                        hessian[a, b] = cols[a].Dot(cols[b]);
                hessian[0, 0] += r.Dot(c[2]);
                hessian[1, 1] -= r.Dot(s[2, 0]);
                hessian[1, 2] -= r.Dot(s[1, 1]);
                hessian[2, 1] -= r.Dot(s[1, 1]);
                hessian[2, 2] -= r.Dot(s[0, 2]);
                bool maximize = eSolverOperation == IwSolverOperationType.Maximize;
                if (!my_solve3(hessian, rhs, step))
                {
                    for (int a = 0; a < 3; a++)
                        for (int b = 0; b < 3; b++)
                            hessian[a, b] = cols[a].Dot(cols[b]);
                    if (maximize || !my_solve3(hessian, rhs, step))
                        break;
                }
                double newT = crInterval.ClampValue(t + step[0]);
                double newU = Math.Clamp(u + step[1], crUVDomain.Min.x, crUVDomain.Max.x);
                double newV = Math.Clamp(v + step[2], crUVDomain.Min.y, crUVDomain.Max.y);
                double moved = Math.Abs(newT - t) + Math.Abs(newU - u) + Math.Abs(newV - v);
                t = newT;
                u = newU;
                v = newV;
                if (moved <= 1e-14 * Math.Max(1.0, scale))
                {
                    converged = true;
                    break;
                }
            }
            crCurve.EvaluatePoint(t, out IwVector3d cp);
            EvaluatePoint(new IwVector2d(u, v), out IwVector3d sp);
            distance = cp.DistanceBetween(sp);
            rSolution.m_eSolutionType = IwSolutionType.SingleValue;
            rSolution.m_lNumVariables = 3;
            rSolution.m_lNumObjects = 2;
            rSolution.m_apObjects[0] = crCurve;
            rSolution.m_apObjects[1] = this;
            rSolution.m_vStart[0] = t;
            rSolution.m_vStart[1] = u;
            rSolution.m_vStart[2] = v;
            rSolution.m_vStart.m_dSolutionValue = distance;
            rbFoundAnswer = converged || distance <= dDistanceTolerance;
            if (eSolverOperation == IwSolverOperationType.Intersect && distance > dDistanceTolerance)
                rbFoundAnswer = false;
        }

        /// <summary>
        /// Local solve between this surface and another from the guesses: Gauss-Newton on
        /// |S0(u0, v0) - S1(u1, v1)|^2 (minimum-norm steps), inside both domains. The solution
        /// holds u0, v0, u1, v1 and the distance. Maximize is not a local property of two
        /// surfaces meeting and is reported as not found.
        /// </summary>
        public void LocalSurfaceSolve(IwExtent2d crUVDomain, IwSurface crOtherSurface, IwExtent2d crOtherUVDomain,
            IwSolverOperationType eSolverOperation, double? cpdOptTolerance, IwVector3d[] cpOptVectors, IwVector2d crUVGuess,
            IwVector2d crOtherUVGuess, out bool rbFoundAnswer, ref IwSolution rSolution)
        {
            rbFoundAnswer = false;
            if (eSolverOperation == IwSolverOperationType.Maximize)
                return;
            my_surface_surface_newton(crUVDomain, crOtherSurface, crOtherUVDomain, crUVGuess, crOtherUVGuess, null, null, true,
                out double distance, out IwVector2d uv0, out IwVector2d uv1, out bool converged);
            my_fill_surface_surface_solution(crOtherSurface, uv0, uv1, distance, ref rSolution);
            double tol = cpdOptTolerance ?? 1e-10;
            rbFoundAnswer = converged || distance <= tol;
            if (eSolverOperation == IwSolverOperationType.Intersect && distance > tol)
                rbFoundAnswer = false;
        }

        /// <summary>
        /// A point of the intersection of this surface and another near the guesses: Gauss-Newton
        /// on S0 - S1 = 0 (and, when the plane is given, on the first point lying in it), with
        /// minimum-norm steps inside both domains; bDoFullCalc iterates to full precision instead
        /// of stopping within the tolerance. The solution holds u0, v0, u1, v1 and the distance.
        /// </summary>
        public void LocalSurfaceIntersect(IwExtent2d crUVDomain, IwSurface crOtherSurface, IwExtent2d crOtherUVDomain, double dTolerance,
            IwVector2d crUVGuess, IwVector2d crOtherUVGuess, IwVector3d? cpOptPlanePoint, IwVector3d? cpOptPlaneNormal, bool bDoFullCalc,
            out bool rbFoundAnswer, ref IwSolution rSolution)
        {
            my_surface_surface_newton(crUVDomain, crOtherSurface, crOtherUVDomain, crUVGuess, crOtherUVGuess, cpOptPlanePoint,
                cpOptPlaneNormal, bDoFullCalc, out double distance, out IwVector2d uv0, out IwVector2d uv1, out _, dTolerance);
            my_fill_surface_surface_solution(crOtherSurface, uv0, uv1, distance, ref rSolution);
            rbFoundAnswer = distance <= dTolerance;
        }

        private void my_fill_surface_surface_solution(IwSurface other, IwVector2d uv0, IwVector2d uv1, double distance, ref IwSolution solution)
        {
            solution.m_eSolutionType = IwSolutionType.SingleValue;
            solution.m_lNumVariables = 4;
            solution.m_lNumObjects = 2;
            solution.m_apObjects[0] = this;
            solution.m_apObjects[1] = other;
            solution.m_vStart[0] = uv0.x;
            solution.m_vStart[1] = uv0.y;
            solution.m_vStart[2] = uv1.x;
            solution.m_vStart[3] = uv1.y;
            solution.m_vStart.m_dSolutionValue = distance;
        }

        /// <summary>
        /// Gauss-Newton with minimum-norm steps on r = S0(u0, v0) - S1(u1, v1) (three equations
        /// in four unknowns; a fourth, (S0 - planePoint).n = 0, when a plane is given), clamped to
        /// the domains.
        /// </summary>
        private void my_surface_surface_newton(IwExtent2d domain0, IwSurface other, IwExtent2d domain1, IwVector2d guess0, IwVector2d guess1,
            IwVector3d? planePoint, IwVector3d? planeNormal, bool fullPrecision, out double distance, out IwVector2d uv0, out IwVector2d uv1,
            out bool converged, double tolerance = 0.0)
        {
            uv0 = domain0.ClampPoint2d(guess0);
            uv1 = domain1.ClampPoint2d(guess1);
            converged = false;
            distance = double.MaxValue;
            bool withPlane = planePoint.HasValue && planeNormal.HasValue;
            int rows = withPlane ? 4 : 3;
            var j = new double[rows, 4];
            var f = new double[rows];
            for (int iteration = 0; iteration < 60; iteration++)
            {
                Evaluate1stDerivatives(uv0, true, true, out IwVector3d p0, out IwVector3d du0, out IwVector3d dv0);
                other.Evaluate1stDerivatives(uv1, true, true, out IwVector3d p1, out IwVector3d du1, out IwVector3d dv1);
                IwVector3d r = p0 - p1;
                distance = r.Length();
                double planeResidual = withPlane ? (p0 - planePoint.Value).Dot(planeNormal.Value.Unit()) : 0.0;
                if (distance <= 1e-14 * Math.Max(1.0, p0.MaxDimension) && Math.Abs(planeResidual) <= 1e-14 * Math.Max(1.0, p0.MaxDimension))
                {
                    converged = true;
                    break;
                }
                if (!fullPrecision && tolerance > 0.0 && distance <= tolerance * 1e-3 && Math.Abs(planeResidual) <= tolerance * 1e-3)
                {
                    converged = true;
                    break;
                }
                Span<double> rv = stackalloc double[3] { r.x, r.y, r.z };
                IwVector3d[] columns = { du0, dv0, -du1, -dv1 };
                for (int row = 0; row < 3; row++)
                {
                    for (int col = 0; col < 4; col++)
                        j[row, col] = row == 0 ? columns[col].x : row == 1 ? columns[col].y : columns[col].z;
                    f[row] = -rv[row];
                }
                if (withPlane)
                {
                    IwVector3d n = planeNormal.Value.Unit();
                    j[3, 0] = du0.Dot(n);
                    j[3, 1] = dv0.Dot(n);
                    j[3, 2] = 0.0;
                    j[3, 3] = 0.0;
                    f[3] = -planeResidual;
                }
                // Minimum-norm step: x = J^T (J J^T)^-1 f (a least-squares solve when square).
                var jjt = new double[rows, rows];
                for (int a = 0; a < rows; a++)
                    for (int b = 0; b < rows; b++)
                    {
                        double sum = 0.0;
                        for (int k = 0; k < 4; k++)
                            sum += j[a, k] * j[b, k];
                        jjt[a, b] = sum;
                    }
                if (!my_solve_dense(jjt, f, out double[] y))
                    break;
                Span<double> step = stackalloc double[4];
                for (int k = 0; k < 4; k++)
                {
                    double sum = 0.0;
                    for (int a = 0; a < rows; a++)
                        sum += j[a, k] * y[a];
                    step[k] = sum;
                }
                var next0 = domain0.ClampPoint2d(new IwVector2d(uv0.x + step[0], uv0.y + step[1]));
                var next1 = domain1.ClampPoint2d(new IwVector2d(uv1.x + step[2], uv1.y + step[3]));
                double moved = next0.DistanceBetween(uv0) + next1.DistanceBetween(uv1);
                uv0 = next0;
                uv1 = next1;
                if (moved <= 1e-15 * Math.Max(1.0, domain0.DiagonalVector.Length() + domain1.DiagonalVector.Length()))
                {
                    converged = true;
                    break;
                }
            }
            EvaluatePoint(uv0, out IwVector3d q0);
            other.EvaluatePoint(uv1, out IwVector3d q1);
            distance = q0.DistanceBetween(q1);
        }

        /// <summary>Gaussian elimination with partial pivoting; false when singular.</summary>
        private static bool my_solve_dense(double[,] a, double[] b, out double[] x)
        {
            int n = b.Length;
            var m = (double[,])a.Clone();
            var rhs = (double[])b.Clone();
            x = new double[n];
            double scale = 0.0;
            foreach (double v in m)
                scale = Math.Max(scale, Math.Abs(v));
            if (!(scale > 0.0))
                return false;
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < n; r++)
                    if (Math.Abs(m[r, col]) > Math.Abs(m[pivot, col]))
                        pivot = r;
                if (Math.Abs(m[pivot, col]) <= 1e-14 * scale)
                    return false;
                if (pivot != col)
                {
                    for (int k = 0; k < n; k++)
                        (m[col, k], m[pivot, k]) = (m[pivot, k], m[col, k]);
                    (rhs[col], rhs[pivot]) = (rhs[pivot], rhs[col]);
                }
                for (int r = col + 1; r < n; r++)
                {
                    double factor = m[r, col] / m[col, col];
                    for (int k = col; k < n; k++)
                        m[r, k] -= factor * m[col, k];
                    rhs[r] -= factor * rhs[col];
                }
            }
            for (int r = n - 1; r >= 0; r--)
            {
                double sum = rhs[r];
                for (int k = r + 1; k < n; k++)
                    sum -= m[r, k] * x[k];
                x[r] = sum / m[r, r];
            }
            return true;
        }

        #endregion

        #region solver helpers of the cache trees

        /// <summary>
        /// The local solves between a boundary curve of a patch of the other surface and the patch
        /// of this surface's node: from guesses at the node domain's centre and corners against
        /// the curve interval's ends and middle; kept when converged, within the tolerance for
        /// Intersect, not worse than the best answer so far (squared) for the minimizing
        /// operations, and distinct. Solutions hold the curve parameter and the patch's u, v.
        /// </summary>
        public static void SurfaceCurveLocalSolveRef(IwTreeNodeRef<int> pSurfaceNode, IwPatchRef pPatch, IwExtent2d crUVDomain,
            IwContinuityPair aeUConts, IwContinuityPair aeVConts, IwVector2d? cpOptUVGuess, IwCurve crCurve, IwExtent1d crInterval,
            IwContinuityPair aeCurveConts, double d3dTolerance, IwVector3d[] cpOptVectors, IwSolverOperationType eSolverOperation,
            bool bSolveForCurve, bool bProcessBoundaryCurves, double dBestAnswerSoFarSq, List<IwSolution> rSolutions)
        {
            rSolutions.Clear();
            var owningTree = pSurfaceNode.m_pTree.OwningTree as IwSurfaceCacheRef;
            IwAssert.NotNull(owningTree);
            IwSurface surface = owningTree.UsingApproximatedSubdivision() ? owningTree.Surface : pPatch.GetSurface(owningTree);
            var uvGuesses = new List<IwVector2d>();
            if (cpOptUVGuess.HasValue)
                uvGuesses.Add(crUVDomain.ClampPoint2d(cpOptUVGuess.Value));
            uvGuesses.Add(crUVDomain.Mid);
            foreach (IwVector2d corner in crUVDomain.EnumerateCorners())
                uvGuesses.Add(corner);
            Span<double> tGuesses = stackalloc double[3] { crInterval.Min, crInterval.Mid, crInterval.Max };
            bool minimizing = eSolverOperation != IwSolverOperationType.Maximize;
            // An intersection is a closest pair within the tolerance (the plane's local solve knows only the minimizing form).
            IwSolverOperationType localOperation = eSolverOperation == IwSolverOperationType.Intersect ? IwSolverOperationType.Minimize : eSolverOperation;
            foreach (IwVector2d uvGuess in uvGuesses)
            {
                foreach (double tGuess in tGuesses)
                {
                    IwSolution solution = default;
                    surface.LocalCurveSolve(crUVDomain, crCurve, crInterval, localOperation, d3dTolerance, null, cpOptVectors,
                        uvGuess, tGuess, out bool found, ref solution);
                    if (!found)
                        continue;
                    double value = solution.m_vStart.m_dSolutionValue;
                    if (eSolverOperation == IwSolverOperationType.Intersect && value > d3dTolerance)
                        continue;
                    if (minimizing && value * value > dBestAnswerSoFarSq + d3dTolerance * d3dTolerance)
                        continue;
                    bool duplicate = false;
                    foreach (IwSolution other in rSolutions)
                    {
                        if (Math.Abs(other.m_vStart[0] - solution.m_vStart[0]) <= 1e-9 * Math.Max(1.0, crInterval.Length)
                            && Math.Abs(other.m_vStart[1] - solution.m_vStart[1]) + Math.Abs(other.m_vStart[2] - solution.m_vStart[2])
                               <= 1e-9 * Math.Max(1.0, crUVDomain.DiagonalVector.Length()))
                        {
                            duplicate = true;
                            break;
                        }
                    }
                    if (!duplicate)
                        rSolutions.Add(solution);
                }
            }
        }

        /// <summary>
        /// For a normal (perpendicular) solve: true when the curve node's tangents and the surface
        /// node's normals can never be perpendicular (their cones, from samples with a safety
        /// margin, are disjoint in that sense), so the pair holds no answer.
        /// </summary>
        public static bool my_cs_are_perpen_disjoint_ref(IwTreeNodeRef<int> curveNode, int surfaceNodeIndex, IwTreeNodeRef<int> surfaceNode)
        {
            var curveCache = curveNode.m_pTree.OwningTree as IwCurveCacheRef;
            var surfaceCache = surfaceNode.m_pTree.OwningTree as IwSurfaceCacheRef;
            if (curveCache == null || surfaceCache == null)
                return false;
            IwExtent1d interval = curveCache.GetNodeIvl(curveNode.m_pData);
            IwCurve curve = curveCache.Curve;
            IwExtent2d domain = surfaceCache.GetAuxUVDomain(surfaceNode.m_pData);
            IwSurface surface = surfaceCache.Surface;

            const int samples = 5;
            var tangents = new List<IwVector3d>(samples);
            for (int i = 0; i < samples; i++)
            {
                curve.Evaluate1st(interval.Evaluate((double)i / (samples - 1)), true, out _, out IwVector3d d);
                if (d.Length() > 0.0)
                    tangents.Add(d.Unit());
            }
            var normals = new List<IwVector3d>(9);
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                {
                    surface.EvaluateNormal(domain.Evaluate(i / 2.0, j / 2.0), true, true, out _, out IwVector3d n);
                    if (n.Length() > 0.0)
                        normals.Add(n.Unit());
                }
            if (tangents.Count == 0 || normals.Count == 0)
                return false;
            my_cone(tangents, out IwVector3d tangentAxis, out double tangentAngle);
            my_cone(normals, out IwVector3d normalAxis, out double normalAngle);
            // Sampled cones are widened by half and by 0.05 rad so no answer is cut away.
            return IwGeometryUtilities.ConesAreDisjointPerpen(tangentAxis, tangentAngle * 1.5 + 0.05, normalAxis, normalAngle * 1.5 + 0.05);
        }

        private static void my_cone(List<IwVector3d> directions, out IwVector3d axis, out double halfAngle)
        {
            IwVector3d sum = new IwVector3d(0.0, 0.0, 0.0);
            foreach (IwVector3d d in directions)
                sum = sum + d;
            axis = sum.Length() > 0.0 ? sum.Unit() : directions[0];
            halfAngle = 0.0;
            foreach (IwVector3d d in directions)
                halfAngle = Math.Max(halfAngle, axis.AngleBetweenInRadians(d));
        }

        /// <summary>
        /// Whether the point reached at the parameters is a genuine foot point of the test point:
        /// the offset to it is perpendicular to both partials (cosines within 1e-4), or it is the
        /// point itself.
        /// </summary>
        internal static bool my_pass_sp_convergence_test(IwSurface surface, IwVector2d uv, IwVector3d point)
        {
            surface.Evaluate1stDerivatives(uv, true, true, out IwVector3d p, out IwVector3d su, out IwVector3d sv);
            IwVector3d r = point - p;
            double length = r.Length();
            if (length <= 1e-12 * Math.Max(1.0, point.MaxDimension))
                return true;
            double cu = su.Length() > 0.0 ? Math.Abs(r.Dot(su)) / (length * su.Length()) : 0.0;
            double cv = sv.Length() > 0.0 ? Math.Abs(r.Dot(sv)) / (length * sv.Length()) : 0.0;
            return cu <= 1e-4 && cv <= 1e-4;
        }

        /// <summary>
        /// Whether the control point (i, j) of the net is no farther from the point than any of
        /// its (up to eight) neighbours.
        /// </summary>
        internal static bool my_is_local_minimum_point(IwNurbsSurface pSur, IwVector3d crTestPnt, int lUIndex, int lVIndex)
        {
            IwVector3d center = pSur.GetEuclideanControlPoint(lUIndex, lVIndex);
            double d = center.DistanceBetweenSquared(crTestPnt);
            for (int di = -1; di <= 1; di++)
                for (int dj = -1; dj <= 1; dj++)
                {
                    int i = lUIndex + di, j = lVIndex + dj;
                    if ((di == 0 && dj == 0) || i < 0 || j < 0 || i >= pSur.NumUCtrlPts || j >= pSur.NumVCtrlPts)
                        continue;
                    if (pSur.GetEuclideanControlPoint(i, j).DistanceBetweenSquared(crTestPnt) < d)
                        return false;
                }
            return true;
        }

        /// <summary>
        /// Whether the surface point at the UV (moved by whole periods into the domain when the
        /// surface is periodic, keeping the nearest) is within the tolerance of the 3D point; the
        /// number of periods moved in u (0, or -1/1) and the squared distance come with it.
        /// </summary>
        private void my_test_point_periodic_clamp(IwExtent2d crUVDomain, IwVector2d crUV, IwVector3d crPoint, double dTolerance,
            out bool rbIsSatisfied, out int rlShift, out double rdSquaredDistance)
        {
            EvaluatePoint(crUV, out IwVector3d p);
            rdSquaredDistance = p.DistanceBetweenSquared(crPoint);
            rlShift = 0;
            IwPeriodicUVDomain periodic = PeriodicUVDomain;
            if (rdSquaredDistance > dTolerance * dTolerance && (periodic.IsPeriodicU || periodic.IsPeriodicV))
            {
                double pu = periodic.UInterval.Period ?? 0.0, pv = periodic.VInterval.Period ?? 0.0;
                for (int k = -1; k <= 1; k += 2)
                {
                    if (pu > 0.0)
                    {
                        EvaluatePoint(new IwVector2d(crUV.x + k * pu, crUV.y), out IwVector3d q);
                        double dq = q.DistanceBetweenSquared(crPoint);
                        if (dq < rdSquaredDistance)
                        {
                            rdSquaredDistance = dq;
                            rlShift = k;
                        }
                    }
                    if (pv > 0.0)
                    {
                        EvaluatePoint(new IwVector2d(crUV.x, crUV.y + k * pv), out IwVector3d q);
                        rdSquaredDistance = Math.Min(rdSquaredDistance, q.DistanceBetweenSquared(crPoint));
                    }
                }
            }
            rbIsSatisfied = rdSquaredDistance <= dTolerance * dTolerance;
        }

        /// <summary>The parameters of the point dropped onto the surface (see DropPoint).</summary>
        private static IwVector2d? DropPoint(IwSurface surface, IwVector3d point, double distTol) => surface.DropPoint(point, distTol);

        /// <summary>
        /// The derivatives of the surface along the straight parameter line through the UV in the
        /// direction (du, dv): second, and optionally third and fourth, by the multinomial sums of
        /// the partials (S'' = Suu du^2 + 2 Suv du dv + Svv dv^2, ...).
        /// </summary>
        public void ComputeHigherOrderDerivs(IwVector2d crUV, IwVector2d crG1Deriv, out IwVector3d rG2Deriv, bool bDoG3,
            out IwVector3d pOptG3Deriv, bool bDoG4, out IwVector3d pOptG4Deriv)
        {
            int order = bDoG4 ? 4 : bDoG3 ? 3 : 2;
            Span<IwVector3d> data = stackalloc IwVector3d[(order + 1) * (order + 1)];
            var ders = new Span2d<IwVector3d>(data, order + 1, order + 1);
            Evaluate(crUV, order, order, true, true, true, ders);
            double du = crG1Deriv.x, dv = crG1Deriv.y;
            rG2Deriv = my_directional(ders, 2, du, dv);
            pOptG3Deriv = bDoG3 || bDoG4 ? my_directional(ders, 3, du, dv) : new IwVector3d(0.0, 0.0, 0.0);
            pOptG4Deriv = bDoG4 ? my_directional(ders, 4, du, dv) : new IwVector3d(0.0, 0.0, 0.0);
        }

        /// <summary>The n-th derivative along (du, dv): sum over k of C(n, k) du^(n-k) dv^k S_(n-k, k).</summary>
        private static IwVector3d my_directional(Span2d<IwVector3d> ders, int n, double du, double dv)
        {
            IwVector3d sum = new IwVector3d(0.0, 0.0, 0.0);
            double binomial = 1.0;
            for (int k = 0; k <= n; k++)
            {
                sum = sum + ders[n - k, k] * (binomial * Math.Pow(du, n - k) * Math.Pow(dv, k));
                binomial = binomial * (n - k) / (k + 1);
            }
            return sum;
        }

        /// <summary>
        /// Draws the surface point at the parameters with its partials (mode 1 or more), the unit
        /// normal (mode 2 or more) and the second partials (mode 3).
        /// </summary>
        public void DrawAt(IwVector2d crUV, int lMode)
        {
            Span<IwVector3d> data = stackalloc IwVector3d[9];
            var ders = new Span2d<IwVector3d>(data, 3, 3);
            Evaluate(crUV, 2, 2, true, true, true, ders);
            IwVector3d p = ders[0, 0];
            Gfx.DrawPoint(p);
            if (lMode >= 1)
            {
                Gfx.DrawLine(p, p + ders[1, 0]);
                Gfx.DrawLine(p, p + ders[0, 1]);
            }
            if (lMode >= 2)
            {
                IwVector3d n = ders[1, 0].CrossProduct(ders[0, 1]);
                if (n.Length() > 0.0)
                    Gfx.DrawLine(p, p + n.Unit());
            }
            if (lMode == 3)
            {
                Gfx.DrawLine(p, p + ders[2, 0]);
                Gfx.DrawLine(p, p + ders[0, 2]);
            }
        }

        #endregion
    }
}
