/*
 * Traces the curves where a predicate defined by a subclass holds on a surface, and returns them
 * as 3D curves, UV curves and deviations. DoTrace first gathers start points on the four boundary
 * edges, either whole edges that satisfy the predicate or crossings found on them, and traces a
 * curve from each. It then seeds curves inside the domain from solver nodes that lie away from
 * every traced curve. Each trace builds up m_vCurvePoints by adaptive stepping, and FlushCurve
 * consumes the result. m_dCurveTraceDirection and m_bCurveIsClosed are shared state between these
 * steps and are reset before each trace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;

namespace Teltazo.SolidsSharp.Construction
{
	public abstract partial class IwSurfaceTracer : IwGlobalSolverRef
	{
		public IwSurface m_cpSurface;
		public IwExtent2d m_vUVDomain;
		public double m_dAngleTolRadians;
		public double m_d3DApproximationTol;
		public double m_dNodeConverganceTol;
		public IwTracePnt m_pStartPoint;
		/// <summary>
		/// Set to +1 or -1 only, for a forward or a backward march; -1 means the point list has
		/// been reversed and has to be reversed back before it is flushed.
		/// </summary>
		public double m_dCurveTraceDirection;
		public bool m_bCurveIsClosed;
		/// <summary>
		/// Ordered points of the curve being traced; TraceCurve seeds it only while it is empty, so
		/// a second call on a non-empty list extends the same curve.
		/// </summary>
		public IwTList<IwTracePnt> m_vCurvePoints = new IwTList<IwTracePnt>();
		/// <summary>
		/// Pending start points, consumed from the end by DoTrace, last in first out.
		/// </summary>
		public IwTList<IwTracePnt> m_vStartPoints = new IwTList<IwTracePnt>();

		public abstract void LocalPointSolve(IwTracePnt crCurrPnt, IwVector2d crGuessUV, IwTracePnt crNextPnt, out bool rbFoundAnswer, ref IwVector2d rUVFound);

		public abstract int ComputePointValues(IwVector2d crUV, IwTracePnt rCurrPnt, IwTracePnt pPrevPnt, double? pdStepSize);

		public abstract void FindSolutionsOnBoundaryCurve(IwCurve crBoundaryCurve, IwExtent1d crInterval, int lSide, IwSrfParamType eSurfParam, List<IwSolution> crSolutions);

		public abstract bool DoesPointLieOnCurve(IwVector2d rUV, bool bRefinePoint);

		public IwSurfaceTracer(IwSurface cpSurface, IwExtent2d crUVDomain)
		{
			// About 20 degrees; DoTrace overwrites it with the caller's value.
			m_dAngleTolRadians = 0.3490658503988659;
			m_pStartPoint = null;
			m_cpSurface = cpSurface;
			m_vUVDomain = crUVDomain;
			IwVector3d midPoint = default(IwVector3d);
			IwVector3d minPoint = default(IwVector3d);
			IwVector3d maxPoint = default(IwVector3d);
			cpSurface.EvaluatePoint(crUVDomain.Min, out minPoint);
			cpSurface.EvaluatePoint(crUVDomain.Mid, out midPoint);
			cpSurface.EvaluatePoint(crUVDomain.Max, out maxPoint);
			// Length of the two-segment path from the surface point at the domain minimum, through
			// its midpoint, to its maximum; for example, segments of 3 and 7 give 10, so the
			// default tolerance is 0.01.
			double diagonalLength = minPoint.DistanceBetween(midPoint) + midPoint.DistanceBetween(maxPoint);
			m_d3DApproximationTol = diagonalLength / 1000.0;
			IwSurfaceCacheRef cache = m_cpSurface.GetCache(true);
			IwAssert.NotNull(cache);
			IwTreeRef<int> tree = cache.Tree;
			// Configures the inherited solver to intersect one tree, the surface cache tree, in
			// two unknowns (u and v), with zero 3D tolerance and distance targets.
			m_eSolverOperation = IwSolverOperationType.Intersect;
			m_eSolutionRequested = IwSolutionRequestedType.Nodes;
			m_lNumTrees = 1;
			m_dBestAnswerSoFarSq = 0.0;
			m_dAtDistance = 0.0;
			m_dAtDistanceSq = 0.0;
			m_lNumVariables = 2;
			m_apTrees[0] = tree;
			m_d3dTolerance = 0.0;
			m_dCurveTraceDirection = 1.0;
			m_bCurveIsClosed = false;
		}

		/// <summary>
		/// Returns 0 whenever the tracing loops finish; the optional output lists are appended to,
		/// not cleared, and a null list is skipped.
		/// </summary>
		public virtual int DoTrace(double pdOpt3DApproximationTol, double pdOptAngleTolRadians, List<IwCurve> p3DCurves, List<IwCurve> pSurfaceUVCurves, List<double> pDeviations)
		{
			m_d3DApproximationTol = pdOpt3DApproximationTol;
			m_dAngleTolRadians = pdOptAngleTolRadians;
			IwSurfaceCacheRef cache = m_cpSurface.GetCache(true);
			IwAssert.NotNull(cache);
			// A continuity rating of 2 or lower over the domain fires an assertion; whether
			// tracing then continues depends on IwAssert.
			if ((int)cache.GetSurfaceContinuity(m_vUVDomain) <= 2)
			{
				IwAssert.Fails();
			}
			List<IwCurve> curves3D = new List<IwCurve>();
			List<IwCurve> uvCurves = new List<IwCurve>();
			List<double> deviations = new List<double>();
			FindBoundaryStartPoints(curves3D, uvCurves, deviations);
			// The end of the list is tested again on every pass, so any start point added while a
			// curve is traced is also processed.
			while (m_vStartPoints.LastNodeInList != null)
			{
				IwTracePnt startPoint = m_vStartPoints.LastNodeInList;
				IwAssert.NotNull(startPoint);
				m_dCurveTraceDirection = 1.0;
				m_vStartPoints.RemoveLast();
				// A non-zero result (an exception inside TraceCurve) skips the flush for that
				// start point.
				if (TraceCurve(startPoint, curves3D) == 0)
				{
					// TraceCurve reverses the list when the start leads out of the domain, so the
					// curve is flipped back to its forward order before being flushed.
					if (m_dCurveTraceDirection == -1.0)
					{
						ReverseCurveDirection();
					}
					FlushCurve(curves3D, uvCurves, deviations);
				}
			}
			// Runs after every boundary curve is in curves3D, so interior seeds near those curves
			// are skipped.
			FindInteriorCurves(curves3D, uvCurves, deviations);
			p3DCurves?.AddRange(curves3D);
			pSurfaceUVCurves?.AddRange(uvCurves);
			pDeviations?.AddRange(deviations);
			return 0;
		}

		/// <summary>
		/// Compares a point with each curve in the list and stops at the first hit; an empty list
		/// gives false.
		/// </summary>
		public virtual bool IsPointOnCurve(IwVector3d crPointToTest, List<IwCurve> cr3DCurves)
		{
			bool result = false;
			for (int i = 0; i < cr3DCurves.Count; i++)
			{
				IwCurve curve = cr3DCurves[i];
				// A degenerate curve is treated as a single point, its value at the interval
				// start, within 4 times the tolerance; any other curve uses DropPoint within 10
				// times it, e.g. 0.04 and 0.1 for a tolerance of 0.01.
				if (curve.IsDegenerate())
				{
					IwExtent1d naturalInterval = curve.NaturalInterval;
					IwVector3d curvePoint = default(IwVector3d);
					curve.EvaluatePoint(naturalInterval.Min, out curvePoint);
					if (!(curvePoint.DistanceBetween(crPointToTest) < m_d3DApproximationTol * 4.0))
					{
						continue;
					}
					result = true;
					break;
				}
				curve.DropPoint(curve.NaturalInterval, crPointToTest, null, m_d3DApproximationTol * 10.0, null, out var pbFoundSomething, out var _, out var _);
				if (pbFoundSomething)
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// For each of the four edges, either adds the whole edge as a finished curve, when the
		/// predicate holds all along it, or adds the points where the curve crosses it as trace
		/// start points.
		/// </summary>
		public virtual void FindBoundaryStartPoints(List<IwCurve> r3DCurves, List<IwCurve> rSurfaceUVCurves, List<double> rDeviations)
		{
			List<IwCurve> curves = new List<IwCurve>(4);
			IwSurfaceCacheRef cache = m_cpSurface.GetCache(true);
			IwAssert.NotNull(cache);
			// The edge curves are indexed side*2 + j: side 0 is the minimum edge and side 1 the
			// maximum, and j selects the parameter held fixed (0 for u, 1 for v).
			cache.GetIsoBoundaryCurves(m_vUVDomain, m_d3DApproximationTol, out var _, curves);
			using var solutionsCheckout = ObjectPool.CheckoutList<IwSolution>(4, out var solutions, null);
			for (int side = 0; side <= 1; side++)
			{
				double sideParam = side;
				for (int j = 0; j <= 1; j++)
				{
					IwSrfParamType paramType = IwSrfParamType.UDirection;
					if (j == 1)
					{
						paramType = IwSrfParamType.VDirection;
					}
					IwCurve boundaryCurve = curves[side * 2 + j];
					// The edge runs over the other coordinate, 1 - j, from the domain minimum to
					// its maximum.
					IwExtent1d pRange = new IwExtent1d(m_vUVDomain.Min[1 - j], m_vUVDomain.Max[1 - j], false);
					IwAssert.NotNull(boundaryCurve);
					if (boundaryCurve.IsDegenerate())
					{
						continue;
					}
					// Evaluating the domain at (side, side) gives its minimum corner for side 0
					// and its maximum for side 1; component j is the fixed edge value.
					double isoParam = m_vUVDomain.Evaluate(sideParam, sideParam)[j];
					TestIsoCurve(paramType, isoParam, out var rbBoundaryIsSolution);
					if (rbBoundaryIsSolution)
					{
						// A fixed interior sample; if that point already lies on a collected
						// curve, the edge is taken to be traced already and is not added twice.
						double sampleFraction = 0.45678;
						double sampleParam = pRange.Evaluate(sampleFraction);
						IwVector3d samplePoint = default(IwVector3d);
						boundaryCurve.EvaluatePoint(sampleParam, out samplePoint);
						if (!IsPointOnCurve(samplePoint, r3DCurves))
						{
							boundaryCurve.Copy(out var curveCopy);
							IwAssert.NotNull(curveCopy);
							r3DCurves.Add(curveCopy);
							List<IwCurve> uvCurves = new List<IwCurve>();
							m_cpSurface.DropCurve(m_vUVDomain, curveCopy, curveCopy.NaturalInterval, m_d3DApproximationTol, out var deviation, out var _, uvCurves);
							// When the projection returns two UV curves, the one indexed by side
							// is kept; any count other than one or two fires an assertion and adds
							// no UV curve.
							if (uvCurves.Count == 2)
							{
								rSurfaceUVCurves.Add(uvCurves[side]);
							}
							else if (uvCurves.Count == 1)
							{
								rSurfaceUVCurves.Add(uvCurves[0]);
							}
							else
							{
								IwAssert.Fails();
							}
							rDeviations.Add(deviation);
						}
						continue;
					}
					FindSolutionsOnBoundaryCurve(boundaryCurve, pRange, side, paramType, solutions);
					for (int k = 0; k < solutions.Count; k++)
					{
						IwSolution solution = solutions[k];
						// A single crossing gives one start point; a range of solutions gives
						// start points at both of its ends, each kept only if DoesPointLieOnCurve
						// accepts it after refinement.
						if (solution.m_eSolutionType == IwSolutionType.SingleValue)
						{
							IwVector2d solutionUV = default(IwVector2d);
							solutionUV[j] = m_vUVDomain.Evaluate(sideParam, sideParam)[j];
							solutionUV[1 - j] = solution.m_vStart[0];
							if (DoesPointLieOnCurve(solutionUV, true))
							{
								IwTracePnt startPoint = new IwTracePnt();
								startPoint.m_ePointType = IwTracePointType.IW_TP_NORMAL;
								startPoint.m_vUVCurvePV[0] = solutionUV;
								AddStartPoint(startPoint);
							}
						}
						if (solution.m_eSolutionType != IwSolutionType.RangeOfValues)
						{
							continue;
						}
						IwVector2d rangeUV = default(IwVector2d);
						rangeUV[j] = m_vUVDomain.Evaluate(sideParam, sideParam)[j];
						rangeUV[1 - j] = solution.m_vStart[0];
						if (DoesPointLieOnCurve(rangeUV, true))
						{
							IwTracePnt rangeStartPoint = new IwTracePnt();
							rangeStartPoint.m_ePointType = IwTracePointType.IW_TP_NORMAL;
							rangeStartPoint.m_vUVCurvePV[0] = rangeUV;
							AddStartPoint(rangeStartPoint);
						}
						rangeUV[j] = m_vUVDomain.Evaluate(sideParam, sideParam)[j];
						rangeUV[1 - j] = solution.m_vEnd[0];
						if (DoesPointLieOnCurve(rangeUV, true))
						{
							IwTracePnt rangeEndPoint = new IwTracePnt();
							rangeEndPoint.m_ePointType = IwTracePointType.IW_TP_NORMAL;
							rangeEndPoint.m_vUVCurvePV[0] = rangeUV;
							AddStartPoint(rangeEndPoint);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns 0 on normal completion and 1 if an exception is caught; a tangent-type start
		/// point is recorded at most as a lone point and is not marched.
		/// </summary>
		public virtual int TraceCurve(IwTracePnt rStartPoint, List<IwCurve> r3DCurves)
		{
			try
			{
				m_bCurveIsClosed = false;
				int pointCount = 0;
				IwVector2d startUV = rStartPoint.m_vUVCurvePV[0];
				if (m_vCurvePoints.FirstNodeInList == null)
				{
					ComputePointValues(startUV, rStartPoint, null, null);
					if (rStartPoint.m_ePointType == IwTracePointType.IW_TP_TANGENT_POINT)
					{
						if (!IsPointOnCurve(rStartPoint.m_v3DCurvePV[0], r3DCurves))
						{
							rStartPoint.m_dCurveParameter = 0.0;
							rStartPoint.m_dDeviation = 0.0;
							m_vCurvePoints.Append(rStartPoint);
						}
						return 0;
					}
					rStartPoint.m_dCurveParameter = 0.0;
					rStartPoint.m_dDeviation = 0.0;
					m_vCurvePoints.Append(rStartPoint);
				}
				if (m_dCurveTraceDirection == 1.0)
				{
					// Probes 1e-5 along the UV tangent; if that leaves the domain, a closed
					// surface wraps the start to the opposite seam (e.g. a probe below the u
					// minimum moves the start to the u maximum), and otherwise the curve is
					// reversed to march the other way.
					IwVector2d probeUV = rStartPoint.m_vUVCurvePV[0] + 1.0000000000000001E-05 * rStartPoint.m_vUVCurvePV[1];
					if (!m_vUVDomain.ContainsPoint2d(in probeUV, 1E-10))
					{
						bool reverse = true;
						if (m_cpSurface.IsClosed(m_vUVDomain, IwSrfParamType.UDirection))
						{
							if (probeUV.x < m_vUVDomain.Min.x)
							{
								rStartPoint.m_vUVCurvePV[0].x = m_vUVDomain.Max.x;
								reverse = false;
							}
							else if (probeUV.x > m_vUVDomain.Max.x)
							{
								rStartPoint.m_vUVCurvePV[0].x = m_vUVDomain.Min.x;
								reverse = false;
							}
						}
						else if (m_cpSurface.IsClosed(m_vUVDomain, IwSrfParamType.VDirection))
						{
							if (probeUV.y < m_vUVDomain.Min.y)
							{
								rStartPoint.m_vUVCurvePV[0].y = m_vUVDomain.Max.y;
								reverse = false;
							}
							else if (probeUV.y > m_vUVDomain.Max.y)
							{
								rStartPoint.m_vUVCurvePV[0].y = m_vUVDomain.Min.y;
								reverse = false;
							}
						}
						if (reverse)
						{
							m_dCurveTraceDirection = -1.0;
							ReverseCurveDirection();
						}
					}
				}
				double rdNewStepSize = 0.0;
				bool done = false;
				double deviationFound = 0.0;
				int tinyStepCount = 0;
				int iteration = 0;
				while (!done)
				{
					iteration++;
					IwTracePnt lastPoint = m_vCurvePoints.LastNodeInList;
					// ComputeStepSize keeps any non-zero step, so after the first pass the step
					// only changes through the halving and doubling below.
					ComputeStepSize(lastPoint, rdNewStepSize, out rdNewStepSize);
					IwTracePnt nextPoint = new IwTracePnt();
					nextPoint.m_ePointType = IwTracePointType.IW_TP_NORMAL;
					if (ComputeNextPoint(lastPoint, rdNewStepSize, nextPoint, out var rbFoundGoodPoint, out deviationFound, out var rdAngleFoundRad, out var rbClipped, out var rbBoundaryHit) != 0)
					{
						rbFoundGoodPoint = false;
					}
					// A boundary hit in the first three iterations does not stop the trace, so a
					// start point on an edge can still march away from it.
					if (rbBoundaryHit && iteration > 3)
					{
						break;
					}
					bool stepReduced = false;
					while (!rbFoundGoodPoint)
					{
						// Halves until a point is accepted or the step drops below 1e-5; from 0.01
						// that takes 10 halvings (0.01/1024 ≈ 9.8e-6).
						rdNewStepSize /= 2.0;
						if (rdNewStepSize < 1.0000000000000001E-05)
						{
							done = true;
							break;
						}
						stepReduced = true;
						if (ComputeNextPoint(lastPoint, rdNewStepSize, nextPoint, out rbFoundGoodPoint, out deviationFound, out rdAngleFoundRad, out rbClipped, out rbBoundaryHit) != 0)
						{
							rbFoundGoodPoint = false;
						}
					}
					if (done)
					{
						break;
					}
					// Only an unclipped first-try step with deviation under 1/8 of the tolerance
					// and turning under half the angle tolerance is grown by doubling.
					if (!rbClipped && !stepReduced && deviationFound < m_d3DApproximationTol / 8.0 && rdAngleFoundRad < m_dAngleTolRadians / 2.0 && !rbClipped)
					{
						double lastParameter = nextPoint.m_dCurveParameter;
						IwTracePnt previousPoint = null;
						while (rbFoundGoodPoint && !rbClipped)
						{
							rdNewStepSize *= 2.0;
							previousPoint = nextPoint;
							nextPoint = new IwTracePnt();
							nextPoint.m_ePointType = IwTracePointType.IW_TP_NORMAL;
							ComputeStepSize(lastPoint, rdNewStepSize, out rdNewStepSize);
							if (ComputeNextPoint(lastPoint, rdNewStepSize, nextPoint, out rbFoundGoodPoint, out deviationFound, out rdAngleFoundRad, out rbClipped, out rbBoundaryHit) != 0)
							{
								rbFoundGoodPoint = false;
							}
							// A doubled step whose curve parameter does not move past the last
							// accepted one counts as a failure, so doubling cannot loop without
							// progress.
							if (rbFoundGoodPoint && nextPoint.m_dCurveParameter <= lastParameter + 1E-10)
							{
								rbFoundGoodPoint = false;
								break;
							}
							lastParameter = nextPoint.m_dCurveParameter;
						}
						if (done)
						{
							break;
						}
						// On failure the last accepted point and its step are restored; if the
						// very first doubling fails, that is the point found before doubling
						// began.
						if (!rbFoundGoodPoint)
						{
							rdNewStepSize /= 2.0;
							nextPoint = previousPoint;
						}
					}
					// If the first step and the start point both lie on an existing curve, the
					// curve has already been traced and the march stops at once.
					if (iteration == 1 && IsPointOnCurve(nextPoint.m_v3DCurvePV[0], r3DCurves) && IsPointOnCurve(rStartPoint.m_v3DCurvePV[0], r3DCurves))
					{
						break;
					}
					if (rdNewStepSize < 1.0000000000000001E-05)
					{
						tinyStepCount++;
						done = true;
					}
					else
					{
						tinyStepCount = 0;
					}
					if (tinyStepCount > 10 || done)
					{
						done = true;
					}
					else
					{
						TestPoint(nextPoint, out done);
						AddPointToCurve(nextPoint);
					}
					pointCount++;
					// Caps each trace at 3000 steps.
					if (pointCount > 3000)
					{
						done = true;
					}
				}
				IwTracePnt endPoint = m_vCurvePoints.LastNodeInList;
				// A singular end point reached after more than one step is queued as a new start
				// point, so further curves leaving that point can be traced.
				if (endPoint.m_ePointType == IwTracePointType.IW_TP_SINGULARITY && pointCount > 1)
				{
					IwTracePnt singularPoint = new IwTracePnt();
					singularPoint = endPoint;
					AddStartPoint(singularPoint);
				}
			}
			catch (Exception ex)
			{
				IwAssert.Message(ex.StackTrace.ToString());
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Seeds curves that touch no boundary: each solver node whose expanded box misses every
		/// collected curve is solved from the middle of its UV patch and traced in both directions.
		/// </summary>
		public virtual void FindInteriorCurves(List<IwCurve> r3DCurves, List<IwCurve> rSurfaceUVCurves, List<double> rDeviations)
		{
			using var solutionsCheckout = ObjectPool.CheckoutList<IwSolution>(100, out var solutions, null);
			SolveIt(IwSolverOperationType.FindSomething, IwSolutionRequestedType.Nodes, 0.0, 0.0, null, solutions);
			for (int i = 0; i < solutions.Count; i++)
			{
				IwSolution solution = solutions[i];
				int nodeIndex = solution.m_apNodes[0];
				IwTreeRef<int> tree = m_apTrees[0];
				int nodeData = tree.GetNodeData(nodeIndex);
				IwExtent2d auxUVDomain = ((IwSurfaceCacheRef)tree.OwningTree).GetAuxUVDomain(nodeData);
				IwExtent3d nodeBox = tree.GetNodeBBox(nodeIndex).GetAbsoluteExpanded(m_d3DApproximationTol);
				bool nearExistingCurve = false;
				for (int j = 0; j < r3DCurves.Count; j++)
				{
					IwCurveCacheRef cache = r3DCurves[j].GetCache(true);
					IwAssert.NotNull(cache);
					// The node's box, widened by the tolerance, is tested against each curve's
					// cache tree; any overlap skips the node.
					if (cache.Tree.IntersectsBox(nodeBox))
					{
						nearExistingCurve = true;
						break;
					}
				}
				if (nearExistingCurve)
				{
					continue;
				}
				IwVector2d guessUV = auxUVDomain.Mid;
				IwTracePnt seedPoint = new IwTracePnt();
				IwTracePnt solvedPoint = new IwTracePnt();
				bool rbFoundAnswer = false;
				IwVector2d rUVFound = default(IwVector2d);
				// A zero 3D tangent is given for the seed, which has no previous direction.
				seedPoint.m_v3DCurvePV[1] = new IwVector3d(0.0, 0.0, 0.0);
				LocalPointSolve(seedPoint, guessUV, solvedPoint, out rbFoundAnswer, ref rUVFound);
				if (rbFoundAnswer)
				{
					m_cpSurface.EvaluatePoint(rUVFound, out var foundPoint);
					if (!IsPointOnCurve(foundPoint, r3DCurves))
					{
						IwTracePnt startPoint = new IwTracePnt();
						startPoint.m_ePointType = IwTracePointType.IW_TP_NORMAL;
						if (ComputePointValues(rUVFound, startPoint, null, null) == 0)
						{
							m_pStartPoint = startPoint;
							m_dCurveTraceDirection = 1.0;
							TraceCurve(startPoint, r3DCurves);
							// An open curve that did not start at a singularity is reversed so the
							// original start becomes the last point, marched backward from there,
							// then reversed again so the points run forward.
							if (!m_bCurveIsClosed && startPoint.m_ePointType != IwTracePointType.IW_TP_SINGULARITY)
							{
								ReverseCurveDirection();
								m_dCurveTraceDirection = -1.0;
								startPoint = m_vCurvePoints.LastNodeInList;
								TraceCurve(startPoint, r3DCurves);
								ReverseCurveDirection();
								m_dCurveTraceDirection = 1.0;
							}
							FlushCurve(r3DCurves, rSurfaceUVCurves, rDeviations);
							m_pStartPoint = null;
						}
					}
				}
			}
		}

		/// <summary>
		/// A zero old step gives 1% of the shorter domain side, e.g. 0.02 for a 2 by 4 domain;
		/// otherwise the old step is returned unchanged.
		/// </summary>
		public virtual void ComputeStepSize(IwTracePnt rTracePnt, double dOldStepSize, out double rdNewStepSize)
		{
			IwVector2d diagonalVector = m_vUVDomain.DiagonalVector;
			if (IwMath.IsZero(dOldStepSize))
			{
				rdNewStepSize = Math.Min(diagonalVector.x, diagonalVector.y) * 0.01;
			}
			else
			{
				rdNewStepSize = dOldStepSize;
			}
		}

		/// <summary>
		/// Returns 1 for a zero clipped step or a caught exception and 0 otherwise; acceptance is
		/// reported in rbFoundGoodPoint, not in the return value.
		/// </summary>
		public virtual int ComputeNextPoint(IwTracePnt rTracePnt, double dStepSize, IwTracePnt rNextPnt, out bool rbFoundGoodPoint, out double rdDeviationFound, out double rdAngleFoundRad, out bool rbClipped, out bool rbBoundaryHit)
		{
			rbFoundGoodPoint = false;
			rdDeviationFound = 0.0;
			rdAngleFoundRad = 0.0;
			rbClipped = false;
			rbBoundaryHit = false;
			try
			{
				// A singular point other than the curve's first point ends the march, reported as
				// both clipped and a boundary hit.
				if (rTracePnt.m_ePointType == IwTracePointType.IW_TP_SINGULARITY && !ReferenceEquals(m_vCurvePoints.FirstNodeInList, rTracePnt))
				{
					rbClipped = true;
					rbBoundaryHit = true;
					rbFoundGoodPoint = false;
					return 0;
				}
				rNextPnt.m_ePointType = IwTracePointType.IW_TP_NORMAL;
				double requestedStepSize = dStepSize;
				dStepSize = m_vUVDomain.ClipLine2d(rTracePnt.m_vUVCurvePV[0], rTracePnt.m_vUVCurvePV[1], dStepSize);
				rbClipped = false;
				// Counts as clipped only when the domain boundary shortened the step by more than
				// a relative 1e-10.
				if (dStepSize < requestedStepSize - 1E-10 * requestedStepSize)
				{
					rbClipped = true;
				}
				rbBoundaryHit = false;
				if (IwMath.IsZero(dStepSize))
				{
					rbFoundGoodPoint = false;
					rbBoundaryHit = true;
					return 1;
				}
				IwVector2d guessUV = rTracePnt.m_vUVCurvePV[0] + dStepSize * rTracePnt.m_vUVCurvePV[1];
				guessUV = m_vUVDomain.ClampPoint2d(in guessUV);
				bool rbFoundAnswer = false;
				IwVector2d rUVFound = default(IwVector2d);
				rNextPnt.m_dCurveParameter = rTracePnt.m_dCurveParameter + dStepSize;
				LocalPointSolve(rTracePnt, guessUV, rNextPnt, out rbFoundAnswer, ref rUVFound);
				if (!rbFoundAnswer)
				{
					rbFoundGoodPoint = false;
					return 0;
				}
				ComputePointValues(rUVFound, rNextPnt, rTracePnt, null);
				IwVector2d delta = rNextPnt.m_vUVCurvePV[0] - rTracePnt.m_vUVCurvePV[0];
				double solvedDistance = delta.Length();
				delta = rTracePnt.m_vUVCurvePV[0] - guessUV;
				double guessDistance = delta.Length();
				if (solvedDistance < 1E-10 || guessDistance < 1E-10)
				{
					rbFoundGoodPoint = false;
					rbBoundaryHit = true;
					return 0;
				}
				// The step is rescaled by the ratio of the solved UV distance to the guessed one;
				// a step of 0.02 whose solved point lands 1.5 times as far as the guess becomes
				// 0.03, and the curve parameter advances by that amount.
				dStepSize *= solvedDistance / guessDistance;
				rNextPnt.m_dCurveParameter = rTracePnt.m_dCurveParameter + dStepSize;
				IwVector3d currentTangent = rTracePnt.m_v3DCurvePV[1];
				currentTangent.AngleBetweenInRadians(in rNextPnt.m_v3DCurvePV[1], out rdAngleFoundRad);
				// Turning more than the angle tolerance rejects the step unless the step is at
				// most 1e-8.
				if (rdAngleFoundRad > m_dAngleTolRadians && dStepSize > 1E-08)
				{
					rbFoundGoodPoint = false;
					return 0;
				}
				// The solved point is projected onto the line along the current UV tangent; a
				// negative position means it lies behind the current point, so the step is
				// rejected.
				IwGeometryUtilities.LineClosestPoint((IwVector3d)rTracePnt.m_vUVCurvePV[0], (IwVector3d)rTracePnt.m_vUVCurvePV[1], (IwVector3d)rNextPnt.m_vUVCurvePV[0], out var pfExtensionAmount);
				if (pfExtensionAmount < 0.0)
				{
					rbFoundGoodPoint = false;
					return 0;
				}
				ComputeSpanDeviation(rTracePnt, rNextPnt, dStepSize, out rdDeviationFound, out rbFoundGoodPoint);
				if (rNextPnt.m_ePointType == IwTracePointType.IW_TP_SINGULARITY)
				{
					rbClipped = true;
				}
			}
			catch (Exception ex)
			{
				IwAssert.Message(ex.StackTrace.ToString());
				return 1;
			}
			return 0;
		}

		/// <summary>
		/// Samples the iso line at ten evenly spaced fractions i/9, both ends included, and reports
		/// a solution only if DoesPointLieOnCurve accepts each sample without refinement; the first
		/// miss returns false.
		/// </summary>
		public virtual void TestIsoCurve(IwSrfParamType eSurfParam, double dParam, out bool rbBoundaryIsSolution)
		{
			rbBoundaryIsSolution = false;
			int sampleCount = 10;
			IwVector2d lineStart = new IwVector2d(m_vUVDomain.Min);
			IwVector2d lineEnd = new IwVector2d(m_vUVDomain.Max);
			if (eSurfParam == IwSrfParamType.UDirection)
			{
				lineStart = new IwVector2d(dParam, lineStart.y);
				lineEnd = new IwVector2d(dParam, lineEnd.y);
			}
			else
			{
				lineStart = new IwVector2d(lineStart.x, dParam);
				lineEnd = new IwVector2d(lineEnd.x, dParam);
			}
			IwExtent2d isoLine = new IwExtent2d(in lineStart, in lineEnd, false);
			for (int i = 0; i < sampleCount; i++)
			{
				double fraction = (double)i / ((double)sampleCount - 1.0);
				if (fraction > 1.0)
				{
					fraction = 1.0;
				}
				IwVector2d sampleUV = isoLine.Evaluate(fraction, fraction);
				if (!DoesPointLieOnCurve(sampleUV, false))
				{
					return;
				}
			}
			rbBoundaryIsSolution = true;
		}

		/// <summary>
		/// Rebuilds the point list in reverse order, negates the entries at index 1 and 2 of both
		/// the 3D and UV data, and renumbers parameters from 0 keeping each span; for example, 0,
		/// 0.3, 1.0 become 0, 0.7, 1.0 on the reversed points. The list has to be non-empty.
		/// </summary>
		public virtual void ReverseCurveDirection()
		{
			IwAssert.NotNull(m_vCurvePoints.LastNodeInList);
			List<IwTracePnt> points = new List<IwTracePnt>(200);
			m_vCurvePoints.GetAllNodes(points);
			m_vCurvePoints.Init();
			double parameter = 0.0;
			for (int index = points.Count; index > 0; index--)
			{
				IwTracePnt point = points[index - 1];
				point.m_v3DCurvePV[1] = -point.m_v3DCurvePV[1];
				point.m_v3DCurvePV[2] = -point.m_v3DCurvePV[2];
				point.m_vUVCurvePV[1] = -point.m_vUVCurvePV[1];
				point.m_vUVCurvePV[2] = -point.m_vUVCurvePV[2];
				double span = 0.0;
				if (index > 1)
				{
					span = point.m_dCurveParameter - points[index - 2].m_dCurveParameter;
				}
				point.m_dCurveParameter = parameter;
				parameter += span;
				m_vCurvePoints.Append(point);
			}
		}

		public void AddPointToCurve(IwTracePnt rNextPnt)
		{
			m_vCurvePoints.Append(rNextPnt);
		}

		/// <summary>
		/// Builds one cubic B-spline in which every interior knot has multiplicity 3 and the two
		/// end knots have multiplicity 4, so each span is a separate cubic piece joined to the next
		/// by position only. With 3 knots the multiplicities 4, 3, 4 sum to 11, which calls for 11
		/// - 4 = 7 control points. Fewer than two knots add no curve.
		/// </summary>
		public static void my_flush_curve(byte lDimension, List<IwVector3d> rCntrlPoly, List<double> rKnots, List<IwCurve> crCurves)
		{
			if (rKnots.Count < 2)
			{
				return;
			}
			using var multiplicitiesCheckout = ObjectPool.CheckoutList<int>(rKnots.Count, out var multiplicities, null);
			multiplicities.AddRange(Enumerable.Repeat(3, rKnots.Count));
			multiplicities[0] = 4;
			multiplicities[multiplicities.Count - 1] = 4;
			IwBSplineCurve.CreateCanonical(lDimension, 3, rCntrlPoly, IwBSplineCurveForm.Unspecified, multiplicities, rKnots, IwKnotType.UnspecifiedKnots, null, null, out var rResult, true);
			crCurves.Add(rResult);
		}
	}
}
