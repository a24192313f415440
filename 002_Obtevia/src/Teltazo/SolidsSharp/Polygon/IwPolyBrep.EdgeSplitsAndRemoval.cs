/*
 * Adds topology edits to the polygonal brep: splitting an edge at a new vertex, merging shells and
 * wire vertices, mirroring and reversing, building a face from points and gluing it to existing
 * edges, moving faces to another brep, and removing an edge so the faces or loop pieces on either
 * side merge. The edits work on linked structures the brep and its parts hold: the brep's vertex
 * and wire-edge lists, each loop's circular edge list, and radial rings that link edges lying on
 * the same segment. Removal works by unhooking edges from their vertices and lists, splicing the
 * loop rings across the gap, and then deciding which loop or face survives. Cache clearing is
 * hooked to the pre- and post-edit notifications.
 */
using Teltazo.SolidsSharp.Core;
using Newtonsoft.Json;
using OblaVio.Enumerators;
using OblaVio.MathUtilities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace Teltazo.SolidsSharp.Polygon
{
    public partial class IwPolyBrep : IwAObject
    {
        /// <summary>
        /// Create a new vertex split in the middle of this PolyEdge.
        /// </summary>
        /// <param name="pEdgeToSplit">The edge to split.</param>
        /// <param name="crSplitPoint">The point to create the vertex.</param>
        /// <param name="rpNewEdge">Newly created PolyEdge, the second half of the pEdgeToSplit.</param>
        /// <param name="rpNewVertex">Newly created vertex in the middle of the pEdgeToSplit.</param>
        public void MakeVertexSplitPolyEdge(IwPolyEdge pEdgeToSplit, IwVector3d crSplitPoint, out IwPolyEdge rpNewEdge, out IwPolyVertex rpNewVertex)
        {
            // Passing false means a closed edge, one that starts and ends at the same vertex, gets
            // the manifold-wire pairing below.
            MakeVertexSplitPolyEdge(pEdgeToSplit, crSplitPoint, false, out rpNewEdge, out rpNewVertex);
        }

        /// <summary>
        /// Create a new vertex split in the middle of this PolyEdge.
        /// </summary>
        /// <param name="pEdgeToSplit">The edge to split.</param>
        /// <param name="crSplitPoint">The point to create the vertex.</param>
        /// <param name="sameOrientationForSingleEdge">A WIRE edge may also have it's Radial pointed at itself.  It will
        /// be ~Manifold with itself, but not ~Lamina.  A lamina's Radial will be Null.  This boolean controls the
        /// orientation for a WIRE edge where the radial points to itself on an edge between two different vertices.If switch = FALSE, the default action is true returned for the construction.</param>
        /// <param name="rpNewEdge">Newly created PolyEdge, the second half of the pEdgeToSplit.</param>
        /// <param name="rpNewVertex">Newly created vertex in the middle of the pEdgeToSplit.</param>
        public void MakeVertexSplitPolyEdge(IwPolyEdge pEdgeToSplit, IwVector3d crSplitPoint,
            bool sameOrientationForSingleEdge, out IwPolyEdge rpNewEdge, out IwPolyVertex rpNewVertex)
        {
            // The radial ring is copied into this list before any pointers change, because the
            // ring is reset to single-edge rings further down and could no longer be walked.
            List<IwPolyEdge> allRadEdges = new List<IwPolyEdge>();
            if (!pEdgeToSplit.IsLamina())
            {
                pEdgeToSplit.IsManifold();
            }

            using (EditScoper iwsEditScoperForPolyBrep = new EditScoper(this, false))
            {
                pEdgeToSplit.GetAllRadials(allRadEdges);
                // bManifoldWire is true only for an edge whose start and end vertex are the same
                // while sameOrientationForSingleEdge is false; it sends every radial into the
                // else-branch of the pairing below.
                bool bManifoldWire = false;
                if (pEdgeToSplit.StartVertex == pEdgeToSplit.EndVertex)
                {
                    bManifoldWire = true;
                    if (sameOrientationForSingleEdge)
                        bManifoldWire = false;
                }
                rpNewEdge = null;
                rpNewVertex = null;

                // The new edge takes the split edge's tolerance and starts at the split vertex, so
                // it becomes the half running from the split point to the old end.
                IwPolyEdge pNewPolyEdge = new IwPolyEdge( pEdgeToSplit.Tolerance);
                IwAssert.NotNull(pNewPolyEdge);

                IwPolyVertex pSplitVertex = new IwPolyVertex( crSplitPoint, pEdgeToSplit.Tolerance);
                IwAssert.NotNull( pSplitVertex);
                pNewPolyEdge.m_pVertex = pSplitVertex;
                // Registering the edge on the vertex lets the vertex enumerate it as one of its
                // starting edges.
                pSplitVertex.AddPolyEdge(pNewPolyEdge);

                // Both halves carry the same UserIndex1 value after the split.
                pNewPolyEdge.UserIndex1 = pEdgeToSplit.UserIndex1;

                IwPolyLoop pPolyLoop = null;
                // Only face edges have a loop; a wire edge has none, so its new half goes into the
                // brep's wire-edge list instead.
                if (!pEdgeToSplit.IsWire())
                {
                    pPolyLoop = pEdgeToSplit.PolyLoop;
                    IwAssert.NotNull( pPolyLoop);

                    using (EditScoper iwsEditScoperForPolyFace2 = new EditScoper(pPolyLoop.PolyFace, false))
                    {
                    }
                }

                // Locking the brep serializes the list and radial-pointer changes with any other
                // code that locks the same instance.
                lock (this)
                {
                    if (pPolyLoop != null)
                    {
                        // Inserting the new half directly after the split edge keeps the loop
                        // order start, split vertex, old end.
                        pPolyLoop.EdgeList.InsertAfter(pNewPolyEdge, pEdgeToSplit);
                    }
                    else
                    {
                        WireEdgesListHead.PostInsert(pNewPolyEdge);
                    }
                    VertexListHead.PostInsert(pSplitVertex);

                    // Both halves start as one-element rings pointing at themselves; every other
                    // radial is then linked into one of these two rings.
                    pEdgeToSplit.m_pNextRadialE = pEdgeToSplit;
                    pEdgeToSplit.m_pLastRadialE = pEdgeToSplit;
                    pNewPolyEdge.m_pNextRadialE = pNewPolyEdge;
                    pNewPolyEdge.m_pLastRadialE = pNewPolyEdge;

                    for (int i = 0; i < allRadEdges.Count; i++)
                    {
                        IwPolyEdge pRadialEdge = allRadEdges[i];
                        // The snapshot includes the split edge itself, which must not be paired
                        // with its own halves.
                        if (pRadialEdge != pEdgeToSplit)
                        {
                            // Between two face edges the old ring is dissolved before the radial
                            // is split, so the radial does not keep pointing into the ring that
                            // was just reset; wire radials keep their pointers until they are
                            // relinked below.
                            if (!pRadialEdge.IsWire() && !pEdgeToSplit.IsWire())
                            {
                                //Breaking the radial pairing by protecting from a radial of self.
                                pRadialEdge.m_pNextRadialE = pRadialEdge;
                                pRadialEdge.m_pLastRadialE = pRadialEdge;
                            }

                            IwPolyEdge pNewRadialEdge;
                            // The radial is split at the same split vertex, and its second half
                            // comes back in pNewRadialEdge.
                            PartialSplitPolyEdge(pRadialEdge, pSplitVertex, out pNewRadialEdge);

                            // A radial with the same start vertex runs the same way, so its first
                            // half lies along the split edge's first half and its new half along
                            // pNewPolyEdge; an opposite radial starts at the old end, so its first
                            // half covers the second segment and the pairing is swapped.
                            if ((pRadialEdge.StartVertex == pEdgeToSplit.StartVertex) && !bManifoldWire)
                            {
                                // Standard insertion after an anchor in a circular doubly linked
                                // ring: the anchor's old next is read before the anchor is
                                // overwritten, which is why the anchor's own next pointer is set
                                // last.
                                pRadialEdge.m_pNextRadialE = pEdgeToSplit.m_pNextRadialE;
                                pRadialEdge.m_pLastRadialE = pEdgeToSplit;
                                pEdgeToSplit.m_pNextRadialE.m_pLastRadialE = pRadialEdge;
                                pEdgeToSplit.m_pNextRadialE = pRadialEdge;

                                pNewRadialEdge.m_pNextRadialE = pNewPolyEdge.m_pNextRadialE;
                                pNewRadialEdge.m_pLastRadialE = pNewPolyEdge;
                                pNewPolyEdge.m_pNextRadialE.m_pLastRadialE = pNewRadialEdge;
                                pNewPolyEdge.m_pNextRadialE = pNewRadialEdge;
                            }
                            else
                            {
                                // Here the radial runs opposite, so it joins pNewPolyEdge's ring
                                // and its new half joins the split edge's ring, using the same
                                // insertion order as above.
                                pRadialEdge.m_pNextRadialE = pNewPolyEdge.m_pNextRadialE;
                                pRadialEdge.m_pLastRadialE = pNewPolyEdge;
                                pNewPolyEdge.m_pNextRadialE.m_pLastRadialE = pRadialEdge;
                                pNewPolyEdge.m_pNextRadialE = pRadialEdge;

                                pNewRadialEdge.m_pNextRadialE = pEdgeToSplit.m_pNextRadialE;
                                pNewRadialEdge.m_pLastRadialE = pEdgeToSplit;
                                pEdgeToSplit.m_pNextRadialE.m_pLastRadialE = pNewRadialEdge;
                                pEdgeToSplit.m_pNextRadialE = pNewRadialEdge;
                            }
                        }
                    }
                }

                // Each half's length is measured after the split; the assertion fires only when a
                // half is shorter than 1.0e-10 and also shorter than its own tolerance, which
                // flags a split point sitting on an end vertex.
                var distSQOne = pEdgeToSplit.StartPoint.DistanceBetween(pEdgeToSplit.EndPoint);
                var distSQTwo = pNewPolyEdge.StartPoint.DistanceBetween(pNewPolyEdge.EndPoint);
                if (distSQOne < 1.0e-10 || distSQTwo < 1.0e-10)
                {
                    if (distSQOne < pEdgeToSplit.Tolerance || distSQTwo < pNewPolyEdge.Tolerance)
                    {
                        IwAssert.Fails();
                    }
                }

                rpNewEdge = pNewPolyEdge;

                // The notification receives both halves once the topology and radial rings are
                // complete, and is sent before the new vertex is handed out.
                pEdgeToSplit.SplitNotification(pEdgeToSplit, pNewPolyEdge);

                rpNewVertex = pSplitVertex;
            }
        }

        /// <summary>
        /// Merges one shell into another.  The other shell is disposed afterwards,
        /// together with its region if that region has no shells left.
        /// </summary>
        /// <param name="pShell">The shell to merge into.</param>
        /// <param name="pOtherShell">The shell thatwill be merged into the surviving shell.</param>
        public static void MergeShells(IwPolyShell pShell, IwPolyShell pOtherShell)
        {
            // The face list is copied first because faces are removed from pOtherShell's list
            // while iterating; each face is unlinked, then appended to the surviving shell.
            foreach (var pPolyFace in pOtherShell.EnumerateFaces().ToList())
            {
                pOtherShell.FaceList.Remove(pPolyFace);
                pShell.FaceList.PostInsert(pPolyFace);
            }

            // The region is read before disposal, since the disposed shell can no longer be asked
            // for it.
            IwPolyRegion pPolyRegion = pOtherShell.PolyRegion;
            pOtherShell.Dispose();

            // The count is read after the shell is disposed, so the region goes only when that
            // shell was the last one it held.
            if (pPolyRegion.ShellList.Count == 0)
            {
                pPolyRegion.Dispose();
            }
        }

        /// <summary>
        /// Merges a set of shells into a single shell and destroys all other shells except for the single surviving one.
        /// </summary>
        /// <param name="shells">The shells.</param>
        private static void MergeShells(HashSet<IwPolyShell> shells)
        {
            // A null or empty set does nothing; otherwise whichever shell the set enumerates first
            // survives.
            IwPolyShell shell = shells?.FirstOrDefault();
            if (shell == null)
            {
                return;
            }

            foreach (var temp in shells)
            {
                if (temp != shell)
                {
                    // Each other shell's faces move into the survivor and the emptied shell is
                    // disposed; the set itself is not changed.
                    MergeShells(shell, temp);
                }
            }
        }

        /// <summary>
        /// Move mostly for stripe building uses.  This may not work the way you want it to, careful!
        /// </summary>
        public void MergeWireVertices(IwPolyVertex survivingVert, IwPolyVertex deleteVert, IwVector3d newPoint)
        {
            // Every edge starting at deleteVert is moved to survivingVert; the point is assigned
            // inside the loop, so when deleteVert has no starting edges survivingVert keeps its
            // old point.
            foreach (var temp in deleteVert.GetStartingPolyEdges())
            {
                deleteVert.RemovePolyEdge(temp);
                survivingVert.AddPolyEdge(temp);
                survivingVert.Point = newPoint;
            }
            // deleteVert has no edges left at this point and is removed as a standalone vertex.
            DeleteStandalonePolyVertex(deleteVert);

            // The merge can leave duplicate wires. An edge whose radial also starts at
            // survivingVert has both ends on that vertex and one of each such pair is removed; an
            // edge reaching an already seen vertex repeats an earlier edge. Example: vertices A
            // and B merged into S, both joined to X; the first S→X edge records X, the second is
            // removed.
            HashSet<IwPolyVertex> visitedVerts = new HashSet<IwPolyVertex>();
            HashSet<IwPolyEdge> edgesToRemove = new HashSet<IwPolyEdge>();
            foreach (var temp in survivingVert.GetStartingPolyEdges())
            {
                IwPolyVertex polyVertex = temp.Radial.StartVertex;
                if (polyVertex == survivingVert)
                {
                    if (!edgesToRemove.Contains(temp.Radial))
                    {
                        edgesToRemove.Add(temp);
                    }
                }
                else if (visitedVerts.Contains(polyVertex))
                {
                    edgesToRemove.Add(temp);
                }
                else
                {
                    visitedVerts.Add(polyVertex);
                }
            }
            foreach (var temp in edgesToRemove)
            {
                DeleteWireEdge(temp);
            }
        }

        /// <summary>
        /// Mirror this brep across the world x,y or z plane.
        /// </summary>
        /// <param name="crMirrorPlane">The x,y,z values should not be zero.
        /// This plane will be used as a reference for all the positioning of the brep and all its faces.</param>
        public void Mirror(IwAxis2Placement crMirrorPlane)
        {
            // Every vertex point is reflected through the given placement, then every face is
            // reversed, because a reflection flips the handedness of each loop and would otherwise
            // turn the face normals inward.
            foreach (var vertex in EnumerateVertices())
            {
                vertex.Point = crMirrorPlane.MirrorPoint(vertex.Point);
            }
            foreach (var face in GetPolyFaces())
            {
                face.ReverseOrientation();
            }
        }

        /// <summary>
        /// Returns the collection of all faces that are connected to any
        /// of the passed vertices and all faces connected to those faces.  This is a full connected mass of
        /// faces that could be independently rotated, scaled, mirrored or removed from this brep.
        /// </summary>
        public static HashSet<IwPolyFace> GetConnectedFacesOfVertices (IEnumerable<IwPolyVertex> vertices)
        {
            // Seeds the search with the faces of every edge starting at the given vertices,
            // skipping wire edges, which have no face; GetAllConnectedFaces then grows that seed
            // set.
            HashSet<IwPolyFace> facesIn = new HashSet<IwPolyFace>();
            foreach (var vert in vertices)
            {
                foreach (var temp in vert.EnumerateStartingEdges())
                {
                    if (temp.PolyFace != null)
                    {
                        facesIn.Add(temp.PolyFace);
                    }
                }
            }
            return GetAllConnectedFaces(facesIn).ToHashSet();
        }

        /// <summary>
        /// Removes singular edges at a given vertex.
        /// This can be used after extruding or scaling a face to a single vertex.
        /// </summary>
        /// <param name="removeEdges">Enumerable of singular edges to collapse away.</param>
        public void RemoveEdges(IEnumerable<IwPolyEdge> removeEdges)
        {
            foreach (var temp in removeEdges)
            {
                // Removing one edge also disposes its radial, so an edge later in the sequence may
                // already be gone and is skipped.
                if (!temp.IsDisposed)
                {
                    // Removal is forced, so coplanarity is not checked; the edge's own face normal
                    // serves as the average normal.
                    RemoveEdgeBetweenCoplanarFaces(temp, true, null);
                }
            }
        }

        public void ReverseOrientation ()
        {
            // Each face is reversed on its own; no other state of the brep is touched.
            foreach (var temp in GetPolyFaces())
            {
                temp.ReverseOrientation();
            }
        }

        /// <summary>
        /// Builds a single-loop face from a closed polygon of points, optionally reusing existing
        /// vertices, and glues each new edge to an existing edge between the same two vertices.
        /// Returns null after an assertion when the counts do not match.
        /// </summary>
        public IwPolyFace CreateFaceAndGlueEdges(List<IwVector3d> vectorArray, List<IwPolyVertex> vertArray, out List<IwPolyEdge> edgesAdded)
        {
            List<IwPolyVertex> tempVertArray = new List<IwPolyVertex>();
            List<IwVector3d> tempVectorArray = new List<IwVector3d>();
            edgesAdded = new List<IwPolyEdge>();

            if (vertArray != null)
            {
                // When more than two vertices are given their count has to match the point count.
                if (vectorArray.Count != vertArray.Count && vertArray.Count > 2)
                {
                    IwAssert.Fails();
                    return null;
                }

                tempVertArray = vertArray;
                tempVectorArray = vectorArray;

            }
            else
            {
                tempVectorArray = vectorArray;
                // Without given vertices the list holds one null per point, so AddEdge receives no
                // existing vertex for any corner.
                tempVertArray = new List<IwPolyVertex>(new IwPolyVertex[vectorArray.Count]);
            }
            
            IwPolyFace face = new IwPolyFace( Tolerance, this, null, null);
            face.StartEdgeLoop(out IwPolyLoop edgeLoop);

            IwVector3d normVec = default;
            IwPolyVertex lastVert = null;
            for (int vc = 0; vc < tempVertArray.Count; vc++)
            {
                IwPolyEdge edge = new IwPolyEdge( Tolerance);
                // j wraps to close the polygon: with four points the edges run 0→1, 1→2, 2→3 and
                // 3→0. normVec and lastVert are threaded through the calls so each edge starts at
                // the vertex the previous one ended on.
                int j = (vc + 1) % tempVertArray.Count;
                edgeLoop.AddEdge( Tolerance, tempVectorArray[vc], tempVectorArray[j], tempVertArray[vc], tempVertArray[j],
                                 this, out edge, ref normVec, lastVert, out lastVert);
            }
            // The loop is closed with the normal accumulated over all AddEdge calls.
            edgeLoop.FinishEdgeLoop(this, normVec);

            face.GetNormal(false, false, out var faceNormal);

            List<IwPolyEdge> edges = new List<IwPolyEdge>();
            face.GetEdges(edges);

            foreach (var edge in edges)
            {
                edgesAdded.Add(edge);
                // When exactly two edges join these vertices, the new edge and one existing edge,
                // they are glued together as radials.
                var glueEdges = edge.StartVertex.FindPolyEdgesBetween(edge.EndVertex);
                if (glueEdges.Count == 2)
                {
                    GlueSimple(glueEdges.First(), glueEdges.Last());
                }
            }
            edges = new List<IwPolyEdge>();
            face.GetEdges(edges);
            return face;
        }

        public void MoveFaces(IEnumerable<IwPolyFace> rFacesToMove, IwPolyBrep pTargetBrep)
        {
            // Faces are moved one by one through a merge helper that targets pTargetBrep; a face
            // owned by another brep only raises an assertion and is not moved.
            IwPolyMerge iwPolyMerge = new IwPolyMerge(pTargetBrep, this, Tolerance);
            foreach (IwPolyFace polyFace in rFacesToMove)
            {
                if (polyFace.PolyBrep == this)
                {
                    iwPolyMerge.MoveFace(polyFace, false);
                }
                else
                {
                    IwAssert.Fails();
                }
            }

            // The vertex list is copied before deletion since deleting changes it; every vertex
            // the moved faces left without edges is removed.
            VertexListHead.Where(v => v.FirstPolyEdge == null).ToList().ForEach(v =>
            {
                DeleteStandalonePolyVertex(v);
            });
        }

        protected override void PreEditNotification()
        {
            // The base notification runs first, then the caches are dropped.
            base.PreEditNotification();

            // topology about to be modified, invalidate any caches
            ClearCache();
        }

        protected override void PostEditNotification()
        {
            // Clearing again after the edit discards anything cached while the topology was half
            // changed.
            base.PostEditNotification();

            // topology has been modified, invalidate any caches
            ClearCache();
        }

        /// <summary>
        /// Deletes every face whose edges are all lamina, meaning it shares no edge with another
        /// face, then disposes shells left without faces and regions left without shells.
        /// numDeleted reports how many faces were deleted.
        /// </summary>
        public void RemoveStandaloneFaces(out int numDeleted)
        {
            List<IwPolyShell> aPolyShells = GetPolyShells();
            List<IwPolyFace> facesToDelete = new List<IwPolyFace>();
            List<IwPolyEdge> pEdgeArr = new List<IwPolyEdge>();
            List<IwPolyFace> aPolyFaces = new List<IwPolyFace>();
            // Tracks the shell with the most faces; the strict comparison keeps the first of equal
            // shells, so counts 3, 5, 5 give index 1.
            int num_most_faces = 0;
            int indexWithMostFaces = 0;

            for (int j = 0; j < aPolyShells.Count; j++)
            {
                IwPolyShell shell = aPolyShells[j];

                shell.GetPolyFaces(aPolyFaces);

                int num_face_in_shell = aPolyFaces.Count;
                if (num_most_faces < num_face_in_shell)
                {
                    num_most_faces = num_face_in_shell;
                    indexWithMostFaces = j;
                }
                foreach (var polyFace in aPolyFaces)
                {
                    if (polyFace != null)
                    {
                        polyFace.GetEdges(pEdgeArr);
                        bool allLaminaEdges = true;
                        foreach (var temp in pEdgeArr)
                        {
                            if (!temp.IsLamina())
                            {
                                allLaminaEdges = false;
                            }
                        }
                        if (allLaminaEdges) 
                        {
                            // A face appears only once in the delete list, so it is never deleted
                            // twice.
                            ArrayListUtils.AddUnique(facesToDelete, polyFace);
                        }
                    }
                }
            }

            numDeleted = 0;
            foreach (var temp in facesToDelete)
            {
                numDeleted++;
                DeletePolyFace(temp);
            }

            foreach(var shell in aPolyShells)
            {
                shell.GetPolyFaces(aPolyFaces);
                if (aPolyFaces.Count == 0)
                {
                    var region = shell.PolyRegion;
                    shell.Dispose();
                    // An empty region is detected by its shell list having no head.
                    if (region.ShellList.ListHead == null)
                    {
                        region.Dispose();
                    }
                }
            }

            if (indexWithMostFaces != 0)
            {
                // Swap with the index Zero value
                (aPolyShells[indexWithMostFaces], aPolyShells[0]) = (aPolyShells[0], aPolyShells[indexWithMostFaces]);
            }
        }

        public List<IwPolyFace> FindDegenerateFaces ()
        {
            // Collects each face that reports itself degenerate; nothing is changed.
            List<IwPolyFace> list = new List<IwPolyFace>();
            foreach (var face in GetPolyFaces())
            {
                if (face.IsDegenerate())
                {
                    list.Add(face);
                }
            }
            return list;
        }

        public void RemoveVerticesBetweenColinearEdges()
        {
            foreach (var vert in GetVertices())
            {
                // Each vertex for which IsTopologicalVertex holds is deleted through
                // DeleteTopologicalVertex.
                if (vert.IsTopologicalVertex())
                {
                    DeleteTopologicalVertex(vert);
                }
            }
        }

        //---------------------------------------------------------------------
        public bool RemoveEdgeBetweenCoplanarFacesAndDeletePolyEdgesFace(
            IwPolyEdge pPolyEdge,
            bool bForceRemovalEvenIfNotCoplanar, List<IwPolyEdge> optRemovedEdges)
        {
            // Forcing deletion of the edge's own face stops the removal from swapping to the edge
            // of the smaller loop, so when both loops are outer loops the passed edge's face is
            // the one dissolved.
            var norm = pPolyEdge.PolyFace.GetNormal();
            return RemoveEdgeBetweenCoplanarFaces(pPolyEdge, bForceRemovalEvenIfNotCoplanar,
                norm, optRemovedEdges, out IwPolyFace survivingFace, true);
        }

        //---------------------------------------------------------------------
        public bool RemoveEdgeBetweenCoplanarFaces(
            IwPolyEdge pPolyEdge,
            bool bForceRemovalEvenIfNotCoplanar, List<IwPolyEdge> optRemovedEdges)
        {
            // Without that force, the removal may switch to the radial edge when it lies in the
            // smaller loop.
            var norm = pPolyEdge.PolyFace.GetNormal();
            return RemoveEdgeBetweenCoplanarFaces(pPolyEdge, bForceRemovalEvenIfNotCoplanar, 
                norm, optRemovedEdges, out IwPolyFace survivingFace);
        }

        //---------------------------------------------------------------------
        private static bool AreFaceInPlane(in IwVector3d point, in IwVector3d normal, IwPolyFace face, double tol)
        {
            // True only when the start point of each edge the face enumerates lies within tol of
            // the plane through point with the given normal.
            using (var efie = face.EnumerateEdges().GetEnumerator())
            {
                while (efie.MoveNext())
                {
                    IwPolyEdge pCurrPolyEdge = efie.Current;
                    if(!(DoubleCompare.Zero(IwGeometryUtilities.PlanePointDistance(
                        in point, in normal, pCurrPolyEdge.StartPoint), tol)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        //---------------------------------------------------------------------
        public static bool AreCoplanar(IwPolyFace face1, IwPolyFace face2)
        {
            if (face1 == face2)
            {
                return true;
            }

            // The looser of the two face tolerances is used for the distance tests.
            double tol = Math.Max(face1.Tolerance, face2.Tolerance);

            IwVector3d norm1 = face1.GetNormal();
            IwVector3d norm2 = face2.GetNormal();

            // A near-zero normal belongs to a face with no usable plane, such as a collapsed face.
            if (norm1.IsZeroVector(1.0e-10) || norm2.IsZeroVector(1.0e-10))
            {
                // one or both of the faces have a null normal
                // we treat that as not being coplanar.
                return false;
            }

            // Faces with opposite normals are not coplanar
            if (norm1.Dot(in norm2) < 0.0)
            {
                return false;
            }

            // Check that the faces lie in a plane together
            IwVector3d start1 = face1.GetPoint();
            // The plane test runs both ways, each face's points against the other face's plane, so
            // neither face alone decides the result.
            IwVector3d start2 = face2.GetPoint();

            return AreFaceInPlane(in start1, in norm1, face2, tol)
                && AreFaceInPlane(in start2, in norm2, face1, tol);
        }

        //---------------------------------------------------------------------
        //************************************************************
        //  PUBLIC ROUTINE
        // PolyEdge.RemoveEdgeBetweenCoplanarFaces
        //
        //  removes 'this' edge, between two faces
        //  assumes the edge has two faces)
        //  if there is a better test for removal, they
        //    can override this method
        //  lots of sanity checks
        //  will return FALSE if the faces are not
        //   coplanar, unless 'force' is TRUE
        //
        // return
        //  a bool indicating if anything was done
        //
        // input
        //  this polyedge
        //  ForceRemovalEvenIfNotCoplanar - TRUE if edge
        //   is to be removed regardless of co-planarity
        //   of the faces
        //
        // output
        //  survivingFace - the face that remains after the removal.
        //  if you need the new edges, they can be calculated using .StartVertex..EnumeratePolyEdges()
        public bool RemoveEdgeBetweenCoplanarFaces(
            IwPolyEdge pPolyEdge,
            bool bForceRemovalEvenIfNotCoplanar,
            IwVector3d averageNorm,
            List<IwPolyEdge> optRemovedEdges,
            out IwPolyFace survivingFace,
            bool forceDeleteOfPolyEdgeFace = false)
        {
            // kMergedEdges is never set, so every early return reports that nothing was done.
            bool kMergedEdges = false;
            if (optRemovedEdges != null)
                optRemovedEdges.Clear();
            survivingFace = null;

            if (pPolyEdge == null)
                return kMergedEdges;

            // An edge without a radial has no neighbouring face or loop to merge with.
            IwPolyEdge pSecondPolyEdge = pPolyEdge.Radial;
            if (pSecondPolyEdge == null)
                return kMergedEdges;

            IwPolyLoop pFirstPolyEdgeLoop = pPolyEdge.PolyLoop;
            IwPolyLoop pSecondPolyEdgeLoop = pSecondPolyEdge.PolyLoop;
            if ((pFirstPolyEdgeLoop == null) || (pSecondPolyEdgeLoop == null))
                return kMergedEdges;

            // Working on the edge of the smaller loop keeps the larger loop intact: with 5 edges
            // against 3 the edges are swapped, with 3 against 5 or a tie they are not.
            if (!forceDeleteOfPolyEdgeFace && (pPolyEdge.PolyLoop.EdgeList.Count > pSecondPolyEdge.PolyLoop.EdgeList.Count))
            {
                // prefer braking down smaller edge loops
                IwPolyEdge pTemp = pPolyEdge;
                pPolyEdge = pSecondPolyEdge;
                pSecondPolyEdge = pTemp;
            }

            // Only a manifold edge is removed; otherwise the method stops before anything is
            // changed.
            if (!pPolyEdge.IsManifold())
            {
                return false;
            }

            IwPolyFace pFirstPolyEdgeFace = pPolyEdge.PolyFace;
            IwPolyFace pSecondPolyEdgeFace = pSecondPolyEdge.PolyFace;
            if ((pFirstPolyEdgeFace == null) || (pSecondPolyEdgeFace == null))
                IwAssert.Fails();

            IwVector3d kAverageNorm;
            kAverageNorm = default;
            // The first face's normal is the default reference; in forced mode the caller's
            // averageNorm replaces it because non-coplanar faces have no common normal.
            pFirstPolyEdgeFace.GetNormal(false, false, out kAverageNorm);
            if (bForceRemovalEvenIfNotCoplanar)
                kAverageNorm = averageNorm;

            if (!bForceRemovalEvenIfNotCoplanar
                && !AreCoplanar(pFirstPolyEdgeFace, pSecondPolyEdgeFace))
                return false;

            pFirstPolyEdgeLoop = pPolyEdge.PolyLoop;
            pSecondPolyEdgeLoop = pSecondPolyEdge.PolyLoop;

            // Both edges in the same outer loop means the edge runs back and forth inside one
            // loop; removing it splits that loop in two.
            if ((pFirstPolyEdgeLoop == pSecondPolyEdgeLoop)
                && (pFirstPolyEdgeLoop.Orientation == IwOrientationType.SameOrientation))
            {
                if (bForceRemovalEvenIfNotCoplanar)
                    kAverageNorm = averageNorm;
                else
                    kAverageNorm = pFirstPolyEdgeFace.GetNormal(true);
            }

            // Strut status is read here, before the edges are disposed.
            bool kFirstPECharIsStrut = pPolyEdge.IsStrut();
            bool kSecondPECharIsStrut = pSecondPolyEdge.IsStrut();

            #region Patch subsequent face while removing both edges
            // The variables named CCW hold the CWPolyEdge neighbour and those named CW hold the
            // CCWPolyEdge neighbour; the splice below treats CWPolyEdge as the edge before and
            // CCWPolyEdge as the edge after.
            IwPolyEdge pFirstRemovedPolyEdgeCCW = pPolyEdge.CWPolyEdge;
            IwPolyEdge pFirstRemovedPolyEdgeCW = pPolyEdge.CCWPolyEdge;
            IwPolyEdge pSecondRemovedPolyEdgeCCW = pSecondPolyEdge.CWPolyEdge;
            IwPolyEdge pSecondRemovedPolyEdgeCW = pSecondPolyEdge.CCWPolyEdge;

            IwPolyVertex pFirstRemovedLoopStartVert = pPolyEdge.StartVertex;
            // Each edge is unhooked from its start vertex while StartVertex can still be read.
            pFirstRemovedLoopStartVert.RemovePolyEdge(pPolyEdge);

            IwPolyVertex pSecondRemovedLoopStartVert = pSecondPolyEdge.StartVertex;
            pSecondRemovedLoopStartVert.RemovePolyEdge(pSecondPolyEdge);

            if (optRemovedEdges != null)
            {
                optRemovedEdges.Add(pPolyEdge);
                optRemovedEdges.Add(pSecondPolyEdge);
            }

            // After removal from their lists the neighbours are rewired across the gap. Example:
            // loop one runs a, e, b and loop two c, r, d; removing e and r links a to d and c to
            // b, joining both rings into one.
            pFirstPolyEdgeLoop.EdgeList.Remove(pPolyEdge);
            pSecondPolyEdgeLoop.EdgeList.Remove(pSecondPolyEdge);

            pFirstRemovedPolyEdgeCCW.NextListNode = pSecondRemovedPolyEdgeCW;
            pSecondRemovedPolyEdgeCW.PreviousListNode = pFirstRemovedPolyEdgeCCW;

            pFirstRemovedPolyEdgeCW.PreviousListNode = pSecondRemovedPolyEdgeCCW;
            pSecondRemovedPolyEdgeCCW.NextListNode = pFirstRemovedPolyEdgeCW;

            // Delete the edge without calling IwPolyFace.RemoveEdge( pPolyEdge)
            pPolyEdge.Dispose();
            pSecondPolyEdge.Dispose();

            #endregion
            // Same-loop case: the splice has left two separate rings, or less when one side was a
            // strut.
            if (pFirstPolyEdgeLoop == pSecondPolyEdgeLoop)
            {
                survivingFace = pFirstPolyEdgeFace;
                // With both edges struts the whole loop is consumed: start vertices left without
                // edges are deleted and the loop is disposed, while the face is still reported as
                // the survivor.
                if (kFirstPECharIsStrut && kSecondPECharIsStrut)
                {
                    // Delete both edges and their vertices.
                    if (pFirstRemovedLoopStartVert.EdgeList == null)
                        DeleteStandalonePolyVertex(pFirstRemovedLoopStartVert);
                    if (pSecondRemovedLoopStartVert.EdgeList == null)
                        DeleteStandalonePolyVertex(pSecondRemovedLoopStartVert);
                    pFirstPolyEdgeLoop.Dispose();
                    return true;
                }

                if (kFirstPECharIsStrut)
                {
                    //Delete one edge and vertex.

                    if (pFirstRemovedLoopStartVert.EdgeList == null)
                        DeleteStandalonePolyVertex(pFirstRemovedLoopStartVert);
                    // Only the first edge was a strut, so one ring remains; the edge list is
                    // re-anchored on the edge that followed the removed edge.
                    pFirstPolyEdgeLoop.EdgeList.UpdateList(pFirstRemovedPolyEdgeCW);
                    return true;
                }

                if (kSecondPECharIsStrut)
                {
                    //Delete one edge and vertex.
                    if (pSecondRemovedLoopStartVert.EdgeList == null)
                        DeleteStandalonePolyVertex(pSecondRemovedLoopStartVert);
                    // The mirror case re-anchors on the edge that preceded the first removed edge.
                    pFirstPolyEdgeLoop.EdgeList.UpdateList(pFirstRemovedPolyEdgeCCW);
                    return true;
                }

                // The loop has been split in two, so the cloned loop takes
                //  one part of the edges.
                IwPolyLoop pClonedPolyLoop = new IwPolyLoop(null);
                // The clone starts as an open inner loop holding the ring that begins at the first
                // edge's predecessor, while the original keeps the ring that begins at its
                // successor.
                pClonedPolyLoop.SetOrientation(IwOrientationType.OppositeOrientation);
                pClonedPolyLoop.m_bClosed = false; //Detach for now
                pClonedPolyLoop.EdgeList.UpdateList(pFirstRemovedPolyEdgeCCW);

                pFirstPolyEdgeLoop.EdgeList.UpdateList(pFirstRemovedPolyEdgeCW);

                pFirstPolyEdgeLoop.m_bClosed = false;

                // When the split loop was the outer loop, one piece must stay outer and the other
                // becomes a hole, decided from each piece's orientation against kAverageNorm.
                if (pFirstPolyEdgeLoop.Orientation == IwOrientationType.SameOrientation)
                {
                    pClonedPolyLoop.ComputeLoopOrientation(kAverageNorm, out IwOrientationType eCloneLoopOrient, out double ignore1);
                    pFirstPolyEdgeLoop.ComputeLoopOrientation(kAverageNorm, out IwOrientationType eOrigLoopOrient, out double pdSignedAreaFirst);
                    // Both pieces cannot share an orientation. With a known result the larger
                    // absolute signed area keeps it and the other is reversed: areas 10 and 2 both
                    // reported Same make the piece with area 2 Opposite. With Unknown the larger
                    // signed area becomes Same.
                    if (eOrigLoopOrient == eCloneLoopOrient)
                    {
                        if (eOrigLoopOrient == IwOrientationType.UnknownOrientation)
                        {
                            // have to guess...
                            if (ignore1 > pdSignedAreaFirst)
                            {
                                eCloneLoopOrient = IwOrientationType.SameOrientation;
                                eOrigLoopOrient = IwOrientationType.OppositeOrientation;
                            }
                            else
                            {
                                eCloneLoopOrient = IwOrientationType.OppositeOrientation;
                                eOrigLoopOrient = IwOrientationType.SameOrientation;
                            }
                        }
                        else if (Math.Abs(ignore1) > Math.Abs(pdSignedAreaFirst))
                        {
                            eOrigLoopOrient = IwMath.ReverseOrientation(eOrigLoopOrient);
                        }
                        else
                        {
                            eCloneLoopOrient = IwMath.ReverseOrientation(eCloneLoopOrient);
                        }
                    }

                    // The original stays outer and the clone is appended as a hole; the loops are
                    // marked closed only once their role is settled.
                    if (eOrigLoopOrient == IwOrientationType.SameOrientation
                        || eCloneLoopOrient == IwOrientationType.OppositeOrientation)
                    {
                        pFirstPolyEdgeLoop.m_bClosed = true;

                        if (eCloneLoopOrient == IwOrientationType.SameOrientation)
                            IwAssert.Fails();

                        // insert the cloned loop into the face
                        pFirstPolyEdgeFace.LoopList.PostInsert(pClonedPolyLoop);

                        if (eCloneLoopOrient == IwOrientationType.OppositeOrientation)
                            pClonedPolyLoop.m_bClosed = true;
                    }
                    else if ( eCloneLoopOrient == IwOrientationType.SameOrientation || eOrigLoopOrient == IwOrientationType.OppositeOrientation)
                    {
                        pClonedPolyLoop.m_bClosed = true;

                        if (eOrigLoopOrient == IwOrientationType.SameOrientation)
                            IwAssert.Fails();

                        pClonedPolyLoop.SetOrientation(IwOrientationType.SameOrientation);
                        pFirstPolyEdgeLoop.SetOrientation(IwOrientationType.OppositeOrientation);

                        // insert the cloned loop at the front of the face
                        pFirstPolyEdgeFace.LoopList.PreInsert(pClonedPolyLoop);

                        if (eOrigLoopOrient == IwOrientationType.OppositeOrientation)
                            pFirstPolyEdgeLoop.m_bClosed = true;
                    }
                    else
                        IwAssert.Fails();
                }
                else
                {
                    // When the split loop was already a hole, both pieces stay holes of the same
                    // face.
                    pFirstPolyEdgeFace.LoopList.PostInsert(pClonedPolyLoop);
                    pFirstPolyEdgeLoop.m_bClosed = true;
                    pClonedPolyLoop.m_bClosed = true;
                }
                return true;
            }
            else
            {
                //
                // Two face case - if two faces are joined by the same edge,then the curves
                // must have an identical parametric descriptions (up to orientation)
                // Go for the really face now and merge the two loops
                IwPolyLoop pMergingPolyEdgeLoop = pSecondPolyEdgeLoop;
                IwPolyLoop pRemovingPolyEdgeLoop = pFirstPolyEdgeLoop;

                IwPolyFace pSurvivingFace = null;
                // Two-face case. When both loops are outer loops the second edge's face survives:
                // the joined ring is re-anchored in the merging loop, the removing loop's list is
                // reset and disposed, and the other face's remaining loops move to the survivor.
                if ((pSecondPolyEdgeLoop.Orientation == IwOrientationType.SameOrientation)
                    && (pFirstPolyEdgeLoop.Orientation == IwOrientationType.SameOrientation))
                {
                    IwPolyFace piwsRemovingFace = pFirstPolyEdgeLoop.PolyFace;
                    pSurvivingFace = pSecondPolyEdgeLoop.PolyFace;

                    piwsRemovingFace.MergeNotification(pSurvivingFace);

                    List<IwPolyLoop> apLoopsToMove = new List<IwPolyLoop>();

                    pMergingPolyEdgeLoop.EdgeList.UpdateList(pFirstRemovedPolyEdgeCW);
                    // The removing loop's edges now belong to the merged ring, so its list is
                    // reset before disposal.
                    pRemovingPolyEdgeLoop.EdgeList.ResetList();
                    pRemovingPolyEdgeLoop.Dispose();

                    piwsRemovingFace.GetPolyLoops(apLoopsToMove);
                    for (int i = 0; i < apLoopsToMove.Count; i++)
                    {
                        var pLoop = apLoopsToMove[i];
                        piwsRemovingFace.LoopList.Remove(pLoop);
                        pSurvivingFace.LoopList.PostInsert(pLoop);
                    }

                    // iwsRemovingFace has been removed from all of it's IwPolyLoops
                    piwsRemovingFace.Dispose();
                }
                else if (pSecondPolyEdgeLoop.Orientation == IwOrientationType.OppositeOrientation)
                {
                    if (pFirstPolyEdgeLoop.Orientation != IwOrientationType.SameOrientation)
                        IwAssert.Fails();

                    // eat pFirstPolyEdgeLoop
                    pSurvivingFace = pSecondPolyEdgeLoop.PolyFace;
                    IwPolyFace piwsRemovingFace = pFirstPolyEdgeLoop.PolyFace;

                    piwsRemovingFace.MergeNotification(pSurvivingFace);

                    List<IwPolyLoop> apLoopsToMove = new List<IwPolyLoop>(32);

                    pMergingPolyEdgeLoop.EdgeList.UpdateList(pFirstRemovedPolyEdgeCW);
                    pRemovingPolyEdgeLoop.EdgeList.ResetList();
                    pRemovingPolyEdgeLoop.Dispose();

                    piwsRemovingFace.GetPolyLoops(apLoopsToMove);
                    for (int i = 0; i < apLoopsToMove.Count; i++)
                    {
                        var pLoop = apLoopsToMove[i];
                        piwsRemovingFace.LoopList.Remove(pLoop);
                        pSurvivingFace.LoopList.PostInsert(pLoop);
                    }

                    // iwsRemovingFace has been removed from all of it's IwPolyLoops
                    piwsRemovingFace.Dispose();
                }
                else if (pFirstPolyEdgeLoop.Orientation == IwOrientationType.OppositeOrientation)
                {
                    if (pSecondPolyEdgeLoop.Orientation != IwOrientationType.SameOrientation)
                        IwAssert.Fails();

                    // eat pSecondPolyEdgeLoop
                    pSurvivingFace = pFirstPolyEdgeLoop.PolyFace;
                    IwPolyFace piwsRemovingFace = pSecondPolyEdgeLoop.PolyFace;
                    pMergingPolyEdgeLoop = pFirstPolyEdgeLoop;
                    pRemovingPolyEdgeLoop = pSecondPolyEdgeLoop;

                    piwsRemovingFace.MergeNotification(pSurvivingFace);

                    List<IwPolyLoop> apLoopsToMove = new List<IwPolyLoop>(32);

                    pMergingPolyEdgeLoop.EdgeList.UpdateList(pFirstRemovedPolyEdgeCW);
                    pRemovingPolyEdgeLoop.EdgeList.ResetList();
                    pRemovingPolyEdgeLoop.Dispose();

                    piwsRemovingFace.GetPolyLoops(apLoopsToMove);
                    for (int i = 0; i < apLoopsToMove.Count; i++)
                    {
                        var pLoop = apLoopsToMove[i];
                        pLoop.SetOrientation(IwOrientationType.OppositeOrientation);
                        piwsRemovingFace.LoopList.Remove(pLoop);
                        pSurvivingFace.LoopList.PostInsert(pLoop);
                    }

                    // iwsRemovingFace has been removed from all of it's IwPolyLoops
                    piwsRemovingFace.Dispose();
                }
                // When neither loop is an outer loop no branch runs, so survivingFace stays null
                // while true is returned.
                survivingFace = pSurvivingFace;
                return true;
            }
        }

        /// <summary>
        /// Tries to fix a thin face in one step: a face with an edge shorter than dTolerance has
        /// that edge squeezed onto its start vertex, otherwise the vertex after the longest edge is
        /// snapped onto that edge when it lies within dTolerance of it. Returns true when either
        /// change is made.
        /// </summary>
        public static bool my_test_and_collapse_triangle(IwPolyBrep pPBrep, IwPolyFace pPFace, double dTolerance)
        {
            List<IwPolyEdge> aEdges = new List<IwPolyEdge>();
            pPFace.GetEdges(aEdges);
            int aEdgesSz = aEdges.Count;

            /**
             *  kind of a kludge, could be more robust
             *  but... works for me
             * */
            IwVector3d kLocalNormal = default;
            pPFace.GetNormal(false, false, out kLocalNormal);

            // Fewer than three edges, or a normal whose squared length exceeds 1.1 and so is not a
            // unit normal, ends the test.
            if (aEdgesSz < 3 || kLocalNormal.LengthSquared() > 1.1)
            {
                return false;
            }

            int i;
            // The placeholder indices are replaced on the first pass, since any finite length
            // beats the starting extremes; strict comparisons keep the first edge on ties.
            int iMinEdgeLenIndex = 999999;
            int iMaxEdgeLenIndex = 999999;
            double dMinLength = 1.7976931348623158e+307; //IW_MATH_DOUBLE_MAX;
            double dMaxLength = -1.7976931348623158e+307; //IW_MATH_DOUBLE_MIN;
            for (i = 0; i < aEdgesSz; ++i)
            {
                double dLength = aEdges[i].Length();
                if (dLength < dMinLength)
                {
                    dMinLength = dLength;
                    iMinEdgeLenIndex = i;
                }

                if (dLength > dMaxLength)
                {
                    dMaxLength = dLength;
                    iMaxEdgeLenIndex = i;
                }
            }

            if (dMinLength < dTolerance)
            {
                IwPolyEdge pEdgeToCollapse = (aEdges[iMinEdgeLenIndex]);
                pPBrep.SqueezeEdge(pEdgeToCollapse, (pEdgeToCollapse.StartVertex), true, false);
                return true;
            }
            else
            {
                IwPolyEdge pLongPolyEdge = (aEdges[iMaxEdgeLenIndex]);
                // For a triangle A→B→C with AB longest, the next edge is BC and its end vertex C
                // is the corner opposite AB.
                IwPolyVertex pOppositeVertex = (aEdges[(iMaxEdgeLenIndex + 1) % aEdgesSz].EndVertex);
                IwVector3d pPoint;
                pPoint = pOppositeVertex.Point;
                // DropPoint gives the parameter of the nearest point on the long edge and the
                // distance to it.
                pLongPolyEdge.DropPoint(pPoint, out double dU, out double dDistance);
                if (dDistance < dTolerance)
                {
                    IwVector3d pEvaluatedPoint;
                    pEvaluatedPoint = default;
                    pLongPolyEdge.EvaluatePoint(dU, out pEvaluatedPoint);
                    // The vertex moves to the evaluated point on the long edge, flattening the
                    // triangle onto it, and UpdateMovedVertex is called after the point changes.
                    pOppositeVertex.Point = pEvaluatedPoint;
                    pOppositeVertex.UpdateMovedVertex();
                    return true;
                }
            }
            return false;
        }

        public static void RemoveArrayEntry(List<IwPolyEdge> sEdges, IwPolyEdge pEdgeToRemove)
        {
            // Only the first match is nulled rather than removed, so the list keeps its length and
            // the indices of all other entries stay valid.
            var index = sEdges.IndexOf(pEdgeToRemove);
            if (index >= 0)
                sEdges[index] = null;
        }

        public static void RemoveArrayEntry(IList<IwPolyEdge> edges, IwPolyEdge edgeToRemove)
        {
            // Same as the list version, for any IList of edges.
            var index = edges.IndexOf(edgeToRemove);
            if (index >= 0)
                edges[index] = null;
        }

        public static void REMOVE_ARRAY_ENTRY_FACE(List<IwPolyFace> sFaces, IwPolyFace pFaceToRemove)
        {
            // Same null-out rule for faces: first match only, length unchanged.
            var index = sFaces.IndexOf(pFaceToRemove);
            if (index >= 0)
                sFaces[index] = null;
        }

        //
        //------------------------------------------------------------
        //
        public void RemoveAllWiresFromLaminas()
        {
            List<IwPolyEdge> laminaEdges = new List<IwPolyEdge>();
            // Lamina edges are gathered first, then each one has any wire radial removed.
            GetLaminaEdges(laminaEdges);
            foreach (var temp in laminaEdges)
            {
                RemoveAnyWireFromLamina(temp);
            }
        }
        //
        //------------------------------------------------------------
        //
        public void RemoveAnyWireFromLamina(IwPolyEdge laminaEdge)
        {
            // Only a lamina or wire edge is handled, and only the single edge reached through
            // Radial is removed, provided it is a wire.
            if (laminaEdge.IsLamina() || laminaEdge.IsWire())
            {
                IwPolyEdge pWireEdgeToRemove = laminaEdge.Radial;
                if (pWireEdgeToRemove != null && pWireEdgeToRemove.IsWire())
                {
                    // The remaining edge is reset to a one-element radial ring before the wire is
                    // disposed, so it no longer points at the removed wire.
                    laminaEdge.m_pNextRadialE = laminaEdge;
                    laminaEdge.m_pLastRadialE = laminaEdge;

                    if (pWireEdgeToRemove.StartVertex != null)
                    {
                        // The wire is unhooked from its start vertex and from the brep's wire list
                        // before disposal, each only when it is still attached.
                        pWireEdgeToRemove.StartVertex.RemovePolyEdge(pWireEdgeToRemove);
                    }
                    if (pWireEdgeToRemove.List != null)
                    {
                        WireEdgesListHead.Remove(pWireEdgeToRemove);
                    }
                    pWireEdgeToRemove.Dispose();
                }
            }
        }
    }
}
