/*
 * Undirected graph on top of Graph<V,E>. The base creates and removes vertices and edges, while
 * this class keeps its own vertex list and edge set for enumeration. It also links each edge into
 * the edge sets of both its endpoints. Deleting a vertex first deletes each edge on it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obtevia.Graph;

public class UndirectedGraph<V,E> : Graph<V,E>
{

    public UndirectedGraph() : base() { }

    #region Abstract methods

    public override int? AddVertex(V attribute)
    {
        var result = AddVertexGeneral(attribute); 
        _verticesList.Add(result);
        return result.Key;
    }

    public override int? AddEdge(int startVertexKey, int endVertexKey, double weight, E attribute)
    {
        var result = AddEdgeGeneral(startVertexKey, endVertexKey, weight, attribute);
        // When the base rejects the edge, nothing is linked and null is returned.
        if (result == null) return null;
        var edge = result;
        // Both endpoints get the edge. Because _edgesList is a set, it stores the edge once even
        // though both lines may add it. For a loop edge Start and End are the same vertex, so the
        // second Add reports no new entry.
        if(edge.Start.Edges.Add(edge)) _edgesList.Add(edge);
        if(edge.End.Edges.Add(edge))  _edgesList.Add(edge);
        return edge.Key;
    }

    public override bool DeleteVertex(Vertex vertex)
    {
        // Iterates over a copy because DeleteEdge removes entries from vertex.Edges. The first
        // failed edge deletion returns false before the vertex itself is removed.
        foreach (var edge in vertex.Edges.ToList())
        {
            if (!DeleteEdge(edge)) return false;
        }
        _verticesList.Remove(vertex);
        return DeleteVertexGeneral(vertex);
    }

    public override bool DeleteEdge(Edge edge)
    {
        _edgesList.Remove(edge);
        edge.Start.Edges.Remove(edge);
        edge.End.Edges.Remove(edge);
        return DeleteEdgeGeneral(edge);
    }
    #endregion

    public override VerticesEnumerable EnumerateVertices() => new VerticesEnumerable(_verticesList);

    public override EdgesEnumerable EnumerateEdges() => new EdgesEnumerable(_edgesList);

    public override AdjacentVerticesEnumerable EnumerateAdjacent(Vertex vertex) => new AdjacentVerticesEnumerable(vertex, false);

    /// <summary>
    /// Endpoints match in either order. Two null attributes count as equal. If only e2's attribute
    /// is set, the result is false. Otherwise e1's attribute decides through Equals.
    /// </summary>
    public static bool AreEqualEdges(in Edge e1, in Edge e2) 
    {
        if ((e1.Start==e2.Start && e1.End==e2.End) || (e1.Start==e2.End && e1.End == e2.Start))
        {
            if (e1.Attribute!=null|| e2.Attribute != null)
            {
                if (e1.Attribute != null) return e1.Attribute.Equals(e2.Attribute);
                return false;
            }
            return true;
        }
        return false;
    }

    private class GraphEdgeComparer : EqualityComparer<Edge>
    {
        public override bool Equals(Edge e1, Edge e2)
            => AreEqualEdges(e1, e2);

        public override int GetHashCode(Edge e) => e.GetHashCode();
    }

    private readonly List<Vertex> _verticesList = new List<Vertex>();

    private readonly HashSet<Edge> _edgesList = new HashSet<Edge>();

    /// <summary>
    /// Writes Graphviz DOT undirected syntax with one "start--end;" line per edge, labelled by
    /// vertex keys. Vertices with no edges are not listed.
    /// </summary>
    public override string ToString()
    {
        var stringBuilder = new StringBuilder();
        stringBuilder.Append("graph{\n");

        foreach (var edge in EnumerateEdges())
        {
            stringBuilder.Append(edge.Start.Key);
            stringBuilder.Append("--");
            stringBuilder.Append(edge.End.Key+";\n");
        }
        stringBuilder.Append('}');

        return stringBuilder.ToString();
    }
}
