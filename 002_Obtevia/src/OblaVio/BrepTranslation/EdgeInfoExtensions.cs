/*
 * Extension methods that sample, evaluate and draw edges (EdgeInfo) and edge uses (EdgeUseInfo).
 * Each method that samples or evaluates first needs an end point, then uses GetCurveInterval to
 * find the curve parameter interval between the start and end points, and works inside that
 * interval. An edge use marked OppositeOrientation is walked backwards, and its tangents are
 * negated. To draw a reversed use, the code builds a reversed copy of the curve with swapped
 * endpoints, so one EdgeInfo drawing path handles both orientations.
 */
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.CurveAnalysis;
using OblaVio.DebugUtilities;
using OblaVio.MathUtilities;
using static OblaVio.CurveAnalysis.CurveAnalysis;

namespace OblaVio.BrepTranslation {
    public static class EdgeInfoExtensions {
        /// <summary>
        /// Number of samples requested per edge use by both sampling methods.
        /// </summary>
        public const int NCurvedEdgeSamplePoints = 4;
        
        public static IEnumerable<IwVector3d> SampleEdgeUseInfo(this EdgeUseInfo edgeUse, double tol) {
            // An edge without an end point has no interval to sample, so it yields an empty
            // sequence.
            if (!edgeUse.Edge.EndPoint.HasValue) return Enumerable.Empty<IwVector3d>();
            return CurveAnalysis.CurveAnalysis.SampleCurve(
                edgeUse.Edge.Curve,
                edgeUse.Edge.StartPoint,
                edgeUse.Edge.EndPoint.Value,
                edgeUse.OrientationInLoop == IwOrientationType.OppositeOrientation,
                NCurvedEdgeSamplePoints, tol
            );
        }
        
        public static IEnumerable<(IwVector3d point, IwVector3d tangent)> SampleEdgeUseInfoWithTangent(this EdgeUseInfo edgeUse, double tol) {
            if (!edgeUse.Edge.EndPoint.HasValue) return Enumerable.Empty<(IwVector3d point, IwVector3d tangent)>();
            
            var curve = edgeUse.Edge.Curve;
            
            var interval = CurveAnalysis.CurveAnalysis.GetCurveInterval(
                curve,
                edgeUse.Edge.StartPoint, 
                edgeUse.Edge.EndPoint.Value,
                tol,
                true
            );
            
            // If the start and end points cannot be resolved to parameters within tol, nothing is
            // sampled.
            if (!interval.HasValue) return Enumerable.Empty<(IwVector3d point, IwVector3d tangent)>();
            
            return CurveAnalysis.CurveAnalysis.SampleCurveParams(
                curve,
                interval.Value,
                true,
                true,
                edgeUse.OrientationInLoop == IwOrientationType.OppositeOrientation,
                NCurvedEdgeSamplePoints
            ).Select(param => {
                curve.Evaluate1st(param, true, out var point, out var tangent);
                // Evaluate1st returns the tangent along the curve's own direction, so for an
                // opposite-oriented use it is flipped to follow the direction of travel in the
                // loop.
                if (edgeUse.OrientationInLoop == IwOrientationType.OppositeOrientation) tangent = -tangent;
                return (point, tangent);
            });
        }
        
        /// <summary>
        /// The centre is taken in curve parameter space, so on a curve with uneven parameter
        /// spacing it need not be the geometric middle. Returns null with no end point or no
        /// resolvable interval.
        /// </summary>
        public static IwVector3d? GetEdgeCenter(this EdgeInfo edge, double tol) {
            if (!edge.EndPoint.HasValue) return null;
            
            var interval = CurveAnalysis.CurveAnalysis.GetCurveInterval(
                edge.Curve,
                edge.StartPoint,
                edge.EndPoint.Value,
                tol,
                true
            );
            
            if (!interval.HasValue) return null;
            
            edge.Curve.EvaluatePoint(interval.Value.Evaluate(0.5), out IwVector3d center);
            return center;
        }

        public static IwVector3d? EvaluateNormalized(this EdgeInfo edge, double edgeParam, double tol) {
            // Unlike GetEdgeCenter, a missing end point returns the start point whatever edgeParam
            // is, rather than null.
            if (!edge.EndPoint.HasValue) return edge.StartPoint;
            
            var interval = CurveAnalysis.CurveAnalysis.GetCurveInterval(
                edge.Curve,
                edge.StartPoint,
                edge.EndPoint.Value,
                tol,
                true
            );
            
            if (!interval.HasValue) return null;
            
            edge.Curve.EvaluatePoint(interval.Value.Evaluate(edgeParam), out IwVector3d point);
            return point;
        }
        
        public static void DrawWithNumberAndOrientation(this EdgeInfo edge, int number, double scale, IwSurface surface, double tol) {
            // Endpoints are drawn before the early return, so an edge without a curve or end point
            // still shows its vertices.
            edge.StartPoint.Draw();
            if (edge.EndPoint.HasValue) edge.EndPoint.Value.Draw();
            if (edge.Curve == null || !edge.EndPoint.HasValue) return;

            // Stored parameters are preferred and projection is the fallback; if either parameter
            // stays unknown, a null interval is passed on.
            var startParam = edge.StartParam ?? edge.Curve.GetParam(edge.StartPoint, tol);
            var endParam = edge.EndParam ?? edge.Curve.GetParam(edge.EndPoint.Value, tol);

            var interval = 
                (startParam.HasValue && endParam.HasValue)
                ? new IwExtent1d(startParam.Value, endParam.Value)
                : default(IwExtent1d?);

            edge.Curve.DrawWithNumberAndOrientationOnSurface(
                number,
                scale,
                surface,
                interval,
                tol
            );
        }

        public static void DrawWithNumberAndOrientation(this EdgeUseInfo edgeUse, int number, double scale, IwSurface surface, double tol) {
            // A use with the same orientation, or an edge without an end point, is drawn as the
            // plain edge.
            if (!edgeUse.Edge.EndPoint.HasValue || edgeUse.OrientationInLoop == IwOrientationType.SameOrientation) {
                DrawWithNumberAndOrientation(edgeUse.Edge, number, scale, surface, tol);
                return;
            }
            // The curve is copied so that reversing its parameterization leaves the shared edge
            // untouched. The swapped endpoints then match the reversed direction.
            edgeUse.Edge.Curve.Copy(out var newCurve);
            newCurve.ReverseParameterization();
            DrawWithNumberAndOrientation(
                new EdgeInfo(
                    IwOrientationType.SameOrientation, 
                    newCurve,
                    edgeUse.Edge.EndPoint.Value,
                    edgeUse.Edge.StartPoint
                ), 
                number,
                scale,
                surface,
                tol
            );
        }
    }
}
