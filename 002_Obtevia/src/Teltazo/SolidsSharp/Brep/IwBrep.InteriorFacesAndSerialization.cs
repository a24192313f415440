#nullable enable

using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.CurveAnalysis;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using OblaVio.SurfaceAnalysis;

namespace Teltazo.SolidsSharp.Brep
{
    /// <summary>
    /// Implements a boundary representation (BREP) object which is a collection of points,
    /// curves, and surfaces joined together to form a three-dimensional object.
    /// </summary>
    public partial class IwBrep : IwAObject
    {
        /// <summary>
        /// This function will use face orientation and edge curve direction to decide
        /// whether the face is interior.  This is a good function to use when two
        /// tangent surfaces are overlapping, but of the same parametric construction.
        /// There is no way to decide with topology alone which of the two overlapping
        /// surface sections is interior or exterior.
        /// </summary>
        /// <param name="edgeToOrigEdgeMap"></param>
        /// <param name="rInteriorFaces"></param>
        /// <returns></returns>
        public IwStatus FindInteriorFacesUsingOrientation(
            Dictionary<IwEdge, IwEdge> edgeToOrigEdgeMap,
            List<IwFace> rInteriorFaces)
        {
            const bool UPDATE_PLANE = true;

            rInteriorFaces.Clear();

            Dictionary<IwFace, int> faceToCountMap = new Dictionary<IwFace, int>();

            IwEdgeuse? aPrimaryEdgeuse, aSecondaryEdgeuse;

            Span<IwVector3d> aPoint = stackalloc IwVector3d[2];
            Span<IwVector3d> aVal = stackalloc IwVector3d[2];

            double fParam;
            bool bFound;

            // Each map entry pairs an edge with the original edge it was merged onto; both are
            // sampled at one point so their face binormals can be compared.
            foreach (var (aKey, pEdge) in edgeToOrigEdgeMap)
            {
                // get first edge from the map
                IwEdge keyEdge = aKey;

                IwCurve pCurve = pEdge.Curve;

                bool bReversed = pEdge.PrimaryEdgeuse.m_eOrientation == IwOrientationType.OppositeOrientation;

                // evaluate a point on the edge from the map.  If the point lies on the second edge (from the map),
                // then they share the same curve and orientation and
                // one of them should also lie on the pCurve.
                IwExtent1d bEdgeInter = keyEdge.Interval;
                // The key edge is sampled at the middle of its interval, away from the end
                // vertices where the two overlapping edges are most likely to meet other geometry.
                double bStartingPara = bEdgeInter.Evaluate(0.5);

                keyEdge.Curve.Evaluate(bStartingPara, 1, aVal);
                
                // The search tolerance is 100 times the brep tolerance, so a midpoint that is
                // slightly off the original edge's curve is still accepted.
                pCurve.DropPoint(aVal[0], Tolerance * 100, out bFound, out fParam, out _);

                if (!bFound)
                {
                    IwAssert.Fails();
                    continue;
                }

                pCurve.Evaluate(fParam, 1, aPoint);

                aPrimaryEdgeuse = pEdge.PrimaryEdgeuse;
                // The primary edgeuse is swapped for its mate when its faceuse is reversed, so the
                // normal and binormal below are always taken from the forward-facing side.
                if (aPrimaryEdgeuse.Faceuse.Orientation == IwOrientationType.OppositeOrientation)
                    aPrimaryEdgeuse = aPrimaryEdgeuse.Mate;

                aPrimaryEdgeuse.EvaluateBinormal(fParam, UPDATE_PLANE, out _, out IwVector3d pNormal, out IwVector3d pBinormal1, out IwVector3d pTangent1);


                aSecondaryEdgeuse = keyEdge.PrimaryEdgeuse;
                IwEdgeuse pSecondaryEdgeusePartner = aSecondaryEdgeuse.Radial;

                aSecondaryEdgeuse.EvaluateBinormal(bStartingPara, UPDATE_PLANE, out _, out IwVector3d pBinormal2);
                pSecondaryEdgeusePartner.EvaluateBinormal(bStartingPara, UPDATE_PLANE, out _, out IwVector3d aBinormal);

                // Counter-clockwise angles about the normal, measured from the original edge's
                // binormal to the binormal of each side of the key edge; the side that turns
                // through the larger angle is counted as interior.
                double fAngle2 = pBinormal1.CCWPositiveAngleBetweenInDegrees(pNormal, pBinormal2);
                double fAngle2Reverse = pBinormal1.CCWPositiveAngleBetweenInDegrees(pNormal, aBinormal);

                double fAngle1 = pNormal.AngleBetweenInDegrees(pBinormal2);
                double fAngle1Reverse = pNormal.AngleBetweenInDegrees(aBinormal);

                IwFace? pFaceToErase = null, pFaceToAdd = null;

                // The face that wins this test gets +1 and the other gets -1, so a face found
                // interior along one edge and exterior along another can cancel out.
                if (fAngle2 > fAngle2Reverse)
                {
                    pFaceToErase = aSecondaryEdgeuse.Face;
                    pFaceToAdd = pSecondaryEdgeusePartner.Face;
                }
                else
                {
                    pFaceToErase = pSecondaryEdgeusePartner.Face;
                    pFaceToAdd = aSecondaryEdgeuse.Face;
                }

                if (pFaceToErase != null)
                {
                    // A face with no entry yet starts at +1 or -1; an existing entry is bumped by
                    // one in that direction.
                    if (faceToCountMap.ContainsKey(pFaceToErase))
                    {
                        int nValue = faceToCountMap[pFaceToErase];
                        faceToCountMap.Remove(pFaceToErase);
                        faceToCountMap.Add(pFaceToErase, nValue + 1);
                    }
                    else
                    {
                        faceToCountMap.Add(pFaceToErase, (int)1);
                    }
                }

                if (pFaceToAdd != null)
                {
                    if (faceToCountMap.ContainsKey(pFaceToAdd))
                    {
                        int nValue = faceToCountMap[pFaceToAdd];
                        faceToCountMap.Remove(pFaceToAdd);
                        faceToCountMap.Add(pFaceToAdd, nValue - 1);
                    }
                    else
                    {
                        faceToCountMap.Add(pFaceToAdd, (int)(-1));
                    }
                }

                continue;
            }

            //
            // Faces with non-positive counts are dropped
            //

            HashSet<IwFace> pInteriorFaces = [];
            // Only faces whose net count is strictly positive are kept; a face at zero, tied
            // between edges, is dropped.
            foreach (var (aHolder, nCount) in faceToCountMap)
            {
                if (nCount > 0)
                    pInteriorFaces.Add(aHolder);
            }

            //
            // Fetch faces from the total set of interior faces that are not on the safe faces list
            //

            HashSet<IwFace> pAdditionalInteriorFaces = [];
            // Faces reachable across a manifold edge that is not one of the mapped edges are
            // added, since such a neighbour lies on the same side of the overlap.
            foreach (IwFace pInteriorFace in pInteriorFaces)
            {
                foreach (var pMyEdgeuse in pInteriorFace.EnumerateUpwardEdgeuses())
                {
                    IwEdge pEdge = pMyEdgeuse.Edge;

                    if (!pEdge.IsManifold())
                        continue;

                    if (edgeToOrigEdgeMap.ContainsKey(pEdge))
                        continue;

                    IwFace? pTestFace = pMyEdgeuse.Radial.Face;
                    if (pTestFace == null)
                        continue;

                    if (pInteriorFaces.Contains(pTestFace))
                        continue;

                    // add test face to the set of additional interior faces
                    pAdditionalInteriorFaces.Add(pTestFace);
                }
            }

            foreach (var item in pAdditionalInteriorFaces)
            {
                pInteriorFaces.Add(item);
            }

            // Removals are collected first and applied after the loop, because the set cannot
            // change while it is being enumerated.
            List<IwFace> pFacesToRemove = new List<IwFace>();

            // A face stays only when each of its manifold, unmapped edges leads to another face in
            // the set; any face with such an edge running to a face outside the set is removed.
            foreach (var pFace in pInteriorFaces)
            {
                bool bFacesToRemove = false;

                foreach (var pMyEdgeuse in pFace.EnumerateUpwardEdgeuses())
                {
                    IwEdge pEdge = pMyEdgeuse.Edge;

                    if (!pEdge.IsManifold())
                        continue;

                    if (edgeToOrigEdgeMap.ContainsKey(pEdge))
                        continue;

                    IwEdgeuse? pRadialEdgeuse = pMyEdgeuse.Radial;
                    if (pRadialEdgeuse == null)
                        continue;

                    if (pInteriorFaces.Contains(pRadialEdgeuse.Face))
                        continue;

                    bFacesToRemove = true;
                    break;
                }

                if (bFacesToRemove)
                    pFacesToRemove.Add(pFace);
            }
            
            foreach (var bFacesToBeRemoved in pFacesToRemove)
            {
                pInteriorFaces.Remove(bFacesToBeRemoved);
            }

            foreach (var pInteriorFace in pInteriorFaces)
            {
                rInteriorFaces.Add(pInteriorFace);
            }
            return IwStatus.Success;
        }

