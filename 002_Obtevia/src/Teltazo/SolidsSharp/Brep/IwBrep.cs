/*
 * Holds the topology of a boundary-representation body and answers geometric queries over it. A
 * region list always starts with an infinite void region. Five auxiliary intrusive lists of faces,
 * edges, cfaces, cedges and vertices are created together by SetupAuxillaryListHeads and cleared
 * together by DeleteEmptyListHeads. Each add/remove helper quietly does nothing while its list is
 * absent. On top of this structure the class builds bounding and pseudo boxes, intersects two
 * breps face by face, collects connected lamina (open) edges into groups, and bridges open edges
 * with blend faces that are then sewn into the body.
 */
namespace Teltazo.SolidsSharp.Brep
{
    using Teltazo.SolidsSharp.BrepOperations;
    using Teltazo.SolidsSharp.Core;
    using Teltazo.SolidsSharp.Curve;
    using Teltazo.SolidsSharp.Surface;

    using Newtonsoft.Json;

    using Obtevia;

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public partial class IwBrep : IwAObject
    {
        private bool m_bEditingEnabled = default;
        private bool m_bMakeComposites = default;
        /// <summary>
        /// Default modelling tolerance; the copy constructor overwrites it with the source's value
        /// before Initialize runs.
        /// </summary>
        private double m_dTol = 0.00001;
        /// <summary>
        /// Created by Initialize, flagged as void and pre-inserted so it heads RegionList;
        /// MakeWireLineBetween places its wire edges in this region.
        /// </summary>
        internal IwRegion m_pInfiniteRegion = default;
        /// <summary>
        /// The auxiliary list heads below are null until SetupAuxillaryListHeads runs and null
        /// again after DeleteEmptyListHeads.
        /// </summary>
        internal IntrusiveList<IwFace, IwBrep> m_pFaceListHead = default;
        internal IntrusiveList<IwEdge, IwBrep> m_pEdgeListHead = default;
        internal IntrusiveList<IwCFace, IwBrep> m_pCFaceListHead = default;
        internal IntrusiveList<IwCEdge, IwBrep> m_pCEdgeListHead = default;
        internal IntrusiveList<IwVertex, IwBrep> m_pVertexListHead = default;
        /// <summary>
        /// Allocated lazily on the first AddDeletedSurface call, so null simply means nothing has
        /// been recorded yet.
        /// </summary>
        private List<IwSurface> m_pDeletedSurfaces = default;
        /// <summary>
        /// Only read here, by CheckDeletedCurve, which treats a null list as containing no curves.
        /// </summary>
        private List<IwCurve> m_pDeletedCurves = default;
        public IntrusiveList<IwRegion, IwBrep> RegionList { get; private set; }
        internal List<IwLoop> _tmpLoopListHead = new List<IwLoop>();
        private Teltazo.SolidsSharp.Performance.ICacheHolder<IwBrepCache> _cacheHolder;
        public IwRegion InfiniteRegion => m_pInfiniteRegion;
        public bool EditingEnabled { get => m_bEditingEnabled; set => m_bEditingEnabled = value; }
        public bool MakeComposites { get => m_bMakeComposites; set => m_bMakeComposites = value; }

        /// <summary>
        /// RegionList must exist before Initialize, because Initialize pre-inserts the infinite
        /// region into it.
        /// </summary>
        public IwBrep()
        {
            RegionList = new IntrusiveList<IwRegion, IwBrep>(this);
            Initialize();
        }

        /// <summary>
        /// Settings are copied before Initialize and the merge. Initialize runs first so this brep
        /// already has its infinite region and auxiliary heads when the source topology is combined
        /// in. The source is notified only after the copy is complete.
        /// </summary>
        public IwBrep(IwBrep crBrepToCopy)
        {
            RegionList = new IntrusiveList<IwRegion, IwBrep>(this);

            MakeComposites = crBrepToCopy.MakeComposites;
            m_dTol = crBrepToCopy.m_dTol;
            EditingEnabled = crBrepToCopy.EditingEnabled;
            Initialize();

            MergeBrep(crBrepToCopy, IwMergeOperationType.CombineOnly, 0, false);
            crBrepToCopy.CopyNotification(this);
        }

        /// <summary>
        /// With the auxiliary heads present, the faceuse goes straight into the shell's own list;
        /// without them it is inserted into a fresh list owned by the shell.
        /// </summary>
        public void AddFaceuseToShell(IwFaceuse faceuse, IwShell shell)
        {
            if (m_pFaceListHead == null)
            {
                IntrusiveList<IwFaceuse, IwShell> l = new IntrusiveList<IwFaceuse, IwShell>(shell);
                l.PostInsert(faceuse);
            }
            else
            {
                shell.PostInsert(faceuse);
            }
        }

        /// <summary>
        /// Like every add/remove helper below, this only acts while the matching auxiliary head
        /// exists.
        /// </summary>
        public void AddToFaceListHead(IwFace face)
        {
            if (m_pFaceListHead != null)
            {
                m_pFaceListHead.PostInsert(face);
            }
        }
        public void RemoveFromFaceListHead(IwFace face)
        {
            if (m_pFaceListHead != null)
            {
                m_pFaceListHead.Remove(face);
            }
        }
        public void AddToCFaceListHead(IwCFace face)
        {
            if (m_pCFaceListHead != null)
            {
                m_pCFaceListHead.PostInsert(face);
            }
        }
        public void RemoveFromCFaceListHead(IwCFace face)
        {
            if (m_pCFaceListHead != null)
            {
                m_pCFaceListHead.Remove(face);
            }
        }
        public void AddToEdgeListHead(IwEdge edge)
        {
            if (m_pEdgeListHead != null)
            {
                m_pEdgeListHead.PostInsert(edge);
            }
        }
        public void RemoveFromEdgeListHead(IwEdge edge)
        {
            if (m_pEdgeListHead != null)
            {
                m_pEdgeListHead.Remove(edge);
            }
        }
        public void AddToCEdgeListHead(IwCEdge edge)
        {
            if (m_pCEdgeListHead != null)
            {
                m_pCEdgeListHead.PostInsert(edge);
            }
        }
        public void RemoveFromCEdgeListHead(IwCEdge edge)
        {
            if (m_pCEdgeListHead != null)
            {
                m_pCEdgeListHead.Remove(edge);
            }
        }
        public void AddToVertexListHead(IwVertex vert)
        {
            if (m_pVertexListHead != null)
            {
                m_pVertexListHead.PostInsert(vert);
            }
        }
        public void RemoveFromVertexListHead(IwVertex vert)
        {
            if (m_pVertexListHead != null)
            {
                m_pVertexListHead.Remove(vert);
            }
        }

        /// <summary>
        /// Replaces any existing heads with new empty lists owned by this brep; entries in the old
        /// lists are not carried over.
        /// </summary>
        public void SetupAuxillaryListHeads()
        {
            m_pFaceListHead = new IntrusiveList<IwFace, IwBrep>(this);
            m_pEdgeListHead = new IntrusiveList<IwEdge, IwBrep>(this);
            m_pCFaceListHead = new IntrusiveList<IwCFace, IwBrep>(this);
            m_pCEdgeListHead = new IntrusiveList<IwCEdge, IwBrep>(this);
            m_pVertexListHead = new IntrusiveList<IwVertex, IwBrep>(this);
        }

        /// <summary>
        /// The order matters: the void region is pre-inserted first so it stays at the front of
        /// RegionList, then the auxiliary heads are built, then base initialisation runs.
        /// </summary>
        public override void Initialize()
        {
            m_pInfiniteRegion = new IwRegion();
            m_pInfiniteRegion.IsVoidRegion = true;
            RegionList.PreInsert(m_pInfiniteRegion);
            SetupAuxillaryListHeads();
            base.Initialize();
        }

        /// <summary>
        /// Only the face head is tested, because all five heads are created and cleared together;
        /// each list is reset before its reference is dropped.
        /// </summary>
        private void DeleteEmptyListHeads()
        {
            if (m_pFaceListHead != null)
            {
                m_pFaceListHead.ResetList();
                m_pCFaceListHead.ResetList();
                m_pEdgeListHead.ResetList();
                m_pCEdgeListHead.ResetList();
                m_pVertexListHead.ResetList();
            }

            m_pFaceListHead = null;
            m_pEdgeListHead = null;
            m_pCFaceListHead = null;
            m_pCEdgeListHead = null;
            m_pVertexListHead = null;
        }

        /// <summary>
        /// Duplicates are not filtered, so the same surface can be recorded twice.
        /// </summary>
        public void AddDeletedSurface(IwSurface pSurface)
        {
            if (m_pDeletedSurfaces == null)
            {
                m_pDeletedSurfaces = new List<IwSurface>();
            }
            IwAssert.IsTrue(m_pDeletedSurfaces != null);
            m_pDeletedSurfaces.Add(pSurface);
        }

        /// <summary>
        /// For each requested edge, finds the best-scoring lamina edge that is neither already
        /// paired nor itself requested, and builds an edge-edge blend face between them. The body
        /// is then sewn, and any requested edges still open are bridged with edge-to-point blends
        /// before sewing once more. A NullBlend type returns immediately without changes.
        /// </summary>
        [Obsolete]
        public void BlendClosestEdges(List<IwEdge> rEdges, IwEdgeEdgeBlend crEEBlend)
        {
            if (crEEBlend.m_lBlendType == (int)IwEdgeEdgeBlend.BlendType.NullBlend)
            {
                return;
            }
            List<IwEdge> laminaEdges = new List<IwEdge>();
            GetLaminaEdges(laminaEdges);
            IwBrep pBrep = this;
            double tol = pBrep.Tolerance;
            // Both members of each created pair go into this set, so neither edge can be paired a
            // second time.
            HashSet<IwEdge> handledEdges = new HashSet<IwEdge>();

            for (int ii = 0; ii < rEdges.Count; ii++)
            {
                IwEdge pEdge = rEdges[ii];
                if (handledEdges.Contains(pEdge))
                {
                    continue;
                }
                IwVector3d midPoint;
                pEdge.PrimaryEdgeuse.NormalizedEvaluate(0.5, false, out midPoint);
                IwVector3d clsPoint = midPoint;
                IwEdge pClosestEdge = null;
                // The start value is close to double's maximum, so the first candidate that
                // evaluates successfully always becomes the provisional best.
                double dCalcCost, dClosestCost = 1.7976931348623158e+307;
                for (int jj = 0; jj < laminaEdges.Count; jj++)
                {
                    IwEdge pLamEdge = laminaEdges[jj];
                    if (handledEdges.Contains(pLamEdge) || rEdges.Contains(pLamEdge))
                    {
                        continue;
                    }

                    // Find closest possibility, must be 1 to 1
                    bool ok;
                    double dU, dDist;
                    pLamEdge.ClosestPoint(clsPoint, out ok, out dU, out dDist);
                    // Cheap early rejection: if the midpoint distance alone already reaches the
                    // best cost, the candidate is skipped before any further evaluation.
                    if (!ok || dDist >= dClosestCost)
                    {
                        continue;
                    }

                    // Need very close endpoint
                    IwVector3d startPt, endPt;
                    pEdge.PrimaryEdgeuse.NormalizedEvaluate(0.0, false, out startPt);
                    pEdge.PrimaryEdgeuse.NormalizedEvaluate(1.0, false, out endPt);
                    double dStartDist = 0.0, dEndDist = 0.0;
                    pLamEdge.ClosestPoint(startPt, out ok, out dU, out dStartDist);
                    pLamEdge.ClosestPoint(endPt, out ok, out dU, out dEndDist);
                    // The full cost below always includes these three distances, so this second
                    // test can only reject candidates that would lose anyway.
                    if ((dDist + dStartDist + dEndDist) >= dClosestCost)
                    {
                        continue;
                    }

                    double dCalcStart, dCalcMid, dCalcEnd;
                    pLamEdge.PrimaryEdgeuse.NormalizedEvaluate(0.5, false, out midPoint);
                    pLamEdge.PrimaryEdgeuse.NormalizedEvaluate(0.0, false, out startPt);
                    pLamEdge.PrimaryEdgeuse.NormalizedEvaluate(1.0, false, out endPt);
                    pEdge.ClosestPoint(midPoint, out ok, out dU, out dCalcMid);
                    pEdge.ClosestPoint(startPt, out ok, out dU, out dCalcStart);
                    pEdge.ClosestPoint(endPt, out ok, out dU, out dCalcEnd);
                    // The min and max are taken over the six distances measured in both
                    // directions, from this edge to the candidate and from the candidate to this
                    // edge.
                    double dLeast = Math.Min(dDist, Math.Min(dStartDist, Math.Min(dEndDist, Math.Min(dCalcStart, Math.Min(dCalcMid, dCalcEnd)))));
                    double dMost = Math.Max(dDist, Math.Max(dStartDist, Math.Max(dEndDist, Math.Max(dCalcStart, Math.Max(dCalcMid, dCalcEnd)))));
                    // The cost is the sum of the six distances plus 20 times their spread, which
                    // favours evenly spaced partners. For example, six distances of 1 give 6 + 0 =
                    // 6, while five distances of 0 and one of 3 give 3 + 20 × 3 = 63.
                    dCalcCost = dDist + dStartDist + dEndDist + dCalcStart + dCalcEnd + dCalcMid + (20.0 * (dMost - dLeast));

                    double dLen1 = pEdge.Curve.ApproximateLength(pEdge.Interval, 5);
                    double dLen2 = pLamEdge.Curve.ApproximateLength(pLamEdge.Interval, 5);
                    double dDiffPct = (dLen1 - dLen2) / (dLen1 + dLen2);
                    double dAALSwitch = 0.0;

                    if ((dCalcCost + dAALSwitch) >= dClosestCost)
                    {
                        continue;
                    }

                    pClosestEdge = pLamEdge;
                    dClosestCost = dCalcCost + dAALSwitch;
                }

                // Found Pair
                if (pClosestEdge != null)
                {
                    IwExtent1d tempDomain = pClosestEdge.Interval;
                    pClosestEdge.Mark();

                    IwEdgeuse useEdge0, useEdge1;
                    useEdge0 = pEdge.PrimaryEdgeuse;
                    // Each side uses the edgeuse whose faceuse has opposite orientation, switching
                    // to the mate when the primary one does not.
                    if (useEdge0.Faceuse.Orientation != IwOrientationType.OppositeOrientation)
                    {
                        useEdge0 = useEdge0.Mate;
                    }
                    useEdge1 = pClosestEdge.PrimaryEdgeuse;
                    if (useEdge1.Faceuse.Orientation != IwOrientationType.OppositeOrientation)
                    {
                        useEdge1 = useEdge1.Mate;
                    }
                    // Check TmEdge midpoint at t, not full coverage
                    useEdge0.NormalizedEvaluate(0.5, false, out midPoint);
                    pClosestEdge.ClosestPoint(midPoint, out bool ok, out double dU, out double dDist1);
                    IwExtent1d domain = pClosestEdge.Interval;
                    // The boundary tolerance is 1% of the partner's parameter length. For an
                    // interval of [0,10] it is 0.1, so a projection at dU = 0.05 counts as on the
                    // boundary and no blend is made.
                    double dFullDomain = domain.Length / 100.0;
                    domain = pClosestEdge.Interval;
                    if (!domain.IsValueOnBoundary(dU, dFullDomain))
                    {
                        IwSurface pSurface;
                        pBrep.CreateEdgeEdgeBlend(crEEBlend, useEdge1, useEdge0, out pSurface);
                        IwFace pFace3 = pEdge.PrimaryEdgeuse.Face;
                        IwFace pFace4 = pClosestEdge.PrimaryEdgeuse.Face;
                        if (pFace4 != null)
                        {
                            IwTagAttribute pTagAttribute = pFace3.FindAttribute<IwTagAttribute>();
                            IwTagAttribute pTagAttribute2 = pFace4.FindAttribute<IwTagAttribute>();

                            // The partner face inherits a copy of the first face's tag only when
                            // it has none of its own, with the primary ordinal lowered by 100000.
                            if (pTagAttribute != null && pTagAttribute2 == null)
                            {
                                pTagAttribute2 = new IwTagAttribute(pTagAttribute);
                                pTagAttribute2.m_lPrimaryOrdinal -= 100000;
                                pFace4.AddAttribute(pTagAttribute2);
                            }
                        }
                        pBrep.CreateFaceFromSurface(pSurface, pSurface.NaturalUVDomain, out IwFace pFace);

                        handledEdges.Add(pEdge);
                        handledEdges.Add(pClosestEdge);

                        List<IwFace> exemptFaces = new List<IwFace>(32);
                        // The new blend face is split wherever its surface loses first-order
                        // continuity.
                        pBrep.SubdivideFaceAtDiscontinuities(pFace, exemptFaces, IwContinuityType.MathContinuity1, null, null);

                        IwTagAttribute tagAttrb = pEdge.FindAttribute<IwTagAttribute>();
                        if (tagAttrb != null)
                        {
                            IwTagAttribute tagAttrb2 = new IwTagAttribute(tagAttrb);
                            // The blend face is tagged from the source edge, with the ordinal
                            // raised by 100000 to set it apart from the original.
                            tagAttrb2.m_lPrimaryOrdinal = tagAttrb.m_lPrimaryOrdinal + 100000;
                            pFace.AddAttribute(tagAttrb2);
                        }
                    }
                }
            }

            /* -- GAP SEARCH -- */
            List<IwEdge> smallLamEdges = new List<IwEdge>();
            // Sewing first runs at the brep tolerance. If edges remain unsewn, it runs again at
            // ten times that value, for example 1e-5 becomes 1e-4.
            IwSew sew = new IwSew(new IwSewCallBack(), tol, true, false);
            {
                // Join Lamina Edges with curve
                sew.m_bFastEdgeCompare = true;
                sew.m_bSplitEdgesWithVertices = false;
                sew.m_bDoRegionNesting = true;
                ParallelOptions opts = new ParallelOptions() { MaxDegreeOfParallelism = Environment.ProcessorCount };

                sew.DoSewing(pBrep, opts, null, null, out int iSewedEdgeCount, out int iUnsewedEdgeCount, out double dMaxGap, out double dMaxAngle, false);

                if (iUnsewedEdgeCount > 0)
                {
                    // more distance sew
                    sew.SetSewingTolerance(tol * 10.0);
                    sew.DoSewing(pBrep, opts, null, null, out iSewedEdgeCount, out iUnsewedEdgeCount, out dMaxGap, out dMaxAngle, false);
                }

                // Small Lam Edges that we have failed to join
                smallLamEdges = new List<IwEdge>();
                // Only requested edges that are still lamina after both sewing passes are
                // collected for hole filling.
                foreach (IwEdge pE in rEdges)
                {
                    if (pE.IsLamina())
                    {
                        smallLamEdges.Add(pE);
                    }
                }

                // Join with matching small faces
                if (smallLamEdges.Count > 0)
                {
                    List<IwEdge> locEdges = new List<IwEdge>();
                    foreach (IwEdge pLamEdge in smallLamEdges)
                    {
                        // Get list of vertex edges
                        foreach (IwEdge pEdge in pLamEdge.StartVertex.EnumerateEdges())
                        {
                            if (!pEdge.IsManifold() && pEdge != pLamEdge)
                            {
                                IwVertex pOtherVertex = pEdge.GetOtherVertex(pLamEdge.StartVertex);
                                CreateEdgePointBlend(1, 1.0, pLamEdge.PrimaryEdgeuse, pOtherVertex.Point, out IwSurface pBlendSrf0);
                                if (pBlendSrf0 != null)
                                {
                                    pBrep.CreateFaceFromSurface(pBlendSrf0, pBlendSrf0.NaturalUVDomain, out IwFace pHoleFace0);
                                }
                            }
                        }
                    }
                    // Do Sewing again
                    sew.DoSewing(pBrep, opts, null, null, out iSewedEdgeCount, out iUnsewedEdgeCount, out dMaxGap, out dMaxAngle, false);
                }
            }
        }

        /// <summary>
        /// Clears the outputs, then intersects every face of this brep with every face of the
        /// other, so the work grows with the product of the two face counts. The same result lists
        /// are passed to each call, and their contents are appended after every call.
        /// </summary>
        public void BrepIntersect(IwBrep cpOtherBrep, double d3DApproximationTolerance, double dAngleToleranceDeg, List<IwCurve> r3DCurves, List<IwVector3d> pOpt3DPoints)
        {
            r3DCurves.Clear();
            if (pOpt3DPoints != null)
            {
                pOpt3DPoints.Clear();
            }

            List<IwFace> facesThis = new List<IwFace>();
            List<IwFace> facesOther = new List<IwFace>();
            List<IwCurve> resultCurves = new List<IwCurve>();
            List<IwVector3d> resultPoints = new List<IwVector3d>();

            GetFaces(facesThis);
            cpOtherBrep.GetFaces(facesOther);

            for (int ii = 0; ii < facesThis.Count; ii++)
            {
                IwFace pFaceThis = facesThis[ii];
                for (int jj = 0; jj < facesOther.Count; jj++)
                {
                    IwFace pFaceOther = facesOther[jj];
                    IwAssert.NotNull(pFaceThis);
                    IwAssert.NotNull(pFaceOther);

                    pFaceThis.FaceIntersect(pFaceOther, d3DApproximationTolerance, dAngleToleranceDeg, resultCurves, null, null, resultPoints, null, null);

                    r3DCurves.AddRange(resultCurves);
                    if (pOpt3DPoints != null)
                    {
                        pOpt3DPoints.AddRange(resultPoints);
                    }
                }
            }
        }

        public IwBasis GetPseudoBoxBasis()
        {
            // Faces that are degree 1 in both U and V are preferred; when there are none, every
            // face is considered.
            var availableFaces = EnumerateFaces().Where(f => 1 == f.Surface.GetDegree(IwSrfParamType.UDirection) && 1 == f.Surface.GetDegree(IwSrfParamType.VDirection));
            if (!availableFaces.Any())
                availableFaces = EnumerateFaces();

            double accuracy = 1.0;
            // Faces are ranked by area computed with an accuracy of 1.0, and the largest one
            // supplies the basis.
            var biggestFaces = availableFaces.OrderByDescending(f =>
            {
                f.m_pSurface.Area(f.UVDomain, accuracy, out double area);
                return area;
            });

            if (biggestFaces.IsNullOrEmpty())
                return IwBasis.ForAABB();

            return biggestFaces.First().GetPseudoBoxBasis();
        }

        /// <summary>
        /// Both shorter overloads use a loose box, include faces unless told otherwise, and do no
        /// tolerance inflation.
        /// </summary>
        public IwExtent3d? CalculateBoundingBox()
        {
            return CalculateBoundingBox(false);
        }
        public IwExtent3d? CalculateBoundingBox(bool skipFaces)
        {
            return CalculateBoundingBox(false, skipFaces, false);
        }

        public IwExtent3d? CalculateBoundingBox(bool tightBBox, bool skipFaces, bool withTolerance)
        {
            // The builder starts as a default struct and grows with each point and extent added to
            // it.
            IwExtent3dBuilder aabbBuilder = default;

            foreach (var vert in EnumerateVertices())
            {
                IwVector3d vertexPos = vert.Point;
                aabbBuilder.AddPoint(in vertexPos);
            }

            foreach (var edge in EnumerateEdges())
            {
                IwExtent3d? edgeBox = edge.CalculateBoundingBox(tightBBox, false);
                aabbBuilder.AddExtent(in edgeBox);
            }

            if (!skipFaces)
            {
                foreach (IwFace face in EnumerateFaces())
                {
                    IwExtent3d? faceExt = face.CalculateBoundingBox(tightBBox, false, false);
                    aabbBuilder.AddExtent(in faceExt);
                }
            }

            // When requested, the final box is widened by the brep tolerance.
            return aabbBuilder.ToExtent(withTolerance ? Tolerance : 0.0);
        }

        /// <summary>
        /// The basis comes from the largest-face heuristic in GetPseudoBoxBasis; the box is then
        /// built exactly as in the overload that takes a basis.
        /// </summary>
        public IwPseudoBox? CalculatePseudoBox(bool tightBBox, bool skipFaces, bool withTolerance)
        {
            bool t = tightBBox;
            bool s = skipFaces;
            bool w = withTolerance;
            IwBasis basis = GetPseudoBoxBasis();
            return CalculatePseudoBox(t, s, w, in basis);
        }
        public IwPseudoBox? CalculatePseudoBox(bool tightBBox, bool skipFaces, bool withTolerance, in IwBasis basis)
        {
            // Vertices, edge boxes and, optionally, face boxes are all expressed in the same
            // basis, so their aligned boxes can be merged.
            IwPseudoBoxBuilder builder = new IwPseudoBoxBuilder(in basis);

            foreach (var vert in EnumerateVertices())
            {
                IwVector3d vertexPos = vert.Point;
                builder.AddPoint(in vertexPos);
            }

            foreach (var edge in EnumerateEdges())
            {
                var edgeBox = edge.CalculatePseudoBox(tightBBox, false, in basis);
                builder.AddAlignedBox(in edgeBox);
            }

            if (!skipFaces)
            {
                foreach (IwFace face in EnumerateFaces())
                {
                    var faceExt = face.CalculatePseudoBox(tightBBox, false, false, in basis);
                    builder.AddAlignedBox(in faceExt);
                }
            }

            return builder.ToPseudoBox(withTolerance ? Tolerance : 0.0);
        }
        public bool CheckDeletedCurve(IwCurve pCurve)
        {
            // A null list means no curves have been recorded, so the answer is false.
            return m_pDeletedCurves != null && m_pDeletedCurves.Contains(pCurve);
        }

        public HashSet<IwEdge> GetConnectedLaminaEdges(IwEdge startLamina)
        {
            return null;
        }

        /// <summary>
        /// Depth-first flood over lamina edges that share a start or end vertex. Edges are marked
        /// in edgeHash when pushed, so each is collected at most once, and the caller can reuse the
        /// set across calls. The seed edge is included whether or not it is lamina. The result is
        /// in traversal order, not along the loop, and branching vertices merge all branches into
        /// one list.
        /// </summary>
        public List<IwEdge> FindLaminaEdgeLoop(IwEdge edge, HashSet<IwEdge> edgeHash)
        {
            List<IwEdge> internalList = new List<IwEdge>();

            Stack<IwEdge> edgesLeftToSearch = new Stack<IwEdge>();

            edgeHash.Add(edge);
            edgesLeftToSearch.Push(edge);

            while (edgesLeftToSearch.Count > 0)
            {
                IwEdge popEdge = edgesLeftToSearch.Pop();
                internalList.Add(popEdge);

                foreach (var nextEdge in popEdge.StartVertex.EnumerateEdges())
                {
                    if (!nextEdge.IsLamina())
                        continue;

                    if (edgeHash.Contains(nextEdge))
                        continue;

                    edgesLeftToSearch.Push(nextEdge);
                    edgeHash.Add(nextEdge);
                }

                foreach (var nextEdge in popEdge.EndVertex.EnumerateEdges())
                {
                    if (!nextEdge.IsLamina())
                        continue;

                    if (edgeHash.Contains(nextEdge))
                        continue;

                    edgesLeftToSearch.Push(nextEdge);
                    edgeHash.Add(nextEdge);
                }
            }

            return internalList;
        }

        public List<IwVertex> GetVerticesOfEdges(List<IwEdge> edges)
        {
            // The set removes vertices shared by adjacent edges; the order of the returned list is
            // not defined.
            var uniqueSet = new HashSet<IwVertex>();
            foreach (var edge in edges)
            {
                uniqueSet.Add(edge.StartVertex);
                uniqueSet.Add(edge.EndVertex);
            }

            return new List<IwVertex>(uniqueSet);
        }

        public IwEdge MakeWireLineBetween(IwVertex vert1, IwVertex vert2)
        {
            int iDegree = 3;
            // A straight segment between the two vertex points, represented as a degree-3
            // B-spline.
            IwBSplineCurve pCurve = IwBSplineCurve.CreateLineSegment((byte)iDegree, vert1.Point, vert2.Point);
            // The wire edge lives in the infinite region and follows the curve's natural interval
            // in the same orientation.
            MakeWireEdge(InfiniteRegion, vert1, vert2, pCurve, pCurve.NaturalInterval, IwOrientationType.SameOrientation, out IwEdge line1);
            return line1;
        }

        /// <summary>
        /// Returns lists of order connected edges, doesn't actually guarentee order so ~may~ have to do some extra tricks here.
        /// </summary>
        /// <returns></returns>
        public List<List<IwEdge>> FindLaminaLoops()
        {
            var lamLoops = new List<List<IwEdge>>();
            HashSet<IwEdge> edgeHash = new HashSet<IwEdge>();

            // Each lamina edge not already in edgeHash starts a new connected group. For example,
            // two separate holes produce two lists, and revisiting an edge from the first hole is
            // skipped.
            foreach (var laminaEdge in EnumerateLaminaEdges())
            {
                if (edgeHash.Contains(laminaEdge))
                    continue;

                var lamLoop = FindLaminaEdgeLoop(laminaEdge, edgeHash);
                var verts = GetVerticesOfEdges(lamLoop);

                lamLoops.Add(lamLoop);
            }

            return lamLoops;
        }
    }
}
