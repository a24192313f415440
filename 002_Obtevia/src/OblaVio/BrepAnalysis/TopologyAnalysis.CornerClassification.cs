using System;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using OblaVio.Tessellation;

namespace OblaVio.BrepAnalysis;

public static partial class TopologyAnalysis
{
    /// <summary>
    /// Evaluates the edge at a normalized parameter (0 at its start, 1 at its end): the point and
    /// the given number of derivatives with respect to the normalized parameter. A polygon edge
    /// is straight, so its first derivative is the edge vector and higher ones vanish.
    /// </summary>
    public static void Evaluate(this Edge edge, double normalizedParameter, int lNumDerivatives, Span<IwVector3d> aPointAndDerivatives)
    {
        switch (edge.GetFirst())
        {
            case IwEdge iwEdge:
                iwEdge.EvaluateNormalized(normalizedParameter, lNumDerivatives, aPointAndDerivatives);
                return;
            case IwPolyEdge:
                aPointAndDerivatives[0] = edge.EvaluatePoint(normalizedParameter);
                if (lNumDerivatives >= 1)
                    aPointAndDerivatives[1] = edge.EvaluatePoint(1.0) - edge.EvaluatePoint(0.0);
                for (int i = 2; i <= lNumDerivatives; i++)
                    aPointAndDerivatives[i] = IwVector3d.Zero;
                return;
            default:
                throw new ArgumentException("Unknown type");
        }
    }

    /// <summary>
    /// Convexity of the corner where prevCurve ends and nextCurve starts, seen from the face the
    /// loop bounds (the face lies counterclockwise about planeNormal from the outgoing direction
    /// to the incoming one): convex when the face's angle at the corner is below 180 degrees,
    /// concave when above, tangent when the two directions deviate from a straight continuation
    /// by at most deviationInterpolation degrees.
    /// </summary>
    public static EConvexity ClassifyCornerConvexity(PlanarCurve prevCurve, PlanarCurve nextCurve, IwVector3d planeNormal, double deviationInterpolation)
    {
        GetPlanarCornerFrustum(prevCurve, nextCurve, out _, out var backAlongPrevious, out var forwardAlongNext);
        double faceAngle = planeNormal.CCWPositiveAngleBetweenInDegrees(forwardAlongNext, backAlongPrevious);
        if (Math.Abs(faceAngle - 180.0) <= deviationInterpolation)
            return EConvexity.eTangent;
        return faceAngle < 180.0 ? EConvexity.eConvex : EConvexity.eConcave;
    }

    /// <summary>
    /// Whether the corner where prevCurve ends and nextCurve starts lies on the approximate hull
    /// of the point cloud: the line along the incoming direction supports the cloud (in), the
    /// line along the outgoing direction does (out), both, or neither. A line supports the cloud
    /// when no point lies more than thresholdTolerance on the far side from the face (the face is
    /// on the left of the loop about planeNormal); points within localTolerance of the corner are
    /// not judged, as curved edges leave their tangent there.
    /// </summary>
    public static EVertexApproxHull ClassifyCornerHull(PlanarCurve prevCurve, PlanarCurve nextCurve, IwVector3d planeNormal,
        double thresholdTolerance, double localTolerance, PointCloud pointCloud)
    {
        GetPlanarCornerFrustum(prevCurve, nextCurve, out var corner, out var backAlongPrevious, out var forwardAlongNext);
        var normal = planeNormal.Normalize();
        // Unit vectors to the face's side of each line.
        var insideOfIncoming = normal.CrossProduct(-backAlongPrevious).Normalize();
        var insideOfOutgoing = normal.CrossProduct(forwardAlongNext).Normalize();

        bool incomingSupports = true, outgoingSupports = true;
        foreach (var point in pointCloud)
        {
            var offset = point - corner;
            if (offset.Length() <= localTolerance)
                continue;
            if (incomingSupports && offset.Dot(insideOfIncoming) < -thresholdTolerance)
                incomingSupports = false;
            if (outgoingSupports && offset.Dot(insideOfOutgoing) < -thresholdTolerance)
                outgoingSupports = false;
            if (!incomingSupports && !outgoingSupports)
                break;
        }

        if (incomingSupports && outgoingSupports)
            return EVertexApproxHull.eBothHullVertex;
        if (incomingSupports)
            return EVertexApproxHull.eInHullVertex;
        return outgoingSupports ? EVertexApproxHull.eOutHullVertex : EVertexApproxHull.eNotHullVertex;
    }

