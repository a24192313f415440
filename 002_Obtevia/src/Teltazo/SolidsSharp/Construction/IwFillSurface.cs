/*
 * Builds a multi-sided fill surface from a closed loop of boundary curves, each of which can be
 * paired with a tangent-field surface. CreateBoundaries first trims the curves to where they
 * nearly meet their neighbours. It then wraps each curve in an IwBlendSection, dropping it onto
 * its tangent field when that is requested, and reorders the sections into one connected chain
 * with a per-section orientation. CreateSurfaces reads that state and hands it to
 * IwBSplineSurface.CreateCornerBlend, so it must run after CreateBoundaries. The static
 * ReplaceSurfaceEnds splits a surface near its ends and rebuilds each cut strip through
 * ReplaceSurfaceEdge, which fills a four-sided loop made of three iso boundaries and one
 * replacement edge.
 */
namespace Teltazo.SolidsSharp.Construction
{
	using Teltazo.SolidsSharp.Core;
	using Teltazo.SolidsSharp.Curve;
	using Teltazo.SolidsSharp.Surface;
	
	using System.Collections.Generic;


	/// <summary>
	/// Keeps boundary sections, their tangent-field flags and their orientations as parallel lists;
	/// every reorder in CreateBoundaries moves the entries of these lists together so that index k
	/// always describes the same boundary.
	/// </summary>
	internal class IwFillSurface : IwAdvancedSurfacing
	{
		/// <summary>
		/// Distance below which two curve ends count as touching, used by trimming, chaining and
		/// the closure check; the constructor and SetFixGap never leave it below the 3D tolerance.
		/// </summary>
		private double m_dMaxGapSize;

		/// <summary>
		/// One section per boundary, in chain order once CreateBoundaries has finished.
		/// </summary>
		private List<IwBlendSection> m_vBoundaries = new List<IwBlendSection>();
		/// <summary>
		/// Orientation of each section within the chain: SameOrientation runs from parameter 0 to
		/// 1, OppositeOrientation from 1 to 0.
		/// </summary>
		private List<IwOrientationType> m_vOrients = new List<IwOrientationType>();
		/// <summary>
		/// Whether CreateSurfaces passes the section's UV curve and tangent field on to the blend.
		/// </summary>
		private List<bool> m_vUseTangentFields = new List<bool>();

		/// <summary>
		/// Only SetFixGap reads this; when it is false there, the gap stays at the 3D tolerance.
		/// </summary>
		private bool m_bFixGaps = true;
		//----------------------------------------------------------------------------
		//

		//
		//  Constructor - create empty fill.
		///
		public IwFillSurface(double d3DTolerance,
			double dG1AngleToleranceDeg,
			double dG2RadialTolerance,
			double dG3VectorTolerance,
			bool bFixGaps,
			double dMaxGapSize) : base(d3DTolerance, dG1AngleToleranceDeg, dG2RadialTolerance, dG3VectorTolerance)
		{
			IwAssert.Fails();


			// A gap below the 3D tolerance, zero included, is raised to it: a tolerance of 0.01
			// with a max gap of 0.001 gives 0.01.
			m_bFixGaps = bFixGaps;
			m_dMaxGapSize = dMaxGapSize;
			if (m_dMaxGapSize < d3DTolerance)
			{
				m_dMaxGapSize = d3DTolerance;
			}
		}

		//----------------------------------------------------------------------------
		//
		// Create boundaries
		//
		//----------------------------------------------------------------------------
		public void CreateBoundaries(List<IwCurve> r3DCurves,
			List<IwBSplineSurface> rTangentFields,
			List<bool> pOptUseTangentFields)
		{
			// Trimming runs before the chaining below, so the end matching sees each curve cut
			// back to where its neighbours meet it.
			my_test_and_trim_boundaries(r3DCurves, m_dMaxGapSize);

			int nCurves = r3DCurves.Count;
			// A fill needs at least three boundaries, and both the tangent-field list and the
			// optional flag list must match the curve count one to one.
			if (nCurves < 3 ||
				rTangentFields.Count != nCurves ||
				(pOptUseTangentFields != null && pOptUseTangentFields.Count != nCurves))
			{
				IwAssert.Fails();
			}

			for (int i = 0; i < nCurves; i++)
			{
				if (r3DCurves[i] == null)
				{
					IwAssert.Fails();
				}
			}

			// Clearing the lists lets CreateBoundaries be called again on the same instance
			// without leftovers.
			m_vBoundaries.Clear();
			m_vOrients.Clear();
			m_vUseTangentFields.Clear();

			if (pOptUseTangentFields != null)
			{
				m_vUseTangentFields.AddRange(pOptUseTangentFields);
			}
			else
			{
				// Without flags, no boundary uses its tangent field.
				for (int i = 0; i < nCurves; i++)
				{
					m_vUseTangentFields.Add(false);
				}
			}

			// Pooled solver-result list, reused for every point solve in the loop and returned to
			// the pool when the method exits.
			using var solutionVectorPool = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var vSolns);

