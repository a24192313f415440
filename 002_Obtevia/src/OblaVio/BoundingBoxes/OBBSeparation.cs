/*
 * Decides whether two orthogonal oriented boxes touch or overlap using the separating-axis test.
 * AreOverlapping builds a SeparationDirections from both boxes and asks it for the signed gap
 * along each of the 15 candidate axes, stopping at the first gap the tolerance counts as positive.
 * SeparationDirections caches the dot products between the two boxes' direction sets, so each one
 * is computed once however many axes reuse it. OBBSubEntIndex names a face, edge or corner of a
 * box by the indices of the one, two or three faces meeting there, and OBBIndexer turns such an
 * index into a plane, line segment or point on one box, caching every result by index.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

using OblaVio.Creation;
using OblaVio.MathUtilities;

using System;
using System.Collections.Generic;

namespace OblaVio.BoundingBoxes
{

    /// <summary>
    /// helper class for evaluating if two OBBs are touching or overlapping
    /// </summary>
    public static partial class OBBSeparation
    {

        #region Public Methods

        /// <summary>
        /// Test if two OBB's are overlapping/touching
        /// </summary>
        /// <param name="obb1">Orthogonal oriented bounding box.</param>
        /// <param name="obb2">Orthogonal oriented bounding box.</param>
        /// <param name="tol">Comparison tolerance</param>
        /// <returns>True if OBB's are touching/overlapping</returns>
        public static bool AreOverlapping(in IwPseudoBox obb1, in IwPseudoBox obb2, double tol)
        {

            // The axis formulas treat each box's three directions as mutually perpendicular, so a
            // non-orthogonal box is rejected before any gap is computed.
            if (!obb1.IsOrthogonal() || !obb2.IsOrthogonal())
            {
                throw new ArgumentException("OBB's should be orthogonal for overlap check");
            }

            // A fresh instance per call keeps the cached direction dot products tied to this pair
            // of boxes only.
            SeparationDirections separationDirections = new(obb1, obb2);

            int nAxes = separationDirections.NAxes;

            // Overlap is concluded only after all 15 axes fail to separate, while a single
            // separating axis ends the loop early, so the face axes (cheapest) are tried first.
            for (int i = 0; i < nAxes; i++)
            {
                // Example: two unit-half-length boxes with the same orientation and centres 3
                // apart along the first direction give 3 - 1 - 1 = 2 on axis 0, a positive gap, so
                // the method returns false at i = 0.
                if (DoubleCompare.Positive(separationDirections.GetSeparationDist(i), tol))
                {
                    return false;
                }
            }

            // No axis showed a gap, so exact contact (gap 0) and gaps within the tolerance both
            // count as overlapping.
            return true;
        }

        #endregion

        #region Helper Classes

        private partial class SeparationDirections
        {

            /// <summary>
            /// Three face directions of the first box, three of the second, and the nine cross
            /// products pairing one direction from each.
            /// </summary>
            public int NAxes => 15;

            /// <summary>
            /// GetSeparationDir uses only the sign of this vector's dot product with an axis, to
            /// make the returned axis point along it.
            /// </summary>
            private IwVector3d _centerVec;

            /// <summary>
            /// Indexed 0 to 2; entries of _dirs1 select rows and entries of _dirs2 select columns
            /// of _dirProjs.
            /// </summary>
            private IwBasis _dirs1;
            private IwBasis _dirs2;

            /// <summary>
            /// Entry i is the half extent along direction i of the same box, so the arrays must
            /// stay in the same order as the bases.
            /// </summary>
            private double[] _halfLengths1;
            private double[] _halfLengths2;

            /// <summary>
            /// A 3 by 3 cache where a null entry means the dot product of _dirs1[row] and
            /// _dirs2[col] has not been computed yet.
            /// </summary>
            private double?[,] _dirProjs;

            /// <summary>
            /// Entry i is used as the centre offset's component along direction i of the matching
            /// box; the cross-product cases read only _projsOnCenter1.
            /// </summary>
            private double[] _projsOnCenter1;
            private double[] _projsOnCenter2;

            /// <summary>
            /// Uses the same index order as GetSeparationDist and throws for indices outside 0 to
            /// 14; the cross-product axes are not normalised and shrink to zero when the paired
            /// directions are parallel.
            /// </summary>
            public IwVector3d GetSeparationDir(int index)
            {

                IwVector3d tmpRes = index switch
                {
                    0 => _dirs1[0],
                    1 => _dirs1[1],
                    2 => _dirs1[2],
                    3 => _dirs2[0],
                    4 => _dirs2[1],
                    5 => _dirs2[2],
                    6 => _dirs1[0].CrossProduct(_dirs2[0]),
                    7 => _dirs1[0].CrossProduct(_dirs2[1]),
                    8 => _dirs1[0].CrossProduct(_dirs2[2]),
                    9 => _dirs1[1].CrossProduct(_dirs2[0]),
                    10 => _dirs1[1].CrossProduct(_dirs2[1]),
                    11 => _dirs1[1].CrossProduct(_dirs2[2]),
                    12 => _dirs1[2].CrossProduct(_dirs2[0]),
                    13 => _dirs1[2].CrossProduct(_dirs2[1]),
                    14 => _dirs1[2].CrossProduct(_dirs2[2]),
                    _ => throw new NotImplementedException("incorrect separation index"),
                };

                // A direction whose dot product with the centre offset is not above 1e-10,
                // including a perpendicular or zero one, is negated rather than kept.
                return tmpRes.Dot(_centerVec) > 1e-10 ? tmpRes : -tmpRes;
            }

            /// <summary>
            /// Returns the centre offset projected onto the axis minus each box's projected half
            /// width, so a positive value is a gap and zero or negative means the projections meet.
            /// For cross-product axes every term is scaled by the length of that cross product, and
            /// parallel directions make all terms near zero, so such an axis never reports a gap.
            /// </summary>
            public double GetSeparationDist(int index)
            {

                double totalLengthLeft = 0d;
                double totalLengthRight = 0d;
                double distBetweenCenters = 0d;

                // Cases 0 to 2 project onto the first box's directions, 3 to 5 onto the second
                // box's, and 6 to 14 onto the cross product of first-box direction (index - 6) / 3
                // with second-box direction (index - 6) % 3.
                switch (index)
                {
                    // On its own axis the first box projects to exactly its half length, while the
                    // second box's half lengths are weighted by the absolute cosines in row 0 of
                    // _dirProjs.
                    case 0:
                        totalLengthLeft = _halfLengths1[0];
                        totalLengthRight = _halfLengths2[0] * Math.Abs(getDirProj(0, 0))
                                        + _halfLengths2[1] * Math.Abs(getDirProj(0, 1))
                                        + _halfLengths2[2] * Math.Abs(getDirProj(0, 2));
                        distBetweenCenters = Math.Abs(_projsOnCenter1[0]);
                        break;
                    case 1:
                        totalLengthLeft = _halfLengths1[1];
                        totalLengthRight = _halfLengths2[0] * Math.Abs(getDirProj(1, 0))
                                        + _halfLengths2[1] * Math.Abs(getDirProj(1, 1))
                                        + _halfLengths2[2] * Math.Abs(getDirProj(1, 2));
                        distBetweenCenters = Math.Abs(_projsOnCenter1[1]);
                        break;
                    case 2:
                        totalLengthLeft = _halfLengths1[2];
                        totalLengthRight = _halfLengths2[0] * Math.Abs(getDirProj(2, 0))
                                        + _halfLengths2[1] * Math.Abs(getDirProj(2, 1))
                                        + _halfLengths2[2] * Math.Abs(getDirProj(2, 2));
                        distBetweenCenters = Math.Abs(_projsOnCenter1[2]);
                        break;
                    // Mirror of cases 0 to 2: the second box contributes its plain half length and
                    // the first box is weighted by column 0 of _dirProjs.
                    case 3:
                        totalLengthLeft = _halfLengths1[0] * Math.Abs(getDirProj(0, 0))
                                        + _halfLengths1[1] * Math.Abs(getDirProj(1, 0))
                                        + _halfLengths1[2] * Math.Abs(getDirProj(2, 0));
                        totalLengthRight = _halfLengths2[0];
                        distBetweenCenters = Math.Abs(_projsOnCenter2[0]);
                        break;
                    case 4:
                        totalLengthLeft = _halfLengths1[0] * Math.Abs(getDirProj(0, 1))
                                        + _halfLengths1[1] * Math.Abs(getDirProj(1, 1))
                                        + _halfLengths1[2] * Math.Abs(getDirProj(2, 1));
                        totalLengthRight = _halfLengths2[1];
                        distBetweenCenters = Math.Abs(_projsOnCenter2[1]);
                        break;
                    case 5:
                        totalLengthLeft = _halfLengths1[0] * Math.Abs(getDirProj(0, 2))
                                        + _halfLengths1[1] * Math.Abs(getDirProj(1, 2))
                                        + _halfLengths1[2] * Math.Abs(getDirProj(2, 2));
                        totalLengthRight = _halfLengths2[2];
                        distBetweenCenters = Math.Abs(_projsOnCenter2[2]);
                        break;
                    // A first-box direction has zero dot product with its own cross product, so
                    // each box contributes only its other two half lengths. For an orthonormal
                    // right-handed first basis, direction 1 dotted with (direction 0 cross B0)
                    // equals direction 2 dotted with B0, which is why the coefficients come from
                    // the crossed-over rows.
                    case 6:
                        totalLengthLeft = _halfLengths1[1] * Math.Abs(getDirProj(2, 0))
                                        + _halfLengths1[2] * Math.Abs(getDirProj(1, 0));
                        totalLengthRight = _halfLengths2[1] * Math.Abs(getDirProj(0, 2))
                                         + _halfLengths2[2] * Math.Abs(getDirProj(0, 1));
                        // Equals the centre offset dotted with the cross-product axis, written
                        // with the offset's components in the first box's frame: t2 times (d1·B0)
                        // minus t1 times (d2·B0), which follows when the first box's directions
                        // form an orthonormal right-handed frame.
                        distBetweenCenters = Math.Abs(getDirProj(1, 0) * _projsOnCenter1[2] - getDirProj(2, 0) * _projsOnCenter1[1]);
                        break;
                    case 7:
                        totalLengthLeft = _halfLengths1[1] * Math.Abs(getDirProj(2, 1))
                                        + _halfLengths1[2] * Math.Abs(getDirProj(1, 1));
                        totalLengthRight = _halfLengths2[0] * Math.Abs(getDirProj(0, 2))
                                         + _halfLengths2[2] * Math.Abs(getDirProj(0, 0));
                        distBetweenCenters = Math.Abs(getDirProj(1, 1) * _projsOnCenter1[2] - getDirProj(2, 1) * _projsOnCenter1[1]);
                        break;
                    case 8:
                        totalLengthLeft = _halfLengths1[1] * Math.Abs(getDirProj(2, 2))
                                        + _halfLengths1[2] * Math.Abs(getDirProj(1, 2));
                        totalLengthRight = _halfLengths2[0] * Math.Abs(getDirProj(0, 1))
                                         + _halfLengths2[1] * Math.Abs(getDirProj(0, 0));
                        distBetweenCenters = Math.Abs(getDirProj(1, 2) * _projsOnCenter1[2] - getDirProj(2, 2) * _projsOnCenter1[1]);
                        break;
                    // Axes built from the first box's direction 1 drop that half length and use
                    // the offset components along directions 0 and 2 instead.
                    case 9:
                        totalLengthLeft = _halfLengths1[0] * Math.Abs(getDirProj(2, 0))
                                        + _halfLengths1[2] * Math.Abs(getDirProj(0, 0));
                        totalLengthRight = _halfLengths2[1] * Math.Abs(getDirProj(1, 2))
                                         + _halfLengths2[2] * Math.Abs(getDirProj(1, 1));
                        distBetweenCenters = Math.Abs(getDirProj(2, 0) * _projsOnCenter1[0] - getDirProj(0, 0) * _projsOnCenter1[2]);
                        break;
                    case 10:
                        totalLengthLeft = _halfLengths1[0] * Math.Abs(getDirProj(2, 1))
                                        + _halfLengths1[2] * Math.Abs(getDirProj(0, 1));
                        totalLengthRight = _halfLengths2[0] * Math.Abs(getDirProj(1, 2))
                                         + _halfLengths2[2] * Math.Abs(getDirProj(1, 0));
                        distBetweenCenters = Math.Abs(getDirProj(2, 1) * _projsOnCenter1[0] - getDirProj(0, 1) * _projsOnCenter1[2]);
                        break;
                    case 11:
                        totalLengthLeft = _halfLengths1[0] * Math.Abs(getDirProj(2, 2))
                                        + _halfLengths1[2] * Math.Abs(getDirProj(0, 2));
                        totalLengthRight = _halfLengths2[0] * Math.Abs(getDirProj(1, 1))
                                         + _halfLengths2[1] * Math.Abs(getDirProj(1, 0));
                        distBetweenCenters = Math.Abs(getDirProj(2, 2) * _projsOnCenter1[0] - getDirProj(0, 2) * _projsOnCenter1[2]);
                        break;
                    // Axes built from the first box's direction 2 drop that half length and use
                    // the offset components along directions 0 and 1.
                    case 12:
                        totalLengthLeft = _halfLengths1[0] * Math.Abs(getDirProj(1, 0))
                                        + _halfLengths1[1] * Math.Abs(getDirProj(0, 0));
                        totalLengthRight = _halfLengths2[1] * Math.Abs(getDirProj(2, 2))
                                         + _halfLengths2[2] * Math.Abs(getDirProj(2, 1));
                        distBetweenCenters = Math.Abs(getDirProj(0, 0) * _projsOnCenter1[1] - getDirProj(1, 0) * _projsOnCenter1[0]);
                        break;
                    case 13:
                        totalLengthLeft = _halfLengths1[0] * Math.Abs(getDirProj(1, 1))
                                        + _halfLengths1[1] * Math.Abs(getDirProj(0, 1));
                        totalLengthRight = _halfLengths2[0] * Math.Abs(getDirProj(2, 2))
                                         + _halfLengths2[2] * Math.Abs(getDirProj(2, 0));
                        distBetweenCenters = Math.Abs(getDirProj(0, 1) * _projsOnCenter1[1] - getDirProj(1, 1) * _projsOnCenter1[0]);
                        break;
                    case 14:
                        totalLengthLeft = _halfLengths1[0] * Math.Abs(getDirProj(1, 2))
                                        + _halfLengths1[1] * Math.Abs(getDirProj(0, 2));
                        totalLengthRight = _halfLengths2[0] * Math.Abs(getDirProj(2, 1))
                                         + _halfLengths2[1] * Math.Abs(getDirProj(2, 0));
                        distBetweenCenters = Math.Abs(getDirProj(0, 2) * _projsOnCenter1[1] - getDirProj(1, 2) * _projsOnCenter1[0]);
                        break;
                    // An index outside 0 to 14 leaves all three terms at zero, so the result is 0
                    // and never counts as a gap.
                    default:
                        break;
                }

                // Example for case 0: a centre component of 3 and half widths 1 and 1 give 3 - 1 -
                // 1 = 1.
                return distBetweenCenters - totalLengthLeft - totalLengthRight;
            }

            /// <summary>
            /// Lazily fills and returns one cached dot product, so across all 15 axes each of the
            /// nine pairs is computed at most once per instance.
            /// </summary>
            private double getDirProj(int row, int col)
            {
                // The null-coalescing assignment computes the product only on first access and
                // keeps it for later calls.
                _dirProjs[row, col] ??= _dirs1[row].Dot(_dirs2[col]);
                return _dirProjs[row, col].Value;
            }
        }

        /// <summary>
        /// Faces use indices 0 to 5, with opposite faces paired as 0 and 1, 2 and 3, 4 and 5; a
        /// face sets only Face1, an edge sets Face1 and Face2, and a corner sets all three.
        /// </summary>
        private struct OBBSubEntIndex
        {

            /// <summary>
            /// An unset face slot stays null, and the HasValue checks below use those nulls to tell
            /// faces, edges and corners apart.
            /// </summary>
            public readonly int? Face1;
            public readonly int? Face2;
            public readonly int? Face3;

            public OBBSubEntIndex(int? face1, int? face2, int? face3)
            {
                Face1 = face1;
                Face2 = face2;
                Face3 = face3;
            }

            /// <summary>
            /// Checks only which slots are set, not whether Face1 lies in 0 to 5.
            /// </summary>
            public bool IsFace() => Face1.HasValue && !Face2.HasValue && !Face3.HasValue;

            /// <summary>
            /// Requires exactly two faces and rejects the three opposite pairs, since opposite
            /// faces share no edge; it does not enforce ascending order or the 0 to 5 range.
            /// </summary>
            public bool IsEdge()
            {

                if (!Face1.HasValue
                 || !Face2.HasValue
                 || Face3.HasValue)
                {
                    return false;
                }

                // Opposite pairs are rejected only in this ascending order, so a reversed pair
                // such as (1, 0) passes here.
                if (Face1 == 0 && Face2 == 1)
                {
                    return false;
                }

                if (Face1 == 2 && Face2 == 3)
                {
                    return false;
                }

                if (Face1 == 4 && Face2 == 5)
                {
                    return false;
                }

                // Pairs that pass but are missing from OBBIndexer's edge table, such as reversed
                // ones, lead GetOBBEdge to a null line.
                return true;
            }

            /// <summary>
            /// Order is strict: Face1 must be 0 or 1, Face2 2 or 3, and Face3 4 or 5, so each
            /// corner has exactly one valid index.
            /// </summary>
            public bool IsVertex()
            {

                if (!Face1.HasValue
                 || !Face2.HasValue
                 || !Face3.HasValue)
                {
                    return false;
                }

                if (Face1 != 0
                 && Face1 != 1)
                {
                    return false;
                }

                if (Face2 != 2
                 && Face2 != 3)
                {
                    return false;
                }

                if (Face3 != 4
                 && Face3 != 5)
                {
                    return false;
                }

                return true;
            }

            public bool IsValid() => IsFace() || IsEdge() || IsVertex();

            /// <summary>
            /// Equality compares all three nullable slots, so two indices match only when the same
            /// slots are set with the same values.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj is OBBSubEntIndex index)
                {
                    return Face1 == index.Face1
                        && Face2 == index.Face2
                        && Face3 == index.Face3;
                }

                return false;
            }

            /// <summary>
            /// Hashes the same three slots that Equals compares, which keeps the struct consistent
            /// as a dictionary key in OBBIndexer.
            /// </summary>
            public override int GetHashCode() => HashCode.Combine(Face1, Face2, Face3);
        }

        /// <summary>
        /// Builds geometry for one box on demand and keeps one cached result per distinct index.
        /// </summary>
        private class OBBIndexer
        {

            private readonly IwPseudoBox _obb;

            /// <summary>
            /// faces have indices:
            /// 0: face (000)-(001)-(011)-(010)
            /// 1: face (100)-(110)-(111)-(101)
            /// 2: face (000)-(100)-(101)-(001)
            /// 3: face (010)-(011)-(111)-(110)
            /// 4: face (000)-(010)-(110)-(100)
            /// 5: face (001)-(101)-(111)-(011)
            /// </summary>
            Dictionary<OBBSubEntIndex, IwPlane> _obbFaces = new Dictionary<OBBSubEntIndex, IwPlane>();

            /// <summary>
            /// edges have indices:
            /// 02: (000)-(001)
            /// 03: (010)-(011)
            /// 04: (000)-(010)
            /// 05: (001)-(011)
            /// 12: (100)-(101)
            /// 13: (110)-(111)
            /// 14: (100)-(110)
            /// 15: (101)-(111)
            /// 24: (000)-(100)
            /// 25: (001)-(101)
            /// 34: (010)-(110)
            /// 35: (011)-(111)
            /// </summary>
            Dictionary<OBBSubEntIndex, IwLine> _obbEdges = new Dictionary<OBBSubEntIndex, IwLine>();

            /// <summary>
            /// corners have indices of one face of each pair: (0|1, 2|3, 4|5)
            /// </summary>
            Dictionary<OBBSubEntIndex, IwVector3d> _obbVertices = new Dictionary<OBBSubEntIndex, IwVector3d>();

            /// <summary>
            /// Stores the box only; faces, edges and corners are built on first request and reused
            /// afterwards.
            /// </summary>
            public OBBIndexer(IwPseudoBox obb)
            {
                _obb = obb;
            }

            /// <summary>
            /// Returns null for an index that is not a face; otherwise returns the cached plane or
            /// builds, caches and returns it.
            /// </summary>
            public IwPlane GetOBBFace(OBBSubEntIndex index)
            {

                if (!index.IsFace())
                {
                    return null;
                }

                if (_obbFaces.TryGetValue(index, out IwPlane face))
                {
                    return face;
                }

                // The basis supplies the two in-plane directions and the intervals supply the
                // face's side lengths.
                IwBasis tmpBasis = _obb.GetBasis();
                IwExtent1d[] intvs = BoundingBoxUtilities.GetOBBIntervals(_obb);

                // Builds a 2D domain from the origin to the lengths of the two chosen intervals,
                // listed in the same order as the directions passed to the plane.
                IwExtent2d GetDomain(int index1, int index2)
                {

                    IwVector2d ptMin = new IwVector2d(0.0, 0.0);
                    IwVector2d ptMax = new IwVector2d(intvs[index1].Length, intvs[index2].Length);

                    return new IwExtent2d(ptMin, ptMax, false);
                }

                IwVector2d tmpDomMax = new IwVector2d(1.0, 1.0);
                // Faces 0, 2 and 4 start at the zero corner and 1, 3 and 5 at the corner one unit
                // along their own parameter. The two directions are ordered so that, for a
                // right-handed basis, their cross product points away from the box.
                face = index.Face1.Value switch
                {
                    0 => new IwPlane(_obb.Evaluate(0.0, 0.0, 0.0), tmpBasis[2], tmpBasis[1], tmpDomMax, GetDomain(2, 1)),
                    1 => new IwPlane(_obb.Evaluate(1.0, 0.0, 0.0), tmpBasis[1], tmpBasis[2], tmpDomMax, GetDomain(1, 2)),
                    2 => new IwPlane(_obb.Evaluate(0.0, 0.0, 0.0), tmpBasis[0], tmpBasis[2], tmpDomMax, GetDomain(0, 2)),
                    3 => new IwPlane(_obb.Evaluate(0.0, 1.0, 0.0), tmpBasis[2], tmpBasis[0], tmpDomMax, GetDomain(2, 0)),
                    4 => new IwPlane(_obb.Evaluate(0.0, 0.0, 0.0), tmpBasis[1], tmpBasis[0], tmpDomMax, GetDomain(1, 0)),
                    5 => new IwPlane(_obb.Evaluate(0.0, 0.0, 1.0), tmpBasis[0], tmpBasis[1], tmpDomMax, GetDomain(0, 1)),
                    _ => null,
                };

                // Out-of-range face numbers give a null plane, and that null is cached under its
                // index too.
                _obbFaces[index] = face;
                return face;
            }

            /// <summary>
            /// Returns null for an index that is not an edge; otherwise returns the cached segment
            /// or builds it from two box corners.
            /// </summary>
            public IwLine GetOBBEdge(OBBSubEntIndex index)
            {

                if (!index.IsEdge())
                {
                    return null;
                }

                if (_obbEdges.TryGetValue(index, out IwLine edge))
                {
                    return edge;
                }

                int f1 = index.Face1.Value;
                int f2 = index.Face2.Value;

                // The two faces fix two parameters at 0 or 1 and the segment runs 0 to 1 along the
                // third, matching the corner table above.
                edge = f1 switch
                {
                    0 => f2 switch
                    {
                        2 => CurveCreation.CreateLineSegment(_obb.Evaluate(0.0, 0.0, 0.0), _obb.Evaluate(0.0, 0.0, 1.0)),
                        3 => CurveCreation.CreateLineSegment(_obb.Evaluate(0.0, 1.0, 0.0), _obb.Evaluate(0.0, 1.0, 1.0)),
                        4 => CurveCreation.CreateLineSegment(_obb.Evaluate(0.0, 0.0, 0.0), _obb.Evaluate(0.0, 1.0, 0.0)),
                        5 => CurveCreation.CreateLineSegment(_obb.Evaluate(0.0, 0.0, 1.0), _obb.Evaluate(0.0, 1.0, 1.0)),
                        _ => null
                    },
                    1 => f2 switch
                    {
                        2 => CurveCreation.CreateLineSegment(_obb.Evaluate(1.0, 0.0, 0.0), _obb.Evaluate(1.0, 0.0, 1.0)),
                        3 => CurveCreation.CreateLineSegment(_obb.Evaluate(1.0, 1.0, 0.0), _obb.Evaluate(1.0, 1.0, 1.0)),
                        4 => CurveCreation.CreateLineSegment(_obb.Evaluate(1.0, 0.0, 0.0), _obb.Evaluate(1.0, 1.0, 0.0)),
                        5 => CurveCreation.CreateLineSegment(_obb.Evaluate(1.0, 0.0, 1.0), _obb.Evaluate(1.0, 1.0, 1.0)),
                        _ => null
                    },
                    2 => f2 switch
                    {
                        4 => CurveCreation.CreateLineSegment(_obb.Evaluate(0.0, 0.0, 0.0), _obb.Evaluate(1.0, 0.0, 0.0)),
                        5 => CurveCreation.CreateLineSegment(_obb.Evaluate(0.0, 0.0, 1.0), _obb.Evaluate(1.0, 0.0, 1.0)),
                        _ => null
                    },
                    3 => f2 switch
                    {
                        4 => CurveCreation.CreateLineSegment(_obb.Evaluate(0.0, 1.0, 0.0), _obb.Evaluate(1.0, 1.0, 0.0)),
                        5 => CurveCreation.CreateLineSegment(_obb.Evaluate(0.0, 1.0, 1.0), _obb.Evaluate(1.0, 1.0, 1.0)),
                        _ => null
                    },
                    _ => null
                };

                // Combinations missing from the table, such as reversed pairs, are cached as null.
                _obbEdges[index] = edge;
                return edge;
            }

            /// <summary>
            /// Returns null for an index that is not a corner; Face1, Face2 and Face3 choose 0 or 1
            /// for the first, second and third box parameter.
            /// </summary>
            public IwVector3d? GetOBBVertex(OBBSubEntIndex index)
            {

                if (!index.IsVertex())
                {
                    return null;
                }

                if (_obbVertices.TryGetValue(index, out IwVector3d vert))
                {
                    return vert;
                }

                int f1 = index.Face1.Value;
                int f2 = index.Face2.Value;
                int f3 = index.Face3.Value;

                // IsVertex already limits each slot to its pair, so the zero-vector fallbacks
                // cannot be reached through this method.
                vert = f1 switch
                {
                    0 => f2 switch
                    {
                        2 => f3 switch
                        {
                            4 => _obb.Evaluate(0.0, 0.0, 0.0),
                            5 => _obb.Evaluate(0.0, 0.0, 1.0),
                            _ => IwVector3d.Zero
                        },
                        3 => f3 switch
                        {
                            4 => _obb.Evaluate(0.0, 1.0, 0.0),
                            5 => _obb.Evaluate(0.0, 1.0, 1.0),
                            _ => IwVector3d.Zero
                        },
                        _ => IwVector3d.Zero
                    },
                    1 => f2 switch
                    {
                        2 => f3 switch
                        {
                            4 => _obb.Evaluate(1.0, 0.0, 0.0),
                            5 => _obb.Evaluate(1.0, 0.0, 1.0),
                            _ => IwVector3d.Zero
                        },
                        3 => f3 switch
                        {
                            4 => _obb.Evaluate(1.0, 1.0, 0.0),
                            5 => _obb.Evaluate(1.0, 1.0, 1.0),
                            _ => IwVector3d.Zero
                        },
                        _ => IwVector3d.Zero
                    },
                    _ => IwVector3d.Zero
                };

                // Each corner is evaluated once per indexer and served from the dictionary
                // afterwards.
                _obbVertices[index] = vert;
                return vert;
            }
        }

        #endregion
    }
}
