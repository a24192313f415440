using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Teltazo.SolidsSharp.Core;


namespace Teltazo.SolidsSharp.Polygon
{
    public partial class IwPolyBrep : IwAObject
    {
        #region Public Members

        /// <summary>
        /// Squeezes away a degenerate (2 edge) polyface (it uses only the first 2 edges).
        /// Note this method will delete the polyface and squeeze edges however it doesn't delete the unused vertex 
        /// it will also update the return value polyedges if those polyedges are part of the original polyface.
        /// </summary>
        /// <param name="pPolyFace">Poly face to squeeze</param>
        /// <param name="dNewTolerance">New tolerance</param>
        /// <param name="rbWasSqueezed">TRUE if the polyface was squeezed</param>
        /// <param name="rpEdge1Del">First edge deleted</param>
        /// <param name="rpEdge2Del">Second edge deleted</param>
        /// <param name="rpEdgeSurvive1">If not NULL, possibly changed (edge1 sense changes)</param>
        /// <param name="rpEdgeSurvive2">If not NULL, possibly changed (edge2 sense changes)</param>
        public void SqueezeFaceIfDegenerate(IwPolyFace pPolyFace, double dNewTolerance, out bool rbWasSqueezed, out IwPolyEdge rpEdge1Del, out IwPolyEdge rpEdge2Del, out IwPolyEdge rpEdgeSurvive1, out IwPolyEdge rpEdgeSurvive2)
        {
            rbWasSqueezed = false;
            rpEdge1Del = rpEdge2Del = rpEdgeSurvive1 = rpEdgeSurvive2 = null;
            List<IwPolyEdge> aPolyEdges = new List<IwPolyEdge>(64);
            pPolyFace.GetEdges(aPolyEdges);
            // Only faces with two edges or fewer are handled; anything larger is left alone and
            // rbWasSqueezed stays false.
            if (aPolyEdges.Count > 2)
                return;

            // A face with fewer than two edges is deleted, but rbWasSqueezed stays false and every
            // out edge stays null, so callers cannot tell this case from "not degenerate".
            if (aPolyEdges.Count < 2)
            {
                DeletePolyFace(pPolyFace, false, true, true);
                return;
            }

            IwPolyEdge e1 = aPolyEdges[0];
            IwPolyEdge e2 = aPolyEdges[1];

            // When one side is open (lamina) and the other is shared, the shared edge is removed
            // by merging the two faces, and the open edge survives. When both are open, or one is
            // non-manifold, both are made lamina and the face is simply deleted.
            if ((e1.IsLamina()) || (e2.IsLamina()))
            {
                if (e1.IsLamina() && e2.IsManifold())
                {
                    rpEdge1Del = e2;
                    // The deleted pair is e2 and its radial partner, since removing the edge
                    // between two faces removes both of its sides.
                    rpEdge2Del = e2.Radial;
                    rpEdgeSurvive1 = e1;   // e1 not going to change, e2 will be deleted
                    List<IwPolyEdge> aERetUnused = new List<IwPolyEdge>();
                    RemoveEdgeBetweenCoplanarFaces(e2, true, aERetUnused);
                    rbWasSqueezed = true;
                }
                else if (e1.IsManifold() && e2.IsLamina())
                {
                    rpEdge1Del = e1;
                    rpEdge2Del = e1.Radial;
                    rpEdgeSurvive1 = e2;   // e2 not going to change, e1 will be deleted
                    List<IwPolyEdge> aERetUnused = new List<IwPolyEdge>();
                    RemoveEdgeBetweenCoplanarFaces(e1, true, aERetUnused);
                    rbWasSqueezed = true;
                }
                else
                {
                    e1.MakeLamina();
                    e2.MakeLamina();
                    DeletePolyFace(pPolyFace, false, true, true);
                    rpEdge1Del = e1;
                    rpEdge2Del = e2;
                    rbWasSqueezed = true;
                }
                return;
            }
            rpEdgeSurvive1 = null;
            IwPolyEdge eAdjE1 = e1.m_pNextRadialE;
            rpEdge1Del = e1;
            // A radial partner that is the edge itself or lies on the same face has no neighbour
            // across the face, so it is treated as absent and nothing is glued on that side.
            if ((eAdjE1 == e1) || (eAdjE1.PolyFace == e1.PolyFace))   // Dangling !!!
                eAdjE1 = null;
            else
                rpEdgeSurvive1 = eAdjE1;
            rpEdgeSurvive2 = null;
            rpEdge2Del = e2;
            IwPolyEdge eAdjE2 = e2.m_pNextRadialE;
            if ((eAdjE2 == e2) || (eAdjE2.PolyFace == e2.PolyFace))   // Dangling !!!
                eAdjE2 = null;
            else
                rpEdgeSurvive2 = eAdjE2;

            DeletePolyFace(pPolyFace, false, true, true);

            // The face is deleted first so that its two edges are gone before the two outside
            // neighbours are glued to each other. Gluing only happens when both sides had a real
            // neighbour; a single neighbour stays lamina.
            if (eAdjE1 != null && eAdjE2 != null)
            {
                // If the neighbours start at different vertices they already run in opposite
                // directions, which is the usual pairing for a manifold edge; if they start at the
                // same vertex they are glued with the same orientation.
                if (eAdjE1.StartVertex != eAdjE2.StartVertex) // Align the orientations of remaining 2 edges, if needed
                    GlueEdges(eAdjE1, eAdjE2, IwOrientationType.OppositeOrientation, null, null);
                else
                    GlueEdges(eAdjE1, eAdjE2, IwOrientationType.SameOrientation, null, null);
            }
            rbWasSqueezed = true;
        }

