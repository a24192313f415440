/*
 * Edits an IwBrep's topology and geometry in five ways. It can collapse an edge into one of its
 * end vertices, split a face along its surface's discontinuity parameters, give faces, edges and
 * isolated vertices ordinal tag attributes, apply a placement with optional per-axis scale, and
 * combine several breps. Edits open EditScoper scopes on the brep, face, edge or vertex they
 * change. Several methods switch EditingEnabled or MakeComposites for the duration and set them
 * back afterward. Face subdivision depends on SplitFaceEdgesAtDiscontinuities and
 * MergeCurvesOnSurface. Both TrimAndSewBreps overloads gather their results into the first brep of
 * the list and return it.
 */
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Teltazo.SolidsSharp.Brep;


    public partial class IwBrep : IwAObject
    {

        /// <summary>
        /// Removes an edge and merges its other vertex into the surviving vertex, moving the vertexuses of the removed vertex
        /// to the surviving vertex.  Wire edges are handled separately.
        /// </summary>
        /// <param name="pEdgeToSqueeze"></param>
        /// <param name="pSurvivingVertex"></param>
        public void SqueezeEdge(IwEdge pEdgeToSqueeze, IwVertex pSurvivingVertex)
        {
            // Wire edges have no edgeuses in face loops, so the loop relinking below does not
            // apply to them and they take a separate path.
            if (pEdgeToSqueeze.IsWire())
            {
                SqueezeWireEdge(pEdgeToSqueeze, pSurvivingVertex);
                return;
            }
            // Here survivingVertex is only the edge's stored vertex. The check that follows
            // requires the caller's vertex to be one of the edge's two ends.
            IwVertex survivingVertex = pEdgeToSqueeze.Vertex;
            IwVertex deletedVertex = pEdgeToSqueeze.GetOtherVertex(survivingVertex);
            if (survivingVertex != pSurvivingVertex && deletedVertex != pSurvivingVertex)
            {
                IwAssert.Fails();
            }
            // A closed edge whose two ends are the same vertex cannot be collapsed by merging one
            // end into the other.
            if (survivingVertex == deletedVertex)
            {
                IwAssert.Fails();
            }
            using var usePoint = new EditScoper(this);
            
            // oppVertex is the end that gets absorbed, whichever end pSurvivingVertex is.
            var oppVertex = pEdgeToSqueeze.GetOtherVertex(pSurvivingVertex);
            var edgeUses = new List<IwEdgeuse>();
            // A snapshot is taken because the edge's edgeuse list is emptied in the second loop,
            // after all loops have been relinked.
            pEdgeToSqueeze.GetEdgeuses(edgeUses);

            


            using var squeeze = new EditScoper(pEdgeToSqueeze);
            // Each edgeuse is cut out of its loop by joining its clockwise neighbour to its
            // counterclockwise neighbour. A neighbour that lies on the same edge, such as the
            // partner use of an edge traversed twice in one loop, is skipped over.
            for(var i=0; i < edgeUses.Count; i++)
            {
                var stitchRequired = false;
                var storedRequired = false;

                var thisEdgeuse = edgeUses[i];

                // The UV trim curve belongs to an edgeuse that is about to be disposed, so it is
                // detached first.
                if(thisEdgeuse.UVTrimCurvePointer != null)
                {
                    thisEdgeuse.SetUVTrimCurvePointer(null);
                }
                using var editFace = new EditScoper(thisEdgeuse.Face);
                
                // If the clockwise neighbour is on this edge too, it is skipped. If the one after
                // it is also on this edge, the loop goes around only this edge's uses.
                var nextEdgeuse = thisEdgeuse.CWEdgeuse;
                    
                if(nextEdgeuse.Edge == pEdgeToSqueeze)
                {
                    stitchRequired = true;
                    nextEdgeuse = nextEdgeuse.CWEdgeuse;
                    if(nextEdgeuse.Edge == pEdgeToSqueeze)
                    {
                        storedRequired = true;
                    }
                }
                    
                var prevEdgeuse = thisEdgeuse.CCWEdgeuse;

                // This is the same test in the counterclockwise direction. With both flags set,
                // the loop holds nothing but uses of the squeezed edge, so it would be empty after
                // removal.
                if(prevEdgeuse.Edge == pEdgeToSqueeze)
                {
                    storedRequired= true;
                    prevEdgeuse = prevEdgeuse.CCWEdgeuse;
                    if(prevEdgeuse.Edge == pEdgeToSqueeze)
                    {
                        stitchRequired = true;
                    }
                }

                // The loopuse's entry pointer must not be left on an edgeuse that will be
                // disposed, so it moves to the surviving neighbour.
                if(thisEdgeuse.Loopuse.m_pEUorVU == thisEdgeuse)
                {
                    thisEdgeuse.Loopuse.m_pEUorVU = nextEdgeuse;
                }
                // An emptied loop becomes a vertex loop: a new vertexuse on the surviving vertex
                // becomes its content, and the loopuse type switches to IwVertexuse. The i%2 == 0
                // test limits this to edgeuses at even positions of edgeUses.
                if(stitchRequired && storedRequired && i%2 == 0)
                {
                    var vu = new IwVertexuse();
                    pSurvivingVertex.VertexuseList.PreInsert(vu);
                    vu.m_pSorLUorEU = thisEdgeuse.Loopuse;
                    vu.m_tVertexuseType = IwTopologyType.IwLoopuse;
                    thisEdgeuse.Loopuse.m_pEUorVU = vu;
                    thisEdgeuse.Loopuse.m_tLoopuseType = IwTopologyType.IwVertexuse;
                }
                // This splice needs the CW and CCW links of edgeuses that are still alive, so
                // disposal waits for the second loop.
                nextEdgeuse.m_pCCW = prevEdgeuse;
                prevEdgeuse.m_pCW = nextEdgeuse;
            
            }
            // Each edgeuse is removed from the edge, and its vertexuse is removed from whichever
            // end vertex owns it. Both objects are then disposed.
            for(var i=0; i < edgeUses.Count; i++)
            {
                var edgeUse = edgeUses[i];
                var vertexUse = edgeUse.Vertexuse;
                pEdgeToSqueeze.EdgeuseList.Remove(edgeUse);
                vertexUse.Vertex.VertexuseList.Remove(vertexUse);
                edgeUse.Dispose();
                vertexUse.Dispose();
            }
            // The absorbed vertex's remaining vertexuses belong to other edges. Moving them to
            // pSurvivingVertex makes those edges end there, so oppVertex is empty when it is
            // disposed.
            var otherVertexUses = new List<IwVertexuse>();
            oppVertex.GetVertexuses(otherVertexUses);
            for(var i=0; i < otherVertexUses.Count; i++)
            {
                var current = otherVertexUses[i];
                oppVertex.VertexuseList.Remove(current);
                pSurvivingVertex.VertexuseList.PostInsert(current);
            }                
            oppVertex.Dispose();
            // The edge's curve is recorded only when a deleted-curve list is being kept, and
            // before the edge is disposed.
            if(m_pDeletedCurves != null)
            {
                m_pDeletedCurves.Add(pEdgeToSqueeze.Curve);
            }            
            pEdgeToSqueeze.Dispose();
        }
        /// <summary>
        /// Assumes SurvivingVertex is swallowing the other vertex.
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="survivingVertex"></param>
        private void SqueezeWireEdge(IwEdge edge, IwVertex survivingVertex)
        {
            if(!edge.IsWire())
            {
                throw new ArgumentException("Method is applicable only for wire edges");
            }
            IwVertex deletedVertex = edge.GetOtherVertex(survivingVertex);
            // When the wire edge is one piece of a composite IwCEdge, its curve's OwningEdge is
            // that composite rather than the edge itself.
            IwEdge parentEdge = edge.Curve.OwningEdge;
            if (parentEdge is IwCEdge cedge)
            {
                //if this is a piece on a wire edge, we can extend the bounds of the surviving edge.
                IwEdge otherEdge = deletedVertex.EnumerateEdges().Where(e => e != edge && e.Curve.OwningEdge == cedge).FirstOrDefault();
                if (otherEdge != null)
                {
                    // commonParameter is the squeezed edge's parameter at the surviving end. For
                    // example, with the edge on [2,3] and the surviving vertex as its StartVertex,
                    // the value is 2. A neighbour on [3,5] that meets at the deleted end then
                    // grows to [2,5] and covers the removed piece.
                    double commonParameter = survivingVertex == edge.StartVertex ? edge.Interval.Min : edge.Interval.Max;
                    var interval = otherEdge.Interval.GetWithAddedValue(commonParameter);
                    otherEdge.Interval = interval;
                    //set the vertexuses to the new vertex
                    foreach (var vu in otherEdge.EnumerateEdgeuses().Where(eu => eu.Vertexuse.Vertex == deletedVertex))
                    {
                        deletedVertex.VertexuseList.Remove(vu.Vertexuse);
                        survivingVertex.VertexuseList.PostInsert(vu.Vertexuse);
                    }
                }
                // The squeezed piece leaves the composite's piece list before it is deleted.
                cedge.RemoveEdge(edge);
            }

            //now we should simply remove it
            DeleteWireEdgeSimple(edge);
        }
        /// <summary>
        /// Subdivides a face according to all possible discontinuities found in the natural mathematical orientations of the underlying surface
        /// coupled with optionally supplied additional discontinuities.
        /// </summary>
        /// <param name="pFace"></param>
        /// <param name="rResultingFaces"></param>
        /// <param name="eOptContinuityToSplit"></param>
        /// <param name="pOptParam"></param>
        /// <param name="pOptSplitParameters"></param>
        public void SubdivideFaceAtDiscontinuities(IwFace pFace, List<IwFace> rResultingFaces, IwContinuityType eOptContinuityToSplit=IwContinuityType.MathContinuity3, IwSrfParamType? pOptParam = null,
            List<double> pOptSplitParameters = null)
        {
            IwAssert.NotNull(pFace);
            // The output list is cleared, so it holds only this call's faces.
            rResultingFaces.Clear();
            // Both flags are forced on for the whole subdivision. The finally block sets them back
            // even if an exception is thrown.
            var oldEdit = EditingEnabled;
            var oldComposite = MakeComposites;
            EditingEnabled = true;
            MakeComposites = true;
            try
            {

                var uValues = new List<double>();
                var vValues = new List<double>();

                IwSurface iwSurface = pFace.Surface;

                // uValues and vValues receive the surface's split parameters for the requested
                // continuity.
                iwSurface.FindKnotsByMaxContinuity(eOptContinuityToSplit, false, uValues, vValues);
                // UDirection keeps only u splits. When pOptSplitParameters is given, it replaces
                // the found u values. For example, found u {0.5} and v {0.3} with parameters
                // {0.25, 0.75} become u {0.25, 0.75} and no v values. VDirection below mirrors
                // this.
                if (pOptParam.HasValue && pOptParam.Value == IwSrfParamType.UDirection)
                {
                    vValues.Clear();
                    if (pOptSplitParameters != null)
                    {
                        uValues.Clear();
                        uValues.AddRange(pOptSplitParameters);
                    }
                }
                if (pOptParam.HasValue && pOptParam.Value == IwSrfParamType.VDirection)
                {
                    uValues.Clear();
                    if (pOptSplitParameters != null)
                    {
                        vValues.Clear();
                        vValues.AddRange(pOptSplitParameters);
                    }
                }



                // With nothing to split, the face itself is the single result and no edit is made.
                if (uValues.Count == 0 && vValues.Count == 0)
                {
                    rResultingFaces.Add(pFace);
                    return;
                }

                using var edit = new EditScoper(pFace);
                var tother = new List<IwEdge>(64);
                var breakOut = false;
                // Passes over the face's edges repeat until one pass changes nothing. Each pass
                // trims degenerate null segments off B-spline edge curves, or splits an edge at
                // one, whenever the first two null values lie inside the edge's interval.
                while (!breakOut)
                {
                    breakOut = true;
                    pFace.GetEdges(tother);
                    var nullSegments = new List<double>();
                    for (int i = 0; i < tother.Count; i++)
                    {
                        IwEdge pEdge = tother[i];
                        var pCurve = pEdge.Curve;
                        if (pCurve is IwBSplineCurve pSpline)
                        {
                            pSpline.GetNullSegments(nullSegments);
                            if (nullSegments.Count > 1)
                            {
                                var interval = pEdge.Interval;
                                if (interval.ContainsValue(nullSegments[0], 1e-10) && interval.ContainsValue(nullSegments[1], 1e-10))
                                {
                                    // A null segment at the start of the edge: the curve is
                                    // trimmed to begin at the segment's end and reparameterized
                                    // onto the edge's interval. A change in knot count forces
                                    // another pass.
                                    if (IwMath.AreSame(interval.Min, nullSegments[0]))
                                    {
                                        interval = new IwExtent1d(nullSegments[1], interval.Max, false);
                                        var numKnots = pCurve.NumberNaturalKnots;
                                        pCurve.Trim(ref interval);
                                        interval = pEdge.Interval;
                                        pCurve.EditParameterization(interval);
                                        if (pCurve.NumberNaturalKnots != numKnots)
                                        {
                                            breakOut = false;
                                        }
                                    }
                                    else if (IwMath.AreSame(interval.Max, nullSegments[nullSegments.Count - 1]))
                                    {
                                        interval = new IwExtent1d(interval.Min, nullSegments[nullSegments.Count - 2], false);
                                        var numKnots = pCurve.NumberNaturalKnots;
                                        pCurve.Trim(ref interval);
                                        interval = pEdge.Interval;
                                        pCurve.EditParameterization(interval);
                                        if (pCurve.NumberNaturalKnots != numKnots)
                                        {
                                            breakOut = false;
                                        }
                                    }
                                    else
                                    {
                                        // An interior null segment: the edge is split at its first
                                        // value with composites off, so the two halves are
                                        // ordinary edges. A later pass then treats each half with
                                        // the end cases.
                                        var oldComp = MakeComposites;
                                        MakeComposites = false;
                                        try
                                        {
                                            MakeVertexSplitEdge(pEdge, nullSegments[0], out IwEdge leftEdge, out IwEdge rightEdge, out IwVertex splitVert);
                                        }
                                        finally
                                        {
                                            MakeComposites = oldComp;
                                        }
                                        breakOut = false;
                                    }
                                }
                            }
                        }
                    }
                }

                // Each face edge is then split at the knots where its curve is discontinuous,
                // before the surface itself is cut.
                SplitFaceEdgesAtDiscontinuities(pFace, IwContinuityType.MathContinuity1);

                // Despite its name, this list collects both u and v iso-curves. Closed curves are
                // appended and open ones are inserted at the front, so open curves come first when
                // the list is passed to MergeCurvesOnSurface.
                var uIntersectCurves = new List<IwCurve>();

                var uSplitSurfaces = new List<IwSurface>();

                if (uValues.Count == 0)
                {
                    uSplitSurfaces.Add(iwSurface);
                }
                else
                {
                    // pCurSurface always holds the remaining right-hand piece, and each cut adds
                    // its left piece. For example, ascending u values 0.3 and 0.6 on the domain
                    // [0,1] give [0,0.3] and [0.3,0.6] in the loop, then [0.6,1] after it.
                    var pCurSurface = iwSurface;
                    for (var i = 0; i < uValues.Count; i++)
                    {
                        var udiscontinuity = uValues[i];
                        IwCurve pCurve = null;
                        // The iso-curve is taken from the original surface, not the current piece,
                        // so it spans the whole face.
                        iwSurface.CreateIsoParametricCurve(IwSrfParamType.UDirection, udiscontinuity, Tolerance, out pCurve);
                        if (pCurve.IsClosed(pCurve.NaturalInterval))
                        {
                            uIntersectCurves.Add(pCurve);
                        }
                        else
                        {
                            uIntersectCurves.Insert(0, pCurve);
                        }

                        IwSurface pLeftSurface = null;
                        IwSurface pRightSurface = null;
                        var domain = pCurSurface.NaturalUVDomain;
                        // The test point is (u, middle v) of the current piece. A u that falls on
                        // the piece's boundary, such as its minimum or maximum, would leave an
                        // empty side, so no cut is made.
                        IwVector2d spot = domain.Mid;
                        spot.x = udiscontinuity;
                        bool atBoundary = domain.IsPoint2dOnBoundary(spot, 1e-10);
                        if (!atBoundary)
                        {
                            pCurSurface.SplitAt(udiscontinuity, IwSrfParamType.UDirection, out pLeftSurface, out pRightSurface);
                            uSplitSurfaces.Add(pLeftSurface);

                            // Intermediate pieces are unlinked once they are cut. The original
                            // surface is kept until the faces have been reassigned.
                            if (pCurSurface != iwSurface)
                            {
                                pCurSurface.Unlink();
                            }
                            pCurSurface = pRightSurface;
                        }
                    }
                    uSplitSurfaces.Add(pCurSurface);
                }

                var allSplitSurfaces = new List<IwSurface>(16);
                if (vValues.Count == 0)
                {
                    allSplitSurfaces.AddRange(uSplitSurfaces);
                }
                else
                {

                    for (var j = 0; j < vValues.Count; j++)
                    {
                        var cVDiscon = vValues[j];
                        IwCurve pVCurve;
                        iwSurface.CreateIsoParametricCurve(IwSrfParamType.VDirection, cVDiscon, Tolerance, out pVCurve);
                        if (pVCurve.IsClosed(pVCurve.NaturalInterval))
                        {
                            uIntersectCurves.Add(pVCurve);
                        }
                        else
                        {
                            uIntersectCurves.Insert(0, pVCurve);
                        }
                    }
                    // Each u strip is cut at every v value in the same way. For example, two
                    // interior u values and one interior v value give 3 strips × 2 = 6 pieces,
                    // stored strip by strip.
                    for (var i = 0; i < uSplitSurfaces.Count; i++)
                    {
                        var pCurSurface = uSplitSurfaces[i];
                        for (var j = 0; j < vValues.Count; j++)
                        {
                            var vdiscon = vValues[j];
                            IwSurface pLeftSurface = null;
                            IwSurface pRightSurface = null;
                            var domain = pCurSurface.NaturalUVDomain;
                            IwVector2d spot = domain.Mid;
                            spot.y = vdiscon;
                            bool atBoundary = domain.IsPoint2dOnBoundary(spot, 1e-10);
                            if (!atBoundary)
                            {
                                pCurSurface.SplitAt(vdiscon, IwSrfParamType.VDirection, out pLeftSurface, out pRightSurface);
                                allSplitSurfaces.Add(pLeftSurface);
                                if (pCurSurface != iwSurface)
                                {
                                    pCurSurface.Unlink();
                                }
                                pCurSurface = pRightSurface;
                            }
                        }
                        allSplitSurfaces.Add(pCurSurface);
                    }
                }
                // When every split value lay on a boundary, only the original surface remains, so
                // the face is returned as is.
                if(allSplitSurfaces.Count == 1 && allSplitSurfaces[0]== iwSurface)
                {
                    rResultingFaces.Add(pFace);
                    return;
                }
                var numRends = allSplitSurfaces.Count;
                // useSplits counts how many faces each piece has been given. The first face takes
                // the piece itself and later faces take copies, because a surface has a single
                // OwningFace.
                List<int> useSplits = Enumerable.Repeat(0, numRends).ToList();
                
                var newFaces = new List<IwFace>();

                var newlySplitEdges = new List<IwEdge>();


                // The iso-curves are imprinted on the surface. If the surface's owner is then a
                // composite face, its child faces are the results. Otherwise pFace is the only
                // result.
                MergeCurvesOnSurface(iwSurface, 1e-05, uIntersectCurves,
                    null, newFaces, newlySplitEdges,
                    true, false, false);

                var uParent = iwSurface.OwningFace;

                var rResultFaces = new List<IwFace>();
                
                if (!(uParent is IwCFace cFace))
                {
                    rResultFaces.Add(pFace);
                }
                else
                {

                    cFace.GetFaces(rResultFaces);
                }
                for (var i = 0; i < rResultFaces.Count; i++)
                {
                    var didSomething = false;
                    var curFace = rResultFaces[i];
                    var curLoops = new List<IwLoop>();
                    curFace.GetLoops(curLoops);

                    IwLoop rhsLoop = curLoops[0];
                    IwOrientationType type;
                    IwExtent2d uvExtent = new IwExtent2d();
                    // A face's piece is found from the middle of its UV extent, computed from its
                    // trim curves. For example, with pieces [0,0.5]×[0,1] and [0.5,1]×[0,1], a
                    // face extent of [0.5,1]×[0.2,0.8] has its middle at (0.75,0.5), which selects
                    // the second piece. The first piece that contains the point wins.
                    curFace.ComputeLoopOrientation(rhsLoop, out type, out var duck);
                    curFace.CalculateUVDomainFromTrimCurves(out uvExtent);
                    IwVector2d uvCentroid = uvExtent.Mid;
                    for (var j = 0u; j < numRends; j++)
                    {
                        if (allSplitSurfaces[(int)j].NaturalUVDomain.ContainsPoint2d(uvCentroid, 1e-10))
                        {
                            didSomething = true;
                            useSplits[(int)j]++;
                            IwSurface usingSurface = null;

                            if (useSplits[(int)j] > 1)
                            {
                                allSplitSurfaces[(int)j].Copy(out usingSurface);
                            }
                            else
                            {
                                usingSurface = allSplitSurfaces[(int)j];
                            }
                            // The face is rebound by setting its fields directly. Its UV domain
                            // becomes the piece's natural domain, and the piece records the face
                            // as its owner.
                            curFace.m_pSurface = usingSurface;
                            curFace.m_vUVDomain = usingSurface.NaturalUVDomain;
                            usingSurface.OwningFace = curFace;

                            break;
                        }
                    }
                    if (!didSomething)
                    {
                        IwAssert.Fails();
                    }
                }
                rResultingFaces.AddRange(rResultFaces);
                // The composite container is deleted only after its child faces have been
                // collected into the results.
                var pOldComp = uParent as IwCFace;
                if(pOldComp != null)
                {
                    DeleteCFace(pOldComp);
                }                

                // The original surface is unlinked once the pieces cover its faces.
                iwSurface.Unlink();


                var tedges = new List<IwEdge>(64);
                
                for(var i=0; i < rResultingFaces.Count;i++)
                {
                    
                    var current = rResultingFaces[i];

                    // The old parameter-space curves refer to the original surface. They are
                    // dropped here, and CreateTrimCurves rebuilds them against each face's new
                    // surface.
                    current.RemoveParameterSpaceCurves();
                    current.GetEdges(tother);
                    for (var j = 0; j < tother.Count; j++)
                    {
                        IwEdge pEdge = tother[j];
                        // An edge whose curve is owned by another edge is a piece of a composite
                        // edge. Every piece of that composite gets its own copy of the composite
                        // curve trimmed to the piece's interval, which lets the composite be
                        // disposed.
                        var iwBEdge = pEdge.Curve.OwningEdge;
                        if (iwBEdge != pEdge)
                        {
                            IwCEdge pComposite = (IwCEdge)iwBEdge;
                            var compositeCurve = pComposite.Curve;
                            if (pComposite != null)
                            {
                                pComposite.GetEdges(tedges);
                                for (var k = 0; k < tedges.Count; k++)
                                {
                                    var kEdge = tedges[k];
                                    compositeCurve.Copy(out var newSubCurve);
                                    var trimInterval = kEdge.Interval;
                                    newSubCurve.Trim(ref trimInterval);
                                    kEdge.Interval = trimInterval;
                                    kEdge.Curve = newSubCurve;
                                    newSubCurve.OwningEdge = kEdge;
                                }
                                pComposite.Dispose();
                            }
                        }
                    }
                    current.CreateTrimCurves(true, null, null, out double dummy, out dummy, out dummy, out dummy, out dummy, out dummy);

                }






            }
            finally
            {
                oldEdit = EditingEnabled = oldEdit;
                oldComposite = MakeComposites = oldComposite;
            }
        }
        /// <summary>
        /// Splits each edge of the face at every knot where its curve's continuity is below
        /// MathContinuity3. The edge list is a snapshot, so edges created by splitting are not
        /// revisited. After each split, the half that contains the next knot becomes the edge to
        /// split. For example, knots 1 and 2 on an edge over [0,3] split at 1, then the right half
        /// [1,3] is split at 2. A split that throws is ignored and the next knot is tried.
        /// </summary>
        public void SplitFaceEdgesAtDiscontinuities(IwFace pFace, IwContinuityType iwContinuityType)
        {
            var edges = new List<IwEdge>();
            pFace.GetEdges(edges);
            var knots = new List<double>(64);
            var vertexKnots = new List<double>(16);
            for(var i=0; i < edges.Count;i++)
            {
                var current = edges[i];
                var curCurve = current.Curve;
                curCurve.GetKnots(knots);
                vertexKnots.Clear();

                for(var j=0; j < knots.Count; j++)
                {
                    curCurve.ContinuityAtParameter(knots[j], out var cont);
                    if(cont < IwContinuityType.MathContinuity3)
                    {
                        vertexKnots.Add(knots[j]);
                    }
                }
                if(vertexKnots.Count == 0)
                {
                    continue;
                }
                var oldFlag = MakeComposites;
                // With composites off, the halves become independent edges rather than pieces of a
                // composite.
                MakeComposites = false;
                for(var j=0; j < vertexKnots.Count; j++)
                {
                    try
                    {
                        MakeVertexSplitEdge(current, vertexKnots[j], out IwEdge leftEdge, out IwEdge rightEdge, out IwVertex newVertex);
                        if (j < vertexKnots.Count - 1)
                        {
                            var nextKnot = vertexKnots[j + 1];
                            if (leftEdge.Interval.ContainsValue(nextKnot, 1e-10))
                            {
                                current = leftEdge;
                            }
                            else
                            {
                                current = rightEdge;
                            }
                        }
                    }
                    catch { }
                }
                MakeComposites = oldFlag;
            }
        }

        /// <summary>
        /// Gives untagged entities IwTagAttribute(lTagID, n), where n is the entity's 1-based
        /// position in its own enumeration. The counter advances for every entity, tagged or not.
        /// For example, with three faces where the second is already tagged, the first gets 1 and
        /// the third gets 3.
        /// </summary>
        public void TagBrepOrdinally(int lTagID)
        {
            var nOrdinal = 0;
            foreach (var pFace in EnumerateFaces())
            {
                var pTagAttr = pFace.FindAttribute<IwTagAttribute>();
                if (pTagAttr == null)
                {
                    var pNewTagAttr = new IwTagAttribute(lTagID, nOrdinal + 1);
                    pFace.AddAttribute(pNewTagAttr);
                }
                nOrdinal++;
            }
            nOrdinal = 0;
            // An untagged edge first takes a copy of its curve's tag, if the curve has one. Only
            // non-manifold edges that still lack a tag are numbered.
            foreach (var pEdge in EnumerateEdges())
            {
                var pTagAttr = pEdge.FindAttribute<IwTagAttribute>();
                if (pTagAttr == null)
                {
                    var pAttrCopy = pEdge.Curve.FindAttribute<IwTagAttribute>();
                    if (pAttrCopy != null)
                    {
                        pAttrCopy = new IwTagAttribute(pAttrCopy);
                        pEdge.AddAttribute(pAttrCopy);
                        pTagAttr = pAttrCopy;
                    }
                }
                if (!pEdge.IsManifold() && pTagAttr == null)
                {
                    var pNewTagAttr = new IwTagAttribute(lTagID, nOrdinal + 1);
                    pEdge.AddAttribute(pNewTagAttr);
                }
                nOrdinal++;
            }
            nOrdinal = 0;
            // Only vertices with no edges are numbered.
            foreach (var pVertex in EnumerateVertices())
            {
                if (!pVertex.EnumerateEdges().Any() && pVertex.FindAttribute<IwTagAttribute>() == null)
                {
                    var pTagAttr = new IwTagAttribute(lTagID, nOrdinal + 1);
                    pVertex.AddAttribute(pTagAttr);
                }
                nOrdinal++;
            }
        }

        /// <summary>
        /// Rotates, scales, or moves a Brep.
        /// </summary>
        /// <param name="crRotateNMove">This is a rotation and move, no scaling, use pOptScale for that.</param>
        /// <param name="cpOptScale"></param>
        public void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale = null)
        {
            using var edit = new EditScoper(this);
            // scale is the largest scale component. It multiplies the brep, vertex, face and edge
            // tolerances.
            var scale = 1.0;
            var scalevector = new IwVector3d(1, 1, 1);
            if (cpOptScale.HasValue)
            {
                scalevector = cpOptScale.Value;
                scale = cpOptScale.Value.MaxDimension;
                m_dTol = scale * m_dTol;
                // Components that differ from x by less than the already scaled tolerance are
                // snapped to x, so a nearly uniform scale counts as uniform. For example, (2,
                // 2.0000001, 2) becomes (2, 2, 2).
                if (Math.Abs(cpOptScale.Value.x - cpOptScale.Value.y) < m_dTol)
                {
                    scalevector.y = scalevector.x;
                }
                if (Math.Abs(cpOptScale.Value.x - cpOptScale.Value.z) < m_dTol)
                {
                    scalevector.z = scalevector.x;
                }
                // For a truly non-uniform scale, implicit offsets are replaced at ten times
                // tolerance and the geometry is converted to NURBS before the curves and surfaces
                // are scaled.
                if (!IwMath.AreSame(scalevector.x, scalevector.y) || !IwMath.AreSame(scalevector.x, scalevector.z))
                {
                    IwOffsetExecutive.ReplaceImplicitOffsets(this, Tolerance * 10);

                    TurnToNURBS();
                }
            }
            foreach (var vertex in EnumerateVertices())
            {
                // Each vertex point is scaled componentwise first, then rotated and moved,
                // matching the order in which curves and surfaces get the same two arguments.
                var pt = vertex.Point;
                using var edit2 = new EditScoper(vertex);
                if (cpOptScale.HasValue)
                {
                    pt.x = pt.x * scalevector.x; ;
                    pt.y = pt.y * scalevector.y;
                    pt.z = pt.z * scalevector.z;
                    vertex.SetTolerance(scale * vertex.Tolerance, false);
                   
                   
                }
                crRotateNMove.TransformPoint(pt, out pt);
                vertex.Point = pt;
            }
            foreach (var curve in EnumerateCurves())
            {
                IwAssert.NotNull(curve);
                curve.Transform(crRotateNMove, cpOptScale);
            }
            // The marker records which faces are naturally trimmed before the surfaces change. The
            // m_bNaturalTrimming flag is set back on those faces after every surface has been
            // transformed.
            using var marker = IwTopology.GetMarker();
            foreach (var face in EnumerateFaces())
            {
                if (cpOptScale.HasValue)
                {
                    face.Tolerance = scale * face.Tolerance;
                }
                if (face.IsNaturallyTrimmed())
                {
                    marker.Mark(face);
                }
            }
            foreach (var surface in EnumerateSurfaces())
            {
                IwAssert.NotNull(surface);
                var face = surface.OwningFace;
                using var edit2 = new EditScoper(face);
                try
                {
                    surface.Transform(crRotateNMove, cpOptScale);
                    // For analytic surfaces, the face's UV domain is refreshed from the
                    // transformed surface. When scaling, parameter-space curves are dropped.
                    if (surface is IwAnalyticSurface)
                    {
                        face.UVDomain = surface.NaturalUVDomain;
                    }
                    if (cpOptScale.HasValue)
                    {
                        face.RemoveParameterSpaceCurves();
                    }
                }
                catch
                {
                    //covers scenario where transformation doesn't work on all NURBS type surface - replace surface
                    if (surface is IwBSplineSurface pSpline)
                    {
                        IwBSplineSurface copy = new IwBSplineSurface(pSpline);
                        copy.Transform(crRotateNMove, cpOptScale);
                        this.ReplaceSurface(face, copy, false, null, false, true, true);
                    }
                    else
                    {
                        IwAssert.Fails();
                    }
                }
            }
            foreach (var face in EnumerateFaces())
            {
                if (marker.IsMarked(face))
                {
                    face.m_bNaturalTrimming = true;
                }
            }
            if (cpOptScale.HasValue)
            {
                foreach (var edge in EnumerateEdges())
                {
                    edge.SetTolerance(scale * edge.Tolerance, false);
                }
            }
        }
        /// <summary>
        /// Combines the breps into the first one, which is changed in place and returned. Fewer
        /// than two breps return null. For each later brep, the first brep's faces that coincide
        /// with that brep's lamina edges are deleted, then the same is done the other way round.
        /// The two are merged, and the whole result is sewn at 100 times the first brep's
        /// tolerance, using all processors.
        /// </summary>
        public static IwBrep TrimAndSewBreps(List<IwBrep> brepsToTrimAndSew)
        {
            if (brepsToTrimAndSew.Count < 2)
            {
                return null;
            }
            var firstBrep = brepsToTrimAndSew[0];
            for (var i = 1; i < brepsToTrimAndSew.Count; i++)
            {
                var bodyToCheck = brepsToTrimAndSew[i];

                List<IwEdge> edges = new List<IwEdge>();
                bodyToCheck.GetLaminaEdges(edges);
                var toRemove = new List<IwFace>();
                //find any shared faces between current brep and new trim
                firstBrep.FindCoincidentFacesFromEdges(edges, toRemove);
                firstBrep.EditingEnabled = true;
                if (toRemove.Count > 0)
                {

                    firstBrep.DeleteFacesAndSurroundingWireEdgesVertices(toRemove, false, true);

                }
                //now the reverse
                var edges2 = new List<IwEdge>();
                firstBrep.GetLaminaEdges(edges2);
                // FindCoincidentFacesFromEdges clears toRemove first, so faces already deleted from
                // the first brep are not passed to the second brep.
                bodyToCheck.FindCoincidentFacesFromEdges(edges2, toRemove);
                bodyToCheck.EditingEnabled= true;
                if (toRemove.Count > 0)
                {
                    bodyToCheck.DeleteFacesAndSurroundingWireEdgesVertices(toRemove, false, true);
                }

                firstBrep.MergeBrep(bodyToCheck, IwMergeOperationType.CombineOnly, 0, true);


                var sewTool = new IwSew(new IwSewCallBack(), firstBrep.Tolerance * 100, true, false);

                var pMTStuff = new ParallelOptions() { MaxDegreeOfParallelism = System.Environment.ProcessorCount };
                // Sewing runs once per added brep, so each later brep is sewn onto the already
                // sewn accumulation.
                sewTool.DoSewing(firstBrep, pMTStuff, null, null, out int dummy, out dummy,out double maxTol, out double dumm, false);
            }
            return firstBrep;
        }
        /// <summary>
        /// Merges all of the breps "toTrim" into one larger brep, then trims it against each of the trimming breps and sews them together.
        /// </summary>
        /// <param name="brepsToTrim"></param>
        /// <param name="trimmingBreps"></param>
        /// <returns></returns>
        public static IwBrep TrimAndSewBreps(List<IwBrep> brepsToTrim, List<IwBrep> trimmingBreps)
        {
            // An empty list fails the assertion and returns null. Null entries after the first are
            // skipped while merging.
            if (brepsToTrim.Count == 0)
            {
                IwAssert.Fails();
                return null;
            }
            // All brepsToTrim are merged into the first brep before any trimming, so each trimming
            // brep is checked against the combined body.
            var firstBrep = brepsToTrim[0];
            for (var i = 1; i < brepsToTrim.Count; i++)
            {

                var dependentBrep = brepsToTrim[i];
                if (dependentBrep is null)
                {
                    continue;
                }

                firstBrep.MergeBrep(dependentBrep, IwMergeOperationType.CombineOnly, 0, true);

            }
            firstBrep.EditingEnabled = true;
            // Unlike the one-list overload, only the accumulated brep loses faces that coincide
            // with the trimming brep's lamina edges, and the trimming brep is merged whole.
            for (var i = 0; i < trimmingBreps.Count; i++)
            {
                var trimmingBrep = trimmingBreps[i];
                List<IwEdge> edges = new List<IwEdge>();
                trimmingBrep.GetLaminaEdges(edges);
                var toRemove = new List<IwFace>();
                //find any shared faces between current brep and new trim
                firstBrep.FindCoincidentFacesFromEdges(edges, toRemove);
                firstBrep.EditingEnabled = true;
                if (toRemove.Count > 0)
                {
                    var keepVertices = false;
                    firstBrep.DeleteFacesAndSurroundingWireEdgesVertices(toRemove, false,
                        keepVertices);
                }

                firstBrep.MergeBrep(trimmingBrep, IwMergeOperationType.CombineOnly, 0, true);


                // Sewing uses 10 times the tolerance, with the manifold-solid and
                // split-edges-with-vertices options on. It runs after each trimming brep is
                // merged.
                var sewTool = new IwSew(new IwSewCallBack(), firstBrep.Tolerance * 10, true, false);

                var pMTStuff = new ParallelOptions() { MaxDegreeOfParallelism = System.Environment.ProcessorCount };
                sewTool.m_bMakingManifoldSolid = true;
                sewTool.m_bSplitEdgesWithVertices = true;
                sewTool.DoSewing(firstBrep, pMTStuff, null, null, out int dummy, out dummy, out double maxTol, out double dumm, false);
            }
            return firstBrep;
        }
    }
