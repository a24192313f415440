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

        /// <summary>
        /// A plane through planePoint with normal planeNormal large enough to cut everything in
        /// the box: centred at the box centre's projection onto the plane, of half size the box's
        /// diagonal (the whole box projects inside it, whatever the normal), at least a unit for
        /// a box of no size. Null for a zero normal.
        /// </summary>
        public static IwPlane CreatePlaneFromBBox(in IwExtent3d bbox, in IwVector3d planePoint, in IwVector3d planeNormal)
        {
            IwVector3d vNormal = planeNormal;
            if (vNormal.Unitize() != IwStatus.Success)
                return null;
            IwVector3d vCenter = bbox.Mid;
            IwVector3d vOnPlane = vCenter - vNormal * (vCenter - planePoint).Dot(vNormal);
            double dSize = bbox.DiagonalVector.Length();
            if (!(dSize > 0.0))
                dSize = 1.0;
            return CreatePlane(vOnPlane, vNormal, dSize);
        }
    }
}
