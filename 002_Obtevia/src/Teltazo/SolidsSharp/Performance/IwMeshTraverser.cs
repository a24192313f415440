/*
 * Finds the mesh faces enclosed by a set of border edges, by flood filling across radial edge
 * pairs, and then lists the vertices inside that region. Both methods rely on the shared mark
 * state of IwTopology: each starts a new marking pass and uses marks to visit every face or vertex
 * once.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Performance
{
    public static class IwMeshTraverser
    {
        /// <summary>
        /// Caps the faces popped in the fill; a larger region yields a partial list without error.
        /// </summary>
        static int maxIterations = 10000;
        public static void CollectPolyFaces(List<IwPolyEdge> borderEdges, List<IwPolyFace> polyFaces)
        {
            polyFaces.Clear();
            // An empty borderEdges list throws here.
            var start = borderEdges[0];
            var pbrep = start.PolyBrep;
            var faceStack = new Stack<IwPolyFace>();
            var polyEdges = new List<IwPolyEdge>();
            IwTopology.NewMark();

            // Seed the stack and the output with the polyfaces connected
            // to the initial border edges.
            foreach (var edge in borderEdges)
            {
                IwPolyFace pf = edge.PolyFace;
                if (!polyFaces.Contains(pf))
                {
                    pf.Mark();
                    polyFaces.Add(pf);
                    faceStack.Push(pf);
                }
                // Marking the face across a non-lamina border edge, without adding it, keeps the
                // fill from crossing the border.
                if (!edge.IsLamina())
                    edge.Radial.PolyFace.Mark();
            }

            // Depth-first fill: unmarked radial neighbors are added, marked and pushed, so each
            // face is listed once.
            for (int iIter = 0; faceStack.Count != 0 && iIter < maxIterations; iIter++)
            {
                var currentPolyFace = faceStack.Pop();
                currentPolyFace.GetEdges(polyEdges);
                foreach (var polyEdge in polyEdges)
                {
                    var otherPolyEdge = polyEdge.Radial;
                    if (otherPolyEdge != null)
                    {
                        var neighborPolyFace = otherPolyEdge.PolyFace;
                        if (!neighborPolyFace.IsMarked())
                        {
                            polyFaces.Add(neighborPolyFace);
                            neighborPolyFace.Mark();
                            faceStack.Push(neighborPolyFace);
                        }
                    }
                }
            }
        }

        public static void CollectPolyVertices(List<IwPolyEdge> borderEdges, List<IwPolyVertex> polyVertices)
        {
            polyVertices.Clear();
            var polyFaces = new List<IwPolyFace>();
            var vertices = new List<IwPolyVertex>();
            // Must run before the NewMark below, since it starts its own marking pass.
            CollectPolyFaces(borderEdges, polyFaces);
            IwTopology.NewMark();

            // Mark the start vertex(es) of 'borderEdges'
            foreach (var edge in borderEdges)
                edge.StartVertex.Mark();

            // Border start vertices are already marked, so they stay out of the result.
            foreach (var polyFace in polyFaces)
            {
                polyFace.GetVertices(vertices);
                foreach (var vertex in vertices)
                {
                    if (!vertex.IsMarked())
                    {
                        polyVertices.Add(vertex);
                        vertex.Mark();
                    }
                }
            }
        }
    }
}
