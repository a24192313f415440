using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwPlaneCutter
    {
        /// <summary>
        /// After MergeIntersection has split the brep along the plane, lists what lies on the
        /// side the plane normal points to: faces, edges and vertices beyond the plane by more
        /// than the tolerance (plus the element's own tolerance). Anything on the plane or
        /// behind it stays. A face is judged by its boundary (vertices and points along its
        /// edges) and by surface points inside it, so a face whose whole boundary lies in the
        /// plane (a cap cut at its rim) is still placed by its interior.
        /// </summary>
        public override void Classification(IwBrep pBrepToCut, double d3DTolerance, List<IwFace> rFacesToRemove,
            List<IwEdge> rEdgesToRemove, List<IwVertex> rVerticesToRemove)
        {
            rFacesToRemove.Clear();
            rEdgesToRemove.Clear();
            rVerticesToRemove.Clear();

            var faces = new List<IwFace>();
            pBrepToCut.GetFaces(faces);
            foreach (IwFace face in faces)
            {
                if (IsBeyondPlane(face, d3DTolerance + face.Tolerance))
                {
                    rFacesToRemove.Add(face);
                }
            }

            var edges = new List<IwEdge>();
            pBrepToCut.GetEdges(edges);
            foreach (IwEdge edge in edges)
            {
                double tol = d3DTolerance + edge.Tolerance;
                double minDistance = double.MaxValue;
                for (int i = 0; i <= 4; i++)
                {
                    minDistance = Math.Min(minDistance, SignedDistance(edge.EvaluatePoint(0.25 * i)));
                }
                if (minDistance > tol)
                {
                    rEdgesToRemove.Add(edge);
                }
            }

            var vertices = new List<IwVertex>();
            pBrepToCut.GetVertices(vertices);
            foreach (IwVertex vertex in vertices)
            {
                if (SignedDistance(vertex.Point) > d3DTolerance + vertex.Tolerance)
                {
                    rVerticesToRemove.Add(vertex);
                }
            }
        }

        /// <summary>The distance of the point from the plane, positive on the normal's side.</summary>
        private double SignedDistance(in IwVector3d point)
        {
            return (point - m_vPlanePoint).Dot(m_vPlaneNormal);
        }

        private bool IsBeyondPlane(IwFace face, double tol)
        {
            double maxDistance = double.MinValue;
            double minDistance = double.MaxValue;
            void Add(in IwVector3d point)
            {
                double d = SignedDistance(point);
                maxDistance = Math.Max(maxDistance, d);
                minDistance = Math.Min(minDistance, d);
            }

            foreach (IwEdge edge in face.EnumerateEdges())
            {
                for (int i = 0; i <= 4; i++)
                {
                    Add(edge.EvaluatePoint(0.25 * i));
                }
            }

            // Interior points of the trimmed face on a 5 x 5 grid of its UV domain.
            var surface = face.Surface;
            if (surface != null)
            {
                IwExtent2d domain = face.UVDomain;
                IwPointClass pointClass = default;
                for (int i = 1; i <= 5; i++)
                {
                    for (int j = 1; j <= 5; j++)
                    {
                        IwVector2d uv = domain.Evaluate(i / 6.0, j / 6.0);
                        face.PointClassify(uv, true, true, ref pointClass);
                        if (pointClass.PointClass == IwPointClassType.Face)
                        {
                            Add(surface.EvaluatePoint(uv));
                        }
                    }
                }
            }

            // A face split at the plane lies on one side; should both sides show, the side it
            // reaches farther into decides.
            return maxDistance > tol && maxDistance > -minDistance;
        }
    }
}
