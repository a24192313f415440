using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
	public abstract partial class IwSurfaceTracer
	{
		/// <summary>
		/// Queues a start point unless one is already queued at the same UV point (within 1e-10
		/// of the domain size) or at the same 3D point within the tolerance. Singular points go to
		/// the end of the queue, which DoTrace takes first, so the curves leaving a singularity are
		/// traced next.
		/// </summary>
		public void AddStartPoint(IwTracePnt rStartPnt)
		{
			double dUVTol = 1.0e-10 * (1.0 + m_vUVDomain.DiagonalVector.Length());
			IwVector3d vPoint = m_cpSurface.EvaluatePoint(rStartPnt.m_vUVCurvePV[0]);
			var queued = new List<IwTracePnt>(8);
			m_vStartPoints.GetAllNodes(queued);
			foreach (IwTracePnt pnt in queued)
			{
				if (pnt.m_vUVCurvePV[0].DistanceBetween(rStartPnt.m_vUVCurvePV[0]) <= dUVTol)
				{
					return;
				}
				if (m_cpSurface.EvaluatePoint(pnt.m_vUVCurvePV[0]).DistanceBetween(vPoint) <= m_d3DApproximationTol
					&& pnt.m_ePointType == rStartPnt.m_ePointType)
				{
					return;
				}
			}
			if (rStartPnt.m_ePointType == IwTracePointType.IW_TP_SINGULARITY)
			{
				m_vStartPoints.Append(rStartPnt);
			}
			else
			{
				m_vStartPoints.Prepend(rStartPnt);
			}
		}

		/// <summary>
		/// Called for every new point of a trace: ends the trace (rbDone) when the curve has come
		/// back to its first point (a closed curve), and drops queued start points the curve runs
		/// through, as tracing from them would find this curve again.
		/// </summary>
		public virtual void TestPoint(IwTracePnt rNextTSP, out bool rbDone)
		{
			rbDone = false;
			IwVector3d vNext = rNextTSP.m_v3DCurvePV[0];
			var queued = new List<IwTracePnt>(8);
			m_vStartPoints.GetAllNodes(queued);
			foreach (IwTracePnt pnt in queued)
			{
				if (m_cpSurface.EvaluatePoint(pnt.m_vUVCurvePV[0]).DistanceBetween(vNext) <= m_d3DApproximationTol)
				{
					m_vStartPoints.Remove(pnt);
				}
			}
			IwTracePnt pFirst = m_vCurvePoints.FirstNodeInList;
			IwTracePnt pLast = m_vCurvePoints.LastNodeInList;
			if (pFirst == null || pLast == null || ReferenceEquals(pFirst, pLast) || ReferenceEquals(pFirst.m_pNext, pLast))
			{
				return;
			}
			IwVector3d vToFirst = pFirst.m_v3DCurvePV[0] - pLast.m_v3DCurvePV[0];
			double dStep = pLast.m_v3DCurvePV[0].DistanceBetween(vNext);
			if (vNext.DistanceBetween(pFirst.m_v3DCurvePV[0]) <= m_d3DApproximationTol
				|| (vToFirst.Length() <= dStep && vToFirst.Dot(pLast.m_v3DCurvePV[1]) > 0.0
					&& pFirst.m_v3DCurvePV[1].Dot(pLast.m_v3DCurvePV[1]) > 0.0))
			{
				// Close onto the first point itself.
				rNextTSP.m_vUVCurvePV[0] = pFirst.m_vUVCurvePV[0];
				rNextTSP.m_vUVCurvePV[1] = pFirst.m_vUVCurvePV[1];
				rNextTSP.m_v3DCurvePV[0] = pFirst.m_v3DCurvePV[0];
				rNextTSP.m_v3DCurvePV[1] = pFirst.m_v3DCurvePV[1];
				rNextTSP.m_dCurveParameter = pLast.m_dCurveParameter + Math.Max(vToFirst.Length(), 1.0e-12);
				m_bCurveIsClosed = true;
				rbDone = true;
			}
		}

		/// <summary>
		/// How far a span between two trace points departs from the traced curve: at a quarter,
		/// half and three quarters of the span the cubic Hermite interpolants of the UV and 3D
		/// points (derivatives scaled by the step) are compared, the surface point at the UV
		/// interpolant against the 3D interpolant (the deviation), and the UV interpolant must
		/// still lie on the curve. Satisfied when both hold within the tolerance.
		/// </summary>
		public virtual void ComputeSpanDeviation(IwTracePnt crCurrPnt, IwTracePnt crNextPnt, double dStepSize,
			out double rdDeviationFound, out bool rbSatisfiesTolerances)
		{
			rdDeviationFound = 0.0;
			rbSatisfiesTolerances = true;
			for (int k = 1; k <= 3; k++)
			{
				double t = 0.25 * k;
				double t2 = t * t, t3 = t2 * t;
				double h00 = 2.0 * t3 - 3.0 * t2 + 1.0, h10 = (t3 - 2.0 * t2 + t) * dStepSize;
				double h01 = -2.0 * t3 + 3.0 * t2, h11 = (t3 - t2) * dStepSize;
				IwVector2d uv = crCurrPnt.m_vUVCurvePV[0] * h00 + crCurrPnt.m_vUVCurvePV[1] * h10
					+ crNextPnt.m_vUVCurvePV[0] * h01 + crNextPnt.m_vUVCurvePV[1] * h11;
				uv = m_vUVDomain.ClampPoint2d(in uv);
				IwVector3d p = crCurrPnt.m_v3DCurvePV[0] * h00 + crCurrPnt.m_v3DCurvePV[1] * h10
					+ crNextPnt.m_v3DCurvePV[0] * h01 + crNextPnt.m_v3DCurvePV[1] * h11;
				double dDeviation = m_cpSurface.EvaluatePoint(uv).DistanceBetween(p);
				rdDeviationFound = Math.Max(rdDeviationFound, dDeviation);
				if (dDeviation > m_d3DApproximationTol || !DoesPointLieOnCurve(uv, false))
				{
					rbSatisfiesTolerances = false;
					return;
				}
			}
		}

		/// <summary>
		/// Turns the traced points into a 3D curve and its UV curve and clears them: piecewise
		/// cubic Bezier curves whose spans are the cubic Hermite interpolants of the points with
		/// their derivatives (knots at the curve parameters), with the largest point deviation.
		/// Fewer than two distinct points give nothing.
		/// </summary>
		public virtual void FlushCurve(List<IwCurve> r3DCurves, List<IwCurve> rSurfaceUVCurves, List<double> rDeviations)
		{
			var points = new List<IwTracePnt>(64);
			m_vCurvePoints.GetAllNodes(points);
			m_vCurvePoints.Init();
			var kept = new List<IwTracePnt>(points.Count);
			foreach (IwTracePnt p in points)
			{
				if (kept.Count == 0 || p.m_dCurveParameter - kept[kept.Count - 1].m_dCurveParameter > 1.0e-12)
				{
					kept.Add(p);
				}
			}
			if (kept.Count < 2)
			{
				return;
			}
			var knots = new List<double>(kept.Count);
			var poly3D = new List<IwVector3d>(3 * kept.Count);
			var polyUV = new List<IwVector3d>(3 * kept.Count);
			double dDeviation = 0.0;
			for (int k = 0; k < kept.Count; k++)
			{
				IwTracePnt p = kept[k];
				knots.Add(p.m_dCurveParameter);
				dDeviation = Math.Max(dDeviation, p.m_dDeviation);
				if (k > 0)
				{
					IwTracePnt q = kept[k - 1];
					double dThird = (p.m_dCurveParameter - q.m_dCurveParameter) / 3.0;
					poly3D.Add(q.m_v3DCurvePV[0] + q.m_v3DCurvePV[1] * dThird);
					poly3D.Add(p.m_v3DCurvePV[0] - p.m_v3DCurvePV[1] * dThird);
					IwVector2d uvOut = q.m_vUVCurvePV[0] + q.m_vUVCurvePV[1] * dThird;
					IwVector2d uvIn = p.m_vUVCurvePV[0] - p.m_vUVCurvePV[1] * dThird;
					polyUV.Add(new IwVector3d(uvOut.x, uvOut.y, 0.0));
					polyUV.Add(new IwVector3d(uvIn.x, uvIn.y, 0.0));
				}
				poly3D.Add(p.m_v3DCurvePV[0]);
				polyUV.Add(new IwVector3d(p.m_vUVCurvePV[0].x, p.m_vUVCurvePV[0].y, 0.0));
			}
			int lBefore = r3DCurves.Count;
			my_flush_curve(3, poly3D, knots, r3DCurves);
			if (r3DCurves.Count == lBefore)
			{
				return;
			}
			my_flush_curve(2, polyUV, knots, rSurfaceUVCurves);
			rDeviations.Add(dDeviation);
		}
	}
}