			List<IwBSplineCurve> vTempArray = new List<IwBSplineCurve>();
			for (int curveIx = 0; curveIx < nCurves; curveIx++)
			{
				IwBSplineCurve p3DCurve = (IwBSplineCurve)r3DCurves[curveIx];
				IwBSplineSurface pTangentField = rTangentFields[curveIx];

				if (pTangentField != null)
				{
					// Each non-null field is swapped before its start point is located on it and
					// before it is stored in the section.
					pTangentField.SwapUV();
				}

				IwCurve pUVCurve = null;

				// A UV curve is built only when the boundary is flagged and has a field; otherwise
				// the section gets a null UV curve.
				if (m_vUseTangentFields[curveIx] && pTangentField != null)
				{
					// determine start point on space curve
					IwExtent1d fullInterval = p3DCurve.NaturalInterval;
					IwVector3d startPnt = default;
					p3DCurve.EvaluatePoint(fullInterval.Min, out startPnt);

					// create UV pcurve
					IwExtent2d uvDomain = pTangentField.NaturalUVDomain;
					// Finds the single UV point on the field closest to the curve's start, which
					// seeds the iso-curve drop below.
					pTangentField.GlobalPointSolve(uvDomain,
						IwSolverOperationType.Minimize,
						startPnt,
						m_d3DTolerance,
						null,
						IwSolutionRequestedType.Single,
						vSolns);

					if (vSolns.Count > 0)
					{
						IwVector2d uvStart = new IwVector2d();
						uvStart.x = vSolns[0].m_vStart[0];
						uvStart.y = vSolns[0].m_vStart[1];

						// First tries to follow the curve as an iso line from that seed; if this
						// yields nothing, pUVCurve stays null and the general drop below runs
						// instead.
						pTangentField.DropIsoCurve(uvDomain,
							p3DCurve,
							fullInterval,
							uvStart,
							m_d3DTolerance,
							out _, // bool lowerDirection,
							out _, // dUVSize,
							out pUVCurve);
					}

					if (pUVCurve == null)
					{
						// General projection of the curve onto the field; only the first resulting
						// piece becomes the UV curve.
						List<IwCurve> vDrop = new List<IwCurve>();
						pTangentField.DropCurve(uvDomain,
							p3DCurve,
							fullInterval,
							m_d3DTolerance,
							out _, // double dMinRad
							out _, // double dMaxRad
							vDrop);

						if (vDrop.Count == 0)
						{
							IwAssert.Fails();
						}

						pUVCurve = vDrop[0];
						vDrop.RemoveAt(0);
					}
				}

				// A UV curve, when present, must be a spline curve; when none exists the section
				// is built with null.
				var p3DNURBSCurve = pUVCurve as IwBSplineCurve;
				if (pUVCurve != null)
				{
					IwAssert.NotNull(p3DNURBSCurve);
				}

				IwBlendSection pBlendSection = new IwBlendSection(p3DNURBSCurve,
					 pTangentField,
					 p3DCurve,
					 IwSrfParamType.UDirection,
					 IwCrossBoundaryType.GeometricContinuity1,
					 false
				);
				pBlendSection.CrossBoundaryType = IwCrossBoundaryType.GeometricContinuity1;

				m_vBoundaries.Add(pBlendSection);
			}


			// Chains the sections: vAssumes[k] is the orientation of section k, and section 0 is
			// taken as running forward. For each slot i, a later section whose start or end
			// touches the free end of section i-1 is swapped into slot i. For example, if A's end
			// touches C's start and C's end touches B's start, then A,B,C becomes A,C,B, all
			// SameOrientation.
			List<IwOrientationType> vAssumes = new List<IwOrientationType>();
			vAssumes.Add(IwOrientationType.SameOrientation);

			List<IwVector3d> vEndEval = new List<IwVector3d>(4);

