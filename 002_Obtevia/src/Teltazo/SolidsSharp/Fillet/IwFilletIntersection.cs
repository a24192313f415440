using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;


namespace Teltazo.SolidsSharp.Fillet;

/// <summary>
/// The IwFilletIntersection class is derived from IwAdvSurfaceIntersection and is used to compute 
/// the intersection of two fillet surfaces.
/// </summary>
public partial class IwFilletIntersection : IwAdvSurfaceIntersection
{
	private IwFilletSolver m_rFilletSolver;
	private IwFilletGeom m_pCurrFilletGeom;
	private bool m_bSelfIntersect;
	private bool m_bTracingIntoSingularity;

	///////////////////////////////////////////////
	//          Constructor                      //
	///////////////////////////////////////////////
	public IwFilletIntersection(IwSurface crSurface1, IwExtent2d crUVDomain1, IwSurface crSurface2,
		IwExtent2d crUVDomain2, IwFilletSolver rFilletSolver, IwFilletGeom pCurrFilletGeom) : base(crSurface1, crUVDomain1, crSurface2, crUVDomain2)
	{
		m_rFilletSolver = rFilletSolver;
		m_pCurrFilletGeom = pCurrFilletGeom;
		m_bSelfIntersect = false;	
		m_bDoBoundaryPointOnCurveTest = false;
		SetOperationCategory(IwOperationCategory.FilletIntersection);
	}

	///////////////////////////////////////////////////////////////////////////
	///////////////////////   PRIVATE METHODS  /////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// This makes ComputePointValues a generic geometry function.
	/// </summary>
	internal override bool ComputePointValues(Span<IwVector2d> aUVValues, IwTsectPnt rTsectPnt, IwTsectPnt? pOptPreviousPnt, double? pdStepSize, List<IwTsectPnt> rNewPnts)
	{
		try
		{
			m_rFilletSolver.ComputePointValues(aUVValues, m_vUVDomain[0], m_vUVDomain[1]
				, m_dCurveTraceDirection, rTsectPnt, pOptPreviousPnt);
			// Returning false means the point was computed; any exception from the solver is
			// reported as failure by returning true instead of propagating.
			return false;
		}
		catch
		{
			return true;
		}
	}
	///////////////////////////////////////////////////////////////////////////
	///////////////////////   PRIVATE STATIC METHODS  /////////////////////////
	///////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Checks and sees if the 3d positions of the start and end points of 2 curves are the same
	/// </summary>
	private static bool AreCurvesMatchStartEndPoints(IwCurve crv1, IwCurve crv2, double dTolerance)
	{
		bool aRetVal = false;
		IwExtent1d crvExt1 = crv1.NaturalInterval;
		crv1.EvaluatePoint(crvExt1.Min, out IwVector3d c1StartPnt);
		crv1.EvaluatePoint(crvExt1.Max, out IwVector3d c1EndPnt);

		IwExtent1d crvExt2 = crv2.NaturalInterval;
		crv2.EvaluatePoint(crvExt2.Min, out IwVector3d c2StartPnt);
		crv2.EvaluatePoint(crvExt2.Max, out IwVector3d c2EndPnt);

		double dStartDist = c1StartPnt.DistanceBetween(in c2StartPnt);
		double dEndDist = c1EndPnt.DistanceBetween(in c2EndPnt);

		// Both ends must match within tolerance; a reversed curve with swapped ends does not count
		// as a match.
		if (dStartDist <= dTolerance && dEndDist <= dTolerance)
		{
			aRetVal = true;
		}
		return (aRetVal);
	}
	/// <summary>
	/// This removes TsectPnts at the start (if from start) or at the end (if from end)
	/// whose curve parameter is within tolerance of the neighbouring point. The criteria for being
	/// degenerate is the curve parameter difference since sorted curve parameters are always in ascending order.
	/// </summary>
	private static void RemoveEndClosedParamIsectPnts(List<IwTsectPnt> sPnts, double dTolerance, bool bFromStart)
	{
		// Lists of two or fewer points are left as they are, so the curve's first and last points
		// always survive.
		if (sPnts.Count <= 2)
		{
			return;
		}
		int nOrigPointCount = sPnts.Count;

		if (!bFromStart)
		{
			// Walks downward from the end and removes the lower of each close pair, which keeps
			// the last point; the loop bound is fixed at the original count even as points are
			// removed.
			for (int i = nOrigPointCount - 1; i > 0; i--)
			{
				IwTsectPnt HighPnt = sPnts[i];
				IwTsectPnt LowPnt = sPnts[i - 1];
				double dHighCurveParam = HighPnt.m_dCurveParameter;
				double dLowCurveParam = LowPnt.m_dCurveParameter;
				if ((dHighCurveParam - dLowCurveParam) <= dTolerance)
				{
					// When the close pair is at the front, the point at index 1 is dropped rather
					// than index 0, so the first point is kept.
					if (i - 1 != 0)
					{
						sPnts.RemoveAt(i - 1);
					}
					else
					{
						sPnts.RemoveAt(1);
					}
				}
			}
			return;
		}
		bool bNoMoreClosedParams = false;
		while (!bNoMoreClosedParams && sPnts.Count > 1)
		{
			IwTsectPnt LowPnt = sPnts[0];
			IwTsectPnt HighPnt = sPnts[1];
			double dLowCurveParams = LowPnt.m_dCurveParameter;
			double dHighCurveParams = HighPnt.m_dCurveParameter;
			// Parameters are assumed ascending, so a difference at or below tolerance marks a
			// near-duplicate; index 0 is always kept and index 1 is removed until the gap exceeds
			// tolerance.
			if ((dHighCurveParams - dLowCurveParams) <= dTolerance)
			{
				sPnts.RemoveAt(1);
				continue;
			}
			break;
		}
	}
	private static IwStatus RemoveClosedParametersIsectPntsAtEndSection(List<IwTsectPnt> sPnts)
	{
		int count = sPnts.Count;
		
		// The threshold is one thousandth of the full parameter span, e.g. points from 0 to 5 give
		// 0.005.
		double minDifference = (sPnts[^1].m_dCurveParameter - sPnts[0].m_dCurveParameter) / 1000;
		// The loop count is fixed before removals, so indices are taken from the original count
		// while the list shrinks.
		for (int i = 0; i <= count - 2; ++i)
		{
			var lastIndex = count - 1 - i;
			var secondLastIndex = count - 2 - i;
			var lastParameter = sPnts[lastIndex].m_dCurveParameter;
			var secondLastParameter = sPnts[secondLastIndex].m_dCurveParameter;

			if (Math.Abs(lastParameter - secondLastParameter) < minDifference)
				sPnts.RemoveAt(secondLastIndex);
		}

		return IwStatus.Success;
	}

