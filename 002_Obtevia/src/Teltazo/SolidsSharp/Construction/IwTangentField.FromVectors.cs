using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwTangentField
    {
        /// <summary>
        /// A tangent field along the curve from the cross tangents at its ends: the ruled surface
        /// from the curve to the curve moved by the tangent blended linearly from the start's to
        /// the end's (so the surface's derivative across is that blended tangent), and on it the
        /// curve's UV curve (the ruled surface's boundary, at the curve's parameterisation).
        /// </summary>
        public static void CreateFromVectors(IwCurve pCurve, IwVector3d crStartTangent, IwVector3d crEndTangent, out IwTangentField rpField)
        {
            IwExtent1d vInterval = pCurve.NaturalInterval;
            const int lSamples = 24;
            var moved = new List<IwVector3d>(lSamples + 1);
            var parameters = new List<double>(lSamples + 1);
            for (int k = 0; k <= lSamples; k++)
            {
                double f = (double)k / lSamples;
                double t = vInterval.Evaluate(f);
                pCurve.EvaluatePoint(t, out IwVector3d p);
                moved.Add(p + crStartTangent * (1.0 - f) + crEndTangent * f);
                parameters.Add(t);
            }
            IwBSplineCurve.InterpolatePoints(moved, parameters, 3, null, null, false, IwCurveParameterizationType.ChordLength,
                out IwBSplineCurve pMovedCurve);
            IwSurface pSurface = IwRuledSurfaceCreator.CreateRuledSurface(pCurve, pMovedCurve, IwSrfParamType.VDirection, 1.0e-10);
            IwExtent2d vDomain = pSurface.NaturalUVDomain;
            // The curve is the ruled surface's v-minimum boundary; its UV line takes the curve's
            // parameterisation.
            IwCurve pUV = IwCurve.CreateLineSegment(2, true, new IwVector3d(vDomain.Min.x, vDomain.Min.y, 0.0),
                new IwVector3d(vDomain.Max.x, vDomain.Min.y, 0.0));
            pUV.EditParameterization(vInterval);
            rpField = new IwTangentField(pUV, pSurface, default, crStartTangent, crEndTangent, vDomain);
        }
    }
}
