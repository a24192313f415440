using System.Collections.Generic;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    public partial class IwEiffelTowerCrossSectionFSG
    {
        /// <summary>
        /// The tower-shaped fillet: its sections curve inwards like the tower's legs, each a
        /// quadratic from the rail 1 point to the rail 2 point with the ball's centre as middle
        /// control point, taken at the rails' knots (at least four) and skinned along the rails.
        /// </summary>
        public override void CreateSurface(IwFilletSolver rFilletSolver, IwBSplineCurve pCenterLine, IwBSplineCurve pRail1Curve,
            IwBSplineCurve pRail2Curve, List<IwTsectPnt> crFilletPoints, IwSurface pSurf1, IwCurve pUV1, IwSurface pSurf2,
            IwCurve pUV2, out IwBSplineSurface rpFilletSurface)
        {
            var parameters = new List<double>();
            pRail1Curve.GetKnots(parameters);
            IwExtent1d vInterval = pRail1Curve.NaturalInterval;
            if (parameters.Count < 4)
            {
                parameters.Clear();
                for (int k = 0; k <= 3; k++)
                {
                    parameters.Add(vInterval.Evaluate(k / 3.0));
                }
            }
            var sections = new List<IwBSplineCurve>(parameters.Count);
            foreach (double t in parameters)
            {
                pRail1Curve.EvaluatePoint(t, out IwVector3d p1);
                pRail2Curve.EvaluatePoint(t, out IwVector3d p2);
                pCenterLine.EvaluatePoint(t, out IwVector3d c);
                IwBSplineCurve.CreateCanonical(3, 2, new List<IwVector3d> { p1, c, p2 }, IwBSplineCurveForm.Unspecified,
                    new List<int> { 3, 3 }, new List<double> { 0.0, 1.0 }, IwKnotType.UnspecifiedKnots, null, null,
                    out IwBSplineCurve pSection);
                sections.Add(pSection);
            }
            var spare = new IwBSplineSurface[2];
            IwBSplineSurface.CreateSkinnedSurface(sections, true, IwSrfParamType.UDirection, rFilletSolver.ApproximationTol, null, null,
                false, parameters, spare, out rpFilletSurface);
        }
    }
}
