using System;

namespace Teltazo.SolidsSharp.Core;

public readonly partial struct IwPseudoBox
{
    /// <summary>
    /// The world vector from the Min corner to the Max corner.
    /// </summary>
    public IwVector3d DiagonalVector => Max - Min;

    /// <summary>
    /// The eight corners: 0-3 go round the face at the low end of the third axis, 4-7 round the
    /// face at its high end, so corner i and corner i + 4 are joined by an edge.
    /// </summary>
    public void CalcCorners(Span<IwVector3d> corners)
    {
        corners[0] = Evaluate(0.0, 0.0, 0.0);
        corners[1] = Evaluate(1.0, 0.0, 0.0);
        corners[2] = Evaluate(1.0, 1.0, 0.0);
        corners[3] = Evaluate(0.0, 1.0, 0.0);
        corners[4] = Evaluate(0.0, 0.0, 1.0);
        corners[5] = Evaluate(1.0, 0.0, 1.0);
        corners[6] = Evaluate(1.0, 1.0, 1.0);
        corners[7] = Evaluate(0.0, 1.0, 1.0);
    }

    /// <summary>
    /// The six face planes as a point and an outward unit normal: planes 0-2 are the low faces
    /// of the three axes (through the Min corner), 3-5 the high faces (through the Max corner),
    /// the same numbering GetFaceById uses.
    /// </summary>
    public void CalcPlanes(Span<IwVector3d> origins, Span<IwVector3d> normals)
    {
        IwVector3d min = Min, max = Max;
        for (int i = 0; i < 3; i++)
        {
            IwVector3d axis = _basis[i].Unit();
            origins[i] = min;
            normals[i] = -axis;
            origins[i + 3] = max;
            normals[i + 3] = axis;
        }
    }

    /// <summary>
    /// The distance from the point to the box (zero inside it) and the nearest point of the box.
    /// </summary>
    public double DistanceToPoint(in IwVector3d point, out IwVector3d closestPoint)
    {
        IwVector3d local = _basis.ToOrthoBasis(point);
        IwVector3d clamped = new IwVector3d(
            Math.Clamp(local.x, _bbox.Min.x, _bbox.Max.x),
            Math.Clamp(local.y, _bbox.Min.y, _bbox.Max.y),
            Math.Clamp(local.z, _bbox.Min.z, _bbox.Max.z));
        closestPoint = _basis.FromOrthoBasis(clamped);
        return point.DistanceBetween(closestPoint);
    }
}
