/*
 * Immutable value pairing a curve parameter with the surface UV point of one curve–surface
 * intersection.
 */
using Teltazo.SolidsSharp.Core;

namespace OblaVio.SurfaceAnalysis
{
    public struct SurfaceCurveIntersection
    {
        public readonly double        CurveParam;
        public readonly IwVector2d    SurfaceUV;
        
        public SurfaceCurveIntersection(double curveParam, IwVector2d surfaceUV)
        {
            CurveParam = curveParam;
            SurfaceUV  = surfaceUV;
        }
    }
}