        /// <summary>
        /// This function uses surface offsets from the edges in the
        /// edge to original edge mapping, to determine which faces
        /// are interior regions.  This function assumes that the
        /// face which is interior is completely enclosed by faces
        /// on all sides.  This function performs a flood-fill propagation
        /// to get all the interior facedes if there are several overlapping
        /// faces. Should use this function judiciously since it may give
        /// unexpected results when used on faces with high curvature in
        /// cylinders, cones, etc.
        /// </summary>
        /// <param name="edgeToOrigEdgeMap"></param>
        /// <param name="rInteriorFaces"></param>
        /// <returns></returns>
        public IwStatus FindInteriorFaces(
            Dictionary<IwEdge, IwEdge> edgeToOrigEdgeMap,
            List<IwFace> rInteriorFaces)
        {
            rInteriorFaces.Clear();

            List<IwFace> arSeedFaces = [];
            List<IwEdgeuse> arEdgeUses = [];

            // put all the seed faces into a list
            foreach (var (aKey, pictEdge) in edgeToOrigEdgeMap)
            {
                IwEdge pMergedEdge = pictEdge;

                // For each edge in map, find closest point to other edge
                // in map, eval binormal (newell) at that point and then 
                // find which edgeuse has the same binormal as the integral map
                // edge has. Seed faces are the opposite faces of those edgeuses.
                IwEdge pThisEdge = aKey;

                pMergedEdge.GetEdgeuses(arEdgeUses);

                pThisEdge.EvaluatePoint(0.5, out IwVector3d aCenterPoint);

                pMergedEdge.ClosestPoint(aCenterPoint,
                    out bool bPointProjects, out double tOnMergedEdge, out _);
                // When the midpoint of the key edge does not project onto the merged edge, that
                // entry adds no seed face.
                if (bPointProjects)
                {
                    // The binormal is taken from the first edgeuse of the merged edge; this needs
                    // GetEdgeuses to have filled at least one entry.
                    arEdgeUses[0].EvaluateBinormal(tOnMergedEdge, true, out _, out IwVector3d vBinormalPoint);
                    FindEdgeuseFromBiNormal(vBinormalPoint, pThisEdge, out var pEdgeUse);
                    if (pEdgeUse != null)
                        ArrayListUtils.AddUnique(arSeedFaces, pEdgeUse.Face);
                }
            }

            int arSeedFaceCount = arSeedFaces.Count;

            // perform a 'flood-fill'
            HashSet<IwFace> arFlood = [];
            List<IwFace> arExpanded = [];
            // Seeds are added to the result only once, even when several map entries point at the
            // same face.
            for (int i = 0; i < arSeedFaceCount; i++)
            {
                IwFace pFace = arSeedFaces[i];

                if (!arFlood.Contains(pFace))
                {
                    arFlood.Add(pFace);
                    arExpanded.Add(pFace);
                    rInteriorFaces.Add(pFace);
                }
            }

            List<IwEdgeuse> edgeuses = [];
            List<IwEdge> pEdgeList = [];
            // Depth-first flood fill using arExpanded as a stack. Mapped edges act as walls, so
            // the fill stops at the overlap boundary. If the region is not closed in by those
            // edges, the fill can spread across the whole connected shell.
            for (; ; )
            {
                if (arExpanded.Count == 0)
                    break;

                IwFace pExpandFace = arExpanded[^1];
                ArrayListUtils.RemoveLast(arExpanded);

                pExpandFace.GetEdges(pEdgeList);

                for (int i = pEdgeList.Count, j = 0; j < i; j++)
                {

                    IwEdge pEdge = pEdgeList[j];

                    // skip over edges in map
                    if (edgeToOrigEdgeMap.ContainsKey(pEdge))
                        continue;

                    pEdge.GetEdgeuses(edgeuses);
                    for (int di = edgeuses.Count, dj = 0; dj < di; dj++)
                    {
                        IwEdgeuse pEdgeUse = edgeuses[dj];
                        // The edgeuse on the face being expanded is skipped; every other face on
                        // the edge, not only a single radial partner, is added.
                        if (pEdgeUse.Face == pExpandFace)
                            continue;

                        IwFace pPartnerFace = pEdgeUse.Face;

                        if (!arFlood.Contains(pPartnerFace))
                        {
                            arFlood.Add(pPartnerFace);
                            arExpanded.Add(pPartnerFace);
                            rInteriorFaces.Add(pPartnerFace);
                        }
                    }
                }
            }

            return IwStatus.Success;
        }

