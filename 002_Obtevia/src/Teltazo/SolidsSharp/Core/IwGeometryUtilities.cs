/*
 * Static geometry helpers for 2D and 3D work: a polar angle, ordering points along a line,
 * refining knot intervals, least-squares circle and sphere fits, an averaged cylinder radius,
 * principal-axis vectors from a covariance matrix, point and segment tests, projected segment
 * intersection, circle–sphere intersection, half-space classification and the closest points
 * between two bounded planes. Every method is static and keeps no shared state; results come back
 * through return values, out parameters, caller-supplied lists or spans. Many methods build on
 * lower-level members such as LineClosestPoint, PointProjectToPlane, SegmentPointDistance and
 * PlaneEvaluatePoint. Both fit methods report failure by returning true and success by returning
 * false.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    public partial class IwGeometryUtilities
    {
        #region Angle

        /// <summary>
        /// Returns the counter-clockwise angle from +X in degrees, in the range [0, 360). ArcCosine
        /// of the x component only gives 0..180, so a negative y component mirrors the result. For
        /// example, (0,-2) normalises to (0,-1), the cosine is 0, giving 90, and the negative sine
        /// turns it into 270.
        /// </summary>
        public static double PolarAngleDegrees(IwVector2d vec)
        {
            double mag = vec.Length();
            // A zero or near-zero vector has no direction, so 0 is returned rather than dividing
            // by a zero length.
            if (Math.Abs(mag) < 1e-10) return 0.0;
            IwVector2d aVec = vec / mag;
            double cosAngle = aVec.Dot(IwVector2d.UnitX);
            double sinAngle = aVec.Dot(IwVector2d.UnitY);
            double angle = IwMath.RadiansToDegrees(IwMath.ArcCosine(cosAngle));
            // The small negative threshold keeps vectors whose y is only rounding noise in the
            // upper half, so (-1, -1e-12) gives 180 rather than 180 mirrored.
            if (sinAngle < -1e-10)
                angle = 360.0 - angle;

            return angle;
        }

        #endregion

        #region Sorting

        /// <summary>
        /// Sort points along a line
        /// </summary>
        public static void SortPointsAlongLine(IwVector3d crLinePoint, IwVector3d crLineVector, List<IwVector3d> crPoints, List<int> rSortedIndex)
        {
            // The result is a list of indices into crPoints, ordered by increasing line parameter;
            // any earlier content of rSortedIndex is discarded.
            rSortedIndex.Clear();
            List<double> aParams = [];
            for (int l = 0; l < crPoints.Count; l++)
            {
                // The parameter of each point's closest point on the line is the sort key, so
                // points are ordered by their projection onto the line, not by distance from it.
                LineClosestPoint(crLinePoint, crLineVector, crPoints[l], out var dParameter);
                aParams.Add(dParameter);
            }

            for (int i = 0; i < aParams.Count; i++)
            {
                double dParam = aParams[i];
                // Builds the order by insertion: each new index goes into the already sorted
                // prefix, found with a binary search unless it belongs at either end.
                if (rSortedIndex.Count == 0)
                    rSortedIndex.Add(i);
                else
                {
                    int h = 0;
                    int k = rSortedIndex.Count - 1;
                    // The fast paths also handle ties. A value equal to the current maximum is
                    // appended after it, and a value equal to the current minimum is placed before
                    // it. The binary search is only reached when at least two entries exist and
                    // the value lies strictly between the ends.
                    if (dParam >= aParams[rSortedIndex[rSortedIndex.Count - 1]])
                        rSortedIndex.Add(i);
                    else if (dParam <= aParams[rSortedIndex[0]])
                        rSortedIndex.Insert(0, i);
                    else
                    {
                        // Invariant: param[sorted[h]] < dParam <= param[sorted[k]]; the range
                        // halves until h and k are adjacent. Example: sorted params 1,3,5,7 with
                        // new 4: h=0,k=3, l=1 gives h=1; l=2 gives k=2; the loop stops and the
                        // index is inserted at 2, giving 1,3,4,5,7.
                        do
                        {
                            int l = (h + k) / 2;
                            if (dParam > aParams[rSortedIndex[l]])
                                h = l;
                            else
                                k = l;
                        } while (h != k - 1 && h != k);
                        // Inserting at k puts the new index right after h, the last entry with a
                        // strictly smaller parameter.
                        rSortedIndex.Insert(k, i);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts ascending in place with O(n²) comparisons. Each outer index i is compared with
        /// every later j and swapped when larger, so after pass i position i holds the smallest of
        /// the remaining values.
        /// </summary>
        public static void BubbleSortDoubleArray(List<double> rDoubles)
        {
            for (var i = 0; i < rDoubles.Count; ++i)
            {
                for (var j = i + 1; j < rDoubles.Count; ++j)
                {
                    double x = rDoubles[i];
                    double y = rDoubles[j];
                    if (x > y)
                    {
                        (rDoubles[i], rDoubles[j]) = (rDoubles[j], rDoubles[i]);
                    }
                }
            }
        }

        /// <summary>
        /// This method is useful for creating B-spline knot vectors that are distributed more even for
        /// the mapping function u(t) which is used when using B-spline sampler class. </br>
        /// After computing new knots, the knot's multiplicity is updated.
        /// </summary>
        /// <param name="rKnotVector">In/Output Knot vector that shall be refined to fewer big knot intervals.</param>
        /// <param name="rNewKnots">In/Output Buffer for getting the new knots placed in (partially as multiple knots).</param>
        public static void DampenKnots(double dMaximumDeltaFactor, int lMultiplicityOfNewKnots, List<double> rKnotVector, List<double> rNewKnots)
        {
            // Repeats full passes until a pass inserts nothing. A split interval can make its
            // neighbours fail the ratio test in turn, so one pass is not enough.
            bool done = false;
            while (!done)
            {
                done = true;
                // Count is read on every iteration because insertions grow the list during the
                // pass. After an insertion, the next j is the upper half of the interval just
                // split.
                for (int j = 0; j < rKnotVector.Count - 1; j++)
                {
                    bool inserted = false;
                    double deltaj2 = rKnotVector[j + 1] - rKnotVector[j];
                    // Zero-length intervals, which are repeated knots, are never split. They are
                    // also never used as the denominator of a ratio, because the neighbour tests
                    // below skip them.
                    if (!(deltaj2 < 1e-10))
                    {
                        if (j > 0)
                        {
                            double deltaj1 = rKnotVector[j] - rKnotVector[j - 1];
                            // An interval is split when it is more than dMaximumDeltaFactor times
                            // as long as either non-empty neighbour. Example with factor 2 and
                            // knots 0,1,5: interval 1..5 (length 4) is four times its left
                            // neighbour, so 3 is inserted, giving 0,1,3,5. After that no ratio
                            // exceeds 2 and the loop ends.
                            if (!(deltaj1 < 1e-10) && deltaj2 / deltaj1 > dMaximumDeltaFactor)
                                inserted = true;
                        }
                        if (j < rKnotVector.Count - 2)
                        {
                            double deltaj3 = rKnotVector[j + 2] - rKnotVector[j + 1];
                            if (!(deltaj3 < 1e-10) && deltaj2 / deltaj3 > dMaximumDeltaFactor)
                                inserted = true;
                        }

                        if (inserted)
                        {
                            done = false;
                            // The midpoint of the over-long interval becomes the new knot.
                            double kj = (rKnotVector[j + 1] + rKnotVector[j]) / 2;
                            rKnotVector.Insert(j + 1, kj);
                            // The copies go before the first existing entry that is strictly
                            // greater, so rNewKnots stays ascending if it was already ascending.
                            // Equal values end up after existing equal ones.
                            int insertCounter = rNewKnots.Count;
                            for (int c = 0; c < rNewKnots.Count; c++)
                            {
                                if (rNewKnots[c] > kj)
                                {
                                    insertCounter = c;
                                    break;
                                }
                            }
                            // Adds lMultiplicityOfNewKnots copies of each new knot. A multiplicity
                            // of zero inserts nothing into rNewKnots but still refines
                            // rKnotVector.
                            rNewKnots.InsertRange(insertCounter, Enumerable.Repeat(kj, lMultiplicityOfNewKnots));
                        }
                    }
                }
            }
        }

        #endregion

        #region Circle

        /// <summary>
        /// Computes the best fit radius of a circle and its center, given a list of point clouds. This routine
        /// transforms the points onto a normal plane whose center is one of the points and then does a least
        /// squares best fit of the points by solving a matrix system that describes the residual between the
        /// points and the circle. We guarantee that each point contributes to the solution with the area weighting
        /// prescribed in the input
        /// </summary>
        public static bool BestFitCircle(List<IwVector3d> points,
                                         List<double> areas,
                                         IwVector3d projectionPlanePoint,
                                         IwVector3d projectionPlaneNormal,
                                         out IwVector3d centerOfCircle,
                                         out double radiusOfCircle)
        {
            // Outputs are zeroed first so they are defined when the solver fails.
            centerOfCircle = IwVector3d.Zero;
            radiusOfCircle = 0.0;

            // create the orthonormal vectors to define the plane
            projectionPlaneNormal.MakeUnitOrthoVectors(null, out var planeDirection0, out var planeDirection1, out var planeDirection2);
            // The local frame is built from the projection point and two of the unit vectors
            // derived from the normal. Fitting in this frame reduces the problem to 2D.
            var plane = new IwAxis2Placement(projectionPlanePoint, planeDirection1, planeDirection2);

            // set up the equations to solve

            int numPoints = points.Count;

            // Algebraic fit: each row encodes x² + y² = 2a·x + 2b·y + c, so the unknowns are the
            // centre (a, b) and c = r² − a² − b². This is linear, so one least-squares solve is
            // enough. With fewer than three non-collinear points the system is rank-deficient.
            IwMatrix coefMatrix = new(points.Count, 3);
            List<double> rhsColVector = [];
            // Sizes the right-hand side to the point count so the indexed writes below are valid.
            ArrayListUtils.SetSizeExact(rhsColVector, points.Count);
            for (int i = 0; i < numPoints; i++)
            {
                PointProjectToPlane(points[i], projectionPlanePoint, projectionPlaneNormal, out var projPnt);
                var scaledVec = plane.InvertPoint3d(projPnt);
                // Only the in-plane coordinates enter the fit, so any offset along the third local
                // axis is discarded.
                scaledVec.z = 0.0;

                // When areas is supplied, it must have at least one entry per point. Each whole
                // row and its right-hand side are multiplied by the point's area, which scales
                // that point's residual.
                if (areas != null)
                {
                    rhsColVector[i] = areas[i] * (scaledVec.x * scaledVec.x + scaledVec.y * scaledVec.y);
                    coefMatrix[i, 0] = areas[i] * 2.0 * scaledVec.x;
                    coefMatrix[i, 1] = areas[i] * 2.0 * scaledVec.y;
                    coefMatrix[i, 2] = areas[i] * 1.0;
                }
                else
                {
                    rhsColVector[i] = scaledVec.x * scaledVec.x + scaledVec.y * scaledVec.y;
                    coefMatrix[i, 0] = 2.0 * scaledVec.x;
                    coefMatrix[i, 1] = 2.0 * scaledVec.y;
                    coefMatrix[i, 2] = 1.0;
                }
            }

            // A null result is treated as failure and reported by returning true.
            var results = coefMatrix.SolveLeastSquaresMatrix(rhsColVector);
            if (results == null)
                return true;

            // Example: points (1,0), (0,1), (-1,0) and (0,-1) give a = b = 0 and c = 1. The radius
            // is then √(1 + 0) = 1, and the centre is mapped back to world space through the
            // plane.
            var scaledcoc = new IwVector3d(results[0], results[1], 0.0);
            centerOfCircle = plane.TransformPoint(scaledcoc);
            // Recovers r from c = r² − |centre|², so r = √(c + |centre|²).
            radiusOfCircle = IwMath.Sqrt(results[2] + scaledcoc.LengthSquared());

            return false;
        }

        #endregion

        #region Sphere
        /// <summary>
        /// Computes the best fit sphere for a point list using the least squares matrix method. The input
        /// areas defines a weighting factor to each point, so that it gets the proper contribution towards
        /// the center. The weighting factors therefore depend on how the point set was derived and quantized,
        /// e.g. if sampled on regular grid domain, the weighting factor is the planar area size associated with
        /// each grid point or if a curve is sampled the weighting factor could be the size of the sample interval.
        /// </summary>
        public static bool BestFitSphere(List<IwVector3d> points, List<double> areas, out IwVector3d sphereCenter, out double sphereRadius)
        {
            // Outputs are zeroed first so they are defined when the solver fails.
            sphereCenter = IwVector3d.Zero;
            sphereRadius = 0.0;

            // This is the 3D form of the circle fit: |p|² = 2·c·p + k with k = r² − |c|². Unlike
            // BestFitCircle, areas is indexed without a null check and must hold one weight per
            // point.
            IwMatrix coefMatrix = new(points.Count, 4);
            List<double> rhsCol = [];
            ArrayListUtils.SetSizeExact(rhsCol, points.Count);
            for (int i = 0; i < points.Count; i++)
            {
                var vec = points[i];
                rhsCol[i] = areas[i] * vec.LengthSquared();

                coefMatrix[i, 0] = areas[i] * 2.0 * vec.x;
                coefMatrix[i, 1] = areas[i] * 2.0 * vec.y;
                coefMatrix[i, 2] = areas[i] * 2.0 * vec.z;
                coefMatrix[i, 3] = areas[i] * 1.0;
            }
            // A null solution is reported by returning true; success returns false.
            var results = coefMatrix.SolveLeastSquaresMatrix(rhsCol);
            if (results == null)
                return true;

            sphereCenter = new IwVector3d(results[0], results[1], results[2]);
            // Example: points on a sphere of radius 2 centred at (1,0,0) give k = 4 − 1 = 3, so
            // the radius is √(3 + 1) = 2.
            sphereRadius = IwMath.Sqrt(results[3] + sphereCenter.LengthSquared());

            return false;
        }

        /// <summary>
        /// Computes the best fit radius w.r.t. to most squares error fitting criteria.</br>
        /// (to gain maximum precision, make sure the points vectors is already central, such that relE -> min)
        /// </summary>
        public static IwStatus BestFitCylinderRadius(List<IwVector3d> rcaPointCloud, IwVector3d rsLineGuide, IwVector3d rsLinePoint, out double rdBestFitRadius)
        {
            // The fitted radius is the mean distance of the points from the axis through
            // rsLinePoint along rsLineGuide. The projection term is only the true axial component
            // when rsLineGuide has unit length.
            int points = rcaPointCloud.Count;
            // With an empty cloud this is +Infinity, the loop does not run, and the final product
            // 0·Infinity yields NaN.
            double oneOverPoints = 1.0 / points;
            double p0Length = rsLinePoint.Dot(rsLinePoint);
            double axisDot = rsLinePoint.Dot(rsLineGuide);
            rdBestFitRadius = 0.0;

            for (int i = 0; i < points; i++)
            {
                // vLength − pvDot expands |v − p0|² into |p0|² + |v|² − 2·p0·v without forming the
                // difference vector.
                double vLength = p0Length + rcaPointCloud[i].Dot(rcaPointCloud[i]);
                double pvDot = 2.0 * rsLinePoint.Dot(rcaPointCloud[i]);
                // (v − p0)·g is the component along the axis. Subtracting its square from |v −
                // p0|² leaves the squared distance to the axis.
                double vAxisDot = rcaPointCloud[i].Dot(rsLineGuide) - axisDot;

                double sum = vLength - pvDot - vAxisDot * vAxisDot;
                rdBestFitRadius += IwMath.Sqrt(sum);
            }
            rdBestFitRadius *= oneOverPoints;

            // Success is returned unconditionally; no failure path exists in this method.
            return IwStatus.Success;
        }
        #endregion

        #region Covariance


        /// <summary>
        /// Computes best-fit vectors using classical principle component factorization. The covariance
        /// matrix is computed from the input set of points and then an eigen-decomposition is performed
        /// on that matrix to get the set of orthonormal vectors that, in a way, describes the "deviations"
        /// from a mean point in the set. Generally it is overkill to use this method for 2-dimensional
        /// point sets, but that is intentional, because not every application knows whether the input is
        /// planar or not, and so its important to have an exceedingly robust means of calculating the best fit
        /// vectors.
        /// </summary>
        public static bool GetBestFitVectors(IList<IwVector3d> pointCloud, Span<IwVector3d> bestFitVectors)
        {
            // The 3x3 dispersion matrix is symmetric and positive semi-definite. This means that the
            // eigenvalues of D will be real valued and non-negative. Also, the new set of axes will be
            // orthogonal.
            var D = GetCovarianceMatrix3x3(pointCloud, null);
            // A null covariance matrix means no usable dispersion could be built from the input,
            // so no vectors are written.
            if (D == null)
                return false;

            // The eigenvectors of the covariance matrix are the principal directions of the point
            // spread. Their order is whatever ComputeEigenVectors returns.
            var vecs = D.ComputeEigenVectors();
            if (vecs == null) { return false; }

            // Exactly three eigenvectors are required, because all three slots of bestFitVectors
            // are filled.
            if (vecs.Length != 3)
                return false;

            // bestFitVectors must have room for three entries. Entries already written stay in
            // place if a later conversion fails and false is returned.
            for (int i = 0; i < 3; i++)
            {
                var vec = vecs[i].Vector.Get3dVector();
                IwAssert.IsTrue(vec.HasValue);
                if (vec == null)
                    return false;

                bestFitVectors[i] = vec.Value;
            }

            return true;
        }

        #endregion Covariance

        #region Tests
        /// <summary>
        /// Returns true when the test point is within dTolerance of the segment, and gives its
        /// distance and clamped parameter.
        /// </summary>
        public static bool IsPointOnSegment(IwVector3d crLineStart,
                                            IwVector3d crLineEnd,
                                            IwVector3d crTestPoint,
                                            double dTolerance,
                                            out double rdDistance,
                                            out double rdParameter)
        {
            SegmentPointDistanceSquared(crLineStart, crLineEnd, crTestPoint, out var d, out rdParameter);
            // Comparing the squared distance with the squared tolerance avoids a square root for
            // points that are rejected.
            if (OblaVio.MathUtilities.DoubleCompare.Zero(d, dTolerance * dTolerance))
            {
                rdDistance = Math.Sqrt(d);
                return true;
            }
            // On failure both outputs are reset to zero, so callers must rely on the return value
            // rather than the distance.
            rdDistance = 0.0;
            rdParameter = 0.0;
            return false;
        }
        #endregion

        #region Intersections
        /// <summary>
        /// Projects both segments onto the plane through crStart1 with normal crPlaneNormal, then
        /// reports up to two intersections. aParams1 and aParams2 receive parameters in [0,1] on
        /// each segment, and aProjectedDistances receives gaps measured in the plane. Every span
        /// needs room for two entries. Segments shorter than dDistanceTolerance after projection
        /// are handled as points.
        /// </summary>
        public static void SegmentSegmentProjectedIntersect(IwVector3d crStart1, IwVector3d crEnd1, IwVector3d crStart2, IwVector3d crEnd2,
                                                            IwVector3d crPlaneNormal, double dDistanceTolerance,
                                                            out int rlNumInt, Span<double> aParams1, Span<double> aParams2, Span<double> aProjectedDistances)
        {
            rlNumInt = 0;
            IwVector3d vecProj = new();
            IwVector3d projEnd1 = new();
            IwVector3d projStart2 = new();
            IwVector3d projEnd2 = new();

            // crStart1 already lies on the projection plane, which passes through it, so it is
            // used unprojected as the plane origin.
            vecProj = crStart1;
            PointProjectToPlane(crEnd1, vecProj, crPlaneNormal, out projEnd1);
            PointProjectToPlane(crStart2, vecProj, crPlaneNormal, out projStart2);
            PointProjectToPlane(crEnd2, vecProj, crPlaneNormal, out projEnd2);

            if (vecProj.DistanceBetween(projEnd1) < dDistanceTolerance)
            {
                // first one degenerated
                if (projStart2.DistanceBetween(projEnd2) < dDistanceTolerance)
                {
                    // all degenerated
                    if (vecProj.DistanceBetween(projStart2) > dDistanceTolerance)
                        return;
                    else
                    {
                        // Both segments collapse to nearby points, so the pair is reported as two
                        // matches pairing start with start and end with end, at parameters 0 and 1
                        // on both.
                        rlNumInt = 2;
                        aProjectedDistances[0] = aProjectedDistances[1] = vecProj.DistanceBetween(projStart2);
                        aParams1[0] = aParams2[0] = 0.0;
                        aParams1[1] = aParams2[1] = 1.0;
                        return;
                    }
                }
                else
                {
                    //  second one regular
                    SegmentPointDistance(projStart2, projEnd2, vecProj, out double distance, out double param);
                    if (distance > dDistanceTolerance)
                        return;
                    // Segment 1 is a point, so its parameter is fixed at 0 and the second
                    // parameter comes from the closest point on segment 2.
                    rlNumInt = 1;
                    aProjectedDistances[0] = distance;
                    aParams1[0] = 0.0;
                    aParams2[0] = param;
                    return;
                }
            }
            else
            {
                if (projStart2.DistanceBetween(projEnd2) < dDistanceTolerance)
                {
                    // third case 1st one regular, 2nd one degenereated
                    SegmentPointDistance(vecProj, projEnd1, projStart2, out double distance, out double param);
                    if (distance > dDistanceTolerance)
                        return;
                    rlNumInt = 1;
                    aProjectedDistances[0] = distance;
                    aParams1[0] = param;
                    aParams2[0] = 0.0;
                    return;
                }
                else
                {
                    // last case all 4 endpoints are non degenerate
                    List<IwVector3d> aIntersections = [];
                    // The general case delegates to SegmentSegmentIntersect, which can return a
                    // second point, for example where overlapping segments lie within tolerance of
                    // each other.
                    SegmentSegmentIntersect(vecProj, projEnd1, projStart2, projEnd2, dDistanceTolerance, aIntersections);
                    if (aIntersections.Count < 1) return;
                    SegmentPointDistance(vecProj, projEnd1, aIntersections[0], out double dDistance, out double dParam);
                    SegmentPointDistance(projStart2, projEnd2, aIntersections[0], out var dDistance2, out var dParam2);
                    rlNumInt = 1;
                    // Parameters are recomputed by projecting each intersection point back onto
                    // both segments. The reported distance is the gap to segment 2.
                    aProjectedDistances[0] = dDistance2;
                    aParams1[0] = dParam;
                    aParams2[0] = dParam2;
                    if (aIntersections.Count > 1)
                    {
                        SegmentPointDistance(vecProj, projEnd1, aIntersections[1], out dDistance, out dParam);
                        SegmentPointDistance(projStart2, projEnd2, aIntersections[1], out dDistance2, out dParam2);
                        aProjectedDistances[1] = dDistance2;
                        aParams1[1] = dParam;
                        aParams2[1] = dParam2;
                        rlNumInt = 2;
                    }
                }
            }
        }
        #endregion

        #region Distance


        /// <summary>
        /// Convenience overload that returns the distance instead of using an out parameter.
        /// </summary>
        public static double LinePointDistance(in IwVector3d linePnt, in IwVector3d lineVec, in IwVector3d testPoint)
        {
            LinePointDistance(linePnt, lineVec, testPoint, out double dist);
            return dist;
        }

        /// <summary>
        /// Returns the distance from the test point to the nearest point of the segment, and the
        /// parameter of that point clamped to [0,1]. 0 is the start and 1 the end.
        /// </summary>
        public static void SegmentPointDistance(IwVector3d crLineStart, IwVector3d crLineEnd, IwVector3d crTestPoint, out double rdDistance, out double rdParameter)
        {
            // crLineEnd is a by-value struct copy, so it serves as scratch space. It first becomes
            // the direction vector and later the closest point, and the caller's value is not
            // changed.
            crLineEnd.x -= crLineStart.x;
            crLineEnd.y -= crLineStart.y;
            crLineEnd.z -= crLineStart.z;

            LineClosestPoint(crLineStart, crLineEnd, crTestPoint, out var param);
            // Clamping moves closest points that lie beyond the ends back onto the segment. For
            // example, a raw parameter of 1.5 becomes 1, so the distance is measured to the end
            // point.
            if (param < 0.0)
                param = 0.0;
            if (param > 1.0)
                param = 1.0;
            rdParameter = param;
            crLineEnd.x = crLineStart.x + param * crLineEnd.x;
            crLineEnd.y = crLineStart.y + param * crLineEnd.y;
            crLineEnd.z = crLineStart.z + param * crLineEnd.z;
            rdDistance = crLineEnd.DistanceBetween(crTestPoint);
        }

        /// <summary>
        /// Appends sPnt and its distance to the two parallel lists unless a point within dTol is
        /// already stored. Near-duplicates are dropped silently.
        /// </summary>
        private static void my_add_point(List<IwVector3d> aPoints, List<double> dDistances, double dTol, IwVector3d sPnt, double dDistThis)
        {
            int l;
            for (l = 0; l < aPoints.Count; l++)
            {
                IwVector3d vec = aPoints[l];
                if (sPnt.DistanceBetween(vec) < dTol)
                    return;
            }
            // The assertion fires when a fourth distinct point would be added, since more than two
            // are already held.
            if (aPoints.Count > 2)
                IwAssert.Fails();

            aPoints.Add(sPnt);
            dDistances.Add(dDistThis);
        }

        /// <summary>
        /// Keeps up to two best candidates across repeated calls, with adDistances[0] &lt;=
        /// adDistances[1] and rlNumClosestPoints as the count. A new distance within dTolerance of
        /// the best counts as a tie and is kept as a second candidate; a clearly smaller one
        /// replaces both.
        /// </summary>
        private static void my_add_closest_point(double dDist, double dParam1, double dParam2, double dTolerance,
                                                                ref int rlNumClosestPoints,
                                                                 Span<double> adParamSeg1, Span<double> adParamSeg2, Span<double> adDistances)
        {
            if (rlNumClosestPoints == 0)
            {
                adParamSeg1[0] = dParam1;
                adParamSeg2[0] = dParam2;
                adDistances[0] = dDist;
                rlNumClosestPoints = 1;
                return;
            }

            // A candidate more than dTolerance worse than the current last entry is ignored.
            if (dDist > adDistances[rlNumClosestPoints - 1] + dTolerance)
            {
                return;
            }
            else if (dDist >= adDistances[rlNumClosestPoints - 1])
            {
                // A tie is kept as a second candidate only when both of its parameters differ from
                // the first candidate's, so the same point met from another edge is not counted
                // twice.
                if (rlNumClosestPoints == 1 &&
                    !IwMath.AreSame(adParamSeg1[0], dParam1) &&
                    !IwMath.AreSame(adParamSeg2[0], dParam2))
                {
                    adParamSeg1[1] = dParam1;
                    adParamSeg2[1] = dParam2;
                    adDistances[1] = dDist;
                    rlNumClosestPoints++;
                }
                return;
            }
            else
            {
                // Example with tolerance 0.1: stored 1.0 and 1.05, then 0.5 arrives and is clearly
                // better, so the list resets to 0.5 alone. A following 0.45 is within tolerance
                // and smaller, so the list becomes 0.45 and 0.5.
                if (dDist < adDistances[0] - dTolerance)
                {
                    adParamSeg1[0] = dParam1;
                    adParamSeg2[0] = dParam2;
                    adDistances[0] = dDist;
                    rlNumClosestPoints = 1;
                }
                else if (dDist > adDistances[0])
                {
                    adParamSeg1[1] = dParam1;
                    adParamSeg2[1] = dParam2;
                    adDistances[1] = dDist;
                    rlNumClosestPoints = 2;
                }
                else // dDist <= dDistances[0]
                {
                    // The new candidate is at most the current best, so the old best moves to slot
                    // 1 and the new one takes slot 0. This branch does not compare parameters.
                    rlNumClosestPoints = 2;

                    adParamSeg1[1] = adParamSeg1[0];
                    adParamSeg2[1] = adParamSeg2[0];
                    adDistances[1] = adDistances[0];

                    adParamSeg1[0] = dParam1;
                    adParamSeg2[0] = dParam2;
                    adDistances[0] = dDist;
                }
            }
        }

        #endregion


        /// <summary>
        /// Returns true when the angle between the two cone axes differs from 90 degrees by more
        /// than the sum of the cone angles plus 1e-5 radians. Example: axes 60 degrees apart with
        /// angles of 0.1 each give |1.047 − 1.571| = 0.524 &gt; 0.2, so the result is true.
        /// </summary>
        public static bool ConesAreDisjointPerpen(IwVector3d crCone1Vec, double sCone1AngRad, IwVector3d crCone2Vec, double sCone2AngRad)
        {
            if (Math.Abs(crCone1Vec.AngleBetweenInRadians(crCone2Vec) - BaseMath.HALF_PI) > sCone1AngRad + sCone2AngRad + 1e-5)
                return true;
            return false;
        }

        /// <summary>
        /// Places the apex of a triangle from its three side lengths. The base runs from the left
        /// leg's foot to the right leg's foot, and the results are the apex's distance along the
        /// base from the left end and its height above the base.
        /// </summary>
        public static void TriangleDecomposition(double dBaseLength, double dLeftLegLength, double dRightLegLength, out double rdDistanceAlongBaseOfTopPoint, out double rdHeightOfTopPoint)
        {
            if (IwMath.IsZero(dBaseLength))
                IwAssert.Fails();

            // Triangle inequality check, with a small tolerance that grows with the base length.
            if (dLeftLegLength + dRightLegLength < dBaseLength + 1e-10 * (1.0 + dBaseLength))
                IwAssert.Fails();

            // By the law of cosines, d = (R² + b² − L²) / (2b) is the distance from the right end
            // of the base to the foot of the height. Example with b=5, L=3, R=4: d = (16 + 25 − 9)
            // / 10 = 3.2, the height is √(16 − 10.24) = 2.4, and the distance along the base is
            // 1.8.
            double d = (dLeftLegLength * dLeftLegLength
                      - dRightLegLength * dRightLegLength
                      - dBaseLength * dBaseLength) / (-2.0 * dBaseLength);
            // |d| > R would make the height's radicand negative.
            if (Math.Abs(d) > dRightLegLength)
                IwAssert.Fails();

            rdHeightOfTopPoint = IwMath.Sqrt(dRightLegLength * dRightLegLength - d * d);
            rdDistanceAlongBaseOfTopPoint = dBaseLength - d;
        }

        public static void CircleSphereInteresect(in IwVector3d circleCenter, in IwVector3d circleNormal, double circleRadius,
                                          in IwVector3d sphereCenter, double sphereRadius, double distTol,
                                          out bool areCoinciding, out int nbIntersectionPoints, Span<IwVector3d> intersectionPoints)
        {
            // Outputs start empty so every early return reports no intersection.
            nbIntersectionPoints = 0;
            areCoinciding = false;
            double centerDistance, sphereCenterZ, distanceFromIntersectionCircCenterToIntePnts;

            // diffVector is only a copy of the circle centre, used to measure the distance between
            // the centres.
            var diffVector = circleCenter;
            centerDistance = diffVector.DistanceBetween(sphereCenter);

            // are too far apart
            if (centerDistance > circleRadius + sphereRadius + distTol)
                return;

            // are concentric, test if coinciding
            if (OblaVio.MathUtilities.DoubleCompare.Zero(centerDistance, distTol))
            {
                // Concentric inputs never produce intersection points; they are only tested for
                // coincidence by comparing the difference in radii with this tolerance.
                if (OblaVio.MathUtilities.DoubleCompare.LessOrEqual(Math.Abs(circleRadius - sphereRadius), Math.Abs(distTol - centerDistance), 1e-10))
                    areCoinciding = true;
                return;
            }

            // Signed offset of the sphere centre from the circle's plane. Its magnitude decides
            // whether the plane cuts the sphere.
            sphereCenterZ = PlanePointDistance(circleCenter, circleNormal, sphereCenter);

            // the planes don't cut close enough to the spheres center, hence no intersection.
            if (OblaVio.MathUtilities.DoubleCompare.Greater(Math.Abs(sphereCenterZ), sphereRadius, distTol))
                return;

            // note: sphere center and radius describe a circle now
            var projPnt = sphereCenter;
            // The plane cuts the sphere in a circle centred at the sphere centre's projection,
            // with radius √(R² − z²). This reduces the problem to two coplanar circles.
            var intersectionCenter = projPnt.ProjectPointToPlane(circleCenter, circleNormal);
            var sqr = sphereRadius * sphereRadius - sphereCenterZ * sphereCenterZ;
            // A negative radicand can only come from the tolerance in the test above, meaning the
            // plane is tangent within tolerance, so the cut circle shrinks to a point.
            distanceFromIntersectionCircCenterToIntePnts = sqr > 0 ? Math.Sqrt(sqr) : 0.0;

            // Example: a unit circle at the origin with normal Z and a sphere of radius √2 at
            // (1,0,1) give z = 1 and a cut circle of radius 1 centred at (1,0,0). Both circles are
            // then intersected in their shared plane.
            IwIntersectionsUtils.CircleCoplanarCircleIntersect(circleCenter, circleNormal, circleRadius, 0.0,
                                             intersectionCenter, distanceFromIntersectionCircCenterToIntePnts,
                                             distTol, out areCoinciding, intersectionPoints, out nbIntersectionPoints);
        }

        #region Plane

        /// <summary>
        /// Out-parameter overload of the value-returning PlanePointDistance.
        /// </summary>
        public static void PlanePointDistance(in IwVector3d crPlanePnt, in IwVector3d crPlaneNorm, in IwVector3d crTestPoint, out double rdDistanceToPlane)
        {
            rdDistanceToPlane = PlanePointDistance(crPlanePnt, crPlaneNorm, crTestPoint);
        }

        #endregion Plane

        #region Classify + Planes

        public static IwPointClassification PlaneClassifyPoint(IwVector3d planePoint, IwVector3d planeNormal, IwVector3d testPoint, double tol)
        {
            // w turns the plane into the form n·x + w = 0, so dist is the signed distance scaled
            // by the length of the normal.
            double w = -planePoint.Dot(planeNormal);
            double dist = testPoint.Dot(planeNormal) + w;
            // Points within tol of the plane are On. Otherwise the side the normal points to is
            // Inside and the opposite side is Outside.
            if (Math.Abs(dist) < tol)
            {
                return IwPointClassification.On;
            }
            if (dist < 0)
                return IwPointClassification.Outside;
            else
                return IwPointClassification.Inside;
        }
        /// <summary>
        /// Returns true as soon as the point lies more than 1e-5 behind any of the first
        /// numHalfspaces planes. The arrays need at least that many entries, and zero half-spaces
        /// gives false.
        /// </summary>
        public static bool PointOutsideHalfSpaces(IwVector3d testPoint, int numHalfspaces, IwVector3d[] planePoints, IwVector3d[] planeNormals)
        {
            double w;
            for (int i = 0; i < numHalfspaces; i++)
            {
                w = -planePoints[i].Dot(planeNormals[i]);
                if (testPoint.Dot(planeNormals[i]) + w < -1e-5)
                    return true;
            }
            return false;
        }

        #endregion Classify + Planes

        #region Determinant
        /// <summary>
        /// Scalar triple product V1·(V2 × V3), equal to the determinant of the matrix whose rows
        /// are the three vectors. The unit X, Y and Z vectors give 1, and any coplanar triple gives
        /// 0.
        /// </summary>
        public static double Determinant3Vectors(in IwVector3d crV1,
                                                 in IwVector3d crV2,
                                                 in IwVector3d crV3)
        {
            return (crV1.x) * (crV2.y) * (crV3.z)
                  - (crV1.x) * (crV2.z) * (crV3.y)
                  - ((crV1.y) * (crV2.x) * (crV3.z) - (crV1.y) * (crV2.z) * (crV3.x))
                  + ((crV1.z) * (crV2.x) * (crV3.y) - (crV1.z) * (crV2.y) * (crV3.x));
        }
        #endregion

        #region Closest Point

        /// <summary>
        /// Value-returning form of LineClosestPoint for callers that only need the parameter.
        /// </summary>
        public static double LineClosestPointParam(IwVector3d linePnt, IwVector3d lineVec, IwVector3d testPoint)
        {
            LineClosestPoint(linePnt, lineVec, testPoint, out var rdLineParameter);
            return rdLineParameter;
        }
        #endregion Closest Point

        #region Line2d
        /// <summary>
        /// Computes t = ((P − A)·v) / |v|², so A + t·v is the foot of the perpendicular from P.
        /// Example: A=(0,0), v=(2,0), P=(3,5) gives t = 6/4 = 1.5. A zero line vector divides by
        /// zero.
        /// </summary>
        public static void Line2DClosestPoint(IwVector2d crLinePnt, IwVector2d crLineVec, IwVector2d crTestPoint, out double rdLineParameter)
        {
            double dVecX = crTestPoint.x - crLinePnt.x;
            double dVecY = crTestPoint.y - crLinePnt.y;
            double len = crLineVec.x * crLineVec.x + crLineVec.y * crLineVec.y;
            rdLineParameter = (dVecX * crLineVec.x + dVecY * crLineVec.y) / len;
        }
        #endregion

        #region Utilities
        /// <summary>
        /// Returns the angle θ in degrees where dir·(cosθ·xAxis + sinθ·yAxis) has an extremum, from
        /// tanθ = y/x. The opposite extremum lies at θ + 180.
        /// </summary>
        private static double? AngleOfExtremaOnCircularArc(in IwVector3d xAxis, in IwVector3d yAxis, in IwVector3d dir)
        {
            double xInPlane = xAxis.Dot(dir);
            double yInPlane = yAxis.Dot(dir);

            // A dir with no in-plane component gives a constant dot product and so no extremum,
            // reported as null. A zero x component gives 90 directly and avoids dividing by zero.
            if (OblaVio.MathUtilities.DoubleCompare.Zero(xInPlane, 1e-10) && OblaVio.MathUtilities.DoubleCompare.Zero(yInPlane, 1e-10))
                return null;
            else if (OblaVio.MathUtilities.DoubleCompare.Zero(xInPlane, 1e-10))
                return 90.0;
            else
                return IwMath.RadiansToDegrees(Math.Atan(yInPlane / xInPlane));
        }
        #endregion

        #region Plane Distance/Project
        /// <summary>
        /// Drops the point onto the plane as a 2D parameter, then clamps it into the domain, so the
        /// result always lies inside the bounded region.
        /// </summary>
        public static IwVector2d BoundedPlaneDropPoint(in IwAxis2Placement plane, in IwExtent2d planeDomain, in IwVector3d point)
        {
            var point2d = PlaneDropPoint(plane, point);
            return planeDomain.ClampPoint2d(point2d);
        }

        #endregion

        #region Closest Point
        /// <summary>
        /// Searches for the closest pair of points between two bounded planes by testing every
        /// boundary edge of each domain against the other bounded plane. planePar1 always belongs
        /// to plane1 and planePar2 to plane2, and distance is the smallest gap found.
        /// </summary>
        public static void TwoBoundedPlaneClosestPoint(in IwAxis2Placement plane1, in IwExtent2d planeDomain1, in IwAxis2Placement plane2, in IwExtent2d planeDomain2, double distanceTolerance,
                                                       out IwVector2d planePar1, out IwVector2d planePar2, out double distance)
        {
            planePar1 = IwVector2d.Zero;
            planePar2 = IwVector2d.Zero;
            distance = double.MaxValue;

            // Pass 0 walks plane1's edges against plane2 and pass 1 the reverse, so a closest pair
            // that involves an edge of either plane is considered.
            for (int ip = 0; ip < 2; ip++)
            {
                var p1 = (ip == 0) ? plane1 : plane2;
                var p2 = (ip == 0) ? plane2 : plane1;
                var d1 = (ip == 0) ? planeDomain1 : planeDomain2;
                var d2 = (ip == 0) ? planeDomain2 : planeDomain1;
                for (int i = 0; i < 4; i++)
                {
                    // loop through all the boundary of the plane
                    var difff = (i < 2 ? d1.DiagonalVector.y * IwVector2d.UnitY : d1.DiagonalVector.x * IwVector2d.UnitX);

                    var cor1 = d1.Min + (i % 2) * difff;
                    var cor2 = cor1 + (i < 2 ? d1.DiagonalVector.x * IwVector2d.UnitX : d1.DiagonalVector.y * IwVector2d.UnitY);

                    var corVec1 = PlaneEvaluatePoint(p1, cor1);
                    var corVec2 = PlaneEvaluatePoint(p1, cor2);

                    // Only par1, the parameter on p2 of the closest point to this edge, is used
                    // below.
                    BoundedPlaneSegmentClosestPoint(p2, d2, corVec1, corVec2, distanceTolerance, out var par1, out var dist, out var par2);

                    var pnt1 = PlaneEvaluatePoint(p2, par1);
                    // The point found on p2 is dropped back onto p1 and clamped to d1, which
                    // refines the edge result into a point pair inside both bounded regions.
                    var par = BoundedPlaneDropPoint(p1, d1, pnt1);
                    var evpnt = PlaneEvaluatePoint(p1, par);
                    var dis = evpnt.DistanceBetween(pnt1);
                    if (distance > dis)
                    {
                        // When ip is 1 the roles are swapped, so the parameters are swapped back
                        // to keep planePar1 on plane1.
                        planePar1 = (ip == 0) ? par : par1;
                        planePar2 = (ip == 0) ? par1 : par;
                        distance = dis;
                        // A gap within distanceTolerance counts as touching, so the search ends
                        // early.
                        if (OblaVio.MathUtilities.DoubleCompare.Zero(distance, distanceTolerance))
                            return;
                    }
                }
            }
            return;
        }
        #endregion
    }
}
