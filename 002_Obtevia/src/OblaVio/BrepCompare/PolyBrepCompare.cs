/*
 * Decides whether two polygonal breps match by pairing their vertices by position and then pairing
 * the edges around each matched vertex. Compare clears the vertex and edge maps, handles identical
 * and null inputs, and optionally compares attributes. It then runs FindEqualVertices before
 * FindEqualEdges, and that order matters because edge matching looks up each vertex's partner in
 * the map the first step fills. The first mismatch is reported through Reporter and ends the
 * comparison with false. The maps live on the instance and are rebuilt on every call, so two
 * comparisons running at once on one instance would share them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;

using OblaVio.MathUtilities;

namespace OblaVio.BrepCompare
{
    public partial class PolyBrepCompare : CompareBase
    {
        /// <summary>
        /// When true, attributes are compared on the breps, on every paired vertex and on every
        /// newly paired edge. When false, the default, only positions and adjacency count.
        /// </summary>
        public bool CompareWithAttributes { get; set; } = false;

        #region Private members
        // To maintain Vertex and Edge mapping, so we can compare only edges from current brep to reference edge and skip comparison for others, which should give better performaance on large brep.
        private Dictionary<IwPolyVertex, IwPolyVertex> _verticesMap = new Dictionary<IwPolyVertex, IwPolyVertex>();
        /// <summary>
        /// Maps each edge of the compared brep to its partner in the reference. It also marks edges
        /// already checked, since an edge is met again from its other end vertex.
        /// </summary>
        private Dictionary<IwPolyEdge, IwPolyEdge> _edgesMap = new Dictionary<IwPolyEdge, IwPolyEdge>();
        #endregion

        #region Constructors
        public PolyBrepCompare()
        {
        }

        public PolyBrepCompare(CompareBase other)
            : base(other)
        {
        }
        #endregion

        #region Public methods

        public bool Compare(IwPolyBrep brep, IwPolyBrep reference)
        {
            // The maps are cleared before the early returns, so no pairs from a previous call
            // survive, even when this call returns at once.
            _verticesMap.Clear(); 
            _edgesMap.Clear();

            // This also covers both arguments being null, which counts as equal.
            if (ReferenceEquals(brep, reference))
                return true;

            if (brep is null || reference is null)
            {
                Reporter?.Report("PolyBrepCompare: Null reference");
                return false;
            }

            if (CompareWithAttributes && !brep.HasEqualAttributes(reference))
            {
                Reporter?.Report("PolyBrepCompare: Different attributes on breps");
                return false;
            }

            if (!FindEqualVertices(brep, reference))
            {
                Reporter?.Report("PolyBrepCompare: Vertices are different!");
                return false;
            }

            if (!FindEqualEdges(brep, reference))
            {
                Reporter?.Report("PolyBrepCompare: Edges are different!");
                return false;
            }

            return true;
        }

        #endregion

        #region Private methods

        private bool FindEqualVertices(IwPolyBrep brep, IwPolyBrep reference)
        {
            var aVertices = brep.GetVertices().ToList();
            var bVertices = reference.GetVertices().ToList();

            // Counts must match before zipping, because Zip stops at the shorter list and would
            // otherwise leave vertices unpaired.
            if (aVertices.Count != bVertices.Count)
            {
                Reporter?.Report($"PolyBrepCompare: aVertices.Count actual={aVertices.Count}, expected={bVertices.Count}");
                return false;
            }

            // Both lists are sorted by position with the same tolerance, so vertices at matching
            // points land at the same index and are paired by list position rather than by
            // searching.
            aVertices.Sort((v1, v2) => VectorCompare.Compare(v1.Point, v2.Point, Tolerance.Linear));
            bVertices.Sort((v1, v2) => VectorCompare.Compare(v1.Point, v2.Point, Tolerance.Linear));

            foreach (var (aVertex, bVertex) in aVertices.Zip(bVertices, (v1, v2) => (v1, v2)))
            {
                if (!CompareVertices(aVertex, bVertex))
                {
                    Reporter?.Report($"PolyBrepCompare: cannot find pair of equal vertices.");
                    return false;
                }

                if (CompareWithAttributes && !aVertex.HasEqualAttributes(bVertex))
                {
                    Reporter?.Report($"PolyBrepCompare: Different attributes on vertices");
                    return false;
                }

                // Add throws if a vertex is already a key. The pairing stored here is what
                // FindEqualEdges reads back through the indexer.
                _verticesMap.Add(aVertex, bVertex);
            }

            return true;
        }

        private bool FindEqualEdges(IwPolyBrep brep, IwPolyBrep reference)
        {
            foreach (IwPolyVertex adjVertex in brep.GetVertices())
            {
                // Every vertex of brep was mapped by FindEqualVertices, so the indexer finds a
                // partner. Called without that step, it would throw KeyNotFoundException.
                IwPolyVertex vertex = _verticesMap[adjVertex];

                // Each vertex's adjacent edges are compared as a group: counts first, then both
                // lists sorted the same way and paired by index.
                var aList = adjVertex.GetPolyEdges().ToList();
                var bList = vertex.GetPolyEdges().ToList();

                if (aList.Count != bList.Count)
                {
                    Reporter?.Report($"PolyBrepCompare: Number of adjacent edges is different: actual={aList.Count}," +
                        $" expected={bList.Count}, vertex={adjVertex.Point}");
                    return false;
                }
                
                aList.Sort(new PolyEdgesComparer());
                bList.Sort(new PolyEdgesComparer());

                foreach (var (edge, otherEdge) in aList.Zip(bList, (e1, e2)=> (e1, e2)))
                {
                    // An edge between two vertices is reached once from each end. Once it has a
                    // partner it is not compared or checked for attributes again.
                    if (!_edgesMap.ContainsKey(edge))
                    {
                        if (!CompareEdges(edge, otherEdge))
                        {
                            Reporter?.Report($"PolyBrepCompare: cannot find pair of equal edges.");
                            return false;
                        }

                        if (CompareWithAttributes && !edge.HasEqualAttributes(otherEdge))
                        {
                            Reporter?.Report($"PolyBrepCompare: Different attributes on edges");
                            return false;
                        }

                        _edgesMap.Add(edge, otherEdge);
                    }
                }
            }
            
            return true;
        }

        private bool CompareEdges(IwPolyEdge edge, IwPolyEdge otherEdge)
        {
            _edgesMap.TryGetValue(edge, out IwPolyEdge outValue);
            if (outValue != null && ReferenceEquals(outValue, otherEdge))
                return true;

            if (ReferenceEquals(edge, otherEdge))
                return true;

            if (edge is null || otherEdge is null)
            {
                Reporter?.Report("IwPolyEdge: Null reference");
                return false;
            }

            // Start is compared with start and end with end, so two edges joining the same points
            // in opposite directions do not match.
            if (!CompareVertices(edge.StartVertex, otherEdge.StartVertex))
            {
                Reporter?.Report("IwPolyEdge: Start vertices are different");
                return false;
            }

            if (!CompareVertices(edge.EndVertex, otherEdge.EndVertex))
            {
                Reporter?.Report("IwPolyEdge: End vertices are different");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Orders edges by start point, then by the point at parameter 0.5, then by the normal at
        /// the start vertex, each compared with a fixed 1e-10 tolerance. The first nonzero result
        /// decides, so the midpoint is only consulted when start points tie, and the normal only
        /// when midpoints tie as well.
        /// </summary>
        private class PolyEdgesComparer : IComparer<IwPolyEdge>
        {
            public int Compare(IwPolyEdge e1, IwPolyEdge e2)
            {
                IwVector3d[] edgeData1 = GetEdgeData(e1);
                IwVector3d[] edgeData2 = GetEdgeData(e2);
                for (int i = 0; i < edgeData1.Length; i++)
                {
                    int compare = VectorCompare.Compare(edgeData1[i], edgeData2[i], 1e-10);
                    if (compare != 0)
                        return compare;
                }
                return 0;

            }

            private IwVector3d[] GetEdgeData(IwPolyEdge e)
            {
                var edgeData = new IwVector3d[3];
                edgeData[0] = e.StartPoint;
                e.EvaluatePoint(0.5, out edgeData[1]);
                edgeData[2] = e.ComputeEdgeStartVertexNormal(true, true);
                return edgeData;

            }
        }
        #endregion
    }
}
