using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Obtevia.Graph;

public abstract class Graph<V, E>
{
	private readonly Dictionary<int, Vertex> _verticesKeys = new();
	private readonly Dictionary<int, Edge> _edgesKeys = new();

	private readonly Dictionary<V, List<Vertex>> _attributesToVertices = new();
	private readonly Dictionary<E, List<Edge>> _attributesToEdges = new();

	private int _currentKey = 0;

	public class Vertex : IEquatable<Vertex>
	{
		public V? Attribute { get; }
		public int Key { get; }
		public HashSet<Edge> Edges { get; }

		internal Vertex(int key, V? attribute)
		{
			Key = key;
			Attribute = attribute;
			Edges = new();
		}

		/// <summary>
		/// Identity is the key alone: vertices with equal attributes but different keys are
		/// different.
		/// </summary>
		public bool Equals(Vertex vertex)
		{
			return Key == vertex.Key;
		}

		public override bool Equals(object obj)
		{
			if (obj is not Vertex vertex)
				return false;

			return Equals(vertex);
		}

		public static bool operator ==(Vertex left, Vertex right)
		{
			return left is null ? right is null : right is not null && left.Equals(right);
		}

		public static bool operator !=(Vertex left, Vertex right)
		{
			return !(left == right);
		}

		public override int GetHashCode()
		{
			return Key.GetHashCode();
		}
	}

	public class Edge : IEquatable<Edge>
	{
		public Vertex Start { get; }
		public Vertex End { get; }
		public double Weight { get; }
		public E? Attribute { get; }
		public int Key { get; }

		internal Edge(int key, Vertex start, Vertex end, double weight, E? attribute)
		{
			Key = key;
			Attribute = attribute;
			Start = start;
			End = end;
			Weight = weight;
		}

		/// <summary>
		/// Identity is the key alone, as for vertices.
		/// </summary>
		public bool Equals(Edge edge)
		{
			return Key == edge.Key;
		}

		public override bool Equals(object obj)
		{
			if (obj is not Edge edge)
				return false;

			return Equals(edge);
		}

		public static bool operator ==(Edge left, Edge right)
		{
			return left is null ? right is null : right is not null && left.Equals(right);
		}

		public static bool operator !=(Edge left, Edge right)
		{
			return !(left == right);
		}

		public override int GetHashCode()
		{
			return Key.GetHashCode();
		}
	}

	/// <summary>
	/// Struct wrappers expose the List and HashSet struct enumerators so foreach over them does not
	/// box.
	/// </summary>
	public struct VerticesEnumerable : IEnumerable<Vertex>
	{
		private List<Vertex> _vertices;

		public VerticesEnumerable(List<Vertex> vertices)
		{
			_vertices = vertices;
		}

		public List<Vertex>.Enumerator GetEnumerator()
		{
			return _vertices.GetEnumerator();
		}

		IEnumerator<Vertex> IEnumerable<Vertex>.GetEnumerator()
		{
			return _vertices.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _vertices.GetEnumerator();
		}
	}

	public struct EdgesEnumerable : IEnumerable<Edge>
	{
		private HashSet<Edge> _edges;

		public EdgesEnumerable(HashSet<Edge> edges)
		{
			_edges = edges;
		}

		public HashSet<Edge>.Enumerator GetEnumerator()
		{
			return _edges.GetEnumerator();
		}

		IEnumerator<Edge> IEnumerable<Edge>.GetEnumerator()
		{
			return _edges.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _edges.GetEnumerator();
		}
	}

	public struct AdjacentVerticesEnumerator : IEnumerator<(Vertex, Edge)>
	{
		private Vertex _vertex;
		private HashSet<Edge>.Enumerator _edgesEnumerator;
		private Edge _edge;
		private readonly bool _isDirected;

		public AdjacentVerticesEnumerator(Vertex vertex, bool isDirected)
		{
			_vertex = vertex;
			_edgesEnumerator = _vertex.Edges.GetEnumerator();
			_edge = null;
			_isDirected = isDirected;
		}

