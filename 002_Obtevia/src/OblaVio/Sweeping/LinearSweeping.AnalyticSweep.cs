using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Transformations;

namespace OblaVio.Sweeping;

public static partial class LinearSweeping
{
    private partial class LinearSweepAlgorithm
    {
        /// <summary>
        /// A sweep from the start of the line to its end; profiles are placed at the line start.
        /// </summary>
        public LinearSweepAlgorithm(IwLine line, double tol)
        {
            _lineStart = line.StartPoint;
            _lineEnd = line.EndPoint;
            _sweepVec = _lineEnd - _lineStart;
            _sweepDir = _sweepVec.Normalize();
            _tol = tol;
        }

        /// <summary>
        /// Every analytic profile curve (a line, circle, ellipse or other conic) extrudes into an
        /// analytic surface.
        /// </summary>
        public bool HasAnalyticSweep(IwCurve curve) => curve is IwAnalyticCurve;

        /// <summary>
        /// An analytic curve sweeps into the extrusion of its copy placed at the line start; the
        /// sweep runs along V, so its iso-curves give the swept edges. A line's extrusion is
        /// replaced by its plane (SweepToPlane) once those edges are taken.
        /// </summary>
        public (IwSurface? surface, IwSrfParamType direction) SweepAnalytic(IwCurve curve)
        {
            if (!HasAnalyticSweep(curve))
                return (null, IwSrfParamType.UDirection);
            var placed = curve.GetTransformed(TransformCreator.Translation(_lineStart));
            var extrusion = new IwSurfOfExtrusion(placed, _sweepDir,
                new IwPeriodicUVDomain(new IwVector2d(placed.STEPInterval.Min, 0), new IwVector2d(placed.STEPInterval.Max, _sweepVec.Length())),
                false);
            return (extrusion, IwSrfParamType.VDirection);
        }

        /// <summary>
        /// A straight profile curve sweeps into the plane through it and the sweep direction, its
        /// U running along the curve from its start and its V across it towards the sweep; the
        /// domain covers the swept parallelogram.
        /// </summary>
        public IwPlane? SweepToPlane(IwCurve curve)
        {
            if (!CurveAnalysis.CurveAnalysis.IsLine(curve))
                return null;
            var start = curve.StartPoint + _lineStart;
            var along = curve.EndPoint - curve.StartPoint;
            var length = along.Length();
            if (length <= _tol || along.IsParallelTo(_sweepDir, 1e-6))
                return null;
            var xAxis = along / length;
            var yAxis = (_sweepDir - _sweepDir.Dot(xAxis) * xAxis).Normalize();
            // The sweep vector's components across and along the curve give the plane's extent.
            var height = _sweepVec.Dot(yAxis);
            var shift = _sweepVec.Dot(xAxis);
            var domain = new IwExtent2d(new IwVector2d(System.Math.Min(0, shift), System.Math.Min(0, height)),
                new IwVector2d(System.Math.Max(length, length + shift), System.Math.Max(0, height)));
            return new IwPlane(start, xAxis, yAxis, new IwVector2d(1, 1), domain);
        }
    }
}
