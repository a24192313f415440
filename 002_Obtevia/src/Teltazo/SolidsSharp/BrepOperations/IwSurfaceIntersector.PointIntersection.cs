using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
	public abstract partial class IwSurfaceIntersector
	{
		/// <summary>
		/// Traces the one intersection curve through the given points, in their order (each
		/// holds its UV pair in m_vUVCurvePV[0, 0] and [1, 0]; the points are completed and get
		/// their curve parameter on the result, the first one 0 unless the curve is extended
		/// before it). The trace leaves the first point along pOptStartDirection (or towards the
		/// second point) and marches from point to point, taking each point as a curve point once
		/// the span to it fits the tolerances. With bExtendBeforeStart / bExtendAfterEnd the curve
		/// is continued beyond the first / last point up to the domain boundaries. The result is
		/// the 3D curve, both UV curves, its type and deviation (null curves when fewer than two
		/// points could be traced).
		/// </summary>
		public void DoPointIntersection(List<IwTsectPnt> crPoints, bool bExtendBeforeStart, bool bExtendAfterEnd,
			IwVector3d? pOptStartDirection, double? pdOpt3DApproximationTol, double? pdOptAngleTolRadians,
			out IwBSplineCurve rp3DCurve, out IwBSplineCurve rpSurface1UVCurve, out IwBSplineCurve rpSurface2UVCurve,
			out IwTsectCurveType reCurveType, out double rdDeviation)
		{
			rp3DCurve = null;
			rpSurface1UVCurve = null;
			rpSurface2UVCurve = null;
			reCurveType = IwTsectCurveType.Crossing;
			rdDeviation = 0.0;
			if (pdOpt3DApproximationTol.HasValue)
			{
				m_d3DApproximationTol = pdOpt3DApproximationTol.Value;
			}
			if (pdOptAngleTolRadians.HasValue)
			{
				m_dAngleTolRadians = pdOptAngleTolRadians.Value;
			}
			if (crPoints.Count == 0)
			{
				return;
			}

			// Complete the given points, each tangent following the one before.
			Span<IwVector2d> uvs = stackalloc IwVector2d[2];
			m_dCurveTraceDirection = 1.0;
			for (int k = 0; k < crPoints.Count; k++)
			{
				IwTsectPnt pnt = crPoints[k];
				IwTsectPnt? pPrevious = k > 0 ? crPoints[k - 1] : null;
				uvs[0] = pnt.m_vUVCurvePV[0, 0];
				uvs[1] = pnt.m_vUVCurvePV[1, 0];
				bool bFailed = ComputePointValues(uvs, pnt, pPrevious, null, null);
				if (k == 0)
				{
					IwVector3d? vWanted = pOptStartDirection;
					if (!vWanted.HasValue && crPoints.Count > 1)
					{
						var pSecond = crPoints[1];
						IwVector3d p1 = m_cpSurface[0].EvaluatePoint(pSecond.m_vUVCurvePV[0, 0]);
						vWanted = p1 - pnt.m_v3DCurvePV[0];
					}
					if (bFailed || pnt.m_v3DCurvePV[1].IsZeroVector())
					{
						if (!vWanted.HasValue || vWanted.Value.IsZeroVector())
						{
							return;
						}
						SetPointTangent(pnt, vWanted.Value.Unit());
					}
					else if (vWanted.HasValue && pnt.m_v3DCurvePV[1].Dot(vWanted.Value) < 0.0)
					{
						NegatePointTangent(pnt);
					}
				}
				else if (bFailed || pnt.m_v3DCurvePV[1].IsZeroVector())
				{
					IwVector3d vChord = pnt.m_v3DCurvePV[0] - pPrevious.m_v3DCurvePV[0];
					SetPointTangent(pnt, vChord.IsZeroVector() ? pPrevious.m_v3DCurvePV[1] : vChord.Unit());
				}
			}

			m_vCurvePoints.Init();
			m_bCurveIsClosed = false;
			m_bSkipFlush = false;
			m_bCurveCrossedSeam = false;
			m_dMaxTraceStep = ComputeMaxTraceStep();
			crPoints[0].m_dCurveParameter = 0.0;
			m_vCurvePoints.Append(crPoints[0]);
			for (int k = 1; k < crPoints.Count; k++)
			{
				MarchToPoint(crPoints[k]);
			}

			var noCurves = new List<IwCurve>();
			if (bExtendAfterEnd)
			{
				m_bContinueTrace = true;
				try
				{
					m_dCurveTraceDirection = 1.0;
					TraceCurve(m_vCurvePoints.LastNodeInList, noCurves);
				}
				finally
				{
					m_bContinueTrace = false;
				}
			}
			if (bExtendBeforeStart)
			{
				ReverseCurveDirection();
				m_dCurveTraceDirection = -1.0;
				TraceCurve(m_vCurvePoints.LastNodeInList, noCurves);
				m_dCurveTraceDirection = 1.0;
				ReverseCurveDirection();
			}
			m_bSkipFlush = false;

			var curves3D = new List<IwCurve>();
			var curvesUV1 = new List<IwCurve>();
			var curvesUV2 = new List<IwCurve>();
			var types = new List<IwTsectCurveType>();
			var deviations = new List<double>();
			FlushCurve(curves3D, curvesUV1, curvesUV2, types, deviations);
			if (curves3D.Count == 0)
			{
				return;
			}
			rp3DCurve = curves3D[0] as IwBSplineCurve;
			rpSurface1UVCurve = curvesUV1[0] as IwBSplineCurve;
			rpSurface2UVCurve = curvesUV2[0] as IwBSplineCurve;
			reCurveType = types[0];
			for (int i = 0; i < deviations.Count; i++)
			{
				rdDeviation = Math.Max(rdDeviation, deviations[i]);
			}
		}

		/// <summary>
		/// Marches from the last curve point to the target point and appends it: regular steps
		/// (halved and doubled as in TraceCurve) until the target lies within a step and the span
		/// to it fits the tolerances. A march that cannot go on (or runs past the target) takes the
		/// target at once, so that every given point gets its curve parameter.
		/// </summary>
		private void MarchToPoint(IwTsectPnt rTarget)
		{
			double dTol = m_d3DApproximationTol;
			double dMinStep = 0.01 * dTol;
			double dStep = 0.0;
			for (int lCount = 0; lCount < MaxTracePoints; lCount++)
			{
				IwTsectPnt pLast = m_vCurvePoints.LastNodeInList;
				IwVector3d vToTarget = rTarget.m_v3DCurvePV[0] - pLast.m_v3DCurvePV[0];
				double dRemaining = vToTarget.Length();
				if (dRemaining <= dMinStep || vToTarget.Dot(pLast.m_v3DCurvePV[1]) <= 0.0)
				{
					break;
				}
				ComputeStepSize(pLast, dStep, out dStep);
				dStep = Math.Min(dStep, m_dMaxTraceStep);
				if (dStep >= dRemaining)
				{
					double dAngle = pLast.m_v3DCurvePV[1].AngleBetweenInRadians(rTarget.m_v3DCurvePV[1]);
					if (dAngle <= m_dAngleTolRadians && SpanDeviation(pLast, rTarget, dRemaining) <= dTol)
					{
						break;
					}
					dStep = 0.5 * dRemaining;
				}
				IwTsectPnt pNext = new IwTsectPnt();
				ComputeNextPoint(pLast, dStep, pNext, out bool bGood, out _, out _, out _, out bool bBoundaryHit);
				while (!bGood && !bBoundaryHit && dStep >= dMinStep)
				{
					dStep *= 0.5;
					ComputeNextPoint(pLast, dStep, pNext, out bGood, out _, out _, out _, out bBoundaryHit);
				}
				if (!bGood)
				{
					break;
				}
				AddPointToCurve(pNext);
			}
			IwTsectPnt pEnd = m_vCurvePoints.LastNodeInList;
			rTarget.m_dCurveParameter = pEnd.m_dCurveParameter + pEnd.m_v3DCurvePV[0].DistanceBetween(rTarget.m_v3DCurvePV[0]);
			if (rTarget.m_v3DCurvePV[1].Dot(pEnd.m_v3DCurvePV[1]) < 0.0)
			{
				NegatePointTangent(rTarget);
			}
			AddPointToCurve(rTarget);
		}
	}
}
