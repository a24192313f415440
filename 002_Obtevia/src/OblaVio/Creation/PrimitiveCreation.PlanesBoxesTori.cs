using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepTranslation;

namespace OblaVio.Creation
{
    public static partial class PrimitiveCreation
    {
        /// <summary>
        /// A straight edge curve from origin along the unit direction: the parameter runs over
        /// the interval and the scale stretches it, so with the interval 0..1 and the scale of
        /// the edge length it ends at the far corner. Analytic kinds give a line, spline kinds a
        /// degree-one spline over the same interval.
        /// </summary>
        private static IwCurve CreateLine(in IwVector3d origin, in IwVector3d direction, IwExtent1d interval, double scale,
            GeometryType geomType)
        {
            switch (geomType)
            {
                case GeometryType.PureAnalytic:
                case GeometryType.SplineAnalytic:
                case GeometryType.ApproxWithPureSpline:
                    return new IwLine(origin, direction, interval, scale, 3);
                case GeometryType.PureSpline:
                    var start = origin + interval.Min * scale * direction;
                    var end = origin + interval.Max * scale * direction;
                    return IwCurve.CreateLineSegment(3, false, start, end, interval);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// A plane through origin spanned by the two unit axes; the point at parameters (u, v) is
        /// origin + u * scales.x * xAxis + v * scales.y * yAxis and the face spans the domain.
        /// Its normal is xAxis x yAxis.
        /// </summary>
        private static IwSurface CreatePlane(in IwVector3d origin, in IwVector3d xAxis, in IwVector3d yAxis,
            in IwVector2d scales, IwExtent2d domain, GeometryType geomType)
        {
            var plane = new IwPlane(origin, xAxis, yAxis, scales, domain);
            return geomType == GeometryType.PureSpline ? plane.GetSplineRepresentation() : plane;
        }

        /// <summary>
        /// A box with a corner at origin whose edges run along the three axes with the given
        /// lengths; axes that are not orthogonal give a sheared box. Its faces point outward
        /// whatever the handedness of the axes.
        /// </summary>
        public static IwBrep CreateShearedBox(double length, double width, double height, IwVector3d origin,
            IwVector3d xAxis, IwVector3d yAxis, IwVector3d zAxis, double? tol = null,
            GeometryType geomType = GeometryType.PureAnalytic)
        {
            // Left-handed axes are made right-handed by exchanging the first two.
            if (xAxis.CrossProduct(yAxis).Dot(zAxis) < 0)
            {
                (xAxis, yAxis) = (yAxis, xAxis);
                (length, width) = (width, length);
            }

            IwVector3d Corner(int ix, int iy, int iz) =>
                origin + ix * length * xAxis + iy * width * yAxis + iz * height * zAxis;

            // Corner names follow CreateBox: x changes slowest, then y, then z.
            var p1 = Corner(0, 0, 0);
            var p2 = Corner(0, 0, 1);
            var p3 = Corner(0, 1, 0);
            var p4 = Corner(0, 1, 1);
            var p5 = Corner(1, 0, 0);
            var p6 = Corner(1, 0, 1);
            var p7 = Corner(1, 1, 0);
            var p8 = Corner(1, 1, 1);

            var unitIval = new IwExtent1d(0, 1);
            EdgeInfo Edge(in IwVector3d start, in IwVector3d direction, double size, in IwVector3d end) =>
                new EdgeInfo(IwOrientationType.SameOrientation, CreateLine(start, direction, unitIval, size, geomType), start, end);

            var e0 = Edge(p1, xAxis, length, p5);
            var e1 = Edge(p2, xAxis, length, p6);
            var e2 = Edge(p3, xAxis, length, p7);
            var e3 = Edge(p4, xAxis, length, p8);
            var e4 = Edge(p1, yAxis, width, p3);
            var e5 = Edge(p2, yAxis, width, p4);
            var e6 = Edge(p5, yAxis, width, p7);
            var e7 = Edge(p6, yAxis, width, p8);
            var e8 = Edge(p1, zAxis, height, p2);
            var e9 = Edge(p3, zAxis, height, p4);
            var e10 = Edge(p5, zAxis, height, p6);
            var e11 = Edge(p7, zAxis, height, p8);

            var faces = new List<FaceInfo>();

            // The plane of a face has the face's first edge direction as x-axis and the second
            // made orthogonal to it as y-axis, so its normal is their cross product; the domain
            // covers the face's corners.
            void AddFace(in IwVector3d corner, in IwVector3d first, double firstSize, in IwVector3d second, double secondSize,
                List<EdgeUseInfo> edges)
            {
                var planeX = first.Normalize();
                var planeY = (second - second.Dot(planeX) * planeX).Normalize();
                var builder = new IwExtent2dBuilder();
                foreach (var (a, b) in new[] { (0, 0), (1, 0), (0, 1), (1, 1) })
                {
                    var point = a * firstSize * first + b * secondSize * second;
                    builder.AddPoint(new IwVector2d(point.Dot(planeX), point.Dot(planeY)));
                }
                var surface = CreatePlane(corner, planeX, planeY, new IwVector2d(1, 1), builder.ToExtent()!.Value, geomType);
                faces.Add(new FaceInfo(IwOrientationType.SameOrientation, surface, new LoopInfo(edges, false), null));
            }

            EdgeUseInfo Same(EdgeInfo e) => new EdgeUseInfo(IwOrientationType.SameOrientation, e);
            EdgeUseInfo Opposite(EdgeInfo e) => new EdgeUseInfo(IwOrientationType.OppositeOrientation, e);

            AddFace(p2, xAxis, length, yAxis, width, new List<EdgeUseInfo> { Same(e7), Opposite(e3), Opposite(e5), Same(e1) });
            AddFace(p1, yAxis, width, xAxis, length, new List<EdgeUseInfo> { Opposite(e0), Same(e4), Same(e2), Opposite(e6) });
            AddFace(p5, yAxis, width, zAxis, height, new List<EdgeUseInfo> { Same(e11), Opposite(e7), Opposite(e10), Same(e6) });
            AddFace(p1, zAxis, height, yAxis, width, new List<EdgeUseInfo> { Same(e8), Same(e5), Opposite(e9), Opposite(e4) });
            AddFace(p3, zAxis, height, xAxis, length, new List<EdgeUseInfo> { Same(e9), Same(e3), Opposite(e11), Opposite(e2) });
            AddFace(p1, xAxis, length, zAxis, height, new List<EdgeUseInfo> { Same(e10), Opposite(e1), Opposite(e8), Same(e0) });

            return ExternalToBrepTranslation.TranslateNoCleanup(new ShellInfo(faces, true), tol);
        }

        /// <summary>
        /// A solid of revolution about the z-axis from z = 0 to z = height: the given side
        /// surface (a cylinder, cone or extrusion around the axis, starting at angle 0 on the
        /// x-axis) closed by flat lids of the given radii. A lid of radius zero is an apex.
        /// </summary>
        private static IwBrep CreateRevolutionWithLids(double height, double baseRadius, double topRadius, IwSurface sideSurface,
            double? tol, GeometryType geomType)
        {
            var bottomCenter = IwVector3d.Zero;
            var topCenter = new IwVector3d(0, 0, height);
            var bottomSeam = new IwVector3d(baseRadius, 0, 0);
            var topSeam = new IwVector3d(topRadius, 0, height);

            EdgeInfo? bottom = baseRadius > 0
                ? new EdgeInfo(IwOrientationType.SameOrientation,
                    CreateCircle(bottomCenter, IwVector3d.UnitX, IwVector3d.UnitY, 0.0, 360.0, baseRadius, geomType), bottomSeam, bottomSeam)
                : null;
            EdgeInfo? top = topRadius > 0
                ? new EdgeInfo(IwOrientationType.SameOrientation,
                    CreateCircle(topCenter, IwVector3d.UnitX, IwVector3d.UnitY, 0.0, 360.0, topRadius, geomType), topSeam, topSeam)
                : null;
            var seamVector = topSeam - bottomSeam;
            var seam = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(bottomSeam, seamVector.Normalize(), new IwExtent1d(0, 1), seamVector.Length(), geomType), bottomSeam, topSeam);

            // Around the side surface's parameter rectangle: along the bottom, up the seam, back
            // along the top and down the seam, so that its normal points away from the axis. The
            // brep lists a loop from its last edge use, so the bottom is added last: the loop then
            // starts at the bottom corner, not at a top apex, where the mass properties would take
            // the pole that closes it for a whole period.
            var sideLoop = new List<EdgeUseInfo>();
            sideLoop.Add(new EdgeUseInfo(IwOrientationType.SameOrientation, seam));
            if (top != null)
                sideLoop.Add(new EdgeUseInfo(IwOrientationType.OppositeOrientation, top));
            sideLoop.Add(new EdgeUseInfo(IwOrientationType.OppositeOrientation, seam));
            if (bottom != null)
                sideLoop.Add(new EdgeUseInfo(IwOrientationType.SameOrientation, bottom));

            var faces = new List<FaceInfo>
            {
                new FaceInfo(IwOrientationType.SameOrientation, sideSurface, new LoopInfo(sideLoop, false), null)
            };

            var lidDomain = new IwExtent2d(new IwVector2d(-1, -1), new IwVector2d(1, 1));
            if (bottom != null)
            {
                // The bottom lid faces down: its axes are exchanged, so its normal is -z.
                var bottomLid = CreatePlane(bottomCenter, IwVector3d.UnitY, IwVector3d.UnitX,
                    new IwVector2d(baseRadius, baseRadius), lidDomain, geomType);
                faces.Add(new FaceInfo(IwOrientationType.SameOrientation, bottomLid,
                    new LoopInfo(new List<EdgeUseInfo> { new EdgeUseInfo(IwOrientationType.OppositeOrientation, bottom) }, false), null));
            }
            if (top != null)
            {
                var topLid = CreatePlane(topCenter, IwVector3d.UnitX, IwVector3d.UnitY,
                    new IwVector2d(topRadius, topRadius), lidDomain, geomType);
                faces.Add(new FaceInfo(IwOrientationType.SameOrientation, topLid,
                    new LoopInfo(new List<EdgeUseInfo> { new EdgeUseInfo(IwOrientationType.SameOrientation, top) }, false), null));
            }

            return ExternalToBrepTranslation.TranslateNoCleanup(new ShellInfo(faces, true), tol);
        }

        /// <summary>
        /// The surface swept by the curve along the direction from origin over the height; a
        /// spline surface for the pure spline kind, an analytic extrusion otherwise.
        /// </summary>
        private static IwSurface CreateSurfaceOfExtrusion(IwCurve genCurve, in IwVector3d origin, in IwVector3d direction,
            double height, GeometryType geomType)
        {
            return SurfaceCreation.CreateSurfOfExtrusion(genCurve, direction, origin, height,
                geomType == GeometryType.PureSpline ? GeometryType.PureSpline : GeometryType.PureAnalytic);
        }

        /// <summary>
        /// A full torus about the axis xAxis x yAxis as a spline surface: the analytic torus in its
        /// spline representation.
        /// </summary>
        private static IwSurface CreatePureSplineFullTorus(in IwVector3d origin, in IwVector3d xAxis, in IwVector3d yAxis,
            double majorRadius, double minorRadius)
        {
            var torus = new IwTorus(origin, xAxis, yAxis,
                new IwPeriodicUVDomain(new IwVector2d(0, 0), new IwVector2d(360, 360)), majorRadius, minorRadius, false, false);
            return torus.GetSplineRepresentation();
        }

        /// <summary>
        /// A full torus about the z-axis centred on the origin. Its single face is bounded by
        /// the two seam circles: the outer equator and the tube circle on the x-axis.
        /// </summary>
        public static IwBrep CreateTorus(double majorRadius, double minorRadius, double? tol = null,
            GeometryType geomType = GeometryType.PureAnalytic)
        {
            var seamPoint = new IwVector3d(majorRadius + minorRadius, 0, 0);
            var equator = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateCircle(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, 0.0, 360.0, majorRadius + minorRadius, geomType),
                seamPoint, seamPoint);
            var tube = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateCircle(new IwVector3d(majorRadius, 0, 0), IwVector3d.UnitX, IwVector3d.UnitZ, 0.0, 360.0, minorRadius, geomType),
                seamPoint, seamPoint);

            var surface = CreateTorus(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, majorRadius, minorRadius, geomType);
            var loop = new List<EdgeUseInfo>
            {
                new(IwOrientationType.SameOrientation, equator),
                new(IwOrientationType.SameOrientation, tube),
                new(IwOrientationType.OppositeOrientation, equator),
                new(IwOrientationType.OppositeOrientation, tube),
            };
            var faces = new List<FaceInfo> { new FaceInfo(IwOrientationType.SameOrientation, surface, new LoopInfo(loop, false), null) };
            return ExternalToBrepTranslation.TranslateNoCleanup(new ShellInfo(faces, true), tol);
        }
    }
}
