using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwSew
    {
        /// <summary>
        /// Sews the lamina edges of the brep (the given edges and vertices, or all lamina ones)
        /// within the sewing tolerance: vertices of lamina edges that lie within it are glued
        /// (the callback picks the survivor), lamina edges are split where a lamina vertex lies on
        /// them (m_bSplitEdgesWithVertices), edges shorter than the tolerance are squeezed
        /// (m_bSqueezeSmallEdges), and pairs of lamina edges running between the same vertices
        /// along the same curve (three samples within the tolerance) are glued into one edge. The
        /// shells joined by that are merged; with m_bDoRegionNesting shells and regions are
        /// rebuilt and the infinite region found again. bOnlyTopologicalSewing skips the gluing
        /// of separate vertices. Reports the edges sewn, the lamina edges left, and the largest
        /// gaps among near misses left unsewn (vertex to nearest lamina vertex, edge to nearest
        /// lamina edge, within a hundred tolerances).
        /// </summary>
        public void DoSewing(IwBrep brep, ParallelOptions parallelOptions, List<IwVertex> optVertices, List<IwEdge> optEdges,
            out int rlSewnEdges, out int rlLaminaEdges, out double rdMaxUnsewnVertexGap, out double rdMaxUnsewnEdgeGap,
            bool bOnlyTopologicalSewing = false)
        {
            rlSewnEdges = 0;
            double dTolerance = m_dSewingTolerance;
            bool bEditing = brep.EditingEnabled;
            brep.EditingEnabled = true;
            try
            {
                var aEdges = (optEdges ?? my_lamina_edges(brep)).Where(e => e != null && !e.IsDisposed && e.IsLamina()).ToList();
                var aVertices = optVertices != null
                    ? optVertices.Where(v => v != null && !v.IsDisposed).Distinct().ToList()
                    : aEdges.SelectMany(e => new[] { e.StartVertex, e.EndVertex }).Where(v => v != null).Distinct().ToList();

                if (!bOnlyTopologicalSewing)
                    my_glue_close_vertices(brep, aVertices, dTolerance);
                aVertices.RemoveAll(v => v.IsDisposed);
                aEdges.RemoveAll(e => e.IsDisposed || !e.IsLamina());

                if (m_bSqueezeSmallEdges)
                {
                    foreach (var pEdge in aEdges.ToList())
                    {
                        if (pEdge.IsDisposed || pEdge.IsClosed())
                            continue;
                        if (pEdge.Curve.ApproximateLength(pEdge.Interval, 6) < dTolerance)
                            brep.SqueezeEdge(pEdge, pEdge.StartVertex);
                    }
                    aEdges.RemoveAll(e => e.IsDisposed || !e.IsLamina());
                    aVertices.RemoveAll(v => v.IsDisposed);
                }

                if (m_bSplitEdgesWithVertices && !bOnlyTopologicalSewing)
                    my_split_edges_at_vertices(brep, aEdges, aVertices, dTolerance);

                rlSewnEdges = my_glue_edge_pairs(brep, aEdges, dTolerance);

                if (rlSewnEdges > 0)
                {
                    if (m_bDoRegionNesting)
                    {
                        brep.DoShellAndRegionFixup();
                        brep.FindAndSetInfiniteRegion(null);
                        brep.PropigateIsVoidRegionFlags();
                    }
                }
            }
            finally
            {
                brep.EditingEnabled = bEditing;
            }

            var aLamina = my_lamina_edges(brep);
            rlLaminaEdges = aLamina.Count;
            my_unsewn_gaps(aLamina, dTolerance, out rdMaxUnsewnVertexGap, out rdMaxUnsewnEdgeGap);
            if (m_bValidateResult && !m_bIgnoreProblems)
                brep.ValidatePointers();
        }

        /// <summary>
        /// Glues each group of the vertices lying within the tolerance (their own tolerances
        /// added) of one another into the one the callback keeps.
        /// </summary>
        private void my_glue_close_vertices(IwBrep pBrep, List<IwVertex> aVertices, double dTolerance)
        {
            if (aVertices.Count < 2)
                return;
            var builder = new IwExtent3dBuilder();
            foreach (var pVertex in aVertices)
                builder.AddPoint(pVertex.Point);
            var sBox = builder.ToExtent(dTolerance);
            if (!sBox.HasValue)
                return;
            var pTree = new IwTree<IwVertex>(sBox.Value);
            foreach (var pVertex in aVertices)
                pTree.AddToSpatialTree(new IwExtent3d(pVertex.Point), pVertex);
            foreach (var pVertex in aVertices)
            {
                if (pVertex.IsDisposed)
                    continue;
                double dReach = dTolerance + pVertex.Tolerance;
                var aNear = pTree.EnumerateObjectsInBox(new IwExtent3d(pVertex.Point).GetAbsoluteExpanded(dReach)).ToList();
                foreach (var pOther in aNear)
                {
                    if (pOther == pVertex || pOther.IsDisposed || pVertex.IsDisposed)
                        continue;
                    double dDistance = pVertex.Point.DistanceBetween(pOther.Point);
                    if (dDistance > dTolerance + Math.Max(pVertex.Tolerance, pOther.Tolerance))
                        continue;
                    m_rSewCallBack.SelectTopologyToKeep(pVertex, pOther, dDistance, out _, out bool bKeepFirst);
                    var pKeep = bKeepFirst ? pVertex : pOther;
                    var pDrop = bKeepFirst ? pOther : pVertex;
                    pBrep.GlueVertices(pKeep, pDrop, null);
                    if (pKeep.Tolerance < dDistance)
                        pKeep.Tolerance = dDistance;
                }
            }
        }

        /// <summary>Splits lamina edges where another lamina vertex lies on them and glues it there.</summary>
        private static void my_split_edges_at_vertices(IwBrep pBrep, List<IwEdge> aEdges, List<IwVertex> aVertices, double dTolerance)
        {
            var aQueue = new Queue<IwEdge>(aEdges);
            while (aQueue.Count > 0)
            {
                var pEdge = aQueue.Dequeue();
                if (pEdge.IsDisposed || !pEdge.IsLamina())
                    continue;
                var sBox = pEdge.CalculateBoundingBox(false, true);
                foreach (var pVertex in aVertices)
                {
                    if (pVertex.IsDisposed || pVertex == pEdge.StartVertex || pVertex == pEdge.EndVertex)
                        continue;
                    if (sBox.HasValue && !sBox.Value.GetAbsoluteExpanded(dTolerance + pVertex.Tolerance).ContainsPoint3d(pVertex.Point))
                        continue;
                    my_test_and_split_edge(pEdge, pVertex.Point, dTolerance + pVertex.Tolerance, out var pNewVertex, out var pNewEdge);
                    if (pNewVertex == null)
                        continue;
                    pBrep.GlueVertices(pVertex, pNewVertex, null);
                    aQueue.Enqueue(pEdge);
                    if (pNewEdge != null)
                    {
                        aQueue.Enqueue(pNewEdge);
                        aEdges.Add(pNewEdge);
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Glues lamina edges running between the same vertices along the same curve; returns how
        /// many were sewn.
        /// </summary>
        private int my_glue_edge_pairs(IwBrep pBrep, List<IwEdge> aEdges, double dTolerance)
        {
            int lSewn = 0;
            var aByVertices = new Dictionary<(IwVertex, IwVertex), List<IwEdge>>();
            (IwVertex, IwVertex) Key(IwEdge e) =>
                e.StartVertex.GetHashCode() <= e.EndVertex.GetHashCode() ? (e.StartVertex, e.EndVertex) : (e.EndVertex, e.StartVertex);
            foreach (var pEdge in my_lamina_edges(pBrep))
            {
                if (pEdge.StartVertex == null || pEdge.EndVertex == null)
                    continue;
                if (!aByVertices.TryGetValue(Key(pEdge), out var aList))
                    aByVertices[Key(pEdge)] = aList = new List<IwEdge>();
                aList.Add(pEdge);
            }
            foreach (var pEdge in aEdges)
            {
                if (pEdge.IsDisposed || !pEdge.IsLamina() || pEdge.StartVertex == null || pEdge.EndVertex == null)
                    continue;
                if (!aByVertices.TryGetValue(Key(pEdge), out var aCandidates))
                    continue;
                foreach (var pOther in aCandidates)
                {
                    if (pOther == pEdge || pOther.IsDisposed || !pOther.IsLamina())
                        continue;
                    if (!my_edges_coincide(pEdge, pOther, dTolerance, out double dGap, out var eRelative))
                        continue;
                    if (m_bMakingManifoldSolid && pEdge.PrimaryEdgeuse.Face == pOther.PrimaryEdgeuse.Face && !pEdge.IsClosed())
                        continue;
                    var pShell1 = pEdge.PrimaryEdgeuse.Shell;
                    var pShell2 = pOther.PrimaryEdgeuse.Shell;
                    pBrep.GlueEdges(pEdge, eRelative, dGap, pOther);
                    if (pShell1 != null && pShell2 != null && pShell1 != pShell2 && !pShell2.IsDisposed && pShell1.Region == pShell2.Region)
                        pShell2.TransferChildrenTo(pShell1, null);
                    lSewn++;
                    break;
                }
            }
            return lSewn;
        }

        /// <summary>
        /// Whether the second edge runs along the first (three interior samples of the first
        /// within the tolerance of the second's curve); the largest sample gap and the relative
        /// direction of the two curves.
        /// </summary>
        private static bool my_edges_coincide(IwEdge pEdge, IwEdge pOther, double dTolerance, out double rdGap,
            out IwOrientationType reRelative)
        {
            rdGap = 0.0;
            reRelative = IwOrientationType.SameOrientation;
            double dReach = dTolerance + Math.Max(pEdge.Tolerance, pOther.Tolerance);
            double dPreviousParam = double.NaN;
            bool bIncreasing = true, bDecreasing = true;
            foreach (double f in new[] { 0.25, 0.5, 0.75 })
            {
                pEdge.Curve.EvaluatePoint(pEdge.Interval.Evaluate(f), out IwVector3d vSample);
                pOther.Curve.DropPoint(pOther.Interval, vSample, null, dReach, null, out bool bFound, out double dParam, out double dDistance);
                if (!bFound || dDistance > dReach)
                    return false;
                rdGap = Math.Max(rdGap, dDistance);
                if (!double.IsNaN(dPreviousParam))
                {
                    bIncreasing &= dParam > dPreviousParam;
                    bDecreasing &= dParam < dPreviousParam;
                }
                dPreviousParam = dParam;
            }
            if (bIncreasing == bDecreasing)
                return false;
            reRelative = bIncreasing ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation;
            return true;
        }

        /// <summary>
        /// The largest near-miss gaps among the lamina edges left: from each of their vertices to
        /// the nearest other lamina vertex, and from each edge's middle to the nearest other lamina
        /// edge, counting only gaps within a hundred tolerances.
        /// </summary>
        private static void my_unsewn_gaps(List<IwEdge> aLamina, double dTolerance, out double rdVertexGap, out double rdEdgeGap)
        {
            rdVertexGap = 0.0;
            rdEdgeGap = 0.0;
            double dNear = 100.0 * dTolerance;
            var aVertices = aLamina.SelectMany(e => new[] { e.StartVertex, e.EndVertex }).Where(v => v != null).Distinct().ToList();
            foreach (var pVertex in aVertices)
            {
                double dBest = double.MaxValue;
                foreach (var pOther in aVertices)
                    if (pOther != pVertex)
                        dBest = Math.Min(dBest, pVertex.Point.DistanceBetween(pOther.Point));
                if (dBest <= dNear)
                    rdVertexGap = Math.Max(rdVertexGap, dBest);
            }
            foreach (var pEdge in aLamina)
            {
                pEdge.Curve.EvaluatePoint(pEdge.Interval.Mid, out IwVector3d vMid);
                double dBest = double.MaxValue;
                foreach (var pOther in aLamina)
                {
                    if (pOther == pEdge)
                        continue;
                    pOther.Curve.DropPoint(pOther.Interval, vMid, null, dNear, null, out bool bFound, out _, out double dDistance);
                    if (bFound)
                        dBest = Math.Min(dBest, dDistance);
                }
                if (dBest <= dNear)
                    rdEdgeGap = Math.Max(rdEdgeGap, dBest);
            }
        }

        private static List<IwEdge> my_lamina_edges(IwBrep pBrep)
        {
            var aEdges = new List<IwEdge>();
            pBrep.GetLaminaEdges(aEdges);
            return aEdges;
        }

        /// <summary>
        /// The edgeuses across a gap from a lamina edgeuse: edges of the tree near it (within a
        /// hundred brep tolerances, or a hundredth of its length) whose curve runs along it at
        /// every sample, on faces not yet processed, each with the angle between the two
        /// binormals (degrees) and whether its face is oriented like the edgeuse's (the shared
        /// boundary then runs the other way). rbKeepGoing is true when none was found.
        /// </summary>
        private void FindAdjacentEdgeuses(IwEdgeuse pEdgeuse, IwTree<IwEdge> pEdgeTree, HashSet<IwFace> crProcessedFaces,
            int lNumSamples, List<IwEdgeuse> rAdjEdgeuses, List<double> rdAngles, List<bool> rbOrientedSame,
            out bool rbKeepGoing, List<IwEdge> rFilteredEdges)
        {
            rAdjEdgeuses.Clear();
            rdAngles.Clear();
            rbOrientedSame.Clear();
            rFilteredEdges.Clear();
            rbKeepGoing = true;
            var pEdge = pEdgeuse.Edge;
            var pBrep = pEdge.Brep;
            double dLength = pEdge.Curve.ApproximateLength(pEdge.Interval, 6);
            double dGap = Math.Max(100.0 * (pBrep?.Tolerance ?? m_dSewingTolerance), 0.01 * dLength);
            var sBox = pEdge.CalculateBoundingBox(false, true);
            if (!sBox.HasValue || pEdgeTree == null)
                return;
            int lSamples = Math.Max(1, lNumSamples);
            double dMid = pEdge.Interval.Mid;
            pEdgeuse.EvaluateBinormal(dMid, false, out IwVector3d vPoint, out IwVector3d vBinormal, out IwVector3d vTangent, out _, out _);
            foreach (var pOther in pEdgeTree.EnumerateObjectsInBox(sBox.Value.GetAbsoluteExpanded(dGap)))
            {
                if (pOther == pEdge || pOther.IsDisposed)
                    continue;
                rFilteredEdges.Add(pOther);
                bool bAlong = true;
                for (int i = 0; i < lSamples && bAlong; i++)
                {
                    pEdge.Curve.EvaluatePoint(pEdge.Interval.Evaluate((i + 0.5) / lSamples), out IwVector3d vSample);
                    pOther.Curve.DropPoint(pOther.Interval, vSample, null, dGap, null, out bool bFound, out _, out double dDistance);
                    bAlong = bFound && dDistance <= dGap;
                }
                if (!bAlong)
                    continue;
                pOther.ClosestPoint(vPoint, out bool bProjects, out double dOtherParam, out _);
                if (!bProjects)
                    continue;
                foreach (var pOtherUse in pOther.EnumerateEdgeuses())
                {
                    var pFace = pOtherUse.Face;
                    if (pFace == null || crProcessedFaces.Contains(pFace) || pOtherUse.Faceuse != pFace.UpwardFaceuse)
                        continue;
                    pOtherUse.EvaluateBinormal(dOtherParam, false, out _, out IwVector3d vOtherBinormal, out IwVector3d vOtherTangent, out _, out _);
                    rAdjEdgeuses.Add(pOtherUse);
                    rdAngles.Add(IwMath.RadiansToDegrees(Math.Acos(Math.Max(-1.0, Math.Min(1.0, vBinormal.Dot(vOtherBinormal))))));
                    rbOrientedSame.Add(vTangent.Dot(vOtherTangent) < 0.0);
                }
            }
            rbKeepGoing = rAdjEdgeuses.Count == 0;
        }
    }
}
