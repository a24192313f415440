/*
 * Describes one edge for translation: its curve, the orientation relative to that curve, its end
 * points, an optional parameter range and the original objects it came from, along with a way to
 * draw it. ChangeCurve replaces the curve, end points and parameters together.
 */
namespace OblaVio.BrepTranslation
{
    using System.Collections.Generic;
    using Teltazo.SolidsSharp.Core;
    using Teltazo.SolidsSharp.Curve;
    using OblaVio.CurveAnalysis;
    using OblaVio.MathUtilities;

    public class EdgeInfo
    {
        /// <summary>
        /// This stays empty unless the constructor taking originalEdges is used, in which case the
        /// passed list itself is stored.
        /// </summary>
        public List<IwAObject> OriginalEdges { get; private set; } = new List<IwAObject>();

        public EdgeInfo(IwOrientationType originalCurveOrientation, IwCurve curve, IwVector3d startPoint, IwVector3d? endPoint)
        {
            this.OriginalCurveOrientation = originalCurveOrientation;
            this.Curve = curve;
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
            // Straightness is fixed here from the initial curve, and ChangeCurve does not
            // recompute it.
            this.IsStraight = CurveAnalysis.IsLine(this.Curve);
            this.StartParam = null;
            this.EndParam = null;
        }

        public EdgeInfo(IwOrientationType originalCurveOrientation, IwCurve curve, IwVector3d startPoint, IwVector3d? endPoint, double startParam, double endParam)
        {
            this.OriginalCurveOrientation = originalCurveOrientation;
            this.Curve = curve;
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
            this.IsStraight = CurveAnalysis.IsLine(this.Curve);
            this.StartParam = startParam;
            this.EndParam = endParam;
        }

        public EdgeInfo(IwOrientationType originalCurveOrientation, IwCurve curve, IwVector3d startPoint, IwVector3d? endPoint, List<IwAObject> originalEdges)
        {
            this.OriginalCurveOrientation = originalCurveOrientation;
            this.Curve = curve;
            this.StartPoint = startPoint;
            this.EndPoint = endPoint;
            this.IsStraight = CurveAnalysis.IsLine(this.Curve);
            this.StartParam = null;
            this.EndParam = null;

            this.OriginalEdges = originalEdges;
        }

        public IwOrientationType OriginalCurveOrientation { get; private set; }

        public IwCurve Curve { get; private set; }

        public IwVector3d StartPoint { get; private set; }

        /// <summary>
        /// Null means the edge has no known end point. Draw then shows only the start point and
        /// skips the curve.
        /// </summary>
        public IwVector3d? EndPoint { get; private set; }

        /// <summary>
        /// This is null unless the second constructor or ChangeCurve supplied it. In that case Draw
        /// looks the parameter up from StartPoint with GetParam.
        /// </summary>
        public double? StartParam { get; private set; }

        public double? EndParam { get; private set; }

        public bool IsStraight { get; private set; }

        public void ChangeCurve(IwCurve curve)
        {
            this.Curve = curve;
            // After a curve change, the edge spans the whole natural interval of the new curve,
            // and its end points are read from that curve.
            this.StartParam = curve.NaturalInterval.Min;
            this.EndParam = curve.NaturalInterval.Max;
            this.StartPoint = curve.StartPoint;
            this.EndPoint = curve.EndPoint;
        }

        public void Draw()
        {
            this.StartPoint.Draw();
            if (this.EndPoint != null)
            {
                this.EndPoint.Value.Draw();
            }

            if (this.Curve == null || this.EndPoint == null)
            {
                return;
            }

            // The lookup tolerance is one percent of the approximate curve length, so a curve
            // about 50 long accepts points up to 0.5 away.
            var curveLength = 0.01 * this.Curve.ApproximateLength(4);

            var startParam = this.StartParam ?? this.Curve.GetParam(this.StartPoint, curveLength);
            var endParam = this.EndParam ?? this.Curve.GetParam(this.EndPoint.Value, curveLength);

            // A sub-interval is drawn only when both parameters are known and differ by more than
            // 1e-10. If both ends resolve to, say, parameter 0, the whole curve is drawn instead.
            if (startParam != null && endParam != null && !DoubleCompare.Equal(startParam.Value, endParam.Value, 1e-10))
            {
                this.Curve.DrawWDeriv(new IwExtent1d(startParam.Value, endParam.Value));
            }
            else
            {
                this.Curve.Draw();
            }
        }
    }
}
