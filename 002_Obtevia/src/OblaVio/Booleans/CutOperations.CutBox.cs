using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BoundingBoxes;
using OblaVio.Creation;

namespace OblaVio.Booleans
{
    public static partial class CutOperations
    {
        /// <summary>
        /// A box standing on the plane on the side the normal points to, large enough to hold
        /// everything of the polybrep on that side: subtracting it leaves the part on the negative
        /// normal side, and its bottom face lies in the plane, so the faces it leaves behind are
        /// the section of the polybrep with the plane.
        /// </summary>
        /// <param name="polyBrep">The polybrep that is going to be cut.</param>
        /// <param name="pointOnPlane">A point of the cutting plane.</param>
        /// <param name="planeNormal">The plane normal; the box is on the side it points to.</param>
        private static IwPolyBrep GetCutBox(IwPolyBrep polyBrep, IwVector3d pointOnPlane, IwVector3d planeNormal)
        {
            var zAxis = planeNormal;
            zAxis.Unitize();
            // Any direction not parallel to the normal gives the box's in-plane axes.
            var helper = Math.Abs(zAxis.x) < 0.9 ? IwVector3d.UnitX : IwVector3d.UnitY;
            var xAxis = helper - helper.Dot(zAxis) * zAxis;
            xAxis.Unitize();
            var yAxis = zAxis.CrossProduct(xAxis);

            double tol = polyBrep.Tolerance;
            double minX = 0.0, maxX = 0.0, minY = 0.0, maxY = 0.0, maxZ = 0.0;
            var bbox = polyBrep.CalculateBoundingBox();
            double margin = 10.0 * tol;
            if (bbox.HasValue)
            {
                var corners = bbox.Value.GetVertexPoints();
                minX = minY = double.MaxValue;
                maxX = maxY = double.MinValue;
                foreach (var corner in corners)
                {
                    var d = corner - pointOnPlane;
                    double x = d.Dot(xAxis), y = d.Dot(yAxis), z = d.Dot(zAxis);
                    minX = Math.Min(minX, x);
                    maxX = Math.Max(maxX, x);
                    minY = Math.Min(minY, y);
                    maxY = Math.Max(maxY, y);
                    maxZ = Math.Max(maxZ, z);
                }
                // The box reaches well past the brep on every open side, so no face of the brep
                // touches a side face of the box.
                var diagonal = (bbox.Value.Max - bbox.Value.Min).Length();
                margin = Math.Max(margin, 0.1 * diagonal);
            }

            double[] xs = { minX - margin, maxX + margin };
            double[] ys = { minY - margin, maxY + margin };
            double[] zs = { 0.0, Math.Max(maxZ, 0.0) + margin };
            var vertices = new IwVector3d[2, 2, 2];
            for (int i = 0; i < 2; i++)
                for (int j = 0; j < 2; j++)
                    for (int k = 0; k < 2; k++)
                        vertices[i, j, k] = pointOnPlane + xs[i] * xAxis + ys[j] * yAxis + zs[k] * zAxis;

            return PrimitiveCreation.CreatePolyBox(in vertices, tol);
        }

        /// <summary>
        /// Whether every vertex of the poly face lies on the plane within the tolerance.
        /// </summary>
        private static bool IsPolyFaceOnPlane(IwPolyFace face, IwVector3d pointOnPlane, IwVector3d planeNormal, double tol)
        {
            var normal = planeNormal;
            normal.Unitize();
            bool any = false;
            foreach (var vertex in face.EnumerateVertices())
            {
                any = true;
                if (Math.Abs((vertex.Point - pointOnPlane).Dot(normal)) > tol)
                    return false;
            }
            return any;
        }
    }
}
