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

    /// <summary>An edit scope of the curve (edits inside it are reported when it ends).</summary>
    public IwAObject.EditScoper CreateEditScope() => new IwAObject.EditScoper(this);

    /// <summary>
    /// Tests whether the curve is the cross section of a fillet: a planar curve that turns
    /// one way between its ends. A circular arc (number 1, as IW_FSG_CIRCULAR) gives its
    /// radius as rdEndTangentDelta and 1 as rdShape, the frame of the arc (origin at the
    /// centre, x towards the start, y along the start tangent); any other such curve (number
    /// 3, a blend curve) gives 0 and the ratio of its middle's distance from the chord to that
    /// of the tangents' intersection as rdShape, the frame at the start (x along the start
    /// tangent, y into the plane towards the curve). rdFractionalDistance is the chord length.
    /// Straight curves are not fillet sections.
    /// </summary>
    public void TestForFilletCrossSection(double dTolerance, out bool rbIsFillet, out int rlCrossSectionNumber,
        out double rdFractionalDistance, out double rdEndTangentDelta, out double rdShape, ref IwAxis2Placement rStart)
    {
        rbIsFillet = false;
        rlCrossSectionNumber = 0;
        rdFractionalDistance = 0.0;
        rdEndTangentDelta = 0.0;
        rdShape = 0.0;
        IwExtent1d interval = NaturalInterval;
        Evaluate1st(interval.Min, false, out IwVector3d p0, out IwVector3d t0);
        Evaluate1st(interval.Max, true, out IwVector3d p1, out IwVector3d t1);
        IwVector3d chord = p1 - p0;
        double chordLength = chord.Length();
        if (chordLength <= dTolerance || !(t0.Length() > 0.0) || !(t1.Length() > 0.0))
            return;

        const int count = 24;
        var samples = new List<IwVector3d>(count + 1);
        for (int i = 0; i <= count; i++)
        {
            EvaluatePoint(interval.Evaluate((double)i / count), out IwVector3d p);
            samples.Add(p);
        }
        // Straight: every sample on the chord.
        IwVector3d chordUnit = chord * (1.0 / chordLength);
        double lineDeviation = 0.0;
        foreach (var p in samples)
        {
            IwVector3d offset = p - p0;
            lineDeviation = Math.Max(lineDeviation, (offset - chordUnit * offset.Dot(chordUnit)).Length());
        }
        if (lineDeviation <= dTolerance)
            return;

        // The plane through the start, the chord and the sample farthest from it.
        IwVector3d normal = new IwVector3d(0.0, 0.0, 0.0);
        double farthest = 0.0;
        foreach (var p in samples)
        {
            IwVector3d n = chord.CrossProduct(p - p0);
            double length = n.Length();
            if (length > farthest)
            {
                farthest = length;
                normal = n;
            }
        }
        if (!(farthest > 0.0))
            return;
        normal = normal * (1.0 / farthest);
        foreach (var p in samples)
            if (Math.Abs((p - p0).Dot(normal)) > dTolerance)
                return;

        // Turning one way: the tangents' turn about the normal keeps its sign.
        double previousSign = 0.0;
        for (int i = 0; i <= count; i++)
        {
            Evaluate2nd(interval.Evaluate((double)i / count), i == count, out _, out IwVector3d d1, out IwVector3d d2);
            double turn = d1.CrossProduct(d2).Dot(normal);
            if (Math.Abs(turn) <= 1e-12 * Math.Pow(d1.Length(), 3) / Math.Max(chordLength, 1e-300))
                continue;
            double sign = Math.Sign(turn);
            if (previousSign != 0.0 && sign != previousSign)
                return;
            previousSign = sign;
        }

        rdFractionalDistance = chordLength;
        IwAxis2Placement circleFrame = new IwAxis2Placement(false);
        IwGeometryUtilities.CircleFromPointsTangents(p0, t0, p1, t1, 2.0, out bool isCircle, ref circleFrame, out double radius,
            out _, out _);
        if (isCircle)
        {
            IwVector3d center = circleFrame.Origin;
            bool onCircle = true;
            foreach (var p in samples)
            {
                if (Math.Abs(p.DistanceBetween(center) - radius) > dTolerance)
                {
                    onCircle = false;
                    break;
                }
            }
            if (onCircle)
            {
                rbIsFillet = true;
                rlCrossSectionNumber = 1;
                rdEndTangentDelta = radius;
                rdShape = 1.0;
                rStart = circleFrame;
                return;
            }
        }

        // A blend curve: the shoulder ratio of the middle against the tangents' corner.
        IwVector3d x = t0.Unit();
        IwVector3d y = normal.CrossProduct(x);
        if ((samples[count / 2] - p0).Dot(y) < 0.0)
            y = -y;
        IwVector3d midChord = (p0 + p1) * 0.5;
        double middleHeight = (samples[count / 2] - midChord).Length();
        double shape = 0.0;
        if (IwGeometryUtilities.LineLineIntersect(p0, p0 + t0, p1, p1 + t1, 1e-9 * (1.0 + chordLength), out IwVector3d corner))
        {
            double cornerHeight = (corner - midChord).Length();
            if (cornerHeight > 0.0)
                shape = middleHeight / cornerHeight;
        }
        rbIsFillet = true;
        rlCrossSectionNumber = 3;
        rdEndTangentDelta = 0.0;
        rdShape = shape;
        rStart = new IwAxis2Placement(p0, x, y);
    }

    /// <summary>
    /// The normal of the plane a curve nearly lies in: the least-spread direction of its
    /// samples (sixteen per knot span). False when the curve is (nearly) straight or a point,
    /// so no plane is defined.
    /// </summary>
    public bool ApproximateQuasiPlanarCurvePlaneNormal(out IwVector3d rNormal)
    {
        rNormal = new IwVector3d(0.0, 0.0, 1.0);
        IwExtent1d interval = NaturalInterval;
        var knots = new List<double>();
        GetKnots(knots);
        var breaks = new List<double> { interval.Min };
        foreach (double knot in knots)
            if (knot > interval.Min && knot < interval.Max && knot > breaks[^1])
                breaks.Add(knot);
        breaks.Add(interval.Max);
        var samples = new List<IwVector3d>();
        for (int span = 0; span + 1 < breaks.Count; span++)
        {
            for (int i = 0; i < 16; i++)
            {
                EvaluatePoint(breaks[span] + (breaks[span + 1] - breaks[span]) * i / 16.0, out IwVector3d p);
                samples.Add(p);
            }
        }
        EvaluatePoint(interval.Max, out IwVector3d last);
        samples.Add(last);
        if (!IwGeometryUtilities.BestFitLine(samples, out IwVector3d linePoint, out IwVector3d direction))
            return false;
        double spread = 0.0, across = 0.0;
        foreach (IwVector3d p in samples)
        {
            IwVector3d offset = p - linePoint;
            double along = offset.Dot(direction);
            spread = Math.Max(spread, Math.Abs(along));
            across = Math.Max(across, (offset - direction * along).Length());
        }
        if (!(spread > 0.0) || across <= 1e-9 * spread)
            return false;
        if (!IwGeometryUtilities.BestFitPlane(samples, null, out IwVector3d normal, out _))
            return false;
        rNormal = normal.Unit();
        return true;
    }
}
