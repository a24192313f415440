using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
    public partial class IwPolyVertex
    {
        /// <summary>
        /// The average of the normals of the faces around the vertex, each weighted by the face's
        /// corner angle at the vertex; unitized when bUnitize.
        /// </summary>
        public IwVector3d ComputeAverageNormal(bool bUnitize)
        {
            IwVector3d sum = new IwVector3d(0.0, 0.0, 0.0);
            foreach (IwPolyEdge edge in EnumerateStartingEdges())
            {
                IwPolyFace face = edge.PolyFace;
                if (face == null)
                    continue;
                IwVector3d normal = face.GetNormal();
                double angle = edge.CalculatePositiveCCWAngleDeg(normal);
                sum += normal * (angle > 180.0 ? 360.0 - angle : angle);
            }
            if (bUnitize && sum.LengthSquared() > 1e-40)
                sum.Unitize();
            return sum;
        }

        /// <summary>The distance of the vertex from the plane of the face.</summary>
        public double GetFaceDeviation(IwPolyFace face)
        {
            IwVector3d normal = face.GetNormal();
            return Math.Abs((Point - face.GetPoint()).Dot(normal));
        }

        public void UpdateMovedVertex()
        {
            UpdateMovedVertex(false);
        }

        /// <summary>
        /// After the point moved: the faces around the vertex recompute their normal, center and
        /// bound (their tolerance grows to the new plane deviation when bUpdateTolerances), and
        /// with bOptOptimizeGeometry the edges that became shorter than the tolerance are
        /// squeezed into this vertex.
        /// </summary>
        public void UpdateMovedVertex(bool bOptOptimizeGeometry, bool bUpdateTolerances)
        {
            var faces = new List<IwPolyFace>();
            GetPolyFaces(faces);
            foreach (IwPolyFace face in faces)
            {
                face.GetPoint(true);
                face.GetNormal(true, bUpdateTolerances, out _);
                face.ComputeSphereBound(true, out _, out _);
            }
            if (!bOptOptimizeGeometry)
                return;
            for (int guard = PolyEdgesCount(); guard > 0; guard--)
            {
                IwPolyEdge shortEdge = null;
                foreach (IwPolyEdge edge in EnumerateStartingEdges())
                {
                    if (!edge.IsWire() && edge.EndVertex != this && edge.Length() < Math.Max(Tolerance, edge.Tolerance))
                    {
                        shortEdge = edge;
                        break;
                    }
                }
                IwPolyBrep brep = shortEdge?.PolyBrep;
                if (brep == null)
                    break;
                brep.SqueezeEdge(shortEdge, this, false, false);
            }
        }

        /// <summary>
        /// The edge joining this vertex to the other one (starting here; either way unless
        /// bOrientedOnly) and, when there is no edge, a face holding both.
        /// </summary>
        public void FindPolyEdgeOrFaceBetween(IwPolyVertex pOtherVertex, out IwPolyEdge rpEdge, out IwPolyFace rpFace, bool bOrientedOnly = true)
        {
            rpFace = null;
            rpEdge = null;
            foreach (IwPolyEdge edge in EnumerateStartingEdges())
            {
                if (edge.EndVertex == pOtherVertex)
                {
                    rpEdge = edge;
                    return;
                }
            }
            if (!bOrientedOnly)
            {
                FindPolyEdgeBetween(pOtherVertex, out rpEdge);
                if (rpEdge != null)
                    return;
            }
            foreach (IwPolyFace face in FindPolyFacesBetween(pOtherVertex))
            {
                rpFace = face;
                return;
            }
        }
    }
}
