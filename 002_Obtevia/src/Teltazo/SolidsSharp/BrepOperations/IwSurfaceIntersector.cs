/*
 * Intersects two parametric surfaces, each limited to a UV domain, and fills parallel output lists
 * with 3D curves, UV curves on each surface, curve types and deviations. DoIntersection drives the
 * work: it overlaps the bounding boxes of the two surface cache trees, may run a boundary plane
 * test, then FindBoundaryStartPoints intersects each surface's iso-boundary curves with the other
 * surface. Boundary overlaps become curves directly, and isolated hits are queued through
 * AddStartPoint. Queued points are popped and traced with TraceCurve, whose points gather in
 * m_vCurvePoints before FindInteriorCurves looks for curves that touch no boundary. The tolerance,
 * trace direction, start point and curve-point list are shared state, so a run's calls must stay
 * in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;

namespace Teltazo.SolidsSharp.BrepOperations
{
	public abstract partial class IwSurfaceIntersector : IwGlobalSolverRef
	{
		/// <summary>
		/// Angle tolerance; the constructor sets 20 degrees, and DoIntersection can replace it.
		/// </summary>
		public double m_dAngleTolRadians;

		/// <summary>
		/// The constructor sets this to one thousandth of the Min-Mid-Max polyline length on
		/// surface 0, and DoIntersection can replace it. Most distance tests and solves below use
		/// it.
		/// </summary>
		public double m_d3DApproximationTol;

		/// <summary>
		/// Either 1.0 or -1.0; it is set just before each TraceCurve call and reset to 1.0 after a
		/// backward trace.
		/// </summary>
		public double m_dCurveTraceDirection;

		/// <summary>
		/// ReverseCurveDirection sets this to the parameter of the last point of the rebuilt curve.
		/// </summary>
		public double m_dLastThroughParmeter;

		public double m_dExtensionDistance;

		public bool m_bDoingExtensionClipping;

		/// <summary>
		/// FindInteriorCurves reads this after a forward trace and skips the backward trace when it
		/// is true.
		/// </summary>
		public bool m_bCurveIsClosed;

		/// <summary>
		/// Set by the constructor when both surfaces are the same object; it makes DoIntersection
		/// skip boundary start points and makes FindInteriorCurves fail its assert.
		/// </summary>
		public bool m_bDoingSelfIntersection;

		public bool m_bClippedByThroughPoint;

		/// <summary>
		/// The constructor sets this to true; while it is false, DoIntersection runs the boundary
		/// plane test first.
		/// </summary>
		public bool m_bDoBoundaryPointOnCurveTest;

		/// <summary>
		/// my_update_tsect_point forces this to true for its ComputePointValues call and restores
		/// the old value afterwards.
		/// </summary>
		public bool m_bDontAllowRefinementToMovePoint;

		/// <summary>
		/// Gates TestAndCrossSeam; while it is false, points are never wrapped across a periodic
		/// seam.
		/// </summary>
		public bool m_bAllowCurveCrossSeam;

		/// <summary>
		/// Set by TestAndCrossSeam whenever it moves a point from one side of a periodic domain to
		/// the other.
		/// </summary>
		public bool m_bCurveCrossedSeam;

		/// <summary>
		/// Cleared to null after each interior curve is flushed; DoIntersection sets it from
		/// boundary points only if it was null on entry.
		/// </summary>
		public IwTsectPnt m_pStartPoint;

		public IwTsectPnt m_pEndPoint;

		public static bool bInsideMe;

		public bool m_bLoosePointDerivative;

		/// <summary>
		/// Index 0 and index 1 select the two surfaces; all the two-element arrays below use the
		/// same index.
		/// </summary>
		public IwSurface[] m_cpSurface = new IwSurface[2];

		public IwExtent2d[] m_vUVDomain = new IwExtent2d[2];

		/// <summary>
		/// FindBoundaryStartPoints intersects a surface's boundary curves with the other surface
		/// only if that surface's flag is true.
		/// </summary>
		public bool[] m_bUseSurfaceEdges = new bool[2];

		/// <summary>
		/// With the V flags below, this tells TestAndCrossSeam which directions of each surface may
		/// wrap.
		/// </summary>
		public bool[] m_bIsPeriodicU = new bool[2];

		public bool[] m_bIsPeriodicV = new bool[2];

		/// <summary>
		/// Points of the curve being traced; AddPointToCurve expects their curve parameters not to
		/// decrease.
		/// </summary>
		public IwTList<IwTsectPnt> m_vCurvePoints = new IwTList<IwTsectPnt>();

		/// <summary>
		/// DoIntersection pops from the end, so crossing points (appended) are traced before other
		/// points (prepended).
		/// </summary>
		public IwTList<IwTsectPnt> m_vStartPoints = new IwTList<IwTsectPnt>();

		public IwTList<IwTsectPnt> m_vThroughPoints = new IwTList<IwTsectPnt>();

		public IwTList<IwTsectPnt> m_singularPoints = new IwTList<IwTsectPnt>();

		internal abstract void ComputeSingularityPoint(Span<IwVector2d> uvValues, IwTsectPnt tsectPnt, List<IwTsectPnt> extraTsectPnts);

		/// <summary>
		/// Requires both surfaces to be offset surfaces. Both offsets are set to the first law
		/// value times each surface's orientation sign, and the two offset surfaces are then
		/// intersected within the given plane, starting from crUV0 and crUV1. The resulting UVs are
		/// clamped into the domains. rdCurveParam is always returned as 0.
		/// </summary>
		internal virtual void EvaluateLawPoint(double dParameter, IwVector2d crUV0, IwVector2d crUV1, IwLawCurve crLawCurve, bool bLawOrient, IwExtent1d crPointCurveInterval, Span<double> dSurfaceOrientations, IwVector3d rPlaneOrigin, IwVector3d rPlaneNormal, out double rdCurveParam, Span<IwVector2d> sUVs)
		{
			rdCurveParam = 0.0;
			Span<double> lawValues = stackalloc double[3];
			// Three values are filled, but only the first is read here, as the offset distance.
			crLawCurve.Evaluate(dParameter, crPointCurveInterval, bLawOrient, lawValues);
			IwOffsetSurface offsetSurface1 = m_cpSurface[0] as IwOffsetSurface;
			IwAssert.NotNull(offsetSurface1);
			IwOffsetSurface offsetSurface2 = m_cpSurface[1] as IwOffsetSurface;
			IwAssert.NotNull(offsetSurface2);
			offsetSurface1.SetOffsetDistance(lawValues[0] * dSurfaceOrientations[0]);
			offsetSurface2.SetOffsetDistance(lawValues[0] * dSurfaceOrientations[1]);
			IwSolution solution = default(IwSolution);
			offsetSurface1.LocalPlaneSurfaceIntersect(m_vUVDomain[0], offsetSurface2, m_vUVDomain[1], m_d3DApproximationTol, crUV0, crUV1, rPlaneOrigin, rPlaneNormal, out var bFoundSolution, ref solution);
			if (!bFoundSolution)
			{
				IwAssert.Fails();
			}
			// The solution's start vector holds u and v on surface 0 in slots 0 and 1, and u and v
			// on surface 1 in slots 2 and 3.
			IwVector2d uv = new IwVector2d(solution.m_vStart[0], solution.m_vStart[1]);
			sUVs[0] = m_vUVDomain[0].ClampPoint2d(in uv);
			uv = new IwVector2d(solution.m_vStart[2], solution.m_vStart[3]);
			sUVs[1] = m_vUVDomain[1].ClampPoint2d(in uv);
		}

		/// <summary>
		/// Takes a small probe step of 0.0001 times rUVStep from rUV. A component of the step is
		/// zeroed if the probe leaves the domain in that direction and the direction is not
		/// periodic.
		/// </summary>
		private static void my_snap_vector_to_hor_ver(IwExtent2d sUVDomain, bool bIsPeriodicU, bool bIsPeriodicV, IwVector2d rUV, IwVector2d rUVStep, double dParamTol)
		{
			IwVector2d iwVector2d = rUV + 0.0001 * rUVStep;
			if (!bIsPeriodicU && (iwVector2d.x < sUVDomain.Min.x || iwVector2d.x > sUVDomain.Max.x))
			{
				rUVStep.x = 0f;
			}
			if (!bIsPeriodicV && (iwVector2d.y < sUVDomain.Min.y || iwVector2d.y > sUVDomain.Max.y))
			{
				rUVStep.y = 0f;
			}
		}

		/// <summary>
		/// Handles one range-type solution from intersecting the boundary curve rayCurve of surface
		/// rayCurveSurfaceId with the other surface. Slot 0 of the solution's start and end vectors
		/// holds a parameter on rayCurve. A range longer than 1% of the curve interval is kept as
		/// an overlap curve and added to all four output lists together. A shorter range is reduced
		/// to one refined point, which goes to edgeCrossings or to the start points.
		/// </summary>
		internal void ProcessRangeOfValues(IwSrfParamType paramType, int rayCurveSurfaceId, double normalizedParam, IwCurve rayCurve, in IwExtent1d rayCurveInterval, ref IwSolution solution, bool rayCurveIsLeftFromSeam, List<IwTsectPnt> edgeCrossings, List<IwCurve> alreadyFoundIntCurves, List<IwCurve> rSurface1UVCurves, List<IwCurve> rSurface2UVCurves, List<IwTsectCurveType> rCurveTypes, List<double> rDeviations)
		{
			double num = solution.m_vEnd[0] - solution.m_vStart[0];
			double num2 = rayCurveInterval.Max - rayCurveInterval.Min;
			if (num > num2 / 100.0)
			{
				// Solution values are raised to at least 1e-10 so that the ratio below never
				// divides by zero.
				if (solution.m_vEnd.m_dSolutionValue < 1E-10)
				{
					solution.m_vEnd.m_dSolutionValue = 1E-10;
				}
				if (solution.m_vStart.m_dSolutionValue < 1E-10)
				{
					solution.m_vStart.m_dSolutionValue = 1E-10;
				}
				double num3 = solution.m_vStart.m_dSolutionValue / solution.m_vEnd.m_dSolutionValue;
				// If the end deviations differ by more than a factor of 100, the range is not
				// taken as an overlap. For example, start 1e-3 and end 2e-6 give a ratio of 500,
				// so the method returns.
				if (num3 > 100.0 || num3 < 0.01)
				{
					return;
				}
				double parameter = (solution.m_vStart[0] + solution.m_vEnd[0]) / 2.0;
				IwVector3d position;
				position = default(IwVector3d);
				rayCurve.EvaluatePoint(parameter, out position);
				// Testing the range midpoint against curves already found keeps the same overlap
				// from being added twice.
				if (IsPointOnCurve(position, alreadyFoundIntCurves))
				{
					return;
				}
				rayCurve.Copy(out IwCurve curveCopy);
				IwAssert.NotNull(curveCopy);
				IwExtent1d interval = new IwExtent1d(solution.m_vStart[0], solution.m_vEnd[0]);
				curveCopy.Trim(ref interval);
				// The trimmed copy is added before the drops so that each failure path below can
				// remove it again with RemoveLast. This keeps the 3D, UV, type and deviation lists
				// the same length.
				alreadyFoundIntCurves.Add(curveCopy);
				List<IwCurve> curves = new List<IwCurve>();
				m_cpSurface[0].DropAndTrimCurve(m_vUVDomain[0], curveCopy, curveCopy.NaturalInterval, m_d3DApproximationTol, out var deviation, out var _, curves);
				// Two pieces mean the drop split the curve, and the caller's side flag (true for
				// the k == 0 boundary) picks the piece. Any count other than one or two undoes the
				// 3D curve and ends the method.
				if (curves.Count == 2)
				{
					rSurface1UVCurves.Add(curves[(rayCurveIsLeftFromSeam ? 1 : 0)]);
				}
				else
				{
					if (curves.Count != 1)
					{
						ArrayListUtils.RemoveLast(alreadyFoundIntCurves);
						return;
					}
					rSurface1UVCurves.Add(curves[0]);
				}
				IwExtent1d naturalInterval = rSurface1UVCurves.Last().NaturalInterval;
				// If the UV curve covers less than the trimmed range, the 3D copy is trimmed to
				// the UV curve's interval so that the two stay matched.
				if (!interval.IsContainedBy(in naturalInterval))
				{
					interval = naturalInterval;
					curveCopy.Trim(ref interval);
				}
				m_cpSurface[1].DropAndTrimCurve(m_vUVDomain[1], curveCopy, curveCopy.NaturalInterval, m_d3DApproximationTol, out var deviation2, out var _, curves);
				if (curves.Count == 2)
				{
					rSurface2UVCurves.Add(curves[(rayCurveIsLeftFromSeam ? 1 : 0)]);
				}
				else
				{
					if (curves.Count != 1)
					{
						ArrayListUtils.RemoveLast(alreadyFoundIntCurves);
						ArrayListUtils.RemoveLast(rSurface1UVCurves);
						return;
					}
					rSurface2UVCurves.Add(curves[0]);
				}
				IwExtent1d naturalInterval2 = rSurface2UVCurves.Last().NaturalInterval;
				// A shorter interval on surface 1 also trims the surface 0 UV curve, so all three
				// curves share one interval.
				if (!interval.IsContainedBy(in naturalInterval2))
				{
					interval = naturalInterval2;
					curveCopy.Trim(ref interval);
					rSurface1UVCurves.Last().Trim(ref interval);
				}
				// If either drop deviates by more than the tolerance, the triple is rolled back
				// from all three lists.
				if (deviation > m_d3DApproximationTol || deviation2 > m_d3DApproximationTol)
				{
					ArrayListUtils.RemoveLast(rSurface1UVCurves);
					ArrayListUtils.RemoveLast(rSurface2UVCurves);
					ArrayListUtils.RemoveLast(alreadyFoundIntCurves);
					return;
				}
				rDeviations.Add(Math.Max(deviation, deviation2));
				IwTsectCurveType item = IwSurfaceIntersector.ComputeCurveType(m_cpSurface[0], m_cpSurface[1], rSurface1UVCurves.Last(), rSurface2UVCurves.Last());
				rCurveTypes.Add(item);
				return;
			}
			// Short-range case: the starting guess on the ray curve and the UV on the other
			// surface both come from the range start, before the swap below.
			double qoptData = solution.m_vStart[0];
			IwVector2d point = new IwVector2d(solution.m_vStart[1], solution.m_vStart[2]);
			IwExtent1d int2 = new IwExtent1d(solution.m_vStart[0], solution.m_vEnd[0]);
			// The range is widened by 1e-5 of the curve interval length and clipped to the curve's
			// natural interval. If nothing is left, no point is produced.
			int2 = int2.GetExpanded(num2 * 1.0E-05);
			IwExtent1d naturalInterval3 = rayCurve.NaturalInterval;
			IwExtent1d? iwExtent1d = int2.Intersect(in naturalInterval3);
			if (!iwExtent1d.HasValue)
			{
				return;
			}
			int2 = iwExtent1d.Value;
			// The end replaces the start when it has the smaller solution value, unless the start
			// UV lies on the other surface's domain boundary.
			if (solution.m_vStart.m_dSolutionValue > solution.m_vEnd.m_dSolutionValue && !m_vUVDomain[1 - rayCurveSurfaceId].IsPoint2dOnBoundary(point, 1E-08))
			{
				solution.m_vStart = solution.m_vEnd;
			}
			IwSolution rSolution = default(IwSolution);
			m_cpSurface[1 - rayCurveSurfaceId].LocalCurveSolve(m_vUVDomain[1 - rayCurveSurfaceId], rayCurve, int2, IwSolverOperationType.Normalize, m_d3DApproximationTol, null, null, point, qoptData, out var rbFoundSolution, ref rSolution);
			// The locally solved point is used only if it has a smaller solution value than the
			// current start.
			if (rbFoundSolution && rSolution.m_vStart.m_dSolutionValue < solution.m_vStart.m_dSolutionValue)
			{
				solution = rSolution;
			}
			Span<IwVector2d> span = stackalloc IwVector2d[2];
			// On the ray curve's own surface, one coordinate is fixed at the side given by
			// normalizedParam and the other is the curve parameter. For UDirection the fixed
			// coordinate is u; otherwise it is v.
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
			// Points at a singularity of either surface are dropped here.
			if (m_cpSurface[0].IsSingularity(span[0], m_d3DApproximationTol, out var _) || m_cpSurface[1].IsSingularity(span[1], m_d3DApproximationTol, out var _))
			{
				return;
			}
			List<IwTsectPnt> list = new List<IwTsectPnt>(4);
			IwTsectPnt iwTsectPnt = new IwTsectPnt();
			// A false return is the case in which the main point and any extra points are used,
			// the same reading FindInteriorCurves applies.
			if (!ComputePointValues(span, iwTsectPnt, null, null, list))
			{
				list.Add(iwTsectPnt);
				foreach (IwTsectPnt item2 in list)
				{
					if (!IsPointOnCurve(item2.m_v3DCurvePV[0], alreadyFoundIntCurves))
					{
						item2.m_dDeviation = solution.m_vStart.m_dSolutionValue;
						// Points on the other surface's domain boundary are set aside in
						// edgeCrossings; the caller adds them only after every boundary curve has
						// been processed.
						if (m_vUVDomain[1 - rayCurveSurfaceId].IsPoint2dOnBoundary(span[1 - rayCurveSurfaceId], 1E-08))
						{
							edgeCrossings.Add(item2);
						}
						else
						{
							AddStartPoint(item2);
						}
					}
				}
			}
		}

		/// <summary>
		/// For each surface whose edges are in use, takes its four iso-boundary curves and
		/// intersects each with the other surface. Single-value hits go to ProcessSingleValue and
		/// range hits to ProcessRangeOfValues. Both fill r3DCurves and the parallel lists, and they
		/// defer edge-crossing points into cpTsectPoints.
		/// </summary>
		internal void FindBoundaryStartPoints(IwExtent3d crIntersectionBox, List<IwCurve> r3DCurves, List<IwCurve> rSurface1UVCurves, List<IwCurve> rSurface2UVCurves, List<IwTsectCurveType> rCurveTypes, List<double> rDeviations)
		{
			IwSurfaceCacheRef[] cpCaches = new IwSurfaceCacheRef[2];
			cpCaches[0] = m_cpSurface[0].GetCache();
			IwAssert.NotNull(cpCaches[0]);
			cpCaches[1] = m_cpSurface[1].GetCache();
			IwAssert.NotNull(cpCaches[1]);
			using var lease = ObjectPool.CheckoutList<IwSolution>(4, out var poolList);
			List<IwCurve> list2 = new List<IwCurve>(4);
			List<IwTsectPnt> cpTsectPoints = new List<IwTsectPnt>(8);
			IwExtent1d cpCurveInterval;
			cpCurveInterval = default(IwExtent1d);
			for (int j = 0; j <= 1; j++)
			{
				if (!m_bUseSurfaceEdges[j])
				{
					continue;
				}
				// The boundary curves are built with a third of the 3D tolerance. The inner loops
				// read them at index k*2+l, so the caller relies on there being four of them.
				cpCaches[j].GetIsoBoundaryCurves(m_vUVDomain[j], m_d3DApproximationTol / 3.0, out var _, list2);
				for (int k = 0; k <= 1; k++)
				{
					// k is passed on as the normalized parameter of the fixed side, and k == 0 as
					// the seam-side flag.
					double num8 = k;
					for (int l = 0; l <= 1; l++)
					{
						IwCurve iwCurve = list2[k * 2 + l];
						if (l == 0)
						{
							// With l == 0 the boundary curve's parameter runs over the domain's y
							// range (UDirection); otherwise it runs over the x range (VDirection).
							cpCurveInterval = new IwExtent1d(m_vUVDomain[j].Min.y, m_vUVDomain[j].Max.y);
						}
						else
						{
							cpCurveInterval = new IwExtent1d(m_vUVDomain[j].Min.x, m_vUVDomain[j].Max.x);
						}
						IwAssert.NotNull(iwCurve);
						if (iwCurve.IsDegenerate())
						{
							continue;
						}
						IwExtent3d? iwExtent3d = iwCurve.CalculateBoundingBox(false);
						// The list is cleared first, so a curve whose box misses the intersection
						// box produces no solutions in the loop below.
						poolList.Clear();
						if (iwExtent3d.HasValue && (!iwExtent3d.Value.AreDisjoint(in crIntersectionBox, m_d3DApproximationTol)))
						{
							m_cpSurface[1 - j].GlobalCurveIntersect(m_vUVDomain[1 - j], iwCurve, cpCurveInterval, m_d3DApproximationTol, poolList);
						}
						for (int num11 = 0; num11 < poolList.Count; num11++)
						{
							IwSolution solution = poolList[num11];
							if (solution.m_eSolutionType == IwSolutionType.SingleValue)
							{
								ProcessSingleValue((l == 0) ? IwSrfParamType.UDirection : IwSrfParamType.VDirection, j, num8, in solution, iwCurve, in cpCurveInterval, cpTsectPoints, r3DCurves);
							}
							else if (solution.m_eSolutionType == IwSolutionType.RangeOfValues)
							{
								ProcessRangeOfValues((l == 0) ? IwSrfParamType.UDirection : IwSrfParamType.VDirection, j, num8, iwCurve, in cpCurveInterval, ref solution, k == 0, cpTsectPoints, r3DCurves, rSurface1UVCurves, rSurface2UVCurves, rCurveTypes, rDeviations);
							}
						}
					}
				}
			}
			// Deferred edge points are checked against every curve found, including overlaps added
			// after the point was set aside.
			for (int num12 = 0; num12 < cpTsectPoints.Count; num12++)
			{
				if (!IsPointOnCurve(cpTsectPoints[num12].m_v3DCurvePV[0], r3DCurves))
				{
					AddStartPoint(cpTsectPoints[num12]);
				}
			}
		}

		/// <summary>
		/// Rebuilds m_vCurvePoints in reverse order and negates each point's 3D and UV derivatives.
		/// Parameters are renumbered from 0 with the original gaps kept: parameters 0, 2 and 5
		/// become 0, 3 and 5 in reversed order. The list must not be empty.
		/// </summary>
		internal void ReverseCurveDirection()
		{
			IwAssert.NotNull(m_vCurvePoints.LastNodeInList);
			List<IwTsectPnt> list = new List<IwTsectPnt>(400);
			m_vCurvePoints.GetAllNodes(list);
			m_vCurvePoints.Init();
			double num = 0.0;
			for (int num2 = list.Count; num2 > 0; num2--)
			{
				IwTsectPnt iwTsectPnt = list[num2 - 1];
				iwTsectPnt.m_v3DCurvePV[1] = -iwTsectPnt.m_v3DCurvePV[1];
				iwTsectPnt.m_vUVCurvePV[0, 1] = -iwTsectPnt.m_vUVCurvePV[0, 1];
				iwTsectPnt.m_vUVCurvePV[1, 1] = -iwTsectPnt.m_vUVCurvePV[1, 1];
				double num3 = 0.0;
				if (num2 > 1)
				{
					num3 = iwTsectPnt.m_dCurveParameter - list[num2 - 2].m_dCurveParameter;
				}
				iwTsectPnt.m_dCurveParameter = num;
				num += num3;
				m_vCurvePoints.Append(iwTsectPnt);
			}
			IwTsectPnt iwTsectPnt2 = m_vCurvePoints.LastNodeInList;
			if (iwTsectPnt2 != null)
			{
				m_dLastThroughParmeter = iwTsectPnt2.m_dCurveParameter;
			}
		}

		public void SetLoosePointDerivative(bool bCheckPointDerivative)
		{
			m_bLoosePointDerivative = bCheckPointDerivative;
		}

		/// <summary>
		/// Uses m_apTrees, so DoIntersection must have set it first. For each pair of overlapping
		/// Bezier patch nodes from the global solve, a seed is found from the two patch midpoints.
		/// The seed is traced forward and, for an open curve, backward, then flushed. Boxes already
		/// crossed by a found curve are skipped, so boundary-traced curves are not traced again.
		/// </summary>
		internal virtual void FindInteriorCurves(List<IwCurve> r3DCurves, List<IwCurve> rSurface1UVCurves, List<IwCurve> rSurface2UVCurves, List<IwTsectCurveType> rCurveTypes, List<double> rDeviations)
		{
			if (m_bDoingSelfIntersection)
			{
				IwAssert.Fails();
			}
			using var lease = ObjectPool.CheckoutList<IwSolution>(200, out var poolList);
			m_cpSurface[0].GlobalSurfaceSolve(m_vUVDomain[0], m_cpSurface[1], m_vUVDomain[1], IwSolverOperationType.Intersect, m_d3DApproximationTol, null, null, IwSolutionRequestedType.Nodes, poolList);
			Span<IwVector2d> span = stackalloc IwVector2d[2];
			for (int i = 0; i < poolList.Count; i++)
			{
				IwSolution iwSolution = poolList[i];
				int value = iwSolution.m_apNodes[0];
				int value2 = iwSolution.m_apNodes[1];
				IwAuxDataType nodeAuxDataType = m_apTrees[0].GetNodeAuxDataType(value);
				IwAuxDataType nodeAuxDataType2 = m_apTrees[1].GetNodeAuxDataType(value2);
				IwAssert.IsTrue(nodeAuxDataType == IwAuxDataType.BezierSurface);
				IwAssert.IsTrue(nodeAuxDataType2 == IwAuxDataType.BezierSurface);
				IwSurfaceCacheRef iwSurfaceCacheRef = m_apTrees[0].OwningTree as IwSurfaceCacheRef;
				IwSurfaceCacheRef iwSurfaceCacheRef2 = m_apTrees[1].OwningTree as IwSurfaceCacheRef;
				IwExtent2d naturalUVDomain = iwSurfaceCacheRef.GetNodePatch(value).GetSurface(iwSurfaceCacheRef).NaturalUVDomain;
				IwExtent2d naturalUVDomain2 = iwSurfaceCacheRef2.GetNodePatch(value2).GetSurface(iwSurfaceCacheRef2).NaturalUVDomain;
				IwExtent3d iwExtent3d = m_apTrees[0].GetNodeBBox(value);
				// Only the first node box is widened by the tolerance before the two boxes are
				// intersected.
				iwExtent3d = iwExtent3d.GetAbsoluteExpanded(m_d3DApproximationTol);
				IwExtent3d nodeBBox2 = m_apTrees[1].GetNodeBBox(value2);
				IwExtent3d? iwExtent3d2 = iwExtent3d.Intersect(in nodeBBox2);
				if (!iwExtent3d2.HasValue)
				{
					continue;
				}
				iwExtent3d = iwExtent3d2.Value;
				bool flag = false;
				for (int j = 0; j < r3DCurves.Count; j++)
				{
					IwCurveCacheRef iwCurveCacheRef = r3DCurves[j].GetCache();
					IwAssert.NotNull(iwCurveCacheRef);
					if (iwCurveCacheRef.Tree.IntersectsBox(iwExtent3d))
					{
						flag = true;
						break;
					}
				}
				if (flag)
				{
					continue;
				}
				IwSolution cSolnDataOpt = default;
				m_cpSurface[0].LocalSurfaceIntersect(m_vUVDomain[0], m_cpSurface[1], m_vUVDomain[1], m_d3DApproximationTol, naturalUVDomain.Mid, naturalUVDomain2.Mid, null, null, bDoFullCalc: true, out var rbFoundSolution, ref cSolnDataOpt);
				if (!rbFoundSolution)
				{
					continue;
				}
				IwVector2d iwVector2d = new IwVector2d(cSolnDataOpt.m_vStart[0], cSolnDataOpt.m_vStart[1]);
				IwVector3d position;
				position = default(IwVector3d);
				m_cpSurface[0].EvaluatePoint(iwVector2d, out position);
				if (IsPointOnCurve(position, r3DCurves))
				{
					continue;
				}
				span[0] = iwVector2d;
				span[1] = new IwVector2d(cSolnDataOpt.m_vStart[2], cSolnDataOpt.m_vStart[3]);
				IwTsectPnt iwTsectPnt = new IwTsectPnt();
				iwTsectPnt.m_ePointType = IwIntersectionPointType.IW_IP_UNKNOWN;
				List<IwTsectPnt> alPntDataOpt = new List<IwTsectPnt>(4);
				if (ComputePointValues(span, iwTsectPnt, null, null, alPntDataOpt))
				{
					continue;
				}
				IwAssert.IsTrue(alPntDataOpt.Count == 0);
				m_pStartPoint = iwTsectPnt;
				m_dCurveTraceDirection = 1.0;
				TraceCurve(iwTsectPnt, r3DCurves);
				// For an open curve, the points are reversed and traced with direction -1, which
				// extends them past the seed on the other side. The second reversal then puts the
				// points back in forward order before flushing.
				if (!m_bCurveIsClosed)
				{
					ReverseCurveDirection();
					m_dCurveTraceDirection = -1.0;
					TraceCurve(iwTsectPnt, r3DCurves);
					m_dCurveTraceDirection = 1.0;
					ReverseCurveDirection();
				}
				FlushCurve(r3DCurves, rSurface1UVCurves, rSurface2UVCurves, rCurveTypes, rDeviations);
				m_pStartPoint = null;
			}
		}

		/// <summary>
		/// Returns 100 times the 3D tolerance when the old step is zero (tolerance 0.01 gives 1.0);
		/// otherwise it returns the old step unchanged.
		/// </summary>
		internal void ComputeStepSize(IwTsectPnt rTsectPnt, double dOldStepSize, out double rdNewStepSize)
		{
			if (IwMath.IsZero(dOldStepSize))
			{
				rdNewStepSize = 100.0 * m_d3DApproximationTol;
				dOldStepSize = rdNewStepSize;
			}
			else
			{
				rdNewStepSize = dOldStepSize;
			}
		}

		internal void AddPointToCurve(IwTsectPnt rNextTSP)
		{
			// A point whose parameter is below the current last point's parameter triggers a
			// warning and a failed assert, but it is still appended.
			if (m_vCurvePoints.FirstNodeInList != null && m_vCurvePoints.LastNodeInList.m_dCurveParameter > rNextTSP.m_dCurveParameter)
			{
				using (QLog.NamedScope(QLogArea.SolidsKernel, "IwSurfaceIntersector.AddPointToCurve"))
				{
					QLog.LogWarning()?.Message("Bad Parameter Value on Intersection Curve");
					IwAssert.Fails();
				}
			}
			m_vCurvePoints.Append(rNextTSP);
		}

		/// <summary>
		/// Adds a start point unless it duplicates a queued one. An exact duplicate has both UVs
		/// within 1e-10 (a squared distance under 1e-20). For singular points, the UV derivatives
		/// must also match, since several branches can leave the same singular point.
		/// </summary>
		internal void AddStartPoint(IwTsectPnt rStartTSP)
		{
			List<IwTsectPnt> alNodeOutputList = new List<IwTsectPnt>(10);
			m_vStartPoints.GetAllNodes(alNodeOutputList);
			bool flag = false;
			for (int i = 0; i < alNodeOutputList.Count; i++)
			{
				IwTsectPnt iwTsectPnt = alNodeOutputList[i];
				double num = rStartTSP.m_vUVCurvePV[0, 0].DistanceBetweenSquared(iwTsectPnt.m_vUVCurvePV[0, 0]);
				double num2 = rStartTSP.m_vUVCurvePV[1, 0].DistanceBetweenSquared(iwTsectPnt.m_vUVCurvePV[1, 0]);
				if (num < 1E-20 && num2 < 1E-20)
				{
					if (rStartTSP.m_ePointType == IwIntersectionPointType.IW_IP_SINGULARITY)
					{
						double num3 = rStartTSP.m_vUVCurvePV[0, 1].DistanceBetweenSquared(iwTsectPnt.m_vUVCurvePV[0, 1]);
						double num4 = rStartTSP.m_vUVCurvePV[1, 1].DistanceBetweenSquared(iwTsectPnt.m_vUVCurvePV[1, 1]);
						if (num3 < 1E-20 && num4 < 1E-20)
						{
							flag = true;
							break;
						}
					}
					else
					{
						flag = true;
						break;
					}
				}
				// A near match has both UV squared distances under 1e-5, about 0.0032 apart, and
				// is not a singular point. It counts as a duplicate when the queued point's UVs
				// evaluate to 3D points on the two surfaces that lie within the tolerance of each
				// other.
				if (!(num < 1E-05) || !(num2 < 1E-05) || rStartTSP.m_ePointType == IwIntersectionPointType.IW_IP_SINGULARITY)
				{
					continue;
				}
				IwVector3d position;
				position = default(IwVector3d);
				m_cpSurface[0].EvaluatePoint(iwTsectPnt.m_vUVCurvePV[0, 0], out position);
				IwVector3d position2;
				position2 = default(IwVector3d);
				m_cpSurface[1].EvaluatePoint(iwTsectPnt.m_vUVCurvePV[1, 0], out position2);
				if (position.DistanceBetween(in position2) < m_d3DApproximationTol)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				if (rStartTSP.m_ePointType == IwIntersectionPointType.IW_IP_CROSSING)
				{
					m_vStartPoints.Append(rStartTSP);
				}
				else
				{
					m_vStartPoints.Prepend(rStartTSP);
				}
			}
		}

		/// <summary>
		/// Appends a through point unless one with both UVs within 1e-10 is already listed; unlike
		/// AddStartPoint, there is no derivative or 3D check.
		/// </summary>
		internal void AddThroughPoint(IwTsectPnt rThroughTSP)
		{
			List<IwTsectPnt> alNodeOutputList = new List<IwTsectPnt>(10);
			m_vThroughPoints.GetAllNodes(alNodeOutputList);
			bool flag = false;
			for (int i = 0; i < alNodeOutputList.Count; i++)
			{
				IwTsectPnt iwTsectPnt = alNodeOutputList[i];
				double num = rThroughTSP.m_vUVCurvePV[0, 0].DistanceBetweenSquared(iwTsectPnt.m_vUVCurvePV[0, 0]);
				double num2 = rThroughTSP.m_vUVCurvePV[1, 0].DistanceBetweenSquared(iwTsectPnt.m_vUVCurvePV[1, 0]);
				if (num < 1E-20 && num2 < 1E-20)
				{
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				m_vThroughPoints.Append(rThroughTSP);
			}
		}

		public void SetAllowCurveCrossSeam(bool bAllowCurveCrossSeam)
		{
			m_bAllowCurveCrossSeam = bAllowCurveCrossSeam;
		}

		public void SetExtensionDistance(double dExtensionDistance)
		{
			m_dExtensionDistance = dExtensionDistance;
		}

		/// <summary>
		/// For each surface, projects a step of 0.1% of the domain diagonal's length along the
		/// point's UV tangent. Only if that step leaves the domain is the point tested against a
		/// periodic side. A point close to one side, whose tangent has enough component across it,
		/// is moved to the opposite side.
		/// </summary>
		internal void TestAndCrossSeam(IwTsectPnt rNextTSP)
		{
			if (!m_bAllowCurveCrossSeam)
			{
				return;
			}
			for (int i = 0; i <= 1; i++)
			{
				IwVector2d iwVector2d = 0.001 * m_vUVDomain[i].DiagonalVector;
				double num = iwVector2d.Length() / rNextTSP.m_vUVCurvePV[i, 1].Length();
				IwVector2d iwVector2d2 = rNextTSP.m_vUVCurvePV[i, 0] + num * rNextTSP.m_vUVCurvePV[i, 1];
				if (m_vUVDomain[i].ContainsPoint2d(in iwVector2d2))
				{
					continue;
				}
				double num2 = Math.Max(Math.Abs(m_vUVDomain[i].Min.x), Math.Abs(m_vUVDomain[i].Min.y));
				num2 = Math.Max(num2, Math.Abs(m_vUVDomain[i].Max.x));
				num2 = Math.Max(num2, Math.Abs(m_vUVDomain[i].Max.y));
				// Both tolerances grow with the largest absolute domain coordinate. For a domain
				// of [0, 2π], that coordinate is about 6.283, giving about 7.3e-8 for the
				// closeness test and about 7.3e-4 for the tangent test.
				double num3 = 1E-10 * (1.0 + num2) * 100.0;
				double num4 = 1E-05 * (1.0 + num2) * 10.0;
				if (m_bIsPeriodicU[i] && Math.Abs(rNextTSP.m_vUVCurvePV[i, 1].x) > num4)
				{
					if (Math.Abs(m_vUVDomain[i].Min.x - rNextTSP.m_vUVCurvePV[i, 0].x) < num3)
					{
						rNextTSP.m_vUVCurvePV[i, 0].x = m_vUVDomain[i].Max.x;
						m_bCurveCrossedSeam = true;
					}
					else if (Math.Abs(m_vUVDomain[i].Max.x - rNextTSP.m_vUVCurvePV[i, 0].x) < num3)
					{
						rNextTSP.m_vUVCurvePV[i, 0].x = m_vUVDomain[i].Min.x;
						m_bCurveCrossedSeam = true;
					}
				}
				if (!m_bIsPeriodicV[i] || !(Math.Abs(rNextTSP.m_vUVCurvePV[i, 1].y) > num4))
				{
					continue;
				}
				if (Math.Abs(m_vUVDomain[i].Min.y - rNextTSP.m_vUVCurvePV[i, 0].y) < num3)
				{
					rNextTSP.m_vUVCurvePV[i, 0].y = m_vUVDomain[i].Max.y;
					m_bCurveCrossedSeam = true;
				}
				else if (Math.Abs(m_vUVDomain[i].Max.y - rNextTSP.m_vUVCurvePV[i, 0].y) < num3)
				{
					rNextTSP.m_vUVCurvePV[i, 0].y = m_vUVDomain[i].Min.y;
					m_bCurveCrossedSeam = true;
				}
			}
		}

		/// <summary>
		/// Returns true once the point lies within twice the 3D tolerance of any listed curve. A
		/// degenerate curve is compared with its start point only. An empty list gives false.
		/// </summary>
		public bool IsPointOnCurve(IwVector3d crPointToTest, List<IwCurve> cr3DCurves)
		{
			bool result = false;
			using var lease = ObjectPool.CheckoutList<IwSolution>(4, out var poolList);
			double num = 2.0 * m_d3DApproximationTol;
			for (int i = 0; i < cr3DCurves.Count; i++)
			{
				IwCurve iwCurve = cr3DCurves[i];
				if (iwCurve.IsDegenerate())
				{
					result = iwCurve.StartPoint.DistanceBetween(crPointToTest) < num;
				}
				else
				{
					IwExtent1d naturalInterval = iwCurve.NaturalInterval;
					iwCurve.GlobalPointSolve(naturalInterval, IwSolverOperationType.Intersect, crPointToTest, num, null, null, IwSolutionRequestedType.Single, poolList);
					result = poolList.Count > 0;
				}
				if (result)
				{
					break;
				}
			}
			return result;
		}

		public void SetUseSurfaceEdges(bool bUseSurface1Edges, bool bUseSurface2Edges)
		{
			m_bUseSurfaceEdges[0] = bUseSurface1Edges;
			m_bUseSurfaceEdges[1] = bUseSurface2Edges;
		}

		/// <summary>
		/// Retries the point drop with tolerances of 0.01, 0.1, 1, 10 and 100 times dApproxTol,
		/// stopping at the first try that gives any solution. It asserts if all five fail.
		/// </summary>
		private static void my_surface_drop_point(IwSurface pSurface, IwVector3d rPnt, double dApproxTol, List<IwSolution> rSolutions)
		{
			rSolutions.Clear();
			IwExtent2d naturalUVDomain = pSurface.NaturalUVDomain;
			double num = 0.01 * dApproxTol;
			for (int i = 0; i < 5; i++)
			{
				pSurface.GlobalPointSolve(naturalUVDomain, IwSolverOperationType.Minimize, rPnt, num, null, IwSolutionRequestedType.All, rSolutions);
				if (rSolutions.Count > 0)
				{
					return;
				}
				num *= 10.0;
			}
			IwAssert.Fails();
		}

		/// <summary>
		/// Builds an intersection curve through a start point and, optionally, an end point, guided
		/// by a 3D direction. Each point is dropped onto both surfaces. When a drop gives two UV
		/// preimages, one is chosen by where the direction leads. The point-based intersect is then
		/// tried up to six times, doubling the tolerance each time (0.001 becomes 0.002 through
		/// 0.032).
		/// </summary>
		public static void TwoPointsIntersection(IwVector3d sStartPnt, IwVector3d? sOptEndPnt, IwVector3d pDirection, IwSurface pSurf1, IwSurface pSurf2, double intersectionTolerance, out IwBSplineCurve rp3DCurve, out IwBSplineCurve rpUVCurve1, out IwBSplineCurve rpUVCurve2)
		{
			IwAssert.NotNull(pSurf1);
			IwAssert.NotNull(pSurf2);
			rpUVCurve1 = (rpUVCurve2 = (rp3DCurve = null));
			double num = intersectionTolerance;
			double align_ang = IwMath.DegreesToRadians(30.0);
			double rdDeviation = num;
			List<IwVector2d> list = new List<IwVector2d>();
			List<IwVector2d> list2 = new List<IwVector2d>();
			using var lease = ObjectPool.CheckoutList<IwSolution>(16, out var poolList);
			my_surface_drop_point(pSurf1, sStartPnt, rdDeviation, poolList);
			int index = 0;
			IwExtent2d naturalUVDomain = pSurf1.NaturalUVDomain;
			IwExtent2d naturalUVDomain2 = pSurf2.NaturalUVDomain;
			// With two start preimages, the first is kept unless a full dropped-direction step
			// from it leaves the natural domain.
			if (poolList.Count == 2)
			{
				IwVector2d sUV = new IwVector2d(poolList[0].m_vStart[0], poolList[0].m_vStart[1]);
				IwVector2d rUVStep = default(IwVector2d);
				pSurf1.DropVector(sUV, bIsU: true, bIsV: true, pDirection, out rUVStep);
				IwVector2d point = sUV + rUVStep;
				if (!naturalUVDomain.ContainsPoint2d(point))
				{
					index = 1;
				}
			}
			IwVector2d item = new IwVector2d(poolList[index].m_vStart[0], poolList[index].m_vStart[1]);
			my_surface_drop_point(pSurf2, sStartPnt, rdDeviation, poolList);
			int index2 = 0;
			if (poolList.Count == 2)
			{
				IwVector2d sUV2 = new IwVector2d(poolList[0].m_vStart[0], poolList[0].m_vStart[1]);
				IwVector2d rUVStep2 = default(IwVector2d);
				pSurf2.DropVector(sUV2, bIsU: true, bIsV: true, pDirection, out rUVStep2);
				IwVector2d point2 = sUV2 + rUVStep2;
				if (!naturalUVDomain2.ContainsPoint2d(point2))
				{
					index2 = 1;
				}
			}
			IwVector2d item2 = new IwVector2d(poolList[index2].m_vStart[0], poolList[index2].m_vStart[1]);
			list.Add(item);
			list2.Add(item2);
			if (sOptEndPnt.HasValue)
			{
				IwVector3d iwVector3d = sOptEndPnt.Value;
				my_surface_drop_point(pSurf1, iwVector3d, rdDeviation, poolList);
				int index3 = 0;
				// For the end point, the second preimage is chosen if either candidate's dropped
				// direction points back toward the start UV, which shows as a negative dot
				// product.
				if (poolList.Count == 2)
				{
					for (int i = 0; i < 2; i++)
					{
						IwVector2d sUV3 = new IwVector2d(poolList[i].m_vStart[0], poolList[i].m_vStart[1]);
						IwVector2d rUVStep3 = default(IwVector2d);
						pSurf1.DropVector(sUV3, bIsU: true, bIsV: true, pDirection, out rUVStep3);
						if (rUVStep3.Dot(sUV3 - item) < 0.0)
						{
							index3 = 1;
							break;
						}
					}
				}
				IwVector2d item3 = new IwVector2d(poolList[index3].m_vStart[0], poolList[index3].m_vStart[1]);
				my_surface_drop_point(pSurf2, iwVector3d, rdDeviation, poolList);
				int index4 = 0;
				if (poolList.Count == 2)
				{
					for (int j = 0; j < 2; j++)
					{
						IwVector2d sUV4 = new IwVector2d(poolList[j].m_vStart[0], poolList[j].m_vStart[1]);
						IwVector2d rUVStep4 = default(IwVector2d);
						pSurf2.DropVector(sUV4, bIsU: true, bIsV: true, pDirection, out rUVStep4);
						if (rUVStep4.Dot(sUV4 - item2) < 0.0)
						{
							index4 = 1;
						}
					}
				}
				IwVector2d item4 = new IwVector2d(poolList[index4].m_vStart[0], poolList[index4].m_vStart[1]);
				list.Add(item3);
				list2.Add(item4);
			}
			pDirection.Unitize();
			for (int k = 0; k < 6 && rp3DCurve == null; k++)
			{
				IwExtent2d uvDomainOpt = naturalUVDomain;
				IwExtent2d uvDomainOpt2 = naturalUVDomain2;
				pSurf1.PointBasedSurfaceIntersect(uvDomainOpt, pSurf2, uvDomainOpt2, list, list2, false, false, pDirection, num, align_ang, false, out rp3DCurve, out rpUVCurve1, out rpUVCurve2, out var _, out var _);
				num *= 2.0;
			}
		}

		/// <summary>
		/// Recomputes rNextTSP from pNewTSP's UVs and user values without letting refinement move
		/// the point; the flag is restored even if the computation throws. The parameter gap from
		/// pPrev1 is rescaled by the new chord length. An old chord of 2 with a gap of 2.2 gives a
		/// ratio of 1.1, so a new chord of 1.8 puts the point at the previous parameter plus 1.98.
		/// </summary>
		internal static void my_update_tsect_point(IwTsectPnt pPrev1, IwTsectPnt rNextTSP, IwTsectPnt pNewTSP, IwSurfaceIntersector rSI)
		{
			// The old chord and old parameter gap are read before ComputePointValues changes
			// rNextTSP.
			double num = pPrev1.m_v3DCurvePV[0].DistanceBetween(rNextTSP.m_v3DCurvePV[0]);
			double num2 = rNextTSP.m_dCurveParameter - pPrev1.m_dCurveParameter;
			Span<IwVector2d> span = stackalloc IwVector2d[2];
			span[0] = pNewTSP.m_vUVCurvePV[0, 0];
			span[1] = pNewTSP.m_vUVCurvePV[1, 0];
			for (int i = 0; i < IwTsectPnt.IW_MAX_USER_DOUBLES; i++)
			{
				rNextTSP.m_adUserDoubles[i] = pNewTSP.m_adUserDoubles[i];
			}
			bool bDontAllowRefinementToMovePoint = rSI.m_bDontAllowRefinementToMovePoint;
			rSI.m_bDontAllowRefinementToMovePoint = true;
			try
			{
				List<IwTsectPnt> alPntDataOpt = new List<IwTsectPnt>(4);
				rSI.ComputePointValues(span, rNextTSP, pPrev1, null, alPntDataOpt);
				double num3 = pPrev1.m_v3DCurvePV[0].DistanceBetween(rNextTSP.m_v3DCurvePV[0]);
				double num4 = 1.0;
				// If the old chord is under 1e-10, the ratio stays 1; a real parameter gap over
				// such a chord fails the assert.
				if (num > 1E-10)
				{
					num4 = num2 / num;
				}
				else if (num2 > 1E-10)
				{
					IwAssert.Fails();
				}
				double num5 = num3 * num4;
				rNextTSP.m_dCurveParameter = pPrev1.m_dCurveParameter + num5;
				if (pNewTSP.m_dCurveParameter < 0.0)
				{
					pNewTSP.m_dCurveParameter = rNextTSP.m_dCurveParameter;
				}
			}
			finally
			{
				rSI.m_bDontAllowRefinementToMovePoint = bDontAllowRefinementToMovePoint;
			}
		}

		/// <summary>
		/// Builds one cubic B-spline from the knot values and control polygon and adds it to
		/// crCurves; no knots means nothing is added. End knots have multiplicity 4 and interior
		/// knots 3, giving cubic Bezier spans joined with C0 continuity. This needs 3n-2 control
		/// points for n knots, so 2 knots need 4 and 3 knots need 7.
		/// </summary>
		internal static void my_flush_curve(byte lDimension, List<IwVector3d> rCntrlPoly, List<double> rKnots, List<IwCurve> crCurves)
		{
			if (rKnots.Count == 0)
			{
				return;
			}
			List<int> list = new List<int>();
			ArrayListUtils.SetSize(list, rKnots.Count);
			list[0] = 4;
			for (int i = 1; i < list.Count - 1; i++)
			{
				list[i] = 3;
			}
			list[list.Count - 1] = 4;
			byte value = 3;
			IwBSplineCurve.CreateCanonical(lDimension, value, rCntrlPoly, IwBSplineCurveForm.Unspecified, list, rKnots, IwKnotType.UnspecifiedKnots, null, null, out var rpBSplineCurve);
			crCurves.Add(rpBSplineCurve);
		}

		/// <summary>
		/// True when the UV lies within 1e-10 of a domain side and the tangent component across
		/// that side is below 0.001, meaning the curve runs along that side.
		/// </summary>
		internal static bool my_IsUVPointOnBoundary(IwExtent2d rDomain, IwVector2d sUV, IwVector2d sUVTan)
		{
			double num = 1E-10;
			double num2 = 0.001;
			bool result = false;
			IwVector2d min = rDomain.Min;
			IwVector2d max = rDomain.Max;
			if (Math.Abs(sUV.x - min.x) < num && Math.Abs(sUVTan.x) < num2)
			{
				result = true;
			}
			else if (Math.Abs(sUV.y - min.y) < num && Math.Abs(sUVTan.y) < num2)
			{
				result = true;
			}
			else if (Math.Abs(sUV.x - max.x) < num && Math.Abs(sUVTan.x) < num2)
			{
				result = true;
			}
			else if (Math.Abs(sUV.y - max.y) < num && Math.Abs(sUVTan.y) < num2)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Classifies a curve pair from one sample at each UV curve's midpoint, reading the
		/// evaluated x and y as the UV. Normals with an absolute dot product of 0.99999 or less
		/// (about 0.26 degrees apart) give Crossing; otherwise the result is Tangent. It is raised
		/// to Coincident only if the principal curvatures match.
		/// </summary>
		internal static IwTsectCurveType ComputeCurveType(IwSurface cpSurface1, IwSurface cpSurface2, IwCurve cpUVCurve1, IwCurve cpUVCurve2)
		{
			IwTsectCurveType result = IwTsectCurveType.Crossing;
			IwVector3d position;
			position = default(IwVector3d);
			IwVector3d position2;
			position2 = default(IwVector3d);
			IwExtent1d naturalInterval = cpUVCurve1.NaturalInterval;
			IwExtent1d naturalInterval2 = cpUVCurve2.NaturalInterval;
			cpUVCurve1.EvaluatePoint(naturalInterval.Evaluate(0.5), out position);
			cpUVCurve2.EvaluatePoint(naturalInterval2.Evaluate(0.5), out position2);
			IwVector3d rNormal;
			rNormal = default(IwVector3d);
			IwVector3d rNormal2;
			rNormal2 = default(IwVector3d);
			IwVector2d cInitialSolnOpt = new IwVector2d(position.x, position.y);
			IwVector2d cInitialSolnOpt2 = new IwVector2d(position2.x, position2.y);
			cpSurface1.EvaluateNormal(cInitialSolnOpt, true, true, out rNormal);
			cpSurface2.EvaluateNormal(cInitialSolnOpt2, true, true, out rNormal2);
			double num = 1.0;
			// When the normals point opposite ways, the sign flips the second surface's curvatures
			// so the comparisons see the same bending side.
			if (rNormal.Dot(in rNormal2) < 0.0)
			{
				num = -1.0;
			}
			if (Math.Abs(rNormal.Dot(rNormal2)) > 0.99999)
			{
				result = IwTsectCurveType.Tangent;
				cpSurface1.EvaluateGeometric(cInitialSolnOpt, true, true, out var _, out var _, out var rdMaxPrincipalCurvature, out var rdMinPrincipalCurvature, out var _, out var _, out var rMaxCurvatureDirection, out var _);
				cpSurface2.EvaluateGeometric(cInitialSolnOpt2, true, true, out var _, out var _, out var rdMaxPrincipalCurvature2, out var rdMinPrincipalCurvature2, out var _, out var _, out var rMaxCurvatureDirection2, out var rMinCurvatureDirection2);
				// Curvature tolerances are relative: a maximum curvature of 0.5 gives 1e-5 times
				// 1.5, that is 1.5e-5.
				double num2 = 1.0 + Math.Abs(rdMaxPrincipalCurvature);
				// If surface 0 has equal principal curvatures at the sample, it is Coincident only
				// when surface 1 is also umbilic with the same signed curvature.
				if (Math.Abs(rdMaxPrincipalCurvature - rdMinPrincipalCurvature) < 1E-05 * num2)
				{
					if (Math.Abs(rdMaxPrincipalCurvature2 - rdMinPrincipalCurvature2) > 1E-05 * num2)
					{
						return result;
					}
					if (Math.Abs(rdMaxPrincipalCurvature - num * rdMaxPrincipalCurvature2) > 1E-05 * num2)
					{
						return result;
					}
					result = IwTsectCurveType.Coincident;
					return result;
				}
				if (Math.Abs(rdMaxPrincipalCurvature2 - rdMinPrincipalCurvature2) < 1E-05 * num2)
				{
					return result;
				}
				// If the principal directions are aligned, maxima are compared with maxima and
				// minima with minima; if they are crossed, each maximum is compared with the other
				// surface's minimum.
				if (Math.Abs(rMaxCurvatureDirection.Dot(in rMaxCurvatureDirection2)) > 0.99999)
				{
					if (Math.Abs(rdMaxPrincipalCurvature - num * rdMaxPrincipalCurvature2) > 1E-05 * num2)
					{
						return result;
					}
					double num3 = 1.0 + Math.Abs(rdMinPrincipalCurvature);
					if (Math.Abs(rdMinPrincipalCurvature - num * rdMinPrincipalCurvature2) > 1E-05 * num3)
					{
						return result;
					}
					result = IwTsectCurveType.Coincident;
				}
				if (Math.Abs(rMaxCurvatureDirection.Dot(in rMinCurvatureDirection2)) > 0.99999)
				{
					if (Math.Abs(rdMaxPrincipalCurvature - num * rdMinPrincipalCurvature2) > 1E-05 * num2)
					{
						return result;
					}
					double num4 = 1.0 + Math.Abs(rdMinPrincipalCurvature);
					if (Math.Abs(rdMinPrincipalCurvature - num * rdMaxPrincipalCurvature2) > 1E-05 * num4)
					{
						return result;
					}
					result = IwTsectCurveType.Coincident;
				}
			}
			return result;
		}

		/// <summary>
		/// Runs a full intersection. Absent tolerance values keep their current settings. If the
		/// tree boxes do not overlap, the method returns with the output lists untouched. The
		/// output lists are cleared and refilled only at the end, except on the boundary plane
		/// test's early return.
		/// </summary>
		public void DoIntersection(double? pdOpt3DApproximationTol, double? pdOptAngleTolRadians, List<IwCurve> p3DCurves, List<IwCurve> pSurface1UVCurves, List<IwCurve> pSurface2UVCurves, List<IwTsectCurveType> pCurveTypes, List<double> pDeviations)
		{
			if (pdOpt3DApproximationTol.HasValue)
			{
				m_d3DApproximationTol = pdOpt3DApproximationTol.Value;
			}
			if (pdOptAngleTolRadians.HasValue)
			{
				m_dAngleTolRadians = pdOptAngleTolRadians.Value;
			}
			IwSurfaceCacheRef cache = m_cpSurface[0].GetCache();
			IwSurfaceCacheRef cache2 = m_cpSurface[1].GetCache();
			IwTreeRef<int> iwTreeRef = cache.Tree;
			IwTreeRef<int> iwTreeRef2 = cache2.Tree;
			// FindInteriorCurves depends on these trees being stored before it runs.
			m_apTrees[0] = iwTreeRef;
			m_apTrees[1] = iwTreeRef2;
			int topNode = iwTreeRef.TopNode;
			int topNode2 = iwTreeRef2.TopNode;
			IwExtent3d iwExtent3d = iwTreeRef.GetNodeBBox(topNode);
			iwExtent3d = iwExtent3d.GetAbsoluteExpanded(m_d3DApproximationTol);
			IwExtent3d nodeBBox;
			nodeBBox = iwTreeRef2.GetNodeBBox(topNode2);
			IwExtent3d? iwExtent3d2 = iwExtent3d.Intersect(in nodeBBox);
			if (iwExtent3d2 == null)
			{
				return;
			}
			nodeBBox = iwExtent3d2.Value;
			// The box overlap, widened again by the tolerance, limits which boundary curves
			// FindBoundaryStartPoints intersects.
			iwExtent3d = nodeBBox.GetAbsoluteExpanded(m_d3DApproximationTol);
			using (ObjectPool.CheckoutList<IwCurve>(16, out var poolList))
			{
				using (ObjectPool.CheckoutList<IwCurve>(16, out var poolList2))
				{
					using (ObjectPool.CheckoutList<IwCurve>(16, out var poolList3))
					{
						using (ObjectPool.CheckoutList<double>(16, out var poolList4))
						{
							using var lease = ObjectPool.CheckoutList<IwTsectCurveType>(16, out var poolList5);
							if (!m_bDoBoundaryPointOnCurveTest)
							{
								DoBoundaryPlaneTest(cache.GetPatchBoundaryBoundingPlanes(), cache2.GetPatchBoundaryBoundingPlanes(), poolList, poolList5, poolList4, out var rResult);
								// A plane-test result returns its 3D curves, types and deviations,
								// with one null appended to each UV output per curve. Any result
								// other than Unknown ends the method here.
								if (rResult == IwBoundaryPlaneTestResult.Intersecting && poolList.Count != 0)
								{
									if (p3DCurves != null)
									{
										p3DCurves.Clear();
										p3DCurves.AddRange(poolList);
									}
									if (pCurveTypes != null)
									{
										pCurveTypes.Clear();
										pCurveTypes.AddRange(poolList5);
									}
									if (pDeviations != null)
									{
										pDeviations.Clear();
										pDeviations.AddRange(poolList4);
									}
									for (int i = 0; i < poolList.Count; i++)
									{
										pSurface1UVCurves?.Add(null);
										pSurface2UVCurves?.Add(null);
									}
								}
								if (rResult != IwBoundaryPlaneTestResult.Unknown)
								{
									return;
								}
							}
							if (!m_bDoingSelfIntersection)
							{
								FindBoundaryStartPoints(iwExtent3d, poolList, poolList2, poolList3, poolList5, poolList4);
							}
							// Read once, so while it holds, every popped point lying on and
							// running along a domain boundary becomes m_pStartPoint before it is
							// traced.
							bool bNoStartPoint = m_pStartPoint == null;
							while (m_vStartPoints.LastNodeInList != null)
							{
								IwTsectPnt item = m_vStartPoints.LastNodeInList;
								if (bNoStartPoint)
								{
									for (int j = 0; j < 2; j++)
									{
										if (my_IsUVPointOnBoundary(m_vUVDomain[j], item.m_vUVCurvePV[j, 0], item.m_vUVCurvePV[j, 1]))
										{
											m_pStartPoint = item;
											break;
										}
									}
								}
								m_vStartPoints.RemoveLast();
								m_dCurveTraceDirection = 1.0;
								int count = poolList.Count;
								if (!TraceCurve(item, poolList))
								{
									FlushCurve(poolList, poolList2, poolList3, poolList5, poolList4);
								}
								// A start point whose trace added no curve is recorded as a
								// through point, appended directly without AddThroughPoint's
								// duplicate test.
								if (count == poolList.Count)
								{
									m_vThroughPoints.Append(item);
								}
							}
							FindInteriorCurves(poolList, poolList2, poolList3, poolList5, poolList4);
							if (p3DCurves != null)
							{
								p3DCurves.Clear();
								p3DCurves.AddRange(poolList);
							}
							if (pSurface1UVCurves != null)
							{
								pSurface1UVCurves.Clear();
								pSurface1UVCurves.AddRange(poolList2);
							}
							if (pSurface2UVCurves != null)
							{
								pSurface2UVCurves.Clear();
								pSurface2UVCurves.AddRange(poolList3);
							}
							if (pDeviations != null)
							{
								pDeviations.Clear();
								pDeviations.AddRange(poolList4);
							}
							if (pCurveTypes != null)
							{
								pCurveTypes.Clear();
								pCurveTypes.AddRange(poolList5);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores both surfaces and domains and sets the defaults. The tolerance comes from surface
		/// 0: distances of 30 (Min to Mid) and 70 (Mid to Max) give 0.1. The solver is set up for
		/// four unknowns, matching the two UV pairs of a solution.
		/// </summary>
		public IwSurfaceIntersector(IwSurface crSurface1, IwExtent2d crUVDomain1, IwSurface crSurface2, IwExtent2d crUVDomain2)
		{
			m_dAngleTolRadians = IwMath.DegreesToRadians(20.0);
			m_pStartPoint = (m_pEndPoint = null);
			m_dCurveTraceDirection = 1.0;
			m_bCurveIsClosed = false;
			m_bClippedByThroughPoint = false;
			m_bDoBoundaryPointOnCurveTest = true;
			m_bDontAllowRefinementToMovePoint = false;
			m_cpSurface[0] = crSurface1;
			m_vUVDomain[0] = crUVDomain1;
			m_cpSurface[1] = crSurface2;
			m_vUVDomain[1] = crUVDomain2;
			m_bUseSurfaceEdges[0] = true;
			m_bUseSurfaceEdges[1] = true;
			IwVector3d position;
			position = default(IwVector3d);
			IwVector3d position2;
			position2 = default(IwVector3d);
			IwVector3d position3;
			position3 = default(IwVector3d);
			crSurface1.EvaluatePoint(crUVDomain1.Min, out position2);
			crSurface1.EvaluatePoint(crUVDomain1.Mid, out position);
			crSurface1.EvaluatePoint(crUVDomain1.Max, out position3);
			double num = position2.DistanceBetween(in position) + position.DistanceBetween(in position3);
			m_d3DApproximationTol = num / 1000.0;
			m_eSolverOperation = IwSolverOperationType.Intersect;
			m_eSolutionRequested = IwSolutionRequestedType.Nodes;
			m_lNumTrees = 2;
			m_dBestAnswerSoFarSq = 0.0;
			m_dAtDistance = 0.0;
			m_dAtDistanceSq = 0.0;
			m_lNumVariables = 4;
			m_d3dTolerance = 0.0;
			m_dLastThroughParmeter = 0.0;
			m_dExtensionDistance = 0.0;
			m_bDoingExtensionClipping = false;
			if (ReferenceEquals(crSurface1, crSurface2))
			{
				m_bDoingSelfIntersection = true;
			}
			else
			{
				m_bDoingSelfIntersection = false;
			}
			m_bLoosePointDerivative = false;
		}
	}
}
