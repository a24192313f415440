using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet;

public partial class IwFilletIntersection
{
	/// <summary>
	/// Traces the fillet's centre curve through the given points (the surface intersector's
	/// point intersection, on the two offset surfaces, through the solver's ComputePointValues),
	/// then, when the intersection works for a fillet geometry, builds that geometry from the
	/// centre curve and its two UV curves: rails, fillet surface and the rails' trim curves
	/// (IwFilletSolver.MakeFilletGeometry). The outputs are the centre curve, its UV curves on
	/// both surfaces, its type and deviation.
	/// </summary>
	public new void DoPointIntersection(List<IwTsectPnt> crPoints, bool bExtendBeforeStart, bool bExtendAfterEnd,
		IwVector3d? pOptStartDirection, double? pdOpt3DApproximationTol, double? pdOptAngleTolRadians,
		out IwBSplineCurve rp3DCurve, out IwBSplineCurve rpSurface1UVCurve, out IwBSplineCurve rpSurface2UVCurve,
		out IwTsectCurveType reCurveType, out double rdDeviation)
	{
		base.DoPointIntersection(crPoints, bExtendBeforeStart, bExtendAfterEnd, pOptStartDirection, pdOpt3DApproximationTol,
			pdOptAngleTolRadians, out rp3DCurve, out rpSurface1UVCurve, out rpSurface2UVCurve, out reCurveType, out rdDeviation);
		if (m_pCurrFilletGeom != null && rp3DCurve != null && rpSurface1UVCurve != null && rpSurface2UVCurve != null)
		{
			m_rFilletSolver.MakeFilletGeometry(m_pCurrFilletGeom, rp3DCurve, rpSurface1UVCurve, rpSurface2UVCurve, crPoints);
		}
	}

	/// <summary>
	/// Fills the centre-curve point at the UV pair through the fillet solver (its point values,
	/// in this intersection's domains and trace direction, with no previous point); unlike the
	/// intersector's form, a failure is thrown to the caller.
	/// </summary>
	public void ComputePointValues(Span<IwVector2d> aUVValues, IwTsectPnt rTsectPnt)
	{
		m_rFilletSolver.ComputePointValues(aUVValues, m_vUVDomain[0], m_vUVDomain[1], m_dCurveTraceDirection, rTsectPnt, null);
	}
}
