using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using Obtevia.Utils;

namespace Teltazo.SolidsSharp.Polygon
{
    [Serializable()]
    public partial class IwPolyVertex :
      IwTopology, IIntrusiveListNode<IwPolyVertex, IwPolyBrep>
    {
        internal double m_dTolerance;
        internal IwVector3d m_vPoint;
        internal IwPolyEdge m_pEdgeList;

        public IntrusiveList<IwPolyVertex, IwPolyBrep> List { get; set; }
        public IwPolyVertex NextListNode { get; set; }
        public IwPolyVertex PreviousListNode { get; set; }
        public IwVector3d Point
        {
            get { return m_vPoint; }
            set
            {
                // Only x and y are checked for infinity and NaN; z is stored without any check.
                IwAssert.IsTrue(!double.IsInfinity(value.x) && !double.IsNaN(value.x));
                IwAssert.IsTrue(!double.IsInfinity(value.y) && !double.IsNaN(value.y));
                m_vPoint = value;
            }
        }

        public double Tolerance
        {
            get
            {
                return m_dTolerance;
            }
        }

        public IwPolyEdge EdgeList
        {
            get
            {
                return m_pEdgeList;
            }
        }

        public IwPolyVertex(IwVector3d crVertexPoint, double dTolerance)
        {
            Point = crVertexPoint;
            m_dTolerance = dTolerance;
        }

        public IwPolyBrep PolyBrep
        {
            get { return List?.Owner; }
        }

        /// <summary>
        ///  Initializes the IwPolyVertex with the passed values
        /// </summary>
        /// <param name="crVertexPoint">The position of vertex</param>
        /// <param name="dTolerance">The assigned tolerance of the vertex</param>
        public void InitializeWithValues(IwVector3d crVertexPoint, double dTolerance)
        {
            // Initialize clears the edge ring, so this must run before the point and tolerance are
            // assigned, and it also resets the base state.
            Initialize();
            // The field is set directly, so the finite-value checks in the Point setter do not run
            // here.
            m_vPoint = crVertexPoint;
            m_dTolerance = dTolerance;
        }

        /// <summary>
        /// Uses the empty constructor to initialize all member data to zeros.
        /// </summary>
        public override void Initialize()
        {
            m_pEdgeList = null;
            base.Initialize();
        }

        /// <summary>
        /// Explicitly Release all member data and reset member data to initial zero values for next consumer reuse.
        /// </summary>
        public override void Dispose()
        {
            // Disposing more than once is ignored; the edge ring is dropped and the vertex is
            // taken out of its intrusive list before the base class releases its state.
            if (IsDisposed) return;
            {
                // remove attached list entirely
                m_pEdgeList = null;

                IntrusiveListExtensions.Dispose<IwPolyVertex, IwPolyBrep>(this);
            }
            base.Dispose();
        }


        /// <summary>
        /// Creats an empty array.
        /// </summary>
        /// <returns>List<IwPolyVertex>.</returns>
        public static List<IwPolyVertex> CreateArray()
        {
            return new List<IwPolyVertex>();
        }

        /// <summary>
        /// Checks, if a vertex has non manifold edges.
        /// </summary>
        /// <returns></returns>
        public bool HasNonManifoldEdges()
        {
            foreach (IwPolyEdge edge in EnumerateStartingEdges())
            {
                if (edge.IsNonManifold()) return true;
            }
            return false;
        }

        /// <summary>
        /// Inserts the edge in front of the current head of this vertex's circular edge ring and
        /// makes it the new head. For example, with ring A-&gt;B-&gt;A, adding C gives
        /// C-&gt;A-&gt;B-&gt;C with head C.
        /// </summary>
        public void AddPolyEdge(IwPolyEdge pEdgeToStartAtVertex)
        {
            pEdgeToStartAtVertex.m_pVertex = this;

            // The first edge forms a one-element ring by pointing to itself in both directions.
            if (m_pEdgeList == null)
            {
                m_pEdgeList = pEdgeToStartAtVertex;
                pEdgeToStartAtVertex.m_pNextEdgeAtV = pEdgeToStartAtVertex;
                pEdgeToStartAtVertex.m_pPrevEdgeAtV = pEdgeToStartAtVertex;
                return;
            }

            pEdgeToStartAtVertex.m_pNextEdgeAtV = m_pEdgeList;
            pEdgeToStartAtVertex.m_pPrevEdgeAtV = m_pEdgeList.m_pPrevEdgeAtV;
            // A head with a null previous link means the ring is broken; the new edge is still
            // made head, but it is not spliced into the ring.
            if (m_pEdgeList.m_pPrevEdgeAtV != null)
            {
                m_pEdgeList.m_pPrevEdgeAtV.m_pNextEdgeAtV = pEdgeToStartAtVertex;
                m_pEdgeList.m_pPrevEdgeAtV = pEdgeToStartAtVertex;
            }
            else
            {
                IwAssert.Message("Problem in AddPolyEdge");
            }

            m_pEdgeList = pEdgeToStartAtVertex;
        }

        /// <summary>
        /// Unlinks an edge from this vertex's ring; the edge must start at this vertex, and its
        /// vertex and ring links are cleared afterwards.
        /// </summary>
        public void RemovePolyEdge(IwPolyEdge pEdgeStartingAtThisVertex)
        {
            IwAssert.IsTrue(pEdgeStartingAtThisVertex.m_pVertex == this);

            IwPolyEdge prevEdge = pEdgeStartingAtThisVertex.m_pPrevEdgeAtV;
            IwPolyEdge nextEdge = pEdgeStartingAtThisVertex.m_pNextEdgeAtV;

            pEdgeStartingAtThisVertex.m_pPrevEdgeAtV = null;
            pEdgeStartingAtThisVertex.m_pNextEdgeAtV = null;
            // The head moves to the next edge before unlinking so the ring keeps a valid entry
            // point.
            if (m_pEdgeList == pEdgeStartingAtThisVertex) m_pEdgeList = nextEdge;

            // An edge whose previous link is itself was the only edge, so the ring becomes empty.
            if (prevEdge == pEdgeStartingAtThisVertex)
            {
                IwAssert.IsTrue(nextEdge == prevEdge);

                m_pEdgeList = null;
            }
            else
            {
                nextEdge.m_pPrevEdgeAtV = prevEdge;
                prevEdge.m_pNextEdgeAtV = nextEdge;
            }

            pEdgeStartingAtThisVertex.m_pVertex = null;
        }

        /// <summary>
        /// Groups the starting edges into face sectors: from each unseen edge it walks clockwise
        /// through CWPolyEdge.Radial and counterclockwise through Radial.CCWPolyEdge, adding every
        /// edge it reaches to the same group.
        /// </summary>
        public IwTGroups<IwPolyEdge> FindConnectedFaceSectors()
        {
            IwTGroups<IwPolyEdge> polyEdgeGroups = new IwTGroups<IwPolyEdge>();
            HashSet<IwPolyEdge> edgesFound = new HashSet<IwPolyEdge>();

            foreach (IwPolyEdge edge in EnumerateStartingEdges())
            {
                //if a polyedge has been added in another group previously
                if (edgesFound.Contains(edge))
                {
                    continue;
                }
                else
                {
                    edgesFound.Add(edge);
                    polyEdgeGroups.NewGroup();
                    polyEdgeGroups.AddObjectToCurrentGroup(edge);

                    IwPolyEdge current = edge;

                    //CW
                    while (current != null)
                    {
                        // A wire edge has no face to rotate through, so the clockwise walk stops
                        // at it.
                        if (current.IsWire()) break;

                        current = current.CWPolyEdge.Radial;
                        // Stops at an open boundary (null radial) or when the walk has closed back
                        // on the starting edge.
                        if (current == null || current == edge) { break; }

                        polyEdgeGroups.AddObjectToCurrentGroup(current);
                        edgesFound.Add(current);
                    }

                    //CCW
                    current = edge;
                    while (current != null)
                    {
                        // The counterclockwise walk goes only through manifold edges; anything
                        // else ends the sector on that side.
                        if (!current.IsManifold()) break;

                        current = current.Radial.CCWPolyEdge;
                        if (current == null || current == edge) break;

                        polyEdgeGroups.AddObjectToCurrentGroup(current);
                        edgesFound.Add(current);
                    }
                }
            }
            return polyEdgeGroups;
        }

        /// <summary>
        /// Counts the number of polyedges starting at this vertex
        /// </summary>
        /// <returns>Number of polyedges starting at this vertex</returns>
        public int ComputeValence()
        {
            // An incoming edge is not counted when it has a radial partner, because that partner
            // is already counted as an outgoing edge; incoming edges with no radial still add one.
            int valence = 0;
            foreach (IwPolyEdge polyEdge in EnumeratePolyEdges())
            {
                if (polyEdge.EndVertex == this && polyEdge.Radial != null) continue;
                ++valence;
            }
            return valence;
        }

        /// <summary>
        /// Finds all polyedges connected to this vertex organised in sectors
        /// </summary>
        /// <param name="edgeSectors">Sector of polyedges</param>
        /// <param name="edgesPerSector">Number of polyedges starting at each vertex</param>
        public void FindConnectedEdgeSectors(out List<IwPolyEdge> edgeSectors,
          out List<int> edgesPerSector)
        {
            edgeSectors = new List<IwPolyEdge>();
            edgesPerSector = new List<int>();
            List<IwPolyEdge> connectedPolyEdges = new List<IwPolyEdge>();
            Stack<IwPolyEdge> stack = new Stack<IwPolyEdge>();
            foreach (var edge in GetStartingPolyEdges())
            {
                // Edges already placed in a sector and wire edges never start a new sector.
                if (edgeSectors.Contains(edge) || edge.IsWire()) continue;
                connectedPolyEdges.Clear();
                // The visited set is fresh for each sector, so an edge can appear in more than one
                // sector if it was not in edgeSectors when that search started.
                HashSet<IwPolyEdge> allFoundPolyEdges = new HashSet<IwPolyEdge>();
                connectedPolyEdges.Add(edge);
                stack.Push(edge);
                allFoundPolyEdges.Add(edge);
                while (stack.Count > 0)
                {
                    IwPolyEdge currentEdge = stack.Pop();
                    if (currentEdge == null) continue;
                    // Neighbours of an edge are explored only when its clockwise edge exists.
                    if (currentEdge.CWPolyEdge != null)
                    {
                        var cwCwEdge = currentEdge.CWPolyEdge.Radial;
                        if (cwCwEdge != null && !allFoundPolyEdges.Contains(cwCwEdge))
                        {
                            connectedPolyEdges.Add(cwCwEdge);
                            stack.Push(cwCwEdge);
                            allFoundPolyEdges.Add(cwCwEdge);
                        }
                        if (currentEdge.Radial != null)
                        {
                            var radialCCWPolyEdge = currentEdge.Radial.CCWPolyEdge;
                            if (!allFoundPolyEdges.Contains(radialCCWPolyEdge))
                            {
                                connectedPolyEdges.Add(radialCCWPolyEdge);
                                stack.Push(radialCCWPolyEdge);
                                allFoundPolyEdges.Add(radialCCWPolyEdge);
                            }

                        }
                        if (currentEdge.Mate != null)
                        {
                            var mateRadialCCWPolyEdge = currentEdge.Mate.Radial;
                            if (mateRadialCCWPolyEdge != null && !allFoundPolyEdges.Contains(mateRadialCCWPolyEdge))
                            {
                                connectedPolyEdges.Add(mateRadialCCWPolyEdge);
                                stack.Push(mateRadialCCWPolyEdge);
                                allFoundPolyEdges.Add(mateRadialCCWPolyEdge);
                            }

                        }
                        if (currentEdge.Radial != null)
                        {
                            var radiMatecCCWPolyEdge = currentEdge.Radial.Mate;
                            if (radiMatecCCWPolyEdge != null && !allFoundPolyEdges.Contains(radiMatecCCWPolyEdge))
                            {
                                connectedPolyEdges.Add(radiMatecCCWPolyEdge);
                                stack.Push(radiMatecCCWPolyEdge);
                                allFoundPolyEdges.Add(radiMatecCCWPolyEdge);
                            }
                        }
                    }
                }
                edgesPerSector.Add(connectedPolyEdges.Count);
                edgeSectors.AddRange(connectedPolyEdges);
            }
        }

        /// <summary>
        /// Finds all laminas edges ending at the specified vertex.
        /// </summary>
        /// <returns>List<IwPolyEdge>.</returns>
        public List<IwPolyEdge> FindLaminaEdgesEndingAtVertex()
        {
            List<IwPolyEdge> laminaEdges = new List<IwPolyEdge>();
            // find outgoing laminas
            foreach (IwPolyEdge polyEdge in EnumerateStartingEdges())
            {
                if (polyEdge.CWPolyEdge.IsLamina())
                {
                    laminaEdges.Add(polyEdge.CWPolyEdge);
                }
            }

            return laminaEdges;
        }
        #region Finding Neighbouring Information
        /// <summary>
        ///  Request the list of polyedges starting at this vertex.
        /// </summary>
        public List<IwPolyEdge> GetPolyEdges()
        {
            List<IwPolyEdge> edges = new List<IwPolyEdge>();
            GetPolyEdges(edges);

            return edges.ToList();
        }

        /// <summary>
        ///  Enumerate the list of polyedges starting at this vertex.
        /// </summary>
        public IEnumerable<IwPolyEdge> EnumeratePolyEdges()
        {
            IwPolyEdge currentEdge = FirstPolyEdge;
            if (currentEdge == null) { yield break; }
            do
            {
                yield return currentEdge;

                if (currentEdge.Radial != null && currentEdge.Radial.IsWire())
                    yield return currentEdge.Radial;

                // For a face edge, CWPolyEdge is treated as the edge arriving at this vertex
                // within the same face.
                if (!currentEdge.IsWire()) yield return currentEdge.CWPolyEdge;

                currentEdge = currentEdge.m_pNextEdgeAtV;
            }
            while (currentEdge != m_pEdgeList);
            yield break;
        }

        public int PolyEdgesCount()
        {
            return EnumeratePolyEdges().Count();
        }

        /// <summary>
        /// Clears a list with a list of polyedges starting at this vertex.
        /// </summary>
        /// <param name="rEdges">The list to store the found polyedges.</param>
        public void GetPolyEdges(List<IwPolyEdge> rEdges)
        {
            rEdges.Clear();

            rEdges.AddRange(EnumeratePolyEdges());
        }

        /// <summary>
        /// Clears a list with a list of polyfaces belonging to this polyvertex.
        /// </summary>
        /// <param name="rFaces">The list to store the found polyfaces.</param>
        public void GetPolyFaces(List<IwPolyFace> rFaces)
        {
            rFaces.Clear();
            IwPolyEdge pEdgeStartingAtVertex = m_pEdgeList;
            if (pEdgeStartingAtVertex == null) { return; }
            do
            {
                if (!pEdgeStartingAtVertex.IsWire())
                {
                    rFaces.Add(pEdgeStartingAtVertex.PolyFace);
                }
                pEdgeStartingAtVertex = pEdgeStartingAtVertex.m_pNextEdgeAtV;
            } while (pEdgeStartingAtVertex != m_pEdgeList);

        }

        /// <summary>
        /// Enumerates over all polyfaces belonging to this polyvertex.
        /// </summary>
        public IEnumerable<IwPolyFace> EnumeratePolyFaces()
        {
            // don't use GetPolyEdges, its EnumeratePolyEdges and PolyEdgesCount to slow!!!
            return EnumerateStartingEdges().Where(edge => !(edge.IsWire())).Select(edge => edge.PolyFace);
        }

        /// <summary>
        ///  Request the list of polyedges starting at this vertex.
        /// </summary>
        public List<IwPolyEdge> GetStartingPolyEdges()
        {
            return EnumerateStartingEdges().ToList();
        }

        /// <summary>
        /// Counts the number of polyedges starting at this vertex.
        /// </summary>
        public int GetValence()
        {
            return EnumerateStartingEdges().Count();
        }

        /// <summary>
        ///  Enumerate the list of polyedges starting at this vertex.
        /// </summary>
        public IEnumerable<IwPolyEdge> EnumerateStartingEdges()
        {
            // The edges starting at a vertex form a circular list through m_pNextEdgeAtV; the walk
            // stops on returning to m_pEdgeList, or when an edge points to itself, which guards
            // against a one-edge ring.
            if (m_pEdgeList == null) yield break;

            IwPolyEdge edge = m_pEdgeList;
            do
            {
                yield return edge;

                var next = edge.m_pNextEdgeAtV;
                // A self-linked edge ends the walk even when it is not the list head, so a partly
                // linked ring cannot loop forever.
                if (next == edge) break;
                edge = next;
            }
            while (edge != m_pEdgeList);
        }

        /// <summary>
        ///  compute an array of polyedges starting at this vertex in CCW order.
        /// </summary>
        public void GetStartingPolyEdgesCCW(List<IwPolyEdge> rEdges)
        {
            rEdges.Clear();

            // Walks from the head in the CCW direction through CWPolyEdge.Radial; an open boundary
            // with a null radial ends the list before the full ring is covered.
            IwPolyEdge pEdgeCWIter = m_pEdgeList;
            if (pEdgeCWIter == null) return;

            while (true)
            {
                rEdges.Add(pEdgeCWIter);

                IwPolyEdge pEdgeCWNextIter = pEdgeCWIter;

                IwPolyEdge pEdgeCCWNextIter = pEdgeCWIter.CWPolyEdge.Radial;
                if (pEdgeCCWNextIter == null) break;

                pEdgeCWIter = pEdgeCCWNextIter;

                // Stops when the step returns the same edge, which is the singular case, or
                // returns to the head.
                if ((pEdgeCWIter == pEdgeCWNextIter) || (pEdgeCWIter == m_pEdgeList))
                    break;  // close loop by rotating back to first edge or to last one before again (singular case)
            }

            return;
        }

        #endregion
        #region Neighbourhood queries
        /// <summary>
        ///  Requests the list of vertices adjacent to this vertex with 1 ring = 1 connection to an adjacent key vertex.
        /// </summary>
        /// <param name="numRings">The number of adjacent rings to get,1 = only full face border, higher = include neighbour faces of the current face as well.</param>
        /// <returns>A list of IwPolyVertex</returns>
        public List<IwPolyVertex> GetAdjacentVertexRings(int numRings)
        {
            List<IwPolyVertex> adjacentVertexRings = new List<IwPolyVertex>();
            adjacentVertexRings.Add(this);
            IwPolyEdge polyEdge = FirstPolyEdge;
            if (polyEdge == null) return adjacentVertexRings;

            HashSet<IwPolyVertex> usedVertices = new HashSet<IwPolyVertex>();
            List<IwPolyVertex> nextLevelVertices = new List<IwPolyVertex>();
            List<IwPolyVertex> thisLevelVertices = new List<IwPolyVertex>();
            thisLevelVertices.Add(this);
            usedVertices.Add(this);
            for (int i = 0; i < numRings; ++i)
            {
                foreach (IwPolyVertex vertex in thisLevelVertices)
                {
                    foreach (IwPolyEdge edge in vertex.EnumerateStartingEdges())
                    {
                        IwPolyVertex endVertex = edge.EndVertex;
                        if (!usedVertices.Contains(endVertex))
                        {
                            usedVertices.Add(endVertex);
                            nextLevelVertices.Add(endVertex);
                        }
                    }
                }
                adjacentVertexRings.AddRange(nextLevelVertices);
                // Swapping the lists lets the just-found ring be expanded next while the old list
                // is reused after it is cleared.
                Std.Swap(ref thisLevelVertices, ref nextLevelVertices);
                nextLevelVertices.Clear();
            }
            return adjacentVertexRings;
        }

        /// <summary>
        /// Breadth-first growth where a neighbour is kept only when it is closer than maxDistance
        /// to this vertex; every vertex is tested only once, so a vertex outside the distance is
        /// never reconsidered through another path.
        /// </summary>
        public void GetAdjacentVertexRingsInDistance(double maxDistance, List<IwPolyVertex> adjacentVertexRings)
        {
            adjacentVertexRings.Clear();
            IwPolyEdge polyEdge = FirstPolyEdge;
            if (polyEdge == null)
            {
                IwAssert.Fails("FirstPolyEdge is null in GetAdjacentVertexRingsInDistance");
                return;
            }
            adjacentVertexRings.Add(this);
            List<IwPolyEdge> edges = new List<IwPolyEdge>();
            List<IwPolyVertex> nextLevelVertices = new List<IwPolyVertex>();
            List<IwPolyVertex> thisLevelVertices = new List<IwPolyVertex>();
            thisLevelVertices.Add(this);
            // Despite its name, this set holds the vertices already tested, including rejected
            // ones; this vertex itself is not in it, so it can be added again as a neighbour.
            HashSet<IwPolyVertex> unusedVertices = new HashSet<IwPolyVertex>();

            // Caps the number of rings at 1000 so a very large maxDistance still ends.
            int maxNumLevels = 1000;
            for (int i = 0; i < maxNumLevels; ++i)
            {
                foreach (IwPolyVertex vertex in thisLevelVertices)
                {
                    vertex.GetPolyEdges(edges);
                    foreach (IwPolyEdge edge in edges)
                    {
                        IwPolyVertex startVertex = edge.StartVertex;
                        IwPolyVertex endVertex = edge.EndVertex;
                        if (!unusedVertices.Contains(startVertex))
                        {
                            unusedVertices.Add(startVertex);
                            if (startVertex.Point.DistanceBetween(Point) < maxDistance)
                                nextLevelVertices.Add(startVertex);
                        }
                        if (!unusedVertices.Contains(endVertex))
                        {
                            unusedVertices.Add(endVertex);
                            if (endVertex.Point.DistanceBetween(Point) < maxDistance)
                                nextLevelVertices.Add(endVertex);
                        }
                    }
                }
                if (nextLevelVertices.Count == 0)
                    break;
                adjacentVertexRings.AddRange(nextLevelVertices);
                thisLevelVertices.Clear();
                thisLevelVertices.AddRange(nextLevelVertices);
                nextLevelVertices.Clear();
            }
        }

        /// <summary>
        /// Get all edges from neighbor vertices that are laminas and within a specified distance.
        /// </summary>
        /// <param name="maxDistance">Maximum distance.</param>
        /// <returns>List<IwPolyEdge>.</returns>
        public List<IwPolyEdge> GetAdjacentLaminasWithinDistance(double maxDistance)
        {
            List<IwPolyEdge> adjacentLaminas = new List<IwPolyEdge>();
            HashSet<IwPolyEdge> unusedEdges = new HashSet<IwPolyEdge>();
            Stack<IwPolyVertex> vertices = new Stack<IwPolyVertex>();
            vertices.Push(this);
            while (vertices.Count > 0)
            {
                IwPolyVertex vertex = vertices.Pop();
                var edges = vertex.EnumerateStartingEdges();
                foreach (IwPolyEdge edge in edges)
                {
                    // An edge is marked visited only when it passes the distance test, so a lamina
                    // that is too far can be evaluated again from another vertex but never added.
                    if (edge.IsLamina() && !unusedEdges.Contains(edge))
                    {
                        edge.EvaluatePoint(0.5, out IwVector3d midPoint);
                        if (midPoint.DistanceBetween(Point) < maxDistance)
                        {
                            unusedEdges.Add(edge);
                            vertices.Push(edge.EndVertex);
                        }
                    }
                    var previousEdge = edge.CWPolyEdge;
                    if (previousEdge.IsLamina() && !unusedEdges.Contains(previousEdge))
                    {
                        previousEdge.EvaluatePoint(0.5, out IwVector3d previousMidPoint);
                        if (previousMidPoint.DistanceBetween(Point) < maxDistance)
                        {
                            unusedEdges.Add(previousEdge);
                            vertices.Push(previousEdge.StartVertex);
                        }
                    }
                }
            }
            adjacentLaminas.AddRange(unusedEdges);
            return adjacentLaminas;
        }

        /// <summary>
        /// Gets the list of faces connected to this vertex.
        /// </summary>
        /// <param name="maxDistance">Maximum distance.</param>
        /// <returns>HashSet<IwPolyFace>.</returns>
        public HashSet<IwPolyFace> GetAdjacentFacesWithinDistance(double maxDistance)
        {
            HashSet<IwPolyFace> adjacentFaces = new HashSet<IwPolyFace>();
            List<IwPolyVertex> currentVertices = new List<IwPolyVertex>();
            List<IwPolyVertex> nextVertices = new List<IwPolyVertex>();
            HashSet<IwPolyVertex> usedVertices = new HashSet<IwPolyVertex>();

            currentVertices.Add(this);
            usedVertices.Add(this);
            while (currentVertices.Count > 0)
            {
                int currentFaces = adjacentFaces.Count;
                foreach (IwPolyVertex vertex in currentVertices)
                {
                    var edges = vertex.EnumerateStartingEdges();
                    foreach (IwPolyEdge edge in edges)
                    {
                        IwPolyFace face = edge.PolyFace;
                        if (face != null && Point.DistanceBetween(face.GetPoint()) < maxDistance)
                        {
                            adjacentFaces.Add(face);
                        }
                        IwPolyVertex endVertex = edge.EndVertex;
                        // Vertex expansion uses a distance of at most maxDistance, while faces
                        // need strictly less than it, so a vertex at exactly maxDistance is
                        // visited even though a face at that distance is excluded.
                        if (endVertex != null && endVertex.Point.DistanceBetween(Point) <= maxDistance &&
                            !usedVertices.Contains(endVertex))
                        {
                            usedVertices.Add(endVertex);
                            nextVertices.Add(endVertex);
                        }
                    }
                }
                // Stops when a whole ring of vertices added no new face, even if more vertices lie
                // within range.
                if (adjacentFaces.Count == currentFaces)
                    break;
                Std.Swap(ref currentVertices, ref nextVertices);
                nextVertices.Clear();
            }
            return adjacentFaces;
        }
        #endregion
        #region Queries for Edges and Faces Between Vertices
        /// <summary>
        /// Finds the polyedge between the current and the specified polyvertex.
        /// </summary>
        /// <param name="pOtherVertex">The specified polyvertex.</param>
        /// <param name="rpEdgeBetweenVertices">The resulting polyedge.</param>
        public void FindPolyEdgeBetween(IwPolyVertex pOtherVertex, out IwPolyEdge rpEdgeBetweenVertices)
        {
            rpEdgeBetweenVertices = null;

            // check edges starting at first vertex
            foreach (IwPolyEdge edge in EnumerateStartingEdges())
            {
                if (edge.EndVertex == pOtherVertex)
                {
                    rpEdgeBetweenVertices = edge;
                    return;
                }
            }

            // check edges starting at second vertex
            foreach (IwPolyEdge edge in pOtherVertex.EnumerateStartingEdges())
            {
                if (edge.EndVertex == this)
                {
                    rpEdgeBetweenVertices = edge;
                    return;
                }
            }
        }

        /// <summary>
        /// Finds all oriented polyedges between the current and the specified polyvertex.
        /// </summary>
        /// <param name="pOtherVertex">The specified polyvertex.</param>
        /// <returns>HashSet<IwPolyEdge>.</returns>
        public HashSet<IwPolyEdge > FindOrientedPolyEdgesBetween(IwPolyVertex pOtherVertex)
        {
            return EnumerateStartingEdges().Where(edge => edge.EndVertex == pOtherVertex).ToHashSet();
        }

        /// <summary>
        /// Finds all polyfaces between the current and the specified polyvertex.
        /// </summary>
        /// <param name="pOtherVertex">The specified polyvertex.</param>
        /// <returns>HashSet<IwPolyFace>.</returns>
        public HashSet<IwPolyFace> FindPolyFacesBetween(IwPolyVertex pOtherVertex)
        {
            HashSet<IwPolyFace> polyFacesBetween = new HashSet<IwPolyFace>();

            HashSet<IwPolyFace> facesAtVertices = new HashSet<IwPolyFace>();

            foreach (IwPolyEdge edge in EnumerateStartingEdges())
            {
                if (edge.PolyFace != null)
                    facesAtVertices.Add(edge.PolyFace);
            }


            foreach (IwPolyEdge edge in pOtherVertex.EnumerateStartingEdges())
            {
                if (edge.PolyFace != null && facesAtVertices.Contains(edge.PolyFace))
                {
                    polyFacesBetween.Add(edge.PolyFace);
                }
            }
            return polyFacesBetween;
        }

        /// <summary>
        /// Finds all polyedges between the current and the specified polyvertex.
        /// </summary>
        /// <param name="pOtherVertex">The specified polyvertex.</param>
        /// <returns>HashSet<IwPolyEdge>.</returns>
        public HashSet<IwPolyEdge> FindPolyEdgesBetween(IwPolyVertex pOtherVertex)
        {
            HashSet<IwPolyEdge> allEdgesBetween = new HashSet<IwPolyEdge>();

            // check edges at vertex 1
            foreach (IwPolyEdge edge in EnumerateStartingEdges())
            {
                if (edge.EndVertex == pOtherVertex)
                {
                    allEdgesBetween.Add(edge);
                }
            }

            // check edges at vertex 2
            foreach (IwPolyEdge edge in pOtherVertex.EnumerateStartingEdges())
            {
                if (edge.EndVertex == this)
                {
                    allEdgesBetween.Add(edge);
                }
            }
            return allEdgesBetween;
        }
        #endregion
        #region Getters for the various entities
        /// <summary>
        ///	 Requests the first polyedge of the vertex.
        /// </summary>
        public IwPolyEdge FirstPolyEdge { get { return m_pEdgeList; } }

        /// <summary>
        /// Enumerates all polyedges of the specified face around the current polyvertex.
        /// </summary>
        /// <param name="crPolyFace">The specified polyface.</param>
        /// <returns>IEnumerable<IwPolyEdge>.</returns>
        public IEnumerable<IwPolyEdge> EnumeratePolyEdgesOfFace(IwPolyFace crPolyFace)
        {
            foreach (IwPolyEdge edge in EnumerateStartingEdges())
            {
                if (edge.PolyFace == crPolyFace)
                {
                    yield return edge;
                }
            }
        }
        #endregion
        #region Queries to motivate Modification Operations
        /// <summary>
        /// Determine if this vertex is an isolated polyline.
        /// </summary>
        /// <returns></returns>
        public bool IsSingleVertexLoop()
        {
            IwPolyEdge polyEdge = FirstPolyEdge;
            // True only for a vertex whose first edge is a lamina looping back to itself through
            // CCWPolyEdge, meaning a single edge that makes up a whole loop.
            if (polyEdge == null || polyEdge.CCWPolyEdge != polyEdge || !polyEdge.IsLamina()) { return false; }
            return true;
        }

        /// <summary>
        /// Determine if this vertex is on a topologic boundary.
        /// </summary>
        public bool IsTopologicalVertex()
        {
            // The pooled list is returned when the using scope ends, so edgesDefined must not be
            // kept beyond this method.
            using var edgesDefinedChkout = ObjectPool.CheckoutList(PolyEdgesCount(), out List<IwPolyEdge> edgesDefined);

            foreach (IwPolyEdge polyEdge in EnumeratePolyEdges())
            {
                if (polyEdge.IsWire()) continue;
                edgesDefined.Add(polyEdge);
            }

            bool isTopologicalVertex = false;
            if (edgesDefined.Count == 2 &&
              edgesDefined[0].IsLamina() &&
              edgesDefined[1].IsLamina())
                isTopologicalVertex = true;

            if (edgesDefined.Count == 4)
            {
                // Every element of edgesDefined is a face edge, so the IsWire checks inside this
                // branch never succeed and only the lamina test decides.
                if (edgesDefined[0].IsLamina() || edgesDefined[0].IsWire())
                {
                    bool allEdgesAreLamina = true;
                    foreach (var edge in edgesDefined)
                    {
                        if (!(edge.IsLamina() || edge.IsWire()))
                        {
                            allEdgesAreLamina = false;
                            break;
                        }
                    }
                    if (allEdgesAreLamina)
                        isTopologicalVertex = true;
                }
                else if (edgesDefined[0].IsManifold() && edgesDefined[1].IsManifold() &&
                  edgesDefined[2].IsManifold() && edgesDefined[3].IsManifold())
                    isTopologicalVertex = true;
            }

            // A vertex with only wire edges, or none at all, is always treated as topological.
            if (edgesDefined.Count == 0)
                return true;

            if (!isTopologicalVertex)
                return false;

            IwPolyEdge firstEdge = edgesDefined[0];
            IwAssert.NotNull(firstEdge);

            // Uses the previous point, this point and the next point along the first edge's face;
            // if this vertex is within tolerance of the segment between its neighbours, it is not
            // a topological corner.
            IwVector3d points1 = firstEdge.CWPolyEdge.StartPoint;
            IwVector3d points2 = firstEdge.StartPoint;
            IwVector3d points4 = firstEdge.EndPoint;

            // Neighbours closer than 1e-10 make a zero-length segment, so the vertex is not
            // treated as topological rather than measuring distance to a point.
            if (points1.DistanceBetweenSquared(points4) < 1e-20)
                return false;

            IwGeometryUtilities.SegmentPointDistanceSquared(points1, points4, points2, out double distSquare, out double t);

            // Compares squared values, so for a tolerance of 0.01 a distance under 0.01 (squared
            // under 0.0001) means the vertex lies along the segment.
            return (distSquare < this.Tolerance * this.Tolerance);
        }

        /// <summary>
        /// Check to see if this vertex contains a full closed disk of faces (eg. the vertex is internal not boundary).
        /// </summary>
        /// <returns></returns>
        public bool HasAClosedDiskOfFaces()
        {
            var edgesDone = new List<IwPolyEdge>();
            foreach (IwPolyEdge pEdgeStartingAtVertex in GetStartingPolyEdges())
            {
                if (!pEdgeStartingAtVertex.IsManifold() || edgesDone.Contains(pEdgeStartingAtVertex)) continue;
                var polyEdge = pEdgeStartingAtVertex;
                edgesDone.Add(pEdgeStartingAtVertex);
                while (true)
                {
                    polyEdge = polyEdge.Radial.CCWPolyEdge;
                    edgesDone.Add(polyEdge);
                    if (!polyEdge.IsManifold())
                        break;
                    else if (polyEdge == pEdgeStartingAtVertex)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Retireves the the set of disconnected regions of faces connected at this vertex
        /// otionally if the wires should to be added as disconnected regions
        /// </summary>
        /// <param name="includeWires">Whether to add polyged starting with a wire as their own disconnected region/></param>
        /// <param name="edgesOfEachDisk">List of polyedges for each disconnected region of faces connected at this vertex/></param>
        /// <param name="closedDisks">For a disconnected region, whether it is open or closed as it has connected faces</param>
        public void GetConnectedFaceDisksAtVertex(bool includeWires, out List<List<IwPolyEdge>> edgesOfEachDisk,
          out List<bool> closedDisks)
        {
            edgesOfEachDisk = new List<List<IwPolyEdge>>();
            closedDisks = new List<bool>();
            List<IwPolyEdge> edgesOutgoing = GetStartingPolyEdges();
            var edgesDone = new List<IwPolyEdge>();

            foreach (IwPolyEdge pEdgeStartingAtVertex in edgesOutgoing)
            {
                if (pEdgeStartingAtVertex.IsManifold() && !edgesDone.Contains(pEdgeStartingAtVertex))
                {
                    List<IwPolyEdge> currentDisk = IwPolyEdge.CreateArray();
                    edgesOfEachDisk.Add(currentDisk);
                    currentDisk.Add(pEdgeStartingAtVertex);
                    IwPolyEdge polyEdge = pEdgeStartingAtVertex;
                    edgesDone.Add(pEdgeStartingAtVertex);
                    bool closedDisk = false;
                    while (true)
                    {
                        // Relies on the current edge being manifold, since Radial is dereferenced
                        // without a null check.
                        polyEdge = polyEdge.Radial.CCWPolyEdge;
                        edgesDone.Add(polyEdge);
                        currentDisk.Add(polyEdge);
                        if (polyEdge.IsManifold())
                        {
                            if (polyEdge == pEdgeStartingAtVertex)
                            {
                                closedDisk = true;
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    if (closedDisk)
                    {
                        closedDisks.Add(true);
                    }
                    else
                    {
                        closedDisks.Add(false);

                        // Open disks are extended clockwise from the start edge until a lamina, a
                        // missing radial or a non-manifold edge is reached.
                        polyEdge = pEdgeStartingAtVertex;
                        while (true)
                        {
                            if (polyEdge.CWPolyEdge.IsLamina())
                            {
                                break;
                            }
                            var rad = polyEdge.CWPolyEdge.Radial;
                            if (rad == null) { break; }
                            polyEdge = rad;
                            edgesDone.Add(polyEdge);
                            currentDisk.Insert(0, polyEdge);
                            if (!polyEdge.CWPolyEdge.IsManifold())
                            {
                                break;
                            }
                            else
                            {
                                // Reaching the start edge again while walking clockwise should not
                                // happen for an open disk, so it fails the assertion and stops.
                                if (polyEdge == pEdgeStartingAtVertex)
                                {
                                    IwAssert.Fails();
                                    break;
                                }
                            }
                        }
                    }
                }
                else if (pEdgeStartingAtVertex.IsWire() &&
                  pEdgeStartingAtVertex.Radial.IsWire())
                {
                    if (includeWires)
                    {
                        List<IwPolyEdge> currentDisk = IwPolyEdge.CreateArray();
                        edgesOfEachDisk.Add(currentDisk);
                        currentDisk.Add(pEdgeStartingAtVertex);
                        closedDisks.Add(false);
                    }
                }
                else if (pEdgeStartingAtVertex.IsLamina() && !edgesDone.Contains(pEdgeStartingAtVertex))
                {

                    List<IwPolyEdge> currentDisk = IwPolyEdge.CreateArray();
                    edgesOfEachDisk.Add(currentDisk);
                    currentDisk.Add(pEdgeStartingAtVertex);
                    closedDisks.Add(false);
                    IwPolyEdge polyEdge = pEdgeStartingAtVertex;
                    edgesDone.Add(pEdgeStartingAtVertex);
                    polyEdge = pEdgeStartingAtVertex;
                    while (true)
                    {
                        if (polyEdge.CWPolyEdge.IsLamina())
                        {
                            break;
                        }
                        var rad = polyEdge.CWPolyEdge.Radial;
                        if (rad == null) { break; }
                        polyEdge = rad;
                        edgesDone.Add(polyEdge);
                        currentDisk.Insert(0, polyEdge);
                        if (!polyEdge.CWPolyEdge.IsManifold())
                        {
                            break;
                        }
                        else
                        {
                            if (polyEdge == pEdgeStartingAtVertex)
                            {
                                IwAssert.Fails();
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if at least one polyedge pointing to this vertex is a lamina.
        /// </summary>
        /// <returns></returns>
        public bool IsLaminaVertex()
        {
            foreach (IwPolyEdge pEdge in EnumeratePolyEdges())
            {
                if (pEdge.IsLamina())
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if the vertex has all its polyedges as either sector boundaries
        /// or strutifched edges
        /// </summary>
        /// <returns></returns>
        public bool IsStrutOrIsthmasVertex()
        {
            foreach (var pEdge in EnumeratePolyEdges())
            {
                if (!pEdge.IsIsthmas() && !pEdge.IsStrut())
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true if it has no incoming or outgoing edges.
        /// </summary>
        /// <returns></returns>
        public bool IsStandaloneVertex()
        {
            return !EnumeratePolyEdges().Any();
        }

        /// <summary>
        /// Returns true if the all the polyedges pointing to this vertex are wires
        /// </summary>
        /// <returns></returns>
        public bool IsWireVertex()
        {
            foreach (IwPolyEdge pEdge in EnumeratePolyEdges())
            {
                if (!pEdge.IsWire())
                    return false;
            }
            return true;
        }
        #endregion
        #region Modification Operations
        /// <summary>
        /// Splits up the vertices of a polyedge to make them laminas.
        /// </summary>
        /// <param name="facesToSplit"></param>
        /// <param name="newVertices">The new vertices.</param>
        public void MakeLamanaSplitByFaces(HashSet<IwPolyFace> facesToSplit, List<IwPolyVertex> newVertices = null)
        {
            if (newVertices != null)
                newVertices.Clear();

            List<IwPolyEdge> interestingEdges = new List<IwPolyEdge>();

            List<IwPolyEdge> allEdges = GetStartingPolyEdges();

            foreach (var thisVertexEdge in allEdges)
            {
                if (!thisVertexEdge.IsWire())
                {
                    // The lamina and non-lamina branches apply the same test.
                    if (thisVertexEdge.IsLamina())
                    {
                        if (facesToSplit.Contains(thisVertexEdge.PolyFace))
                        {
                            interestingEdges.Add(thisVertexEdge);
                        }
                    }
                    else
                    {
                        if (facesToSplit.Contains(thisVertexEdge.PolyFace))
                        {
                            interestingEdges.Add(thisVertexEdge);
                        }
                    }
                }
                else
                {
                    IwPolyEdge radialEdge = thisVertexEdge.Radial;

                    if (radialEdge != null && radialEdge.IsLamina() &&
                      facesToSplit.Contains(radialEdge.PolyFace))
                    {
                        interestingEdges.Add(thisVertexEdge);
                    }
                }
            }

            if (interestingEdges.Count == 0)
                return;

            if (interestingEdges.Count == allEdges.Count)
                return;

            IwPolyVertex newVertex = new IwPolyVertex(Point, Tolerance);

            // The new vertex is put into the brep only when the first chosen edge belongs to one;
            // otherwise it stays unlisted.
            IwPolyBrep brep = interestingEdges[0].PolyBrep;
            if (brep != null)
                brep.VertexListHead.PostInsert(newVertex);

            foreach (IwPolyEdge polyEdge in interestingEdges)
            {
                // Wires taken through their radial face also start at this vertex, so this check
                // keeps only the edges whose ring this vertex owns.
                if (polyEdge.StartVertex == this)
                {
                    RemovePolyEdge(polyEdge);
                    newVertex.AddPolyEdge(polyEdge);
                }
            }

            // The new vertex copies this vertex's notifications so observers treat both halves the
            // same.
            this.CopyNotification(newVertex);

            if (newVertices != null)
                newVertices.Add(newVertex);
        }

        /// <summary>
        /// Splits off one new vertex per extra boundary sector until at most one sector is left;
        /// each pass recomputes the edges because the previous pass removed some.
        /// </summary>
        public void MakeLaminaAndSplitIfNeeded(List<IwPolyVertex> newVertices = null)
        {
            if (newVertices != null)
                newVertices.Clear();

            List<IwPolyEdge> borderEdges = new List<IwPolyEdge>();

            bool finished = false;
            while (!finished)
            {
                List<IwPolyEdge> allEdges = GetStartingPolyEdges();
                finished = true;

                IwPolyEdge lamina = null;

                int manifoldCount = 0;
                foreach (var thisVertexEdge in allEdges)
                {
                    if (!thisVertexEdge.IsWire())
                    {
                        // Despite its name, manifoldCount counts lamina face edges and wire pairs;
                        // one or fewer means there is nothing to split.
                        if (thisVertexEdge.IsLamina())
                            ++manifoldCount;
                    }
                    else if (thisVertexEdge.Radial != null && thisVertexEdge.Radial.IsWire())
                    {
                        ++manifoldCount;
                    }
                }

                if (manifoldCount <= 1)
                    break;

                //find a lamina edge that hasnt been added yet
                foreach (var thisVertexEdge in allEdges)
                {
                    // Only a lamina with no radial partner can start a sector traversal here; if
                    // none exists the loop ends even when the count is still above one.
                    if (thisVertexEdge.IsLamina() && thisVertexEdge.Radial == null)
                    {
                        lamina = thisVertexEdge;
                        break;
                    }
                }

                if (lamina == null)
                    break;

                // Fills borderEdges with the sector around the lamina's start vertex; the edges of
                // that sector that start here are moved onto the new vertex.
                lamina.SectorTraversalAroundStartVertex(borderEdges);

                finished = false;

                IwPolyVertex newVertex = new IwPolyVertex(Point, Tolerance);

                IwPolyBrep brep = lamina.PolyBrep;
                if (brep != null)
                    brep.VertexListHead.PostInsert(newVertex);

                foreach (IwPolyEdge polyEdge in borderEdges)
                {
                    if (polyEdge.StartVertex == this)
                    {
                        RemovePolyEdge(polyEdge);
                        newVertex.AddPolyEdge(polyEdge);
                    }
                }

                if (newVertices != null)
                    newVertices.Add(newVertex);
            }
        }

        /// <summary>
        /// Sets the tolerance to the specified value.
        /// </summary>
        /// <param name="dTol">The new tolerance.</param>
        /// <param name="disableTolChecking">If true, let user overcome the
        /// maximum tolerance. USE IT ON YOUR OWN RISK!!!.</param>
        public void SetTolerance(double dTol, bool disableTolChecking = false)
        {
            // The tolerance can grow by at most a factor of 1000 per call unless the check is
            // disabled; for example from 0.001 it can go up to 1.0, and a larger value is silently
            // ignored.
            if (disableTolChecking || dTol <= m_dTolerance * 1000)
            {
                m_dTolerance = dTol;
            }
        }
        #endregion
        #region Miscellaneous functions
        /// <summary>
        /// Generates a string.
        /// </summary>
        /// <returns>Human-readable IwPolyVertex' status for debugging.</returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("IwPolyVertex");
            sb.Append("; Point=");
            sb.Append(m_vPoint);
            sb.Append(" ");
            return sb.ToString();
        }

        /// <summary>
        /// Computes how rounded this vertex is. Returns a radius.
        /// </summary>
        /// <returns>Radius</returns>
        public double GetRadius()
        {
            double totalRadius = 0;
            List<IwPolyEdge> edges = GetStartingPolyEdges();
            int iValence = edges.Count;

            IwVector3d ourNormal = ComputeAverageNormal(true);

            for (int i = 0; i < iValence; i++)
            {
                IwPolyVertex pOtherVertex = edges[i].EndVertex;
                IwVector3d theirNormal = pOtherVertex.ComputeAverageNormal(true);
                double theta = ourNormal.AngleBetweenInDegrees(theirNormal);
                // The sine is floored at 1e-06 so parallel normals give a very large radius rather
                // than dividing by zero.
                double divisor = Math.Max(1e-06, Math.Sin(IwMath.DegreesToRadians(theta / 2.0)));
                double distanceBetweenVertices = (pOtherVertex.Point).DistanceBetween(Point);
                double tangentLength = distanceBetweenVertices / 2.0;
                double radiusFromThisEdge = tangentLength / divisor;
                totalRadius += radiusFromThisEdge;
            }

            // A vertex with no starting edges divides zero by zero here and returns NaN.
            totalRadius = totalRadius / iValence;

            return totalRadius;
        }

        /// <summary>
        /// Swaps the position of this vertex with the specified vertex.
        /// </summary>
        /// <param name="otherVertex">The vertex to switch the position with.</param>
        public void SwapVertexEdges(IwPolyVertex otherVertex)
        {
            // Both edge lists are copied before any relinking; reading the rings while moving
            // edges would follow links that are being changed.
            List<IwPolyEdge> lThisEdges = GetStartingPolyEdges(),
              lOtherEdges = otherVertex.GetStartingPolyEdges();

            // Edges of this vertex are moved first, then the other vertex's original edges, so
            // each edge ends up on the opposite vertex.
            foreach (var v in lThisEdges)
            {
                RemovePolyEdge(v);

                otherVertex.AddPolyEdge(v);
            }
            foreach (var v in lOtherEdges)
            {
                otherVertex.RemovePolyEdge(v);

                AddPolyEdge(v);
            }
        }

        /// <summary>
        /// Updates the polyvertex after a modifying operation on its geometry.
        /// </summary>
        /// <param name="bOptOptimizeGeometry">If this is marked true then
        /// the polyvertex is then trying to be merged with among its
        /// neighbours.</param>
        public void UpdateMovedVertex(bool bOptOptimizeGeometry)
        {
            UpdateMovedVertex(bOptOptimizeGeometry, false);
        }
        #endregion
        #region Visualisation
        /// <summary>
        /// Draws the polyvertex
        /// </summary>
        public override void Draw()
        {
            Gfx.DrawPoint(Point);
        }

        public static void DrawArray(IEnumerable<IwPolyVertex> vertices)
        {
            foreach (IwPolyVertex vertex in vertices)
            {
                Gfx.ChangeCurrentColor();
                Gfx.DrawPoint(vertex.Point);
            }
        }
        #endregion
        #region Bounds of Entity
        /// <summary>
        /// Calculate Bounding Box for this PolyVertex.
        /// </summary>
        /// <param name="withTolerance">Consider the tolerance to scale the result.</param>
        /// <returns>The Bounding Box</returns>
        public IwExtent3d CalculateBoundingBox(bool withTolerance = true)
        {
            // With tolerance the box is grown around the point by Tolerance; without it the box
            // holds only the point.
            return new IwExtent3d(Point, withTolerance ? Tolerance : 0);
        }
        #endregion
        #region Cross Header Services
        /// <summary>
        /// Write this IwPolyVertex to the reference IwObjectsWriter given the indicated options
        /// </summary>
        /// <param name="writer">The IwObjectsWriter to serialize this entity to.</param>
        /// <param name="opts">Optional arguments.</param>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);
            writer.Write(m_dTolerance);
            // Written as a soft reference, so writing a vertex does not force its edge to be
            // written, and the field order must match ReadFields exactly.
            writer.WriteReference(m_pEdgeList, ERefType.eSoft);
            SerializationUtilities.Write(writer, m_vPoint, 3);
        }

        /// <summary>
        /// Fill in this IwPolyVertex from the reference IwObjectsReader given the indicated options
        /// </summary>
        /// <param name="reader">The IwObjectsReader to read this entity from.</param>
        /// <param name="opts">Optional arguments.</param>
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            // Fields are read in the same order WriteFields writes them: base fields, tolerance,
            // edge reference, then the three point components.
            base.ReadFields(reader, opts);
            m_dTolerance = reader.ReadDouble();
            // The edge reference is resolved later through _setEdge, so m_pEdgeList must not be
            // used until the reader has finished resolving references.
            reader.ReadReference(this, _setEdge);
            m_vPoint = SerializationUtilities.ReadVector3d(reader, 3);
        }

        /// <summary>
        /// Identification enum for this IW_OBJECT
        /// </summary>
        /// <returns></returns>
        public override SerializationType ObjectType()
        {
            return SerializationType.ePolyVertex;
        }

        /// <summary>
        /// Make Constructor private since only allowed to create a new model object via static Read
        /// </summary>
        private IwPolyVertex() { }

        /// <summary>
        /// Read constructs an instance from passed IwObjectsReader
        /// </summary>
        /// <param name="reader">The reader to create this topology from.</param>
        /// <param name="opts">Optional arguments.</param>
        /// <returns></returns>
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            // The private constructor leaves all fields at defaults; Init fills them from the
            // reader.
            return new IwPolyVertex().Init(reader, opts);
        }

        /// <summary>
        /// Called back by the reader once the referenced object is resolved, so m_pEdgeList is set
        /// only after ReadFields returns; a non-edge object leaves it null because of the "as"
        /// cast.
        /// </summary>
        private static Action<IwObject, IwObject> _setEdge = (polyVertex, obj) => { ((IwPolyVertex)polyVertex).m_pEdgeList = obj as IwPolyEdge; };
        #endregion
    }
}
