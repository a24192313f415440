using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;

namespace Obtevia.GeometryOperations
{
    internal static class Utils
    {
        /// <summary>
        /// Returns the surface of the face together with the uv domain bounded by its trim curves
        /// </summary>
        public static (IwSurface, IwExtent2d?) GetTightBounds(Face f)
        {
            // Trimmed faces give their surface with the uv box of the trim curves; poly faces give
            // a fitted plane with its full natural domain; any other kind gives (null, null).
            switch (f.Get())
            {
                case Teltazo.SolidsSharp.Brep.IwFace face:
                    face.CalculateUVDomainFromTrimCurves(out IwExtent2d domain);
                    return (face.Surface, domain);
                case IwPolyFace polyFace:
                    IwPlane plane = PolyTopologyAnalysis.GetPlaneFromPolyFace(polyFace, true);
                    return (plane, plane.NaturalUVDomain);
                default:
                    return (null, null);
            }
        }
    }
}
