using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using System;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Obtevia.CalculationBasis
{
	public partial class BoundingElementsFinder
	{
		/// <summary>
		/// The face across a boundary edge of a face's region: the edge carries the original edge
		/// of the face it was cut from (EdgeMark), or else lies on one of the face's edges within
		/// tol; the other face of that edge is returned with the region edge's middle point as the
		/// seed on it. Null for edges inside the face (bounding curves) and for edges without a
		/// neighbour.
		/// </summary>
		private static (Face face, IwVector3d point)? CheckAdjacentFace(Face currentFace, Edge edge, double tol)
		{
			var middle = edge.EvaluatePoint(0.5);

			Edge originalEdge = Edge.Empty();
			var mark = edge.GetFirst()?.FindAttribute<EdgeMark>();
			if (mark != null && !mark.InitialEdge.IsNull())
			{
				originalEdge = mark.InitialEdge;
			}
			else
			{
				foreach (var faceEdge in currentFace.EnumerateEdges())
				{
					var curve = faceEdge.GetEdgeCurve();
					if (curve == null)
						continue;
					var t = curve.ClosestPoint(middle, tol);
					if (curve.EvaluatePoint(t).DistanceBetween(middle) <= tol)
					{
						originalEdge = faceEdge;
						break;
					}
				}
			}
			if (originalEdge.IsNull())
				return null;

			foreach (var face in originalEdge.EnumerateFaces())
			{
				if (!face.Equals(currentFace))
					return (face, middle);
			}
			return null;
		}

		/// <summary>
		/// Whether the other face leaves the curve on the side the face's normal points to (at
		/// the curve's middle), judged by a point inside the other face.
		/// </summary>
		public static bool UpwardFace(Face face, Face otherFace, IwCurve curve, double tol)
		{
			if (curve == null || face.IsNull() || otherFace.IsNull())
				return false;
			var middle = curve.MidPoint;
			var normal = face.GetFaceNormalInPoint(middle, tol);
			if (normal == null)
				return false;

			var inside = otherFace.GetPointInFace() ?? otherFace.CalculateBoundingBox()?.Mid;
			if (inside == null)
				return false;
			return (inside.Value - middle).Dot(normal.Value.Normalize()) > tol;
		}

		/// <summary>
		/// Signed distance of a point from a plane given by a point and a normal.
		/// </summary>
		private static double DistToPlane(in IwVector3d point, in IwVector3d planePoint, in IwVector3d planeNormal)
		{
			var length = planeNormal.Length();
			return length == 0 ? point.DistanceBetween(planePoint) : (point - planePoint).Dot(planeNormal) / length;
		}
	}
}