        public void SqueezeEdgeAndFaces(IwPolyEdge edge, IwVector3d squeezePt, bool optimizeGeometry = false, bool triangulateAdjacentFaces = false, bool isSubDMesh = false)
        {
            // An open edge has no face on the other side, so the squeeze point snaps to an end
            // vertex when it lies within 1e-10 of it; otherwise the start vertex is moved to the
            // point.
            if (edge.IsLamina())
            {
                IwPolyVertex squeezeVtx = edge.StartVertex;
                if (squeezePt.DistanceBetween(edge.EndPoint) < Constants.IW_RESABS) squeezeVtx = edge.EndVertex;
                else if (squeezePt.DistanceBetween(edge.StartPoint) < Constants.IW_RESABS) squeezeVtx = edge.StartVertex;
                squeezeVtx.Point = squeezePt;
                IwPolyFace squeezeFace = edge.PolyFace;
                SqueezeEdge(edge, squeezeVtx, false, isSubDMesh);
                // Squeezing the edge can leave its face with two edges, so the face is collapsed
                // right after.
                SqueezeFaceIfDegenerate(squeezeFace, Tolerance, out _, out _, out _, out _, out _);
                return;
            }
            IwPolyEdge e = edge.Radial;
            IwPolyFace f1 = edge.PolyFace;
            IwPolyFace f2 = e.PolyFace;
            IwPolyBrep cparent = f1.PolyBrep;

            // Triangulate adjacent faces.
            if (triangulateAdjacentFaces)
            {
                List<IwPolyFace> f1List = new List<IwPolyFace>();
                f1.GetAdjacentPolyFaces(false, 0, f1List, null);
                List<IwPolyFace> f2List = new List<IwPolyFace>();
                f2.GetAdjacentPolyFaces(false, 0, f2List, null);
                List<IwPolyFace> aFRetTri = new List<IwPolyFace>();
                foreach (var polyface in f1List)
                {
                    polyface.TriangulateNonPlanar(aFRetTri);
                }
                foreach (var polyface in f2List)
                {
                    polyface.TriangulateNonPlanar(aFRetTri);
                }
            }

            IwPolyEdge newEdge_ptr = null;
            IwPolyVertex squeezeV = null;
            // If the squeeze point matches an end within 1e-10 that vertex is reused; otherwise
            // the edge is split at the point and both halves are squeezed into the new vertex, so
            // the point ends up where the edge was.
            if (squeezePt.DistanceBetween(edge.EndPoint) < Constants.IW_RESABS) squeezeV = edge.EndVertex;
            else if (squeezePt.DistanceBetween(edge.StartPoint) < Constants.IW_RESABS) squeezeV = edge.StartVertex;
            else f1.PolyBrep.MakeVertexSplitPolyEdge(edge, squeezePt, out newEdge_ptr, out squeezeV);

            // Both faces are checked for collapse only after every edge squeeze, because each
            // squeeze may reduce f1 and f2 to two edges.
            cparent.SqueezeEdge(edge, squeezeV, optimizeGeometry, isSubDMesh);
            if (newEdge_ptr != null)
                cparent.SqueezeEdge(newEdge_ptr, squeezeV, optimizeGeometry, isSubDMesh);
            cparent.SqueezeFaceIfDegenerate(f1, f1.Tolerance, out bool b1, out var e1, out var e2, out var eSurvive1, out var eSurvive2);
            cparent.SqueezeFaceIfDegenerate(f2, f2.Tolerance, out bool b1_1, out var e1_1, out var e2_1, out var eSurvive1_1, out var eSurvive2_1);
        }

        /// <summary>
        /// Transforms the PolyBrep - rotation and move (by axis placement)
        /// Use IwBrep::TransformData for general transform (inc. translate, scale, mirror and shear).
        /// </summary>
        /// <param name="crRotateNMove">Transform argument for rotation and translation</param>
        /// <param name="cpOptScale">Optional argument for scale</param>
        public void Transform(IwAxis2Placement crRotateNMove, IwVector3d cpOptScale)
        {
            // The edit scope wraps the whole transform so that vertices, edges and faces are
            // changed as one edit.
            using (IwAObject.EditScoper t = new EditScoper(this, false))
            {
                double dMaxScaleFactor = 1.0;
                // A zero scale vector means no scaling: the factor stays 1.0 and tolerances are
                // unchanged. Otherwise the brep tolerance grows by the largest component, e.g.
                // scale (2, 3, 1) multiplies every tolerance by 3.
                if (!cpOptScale.IsZeroVector(1e-10))
                {
                    dMaxScaleFactor = cpOptScale.MaxDimension;
                    m_dTolerance *= dMaxScaleFactor;
                }

                bool bPromoteTolerance = true;
                foreach (IwPolyVertex pV in EnumerateVertices())
                {
                    IwVector3d vPoint = pV.Point;
                    // Scaling is applied to each point before the rotation and move, so the scale
                    // acts along the model's own axes, not the placed ones.
                    if (!cpOptScale.IsZeroVector(1e-10))  // apply scaling
                    {
                        vPoint.x *= cpOptScale.x;
                        vPoint.y *= cpOptScale.y;
                        vPoint.z *= cpOptScale.z;
                        pV.SetTolerance(dMaxScaleFactor * pV.Tolerance, bPromoteTolerance);
                    }

                    IwVector3d vRotatedPoint = crRotateNMove.TransformPoint(vPoint);   // apply transform
                    pV.Point = vRotatedPoint;
                }

                foreach (IwPolyEdge pE in GetEdges())
                {
                    pE.SetTolerance(pE.Tolerance * dMaxScaleFactor, bPromoteTolerance);
                }

                List<IwPolyFace> aFaces = GetPolyFaces();
                IwVector3d cpoNormal = new IwVector3d();
                int iCurNumFaces = aFaces.Count;
                if (iCurNumFaces > 0)
                {
                    for (int iF = 0; iF < iCurNumFaces; iF++)
                    {
                        IwPolyFace pF = aFaces[iF];
                        pF.SetTolerance(pF.Tolerance * dMaxScaleFactor, bPromoteTolerance);
                        // Getting the normal with an update request refreshes each face normal
                        // after the points have moved; the returned value is not used.
                        pF.GetNormal(true, false, out cpoNormal);
                    }
                }
            }
        }

