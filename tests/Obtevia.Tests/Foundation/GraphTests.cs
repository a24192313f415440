using System;
using System.Linq;
using Obtevia.Graph;

namespace Obtevia.Tests.Foundation;

public class GraphTests
{
    /// <summary>
    /// With an A* estimate of the straight distance to the goal on a line, the search still finds
    /// the shortest path 0 - 9 - 10 (cost 10), not 0 - 5 - 10 (cost 12).
    /// </summary>
    [Fact]
    public void ShortestPathWithEstimationIsTheShortest()
    {
        var graph = new UndirectedGraph<double, string>();
        foreach (var x in new[] { 0d, 5, 9, 10 })
            graph.AddVertex(x);
        graph.AddEdgeByAttr(0, 9, 9, "long");
        graph.AddEdgeByAttr(9, 10, 1, "short");
        graph.AddEdgeByAttr(0, 5, 6, "first half");
        graph.AddEdgeByAttr(5, 10, 6, "second half");

        Assert.True(graph.FindShortestPath(graph.GetVerticesByAttr(0)[0], graph.GetVerticesByAttr(10)[0], out var path, out _,
            estimation: (vertex, goal) => Math.Abs(goal.Attribute - vertex.Attribute)));
        Assert.Equal(new[] { 0d, 9, 10 }, path.Select(v => v.Attribute));
    }

    /// <summary>
    /// A null start or end attribute, which no vertex is indexed under, adds no edge and gives null;
    /// a null attribute deletes no vertex.
    /// </summary>
    [Fact]
    public void AnEdgeByANullAttributeIsNotAdded()
    {
        var graph = new UndirectedGraph<string, string>();
        graph.AddVertex("a");
        graph.AddVertex(null);

        Assert.Null(graph.AddEdgeByAttr(null, "a", 1, "edge"));
        Assert.Null(graph.AddEdgeByAttr("a", null, 1, "edge"));
        Assert.False(graph.DeleteVertexByAttr(null));
    }
}
