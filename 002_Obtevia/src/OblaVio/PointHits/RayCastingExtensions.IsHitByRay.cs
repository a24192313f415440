using System;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.MathUtilities;
using static OblaVio.BrepAnalysis.PointClassification;

namespace OblaVio.PointHits
{
    public static partial class RayCastingExtensions
    {
        /// <summary>
        /// The first point where the ray (start, direction, radius as its thickness) hits the
        /// brep, with the face, edge or vertex hit; null when it misses. With
        /// <paramref name="onlyIfVisibleToRay"/>, a face hit on its back (outward normal along the
        /// ray) does not count.
        /// </summary>
        public static IwPointHit? IsHitByRay(this IwBrep brep, IwVector3d rayStart, IwVector3d rayDir, double rayRadius, bool onlyIfVisibleToRay = false)
        {
            IwPointClass pointClass = new IwPointClass();
            brep.RayFire(rayStart, rayDir, rayRadius, out IwRegion _, ref pointClass);
            IwPointHit? hit = pointClass.GetPointAndHit();
            if (hit is null || !onlyIfVisibleToRay || hit.Value.HitFace is null || hit.Value.HitEdge is not null || hit.Value.HitVertex is not null)
                return hit;

            var face = hit.Value.HitFace;
            if (!face.Surface.DropPoint(hit.Value.HitPoint, out IwVector2d uv))
                return hit;
            var normal = face.Surface.EvaluateNormal(uv);
            if (!face.SurfaceNormalIsOutward())
                normal = -normal;
            return normal.Dot(rayDir) < 0.0 ? hit : null;
        }

        /// <summary>
        /// Where the ray (start, direction, radius as its tolerance) hits the poly face, with the
        /// distance from the start; null when it runs parallel to the face, points away from it
        /// or passes outside its boundary (holes included). With
        /// <paramref name="onlyIfVisibleToRay"/>, the back of the face (normal along the ray)
        /// is not hit.
        /// </summary>
        public static (IwPolyPointHit, double)? IsHitByRay(this IwPolyFace face, IwVector3d rayStart, IwVector3d rayDir, double rayRadius, bool onlyIfVisibleToRay)
        {
            var normal = face.GetNormal();
            if (normal.Length() < 1e-14)
                return null;
            normal.Unitize();
            double approach = normal.Dot(rayDir);
            if (Math.Abs(approach) < 1e-12 * (1.0 + rayDir.Length()))
                return null;
            if (onlyIfVisibleToRay && approach >= 0.0)
                return null;

            var vertices = face.EnumerateVertices().ToList();
            if (vertices.Count == 0)
                return null;
            var planePoint = vertices[0].Point;
            double t = (planePoint - rayStart).Dot(normal) / approach;
            double length = rayDir.Length();
            if (t * length < -rayRadius)
                return null;
            var hitPoint = rayStart + t * rayDir;

            normal.MakeUnitOrthoVectors(null, out _, out var xAxis, out var yAxis);
            IwVector2d To2d(IwVector3d p)
            {
                var d = p - planePoint;
                return new IwVector2d(d.Dot(xAxis), d.Dot(yAxis));
            }
            var hit2d = To2d(hitPoint);
            bool first = true;
            foreach (var loop in face.EnumerateLoops())
            {
                var polygon = loop.EnumerateVertices().Select(v => To2d(v.Point)).ToList();
                var relation = Misc.CheckPointInPolygon(hit2d, polygon, rayRadius, out _, out _);
                // The point must be in the outer loop and not strictly inside a hole; on a
                // boundary it is hit.
                if (first && relation == PointPolygonRelation.Outside)
                    return null;
                if (!first && relation == PointPolygonRelation.Inside)
                    return null;
                first = false;
            }
            return (new IwPolyPointHit(hitPoint, face), t * length);
        }
    }
}
