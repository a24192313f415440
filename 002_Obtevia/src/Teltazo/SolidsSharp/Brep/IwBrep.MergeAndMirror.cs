/*
 * Copies one brep's topology and geometry into another, mirrors a brep through a plane, numbers
 * its topologies and keeps its spatial caches current. MergeBrep depends on NumberBrep: each
 * source topology's UserIndex1 is its slot in a lookup table. The source must therefore be
 * numbered before copying, and each new object is found again through that slot when cross
 * references are rebuilt. Mirror and FlipFacesOrientation change geometry inside edit scopes. The
 * PreEditNotification override clears the brep cache, whose edge, face and vertex spatial trees
 * OnAddObject fills through AddToSpatialTree.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Utils;
using static Teltazo.SolidsSharp.Core.ArrayListUtils;

namespace Teltazo.SolidsSharp.Brep;

public partial class IwBrep : IwAObject
{
    /// <summary>
    /// Maps a source topology to its copy by reading the table slot at the source's UserIndex1. A
    /// null source gives null, and so does an index at or past the table's end. This lets callers
    /// map optional links without a separate null check.
    /// </summary>
    private IwTopology? GetFromIndexedArray(IwTopology? pFrom, List<IwTopology> crTopos)
    {
        if (pFrom == null)
        {
            return null;
        }
        int nIndex = pFrom.UserIndex1;
        if (nIndex >= crTopos.Count)
        {
            return null;
        }
        return crTopos[nIndex];    
    }
    /// <summary>
    /// In CombineOnly mode this copies every region, shell, face, loop, edge and vertex of
    /// crBrepToMerge into this brep, with their uses, and then rebuilds the links among the copies.
    /// Pass lNumberedCount as the total from an earlier NumberBrep(false) call on crBrepToMerge, or
    /// pass 0 to have it numbered here. bSkipNotify suppresses CopyNotification on the copied
    /// topology.
    /// </summary>
    public void MergeBrep(IwBrep crBrepToMerge, IwMergeOperationType eMergeOperation, int lNumberedCount, bool bSkipNotify)
    {
        if (crBrepToMerge == null)
        {
            IwAssert.Message("NULL Brep in MergeBrep");
            return;
        }
        if (eMergeOperation == IwMergeOperationType.CombineOnly)
        {
            // The table needs one slot per numbered topology, and NumberBrep(false) returns that
            // count. For example, one region, one shell and one face with one loop take 8 slots
            // before edges and vertices are counted.
            int rlTotalCount = lNumberedCount;
            if (rlTotalCount == 0)
            {
                crBrepToMerge.NumberBrep(false, out rlTotalCount);
            }
            List<IwTopology> crTopos = new List<IwTopology>();
            ArrayListUtils.SetSize(crTopos, rlTotalCount);

            // The source's infinite region is mapped onto this brep's existing infinite region
            // instead of being copied. When the region loop meets it, the lookup finds this brep's
            // region and no new one is inserted.
            IwRegion pRegion = InfiniteRegion;
            IwRegion pMergeRegion = crBrepToMerge.InfiniteRegion;
            List<IwRegion> crRegions = crBrepToMerge.GetRegions();
            {
                SetIndexedArray(pMergeRegion, pRegion, crTopos);
                for (int nRegion = 0; nRegion < crRegions.Count; nRegion++)
                {
                    IwRegion pMergeReg = crRegions[nRegion];
                    IwRegion? pNewRegion = (IwRegion?)this.GetFromIndexedArray(pMergeReg, crTopos);
                    if (pNewRegion == null)
                    {
                        pNewRegion = new IwRegion();
                        SetIndexedArray(pMergeReg, pNewRegion, crTopos);
                        RegionList.PostInsert(pNewRegion);
                    }
                    pNewRegion.IsVoidRegion = pMergeReg.IsVoidRegion;
                    if (!bSkipNotify)
                        pMergeReg.CopyNotification(pNewRegion);

                    // Shells get only their type here. Their vertexuse, edgeuse and faceuse
                    // contents are linked in the second pass, once those objects exist.
                    foreach (IwShell pShell in pMergeReg.EnumerateShells())
                    {
                        IwShell pNewShell = new IwShell();
                        SetIndexedArray(pShell, pNewShell, crTopos);
                        pNewRegion.ShellList.PostInsert(pNewShell);
                        pNewShell.m_tShellType = pShell.m_tShellType;

                        if (!bSkipNotify)
                            pShell.CopyNotification(pNewShell);
                    }
                }

                // Faces are copied before edges because each new edgeuse looks up its m_pSorLU
                // target, which may be a loopuse created in this loop.
                List<IwFace> crFaces = new List<IwFace>();
                List<IwLoop> crLoops = new List<IwLoop>();
                crBrepToMerge.GetFaces(crFaces);
                for (int nFace = 0; nFace < crFaces.Count; nFace++)
                {
                    IwFace pMergeFace = crFaces[nFace];
                    // Each face has a pair of mate faceuses, and each loop has a pair of mate
                    // loopuses. Both sides are copied and linked to each other as mates.
                    IwFaceuse pMergeFU = pMergeFace.m_pFU;
                    IwFaceuse pMergeVU = pMergeFU.m_pFUMate;
                    IwFace pNewFace = new IwFace();
                    IwFaceuse pNewFU = new IwFaceuse();
                    IwFaceuse pNewVU = new IwFaceuse();
                    SetIndexedArray(pMergeFace, pNewFace, crTopos);
                    SetIndexedArray(pMergeFU, pNewFU, crTopos);
                    SetIndexedArray(pMergeVU, pNewVU, crTopos);
                    if (!bSkipNotify)
                    {
                        pMergeFace.CopyNotification(pNewFace);
                        pMergeFU.CopyNotification(pNewFU);
                        pMergeVU.CopyNotification(pNewVU);
                    }

                    IwSurface pMergeSurface = pMergeFace.Surface;
                    // The surface is copied and pointed back at the new face, so the new face owns
                    // its own surface object.
                    IwSurface pNewSurface = pMergeSurface.Copy();
                    pMergeSurface.CopyNotification(pNewSurface);
                    pNewFace.m_bNaturalTrimming = pMergeFace.m_bNaturalTrimming;
                    pNewFace.m_pSurface = pNewSurface;
                    pNewSurface.OwningFace = pNewFace;
                    pNewFace.m_vUVDomain = pMergeFace.m_vUVDomain;
                    // The tolerance is the larger of this brep's tolerance and the source face's;
                    // for example, 1e-6 and 1e-5 give 1e-5. Edges and vertices below follow the
                    // same rule.
                    pNewFace.m_dTol = System.Math.Max(m_dTol, pMergeFace.m_dTol);
                    AddToFaceListHead(pNewFace);
                    pNewFU.m_pF = pNewFace;
                    pNewVU.m_pF = pNewFace;
                    pNewFU.m_pFUMate = pNewVU;
                    pNewVU.m_pFUMate = pNewFU;

                    pNewFU.m_eOrientation = pMergeFU.m_eOrientation;
                    pNewVU.m_eOrientation = pMergeVU.m_eOrientation;
                    // The face's primary faceuse is the new use whose orientation is
                    // SameOrientation; otherwise it is that use's mate.
                    if (pNewFU.m_eOrientation == IwOrientationType.SameOrientation)
                    {
                        pNewFace.m_pFU = pNewFU;
                    }
                    else
                    {
                        pNewFace.m_pFU = pNewVU;
                    }

                    pMergeFace.GetLoops(crLoops);
                    for (int nLoop = 0; nLoop < crLoops.Count; nLoop++)
                    {
                        IwLoop pMergeLoop = crLoops[nLoop];
                        IwLoopuse pMergeLU = pMergeLoop.m_pLU;
                        IwLoopuse pMergeLV = pMergeLU.m_pLUMate;
                        IwLoop pNewLoop = new IwLoop();
                        IwLoopuse pNewLU = new IwLoopuse();
                        IwLoopuse pNewLV = new IwLoopuse();
                        SetIndexedArray(pMergeLoop, pNewLoop, crTopos);
                        SetIndexedArray(pMergeLU, pNewLU, crTopos);
                        SetIndexedArray(pMergeLV, pNewLV, crTopos);
                        if (!bSkipNotify)
                        {
                            pMergeLoop.CopyNotification(pNewLoop);
                            pMergeLU.CopyNotification(pNewLU);
                            pMergeLV.CopyNotification(pNewLV);
                        }

                        // The loop follows the faceuse: when the faceuse is not SameOrientation,
                        // the loop's primary use is the loopuse placed on the mate faceuse.
                        if (pNewFU.m_eOrientation == IwOrientationType.SameOrientation)
                        {
                            pNewLoop.m_pLU = pNewLU;
                        }
                        else
                        {
                            pNewLoop.m_pLU = pNewLV;
                        }
                        pNewLU.m_pL = pNewLoop;
                        pNewLV.m_pL = pNewLoop;
                        pNewLU.m_pLUMate = pNewLV;
                        pNewLV.m_pLUMate = pNewLU;
                        pNewFU.LoopuseList.PostInsert(pNewLU);
                        pNewVU.LoopuseList.PostInsert(pNewLV);

                        pNewLU.m_eLoopOrientation = pMergeLU.m_eLoopOrientation;
                        pNewLV.m_eLoopOrientation = pMergeLV.m_eLoopOrientation;
                        pNewLU.m_tLoopuseType = pMergeLU.m_tLoopuseType;
                        pNewLV.m_tLoopuseType = pMergeLV.m_tLoopuseType;
                    }
                }

                // Edges come after faces so m_pSorLU can be mapped, and before vertices, whose
                // vertexuses may point at these edgeuses.
                List<IwEdge> crEdges = new List<IwEdge>();
                List<IwEdgeuse> crEdgeuses = new List<IwEdgeuse>();
                crBrepToMerge.GetEdges(crEdges);
                for (int nEdge = 0; nEdge < crEdges.Count; nEdge++)
                {
                    IwEdge pMergeEdge = crEdges[nEdge];
                    IwEdge pNewEdge = new IwEdge();
                    IwCurve pMergeCurve = pMergeEdge.Curve;
                    IwCurve pNewCurve = pMergeCurve.Copy();
                    pNewEdge.m_pCurve = pNewCurve;
                    pNewCurve.OwningEdge = pNewEdge;
                    pNewEdge.m_vInterval = pMergeEdge.m_vInterval;
                    pNewEdge.m_dTol = System.Math.Max(m_dTol, pMergeEdge.m_dTol);
                    SetIndexedArray(pMergeEdge, pNewEdge, crTopos);
                    if (!bSkipNotify)
                        pMergeEdge.CopyNotification(pNewEdge);
                    AddToEdgeListHead(pNewEdge);

                    pMergeEdge.GetEdgeuses(crEdgeuses);
                    for (int nEdgeUse = 0; nEdgeUse < crEdgeuses.Count; nEdgeUse++)
                    {
                        IwEdgeuse pMergeEU = crEdgeuses[nEdgeUse];
                        IwEdgeuse pNewEU = new IwEdgeuse();
                        pNewEU.m_tEdgeuseType = pMergeEU.m_tEdgeuseType;
                        pNewEU.m_eOrientation = pMergeEU.m_eOrientation;
                        // Maps m_pSorLU through the table. The object it points at must already
                        // have been copied, because the null-forgiving operator assumes a hit.
                        pNewEU.m_pSorLU = this.GetFromIndexedArray(pMergeEU.m_pSorLU, crTopos)!;
                        // Radial neighbours and the vertexuse are left empty here. They are filled
                        // in the edge pass below, after every edgeuse has a copy.
                        pNewEU.SetUVTrimCurvePointer(null);
                        pNewEU.m_pCCW = null;
                        pNewEU.m_pCW = null;
                        if (pMergeEU.UVTrimCurvePointer != null)
                        {
                            // The trim curve is copied rather than shared. The asserts check that
                            // the copy produced a curve and that the assignment kept it.
                            pMergeEU.UVTrimCurvePointer.Copy(out IwCurve? pCopy);
                            IwAssert.NotNull(pCopy);
                            pNewEU.SetUVTrimCurvePointer(pCopy);
                            IwAssert.NotNull(pNewEU.UVTrimCurvePointer);
                        }
                        pNewEdge.EdgeuseList.PostInsert(pNewEU);
                        SetIndexedArray(pMergeEU, pNewEU, crTopos);
                        if (!bSkipNotify)
                            pMergeEU.CopyNotification(pNewEU);
                    }
                }

                // Vertices come last, so each vertexuse's m_pSorLUorEU can be mapped once every
                // object it may point at has been copied.
                List<IwVertexuse> crVertexuses = new List<IwVertexuse>();
                List<IwVertex> crVertices = new List<IwVertex>();
                crBrepToMerge.GetVertices(crVertices);
                for (int nVertex = 0; nVertex < crVertices.Count; nVertex++)
                {
                    IwVertex pMergeVertex = crVertices[nVertex];
                    IwVertex pNewVertex = new IwVertex();
                    AddToVertexListHead(pNewVertex);
                    pNewVertex.Point = pMergeVertex.Point;
                    pNewVertex.Tolerance = System.Math.Max(m_dTol, pMergeVertex.Tolerance);
                    SetIndexedArray(pMergeVertex, pNewVertex, crTopos);
                    if (!bSkipNotify)
                        pMergeVertex.CopyNotification(pNewVertex);
                    pMergeVertex.GetVertexuses(crVertexuses);
                    for (int nVertexuse = 0; nVertexuse < crVertexuses.Count; nVertexuse++)
                    {
                        IwVertexuse pMergeVU = crVertexuses[nVertexuse];
                        IwVertexuse pNewVU = new IwVertexuse();
                        pNewVertex.VertexuseList.PostInsert(pNewVU);
                        SetIndexedArray(pMergeVU, pNewVU, crTopos);
                        if (!bSkipNotify)
                            pMergeVU.CopyNotification(pNewVU);
                        pNewVU.m_tVertexuseType = pMergeVU.m_tVertexuseType;
                        pNewVU.m_pSorLUorEU = this.GetFromIndexedArray(pMergeVU.m_pSorLUorEU, crTopos)!;
                    }
                }

                //Fix Topology Refs
                //REGIONS
                foreach (IwRegion pMergeReg in crBrepToMerge.GetRegions())
                {
                    //Shells
                    foreach (IwShell pMergeShell in pMergeReg.GetShells())
                    {
                        IwShell pNewShell = (IwShell)this.GetFromIndexedArray(pMergeShell, crTopos)!;
                        // A shell that is not a faceuse shell holds a vertexuse, or an edgeuse
                        // when the vertexuse is null. Its copy gets the matching mapped object.
                        if (!pMergeShell.IsFaceuseShell())
                        {
                            IwVertexuse pMergeVU = pMergeShell.Vertexuse;
                            if (pMergeVU != null)
                            {
                                IwVertexuse? pNewVU = this.GetFromIndexedArray(pMergeVU, crTopos) as IwVertexuse;
                                pNewShell.Vertexuse = pNewVU!;
                            }
                            else
                            {
                                IwEdgeuse pMergeEU = pMergeShell.Edgeuse;
                                if (pMergeEU != null)
                                {
                                    IwEdgeuse? pNewEU = this.GetFromIndexedArray(pMergeEU, crTopos) as IwEdgeuse;
                                    pNewShell.Edgeuse = pNewEU!;
                                }
                            }
                        }
                    }
                }

                //Faces
                List<IwFace> crFaces2 = new List<IwFace>();
                List<IwLoop> crLoops2 = new List<IwLoop>();
                crBrepToMerge.GetFaces(crFaces2);
                foreach (IwFace pMergeFace in crFaces2)
                {
                    IwFaceuse pMergeFU = pMergeFace.m_pFU;
                    foreach (IwFaceuse pMergeFaceUse in Std.Enumerate<IwFaceuse>(new IwFaceuse[] { pMergeFU, pMergeFU.m_pFUMate }))
                    {
                        // A new faceuse with no owning list has not been placed yet. All faceuses
                        // of the source shell are then inserted in source order, so each shell is
                        // filled once and later faceuses of that shell find a list and skip this
                        // branch.
                        if (((IwFaceuse)this.GetFromIndexedArray(pMergeFaceUse, crTopos)!).List == null)
                        {
                            IwShell pMergeShell = pMergeFaceUse.List.Owner;
                            IwShell pNewShell = (IwShell)this.GetFromIndexedArray(pMergeShell, crTopos)!;
                            foreach (IwFaceuse fu in pMergeShell.EnumerateFaceuses())
                            {
                                pNewShell.PostInsert((IwFaceuse)this.GetFromIndexedArray(fu, crTopos)!);
                            }
                        }
                    }
                    pMergeFace.GetLoops(crLoops2);
                    foreach (IwLoop pMergeLoop in crLoops2)
                    {
                        IwLoopuse pMergeLU = pMergeLoop.m_pLU;
                        IwLoopuse pMergeLV = pMergeLU.m_pLUMate;
                        IwLoopuse pNewLU = (IwLoopuse)this.GetFromIndexedArray(pMergeLU, crTopos)!;
                        IwLoopuse pNewLV = (IwLoopuse)this.GetFromIndexedArray(pMergeLV, crTopos)!;
                        // The loopuse's m_pEUorVU may be null in the source. In that case the
                        // lookup gives null and the copy stays empty too.
                        pNewLU.m_pEUorVU = this.GetFromIndexedArray(pMergeLU.m_pEUorVU, crTopos);
                        pNewLV.m_pEUorVU = this.GetFromIndexedArray(pMergeLV.m_pEUorVU, crTopos);
                    }
                }

                //Edge
                List<IwEdge> crEdges2 = new List<IwEdge>();
                List<IwEdgeuse> crEdgeuses2 = new List<IwEdgeuse>();
                crBrepToMerge.GetEdges(crEdges2);
                for (int nEdge = 0; nEdge < crEdges2.Count; nEdge++)
                {
                    crEdges2[nEdge].GetEdgeuses(crEdgeuses2);
                    for (int nEdgeUse = 0; nEdgeUse < crEdgeuses2.Count; nEdgeUse++)
                    {
                        IwEdgeuse pMergeEU = crEdgeuses2[nEdgeUse];
                        IwEdgeuse pNewEU = (IwEdgeuse)this.GetFromIndexedArray(pMergeEU, crTopos)!;
                        // Radial links are mapped as a pair. A source edgeuse with no
                        // counter-clockwise neighbour gives a copy with neither neighbour set.
                        if (pMergeEU.m_pCCW != null)
                        {
                            pNewEU.m_pCCW = (IwEdgeuse)this.GetFromIndexedArray(pMergeEU.m_pCCW, crTopos)!;
                            pNewEU.m_pCW = (IwEdgeuse)this.GetFromIndexedArray(pMergeEU.m_pCW, crTopos)!;
                        }
                        else
                        {
                            pNewEU.m_pCCW = null;
                            pNewEU.m_pCW = null;
                        }
                        pNewEU.m_pVU = (IwVertexuse)this.GetFromIndexedArray(pMergeEU.m_pVU, crTopos)!;
                    }
                }

                // When numbering was done here, NumberBrep runs again on this brep with reset.
                // That sets every UserIndex1 in this brep, copies included, back to 0 and
                // overwrites rlTotalCount with this brep's count.
                if (lNumberedCount == 0)
                {
                    NumberBrep(true, out rlTotalCount);
                }
            }
        }
        if (eMergeOperation == IwMergeOperationType.IntersectOnly)
        {
            var mergeFaces = new List<IwFace>();
            var thisFaces = new List<IwFace>();
            GetFaces(thisFaces);
            crBrepToMerge.GetFaces(mergeFaces);

            for (int ii = 0; ii < thisFaces.Count; ii++)
            {
                var pFace = thisFaces[ii];
                for (int iTest = 0; iTest < mergeFaces.Count; iTest++)
                {
                    var pTestFace = mergeFaces[iTest];
                    double dSurfTol = System.Math.Min(pFace.Tolerance, pTestFace.Tolerance) / 3;
                    IwAssert.Fails();
                }
            } //Traversing this brep
        }
    }
    /// <summary>
    /// Reflects the whole brep in place through crMirrorPlane. Vertex points come first, then edge
    /// curves, then face surfaces, each replaced by a mirrored version. Every face is then flipped,
    /// because a reflection reverses orientation. When clearAndRestoreUV is true, UV trim curves
    /// are cleared first and rebuilt at the end, since the old ones were made for the unmirrored
    /// surfaces.
    /// </summary>
    public void Mirror(Core.IwAxis2Placement crMirrorPlane, bool clearAndRestoreUV = true)
    {
        // One edit scope covers the whole method, and each vertex, edge and face gets its own
        // nested scope while it is changed.
        using var editScope = new EditScoper(this, false);
        if (clearAndRestoreUV)
        {
            IwTrimmingTools.ClearUVTrimCurves(this);
        }
        foreach (IwVertex pVertex in this.EnumerateVertices())
        {
            IwVector3d vPoint = pVertex.Point;
            using (new EditScoper(pVertex, false))
            {
                vPoint = crMirrorPlane.MirrorPoint(vPoint);
                pVertex.Point = vPoint;
            }
        }

        // Each edge's curve is replaced by a new mirrored curve, and the old curve is unlinked.
        // For an IwCEdge, every derived edge is pointed at the same new curve, so they go on
        // sharing it.
        foreach (IwCurve pCurve in this.EnumerateCurves())
        {
            IwAssert.NotNull(pCurve);
            IwEdge? pEdge = pCurve.OwningEdge;
            using (new EditScoper(pEdge, false))
            {
                // The mirrored curve keeps its direction from the start vertex to the end vertex;
                // the loops are turned by the face flip below.
                IwCurve pNewCurve = pCurve.CreateMirrorCurve(crMirrorPlane);
                pNewCurve.OwningEdge = pEdge;
                pEdge.Curve = pNewCurve;
                if (pEdge is IwCEdge pCEdge)
                {
                    foreach (IwEdge pDerivedEdge in pCEdge.EnumerateEdges())
                    {
                        pDerivedEdge.Curve = pNewCurve;
                    }
                }
                pCurve.Unlink();
            }
        }

        // Surfaces are handled like curves. The face's UV domain is reset to the new surface's
        // natural domain, and each face derived from an IwCFace gets that same domain.
        foreach (IwSurface pSurface in this.EnumerateSurfaces())
        {
            IwAssert.NotNull(pSurface);
            IwFace? pFace = pSurface.OwningFace;
            using (new EditScoper(pFace, false))
            {
                IwSurface pNewSurface = pSurface.CreateMirrorSurface(crMirrorPlane);
                pNewSurface.OwningFace = pFace;
                pFace.Surface = pNewSurface;
                pFace.UVDomain = pNewSurface.NaturalUVDomain;
                if (pFace is IwCFace pCfac)
                {
                    foreach (IwFace pDerivedFace in pCfac.EnumerateFaces())
                    {
                        pDerivedFace.Surface = pNewSurface;
                        pDerivedFace.UVDomain = pNewSurface.NaturalUVDomain;
                    }
                }
                pSurface.Unlink();
            }
        }

        foreach (IwFace pFace in this.EnumerateFaces())
        {
            pFace.GetFaceuses(out var pFU, out var pVU);
            var pFUS = pFU.Shell;
            var pVUS = pVU.Shell;
            // When a face's two uses sit in different shells, they trade shells, so each shell now
            // holds the mate of the use it had. Uses that share one shell stay where they are.
            if (pFUS != pVUS)
            {
                pFUS.Remove(pFU);
                pVUS.Remove(pVU);
                pFUS.PostInsert(pVU);
                pVUS.PostInsert(pFU);
            }
            pFace.FlipFaceOrientation();
        }

        if (clearAndRestoreUV)
        {
            IwTrimmingTools.CreateUVTrimCurves(this);
        }

    }
    /// <summary>
    /// Adds obj with its bbox to the cache tree chosen by GetTree. Without a cache nothing happens,
    /// because there is no tree to update. If the insert throws, the cache is cleared and
    /// GetCache(true) is called for a fresh one.
    /// </summary>
    private void AddToSpatialTree(Func<IwBrepCache, IwTree<Core.IwAObject>> GetTree, Core.IwAObject obj, Core.IwExtent3d bbox)
    {
        var brepCache = GetCache(false);
        if (brepCache == null)
            return;
        var edgeTree = GetTree(brepCache);
        try
        {
            edgeTree.AddToSpatialTree(bbox, obj);
        }
        catch
        {
            this.ClearCache();
            GetCache(true);
            //This is a hack to deal with missing boxes, in the case that we return to the tree before
            //the bbox cache recalculated, just throw it out
        }
    }
    /// <summary>
    /// Only the edge that owns its curve is added, so edges sharing a curve are entered once. An
    /// edge with no bounding box is skipped.
    /// </summary>
    private void AddToSpatialTree(IwEdge edge)
    {
        if (edge.Curve.OwningEdge != edge)
            return;
        var bbox = edge.CalculateBoundingBox(false, true);
        if (bbox == null)
            return;
        AddToSpatialTree(brepCache => brepCache.EdgeTree, edge, bbox.Value);
    }

    /// <summary>
    /// Faces follow the same rule: only the owner of the surface is entered, and a face with no box
    /// is skipped.
    /// </summary>
    private void AddToSpatialTree(IwFace face)
    {
        if (face.Surface.OwningFace != face)
            return;
        var bbox = face.CalculateBoundingBox(true);
        if (bbox == null)
            return;
        AddToSpatialTree(brepCache => brepCache.FaceTree, face, bbox.Value);
    }

    /// <summary>
    /// A vertex's box is not optional, so each vertex goes into the tree.
    /// </summary>
    private void AddToSpatialTree(IwVertex vertex)
    {
        var bbox = vertex.CalculateBoundingBox(true);
        AddToSpatialTree(brepCache => brepCache.VertexTree, vertex, bbox);
    }
    /// <summary>
    /// Routes an added edge, face or vertex to its spatial tree. Any other object, and null, is
    /// ignored.
    /// </summary>
    private void OnAddObject(Core.IwObject? obj)
    {
        switch (obj)
        {
            case IwEdge edge:
                AddToSpatialTree(edge);
                break;
            case IwFace face:
                AddToSpatialTree(face);
                break;
            case IwVertex vertex:
                AddToSpatialTree(vertex);
                break;
        }
    }

    /// <summary>
    /// Every edit clears the cache, so spatial trees built before the change are dropped instead of
    /// describing old geometry.
    /// </summary>
    protected override void PreEditNotification()
    {
        base.PreEditNotification();
        ClearCache();
    }
    /// <summary>
    /// Numbers the brep with UserIndex1 values so that the regions come first,
    /// then the <see cref="IwShell"/>s, then the <see cref="IwFace"/>s, then the
    /// <see cref="IwLoop"/>s, then the <see cref="IwEdge"/>s, then the
    /// <see cref="IwEdgeuse"/>s, then the <see cref="IwVertex"/>es, and finally 
    /// the <see cref="IwVertexuse"/>s.
    /// </summary>
    /// <param name="bResetUserIndex1">(bool): use true to reset <see cref="IwTopology.UserIndex1"/> 
    /// to 0 while counting and false to number the topologies.</param>
    /// <param name="rlTotalCount">(<see cref="int"/>): output number of topologies numbered. </param>
    public void NumberBrep(bool bResetUserIndex1, out int rlTotalCount)
    {

        // Every topology takes the next count value whether or not reset is asked for. With reset,
        // the value is then overwritten with 0, so rlTotalCount comes out the same in both modes.
        rlTotalCount = 0;
        var czRegions = GetRegions();
        for (int ii = 0; ii < czRegions.Count; ii++)
        {
            IwRegion pReg = czRegions[ii];
            pReg.UserIndex1 = rlTotalCount++;
            if (bResetUserIndex1)
                pReg.UserIndex1 = 0;
        }

        // Shells are numbered in a second pass so all regions take the lowest indices. For
        // example, 2 regions with 3 shells give regions 0-1 and shells 2-4.
        for (int ii = 0; ii < czRegions.Count; ii++)
        {
            foreach (var pShell in czRegions[ii].EnumerateShells())
            {
                pShell.UserIndex1 = rlTotalCount++;
                if (bResetUserIndex1)
                    pShell.UserIndex1 = 0;
            }
        }

        var czFaces = new List<IwFace>();
        var czLoops = new List<IwLoop>();
        GetFaces(czFaces);

        for (int ii = 0; ii < czFaces.Count; ii++)
        {
            IwFace pFace = czFaces[ii];
            IwFaceuse pFaceUse = pFace.m_pFU;
            IwFaceuse pVFaceUse = pFaceUse.m_pFUMate;
            // Each face is followed at once by its two faceuses, and then by each loop with its
            // two loopuses. A face with 2 loops therefore takes 9 consecutive indices.
            pFace.UserIndex1 = rlTotalCount++;
            pFaceUse.UserIndex1 = rlTotalCount++;
            pVFaceUse.UserIndex1 = rlTotalCount++;
            if (bResetUserIndex1)
            {
                pFace.UserIndex1 = 0;
                pFaceUse.UserIndex1 = 0;
                pVFaceUse.UserIndex1 = 0;
            }
            pFace.GetLoops(czLoops);
            for (int jj = 0; jj < czLoops.Count; jj++)
            {
                IwLoop pLoop = czLoops[jj];
                IwLoopuse pLoopUse = pLoop.m_pLU;
                IwLoopuse pVLoopUse = pLoopUse.m_pLUMate;
                pLoop.UserIndex1 = rlTotalCount++;
                pLoopUse.UserIndex1 = rlTotalCount++;
                pVLoopUse.UserIndex1 = rlTotalCount++;
                if (bResetUserIndex1)
                {
                    pLoop.UserIndex1 = 0;
                    pLoopUse.UserIndex1 = 0;
                    pVLoopUse.UserIndex1 = 0;
                }
            }
        }

        var czEdges = new List<IwEdge>();
        var czEUs = new List<IwEdgeuse>();
        GetEdges(czEdges);
        // Each edge is followed by its edgeuses, and later each vertex by its vertexuses, in the
        // order GetEdges and GetVertices return them.
        for (int ii = 0; ii < czEdges.Count; ii++)
        {
            var pEdge = czEdges[ii];
            pEdge.UserIndex1 = rlTotalCount++;
            if (bResetUserIndex1)
                pEdge.UserIndex1 = 0;
            pEdge.GetEdgeuses(czEUs);
            for (int jj = 0; jj < czEUs.Count; jj++)
            {
                IwEdgeuse pEU = czEUs[jj];
                pEU.UserIndex1 = rlTotalCount++;
                if (bResetUserIndex1)
                    pEU.UserIndex1 = 0;
            }
        }

        var czVertices = new List<IwVertex>();
        var czVUs = new List<IwVertexuse>();
        GetVertices(czVertices);
        for (int ii = 0; ii < czVertices.Count; ii++)
        {
            IwVertex pVertex = czVertices[ii];
            pVertex.UserIndex1 = rlTotalCount++;
            if (bResetUserIndex1)
                pVertex.UserIndex1 = 0;
            pVertex.GetVertexuses(czVUs);
            for (int jj = 0; jj < czVUs.Count; jj++)
            {
                IwVertexuse pVU = czVUs[jj];
                pVU.UserIndex1 = rlTotalCount++;
                if (bResetUserIndex1)
                    pVU.UserIndex1 = 0;
            }
        }
    }

    /// <summary>
    /// Swaps the u and v parameters of each listed face. If the surface's owning face is not an
    /// IwCFace, the face is swapped on its own. Otherwise the owning IwCFace's UV domain is
    /// transposed and every face on that surface is swapped. Faces already handled through a shared
    /// surface, and duplicates in the list, are skipped.
    /// </summary>
    public void FlipFacesOrientation(List<IwFace> reverseFaces)
    {
        using var editScope = new EditScoper(this, false);
        var doneSurfaces = new HashSet<IwFace>();
        for (int ii = 0; ii < reverseFaces.Count; ii++)
        {
            var face = reverseFaces[ii];
            var surface = face.Surface;
            if (doneSurfaces.Contains(face))
                continue;
            IwCFace? parentCFace = surface.OwningFace as IwCFace;
            if (parentCFace == null)
            {
                face.SwapUV();
                doneSurfaces.Add(face);
            }
            else
            {
                // Transposes the domain by swapping x and y at both corners. For example, min
                // (0,1) and max (2,5) become min (1,0) and max (5,2).
                var uvDomain = parentCFace.UVDomain;
                var min = new IwVector2d(uvDomain.Min.y, uvDomain.Min.x);
                var max = new IwVector2d(uvDomain.Max.y, uvDomain.Max.x);
                var newUVDomain = new IwExtent2d(min, max, false);
                parentCFace.UVDomain = newUVDomain;

                foreach (var ff in EnumerateFacesOfSurface(surface))
                {
                    ff.SwapUV();
                    doneSurfaces.Add(ff);
                    surface.SwapUV();
                }
                surface.SwapUV();
            }
        }
    }
}
