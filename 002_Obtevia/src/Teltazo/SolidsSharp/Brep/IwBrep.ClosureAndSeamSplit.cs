using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep
    {
        /// <summary>
        /// After a face was added with both faceuses in one shell: when the faceuses reachable
        /// from pFaceuse no longer include its mate, the face closed off a volume, and those
        /// faceuses move into a new shell of a new region (returned; null when nothing split). The
        /// new region takes the void flag of the region it was split from, and is material when
        /// bDoInfiniteRegionCheck is set (the caller then runs FindAndSetInfiniteRegion on the new
        /// shell to sort out which side is unbounded) or while the infinite region is unset (the
        /// merge does that when it builds a solid's outside faceuse into the infinite region, so
        /// the volume closed off is that solid's material). While the infinite region is set and the
        /// region holds other shells, the new region is the side the faces enclose, and takes the
        /// other shells that lie inside it.
        /// </summary>
        public void TestClosureSplitRegion(bool bDoInfiniteRegionCheck, IwFaceuse pFaceuse, out IwShell rpNewShell,
            out IwRegion rpNewRegion)
        {
            rpNewShell = null;
            rpNewRegion = null;
            var pShell = pFaceuse?.Shell;
            var pMate = pFaceuse?.OtherFaceuse;
            if (pShell == null || pMate == null || pMate.Shell != pShell)
                return;
            var aComponent = new List<IwFaceuse>();
            new IwTopologyTraverser().FaceuseTraversal(pFaceuse, out _, aComponent);
            if (aComponent.Contains(pMate))
                return;
            var pOldRegion = pShell.Region;
            rpNewShell = new IwShell();
            rpNewShell.SetShellType(IwTopologyType.IwFaceuse);
            rpNewRegion = new IwRegion();
            RegionList.PostInsert(rpNewRegion);
            rpNewRegion.ShellList.PostInsert(rpNewShell);
            rpNewRegion.IsVoidRegion = !bDoInfiniteRegionCheck && InfiniteRegion != null && (pOldRegion?.IsVoidRegion ?? false);
            foreach (var pMoved in aComponent)
            {
                if (pMoved.Shell != pShell)
                    continue;
                pShell.Remove(pMoved);
                rpNewShell.PostInsert(pMoved);
            }
            // Which side the other shells of the region belong to is a matter of geometry: when the
            // moved faceuses face out of the volume the faces enclose, the two sides change regions,
            // and the other shells that lie inside that volume move to the new region.
            if (InfiniteRegion == null || pOldRegion == null)
                return;
            var aOthers = pOldRegion.GetShells().Where(s => s != pShell && s.GetFirstFaceuse() != null).ToList();
            if (aOthers.Count == 0)
                return;
            if (rpNewShell.Orientation == IwOrientationType.SameOrientation)
            {
                pOldRegion.ShellList.Remove(pShell);
                rpNewRegion.ShellList.Remove(rpNewShell);
                pOldRegion.ShellList.PostInsert(rpNewShell);
                rpNewRegion.ShellList.PostInsert(pShell);
                rpNewShell = pShell;
            }
            var aFaces = rpNewShell.GetFaces();
            foreach (var pOther in aOthers)
            {
                if (my_find_interior_point(pOther.GetFirstFaceuse().Face, out var vPoint, out var vNormal) &&
                    IwShape.CountRayCrossings(aFaces, vPoint, vNormal, Tolerance, 0.0) % 2 == 1)
                {
                    pOldRegion.ShellList.Remove(pOther);
                    rpNewRegion.ShellList.PostInsert(pOther);
                }
            }
        }

        /// <summary>
        /// The face variant: the test runs from the face's faceuse that lies in the shell holding
        /// both sides.
        /// </summary>
        public void TestClosureSplitRegion(bool bDoInfiniteRegionCheck, IwFace pFace, out IwShell rpNewShell,
            out IwRegion rpNewRegion)
        {
            TestClosureSplitRegion(bDoInfiniteRegionCheck, pFace?.UpwardFaceuse?.OtherFaceuse, out rpNewShell, out rpNewRegion);
        }

        /// <summary>
        /// The side of the face a test point lies on, near the face point of the UV parameters (or
        /// the test point dropped on the surface): the faceuse whose normal points at the test
        /// point, with its region.
        /// </summary>
        private static void my_find_sector_of_face(IwFace pFace, IwVector2d? cpOptUV, IwVector3d crTestPoint,
            out IwFaceuse rpFaceuse, out IwRegion rpRegion)
        {
            rpFaceuse = null;
            rpRegion = null;
            var pSurface = pFace?.Surface;
            if (pSurface == null)
                return;
            IwVector2d vUV;
            if (cpOptUV.HasValue)
                vUV = cpOptUV.Value;
            else if (!pSurface.DropPoint(crTestPoint, out vUV))
                return;
            pSurface.EvaluateNormal(vUV, true, true, out IwVector3d vPoint, out IwVector3d vNormal);
            double dSide = (crTestPoint - vPoint).Dot(vNormal);
            IwFaceuse pSame = pFace.UpwardFaceuse;
            if (pSame.Orientation != IwOrientationType.SameOrientation)
                pSame = pSame.OtherFaceuse;
            rpFaceuse = dSide >= 0.0 ? pSame : pSame.OtherFaceuse;
            rpRegion = rpFaceuse?.Shell?.Region;
        }

        /// <summary>
        /// The vertex of the list nearest to the point: found when within dTolerance;
        /// rdDistance is the nearest distance either way (max value for an empty list).
        /// </summary>
        private static void my_search_vertex_list(List<IwVertex> crVertices, IwVector3d crPoint, double dTolerance,
            out bool rbFound, out int rlIndex, out double rdDistance)
        {
            rbFound = false;
            rlIndex = -1;
            rdDistance = double.MaxValue;
            for (int i = 0; i < crVertices.Count; i++)
            {
                double dDistance = crVertices[i].Point.DistanceBetween(crPoint);
                if (dDistance < rdDistance)
                {
                    rdDistance = dDistance;
                    rlIndex = i;
                }
            }
            rbFound = rlIndex >= 0 && rdDistance <= dTolerance;
        }

        /// <summary>
        /// Validity of an edgeuse's geometry: its edge has a curve with a non-empty interval, the
        /// curve ends lie on the use's vertices within their tolerances, and a UV trim curve, when
        /// present, maps its ends onto the same points within the edge tolerance. Failures are
        /// reported through IwAssert.
        /// </summary>
        private static void my_check_edgeuse_geometry(IwEdgeuse pEdgeuse)
        {
            var pEdge = pEdgeuse?.Edge;
            if (pEdge == null || pEdge.Curve == null)
            {
                IwAssert.Fails("Edgeuse without edge geometry");
                return;
            }
            IwExtent1d sInterval = pEdge.Interval;
            if (!(sInterval.Length > 0.0))
                IwAssert.Fails("Edge with an empty interval");
            pEdge.Curve.EvaluatePoint(sInterval.Min, out IwVector3d vStart);
            pEdge.Curve.EvaluatePoint(sInterval.Max, out IwVector3d vEnd);
            var pStartVertex = pEdge.StartVertex;
            var pEndVertex = pEdge.EndVertex;
            if (pStartVertex != null && vStart.DistanceBetween(pStartVertex.Point) > Math.Max(pStartVertex.Tolerance, pEdge.Tolerance))
                IwAssert.Fails("Edge start off its vertex");
            if (pEndVertex != null && vEnd.DistanceBetween(pEndVertex.Point) > Math.Max(pEndVertex.Tolerance, pEdge.Tolerance))
                IwAssert.Fails("Edge end off its vertex");
            var pUVCurve = pEdgeuse.UVTrimCurve;
            var pSurface = pEdgeuse.Face?.Surface;
            if (pUVCurve == null || pSurface == null)
                return;
            pUVCurve.EvaluatePoint(sInterval.Min, out IwVector2d vUVStart);
            pUVCurve.EvaluatePoint(sInterval.Max, out IwVector2d vUVEnd);
            pSurface.EvaluatePoint(vUVStart, out IwVector3d vSurfaceStart);
            pSurface.EvaluatePoint(vUVEnd, out IwVector3d vSurfaceEnd);
            double dTolerance = Math.Max(pEdge.Tolerance, pEdgeuse.Face.Tolerance);
            if (vSurfaceStart.DistanceBetween(vStart) > dTolerance || vSurfaceEnd.DistanceBetween(vEnd) > dTolerance)
                IwAssert.Fails("UV trim curve off the edge");
        }

        /// <summary>
        /// The edgeuse of pEdge (at its middle) whose binormal runs most nearly along the given
        /// binormal, null when none points to its side.
        /// </summary>
        private static void FindEdgeuseFromBiNormal(IwVector3d crBinormal, IwEdge pEdge, out IwEdgeuse rpEdgeuse)
        {
            rpEdgeuse = null;
            double dBest = 0.0;
            double dParameter = pEdge.Interval.Mid;
            foreach (var pEdgeuse in pEdge.EnumerateEdgeuses())
            {
                if (pEdgeuse.Face == null)
                    continue;
                pEdgeuse.EvaluateBinormal(dParameter, true, out _, out IwVector3d vBinormal);
                double dDot = vBinormal.Dot(crBinormal);
                if (dDot > dBest)
                {
                    dBest = dDot;
                    rpEdgeuse = pEdgeuse;
                }
            }
        }

        /// <summary>
        /// Imprints each edge (of another body) on this brep: an edge lying on an edge of the brep
        /// maps to it; one lying in a face is merged into that face's surface, splitting it, and
        /// each edge made maps to the input edge. The map goes from this brep's edges to the input
        /// edges.
        /// </summary>
        private IwStatus MergeCoincidentEdgeToBrep(List<IwEdge> crEdges, Dictionary<IwEdge, IwEdge> rEdgeToOrigEdgeMap)
        {
            bool bEditing = EditingEnabled;
            bool bComposites = MakeComposites;
            EditingEnabled = true;
            MakeComposites = true;
            try
            {
                var aNewFaces = new List<IwFace>();
                var aNewEdges = new List<IwEdge>();
                foreach (var pInputEdge in crEdges)
                {
                    if (pInputEdge?.Curve == null)
                        continue;
                    pInputEdge.Curve.EvaluatePoint(pInputEdge.Interval.Mid, out IwVector3d vMid);
                    IwPointClass sClass = default;
                    ClearCache();
                    EditingEnabled = false;
                    try
                    {
                        Point3DClassify(vMid, Math.Max(Tolerance, pInputEdge.Tolerance), true, ref sClass);
                    }
                    finally
                    {
                        EditingEnabled = true;
                    }
                    if (sClass.PointClass == IwPointClassType.Edge && sClass.ObjectUsed is IwEdge pOnEdge)
                    {
                        rEdgeToOrigEdgeMap[pOnEdge] = pInputEdge;
                        continue;
                    }
                    if (sClass.PointClass != IwPointClassType.Face || sClass.ObjectUsed is not IwFace pFace)
                        continue;
                    var pCurve = pInputEdge.Curve.MakeTrimmedCopy(pInputEdge.Interval);
                    MergeCurvesOnSurface(pFace.Surface, Math.Max(Tolerance, pInputEdge.Tolerance), new List<IwCurve> { pCurve },
                        null, aNewFaces, aNewEdges, false, false);
                    foreach (var pNewEdge in aNewEdges)
                        rEdgeToOrigEdgeMap[pNewEdge] = pInputEdge;
                }
            }
            finally
            {
                EditingEnabled = bEditing;
                MakeComposites = bComposites;
                ClearCache();
            }
            return IwStatus.Success;
        }

        /// <summary>
        /// Splits the faces of a closed surface at its seams (and at the middle with
        /// bAlsoSplitAtMiddle), adding the faces made to optNewFaces. With
        /// bFixClosedSurfaceGeometry the UV trim curves of the pieces are rebuilt; with
        /// bFixFaceOrientation their loop order is fixed.
        /// </summary>
        private IwStatus SplitSurfaceAtSeam(IwSurface pSurface, bool bAlsoSplitAtMiddle, List<IwFace> optNewFaces,
            bool bFixClosedSurfaceGeometry, bool bFixFaceOrientation)
        {
            var aFaces = new List<IwFace>();
            if (pSurface.OwningFace is IwCFace pCFace)
                aFaces.AddRange(pCFace.EnumerateFaces());
            else if (pSurface.OwningFace != null)
                aFaces.Add(pSurface.OwningFace);
            var aMade = new List<IwFace>();
            try
            {
                foreach (var pFace in aFaces)
                {
                    aMade.Clear();
                    IwTrimmingTools.SplitAtSeams(Tolerance, pFace, aMade, bAlsoSplitAtMiddle);
                    foreach (var pPiece in aMade.Append(pFace).Where(f => !f.IsDisposed))
                    {
                        if (bFixClosedSurfaceGeometry)
                            IwTrimmingTools.CreateUVTrimCurves(pPiece);
                        if (bFixFaceOrientation)
                            IwTrimmingTools.FixTrimLoopOrder(pPiece, out _);
                    }
                    optNewFaces?.AddRange(aMade);
                }
            }
            catch (IwException)
            {
                return IwStatus.Error;
            }
            return IwStatus.Success;
        }
    }
}
