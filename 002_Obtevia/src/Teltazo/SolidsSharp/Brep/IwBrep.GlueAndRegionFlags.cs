/*
 * Merges coincident pieces of a boundary-representation model: two edges into one, or two vertices
 * into one. It also labels regions as void or not, compares two models, tests for a manifold
 * solid, and finds which region a curve enters near a point on the model. The edge gluers move
 * edgeuse pairs from the edge being deleted onto the surviving edge and raise the survivor's
 * tolerance to cover the gap. GlueEdgesGeneral then merges shells that meet across the glued edge
 * and may test whether a face now closes off a new region. GlueVertices moves vertexuses onto the
 * surviving vertex and merges the two vertices' shells in a region they share. LocalCurveSector
 * uses the two static vote helpers to pick the region that most uses of a vertex point to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep : IwAObject
    {
        /// <summary>
        /// Moves only the primary edgeuse of pEdgeToDelete and its mate, so the deleted edge is
        /// expected to be lamina; GlueEdgesGeneral handles edges with any number of uses. If an end
        /// of the surviving edge is not an end of the deleted edge, it reports the problem and
        /// returns before opening any edit scope.
        /// </summary>
        public void GlueEdges(
            IwEdge pSurvivingEdge,
            IwOrientationType eRelativeOrientation,
            double dEdgeGap,
            IwEdge pEdgeToDelete
        )
        {
            var seStartVertex = pSurvivingEdge.Vertex;
            var seEndVertex = pSurvivingEdge.GetOtherVertex(seStartVertex);
            var deStartVertex = pEdgeToDelete.Vertex;
            var deEndVertex = pEdgeToDelete.GetOtherVertex(deStartVertex);

            // The end order is not checked, so edges that share both vertices but run in opposite
            // directions pass both tests.
            if (seStartVertex != deStartVertex && seStartVertex != deEndVertex) 
            {
                IwAssert.Message("Problem in GlueEdges");
                return;
            }

            if (seEndVertex != deStartVertex && seEndVertex != deEndVertex)
            {
                IwAssert.Message("Problem in GlueEdges");
                return;
            }

            if (!pEdgeToDelete.IsLamina())
                IwAssert.Fails();

            // Both edit scopes stay open until the method returns, which is after the deleted edge
            // has been disposed.
            using var scoper1 = new IwAObject.EditScoper(this, false);
            using var scoper2 = new IwAObject.EditScoper(pSurvivingEdge, false);

            //Notify
            pEdgeToDelete.MergeNotification((IwAObject)pSurvivingEdge);
            // Each face that uses the deleted edge gets an edit scope that is opened and closed at
            // once; none of these faces is changed in the loop body.
            foreach (var pEdgeUseFace in pEdgeToDelete.EnumerateFaces()) 
            {
                //Notify
                using var scoper3 = new IwAObject.EditScoper(pEdgeUseFace, false);
            }

            IwAssert.IsTrue(seStartVertex == deStartVertex || seStartVertex == deEndVertex);
            IwAssert.IsTrue(seEndVertex == deStartVertex || seEndVertex == deEndVertex);

            var oPrimaryEdgeuse = pEdgeToDelete.PrimaryEdgeuse;
            var oMateEdgeuse = oPrimaryEdgeuse.Mate;

            // Both moved uses leave without a UV trim curve.
            if (oPrimaryEdgeuse.UVTrimCurvePointer != null)
                oPrimaryEdgeuse.SetUVTrimCurvePointer(null);

            if (oMateEdgeuse.UVTrimCurvePointer != null)
                oMateEdgeuse.SetUVTrimCurvePointer(null);

            // For a lamina edge, removing this one pair leaves the deleted edge with no uses
            // before it is disposed.
            pEdgeToDelete.EdgeuseList.Remove(oPrimaryEdgeuse);
            pEdgeToDelete.EdgeuseList.Remove(oMateEdgeuse);

            // When the two edges run opposite ways, the pair trades orientations so that each use
            // is expressed against the surviving edge's direction.
            if ( eRelativeOrientation == IwOrientationType.OppositeOrientation )
            {
                var eSwap = oPrimaryEdgeuse.Orientation;
                oPrimaryEdgeuse.SetOrientation(oMateEdgeuse.Orientation);
                oMateEdgeuse.SetOrientation(eSwap);
            }

            // The moved pair is inserted next to the survivor's primary edgeuse.
            pSurvivingEdge.AddOrientedEUPair(
                oPrimaryEdgeuse,
                oMateEdgeuse,
                pSurvivingEdge.PrimaryEdgeuse
            );

            var dDeletedTol = pEdgeToDelete.Tolerance;
            // The new tolerance is the gap plus the larger old tolerance, and at least twice the
            // gap. Example: gap 0.01, deleted 0.001, surviving 0.002 gives 0.012, which is raised
            // to 0.02.
            var dNewTol = dEdgeGap + Math.Max(dDeletedTol, pSurvivingEdge.Tolerance);

            if (dNewTol < dEdgeGap * 2.0)
                dNewTol = dEdgeGap * 2.0;

            // The tolerance is only raised when the increase is more than 10%. A survivor at 0.02
            // stays at 0.02 for a new value of 0.021, because 0.021 is below 0.022.
            if (dNewTol > pSurvivingEdge.Tolerance * 1.1)
            {
                //Notify
                pSurvivingEdge.Tolerance = dNewTol;
            }

            pEdgeToDelete.Dispose();
        }

        /// <summary>
        /// Runs a breadth-first walk from the infinite region across faces and alternates the flag
        /// by layer. The infinite region is void, regions one face away are not void, regions two
        /// faces away are void again, and so on. Each region is labelled once, at the first layer
        /// that reaches it.
        /// </summary>
        public void PropigateIsVoidRegionFlags()
        {
            // Regions go into the visited set when they are queued, not when they are processed,
            // so a region reachable from two regions in one layer is queued once.
            var oVisitedRegions = new HashSet<IwRegion>();
            var oProcessRegions = new List<IwRegion>();
            var oNextIterationRegions = new List<IwRegion>();
            bool bSetIsVoidRegionFlag = true;

            oProcessRegions.Add(InfiniteRegion);
            oVisitedRegions.Add(InfiniteRegion);

            var oFaceuses = new List<IwFaceuse>();

            while (oProcessRegions.Count > 0)
            {
                oNextIterationRegions.Clear();

                foreach (var pProcessRegion in oProcessRegions)
                {
                    pProcessRegion.IsVoidRegion = bSetIsVoidRegionFlag;
                    foreach (var pShell in pProcessRegion.GetShells())
                    {
                        //GetFaceuses
                        pShell.GetFaceuses(oFaceuses);
                        foreach (var pFaceUse in oFaceuses)
                        {
                            // The mate faceuse lies on the other side of the face, so its shell's
                            // region is the region adjacent across that face.
                            var oRegion = pFaceUse.m_pFUMate.Shell.Region;
                            if (oVisitedRegions.Contains(oRegion))
                                continue;

                            oVisitedRegions.Add(oRegion);
                            oNextIterationRegions.Add(oRegion);
                        }
                    }
                }

                oProcessRegions.Clear();
                oProcessRegions.AddRange(oNextIterationRegions);
                // The flag flips once per layer, after all regions of that layer have been set.
                bSetIsVoidRegionFlag = !bSetIsVoidRegionFlag;
            }
        }

        /// <summary>
        /// General form of GlueEdges for edges with any number of edgeuse pairs. Pairs are moved
        /// one at a time from the end of the deleted edge's use list, and each is placed in the
        /// radial sector chosen by FindRadialSector or by orientation. The method then merges
        /// shells that meet across the glued edge, deletes faces bounded only by this edge if the
        /// result is non-manifold, and may test whether a face now splits a region.
        /// </summary>
        public void GlueEdgesGeneral
        (
            IwEdge pSurvivingEdgeArg,
            IwOrientationType eRelativeOrientation,
            double dEdgeGap,
            bool bDoRegionNesting,
            IwEdge pEdgeToDeleteArg
        )
        {
            using var scoper1 = new IwAObject.EditScoper(this, false);
            using var scoper2 = new IwAObject.EditScoper(pSurvivingEdgeArg, false);

            //Notify
            pEdgeToDeleteArg.MergeNotification((IwAObject)pSurvivingEdgeArg);

            // A wire edge that is being deleted carries no face uses to move, so it is simply
            // deleted and no gluing takes place.
            if (pEdgeToDeleteArg.IsWire())
            {
                DeleteEdge(pEdgeToDeleteArg, false);
                return;
            }

            var edgeUsesToMove = new List<IwEdgeuse>();
            var edgeuses = new List<IwEdgeuse>();
            var faces = new List<IwFace>();
            var poMovedEdgeuses = new List<IwEdgeuse>();
            var survivingEdgeuses = new List<IwEdgeuse>();

            //Notify
            foreach (var pEdgeUseFace in pEdgeToDeleteArg.EnumerateFaces()) 
            {
                //Notify
                using var scoper3 = new IwAObject.EditScoper(pEdgeUseFace, false);
            }

            var survivingCurve = pSurvivingEdgeArg.Curve;
            var edgeToDeleteCurve = pEdgeToDeleteArg.Curve;

            bool survEdgeShouldBeTrimmed = false;

            // The UV trim curves are kept only if both edges are lamina, the gap is tiny, the
            // natural interval lengths match within 1e-5 and both primary UV trim curves are
            // lines. With a surviving tolerance of 0.001, the gap must be below 5e-5.
            if (dEdgeGap < pSurvivingEdgeArg.Tolerance / 20.0 &&
                pSurvivingEdgeArg.IsLamina() &&
                pEdgeToDeleteArg.IsLamina())
            {
                double uSurv = survivingCurve.NaturalInterval.Length;
                double uDel = edgeToDeleteCurve.NaturalInterval.Length;

                if (Math.Abs(uSurv - uDel) < 1e-5)
                {
                    var survUVCrv = pSurvivingEdgeArg.PrimaryEdgeuse.UVTrimCurve;
                    var delUVCrv = pEdgeToDeleteArg.PrimaryEdgeuse.UVTrimCurve;

                    if (survUVCrv is IwLine && delUVCrv is IwLine)
                    {
                        survEdgeShouldBeTrimmed = true;
                        var survivingInterval = survUVCrv.NaturalInterval;

                        // Reversing before the interval is edited makes the deleted curve's
                        // direction and parameter range match the surviving line.
                        if (eRelativeOrientation == IwOrientationType.OppositeOrientation)
                        {
                            delUVCrv.ReverseParameterization();
                        }

                        delUVCrv.EditParameterization(survivingInterval);
                    }
                }
            }

            // Second way to keep the trim curves: the edges have the same orientation and the same
            // interval, the curves nearly coincide over the whole span, and they agree at one
            // interior parameter.
            if (eRelativeOrientation == IwOrientationType.SameOrientation)
            {
                var si = pSurvivingEdgeArg.Interval;
                var mi = pEdgeToDeleteArg.Interval;

                if (IwMath.AreSame(si.Min, mi.Min) && IwMath.AreSame(si.Max, mi.Max))
                {
                    double dTol = pSurvivingEdgeArg.Tolerance / 100.0;
                    survivingCurve.CurveMaxDistanceBetween(
                        survivingCurve.NaturalInterval,
                        edgeToDeleteCurve,
                        edgeToDeleteCurve.NaturalInterval.Min,
                        edgeToDeleteCurve.NaturalInterval.Max,
                        4,
                        dTol,
                        out double dMaxDis
                    );

                    // The sampled maximum distance must be below 1/1000 of the tolerance. For a
                    // tolerance of 0.001 that is 1e-6.
                    if (dMaxDis < pSurvivingEdgeArg.Tolerance / 1000.0)
                    {
                        double dMid = si.Evaluate(0.45678); //random param
                        survivingCurve.EvaluatePoint(dMid, out IwVector3d p1);
                        edgeToDeleteCurve.EvaluatePoint(dMid, out IwVector3d p2);
                        // The point-match threshold scales with coordinate size. If the largest
                        // coordinate of p1 is 100, then d is 1.01e-8.
                        double d = 1e-10 * (1.0 + p1.MaxDimension);
                        if (p1.DistanceBetween(p2) < d)
                            survEdgeShouldBeTrimmed = true;
                    }
                }
            }

            var survStart = pSurvivingEdgeArg.StartVertex;
            var survEnd = pSurvivingEdgeArg.GetOtherVertex(survStart);
            var dropStart = pEdgeToDeleteArg.StartVertex;
            var dropEnd = pEdgeToDeleteArg.GetOtherVertex(dropStart);

            // Both ends of the surviving edge must be ends of the deleted edge; the order of the
            // ends is not checked.
            bool directConsistent = survStart == dropStart || survStart == dropEnd;
            bool directEndConsistent = survEnd == dropStart || survEnd == dropEnd;

            if (!directConsistent || !directEndConsistent)
                IwAssert.Fails();

            // Captured before any use is moved, because moving the first pair makes the survivor a
            // non-wire edge.
            bool bSurvivingEdgeIsWire = pSurvivingEdgeArg.IsWire();

            // Edgeuses are handled as consecutive (use, mate) pairs at indices i-1 and i, walking
            // backwards from the end of the list.
            pEdgeToDeleteArg.GetEdgeuses(edgeUsesToMove);
            int euseCount = edgeUsesToMove.Count;

            // need to determine the region for each edgeuse before we start gluing
            if (bDoRegionNesting)
            {
                // This pass runs FindRadialSector for every pair while all pairs are still on the
                // deleted edge. It asserts that a sector was found for each pair and keeps none of
                // the results.
                for (int i = euseCount - 1; i >= 0; i -= 2)
                {
                    var pFrom = edgeUsesToMove[i - 1];
                    var pFromVU = pFrom.Vertexuse;
                    var pFromV = pFromVU.Vertex;
                    var pToV = pEdgeToDeleteArg.GetOtherVertex(pFromV);
                    var pTo = pSurvivingEdgeArg.PrimaryEdgeuse;
                    var pToVU = pTo.Vertexuse;
                    var toV = pToVU.Vertex;

                    IwOrientationType eUseV1;
                    // When both ends of the deleted edge are the same vertex, the vertex cannot
                    // tell direction. The start direction and the reversed end direction of pFrom
                    // are then compared as unit vectors against the survivor's start direction,
                    // and the closer one decides the orientation.
                    if (pFromV == pToV)
                    {
                        var oV1 = new IwVector3d();
                        var notused3 = new IwVector3d();
                        var oV2 = new IwVector3d();
                        pFrom.NormalizedEvaluate(0.0, false, ref oV1, ref notused3);
                        pFrom.NormalizedEvaluate(1.0, false, ref oV1, ref oV2);

                        oV2 = -oV2;
                        var oV3 = new IwVector3d();
                        pTo.NormalizedEvaluate(0.0, false, ref oV1, ref oV3);

                        notused3.Unitize();
                        oV2.Unitize();
                        oV3.Unitize();

                        if (notused3.Dot(oV3) > oV2.Dot(oV3))
                            eUseV1 = pTo.Orientation;
                        else
                            eUseV1 = IwMath.ReverseOrientation(pTo.Orientation);
                    }
                    else if (toV == pFromV)
                    {
                        // pFrom starts where the survivor's primary edgeuse starts, so it takes
                        // that use's orientation; otherwise it takes the reverse.
                        eUseV1 = pTo.Orientation;
                    }
                    else
                    {
                        eUseV1 = IwMath.ReverseOrientation(pTo.Orientation);
                    }

                    IwRegion pNestingHint = null;
                    IwEdgeuse? edgeuseOut = null;
                    IwFaceuse? faceuseOut = null;
                    var result = pSurvivingEdgeArg.FindRadialSector
                    (
                        pFrom,
                        pNestingHint,
                        eUseV1,
                        out edgeuseOut,
                        out faceuseOut,
                        null // pVisitedShells
                    );

                    if (result != IwStatus.Success)
                        IwAssert.Fails();

                    if (edgeuseOut == null)
                        IwAssert.Fails();
                }
            }

            IwFaceuse FaceToCheckForSplit = null;

            IwOrientationType eUseV;

            // Main loop over the same pairs, in the same order and with the same orientation
            // choice as the pre-pass.
            for (int i = euseCount - 1; i >= 0; i -= 2)
            {
                IwEdgeuse pFrom = edgeUsesToMove[i - 1];
                IwEdgeuse pFromMate = edgeUsesToMove[i];
                var pFromVU = pFrom.Vertexuse;
                var pFromV = pFromVU.Vertex;
                var pToV = pEdgeToDeleteArg.GetOtherVertex(pFromV);
                var pTo = pSurvivingEdgeArg.PrimaryEdgeuse;
                var pToVU = pTo.Vertexuse;
                var toV = pToVU.Vertex;

                // Same closed-edge direction test as in the pre-pass: whichever of the start
                // direction or the reversed end direction has the larger dot product with pTo's
                // start direction wins.
                if (pFromV == pToV)
                {
                    var notused1 = new IwVector3d();
                    var notused3 = new IwVector3d();
                    var notused5 = new IwVector3d();
                    pFrom.NormalizedEvaluate(0.0, false, ref notused1, ref notused3);
                    pFrom.NormalizedEvaluate(1.0, false, ref notused1, ref notused5);
                    notused5 = -notused5;
                    var notused10 = new IwVector3d();
                    pTo.NormalizedEvaluate(0.0, false, ref notused1, ref notused10);

                    notused3.Unitize();
                    notused5.Unitize();
                    notused10.Unitize();

                    if (notused3.Dot(notused10) > notused5.Dot(notused10))
                        eUseV = pTo.Orientation;
                    else
                        eUseV = IwMath.ReverseOrientation(pTo.Orientation);
                }
                else if (toV == pFromV)
                {
                    eUseV = pTo.Orientation;
                }
                else
                {
                    eUseV = IwMath.ReverseOrientation(pTo.Orientation);
                }

                IwRegion? pNestingHint = null;
                IwEdgeuse? pEdgeUseOut = null;
                IwFaceuse? pFaceUseOut = null;
                if (bDoRegionNesting)
                {
                    var result = pSurvivingEdgeArg.FindRadialSector
                    (
                        pFrom,
                        pNestingHint,
                        eUseV,
                        out pEdgeUseOut,
                        out pFaceUseOut,
                        null // pVisitedShells
                    );

                    if (result != IwStatus.Success)
                        IwAssert.Fails();

                    if (pEdgeUseOut == null)
                        IwAssert.Fails();
                }

                // Without region nesting no sector is searched. The target becomes the survivor's
                // primary edgeuse or its mate, whichever matches pFrom's orientation for
                // SameOrientation or opposes it otherwise.
                if (pEdgeUseOut == null && pFaceUseOut == null)
                {
                    //try again and ignore orientation
                    pEdgeUseOut = pSurvivingEdgeArg.PrimaryEdgeuse;
                    if (eUseV == IwOrientationType.SameOrientation)
                    {
                        if (pEdgeUseOut.Orientation != pFrom.Orientation)
                            pEdgeUseOut = pEdgeUseOut.Mate;
                    }
                    else
                    {
                        if (pEdgeUseOut.Orientation == pFrom.Orientation)
                            pEdgeUseOut = pEdgeUseOut.Mate;
                    }
                }

                // The use that goes next to pEdgeUseOut must be in the same region. If only the
                // mate is, the two are swapped and the vertex data is recomputed; if neither is,
                // an assertion fails.
                var pRegion = pEdgeUseOut!.Shell!.Region;
                if (pFrom.Shell.Region != pRegion)
                {
                    if (pFromMate.Shell.Region == pRegion)
                    {
                        //swap
                        pFromMate = edgeUsesToMove[i - 1];
                        pFrom = edgeUsesToMove[i];
                        pFromVU = pFrom.Vertexuse;
                        pFromV = pFromVU.Vertex;
                        pToV = pEdgeToDeleteArg.GetOtherVertex(pFromV);
                    }
                    else
                        IwAssert.Fails();
                }

                // Unless one of the trim tests above passed, the moved uses lose their UV trim
                // curves.
                if (!survEdgeShouldBeTrimmed)
                {
                    pFrom.SetUVTrimCurve(null, 0.0);
                    pFromMate.SetUVTrimCurve(null, 0.0);
                }
                pEdgeToDeleteArg.EdgeuseList.Remove(pFrom);
                pEdgeToDeleteArg.EdgeuseList.Remove(pFromMate);

                // When gluing within one shell, a loop edgeuse whose mate is in the same shell may
                // now close a face off. That face is recorded for the region split test at the
                // end, and a later pair overwrites an earlier one.
                if (pFrom.Shell == pEdgeUseOut.Shell)
                {
                    //if faceuse and loopuse are in the face
                    if (pEdgeUseOut!.IsLoopEdgeuse() && pEdgeUseOut.Shell == pEdgeUseOut.Mate.Shell)
                        FaceToCheckForSplit = pEdgeUseOut.Faceuse;
                    else if (pFrom.IsLoopEdgeuse() && pFrom.Shell == pFromMate.Shell)
                        FaceToCheckForSplit = pFrom.Faceuse;
                }

                if (eRelativeOrientation == IwOrientationType.OppositeOrientation)
                {
                    var eSwap = pFrom.Orientation;
                    pFrom.SetOrientation(pFromMate.Orientation);
                    pFromMate.SetOrientation(eSwap);
                }

                // The survivor's uses are listed before the new pair is added, so the wire cleanup
                // below removes only the original wire uses.
                pSurvivingEdgeArg.GetEdgeuses(edgeuses);
                pSurvivingEdgeArg.AddOrientedEUPair(pFrom, pFromMate, pEdgeUseOut);

                // A wire survivor's original uses and their vertexuses are removed once the first
                // face pair arrives; clearing the flag stops this from happening again.
                if (bSurvivingEdgeIsWire)
                {
                    for (int k = 0; k < edgeuses.Count; k++)
                    {
                        var pEdgeUse = edgeuses[k];
                        pSurvivingEdgeArg.EdgeuseList.Remove(pEdgeUse);
                        var pVertexUse = pEdgeUse.Vertexuse;
                        pVertexUse.Vertex.VertexuseList.Remove(pVertexUse);
                        pVertexUse.Dispose();
                        pEdgeUse.Dispose();
                    }
                    bSurvivingEdgeIsWire = false;
                }

                // Same tolerance rule as GlueEdges, applied after each moved pair.
                double dDeletedTol = pEdgeToDeleteArg.Tolerance;
                double dNewTol = dEdgeGap + Math.Max(dDeletedTol, pSurvivingEdgeArg.Tolerance);
                if (dNewTol < dEdgeGap * 2.0)
                    dNewTol = dEdgeGap * 2.0;
                if (dNewTol > pSurvivingEdgeArg.Tolerance * 1.1)
                {
                    //Notify
                    pSurvivingEdgeArg.Tolerance = dNewTol;
                }

                //remove edge from edgelist if it has 0 uses left
                pEdgeToDeleteArg.GetEdgeuses(poMovedEdgeuses);
                // The deleted edge is unlinked and disposed once its last pair has moved, which is
                // normally after the final iteration.
                if (poMovedEdgeuses.Count == 0)
                {
                    RemoveFromEdgeListHead(pEdgeToDeleteArg);
                    pEdgeToDeleteArg.Dispose();
                }
            }

            //Check for multiple shells not in the same region
            pSurvivingEdgeArg.GetEdgeuses(survivingEdgeuses);
            // For each surviving use, if its shell differs from its radial neighbour's shell, the
            // two shells are passed to RemoveShell and the use's shell is then removed from its
            // region and disposed.
            for (int i = 0; i < survivingEdgeuses.Count; i++)
            {
                var pEdgeUse = survivingEdgeuses[i];
                var pRadEdgeUse = pEdgeUse.Radial;
                if (!survEdgeShouldBeTrimmed)
                    pEdgeUse.SetUVTrimCurve(null, 0.0);
                var pEdgeUseShell = pEdgeUse.Shell;
                var pMateEdgeUseShell = pRadEdgeUse.Shell;
                if (pEdgeUseShell == pMateEdgeUseShell)
                    continue;

                new Performance.IwTopologyTraverser().RemoveShell(pEdgeUseShell, pMateEdgeUseShell);
                pEdgeUseShell.Region.ShellList.Remove(pEdgeUseShell);
                pEdgeUseShell.Dispose();
            }

            // For a non-manifold result, any face that uses this edge and has exactly one edge in
            // total is deleted.
            if (!pSurvivingEdgeArg.IsManifold())
            {
                var oFaces = new List<IwFace>();
                var oEdges = new List<IwEdge>();
                pSurvivingEdgeArg.GetFaces(oFaces);
                foreach (var pFace in oFaces)
                {
                    pFace.GetEdges(oEdges);
                    if (oEdges.Count == 1)
                        DeleteFaceAdvanced(pFace, true);
                }
            }

            // The split test runs only with region nesting. Any exception it throws is turned into
            // a message, so gluing still completes.
            if (FaceToCheckForSplit != null && bDoRegionNesting)
            {
                try
                {
                    TestClosureSplitRegion(true, FaceToCheckForSplit, out _, out _);
                }
                catch
                {
                    IwAssert.Message("Possible Problem");
                }
            }
        }

        /// <summary>
        /// Merges pVertexToDelete into pSurvivingVertex. It gives up when either vertex is
        /// disposed, when both are the same vertex, or when they share no region. Vertexuses move
        /// to the survivor, and the two shells in the shared region are merged, so the smaller
        /// shell goes away.
        /// </summary>
        public void GlueVertices(IwVertex pSurvivingVertex, IwVertex pVertexToDelete, List<IwEdge>? pOptWireEdgesInBrep)
        {
            if (pSurvivingVertex.IsDisposed || pVertexToDelete.IsDisposed)
            {
                IwAssert.Fails();
                return;
            }

            // Gluing a vertex to itself does nothing; this return happens before any edit scope is
            // opened.
            if (pSurvivingVertex == pVertexToDelete)
                return;

            using var scoper = new IwAObject.EditScoper(this, false);
            using var scoper2 = new IwAObject.EditScoper(pSurvivingVertex, false);

            //Notify
            pVertexToDelete.MergeNotification((IwAObject)pSurvivingVertex);

            var poFaces = new List<IwFace>();

            foreach (var pVertexUseFace in pVertexToDelete.EnumerateFaces())
            {
                using var scoper3 = new IwAObject.EditScoper(pVertexUseFace, false);
            }

            IwVector3d oMyLocation = pSurvivingVertex.Point;
            IwVector3d oDropLocation = pVertexToDelete.Point;
            double dDistance = oMyLocation.DistanceBetween(oDropLocation);

            var poRegions = new List<IwRegion>();
            pVertexToDelete.GetRegions(poRegions);
            // A deleted vertex with no regions leaves nothing to glue. The return happens inside
            // the edit scopes, so the merge notification has already been sent.
            if (poRegions.Count == 0)
                return; // nothing to glue

            // find the region that lets us glue them together
            IwRegion? pRegionToGlue = null;
            //! NOTE: prefer the Infinity Region as it may better describe the topology
            foreach (var pRegion in pSurvivingVertex.EnumerateRegions())
            {
                if (!poRegions.Contains(pRegion))
                {
                    continue;
                }

                // Only regions shared by both vertices count. The infinite region replaces any
                // earlier choice, and a second shared region that is not infinite, found while the
                // choice is also not infinite, triggers an assertion.
                if (pRegionToGlue != null)
                {
                    if (pRegion == InfiniteRegion)
                    {
                        pRegionToGlue = pRegion;
                    }
                    else if (pRegionToGlue != InfiniteRegion)
                    {
                        IwAssert.Fails();
                    }
                }
                else
                {
                    pRegionToGlue = pRegion;
                }
            }
            if (pRegionToGlue == null) 
            {
                return;
            }

            // obtain the shells to glue to
            pSurvivingVertex.GetShellInRegion(pRegionToGlue, out var pShellToGlueTo);
            pVertexToDelete.GetShellInRegion(pRegionToGlue, out var pShellToBeGluedTo);

            // want to make the smaller shell go away
            if (pShellToGlueTo.ListCount < pShellToBeGluedTo.ListCount)
            {
                // Shells are ordered by ListCount, so the shell with fewer items is the one folded
                // into the other.
                var pTemp = pShellToBeGluedTo;
                pShellToBeGluedTo = pShellToGlueTo;
                pShellToGlueTo = pTemp;
            }

            // The surviving tolerance must cover the distance moved. Example: distance 0.003 plus
            // a deleted tolerance of 0.001 gives 0.004, which is used if it is greater than the
            // survivor's tolerance.
            double dNewTol = dDistance + pVertexToDelete.Tolerance;
            if (dNewTol > pSurvivingVertex.Tolerance)
            {
                //Notify
                pSurvivingVertex.Tolerance = dNewTol;
            }

            // A vertex that forms its own shell is deleted outright, and no shells are merged.
            if (pVertexToDelete.IsShellVertex()) //delete the shell to be glued to
            {
                DeleteVertex(pVertexToDelete, false);
                // just to be safe
                pShellToBeGluedTo = null!;
            }
            else
            {
                // A surviving vertex that forms its own vertex shell loses that shell and its only
                // vertexuse. pShellToGlueTo becomes null, so the shell merge below is skipped.
                if (pSurvivingVertex.IsShellVertex()) //first remove the shell containing the surviving vertex
                {
                    var pSurvVU = pSurvivingVertex.PrimaryVertexuse;
                    var pShellContainingSurvVU = (IwShell)pSurvVU.m_pSorLUorEU!;
                    if (pShellContainingSurvVU.IsVertexShell() && pShellContainingSurvVU.Vertexuse == pSurvVU)
                    {
                        pShellContainingSurvVU.Region.ShellList.Remove(pShellContainingSurvVU);
                        pShellContainingSurvVU.Dispose();
                        pShellToGlueTo = null;
                    }
                    else
                    {
                        IwAssert.Fails();
                    }

                    pSurvivingVertex.VertexuseList.Remove(pSurvVU);
                    pSurvVU.Dispose();
                }

                var dropVertexuses = new List<IwVertexuse>();
                pVertexToDelete.GetVertexuses(dropVertexuses);

                // Every use of the deleted vertex is moved to the survivor, so topology that
                // referred to the dropped vertex now reaches the survivor.
                for (int i = 0; i < dropVertexuses.Count; i++)
                {
                    var pDropVU = dropVertexuses[i];
                    pVertexToDelete.VertexuseList.Remove(pDropVU);
                    pSurvivingVertex.VertexuseList.PostInsert(pDropVU);
                }

                //delete vertex from vertexlist
                RemoveFromVertexListHead(pVertexToDelete);

                pVertexToDelete.Dispose();

                // The two shells are merged only when both still exist and differ. A vertex shell
                // just drops its vertexuse; other shells pass their children to the target along
                // with the optional wire-edge list.
                if (pShellToGlueTo != null && pShellToBeGluedTo != null && pShellToGlueTo != pShellToBeGluedTo)
                {
                    if (pShellToBeGluedTo.IsVertexShell()) //always delete a vertex shell
                    {
                        var pVU = pShellToBeGluedTo.Vertexuse;
                        pVU.Vertex.VertexuseList.Remove(pVU);
                        pShellToBeGluedTo.Vertexuse = null;
                        pVU.Dispose();
                    }
                    else
                    {
                        pShellToBeGluedTo.TransferChildrenTo(pShellToGlueTo, pOptWireEdgesInBrep);
                    }

                    pShellToBeGluedTo.Region.ShellList.Remove(pShellToBeGluedTo);
                    pShellToBeGluedTo.Dispose();
                }
            }
        }

        /// <summary>
        /// Returns true on the first empty shell found in any region.
        /// </summary>
        public bool HasEmptyShells()
        {
            foreach (var pRegion in GetRegions())
            {
                foreach (var pShell in pRegion.EnumerateShells())
                {
                    if (pShell.IsEmpty)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Two breps count as equivalent when their deform point lists have the same length and
        /// matching entries lie within 1/100 of this brep's tolerance. Points are matched by index,
        /// so the same geometry in a different point order is not equivalent.
        /// </summary>
        public bool IsEquivalent(IwBrep pOther)
        {
            var oDeformPoints = new List<IwVector3d>(256);
            var oOtherDeformPoints = new List<IwVector3d>(256);

            //GetDeformPoints
            GetDeformPoints(oDeformPoints);
            pOther.GetDeformPoints(oOtherDeformPoints);

            if (oDeformPoints.Count != oOtherDeformPoints.Count)
                return false;

            // Squared distances avoid square roots. With a tolerance of 0.01, the fudge is 1e-4
            // and the compared bound is 1e-8.
            double dFudge = Tolerance / 100.0;
            double d2FudgeSquared = dFudge * dFudge;

            for (int i = 0; i < oDeformPoints.Count; i++)
            {
                var pPoint1 = oDeformPoints[i];
                var pPoint2 = oOtherDeformPoints[i];
                if (pPoint1.DistanceBetweenSquared(pPoint2) > d2FudgeSquared)
                    return false;
            }

            return true;
        }
        /// <summary>
        /// All returns true on empty lists, so a brep with more than one region and no vertices or
        /// edges passes.
        /// </summary>
        public bool IsManifoldSolid()
        {
            if (RegionList.Count > 1 &&  //more than the infRegion?
                m_pVertexListHead.All(pVertex => pVertex.IsShellVertex() == false) && //no vertex shells
                m_pEdgeListHead.All(pEdge => pEdge.IsManifold())) //no loner edges , no dangles
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Tallies one vote for pNewRegion in two parallel lists, adding the region with a count of
        /// 1 on its first vote. Linear search keeps each region once.
        /// </summary>
        static void my_vote_for_region(List<IwRegion> rRegions, List<int> rRegionVotes, IwRegion pNewRegion)
        {
            for (int i = 0; i < rRegions.Count; i++)
            {
                if (rRegions[i] == pNewRegion)
                {
                    rRegionVotes[i]++;
                    return;
                }
            }
            rRegions.Add(pNewRegion);
            rRegionVotes.Add(1);
        }

        /// <summary>
        /// Returns the region with the most votes, or null when there are none. The comparison is
        /// strict, so ties go to the region added first: votes [2, 3, 3] pick index 1.
        /// </summary>
        static IwRegion? my_find_highest_vote(List<IwRegion> rRegions, List<int>rRegionVotes)
        {
            if (rRegions.Count == 0)
                return null;

            int index = 0;
            for (int i = 1; i < rRegions.Count; i++)
            {
                if (rRegionVotes[index] < rRegionVotes[i])
                    index = i;
            }
            return rRegions[index];
        }

        /// <summary>
        /// Finds the region that the curve enters just past a point where it touches the brep. The
        /// test point is moved a short way along the curve from the chosen interval end, and the
        /// touching face, edge or vertex then decides the region. rpRegionOfSector stays null when
        /// none is found.
        /// </summary>
        public void LocalCurveSector
        (
            IwCurve crCurve,
            IwExtent1d crInterval,
            IwOrientationType eOrientation,
            ref IwPointClass crIntersectionOnBrep,
            out IwRegion? rpRegionOfSector
        )
        {
            rpRegionOfSector = null;

            // The shift is 10 tolerances of arc length, turned into parameter units by a linear
            // scale. With a tolerance of 0.001, a length of 2 and an interval of [0, 4], the
            // offset is 0.02, so the test parameter is 0.02, or 3.98 for opposite orientation.
            double dShift = Tolerance * 10.0;
            double dApprox = crCurve.ApproximateLength(crInterval, 10);
            double dTransValue = dShift / dApprox * (crInterval.Max - crInterval.Min);
            double dTestU;
            if (eOrientation == IwOrientationType.SameOrientation)
                dTestU = crInterval.Min + dTransValue;
            else
                dTestU = crInterval.Max - dTransValue;

            var oTestPoint = new IwVector3d();
            crCurve.EvaluatePoint(dTestU, out oTestPoint);

            // The kind of brep object that the intersection point lies on selects the method.
            switch (crIntersectionOnBrep.PointClass)
            {
            case IwPointClassType.Face:
                {
                    var pFace = (IwFace)crIntersectionOnBrep.ObjectUsed!;
                    var oFaceParameters = crIntersectionOnBrep.SurfUVParameter;

                    my_find_sector_of_face(pFace, oFaceParameters, oTestPoint, out _, out rpRegionOfSector);
                    break;
                }

            case IwPointClassType.Edge:
                {
                    var pEdge = (IwEdge)crIntersectionOnBrep.ObjectUsed!;
                    // A wire edge bounds no sector, so the region of its primary use's shell is
                    // returned.
                    if (pEdge.IsWire())
                    {
                        rpRegionOfSector = pEdge.PrimaryEdgeuse!.Shell!.Region;
                        break;
                    }

                    double dEdgeParam = crIntersectionOnBrep.CrvParameter;

                    // For a face-bearing edge, the radial sector at the edge parameter picks an
                    // edgeuse; without one, the region stays null.
                    pEdge.FindRadialSectorOfCurve(dEdgeParam, crCurve, crInterval, eOrientation, true, out var pEU, out var pFU);

                    if (pEU == null)
                    {
                        rpRegionOfSector = null;
                        break;
                    }

                    rpRegionOfSector = pEU.Shell!.Region;
                    break;
                }

            case IwPointClassType.Vertex:
                {
                    var pVertex = (IwVertex)crIntersectionOnBrep.ObjectUsed!;

                    // A lone vertex shell has one region, which is returned directly.
                    if (pVertex.IsShellVertex())
                    {
                        rpRegionOfSector = pVertex.PrimaryVertexuse!.Shell!.Region;
                        break;
                    }

                    var oVertexUses = new List<IwVertexuse>(64);
                    var regions = new List<IwRegion>(64);
                    var regionVotes = new List<int>(64);
                    pVertex.GetVertexuses(oVertexUses);
                    // Each vertexuse votes for a region. A shell vertexuse ends the search at
                    // once, a loop vertexuse votes through the face sector test, and an edge
                    // vertexuse votes through its edge's radial sector.
                    for (int i = 0; i < oVertexUses.Count; i++)
                    {
                        var pVertexUse = oVertexUses[i];

                        if (!pVertexUse.IsEdgeVertexuse())
                        {
                            if (pVertexUse.IsShellVertexuse())
                            {
                                {
                                    var pShell = pVertexUse.Shell!;
                                    rpRegionOfSector = pShell.Region;
                                    return;
                                }
                            }
                            else if (pVertexUse.IsLoopVertexuse())
                            {
                                my_find_sector_of_face(pVertexUse.Faceuse!.Face, null, oTestPoint, out _, out var pRegFaceSector);
                                my_vote_for_region(regions, regionVotes, pRegFaceSector);

                                continue;
                            }
                            else
                            {
                                IwAssert.Fails();
                                continue;
                            }
                        }

                        if (pVertexUse.Edgeuse == null)
                            continue;

                        var pEdgeUse = pVertexUse.Edgeuse!;
                        // The edge parameter is the interval end at this vertex: Min for a
                        // same-oriented use and Max for an opposite one.
                        double dEdgeParam = pEdgeUse.Edge!.Interval.Min;
                        if (pEdgeUse.Orientation == IwOrientationType.OppositeOrientation)
                            dEdgeParam = pEdgeUse.Edge.Interval.Max;

                        pEdgeUse.Edge.FindRadialSectorOfCurve(dEdgeParam, crCurve, crInterval, eOrientation, true, out var newEdgeUse, out _);

                        if (newEdgeUse != null)
                            my_vote_for_region(regions, regionVotes, newEdgeUse.Shell!.Region);
                    }

                    // The majority region wins; it is null if no use produced a vote.
                    rpRegionOfSector = my_find_highest_vote(regions, regionVotes);
                    break;
                }

            // Any other point class triggers an assertion and leaves the region null.
            default:
                IwAssert.Fails();
                break;
            }
        }
    }
}
