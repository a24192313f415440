/*
 * Answers point-in-solid queries by first intersecting the point with the boundary and otherwise
 * by voting among rays fired from it to find the enclosing region. It also edits the brep's
 * topology in several ways. It deletes faces together with the wire edges and vertices they leave
 * behind, and removes holes by examining inner loops. It merges away removable edges and vertices.
 * It rewrites analytic surfaces out of their swap-UV and inside-out forms, adjusting face domains
 * and orientation to match, and replaces face surfaces, including turning implicit offsets into
 * explicit B-splines. The topology-changing passes gather their targets into lists first and edit
 * afterwards, so deletions never happen while a topology enumeration is running.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Performance;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using OblaVio.BrepAnalysis;

namespace Teltazo.SolidsSharp.Brep;

public partial class IwBrep : IwAObject
{
    public void Point3DClassify(
        IwVector3d cr3DPointToClassify,
        double d3DPointTolerance,
        bool bIntersectBoundaryElements,
        ref IwPointClass rPointClassification)
    {
        // The result starts as Unknown so that every early return below leaves a defined
        // classification behind.
        rPointClassification.PointClass = IwPointClassType.Unknown;
        // When boundary intersection is requested, a point lying within tolerance of a face, edge
        // or vertex is classified against that element, and no ray is fired.
        if (bIntersectBoundaryElements)
            using (var pooledList = ObjectPool.CheckoutList<IwSolution>(4, out var list))
            {
                IwTopologySolver.BrepPointSolve(this, cr3DPointToClassify, IwSolverOperationType.Intersect,
                    IwSolutionRequestedType.All, d3DPointTolerance, 0.0, null, list);
                // Only the first solution is used, whichever boundary object it reports.
                if (list.Count > 0)
                {
                    var iwSolution = list[0];
                    rPointClassification.LoadFromIntersection(iwSolution.m_apObjects[0], iwSolution.m_vStart, 0);
                    list[0] = iwSolution;
                    return;
                }
            }

        // With a single region, such as a brep holding only the infinite region, every point
        // belongs to it and no ray is needed.
        var regions = GetRegions();
        if (regions.Count == 1)
        {
            rPointClassification.PointClass = IwPointClassType.Region;
            rPointClassification.ObjectUsed = regions[0];
            rPointClassification.Deviation = 0.0;
            return;
        }

        var iwPointClass = new IwPointClass();
        IwRegion iwRegion;
        IwRegion other;
        IwRegion other2;
        try
        {
            // Each axis is tried in its positive direction first; a throwing ray (for example one
            // grazing an edge) is retried in the opposite direction, and if that also throws the
            // vote for that axis is null.
            RayFire(in cr3DPointToClassify, new IwVector3d(1.0, 0.0, 0.0), 0.0, out iwRegion, ref iwPointClass);
        }
        catch
        {
            try
            {
                RayFire(in cr3DPointToClassify, new IwVector3d(-1.0, 0.0, 0.0), 0.0, out iwRegion, ref iwPointClass);
            }
            catch
            {
                iwRegion = null;
            }
        }

        try
        {
            RayFire(in cr3DPointToClassify, new IwVector3d(0.0, 1.0, 0.0), 0.0, out other, ref iwPointClass);
        }
        catch
        {
            try
            {
                RayFire(in cr3DPointToClassify, new IwVector3d(0.0, -1.0, 0.0), 0.0, out other, ref iwPointClass);
            }
            catch
            {
                other = null;
            }
        }

        try
        {
            RayFire(in cr3DPointToClassify, new IwVector3d(0.0, 0.0, 1.0), 0.0, out other2, ref iwPointClass);
        }
        catch
        {
            try
            {
                RayFire(in cr3DPointToClassify, new IwVector3d(0.0, 0.0, -1.0), 0.0, out other2, ref iwPointClass);
            }
            catch
            {
                other2 = null;
            }
        }

        // The three axis votes must all agree. If either of the other two differs from the X
        // result, for example X=A, Y=A, Z=B, the point is reclassified with three skewed
        // directions that are less likely to run along model edges or faces.
        if (iwRegion != other || iwRegion != other2)
        {
            var vector = new IwVector3d(1.0, 1.0, 1.0);
            vector.Unitize();
            try
            {
                RayFire(in cr3DPointToClassify, vector, 0.0, out iwRegion, ref iwPointClass);
            }
            catch
            {
                vector = -vector;
                try
                {
                    RayFire(in cr3DPointToClassify, vector, 0.0, out iwRegion, ref iwPointClass);
                }
                catch
                {
                    iwRegion = null;
                }
            }

            vector = new IwVector3d(1.0, 2.0, 3.0);
            try
            {
                RayFire(in cr3DPointToClassify, vector, 0.0, out other, ref iwPointClass);
            }
            catch
            {
                vector = -vector;
                try
                {
                    RayFire(in cr3DPointToClassify, vector, 0.0, out other, ref iwPointClass);
                }
                catch
                {
                    other = null;
                }
            }

            vector = new IwVector3d(1.0, 3.0, 2.0);
            try
            {
                RayFire(in cr3DPointToClassify, vector, 0.0, out other2, ref iwPointClass);
            }
            catch
            {
                vector = -vector;
                try
                {
                    RayFire(in cr3DPointToClassify, vector, 0.0, out other2, ref iwPointClass);
                }
                catch
                {
                    other2 = null;
                }
            }

            // Among the skewed rays, the second and third override the first only when they agree:
            // results A, B, B give B, while A, B, C keep A.
            if (other == other2)
                iwRegion = other;
        }

        // A null region here means every ray attempt for the deciding direction threw, or the
        // deciding votes were null.
        if (iwRegion == null)
            IwAssert.Fails();
        rPointClassification.PointClass = IwPointClassType.Region;
        rPointClassification.ObjectUsed = iwRegion;
        rPointClassification.Deviation = 0.0;
    }


    public void RayHitTest(IwVector3d crRayStartPoint, IwVector3d crRayVector, out bool rbHitSomething)
    {
        rbHitSomething = false;
        // The solver takes an array of direction slots, but only the first is filled, with the
        // unit ray direction.
        var array = new IwVector3d[4];
        using var pooledList = ObjectPool.CheckoutList<IwSolution>(4, out var list);
        array[0] = crRayVector;
        array[0].Unitize();
        // The distance limit near double.MaxValue / 10 makes the ray effectively unbounded, and
        // Single asks for just one hit, since only its existence matters.
        IwTopologySolver.BrepPointSolve(this, crRayStartPoint, IwSolverOperationType.RayFire,
            IwSolutionRequestedType.Single, Tolerance, 1.7976931348623158E+307, array, list);
        if (list.Count != 0) rbHitSomething = true;
    }


    public void RecreateFacesWithBlend(List<IwFace> groupOfAdjacent)
    {
        IwAssert.Fails();
        if (groupOfAdjacent.Count == 0)
            return;
        var iwFace = groupOfAdjacent[0];
        var list = new List<IwEdgeuse>();
        foreach (var item in iwFace.EnumerateUpwardLoopuses())
        {
            item.GetEdgeuses(list);
            foreach (var item2 in list)
            {
                var edgeuse = item2.Radial;
            }
        }
    }


    public void DeleteFacesAndSurroundingWireEdgesVertices(
        List<IwFace> crFaces,
        bool skipTraversal = false,
        bool removeTopologicalVertices = true)
    {
        // Vertices and edges are gathered before any face is deleted, because the faces can no
        // longer enumerate them afterwards. The hash sets drop elements shared by neighbouring
        // faces, so each is examined once.
        var hashSet = new HashSet<IwVertex>();
        var hashSet2 = new HashSet<IwEdge>();
        foreach (var crFace in crFaces)
        {
            foreach (var iwVertex in crFace.EnumerateVertices()) hashSet.Add(iwVertex);
            foreach (var iwEdge in crFace.EnumerateEdges()) hashSet2.Add(iwEdge);
        }

        foreach (var iwFace in crFaces) DeleteFaceAdvanced(iwFace, skipTraversal);

        // After the faces are gone, only edges that now report IsWire are deleted; edges still
        // bounding a surviving face are kept.
        foreach (var iwEdge2 in hashSet2)
            if (iwEdge2.IsWire())
                DeleteEdge(iwEdge2, skipTraversal);

        // Vertices reporting IsShellVertex are deleted outright. Lamina vertices are merged away
        // through their first edge only when they are also topological and
        // removeTopologicalVertices is set.
        foreach (var iwVertex2 in hashSet)
            if (iwVertex2.IsShellVertex())
                DeleteVertex(iwVertex2, false);
            else if (removeTopologicalVertices && iwVertex2.IsLaminaVertex() && iwVertex2.IsTopologicalVertex())
                DeleteTopologicalVertex(iwVertex2, iwVertex2.EnumerateEdges().First(), false);
    }


    public void RemoveHoles(int lHoleType)
    {
        // Editing is forced on for the duration and the caller's setting is restored in the
        // finally block, even if a deletion throws.
        var editingEnabled = EditingEnabled;
        EditingEnabled = true;
        try
        {
            // Only shells of the infinite region are scanned. count holds each shell's face total
            // for comparison against the faces reached from a hole's far side.
            var shells = InfiniteRegion.GetShells();
            var list = new List<IwLoop>();
            var list2 = new List<IwFace>();
            var list3 = new List<IwLoop>();
            for (var i = 0; i < shells.Count; i++)
            {
                var list4 = new List<IwFace>();
                shells[i].GetFaces(list4);
                var count = list4.Count;
                for (var j = 0; j < list4.Count; j++)
                {
                    var iwFace = list4[j];
                    if (iwFace != null)
                    {
                        iwFace.GetLoops(list3);
                        if (list3.Count != 1)
                            for (var k = 1; k < list3.Count; k++)
                            {
                                var iwLoop = list3[k];
                                iwLoop.GetLoopuses(out var iwLoopuse, out var iwLoopuse2);
                                if (!iwLoopuse.IsVertexLoopuse())
                                {
                                    var list5 = new List<IwEdgeuse>();
                                    iwLoopuse.GetEdgeuses(list5);
                                    var edgeuse = list5[0];
                                    var interval = edgeuse.Edge.Interval;
                                    // The binormals are sampled at the midpoint of the loop's
                                    // first edge interval, on this face and on the radial face
                                    // across the edge, to measure how sharply the faces meet
                                    // there.
                                    var single = interval.Evaluate(0.5);
                                    edgeuse.EvaluateBinormal(single, true, out _, out var binorm1);
                                    edgeuse.Radial.EvaluateBinormal(single, true, out _, out _, out _, out var binorm2);
                                    binorm1.AngleBetweenInRadians(in binorm2, out var lAngle);
                                    // lHoleType picks which holes are removed. Type 1 skips angles
                                    // above 90°, and type 0 skips angles below 90°. An angle of
                                    // exactly 90° passes both tests.
                                    if (lAngle > Math.PI / 2 && lHoleType == 1)
                                        continue;
                                    if (lAngle < Math.PI / 2 && lHoleType == 0)
                                        continue;
                                    // A fresh mark is started and only this loop's edges carry it
                                    // when CollectFaces runs from the neighbouring face.
                                    IwTopology.NewMark();
                                    for (var l = 0; l < list5.Count; l++) list5[l].Edge.Mark();
                                    var face = edgeuse.Radial.Faceuse.Face;
                                    if (face == iwFace)
                                        IwAssert.Message("Error");
                                    var iwTopologyTraverser = new IwTopologyTraverser();
                                    var list6 = new List<IwFace>();
                                    iwTopologyTraverser.CollectFaces(face, list6);
                                    // If the faces reached from the far side are not the whole
                                    // shell, they are taken as the hole's own faces: the loop is
                                    // queued for removal and its faces for deletion.
                                    if (list6.Count != count)
                                    {
                                        list.Add(iwLoop);
                                        list2.AddRange(list6);
                                    }
                                }
                            }
                    }
                }
            }

            var list7 = new List<IwEdge>();
            for (var m = 0; m < list2.Count; m++)
            {
                var face2 = list2[m];
                face2.GetEdges(list7);
                var flag = true;
                // Queued faces are deleted first, along with any of their edges left as wire,
                // before the loops are detached.
                DeleteFaceAdvanced(face2, flag);
                for (var n = 0; n < list7.Count; n++)
                {
                    var iwEdge = list7[n];
                    if (iwEdge.IsWire())
                        DeleteWireEdgeSimple(iwEdge);
                }
            }

            // Each queued loop loses its remaining edges, is detached from its face, and then it
            // and both of its loopuses are disposed.
            for (var num = 0; num < list.Count; num++)
            {
                var iwLoop2 = list[num];
                iwLoop2.GetLoopuses(out var iwLoopuse3, out var iwLoopuse4);
                var list8 = new List<IwEdge>();
                iwLoop2.GetEdges(list8);
                for (var num2 = 0; num2 < list8.Count; num2++)
                {
                    var iwEdge2 = list8[num2];
                    DeleteWireEdgeSimple(iwEdge2);
                }

                iwLoop2.Face.RemoveLoop(iwLoop2);
                iwLoopuse3.Dispose();
                iwLoopuse4.Dispose();
                iwLoop2.Dispose();
            }

            // A closing NewMark leaves the marks set during the scan behind.
            IwTopology.NewMark();
        }
        finally
        {
            EditingEnabled = editingEnabled;
        }
    }

    /// <summary>
    /// Only analytic surfaces carrying a swap-UV or inside-out flag are changed. The UVs are
    /// swapped on the surface itself and the inside-out flag is cleared. The out flags report which
    /// of the two changed, so that faces on the surface can be adjusted to match, and the return
    /// value is true whenever anything changed.
    /// </summary>
    private static bool ToCanonicalForm(IwSurface surface, out bool swapUV, out bool insideOut)
    {
        swapUV = false;
        insideOut = false;
        var iwAnalyticSurface = surface as IwAnalyticSurface;
        if (iwAnalyticSurface == null || (!iwAnalyticSurface.SwapUVFlag && !iwAnalyticSurface.InsideOutFlag))
            return false;
        if (iwAnalyticSurface.SwapUVFlag)
        {
            iwAnalyticSurface.SwapUV();
            swapUV = true;
        }

        if (iwAnalyticSurface.InsideOutFlag)
        {
            insideOut = true;
            iwAnalyticSurface.InsideOutFlag = false;
        }

        return true;
    }

    /// <summary>
    /// The parameter-space curves are removed because they no longer match the surface's rewritten
    /// UV space.
    /// </summary>
    private static void FlipFaceOrientation(IwFace face, bool swapUVWasChanged, bool insideOutWasChanged)
    {
        using var editScoper = new EditScoper(face);
        face.RemoveParameterSpaceCurves();
        if (swapUVWasChanged) face.m_vUVDomain = face.m_vUVDomain.GetSwapped();
        // On a U-periodic surface, clearing inside-out mirrors the U interval against the period.
        // With period 2π and U in [0.5, 1.5], the new interval is [2π−1.5, 2π−0.5].
        if (insideOutWasChanged && face.Surface.PeriodicUVDomain.UInterval.IsPeriodic)
        {
            var periodValue = face.Surface.PeriodicUVDomain.UPeriod.Value;
            var extent1d = new IwExtent1d(periodValue - face.m_vUVDomain.Max.x, periodValue - face.m_vUVDomain.Min.x);
            face.m_vUVDomain = face.m_vUVDomain.GetWithNewInterval(0, in extent1d);
        }

        // The face is flipped only when exactly one of the two changes happened. When both
        // happened, the XOR leaves its orientation alone.
        if (swapUVWasChanged ^ insideOutWasChanged)
            face.FlipFaceOrientation();
    }


    public void ResetSwapUVAndInsideOutFlags(List<IwFace> optFacesToSimplify)
    {
        // A null list means every face in the brep is processed.
        if (optFacesToSimplify == null)
        {
            ResetSwapUVAndInsideOutFlags();
            return;
        }

        using var pooledList = ObjectPool.CheckoutList<IwCFace>(optFacesToSimplify.Count, out var list);
        using var pooledList2 = ObjectPool.CheckoutList<IwFace>(optFacesToSimplify.Count, out var list2);
        using (var marker = IwTopology.GetMarker())
        {
            // Surfaces are processed once per owner rather than once per face. Each input face is
            // mapped to the compound face or face that owns its surface, and the marker keeps each
            // compound face from being listed twice.
            foreach (var item in optFacesToSimplify)
            {
                if (item is IwCFace iwCFace)
                {
                    if (marker.TryMark(iwCFace)) list.Add(iwCFace);
                    continue;
                }

                // Faces without a surface, or whose surface owner is neither the face itself nor a
                // compound face, are left untouched.
                if (item.Surface == null) continue;
                if (item.Surface.OwningFace == item)
                {
                    list2.Add(item);
                    continue;
                }

                if (!(item.Surface.OwningFace is IwCFace iwCFace2)) continue;
                if (marker.TryMark(iwCFace2)) list.Add(iwCFace2);
            }


            foreach (var item2 in list)
            {
                // The compound face's own domain is swapped to match the surface. Then every child
                // face gets the same domain, curve and orientation adjustment.
                if (!ToCanonicalForm(item2.Surface, out var flag, out var flag2)) continue;
                if (flag) item2.m_vUVDomain = item2.m_vUVDomain.GetSwapped();
                foreach (var current2 in item2.EnumerateFaces()) FlipFaceOrientation(current2, flag, flag2);
            }


            foreach (var item3 in list2)
            {
                if (!ToCanonicalForm(item3.Surface, out var flag3, out var flag4)) continue;
                FlipFaceOrientation(item3, flag3, flag4);
            }

            return;
        }
    }

    public void ResetSwapUVAndInsideOutFlags()
    {
        // Compound faces are handled first. Faces that own their surface are handled afterwards,
        // and compound-face children are not revisited in that second pass because their surface
        // belongs to the compound face.
        var enumerator = EnumerateCFaces().GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                var current = enumerator.Current;
                if (!ToCanonicalForm(current.Surface, out var flag, out var flag2)) continue;
                if (flag) current.m_vUVDomain = current.m_vUVDomain.GetSwapped();
                foreach (var current2 in current.EnumerateFaces()) FlipFaceOrientation(current2, flag, flag2);
            }
        }
        finally
        {
            enumerator.Dispose();
        }

        foreach (var item in EnumerateFaces().Where(f => f.Surface != null && f.Surface.OwningFace == f))
            if (ToCanonicalForm(item.Surface, out var flag3, out var flag4))
                FlipFaceOrientation(item, flag3, flag4);
    }


    public void RemoveTopologicalEdgesAndVertices(bool removeSeamEdges = false, List<IwFace> facesToSimplify = null,
        bool mergeOnlySameCurveTypes = false)
    {
        // The pooled lists are presized from the brep's counts. The edge list is reused later to
        // hold each vertex's edges and finally the surviving edges.
        using var pooledList = ObjectPool.CheckoutList<IwEdge>(EdgesCount(), out var list);
        using var pooledList2 = ObjectPool.CheckoutList<IwVertex>(VerticesCount(), out var list2);
        List<IwEdge>.Enumerator enumerator2;
        if (facesToSimplify == null)
        {
            GetEdges(list);
        }
        else
        {
            // When faces are given, each edge is gathered once even if shared by several faces,
            // and faces already disposed are ignored.
            using var marker = IwTopology.GetMarker();
            foreach (var item in facesToSimplify)
                if (!item.IsDisposed)
                {
                    var enumerator = item.EnumerateEdges().GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            var current = enumerator.Current;
                            if (marker.TryMark(current)) list.Add(current);
                        }
                    }
                    finally
                    {
                        enumerator.Dispose();
                    }
                }
        }

        for (var i = 0; i < list.Count; i++)
        {
            var iwEdge = list[i];
            // Wire edges are kept unless removeSeamEdges is set. DeleteEdgeIfTopological decides
            // which edges are actually removed.
            if (!removeSeamEdges && iwEdge.IsWire()) continue;
            DeleteEdgeIfTopological(iwEdge, removeSeamEdges, out _);
        }

        if (facesToSimplify == null)
        {
            GetVertices(list2);
        }
        else
        {
            using var marker2 = IwTopology.GetMarker();
            foreach (var item2 in facesToSimplify)
                if (!item2.IsDisposed)
                {
                    var enumerator3 = item2.EnumerateVertices().GetEnumerator();
                    try
                    {
                        while (enumerator3.MoveNext())
                        {
                            var current2 = enumerator3.Current;
                            if (marker2.TryMark(current2)) list2.Add(current2);
                        }
                    }
                    finally
                    {
                        enumerator3.Dispose();
                    }
                }
        }

        for (var j = 0; j < list2.Count; j++)
        {
            var iwVertex = list2[j];
            // Singular vertices are never merged. A vertex with no edges is deleted, and the empty
            // edge list then fails the two-edge test that follows.
            if (BrepTopologyAnalysis.IsSingularVertex(iwVertex)) continue;
            iwVertex.GetEdges(list);
            if (list.Count == 0) DeleteVertex(iwVertex);
            if (list.Count != 2) continue;
            var list3 = new List<IwVertexuse>();
            iwVertex.GetVertexuses(list3);
            var iwEdge2 = list[0];
            var iwEdge3 = list[1];
            var curve = iwEdge2.Curve;
            var curve2 = iwEdge3.Curve;
            // A two-edge vertex stays unless both curves are straight to a thousandth of each
            // edge's tolerance, the two edges share one curve, or the vertex is topological.
            if ((!curve.IsApproxLine(5, iwEdge2.Tolerance / 1000.0, out _, out var endpoint) ||
                 !curve2.IsApproxLine(5, iwEdge3.Tolerance / 1000.0, out endpoint, out _)) && curve != curve2 &&
                !iwVertex.IsTopologicalVertex()) continue;
            // The vertex must have two vertexuses with both edges lamina, or four vertexuses with
            // both edges manifold. Any other configuration is skipped.
            if (list3.Count != 2 || !iwEdge2.IsLamina() || !iwEdge3.IsLamina())
                if (list3.Count != 4 || !iwEdge2.IsManifold() || !iwEdge3.IsManifold())
                    continue;
            if (iwEdge2 == iwEdge3 || !iwVertex.IsTopologicalVertex()) continue;
            var iwEdge4 = iwEdge2;
            // The edge passed to the merge is chosen by comparing approximate lengths. At 10 and
            // 10.05, which differ by less than 1% of 10, the edge whose interval midpoint is
            // larger is chosen; at 10 and 4, the shorter one is chosen.
            var num = iwEdge2.Curve.ApproximateLength(iwEdge2.Interval, 5);
            var num2 = iwEdge3.Curve.ApproximateLength(iwEdge3.Interval, 5);
            if (Math.Abs(num - num2) < 0.01 * num)
            {
                if (iwEdge2.Interval.Evaluate(0.5) < iwEdge3.Interval.Evaluate(0.5)) iwEdge4 = iwEdge3;
            }
            else if (num2 < num) iwEdge4 = iwEdge3;
            // A failing merge is swallowed, so one unmergeable vertex does not stop the rest of
            // the pass.
            try
            {
                DeleteTopologicalVertex(iwVertex, iwEdge4, mergeOnlySameCurveTypes);
            }
            catch
            {
            }
        }

        // The edge list is re-read after the merges. Any remaining edge whose curve has no owning
        // edge gets that edge as its owner, and curves already owned are left alone.
        GetEdges(list);
        enumerator2 = list.GetEnumerator();
        try
        {
            while (enumerator2.MoveNext())
            {
                var current3 = enumerator2.Current;
                var owningEdge = current3.Curve;
                if (owningEdge.OwningEdge == null) owningEdge.OwningEdge = current3;
            }
        }
        finally
        {
            enumerator2.Dispose();
        }
    }


    public void ReplaceImplicitOffsets(double dApproximationTol)
    {
        // All offset faces are found and their explicit B-spline approximations built before any
        // surface is replaced. This keeps the face list stable while it is read, and the two lists
        // stay index-aligned.
        ShrinkGeometry();
        var list = new List<IwFace>();
        GetFaces(list);
        var list2 = new List<IwFace>();
        var list3 = new List<IwSurface>();
        for (var i = 0; i < list.Count; i++)
        {
            var iwFace = list[i];
            if (!(iwFace.Surface is IwOffsetSurface iwOffsetSurface)) continue;
            IwBSplineSurface iwBSplineSurface = null;
            iwOffsetSurface.CreateExplicitOffset(dApproximationTol, out iwBSplineSurface);
            list2.Add(iwFace);
            list3.Add(iwBSplineSurface);
        }

        for (var j = 0; j < list2.Count; j++)
        {
            var newSurface = list3[j];
            var iwFace2 = list2[j];
            // The face takes the new surface's natural UV domain. The old surface is queued for
            // deletion and its UV curves are dropped, and trim curves are rebuilt. Orientation
            // checking is skipped, since the approximation replaces the offset in place.
            using var editScoper = new EditScoper(iwFace2);
            var iwExtent2d = newSurface.NaturalUVDomain;
            iwFace2.UVDomain = iwExtent2d;
            ReplaceSurface(iwFace2, newSurface, true, null, false, true, true);
        }
    }


    public void ReplaceSurface(
        IwFace pFace,
        IwSurface pNewSurface,
        bool bAddToDeleteSurfaceList,
        List<IwFace> pOptFacesModified,
        bool bKeepOldUVCurves,
        bool bOptCreateTrimCurves,
        bool bNoFlipping)
    {
        // The output list, when given, is cleared and then receives only the faces touched by this
        // call: the children of a compound face, or pFace itself.
        if (pOptFacesModified != null) pOptFacesModified.Clear();
        var list = new List<IwEdge>(32);
        pFace.GetEdges(list);
        // Orientation check: a point on the first edge, taken at its edgeuse parameter 0.5 on this
        // face, yields the old surface's normal at the matching UV. The first vector returned by
        // EvaluateBinormal is then solved to its closest point on the new surface. If the new
        // normal there points against the old one, the face is flipped. If the face has no edges,
        // or the solve returns nothing, no flip happens.
        if (!bNoFlipping && list.Count > 0)
        {
            var iwEdge = list[0];
            var edgeuse = iwEdge.GetEdgeuseOfFace(pFace);
            edgeuse.EvaluateBinormal(0.5, false, out var binorm, out _, out _, out _, out var uv);
            pFace.Surface.EvaluateNormal(in uv, true, true, out var norm);
            using var pooledList = ObjectPool.CheckoutList<IwSolution>(4, out var list2);
            pNewSurface.GlobalPointSolve(pNewSurface.NaturalUVDomain, IwSolverOperationType.Minimize, binorm,
                iwEdge.Tolerance, null, IwSolutionRequestedType.Single, list2);
            if (list2.Count > 0)
            {
                var iwSolution = list2[0];
                var uv2 = new IwVector2d(iwSolution.m_vStart[0], iwSolution.m_vStart[1]);
                pNewSurface.EvaluateNormal(in uv2, true, true, out var norm3);
                if (norm3.Dot(in norm) < 0.0) pFace.FlipFaceOrientation();
            }
        }

        var iwExtent2d = pNewSurface.NaturalUVDomain;
        using var editScoper = new EditScoper(pFace);
        // The new surface is attached to the old surface's owning face, which may be a compound
        // face rather than pFace. That owner takes the new surface and its natural domain.
        var owningFace = pFace.Surface;
        var iwFace = owningFace.OwningFace;
        pNewSurface.OwningFace = iwFace;
        iwFace.Surface = pNewSurface;
        iwFace.UVDomain = iwExtent2d;
        switch (pFace)
        {
            // For a compound face, every child face gets the new surface and domain, and loses its
            // UV curves unless bKeepOldUVCurves is set.
            case IwCFace iwCFace:
            {
                var enumerator = iwCFace.EnumerateFaces().GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        var current = enumerator.Current;
                        if (!bKeepOldUVCurves) current.RemoveParameterSpaceCurves();
                        current.UVDomain = iwExtent2d;
                        current.Surface = pNewSurface;
                        if (pOptFacesModified != null) pOptFacesModified.Add(current);
                    }

                    break;
                }
                finally
                {
                    enumerator.Dispose();
                }
            }
            default:
                if (!bKeepOldUVCurves) iwFace.RemoveParameterSpaceCurves();
                if (pOptFacesModified != null) pOptFacesModified.Add(pFace);
                break;
        }

        // The old surface is either queued in the brep's deleted-surface list or unlinked at once.
        if (bAddToDeleteSurfaceList)
            AddDeletedSurface(owningFace);
        else
            owningFace.Unlink();
        // Trim curves are rebuilt on the owning face only when requested, typically after the old
        // UV curves were removed.
        if (bOptCreateTrimCurves) iwFace.CreateTrimCurves(true, null, null, out _, out _, out _, out _, out _, out _);
    }
}
