/*
 * Computes a union, intersection, difference or merge of two polygonal solids, writing the result
 * into the first one. ManifoldBoolean first has the intersector split both solids along their
 * intersection and relate matching entities. It then sorts faces into keep and delete lists: faces
 * next to shared edges by radial sectoring and normal comparison, and the remaining connected face
 * groups by a ray cast against the other solid. Kept faces of the second solid are moved into the
 * first through MoveFace, which transfers vertices, glues edges to related ones and merges shells;
 * discarded faces of the first are deleted and its shells and regions rebuilt. One topology marker
 * ties the passes together: marked edges bound the flood fill in CollectFaces, and marked faces
 * are not classified again.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Teltazo.SolidsSharp.Core;
using static OblaVio.BrepAnalysis.PointClassification;
using OblaVio.PointHits;
using OblaVio.MathUtilities;
using Obtevia;

namespace Teltazo.SolidsSharp.Polygon;
/// <summary>
/// Each instance works on the one pair of solids given to its constructor and writes the result
/// into the first of them.
/// </summary>
public class IwPolyMerge
{
    /// <summary>
    /// Holds both solids (m_pBrep is the result target, m_pOther the second operand) and the
    /// relations between their matching vertices, edges and faces, which the merge reads and
    /// updates throughout.
    /// </summary>
    private readonly IwPolyIntersector m_vPI;
    /// <summary>
    /// When set, ManifoldBoolean returns right after the intersection is inserted, so the first
    /// solid is imprinted but not classified or trimmed.
    /// </summary>
    private bool m_bImprinting;

    /// <summary>
    /// Both solids must be non-null; the tolerance goes to the intersector unchanged.
    /// </summary>
    public IwPolyMerge(IwPolyBrep pBrep, IwPolyBrep pOtherBrep, double d3DApproximationTol)
    {
        IwAssert.NotNull(pBrep);
        IwAssert.NotNull(pOtherBrep);

        m_vPI = new IwPolyIntersector(pBrep, pOtherBrep, d3DApproximationTol);
    }

    /// <summary>
    /// sUDFaces and sDIFaces hold faces of the first solid to keep and to delete; sDDFaces holds
    /// faces of the second solid to move across, and sUIFaces those of the second that stay behind.
    /// sCollectedFaces is scratch space overwritten by every CollectFaces call, so it must be
    /// copied into a target list before the next call.
    /// </summary>
    public void ManifoldBoolean(IwPolyBooleanOperationType eOperation, out IwPolyBrep rpResult)
    {
        using var _1 = ObjectPool.CheckoutList<IwPolyFace>(capacity: 4, out var sUDFaces);
        using var _2 = ObjectPool.CheckoutList<IwPolyFace>(capacity: 4, out var sDDFaces);
        using var _3 = ObjectPool.CheckoutList<IwPolyFace>(capacity: 4, out var sDIFaces);
        using var _4 = ObjectPool.CheckoutList<IwPolyFace>(capacity: 4, out var sUIFaces);
        using var _5 = ObjectPool.CheckoutList<IwPolyFace>(capacity: 4, out var sCollectedFaces);

        // Both solids stay in edit scope until the method returns, covering intersection, face
        // moves and final cleanup.
        using var ps1 = new IwPolyBrep.EditScoper(m_vPI.m_pBrep, false);
        using var ps2 = new IwPolyBrep.EditScoper(m_vPI.m_pOther, false);
        m_vPI.IntersectInsertRelate();
        // Imprint mode stops here, before any face is classified or moved.
        if (m_bImprinting)
        {
            rpResult = m_vPI.m_pBrep;
            return;
        }

        using var marker = IwTopology.GetMarker();
        // Pairs of coincident edges from the intersection, keyed by the first solid's edge, with
        // the second solid's edge as value.
        var commonPolyEdges = m_vPI.EnumerateCommonObjects<IwPolyEdge>().ToDictionary(e => e.Item1, e => e.Item2);

        // Get the list of colinear edges.
        // Modify the Other and Brep edge topologies.
        foreach (var (pEdge, pOEdge) in commonPolyEdges)
        {
            // Mark the Other and Brep edges.
            MarkPolyEdge(pEdge, marker);
            MarkPolyEdge(pOEdge, marker);
        }

        // Every pair is marked before any face is collected. CollectFaces only crosses an edge it
        // can still mark, so each intersection edge becomes a wall and a collected group never
        // spans both sides of the intersection curve.
        foreach (var (pEdge, pOEdge) in commonPolyEdges)
        {
            // Get the two faces sectored along this edge
            // that are not on a common face and store them on separate lists.
            foreach (IwPolyEdge pE in pEdge.EnumerateAllRadials())
            {// For every radial edge of pEdge.
                IwPolyFace pFace = pE.PolyFace;
                // A face already collected or paired from an earlier edge is skipped, so each face
                // is sorted once.
                if (marker.IsMarked(pFace))
                {
                    continue;
                }

                // A non-null region means this face's direction lies in the sector between the
                // other edge's two faces, giving that face's region; a non-null coincident face
                // means the two faces overlap.
                var hm = RadialSectoring(pE, pOEdge);
                IwPolyRegion pRegion = hm.pRegion;
                IwPolyFace pCoincidentFace = hm.pCoincidentFace;
                if (pCoincidentFace == null)
                {// There is no coincident face on the other edge.
                    // Collect the laminar faces.
                    CollectFaces(pFace, marker, sCollectedFaces);
                    // The whole group reachable from pFace gets one verdict: union and difference
                    // keep a group with a null region and delete one inside a sector, intersection
                    // does the reverse, and merges keep everything.
                    List<IwPolyFace> pFaces = null;
                    switch (eOperation)
                    {
                        case IwPolyBooleanOperationType.Union:
                        case IwPolyBooleanOperationType.Difference:
                            pFaces = pRegion == null ? sUDFaces : sDIFaces;
                            break;
                        case IwPolyBooleanOperationType.Intersection:
                            pFaces = pRegion == null ? sDIFaces : sUDFaces;
                            break;
                        case IwPolyBooleanOperationType.Merge:
                        case IwPolyBooleanOperationType.PartialMerge:
                            pFaces = sUDFaces;
                            break;
                    }

                    pFaces?.AddRange(sCollectedFaces);
                    continue;
                }// There is a coincident face on the other edge.

                // A coincident face marked earlier leaves pFace unmarked here, so RayTrace
                // classifies it later unless another edge reaches it.
                if (marker.IsMarked(pCoincidentFace))
                {// Previously marked.
                    continue;
                }

                // Relate them before they are removed.
                m_vPI.Relate(pFace, pCoincidentFace);
                // Mark the face pairs so that there is no need to process them again.
                marker.Mark(pFace);
                marker.Mark(pCoincidentFace);

                // Only one copy of an overlapping pair survives. If normals agree (dot 1), union
                // and intersection keep the first solid's face, while opposing normals (dot −1)
                // drop it; a difference keeps it only with opposing normals. The second solid's
                // copy always goes to sUIFaces and is never moved.
                bool isOnSameSide = IsOnSameSide(pFace, pCoincidentFace);
                List<IwPolyFace> sFaces = null;
                switch (eOperation)
                {
                    case IwPolyBooleanOperationType.Union:
                    case IwPolyBooleanOperationType.Intersection:
                        sFaces = isOnSameSide ? sUDFaces : sDIFaces;
                        break;
                    case IwPolyBooleanOperationType.Difference:
                        sFaces = isOnSameSide ? sDIFaces : sUDFaces;
                        break;
                    case IwPolyBooleanOperationType.Merge:
                    case IwPolyBooleanOperationType.PartialMerge:
                        sFaces = sUDFaces;
                        break;
                }

                sFaces?.Add(pFace);
                sUIFaces.Add(pCoincidentFace);
            }

            // Same pass from the second solid's side, for faces around pOEdge not marked above.
            // Laminar groups go to sDDFaces (moved) or sUIFaces (left behind).
            foreach (IwPolyEdge pE in pOEdge.EnumerateAllRadials())
            {// For every radial edge of pOEdge.
                IwPolyFace pOFace = pE.PolyFace;
                if (marker.IsMarked(pOFace))
                {
                    continue;
                }

                var hm = RadialSectoring(pE, pEdge);
                IwPolyRegion pOORegion = hm.pRegion;
                IwPolyFace pOCoincidentFace = hm.pCoincidentFace;
                if (pOCoincidentFace == null)
                {// Collect laminar faces.
                    CollectFaces(pOFace, marker, sCollectedFaces);
                    List<IwPolyFace> pOFaces = null;
                    switch (eOperation)
                    {
                        case IwPolyBooleanOperationType.Union:
                            // Union moves groups with a null region; intersection and difference
                            // move the groups inside a sector.
                            pOFaces = pOORegion == null ? sDDFaces : sUIFaces;
                            break;
                        case IwPolyBooleanOperationType.Intersection:
                        case IwPolyBooleanOperationType.Difference:
                            pOFaces = pOORegion == null ? sUIFaces : sDDFaces;
                            break;
                        case IwPolyBooleanOperationType.Merge:
                        case IwPolyBooleanOperationType.PartialMerge:
                            pOFaces = sDDFaces;
                            break;
                    }

                    pOFaces?.AddRange(sCollectedFaces);
                    continue;
                }// There is a coincident face.

                // Have we seen it already?
                if (marker.IsMarked(pOCoincidentFace))
                {// Yes so skip it.
                    continue;
                }

                // Relate them before they are removed.
                m_vPI.Relate(pOCoincidentFace, pOFace);
                // Mark both faces so that there
                // is no need to process them again.
                marker.Mark(pOFace);
                marker.Mark(pOCoincidentFace);

                // Same rule as above with roles swapped: pOCoincidentFace belongs to the first
                // solid and pOFace to the second.
                bool isOnSameSide = IsOnSameSide(pOFace, pOCoincidentFace);
                List<IwPolyFace> sOFaces = null;
                switch (eOperation)
                {
                    case IwPolyBooleanOperationType.Union:
                    case IwPolyBooleanOperationType.Intersection:
                        sOFaces = isOnSameSide ? sUDFaces : sDIFaces;
                        break;
                    case IwPolyBooleanOperationType.Difference:
                        sOFaces = isOnSameSide ? sDIFaces : sUDFaces;
                        break;
                    case IwPolyBooleanOperationType.Merge:
                    case IwPolyBooleanOperationType.PartialMerge:
                        sOFaces = sUDFaces;
                        break;
                }

                sOFaces?.Add(pOCoincidentFace);
                sUIFaces.Add(pOFace);
            }
        }

        // Raytrace.
        RayTrace(m_vPI.m_pBrep, m_vPI.m_pOther, marker, eOperation, sCollectedFaces, sUDFaces, sDIFaces, false);
        // Passing otherBrep true lets a difference keep the second solid's groups that lie inside
        // the first.
        RayTrace(m_vPI.m_pOther, m_vPI.m_pBrep, marker, eOperation, sCollectedFaces, sDDFaces, sUIFaces, true);

        // Faces are moved only after all classification is done; a difference reverses each one
        // first.
        foreach (IwPolyFace pOFace in sDDFaces)
        {
            bool bReverseOrientation = eOperation == IwPolyBooleanOperationType.Difference;
            MoveFace(pOFace, bReverseOrientation);
        }

        // Vertices that are coincident because they pass through a coincident edge are not glued in MoveFace.
        // Glue them now.
        foreach (IwPolyVertex pVertex in m_vPI.m_pBrep.EnumerateVertices())
        {
            // Starting edges of one vertex that end at the same vertex are glued: the dictionary
            // keeps the first edge seen per end vertex, so with two edges v→w the second is glued
            // onto the first.
            List<IwPolyEdge> edges = pVertex.GetStartingPolyEdges();
            using var _ = ObjectPool.CheckoutDictionary<IwPolyVertex, IwPolyEdge>(commonPolyEdges.Count, out var vertexRematcher);
            foreach (IwPolyEdge pEdge in edges)
            {
                if (vertexRematcher.TryGetValue(pEdge.EndVertex, out var otherEdge))
                {
                    m_vPI.m_pBrep.GlueEdges(pEdge, otherEdge, IwOrientationType.SameOrientation, new List<IwPolyEdge>() { pEdge, otherEdge }, new List<IwPolyVertex>());
                }
                else
                {
                    vertexRematcher.Add(pEdge.EndVertex, pEdge);
                }
            }
        }

        // Only the first solid's discarded faces are deleted, after moves and gluing.
        m_vPI.DeleteFaces(sDIFaces);

        // Find region.
        marker.Reset();
        // Create new shells for each unmarked polyfaces
        foreach (IwPolyRegion pRegion in m_vPI.m_pBrep.GetPolyRegions())
        {
            bool isFirstShell = true;
            foreach (IwPolyShell pShell in pRegion.EnumerateShells())
            {
                pShell.GetPolyFaces(sUDFaces);
                // Each shell is split by connectivity: the group reachable from its first face
                // stays, and every other unmarked group is moved to a new shell.
                IwPolyFace pCollectingFace = sUDFaces[0];
                if (pCollectingFace != null && !marker.IsMarked(pCollectingFace))
                {
                    CollectFaces(pCollectingFace, marker, sCollectedFaces);
                }

                foreach (IwPolyFace pFace in sUDFaces.Skip(1))
                {
                    if (pFace == null)
                    {
                        continue;
                    }

                    // Unmarked.
                    if (!marker.IsMarked(pFace))
                    {
                        IwPolyRegion pNewRegion = pRegion;
                        if (isFirstShell)
                        {
                            // Create new region for the new group.
                            pNewRegion = new IwPolyRegion(m_vPI.m_pBrep);
                        }

                        // Create new shell for the unmarked polyfaces.
                        var pNewShell = new IwPolyShell(pNewRegion);
                        IwAssert.NotNull(pNewShell);
                        // Gather all polyfaces.
                        CollectFaces(pFace, marker, sCollectedFaces);
                        // Move unmarked PolyFaces to the new Shell.
                        for (int i = 0; i < sCollectedFaces.Count; i++)
                        {
                            pShell.FaceList.Remove(sCollectedFaces[i]);
                            pNewShell.FaceList.PostInsert(sCollectedFaces[i]);
                        }
                    }
                }
            }

            isFirstShell = false;
        }

        // Remove redundant edges that are coplanar on both sides.
        m_vPI.m_pBrep.RemoveCoPlanarEdges();
        m_vPI.m_pBrep.CreateShellsFromConnectedFaceGroups();
        m_vPI.m_pBrep.RemoveDegenerateFaces(45);

        rpResult = m_vPI.m_pBrep;

        // Normals count as the same side when their dot product is at least zero within 1e-10, so
        // perpendicular normals count as the same side.
        bool IsOnSameSide(IwPolyFace pOFace, IwPolyFace pCoincidentFace)
        {
            pCoincidentFace.GetNormal(false, false, out var n1);
            pOFace.GetNormal(false, false, out var n2);
            return DoubleCompare.GreaterOrEqual(n1.Dot(n2), 0, 1e-10);
        }
    }
    /// <summary>
    /// Moves one face of the second solid into the first: it joins a shell of the first, is
    /// optionally reversed, and its vertices are swapped for related or new ones. Each edge is then
    /// glued to its related edge or, failing that, the face's new shell is merged with its former
    /// radial's shell.
    /// </summary>
    public void MoveFace(IwPolyFace pOFace, bool bReverseOrientation)
    {
        using var _1 = ObjectPool.CheckoutList<IwPolyEdge>(capacity: 4, out var sORadials);
        using var _2 = ObjectPool.CheckoutList<IwPolyEdge>(capacity: 4, out var sOEdges);

        var pBrep = m_vPI.m_pBrep;

        // Detach
        var (pShell, pOldShell) = GetAttachedShells(pOFace, pBrep);
        // Equal shells mean the face already sits in the target shell, so nothing is moved.
        if (pOldShell == pShell)
        {
            return;
        }

        if (bReverseOrientation)
        {
            pOFace.ReverseOrientation();
        }

        foreach (IwPolyLoop pOLoop in pOFace.EnumerateLoops())
        {
            pOLoop.GetPolyEdges(sOEdges);
            // Move vertices and collect radials of vertices.
            MoveVertices(sOEdges, sORadials);

            // sORadials comes back index for index with sOEdges, holding each edge's radial from
            // before MoveVertices made the edge lamina.
            for (int i = 0; i < sOEdges.Count; i++)
            {
                var pOEdge = sOEdges[i];
                var pORadialE = sORadials[i];
                // A live related edge in the first solid is glued; otherwise the former radial may
                // still link the face to a shell of the first solid.
                var pEdge = (IwPolyEdge)m_vPI.GetBrep(pOEdge);
                pEdge = RelateEdges(pOEdge, pORadialE, pEdge);
                // Glue or create the wire-gap.
                if (pEdge != null && !pEdge.IsDisposed)
                {
                    GlueEdgesInternal(pEdge, pOEdge);
                }
                else if (pORadialE != null)
                {
                    // Relate edges
                    m_vPI.Relate(pOEdge, pORadialE);
                    if (!pORadialE.IsWire())
                    {
                        IwPolyShell pShell2 = pORadialE.PolyFace.PolyShell;
                        if (pShell2.PolyRegion.PolyBrep == pBrep && pShell2 != pShell)
                        {
                            // Join the shells.
                            if (pShell2.FaceList.Count > pShell.FaceList.Count)
                            {
                                var pAux = pShell2;
                                pShell2 = pShell;
                                pShell = pAux;
                            }

                            IwPolyBrep.MergeShells(pShell, pShell2);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// ManifoldBoolean reads this flag once, so it must be set before that call.
    /// </summary>
    public void SetImprinting(bool bImprinting)
    {
        m_bImprinting = bImprinting;
    }

    /// <summary>
    /// Returns true when the face point lies outside toBrep: either the ray along the face normal
    /// misses toBrep, or the hit face's normal is 90 degrees or more from the ray (cos ≤ 0, e.g. −1
    /// when entering head-on). A hit face whose normal points along the ray (cos &gt; 0) means the
    /// ray was leaving, so the point is inside.
    /// </summary>
    private static bool RayTraceNullRegionFromFace(IwPolyFace fromFace, IwPolyBrep toBrep)
    {
        var point = fromFace.GetPoint();
        var normal = fromFace.GetNormal();
        var hit = toBrep.IsHitByRay(point, normal, fromFace.Tolerance, false);
        if (hit == null)
        {
            //No ray hit the toBrep, so point is in fromBrep
            return true;
        }

        var faceHit = hit.Value.HitFace;
        var nFaceHit = faceHit.GetNormal();
        var cosAngle = normal.Dot(nFaceHit);
        return cosAngle <= 0;
    }
    /// <summary>
    /// Sorts faces of fromBrep not marked by the edge pass. One ray decides each connected group,
    /// because CollectFaces marks the whole group before the loop reaches its other faces.
    /// </summary>
    private static void RayTrace(
        IwPolyBrep fromBrep,
        IwPolyBrep toBrep,
        Core.IwTopology.ITopologyMarker marker,
        IwPolyBooleanOperationType eOperation,
        List<IwPolyFace> sCollectedFaces,
        List<IwPolyFace> sKeepFaces,
        List<IwPolyFace> sDelFaces,
        bool otherBrep
        )
    {
        if (fromBrep.EnumerateFaces().All(face => marker.IsMarked(face)))
        {// Every face in fromBrep has been already classified.
            return;
        }
        // For two flat solids no ray is cast, and every remaining group counts as outside.
        bool isPlanar = fromBrep.Is2DPolyBrep && toBrep.Is2DPolyBrep;
        foreach (IwPolyFace pFace in fromBrep.EnumerateFaces())
        {// For every face of fromBrep.
            if (marker.IsMarked(pFace))
            {
                continue;
            }

            // Merges keep faces one by one without collecting, so these faces stay unmarked.
            if (eOperation == IwPolyBooleanOperationType.PartialMerge || eOperation == IwPolyBooleanOperationType.Merge)
            {
                // No raycast needed.
                sKeepFaces.Add(pFace);
                continue;
            }

            bool isNullRegion = isPlanar || RayTraceNullRegionFromFace(pFace, toBrep);
            // Collect contiguous faces and mark them.
            CollectFaces(pFace, marker, sCollectedFaces);
            List<IwPolyFace> faces = null;
            switch (eOperation)
            {
                case IwPolyBooleanOperationType.Union:  //Faces classified "Out"
                    faces = isNullRegion ? sKeepFaces : sDelFaces;
                    break;
                case IwPolyBooleanOperationType.Difference://Faces from brep "Out"
                    // The first solid (otherBrep false) keeps outside groups and the second (true)
                    // keeps inside ones; e.g. otherBrep true with isNullRegion false gives true !=
                    // false, so the group is kept.
                    if (otherBrep != isNullRegion)
                        faces = sKeepFaces;
                    else
                        faces = sDelFaces;
                    break;
                case IwPolyBooleanOperationType.Intersection://Faces from brep "In",  Schnitt
                    faces = isNullRegion ? sDelFaces : sKeepFaces;
                    break;
                case IwPolyBooleanOperationType.Merge://Faces are kept
                case IwPolyBooleanOperationType.PartialMerge:
                    faces = sKeepFaces;
                    break;
            }

            faces?.AddRange(sCollectedFaces);
        }
    }

    /// <summary>
    /// Marks every edge the radial enumeration returns for pE, so CollectFaces cannot cross there.
    /// </summary>
    private static void MarkPolyEdge(IwPolyEdge pE, Core.IwTopology.ITopologyMarker marker)
    {
        foreach (var pıE in pE.EnumerateAllRadials())
        {
            marker.Mark(pıE);
        }
    }

    /// <summary>
    /// Depth-first flood fill over faces sharing edges. The list is cleared first, so a start face
    /// already marked yields an empty list. A neighbour is reached only through an edge whose
    /// TryMark succeeds, so edges marked earlier act as walls; a face is added only when its own
    /// TryMark succeeds, so it is listed once.
    /// </summary>
    private static void CollectFaces(IwPolyFace faceInitial, Core.IwTopology.ITopologyMarker marker, List<IwPolyFace> collectedFaces)
    {
        var stackFaces = new Stack<IwPolyFace>();
        collectedFaces.Clear();
        if (marker.IsMarked(faceInitial))
        {
            return;
        }

        stackFaces.Push(faceInitial);
        while (stackFaces.Count > 0)
        {
            var pF = stackFaces.Pop();
            if (marker.TryMark(pF))
            {
                collectedFaces.Add(pF);
                foreach (var pE in pF.EnumerateEdges())
                {
                    foreach (var pıE in pE.EnumerateAllRadials())
                    {
                        if (!marker.TryMark(pıE))
                        {
                            continue;
                        }

                        // Radial edges without a face are skipped.
                        var pıF = pıE.PolyFace;
                        if (pıF != null && !marker.IsMarked(pıF))
                        {
                            stackFaces.Push(pıF);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Compares the direction of pEdgeToClassify with the two faces meeting at edgeSec, using each
    /// edge's curvature direction. A face within 2 degrees that IsCoincident confirms is returned
    /// as coincident. Otherwise, if the direction lies in the sector from edgeSec's face to its
    /// radial's face about the reversed tangent, edgeSec's face region is returned; e.g. 1.5
    /// degrees from edgeSec's face, confirmed, gives (null, that face).
    /// </summary>
    private static (IwPolyRegion pRegion, IwPolyFace pCoincidentFace) RadialSectoring(IwPolyEdge pEdgeToClassify, IwPolyEdge edgeSec)
    {
        IwPolyFace pCoincidentFace = null;
        edgeSec.GetTangentAndCurvatureDir(out var tangSec, out var rvNFirst);
        pEdgeToClassify.GetTangentAndCurvatureDir(out _, out var rvN1_ToClassify);
        // A lamina edge has a single face, so there is no sector; the region is always null and
        // only coincidence is tested.
        if (edgeSec.IsLamina())
        {
            //no radial edge
            if (Math.Abs(rvN1_ToClassify.AngleBetweenInDegrees(rvNFirst)) < 2.0)
            {
                if (IsCoincident(edgeSec.PolyFace))
                {
                    pCoincidentFace = edgeSec.PolyFace;
                }
            }

            return (null, pCoincidentFace);
        }

        var radial = edgeSec.Radial;

        radial.GetTangentAndCurvatureDir(out _, out var rvNeighbor);
        if (rvNFirst.IsZeroVector(1e-10) || rvNeighbor.IsZeroVector(1e-10) ||
            rvN1_ToClassify.IsZeroVector(1e-10))
        {
            // A zero direction is only reported; the angle tests still run on it.
            IwAssert.Message("Bad Vector");
        }

        var angleEdgeSec = rvN1_ToClassify.AngleBetweenInDegrees(rvNFirst);
        var angleRadial = rvN1_ToClassify.AngleBetweenInDegrees(rvNeighbor);
        // edgeSec's own face is tested before its radial's face, so it wins when both pass.
        if (angleEdgeSec < 2.0 && IsCoincident(edgeSec.PolyFace))
        {
            pCoincidentFace = edgeSec.PolyFace;
        }
        else if (angleRadial < 2.0 && IsCoincident(radial.PolyFace))
        {
            pCoincidentFace = radial.PolyFace;
        }
        else if (rvN1_ToClassify.IsInsideSector(rvNFirst, -tangSec, rvNeighbor))
        {
            return (edgeSec.PolyFace.PolyShell.PolyRegion, pCoincidentFace);
        }

        return (null, pCoincidentFace);

        // The tolerance is the sum of both faces' tolerances, and the result is the flag
        // CoincidenceCheck sets through its out parameter, not its return value.
        bool IsCoincident(IwPolyFace pCoincidentFace)
        {
            pEdgeToClassify.PolyFace.CoincidenceCheck(pCoincidentFace, pCoincidentFace.Tolerance + pEdgeToClassify.PolyFace.Tolerance, out var reverse);
            return reverse;
        }
    }

    #region FromMerge

    /// <summary>
    /// Picks the shell of the first solid that pOFace should join and moves pOFace there. An edge
    /// whose related edge, direct or via its radial, is live decides at once. Failing that, a
    /// radial that is neither lamina nor wire and lies in pBrep supplies the shell, though a later
    /// edge with a live related edge still overrides it. An emptied old shell is disposed, and so
    /// is its region once it has no shells.
    /// </summary>
    private (IwPolyShell, IwPolyShell) GetAttachedShells(IwPolyFace pOFace, IwPolyBrep pBrep)
    {
        // Detach.
        IwPolyShell pShell = null;
        foreach (IwPolyEdge pOEdge in pOFace.EnumerateEdges())
        {
            IwPolyEdge pORadialE = pOEdge.Radial;
            var pEdge = (IwPolyEdge)m_vPI.GetBrep(pOEdge);
            if (pEdge == null && pORadialE != null)
            {
                pEdge = (IwPolyEdge)m_vPI.GetBrep(pORadialE);
            }

            if (pEdge != null && !pEdge.IsDisposed)
            {
                pShell = pEdge.PolyFace.PolyShell;
                break;
            }

            if (pShell == null && pORadialE != null && !pORadialE.IsLamina() && !pORadialE.IsWire())
            {
                var shell = pORadialE.PolyFace.PolyShell;
                if (shell.PolyRegion.PolyBrep == pBrep)
                {
                    pShell = shell;
                }
            }
        }

        var pOldShell = pOFace.PolyShell;
        if (pOldShell == pShell)
        {
            return (pShell, pShell);
        }

        pOldShell.FaceList.Remove(pOFace);
        if (pOldShell.FaceList.Count == 0)
        {
            var pOldIwPolyRegion = pOldShell.PolyRegion;
            pOldShell.Dispose();
            if (pOldIwPolyRegion.ShellList.Count == 0)
            {
                pOldIwPolyRegion.Dispose();
            }
        }

        if (pShell != null)
        {//Merge in single shell
            pShell.FaceList.PostInsert(pOFace);
        }
        else
        {// Create a shell for the moved laminar face.
            // With no shell found, a temporary face is built only to obtain its shell in pBrep; it
            // is disposed once pOFace is inserted.
            var pFace = new IwPolyFace(1e-10, pBrep);
            pShell = pFace.PolyShell;
            pShell.FaceList.PostInsert(pOFace);
            pFace.Dispose();
        }

        return (pShell, pOldShell);
    }

    /// <summary>
    /// For each edge in order, records its radial, then detaches the edge from its start vertex and
    /// makes it lamina. The edge is reattached to the related vertex of the first solid, which is
    /// created and related when there is none. The radial must be read before MakeLamina.
    /// </summary>
    private void MoveVertices(List<IwPolyEdge> sOEdges, List<IwPolyEdge> sORadials)
    {
        // store all vertices topology and all radials on arrays.
        using var ps = ObjectPool.CheckoutList<IwPolyVertex>(capacity: 8, out var sVertices);
        sORadials.Clear();
        foreach (var pOEdge in sOEdges)
        {
            var pORadialE = pOEdge.Radial;
            sORadials.Add(pORadialE);
            var pOSVertex = pOEdge.StartVertex;
            // Detach PolyVertices that extend to Faces from other side
            pOSVertex.RemovePolyEdge(pOEdge);
            pOEdge.MakeLamina();
            // Transfer non-shared vertex from other topology.
            var sVertex = (IwPolyVertex)m_vPI.GetBrep(pOSVertex);
            if (sVertex == null)
            {// Create the vertex
                sVertex = new IwPolyVertex(pOSVertex.Point, pOSVertex.Tolerance);
                m_vPI.m_pBrep.VertexListHead.PostInsert(sVertex);
                sVertex.UserIndex1 = pOSVertex.UserIndex1;
                m_vPI.Relate(sVertex, pOSVertex);
                pOSVertex.CopyNotification(sVertex);// Notify copying.
            }
            else if (sVertex.Point.DistanceBetween(pOSVertex.Point) > Math.Min(sVertex.Tolerance, pOSVertex.Tolerance))
            {
                // queue them up because it isn't safe to try and test for merged faces
                // before we're done moving all of the faces.
                sVertices.Add(sVertex);
            }

            // Vertex exists - add the PolyEdge to the PolyVertex
            sVertex.AddPolyEdge(pOEdge);
        }

        foreach (var sVertex in sVertices)
        {
            sVertex.UpdateMovedVertex(false);
        }
    }

    /// <summary>
    /// With a radial present, the first solid's related edge is re-related from pOEdge to that
    /// radial; with no related edge, the radial's related edge is looked up instead. Returns null
    /// when neither exists.
    /// </summary>
    private IwPolyEdge RelateEdges(IwPolyEdge pOEdge, IwPolyEdge pORadialE, IwPolyEdge pEdge)
    {
        if (pORadialE != null)
        {
            if (pEdge != null)
            {
                m_vPI.RemoveRelationship(pEdge, pOEdge);
                m_vPI.Relate(pEdge, pORadialE);
            }
            else
            {
                pEdge = (IwPolyEdge)m_vPI.GetBrep(pORadialE);
            }
        }

        return pEdge;
    }

    /// <summary>
    /// The coincidence test uses the sum of both tolerances and supplies the gluing orientation; a
    /// failed test is only reported. Each vertex GlueEdges returns in sDVertices then loses its
    /// relation to a vertex of the second solid.
    /// </summary>
    private void GlueEdgesInternal(IwPolyEdge pEdge, IwPolyEdge pOEdge)
    {
        double vOETol = pOEdge.Tolerance + pEdge.Tolerance;
        if (!pEdge.IsCoincidentWith(vOETol, pOEdge, out var orientationType, out var angles))
        {
            IwAssert.Message("Possible Problem");
        }

        using var ps = ObjectPool.CheckoutList<IwPolyVertex>(capacity: 2, out var sDVertices);
        m_vPI.m_pBrep.GlueEdges(pEdge, pOEdge, orientationType, null, sDVertices);
        for (int i = 0; i < sDVertices.Count; ++i)
        {
            var u2 = sDVertices[i];
            var u1 = (IwPolyVertex)m_vPI.GetOther(u2);

            if (u1 != null)
            {
                m_vPI.RemoveRelationship(u2, u1);
            }
        }
    }

    #endregion

}
