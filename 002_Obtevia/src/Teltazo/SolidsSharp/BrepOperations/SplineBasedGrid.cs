/*
 * Builds a binary tree that splits a face's UV parameter domain into patches fine enough for
 * tessellation, and answers domain queries against that tree. A B-spline surface, or an offset
 * surface converted to an explicit B-spline, starts from one root that holds a copy of the
 * surface. SubdivideToTolerances then tests each leaf against chord-height, angle and 3D size
 * tolerances and either halves it with SplitAt or turns it into an implicit block of precomputed
 * u/v splits. An analytic surface instead gets a leaf grid from its own knots, and BuildTreeTop
 * merges that grid pairwise into a tree. Each tree node's m_pData indexes a parallel list of
 * AuxDataRef records that hold the patch domain, its surface piece, cached tolerance flags and the
 * implicit block index. For B-spline faces a voxel grid of leaves may be built to speed up
 * FindUVNodes, which GetGrid and FindIsoLineSplits use to collect cells and split parameters.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using Obtevia.CDT;
using OblaVio.MathUtilities;
using OblaVio.Utils;

namespace Teltazo.SolidsSharp.BrepOperations
{
    internal partial class SplineBasedGrid : ISurfaceTessellationGrid
    {
        /// <summary>
        /// Uniform voxel index over the UV box that maps each voxel to the tree leaves overlapping
        /// it. A voxel value of -1 means empty, and a value of zero or more is a single tree node
        /// index. A value below -1 encodes the head of a linked list in m_aIndexArrays as
        /// -(listIndex) - 2, so list index 0 is stored as -2 and index 1 as -3.
        /// </summary>
        private class TessGrid : Grid2D<int>
        {
            /// <summary>
            /// Query stamp written into each visited node's AuxDataRef.UserInt. It starts at 0 and
            /// is incremented before every query, so a UserInt still at its default 0 never
            /// matches, and stamps left by earlier queries are ignored without being cleared.
            /// </summary>
            private int m_lCurrentMark;
            /// <summary>
            /// Backing store of linked-list cells for voxels that hold more than one node. Cells
            /// are only ever appended, and each cell's next is another index in this list, or -1 at
            /// the tail.
            /// </summary>
            private List<IwObjectInGridLink> m_aIndexArrays = new List<IwObjectInGridLink>();
            
            public TessGrid(IwExtent2d gridBBox, int numberXElements, int numberYElements)
                : base(gridBBox, numberXElements, numberYElements)
            {
                // Every voxel starts empty (-1), because a 0 would be read as a reference to tree
                // node 0.
                for (var i = 0; i < numberXElements; i++)
                {
                    for (var j = 0; j < numberYElements; j++)
                    {
                        m_voxels[i, j] = -1;
                    }
                }
            }
            
            /// <summary>
            /// Records nodeIndex in every voxel that its domain touches. The domain first goes
            /// through GetRelativeExpanded with a negative factor, so a node that only touches a
            /// voxel edge is less likely to be listed in the neighbouring voxel. No duplicate check
            /// is made: inserting the same node twice into a voxel stores it twice.
            /// </summary>
            public void InsertNode(int nodeIndex, IwExtent2d domainOfNode)
            {
                IwExtent2d testDomain = domainOfNode.GetRelativeExpanded(-1e-5);
                
                IwIntVector2d iMin = GetVoxelAddress(testDomain.Min), iMax = GetVoxelAddress(testDomain.Max);
                for (int i = iMin.x; i <= iMax.x; i++)
                {
                    for (int j = iMin.y; j <= iMax.y; j++)
                    {
                        int currentIndex = m_voxels[i, j];
                       
                        if (currentIndex == -1)
                        {// virgin area
                            m_voxels[i, j] = nodeIndex;
                        }
                        else if (currentIndex < -1)
                        {// already a linklist head in there; append
                            // Decodes the existing head index and pushes a new cell in front of
                            // it. The voxel then encodes the new cell, whose position is
                            // m_aIndexArrays.Count read before the Add.
                            int next = -currentIndex - 2;
                            IwObjectInGridLink head = new IwObjectInGridLink { next = next, value = nodeIndex };
                            
                            m_voxels[i, j] = -m_aIndexArrays.Count - 2;
                            m_aIndexArrays.Add(head);
                        }
                        else
                        {//spawn new link list tail
                            // Converts a single-node voxel into a two-cell list.
                            // newIndexHolder.next reads Count before firstIndexHolder is added, so
                            // it points at that cell. The voxel then encodes Count after that add,
                            // which is the slot newIndexHolder takes. Example: with an empty list
                            // and a voxel value of 5, inserting 7 stores {5, -1} at 0 and {7, 0}
                            // at 1, and the voxel becomes -3, which decodes to 1.
                            IwObjectInGridLink firstIndexHolder = new IwObjectInGridLink { next = -1, value = currentIndex };
                            IwObjectInGridLink newIndexHolder = new IwObjectInGridLink { next = m_aIndexArrays.Count, value = nodeIndex };
                            m_aIndexArrays.Add(firstIndexHolder); //first link holder
                            m_voxels[i, j] = -m_aIndexArrays.Count - 2;
                            m_aIndexArrays.Add(newIndexHolder); //second link holder
                        }
                    } // end for
                } //end for
            } //end func 
            
            /// <summary>
            /// Returns the tree leaves whose UV domains overlap domainToTest within 1e-10, taking
            /// candidates from the voxels that cover a slightly expanded box. A candidate that is
            /// an inner node or an implicit block is replaced by those of its leaves that overlap,
            /// via cache.GetNodeLeafNodes. Each candidate is evaluated once per call, using the
            /// UserInt stamp.
            /// </summary>
            public List<int> GetNodesInDomain(SplineBasedGrid cache, IwExtent2d domainToTest)
            {
                List<int> noCriticalAreaIndices = new List<int>();
                IwExtent2d testDomain = domainToTest.GetRelativeExpanded(1e-5);

                // find the relevant voxels in the grid
                IwIntVector2d iMin = GetVoxelAddress(testDomain.Min), iMax = GetVoxelAddress(testDomain.Max);
                IwTreeLightRef<int> tree = cache._tree;
                List<IwTreeLightNodeRef<int>> pNodes = tree.GetNodeArray();

                ++m_lCurrentMark; //increment to avoid un-setting flags
                // Counts the nodes that the linked-list branch adds; it gates the cheap comparison
                // with the last added entry.
                int lNumPassers = noCriticalAreaIndices.Count;

                for (int i = iMin.x; i <= iMax.x; i++)
                    for (int j = iMin.y; j <= iMax.y; j++)
                    {
                        int lVoxelConent = m_voxels[i, j];
                        // Empty voxel: nothing to collect.
                        if (lVoxelConent == -1) continue;

                        if (lVoxelConent < -1)
                        {//no critical intersection but still one or more grid de loop entries                            
                            // Decodes the list head: -3 becomes cell 1.
                            int currentIndex = -lVoxelConent - 2;

                            do //must it be at least one time
                            {
                                IwObjectInGridLink pIndSlot = m_aIndexArrays[currentIndex];
                                int lNodeId = pIndSlot.value;
                                // next is read before any continue below, so skipping a cell still
                                // advances along the list until next is -1.
                                currentIndex = pIndSlot.next;

                                if (lNumPassers > 0 && noCriticalAreaIndices.Last() == lNodeId)
                                    continue; //avoid darn list searches

                                // Reaches the node's AuxDataRef through m_pData. A matching stamp
                                // means this node was already handled in this query through
                                // another voxel.
                                int nodeData = pNodes[lNodeId].m_pData;
                                if (cache.GetAuxUserInt(nodeData) == m_lCurrentMark)
                                    continue; //nope already rejected that surface (not actually pretty)

                                cache.SetAuxUserInt(nodeData, m_lCurrentMark); //hide it from being used again
                                IwExtent2d dom = cache.GetAuxUVDomain(nodeData);

                                // The node is stamped before the overlap test, so a node rejected
                                // as disjoint is also skipped in every later voxel.
                                if (dom.AreDisjoint(domainToTest, 1e-10)) //ignore if not affected but already used...:
                                    continue;

                                // if node is leaf test its parentage if not its a leaf by itself
                                if (cache.IsAuxImplicitBlock(nodeData) || tree.GetChild1OfNode(lNodeId) != -1) //its a parent one of them
                                {
                                    // Inner node or implicit block: only leaves beneath it whose
                                    // own domains overlap the query are kept. For an
                                    // implicit-block leaf, GetNodeLeafNodes yields the node
                                    // itself, so it is kept only if its own domain overlaps.
                                    foreach (int lLeaf in cache.GetNodeLeafNodes(lNodeId))
                                    {
                                        int numberToData = pNodes[lLeaf].m_pData;
                                        IwExtent2d leafDom = cache.GetAuxUVDomain(numberToData);
                                        if (!leafDom.AreDisjoint(domainToTest, 1e-10))
                                        {
                                            noCriticalAreaIndices.Add(lLeaf);
                                            lNumPassers++;
                                        }
                                    }
                                }
                                else
                                {
                                    noCriticalAreaIndices.Add(lNodeId);
                                    lNumPassers++;
                                }
                            } //check all non critical grid entries:
                            while (currentIndex != -1); //end of link list
                        }
                        else if (noCriticalAreaIndices.Count <= 0 || lVoxelConent != noCriticalAreaIndices.Last()) //no critical intersection my be a one and only gobbler
                        {
                            // Single-node voxel: the same stamp, overlap and leaf-expansion steps
                            // as the list branch, reached only when the node differs from the last
                            // entry added.
                            int numberTo1 = pNodes[lVoxelConent].m_pData;
                            if (cache.GetAuxUserInt(numberTo1) == m_lCurrentMark)
                                continue;
                           
                            IwExtent2d evalU = cache.GetAuxUVDomain(numberTo1);
                            cache.SetAuxUserInt(numberTo1, m_lCurrentMark);
                            if (evalU.AreDisjoint(domainToTest, 1e-10))
                                continue;

                            if (cache.IsAuxImplicitBlock(numberTo1) || tree.GetChild1OfNode(lVoxelConent) != -1)
                            {
                                // if node is leaf test its parentage if not its a leaf by itself
                                foreach (int lLeaf in cache.GetNodeLeafNodes(lVoxelConent))
                                {
                                    int numberTo2 = pNodes[lLeaf].m_pData;
                                    IwExtent2d evalL = cache.GetAuxUVDomain(numberTo2);
                                    if (!evalL.AreDisjoint(domainToTest, 1e-10))
                                        noCriticalAreaIndices.Add(lLeaf);
                                }
                            }
                            else
                                noCriticalAreaIndices.Add(lVoxelConent);

                        }
                    }

                return noCriticalAreaIndices;
            }
        }

        /// <summary>
        /// Per-tree-node record, stored by value in _nodesData and addressed by the node's m_pData.
        /// Because it is a struct, a change must be written back into the list, as the Set helpers
        /// and TestAgainstTolerances do.
        /// </summary>
        struct AuxDataRef
        {
            /// <summary>
            /// Surface piece for this node. SubdivideNode hands it to the two children and clears
            /// it on the parent, so during subdivision only leaves hold one; analytic cells and
            /// merged nodes hold none.
            /// </summary>
            public IwSurface Surface;
            /// <summary>
            /// Cached results of the net chord-height and angle tests. SubdivideNode copies them to
            /// the children, and when both are true TestAgainstTolerances skips the net tests.
            /// </summary>
            public bool ChordHeightSatisfied, AngleTolSatisfied;
            public IwExtent2d UVDomain;
            /// <summary>
            /// Index into _implicitBlocks, or -1 when the node is not an implicit block.
            /// </summary>
            public int ImplicitBlockId;
            /// <summary>
            /// Query stamp owned by TessGrid.GetNodesInDomain.
            /// </summary>
            public int UserInt;
        }

        /// <summary>
        /// Running minimum of the UV diagonal of every record passed to AddAux. It starts at a very
        /// large value so that the first record sets it.
        /// </summary>
        private IwVector2d _minDomainSize = new IwVector2d(1.7976931348623158e+307, 1.7976931348623158e+307);
        /// <summary>
        /// Smallest leaf width and height in UV, implicit block minimum sizes included, computed by
        /// BuildTree on the B-spline path; it sets the voxel grid resolution.
        /// </summary>
        private IwVector2d _minNodeSize;
        /// <summary>
        /// Voxel index of the leaves. It is null unless BuildTree created one, and while it is null
        /// FindUVNodes walks the tree instead.
        /// </summary>
        private TessGrid _nodeGrid;
        /// <summary>
        /// Angle in degrees below which a leaf that still needs splitting becomes an implicit block
        /// instead of being halved. The constructor sets it to 20 for surfaces of degree below 3 in
        /// both directions, and ComputeNetConstants overwrites it when a net has a degenerate
        /// corner.
        /// </summary>
        private double _startFastSubdivisionAngleDeg;

        private IwFace _face;
        private IwSurface _surface;
        private IwExtent2d _uvDomain;
        private TessellationTolerances _tolerances;
        /// <summary>
        /// Binary tree over node indices. Children are -1 on leaves, and m_pData is the index into
        /// _nodesData.
        /// </summary>
        private IwTreeLightRef<int> _tree;
        private List<AuxDataRef> _nodesData;
        /// <summary>
        /// Split lists for leaves turned into implicit blocks, indexed by
        /// AuxDataRef.ImplicitBlockId.
        /// </summary>
        private List<IwImplicitSubdivisionBlock> _implicitBlocks;

        /// <summary>
        /// BuildTree reads every field set here, so it must run last; the tree is complete when the
        /// constructor returns.
        /// </summary>
        public SplineBasedGrid(IwFace pFace, TessellationTolerances tol)
        {
            _tolerances = tol;
            _face = pFace;

            _nodesData = new List<AuxDataRef>();
            _implicitBlocks = new List<IwImplicitSubdivisionBlock>();

            _surface = pFace.Surface;
            _uvDomain = _surface.NaturalUVDomain;

            if (_surface.GetDegree(IwSrfParamType.UDirection) < 3 && _surface.GetDegree(IwSrfParamType.VDirection) < 3)
                _startFastSubdivisionAngleDeg = 20.0;

            BuildTree();
        }

        /// <summary>
        /// Accessors for the AuxDataRef behind a node's m_pData index. The setters copy the struct
        /// out, change one field and store it back, because the list holds copies.
        /// </summary>
        private void SetAuxUserInt(int auxIndex, int userInt)
        {
            AuxDataRef d = _nodesData[auxIndex];
            d.UserInt = userInt;
            _nodesData[auxIndex] = d;
        }

        private int GetAuxUserInt(int auxIndex)
        {
            return _nodesData[auxIndex].UserInt;
        }

        private IwExtent2d GetAuxUVDomain(int auxIndex)
        {
            return _nodesData[auxIndex].UVDomain;
        }

        private bool IsAuxImplicitBlock(int auxIndex)
        {
            return _nodesData[auxIndex].ImplicitBlockId != -1;
        }

        private void SetAuxImplicitBlockIndex(int auxIndex, int blockIndex)
        {
            AuxDataRef d = _nodesData[auxIndex];
            d.ImplicitBlockId = blockIndex;
            _nodesData[auxIndex] = d;
        }

        private int GetAuxImplicitBlockIndex(int auxIndex)
        {
            return _nodesData[auxIndex].ImplicitBlockId;
        }

        private IwSurface GetAuxSurface(int auxIndex)
        {
            return _nodesData[auxIndex].Surface;
        }

        private void SetAuxSurface(int auxIndex, IwSurface pSurface)
        {
            AuxDataRef d = _nodesData[auxIndex];
            d.Surface = pSurface;
            _nodesData[auxIndex] = d;
        }

        /// <summary>
        /// Maps a tree node to its implicit block through m_pData, returning null for a plain node.
        /// </summary>
        private IwImplicitSubdivisionBlock GetImplicitBlockOfNode(int pNode)
        {
            int auxIndex = _tree.GetNodeData(pNode);
            if (!IsAuxImplicitBlock(auxIndex))
            {
                return null;
            }
            return _implicitBlocks[GetAuxImplicitBlockIndex(auxIndex)];
        }

        /// <summary>
        /// Derives 3D size measures of a patch from its four corner points. The u-direction edges
        /// are u0v0–u1v0 and u0v1–u1v1, and the v-direction edges are u0v0–u0v1 and u1v0–u1v1. A
        /// shortest edge below a scale-relative threshold counts as collapsed, and its minimum is
        /// replaced by the longer edge. Example: u edges 4 and 2 with v edges 1 and 1 give
        /// aspectRatio (4, 0.25), maxSideLength3D (4, 1) and minSideLength3D (2, 1).
        /// </summary>
        private void ComputeSizeTolerances(IwVector3d u0v0Point, IwVector3d u1v0Point, IwVector3d u1v1Point, IwVector3d u0v1Point,
            out IwVector2d aspectRatio, out IwVector2d maxSideLength3D, out IwVector2d minSideLength3D)
        {
            // The threshold grows with the MaxDimension of two corners: at 100 each it is 1e-10 ×
            // 201, about 2e-8.
            double minSideLength = 1e-10 * (1.0 + u0v0Point.MaxDimension + u1v1Point.MaxDimension);

            double duValue = u0v0Point.DistanceBetween(u1v0Point);
            double dvValue = u0v1Point.DistanceBetween(u1v1Point);
            double uValue = u0v0Point.DistanceBetween(u0v1Point);
            double vValue = u1v0Point.DistanceBetween(u1v1Point);

            double uMax = Math.Max(duValue, dvValue);
            double vMax = Math.Max(uValue, vValue);
            double uMin = Math.Min(duValue, dvValue);
            if (uMin < minSideLength)
                uMin = uMax;
            double vMin = Math.Min(uValue, vValue);
            if (vMin < minSideLength)
                vMin = vMax;

            aspectRatio = new IwVector2d(uMax / vMax, vMax / uMax);
            maxSideLength3D = new IwVector2d(uMax, vMax);
            minSideLength3D = new IwVector2d(uMin, vMin);
        }

        /// <summary>
        /// Delegates to IwNURBSRef.compute_net_constants for the chord-height and angle measures of
        /// a patch, taken from the NURBS patch cpSur or from pSurface over pUVDomain. A degenerate
        /// corner overwrites _startFastSubdivisionAngleDeg with the angle tolerance value, which
        /// changes the fast-subdivision threshold for every later leaf.
        /// </summary>
        private void ComputeNetConstants(IwSurface pSurface, IwExtent2d pUVDomain, IwNurbsSurface cpSur, bool bDoChordHeight, bool bDoAngle,
            out double pdUChordHeight, out double pdVChordHeight, out double pdUAngleDeg, out double pdVAngleDeg)
        {
            bool bHasDegenerateCorner = false;
            IwNURBSRef.compute_net_constants(pSurface, pUVDomain, cpSur, bDoChordHeight, bDoAngle, out pdUChordHeight, out pdVChordHeight,
                out pdUAngleDeg, out pdVAngleDeg, out bHasDegenerateCorner);

            if (bHasDegenerateCorner)
                _startFastSubdivisionAngleDeg = _tolerances.AngleInRadians;
        }

        /// <summary>
        /// Finds the smallest UV cell width and height among the leaves overlapping crUVDomain,
        /// using a depth-first walk that prunes disjoint subtrees. Plain leaves contribute their
        /// diagonal, and implicit blocks contribute the gaps between consecutive splits that reach
        /// into crUVDomain. minSize stays at its large start value when nothing overlaps.
        /// </summary>
        private void FindUVNodesMinSize(IwExtent2d crUVDomain, out IwVector2d minSize)
        {
            minSize.x = 1.7976931348623158e+307;
            minSize.y = 1.7976931348623158e+307;

            IwTreeLightRef<int> pTree = _tree;
            int currentParent = pTree.TopNode;

            List<int> stackStorage;
            // A pooled list backs the stack and is handed back when the using block ends; the loop
            // ends once this list is empty.
            using ( ObjectPool.CheckoutList<int>( 64, out stackStorage ) ) 
            {
                var stack = new RefStack<int>( stackStorage );
                stack.Push(currentParent);

                do
                {
                    if (stack.TryPop(out int nodeId))
                    {
                        int nodeData = pTree.GetNodeData(nodeId);
                        IwExtent2d nodeDomain = GetAuxUVDomain(nodeData);

                        if (nodeDomain.AreDisjoint(crUVDomain, 1e-10))
                            continue;

                        int lTopChild1 = pTree.GetChild1OfNode(nodeId);
                        if (lTopChild1 != -1)
                        {
                            int lTopChild2 = pTree.GetChild2OfNode(nodeId);
                            stack.Push(lTopChild1);
                            stack.Push(lTopChild2);
                            continue;
                        }

                        if (IsAuxImplicitBlock(nodeData))
                        {
                            IwImplicitSubdivisionBlock ib = GetImplicitBlockOfNode(nodeId);

                            // Gaps are measured starting from the node's domain minimum. Splits
                            // below crUVDomain only move lastSplit, and the scan stops after the
                            // first split beyond crUVDomain. Example: splits 0, 0.2, 0.5, 1 and a
                            // query of u in [0.3, 0.6] give gaps 0.3 and 0.5, so minSize.x becomes
                            // 0.3.
                            double lastSplit = nodeDomain.Min.x;
                            for (int i = 1; i < ib.m_pUSplits.Count; i++)
                            {
                                double u = ib.m_pUSplits[i];
                                if (u < crUVDomain.Min.x)
                                {
                                    lastSplit = u;
                                    continue;
                                }

                                double d = u - lastSplit;
                                lastSplit = u;
                                minSize.x = Math.Min(d, minSize.x);

                                if (u > crUVDomain.Max.x)
                                    break;
                            }

                            // The same scan along v, against crUVDomain's y range.
                            lastSplit = nodeDomain.Min.y;
                            for (int i = 1; i < ib.m_pVSplits.Count; i++)
                            {
                                double v = ib.m_pVSplits[i];
                                if (v < crUVDomain.Min.y)
                                {
                                    lastSplit = v;
                                    continue;
                                }

                                double d = v - lastSplit;
                                lastSplit = v;
                                minSize.y = Math.Min(d, minSize.y);

                                if (v > crUVDomain.Max.y)
                                    break;
                            }
                        }
                        else
                        {
                            // A plain leaf contributes its whole width and height.
                            IwVector2d nodeDiagonal = nodeDomain.DiagonalVector;
                            if (nodeDiagonal.x < minSize.x)
                                minSize.x = nodeDiagonal.x;

                            if (nodeDiagonal.y < minSize.y)
                                minSize.y = nodeDiagonal.y;
                        }
                    }
                }
                while (stackStorage.Count > 0);

                
            }
        }

        /// <summary>
        /// Lazily yields every leaf beneath nodeIdx, or nodeIdx itself when it has no children;
        /// child 2 is popped before child 1. The tree is read while the caller enumerates, not at
        /// the call, and the stack is disposed when enumeration completes or the enumerator is
        /// disposed.
        /// </summary>
        private IEnumerable<int> GetNodeLeafNodes(int nodeIdx)
        {
            var tree = _tree;
            
            using ( var stack = new QStack<int>( capacity: 32 ) )
            {
                stack.Push( nodeIdx );
                while ( stack.Count > 0 )
                {
                    int node = stack.Pop();
                    int nodeId = tree.GetChild1OfNode(node);
                    if (nodeId != -1)
                    {
                        int nodeChild2 = tree.GetChild2OfNode(node);
                        stack.Push(nodeId);
                        stack.Push(nodeChild2);
                    }
                    else
                    {
                        yield return node;    
                    }
                }    
            }
        }
        
        /// <summary>
        /// Returns the leaf nodes whose UV domains overlap crUVDomain within 1e-10. Without a voxel
        /// grid it walks the tree from the top and prunes disjoint subtrees; with one it delegates
        /// to TessGrid.GetNodesInDomain.
        /// </summary>
        private List<int> FindUVNodes(IwExtent2d crUVDomain)
        {
            if (_nodeGrid == null)
            {
                List<int> leafNodes = new List<int>();
                IwTreeLightRef<int> tree = _tree;
                using ( var stack = new QStack<int>( capacity: 64 ) )
                {
                    stack.Push(tree.TopNode);
                    while (stack.Count > 0)
                    {
                        int node = stack.Pop();
                        
                        int evaluatedNode = tree.GetNodeData( node );
                        IwExtent2d nodeDomain = GetAuxUVDomain( evaluatedNode );
                        
                        if (nodeDomain.AreDisjoint(crUVDomain, 1e-10))
                            continue;

                        int lTopChild1 = tree.GetChild1OfNode(node);
                        if (lTopChild1 != -1)
                        {
                            int lTopChild2 = tree.GetChild2OfNode(node);
                            stack.Push(lTopChild1);
                            stack.Push(lTopChild2);
                            continue;
                        }
                        leafNodes.Add(node);
                    }
                }

                return leafNodes;
            }
            return _nodeGrid.GetNodesInDomain(this, crUVDomain);
        }

        /// <summary>
        /// Builds the bottom layer of the tree for an analytic surface: one leaf per cell between
        /// consecutive u and v grid knots from ComputeGridKnots. Leaves are created u-major, so
        /// cell (i, j) is rNodes[i * lNumVSpans + j], the layout BuildTreeTop expects. _nodesData
        /// is replaced, so each leaf's m_pData equals its position in both lists. Example: 4 u
        /// knots and 3 v knots give 3 × 2 = 6 leaves.
        /// </summary>
        private void BuildTreeBaseAnalytic(out List<int> rNodes, out int lNumUSpans, out int lNumVSpans)
        {
            _tree = new IwTreeLightRef<int>();

            IwAnalyticSurface pAnalyticSur = _surface as IwAnalyticSurface;
            
            List<double> uKnots;
            List<double> vKnots;
            using ( ObjectPool.CheckoutList<double>( 16, out uKnots ) )
            using ( ObjectPool.CheckoutList<double>( 16, out vKnots ) )
            {
                pAnalyticSur.ComputeGridKnots(_tolerances, uKnots, vKnots);
                lNumUSpans = uKnots.Count - 1;
                lNumVSpans = vKnots.Count - 1;

                rNodes = new List<int>(lNumUSpans * lNumVSpans);
                _nodesData = new List<AuxDataRef>(lNumUSpans * lNumVSpans);

                for (int i = 0; i < lNumUSpans; i++)
                {
                    int v = 0;
                    double uStart = uKnots[i], uEnd = uKnots[i + 1];
                    IwExtent1d uInt = new IwExtent1d(uStart, uEnd);
                    for (int j = 0; j < lNumVSpans; j++)
                    {
                        v++;
                        IwTreeLightNodeRef<int> pNode = new IwTreeLightNodeRef<int>();
                        pNode.m_lChild1 = pNode.m_lChild2 = -1;
                        pNode.m_lParent = -1;
                        pNode.m_pData = _nodesData.Count;

                        double vStart = vKnots[j], vEnd = vKnots[j + 1];
                        IwExtent1d vInt = new IwExtent1d(vStart, vEnd);

                        // Analytic cells start with both tolerance flags set, no surface piece and
                        // no implicit block.
                        AuxDataRef newData = new AuxDataRef
                        {
                            ImplicitBlockId = -1,
                            Surface = null,
                            ChordHeightSatisfied = true,
                            AngleTolSatisfied = true,
                            UVDomain = new IwExtent2d(uInt, vInt)
                        };

                        _nodesData.Add(newData);
                        _tree.m_pNodes.Add(pNode);
                        rNodes.Add(_tree.m_pNodes.Count - 1);
                    }

                    // Checks that the inner loop produced exactly one leaf per v span.
                    IwAssert.IsTrue(v == lNumVSpans);
                }
            }
        }

        /// <summary>
        /// Merges a u-major grid of nodes pairwise into a binary tree, switching the merge
        /// direction each pass. A pass is forced to u when only one v span remains, and to v when
        /// only one u span remains. Odd leftovers carry over to the next pass unchanged, and every
        /// pass keeps the u-major layout. Example: for 3 u by 2 v, a v pass gives 3 × 1, a u pass
        /// merges spans 0 and 1 and carries span 2 to give 2 × 1, and a last u pass gives the top
        /// node.
        /// </summary>
        private void BuildTreeTop(List<int> rNodes, int lNumUSpans, int lNumVSpans)
        {
            // make real copies here for cleaner code below
            List<int> currentBuffer = new List<int>();
            currentBuffer.AddRange(rNodes);
            
            List<int> nextBuffer = new List<int>();
            
            List<int> pCurrent = currentBuffer;
            List<int> pNext = nextBuffer;

            // Creates a parent of two nodes and appends its index to the current pNext. The new
            // index is m_pNodes.Count before the Add at the end, so that Add must stay last. pNext
            // is a captured variable, so after each Swap the calls write to the other buffer.
            void CombineNodes(int pNode1, int pNode2)
            {
                IwTreeLightNodeRef<int> pNode = new IwTreeLightNodeRef<int>();
                pNext.Add(_tree.m_pNodes.Count);
                pNode.m_lChild1 = pNode1;
                pNode.m_lChild2 = pNode2;
                _tree.SetParentOfNode(pNode1, _tree.m_pNodes.Count);
                _tree.SetParentOfNode(pNode2, _tree.m_pNodes.Count);

                pNode.m_lParent = -1;
                AuxDataRef tmpData = new AuxDataRef();
                pNode.m_pData = _nodesData.Count;
               
                int lAuxIndex1 = _tree.GetNodeData(pNode1);
                int lAuxIndex2 = _tree.GetNodeData(pNode2);
                
                IwExtent2d domain1 = GetAuxUVDomain(lAuxIndex1);
                IwExtent2d domain2 = GetAuxUVDomain(lAuxIndex2);
                // The parent domain is the union of its children's domains; merged nodes start
                // with both flags false and no surface.
                tmpData.UVDomain = domain1.Union(domain2);
                tmpData.Surface = null;
                tmpData.ChordHeightSatisfied = false;
                tmpData.AngleTolSatisfied = false;
                tmpData.ImplicitBlockId = -1;
                AddAux(tmpData);

                _tree.m_pNodes.Add(pNode);
            }

            // Starts at u so that the first pass flips to v.
            IwSrfParamType eDir = IwSrfParamType.UDirection;
            while (lNumUSpans > 1 || lNumVSpans > 1)
            {
                if (eDir == IwSrfParamType.UDirection)
                    eDir = IwSrfParamType.VDirection;
                else
                    eDir = IwSrfParamType.UDirection;

                if (lNumUSpans == 1)
                    eDir = IwSrfParamType.VDirection;
                if (lNumVSpans == 1)
                    eDir = IwSrfParamType.UDirection;

                if (eDir == IwSrfParamType.VDirection)
                {
                    // For each u row i, merge v neighbours (j-1, j) and carry an odd last cell
                    // over.
                    for (int i = 0; i < lNumUSpans; i++)
                    {
                        for (int j = 1; j < lNumVSpans; j += 2)
                            CombineNodes(pCurrent[i * lNumVSpans + (j - 1)], pCurrent[i * lNumVSpans + (j)]);

                        if (lNumVSpans % 2 == 1)
                            pNext.Add(pCurrent[i * lNumVSpans + (lNumVSpans - 1)]);
                    }

                    // Ceiling halving: 5 spans become 3.
                    lNumVSpans = (lNumVSpans + 1) / 2;
                }
                else
                {
                    // Merge u rows (j-1, j) cell by cell; an odd last row is appended afterwards,
                    // which keeps the u-major order.
                    for (int j = 1; j < lNumUSpans; j += 2)
                        for (int i = 0; i < lNumVSpans; i++)
                            CombineNodes(pCurrent[(j - 1) * lNumVSpans + i], pCurrent[j * lNumVSpans + i]);

                    if (lNumUSpans % 2 == 1)
                        for (int j = 0; j < lNumVSpans; j++)
                        {
                            int i = (lNumUSpans - 1) * lNumVSpans + j;
                            pNext.Add(pCurrent[i]);
                        }

                    lNumUSpans = (lNumUSpans + 1) / 2;
                }

                // The buffer just filled becomes the input of the next pass, and the old input is
                // cleared for reuse.
                Obtevia.Utils.Std.Swap(ref pCurrent, ref pNext);
                pNext.Clear();
            }
            
            // With a 1 × 1 input the loop never runs, and the single cell is the top node.
            _tree.SetTopNode(pCurrent[0]);
        }

        /// <summary>
        /// Debug drawing of every leaf: red rectangles built from an implicit block's split lists,
        /// and black outlines for plain leaf domains.
        /// </summary>
        public void DrawGrid()
        {
            IwTreeLightRef<int> tree = _tree;
            List<IwTreeLightNodeRef<int>> nodes = tree.GetNodeArray();
            var leafNodes = GetNodeLeafNodes(tree.TopNode);
            foreach (int node in leafNodes)
            {
                int nodeData = nodes[node].m_pData;

                if (IsAuxImplicitBlock(nodeData))
                {
                    Gfx.Red();
                    IwImplicitSubdivisionBlock blockData = _implicitBlocks[GetAuxImplicitBlockIndex(nodeData)];
                    double u0 = blockData.m_pUSplits[0];
                    double v0 = blockData.m_pVSplits[0];
                    foreach (double u in blockData.m_pUSplits.Skip(1))
                    {
                        foreach (double v in blockData.m_pVSplits.Skip(1))
                        {
                            var min = new IwVector2d(u0, v0);
                            var max = new IwVector2d(u, v);
                            new IwExtent2d(min, max).Draw();
                        }

                        u0 = u;
                    }
                }
                else
                {
                    Gfx.Black();
                    GetAuxUVDomain(nodeData).Draw();
                }
            }
        }

        /// <summary>
        /// Chooses the build path by surface type. Analytic surfaces get the knot grid plus
        /// BuildTreeTop and return at once. B-spline surfaces are subdivided and are the only path
        /// that sets bAlreadyBuilt, so only they get _minNodeSize and a voxel grid. Offset surfaces
        /// are subdivided on an explicit B-spline but get neither.
        /// </summary>
        private void BuildTree()
        {
            IwFace pFace = _face;
            IwSurface pSur = pFace.Surface;

            bool bAlreadyBuilt = false;

            if (_tree == null)
            {
                if (pSur is IwBSplineSurface pBSplSur)
                {
                    BuildTreeWithSubdivision(pBSplSur);
                    bAlreadyBuilt = true;
                }
                else if (pSur is IwAnalyticSurface)
                {
                    BuildTreeBaseAnalytic(out List<int> baseNodes, out int numU, out int numV);
                    BuildTreeTop(baseNodes, numU, numV);
                    return;
                }
                else if (pSur is IwOffsetSurface pOffSur)
                {
                    pOffSur.CreateExplicitOffset(pFace.Tolerance, out IwBSplineSurface pBsplConvSur);
                    BuildTreeWithSubdivision(pBsplConvSur);
                }
            }

            if(bAlreadyBuilt)
            {
                IwTreeLightRef<int> pTree = _tree;
                List<int> aNodes = new List<int>();
                pTree.GetLeafNodes(aNodes);

                // Smallest leaf width and height over all leaves, also counting each implicit
                // block's m_vMinNodeSize.
                IwVector2d minimalMinSize = new IwVector2d(1.7976931348623158e+307, 1.7976931348623158e+307);

                foreach (int nodeIdx in aNodes)
                {
                    int lAuxIndex = pTree.GetNodeData(nodeIdx);
                    IwExtent2d pDom = GetAuxUVDomain(lAuxIndex);

                    IwVector2d domainDiagonal = pDom.DiagonalVector;
                    if (domainDiagonal.x < minimalMinSize.x)
                        minimalMinSize.x = domainDiagonal.x;

                    if (domainDiagonal.y < minimalMinSize.y)
                        minimalMinSize.y = domainDiagonal.y;

                    IwImplicitSubdivisionBlock implicitSubdivisionBlock = GetImplicitBlockOfNode(nodeIdx);
                    if (implicitSubdivisionBlock != null)
                    {
                        domainDiagonal = implicitSubdivisionBlock.m_vMinNodeSize;
                        if (domainDiagonal.x < minimalMinSize.x)
                            minimalMinSize.x = domainDiagonal.x;

                        if (domainDiagonal.y < minimalMinSize.y)
                            minimalMinSize.y = domainDiagonal.y;
                    }
                }
                _minNodeSize = minimalMinSize;

                IwExtent2d uvDomainBbox = _uvDomain;
                IwVector2d bboxSideLength = uvDomainBbox.DiagonalVector;
                // One voxel per smallest leaf size, rounded to nearest and capped at 100 per axis.
                // The grid is built only when numX * numY is above 20 and below 10000, so a capped
                // 100 × 100 grid or a coarse tree leaves _nodeGrid null. Example: a 1 × 1 domain
                // with a smallest leaf of 0.04 × 0.1 gives 25 × 10 = 250 voxels.
                int numX = (int)Math.Floor(bboxSideLength.x / minimalMinSize.x + 0.5);
                int numY = (int)Math.Floor(bboxSideLength.y / minimalMinSize.y + 0.5);

                if (numX > 100)
                    numX = 100;
                if (numY > 100)
                    numY = 100;

                if (numX * numY < 10000 && numX * numY > 20)
                {
                    _nodeGrid = new TessGrid(uvDomainBbox, numX, numY);
                    foreach (int nodeIdx in aNodes)
                    {
                        int lAuxIndex = pTree.GetNodeData(nodeIdx);
                        // Leaf domains go through GetRelativeExpanded(0.0001) before insertion,
                        // and InsertNode then applies its own smaller negative expansion.
                        IwExtent2d auxUVSpan = GetAuxUVDomain(lAuxIndex).GetRelativeExpanded(0.0001);
                        _nodeGrid.InsertNode(nodeIdx, auxUVSpan);
                    }
                }
            }

            // Drops spare list capacity once building is done.
            _nodesData.TrimExcess();
            _tree.m_pNodes.TrimExcess();
        }

        /// <summary>
        /// Starts a fresh tree with one root that covers the B-spline's natural UV domain and holds
        /// a new IwBSplineSurface made from it, then subdivides from that root. The NURBS form is
        /// created on the input when missing, before the new surface is made from it.
        /// </summary>
        private void BuildTreeWithSubdivision(IwBSplineSurface pBSS)
        {
            _tree = new IwTreeLightRef<int>();
            IwTreeLightNodeRef<int> topNode = new IwTreeLightNodeRef<int>();
            // The top index is the count before the Add below, 0 in the new tree.
            _tree.SetTopNode(_tree.m_pNodes.Count);

            topNode.m_lParent = -1;
            topNode.m_lChild1 = topNode.m_lChild2 = -1;

            AuxDataRef rootOrphanedDataResult = new AuxDataRef();
            topNode.m_pData = _nodesData.Count;
            rootOrphanedDataResult.ImplicitBlockId = -1;
            rootOrphanedDataResult.ChordHeightSatisfied = false;
            rootOrphanedDataResult.AngleTolSatisfied = false;

            rootOrphanedDataResult.UVDomain = pBSS.NaturalUVDomain;
            if (pBSS.NurbPointer == null)
                pBSS.MakeNurb();

            rootOrphanedDataResult.Surface = new IwBSplineSurface(pBSS);

            AddAux(rootOrphanedDataResult);

            _tree.m_pNodes.Add(topNode);
            SubdivideToTolerances(_tree.TopNode);
        }

        /// <summary>
        /// Works through a stack of leaves, starting at node. A leaf that needs no split is final,
        /// and one flagged for fast subdivision becomes an implicit block and is not revisited. Any
        /// other leaf is halved and both children are pushed. Termination depends on
        /// TestAgainstTolerances refusing to split leaves that have reached the minimum UV size.
        /// </summary>
        private void SubdivideToTolerances(int node)
        {
            using ( QLog.NamedScope(QLogArea.SolidsKernel, "SplineBasedGrid.SubdivideToTolerances") )
            {
                using ( var stack = new QStack<int>( capacity: 64 ) )
                {
                    stack.Push(node);

                    while (stack.Count > 0)
                    {
                        int currentNode = stack.Pop();

                        TestAgainstTolerances(currentNode, out bool surfNeedsSubd, out IwSrfParamType direction, out bool doFastSubdivision);

                        if (!surfNeedsSubd)
                            continue;

                        if (doFastSubdivision)
                        {
                            int nodeDataIdx = _tree.GetNodeData(currentNode);
                            
                            // An implicit block needs the node's surface piece; a leaf without one
                            // is logged and stays a plain leaf.
                            if (GetAuxSurface(nodeDataIdx) != null)
                                CreateImplicitBlock(currentNode);
                            else
                            {
                                QLog.LogError()?.Message("Not expected code branch");
                            }
                        }
                        else
                        {
                            SubdivideNode(currentNode, direction);
                            stack.Push(_tree.GetChild1OfNode(currentNode));
                            stack.Push(_tree.GetChild2OfNode(currentNode));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Halves leaf nodeId in the given direction, appending two child nodes and two AuxDataRef
        /// records. The children's tree and data indices are computed from the current list counts
        /// before anything is appended, so the AddAux and m_pNodes.Add calls at the end must keep
        /// their order. Example: a u split of [0, 2] × [0, 1] gives [0, 1] × [0, 1] and [1, 2] ×
        /// [0, 1] when no knot moves the midpoint.
        /// </summary>
        [SuppressMessage("ReSharper", "IdentifierTypo")]
        private void SubdivideNode(int nodeId, IwSrfParamType eSubdivideDirection)
        {
            IwTreeLightRef<int> tree = _tree;
            
            
            // Only leaves can be split; a node with children throws.
            if (tree.GetChild1OfNode(nodeId) != -1)
                throw new ArgumentException("Must be leaf node");

            IwSurface pSur = null;
            IwTreeLightNodeRef<int> firstChildNode = new IwTreeLightNodeRef<int>() { m_lChild1 = -1, m_lChild2 = -1,
                m_lParent = nodeId, m_pData = _nodesData.Count,};
            tree.SetChild1OfNode(nodeId, tree.m_pNodes.Count);
            
            IwTreeLightNodeRef<int> secondChildNode = new IwTreeLightNodeRef<int>() { m_lChild1 = -1, m_lChild2 = -1,
                m_lParent = nodeId, m_pData = _nodesData.Count + 1,};
            tree.SetChild2OfNode(nodeId, tree.m_pNodes.Count + 1);

            int auxData = tree.GetNodeData(nodeId);
            AuxDataRef parentOrphanedData = _nodesData[auxData];

            AuxDataRef firstChildOrphanedDataResult = default(AuxDataRef);
            AuxDataRef secondChildOrphanedDataResult = default(AuxDataRef);

            if (GetAuxSurface(auxData) != null)
                pSur = GetAuxSurface(auxData);

            firstChildOrphanedDataResult.ImplicitBlockId = -1;
            secondChildOrphanedDataResult.ImplicitBlockId = -1;
            firstChildOrphanedDataResult.Surface = null;
            secondChildOrphanedDataResult.Surface = null;
            // Children inherit the parent's cached flags, so a test the parent already passed is
            // not repeated below it.
            firstChildOrphanedDataResult.ChordHeightSatisfied = parentOrphanedData.ChordHeightSatisfied;
            secondChildOrphanedDataResult.ChordHeightSatisfied = parentOrphanedData.ChordHeightSatisfied;
            firstChildOrphanedDataResult.AngleTolSatisfied = parentOrphanedData.AngleTolSatisfied;
            secondChildOrphanedDataResult.AngleTolSatisfied = parentOrphanedData.AngleTolSatisfied;
            IwVector2d min = parentOrphanedData.UVDomain.Min;
            IwVector2d max = parentOrphanedData.UVDomain.Max;

            double paramValue;

            if (eSubdivideDirection == IwSrfParamType.UDirection)
            {
                // Starts from the midpoint in u. When a surface piece exists, the midpoint goes
                // through SnapToKnots with a tolerance of one thousandth of the span width (0.002
                // for a width of 2), and the surface is split at the result.
                paramValue = (max.x + min.x) / 2.0;
                if (pSur != null)
                {
                    IwVector2d orphanStoredOriginalParameter = new IwVector2d(paramValue, min.y);
                    IwVector2d orphanedDataResult = default(IwVector2d);
                    double lSubdivisionTol = (max.x - min.x) / 1000.0;
                    pSur.SnapToKnots(orphanStoredOriginalParameter, lSubdivisionTol, ref orphanedDataResult);
                    paramValue = orphanedDataResult.x;

                    pSur.SplitAt(paramValue, IwSrfParamType.UDirection, out IwSurface firstChildSurface, out IwSurface secondChildSurface);
                    firstChildOrphanedDataResult.Surface = firstChildSurface;
                    secondChildOrphanedDataResult.Surface = secondChildSurface;

                    // The parent gives up its surface piece, so from here on only the children
                    // hold geometry.
                    SetAuxSurface(auxData, null);
                }

                IwVector2d max1 = new IwVector2d(paramValue, max.y);
                // The first child takes the low half [min, split] and the second the high half
                // [split, max].
                firstChildOrphanedDataResult.UVDomain = new IwExtent2d(min, max1);

                IwVector2d max2 = new IwVector2d(paramValue, min.y);
                secondChildOrphanedDataResult.UVDomain = new IwExtent2d(max2, max);
            }
            else
            {
                // The same midpoint, snap and split steps along v.
                paramValue = (max.y + min.y) / 2.0;

                if (pSur != null)
                {
                    IwVector2d orphanStoredOriginalParameter = new IwVector2d(min.x, paramValue);
                    IwVector2d orphanDataResult = default(IwVector2d);
                    double lSubdivisionTol = (max.y - min.y) / 1000.0;
                    pSur.SnapToKnots(orphanStoredOriginalParameter, lSubdivisionTol, ref orphanDataResult);
                    paramValue = orphanDataResult.y;

                    pSur.SplitAt(paramValue, IwSrfParamType.VDirection, out IwSurface firstChildSurface, out IwSurface secondChildSurface);
                    firstChildOrphanedDataResult.Surface = firstChildSurface;
                    secondChildOrphanedDataResult.Surface = secondChildSurface;

                    SetAuxSurface(auxData, null);
                }

                IwVector2d max1 = new IwVector2d(max.x, paramValue);
                firstChildOrphanedDataResult.UVDomain = new IwExtent2d(min, max1);

                IwVector2d max2 = new IwVector2d(min.x, paramValue);
                secondChildOrphanedDataResult.UVDomain = new IwExtent2d(max2, max);
            }

            AddAux(firstChildOrphanedDataResult);
            AddAux(secondChildOrphanedDataResult);
            tree.m_pNodes.Add(firstChildNode);
            tree.m_pNodes.Add(secondChildNode);
        }

        /// <summary>
        /// Evaluates the surface at the four corners of uvDomain, addressed through Evaluate with 0
        /// or 1 in each parameter.
        /// </summary>
        private void GetCorners(IwNurbsSurface surface, IwExtent2d uvDomain, out IwVector3d u0v0Point, out IwVector3d u1v0Point, out IwVector3d u1v1Point,
            out IwVector3d u0v1Point)
        {
            surface.EvaluatePoint(uvDomain.Evaluate(0.0, 0.0), out u0v0Point);
            surface.EvaluatePoint(uvDomain.Evaluate(1.0, 0.0), out u1v0Point);
            surface.EvaluatePoint(uvDomain.Evaluate(0.0, 1.0), out u0v1Point);
            surface.EvaluatePoint(uvDomain.Evaluate(1.0, 1.0), out u1v1Point);
        }


        /// <summary>
        /// Turns a leaf into an implicit block instead of halving it further.
        /// FindTessellationSplits scans the leaf's surface piece in u and in v using the chord
        /// height, the angle in degrees, the maximum 3D side, and a minimum UV side equal to the
        /// face's width or height times MinimumSideLengthRatioUV. If both lists have exactly two
        /// entries, the node stays a plain leaf. Otherwise a block is stored and the node's
        /// ImplicitBlockId points at it.
        /// </summary>
        private void CreateImplicitBlock(int pNode)
        {
            using ( QLog.NamedScope( QLogArea.SolidsKernel, "SplineBasedGrid.CreateImplicitBlock") )
            {
                IwTreeLightRef<int> tree = _tree;
                int auxIndex = tree.GetNodeData(pNode);
                
                IwSurface srf = GetAuxSurface(auxIndex);
                IwAssert.NotNull(srf);
                IwExtent2d naturalSurfaceDomain = srf.NaturalUVDomain;
                double minSideLengthUV = (_uvDomain.Max.x - _uvDomain.Min.x) * _tolerances.MinimumSideLengthRatioUV;

                double minHeightCapLength = (_uvDomain.Max.y - _uvDomain.Min.y) * _tolerances.MinimumSideLengthRatioUV;

                List<double> uSplits = srf.FindTessellationSplits(IwSrfParamType.UDirection, naturalSurfaceDomain, 
                    _tolerances.ChordHeight, _tolerances.AngleInRadians * 180.0 / Math.PI, _tolerances.MaximumSideLength3D, minSideLengthUV);

                List<double> vSplits = srf.FindTessellationSplits(IwSrfParamType.VDirection, naturalSurfaceDomain, 
                    _tolerances.ChordHeight, _tolerances.AngleInRadians * 180.0 / Math.PI, _tolerances.MaximumSideLength3D, minHeightCapLength);

                // More than 1000 splits only logs a warning; the block is still created.
                if (vSplits.Count > 1000 || uSplits.Count > 1000)
                {
                    QLog.LogWarning()?.Message("Possible Problem with too many implicit block tessellation Splits");
                }
                
                if (vSplits.Count == 2 && uSplits.Count == 2)
                    return;

                // The index is taken before the Add, so it addresses the new block.
                SetAuxImplicitBlockIndex(auxIndex, _implicitBlocks.Count);
                _implicitBlocks.Add(new IwImplicitSubdivisionBlock(vSplits, uSplits));
            }
        }

        /// <summary>
        /// Every record is appended through here, so _minDomainSize tracks the smallest UV diagonal
        /// seen.
        /// </summary>
        private void AddAux(AuxDataRef aux)
        {
            IwVector2d uvDomainDiag = aux.UVDomain.DiagonalVector;
            _minDomainSize = new IwVector2d(Math.Min(uvDomainDiag.x, _minDomainSize.x), Math.Min(uvDomainDiag.y, _minDomainSize.y));
            _nodesData.Add(aux);   
        }

        /// <summary>
        /// Decides whether leaf nodeId must be split, and in which direction, in stages: net chord
        /// height, net angle, then 3D side length and aspect ratio. A minimum 3D side can cancel
        /// the verdict of that last stage. A split is then refused when the node has already
        /// reached the minimum UV size in both directions. doFastSubdivision only matters when a
        /// split is requested.
        /// </summary>
        private void TestAgainstTolerances(int nodeId, out bool rbNeedsSubdivision, out IwSrfParamType reSubdivisionDirection,
            out bool doFastSubdivision)
        {
            rbNeedsSubdivision = false;
            reSubdivisionDirection = IwSrfParamType.UDirection;
            doFastSubdivision = false; //subdivide bulk splines directly

            if (_tree.GetChild1OfNode(nodeId) != -1)
                throw new ArgumentException("Must be leaf node");

            double squaredMaxNetDist = _tolerances.ChordHeight * _tolerances.ChordHeight;
            double maxNetAngle = IwMath.RadiansToDegrees(_tolerances.AngleInRadians);
            double uAngleDeg = 0.0, vAngleDeg = 0.0;
            IwNurbsSurface pNSur = null;

            // Leaves outside the face's UV domain are never split.
            AuxDataRef auxData = _nodesData[_tree.GetNodeData(nodeId)];
            if (_face.UVDomain.AreDisjoint(auxData.UVDomain, 1e-10))
                return;

            // first test for an upper tessellation bound
            bool netConstantsSatisfied = auxData.ChordHeightSatisfied && auxData.AngleTolSatisfied;
            // Never changed below, so the checks that test it always run.
            bool alreadyConformCheckedGeometry = true;

            // The net tests use the node's NURBS patch when it has a B-spline piece; for a
            // non-B-spline face they use the whole surface restricted to the node's domain.
            if (auxData.Surface is IwBSplineSurface)
                pNSur = ((IwBSplineSurface)auxData.Surface).NurbPointer;

            IwSurface pSur = null;
            IwExtent2d uvDomain = new IwExtent2d();

            if (!(_surface is IwBSplineSurface))
            {
                pSur = _surface;
                uvDomain = auxData.UVDomain;
            }

            bool alreadySplit = false;
            IwSrfParamType alreadyComputedSubdirection = IwSrfParamType.UDirection;
            bool directionAlreadyComputed = false;

            if (!netConstantsSatisfied)
            {
                // A chord tolerance whose square is at most 1e-10 disables the chord test and
                // marks it satisfied.
                if (squaredMaxNetDist > 1e-10)
                {
                    // u1V1 receives the u chord height and u1V0 the v chord height. Exceeding
                    // either forces a split in the direction with the larger deviation. A passing
                    // chord test leaves ChordHeightSatisfied unchanged, so children test again.
                    ComputeNetConstants(pSur, uvDomain, pNSur, true, false, out double u1V1, out double u1V0,
                        out double u0V1, out double u0V0);

                    if (u1V1 * u1V1 > squaredMaxNetDist || u1V0 * u1V0 > squaredMaxNetDist)
                    {
                        alreadySplit = true;

                        if (u1V1 < u1V0) 
                            alreadyComputedSubdirection = IwSrfParamType.VDirection;
                    }
                }
                else
                {
                    auxData.ChordHeightSatisfied = true;
                }

                if (maxNetAngle < 1e-10)
                {
                    auxData.AngleTolSatisfied = true;
                }

                // The angle test runs only when the chord test did not already demand a split, and
                // passing it sets AngleTolSatisfied.
                if (maxNetAngle > 1e-10 && !alreadySplit)
                {
                    directionAlreadyComputed = true;
                    ComputeNetConstants(pSur, uvDomain, pNSur, false, true, out double u0V1, out double u0V0,
                        out uAngleDeg, out vAngleDeg);

                    if (uAngleDeg > maxNetAngle || vAngleDeg > maxNetAngle)
                    {
                        alreadySplit = true;

                        // The split goes in the direction with the larger angle.
                        if (vAngleDeg > uAngleDeg)
                            alreadyComputedSubdirection = IwSrfParamType.VDirection;

                        // When both angles exceed 30 degrees, the node's shape relative to the
                        // face decides. A relative u extent over ten times the relative v extent
                        // gives u, and the reverse gives v. Example: face 1 × 1 and node 0.5 ×
                        // 0.04: 0.5 > 0.4, so u.
                        if (vAngleDeg > 30 && uAngleDeg > 30)
                        {
                           
                            IwVector2d faceDomain = _uvDomain.DiagonalVector;
                            IwVector2d auxDataDomain = auxData.UVDomain.DiagonalVector;

                            if ((auxDataDomain.x / faceDomain.x) > 10 * (auxDataDomain.y / faceDomain.y))
                                alreadyComputedSubdirection = IwSrfParamType.UDirection;

                            if (10 * auxDataDomain.x / faceDomain.x < auxDataDomain.y / faceDomain.y)
                                alreadyComputedSubdirection = IwSrfParamType.VDirection;
                        }
                    }
                    else
                    {
                        auxData.AngleTolSatisfied = true;
                    }
                }

                // auxData is a copy, so flag changes are stored back here.
                _nodesData[_tree.GetNodeData(nodeId)] = auxData;
            }
            // Angles are measured here whenever the angle branch above did not run, so the
            // fast-subdivision decision always has values.
            if (alreadyConformCheckedGeometry && !directionAlreadyComputed)
                ComputeNetConstants(pSur, uvDomain, pNSur, false, true, out _, out _, out uAngleDeg, out vAngleDeg);

            // Fast subdivision is chosen when both angles are below _startFastSubdivisionAngleDeg.
            if (alreadyConformCheckedGeometry)
                if (uAngleDeg < _startFastSubdivisionAngleDeg && vAngleDeg < _startFastSubdivisionAngleDeg)
                    doFastSubdivision = true; //subdivide bulk splines directly

            if (!alreadySplit)
            {
                // now for tests for a un-globally-defined upper bound for the complexity caused by a patch
                // these only complexity measures are done if there is still need for subdivision
                if (_tolerances.MaximumAspectRatio != 0.0 || _tolerances.MaximumSideLength3D != 0.0 ||
                    _tolerances.MinimumSideLength3D != 0.0)
                {
                    // Corner points are evaluated on pNSur over the node's domain.
                    GetCorners(pNSur, auxData.UVDomain, 
                        out IwVector3d point1, 
                        out IwVector3d point2, 
                        out IwVector3d point3, 
                        out IwVector3d point4);

                    ComputeSizeTolerances(
                        point1, 
                        point2, 
                        point3, 
                        point4, out IwVector2d aspectRatios3D, 
                        out IwVector2d sideLengths3D, out IwVector2d tol);

                    if (_tolerances.MaximumSideLength3D != 0.0)
                    {
                        if (sideLengths3D.x > _tolerances.MaximumSideLength3D || sideLengths3D.y > _tolerances.MaximumSideLength3D)
                            alreadySplit = true;
                    }

                    if (_tolerances.MaximumAspectRatio != 0.0)
                    {
                        if (aspectRatios3D.x > _tolerances.MaximumAspectRatio || aspectRatios3D.y > _tolerances.MaximumAspectRatio)
                            alreadySplit = true;
                    }

                    // The direction follows the longer 3D side and is set even when no split was
                    // demanded. A node whose shorter sides are both under MinimumSideLength3D is
                    // not split by these size tests.
                    alreadyComputedSubdirection = sideLengths3D.x > sideLengths3D.y ? IwSrfParamType.UDirection : IwSrfParamType.VDirection;
                    if (_tolerances.MinimumSideLength3D != 0.0)
                        if (tol.x < _tolerances.MinimumSideLength3D && tol.y < _tolerances.MinimumSideLength3D)
                             alreadySplit = false;
                }
            }
            
            #region check adaptivness criteria

            if (!alreadySplit)
                return;

            // we already need to split 
            // check basic adaptive surface patch splitting stop criteria
            IwVector2d diag = _uvDomain.DiagonalVector;
            IwVector2d diag1 = auxData.UVDomain.DiagonalVector;
            // Minimum UV side as a fraction of the face domain, 1e-3 when the tolerance is 0. A
            // side below it blocks further splits across it: the node splits in the other
            // direction if that side exceeds a tenth of the face, and otherwise is not split.
            // Example: on a 1 × 1 face, a 0.0005 × 0.3 node splits in v, and a 0.0005 × 0.05 node
            // is not split.
            double minSideLength = _tolerances.MinimumSideLengthRatioUV != 0 ? _tolerances.MinimumSideLengthRatioUV : 1e-3;

            if (diag1.x < diag.x * minSideLength)
            {
                if (diag1.y > diag.y / 10.0)
                    alreadyComputedSubdirection = IwSrfParamType.VDirection;
                else
                    return;
            }

            if (diag1.y < diag.y * minSideLength)
            {
                if (diag1.x > diag.x / 10.0)
                    alreadyComputedSubdirection = IwSrfParamType.UDirection;
                else
                    return;
            }

            // we already need to split and adaptive surface size restraints are not hit
            rbNeedsSubdivision = true;
            reSubdivisionDirection = alreadyComputedSubdirection;
            #endregion
        }

        /// <summary>
        /// Builds a Grid&lt;T&gt; from all leaves overlapping the surface's natural domain, with
        /// one extent per plain leaf and one per cell of each implicit block. gridXtoYRatio sums
        /// the squared u width of every cell, divides by the area of the leaves' bounding box, and
        /// becomes the grid's y scale. Example: one plain leaf 2 wide and 1 high gives 4 / 2 = 2.
        /// Returns null when no leaf is found.
        /// </summary>
        public Grid<T> GetGrid<T>(out double gridXtoYRatio)
        {
            IwExtent2d uvDomain = _surface.NaturalUVDomain;

            IwTreeLightRef<int> tree = _tree;
            List<IwTreeLightNodeRef<int>> pNodes = tree.GetNodeArray();
            List<IwExtent2d> foundExtents = new List<IwExtent2d>();
            gridXtoYRatio = 0;
            IwExtent2dBuilder extBuilder = new IwExtent2dBuilder();

            List<int> uvNodes = FindUVNodes(uvDomain);
            foreach (int nodeIndex in uvNodes)
            {
                int auxIndex = pNodes[nodeIndex].m_pData;
                IwExtent2d uvSpan = GetAuxUVDomain(auxIndex);

                if (IsAuxImplicitBlock(auxIndex))
                {
                    IwImplicitSubdivisionBlock ib = _implicitBlocks[GetAuxImplicitBlockIndex(auxIndex)];
                    double u0 = ib.m_pUSplits[0];
                    foreach (double u1 in ib.m_pUSplits.Skip(1))
                    {
                        // v0 restarts at the first v split for each u column.
                        double v0 = ib.m_pVSplits[0];
                        foreach (double v1 in ib.m_pVSplits.Skip(1))
                        {
                            foundExtents.Add(new IwExtent2d(new IwVector2d(u0, v0), new IwVector2d(u1, v1)));
                            v0 = v1;
                        }

                        double deltaU = u1 - u0;
                        // Adds du² once for each of the column's cells.
                        gridXtoYRatio += deltaU * deltaU * (ib.m_pVSplits.Count - 1);

                        u0 = u1;
                    }
                }
                else
                {
                    foundExtents.Add(uvSpan);
                    double x = uvSpan.Max.x - uvSpan.Min.x;
                    gridXtoYRatio += x * x;
                }

                // The bounding box uses the leaf's domain, not its split cells.
                extBuilder.AddExtent(uvSpan);
            }


            var domain = extBuilder.ToExtent();
            if (!domain.HasValue)
            {
                return null;
            }
            
            var diagonalVector = domain.Value.DiagonalVector;
            gridXtoYRatio = gridXtoYRatio / Math.Abs(diagonalVector.x * diagonalVector.y);
            return new Grid<T>( foundExtents, 1e-10, new IwVector2d(1, gridXtoYRatio));
        }

        public FullGrid GetFullGridInside(IwExtent2d extents, double tolerance)
        {
            return null;
        }
        
        /// <summary>
        /// Collects sorted parameter splits in lineInterval where a 2D line from lineStart along
        /// lineVector crosses leaf cell boundaries. When lineVector.x is zero the line crosses v
        /// boundaries, and otherwise u boundaries. The interval ends are always inserted, and only
        /// crossings with t strictly inside (0, 1) are added, mapped through lineInterval.Evaluate.
        /// </summary>
        public void FindIsoLineSplits(IwVector3d lineStart, IwVector3d lineVector, IwExtent1d lineInterval, List<double> splits)
        {
            splits.Clear();
            // End point of the line in UV, built from the x and y parts only.
            IwVector2d lVector = new IwVector2d(lineStart.x + lineVector.x, lineStart.y + lineVector.y);
            Misc.InsertIntoSortedArray(splits, lineInterval.Min);
            Misc.InsertIntoSortedArray(splits, lineInterval.Max);

            IwExtent2d pIso = new IwExtent2d(new IwVector2d(lineStart), lVector, true);
            // Box around the line, widened by 1e-5 so that leaves touching it are found.
            pIso = pIso.GetAbsoluteExpanded(1e-5, 1e-5);

            List<int> nodes = FindUVNodes(pIso);

            IwTreeLightRef<int> tree = _tree;
            
            foreach (int node in nodes)
            {
                // Only leaves are used.
                if (tree.GetChild1OfNode(node) != -1)
                    continue;

                int auxData = tree.GetNodeData(node);

                if (IsAuxImplicitBlock(auxData))
                {
                    IwImplicitSubdivisionBlock ib = _implicitBlocks[GetAuxImplicitBlockIndex(auxData)];

                    if (IwMath.IsZero(lineVector.x))
                    {
                        // Every split but the last, with t = (split − start) / vector. Example:
                        // start.y 0, vector.y 2 and a split at 0.5 give t = 0.25.
                        for (int i = 0; i < ib.m_pVSplits.Count - 1; i++)
                        {
                            double t = (ib.m_pVSplits[i] - lineStart.y) / lineVector.y;
                            if (t > 0.0 && t < 1.0)
                                Misc.InsertIntoSortedArray(splits, lineInterval.Evaluate(t));
                        }
                    }
                    else
                    {
                        for (int i = 0; i < ib.m_pUSplits.Count - 1; i++)
                        {
                            double t = (ib.m_pUSplits[i] - lineStart.x) / lineVector.x;
                            if (t > 0.0 && t < 1.0)
                                Misc.InsertIntoSortedArray(splits, lineInterval.Evaluate(t));
                        }
                    }
                }
                else
                {
                    // A plain leaf contributes only its minimum edge along the crossing direction.
                    IwExtent2d parentDomain = GetAuxUVDomain(auxData);
                    double t = IwMath.IsZero(lineVector.x) ? (parentDomain.Min.y - lineStart.y) / lineVector.y : (parentDomain.Min.x - lineStart.x) / lineVector.x;
                    if (t > 0.0 && t < 1.0)
                        Misc.InsertIntoSortedArray(splits, lineInterval.Evaluate(t));
                }
            }
        }

    }
}