			for (int i = 1; i < nCurves; ++i)
			{
				bool bFindBoundFlag = false;

				IwVector3d endPoint = default;
				double dCurveInternalParam = 1.0;
				// The free end of the previous section is parameter 1 when it runs forward and 0
				// when it runs reversed.
				if (vAssumes[i - 1] == IwOrientationType.OppositeOrientation)
				{
					dCurveInternalParam = 0.0;
				}

				m_vBoundaries[i - 1].Evaluate(dCurveInternalParam, 0, out endPoint, vEndEval);

				for (int j = i; j < nCurves; ++j)
				{
					IwVector3d startPoint = default;
					m_vBoundaries[j].Evaluate(0.0, 0, out startPoint, vEndEval);

					IwVector3d endBoundPoint = default;
					m_vBoundaries[j].Evaluate(1.0, 0, out endBoundPoint, vEndEval);

					// The start is tested first, so a short section whose ends are both within the
					// gap is taken as running forward.
					if (endPoint.DistanceBetween(startPoint) < m_dMaxGapSize)
					{
						vAssumes.Add(IwOrientationType.SameOrientation);
					}
					else if (endPoint.DistanceBetween(endBoundPoint) < m_dMaxGapSize)
					{
						vAssumes.Add(IwOrientationType.OppositeOrientation);
					}
					else
					{
						continue;
					}

					// Only sections and flags are swapped here; orientations live in vAssumes
					// until the whole chain is built.
					if (j != i)
					{
						Obtevia.Utils.Std.Swap(m_vBoundaries, j, i);
						Obtevia.Utils.Std.Swap(m_vUseTangentFields, j, i);
					}

					bFindBoundFlag = true;
					break;
				}

				// No section extends the tail, so the code tries to prepend one to the head
				// instead, matching against the free start of section 0. Because it inserts at
				// index 0, every slot shifts up by one, and the next pass again compares against
				// the last chained section.
				if (!bFindBoundFlag)
				{
					IwVector3d startPoint = default;
					double startParam = 0.0;
					if (vAssumes[0] == IwOrientationType.OppositeOrientation)
					{
						startParam = 1.0;
					}

					m_vBoundaries[0].Evaluate(startParam, 0, out startPoint, vEndEval);

					for (int j = i; j < nCurves; ++j)
					{
						IwVector3d startBoundPoint = default;
						m_vBoundaries[j].Evaluate(0.0, 0, out startBoundPoint, vEndEval);

						IwVector3d endBoundPoint = default;
						m_vBoundaries[j].Evaluate(1.0, 0, out endBoundPoint, vEndEval);

						// A candidate whose end meets the head runs forward into it; one whose
						// start meets the head has to be reversed.
						if (startPoint.DistanceBetween(endBoundPoint) < m_dMaxGapSize)
						{
							vAssumes.Insert(0, IwOrientationType.SameOrientation);
						}
						else if (startPoint.DistanceBetween(startBoundPoint) < m_dMaxGapSize)
						{
							vAssumes.Insert(0, IwOrientationType.OppositeOrientation);
						}
						else
						{
							continue;
						}

						var swapBlend = m_vBoundaries[j];
						m_vBoundaries.RemoveAt(j);
						m_vBoundaries.Insert(0, swapBlend);

						var swapFlag = m_vUseTangentFields[j];
						m_vUseTangentFields.RemoveAt(j);
						m_vUseTangentFields.Insert(0, swapFlag);
						bFindBoundFlag = true;
						break;
					}
				}

				// Neither end of the chain can be extended, so the loop of curves is not
				// connected.
				if (!bFindBoundFlag) // *definitely* a problem
				{
					IwAssert.Fails();
				}
			}

			m_vOrients.AddRange(vAssumes);

			{ // verify that connectivity is *definitely* holding together
				// Collects each section's starting corner in chain direction and checks that the
				// last section's far end closes back onto the first corner within the gap.
				List<IwVector3d> vCornerPairs = new List<IwVector3d>();

				for (int i = 0; i < nCurves; ++i)
				{
					double dCurveInternalParam = 0.0;
					if (vAssumes[i] == IwOrientationType.OppositeOrientation)
					{
						dCurveInternalParam = 1.0;
					}

					m_vBoundaries[i].Evaluate(dCurveInternalParam, 0, out IwVector3d startPoint, vEndEval);

					vCornerPairs.Add(startPoint);
					if (i == nCurves - 1)
					{
						IwVector3d finalCornerClose = default;
						m_vBoundaries[i].Evaluate(1.0 - dCurveInternalParam, 0, out finalCornerClose, vEndEval);

						if (finalCornerClose.DistanceBetween(vCornerPairs[0]) > m_dMaxGapSize)
						{
							IwAssert.Fails();
						}
					}
				}

				// For three sides, vCPLens[i] is the distance from corner i to corner i+1, and the
				// corner where its two adjacent lengths differ least becomes first. For lengths 3,
				// 4 and 5, corner 0 gives |5-3| = 2, corner 1 gives |3-4| = 1 and corner 2 gives
				// |4-5| = 1. The strict comparison keeps the first minimum, so iMin is 1.
				if (nCurves == 3) // rotate for minimum distance parameter adjustment
				{
					System.Span<double> vCPLens = stackalloc double[4];

					for (int i = 0; i < 3; ++i)
					{
						int j = i + 1;
						if (j == 3)
						{
							j = 0;
						}

						vCPLens[i] = vCornerPairs[i].DistanceBetween(vCornerPairs[j]);
					}
					vCPLens[3] = vCPLens[0];

					int iMin = 0;
					double dMin = System.Math.Abs(vCPLens[2] - vCPLens[0]);
					for (int i = 1; i < 3; ++i)
					{
						double dTest = System.Math.Abs(vCPLens[i - 1] - vCPLens[i]);
						if (dTest < dMin)
						{
							dMin = dTest;
							iMin = i;
						}
					}

					// All three parallel lists are rotated by the same amount so that they stay
					// aligned.
					if (iMin > 0) // rotate
					{
						ArrayListUtils.RotateArray(m_vBoundaries, iMin);
						ArrayListUtils.RotateArray(m_vUseTangentFields, iMin);
						ArrayListUtils.RotateArray(m_vOrients, iMin);
					}
				}
			}
		}

