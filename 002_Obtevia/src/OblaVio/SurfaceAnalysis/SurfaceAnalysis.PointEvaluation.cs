using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace OblaVio.SurfaceAnalysis;

public static partial class SurfaceAnalysis
{
    /// <summary>
    /// UV parameters of the surface point closest to the given point, or null when none is
    /// found: with useDrop by the kernel's drop at the given tolerance, otherwise by its closest
    /// point search.
    /// </summary>
    private static IwVector2d? ParametersOfPoint(IwSurface surface, in IwVector3d point, double tol, bool useDrop)
    {
        if (useDrop)
            return surface.DropPoint(point, tol);
        surface.ClosestPoint(point, out bool success, out _, out IwVector2d uv);
        return success ? uv : null;
    }

    /// <summary>
    /// The surface's unit normal at the point of the surface closest to the given point; null
    /// when the point cannot be dropped or the normal vanishes there (a pole or an apex).
    /// </summary>
    public static IwVector3d? GetNormalInPoint(this IwSurface surface, in IwVector3d point, double tol = 1e-10,
        bool useDrop = false)
    {
        if (surface == null)
            return null;
        var uv = ParametersOfPoint(surface, point, tol, useDrop);
        if (uv == null)
            return null;
        surface.EvaluateNormal(uv.Value, true, true, out var normal);
        if (normal.IsZeroVector(1e-12))
            return null;
        return normal.Normalize();
    }

    /// <summary>
    /// An orthonormal basis of the surface at the point closest to the given point: the z-axis
    /// along the surface normal and the x-axis along the U derivative. Null when the normal
    /// vanishes there.
    /// </summary>
    public static IwBasis? GetBasisInPoint(this IwSurface surface, in IwVector3d point, double tol = 1e-10,
        bool useDrop = false)
    {
        var uv = ParametersOfPoint(surface, point, tol, useDrop);
        if (uv == null)
            return null;
        return surface.GetBasisAtUV(uv.Value);
    }

    /// <summary>
    /// The basis of GetBasisInPoint at the given UV parameters.
    /// </summary>
    private static IwBasis? GetBasisAtUV(this IwSurface surface, in IwVector2d uv)
    {
        surface.EvaluateNormal(uv, true, true, out var normal);
        if (normal.IsZeroVector(1e-12))
            return null;
        normal = normal.Normalize();
        var step = System.Math.Max(surface.NaturalUVDomain.DiagonalVector.x * 1e-6, 1e-9);
        var xDir = (surface.EvaluatePoint(new IwVector2d(uv.x + step, uv.y)) -
                    surface.EvaluatePoint(new IwVector2d(uv.x - step, uv.y))).ProjectToPlane(normal);
        if (xDir.IsZeroVector(1e-14))
            normal.MakeUnitOrthoVectors(null, out _, out xDir, out _);
        xDir = xDir.Normalize();
        var yDir = normal.CrossProduct(xDir);
        return new IwBasis(xDir, yDir, normal);
    }

    /// <summary>
    /// Distance between the point and the surface; signed, it is positive on the side the
    /// surface normal points to.
    /// </summary>
    public static double DistanceToPoint(this IwSurface surface, IwVector3d point, bool useDrop = false,
        bool signed = false)
    {
        var uv = ParametersOfPoint(surface, point, 1e-10, useDrop);
        if (uv == null)
            return double.MaxValue;
        var onSurface = surface.EvaluatePoint(uv.Value);
        var distance = onSurface.DistanceBetween(point);
        if (!signed)
            return distance;
        surface.EvaluateNormal(uv.Value, true, true, out var normal);
        return (point - onSurface).Dot(normal) < 0 ? -distance : distance;
    }

    /// <summary>
    /// Distance between the point and the surface, positive on the side the normal points to.
    /// </summary>
    public static double SignedDistanceToPoint(this IwSurface surface, IwVector3d point, bool useDrop = false) =>
        surface.DistanceToPoint(point, useDrop, true);

    /// <summary>
    /// The surface point at the given parameters.
    /// </summary>
    public static IwVector3d PointAt(this IwSurface surface, double u, double v) =>
        surface.EvaluatePoint(new IwVector2d(u, v));

    /// <summary>
    /// The unit surface normal at the given parameters.
    /// </summary>
    public static IwVector3d NormalAt(this IwSurface surface, double u, double v)
    {
        surface.EvaluateNormal(new IwVector2d(u, v), true, true, out var normal);
        return normal.Normalize();
    }

    /// <summary>
    /// The transform that carries the first sample set's surface onto the second's. Samples of
    /// both surfaces are taken in one and the same space, so it is the identity; there is none
    /// when either set is empty or no pair of sampled normals is parallel within the angle.
    /// </summary>
    private static bool TryGetTransform(double angleTolDegrees, List<(IwVector3d point, IwVector3d normal)> samples,
        List<(IwVector3d point, IwVector3d normal)> samplesOther, out TransformSRT transform)
    {
        transform = TransformSRT.Identity();
        if (samples.Count == 0 || samplesOther.Count == 0)
            return false;
        foreach (var (_, normal) in samples)
        {
            foreach (var (_, otherNormal) in samplesOther)
            {
                if (normal.IsParallelTo(otherNormal, angleTolDegrees) || (-normal).IsParallelTo(otherNormal, angleTolDegrees))
                    return true;
            }
        }
        return false;
    }
}
