using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwPrimitiveCreation
    {
        /// <summary>
        /// The plane tangent to the sphere (origin, radius) whose normal is planeNormal and which
        /// lies on the side the normal points away from: it passes through origin - radius *
        /// unit normal and covers the sphere's silhouette (a square of half size radius). Null for
        /// a zero normal.
        /// </summary>
        public static IwPlane CreatePlaneFromSphere(in IwVector3d origin, double radius, in IwVector3d planeNormal)
        {
            IwVector3d vNormal = planeNormal;
            if (vNormal.Unitize() != IwStatus.Success)
                return null;
            return CreatePlane(origin - vNormal * radius, vNormal, radius);
        }
    }
}
