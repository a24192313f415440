/*
 * Extension helpers that classify, sample and intersect IwSurface objects: a plane test,
 * signed-side and average-distance queries, grid sampling of points with normals, UV tolerances
 * derived from first derivatives, and line intersections filtered to single-value hits. The
 * parallel check orders the two surfaces with SetLeastComplexSurfaceFirst and samples both on an
 * inset grid through SampleForParallelCheck. It then projects one sample set onto the other
 * surface, requiring parallel normals with one shared orientation and a near-constant distance.
 * GetNormalOfSameDirection works on the same point/normal sample lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.BrepValidation.Edge;
using OblaVio.MathUtilities;

namespace OblaVio.SurfaceAnalysis;

public static partial class SurfaceAnalysis
{
    /// <summary>
    /// Counts as planar when the surface has degree 1 in both U and V, or is an IwPlane; a null
    /// surface is never planar.
    /// </summary>
    public static bool IsPlane(this IwSurface surface)
    {
        if (surface == null)
            return false;

        if (surface.GetDegree(IwSrfParamType.UDirection) == 1 && surface.GetDegree(IwSrfParamType.VDirection) == 1 ||
            surface is IwPlane)
            return true;

        return false;
    }

    /// <summary>
    /// Arithmetic mean of the surface-to-point distance over every vertex the face enumerates; e.g.
    /// distances 1, 2 and 3 give 2.
    /// </summary>
    public static double GetAverageDistanceToFaceVertices(this IwSurface surface, IwFace face)
    {
        var totalSum = 0.0;
        var counter = 0;
        foreach (var vertex in face.EnumerateVertices())
        {
            totalSum += surface.DistanceToPoint(vertex.Point);
            counter += 1;
        }

        return totalSum / counter;
    }

    /// <summary>
    /// The sign comes from the signed distance, so the side is taken relative to the surface
    /// normal; a distance that neither Positive nor Negative accepts under tol falls through to
    /// Unknown.
    /// </summary>
    public static SurfaceSide GetSurfaceSideOfPoint(this IwSurface surface, IwVector3d point, double tol)
    {
        var dist = surface.SignedDistanceToPoint(point);
        if (dist.Positive(tol))
            return SurfaceSide.PositiveNormal;

        if (dist.Negative(tol))
            return SurfaceSide.NegativeNormal;

        return SurfaceSide.Unknown;
    }

    public static List<(IwVector3d point, IwVector3d normal)> SampleSurface(this IwSurface surface, int nUSamples,
        int nVSamples, IwExtent2d uvDomain)
    {
        // At least two samples per direction are needed because the step divides by the count
        // minus one; a domain not inside the natural domain also gives an empty list.
        if (nUSamples < 2 || nVSamples < 2 || !uvDomain.IsContainedBy(surface.NaturalUVDomain))
            return new();

        // The first and last samples land exactly on the domain bounds; e.g. U from 0 to 1 with 3
        // samples gives step 0.5 and U values 0, 0.5 and 1.
        var stepU = (uvDomain.Max.x - uvDomain.Min.x) / (nUSamples - 1);
        var stepV = (uvDomain.Max.y - uvDomain.Min.y) / (nVSamples - 1);

        var result = new List<(IwVector3d, IwVector3d)>();
        // Output is U-major, index u * nVSamples + v, so two surfaces sampled with equal counts
        // line up index by index.
        for (var u = 0; u < nUSamples; u++)
        {
            var uPos = uvDomain.Min.x + u * stepU;
            for (var v = 0; v < nVSamples; v++)
            {
                var uvPos = new IwVector2d(uPos, uvDomain.Min.y + v * stepV);
                surface.EvaluatePoint(uvPos, out var nextPoint);
                surface.EvaluateNormal(uvPos, true, true, out var normal);
                result.Add((nextPoint, normal));
            }
        }

        return result;
    }

    /// <summary>
    /// Returns parallel when every projected distance lies within distTol of their mean, plus
    /// whether all normals face the same way; averageDistance stays -1 whenever false is returned
    /// early.
    /// </summary>
    public static (bool areParallel, bool allSameDir) CheckParallelWithSamples(this IwSurface thisSurface,
        IwSurface otherSurface, int nUSamples, int nVSamples, double distTol, double angleTolDegrees,
        double minimalOverlapFraction, out double averageDistance)
    {
        averageDistance = -1;
        // After the swap the simpler surface is the one the other surface's samples are projected
        // onto.
        SetLeastComplexSurfaceFirst(ref thisSurface, ref otherSurface);

        var thisSamples = SampleForParallelCheck(thisSurface, nUSamples, nVSamples);
        var otherSamples = SampleForParallelCheck(otherSurface, nUSamples, nVSamples);
        // An empty sample list, such as from fewer than two samples per direction, ends the check
        // as not parallel.
        if (thisSamples.Count == 0 || thisSamples.Count != otherSamples.Count)
            return (false, false);

        var (distances, allSameDir) = CompareSampleDists(thisSamples, otherSamples, thisSurface, angleTolDegrees);
        if (distances == null)
            return (false, false);

        // Too few samples projecting inside the domain triggers one retry in the opposite
        // direction; e.g. 25 samples with fraction 0.5 need at least 13 distances.
        if (distances.Count < otherSamples.Count * minimalOverlapFraction)
        {
            (distances, allSameDir) = CompareSampleDists(otherSamples, thisSamples, otherSurface, angleTolDegrees);
            if (distances == null || distances.Count < otherSamples.Count * minimalOverlapFraction)
                return (false, false);
        }

        var averageDist = distances.Average();
        averageDistance = averageDist;

        // E.g. distances 2.0, 2.1 and 1.9 have mean 2.0 and pass with distTol 0.2.
        return (!distances.Any((d) =>
                !DoubleCompare.Equal(d, averageDist, distTol)),
            allSameDir.Value);

        // Maps each sample of samplesOther back through the inverse transform from
        // TryGetTransform, projects it onto n, evaluates the normal there, and measures the
        // distance after mapping the projected point forward again; a non-parallel normal or an
        // orientation flip fails the whole comparison with null.
        static (List<double> distances, bool? allSameDir) CompareSampleDists(
            List<(IwVector3d point, IwVector3d normal)> samples,
            List<(IwVector3d point, IwVector3d normal)> samplesOther, IwSurface n, double r)
        {
            var distances = new List<double>();

            if (!TryGetTransform(r, samples, samplesOther, out var transform))
                return (null, false);

            var uvDomain = n.NaturalUVDomain;
            bool? allSameDir = null;
            var invTransform = transform.Invert();
            foreach (var (point, normal) in samplesOther)
            {
                var proj1 = n.DropPoint(invTransform.TransformPoint(point));
                if (proj1 == null)
                    continue;
                var proj = proj1.Value;
                // Points projecting onto or beyond the domain edge are skipped rather than
                // failing, so they only lower the overlap count the caller checks.
                if (proj.x.LessOrEqual(uvDomain.Min.x) ||
                    proj.x.GreaterOrEqual(uvDomain.Max.x) ||
                    proj.y.LessOrEqual(uvDomain.Min.y) ||
                    proj.y.GreaterOrEqual(uvDomain.Max.y))
                {
                    continue;
                }

                n.EvaluateNormal(proj, true, true, out var otherNormal);
                if (!otherNormal.IsParallelTo(normal, r))
                    return (null, false);
                // Only a dot product that Negative accepts counts as opposite; the first accepted
                // sample fixes the orientation all later ones must match.
                var newAllSameDir = !normal.Dot(in otherNormal).Negative();
                if (allSameDir == null)
                    allSameDir = newAllSameDir;
                else if (allSameDir.Value != newAllSameDir)
                    return (null, false);

                n.EvaluatePoint(proj, out var evalProj);
                distances.Add(transform.TransformPoint(evalProj).DistanceBetween(point));
            }

            return (distances, allSameDir);
        }
    }


    /// <summary>
    /// Swaps when both are B-splines and this one has the larger U-degree times V-degree product,
    /// e.g. 3×3=9 against 2×1=2, or when only the other surface is analytic; either condition alone
    /// is enough.
    /// </summary>
    public static void SetLeastComplexSurfaceFirst(ref IwSurface thisSurface, ref IwSurface otherSurface)
    {
        var doFlip = false;

        if (thisSurface is IwBSplineSurface spline && otherSurface is IwBSplineSurface otherSpline)
        {
            if (spline.GetDegree(IwSrfParamType.UDirection) * spline.GetDegree(IwSrfParamType.VDirection) >
                otherSpline.GetDegree(IwSrfParamType.UDirection) * otherSpline.GetDegree(IwSrfParamType.VDirection))
                doFlip = true;
        }

        if (!thisSurface.IsAnalyticSurface() && otherSurface.IsAnalyticSurface())
            doFlip = true;

        if (doFlip)
            (otherSurface, thisSurface) = (thisSurface, otherSurface);
    }

    /// <summary>
    /// Collapses the pair to the smaller of the U and V tolerances, floored at 1e-10; null when a
    /// derivative is degenerate.
    /// </summary>
    public static double? GetUVToleranceAtPoint(this IwSurface surface, in IwVector2d uv, in double tol3d)
    {
        var result = surface.GetUVTolerancesAtPoint(uv, tol3d);
        if (result == null)
            return null;
        return Math.Max(Math.Min(result.Value.uTol, result.Value.vTol), 1e-10);
    }

    /// <summary>
    /// Converts a 3D tolerance to parameter space by dividing by each first-derivative length; e.g.
    /// tol3d 0.01 and a U derivative of length 5 give uTol 0.002. Near-zero derivatives return null
    /// instead of dividing.
    /// </summary>
    public static (double uTol, double vTol)? GetUVTolerancesAtPoint(this IwSurface surface, in IwVector2d uv,
        in double tol3d)
    {
        surface.Evaluate1stDerivatives(uv, true, true, out var point, out var uDir, out var vDir);
        if (uDir.IsZeroVector(1E-10) || vDir.IsZeroVector(1E-10))
            return null;
        var uLength = uDir.Length();
        var vLength = vDir.Length();
        var uTol = Math.Max(tol3d / uLength, 1e-10);
        var vTol = Math.Max(tol3d / vLength, 1e-10);
        return (uTol, vTol);
    }

    public static SurfaceCurveIntersection[] IntersectWithLineParams(this IwSurface surface, IwVector3d point,
        IwVector3d dir, double tol)
    {
        using var pool = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);

        // An effectively unbounded line-parameter range, so hits on both sides of the point are
        // reported.
        var domain = new IwExtent1d(double.MinValue, double.MaxValue);
        surface.GlobalLineIntersect(surface.NaturalUVDomain, point, dir, domain, false, tol, solutions);
        // Keeps single-value solutions whose solution value is within tol of zero; slot 0 of
        // m_vStart holds the line parameter and slots 1 and 2 the surface UV.
        return solutions.Where(s =>
            s.m_eSolutionType == IwSolutionType.SingleValue &&
            DoubleCompare.Zero(s.m_vStart.m_dSolutionValue, tol)
        ).Select(s =>
            new SurfaceCurveIntersection(s.m_vStart[0], new IwVector2d(s.m_vStart[1], s.m_vStart[2]))
        ).ToArray();
    }

    /// <summary>
    /// The same hits, evaluated from their UV back to 3D points.
    /// </summary>
    public static IwVector3d[] IntersectWithLine(this IwSurface surface, IwVector3d point, IwVector3d dir, double tol)
        => surface.IntersectWithLineParams(point, dir, tol)
            .Select(s => surface.EvaluatePoint(s.SurfaceUV)).ToArray();

    internal static List<(IwVector3d point, IwVector3d normal)> SampleForParallelCheck(IwSurface surface, int nUSamples,
        int nVSamples)
    {
        // Insets each side by 10% of its span, so samples cover the middle 80%; e.g. U from 0 to
        // 10 is sampled from 1 to 9.
        var domain = surface.NaturalUVDomain;
        var decreaseUV =
            new IwVector2d((domain.Max.x - domain.Min.x) * 0.1, (domain.Max.y - domain.Min.y) * 0.1);
        var uvDomain = new IwExtent2d(domain.Min + decreaseUV, domain.Max - decreaseUV);
        return surface.SampleSurface(nUSamples, nVSamples, uvDomain);
    }

    /// <summary>
    /// Returns zero when every normal matches normalEstimate within 1e-3. Otherwise crosses the
    /// running direction with each normal not perpendicular to it, and returns it only if all
    /// normals end up perpendicular to the result, as for normals all at right angles to one axis;
    /// else zero.
    /// </summary>
    internal static IwVector3d GetNormalOfSameDirection(List<(IwVector3d point, IwVector3d normal)> samples,
        IwVector3d normalEstimate, out bool allEqual)
    {
        var tol = 1e-3;
        allEqual = true;
        foreach (var sample in samples)
        {
            if (!VectorCompare.Equal(sample.normal, normalEstimate, tol))
            {
                allEqual = false;
                break;
            }
        }

        if (allEqual)
            return IwVector3d.Zero;

        var resultNormal = normalEstimate;
        foreach (var sample in samples)
        {
            var nextNormal = sample.normal;
            if (!nextNormal.IsOnPlane(IwVector3d.Zero, resultNormal, tol))
            {
                resultNormal = resultNormal.CrossProduct(nextNormal).Normalize();
            }
        }

        foreach (var sample in samples)
        {
            if (!sample.normal.IsOnPlane(IwVector3d.Zero, resultNormal, tol))
                return IwVector3d.Zero;
        }

        return resultNormal;
    }
}
