using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.BrepOperations
{
    /// <include file='examples.xml' path='IwBrep/IwSew/IwSew/class/*' />
    public partial class IwSew
    {
        private IwSewCallBack m_rSewCallBack;
        private double m_dSewingTolerance;

        /// <include file='examples.xml' path='IwBrep/IwSew/m_bDoRegionNesting/*' />		
        public bool m_bDoRegionNesting;

        /// <include file='examples.xml' path='IwBrep/IwSew/m_bValidateResult/*' />		
        public bool m_bValidateResult;

        /// <include file='examples.xml' path='IwBrep/IwSew/m_bIgnoreProblems/*' />		
        public bool m_bIgnoreProblems;

        /// <include file='examples.xml' path='IwBrep/IwSew/m_bFastEdgeCompare/*' />		
        public bool m_bFastEdgeCompare;

        /// <include file='examples.xml' path='IwBrep/IwSew/m_bSqueezeSmallEdges/*' />			
        public bool m_bSqueezeSmallEdges;

        /// <include file='examples.xml' path='IwBrep/IwSew/m_bSplitEdgesWithVertices/*' />			
        public bool m_bSplitEdgesWithVertices;

        /// <include file='examples.xml' path='IwBrep/IwSew/m_bMakingManifoldSolid/*' />			
        public bool m_bMakingManifoldSolid;

        /// <include file='examples.xml' path='IwBrep/IwSew/ctor1/*' />	
        public IwSew(IwSewCallBack rSewCallBack,
            double dSewingTolerance,
            bool bDoRegionNesting,
            bool bValidateResult)
        {
            m_rSewCallBack = rSewCallBack;
            m_dSewingTolerance = dSewingTolerance;
            m_bDoRegionNesting = bDoRegionNesting;
            m_bValidateResult = bValidateResult;

            m_bIgnoreProblems = false;
            m_bFastEdgeCompare = false;
            m_bSqueezeSmallEdges = false;
            m_bSplitEdgesWithVertices = true;
            m_bMakingManifoldSolid = false;
        }

        /// <include file='examples.xml' path='IwBrep/IwSew/SetSewingTolerance/*' />	
        public void SetSewingTolerance(double dSewingTolerance)
        {
            m_dSewingTolerance = dSewingTolerance;
        }

        /// <summary>
        /// This function tries to split the given edge at the point that is the closest point to
        /// the parameter space point on the edge.  If the resulting split position is too close to the
        /// current position of the edge or is equal within tolerance to the edge's vertex points, no split
        /// should be done. If the result is successful, rpNewVertex non-NULL will be returned.
        /// </summary>
        /// <param name="crPoint"></param>
        /// <param name="dTol"></param>
        /// <param name="rpNewVertex"></param>
        /// <param name="rpNewEdge"></param>
        public static void my_test_and_split_edge(
            IwEdge pEdge,
            IwVector3d crPoint,
            double dTol,
            out IwVertex? rpNewVertex,
            out IwEdge? rpNewEdge)
        {
            rpNewVertex = null;
            rpNewEdge = null;

            IwCurve? pEdgeInterval = pEdge.Curve;
            IwAssert.NotNull(pEdgeInterval);

            // The search distance adds the edge's own tolerance to dTol, so a point lying off a
            // loosely toleranced edge can still project onto it.
            pEdgeInterval.DropPoint(pEdge.Interval, crPoint, null, dTol + pEdge.Tolerance, null,
                    out bool bSplit, out double dParam, out double _);
            // If the point does not project onto the edge within that distance, both outputs stay
            // null and the edge is left unchanged.
            if (!bSplit)
                return;

            IwVector3d vClosestPoint = new IwVector3d();
            pEdgeInterval.EvaluatePoint(dParam, out vClosestPoint);

            // A split within tolerance of either end vertex would leave a near-zero-length edge,
            // so the split is refused.
            IwVertex? pVertex1 = pEdge.Vertex;
            if (pVertex1.Point.DistanceBetween(vClosestPoint) < dTol + pVertex1.Tolerance)
                return;

            IwVertex? pVertex2 = pEdge.GetOtherVertex(pVertex1);
            if (pVertex2.Point.DistanceBetween(vClosestPoint) < dTol + pVertex2.Tolerance)
                return;

            IwEdge? pNewEdge1, pNewEdge2;
            IwVertex? pNewVertex;
            // A throw from the split counts as "no split". The outputs are still null at this
            // point, so callers see the same result as a refused split.
            try
            {
                if (pEdge.Brep.MakeVertexSplitEdge(pEdge, dParam, out pNewEdge1,
                    out pNewEdge2, out pNewVertex) != IwStatus.Success)
                    return;
            }
            catch(Exception)
            {
                return;
            }

            // After a successful split, one of the two pieces may be the original edge object. The
            // other piece is returned as the new edge.
            IwAssert.NotNull(pNewVertex);
            rpNewVertex = pNewVertex;
            rpNewEdge = pNewEdge2;
            // The piece handed back must be the one that differs from pEdge, so the caller gets
            // the edge it does not already hold.
            if (pNewEdge2 == pEdge)
                rpNewEdge = pNewEdge1;
        }

        /// <summary>
        ///     Sews the edges of the trimmed surfaces of a brep, first with a size related tolerance
        ///     and then with a small tolerance that is progressively quadrupled until no laminar
        ///     edges remain or the brep's tolerance is reached.
        /// </summary>
        /// <param name="pBrep"></param>
        /// <param name="d3DSewingTolerance"></param>
        /// <param name="numLaminaEdges"></param>
        public static void TrimmedSurfaceSewing(IwBrep pBrep, double d3DSewingTolerance, out int numLaminaEdges)
        {
            numLaminaEdges = 0;
            // A null box means there is no geometry to measure, so nothing is sewn and
            // numLaminaEdges stays 0.
            IwExtent3d? eB = pBrep.CalculateBoundingBox(true);
            if(eB == null)
                return;
            IwVector3d vDiag = (IwVector3d)eB.Value.DiagonalVector;
            double dDiagLength = vDiag.Length();
            // Start one tenth of the brep tolerance below the target. The loop below quadruples it
            // while it is under the brep tolerance. For tolerance 0.01, the passes run at 0.001
            // and 0.004, and the loop stops before 0.016.
            double d3DTol = pBrep.Tolerance / 10.0; 
            int j;
            var iIter = 0;
            var parallelOptions = new ParallelOptions
            {
                MaxDegreeOfParallelism = System.Environment.ProcessorCount
            };

            // do the first iteration with sizing stuff to avoid tons of gaps
            IwSewCallBack rCallBack = new IwSewCallBack();
            // The first pass uses a tolerance tied to model size. A diagonal of 1000 gives 0.001.
            double dDSewingTolerance = dDiagLength / 1e6; // huge size related tolerance
            IwSew pSew = new IwSew(rCallBack, dDSewingTolerance, false, false);

            pSew.m_bDoRegionNesting = false;
            pSew.m_bMakingManifoldSolid = false;
            // Problems are ignored on this coarse pass so that it sews as much as it can, rather
            // than stopping at the first inconsistency.
            pSew.m_bIgnoreProblems = true;
            pSew.m_bValidateResult = false;
            pSew.m_bSplitEdgesWithVertices = true;
            pSew.EdgeLengthSewing(pBrep, parallelOptions, 20, out int lSewnEdges, out int nSewingOutcome);
            // EdgeLengthSewing reports its lamina-edge count through this out value. Zero means
            // the first pass closed every gap, so a second pass with region nesting is run.
            if (nSewingOutcome == 0) // no laminar edges left in first go round
            {
                pSew.m_bDoRegionNesting = true;
                pSew.EdgeLengthSewing(pBrep, parallelOptions, 20, out lSewnEdges, out nSewingOutcome);
            }
            while (d3DTol < pBrep.Tolerance)
            {
                iIter++;
                IwSewCallBack? pCallBack2 = new IwSewCallBack();
                IwSew pSew2 = new IwSew(pCallBack2, d3DTol, true, false);
                pSew2.m_bMakingManifoldSolid = false;
                pSew2.m_bDoRegionNesting = false;
                pSew2.m_bFastEdgeCompare = true;
                pSew2.m_bSplitEdgesWithVertices = false;
                // Splitting edges at vertices is held back for the first two fine passes and
                // turned on only from the third.
                if(iIter > 2)
                    pSew2.m_bSplitEdgesWithVertices = true;

                pSew2.DoSewing(pBrep, parallelOptions, null, null, out j, out numLaminaEdges,
                    out double dMaxUnsewnVertexGap, out double dMaxUnsewnEdgeGap, false);
                // Stop as soon as no lamina edges remain. Later, larger tolerances would only risk
                // merging edges that should stay apart.
                if (numLaminaEdges == 0)
                    break;
                d3DTol *= 4.0;
            }
        }

        // Try multiple sewings of the same brep, using the lamina edges in order of increasing
        // length and sewing a progressively larger share of them.
        /// <include file='examples.xml' path='IwBrep/IwSew/EdgeLengthSewing/*' />
        public void EdgeLengthSewing(
            IwBrep pBrepToSew,
            ParallelOptions parallelOptions,
            int lNumberSteps,   // I think about 20 is a good goal
            out int rlSewnEdges,
            out int rlLaminaEdges)
        {
            int j;
            rlSewnEdges = 0;
            rlLaminaEdges = 0;
            {
                IwExtent3d? eB = pBrepToSew.CalculateBoundingBox(true);
                if(eB == null)
                    return;
                double dDiagLength = ((IwVector3d)eB.Value.DiagonalVector).Length();
                // m_dSewingTolerance is overwritten on every step below. This is the base that
                // each step scales from.
                double dStoredOrigTol = m_dSewingTolerance;

                List<IwEdge> aEdges = new List<IwEdge>(64);
                List<IwEdge> aSortedEdges = new List<IwEdge>(64);
                List<IwVertex> aVertices = new List<IwVertex>(128);
                List<double> adEdgeLengths = new List<double>();
                List<int> axOrderedEdges = new List<int>();

                pBrepToSew.GetLaminaEdges(aEdges);
                int lNumOrigLaminaEdges = aEdges.Count;

                for (int iOuterTryCount = 1; iOuterTryCount < lNumberSteps + 1; iOuterTryCount++)
                {
                    // The fraction of edges held back falls from (steps-1)/steps toward 0. With 20
                    // steps it goes 0.95, 0.90, ... 0.0, so the last step uses the whole list.
                    double dStartFraction = (double)(lNumberSteps - iOuterTryCount) / (double)(lNumberSteps * 1.0);

                    // The lamina edges are fetched again on each step, because the previous step's
                    // sewing removes some and can split others.
                    pBrepToSew.GetLaminaEdges(aEdges);

                    // With no lamina edges left, the brep is closed and the remaining steps are
                    // skipped.
                    if (aEdges.Count == 0)
                        return;

                    axOrderedEdges.Clear();
                    adEdgeLengths.Clear();

                    // Collect edges in order of increasing lengths, with some sorting overhead
                    int iEdges;
                    for (iEdges = 0; iEdges < aEdges.Count; iEdges++)
                    {
                        IwEdge pEdge = aEdges[iEdges];

                        // I think approximate length is ok here
                        double dLen = pEdge.Curve.ApproximateLength(pEdge.Interval, 6);

                        adEdgeLengths.Add(dLen);
                        // UserIndex1 stores each edge's slot in adEdgeLengths, so the sort below
                        // can look up a length from the edge alone. This overwrites any earlier
                        // use of UserIndex1 on these edges.
                        pEdge.UserIndex1 = (adEdgeLengths.Count - 1);
                    }

                    // This is an insertion sort into axOrderedEdges, which holds indices into
                    // aEdges ordered by increasing approximate length.
                    for (iEdges = 0; iEdges < aEdges.Count; iEdges++)
                    {
                        IwEdge pSortedEdge = aEdges[iEdges];
                        double dLen = adEdgeLengths[pSortedEdge.UserIndex1];

                        if (axOrderedEdges.Count == 0)
                        {
                            axOrderedEdges.Add(iEdges);
                        }
                        else
                        {
                            int lBinarySearchRangeStart = 0;
                            int lBinarySearchRangeEnd = axOrderedEdges.Count - 1;

                            // If we are at least as long as all currently sorted edges, insert at the end
                            if (dLen >= adEdgeLengths[aEdges[axOrderedEdges[axOrderedEdges.Count - 1]].UserIndex1])
                            {
                                axOrderedEdges.Add(iEdges);
                            }
                            else if (dLen <= adEdgeLengths[aEdges[axOrderedEdges[0]].UserIndex1])
                            {
                                // If we are not longer than the shortest, insert at the start
                                axOrderedEdges.Insert(0, iEdges);
                            }
                            else
                            {
                                // Otherwise, locate where we are to be inserted
                                // using binary search
                                while (lBinarySearchRangeStart != (lBinarySearchRangeEnd - 1)
                                    && lBinarySearchRangeStart != lBinarySearchRangeEnd)
                                {
                                    int lBinarySearchSplitPos = (lBinarySearchRangeStart + lBinarySearchRangeEnd) / 2;

                                    if (dLen > adEdgeLengths[aEdges[axOrderedEdges[lBinarySearchSplitPos]].UserIndex1])
                                        lBinarySearchRangeStart = lBinarySearchSplitPos;
                                    else
                                        lBinarySearchRangeEnd = lBinarySearchSplitPos;
                                }

                                axOrderedEdges.Insert(lBinarySearchRangeEnd, iEdges);
                            }
                        }
                    }

                    IwAssert.IsTrue(axOrderedEdges.Count == aEdges.Count);

                    // lNumStart is how many of the longest edges are left out of this step.
                    // lNumToSew keeps the rest, starting from the shortest.
                    int lNumStart = (int)(dStartFraction * lNumOrigLaminaEdges);

                    int lNumToSew = aEdges.Count;

                    if (aEdges.Count > lNumStart)
                        lNumToSew = aEdges.Count - lNumStart;

                    aSortedEdges.Clear();
                    aVertices.Clear();

                    for (int i = 0; i < lNumToSew; i++)
                    {
                        IwEdge pSortedEdge = aEdges[axOrderedEdges[i]];
                        aSortedEdges.Add(pSortedEdge);
                        aVertices.Add(pSortedEdge.StartVertex);
                        // A closed edge starts and ends at the same vertex, so only one vertex is
                        // added for it.
                        if (!pSortedEdge.IsClosed())
                            aVertices.Add(pSortedEdge.GetOtherVertex(aVertices[aVertices.Count - 1]));
                    }

                    // The tolerance scales with the longest edge sewn in this step, relative to
                    // the model diagonal. For base 0.001, edge 10 and diagonal 1000, it is 1e-5.
                    m_dSewingTolerance = dStoredOrigTol * adEdgeLengths[aSortedEdges[aSortedEdges.Count - 1].UserIndex1] / dDiagLength;

                    DoSewing(pBrepToSew, parallelOptions, aVertices, aSortedEdges,
                            out j, out rlLaminaEdges,
                        out double dMaxUnsewnVertexGap, out double dMaxUnsewnEdgeGap, false);

                    // Sewn counts add up over all steps. rlLaminaEdges holds only the count left
                    // after the last step.
                    rlSewnEdges += j;
                }
            }
        }

        /// <summary>
        /// In presence of slight gaps, start with a fine tolerance. Then make the tolerance larger
        /// if it doesn't work.
        /// </summary>
        /// <param name="pBrepToSew"></param>
        /// <param name="rbProducesASolid"></param>
        /// <param name="rlSewnEdges"></param>
        /// <param name="rdMaxVertexGap"></param>
        /// <param name="rdMaxEdgeGap"></param>
        public static void SewIntoSolid(
            IwBrep pBrepToSew,
            ParallelOptions parallelOptions,
            out bool rbProducesASolid,
            out int rlSewnEdges,
            out double rdMaxVertexGap,
            out double rdMaxEdgeGap)
        {
            rbProducesASolid = false;
            rlSewnEdges = 0;
            rdMaxVertexGap = 0.0;
            rdMaxEdgeGap = 0.0;
            IwExtent3d? eB = pBrepToSew.CalculateBoundingBox(false);
            if(eB == null)
                return;
            IwVector3d vDiag = (IwVector3d)eB.Value.DiagonalVector;
            double dDiagLength = vDiag.Length();
            // The tolerance starts at one tenth of the brep tolerance and doubles up to diag/200.
            // For a diagonal of 200, the cap is 1.0.
            double d3DTol = pBrepToSew.Tolerance / 10.0;
            int j;
            int nSewingOutcome = 0;

            while (d3DTol < dDiagLength / 200.0)
            {
                IwSewCallBack? pCallBack = new IwSewCallBack();
                IwSew pSew = new IwSew(pCallBack, d3DTol, true, false);
                pSew.m_bFastEdgeCompare = true;
                pSew.m_bSplitEdgesWithVertices = true;
                pSew.m_bMakingManifoldSolid = true;

                pSew.DoSewing(pBrepToSew, parallelOptions, null, null, out j, out nSewingOutcome,
                    out double dMaxUnsewnVertexGap, out double dMaxUnsewnEdgeGap, false);
                // The reported gaps are the largest seen across all passes, not just the last one.
                if (dMaxUnsewnVertexGap > rdMaxVertexGap)
                    rdMaxVertexGap = dMaxUnsewnVertexGap;
                if (dMaxUnsewnEdgeGap > rdMaxEdgeGap)
                    rdMaxEdgeGap = dMaxUnsewnEdgeGap;
                rlSewnEdges += j;

                // Zero from DoSewing means nothing is left unsewn, so larger tolerances are not
                // tried.
                if (nSewingOutcome == 0)
                    break;
                d3DTol *= 2.0;
            }

            // The brep counts as a solid only if sewing closed every gap and more than one region
            // exists.
            if (nSewingOutcome == 0 && pBrepToSew.GetRegions().Count > 1)
            {
                rbProducesASolid = true;
            }
        }

        /// <summary>
        /// This function will start with a small relative sewing tolerance and sew within that tolerance
        /// until it can no longer find anything to sew at that tolerance.  Then it will relax the
        /// sewing tolerance by doubling it.  It will repeat this until the user specified upper limit
        /// is reached.
        /// </summary>
        /// <param name="pBrepToSew"></param>
        /// <param name="dMaxSewingRatio"></param>
        /// <param name="bShellIsWellFormed"></param>
        /// <param name="rlSewnEdges"></param>
        /// <param name="rdMaxVertexGap"></param>
        /// <param name="rdMaxEdgeGap"></param>
        public static void SewIntoShell(
            IwBrep pBrepToSew,
            ParallelOptions parallelOptions,
            bool bShellIsWellFormed,
            double dMaxSewingRatio,  //  using 0.006 ... by 0.03 was good for the test cases I had
            out int rlSewnEdges,
            out double rdMaxVertexGap,
            out double rdMaxEdgeGap)
        {
            rlSewnEdges = 0;
            rdMaxVertexGap = 0.0;
            rdMaxEdgeGap = 0.0;
            IwExtent3d? eB = pBrepToSew.CalculateBoundingBox(false);
            if(eB == null)
                return;
            IwVector3d vDiag = (IwVector3d)eB.Value.DiagonalVector;
            double dDiagLength = vDiag.Length();
            // Shell sewing starts at half the brep tolerance, which is finer than the solid start
            // of one tenth relative to its cap. It stops below dMaxSewingRatio times the diagonal.
            double d3DTol = pBrepToSew.Tolerance / 2.0;
            int nSewingOutcome = 0;
            int j;

            while (d3DTol < dDiagLength * dMaxSewingRatio)
            {
                IwSewCallBack? pCallBack = new IwSewCallBack();
                IwSew pSew = new IwSew(pCallBack, d3DTol, false, false);
                pSew.m_bDoRegionNesting = false;
                pSew.m_bFastEdgeCompare = false;
                // A well-formed shell keeps problem checking on. Otherwise problems are ignored so
                // that sewing can still go on.
                if (bShellIsWellFormed)
                    pSew.m_bIgnoreProblems = false;
                else
                    pSew.m_bIgnoreProblems = true;
                pSew.m_bValidateResult = false;
                pSew.m_bSqueezeSmallEdges = false;

                pSew.DoSewing(pBrepToSew, parallelOptions, null, null, out j, out nSewingOutcome,
                    out double dMaxUnsewnVertexGap, out double dMaxUnsewnEdgeGap, false);
                if (dMaxUnsewnVertexGap > rdMaxVertexGap)
                    rdMaxVertexGap = dMaxUnsewnVertexGap;
                if (dMaxUnsewnEdgeGap > rdMaxEdgeGap)
                    rdMaxEdgeGap = dMaxUnsewnEdgeGap;
                rlSewnEdges += j;

                if (nSewingOutcome == 0)
                    break;
                d3DTol *= 2.0;
            }
        }

        #region Sew through holes etc.
        // Selects the ring of faces adjacent to the given faces, noting for each whether it has
        // the same orientation. Edges in skipEdgesHash are not followed again; laminar edges
        // are added to it when encountered. If pEdgeTree is null, one is created and returned.
        public void SelectRing(
            IwBrep pBrepToOrient,
            List<IwFace> crOriginalFaces,
            HashSet<IwFace> rProcessedFaces,
            int lNumSamples,
            HashSet<IwEdge> skipEdgesHash,
            List<IwFace> rRingFaces,
            List<bool> rSameOrientation,
            ref IwTree<IwEdge> pEdgeTree)
        {
            rRingFaces.Clear();
            rSameOrientation.Clear();
            // NewMark resets face marks, so Mark and IsMarked below track only the faces taken in
            // this call.
            IwTopology.NewMark();
            List<IwFace> aFaces = new List<IwFace>(256);

            List<IwEdge> aEdges = new List<IwEdge>(256);

            // The edge tree is built once and handed back by ref, so repeated calls reuse it.
            // Edges already in skipEdgesHash at build time are never added.
            if (pEdgeTree == null)
            {
                IwExtent3d? eB = pBrepToOrient.CalculateBoundingBox(true);
                if(eB == null)
                    return;
                // The search box is grown by 100 brep tolerances so that edge boxes near the
                // boundary still fit inside it.
                IwExtent3d eSearch = eB.Value.GetAbsoluteExpanded(
                    pBrepToOrient.Tolerance * 100.0);

                pBrepToOrient.GetEdges(aEdges);

                int lTreeResolution = Math.Max(500, aEdges.Count / 10);

                pEdgeTree = new IwTree<IwEdge>(eSearch);

                IwAssert.NotNull(pEdgeTree);

                for (int i = 0; i < aEdges.Count; i++)
                {
                    IwEdge pEdge = aEdges[i];
                    if(skipEdgesHash.Contains(pEdge))
                        continue;
                    IwExtent3d? eBEdge = pEdge.CalculateBoundingBox(false, true);

                    if (eBEdge != null)
                        pEdgeTree.AddToSpatialTree(eBEdge.Value, pEdge);
                }
            }

            // The input faces are marked first, so they are never added to their own ring.
            for (int i = 0; i < crOriginalFaces.Count; i++)
                crOriginalFaces[i].Mark();

            aFaces.AddRange(crOriginalFaces);

            List<IwEdgeuse> aEdgeuses = new List<IwEdgeuse>(256);
            List<IwEdge> aFilteredEdges = new List<IwEdge>(256);
            List<IwEdgeuse> aAdjEdgeuses = new List<IwEdgeuse>(32);
            List<double> adEdgeAngles = new List<double>(32);
            List<bool> abOrientedSame = new List<bool>(32);

            // Only the input faces are walked. Faces added to the ring are not pushed back onto
            // aFaces, so the ring is one layer deep.
            while (aFaces.Count > 0)
            {
                IwFace pFace = aFaces[aFaces.Count - 1];
                ArrayListUtils.RemoveLast(aFaces);

                pFace.UpwardFaceuse.GetEdgeuses(aEdgeuses);

                for (int i = 0; i < aEdgeuses.Count; i++)
                {
                    IwEdgeuse pEdgeuse = aEdgeuses[i];

                    if (pEdgeuse.Edge.IsManifold())
                    {
                        IwEdgeuse pRadialEdgeuse = pEdgeuse.Radial;
                        IwFaceuse pRadialFaceuse = pRadialEdgeuse.Faceuse;
                        IwFace pRadialFace = pRadialFaceuse.Face;
                        if (pRadialFace.IsMarked() == false)
                        {
                            if (rProcessedFaces.Contains(pRadialFace) == false)
                            {
                                IwVector3d vOtherNormal = new IwVector3d(),
                                          vRadialBinormal = new IwVector3d(),
                                          vBinormal = new IwVector3d(),
                                          vUnused = new IwVector3d();
                                IwVector2d vOtherUV = new IwVector2d(),
                                           vLeftUV = new IwVector2d();

                                // The sample parameter is taken at a fixed fraction inside the
                                // interval, so both edgeuses are evaluated at the same point, away
                                // from the ends.
                                double dSample0 = pEdgeuse.Edge.Interval.Evaluate(0.45678);
                                pRadialEdgeuse.EvaluateBinormal(dSample0, false, out vOtherNormal,
                                    out vRadialBinormal, out vUnused, out vUnused, out vOtherUV);
                                pEdgeuse.EvaluateBinormal(dSample0, false, out vOtherNormal,
                                    out vBinormal, out vUnused, out vUnused, out vLeftUV);

                                vRadialBinormal.AngleBetweenInRadians(vBinormal, out double dLeftRadAngle);
                                // 0.3490658503988659 rad is 20 degrees. Neighbours whose binormals
                                // lie within that angle are left out of the ring.
                                if (!(dLeftRadAngle < 0.3490658503988659)) // 20 degrees
                                {
                                    // A neighbour is counted as same-oriented unless its faceuse
                                    // is OppositeOriented.
                                    if (pRadialFaceuse.Orientation == IwOrientationType.OppositeOrientation)
                                        rSameOrientation.Add(false);
                                    else
                                        rSameOrientation.Add(true);

                                    pRadialFace.Mark();
                                    rRingFaces.Add(pRadialFace);
                                }
                            }
                        }
                    }
                    else // deal with laminar edges
                    {
                        IwEdge pEdgeToSuew = pEdgeuse.Edge;

                        // Avoid infinite loops
                        if (skipEdgesHash.Contains(pEdgeToSuew))
                            continue;

                        // The edge is recorded before the search, so a later visit from another
                        // face skips it and the walk cannot loop on the same gap.
                        skipEdgesHash.Add(pEdgeToSuew);
                        FindAdjacentEdgeuses(pEdgeuse, pEdgeTree, rProcessedFaces
                            , lNumSamples, aAdjEdgeuses, adEdgeAngles, abOrientedSame, out bool bKeepGoing, aFilteredEdges);

                        // Adjacent edgeuses found across the gap are used only when bKeepGoing
                        // comes back false.
                        if (!bKeepGoing)
                        {
                            for (int j = 0; j < aAdjEdgeuses.Count; j++)
                            {
                                IwEdgeuse pAdjEdgeuse = aAdjEdgeuses[j];

                                // Of those edgeuses, only the ones whose stored angle is at least
                                // 80 add their face to the ring.
                                if (!(adEdgeAngles[j] < 80.0))
                                {
                                    if(abOrientedSame[j] == false)
                                        rSameOrientation.Add(false);
                                    else
                                        rSameOrientation.Add(true);

                                    IwFace pAdjFace = pAdjEdgeuse.Face;
                                    pAdjFace.Mark();
                                    rRingFaces.Add(pAdjFace);
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// This function grows, from the given start face, the set of faces that have the same
        /// orientation and the set of faces that have the opposite orientation.  It alternately
        /// selects the ring of faces around the faces of the same orientation and around the faces
        /// of the opposite orientation, and stops once neither ring holds more than one face.
        /// </summary>
        public void FindAdjFacesOfSameOrient(
            IwBrep pBrepToOrient,
            IwFace pStartFace,
            int lNumSamples,
            HashSet<IwFace> rProcessedFaces,
            ref IwTree<IwEdge> pEdgeTree,
            List<IwFace> rAdjacentFaces,
            List<IwFace> rOppOrientedFaces)
        {
            rOppOrientedFaces.Clear();
            rAdjacentFaces.Clear();
            // The start face seeds the same-orientation set. It is processed at once, so it can
            // never be classified as opposite.
            rAdjacentFaces.Add(pStartFace);
            List<IwFace> aNewFaces = new List<IwFace>(32);
            List<IwFace> aStartFaces = new List<IwFace>(32);

            List<IwFace> aPrevOppositeOriented = new List<IwFace>(32);
            List<bool> abWalkedFaceAdjFaceSameOriented = new List<bool>(32);

            aStartFaces.Add(pStartFace);

            rProcessedFaces.Add(pStartFace);
            // One skip set is shared by all SelectRing calls here, so a laminar edge is followed
            // at most once during the whole growth.
            HashSet<IwEdge> pGlobalSkipEdges = new HashSet<IwEdge>();
            bool bKeepGoing = false;

            // The loop repeats while either ring added more than one face. It ends on the first
            // round where both rings hold one face or none.
            while (bKeepGoing == false)
            {
                bKeepGoing = true;
                SelectRing(pBrepToOrient, aStartFaces, rProcessedFaces, lNumSamples, pGlobalSkipEdges,
                    aNewFaces, abWalkedFaceAdjFaceSameOriented, ref pEdgeTree);

                if (aNewFaces.Count > 1)
                    bKeepGoing = false;

                //go round in one direction and classify faces as either oriented the same as our
                //originals or oriented the opposite
                for (int i = 0; i < aNewFaces.Count; i++)
                {
                    IwFace pFace = aNewFaces[i];
                    if (!rProcessedFaces.Contains(pFace))
                    {
                        // Faces around the same-oriented set keep their flag as it is: true means
                        // same as the start face.
                        if (abWalkedFaceAdjFaceSameOriented[i] == true)
                        {
                            rAdjacentFaces.Add(pFace);
                            aStartFaces.Add(pFace);
                        }
                        else
                        {
                            rOppOrientedFaces.Add(pFace);
                            aPrevOppositeOriented.Add(pFace);
                        }
                        rProcessedFaces.Add(pFace);
                    }
                }

                // go round in the other direction in the "ring" 
                SelectRing(pBrepToOrient, aPrevOppositeOriented, rProcessedFaces, lNumSamples,
                        pGlobalSkipEdges, aNewFaces, abWalkedFaceAdjFaceSameOriented, ref pEdgeTree);

                if (aNewFaces.Count > 1)
                    bKeepGoing = false;

                for (int i = 0; i < aNewFaces.Count; i++)
                {
                    IwFace pFace = aNewFaces[i];

                    if(!rProcessedFaces.Contains(pFace))
                    {
                        // Around the opposite set the flag is inverted. A face matching an
                        // opposite-oriented face is itself opposite to the start face.
                        if (abWalkedFaceAdjFaceSameOriented[i] == false)
                        {
                            rAdjacentFaces.Add(pFace);
                            aStartFaces.Add(pFace);
                        }
                        else
                        {
                            rOppOrientedFaces.Add(pFace);
                            aPrevOppositeOriented.Add(pFace);
                        }
                        rProcessedFaces.Add(pFace);
                    }
                }
            }
        }
        #endregion
    }

}
