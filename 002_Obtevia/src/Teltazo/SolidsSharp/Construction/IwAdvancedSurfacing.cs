/*
 * Holds surfacing settings and, through MatchContinuityBetweenTwoSurfaces, snaps a boundary of one
 * B-spline surface onto a matching boundary of another. The static entry reads both surfaces'
 * canonical data. It then tries each pairing of edge directions whose control-point counts agree,
 * and within each pairing the first and last boundary rows of both surfaces, calling
 * my_match_continuity until one succeeds. my_match_continuity reads rows through
 * my_get_control_column and compares them forward or reversed within tolerance. It then copies the
 * reference row over the row being fixed and, for G1 or G2, also adjusts the inner rows next to
 * it. Only the second surface's control points change, and they are written back with
 * SetCanonical.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Core;
using System.Linq;


namespace Teltazo.SolidsSharp.Construction {
public partial class IwAdvancedSurfacing
{
	
	
	/// <summary>
	/// Both tolerance constructors start this at Addaptive; the copy constructor takes the source's
	/// value.
	/// </summary>
	public IwSurfaceInterpolationType m_eSurfaceInterpolation;
	/// <summary>
	/// Both tolerance constructors set the rail and profile step counts to 0.
	/// </summary>
	public int m_lNumberRailSteps;

	public int m_lNumberProfileSteps;

	public double m_d3DTolerance;
	/// <summary>
	/// The 2.0 initializer is replaced in every constructor, by the argument, by the source's
	/// value, or by 1.0.
	/// </summary>
	public double m_dG1AngleToleranceDeg = 2.0;
	public double m_dG2RadialTolerance;
	public double m_dG3VectorTolerance;

	public int m_lMaxSubdivisionLevel;

	public int m_lBlendDegree;

	public int m_lRailUsage;

	public int m_lSyncronizeDivisions;

	public bool m_bAutoOrientCurves;

	public bool m_bAutoOrientTangents;

	public int m_lContinuity;

	public bool m_bDivideAtBreaks;
	/// <summary>
	/// The tolerance constructors never assign this, so they keep the 15-degree initializer; only
	/// the copy constructor and SetCurveAngleTolerance change it.
	/// </summary>
	public double m_dCurveAngleToleranceDeg = 15.0;
	
	/// <summary>
	/// Stores the four tolerances as given and sets the step counts, rail usage and division sync
	/// to 0, the subdivision limit to 6 and the blend degree to 1; the bool flags and m_lContinuity
	/// stay at their defaults of false and 0.
	/// </summary>
	public IwAdvancedSurfacing( double d3DTolerance, double dG1AngleToleranceDeg, double dG2RadialTolerance,double dG3VectorTolerance)  {
		m_d3DTolerance = d3DTolerance;
		m_dG1AngleToleranceDeg = dG1AngleToleranceDeg;
		m_dG2RadialTolerance = dG2RadialTolerance;
		m_dG3VectorTolerance = dG3VectorTolerance;
		m_lNumberRailSteps = 0;
		m_lNumberProfileSteps = 0;
		m_eSurfaceInterpolation = IwSurfaceInterpolationType.Addaptive;
		m_lMaxSubdivisionLevel = 6;
		m_lBlendDegree = 1;
		m_lRailUsage = 0;
		m_lSyncronizeDivisions = 0;
}
	/// <summary>
	/// Copies all sixteen settings fields from crSource, including those the tolerance constructors
	/// leave at their defaults.
	/// </summary>
	public IwAdvancedSurfacing( IwAdvancedSurfacing crSource)  {
		m_eSurfaceInterpolation = crSource.m_eSurfaceInterpolation;
		m_lNumberRailSteps = crSource.m_lNumberRailSteps;
		m_lNumberProfileSteps = crSource.m_lNumberProfileSteps;
		m_d3DTolerance = crSource.m_d3DTolerance;
		m_dG1AngleToleranceDeg = crSource.m_dG1AngleToleranceDeg;
		m_dG2RadialTolerance = crSource.m_dG2RadialTolerance;
		m_dG3VectorTolerance = crSource.m_dG3VectorTolerance;
		m_lMaxSubdivisionLevel = crSource.m_lMaxSubdivisionLevel;
		m_lBlendDegree = crSource.m_lBlendDegree;
		m_lRailUsage = crSource.m_lRailUsage;
		m_lSyncronizeDivisions = crSource.m_lSyncronizeDivisions;
		m_bAutoOrientCurves = crSource.m_bAutoOrientCurves;
		m_bAutoOrientTangents = crSource.m_bAutoOrientTangents;
		m_lContinuity = crSource.m_lContinuity;
		m_bDivideAtBreaks = crSource.m_bDivideAtBreaks;
		m_dCurveAngleToleranceDeg = crSource.m_dCurveAngleToleranceDeg;
}
	/// <summary>
	/// Same defaults as the four-tolerance constructor, but with a 1-degree G1 angle and zero G2
	/// and G3 tolerances.
	/// </summary>
	public IwAdvancedSurfacing( double d3DTolerance)  {
		m_d3DTolerance = d3DTolerance;
		m_dG1AngleToleranceDeg = 1.0;
		m_dG2RadialTolerance = 0.0;
		m_dG3VectorTolerance = 0.0;
		m_lNumberRailSteps = 0;
		m_lNumberProfileSteps = 0;
		m_eSurfaceInterpolation = IwSurfaceInterpolationType.Addaptive;
		m_lMaxSubdivisionLevel = 6;
		m_lBlendDegree = 1;
		m_lRailUsage = 0;
		m_lSyncronizeDivisions = 0;
}
	
#region  private_non_interface_functions

/// <summary>
/// Control points are stored U-major, with point (u, v) at u * lNumV + v. A UDirection column fixes
/// v = lColumnIndex and walks u, giving lNumU points; a VDirection column fixes u = lColumnIndex
/// and walks v, giving lNumV points. With lNumU = 3 and lNumV = 4, UDirection column 2 reads
/// indices 2, 6 and 10. rColumnPts is cleared first, but pOptColumnWeights is only appended to, and
/// only when both weight lists are non-null.
/// </summary>
private static void my_get_control_column(List<IwVector3d> rControlPts, int lNumU, int lNumV, IwSrfParamType eSurfColumnType, int lColumnIndex, List<IwVector3d> rColumnPts, List<double> pOptWeights, List<double> pOptColumnWeights) {
		rColumnPts.Clear();
		if ((eSurfColumnType == IwSrfParamType.UDirection)) {
			for (int n = 0; (n < lNumU); n += 1) {
				int lPtIndex = ((n * lNumV) 
							+ lColumnIndex);
				rColumnPts.Add(rControlPts[lPtIndex]);
				if (((pOptWeights != null) 
							&& (pOptColumnWeights != null))) {
					pOptColumnWeights.Add(pOptWeights[lPtIndex]);
				}
			}
		}
		else {
			for (int n = 0; (n < lNumV); n += 1) {
				int lPtIndex = ((lColumnIndex * lNumV) 
							+ n);
				rColumnPts.Add(rControlPts[lPtIndex]);
				if (((pOptWeights != null) 
							&& (pOptColumnWeights != null))) {
					pOptColumnWeights.Add(pOptWeights[lPtIndex]);
				}
			}
		}
		
	}
	/// <summary>
	/// Inverse of my_get_control_column with the same index layout: writes rColumnPts[n] back into
	/// the grid, so rColumnPts needs at least lNumU or lNumV entries for the chosen direction.
	/// </summary>
	private static void my_set_control_column(List<IwVector3d> rControlPts, int lNumU, int lNumV, IwSrfParamType eSurfColumnType, int lColumnIndex, List<IwVector3d> rColumnPts) {
		if ((eSurfColumnType == IwSrfParamType.UDirection)) {
			for (int n = 0; (n < lNumU); n += 1) {
				int lPtIndex = ((n * lNumV) 
							+ lColumnIndex);
				rControlPts[lPtIndex] = rColumnPts[n];
			}
		}
		else {
			for (int n = 0; (n < lNumV); n += 1) {
				int lPtIndex = ((lColumnIndex * lNumV) 
							+ n);
				rControlPts[lPtIndex] = rColumnPts[n];
			}
		}
		
	}
	/// <summary> 
	///  NOTE: as position and tolerance are checked, the weights will be checked for being the same too. 
	/// </summary> 
	private static bool my_match_continuity(IwCrossBoundaryType eContinuity, List<IwVector3d> rControlPts, List<double> pOptWeights, int lNumU, int lNumV, IwSrfParamType eSurfColumnType, int lColumnIndex, List<IwVector3d> rControlPts2, List<double> pOptWeights2, int lNumU2, int lNumV2, IwSrfParamType eSurfColumnType2, int lColumnIndex2, double dTol) {
		// get the aray to be fixed 
		List<IwVector3d> rArray2 = new List<IwVector3d>();
		List<IwVector3d> rArray = new List<IwVector3d>();
		// These weight lists stay empty when the matching weight input is null, and are then never
		// indexed.
		List<double> pOptWeightArray2 = new List<double>();
		List<double> pOptWeightArray = new List<double>();
		my_get_control_column(rControlPts2, lNumU2, lNumV2, eSurfColumnType2, lColumnIndex2, rArray2, pOptWeights2, pOptWeightArray2);
		// get the reference array 
		my_get_control_column(rControlPts, lNumU, lNumV, eSurfColumnType, lColumnIndex, rArray, pOptWeights, pOptWeightArray);
		// check to see if the reference array, when matched to the array 
		//        to be fixed in forward or reverse order, falls within 
		//        the tolerance. 
		bool bReverse = false;
		// Both rows must hold lCount points, since rArray is indexed up to lCount - 1; the caller
		// only pairs directions whose counts agree.
		int lCount = rArray2.Count;
		for (int n = 0; n < lCount; n += 1) {
			IwVector3d rControl2 = rArray2[n];
			IwVector3d rControl = rArray[n];
			IwVector3d rControlOther = rArray[((lCount - 1) - n)];
			double dWeight = 1.0;
			double dWeight2 = 1.0;
			double dWeightOther2 = 1.0;
			if ((pOptWeights != null)) {
				dWeight = pOptWeightArray[n];
			}
			if ((pOptWeights2 != null)) {
				dWeight2 = pOptWeightArray2[n];
				dWeightOther2 = pOptWeightArray2[((lCount - 1) - n)];
			}
			// The direction is decided once, at n = 0: if the first point to fix lies within dTol
			// of the last reference point, the whole row is compared reversed. This wins even when
			// the forward pairing would also fit.
			if (((n == 0) 
						&& (rControl2.DistanceBetween(rControlOther) < dTol))) {
				bReverse = true;
			}
			if ((bReverse == false)) {
				// Weights use a much tighter bound of dTol / 1000, so dTol = 0.01 allows a weight
				// difference of only 0.00001. Any failing point returns false before anything is
				// written, leaving rControlPts2 untouched.
				if (((rControl2.DistanceBetween(rControl) > dTol) 
							|| (System.Math.Abs((dWeight - dWeight2)) > (dTol / 1000.0)))) {
					return false;
				}
			}
			else {
				// In reversed mode, positions pair fix n with reference lCount - 1 - n, while
				// weights pair reference n with fix lCount - 1 - n; over the whole loop both cover
				// the same pairs.
				if (((rControl2.DistanceBetween(rControlOther) > dTol) 
							|| (System.Math.Abs((dWeight - dWeightOther2)) > (dTol / 1000.0)))) {
					return false;
				}
			}
		}
		// Replaces the row being fixed with the exact reference points, in the detected order, so
		// the shared boundary coincides exactly rather than within tolerance. Only positions are
		// copied; the second surface's weights are not touched.
		for (int n = 0; (n < lCount); n += 1) {
			if ((bReverse == false)) {
				rArray2[n] = rArray[n];
			}
			else {
				rArray2[n] = rArray[((lCount - 1) - n)];
			}
		}
		my_set_control_column(rControlPts2, lNumU2, lNumV2, eSurfColumnType2, lColumnIndex2, rArray2);
		// return early if we only had to worry about geometric continuity -- 
		//       all matching is done. 
		if ((eContinuity == IwCrossBoundaryType.GeometricContinuity0)) {
			return true;
		}
		// Picks the reference surface's row next to its boundary: row 1 for a first boundary, or
		// the second-to-last row when the boundary is the last one (lNumU - 1 for VDirection,
		// lNumV - 1 for UDirection).
		int lIndex = 1;
		if (((eSurfColumnType == IwSrfParamType.VDirection) 
					&& (lColumnIndex == (lNumU - 1)))) {
			lIndex = (lNumU - 2);
		}
		else {
			if (((eSurfColumnType == IwSrfParamType.UDirection) 
						&& (lColumnIndex == (lNumV - 1)))) {
				lIndex = (lNumV - 2);
			}
		}
		List<IwVector3d> rTanArray1 = new List<IwVector3d>();
		my_get_control_column(rControlPts, lNumU, lNumV, eSurfColumnType, lIndex, rTanArray1, null, null);
		// Reversing keeps the inner reference row in the same order as the boundary now stored in
		// rArray2.
		if ((bReverse == true)) {
			rTanArray1.Reverse();
		}
		IwVector3d rRefTan = default(IwVector3d);
		my_compute_column_plane_normal(rTanArray1, lCount, out rRefTan);
		IwVector3d rTanVec = default(IwVector3d);
		my_compute_column_plane_normal(rArray2, lCount, out rTanVec);
		// bParallel compares the normals that my_compute_column_plane_normal gives for the
		// reference inner row and for the new boundary, with tolerance 0.1; it decides whether
		// more than one inner row of the second surface is adjusted.
		bool bParallel = false;
		if (rTanVec.IsParallelTo(rRefTan, 0.1)) {
			bParallel = true;
		}
		lIndex = 1;
		
		// Walks inward from the second surface's boundary: upward from row 1, or downward from the
		// second-to-last row when the boundary is the last row.
		int lDelta = 1;
		if (((eSurfColumnType2 == IwSrfParamType.VDirection) 
					&& (lColumnIndex2 == (lNumU2 - 1)))) {
			lIndex = (lNumU2 - 2);
			lDelta = -1;
		}
		else {
			if (((eSurfColumnType2 == IwSrfParamType.UDirection) 
						&& (lColumnIndex2 == (lNumV2 - 1)))) {
				lIndex = (lNumV2 - 2);
				lDelta = -1;
			}
		}
		
		List<IwVector3d> rTanArray2 = new List<IwVector3d>(lCount);
		int lMaxIters = 0;
		// At most 7 inner rows are processed, stopping before the far edge row of a surface with
		// fewer rows than that.
		int lNumRows2 = (eSurfColumnType2 == IwSrfParamType.UDirection) ? lNumV2 : lNumU2;
		// Each pass reads inner row lIndex, calls my_fix_control_column with lMaxIters counting 0,
		// 1, 2 and so on, then writes rArray2 into row lIndex. Without parallel normals it stops
		// after one row. Example: with lNumRows2 = 5, boundary 0 gives rows 1, 2 and 3 and stops
		// at 4; boundary 4 gives rows 3, 2 and 1 and stops at 0.
		for (int n = 0; (n < 7); n += 1) {
			rTanArray2.Clear();
			my_get_control_column(rControlPts2, lNumU2, lNumV2, eSurfColumnType2, lIndex, rTanArray2, null, null);
			my_fix_control_column(rTanArray1, rArray2, rTanArray2, lCount, lMaxIters);
			lMaxIters = (lMaxIters + 1);
			my_set_control_column(rControlPts2, lNumU2, lNumV2, eSurfColumnType2, lIndex, rArray2);
			lIndex = (lIndex + lDelta);
			if ((!bParallel) || (lIndex <= 0) || (lIndex >= (lNumRows2 - 1))) {
				break;
			}
		}
		return true;
	}
	#endregion
/// <summary>
/// These Set methods store their argument without any range check.
/// </summary>
public void SetNumberRailSteps(int lNumSteps) {
	m_lNumberRailSteps = lNumSteps;
}
public void SetNumberProfileSteps(int lNumSteps) {
	m_lNumberProfileSteps = lNumSteps;
}
public void SetSurfaceInterpolation(IwSurfaceInterpolationType eSIType) {
	m_eSurfaceInterpolation = eSIType;
}
public void SetBlendDegree(int lBlendDegree) {
	m_lBlendDegree = lBlendDegree;
}
public void SetAutoOrientCurves(bool bAutoOrient) {
	m_bAutoOrientCurves = bAutoOrient;
}
public void SetAutoOrientTangents(bool bAutoOrient) {
	m_bAutoOrientTangents = bAutoOrient;
}
public void SetRailUsage(int lRailUsage) {
	m_lRailUsage = lRailUsage;
}
public void SetSyncronizeDivisions(int lDivisions) {
	m_lSyncronizeDivisions = lDivisions;
}
public void SetContinuity(int lContinuity) {
	m_lContinuity = lContinuity;
}
public void SetDivideAtBreaks(bool bDivideAtBreaks) {
	m_bDivideAtBreaks = bDivideAtBreaks;
}
public void SetCurveAngleTolerance(double dCurveAngleTolDeg) {
	m_dCurveAngleToleranceDeg = dCurveAngleTolDeg;
}
public void SetMaxSubdivisionLevel(int lMaxSubDiv) {
	m_lMaxSubdivisionLevel = lMaxSubDiv;
}

/// <summary>
/// Requires cpSurface and pSurfaceToFix to share a boundary row of equal point count, within
/// dPntToPntTol. Only pSurfaceToFix is changed: its matched boundary row takes cpSurface's points
/// and, for G1 or G2, the inner rows beside it are adjusted too.
/// </summary>
public static void MatchContinuityBetweenTwoSurfaces(IwBSplineSurface cpSurface, IwBSplineSurface pSurfaceToFix, IwCrossBoundaryType eContinuity, double dPntToPntTol) {
		// G0 requires both surfaces to be rational or both non-rational; G1 and G2 pass with no
		// rationality check; any other type reports through IwAssert.Fails.
		switch (eContinuity) {
			case IwCrossBoundaryType.GeometricContinuity0:
				if ((cpSurface.IsRational() != pSurfaceToFix.IsRational())) {
					IwAssert.Fails();
				}
				break;
			case IwCrossBoundaryType.GeometricContinuity1:
			case IwCrossBoundaryType.GeometricContinuity2:
				break;
			default:
				IwAssert.Fails();
				break;
		}
		int lNumU = cpSurface.GetNumberControlPoints(IwSrfParamType.UDirection);
		int lNumV = cpSurface.GetNumberControlPoints(IwSrfParamType.VDirection);
		int lNumU2 = pSurfaceToFix.GetNumberControlPoints(IwSrfParamType.UDirection);
		int lNumV2 = pSurfaceToFix.GetNumberControlPoints(IwSrfParamType.VDirection);
		// Reports a failure only when all four count pairings differ, for example 4 by 6 against 5
		// by 7.
		if ((((lNumU != lNumU2) 
					&& (lNumU != lNumV2)) 
					&& ((lNumV != lNumU2) 
					&& (lNumV != lNumV2)))) {
			IwAssert.Fails();
		}
		
		int lUDegree1, lVDegree1;
		List<IwVector3d> rControlPts1 = new List<IwVector3d>();
		List<double> rCtrlPtWeights = new List<double>();
		List<double> rUDistinctKnots1 = new List<double>();
		List<double> rVDistinctKnots1 = new List<double>();
		List<int> rUMultiplicities1 = new List<int>();
		List<int> rVMultiplicities1 = new List<int>();
		IwKnotType rCanonicalType;
		cpSurface.GetCanonical(out lUDegree1, out lVDegree1, rControlPts1, rUMultiplicities1, rVMultiplicities1, rUDistinctKnots1, rVDistinctKnots1, out rCanonicalType, rCtrlPtWeights);
		// get the surface to be fixed.     
		int lUDegree2, lVDegree2;
		List<IwVector3d> rControlPts2 = new List<IwVector3d>();
		List<double> rCtrlPtWeights2 = new List<double>();
		List<double> rUDistinctKnots2 = new List<double>();
		List<double> rVDistinctKnots2 = new List<double>();
		List<int> rUMultiplicities2 = new List<int>();
		List<int> rVMultiplicities2 = new List<int>();
		IwKnotType rCanonicalType2;
		pSurfaceToFix.GetCanonical(out lUDegree2, out lVDegree2, rControlPts2, rUMultiplicities2, rVMultiplicities2, rUDistinctKnots2, rVDistinctKnots2, out rCanonicalType2, rCtrlPtWeights2);
		
		// if the surface is rational we need to pass the control weights in.       
		List<double> rUDistinctKnots = null;
		List<double> rVDistinctKnots = null;
		if ((cpSurface.IsRational() == true)) {
			rUDistinctKnots = rCtrlPtWeights;
			rVDistinctKnots = rCtrlPtWeights2;
		}
		
		// compare the corners of both surfaces 
		bool bMatch = false;
		// Reference boundaries are UDirection rows 0 and lNumV - 1; fix boundaries are UDirection
		// rows 0 and lNumV2 - 1.
		if ((lNumU == lNumU2)) {
			// Check corners U0V0 
			int lColumnIndex = 0;
			int lColumnIndex2 = 0;
			if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.UDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.UDirection, lColumnIndex2, dPntToPntTol)) {
				bMatch = true;
			}
			if ((bMatch == false)) {
				// U0 * V1 
				lColumnIndex = 0;
				lColumnIndex2 = (lNumV2 - 1);
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.UDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.UDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
			if ((bMatch == false)) {
				// U1 * V0 
				lColumnIndex = (lNumV - 1);
				lColumnIndex2 = 0;
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.UDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.UDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
			if ((bMatch == false)) {
				// U1 * V1 
				lColumnIndex = (lNumV - 1);
				lColumnIndex2 = (lNumV2 - 1);
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.UDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.UDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
		}
		
		// Fix boundaries switch to VDirection rows 0 and lNumU2 - 1, each read as lNumV2 points.
		if ((bMatch == false) 
					&& (lNumU == lNumV2)) {
			// Check corners U0V0 
			int lColumnIndex = 0;
			int lColumnIndex2 = 0;
			if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.UDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.VDirection, lColumnIndex2, dPntToPntTol)) {
				bMatch = true;
			}
			if ((bMatch == false)) {
				// U0 * V1 
				lColumnIndex = 0;
				lColumnIndex2 = (lNumU2 - 1);
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.UDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.VDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
			if ((bMatch == false)) {
				// U1 * V0 
				lColumnIndex = (lNumV - 1);
				lColumnIndex2 = 0;
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.UDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.VDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
			if ((bMatch == false)) {
				// U1 * V1 
				lColumnIndex = (lNumV - 1);
				lColumnIndex2 = (lNumU2 - 1);
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.UDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.VDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
		}
		
		// Reference boundaries switch to VDirection rows 0 and lNumU - 1, each read as lNumV
		// points.
		if ((bMatch == false) 
					&& (lNumV == lNumU2)) {
			// Check corners U0V0 
			int lColumnIndex = 0;
			int lColumnIndex2 = 0;
			if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.VDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.UDirection, lColumnIndex2, dPntToPntTol)) {
				bMatch = true;
			}
			if ((bMatch == false)) {
				// U0 * V1 
				lColumnIndex = 0;
				lColumnIndex2 = (lNumV2 - 1);
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.VDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.UDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
			if ((bMatch == false)) {
				// U1 * V0 
				lColumnIndex = (lNumU - 1);
				lColumnIndex2 = 0;
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.VDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.UDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
			if ((bMatch == false)) {
				// U1 * V1 
				lColumnIndex = (lNumU - 1);
				lColumnIndex2 = (lNumV2 - 1);
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.VDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.UDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
		}
		
		// Both sides are VDirection here, so both boundary indices range over the U rows.
		if (((bMatch == false) 
					&& (lNumV == lNumV2))) {
			// Check corners U0V0 
			int lColumnIndex = 0;
			int lColumnIndex2 = 0;
			if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.VDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.VDirection, lColumnIndex2, dPntToPntTol)) {
				bMatch = true;
			}
			if ((bMatch == false)) {
				// U0 * V1 
				lColumnIndex = 0;
				lColumnIndex2 = (lNumU2 - 1);
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.VDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.VDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
			if ((bMatch == false)) {
				// U1 * V0 
				lColumnIndex = (lNumU - 1);
				lColumnIndex2 = 0;
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.VDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.VDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
			if ((bMatch == false)) {
				// U1 * V1 
				lColumnIndex = (lNumU - 1);
				lColumnIndex2 = (lNumU2 - 1);
				if (my_match_continuity(eContinuity, rControlPts1, rUDistinctKnots, lNumU, lNumV, IwSrfParamType.VDirection, lColumnIndex, rControlPts2, rVDistinctKnots, lNumU2, lNumV2, IwSrfParamType.VDirection, lColumnIndex2, dPntToPntTol)) {
					bMatch = true;
				}
			}
		}
		
		// If no boundary matched in any pairing, this reports through IwAssert.Fails; rControlPts2
		// then still holds the surface's original points.
		if ((bMatch == false)) {
			IwAssert.Fails();
		}
		// The weights of the surface being fixed are written back whenever it is rational.
		pSurfaceToFix.SetCanonical(lUDegree2, lVDegree2, rControlPts2, rUMultiplicities2, rVMultiplicities2, rUDistinctKnots2, rVDistinctKnots2, rCanonicalType2, (pSurfaceToFix.IsRational() ? rCtrlPtWeights2 : null));
	}
}
}
