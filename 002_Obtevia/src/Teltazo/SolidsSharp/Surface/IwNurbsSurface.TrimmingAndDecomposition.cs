/*
 * Edits a NURBS surface's knot vectors and homogeneous control net in place. It can cut the
 * surface to a parameter sub-range, including a range that wraps across the seam of an unclamped
 * periodic direction, split it into Bezier patches, swap or reverse its directions, remap its knot
 * ranges and join it with another surface. Both trimming paths first use InsertKnot to raise the
 * knot multiplicity at each cut to the degree. They then re-read knots and spans, which insertion
 * changes, and keep only the knots and control rows or columns inside the cut. Decomposition runs
 * in U first, turns each U strip into a surface with a single-span U basis, and then splits every
 * strip in V. JoinWith reverses one side where needed so that JoinWithNext receives the flagged
 * ends as a max end followed by a min end.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    public partial class IwNurbsSurface : IwObject
    {
        /// <summary>
        /// Cuts one direction to [paramMin, paramMax] without changing the shape inside that range.
        /// Both ends get a knot multiplicity equal to the degree, which splits the surface there;
        /// the knots and control rows (U) or columns (V) between the cuts are kept and the rest are
        /// dropped. Throws when either end lies outside the knot range and returns unchanged when
        /// the range is exactly the whole knot range.
        /// </summary>
        internal void Trim(IwSrfParamType dir,
                           double paramMin,
                           double paramMax)
        {
            int origDegree; // the orig surface degree
            List<double> origKnots = null; // orig surface knotvector

            // origKnots is a copy, so it is re-read after each InsertKnot below, and the basis
            // built from it is rebuilt for the same reason.
            CopyKnotVectorAndDegree(dir, out origKnots, out origDegree);
            // first check the range of the given parameter values
            if ((paramMin < origKnots[0]) || (paramMax > origKnots[origKnots.Count - 1]))
            {
                throw new Exception("parameter values are out of range");
            }
            if ((paramMin == origKnots[0]) && (paramMax == origKnots[origKnots.Count - 1]))
            {
                return;
            }
            // copy the structure of the NURBS to get the structure data
            // of the original NURBS
            IwNurbsBasis origBasis = new IwNurbsBasis(
                origDegree, origKnots);
            bool periodic = origBasis.IsPeriodic;
            // The insertion count tops the multiplicity up to the degree; a value that already has
            // multiplicity equal to the degree gets zero insertions.
            int multi = origBasis.FindKnotMult(paramMin);
            // it is very important to insert knots with knot multiplicity
            InsertKnot(dir, paramMin, origDegree - multi);
            // Inserting at paramMin added knots and shifted indices, so paramMax's multiplicity
            // must be found on the updated vector.
            CopyKnotVectorAndDegree(dir, out origKnots, out origDegree);
            origBasis = new IwNurbsBasis(origDegree, origKnots);
            multi = origBasis.FindKnotMult(paramMax);
            InsertKnot(dir, paramMax, origDegree - multi);
            CopyKnotVectorAndDegree(dir, out origKnots, out origDegree);
            origBasis = new IwNurbsBasis(origDegree, origKnots);
            // Example, degree 2, knots [0,0,0,1,2,3,3,3], trim [1,2]: after both insertions the
            // knots are [0,0,0,1,1,2,2,3,3,3]; with FindSpan returning 4 and 6, startIndex is 2.
            int startSpan = origBasis.FindSpan(paramMin, true);
            int startIndex = startSpan - origDegree;
            int endSpan = origBasis.FindSpan(paramMax, true);
            // When paramMax is the last knot, the whole tail of the vector is kept; otherwise the
            // cut ends one past paramMax's span, 7 in the example.
            int endIndex = ((paramMax == origKnots[origKnots.Count - 1]))
                ? origKnots.Count - 1 : endSpan + 1;
            // In the example this gives 7 - 2 + 1 = 6 knots.
            int newKnotsSize = endIndex - startIndex + 1;
            List<double> newKnots =
                ArrayListUtils.CreateListWithSize<double>(newKnotsSize, 0.0);
            int i;
            // Copies origKnots[startIndex .. endIndex-1], which leaves the last slot at 0.0; the
            // example has [0,1,1,2,2,0] at this point.
            for (i = startIndex; i < endIndex; ++i)
            {
                newKnots[i - startIndex] = origKnots[i];
            }
            // Overwriting both end slots clamps the vector to degree+1 copies of each cut value,
            // giving [1,1,1,2,2,2] in the example.
            newKnots[0] = newKnots[1];
            newKnots[newKnotsSize - 1] = newKnots[newKnotsSize - 2];
            // The copy is indexed [u][v] and is taken while it still matches the enlarged knot
            // vector.
            IwVector4d[][] hControlPoints = MakeCopyOfHControlPoints();
            bool isRational = IsRational();
            // finally change control point structure, that
            // region of from startindex to endindex will be new param range
            if (dir == IwSrfParamType.UDirection)
            {
                // NumUCtrlPts and NumUKnots are read before KnotVectorU is replaced. In the
                // example the end index is 7 - (10 - 7) = 4, so rows 2..4 are kept: three rows for
                // six knots of degree 2.
                int startCPIndex = startSpan - DegreeU;
                int endCPIndex = (NumUCtrlPts) - (NumUKnots - endIndex);
                IwVector4d[][] newhControlPoints =
                    new IwVector4d[endCPIndex - startCPIndex + 1][];

                for (i = startCPIndex; i <= endCPIndex; i++)
                {
                    newhControlPoints[i - startCPIndex] = hControlPoints[i];
                }
                // The knot vector is replaced before the net is set, so both describe the cut
                // surface when SetUsingHControlPoints runs.
                KnotVectorU.Clear();
                KnotVectorU.AddRange(newKnots);
                SetUsingHControlPoints(newhControlPoints, isRational);
            }
            if ((dir == IwSrfParamType.VDirection))
            {
                // The same index arithmetic is applied to the V knots, and every u row is cut to
                // that one column range.
                int startCPIndex = startSpan - DegreeV;
                int endCPIndex = (NumVCtrlPts) - ((NumVKnots) - endIndex);
                IwVector4d[][] newhControlPoints =
                    new IwVector4d[(NumUCtrlPts)][];

                for (int j = 0; j < newhControlPoints.Length; j++)
                {
                    newhControlPoints[j] = new IwVector4d[endCPIndex - startCPIndex + 1];
                    for (i = startCPIndex; i <= endCPIndex; i++)
                    {
                        newhControlPoints[j][i - startCPIndex] = hControlPoints[j][i];
                    }
                }
                KnotVectorV.Clear();
                KnotVectorV.AddRange(newKnots);
                SetUsingHControlPoints(newhControlPoints, isRational);
            }
        }

        /// <summary>
        /// Trims U to the x range and V to the y range; either call throws if its range lies
        /// outside that direction's knots. The V trim reads only V knots, so it is unaffected by
        /// the U trim before it.
        /// </summary>
        internal void TrimWithDomain(IwExtent2d trimDomain)
        {
            Trim(IwSrfParamType.UDirection,
                 trimDomain.Min.x, trimDomain.Max.x);
            Trim(IwSrfParamType.VDirection,
                 trimDomain.Min.y, trimDomain.Max.y);
        }

        /// <summary>
        /// Builds the knot vector of a cut that does not wrap. It writes deg copies of stTrmParam,
        /// then oldKnots[stSpan .. edSpan-(deg-1)], then deg copies of edTrmParam into newKnots,
        /// which the caller has already sized to tmpSize using the same formula. Example, deg 2,
        /// stSpan 4, edSpan 7: old[4..6] go to slots 2..4, slots 0..1 get the start value and slots
        /// 5..6 the end value. Returns Success in every case.
        /// </summary>
        private static IwStatus CollectKnots(int stSpan,
                                    int edSpan,
                                    int deg,
                                    double stTrmParam,
                                    double edTrmParam,
                                    List<double> oldKnots,
                                    List<double> newKnots)
        {
            IwStatus ret_status = IwStatus.Success;
            int index = stSpan;
            int end = edSpan - (deg - 1);
            int tmpSize = end - index + 1 + (2 * deg);
            int newknotindex;
            // do not delete controlpoints, for NURBS surface trimming

            for (int i = 0; i < deg; i++) newKnots[i] = stTrmParam;
            newknotindex = deg;
            for (int i = index; i <= end; i++)
            {
                newKnots[newknotindex++] = oldKnots[i];
            }
            // Fills slots tmpSize-1 down to tmpSize-deg, which sit directly after the copied
            // middle run, so nothing is overwritten.
            for (int i = 0; i < deg; i++) newKnots[tmpSize - 1 - i] = edTrmParam;
            return ret_status;
        }

        /// <summary>
        /// Builds the knot vector of a cut that wraps across the seam. It writes the old knots from
        /// stSpan up to the last domain knot, then the old knots from index deg+1 raised by
        /// clampEdKnot (one period). These are framed by deg copies of stTrmParam and deg copies of
        /// edTrmParam + clampEdKnot, so the values keep increasing through the seam.
        /// </summary>
        private static IwStatus CollectKnots2(int NumberKnots,
                                            int deg,
                                           int stSpan,
                                           int edSpan,
                                           double stTrmParam,
                                           double edTrmParam,
                                           double clampEdKnot,
                                           List<double> oldKnots,
                                           List<double> newKnots)
        {
            IwStatus ret_status = IwStatus.Success;
            // tmp is the index of the last domain knot, so s1 counts the knots stSpan..tmp
            // inclusive.
            int tmp = NumberKnots - deg - 1;
            int s1 = tmp - stSpan + 1;  // the end region, the second end, is closest to edge
            // s2 = edSpan - 2*deg + 1 counts the old knots at indices deg+1 up to edSpan-(deg-1).
            int index = edSpan - (deg - 1);
            int s2 = index - deg;

            int tmpSize = s1 + s2 + (2 * deg);
            int oldindex;
            int newindex = deg;

            for (int i = 0; i < deg; i++) {
                newKnots[i] = stTrmParam;
            }
            oldindex = stSpan;
            for (int i = 0; i < s1; i++)
            {
                newKnots[newindex + i] = oldKnots[oldindex + i];
            }
            // The copy starts at deg+1 rather than at deg. The knot at deg is the domain start;
            // raised by the period the caller passes (maxKnot - minKnot), it equals the domain
            // end, which was already written as the last knot of the first run.
            oldindex = deg + 1;
            for (int i = 0; i < s2; i++)
            {
                newKnots[(newindex + s1) + i] = oldKnots[oldindex + i] + clampEdKnot;
            }
            for (int i = 0; i < deg; i++)
            {
                newKnots[tmpSize - 1 - i] = edTrmParam + clampEdKnot;
            }
            return ret_status;
        }

        /// <summary>
        /// Returns true only if the first deg+1 knots strictly increase and the last deg+1 strictly
        /// decrease when read backwards; steps under 1e-10 count as equal. For degree 2,
        /// [0,0,0,1,...] fails at the second knot, while [-2,-1,0,1,...] passes the start check.
        /// </summary>
        private static bool IsUnClampKnotVector(List<double> knotVec, int deg)
        {
            bool isUnClamp = true;
            int numKnots = knotVec.Count;
            double knot = knotVec[0];
            for (int i = 1; i < deg + 1; ++i)
            {
                double tmp = knotVec[i];
                if (Math.Abs(knot - tmp) < 1e-10 || knot > tmp)
                {
                    isUnClamp = false;
                    break;
                }
                knot = tmp;
            }
            if (!isUnClamp) return isUnClamp;

            double endKnot = knotVec[numKnots - 1];
            for (int i = 1; i < deg + 1; ++i)
            {
                double tmp = knotVec[numKnots - 1 - i];
                if (Math.Abs(endKnot - tmp) < 1e-10 || endKnot < tmp)
                {
                    isUnClamp = false;
                    break;
                }
                endKnot = tmp;
            }
            return isUnClamp;
        }

        /// <summary>
        /// Cuts one direction to trimIvl, whose ends PeriodicParamConversion first maps into the
        /// domain [knot[degree], knot[numKnots-degree-1]]. If the mapped ends stay in order, the
        /// cut is taken like a plain trim. If they come out reversed, the cut runs across the seam
        /// and is built from the tail of the net followed by its head; this is done only for an
        /// unclamped knot vector and otherwise returns Success unchanged. The finished knots are
        /// then shifted to start at trimIvl.Min.
        /// </summary>
        internal IwStatus TrimPeriodicUnClampWithDomainDir(
            IwExtent1d trimIvl, IwSrfParamType trimDir)
        {
            // Read before any knot insertion; it decides below whether weights are carried over.
            bool isRational = IsRational();
            // The U basis values are read first and overwritten for a V trim.
            int degree = m_uBasis.Degree;
            int numKnots = m_uBasis.NumberKnots;
            double minKnot = m_uBasis.KnotVector[degree];
            double maxKnot = m_uBasis.KnotVector[numKnots - degree - 1];

            if (trimDir == IwSrfParamType.VDirection)
            {
                degree = m_vBasis.Degree;
                numKnots = m_vBasis.NumberKnots;
                minKnot = m_vBasis.KnotVector[degree];
                maxKnot = m_vBasis.KnotVector[numKnots - degree - 1];
            }
            IwExtent1d knotIvl = new IwExtent1d(minKnot, maxKnot);
            double trimIvlLen = trimIvl.Length;
            double knotIvlLen = knotIvl.Length;
            // An interval as long as the domain or longer needs no cut.
            if ((Math.Abs(trimIvlLen - knotIvlLen) <= 1e-10) ||
                (trimIvlLen > knotIvlLen))
            {
                return IwStatus.Success;
            }
            double newTrimMin, newTrimMax;
            bool isTrimPeriodic = false;
            newTrimMin = IwNurbsCurve.PeriodicParamConversion(trimIvl.Min, knotIvl);
            newTrimMax = IwNurbsCurve.PeriodicParamConversion(trimIvl.Max, knotIvl);
            // Mapped ends that coincide would give a zero-width piece, so this is an error.
            if (Math.Abs(newTrimMax - newTrimMin) <= 1e-10)
            {
                return IwStatus.Error;
            }
            // isTrimPeriodic is true exactly when newTrimMin < newTrimMax, which is the branch
            // below that does not cross the seam.
            if (newTrimMax > newTrimMin)
            {
                isTrimPeriodic = true;
            }
            if (!isTrimPeriodic)
            {
                // Crossing the seam is only attempted on an unclamped knot vector; a clamped one
                // returns Success unchanged.
                if (trimDir == IwSrfParamType.UDirection)
                {
                    if (!IsUnClampKnotVector(KnotVectorU, DegreeU))
                    {
                        return IwStatus.Success;
                    }
                }
                else if (!IsUnClampKnotVector(KnotVectorV, DegreeV))
                {
                    return IwStatus.Success;
                }
            }
            // compute knot insertion values
            int multMin = FindKnotMult(trimDir, newTrimMin);
            int multMax = FindKnotMult(trimDir, newTrimMax);
            int timesMin = degree - multMin;
            int timesMax = degree - multMax;
            InsertKnot(trimDir, newTrimMin, timesMin);
            InsertKnot(trimDir, newTrimMax, timesMax);
            int startIndex = FindSpan(trimDir, newTrimMin, true);
            int endIndex = FindSpan(trimDir, newTrimMax, true);
            // For a degree-p basis, span index minus p is the first control point that span uses.
            int startPoint = startIndex - degree; // the start and end index on surface postion.
            int endPoint = endIndex - degree;

            IwVector3d[,] newControlPoints = null;
            double[,] newWeights = null;
            List<double> newKnotVector = null;
            // These counts are read after insertion and give the full extent of the untouched
            // direction.
            int NumU = NumUCtrlPts;
            int NumV = NumVCtrlPts;
            if (isTrimPeriodic)
            { // trim
                // numRegions is endIndex - startIndex + 1 and tmpSize is endIndex - startIndex +
                // degree + 2, so the knots exceed the control points by degree + 1, as a valid
                // vector requires.
                int numRegions = endPoint - startPoint + 1;
                int index = startIndex;
                int end = endIndex - (degree - 1);
                int tmpSize = end - index + 1 + (2 * degree);

                newKnotVector = ArrayListUtils.CreateListWithSize<double>(tmpSize, 0.0);
                if (trimDir == IwSrfParamType.UDirection)
                {
                    // Rows startPoint..endPoint are copied with all their columns. When rational,
                    // weights are copied in parallel because points and weights are stored in
                    // separate arrays here.
                    newControlPoints = new IwVector3d[numRegions, NumV];
                    for (int i = startPoint; i <= endPoint; i++)
                    {
                        for (int j = 0; j < NumV; ++j)
                        {
                            newControlPoints[i - startPoint, j] =
                            ControlPoints[i, j];
                        }
                    }
                    if (isRational)
                    {
                        newWeights = new double[numRegions, NumV];
                        for (int i = startPoint; i <= endPoint; i++)
                        {
                            for (int j = 0; j < NumV; ++j)
                            {
                                newWeights[i - startPoint, j] =
                                Weights[i, j];
                            }
                        }
                    }
                    CollectKnots(startIndex, endIndex, degree, newTrimMin, newTrimMax,
                                m_uBasis.KnotVector, newKnotVector);
                }
                else
                {
                    newControlPoints = new IwVector3d[NumU, numRegions];
                    for (int j = startPoint; j <= endPoint; j++)
                    {
                        for (int i = 0; i < NumU; ++i)
                        {
                            newControlPoints[i, j - startPoint] =
                            ControlPoints[i, j];
                        }
                    }
                    if (isRational)
                    {
                        newWeights = new double[NumU, numRegions];
                        for (int j = startPoint; j <= endPoint; j++)
                        {
                            for (int i = 0; i < NumU; ++i)
                            {
                                newWeights[i, j - startPoint] =
                                Weights[i, j];
                            }
                        }
                    }
                    CollectKnots(startIndex, endIndex, degree, newTrimMin, newTrimMax,
                                m_vBasis.KnotVector, newKnotVector);
                }
            }
            else
            {
                // Crossing the seam: the new net is the tail of the net from startPoint onward,
                // followed by the head of the net up to endPoint.
                int numCtrlPts = NumUCtrlPts;
                if (trimDir == IwSrfParamType.VDirection)
                {
                    numCtrlPts = NumVCtrlPts;
                }
                // numStartRegions counts points startPoint..numCtrlPts-1, and numEndRegions counts
                // points 0..endPoint.
                int numStartRegions = numCtrlPts - startPoint;
                int numEndRegions = endPoint + 1;
                // The tail drops its last point and the head starts at index degree-1. When the
                // last degree points of a periodic net repeat its first degree points, point
                // numCtrlPts-1 is point degree-1, so it appears only once.
                int numCtrlPtsNewSurface =
                    (numStartRegions - 1) + (numEndRegions - (degree - 1));
                int numKnotsNewSurface = NumUKnots;
                if (trimDir == IwSrfParamType.VDirection)
                {
                    numKnotsNewSurface = NumVKnots;
                }
                // These equal s1 and s2 in CollectKnots2, so tmpSize matches what it writes; they
                // again give degree + 1 more knots than control points.
                int lenStartRegion = numKnotsNewSurface - (degree + 1) - startIndex + 1;
                int lenEndRegion = endIndex - (degree - 1) - degree;
                int tmpSize = lenStartRegion + lenEndRegion + (2 * degree);

                newKnotVector = ArrayListUtils.CreateListWithSize<double>(tmpSize, 0.0);
                if (trimDir == IwSrfParamType.UDirection)
                {
                    newControlPoints = new IwVector3d[numCtrlPtsNewSurface, NumV];

                    // Tail rows startPoint..numCtrlPts-2 go first.
                    for (int i = 0; i < numStartRegions - 1; i++)
                    {
                        for (int j = 0; j < NumV; ++j)
                        {
                            newControlPoints[i, j] =
                              ControlPoints[startPoint + i, j];
                        }
                    }
                    // Head rows degree-1..endPoint follow the tail.
                    for (int i = 0; i < (numEndRegions - (degree - 1)); i++)
                    {
                        for (int j = 0; j < NumV; ++j)
                        {
                            newControlPoints[numStartRegions - 1 + i, j] =
                              ControlPoints[(degree - 1) + i, j];
                        }
                    }
                    if (isRational)
                    {
                        newWeights = new double[numCtrlPtsNewSurface, NumV];
                        for (int i = 0; i < numStartRegions - 1; i++)
                        {
                            for (int j = 0; j < NumV; ++j)
                            {
                                newWeights[i, j] =
                                Weights[startPoint + i, j];
                            }
                        }
                        for (int i = 0; i < (numEndRegions - (degree - 1)); i++)
                        {
                            for (int j = 0; j < NumV; ++j)
                            {
                                newWeights[numStartRegions - 1 + i, j] =
                                Weights[(degree - 1) + i, j];
                            }
                        }
                    }
                    // maxKnot - minKnot is the period that lifts the head's knots above the seam.
                    CollectKnots2(NumUKnots, degree, startIndex, endIndex, newTrimMin,
                                 newTrimMax, maxKnot - minKnot, KnotVectorU, newKnotVector);
                }
                else
                {
                    // Same tail-then-head copy as the U branch, applied to columns within every
                    // row.
                    newControlPoints = new IwVector3d[NumU, numCtrlPtsNewSurface];
                    for (int i = 0; i < NumU; i++)
                    {
                        // start surface
                        for (int j = 0; j < numStartRegions - 1; ++j)
                        {
                            newControlPoints[i, j] =
                              ControlPoints[i, startPoint + j];
                        }
                        // end surface:
                        for (int j = 0; j < numEndRegions - (degree - 1); ++j)
                        {
                            newControlPoints[i, (numStartRegions - 1) + j] =
                              ControlPoints[i, (degree - 1) + j];
                        }
                    }

                    if (isRational)
                    {
                        newWeights = new double[NumU, numCtrlPtsNewSurface];
                        for (int i = 0; i < NumU; i++)
                        {
                            // start surface
                            for (int j = 0; j < numStartRegions - 1; ++j)
                            {
                                newWeights[i, j] =
                                  Weights[i, startPoint + j];
                            }
                            // end surface:
                            for (int j = 0; j < numEndRegions - (degree - 1); ++j)
                            {
                                newWeights[i, (numStartRegions - 1) + j] =
                                  Weights[i, (degree - 1) + j];
                            }
                        }
                    }
                    CollectKnots2(NumVKnots, degree, startIndex, endIndex,
                                 newTrimMin, newTrimMax, maxKnot - minKnot,
                                 KnotVectorV, newKnotVector);
                }
            }
            if (newControlPoints == null || newKnotVector == null)
            {
                return IwStatus.Error;
            }
            // shift the knot vector back onto the requested trim interval
            if (Math.Abs(trimIvl.Min - newTrimMin) > 1e-10)
            {
                double scalar = newTrimMin - trimIvl.Min;
                for (int i = 0, end = newKnotVector.Count; i < end; i++)
                {
                    newKnotVector[i] -= scalar;
                }
            }
            // m_weights is only replaced for a rational surface, and only the trimmed direction's
            // knot vector is replaced.
            m_controlPoints = newControlPoints;
            if (isRational)
            {
                m_weights = newWeights;
            }
            if (trimDir == IwSrfParamType.UDirection)
            {
                KnotVectorU.Clear();
                KnotVectorU.AddRange(newKnotVector);
            }
            else
            {
                KnotVectorV.Clear();
                KnotVectorV.AddRange(newKnotVector);
            }
            return IwStatus.Success;
        }

        /// <summary>
        /// Trims U with the x range and then V with the y range; the two returned statuses are not
        /// inspected and Success is returned.
        /// </summary>
        internal IwStatus TrimPeriodicUnClampWithDomain(
            IwExtent2d trimDomain)
        {
            IwExtent1d uIvl = new IwExtent1d(
                trimDomain.Min.x, trimDomain.Max.x);
            IwExtent1d vIvl = new IwExtent1d(
               trimDomain.Min.y, trimDomain.Max.y);

            TrimPeriodicUnClampWithDomainDir(uIvl, IwSrfParamType.UDirection);
            TrimPeriodicUnClampWithDomainDir(vIvl, IwSrfParamType.VDirection);
            return IwStatus.Success;
        }

        /// <summary>
        /// Splits the surface along one direction into Bezier pieces by raising every interior knot
        /// to multiplicity equal to the degree. The work is done on homogeneous points, so the
        /// weights are carried along. For U the layout is Qw[arc][row 0..DegreeU][v column]; for V
        /// it is Qw[arc][u row][column 0..DegreeV]. The other direction keeps all its points.
        /// </summary>
        internal void DecomposeSurface(IwSrfParamType dir,
                                       out IwVector4d[][][] Qw)
        {
            int numCols, lastKnot, arcStart, arcEnd, arcIndex, numArcs;
            IwVector4d[][] cpts;
            double[] alphas;
            double alpha;
            if (dir == IwSrfParamType.UDirection)
            {
                numCols = NumVCtrlPts;
                lastKnot = NumUKnots - 1;
                arcStart = DegreeU;
                arcEnd = DegreeU + 1;
                arcIndex = 0;
                numArcs = 0;
                // (1) Check here for bezier surface case, then do this way
                for (int i = DegreeU; i < NumUKnots - DegreeU; i++)
                {
                    if (KnotVectorU[i] != KnotVectorU[i - 1])
                    {
                        numArcs++;
                    }
                }
                Qw = new IwVector4d[numArcs][][];
                for (int i = 0; i < numArcs; i++)
                {
                    Qw[i] = new IwVector4d[DegreeU + 1][];
                    for (int k = 0; k < DegreeU + 1; k++)
                    {
                        Qw[i][k] = new IwVector4d[numCols];
                    }
                }
                // cpts is only read from here on; the arcs in Qw are blended in place.
                cpts = MakeCopyOfHControlPoints();
                alphas = new double[DegreeU];
                // (2) copy current bezier arcs control points at first group list
                for (int j = 0; j <= DegreeU; ++j)
                {
                    for (int vstep = 0; vstep < numCols; ++vstep)
                    {
                        Qw[arcIndex][j][vstep] = cpts[j][vstep];
                    }
                }
                // fnished simplest case, return
                if (numArcs == 1)
                    return;

                // Example with degree 2 and [0,0,0,1,2,2,2]: the first pass has prevStart 2 and
                // arcStart 3, finds knot 1 once, so arcEnd is 3 and multiplicity is 1.
                while (arcEnd < lastKnot) // Get each group of u reference line(v changed) control points 
                {   // for surface decompose
                    //(3) loop until found a new knot bigger than multiple of current
                    int prevStart = arcStart;
                    arcStart = arcEnd;// start point of next bezier arc
                    // Counts every knot equal to KnotVectorU[arcStart]. Since the vector is
                    // nondecreasing, those knots sit together from arcStart, so after the
                    // decrement arcEnd is the last index of that value.
                    foreach (double val in KnotVectorU)
                    {
                        if (val == KnotVectorU[arcStart])// if u = multiple knot
                        {
                            arcEnd++;// current bezier arc end index point
                        }
                    }
                    arcEnd--;

                    int multiplicity = (arcEnd - arcStart) + 1;
                    if (multiplicity < DegreeU)
                    {  // Get alphas
                        // Each alpha is (u_arcEnd - u_prevStart)/(u_prevStart+j - u_prevStart). In
                        // the example the numerator is 1 - 0 and alphas[0] is 1/(2 - 0) = 0.5.
                        alpha = KnotVectorU[arcEnd] - KnotVectorU[prevStart];
                        for (int j = DegreeU; j > multiplicity; j--)
                        {
                            alphas[j - multiplicity - 1] =
                                alpha / (KnotVectorU[prevStart + j] - KnotVectorU[prevStart]);
                        }
                        // Each of the r passes turns the top row of the current arc into row save
                        // of the next arc.
                        int r = DegreeU - multiplicity;// insert r times
                        for (int j = 1; j <= r; ++j)
                        {
                            int save = r - j;
                            int s = multiplicity + j;// current bezier arc's u or s.e highest point
                            // Running k downwards is required because row k blends with the
                            // not-yet-updated row k-1.
                            for (int k = DegreeU; k >= s; --k)//update higher control points
                            {
                                alpha = alphas[k - s];
                                for (int vstep = 0; vstep < numCols; ++vstep)
                                {
                                    Qw[arcIndex][k][vstep] =
                                        alpha * Qw[arcIndex][k][vstep] +
                                        (1.0 - alpha) * Qw[arcIndex][k - 1][vstep];
                                }
                            }
                            // The last arc has no successor to receive a row.
                            if (arcEnd < lastKnot)
                            {   // save new control points of new bezier arc
                                for (int vstep = 0; vstep < numCols; ++vstep)
                                {
                                    Qw[arcIndex + 1][save][vstep] = Qw[arcIndex][DegreeU][vstep];
                                }
                            }
                        }
                    }
                    // In the example, row 2 of arc 0 becomes 0.5*row2 + 0.5*row1 and is also
                    // stored as row 0 of arc 1.
                    arcIndex++;
                    if (arcEnd < lastKnot)
                    {//(4) Get current knot vector valued control points as start points of 
                        // next u reference line(v changed) control points of new surface
                        for (int j = DegreeU - multiplicity; j <= DegreeU; ++j)
                        {
                            for (int vstep = 0; vstep < numCols; ++vstep)
                            {
                                Qw[arcIndex][j][vstep] = cpts[arcEnd - DegreeU + j][vstep];
                            }
                        }
                        // arcStart becomes the last index of the current knot value, so it serves
                        // as prevStart in the next pass. In the example, the next pass finds knot
                        // 2 three times, and arcEnd 6 ends the loop.
                        arcStart = arcEnd;
                        arcEnd++;// inc once , and it is the start of current knot vector by compare
                    }
                } // End of while
            } // u direction
            else
            {
                // Repeats the U branch on the V knots; e3, f3, g and h4 play the parts of
                // arcStart, arcEnd, arcIndex and numArcs, and the blended index moves to the last
                // position of Qw.
                int c4 = NumUCtrlPts;
                int d4 = NumVKnots - 1;
                int e3 = DegreeV;
                int f3 = DegreeV + 1;
                int g = 0;
                int h4 = 0;
                int x, y;
                IwVector4d[][] cpts3;
                double[] alphas3;
                double alpha3;
                // (1) Check here for bezier surface case, then do this way
                for (int i = DegreeV; i < NumVKnots - DegreeV; i++)
                {
                    if (KnotVectorV[i] != KnotVectorV[i - 1])
                    {
                        h4++;
                    }
                }
                // Each arc holds every u row, each with DegreeV+1 points.
                Qw = new IwVector4d[h4][][];
                for (int i = 0; i < h4; i++)
                {
                    Qw[i] = new IwVector4d[c4][];
                    for (int k = 0; k < c4; k++)
                    {
                        Qw[i][k] = new IwVector4d[DegreeV + 1];
                    }
                }
                cpts3 = MakeCopyOfHControlPoints();
                alphas3 = new double[DegreeV];
                // (2) copy current bezier arcs control points at first group list
                for (y = 0; y <= DegreeV; ++y)
                {
                    for (x = 0; x < c4; ++x)
                    {
                        // The first arc starts as the first DegreeV+1 columns of every row.
                        Qw[g][x][y] = cpts3[x][y];
                    }
                }
                // fnished simplest case, return
                if (h4 == 1)
                    return;

                while (f3 < d4) // Get each group of u reference line(v changed) control points 
                {   // for surface decompose
                    //(3) loop until found a new knot bigger than multiple of current
                    int prevE3 = e3;
                    e3 = f3;// start point of next bezier arc
                    foreach (double val in KnotVectorV)
                    {
                        if (val == KnotVectorV[e3])// if u = multiple knot
                        {
                            f3++;// current bezier arc end index point
                        }
                    }
                    f3--;

                    int multiplicity = (f3 - e3) + 1;
                    if (multiplicity < DegreeV)
                    {  // Get alphas
                        alpha3 = KnotVectorV[f3] - KnotVectorV[prevE3];
                        for (int j = DegreeV; j > multiplicity; j--)
                        {
                            alphas3[j - multiplicity - 1] =
                                alpha3 / (KnotVectorV[prevE3 + j] - KnotVectorV[prevE3]);
                        }
                        int r = DegreeV - multiplicity;// insert r times
                        for (int j = 1; j <= r; ++j)
                        {
                            int save = r - j;
                            int s = multiplicity + j;// current bezier arc's u or s.e highest point

                            // Runs downwards for the same reason as in the U branch: column k uses
                            // the previous value of column k-1.
                            for (int k = DegreeV; k >= s; --k)//update higher control points
                            {
                                alpha3 = alphas3[k - s];
                                for (int vstep = 0; vstep < c4; ++vstep)
                                {
                                    Qw[g][vstep][k] =
                                        alpha3 * Qw[g][vstep][k] +
                                        (1.0 - alpha3) * Qw[g][vstep][k - 1];
                                }
                            }
                            if (f3 < d4)
                            {   // save new control points of new bezier arc
                                for (int vstep = 0; vstep < c4; ++vstep)
                                {
                                    Qw[g + 1][vstep][save] = Qw[g][vstep][DegreeV];
                                }
                            }
                        }
                    }
                    g++;
                    if (f3 < d4)
                    {//(4) Get current knot vector valued control points as start points of 
                        // next u reference line(v changed) control points of new surface
                        for (int j = DegreeV - multiplicity; j <= DegreeV; ++j)
                        {
                            for (int vstep = 0; vstep < c4; ++vstep)
                            {
                                Qw[g][vstep][j] = cpts3[vstep][f3 - DegreeV + j];
                            }
                        }
                        e3 = f3;
                        f3++;// inc once , and it is the start of current knot vector by compare
                    }
                } // End of while

            }
        }

        /// <summary>
        /// Splits in U only. Each strip becomes a surface with the single-span U knot vector on
        /// [0,1], [0,0,0,1,1,1] for degree 2, together with the current V basis. The strips
        /// therefore lose their original U parameter values.
        /// </summary>
        internal void DecomposeSurfaceToBeziers(out IwNurbsSurface[] bezierSurfaces)
        {
            IwVector4d[][][] hControlPoints;


            DecomposeSurface(IwSrfParamType.UDirection, out hControlPoints);
            bezierSurfaces = new IwNurbsSurface[hControlPoints.Length];
            // Creates 2*DegreeU+2 zeros; the loop sets the upper DegreeU+1 of them to 1.
            var newUKnots = ArrayListUtils.CreateListWithSize<double>(DegreeU * 2 + 2, 0.0);

            for (int i = 0; i <= DegreeU; i++)
            {
                newUKnots[DegreeU + i + 1] = 1.0;
            }
            var new_uBasis = new IwNurbsBasis(DegreeU, newUKnots); ;
            for (int j = 0; j < hControlPoints.Length; j++)
            {
                bezierSurfaces[j] = new IwNurbsSurface(new_uBasis, m_vBasis, hControlPoints[j]);
            }
        }

        /// <summary>
        /// Splits fully into patches: U strips first, then each strip along V, indexed as
        /// Qw[strip][vArc][u row][v column].
        /// </summary>
        internal void DecomposeSurface(out IwVector4d[][][][] Qw)
        {
            IwNurbsSurface[] bezierSurfaces;

            DecomposeSurfaceToBeziers(out bezierSurfaces);
            Qw = new IwVector4d[bezierSurfaces.Length][][][];
            for (int di = 0; di < bezierSurfaces.Length; di++)
            {
                bezierSurfaces[di].DecomposeSurface(IwSrfParamType.VDirection,
                                                    out Qw[di]);
            }
        }

        /// <summary>
        /// Transposing turns the [u][v] net into [v][u], and the bases are swapped so each knot
        /// vector follows its points.
        /// </summary>
        internal void SwapUV()
        {
            IwVector4d[][] hControlPoints = MakeCopyOfHControlPoints();

            hControlPoints = IwNurbsMath.Transpose(hControlPoints); ;
            SetUsingHControlPoints(hControlPoints, true);
            // swap u basis and v basis
            IwNurbsBasis swap = m_uBasis;
            m_uBasis = m_vBasis;
            m_vBasis = swap;

        }

        /// <summary>
        /// Reverses one direction by mirroring its knots, new[n-1-j] = min + max - old[j], and
        /// reversing the order of its control points. [0,0,0,1,3,3,3] becomes [0,0,0,2,3,3,3].
        /// Applying it twice restores the surface, which JoinWith relies on.
        /// </summary>
        internal void ReverseParameterization(IwSrfParamType surfParam)
        {
            int degree; 
            List<double> knots;
            double u_min, u_max;

            CopyKnotVectorAndDegree(surfParam, out knots, out degree);
            List<double> newU =
                             ArrayListUtils.CreateListWithSize<double>(knots.Count, 0.0);
            u_min = knots[0];
            u_max = knots[knots.Count - 1];

            for (int j = 0; j < knots.Count; j++)
            {
                newU[knots.Count - 1 - j] =
                    u_min + u_max - knots[j];
            }
            IwVector4d[][] cpts = MakeCopyOfHControlPoints();

            // Change control points structure array
            bool rational = IsRational();
            if (surfParam == IwSrfParamType.UDirection)
            {
                KnotVectorU.Clear();
                KnotVectorU.AddRange(newU);

                IwVector4d[][] newcpts3 = new IwVector4d[NumUCtrlPts][];

                for (int j = 0; j < NumUCtrlPts; j++)
                {
                    newcpts3[NumUCtrlPts - 1 - j] = cpts[j];
                }
                SetUsingHControlPoints(newcpts3, rational);
            }
            else
            {
                KnotVectorV.Clear();
                KnotVectorV.AddRange(newU);
                // For V, the row count is unchanged and the column order inside each row is
                // reversed.
                IwVector4d[][] newcpts3 = new IwVector4d[NumUCtrlPts][];

                for (int j = 0; j < NumUCtrlPts; j++)
                {
                    newcpts3[j] = new IwVector4d[NumVCtrlPts];
                    for (int k = 0; k < NumVCtrlPts; k++)
                    {
                        newcpts3[j][NumVCtrlPts - 1 - k] = cpts[j][k];
                    }
                }
                SetUsingHControlPoints(newcpts3, rational);
            }
        }

        /// <summary>
        /// Maps each knot vector affinely so that its first knot goes to the extent's min and its
        /// last to the max; the control points are untouched, so the shape is unchanged. Example: U
        /// knots spanning 0..2 onto 10..14 give scalar 2 and trans 10, so knot 1 becomes 12.
        /// </summary>
        internal void EditParameterization(IwExtent2d newParameterization)
        {
            double scalar;
            double trans;
            double u_min = newParameterization.Min.x;
            double u_max = newParameterization.Max.x;
            double knot_u_min = KnotVectorU[0];
            double knot_u_max = KnotVectorU[NumUKnots - 1];

            // The ratio of the new span length to the old one; both differences are negative for
            // increasing ranges.
            scalar = (u_min - u_max) / (knot_u_min - knot_u_max);
            trans = u_min - scalar * knot_u_min;

            for (int i = 0; i < NumUKnots; ++i)
            {
                KnotVectorU[i] = scalar * KnotVectorU[i] + trans;
            }

            double v_min = newParameterization.Min.y;
            double v_max = newParameterization.Max.y;
            double knot_v_min = KnotVectorV[0];
            double knot_v_max = KnotVectorV[NumVKnots - 1];

            scalar = (v_min - v_max) / (knot_v_min - knot_v_max);
            trans = v_min - scalar * knot_v_min;

            for (int i = 0; i < NumVKnots; ++i)
            {
                KnotVectorV[i] = scalar * KnotVectorV[i] + trans;
            }
        }

        /// <summary>
        /// Keeps the other direction's first and last knots, so that direction maps with scalar 1
        /// and trans 0.
        /// </summary>
        private void EditParameterization(IwSrfParamType direction, IwExtent1d interval)
        {
            IwExtent2d par;

            if (direction == IwSrfParamType.UDirection)
            {
                IwVector2d vec1 = new IwVector2d(interval.Min, KnotVectorV[0]);
                IwVector2d vec2 = new IwVector2d(interval.Max, KnotVectorV[KnotVectorV.Count - 1]);
                par = new IwExtent2d(vec1, vec2);
            }
            else
            {
                IwVector2d vec1 = new IwVector2d(KnotVectorU[0], interval.Min);
                IwVector2d vec2 = new IwVector2d(KnotVectorU[KnotVectorU.Count - 1], interval.Max);
                par = new IwExtent2d(vec1, vec2);
            }
            EditParameterization(par);
        }

        /// <summary>
        /// Joins other onto this surface at the flagged ends; isAtMin and isOtherAtMin pick the min
        /// or max end of each side. Each case arranges the ends so that JoinWithNext receives a max
        /// end followed by a min end.
        /// </summary>
        internal void JoinWith(IwSrfParamType surfDir, bool isAtMin, IwNurbsSurface other, 
                                IwSrfParamType otherSurfDir, bool isOtherAtMin, double tolerance)
        {
            if (isAtMin && isOtherAtMin)
            {  // A < ---- B
                // Reversing turns this surface's min end into its max end. Reversing again after
                // the join restores its direction, with the joined part on its min side.
                ReverseParameterization(surfDir);
                JoinWithNext(surfDir, other,otherSurfDir, tolerance);
                ReverseParameterization(surfDir);
            }
            else if (!isAtMin && isOtherAtMin)
            {
                // A--- > B
                JoinWithNext(surfDir, other, otherSurfDir, tolerance);

            }
            else if (!isAtMin && !isOtherAtMin)
            {
                // other is reversed so that its max end becomes its min end, and it stays reversed
                // after this method returns.
                other.ReverseParameterization(otherSurfDir);
                // A---> < ---
                JoinWithNext(surfDir, other, otherSurfDir, tolerance);
            }
            else if (isAtMin && !isOtherAtMin)//  A<--- +++ == >  B--->
            {
                // Works on copies so other is not changed. B1, with this surface's copy joined
                // after it, then supplies the net and both bases that this surface takes over.
                IwNurbsSurface B1 = new IwNurbsSurface(other);
                IwNurbsSurface A1 = new IwNurbsSurface(this);

                B1.JoinWithNext(otherSurfDir, A1, surfDir, tolerance);
                IwVector4d[][] hControlPoints = B1.MakeCopyOfHControlPoints();
                SetUsingHControlPoints(hControlPoints, true);
                m_uBasis = new IwNurbsBasis(B1.m_uBasis);
                m_vBasis = new IwNurbsBasis(B1.m_vBasis);
            }
        }
    }
}
