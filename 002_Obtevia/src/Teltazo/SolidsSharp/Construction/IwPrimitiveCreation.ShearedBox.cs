using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwPrimitiveCreation
    {
        /// <summary>
        /// Creates in the region a box with a corner at crOrigin whose edges run along the three
        /// axes with the given lengths (axes that are not orthogonal give a sheared box). Each of
        /// the six faces is a plane bounded by four lines running counterclockwise about its
        /// outward normal (left-handed axes are made right-handed by exchanging the first two);
        /// the faces are then sewn along their common edges into one closed shell. With a tag ID
        /// the new topology is tagged in order.
        /// </summary>
        private void CreateShearedBox(double dLength, double dWidth, double dHeight, in IwVector3d crOrigin,
            IwVector3d vXAxis, IwVector3d vYAxis, IwVector3d vZAxis)
        {
            IwAssert.NotNull(m_pRegion);
            IwAssert.IsTrue(dLength > 0.0 && dWidth > 0.0 && dHeight > 0.0);
            vXAxis = vXAxis.Unit();
            vYAxis = vYAxis.Unit();
            vZAxis = vZAxis.Unit();
            if (vXAxis.CrossProduct(vYAxis).Dot(vZAxis) < 0.0)
            {
                (vXAxis, vYAxis) = (vYAxis, vXAxis);
                (dLength, dWidth) = (dWidth, dLength);
            }
            IwVector3d vOrigin = crOrigin;
            IwVector3d Corner(int ix, int iy, int iz) =>
                vOrigin + vXAxis * (ix * dLength) + vYAxis * (iy * dWidth) + vZAxis * (iz * dHeight);

            IwBrep pBrep = m_pRegion.Brep;
            bool bEditing = pBrep.EditingEnabled;
            pBrep.EditingEnabled = true;
            try
            {
                IwVector3d vX = vXAxis * dLength, vY = vYAxis * dWidth, vZ = vZAxis * dHeight;
                // Corner and the two sides whose cross product points out of the box.
                MakeParallelogramFace(pBrep, Corner(0, 0, 0), vY, vX);
                MakeParallelogramFace(pBrep, Corner(0, 0, 1), vX, vY);
                MakeParallelogramFace(pBrep, Corner(0, 0, 0), vX, vZ);
                MakeParallelogramFace(pBrep, Corner(0, 1, 0), vZ, vX);
                MakeParallelogramFace(pBrep, Corner(0, 0, 0), vZ, vY);
                MakeParallelogramFace(pBrep, Corner(1, 0, 0), vY, vZ);
                pBrep.SewFaces(pBrep.Tolerance, out _, out _, out _, out _);
            }
            finally
            {
                pBrep.EditingEnabled = bEditing;
            }
            if (m_lTagID != 0)
            {
                pBrep.TagBrepOrdinally(m_lTagID);
            }
        }

        /// <summary>
        /// A planar face on the parallelogram corner, corner + a, corner + a + b, corner + b, its
        /// normal along a x b: a plane with x along a and y along b made orthogonal to it, bounded
        /// by the four sides in that order.
        /// </summary>
        private void MakeParallelogramFace(IwBrep pBrep, IwVector3d vCorner, IwVector3d vA, IwVector3d vB)
        {
            IwVector3d vPlaneX = vA.Unit();
            IwVector3d vPlaneY = (vB - vPlaneX * vB.Dot(vPlaneX)).Unit();
            var corners = new[] { vCorner, vCorner + vA, vCorner + vA + vB, vCorner + vB };
            var builder = new IwExtent2dBuilder();
            foreach (IwVector3d p in corners)
            {
                IwVector3d d = p - vCorner;
                builder.AddPoint(new IwVector2d(d.Dot(vPlaneX), d.Dot(vPlaneY)));
            }
            IwExtent2d domain = builder.ToExtent().Value;
            var plane = new IwPlane(vCorner, vPlaneX, vPlaneY, new IwVector2d(1.0, 1.0), domain);

            var curves = new List<IwCurve>(4);
            var orientations = new List<IwOrientationType>(4);
            for (int i = 0; i < 4; i++)
            {
                IwVector3d vFrom = corners[i];
                IwVector3d vSide = corners[(i + 1) % 4] - vFrom;
                curves.Add(new IwLine(vFrom, vSide.Unit(), new IwExtent1d(0.0, 1.0), vSide.Length(), 3));
                orientations.Add(IwOrientationType.SameOrientation);
            }
            pBrep.MakeFaceWithCurves(m_pRegion, new List<int> { 4 }, curves, null, orientations, new List<IwVector3d>(),
                plane, plane.NaturalUVDomain, IwOrientationType.SameOrientation, out _, out _, out _);
        }
    }
}
