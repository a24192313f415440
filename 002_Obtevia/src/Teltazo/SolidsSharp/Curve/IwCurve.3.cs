using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve;

/// <summary>
/// Helpers of the procedural curves (curves evaluated from other geometry: iso curves, offsets,
/// projections, deformed and user-defined curves): derivatives by finite differences, spline
/// approximation to a size-relative tolerance, and transforms with an optional scale.
/// </summary>
public abstract partial class IwCurve
{
    /// <summary>
    /// Fills the derivatives of orders firstOrder..lNumDerivatives of aPointAndDerivatives by
    /// finite differences of EvaluatePoint. The stencil of order k is centred on the parameter
    /// and slid inside the natural interval near its ends; its step is the interval length times
    /// 10^(-16/(k+2)), which balances truncation against round-off.
    /// </summary>
    protected void FillDerivativesByDifferences(double dParameter, int firstOrder, int lNumDerivatives,
        Span<IwVector3d> aPointAndDerivatives)
    {
        if (lNumDerivatives < firstOrder)
            return;
        IwExtent1d interval = NaturalInterval;
        double length = interval.Length;
        bool bounded = length > 0.0 && !double.IsInfinity(length) && !double.IsNaN(length);
        if (!bounded)
            length = Math.Max(1.0, Math.Abs(dParameter));

        for (int k = Math.Max(firstOrder, 1); k <= lNumDerivatives; k++)
        {
            double h = length * Math.Pow(10.0, -16.0 / (k + 2));
            if (bounded && k * h > length)
                h = length / k;

            // Samples at t + (c - j) h, j = 0..k: centred (c = k/2) unless an end is closer.
            double c = 0.5 * k;
            if (bounded)
            {
                double maxC = (interval.Max - dParameter) / h;
                double minC = k - (dParameter - interval.Min) / h;
                if (c > maxC)
                    c = maxC;
                if (c < minC)
                    c = minC;
            }

            IwVector3d sum = new IwVector3d(0.0, 0.0, 0.0);
            double binomial = 1.0;
            for (int j = 0; j <= k; j++)
            {
                EvaluatePoint(dParameter + (c - j) * h, out IwVector3d sample);
                double sign = (j % 2 == 0) ? 1.0 : -1.0;
                sum = sum + sample * (sign * binomial);
                binomial = binomial * (k - j) / (j + 1);
            }
            aPointAndDerivatives[k] = sum * (1.0 / Math.Pow(h, k));
        }
    }

    /// <summary>
    /// The tolerance a procedural curve is approximated to when a spline form is asked for:
    /// a millionth of its approximate length, at least 1e-10.
    /// </summary>
    protected double ProceduralApproximationTolerance()
    {
        IwExtent1d interval = NaturalInterval;
        double length = ApproximateLength(interval, 9);
        return Math.Max(1e-6 * length, 1e-10);
    }

    /// <summary>
    /// Cubic Hermite approximation of the curve over its natural interval, with its knots as
    /// break parameters, to ProceduralApproximationTolerance.
    /// </summary>
    protected Obtevia.ManagedObjectPool.Checkout PooledApproximateBySpline(out IwBSplineCurve spline)
    {
        var knots = new List<double>();
        GetKnots(knots);
        return PooledApproximateCurve(IwApproxAlgorithmType.Hermite, knots, ProceduralApproximationTolerance(),
            out _, out spline, false);
    }

    /// <summary>
    /// Cubic Hermite approximation of the curve (see PooledApproximateBySpline); the caller owns it.
    /// </summary>
    protected IwBSplineCurve ApproximateBySpline()
    {
        PooledApproximateBySpline(out IwBSplineCurve spline);
        return spline;
    }

    /// <summary>
    /// The mirror image of the curve through its spline form.
    /// </summary>
    protected IwCurve CreateMirrorCurveThroughSpline(in IwAxis2Placement mirrorPlane)
    {
        IwBSplineCurve spline = GetNURBS(true);
        return spline?.CreateMirrorCurve(mirrorPlane);
    }

