using System;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.LocalOperations
{
    public static partial class VentSurfaceCreation
    {
        /// <summary>
        /// The vent along the edge on the face: the wall swept by the edge moving along the
        /// face's brep-side normal from distStart to distEnd. For a straight edge on a plane it is
        /// a plane strip; otherwise it is swept from rails sampled along the edge.
        /// </summary>
        private static IwSurface CreateVentSurface(IwEdge edge, IwFace face, double distStart, double distEnd, double tol)
        {
            if (face.Surface is IwPlane plane && edge.Curve is IwLine)
            {
                // As in the general vent: offsets are measured along the brep-side normal.
                bool reversed = (face.LocalOpInfoFromAttribute()?.Orientation ?? face.OrientationFromBrep()) == FaceOrientation.SurfaceToNonVoid;
                double start = reversed ? -distStart : distStart;
                double end = reversed ? -distEnd : distEnd;
                if (end < start)
                    (start, end) = (end, start);
                if (end - start <= tol)
                    end = start + tol;

                var normal = plane.Position.ZAxis;
                normal.Unitize();
                edge.Curve.EvaluatePoint(edge.Interval.Min, out IwVector3d p0);
                edge.Curve.EvaluatePoint(edge.Interval.Max, out IwVector3d p1);
                var along = p1 - p0;
                double length = along.Length();
                if (length > tol)
                {
                    along = (1.0 / length) * along;
                    var origin = p0 + start * normal;
                    var domain = new IwExtent2d(new IwVector2d(0.0, 0.0), new IwVector2d(length, end - start));
                    return new IwPlane(origin, along, normal, new IwVector2d(1.0, 1.0), domain);
                }
            }
            return GeneralVentSurface(face, edge, distStart, distEnd);
        }

        /// <summary>
        /// The raw surface normal of the face at the point (the point as dropped on the face's
        /// surface); at the middle of the edge when the point can't be dropped.
        /// </summary>
        private static IwVector3d NormalToSurface(this IwVector3d point, IwEdge edge, IwFace face)
        {
            var surface = face.Surface;
            if (!surface.DropPoint(point, out IwVector2d uv))
            {
                edge.Curve.EvaluatePoint(edge.Interval.Evaluate(0.5), out IwVector3d mid);
                if (!surface.DropPoint(mid, out uv))
                    return IwVector3d.Zero;
            }
            var normal = surface.EvaluateNormal(uv);
            normal.Unitize();
            return normal;
        }

        /// <summary>
        /// A degree-1 B-spline from the first to the second point (a rail of the vent); null when
        /// they coincide.
        /// </summary>
        private static IwBSplineCurve CreateBSpline(this IwVector3d direction, IwVector3d start, IwVector3d end)
        {
            if (start.DistanceBetween(end) < 1e-12)
                return null;
            return IwBSplineCurve.CreateLineSegment(3, start, end);
        }
    }
}