		//----------------------------------------------------------------------------
		//
		//	Build full fill - boundaries was built combining curves with surface
		//
		//----------------------------------------------------------------------------
		public void CreateSurfaces(List<IwSurface> rFillSurfs)
		{
			// Builds four lists aligned with m_vOrients; unflagged sections contribute null UV
			// curve and null field entries rather than being skipped. It relies on
			// CreateBoundaries having filled the lists.
			List<IwCurve> vP3DCurves = new List<IwCurve>();
			List<IwBSplineCurve> vUV2DCurves = new List<IwBSplineCurve>();
			List<IwSurface> vTangentFields = new List<IwSurface>();

			for (int i = 0; i < m_vBoundaries.Count; i++)
			{
				IwBlendSection pBoundary = m_vBoundaries[i];
				IwCurve pP3DCurve = pBoundary.m_p3DCurve;

				IwCurve pUV2DCurve = null;
				IwSurface pSurface = null;

				if (m_vUseTangentFields[i])
				{
					pUV2DCurve = pBoundary.m_pUVCurve;
					pSurface = pBoundary.m_pSurface;
				}

				vP3DCurves.Add(pP3DCurve.GetNURBS(true));
				vUV2DCurves.Add(pUV2DCurve?.GetNURBS(true));
				vTangentFields.Add(pSurface);
			}

			// The stored tolerance is in degrees, but the blend is given radians.
			double dG1AngleToleranceRad = IwMath.DegreesToRadians(m_dG1AngleToleranceDeg);

			IwBSplineSurface.CreateCornerBlend(vP3DCurves,
				m_vOrients,
				vUV2DCurves,
				vTangentFields,
				m_d3DTolerance,
				dG1AngleToleranceRad,
				rFillSurfs);
		}

		//----------------------------------------------------------------------------
		//
		// Handy global utils.
		//
		//----------------------------------------------------------------------------
		public static void ReplaceSurfaceEnds(double dTolerance,
											IwBSplineSurface pSurface,
											IwSrfParamType eParam,
											List<IwBlendSection> rEndTangents,
											List<double> rStepBacks,
											List<IwBSplineSurface> rStepBackSurfaces)
		{
			// The output list is filled only by this call; if no end tangent is given, it stays
			// empty.
			rStepBackSurfaces.Clear();

			IwVector3d testPnt1;
			testPnt1 = default;
			IwVector3d testPnt2;
			testPnt2 = default;

			// Test points are the midpoints of the two surface edges across eParam, for example u
			// = 0 and u = 1 at mid v in the U direction.
			IwExtent2d surfEval = pSurface.NaturalUVDomain;
			if (eParam == IwSrfParamType.UDirection) 
			{
				pSurface.EvaluatePoint(surfEval.Evaluate(0.0, 0.5), out testPnt1);
				pSurface.EvaluatePoint(surfEval.Evaluate(1.0, 0.5), out testPnt2);
			}
			else 
			{
				pSurface.EvaluatePoint(surfEval.Evaluate(0.5, 0.0), out testPnt1);
				pSurface.EvaluatePoint(surfEval.Evaluate(0.5, 1.0), out testPnt2);
			}

			bool bFindMin = false;
			double dSplitParam1 = 0.0;
			bool bFindMax = false;
			double dSplitParam2 = 0.0;

			IwBlendSection pBlendMin = null;
			IwBlendSection pBlendMax = null;

			List<IwVector3d> vEndEval = new List<IwVector3d>(5);
			// Each end tangent is assigned to whichever edge its midpoint is nearer to, and ties
			// go to the max edge. A second tangent on the same edge reaches IwAssert.Fails.
			for (int i = 0; i < rEndTangents.Count; i++) 
			{
			   IwBlendSection pEndTangent = rEndTangents[i];

			   IwVector3d endPoint;
			   endPoint = default;
			   pEndTangent.Evaluate(0.5, 0, out endPoint, vEndEval);
     
			   if (endPoint.DistanceBetween(testPnt1) < endPoint.DistanceBetween(testPnt2)) 
			   {
				   if (bFindMin) 
				   {
					   IwAssert.Fails();
				   }
				   bFindMin = true;

				   // need to convert step back into required value
				   IwVector2d splitVect = (IwVector2d)surfEval.Evaluate(rStepBacks[i] / 100.0, rStepBacks[i] / 100.0);
				   if (eParam == IwSrfParamType.UDirection) 
				   {
					   dSplitParam1 = splitVect.x;
				   }
				   else 
				   {
					   dSplitParam1 = splitVect.y;
				   }

				   pBlendMin = pEndTangent;
			   }
			   else 
			   {
				   if (bFindMax) 
				   {
					   IwAssert.Fails();
				   }
				   bFindMax = true;

				   // On the max side the percentage is measured from the far end, so 10 gives 0.9.
				   double dParam = 1.0 - rStepBacks[i] / 100.0;
				   IwVector2d splitVect = (IwVector2d)surfEval.Evaluate(dParam, dParam);
				   if (eParam == IwSrfParamType.UDirection) 
				   {
					   dSplitParam2 = splitVect.x;
				   }
				   else 
				   {
					   dSplitParam2 = splitVect.y;
				   }

				   pBlendMax = pEndTangent;
			   }
			}

			var pRemaining = pSurface;
			List<IwSurface> vReplaced = new List<IwSurface>();

			if (bFindMin) 
			{
				// pSplit1 is the strip at the min end that gets rebuilt, and pSplit2 is what is
				// left for the max-end split.
				pRemaining.SplitAt(dSplitParam1, eParam, out IwSurface pSplit1, out IwSurface pSplit2);
				pRemaining = pSplit2.GetSplineRepresentation();

				bool bDoMinSide = true;
				ReplaceSurfaceEdge(dTolerance, pSplit1.GetSplineRepresentation(), eParam, bDoMinSide, pBlendMin, vReplaced);
				// ReplaceSurfaceEdge clears vReplaced on each call, so reusing it for both ends
				// adds no duplicates.
				ArrayListUtils.Append<IwBSplineSurface, IwBSplineSurface, IwSurface>(rStepBackSurfaces, vReplaced);

				// other end hasn't got a step back so its straight forward.
				if (!bFindMax) 
				{
					rStepBackSurfaces.Add(pSplit2.GetSplineRepresentation());
					return;
				}
			}
			// When there is no min step-back, the whole surface is split here. The resulting
			// output order is min replacement surfaces, then the middle piece, then max
			// replacement surfaces.
			if (bFindMax) 
			{
				pRemaining.SplitAt(dSplitParam2, eParam, out IwSurface pSplit1, out IwSurface pSplit2);

				rStepBackSurfaces.Add(pSplit1.GetSplineRepresentation());
				bool bDoMinSide = false;
				ReplaceSurfaceEdge(dTolerance, pSplit2.GetSplineRepresentation(), eParam, bDoMinSide, pBlendMax, vReplaced);
				ArrayListUtils.Append<IwBSplineSurface, IwBSplineSurface, IwSurface>(rStepBackSurfaces, vReplaced);
			}
		}