	///////////////////////////////////////////////////////////////////////////
	///////////////////////   PUBLIC METHODS  //////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Evaluates the line of intersection between the fillet surfaces and a third surface, which are 
	/// approximated by the plane being received.
	/// <para>
	///<b>Parameters :</b><br></br>		
	///  dParameter[in] - parameter of the point at which to evaluate the line of intersection.
	///  crUV0[in]- UV start value of the line on the first surface.
	///  crUV1[in]- UV start value of the line on the second surface.
	///  crLawCurve[in]- 3d guide curve to follow
	///  bLawOrient[in]- Form direction of the 3d guide curve.
	///  crPointCurveInterval[in]- curve interval of the 3d guide curve.
	///  dSurfaceOrientations[in]- orientation information of the surfaces.
	///  rPlaneOrigin[in]- origin of the plane used to approximate the fillet blend.
	///  rPlaneNormal[in]- normal of the plane used to approximate the fillet blend.
	///  rdCurveParam[out]- curve parameter value of the line of intersection at the point of evaluation.
	///  sUVs[out]- UV values of the line of intersection at the point of evaluation.
	/// </para>
	/// </summary>
	internal override void EvaluateLawPoint(double dParameter, IwVector2d crUV0, IwVector2d crUV1
		, IwLawCurve crLawCurve, bool bLawOrient, IwExtent1d crPointCurveInterval
		, Span<double> dSurfaceOrientations, IwVector3d rPlaneOrigin, IwVector3d rPlaneNormal
		, out double rdCurveParam, Span<IwVector2d> sUVs)
	{
		IwTsectPnt rPnt = new IwTsectPnt();
		// The solver fills rPnt; the curve parameter is read back from its first user double.
		m_rFilletSolver.PointOnPlaneSolve(rPlaneOrigin, rPlaneNormal, m_vUVDomain[0], m_vUVDomain[1]
			, crUV0, crUV1, out var blah, rPnt);

		sUVs[0] = rPnt.m_vUVCurvePV[0, 0];
		sUVs[1] = rPnt.m_vUVCurvePV[1, 0];
		rdCurveParam = rPnt.m_adUserDoubles[0];
	}
	///////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////
	/// <summary>
	/// Takes the last traced point, clears the traced curve points and classifies this last point.
	/// rpLastTsectPnt[out] - Last TsectPnt, or null if no point was traced.
	///
	/// Return Values:
	///	IW_TP_SURFACE_BOUNDAY_POINT : Boundary Point
	///	IW_TP_G1_POINT : Point on a tangent break knot of one of the surfaces
	///	IW_TP_INTERIOR_POINT : Interior Point
	///	See IwTerminalPointType.
	/// </summary>
	public IwTerminalPointType GetTerminalPointType(out IwTsectPnt? rpLastTsectPnt)
	{
		// The last point is taken before the traced list is emptied, so the caller still receives
		// it.
		rpLastTsectPnt = m_vCurvePoints.LastNodeInList;

		while (m_vCurvePoints.LastNodeInList is not null)
			m_vCurvePoints.RemoveLast();

		// Both surfaces are checked in turn, and the first boundary or knot hit decides the type.
		for (int i = 0; i <= 1; i++)
		{
			double dMaxUVValue = Math.Max(Math.Abs(m_vUVDomain[i].Min.x), Math.Abs(m_vUVDomain[i].Min.y));
			dMaxUVValue = Math.Max(dMaxUVValue, Math.Abs(m_vUVDomain[i].Max.x));
			dMaxUVValue = Math.Max(dMaxUVValue, Math.Abs(m_vUVDomain[i].Max.y));
			// The tolerance grows with the domain size, e.g. a largest coordinate of 9 gives 1e-10
			// * 10 * 100 = 1e-7.
			double dTolerance = 1e-10 * (1 + dMaxUVValue) * 100;

			if (rpLastTsectPnt is not null)
			{
				// A boundary hit is checked before knots, so a point on both is reported as a
				// boundary point.
				if (m_vUVDomain[i].IsPoint2dOnBoundary(in rpLastTsectPnt.m_vUVCurvePV[i, 0], dTolerance))
				{
					return IwTerminalPointType.IW_TP_SURFACE_BOUNDAY_POINT;
				}
				List<double> adFoundKnotsU = new List<double>();
				List<double> adFoundKnotsV = new List<double>();
				m_cpSurface[i].FindKnotsByMaxContinuity(IwContinuityType.GeometricContinuity1And2, false, adFoundKnotsU, adFoundKnotsV);

				// Scales with the larger side of the domain diagonal, e.g. a largest side of 4
				// gives 2 * 5 * 0.00001 = 1e-4.
				double dKnotTolerance = 2.0 * (m_vUVDomain[i].DiagonalVector.MaxDimension + 1) * 0.00001;
				for (int j = 0; j < adFoundKnotsU.Count; j++)
				{
					if (Math.Abs(rpLastTsectPnt.m_vUVCurvePV[i, 0].x - adFoundKnotsU[j]) < dKnotTolerance)
					{
						return IwTerminalPointType.IW_TP_G1_POINT;
					}
				}
				for (int j = 0; j < adFoundKnotsV.Count; j++)
				{
					if (Math.Abs(rpLastTsectPnt.m_vUVCurvePV[i, 0].y - adFoundKnotsV[j]) < dKnotTolerance)
					{
						return IwTerminalPointType.IW_TP_G1_POINT;
					}
				}
			}
		}
		// This is also the result when no point was traced.
		return IwTerminalPointType.IW_TP_INTERIOR_POINT;
	}

