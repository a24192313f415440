using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.SurfaceExtensions;

namespace OblaVio.LocalOperations
{
    /// <summary>
    /// Where a part's surface meets a neighbour's near an original vertex: the vertex, the
    /// nearest point of their intersection curve and the distance between them.
    /// </summary>
    public readonly struct BoundDistance
    {
        public readonly IwVector3d VertexPoint;
        public readonly IwVector3d CurvePoint;
        public readonly double Distance;

        public BoundDistance(IwVector3d vertexPoint, IwVector3d curvePoint)
        {
            VertexPoint = vertexPoint;
            CurvePoint = curvePoint;
            Distance = vertexPoint.DistanceBetween(curvePoint);
        }
    }

    /// <summary>
    /// The intersection curves that bound a part where it meets neighbouring parts, with the
    /// original face they were found for. Immutable: adding a bound gives new bounds.
    /// </summary>
    public sealed class PartBounds
    {
        private readonly List<(IwCurve Curve, BoundDistance Distance, IwFace OriginalFace)> _bounds;

        public PartBounds() => _bounds = new List<(IwCurve, BoundDistance, IwFace)>();

        private PartBounds(List<(IwCurve, BoundDistance, IwFace)> bounds) => _bounds = bounds;

        public IReadOnlyList<(IwCurve Curve, BoundDistance Distance, IwFace OriginalFace)> Curves => _bounds;

        /// <summary>
        /// These bounds with the curve added, and the extension the part's surface needs to reach
        /// the curve: to the curve point nearest to the original vertex, along the way from the
        /// vertex to it (along the curve's tangent there when the two coincide).
        /// </summary>
        public (PartBounds bounds, PointExtension extension) CreatePart(IwCurve intersectionCurve, BoundDistance distanceInfo,
            IwFace originalFace, IDiffPartBuilder builder)
        {
            var bounds = new List<(IwCurve, BoundDistance, IwFace)>(_bounds) { (intersectionCurve, distanceInfo, originalFace) };
            var direction = distanceInfo.CurvePoint - distanceInfo.VertexPoint;
            if (direction.Length() < 1e-12)
            {
                intersectionCurve.DropPoint(distanceInfo.CurvePoint, IwMath.DoubleMax, out bool found, out double param, out _);
                intersectionCurve.Evaluate1st(found ? param : intersectionCurve.NaturalInterval.Evaluate(0.5), true, out IwVector3d _, out direction);
            }
            if (direction.Length() > 1e-12)
                direction.Unitize();
            return (new PartBounds(bounds), new PointExtension(distanceInfo.CurvePoint, direction));
        }
    }

    public partial class DiffPartInfo
    {
        /// <summary>
        /// The intersection curves with neighbouring parts that bound this part.
        /// </summary>
        public PartBounds Bounds { get; set; } = new PartBounds();

        /// <summary>
        /// Adds the extension as it is (no merging with the stored ones).
        /// </summary>
        public void AddExtension(PointExtension extension) => _extensions.Add(extension);

        /// <summary>
        /// Where this part and the other (parts of two faces meeting at the original vertex)
        /// meet: the straight intersection curve of their surfaces passing nearest to the vertex
        /// (a known intersection from the cache when there is one), with the vertex-to-curve
        /// distance. False when a surface is missing or the surfaces have no straight
        /// intersection.
        /// </summary>
        public bool TryGetIntersectionBoundForNeighboringFaces(DiffPartInfo other, IwFace originalFace, IwVertex originalVertex,
            SurfaceRelationsCache cache, out IwCurve intersectionCurve, out BoundDistance distanceInfo)
        {
            intersectionCurve = null;
            distanceInfo = default;
            if (Surface is null || other?.Surface is null || originalVertex is null || ReferenceEquals(Surface, other.Surface))
                return false;

            var candidates = cache.GetKnownIntersections(FaceId, other.FaceId);
            if (candidates.Count == 0)
            {
                candidates = new List<IwCurve>();
                Span<bool> extend = stackalloc bool[2] { true, true };
                double tol = originalFace?.Tolerance ?? originalVertex.Tolerance;
                Surface.GlobalSurfaceIntersect(Surface.NaturalUVDomain, other.Surface, other.Surface.NaturalUVDomain,
                    extend, tol, IwMath.DegreesToRadians(20), candidates);
            }

            var vertexPoint = originalVertex.Point;
            double best = double.MaxValue;
            foreach (var curve in candidates)
            {
                if (!CurveAnalysis.CurveAnalysis.IsLine(curve))
                    continue;
                curve.DropPoint(vertexPoint, IwMath.DoubleMax, out bool found, out double param, out double distance);
                if (!found || distance >= best)
                    continue;
                best = distance;
                intersectionCurve = curve;
                distanceInfo = new BoundDistance(vertexPoint, curve.EvaluatePoint(param));
            }
            return intersectionCurve is not null;
        }
    }
}