		public static void ReplaceSurfaceEdge(double dTolerance,
												IwBSplineSurface pOrigSurface,
												IwSrfParamType eParam,
												bool bDoMinSide,
												IwBlendSection pReplacementEdge,
												List<IwSurface> rNewSurfaces)
		{
			// Output stays empty if the bounding box cannot be computed.
			rNewSurfaces.Clear();

			// The fill is built at ten times the given tolerance with zero angle tolerances;
			// SetFixGap below overrides the zero gap passed here.
			IwFillSurface pFillMaker = new IwFillSurface(dTolerance * 10.0,
															0.0, 0.0, 0.0,
															false , 0.0);


			IwExtent3d? rOrigSurfaceBounds = pOrigSurface.CalculateBoundingBox(false);
			if (rOrigSurfaceBounds == null)
			{
				return;
			}

			double dSrfDiagLen = rOrigSurfaceBounds.Value.DiagonalVector.Length();
			// The gap scales with surface size: a diagonal of 200 gives a fill gap of 0.2 and an
			// iso-boundary tolerance of 0.002.
			double dSrfMaxGap = dSrfDiagLen / 1000.0;
			pFillMaker.SetFixGap(true, dSrfMaxGap);

			IwSurfaceIsoBoundary pUMinBoundary = new IwSurfaceIsoBoundary(pOrigSurface, dSrfMaxGap / 100.0, 0);
			IwSurfaceIsoBoundary pUMaxBoundary = new IwSurfaceIsoBoundary(pOrigSurface, dSrfMaxGap / 100.0, 1);
			IwSurfaceIsoBoundary pVMinBoundary = new IwSurfaceIsoBoundary(pOrigSurface, dSrfMaxGap / 100.0, 2);
			IwSurfaceIsoBoundary pVMaxBoundary = new IwSurfaceIsoBoundary(pOrigSurface, dSrfMaxGap / 100.0, 3);

			List<IwCurve> vChCurves = new List<IwCurve>();
			List<IwBSplineSurface> vChSurfaces = new List<IwBSplineSurface>();

			// A single derivative morph at parameter 0 with a tangent length of one third of the
			// diagonal and no rotation or curvature. It is reused for every generated tangent
			// field, with the sample count set per curve to knots*3+3, so 5 knots give 18 samples.
			IwDerivSurfDefinition pOutputTangent27 = new IwDerivSurfDefinition();

			IwDerivMorph pMorph27;
			pMorph27 = default;
			pMorph27.m_dParameter = 0.0;
			pMorph27.m_dTanLength = dSrfDiagLen / 3.0;
			pMorph27.m_dRotationAroundCurveDeg = 0.0;
			pMorph27.m_dRotationAlongCurveDeg = 0.0;
			pMorph27.m_dRadiusOfCurvature = 0.0;
			pOutputTangent27.m_vMorphs.Add(pMorph27);
    
			IwCurve pReplace = pReplacementEdge.Curve3D;
			List<IwBSplineCurve> vTemp = new List<IwBSplineCurve>();

			IwBSplineCurve pSmoothCurve;

			// A curve with too few control points is swapped for a smoothed rebuild; a longer one
			// is reparametrized in place and kept.
			if (my_fixup_curve(pReplace, out pSmoothCurve))
			{
				vTemp.Add(pSmoothCurve);
				pReplace = pSmoothCurve;
			}
    
			// Step 1: copy BoundStart
			if (eParam == IwSrfParamType.UDirection &&
				bDoMinSide)
			{
				vChCurves.Add(pReplace);
				vChSurfaces.Add(pReplacementEdge.Surface.GetSplineRepresentation());
			}
			else 
			{
				IwCurve pIsoCurve = pUMinBoundary.CreateIsoCurve();
				pOutputTangent27.m_lNumSamples = pIsoCurve.NumberNaturalKnots * 3 + 3;
				pOutputTangent27.m_eCurvatureType = IwCurvatureType.NoCurvature;
    
				IwBSplineSurface pNewTanfield = null;

				IwVector2d uvBinormal = pUMinBoundary.GetUVBinormal();
				pOutputTangent27.CreateIsoDerivativeSurface(pIsoCurve,
													null,
													pOrigSurface,
													uvBinormal,
													dTolerance,
													out pNewTanfield);
				vChSurfaces.Add(pNewTanfield);

				if (my_fixup_curve(pIsoCurve, out pSmoothCurve))
				{
					vTemp.Add(pSmoothCurve);
					pIsoCurve = pSmoothCurve;
				}
				vChCurves.Add(pIsoCurve);
			}

			// Step 2: copy BoundEnd
			if (eParam == IwSrfParamType.VDirection &&
				!bDoMinSide)
			{
				vChCurves.Add(pReplace);
				vChSurfaces.Add(pReplacementEdge.Surface.GetSplineRepresentation());
			}
			else
			{
				IwCurve pIsoCurve = pVMaxBoundary.CreateIsoCurve();
				pOutputTangent27.m_lNumSamples = pIsoCurve.NumberNaturalKnots * 3 + 3;
				pOutputTangent27.m_eCurvatureType = IwCurvatureType.NoCurvature;
    
				IwBSplineSurface pNewTanfield = null;

				IwVector2d uvBinormal = pVMaxBoundary.GetUVBinormal();
				pOutputTangent27.CreateIsoDerivativeSurface(pIsoCurve,
												null,
												pOrigSurface,
												uvBinormal,
												dTolerance,
												out pNewTanfield);
				vChSurfaces.Add(pNewTanfield);

				if (my_fixup_curve(pIsoCurve, out pSmoothCurve))
				{
					vTemp.Add(pSmoothCurve);
					pIsoCurve = pSmoothCurve;
				}
				vChCurves.Add(pIsoCurve);
    
			}

			if (eParam == IwSrfParamType.UDirection &&
				!bDoMinSide)
			{
				vChCurves.Add(pReplace);
				vChSurfaces.Add(pReplacementEdge.Surface.GetSplineRepresentation());
			}
			else
			{
				IwCurve pIsoCurve = pUMaxBoundary.CreateIsoCurve();
				pOutputTangent27.m_lNumSamples = pIsoCurve.NumberNaturalKnots * 3 + 3;
				pOutputTangent27.m_eCurvatureType = IwCurvatureType.NoCurvature;
    
    
				IwBSplineSurface pNewTanfield = null;

				IwVector2d uvBinormal = pUMaxBoundary.GetUVBinormal();
				pOutputTangent27.CreateIsoDerivativeSurface(pIsoCurve,
															null,
															pOrigSurface,
															uvBinormal,
															dTolerance,
															out pNewTanfield);
				vChSurfaces.Add(pNewTanfield);

				if (my_fixup_curve(pIsoCurve, out pSmoothCurve))
				{
					vTemp.Add(pSmoothCurve);
					pIsoCurve = pSmoothCurve;
				}
				vChCurves.Add(pIsoCurve);
			}
    
			if (eParam == IwSrfParamType.VDirection && 
				bDoMinSide)
			{
				vChCurves.Add(pReplace);
				vChSurfaces.Add(pReplacementEdge.Surface.GetSplineRepresentation());
			}
			else 
			{
				IwCurve pIsoCurve = pVMinBoundary.CreateIsoCurve();
				pOutputTangent27.m_lNumSamples = pIsoCurve.NumberNaturalKnots * 3 + 3;
				pOutputTangent27.m_eCurvatureType = IwCurvatureType.NoCurvature;
    
				IwBSplineSurface pNewTanfield = null;

				IwVector2d uvBinormal = pVMinBoundary.GetUVBinormal();
				pOutputTangent27.CreateIsoDerivativeSurface(pIsoCurve,
															null,
															pOrigSurface,
															uvBinormal,
															dTolerance,
															out pNewTanfield);
				vChSurfaces.Add(pNewTanfield);

				if (my_fixup_curve(pIsoCurve, out pSmoothCurve))
				{
					vTemp.Add(pSmoothCurve);
					pIsoCurve = pSmoothCurve;
				}
				vChCurves.Add(pIsoCurve);
			}
    
			// Every boundary, the generated ones included, contributes its tangent field to the
			// blend; four flags match the four curves.
			List<bool> vFlags = new List<bool>();
			vFlags.Add(true);
			vFlags.Add(true);
			vFlags.Add(true);
			vFlags.Add(true);
    
			pFillMaker.CreateBoundaries(vChCurves,
										vChSurfaces,
										vFlags);
    
			pFillMaker.CreateSurfaces(rNewSurfaces);

			// Each resulting surface has U and V exchanged before it is handed back.
			for (int i = 0; i < rNewSurfaces.Count; i++) 
			{
				rNewSurfaces[i].SwapUV();
			}
		}