        /// <summary>
        /// This function takes a list of edges, merges them to the brep,
        /// and fills a list with all the faces that are coincident with the
        /// input edges.  Coincident means the input edges are coincident with
        /// the edges of the coincident faces.
        /// </summary>
        /// <remarks>
        ///This function should not be called consecutively without
        ///checking the Status of the edge. IwEdge::Status == kIwEntityStatus_Invalid
        ///means that the edge is not valid and should not be used for consecutive 
        ///calls to this function.
        /// </remarks>
        /// <param name="Edges"></param>
        /// <param name="rCoinFaces"></param>
        /// <returns></returns>
        public IwStatus FindCoincidentFacesFromEdges(
            List<IwEdge> Edges,
            List<IwFace> rCoinFaces)
        {
            rCoinFaces.Clear();

            // EDGES : edges belong to mapped faces
            // CORESPONDING_INPUT_EDGES : edges merged to mapped edges.
            Dictionary<IwEdge, IwEdge> edgeToOrigEdgeMap = [];

            // The edge map filled by the merge is what FindInteriorFaces uses to find seeds and
            // walls; if the merge fails, nothing is searched.
            if (MergeCoincidentEdgeToBrep(Edges, edgeToOrigEdgeMap) != IwStatus.Success)
                return IwStatus.Error;


            if (FindInteriorFaces(edgeToOrigEdgeMap,
                rCoinFaces) != IwStatus.Success)
            {
                return IwStatus.Error;
            }

            return IwStatus.Success;
        }

