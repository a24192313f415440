/*
 * Finds and stores the bounds (a pseudo box and a polar box) and the UV domain of surface patches
 * that sit as nodes in a tree owned by a surface cache. Analytic patches compute their boxes from
 * the cache's surface over the UV domain of the node's aux data. Subdivided patches use the
 * cache's spline data when present and otherwise an auxiliary surface over its natural domain. For
 * nodes that cannot be bounded directly, a subdivided patch forms its polar box as the union of
 * its two children's boxes, fetched through the cache. A box is stored in the base fields after
 * the first successful Get, or ahead of time by a Set call, and later Gets return it unchanged.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;


namespace Teltazo.SolidsSharp.Surface
{
    public abstract class IwPatchRef
    {
        /// <summary>
        /// Both box caches stay null until a Get succeeds or a Set call fills them, and a Get
        /// returns the stored value without recomputing.
        /// </summary>
        protected IwPolarBox? m_sPolarBox;
        protected IwPseudoBox? m_sPseudoBox;
        /// <summary>
        /// New patches default to an internal continuity of MathContinuity1And2 and to
        /// Discontinuous on all four boundary curves (U at 0 and 1, V at 0 and 1).
        /// </summary>
        public IwContinuityType m_eInternalContinuity;
        public IwContinuityType m_eUCurveConts0;
        public IwContinuityType m_eUCurveConts1;
        public IwContinuityType m_eVCurveConts0;
        public IwContinuityType m_eVCurveConts1;


        /// <summary>
        /// iNode indexes a node in surfaceCache.Tree, and the node's data is the aux index used to
        /// look up its UV domain.
        /// </summary>
        public abstract IwPseudoBox GetPseudoBox(int iNode, IwSurfaceCacheRef surfaceCache);

        public abstract IwPolarBox GetPolarBox(int iNode, IwSurfaceCacheRef surfaceCache);

        public abstract IwExtent2d GetUVDomain(int iNode, IwSurfaceCacheRef surfaceCache);

        public abstract IwSurface GetSurface(IwSurfaceCacheRef surfaceCache);



        public IwPatchRef()
        {
            m_sPolarBox = null;
            m_sPseudoBox = null;
            m_eInternalContinuity = IwContinuityType.MathContinuity1And2;
            m_eUCurveConts0 = IwContinuityType.Discontinuous;
            m_eUCurveConts1 = IwContinuityType.Discontinuous;
            m_eVCurveConts0 = IwContinuityType.Discontinuous;
            m_eVCurveConts1 = IwContinuityType.Discontinuous;
        }

        /// <summary>
        /// A preset box takes priority over computation, since the Get methods check the cached
        /// field before reading the node.
        /// </summary>
        public void SetPseudoBox(in IwPseudoBox pPseudoBox)
        {
            m_sPseudoBox = pPseudoBox;
        }

        public void SetPolarBox(IwPolarBox pPolarBox)
        {
            m_sPolarBox = pPolarBox;
        }
    }


    public class IwAnalyticPatchRef : IwPatchRef
    {

        public override IwPseudoBox GetPseudoBox(int pNode, IwSurfaceCacheRef surfaceCache)
        {
        IwTreeRef<int> tree = surfaceCache.Tree;

        // This patch type expects its node's aux data to describe an analytic surface.
        IwAssert.IsTrue(tree.GetNodeAuxDataType(pNode) == IwAuxDataType.AnalyticSurface);

        // The cached box is returned before the node data is read, so later calls cost nothing.
        if (m_sPseudoBox != null)
            return (IwPseudoBox)m_sPseudoBox;

            var data = tree.m_pNodes[pNode].m_pData;

            IwSurface pSurface = surfaceCache.Surface;


            IwExtent2d domain = surfaceCache.GetAuxUVDomain(data);

        m_sPseudoBox = pSurface.CalculatePseudoBox(in domain, false);

        // When the computation yields null, an exception is thrown and the field stays null, so
        // the next call tries again.
        if (m_sPseudoBox == null)
            throw new IwException("Cannot get pseudobox");


        return (IwPseudoBox)m_sPseudoBox;
        }



        public override IwPolarBox GetPolarBox(int pNode, IwSurfaceCacheRef surfaceCache)
        {
            IwTreeRef<int> tree = surfaceCache.Tree;

            IwAssert.IsTrue(tree.GetNodeAuxDataType(pNode) == IwAuxDataType.AnalyticSurface);

            if (m_sPolarBox != null)
                return (IwPolarBox)m_sPolarBox;

            var data = tree.m_pNodes[pNode].m_pData;

            IwSurface pSurface = surfaceCache.Surface;

            IwExtent2d domain = surfaceCache.GetAuxUVDomain(data);

            m_sPolarBox = pSurface.CalculatePolarBox(in domain);

            if (m_sPolarBox == null)
                throw new IwException("Cannot get pseudobox");


            return (IwPolarBox)m_sPolarBox;
        }

        /// <summary>
        /// The node's data is an aux index, and its domain is looked up on every call without
        /// caching.
        /// </summary>
        public override IwExtent2d GetUVDomain(int iNode, IwSurfaceCacheRef surfaceCache)
        {
            var auxDataIdx = surfaceCache.Tree.GetNodeData(iNode);
            return surfaceCache.GetAuxUVDomain(auxDataIdx);
        }



        public override IwSurface GetSurface(IwSurfaceCacheRef surfaceCache)
        {
            return surfaceCache.Surface;
        }
    }


    public class IwSubDividedPatchRef : IwPatchRef
    {
        /// <summary>
        /// m_lTreeIndex and m_lAuxIndex are set once by the constructor, and GetSurface and the
        /// aux-surface branches read m_lAuxIndex together with the stored cache rather than the
        /// passed node.
        /// </summary>
        public int m_lTreeIndex;
        public int m_lAuxIndex;
        public IwSurfaceCacheRef m_pSurfaceCache;

        public IwSubDividedPatchRef(IwSurfaceCacheRef surfaceCache, int treeNodeIndex, int auxIndex)
        {
            m_pSurfaceCache = surfaceCache;
            m_lTreeIndex = treeNodeIndex;
            m_lAuxIndex = auxIndex;
        }

        public override IwPseudoBox GetPseudoBox(int pNode, IwSurfaceCacheRef surfaceCache)
        {
            if (m_sPseudoBox != null)
                return (IwPseudoBox)m_sPseudoBox;

            // With spline data, the box covers only this node's UV domain. Without it, the box
            // covers the whole natural domain of the stored auxiliary surface.
            if (surfaceCache.m_splineData != null)
            {
                IwExtent2d uvDomain = GetUVDomain(pNode, surfaceCache);

                m_sPseudoBox = surfaceCache.m_splineData.CalculatePseudoBox(in uvDomain);
            }
            else
            {
                var pSurface = m_pSurfaceCache.GetAuxSurface(m_lAuxIndex);
                IwExtent2d naturalDomain = pSurface.NaturalUVDomain;
                m_sPseudoBox = pSurface.CalculatePseudoBox(in naturalDomain, false);
            }

            if (m_sPseudoBox == null)
                throw new IwException("Cannot get pseudo box");

            return (IwPseudoBox)m_sPseudoBox;
        }

        public override IwPolarBox GetPolarBox(int iNode, IwSurfaceCacheRef surfaceCache)
        {
            if (m_sPolarBox != null)
                return (IwPolarBox)m_sPolarBox;

            IwTreeRef<int> pTree = surfaceCache.Tree;

            // Only AuxData nodes that have spline data or an auxiliary surface are bounded
            // directly, and every other node falls back to combining its children.
            if (pTree.GetNodeAuxDataType(iNode) == IwAuxDataType.AuxData)
            {
                if (surfaceCache.m_splineData != null || m_pSurfaceCache.GetAuxSurface(m_lAuxIndex) != null)
                {
                    if (surfaceCache.m_splineData != null)
                    {
                        IwExtent2d domain = GetUVDomain(iNode, surfaceCache);

                        m_sPolarBox = surfaceCache.m_splineData.CalculatePolarBox(in domain);
                    }
                    else
                    {
                        var pSurface = m_pSurfaceCache.GetAuxSurface(m_lAuxIndex);
                        IwExtent2d naturalDomain = pSurface.NaturalUVDomain;
                        m_sPolarBox = pSurface.CalculatePolarBox(in naturalDomain);
                    }
                }
                else
                {
                    // A child1 of -1 marks a node with no children, so there is nothing to combine
                    // and the call fails.
                    if (pTree.GetChild1OfNode(iNode) == -1)
                        throw new IwException("Incorrect node type");

                    int child1 = pTree.GetChild1OfNode(iNode);
                    int child2 = pTree.GetChild2OfNode(iNode);

                    // The children's boxes are requested through the cache rather than from this
                    // patch, so they are worked out and stored per child.
                    IwPolarBox sBox1 = surfaceCache.GetNodePolarBox(child1);
                    IwPolarBox sBox2 = surfaceCache.GetNodePolarBox(child2);

                    // The stored polar box encloses both children, for example two halves of a
                    // split patch.
                    m_sPolarBox = sBox1.Union(sBox2);
                }
            }
            else
            {
                if (pTree.GetChild1OfNode(iNode) == -1)
                    throw new IwException("Incorrect node type");

                int child1 = pTree.GetChild1OfNode(iNode);
                int child2 = pTree.GetChild2OfNode(iNode);

                IwPolarBox sBox1 = surfaceCache.GetNodePolarBox(child1);
                IwPolarBox sBox2 = surfaceCache.GetNodePolarBox(child2);

                m_sPolarBox = sBox1.Union(sBox2);
            }

            if (m_sPolarBox == null)
                throw new IwException("Cannot get polar box");

            return (IwPolarBox)m_sPolarBox;
        }

        public override IwExtent2d GetUVDomain(int iNode, IwSurfaceCacheRef surfaceCache)
        {
            int iAuxDataIx = surfaceCache.Tree.GetNodeData(iNode);
            return surfaceCache.GetAuxUVDomain(iAuxDataIx);
        }

        public override IwSurface GetSurface(IwSurfaceCacheRef surfaceCache)
        {
            // With spline data, a new patch surface is built from the aux domain on each call.
            // Otherwise the stored auxiliary surface is returned as-is.
            if (surfaceCache.m_splineData != null)
            {
                IwExtent2d rExtents = m_pSurfaceCache.GetAuxUVDomain(m_lAuxIndex);

                return surfaceCache.m_splineData.CreatePatchSurface(m_lAuxIndex, in rExtents);
            }
            return m_pSurfaceCache.GetAuxSurface(m_lAuxIndex);
        }
    }
}