		/// <summary>
		/// Undirected edges are stored once, so the neighbour is whichever endpoint is not this
		/// vertex. Directed graphs always report End. A self-loop (Start == End) reports End in
		/// both modes.
		/// </summary>
		public (Vertex, Edge) Current => _vertex != _edge.Start && !_isDirected 
		  ? (_edge.Start, _edge) 
		  : (_edge.End, _edge);

		object IEnumerator.Current => _vertex == _edge.Start || _isDirected 
		  ? (_edge.End, _edge) 
		  : (_edge.Start, _edge);

		public void Dispose() => _edgesEnumerator.Dispose();

		public bool MoveNext()
		{
			var result = _edgesEnumerator.MoveNext();

			if (result)
				_edge = _edgesEnumerator.Current;

			return result;
		}

		public void Reset()
		{
			_edgesEnumerator = _vertex.Edges.GetEnumerator();
			_edge = null;
		}
	}

	public struct AdjacentVerticesEnumerable : IEnumerable<(Vertex, Edge)>
	{
		private Vertex _vertex;
		private bool _isDirected;

		public AdjacentVerticesEnumerable(Vertex vertex, bool isDirected)
		{
			_vertex = vertex;
			_isDirected = isDirected;
		}

		public AdjacentVerticesEnumerator GetEnumerator()
		{
			return new AdjacentVerticesEnumerator(_vertex, _isDirected);
		}

		IEnumerator<(Vertex, Edge)> IEnumerable<(Vertex, Edge)>.GetEnumerator()
		{
			return new AdjacentVerticesEnumerator(_vertex, _isDirected);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new AdjacentVerticesEnumerator(_vertex, _isDirected);
		}
	}

	public int VerticesNumber => _verticesKeys.Count;
	public int EdgesNumber => _edgesKeys.Count;

	/// <summary>
	/// Enumerates all vertices of the graph
	/// </summary>
	public abstract VerticesEnumerable EnumerateVertices();

	/// <summary>
	/// Enumerates all edges of the graph
	/// </summary>
	public abstract EdgesEnumerable EnumerateEdges();

	/// <summary>
	/// Enumerates the vertices adjacent to the specified vertex together with the connecting edges
	/// </summary>
	public abstract AdjacentVerticesEnumerable EnumerateAdjacent(Vertex vertex);

	public List<Vertex> GetVertices()
	{
		// Capacity is preset to the vertex count to avoid regrowth while copying.
		var vertices = new List<Vertex>(VerticesNumber);
		vertices.AddRange(EnumerateVertices());
		return vertices;
	}

	public List<Edge> GetEdges()
	{
		var edges = new List<Edge>(EdgesNumber);
		edges.AddRange(EnumerateEdges());
		return edges;
	}

	/// <summary>
	/// Lazy iterator: the start vertex is yielded before the pooled set is checked out, and the set
	/// stays checked out until enumeration ends or the enumerator is disposed. The start vertex is
	/// always yielded, whatever edgeFilter says.
	/// </summary>
	public IEnumerable<Vertex> BreadthFirstSearch(
		Vertex startVertex, 
		Func<Edge, bool> edgeFilter = null)
	{
		yield return startVertex;

		using var _ = ObjectPool.CheckoutHashSet<Vertex>(VerticesNumber, out var visited);
		visited.Add(startVertex);

		var queue = new Queue<Vertex>();
		queue.Enqueue(startVertex);

		while (queue.Count > 0)
		{
			var vertex = queue.Dequeue();

			foreach (var (adjVertex, edge) in EnumerateAdjacent(vertex))
			{
				if ((edgeFilter != null && !edgeFilter(edge)) || !visited.Add(adjVertex))
					continue;

				queue.Enqueue(adjVertex);
				yield return adjVertex;
			}
		}
	}

