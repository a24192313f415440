using System;

using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Performance {
	public class IwSurfaceHierarchyElement : IwHierarchyElement {
		public IwSurface             m_pSurface;
		public IwSurfaceCacheRef m_pSurfaceCache;

		///////////
		public IwSurfaceHierarchyElement(IwSurface pSurface, IwSurfaceCacheRef pSurfaceCache, double dExpansionTolerance) : base(dExpansionTolerance) {
			m_pSurface = pSurface;
			m_pSurfaceCache = pSurfaceCache;
		}

		//////////////
		// prune the hierarchy by subdividing and stop when surfaces are deemed flat enough
		public override void ExpandHierarchy(IwGrid pGrid) {
			m_bHasBeenExpanded = true;

			m_pSurfaceCache.BuildTree();
			IwTreeRef<Int32> pTree = m_pSurfaceCache.Tree;

			int nodeIndex = pTree.GetFirstLeafNode();
			while (nodeIndex != -1) {
				int child1Index = pTree.GetChild1OfNode(nodeIndex);

				// Leaves whose first child holds a Bezier surface are skipped.
				if (child1Index != -1 && pTree.GetNodeAuxDataType(child1Index) == IwAuxDataType.BezierSurface) {
					// a leaf node with a Bezier surface child is skipped
					nodeIndex = pTree.GetNextLeafNode(nodeIndex);
					continue;
				}

				Int32 auxDataIndex = pTree.GetNodeData(nodeIndex);
				IwAuxDataRef rAuxData = m_pSurfaceCache.m_sAuxMgr[auxDataIndex];
				IwPatchRef rPatch = m_pSurfaceCache.GetNodePatch(rAuxData.m_lPatchIndex);

				// we disregard the useless node
				if (rAuxData.m_eNodeClass == IwNodeClassType.Outside) {
					nodeIndex = pTree.GetNextLeafNode(nodeIndex);
					continue;
				}

				// we stop subdividing and insert this patch into the grid when we get to a surface deemed simple enough
				if (rAuxData.m_eNodeClass != IwNodeClassType.Outside) {
					IwExtent3d expandedBBox = pTree.GetNodeBBox(nodeIndex).GetAbsoluteExpanded(m_dExpansionTolerance);
					pGrid.AddElement(pTree, nodeIndex, expandedBBox);

					IwAssert.NotNull(rPatch);

					IwPolarBox polarBound = m_pSurfaceCache.GetNodePolarBox(nodeIndex);

					IwSurface leafSurface = rPatch.GetSurface(m_pSurfaceCache);
					// The patch is added once, whatever its degrees, and the loop moves on to the
					// next leaf.
					nodeIndex = pTree.GetNextLeafNode(nodeIndex);
				}
			}
		}

	}
}
