/*
 * Fillet surface generator whose cross-section step sets the out curve to null and returns at
 * once, whatever it is given, and whose generator type reads as Unknown.
 */
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Fillet
{
    public partial class IwEiffelTowerCrossSectionFSG : IwFilletSurfaceGenerator
    {
        public IwEiffelTowerCrossSectionFSG()
        {

        }

        /// <summary>
        /// rpCrossSectionCurve comes back null for every input, so a caller that goes on to use the
        /// curve has to test it first.
        /// </summary>
        public override void CreateCrossSection(IwSurface pSurf1, 
                                                IwSurface pSurf2,
                                                IwVector2d? pUV1, 
                                                IwVector2d? pUV2, 
                                                IwVector3d sCenter, 
                                                IwVector3d sP1, 
                                                IwVector3d sP2, 
                                                double dApproximationTol,
                                                out IwCurve rpCrossSectionCurve)
        {
            rpCrossSectionCurve = null;
            return;
        }

        public override IwFilletSurfaceGeneratorType FilletSurfaceGeneratorType => IwFilletSurfaceGeneratorType.Unknown;
    }
}
