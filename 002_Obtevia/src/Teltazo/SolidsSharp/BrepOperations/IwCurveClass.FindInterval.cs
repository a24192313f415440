using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwCurveClass
    {
        /// <summary>
        /// Finds the interval holding the curve parameter: on its start or end when the curve
        /// point lies within dTolerance (measured on the curve: model units for a 3D curve, UV
        /// units for a UV curve) of that end's point, the nearest end winning and the start of
        /// the later interval on a tie; else inside it; else outside all (the nearest interval is
        /// returned). Intervals ending before dLastCurveParameter are skipped, so successive
        /// look-ups move along the curve; a huge value means no bound. rdFoundValue is the distance
        /// to the matched end (0 inside). Returns false only when the parameter is outside.
        /// </summary>
        public bool FindInterval(double dParameter, double dLastCurveParameter, double dTolerance,
            out int rlFoundInterval, out double rdFoundValue, out IwIntervalPosition rePosition)
        {
            bool bHasLowerBound = dLastCurveParameter < 1e300;
            m_cpCurve.EvaluatePoint(dParameter, out IwVector3d vPoint);
            rlFoundInterval = -1;
            rdFoundValue = double.MaxValue;
            rePosition = IwIntervalPosition.Outside;
            double dBest = double.MaxValue;
            for (int i = 0; i < Intervals.Count; i++)
            {
                IwExtent1d sInterval = Intervals[i].Interval;
                if (bHasLowerBound && sInterval.Max < dLastCurveParameter && !sInterval.ContainsValue(dLastCurveParameter))
                    continue;
                // On a closed curve both ends coincide in space: an end counts only from its own
                // half of the interval.
                double dHalf = 0.5 * sInterval.Length;
                double dToStart = Math.Abs(dParameter - sInterval.Min) <= dHalf ? my_distance_on_curve(vPoint, dParameter, sInterval.Min) : double.MaxValue;
                double dToEnd = Math.Abs(dParameter - sInterval.Max) <= dHalf ? my_distance_on_curve(vPoint, dParameter, sInterval.Max) : double.MaxValue;
                if (dToStart <= dTolerance && dToStart <= dBest)
                {
                    dBest = dToStart;
                    rlFoundInterval = i;
                    rePosition = IwIntervalPosition.Start;
                }
                if (dToEnd <= dTolerance && dToEnd < dBest)
                {
                    dBest = dToEnd;
                    rlFoundInterval = i;
                    rePosition = IwIntervalPosition.End;
                }
            }
            if (rlFoundInterval >= 0)
            {
                rdFoundValue = dBest;
                return true;
            }
            double dNearest = double.MaxValue;
            for (int i = 0; i < Intervals.Count; i++)
            {
                IwExtent1d sInterval = Intervals[i].Interval;
                if (dParameter > sInterval.Min && dParameter < sInterval.Max)
                {
                    rlFoundInterval = i;
                    rdFoundValue = 0.0;
                    rePosition = IwIntervalPosition.Inside;
                    return true;
                }
                double dDistance = Math.Min(Math.Abs(dParameter - sInterval.Min), Math.Abs(dParameter - sInterval.Max));
                if (dDistance < dNearest)
                {
                    dNearest = dDistance;
                    rlFoundInterval = i;
                }
            }
            if (rlFoundInterval < 0)
                rlFoundInterval = Math.Max(0, Intervals.Count - 1);
            rdFoundValue = dNearest;
            return false;
        }

        /// <summary>The distance on the curve between the point at dParameter and the point at dEnd
        /// (the parameter distance when they coincide as values).</summary>
        private double my_distance_on_curve(in IwVector3d crPoint, double dParameter, double dEnd)
        {
            if (dParameter == dEnd)
                return 0.0;
            m_cpCurve.EvaluatePoint(dEnd, out IwVector3d vEnd);
            return crPoint.DistanceBetween(vEnd);
        }
    }
}
