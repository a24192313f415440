/*
 * Joins, converts and constructs NURBS surfaces. JoinWithNext appends one surface to another along
 * a seam and changes both objects. ConvertToPowerBasis turns the Bezier patches from
 * DecomposeSurface into power-basis coefficients. GlobalSurfInterp gets averaged chord-length
 * parameters from SurfMeshParams, then interpolates curves first down each column and then along
 * each row of the result. Skinning gets v parameters from CalcParams when none are given, builds
 * or borrows a v knot vector, and fills control rows through InterpolationCPtsForSkinning, which
 * reads end tangents from derivative surfaces through MakeCurve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    // A Nurbs surface is a parameterized function that is a function of two independant variables.
    // It has both a u and v direction. The basis functions for each direction along with weights
    // determine the shape of the surface. The control points are the parameters that can be adjusted
    // to modify the surface.  The control points lie in the verices of the bounding volume, called a boundinghull.
    // The Nurbs surface provides both the most flexible and the most complicated geometry.

    /// <summary>
    /// A Nurbs surface is a parameterized function that is a function of two independant variables.
    /// It has both a u and v direction. The basis functions for each direction along with weights
    /// determine the shape of the surface. The control points are the parameters that can be adjusted
    /// to modify the surface.  The control points lie in the verices of the bounding volume, called a boundinghull.
    /// The Nurbs surface provides both the most flexible and the most complicated geometry.
    /// </summary>
    public partial class IwNurbsSurface : IwObject
    {
        #region Conversion

        /// <summary>
        /// Appends other after this surface along surfDir and writes the result into this surface.
        /// other is also changed: it may have its parameters swapped, its knots synchronized or its
        /// degree raised. Both surfaces must end with the same control point count across the seam,
        /// because the copy loops index other's grid with this surface's counts.
        /// </summary>
        void JoinWithNext(IwSrfParamType surfDir, IwNurbsSurface other, IwSrfParamType otherSurfDir, double tolerance)
        {
            // Brings other into the same orientation, so that surfDir means the same direction on
            // both grids before any knots are read.
            if (otherSurfDir != surfDir)
            {
                other.SwapUV();
            }

            // The direction across the seam. It is handed to SynchronizeSurfaceKnots before the
            // join-direction knots are read.
            IwSrfParamType otherParamType;
            if (surfDir == IwSrfParamType.UDirection)
            {
                otherParamType = IwSrfParamType.VDirection;
            }
            else
            {
                otherParamType = IwSrfParamType.UDirection;
            }

            this.SynchronizeSurfaceKnots(other, otherParamType);

            List<double> knots0;
            int degree0;
            this.CopyKnotVectorAndDegree(surfDir, out knots0, out degree0);

            List<double> knots1;
            int degree1;
            other.CopyKnotVectorAndDegree(surfDir, out knots1, out degree1);

            // Raises the lower degree to match the higher one. The joined knot vector is built
            // from a single degree, so the two surfaces must agree on it first.
            int newDegree = degree0;
            if (degree0 > degree1)
            {
                other.DegreeElevateSurface(surfDir, degree0 - degree1);
                newDegree = degree0;
            }
            else if (degree0 < degree1)
            {
                this.DegreeElevateSurface(surfDir, degree1 - degree0);
                newDegree = degree1;
            }

            // Degree elevation changes knot vectors, so both are read again before they are
            // shifted and merged.
            this.CopyKnotVectorAndDegree(surfDir, out knots0, out degree0);
            other.CopyKnotVectorAndDegree(surfDir, out knots1, out degree1);

            // Shifts other's knots so that its first knot lands on this surface's last knot.
            // Example: with degree 2 and both vectors [0,0,0,1,1,1], the offset is 1 and knots1
            // becomes [1,1,1,2,2,2].
            double knotOffset2 = knots0[knots0.Count - 1] - knots1[0];
            for (int i = 0; i < knots1.Count; i++)
            {
                knots1[i] = knots1[i] + knotOffset2;
            }

            // combine knot vectors (don't duplicate junctures)
            List<double> newKnotVector = ArrayListUtils.CreateListWithSize(knots0.Count + knots1.Count - degree0 - 2, 0.0);
            // The first copy takes all of knots0 unchanged. The merged size, knots0 + knots1 -
            // degree - 2, is one knot for each of the n0 + n1 - 1 joined control points plus
            // degree + 1.
            for (int i = 0; i < knots0.Count; i++)
            {
                newKnotVector[i] = knots0[i];
            }

            // Starts writing at the last slot of knots0, which overwrites it, and skips the first
            // degree+1 knots of knots1. This leaves the juncture with multiplicity equal to the
            // degree. In the degree 2 example this gives [0,0,0,1,1,2,2,2]: eight knots for 3+3-1
            // = 5 points. The final slot is never reached by this loop and is filled on the next
            // statement.
            for (int i = 0; i < knots1.Count - degree0 - 2; i++)
            {
                newKnotVector[i + knots0.Count - 1] = knots1[i + degree0 + 1];
            }

            //make sure last knot is exactly same all the way across
            newKnotVector[newKnotVector.Count - 1] = knots1[knots1.Count - 1];

            IwVector4d[][] controlPts0 = this.MakeCopyOfHControlPoints();
            IwVector4d[][] controlPts1 = other.MakeCopyOfHControlPoints();

            if (surfDir == IwSrfParamType.UDirection)
            {
                // new control points will be size of length0 - 1 + length1
                IwVector4d[][] newControlPoints = new IwVector4d[this.NumUCtrlPts + other.NumUCtrlPts - 1][];

                for (int v = 0; v < this.NumVCtrlPts; v++)
                {
                    // Make sure we're touching.  If we are, then take the average through that point.
                    double separation = IwNurbsMath.Distance4d(controlPts0[this.NumUCtrlPts - 1][v], controlPts1[0][v]);
                    // Points are homogeneous, so the separation includes the weight component. Any
                    // seam point farther apart than tolerance aborts the join, and it does so
                    // before this surface has been modified.
                    if (separation > tolerance)
                    {
                        throw new Exception("Surfaces do not line up sufficiently");
                    }
                    // Near misses are closed by moving this surface's edge point to the midpoint.
                    // Separations at or below 1e-10 are treated as already coincident.
                    if(separation < tolerance && separation > 1.0e-10)
                    {
                        controlPts0[this.NumUCtrlPts - 1][v] = (controlPts0[this.NumUCtrlPts - 1][v] + controlPts1[0][v]) / 2.0;
                    }
                }

                for (int i = 0; i < this.NumUCtrlPts; i++)
                {
                    newControlPoints[i] = controlPts0[i];
                }

                // other's first row is skipped because it is the seam row already taken from this
                // surface. The row count is therefore NumU + NumU - 1.
                for (int i = 0; i < other.NumUCtrlPts - 1; i++)
                {
                    newControlPoints[i + this.NumUCtrlPts] = controlPts1[i + 1];
                }

                // The knot vector and degree are replaced before the new grid is installed, so
                // SetUsingHControlPoints works with the joined U layout.
                this.KnotVectorU.Clear();
                this.KnotVectorU.AddRange(newKnotVector);
                this.DegreeU = newDegree;
                this.SetUsingHControlPoints(newControlPoints, true);
            }
            else
            {
                // The V branch mirrors the U branch. It works within each u row: it checks and
                // averages the last v point against other's first, then appends other's points
                // from index 1 on.
                IwVector4d[][] newControlPoints = new IwVector4d[this.NumUCtrlPts][];
                for (int u = 0; u < this.NumUCtrlPts; u++)
                {
                    newControlPoints[u] = new IwVector4d[this.NumVCtrlPts + other.NumVCtrlPts - 1];
                    
                    // Make sure we're touching.  If we are, then take the average through that point.
                    double separation = IwNurbsMath.Distance4d(controlPts0[u][controlPts0[u].Length - 1], controlPts1[u][0]);
                    // Same tolerance rule as the U branch. Note that a failure part way through
                    // the rows also throws before this surface is replaced.
                    if (separation > tolerance)
                    {
                        throw new Exception("Surfaces do not line up sufficiently");
                    }
                    if(separation < tolerance && separation > 1.0e-10)
                    {
                        controlPts0[u][controlPts0[u].Length - 1] = (controlPts0[u][controlPts0[u].Length - 1] + controlPts1[u][0]) / 2.0;
                    }


                    for (int v = 0; v < this.NumVCtrlPts; v++)
                    {
                        newControlPoints[u][v] = controlPts0[u][v];
                    }

                    for (int i = 0; i < other.NumVCtrlPts - 1; i++)
                    {
                        newControlPoints[u][i + this.NumVCtrlPts] = controlPts1[u][i + 1];
                    }
                }

                this.KnotVectorV.Clear();
                this.KnotVectorV.AddRange(newKnotVector);
                this.DegreeV = newDegree;
                this.SetUsingHControlPoints(newControlPoints, true);
            }

            // Runs on the joined surface with a 1e-10 tolerance, after both the knots and the grid
            // have been replaced.
            RemoveAllKnots(1.0e-10);
        }

        /// <summary>
        /// Splits the surface into Bezier patches and maps each patch's coefficient grid through
        /// M_u · P · M_vᵀ, where M converts the Bezier basis to the power basis for that degree.
        /// The result has the same patch indexing as the decomposition. The inner size is taken
        /// from patch row 0, so every row must hold the same number of patches.
        /// </summary>
        internal void ConvertToPowerBasis(out IwVector4d[][][][] powerBasisCoeffs)
        {
            IwVector4d[][][][] coefficients;
            this.DecomposeSurface(out coefficients);

            double[][] UBezToPower;
            IwNurbsMath.BezierToPowerMatrix(this.DegreeU, out UBezToPower);

            double[][] m_VBezToPower;
            IwNurbsMath.BezierToPowerMatrix(this.DegreeV, out m_VBezToPower);
            // The V matrix is transposed so the same Mult routine can apply it from the right,
            // which acts on the v index of the patch grid.
            m_VBezToPower = IwNurbsMath.Transpose(m_VBezToPower);

            powerBasisCoeffs = new IwVector4d[coefficients.Length][][][];
            for (int i = 0; i < coefficients.Length; i++)
            {
                powerBasisCoeffs[i] = new IwVector4d[coefficients[0].Length][][];
                for (int j = 0; j < coefficients[0].Length; j++)
                {
                    // The left multiply converts along u and the right multiply converts along v.
                    // The result replaces the stored entry after each step.
                    powerBasisCoeffs[i][j] = IwNurbsMath.Mult(UBezToPower, coefficients[i][j]);
                    powerBasisCoeffs[i][j] = IwNurbsMath.Mult(powerBasisCoeffs[i][j], m_VBezToPower);
                }
            }
        }

        #endregion

        #region BSpline Surface Creating Methods

        /// <summary>
        /// Builds a surface from distinct knots plus multiplicities, which must be at least as long
        /// as the knot lists. Degrees must lie between 1 and 32. Weights are optional; when every
        /// weight is within 1e-10 of 1, null is passed on, so the surface is built as non-rational.
        /// </summary>
        internal static void CreateCanonical(int lUDegree, int lVDegree, IwVector3d[,] crControlPointsList, List<int> crUMultiplicities, List<int> crVMultiplicities, List<double> crUKnots, List<double> crVKnots, double[,] cpOptWeights, IwExtent2d? cpOptUVDomain, out IwNurbsSurface rpNewBSplineSurface)
        {
            // note that uknots does not include starting and ending knots because the multiplicities span the surface
            // note that vknots does not include starting and ending knots because the multiplicities span the surface
            IwAssert.RangeCheck(1, lUDegree, 32);
            IwAssert.RangeCheck(1, lVDegree, 32);

            if (cpOptWeights != null)
            {
                IwAssert.IsTrue(cpOptWeights.Length == crControlPointsList.Length);
            }

            // Expands each knot by its multiplicity. Example: knots [0,1,2] with multiplicities
            // [4,1,4] become [0,0,0,0,1,2,2,2,2].
            List<double> newUKnots = new List<double>(32);
            for (int i = 0; i < crUKnots.Count; i++)
            {
                double knot = crUKnots[i];
                int multiplicity = crUMultiplicities[i];
                for (int j = 0; j < multiplicity; j++)
                {
                    newUKnots.Add(knot);
                }
            }

            List<double> newVKnots = new List<double>(32);
            for (int i = 0; i < crVKnots.Count; i++)
            {
                double knot = crVKnots[i];
                int multiplicity = crVMultiplicities[i];
                for (int j = 0; j < multiplicity; j++)
                {
                    newVKnots.Add(knot);
                }
            }

            // Control point counts follow from knots - degree - 1. The 9 knots above with degree 3
            // give 5 points in that direction, and the grid must hold exactly numU·numV points.
            int numUPoints = newUKnots.Count - lUDegree - 1;
            int numVPoints = newVKnots.Count - lVDegree - 1;

            if (numUPoints * numVPoints != crControlPointsList.Length)
            {
                IwAssert.Fails();
            }

            // Weights outside 0.001 to 100 produce one warning for the whole grid, no matter how
            // many are out of range. They still reach the surface unchanged.
            if (cpOptWeights != null)
            {
                int badWeightCount = 0;
                for (int i = 0; i < numUPoints; i++)
                {
                    for (int j = 0; j < numVPoints; j++)
                    {
                        double weight = cpOptWeights[i, j];
                        if (weight > 100.0 || weight < 0.001)
                        {
                            badWeightCount++;
                        }
                    }
                }

                if (badWeightCount > 0)
                {
                    IwAssert.Warning("Abnormal weights found");
                }
            }

            // Any weight differing from 1 by more than 1e-10 makes the surface rational. The same
            // pass reports each out-of-range weight individually.
            bool weightsExist = false;
            if (cpOptWeights != null)
            {
                for (int i = 0; i < numUPoints; i++)
                {
                    for (int j = 0; j < numVPoints; j++)
                    {
                        if (Math.Abs(cpOptWeights[i, j] - 1.0) > 1.0e-10)
                        {
                            weightsExist = true;
                        }

                        double weight = cpOptWeights[i, j];
                        if (weight > 100.0)
                        {
                            IwAssert.Message("Error");
                        }

                        if (weight < 0.001)
                        {
                            IwAssert.Message("Error");
                        }
                    }
                }
            }

            double[,] tmpCpOptweights = null;
            if (weightsExist && cpOptWeights != null && cpOptWeights.Length != 0)
            {
                tmpCpOptweights = cpOptWeights;
            }

            rpNewBSplineSurface = new IwNurbsSurface(newUKnots, newVKnots, lUDegree, lVDegree, crControlPointsList, tmpCpOptweights);
        }

        /// <summary>
        /// Builds a clamped uniform cubic surface through the control net only; nothing is
        /// interpolated. Each direction needs at least 4 points. With 4 the knots are [0,1], each
        /// of multiplicity 4, giving one Bezier span; fewer points make the list empty or the
        /// counts inconsistent.
        /// </summary>
        internal static void CreateControlPointSurface(int lUPoints, int lVPoints, IwVector3d[,] crControlPointsList, out IwNurbsSurface rpNewBSplineSurface)
        {
            List<int> uMultiplicities = new List<int>();
            List<int> vMultiplicities = new List<int>();
            List<double> uKnots = new List<double>();
            List<double> vKnots = new List<double>();

            // Takes n-2 distinct knots 0..n-3. Once the ends are raised to multiplicity 4 this
            // gives n+4 knots, hence n points for degree 3. Example: n=5 gives knots [0,1,2] with
            // multiplicities [4,1,4].
            int upoints = lUPoints - 2;
            for (int i = 0; i < upoints; i++)
            {
                uMultiplicities.Add(1);
                uKnots.Add(i);
            }

            // The first and last multiplicities are overwritten rather than added, so the end
            // knots appear exactly 4 times, which clamps the cubic.
            uMultiplicities[0] = 4;                // to make cubic bezier
            uMultiplicities[uMultiplicities.Count - 1] = 4;

            int vpoints = lVPoints - 2;
            for (int i = 0; i < vpoints; i++)
            {
                vMultiplicities.Add(1);
                vKnots.Add(i);
            }

            vMultiplicities[0] = 4;                // to make cubic bezier
            vMultiplicities[vMultiplicities.Count - 1] = 4;

            CreateCanonical(3, 3, crControlPointsList, uMultiplicities, vMultiplicities, uKnots, vKnots, null,
                            null, out rpNewBSplineSurface);
        }

        /// <summary>
        /// Builds a curve from one line of the control grid. For U it is the column with v index
        /// fixed at index, with the U degree and knots; otherwise it is the row with u index fixed,
        /// with the V degree and knots. index must be valid for the other direction.
        /// </summary>
        IwNurbsCurve MakeCurve(IwSrfParamType dir, int index)
        {
            if (dir == IwSrfParamType.UDirection)
            {
                // Weights are sized only when the surface is rational. Otherwise the list stays
                // empty and the curve is built without weights.
                int uCtrlPts = this.NumUCtrlPts;
                List<IwVector3d> controlpoints = ArrayListUtils.CreateListWithSize(uCtrlPts, new IwVector3d());
                List<double> weights = new List<double>();
                if (this.m_weights != null)
                {
                    ArrayListUtils.SetSize(weights, uCtrlPts);
                }

                for (int i = 0; i < uCtrlPts; i++)
                {
                    controlpoints[i] = this.m_controlPoints[i, index];
                }

                if (this.m_weights != null)
                    for (int i = 0; i < uCtrlPts; i++)
                    {
                        weights[i] = this.m_weights[i, index];
                    }

                // A rational surface whose extracted weights are all one still produces a
                // non-rational curve.
                if (IwNurbsCurve.AllWeightsOne(weights))
                {
                    weights.Clear();
                }

                // The knot vector is passed as a new list, so the curve does not hold the
                // surface's own list.
                List<double> knotvector = new List<double>(GetKnotVector(IwSrfParamType.UDirection));
                return new IwNurbsCurve(this.DegreeU, knotvector, controlpoints, weights);
            }
            // V direction: the u index is fixed at index and all v control points along it are
            // taken.
            int vCtrlPts = this.NumVCtrlPts;
            List<IwVector3d> cPts = ArrayListUtils.CreateListWithSize(vCtrlPts, new IwVector3d());
            List<double> weightMatrix = new List<double>();
            if (this.m_weights != null)
            {
                ArrayListUtils.SetSize<double>(weightMatrix, vCtrlPts);
            }

            for (int i = 0; i < vCtrlPts; i++)
            {
                cPts[i] = this.m_controlPoints[index, i];
            }

            if (this.m_weights != null)
                for (int i = 0; i < vCtrlPts; i++)
                {
                    weightMatrix[i] = this.m_weights[index, i];
                }

            if (IwNurbsCurve.AllWeightsOne(weightMatrix))
            {
                weightMatrix.Clear();
            }

            List<double> v = new List<double>(GetKnotVector(IwSrfParamType.VDirection));

            return new IwNurbsCurve(this.DegreeV, v, cPts, weightMatrix);
        }

        /// <summary>
        /// Computes parameters for a rectangular grid Q[u][v] by chord length, averaged over every
        /// column (for u) and every row (for v). Columns or rows of zero total length are left out
        /// of the average. If all of them are zero, an exception is thrown.
        /// </summary>
        internal static void SurfMeshParams(IwVector3d[][] Q, out List<double> uk, out List<double> vl)
        {
            int n = Q.Length - 1;
            int m = Q[0].Length - 1;
            int num = m + 1;
            uk = ArrayListUtils.CreateListWithSize(n + 1, 0.0);

            double[] d = new double[n + 1];
            uk[0] = 0.0;
            uk[n] = 1.0;
            for (int i = 1; i < n; i++)
                uk[i] = 0;

            // For each column l the parameter is the cumulative chord length divided by the column
            // total. Example: points at distances 0, 1, 3 give an interior value of 1/3. A second
            // column with the same spacing adds another 1/3, and dividing by num = 2 leaves 1/3.
            for (int i = 0; i <= m; i++)
            {
                
                double total = 0.0;
                for (int k = 1; k <= n; k++)
                {
                    d[k] = Q[k][i].DistanceBetween(Q[k - 1][i]);
                    total = total + d[k];
                }

                // A degenerate column would divide by zero. It adds nothing to the sums and
                // reduces the divisor instead.
                if (total == 0.0)
                {
                    num = num - 1;
                    continue;
                }

                double d2 = 0.0;
                for (int j = 1; j < n; j++)
                {
                    d2 = d2 + d[j];
                    uk[j] = uk[j] + d2 / total;
                }
            }

            // Every column collapsed to a point, so there is no length to parameterize by.
            if (num == 0)
            {
                throw new Exception();
            }

            uk[0] = 0.0;
            uk[n] = 1.0;
            for (int j = 1; j < n; j++)
            {
                uk[j] = uk[j] / ((double)num);
            }

            // The v pass repeats the same procedure along each u row, starting from n+1 rows.
            num = n + 1;
            vl = ArrayListUtils.CreateListWithSize(m + 1, 0.0);

            d = new double[m + 1];
            vl[0] = 0.0;
            vl[m] = 1.0;
            for (int i = 1; i < m; i++)
                vl[i] = 0;

            for (int j = 0; j <= n; j++)
            {
                double total = 0.0;
                for (int k = 1; k <= m; k++)
                {
                    d[k] = Q[j][k].DistanceBetween(Q[j][k - 1]);
                    total = total + d[k];
                }

                if (total == 0.0)
                {
                    num = num - 1;
                    continue;
                }

                double d2 = 0.0;
                for (int i = 1; i < m; i++)
                {
                    d2 = d2 + d[i];
                    vl[i] = vl[i] + d2 / total;
                }
            }

            if (num == 0)
            {
                throw new Exception();
            }

            vl[0] = 0.0;
            vl[m] = 1.0;
            for (int i = 1; i < m; i++)
            {
                vl[i] = vl[i] / ((double)num);
            }
        }

        /// <summary>
        /// Interpolates a non-rational surface through every point of the rectangular grid Q, with
        /// Q[i][l] landing on parameter (uBar[i], vBar[l]). Both degrees must leave enough points:
        /// the knot lists are sized for n+1 and m+1 control points.
        /// </summary>
        internal static void GlobalSurfInterp(IwVector3d[][] Q, int degU, int degV, out IwNurbsSurface surf)
        {
            int n = Q.Length - 1;
            int m = Q[0].Length - 1;

            SurfMeshParams(Q, out List<double> uBar, out List<double> vBar);
            // The size n + degU + 2 equals (n+1) points + degU + 1, the knot count for n+1 control
            // points of degree degU.
            List<double> U = ArrayListUtils.CreateListWithSize(n + degU + 2, 0.0);
            IwNurbsCurve.CalculateKnotVector(uBar, degU, false, false, U);

            List<double> V = ArrayListUtils.CreateListWithSize(m + degV + 2, 0.0);
            IwNurbsCurve.CalculateKnotVector(vBar, degV, false, false, V);

            IwVector3d[,] Qw = new IwVector3d[n + 1, m + 1];
            IwVector3d[,] P2 = new IwVector3d[n + 1, m + 1];
            List<double> paramRange = null;
            //First compute control points
            for (int l = 0; l <= m; l++)
            {
                // First pass: interpolate along u through column l. The curve's control points
                // become column l of the intermediate grid Qw, which still needs interpolating
                // along v.
                IwVector3d[] points = new IwVector3d[n + 1];
                for (int i = 0; i <= n; i++)
                {
                    points[i] = Q[i][l];
                }

                IwNurbsCurve curve;
                IwNurbsCurve.GlobalCurveInterp(points, degU, uBar, paramRange, out curve);

                for (int i = 0; i <= n; i++)
                {
                    Qw[i, l] = curve.ControlPoints[i];
                }
            }

            paramRange = null;
            // for col = 0 to n:
            for (int i = 0; i <= n; i++)
            {
                // Second pass: interpolate along v through each row of Qw, using the same vBar.
                // Because the basis is a tensor product, the resulting control points make the
                // surface pass through all of Q.
                IwVector3d[] points = new IwVector3d[m + 1];
                for (int l = 0; l <= m; l++)
                {
                    points[l] = Qw[i, l];
                }

                IwNurbsCurve curve;
                IwNurbsCurve.GlobalCurveInterp(points, degV, vBar, paramRange, out curve);
                for (int l = 0; l <= m; l++)
                {
                    P2[i, l] = curve.ControlPoints[l];
                }
            }

            // No weights are passed, so the result is polynomial, not rational.
            surf = new IwNurbsSurface(U, V, degU, degV, P2, null);
        }

        /// <summary>
        /// Gives each section curve a v parameter. For every control point index, the distance to
        /// the previous curve is divided by that index's total length across all curves; these
        /// shares are summed, scaled by 1/curveCPts and accumulated. All curves must share the
        /// first curve's control point count.
        /// </summary>
        internal static void CalcParams(List<IwNurbsCurve> sectionCurves, out List<double> v)
        {
            int numberOfCurves = sectionCurves.Count;
            int curveCPts = sectionCurves[0].NumberControlPoints;
            v = new List<double>(Enumerable.Repeat(0.0, numberOfCurves));

            v[0] = 0.0;
            v[numberOfCurves - 1] = 1.0;
            // Example: two control point indices and three curves, with gaps of 1 then 3 at both
            // indices. The total per index is 4, so v1 = 0.5·(0.25+0.25) = 0.25 and v2 = 0.25 +
            // 0.5·(0.75+0.75) = 1.
            for (int sectionCurveIndex = 1; sectionCurveIndex < numberOfCurves; sectionCurveIndex++)
            {
                double d = 0.0;
                for (int cPtIndex = 0; cPtIndex < curveCPts; cPtIndex++)
                {
                    double temp = 0.0;
                    // The total for an index is recomputed inside the outer loop, although it does
                    // not depend on sectionCurveIndex.
                    for (int i = 1; i < numberOfCurves; i++)
                    {
                        temp += sectionCurves[i].GetEuclidianCtrlPt(cPtIndex).DistanceBetween(sectionCurves[i - 1].GetEuclidianCtrlPt(cPtIndex));
                    }

                    // An index that does not move between any pair of curves contributes nothing
                    // and is skipped, which avoids dividing by zero.
                    if (temp == 0) // that's okay, a possibility in many cases
                    {
                        continue;
                    }

                    d += sectionCurves[sectionCurveIndex].GetEuclidianCtrlPt(cPtIndex).DistanceBetween(sectionCurves[sectionCurveIndex - 1].GetEuclidianCtrlPt(cPtIndex)) / temp;
                }

                // The average is divided by curveCPts, so the last value lands at 1, matching
                // v[numberOfCurves-1] set above. This line overwrites that earlier value.
                v[sectionCurveIndex] = v[sectionCurveIndex - 1] + (1.0 / curveCPts * d);
            }
        }

        /// <summary>
        /// Lofts a surface through section curves, which must share the first curve's degree, knots
        /// and control point count, since those define the u direction. derivSurfs needs two slots;
        /// a non-null slot adds an end tangent constraint in v. rail1 and rail2, when given, supply
        /// the v knots and the first or last control row.
        /// </summary>
        static void Skinning(List<IwNurbsCurve> sectionCurves, int degV, IwNurbsCurve rail1, IwNurbsCurve rail2, bool rail1AsSplineCurve,
            List<double> vParameters, IwNurbsSurface[] derivSurfs, IwSrfParamType crossSectionSurfaceDirection, out IwNurbsSurface surf)
        {
            // Each supplied derivative adds one extra v control point, and the v knot vector grows
            // by the same amount.
            bool startDeriv = derivSurfs[0] != null;
            bool endDeriv = derivSurfs[1] != null;
            int numberOfDerivatives = 0;
            if (startDeriv)
            {
                numberOfDerivatives += 1;
            }

            if (endDeriv)
            {
                numberOfDerivatives += 1;
            }

            int numberOfCurves = sectionCurves.Count;
            int curveCPts = sectionCurves[0].NumberControlPoints;

            // An empty or null parameter list is replaced by CalcParams. The new list is local to
            // this call and is not returned to the caller.
            if (vParameters == null || vParameters.Count == 0)
            {
                CalcParams(sectionCurves, out vParameters);
            }

            bool rail1isNull = rail1 == null;
            bool rail2isNull = rail2 == null;
            List<double> vKnots;
            // Without rails, v knots come from the parameters and the derivative flags. With
            // rails, the knots of rail1, or else rail2, are used directly.
            if (rail1isNull && rail2isNull)
            {
                vKnots = ArrayListUtils.CreateListWithSize(vParameters.Count + degV + 1 + numberOfDerivatives, 0.0);
                IwNurbsCurve.ComputeKnotVector(vParameters, degV, startDeriv, endDeriv, vKnots);
            }
            else if (rail1isNull)
            {
                vKnots = rail2.KnotVector;
            }
            else
            {
                vKnots = rail1.KnotVector;
            }

            // The grid is indexed [u control index][v control index]. Rows follow the section
            // curves' control points; columns follow the curves, plus any derivative columns.
            IwVector4d[][] cPts = new IwVector4d[curveCPts][];

            // When this flag is set, every row is interpolated and the rails contribute only their
            // knots.
            if (rail1AsSplineCurve)
            {
                InterpolationCPtsForSkinning(sectionCurves, 0, curveCPts, vParameters, degV, vKnots, derivSurfs,
                    startDeriv, endDeriv, crossSectionSurfaceDirection, ref cPts);
            }
            else if (!rail1isNull && rail2isNull)
            {
                // rail1 alone: its homogeneous control points form row 0, so interpolation starts
                // at row 1. The last argument is an exclusive end row, not a count, so rows 1 to
                // curveCPts-1 are interpolated.
                cPts[0] = new IwVector4d[numberOfCurves];
                for (int i = 0; i < numberOfCurves; i++)
                {
                    cPts[0][i] = rail1.GetHomCtrlPt(i);
                }

                InterpolationCPtsForSkinning(sectionCurves, 1, cPts.Length, vParameters, degV, vKnots, derivSurfs, startDeriv, endDeriv, crossSectionSurfaceDirection, ref cPts);
            }
            else if (rail1isNull && !rail2isNull)
            {
                // rail2 alone: rows 0 to curveCPts-2 are interpolated and rail2 fills the last
                // row. Its control point count must equal the number of curves.
                InterpolationCPtsForSkinning(sectionCurves, 0, cPts.Length - 1, vParameters, degV, vKnots, derivSurfs, startDeriv, endDeriv, crossSectionSurfaceDirection, ref cPts);
                cPts[curveCPts - 1] = new IwVector4d[numberOfCurves];
                for (int i = 0; i < numberOfCurves; i++)
                {
                    cPts[curveCPts - 1][i] = rail2.GetHomCtrlPt(i);
                }
            }
            else if (!rail1isNull && !rail2isNull)
            {
                // Both rails: rail1 fills the first row and rail2 the last, and only the rows
                // between them are interpolated.
                cPts[0] = new IwVector4d[numberOfCurves];
                for (int i = 0; i < numberOfCurves; i++)
                {
                    cPts[0][i] = rail1.GetHomCtrlPt(i);
                }

                InterpolationCPtsForSkinning(sectionCurves, 1, cPts.Length - 1, vParameters, degV, vKnots, derivSurfs, startDeriv, endDeriv, crossSectionSurfaceDirection, ref cPts);
                cPts[curveCPts - 1] = new IwVector4d[numberOfCurves];
                for (int i = 0; i < numberOfCurves; i++)
                {
                    cPts[curveCPts - 1][i] = rail2.GetHomCtrlPt(i);
                }
            }
            else
            {
                InterpolationCPtsForSkinning(sectionCurves, 0, cPts.Length, vParameters, degV, vKnots, derivSurfs, startDeriv, endDeriv, crossSectionSurfaceDirection, ref cPts);
            }

            // The u knots and degree come from the first section curve, and v uses degV with the
            // chosen knots.
            surf = new IwNurbsSurface(sectionCurves[0].KnotVector, vKnots, sectionCurves[0].Degree, degV, cPts);
        }

        /// <summary>
        /// For each row from startRow up to the exclusive end numberRowsToInterpolate, it takes
        /// that control point from every section curve and interpolates a v curve through them. End
        /// tangents come from the derivative surfaces when those are present. The new curve's
        /// control points fill the row.
        /// </summary>
        static void InterpolationCPtsForSkinning(List<IwNurbsCurve> sectionCurves, int startRow, int numberRowsToInterpolate,
            List<double> parametersV, int degV, List<double> vKnots, IwNurbsSurface[] derivSurfs, bool startDeriv, bool endDeriv,
            IwSrfParamType crossSectionSurfDirection, ref IwVector4d[][] cPts)
        {
            // if derivatives were specified, there is an extra column for each
            int numberOfCols = sectionCurves.Count;
            // Each end derivative adds a control point to the interpolated curve, so the row is
            // widened to hold it.
            if (startDeriv)
            {
                numberOfCols++;
            }

            if (endDeriv)
            {
                numberOfCols++;
            }

            // derivatives are taken at a constant u-parameter, which is in
            // the cross section surface direction
            IwSrfParamType isoDirection;
            if (crossSectionSurfDirection == IwSrfParamType.UDirection)
            {
                isoDirection = IwSrfParamType.VDirection;
            }
            else
            {
                isoDirection = IwSrfParamType.UDirection;
            }

            // One interpolation point per section curve, in curve order.
            int couplingDimension = sectionCurves.Count;
            IwNurbsCurve newCurve = new IwNurbsCurve();
            // we'll perform global curve interpolation at each row
            for (int row = startRow; row < numberRowsToInterpolate; row++)
            {
                cPts[row] = new IwVector4d[numberOfCols];
                IwVector4d[] points = new IwVector4d[couplingDimension];
                for (int column = 0; column < couplingDimension; column++)
                {
                    IwVector4d p = sectionCurves[column].GetHomCtrlPt(row);
                    // The x, y and z values are divided by w while w is kept. A section curve with
                    // a zero weight here would produce non-finite coordinates.
                    IwVector4d hP = new IwVector4d(p.x / p.w, p.y / p.w, p.z / p.w, p.w);
                    points[column] = hP;
                }

                // get coefficient for the starting derivative
                IwVector3d derivA = default(IwVector3d);
                if (startDeriv)
                {
                    IwSrfParamType directionToEvaluate = isoDirection;
                    int parameterIndex = row;

                    // The start tangent is read at the last knot of the derivative surface's curve
                    // for this row, so the new surface begins where that surface ends. Index 1 of
                    // the array filled by Evaluate is used as the tangent.
                    IwNurbsCurve derivCurveA = derivSurfs[0].MakeCurve(directionToEvaluate, parameterIndex);
                    IwVector3d[] derivArrayA = new IwVector3d[2];
                    List<double> uKnotVecDerivSurfA = derivCurveA.KnotVector;
                    derivCurveA.Evaluate(uKnotVecDerivSurfA[uKnotVecDerivSurfA.Count - 1], 1, true, derivArrayA);
                    derivA = derivArrayA[1];
                }

                // get coefficient for the ending derivative
                IwVector3d derivB = default(IwVector3d);
                if (endDeriv)
                {
                    IwSrfParamType directionToEvaluate = isoDirection;
                    int parameterIndex = row;

                    IwNurbsCurve derivCurveB = derivSurfs[1].MakeCurve(directionToEvaluate, parameterIndex);
                    IwVector3d[] derivArrayB = new IwVector3d[2];
                    List<double> uKnotVecDerivSurfB = derivCurveB.KnotVector;
                    // The end tangent is read at the first knot of the second derivative surface's
                    // curve, where that surface begins.
                    derivCurveB.Evaluate(uKnotVecDerivSurfB[0], 1, true, derivArrayB);
                    derivB = derivArrayB[1];
                }

                // The flags tell the interpolator whether derivA and derivB apply. When a flag is
                // false, its default vector is ignored.
                IwNurbsCurve.GlobalCurveInterpEndDers(points, degV, parametersV, vKnots, derivA, startDeriv, derivB, endDeriv, out newCurve);

                // The curve has curves + derivatives control points, and the row is sized to
                // match.
                for (int i = 0; i < numberOfCols; i++)
                {
                    cPts[row][i] = newCurve.GetHomCtrlPt(i);
                }
            }
        }

        /// <summary>
        /// The least-squares counterpart of the interpolation step. For each u control index it
        /// fits numControlPointsV v control points to the section curves' homogeneous control
        /// points, all with unit weights, and can constrain the derivative at the first and last
        /// curve. cPts must already have a slot for every u control index.
        /// </summary>
        static void LeastSquaresCPtsForSkinning(List<IwNurbsCurve> sectionCurves, List<double> parametersV, int degV, List<double> vKnots,
                                                int numControlPointsV, IwNurbsSurface[] derivSurfs, IwSrfParamType crossSectionSurfDir, ref IwVector4d[][] cPts)
        {
            int numberOfCurves = sectionCurves.Count;
            IwNurbsCurve newCurve = new IwNurbsCurve();

            int numberOfDerivSurfs = 0;
            bool startDeriv = false;
            if (derivSurfs[0] != null)
            {
                startDeriv = true;
                numberOfDerivSurfs++;
            }

            bool endDeriv = false;
            if (derivSurfs[1] != null)
            {
                endDeriv = true;
                numberOfDerivSurfs++;
            }

            // The constraint arrays are sized to the number of supplied derivative surfaces, zero
            // to two. The entries are packed, so an end derivative alone takes slot 0.
            IwVector3d[] derivPts = new IwVector3d[numberOfDerivSurfs];
            int[] rows = new int[numberOfDerivSurfs];
            double[] coefficient = new double[numberOfDerivSurfs];

            // derivatives are taken at a constant u-parameter, which is in
            // the cross section surface direction
            IwSrfParamType derivativeSurfDir;
            if (crossSectionSurfDir == IwSrfParamType.UDirection)
            {
                derivativeSurfDir = IwSrfParamType.VDirection;
            }
            else
            {
                derivativeSurfDir = IwSrfParamType.UDirection;
            }

            int numberOfControlPointsInU = sectionCurves[0].NumberControlPoints;
            for (int cPtIndex = 0; cPtIndex < numberOfControlPointsInU; cPtIndex++)
            {
                // Unlike the interpolation path, the homogeneous points are passed as they are,
                // without dividing by w.
                cPts[cPtIndex] = new IwVector4d[numControlPointsV];
                IwVector4d[] verticalValues = new IwVector4d[numberOfCurves];
                double[] weights = new double[verticalValues.Length];

                for (int row = 0; row < numberOfCurves; row++)
                {
                    verticalValues[row] = sectionCurves[row].GetHomCtrlPt(cPtIndex);
                    weights[row] = 1.0;
                }

                // get coefficient for the starting derivative
                if (startDeriv)
                {
                    IwSrfParamType derivativeDirection = derivativeSurfDir;
                    int parameterValue = cPtIndex;
                    IwNurbsCurve derivCurveA = derivSurfs[0].MakeCurve(derivativeDirection, parameterValue);
                    IwVector3d[] derivArrayA = new IwVector3d[2];
                    List<double> uKnotVecDerivSurfA = derivCurveA.KnotVector;
                    derivCurveA.Evaluate(uKnotVecDerivSurfA[uKnotVecDerivSurfA.Count - 1], 1, true, derivArrayA);
                    derivPts[0] = derivArrayA[1];
                    coefficient[0] = 1.0;
                    rows[0] = 0;
                }

                // get coefficient for the ending derivative
                if (endDeriv)
                {
                    IwSrfParamType derivativeDirection = derivativeSurfDir;
                    int parameterValue = cPtIndex;
                    IwNurbsCurve derivCurveB = derivSurfs[1].MakeCurve(derivativeDirection, parameterValue);
                    IwVector3d[] derivArrayB = new IwVector3d[2];
                    List<double> uKnotVecDerivSurfB = derivCurveB.KnotVector;
                    derivCurveB.Evaluate(uKnotVecDerivSurfB[0], 1, true, derivArrayB);
                    // The end constraint is tied to the last curve's row. It goes into slot 1 only
                    // when the start derivative already occupies slot 0.
                    if (startDeriv)
                    {
                        rows[1] = numberOfCurves - 1;
                        derivPts[1] = derivArrayB[1];
                        coefficient[1] = 1.0;
                    }
                    else
                    {
                        rows[0] = numberOfCurves - 1;
                        derivPts[0] = derivArrayB[1];
                        coefficient[0] = 1.0;
                    }
                }

                // Fits the curve against parametersV and vKnots. The output count,
                // numControlPointsV, is independent of the number of curves, so the fit can reduce
                // them.
                IwNurbsCurve.CreateCurveApproximating(verticalValues, weights, derivPts, rows, coefficient, numControlPointsV,
                    degV, parametersV, vKnots, out newCurve);

                for (int i = 0; i < numControlPointsV; i++)
                {
                    cPts[cPtIndex][i] = newCurve.GetHomCtrlPt(i);
                }
            }
        }

        #endregion
    }
}
