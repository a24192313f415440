/*
 * Relates the faces, edges and vertices of two polygonal bodies to each other through a pair of
 * inverse dictionaries, and repairs both bodies so that related pieces match.
 * IntersectInsertRelate puts the first body's face boxes in a spatial tree and passes each
 * overlapping face pair, with the shared box, to IIRFaces. MergeCoincidentFaces then takes each
 * unrelated edge of two coincident faces, classifies it as a line against both faces and merges
 * the two classifications. Merging relates matching edges and vertices. It also splits edges that
 * run through a vertex and combines vertices that lie too close together. Each combine is recorded
 * in a deleted-to-surviving vertex map, so later lookups reach the vertex that survived.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using Teltazo.SolidsSharp.BrepOperations;
using Teltazo.SolidsSharp.Core;
using static Teltazo.SolidsSharp.Core.IwTopology;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Polygon
{
    public partial class IwPolyIntersector
    {
        /// <summary>
        /// The body whose topology is passed as the first argument of Relate and
        /// RemoveRelationship, and whose objects are the keys of m_pBToO.
        /// </summary>
        internal readonly IwPolyBrep m_pBrep;
        /// <summary>
        /// The second body; its topology forms the keys of m_pOToB and is looked up with GetBrep.
        /// </summary>
        internal readonly IwPolyBrep m_pOther;
        /// <summary>
        /// Expands the box overlap in IntersectInsertRelate, and sets the lowest line tolerance
        /// MergeCoincidentFaces uses for an edge.
        /// </summary>
        internal double m_d3DApproximationTolerance;
        /// <summary>
        /// Maps an object of m_pBrep to its related object of m_pOther. Relate and
        /// RemoveRelationship always change this map and m_pOToB together, so each one stays the
        /// inverse of the other.
        /// </summary>
        private readonly Dictionary<object, object> m_pBToO = new Dictionary<object, object>();
        /// <summary>
        /// The inverse of m_pBToO: it maps an object of m_pOther back to its related object of
        /// m_pBrep.
        /// </summary>
        private readonly Dictionary<object, object> m_pOToB = new Dictionary<object, object>();

        /// <summary>
        /// Only stores the two bodies and the tolerance. The relation maps start empty, and later
        /// calls fill them.
        /// </summary>
        public IwPolyIntersector(IwPolyBrep pBrep, IwPolyBrep pOther, double d3DApproximationTolerance)
        {
            this.m_pBrep = pBrep;
            this.m_pOther = pOther;
            this.m_d3DApproximationTolerance = d3DApproximationTolerance;
        }

        /// <summary>
        /// Removes each face from its body and first unlinks or moves its relations. Without this,
        /// the maps would keep keys for deleted topology and the other body's edges would lose
        /// their partner.
        /// </summary>
        public void DeleteFaces(List<IwPolyFace> crFaces)
        {
            IwPolyBrep pPolyBrep;
            List<IwPolyEdge> sEdges = new List<IwPolyEdge>();
            for (int i = 0; i < crFaces.Count; i++)
            {
                IwPolyFace pFace = crFaces[i];
                // The face's own relation is dropped first; only a face of m_pBrep can have an
                // entry found through GetOther.
                IwPolyFace pOtherFace = (IwPolyFace)this.GetOther(pFace);
                if (pOtherFace != null)
                    RemoveRelationship(pFace, pOtherFace);
                pPolyBrep = pFace.PolyBrep;
                pFace.GetEdges(sEdges);
                for (int j = 0; j < sEdges.Count; j++)
                {
                    IwPolyEdge pE = sEdges[j];
                    IwPolyEdge pNoFaceRadial;
                    // When an edge is its own next edge at its start vertex, the code treats it as
                    // the only edge there. That vertex's relation is dropped, because no remaining
                    // edge will carry it.
                    if (pE.GetNextEdgeAtV() == pE)
                    {
                        IwPolyVertex pV1 = pE.StartVertex;
                        IwPolyVertex pV2 = (IwPolyVertex)GetOther(pV1);
                        if (pV2 != null)
                            RemoveRelationship(pV1, pV2);
                    }
                    // Picks the radial edge that will outlive this face: a radial that is the edge
                    // itself, or that lies on the same face, does not count.
                    pNoFaceRadial = pE.Radial;
                    if (pNoFaceRadial == pE)
                        pNoFaceRadial = null;
                    if ((pNoFaceRadial != null) && (pNoFaceRadial.PolyFace == pFace))
                        pNoFaceRadial = null;
                    // An edge related to the other body hands its relation to the surviving radial
                    // edge, so the counterpart edge stays related after the face goes. The Relate
                    // result is not checked here.
                    IwPolyEdge pOtherE = (IwPolyEdge)GetOther(pE);
                    if (pOtherE != null)
                    {
                        RemoveRelationship(pE, pOtherE);
                        if (pNoFaceRadial != null)
                            Relate(pNoFaceRadial, pOtherE);
                    }
                }
                // Deletion comes last, after all relation lookups on the face's edges are done; a
                // face with no body is skipped.
                pPolyBrep?.DeletePolyFace(pFace, false, true, true);
            }
        }

        //For faces only - for closed polyline edges we should be able to use the key sections, but for faces we cant.
        public void IntersectInsertRelate()
        {
            //Expand the bbox's of brep and other body
            IwExtent3d? optBBox1 = m_pBrep.CalculateBoundingBox();
            // Returns early if either body has no bounding box, or if the two body boxes do not
            // overlap. In both cases no face pair can meet.
            IwExtent3d? optBBox2 = m_pOther.CalculateBoundingBox();
            if (!optBBox1.HasValue || !optBBox2.HasValue)
                return;
            IwExtent3d sBBox1 = optBBox1.Value;
            IwExtent3d sBBox2 = optBBox2.Value;

            //Create a tree
            IwTree<IwPolyFace> sTree = new IwTree<IwPolyFace>(sBBox1);

            //iterate through faces in brep
            foreach (IwPolyFace pFace in this.m_pBrep.GetPolyFaces())
            {
                // Only faces of m_pBrep that have a box are put into the tree, which is built over
                // the first body's box. Faces without a box are never tested.
                IwExtent3d? optBBox = pFace.CalculateBoundingBox();
                if (optBBox.HasValue)
                    sTree.AddToSpatialTree(optBBox.Value, pFace);
            }

            IwExtent3d? optSection = sBBox1.Intersect(sBBox2);
            if (!optSection.HasValue)
                return;

            IwExtent3d sSection = optSection.Value;
            // The overlap of the two bodies is grown by the tolerance, so faces that only touch
            // within tolerance are still tested.
            IwExtent3d sSection2 = sSection.GetAbsoluteExpanded(this.m_d3DApproximationTolerance);

            //Iterate through faces in other
            foreach (IwPolyFace pFaceOther in this.m_pOther.GetPolyFaces())
            {
                // Faces of the other body that are null or disposed are skipped.
                if (pFaceOther == null || pFaceOther.IsDisposed)
                    continue;
                IwExtent3d? optOtherBBox = pFaceOther.CalculateBoundingBox();
                if (!optOtherBBox.HasValue)
                    continue;
                // sSection is reused to hold this face's box. A face whose box lies wholly outside
                // the grown overlap cannot meet the first body and is skipped.
                sSection = optOtherBBox.Value;
                if (sSection.AreDisjoint(sSection2))
                    continue;
                IwExtent3d sOtherBBox = optOtherBBox.Value;

                //Get faces overlapping with this one's BBox
                foreach (IwBoxedNode<IwPolyFace> Node in sTree.EnumerateOverlappingBoxedNodes(sOtherBBox))
                {
                    // The tree is queried with the face's own box, not the grown one. Faces of
                    // m_pBrep disposed since insertion are skipped.
                    IwPolyFace pFace = Node.m_pObject;
                    if (pFace == null || pFace.IsDisposed)
                        continue;
                    // The intersection of the two face boxes is handed to IIRFaces as the region
                    // to work in.
                    IwExtent3d? optSec = sOtherBBox.Intersect(Node.m_sBBox);

                    //IIRFace for each overlapping face
                    IIRFaces(pFace, pFaceOther, optSec.Value);
                }
            }
        }

        //---------------------------------------------
        // This table relates two topological objects
        // with each other.  Only pairs of objects of the
        // same solids type may be related.  The prime way
        // to do this is to pass in topology from two faces
        // that are intersecting.  Additionally, vertices
        // must be passed along from any successful topologies
        // that represent the edges crossed.
        //---------------------------------------------
        public bool Relate(object pBrepTopo, object pOtherTopo)
        {
            object pPreOther = GetOther(pBrepTopo);
            // A face already related to a different face cannot be re-related, and false is
            // returned without changing the maps. Edges and vertices do not get this check here.
            if ((pBrepTopo is IwPolyFace) && (pPreOther != null) && (pPreOther != pOtherTopo))
                return false;
            object pPreBrep = GetBrep(pOtherTopo);
            if ((pOtherTopo is IwPolyFace) && (pPreBrep != null) && (pPreBrep != pBrepTopo))
                return false;

            if (pBrepTopo is IwPolyVertex)
            {
                IwPolyVertex pOtherVertex = (IwPolyVertex)pOtherTopo;
                if (pOtherVertex == null)
                    return false;
                IwPolyVertex pOldRelatedVertex = (IwPolyVertex)GetOther(pBrepTopo);
                if (pOldRelatedVertex != null)// we are never expecting this to occur. something is wrong!
                    return (pOldRelatedVertex != pOtherVertex);

                // The tolerance is raised in both directions, so both vertices end with the larger
                // of the two tolerances.
                EqualizeTolerance((IwPolyVertex)pBrepTopo, pOtherVertex);
                EqualizeTolerance(pOtherVertex, (IwPolyVertex)pBrepTopo);
            }

            if (pBrepTopo is IwPolyEdge)
            {
                IwPolyEdge pOtherEdge = (IwPolyEdge)pOtherTopo;
                if (pOtherEdge == null)
                    return false;
                // An edge already present on either side returns true without any change, so the
                // Add calls below are never reached twice for the same edge.
                if (m_pBToO.ContainsKey(pBrepTopo) || m_pOToB.ContainsKey(pOtherTopo))
                    return true;
                // Both edges end with the larger tolerance. For example, 0.01 and 0.02 both become
                // 0.02 before the pair is stored.
                if (DoubleCompare.Less(((IwPolyEdge)pBrepTopo).Tolerance, pOtherEdge.Tolerance, 1e-10))
                    ((IwPolyEdge)pBrepTopo).SetTolerance(pOtherEdge.Tolerance, false);
                if (DoubleCompare.Less(pOtherEdge.Tolerance, ((IwPolyEdge)pBrepTopo).Tolerance, 1e-10))
                    pOtherEdge.SetTolerance(((IwPolyEdge)pBrepTopo).Tolerance, false);
            }
            // Dictionary.Add throws if the key exists, so each object may be stored at most once
            // per side.
            m_pBToO.Add(pBrepTopo, pOtherTopo);
            m_pOToB.Add(pOtherTopo, pBrepTopo);
            return true;
        }

        /// <summary>
        /// Lazily yields every related pair whose two sides are both of type T. For example, T =
        /// IwPolyEdge filters out the vertex and face pairs. The maps must not be changed while
        /// this is being iterated, or the dictionary enumerator throws.
        /// </summary>
        public IEnumerable<(T, T)> EnumerateCommonObjects<T>() where T : class
        {
            foreach ((object k, object v) in this.m_pBToO)
            {
                T t;
                T t2;
                if ((t = (k as T)) != null && (t2 = (v as T)) != null)
                    yield return (t, t2);
            }
        }

        public object GetOther(object pBrepEntity)
        {
            // Returns null for null input or for an object with no relation, so callers can cast
            // the result and test it for null.
            if (pBrepEntity == null || this.m_pBToO == null || !this.m_pBToO.ContainsKey(pBrepEntity))
                return null;
            return this.m_pBToO[pBrepEntity];
        }

        public object GetBrep(object pOtherEntity)
        {
            // The same as GetOther, but read from the other body's side.
            if (pOtherEntity == null || this.m_pOToB == null || !this.m_pOToB.ContainsKey(pOtherEntity))
                return null;
            return this.m_pOToB[pOtherEntity];
        }

        public void RemoveRelationship(IwAObject pBrepEntity, IwAObject pOtherEntity)
        {
            // Does nothing when either side is null, which lets callers pass an unrelated lookup
            // result directly. The two keys are removed independently and are not checked to be a
            // pair.
            if ((pBrepEntity != null) && (pOtherEntity != null))
            {
                m_pBToO.Remove(pBrepEntity);
                m_pOToB.Remove(pOtherEntity);
            }
        }

        /// <summary>
        /// Relates the edges of two coincident faces by classifying every unrelated edge of either
        /// face, inside the shared box, against both faces. After any change to the topology, the
        /// scan starts again.
        /// </summary>
        private void MergeCoincidentFaces(IwPolyFace pCFace, IwPolyFace pCOtherFace, double dTol)
        {
            // The pooled list goes back to the pool when the using block ends; sEdges is reused
            // for every edge fetch below.
            using (Obtevia.ObjectPool.CheckoutList<IwPolyEdge>(64, out List<IwPolyEdge> output, null))
            {
                List<IwPolyEdge> sEdges = output;
                // Faces whose boxes do not overlap, even after growing by dTol, are left
                // unchanged.
                IwExtent3d? faceIntersectionBox = GetFaceIntersectionBox(pCFace, pCOtherFace, dTol);
                if (!faceIntersectionBox.HasValue)
                    return;
                IwExtent3d sIntersectionBBox = faceIntersectionBox.Value;
                // The marker lasts for all passes, so an edge marked in an earlier pass is never
                // processed again after a restart.
                using (ITopologyMarker marker = IwTopology.GetMarker())
                {
                    int nCheck = 0;
                    // Because of ||, the second face is only scanned once a scan of the first face
                    // makes no change. The loop ends when both scans return false, and it throws
                    // after more than 1000 passes.
                    do
                    {
                        if (nCheck++ > 1000)
                            throw new IwComputationFailure("Infinite loop in IwPolyIntersector.MergeCoincidentFaces");
                    }
                    while (ProcessE(true, pCFace) || ProcessE(false, pCOtherFace));

                    // Returns true when a merge deleted topology or changed the face's edge count,
                    // because sEdges is then stale and the scan must start again. useOther is true
                    // when pFace belongs to m_pBrep.
                    bool ProcessE(bool useOther, IwPolyFace pFace)
                    {
                        // CPolyFace is used instead of the face whenever it is set, here and for
                        // both faces passed to the merge.
                        pFace = pFace.CPolyFace ?? pFace;
                        pFace.GetEdges(sEdges);
                        for (int i = 0; i < sEdges.Count; i++)
                        {
                            IwPolyEdge pE = sEdges[i];
                            if (marker.TryMark(pE))
                            {
                                // Edges that already have a counterpart on the other side are
                                // skipped; only unrelated edges are classified.
                                if (useOther && GetOther(pE) != null)
                                    continue;
                                if (!useOther && GetBrep(pE) != null)
                                    continue;
                                //We have an edge that is not related to another edge.
                                if (!pE.CalculateBoundingBox().AreDisjoint(sIntersectionBBox))
                                {
                                    // The line tolerance is never below the approximation
                                    // tolerance. For example, an edge tolerance of 1e-6 with an
                                    // approximation tolerance of 1e-4 gives 1e-4.
                                    double t = pE.Tolerance;
                                    if (t < m_d3DApproximationTolerance)
                                        t = m_d3DApproximationTolerance;
                                    pE.GetLine(out var linePnt, out var lineVec);
                                    int numEdges = sEdges.Count;
                                    // The edge is passed in its body's slot, so that side's
                                    // classification is taken from the edge itself and not
                                    // computed by the face.
                                    MergeLineSegOnFaces(pCFace.CPolyFace ?? pCFace, pCOtherFace.CPolyFace ?? pCOtherFace, t, linePnt, lineVec, useOther ? pE : null, !useOther ? pE : null, out var bDeleted);
                                    if (bDeleted)
                                        return true;
                                    (pFace.CPolyFace ?? pFace).GetEdges(sEdges);
                                    // Counting the edges before and after finds splits or merges
                                    // that did not report a deletion.
                                    if (sEdges.Count != numEdges)
                                        return true;
                                }
                            }
                        }
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the overlap of the first face's box, grown by dTol, with the second face's box.
        /// It returns null when either face has no box or when the boxes do not overlap.
        /// </summary>
        private static IwExtent3d? GetFaceIntersectionBox(IwPolyFace face, IwPolyFace faceOther, double dTol)
        {
            IwExtent3d? optBBox = face.CalculateBoundingBox();
            IwExtent3d? optBBox2 = faceOther.CalculateBoundingBox();
            if (!optBBox.HasValue || !optBBox2.HasValue)
                return null;
            IwExtent3d face1BBox = optBBox.Value;
            IwExtent3d face2BBox = optBBox2.Value;
            IwExtent3d pLinePBox = face1BBox.GetAbsoluteExpanded(dTol);
            return pLinePBox.Intersect(face2BBox);
        }

        /// <summary>
        /// Reconciles two classifications of the same line, one per face. It relates the edges and
        /// vertices that both classifications reach at the same interval, and sets
        /// rbDeletedTopology when vertices were combined or edges deleted.
        /// </summary>
        private void MergeLineSegClasses(IwLineSegClass rClass1, IwLineSegClass rClass2, IwPolyFace face1, IwPolyFace face2, out bool rbDeletedTopology)
        {
            //Follow the deleted-to-surviving map. Stop if the vertex was already visited
            IwPolyVertex processV(IwLineSegClass rClass, Dictionary<IwPolyVertex, IwPolyVertex> cp, IwPolyVertex pV)
            {
                // Follows the deleted-to-surviving map from pV to the vertex still alive,
                // replacing each deleted vertex in the classification along the way. For example,
                // with A→B and B→C, A becomes C. The marker stops the walk at any vertex already
                // seen, so a cycle cannot loop.
                using (ITopologyMarker mak = GetMarker())
                {
                    mak.Mark(pV);
                    while (cp.ContainsKey(pV))
                    {
                        IwPolyVertex del = pV;
                        pV = cp[pV];
                        if (!mak.TryMark(pV))
                            break;
                        rClass.ReplaceVertex(del, pV);
                    }
                    return pV;
                }
            };

            rbDeletedTopology = false;

            // The loop below reads rClass2.Intervals at every index of rClass1, so after this step
            // rClass2 must have at least as many intervals as rClass1.
            rClass1.Homogenize(rClass2);
            rClass1.CleanupAndValidate(rClass2);

            rClass1.ReCheckForEdgeCoincidences(face1);
            rClass2.ReCheckForEdgeCoincidences(face2);

            using (Obtevia.ObjectPool.CheckoutList<IwPolyEdge>(0, out List<IwPolyEdge> output, null))
            {
                List<IwPolyEdge> sEdges = output;
                using (Obtevia.ObjectPool.CheckoutList<IwPolyEdge>(0, out List<IwPolyEdge> output2, null))
                {
                    List<IwPolyEdge> sEdgesOther = output2;
                    // sEdges and sEdgesOther are filled with the edges the two classifications
                    // have in common on each side.
                    rClass1.MergeClassifications(rClass2, null, null, sEdges, sEdgesOther);

                    using (Obtevia.ObjectPool.CheckoutList<IwPolyEdge>(sEdges.Count, out List<IwPolyEdge> output3, null))
                    {
                        List<IwPolyEdge> sEdges2 = output3;
                        using (Obtevia.ObjectPool.CheckoutList<IwPolyEdge>(sEdgesOther.Count, out List<IwPolyEdge> output4, null))
                        {
                            List<IwPolyEdge> sEdgesOther2 = output4;
                            // The copies collect the edges to re-pair. The originals are iterated
                            // below while RemoveAndAdd appends to the copies, since a list cannot
                            // change under its own foreach.
                            sEdges2.AddRange(sEdges);
                            sEdgesOther2.AddRange(sEdgesOther);

                            //local
                            void RemoveAndAdd(List<IwPolyEdge> sEdges2, List<IwPolyEdge> sEdgesOther2, IwPolyEdge pE, IwPolyEdge pOtherE)
                            {
                                // Unlinks a related pair and queues both edges for re-pairing by
                                // geometry. Nothing happens if either edge is null.
                                if ((pE != null) && (pOtherE != null))
                                {
                                    RemoveRelationship(pE, pOtherE);
                                    ArrayListUtils.AddUnique(sEdges2, pE);
                                    ArrayListUtils.AddUnique(sEdgesOther2, pOtherE);
                                }
                            }

                            //Remove all relationships where we found common edges
                            foreach (IwPolyEdge pE in sEdges)
                            {
                                IwPolyEdge pNewE = pE;
                                IwPolyEdge pOtherNewE = (IwPolyEdge)GetOther(pNewE);
                                // When the edge itself is unrelated, its radial edge is tried,
                                // because the relation may sit on the radial.
                                if (pOtherNewE == null)
                                {
                                    pNewE = pNewE.Radial;
                                    if (pNewE != null)
                                        pOtherNewE = (IwPolyEdge)GetOther(pNewE);
                                }
                                RemoveAndAdd(sEdges2, sEdgesOther2, pNewE, pOtherNewE);
                            }
                            foreach (IwPolyEdge pE in sEdgesOther)
                            {
                                IwPolyEdge pNewE = pE;
                                IwPolyEdge pBrepNewE = (IwPolyEdge)GetBrep(pNewE);
                                if (pBrepNewE == null)
                                {
                                    pNewE = pNewE.Radial;
                                    if (pNewE != null)
                                        pBrepNewE = (IwPolyEdge)GetBrep(pNewE);
                                }
                                RemoveAndAdd(sEdges2, sEdgesOther2, pBrepNewE, pNewE);
                            }

                            // Re-pairs the queued edges by geometry. A pair is related when the
                            // first edge's midpoint drops within the summed tolerance of the other
                            // edge, and the endpoints match either in the same direction or
                            // reversed. For example, tolerances of 0.001 each give dTol 0.002.
                            foreach (IwPolyEdge pBrepE in sEdges2)
                            {
                                IwVector3d pMid = new IwVector3d();
                                pBrepE.EvaluatePoint(0.5, out pMid);

                                IwVector3d pEndPoint = pBrepE.EndPoint;
                                IwVector3d pStartPoint = pBrepE.StartPoint;
                                foreach (IwPolyEdge pOtherE in sEdgesOther2)
                                {
                                    pOtherE.DropPoint(pMid, out double dU, out double dDistance);
                                    double dTol = pOtherE.Tolerance + pBrepE.Tolerance;
                                    if (dDistance < dTol)
                                    {
                                        if ((pEndPoint.DistanceBetween(pOtherE.EndPoint) < dTol) && (pStartPoint.DistanceBetween(pOtherE.StartPoint) < dTol))
                                        {
                                            if (!(Relate(pBrepE, pOtherE)))
                                                IwAssert.Warning("Possible Problem Relating Edges");
                                        }
                                        else if ((pStartPoint.DistanceBetween(pOtherE.EndPoint) < dTol) && (pEndPoint.DistanceBetween(pOtherE.StartPoint) < dTol))
                                        {
                                            if (!(Relate(pBrepE, pOtherE)))
                                                IwAssert.Warning("Possible Problem Relating Edges");
                                        }
                                    }
                                }
                            }

                            // sDeletedEdges collects the edges removed while vertices are
                            // combined, and deletedToSurviving maps each combined vertex to the
                            // one that stayed.
                            using (Obtevia.ObjectPool.CheckoutList<IwPolyEdge>(rClass1.Intervals.Count, out List<IwPolyEdge> output5, null))
                            {
                                List<IwPolyEdge> sDeletedEdges = output5;
                                using (Obtevia.ObjectPool.CheckoutDictionary<IwPolyVertex, IwPolyVertex>(rClass1.Intervals.Count, out Dictionary<IwPolyVertex, IwPolyVertex> output6))
                                {
                                    var deletedToSurviving = output6;

                                    //local
                                    bool CheckAndRelate(IwPolyVertex pV1, IwPolyVertex pV2)
                                    {
                                        // Resolves both vertices to their surviving forms and
                                        // grows each tolerance to 1.3 times their gap. For
                                        // example, a gap of 0.01 gives 0.013. It then squeezes
                                        // nearby vertices and relates the pair if both still have
                                        // a List. It returns true if any edge has been deleted
                                        // during this merge so far.
                                        pV1 = processV(rClass1, deletedToSurviving, pV1);
                                        pV2 = processV(rClass2, deletedToSurviving, pV2);
                                        double dTol = pV1.Point.DistanceBetween(pV2.Point);
                                        dTol *= 1.3;
                                        if (DoubleCompare.Less(pV1.Tolerance, dTol, 1e-10))
                                            pV1.SetTolerance(dTol, false);
                                        if (DoubleCompare.Less(pV2.Tolerance, dTol, 1e-10))
                                            pV2.SetTolerance(dTol, false);
                                        CheckForSqueezeVertices(pV1, pV2, deletedToSurviving, sDeletedEdges);
                                        if (pV1.List != null && pV2.List != null)
                                            Relate(pV1, pV2);
                                        return sDeletedEdges.Count != 0;
                                    }

                                    // Set when the previous interval's end vertices were related;
                                    // the next interval's start vertices are then skipped.
                                    bool doubleVertex = false;
                                    IwLineSegInterval sInterval1;
                                    IwLineSegInterval sInterval2;
                                    for (int i = 0; i < rClass1.Intervals.Count; i++)
                                    {
                                        // Intervals of the two classifications are matched by
                                        // index.
                                        sInterval1 = rClass1.Intervals[i];
                                        sInterval2 = rClass2.Intervals[i];
                                        IwPolyVertex pBrepStart = null;
                                        IwPolyVertex pBrepEnd = null;

                                        if ((sInterval1.m_vStart.PointClass == IwPolyPointClassType.OnVertex) &&
                                            (sInterval2.m_vStart.PointClass == IwPolyPointClassType.OnVertex) && !doubleVertex)
                                        {
                                            IwPolyVertex pStartV = (IwPolyVertex)sInterval1.m_vStart.ObjectUsed;
                                            IwPolyVertex pStartOtherV = (IwPolyVertex)sInterval2.m_vStart.ObjectUsed;
                                            rbDeletedTopology = CheckAndRelate(pStartV, pStartOtherV);
                                            pBrepStart = pStartV;
                                        }
                                        if ((sInterval1.m_vMid.PointClass == IwPolyPointClassType.OnEdge) &&
                                            (sInterval2.m_vMid.PointClass == IwPolyPointClassType.OnEdge))
                                        {
                                            IwPolyEdge pMidE = (IwPolyEdge)sInterval1.m_vMid.ObjectUsed;
                                            IwPolyEdge pMidOtherE = (IwPolyEdge)sInterval2.m_vMid.ObjectUsed;
                                            // Mid edges that vertex combining has already deleted
                                            // are not related.
                                            if (!sDeletedEdges.Contains(pMidE))
                                                if (!sDeletedEdges.Contains(pMidOtherE))
                                                    if (!Relate(pMidE, pMidOtherE))
                                                        IwAssert.Message("Possible Problem Relating Edges");
                                        }
                                        if ((sInterval1.m_vEnd.PointClass == IwPolyPointClassType.OnVertex) &&
                                            (sInterval2.m_vEnd.PointClass == IwPolyPointClassType.OnVertex))
                                        {
                                            IwPolyVertex pEndV = (IwPolyVertex)sInterval1.m_vEnd.ObjectUsed;
                                            IwPolyVertex pEndOtherV = (IwPolyVertex)sInterval2.m_vEnd.ObjectUsed;
                                            rbDeletedTopology = CheckAndRelate(pEndV, pEndOtherV);
                                            pBrepEnd = pEndOtherV;
                                            doubleVertex = true;
                                        }
                                        else
                                            doubleVertex = false;
                                        // When an interval's two ends lie within their summed
                                        // tolerances of each other, the interval has collapsed,
                                        // and its ends are squeezed together.
                                        if ((pBrepStart != null) && (pBrepEnd != null))
                                        {
                                            IwVector3d pBrepStartPnt = pBrepStart.Point;
                                            IwVector3d pBrepEndPnt = pBrepEnd.Point;
                                            if (pBrepStartPnt.DistanceBetween(pBrepEndPnt) < pBrepStart.Tolerance + pBrepEnd.Tolerance)
                                            {
                                                CheckForSqueezeVertices(pBrepStart, pBrepEnd, deletedToSurviving, sDeletedEdges);
                                            }
                                        }
                                        // Any deletion or combined vertex so far marks the
                                        // topology as changed, so MergeCoincidentFaces starts its
                                        // scan again.
                                        if (sDeletedEdges.Count > 0 ||
                                            !deletedToSurviving.IsNullOrEmpty())
                                            rbDeletedTopology = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the first interval to say that the whole line lies on pEdge: start vertex,
        /// then the edge, then the end vertex, each with zero deviation. The interval is copied to
        /// a local and stored back at index 0.
        /// </summary>
        private static void SetEdgeClass(IwLineSegClass rClass, IwPolyEdge pEdge)
        {
            IwLineSegInterval sInterval = rClass.Intervals[0];
            sInterval.m_vStart.ObjectUsed = pEdge.StartVertex;
            sInterval.m_vStart.PointClass = IwPolyPointClassType.OnVertex;
            sInterval.m_vStart.Deviation = 0;
            sInterval.m_vMid.ObjectUsed = pEdge;
            sInterval.m_vMid.PointClass = IwPolyPointClassType.OnEdge;
            sInterval.m_vMid.Deviation = 0;
            sInterval.m_vEnd.ObjectUsed = pEdge.EndVertex;
            sInterval.m_vEnd.PointClass = IwPolyPointClassType.OnVertex;
            sInterval.m_vEnd.Deviation = 0;
            rClass.Intervals[0] = sInterval;
        }

        private void MergeLineSegOnFaces(IwPolyFace pFace, IwPolyFace pOtherFace, double dTolerance, IwVector3d crLinePnt, IwVector3d crLineVec,
            IwPolyEdge pBrepEdge, IwPolyEdge pOtherEdge, out bool rbDeletedTopology)
        {
            // The output is false when either face is null; no classification is made in that
            // case.
            rbDeletedTopology = false;
            if (pFace == null || pOtherFace == null)
                return;
            // Both classifications describe the same line with the same tolerance and 16
            // intervals, so MergeLineSegClasses can compare them interval by interval.
            using (IwLineSegClass pFaceClass = new IwLineSegClass(16/*m_numIntervals*/, crLinePnt, crLineVec, dTolerance))
            using (IwLineSegClass pOtherFaceClass = new IwLineSegClass(16/*m_numIntervals*/, crLinePnt, crLineVec, dTolerance))
            {
                //If the edges are defined, hit them manually
                if (pBrepEdge != null)
                    SetEdgeClass(pFaceClass, pBrepEdge);
                else
                    pFace.LineSegOnClassify(true, pFaceClass);

                // A known edge sets its side's classification directly; otherwise that face
                // classifies the line.
                if (pOtherEdge != null)
                    SetEdgeClass(pOtherFaceClass, pOtherEdge);
                else
                    pOtherFace.LineSegOnClassify(true, pOtherFaceClass);

                MergeLineSegClasses(pFaceClass, pOtherFaceClass, pFace, pOtherFace, out rbDeletedTopology);
            }
        }

        //Fix relations at a vertex. This is used when a vertex intersection etc has occurred 
        private void FixRelationsAtVertex(IwPolyVertex pVertex, IwPolyVertex pOtherVertex, out bool rbFixed)
        {
            // For each edge at pVertex, finds the edge of the other body between pOtherVertex and
            // the far vertex's counterpart. If such an edge exists and differs from the edge's
            // current partner, the relation moves to it. rbFixed is true if any relation moved.
            rbFixed = false;
            foreach (IwPolyEdge pE in pVertex.GetPolyEdges())
            {
                IwPolyVertex pOtherV = (pE.StartVertex == pVertex) ? pE.EndVertex : pE.StartVertex;
                IwPolyEdge pRelatedE = (IwPolyEdge)GetOther(pE);
                IwPolyVertex pRelatedVertex = pOtherVertex;
                // Edges whose far vertex has no counterpart are skipped.
                IwPolyVertex pRelatedOtherVertex = (IwPolyVertex)GetOther(pOtherV);
                if ((pRelatedOtherVertex == null) || (pRelatedVertex == null))
                    continue;
                //Does a new related edge exist between these now?
                pRelatedVertex.FindPolyEdgeOrFaceBetween(pRelatedOtherVertex, out var pFoundE, out var pFoundF, false);
                if ((pFoundE != null) && (pRelatedE != pFoundE))
                {
                    RemoveRelationship(pE, pRelatedE);
                    Relate(pE, pFoundE);
                    rbFixed = true;
                }
            }
        }

        // if this routine tells us the dVertex is close to ANOTHER vertex in the brep, we want to RELATE brep vertices and other vertices
        // Note that the force these be related using distance, we have gotten seriously degenerate pointclasses readily
        private void CheckForSqueezeVertices(IwPolyVertex pBrepVertex, IwPolyVertex pOtherVertex, Dictionary<IwPolyVertex, IwPolyVertex> deletedToSurviving, List<IwPolyEdge> rDeletedE)
        {
            // With true, takes the other-body vertex now related to pBrepVertex; with false, takes
            // the brep vertex related to pOtherVertex. If that partner is a different vertex, it
            // is unlinked. When it lies within 50 times the summed tolerances of the new partner
            // on its own side, the two are combined. For example, tolerances 0.001 and 0.001 allow
            // a distance of up to 0.1.
            void CombineAndFix(bool useOtherBrep)
            {
                double dTolerance;
                IwPolyVertex pNewBrepV = useOtherBrep ? pOtherVertex : pBrepVertex;
                IwPolyVertex pNewOtherV = useOtherBrep ? pBrepVertex : pOtherVertex;
                IwPolyVertex pOldOtherV = (IwPolyVertex)(useOtherBrep ? GetOther(pNewOtherV) : GetBrep(pNewOtherV));
                if (pOldOtherV == null || pOldOtherV == pNewOtherV)
                    return;
                if (useOtherBrep)
                {
                    RemoveRelationship(pNewOtherV, pOldOtherV);
                }
                else
                {
                    RemoveRelationship(pOldOtherV, pNewOtherV);
                }
                dTolerance = pOldOtherV.Tolerance + pNewBrepV.Tolerance;
                if (pOldOtherV.Point.DistanceBetween(pNewBrepV.Point) < (dTolerance * 50))
                {
                    CombineCoincidentVertices(useOtherBrep, pNewBrepV, pOldOtherV, out IwPolyVertex pDeletedV, out IwPolyVertex pSurvivingV, rDeletedE);
                    // The deletion is recorded so that later lookups through processV reach the
                    // surviving vertex.
                    if (pDeletedV != null && pSurvivingV != null)
                        deletedToSurviving.Add(pDeletedV, pSurvivingV);
                }
                // After a combine, relations of edges at the pair are moved to edges that now join
                // the matching vertices.
                FixRelationsAtVertex(pBrepVertex, pOtherVertex, out var bFixed);
            };
            // Relates two vertices that were found to coincide, squeezing out short edges and
            // nearby duplicate vertices on each body. It returns at once if the two are already
            // related to each other in both maps.
            IwPolyVertex pRelatedVertex = (IwPolyVertex)(GetOther(pBrepVertex));
            IwPolyVertex pRelatedOtherVertex = (IwPolyVertex)(GetBrep(pOtherVertex));
            // Both vertices end with the larger tolerance, and this happens before any split or
            // combine uses those tolerances.
            EqualizeTolerance(pBrepVertex, pOtherVertex);
            EqualizeTolerance(pOtherVertex, pBrepVertex);
            if (pRelatedVertex != null && pRelatedVertex == pOtherVertex)
                if (pRelatedOtherVertex != null && pRelatedOtherVertex == pBrepVertex)
                    return;
            // Each body is split and cleaned around its own vertex. false is the m_pBrep side and
            // true the m_pOther side.
            CheckAndSplitEdgesAroundVertex(false, pBrepVertex, deletedToSurviving, rDeletedE);
            CheckAndSplitEdgesAroundVertex(true, pOtherVertex, deletedToSurviving, rDeletedE);
            if (!deletedToSurviving.IsNullOrEmpty())
                FixRelationsAtVertex(pBrepVertex, pOtherVertex, out bool bFixed);
            CombineAndFix(true);
            CombineAndFix(false);
        }

        /// <summary>
        /// Repeats until no work is left. Each pass splits edges passing near the vertex, then
        /// collects the end vertices of starting edges shorter than the summed vertex tolerances.
        /// It combines the first candidate into pBrepVertex, so each pass removes at most one
        /// vertex. The topology changes after every combine, so the search is redone each time.
        /// </summary>
        private void CheckAndSplitEdgesAroundVertex(bool bUseOtherBrep, IwPolyVertex pBrepVertex, Dictionary<IwPolyVertex, IwPolyVertex> deletedToSurviving, List<IwPolyEdge> rDeletedE)
        {
            List<IwPolyVertex> newVertices;
            while (true)
            {
                SplitEdgesAroundVertex(bUseOtherBrep, pBrepVertex, out newVertices);
                if (!pBrepVertex.IsSingleVertexLoop())
                {
                    foreach (IwPolyEdge pEdge in pBrepVertex.EnumerateStartingEdges())
                    {
                        IwPolyVertex pVertex = pEdge.EndVertex;
                        double edgetol = pBrepVertex.Tolerance + pVertex.Tolerance;
                        double edgeLength = pEdge.Length();
                        if (edgeLength < edgetol)
                        {
                            // An edge shorter than its two vertices' summed tolerances marks its
                            // end vertex for combining with this vertex.
                            newVertices.Add(pVertex);
                        }
                    }
                }
                if (newVertices.Count <= 0)
                    break;
                CombineCoincidentVertices(bUseOtherBrep, pBrepVertex, newVertices[0], out IwPolyVertex pDeletedV, out IwPolyVertex pSurvivingV, rDeletedE);
                if (pDeletedV != null)
                {
                    if (!bUseOtherBrep)
                    {
                        // The deleted vertex belongs to the body named by bUseOtherBrep, so its
                        // relation is looked up from that side before it is dropped.
                        IwPolyVertex pOtherVertex = (IwPolyVertex)GetOther(pDeletedV);
                        if (pOtherVertex != null)
                            RemoveRelationship(pDeletedV, pOtherVertex);
                    }
                    else
                    {
                        IwPolyVertex pBrepVertex2 = (IwPolyVertex)GetBrep(pDeletedV);
                        if (pBrepVertex2 != null)
                            RemoveRelationship(pBrepVertex2, pDeletedV);
                    }
                    if (pSurvivingV != null)
                        deletedToSurviving.Add(pDeletedV, pSurvivingV);
                }
            }
        }

        /// <summary>
        /// Combines pBrepV into pVertex inside the chosen body. Every edge removed is recorded in
        /// rDeletedE and unlinked. Faces reported as complete are then squeezed if degenerate, and
        /// relations of squeezed edges pass to the surviving edges. pVertex is always reported as
        /// the survivor and pBrepV as the deleted vertex.
        /// </summary>
        private void CombineCoincidentVertices(bool useOtherBrep, IwPolyVertex pVertex, IwPolyVertex pBrepV, out IwPolyVertex rpDeletedV, out IwPolyVertex rpSurvivingV, List<IwPolyEdge> rDeletedE)
        {
            //need to be careful with size of edge when calling this function
            Teltazo.SolidsSharp.Polygon.IwPolyBrep pCurPolyBrep = useOtherBrep ? this.m_pOther : this.m_pBrep;
            // Chooses the lookup direction: objects of m_pOther are looked up with GetBrep, and
            // objects of m_pBrep with GetOther.
            Func<object, object> GetBrepOrOther = useOtherBrep ? new Func<object, object>(this.GetBrep) : this.GetOther;

            //Local
            void DeleteAndRelate(IwPolyEdge pDelEdge, IwPolyEdge pEdgeSurvive)
            {
                // A removed edge's relation passes to the surviving edge only when neither that
                // edge nor its radial is already related.
                rDeletedE.Add(pDelEdge);
                IwPolyEdge pOtherEdge = (IwPolyEdge)GetBrepOrOther(pDelEdge);
                if (pOtherEdge != null)
                {
                    // RemoveRelationship and Relate always take the m_pBrep object first, so the
                    // arguments are swapped when working on the other body.
                    RemoveRelationship(useOtherBrep ? pOtherEdge : pDelEdge, useOtherBrep ? pDelEdge : pOtherEdge);
                    if (pEdgeSurvive != null && GetBrepOrOther(pEdgeSurvive) == null && GetBrepOrOther(pEdgeSurvive.Radial) == null)
                        Relate(useOtherBrep ? pOtherEdge : pEdgeSurvive, useOtherBrep ? pEdgeSurvive : pOtherEdge);
                }
            }
            pCurPolyBrep.CombineCoincidentVertices(pVertex, pBrepV, true/*keep section orientations*/, false, out List<IwPolyEdge> rEdges, out HashSet<IwPolyFace> completeFaces);
            foreach (IwPolyEdge pE in rEdges)
            {
                if (pE != null)
                {
                    rDeletedE.Add(pE);
                    IwPolyEdge pOtherE = (IwPolyEdge)GetBrepOrOther(pE);
                    // An unrelated removed edge gives a null partner, and RemoveRelationship then
                    // does nothing.
                    RemoveRelationship(useOtherBrep ? pOtherE : pE, useOtherBrep ? pE : pOtherE);
                }
            }
            rpSurvivingV = pVertex;
            rpDeletedV = pBrepV;

            //Squeeze degenerate faces
            foreach (IwPolyFace pCheckFace in completeFaces)
            {
                // Faces are checked against the surviving vertex's tolerance.
                pCheckFace.PolyBrep.SqueezeFaceIfDegenerate(pCheckFace, pVertex.Tolerance, out var bDeleted, out var pBrepE0, out var pBrepE1, out var pOtherE0, out var pOtherE1);
                if (bDeleted)
                {
                    DeleteAndRelate(pBrepE0, pOtherE0);
                    DeleteAndRelate(pBrepE1, pOtherE1);
                }
            }
        }

        //Splitting Edges Around Vertex
        private void SplitEdgesAroundVertex(bool bUseOtherBrep, IwPolyVertex pVertex, out List<IwPolyVertex> rNewVertices)
        {
            //local
            void ValidateResult(IwPolyEdge pTestE, IwPolyEdge pRelatedEdge, IwPolyEdge pNewEdge, IwPolyEdge pNewEdge2)
            {
                //Check that the midpoints of the split edge and the edge of opposite side are same.
                if (((MidPointDistance(pNewEdge, pNewEdge2) > pTestE.Tolerance) ||
                    (MidPointDistance(pTestE, pRelatedEdge) > pTestE.Tolerance)))
                    IwAssert.Fails();
            };
            //local
            double MidPointDistance(IwPolyEdge edge, IwPolyEdge edgeOther)
            {
                // Measures how far apart two edges' midpoints are, at parameter 0.5.
                edge.EvaluatePoint(0.5, out IwVector3d pLineTPnt);
                edgeOther.EvaluatePoint(0.5, out IwVector3d pLineOtherTPnt);
                return pLineTPnt.DistanceBetween(pLineOtherTPnt);
            };


            // Splits neighbouring edges that pass close to pVertex without ending near it. Each
            // split is mirrored on the related edge of the other body. The new vertices are
            // returned so the caller can combine them with pVertex.
            rNewVertices = new List<IwPolyVertex>();

            // The pooled radial lists are sized by the vertex's valence.
            int numEdges = pVertex.GetValence();
            using (Obtevia.ObjectPool.CheckoutList<IwPolyEdge>(numEdges, out List<IwPolyEdge> output, null))
            {
                List<IwPolyEdge> sRadialEdges = output;
                using (Obtevia.ObjectPool.CheckoutList<IwPolyEdge>(numEdges, out List<IwPolyEdge> output2, null))
                {
                    List<IwPolyEdge> sRadialEdges2 = output2;
                    IwVector3d sVPnt = pVertex.Point;

                    foreach (IwPolyEdge pEdge in pVertex.EnumerateStartingEdges())
                    {
                        // Two neighbours of each starting edge are tested: the CCW edge, and the
                        // edge two CW steps away.
                        IwPolyEdge pTestE = pEdge.CCWPolyEdge;

                        //Local
                        void TrySplitAndRelate(IwPolyEdge pTestE, List<IwPolyVertex> newVertices)
                        {
                            // A split needs the vertex within half the summed tolerance of the
                            // edge, with the foot point farther than the full tolerance from both
                            // ends. For example, tolerances of 0.001 and 0.001 give dToll 0.002.
                            // The vertex must then be within 0.001 of the edge and more than 0.002
                            // from each endpoint.
                            pTestE.DropPoint(sVPnt, out double dU, out double dDistance);
                            double dToll = pVertex.Tolerance + pTestE.Tolerance;
                            if (dDistance > dToll / 2)
                                return;
                            pTestE.EvaluatePoint(dU, out var sNewPnt);
                            double dStartVec = sNewPnt.DistanceBetween(pTestE.StartPoint);
                            double dEndVec = sNewPnt.DistanceBetween(pTestE.EndPoint);
                            if ((dStartVec <= dToll) || (dEndVec <= dToll))
                                return;
                            IwPolyEdge pOtherE = null;
                            // The first radial that has a counterpart gives the other-body edge to
                            // be split at the same point.
                            pTestE.GetAllRadials(sRadialEdges);
                            foreach (IwPolyEdge pOtherE2 in sRadialEdges)
                            {
                                pOtherE = (bUseOtherBrep ? (IwPolyEdge)GetBrep(pOtherE2) :
                                    (IwPolyEdge)GetOther(pOtherE2));
                                if (pOtherE != null)
                                    break;
                            }
                            IwPolyFace pFace = pTestE.PolyFace;
                            IwAssert.NotNull(pFace);
                            pFace.MakeVertexSplitPolyEdge(pTestE, sNewPnt, out IwPolyEdge pNewEdge, out IwPolyVertex pNewVertex);
                            newVertices.Add(pNewVertex);
                            if (pOtherE != null)
                            {
                                pOtherE.GetAllRadials(sRadialEdges2);
                                // Relations among the old radials are cleared before the split
                                // edges are paired again.
                                foreach (IwPolyEdge pEdge2 in sRadialEdges)
                                {
                                    foreach (IwPolyEdge pOtherEdge2 in sRadialEdges2)
                                    {
                                        if (!bUseOtherBrep)
                                        {
                                            if (pOtherEdge2 == (IwPolyEdge)GetOther(pEdge2))
                                                RemoveRelationship(pEdge2, pOtherEdge2);
                                        }
                                        else
                                        {
                                            if (pOtherEdge2 == (IwPolyEdge)GetBrep(pEdge2))
                                                RemoveRelationship(pOtherEdge2, pEdge2);
                                        }
                                    }
                                }

                                IwPolyFace pOtherFace = pOtherE.PolyFace;
                                IwAssert.NotNull(pOtherFace);
                                pOtherFace.MakeVertexSplitPolyEdge(pOtherE, sNewPnt, out IwPolyEdge pNewOtherEdge, out IwPolyVertex pNewOtherVertex);
                                // After both splits, the halves are matched by midpoint. If the
                                // new other half lies nearer the test edge's midpoint, the two
                                // other halves are swapped, so that nearer halves are related.
                                if (MidPointDistance(pTestE, pOtherE) > MidPointDistance(pTestE, pNewOtherEdge))
                                {
                                    IwPolyEdge pE = pOtherE;
                                    pOtherE = pNewOtherEdge;
                                    pNewOtherEdge = pE;
                                }
                                if (!bUseOtherBrep)
                                {
                                    Relate(pTestE, pOtherE);
                                    Relate(pNewEdge, pNewOtherEdge);
                                    Relate(pNewVertex, pNewOtherVertex);
                                }
                                else
                                {
                                    Relate(pOtherE, pTestE);
                                    Relate(pNewOtherEdge, pNewEdge);
                                    Relate(pNewOtherVertex, pNewVertex);
                                }
                                // Asserts that each related pair of halves has midpoints within
                                // the test edge's tolerance.
                                ValidateResult(pTestE, pOtherE, pNewEdge, pNewOtherEdge);
                            }
                        }


                        if (pTestE != null)
                            TrySplitAndRelate(pTestE, rNewVertices);

                        pTestE = pEdge?.CWPolyEdge?.CWPolyEdge;
                        // The CW-of-CW edge is skipped when its length is about zero (1e-10 or
                        // less).
                        if ((pTestE != null) && pTestE.Length() > 1e-10)
                            TrySplitAndRelate(pTestE, rNewVertices);
                    }
                }
            }
        }

        /// <summary>
        /// Raises only the first vertex's tolerance to the second's. Callers that want both equal
        /// must call it twice with the arguments swapped.
        /// </summary>
        private static void EqualizeTolerance(IwPolyVertex pBrepVertex, IwPolyVertex pOtherVertex)
        {
            if (DoubleCompare.Less(pBrepVertex.Tolerance, pOtherVertex.Tolerance, 1e-10))
                pBrepVertex.SetTolerance(pOtherVertex.Tolerance, false);
        }

        /// <summary>
        /// Draws the first face in black and the second in blue for debug inspection.
        /// </summary>
        internal static void DrawFacePair(IwPolyFace pCFace, IwPolyFace pCOtherFace)
        {
            DebugGraphics.Instance.RegisterEventHandlers();
            Gfx.Erase();
            Gfx.Black();
            pCFace.Draw();
            Gfx.Blue();
            pCOtherFace.Draw();
            Gfx.Show();
        }
        /// <summary>
        /// Checks both bodies' pointers and then draws both.
        /// </summary>
        private void DrawBreps()
        {
            this.m_pBrep.ValidatePointers(false);
            this.m_pOther.ValidatePointers(false);
            Gfx.Erase();
            this.m_pBrep.Draw();
            Gfx.Draw(false);
            this.m_pOther.Draw();
            Gfx.Draw(false);
        }

        /// <summary>
        /// Draws the m_pBrep edge of every related edge pair in cyan.
        /// </summary>
        private void DrawRelatedObjects()
        {
            Gfx.Cyan();
            foreach ((IwPolyEdge pE, IwPolyEdge pOE) in this.EnumerateCommonObjects<IwPolyEdge>())
                pE.Draw();
        }

        /// <summary>
        /// Warns for each related pair whose types differ, for vertices farther apart than their
        /// summed tolerances, and for edges whose midpoints are farther apart than their summed
        /// tolerances.
        /// </summary>
        private void Validate()
        {
            foreach ((object k, object v) in this.m_pBToO)
            {
                object o0;
                object o1;
                if ((o0 = k) != null && (o1 = v) != null)
                {
                    if (o0.GetType() != o1.GetType())
                        IwAssert.Message("Possible Problem");
                    IwPolyVertex v0;
                    IwPolyVertex v1;
                    if ((v0 = o0 as IwPolyVertex) != null)
                    {
                        v1 = (IwPolyVertex)o1;
                        if (v0.Point.DistanceBetween(v1.Point) > (v0.Tolerance + v1.Tolerance))
                            IwAssert.Message("Possible Problem");
                    }
                    else
                    {
                        IwPolyEdge e0 = o0 as IwPolyEdge;
                        if (e0 != null)
                        {
                            IwPolyEdge e1 = (IwPolyEdge)o1;
                            e0.EvaluatePoint(0.5, out IwVector3d m0);
                            e1.EvaluatePoint(0.5, out IwVector3d m1);
                            if (m0.DistanceBetween(m1) > (e0.Tolerance + e1.Tolerance))
                                IwAssert.Message("Possible Problem");
                        }
                    }
                }
            }
        }

        private void FindRelatedEdges(IwPolyEdge pE1, IwPolyEdge pE2)
        {
            // Looks up each edge's counterpart, falling back to its radial edge when the edge
            // itself has no relation.
            IwPolyEdge pOtherE1 = (IwPolyEdge)GetOther(pE1) ?? ((IwPolyEdge)GetOther(pE1.Radial));
            IwPolyEdge pBrepE2 = (IwPolyEdge)GetBrep(pE2) ?? ((IwPolyEdge)GetBrep(pE2.Radial));
        }
    }
}
