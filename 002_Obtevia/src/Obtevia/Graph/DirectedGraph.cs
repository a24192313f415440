using System.Collections.Generic;
using System.Linq;

namespace Obtevia.Graph
{
    #region [ Type Summary ]

    /// <summary>
    ///     The directed graph variant. All edges exist in only one direction.
    /// </summary>
    /// <typeparam name="V">The vertex type.</typeparam>
    /// <typeparam name="E">The edge type.</typeparam>
    #endregion
    public class DirectedGraph<V, E> : Graph<V, E>
    {
        #region [ Properties ]

        /// <summary>
        /// Vertices keep insertion order for enumeration. Edges are kept in a set, so their
        /// enumeration order is not guaranteed.
        /// </summary>
        private readonly List<Vertex> _verticesList = new List<Vertex>();

        private readonly HashSet<Edge> _edgesList = new HashSet<Edge>();

        #endregion

        #region [ Methods ]

        /// <summary>
        /// Adds an edge between two vertices, or returns the key of an equivalent edge that already exists.
        /// </summary>
        /// <param name="startVertexKey">The starting vertex.</param>
        /// <param name="endVertexKey">The end vertex.</param>
        /// <param name="weight">The weight of this edge.</param>
        /// <param name="attribute">The edge attribute.</param>
        /// <returns>Returns the edge key or null, if no edge was created, which is because of an invalid starting or end vertex.</returns>
        public override int? AddEdge(int startVertexKey, int endVertexKey, double weight, E attribute)
        {
            Vertex startVertex = GetVertex(startVertexKey);
            Vertex endVertex = GetVertex(endVertexKey);

            if (startVertex == null || endVertex == null)
            {
                return null;
            }

            // Only the start vertex's own edges are scanned. A match on start, end, weight (via
            // DoubleCompare) and attribute returns the existing key, so repeated calls never
            // create duplicates.
            Edge existingEdge = startVertex.Edges.Where(e => EdgeHasEquivalentParameters(e, startVertexKey, endVertexKey, weight, attribute)).FirstOrDefault();
            if (existingEdge != null)
            {
                return existingEdge.Key;
            }

            // If the base call returns null, nothing is registered locally.
            Edge edge = base.AddEdgeGeneral(startVertexKey, endVertexKey, weight, attribute);

            if (edge == null)
            {
                return null;
            }

            // Each edge is stored only on its start vertex, so Vertex.Edges holds outgoing edges.
            // DeleteEdge below relies on this.
            startVertex.Edges.Add(edge);
    
            _edgesList.Add(edge);

            return edge.Key;
        }

        /// <summary>
        /// Adds a vertex with a given attribute.
        /// </summary>
        /// <param name="attribute">The vertex attribute.</param>
        /// <returns>The key of the vertex that was created.</returns>
        public override int? AddVertex(V attribute)
        {
            Vertex vertex = AddVertexGeneral(attribute);

            _verticesList.Add(vertex);

            return vertex.Key;
        }

        /// <summary>
        /// Deletes a given edge.
        /// </summary>
        /// <param name="edge">The edge to delete.</param>
        public override bool DeleteEdge(Edge edge)
        {
            // The edge is removed from the local set and from its start vertex before the base
            // removal.
            _edgesList.Remove(edge);

            edge.Start.Edges.Remove(edge);

            return DeleteEdgeGeneral(edge);
        }

        /// <summary>
        /// Deletes a given vertex.
        /// </summary>
        /// <param name="vertex">The vertex to delete.</param>
        public override bool DeleteVertex(Vertex vertex)
        {
            _verticesList.Remove(vertex);

            // ToList takes a copy because DeleteEdge removes entries from vertex.Edges and _edgesList during the
            // loops. Each loop stops at the first edge that fails to delete.
            foreach(Edge edge in vertex.Edges.ToList())
            {
                if (! DeleteEdge(edge))
                {
                    return false;
                }
            }

            foreach(Edge edge in _edgesList.Where(e => e.End == vertex).ToList())
            {
                if (! DeleteEdge(edge))
                {
                    return false;
                }
            }

            return DeleteVertexGeneral(vertex);
        }

        /// <summary>
        /// Enumerates a list of all adjacent vertices of any given vertex.
        /// </summary>
        /// <param name="vertex">The vertex.</param>
        /// <returns>
        /// Returns an enumerable object representing  the adjacent vertices. In perspective of directed graphs, these vertices are the ones that the given vertex links to and NOT the vertices
        /// that link to the given vertex.
        /// </returns>
        public override AdjacentVerticesEnumerable EnumerateAdjacent(Vertex vertex)
        {
            return new AdjacentVerticesEnumerable(vertex, true);
        }

        /// <summary>
        /// Enumerates the list of all edges of a graph.
        /// </summary>
        /// <returns>Returns an enumerable object representing the edges.</returns>
        public override EdgesEnumerable EnumerateEdges()
        {
            return new EdgesEnumerable(_edgesList);
        }

        /// <summary>
        /// Enumerates the list of all vertices of a graph.
        /// </summary>
        /// <returns>Returns an enumerable object representing the vertices.</returns>
        public override VerticesEnumerable EnumerateVertices()
        {
            return new VerticesEnumerable(_verticesList);
        }


        /// <summary>
        /// Two null attributes count as equal. Otherwise the stored attribute's Equals decides, and
        /// weights compare through DoubleCompare.Equal rather than ==.
        /// </summary>
        private static bool EdgeHasEquivalentParameters(Edge e, int startVertexKey, int endVertexKey, double weight, E attribute)
        {
            return (e.Start.Key == startVertexKey
                && e.End.Key == endVertexKey
                && OblaVio.MathUtilities.DoubleCompare.Equal(e.Weight, weight)
                && (e.Attribute == null && attribute == null || e.Attribute != null && e.Attribute.Equals(attribute)));
        }

        #endregion
    }
}
