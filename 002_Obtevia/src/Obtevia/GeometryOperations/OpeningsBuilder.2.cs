using OblaVio.CurveAnalysis;
using OblaVio.Creation;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Obtevia.GeometryOperations
{
	public partial class OpeningsBuilder
	{
		/// <summary>
		/// Point and first derivative of a planar curve at a parameter running 0 to 1 along its
		/// coedge (the derivative is taken with respect to that parameter, so it follows the
		/// coedge's direction).
		/// </summary>
		private static void EvaluatePlanarWithDerivative(PlanarCurve curve, double normalizedParameter, out IwVector3d point, out IwVector3d derivative)
		{
			bool opposite = curve.Orientation == IwOrientationType.OppositeOrientation;
			double curveParameter = opposite ? 1.0 - normalizedParameter : normalizedParameter;
			var interval = curve.PlanarCurveInterval;
			curve.Curve.Evaluate1st(interval.Evaluate(curveParameter), true, out point, out var firstDerivative);
			derivative = firstDerivative * (opposite ? -interval.Length : interval.Length);
		}

		/// <summary>
		/// A bridge is accepted when all its curves exist and, seen as one chain, they meet the
		/// boundary curves of the area to cover only at their ends.
		/// </summary>
		private static bool AcceptPlanarCurves(VertexClassification startVertexCCW, VertexClassification endVertexCCW,
			IList<SolutionPlanarCurve> planarCurves, List<PlanarCurve> planarCurveList, PlanarCurve.Tolerance planarTolerance)
		{
			if (planarCurves.IsNullOrEmpty() || planarCurves.Any(c => c.PlanarCurve == null))
				return false;
			return CurveAnalysis.IsBridge(planarCurves.Select(c => c.PlanarCurve).ToList(), planarCurveList, planarTolerance);
		}

		/// <summary>
		/// The fill of a cut-off corner: the curve arriving at the start vertex is extended
		/// forward and the curve leaving the end vertex backward, both along their tangents, to
		/// the point where they meet; the fill runs from the end vertex to that point and on to
		/// the start vertex. Null when the tangents are parallel, the meeting point lies behind
		/// either vertex (beyond the half-space tolerance), or the planar curves are unknown.
		/// </summary>
		private IList<List<SolutionPlanarCurve>> CreateTwoPlanarCurveFills(PlanarCurve.Tolerance planarTolerance, CoEdge prevCoEdge, CoEdge nextCoEdge, double linearHalfSpaceTolerance)
		{
			var prevCurve = _planarCurveCache.GetCurve(prevCoEdge);
			var nextCurve = _planarCurveCache.GetCurve(nextCoEdge);
			if (!prevCurve.HasValue || !nextCurve.HasValue)
				return null;

			EvaluatePlanarWithDerivative(prevCurve.Value, 1.0, out var startPoint, out var startTangent);
			EvaluatePlanarWithDerivative(nextCurve.Value, 0.0, out var endPoint, out var endTangent);
			if (startTangent.LengthSquared() == 0 || endTangent.LengthSquared() == 0)
				return null;
			var t1 = startTangent.Normalize();
			var t2 = endTangent.Normalize();

			// startPoint + s * t1 = endPoint - u * t2, solved in the plane.
			double det = t1.x * t2.y - t1.y * t2.x;
			if (Math.Abs(det) < 1e-12)
				return null;
			var delta = endPoint - startPoint;
			double s = (delta.x * t2.y - delta.y * t2.x) / det;
			double u = (t1.x * delta.y - t1.y * delta.x) / det;
			if (s < -linearHalfSpaceTolerance || u < -linearHalfSpaceTolerance)
				return null;

			var corner = startPoint + t1 * s;
			var fill = new List<SolutionPlanarCurve>();
			double tol = planarTolerance.PlanarTolerance;
			if (corner.DistanceBetween(endPoint) > tol)
			{
				var fromEnd = CurveCreation.CreateLineSegment(endPoint, corner);
				if (fromEnd == null)
					return null;
				fill.Add(new SolutionPlanarCurve(fromEnd, nextCoEdge.StartVertex(), null));
			}
			if (corner.DistanceBetween(startPoint) > tol)
			{
				var toStart = CurveCreation.CreateLineSegment(corner, startPoint);
				if (toStart == null)
					return null;
				fill.Add(new SolutionPlanarCurve(toStart, null, prevCoEdge.EndVertex()));
			}
			if (fill.Count < 2)
				return null;
			return new List<List<SolutionPlanarCurve>> { fill };
		}
	}
}
