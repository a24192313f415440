using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;

namespace OblaVio.LocalOperations
{
    public static partial class VentSurfaceCreation
    {
        /// <summary>
        /// This sample count is used both for general vent rails and for the arc test tolerance
        /// check.
        /// </summary>
        private const int numberOfSamplesForGeneralVent = 10;

        public static IwSurface CreateVentSurface(IwEdge edge, IwFace face, double dist, double tol)
        {
            // Single-face form: the vent starts at distance 0 along the edge.
            return CreateVentSurface(edge, face, 0, dist, tol);
        }

        public static IwSurface CreateVentSurface(IwEdge edge, IwFace face1, IwFace face2, double distStart, double distEnd, double tol)
        {
            // The base face is chosen by surface type, not by argument order.
            var baseFace = ChooseBaseFace(face1,face2);
            return CreateVentSurface(edge, baseFace, distStart, distEnd, tol);
        }

        private static IwFace ChooseBaseFace(IwFace face1, IwFace face2)
        {
            // A null face is skipped so the other one is used; if both are null, null is returned.
            if (face2 == null)
                return face1;
            if (face1 == null)
                return face2;
            // Preference order is plane, cone, sphere, torus, with face1 winning a tie inside each
            // type.
            if (face1.Surface is IwPlane)
                return face1;
            if (face2.Surface is IwPlane) 
                return face2;
            if (face1.Surface is IwCone)
                return face1;
            if (face2.Surface is IwCone)
                return face2;
            if (face1.Surface is IwSphere)
                return face1;
            if (face2.Surface is IwSphere)
                return face2;
            if (face1.Surface is IwTorus)
                return face1;
            if (face2.Surface is IwTorus)
                return face2;

            // Otherwise the face of lower maximum degree in u or v is used; for example degrees 3
            // and 5 pick the degree-3 face, and equal degrees pick face1.
            var dF1 = System.Math.Max(face1.Surface.GetDegree(IwSrfParamType.UDirection), 
                face1.Surface.GetDegree(IwSrfParamType.VDirection));
            var dF2 = System.Math.Max(face2.Surface.GetDegree(IwSrfParamType.UDirection),
                face2.Surface.GetDegree(IwSrfParamType.VDirection));

            return dF2 >= dF1 ? face1 : face2;
        }

        /// <summary>
        /// Calculates a surface based on the points on the origin faces intersection curve
        /// </summary>
        private static IwSurface GeneralVentSurface(IwFace face, IwEdge edge, double distanceStart, double distanceEnd)
        {
            double distStartRelToSurf;
            double distEndRelToSurf;
            // Offsets are negated for a reversed face so the distances are measured along the
            // brep-side normal (the side tagged for the local op, e.g. a thickened lone copy) rather than the raw surface normal.
            if ((face.LocalOpInfoFromAttribute()?.Orientation ?? face.OrientationFromBrep()) == FaceOrientation.SurfaceToNonVoid)
            {
                distStartRelToSurf = -distanceStart;
                distEndRelToSurf = -distanceEnd;
            }
            else
            {
                distStartRelToSurf = distanceStart;
                distEndRelToSurf = distanceEnd;
            }

            // Samples are taken along this face's edgeuse, including both endpoints.
            var points = BrepSampling.SampleEdgeUse(edge.GetEdgeuseOfFace(face), true, true,
                                                    numberOfSamplesForGeneralVent).ToList();
            var rails = points.Select(x =>
                                      {
                                          var fNew = face.Tolerance;
                                          var p2 = face.Surface.ClosestPoint(x, out var uv, ref fNew);
                                          // A lamina or seam edge has the face itself on its other side.
                                          var d = (edge.GetOtherFace(face) ?? face).Surface
                                                      .ClosestPoint(x, out var uv2, ref fNew);

                                          var normal = x.NormalToSurface(edge, face);

                                          // When the gap between the closest points on both faces
                                          // is parallel to the normal, the rail starts on the edge
                                          // itself; otherwise it starts at the start offset.
                                          return (p2 - d).IsParallelTo(normal, 0.01)
                                                     ? normal.CreateBSpline(x, x + normal * distEndRelToSurf)
                                                     : normal.CreateBSpline(x + normal * distStartRelToSurf,
                                                                    x + normal * distEndRelToSurf);
                                      }
                                     ).Where(l => l != null).ToList();
            // The surface is swept from rails alone, with an empty list of cross-section curves.
            IwBSplineSurface.CreateRailsSweeperSurface(new List<IwBSplineCurve>(), rails, out var ventSurface, null);

            ventSurface.CopyAndAddAnalytics(out var surface);

            return surface;
        }

        /// <summary>
        /// Checks if the edge is an arc and returns all data needed for further production
        /// </summary>
        /// <param name="edge">edge to check</param>
        /// <param name="arcFrame">coordinatesystem of the arc</param>
        /// <param name="startAngle">angle at the starting point</param>
        /// <param name="endAngle">angle at the end point</param>
        /// <returns>return ture if edge is an arc</returns>
        private static bool IsArc(this IwEdge edge, out IwAxis2Placement arcFrame,
                                     out double startAngle, out double endAngle, out double radius, double tol)
        {
            arcFrame = new IwAxis2Placement();
            // The arc test uses the same sample count as the general vent.
            return edge.Curve.IsApproxArc(numberOfSamplesForGeneralVent, tol, ref arcFrame,  out radius, out startAngle,
                                          out endAngle);
        }

    }
}
