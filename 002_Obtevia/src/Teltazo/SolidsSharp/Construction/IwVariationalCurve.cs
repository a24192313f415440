/*
 * Fits a smooth B-spline to soft constraints by minimizing a combined stretching and bending
 * energy. The constructor builds a clamped starting curve whose degree and knots fix the basis
 * functions. It also sizes a stiffness matrix K and three right-hand-side vectors to the
 * control-point count. CalculateKMatrix fills the band of K by Gauss quadrature over each knot
 * span, using a thread-static table of de Boor weights that it builds and clears within the call.
 * The Add*Constraint methods then add penalty terms to K and the right-hand sides, and
 * CreateVariationalCurve solves the banded system and returns a new curve on the same knots.
 * CalculateKMatrix assigns rather than adds to K, so it must run before any constraint is added.
 */
using System;
using System.Collections.Generic;
using Obtevia;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwVariationalCurve : IDisposable
    {
        /// <summary>
        /// Its degree, knots and control-point count define the basis; solving never changes its
        /// control points.
        /// </summary>
        public Teltazo.SolidsSharp.Curve.IwBSplineCurve SolvingCurve { get; set; } = null!;

        /// <summary>
        /// Only entries with |i - j| &lt;= 3 are written, which matches the bandwidth of 3 used
        /// when solving.
        /// </summary>
        private Teltazo.SolidsSharp.Core.IwNestedMatrix K = null!;
        /// <summary>
        /// There is one right-hand side per coordinate, and all three are solved against the same
        /// K.
        /// </summary>
        private double[] rhs_x = null!;
        private double[] rhs_y = null!;
        private double[] rhs_z = null!;
        /// <summary>
        /// These are the knot values from the single-argument GetKnots; consecutive entries bound
        /// the spans used for quadrature and precomputation.
        /// </summary>
        private List<double> _knots = null!; 
        private int _degree;  
        private int _numPoints;
        public double AlphaStreatchingStiffness { get; set; } = 0;
        public double BetaBendingStiffness { get; set; } = 1.0;
        /// <summary>
        /// This scales every constraint term. A large value lets constraints outweigh the energy
        /// terms in K, so they are met closely rather than exactly.
        /// </summary>
        public double PenaltyValue { get; set; } = 1e10;
        
        /// <summary>
        /// Each thread has its own table indexed by span, Gauss point and derivative order. It
        /// exists only while CalculateKMatrix runs, since that method builds and then nulls it, and
        /// every curve on a thread shares this one slot.
        /// </summary>
        [ThreadStatic] private static Core.IwSparseArray<double>[,,]? precomputedDeboorGaussPoints;
        
        public bool IsDisposed { get; private set; } = false;

        /// <summary>
        /// Releases the vectors and knots and unlinks SolvingCurve; the IsDisposed check makes a
        /// second call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (!IsDisposed)
            {
                // Clear managed objects
                rhs_x = Array.Empty<double>();
                rhs_y = Array.Empty<double>();
                rhs_z = Array.Empty<double>();
                _knots.Clear();
                
                // Unlink from the main curve container
                SolvingCurve.Unlink();
                
                IsDisposed = true;
            }
        }

        /// <summary>
        /// The starting control points are spaced one unit apart along x, on a clamped evenly
        /// spaced knot vector reparameterized to ivl.
        /// </summary>
        public IwVariationalCurve(int numControlPoints, Core.IwExtent1d ivl, bool bDoUnClamp = false)
        {
            // Initialization
            Curve.IwBSplineCurve? tmpCrvPtr;
            int degree;

            using var checkoutCtrlPts = ObjectPool.CheckoutList<Core.IwVector3d>(numControlPoints, out var controlPoints);
            for (int i = 0; i < numControlPoints; i++)
            {
                controlPoints.Add(new Core.IwVector3d(i * 1.0, 0, 0));
            }

            degree = 3;
            using var checkoutKnots = ObjectPool.CheckoutList<double>(numControlPoints + degree + 1, out var knots);
            using var checkoutMults = ObjectPool.CheckoutList<int>(numControlPoints + degree + 1, out var mults);

            // With n >= 4 points the knots are 0, 1, ..., n-3. For example, n = 6 gives knots 0..3
            // with multiplicities 4,1,1,4, which sum to n + degree + 1 = 10.
            if (numControlPoints >= 4)
            {
                for (int i = 0; i < numControlPoints - 2; i++)
                {
                    mults.Add(1);
                    knots.Add(i * 1.0);
                }
            }
            else
            {
                // Fewer than 4 points gives a single-span curve of degree n - 1 on knots 0 and 1;
                // for example, n = 3 yields degree 2 with multiplicities 3 and 3.
                degree = numControlPoints - 1;
                knots.Add(0.0);
                knots.Add(1.0);
                Core.ArrayListUtils.SetSize(mults, 2);
            }

            // Raising the first and last multiplicity to degree + 1 clamps the ends, so the curve
            // starts and ends at its end control points.
            mults[0] = degree + 1;
            mults[mults.Count - 1] = degree + 1;

            Curve.IwBSplineCurve.CreateCanonical((byte)3, degree, controlPoints,
                                      Core.IwBSplineCurveForm.Unspecified, mults, knots,
                                      Core.IwKnotType.NurbsKnots, null, default(Core.IwExtent1d?), out tmpCrvPtr, true);

            tmpCrvPtr.EditParameterization(ivl);
            // SolvingCurve becomes the re-clamped curve, so _numPoints and _knots below are read
            // from it rather than from the first construction.
            if (bDoUnClamp)
            {
                tmpCrvPtr.NurbsCurvePointer!.UnClampCurve(true);
                tmpCrvPtr.NurbsCurvePointer.UnClampCurve(false);
                Curve.IwBSplineCurve? tmpCrvPtr2 = null;
                Construction.IwVariationalCurve.CreateClampCurveFromUnclampCurve(tmpCrvPtr, out tmpCrvPtr2);
                tmpCrvPtr = tmpCrvPtr2;
            }
            SolvingCurve = tmpCrvPtr;

            // Asserts:
            Core.IwAssert.IsTrue(!tmpCrvPtr.IsRational);
            Core.IwAssert.IsTrue(tmpCrvPtr.Degree == degree);

            _numPoints = SolvingCurve.NumberControlPoints;

            // The two trailing arguments grow with the point count: 10 up to 10000 points, 100 up
            // to 100000, and 1000 beyond.
            if (_numPoints > 100000)
                K = new Core.IwNestedMatrix(_numPoints, _numPoints, 1000, 1000);
            else if (_numPoints > 10000)
                K = new Core.IwNestedMatrix(_numPoints, _numPoints, 100, 100);
            else
                K = new Core.IwNestedMatrix(_numPoints, _numPoints, 10, 10);

            rhs_x = new double[_numPoints];
            rhs_y = new double[_numPoints];
            rhs_z = new double[_numPoints];

            _knots = new List<double>(SolvingCurve.GetNumberOfUniqueKnots());
            SolvingCurve.GetKnots(_knots);
            _degree = SolvingCurve.Degree;
        }

        /// <summary>
        /// Solves with the current K and right-hand sides and returns a new curve on SolvingCurve's
        /// knots and multiplicities. Nothing is reset, so constraints added earlier stay in force
        /// for later calls.
        /// </summary>
        public Curve.IwBSplineCurve CreateVariationalCurve()
        {
            using var checkoutCp = ObjectPool.CheckoutList<Core.IwVector3d>(SolvingCurve.NumberControlPoints, out var controlPoints);
            
            using var checkoutK = ObjectPool.CheckoutList<double>(SolvingCurve.NumberNaturalKnots, out var knots);
            using var checkoutM = ObjectPool.CheckoutList<int>(SolvingCurve.NumberNaturalKnots, out var mults);
            SolvingCurve.GetKnots(knots, mults);

            SolveForNewControlPoints(controlPoints);

            Curve.IwBSplineCurve.CreateCanonical((byte)3, _degree, controlPoints,
                                      Core.IwBSplineCurveForm.Unspecified, mults, knots,
                                      Core.IwKnotType.NurbsKnots, null, default, out var newCrvPtr, true);

            return newCrvPtr;
        }

        public void SolveForNewControlPoints(List<Core.IwVector3d> controlPoints)
        {
            controlPoints.Clear();
            // A bandwidth of 3 on each side matches the band filled by CalculateKMatrix and the
            // constraint methods; the three coordinate systems share this matrix.
            var penMat = new Core.IwBandedMatrix(K, 3, 3);
            penMat.Solve3LinearSystem(rhs_x, rhs_y, rhs_z, out var solnX, out var solnY, out var solnZ);

            Core.IwVector3d newCP = new Core.IwVector3d();
            for (int i = 0; i < solnX.Length; i++)
            {
                newCP.x = solnX[i];
                newCP.y = solnY[i];
                newCP.z = solnZ[i];
                controlPoints.Add(newCP);
            }
        }

        /// <summary>
        /// Wraps the non-zero basis values and their first and second derivatives at curveParameter
        /// in sparse arrays starting at the first affected control point. fromLeft picks the
        /// one-sided limit at a knot, and every caller here passes true.
        /// </summary>
        public void GetDeborWeights(double curveParameter, bool fromLeft,
                                    out Core.IwSparseArray<double> weightsDeriv0,
                                    out Core.IwSparseArray<double> weightsDeriv1,
                                    out Core.IwSparseArray<double> weightsDeriv2)
        {
            SolvingCurve.EvaluateDeBoor(curveParameter, 2, fromLeft, out int startIdx, out int _, out var deb0, out var deb1, out var deb2);

            weightsDeriv0 = new Core.IwSparseArray<double>(startIdx, deb0);
            weightsDeriv1 = new Core.IwSparseArray<double>(startIdx, deb1);
            weightsDeriv2 = new Core.IwSparseArray<double>(startIdx, deb2);
        }

        /// <summary>
        /// Entries are paired by index and parameters sets the count, so points must hold at least
        /// as many entries.
        /// </summary>
        public void AddPointConstraints(List<double> parameters, List<Core.IwVector3d> points)
        {
            for (int i = 0; i < parameters.Count; i++)
            {
                AddPointConstraint(parameters[i], points[i]);
            }
        }

        public void AddPointTangentConstraints(List<Core.IwVector3d> pointConstraints, List<Core.IwVector3d> tangentConstraints, List<double> constraintParameters)
        {
            for (int i = 0; i < pointConstraints.Count; i++)
            {
                AddPointConstraint(constraintParameters[i], pointConstraints[i]);
                AddTangentConstraint(constraintParameters[i], tangentConstraints[i]);
            }
        }

        /// <summary>
        /// Penalizes the curve point C(t) = sum B_i(t) P_i against point. The gradient of weight *
        /// PenaltyValue * |C(t) - point|^2 adds 2*w*Pen*B_i*B_j to K and 2*w*Pen*B_i*point to each
        /// right-hand side.
        /// </summary>
        public void AddPointConstraint(double parameter, Core.IwVector3d point, double weight = 1.0)
        {
            GetDeborWeights(parameter, true, out Core.IwSparseArray<double> weights, out _, out _);

            int startIter = weights.GetStartIter();
            int endIter = weights.GetEndIter();
            double AZk = PenaltyValue;

            for (int i = startIter; i < endIter; i++)
            {
                double iV = weights[i];
                rhs_x[i] += 2 * weight * AZk * point.x * iV;
                rhs_y[i] += 2 * weight * AZk * point.y * iV;
                rhs_z[i] += 2 * weight * AZk * point.z * iV;

                // j stays within the basis functions that are non-zero at the parameter and within
                // three of i, so writes never leave the band.
                int JMin = Math.Max(startIter, i - 3);
                int JMax = Math.Min(i + 4, endIter);
                for (int j = JMin; j < JMax; j++)
                {
                    K[i, j] = K[i, j] + 2 * weight * AZk * iV * weights[j];
                }
            }
        }

        public void AddTangentConstraint(double parameter, Core.IwVector3d tangent, double weight = 1.0)
        {
            // A near-zero tangent adds nothing, which leaves the derivative at that parameter
            // unconstrained.
            if (tangent.LengthSquared() < 1e-20)
            {
                return;
            }

            // Uses the same penalty form as a point constraint, but on first-derivative basis
            // values, so C'(t) is pulled toward tangent; the tangent's length matters as well as
            // its direction.
            GetDeborWeights(parameter, true, out _, out var TanDebor, out _);

            double AZk = PenaltyValue;
            int startIter = TanDebor.GetStartIter();
            int endIter = TanDebor.GetEndIter();

            for (int i = startIter; i < endIter; i++)
            {
                rhs_x[i] += 2 * weight * AZk * tangent.x * TanDebor[i];
                rhs_y[i] += 2 * weight * AZk * tangent.y * TanDebor[i];
                rhs_z[i] += 2 * weight * AZk * tangent.z * TanDebor[i];

                int JMin = Math.Max(startIter, i - 3);
                int JMax = Math.Min(i + 4, endIter);
                for (int j = JMin; j < JMax; j++)
                {
                    if (Math.Abs(i - j) <= 3)
                    {
                        K[i, j] = K[i, j] + 2 * weight * AZk * TanDebor[i] * TanDebor[j];
                    }
                }
            }
        }

        public void AddCurvatureConstraint(double parameter, Core.IwVector3d curvature, double weight = 1.0)
        {
            // Penalizes C''(t) against curvature using second-derivative basis values. Unlike the
            // tangent case, a zero vector is still added and pulls C'' toward zero.
            GetDeborWeights(parameter, true, out _, out _, out var CrvDebor);

            double AZk = PenaltyValue;
            int startIter = CrvDebor.GetStartIter();
            int endIter = CrvDebor.GetEndIter();

            for (int i = startIter; i < endIter; i++)
            {
                rhs_x[i] += 2 * weight * AZk * curvature.x * CrvDebor[i];
                rhs_y[i] += 2 * weight * AZk * curvature.y * CrvDebor[i];
                rhs_z[i] += 2 * weight * AZk * curvature.z * CrvDebor[i];

                int JMin = Math.Max(startIter, i - 3);
                int JMax = Math.Min(i + 4, endIter);
                for (int j = JMin; j < JMax; j++)
                {
                    if (Math.Abs(i - j) <= 3)
                    {
                        K[i, j] = K[i, j] + 2 * weight * AZk * CrvDebor[i] * CrvDebor[j];
                    }
                }
            }
        }

        public void CleanupPrecomputedDeboorGaussPoints()
        {
            precomputedDeboorGaussPoints = null;
        }

        /// <summary>
        /// Builds basis values and derivatives at three Gauss points in every span between
        /// consecutive _knots entries.
        /// </summary>
        public void PrecomputeDeboorGaussPoints()
        {
            CleanupPrecomputedDeboorGaussPoints();

            Span<int> index = stackalloc int[3];

            index[0] = _knots.Count - 1;
            index[1] = 3;
            index[2] = 3;
            precomputedDeboorGaussPoints = new Core.IwSparseArray<double>[index[0], index[1], index[2]];

            double a = Math.Sqrt(0.6);
            double[] gaussPoints = { -a, 0.0, a };
            Span<double> GaussPoints2 = stackalloc double[3];

            for (int knotIdx = 0; knotIdx < index[0]; knotIdx++)
            {
                double l = _knots[knotIdx];
                double u = _knots[knotIdx + 1];
                // Maps the Gauss nodes from [-1, 1] onto [l, u]. For span [0, 1] with a =
                // sqrt(0.6), about 0.7746, this gives about 0.1127, 0.5 and 0.8873.
                GaussPoints2[0] = l * (1.0 - gaussPoints[0]) / 2.0 + u * (1.0 + gaussPoints[0]) / 2.0;
                GaussPoints2[1] = l * (1.0 - gaussPoints[1]) / 2.0 + u * (1.0 + gaussPoints[1]) / 2.0;
                GaussPoints2[2] = l * (1.0 - gaussPoints[2]) / 2.0 + u * (1.0 + gaussPoints[2]) / 2.0;

                for (int gaussPoint = 0; gaussPoint < index[1]; gaussPoint++)
                {
                    // Spans from index 3 up to count-3 reuse the previous span's weights shifted
                    // by one control point, which holds for evenly spaced knots like the
                    // constructor's. The end spans are evaluated directly.
                    if (knotIdx > 2 && knotIdx < (index[0] - 2))
                    {
                        var sa0 = precomputedDeboorGaussPoints[knotIdx - 1, gaussPoint, 0];
                        var sa1 = precomputedDeboorGaussPoints[knotIdx - 1, gaussPoint, 1];
                        var sa2 = precomputedDeboorGaussPoints[knotIdx - 1, gaussPoint, 2];
                        var d0 = new List<double>(sa0.Data);
                        var d1 = new List<double>(sa1.Data);
                        var d2 = new List<double>(sa2.Data);
                        precomputedDeboorGaussPoints[knotIdx, gaussPoint, 0] = new Core.IwSparseArray<double>(sa0.StartIndex + 1, d0);
                        precomputedDeboorGaussPoints[knotIdx, gaussPoint, 1] = new Core.IwSparseArray<double>(sa1.StartIndex + 1, d1);
                        precomputedDeboorGaussPoints[knotIdx, gaussPoint, 2] = new Core.IwSparseArray<double>(sa2.StartIndex + 1, d2);
                    }
                    else
                    {
                        GetDeborWeights(GaussPoints2[gaussPoint], true, out Core.IwSparseArray<double> deb0, out Core.IwSparseArray<double> deb1, out Core.IwSparseArray<double> deb2);
                        precomputedDeboorGaussPoints[knotIdx, gaussPoint, 0] = deb0;
                        precomputedDeboorGaussPoints[knotIdx, gaussPoint, 1] = deb1;
                        precomputedDeboorGaussPoints[knotIdx, gaussPoint, 2] = deb2;
                    }
                }
            }
        }

        /// <summary>
        /// This is valid only while CalculateKMatrix is running; outside it the table is null.
        /// </summary>
        public void RetrievePrecomputedDeboorGaussPoints(int span, int gaussPoint,
                                                         out Core.IwSparseArray<double> deborPoints,
                                                         out Core.IwSparseArray<double> deborFirstDeriv,
                                                         out Core.IwSparseArray<double> deborSecondDeriv)
        {
            deborPoints = precomputedDeboorGaussPoints![span, gaussPoint, 0];
            deborFirstDeriv = precomputedDeboorGaussPoints[span, gaussPoint, 1];
            deborSecondDeriv = precomputedDeboorGaussPoints[span, gaussPoint, 2];
        }

        public void CalculateKMatrix()
        {
            int numControlPoints = SolvingCurve.NumberControlPoints;

            PrecomputeDeboorGaussPoints();

            for (int i = 0; i < numControlPoints; i++)
            {
                // Cubic basis functions more than three apart share no span, so only this band is
                // computed.
                int jStart = Math.Max(0, i - 3);
                int jEnd = Math.Min(numControlPoints, i + 4);

                for (int j = jStart; j < jEnd; j++)
                {
                    // Interior rows copy the row above shifted by one column, relying on the same
                    // even-spacing invariance; that row was filled in the previous pass of i. The
                    // first and last six rows are integrated.
                    if (i >= 6 && i < (numControlPoints - 6))
                    {
                        K[i, j] = K[i - 1, j - 1];
                    }
                    else
                    {
                        K[i, j] = CalculateKElement(i, j);
                    }
                }
            }
            CleanupPrecomputedDeboorGaussPoints();
        }

        /// <summary>
        /// Computes a three-point Gauss-Legendre integral over one span of alpha*B'_i*B'_j +
        /// beta*B''_i*B''_j. magFactor is the span's half-length, the Jacobian of the map from [-1,
        /// 1].
        /// </summary>
        public double CalculateKElementSpan(int i, int j, int span)
        {
            // Standard 3-point Gauss-Legendre weights
            double[] gWeights = { 5.0 / 9.0, 8.0 / 9.0, 5.0 / 9.0 };

            double l = _knots[span];
            double u = _knots[span + 1];
            double magFactor = (u - l) / 2.0;

            double k = 0.0;
            for (int q = 0; q < 3; q++)
            {
                RetrievePrecomputedDeboorGaussPoints(span, q, out Core.IwSparseArray<double> deborWeights, out Core.IwSparseArray<double> deborFirstDeriv, out Core.IwSparseArray<double> deborSecondDeriv);
                double bendingAndStretching = magFactor * (AlphaStreatchingStiffness * deborFirstDeriv[i] * deborFirstDeriv[j] +
                                                           BetaBendingStiffness * deborSecondDeriv[i] * deborSecondDeriv[j]);
                    k += bendingAndStretching * gWeights[q];
            }
            return k;
        }

        /// <summary>
        /// Sums the span integrals over spans where both B_i and B_j can be non-zero, clipped to
        /// the existing spans. Basis i covers spans i-3 to i, so i = 5, j = 7 uses spans 4 and 5.
        /// </summary>
        public double CalculateKElement(int i, int j)
        {
            double k = 0;
            int jBegin = Math.Max(i - 3, j - 3);
            jBegin = Math.Max(0, jBegin);
            int jEnd = Math.Min(i + 1, j + 1);
            jEnd = Math.Min(jEnd, _knots.Count - 1);
            for (int jj = jBegin; jj < jEnd; jj++)
            {
                k += CalculateKElementSpan(i, j, jj);
            }

            return k;
        }
    }
}
