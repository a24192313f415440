/*
 * Adapts a planar polygon face to the surface-cache interface by mapping UV points onto the plane
 * and answering boundary and containment queries from the face's straight edges. UV points are
 * turned into 3D through Plane and tested against Face; boundary points found in 3D are projected
 * back to UV.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using OblaVio.BrepAnalysis;

namespace Teltazo.SolidsSharp.Performance {
    public class IwPolyTrimSrfCacheRef : IwSurfaceCacheRef
    {
        public IwPolyFace Face { get; private set; }

        public IwPlane Plane { get; private set; }

        public IwPolyTrimSrfCacheRef(IwPolyFace face, IwPlane plane, double dChordHeightTolerance, double dAngleToleranceDeg, double dAspectRatio3D, double dMaxSideLength3D, double dMinSideLength3D, double dMinSideLengthRatioUV)
            : base(plane, plane.NaturalUVDomain, dChordHeightTolerance, dAngleToleranceDeg, dAspectRatio3D, dMaxSideLength3D, dMinSideLength3D, dMinSideLengthRatioUV)
        {
            Face = face;
            Plane = plane;
        }

        /// <summary>
        /// Node and continuity inputs are ignored. Each edge adds a line segment marked
        /// discontinuous at both ends, with that segment's natural interval appended in the same
        /// order.
        /// </summary>
        public override void GetPatchBoundary(int node, in IwContinuityPair uConts, in IwContinuityPair vConts, List<IwCurve> curves, List<IwContinuityPair> conts, List<IwExtent1d> ivls)
        {
            int k = Face.EnumerateEdges().Count();
            
            foreach (IwPolyEdge e in Face.EnumerateEdges())
            {
                curves.Add(PolyTopologyAnalysis.GetLineSegmentFromPolyEdge(e));
                IwContinuityPair continuityPair = default;

                continuityPair[0] = IwContinuityType.Discontinuous;
                continuityPair[1] = IwContinuityType.Discontinuous;
                conts.Add(continuityPair);
                ivls.Add(curves.Last().NaturalInterval);
            }
        }

        /// <summary>
        /// The search minimizes, or for Maximize maximizes, distance over all edges. It returns
        /// false with default res when the face has no edges, leaving dist at infinity, or at 0 for
        /// Maximize.
        /// </summary>
        public override bool SolvePointOnPatchBoundary(int node, in IwVector3d point, IwSolverOperationType operationType, in IwContinuityPair uConts, in IwContinuityPair vConts, out IwVector2d res, out double dist)
        {
            bool rc = false;
            res = default;
            dist = operationType == IwSolverOperationType.Maximize
                ? 0
                : double.PositiveInfinity;

            foreach (IwPolyEdge edge in Face.EnumerateEdges())
            {
                IwGeometryUtilities.SegmentPointDistance(edge.StartPoint, edge.EndPoint, point, out double ldist, out double lpt);

                if (operationType == IwSolverOperationType.Maximize)
                {
                    // For maximizing, the farther endpoint replaces the segment's nearest
                    // distance. The endpoint index (0 for start, 1 for end) becomes the parameter
                    // passed to EvaluatePoint.
                    for (int i = 0; i < 2; i++)
                    {
                        IwVector3d vertex = (i == 0 ? edge.StartPoint : edge.EndPoint);
                        double lldist = vertex.DistanceBetween(point);
                        if (lldist > ldist)
                        {
                            ldist = lldist;
                            lpt = i;
                        }
                    }
                }

                if (operationType != IwSolverOperationType.Maximize
                    ? ldist < dist
                    : ldist > dist)
                {
                    dist = ldist;
                    var pt = edge.EvaluatePoint(lpt);
                    // Only the winning edge point is projected, and res is overwritten each time a
                    // better edge is found.
                    Plane.ProjectPointToUVDomain(pt, out res);
                    rc = true;
                }
            }

            return rc;
        }

        public override void PointTest(IwVector2d crUVPoint, out bool rbPointIsOk)
        {
            PointClassify(crUVPoint, out IwPointClassType eClassification, out _);

            // With boundary limits on, only strict interior points pass; otherwise vertex and edge
            // hits pass too.
            if (ProcessBoundaryLimitsFlag)
            {
                rbPointIsOk = eClassification == IwPointClassType.Face;
            }
            else
            {
                rbPointIsOk = (eClassification != IwPointClassType.Unknown);
            }
        }

        public override void PointClassify(IwVector2d crUVPoint, out IwPointClassType eClassification, out object? rpObjectInOrOn)
        {
            var pt3d = Plane.EvaluatePoint(crUVPoint);
            Face.PointInPolygon(pt3d, out var isIncluded, out var closestEdge, out var closestVertex);

            // Points outside the polygon are reported as Unknown, not as an outside class.
            if(!isIncluded)
            {
                eClassification = IwPointClassType.Unknown;
                rpObjectInOrOn = null;
                return;
            }
            // A nearby vertex takes precedence over its edge, so a corner point classifies as
            // Vertex.
            if(closestVertex != null)
            {
                eClassification = IwPointClassType.Vertex;
                rpObjectInOrOn = closestVertex;
                return;
            }
            else if(closestEdge != null)
            {
                eClassification = IwPointClassType.Edge;
                rpObjectInOrOn = closestEdge;
                return;
            }
            else
            {
                eClassification = IwPointClassType.Face;
                rpObjectInOrOn = Face;
                return;
            }
        }
    }
}