	/// <summary>
	/// Depth-first backtracking search that runs entirely in the constructor. _length counts
	/// vertices on the current path, start included, so maxLength 3 allows start -&gt; a -&gt; end
	/// but not start -&gt; a -&gt; b -&gt; end.
	/// </summary>
	private class PathFinder
	{
		private readonly Vertex _endVertex;
		private readonly int _maxLength;
		private readonly Func<Vertex, AdjacentVerticesEnumerable> _enumerator;
		private int _length;
		private HashSet<Vertex> _visited = new();
		private List<Vertex> _path = new();
		private List<List<Vertex>> _paths = new();

		public PathFinder(
			Vertex startVertex,
			Vertex endVertex,
			int maxLength,
			Func<Vertex, AdjacentVerticesEnumerable> enumerator)
		{
			_endVertex = endVertex;
			_maxLength = maxLength;
			_enumerator = enumerator;
			_visited.Add(startVertex);
			_path.Add(startVertex);
			CheckVtx(startVertex);
		}

		public List<List<Vertex>> Paths => _paths;

		private void CheckVtx(Vertex vertexToCheck)
		{
			_length++;

			if (_length > _maxLength)
				return;

			if (vertexToCheck == _endVertex)
			{
				_paths.Add(new List<Vertex>(_path));
				return;
			}

			// Neighbours are deduplicated so parallel edges between the same pair of vertices do
			// not produce the same vertex path twice.
			foreach (var vertex in _enumerator(vertexToCheck).Select(pair => pair.Item1).ToHashSet())
			{
				// A vertex already on the current path is skipped, so every path is simple (no
				// repeated vertices).
				if (!_visited.Add(vertex))
					continue;

				_path.Add(vertex);
				CheckVtx(vertex);
				// Undo this step's changes to _length, _path and _visited so that sibling branches
				// start from the same state.
				_length--;
				_path.Remove(_path.Last());
				_visited.Remove(vertex);
			}
		}
	}

	/// <summary>
	/// Returns an empty list when no path fits in maxLength. If start equals end, the result is the
	/// single path [start].
	/// </summary>
	public List<List<Vertex>> FindAllPaths(
		Vertex startVertex, 
		Vertex endVertex,
		int maxLength)
	{
		var finder = new PathFinder(startVertex, endVertex, maxLength, EnumerateAdjacent);

		return finder.Paths;
	}

