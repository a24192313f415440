/*
 * Reparameterizes groups of B-spline curves so that equal parameter values fall at corresponding
 * places, and provides tessellation, text output, transformation, splitting and trimming for a
 * single curve. In the two Syncronize-by methods, the first input curve is the reference: it is
 * sampled at equally spaced parameters, each other curve is matched to those samples, the matched
 * parameters are smoothed, and both parameter lists go to CreateSyncronizeCurve.
 * SyncronizeGridByMinimize instead matches each sync curve against a set of cross curves, seeds
 * each curve's search with the previous curve's results, and finishes by calling
 * SyncronizeKnotsOfCurves on everything it produced. SyncronizePeriodicCurvesTo moves the seam of
 * closed curves to where they come closest to this curve. Splitting keeps the left piece in the
 * curve itself and returns the right piece, and breaking repeats that split on the remaining
 * right-hand piece.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Text;

namespace Teltazo.SolidsSharp.Curve
{
	public partial class IwBSplineCurve : IwCurve
	{
		/// <summary>
		/// crInputs must hold at least one curve. Results are added only when there is a second
		/// curve: the reference's own resynchronized curve is added first, then one result per
		/// later input in order, so a single input leaves rResults empty.
		/// </summary>
		public static void SyncronizeByClosestPoints(List<IwBSplineCurve> crInputs, int lSubdivisions, List<IwBSplineCurve> rResults)
		{
			rResults.Clear();
			IwBSplineCurve iwBSplineCurve = crInputs[0];
			IwExtent1d naturalInterval = iwBSplineCurve.NaturalInterval;
			// Solver tolerance scales with the reference length. For example, a length of 99 gives
			// (1 + 99) * 1e-10 * 100 = 1e-6.
			double num = (1.0 + iwBSplineCurve.ApproximateLength(naturalInterval, 10)) * 1E-10 * 100.0;
			List<double> list = new List<double>(32);
			List<double> list2 = new List<double>(32);
			List<IwVector3d> list3 = new List<IwVector3d>(32);
			using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> list4, null))
			{
				// Tolerance passed to CreateSyncronizeCurve: for a reference interval [0, 2] it is
				// 0.002.
				double num2 = 0.001 * naturalInterval.Length;
				// Evaluate fills this buffer with the point at index 0 and the first derivative at
				// index 1; only the point is used here.
				IwVector3d[] VEvalPoints = new IwVector3d[]
				{
					new IwVector3d(),
					new IwVector3d(),
					new IwVector3d(),
					new IwVector3d()
				};
				// Forces at least two subdivisions, so at least three equally spaced parameters
				// are requested.
				if (lSubdivisions < 2)
				{
					lSubdivisions = 2;
				}
				// list2 receives the reference parameters and list3 the matching points. The loop
				// below reads list2 from index 1 through lSubdivisions.
				iwBSplineCurve.EquallySpacedPoints(naturalInterval.Min, naturalInterval.Max, lSubdivisions + 1, num * 1000.0, list3, list2);
				for (int i = 1; i < crInputs.Count; i++)
				{
					IwBSplineCurve iwBSplineCurve2 = crInputs[i];
					// Changes the knot type of the caller's curve, not of a copy.
					iwBSplineCurve2.m_eKnotType = IwKnotType.UnspecifiedKnots;
					IwExtent1d naturalInterval2 = iwBSplineCurve2.NaturalInterval;
					list.Clear();
					for (int j = 0; j < lSubdivisions; j++)
					{
						double num3 = list2[j + 1];
						iwBSplineCurve.Evaluate(num3, 1, true, VEvalPoints);
						// Finds the parameter on the other curve closest to the reference point.
						// If the solver returns no solution, the 0.0 default is recorded for this
						// sample.
						iwBSplineCurve2.GlobalPointSolve(naturalInterval2, IwSolverOperationType.Minimize, VEvalPoints[0], num, null, null, IwSolutionRequestedType.Single, list4);
						double num4 = 0.0;
						// Sentinel larger than any squared distance, so that the first solution is
						// always taken.
						double num5 = 1.7976931348623158E+307;
						for (int k = 0; k < list4.Count; k++)
						{
							IwSolution item = list4[k];
							IwVector3d iwVector3d = default(IwVector3d);
							double x = item.m_vStart.x;
							iwBSplineCurve2.EvaluatePoint(x, out iwVector3d);
							double num6 = iwVector3d.DistanceBetweenSquared(VEvalPoints[0]);
							if (num6 < num5)
							{
								num5 = num6;
								num4 = x;
							}
						}
						list.Add(num4);
					}
					// Rising matches mean both curves run the same way, so the other curve's ends
					// are added and the list is sorted ascending. Otherwise it is kept descending:
					// for [0.8, 0.5, 0.2] on [0, 1] the list becomes [1, 0.8, 0.5, 0.2, 0], is
					// reversed and sorted, and is then reversed back.
					if (list[0] < list[list.Count - 1])
					{
						list.Insert(0, naturalInterval2.Min);
						list.Add(naturalInterval2.Max);
						IwGeometryUtilities.BubbleSortDoubleArray(list);
					}
					else
					{
						list.Insert(0, naturalInterval2.Max);
						list.Add(naturalInterval2.Min);
						list.Reverse();
						IwGeometryUtilities.BubbleSortDoubleArray(list);
						list.Reverse();
					}
					// The reference is synchronized against its own parameters once, so it becomes
					// the first entry of rResults.
					if (i == 1)
					{
						IwBSplineCurve iwBSplineCurve4;
						iwBSplineCurve.CreateSyncronizeCurve(list2, list2, num2, 0, 0, out iwBSplineCurve4);
						rResults.Add(iwBSplineCurve4);
					}
					// Ten smoothing passes move each interior entry 10% toward the midpoint of its
					// neighbours, working in place; the first and last entries never move. For
					// neighbours 0 and 1 around 0.6, the midpoint is 0.5, so the entry becomes 0.6
					// + 0.1 * (-0.1) = 0.59.
					for (int l = 0; l < 10; l++)
					{
						for (int m = 2; m < list.Count; m++)
						{
							double num7 = list[m - 2];
							double num8 = list[m - 1];
							double num9 = list[m];
							double num10 = (num7 + num9) / 2.0 - num8;
							list[m - 1] = num8 + 0.1 * num10;
						}
					}
					iwBSplineCurve2.CreateSyncronizeCurve(list2, list, num2, 0, 0, out IwBSplineCurve iwBSplineCurve3);
					IwAssert.NotNull(iwBSplineCurve3);
					rResults.Add(iwBSplineCurve3);
				}
			}
		}
		/// <summary>
		/// Follows the same flow as SyncronizeByClosestPoints but first matches each reference
		/// point by intersecting the other curve with the plane through that point normal to the
		/// reference tangent. It falls back to closest-point matching when the tangent is
		/// degenerate or no intersection is found.
		/// </summary>
		public static void SyncronizeByPurpendiculars(List<IwBSplineCurve> crInputs, int lSubdivisions, List<IwBSplineCurve> rResults)
		{
			rResults.Clear();
			IwBSplineCurve iwBSplineCurve = crInputs[0];
			IwExtent1d naturalInterval = iwBSplineCurve.NaturalInterval;
			double num = (1.0 + iwBSplineCurve.ApproximateLength(naturalInterval, 10)) * 1E-10 * 100.0;
			List<double> list = new List<double>(32);
			List<double> list2 = new List<double>(32);
			List<IwVector3d> list3 = new List<IwVector3d>(32);
			using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> list4, null))
			{
				double num2 = 0.001 * naturalInterval.Length;
				IwVector3d[] VEvalPoints = new IwVector3d[]
				{
					new IwVector3d(),
					new IwVector3d(),
					new IwVector3d(),
					new IwVector3d()
				};
				IwVector3d[] array = new IwVector3d[]
				{
					new IwVector3d(),
					new IwVector3d(),
					new IwVector3d(),
					new IwVector3d()
				};
				IwSolution iwSolution = default(IwSolution);
				if (lSubdivisions < 2)
				{
					lSubdivisions = 2;
				}
				// The point-spacing tolerance here is num * 100, compared with num * 1000 in
				// SyncronizeByClosestPoints.
				iwBSplineCurve.EquallySpacedPoints(naturalInterval.Min, naturalInterval.Max, lSubdivisions + 1, num * 100.0, list3, list2);
				for (int i = 1; i < crInputs.Count; i++)
				{
					IwBSplineCurve iwBSplineCurve2 = crInputs[i];
					iwBSplineCurve2.m_eKnotType = IwKnotType.UnspecifiedKnots;
					IwExtent1d naturalInterval2 = iwBSplineCurve2.NaturalInterval;
					double min = naturalInterval2.Min;
					// flag is reset for each curve; once set, every later sample of that curve
					// uses closest-point matching only.
					bool flag = false;
					list.Clear();
					for (int j = 0; j < lSubdivisions; j++)
					{
						double num3 = list2[j + 1];
						iwBSplineCurve.Evaluate(num3, 1, true, VEvalPoints);
						// A tangent with squared length below 1e-20 cannot define a plane normal,
						// so the plane intersection is skipped.
						if (VEvalPoints[1].LengthSquared() < 1E-20)
						{
							flag = true;
						}
						else
						{
							VEvalPoints[1].Unitize();
						}
						// The plane is Tangent · X + dVal = 0, which passes through the reference
						// point.
						double dVal = -VEvalPoints[0].Dot(VEvalPoints[1]);
						array[0] = VEvalPoints[1];
						// The local analysis is seeded with min, the previous sample's match,
						// which starts at the interval minimum.
						iwBSplineCurve2.LocalPropertyAnalysis(naturalInterval2, IwCurvePropertyType.PlaneIntersection, min, dVal, array, out bool flag2, ref iwSolution);
						double num4 = 0.0;
						if (!flag)
						{
							IwVector3d[] normals = new IwVector3d[]
							{
								VEvalPoints[1]
							};
							iwBSplineCurve2.GlobalPropertyAnalysis(naturalInterval2, IwCurvePropertyType.PlaneIntersection, dVal, normals, num, list4);
						}
						double num5 = 1.7976931348623158E+307;
						// Falls back to the closest point when the plane gives no hit or the
						// tangent was degenerate. Among several intersections, the loop below
						// keeps the one nearest the reference point.
						if (list4.Count == 0 | flag)
						{
							iwBSplineCurve2.GlobalPointSolve(naturalInterval2, IwSolverOperationType.Minimize, VEvalPoints[0], num, null, null, IwSolutionRequestedType.Single, list4);
							flag = true;
						}
						for (int k = 0; k < list4.Count; k++)
						{
							IwSolution item = list4[k];
							IwVector3d iwVector3d = default(IwVector3d);
							double x = item.m_vStart.x;
							iwBSplineCurve2.EvaluatePoint(x, out iwVector3d);
							double num6 = iwVector3d.DistanceBetweenSquared(VEvalPoints[0]);
							if (num6 < num5)
							{
								num5 = num6;
								num4 = x;
							}
						}
						// The chosen match becomes the seed for the next sample's local analysis.
						min = num4;
						list.Add(num4);
					}
					if (list[0] < list[list.Count - 1])
					{
						list.Insert(0, naturalInterval2.Min);
						list.Add(naturalInterval2.Max);
						IwGeometryUtilities.BubbleSortDoubleArray(list);
					}
					else
					{
						list.Insert(0, naturalInterval2.Max);
						list.Add(naturalInterval2.Min);
						list.Reverse();
						IwGeometryUtilities.BubbleSortDoubleArray(list);
						list.Reverse();
					}
					if (i == 1)
					{
						IwBSplineCurve iwBSplineCurve4;
						iwBSplineCurve.CreateSyncronizeCurve(list2, list2, num2, 0, 0, out iwBSplineCurve4);
						rResults.Add(iwBSplineCurve4);
					}
					for (int l = 0; l < 10; l++)
					{
						for (int m = 2; m < list.Count; m++)
						{
							double num7 = list[m - 2];
							double num8 = list[m - 1];
							double num9 = list[m];
							double num10 = (num7 + num9) / 2.0 - num8;
							list[m - 1] = num8 + 0.1 * num10;
						}
					}
					iwBSplineCurve2.CreateSyncronizeCurve(list2, list, num2, 0, 0, out IwBSplineCurve iwBSplineCurve3);
					IwAssert.NotNull(iwBSplineCurve3);
					rResults.Add(iwBSplineCurve3);
				}
			}
		}
		/// <summary>
		/// Makes the curves share knots, then optionally removes knots closer together than
		/// dOptMinimumKnotSpacing from every curve. Fewer than two curves is a no-op, and failures
		/// in compatibility or knot removal are swallowed.
		/// </summary>
		public static void SyncronizeKnotsOfCurves(List<IwBSplineCurve> rCurvesToSyncronize, double dToleranceForIdenticalKnots, double dOptMinimumKnotSpacing = 0.0)
		{
			if (rCurvesToSyncronize.Count < 2)
			{
				return;
			}
			try
			{
				IwBSplineCurve.MakeCurvesCompatible(rCurvesToSyncronize, dToleranceForIdenticalKnots);
			}
			catch
			{
			}
			if (dOptMinimumKnotSpacing > 0.0)
			{
				List<double> list = new List<double>(32);
				List<int> list2 = new List<int>(32);
				// The spacing test uses the first curve's unique knots and their multiplicities,
				// read before any removal.
				rCurvesToSyncronize[0].GetKnots(list, list2);
				for (int i = 1; i < list.Count; i++)
				{
					if (list[i] - list[i - 1] < dOptMinimumKnotSpacing)
					{
						for (int j = 0; j < rCurvesToSyncronize.Count; j++)
						{
							IwBSplineCurve iwBSplineCurve = rCurvesToSyncronize[j];
							// The left knot of a short gap is removed, except when the gap starts
							// at the first knot; there the right knot goes instead. After the last
							// curve, that entry is overwritten by its left neighbour, so later
							// gaps are measured from the kept knot. For example, with knots 0,
							// 0.001, 0.5 and spacing 0.01, knot 0.001 is removed and the next gap
							// becomes 0.5 - 0.
							if (i > 1)
							{
								try
								{
									iwBSplineCurve.RemoveOneKnot(list[i - 1], list2[i - 1], 1.7976931348623158E+307, out int num);
								}
								catch
								{
								}
							}
							else
							{
								try
								{
									iwBSplineCurve.RemoveOneKnot(list[i], list2[i], 1.7976931348623158E+307, out int num);
									if (j == rCurvesToSyncronize.Count - 1)
									{
										list[i] = list[i - 1];
										list2[i] = list2[i - 1];
									}
								}
								catch
								{
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Each closed curve in rPeriodics is oriented like this curve and then rebuilt so that its
		/// seam sits where it comes closest to this curve. Open curves are left in place, apart
		/// from their knot type being reset.
		/// </summary>
		public void SyncronizePeriodicCurvesTo(List<IwBSplineCurve> rPeriodics)
		{
			IwBSplineCurve iwBSplineCurve = this;
			IwExtent1d naturalInterval = iwBSplineCurve.NaturalInterval;
			// The closedness and solver tolerance is 1e-5 of the approximate length, so a length
			// of 200 gives 0.002.
			double num = ApproximateLength(naturalInterval, 5) * 1E-05;
			using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> list, null))
			{
				List<double> list2 = new List<double>(32);
				for (int i = 0; i < rPeriodics.Count; i++)
				{
					IwBSplineCurve iwBSplineCurve2 = rPeriodics[i];
					iwBSplineCurve2.m_eKnotType = IwKnotType.UnspecifiedKnots;
					IwExtent1d naturalInterval2 = iwBSplineCurve2.NaturalInterval;
					if (iwBSplineCurve2.IsClosed(naturalInterval2, num))
					{
						if (this != null && !IwBSplineCurve.IsParameterForPeriodicCurveInRightDirection(iwBSplineCurve2, this))
						{
							iwBSplineCurve2.ReverseParameterization();
						}
						iwBSplineCurve2.GlobalCurveSolve(naturalInterval2, iwBSplineCurve, naturalInterval, IwSolverOperationType.Minimize, num, null, null, IwSolutionRequestedType.Single, list);
						if (list.Count > 0)
						{
							IwSolution iwSolution = list[0];
							double num2 = iwSolution.m_vStart.x;
							// Seams within a twentieth of the interval length of either end are
							// left as they are; on [0, 10] that margin is 0.5.
							double num3 = naturalInterval2.Length / 20.0;
							if (!naturalInterval2.IsValueOnBoundary(num2, num3))
							{
								iwBSplineCurve2.GetKnots(list2);
								double num4 = 0.001 * naturalInterval2.Length;
								// Snaps the seam to a nearby knot, within 0.001 of the interval
								// length. There is no early exit, so a later knot within range of
								// the updated value can replace an earlier snap.
								for (int j = 0; j < list2.Count; j++)
								{
									if (System.Math.Abs(list2[j] - num2) < num4)
									{
										num2 = list2[j];
									}
								}
								// The entry in rPeriodics is replaced by a new curve object.
								IwCurve iwCurve = iwBSplineCurve2.CreateBySplitAndJoinClosed(num2);
								rPeriodics[i] = (IwBSplineCurve)iwCurve;
								IwAssert.NotNull(rPeriodics[i]);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Minimizes the distance between two curves, replacing a degenerate curve by its start
		/// point. When pSC is degenerate, the solution is built with pSC's interval minimum as its
		/// first coordinate and the parameter matched on pCC as its second. rSolutions is appended
		/// to, not cleared.
		/// </summary>
		private static void my_CurvesSolve_MulCtrlPntsDegenerateCurve(IwBSplineCurve pSC, IwBSplineCurve pCC, IwExtent1d sSCIvl, IwExtent1d sCCIvl, double dTolerance, List<IwSolution> rSolutions)
		{
			bool flag = IwBSplineCurve.my_IsCurveMulCtrlPntsDegenerate(pSC);
			bool flag2 = IwBSplineCurve.my_IsCurveMulCtrlPntsDegenerate(pCC);
			if (flag2 && !flag)
			{
				IwVector3d point;
				pCC.EvaluatePoint(sCCIvl.Min, out point);
				pSC.GlobalPointSolve(sSCIvl, IwSolverOperationType.Minimize, point, dTolerance, null, null, IwSolutionRequestedType.Single, rSolutions);
				return;
			}
			if (flag && !flag2)
			{
				using (ObjectPool.CheckoutList<IwSolution>(8, out List<IwSolution> list, null))
				{
					IwVector3d point;
					pSC.EvaluatePoint(sSCIvl.Min, out point);
					pCC.GlobalPointSolve(sCCIvl, IwSolverOperationType.Minimize, point, dTolerance, null, null, IwSolutionRequestedType.Single, list);
					if (list.Count > 0)
					{
						IwSolution iwSolution = list[0];
						IwSolution iwSolution2 = default(IwSolution);
						iwSolution2.m_vStart[0] = sSCIvl.Min;
						iwSolution2.m_vStart[1] = iwSolution.m_vStart.x;
						rSolutions.Add(iwSolution2);
						return;
					}
				}
				return;
			}
			pSC.GlobalCurveSolve(sSCIvl, pCC, sCCIvl, IwSolverOperationType.Minimize, dTolerance, null, null, IwSolutionRequestedType.Single, rSolutions);
		}
		/// <summary>
		/// Each sync curve is matched against every cross curve, and the matched parameters are
		/// mapped onto the cross parameters through CreateSyncronizeCurve. Each curve gets at most
		/// two passes, and the first pass may reverse the curve. If the second pass still asks for
		/// reversal, that curve adds no result.
		/// </summary>
		public static void SyncronizeGridByMinimize(List<IwBSplineCurve> crSyncCurves, List<IwBSplineCurve> crCrossCurves, IwExtent1d rCrossIvl, List<double> crCrossParams, bool bClampEnds, int lNumReapproxControlPoints, int lDerivativePreservation, List<IwBSplineCurve> rResults)
		{
			rResults.Clear();
			using (ObjectPool.CheckoutList<IwSolution>(4, out List<IwSolution> list2, null))
			{
				List<double> list = new List<double>(32);
				List<double> list3 = new List<double>(32);
				list3.AddRange(crCrossParams);
				// Without clamping, the cross parameters are extended to the first sync curve's
				// ends when they lie more than 1% of its length away. For example, [2, 8] on [0,
				// 10] becomes [0, 2, 8, 10].
				if (!bClampEnds && !crSyncCurves[0].IsDegenerate())
				{
					IwExtent1d naturalInterval = crSyncCurves[0].NaturalInterval;
					double length = naturalInterval.Length;
					if (System.Math.Abs(list3[0] - naturalInterval.Min) > length / 100.0)
					{
						list3.Insert(0, naturalInterval.Min);
					}
					if (System.Math.Abs(list3[list3.Count - 1] - naturalInterval.Max) > length / 100.0)
					{
						list3.Add(naturalInterval.Max);
					}
				}
				// flag records whether curve 0's first match landed at its start (true) or its end
				// (false). With a single cross curve, a later curve matching at its end while flag
				// is true is reversed.
				bool flag = true;
				List<double> list4 = new List<double>(32);
				List<double> list5 = new List<double>(32);
				List<double> list6 = new List<double>(32);
				for (int i = 0; i < crSyncCurves.Count; i++)
				{
					IwBSplineCurve iwBSplineCurve = crSyncCurves[i];
					iwBSplineCurve.m_eKnotType = IwKnotType.UnspecifiedKnots;
					IwExtent1d naturalInterval2 = iwBSplineCurve.NaturalInterval;
					double num = iwBSplineCurve.ApproximateLength(naturalInterval2, 5) * 1E-05;
					// The previous curve's matched parameters (sync in list4, cross in list6) seed
					// the local intersection for this curve.
					if (i > 0)
					{
						list4.Clear();
						list4.AddRange(list);
						list6.Clear();
						list6.AddRange(list5);
					}
					bool flag2 = true;
					for (int j = 0; j < 2; j++)
					{
						flag2 = false;
						list.Clear();
						list5.Clear();
						// Re-read on each pass because the first pass may have reversed the curve.
						IwExtent1d iwExtent = iwBSplineCurve.NaturalInterval;
						for (int k = 0; k < crCrossCurves.Count; k++)
						{
							IwBSplineCurve iwBSplineCurve2 = crCrossCurves[k];
							IwExtent1d naturalInterval3 = iwBSplineCurve2.NaturalInterval;
							list2.Clear();
							if (i > 0)
							{
								iwBSplineCurve.LocalCurveIntersect(naturalInterval2, iwBSplineCurve2, naturalInterval3, num, list4[k], list6[k], out bool flag3, out double num2, out double num3, out double vValue);
								if (flag3)
								{
									IwSolution item = default(IwSolution);
									item.m_vStart[0] = num2;
									item.m_vStart[1] = num3;
									item.m_vStart.m_dSolutionValue = vValue;
									item.m_eSolutionType = IwSolutionType.SingleValue;
									list2.Add(item);
								}
							}
							if (list2.Count == 0)
							{
								// Global retries widen the tolerance by factors of 1, 4, 7 and so
								// on up to 28, stopping at the first solution.
								for (int l = 0; l < 10; l++)
								{
									double num4 = 1.0 + (double)l * 3.0;
									IwBSplineCurve.my_CurvesSolve_MulCtrlPntsDegenerateCurve(iwBSplineCurve, iwBSplineCurve2, naturalInterval2, naturalInterval3, num * num4, list2);
									if (list2.Count > 0)
									{
										break;
									}
								}
							}
							if (list2.Count > 0)
							{
								IwSolution iwSolution = list2[0];
								double num5 = iwSolution.m_vStart.x;
								double x = iwSolution.m_vStart.y;
								list5.Add(x);
								// With clamping, the first cross curve maps to the start, after
								// reversing an open curve whose match lies past its midpoint, and
								// the last cross curve maps to the end.
								if (k == 0 & bClampEnds)
								{
									if (num5 > iwExtent.Evaluate(0.5) && !iwBSplineCurve.IsClosed(iwExtent))
									{
										double normalizedParameter = iwExtent.GetNormalizedParameter(num5);
										iwBSplineCurve.ReverseParameterization(naturalInterval2, ref iwExtent);
										num5 = naturalInterval2.Evaluate(1.0 - normalizedParameter);
									}
									num5 = naturalInterval2.Min;
								}
								else if (k == crCrossCurves.Count - 1 & bClampEnds)
								{
									num5 = iwExtent.Max;
								}
								// Matches within the tolerance num of an end snap exactly onto
								// that end.
								if (System.Math.Abs(num5 - iwExtent.Min) < num)
								{
									if (i == 0 && k == 0)
									{
										flag = true;
									}
									num5 = iwExtent.Min;
								}
								if (System.Math.Abs(num5 - iwExtent.Max) < num)
								{
									if (i == 0 && k == 0)
									{
										flag = false;
									}
									num5 = iwExtent.Max;
									if (flag && crCrossCurves.Count == 1)
									{
										flag2 = true;
									}
								}
								list.Add(num5);
							}
							else
							{
								IwAssert.Fails();
							}
						}
						// The working copy is taken after any reversal made in this pass.
						IwBSplineCurve iwBSplineCurve3 = new IwBSplineCurve(iwBSplineCurve);
						IwExtent1d iwExtent2 = iwBSplineCurve3.NaturalInterval;
						if (bClampEnds && list.Count > 1)
						{
							list[0] = iwExtent2.Min;
							list[list.Count - 1] = iwExtent2.Max;
						}
						// Only the first pass reverses. Any decrease between consecutive matches,
						// or the single-cross-curve case flagged above, reverses the curve, and
						// the second pass then recomputes all matches.
						if (j == 0)
						{
							if (flag2 && crCrossCurves.Count == 1)
							{
								iwBSplineCurve.ReverseParameterization(naturalInterval2, ref naturalInterval2);
							}
							for (int m = 1; m < list.Count; m++)
							{
								if (list[m] < list[m - 1])
								{
									flag2 = true;
									iwBSplineCurve.ReverseParameterization(naturalInterval2, ref naturalInterval2);
									break;
								}
							}
						}
						IwGeometryUtilities.BubbleSortDoubleArray(list);
						if (!flag2)
						{
							// Without clamping, ends more than 1% of the length away from both
							// extreme matches are added, keeping the list the same length as the
							// extended cross parameters.
							if (!bClampEnds)
							{
								double length2 = iwExtent2.Length;
								if (System.Math.Abs(list[0] - iwExtent2.Min) > length2 / 100.0 && System.Math.Abs(list[list.Count - 1] - iwExtent2.Min) > length2 / 100.0)
								{
									if (list[0] <= list[list.Count - 1])
									{
										list.Insert(0, iwExtent2.Min);
									}
									else
									{
										list.Add(iwExtent2.Min);
									}
								}
								if (System.Math.Abs(list[list.Count - 1] - iwExtent2.Max) > length2 / 100.0 && System.Math.Abs(list[0] - iwExtent2.Max) > length2 / 100.0)
								{
									if (list[0] <= list[list.Count - 1])
									{
										list.Add(iwExtent2.Max);
									}
									else
									{
										list.Insert(0, iwExtent2.Max);
									}
								}
							}
							double num6 = 0.001 * iwExtent2.Length;
							IwBSplineCurve iwBSplineCurve4;
							// With only one cross parameter, a copy is used instead, reversed when
							// that parameter lies past the copy's midpoint.
							if (list3.Count == 1)
							{
								iwBSplineCurve3.Copy(out IwCurve pNew);
								iwBSplineCurve4 = (pNew as IwBSplineCurve);
								IwAssert.NotNull(iwBSplineCurve4);
								if (list3[0] > iwExtent2.Evaluate(0.5))
								{
									iwBSplineCurve4.ReverseParameterization(iwExtent2, ref iwExtent2);
								}
							}
							else
							{
								iwBSplineCurve3.CreateSyncronizeCurve(list3, list, num6, lNumReapproxControlPoints, lDerivativePreservation, out iwBSplineCurve4);
							}
							rResults.Add(iwBSplineCurve4);
							break;
						}
					}
				}
				// Makes all results share knots, treating knots within 1e-5 as identical.
				IwBSplineCurve.SyncronizeKnotsOfCurves(rResults, 1E-05, 0.0);
			}
		}
		/// <summary>
		/// Zero minimum segments or a periodic curve uses bisection instead of the cache. The
		/// output lists may be null; when given, they are cleared before they are filled.
		/// </summary>
		public override void Tessellate(IwExtent1d crInterval, double dChordHeightTolerance, double dAngleToleranceDeg, int lMinimumNumberOfSegments, List<double> pParameters, List<IwVector3d> pPoints)
		{
			if (lMinimumNumberOfSegments == 0 || this.IsPeriodic())
			{
				this.TessellateByBisection(crInterval, null, IwSrfParamType.UDirection, 0.0, dChordHeightTolerance, dAngleToleranceDeg, 0.0, false, pParameters, pPoints);
				return;
			}
			// At least one of chord height or angle tolerance must be nonzero.
			if (IwMath.IsZero(dChordHeightTolerance) && IwMath.IsZero(dAngleToleranceDeg))
			{
				IwAssert.Fails();
			}
			if (pParameters != null)
			{
				pParameters.Clear();
			}
			if (pPoints != null)
			{
				pPoints.Clear();
			}
			IwCurveCacheRef iwCurveCacheRef = new IwCurveCacheRef(this, crInterval, false, dChordHeightTolerance, dAngleToleranceDeg, 0.0, lMinimumNumberOfSegments, true, 0.0, 1E-06);
			iwCurveCacheRef.Tessellate();
			iwCurveCacheRef.GetTessellation(pParameters, pPoints);
			iwCurveCacheRef.Dispose();
		}
		public bool TestDegenerate(double Tolerance, out int rNu)
		{
			return this.NurbsCurve.TestDegenerate(Tolerance, out rNu);
		}
		/// <summary>
		/// Prints the type, dimension, unique knot count, natural interval, and start and end
		/// points. Two-dimensional curves omit z.
		/// </summary>
		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			IwVector3d point = default(IwVector3d);
			IwVector3d point2 = default(IwVector3d);
			IwExtent1d naturalInterval = this.NaturalInterval;
			this.EvaluatePoint(naturalInterval.Min, out point);
			this.EvaluatePoint(naturalInterval.Max, out point2);
			int dimension = this.Dimension;
			stringBuilder.AppendFormat("\n{0} - \nDimension = {1} NumUniqueKnots={2} Ivl = [{3}-{4}] \n", new object[]
			{
				base.GetType().ToString(),
				dimension,
				this.GetNumberOfUniqueKnots(),
				naturalInterval.Min,
				naturalInterval.Max
			});
			if (dimension == 2)
			{
				stringBuilder.AppendFormat("Start = ({0},{1}) End = ({2},{3})\n", new object[]
				{
					point.x,
					point.y,
					point2.x,
					point2.y
				});
			}
			else
			{
				stringBuilder.AppendFormat("Start = ({0},{1},{2}) End = ({3},{4},{5})\n", new object[]
				{
					point.x,
					point.y,
					point.z,
					point2.x,
					point2.y,
					point2.z
				});
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Appends the detailed text of the underlying NURBS data when it exists.
		/// </summary>
		public override string ToStringDetailed(int mode)
		{
			if (this.m_nurbsCurve != null)
			{
				return this.ToString() + this.m_nurbsCurve.ToStringDetailed(mode);
			}
			return this.ToString();
		}
		public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
		{
			// The edit scope wraps the change to the underlying NURBS data.
			using (new IwAObject.EditScoper(this, false))
			{
				this.m_nurbsCurve.Transform(crRotateNMove, cpOptScale);
			}
		}
		/// <summary>
		/// This curve keeps [Min, dSplitParam], and the returned curve covers [dSplitParam, Max].
		/// </summary>
		public override void CreateBySplitCurve(double dSplitParam, out IwCurve rpNewCurve)
		{
			rpNewCurve = this.CreateBySplitCurveWithoutSnappingToKnots(dSplitParam);
		}
		public IwBSplineCurve CreateBySplitCurveWithoutSnappingToKnots(double dSplitParam)
		{
			this.Copy(out IwCurve iwCurve);
			IwExtent1d naturalInterval = this.NaturalInterval;
			// A split outside the interval, with a 1e-10 tolerance, only logs a warning and still
			// proceeds. For example, splitting [0, 1] at 0.4 leaves this curve as [0, 0.4] and
			// returns [0.4, 1].
			if (!naturalInterval.ContainsValue(dSplitParam, 1E-10))
			{
				Obtevia.QLog.LogWarning()?.Message("Attempt to split curve at parameter that is not within natural interval");
			}
			IwExtent1d iwExtent1d = naturalInterval;
			iwExtent1d = new IwExtent1d(dSplitParam, iwExtent1d.Max, false);
			naturalInterval = new IwExtent1d(naturalInterval.Min, dSplitParam, false);
			this.TrimWithoutSnappingToKnots(ref naturalInterval);
			IwBSplineCurve iwBSplineCurve = (IwBSplineCurve)iwCurve;
			iwBSplineCurve.TrimWithoutSnappingToKnots(ref iwExtent1d);
			return iwBSplineCurve;
		}
		/// <summary>
		/// Works on a copy, so this curve is unchanged. Each break splits the remaining right-hand
		/// piece, so for [0, 1] with breaks [0.3, 0.7] the pieces are [0, 0.3], [0.3, 0.7] and
		/// [0.7, 1]. Breaks on the current piece's boundary are skipped, and the others snap to any
		/// of this curve's knots within 1e-5.
		/// </summary>
		public List<IwCurve> CreateByBreakingCurveWithoutSnappingToKnots(List<double> crBreakParameters)
		{
			this.Copy(out IwCurve iwCurve);
			IwBSplineCurve iwBSplineCurve = (IwBSplineCurve)iwCurve;
			List<double> list = new List<double>(32);
			List<IwCurve> list2 = new List<IwCurve>();
			this.GetKnots(list);
			for (int i = 0; i < crBreakParameters.Count; i++)
			{
				double num = crBreakParameters[i];
				if (!iwBSplineCurve.NaturalInterval.IsValueOnBoundary(num, 1E-10))
				{
					for (int j = 0; j < list.Count; j++)
					{
						if (System.Math.Abs(list[j] - num) < 1E-05)
						{
							num = list[j];
						}
					}
					IwBSplineCurve item = iwBSplineCurve.CreateBySplitCurveWithoutSnappingToKnots(num);
					list2.Add(iwBSplineCurve);
					iwBSplineCurve = item;
				}
			}
			list2.Add(iwBSplineCurve);
			return list2;
		}
		/// <summary>
		/// Passes true to TrimImpl, while TrimWithoutSnappingToKnots passes false.
		/// </summary>
		public override void Trim(ref IwExtent1d crTrimInterval)
		{
			TrimImpl(ref crTrimInterval, true);
		}
		public void TrimWithoutSnappingToKnots(ref IwExtent1d crTrimInterval)
		{
			TrimImpl(ref crTrimInterval, false);
		}
	}
}