		//----------------------------------------------------------------------------
		//
		private void SetFixGap(bool bFixGaps,
										double dMaxGapSize)
		{
			// The gap is reset to the 3D tolerance and raised to dMaxGapSize only when fixing is
			// on. With a tolerance of 0.01 and a requested gap of 0.2 the result is 0.2; with
			// fixing off it stays 0.01.
			m_bFixGaps = bFixGaps;
			m_dMaxGapSize = m_d3DTolerance;
			if (m_bFixGaps && m_dMaxGapSize < dMaxGapSize)
			{
				m_dMaxGapSize = dMaxGapSize;
			}
		}

		///
		//  Hacks for passing in 3D & UV curves to a surface edge
		///
		private static void my_fix_gap(IwBSplineCurve p3DCurve,
			IwCurve pUVCurve,
			IwBSplineSurface pTangentField,
			IwOrientationType eOrient,
			IwVector3d rNewEndPnt,
			double dTolerance)
		{
			IwAssert.NotNull(p3DCurve);

			// A reversed boundary has its start moved; a forward one has its end moved.
			bool update_start = false;
			if (eOrient == IwOrientationType.OppositeOrientation)
			{
				update_start = true;
			}
			if (pUVCurve == null) // very simple edit
			{
				p3DCurve.EditEndPoint(rNewEndPnt, update_start, 1e-10);
				return;
			}
			IwExtent1d naturalInterval = pUVCurve.NaturalInterval;

			IwVector3d uvStart;
			uvStart = default;
			pUVCurve.EvaluatePoint(naturalInterval.Min, out uvStart);
			IwVector3d uvEnd;
			uvEnd = default;
			pUVCurve.EvaluatePoint(naturalInterval.Max, out uvEnd);

			// pick the end to edit
			IwVector3d uvEndTrim = uvStart;
			if (update_start == false)
			{
				uvEndTrim = uvEnd;
			}

			var pZeroSurface = pTangentField;
			IwAssert.NotNull(pZeroSurface);
			IwExtent2d uvSurfDomain = pZeroSurface.NaturalUVDomain;
			IwVector2d uvSrfMin = uvSurfDomain.Min;
			IwVector2d uvSrfMax = uvSurfDomain.Max;

			// Figure out points in range
			IwExtent1d uInterval = new IwExtent1d(uvStart.x, uvEnd.x, true);
			IwExtent1d vInterval = new IwExtent1d(uvStart.y, uvEnd.y, true);

			// The UV curve is treated as an iso line: when u barely changes, the field is limited
			// to the curve's v span, and when v barely changes, to its u span. If neither holds,
			// the domain is left unchanged.
			if (uInterval.Length < 1e-10)
			{
				uvSrfMin.y = vInterval.Min;
				uvSrfMax.y = vInterval.Max;
			}
			else if (vInterval.Length < 1e-10)
			{
				uvSrfMin.x = uInterval.Min;
				uvSrfMax.x = uInterval.Max;
			}
			IwExtent2d rReducedDomain = new IwExtent2d(uvSrfMin, uvSrfMax, false);

			// reduce the surface size to preserve surface connectivity
			pZeroSurface.TrimWithDomain(rReducedDomain);

			// now find the parameter(0 or 1) on the surface to edit
			bool bEditU = false;
			// The edited UV end must sit on a corner of the reduced domain within 1e-10 in each
			// coordinate, which picks the first or last control row in U and in V.
			if (System.Math.Abs(uvEndTrim.x - uvSrfMin.x) < 1e-10)
			{
				bEditU = true;
			}
			else if (System.Math.Abs(uvEndTrim.x - uvSrfMax.x) < 1e-10)
			{
				bEditU = false;
			}
			else
			{
				IwAssert.Fails();
			}

			bool bEditV = false;
			if (System.Math.Abs(uvEndTrim.y - uvSrfMin.y) < 1e-10)
			{
				bEditV = true;
			}
			else if (System.Math.Abs(uvEndTrim.y - uvSrfMax.y) < 1e-10)
			{
				bEditV = false;
			}
			else
			{
				IwAssert.Fails();
			}

			IwNurbsSurface pNurbs = pZeroSurface.NurbPointer;

			int nCp = 0;
			if (!bEditU)
			{
				nCp = pNurbs.NumUCtrlPts - 1;
			}

			// assign the edited position at the end point
			if (bEditV)
			{
				// The corner control point moves to the new end point as a non-rational point,
				// which is why its weight is 1.
				pNurbs.SetControlPoint(IwControlPointFormType.NonRational, nCp, 0, rNewEndPnt, 1.0);
			}
			else
			{
				pNurbs.SetControlPoint(IwControlPointFormType.NonRational, nCp, pNurbs.NumVCtrlPts - 1, rNewEndPnt, 1.0);
			}

			// try to edit back onto the old curve - make 10x more accurate

			IwCurve pModCurve = null;
			// Lifts the UV curve back to 3D on the edited field at ten times finer tolerance, and
			// the result then replaces the 3D curve's NURBS data.
			pZeroSurface.LiftCurve(uvSurfDomain,
				pUVCurve,
				naturalInterval,
				dTolerance / 10.0,
				out _, // double realizedTol
				out pModCurve,
				false);

			// copy over the old curve completely(re - using ponts from previous curve).
			IwAssert.NotNull(pModCurve);
			pModCurve.GetNURBS(false).SwapNurbsCurves(p3DCurve);
		}

