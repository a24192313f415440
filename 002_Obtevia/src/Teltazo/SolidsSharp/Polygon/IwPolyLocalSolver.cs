using System;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
	/// <summary>
	/// Local solver between two objects of polygonal models (a query point, vertices, straight
	/// edges, planar faces), the poly twin of IwTopoLocalSolver: IwPolySolver calls SolveIt for
	/// each pair whose boxes may hold an answer, and the solver adds its answers with
	/// AddSortedSolution. A solution holds the point on the first object in slots 0-2 and the
	/// point on the second in slots 3-5, the objects in the order of the trees, and the distance
	/// (the distance along the ray for RayFire) as its value. bReverseOrderSolve says that the
	/// trees hand the objects in the opposite order of the class name (an IwPLSVertexEdge gets
	/// the edge first).
	/// </summary>
	public abstract class IwPolyLocalSolver
	{
		public IwPolySolver m_rPolySolver;
		public bool m_bReverseOrderSolve;

		protected IwPolyLocalSolver(IwPolySolver rPolySolver, bool bReverseOrderSolve)
		{
			m_rPolySolver = rPolySolver;
			m_bReverseOrderSolve = bReverseOrderSolve;
		}

		internal abstract void SolveIt(IwAObject pObj1, IwAObject pObj2);

		/// <summary>The two objects in the order of the class name.</summary>
		protected void my_ordered(IwAObject pObj1, IwAObject pObj2, out IwAObject rFirst, out IwAObject rSecond)
		{
			rFirst = m_bReverseOrderSolve ? pObj2 : pObj1;
			rSecond = m_bReverseOrderSolve ? pObj1 : pObj2;
		}

		/// <summary>
		/// Adds the answer between a point on the first object and a point on the second (class
		/// order) when the operation accepts the distance between them.
		/// </summary>
		protected void my_add_answer(IwAObject pFirst, in IwVector3d crFirstPoint, IwAObject pSecond, in IwVector3d crSecondPoint)
		{
			double dDistance = crFirstPoint.DistanceBetween(crSecondPoint);
			double dTol = m_rPolySolver.m_d3dTolerance;
			switch (m_rPolySolver.m_eSolverOperation)
			{
				case IwSolverOperationType.Intersect:
					if (dDistance > dTol)
						return;
					break;
				case IwSolverOperationType.AtGivenDistance:
					if (Math.Abs(dDistance - m_rPolySolver.m_dAtDistance) > dTol)
						return;
					break;
			}
			my_add_solution(pFirst, crFirstPoint, pSecond, crSecondPoint, dDistance);
		}

		protected void my_add_solution(IwAObject pFirst, in IwVector3d crFirstPoint, IwAObject pSecond, in IwVector3d crSecondPoint, double dValue)
		{
			IwSolution sSol = new IwSolution();
			IwVector3d p0 = m_bReverseOrderSolve ? crSecondPoint : crFirstPoint;
			IwVector3d p1 = m_bReverseOrderSolve ? crFirstPoint : crSecondPoint;
			IwAObject o0 = m_bReverseOrderSolve ? pSecond : pFirst;
			IwAObject o1 = m_bReverseOrderSolve ? pFirst : pSecond;
			int lNumObjects = 0;
			if (o0 != null)
				sSol.m_apObjects[lNumObjects++] = o0;
			if (o1 != null)
				sSol.m_apObjects[lNumObjects++] = o1;
			sSol.m_lNumObjects = lNumObjects;
			sSol.m_vStart[0] = p0.x;
			sSol.m_vStart[1] = p0.y;
			sSol.m_vStart[2] = p0.z;
			sSol.m_vStart[3] = p1.x;
			sSol.m_vStart[4] = p1.y;
			sSol.m_vStart[5] = p1.z;
			sSol.m_lNumVariables = 6;
			sSol.m_eSolutionType = IwSolutionType.SingleValue;
			sSol.m_vStart.m_dSolutionValue = dValue;
			m_rPolySolver.AddSortedSolution(sSol, IwSortKeyType.BySolutionValue);
		}

		/// <summary>The ray of a RayFire solve: its unit direction, false when none was given.</summary>
		protected bool my_ray_direction(out IwVector3d rDirection)
		{
			rDirection = default;
			IwVector3d[] vectors = m_rPolySolver.m_cpOptVectors;
			if (m_rPolySolver.m_eSolverOperation != IwSolverOperationType.RayFire || vectors == null || vectors.Length == 0)
				return false;
			double dLength = vectors[0].Length();
			if (dLength < 1e-300)
				return false;
			rDirection = vectors[0] / dLength;
			return true;
		}

		/// <summary>
		/// Closest points of the segments p0-p1 and q0-q1, with their normalized parameters.
		/// </summary>
		public static void SegmentSegmentClosestPoints(in IwVector3d p0, in IwVector3d p1, in IwVector3d q0, in IwVector3d q1,
			out double rdS, out double rdT, out IwVector3d rPointOnFirst, out IwVector3d rPointOnSecond)
		{
			IwVector3d d1 = p1 - p0;
			IwVector3d d2 = q1 - q0;
			IwVector3d r = p0 - q0;
			double a = d1.Dot(d1);
			double e = d2.Dot(d2);
			double f = d2.Dot(r);
			double s, t;
			const double eps = 1e-300;
			if (a <= eps && e <= eps)
			{
				s = t = 0.0;
			}
			else if (a <= eps)
			{
				s = 0.0;
				t = Math.Clamp(f / e, 0.0, 1.0);
			}
			else
			{
				double c = d1.Dot(r);
				if (e <= eps)
				{
					t = 0.0;
					s = Math.Clamp(-c / a, 0.0, 1.0);
				}
				else
				{
					double b = d1.Dot(d2);
					double denom = a * e - b * b;
					s = denom > 1e-14 * a * e ? Math.Clamp((b * f - c * e) / denom, 0.0, 1.0) : 0.0;
					t = (b * s + f) / e;
					if (t < 0.0)
					{
						t = 0.0;
						s = Math.Clamp(-c / a, 0.0, 1.0);
					}
					else if (t > 1.0)
					{
						t = 1.0;
						s = Math.Clamp((b - c) / a, 0.0, 1.0);
					}
				}
			}
			rdS = s;
			rdT = t;
			rPointOnFirst = p0 + d1 * s;
			rPointOnSecond = q0 + d2 * t;
		}

		/// <summary>
		/// Projects a point on the plane of a face; true when the projection lies inside the face
		/// (boundary included, within the face tolerance).
		/// </summary>
		protected static bool my_project_into_face(IwPolyFace pFace, in IwVector3d crPoint, out IwVector3d rProjection)
		{
			IwVector3d vNormal = pFace.GetNormal();
			IwVector3d vOrigin = pFace.GetPoint();
			rProjection = crPoint - vNormal * (crPoint - vOrigin).Dot(vNormal);
			pFace.PointInPolygon(rProjection, out bool bInside, out _, out _);
			return bInside;
		}

		/// <summary>
		/// Where the segment p0-p1 crosses the plane of the face inside the face; false when it
		/// doesn't (a segment lying in the plane is left to the edge and vertex pairs).
		/// </summary>
		protected static bool my_segment_face_crossing(IwPolyFace pFace, in IwVector3d p0, in IwVector3d p1, double dTol, out IwVector3d rPoint)
		{
			rPoint = default;
			IwVector3d vNormal = pFace.GetNormal();
			IwVector3d vOrigin = pFace.GetPoint();
			double d0 = (p0 - vOrigin).Dot(vNormal);
			double d1 = (p1 - vOrigin).Dot(vNormal);
			if ((d0 > dTol && d1 > dTol) || (d0 < -dTol && d1 < -dTol))
				return false;
			double dDenominator = d0 - d1;
			if (Math.Abs(dDenominator) < 1e-300)
				return false;
			double t = Math.Clamp(d0 / dDenominator, 0.0, 1.0);
			rPoint = p0 + (p1 - p0) * t;
			pFace.PointInPolygon(rPoint, out bool bInside, out _, out _);
			return bInside;
		}
	}

	/// <summary>Local solvers with a query point (set with SetPoint) on their first side.</summary>
	public abstract class IwPLSPoint : IwPolyLocalSolver
	{
		public IwVector3d m_vPoint;

		protected IwPLSPoint(IwPolySolver rPolySolver, bool bReverseOrderSolve) : base(rPolySolver, bReverseOrderSolve)
		{
		}

		public void SetPoint(IwVector3d crPoint)
		{
			m_vPoint = crPoint;
		}

		/// <summary>
		/// A point answer: the query point comes first and the element is the only object. For
		/// RayFire the value is the distance along the ray.
		/// </summary>
		protected void my_add_point_answer(IwAObject pElement, in IwVector3d crPointOnElement, double? dRayParameter)
		{
			bool bSavedReverse = m_bReverseOrderSolve;
			m_bReverseOrderSolve = false;
			try
			{
				if (dRayParameter.HasValue)
					my_add_solution(pElement, m_vPoint, null, crPointOnElement, dRayParameter.Value);
				else
					my_add_answer(pElement, m_vPoint, null, crPointOnElement);
			}
			finally
			{
				m_bReverseOrderSolve = bSavedReverse;
			}
		}

		protected IwAObject my_element(IwAObject pObj1, IwAObject pObj2) => (pObj2 ?? pObj1);
	}

	public class IwPLSPointVertex : IwPLSPoint
	{
		public IwPLSPointVertex(IwPolySolver rPolySolver, bool bReverseOrderSolve) : base(rPolySolver, bReverseOrderSolve)
		{
		}

		internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
		{
			if (my_element(pObj1, pObj2) is not IwPolyVertex pVertex)
				return;
			IwVector3d vPoint = pVertex.Point;
			if (my_ray_direction(out IwVector3d vRay))
			{
				double t = (vPoint - m_vPoint).Dot(vRay);
				IwVector3d vOnRay = m_vPoint + vRay * t;
				if (t >= -m_rPolySolver.m_d3dTolerance && vOnRay.DistanceBetween(vPoint) <= m_rPolySolver.m_d3dTolerance)
					my_add_point_answer(pVertex, vPoint, Math.Max(t, 0.0));
				return;
			}
			my_add_point_answer(pVertex, vPoint, null);
		}
	}

	public class IwPLSPointEdge : IwPLSPoint
	{
		public IwPLSPointEdge(IwPolySolver rPolySolver, bool bReverseOrderSolve) : base(rPolySolver, bReverseOrderSolve)
		{
		}

		internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
		{
			if (my_element(pObj1, pObj2) is not IwPolyEdge pEdge)
				return;
			pEdge.GetEnds(out IwVector3d vStart, out IwVector3d vEnd);
			if (my_ray_direction(out IwVector3d vRay))
			{
				// The ray is taken as a segment long enough to pass the edge.
				double dReach = Math.Max(vStart.DistanceBetween(m_vPoint), vEnd.DistanceBetween(m_vPoint)) * 2.0 + 1.0;
				SegmentSegmentClosestPoints(m_vPoint, m_vPoint + vRay * dReach, vStart, vEnd, out double s, out _, out IwVector3d vOnRay, out IwVector3d vOnEdge);
				if (vOnRay.DistanceBetween(vOnEdge) <= m_rPolySolver.m_d3dTolerance)
					my_add_point_answer(pEdge, vOnEdge, s * dReach);
				return;
			}
			IwGeometryUtilities.SegmentPointDistance(vStart, vEnd, m_vPoint, out _, out double dParameter);
			my_add_point_answer(pEdge, vStart + (vEnd - vStart) * dParameter, null);
		}
	}

	public class IwPLSPointFace : IwPLSPoint
	{
		public IwPLSPointFace(IwPolySolver rPolySolver, bool bReverseOrderSolve) : base(rPolySolver, bReverseOrderSolve)
		{
		}

		internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
		{
			if (my_element(pObj1, pObj2) is not IwPolyFace pFace)
				return;
			if (my_ray_direction(out IwVector3d vRay))
			{
				IwVector3d vNormal = pFace.GetNormal();
				double dDenominator = vRay.Dot(vNormal);
				if (Math.Abs(dDenominator) < 1e-12)
					return;
				double t = (pFace.GetPoint() - m_vPoint).Dot(vNormal) / dDenominator;
				if (t < -m_rPolySolver.m_d3dTolerance)
					return;
				IwVector3d vHit = m_vPoint + vRay * t;
				pFace.PointInPolygon(vHit, out bool bInside, out _, out _);
				if (bInside)
					my_add_point_answer(pFace, vHit, Math.Max(t, 0.0));
				return;
			}
			// Only projections inside the face are answers of the face; the boundary's answers
			// come from its edges and vertices.
			if (my_project_into_face(pFace, m_vPoint, out IwVector3d vProjection))
				my_add_point_answer(pFace, vProjection, null);
		}
	}

	public class IwPLSVertexVertex : IwPolyLocalSolver
	{
		public IwPLSVertexVertex(IwPolySolver rPolySolver, bool bReverseOrderSolve) : base(rPolySolver, bReverseOrderSolve)
		{
		}

		internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
		{
			my_ordered(pObj1, pObj2, out IwAObject a, out IwAObject b);
			if (a is IwPolyVertex v0 && b is IwPolyVertex v1)
				my_add_answer(v0, v0.Point, v1, v1.Point);
		}
	}

	public class IwPLSVertexEdge : IwPolyLocalSolver
	{
		public IwPLSVertexEdge(IwPolySolver rPolySolver, bool bReverseOrderSolve) : base(rPolySolver, bReverseOrderSolve)
		{
		}

		internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
		{
			my_ordered(pObj1, pObj2, out IwAObject a, out IwAObject b);
			if (a is not IwPolyVertex pVertex || b is not IwPolyEdge pEdge)
				return;
			pEdge.GetEnds(out IwVector3d vStart, out IwVector3d vEnd);
			IwVector3d vPoint = pVertex.Point;
			IwGeometryUtilities.SegmentPointDistance(vStart, vEnd, vPoint, out _, out double dParameter);
			// Answers at the edge's ends belong to the vertex pairs.
			if (dParameter <= 0.0 || dParameter >= 1.0)
				return;
			my_add_answer(pVertex, vPoint, pEdge, vStart + (vEnd - vStart) * dParameter);
		}
	}

	public class IwPLSVertexFace : IwPolyLocalSolver
	{
		public IwPLSVertexFace(IwPolySolver rPolySolver, bool bReverseOrderSolve) : base(rPolySolver, bReverseOrderSolve)
		{
		}

		internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
		{
			my_ordered(pObj1, pObj2, out IwAObject a, out IwAObject b);
			if (a is not IwPolyVertex pVertex || b is not IwPolyFace pFace)
				return;
			IwVector3d vPoint = pVertex.Point;
			if (my_project_into_face(pFace, vPoint, out IwVector3d vProjection))
				my_add_answer(pVertex, vPoint, pFace, vProjection);
		}
	}

	public class IwPLSEdgeEdge : IwPolyLocalSolver
	{
		public IwPLSEdgeEdge(IwPolySolver rPolySolver, bool bReverseOrderSolve) : base(rPolySolver, bReverseOrderSolve)
		{
		}

		internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
		{
			my_ordered(pObj1, pObj2, out IwAObject a, out IwAObject b);
			if (a is not IwPolyEdge e0 || b is not IwPolyEdge e1)
				return;
			e0.GetEnds(out IwVector3d p0, out IwVector3d p1);
			e1.GetEnds(out IwVector3d q0, out IwVector3d q1);
			SegmentSegmentClosestPoints(p0, p1, q0, q1, out double s, out double t, out IwVector3d vOn0, out IwVector3d vOn1);
			// Answers at an edge's end belong to the vertex-edge pairs.
			if (s <= 0.0 || s >= 1.0 || t <= 0.0 || t >= 1.0)
				return;
			my_add_answer(e0, vOn0, e1, vOn1);
		}
	}

	public class IwPLSEdgeFace : IwPolyLocalSolver
	{
		public IwPLSEdgeFace(IwPolySolver rPolySolver, bool bReverseOrderSolve) : base(rPolySolver, bReverseOrderSolve)
		{
		}

		internal override void SolveIt(IwAObject pObj1, IwAObject pObj2)
		{
			my_ordered(pObj1, pObj2, out IwAObject a, out IwAObject b);
			if (a is not IwPolyEdge pEdge || b is not IwPolyFace pFace)
				return;
			pEdge.GetEnds(out IwVector3d p0, out IwVector3d p1);
			// An edge crossing the face touches it; the nearest points of an edge that doesn't
			// are at its ends or on the face's boundary, which the other pairs find.
			if (my_segment_face_crossing(pFace, p0, p1, m_rPolySolver.m_d3dTolerance, out IwVector3d vCrossing))
				my_add_answer(pEdge, vCrossing, pFace, vCrossing);
		}
	}
}
