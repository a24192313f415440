/*
 * Caches a trimmed face's surface as a UV subdivision tree whose leaves are classified against the
 * face's trim boundary. BuildTree makes sure the base tree exists and regenerates the face's trim
 * curves. It then implants the UV trim curve of each loop's edgeuses, splitting the leaves a curve
 * crosses until they are small enough and recording the edgeuse on them. Next it implants each
 * vertexuse's tolerance box, marking the touched leaves OnBoundary, and uses the UV extent
 * gathered along the way to narrow m_sUVDomain before face containment is marked. The overrides of
 * GetPatchBoundary, SolvePointOnPatchBoundary, PointTest and PointClassify answer queries from the
 * recorded edges or from the face's own classification, and hand leaves not on the boundary to the
 * base cache.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Teltazo.SolidsSharp.Performance
{
    public class IwTrimSrfCacheRef : IwSurfaceCacheRef
    {
        /// <summary>
        /// Set by BuildTree once edges and vertices are implanted; until then PointTest accepts
        /// every point.
        /// </summary>
        private bool _fullyCalculated;
        public bool FullyCalculated => _fullyCalculated;
        /// <summary>
        /// Stays null for an IwCFace, so callers use Face ?? GetFace().
        /// </summary>
        public IwFace Face { get; private set; }

        /// <summary>
        /// The base cache covers the face's surface over its whole natural UV domain; the trim is
        /// applied later by BuildTree.
        /// </summary>
        public IwTrimSrfCacheRef(
        IwFace cpFace,
        double dChordHeightTolerance,
        double dAngleToleranceDeg,
        double dAspectRatio3D,
        double dMaxSideLength3D,
        double dMinSideLength3D,
        double dMinSideLengthRatioUV
    ) : base(cpFace.Surface,
                 cpFace.Surface.NaturalUVDomain,
                 dChordHeightTolerance,
                 dAngleToleranceDeg,
                 dAspectRatio3D,
                 dMaxSideLength3D,
                 dMinSideLength3D,
                 dMinSideLengthRatioUV)
        {
            if (!(cpFace is IwCFace))
                Face = cpFace;
        }
        /// <summary>
        /// For a boundary leaf, reports each edgeuse recorded on the node as its 3D edge curve over
        /// the curve's full natural interval, with both ends Discontinuous. Outside leaves add
        /// nothing, and other leaves get the base surface patch boundary. The three output lists
        /// grow in step, one entry per curve.
        /// </summary>
        public override void GetPatchBoundary(int node, in IwContinuityPair uConts, in IwContinuityPair vConts, List<IwCurve> curves, List<IwContinuityPair> conts, List<IwExtent1d> ivls)
        {
            // The node's data is the index of its aux record in m_sAuxMgr.
            int nAuxIndex = Tree.GetNodeData(node);
            IwAuxDataRef nAuxData = m_sAuxMgr[nAuxIndex];
            if (nAuxData.m_eNodeClass == IwNodeClassType.Outside)
                return;

            if (nAuxData.m_eNodeClass != IwNodeClassType.OnBoundary)
            {
                base.GetPatchBoundary(node, uConts, vConts, curves, conts, ivls);
                return;
            }

            using var checkout = ObjectPool.CheckoutList<int>(100, out var linkedList, null);

            linkedList.Clear();

            // Fills the list with indices into m_sCurveLists for the edgeuses recorded on this
            // node.
            GetCurveListOfNode(node, linkedList);

            foreach (int i in linkedList)
            {
                IwCurveListRef curveListRef = m_sCurveLists[i];

                IwEdgeuse pEU = curveListRef.m_pEU as IwEdgeuse;
                curves.Add(pEU.Edge.Curve);     // Yes, we want the Edge, not the UVTrimCurve (ivl is in 3D)
                IwContinuityPair conts1 = default;
                conts1[0] = IwContinuityType.Discontinuous;
                conts1[1] = IwContinuityType.Discontinuous;
                conts.Add(conts1);
                // Last() is the curve just added, so each ivls entry lines up with its curve.
                ivls.Add(curves.Last().NaturalInterval);
            }
            return;
        }
        /// <summary>
        /// Finds the nearest point, or the farthest when maximizing, on the trim edges recorded on
        /// a boundary leaf and returns its UV and distance. Returns false, with res default and
        /// dist at its start value, when no edge gives an accepted solution. Non-boundary leaves
        /// are answered by the base class.
        /// </summary>
        public override bool SolvePointOnPatchBoundary(
            int node,
            in IwVector3d point,
            IwSolverOperationType operationType,
            in IwContinuityPair uConts, in IwContinuityPair vConts, out IwVector2d res, out double dist)
        {
            bool found = false;
            res = default;
            // Start value that any real distance beats: 0 when maximizing, +infinity when
            // minimizing.
            dist = operationType == IwSolverOperationType.Maximize ? 0 : double.PositiveInfinity;

            int nAuxIndex = Tree.GetNodeData(node);
            IwAuxDataRef nAuxData = m_sAuxMgr[nAuxIndex];
            if (nAuxData.m_eNodeClass != IwNodeClassType.OnBoundary)
                return base.SolvePointOnPatchBoundary(node, point, operationType,
                    uConts, vConts, out res, out dist);

            using var checkout = ObjectPool.CheckoutList<int>(100, out var linkedList, null);
            linkedList.Clear();
            GetCurveListOfNode(node, linkedList);

            foreach (int i in linkedList)
            {
                IwCurveListRef dCurveListRef = m_sCurveLists[i];
                IwEdgeuse pEU = dCurveListRef.m_pEU as IwEdgeuse;
                using var solutions = ObjectPool.CheckoutList<IwSolution>(4, out var pSolutionList, null);
                // Solves on the edge's 3D curve, limited to the edge interval and using the edge
                // tolerance, asking for a single solution.
                pEU.Edge.Curve.GlobalPointSolve(pEU.Edge.Interval, operationType, point,
                        pEU.Edge.Tolerance, null, (IwVector3d[])null, IwSolutionRequestedType.Single,
                        pSolutionList);
                // A failed or ambiguous solve (zero or several results) skips this edge.
                if (pSolutionList.Count != 1) continue;

                IwCurve uvCurve = pEU.UVTrimCurve;
                // The parameter found on the 3D curve is evaluated on the UV trim curve. The
                // resulting point must lie in this leaf's UV domain within 1e-10, so edge points
                // that fall in other leaves are ignored.
                uvCurve.EvaluatePoint(pSolutionList[0].m_vStart[0], out IwVector2d crUVPoint);
                if (!nAuxData.m_sUVDomain.ContainsPoint2d(in crUVPoint, 1e-10))
                    continue;
                double dEdgeDistance = pSolutionList[0].m_vStart.m_dSolutionValue;
                // Only a distance better by more than 1e-10 (smaller, or larger when maximizing)
                // replaces the current best, so the first of two near-equal edges is kept.
                if (operationType == IwSolverOperationType.Maximize
                        ? DoubleCompare.Greater(dEdgeDistance, dist, 1e-10)
                        : DoubleCompare.Greater(dist, dEdgeDistance, 1e-10))
                {
                    dist = dEdgeDistance;
                    res = crUVPoint;
                    found = true;
                }
            }

            return found;
        }
        /// <summary>
        /// Once BuildTree has finished, the face classifies the UV point. With
        /// ProcessBoundaryLimitsFlag false, as BuildTree leaves it, only Face points pass; with the
        /// flag true, Edge and Vertex points pass too.
        /// </summary>
        public override void PointTest(IwVector2d crUVPoint, out bool rbPointIsOk)
        {
            if (!FullyCalculated)
            {
                rbPointIsOk = true;
                return;
            }
            rbPointIsOk = false;
            IwPointClass ClassInfo = new IwPointClass();
            (Face ?? GetFace()).PointClassify(crUVPoint, ProcessBoundaryLimitsFlag, true, ref ClassInfo);
            if (!ProcessBoundaryLimitsFlag)
            {
                rbPointIsOk = ClassInfo.PointClass == IwPointClassType.Face;
            }
            else
            {
                if (ClassInfo.PointClass == IwPointClassType.Face ||
                    ClassInfo.PointClass == IwPointClassType.Edge ||
                    ClassInfo.PointClass == IwPointClassType.Vertex)
                {
                    rbPointIsOk = true;
                }
            }
            return;
        }

        /// <summary>
        /// Returns early, leaving FullyCalculated false, when there is no face or its brep is being
        /// edited. Trim curves are regenerated before the loops are read. Edges are implanted
        /// before vertices, so the vertex boxes mark the leaves that edge splitting produced.
        /// Containment is marked last, on the final tree and the narrowed domain.
        /// </summary>
        public override void BuildTree()
        {
            if (m_pTree == null)
                base.BuildTree();

            if (GetFace() == null)
                return;
            if (GetFace().Brep.EditingEnabled)
                return;

            // Editing is off at this point; the finally block puts the brep's flag back to this
            // value even if CreateTrimCurves throws.
            bool bEditState = GetFace().Brep.EditingEnabled;

            try
            {
                GetFace().CreateTrimCurves(true, null, null, out _, out _, out _, out _, out _, out _);
            }
            finally
            {
                if (GetFace() != null && GetFace().Brep != null)
                    GetFace().Brep.EditingEnabled = bEditState;
            }

            // Checked again because the face is looked up anew after trim curve creation.
            if (GetFace() == null)
                return;

            // Only the face's upward loopuses are implanted.
            List<IwLoopuse> linkedList = new List<IwLoopuse>(64);
            GetFace().GetUpwardLoopuses(linkedList);
            List<IwVertexuse> vertexUses = new List<IwVertexuse>(64);
            List<IwEdgeuse> edgeUses = new List<IwEdgeuse>(64);

            IwExtent2d faceExtent = default(IwExtent2d);

            // Planar surfaces are not subdivided; boundary leaves are marked at the size
            // FindUVNodes returns.
            bool bDoSubdivision = true;
            if (GetFace().Surface is IwPlane)
                bDoSubdivision = false;

            for (int i = 0; i < linkedList.Count; i++)
            {
                linkedList[i].GetEdgeuses(edgeUses);
                for (int j = 0; j < edgeUses.Count; j++)
                    ImplantEdgeuse(edgeUses[j], bDoSubdivision, ref faceExtent);
            }   // for (i = 0; i < linkedList.Count; i++)

            // Now add the vertices (assumption is that all the edges in a vertex loop are turned off)

            for (int i = 0; i < linkedList.Count; i++)
            {
                var iwLoopuse = linkedList[i];
                // Each loop gets its own surface copy, passed to ComputeUVPoint to place the
                // vertices in UV.
                GetFace().Surface.Copy(out var pSurface);
                iwLoopuse.GetVertexuses(vertexUses);
                for (int j = 0; j < vertexUses.Count; j++)
                    ImplantVertexuse(vertexUses[j], ref faceExtent, pSurface);
            }   // for (i = 0; i < linkedList.Count; i++)

            // With the flag cleared, later PointTest calls reject points classified on an edge or
            // vertex.
            ProcessBoundaryLimitsFlag = false;
            _fullyCalculated = true;

            // Narrows m_sUVDomain to the part of the natural domain covered by the implanted curve
            // boxes and vertex boxes. If they don't intersect, the domain is kept.
            IwExtent2d endExtent = GetFace().Surface.NaturalUVDomain;
            IwExtent2d? temp = endExtent.Intersect(faceExtent);
            if (temp is not null)
                m_sUVDomain = temp.Value;

            // The flag stays false while MarkFaceContainment runs and is set true afterwards.
            m_bFaceContainmentDone = false;
            MarkFaceContainment();
            m_bFaceContainmentDone = true;
        }

        /// <summary>
        /// Resolves the face through the cached surface. This is its owning face, or, when the
        /// surface belongs to an IwOffsetSurface, that offset surface's owning face; otherwise
        /// null.
        /// </summary>
        public IwFace GetFace()
        {
            IwFace ret = m_crSurface.OwningFace;
            if (ret is not null)
                return ret;
            IwOffsetSurface pOffsetSurface = m_crSurface.OwningSurface as IwOffsetSurface;
            if (pOffsetSurface is not null)
                return pOffsetSurface.OwningFace;
            return null;

        }

        /// <summary>
        /// Implants the edgeuse's UV trim curve, one component at a time for a composite curve, and
        /// grows rFaceExtent by each implanted curve's padded box. A curve whose domain can't be
        /// computed leaves the extent unchanged.
        /// </summary>
        public void ImplantEdgeuse(IwEdgeuse pEdgeuse, bool bDoSubdivision, ref IwExtent2d rFaceExtent)
        {
            ImplantCurveContext context;
            context.cacheRef = this;
            context.bDoSubdivision = bDoSubdivision;
            context.pEdgeuse = pEdgeuse;

            IwCurve uvCurve = pEdgeuse.UVTrimCurve;
            Teltazo.SolidsSharp.Core.IwAssert.NotNull(uvCurve);

            if (uvCurve is IwUVCompositeCurve pUVCompositeCurve)
            {
                foreach (IwUVComponentCurve Component in pUVCompositeCurve.Components)
                {
                    var temp = ImplantUVCurve(Component.Curve, rFaceExtent, ref context);
                    if (temp is not null)
                        rFaceExtent = temp.Value;
                }
            }
            else
            {
                var temp = ImplantUVCurve(uvCurve, rFaceExtent, ref context);
                if (temp is not null)
                    rFaceExtent = temp.Value;
            }
        }
        /// <summary>
        /// Marks each leaf overlapping the vertex's UV tolerance box as OnBoundary and records the
        /// vertexuse, its UV point and its tolerance on that leaf. It then grows rFaceExtent by the
        /// box.
        /// </summary>
        public void ImplantVertexuse(IwVertexuse pVertexuse, ref IwExtent2d rFaceExtent, IwSurface surfaceForDrop)
        {
            IwVertex vertex = pVertexuse.Vertex;

            IwVector2d vUVPoint = default;
            pVertexuse.ComputeUVPoint(ref vUVPoint, surfaceForDrop);

            // Normalized into the periodic domain so the box lands in the tree's parameter range.
            vUVPoint = m_crSurface.PeriodicUVDomain.NormalizePoint(in vUVPoint);
            m_crSurface.Evaluate1stDerivatives(in vUVPoint, true, true, out _, out var d1, out var d2);

            IwVector2d pvTol = default;
            // The 3D vertex tolerance becomes UV half-widths by dividing by the partial derivative
            // lengths. A length under a tenth of the other is replaced by the other, so a
            // near-degenerate direction can't give a huge width: lengths 0.05 and 2 become 2 and
            // 2, and tolerance 0.01 then gives half-widths of 0.005.
            double uLength = d1.Length(); double vLength = d2.Length();
            if (uLength < vLength / 10)
                uLength = vLength;
            if (vLength < uLength / 10)
                vLength = uLength;

            pvTol.x = vertex.Tolerance / uLength;
            pvTol.y = vertex.Tolerance / vLength;

            IwExtent2d vertexUVExtent = new IwExtent2d(vUVPoint - pvTol, vUVPoint + pvTol, canSwap: false);

            List<int> ivlAdjacentNodes = new List<int>(16);
            FindUVNodes(vertexUVExtent, ivlAdjacentNodes);

            // At least one tree node must overlap the vertex box.
            Teltazo.SolidsSharp.Core.IwAssert.IsTrue(ivlAdjacentNodes.Count > 0);

            for (int i = 0; i < ivlAdjacentNodes.Count; i++)
            {
                int currentNode = ivlAdjacentNodes[i];
                IwTreeNodeRef<int> pTreeEntry = m_pTree.m_pNodes[currentNode];
                // Only leaves (no first child) are marked; interior nodes returned by the search
                // are skipped.
                if (pTreeEntry.m_lChild1 == -1)
                {
                    Teltazo.SolidsSharp.Core.IwAssert.IsTrue(
                        pTreeEntry.m_eAuxDataType == IwAuxDataType.AuxData ||
                        pTreeEntry.m_eAuxDataType == IwAuxDataType.BezierSurface ||
                        pTreeEntry.m_eAuxDataType == IwAuxDataType.BezierSurfaceHead ||
                        pTreeEntry.m_eAuxDataType == IwAuxDataType.AnalyticSurface);

                    int nAuxIndex = pTreeEntry.m_pData;
                    SetAuxNodeClass(nAuxIndex, IwNodeClassType.OnBoundary);

                    IwVertexListRef listRef = default;
                    listRef.m_pVU = pVertexuse;
                    listRef.m_vUVPoint = vUVPoint;
                    listRef.m_vUVTol = pvTol;
                    listRef.m_lNext = -1;

                    AddVertexListToNode(currentNode, listRef);
                }
            }


            // A negative diagonal component means rFaceExtent holds no box yet, so the vertex box
            // replaces it instead of being unioned.
            IwVector2d extentDIagonal = rFaceExtent.DiagonalVector;
            if (extentDIagonal.x < 0 || extentDIagonal.y < 0)
                rFaceExtent = vertexUVExtent;
            else
                rFaceExtent = vertexUVExtent.Union(rFaceExtent);
        }


        /// <summary>
        /// Per-edge state passed by ref to ImplantUVCurve: the edgeuse recorded on boundary leaves
        /// and whether leaves may be split.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
        private struct ImplantCurveContext
        {
            public IwTrimSrfCacheRef cacheRef;
            public bool bDoSubdivision;
            public IwEdgeuse pEdgeuse;
        }

        /// <summary>
        /// Classifies against the face with boundary limits off, and returns the object the
        /// classifier used unless the point is Outside.
        /// </summary>
        public override void PointClassify(IwVector2d crUVPoint, out IwPointClassType eClassification, out object rpObjectInOrOn)
        {
            eClassification = IwPointClassType.Unknown;
            rpObjectInOrOn = null;

            IwPointClass ClassInfo = new IwPointClass();
            GetFace().PointClassify(crUVPoint, false, true, ref ClassInfo);

            eClassification = ClassInfo.PointClass;
            if (eClassification != IwPointClassType.Outside)
                rpObjectInOrOn = ClassInfo.ObjectUsed;
        }
        /// <summary>
        /// Flood-fills the class and face of pCurrNode's leaf into neighbouring Unknown leaves,
        /// depth-first from a stack. rlNumUnknownNodes drops by one for the start node and for each
        /// leaf filled, and the fill stops as soon as it reaches zero. Neighbours come from
        /// FindUVNodes over each processed node's domain, written into the caller's rAdjacentNodes
        /// list.
        /// </summary>
        public void PropigateClassifications(int pCurrNode, ref int rlNumUnknownNodes, List<int> rAdjacentNodes)
        {
            if (rlNumUnknownNodes == 0)
                return;

            List<int> uvUnprocessedNodes = new List<int>(64);
            uvUnprocessedNodes.Add(pCurrNode);

            int nAuxIndex = m_pTree.m_pNodes[pCurrNode].m_pData;
            IwAuxDataRef pAuxData = m_sAuxMgr[nAuxIndex];
            // The start node itself counts as one of the unknown nodes.
            rlNumUnknownNodes = rlNumUnknownNodes - 1;
            if (rlNumUnknownNodes == 0)
                return;

            do
            {
                int currentNode = uvUnprocessedNodes[uvUnprocessedNodes.Count - 1];
                ArrayListUtils.RemoveLast(uvUnprocessedNodes);
                int nCurrentAuxIndex = m_pTree.m_pNodes[currentNode].m_pData;
                IwAuxDataRef pCurrentAuxData = m_sAuxMgr[nCurrentAuxIndex];

                FindUVNodes(pCurrentAuxData.m_sUVDomain, rAdjacentNodes);
                for (int i = 0; i < rAdjacentNodes.Count; i++)
                {
                    int auxAdjacentNode = rAdjacentNodes[i];
                    IwTreeNodeRef<int> pTreeEntry = m_pTree.m_pNodes[auxAdjacentNode];
                    int nAdjacentAuxIndex = pTreeEntry.m_pData;
                    IwAuxDataRef pAdjacentAuxData = m_sAuxMgr[nAdjacentAuxIndex];

                    if (pTreeEntry.m_lChild1 == -1 && pAdjacentAuxData.m_eNodeClass == IwNodeClassType.Unknown)
                    {
                        // A leaf touching the current one only at a single corner point is not
                        // treated as a neighbour, so the fill does not pass across diagonal
                        // contacts.
                        if (!pAdjacentAuxData.m_sUVDomain.IsTouchingOnePointAt2DCorner(
                            pCurrentAuxData.m_sUVDomain, 1e-10))
                        {
                            // Each filled leaf takes the start node's class and face, not those of
                            // the node it was reached from.
                            pAdjacentAuxData.m_eNodeClass = pAuxData.m_eNodeClass;
                            pAdjacentAuxData.m_pFace = pAuxData.m_pFace;
                            m_sAuxMgr[nAdjacentAuxIndex] = pAdjacentAuxData;
                            rlNumUnknownNodes = rlNumUnknownNodes - 1;
                            if (rlNumUnknownNodes == 0)
                                return;
                            uvUnprocessedNodes.Add(auxAdjacentNode);
                            // Walks up the ancestors. A parent is marked when both children are
                            // marked, and takes the propagated class while its two children share
                            // a class. The walk stops at the first parent whose children differ.
                            int parentIndex = pTreeEntry.m_lParent;
                            while (parentIndex != -1)
                            {
                                IwTreeNodeRef<int> pParentEntry = m_pTree.m_pNodes[parentIndex];
                                int nParentAuxIndex = pParentEntry.m_pData;
                                IwAuxDataRef pParentAux = m_sAuxMgr[nParentAuxIndex];

                                int child1Node = m_pTree.GetChild1OfNode(parentIndex);
                                int child2Node = m_pTree.GetChild2OfNode(parentIndex);
                                IwAuxDataRef pChild2Aux = m_sAuxMgr[m_pTree.GetNodeData(child2Node)];
                                IwAuxDataRef pChild1Aux = m_sAuxMgr[m_pTree.GetNodeData(child1Node)];

                                if (pChild1Aux.m_bIsMarked && pChild2Aux.m_bIsMarked)
                                { // accelerate by propigating that we are completly marked inside or outside
                                    pParentAux.m_bIsMarked = true;
                                    m_sAuxMgr[nParentAuxIndex] = pParentAux;
                                }

                                if (pChild1Aux.m_eNodeClass != pChild2Aux.m_eNodeClass)
                                    break;

                                pParentAux.m_eNodeClass = pAuxData.m_eNodeClass;
                                pParentAux.m_pFace = pAuxData.m_pFace;
                                m_sAuxMgr[nParentAuxIndex] = pParentAux;
                                parentIndex = pParentEntry.m_lParent;
                                continue;
                            }
                        }
                    }
                }   // for (int i = 0; i < rAdjacentNodes.Count; i++)

            } while (uvUnprocessedNodes.Count > 0);
        }

        /// <summary>
        /// When bDrawGeometry is set, draws each vertex's UV point and each edgeuse's UV trim curve
        /// for the face, or for each member face of an IwCFace. It then draws the cache itself.
        /// </summary>
        public void Draw2D(bool bDrawGeometry)
        {
            if (bDrawGeometry)
            {
                IwFace crFace = GetFace();
                List<IwFace> faces = new List<IwFace>();
                if (crFace is IwCFace cFace)
                    cFace.GetFaces(faces);
                else
                    faces.Add(crFace);
                for (int j = 0; j < faces.Count; j++)
                {
                    IwFaceuse faceuse = faces[j].UpwardFaceuse;
                    List<IwLoopuse> linkedList = new List<IwLoopuse>();
                    faceuse.GetLoopuses(linkedList);
                    List<IwVertexuse> vertexUses = new List<IwVertexuse>();
                    List<IwEdgeuse> edgeUses = new List<IwEdgeuse>();
                    for (int i = 0; i < linkedList.Count; i++)
                    {
                        var loopUse = linkedList[i];
                        loopUse.GetVertexuses(vertexUses);
                        loopUse.Faceuse.Face.Surface.Copy(out var pSurface);
                        for (int k = 0; k < vertexUses.Count; k++)
                        {
                            IwVertexuse vertexUse = vertexUses[k];
                            IwVector2d vertexUV = default;
                            vertexUse.ComputeUVPoint(ref vertexUV, pSurface);
                            var temPointVert = new IwVector3d(vertexUV);
                            vertexUV.Draw();
                        }   // for (k = 0; k < vertexUses.Count; k++)
                        loopUse.GetEdgeuses(edgeUses);
                        for (int k = 0; k < edgeUses.Count; k++)
                            edgeUses[k].UVTrimCurve.Draw();
                    }   // for (i = 0; i < linkedList.Count; i++)
                }   // for (j = 0; j < faces.Count; j++)
            }   // if (bDrawGeometry)
            Draw();
        }


        /// <summary>
        /// Implants one UV curve into the tree. Each leaf that the curve, or the clipped segment
        /// for a near-straight curve, crosses is split until small enough, then marked OnBoundary
        /// with the edgeuse recorded. Returns currentExtent grown by the curve's padded box,
        /// currentExtent unchanged when no node overlaps that box, or null when the curve's domain
        /// can't be computed.
        /// </summary>
        private IwExtent2d? ImplantUVCurve(IwCurve uvCurve, IwExtent2d currentExtent, ref ImplantCurveContext context)
        {
            IwExtent2d? uvCurveExtent = uvCurve.CalculateDomain();
            if (uvCurveExtent is null)
                return null;

            bool bIsALine = false;
            IwVector2d pt0 = new IwVector2d();
            IwVector2d pt1 = new IwVector2d();
            { // Is it a line yes or no? 
                IwVector3d start = new IwVector3d();
                IwVector3d end = new IwVector3d();
                // A curve accepted by IsApproxLine is handled as the segment pt0–pt1 (z dropped)
                // instead of through a tessellated curve cache.
                if (uvCurve.IsApproxLine(4, 0.000001, out start, out end))
                {
                    pt0.Set(start.x, start.y);
                    pt1.Set(end.x, end.y);
                    bIsALine = true;
                }
            }


            IwExtent2d uvCurveExtentUB = uvCurveExtent.Value;
            // Pads the curve's box by 1e-5 of its size per axis, with an absolute 1e-5 where a
            // side is zero. A horizontal line with extent 2 by 0 gets paddings 0.00002 and
            // 0.00001, so the box is never flat.
            IwVector2d epsilonVector = uvCurveExtentUB.DiagonalVector;
            epsilonVector = epsilonVector * 0.00001;

            double nEpsilonX = DoubleCompare.Zero(epsilonVector.x, 1e-10) ? .00001 : epsilonVector.x;
            double nEpsilonY = DoubleCompare.Zero(epsilonVector.y, 1e-10) ? .00001 : epsilonVector.y;

            IwExtent2d subdivArea = uvCurveExtentUB.GetAbsoluteExpanded(nEpsilonX, nEpsilonY);
            IwVector2d dDomainUVDiagonal = m_sUVDomain.DiagonalVector;
            double aspectRatio = 1;
            bool doAspect = false;
            // A domain more than 20 times longer one way turns on aspect handling. aspectRatio is
            // x/y in both branches, so 100 by 1 gives 100 and 1 by 100 gives 0.01.
            if (dDomainUVDiagonal.x > dDomainUVDiagonal.y * 20)
            {
                doAspect = true;
                aspectRatio = dDomainUVDiagonal.x / dDomainUVDiagonal.y;
            }   // if (dDomainUVDiagonal.x > dDomainUVDiagonal.y * 20)
            if (dDomainUVDiagonal.y > dDomainUVDiagonal.x * 20)
            {
                doAspect = true;
                aspectRatio = dDomainUVDiagonal.x / dDomainUVDiagonal.y;
            }   // if (dDomainUVDiagonal.y > dDomainUVDiagonal.x * 20)

            // Limits how much a long side adds to the minimum side length. Over 100 times the
            // other side it is divided by 100, and over 10 times it is set to 10 times the other:
            // 100 by 1 and 1000 by 1 both become 10 by 1. The v check sees the already reduced u.
            if (dDomainUVDiagonal.x > dDomainUVDiagonal.y * 100)
                dDomainUVDiagonal.x = dDomainUVDiagonal.x / 100.0;
            else if (dDomainUVDiagonal.x > dDomainUVDiagonal.y * 10)
                dDomainUVDiagonal.x = dDomainUVDiagonal.y * 10.0;

            if (dDomainUVDiagonal.y > dDomainUVDiagonal.x * 100)
                dDomainUVDiagonal.y = dDomainUVDiagonal.y / 100.0;
            else if (dDomainUVDiagonal.y > dDomainUVDiagonal.x * 10)
                dDomainUVDiagonal.y = dDomainUVDiagonal.x * 10.0;

            double extentLength = dDomainUVDiagonal.Length();

            // Leaves whose diagonal is below this stop splitting; a clamped 10 by 1 diagonal of
            // about 10.05 gives 10.05 / m_dTrimSubdivisionFactor.
            double minSideLength = extentLength / m_dTrimSubdivisionFactor;
            double minSideLengthSquared = minSideLength * minSideLength;

            if (bIsALine && GlobalCache.DoingBoolean)
            {   // Samllest face allowed is 10% of largest face
                double subDivAreaLength = subdivArea.DiagonalVector.Length() / 10;
                minSideLengthSquared = Math.Max(minSideLengthSquared, subDivAreaLength * subDivAreaLength);
            }

            // With aspect handling on, a leaf also stops once either side is below the unclamped
            // domain side divided by m_dTrimSubdivisionFactor. Otherwise both bounds stay 0 and
            // never apply.
            IwVector2d minParamaters = new IwVector2d(0, 0);
            if (doAspect)
                minParamaters = m_sUVDomain.DiagonalVector / m_dTrimSubdivisionFactor;

            using var a = ObjectPool.CheckoutList<int>(256, out var ivlAdjacentNodes, null);

            FindUVNodes(subdivArea, ivlAdjacentNodes);
            // No overlapping node means nothing is implanted and the extent is not grown.
            if (ivlAdjacentNodes.Count == 0)
                return currentExtent;
            double dTolerance = 0;
            double subdivideFactor = 20;

            IwExtent1d uvCurveInterval = uvCurve.NaturalInterval;
            IwCurveCacheRef uvCurveExtents = null;
            // Curved input is tessellated into its own cache, whose tree is box-tested against
            // each leaf; a straight one is clipped against the leaf directly.
            if (bIsALine == false)
            {
                uvCurveExtents = new IwCurveCacheRef(uvCurve, uvCurveInterval,
              true, dTolerance, subdivideFactor, minSideLength, 0, true, 0.0, 0.0);
                Teltazo.SolidsSharp.Core.IwAssert.NotNull(uvCurveExtents);
                uvCurveExtents.Tessellate();
            }


            double maxPtDistance = 1e-10;
            // Sets the tolerance for clipping the segment: 1e-10, raised to pt0's distance outside
            // the surface's natural domain and capped at 1e-5. For pt0 lying 1e-6 past a u bound
            // it is 1e-6. Only pt0 is checked.
            if (bIsALine)
            {
                IwExtent2d naturalUVDomain = Surface.NaturalUVDomain;
                if (!naturalUVDomain.ContainsPoint2d(pt0, 1e-10))
                {
                    double nXPtDist = Math.Abs(pt0.x - naturalUVDomain.GetXInterval().ClampValue(pt0.x));
                    double nYPtDist = Math.Abs(pt0.y - naturalUVDomain.GetYInterval().ClampValue(pt0.y));
                    double nPtDist = Math.Sqrt((nXPtDist * nXPtDist) + (nYPtDist * nYPtDist));
                    maxPtDistance = Math.Max(maxPtDistance, nPtDist);
                    if (maxPtDistance > 0.00001)
                        maxPtDistance = 0.00001;

                }
            }


            IwTreeRef<int> pTreeRef = Tree;
            for (int i = 0; i < ivlAdjacentNodes.Count; i++)
            {
                int currentUnprocessedNode = ivlAdjacentNodes[i];
                IwTreeNodeRef<int> pCurrentEntry = pTreeRef.m_pNodes[currentUnprocessedNode];
                Teltazo.SolidsSharp.Core.IwAssert.IsTrue(pCurrentEntry.m_eAuxDataType == IwAuxDataType.AuxData ||
                    pCurrentEntry.m_eAuxDataType == IwAuxDataType.BezierSurface ||
                    pCurrentEntry.m_eAuxDataType == IwAuxDataType.BezierSurfaceHead  ||
                    pCurrentEntry.m_eAuxDataType == IwAuxDataType.AnalyticSurface);

                // Depth-first over this node and the children created by splitting it.
                using var checkout2 = ObjectPool.CheckoutList<int>(16, out var unprocessedNodes, null);

                unprocessedNodes.Add(currentUnprocessedNode);
                while (unprocessedNodes.Count > 0)
                {
                    currentUnprocessedNode = unprocessedNodes[unprocessedNodes.Count - 1];
                    pCurrentEntry = pTreeRef.m_pNodes[currentUnprocessedNode];
                    ArrayListUtils.RemoveLast(unprocessedNodes);

                    if (pCurrentEntry.m_lChild1 == -1)
                    {
                        int nAuxIndex = pCurrentEntry.m_pData;
                        IwExtent2d entryDomain = GetAuxUVDomain(nAuxIndex);
                        // The leaf's UV domain is lifted to a flat 3D box so it can be tested
                        // against the curve cache tree.
                        IwExtent3d uvEntryDomain3D =
                            new IwExtent3d(new IwVector3d(entryDomain.Min), new IwVector3d(entryDomain.Max), false);
                        if (uvCurveExtents is null || uvCurveExtents is not null && uvCurveExtents.Tree.IntersectsBox(uvEntryDomain3D))
                        {
                            if (uvCurveExtents == null)
                            {
                                if (subdivArea.AreDisjoint(entryDomain, 1e-10) == true)
                                    continue;
                                // The segment must reach this leaf: a leaf disjoint from the
                                // padded box, or one that clips the segment away, is skipped.
                                if (entryDomain.TrimLine2d(pt0, pt1, maxPtDistance) == null)
                                    continue;
                            }
                            IwVector2d entryDomainDiagonal = entryDomain.Max - entryDomain.Min;

                            // Stops splitting and records the edge when subdivision is off (planar
                            // faces), when the leaf diagonal is below the minimum, or when either
                            // side is below minParamaters.
                            if (context.bDoSubdivision == false ||
                                entryDomainDiagonal.LengthSquared() < minSideLengthSquared ||
                                entryDomainDiagonal.x < minParamaters.x ||
                                entryDomainDiagonal.y < minParamaters.y)
                            {
                                SetAuxNodeClass(nAuxIndex, IwNodeClassType.OnBoundary);
                                IwCurveListRef pNewList = default;
                                pNewList.m_pEU = context.pEdgeuse;
                                pNewList.m_lNext = -1;
                                AddCurveListToNode(currentUnprocessedNode, pNewList);
                            }
                            else
                            {   // Subdivide and process both new leaves
                                IwSrfParamType chosenDirection;
                                // Splits across the side that is longer after weighting by
                                // aspectRatio. With ratio 1, a 0.4 by 0.1 leaf splits in u; with
                                // ratio 100, a 4 by 0.1 leaf splits in v, since 4 is not above 10.
                                if (entryDomainDiagonal.x > entryDomainDiagonal.y * aspectRatio)
                                    chosenDirection = IwSrfParamType.UDirection;
                                else
                                    chosenDirection = IwSrfParamType.VDirection;
                                SubdivideNode(currentUnprocessedNode, chosenDirection, true, false);
                                // The entry is read again after SubdivideNode so the new child
                                // indices are seen; both children are then pushed and tested.
                                pCurrentEntry = pTreeRef.m_pNodes[currentUnprocessedNode];
                                unprocessedNodes.Add(pCurrentEntry.m_lChild1);
                                unprocessedNodes.Add(pCurrentEntry.m_lChild2);
                            }
                        }
                    }
                }   // while (unprocessedNodes.Count > 0)
            }   // for (int i =0; i < ivlAdjacentNodes.Count; i++)

            // Grows the extent by the padded curve box, or starts it with that box when a negative
            // diagonal marks it as empty.
            IwVector2d currentExtentUB = currentExtent.DiagonalVector;
            if (currentExtentUB.x < 0 || currentExtentUB.y < 0)
                currentExtent = subdivArea;
            else
                currentExtent = currentExtent.Union(subdivArea);

            return currentExtent;

        }



    }
}
