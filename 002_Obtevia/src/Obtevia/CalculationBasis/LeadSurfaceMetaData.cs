/*
 * Holds optional reference data for a lead surface: sample points, a reference normal direction, a
 * thickness and a flag that forces a flip.
 */
using Teltazo.SolidsSharp.Core;

namespace Obtevia.CalculationBasis
{
    public struct LeadSurfaceMetaData
    {
        public readonly IwVector3d[] RefSurfaceSamples;

        public readonly IwVector3d? RefNormalDir;

        public readonly double? Thickness;
        
        public readonly bool ForcedFlip;
        
        public LeadSurfaceMetaData(IwVector3d[] optRefSurfaceSamples, IwVector3d? refNormalDir, double? thickness, bool forceFlip = false)
        {
            RefSurfaceSamples = optRefSurfaceSamples;
            RefNormalDir = refNormalDir;
            Thickness = thickness;
            ForcedFlip = forceFlip;
        } 
        /// <summary>
        /// All three optional values are null and ForcedFlip is false.
        /// </summary>
        public static LeadSurfaceMetaData Empty => new LeadSurfaceMetaData(null, null, null);
        
    }
}
