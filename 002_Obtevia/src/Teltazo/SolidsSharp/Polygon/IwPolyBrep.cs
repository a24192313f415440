using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Polygon
{
    /// <summary>
    ///  This class represents an IwPolyBrep. The IwPolyBrep class is the fundamental topological
    ///  data structure used to represent the topology of a polyhedral solid. IwPolyBreps may be used
    ///  to represent a freeform polyhedral solid that consists entirely of polygons (closed surface in 3D space).
    ///
    /// </summary>
    public partial class IwPolyBrep : IwAObject
    {
        private double m_dTolerance;

        private Dictionary<IwPolyVertex, int> _vertexIndices;

        private ICacheHolder<IwBrepCache> _cacheHolder;

        /// <summary>
        ///  All IwPolyRegions owned by an IwPolyBrep
        /// </summary>
        public IntrusiveList<IwPolyRegion, IwPolyBrep> RegionList { get; private set; } = null;

        /// <summary>
        ///     All IwPolyVertex objects owned by an IwPolyBrep
        /// </summary>
        public IntrusiveList<IwPolyVertex, IwPolyBrep> VertexListHead { get; private set; } = null;

        public List<IwCPolyFace> CFaceList { get; private set; } = null;

        /// <summary>
        ///  All wire IwPolyEdges NOT owned by an IwPolyRegion
        /// </summary>
        public IntrusiveList<IwPolyEdge, IwAObject> WireEdgesListHead { get; private set; } = null;

        private bool is2DPolyBrep = false;

        public bool Is2DPolyBrep
        {
            get => is2DPolyBrep;
            set => is2DPolyBrep = value;
        }

        /// <summary>
        ///     Constructs a new polyhedral solid with an empty original.
        /// </summary>        
        public IwPolyBrep(double dTolerance)
        {
            Initialize(dTolerance);
        }

        public void Initialize(double dTolerance)
        {
            m_dTolerance = dTolerance;
            RegionList = new IntrusiveList<IwPolyRegion, IwPolyBrep>(this);
            VertexListHead = new IntrusiveList<IwPolyVertex, IwPolyBrep>(this);
            CFaceList = new List<IwCPolyFace>();
            WireEdgesListHead = new IntrusiveList<IwPolyEdge, IwAObject>(this);
        }

        /// <summary>
        ///      Standard copy constructor. Please see IwEntity's standard copy constructor.
        /// </summary>
        /// <param name="polyBrepToCopy"> (I)
        ///  The IwPolyBrep to copy.
        /// </param>
        public IwPolyBrep(IwPolyBrep polyBrepToCopy, bool copyAttributes = true)
        {
            Initialize(polyBrepToCopy.Tolerance);
            // The same forward map is passed to both the face copy and the wire-edge copy. Wire
            // edges that share vertices or radials with copied faces can then find those copies.
            using var back = ObjectPool.CheckoutDictionary<IwObject, IwObject>(256, out var pointers);

            CopyFacesFrom(polyBrepToCopy, null, copyAttributes, null, pointers);
            CopyWireEdgesFrom(polyBrepToCopy, polyBrepToCopy.GetWireEdges(), copyAttributes, null, pointers);
        }

        /// <summary>
        ///      Standard copy constructor. Please see IwEntity's standard copy constructor.
        /// </summary>
        /// <param name="crPolyBrepToCopy"> (I)
        ///  The IwPolyBrep to copy.
        /// </param>
        /// <param name="optFacesToCopy"> (I)
        ///  Optional parameter that dictates the IwPolyFaces to copy from the
        ///  IwPolyBrep referenced by crPolyBrepToCopy. Specifiy NULL to copy all IwPolyFaces
        /// </param>

        public IwPolyBrep(IwPolyBrep crPolyBrepToCopy, List<IwPolyFace> optFacesToCopy,
                          bool copyAttributes, Dictionary<IwObject, IwObject> optBackPointers)
        {
            Initialize(crPolyBrepToCopy.Tolerance);
            CopyFacesFrom(crPolyBrepToCopy, optFacesToCopy, copyAttributes, optBackPointers, null);
        }

        public static void Boolean(IwPolyBrep basePoly, IwPolyBrep otherPoly, IwPolyBooleanOperationType operation, out IwPolyBrep result)
        {
            // The coarser of the two tolerances is used, so points that either mesh treats as
            // equal are merged.
            double refinementTol = Math.Max(basePoly.Tolerance, otherPoly.Tolerance);
            var m = new IwPolyMerge(basePoly, otherPoly, refinementTol);
            m.ManifoldBoolean(operation, out result);
        }


        public IwExtent3d? CalculateBoundingBox(bool withTolerance = true)
        {
            IwExtent3dBuilder bld = default;
            foreach (var v in VertexListHead)
            {
                IwExtent3d e = v.CalculateBoundingBox(false);
                bld.AddExtent(e);
            }

            // Vertex boxes are gathered without tolerance, and the tolerance is applied once to
            // the whole extent.
            return bld.ToExtent(withTolerance ? this.Tolerance : 0.0);
        }

        public static IwPseudoBox? InitAndFillPseudoBox(IList<IwVector3d> points, double tol = 0)
        {
            Span<IwVector3d> uvw = stackalloc IwVector3d[3];

            // Returns null when no best-fit axes can be found for the points, so no box is built.
            if (!IwGeometryUtilities.GetBestFitVectors(points, uvw))
            {
                return null;
            }

            var bld = new IwPseudoBoxBuilder(uvw[0], uvw[1], uvw[2]);
            bld.AddPoints(points);

            return bld.ToPseudoBox(tol);
        }

        public static IwPseudoBox? FillPseudoBox(IList<IwVector3d> points, in IwBasis basis, double tol = 0)
        {
            var bld = new IwPseudoBoxBuilder(basis);

            bld.AddPoints(points);

            return bld.ToPseudoBox(tol);
        }

        public IwPseudoBox? CalculatePseudoBox(bool withTolerance)
        {
            return InitAndFillPseudoBox(EnumerateVertices().Select(v => v.Point).ToList(),
                withTolerance ? this.Tolerance : 0);
        }

        public IwPseudoBox? CalculatePseudoBox(bool withTolerance, in IwBasis basis)
        {
            return FillPseudoBox(EnumerateVertices().Select(v => v.Point).ToList(), in basis,
                withTolerance ? this.Tolerance : 0);
        }

        /// <summary>
        ///      Given a starting set of vertices iteratively find all neighboring IwPolyVertex
        ///      pointers that are not already within the passed in vertices set until the
        ///      desired number of times through the surrounding rings is acquired.
        /// </summary>
        /// <param name="originalVertices"> (I)
        ///  The original set of vertices.
        /// </param>
        /// <param name="numberRings"> (I)
        ///  The number of times you want through the rings describing neighbors.
        /// </param>        
        /// <returns>
        ///  All the neighbor vertices.
        /// </returns>
        public static List<IwPolyVertex> GetAdjacentVertexRings(IEnumerable<IwPolyVertex> originalVertices, int numberRings)
        {
            List<IwPolyVertex> list = new List<IwPolyVertex>();

            // Seeded with the originals so that neither they nor duplicates reach for separate
            // start vertices are returned. The originals must be distinct, because Add throws on a
            // duplicate.
            Dictionary<IwPolyVertex, IwPolyVertex> origVertsVerify = new Dictionary<IwPolyVertex, IwPolyVertex>();
            foreach (var v in originalVertices)
            {
                origVertsVerify.Add(v, v);
            }

            
            foreach(var v in originalVertices)
            {
                // Fills the list with the polyVertices adjacent to the vertex 
                foreach (var v1 in v.GetAdjacentVertexRings(numberRings))
                {
                    if (!origVertsVerify.ContainsKey(v1))
                    {
                        origVertsVerify.Add(v1, v1);
                        list.Add(v1);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Breadth-first search by tiers. Only the faces found in the previous tier are expanded,
        /// and faces already collected are skipped. The original faces are passed as an exclusion
        /// set, so they are never part of the result. A numRings of zero or less returns an empty
        /// set.
        /// </summary>
        static public HashSet<IwPolyFace> GetAdjacentFaceRings(HashSet<IwPolyFace> origFaces, int numRings, bool vertexAdjacency)
        {
            HashSet<IwPolyFace> rings = new HashSet<IwPolyFace>();

            List<IwPolyFace> adjacents = new List<IwPolyFace>();
            HashSet<IwPolyFace> currentRings = new HashSet<IwPolyFace>();
            HashSet<IwPolyFace> nextTierAdjacents = new HashSet<IwPolyFace>();

            for (int i = 0; i < numRings; i++)
            {
                if (i == 0) //First Tier (Direct Adjacents Faces)
                {
                    foreach (var origFace in origFaces)
                    {
                        // The 360 degree limit accepts neighbours at any angle.
                        origFace.GetAdjacentPolyFaces(vertexAdjacency,360.0, adjacents,origFaces);
                        foreach (var face in adjacents)
                        {
                            rings.Add(face);
                            nextTierAdjacents.Add(face);
                        }
                    }
                }
                else // further tiers
                {
                    currentRings.Clear();
                    currentRings.UnionWith(nextTierAdjacents);
                    nextTierAdjacents.Clear();
                    foreach (var ring in currentRings)
                    {
                        // get the adjacent faces to the surrounding rings
                        ring.GetAdjacentPolyFaces(vertexAdjacency , 360.0, adjacents, origFaces);
                        foreach (var face in adjacents)
                        {
                            if (rings.Contains(face))
                                continue;

                            rings.Add(face);
                            nextTierAdjacents.Add(face);
                        }
                    }
                }
            }

            return rings;
        }

        /// <summary>
        ///      This function takes in a list of IwPolyFaces and creates a
        ///      surface that represents the next numberRings rings
        ///      around the list of IwPolyFaces.  It first determines
        ///      if there are a good amount of dissimilar normals to the set of
        ///      faces ensuring the next rings need to be taken into account
        ///      and then creates a reference surface to these points.
        /// </summary>
        /// <param name="faces"> (I)
        ///  The original list of IwPolyFaces.
        /// </param>
        /// <param name="numberRings"> (I)
        ///  The number of rings around the faces.
        /// </param>
        /// <returns>
        ///  The surface that is created from the rings around the faces.
        /// </returns>
        public static IwSurface CreateReferenceSurfaceFromRingsAroundFaces(IEnumerable<IwPolyFace> faces, int numberRings)
        {
            HashSet<IwPolyVertex> verticesToUse = new HashSet<IwPolyVertex>();
            List<IwPolyVertex> vertices = new List<IwPolyVertex>();
            List<IwPolyFace> adjacents = new List<IwPolyFace>();

            int dissimilarNormalCount = 0;

            foreach (var origFace in faces)
            {
                IwVector3d normal = origFace.GetNormal(true); ;
                origFace.GetVertices(vertices);
                // Add my vertices to verticesToUse
                foreach (var vertex in vertices)
                {
                    verticesToUse.Add(vertex);
                }

                origFace.GetAdjacentPolyFaces(true, 360.0, adjacents);
                foreach (var face in adjacents)
                {
                    if (faces.Contains(face))
                        continue;

                    // Counts neighbours outside the set whose normal differs by more than 60
                    // degrees. A face shared by several set faces is counted once per set face.
                    if (face.GetNormal(true).AngleBetweenInDegrees(normal) > 60)
                        dissimilarNormalCount++;
                }
            }

            // detect if there is anomaly that suggest we need the adjacent faces (i.e holes/patches)
            if ((1.0 * dissimilarNormalCount) < (verticesToUse.Count / 3.0f))
            {
                // Otherwise get the next set of rings around all the faces
                foreach (var v in GetAdjacentVertexRings(verticesToUse, numberRings))
                {
                    verticesToUse.Add(v);
                }
            }

            // The true argument and the value 6 are passed through to the surface fit unchanged.
            return CreateReferenceSurfaceFromVertices(verticesToUse, true, 6);
        }

        /// <summary>
        ///     Creates an empty IwPolyShell (no IwPolyFaces) for an polyhedron.
        /// </summary>        
        public IwPolyShell CreateEmptyShell()
        {
            // A shell is only created through a face, so a temporary face builds it. The face is
            // then removed and disposed, leaving the shell with no faces.
            IwPolyFace pTempFace12 = new IwPolyFace(1e-10, this, null, null);

            IwPolyShell emptyShell = pTempFace12.PolyShell;
            emptyShell.FaceList.Remove(pTempFace12);
            pTempFace12.Dispose();
            return emptyShell;
        }

        public bool ClosestPoint(IwVector3d initialPoint, double searchRadius, out double distance, out IwVector3d pointOnReferenceGeometry)
        {
            distance = Double.MaxValue;
            pointOnReferenceGeometry = new IwVector3d(0.0, 0.0, 0.0);  ;
            using var a = ObjectPool.CheckoutList<IwSolution>(4, out var solutions);
            IwPolySolver.PolyBrepPointSolve(this, initialPoint,
                                            IwSolverOperationType.Minimize,
                                            IwSolutionRequestedType.Single, this.Tolerance,
                                            searchRadius * searchRadius, null, true, true, true, solutions);

            if (solutions.Count == 0)
            {
                return false;
            }

            // Elements 3 to 5 of the solution vector are read as the point on the mesh, and the
            // solution value is returned as the distance.
            pointOnReferenceGeometry = new IwVector3d(solutions[0].m_vStart[3], solutions[0].m_vStart[4], solutions[0].m_vStart[5]);
            distance = solutions[0].m_vStart.m_dSolutionValue;

            return true;
        }

        /// <summary>
        /// Repairs edges shared by more than two faces. Edges that share both end vertices, in
        /// either direction, are grouped. In each group at most one pair of faces keeps the edge,
        /// and the edges of the other faces are made lamina.
        /// </summary>
        public static void FixNonManifoldNonLaminaEdges(IwPolyBrep mesh)
        {
            var edges = mesh.GetEdges();
            List<IwPolyEdge> nonManifoldNonLaminaEdges = new List<IwPolyEdge>();
            HashSet<IwPolyEdge> addedEdgesCollection = new HashSet<IwPolyEdge>();

            // find non manifold non lamina collection
            foreach (var edge in edges)
            {
                if (edge.IsManifold())
                    continue;

                if (edge.IsLamina())
                    continue;

                if (edge.IsWire())
                    continue;

                nonManifoldNonLaminaEdges.Add(edge);
                addedEdgesCollection.Add(edge);
            }

            if (nonManifoldNonLaminaEdges.Count == 0)
                return;

            // Any number of pair of nonmanifold non lamina edge indicates the error case:
            // Edges having same vertices to make a pair

            addedEdgesCollection.Clear();
            var edgeGroups = new IwTGroups<IwPolyEdge>();

            // Forms groups of coincident edges in O(n²) time. The set ensures each edge joins
            // exactly one group.
            foreach (var roundEdge in nonManifoldNonLaminaEdges)
            {
                if (addedEdgesCollection.Contains(roundEdge))
                    continue;


                addedEdgesCollection.Add(roundEdge);

                edgeGroups.NewGroup();
                edgeGroups.AddObjectToCurrentGroup(roundEdge);

                foreach (var manEdge in nonManifoldNonLaminaEdges)
                {
                    if (addedEdgesCollection.Contains(manEdge))
                        continue;

                    if ((roundEdge.StartVertex == manEdge.StartVertex &&
                        roundEdge.EndVertex == manEdge.EndVertex) ||
                        roundEdge.StartVertex == manEdge.EndVertex &&
                        roundEdge.EndVertex == manEdge.StartVertex)
                    {
                        addedEdgesCollection.Add(manEdge);
                        edgeGroups.AddObjectToCurrentGroup(manEdge);
                    }
                }
            }

            for (int i = 0; i < edgeGroups.Size; i++)
            {
                nonManifoldNonLaminaEdges = edgeGroups.GetObjectsInGroup(i);
                var facesFound = new Dictionary<IwPolyFace, IwPolyEdge>();
                var faces = new List<IwPolyFace>();

                // Only the first edge seen per face is kept, so a face appears once even if it
                // holds several edges of the group.
                foreach (var roundEdge in nonManifoldNonLaminaEdges)
                {
                    var polyface = roundEdge.PolyFace;

                    if (polyface is null)
                        continue;

                    if (facesFound.ContainsKey(polyface))
                        continue;

                    facesFound.Add(polyface, roundEdge);
                    faces.Add(polyface);
                }

                // Groups touching more than three faces are not handled, and the whole repair
                // stops at that point.
                if (faces.Count > 3)
                {
                    QLog.LogTrace()?.Message("Did not take care of more than 3 manifold edges case now");
                    return;
                }

                {
                    IwPolyFace partnerFace1 = null;
                    IwPolyFace partnerFace2 = null;

                    // Try the adjacent edges before trying the radial; typically a manifold edge 
                    // implaies adjacent edge will be at the end. Not there; try the radial search 
                    // to get the adjacent faces 

                    // For a welded edge
                    foreach (var roundEdge in nonManifoldNonLaminaEdges)
                    {
                        var face = roundEdge.PolyFace;
                        IwPolyFace partnerFace = null;
                        var CCWEdge = roundEdge;
                        while (true)
                        {
                            var testEdge = CCWEdge.CCWPolyEdge.Radial;

                            if (testEdge is null)
                            {
                                break;
                            }

                            var polyface = testEdge.PolyFace;

                            if (polyface is not null)
                            {
                                if (facesFound.ContainsKey(polyface))
                                {
                                    partnerFace = polyface;
                                    break;
                                }
                                CCWEdge = testEdge;
                            }
                        }

                        // Found the edge with face that has corresponding VS1 CCW normal with the current face
                        if (partnerFace is not null)
                        {
                            partnerFace1 = face;
                            partnerFace2 = partnerFace;
                            break;
                        }

                        CCWEdge = roundEdge;
                        while (true)
                        {
                            var testEdge = CCWEdge.CWPolyEdge.Radial;

                            if (testEdge is null)
                            {
                                break;
                            }
                            var polyface = testEdge.PolyFace;

                            if (polyface is not null)
                            {
                                if (facesFound.ContainsKey(polyface))
                                {
                                    partnerFace = polyface;
                                    break;
                                }
                                CCWEdge = testEdge;
                            }
                        }

                        if (partnerFace is not null)
                        {
                            partnerFace1 = face;
                            partnerFace2 = partnerFace;
                            break;
                        }
                    }

                    // With no partner found, only the first face's edge is made lamina; the rest
                    // of the group keeps its edges.
                    if (partnerFace1 is null || partnerFace2 is null)
                    {
                        var face = faces[0];
                        facesFound[face].MakeLamina();
                        continue;
                    }

                    foreach (var face in faces)
                    {
                        if (face == partnerFace1 || face == partnerFace2)
                            continue;

                        facesFound[face].MakeLamina();
                    }
                }
            }

            // Final pass: any remaining edge whose radial starts at the same vertex runs the same
            // way as its radial, so it cannot close the surface and is made lamina.
            foreach (var edge in edges)
            {
                if (edge.IsLamina())
                    continue;

                var radial = edge.Radial;

                // Huffs the edge not needed for closure; happens when edges are 
                // nonmanifold due to orientation of the welded edge
                if (edge.StartVertex == radial.StartVertex)
                {
                    edge.MakeLamina();
                }
            }
        }

        public List<IwPolyEdge> FindZeroLengthEdges()
        {
            List<IwPolyEdge> edges = new List<IwPolyEdge>();
            foreach (IwPolyEdge edge in this.GetEdges())
            {

                // Edges shorter than 1e-10 count as zero length; this is an absolute limit,
                // independent of the brep tolerance.
                if (edge.Length() < 1.0E-10)
                    edges.Add(edge);
            }

            return edges;
        }

        IwPolyVertex CopyVertexFrom(IwPolyVertex oldVertex, bool copyAttributes,
                                    Dictionary<IwPolyVertex, IwPolyVertex> vertexMap,
                                    Dictionary<IwObject, IwObject>? optBackPointers,
                                    Dictionary<IwObject, IwObject>? optForwardPointers)
        {
            IwPolyVertex newVertex;

            // Vertices are shared by many edges, so each old vertex is copied once and reused
            // through vertexMap. Its back and forward pointers and the list insert happen only on
            // that first copy.
            if (vertexMap.ContainsKey(oldVertex))
                newVertex = vertexMap[oldVertex];
            else
            {
                newVertex = new IwPolyVertex(oldVertex.m_vPoint, oldVertex.m_dTolerance);
                if (optBackPointers != null)
                    optBackPointers[newVertex] = oldVertex;

                if (optForwardPointers != null)
                    optForwardPointers[oldVertex] = newVertex;

                vertexMap.Add(oldVertex, newVertex);
                newVertex.UserIndex1 = oldVertex.UserIndex1;

                VertexListHead.PostInsert(newVertex);

                if (copyAttributes)
                {
                    oldVertex.CopyNotification(newVertex);
                }
            }

            return newVertex;
        }


        IwPolyEdge CopyEdgeFrom(IwPolyEdge oldEdge, IwPolyLoop newLoop,
                                bool copyAttributes, Dictionary<IwPolyEdge, IwPolyEdge> edgeMapOldToNew,
                                Dictionary<IwObject, IwObject>? optBackPointers,
                                Dictionary<IwObject, IwObject>? optForwardPointers)
        {
            IwPolyEdge newEdge = new IwPolyEdge(oldEdge.Tolerance);

            if (optBackPointers != null)
                optBackPointers[newEdge] = oldEdge;

            if (optForwardPointers != null)
                optForwardPointers[oldEdge] = newEdge;

            if (copyAttributes)
            {
                oldEdge.CopyNotification(newEdge);
            }
            // May be copied twice.
            if (edgeMapOldToNew.ContainsKey(oldEdge))
                edgeMapOldToNew.Remove(oldEdge);

            // The map always ends up holding the most recent copy, so later radial lookups link to
            // that copy.
            edgeMapOldToNew.Add(oldEdge, newEdge);
            newEdge.UserIndex1 = oldEdge.UserIndex1;

            // With no loop the copy becomes a wire edge owned directly by this brep.
            if (newLoop != null)
                newLoop.EdgeList.PostInsert(newEdge);
            else
                WireEdgesListHead.PostInsert(newEdge);

            // Radial links are rebuilt only toward neighbours that were already copied. Whichever
            // edge of a radial pair is copied second closes the link in both directions, so copy
            // order does not matter.
            IwPolyEdge pNext = oldEdge.m_pNextRadialE;
            if (pNext != null && edgeMapOldToNew.ContainsKey(pNext))
            {
                IwPolyEdge pNextRadial = edgeMapOldToNew[pNext];
                newEdge.m_pNextRadialE = pNextRadial;
                pNextRadial.m_pLastRadialE = newEdge;
            }

            IwPolyEdge pLast = oldEdge.m_pLastRadialE;
            if (pLast != null)
            {
                if (edgeMapOldToNew.ContainsKey(pLast))
                {
                    IwPolyEdge pLastRadial = edgeMapOldToNew[pLast];
                    newEdge.m_pLastRadialE = pLastRadial;
                    pLastRadial.m_pNextRadialE = newEdge;
                }
            }

            return newEdge;
        }


        /// <summary>
        ///  Copies the passed in wire edges
        /// </summary>
        /// <param name="crPolyBrepToCopy">To copy from</param>
        /// <param name="wireEdgesToCopy">List of wire edges to copy</param>
        /// <param name="copyAttributes">Include volatile attribute copy</param>
        /// <param name="backPointers">Optional back pointers to old objects</param>
        /// <param name="forwardPointers">Old to new object mapping</param>
        public void CopyWireEdgesFrom(IwPolyBrep crPolyBrepToCopy, List<IwPolyEdge> wireEdgesToCopy,
                               bool copyAttributes, Dictionary<IwObject, IwObject> backPointers,
                               Dictionary<IwObject, IwObject> forwardPointers)
        {
            // The counts only size the pooled dictionaries. The edge count also makes room for the
            // wire edges about to be added.
            int vertexCount = forwardPointers.Count(kv => kv.Key is IwPolyVertex);
            int edgeCount = forwardPointers.Count(kv => kv.Key is IwPolyEdge);
            edgeCount += wireEdgesToCopy.Count;

            using var b0 = ObjectPool.CheckoutDictionary<IwPolyVertex, IwPolyVertex>(vertexCount, out var vertexMap);
            using var b1 = ObjectPool.CheckoutDictionary<IwPolyEdge, IwPolyEdge>(edgeCount, out var edgeMapOldToNew);

            // Seeds the local maps with vertices and edges already copied by CopyFacesFrom. This
            // lets wire edges reuse shared vertices and link radially to face edges copied
            // earlier. It assumes each vertex key maps to a vertex value.
            foreach (var kv in forwardPointers)
            {
                if (kv.Key is IwPolyVertex vOld)
                {
                    var vNew = kv.Value as IwPolyVertex;
                    vertexMap.Add(vOld, vNew!);
                }

                if (kv.Key is IwPolyEdge)
                {
                    edgeMapOldToNew.Add(kv.Key as IwPolyEdge, kv.Value as IwPolyEdge);
                }
            }

            var wireEdges  = IwPolyEdge.CreateArray();

            foreach (var wireEdge in wireEdgesToCopy)
            {
                IwPolyEdge newEdge = null;

                // A wire edge already in forwardPointers was copied before and is skipped, so it
                // is not duplicated.
                if (!forwardPointers.ContainsKey(wireEdge))
                {
                    
                    // Only the start vertex is attached here; the end vertex comes from the radial
                    // partner's start vertex.
                    newEdge = CopyEdgeFrom(wireEdge, null, false, edgeMapOldToNew, backPointers, forwardPointers);
                    wireEdges.Add(newEdge);
                    var vertex = wireEdge.StartVertex;
                    var newVertex = CopyVertexFrom(vertex, copyAttributes, vertexMap, backPointers, forwardPointers);
                    newVertex.AddPolyEdge(newEdge);
                }
                
            }

            // Each copied wire edge must have a radial partner running the opposite way; the check
            // below asserts this.
            foreach (var wireEdge in wireEdges)
            {
                if (wireEdge.Radial is null || wireEdge.StartVertex != wireEdge.Radial.EndVertex)
                    IwAssert.Fails();
            }
        }
    }
}
