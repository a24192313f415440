using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep : IwAObject
    {
        /// <summary>
        /// Removes an edge and its edgeuses, then repairs vertexuses, loops, faces and shells. For
        /// a manifold edge the two adjacent faces may be merged. For a wire edge the shell may be
        /// split into islands.
        /// </summary>
        public void DeleteEdge(IwEdge pEdgeToDelete, bool skipTopologyTraversal = false)
        {
            if (!EditingEnabled)
            {
                IwAssert.Fails();
            }

            using var editScoper = new EditScoper(this, false);

            // Only wire or manifold edges are handled. Non-manifold edges are rejected.
            if (!pEdgeToDelete.IsWire() && !pEdgeToDelete.IsManifold()) {
                IwAssert.Message("Possible Problem");
                IwAssert.Fails();
            }

            var vuList = new List<IwVertexuse>();
            var luList = new List<IwLoop>();

            IwEdgeuse eu0 = pEdgeToDelete.PrimaryEdgeuse;
            IwEdgeuse eu1 = eu0.Mate;
            var edgeuseOrientationChange = true;

            if (pEdgeToDelete.IsManifold())
            {
                IwEdgeuse eu2 = eu0.Radial;
                IwEdgeuse eu3 = eu2.Mate;

                IwLoopuse lu0 = eu0.Loopuse;
                IwAssert.NotNull(lu0);
                IwLoopuse lu1 = eu1.Loopuse;
                IwAssert.NotNull(lu1);
                IwLoopuse lu2 = eu2.Loopuse;
                IwAssert.NotNull(lu2);
                IwLoopuse lu3 = eu3.Loopuse;
                IwAssert.NotNull(lu3);

                // Face0 and face1 must be disposed last because the trim loops
                // have pointers to these faces.  We can dispose of loops
                // and loopuses safely because shells contain pointers to
                // faceuses but vertices, edges, and edgeuses do not contain
                // upward pointers.
                //
                IwFaceuse fu0 = lu0.Faceuse;
                IwAssert.NotNull(fu0);
                IwFace face0 = fu0.Face;
                IwAssert.NotNull(face0);
                using var editScoper0 = new EditScoper(face0, false);

                // When fu0 is not the face's upward faceuse, edgeuseOrientationChange is false,
                // which decides which faceuse gets which new seam loopuse.
                if (face0.UpwardFaceuse != fu0)
                {
                    // It's not a channel, we'll need to switch orientation on edgeuses and radials
                    edgeuseOrientationChange = false;
                }

                IwFaceuse fu1 = lu2.Faceuse;
                IwFace face1 = fu1.Face;
                IwAssert.NotNull(face1);
                using var editScoper1 = new EditScoper(face1, false);

                var facesEqual = true;

                if (fu0.Orientation != fu1.Orientation) {
                    facesEqual = false;
                }

                bool isStrut = eu0.IsStrut();
                bool strutMate = eu2.IsStrut();

                IwEdgeuse cweu0 = eu0.CWEdgeuse;
                IwEdgeuse cweu2 = eu2.CWEdgeuse;
                IwEdgeuse eu1_CW = eu1.CWEdgeuse;
                IwEdgeuse eu3_CW = eu3.CWEdgeuse;

                bool faceBand = false;

                // Both edgeuses are alone in their own loops, so the two loops are bands that
                // collapse to single vertices.
                if (lu0 != lu2 && eu0.CCWEdgeuse == eu0 && eu2.CCWEdgeuse == eu2)
                    faceBand = true;

                // Destroy or fix trim on face0 and face1, if the trim curves
                // are were not the same space curves and they were closed,
                // they should have been destroyed.  If they were not the
                // same space curve but open, they must have trimmed the
                // face from its open boundary to an edge in the middle of the
                // face.
                //
                if (lu0 != lu2 && face0.Surface != face1.Surface)
                {
                    face0.RemoveParameterSpaceCurves();
                    face1.RemoveParameterSpaceCurves();
                }

                if (cweu2 == eu2) {
                    // The radial edgeuse for this channel point back to this edgeuse
                    // so the cw pointer is irrelevant.  No need to fix it.
                    //
                    cweu0.m_pCCW            = eu0.CCWEdgeuse;
                    eu0.CCWEdgeuse.m_pCW    = cweu0;
                    eu1_CW.m_pCCW           = eu1.CCWEdgeuse;
                    eu1.CCWEdgeuse.m_pCW    = eu1_CW;
                }
                else if (cweu0 == eu0) {
                    // The other edgeuse of this channel point back at this edgeuse
                    // so the cw pointer is irrelevant.  No need to fix it.
                    //
                    cweu2.m_pCCW            = eu2.CCWEdgeuse;
                    eu2.CCWEdgeuse.m_pCW    = cweu2;
                    eu3_CW.m_pCCW           = eu3.CCWEdgeuse;
                    eu3.CCWEdgeuse.m_pCW    = eu3_CW;
                } else {
                    // The diamond edgeuses point at each other in CV order,
                    // we need to do some link changes
                    //
                    cweu0.m_pCCW = eu2.CCWEdgeuse;
                    cweu0.m_pCCW.m_pCW  = cweu0;
                    cweu2.m_pCCW = eu0.CCWEdgeuse;
                    cweu2.m_pCCW.m_pCW  = cweu2;

                    eu1_CW.m_pCCW = eu3.CCWEdgeuse;
                    eu1_CW.m_pCCW.m_pCW = eu1_CW;
                    eu3_CW.m_pCCW = eu1.CCWEdgeuse;
                    eu3_CW.m_pCCW.m_pCW = eu3_CW;
                }

                bool faceBandSeamAdd = false;

                // Both edgeuses are in the same loop, so removing the edge splits it; a new seam
                // loop pair is inserted for the split-off part.
                if (lu0 == lu2)
                {
                    // Add a seam to the face so that we don't disturb the outer 
                    // loop during the merge.
                    //
                    // Swap the edgeuses around so we can add a seam loop.
                    //
                    faceBandSeamAdd = true;

                    if (!faceBand)
                    {
                        IwLoop          loop    = new IwLoop();
                        lu0                     = new IwLoopuse();
                        lu3                     = new IwLoopuse();

                        lu0.m_pL                = loop;
                        lu3.m_pL                = loop;
                        lu0.m_pLUMate           = lu3;
                        lu3.m_pLUMate           = lu0;

                        face0.GetFaceuses(out fu0, out fu1);
                        if (edgeuseOrientationChange)
                        {
                            loop.m_pLU          = lu0;
                            fu0.LoopuseList.PostInsert(lu0);
                            fu1.LoopuseList.PostInsert(lu3);
                        }
                        else
                        {
                            loop.m_pLU          = lu3;
                            fu1.LoopuseList.PostInsert(lu0);
                            fu0.LoopuseList.PostInsert(lu3);
                        }
                        // The seam loopuses start out as opposite, hole-like loops of the face.
                        lu0.m_eLoopOrientation  = IwOrientationType.OppositeOrientation;
                        lu3.m_eLoopOrientation  = IwOrientationType.OppositeOrientation;
                    }
                }

                // A band or strut collapses to a vertex. The surviving vertexuse is attached to a
                // loopuse, which then becomes a vertex loop.
                if (faceBand || isStrut)
                {
                    // There is only two vertexuses to fix up
                    var vu0 = eu0.Vertexuse;
                    IwAssert.NotNull(vu0);
                    vu0.m_tVertexuseType = IwTopologyType.IwLoopuse;

                    if (faceBand && lu0.Orientation == IwOrientationType.SameOrientation)
                    {
                        vu0.m_pSorLUorEU    = lu2;
                        lu2.m_tLoopuseType  = IwTopologyType.IwVertexuse;
                        lu2.m_pEUorVU       = vu0;
                    } else {
                        vu0.m_pSorLUorEU    = lu0;
                        lu0.m_tLoopuseType  = IwTopologyType.IwVertexuse;
                        lu0.m_pEUorVU       = vu0;
                    }

   
                    IwVertexuse vu2 = eu3.Vertexuse;
                    IwAssert.NotNull(vu2);
                    vu2.m_tVertexuseType = IwTopologyType.IwLoopuse;

                    if (faceBand && lu3.Orientation == IwOrientationType.SameOrientation)
                    {
                        vu2.m_pSorLUorEU    = lu1;
                        lu1.m_tLoopuseType  = IwTopologyType.IwVertexuse;
                        lu1.m_pEUorVU       = vu2;
                    }
                    else
                    {
                        vu2.m_pSorLUorEU    = lu3;
                        lu3.m_tLoopuseType  = IwTopologyType.IwVertexuse;
                        lu3.m_pEUorVU       = vu2;
                    }
                }
                else
                {
                    // This is a face edge (or it's a strut), toss out two
                    // vertexuses here
                    IwVertexuse vu0 = eu0.Vertexuse;
                    IwAssert.NotNull(vu0);
                    IwVertex vertex0 = vu0.Vertex;
                    IwAssert.NotNull(vertex0);
                    // On a plain face edge, both vertexuses at each end are redundant once the
                    // neighbours are spliced.
                    vertex0.VertexuseList.Remove(vu0);
                    vu0.Dispose();

                    IwVertexuse vu2 = eu3.Vertexuse;
                    IwAssert.NotNull(vu2);
                    vertex0.VertexuseList.Remove(vu2);
                    vu2.Dispose();
                }

                if (strutMate && !faceBand) {
                    if (!isStrut)
                    {
                        // There is only two vertexuses to fix up
                        var vu1 = eu1.Vertexuse;
                        IwAssert.NotNull(vu1);
                        vu1.m_tVertexuseType = IwTopologyType.IwLoopuse;
                        vu1.m_pSorLUorEU = lu3;
                        lu3.m_tLoopuseType = IwTopologyType.IwVertexuse;
                        lu3.m_pEUorVU = vu1;

                        IwVertexuse vu2 = eu2.Vertexuse;
                        IwAssert.NotNull(vu2);
                        vu2.m_tVertexuseType = IwTopologyType.IwLoopuse;
                        vu2.m_pSorLUorEU = lu0;
                        lu0.m_tLoopuseType = IwTopologyType.IwVertexuse;
                        lu0.m_pEUorVU = vu2;
                    }
                    else
                    {
                        // This case handles both a general strut and a single edge on a
                        // face loop which just so happens to be a strut as well
                        var vu1 = eu1.Vertexuse;
                        IwAssert.NotNull(vu1);
                        vu1.m_tVertexuseType = IwTopologyType.IwLoopuse;
                        vu1.m_pSorLUorEU = lu1;
                        lu1.m_tLoopuseType = IwTopologyType.IwVertexuse;
                        lu1.m_pEUorVU = vu1;

                        IwVertexuse vu2 = eu2.Vertexuse;
                        IwAssert.NotNull(vu2);
                        vu2.m_tVertexuseType = IwTopologyType.IwLoopuse;
                        vu2.m_pSorLUorEU = lu2;
                        lu2.m_tLoopuseType = IwTopologyType.IwVertexuse;
                        lu2.m_pEUorVU = vu2;
                    }
                }
                else
                {
                    IwVertexuse vu1 = eu1.Vertexuse;
                    IwAssert.NotNull(vu1);
                    IwVertex vertex1 = vu1.Vertex;
                    IwAssert.NotNull(vertex1);
                    vertex1.VertexuseList.Remove(vu1);
                    vu1.Dispose();

                    IwVertexuse vu2 = eu2.Vertexuse;
                    IwAssert.NotNull(vu2);
                    vertex1.VertexuseList.Remove(vu2);
                    vu2.Dispose();
                }

                // Remove and free edgeuses!
                pEdgeToDelete.EdgeuseList.Remove(eu0);
                pEdgeToDelete.EdgeuseList.Remove(eu1);                
                pEdgeToDelete.EdgeuseList.Remove(eu2);
                pEdgeToDelete.EdgeuseList.Remove(eu3);
                
                eu0.Dispose();    
                eu1.Dispose();
                eu2.Dispose();
                eu3.Dispose();

                // A self-linked CW pointer means that side collapsed. It is nulled so the loop
                // collection below skips it.
                if (eu0 == cweu0) {
                    cweu0 = null;
                    eu1_CW = null;
                }
                if (cweu2 == eu2) {
                    cweu2 = null;
                    eu3_CW = null;
                }

                // The edge is unlinked from the brep list before it is disposed, so the list never
                // holds a disposed edge.
                RemoveFromEdgeListHead(pEdgeToDelete);
                pEdgeToDelete.Dispose();

                if (isStrut || strutMate)
                {
                    if (!isStrut)
                    {
                        lu1.CollectEdgeuses(eu3_CW);
                        lu2.CollectEdgeuses(cweu0);
                    }
                    if (!strutMate)
                    {
                        lu1.CollectEdgeuses(eu1_CW);
                        lu2.CollectEdgeuses(cweu2);
                    }

                    // Strut cases keep both faces; only the edgeuse loops are regathered.
                    return;
                }

                if (!faceBandSeamAdd) {
                    // Two hole loops cannot merge into one face.
                    if (lu0.Orientation == IwOrientationType.OppositeOrientation &&
                        lu2.Orientation == IwOrientationType.OppositeOrientation)
                    {
                        IwAssert.Fails();
                    }

                    // The outer (same-orientation) loop survives and its face absorbs the other
                    // face.
                    var remainingLU = lu0;
                    var lu = lu2;
                    if (lu0.Orientation != lu2.Orientation)
                    {
                        if (lu0.Orientation == IwOrientationType.SameOrientation)
                        {
                            lu = lu0;
                            remainingLU = lu2;
                        }
                    }

                    var face = remainingLU.Faceuse.Face;
                    IwAssert.NotNull(face);

                    if (!faceBand)
                    {
                        if (cweu0 != null)
                        {
                            remainingLU.CollectEdgeuses(cweu0);
                            remainingLU.OtherLoopuse.CollectEdgeuses(eu1_CW);
                        }
                        else if (cweu2 != null)
                        {
                            remainingLU.CollectEdgeuses(cweu2);
                            remainingLU.OtherLoopuse.CollectEdgeuses(eu3_CW);
                        }
                    }

                    // Deal with merging the faces here
                    // Remove loop from loopAssociatedFace
                    var loopToMove = lu.Loop;
                    var tempOtherLoopuse = lu.OtherLoopuse;
                    var loopAssociatedFace = lu.Faceuse.Face;
                    loopAssociatedFace.RemoveLoop(loopToMove);

                    // Merge loop into face
                    if (loopAssociatedFace.Surface == face.Surface)
                    {
                        // The UV domain is widened only when the surfaces are shared; otherwise
                        // the domains are not comparable.
                        face.UVDomain = loopAssociatedFace.UVDomain.Union(face.UVDomain);
                    }
                    loopToMove.Dispose();
                    tempOtherLoopuse.Dispose();
                    lu.Dispose();

                    loopAssociatedFace.GetLoops(luList);
                    for (int i = 0; i < luList.Count; i++)
                    {
                        var loop = luList[i];
                        loopAssociatedFace.RemoveLoop(loop);
                        if (!facesEqual)
                        {
                            // Face were opposite, so loop orientation is always the opposite of the
                            // other loops
                            // Not necessary to flip loop's orientation flag.
                            loop.m_pLU = loop.m_pLU.OtherLoopuse;
                        }
                        face.InsertLoop(loop, false);
                    }

                    var owningFaceOfLoopFace = loopAssociatedFace.Surface.OwningFace;
                    // A face that does not own its surface belongs to a compound face, which must
                    // drop it first.
                    if (owningFaceOfLoopFace != loopAssociatedFace)
                    {
                        if (owningFaceOfLoopFace is IwCFace camFace)
                        {
                            camFace.RemoveFace(loopAssociatedFace);
                        }
                        else
                        {
                            IwAssert.Fails();
                        }
                    }

                    loopAssociatedFace.GetFaceuses(out var loopFaceuse0, out var loopFaceuse1);
                    loopFaceuse0.Shell.Remove(loopFaceuse0);
                    loopFaceuse1.Shell.Remove(loopFaceuse1);
                    loopFaceuse0.Dispose();
                    loopFaceuse1.Dispose();
                    // Notifies listeners before disposal, so any references they hold can move to
                    // the surviving face.
                    loopAssociatedFace.MergeNotification(face);
                    RemoveFromFaceListHead(loopAssociatedFace);
                    loopAssociatedFace.Dispose();
                }
                else
                {
                    // We need to fix up the loop structure
                    // Move eu0 and eu2 from boundary and virtual loops resp. to
                    // the outer loops that we just created
                    //
                    if (null != cweu0) {
                        lu0.CollectEdgeuses(cweu0);
                        lu1.CollectEdgeuses(eu1_CW);
                    }
                    if (null != cweu2) {
                        lu2.CollectEdgeuses(cweu2);
                        lu3.CollectEdgeuses(eu3_CW);
                    }

                    // We have to check if one of the loops is a hole loop
                    // If it is, we swap the loops

                    if (lu1.Orientation == IwOrientationType.SameOrientation)
                    {
                        IwOrientationType face_lu_orientation;
                        bool outerLoop;
                        face0.ComputeLoopOrientation(lu1.Loop, out face_lu_orientation, out outerLoop);
                        if (face_lu_orientation != IwOrientationType.SameOrientation)
                        {
                            // Move to hole to the correct place
                            if (null != cweu2)
                            {
                                lu0.CollectEdgeuses(cweu2);
                                lu1.CollectEdgeuses(eu3_CW);
                            }
                            else
                            {
                                IwAssert.Message("Error");
                            }
                            if (null != cweu0)
                            {
                                lu2.CollectEdgeuses(cweu0);
                                lu3.CollectEdgeuses(eu1_CW);
                            }
                            else
                            {
                                IwAssert.Message("Error");
                            }
                        }
                    }

                }
            }
            else // The edge is not manifold, it is a wire edge
            {
                IwShell shell = eu0.Shell;
                IwAssert.NotNull(shell);

                // Wire case: the edge's vertexuses are kept aside and reused as shell vertexuses
                // if a vertex would otherwise be left with none.
                pEdgeToDelete.EdgeuseList.Remove(eu0);                
                pEdgeToDelete.EdgeuseList.Remove(eu1);
                // now try to sip a vertex

                IwVertexuse vu0 = eu0.Vertexuse;
                IwAssert.NotNull(vu0);
                IwVertex vertex0 = vu0.Vertex;
                IwAssert.NotNull(vertex0);
                vertex0.VertexuseList.Remove(vu0);

                IwVertexuse vu1 = eu1.Vertexuse;
                IwAssert.NotNull(vu1);
                IwVertex vertex1 = vu1.Vertex;
                IwAssert.NotNull(vertex1);
                vertex1.VertexuseList.Remove(vu1);

                eu0.Dispose();
                eu1.Dispose();

                vertex0.GetVertexuses(vuList);
                if (vuList.Count == 0)
                {
                    vertex0.VertexuseList.PostInsert(vu0);
                    vu0.m_tVertexuseType = IwTopologyType.IwShell;
                    vu0.m_pSorLUorEU = shell;
                }
                else
                {
                    vu0.Dispose();
                }

                vertex1.GetVertexuses(vuList);
                if (vuList.Count == 0)
                {
                    vertex1.VertexuseList.PostInsert(vu1);
                    vu1.m_tVertexuseType = IwTopologyType.IwShell;
                    vu1.m_pSorLUorEU = shell;
                }
                else
                {
                    vu1.Dispose();
                }

                RemoveFromEdgeListHead(pEdgeToDelete);
                pEdgeToDelete.Dispose();

                // With skipTopologyTraversal set, the caller keeps the shell pointers and island
                // splits consistent itself.
                if (skipTopologyTraversal)
                {
                    return;
                }

                // A closed wire edge cannot disconnect anything; only the shell's entry pointer
                // needs resetting.
                if (vertex0 == vertex1)
                {
                    // This deleted edge is a loop, we're done
                    if (vertex0.IsShellVertex())
                    {
                        shell.Vertexuse = vertex0.PrimaryVertexuse;
                    }
                    else
                    {
                        if (shell.IsWireShell())
                        {
                            shell.Edgeuse = vertex0.PrimaryVertexuse.Edgeuse;
                        }
                    }
                    return;
                }

                //check for vertices being shell vertices
                if (vertex0.IsShellVertex() && vertex1.IsShellVertex())
                {
                    //no realing to be done, both verts are shell verts
                    //the only thing to do is make a new shell from these verts
                    shell.Vertexuse = vu0;
                    var newShell = new IwShell();
                    newShell.Vertexuse = vu1;
                    vu1.m_pSorLUorEU = newShell;
                    shell.Region.ShellList.PostInsert(newShell);
                    return;

                }
                else if (vertex0.IsShellVertex() && !vertex1.IsShellVertex())
                {
                    IwShell otherShell = new IwShell();
                    otherShell.Vertexuse = vu0;
                    vu0.m_pSorLUorEU = otherShell;
                    shell.Region.ShellList.PostInsert(otherShell);

                    //now reset shell back to the pointed at vu1
                    if (shell.IsWireShell())
                    {
                        // The shell's entry pointer may refer to the removed edge, so it is
                        // repointed at any remaining edge on vertex1, or at the vertex itself.
                        var edgeVu = vertex1.EnumerateVertexuses().FirstOrDefault(vu => vu.Edgeuse?.Edge != null);
                        var anotherEdge = edgeVu?.Edgeuse.Edge;
                        if (anotherEdge == null)
                        {
                            shell.Vertexuse = vertex1.PrimaryVertexuse;
                        }
                        else
                            shell.Edgeuse = anotherEdge.PrimaryEdgeuse;
                    }
                    return;

                }
                else if (vertex1.IsShellVertex() && !vertex0.IsShellVertex())
                {
                    IwShell otherShell = new IwShell();
                    otherShell.Vertexuse = vu1;
                    vu1.m_pSorLUorEU = otherShell;
                    shell.Region.ShellList.PostInsert(otherShell);

                    if (shell.IsWireShell())
                    {
                        var edgeVu = vertex0.EnumerateVertexuses().FirstOrDefault(vu => vu.Edgeuse?.Edge != null);
                        var anotherEdge = edgeVu?.Edgeuse.Edge;
                        if (anotherEdge == null)
                        {
                            shell.Vertexuse = vertex0.PrimaryVertexuse;
                        }
                        else
                            shell.Edgeuse = anotherEdge.PrimaryEdgeuse;
                    }

                    return;
                }

  
                // It's not the same edge, traverse
                var edgesConsumed = new List<IwEdgeuse>();
                var facesConsumed = new List<IwFaceuse>();

                var traverser = new Performance.IwTopologyTraverser();
                // Marks everything reachable from vertex0. An unmarked vertex1 means the deletion
                // split the shell into two.
                traverser.ShellTraversal(vertex0, shell, null, null);

                if (!vertex1.IsMarked())
                {
                    // Realign the island to the new shell
                    var island = new IwShell();
                    shell.Region.ShellList.PostInsert(island);

                    traverser.ShellTraversal(vertex1, shell, edgesConsumed, facesConsumed);
                 
                    // If we found faces, edges will be disposed with another face,
                    // they will be correctly assigned to that face's domain
                    // But if the shell only has loose edges, none of them is set
                    // We must move a loose edge to the list of edges with a different shell
                    // pointer
                    if (facesConsumed.Count == 0)
                    {
                        if (edgesConsumed.Count == 0)
                        {
                            IwAssert.Fails();
                        }
                        // A loose-edge island is entered through an edge; a shell with faces is
                        // entered through its faceuses.
                        island.Edgeuse = edgesConsumed[0];
                    }
                    else
                    {
                        island.m_tShellType = IwTopologyType.IwFaceuse;
                    }
                    // Move the loose edges to island
                    foreach (var e in edgesConsumed)
                    {
                        if (e.IsShellEdgeuse())
                        {
                            e.m_pSorLU = island;
                        }
                    }
                    // Move the faceuses to island
                    foreach (var f in facesConsumed)
                    {
                        shell.Remove(f);
                        island.PostInsert(f);
                    }
                }
            }
            return;
        }
    }

}
