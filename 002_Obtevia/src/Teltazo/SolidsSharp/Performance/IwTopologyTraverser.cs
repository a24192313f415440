using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Obtevia;

namespace Teltazo.SolidsSharp.Performance
{
    /// <summary>
    /// Methods for traversing topologies.
    /// </summary>
    public class IwTopologyTraverser
    {
        /// <summary>
        /// Set by ClosureTraversal and kept afterwards; FaceuseTraversal compares against its own
        /// argument.
        /// </summary>
        private IwFaceuse m_pStartFaceuse;

        /// <returns>The instance of IwTopologyTraverser.</returns>
        public IwTopologyTraverser()
        {
            return;
        }

        /// <summary>
        /// Collects the faces that can be reached from the starting face via topological adjacency
        /// </summary>
        public void CollectFaces(IwFace startFace, List<IwFace> rCollectedFaces)
        {
            // Cleared first, so the caller gets an empty list when the start face is already
            // marked.
            rCollectedFaces.Clear();

            // No new mark pass is started here, so marks already set in the caller's current pass
            // count. A start face marked earlier yields nothing, and faces marked earlier act as
            // walls.
            if (startFace.IsMarked())
                return;

            // The three lists are borrowed from the pool and handed back when the using blocks
            // end, so none of them may be kept past this method.
            using (ObjectPool.CheckoutList<IwEdge>(32, out List<IwEdge> edges))
            using (ObjectPool.CheckoutList<IwFace>(32, out List<IwFace> faceStack))
            using (ObjectPool.CheckoutList(32, out List<IwFace> myResults))
            {
                myResults.Add(startFace);
                while (myResults.Count > 0)
                {
                    // Taking from the end makes this a depth-first walk. Order of the result
                    // follows stack order, not distance from the start face.
                    IwFace currentFace = myResults[^1];
                    myResults.RemoveLast();

                    // update the array of collected faces with current face
                    if (currentFace.IsMarked())
                        continue;

                    // A face is marked only when it is popped, so it may sit in the pending list
                    // once before that; the marked check above skips any later copy.
                    rCollectedFaces.Add(currentFace);
                    currentFace.Mark();

                    // repeat with the adjacent faces
                    currentFace.GetEdges(edges);
                    for (int i = 0; i < edges.Count; ++i)
                    {
                        var edge = edges[i];
                        // Marking the edge makes each shared edge expand its faces once. Without
                        // it, every face around an edge would rescan the same neighbours.
                        if (edge.IsMarked())
                            continue;
                        edge.Mark();

                        // Both end vertices are marked as a side effect. They stay marked in the
                        // caller's pass, which matters to any later walk that tests vertex marks.
                        var vertex1 = edge.Vertex;
                        vertex1.Mark();

                        var vertex2 = edge.GetOtherVertex(vertex1);
                        vertex2.Mark();

                        edge.GetFaces(faceStack);

                        for (int faceIter = 0; faceIter < faceStack.Count; ++faceIter)
                        {
                            IwFace oneFace = faceStack[faceIter];
                            if (oneFace.IsMarked())
                                continue;
                            // AddUnique keeps the pending list free of repeats at the cost of a
                            // scan of that list per add.
                            ArrayListUtils.AddUnique(myResults, oneFace);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursive: the call depth grows with the length of a connected chain of wire edges.
        /// Marks come from the caller's current pass; no new pass starts here.
        /// </summary>
        private static void my_collect_wires(IwEdge pStartWireEdge, List<IwEdge> rCollectedEdges)
        {
            // A marked edge was already collected, which also ends cycles in the wire graph.
            if (pStartWireEdge.IsMarked())
                return;

            // Non-wire edges stop the walk, so faces never join the result.
            if (!pStartWireEdge.IsWire())
                return;

            rCollectedEdges.Add(pStartWireEdge);

            pStartWireEdge.Mark();

            // A fresh list per call is needed. The recursive calls below refill their own list,
            // and a shared list would be overwritten while this level is still iterating it.
            var edges = new List<IwEdge>(64);

            IwVertex vertex1 = pStartWireEdge.Vertex;
            IwVertex vertex2 = pStartWireEdge.GetOtherVertex(vertex1);

            // Only wire vertices pass the walk on. Marking a vertex before expanding it stops two
            // paths from expanding the same vertex.
            if (!vertex1.IsMarked() && vertex1.IsWireVertex())
            {
                vertex1.Mark();

                vertex1.GetEdges(edges);

                for (int edgeIter = 0; edgeIter < edges.Count; ++edgeIter)
                    my_collect_wires(edges[edgeIter], rCollectedEdges);
            }

            if (!vertex2.IsMarked() && vertex2.IsWireVertex())
            {
                vertex2.Mark();

                vertex2.GetEdges(edges);

                for (int edgeIter = 0; edgeIter < edges.Count; ++edgeIter)
                    my_collect_wires(edges[edgeIter], rCollectedEdges);
            }
         }

        /// <summary>
        /// Collects the wireframe edges of a part (a vertex connected wireframe edge is part of the same
        /// part as the edge).
        /// </summary>
        public static void CollectWireEdges(IwEdge pStartWireEdge, List<IwEdge> rCollectedEdges)
        {
            // The result is reset but marks are not. The caller must start a new mark pass if
            // edges from an earlier walk should be reachable again.
            rCollectedEdges.Clear();

            my_collect_wires(pStartWireEdge, rCollectedEdges);
        }


        /// <summary>
        /// Traverses a connected closed surface and checks if it forms a closed volume.
        /// </summary>
        /// <param name="pStartFaceuse">The starting faceuse.</param>
        /// <param name="rbIsClosed"> returns if the Solid is closed or not</param>
        public void ClosureTraversal(IwFaceuse pStartFaceuse, out bool rbIsClosed)
        {
            // Only the start face's own edges are checked for lamina here. Open edges elsewhere
            // are found by the faceuse walk below.
            List<IwEdge> edges = new List<IwEdge>();
            pStartFaceuse.Face.GetEdges(edges);

            // if a closed volume, then no lamina edges will be contained by the given faceset.
            for (int i = 0; i < edges.Count; ++i)
            {
                // A lamina edge on the start face settles the answer at once, and no walk or new
                // mark pass takes place.
                if (edges[i].IsLamina())
                {
                    rbIsClosed = false;
                    return;
                }
            }

            // A new mark pass is started before the walk so that stale marks from earlier
            // traversals do not matter.
            Core.IwTopology.NewMark();

            // Stored so FaceuseTraversal can tell when it reaches the mate of this starting
            // faceuse.
            m_pStartFaceuse = pStartFaceuse;

            // Overwritten by FaceuseTraversal, which always assigns it.
            rbIsClosed = true;

            // Null means the visited faceuses are not collected.
            FaceuseTraversal(m_pStartFaceuse, out rbIsClosed, null);
        }

        /// <summary>
        /// Traverses the faceuses of the volume, and returns whether the volume is closed or not.
        /// </summary>
        /// <param name="pFaceuseArg">The starting faceuse of the volume.</param>
        /// <param name="rbIsClosed">Returns whether or not the volume is closed.</param>
        /// <param name="pOptFaceuses">The optional faceuses array, to hold the faceuses of the volume.</param>
        public void FaceuseTraversal(IwFaceuse pFaceuseArg, out bool rbIsClosed, List<IwFaceuse> pOptFaceuses)
        {
            rbIsClosed = true;

            // The optional list is reset so it holds only this walk's faceuses.
            pOptFaceuses?.Clear();

            Stack<IwFaceuse> myFaceuseToTraverse = new Stack<IwFaceuse>();
            HashSet<IwFaceuse> myTraversedFaceuses = new HashSet<IwFaceuse>();

            // The walk begins at the argument and compares against it.
            IwFaceuse startFaceuse = pFaceuseArg;

            // Each faceuse enters the visited set before it is pushed, so none is pushed twice.
            myTraversedFaceuses.Add(pFaceuseArg);
            myFaceuseToTraverse.Push(pFaceuseArg);

            while (myFaceuseToTraverse.Count > 0)
            {
                IwFaceuse currentFaceuse = myFaceuseToTraverse.Pop();

                pOptFaceuses?.Add(currentFaceuse);

                // Reaching the opposite faceuse of the start means the walk wrapped onto the other
                // side, so the surface is open. Its neighbours are not expanded, but the walk goes
                // on and the flag stays false.
                if (currentFaceuse.OtherFaceuse == startFaceuse)
                {
                    rbIsClosed = false;
                    continue;
                }

                foreach (var currEdgeuse in currentFaceuse.EnumerateEdgeuses())
                {
                    // The radial edgeuse leads across the edge to the faceuse on the adjacent
                    // face.
                    var myFaceuse = currEdgeuse.Radial.Faceuse;
                    if (myTraversedFaceuses.Contains(myFaceuse))
                        continue;
                    myTraversedFaceuses.Add(myFaceuse);
                    myFaceuseToTraverse.Push(myFaceuse);
                }
            }
        }


        /// <summary>
        /// Empties the shell by moving its children to another shell. This does not destroy the shell's child objects.
        /// The shell stays in its region's shell list; the callers take it out of that list and dispose it afterwards.
        /// </summary>
        /// <param name="pShellToRemove">The shell to be removed. All of its children will be transferred to the other shell.</param>
        /// <param name="pShellToReplace">The shell that will receive the children of the removed shell.</param>
        public void RemoveShell(IwShell pShellToRemove, IwShell pShellToReplace)
        {
            // Only the children move. The shell keeps its region, which the callers still read.
            pShellToRemove.TransferChildrenTo(pShellToReplace, null);

            return;
        }

        /// <summary>
        /// Given a starting faceuse, replaces all faceuses of each connected face away
        /// to its new parent shell.
        /// </summary>
        /// <param name="pStartFaceuse">The starting faceuse to recursively traverse away from</param>
        /// <param name="pNewShell">The new parent shell for all faceuses traversed</param>
        /// <param name="rReplacedFaceuses"> The faceuse that are replaced are returned to the caller in this array.</param>
        public void FaceuseShellReplacement(IwFaceuse pStartFaceuse, IwShell pNewShell, List<IwFaceuse> rReplacedFaceuses)
        {
            // A new mark pass is started. FaceuseTraversal tracks visits in its own set and does
            // not depend on these marks.
            Core.IwTopology.NewMark();

            // Fills and clears rReplacedFaceuses. The faceuses are moved only after the walk ends,
            // so shell changes cannot disturb the walk.
            FaceuseTraversal(pStartFaceuse, out var rbIsClosed, rReplacedFaceuses);

            for (int i = 0; i < rReplacedFaceuses.Count; ++i)
            {
                IwFaceuse currentFaceuse = rReplacedFaceuses[i];

                // remove the faceuse from its existing shell
                currentFaceuse.Shell.Remove(currentFaceuse);

                // place on the new replacement shell
                pNewShell.PostInsert(currentFaceuse);
            }

            return;
        }

        /// <summary>
        /// Traverses the shell from a given IwVertexuse down the associated edgeuses, all the way to loopuses.
        /// </summary>
        /// <param name="pStartVertexuse">The starting IwVertexuse.</param>
        /// <param name="pShellToTraverse">The shell that is to be traversed.</param>
        /// <param name="pOptWireEdgeusesTouched">Edgeuses encountered in traversal.</param>
        /// <param name="pOptFaceusesTouched">Faceuses encountered in traversal.</param>
        public void my_shell_connectivity(IwVertexuse pStartVertexuse,
                                          IwShell pShellToTraverse,
                                          List<IwEdgeuse> pOptWireEdgeusesTouched,
                                          List<IwFaceuse> pOptFaceusesTouched)
        {
            // Depth-first stack of vertexuses. Each entry is marked before it is pushed, so it is
            // pushed at most once.
            var mCurrentStack = new List<IwVertexuse>();
            var vertexuses = new List<IwVertexuse>();
            var loopuses = new List<IwLoopuse>();
            var faceuses = new List<IwFaceuse>();

            // Marks come from the caller's pass. ShellTraversal starts a new pass before calling.
            pStartVertexuse.Mark();
            mCurrentStack.Add(pStartVertexuse);

            //iterate down.
            while (mCurrentStack.Count > 0)
            {
                // Reset per popped vertexuse. It holds only the faces newly reached from this one.
                faceuses.Clear();

                var vertexuse1 = mCurrentStack[^1];
                mCurrentStack.RemoveLast();

                IwFaceuse faceuse = null;

                if (vertexuse1.IsEdgeVertexuse())
                {
                    var currEdgeuse = vertexuse1.Edgeuse;
                    IwAssert.NotNull(currEdgeuse);

                    pOptWireEdgeusesTouched?.Add(currEdgeuse);
                    var edgeUse = currEdgeuse.Mate;
                    IwAssert.NotNull(edgeUse);

                    // The mate is followed only when it lies in the shell being walked. Other
                    // shells sharing this edge are not entered.
                    if (edgeUse.Shell == pShellToTraverse)
                    {
                        var myVertexuse = edgeUse.Vertexuse;
                        IwAssert.NotNull(myVertexuse);

                        if (!myVertexuse.IsMarked())
                        {
                            myVertexuse.Mark();
                            mCurrentStack.Add(myVertexuse);
                        }
                    }

                    // A face is reached through an edge only when the edgeuse belongs to a loop; a
                    // wire edgeuse has no face.
                    if (currEdgeuse.IsLoopEdgeuse())
                        faceuse = vertexuse1.Faceuse;
                }
                else if (vertexuse1.IsLoopVertexuse()) {
                    faceuse = vertexuse1.Faceuse;
                }

                if (faceuse != null)
                {
                    // The faceuse mark keeps each faceuse out of the output list a second time.
                    if (!faceuse.IsMarked())
                    {
                        faceuse.Mark();
                        pOptFaceusesTouched?.Add(faceuse);
                    }

                    // The face mark is separate. Its loops are expanded once even when several
                    // faceuses of the face are reached.
                    if (!faceuse.Face.IsMarked())
                    {
                        faceuse.Face.Mark();
                        faceuses.Add(vertexuse1.Faceuse);
                    }
                }

                var current = vertexuse1.Vertex;
                // Each vertex expands its vertexuses once. Only those in the walked shell and not
                // yet marked are pushed.
                if (!current.IsMarked())
                {
                    current.Mark();

                    current.GetVertexuses(vertexuses);

                    for (int iii = 0; iii < vertexuses.Count; ++iii)
                    {
                        var vertexuse2 = vertexuses[iii];

                        if (vertexuse2.IsMarked())
                            continue;

                        if (vertexuse2.Shell != pShellToTraverse)
                            continue;

                        vertexuse2.Mark();
                        mCurrentStack.Add(vertexuse2);
                    }
                }

                // Every vertexuse on every loop of a newly reached face joins the walk. This
                // carries it across a face to vertices not joined by a wire edge.
                for (int iii = 0; iii < faceuses.Count; ++iii)
                {
                    // each face can have multiple loopuses
                    faceuses[iii].GetLoopuses(loopuses);
                    for (int i0 = 0; i0 < loopuses.Count; ++i0)
                    {
                        // get the vertexuses from each loopuse on the face
                        loopuses[i0].GetVertexuses(vertexuses);
                        for (int i1 = 0; i1 < vertexuses.Count; ++i1)
                        {
                            var vertexuse3 = vertexuses[i1];
                            if (vertexuse3.IsMarked())
                                continue;

                            if (vertexuse3.Shell != pShellToTraverse)
                                continue;

                            vertexuse3.Mark();
                            mCurrentStack.Add(vertexuse3);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Given a starting loopuse of faceuse, push the tag into the opposite faceuse, and then each connected face
        /// away is traversed and tagged (achieved via clearing and then marking).
        /// </summary>
        /// <param name="pStartVertex">The starting vertex to start the traversal.</param>
        /// <param name="pShellToTraverse">The shell that is to be traversed.</param>
        /// <param name="pOptWireEdgeusesTouched">Edgeuses encountered in traversal.</param>
        /// <param name="pOptFaceusesTouched">Faceuses encountered in traversal.</param>
        public void ShellTraversal(IwVertex pStartVertex,
                                   IwShell pShellToTraverse,
                                   List<IwEdgeuse> pOptWireEdgeusesTouched,
                                   List<IwFaceuse> pOptFaceusesTouched)
        {
            pOptWireEdgeusesTouched?.Clear();
            pOptFaceusesTouched?.Clear();

            // A new mark pass is started here, so my_shell_connectivity starts from clean marks.
            Core.IwTopology.NewMark();

            var vertexuses = new List<IwVertexuse>();
            // Only the first vertexuse of the start vertex that lies in the given shell seeds the
            // walk. When none lies in it, both lists stay empty.
            pStartVertex.GetVertexuses(vertexuses);
            for (int iii = 0; iii < vertexuses.Count; ++iii)
            {
                var vertexuse1 = vertexuses[iii];
                if (vertexuse1.Shell != pShellToTraverse)
                    continue;

                my_shell_connectivity(
                    vertexuse1, pShellToTraverse, pOptWireEdgeusesTouched, pOptFaceusesTouched);
                break;
            }
        }
    };
}
