using OblaVio.BrepAnalysis;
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
		/// Every corner of every loop classified by convexity only (no hull test, so each carries
		/// eNotHullVertex). With treatAllInternalLoopsAsOpenings, the corners of every loop but
		/// the first (the outer boundary) count as concave, as an opening's rim does. Null when a
		/// loop cannot be entered or a corner's plane is unknown.
		/// </summary>
		public Classification? ClassifyLoopsConvexityOnly(EdgeIterator edgeIterator, bool treatAllInternalLoopsAsOpenings)
		{
			var loops = new List<List<VertexClassification>>();
			for (int loopIndex = 0; loopIndex < edgeIterator.NbLoops; loopIndex++)
			{
				if (!edgeIterator.SwitchToLoop(loopIndex))
					return null;

				var corners = new List<VertexClassification>();
				foreach ((CoEdge coEdge, CoEdge nextCoEdge) in edgeIterator.EnumeratePairsLoopCoEdges())
				{
					var vertex = coEdge.EndVertex();
					if (vertex == null)
						continue;
					if (_skipVertices != null && _skipVertices.Contains(vertex.Value))
						continue;

					EConvexity convexity;
					if (treatAllInternalLoopsAsOpenings && loopIndex > 0)
					{
						convexity = EConvexity.eConcave;
					}
					else
					{
						var curve0 = _planarCurveCache.GetCurve(coEdge);
						var curve1 = _planarCurveCache.GetCurve(nextCoEdge);
						if (!curve0.HasValue || !curve1.HasValue)
							return null;
						var tolerance = curve0.Value.GetDefaultTolerance(_brep.GetTolerance());
						var planeNormal = curve0.Value.GetPlaneNormal(curve0.Value.EvaluatePlanar(1.0), tolerance);
						if (!planeNormal.HasValue)
							return null;
						convexity = TopologyAnalysis.ClassifyCornerConvexity(curve0.Value, curve1.Value, planeNormal.Value, deviationInterpolation: 2.0);
					}
					corners.Add(new VertexClassification(vertex.Value, coEdge, nextCoEdge, convexity, EVertexApproxHull.eNotHullVertex));
				}
				loops.Add(corners);
			}
			return new Classification(loops, _planarCurveCache, _samplerCache);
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
