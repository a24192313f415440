using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;

using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Surface
{
public abstract partial class IwSurface : IwAObject
	{
		/// <summary>
		/// Does a conversion with a little bit of logic to determine if the surface is analytic.
		/// </summary>
		/// <param name="domain">the input to use in conversion to periodic.</param>
		/// <param name="surface">the thing being converted</param>
		static IwPeriodicUVDomain ConvertToPeriodic(in IwExtent2d domain, IwSurface surface)
		{
			if(surface is IwAnalyticSurface asSurface)
			{
				IwPeriodicUVDomain result = asSurface.PeriodicUVDomain;
				// Analytic surfaces keep their own periodicity and take only the new bounds; other
				// surfaces get a plain domain over the given bounds.
				return result.GetWithMinMax(domain.Min, domain.Max);
			}

			return new IwPeriodicUVDomain(domain.Min, domain.Max);
		}

		/**
		* Zeroes the UV derivatives of both span ends where both ends lie
		* on the same boundary of the UV domain.
		*/
		public static void my_fix_boundary_curves(
			IwExtent2d crUVDomain,
            Span<IwVector2d> aLastUV,
            Span<IwVector2d> aCurrUV)
		{
			// Zeroing the matching derivative component keeps the Hermite span on that boundary
			// line instead of letting it bulge across it.
			if (IwMath.AreSame(aLastUV[0].x, crUVDomain.Min.x) &&
				 IwMath.AreSame(aCurrUV[0].x, crUVDomain.Min.x))
			{
				aLastUV[1].x = 0.0;
				aCurrUV[1].x = 0.0;
			}

			if (IwMath.AreSame(aLastUV[0].x, crUVDomain.Max.x) &&
				 IwMath.AreSame(aCurrUV[0].x, crUVDomain.Max.x))
			{
				aLastUV[1].x = 0.0;
				aCurrUV[1].x = 0.0;
			}

			if (IwMath.AreSame(aLastUV[0].y, crUVDomain.Min.y) &&
				 IwMath.AreSame(aCurrUV[0].y, crUVDomain.Min.y))
			{
				aLastUV[1].y = 0.0;
				aCurrUV[1].y = 0.0;
			}

			if (IwMath.AreSame(aLastUV[0].y, crUVDomain.Max.y) &&
				 IwMath.AreSame(aCurrUV[0].y, crUVDomain.Max.y))
			{
				aLastUV[1].y = 0.0;
				aCurrUV[1].y = 0.0;
			}
		}
void my_test_span_accuracy(
			IwExtent2d crUVDomain,
            IwCurve crCurve, double dLastT,
            Span<IwVector2d> caLastUV, double dCurrT,
            Span<IwVector2d> caCurrUV, double dApproxTol,
            out bool rbSpanPassesTest, out double rdMaxDistToSurfSq)
		{
			rbSpanPassesTest = false;
			rdMaxDistToSurfSq = 0.0;

			IwPeriodicUVDomain fullEvalDomain = ConvertToPeriodic(crUVDomain, this);
			double dSpan = dCurrT - dLastT;

// a span shorter than a thousandth of the curve's interval always passes
    IwExtent1d naturalInterval = crCurve.NaturalInterval;
			// Spans shorter than one thousandth of the curve's natural interval pass without
			// sampling; for an interval of 0 to 10, any span under 0.01 is accepted.
			if (dSpan < (naturalInterval.Max - naturalInterval.Min) / 1000.0)
			{
				rbSpanPassesTest = true;
				return;
			}
			// The Hermite data takes UV derivatives scaled by the span length, because the test
			// parameter runs over 0 to 1 rather than from dLastT to dCurrT.
			IwHermiteCurve.Data testEval = new IwHermiteCurve.Data(	(IwVector3d)caLastUV[0],
																	(IwVector3d)(caLastUV[1] * dSpan),
																	(IwVector3d)caCurrUV[0],
																	(IwVector3d)(caCurrUV[1] * dSpan),
																	false);

    int testPointCount = 3;
			for (int i = 1; i <= testPointCount; i++)
			{
				// With three test points the samples fall at 0.25, 0.5 and 0.75 of the span, so
				// neither end is checked here.
				double dTestT = i / (testPointCount + 1.0);
    testEval.EvaluatePoint(dTestT, out IwVector3d testPt);
    IwVector2d testUV = new IwVector2d(testPt.x, testPt.y);
				// A sample slightly outside the periodic domain is clamped back in; one more than
				// 1e-8 outside fails the span at once.
				if (!fullEvalDomain.ContainsPoint2d(testUV, 1.0E-10))
				{
					if (fullEvalDomain.MinimumDistance(testUV) > 1.0E-8)
					{
						rbSpanPassesTest = false;
						return;
					}
					testUV = fullEvalDomain.ClampPoint2d(testUV);
				}
				// The curve is evaluated at the same fraction of the real parameter span, so both
				// points correspond to one parameter value.
				crCurve.EvaluatePoint(dLastT + dTestT * dSpan, out IwVector3d uvPt);
   my_test_point_periodic_clamp(
					crUVDomain, testUV, uvPt, dApproxTol, out bool isSatisfied, out int _, out double dSquaredDistance);
				// The largest squared distance is recorded before the pass test, so a failing span
				// still reports its worst sample.
				rdMaxDistToSurfSq = Math.Max(rdMaxDistToSurfSq, dSquaredDistance);
				if (!isSatisfied)
				{
					rbSpanPassesTest = false;
					return;
				}
			}

			rbSpanPassesTest = true;
		}
public static void my_push_point(
			double dCurrT, Span<IwVector2d> aCurrUV,
			List<double> rStack)
		{
			// Each entry takes five doubles, in the order t, uv[0].x, uv[0].y, uv[1].x, uv[1].y;
			// the pop and look methods read them back in reverse and depend on this layout.
			rStack.Add(dCurrT);
			for (int j = 0; j < 2; j++)
			{
				rStack.Add(aCurrUV[j].x);
				rStack.Add(aCurrUV[j].y);
			}
		}

/// <summary>
/// Pops a parameter and its two UV values from the stack.
/// </summary>
/// <param name="rdCurrT"></param>
/// <param name="aCurrUV"></param>
/// <param name="rStack"></param>
public static void my_pop_stack(
			ref double rdCurrT, Span<IwVector2d> aCurrUV,
			List<double> rStack)
		{
			// Fewer than five values cannot hold a full entry.
			if (rStack.Count < 5)
			{
				IwAssert.Fails();
			}
			for (int j = 0; j < 2; j++)
			{
				// Values are read from the tail, so uv[1] is restored before uv[0], and t comes
				// last.
				aCurrUV[1 - j].y = rStack[rStack.Count - 1];
				rStack.RemoveLast();
				aCurrUV[1 - j].x = rStack[rStack.Count - 1];
				rStack.RemoveLast();
			}

			rdCurrT = rStack[rStack.Count - 1];
			rStack.RemoveLast();
		}

/// <summary>
/// Reads the points as above but does not remove them from the stack.
/// </summary>
/// <param name="rdCurrT"></param>
/// <param name="aCurrUV"></param>
/// <param name="rStack"></param>
public static void my_stack_look(
			ref double rdCurrT, Span<IwVector2d> aCurrUV,
			List<double> rStack)
		{
			if (rStack.Count < 5)
			{
				IwAssert.Fails();
			}
			// The same reverse read as the pop, but through a moving index, so the stack stays
			// unchanged.
			int iIndex = rStack.Count - 1;
			for (int j = 0; j < 2; j++)
			{
				aCurrUV[1 - j].y = rStack[iIndex];
				iIndex--;
				aCurrUV[1 - j].x = rStack[iIndex];
				iIndex--;
			}
			rdCurrT = rStack[iIndex];
		}
void my_add_to_curve
			(
			IwExtent2d crUVDomain,
            Span<IwVector2d> caLastUV, Span<IwVector2d> caCurrUV,
			double dLastT, double dCurrT,
			List<IwVector3d> rCntrlPoly,
			List<double> rKnots,
   double dTolerance,
			List<IwCurve> sUVCurves
			)
		{
   double dSpanLen = dCurrT - dLastT;
			IwVector2d vPnt1 = new IwVector2d(caLastUV[0]);
			IwVector2d vPnt2 = new IwVector2d(caCurrUV[0]);
			// The end derivatives are scaled by the span length and divided by three to give the
			// inner Bezier control points; with a span of 0.3 and a derivative of (3, 0), the
			// second point is vPnt1 + (0.3, 0).
			IwVector2d vPnt3 = new IwVector2d(caLastUV[1] * dSpanLen);
			IwVector2d vPnt4 = new IwVector2d(caCurrUV[1] * dSpanLen);
			IwVector2d vPnt5 = vPnt1 + vPnt3 / 3.0;
			IwVector2d vPnt6 = vPnt2 - vPnt4 / 3.0;

			// flush the current curve when the new span does not continue it
   if (rKnots.Count > 0)
			{
				// The start point is clamped before it is compared with the stored tail, which was
				// clamped when it was added.
				IwVector3d vCurrTail = new IwVector3d(ConvertToPeriodic(crUVDomain, this).ClampPoint2d(vPnt1));

				// A new span continues the current curve only when it begins at the last knot and
				// at the last control point, both within 1e-10; otherwise the finished piece is
				// flushed and a new one starts.
				if (Math.Abs(rKnots[rKnots.Count - 1] - dLastT) > 1.0E-10 ||
					 vCurrTail.DistanceBetween(rCntrlPoly[rCntrlPoly.Count - 1]) > 1.0E-10)
				{
					my_flush_curve(rCntrlPoly, rKnots, dTolerance, sUVCurves);
				}
			}

			IwPeriodicUVDomain uvDomain = ConvertToPeriodic(crUVDomain, this);
			vPnt1 = uvDomain.ClampPoint2d(vPnt1);
			vPnt2 = uvDomain.ClampPoint2d(vPnt2);

			// The first knot and the first control point are written only when a curve starts, so
			// each later span adds one knot and three control points.
			if (rKnots.Count == 0)
			{
				rKnots.Add(dLastT);
				rCntrlPoly.Add(new IwVector3d(vPnt1));
			}

			rKnots.Add(dCurrT);
			rCntrlPoly.Add(new IwVector3d(vPnt5));
			rCntrlPoly.Add(new IwVector3d(vPnt6));
			rCntrlPoly.Add(new IwVector3d(vPnt2));

			// The warning fires once, when the count is exactly 2000; 2000 points means the start
			// point plus 666 spans.
			if (rCntrlPoly.Count == 2000)
			{
				IwAssert.Warning("More Than 2000 Control Points for Dropped Curve");
			}
   if (rCntrlPoly.Count > 10000)
			{
				IwAssert.Fails();
			}
		}
		
public int DropCurve(IwCurve cr3dCurve, double dApproximationTolerance,
									  out IwCurve droppedCurve)
		{
			droppedCurve = null;
			List<IwCurve> curves = new List<IwCurve>(2);
			int retCode = DropCurve(NaturalUVDomain, cr3dCurve, cr3dCurve.NaturalInterval, dApproximationTolerance, out double maxDistToSurf, out double theoreticalDeviation, curves);
			if (retCode != 0 || curves.Count != 1)
			{
				return 1;
			}

			droppedCurve = curves[0];
			return 0;
		}

		
private static void RemoveDuplicatedSolutions(List<IwSolution> solutions, in IwExtent2d uvDomain)
		{
			if (solutions.Count <= 1)
			{
				return;
			}
			
			const double percentOfRange = 1.0E-2;
			bool solutionsRemoved = false;
			
			IwVector2d diagonalVec = uvDomain.DiagonalVector;
   // The threshold is 1% of the domain extent plus one; a U range of 4 gives a minimum U distance
   // of 0.05.
   double minDistU = percentOfRange * (1 + diagonalVec.x);
   double minDistV = percentOfRange * (1 + diagonalVec.y);
			
			// After each removal the pairwise scan restarts, because removing an item shifts the
			// indices.
			while (!solutionsRemoved)
			{
				solutionsRemoved = true;
				
				for (int idx_i = 0; idx_i < solutions.Count; idx_i++)
				{
					IwVector2d startPoint_i = new IwVector2d(solutions[idx_i].m_vStart[0], solutions[idx_i].m_vStart[1]);
					for (int idx_j = idx_i + 1; idx_j < solutions.Count; idx_j++)
					{
						IwVector2d startPoint_j = new IwVector2d(solutions[idx_j].m_vStart[0], solutions[idx_j].m_vStart[1]);
						
						if (Math.Abs(startPoint_i.x - startPoint_j.x) < minDistU &&
							Math.Abs(startPoint_i.y - startPoint_j.y) < minDistV)
						{
							solutionsRemoved = false;
							// The later duplicate is removed and the first occurrence is kept.
							solutions.RemoveAt(idx_j);
							break;
						}
					}
					
					if (!solutionsRemoved)
					{
						break;
					}
				}
			}
		}
		
private void ProcessSingularityStartPoint(List<IwSolution> solutions, in IwExtent2d uvDomain, 
													IwCurve curve, in IwExtent1d interval,
													double tol3d, out IwSrfParamType? optSingDir, 
													out bool singularityOnSeam)
		{
			singularityOnSeam = false;
			optSingDir = null;
			
			IwSrfParamType singDir = IwSrfParamType.UDirection;
			bool singStart = false;
			foreach (IwSolution sol in solutions)
			{
				IwVector2d uv = new IwVector2d(sol.m_vStart[0], sol.m_vStart[1]);
				if (IsSingularity(uv, tol3d, out singDir))
				{
					singStart = true;
					break;
				}
			}
			
			if (!singStart)
			{
				// We start at a proper point, nothing more to do
				return;
			}
			
			optSingDir = singDir;
			singularityOnSeam = true;
			
			// Seaming singularity that perhaps does not have two solutions, try 
			// to correct above condition...
			curve.EvaluatePoint(interval.Evaluate(0.0095), out IwVector3d point3d);
   double distFromSurfSq = 1;
			GlobalPointSolve(uvDomain, IwSolverOperationType.Minimize,  point3d,
				tol3d / 10.0, null,
				IwSolutionRequestedType.All, solutions);
			
			if (solutions.Count > 1)
			{
				// This factor widens the snapping band from 2% to 20% of the domain, to match the
				// later and farther sample point.
				distFromSurfSq = 10;
				curve.EvaluatePoint(interval.Evaluate(0.095), out point3d);
				GlobalPointSolve(uvDomain, IwSolverOperationType.Minimize,  point3d,
					tol3d / 10.0, null,
					IwSolutionRequestedType.All, solutions);
			}
			
			// Remove duplicated solutions...
			RemoveDuplicatedSolutions(solutions, uvDomain);
			
			for (int idx = 0; idx < solutions.Count; idx++)
			{
				IwSolution tmpSol = solutions[idx];
				double u = (tmpSol.m_vStart[0] - uvDomain.Min.x) / (uvDomain.Max.x - uvDomain.Min.x);
				double v = (tmpSol.m_vStart[1] - uvDomain.Min.y) / (uvDomain.Max.y - uvDomain.Min.y);
				
				// Solutions within the band near a domain edge are moved onto that edge, so seam
				// copies compare as equal.
				if (u < 0.02 * distFromSurfSq)
				{
					tmpSol.m_vStart[0] = uvDomain.Min.x;
				}
				else if (u > 1 - 0.02 * distFromSurfSq)
				{
					tmpSol.m_vStart[0] = uvDomain.Max.x;
				}
				
				if (v < 0.02 * distFromSurfSq)
				{
					tmpSol.m_vStart[1] = uvDomain.Min.y;
				}
				else if (v > 1 - 0.02 * distFromSurfSq)
				{
					tmpSol.m_vStart[1] = uvDomain.Max.y;
				}

				solutions[idx] = tmpSol;
				
				if (idx > 0)
				{
					// Check against previous solution.  We only need to check if we're 
					// crossing a boundary...
					IwSolution prevSol = solutions[idx - 1];
					double deltaSolU = (prevSol.m_vStart[0] - tmpSol.m_vStart[0]) /  
							(uvDomain.Max.x - uvDomain.Min.x);
					double deltaSolV = (prevSol.m_vStart[1] - tmpSol.m_vStart[1]) / 
							(uvDomain.Max.y - uvDomain.Min.y);
					
					if (Math.Abs(deltaSolU) < 1.0E-5 &&
						Math.Abs(deltaSolV) < 1.0E-5)
					{
						// A solution that matches the previous one after snapping cuts the list
						// off at this index.
						solutions.SetSize(idx);
					}
				}
			}
			
			// Only exactly two solutions are treated as the two sides of a seam.
			if (solutions.Count != 2)
			{
				// If there are still not two solutions, just forget about the singularity
				// seam situation that prevented the first solution...
				singularityOnSeam = false;
			}
		}
		
private void TryDropAsIsoCurve(List<IwSolution> solutions, in IwExtent2d uvDomain, IwCurve curve,
													in IwExtent1d interval, double tol3d, bool singularityOnSeam,
													ref double maxDistToSurfSq, List<IwCurve> uvCurves, 
													List<IwVector2d> startUV)
		{
			for (int i = 0; i < solutions.Count; i++)
			{
				IwSolution tmpSol = solutions[i];
				IwVector2d uv = new IwVector2d(tmpSol.m_vStart[0], tmpSol.m_vStart[1]);
				
				if (!singularityOnSeam)
				{
					using var list = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var values);
					double paramU = 0.0;
					IwVector2d testUV = uv;
					
					// The start steps along the curve by 5% at a time, up to half the interval,
					// until the solved UV is not singular; only the singular coordinate of uv is
					// replaced.
					while (IsSingularity(testUV, tol3d, out IwSrfParamType singDir) && paramU < 0.5)
					{
						paramU += 0.05;
						curve.EvaluatePoint(interval.Evaluate(paramU), out IwVector3d point3d);
						// We're at a singularity, so we're trying to determine the first real
						// solution...
						GlobalPointSolve(uvDomain, IwSolverOperationType.Minimize, point3d, 
							1E-10, null, IwSolutionRequestedType.All, values);
						
						if (values.Count > 0)
						{
							testUV.x = values[0].m_vStart[0];
							testUV.y = values[0].m_vStart[1];
							
							if (singDir == IwSrfParamType.UDirection)
							{
								uv.x = values[0].m_vStart[0];
							}
							
							if (singDir == IwSrfParamType.VDirection)
							{
								uv.y = values[0].m_vStart[1];
							}
						}
						else
						{
							IwAssert.Fails();
						}
					}
				}
				
				// Now we drop as an iso-curve...
				bool success = false;
   double maxDistToSurf = 0.0;
				IwCurve crv = null;
				// Any exception from the iso-curve drop counts as a failure, and its start UV is
				// passed on to the general drop.
				try
				{
					DropIsoCurve(uvDomain, curve, interval, uv, tol3d, out success, out maxDistToSurf, out crv);
					IwAssert.IsTrue(crv is not IwUVCompositeCurve compositeCurve || compositeCurve.NumComponents > 0);
				}
				catch
				{
				}
				
				if (success)
				{
					// Distances are kept squared here; DropCurve takes the square root later.
					maxDistToSurfSq = Math.Max(maxDistToSurfSq, maxDistToSurf * maxDistToSurf);
					uvCurves.Add(crv);
				}
				else
				{
					startUV.Add(uv);
				}
			}
		}
private static int ChoiceClosestInParamSpaceSolution(in IwVector2d refPt, List<IwSolution> solutions, IwSrfParamType singDir)
		{
			if (solutions.Count == 1)
			{
				return 0;
			}
			
			// If we have more than one solution, it's pretty probable that we're in a similar
			// situation to the seaming singularity, where we need two separate solutions to 
			// drop the curve...
			
			double minDist = Double.MaxValue;
			// The comparison uses <=, so on ties the last solution wins; with an empty list the
			// result is -1.
			int chosenIdx = -1;
			
			// This check assumes params initial guesses are on parameter domains...
			// If this changes, we need to check for that...
			double fixParam = (singDir == IwSrfParamType.UDirection) ? refPt.x : refPt.y;
			for (int idx = 0; idx < solutions.Count; idx++)
			{
				IwSolutionEnd end = solutions[idx].m_vStart;
				double distParam = Math.Abs((singDir == IwSrfParamType.UDirection ? end[0] : end[1]) - fixParam);
				
				if (distParam <= minDist)
				{
					minDist = distParam;
					chosenIdx = idx;
				}
			}
			
			return chosenIdx;
		}
		
		
private void FilterOutUVCurvesUsingDomain(List<IwCurve> uvCurves, List<double> distances)
		{
			// Curves are checked against the natural domain expanded by 10%, so small overshoots
			// on slightly larger tiles are kept.
			IwExtent2d crUVDomain = NaturalUVDomain.GetRelativeExpanded(0.1);
			
			// The loop runs backwards so removals do not shift the indices still to be visited,
			// and distances stays parallel to uvCurves.
			for (int curveIdx = uvCurves.Count - 1; curveIdx >= 0; curveIdx--)
			{
				bool insideBounds = true;
				
				var curvePts = CurveAnalysis.SampleCurve(uvCurves[curveIdx], uvCurves[curveIdx].NaturalInterval, true, true, false, 5);
				foreach (var onDom in curvePts)
				{
					bool isInside = crUVDomain.ContainsPoint2d(new IwVector2d(onDom.x, onDom.y),
																					1e-10);
					insideBounds = insideBounds && isInside;
				}
				
				if (!insideBounds)
				{
					uvCurves.RemoveAt(curveIdx);
					distances.RemoveAt(curveIdx);
				}
			}
		}
private void FilterOutUVCurves(IwCurve curve, in IwExtent1d interval, List<IwCurve> uvCurves, ref double maxDistToSurf,
													double tol3d)
		{
			// Compute distances between each curve and the original input curve
			using var lease = Obtevia.ObjectPool.CheckoutList<double>(uvCurves.Count, out var distances);
			foreach (IwCurve crv in uvCurves)
			{
				IwExtent1d uvInterval = crv.NaturalInterval;
				IwCrvOnSurf crvOnSrf = new IwCrvOnSurf(crv, this);
   double distFromCrv;

				curve.CurveMaxDistanceBetween(uvInterval, crvOnSrf, uvInterval.Min, uvInterval.Max, 20,
													null, out distFromCrv);
				maxDistToSurf = Math.Max(distFromCrv, maxDistToSurf);

				distances.Add(distFromCrv);
			}
			
			if (uvCurves.Count == 1)
			{
				return;
			}
			
			/* First, clean the resulting curves by discarding whatever might have ended up
				 * outside of the tile domain. There are surfaces that have slightly larger tiles 
				 * than what they are supposed to have - such as scaled rationals...
				 */
			FilterOutUVCurvesUsingDomain(uvCurves, distances);

			// Second, trying to remove artifact curves. Sometimes we might end up with
			// multiple disconnected curve segments. One strategy is trying to figure out
			// which curves are part of the artifact. This is usually the case for closed
			// surfaces with boundary singularities - some times we'll have multiple instances
			// of the boundary curve (start and the end).
			// We test the bounding boxes - if two curves intersect or if they are equivalent, 
			// we try to decide which one is spurious.
			for (int i = 1; i < uvCurves.Count; i++)
			{
				IwCurve lhsCrv = uvCurves[i];
				IwExtent3d? bb1Opt = lhsCrv.CalculateBoundingBox();
				
				if (!bb1Opt.HasValue)
				{
					continue;
				}
				IwExtent3d bb1 = bb1Opt.Value;
				
				for (int j = 0; j < i; j++)
				{
					IwCurve rhsCrv = uvCurves[j];
					IwExtent3d? bb2Opt = rhsCrv.CalculateBoundingBox();
					
					if (!bb2Opt.HasValue)
					{
						continue;
					}
					IwExtent3d bb2 = bb2Opt.Value;
					
					if (bb2.AreDisjoint(bb1))
					{
						continue;
					}
					
					// By default the curve farther from the 3D curve is rejected; ties within
					// tol3d are decided below.
					int rejectIdx = distances[i] < distances[j] ? j : i;
					
					if (DoubleCompare.Equal(distances[i], distances[j], tol3d))
					{
						double surfArea1 = bb1.SurfaceArea();
						double surfArea2 = bb2.SurfaceArea();
						
						// Bounding box areas count as different when they differ by more than 10%
						// of the larger one.
						if (!DoubleCompare.Equal(surfArea1, surfArea2, 0.1 * Math.Max(surfArea1, surfArea2)))
						{
							// If surface area is remarkably different, using the smaller one...
							rejectIdx = (surfArea1 < surfArea2) ? j : i;
						}
						else
						{
							bool isClosedi = lhsCrv.IsClosed();
							bool isClosedj = rhsCrv.IsClosed();
							
							if (isClosedi ^ isClosedj)
							{
								if (!curve.IsClosed(interval))
								{
									// One of them is closed and aren't supposed to be, then we
									// reject the closed one
									rejectIdx = isClosedi ? i : j;
								}
								else
								{
									// They're from two remarkably different surface areas...
									// It's possible that we have a seaming curve AND an inner 
									// singularity curve!
									// Seaming curve should be constructed from seaming handling,
									// so it must not enter here... however, slightly less 
									// accurate options might have failed to construct it.
									
									// We check if the non-closed one is a boundary curve and
									// the closed is not. If so, we reject the boundary one...
									IwCurve closed = isClosedi ? rhsCrv : lhsCrv;
									IwVector2d startPointClosedNat = new IwVector2d(closed.StartPoint.x, closed.StartPoint.y);
									IwVector2d endPointClosedNat = new IwVector2d(closed.EndPoint.x, closed.EndPoint.y);
									IwVector2d eps = NaturalUVDomain.DiagonalVector / 10.0;
									byte startOnBoundary = NaturalUVDomain.BoundaryIdIfOnBoundary(startPointClosedNat, eps.x, eps.y);
									byte endOnBoundary = NaturalUVDomain.BoundaryIdIfOnBoundary(endPointClosedNat, eps.x, eps.y);
									
									// The closed curve is rejected when both of its ends lie on
									// the boundary, on different boundary ids.
									if (startOnBoundary != 0 && endOnBoundary != 0 &&
										(startOnBoundary ^ endOnBoundary) != 0)
									{
										rejectIdx = ((object)closed == lhsCrv) ? j : i;
									}
								}
							}
							else
							{
								if (!isClosedi && !isClosedj)
								{
									// Reject the smallest of them...
									double arcLen1 = lhsCrv.Length(lhsCrv.NaturalInterval, tol3d);
									double arcLen2 = rhsCrv.Length(rhsCrv.NaturalInterval, tol3d);
									rejectIdx = (arcLen1 < arcLen2) ? j : i;
								}
							}
						}
					}
					
					uvCurves.RemoveAt(rejectIdx);
					distances.RemoveAt(rejectIdx);
					// The index steps back after a removal; if curve i itself was removed, the
					// inner loop stops because it no longer exists.
					i--;
					
					if (rejectIdx == i + 1)
					{
						break;
					}
				}
			}
			// Filter out loops whose max distance is within tolerance...
			if (maxDistToSurf > tol3d * 10 && uvCurves.Count > 1)
			{
				using var _ = Obtevia.ObjectPool.CheckoutList<IwCurve>(uvCurves.Count, out var validUVCurves);
				double distanceToKeep = 0.0;
				for (int i = 0; i < uvCurves.Count; i++)
				{
					if (distances[i] < tol3d)
					{
						validUVCurves.Add(uvCurves[i]);
						distanceToKeep = Math.Max(distanceToKeep, distances[i]);
					}
				}
				
				if (validUVCurves.Count > 0)
				{
					maxDistToSurf = distanceToKeep;
					uvCurves.Clear();
					uvCurves.AddRange(validUVCurves);
				}
			}
		}

/// <summary>
/// Drops a curve that is on this surface to its UV space. </summary>
public virtual int DropCurve(
			IwExtent2d uvDomain, IwCurve curve, IwExtent1d interval,
			double tol3d, out double maxDistToSurf,
			out double theoreticalDeviation, List<IwCurve> uvCurves
			)
		{
			uvCurves.Clear();

			theoreticalDeviation = 0.0;
			maxDistToSurf = 0.0;

			using var lease = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
			// Drop start-point as a point on this
			curve.EvaluatePoint(interval.Min, out IwVector3d initialPoint);
			GlobalPointSolve(uvDomain, IwSolverOperationType.Minimize,  initialPoint, tol3d,
				null, IwSolutionRequestedType.All, solutions);
			
			RemoveDuplicatedSolutions(solutions, uvDomain);
			
			ProcessSingularityStartPoint(solutions, uvDomain, curve, interval, tol3d,
				out IwSrfParamType? singularityType, out bool singularityOnSeam);

			// More than eight start solutions are cut down to the first one.
			if (solutions.Count  > 8)
			{
				solutions.SetSize(1);
			}

   double maxDistToSurfSq = 0.0;
			using var tmpLease = Obtevia.ObjectPool.CheckoutList<IwVector2d>(solutions.Count, out var startUVList);

			// find curves
			TryDropAsIsoCurve(solutions, uvDomain, curve, interval, tol3d, 
								singularityOnSeam, ref maxDistToSurfSq, 
								uvCurves, startUVList);
			
			int retCode = 0;
			// The general drop runs only when no iso-curve succeeded, using the start points where
			// the iso drop failed.
			if (uvCurves.Count == 0)
			{
				DropCurveNormally(
					uvDomain, startUVList, curve, interval, uvCurves, 
					singularityType, tol3d, ref maxDistToSurfSq, ref retCode);
			}
			
			if (uvCurves.Count < 1)
			{
				return retCode;
			}

			retCode = 0;
			// theoreticalDeviation comes from the drop step, and maxDistToSurf comes from the
			// sampled distances in the filter.
			theoreticalDeviation = IwMath.Sqrt(maxDistToSurfSq);
			FilterOutUVCurves(curve, interval, uvCurves, ref maxDistToSurf, tol3d);

			return retCode;
		}

		/// <summary>
		/// Derives analytic UV curves for a 3D curve on this surface.
		/// The base implementation produces none and returns false.
		/// </summary>
		public virtual bool ToAnalyticUVCurvesFast(
			in IwExtent2d uvDomain, IwCurve curve3d, in IwExtent1d interval,
			double tol, List<IwCurve> uvCurves
			)
		{
			uvCurves.Clear();
			return false;
		}
	}
}
