using System.Collections.Generic;
using System.Linq;
using Obtevia.Graph;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;

namespace OblaVio.Graph
{
    /// <summary>
    /// Provides algorithms to create and manipulate graphs derived from B-reps.
    /// </summary>
    public static class GraphUtilities
    {
        /// <summary>
        /// Creates a graph from a collection of faces.
        /// </summary>
        /// <param name="faces">The collection of faces to process.</param>
        /// <param name="onlyGivenFaces">
        /// If <c>true</c>, the graph contains only the specified faces (no adjacent faces are added);
        /// if <c>false</c>, all adjacent faces are included.
        /// </param>
        /// <param name="skipEdgeInformation">
        /// If <c>true</c>, edge information is omitted when determining adjacency;
        /// if <c>false</c>, a list of common edges is computed and stored as edge payload.
        /// </param>
        /// <returns>
        /// A <see cref="Graph{Face,List{Edge}}"/> representing the adjacency
        /// relationships among the provided faces, or <c>null</c> if graph construction fails.
        /// </returns>
        /// <remarks>
        /// Complexity is O(V + E), where V is the number of faces and E the number of
        /// adjacent face pairs discovered. Uses hash‑based lookups for deduplicating faces
        /// and associating vertex identifiers.
        /// </remarks>
        public static Graph<Face, List<Edge>>
            CreateFromFaces(IEnumerable<Face> faces, bool onlyGivenFaces, bool skipEdgeInformation)
        {
            // Optional filter set if we should only consider the given faces
            var facesSet = onlyGivenFaces ? faces.ToHashSet() : null;

            // Output graph
            var graph = new UndirectedGraph<Face, List<Edge>>();

            // Track which faces have been added
            //  - and for each added face remember its vertex Id in graph so we don't
            //    have to search through the entire graph to find it.
            var processedFaces = new HashSet<Face>();
            // Cached graph indices avoid searching the graph for a face already added.
            var facesToGraphVertices = new Dictionary<Face, int>();

            // Go through all given faces...
            foreach (var faceI in faces)
            {
                // Create the graph vertex for the face
                if (processedFaces.Add(faceI))
                {
                    // A null index from AddVertex aborts the whole build, returning null instead
                    // of a partial graph.
                    var vertexIndex = graph.AddVertex(faceI);
                    if(vertexIndex is null)
                        return null;

                    facesToGraphVertices[faceI] = vertexIndex.Value;
                }

                // For each face, we compute the adjacency info here...
                foreach (var faceJ in faceI.EnumerateAdjacentFaces(false))
                {
                    // In restricted mode, neighbours outside the input are skipped, so the graph
                    // holds only the given faces.
                    if(onlyGivenFaces && !facesSet.Contains(faceJ))
                        continue;

                    // Create graph vertex only 
                    //     if face is not yet in the processedFaces set
                    if (processedFaces.Add(faceJ))
                    {
                        var vertexIndex = graph.AddVertex(faceJ);
                        if(vertexIndex is null)
                            return null;

                        // Registering the neighbour here ensures its index exists before the edge
                        // below is added.
                        facesToGraphVertices[faceJ] = vertexIndex.Value;
                    }

                    // Determine all adjacent edges between face_i and face_j
                    // --> this set determines the cost for an adjacency!
                    var edgeInfo = skipEdgeInformation ? null : faceI.GetCommonEdges(faceJ);

                    // Create the edge in graph
                    var edgeIndex = graph.AddEdge(facesToGraphVertices[faceI], facesToGraphVertices[faceJ], 1.0, edgeInfo);
                    // Each adjacent pair is met from both faces, so AddEdge is called once for
                    // each direction.
                    if(edgeIndex is null)
                        return null;
                }
            }

            return graph;
        }

        /// <summary>
        /// Includes every face of the brep, so the onlyGivenFaces filter is not needed.
        /// </summary>
        public static Graph<Face, List<Edge>> CreateFaceGraphFromBrep(Brep brep, bool skipEdgeInformation)
        {
            return CreateFromFaces(brep.EnumerateFaces(), false, skipEdgeInformation);
        }

        public static Graph<Vertex, Edge> CreateFromEdges(IEnumerable<Edge> edges)
        {
            // Output graph
            var graph = new UndirectedGraph<Vertex, Edge>();

            // Track which vertex already have been added and their vertexId in graph
            var processedVertices = new HashSet<Vertex>();
            var vertexToGraph = new Dictionary<Vertex, int>();

            // For all edges...
            foreach (var edge in edges)
            {
                // First create all graph vertices
                var vertices = edge.EnumerateVertices().ToList();
                // An edge with no vertices or more than two makes the whole build fail with null.
                if(vertices.Count is not (1 or 2))
                    return null;
                foreach(var vertex in vertices)
                {
                    if (processedVertices.Add(vertex))
                    {
                        var graphVertex = graph.AddVertex(vertex);
                        if(graphVertex is null)
                            return null;
                        // Every vertex of the edge is registered before the edge is added, so both
                        // index lookups below succeed.
                        vertexToGraph[vertex] = graphVertex.Value;
                    }
                }

                // Then add the connection between both vertices
                //  -> we ignore potential loop edges!
                if(graph.AddEdge(vertexToGraph[vertices[0]], vertexToGraph[vertices[vertices.Count == 2 ? 1 : 0]], 1.0, edge) is null)
                    return null;
            }

            return graph;
        }
    }
}
