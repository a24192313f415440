using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace OblaVio.CurveAnalysis
{
    public static partial class CurveIdentification
    {
        /// <summary>
        /// Attempts to replace the spline by a straight line segment: true when every sampled
        /// point of the spline lies within the tolerance of the segment between its end points.
        /// The line keeps the spline's parameterization. When an interval inside the spline is
        /// given, the spline is trimmed to it first.
        /// </summary>
        public static bool IsCurveLine(IwBSplineCurve spline, out IwCurve line, double? tolerance = null,
            IwExtent1d? interval = null, bool tryForAll = false)
        {
            line = null;
            const int numberPointInspection = 20;
            var tol = tolerance ?? 1e-10 * (1 + spline.ApproximateLength(spline.NaturalInterval, 5));

            var interv = interval ?? spline.NaturalInterval;
            if (interv.IsContainedBy(spline.NaturalInterval) && !MathUtilities.ExtentCompare.Equal(spline.NaturalInterval, interv))
                spline.Trim(ref interv);

            var natural = spline.NaturalInterval;
            var start = spline.StartPoint;
            var end = spline.EndPoint;
            var direction = end - start;
            var length = direction.Length();
            if (length <= tol)
                return false;
            direction = direction / length;

            for (int i = 1; i < numberPointInspection; i++)
            {
                var point = spline.EvaluatePoint(natural.Evaluate((double)i / numberPointInspection));
                var along = (point - start).Dot(direction);
                if (along < -tol || along > length + tol)
                    return false;
                if ((point - (start + along * direction)).Length() > tol)
                    return false;
            }

            line = IwCurve.CreateLineSegment(spline.Dimension, true, start, end, natural);
            return true;
        }
    }
}