	/// <summary>
	/// Returns true if it succeeds
	/// </summary>
	/// <param name="weightProvider">A function used to override the default "Weight" property of the edges. 
	/// Return a null to mean the edge is impassable.
	/// Make it return non-negative values to not mess up the Dijkstra.</param>
	/// <param name="estimation">A heuristic function used to guide A*. It estimates
	/// the cost from a given vertex to the goal. When this is set to a function, 
	/// the heuristic used is A*,otherwise it's an implementation of Dijkstra's 
	/// that finds the shortest path.</param>
	public bool FindShortestPath(
		Vertex startVertex,
		Vertex endVertex,
		out List<Vertex> path,
		out List<Edge> edges,
		Func<Edge, double?> weightProvider = null,
		Func<Vertex, Vertex, double> estimation = null)
	{
		// This is an implementation of A* which defaults to Dijkstra when estimation is null.
		// Make sure your estimation does not exceed the actual shortest distance.
		// Notes: https://en.wikipedia.org/wiki/A*_search_algorithm
		// Pseudocode: https://en.wikipedia.org/wiki/A*_search_algorithm#Pseudocode
		path = new();
		edges = new();
		// Maps each reached vertex to the vertex and edge it was last improved from. Following
		// these links back from endVertex rebuilds the path.
		var cameFrom = new Dictionary<Vertex, (Vertex, Edge)>();
		// Keeps track of the current shortest distance from the start to the vertex.
		var costs = new Dictionary<Vertex, double>
		{
			[startVertex] = 0
		};
		// Keeps track of the currently known best guess for each vertex.
		var queue = new PriorityQueue<Vertex, double>();
		queue.Enqueue(startVertex, 0);
		bool isReached = false;

		while (queue.Count > 0)
		{
			// No closed set is kept. A vertex can sit in the queue several times, and only
			// improvements to costs trigger a new enqueue, so stale entries just re-run
			// relaxation.
			var vertex = queue.Dequeue();

			if (vertex == endVertex)
			{
				isReached = true;
				break;
			}

			var enumerable = EnumerateAdjacent(vertex);
			using var enumerator = enumerable.GetEnumerator();
			while (enumerator.MoveNext())
			{
				var (neighbor, edge) = enumerator.Current;
				var weight = weightProvider != null ? weightProvider(edge) : edge.Weight;

				if (!weight.HasValue)
					continue;

				// costs[vertex] always exists here, because a vertex is enqueued only after its
				// cost is stored.
				var cost = costs[vertex] + weight.Value;

				// A ", doesn't exist"-answer resolves to false which prompts an update like that of another answer.
				// This is the part that deviates from Dijkstra's.
				if (!costs.TryGetValue(neighbor, out var previousCost) || cost < previousCost)
				{
					costs[neighbor] = cost;
					// Priority is the known cost plus the estimate. With no estimation the order
					// is by cost alone, as in Dijkstra. Example: cost 4, estimate 3 gives priority
					// 7.
					var priority = cost + (estimation != null ? estimation(neighbor, endVertex) : 0d);
					queue.Enqueue(neighbor, priority);
					cameFrom[neighbor] = (vertex, edge);
				}
			}
		}

		if (!isReached)
			return false;

		// If start equals end, this yields path [start] with no edges.
		var v = endVertex;
		path.Add(endVertex);

		while (v != startVertex)
		{
			if (!cameFrom.TryGetValue(v, out var result))
				return false;

			var (previous, edge) = result;
			path.Add(previous);
			edges.Add(edge);
			v = previous;
		}

		path.Reverse();
		edges.Reverse();
		return true;
	}

	public IEnumerable<List<Vertex>> GetConnectivityComponentsVertices()
	{
		using var _ = ObjectPool.CheckoutHashSet<Vertex>(VerticesNumber, out var visited);

		foreach (var vertex in EnumerateVertices())
		{
			if(!visited.Add(vertex))
				continue;

			// Components follow EnumerateAdjacent, so in a directed graph each "component" is the
			// set of vertices reachable from the first unvisited vertex.
			var component = BreadthFirstSearch(vertex).ToList();
			visited.UnionWith(component);

			yield return component;
		}
	}

	public IEnumerable<List<Edge>> GetConnectivityComponentsEdges()
	{
		foreach (var component in GetConnectivityComponentsVertices())
		{
			var componentEdges = component
				.SelectMany(vertex => EnumerateAdjacent(vertex).Select(pair => pair.Item2))
				.ToHashSet()
				.ToList();

			// Components with a single isolated vertex have no edges and are skipped, so this
			// sequence can be shorter than the vertex components.
			if (componentEdges.Count == 0)
				continue;

			yield return componentEdges;
		}
	}

	public List<Vertex> GetConnectivityComponent(Vertex vertex)
	{
		return BreadthFirstSearch(vertex).ToList();
	}

	/// <summary>
	/// Adds a new vertex to the graph
	/// </summary>
	/// <param name="attribute">The attribute of the vertex, can be null. Save will fail if 2 non-null attributes are the same</param>
	public abstract int? AddVertex(V attribute);

	/// <summary>
	/// Adds a new edge to the graph
	/// </summary>
	/// <param name="weight">For a directed graph "weight" on edge from the start to the end, and if undirected then for both. Val should be non-negative</param>
	/// <param name="attribute">The attribute of the edge, can be null. Save will fail if 2 non-null attributes are the same</param>
	public abstract int? AddEdge(int startVertexKey, int endVertexKey, double weight, E? attribute);

