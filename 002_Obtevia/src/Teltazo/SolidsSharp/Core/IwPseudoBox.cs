using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;
using System;

namespace Teltazo.SolidsSharp.Core;

/// <summary>
/// Represents pseudo bounding box described by 3 orthogonal axes and 3 bounding intervals.
/// This is alternative to Axis Aligned BoundingBox, BasisBox or OrientedBoundingBox.
/// XAxis is not necessary parallel to Transf.GetColumnX(), it's length is not normalized,
/// it acts as weighted normal - defines orientation of XY plane of the box and scale of minimal
/// and maximal coordinate along X axis.
/// YAxis defines domain along X and Z direction. ZAxis defines domain along X and Y direction.
/// Since XAxis is not orthonormal, defining such box would require some skewed transformation  
/// matrix or double sided transformation that might complicate local arithmetics and interactions
/// with boxes in olther coordinate systems.
///
/// The main purpose of pseudo box is to allow easier manipulation and arithmetics with bounding boxes.
/// For example, in computing AABB of a shoebox is erroneous, even when shoebox's dimensions are not
/// that skewed, an AABB would be (1.415*min) bigger then this bounding box. In case of recursive
/// methods that need AABB of such elements, initial error will only grow.
/// Another purpose is to allow light aligned bounding boxes that are more suitable for broad scale
/// collision detection / BSP construction and similar, but allow for simpler calculations then OBB's.
/// Pseudo box can represent unbounded set with infinite intervals. For example, the complete
/// cone description may be represented as a single box with X axis towards the tip of the cone,
/// Y axis pointing towards the cone plane and Z axis perpendicilar to the plane of those two. Domain
/// along XAxis would be (-V|R|,-V|1/R|). Domain Along Y axis would be (0.0,-infty). (0.0,+infty).
/// Along Z axis it would be (-?,-infty).
/// A single pseudo box may have infinive intervals along normalized local axis, but basis must remain
/// orthogonal upon construction from the IGA side anyway, and forever in this case.
/// </summary>
public readonly partial struct IwPseudoBox
{
    private readonly IwBasis _basis;
    private readonly IwExtent3d _bbox;

    /// <summary>
    /// Corner at the minimum of all intervals, in global coordinates
    /// </summary>
    public IwVector3d Min => Evaluate(0.0, 0.0, 0.0);

    /// <summary>
    /// Corner at the maximum of all intervals, in global coordinates
    /// </summary>
    public IwVector3d Max => Evaluate(1.0, 1.0, 1.0);

    /// <summary>
    /// Center of the box, in global coordinates
    /// </summary>
    public IwVector3d Mid => Evaluate(0.5, 0.5, 0.5);

    /// <summary>
    /// Checks if the basis of this box is orthogonal
    /// </summary>
    public bool IsOrthogonal()
    {
        return _basis.IsOrthogonal();
    }

    /// <summary>
    /// Constructor
    /// </summary>
    /// <exception cref="IwException"></exception>
    public IwPseudoBox(in IwBasis basis, in IwExtent3d bbox)
    {
        // Every constructor path runs this check, so any derived box (Translate, the expansions,
        // the builder output) throws if its basis is not orthogonal.
        if (!basis.IsOrthogonal())
        {
            throw new IwException("Basis should be orthogonal");
        }

        _basis = basis;
        _bbox = bbox;
    }

    /// <summary>
    /// Computes volume of this pseudo box, based on it's current AABB domains.
    /// </summary>
    public double Volume()
    {
        // The absolute value keeps the volume positive for left-handed bases, whose triple product
        // is negative.
        return Math.Abs(_basis.TripleProdict() * _bbox.Volume());
    }

    /// <summary>
    /// Translates bounding box by shift vector. Shift vector is in global coordinates.
    /// This function calculates vector shift for corresponding Orthogonal Extents.
    /// </summary>
    public IwPseudoBox Translate(in IwVector3d shift)
    {
        // The shift goes through the same projection as points, so the extents are moved in the
        // same scaled local units.
        var shiftInBox = _basis.ToOrthoBasis(shift);
        return new IwPseudoBox(_basis, _bbox.Translate(shiftInBox));
    }

    /// <summary>
    /// Returns the pseudo-box basis
    /// </summary>
    public IwBasis GetBasis()
    {
        return _basis;
    }

    /// <summary>
    /// Returns the local bounding intervals of this box.
    /// </summary>
    public IwExtent3d GetIntervals()
    {
        return _bbox;
    }

    /// <summary>
    /// Evaluates normalized vector, return the point in global coordinate system
    /// </summary>
    public IwVector3d Evaluate(double normalizedX, double normalizedY, double normalizedZ)
    {
        var point = _bbox.Evaluate(normalizedX, normalizedY, normalizedZ);
        return _basis.FromOrthoBasis(point);
    }

    /// <summary>
    /// Creates an array of 6 planes that define the *exterior* bounds of this pseudo-box.
    /// Each face will be bigger than the extents of the domain since each plane is
    /// extended by a 10% margin to be sure to cover all corners when used to test for point/volume annhialation.
    /// </summary>
    public IwPlane[] GetBoundingPlanes()
    {
        Span<IwVector3d> sOrigin = stackalloc IwVector3d[6];
        Span<IwVector3d> sNormal = stackalloc IwVector3d[6];

        CalcPlanes(sOrigin, sNormal);

        var planes = new IwPlane[6];
        var diag_len = DiagonalVector.Length();

        for (var i = 0; i < sOrigin.Length; i++)
        {
            // The plane size is 1.1 times the diagonal so each face covers the whole box face. If
            // any plane fails to be created, the method returns null and no partial array is
            // returned.
            var bNewPlane = IwPrimitiveCreation.CreatePlane(sOrigin[i], sNormal[i], 1.1 * diag_len);//do an extension
            if (bNewPlane == null)
            {
                return null;
            }

            planes[i] = bNewPlane;
        }
        return planes;
    }

    /// <summary>
    /// Checks if pseudo-box contains a point
    /// </summary>
    public bool ContainsPoint3d(in IwVector3d point, double tol)
    {
        //projecting point onto basis;
        var pointInBox = _basis.ToOrthoBasis(point);

        //calculate tolerance in every direction
        IwVector3d toleranceInDirs = new(tol / _basis.XAxis.Length(), tol / _basis.YAxis.Length(), tol / _basis.ZAxis.Length());

        //check containment within orthogonal extents
        return _bbox.ContainsPoint3d(pointInBox, toleranceInDirs);
    }

    /// <summary>
    /// Checks if boxes are disjoint. Faster then Intersect for 1 comparison, but still takes O(n) time.
    /// </summary>
    public bool AreDisjoint(in IwPseudoBox other, double tol = 1e-10)
    {
        return AreDisjoint(other, null, tol);
    }

    /// <summary>
    /// If vector is provided it is a projection vector to project the box in opposing directions
    /// before checking the disjointness to create a silhouette box. the silhouette box has a single
    /// silhouette face and the rest of the faces will disjointen the same way as the silhouette face.
    /// This way the true disjointness is depending on the single silhouette face's disjointness.
    /// </summary>
    public bool AreDisjoint(in IwPseudoBox other, IwVector3d? optProjVector, double tol = 1e-10)
    {
        Span<IwVector3d> sPlaneOrigins = stackalloc IwVector3d[6];
        Span<IwVector3d> sPlaneNormals = stackalloc IwVector3d[6];

        Span<IwVector3d> sCorners = stackalloc IwVector3d[8];

        // A near-zero projection vector falls back to the plain 3D test.
        if (optProjVector != null && !optProjVector.Value.IsZeroVector(1e-10))
        {
            var box0 = ProjectToPlane(optProjVector.Value);
            var box1 = other.ProjectToPlane(optProjVector.Value);

            box0.CalcPlanes(sPlaneOrigins, sPlaneNormals);
            box1.CalcCorners(sCorners);
        }
        else
        {
            CalcPlanes(sPlaneOrigins, sPlaneNormals);
            other.CalcCorners(sCorners);
        }

        // This is a separating-plane test using only this box's face planes. If all corners of the
        // other box lie outside one plane, the boxes are disjoint. Failing every plane returns
        // false, which does not prove that the boxes overlap.
        for (var i = 0; i < 6; i++)
        {
            var planeCoef = -sPlaneOrigins[i].Dot(sPlaneNormals[i]);
            var bOutside = true;
            for (var j = 0; j < 8; j++)
            {
                // A corner within tol of the plane, or inside it, keeps this plane from separating
                // the boxes.
                if (sPlaneNormals[i].Dot(sCorners[j]) + planeCoef < tol)
                {
                    bOutside = false;
                    break;
                }
            }
            if (bOutside)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Computes distance from box to plane. Done by going through all corners of the box and checking signed
    /// distance to the plane. If all distances have the same sign indicate a disjoint box on the same side
    /// of the plane, then minimum is returned. If box intersects plane, or contains planar face, a 
    /// zero distance is always returned.
    /// </summary>
    /// <param name="crPlanePoint">Defines plane together with lPlaneNormal.</param>
    /// <param name="crPlaneNormal">Defines plane together with lPlanePoint.</param>
    public double DistanceToPlane(in IwVector3d crPlanePoint, in IwVector3d crPlaneNormal)
    {
        Span<IwVector3d> sCorners = stackalloc IwVector3d[8];

        CalcCorners(sCorners);

        var lPrevSign = 0;
        var D = -crPlaneNormal.Dot(crPlanePoint);
        // The normal is not normalized, so the returned distance is scaled by its length.
        var lPlaneNormal = new IwVector3d(crPlaneNormal);
        var bInside = false;
        var dMinDist = double.PositiveInfinity;

        for (var i = 0; i < 8; i++)
        {
            var dDist = lPlaneNormal.Dot(sCorners[i]) + D;
            // A distance of exactly 1e-10 falls into neither the negative nor the positive branch,
            // so it counts as touching. Smaller values, including tiny positive ones, are treated
            // as negative.
            if (dDist < 1e-10)
            {
                if (lPrevSign == 1)
                {
                    bInside = true;
                    break;
                }
                else
                {
                    lPrevSign = -1;
                    if (Math.Abs(dDist) < dMinDist)
                    {
                        dMinDist = Math.Abs(dDist);
                    }
                }
            }
            else if (dDist > 1e-10)
            {
                if (lPrevSign == -1)
                {
                    bInside = true;
                    break;
                }
                else
                {
                    lPrevSign = 1;
                    if (Math.Abs(dDist) < dMinDist)
                    {
                        dMinDist = Math.Abs(dDist);
                    }
                }
            }
            else
            {
                bInside = true;
                break;
            }
        }
        if (bInside)
        {
            dMinDist = 0.0;
        }

        return dMinDist;
    }

    /// <summary>
    /// Returns the plane and domain of the face with the given id: ids 0-2 are the faces at the
    /// minimum corner, ids 3-5 the faces at the maximum corner.
    /// </summary>
    public void GetFaceById(int planeId, out IwAxis2Placement plane, out IwExtent2d domain)
    {
        // The discarded lookup still runs the indexer's range check, so planeId must be in 0..5
        // and a larger value throws.
        _ = _basis[planeId % 3];
        var xAxis = _basis[(planeId + 1) % 3];
        var yAxis = _basis[(planeId + 2) % 3];

        var xyz_min = planeId / 3 == 0 ? Evaluate(0.0, 0.0, 0.0) : Evaluate(1.0, 1.0, 1.0);
        var xyz_max = planeId / 3 == 0 ? Evaluate(1.0, 1.0, 1.0) : Evaluate(0.0, 0.0, 0.0);

        // For the minimum-corner faces the in-plane axes are swapped, which flips the orientation
        // so that each face normal points outward.
        if (planeId / 3 == 0)
        {
            var swap = yAxis;
            yAxis = xAxis;
            xAxis = swap;
        }

        plane = new IwAxis2Placement(xyz_min, xAxis, yAxis);

        var pt_on_box_lo = IwGeometryUtilities.PlaneDropPoint(plane, xyz_max);
        // The domain spans from the plane origin at zero to the dropped opposite corner, whichever
        // sign that corner has.
        IwVector2d v2d_min = new(Math.Min(0.0, pt_on_box_lo.x), Math.Min(0.0, pt_on_box_lo.y));
        IwVector2d v2d_max = new(Math.Max(0.0, pt_on_box_lo.x), Math.Max(0.0, pt_on_box_lo.y));

        domain = new IwExtent2d(v2d_min, v2d_max);
    }

    /// <summary>
    /// Expands box by absoulute values along each direction.
    /// </summary>
    /// <param name="expansion">Amount by which to expand in each direction (x, y, and z).</param>
    public IwPseudoBox GetAbsoluteExpanded(double expansion)
    {
        // The expansion is divided per axis for the same reason as in ContainsPoint3d, so that the
        // growth in world units equals the given expansion.
        IwVector3d vExpansion = new(expansion / _basis.XAxis.Length(), expansion / _basis.YAxis.Length(), expansion / _basis.ZAxis.Length()); //recipricols
        return new IwPseudoBox(_basis, _bbox.GetAbsoluteExpanded(vExpansion));
    }

    /// <summary>
    /// Expands box by relative value to it's diagonal
    /// </summary>
    public IwPseudoBox GetRelativeExpanded(double expansionFactor)
    {
        return GetAbsoluteExpanded(DiagonalVector.Length() * expansionFactor);
    }

    /// <summary>
    /// Returns string representing _basis and _bbox of this box.
    /// </summary>
    /// <returns>String representing _basis and _bbox of this box.</returns>
    public override string ToString()
    {
        return string.Format("Basis:\n  {0}\n Intervals:\n  {1}\n", _basis, _bbox);
    }

    public enum DrawOptions { eLines, eLinesWithText }

    public void Draw(DrawOptions drawOptions = DrawOptions.eLines)
    {
        Span<IwVector3d> sCorners = stackalloc IwVector3d[8];

        CalcCorners(sCorners);

        Gfx.DrawPoint(sCorners[0]);
        Gfx.DrawLine(sCorners[0], sCorners[1]);
        Gfx.DrawLine(sCorners[1], sCorners[2]);
        Gfx.DrawLine(sCorners[2], sCorners[3]);
        Gfx.DrawLine(sCorners[3], sCorners[0]);
        Gfx.DrawLine(sCorners[4], sCorners[5]);
        Gfx.DrawLine(sCorners[5], sCorners[6]);
        Gfx.DrawLine(sCorners[6], sCorners[7]);
        Gfx.DrawLine(sCorners[7], sCorners[4]);
        Gfx.DrawLine(sCorners[0], sCorners[4]);
        Gfx.DrawLine(sCorners[1], sCorners[5]);
        Gfx.DrawLine(sCorners[2], sCorners[6]);
        Gfx.DrawLine(sCorners[3], sCorners[7]);
        if (drawOptions == DrawOptions.eLinesWithText)
        {
            var textHeight = 0.00375 * DiagonalVector.Length();
            foreach (var point in sCorners)
            {
                Gfx.DrawString(point.ToStringDecimals(2), new IwAxis2Placement(point), textHeight);
            }
        }
    }

    /// <summary>
    /// Projects the bounding pseudo-box to a new plane
    /// </summary>
    public IwPseudoBox ProjectToPlane(in IwVector3d crProjVector)
    {
        IwVector3d? projBasisX = null;
        Span<IwVector3d> sCorners = stackalloc IwVector3d[8];
        var origin = IwVector3d.Zero;

        var dCurMaxLength = 0.0;

        for (var i = 0; i < 3; i++)
        {
            var projectedBasis = _basis[i].ProjectToPlane(crProjVector);

            // The base X axis is the projected axis with the largest projected extent. The >=
            // comparison lets later axes win ties, and an all-zero length still picks the last
            // axis.
            var dLength = projectedBasis.Length() * (_bbox.Max[i] - _bbox.Min[i]);

            if (dLength >= dCurMaxLength)
            {
                dCurMaxLength = dLength;
                projBasisX = projectedBasis;
            }
        }

        // With crProjVector used as the y reference, the new basis lines up with the projection
        // direction.
        var basis = projBasisX == null ? IwBasis.ForAABB() : IwBasis.FromNormal(projBasisX.Value, crProjVector);

        var builderNew = new IwPseudoBoxBuilder(basis);

        CalcCorners(sCorners);

        for (var i = 0; i < 8; i++)
        {
            // Corners are projected onto the plane through the world origin, not the box's own
            // plane.
            sCorners[i] = sCorners[i].ProjectPointToPlane(origin, crProjVector);
            builderNew.AddPoint(sCorners[i]);
        }

        // Value is always present here, because the builder has just received eight points.
        return builderNew.ToPseudoBox().Value;
    }
}