        /// <summary>
        /// Validates flatness of all polyfaces (flat is no deviation).
        /// The IwPolyFace::IsFlat function has a utility printout identifying the non-flat polyfaces and 
        /// also reports the deviation.
        /// </summary>
        public void ValidateFlatness()
        {
            List<IwPolyFace> aPolyFaces = GetPolyFaces();
            foreach (IwPolyFace pPolyFace in aPolyFaces)
            {
                bool bIsFlat = pPolyFace.IsFlat();
                if (bIsFlat == false)
                    IwAssert.Fails();
            }
        }

        /// <summary>
        /// Update all normals and points of the IwPolyFaces
        /// Useful optimization after calling IwPolyFace::Reverse()
        /// That is, after IwPolyFace::Reverse() set the surface orientation attribute here for optimization
        /// </summary>
        public void UpdateNormalsAndPoints()
        {
            List<IwPolyFace> aFaces = GetPolyFaces();
            foreach (IwPolyFace pPolyFace in aFaces)
            {
                pPolyFace.GetNormal(true);  // update normal
                pPolyFace.GetPoint(true);  // update point
            }
        }

        /// <summary>
        /// Get counts of the current polybrep
        /// </summary>
        /// <param name="lFaces">Number of faces</param>
        /// <param name="lEdges">Number of edges</param>
        /// <param name="lVertices">Number of vertices</param>
        /// <param name="lLaminaEdges">Number of lamina edges</param>
        /// <param name="lWireEdges">Number of wire edges</param>
        /// <param name="lManifoldEdges">Number of manifold edges</param>
        /// <param name="lNonManifoldEdges">Number of non-manifold edges</param>
        /// <param name="lRegions">Number of regions</param>
        /// <param name="lShells">Number of shells</param>
        public void GetValidationCounts(
            out int lFaces,
            out int lEdges,
            out int lVertices,
            out int lLaminaEdges,
            out int lWireEdges,
            out int lManifoldEdges,
            out int lNonManifoldEdges,
            out int lRegions,
            out int lShells)
        {
            List<IwPolyVertex> aPolyVertices = GetVertices();
            List<IwPolyEdge> aPolyEdges = GetEdges();
            int lCountWE = 0;
            int lCountLE = 0;
            int lCountME = 0;
            foreach (IwPolyEdge pPolyEdge in aPolyEdges)
            {
                // An edge is counted as lamina first, then manifold, and every other edge falls
                // into the non-manifold count, so the three counts add up to the edge count.
                if (pPolyEdge.IsLamina())
                    lCountLE++;
                else if (pPolyEdge.IsManifold())
                    lCountME++;
                else
                    lCountWE++;
            }

            List<IwPolyFace> aPolyFaces = GetPolyFaces();
            List<IwPolyRegion> aPolyRegions = GetPolyRegions();
            List<IwPolyShell> aPolyShells = GetPolyShells();

            lFaces = aPolyFaces.Count;
            lEdges = aPolyEdges.Count;
            lVertices = aPolyVertices.Count;
            lLaminaEdges = lCountLE;
            lManifoldEdges = lCountME;
            lNonManifoldEdges = lCountWE;
            lRegions = aPolyRegions.Count;
            lShells = aPolyShells.Count;
            // The wire count comes from its own query and is not part of the three-way split
            // above, so a wire edge may be counted twice.
            lWireEdges = GetWireEdges().Count;
        }
        /// <summary>
        /// Compares the given counts with the counts of the current polybrep, without reports or warnings.
        /// </summary>
        /// <param name="lFaces">Number of faces</param>
        /// <param name="lEdges">Number of edges</param>
        /// <param name="lVertices">Number of vertices</param>
        /// <param name="lLaminaEdges">Number of lamina edges</param>
        /// <param name="lWireEdges">Number of wire edges</param>
        /// <param name="lManifoldEdges">Number of manifold edges</param>
        /// <param name="lNonManifoldEdges">Number of non-manifold edges</param>
        /// <param name="lRegions">Number of regions</param>
        /// <param name="lShells">Number of shells</param>
        /// <returns>True if the counts match</returns>
        public bool HasValidateCounts(int lFaces, int lEdges, int lVertices, int lLaminaEdges, int lWireEdges, int lManifoldEdges, int lNonManifoldEdges, int lRegions, int lShells)
        {
            // The counts are compared in a fixed order and the first mismatch returns false; all
            // nine have to match.
            int lCountFaces, lCountEdges, lCountVerts, lCountLEs, lCountWEs, lCountMEs, lCountNMEs, lCountRegions, lCountShells;
            GetValidationCounts(out lCountFaces, out lCountEdges, out lCountVerts, out lCountLEs, out lCountWEs, out lCountMEs, out lCountNMEs, out lCountRegions, out lCountShells);

            if (lCountFaces != lFaces)
                return false;
            if (lCountEdges != lEdges)
                return false;
            if (lCountVerts != lVertices)
                return false;
            if (lCountLEs != lLaminaEdges)
                return false;
            if (lCountWEs != lWireEdges)
                return false;
            if (lCountMEs != lManifoldEdges)
                return false;
            if (lCountNMEs != lNonManifoldEdges)
                return false;
            if (lCountRegions != lRegions)
                return false;
            if (lCountShells != lShells)
                return false;
            return true;
        }
        /// <summary>
        /// Validates loop orientations: returns true if valid.
        /// The first loop is the outer loop.  Any additional loop is considered and inner loop.
        /// Outer loop should have IwOrientationType::SameOrientation orientation (orthogonal sense
        /// of the polyface is orientation of plane).  Inner loops should have
        /// IwOrientationType::OppositeOrientation (orthogonal sense is inverted from polyface
        /// plane sense).  Note that an orthogonal sense is defined as the cross product of the
        /// first and second edge of the loop.
        /// </summary>
        /// <returns>True if the orientation of the loops are valid</returns>
        public bool ValidateLoopOrientations()
        {
            List<IwPolyLoop> aPolyLoops = new List<IwPolyLoop>();
            List<IwPolyFace> aPolyFaces = GetPolyFaces();
            foreach (IwPolyFace pPolyFace in aPolyFaces)
            {
                // The loop list is refilled for each face, and loop 0 is taken as the outer loop.
                pPolyFace.GetPolyLoops(aPolyLoops);
                int iCurNumLoops = aPolyLoops.Count;
                for (int iL = 0; iL < iCurNumLoops; iL++)
                {
                    IwPolyLoop pPolyLoop = aPolyLoops[iL];
                    // The outer loop must have the same orientation as the face and every inner
                    // loop the opposite one; the first loop that breaks this, or belongs to
                    // another face, stops the check with false.
                    if (((iL == 0) && (pPolyLoop.Orientation != IwOrientationType.SameOrientation)) ||
                        ((iL != 0) && (pPolyLoop.Orientation != IwOrientationType.OppositeOrientation)))
                    {
                        IwAssert.Fails();
                        return false;
                    }
                    if (pPolyLoop.PolyFace != pPolyFace)
                    {
                        IwAssert.Fails();
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Deletes the vertex (vertex could be standalone or not)
        /// Vertex is attached to a wire (isolated) edge does not delete the edge
        /// </summary>
        /// <param name="v">Vertex to delete</param>
        public void DeletePolyVertex(IwPolyVertex v)
        {
            HashSet<IwPolyFace> aF = new HashSet<IwPolyFace>();
            if (v.IsStandaloneVertex())
                DeleteStandalonePolyVertex(v);   // easy to delete
            else
            {
                List<IwPolyEdge> aE = v.GetStartingPolyEdges();
                foreach (IwPolyEdge pE in aE)
                {
                    // A vertex on a wire edge whose partner is also a wire is removed by deleting
                    // that wire edge, which leaves the vertex orphaned so it goes with it; no
                    // faces are touched in that case.
                    if (pE.IsWire() && pE.Radial != null && pE.Radial.IsWire())
                    {
                        DeleteWireEdge(pE);   // this will delete the whole poly vertex (since it leaves an orphon vertex which is auto deleted.
                        return;
                    }
                    if (pE.PolyFace != null)
                        aF.Add(pE.PolyFace);
                }
                // All faces around the vertex are gathered into a set first, so a face met through
                // several edges is deleted once.
                if (aF.Count > 0)
                    DeletePolyFaces(aF, false, true, true);   // this will delete the whole poly vertex (since it leaves an orphon vertex which is auto deleted.
            }
        }

        /// <summary>
        /// Validates polybrep to determine if it is still a valid subd cage or if the cage has been destroyed.
        /// Check for dangling edges, fewer than 2 edges on a face, zero area faces, zero length edges, backwards edges, 
        /// incorrect tolerances and returns the status code.
        /// </summary>
        /// <returns>
        /// Returns an integer containing the following status codes: <br />
        /// 0 ==> No Error<br />
        /// 1 ==> Dangling Edges Found<br />
        /// 2 ==> Faces with less than 2 edges found<br />
        /// 3 ==> Incorrectly valued tolerances (real or infinity)<br />
        /// 4 ==> Degenerate Face (zero area) found<br />
        /// </returns>
        public int ValidateSubDCage()
        {
            // For dangling edges
            foreach (IwPolyEdge pE in GetEdges())
            {
                IwPolyEdge pAdjE = pE.Radial;
                if (pAdjE != null)
                {
                    // A radial partner must run the other way between the same two vertices; any
                    // other pairing counts as a dangling edge.
                    if (pE.StartVertex != pAdjE.EndVertex)
                        return 1;
                    else if (pE.EndVertex != pAdjE.StartVertex)
                        return 1;
                }
            }

            // Look for standalone vertices
            foreach (IwPolyVertex pV in GetVertices())
            {
                // Vertices with no edges are deleted here, so this check also changes the mesh and
                // is not read-only.
                if (pV.FirstPolyEdge == null)
                    DeleteStandalonePolyVertex(pV);
            }

            // For valid faces ...
            bool bValid = true;
            double dTol = Tolerance;
            foreach (IwPolyFace pF in GetPolyFaces())
            {
                IwPolyShell pS = pF.PolyShell;
                if (pS == null)
                    return 1;  // can't find the shell!!!!
                IwPolyRegion pR = pS.PolyRegion;
                if (pR == null)
                    return 1;  // can't find the shell!!!!
                IwPolyBrep pParent = pR.PolyBrep;
                if (pParent == null || pParent != this)
                    return 1; // Parent not valid!
                // A face or edge tolerance more than 100 times the brep tolerance is reported as
                // code 3; with a brep tolerance of 0.001 the limit is 0.1.
                if (pF.Tolerance > (100 * dTol))
                    return 3; // Bad PolyFace Tolerance Found!
                pF.GetPoint(false);
                IwVector3d cpoNormal = new IwVector3d();
                pF.GetNormal(false, false, out cpoNormal);
                // The face point and normal are recomputed without update just before the
                // zero-area test.
                if (pF.IsDegenerate(false))
                    return 4; // Zero area polyface
                List<IwPolyLoop> aPolyLoops = pF.GetPolyLoops();
                int iCurNumLoops = aPolyLoops.Count;
                if (iCurNumLoops == 0)
                    return 1;   // no loops on a face
                for (int iL = 0; iL < iCurNumLoops; iL++)
                {
                    IwPolyLoop pPolyLoop = aPolyLoops[iL];
                    if (((iL == 0) && (pPolyLoop.Orientation != IwOrientationType.SameOrientation)) ||
            ((iL != 0) && (pPolyLoop.Orientation != IwOrientationType.OppositeOrientation)))
                    {
                        return 1;  // Wrong orientation on a polyloop
                    }
                    if (pPolyLoop.PolyFace != pF)
                        return 1;  // Polyloop not owned by the current polyface
                    if (pPolyLoop.IsVertexLoop())
                        return 2;  // Vertex Loops found.

                    IwPolyEdge e = pPolyLoop.FirstPolyEdge;
                    if (e == null)
                        return 1; // Empty polyloop

                    IwPolyEdge eRadial = e.Radial;
                    if (eRadial != null)
                        if ((eRadial.PolyLoop == null) || (eRadial.PolyFace == null))
                        {
                            if (!eRadial.IsWire()) return 1; // Poly loop or PolyFace corruption
                        }

                    // The loop is walked through counter-clockwise links for as many steps as its
                    // edge list holds, so a broken chain is caught by the link checks and does not
                    // loop forever.
                    int iN = pPolyLoop.EdgeList.Count;
                    for (int iE = 0; iE < iN; iE++)
                    {
                        if (e.Tolerance > (100 * dTol))
                            return 3; // Bad PolyEdge Tolerance Found!
                        if (e.PolyFace != pF)
                            return 1;   // Polyedge not owned by the current polyface
                        if (e.PolyLoop != pPolyLoop)
                            return 1;   // Polyedge not owned by the current polyface
                        IwPolyEdge eNextRadE = e.m_pNextRadialE;
                        if ((eNextRadE != null) && (eNextRadE.m_pLastRadialE != e))
                            return 1;   // Radial mismatch 
                        IwPolyEdge pCCW = e.CCWPolyEdge;
                        IwAssert.NotNull(pCCW);
                        // Each edge's counter-clockwise neighbour must point back to it and start
                        // where it ends.
                        if ((pCCW.CWPolyEdge != e) || (pCCW.StartVertex != e.EndVertex))
                            return 1;   // Vertex relationship must match for chained CCW polyedges
                        IwPolyVertex pSV = e.StartVertex;
                        IwPolyVertex pEV = e.EndVertex;

                        if (e.StartVertex != pSV)
                            return 1;   // Edge start vertex not equal to loop vertex 
                        if (e.m_pNextEdgeAtV.m_pPrevEdgeAtV != e)
                            return 1;   // Edge not found in vertices edge list 
                        if (e.PolyBrep != this)
                            return 1;	// PolyEdge does not belong to this brep.
                        IwPolyEdge adjE = e.Radial;
                        if (adjE != null && !adjE.IsWire())
                        {
                            if (adjE.PolyFace.IsDegenerate(true))
                                return 4; // Zero area polyface
                            IwVector3d biN1 = e.ComputeBinormal();
                            IwVector3d biN2 = adjE.ComputeBinormal();

                            // A near-zero binormal on either side of a shared edge means the edge
                            // or face has no usable direction, and is reported as a tolerance
                            // failure (code 3).
                            if (biN1.LengthSquared() < 1.0e-20 || biN2.LengthSquared() < 1.0e-20)
                                return 3;

                            biN1.AngleBetweenInRadians(biN2);
                        }
                        // bValid is only tracked and never changes the return code; lamina and
                        // non-manifold edges are still accepted as a cage.
                        if (bValid)
                        {
                            if (e.IsLamina())
                                bValid = false; // Found laminar edges
                            if (!e.IsManifold())
                                bValid = false; // Found non-manifold
                        }
                        if (adjE != null)
                        {
                            if (adjE != e)  // ignore wire edges
                                if (e.IsManifold())
                                {
                                    if (adjE.StartVertex != e.EndVertex)
                                        return 1;	// Connectivity Mismatch
                                    if (adjE.EndVertex != e.StartVertex)
                                        return 1;	// Connectivity Mismatch
                                }
                        }
                        e = pCCW;
                    }
                }
            }
            // Every lamina edge has to sit in a loop and face, because it is the only side of its
            // edge.
            foreach (IwPolyEdge pE in GetLaminaEdges())
            {
                if ((pE.PolyLoop == null) || (pE.PolyFace == null))
                    return 1; // Poly Loop or Poly Face of lamina edge is not valid (corruption)
            }

            return 0;
        }
        /// <summary>
        /// Validate pointers for structural integrity
        /// Checks normals and points for validity.
        /// </summary>
        /// <param name="validateTopologyOnly">TRUE (default) to perform topology only validation<br />
        /// FALSE (optional) to perform vertex position (x,y,z), tolerance, normal, and point.x, point.y,
        /// and point.z. validation.
        /// </param>
        public bool ValidatePointers(bool validateTopologyOnly = true)
        {
            List<IwPolyLoop> aPolyLoops = new List<IwPolyLoop>();
            HashSet<IwPolyVertex> aVertexListToVerify = new HashSet<IwPolyVertex>();
            foreach (IwPolyVertex v in GetVertices())
            {
                IEnumerable<IwPolyEdge> edges = v.EnumerateStartingEdges();
                // Each vertex must start at least one edge; a vertex with none fails the check.
                if (!edges.Any())  // BoolWister case 22 failure
                {
                    IwAssert.Fails();
                    return false;  // one exit here only
                }

                foreach (IwPolyEdge l in edges)  // the starting edges which should also have one end vertex
                {
                    if (l.EndVertex == null)
                    {
                        IwAssert.Fails("Validate Pointers NULL EndVertex");
                        return false;
                    }
                    if (l.IsWire() && l.Radial == null)  // found null pw->adj edge on a wire
                    {
                        IwAssert.Fails();
                        return false; // one exit here only
                    }
                }
                // Only vertices that pass the edge checks go into this set, and later checks
                // expect every edge end to be in it.
                aVertexListToVerify.Add(v);
            }

            List<IwPolyShell> aPolyShells = new List<IwPolyShell>();
            List<IwPolyRegion> aPolyRegions = GetPolyRegions();
            // Every region needs at least one shell, every shell at least one face, and each owner
            // link must point back to its container.
            foreach (IwPolyRegion pPolyRegion in aPolyRegions)   // phasing out Regions and Shells
            {
                pPolyRegion.GetPolyShells(aPolyShells);
                if (aPolyShells.Count == 0)
                {
                    IwAssert.Fails();
                    return false; // Each region must have at least one shell
                }
                foreach (IwPolyShell pPolyShell in aPolyShells)
                {
                    if (pPolyShell.PolyRegion != pPolyRegion)
                    {
                        IwAssert.Fails("Shell Not Owned by the Region");
                        return false; // Shell ListOwner improper
                    }
                    List<IwPolyFace> aPolyFaces = pPolyShell.GetPolyFaces();
                    if (aPolyFaces.Count == 0)
                    {
                        IwAssert.Fails("No faces in the shell");
                        return false;  // No faces in a shell
                    }
                    foreach (IwPolyFace pPolyFace in aPolyFaces)
                    {
                        if (pPolyFace.PolyShell != pPolyShell)
                        {
                            IwAssert.Fails("Face ListOwner not the given shell");
                            return false;	// Face ListOwner improper 
                        }
                    }
                }
            }
            // Now we can count the number of polyedges attached to each vertex and check that list
            // against the incrementally computed count.
            // We can also check the consistency of the vertices on the ends of the edges and
            // the edge to vertex relationships.
            foreach (IwPolyEdge pPolyEdge in GetEdges())
            {
                // More than one oriented edge between the same two vertices is an error for
                // lamina, wire and manifold edges alike.
                HashSet<IwPolyEdge> aoPolyEdges = pPolyEdge.StartVertex.FindOrientedPolyEdgesBetween(pPolyEdge.EndVertex);

                IwPolyEdge pAdjE = pPolyEdge.Radial;
                if (pAdjE == null)
                {
                    if (aoPolyEdges.Count > 1)
                    { // boolwister test 38
                        IwAssert.Fails();
                        return false;
                    }
                    continue;  // Lamina edge special case
                }

                // pAdjE must differ from pPolyEdge (to avoid infinite loops)
                if (pAdjE == pPolyEdge)
                {
                    IwAssert.Fails();
                    return false;   // Invalid radial cycle
                }
                if (pAdjE.IsWire())
                {
                    if ((pAdjE.List == null) && (pPolyEdge.List == null))   // not really an error but something probably should's slip away.
                        IwAssert.Fails();

                    if (aoPolyEdges.Count > 1)
                    {  // Boolwister test 7
                        IwAssert.Fails();
                        return false;
                    }
                }
                if (pPolyEdge.IsManifold())
                {
                    if (aoPolyEdges.Count > 1)
                    {	// boolwister test 9  ... not very specific (need to add: only one known)
                        IwAssert.Fails();
                        return false;
                    }
                }

                // The partner must share both end vertices, in either direction.
                if ((pPolyEdge.StartVertex != pAdjE.EndVertex) && (pPolyEdge.StartVertex != pAdjE.StartVertex))
                {	// boolwister test 4 and 8
                    IwAssert.Fails();
                    return false;
                }

                if ((pPolyEdge.EndVertex != pAdjE.StartVertex) && (pPolyEdge.EndVertex != pAdjE.EndVertex))
                {	// boolwister test 4 and 8
                    IwAssert.Fails();
                    return false;
                }

                if (!aVertexListToVerify.Contains(pPolyEdge.StartVertex))
                {				// boolwister test 8 and 11
                    IwAssert.Fails();
                    return false;
                }
                if (!aVertexListToVerify.Contains(pPolyEdge.EndVertex))
                {				// boolwister test 8 and 11
                    IwAssert.Fails();
                    return false;
                }
            }
            // Point values are checked for NaN and infinity only when more than topology is
            // validated.
            if (!validateTopologyOnly)
                foreach (IwPolyVertex pPolyVertex in GetVertices())
                {
                    if (double.IsNaN(pPolyVertex.Point.x) || double.IsNaN(pPolyVertex.Point.y) | double.IsNaN(pPolyVertex.Point.z))
                    {
                        IwAssert.Fails();
                        return false;
                    }
                    if (double.IsInfinity(pPolyVertex.Point.x) || double.IsInfinity(pPolyVertex.Point.y) | double.IsInfinity(pPolyVertex.Point.z))
                    {
                        IwAssert.Fails();
                        return false;
                    }
                }

            // Connectivity verification.
            // This is a relatively expensive computation but is needed since we can't trust boolean results.

            // This is a repeat of the logic in the vertex neighborhood check with some extra sanity checks.
            bool bValid = true;
            double dTol = Tolerance;
            foreach (IwPolyFace pF in GetPolyFaces())
            {
                IwPolyShell pS = pF.PolyShell;
                if (pS == null)
                {
                    IwAssert.Fails();
                    return false; // can't find the region!!!!
                }
                IwPolyRegion pR = pS.PolyRegion;
                if (pR == null)
                {
                    IwAssert.Fails();
                    return false; // can't find the region!!!!
                }
                IwPolyBrep pParent = pR.PolyBrep;
                if (pParent == null || pParent != this)
                {
                    IwAssert.Fails();
                    return false; // Parent not valid!
                }
                if (pF.Tolerance > (100 * dTol))
                {
                    IwAssert.Fails();
                    return false; // Bad PolyFace Tolerance Found!
                }
                // For topology-only validation the face point and normal stay at these placeholder
                // values and are not used by the geometry checks, which are skipped.
                IwVector3d vPoint = new IwVector3d(0, 0, 0);
                IwVector3d vNormal = new IwVector3d(1, 1, 1);
                if (!validateTopologyOnly)
                {
                    vPoint = pF.GetPoint(false);
                    pF.GetNormal(false, false, out vNormal);
                }

                pF.GetPolyLoops(aPolyLoops);
                int iCurNumLoops = aPolyLoops.Count;
                if (iCurNumLoops == 0)
                {
                    IwAssert.Fails();
                    return false; // no loops on a face
                }
                for (int iL = 0; iL < iCurNumLoops; iL++)
                {
                    IwPolyLoop pPolyLoop = aPolyLoops[iL];
                    // A wrong loop orientation only raises an assertion here and does not make the
                    // result false, unlike the cage check.
                    if (((iL == 0) && (pPolyLoop.Orientation != IwOrientationType.SameOrientation)) ||
                        ((iL != 0) && (pPolyLoop.Orientation != IwOrientationType.OppositeOrientation)))
                    {
                        IwAssert.Fails();
                    }
                    if (pPolyLoop.PolyFace != pF)
                    {
                        IwAssert.Fails();
                        return false; // Polyloop not owned by the current polyface
                    }
                    IwPolyEdge e = pPolyLoop.FirstPolyEdge;
                    if (e == null)
                    {
                        IwAssert.Fails();
                        return false; // Empty polyloop
                    }
                    IwPolyEdge eRadial = e.Radial;
                    if (eRadial != null)
                    {
                        if ((eRadial.PolyLoop == null) || (eRadial.PolyFace == null))
                        {
                            if (!eRadial.IsWire())
                            {
                                IwAssert.Fails();
                                return false; // Poly loop or PolyFace corruption
                            }
                        }
                    }

                    int iN = pPolyLoop.EdgeList.Count;
                    for (int iE = 0; iE < iN; iE++)							 // boolwister test 
                    {
                        if (e.Tolerance > (100 * dTol))
                        {
                            IwAssert.Fails();
                            return false; // Bad PolyEdge Tolerance Found!                        
                        }
                        if (e.PolyFace != pF)
                        {
                            IwAssert.Fails();
                            return false; // Polyedge not owned by the current polyface
                        }
                        if (e.PolyLoop != pPolyLoop)
                        {
                            IwAssert.Fails();
                            return false; // Polyedge not owned by the current polyface
                        }
                        IwPolyEdge eNextRadE = e.m_pNextRadialE;
                        if ((eNextRadE != null) && (eNextRadE.m_pLastRadialE != e))
                        {
                            IwAssert.Fails();
                            return false; // Radial mismatch 
                        }
                        IwPolyEdge pCCW = e.CCWPolyEdge;
                        IwAssert.NotNull(pCCW);
                        if ((pCCW.CWPolyEdge != e) || (pCCW.StartVertex != e.EndVertex))
                        {
                            IwAssert.Fails("Start Vertex of CCW edge not equal to End Vertex ");
                            return false; // Vertex relationship must match for chained CCW polyedges
                        }
                        IwPolyVertex pSV = e.StartVertex;
                        IwPolyVertex pEV = e.EndVertex;
                        if (!aVertexListToVerify.Contains(pSV))
                        {
                            IwAssert.Fails();
                            return false;
                        }
                        if (!aVertexListToVerify.Contains(pEV))
                        {
                            IwAssert.Fails();
                            return false;
                        }

                        if (!validateTopologyOnly)
                        {
                            IwVector3d P1 = pSV.Point;
                            IwVector3d P2 = pEV.Point;
                            // An edge counts as zero length below 1e-10, unless it is a
                            // single-edge loop whose neighbour is itself.
                            if ((P1.DistanceBetween(P2) < Constants.IW_RESABS) && (e.CCWPolyEdge != e))
                            {
                                IwAssert.Fails();
                                return false; // found a zero length edge
                            }
                            P2 = pSV.Point;
                            // Both ends of an edge must lie within their vertex tolerance and the
                            // edge tolerance of the face plane.
                            Core.IwGeometryUtilities.PlanePointDistance(vPoint, vNormal, P2, out double dDist1);
                            if ((dDist1 > pSV.Tolerance) || (dDist1 > e.Tolerance))
                            {
                                IwAssert.Fails();
                                return false;   // Vertex and Polyedge tolerance mismatch
                            }

                            P2 = pEV.Point;
                            Core.IwGeometryUtilities.PlanePointDistance(vPoint, vNormal, P2, out double dDist2);
                            if ((dDist2 > pEV.Tolerance) || (dDist2 > e.Tolerance))
                            {
                                IwAssert.Fails();
                                return false;   // Vertex and Polyedge tolerance mismatch
                            }

                            IwVector3d sPoint = e.StartPoint;
                            IwVector3d ePoint = e.EndPoint;

                            if ((sPoint.DistanceBetweenSquared(ePoint) < 1e-20) && (e.CCWPolyEdge != e))
                            {
                                IwAssert.Fails();
                                return false; // found a zero length edge
                            }
                        }
                        if (e.StartVertex != pSV)
                        {
                            IwAssert.Fails();
                            return false;
                        }
                        if (e.m_pNextEdgeAtV.m_pPrevEdgeAtV != e)
                        {
                            IwAssert.Fails();
                            return false; // Edge not found in vertices edge list 
                        }
                        if (e.PolyBrep != this)
                        {
                            IwAssert.Fails();
                            return false;	// PolyEdge does not belong to this brep.
                        }
                        IwPolyEdge adjE = e.Radial;
                        if ((adjE != null) && (!adjE.IsWire()))
                        {
                            if (!validateTopologyOnly)
                            {
                                if (adjE.PolyFace.IsDegenerate(true))
                                {
                                    IwAssert.Fails();
                                    return false; // Zero area polyface
                                }
                                IwVector3d biN1 = e.ComputeBinormal();
                                IwVector3d biN2 = adjE.ComputeBinormal();

                                if (biN1.LengthSquared() < 1.0e-20 || biN2.LengthSquared() < 1.0e-20)
                                {
                                    IwAssert.Fails();
                                    return false;
                                }
                                // Two faces whose binormals at a shared edge are under 1e-10
                                // radians apart lie on top of each other and fail validation.
                                if (biN1.AngleBetweenInRadians(biN2) < 1.0e-10)
                                {
                                    IwAssert.Warning("Coincident faces found");
                                    return false; // Coincident Adj PolyFaces
                                }
                            }
                        }
                        if (bValid)
                        {
                            if (e.IsLamina())
                                bValid = false; // Found laminar edges
                            if (!e.IsManifold())
                                bValid = false; // Found non-manifold
                        }

                        if (adjE != null)
                        {
                            if (adjE != e)  // ignore wire edges
                                if (e.IsManifold())
                                {
                                    if (adjE.StartVertex != e.EndVertex)
                                    {
                                        IwAssert.Fails();
                                        return false;	// Connectivity Mismatch
                                    }
                                    if (adjE.EndVertex != e.StartVertex)
                                    {
                                        IwAssert.Fails();
                                        return false;	// Connectivity Mismatch
                                    }
                                }
                        }
                        e = pCCW;
                    }
                }
            }

            //! Radial and wire edge redundant info checks.

            List<IwPolyEdge> aPolyEdgeList = new List<IwPolyEdge>();
            GetLaminaEdges(aPolyEdgeList);
            for (int iN = 0; iN < aPolyEdgeList.Count; iN++)
            {
                IwPolyEdge pE = aPolyEdgeList[iN];
                if (pE.Radial == pE)
                {
                    IwAssert.Fails();
                    return false;  // lamina edges aren't really radial on themselves.
                }
                if ((pE.PolyLoop == null) || (pE.PolyFace == null))
                {
                    IwAssert.Fails();
                    return false; // Poly Loop or Poly Face of lamina edge is not valid (corruption)
                }
            }

            foreach (IwPolyEdge pWE in GetWireEdges())
            {
                // A wire edge must be listed among its start vertex's starting edges and must have
                // a partner other than itself.
                if ((!pWE.StartVertex.EnumerateStartingEdges().Contains(pWE)) || (pWE.Radial == pWE))
                {
                    IwAssert.Fails();
                    return false; // Wire edge corruption
                }
            }
            return true;
        }
        /// <summary>
        /// Gets the average length of the polyedges.
        /// </summary>
        /// <returns>Returns the average edge length.</returns>
        public double GetAverageEdgeLength()
        {
            double dLength = 0.0;
            List<IwPolyEdge> aPolyEdgeList = GetEdges();
            foreach (IwPolyEdge pPolyEdge in aPolyEdgeList)
            {
                dLength += pPolyEdge.Length();
            }
            // With no edges this divides 0.0 by 0 and returns NaN.
            return (dLength / aPolyEdgeList.Count);
        }
       
        /// <summary>
        /// Report PolyBrep in verbose mode
        /// </summary>
        /// <param name="mode">"parameter not used"</param>
        /// <returns>Detail description string of polybrep.</returns>
        public override string ToStringDetailed(int mode)
        {
            StringBuilder s = new StringBuilder();
            s.AppendFormat("IwPolyBrep ");
            List<IwPolyVertex> aPolyVertices = GetVertices();
            int iNumLaminaVert = 0;
            int iNumStandaloneVert = 0;
            foreach (IwPolyVertex pPolyVertex in aPolyVertices)
            {
                // A vertex can be counted as lamina and as standalone at once; the two counts are
                // tallied separately.
                if (pPolyVertex.IsLaminaVertex())
                    iNumLaminaVert++;
                if (pPolyVertex.IsStandaloneVertex())
                    iNumStandaloneVert++;
            }

            List<IwPolyEdge> aPolyEdges = GetEdges();
            int iNumLaminaEdges = 0;
            int iNumManifoldEdges = 0;
            int iNumNonManifoldEdges = 0;
            for (int iPE = 0; iPE < aPolyEdges.Count; iPE++)
            {
                if (aPolyEdges[iPE].IsLamina())
                    iNumLaminaEdges++;
                else if (aPolyEdges[iPE].IsManifold())
                    iNumManifoldEdges++;
                else
                    iNumNonManifoldEdges++;
            }

            List<IwPolyFace> aPolyFaces = GetPolyFaces();
            List<IwPolyRegion> aPolyRegions = GetPolyRegions();
            List<IwPolyShell> aPolyShells = GetPolyShells();

            s.AppendFormat(" Regions= {0}, Shells= {1}\n", aPolyRegions.Count, aPolyShells.Count);
            s.AppendFormat(" PolyFaces= {0}, PolyEdges= {1}, PolyVertices= {2}\n", aPolyFaces.Count, aPolyEdges.Count, aPolyVertices.Count);
            s.AppendFormat(" Lamina Edges= {0},  Manifold Edges= {1}, Non-Manifold Edges= {2}, Lamina Verts = {3}, Standalone Verts = {4}\n", iNumLaminaEdges, iNumManifoldEdges, iNumNonManifoldEdges, iNumLaminaVert, iNumStandaloneVert);
            return s.ToString();
        }

        #endregion  // Public Members
    }
}
