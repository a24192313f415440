/*
 * Answers topology and geometry questions about poly faces, shells, edges and breps, then uses
 * them to split a brep into separate solids. Closedness comes from lamina-edge checks and feeds
 * BoundsVoidRegion, which uses ray parity to decide whether a closed shell encloses a void.
 * BreakIntoSeparateSolids classifies shells with both checks and passes closed shells to
 * GetNestingGraph. It then emits one brep per open shell and one per root of the nesting graph,
 * with all of that root's nested shells included.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.Creation;
using OblaVio.MathUtilities;
using OblaVio.PointHits;
using OblaVio.SurfaceAnalysis;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;

namespace OblaVio.BrepAnalysis;

public static partial class PolyTopologyAnalysis
{
    /// <summary>
    /// A face with no edges has nothing lamina, so it counts as closed; an empty shell is closed
    /// for the same reason.
    /// </summary>
    public static bool IsClosed(this IwPolyFace polyFace)
    {
        return !polyFace.EnumerateEdges().Any(e => e.IsLamina());
    }

    public static bool IsClosed(this IwPolyShell polyShell)
    {
        return !polyShell.EnumerateFaces().Any(f => !f.IsClosed());
    }

    /// <summary>
    /// The direct Radial is returned when it is null or already lies on the target face. Otherwise
    /// the face's own radial must be unique among all radials; zero or several matches give null.
    /// </summary>
    public static IwPolyEdge? FindRadial(this IwPolyEdge polyEdge, IwPolyFace polyFace)
    {
        IwPolyEdge? polyRadial = polyEdge.Radial;
        if (polyRadial == null || polyRadial.PolyFace.Equals(polyFace)) 
            return polyRadial;
        
        List<IwPolyEdge> allRadials = new List<IwPolyEdge>();
        polyEdge.GetAllRadials(allRadials);

        IEnumerable<IwPolyEdge> myRadialsInPolyFace = allRadials.Where(e =>
            !e.Equals(polyEdge) &&
            ReferenceEquals(e.PolyFace, polyFace));
        
        if (1 != myRadialsInPolyFace.Count())
            return null;

        return myRadialsInPolyFace.First();
    }

    /// <summary>
    /// Casts a ray from a point inside a seed face along its normal and counts how often it crosses
    /// the other faces. For a cube with outward normals, a ray from the top goes up and hits
    /// nothing, so the count is 0 (even) and the result is false. With inverted normals, the ray
    /// runs down through the cube and crosses the bottom once, so the count is 1 (odd) and the
    /// result is true.
    /// </summary>
    public static bool BoundsVoidRegion(this IwPolyShell shell)
    {
        if (!shell.IsClosed())
            return false;

        List<IwPolyFace> faces = shell.GetPolyFaces();
        if (!faces.Any())
            return false;

        // A face whose edges are all manifold is preferred as the seed; the first face is the
        // fallback.
        IwPolyFace seedFace = faces.FirstOrDefault(f =>
            f.EnumerateEdges().All(e => e.IsManifold()))
            ?? faces[0];

        var point = seedFace.GetPointInPolyFace();
        // Without an interior point no ray can be cast, so the shell is treated as not bounding a
        // void.
        if (!point.HasValue)
            return false;

        IwVector3d normal = seedFace.GetNormal();

        var countRayPenetrations = faces.Where(f => f != seedFace).CountRayPenetrations(
            rayStart: point.Value,
            rayDir: normal,
            rayRadius: 0,
            tol: shell.PolyBrep.Tolerance);

        return countRayPenetrations % 2 != 0;
    }
    
    /// <summary>
    /// Points farther than tol from the face's plane are rejected first. With allowBoundary, tol is
    /// passed to PointInPolygon and a hit on an edge also counts. Without it, -1 is passed and the
    /// point must be interior and not on any edge.
    /// </summary>
    public static bool IsPointOnPolyFace(this IwPolyFace face, IwVector3d point, bool allowBoundary, double tol)
    {
        var planeCheckout = face.GetPooledPlaneFromPolyFace(false, out IwPlane plane);
        // The plane comes from a pool and is only valid until this checkout is disposed.
        using (planeCheckout)
        {
            if (DoubleCompare.Greater(plane.DistanceToPoint(point), tol))
                return false;
            
            face.PointInPolygon(point, out var inPolygonInterior,
                out IwPolyEdge? onPolyEdge,
                out _, 
                allowBoundary ? tol : -1);
            return allowBoundary ? inPolygonInterior || onPolyEdge != null : inPolygonInterior && onPolyEdge == null;
        }
    }
    
    public static bool IsPointOnSurfaceOfPolyBrep(this IwPolyBrep polyBrep, IwVector3d point, double tol)
    {
        // The pooled list starts at capacity 4 and holds the solver's solutions; any solution at
        // all means the point is on the surface.
        using var _ = ObjectPool.CheckoutList(4, out List<IwSolution> results);
        IwPolySolver.PolyBrepPointSolve(polyBrep, point, IwSolverOperationType.Intersect,
            IwSolutionRequestedType.Single, tol, double.MaxValue, null, results);
        return results.Any();
    }

    /// <summary>
    /// Bounded: the plane is fitted to the face's vertices along the face normal. Unbounded: the
    /// plane runs through the face's point with that normal.
    /// </summary>
    public static IwPlane GetPlaneFromPolyFace(this IwPolyFace polyFace, bool bMakeBounded)
    {
        if (bMakeBounded)
        {
            var basePoints = polyFace.GetPolyVertices().Select(v => v.Point);
            IwVector3d faceNormal = polyFace.GetNormal();
            IwGeometryUtilities.CreatePlaneFromPoints(basePoints, in faceNormal, out var _, out var boundedPlane);
            return boundedPlane;
        }
        return new IwPlane(polyFace.GetPoint(), polyFace.GetNormal());
    }
    
    /// <summary>
    /// Pooled form of GetPlaneFromPolyFace. The caller must dispose the returned checkout, and the
    /// out plane must not be used after that.
    /// </summary>
    public static ManagedObjectPool.Checkout GetPooledPlaneFromPolyFace(this IwPolyFace polyFace, bool bMakeBounded, out IwPlane plane)
    {
        if (bMakeBounded)
        {
            var basePoints = polyFace.GetPolyVertices().Select(v => v.Point);
            IwVector3d faceNormal = polyFace.GetNormal();
            return IwGeometryUtilities.CreatePlaneFromPoints(basePoints, in faceNormal, out var _, out plane);
        }
        return IwPlane.PooledCreate(polyFace.GetPoint(), polyFace.GetNormal(), null, out plane);
    }

    public static IwLine GetLineFromPolyEdge(this IwPolyEdge polyEdge)
    {
        polyEdge.GetLine(out IwVector3d point, out IwVector3d direction);
        return new IwLine(point, direction);
    }

    public static IwLine GetLineSegmentFromPolyEdge(this IwPolyEdge polyEdge)
    {
        return CurveCreation.CreateLineSegment(polyEdge.StartPoint, polyEdge.EndPoint);
    }

    /// <summary>
    /// Both endpoints are projected into the surface's parameter space. If either projection fails
    /// the result is null; otherwise the uv pair is cast to a 3D vector and joined by a segment.
    /// </summary>
    public static IwLine? GetUVLineSegmentFromPolyEdge(this IwPolyEdge polyEdge, IwSurface surface)
    {
        if(surface.DropPoint(polyEdge.StartPoint) is not {} startUV)
            return null;
        if(surface.DropPoint(polyEdge.EndPoint) is not {} endUV)
            return null;
        
        return CurveCreation.CreateLineSegment((IwVector3d)startUV, (IwVector3d)endUV);
    }

    /// <summary>
    /// Keeps one representative edge per radial group in GetEdges order. An edge is skipped when
    /// one of its other radials is already kept. Example: if A and B are radials, A comes first and
    /// is kept, and B is then skipped because A is in the set.
    /// </summary>
    public static List<IwPolyEdge> GetRadialEdgeGroups(this IwPolyBrep polyBrep)
    {
        var edgeGroups = new HashSet<IwPolyEdge>();

        bool StartNewRadialGroup(IwPolyEdge edge)
        {
            var edges = new List<IwPolyEdge>();
            edge.GetAllRadials(edges);

            foreach (IwPolyEdge otherEdge in edges)
            {
                if (otherEdge != edge && edgeGroups.Contains(otherEdge))
                    return false;
            }
            
            return true;
        }

        var radialEdgeGroups = new List<IwPolyEdge>();
        foreach (IwPolyEdge edge in polyBrep.GetEdges())
        {
            if (StartNewRadialGroup(edge))
            {
                edgeGroups.Add(edge);
                radialEdgeGroups.Add(edge);
            }
        }

        return radialEdgeGroups;
    }

    /// <summary>
    /// Every shell becomes a key mapped to the shells it directly contains. When there are no void
    /// shells, only non-void shells appear, each with an empty set.
    /// </summary>
    public static Dictionary<IwPolyShell, HashSet<IwPolyShell>> GetNestingGraph(IEnumerable<IwPolyShell> nonVoidShells, IEnumerable<IwPolyShell> voidShells)
    {
        if (!voidShells.Any())
            return nonVoidShells.ToDictionary(s => s, _ => new HashSet<IwPolyShell>());

        var shellToChildren = nonVoidShells.Concat(voidShells).ToDictionary(s => s, _ => new HashSet<IwPolyShell>());
        
        // Walks child sets recursively to see whether second lies anywhere below first.
        bool IsAncestor(IwPolyShell first, IwPolyShell second) =>
            shellToChildren[first].Contains(second) ||
            shellToChildren[first].Any(s => IsAncestor(s, second));
        
        var shells = nonVoidShells.Select(s => (closedPolyShell: s, isVoid: false))
            .Concat(voidShells.Select(s => (closedPolyShell: s, isVoid: true))).ToList();
        
        foreach (var (firstShell, firstIsVoid) in shells)
        foreach (var (secondShell, secondIsVoid) in shells)
        {
            // A pair is skipped when it is the same shell, when both are voids or both are
            // non-voids (same kinds never nest directly), when the two are already related in
            // either direction, or when first is not inside second.
            if (firstShell == secondShell || firstIsVoid == secondIsVoid || IsAncestor(firstShell, secondShell) || IsAncestor(secondShell, firstShell) || !IsContainedIn(firstShell, secondShell))
                continue;
            
            shellToChildren[secondShell].Add(firstShell);
        }

        // Removes every child that is also reachable through a sibling, so each set keeps only
        // direct children. Example: S1 holding {V1, V2}, where V1 contains S2 and S2 contains V2,
        // loses V2.
        foreach (var entry in shellToChildren)
        {
            var set = entry.Value;
            var keys = set.ToList();
            foreach (var key in keys)
            {
                // The key may already have been removed earlier in this pass.
                if (!set.Contains(key))
                    continue;
                foreach (var other in keys)
                {
                    if (key != other && set.Contains(other) && IsAncestor(other, key))
                    {
                        set.Remove(key);
                        break;
                    }
                }
            }
        }

        return shellToChildren;
    }

    /// <summary>
    /// Runs lazily as an iterator. Each open shell is yielded at once as its own brep, while closed
    /// shells are collected with their void flag.
    /// </summary>
    public static IEnumerable<IwPolyBrep> BreakIntoSeparateSolids(this IwPolyBrep polyBrep)
    {
        var polyShellToIsVoid = new Dictionary<IwPolyShell, bool>();
        var closedPolyShells = new List<IwPolyShell>();
        
        foreach(IwPolyRegion region in polyBrep.EnumerateRegions())
        foreach (IwPolyShell polyShell in region.EnumerateShells())
        {
            if (polyShell.IsClosed())
            {
                closedPolyShells.Add(polyShell);
                polyShellToIsVoid[polyShell] = polyShell.BoundsVoidRegion();
                continue;
            }
                
            var solidPolyBrep = new IwPolyBrep(polyBrep.Tolerance);
            solidPolyBrep.CopyFacesFrom(polyBrep, polyShell.EnumerateFaces(), true);
            yield return solidPolyBrep;
        }

        // With no closed shells there is nothing more to emit.
        if (closedPolyShells.Count == 0)
        {
        }
        else if (closedPolyShells.Count == 1)
        {
            var solidPolyBrep = new IwPolyBrep(polyBrep.Tolerance);
            solidPolyBrep.CopyFacesFrom(polyBrep, closedPolyShells[0].EnumerateFaces(), true);
            yield return solidPolyBrep;
        }
        else
        {
            var nestingGraph = GetNestingGraph(
                nonVoidShells: closedPolyShells.Where(s => !polyShellToIsVoid[s]),
                voidShells: closedPolyShells.Where(s => polyShellToIsVoid[s]));
        
            // Roots are the closed shells that appear in no other shell's child set.
            var rootNestedShells = closedPolyShells.Where(ps =>
                !nestingGraph.Any(kv => kv.Value.Contains(ps)));

            foreach (var closedPolyShell in rootNestedShells)
            {
                var facesToMerge = new List<IwPolyFace>();
                var queue = new Queue<IwPolyShell>();
                queue.Enqueue(closedPolyShell);

                // Breadth-first walk that merges a root's faces with those of every nested
                // descendant into one solid.
                while (queue.TryDequeue(out var shell))
                {
                    facesToMerge.AddRange(shell.EnumerateFaces());
                    if (nestingGraph.TryGetValue(shell, out var children))
                    {
                        foreach (var child in children)
                            queue.Enqueue(child);
                    }
                }

                if (facesToMerge.Any())
                {
                    var mergedPolyBrep = new IwPolyBrep(polyBrep.Tolerance);
                    mergedPolyBrep.CopyFacesFrom(polyBrep, facesToMerge, true);
                    yield return mergedPolyBrep;
                }
            }
        }
    }
}