		//----------------------------------------------------------------------------
		//
		private static void my_test_and_trim_boundaries(List<IwCurve> r3DCurves, double dMaxGapSize)
		{
			// For every pair of curves, finds their closest points. Pairs closer than dMaxGapSize
			// add each curve's parameter to that curve's trim extent and count as one match for
			// each curve.
			int nCurves = r3DCurves.Count;

			using var solutionVectorPool = Obtevia.ObjectPool.CheckoutList<IwSolution>(4, out var vSolns);

			// Step 1: Collect params at various intersections
			List<IwExtent1d> trimIntervals = new List<IwExtent1d>(nCurves);
			List<int> matchcounts = new List<int>(nCurves);
			for (int i = 0; i < nCurves; i++)
			{
				trimIntervals.Add(default(IwExtent1d));
				matchcounts.Add(0);
			}

			for (int i = 0; i < nCurves; i++)
			{
				IwCurve p3DCurve = r3DCurves[i];
				IwExtent1d NaturalInterval1 = p3DCurve.NaturalInterval;
				// The outer curve's extent is kept locally and written back after the inner loop,
				// while the inner curve's extent is written at once because later passes read it.
				IwExtent1d trimInterval1 = trimIntervals[i];

				for (int j = i + 1; j < nCurves; j++)
				{
					IwCurve p3DCurve2 = r3DCurves[j];

					IwExtent1d NaturalInterval2 = p3DCurve2.NaturalInterval;
					IwExtent1d trimInterval2 = trimIntervals[j];

					// A minimizing single-solution solve with a fixed 1e-05 tolerance, independent
					// of the gap size.
					p3DCurve.GlobalCurveSolve(NaturalInterval1, p3DCurve2, NaturalInterval2,
						IwSolverOperationType.Minimize,
						1e-05,
						null, null,
						IwSolutionRequestedType.Single,
						vSolns);

					if (vSolns.Count > 0)
					{
						var soln = vSolns[0];
						if (soln.m_vStart.m_dSolutionValue < dMaxGapSize)
						{
							// found at least one point
							double dVal1 = soln.m_vStart[0];
							double dVal2 = soln.m_vStart[1];

							trimInterval1 = trimInterval1.GetWithAddedValue(dVal1);
							trimInterval2 = trimInterval2.GetWithAddedValue(dVal2);
							trimIntervals[j] = trimInterval2;

							matchcounts[i] += 1;
							matchcounts[j] += 1;
						}
					}
				}

				trimIntervals[i] = trimInterval1;
			}

			// Step 2: trim all boundaries which have matching spatial counterparts
			for (int i = 0; i < nCurves; i++)
			{
				IwBSplineCurve p3DCurve = (IwBSplineCurve)r3DCurves[i];
				IwExtent1d origParamLen = p3DCurve.NaturalInterval;
				IwExtent1d trimParamLen = trimIntervals[i];

				// Every curve must touch at least one other, and its trimmed span must be at least
				// 1e-05 long.
				if (matchcounts[i] == 0)
				{
					IwAssert.Fails(); // curve was disconnected
				}
				if (trimParamLen.Length < 1e-05)
				{
					IwAssert.Fails(); // bad trim
				}

				// A curve is trimmed only when the span lies inside its natural interval without
				// covering it. For example, [0,1] with matches at 0.05 and 0.97 becomes
				// [0.05,0.97].
				if (trimParamLen.IsContainedBy(origParamLen, 1e-10) &&
					!origParamLen.IsContainedBy(trimParamLen, 1e-10)) // we're actually shrinking bounds
				{
					p3DCurve.Trim(ref trimParamLen);
				}
			}
		}

