using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Surface
{
    
    /// <summary>
    /// Nurbs surface geometry.
    /// 
    /// <para>
    /// Valid knots, n = number of control points in u direction, p = degree:
    /// [0, ..., 0, p + 1, ..., n - 1, n + p, ..., n + p].
    /// </para>
    /// <para>
    /// A nurbs surface is defined by a set of control points and a knot basis.
    /// In the nurbs surface the curve is evaluated in the u direction as though
    /// each set of v direction control points was a single control point.
    /// </para>
    /// <para>
    /// Directions such as [m_uBasis][...][...]
    /// correspond to a matrix like notation with rows and columns
    /// where the [0] or leftmost matrix index is the u and goes
    /// from [0][0][0], [1][0][0],... 
    /// [0][1][0], [1][1][0],... where [n][0][0], [n][1][0] are the limits
    /// of m_uBasis array also of course for the m_vBasis array.
    /// These matrices are size number of u control points [0] * number of v control points [1].
    /// The last index represents the W componenet of the homogeneous points.
    /// </para>
    /// </summary>
    public partial class IwNurbsSurface : IwObject
    {
        #region NON-API METHODS
        /// <summary>
        /// SynchronizeCurves (double tol).
        /// 
        /// <para>
        /// This function leaves apply curves untouched as long they are already synchronized. 
        /// If curves need to be synchronized then this function returns modified curves.
        /// </para>
        /// </summary>
        internal static void SynchronizeCurves(List<IwNurbsCurve> crossSectionCurves, double tol)
        {
            int maxDegree = 0;
            for (int i = 0; i < crossSectionCurves.Count; i++)
            {
                //put in standardized parameterizations
                crossSectionCurves[i].EditParameterization(new IwExtent1d(0.0, 1.0, false));
                if (crossSectionCurves[i].Degree > maxDegree)
                {
                    maxDegree = crossSectionCurves[i].Degree;
                }
            }

            //raise degree to all to be the same
            for (int i = 0; i < crossSectionCurves.Count; i++)
            {
                crossSectionCurves[i].DegreeElevate(maxDegree - crossSectionCurves[i].Degree);
            }

            List<double> mergedKnotVector = new List<double>();
            for (int j = 0; j < crossSectionCurves.Count; j++)
            {
                // Only interior knots are scanned: the first and last maxDegree + 1 entries are
                // the clamped end knots, identical for every curve after reparameterization to [0,
                // 1].
                for (int i = maxDegree + 1; i < crossSectionCurves[j].KnotVector.Count - maxDegree - 1; i++)
                {
                    int mref = crossSectionCurves[j].FindKnotMult(crossSectionCurves[j].KnotVector[i]);
                    // Counts how many copies of this value the merged vector already holds, so
                    // each value ends up with the largest multiplicity found on any single curve
                    // rather than the sum over curves.
                    int mm = mergedKnotVector.Count(k => k == crossSectionCurves[j].KnotVector[i]);
                    if (mref > mm)
                    {
                        // Insertion position does not matter here because the list is sorted
                        // afterwards; only the multiplicity of each value is kept.
                        mergedKnotVector.InsertRange(0, Enumerable.Repeat(crossSectionCurves[j].KnotVector[i], mref - mm));
                    }
                    // Skips the remaining copies of this knot value, since mref already counted
                    // all of them; the loop's own i++ supplies the last step.
                    i += mref - 1;
                }
            }

            //now create a list of the nodes in decreasing order
            var mergedKnotVectorOrdered = mergedKnotVector.OrderByDescending(knot => knot);

            //the knot vector of all curves must be a superset of the merged knot vector.  Adjust all curves to this mergedVector.
            List<double> knotsToInsert = new List<double>();
            var numKnotsInMerged = mergedKnotVectorOrdered.Count();
            for (int j = 0; j < crossSectionCurves.Count; j++)
            {
                knotsToInsert.Clear();
                for (int i = 0; i < numKnotsInMerged; i++)
                {
                    int mref = crossSectionCurves[j].FindKnotMult(mergedKnotVectorOrdered.ElementAt(i));
                    // The target multiplicity is read from the unsorted merged list; the count is
                    // the same in either order.
                    int mm = mergedKnotVector.Count(k => k == mergedKnotVectorOrdered.ElementAt(i));
                    if (mref < mm)
                    {
                        // Only the shortfall is inserted. Example: merged holds 0.5 twice and the
                        // curve has it once, so one extra 0.5 goes in.
                        knotsToInsert.InsertRange(0, Enumerable.Repeat(mergedKnotVectorOrdered.ElementAt(i), mm - mref));
                    }
                    // Jumps past the other copies of the same value in the sorted sequence, so
                    // each distinct value is compared once per curve.
                    i += mm - 1;
                }
                // After this call every curve has the same degree and the same knot vector, which
                // the shared index j in the removal loop below depends on.
                crossSectionCurves[j].InsertKnots(knotsToInsert);
            }

            //remove knots if user wants an approximating curve - tolapprox = 0.0
            int degreeV = crossSectionCurves[0].Degree;
            // A zero tolerance means interpolation, so the synchronized knots are kept as they
            // are.
            if (tol == 0)
            {
                return;
            }

            List<double>[] errors = new List<double>[crossSectionCurves.Count];
            for (int i = 0; i < crossSectionCurves.Count; i++)
            {
                errors[i] = new List<double>();

                // Candidates are knots from index degreeV + 1 onward. Example: with 11 knots and
                // degree 3 there are 5 of them, at indices 4 to 8.
                for (int j = 0; j < crossSectionCurves[0].KnotVector.Count - (2 * degreeV); j++)
                {
                    //say knot = {0, 1, 2, 3, 3, 3, 4, 4, 5, 6, 6} with maxDeg = 3, we want to remove knot (3) the 6'th knot
                    //1)calc number of knots to skip
                    crossSectionCurves[i].GetErrorBoundForKnotRemoval(crossSectionCurves[i].KnotVector[j + degreeV + 1], out double errorBound);
                    errors[i].Add(errorBound);
                }
            }

            // Holds the error already spent by earlier removals, so the total over all removals
            // stays within tol.
            double accumErrorCheck = 0.0;
            bool stop = false;

            while (!stop)
            {
                //choose knot to remove based on having the lowest average error value across all curves
                double minErrorFound = double.PositiveInfinity;
                int minIndexFound = 0;

                //for knots in curve , we know we have the same amt of knots in all curves
                for (int j = 0; j < crossSectionCurves[0].KnotVector.Count - (2 * degreeV); j++)
                {
                    double comparisonValue = 0.0;
                    for (int i = 0; i < crossSectionCurves.Count; i++)
                    {
                        // The sum across curves ranks candidates the same way as the average
                        // would, since the curve count is fixed.
                        comparisonValue = comparisonValue + errors[i][j];
                    }

                    if (comparisonValue < minErrorFound)
                    {
                        minIndexFound = j;
                        minErrorFound = comparisonValue;
                    }
                }

                // Every candidate has been rejected (marked infinite), or there are no candidates
                // at all, so the loop ends here.
                if (double.IsInfinity(minErrorFound))
                {
                    return;
                }
               
                //calc if error checks. check the error of removing knot 'min index' on all curves in potential set:
                bool errorCheckVal = true;
                for (int i = 0; i < crossSectionCurves.Count; i++)
                {
                    // A knot is removed only if every curve can lose it within the tolerance still
                    // left; one failing curve blocks the removal for all, so the knot vectors stay
                    // identical.
                    if (errors[i][minIndexFound] > tol - accumErrorCheck)
                    {
                        errorCheckVal = false;
                    }
                }

                if (errorCheckVal)
                {
                    accumErrorCheck = minErrorFound + accumErrorCheck;
                    // The value is taken from curve 0, which is sound only because all the knot
                    // vectors are identical.
                    double paramToRemove = crossSectionCurves[0].KnotVector[minIndexFound + degreeV + 1];

                    for (int i = 0; i < crossSectionCurves.Count; i++)
                    {
                        // The same value is removed from every curve, so the knot vectors stay
                        // shared.
                        crossSectionCurves[i].RemoveOneKnot(paramToRemove, 1, -1.0);
                    }

                    for (int i = 0; i < crossSectionCurves.Count; i++)
                    {
                        errors[i].Clear();
                        // The bounds are recomputed after each removal because the knot count and
                        // control points change, and the old indices no longer line up.
                        for (int j = 0; j < crossSectionCurves[0].KnotVector.Count - (2 * degreeV); j++)
                        {
                            //say knot = {0, 1, 2, 3, 3, 3, 4, 4, 5, 6, 6} with maxDeg = 3, we want to remove knot (3) the 6'th knot so if j = 5, j+3+1 = knot[5]
                            //1)calc number of knots to skip
                            crossSectionCurves[i].GetErrorBoundForKnotRemoval(crossSectionCurves[i].KnotVector[j + degreeV + 1], out double errorBound);
                            errors[i].Add(errorBound);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < crossSectionCurves.Count; i++)
                    {
                        // A rejected candidate is set to infinity in every curve, so it is never
                        // chosen again. This is what makes the loop end.
                        errors[i][minIndexFound] = double.PositiveInfinity;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a surface through the section curves. The curves must be synchronized first,
        /// either here or by the caller. When the sections run along V, the result is swapped so
        /// that they do.
        /// </summary>
        internal static void CreateSkinnedSurface(int degree, List<IwNurbsCurve> crossSectionCurves, bool syncronized,
            IwSrfParamType crossSectionSurfParam, double approximationTol, IwNurbsCurve rail1, IwNurbsCurve rail2,
            bool rail1UsedAsSpineCurve, List<double> intersectionsWithRails, IwNurbsSurface[] derivSurf,
            out IwNurbsSurface newBSplineSurface)
        {

            newBSplineSurface = null;
            if (!syncronized)
            {
                // The tolerance passed here also controls knot removal during synchronization. A
                // value of 0 keeps every knot.
                SynchronizeCurves(crossSectionCurves, approximationTol);
            }

            // Approximation is used only when there are no rails. With rails, the result always
            // interpolates, even when a tolerance is given.
            if (approximationTol != 0.0 && rail1 == null && rail2 == null)
            {
                ApproximateSkinning(crossSectionCurves, approximationTol, ref newBSplineSurface, degree, crossSectionSurfParam, derivSurf);
            }
            else
            {
                Skinning(crossSectionCurves, degree, rail1, rail2, rail1UsedAsSpineCurve, intersectionsWithRails,
                    derivSurf, crossSectionSurfParam, out newBSplineSurface);
            }

            if (crossSectionSurfParam == IwSrfParamType.VDirection)
            {
                // The skinning routines produce sections along one fixed direction. The swap moves
                // them to V.
                newBSplineSurface.SwapUV();
            }
        }

        /// <summary>
        /// The skinning degree is raised from 2 to the requested degree. At each step, removable V
        /// knots are removed, and the section parameters are refined with a least-squares fit.
        /// </summary>
        private static void ApproximateSkinning(List<IwNurbsCurve> crossSectionCurves, double approximationTol,
            ref IwNurbsSurface newBSplineSurface, int degree, IwSrfParamType crossSectionSurfDir, IwNurbsSurface[] derivSurfs)
        {

            // n_v is the highest section index, so there are n_v + 1 entries in errors.
            int n_v = crossSectionCurves.Count - 1;
            int numOfKnots = crossSectionCurves[0].NumberControlPoints;
            List<double> parameters;
            IwNurbsCurve rail1 = null, rail2 = null;
            CalcParams(crossSectionCurves, out parameters);
            double[] errors = new double[n_v + 1];

            // For degree 1 only plain skinning is done. No knot removal or fitting takes place.
            if (degree == 1)
            {
                Skinning(crossSectionCurves, 1, rail1, rail2, false, parameters, derivSurfs, crossSectionSurfDir,
                    out newBSplineSurface);

                return;
            }

            for (int i = 2; i <= degree; i++)
            {
                Skinning(crossSectionCurves, i, rail1, rail2, false, parameters,
                    derivSurfs, crossSectionSurfDir, out newBSplineSurface);

                for (int j = i; j <= degree; j++)
                {
                    int knotsRemoved = newBSplineSurface.RemoveAllVKnots(approximationTol);
                    int n = newBSplineSurface.NumVCtrlPts - 1;
                    // Returns as soon as the requested degree is reached, leaving the surface
                    // after its final knot removal.
                    if (degree == j)
                    {
                        return;
                    }
                    // If no knot can be removed, there is nothing to refit at this degree, so the
                    // next degree is tried with a fresh skin.
                    if (knotsRemoved == 0)
                    {
                        break;
                    }

                    IwNurbsSurface lsSurface;
                    // Fits n + 1 control points in V at degree j. n comes from the surface after
                    // knot removal.
                    LeastSquaresSkinning(crossSectionCurves, parameters, n, j, derivSurfs, crossSectionSurfDir, out lsSurface);
                    // Sets how densely each section is sampled for the error check: the control
                    // point count times the knot count.
                    int numOfPoints = numOfKnots * crossSectionCurves[0].KnotVector.Count;
                    List<double> kv = crossSectionCurves[0].KnotVector;
                    double maxRailKnot = kv[kv.Count - 1];
                    double minRailKnot = crossSectionCurves[0].KnotVector[0];
                    for (int w = 0; w < crossSectionCurves.Count; w++)
                    {

                        double param = parameters[w];
                        //Check the approximation error
                        double tempParam = 0;
                        double kvMaxValue = 0;
                        for (int m = 0; m <= numOfPoints; m++)
                        {
                            // Maps sample m linearly onto the knot range of curve 0. Example: with
                            // 20 samples on [0, 1], m = 5 gives 0.25.
                            double railParam = (double)m / (double)numOfPoints * (maxRailKnot - minRailKnot) + minRailKnot;
                            IwVector3d p1;
                            crossSectionCurves[w].EvaluatePoint(railParam, out p1);
                            IwVector2d knotParam;
                            // When projection fails, the starting guess is kept, so the sample
                            // still counts toward the error and the average.
                            if (!lsSurface.ProjectPoint(p1, new IwVector2d(railParam, param), out knotParam))
                            {
                                knotParam = new IwVector2d(railParam, param);
                            }

                            tempParam += knotParam.y;
                            IwVector3d p2;
                            lsSurface.EvaluatePoint(knotParam, out p2);
                            kvMaxValue = Math.Max(p2.DistanceBetween(p1), kvMaxValue);
                        }


                        errors[w] = kvMaxValue;
                        // The section's V parameter becomes the mean of the projected v values.
                        // The divisor is numOfPoints + 1 because the loop runs from 0 to
                        // numOfPoints inclusive.
                        parameters[w] = tempParam / (numOfPoints + 1.0);
                    }
                }
            }

        }

        /// <summary>
        /// Builds a surface that keeps the U knots of the section curves and uses least-squares V
        /// knots for the given number of control points and degree.
        /// </summary>
        private static void LeastSquaresSkinning(List<IwNurbsCurve> sectionCurves, List<double> parameters, int numControlPoints,
     int degree, IwNurbsSurface[] derivSurfs, IwSrfParamType crossSectionSurfDir, out IwNurbsSurface lsSurface)
        {

            int numOfRails = sectionCurves.Count;
            int degreeV = numControlPoints;
            int degreeU = sectionCurves[0].NumberControlPoints;
            // The knot vector length is the control point count plus the degree plus 1.
            List<double> knots = ArrayListUtils.CreateListWithSize(numControlPoints + 1 + degree, 0.0);

            IwNurbsCurve.LSApproxKnots(degreeV, degree, parameters, numOfRails, knots);
            IwVector4d[][] homPnts = new IwVector4d[degreeU][];

            LeastSquaresCPtsForSkinning(sectionCurves, parameters, degree, knots, numControlPoints, derivSurfs, crossSectionSurfDir, ref homPnts);

            // The U knots and degree are taken from section 0, which requires the sections to be
            // synchronized.
            lsSurface = new IwNurbsSurface(sectionCurves[0].KnotVector, knots, sectionCurves[0].Degree, degree, homPnts);
        }
        
       

        internal bool IsRational()
        {
            return m_weights != null;
        }

        /// <summary>
        /// A surface counts as degenerate when it has no control points, or when every homogeneous
        /// control point lies within tol of the first one.
        /// </summary>
        internal bool IsDegenerate(double tol)
        {
            if (NumUCtrlPts == 0)
            {
                return true;
            }

            for (int i = 0; i < NumUCtrlPts; i++)
            {
                for (int j = 0; j < NumVCtrlPts; j++)
                {
                    if (IwNurbsMath.Distance4d(GetHomCtrlPt(0, 0), (GetHomCtrlPt(i, j))) > tol)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// The V direction compares the first and last V columns for each u; the U direction
        /// compares the first and last U rows. The points must match exactly, with no tolerance.
        /// </summary>
        internal bool IsClosed(IwSrfParamType direction)
        {
            if (direction == IwSrfParamType.VDirection)
            {
                for (int i = 0; i < NumUCtrlPts; i++)
                {
                    if (GetHomCtrlPt(i, 0) != GetHomCtrlPt(i, NumVCtrlPts - 1))
                    {
                        return false;
                    }
                }
            }
            else
            {
                for (int j = 0; j < NumVCtrlPts; j++)
                {
                    if (GetHomCtrlPt(0, j) != GetHomCtrlPt(NumUCtrlPts - 1, j))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        internal void CopyKnotVectorAndDegree(IwSrfParamType surfaceDirection, out List<double> knotVector, out int degree)
        {
            if (surfaceDirection == IwSrfParamType.UDirection)
            {
                // A copy is returned, so the caller can change it without touching the surface's
                // knots.
                knotVector = new List<double>(m_uBasis.m_knots);
                degree = DegreeU;
            }
            else
            {
                knotVector = new List<double>(m_vBasis.m_knots);
                degree = DegreeV;
            }
        }

        /// <summary>
        /// Performs a validity check on the surface.
        /// </summary>
        /// <param name="check">Which validity check(s) is to be performed?</param>
        /// <param name="checkFailed">Checks that failed (if any).</param>
        /// <returns>True if the check passed, false if not.</returns>
        internal bool PassesValidityCheck(IwValidityCheckType check, ref IwValidityCheckType checkFailed)
        {
            bool pass = true;

            if (check == IwValidityCheckType.CheckDefinition || check == IwValidityCheckType.CheckAll)
            {
                // A knot vector is valid only with exactly control points + degree + 1 entries.
                // Example: 4 points at degree 3 need 8 knots.
                if (NumUKnots != NumUCtrlPts + DegreeU + 1)
                {
                    pass = false;
                    checkFailed = IwValidityCheckType.CheckDefinition;
                    return pass;
                }

                for (int i = 0; i < KnotVectorU.Count - 1; i++)
                {
                    // Knots must not decrease. Equal neighbours are allowed, since they express
                    // multiplicity.
                    if (KnotVectorU[i] > KnotVectorU[i + 1])
                    {
                        pass = false;
                        checkFailed = IwValidityCheckType.CheckDefinition;
                        return pass;
                    }
                }

                if (NumVKnots != NumVCtrlPts + DegreeV + 1)
                {
                    pass = false;
                    checkFailed = IwValidityCheckType.CheckDefinition;
                    return pass;
                }

                for (int i = 0; i < KnotVectorV.Count - 1; i++)
                {
                    if (KnotVectorV[i] > KnotVectorV[i + 1])
                    {
                        pass = false;
                        checkFailed = IwValidityCheckType.CheckDefinition;
                        return pass;
                    }
                }
            }

            return pass;
        }

        /// <summary>
        /// Each control point row along the chosen direction is tested as a curve. The first row
        /// that fails gives false.
        /// </summary>
        internal bool IsPeriodic(IwExtent2d uvDomain, IwSrfParamType direction)
        {
            bool periodic = true;
            IwNurbsSurface srfToEval = new IwNurbsSurface(this);
            if (direction == IwSrfParamType.UDirection)
            {

                using (ObjectPool.CheckoutList(NumUCtrlPts, out List<IwVector4d> Pw))
                {
                    // The pooled list is sized once and then overwritten for each row. This relies
                    // on every row having the same length.
                    ArrayListUtils.SetSize(Pw, NumUCtrlPts);
                    for (int v = 0; v < NumVCtrlPts; v++)
                    {
                        for (int i = 0; i < NumUCtrlPts; i++)
                        {
                            Pw[i] = GetHomCtrlPt(i, v);
                        }

                        periodic = IwNurbsCurve.CheckPeriodic(Pw, srfToEval.DegreeU) && periodic;
                        if (periodic == false)
                        {
                            return periodic;
                        }
                    }
                }
            }
            else
            {

                using (ObjectPool.CheckoutList(NumVCtrlPts, out List<IwVector4d> Pw))
                {
                    ArrayListUtils.SetSize(Pw, NumVCtrlPts);

                    for (int aui = 0; aui < NumUCtrlPts; aui++)
                    {
                        for (int v = 0; v < NumVCtrlPts; v++)
                        {
                            Pw[v] = GetHomCtrlPt(aui, v);
                        }

                        periodic = IwNurbsCurve.CheckPeriodic(Pw, srfToEval.DegreeV) && periodic;
                        if (periodic == false)
                        {
                            return periodic;
                        }
                    }
                }
            }

            return periodic;
        }

        /// <summary>
        /// A point is reported as singular when either isoparametric curve through it is only C0
        /// there. U is checked first and wins when both qualify.
        /// </summary>
        internal bool IsSingularity(IwVector2d uvToTest, ref IwSrfParamType singularDirection)
        {
            IwNurbsCurve curveInUDirAtV = CreateIsoParametricCurve(IwSrfParamType.UDirection, uvToTest.y);
            IwNurbsCurve curveInVDirAtU = CreateIsoParametricCurve(IwSrfParamType.VDirection, uvToTest.x);

            curveInUDirAtV.ContinuityAtParameter(uvToTest.x, out IwContinuityType cont);
            if (cont == IwContinuityType.MathContinuity0)
            {
                singularDirection = IwSrfParamType.UDirection;
                return true;
            }

            curveInVDirAtU.ContinuityAtParameter(uvToTest.y, out cont);
            if (cont == IwContinuityType.MathContinuity0)
            {
                singularDirection = IwSrfParamType.VDirection;
                return true;
            }

            return false;
        }

        internal static IwVector3d GetEuclideanControlPoint(List<List<IwVector3d>> controlPoints, List<List<double>> weights,
            int uIndex, int vIndex)
        {
            if (weights != null)
            {
                // Stored points are taken as weighted, so dividing by the weight gives the
                // Euclidean point.
                return controlPoints[uIndex][vIndex] / weights[uIndex][vIndex];
            }

            return controlPoints[uIndex][vIndex];
        }

        /// <summary>
        /// FindNetExtrema
        /// 
        /// Find closest and furthest control points from given point - euclidean space control points are returned
        /// </summary>
        /// <param name="rTestPoint"></param>
        internal void FindNetExtrema(IwVector3d rTestPoint, int lNumToFind, ref double[] adMinDistSq, ref int[,] alMinUVIndex, ref double[] adMaxDistSq,
            ref int[,] alMaxUVIndex, out int rlNumMinFound, out int rlNumMaxFound)
        {
            rlNumMinFound = 0;
            rlNumMaxFound = 0;

            IwVector3d distVec = new IwVector3d();
            IwVector3d ctlPoint = new IwVector3d();

            for (int i = 0; i < NumUCtrlPts; i++)
            {
                for (int j = 0; j < NumVCtrlPts; j++)
                {
                    //Get Euclidean point
                    ctlPoint = GetEuclideanControlPoint(i, j);
                    distVec.Set(rTestPoint.x - ctlPoint.x, rTestPoint.y - ctlPoint.y, rTestPoint.z - ctlPoint.z);
                    double distSq = distVec.LengthSquared();

                    //Look for Min, find where the distance is less than the previously found
                    bool placeFound = false;
                    for (int kk = 0; kk < rlNumMinFound; kk++)
                    {
                        if (distSq < adMinDistSq[kk])
                        {
                            //Found the location where the distance is less than the prev found
                            placeFound = true;

                            //Move all the others down
                            for (int k = rlNumMinFound; k > kk; k--)
                            {
                                adMinDistSq[k] = adMinDistSq[k - 1];
                                alMinUVIndex[k, 0] = alMinUVIndex[k - 1, 0];
                                alMinUVIndex[k, 1] = alMinUVIndex[k - 1, 1];
                            }

                            adMinDistSq[kk] = distSq;
                            alMinUVIndex[kk, 0] = i;
                            alMinUVIndex[kk, 1] = j;

                            // A full list stays at lNumToFind; the shifted-out last entry falls
                            // beyond the counted range.
                            rlNumMinFound = Math.Min(rlNumMinFound + 1, lNumToFind);
                            break;
                        }
                    }

                    //Put the point at the end of the array if it wasn't found to be less than
                    if (!placeFound)
                    {
                        // A point no nearer than the kept ones is appended only while the list
                        // still has room.
                        if (rlNumMinFound < lNumToFind)
                        {
                            //Put the point at the end of the array
                            adMinDistSq[rlNumMinFound] = distSq;
                            alMinUVIndex[rlNumMinFound, 0] = i;
                            alMinUVIndex[rlNumMinFound, 1] = j;

                            rlNumMinFound = Math.Min(rlNumMinFound + 1, lNumToFind);
                        }
                    }

                    placeFound = false;
                    //Look for Max, find where the distance is greater than the previously found
                    for (int kk = 0; kk < rlNumMaxFound; kk++)
                    {
                        if (distSq > adMaxDistSq[kk])
                        {
                            //Found the location where the distance is greater than the prev found
                            placeFound = true;

                            //Move all the others down
                            for (int k = rlNumMaxFound; k > kk; k--)
                            {
                                adMaxDistSq[k] = adMaxDistSq[k - 1];
                                alMaxUVIndex[k, 0] = alMaxUVIndex[k - 1, 0];
                                alMaxUVIndex[k, 1] = alMaxUVIndex[k - 1, 1];
                            }

                            adMaxDistSq[kk] = distSq;
                            alMaxUVIndex[kk, 0] = i;
                            alMaxUVIndex[kk, 1] = j;

                            rlNumMaxFound = Math.Min(rlNumMaxFound + 1, lNumToFind);
                            break;
                        }
                    }

                    //Put the point at the end of the array if it wasn't found to be greater than
                    if (!placeFound)
                    {
                        if (rlNumMaxFound < lNumToFind)
                        {
                            //Put the point at the end of the array
                            adMaxDistSq[rlNumMaxFound] = distSq;
                            alMaxUVIndex[rlNumMaxFound, 0] = i;
                            alMaxUVIndex[rlNumMaxFound, 1] = j;

                            rlNumMaxFound = Math.Min(rlNumMaxFound + 1, lNumToFind);
                        }
                    }
                }
            }
        }

        internal static void StandardZAxis(double param, out IwVector3d vector)
        {
            vector = new IwVector3d(0,0,1);
        }
        /// <summary>
        /// CreateUVExtendedSurface.
        /// 
        /// <para>
        /// Extend surface along the specified direction.
        /// </para>
        /// </summary>
        internal void CreateUVExtendedSurface(IwVector2d uv, IwContinuityType extensionContinuity,
            bool isPeriodicOnU, bool isPeriodicOnV,
            out IwNurbsSurface extended)
        {
            // In U direction
            CreateExtendedSurface(IwSrfParamType.UDirection, uv.x,
                extensionContinuity, true/*bool isPeriodic*/,
                out extended);

            // In V direction
            extended.CreateExtendedSurface(IwSrfParamType.VDirection, uv.y,
                extensionContinuity, true/*bool isPeriodic*/,
                out extended);
        }

        /// <summary>
        /// CreateDistanceExtendedSurface.
        ///
        /// <para>
        /// Extend surface along the specified direction. As opposed to the version
        /// that takes UV parameters, the surface is extended a specified distance.
        /// </para>
        ///
        /// </summary>
        internal void CreateDistanceExtendedSurface(IwSrfParamType extDirection, IwParameterSide side,
            double distance, IwContinuityType extensionContinuity, out IwNurbsSurface extended)
        {
            extended = null;
            IwVector3d pnt, v11, v12, v21, v22, v31, v32;
            //Natural UV domain of the surface:
            IwExtent2d uvDomain = this.NaturalUVDomain;

            //Compute average of first derivatives in parameter directions
            if (side == IwParameterSide.MaximumSide || side == IwParameterSide.BothSides)
            {
                if (extDirection == IwSrfParamType.UDirection)
                {
                    //Extend towards u=max           
                    IwVector2d uvMax = uvDomain.Evaluate(1.0, 0.0);
                    IwVector2d uvMid = uvDomain.Evaluate(1.0, 0.5);
                    IwVector2d uvMin = uvDomain.Evaluate(1.0, 1.0);

                    //NOTE! As we use the first derivative of the surface, this vector is twice
                    //as long as the corresponding u vector of the first
                    //control point. Vector at maximum v.
                    this.Evaluate1stDerivatives(uvMax, true, true, out pnt, out v11, out v12);
                    //At mid v.
                    this.Evaluate1stDerivatives(uvMid, true, true, out pnt, out v21, out v22);
                    //At minimum v.
                    this.Evaluate1stDerivatives(uvMin, true, true, out pnt, out v31, out v32);
                    //Average value of all of them:
                    double avgULen = (v11.Length() + v21.Length() + v31.Length()) / 3.0;
                    //Calc distance in Param Space.
                    double paramDistance = distance / avgULen;
                    paramDistance = IwMath.CleanUpNoise(paramDistance); //For cleanup
                    //Set New max param:
                    double newParamInU = uvMax.x + paramDistance;
                    CreateExtendedSurface(extDirection, newParamInU, extensionContinuity, true,
                        out extended);
                }
            }

            //Check for BothSides or -u direction
            if (side == IwParameterSide.MinimumSide || side == IwParameterSide.BothSides)
            {
                if (extDirection == IwSrfParamType.UDirection)
                {
                    //Extend towards u=min           
                    IwVector2d uvMax = uvDomain.Evaluate(0.0, 0.0);
                    IwVector2d uvMid = uvDomain.Evaluate(0.0, 0.5);
                    IwVector2d uvMin = uvDomain.Evaluate(0.0, 1.0);

                    //NOTE! As we use the first derivative of the surface, this vector is twice
                    //as long as the corresponding u vector of the first
                    //control point. Vector at maximum v.
                    Evaluate1stDerivatives(uvMax, true, true, out pnt, out v11, out v12);

                    //At mid v.
                    Evaluate1stDerivatives(uvMid, true, true, out pnt, out v21, out v22);

                    //At minimum v.
                    Evaluate1stDerivatives(uvMin, true, true, out pnt, out v31, out v32);

                    //Average value of all of them:
                    double avgULen = (v11.Length() + v21.Length() + v31.Length()) / 3.0;

                    //Calc distance in Param Space.
                    double paramDistance = distance / avgULen;
                    paramDistance = IwMath.CleanUpNoise(paramDistance); //For cleanup

                    //Set New min param:
                    double newParamInU = uvMax.x - paramDistance;
                    // With BothSides, the result of the maximum-side extension already exists, so
                    // the minimum side is extended from it instead of from the original surface.
                    if (extended == null)
                    {
                        CreateExtendedSurface(extDirection, newParamInU, extensionContinuity, true,
                            out extended);
                    }
                    else
                    {
                        extended.CreateExtendedSurface(extDirection, newParamInU, extensionContinuity, true,
                            out extended);
                    }
                }
            }

            //Check for VDirection and MaximumSide
            if (side == IwParameterSide.MaximumSide || side == IwParameterSide.BothSides)
            {
                if (extDirection == IwSrfParamType.VDirection)
                {
                    //Extend towards v=max           
                    IwVector2d uvMax = uvDomain.Evaluate(0.0, 1.0);
                    IwVector2d uvMid = uvDomain.Evaluate(0.5, 1.0);
                    IwVector2d uvMin = uvDomain.Evaluate(1.0, 1.0);

                    //NOTE! As we use the first derivative of the surface, this vector is twice
                    //as long as the corresponding v vector of the first
                    //control point.
                    Evaluate1stDerivatives(uvMax, true, true, out pnt, out v11, out v12);

                    //At mid u.
                    Evaluate1stDerivatives(uvMid, true, true, out pnt, out v21, out v22);

                    //At maximum u.
                    Evaluate1stDerivatives(uvMin, true, true, out pnt, out v31, out v32);

                    //Average value of all of them:
                    double avgVLen = (v12.Length() + v22.Length() + v32.Length()) / 3.0;

                    //Calc distance in Param Space.
                    double paramDistance = distance / avgVLen;
                    paramDistance = IwMath.CleanUpNoise(paramDistance); //For cleanup

                    //Set New max param:
                    double newParamInV = uvMax.y + paramDistance;
                    CreateExtendedSurface(extDirection, newParamInV, extensionContinuity, true,
                        out extended);
                }
            }

            //Check for VDirection and MinimumSide
            if (side == IwParameterSide.MinimumSide || side == IwParameterSide.BothSides)
            {
                if (extDirection == IwSrfParamType.VDirection)
                {
                    //Extend towards v=min           
                    IwVector2d uvMax = uvDomain.Evaluate(0.0, 0.0);
                    IwVector2d uvMid = uvDomain.Evaluate(0.5, 0.0);
                    IwVector2d uvMin = uvDomain.Evaluate(1.0, 0.0);

                    //NOTE! As we use the first derivative of the surface, this vector is twice
                    //as long as the corresponding v vector of the first
                    //control point.
                    Evaluate1stDerivatives(uvMax, true, true, out pnt, out v11, out v12);

                    //At mid u.
                    Evaluate1stDerivatives(uvMid, true, true, out pnt, out v21, out v22);

                    //At maximum u.
                    Evaluate1stDerivatives(uvMin, true, true, out pnt, out v31, out v32);

                    //Average value of all of them:
                    double avgVLen = (v12.Length() + v22.Length() + v32.Length()) / 3.0;
 
                    //Calc distance in Param Space.
                    double paramDistance = distance / avgVLen;
                    paramDistance = IwMath.CleanUpNoise(paramDistance); //For cleanup

                    //Set New min param:
                    double newParamInV = uvMax.y - paramDistance;
                    // The minimum-side V extension builds on the maximum-side result when there is
                    // one, as with U above.
                    if (extended == null)
                    {
                        CreateExtendedSurface(extDirection, newParamInV, extensionContinuity, true,
                            out extended);
                    }
                    else
                    {
                        extended.CreateExtendedSurface(extDirection, newParamInV, extensionContinuity, true,
                            out extended);
                    }
                }
            }
        }
        /// <summary>
        /// Returns the extended control points of a degenerate curve.
        /// </summary>
        internal static void GetExtendedDegenerateCurveControlPoints(IwNurbsCurve pCrv, double extendParam, List<IwVector4d> ctlPnts)
        {
            if (ctlPnts.Count == 0)
            {
                IwAssert.Fails();
                return;
            }

            IwExtent1d curveInterval = pCrv.NaturalInterval;
            // A parameter inside the interval is treated as a start extension.
            bool startExtend = true; //assume extending on start

            if (extendParam > curveInterval.Max)
            {
                startExtend = false;
            }
            else if (extendParam < curveInterval.Min)
            {
                startExtend = true;
            }

            int cogNumCtlPts = pCrv.NumberControlPoints;
            int extendedNumCtlPts = ctlPnts.Count;
            // This is the number of added points, the extended count minus the original count.
            int totalNumCtlPts = extendedNumCtlPts - cogNumCtlPts;

            if (startExtend)
            {
                IwVector4d startCtlPt = pCrv.GetHomCtrlPt(0);
                for (int i = 0; i < totalNumCtlPts; i++)
                {
                    ctlPnts[i] = startCtlPt;
                }

                for (int i = totalNumCtlPts; i < extendedNumCtlPts; i++)
                {
                    ctlPnts[i] = pCrv.GetHomCtrlPt(i - totalNumCtlPts);
                }
            }
            else //at end
            {
                IwVector4d pntEnd = pCrv.GetHomCtrlPt(cogNumCtlPts - 1);
                for (int i = 0; i < cogNumCtlPts; i++)
                {
                    ctlPnts[i] = pCrv.GetHomCtrlPt(i);
                }

                // The added points fill the trailing slots, after the original points copied
                // above.
                for (int i = extendedNumCtlPts - totalNumCtlPts; i < extendedNumCtlPts; i++)
                {
                    ctlPnts[i] = pntEnd;
                }
            }
        }
        #endregion
    }
}