	/// <summary>
	/// Returns the vertex with specified key
	/// </summary>
	public Vertex GetVertex(int key)
	{
		if (!_verticesKeys.TryGetValue(key, out var vertex))
			return null;

		return vertex;
	}

	/// <summary>
	/// Returns the edge with specified key
	/// </summary>
	public Edge GetEdge(int key)
	{
		if (!_edgesKeys.TryGetValue(key, out var edge))
			return null;

		return edge;
	}

	/// <summary>
	/// Deletes a vertex from the graph
	/// </summary>
	public bool DeleteVertex(int key)
	{
		if (!_verticesKeys.TryGetValue(key, out var vertex))
			return false;

		return DeleteVertex(vertex);
	}

	/// <summary>
	/// Deletes a vertex from the graph
	/// </summary>
	public abstract bool DeleteVertex(Vertex vertex);

	/// <summary>
	/// Deletes an edge from the graph
	/// </summary>
	public bool DeleteEdge(int key)
	{
		if (!_edgesKeys.TryGetValue(key, out var edge))
			return false;

		return DeleteEdge(edge);
	}

	/// <summary>
	/// Deletes an edge from the graph
	/// </summary>
	public abstract bool DeleteEdge(Edge edge);

	/// <summary>
	/// Creates the string that can be interpreted by "graphlab".
	/// To visualize the returned string: 
	/// 1) Copy the output to clipboard
	/// 2) Download graphlab from https://graphonline.ru/en/
	/// 3) Open it (Burger menu -> Import -> Paste from clipboard)
	/// 4) Go to burger menu -> Graph -> Configure graphics -> apply rational method or other
	/// </summary>
	public string ToVisualizationString()
	{
		// Output format is one line per vertex key, then one line per edge as "startKey endKey
		// edgeKey".
		var sb = new StringBuilder();

		foreach (var vertex in EnumerateVertices())
		{
			sb.AppendLine($"{vertex.Key}");
		}

		foreach (var edge in EnumerateEdges())
		{
			sb.AppendLine($"{edge.Start.Key} {edge.End.Key} {edge.Key}");
		}

		return sb.ToString();
	}

	/// <summary>
	/// Returns edges with specified attribute if there are any
	/// </summary>
	public List<Edge> GetEdgesByAttr(E attribute)
	{
		// Returns null, not an empty list, when no edge has the attribute. Only non-null
		// attributes are indexed.
		return _attributesToEdges.GetValueOrDefault(attribute);
	}

	/// <summary>
	/// Returns vertices with specified attribute if there are any
	/// </summary>
	public List<Vertex> GetVerticesByAttr(V attribute)
	{
		// Returns null, not an empty list, when no vertex has the attribute.
		return _attributesToVertices.GetValueOrDefault(attribute);
	}

	/// <summary>
	/// Adds an edge between vertices with specified attributes to the graph
	/// </summary>
	/// <param name="start">The attribute of the starting vertex, can be null</param>
	/// <param name="end">The attribute of the ending vertex, can be null</param>
	/// <returns>Vertex on success, null otherwise</returns>
	public int? AddEdgeByAttr(V start, V end, double weight, E attribute)
	{
		// Exactly one vertex must carry each attribute. With zero or several matches, or a null
		// attribute (never indexed), nothing is added and null is returned.
		if (start is null || !_attributesToVertices.TryGetValue(start, out var startVertices) || startVertices.Count != 1)
			return null;

		if (end is null || !_attributesToVertices.TryGetValue(end, out var endVertices) || endVertices.Count != 1)
			return null;

		return AddEdge(startVertices[0].Key, endVertices[0].Key, weight, attribute);
	}

