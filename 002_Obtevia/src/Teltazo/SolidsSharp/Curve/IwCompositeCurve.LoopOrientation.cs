using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwCompositeCurve
    {
        /// <summary>
        /// The orientation of the closed loop of curves (each taken forwards, or backwards where
        /// its sense is false) seen along the normal: SameOrientation when it runs
        /// counterclockwise (positive signed area projected on the plane of the normal),
        /// OppositeOrientation when clockwise. The signed area comes from sixteen samples per
        /// knot span of every curve; the loop is zero-area when its area is within 1e-10 of the
        /// square of its size, and then OppositeOrientation.
        /// </summary>
        public static void ComputeProjectedLoopOrientation(List<IwCurve> curves, List<bool> senses, IwVector3d normal,
            out IwOrientationType orientation, out bool zeroArea)
        {
            orientation = IwOrientationType.OppositeOrientation;
            zeroArea = true;
            if (curves == null || curves.Count == 0 || !(normal.Length() > 0.0))
                return;
            IwVector3d n = normal.Unit();
            var points = new List<IwVector3d>();
            var knots = new List<double>();
            for (int c = 0; c < curves.Count; c++)
            {
                IwCurve curve = curves[c];
                bool forward = senses == null || c >= senses.Count || senses[c];
                IwExtent1d interval = curve.NaturalInterval;
                knots.Clear();
                curve.GetKnots(knots);
                var breaks = new List<double> { interval.Min };
                foreach (double knot in knots)
                    if (knot > interval.Min && knot < interval.Max && knot > breaks[^1])
                        breaks.Add(knot);
                breaks.Add(interval.Max);
                var curvePoints = new List<IwVector3d>();
                for (int span = 0; span + 1 < breaks.Count; span++)
                {
                    for (int i = 0; i < 16; i++)
                    {
                        curve.EvaluatePoint(breaks[span] + (breaks[span + 1] - breaks[span]) * i / 16.0, out IwVector3d p);
                        curvePoints.Add(p);
                    }
                }
                curve.EvaluatePoint(interval.Max, out IwVector3d last);
                curvePoints.Add(last);
                if (!forward)
                    curvePoints.Reverse();
                // Each curve's last point is the next one's first; it is kept once.
                curvePoints.RemoveAt(curvePoints.Count - 1);
                points.AddRange(curvePoints);
            }
            if (points.Count < 3)
                return;
            var area = new IwVector3d(0.0, 0.0, 0.0);
            var builder = new IwExtent3dBuilder();
            for (int i = 0; i < points.Count; i++)
            {
                area = area + points[i].CrossProduct(points[(i + 1) % points.Count]);
                builder.AddPoint(points[i]);
            }
            double signedArea = 0.5 * area.Dot(n);
            double size = builder.ToExtent(0.0)?.DiagonalVector.Length() ?? 0.0;
            zeroArea = Math.Abs(signedArea) <= 1e-10 * size * size;
            if (!zeroArea)
                orientation = signedArea > 0.0 ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation;
        }
    }
}