	/// <summary>
	/// Set the boolean whether the intersection is self intersecting or not. If it is self intersecting, the intersection curve wont
	/// be traced into missing singularities.
	/// </summary>
	/// <param name="bIsSelfIntersect">Set if the intersection is self intersecting or not</param>
	public void SetSelfIntersect(bool bIsSelfIntersect)
	{
		m_bSelfIntersect = bIsSelfIntersect;
	}

	public static void my_flush_curve(byte lDimension, List<IwVector3d> rCntrlPoly,
	    List<double> rKnots, List<IwBSplineCurve> crCurves)
	{
	    // An empty knot list adds no curve.
	    if (rKnots.Count == 0)
		return;

	    // Interior knots get multiplicity 3 and the two end knots get 4, which equals degree + 1
	    // for the cubic, so the curve is clamped at its ends.
	    List<int> rMults = new List<int>(Enumerable.Repeat(3, rKnots.Count));

	    rMults[0] = 4;
	    rMults[^1] = 4;

	    IwBSplineCurve pCurve;
	    int nDegree = 3;
	    IwBSplineCurve.CreateCanonical(lDimension, nDegree, rCntrlPoly,
		IwBSplineCurveForm.Unspecified, rMults, rKnots, IwKnotType.UnspecifiedKnots,
		null, null, out pCurve, true);
	    crCurves.Add(pCurve);
	}
}
