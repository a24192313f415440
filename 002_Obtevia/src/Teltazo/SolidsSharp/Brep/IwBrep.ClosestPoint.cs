/*
 * Finds the brep point nearest a query point by checking each vertex point, then the closest point
 * on each edge's curve, then each face's minimizing solution. A local function keeps the running
 * best point and its distance, and every candidate goes through it. All faces reuse one pooled
 * solution list.
 */
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep
    {
        /// <summary>
        /// The point of the brep nearest to the given point: the nearest of the closest points on
        /// its trimmed faces, its edges and its vertices (wire edges and lone vertices count too).
        /// Null for a brep without topology.
        /// </summary>
        public IwVector3d? ClosestPoint(IwVector3d point)
        {
            // Stays null when no candidate is considered, such as a brep with no vertices, edges
            // or face solutions.
            IwVector3d? best = null;
            double bestDistance = double.MaxValue;
            void Consider(IwVector3d candidate)
            {
                double distance = candidate.DistanceBetween(point);
                // Strict less-than: on a tie the earlier candidate wins, so vertices beat edges
                // and edges beat faces.
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = candidate;
                }
            }

            var vertices = new List<IwVertex>();
            GetVertices(vertices);
            foreach (IwVertex vertex in vertices)
            {
                Consider(vertex.Point);
            }

            var edges = new List<IwEdge>();
            GetEdges(edges);
            foreach (IwEdge edge in edges)
            {
                edge.ClosestPoint(point, out bool found, out double parameter, out _);
                if (found)
                {
                    edge.Curve.EvaluatePoint(parameter, out IwVector3d onEdge);
                    Consider(onEdge);
                }
            }

            var faces = new List<IwFace>();
            GetFaces(faces);
            using (ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
            {
                foreach (IwFace face in faces)
                {
                    // The pooled list is shared across faces, so it is cleared first; otherwise a
                    // face with no solution would read the previous face's entry.
                    solutions.Clear();
                    face.GlobalPointSolve(IwSolverOperationType.Minimize, point, Tolerance, null, IwSolutionRequestedType.Single, solutions);
                    if (solutions.Count == 0)
                    {
                        continue;
                    }
                    // The first two components of the solution's start vector are read as the
                    // face's UV.
                    var uv = new IwVector2d(solutions[0].m_vStart[0], solutions[0].m_vStart[1]);
                    Consider(face.Surface.EvaluatePoint(uv));
                }
            }
            return best;
        }
    }
}
