using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Control-net continuity drawing and the sampling and full-circle fitting of the sections
    /// used when a surface is re-approximated by sections.
    /// </summary>
    public partial class IwBSplineSurface
    {
        /// <summary>The Euclidean control point, or null when an index is outside the net.</summary>
        private IwVector3d? my_control_point(int uIndex, int vIndex)
        {
            if (m_pNurb == null || uIndex < 0 || vIndex < 0 || uIndex >= m_pNurb.NumUCtrlPts || vIndex >= m_pNurb.NumVCtrlPts)
                return null;
            return m_pNurb.GetEuclideanControlPoint(uIndex, vIndex);
        }

        /// <summary>
        /// Draws the three control points (given by index; missing ones are skipped) as a
        /// polyline when they are not on one line (a tangent discontinuity across the middle
        /// one), to a millionth of their spread.
        /// </summary>
        public void DrawNonColinear(int u0, int v0, int u1, int v1, int u2, int v2)
        {
            if (my_control_point(u0, v0) is not IwVector3d p0 || my_control_point(u1, v1) is not IwVector3d p1
                || my_control_point(u2, v2) is not IwVector3d p2)
                return;
            IwVector3d a = p1 - p0, b = p2 - p0;
            double spread = Math.Max(a.Length(), b.Length());
            if (!(spread > 0.0))
                return;
            if (a.CrossProduct(b).Length() <= 1e-6 * spread * spread)
                return;
            Gfx.DrawPolyLine(new List<IwVector3d> { p1, p0, p2 });
        }

        /// <summary>
        /// Draws the four control points (given by index; missing ones are skipped) as lines
        /// from the first when they are not in one plane (a twist discontinuity at the first), to
        /// a millionth of their spread.
        /// </summary>
        public void DrawNonCoPlanar(int u0, int v0, int u1, int v1, int u2, int v2, int u3, int v3)
        {
            if (my_control_point(u0, v0) is not IwVector3d p0 || my_control_point(u1, v1) is not IwVector3d p1
                || my_control_point(u2, v2) is not IwVector3d p2 || my_control_point(u3, v3) is not IwVector3d p3)
                return;
            IwVector3d a = p1 - p0, b = p2 - p0, c = p3 - p0;
            double spread = Math.Max(a.Length(), Math.Max(b.Length(), c.Length()));
            if (!(spread > 0.0))
                return;
            if (Math.Abs(a.CrossProduct(b).Dot(c)) <= 1e-6 * spread * spread * spread)
                return;
            Gfx.DrawLine(p0, p1);
            Gfx.DrawLine(p0, p2);
            Gfx.DrawLine(p0, p3);
        }

        /// <summary>
        /// Samples a section curve for fitting: at the given parameters when sParams holds any,
        /// else at parameters evenly spaced over the curve (eight per knot span, at least 32, or
        /// along its tessellation when bUseTessellation), which are then handed back in
        /// rTessParams so the other sections are sampled alike. The points and first derivatives
        /// (unit when bUnitVectors) are returned; a periodic section is sampled over one period and
        /// the samples repeated for a second one (2n + 1 points), for the doubled fit.
        /// </summary>
        private static IwStatus GetInterpolatePointsWithVectors(IwBSplineCurve pCrv, List<IwVector3d> rPoints, List<IwVector3d> rVectors,
            bool bIsPeriodic, bool bUseTessellation, List<double> sParams, List<double> rTessParams, bool bUnitVectors = false)
        {
            rPoints.Clear();
            rVectors.Clear();
            if (pCrv == null)
                return IwStatus.Error;
            IwExtent1d interval = pCrv.NaturalInterval;
            List<double> parameters;
            if (sParams != null && sParams.Count > 1)
            {
                parameters = new List<double>(sParams);
            }
            else if (bUseTessellation)
            {
                parameters = new List<double>();
                double length = pCrv.ApproximateLength(interval, 20);
                pCrv.Tessellate(interval, 1e-3 * length, 5.0, 8, parameters, new List<IwVector3d>());
            }
            else
            {
                var knots = new List<double>();
                pCrv.GetKnots(knots);
                int spans = 0;
                foreach (double knot in knots)
                    if (knot > interval.Min && knot <= interval.Max)
                        spans++;
                int count = Math.Max(32, 8 * Math.Max(spans, 1));
                parameters = new List<double>(count + 1);
                for (int i = 0; i <= count; i++)
                    parameters.Add(interval.Evaluate((double)i / count));
            }
            if (parameters.Count < 2)
                return IwStatus.Error;
            if (rTessParams != null && (sParams == null || sParams.Count < 2))
            {
                rTessParams.Clear();
                rTessParams.AddRange(parameters);
            }

            var points = new List<IwVector3d>(parameters.Count);
            var vectors = new List<IwVector3d>(parameters.Count);
            foreach (double t in parameters)
            {
                pCrv.Evaluate1st(Math.Clamp(t, interval.Min, interval.Max), false, out IwVector3d p, out IwVector3d d);
                points.Add(p);
                vectors.Add(bUnitVectors && d.Length() > 0.0 ? d.Unit() : d);
            }
            if (!bIsPeriodic)
            {
                rPoints.AddRange(points);
                rVectors.AddRange(vectors);
                return IwStatus.Success;
            }
            // One period without its closing sample, twice, then the closing sample.
            int period = points.Count - 1;
            for (int turn = 0; turn < 2; turn++)
            {
                for (int i = 0; i < period; i++)
                {
                    rPoints.Add(points[i]);
                    rVectors.Add(vectors[i]);
                }
            }
            rPoints.Add(points[0]);
            rVectors.Add(vectors[0]);
            return IwStatus.Success;
        }

        /// <summary>
        /// Fits a section that is (approximately) a full circle with the exact rational circle:
        /// the circle of the section's IsApproxArc frame (starting at the section's start and
        /// running its way round), over the section's interval, so every such section of a surface
        /// has the same knots. Sample parameters are handed back in rTessParams as for the other
        /// sections; lCtlPntNum does not change the exact circle. Error when the section is not an
        /// arc.
        /// </summary>
        private static IwStatus my_ApproximateFullArcCrv(IwBSplineCurve pCrv, int lCtlPntNum, out IwBSplineCurve rApproxCrv,
            List<double> sParams = null, List<double> rTessParams = null, List<double> optCurveParams = null)
        {
            rApproxCrv = null;
            if (pCrv == null || lCtlPntNum < 1)
                return IwStatus.Error;
            if (rTessParams != null && (sParams == null || sParams.Count < 2))
            {
                rTessParams.Clear();
                IwExtent1d natural = pCrv.NaturalInterval;
                int count = Math.Max(8, lCtlPntNum);
                for (int i = 0; i <= count; i++)
                    rTessParams.Add(natural.Evaluate((double)i / count));
            }
            var frame = new IwAxis2Placement(false);
            if (!pCrv.IsApproxArc(20, 0.01, ref frame, out double radius, out _, out _) || !(radius > 0.0))
                return IwStatus.Error;
            var arc = new List<IwVector4d>();
            var knots = new List<double>();
            IwNurbsCurve.MakeNurbsCircle(frame.Origin, frame.XAxis, frame.YAxis, radius, 0.0, 360.0, arc, knots, null);
            var circle = new IwBSplineCurve(IwConstants.IW_SP_3D, new IwNurbsCurve(2, knots, arc, true));
            circle.EditParameterization(pCrv.NaturalInterval);
            if (optCurveParams != null && optCurveParams.Count == 0)
            {
                var circleKnots = new List<double>();
                circle.GetKnots(circleKnots);
                optCurveParams.AddRange(circleKnots);
            }
            rApproxCrv = circle;
            return IwStatus.Success;
        }
    }
}
