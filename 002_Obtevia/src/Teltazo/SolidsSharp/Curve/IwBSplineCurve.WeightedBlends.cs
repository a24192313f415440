using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Weighted averages of splines, blends of swept profiles, end clamping of rails and the
    /// fairing of cross derivatives for blend interpolation.
    /// </summary>
    public partial class IwBSplineCurve
    {
        /// <summary>
        /// The curve dFactor * this + (1 - dFactor) * other: copies of both made compatible (one
        /// degree, this curve's domain, one knot vector) and their homogeneous control points
        /// averaged.
        /// </summary>
        public void CreateByWeightedAverage(IwBSplineCurve other, double dFactor, out IwBSplineCurve rpAveragedCurve)
        {
            rpAveragedCurve = null;
            if (other == null)
            {
                rpAveragedCurve = new IwBSplineCurve(this);
                return;
            }
            var first = new IwBSplineCurve(this);
            var second = new IwBSplineCurve(other);
            second.EditParameterization(first.NaturalInterval);
            IwExtent1d interval = first.NaturalInterval;
            MakeCurvesCompatible(new List<IwBSplineCurve> { first, second }, 1e-12 * (1.0 + Math.Abs(interval.Min) + Math.Abs(interval.Max)));
            var a = new List<IwVector4d>();
            var b = new List<IwVector4d>();
            first.NurbsCurve.MakeCopyOfHControlPoints(a);
            second.NurbsCurve.MakeCopyOfHControlPoints(b);
            if (a.Count != b.Count)
                return;
            var averaged = new List<IwVector4d>(a.Count);
            for (int i = 0; i < a.Count; i++)
                averaged.Add(a[i] * dFactor + b[i] * (1.0 - dFactor));
            var nurb = new IwNurbsCurve(first.NurbsCurve.Degree, new List<double>(first.NurbsCurve.KnotVector), averaged, false);
            rpAveragedCurve = new IwBSplineCurve((byte)Math.Max(first.Dimension, second.Dimension), nurb);
        }

        /// <summary>
        /// Blends two families of swept profiles over the blend interval: at each parameter inside
        /// it the profile is w * forward + (1 - w) * morphed, w = ComputeBlend of the parameter's
        /// place in the interval with the degree and biases (1 at its start, where the profile
        /// carried forward rules, 0 at its end). A missing curve of one family leaves the other's.
        /// The results go to the same index of rpProfiles (grown as needed); parameters outside the
        /// interval are left to other spans.
        /// </summary>
        public static void CombineWeightedCurves(IwExtent1d blendInterval, List<IwBSplineCurve> forwardCurves, List<IwBSplineCurve> morphedCurves,
            int lBlendDegree, double dForwardBias, double dBackwardBias, List<double> parameters, List<IwBSplineCurve> rpProfiles)
        {
            double tol = 1e-12 * (1.0 + Math.Abs(blendInterval.Min) + Math.Abs(blendInterval.Max));
            for (int k = 0; k < parameters.Count; k++)
            {
                double t = parameters[k];
                if (t < blendInterval.Min - tol || t > blendInterval.Max + tol)
                    continue;
                IwBSplineCurve forward = forwardCurves != null && k < forwardCurves.Count ? forwardCurves[k] : null;
                IwBSplineCurve morphed = morphedCurves != null && k < morphedCurves.Count ? morphedCurves[k] : null;
                IwBSplineCurve result;
                if (forward == null && morphed == null)
                    continue;
                if (forward == null)
                    result = new IwBSplineCurve(morphed);
                else if (morphed == null)
                    result = new IwBSplineCurve(forward);
                else
                {
                    double place = blendInterval.Length > 0.0 ? (t - blendInterval.Min) / blendInterval.Length : 0.0;
                    double weight = IwCurve.ComputeBlend(Math.Clamp(place, 0.0, 1.0), lBlendDegree, dForwardBias, dBackwardBias);
                    forward.CreateByWeightedAverage(morphed, weight, out result);
                }
                while (rpProfiles.Count <= k)
                    rpProfiles.Add(null);
                rpProfiles[k] = result;
            }
        }

        /// <summary>
        /// Clamps the rails' knot vectors at both ends (so they start and end at their end
        /// points), then makes ends of different rails that lie within eps of each other
        /// coincide at their average.
        /// </summary>
        public static void ClampCurveEnds(List<IwBSplineCurve> rails, double eps)
        {
            if (rails == null)
                return;
            foreach (IwBSplineCurve rail in rails)
                rail?.ClampEnds();
            for (int i = 0; i < rails.Count; i++)
            {
                for (int endI = 0; endI < 2; endI++)
                {
                    if (rails[i] == null)
                        continue;
                    IwVector3d p = endI == 0 ? rails[i].StartPoint : rails[i].EndPoint;
                    var group = new List<(int rail, int end)> { (i, endI) };
                    IwVector3d sum = p;
                    for (int j = i + 1; j < rails.Count; j++)
                    {
                        if (rails[j] == null)
                            continue;
                        for (int endJ = 0; endJ < 2; endJ++)
                        {
                            IwVector3d q = endJ == 0 ? rails[j].StartPoint : rails[j].EndPoint;
                            if (q.DistanceBetween(p) <= eps && q.DistanceBetween(p) > 0.0)
                            {
                                group.Add((j, endJ));
                                sum = sum + q;
                            }
                        }
                    }
                    if (group.Count < 2)
                        continue;
                    IwVector3d average = sum * (1.0 / group.Count);
                    foreach (var (rail, end) in group)
                        rails[rail].EditEndPoint(average, end == 0, null);
                }
            }
        }

        /// <summary>
        /// Fairs the cross derivatives of a two-point blend (points[0], points[1] with their
        /// tangents, and optional higher derivatives, first for the start then for the end) for
        /// interpolation over [0, 1]: the tangents are scaled to the chord length between the
        /// points, keeping their directions, and each end's higher derivatives by the matching
        /// powers of that end's scale (as a reparameterization would), unless
        /// bKeepTangentLengths.
        /// </summary>
        public static void FairBlendCurveDerivatives(List<IwVector3d> points, List<IwVector3d> tangents, List<IwVector3d> derivatives,
            bool bKeepTangentLengths)
        {
            if (bKeepTangentLengths || points == null || tangents == null || points.Count < 2 || tangents.Count < 2)
                return;
            double chord = points[0].DistanceBetween(points[^1]);
            if (!(chord > 0.0))
                return;
            int perEnd = derivatives != null ? derivatives.Count / 2 : 0;
            for (int end = 0; end < 2; end++)
            {
                int index = end == 0 ? 0 : tangents.Count - 1;
                double length = tangents[index].Length();
                if (!(length > 0.0))
                    continue;
                double scale = chord / length;
                tangents[index] = tangents[index] * scale;
                double power = scale;
                for (int k = 0; k < perEnd; k++)
                {
                    power *= scale;
                    int d = end * perEnd + k;
                    derivatives[d] = derivatives[d] * power;
                }
            }
        }
    }
}