		/// <summary>
		/// Returns true only when it builds a new curve. A non-spline input gives false and null,
		/// as does a curve with 30 or more control points, which is reparametrized by arc length in
		/// place instead.
		/// </summary>
		private static bool my_fixup_curve(IwCurve pReplace, out IwBSplineCurve rNewCurve)
		{
			rNewCurve = null;
			IwBSplineCurve pSmoothCurve = pReplace as IwBSplineCurve;
			if (pSmoothCurve == null)
			{
				return false;
			}

			if (pSmoothCurve.NumberControlPoints < 30)
			{
				// Rebuilds the curve as an approximation with 30 control points, fitted through
				// 200 uniformly parametrized sample points, so 12 input points become 30.
				pSmoothCurve.CurveReconstruction(IwCurveReconstructionType.ApproximatePoints,
					1, // ordertypeW
					false, // closed
					200, // num_pts_for_parametrization
					0.0, // allow_dof_from_2nd_to_end_u_side
					0.0, // allow_dof_from_beg_to_2nd_to_last_u_side
					0.0, // tolerance
					3, // num_fit_pts
					30, // num_cps_generated
					IwCurveParameterizationType.Uniform,
					out rNewCurve);
				return true;
			}

			pSmoothCurve.ReparametrizeWithArcLength();
			return false;
		}
	}

}
