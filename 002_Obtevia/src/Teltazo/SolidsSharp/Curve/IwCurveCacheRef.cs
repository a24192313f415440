/*
 * Caches a curve as an ordered list of spans and a binary bounding-box tree over them. Spans are
 * appended first, one Bezier piece per OutputSegment call or a batch of analytic intervals from
 * OutputAnalyticSegments. BuildTree then makes one leaf per span and pairs neighbours level by
 * level up to a single top node. Leaf node indexes equal span indexes, and each interior node
 * keeps its parameter interval in a separate list at its index minus the span count.
 * GetTessellation and Draw walk the leaves in order, so BuildTree must run before them, and
 * Dispose drops all of this state.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;
using OblaVio.CurveAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwCurveCacheRef : IDisposable
    {
        private static double MinimumTessellationStep = 0.00001;

        /// <summary>
        /// Node list of the tree; null until BuildTree runs, and replaced on each call.
        /// </summary>
        private IwTreeRef<int> m_pTree;
        private IwCurve m_crCurve;
        /// <summary>
        /// Set on the first AnalyticCurve read of a non-analytic curve, so the conversion is
        /// attempted at most once whether or not it succeeds.
        /// </summary>
        private bool m_bTriedToCreateAnalytical;
        private IwCurve m_pAnalyticalCurve;
        private IwExtent1d m_sInterval;
        private List<IwContinuityType> m_pContinuities;
        /// <summary>
        /// Spans in the order they were appended; a span's position is also the index of its leaf
        /// in the tree.
        /// </summary>
        private List<IwSpanRef> m_sSegmentMgr;
        /// <summary>
        /// Parameter intervals of interior tree nodes in creation order: with n spans, node index
        /// n+k reads entry k.
        /// </summary>
        private List<IwExtent1d> m_nodeIvlMgr;
        private List<double> m_sKnots;
        private bool m_bMakeFullTree;
        private bool m_bComputeAuxTreeData;
        private double m_dChordHeightTolerance;
        private double m_dAngleToleranceDeg = 1.0;
        private double m_dOffAxisTolerance;
        private double m_dMax3DDistance;
        private double m_dMinimumParametricRatio;
        private int m_lMinimumNumberOfSegments;

        public IwExtent1d Interval => m_sInterval;

        public double ChordHeightTolerance => m_dChordHeightTolerance;

        /// <summary>
        /// Squared forms let callers compare against squared distances without taking a square
        /// root.
        /// </summary>
        public double ChordHeightToleranceSquared => m_dChordHeightTolerance * m_dChordHeightTolerance;

        public double AngleToleranceDeg => m_dAngleToleranceDeg;

        public double OffAxisTolerance => m_dOffAxisTolerance;

        public double Max3DDistance => m_dMax3DDistance;

        public double Max3DDistanceSquared => m_dMax3DDistance * m_dMax3DDistance;
        public double MinimumParametricRatio => m_dMinimumParametricRatio;
        public int MinimumNumberOfSegments => m_lMinimumNumberOfSegments;

        /// <summary>
        /// Stores the curve, interval and tolerances only; no spans or tree exist until spans are
        /// output and BuildTree is called.
        /// </summary>
        public IwCurveCacheRef(IwCurve crCurve,
                               IwExtent1d crInterval,
                               bool bMakeTree,
                               double dChordHeightTolerance,
                               double dAngleToleranceDeg,
                               double dOffAxisTolerance,
                               int lMinimumNumberOfSegments,
                               bool bComputeAuxTreeData,
                               double dMax3DDistance,
                               double dMinimumParametricRatio)
        {

            m_sInterval = crInterval;
            m_pContinuities = new List<IwContinuityType>();
            m_sSegmentMgr = new List<IwSpanRef>();
            m_nodeIvlMgr = new List<IwExtent1d>();
            m_sKnots = new List<double>();
            m_bMakeFullTree = bMakeTree;
            m_bComputeAuxTreeData = bComputeAuxTreeData;
            m_crCurve = crCurve;
            m_dChordHeightTolerance = dChordHeightTolerance;
            m_dAngleToleranceDeg = dAngleToleranceDeg;
            m_dOffAxisTolerance = dOffAxisTolerance;
            m_lMinimumNumberOfSegments = lMinimumNumberOfSegments;
            m_dMax3DDistance = dMax3DDistance;
            m_dMinimumParametricRatio = dMinimumParametricRatio;

            m_bTriedToCreateAnalytical = false;

        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// The body runs once, guarded by IsDisposed; afterwards the span and node lists are null,
        /// so calls such as GetSpanCount or BuildTree throw a NullReferenceException.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed == false)
            {
                m_crCurve = null;
                m_pTree = null;
                m_pContinuities = null;
                m_sSegmentMgr = null;
                m_nodeIvlMgr = null;
                m_sKnots = null;
                // Only a curve made by AnalyticCurve is unlinked; the source curve is just
                // released, and when it was already analytic nothing was converted and this field
                // stays null.
                if (m_pAnalyticalCurve != null)
                {
                    m_pAnalyticalCurve.Unlink();
                    m_pAnalyticalCurve = null;
                }
                IsDisposed = true;
            }

        }


        public int GetSpanCount()
        {
            return m_sSegmentMgr.Count;
        }

        public IwSpanRef GetSpanRef(int index)
        {
            return m_sSegmentMgr[index];
        }

        /// <summary>
        /// Resolves any node index to a parameter interval: leaves read their span, interior nodes
        /// the list filled by BuildTree. With 3 spans, node 4 reads m_nodeIvlMgr[1].
        /// </summary>
        public IwExtent1d GetNodeIvl(int index)
        {
            if (index >= m_sSegmentMgr.Count)
                return m_nodeIvlMgr[index - m_sSegmentMgr.Count];

            return m_sSegmentMgr[index].Interval;
        }

        public void SetSpanRef(int index, IwSpanRef sSpan)
        {
            m_sSegmentMgr[index] = sSpan;
        }

        /// <summary>
        /// The assert checks the node's kind in the tree, then the same index is used as a span
        /// index, which holds only for leaves; the cast yields null if the span is of another type.
        /// </summary>
        public IwAnalyticSpanRef GetAnalyticSpan(int index)
        {
            IwAssert.IsTrue(m_pTree.GetNodeAuxDataType(index) == IwAuxDataType.AnalyticCurve);
            return m_sSegmentMgr[index] as IwAnalyticSpanRef;
        }

        public IwBezierSpanRef GetBezierStruct(int index)
        {
            IwAssert.IsTrue(m_pTree.GetNodeAuxDataType(index) == IwAuxDataType.BezierCurve);
            return m_sSegmentMgr[index] as IwBezierSpanRef;
        }

        public IwPseudoBox GetSpanPseudoBox(int bezierIndex)
        {
            var spanRef = GetSpanRef(bezierIndex);
            return spanRef.PseudoBox;
        }

        public void SetBezierStruct(int index, IwBezierSpanRef sBezier)
        {
            m_sSegmentMgr[index] = sBezier;
        }

        /// <summary>
        /// Walks the tree depth first with an explicit stack and collects leaf end points and
        /// parameters in span order. The first leaf adds its start and end, each later leaf only
        /// its end, so shared joints appear once: leaves over [0,1] and [1,2] give parameters 0, 1,
        /// 2. Either list may be null to skip it.
        /// </summary>
        public void GetTessellation(List<double> pParameters, List<IwVector3d> pPoints)
        {
            if (pParameters != null)
                pParameters.Clear();
            if (pPoints != null)
                pPoints.Clear();

            List<int> aStack = new List<int>(20);
            int lNode = m_pTree.TopNode;
            IwVector3d sStart = new IwVector3d();
            IwVector3d sEnd = new IwVector3d();
            IwExtent1d sIvl = new IwExtent1d();

            aStack.Add(lNode);

            while (aStack.Count > 0)
            {
                lNode = aStack[aStack.Count - 1];
                ArrayListUtils.RemoveLast(aStack);
                int lChild1 = m_pTree.GetChild1OfNode(lNode);
                int lChild2 = m_pTree.GetChild2OfNode(lNode);
                if (lChild1 != -1)
                {
                    // The second child is pushed first so the first child is popped next, keeping
                    // leaves in span order.
                    if (lChild2 != -1)
                        aStack.Add(lChild2);
                    aStack.Add(lChild1);
                }
                else
                {
                    // A node with no first child is a leaf, and its stored data is taken as the
                    // span index.
                    int lSegmentIndex = m_pTree.GetNodeData(lNode);
                    m_sSegmentMgr[lSegmentIndex].GetEnds(this, ref sStart, ref sEnd, ref sIvl);
                    if (pPoints != null)
                    {
                        if (pPoints.Count == 0)
                            pPoints.Add(sStart);
                        pPoints.Add(sEnd);
                    }
                    if (pParameters != null)
                    {
                        if (pParameters.Count == 0)
                            pParameters.Add(sIvl.Min);
                        pParameters.Add(sIvl.Max);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the curve data structure (tree index based).
        /// </summary>
        public IwTreeRef<int> Tree => m_pTree;

        /// <summary>
        /// Returns the source curve when it is already analytic. Otherwise tries one conversion
        /// over the cache interval; the result, or null if it throws, is kept and returned on every
        /// later read without retrying.
        /// </summary>
        public IwCurve AnalyticCurve
        {
            get
            {
                if (m_crCurve.IsAnalytic)
                    return m_crCurve;

                if (m_bTriedToCreateAnalytical == true)
                    return m_pAnalyticalCurve;

                m_bTriedToCreateAnalytical = true;
                try
                {
                    var pAnalyticalCurve = CurveIdentification.ConvertToAnalyticCurve(m_crCurve, interval: m_sInterval);
                    m_pAnalyticalCurve = pAnalyticalCurve;
                }
                catch
                {
                    m_pAnalyticalCurve = null;
                }

                return m_pAnalyticalCurve;
            }
        }

        /// <summary>
        /// Returns the curve from which the tree has been built.
        /// </summary>
        public IwCurve GetCurve()
        {
            return m_crCurve;
        }

        /// <summary>
        /// Returns false when no spans have been output, leaving an empty tree in place. With n
        /// spans it makes n leaves and then n-1 interior nodes, hence the capacity of 2n.
        /// </summary>
        public bool BuildTree()
        {
            #region Build tree
            m_pTree = new IwTreeRef<int>(this);
            int lNumVertices = GetSpanCount();

            if (lNumVertices == 0)
                return false;

            // Two pooled index lists hold the current and next level; the using blocks return them
            // to the pool on exit.
            using (var nodeIndexesRef = ObjectPool.CheckoutList<int>(lNumVertices, out var anNodeIndexes))
            using (var anNewNodeIndexesRef = ObjectPool.CheckoutList<int>(lNumVertices, out var anNewNodeIndexes))
            {
                // Setting the size lets the loop below assign by index.
                ArrayListUtils.SetSize(anNodeIndexes, lNumVertices);
                ArrayListUtils.SetSize(anNewNodeIndexes, lNumVertices);

                m_pTree.ResetTree();
                m_pTree.m_pNodes.Capacity = 2 * lNumVertices;

                for (int lI = 0; lI < lNumVertices; lI++)
                {
                    IwTreeNodeRef<int> sNode = new IwTreeNodeRef<int>(m_pTree, lI);
                    //get segment 
                    if (m_crCurve is IwBSplineCurve)
                    {
                        var spanRef = m_sSegmentMgr[lI] as IwBezierSpanRef;
                        var bbox = spanRef.BezierCurve.CalculateBoundingBox();
                        if (bbox != null)
                            sNode.m_sBBox = bbox.Value;
                        sNode.m_eAuxDataType = IwAuxDataType.BezierCurve;
                    }
                    else
                    {
                        sNode.m_eAuxDataType = IwAuxDataType.AnalyticCurve;
                    }

                    m_pTree.m_pNodes.Add(sNode);
                    anNodeIndexes[lI] = lI;

                }
                // Leaves of other curves get no box in the loop above; it is left to
                // CalculateCacheLeavesBoundingBoxes.
                if (m_crCurve is not IwBSplineCurve)
                {
                    CalculateCacheLeavesBoundingBoxes(m_crCurve);
                }

                // Each pass pairs neighbouring nodes under a new parent and carries an odd last
                // node up unchanged. With 5 spans: pass one makes 5 from (0,1) and 6 from (2,3)
                // and carries 4; pass two makes 7 from (5,6) and carries 4; pass three makes 8
                // from (7,4), the top node.
                while (anNodeIndexes.Count > 1)
                {
                    anNewNodeIndexes.Clear();

                    for (int lI = 0; lI < anNodeIndexes.Count - 1; lI += 2)
                    {
                        // The new node's index is the current node count, so interior nodes are
                        // numbered in the same order their intervals are appended to m_nodeIvlMgr,
                        // which GetNodeIvl relies on.
                        int lIndex = m_pTree.m_pNodes.Count;
                        IwTreeNodeRef<int> pNode = new IwTreeNodeRef<int>(m_pTree, lIndex);
                        pNode.m_lChild1 = anNodeIndexes[lI];
                        pNode.m_lChild2 = anNodeIndexes[lI + 1];
                        m_pTree.SetParentOfNode(pNode.m_lChild1, lIndex);
                        m_pTree.SetParentOfNode(pNode.m_lChild2, lIndex);
                        IwExtent1d sCurveIvl, sCurveIvl2, dspanRefIvl;
                        pNode.m_sBBox = m_pTree.GetNodeBBox(pNode.m_lChild1)
                                            .Union(m_pTree.GetNodeBBox(pNode.m_lChild2));
                        // Stays -1 until a later pass gives this node a parent; the top node keeps
                        // -1.
                        pNode.m_lParent = -1;
                        anNewNodeIndexes.Add(lIndex);
                        m_pTree.m_pNodes.Add(pNode);
                        sCurveIvl = new IwExtent1d();
                        // Each child interval is found as in GetNodeIvl, from its span for a leaf
                        // or from m_nodeIvlMgr for an interior node; the parent interval is their
                        // union.
                        dspanRefIvl = anNodeIndexes[lI] < m_sSegmentMgr.Count ? m_sSegmentMgr[anNodeIndexes[lI]].Interval : m_nodeIvlMgr[anNodeIndexes[lI] - m_sSegmentMgr.Count];
                        sCurveIvl2 = anNodeIndexes[lI + 1] < m_sSegmentMgr.Count ? m_sSegmentMgr[anNodeIndexes[lI + 1]].Interval : m_nodeIvlMgr[anNodeIndexes[lI + 1] - m_sSegmentMgr.Count];
                        sCurveIvl = dspanRefIvl.Union(sCurveIvl2);
                        m_nodeIvlMgr.Add(sCurveIvl);
                    }

                    if (anNodeIndexes.Count % 2 == 1)
                        anNewNodeIndexes.Add(anNodeIndexes[anNodeIndexes.Count - 1]);

                    // swap arrays
                    var swapIndexes = anNodeIndexes;
                    // Swapping reuses both pooled lists for the next pass instead of allocating.
                    anNodeIndexes = anNewNodeIndexes;
                    anNewNodeIndexes = swapIndexes;
                }
                // With one span no pass runs, so leaf 0 becomes the top node.
                int lTopNode = anNodeIndexes[0];
                m_pTree.TopNode = lTopNode;
                return true;
            }
            #endregion

        }

        /// <summary>
        /// Appends one Bezier span whose left and right indexes are both its own new index. The
        /// chord height arrives already squared here, unlike in OutputAnalyticSegments, which
        /// squares it.
        /// </summary>
        public void OutputSegment(IwNurbsCurve_ref nurbRef,
                                  double dMaxLength,
                                  double dMaxChordHeightSquared,
                                  double dMaxTurningAngleDeg,
                                  double minParameter,
                                  double maxParameter,
                                  IwContinuityType eLeftContinuity,
                                  IwContinuityType eRightContinuity)
        {
            int lIndex = GetSpanCount();
            IwBezierSpanRef pSpan = new IwBezierSpanRef();
            pSpan.m_lLeft = lIndex;
            pSpan.m_lRight = lIndex;
            pSpan.m_dMaxLength = dMaxLength;
            pSpan.m_dMaxChordHeightSquared = dMaxChordHeightSquared;
            pSpan.m_dMaxTurningAngleDeg = dMaxTurningAngleDeg;
            pSpan.m_aeConts0 = eLeftContinuity;
            pSpan.m_aeConts1 = eRightContinuity;
            pSpan.m_referenceNurb = nurbRef;

            m_sSegmentMgr.Add(pSpan);
        }
        /// <summary>
        /// Appends one analytic span per interval; the three tolerance lists are read at the same
        /// positions and must be at least as long as sIntervals. Each span's left and right indexes
        /// are set to its position i in this call.
        /// </summary>
        public void OutputAnalyticSegments(List<IwExtent1d> sIntervals,
                                          List<double> aMaxTurningAngles,
                                          List<double> aMaxChordHeights,
                                          List<double> aMaxLengths)
        {
            for (int i = 0; i < sIntervals.Count; i++)
            {
                IwAnalyticSpanRef pSpan = new IwAnalyticSpanRef(m_crCurve, sIntervals[i]);
                pSpan.m_lLeft = i;
                pSpan.m_lRight = i;
                pSpan.m_aeConts0 = IwContinuityType.MathContinuityInfinity;
                pSpan.m_aeConts1 = IwContinuityType.MathContinuityInfinity;

                // Only a span touching the natural start or end of the curve gets a discontinuous
                // side; inner joins keep infinite continuity. A single span covering the whole
                // range marks both its sides.
                if (sIntervals[i].Min == m_crCurve.NaturalInterval.Min)
                {
                    pSpan.m_aeConts0 = IwContinuityType.Discontinuous;
                }
                if (sIntervals[i].Max == m_crCurve.NaturalInterval.Max)
                {
                    pSpan.m_aeConts1 = IwContinuityType.Discontinuous;
                }
                pSpan.m_dMaxChordHeightSquared = aMaxChordHeights[i] * aMaxChordHeights[i];
                pSpan.m_dMaxLength = aMaxLengths[i];
                pSpan.m_dMaxTurningAngleDeg = aMaxTurningAngles[i];

                m_sSegmentMgr.Add(pSpan);
            }
        }
        public void SetComputeAuxTreeData(bool bComputeAuxData)
        {
            m_bComputeAuxTreeData = bComputeAuxData;
        }

        public void Transform(IwAxis2Placement crRotateNMove,
                              IwVector3d? cpOptScale)
        {
        }

        /// <summary>
        /// Returns the list itself, so changes made by the caller show in the cache.
        /// </summary>
        public List<IwContinuityType> GetContinuitiesArray()
        {
            return m_pContinuities;
        }

        /// <summary>
        /// The node index is also used as a span index in the Bezier and analytic branches, which
        /// holds for leaves; the box drawing works for any node.
        /// </summary>
        public void DrawNode(int iNodeIndex, bool bDrawNormalBox, bool bDrawPseudoBox)
        {
            if (bDrawNormalBox)
            {
                m_pTree.GetNodeBBox(iNodeIndex)
                    .Draw(IwExtent3d.DrawOptions.eLines);
            }

            if (m_pTree.GetNodeAuxDataType(iNodeIndex) == IwAuxDataType.BezierCurve)
            {
                // Get pointers to span ref and bezier nurb
                IwBezierSpanRef spanRef = GetBezierStruct(iNodeIndex);

                // draw pseudo box
                if (bDrawPseudoBox)
                {

                    // Get pseudo box (set up, if not up already)
                    IwPseudoBox b = spanRef.PseudoBox;
                    b.Draw(IwPseudoBox.DrawOptions.eLines);
                }

                // draw curve
                spanRef.BezierCurve.Draw(100); 

            }
            else if (m_pTree.GetNodeAuxDataType(iNodeIndex) == IwAuxDataType.AnalyticCurve)
            {
                if (bDrawPseudoBox)
                {
                    GetSpanRef(iNodeIndex).PseudoBox
                                          .Draw(IwPseudoBox.DrawOptions.eLines);
                }
                m_crCurve.Draw(m_sSegmentMgr[iNodeIndex].Interval, 5.0, 0.1);

            }
        }

        /// <summary>
        /// Visits leaves from the first through GetNextLeafNode until it returns -1, changing the
        /// current drawing color before each one.
        /// </summary>
        public virtual void Draw(bool bDrawNormalBoxes, bool bDrawPseudoBoxes)
        {
            int iNode = m_pTree.GetFirstLeafNode();

            while (iNode != -1)
            {
                Gfx.ChangeCurrentColor();
                DrawNode(iNode, bDrawNormalBoxes, bDrawPseudoBoxes);
                iNode = m_pTree.GetNextLeafNode(iNode);
            }
        }

    }
}