    /// <summary>
    /// The corner where prevCurve ends and currentCurve starts, both run in their coedge
    /// direction: the corner point, the direction back along prevCurve and the direction forward
    /// along currentCurve. The region of the face at the corner lies counterclockwise from the
    /// second direction to the first.
    /// </summary>
    private static void GetPlanarCornerFrustum(PlanarCurve prevCurve, PlanarCurve currentCurve, out IwVector3d corner,
        out IwVector3d backAlongPrevious, out IwVector3d forwardAlongCurrent)
    {
        corner = currentCurve.EvaluatePlanar(0.0);
        backAlongPrevious = -TangentInCoEdgeDirection(prevCurve, 1.0);
        forwardAlongCurrent = TangentInCoEdgeDirection(currentCurve, 0.0);
    }

    /// <summary>
    /// Unit tangent of the planar curve at a normalized coedge parameter, pointing the way the
    /// coedge runs.
    /// </summary>
    private static IwVector3d TangentInCoEdgeDirection(in PlanarCurve curve, double normalizedParameter)
    {
        bool opposite = curve.Orientation == IwOrientationType.OppositeOrientation;
        var curveParameter = curve.PlanarCurveInterval.Evaluate(opposite ? 1.0 - normalizedParameter : normalizedParameter);
        // At the end of the interval the derivative of the last span is taken.
        bool atEnd = opposite ? normalizedParameter <= 0.5 : normalizedParameter > 0.5;
        curve.Curve.Evaluate1st(curveParameter, atEnd, out _, out var tangent);
        if (opposite)
            tangent = -tangent;
        return tangent.Normalize();
    }
}

public static partial class EdgeFaceExtensions
{
    /// <summary>
    /// The face on the other side of the edge from the given face (the first other face of a
    /// non-manifold edge); null for an edge used by that face alone.
    /// </summary>
    public static IwFace GetOtherFace(this IwEdge edge, IwFace face)
    {
        foreach (var other in edge.EnumerateFaces())
        {
            if (!ReferenceEquals(other, face))
                return other;
        }
        return null;
    }
}

public static partial class TopologyAnalysis
{
    /// <summary>
    /// Whether the point lies inside the closed poly brep: on its boundary (within the point
    /// radius of its nearest boundary point, which is then given as topo) it counts as inside
    /// only when <paramref name="allowBoundary"/>; otherwise a ray from the point crosses the
    /// boundary an odd number of times.
    /// </summary>
    public static bool IsPointInsideBrep(this IwPolyBrep polyBrep, in IwVector3d point, double pointRadius, bool allowBoundary, out IwTopology? topo)
    {
        topo = null;
        double tol = Math.Max(pointRadius, polyBrep.Tolerance);
        var closest = OblaVio.PointHits.ClosestPointExtensions.GetClosestPointOnBoundary(polyBrep, point);
        if (closest.HasValue && closest.Value.HitPoint.DistanceBetween(point) <= tol)
        {
            var hit = closest.Value;
            topo = (IwTopology?)hit.HitVertex ?? (IwTopology?)hit.HitEdge ?? hit.HitFace;
            return allowBoundary;
        }
        // A direction unlikely to run along faces or through edges of modelled shapes.
        var direction = new IwVector3d(0.5773502691896258, 0.5773502691896258, 0.5773502691896257) + new IwVector3d(0.0123, -0.0071, 0.0037);
        direction.Unitize();
        int crossings = OblaVio.PointHits.RayCastingExtensions.CountRayPenetrations(polyBrep.EnumerateFaces(), point, direction, pointRadius, polyBrep.Tolerance);
        return crossings % 2 == 1;
    }
}
