using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Polygon
{
    public partial class IwPolyBrep
    {
        /// <summary>
        /// Sews the lamina edges of the whole poly brep that run between the same two vertices in
        /// opposite directions (no geometric test), at the brep tolerance.
        /// </summary>
        public void SewWithTopologyOnly(out bool allLaminaSewn, out int rlNumberEdgesSewn)
        {
            SewWithTopologyOnly(GetLaminaEdges(), Tolerance, false, false, 0.0, out allLaminaSewn, out rlNumberEdgesSewn);
        }

        /// <summary>
        /// Sews the mesh together within dTolerance: optionally first by topology alone; then the
        /// vertices of lamina edges that lie within tolerance of each other are glued (placed at
        /// their average with bOptOptimizeGeometry), with bEnableEdgeSplitting lamina edges are
        /// split where another lamina vertex lies on them, and lamina edge pairs between the same
        /// vertices are glued. Faces collapsed by the gluing are squeezed out unless
        /// bOptKeepTriangles. With bMergeShells the shells are regrouped by connectivity
        /// afterwards. Reports the edges sewn and the lamina edges left.
        /// </summary>
        public void Sew(
            double dTolerance,
            bool bManifoldSewing,
            bool bEnableEdgeSplitting,
            bool bTryTopologySewingFirst,
            bool bMergeShells,
            out int rlNumberEdgesSewn,
            out int rlNumberLaminaRemaining,
            bool bOptKeepTriangles,
            bool bOptCheckFaceDegeneracy,
            double? pdOptMinSewAngle,
            bool bOptOptimizeGeometry = true)
        {
            rlNumberEdgesSewn = 0;
            double dSkipAngle = pdOptMinSewAngle ?? 0.0;
            if (bTryTopologySewingFirst)
            {
                SewWithTopologyOnly(GetLaminaEdges(), dTolerance, bManifoldSewing, bOptCheckFaceDegeneracy, dSkipAngle,
                    out _, out int lSewn);
                rlNumberEdgesSewn += lSewn;
            }

            my_glue_lamina_vertices(dTolerance, bOptOptimizeGeometry, bOptKeepTriangles);
            if (bEnableEdgeSplitting)
                my_split_lamina_edges_at_vertices(dTolerance);

            SewWithTopologyOnly(GetLaminaEdges(), dTolerance, bManifoldSewing, bOptCheckFaceDegeneracy, dSkipAngle,
                out _, out int lSewnAfterGlue);
            rlNumberEdgesSewn += lSewnAfterGlue;

            if (bMergeShells)
                CreateShellsFromConnectedFaceGroups();
            rlNumberLaminaRemaining = GetNumberLaminaEdges();
        }

        /// <summary>
        /// Glues the vertices of lamina edges lying within tolerance of each other into one
        /// vertex per group (the first found), optionally moved to the group's average point.
        /// </summary>
        private void my_glue_lamina_vertices(double dTolerance, bool bAveragePoints, bool bKeepCollapsedFaces)
        {
            var aVertices = new List<IwPolyVertex>();
            var sSeen = new HashSet<IwPolyVertex>();
            foreach (var pEdge in GetLaminaEdges())
            {
                if (sSeen.Add(pEdge.StartVertex))
                    aVertices.Add(pEdge.StartVertex);
                if (sSeen.Add(pEdge.EndVertex))
                    aVertices.Add(pEdge.EndVertex);
            }
            if (aVertices.Count < 2)
                return;
            var builder = new IwExtent3dBuilder();
            foreach (var pVertex in aVertices)
                builder.AddPoint(pVertex.Point);
            var sBox = builder.ToExtent(dTolerance);
            if (!sBox.HasValue)
                return;
            var pTree = new IwTree<IwPolyVertex>(sBox.Value);
            foreach (var pVertex in aVertices)
                pTree.AddToSpatialTree(new IwExtent3d(pVertex.Point), pVertex);

            var sGlued = new HashSet<IwPolyVertex>();
            foreach (var pKeep in aVertices)
            {
                if (sGlued.Contains(pKeep) || pKeep.IsDisposed)
                    continue;
                double dReach = Math.Max(dTolerance, pKeep.Tolerance);
                var aGroup = pTree.EnumerateObjectsInBox(new IwExtent3d(pKeep.Point).GetAbsoluteExpanded(dReach))
                    .Where(v => v != pKeep && !sGlued.Contains(v) && !v.IsDisposed &&
                                v.Point.DistanceBetween(pKeep.Point) <= dReach)
                    .ToList();
                if (aGroup.Count == 0)
                    continue;
                IwVector3d vSum = pKeep.Point;
                foreach (var pOther in aGroup)
                {
                    sGlued.Add(pOther);
                    vSum += pOther.Point;
                    GlueVertexTopology(pKeep, pOther, out _, out _);
                }
                if (bAveragePoints)
                    pKeep.Point = vSum / (aGroup.Count + 1);
            }
            // Faces the gluing left without area (e.g. slivers between merged vertices) go,
            // unless they are to be kept.
            if (!bKeepCollapsedFaces)
                RemoveDegenerateFaces(360.0);
        }

        /// <summary>
        /// Splits every lamina edge at the lamina vertices that lie on it within tolerance (away
        /// from its ends), so edges of different lengths can be sewn piecewise.
        /// </summary>
        private void my_split_lamina_edges_at_vertices(double dTolerance)
        {
            var aLamina = GetLaminaEdges();
            var aVertices = aLamina.SelectMany(e => new[] { e.StartVertex, e.EndVertex }).Distinct().ToList();
            var aQueue = new Queue<IwPolyEdge>(aLamina);
            while (aQueue.Count > 0)
            {
                var pEdge = aQueue.Dequeue();
                if (pEdge.IsDisposed || !pEdge.IsLamina())
                    continue;
                IwVector3d vStart = pEdge.StartPoint, vEnd = pEdge.EndPoint;
                IwVector3d vDir = vEnd - vStart;
                double dLengthSq = vDir.LengthSquared();
                if (dLengthSq <= dTolerance * dTolerance)
                    continue;
                foreach (var pVertex in aVertices)
                {
                    if (pVertex == pEdge.StartVertex || pVertex == pEdge.EndVertex || pVertex.IsDisposed)
                        continue;
                    double t = (pVertex.Point - vStart).Dot(vDir) / dLengthSq;
                    IwVector3d vFoot = vStart + vDir * t;
                    if (vFoot.DistanceBetween(pVertex.Point) > dTolerance ||
                        vFoot.DistanceBetween(vStart) <= dTolerance || vFoot.DistanceBetween(vEnd) <= dTolerance ||
                        t <= 0.0 || t >= 1.0)
                        continue;
                    pEdge.PolyFace.MakeVertexSplitPolyEdge(pEdge, pVertex.Point, out var pNewEdge, out var pNewVertex);
                    GlueVertexTopology(pVertex, pNewVertex, out _, out _);
                    aQueue.Enqueue(pEdge);
                    aQueue.Enqueue(pNewEdge);
                    break;
                }
            }
        }

        /// <summary>
        /// Glues pVertexToDelete into pVertexToKeep: its edges move to the kept vertex; edges that
        /// collapse between the two are removed (reported in rpOptEdgesBetweenVertices) and the
        /// faces they leave degenerate are squeezed. No faces are created (rpOptNewFaces stays as
        /// it is).
        /// </summary>
        public void GlueVertices(IwPolyVertex pVertexToKeep, IwPolyVertex pVertexToDelete,
            List<IwPolyEdge>? rpOptEdgesBetweenVertices, List<IwPolyFace>? rpOptNewFaces)
        {
            if (pVertexToKeep == pVertexToDelete)
                return;
            GlueVertexTopology(pVertexToKeep, pVertexToDelete, out var sDeletedEdges, out _);
            rpOptEdgesBetweenVertices?.AddRange(sDeletedEdges);
        }

        /// <summary>
        /// Merges pVertexToMerge into pVertexToKeep (the kept vertex's point and, with
        /// bKeepSectionOrientations, the loop orientations stay as they are; with
        /// bMoveToMidpoint the vertex moves to the middle of the two). rRemovedEdges gets the
        /// edges that collapsed; rCompleteFaces the faces now around the kept vertex, which the
        /// caller checks for degeneracy.
        /// </summary>
        public void CombineCoincidentVertices(IwPolyVertex pVertexToKeep, IwPolyVertex pVertexToMerge,
            bool bKeepSectionOrientations, bool bMoveToMidpoint, out List<IwPolyEdge> rRemovedEdges,
            out HashSet<IwPolyFace> rCompleteFaces)
        {
            rRemovedEdges = new List<IwPolyEdge>();
            rCompleteFaces = new HashSet<IwPolyFace>();
            if (pVertexToKeep == null || pVertexToMerge == null || pVertexToKeep == pVertexToMerge)
                return;
            IwVector3d vMid = (pVertexToKeep.Point + pVertexToMerge.Point) * 0.5;
            double dGap = pVertexToKeep.Point.DistanceBetween(pVertexToMerge.Point);
            GlueVertexTopology(pVertexToKeep, pVertexToMerge, out var sDeletedEdges, out var sDeletedFaces);
            rRemovedEdges.AddRange(sDeletedEdges);
            if (bMoveToMidpoint)
                pVertexToKeep.Point = vMid;
            if (pVertexToKeep.Tolerance < dGap)
                pVertexToKeep.SetTolerance(dGap);
            foreach (var pEdge in pVertexToKeep.GetPolyEdges())
            {
                var pFace = pEdge.PolyFace;
                if (pFace != null && !pFace.IsDisposed && !sDeletedFaces.Contains(pFace))
                    rCompleteFaces.Add(pFace);
            }
            if (!bKeepSectionOrientations)
            {
                foreach (var pFace in rCompleteFaces)
                    pFace.GetNormal(true, false, out _);
            }
        }

        /// <summary>
        /// Removes degenerate faces (area within tolerance of nothing): faces of two edges or fewer
        /// are squeezed out, others lose their shortest edge, squeezed to its middle, unless that
        /// would turn a neighbouring face's normal by more than dMaxNormalChangeDeg.
        /// </summary>
        public void RemoveDegenerateFaces(double dMaxNormalChangeDeg)
        {
            bool bChanged = true;
            int lPasses = 0;
            while (bChanged && lPasses++ < 8)
            {
                bChanged = false;
                foreach (var pFace in GetPolyFaces())
                {
                    if (pFace.IsDisposed || !pFace.IsDegenerate(true))
                        continue;
                    if (pFace.GetNumberOfPolyEdges() <= 2)
                    {
                        SqueezeFaceIfDegenerate(pFace, pFace.Tolerance, out bool bSqueezed, out _, out _, out _, out _);
                        bChanged |= bSqueezed;
                        continue;
                    }
                    IwPolyEdge pShortest = null;
                    foreach (var pEdge in pFace.EnumerateEdges())
                        if (pShortest == null || pEdge.Length() < pShortest.Length())
                            pShortest = pEdge;
                    if (pShortest == null)
                        continue;
                    IwVector3d vMid = (pShortest.StartPoint + pShortest.EndPoint) * 0.5;
                    if (!my_squeeze_keeps_normals(pShortest, vMid, dMaxNormalChangeDeg))
                        continue;
                    SqueezeEdgeAndFaces(pShortest, vMid);
                    bChanged = true;
                }
            }
        }

        /// <summary>
        /// Whether moving both ends of the edge to crPoint turns no face around them (other than
        /// the faces of the edge itself) by more than the angle.
        /// </summary>
        private static bool my_squeeze_keeps_normals(IwPolyEdge pEdge, IwVector3d crPoint, double dMaxAngleDeg)
        {
            if (dMaxAngleDeg >= 180.0)
                return true;
            var sMoved = new HashSet<IwPolyVertex> { pEdge.StartVertex, pEdge.EndVertex };
            var sSkip = new HashSet<IwPolyFace>();
            var aRadials = new List<IwPolyEdge>();
            pEdge.GetAllRadials(aRadials);
            foreach (var pRadial in aRadials)
                if (pRadial.PolyFace != null)
                    sSkip.Add(pRadial.PolyFace);
            foreach (var pVertex in sMoved)
            {
                foreach (var pAround in pVertex.GetPolyEdges())
                {
                    var pFace = pAround.PolyFace;
                    if (pFace == null || !sSkip.Add(pFace))
                        continue;
                    IwVector3d vBefore = my_newell_normal(pFace, null, default);
                    IwVector3d vAfter = my_newell_normal(pFace, sMoved, crPoint);
                    if (vBefore.LengthSquared() < 1e-30 || vAfter.LengthSquared() < 1e-30)
                        continue;
                    if (vBefore.AngleBetweenInDegrees(in vAfter) > dMaxAngleDeg)
                        return false;
                }
            }
            return true;
        }

        private static IwVector3d my_newell_normal(IwPolyFace pFace, HashSet<IwPolyVertex> optMoved, IwVector3d crMovedTo)
        {
            IwVector3d n = default;
            foreach (var pEdge in pFace.EnumerateEdges())
            {
                IwVector3d a = optMoved != null && optMoved.Contains(pEdge.StartVertex) ? crMovedTo : pEdge.StartPoint;
                IwVector3d b = optMoved != null && optMoved.Contains(pEdge.EndVertex) ? crMovedTo : pEdge.EndPoint;
                n += new IwVector3d((a.y - b.y) * (a.z + b.z), (a.z - b.z) * (a.x + b.x), (a.x - b.x) * (a.y + b.y));
            }
            return n;
        }

        /// <summary>
        /// Area, enclosed volume, barycenter and moments of the poly brep about the origin: the
        /// faces' planar polygons (holes included) are integrated exactly by fan triangles with a
        /// cubic rule, the volume terms by the divergence theorem over the outward loop normals.
        /// With a face thickness above zero the faces are taken as sheets: volume = area times
        /// thickness, barycenter the area centroid. aMoments gets the second moments (x², y², z²)
        /// and products (xy, yz, zx) of the volume about the origin.
        /// </summary>
        public void ComputeProperties(IwVector3d crOriginOfComputation, out double rdArea, out double rdVolume,
            out IwVector3d rBarycenter, List<IwVector3d> aMoments, double dFaceThickness = 0.0)
        {
            Span<double> aSums = stackalloc double[11];
            aSums.Clear();
            var aLoops = new List<IwPolyLoop>();
            var aPoints = new List<IwVector3d>();
            foreach (var pFace in EnumerateFaces())
            {
                pFace.GetPolyLoops(aLoops);
                if (aLoops.Count == 0)
                    continue;
                IwVector3d vNormal = default;
                Span<double> aFace = stackalloc double[11];
                aFace.Clear();
                bool bFirst = true;
                foreach (var pLoop in aLoops)
                {
                    aPoints.Clear();
                    foreach (var pEdge in pLoop.EnumerateEdges())
                        aPoints.Add(pEdge.StartPoint);
                    if (aPoints.Count < 3)
                        continue;
                    IwVector3d vLoopArea = default;
                    for (int i = 0; i < aPoints.Count; i++)
                        vLoopArea += aPoints[i].CrossProduct(aPoints[(i + 1) % aPoints.Count]) * 0.5;
                    if (bFirst)
                    {
                        vNormal = vLoopArea;
                        if (vNormal.Unitize() != IwStatus.Success)
                            break;
                    }
                    // A hole wound like the outer loop is subtracted all the same.
                    double dLoopSign = bFirst || vLoopArea.Dot(vNormal) < 0.0 ? 1.0 : -1.0;
                    bFirst = false;
                    for (int i = 1; i + 1 < aPoints.Count; i++)
                        my_add_triangle(aPoints[0], aPoints[i], aPoints[i + 1], vNormal, crOriginOfComputation, dLoopSign, aFace);
                }
                for (int i = 0; i < aSums.Length; i++)
                    aSums[i] += aFace[i];
            }
            rdArea = aSums[0];
            if (dFaceThickness > 0.0)
            {
                rdVolume = rdArea * dFaceThickness;
                rBarycenter = crOriginOfComputation;
                if (rdArea > 0.0)
                    rBarycenter = crOriginOfComputation + my_area_centroid(crOriginOfComputation) / rdArea;
            }
            else
            {
                rdVolume = aSums[1];
                rBarycenter = Math.Abs(rdVolume) > 1e-300
                    ? crOriginOfComputation + new IwVector3d(aSums[2], aSums[3], aSums[4]) / rdVolume
                    : crOriginOfComputation;
            }
            if (aMoments == null)
                return;
            aMoments.Clear();
            aMoments.Add(new IwVector3d(aSums[5], aSums[6], aSums[7]));
            aMoments.Add(new IwVector3d(aSums[8], aSums[9], aSums[10]));
        }

        /// <summary>∫ (p - origin) dA over all faces, for the area centroid of sheets.</summary>
        private IwVector3d my_area_centroid(IwVector3d crOrigin)
        {
            IwVector3d vSum = default;
            var aPoints = new List<IwVector3d>();
            foreach (var pFace in EnumerateFaces())
            {
                IwVector3d vNormal = default;
                bool bFirst = true;
                foreach (var pLoop in pFace.EnumerateLoops())
                {
                    aPoints.Clear();
                    foreach (var pEdge in pLoop.EnumerateEdges())
                        aPoints.Add(pEdge.StartPoint);
                    if (aPoints.Count < 3)
                        continue;
                    IwVector3d vLoopArea = default;
                    for (int i = 0; i < aPoints.Count; i++)
                        vLoopArea += aPoints[i].CrossProduct(aPoints[(i + 1) % aPoints.Count]) * 0.5;
                    if (bFirst)
                    {
                        vNormal = vLoopArea;
                        if (vNormal.Unitize() != IwStatus.Success)
                            break;
                    }
                    double dLoopSign = bFirst || vLoopArea.Dot(vNormal) < 0.0 ? 1.0 : -1.0;
                    bFirst = false;
                    for (int i = 1; i + 1 < aPoints.Count; i++)
                    {
                        IwVector3d a = aPoints[0] - crOrigin, b = aPoints[i] - crOrigin, c = aPoints[i + 1] - crOrigin;
                        double dSignedArea = 0.5 * (b - a).CrossProduct(c - a).Dot(vNormal) * dLoopSign;
                        vSum += (a + b + c) * (dSignedArea / 3.0);
                    }
                }
            }
            return vSum;
        }

        private static readonly double[][] s_aTriangleRule =
        {
            // Barycentric points and weights exact for cubic polynomials on a triangle.
            new[] { 1.0 / 3.0, 1.0 / 3.0, 1.0 / 3.0, -27.0 / 48.0 },
            new[] { 0.6, 0.2, 0.2, 25.0 / 48.0 },
            new[] { 0.2, 0.6, 0.2, 25.0 / 48.0 },
            new[] { 0.2, 0.2, 0.6, 25.0 / 48.0 },
        };

        /// <summary>
        /// Adds the integrals of the triangle (a, b, c), signed by its winding about the face
        /// normal n, to the 11 sums (area, volume, first moments, second moments, products).
        /// </summary>
        private static void my_add_triangle(IwVector3d a, IwVector3d b, IwVector3d c, IwVector3d n, IwVector3d crOrigin,
            double dLoopSign, Span<double> rSums)
        {
            double dArea = 0.5 * (b - a).CrossProduct(c - a).Dot(n) * dLoopSign;
            if (dArea == 0.0)
                return;
            foreach (var q in s_aTriangleRule)
            {
                IwVector3d p = a * q[0] + b * q[1] + c * q[2] - crOrigin;
                double w = q[3] * dArea;
                rSums[0] += w;
                rSums[1] += w * p.Dot(n) / 3.0;
                rSums[2] += w * 0.5 * p.x * p.x * n.x;
                rSums[3] += w * 0.5 * p.y * p.y * n.y;
                rSums[4] += w * 0.5 * p.z * p.z * n.z;
                rSums[5] += w * p.x * p.x * p.x * n.x / 3.0;
                rSums[6] += w * p.y * p.y * p.y * n.y / 3.0;
                rSums[7] += w * p.z * p.z * p.z * n.z / 3.0;
                rSums[8] += w * 0.5 * p.x * p.x * p.y * n.x;
                rSums[9] += w * 0.5 * p.y * p.y * p.z * n.y;
                rSums[10] += w * 0.5 * p.z * p.z * p.x * n.z;
            }
        }

        /// <summary>Draws the poly brep: 0 faces with their points, otherwise the wireframe.</summary>
        public void Draw(int mode)
        {
            Draw(mode != 0);
        }
    }
}
