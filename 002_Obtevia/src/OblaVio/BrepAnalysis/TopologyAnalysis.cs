/*
 * Extension methods that answer geometric questions about faces, edges and breps: point-on-face
 * and point-inside tests, normals and bases, planar and linear world-space data, edge convexity,
 * splitting into separate solids and closest points between faces. Most methods switch on the
 * object returned by Get() and forward to the exact (IwFace, IwBrep) or polygonal (IwPolyFace,
 * IwPolyBrep) implementation, returning a neutral value such as false, null, a zero vector or
 * empty topology for any other kind. Closest points are found with a global minimizing solver; the
 * mixed exact/polygonal case solves against the polyface's plane and then against each polygon
 * edge as a line segment. Pooled lists, planes and lines are checked out with using, so they go
 * back to the pool when their scope ends.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia;
using static Obtevia.ManagedObjectPool;
using OblaVio.BrepCompare;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.ObjectPool;

namespace OblaVio.BrepAnalysis;

public static partial class TopologyAnalysis
{
    /// <summary>
    /// The edge and vertex from the underlying test are passed through as they are; unknown face
    /// kinds yield Edge.Empty() and Vertex.Empty() with false.
    /// </summary>
    public static (bool, Edge, Vertex) IsPointOnFace(this Face face, in IwVector3d point, double tol)
    {
        switch (face.Get())
        {
            case IwFace {} brepFace:
            {
                var (onFace, brepEdge, brepVertex) = brepFace.IsPointOnFace(in point, tol);
                return (onFace, brepEdge, brepVertex);
            }
            case IwPolyFace {} polyFace:
            {
                // The polygonal test reports through out parameters, which are repacked here into
                // the same tuple shape as the exact-face case.
                polyFace.PointInPolygon(point, out var inFace, out var edge, out var vertex, tol);
                return (inFace, edge, vertex);
            }
            default:
                return (false, Edge.Empty(), Vertex.Empty());
        }
    }

    /// <summary>
    /// allowBoundary is forwarded unchanged, so the same flag controls boundary handling for both
    /// exact faces and polyfaces.
    /// </summary>
    public static bool IsPointOnFace(this Face face, IwVector3d point, bool allowBoundary, double tol)
    {
        switch (face.Get())
        {
            case IwFace {} brepFace:
            {
                return brepFace.IsPointOnFace(point, allowBoundary, tol);
            }
            case IwPolyFace {} polyFace:
            {
                return polyFace.IsPointOnPolyFace(point, allowBoundary, tol);    
            }
        }

        return false;
    }

    public static IwVector3d? GetPointInFace(this Face face)
    {
        switch (face.Get())
        {
            case IwFace {} brepFace:
            {
                return brepFace.GetPointInFace();
            }
            case IwPolyFace {} polyFace:
            {
                return polyFace.GetPointInPolyFace();
            }
        }

        return null;
    }

    // returns true if point lies on surface of brep (including mesh breps)
    public static bool IsPointOnSurfaceOfBrep(this Brep brepVar, IwVector3d point, double tol)
    {
        switch (brepVar.Get())
        {
            case IwBrep {} brep:
            {
                return brep.IsPointOnSurfaceOfBrep(point, tol);
            }
            case IwPolyBrep {} polyBrep:
            {
                return polyBrep.IsPointOnSurfaceOfPolyBrep(point, tol);   
            }
        }

        return false;
    }

    /// <summary>
    /// For a polyface, point and tol are ignored and the single polyface normal is returned; only
    /// exact faces evaluate the normal at the given point.
    /// </summary>
    public static IwVector3d? GetFaceNormalInPoint(this Face face, in IwVector3d point, double tol)
    {
        switch (face.Get())
        {
            case IwFace {} brepFace:
                return brepFace.GetFaceNormalInPoint(in point, tol);
            case IwPolyFace {} polyFace:
                return polyFace.GetNormal();
        }

        return null;
    }

    public static IwBasis? GetFaceBasisInPoint(this Face face, in IwVector3d point, double tol)
    {
        switch (face.Get())
        {
            case IwFace {} brepFace:
            {
                return brepFace.GetFaceBasisInPoint(in point, tol);
            }
            case IwPolyFace {} polyFace:
            {
                // The pooled plane goes back to the pool when this case block ends, so the basis
                // must be computed from it before returning.
                using var _ = polyFace.GetPooledPlaneFromPolyFace(true, out var polyFacePlane);
                return polyFacePlane.GetBasisInPoint(in point, tol);
            }
        }

        return null;
    }

    public static IwVector3d GetFaceNormal(this Face face)
    {
        switch (face.Get())
        {
            case IwFace {} brepFace:
            {
                return brepFace.GetNormal();
            }
            case IwPolyFace {} polyFace:
            {
                return polyFace.GetNormal();   
            }
        }

        // A zero vector rather than null marks an unsupported face kind, so callers must check for
        // it explicitly.
        return IwVector3d.Zero;
    }

    /// <summary>
    /// Only faces whose surface is an IwPlane qualify; any other surface gives null.
    /// </summary>
    public static (IwVector3d point, IwVector3d normalInPoint)? GetPlanarFace(this Face f, in TransformSRT leafToWorld)
    {
        if (f.GetSurface(false) is not IwPlane plane)
            return null;
    
        // The plane normal is negated when the face's surface normal is not outward, so the
        // returned normal follows SurfaceNormalIsOutward rather than the raw plane orientation.
        var normallWorld = (f.SurfaceNormalIsOutward()
            ? plane.Normal
            : -plane.Normal);

        // The normal is mapped as a vector and unitized afterwards because scaling in the
        // transform can change its length.
        normallWorld = leafToWorld.TransformVector(normallWorld);
        normallWorld.Unitize();

        // The plane's reference point is mapped as a point, so translation in leafToWorld applies
        // to it but not to the normal.
        var ptAtWorld = plane.Point;
        ptAtWorld = leafToWorld.TransformPoint(ptAtWorld);

        return (ptAtWorld, normallWorld);
    }

    /// <summary>
    /// The second tuple element holds the world-space point at parameter 1.0, not a difference
    /// vector; both ends come from evaluating the edge at 0 and 1 with derivative order 0.
    /// </summary>
    public static (IwVector3d pt0, IwVector3d direction)? GetLinearEdge(this Edge edge, in TransformSRT leafToWorld)
    {
        if (!edge.IsLinear())
            return null;

        Span<IwVector3d> pt0 = stackalloc IwVector3d[1];
        edge.Evaluate(0.0, 0, pt0);
    
        Span<IwVector3d> pt1 = stackalloc IwVector3d[1];
        edge.Evaluate(1.0, 0, pt1);

        return (leafToWorld.TransformPoint(pt0[0]), leafToWorld.TransformPoint(pt1[0]));
    }
    
    // tests if v is inside corner bounded by the planar curves prevSeg and currentSeg
    public static bool IsInCornerFrustum(in IwVector3d v, PlanarCurve prevCurve, PlanarCurve currentCurve, in IwVector3d planeNormal, double angTolDeg)
    {
        // normalize angle between 0 and 360 deg
        double NormalizeAngle(double angle)
        {
            // Angles at or below zero are shifted once by 360, e.g. -90 becomes 270 and 0 becomes
            // 360; a direction lying exactly along origin0 therefore measures 360 and always
            // passes the test below.
            if (angle <= 0.0)
                angle += 360.0;
            return angle;
        }
        
        // Only the second and third outputs are used, as the reference direction and the bounding
        // direction of the corner.
        GetPlanarCornerFrustum(prevCurve, currentCurve, out _, out var origin0, out var originI);

        // ccwMin is the counter-clockwise sweep about planeNormal from origin0 to originI, and
        // ccwV is the sweep to v; with ccwMin 90, ccwV 85 and angTolDeg 10, 95 >= 90 gives true.
        var ccwMin = NormalizeAngle(planeNormal.CCWAngleBetweenInDegrees(origin0, originI));
        var ccwV = NormalizeAngle(planeNormal.CCWAngleBetweenInDegrees(origin0, v));

        // prev and current planes might not be at the same angle (the result of the union of faces)
        return ccwV + angTolDeg >= ccwMin;
    }

    /// <summary>
    /// Iterator method: nothing runs until enumeration, and an unsupported brep kind produces an
    /// empty sequence.
    /// </summary>
    public static IEnumerable<Brep> BreakIntoSeparateSolids(this Brep brep)
    {
        switch (brep.Get())
        {
            case IwBrep { } brepBrep:
            {
                foreach (var newBrep in brepBrep.BreakIntoSeparateSolids())
                {
                    yield return new Brep(newBrep);
                }
                break;
            }
            case IwPolyBrep { } polyBrep:
            {
                foreach (var newBrep in polyBrep.BreakIntoSeparateSolids())
                {
                    yield return new Brep(newBrep);
                }
                break;
            }
        }
    }

    // uses normalized coordinates (0-1) as input
    public static EConvexity? GetEdgeConvexity(this Edge edge, double normalizedParam = 0.5)
    {
        // null is returned unless the edge has exactly two faces.
        EConvexity? convexity = null;
        Face? face0 = null;
        Face? face1 = null;
        // The first two faces are kept; meeting a third face returns null at once, so non-manifold
        // edges get no convexity.
        foreach (var face in edge.EnumerateFaces())
        {
            if (face0 == null)
                face0 = face;
            else if (face1 == null)
                face1 = face;
            else
                return convexity;
        }

        // An edge with fewer than two faces, such as a boundary edge, has no convexity.
        if (face0 == null || face1 == null)
            return convexity;
        
        // this assumes every edge will have at least 1 coedge
        var bi = edge.GetCoEdges(face0.Value).FirstOrDefault().Binormal(normalizedParam);
        
        // The default Tolerance supplies both the linear tolerance for the normal lookup and the
        // angular tolerance for the tangency test.
        var tol = new Tolerance();
        var n1 = face1.Value.GetFaceNormalInPoint(edge.EvaluatePoint(normalizedParam), tol.Linear);
        if (n1 == null)
            return convexity;

        // Face0's coedge binormal is compared with face1's normal at the same edge point:
        // perpendicular within tolerance means tangent, otherwise a negative dot (say -0.7) gives
        // convex and a positive one concave.
        if (bi.IsPerpendicularTo(n1.Value, tol.AngularDegrees))
            convexity = EConvexity.eTangent;
        else
            convexity = bi.Normalize().Dot(n1.Value.Normalize()) < 0 ? EConvexity.eConvex : EConvexity.eConcave;

        return convexity;
    }

    public static bool IsPointInsideBrep(this Brep brep, in IwVector3d point, double pointRadius, bool allowBoundary, out IwTopology? topo)
    {
        switch (brep.Get())
        {
            case IwBrep {} brepBrep:
                return brepBrep.IsPointInsideBrep(in point, pointRadius, allowBoundary, out topo);
            case IwPolyBrep {} polyBrep:
                return polyBrep.IsPointInsideBrep(in point, pointRadius, allowBoundary, out topo);
        }

        // Unsupported brep kinds report outside with no topology.
        topo = null;
        return false;
    }

    public static bool IsPointInsideBrep(this IwBrep brep, in IwVector3d point, double pointRadius, bool allowBoundary, out IwTopology? topo)
    {
        IwPointClass pClass = default;
        
        //this method worked about half the time, needed to add a pointRadius
        brep.Point3DClassify(point, pointRadius, true, ref pClass);

        // topo is whatever topology the classifier used, or null when that object is not an
        // IwTopology.
        topo = pClass.ObjectUsed as IwTopology;
            
        switch (pClass.PointClass)
        {
            //This is the insideness that we want
            case IwPointClassType.Region:
            {
                // A Region result counts as inside only if it is not the brep's infinite region,
                // which lies outside the solid.
                if (pClass.ObjectUsed == brep.InfiniteRegion)
                    return false;
                
                return true;
            }
            default:
                // Any other non-default class counts as inside only when allowBoundary is set; the
                // default class never does.
                return allowBoundary && pClass.PointClass != default(IwPointClassType);
        }
    }

    // returns true if closest points between the two faces are found
    // intersecting is true if the distance between is 0 (uses global intersection tolerance)
    // point and otherPoint are closest points between the faces
    public static bool GetFacesClosestPoints(this Face face, Face otherFace, 
        out bool intersecting, out IwVector3d point, out IwVector3d otherPoint)
    {
        switch (face.Get())
        {
            case IwFace { } brepFace:
            {
                if (otherFace.Get() is IwFace otherBrepFace)
                    return brepFace.GetFacesClosestPoints(otherBrepFace, out intersecting, out point, out otherPoint);
                
                if (otherFace.Get() is IwPolyFace otherPolyFace)
                   return brepFace.GetFacePolyFaceClosestPoints(otherPolyFace, out intersecting, out point, out otherPoint);
                
                break;
            }
            
            case IwPolyFace { } polyFace:
            {
                // With the roles swapped for the mixed call, the out arguments are swapped too, so
                // point still lies on face and otherPoint on otherFace.
                if (otherFace.Get() is IwFace otherBrepFace)
                    return otherBrepFace.GetFacePolyFaceClosestPoints(polyFace, out intersecting, out otherPoint, out point);
                
                if (otherFace.Get() is IwPolyFace otherPolyFace)
                    return polyFace.GetPolyFacesClosestPoints(otherPolyFace, out intersecting, out point, out otherPoint);
                break;
            }
        }

        intersecting = false;
        point = IwVector3d.Zero;
        otherPoint = IwVector3d.Zero;
        return false;
    }

    public static bool GetFacesClosestPoints(this IwFace face, IwFace otherFace, out bool intersecting, 
        out IwVector3d point, out IwVector3d otherPoint)
    {
        intersecting = false;
        point = IwVector3d.Zero;
        otherPoint = IwVector3d.Zero;
        // The smaller of the two face tolerances is used both for the solver and for the touching
        // test.
        var tol = Math.Min(face.Tolerance,otherFace.Tolerance);
        
        using var _ = CheckoutList<IwSolution>(4, out var solutions);
        
        // Each solution's m_vStart holds the uv on face at indices 0-1 and the uv on otherFace at
        // indices 2-3.
        face.GlobalFaceSolve(otherFace, IwSolverOperationType.Minimize, tol, null, null, IwSolutionRequestedType.Single, solutions);
        if (solutions.Count == 0)
            return false;
            
        // Distances are compared squared, and this near-maximum value makes the first solution
        // always accepted.
        var dist = 1.7976931348623158e+307;
        var foundSolution = false;
        
        foreach (var s in solutions)
        {
            IwVector2d uv0 = new(s.m_vStart[0], s.m_vStart[1]);
            var pt0 = face.Surface.EvaluatePoint(uv0);
            IwVector2d uv1 = new(s.m_vStart[2], s.m_vStart[3]);
            var pt1 = otherFace.Surface.EvaluatePoint(uv1);

            foundSolution = true;
            
            var sdist = pt0.DistanceBetweenSquared(pt1);
            if (sdist >= dist)
                continue;

            dist = sdist;
            point = pt0;
            otherPoint = pt1;

            // The zero test uses the squared tolerance to match the squared distance, e.g. tol
            // 1e-3 compares against 1e-6; touching faces return at once.
            if (DoubleCompare.Zero(dist, tol * tol))
            {
                intersecting = true;
                return true;
            }
        }

        return foundSolution;
    }
    public static bool GetFacePolyFaceClosestPoints(this IwFace face, IwPolyFace polyFace, 
        out bool intersecting, out IwVector3d point, out IwVector3d otherPoint)
    {
        point = otherPoint = IwVector3d.Zero;
        intersecting = false;
        
        // The pooled list is reused by every solve below and is cleared before each edge solve.
        using var _ = CheckoutList<IwSolution>(16, out var solutions);
        
        var tol = Math.Min(face.Tolerance,polyFace.Tolerance);
        
        var dist = 1.7976931348623158e+307;
        var foundSolution = false;
        {
            using var pp0 = polyFace.GetPooledPlaneFromPolyFace(true, out var polyFacePlane);
            // The exact face is first solved against the unbounded plane of the polyface over the
            // plane's natural domain.
            face.GlobalSurfaceSolve(polyFacePlane, polyFacePlane.NaturalUVDomain, 
                IwSolverOperationType.Minimize, tol, null, null, IwSolutionRequestedType.Single, solutions);

            foreach (var s in solutions)
            {
                IwVector2d uv0 = new(s.m_vStart[0], s.m_vStart[1]);
                var pt0 = face.Surface.EvaluatePoint(uv0);
                IwVector2d uv1 = new(s.m_vStart[2], s.m_vStart[3]);
                var pt1 = polyFacePlane.EvaluatePoint(uv1);

                // Plane points outside the polygon are rejected, boundary included as inside,
                // since the plane extends beyond the polyface.
                if (!polyFace.IsPointOnPolyFace(pt1, true, polyFace.Tolerance))
                    continue;

                foundSolution = true;

                var sdist = pt0.DistanceBetweenSquared(pt1);
                if (sdist >= dist)
                    continue;

                dist = sdist;
                point = pt0;
                otherPoint = pt1;

                if (!DoubleCompare.Zero(dist, tol * tol))
                    continue;

                intersecting = true;
                return true;
            }
        }

        
        // Each polygon edge is then solved as a line segment, which covers closest points on the
        // polygon boundary; dist carries over, so an edge result replaces the plane result only if
        // it is strictly closer.
        foreach (var polyEdgeBase in polyFace.EnumerateEdges())
        {
            solutions.Clear();
            
            using var pp1 = IwLine.PooledCreateLineSegment(3, polyEdgeBase.StartPoint, polyEdgeBase.EndPoint,
                out var polyCurve);
            face.GlobalCurveSolve(polyCurve, polyCurve.NaturalInterval, IwSolverOperationType.Minimize, tol, null, null, IwSolutionRequestedType.Single, solutions);
                        
            foreach (var s in solutions)
            {
                // The curve solve stores the curve parameter at index 0 and the face uv at indices
                // 1-2, the reverse of the surface-solve layout.
                IwVector2d uv0 = new(s.m_vStart[1], s.m_vStart[2]);
                var pt0 = face.Surface.EvaluatePoint(uv0);
                
                var t1 = s.m_vStart[0];
                var pt1 = polyCurve.EvaluatePoint(t1);
            
                foundSolution = true;

                var sdist = pt0.DistanceBetweenSquared(pt1);
                if (sdist >= dist)
                    continue;

                dist = sdist;
                point = pt0;
                otherPoint = pt1;
            
                if (!DoubleCompare.Zero(dist, tol * tol))
                    continue;
            
                intersecting = true;
                return true;
            }
        }

        return foundSolution;
    }
}
