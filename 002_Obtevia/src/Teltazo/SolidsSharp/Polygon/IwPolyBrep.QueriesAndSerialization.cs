/*
 * Supplies read-only queries, debug drawing, serialization, tolerance recomputation and cache
 * handling for the faceted brep. Most queries walk the brep's faces or edges and use each edge's
 * Radial link to reach the face on the other side. They use hash sets so that a face, or a pair of
 * radial edges, is reported only once. The Find methods clear the caller's output list before
 * filling it. Writing and reading go field by field in the same order, and OnInitReferences then
 * rebuilds the vertex list from the edge endpoints. Two lazily built structures, the vertex index
 * map and the cache holder, are created on first use, and ClearCache resets both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using static Obtevia.QLog;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Performance;

using static Teltazo.SolidsSharp.Core.IwAssert;
using static Teltazo.SolidsSharp.Core.IwTopology;


namespace Teltazo.SolidsSharp.Polygon
{
    /// <summary>
    /// Implmentaion of the "faceted" model. Although this is an IwBrep, it only suppoorts the ACIS level-0 boundary model.
    /// In other words there are no Surfaces, Curves etc.
    /// It only supports trimming loops. For example, holes on the faces, etc.
    /// There is new topology methods to support the faceted models
    /// </summary>
    public partial class IwPolyBrep : IwAObject
    {
        #region Informational methods
        /// <summary>
        /// Prints a one line description of the given object.
        /// Will be called by the code that executes the command to print
        /// selected objects.
        /// </summary>
        public override string ToString()
        {
            // Builds a multi-line summary: edge and vertex classification counts, then region,
            // shell, face, edge and vertex totals, then the bounding box.
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("IwPolyBrep ");

            var vertices = GetVertices();

            int nLaminaVerts = 0;
            int nStandaloneVerts = 0;

            foreach (var v in vertices)
            {
                // These two tests are separate ifs rather than an else chain, so one vertex could
                // add to both counters.
                if (v.IsLaminaVertex())
                    nLaminaVerts++;

                if (v.IsStandaloneVertex())
                    nStandaloneVerts++;
            }

            var edges = GetEdges();

            int nLamina = 0;
            int nManifold = 0;
            int nNonManifold = 0;
            int nWire = 0;

            for (int i = 0; i < edges.Count; i++)
            {
                // The order of the tests decides the category: lamina is tested first, then
                // manifold, then wire. Anything left over is counted as non-manifold, so the four
                // counts always add up to edges.Count.
                if (edges[i].IsLamina())
                    nLamina++;
                else if (edges[i].IsManifold())
                    nManifold++;
                else if (edges[i].IsWire())
                    nWire++;
                else
                    nNonManifold++;
            }

            var faces = GetPolyFaces();
            var regions = GetPolyRegions();
            var shells = GetPolyShells();

            // The first AppendFormat already ends with a newline and AppendLine adds another,
            // which leaves a blank line between the sections.
            sb.AppendFormat(" Lamina = {0},  Manifold= {1}, Non-Man= {2}, Wire= {3}, Lamina Verts = {4}, Standalone Verts = {5}\n",
                    nLamina, nManifold, nNonManifold, nWire, nLaminaVerts, nStandaloneVerts);

            sb.AppendLine();
            sb.AppendFormat(" Regions= {0}, Shells= {1}\n", regions.Count, shells.Count);
            sb.AppendFormat(" PolyFaces= {0}, PolyEdges= {1}, PolyVertices= {2}\n", faces.Count, edges.Count, vertices.Count);
            sb.AppendLine();
            // CalculateBoundingBox is used by value here; CreatePolyEdgeTree checks the same call
            // for null first.
            var bbox = CalculateBoundingBox();
            sb.AppendFormat(" BBox = {0}", bbox.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Explore mating between non-manifold edges (and correct them)
        /// </summary>
        /// <remarks>
        /// This function will try to make the PolyBrep all manifold
        /// </remarks>
        public void ExploreNonManifold()
        {
            // Steps through each non-manifold edge group for visual inspection. It gathers one
            // representative per group of non-manifold radials and then draws each one in turn in
            // its own view. The method only draws; it does not change the topology.
            var laminaEdges = new List<IwPolyEdge>();
            var wireEdges = new List<IwPolyEdge>();
            var nonManifoldEdges = new List<IwPolyEdge>();

            List<IwPolyEdge> allRadials = IwPolyEdge.CreateArray();

            var addedEdges = new HashSet<IwPolyEdge>();

            // Draw all the Edges in black
            Gfx.Black();

            // Face-loop edges and the separate wire-edge list are scanned together, so wire edges
            // are classified as well.
            foreach (var polyEdge in this.EnumerateEdges().Concat(GetWireEdges()))
            {
                var startVertex = polyEdge.StartVertex;

                if (polyEdge.IsLamina())
                {
                    laminaEdges.Add (polyEdge);
                }
                else if (polyEdge.IsManifold())
                {
                    continue;
                }
                else
                {
                    if (polyEdge.IsWire())
                    {
                        wireEdges.Add(polyEdge);
                        continue;
                    }

                    // A non-manifold edge already marked as a radial of an earlier representative
                    // is skipped, so each radial group is visited once.
                    if (addedEdges.Contains(polyEdge))
                        continue;

                    nonManifoldEdges.Add (polyEdge);
                    // After the representative is kept, every edge that GetAllNonManifoldRadials
                    // puts into allRadials is marked. Later members of the same group then hit the
                    // check above and are skipped.
                    polyEdge.GetAllNonManifoldRadials(allRadials);

                    foreach (var eachAllRadial in allRadials)
                    {
                        addedEdges.Add(eachAllRadial);
                    }
                }
            }            

            // One frame per representative: the screen is cleared and all edges are redrawn. The
            // edge's own face is drawn cyan, its radial's face red, and the face of its mate's
            // radial blue. The edge itself is drawn last in yellow, so it sits on top.
            foreach (var nonManifoldEdge in nonManifoldEdges)
            {
                Gfx.Erase();
                this.DrawEdges();
                Gfx.Cyan();
                nonManifoldEdge.PolyFace.DrawLoops();
                Gfx.Red();
                nonManifoldEdge.Radial.PolyFace.DrawLoops();
                Gfx.Blue();
                nonManifoldEdge.Mate.Radial.PolyFace.DrawLoops();
                Gfx.Yellow();                
                nonManifoldEdge.Draw(true);
                g.s();
            }

            Gfx.Show();
        }
        /// <summary>
        /// Draws every edge, with the optional box limiting which edges are drawn. Plain edges are
        /// drawn black during the scan. Lamina, wire and non-manifold edges are held back and drawn
        /// afterwards in red, blue and yellow.
        /// </summary>
        public void DrawEdges(IwExtent3d? optBox = null)
        {
            List<IwPolyEdge> laminaEdges = new List<IwPolyEdge>();
            List<IwPolyEdge> wireEdges = new List<IwPolyEdge>();
            List<IwPolyEdge> nonManifoldEdges = new List<IwPolyEdge>();

            var addedEdges = new HashSet<IwPolyEdge>();

            Gfx.Black();

            foreach (var polyEdge in this.EnumerateEdges().Concat(GetWireEdges()))
            {
                var startVertex = polyEdge.StartVertex;

                // An edge passes the box filter when at least one of its endpoints lies inside the
                // box. An edge that crosses the box with both ends outside is skipped.
                if (optBox.HasValue)
                {
                    if (!(optBox.Value.ContainsPoint3d(polyEdge.StartPoint) ||
                        optBox.Value.ContainsPoint3d(polyEdge.EndPoint)))
                    {
                        continue;
                    }
                }

                // addedEdges only stops the same edge object from being handled twice. It does not
                // group radials, so both sides of a shared edge are drawn.
                if (!addedEdges.Contains(polyEdge))
                {
                    addedEdges.Add(polyEdge);

                    // An edge with any Radial is drawn black straight away. Only edges without a
                    // Radial reach the lamina, wire, manifold and non-manifold tests below.
                    if (polyEdge.Radial != null)
                    {
                        addedEdges.Add(polyEdge);
                    }
                    else if (polyEdge.IsLamina())
                    {
                        laminaEdges.Add(polyEdge);
                        continue;
                    }
                    else if (polyEdge.IsWire())
                    {
                        wireEdges.Add(polyEdge);
                        continue;
                    }
                    else if (polyEdge.IsManifold())
                    {
                    }
                    else
                    {
                        nonManifoldEdges.Add(polyEdge);
                        continue;
                    }

                    polyEdge.Draw();
                }
            }

            // These deferred groups were skipped in the black pass by continue, so each is drawn
            // once, in its own color, with Draw(true).
            Gfx.Red();
            foreach(var polyEdge in laminaEdges)
            {
                polyEdge.Draw(true);
            }

            Gfx.Yellow();
            foreach (var polyEdge in nonManifoldEdges)
            {
                polyEdge.Draw(true);
            }

            Gfx.Blue();
            foreach (var polyEdge in wireEdges)
            {
                // A wire edge whose radial is lamina is drawn only as the part between parameters
                // 0.25 and 0.55, which sets it apart from full blue wire edges.
                if (polyEdge.Radial != null && polyEdge.Radial.IsLamina())
                {
                    Gfx.DrawLine(polyEdge.EvaluatePoint(0.25), polyEdge.EvaluatePoint(0.55));
                }
                else
                {
                    Gfx.Blue();
                    polyEdge.Draw();
                }
            }            

            Gfx.Show();
        }

        /// <summary>
        /// Draws the IwPolyBrep with the default Wireframe
        /// </summary>
        public override void Draw()
        {
            Draw(true);
        }

        /// <summary>
        /// Draws the polygon
        /// </summary>
        public void Draw(bool drawWireframe)
        {
            // In wireframe mode the method draws face loops, then colored edges with their start
            // vertices, then wire edges. Otherwise it draws each face's point and its edges.
            if (drawWireframe)
            {
                var faces = GetPolyFaces();
                var loops = new List<IwPolyLoop>();
                var points = new List<IwVector3d>();

                // First, draw the loops with an open polyline
                foreach (var face in faces)
                {
                    // The loops list is refilled for each face, and one points buffer is reused
                    // for every loop.
                    face.GetPolyLoops(loops);

                    foreach (var loop in loops)
                    {
                        points.Clear();
                        foreach (var polyEdge in loop.EnumerateEdges())
                        {
                            if (polyEdge != null)
                            {
                                points.Add(polyEdge.StartPoint);
                            }
                        }
                        // A loop with fewer than two non-null edges gives no polyline. Otherwise
                        // the first start point is appended again so the polyline closes. For
                        // example, a triangle gives 4 points: A, B, C, A.
                        if (points.Count > 1)
                        {
                            // close the loop
                            points.Add(points[0]);
                            Gfx.DrawPolyLine(points);  // use open polyline
                        }
                    }
                }

                // Draw the edges a different color, and draw the vertices
                foreach (var polyEdge in this.EnumerateEdges().Concat(GetWireEdges()))
                {
                    // Same order of tests as ToString: lamina is red, manifold black, wire blue,
                    // and any other edge green.
                    if (polyEdge.IsLamina())
                        Gfx.Red();
                    else if (polyEdge.IsManifold())
                        Gfx.Black();
                    else if (polyEdge.IsWire())
                        Gfx.Blue();
                    else
                        Gfx.Green();

                    polyEdge.Draw();

                    // Only start vertices are drawn, which is enough to reach each vertex of a
                    // closed loop once per outgoing edge.
                    var polyVertex = polyEdge.StartVertex;

                    if (polyVertex.IsLaminaVertex())
                        Gfx.Red();
                    else
                        Gfx.Black();

                    polyVertex.Draw();
                }

                // Wire edges were already drawn in the loop above and are drawn again here in
                // blue, together with their start vertices.
                foreach (var wireEdge in GetWireEdges())
                {
                    Gfx.Blue();
                    wireEdge.Draw();
                    wireEdge.StartVertex.Draw();
                }
            }
            else
            {
                // One edges buffer is reused for every face. GetPoint(true) supplies the point
                // that marks each face.
                var polyEdges = new List<IwPolyEdge>();

                foreach (var polyFace in GetPolyFaces())
                {
                    polyFace.GetEdges(polyEdges);
                    polyFace.GetPoint(true).Draw();

                    foreach (var polyEdge in polyEdges)
                    {
                        polyEdge.Draw();
                    }
                }
            }
        }

        /// <summary>
        /// Draws all the loops on each face in wireframe
        /// </summary>
        public void DrawLoops()
        {
            // DrawEdges(null) draws all edges without a box filter and calls Gfx.Show itself; the
            // face loops are then drawn over it and shown again.
            DrawEdges(null);

            foreach (var polyFace in GetPolyFaces())
            {
                polyFace.DrawLoops();
            }
            Gfx.Show();
        }
        #endregion

        #region Topology
        /// <summary>
        /// Topological methods to find concavity
        /// </summary>
        /// <param name="dConcaveAngleTol">This is the max. allowed adjacent face angle difference. If this angle exceeds this value, then, the adjacent edge will be considered as a concave structure.</param>
        public void FindConcaveFlipEdges(double dConcaveAngleTol, List<IwPolyEdge> rConcaveFlipEs)
        {
            // Reports at most one edge from each radial pair whose binormal angle is at or below
            // dConcaveAngleTol. Lamina edges are never reported.
            rConcaveFlipEs.Clear();

            HashSet<IwPolyEdge> addedEdges = new HashSet<IwPolyEdge>();

            foreach (var polyEdge in this.GetEdges())
            {
                if (polyEdge.IsLamina())
                    continue;

                // If an earlier edge's radial was already recorded, this edge is skipped, so the
                // pair yields only the first edge found.
                if (addedEdges.Contains(polyEdge))
                    continue;

                var angle = polyEdge.CalculateBinormalAngleInDegrees();

                // The test is "at or below" the tolerance. For example, with a tolerance of 30, an
                // edge at 30 degrees is reported and one at 31 is not.
                if (angle <= dConcaveAngleTol)
                {
                    var adjacentPolyEdge = polyEdge.Radial;
                    if (adjacentPolyEdge == null)
                    {
                        IwAssert.Fails();
                    }

                    // Both sides are marked but only polyEdge is output; the radial is used only
                    // to suppress the duplicate.
                    addedEdges.Add(polyEdge);
                    addedEdges.Add(adjacentPolyEdge);
                    rConcaveFlipEs.Add(polyEdge);
                }
            }
        }

        /// <summary>
        /// Specific version of FindCreaseFlipEdges
        /// </summary>
        /// <param name="bGetFaceFromVertex">if this value is true, then, we will get the concave face from the vertex.</param>
        public void FindConcaveFlipFaces(double dConcaveAngleTol, List<IwPolyFace> rConcaveFaces, bool bGetFaceFromVertex = false)
        {
            // Collects the faces around concave edges found by FindConcaveFlipEdges. Each face
            // appears once, in the order first reached.
            rConcaveFaces.Clear();

            HashSet<IwPolyFace> addedFaces = new HashSet<IwPolyFace>();

            List<IwPolyEdge> concaveFlipEs = new List<IwPolyEdge>();
            this.FindConcaveFlipEdges(dConcaveAngleTol, concaveFlipEs);

            List<IwPolyFace> adjacentFaces = new List<IwPolyFace>();

            foreach (var polyEdge in concaveFlipEs)
            {
                var adjacentEdge = polyEdge.Radial;
                if (adjacentEdge == null)
                {
                    IwAssert.Fails();
                }

                // By default the faces are the two on either side of the edge, taken from the edge
                // and from its radial.
                if (!bGetFaceFromVertex)
                {
                    var parentPolyFace = polyEdge.PolyFace;
                    var adjacentPolyFace = adjacentEdge.PolyFace;
                    if (!addedFaces.Contains(parentPolyFace))
                    {
                        rConcaveFaces.Add(parentPolyFace);
                        addedFaces.Add(parentPolyFace);
                    }
                    if (!addedFaces.Contains(adjacentPolyFace))
                    {
                        rConcaveFaces.Add(adjacentPolyFace);
                        addedFaces.Add(adjacentPolyFace);
                    }
                }
                else
                {
                    // In vertex mode every face touching either endpoint is taken, which gives a
                    // wider band than the two edge faces. adjacentFaces is refilled for each
                    // vertex.
                    var vertex1 = polyEdge.StartVertex;
                    var vertex2 = polyEdge.EndVertex;

                    vertex1.GetPolyFaces(adjacentFaces);
                    foreach (var eachFace in adjacentFaces)
                    {
                        if (!addedFaces.Contains(eachFace))
                        {
                            rConcaveFaces.Add(eachFace);
                            addedFaces.Add(eachFace);
                        }
                    }


                    vertex2.GetPolyFaces(adjacentFaces);
                    foreach (var eachFace in adjacentFaces)
                    {
                        if (!addedFaces.Contains(eachFace))
                        {
                            rConcaveFaces.Add(eachFace);
                            addedFaces.Add(eachFace);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Topological methods to find sharp edges
        /// </summary>
        /// <param name="dAngleToleranceDegree">But, depending on your requirement, you may give modified input such as 75.0, rather than 95.0.</param>
        public void FindSharpCreaseEdges(double dAngleToleranceDegree, List<IwPolyEdge> rCreaseEs)
        {
            // Collects edges whose face-difference radial angle is at or above the tolerance.
            // Unlike the concave search, both the edge and its radial are put into the output.
            rCreaseEs.Clear();

            HashSet<IwPolyEdge> addedEdges = new HashSet<IwPolyEdge>();

            foreach (var polyEdge in GetEdges())
            {
                if (addedEdges.Contains(polyEdge))
                    continue;

                // The radial is read before the lamina test, so lamina edges are skipped without
                // using it.
                var adjacentEdge = polyEdge.Radial;

                if (polyEdge.IsLamina())
                    continue;

                var angleDeg = polyEdge.CalculateFaceDifferenceRadialAngleInDegrees();

                // An edge at exactly the tolerance counts as a crease. With a tolerance of 75,
                // edges at 75 and at 90 degrees are both returned.
                if (angleDeg >= dAngleToleranceDegree)
                {
                    // The earlier skip already guarantees this edge is unmarked; the check on the
                    // radial below is the one that can matter.
                    if (!addedEdges.Contains(polyEdge))
                    {
                        rCreaseEs.Add(polyEdge);
                        addedEdges.Add(polyEdge);
                    }
                    // Marking the radial keeps it from being tested and added again when the outer
                    // loop reaches it.
                    if (!addedEdges.Contains(adjacentEdge))
                    {
                        rCreaseEs.Add(adjacentEdge);
                        addedEdges.Add(adjacentEdge);
                    }
                }
            }
        }

        /// <summary>
        /// Specific version of FindCreaseEdges
        /// </summary>
        public void FindSharpCreaseFaces(double dAngleToleranceDegree, List<IwPolyFace> rCreaseFs)
        {
            // Because FindSharpCreaseEdges returns both sides of each crease, taking each edge's
            // own face gives the faces on both sides. addedFaces keeps every face unique.
            rCreaseFs.Clear();

            List<IwPolyEdge> creaseEs = new List<IwPolyEdge>();
            this.FindSharpCreaseEdges(dAngleToleranceDegree, creaseEs);

            HashSet<IwPolyFace> addedFaces = new HashSet<IwPolyFace>();

            for (int i = 0; i < creaseEs.Count; i++)
            {
                var parentPolyFace = creaseEs[i].PolyFace;
                if (!addedFaces.Contains(parentPolyFace))
                {
                    rCreaseFs.Add(parentPolyFace);
                    addedFaces.Add(parentPolyFace);
                }
            }
        }

        /// <summary>
        /// Topological method to find the smallest triangle face
        /// </summary>
        public IwPolyFace? FindSmallestPolyFace()
        {
            // Only triangle faces are considered. With no triangles the method logs a trace
            // message and returns null.
            IwPolyFace? minAreaFace = null;

            // The minimum search starts from a very large value, so the first triangle's area
            // replaces it.
            double minArea = 1.7976931348623158e+307;
            IwPolyFace? minTriangleFace = null;

            foreach (var polyFace in this.GetPolyFaces())
            {
                if (polyFace.IsTriangle())
                {
                    double triangleAreaOfPolyFace = polyFace.TriangleArea();

                    // A strict comparison keeps the first face found when two triangles have the
                    // same area.
                    if (triangleAreaOfPolyFace < minArea)
                    {
                        minArea = triangleAreaOfPolyFace;
                        minTriangleFace = polyFace;
                    }

                }
            }           

            if (minTriangleFace == null)
            {
                LogTrace()?.Message($"There is no triangle face in this brep");
            }
            else
            {
                minAreaFace = minTriangleFace;
            }           

            return minAreaFace;
        }

        /// <summary>
        /// Topological method to find the total area of the faces
        /// </summary>
        public double FindTotalTriangleFacesArea(out int processTriangle)
        {
            // The out value is replaced by the real triangle count before the method returns.
            processTriangle = 99999999;
            int nCount = 0;

            double totalTriangleArea = 0.0;
            foreach (var polyFace in this.GetPolyFaces())
            {
                // Non-triangle faces are ignored in both the sum and the count.
                if (polyFace.IsTriangle())
                {
                    var triangleAreaOfPolyFace = polyFace.TriangleArea();

                    nCount++;
                    totalTriangleArea += triangleAreaOfPolyFace;
                }

            }

            processTriangle = nCount;


            return totalTriangleArea;
        }

        /// <summary>
        /// Topological method to find the average area of the triangles
        /// </summary>
        public double FindAverageTriangleFacesArea()
        {
            var count = 0;

            double average = 0.0;

            var totalTriangleArea = FindTotalTriangleFacesArea(out count);

            // This is double division. If the brep has no triangle faces, 0.0 / 0 gives NaN rather
            // than throwing.
            average = totalTriangleArea / count;

            return average;
        }

        /// <summary>
        /// Topological method to find a bigger triangle face from standard area
        /// </summary>
        public void FindBigAreaTriangleFaces(double standardArea, List<IwPolyFace> bigFaces)
        {
            bigFaces.Clear();

            foreach (var polyFace in this.GetPolyFaces())
            {
                if (polyFace.IsTriangle())
                {
                    double triangleAreaOfPolyFace = polyFace.TriangleArea();

                    // The comparison is inclusive, so a triangle whose area equals standardArea is
                    // returned. Non-triangles are never returned.
                    if (triangleAreaOfPolyFace >= standardArea)
                    {
                        bigFaces.Add(polyFace);
                    }
                }
            }
        }

        /// <summary>
        /// Sorts every edge of the given faces into one of two lists. An edge is interior when it
        /// is manifold and its radial's face is also in the set. Every other edge, including
        /// lamina, non-manifold and edges next to outside faces, is boundary.
        /// </summary>
        public static void FindInteriorAndBoundaryEdgesOfFaces(IEnumerable<IwPolyFace> faces, List<IwPolyEdge> interiorEdges, List<IwPolyEdge> boundaryEdges)
        {
            interiorEdges.Clear();
            boundaryEdges.Clear();

            // The set gives constant-time membership tests; the original enumerable still sets the
            // order in which edges are output.
            var faceSet = new HashSet<IwPolyFace>(faces);

            foreach (var face in faces)
            {
                foreach (var polyEdge in face.GetEdges())
                {
                    // The radial is dereferenced only after IsManifold, which is the case where
                    // the code expects a radial to exist.
                    if (polyEdge.IsManifold())
                    {
                        var otherFace = polyEdge.Radial!.PolyFace;

                        if (faceSet.Contains(otherFace))
                        {
                            interiorEdges.Add(polyEdge);
                            continue;
                        }
                    }
                    boundaryEdges.Add(polyEdge);
                }
            }
        }


        /// <summary>
        ///  Expands a faceGroup by 1 neighbor ring.
        ///  The first ring expansion includes all faces that share an edge with the faces in the faceGroup.\n
        ///  The second ring, consists of neighbors of the of the faces first faces, and so forth.
        /// </summary>
        /// <param name="bProcessVertexNeighbors">If this is true, use vertex neighbors (diamond shaped rings). If it is false, use edge neighbors (square shaped rings).</param>
        public static List<IwPolyFace> RingExpandFaceGroup(IwPolyBrep polyBrep,
                                                                           List<IwPolyFace> initialFaces,
                                                                           int numberRings,
                                                                           int? optCollectFacesNumber = null,
                                                                           bool bProcessVertexNeighbors = true)
        {
           // numberRings + 1 is computed below; this check stops that sum from overflowing.
           if (numberRings == Int32.MaxValue)
            {
                throw new ArgumentOutOfRangeException(nameof(numberRings), "numberRings must be smaller than int.MaxValue");
            }

            // includedFaces starts with the initial faces, so they are never added to the result.
            // The returned list holds only faces gained by expansion.
            HashSet<IwPolyFace> includedFaces = new HashSet<IwPolyFace>();
            HashSet<IwPolyVertex> addedVertices = new HashSet<IwPolyVertex>();

            for (int i = 0; i < initialFaces.Count; i++)
            {
                includedFaces.Add(initialFaces[i]);
            }

            // Set an approximate size that should be bigger than needed
            // (that the default size is intended to be).
            var initialSize = 200;
            // This is only a capacity hint. A request for 50 faces reserves 100 slots in each of
            // the three lists.
            if (optCollectFacesNumber != null)
            {
                initialSize = (optCollectFacesNumber.Value) * 2; // double that should be enough, buffer with a little extra
            }

            var inFaceList = new List<IwPolyFace>(initialSize);
            var rWorkFaces = new List<IwPolyFace>(initialSize);
            var collectFaces = new List<IwPolyFace>(initialSize);
            rWorkFaces.AddRange(initialFaces);

            var edges = new List<IwPolyEdge>();
            var neighborFaces = new List<IwPolyFace>();
            var vertexFaces = new List<IwPolyFace>();

            // The loop runs from j = 1 while j < loopCount, so it runs numberRings times. For
            // example, numberRings = 2 gives loopCount 3 and two rings. With a target count, up to
            // 9999 rings are allowed and the count check below ends the loop.
            int loopCount = numberRings + 1;
            if (optCollectFacesNumber != null)
            {
                loopCount = 10000; // arbitrary large number to loop till reaching optCollectFaceNumber
            }

            for (var j = 1; j < loopCount; j++)
            {
                // The faces found in the last ring become this ring's input, and the old input
                // list is cleared and reused for the new ring.
                var tempSwapList = inFaceList; // circular queue work around to avoid allocating a new list
                inFaceList = rWorkFaces;
                rWorkFaces = tempSwapList;
                rWorkFaces.Clear();

                foreach (var polyFace in inFaceList)
                {
                    // Null entries in the input are skipped instead of dereferenced.
                    if (polyFace == null)
                    {
                        continue;
                    }

                    // Get all the faces that share an edge or a vertex with this face
                    polyFace.GetEdges(edges);
                    neighborFaces.Clear();

                    var edgeCnt = edges.Count;
                    for (var i = 0; i < edgeCnt; i++)
                    {
                        // Vertex mode gathers every face around each start vertex of the face's
                        // edges. This reaches faces that touch only at a corner.
                        if (bProcessVertexNeighbors)
                        {
                            var polyVertex = edges[i].StartVertex;
                            // A vertex is expanded only once across all rings, because any face
                            // around it was already taken the first time.
                            if (!addedVertices.Contains(polyVertex))
                            {
                                addedVertices.Add(polyVertex);
                                polyVertex.GetPolyFaces(vertexFaces);
                                foreach (var vertexFace in vertexFaces)
                                {
                                    neighborFaces.Add(vertexFace);
                                }
                            }
                        }
                        else
                        {
                            // Edge mode walks the radial cycle from the next radial until it
                            // returns to the starting edge or meets a null link. It collects the
                            // face of each non-wire radial.
                            var polyEdge = edges[i].Radial;

                            while (polyEdge != null && polyEdge != edges[i])
                            {
                                if (polyEdge.IsWire()) // a wire edge has no neighboring face, so no need to add it
                                {
                                    polyEdge = polyEdge.Radial;
                                    continue;
                                }

                                // add neighbor faces
                                neighborFaces.Add(polyEdge.PolyFace);
                                polyEdge = polyEdge.Radial;
                            }
                        }
                    }

                    // Neighbor lists can hold repeats and faces already taken. Only faces new to
                    // includedFaces are added, both to the next ring and to the result.
                    foreach (var neighbor in neighborFaces)
                    {
                        if (!includedFaces.Contains(neighbor))
                        {
                            includedFaces.Add(neighbor);
                            rWorkFaces.Add(neighbor);
                        }
                    }
                }

                // An empty ring means nothing is left to reach, so the loop stops early, before
                // numberRings.
                if (rWorkFaces.Count == 0)
                    break;

                collectFaces.AddRange(rWorkFaces);

                // The check runs after a whole ring is added, so the result can go past the
                // requested number. For example, asking for 10 may return 14 if the ring that
                // reaches 10 holds more faces.
                if (optCollectFacesNumber != null)
                {
                    if (collectFaces.Count >= optCollectFacesNumber.Value)
                    {
                        break;
                    }
                }
            }
            return collectFaces;
        }

        /// <summary>
        /// Gets any PolyVertexes in this brep that are not associated with any
        /// PolyEdge (standalone points).
        /// </summary>
        public List<IwPolyVertex> GetStandaloneVertices()
        {
            // A standalone vertex is one that IsStandaloneVertex reports true for; these are the
            // vertices that WriteFields lists explicitly.
            return this.EnumerateVertices().Where((vertex) => vertex.IsStandaloneVertex()).ToList();
        }

        #endregion

        #region Serialization

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);

            // Field order here must match ReadFields exactly: regions, tolerance, 2D flag, wire
            // edges, standalone vertices. Regions and wire edges are written as owner references.
            writer.WriteList(RegionList.Select(listNode => (IwObject)listNode).ToList(), ERefType.eOwner);
            writer.Write(m_dTolerance);
            writer.Write(is2DPolyBrep);
            writer.WriteList(WireEdgesListHead.Select(we => (IwObject)we).ToList(), ERefType.eOwner);
            // Only standalone vertices are written; the vertices on edges are put back into the
            // vertex list by OnInitReferences after reading.
            var standalonePolyVertices = GetStandaloneVertices();
            writer.WriteList(standalonePolyVertices.Select(vertex => (IwObject)vertex).ToList(), ERefType.eOwner);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);

            // Each list is read back through an add callback in the same order WriteFields wrote
            // it.
            reader.ReadList(this, _addPolyRegion, ERefType.eOwner);
            m_dTolerance = reader.ReadDouble();
            is2DPolyBrep = reader.ReadBoolean();
            reader.ReadList(this, _addPolyEdge, ERefType.eOwner);
            reader.ReadList(this, _addPolyVertex, ERefType.eOwner);
        }

        public override SerializationType ObjectType() => SerializationType.ePolyBrep;

        // This gets called after de-serialization to post process any references
        public override bool OnInitReferences()
        {
            // The marker makes each shared vertex pass TryMark only once, so a vertex used by many
            // edges goes into the vertex list a single time.
            using (var marker = GetMarker())
            {
                foreach (var polyEdge in EnumerateEdges())
                {
                    // Both endpoints are checked because an edge's end vertex may never be the
                    // start vertex of an edge that this loop reaches.
                    if (marker.TryMark(polyEdge.StartVertex))
                    {
                        VertexListHead.PostInsert(polyEdge.StartVertex);
                    }

                    if (marker.TryMark(polyEdge.EndVertex))
                    {
                        VertexListHead.PostInsert(polyEdge.EndVertex);
                    }
                }
            }

            return true;
        }




        /// <summary>
        /// The tolerance set here is replaced by the value read in ReadFields when this constructor
        /// is used through Read.
        /// </summary>
        private IwPolyBrep()
        {
            Initialize(0.0);
        }

        /// <summary>
        /// Create a new IwPolyBrep and read data from an object reader.
        /// This static method can be used as the RestoreFunctionType passed to AddRestoreFunction
        /// </summary>
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            // Builds an empty instance with the private constructor and fills it from the stream
            // through Init.
            return new IwPolyBrep().Init(reader, in opts);
        }
        #endregion

        /// <summary>
        /// If the IwPolyBrep is uninitialized, lazily build an array of the PolyVertexes
        /// stored in m_PolyVertexSet and associate that array with each node (associatePolyVertexWithIndex).
        /// Then find the index into that array of the passed in PolyVertex.
        /// </summary>
        /// <returns>Returns null if index cannot be found</returns>
        public int? GetVertexIndex(IwPolyVertex vertex)
        {
            // The index map is built on first call and stays in use until ClearCache sets it back
            // to null.
            if (_vertexIndices == null)
            {
                DetermineVertexIndices();
            }

            // A vertex not found in this brep's enumeration gives null rather than an exception.
            if (_vertexIndices.TryGetValue(vertex, out int value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// This function calculates tolerances across all the faces, edges, and vertices
        /// Note: We should run this function after every mesh translation and before export
        /// </summary>
        public void RecalculateTolerances()
        {
            // Raises tiny tolerances to a floor of 1e-6 and pads larger ones by 1e-10. For
            // example, 0 becomes 1e-6, and 0.002 becomes 0.0020000001.
            static double AdjustTol(double tol)
            {
                const double EPSILON = 1e-10;
                const double MIN_TOL = 1e-6;
                return tol < MIN_TOL ? MIN_TOL : tol + EPSILON;
            }

            // Local data structures for counting combined errors
            var edgeCounter = new Dictionary<IwPolyEdge, double>(this.EdgesCount());
            var faceCounter = new Dictionary<IwPolyFace, double>(this.FacesCount());

            // Counter for max error
            var totalMax = 0.0;

            // verts -> faces -> edges
            foreach (var polyVertex in this.EnumerateVertices())
            {
                var vertexTotal = 0.0;

                foreach (var polyFace in polyVertex.EnumeratePolyFaces())
                {
                    var faceTotal = 0.0;
                    var polyFacePoint = polyFace.GetPoint();
                    var polyFaceNormal = polyFace.GetNormal();
                    // The error is the distance from the vertex to the plane through the face's
                    // point with the face's normal. A zero normal gives no usable plane, so its
                    // error counts as 0.
                    var faceError = polyFaceNormal.IsZeroVector() ? 0 : IwGeometryUtilities.PlanePointDistance(polyFacePoint, polyFaceNormal, polyVertex.Point);

                    faceTotal += faceError;
                    // faceTotal starts at zero for every face, so vertexTotal ends up as the
                    // largest single face error around this vertex.
                    vertexTotal = Math.Max(vertexTotal, faceTotal);

                    // A face keeps the largest error among all its vertices, because each vertex
                    // that reaches the face may raise it.
                    if (faceCounter.TryGetValue(polyFace, out var faceValue))
                    {
                        if (faceValue < faceError)
                        {
                            faceCounter[polyFace] = faceError;
                        }
                    }
                    else
                    {
                        faceCounter.Add(polyFace, faceError);
                    }
                }

                // Each edge at this vertex takes the largest vertexTotal of the vertices that
                // reach it. With endpoint errors of 0.01 and 0.03, the edge ends with 0.03.
                foreach (var polyEdge in polyVertex.EnumeratePolyEdges())
                {
                    if (edgeCounter.TryGetValue(polyEdge, out var edgeValue))
                    {
                        if (edgeValue < vertexTotal)
                        {
                            edgeCounter[polyEdge] = vertexTotal;
                        }
                    }
                    else
                    {
                        edgeCounter.Add(polyEdge, vertexTotal);
                    }
                }

                // The vertex tolerance is set now, while edges and faces wait until every vertex
                // has been visited and their maxima are final.
                polyVertex.SetTolerance(AdjustTol(vertexTotal));
                totalMax = Math.Max(totalMax, vertexTotal);
            }

            // set tolerances
            foreach (var (edge, edgeTotal) in edgeCounter)
            {
                // Only edges and faces reached from some vertex are in the tables; any others keep
                // their old tolerance.
                edge.SetTolerance(AdjustTol(edgeTotal));
            }

            foreach (var (face, faceTotal) in faceCounter)
            {
                face.SetTolerance(AdjustTol(faceTotal));
            }

            // The brep tolerance is the largest vertex error, adjusted the same way as the others.
            SetTolerance(AdjustTol(totalMax));
        }

        /// <summary>
        /// Returns deep copy of PolyBrep and modify tolerances
        /// This Function is for PolyBrep must have tolerances
        /// </summary>
        /// <returns> return new PolyBrep deep copy </returns>
        public IwPolyBrep DeepCopy(bool copyAttributes = true, Dictionary<IwObject, IwObject> optForwardMapping = null, Dictionary<IwObject, IwObject> optBackMapping = null)
        {
            // A caller-supplied forward map is filled in place. The same map is passed to both
            // copy steps so it collects entries from each of them.
            var forwardMapping = optForwardMapping ?? new Dictionary<IwObject, IwObject>();

            var newPolyBrep = new IwPolyBrep(Tolerance);

            // Faces and their edges are copied first, and wire edges are copied afterwards.
            newPolyBrep.CopyFacesFrom(this, null, copyAttributes, optBackMapping, forwardMapping); // copy faces first, and edges
            var wireEdges = GetWireEdges();
            // The wire-edge copy is skipped when there are no wire edges.
            if (wireEdges is not null && wireEdges.Count > 0)
            {
                newPolyBrep.CopyWireEdgesFrom(this, wireEdges, copyAttributes, optBackMapping, forwardMapping); // then copy wireEdges
            }

            // CopyNotification is called only when attributes are requested.
            if (copyAttributes)
            {
                this.CopyNotification(newPolyBrep);
            }

            return newPolyBrep;
        }

        /// <summary>
        /// This function lazily builds an array of the Polyvertexes stored in m_PolyVertexSet
        /// </summary>
        void DetermineVertexIndices()
        {
            // Indices follow EnumerateVertices order, starting at 0. For three vertices the
            // indices are 0, 1 and 2.
            _vertexIndices = new Dictionary<IwPolyVertex, int>();
            var index = 0;
            foreach (var pv in this.EnumerateVertices())
            {
                _vertexIndices[pv] = index++;
            }
        }

        public IwBrepCache GetCache(bool createIfNotExist = true)
        {
            if (_cacheHolder == null)
            {
                // The holder is fetched once from the global registrar with a builder for this
                // brep and then reused; only the cache inside it is created or dropped.
                _cacheHolder = GlobalCache.Instance().BrepCacheRegistrar.GetCacheHolder(new BrepCacheBuilder(this));
            }
            // createIfNotExist is passed to the holder, which decides whether to build a missing
            // cache.
            return _cacheHolder.GetCache(createIfNotExist);
        }

        public void ClearCache()
        {
            if (_cacheHolder != null)
            {
                _cacheHolder.ClearCache();
            }
            // Clearing the index map here makes the next GetVertexIndex call rebuild it from the
            // current vertices.
            _vertexIndices = null;
        }

        /// <summary>
        /// Builds the entire tree, which stores all the covered polyedges in this polybrep.
        /// </summary>
        public IwTree<IwPolyEdge> CreatePolyEdgeTree()
        {
            // Calculate extents of the polyBody
            var bodyBox = this.CalculateBoundingBox();

            // A brep with no bounding box gives no tree, so callers must handle null.
            if (bodyBox == null)
                return null;

            // The tree extent is the body box grown by ten times the tolerance. For example, a
            // tolerance of 0.001 adds 0.01 on every side.
            IwTree<IwPolyEdge> rPolyEdgeTree = new IwTree<IwPolyEdge>(bodyBox.Value.GetAbsoluteExpanded(this.Tolerance * 10.0));

            List<IwPolyEdge> allEdges = this.GetEdges();
            int edgesCnt = allEdges.Count;

            // Track added edges to not re-add radials
            HashSet<IwPolyEdge> addedEdges = new HashSet<IwPolyEdge>();
            List<IwPolyEdge> allRadials = IwPolyEdge.CreateArray();

            for (var i = 0; i < edgesCnt; i++)
            {
                var pe = allEdges[i];
                if (addedEdges.Contains(pe))
                    continue;

                // allRadials is a reusable buffer that GetAllRadials fills with this edge's radial
                // group.
                pe.GetAllRadials(allRadials);

                // For a non-wire edge, the whole radial group is marked, so only the first edge of
                // each group goes into the tree. A wire edge marks nothing, so its radials are
                // still inserted when the loop reaches them.
                if (!pe.IsWire())
                {
                    foreach (var radial in allRadials)
                    {
                        addedEdges.Add(radial);
                    }    
                }                

                // Each edge is stored under the box spanned by its two endpoints.
                IwExtent3d bbox = new IwExtent3d(pe.StartPoint, pe.EndPoint, true);
                rPolyEdgeTree.AddToSpatialTree(bbox, pe);
            }

            return rPolyEdgeTree;
        }
    }
}
