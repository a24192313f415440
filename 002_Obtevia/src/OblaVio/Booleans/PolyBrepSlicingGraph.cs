/*
 * Tracks the pieces made when one poly brep is cut by planes again and again, and filters those
 * pieces by which side of given planes they lie on. The graph starts with the original brep as its
 * only vertex. Each AddSlice adds the newly cut piece as a vertex and joins it by an edge to the
 * piece already in the graph, recording which key lies above and which below. A separate key list
 * keeps the order in which pieces were added, and the piece listings and Count read from it.
 * DoQuery classifies each piece against every plane condition of a Query and keeps only the pieces
 * that match all of them.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Obtevia.Graph;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Booleans
{
    public static partial class PolyBrepSlicerUtils
    {
        public static PositionRelativeToPlane GetPolyBrepPlanePosition(IwPolyBrep polyBrep,
            in IwVector3d origin, in IwVector3d normal, double? tolerance = null) => 
            GetVertexCloudPlanePosition(polyBrep.EnumerateVertices(), origin, normal, tolerance);

        /// <summary>
        /// Looks only at the first loop. It returns that loop's single vertex for a vertex loop,
        /// otherwise the start vertex of its first edge, and null when there is no loop or no edge.
        /// </summary>
        public static IwPolyVertex GetSomeVertexFromFace(IwPolyFace face)
        {
            IwPolyLoop loop = face.LoopList.ListHead;
            if (loop == null) return null;
            if (loop.IsVertexLoop()) 
                return loop.GetSingleLoopVertex();
            else
                return loop.EdgeList.ListHead?.StartVertex ?? null;
        }
    }
    
    public class PolyBrepSlicingGraph
    {
        /// 
        /// Node- PolyBrep
        /// Edges- should always have weight of 1, but it's here in case there would be need
        /// to determine the way a shape is split
        ///
        private Graph<IwPolyBrep, GraphEdgeAttribute> _graph;
        /// <summary>
        /// Maps each brep to its graph key, so AddSlice can tell which of the two pieces is already
        /// present.
        /// </summary>
        private Dictionary<IwPolyBrep, int> _vertexToIndexMap;
        /// <summary>
        /// Holds the keys of the pieces present, in the order they were added, and must stay in
        /// step with the graph and the map.
        /// </summary>
        private List<int> _keyHistory;

        public PolyBrepSlicingGraph(IwPolyBrep brepToSlice)
        {
            _graph = new UndirectedGraph<IwPolyBrep, GraphEdgeAttribute>();
            _vertexToIndexMap = new Dictionary<IwPolyBrep, int>();
            _keyHistory = new List<int>();

            int? key = _graph.AddVertex(brepToSlice);
            if (key == null) throw new Exception("PolyBrepSlicingGraph: Cannot add vertex to undirected graph.");
            _vertexToIndexMap.Add(brepToSlice, key.Value);
            _keyHistory.Add(key.Value);
        }

        public void AddSlice(IwPolyBrep pieceAbove, IwPolyBrep pieceBelow)
        {
            int index;
            IwPolyBrep newPiece;
            // pieceAbove is checked first, so if it is known, pieceBelow is treated as the new
            // piece.
            if (_vertexToIndexMap.TryGetValue(pieceAbove, out index)) { newPiece = pieceBelow; }
            else if (_vertexToIndexMap.TryGetValue(pieceBelow, out index)) { newPiece = pieceAbove; }
            else throw new ArgumentException("PolyBrepSlicingGraph: One of pieces should already be present in graph");

            int? key = _graph.AddVertex(newPiece);
            if (key == null) throw new Exception("PolyBrepSlicingGraph: Cannot add vertex to undirected graph.");
            _vertexToIndexMap.Add(newPiece, key.Value);
            _keyHistory.Add(key.Value);

            GraphEdgeAttribute attribute;
            // For example, slicing the original at key 0 with a new piece below at key 1 stores
            // IndexAbove 0 and IndexBelow 1.
            attribute.IndexAbove = pieceAbove == newPiece ? key.Value : index;
            attribute.IndexBelow = pieceBelow == newPiece ? key.Value : index;

            _graph.AddEdge(index, key.Value, 1, attribute);
        }

        public void RemovePiece(IwPolyBrep piece)
        {
            if (_vertexToIndexMap.TryGetValue(piece, out int index))
            {
                // An unknown piece is ignored.
                _graph.DeleteVertex(index);
                _keyHistory.Remove(index);
                _vertexToIndexMap.Remove(piece);
            }
        }

        public int Count => _keyHistory.Count;
        public IList<IwPolyBrep> GetPieces() 
        {
            List<IwPolyBrep> pieces = new List<IwPolyBrep>(_keyHistory.Count);
            pieces.AddRange(_keyHistory.Select(key => _graph.GetVertex(key).Attribute)); 
            return pieces;
        }
        public IEnumerable<IwPolyBrep> EnumeratePieces() => _keyHistory.Select(key => _graph.GetVertex(key).Attribute);

        public class Query
        {
            private List<(IwVector3d, IwVector3d, PositionRelativeToPlane)> _queryList;

            public Query()
            {
                _queryList = new List<(IwVector3d, IwVector3d, PositionRelativeToPlane)>();
            }

            public Query Add(IwVector3d origin, IwVector3d normal, PositionRelativeToPlane position)
            {
                // A zero position would fail the bitwise test in DoQuery for every piece, so it is
                // rejected here.
                if (position == 0) throw new ArgumentException("PolyBrepSlicingGraph.Query: PlanePosition should be defined");
                _queryList.Add((origin, normal, position));

                return this;
            }

            public IEnumerable<(IwVector3d, IwVector3d, PositionRelativeToPlane)> QueryList() => _queryList;
        }

        public IList<IwPolyBrep> DoQuery(Query query, IList<IwPolyBrep> pieces = null)
        {
            // The caller's list is copied, so the removals below do not change it.
            pieces = pieces is null ? GetPieces() : new List<IwPolyBrep>(pieces);
            foreach (var group in query.QueryList())
            {
                (var origin, var normal, var position) = group;
                
                // Walks backwards so RemoveAt does not shift entries not yet visited.
                for (int j = pieces.Count - 1; j >= 0; j--)
                {
                    // The piece stays when its classified position shares at least one flag with
                    // the requested position. The default tolerance is used.
                    if ((PolyBrepSlicerUtils.GetPolyBrepPlanePosition(pieces[j], origin, normal) & position) == 0)
                    {
                        pieces.RemoveAt(j);
                    }
                }
            }
            return pieces;
        }

        private struct GraphEdgeAttribute
        {
            public int IndexAbove;
            public int IndexBelow;
        }
    }
}
