/*
 * Edits the boundary representation held by IwBrep in three ways: it offsets selected faces into a
 * new shell and stitches that shell back, it inserts an edge into a face to split or join loops,
 * and it adds wire edges between vertices within a region. ExtrudeOffsetFaces works through a
 * scratch brep. The selected faces are copied into it and offset there, then deleted from this
 * brep; the offset faces are copied back, blended along their lamina edges and sewn if the result
 * is not a manifold solid. MakeEdgeInFace locates the vertexuse sectors at both ends and hands
 * over to MakeEdgeInFaceWithVU. That method builds the edge with four edgeuses and four
 * vertexuses, then either creates a new face and loop or merges two loops. SplitFace records a
 * split in a composite face, and my_find_coin_edge matches an edge against a curve by dropping one
 * point of the edge onto it.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Surface;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Linq;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep : IwAObject
    {
        #region Instance Methods

        /// <summary>
        /// Offsets the given faces by distance and replaces them in this brep with the offset
        /// faces. The faces list must hold at least one face, because distances[0] is read. A
        /// signed distance is computed for every face, but only the sign computed for the first
        /// face is passed to the offset.
        /// </summary>
        public void ExtrudeOffsetFaces(List<IwFace> faces, double distance)
        {
            // Make sure all of the distances are properly passed in
            List<double> distances = new List<double>();

            // Sign rule: for a face whose upward faceuse bounds the infinite region,
            // SameOrientation keeps the given sign and OppositeOrientation flips it. For a face in
            // any other region the rule is reversed. Example: distance 2 on an OppositeOrientation
            // face of the infinite region gives -2, and the same face in a bounded region gives 2.
            foreach (IwFace face in faces)
            {
                if(face.UpwardFaceuse.Shell.Region == InfiniteRegion)
                {
                    if(face.UpwardFaceuse.Orientation == IwOrientationType.SameOrientation)
                    {
                        distances.Add(distance);
                    }
                    else
                    {
                        distances.Add(-distance);
                    }
                }
                else
                {
                    if (face.UpwardFaceuse.Orientation == IwOrientationType.SameOrientation)
                    {
                        distances.Add(-distance);
                    }
                    else
                    {
                        distances.Add(distance);
                    }
                }
                
            }
            

            // Make a copy of the face so that we dont mess up the original face incase we want to implement extrude on the object again, hence why we have a copy method to copy faces and make a copy brep.
            var localFaces = faces.ToList();
            // ToList copies only the list, so localFaces refers to the same face objects as faces.
            // dist is the signed value computed for the first face.
            double dist = distances[0];
            List<IwFace> localAdjacentFacesForCopy = new List<IwFace>();
            // localBrep is a scratch brep with this brep's tolerance, so the shell operation below
            // sees only the copied faces and not the rest of this solid.
            IwBrep localBrep = new IwBrep();
            localBrep.SetTolerance(Tolerance, false);
            
            // The copy must be made before DeleteFacesAndSurroundingWireEdgesVertices runs below,
            // because it reads the original faces that the delete removes.
            CopyFaces(localFaces, localBrep, localAdjacentFacesForCopy);
  

            // Make the faces upon which we want to create a offset shell.
            List<IwFace> newlylCreatedFacesInOffsetShell = new List<IwFace>();
            
            IwBrep brepOffsetShell;
            // Offsets the copied faces by dist with all four flags off. The result arrives in
            // brepOffsetShell, which is the only source of the faces copied back into this brep.
            IwOffsetExecutive.ShellBrep(localBrep, dist, false, false, false, false,
                newlylCreatedFacesInOffsetShell, localBrep.Tolerance, out brepOffsetShell);


            List<IwEdgeuse> lAdjacentEdgeusesToDelete = new List<IwEdgeuse>();


            for (int i = 0; i < faces.Count; i++)
            {
                List<IwEdge> localEdgesForFace = faces[i].GetEdges();

                foreach (var edge in localEdgesForFace)
                {
                    if (edge.IsManifold())
                    {
                        IwEdgeuse radUse = edge.PrimaryEdgeuse.Radial;
                        IwFace pFace = radUse.Face;
                        if (!faces.Contains(pFace))
                        {
                            lAdjacentEdgeusesToDelete.Add(radUse); 
                        }
                    }
                }
            }


            // Removes the original selected faces from this brep; localFaces holds the same
            // objects as faces.
            DeleteFacesAndSurroundingWireEdgesVertices(localFaces, false, false);
            

            // Copy the faces to the brep
            List<IwFace> newlyCreatedFacesInOffsetShell = new List<IwFace>();
            // Every face of the offset shell is copied into this brep.
            // newlyCreatedFacesInOffsetShell receives the copies, and only these faces are scanned
            // for loose edges next.
            var lFaces = brepOffsetShell.GetFaces();
            
            brepOffsetShell.CopyFaces(lFaces, this, newlyCreatedFacesInOffsetShell);

            //loop to figure out what edges are not connected adjacent edges, and add tjem to a list. Then we will run an edgeEdgeBledn on these edges to fillet them.
            List<IwEdge> lLooseEdgesInNewFaces = new List<IwEdge>();
            // TryMark succeeds only the first time a given edge is seen within this marker's
            // scope, so an edge enumerated more than once still enters lLooseEdgesInNewFaces once.
            using (IwTopology.ITopologyMarker topologyMarker = IwTopology.GetMarker())
            {
                foreach (var localFace in newlyCreatedFacesInOffsetShell)
                {
                    var loopEdges = localFace.EnumerateEdges();

                    foreach (var edge in loopEdges)
                    {
                        // IsLamina is tested first, so only lamina edges get marked; other edges
                        // are never passed to TryMark.
                        if(edge.IsLamina() && topologyMarker.TryMark(edge))
                        {
                            lLooseEdgesInNewFaces.Add(edge);
                        }
                    }
                }
            }

            

            // Blend settings for joining the loose edges: both edge strengths are zero,
            // synchronizations are skipped, and the approximation tolerance follows this brep.
            // m_lBlendType is assigned twice, so the later value 1 is the one in effect when
            // BlendClosestEdges runs.
            IwEdgeEdgeBlend pIwEdgeEdgeBlend = new IwEdgeEdgeBlend();
            pIwEdgeEdgeBlend.m_lBlendType = 2;
            pIwEdgeEdgeBlend.m_dStrengthEdge2 = 0.0;
            pIwEdgeEdgeBlend.m_bSkipSyncronizations = true;
            pIwEdgeEdgeBlend.m_lBlendType = 1;
            pIwEdgeEdgeBlend.m_dStrengthEdge1 = 0.0;
            pIwEdgeEdgeBlend.m_eSurfaceInterpolation = IwSurfaceInterpolationType.KnotsAddaptive;
            pIwEdgeEdgeBlend.m_dApproximationTol = Tolerance;
            pIwEdgeEdgeBlend.m_dAngleTol = 20;
            BlendClosestEdges(lLooseEdgesInNewFaces, pIwEdgeEdgeBlend);

            // Sewing runs only when blending did not leave a manifold solid, with one degree of
            // parallelism per processor. The didSew flag and the other outputs are not checked.
            if (!IsManifoldSolid())
            {
                var po = new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount };
                
                IwSew.SewIntoSolid(this, po, out bool didSew, out _, out _, out _);
            }
        }

        /// <summary>
        /// Inserts an edge along p3DCurve between two existing vertices of pFace, over crInterval.
        /// It first locates the vertexuse (sector) at each end, then delegates to
        /// MakeEdgeInFaceWithVU with loop reclassification enabled. The out values start as null
        /// and are set by that call.
        /// </summary>
        public void MakeEdgeInFace(IwFace pFace, IwVertex pStartVertex, IwVertex pEndVertex, IwCurve p3DCurve,
                                 IwCurve pOptUVCurve, IwExtent1d crInterval, IwOrientationType eCurveOrientation, double dEdgeTolerance,
                                 out IwEdge rpNewEdge, out IwLoop rpNewLoop, out IwFace rpNewFace)
        {
            // Editing must be enabled on this brep; otherwise the assertion fails before any
            // topology is touched.
            if (!EditingEnabled)
            {
                IwAssert.Fails();
            }

            IwAssert.NotNull(pFace);

            rpNewLoop = null;
            rpNewFace = null;
            rpNewEdge = null;

            //
            // Find the sectors for this edge from the vertices...
            // By convention, sector below edge is at mid point of parameter interval and
            // sector above edge is to right of this.
            //

            IwVertexuse pStartVertexUse;
            // With OppositeOrientation the curve is traversed backwards, so the parameters swap.
            // For crInterval [0, 1], the start vertex is searched at parameter 1 and the end
            // vertex at 0. The end search always uses the orientation opposite to the one used for
            // the start search.
            double dStartParam = crInterval.Min;
            double dEndParam = crInterval.Max;

            var eReverseCurveOrientation = IwOrientationType.OppositeOrientation;
            if (eCurveOrientation == IwOrientationType.OppositeOrientation)
            {
                dStartParam = crInterval.Max;
                dEndParam = crInterval.Min;
                eReverseCurveOrientation = IwOrientationType.SameOrientation;
            }

            // pOptUVCurveCopy is the same reference, not a copy. The UV curve is optional and may
            // be null; MakeEdgeInFaceWithVU checks for that.
            var pOptUVCurveCopy = pOptUVCurve;

            // Only the vertexuse output is kept. The search uses this brep's Tolerance, not
            // dEdgeTolerance.
            pFace.FindVertexSector(pStartVertex, p3DCurve, pOptUVCurveCopy, dStartParam, eCurveOrientation,
              Tolerance, false, out pStartVertexUse, out _);

            // The start sector must be found, and is asserted non-null before the end sector is
            // searched.
            IwAssert.NotNull(pStartVertexUse);

            pFace.FindVertexSector(pEndVertex, p3DCurve,
               pOptUVCurveCopy, dEndParam, eReverseCurveOrientation, Tolerance,
               false, out IwVertexuse pEndVertexUse, out _);

            IwAssert.NotNull(pEndVertexUse);

            this.MakeEdgeInFaceWithVU(pFace, pStartVertexUse, pEndVertexUse, p3DCurve, pOptUVCurve, crInterval,
                                      eCurveOrientation, dEdgeTolerance, false, out rpNewEdge, out rpNewLoop, out rpNewFace);
        }

        /// <summary>
        /// Builds the edge topology between two given vertexuses of pFace. If both vertexuses lie
        /// on the same loop, the edge cuts that loop: a new face and loop are created and the
        /// remaining loops are redistributed. If they lie on different loops, the two loops are
        /// joined and the inner one is disposed. rpNewEdge is set in both cases; rpNewLoop and
        /// rpNewFace are set only in the same-loop case.
        /// </summary>
        public void MakeEdgeInFaceWithVU(IwFace pFace, IwVertexuse pStartVertexUse, IwVertexuse pEndVertexUse,
                                           IwCurve p3DCurve, IwCurve pOptUVCurve, IwExtent1d crInterval,
                                           IwOrientationType eCurveOrientation, double dEdgeTolerance, bool skipLoopReclassify,
                                           out IwEdge rpNewEdge, out IwLoop rpNewLoop, out IwFace rpNewFace)
        {
            if (!EditingEnabled)
            {
                IwAssert.Fails();
            }

            IwAssert.NotNull(pFace);

            rpNewLoop = null;
            rpNewFace = null;
            rpNewEdge = null;

            IwVertex pStartVertex = pStartVertexUse.Vertex;
            IwVertex pEndVertex = pEndVertexUse.Vertex;
            // dEndParam and the reverse orientation follow the same swap as in MakeEdgeInFace.
            // dEndParam is used again only when the edge closes on itself, to find the end sector
            // a second time.
            IwOrientationType eReverseCurveOrientation = IwOrientationType.OppositeOrientation;
            double dEndParam = crInterval.Max;
            if (eCurveOrientation == IwOrientationType.OppositeOrientation)
            {
                dEndParam = crInterval.Min;
                eReverseCurveOrientation = IwOrientationType.SameOrientation;
            }

            // One edge receives four edgeuses, each with its own new vertexuse. pNewEdgeUse1 and
            // pNewEdgeuse3 carry eCurveOrientation, while pNewEdgeUse2 and pNewEdgeuse4 carry the
            // reverse. The first two hang on the start vertexuses and the last two on the end
            // vertexuses.
            IwEdge pNewEdge = new IwEdge();
            IwAssert.NotNull(pNewEdge);

            IwVertexuse pNewStartVertexUse1 = new IwVertexuse();
            IwAssert.NotNull(pNewStartVertexUse1);

            IwVertexuse pNewStartVertexUse2 = new IwVertexuse();
            IwAssert.NotNull(pNewStartVertexUse2);

            IwEdgeuse pNewEdgeUse1 = new IwEdgeuse();
            IwAssert.NotNull(pNewEdgeUse1);

            IwEdgeuse pNewEdgeUse2 = new IwEdgeuse();
            IwAssert.NotNull(pNewEdgeUse2);

            IwVertexuse pNewEndVertexUse1 = new IwVertexuse();
            IwAssert.NotNull(pNewEndVertexUse1);

            IwVertexuse pNewEndVertexUse2 = new IwVertexuse();
            IwAssert.NotNull(pNewEndVertexUse2);

            IwEdgeuse pNewEdgeuse3 = new IwEdgeuse();
            IwAssert.NotNull(pNewEdgeuse3);

            IwEdgeuse pNewEdgeuse4 = new IwEdgeuse();
            IwAssert.NotNull(pNewEdgeuse4);

            IwCurve pUVCurve = pOptUVCurve;
            var dTol_B_UvCurveFrom45_10 = 0.0;

            IwAssert.NotNull(p3DCurve);
            // The curve and the edge reference each other, so the caller's curve object becomes
            // the new edge's geometry by reference.
            pNewEdge.Curve = p3DCurve;
            p3DCurve.OwningEdge = pNewEdge;

            pNewEdge.Interval = crInterval;

            //
            // Find out if we are doing a single loop in the exisiting face that is
            // concerned solely with this edge (which results in the new face being
            // composite).
            //

            var pfLoop = pStartVertexUse.Loopuse.Loop;
            // pfLoop and pslLoop decide the case below: equal loops mean the face is split,
            // different loops mean the two loops are joined.
            var pslLoop = pEndVertexUse.Loopuse.Loop;

            //
            // See if this will go into Face/Void that is in a composite face while
            // this face is not including a region.
            //
            bool bIsComposite = false;

            if (bIsComposite)
            {
                pFace.ComputeLoopOrientation(pfLoop, out var orientation, out _);
                if (orientation == IwOrientationType.SameOrientation)
                {
                    bIsComposite = false;
                }
            }

            //
            // Create new edge, vertexuse, edgeuse topology and assign new edgeuses
            //
            pNewEdge.EdgeuseList.PostInsert(pNewEdgeUse1);
            pNewEdgeUse1.m_pVU = pNewStartVertexUse1;
            pNewStartVertexUse1.m_pSorLUorEU = pNewEdgeUse1;
            pNewStartVertexUse1.m_tVertexuseType = IwTopologyType.IwEdgeuse;
            pNewEdgeUse1.m_eOrientation = eCurveOrientation;

            pNewEdge.EdgeuseList.PostInsert(pNewEdgeUse2);
            pNewEdgeUse2.m_pVU = pNewStartVertexUse2;
            pNewStartVertexUse2.m_pSorLUorEU = pNewEdgeUse2;
            pNewStartVertexUse2.m_tVertexuseType = IwTopologyType.IwEdgeuse;
            pNewEdgeUse2.m_eOrientation = eReverseCurveOrientation;

            pNewEdge.EdgeuseList.PostInsert(pNewEdgeuse3);
            pNewEdgeuse3.m_pVU = pNewEndVertexUse1;
            pNewEndVertexUse1.m_pSorLUorEU = pNewEdgeuse3;
            pNewEndVertexUse1.m_tVertexuseType = IwTopologyType.IwEdgeuse;
            pNewEdgeuse3.m_eOrientation = eCurveOrientation;

            pNewEdge.EdgeuseList.PostInsert(pNewEdgeuse4);
            pNewEdgeuse4.m_pVU = pNewEndVertexUse2;
            pNewEndVertexUse2.m_pSorLUorEU = pNewEdgeuse4;
            pNewEndVertexUse2.m_tVertexuseType = IwTopologyType.IwEdgeuse;
            pNewEdgeuse4.m_eOrientation = eReverseCurveOrientation;

            // The UV trim curve goes to whichever of pNewEdgeUse1 and pNewEdgeUse2 has
            // SameOrientation, and a separate copy goes to whichever of pNewEdgeuse4 and
            // pNewEdgeuse3 does. Example: with eCurveOrientation SameOrientation, the original
            // goes to pNewEdgeUse1 and the copy to pNewEdgeuse3. With OppositeOrientation, the
            // original goes to pNewEdgeUse2 and the copy to pNewEdgeuse4.
            if (pUVCurve != null)
            {
                if (pNewEdgeUse1.m_eOrientation == IwOrientationType.SameOrientation)
                {
                    pNewEdgeUse1.SetUVTrimCurvePointer(pUVCurve);
                }
                else
                {
                    pNewEdgeUse2.SetUVTrimCurvePointer(pUVCurve);
                }

                pUVCurve.Copy(out IwCurve pUVCurveCopy);
                IwCurve pUVCurveInv = pUVCurveCopy;
                if (pNewEdgeuse4.m_eOrientation == IwOrientationType.SameOrientation)
                {
                    pNewEdgeuse4.SetUVTrimCurvePointer(pUVCurveInv);
                }
                else
                {
                    pNewEdgeuse3.SetUVTrimCurvePointer(pUVCurveInv);
                }
            }

            // The edge tolerance ends up as the largest of zero, this brep's Tolerance and
            // dEdgeTolerance. For example, Tolerance 0.001 and dEdgeTolerance 0.01 give 0.01.
            pNewEdge.m_dTol = dTol_B_UvCurveFrom45_10;
            pNewEdge.m_dTol = Math.Max(dTol_B_UvCurveFrom45_10, Tolerance);
            pNewEdge.m_dTol = Math.Max(dEdgeTolerance, pNewEdge.m_dTol);

            using EditScoper TmpEditingSign = new EditScoper(pFace, false);

            // The EditScoper declared just above lives until the method returns, so every change
            // to pFace from here on happens inside its scope.
            AddToEdgeListHead(pNewEdge);
            // Same-loop case: the new edge divides one loop. Part of it stays with pFace, and the
            // other part becomes the loop of a new face.
            if (pfLoop == pslLoop)
            {
                pNewEdge.InsertManifoldEdgeEnd(pStartVertexUse, true);
                // pInternalLoopUse is read after the start end is inserted. It is the loopuse that
                // later collects pNewEdgeUse1.
                IwLoopuse pInternalLoopUse = pStartVertexUse.Loopuse;
                IwAssert.IsTrue(pInternalLoopUse != null);

                my_clean_loop_vertexuses(pStartVertexUse);

                // A closed edge, whose start vertex equals its end vertex, gets its edgeuses
                // attached directly. pNewEdgeUse1 and pNewEdgeuse4 go to the first loopuse found
                // for the upward faceuse, and the other two go to uvLoopOther. The end sector is
                // then searched again with the start end in place; if nothing is found, the start
                // vertexuse is reused as the end.
                if (pStartVertex == pEndVertex)
                {
                    var orientation = pFace.UpwardFaceuse;
                    var OtherOrientation = orientation.OtherFaceuse;

                    List<IwLoopuse> plLoopsFound = new List<IwLoopuse>();
                    orientation.GetLoopuses(plLoopsFound);
                    if (plLoopsFound.Count == 0)
                    {
                        IwAssert.Fails();
                    }

                    var uvLoopSame = plLoopsFound[0];

                    OtherOrientation.GetLoopuses(plLoopsFound);
                    if (plLoopsFound.Count == 0)
                    {
                        IwAssert.Fails();
                    }

                    var uvLoopOther = plLoopsFound[0];

                    pNewEdgeUse1.m_tEdgeuseType = IwTopologyType.IwLoopuse;
                    pNewEdgeUse1.m_pSorLU = uvLoopSame;
                    pNewEdgeuse4.m_tEdgeuseType = IwTopologyType.IwLoopuse;
                    pNewEdgeuse4.m_pSorLU = uvLoopSame;
                    pNewEdgeUse2.m_tEdgeuseType = IwTopologyType.IwLoopuse;
                    pNewEdgeUse2.m_pSorLU = uvLoopOther;
                    pNewEdgeuse3.m_tEdgeuseType = IwTopologyType.IwLoopuse;
                    pNewEdgeuse3.m_pSorLU = uvLoopOther;

                    // New code to handle adding a self-mapped edge to a face replacing the vertex uses in topology
                    pFace.FindVertexSector(pEndVertex, p3DCurve,
                       pUVCurve, dEndParam, eReverseCurveOrientation, Tolerance,
                       false, out pEndVertexUse, out _);

                    if (pEndVertexUse == null)
                    {
                        IwAssert.Message("Possible Problem");
                        pEndVertexUse = pStartVertexUse;
                    }
                }

                // The end is inserted only after the closed-edge handling, so a closed edge uses
                // the vertexuse found by the second search.
                pNewEdge.InsertManifoldEdgeEnd(pEndVertexUse, false);

                IwFace pNewFaceInternal = null;
                IwFaceuse pNFaceuse, pNOtherFaceuse;
                pNFaceuse = pNOtherFaceuse = null;

                if (!bIsComposite)
                {
                    //
                    // Create new surface, face, and faceuse topology sandwich.
                    //

                    pNewFaceInternal = new IwFace();
                    IwAssert.NotNull(pNewFaceInternal);

                    // Without MakeComposites, the new face gets its own copy of the surface and
                    // owns it. With MakeComposites, both faces share one surface and its owning
                    // face is left unchanged. SplitFace later reads that OwningFace to find or
                    // create the composite face.
                    IwSurface pIwSurface = pFace.Surface;
                    if (!MakeComposites)
                    {
                        pIwSurface.CopyAndAddAnalytics(out IwSurface pSurfaceCopy);
                        pNewFaceInternal.m_pSurface = pSurfaceCopy;
                        pSurfaceCopy.OwningFace = pNewFaceInternal;
                    }
                    else
                    {
                        pNewFaceInternal.m_pSurface = pIwSurface;
                    }
                    // The tolerance comes from this brep and the UV domain from pFace.
                    pNewFaceInternal.Tolerance = Tolerance;
                    pNewFaceInternal.m_vUVDomain = pFace.UVDomain;

                    pNFaceuse = new IwFaceuse();
                    IwAssert.NotNull(pNFaceuse);
                    pNOtherFaceuse = new IwFaceuse();
                    IwAssert.NotNull(pNOtherFaceuse);

                    // The two new faceuses are mates: one has SameOrientation, the other
                    // OppositeOrientation. Each joins the shell of the matching faceuse of pFace,
                    // so the new face sits in the same shells as the face it was split from.
                    pNewFaceInternal.m_pFU = pNFaceuse;
                    pNFaceuse.m_pF = pNewFaceInternal;
                    pNOtherFaceuse.m_pF = pNewFaceInternal;
                    pNFaceuse.m_pFUMate = pNOtherFaceuse;
                    pNOtherFaceuse.m_pFUMate = pNFaceuse;
                    pNFaceuse.m_eOrientation = IwOrientationType.SameOrientation;
                    pNOtherFaceuse.m_eOrientation = IwOrientationType.OppositeOrientation;

                    // attach faceuses to the shells of the original face
                    IwFaceuse pUpFaceuse = pFace.UpwardFaceuse;
                    IwFaceuse pDownFaceuse = pUpFaceuse.OtherFaceuse;

                    AddFaceuseToShell(pNFaceuse, pUpFaceuse.Shell);
                    AddFaceuseToShell(pNOtherFaceuse, pDownFaceuse.Shell);

                    AddToFaceListHead(pNewFaceInternal);
                }
                else
                {
                    pNewFaceInternal = pFace;
                    pFace.GetFaceuses(out pNFaceuse, out pNOtherFaceuse);
                }

                //
                // Create new loop, loopuse, loopuse topology.
                //

                IwLoop pIwLoop = new IwLoop();
                IwAssert.NotNull(pIwLoop);

                IwLoopuse pLoopUse = new IwLoopuse();
                IwAssert.NotNull(pLoopUse);

                IwLoopuse pOtherLoopuse = new IwLoopuse();
                IwAssert.NotNull( pOtherLoopuse);

                // The new loop has two mated loopuses, one on each new faceuse, and both start as
                // SameOrientation. The inner-loop check below may flip both to
                // OppositeOrientation.
                pIwLoop.m_pLU = pLoopUse;
                pLoopUse.m_pL = pIwLoop;
                pOtherLoopuse.m_pL = pIwLoop;
                pLoopUse.m_pLUMate = pOtherLoopuse;
                pOtherLoopuse.m_pLUMate = pLoopUse;
                pNFaceuse.LoopuseList.PostInsert(pLoopUse);
                pNOtherFaceuse.LoopuseList.PostInsert(pOtherLoopuse);
                pLoopUse.m_eLoopOrientation = IwOrientationType.SameOrientation;
                pOtherLoopuse.m_eLoopOrientation = IwOrientationType.SameOrientation;

                //
                // Hook new edgeuses into parent loopuses.
                //
                IwLoopuse pOtherInternalLoopUse = pInternalLoopUse.OtherLoopuse;
                IwAssert.IsTrue(pOtherInternalLoopUse != null);
                // Each loopuse collects edgeuses starting from one of the new edgeuses.
                // pNewEdgeUse1 and pNewEdgeUse2 go to the original loopuse pair, and pNewEdgeuse4
                // and pNewEdgeuse3 go to the new loop's pair; this is how the cut loop is shared
                // between pFace and the new face.
                pInternalLoopUse.CollectEdgeuses(pNewEdgeUse1);
                pOtherInternalLoopUse.CollectEdgeuses(pNewEdgeUse2);
                pLoopUse.CollectEdgeuses(pNewEdgeuse4);
                pOtherLoopuse.CollectEdgeuses(pNewEdgeuse3);
                pNewEdge.Tolerance = Math.Max(dEdgeTolerance, Tolerance);

                // If face is not a composite face, and the loop being split is not the
                // outer loop, we need to determine if one face if bounded by the other.

                var bThisOtherLoop = false;

                // A swap is considered only when pfLoop is an inner loop. The orientation test
                // runs only if either face reports inconsistent trimming, and a SameOrientation
                // result marks the loops for swapping.
                if (!bIsComposite && !pfLoop.IsOuterLoop())
                {
                    var bInOut = false;

                    if (!pNewFaceInternal.HasConsistentTrimming(true) || !pFace.HasConsistentTrimming(true))
                    {
                        pFace.ComputeLoopOrientation(pfLoop, out var orientation, out bThisOtherLoop);
                        if (orientation == IwOrientationType.SameOrientation)
                        {
                            bInOut = true;
                        }
                    }

                    List<IwLoop> rplLoopsOut = new List<IwLoop>();

                    // For a periodic new loop already marked for a swap, PeriodicLoopClassify
                    // decides again. It overwrites bInOut and may list further loops that must
                    // move to the new face.
                    if (pIwLoop.IsPeriodic && bInOut)
                    {
                        pFace.PeriodicLoopClassify(pNewFaceInternal, pfLoop, pIwLoop, out bInOut, rplLoopsOut);
                    }

                    // The swap moves pfLoop to the new face with SameOrientation loopuses, and
                    // moves the new loop to pFace with OppositeOrientation loopuses.
                    if (bInOut == true)
                    {
                        pNewFaceInternal.RemoveLoop(pIwLoop);
                        pFace.RemoveLoop(pfLoop);

                        pfLoop.GetLoopuses(out IwLoopuse NFaceuse, out IwLoopuse pOtherFaceuse);
                        NFaceuse.m_eLoopOrientation = IwOrientationType.SameOrientation;
                        pOtherFaceuse.m_eLoopOrientation = IwOrientationType.SameOrientation;
                        pIwLoop.GetLoopuses(out NFaceuse, out pOtherFaceuse);
                        NFaceuse.m_eLoopOrientation = IwOrientationType.OppositeOrientation;
                        pOtherFaceuse.m_eLoopOrientation = IwOrientationType.OppositeOrientation;
                        pNewFaceInternal.InsertLoop(pfLoop, false);
                        pFace.InsertLoop(pIwLoop, false);
                    }

                    // Loops returned by the periodic classification move from pFace to the new
                    // face, each move under its own editing scopes for both faces.
                    for (int i = 0; (i < rplLoopsOut.Count); i++)
                    {
                        IwLoop pOutLoopInternal = rplLoopsOut[i];
                        using EditScoper TmpEditingSign2 = new EditScoper(pFace, false);
                        using EditScoper TmpEditingSign3 = new EditScoper(pNewFaceInternal, false);
                        pFace.RemoveLoop(pOutLoopInternal);
                        pNewFaceInternal.InsertLoop(pOutLoopInternal, false);
                    }
                }

                List<IwLoop> plLoopsList = new List<IwLoop>();
                List<IwEdge> plLongestEdges = new List<IwEdge>();

                // Only reclassify the remaining loops when the
                // skipLoopReclassify flag is false.  This prevents much redundant
                // work from being performed, where the crrent loop classification is
                // present.
                if (!skipLoopReclassify)
                {
                    // Any other loop of pFace whose sample point lies on the new face is moved to
                    // it. The first loop returned by GetLoops is skipped, as are the split loop
                    // and the new loop.
                    pFace.GetLoops(plLoopsList);

                    for (int i = 1; i < plLoopsList.Count; i++)
                    {
                        IwLoop pCurLoop = plLoopsList[i];
                        if (pCurLoop != pIwLoop && pCurLoop != pfLoop)
                        {
                            // Get any point on the loop, and then do a point-face classify,
                            // and if the point is inside the new face, change loops.

                            // Part one is to get the point...
                            IwVector3d vPointInLoop = new IwVector3d();
                            // The sample point is taken from the first edge GetEdges returns, at a
                            // fixed parameter within that edge's interval. If the loop has no
                            // edges, the first vertex's point is used instead. The matching
                            // tolerance is that edge's or that vertex's tolerance.
                            pCurLoop.GetEdges(plLongestEdges);
                            double d3dTol;

                            if (plLongestEdges.Count == 0)
                            {
                                //the loop has no edges, assume it is a vertex loop
                                List<IwVertex> rVertexList = new List<IwVertex>();
                                pCurLoop.GetVertices(rVertexList);
                                if (rVertexList.Count == 0)
                                {
                                    IwAssert.Fails();
                                }

                                vPointInLoop = rVertexList[0].Point;
                                d3dTol = rVertexList[0].Tolerance;
                            }
                            else
                            {
                                IwEdge longestEd = plLongestEdges[0];
                                IwExtent1d parameterExtent = longestEd.Interval;
                                longestEd.Curve.EvaluatePoint(parameterExtent.Evaluate(0.34567), out vPointInLoop);
                                d3dTol = longestEd.Tolerance;
                            }

                            // Classification falls back in two steps. A classify that throws is
                            // retried with 100 times the tolerance, so 0.001 becomes 0.1. If the
                            // retry also throws, the class is set to Unknown.
                            IwPointClass classification = new IwPointClass();
                            // Point3DClassify could throw an exception if the point is not on the surface,
                            // so if it fails the point is classified again with a bigger tolerance.
                            try
                            {
                                pNewFaceInternal.Point3DClassify(vPointInLoop, d3dTol, false, ref classification);
                            }
                            catch
                            {
                                try // try to reclassify with a larger distance to see if it helps...
                                {
                                    pNewFaceInternal.Point3DClassify(vPointInLoop, d3dTol * 100, false, ref classification);
                                }
                                catch
                                {
                                    classification.PointClass = IwPointClassType.Unknown;
                                }
                            }

                            // Only a point classified on the new face moves the loop. Any other
                            // class, including Unknown, leaves the loop in pFace.
                            if (classification.PointClass == IwPointClassType.Face)
                            {
                                using EditScoper TmpEditingSign2 = new EditScoper(pFace, false);
                                using EditScoper TmpEditingSign3 = new EditScoper(pNewFaceInternal, false);
                                pFace.RemoveLoop(pCurLoop);
                                pNewFaceInternal.InsertLoop(pCurLoop, false);
                            }
                        }
                    }
                }

                // rpNewLoop is the new loop even when the swap above has moved it to pFace.
                rpNewLoop = pIwLoop;

                if (!bIsComposite)
                {
                    rpNewFace = pNewFaceInternal;
                }
            }
            else if (pfLoop != pslLoop)
            {
                // Different-loop case: the edge joins two loops of the same face into one. pfLoop
                // is taken as the outer loop unless it is not the outer loop, in which case
                // pslLoop is.
                IwLoop pOuterLInternal = pfLoop;
                IwLoop pInnerLInternal = pslLoop;

                if (!pfLoop.IsOuterLoop())
                {
                    pOuterLInternal = pslLoop;
                    pInnerLInternal = pfLoop;
                }
                // Both loops are merged into the outer loop; a vertex loop
                // never stays the outer one.

                if (pOuterLInternal.m_pLU.IsVertexLoopuse() && !pInnerLInternal.m_pLU.IsVertexLoopuse())
                {
                    IwLoop pTmp = pInnerLInternal;
                    pInnerLInternal = pOuterLInternal;
                    pOuterLInternal = pTmp;
                }

                // Both ends are inserted before any edgeuses are collected. In the same-loop case,
                // the end is inserted only after the start vertexuses have been cleaned.
                pNewEdge.InsertManifoldEdgeEnd(pStartVertexUse, true);
                pNewEdge.InsertManifoldEdgeEnd(pEndVertexUse, false);

                // pNewEdgeUse1 must go to the loopuse whose faceuse is SameOrientation, and
                // pNewEdgeUse2 to its mate. The swap ensures this whatever order GetLoopuses
                // returns them in.
                pOuterLInternal.GetLoopuses(out IwLoopuse pLoopuse, out IwLoopuse pOtherLoopuseInternal);
                if (pLoopuse.Faceuse.Orientation != IwOrientationType.SameOrientation)
                {
                    IwLoopuse pTmp = pOtherLoopuseInternal;
                    pOtherLoopuseInternal = pLoopuse;
                    pLoopuse = pTmp;
                }

                pLoopuse.CollectEdgeuses(pNewEdgeUse1);
                pOtherLoopuseInternal.CollectEdgeuses(pNewEdgeUse2);

                my_clean_loop_vertexuses(pStartVertexUse);
                my_clean_loop_vertexuses(pEndVertexUse);

                if (pInnerLInternal != null)
                {
                    // The inner loop is removed from pFace before it and both of its loopuses are
                    // disposed. No new loop or face results, so rpNewLoop and rpNewFace stay null.
                    pFace.RemoveLoop(pInnerLInternal);
                    pInnerLInternal.GetLoopuses(out var pI, out var pJ);
                    pInnerLInternal.Dispose();
                    pI.Dispose();
                    pJ.Dispose();
                }
            }

            rpNewEdge = pNewEdge;

            // A new face exists only after a split. With MakeComposites, the pair is first
            // recorded as a composite face; in either case, pFace is then notified of the split.
            if (rpNewFace != null)
            {
                if (MakeComposites)
                {
                    SplitFace(pFace, rpNewFace);
                }

                pFace.SplitNotification(pFace, rpNewFace);
            }

            // The UV trim curves of pNewEdgeUse1 and pNewEdgeuse4 are set again with the zero
            // value held in dTol_B_UvCurveFrom45_10, after all topology changes above.
            if (pUVCurve != null)
            {
                pNewEdgeUse1.SetUVTrimCurve(pNewEdgeUse1.UVTrimCurve, dTol_B_UvCurveFrom45_10);
                pNewEdgeuse4.SetUVTrimCurve(pNewEdgeuse4.UVTrimCurve, dTol_B_UvCurveFrom45_10);
            }

            // Both end vertices recompute their tolerance once the new edge is attached to them.
            pStartVertex.UpdateTolerance();
            pEndVertex.UpdateTolerance();
        }
        #endregion
        /// <summary>
        /// Records newFace as split from origFace in a composite face. If the surface's owning face
        /// is some other face, it must be an IwCFace, and newFace is added to it; otherwise nothing
        /// is recorded and false is returned. If the owner is origFace itself or is missing, a new
        /// IwCFace of the two faces is added to this brep's list. Returns true whenever something
        /// was recorded.
        /// </summary>
        bool SplitFace(IwFace origFace, IwFace newFace)
        {
            IwFace splitHint = origFace?.Surface?.OwningFace;

            if (splitHint != null && splitHint != origFace)
            {
                if (splitHint is not IwCFace)
                {
                    return false;
                }
                IwCFace cface = (IwCFace)splitHint;

                cface.AddFace(newFace);
            }
            else
            {
                AddToCFaceListHead(new IwCFace(origFace, newFace));
            }
            return true;
        }

        /// <summary>
        /// Adds a wire edge between two vertices inside pRegion: two edgeuses and one new vertexuse
        /// per end, all hung on one shell. The two vertices' shells are merged first, so afterwards
        /// both ends share pStartShell. No curve is assigned. Example: for two isolated vertices,
        /// each alone in a vertex shell, the end shell is disposed, and the start shell's vertexuse
        /// is replaced by the new edge.
        /// </summary>
        public void MakeEdgeTopology(IwRegion pRegion, IwVertex pStartVertex, IwVertex pEndVertex
                                  ,out IwEdge rpNewEdge)
        {
            IwAssert.NotNull(pRegion);
            IwAssert.NotNull(pStartVertex);
            IwAssert.NotNull(pEndVertex);

            {
                IwEdge pNewEdge = new IwEdge();
                IwAssert.NotNull(pNewEdge);

                IwVertexuse pNewStartVertexUse = new IwVertexuse();
                IwAssert.NotNull(pNewStartVertexUse);

                IwVertexuse pNewEndVertexUse = new IwVertexuse();
                IwAssert.NotNull(pNewEndVertexUse);

                IwEdgeuse pNewEdgeuse1 = new IwEdgeuse();
                IwAssert.NotNull(pNewEdgeuse1);

                IwEdgeuse pNewEdgeuse2 = new IwEdgeuse();
                IwAssert.NotNull(pNewEdgeuse2);

                // Finally, we can get to business.  Grab shells for vertices.

                pStartVertex.GetShellInRegion(pRegion, out IwShell pStartShell);
                pEndVertex.GetShellInRegion(pRegion, out IwShell pEndShell);

                // If start is manifold and end is vertex-only, switch the shells around.
                if (pStartShell.IsVertexShell() && !pEndShell.IsVertexShell())
                {
                    IwShell pTmp = pEndShell;
                    pEndShell = pStartShell;
                    pStartShell = pTmp;
                }

                // If we have actually merged two shells...
                if (pStartShell != pEndShell)
                {
                    // If second shell is manifold shell, migrate its contents to this shell,
                    // then remove it from the region's shell list & delete.
                    if (!pEndShell.IsVertexShell())
                    {
                        // A non-vertex end shell hands its contents to the start shell. A vertex
                        // end shell only loses its single vertexuse, which is unlinked from its
                        // vertex and disposed. In both cases the end shell leaves its region's
                        // list and is disposed.
                        pEndShell.TransferChildrenTo(pStartShell, null);
                    }
                    else
                    {
                        IwVertexuse pDeadUse = pEndShell.Vertexuse;
                        pDeadUse.Vertex.VertexuseList.Remove(pDeadUse);
                        pEndShell.Vertexuse = null;
                        pDeadUse.Dispose();
                    }
                    pEndShell.Region.ShellList.Remove(pEndShell);
                    pEndShell.Dispose();
                }

                // Create new edge, vertexuse, edgeuse topology and assign topology while
                // updating shell pointers.

                AddToEdgeListHead(pNewEdge);

                pStartVertex.VertexuseList.PostInsert(pNewStartVertexUse);
                pEndVertex.VertexuseList.PostInsert(pNewEndVertexUse);

                pNewEdge.EdgeuseList.PreInsert(pNewEdgeuse1);
                pNewEdge.EdgeuseList.PostInsert(pNewEdgeuse2);

                // If middle, kill the dead vetex shell.
                if (pStartShell.IsVertexShell())
                {
                    // The start shell is still a vertex shell here when both ends were bare
                    // vertices, or when start and end shared that shell. It gives up its
                    // vertexuse, and pNewEdgeuse1 becomes the edgeuse it refers to.
                    IwVertexuse pDeadUse = pStartShell.Vertexuse;
                    pDeadUse.Vertex.VertexuseList.Remove(pDeadUse);
                    pStartShell.Vertexuse = null;
                    pDeadUse.Dispose();
                    pStartShell.Edgeuse = pNewEdgeuse1;
                }

                // Install backpointers from edgeuses to sorlu
                pNewEdgeuse1.m_tEdgeuseType = IwTopologyType.IwShell;
                // Both edgeuses belong directly to the shell rather than to a loopuse, and each
                // points to the vertexuse at its own end.
                pNewEdgeuse1.m_pSorLU = pStartShell;
                pNewEdgeuse2.m_tEdgeuseType = IwTopologyType.IwShell;
                pNewEdgeuse2.m_pSorLU = pStartShell;

                // Install manifoldedge facing to start.
                pNewEdgeuse1.m_pVU = pNewStartVertexUse;
                pNewStartVertexUse.m_tVertexuseType = IwTopologyType.IwEdgeuse;
                pNewStartVertexUse.m_pSorLUorEU = pNewEdgeuse1;

                pNewEdgeuse2.m_pVU = pNewEndVertexUse;
                pNewEndVertexUse.m_tVertexuseType = IwTopologyType.IwEdgeuse;
                pNewEndVertexUse.m_pSorLUorEU = pNewEdgeuse2;

                rpNewEdge = pNewEdge;
            }
        }

        /// <summary>
        /// Grows a wire edge from an existing vertex to a brand-new vertex added to this brep, in
        /// pStartVertex's shell within pRegion. It follows MakeEdgeTopology without the shell
        /// merge, since the new vertex has no shell of its own. No point is set on the new vertex
        /// here.
        /// </summary>
        public void MakeEdgeVertexTopology(IwRegion pRegion, IwVertex pStartVertex
                                          ,out IwEdge rpNewEdge, out IwVertex rpNewVertex)
        {
            IwAssert.NotNull(pRegion);
            IwAssert.NotNull(pStartVertex);

            {
                IwVertex pNewVertex = new IwVertex();
                IwAssert.NotNull(pNewVertex);

                IwEdge pNewEdge = new IwEdge();
                IwAssert.NotNull(pNewEdge);

                IwVertexuse pNewStartVertexUse = new IwVertexuse();
                IwAssert.NotNull(pNewStartVertexUse);

                IwVertexuse pNewEndVertexUse = new IwVertexuse();
                IwAssert.NotNull(pNewEndVertexUse);

                IwEdgeuse pNewEdgeuse1 = new IwEdgeuse();
                IwAssert.NotNull(pNewEdgeuse1);

                IwEdgeuse pNewEdgeuse2 = new IwEdgeuse();
                IwAssert.NotNull(pNewEdgeuse2);

                // Grab the shell for the start vertex.
                pStartVertex.GetShellInRegion(pRegion, out IwShell pStartShell);

                // Add the new vertex and edge to the lists and link them up.

                AddToVertexListHead(pNewVertex);
                AddToEdgeListHead(pNewEdge);

                pStartVertex.VertexuseList.PostInsert(pNewStartVertexUse);
                pNewVertex.VertexuseList.PostInsert(pNewEndVertexUse);

                pNewEdge.EdgeuseList.PreInsert(pNewEdgeuse1);
                pNewEdge.EdgeuseList.PostInsert(pNewEdgeuse2);

                // If middle, kill the dead vetex shell.
                if (pStartShell.IsVertexShell())
                {
                    // This is the same conversion as in MakeEdgeTopology: a start vertex alone in
                    // its shell stops being a vertex shell, and the shell then refers to
                    // pNewEdgeuse1.
                    IwVertexuse pDeadUse = pStartShell.Vertexuse;
                    pDeadUse.Vertex.VertexuseList.Remove(pDeadUse);
                    pStartShell.Vertexuse = null;
                    pDeadUse.Dispose();
                    pStartShell.Edgeuse = pNewEdgeuse1;
                }

                // Install backpointers from edgeuses to sorlu
                pNewEdgeuse1.m_tEdgeuseType = IwTopologyType.IwShell;
                pNewEdgeuse1.m_pSorLU = pStartShell;
                pNewEdgeuse2.m_tEdgeuseType = IwTopologyType.IwShell;
                pNewEdgeuse2.m_pSorLU = pStartShell;

                // Install manifoldedge facing to start.
                pNewEdgeuse1.m_pVU = pNewStartVertexUse;
                pNewStartVertexUse.m_tVertexuseType = IwTopologyType.IwEdgeuse;
                pNewStartVertexUse.m_pSorLUorEU = pNewEdgeuse1;

                pNewEdgeuse2.m_pVU = pNewEndVertexUse;
                pNewEndVertexUse.m_tVertexuseType = IwTopologyType.IwEdgeuse;
                pNewEndVertexUse.m_pSorLUorEU = pNewEdgeuse2;

                rpNewEdge = pNewEdge;
                rpNewVertex = pNewVertex;
            }
        }

        /// <summary>
        /// Looks in rEdges for the first edge that joins pV1 and pV2 and lies on pCurve.
        /// Coincidence is tested at one point only: the edge curve at Evaluate(0.5) of its interval
        /// is dropped onto pCurve over its natural interval. The drop tolerance is d3dTolerance
        /// plus the edge's tolerance, for example 0.01 + 0.001 = 0.011. On a match, the method
        /// reports the index, the deviation and whether the two tangents agree, then returns.
        /// </summary>
        public void my_find_coin_edge(IwVertex pV1, IwVertex pV2, IwCurve pCurve,
                               double d3dTolerance, List<IwEdge> rEdges, out bool rbFound, out bool rbIsGeometrySameOrient,
                               out int rlFoundIndex, out double rdMaxDeviation)
        {
            // Defaults when nothing matches: rbFound is false, the index is 0 and same orientation
            // is true. The deviation starts at a large negative value, so the first real deviation
            // replaces it.
            rbFound = false;
            rdMaxDeviation = -1.7976931348623158e+307;
            rlFoundIndex = 0;
            rbIsGeometrySameOrient = true;

            int iNumEdges = rEdges.Count;
            for (int i = 0; i < iNumEdges; i++)
            {
                IwEdge pEdTest = rEdges[i];
                // An edge qualifies when its endpoints are pV1 and pV2 in either order. Edges with
                // other endpoints are skipped without any geometric test.
                if ((pEdTest.Vertex == pV1 && pEdTest.GetOtherVertex(pV1) == pV2) ||
                        (pEdTest.Vertex == pV2 && pEdTest.GetOtherVertex(pV2) == pV1))
                {
                    double dTol = d3dTolerance + pEdTest.Tolerance;
                    IwCurve pCurveOnEdge = pEdTest.Curve;
                    IwAssert.NotNull(pCurveOnEdge);
                    IwExtent1d oEdInt = pEdTest.Interval;

                    pCurveOnEdge.EvaluatePoint(oEdInt.Evaluate(0.5), out IwVector3d oPtOnCurve);
                    pCurve.DropPoint(pCurve.NaturalInterval, oPtOnCurve, null, dTol, null, out bool drop_result, out double dDropPar, out double dDeviation);
                    
                    // Because the loop returns at the first successful drop, rdMaxDeviation holds
                    // only that one edge's deviation.
                    if (drop_result)
                    {
                        if (dDeviation > rdMaxDeviation)
                            rdMaxDeviation = dDeviation;

                        rbFound = true;
                        rlFoundIndex = i;

                        pCurve.Evaluate1st(dDropPar, true, out IwVector3d p1CurvePt, out IwVector3d p1d1);
                        pCurveOnEdge.Evaluate1st(oEdInt.Evaluate(0.5), true, out IwVector3d p2CurvePt, out IwVector3d p2d1);

                        // Orientation is the sign of the dot product of the two first derivatives:
                        // pCurve's at the dropped parameter and the edge curve's at the sampled
                        // point. A zero or negative product, as with perpendicular tangents,
                        // counts as opposite.
                        if (p1d1.Dot(p2d1) > 0)
                            rbIsGeometrySameOrient = true;
                        else
                            rbIsGeometrySameOrient = false;

                        return;
                    }
                }
            }

        }
    }
}
