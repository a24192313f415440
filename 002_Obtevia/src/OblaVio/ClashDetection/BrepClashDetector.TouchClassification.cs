using System;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepAnalysis;

namespace OblaVio.ClashDetection
{
    internal partial class BrepClashDetector
    {
        /// <summary>
        /// True when the direction, taken from the vertex, points into the material of the vertex's
        /// polygon brep: a point a short step along it from the vertex lies inside the solid, not
        /// on its boundary.
        /// </summary>
        private static bool IsVectorInsideVertex(IwPolyVertex vertex, IwVector3d direction)
        {
            if (direction.IsZeroVector())
                return false;
            var shortestEdge = vertex.EnumeratePolyEdges().Select(e => e.StartPoint.DistanceBetween(e.EndPoint))
                .DefaultIfEmpty(1.0).Min();
            var step = 1e-3 * shortestEdge;
            var probe = vertex.Point + step * direction.Normalize();
            // A probe on the boundary (the direction runs along a face of the solid) is not inside.
            return vertex.PolyBrep.IsPointInsideBrep(probe, 0, false, out _);
        }

        /// <summary>
        /// True when the vector, seen along the edge, points into the wedge of material between
        /// the edge's face and its radial's face. The wedge runs from one face's binormal to the
        /// other's on the side away from the face normals.
        /// </summary>
        private static bool ClassifyVectorInSector(IwPolyEdge edge, IwVector3d vector)
        {
            var radial = edge.Radial;
            if (radial == null)
                return false;
            var axis = (edge.EndPoint - edge.StartPoint).Normalize();

            IwVector3d Flat(in IwVector3d v) => (v - v.Dot(axis) * axis);
            var b1 = Flat(edge.ComputeBinormal());
            var b2 = Flat(radial.ComputeBinormal());
            var v = Flat(vector);
            if (b1.IsZeroVector() || b2.IsZeroVector() || v.IsZeroVector())
                return false;

            // The material lies against the face normals; on a flat edge the normals are opposite
            // binormals and their sum vanishes, so one normal decides.
            var inward = -(Flat(edge.PolyFace.GetNormal()) + Flat(radial.PolyFace.GetNormal()));
            if (inward.IsZeroVector(1e-9))
                inward = -Flat(edge.PolyFace.GetNormal());

            double Angle(in IwVector3d from, in IwVector3d to)
            {
                var angle = Math.Atan2(from.CrossProduct(to).Dot(axis), from.Dot(to));
                return angle < 0 ? angle + 2 * Math.PI : angle;
            }

            var toB2 = Angle(b1, b2);
            // The wedge is the arc from b1 to b2 counterclockwise about the axis when it holds the
            // inward direction, and the other arc otherwise.
            bool counterclockwise = Angle(b1, inward) <= toB2;
            var toV = Angle(b1, v);
            // A direction along either face (within 0.01 degrees, as in the face tests) is not inside.
            const double tol = 0.01 * Math.PI / 180;
            return counterclockwise ? toV > tol && toV < toB2 - tol : toV > toB2 + tol && toV < 2 * Math.PI - tol;
        }

        /// <summary>
        /// Two edges crossing at a point: true when one of them, or one of the faces at it, runs
        /// into the material wedge of the other.
        /// </summary>
        private static bool ClassifyTouchPolyEdgePolyEdgeNonParallel(IwPolyEdge edgeA, IwPolyEdge edgeB)
        {
            bool IntoWedgeOf(IwPolyEdge edge, IwPolyEdge other)
            {
                var direction = other.EndPoint - other.StartPoint;
                if (ClassifyVectorInSector(edge, direction) || ClassifyVectorInSector(edge, -direction))
                    return true;
                if (ClassifyVectorInSector(edge, other.ComputeBinormal()))
                    return true;
                return other.Radial != null && ClassifyVectorInSector(edge, other.Radial.ComputeBinormal());
            }

            return IntoWedgeOf(edgeB, edgeA) || IntoWedgeOf(edgeA, edgeB);
        }
    }
}
