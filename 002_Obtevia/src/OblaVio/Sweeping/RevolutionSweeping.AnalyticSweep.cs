using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Creation;

namespace OblaVio.Sweeping
{
    public static partial class RevolutionSweeping
    {
        private partial class RevolutionSweepAlgorithm
        {
            /// <summary>
            /// A revolution of profiles in the XY-plane by the angle (in degrees) about the axis
            /// through the point along the direction, both in that plane; a zero direction means
            /// the z-axis. The axis system's x-axis points to the right of the axis in the plane,
            /// so a profile on that side starts at angle 0.
            /// </summary>
            public RevolutionSweepAlgorithm(IwVector2d rotationAxisPoint, IwVector2d rotationAxisDir, double rotationAngle,
                double tol, IwVector3d? startPoint)
            {
                var origin = new IwVector3d(rotationAxisPoint.x, rotationAxisPoint.y, 0);
                var axisLength = rotationAxisDir.Length();
                if (axisLength > 0)
                {
                    var zAxis = new IwVector3d(rotationAxisDir.x / axisLength, rotationAxisDir.y / axisLength, 0);
                    var xAxis = new IwVector3d(zAxis.y, -zAxis.x, 0);
                    _revolutionSystem = new IwAxis2Placement(origin, xAxis, zAxis.CrossProduct(xAxis));
                }
                else
                    _revolutionSystem = new IwAxis2Placement(origin, IwVector3d.UnitX, IwVector3d.UnitY);
                _rotationAngle = rotationAngle;
                _tol = tol;
                _startPoint = startPoint ?? origin;
            }

            /// <summary>
            /// A line or circle revolves into an analytic surface of revolution, turning along U.
            /// </summary>
            public (IwSurface? surface, IwSrfParamType direction) SweepAnalytic(IwCurve curve)
            {
                if (!HasAnalyticSweep(curve))
                    return (null, IwSrfParamType.UDirection);
                var origin = _revolutionSystem.Origin;
                var xDir = _revolutionSystem.XAxis;
                var yDir = _revolutionSystem.YAxis;
                return (SurfaceCreation.CreateSurfOfRevolution(curve, in origin, in xDir, in yDir, 0, _rotationAngle,
                    GeometryType.PureAnalytic), IwSrfParamType.UDirection);
            }

            /// <summary>
            /// A line perpendicular to the axis revolves into a flat disc or ring: the plane
            /// through the line normal to the axis, covering the circle the line's far end
            /// describes.
            /// </summary>
            public IwPlane? SweepToPlane(IwCurve curve)
            {
                if (!CurveAnalysis.CurveAnalysis.IsLine(curve))
                    return null;
                var axis = _revolutionSystem.ZAxis;
                var direction = curve.EndPoint - curve.StartPoint;
                if (!direction.IsPerpendicularTo(axis, 0.01))
                    return null;
                var height = (curve.StartPoint - _revolutionSystem.Origin).Dot(axis);
                var center = _revolutionSystem.Origin + height * axis;
                var radius = Math.Max(curve.StartPoint.DistanceBetween(center), curve.EndPoint.DistanceBetween(center));
                var domain = new IwExtent2d(new IwVector2d(-radius, -radius), new IwVector2d(radius, radius));
                return new IwPlane(center, _revolutionSystem.XAxis, _revolutionSystem.YAxis, new IwVector2d(1, 1), domain);
            }

            /// <summary>
            /// The curve split where it crosses the axis, so that each piece lies on one side of
            /// it and revolves into a surface that does not pass through itself.
            /// </summary>
            private IEnumerable<IwCurve> AdjustCurve(IwCurve curve)
            {
                var axisLine = new IwLine(_revolutionSystem.Origin, _revolutionSystem.ZAxis, 3);
                var solutions = new List<IwSolution>();
                curve.GlobalCurveIntersect(curve.NaturalInterval, axisLine, axisLine.NaturalInterval, _tol, solutions);

                var interval = curve.NaturalInterval;
                var splits = new SortedSet<double>();
                foreach (var solution in solutions)
                {
                    if (solution.m_eSolutionType != IwSolutionType.SingleValue)
                        continue;
                    var param = solution.m_vStart[0];
                    var paramTol = curve.CalculateParamTolerance(param, _tol);
                    if (param - interval.Min > paramTol && interval.Max - param > paramTol)
                        splits.Add(param);
                }

                if (splits.Count == 0)
                {
                    yield return curve;
                    yield break;
                }

                var start = interval.Min;
                foreach (var split in splits)
                {
                    curve.Copy(out IwCurve piece);
                    var pieceInterval = new IwExtent1d(start, split);
                    piece.Trim(ref pieceInterval);
                    yield return piece;
                    start = split;
                }
                curve.Copy(out IwCurve last);
                var lastInterval = new IwExtent1d(start, interval.Max);
                last.Trim(ref lastInterval);
                yield return last;
            }
        }
    }
}