        /// <summary>
        /// The write order must match ReadFields exactly: regions, infinite region, loops, faces,
        /// edges, vertices, cfaces, cedges, tolerance, then the composites flag.
        /// </summary>
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);

            // RegionList
            writer.WriteList(RegionList.Select(listNode => listNode).ToList<IwObject>(),
                ERefType.eOwner);

            // InfiniteRegion
            writer.WriteReference(m_pInfiniteRegion, ERefType.eSoft);

            // Loops
            writer.WriteList(EnumerateLoops().Select(loop => loop).ToList<IwObject>(),
                ERefType.eOwner);

            // Faces
            writer.WriteList(
                m_pFaceListHead.Select(f => f).ToList<IwObject>(), ERefType.eOwner);

            // Edges
            writer.WriteList(
                m_pEdgeListHead.Select(e => e).ToList<IwObject>(), ERefType.eOwner);

            // RDV
            writer.WriteList(
                m_pVertexListHead.Select(v => v).ToList<IwObject>(), ERefType.eOwner);

            // CFaces
            writer.WriteList(
                m_pCFaceListHead.Select(cf => cf).ToList<IwObject>(), ERefType.eOwner);

            // CEdges
            writer.WriteList(
                m_pCEdgeListHead.Select(ce => ce).ToList<IwObject>(), ERefType.eOwner);

