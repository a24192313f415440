using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.MathUtilities;

namespace OblaVio.BrepTranslation
{
	public static partial class SeamHandling
	{
		/// <summary>
		/// A cone turned about its axis so that its seam lies on the face's straight seam edge, or
		/// in the gap of the face's turn; null when it needs no turn.
		/// </summary>
		private static IwSurface GetConeAdjustedForSeamEdge(this IwCone cone, List<EdgeUseInfo> faceEdges, double tol) =>
			GetRevSurfAdjustedForSeamEdge(cone, cone.Position, faceEdges, eu => eu.Edge.Curve.Degree == 1, tol);

		/// <summary>
		/// A surface of revolution turned about its axis so that its seam lies on the face's seam
		/// edge, or in the gap of the face's turn; null when it needs no turn.
		/// </summary>
		private static IwSurface GetRevSurfAdjustedForSeamEdge(this IwSurfOfRevolution revSurf, List<EdgeUseInfo> faceEdges, double tol) =>
			GetRevSurfAdjustedForSeamEdge(revSurf, revSurf.Position, faceEdges, _ => true, tol);

		/// <summary>
		/// A torus turned about its axis so that its seam lies on the face's tube-circle seam edge
		/// (a circle whose plane contains the axis), or in the gap of the face's turn; null when it
		/// needs no turn.
		/// </summary>
		private static IwSurface GetTorusAdjustedForSeamEdges(this IwTorus torus, List<EdgeUseInfo> faceEdges, double tol)
		{
			var axis = torus.Position.ZAxis;
			return GetRevSurfAdjustedForSeamEdge(torus, torus.Position, faceEdges,
				eu => eu.Edge.Curve is IwCircle circle &&
				      DoubleCompare.Zero(circle.Position.ZAxis.Dot(axis), 1e-6), tol);
		}

		/// <summary>
		/// The turn about the placement's z-axis that the face's edges span, in degrees, as the
		/// union of the turns of its edges. Edges lying on the axis span no turn. Null when no edge
		/// spans one.
		/// </summary>
		private static AngleInterval? GetFaceInterval(this List<EdgeUseInfo> faceEdges, IwSurface surface,
			in IwAxis2Placement placement, double tol)
		{
			AngleInterval? result = null;
			foreach (var edgeUse in faceEdges)
			{
				var edge = edgeUse.Edge;
				if (!edge.EndPoint.HasValue || edge.Curve == null)
					continue;
				var start = edgeUse.OrientationInLoop == IwOrientationType.OppositeOrientation ? edge.EndPoint.Value : edge.StartPoint;
				var end = edgeUse.OrientationInLoop == IwOrientationType.OppositeOrientation ? edge.StartPoint : edge.EndPoint.Value;
				var origin = placement.Origin;
				var axis = placement.ZAxis;
				if (start.IsOnLine(origin, axis, tol) && end.IsOnLine(origin, axis, tol))
					continue;
				var edgeInterval = edge.Curve.GetCurveAngleInterval(placement, start, end, tol);
				result = result is null ? edgeInterval : result.Value.ConvexUnion(edgeInterval);
			}
			return result;
		}

		/// <summary>
		/// The sphere with its poles moved to an axis for which the check holds: the current axis,
		/// the other two axes of its frame, or the directions from its centre to the given points,
		/// each with the turn the face's edges span about it. Null when no such axis is found.
		/// </summary>
		private static IwSphere GetSphereAdjustedForPoles(IwSphere sphere, List<EdgeUseInfo> faceEdges, IEnumerable<IwVector3d> points,
			Func<IwVector3d, AngleInterval, bool> isAxisAcceptable, double tol)
		{
			var frame = sphere.RefPosition;
			var center = frame.Origin;
			var candidates = new List<IwVector3d> { frame.ZAxis, frame.XAxis, frame.YAxis };
			foreach (var point in points)
			{
				var direction = point - center;
				if (!direction.IsZeroVector(tol))
					candidates.Add(direction.Normalize());
			}

			foreach (var axis in candidates)
			{
				axis.MakeUnitOrthoVectors(null, out _, out var xAxis, out var yAxis);
				var placement = new IwAxis2Placement(center, xAxis, yAxis);
				var interval = faceEdges.GetFaceInterval(sphere, placement, tol);
				if (interval is null || !isAxisAcceptable(axis, interval.Value))
					continue;
				return new IwSphere(center, xAxis, yAxis, sphere.PeriodicUVDomain, sphere.Radius, sphere.SwapUVFlag,
					sphere.InsideOutFlag);
			}
			return null;
		}
	}
}
