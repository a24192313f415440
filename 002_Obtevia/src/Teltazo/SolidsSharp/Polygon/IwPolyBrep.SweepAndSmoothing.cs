using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Polygon
{
    public partial class IwPolyBrep
    {
        /// <summary>
        /// Extrudes a planar face along the sweep vector into a closed solid: a translated copy of
        /// its outer loop (reversed, so its normal points along the sweep) and one quad per edge
        /// (the base face's normal should point against the sweep). The new faces go to
        /// rNewFaces; with bSew the shared edges are sewn into one shell.
        /// </summary>
        public void LinearSweepFace(IwPolyFace pBaseFace, IwVector3d crSweepVector, bool bSew, List<IwPolyFace> rNewFaces)
        {
            rNewFaces.Clear();
            var aBase = pBaseFace.OuterLoop.EnumerateEdges().Select(e => e.StartPoint).ToList();
            int n = aBase.Count;
            if (n < 3)
                return;
            var pShell = pBaseFace.PolyShell;
            var aTop = aBase.Select(p => p + crSweepVector).Reverse().ToList();
            CreatePoly(pShell, aTop, null, out var pTop);
            rNewFaces.Add(pTop);
            for (int i = 0; i < n; i++)
            {
                IwVector3d a = aBase[i], b = aBase[(i + 1) % n];
                CreatePoly(pShell, new List<IwVector3d> { b, a, a + crSweepVector, b + crSweepVector }, null, out var pSide);
                rNewFaces.Add(pSide);
            }
            if (bSew)
                Sew(Tolerance, false, false, true, out _, out _, true, false, null, false);
        }

        /// <summary>
        /// Collapses each diamond (a quad with one short diagonal between the given vertices):
        /// the face is split along that diagonal and the diagonal squeezed to its middle, so the
        /// two vertices become one.
        /// </summary>
        public void SnapDiamondFaces(List<IwPolyFace> crFaces, List<IwPolyVertex> crVertices1, List<IwPolyVertex> crVertices2)
        {
            for (int i = 0; i < crFaces.Count; i++)
            {
                var pFace = crFaces[i];
                var pVertex1 = crVertices1[i];
                var pVertex2 = crVertices2[i];
                if (pFace.IsDisposed || pVertex1.IsDisposed || pVertex2.IsDisposed)
                    continue;
                IwPolyEdge pFrom = null, pTo = null;
                foreach (var pEdge in pFace.EnumerateEdges())
                {
                    if (pEdge.StartVertex == pVertex1)
                        pFrom = pEdge;
                    else if (pEdge.StartVertex == pVertex2)
                        pTo = pEdge;
                }
                if (pFrom == null || pTo == null)
                    continue;
                IwVector3d vMid = (pVertex1.Point + pVertex2.Point) * 0.5;
                pFace.MakeManifoldEdge(pFrom, pTo, true, out var pDiagonal, out _, out _);
                if (pDiagonal != null)
                    SqueezeEdgeAndFaces(pDiagonal, vMid);
            }
        }

        /// <summary>
        /// The cut lines that double each given edge in its faces: in every face beside an edge a
        /// segment parallel to it, from a quarter along the edge before it (toward the edge's
        /// start) to a quarter along the edge after it. The ends lie on shared edges at the same
        /// fractions, so neighbouring faces' lines meet; with allowAveraging a point cut on one
        /// edge from both sides is averaged into one.
        /// </summary>
        public static Dictionary<IwPolyFace, List<IwVector3d>> CreateDoubleEdgeFaceCuttingLines(HashSet<IwPolyEdge> edges, bool allowAveraging)
        {
            var aCuts = new Dictionary<IwPolyFace, List<IwVector3d>>();
            var sPointsOnEdge = new Dictionary<(IwPolyVertex, IwPolyVertex), List<IwVector3d>>();
            (IwPolyVertex, IwPolyVertex) Key(IwPolyEdge e) =>
                e.StartVertex.GetHashCode() <= e.EndVertex.GetHashCode() ? (e.StartVertex, e.EndVertex) : (e.EndVertex, e.StartVertex);
            IwVector3d Cut(IwPolyEdge e, double t)
            {
                IwVector3d p = e.EvaluatePoint(t);
                if (!allowAveraging)
                    return p;
                if (!sPointsOnEdge.TryGetValue(Key(e), out var aNear))
                    sPointsOnEdge[Key(e)] = aNear = new List<IwVector3d>();
                foreach (var q in aNear)
                    if (q.DistanceBetween(p) < 0.1 * e.Length())
                        return (q + p) * 0.5;
                aNear.Add(p);
                return p;
            }
            foreach (var pEdge in edges)
            {
                var aSides = new List<IwPolyEdge> { pEdge };
                if (pEdge.Radial != null && pEdge.Radial != pEdge)
                    aSides.Add(pEdge.Radial);
                foreach (var pSide in aSides)
                {
                    var pFace = pSide.PolyFace;
                    var pBefore = pSide.CWPolyEdge;
                    var pAfter = pSide.CCWPolyEdge;
                    if (pFace == null || pBefore == null || pAfter == null || pBefore == pAfter)
                        continue;
                    if (!aCuts.TryGetValue(pFace, out var aLines))
                        aCuts[pFace] = aLines = new List<IwVector3d>();
                    aLines.Add(Cut(pBefore, 0.75));
                    aLines.Add(Cut(pAfter, 0.25));
                }
            }
            return aCuts;
        }

        /// <summary>
        /// A surface fitted through the vertices (with their average normals unless
        /// bUsePointsOnly), subdivided up to lMaxSubdivisionLevel; null when no fit is possible.
        /// </summary>
        private static IwSurface CreateReferenceSurfaceFromVertices(IEnumerable<IwPolyVertex> vertices, bool bUsePointsOnly,
            int lMaxSubdivisionLevel)
        {
            var aPoints = new List<IwVector3d>();
            var aNormals = new List<IwVector3d>();
            double dTolerance = 0.0;
            foreach (var pVertex in vertices)
            {
                aPoints.Add(pVertex.Point);
                aNormals.Add(pVertex.ComputeAverageNormal(true));
                dTolerance = Math.Max(dTolerance, pVertex.Tolerance);
            }
            if (aPoints.Count < 3)
                return null;
            return IwSurfaceFitting.CreateFittedSurfaceFromPointsAndNormals(aPoints, aNormals, lMaxSubdivisionLevel, 1.0,
                Math.Max(dTolerance, 1e-6), 1.0, 5.0, bUsePointsOnly, false, out _);
        }

        /// <summary>
        /// Laplacian smoothing of the faces' vertices: lIterations times each vertex moves the
        /// factor of the way toward the average of its neighbours; with bKeepBoundary vertices on
        /// lamina edges stay.
        /// </summary>
        public void SmoothPolygons(List<IwPolyFace> crFaces, int lIterations, double dFactor, bool bKeepBoundary)
        {
            var aVertices = new HashSet<IwPolyVertex>();
            var aFaceVertices = new List<IwPolyVertex>();
            foreach (var pFace in crFaces)
            {
                if (pFace.IsDisposed)
                    continue;
                pFace.GetVertices(aFaceVertices);
                aVertices.UnionWith(aFaceVertices);
            }
            var aMovable = aVertices.Where(v => !(bKeepBoundary && v.IsLaminaVertex())).ToList();
            var aTargets = new IwVector3d[aMovable.Count];
            for (int k = 0; k < lIterations; k++)
            {
                for (int i = 0; i < aMovable.Count; i++)
                {
                    var pVertex = aMovable[i];
                    IwVector3d vSum = default;
                    int lCount = 0;
                    foreach (var pEdge in pVertex.GetPolyEdges())
                    {
                        var pOther = pEdge.GetOtherVertex(pVertex);
                        if (pOther == null || pOther == pVertex)
                            continue;
                        vSum += pOther.Point;
                        lCount++;
                    }
                    aTargets[i] = lCount == 0 ? pVertex.Point : pVertex.Point + (vSum / lCount - pVertex.Point) * dFactor;
                }
                for (int i = 0; i < aMovable.Count; i++)
                    aMovable[i].Point = aTargets[i];
            }
            foreach (var pVertex in aMovable)
                pVertex.UpdateMovedVertex();
        }

        /// <summary>
        /// Whether the faces of the two edges now face away from each other (normals more than 90
        /// degrees apart), recomputed from the current vertex positions.
        /// </summary>
        private static bool TestOppositeNormals(IwPolyEdge pEdge1, IwPolyEdge pEdge2)
        {
            var pFace1 = pEdge1?.PolyFace;
            var pFace2 = pEdge2?.PolyFace;
            if (pFace1 == null || pFace2 == null || pFace1 == pFace2)
                return false;
            return pFace1.GetNormal(true).Dot(pFace2.GetNormal(true)) < 0.0;
        }

        /// <summary>Removes the edge between two coplanar faces (not forced).</summary>
        public bool RemoveEdgeBetweenCoplanarFaces(IwPolyEdge pPolyEdge)
        {
            return RemoveEdgeBetweenCoplanarFaces(pPolyEdge, false, null);
        }
    }
}
