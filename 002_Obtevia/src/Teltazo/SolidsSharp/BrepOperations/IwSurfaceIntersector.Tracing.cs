using System;
using System.Collections.Generic;
using Obtevia;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
	/// <summary>
	/// The marching core of the surface/surface intersector: point values of intersection points
	/// (ComputePointValues), tracing a curve from a start point by predictor (step along the
	/// tangent) and corrector (intersection of both surfaces with the plane normal to the tangent)
	/// with step control by deviation and turning angle (TraceCurve), and turning the traced points
	/// into piecewise cubic curves in 3D and on both surfaces (FlushCurve).
	/// </summary>
	public abstract partial class IwSurfaceIntersector
	{
		/// <summary>
		/// Sine of the angle between the surface normals below which a point counts as a tangent
		/// contact, whose curve directions come from second order (ComputeSingularityPoint).
		/// </summary>
		private const double TangentContactSine = 1.0e-6;

		/// <summary>Largest number of points traced for one curve.</summary>
		private const int MaxTracePoints = 5000;

		/// <summary>Set by TraceCurve when the traced points must not become a curve (a curve
		/// already found, or no direction to trace); FlushCurve then only discards them.</summary>
		private bool m_bSkipFlush;

		/// <summary>The longest step of the current trace (a tenth of the smaller surface's size).</summary>
		private double m_dMaxTraceStep;

		/// <summary>Makes a forward TraceCurve continue the current points instead of starting a
		/// new curve (extending a point-based curve past its last point).</summary>
		private bool m_bContinueTrace;

		/// <summary>
		/// Fills the intersection point at the UV values (one per surface): both surfaces'
		/// derivatives up to second order in m_vSurfacePV[i] ([a, b] = d^(a+b)S/du^a dv^b, with
		/// the unit normal in [2, 2]), the UV points, the 3D point (midway between the surface
		/// points, their distance as the deviation), the unit 3D tangent along n0 x n1 and its UV
		/// images, the angle between the tangent planes and the point type. Unless refinement may
		/// not move the point, the UV values are first refined onto the intersection (in the plane
		/// normal to the previous tangent when there is a previous point). The tangent follows the
		/// previous point's, or the trace direction. Where the normals are parallel (tangent
		/// contact) or a surface is singular, ComputeSingularityPoint gives the curve directions:
		/// the first becomes this point's, the others are added to rNewPnts as copies of the
		/// point. Returns false when the point has values to trace from, true on failure (no
		/// direction, or the evaluation failed).
		/// </summary>
		internal virtual bool ComputePointValues(Span<IwVector2d> aUVValues, IwTsectPnt rTsectPnt, IwTsectPnt? pOptPreviousPnt,
			double? pdStepSize, List<IwTsectPnt> rNewPnts)
		{
			try
			{
				Span<IwVector2d> uvs = stackalloc IwVector2d[2];
				uvs[0] = aUVValues[0];
				uvs[1] = aUVValues[1];
				if (!m_bDontAllowRefinementToMovePoint)
				{
					RefineIntersectionPoint(uvs, pOptPreviousPnt);
				}
				EvaluateIntersectionPoint(uvs, rTsectPnt);
				aUVValues[0] = uvs[0];
				aUVValues[1] = uvs[1];

				IwVector3d n0 = rTsectPnt.m_vSurfacePV[0][2, 2];
				IwVector3d n1 = rTsectPnt.m_vSurfacePV[1][2, 2];
				IwVector3d vTangent = n0.CrossProduct(n1);
				double dSine = vTangent.Length();
				bool bRegular = !n0.IsZeroVector() && !n1.IsZeroVector();
				if (bRegular && dSine > TangentContactSine)
				{
					vTangent = vTangent * (1.0 / dSine);
					if (pOptPreviousPnt != null)
					{
						if (vTangent.Dot(pOptPreviousPnt.m_v3DCurvePV[1]) < 0.0)
						{
							vTangent = -vTangent;
						}
					}
					else if (m_dCurveTraceDirection < 0.0)
					{
						vTangent = -vTangent;
					}
					SetPointTangent(rTsectPnt, vTangent);
					rTsectPnt.m_ePointType = IwIntersectionPointType.IW_IP_CROSSING;
					return false;
				}

				// Tangent contact or singular surface point: the directions come from second
				// order.
				List<IwTsectPnt> extras = rNewPnts ?? new List<IwTsectPnt>(4);
				int lFirstExtra = extras.Count;
				ComputeSingularityPoint(uvs, rTsectPnt, extras);
				if (rTsectPnt.m_v3DCurvePV[1].IsZeroVector())
				{
					return true;
				}
				if (pOptPreviousPnt != null)
				{
					// Continue along the branch closest to the direction arrived from.
					IwVector3d vPrevious = pOptPreviousPnt.m_v3DCurvePV[1];
					double dBest = rTsectPnt.m_v3DCurvePV[1].Dot(vPrevious);
					int lBest = -1;
					for (int i = lFirstExtra; i < extras.Count; i++)
					{
						double d = extras[i].m_v3DCurvePV[1].Dot(vPrevious);
						if (d > dBest)
						{
							dBest = d;
							lBest = i;
						}
					}
					if (lBest >= 0)
					{
						CopyPointTangent(extras[lBest], rTsectPnt);
					}
					extras.RemoveRange(lFirstExtra, extras.Count - lFirstExtra);
				}
				return false;
			}
			catch (IwException)
			{
				return true;
			}
			catch (ArithmeticException)
			{
				return true;
			}
		}

		/// <summary>
		/// Moves the UV pair onto the intersection by a local surface/surface solve, within the
		/// plane normal to the previous tangent through the current point when there is a previous
		/// point (so the point does not slide along the curve). The refined values are kept only
		/// when they are closer than the given ones.
		/// </summary>
		private void RefineIntersectionPoint(Span<IwVector2d> uvs, IwTsectPnt? pOptPreviousPnt)
		{
			IwVector3d p0 = m_cpSurface[0].EvaluatePoint(uvs[0]);
			IwVector3d p1 = m_cpSurface[1].EvaluatePoint(uvs[1]);
			double dGap = p0.DistanceBetween(p1);
			if (dGap <= 1.0e-3 * m_d3DApproximationTol)
			{
				return;
			}
			IwVector3d? vPlanePoint = null;
			IwVector3d? vPlaneNormal = null;
			if (pOptPreviousPnt != null && !pOptPreviousPnt.m_v3DCurvePV[1].IsZeroVector())
			{
				vPlanePoint = (p0 + p1) * 0.5;
				vPlaneNormal = pOptPreviousPnt.m_v3DCurvePV[1];
			}
			IwSolution sSolution = default;
			m_cpSurface[0].LocalSurfaceIntersect(m_vUVDomain[0], m_cpSurface[1], m_vUVDomain[1], 1.0e-3 * m_d3DApproximationTol,
				uvs[0], uvs[1], vPlanePoint, vPlaneNormal, true, out _, ref sSolution);
			if (sSolution.m_lNumVariables == 4 && sSolution.m_vStart.m_dSolutionValue < dGap)
			{
				uvs[0] = new IwVector2d(sSolution.m_vStart[0], sSolution.m_vStart[1]);
				uvs[1] = new IwVector2d(sSolution.m_vStart[2], sSolution.m_vStart[3]);
			}
		}

		/// <summary>
		/// Evaluates both surfaces at the UV pair into the point: derivatives, unit normals
		/// ([2, 2]; zero at a singular point), UV points, 3D point and deviation.
		/// </summary>
		private void EvaluateIntersectionPoint(Span<IwVector2d> uvs, IwTsectPnt rTsectPnt)
		{
			Span<IwVector3d> aBuffer = stackalloc IwVector3d[9];
			IwVector3d vSum = IwVector3d.Zero;
			Span<IwVector3d> aPoints = stackalloc IwVector3d[2];
			for (int i = 0; i < 2; i++)
			{
				aBuffer.Clear();
				Span2d<IwVector3d> aDerivs = new Span2d<IwVector3d>(aBuffer, 3, 3);
				m_cpSurface[i].Evaluate(uvs[i], 2, 2, true, true, true, aDerivs);
				IwVector3d[,] aPV = rTsectPnt.m_vSurfacePV[i];
				for (int a = 0; a <= 2; a++)
				{
					for (int b = 0; b <= 2; b++)
					{
						aPV[a, b] = a + b <= 2 ? aDerivs[a, b] : IwVector3d.Zero;
					}
				}
				IwVector3d vNormal = aPV[1, 0].CrossProduct(aPV[0, 1]);
				double dLength = vNormal.Length();
				double dScale = aPV[1, 0].Length() * aPV[0, 1].Length();
				aPV[2, 2] = dLength > 1.0e-12 * dScale && dLength > 0.0 ? vNormal * (1.0 / dLength) : IwVector3d.Zero;
				rTsectPnt.m_vUVCurvePV[i, 0] = uvs[i];
				aPoints[i] = aPV[0, 0];
				vSum = vSum + aPV[0, 0];
			}
			rTsectPnt.m_v3DCurvePV[0] = vSum * 0.5;
			rTsectPnt.m_dDeviation = aPoints[0].DistanceBetween(aPoints[1]);
			IwVector3d n0 = rTsectPnt.m_vSurfacePV[0][2, 2];
			IwVector3d n1 = rTsectPnt.m_vSurfacePV[1][2, 2];
			double dCos = Math.Min(1.0, Math.Abs(n0.Dot(n1)));
			rTsectPnt.m_dTangentPlaneAngleRad = n0.IsZeroVector() || n1.IsZeroVector() ? 0.0 : Math.Acos(dCos);
		}

		/// <summary>
		/// Sets the unit 3D tangent of the point and its images in both UV spaces (the UV vectors
		/// whose surface derivatives give the tangent).
		/// </summary>
		internal static void SetPointTangent(IwTsectPnt rTsectPnt, IwVector3d vTangent)
		{
			rTsectPnt.m_v3DCurvePV[1] = vTangent;
			for (int i = 0; i < 2; i++)
			{
				IwVector2d vUV = default;
				IwSurface.iwsurf_DropVector(rTsectPnt.m_vSurfacePV[i][1, 0], rTsectPnt.m_vSurfacePV[i][0, 1], vTangent, ref vUV);
				rTsectPnt.m_vUVCurvePV[i, 1] = vUV;
			}
		}

		private static void CopyPointTangent(IwTsectPnt crFrom, IwTsectPnt rTo)
		{
			rTo.m_v3DCurvePV[1] = crFrom.m_v3DCurvePV[1];
			rTo.m_vUVCurvePV[0, 1] = crFrom.m_vUVCurvePV[0, 1];
			rTo.m_vUVCurvePV[1, 1] = crFrom.m_vUVCurvePV[1, 1];
		}

		private static void NegatePointTangent(IwTsectPnt rTsectPnt)
		{
			rTsectPnt.m_v3DCurvePV[1] = -rTsectPnt.m_v3DCurvePV[1];
			rTsectPnt.m_vUVCurvePV[0, 1] = -rTsectPnt.m_vUVCurvePV[0, 1];
			rTsectPnt.m_vUVCurvePV[1, 1] = -rTsectPnt.m_vUVCurvePV[1, 1];
		}

		/// <summary>
		/// A single crossing of a surface boundary curve with the other surface (FindBoundaryStartPoints):
		/// the UV pair is the boundary's fixed parameter with the solution's curve parameter on
		/// the boundary's surface and the solution's UV on the other. The point (and any further
		/// branch points of a tangent or singular crossing) becomes a start point, or, lying on
		/// the other surface's boundary, an edge crossing checked once all curves along
		/// boundaries are known. Points already on a found curve are dropped.
		/// </summary>
		internal void ProcessSingleValue(IwSrfParamType paramType, int rayCurveSurfaceId, double normalizedParam, in IwSolution solution,
			IwCurve rayCurve, in IwExtent1d rayCurveInterval, List<IwTsectPnt> edgeCrossings, List<IwCurve> alreadyFoundIntCurves)
		{
			Span<IwVector2d> span = stackalloc IwVector2d[2];
			if (paramType == IwSrfParamType.UDirection)
			{
				span[rayCurveSurfaceId].x = m_vUVDomain[rayCurveSurfaceId].GetXInterval().Evaluate(normalizedParam);
				span[rayCurveSurfaceId].y = solution.m_vStart[0];
			}
			else
			{
				span[rayCurveSurfaceId].y = m_vUVDomain[rayCurveSurfaceId].GetYInterval().Evaluate(normalizedParam);
				span[rayCurveSurfaceId].x = solution.m_vStart[0];
			}
			span[1 - rayCurveSurfaceId].x = solution.m_vStart[1];
			span[1 - rayCurveSurfaceId].y = solution.m_vStart[2];
			var points = new List<IwTsectPnt>(4);
			var pnt = new IwTsectPnt();
			if (ComputePointValues(span, pnt, null, null, points))
			{
				return;
			}
			points.Add(pnt);
			foreach (IwTsectPnt item in points)
			{
				if (IsPointOnCurve(item.m_v3DCurvePV[0], alreadyFoundIntCurves))
				{
					continue;
				}
				item.m_dDeviation = Math.Max(item.m_dDeviation, solution.m_vStart.m_dSolutionValue);
				if (m_vUVDomain[1 - rayCurveSurfaceId].IsPoint2dOnBoundary(span[1 - rayCurveSurfaceId], 1E-08))
				{
					edgeCrossings.Add(item);
				}
				else
				{
					AddStartPoint(item);
				}
			}
		}

		/// <summary>
		/// Traces the intersection curve from the start point along its tangent, appending points
		/// to m_vCurvePoints with the curve parameter (accumulated chord length). A forward trace
		/// (m_dCurveTraceDirection 1) starts a new curve at the start point, turning its
		/// direction into the domains when it would leave them at once; a backward trace continues
		/// the reversed points of the forward trace. Each step is the tangent predictor followed
		/// by the intersection of both surfaces with the plane normal to the tangent; a step is
		/// halved until the span deviates less than the tolerance from the true curve at its
		/// middle and turns less than the angle tolerance, and doubled while it stays well inside
		/// both. The trace ends on a domain boundary, on returning to its start (a closed curve),
		/// at a tangent or singular point (queued as a start point for its other branches), when
		/// the step gets below a hundredth of the tolerance, or after MaxTracePoints points.
		/// Returns true when the points are not to become a curve: the first step lies on a curve
		/// already found (with the start point), or there is no direction to trace.
		/// </summary>
		internal bool TraceCurve(IwTsectPnt rStartPoint, List<IwCurve> r3DCurves)
		{
			bool bFresh = (m_dCurveTraceDirection > 0.0 && !m_bContinueTrace) || m_vCurvePoints.FirstNodeInList == null;
			if (bFresh)
			{
				m_vCurvePoints.Init();
				m_bCurveIsClosed = false;
				m_bSkipFlush = false;
				m_bCurveCrossedSeam = false;
				m_dMaxTraceStep = ComputeMaxTraceStep();
				rStartPoint.m_dCurveParameter = 0.0;
				m_vCurvePoints.Append(rStartPoint);
				if (rStartPoint.m_v3DCurvePV[1].IsZeroVector())
				{
					m_bSkipFlush = true;
					return true;
				}
				TestAndCrossSeam(rStartPoint);
				if (StepLeavesDomains(rStartPoint))
				{
					NegatePointTangent(rStartPoint);
					if (StepLeavesDomains(rStartPoint))
					{
						// A corner both ways: nothing to trace.
						m_bSkipFlush = true;
						return true;
					}
				}
			}

			double dTol = m_d3DApproximationTol;
			double dMinStep = 0.01 * dTol;
			double dStep = 0.0;
			int lCount = 0;
			while (true)
			{
				lCount++;
				IwTsectPnt pLast = m_vCurvePoints.LastNodeInList;
				// A tangent or singular point reached by a step ends the curve; all its branches
				// are queued as start points (the one just traced is found again as a duplicate).
				if (lCount > 1 && IsBranchPoint(pLast) && pLast != m_vCurvePoints.FirstNodeInList)
				{
					QueueBranches(pLast);
					break;
				}
				ComputeStepSize(pLast, dStep, out dStep);
				dStep = Math.Min(dStep, m_dMaxTraceStep);
				IwTsectPnt pNext = new IwTsectPnt();
				ComputeNextPoint(pLast, dStep, pNext, out bool bGood, out double dDeviation, out double dAngle, out bool bClipped, out bool bBoundaryHit);
				bool bReduced = false;
				bool bStop = false;
				while (!bGood)
				{
					if (bBoundaryHit)
					{
						bStop = true;
						break;
					}
					dStep *= 0.5;
					if (dStep < dMinStep)
					{
						bStop = true;
						break;
					}
					bReduced = true;
					ComputeNextPoint(pLast, dStep, pNext, out bGood, out dDeviation, out dAngle, out bClipped, out bBoundaryHit);
				}
				if (bStop)
				{
					break;
				}
				if (!bClipped && !bReduced && dDeviation < dTol / 8.0 && dAngle < m_dAngleTolRadians / 2.0)
				{
					// Grow while the points stay well inside the tolerances.
					while (dStep * 2.0 <= m_dMaxTraceStep)
					{
						IwTsectPnt pTrial = new IwTsectPnt();
						ComputeNextPoint(pLast, dStep * 2.0, pTrial, out bool bTrialGood, out double dTrialDeviation, out double dTrialAngle,
							out bool bTrialClipped, out _);
						if (!bTrialGood || pTrial.m_dCurveParameter <= pNext.m_dCurveParameter)
						{
							break;
						}
						pNext = pTrial;
						dStep *= 2.0;
						bClipped = bTrialClipped;
						if (bClipped || dTrialDeviation >= dTol / 8.0 || dTrialAngle >= m_dAngleTolRadians / 2.0)
						{
							break;
						}
					}
				}
				if (lCount == 1 && IsPointOnCurve(pNext.m_v3DCurvePV[0], r3DCurves) && IsPointOnCurve(rStartPoint.m_v3DCurvePV[0], r3DCurves))
				{
					m_bSkipFlush = true;
					break;
				}
				if (m_dCurveTraceDirection > 0.0 && m_vCurvePoints.FirstNodeInList != pLast && ClosesOnStart(pLast, pNext))
				{
					IwTsectPnt pFirst = m_vCurvePoints.FirstNodeInList;
					IwTsectPnt pClose = new IwTsectPnt(pFirst);
					pClose.m_dDeviation = pFirst.m_dDeviation;
					pClose.m_dTangentPlaneAngleRad = pFirst.m_dTangentPlaneAngleRad;
					pClose.m_dCurveParameter = pLast.m_dCurveParameter + pLast.m_v3DCurvePV[0].DistanceBetween(pFirst.m_v3DCurvePV[0]);
					AddPointToCurve(pClose);
					m_bCurveIsClosed = true;
					break;
				}
				TestAndCrossSeam(pNext);
				AddPointToCurve(pNext);
				if (bClipped && IsOnAnyBoundary(pNext))
				{
					pNext.m_ePointType = IwIntersectionPointType.IW_IP_CLIPPED_POINT;
					break;
				}
				if (lCount >= MaxTracePoints)
				{
					break;
				}
			}
			return m_bSkipFlush;
		}

		/// <summary>
		/// Queues every branch of a tangent or singular point as a start point: the point's
		/// values are computed afresh (without a previous point, so no branch is dropped and the
		/// point stays where it is).
		/// </summary>
		private void QueueBranches(IwTsectPnt pBranchPoint)
		{
			Span<IwVector2d> uvs = stackalloc IwVector2d[2];
			uvs[0] = pBranchPoint.m_vUVCurvePV[0, 0];
			uvs[1] = pBranchPoint.m_vUVCurvePV[1, 0];
			var branches = new List<IwTsectPnt>(4);
			var pMain = new IwTsectPnt();
			bool bKeep = m_bDontAllowRefinementToMovePoint;
			m_bDontAllowRefinementToMovePoint = true;
			bool bFailed;
			try
			{
				bFailed = ComputePointValues(uvs, pMain, null, null, branches);
			}
			finally
			{
				m_bDontAllowRefinementToMovePoint = bKeep;
			}
			if (bFailed)
			{
				return;
			}
			branches.Add(pMain);
			foreach (IwTsectPnt pBranch in branches)
			{
				pBranch.m_dDeviation = pBranchPoint.m_dDeviation;
				AddStartPoint(pBranch);
			}
		}

		private static bool IsBranchPoint(IwTsectPnt pnt)
		{
			return pnt.m_ePointType == IwIntersectionPointType.IW_IP_SINGULARITY
				|| pnt.m_ePointType == IwIntersectionPointType.IW_IP_TANGENT_POINT;
		}

		/// <summary>
		/// One step of the trace from rLast: the step is clipped to both UV domains along the UV
		/// tangents (rbClipped; rbBoundaryHit when nothing is left of it), the intersection is
		/// solved in the plane normal to the tangent at the predicted point, and the new point is
		/// good when it moved forward, its tangent turned less than the angle tolerance and the
		/// cubic through both points deviates less than the tolerance from the true curve at the
		/// middle (rdDeviationFound).
		/// </summary>
		private void ComputeNextPoint(IwTsectPnt rLast, double dStep, IwTsectPnt rNext, out bool rbFoundGoodPoint,
			out double rdDeviationFound, out double rdAngleFoundRad, out bool rbClipped, out bool rbBoundaryHit)
		{
			rbFoundGoodPoint = false;
			rdDeviationFound = 0.0;
			rdAngleFoundRad = 0.0;
			rbClipped = false;
			rbBoundaryHit = false;
			IwVector3d vTangent = rLast.m_v3DCurvePV[1];
			double dUsed = dStep;
			for (int i = 0; i < 2; i++)
			{
				IwVector2d vUVTangent = rLast.m_vUVCurvePV[i, 1];
				if (vUVTangent.Length() > 0.0)
				{
					dUsed = Math.Min(dUsed, m_vUVDomain[i].ClipLine2d(rLast.m_vUVCurvePV[i, 0], vUVTangent, dStep));
				}
			}
			if (dUsed < dStep * (1.0 - 1.0e-10))
			{
				rbClipped = true;
			}
			if (dUsed <= 1.0e-12 * (1.0 + dStep))
			{
				rbBoundaryHit = true;
				return;
			}
			Span<IwVector2d> uvs = stackalloc IwVector2d[2];
			for (int i = 0; i < 2; i++)
			{
				IwVector2d vGuess = rLast.m_vUVCurvePV[i, 0] + dUsed * rLast.m_vUVCurvePV[i, 1];
				uvs[i] = m_vUVDomain[i].ClampPoint2d(in vGuess);
			}
			IwVector3d vPlanePoint = rLast.m_v3DCurvePV[0] + vTangent * dUsed;
			IwSolution sSolution = default;
			m_cpSurface[0].LocalSurfaceIntersect(m_vUVDomain[0], m_cpSurface[1], m_vUVDomain[1], 0.1 * m_d3DApproximationTol,
				uvs[0], uvs[1], vPlanePoint, vTangent, true, out bool bFound, ref sSolution);
			if (!bFound)
			{
				return;
			}
			uvs[0] = new IwVector2d(sSolution.m_vStart[0], sSolution.m_vStart[1]);
			uvs[1] = new IwVector2d(sSolution.m_vStart[2], sSolution.m_vStart[3]);
			uvs[0] = m_vUVDomain[0].ClampPoint2d(uvs[0]);
			uvs[1] = m_vUVDomain[1].ClampPoint2d(uvs[1]);
			bool bKeep = m_bDontAllowRefinementToMovePoint;
			m_bDontAllowRefinementToMovePoint = true;
			bool bFailed;
			try
			{
				bFailed = ComputePointValues(uvs, rNext, rLast, dUsed, null);
			}
			finally
			{
				m_bDontAllowRefinementToMovePoint = bKeep;
			}
			if (bFailed)
			{
				return;
			}
			IwVector3d vChord = rNext.m_v3DCurvePV[0] - rLast.m_v3DCurvePV[0];
			double dChord = vChord.Length();
			if (dChord < 1.0e-14 || vChord.Dot(vTangent) <= 0.0)
			{
				return;
			}
			rNext.m_dCurveParameter = rLast.m_dCurveParameter + dChord;
			rdAngleFoundRad = vTangent.AngleBetweenInRadians(rNext.m_v3DCurvePV[1]);
			if (rdAngleFoundRad > m_dAngleTolRadians)
			{
				return;
			}
			rdDeviationFound = Math.Max(rNext.m_dDeviation, SpanDeviation(rLast, rNext, dChord));
			if (rdDeviationFound > m_d3DApproximationTol)
			{
				return;
			}
			rNext.m_dDeviation = rdDeviationFound;
			rbFoundGoodPoint = true;
		}

		/// <summary>
		/// The distance at the middle of a span between the cubic Hermite curve through its two
		/// points (tangents scaled by the span length) and the true intersection, found in the
		/// plane through the cubic's middle normal to the chord.
		/// </summary>
		private double SpanDeviation(IwTsectPnt rFrom, IwTsectPnt rTo, double dLength)
		{
			IwVector3d p0 = rFrom.m_v3DCurvePV[0];
			IwVector3d p1 = rTo.m_v3DCurvePV[0];
			IwVector3d vMid = (p0 + p1) * 0.5 + (rFrom.m_v3DCurvePV[1] - rTo.m_v3DCurvePV[1]) * (dLength / 8.0);
			IwVector3d vChord = p1 - p0;
			IwVector2d uv0 = (rFrom.m_vUVCurvePV[0, 0] + rTo.m_vUVCurvePV[0, 0]) * 0.5;
			IwVector2d uv1 = (rFrom.m_vUVCurvePV[1, 0] + rTo.m_vUVCurvePV[1, 0]) * 0.5;
			IwSolution sSolution = default;
			m_cpSurface[0].LocalSurfaceIntersect(m_vUVDomain[0], m_cpSurface[1], m_vUVDomain[1], 0.1 * m_d3DApproximationTol,
				uv0, uv1, vMid, vChord, true, out bool bFound, ref sSolution);
			if (!bFound)
			{
				return double.MaxValue;
			}
			IwVector3d vTrue = m_cpSurface[0].EvaluatePoint(new IwVector2d(sSolution.m_vStart[0], sSolution.m_vStart[1]));
			double dDeviation = vTrue.DistanceBetween(vMid);
			// The UV cubics (FlushPiece) must meet the curve as well, on each surface the span
			// does not cross a seam of.
			int lJump = SeamJumpSurface(rFrom, rTo);
			for (int i = 0; i < 2; i++)
			{
				IwVector2d vUVMid = (rFrom.m_vUVCurvePV[i, 0] + rTo.m_vUVCurvePV[i, 0]) * 0.5 + (rFrom.m_vUVCurvePV[i, 1] - rTo.m_vUVCurvePV[i, 1]) * (dLength / 8.0);
				if (i != lJump)
					dDeviation = Math.Max(dDeviation, m_cpSurface[i].EvaluatePoint(vUVMid).DistanceBetween(vTrue));
			}
			return dDeviation;
		}

		/// <summary>
		/// Whether a tiny step along the point's UV tangents leaves either UV domain.
		/// </summary>
		private bool StepLeavesDomains(IwTsectPnt pnt)
		{
			for (int i = 0; i < 2; i++)
			{
				IwVector2d vUVTangent = pnt.m_vUVCurvePV[i, 1];
				double dLength = vUVTangent.Length();
				if (dLength <= 0.0)
				{
					continue;
				}
				double dProbe = 1.0e-6 * Math.Max(m_vUVDomain[i].DiagonalVector.Length(), 1.0e-12) / dLength;
				IwVector2d vProbe = pnt.m_vUVCurvePV[i, 0] + dProbe * vUVTangent;
				if (!m_vUVDomain[i].ContainsPoint2d(in vProbe, 1E-12))
				{
					return true;
				}
			}
			return false;
		}

		private bool IsOnAnyBoundary(IwTsectPnt pnt)
		{
			return m_vUVDomain[0].IsPoint2dOnBoundary(pnt.m_vUVCurvePV[0, 0], 1E-8)
				|| m_vUVDomain[1].IsPoint2dOnBoundary(pnt.m_vUVCurvePV[1, 0], 1E-8);
		}

		/// <summary>
		/// Whether the step from rLast to rNext passes the curve's first point: the first point
		/// lies ahead of rLast within the step, the curve arrives there running the way it left,
		/// and both UV points agree.
		/// </summary>
		private bool ClosesOnStart(IwTsectPnt rLast, IwTsectPnt rNext)
		{
			IwTsectPnt pFirst = m_vCurvePoints.FirstNodeInList;
			if (pFirst == null || ReferenceEquals(pFirst, rLast))
			{
				return false;
			}
			IwVector3d vToFirst = pFirst.m_v3DCurvePV[0] - rLast.m_v3DCurvePV[0];
			double dToFirst = vToFirst.Length();
			double dStepLength = rLast.m_v3DCurvePV[0].DistanceBetween(rNext.m_v3DCurvePV[0]);
			if (dToFirst > 1.5 * dStepLength + m_d3DApproximationTol)
			{
				return false;
			}
			if (vToFirst.Dot(rLast.m_v3DCurvePV[1]) <= 0.0 || pFirst.m_v3DCurvePV[1].Dot(rLast.m_v3DCurvePV[1]) <= 0.0)
			{
				return false;
			}
			// The next point must not already be well past the first one.
			if (rNext.m_v3DCurvePV[0].DistanceBetween(pFirst.m_v3DCurvePV[0]) > dStepLength + m_d3DApproximationTol)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// A tenth of the size of the smaller surface (the diagonal of its UV domain's corner and
		/// middle points), at least a hundred tolerances.
		/// </summary>
		private double ComputeMaxTraceStep()
		{
			double dSize = double.MaxValue;
			for (int i = 0; i < 2; i++)
			{
				IwExtent2d sDomain = m_vUVDomain[i];
				var builder = new IwExtent3dBuilder();
				builder.AddPoint(m_cpSurface[i].EvaluatePoint(sDomain.Min));
				builder.AddPoint(m_cpSurface[i].EvaluatePoint(sDomain.Max));
				builder.AddPoint(m_cpSurface[i].EvaluatePoint(sDomain.Evaluate(0.0, 1.0)));
				builder.AddPoint(m_cpSurface[i].EvaluatePoint(sDomain.Evaluate(1.0, 0.0)));
				builder.AddPoint(m_cpSurface[i].EvaluatePoint(sDomain.Mid));
				IwExtent3d? box = builder.ToExtent();
				if (box.HasValue)
				{
					dSize = Math.Min(dSize, box.Value.DiagonalVector.Length());
				}
			}
			if (dSize == double.MaxValue)
			{
				dSize = 0.0;
			}
			return Math.Max(0.1 * dSize, 100.0 * m_d3DApproximationTol);
		}

		/// <summary>
		/// Turns the traced points into curves and clears them: piecewise cubic Bezier curves
		/// (cubic Hermite spans through the points with their tangents, knots at the curve
		/// parameters) in 3D and in both UV spaces, split where the trace crossed a seam (the UV
		/// curves would jump there), each piece with its deviation (largest point and span
		/// deviation) and curve type. Fewer than two distinct points, or points TraceCurve marked
		/// as not to be kept, give nothing.
		/// </summary>
		internal void FlushCurve(List<IwCurve> r3DCurves, List<IwCurve> rSurface1UVCurves, List<IwCurve> rSurface2UVCurves,
			List<IwTsectCurveType> rCurveTypes, List<double> rDeviations)
		{
			var points = new List<IwTsectPnt>(64);
			m_vCurvePoints.GetAllNodes(points);
			m_vCurvePoints.Init();
			bool bSkip = m_bSkipFlush;
			m_bSkipFlush = false;
			if (bSkip || points.Count < 2)
			{
				return;
			}
			var kept = new List<IwTsectPnt>(points.Count) { points[0] };
			for (int k = 1; k < points.Count; k++)
			{
				if (points[k].m_dCurveParameter - kept[kept.Count - 1].m_dCurveParameter > 1.0e-12)
				{
					kept.Add(points[k]);
				}
			}
			if (kept.Count < 2)
			{
				return;
			}

			// Pieces between seam jumps: the point after a jump ends the piece with its UV taken
			// back across the seam, and starts the next piece as it is.
			int lStart = 0;
			for (int k = 1; k <= kept.Count; k++)
			{
				bool bEnd = k == kept.Count;
				int lJumpSurface = -1;
				if (!bEnd)
				{
					lJumpSurface = SeamJumpSurface(kept[k - 1], kept[k]);
					if (lJumpSurface < 0)
					{
						continue;
					}
				}
				var piece = new List<IwTsectPnt>(k - lStart + 1);
				for (int m = lStart; m < k; m++)
				{
					piece.Add(kept[m]);
				}
				if (!bEnd)
				{
					var pUnwrapped = new IwTsectPnt(kept[k]) { m_dCurveParameter = kept[k].m_dCurveParameter, m_dDeviation = kept[k].m_dDeviation };
					for (int i = 0; i < 2; i++)
					{
						pUnwrapped.m_vUVCurvePV[i, 0] = UnwrapAcrossSeam(i, kept[k - 1].m_vUVCurvePV[i, 0], kept[k].m_vUVCurvePV[i, 0]);
					}
					piece.Add(pUnwrapped);
				}
				FlushPiece(piece, r3DCurves, rSurface1UVCurves, rSurface2UVCurves, rCurveTypes, rDeviations);
				lStart = k;
			}
		}

		/// <summary>
		/// The surface whose UV point jumps between the two points (by more than half its domain
		/// in u or v, as after a seam crossing), or -1.
		/// </summary>
		private int SeamJumpSurface(IwTsectPnt pFrom, IwTsectPnt pTo)
		{
			for (int i = 0; i < 2; i++)
			{
				IwVector2d vDelta = pTo.m_vUVCurvePV[i, 0] - pFrom.m_vUVCurvePV[i, 0];
				IwVector2d vSize = m_vUVDomain[i].DiagonalVector;
				if (Math.Abs(vDelta.x) > 0.5 * vSize.x || Math.Abs(vDelta.y) > 0.5 * vSize.y)
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// The UV point moved back across the seam to the side the previous point lies on (a
		/// coordinate at one end of the domain goes to the other end).
		/// </summary>
		private IwVector2d UnwrapAcrossSeam(int lSurface, IwVector2d vPrevious, IwVector2d vWrapped)
		{
			IwExtent2d sDomain = m_vUVDomain[lSurface];
			IwVector2d vSize = sDomain.DiagonalVector;
			IwVector2d vResult = vWrapped;
			if (Math.Abs(vWrapped.x - vPrevious.x) > 0.5 * vSize.x)
			{
				vResult.x = Math.Abs(vWrapped.x - sDomain.Min.x) < Math.Abs(vWrapped.x - sDomain.Max.x) ? sDomain.Max.x : sDomain.Min.x;
			}
			if (Math.Abs(vWrapped.y - vPrevious.y) > 0.5 * vSize.y)
			{
				vResult.y = Math.Abs(vWrapped.y - sDomain.Min.y) < Math.Abs(vWrapped.y - sDomain.Max.y) ? sDomain.Max.y : sDomain.Min.y;
			}
			return vResult;
		}

		private void FlushPiece(List<IwTsectPnt> piece, List<IwCurve> r3DCurves, List<IwCurve> rSurface1UVCurves,
			List<IwCurve> rSurface2UVCurves, List<IwTsectCurveType> rCurveTypes, List<double> rDeviations)
		{
			if (piece.Count < 2)
			{
				return;
			}
			var knots = new List<double>(piece.Count);
			var poly3D = new List<IwVector3d>(3 * piece.Count);
			var polyUV1 = new List<IwVector3d>(3 * piece.Count);
			var polyUV2 = new List<IwVector3d>(3 * piece.Count);
			double dDeviation = 0.0;
			double dBase = piece[0].m_dCurveParameter;
			for (int k = 0; k < piece.Count; k++)
			{
				IwTsectPnt p = piece[k];
				knots.Add(p.m_dCurveParameter - dBase);
				dDeviation = Math.Max(dDeviation, p.m_dDeviation);
				if (k > 0)
				{
					IwTsectPnt q = piece[k - 1];
					double dThird = (p.m_dCurveParameter - q.m_dCurveParameter) / 3.0;
					poly3D.Add(q.m_v3DCurvePV[0] + q.m_v3DCurvePV[1] * dThird);
					poly3D.Add(p.m_v3DCurvePV[0] - p.m_v3DCurvePV[1] * dThird);
					polyUV1.Add(UVControl(q, 0, dThird));
					polyUV1.Add(UVControl(p, 0, -dThird));
					polyUV2.Add(UVControl(q, 1, dThird));
					polyUV2.Add(UVControl(p, 1, -dThird));
				}
				poly3D.Add(p.m_v3DCurvePV[0]);
				polyUV1.Add(new IwVector3d(p.m_vUVCurvePV[0, 0].x, p.m_vUVCurvePV[0, 0].y, 0.0));
				polyUV2.Add(new IwVector3d(p.m_vUVCurvePV[1, 0].x, p.m_vUVCurvePV[1, 0].y, 0.0));
			}
			int lBefore = r3DCurves.Count;
			my_flush_curve(3, poly3D, knots, r3DCurves);
			if (r3DCurves.Count == lBefore)
			{
				return;
			}
			my_flush_curve(2, polyUV1, knots, rSurface1UVCurves);
			my_flush_curve(2, polyUV2, knots, rSurface2UVCurves);
			rDeviations.Add(dDeviation);
			rCurveTypes.Add(ComputeCurveType(m_cpSurface[0], m_cpSurface[1], rSurface1UVCurves[rSurface1UVCurves.Count - 1],
				rSurface2UVCurves[rSurface2UVCurves.Count - 1]));
		}

		private static IwVector3d UVControl(IwTsectPnt p, int lSurface, double dOffset)
		{
			IwVector2d uv = p.m_vUVCurvePV[lSurface, 0] + dOffset * p.m_vUVCurvePV[lSurface, 1];
			return new IwVector3d(uv.x, uv.y, 0.0);
		}

		/// <summary>
		/// When both surfaces are bounded by planar boundary curves, a boundary of one lying in
		/// the plane of a boundary of the other and running along it (within the tolerance) is an
		/// intersection curve the tracing would only find approximately: such shared boundaries
		/// are returned (3D curve, crossing or tangent type by the normals in its middle, the
		/// largest sampled distance as deviation) with result Intersecting. Otherwise (no planar
		/// boundaries, or none shared) the result is Unknown and the curves are left empty.
		/// </summary>
		internal void DoBoundaryPlaneTest(IwPatchBoundaryBoundingPlanes crPlanes1, IwPatchBoundaryBoundingPlanes crPlanes2,
			List<IwCurve> r3DCurves, List<IwTsectCurveType> rCurveTypes, List<double> rDeviations, out IwBoundaryPlaneTestResult rResult)
		{
			rResult = IwBoundaryPlaneTestResult.Unknown;
			double dTol = m_d3DApproximationTol;
			double dCosTol = Math.Cos(m_dAngleTolRadians);
			for (int a = 0; a < 4; a++)
			{
				crPlanes1.GetNthBoundingPlane(a, out bool bPlane1, out bool bDegenerate1, out IwVector3d vBase1, out IwVector3d vNormal1, out double dPlaneTol1);
				if (!bPlane1 || bDegenerate1)
				{
					continue;
				}
				IwCurve pCurve1 = null;
				for (int b = 0; b < 4; b++)
				{
					crPlanes2.GetNthBoundingPlane(b, out bool bPlane2, out bool bDegenerate2, out IwVector3d vBase2, out IwVector3d vNormal2, out double dPlaneTol2);
					if (!bPlane2 || bDegenerate2)
					{
						continue;
					}
					double dPlaneSlack = dTol + dPlaneTol1 + dPlaneTol2;
					if (Math.Abs(vNormal1.Dot(vNormal2)) < dCosTol
						|| Math.Abs((vBase2 - vBase1).Dot(vNormal1)) > dPlaneSlack
						|| Math.Abs((vBase1 - vBase2).Dot(vNormal2)) > dPlaneSlack)
					{
						continue;
					}
					if (pCurve1 == null)
					{
						crPlanes1.CreateBoundaryCurveForIndex(a, out pCurve1);
					}
					crPlanes2.CreateBoundaryCurveForIndex(b, out IwCurve pCurve2);
					if (!BoundaryCurvesCoincide(pCurve1, pCurve2, dTol, out double dDeviation))
					{
						continue;
					}
					pCurve1.Copy(out IwCurve pResult);
					r3DCurves.Add(pResult);
					rDeviations.Add(dDeviation);
					rCurveTypes.Add(BoundaryCurveType(pResult));
					rResult = IwBoundaryPlaneTestResult.Intersecting;
				}
			}
		}

		/// <summary>
		/// Whether two curves run along each other within the tolerance: points along the first
		/// lie on the second and the second's ends lie on the first; the largest distance found
		/// is the deviation.
		/// </summary>
		private bool BoundaryCurvesCoincide(IwCurve pCurve1, IwCurve pCurve2, double dTol, out double rdDeviation)
		{
			rdDeviation = 0.0;
			using var lease = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
			IwExtent1d sInterval1 = pCurve1.NaturalInterval;
			IwExtent1d sInterval2 = pCurve2.NaturalInterval;
			for (int k = 0; k <= 6; k++)
			{
				pCurve1.EvaluatePoint(sInterval1.Evaluate(k / 6.0), out IwVector3d vPoint);
				if (!DistanceToCurve(pCurve2, sInterval2, vPoint, dTol, solutions, ref rdDeviation))
				{
					return false;
				}
			}
			for (int k = 0; k <= 1; k++)
			{
				pCurve2.EvaluatePoint(sInterval2.Evaluate(k), out IwVector3d vPoint);
				if (!DistanceToCurve(pCurve1, sInterval1, vPoint, dTol, solutions, ref rdDeviation))
				{
					return false;
				}
			}
			return true;
		}

		private static bool DistanceToCurve(IwCurve pCurve, IwExtent1d sInterval, IwVector3d vPoint, double dTol,
			List<IwSolution> solutions, ref double rdDeviation)
		{
			solutions.Clear();
			pCurve.GlobalPointSolve(sInterval, IwSolverOperationType.Minimize, vPoint, dTol, null, null, IwSolutionRequestedType.Single, solutions);
			if (solutions.Count == 0 || solutions[0].m_vStart.m_dSolutionValue > dTol)
			{
				return false;
			}
			rdDeviation = Math.Max(rdDeviation, solutions[0].m_vStart.m_dSolutionValue);
			return true;
		}

		/// <summary>
		/// Tangent when the surfaces' normals at the curve's middle are parallel, else Crossing.
		/// </summary>
		private IwTsectCurveType BoundaryCurveType(IwCurve pCurve)
		{
			pCurve.EvaluatePoint(pCurve.NaturalInterval.Evaluate(0.5), out IwVector3d vMid);
			if (!m_cpSurface[0].DropPoint(vMid, out IwVector2d uv0) || !m_cpSurface[1].DropPoint(vMid, out IwVector2d uv1))
			{
				return IwTsectCurveType.Crossing;
			}
			IwVector3d n0 = m_cpSurface[0].EvaluateNormal(uv0);
			IwVector3d n1 = m_cpSurface[1].EvaluateNormal(uv1);
			return Math.Abs(n0.Dot(n1)) > 0.99999 ? IwTsectCurveType.Tangent : IwTsectCurveType.Crossing;
		}
	}
}