    /// <summary>
    /// The projection of the curve onto a plane, through its spline form.
    /// </summary>
    protected void CreatePlaneProjectionThroughSpline(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
        IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
    {
        rpProjectedCurve = null;
        IwBSplineCurve spline = GetNURBS(true);
        spline?.CreatePlaneProjection(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
            rProjDirOrCenterOfProj, out rpProjectedCurve);
    }

    /// <summary>
    /// A point under a transform with an optional scale: scaled component-wise, then rotated and
    /// moved by the placement (the order of IwNurbsCurve.Transform and IwLine.Transform).
    /// </summary>
    protected static IwVector3d TransformPointWithScale(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale, IwVector3d point)
    {
        if (cpOptScale.HasValue)
            point = point.Multiply(cpOptScale.Value);
        return crRotateNMove.TransformPoint(point);
    }

    /// <summary>
    /// A vector under a transform with an optional scale: scaled component-wise, then rotated.
    /// </summary>
    protected static IwVector3d TransformVectorWithScale(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale, IwVector3d vector)
    {
        if (cpOptScale.HasValue)
            vector = vector.Multiply(cpOptScale.Value);
        return crRotateNMove.TransformVector(vector);
    }
    /// <summary>
    /// The unit vector u = w/|w| and its derivatives up to the second, from w and its
    /// derivatives: with s = |w|, s' = u.w', u' = (w' - u s')/s,
    /// s'' = (w'.w' + w.w'')/s - s'^2/s, u'' = (w'' - 2u's' - u s'')/s. A zero w gives zero.
    /// </summary>
    protected static void UnitVectorDerivatives(ReadOnlySpan<IwVector3d> w, int lNumDerivatives, Span<IwVector3d> u)
    {
        double s = w[0].Length();
        if (!(s > 0.0))
        {
            for (int k = 0; k <= lNumDerivatives; k++)
                u[k] = new IwVector3d(0.0, 0.0, 0.0);
            return;
        }
        u[0] = w[0] * (1.0 / s);
        if (lNumDerivatives < 1)
            return;
        double s1 = u[0].Dot(w[1]);
        u[1] = (w[1] - u[0] * s1) * (1.0 / s);
        if (lNumDerivatives < 2)
            return;
        double s2 = (w[1].Dot(w[1]) + w[0].Dot(w[2])) / s - s1 * s1 / s;
        u[2] = (w[2] - u[1] * (2.0 * s1) - u[0] * s2) * (1.0 / s);
    }

    /// <summary>
    /// The factor and orientation of a transform with an optional scale when it is a similarity:
    /// the common length of the images of the unit axes (0 when they differ or are not
    /// orthogonal) and whether it reverses orientation.
    /// </summary>
    protected static double SimilarityFactor(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale, out bool rbReflects)
    {
        IwVector3d e1 = TransformVectorWithScale(crRotateNMove, cpOptScale, new IwVector3d(1.0, 0.0, 0.0));
        IwVector3d e2 = TransformVectorWithScale(crRotateNMove, cpOptScale, new IwVector3d(0.0, 1.0, 0.0));
        IwVector3d e3 = TransformVectorWithScale(crRotateNMove, cpOptScale, new IwVector3d(0.0, 0.0, 1.0));
        double k = e1.Length();
        rbReflects = e1.CrossProduct(e2).Dot(e3) < 0.0;
        double tol = 1e-9 * Math.Max(k, 1e-300);
        if (Math.Abs(e2.Length() - k) > tol || Math.Abs(e3.Length() - k) > tol
            || Math.Abs(e1.Dot(e2)) > tol * k || Math.Abs(e1.Dot(e3)) > tol * k || Math.Abs(e2.Dot(e3)) > tol * k)
            return 0.0;
        return k;
    }

    /// <summary>The point of the curve at the parameter.</summary>
    public IwVector3d EvaluatePoint3d(double dParameter)
    {
        EvaluatePoint(dParameter, out IwVector3d point);
        return point;
    }

    /// <summary>
    /// The unit normal of the curve in the XY plane at the parameter: the tangent turned a
    /// quarter turn counterclockwise about Z (the left side when looking down Z), or the zero
    /// vector where the tangent has no XY part.
    /// </summary>
    public IwVector3d EvaluateNormalVector(double dParameter)
    {
        Evaluate1st(dParameter, false, out _, out IwVector3d tangent);
        var normal = new IwVector3d(-tangent.y, tangent.x, 0.0);
        double length = normal.Length();
        return length > 1e-14 * (1.0 + tangent.Length()) ? normal * (1.0 / length) : IwVector3d.Zero;
    }
}
