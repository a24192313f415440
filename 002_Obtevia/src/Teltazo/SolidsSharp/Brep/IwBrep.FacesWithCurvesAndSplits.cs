/*
 * Builds boundary-representation faces from loops of boundary curves, and splits an edge by
 * inserting a vertex. It also holds helpers that create regions, shells and isolated shell
 * vertices, and that strip the model down to manifold form. MakeFaceWithCurves is the core path:
 * it walks a flat curve list partitioned by loop counts, turns each curve into a wire edge joined
 * to shell vertices found or created within tolerance, selects one edgeuse per edge and hands them
 * to MakeFace. MakeFaceWithCurvesFast prepares input for it, and MakeFacesWithCurves subdivides
 * its result. MakeVertexSplitEdge divides the edge's curve interval, either copying and trimming
 * the curve or sharing it through a composite edge built by SplitEdge, and then splices new
 * edgeuses and vertexuses into each loop ring beside the old ones.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep;

public partial class IwBrep : IwAObject
{
    /// <summary>
    /// The curve lists are flat: crCurveLoops[j] gives how many consecutive entries belong to loop
    /// j, and crCurveOrientations is indexed the same way, so loop sizes [3, 4] use entries 0 to 2,
    /// then 3 to 6. At least one of the 3D or UV lists must be given. A missing 3D curve is made by
    /// lifting its UV curve onto pSurface over crUVDomain. The face outputs stay null unless
    /// MakeFace succeeds.
    /// </summary>
    public void MakeFaceWithCurves(IwRegion pRegion,
        List<int> crCurveLoops,
        List<IwCurve> cpOpt3DCurves,
        List<IwCurve> cpOptUVCurves,
        List<IwOrientationType> crCurveOrientations,
        List<IwVector3d> crLoopPoints,
        IwSurface pSurface,
        IwExtent2d crUVDomain,
        IwOrientationType eSurfaceOrientation,
        out IwRegion rpNewRegion,
        out IwShell rpNewShell,
        out IwFace rpNewFace)
    {
        // Initialize output parameters
        rpNewRegion = null;
        rpNewShell = null;
        rpNewFace = null;

        // Throw an exception if neither 3D nor UV curves are specified
        if (cpOpt3DCurves == null && cpOptUVCurves == null)
        {
            IwAssert.Throw(IwThrowExceptions.ComputationError);
        }

        // Verify that at least one curve loop exists
        if (crCurveLoops.Count == 0)
        {
            IwAssert.Throw(IwThrowExceptions.ComputationError);
        }

        // Verify that the first 3D curve is not null if provided
        if (cpOpt3DCurves != null && cpOpt3DCurves.Count > 0 && cpOpt3DCurves[0] == null)
        {
            IwAssert.Throw(IwThrowExceptions.ComputationError);
        }

        // Determine the tolerance to apply for the operation
        double dTolerance = this.Tolerance;
        // A brep tolerance under 1e-10 counts as unset, so one is derived from model size and
        // stored with SetTolerance. The derived value is the bounding-box diagonal times 1e-4, so
        // a diagonal of 100 gives 0.01. If no extent is produced, a diagonal of 1.0 is assumed,
        // giving 1e-4.
        if (dTolerance < 1e-10)
        {
            if (cpOpt3DCurves != null && cpOpt3DCurves.Count > 0)
            {
                IwExtent3dBuilder xBuilder = new();
                foreach (var cpCurve in cpOpt3DCurves)
                {
                    var box = cpCurve.CalculateBoundingBox();
                    xBuilder.AddExtent(in box);
                }
                var tolerance = xBuilder.ToExtent(0.0);
                dTolerance =  (tolerance?.DiagonalVector.Length() ?? 1.0) * 1e-05 * 10.0;
                SetTolerance(dTolerance);

            }
            else
            {
                // Calculate tolerance based on the bounding box of the surface when no 3D curves are given
                var box = pSurface.CalculateBoundingBox();
                dTolerance = (box?.DiagonalVector.Length() ?? 1.0) * 1e-05 * 10.0;
                SetTolerance(dTolerance);
            }
        }
        // nDone is the offset of the current loop's first entry in the flat curve and orientation
        // lists. It advances by the full loop count, degenerate curves included.
        int nDone = 0;
        List<IwVertex> xNewShellVertices = [];         // Vertices created for shell CCW loop	
        List<IwEdge> xNewWireEdges = [];               // Wire edges created
        List<int> xWireEdgeOrient = [];                // Wire edges orientation w/r to new vertices above
        List<int> xLoopSizes = [];                     // Number of edges for each loop
        List<IwVertex> xNewVertices = [];              // All new vertices created including most that are above.
        // xNewEdges and xWireEdgeOrient stay parallel: each processed curve, whether it makes a
        // new edge or reuses a coincident one, appends exactly one entry to each, and the second
        // pass pairs them by index.
        List<IwEdge> xNewEdges = [];                   // All new edges created including most that are above.

        // The finally block always runs. xNewWireEdges and xNewVertices are cleared only after
        // MakeFace returns a face, so a throw anywhere earlier deletes every wire edge and vertex
        // created here, while success leaves nothing to delete.
        try
        {
            // One size slot per loop, filled after each loop with its count of non-degenerate
            // curves.
            ArrayListUtils.SetSize(xLoopSizes, crCurveLoops.Count);

            List<IwCurve> cpCurves;
            if (cpOpt3DCurves != null)
                cpCurves = cpOpt3DCurves;
            else
                cpCurves = null;
            // A surface failing the full validity check at this tolerance is reported through
            // IwAssert.Fails before any topology is built.
            if (!pSurface.PassesValidityCheck(IwValidityCheckType.CheckAll, dTolerance, out _))
            {
                IwAssert.Fails("Surface Validity Check Failed");
            }
            for (int j = 0; j < crCurveLoops.Count; j++)
            {
                // The shell vertex list is reset for each loop, so curve endpoints are matched
                // against vertices of the same loop only, never across loops.
                int iDegenerateCnt = 0;
                xNewShellVertices.Clear();
                for (int i = 0; i < crCurveLoops[j]; i++)
                {
                    IwCurve c = null;
                    if (cpOpt3DCurves is not null)
                    {
                        c = cpOpt3DCurves[i + nDone];
                        IwAssert.NotNull(c);
                    }

                    IwCurve pCurveUV = null;
                    if (cpOptUVCurves is not null)
                    {
                        pCurveUV = cpOptUVCurves[i + nDone];
                        IwAssert.NotNull(pCurveUV);
                        // ConvertTo2D is called on the caller's own UV curve object; the same list
                        // is later passed to CreateTrimCurves.
                        pCurveUV.ConvertTo2D();
                    }
                    if (c == null)
                    {
                        IwAssert.IsTrue(pCurveUV is not null);
                        // LiftCurve maps the UV curve into 3D using a quarter of the tolerance,
                        // keeping its deviation well inside the tolerance used for vertex
                        // matching. If lifting throws, a degenerate B-spline at the point at the
                        // middle of the UV curve's interval is built instead of failing the whole
                        // face.
                        try
                        {
                            pSurface.LiftCurve(crUVDomain, pCurveUV,
                           pCurveUV.NaturalInterval, dTolerance / 4, out var _, out var pCurve3D);

                            IwAssert.NotNull(pCurve3D);
                            c = pCurve3D;
                        }
                        catch
                        {
                            IwVector3d vLoc = new();
                            pCurveUV.EvaluatePoint(pCurveUV.NaturalInterval.Evaluate(.5), out vLoc);
                            IwBSplineCurve.CreateDegenerateCurve(3, in vLoc, out var pDegenerateCurve);
                            c = pDegenerateCurve;
                        }
                    }

                    var rCurveExtent = c.NaturalInterval;
                    // Curves that are degenerate or shorter than the tolerance (length estimated
                    // with argument 5) add no edge: they are unlinked and counted so that the
                    // loop's size excludes them. cpCurves refers to the caller's 3D list itself,
                    // so the entry is nulled there too.
                    if (c.IsDegenerate() ||
                        c.ApproximateLength(rCurveExtent, 5) < dTolerance)
                    {
                        iDegenerateCnt++;
                        c.Unlink();
                        if (cpCurves != null) cpCurves[i + nDone] = null;
                        continue;
                    }
                    // The curve is traversed from dParameter to dParameter2. For an
                    // opposite-oriented curve the two swap, so vPoint is always the start in the
                    // loop's direction, and iStartOrient becomes 1.
                    double dParameter = rCurveExtent.Min;
                    double dParameter2 = rCurveExtent.Max;
                    var eOrientCCW = IwOrientationType.SameOrientation;
                    int iStartOrient = 0;
                    if (crCurveOrientations[i + nDone] == IwOrientationType.OppositeOrientation)
                    {
                        dParameter = rCurveExtent.Max;
                        dParameter2 = rCurveExtent.Min;
                        eOrientCCW = IwOrientationType.OppositeOrientation;
                        iStartOrient = 1;
                    }

                    c.EvaluatePoint(dParameter, out IwVector3d vPoint);
                    c.EvaluatePoint(dParameter2, out IwVector3d vPoint2);

                    // A miss is retried once with the tolerance widened by the dDiff returned from
                    // the first search; a second miss fails.
                    my_search_vertex_list(xNewShellVertices, vPoint, dTolerance, out var bFound, out int iFoundIndex,
                    out double dDiff);
                    if (xNewShellVertices.Count > 0 && !bFound)
                    {
                        my_search_vertex_list(xNewShellVertices, vPoint, dTolerance + dDiff, out bFound,
                            out iFoundIndex, out dDiff);
                        if (!bFound)
                        {
                            IwAssert.Fails();
                        }
                    }

                    IwVertex pStartVertex = null;
                    // Only an empty vertex list creates the start vertex. Afterwards every curve
                    // of the loop must begin where some earlier curve of that loop began or ended,
                    // or a computation error is thrown.
                    if (xNewShellVertices.Count == 0 && bFound == false)
                    {
                        MakeShellVertex(pRegion, vPoint, out _, out pStartVertex);
                        xNewVertices.Add(pStartVertex);
                        xNewShellVertices.Add(pStartVertex);
                    }
                    else if (bFound == false)
                    {
                        IwAssert.Throw(IwThrowExceptions.ComputationError);
                    }
                    else
                    {
                        pStartVertex = xNewShellVertices[iFoundIndex];
                    }

                    // Ends coinciding within tolerance mark a closed curve, which is rejected,
                    // with a warning first, only if it is also shorter than the tolerance.
                    if (vPoint2.DistanceBetweenSquared(in vPoint) < dTolerance * dTolerance)
                    {
                        if (c.ApproximateLength(rCurveExtent, 5) < dTolerance)
                        {
                            IwAssert.Warning("3D Edge of Face is less than tolerance of Brep");
                            IwAssert.Throw(IwThrowExceptions.ComputationError);
                        }
                    }

                    // The end point is searched at plain tolerance. Only for the loop's last curve
                    // is a miss retried with widened tolerance and then made fatal, because that
                    // curve must close the loop onto an existing vertex. Earlier curves that miss
                    // get a new end vertex in the else branch below.
                    my_search_vertex_list(xNewShellVertices, vPoint2, dTolerance, out bool bEndFound, out iFoundIndex,
                    out dDiff);
                    if (i == crCurveLoops[j] - 1 && bEndFound == false)
                    {
                        my_search_vertex_list(xNewShellVertices, vPoint2, dTolerance + dDiff, out bEndFound,
                            out iFoundIndex, out dDiff);

                        if (!bEndFound)
                        {
                            IwAssert.Throw(IwThrowExceptions.ComputationError);
                        }
                    }

                    if (bEndFound == true)
                    {
                        var p10Vertex = xNewShellVertices[iFoundIndex];

                        // Ending on the most recently added vertex, for instance a one-curve loop
                        // closing on its own start vertex, requires the curve to be at least
                        // tolerance long.
                        if (p10Vertex == xNewShellVertices[xNewShellVertices.Count - 1])
                        {
                            var iax = c.ApproximateLength(c.NaturalInterval, 5);
                            if (iax < dTolerance)
                            {
                                IwAssert.Throw(IwThrowExceptions.ComputationError);
                            }
                        }

                        // With both ends on existing vertices, the curve may duplicate an edge
                        // already listed in xNewEdges. A coincident edge deviating by less than a
                        // thousandth of the tolerance is reused instead of adding a second edge.
                        if (bFound)
                        {
                            // See if the curve matches an existing edge.
                            my_find_coin_edge(pStartVertex, p10Vertex, c, dTolerance,
                            xNewEdges, out bool bCoincident, out bool edgeUse, out int iEdgeIndex, out double deviation);

                            // On reuse, the curve is discarded and the existing edge is listed
                            // again with its own orientation flag. A false edgeUse flips
                            // iStartOrient. Either branch below then appends a value equal to
                            // iStartOrient: for example, stored 0 and iStartOrient 1 gives 1 - 0 =
                            // 1.
                            if (bCoincident && deviation < dTolerance * .001)
                            {
                                c.Unlink();
                                if (cpCurves != null) cpCurves[i + nDone] = null;
                                xNewEdges.Add(xNewEdges[iEdgeIndex]);
                                if (edgeUse == false)
                                {
                                    iStartOrient = 1 - iStartOrient;
                                }

                                if (xWireEdgeOrient[iEdgeIndex] == iStartOrient)
                                {
                                    xWireEdgeOrient.Add(xWireEdgeOrient[iEdgeIndex]);
                                }
                                else
                                {
                                    xWireEdgeOrient.Add(1 - xWireEdgeOrient[iEdgeIndex]);
                                }

                                continue;
                            }
                        }

                        // A new wire edge between two existing vertices is tracked in
                        // xNewWireEdges so that the finally block can delete it if the face is not
                        // built.
                        MakeWireEdge(pRegion, pStartVertex, p10Vertex, c, rCurveExtent, eOrientCCW, out IwEdge pWireEdge);
                        xNewEdges.Add(pWireEdge);
                        xWireEdgeOrient.Add(iStartOrient);
                        xNewWireEdges.Add(pWireEdge);
                    }
                    else
                    {
                        // The end meets no vertex yet, so MakeWireEdgeVertex creates the edge
                        // together with a new vertex at vPoint2, which later curves of the loop
                        // may start or end on.
                        MakeWireEdgeVertex(pRegion, pStartVertex, c, rCurveExtent, eOrientCCW,
                            vPoint2, out IwEdge pWireEdge, out IwVertex pVertex2);
                        xNewEdges.Add(pWireEdge);
                        xWireEdgeOrient.Add(iStartOrient);
                        xNewVertices.Add(pVertex2);
                        xNewWireEdges.Add(pWireEdge);
                        xNewShellVertices.Add(pVertex2);
                    }
                }

                // Example: a loop of 4 curves with one degenerate records size 3, while nDone
                // still advances by 4. A reused coincident edge still counts toward the size.
                nDone += crCurveLoops[j];
                xLoopSizes[j] = crCurveLoops[j] - iDegenerateCnt;
            }

            var xNewShellVertexList = new List<IwVertex>();
            List<IwEdgeuse> pFaceuseEUList = [];
            List<IwEdgeuse> xNewEdgeuses = [];

            // Each loop point becomes an isolated shell vertex passed to MakeFace. These vertices
            // are also registered for deletion if the face is not completed.
            for (int i = 0; i < crLoopPoints.Count; ++i)
            {
                var pt = crLoopPoints[i];
                MakeShellVertex(pRegion, pt, out _, out var pVertex);

                xNewVertices.Add(pVertex);
                xNewShellVertexList.Add(pVertex);
            }

            // For each listed edge, the first edgeuse whose orientation matches its flag (0 for
            // SameOrientation, 1 for OppositeOrientation) is chosen. pFaceuseEUList therefore
            // follows the order of xNewEdges loop by loop, and xLoopSizes tells MakeFace where
            // each loop ends.
            for (int nW = 0; nW < xNewEdges.Count; ++nW)
            {
                var pWire = xNewEdges[nW];
                var iOrient = xWireEdgeOrient[nW];
                pWire.GetEdgeuses(xNewEdgeuses); // get all pEup on pWire (right or left)
                for (int j = 0; j < xNewEdgeuses.Count; j++)
                {
                    var pEu = xNewEdgeuses[j];
                    if (pEu.Orientation == IwOrientationType.SameOrientation && iOrient == 0)
                    {
                        pFaceuseEUList.Add(pEu);
                        break;
                    }

                    if (pEu.Orientation == IwOrientationType.OppositeOrientation && iOrient == 1)
                    {
                        pFaceuseEUList.Add(pEu);
                        break;
                    }
                }
            }

            // If every curve was dropped as degenerate, no edge exists and no face can be made.
            if (xNewEdges.Count == 0)
            {
                IwAssert.Fails();
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }

            MakeFace(pRegion, xLoopSizes, pFaceuseEUList,
                xNewShellVertexList, pSurface, crUVDomain, eSurfaceOrientation, out rpNewRegion, out rpNewShell,
                out rpNewFace);

            if (rpNewFace == null)
            {
                IwAssert.Throw(IwThrowExceptions.ComputationError);
            }

            // Emptying these lists keeps the finally block from deleting the wire edges and
            // vertices that are now part of the face.
            xNewWireEdges.Clear();
            xNewVertices.Clear();
            if (cpOptUVCurves != null)
            {
                // Reverse the UV curves if using this existing surface in reverse
                if (eSurfaceOrientation == IwOrientationType.OppositeOrientation)
                {
                    for (int i = 0; i < cpOptUVCurves.Count; i++)
                    {
                        var pUVCurve = cpOptUVCurves[i];
                        IwAssert.NotNull(pUVCurve);
                        IwExtent1d uvCurveInterval = pUVCurve.NaturalInterval;
                        // The interval is passed by ref, so the reversal may update it before the
                        // curves become trim curves.
                        pUVCurve.ReverseParameterization(uvCurveInterval, ref uvCurveInterval);
                    }
                }

                // The UV list keeps every entry, including curves dropped as degenerate, in the
                // same flat order as crCurveOrientations.
                rpNewFace.CreateTrimCurves(false, cpOptUVCurves, crCurveOrientations,
                                        out _, out _, out _, out _, out _, out _);
            }
        }
        finally
        {
            // Remove the temporary wire edges and vertices if the face was not completed
            EditingEnabled = true;
            // EditingEnabled is switched on first so that the deletions can proceed; it is left on
            // afterwards.
            foreach (var edge in xNewWireEdges)
            {
                DeleteEdge(edge);
            }

            foreach (var vertex in xNewVertices)
            {
                DeleteVertex(vertex);
            }
        }
    }

    /// <summary>
    /// Each UV B-spline is wrapped as an IwCrvOnSurf on pSurface over crUVDomain and passed as a 3D
    /// curve with no UV list. MakeFaceWithCurves therefore skips lifting and creates no trim curves
    /// from UV input.
    /// </summary>
    public void MakeFaceWithCurvesFast(IwRegion pRegion,
        List<int> crCurveLoops,
        List<IwBSplineCurve> crUVCurves,
        List<IwOrientationType> crCurveOrientations,
        List<IwVector3d> crLoopPoints,
        IwSurface pSurface,
        IwExtent2d crUVDomain,
        IwOrientationType eSurfaceOrientation,
        out IwRegion rpNewRegion,
        out IwShell rpNewShell,
        out IwFace rpNewFace)
    {
        // An empty loop list is reported before any curve is wrapped.
        if (crCurveLoops.Count == 0)
        {
            IwAssert.Fails();
        }

        var xLoopSizes = new List<int>(64);
        ArrayListUtils.SetSize(xLoopSizes, crCurveLoops.Count);
        var xPassCurveList = new List<IwCurve>(256);
        for (int i = 0; i < crUVCurves.Count; i++)
        {
            var pCurveOnSurface = new IwCrvOnSurf(crUVCurves[i], pSurface,
                crUVDomain, 1);

            IwAssert.NotNull(pCurveOnSurface);
            xPassCurveList.Add(pCurveOnSurface);
        }

        MakeFaceWithCurves(pRegion,
            crCurveLoops, xPassCurveList, null,
            crCurveOrientations, crLoopPoints,
            pSurface, crUVDomain, eSurfaceOrientation,
            out rpNewRegion, out rpNewShell, out rpNewFace);
    }

    /// <summary>
    /// A single face is built by MakeFaceWithCurves, then SubdivideFaceAtDiscontinuities splits
    /// that face and fills rNewFaces. The region and shell outputs come from the first step.
    /// </summary>
    public void MakeFacesWithCurves(IwRegion pRegion,
        List<int> crCurveLoops,
        List<IwCurve> cpOpt3DCurves,
        List<IwCurve> cpOptUVCurves,
        List<IwOrientationType> crCurveOrientations,
        List<IwVector3d> crLoopPoints,
        IwSurface pSurface,
        IwExtent2d crUVDomain,
        IwOrientationType eSurfaceOrientation,
        out IwRegion rpNewRegion,
        out IwShell rpNewShell,
        List<IwFace> rNewFaces)
    {
        IwFace cpFace = null;

        MakeFaceWithCurves(pRegion, crCurveLoops, cpOpt3DCurves, cpOptUVCurves,
            crCurveOrientations, crLoopPoints,
            pSurface, crUVDomain, eSurfaceOrientation, out rpNewRegion, out rpNewShell, out cpFace);

        SubdivideFaceAtDiscontinuities(cpFace, rNewFaces);
    }

    /// <summary>
    /// Keeps faces that separate a kept region from a dropped one, plus faces between two kept
    /// regions when bKeepInteriorFaces is set. It then removes leftover wire edges and shell
    /// vertices and resets the void flags. With pOptRegionsToKeep null, every region except the
    /// infinite one is kept. EditingEnabled is forced on for the edit and restored in finally, even
    /// on failure.
    /// </summary>
    public void MakeManifold(List<IwRegion> pOptRegionsToKeep, bool bKeepInteriorFaces)
    {
        var enableSave = EditingEnabled;
        EditingEnabled = true;

        try
        {
            var regions = new List<IwRegion>();

            if (pOptRegionsToKeep != null)
                // Remove all but the previously specified regions
            {
                regions.AddRange(pOptRegionsToKeep);
            }
            else
                // Remove the infinite region(s) for our default case
            {
                GetRegions(regions);
                // Only the first entry equal to InfiniteRegion is removed.
                for (int i = 0; i < regions.Count; i++)
                {
                    if (regions[i] == InfiniteRegion)
                    {
                        regions.RemoveAt(i);
                        break;
                    }
                }
            }

            if (regions.Count == 0)
            {
                IwAssert.Fails();
            }

            var faceList = new List<IwFace>();
            GetFaces(faceList);
            for (int i = 0; i < faceList.Count; i++)
            {
                var face = faceList[i];
                face.GetFaceuses(out var pFUIn, out var pFUOut);

                var pRInUse = pFUIn.Shell.Region;
                var pROutUse = pFUOut.Shell.Region;
                IwAssert.NotNull(pRInUse);
                IwAssert.NotNull(pROutUse);

                // The delete test reads: same region on both sides, OR (both kept or both dropped,
                // and not a kept interior face). Examples: inside kept, outside infinite: kept.
                // Both kept with bKeepInteriorFaces: kept. Both kept without it: deleted. The same
                // region on both sides is always deleted.
                bool bKeepIn = regions.Contains(pRInUse);

                bool bKeepOut = regions.Contains(pROutUse);


                // Face has both sides in saved region - delete it or it has
                // both sides not in saved region - delete
                if (pRInUse == pROutUse || bKeepIn == bKeepOut && !(bKeepInteriorFaces && bKeepIn))
                {
                    DeleteFace(face);
                }
            }

            var edgeList = new List<IwEdge>();
            GetEdges(edgeList);
            // Deleting faces can leave edges without faces; these wires are removed here, and
            // vertices left as shell vertices after that.
            for (int i = 0; i < edgeList.Count; i++)
            {
                var edge = edgeList[i];
                // If the edge is still a wire, delete it
                if (edge.IsWire())
                {
                    DeleteEdge(edge);
                }
            }

            var vertexList = new List<IwVertex>();
            GetVertices(vertexList);
            for (int i = 0; i < vertexList.Count; i++)
            {
                var vertex = vertexList[i];
                // If the vertex is still a shell vertex, delete it
                if (vertex.IsShellVertex())
                {
                    DeleteVertex(vertex);
                }
            }

            // Refresh the regions list
            GetRegions(regions);
            // Only the infinite region ends up marked void; every other listed region is marked
            // non-void.
            for (int i = 0; i < regions.Count; i++)
            {
                if (regions[i] == InfiniteRegion)
                {
                    regions[i].IsVoidRegion = true;
                }
                else
                {
                    regions[i].IsVoidRegion = false;
                }
            }
        }
        finally
        {
            EditingEnabled = enableSave;
        }
    }

    /// <summary>
    /// Creates a region flagged void holding one faceuse-type shell and appends it to the brep's
    /// region list. No faces or vertices are made.
    /// </summary>
    public void MakeRegionAndFaceuseShell(out IwRegion rpNewRegion, out IwShell rpNewShell)
    {
        var newShell = new IwShell();
        var newVolume = new IwRegion()
        {
            IsVoidRegion = true
        };

        newShell.SetShellType(IwTopologyType.IwFaceuse);
        newVolume.ShellList.PostInsert(newShell);

        RegionList.PostInsert(newVolume);

        rpNewRegion = newVolume;
        rpNewShell = newShell;
    }

    /// <summary>
    /// Links region, shell, vertexuse and vertex both ways: the vertexuse records the shell as its
    /// parent with type IwShell, and the shell points back to the vertexuse. The vertex gets no
    /// point here; MakeShellVertex sets it.
    /// </summary>
    public void MakeShellVertexTopology(IwRegion pRegion, out IwShell rpNewShell, out IwVertex rpNewVertex)
    {
        IwAssert.NotNull(pRegion);
        var shell = new IwShell(); // shell that wraps around this topology structure
        IwAssert.NotNull(shell);
        var vertex = new IwVertex();
        IwAssert.NotNull(vertex);
        var vertUse = new IwVertexuse();
        IwAssert.NotNull(vertUse);

        pRegion.ShellList.PostInsert(shell);

        // The vertex goes to the head of the brep's vertex list, and its single vertexuse to the
        // head of the vertex's use list.
        AddToVertexListHead(vertex);
        vertex.VertexuseList.PreInsert(vertUse);
        shell.Vertexuse = vertUse;
        vertUse.m_tVertexuseType = IwTopologyType.IwShell;
        vertUse.m_pSorLUorEU = shell;
        vertex.Tolerance = Tolerance;

        rpNewShell = shell;
        rpNewVertex = vertex;
    }

    public void MakeShellVertex(IwRegion pRegion, IwVector3d crPoint, out IwShell rpNewShell, out IwVertex rpNewVertex)
    {
        IwAssert.IsTrue(pRegion != null);

        MakeShellVertexTopology(pRegion, out rpNewShell, out rpNewVertex);

        // The point is set once the topology exists; the vertex and then the shell are passed to
        // OnAddObject.
        rpNewVertex.Point = crPoint;
        rpNewVertex.Tolerance = Tolerance;

        OnAddObject(rpNewVertex);
        OnAddObject(rpNewShell);
    }

    /// <summary>
    /// Splits an edge, pEdgeToSplit, at an interior location
    /// (i.e., not at either existing end vertex).
    /// </summary>
    /// <param name="pEdgeToSplit"></param>
    /// <param name="dEdgeSplitParameter"></param>
    /// <param name="rpNewEdge1"></param>
    /// <param name="rpNewEdge2"></param>
    /// <param name="rpNewVertex"></param>
    public IwStatus MakeVertexSplitEdge(
        IwEdge pEdgeToSplit,
        double dEdgeSplitParameter,
        out IwEdge rpNewEdge1,
        out IwEdge rpNewEdge2,
        out IwVertex rpNewVertex)
    {
        // When the parameter falls at either end, IwStatus.Error is returned with the existing end
        // vertex in rpNewVertex, and both edge outputs stay null.
        rpNewEdge1 = null;
        rpNewEdge2 = null;
        // make sure vertex is initialized to NULL on error
        rpNewVertex = null;

        if (EditingEnabled == false)
            IwAssert.Fails();
        // Validate input arguments
        IwAssert.IsTrue(pEdgeToSplit != null);

        var rEdgeInterval = pEdgeToSplit.Interval;

        // The parameter must lie in the edge interval within 1e-10. Values within 1e-10 of an end
        // count as splits at that end.
        if (rEdgeInterval.ContainsValue(dEdgeSplitParameter, 1e-10) == false)
        {
            IwAssert.Fails();
        }

        bool c0MinimumSplit = false;
        bool c0MaximumSplit = false;
        if (dEdgeSplitParameter < rEdgeInterval.Min + 1e-10)
        {
            c0MinimumSplit = true;
        }

        if (dEdgeSplitParameter > rEdgeInterval.Max - 1e-10)
        {
            c0MaximumSplit = true;
        }

        // An interior parameter still counts as an end split when the piece on that side is
        // shorter than the adjacent vertex tolerance plus the edge tolerance. A length with
        // argument 2 screens, and only a short result is rechecked with argument 10. Example:
        // tolerances 0.001 and 0.001 give 0.002, so a piece measured at 0.0015 both times becomes
        // an end split.
        if (!c0MinimumSplit && !c0MaximumSplit)
        {
            var rExtentMin = new IwExtent1d(rEdgeInterval.Min, dEdgeSplitParameter);
            var rExtentMax = new IwExtent1d(dEdgeSplitParameter, rEdgeInterval.Max);
            double min = pEdgeToSplit.Curve.ApproximateLength(rExtentMin, 2);
            double max = pEdgeToSplit.Curve.ApproximateLength(rExtentMax, 2);
            var startV = pEdgeToSplit.StartVertex;
            var otherV = pEdgeToSplit.GetOtherVertex(startV);
            double vertTol = startV.Tolerance + pEdgeToSplit.Tolerance;
            if (min < vertTol)
            {
                if (pEdgeToSplit.Curve.ApproximateLength(rExtentMin, 10) < vertTol)
                    c0MinimumSplit = true;
            }

            vertTol = otherV.Tolerance + pEdgeToSplit.Tolerance;
            if (max < vertTol)
            {
                if (pEdgeToSplit.Curve.ApproximateLength(rExtentMax, 10) < vertTol)
                    c0MaximumSplit = true;
            }
        }

        // An end split creates nothing. The vertex at the interval's min end is read through the
        // primary edgeuse: its own vertex when it runs with the curve, otherwise the edge's other
        // vertex. The max case mirrors this.
        if (c0MinimumSplit)
        {
            var coedge = pEdgeToSplit.PrimaryEdgeuse;
            var vertex = coedge.Orientation == IwOrientationType.SameOrientation
                ? coedge.Vertexuse.Vertex
                : pEdgeToSplit.GetOtherVertex(coedge.Vertexuse.Vertex);
            rpNewVertex = vertex;
            return IwStatus.Error;
        }

        if (c0MaximumSplit)
        {
            var coedge = pEdgeToSplit.PrimaryEdgeuse;
            var vertex = coedge.Orientation == IwOrientationType.OppositeOrientation
                ? coedge.Vertexuse.Vertex
                : pEdgeToSplit.GetOtherVertex(coedge.Vertexuse.Vertex);
            rpNewVertex = vertex;
            return IwStatus.Error;
        }
        // The split edge stays inside this edit scope until the method returns.
        using var cScope = new IwAObject.EditScoper(pEdgeToSplit, false);

        var pTempList = new List<IwEdgeuse>();
        var newEdgeuseTempList = new List<IwEdgeuse>();
        var newVertexuseTempList = new List<IwVertexuse>();

        var facesList = pEdgeToSplit.EnumerateFaces();
        foreach (var pCurrentFace in facesList)
        {
            using var scope = new IwAObject.EditScoper(pCurrentFace, false);
        }

        // Create the new edge and vertex
        var pNewEdge = new IwEdge();
        IwAssert.NotNull(pNewEdge);
        var pNewVertex = new IwVertex();
        IwAssert.NotNull(pNewVertex);
        // Get geometric curve that should correspond to edge needing to be split
        var edgeCurve = pEdgeToSplit.Curve;
        // get current parameter range
        var curveInterval = pEdgeToSplit.Interval;
        // Fixup C1 errors at ends:
        // snap the interval to the natural curve ends when they are within tolerance.
        {
            // The tangent length at the interval's min end turns a parameter gap into an
            // approximate distance, and both gaps are scaled by this same length. Example: tangent
            // length 2 and gap 1e-6 give 2e-6, so the end snaps to the natural end when the edge
            // tolerance exceeds that. The edge's stored interval is updated too.
            edgeCurve.Evaluate1st(curveInterval.Min, true, out var _, out var tors_at_C1_errors_test);
            var rLength = tors_at_C1_errors_test.Length();
            var rNatural = edgeCurve.NaturalInterval;
            if ((Math.Abs(rNatural.Min - curveInterval.Min) * rLength) < pEdgeToSplit.Tolerance)
            {
                curveInterval = new IwExtent1d(rNatural.Min, curveInterval.Max);
                pEdgeToSplit.Interval = curveInterval;
            }

            if ((Math.Abs(rNatural.Max - curveInterval.Max) * rLength) < pEdgeToSplit.Tolerance)
            {
                curveInterval = new IwExtent1d(curveInterval.Min, rNatural.Max);
                pEdgeToSplit.Interval = curveInterval;
            }
        }
        // For either orientation, the existing edge keeps the piece that comes first along the
        // primary edgeuse, and the new edge takes the second. With opposite orientation the
        // edgeuse runs from max to min, so the existing edge gets [split, max].
        var curveIntervalOrig = curveInterval;
        // Setup the intervals for the new curve and the existing curve
        curveInterval = new IwExtent1d(curveInterval.Min, dEdgeSplitParameter);
        curveIntervalOrig = new IwExtent1d(dEdgeSplitParameter, curveIntervalOrig.Max);

        // Set the interval of the Old and New curves
        if (pEdgeToSplit.PrimaryEdgeuse.Orientation == IwOrientationType.SameOrientation)
        {
            pEdgeToSplit.Interval = curveInterval;
            pNewEdge.Interval = curveIntervalOrig;
        }
        else
        {
            pEdgeToSplit.Interval = curveIntervalOrig;
            pNewEdge.Interval = curveInterval;
        }

        // Without composites, each edge gets its own trimmed curve. Trim takes the interval by ref
        // and may change it, so the split parameter is re-read from the existing edge's trimmed
        // interval: its max when the edge kept [min, split], its min when it kept [split, max].
        if (MakeComposites == false)
        {
            // Create a new geometric curve
            edgeCurve.Copy(out var pNewCurve);
            IwAssert.NotNull(pNewCurve);
            pNewEdge.Curve = pNewCurve;

            pNewCurve.OwningEdge = pNewEdge;
            // Trim the geometric curves for both edges to their new intervals
            if (pEdgeToSplit.PrimaryEdgeuse.Orientation == IwOrientationType.SameOrientation)
            {
                edgeCurve.Trim(ref curveInterval);
                dEdgeSplitParameter = curveInterval.Max;
                pNewCurve.Trim(ref curveIntervalOrig);
            }
            else
            {
                edgeCurve.Trim(ref curveIntervalOrig);
                dEdgeSplitParameter = curveIntervalOrig.Min;
                pNewCurve.Trim(ref curveInterval);
            }

        }
        else // (MakeComposites == true)
        {
            // Share the curve with the new edge
            pNewEdge.Curve = edgeCurve;

            // make a C-edge if appropriate
            if (MakeComposites)
                SplitEdge(pEdgeToSplit, pNewEdge);
        }

        // Intervals are assigned again because trimming may have rewritten them; in the composite
        // branch they keep their earlier values.
        if (pEdgeToSplit.PrimaryEdgeuse.Orientation == IwOrientationType.SameOrientation)
        {
            pEdgeToSplit.Interval = curveInterval;
            pNewEdge.Interval = curveIntervalOrig;
        }
        else
        {
            pEdgeToSplit.Interval = curveIntervalOrig;
            pNewEdge.Interval = curveInterval;
        }

        // Calculate the new 3D location, and set up the new vertex
        pEdgeToSplit.Curve.EvaluatePoint(dEdgeSplitParameter, out IwVector3d newPosition);
        // In the trimmed case, dEdgeSplitParameter now refers to the existing edge's trimmed
        // curve, so this point is the end that both pieces share.
        pNewVertex.Point = newPosition;

        // Get a array of just the new edge-uses to be added to the newly-created edge
        pEdgeToSplit.GetEdgeuses(pTempList);
        // One new edgeuse and one new vertexuse are made per existing edgeuse, in the same order,
        // so index k in the new lists matches pTempList[k].
        for (int i = 0; i < pTempList.Count; i++)
        {
            var newEdgeuse = new IwEdgeuse();
            IwAssert.NotNull(newEdgeuse);
            pNewEdge.EdgeuseList.PostInsert(newEdgeuse);
            newEdgeuseTempList.Add(newEdgeuse);
            var newVertexuse = new IwVertexuse();
            IwAssert.NotNull(newVertexuse);
            pNewVertex.VertexuseList.PostInsert(newVertexuse);
            newVertexuseTempList.Add(newVertexuse);
        }

        // Existing edgeuses are taken in consecutive pairs. For the first of a pair, the new
        // edgeuse starts at the new vertex and is inserted right after the old one on its CCW
        // side. For the second, the new edgeuse takes over the old start vertexuse and is inserted
        // on its CW side, while the old edgeuse restarts at the new vertex.
        for (int i = 1;
             i < pTempList.Count;
             i += 2)
        {
            var pWorkEdgeuse = pTempList[i - 1];
            var pWorkEdgeuse2 = pTempList[i];

            var newedgeuse = newEdgeuseTempList[i - 1];
            var newedgeuse2 = newEdgeuseTempList[i];
            var pNewVertexuse = newVertexuseTempList[i - 1];
            var pNewVertexuse2 = newVertexuseTempList[i];

            newedgeuse.m_tEdgeuseType = pWorkEdgeuse.m_tEdgeuseType;
            newedgeuse.m_pSorLU = pWorkEdgeuse.m_pSorLU;
            newedgeuse.m_pVU = pNewVertexuse;

            pNewVertexuse.m_tVertexuseType = IwTopologyType.IwEdgeuse;
            // Put the new vertexuse over the new edge use and properly set its orientation 
            pNewVertexuse.m_pSorLUorEU = newedgeuse;
            newedgeuse.m_eOrientation = pWorkEdgeuse.m_eOrientation;
            pWorkEdgeuse.SetUVTrimCurve();

            // Only loopuse edgeuses sit in CW/CCW rings. Others just get type, parent, vertexuse
            // and orientation.
            if (pWorkEdgeuse.m_tEdgeuseType == IwTopologyType.IwLoopuse)
            {
                newedgeuse.m_pCCW = pWorkEdgeuse.m_pCCW;
                newedgeuse.m_pCCW.m_pCW = newedgeuse;
                pWorkEdgeuse.m_pCCW = newedgeuse;
                newedgeuse.m_pCW = pWorkEdgeuse;
            }

            newedgeuse2.m_tEdgeuseType = pWorkEdgeuse2.m_tEdgeuseType;
            newedgeuse2.m_pSorLU = pWorkEdgeuse2.m_pSorLU;
            newedgeuse2.m_pVU = pWorkEdgeuse2.m_pVU;
            // Moving the old start vertexuse and repointing it makes the original vertex the start
            // of the new edgeuse.
            newedgeuse2.m_pVU.m_pSorLUorEU = newedgeuse2;

            pWorkEdgeuse2.m_pVU = pNewVertexuse2;
            pNewVertexuse2.m_tVertexuseType = IwTopologyType.IwEdgeuse;
            pNewVertexuse2.m_pSorLUorEU = pWorkEdgeuse2;
            // Put the new vertexuse over the new edge use and properly set its orientation 
            newedgeuse2.m_eOrientation = pWorkEdgeuse2.m_eOrientation;
            pWorkEdgeuse2.SetUVTrimCurve();

            if (pWorkEdgeuse2.m_tEdgeuseType == IwTopologyType.IwLoopuse)
            {
                newedgeuse2.m_pCW = pWorkEdgeuse2.m_pCW;
                newedgeuse2.m_pCW.m_pCCW = newedgeuse2;
                pWorkEdgeuse2.m_pCW = newedgeuse2;
                newedgeuse2.m_pCCW = pWorkEdgeuse2;
            }
        }

        // Both new elements take the split edge's tolerance and are placed at the heads of the
        // brep's edge and vertex lists.
        pNewEdge.Tolerance = pEdgeToSplit.Tolerance;
        pNewVertex.Tolerance = pEdgeToSplit.Tolerance;

        AddToEdgeListHead(pNewEdge);
        AddToVertexListHead(pNewVertex);

        OnAddObject(pNewVertex);
        // The new edge is not in the cached edge tree (an edge sharing its curve with a composite is
        // never added to it) and the split edge's entry still covers the whole curve, so the trees
        // are dropped and rebuilt on the next query.
        ClearCache();
        // Callers receive the split edge as rpNewEdge1 and the new edge as rpNewEdge2; the new
        // edge holds the second piece along the primary edgeuse.
        pEdgeToSplit.SplitNotification(pEdgeToSplit, pNewEdge);

        rpNewVertex = pNewVertex;
        rpNewEdge1 = pEdgeToSplit;
        rpNewEdge2 = pNewEdge;

        return IwStatus.Success;
    }

    /// <summary>
    /// Groups the two edges under the owner of their shared curve. If the curve's OwningEdge is
    /// another edge, that edge must be an IwCEdge, and newEdge is added to it; otherwise false is
    /// returned. With no owner, or with origEdge as the owner, a new IwCEdge of both edges is made
    /// and put at the head of the composite list.
    /// </summary>
    private bool SplitEdge(IwEdge origEdge, IwEdge newEdge)
    {
        IwEdge owner = origEdge?.Curve?.OwningEdge;

        if (owner != null && owner != origEdge)
        {
            // This edge is already part of a composite, so just join the new edge to it
            if (owner is not IwCEdge c)
                return false;

            c.AddEdge(newEdge);
        }
        else
        {
            // Tell the parent edge that the new edge was created by splitting it
            var c = new IwCEdge(origEdge, newEdge);
            AddToCEdgeListHead(c);
        }

        return true;
    }
}