	/// <summary>
	/// Deletes vertex with specified attributes from the graph
	/// </summary>
	/// <param name="vertexAttributes">The attribute of the vertex, can be null</param>
	public bool DeleteVertexByAttr(V vertexAttributes)
	{
		// Deletes only when the attribute maps to exactly one vertex, so an ambiguous or null
		// attribute deletes nothing.
		if (vertexAttributes is null || !_attributesToVertices.TryGetValue(vertexAttributes, out var vertices) || vertices.Count != 1)
			return false;

		return DeleteVertex(vertices[0]);
	}

	/// <summary>
	/// Deletes edge with specified attribute from the graph
	/// </summary>
	public bool DeleteEdgeByAttr(E edgeAttributes)
	{
		// Deletes only when the attribute maps to exactly one edge.
		if (!_attributesToEdges.TryGetValue(edgeAttributes, out var edges) || edges.Count != 1)
			return false;

		return DeleteEdge(edges[0]);
	}

	/// <summary>
	/// Creates the vertex and adds it to the collections
	/// </summary>
	protected Vertex AddVertexGeneral(V attribute)
	{
		var vertex = new Vertex(NextKey(), attribute);
		_verticesKeys[vertex.Key] = vertex;

		// Null attributes are not indexed, so such vertices are reachable only by key.
		if (attribute is null)
			return vertex;

		if (_attributesToVertices.TryGetValue(attribute, out var verts))
		{
			verts.Add(vertex);
		}
		else
		{
			_attributesToVertices.Add(
				attribute,
				new List<Vertex>() { vertex }
				);
		}

		return vertex;
	}

	/// <summary>
	/// Creates the edge and adds it to the collections
	/// </summary>
	protected Edge AddEdgeGeneral(int startVertexKey, int endVertexKey, double weight, E? attribute)
	{
		// Returns null without consuming a key when either endpoint key is unknown.
		if (!_verticesKeys.TryGetValue(startVertexKey, out var startVertex))
			return null;

		if (!_verticesKeys.TryGetValue(endVertexKey, out var endVertex))
			return null;

		// Edges and vertices take keys from the same counter, so a key is unique across both kinds
		// and never reused after deletion.
		var edge = new Edge(NextKey(), startVertex, endVertex, weight, attribute);

		_edgesKeys[edge.Key] = edge;

		if (attribute is null)
			return edge;

		if (_attributesToEdges.TryGetValue(attribute, out var edgs))
		{
			edgs.Add(edge);
		}
		else
		{
			_attributesToEdges.Add(
				attribute,
				new List<Edge>() { edge }
				);
		}

		return edge;
	}

	/// <summary>
	/// Deletes the vertex from the collections
	/// </summary>
	protected bool DeleteVertexGeneral(Vertex vertex)
	{
		// Removes the vertex only from the key and attribute indexes. Detaching its edges is left
		// to the caller.
		_verticesKeys.Remove(vertex.Key);

		if (vertex.Attribute is null)
			return true;

		// Returns false if the attribute index has no entry, even though the key entry was already
		// removed above.
		if (!_attributesToVertices.TryGetValue(vertex.Attribute, out var vertices))
			return false;

		vertices.Remove(vertex);
		
		// Drop empty lists so lookups by attribute return null rather than an empty list.
		if (vertices.Count == 0)
			_attributesToVertices.Remove(vertex.Attribute);

		return true;
	}

	/// <summary>
	/// Deletes the edge from the collection and from graph
	/// </summary>
	protected bool DeleteEdgeGeneral(Edge edge)
	{
		_edgesKeys.Remove(edge.Key);

		if (edge.Attribute is null)
			return true;

		// As for vertices, the key entry is already gone when this returns false.
		if (!_attributesToEdges.TryGetValue(edge.Attribute, out var edges))
			return false;

		edges.Remove(edge);

		// Drop empty lists so GetEdgesByAttr keeps returning null for unused attributes.
		if (edges.Count == 0)
			_attributesToEdges.Remove(edge.Attribute);

		return true;
	}

	/// <summary>
	/// Post-increment: the first key handed out is 0.
	/// </summary>
	private int NextKey()
	{
		return _currentKey++;
	}
}