            // Double
            writer.Write(m_dTol);

            // _bMakeComposites
            writer.Write(m_bMakeComposites);
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            // reset region list
            RegionList.ResetList();

            base.ReadFields(reader, in opts);

            // Regions
            reader.ReadList(this, _addRegion, ERefType.eOwner);

            // InfiniteRegion
            reader.ReadReference(this, _setInfiniteRegion);

            // Loops
            reader.ReadList(this, _addLoop, ERefType.eOwner);

            // Faces
            reader.ReadList(this, _addFace, ERefType.eOwner);

            // Edges
            reader.ReadList(this, _addEdge, ERefType.eOwner);

            // RDV
            reader.ReadList(this, _addVertex, ERefType.eOwner);

            // CFace
            reader.ReadList(this, _addCFace, ERefType.eOwner);

            // CEdge
            reader.ReadList(this, _addCEdge, ERefType.eOwner);

            // Double
            m_dTol = reader.ReadDouble();

            // Boolean
            m_bMakeComposites = reader.ReadBoolean();
        }

        public override SerializationType ObjectType() => SerializationType.eBrep;

        public override bool OnInitReferences()
        {
            if (!base.OnInitReferences())
                return false;

            // Loops are read into a temporary list only until references are resolved; it is
            // emptied once base initialisation succeeds.
            _tmpLoopListHead.Clear();

            return true;
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            IwBrep pBrep = new IwBrep();
            return pBrep.Init(reader, in opts);
        }

        /// <summary>
        /// Recalculates tolerances for the entire brep from scratch.
        /// This includes recalculating the brep tolerance, and tolerances
        /// for every edge, face, and vertex.
        /// </summary>
        public void RecalculateTolerances()
        {
            // Clamps a computed deviation to a floor of 1e-6 and otherwise pads it by 1e-10, so a
            // stored tolerance is never zero and never exactly equal to the measured gap. Example:
            // 0 becomes 1e-6, 2e-6 becomes 2.0000001e-6.
            static double AdjustTol(double tol) => tol < 1e-6 ? 1e-6 : tol + 1e-10;

            var edgeTolCache = new Dictionary<IwEdge, double>(EdgesCount());
            var faceTolCache = new Dictionary<IwFace, double>(FacesCount());
            double bTol = 0;

            // RECALCULATE VERTEX TOLERANCES
            foreach (var pVertex in EnumerateVertices())
            {
                double fMaxDist = 0.0;

                foreach (IwFace pFace in pVertex.EnumerateFaces())
                {
                    // Calculate distance to the face surface
                    double fDist = SurfaceAnalysis.DistanceToPoint(pFace.Surface, pVertex.Point);
                    fMaxDist = Math.Max(fMaxDist, fDist);

                    // Cache max distance
                    if (faceTolCache.TryGetValue(pFace, out double bCachedTol))
                    {
                        if (bCachedTol < fDist)
                            faceTolCache[pFace] = fDist;
                    }
                    else
                        faceTolCache.Add(pFace, fDist);
                }

                foreach (var pEdge in pVertex.EnumerateEdges())
                {
                    double fDist = CurveAnalysis.DistanceToPoint(pEdge.Curve, pVertex.Point);
                    fMaxDist = Math.Max(fMaxDist, fDist);

                    // Cache max distance
                    if (edgeTolCache.TryGetValue(pEdge, out double bCachedTol))
                    {
                        if (bCachedTol < fDist)
                            edgeTolCache[pEdge] = fDist;
                    }
                    else
                        edgeTolCache.Add(pEdge, fDist);
                }

                pVertex.SetTolerance(AdjustTol(fMaxDist));
            }

            // RECALCULATE FACE TOLERANCES
            foreach (IwFace pFace in EnumerateFaces())
            {
                double fMaxDist = 0.0;

                foreach (var pEdge in pFace.EnumerateEdges())
                {
                    // The edge tolerance is dropped to 1e-10 before the trim drop, so the old,
                    // possibly inflated value has no say in the distance measured here; the final
                    // value is written later from edgeTolCache.
                    pEdge.SetTolerance(1e-10);
                    pEdge.GetEdgeuseOfFace(pFace);

                    // Calculate distance between trim and edge
                    var aTrimCurves = new List<IwCurve>();
                    pFace.Surface.DropAndTrimCurve(
                        pFace.UVDomain,
                        pEdge.Curve,
                        pEdge.Interval,
                        1e-10,
                        out double fDist1,
                        out _,
                        aTrimCurves);

                    fMaxDist = Math.Max(fMaxDist, fDist1);

                    // Cache max distance
                    if (edgeTolCache.TryGetValue(pEdge, out double bCachedTol))
                    {
                        if (bCachedTol < fDist1)
                            edgeTolCache[pEdge] = fDist1;
                    }
                    else
                        edgeTolCache.Add(pEdge, fDist1);
                }

                // Cache max distance
                if (faceTolCache.TryGetValue(pFace, out double bFaceCachedTol))
                {
                    if (bFaceCachedTol < fMaxDist)
                        faceTolCache[pFace] = fMaxDist;
                }
                else
                    faceTolCache.Add(pFace, fMaxDist);

                // The brep tolerance is the largest face deviation only; vertex distances feed
                // vertex, edge and face values but never raise bTol directly.
                bTol = Math.Max(bTol, fMaxDist);
            }

            // Edge and face tolerances are applied only after both passes, so each entity gets the
            // largest deviation seen from any vertex or any face that touches it.
            foreach (var (pEdge, fDist) in edgeTolCache)
                pEdge.SetTolerance(AdjustTol(fDist));
            foreach (var (pFace, fDist) in faceTolCache)
                pFace.Tolerance = AdjustTol(fDist);

            SetBrepTolerance(AdjustTol(bTol));
        }

        /// <summary>
        /// Get a deep copy of this IwBrep.
        /// </summary>
        /// <remarks>
        /// A deep copy will also invoke MakeCopy() on all attached attributes.
        /// </remarks>
        /// <param name="copyAttributes">Whether to make copies of the attributes (default true)</param>
        /// <param name="optForwardMapping"><see cref="IwObject"/> from deep-copied object to mirrored objects as again <see cref="IwObject"/></param>
        /// <param name="optBackMapping"><see cref="IwObject"/> from mirrored objects to deep-copied objects, as again <see cref="IwObject"/></param>
        /// <returns>The deep copy.</returns>
        public IwBrep DeepCopy(
            bool copyAttributes = true,
            Dictionary<IwObject, IwObject>? optForwardMapping = null,
            Dictionary<IwObject, IwObject>? optBackMapping = null)
        {
            var copy = new IwBrep();
            DeepCopyInto(copy, copyAttributes, optForwardMapping, optBackMapping);
            return copy;
        }

        /// <summary>
        /// Deep copies this IwBrep into the target.
        /// </summary>
        /// <remarks>
        /// A deep copy will also invoke MakeCopy() on all attached attributes.
        /// </remarks>
        /// <param name="target">Target <see cref="IwBrep"/> to deep copy into</param>
        /// <param name="copyAttributes">Whether to make copies of the attributes (default true)</param>
        /// <param name="optForwardMapping"><see cref="IwObject"/> from deep-copied object to mirrored objects as again <see cref="IwObject"/></param>
        /// <param name="optBackMapping"><see cref="IwObject"/> from mirrored objects to deep-copied objects, as again <see cref="IwObject"/></param>
        private void DeepCopyInto(
            IwBrep target,
            bool copyAttributes = true,
            Dictionary<IwObject, IwObject>? optForwardMapping = null,
            Dictionary<IwObject, IwObject>? optBackMapping = null)
        {
            // A shared forward map is always used, even when the caller gave none, because the
            // later copy steps look up items copied earlier.
            var forwardMapping = optForwardMapping ?? new Dictionary<IwObject, IwObject>();
            target.m_dTol = m_dTol;

            //--Region--//
            target.RegionList.Clear();
            target.m_pInfiniteRegion = null;

            // Regions are copied first, then vertices, edges, cedges, faces and cfaces; later
            // kinds look up already-copied entities through forwardMapping.
            foreach (var pRegion in EnumerateRegions())
                DeepCopyImpl.CopyRegion(target, pRegion, copyAttributes, forwardMapping, optBackMapping);

            // Topology
            foreach (var pVertex in EnumerateVertices())
                DeepCopyImpl.CopyVertex(target, pVertex, copyAttributes, forwardMapping, optBackMapping);
            foreach (var pEdge in EnumerateEdges())
                DeepCopyImpl.CopyEdge(target, pEdge, copyAttributes, forwardMapping, optBackMapping);
            foreach (var pCEdge in EnumerateCEdges())
                DeepCopyImpl.CopyCEdge(target, pCEdge, copyAttributes, forwardMapping, optBackMapping);
            foreach (var pFace in EnumerateFaces())
                DeepCopyImpl.CopyFace(target, pFace, copyAttributes, forwardMapping, optBackMapping);
            foreach (var pCFace in EnumerateCFaces())
                DeepCopyImpl.CopyCFace(target, pCFace, copyAttributes, forwardMapping, optBackMapping);

            // Insert faceuses, which were holding off, since faces not capable to do so
            DeepCopyImpl.InsertFaceuses(this, forwardMapping);
            DeepCopyImpl.RegisterDeepCopy(this, target, copyAttributes, forwardMapping, optBackMapping);
        }

        /// <summary>
        /// Returns a reference to a brep cache object which holds a bunch of 
        /// commonly used computed values. This object uses a striped lock to support
        /// thread-safe read/write locking on disjoint sets of objects. It also uses
        /// a weak-referenced held on iw objects which prevent the use of circular 
        /// references or dependencies. This object is non-transient and will be
        /// automatically destroyed when not in use.
        /// </summary>
        /// <param name="createIfNotExist">Whether to create the cache if it doesn't exist.</param>
        /// <returns>Non-transient referenced pointer to brep cache</returns>
        public IwBrepCache? GetCache(bool createIfNotExist = true)
        {
            // The cache holder is fetched from the global registrar once and kept; later calls
            // reuse it, and createIfNotExist only controls whether the cache inside it is built.
            if (_cacheHolder == null)
            {
                _cacheHolder = GlobalCache.Instance()
                    .BrepCacheRegistrar
                    .GetCacheHolder(new BrepCacheBuilder(this));
            }
            return _cacheHolder.GetCache(createIfNotExist);
        }

        /// <summary>
        /// Clears the memory-cached computations of the brep held by the shared cache.
        /// </summary>
        public void ClearCache()
        {
            // Does nothing when no cache holder has been obtained yet.
            _cacheHolder?.ClearCache();
        }

        /// <summary>
        /// Clears the memory-cached computations on all entities in the brep. This clearing
        /// is done in a deep manner, so the computations properties of faces, edges, 
        /// cfaces, cedges, underlying geometries, shared cache, and also brep are cleared.
        /// This impacts all references to shared computed values because this (even shallow)
        /// operation unregisters shared cache for both the brep and its entities.
        /// </summary>
        public void DeepClearCache()
        {
            ClearCache();
            foreach (IwFace pFace in EnumerateFaces())
            {
                // Disposed faces and edges may still be listed, so they are skipped before their
                // geometry is touched.
                if (pFace.IsDisposed)
                    continue;
                if (pFace.Surface != null)
                {
                    pFace.Surface.ClearCache();
                    pFace.ClearTrimCache();
                }
                // cfaces don't have underlying surfaces
            }
            foreach (var pEdge in EnumerateEdges())
            {
                if (pEdge.IsDisposed)
                    continue;
                if (pEdge.Curve != null)
                    pEdge.Curve.ClearCache();
                // cedges don't have underlying curves
            }
        }

        private static Action<IwObject, IwObject> _addRegion =
            (brep, obj) => (brep as IwBrep)!.RegionList.PostInsert(obj as IwRegion);
        private static Action<IwObject, IwObject> _setInfiniteRegion =
            (brep, obj) => (brep as IwBrep)!.m_pInfiniteRegion = obj as IwRegion;
        /// <summary>
        /// Loops go into a temporary list rather than straight onto faces, because faces may not be
        /// read yet when the loop list is read.
        /// </summary>
        private static Action<IwObject, IwObject> _addLoop =
            (brep, obj) => (brep as IwBrep)!._tmpLoopListHead.Add(obj as IwLoop);
        private static Action<IwObject, IwObject> _addFace =
            (brep, obj) => (brep as IwBrep)!.m_pFaceListHead.PostInsert(obj as IwFace);
        private static Action<IwObject, IwObject> _addEdge =
            (brep, obj) => (brep as IwBrep)!.m_pEdgeListHead.PostInsert(obj as IwEdge);
        private static Action<IwObject, IwObject> _addVertex =
            (brep, obj) => (brep as IwBrep)!.m_pVertexListHead.PostInsert(obj as IwVertex);
        private static Action<IwObject, IwObject> _addCFace =
            (brep, obj) => (brep as IwBrep)!.m_pCFaceListHead.PostInsert(obj as IwCFace);
        private static Action<IwObject, IwObject> _addCEdge =
            (brep, obj) => (brep as IwBrep)!.m_pCEdgeListHead.PostInsert(obj as IwCEdge);

        /// <summary>
        /// Same clamp as the local helper inside RecalculateTolerances; keep the two in step, or
        /// tolerances from different paths will disagree for the same deviation.
        /// </summary>
        internal static double AdjustTolerance(double tol) => tol < 1e-6 ? 1e-6 : tol + 1e-10;

        /// <summary>
        /// Utility class for merging edges
        /// </summary>
        private static partial class EdgeGeometryMerge
        {
            /// <summary>
            /// Merges the geometry of the two edges.
            /// </summary>
            /// <param name="topologicalVertexToDelete"></param>
            /// <param name="edgeToDelete"></param>
            /// <param name="survivingEdge"></param>
            /// <param name="mergeOnlySameCurveTypes"></param>
            /// <returns>
            ///  True if successful, false otherwise.
            /// </returns>
            public static bool MergeGeometryOfEdges(
                IwVertex topologicalVertexToDelete,
                IwEdge edgeToDelete,
                IwEdge survivingEdge,
                bool mergeOnlySameCurveTypes = false)
            {
                // To avoid unnecessary deep copying, if the pEdgeToDelete and the
                // pSurvivingEdge use the same Curve, then we only have to adjust
                // the intervals so that they span both edges.
                if (edgeToDelete.Curve == survivingEdge.Curve)
                {
                    MergeIntervalsOnTheSameCurve(
                        topologicalVertexToDelete,
                        edgeToDelete,
                        survivingEdge);

                    return true;
                }

                // Try to create a new curve which exactly traverses the two other curves
                // and then adjust the intervals on that new curve to each edge.
                return MergeTwoDifferentCurves(
                    topologicalVertexToDelete,
                    edgeToDelete,
                    survivingEdge,
                    mergeOnlySameCurveTypes);
            }
        }
    }
}
