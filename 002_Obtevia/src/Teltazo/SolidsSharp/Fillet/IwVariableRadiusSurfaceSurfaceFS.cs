/*
 * Variable-radius fillet solver between two surfaces that passes every constructor argument
 * unchanged to IwVariableRadiusFS and reports VariableRadiusSurfaceSurface through SolverType.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
	public class IwVariableRadiusSurfaceSurfaceFS : IwVariableRadiusFS
	{
        /// <summary>
        /// Takes a second surface and a second offset orientation alongside the first ones, plus
        /// the center curve and radius law; the body is empty, so all setup happens in the base
        /// constructor.
        /// </summary>
        public IwVariableRadiusSurfaceSurfaceFS(double dApproximationTol, double dAngleTolerance, double dTangencyTolerance,
            IwSurface pSurface,IwSurface pSurface2, double dOffsetOrientation,
            double dOffsetOrientation2, IwCurve pCenterCurve, IwLawCurve rFilletLaw, bool bLawOrientation)
			: base(dApproximationTol, dAngleTolerance, dTangencyTolerance, pSurface,pSurface2, dOffsetOrientation,dOffsetOrientation2, pCenterCurve, rFilletLaw, bLawOrientation)
		{
		}
        public override void GetName(string pcMyName)
        {
            pcMyName = "IwVariableRadiusSurfaceSurfaceFS";
            return ;
        }
        public override IwFilletSolverType SolverType
		{
			get
			{
				return IwFilletSolverType.VariableRadiusSurfaceSurface;
			}
		}
	}
}
