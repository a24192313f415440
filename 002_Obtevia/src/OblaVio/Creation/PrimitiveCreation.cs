/*
 * Builds closed solid primitives about the world origin: boxes, spheres, cones and cylinders as
 * B-reps, and boxes and pyramids as polygonal B-reps. Each public builder first describes the
 * topology and then passes it to ExternalToBrepTranslation or ExternalToPolyBrepTranslation, which
 * builds the final object using the optional tolerance. For B-reps that description is edges,
 * oriented edge uses grouped into loops, faces and one shell; for poly B-reps it is lists of face
 * vertices. The private helpers choose the geometry from GeometryType: PureSpline gives B-spline
 * curves and surfaces, PureAnalytic and ApproxWithPureSpline both give analytic ones, and any
 * other value throws NotSupportedException.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using OblaVio.BrepTranslation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Creation
{
    public static partial class PrimitiveCreation
    {
        /// <summary>
        /// Builds an axis-aligned dL by dW by dH box centred on the origin, made of six planar
        /// faces that share twelve line edges; geomType is passed to every line and plane, and tol
        /// goes unchanged to the translation.
        /// </summary>
        public static IwBrep CreateBox(double dL,
            double dW,
            double dH,
            double? tol = null,
            GeometryType geomType = GeometryType.PureAnalytic)
        {
            // Half extents, so the box spans -dx..dx on each axis; for example dL = 4 gives x from
            // -2 to 2.
            double dx = 0.5 * dL;
            double dy = 0.5 * dW;
            double dz = 0.5 * dH;

            // Corner signs follow a pattern: p5 to p8 lie on +x, p3, p4, p7 and p8 on +y, and the
            // even-numbered corners on +z.
            IwVector3d p1 = new IwVector3d(-dx, -dy, -dz);
            IwVector3d p2 = new IwVector3d(-dx, -dy,  dz);
            IwVector3d p3 = new IwVector3d(-dx,  dy, -dz);
            IwVector3d p4 = new IwVector3d(-dx,  dy,  dz);
            IwVector3d p5 = new IwVector3d( dx, -dy, -dz);
            IwVector3d p6 = new IwVector3d( dx, -dy,  dz);
            IwVector3d p7 = new IwVector3d( dx,  dy, -dz);
            IwVector3d p8 = new IwVector3d( dx,  dy,  dz);

            // Every edge curve uses the parameter range 0..1, and its true length is passed
            // separately to CreateLine.
            IwExtent1d unitIval = new IwExtent1d(0, 1);

            // e0 to e3 run along +X with length dL, e4 to e7 along +Y with length dW, and e8 to
            // e11 along +Z with length dH; each runs from its lower corner to its upper corner,
            // and each face loop sets its own direction of travel.
            EdgeInfo e0 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p1, IwVector3d.UnitX, unitIval, dL, geomType), p1, p5);
            EdgeInfo e1 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p2, IwVector3d.UnitX, unitIval, dL, geomType), p2, p6);
            EdgeInfo e2 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p3, IwVector3d.UnitX, unitIval, dL, geomType), p3, p7);
            EdgeInfo e3 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p4, IwVector3d.UnitX, unitIval, dL, geomType), p4, p8);
            EdgeInfo e4 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p1, IwVector3d.UnitY, unitIval, dW, geomType), p1, p3);
            EdgeInfo e5 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p2, IwVector3d.UnitY, unitIval, dW, geomType), p2, p4);
            EdgeInfo e6 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p5, IwVector3d.UnitY, unitIval, dW, geomType), p5, p7);
            EdgeInfo e7 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p6, IwVector3d.UnitY, unitIval, dW, geomType), p6, p8);
            EdgeInfo e8 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p1, IwVector3d.UnitZ, unitIval, dH, geomType), p1, p2);
            EdgeInfo e9 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p3, IwVector3d.UnitZ, unitIval, dH, geomType), p3, p4);
            EdgeInfo e10 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p5, IwVector3d.UnitZ, unitIval, dH, geomType), p5, p6);
            EdgeInfo e11 = new EdgeInfo(IwOrientationType.SameOrientation,
                CreateLine(p7, IwVector3d.UnitZ, unitIval, dH, geomType), p7, p8);

            List<FaceInfo> faces = new();

            // Adds one planar face over the unit uv square, with scales giving the face's extents
            // along xAxis and yAxis; all faces share the same faces list and geomType.
            void AddFace(IwVector3d origin, IwVector3d xAxis, IwVector3d yAxis, IwVector2d scales, List<EdgeUseInfo> edges)
            {
                IwSurface msrf = CreatePlane(in origin, in xAxis, in yAxis, in scales, new IwExtent2d(new IwVector2d(0, 0), new IwVector2d(1, 1)), geomType);
                faces.Add(new FaceInfo(IwOrientationType.SameOrientation,
                    msrf, new LoopInfo(edges), null));
            }

            // Each axis pair is ordered so that xAxis × yAxis points out of the box: here X×Y = +Z
            // on the top face z = +dz, and on the next face Y×X = -Z on the bottom. This loop runs
            // p6→p8 (e7), p8→p4 (e3 reversed), p4→p2 (e5 reversed), p2→p6 (e1), ending where it
            // began.
            AddFace(p2, IwVector3d.UnitX, IwVector3d.UnitY, new IwVector2d(dL, dW), new List<EdgeUseInfo> { new EdgeUseInfo(IwOrientationType.SameOrientation, e7), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e3), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e5), new EdgeUseInfo(IwOrientationType.SameOrientation, e1) });
            AddFace(p1, IwVector3d.UnitY, IwVector3d.UnitX, new IwVector2d(dW, dL), new List<EdgeUseInfo> { new EdgeUseInfo(IwOrientationType.OppositeOrientation, e0), new EdgeUseInfo(IwOrientationType.SameOrientation, e4), new EdgeUseInfo(IwOrientationType.SameOrientation, e2), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e6) });
            AddFace(p5, IwVector3d.UnitY, IwVector3d.UnitZ, new IwVector2d(dW, dH), new List<EdgeUseInfo> { new EdgeUseInfo(IwOrientationType.SameOrientation, e11), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e7), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e10), new EdgeUseInfo(IwOrientationType.SameOrientation, e6) });
            AddFace(p1, IwVector3d.UnitZ, IwVector3d.UnitY, new IwVector2d(dH, dW), new List<EdgeUseInfo> { new EdgeUseInfo(IwOrientationType.SameOrientation, e8), new EdgeUseInfo(IwOrientationType.SameOrientation, e5), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e9), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e4) });
            AddFace(p3, IwVector3d.UnitZ, IwVector3d.UnitX, new IwVector2d(dH, dL), new List<EdgeUseInfo> { new EdgeUseInfo(IwOrientationType.SameOrientation, e9), new EdgeUseInfo(IwOrientationType.SameOrientation, e3), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e11), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e2) });
            // Across the six loops each edge is used exactly twice, once Same and once Opposite,
            // and that pairing is what joins the faces into a closed shell; flipping a single use
            // breaks the head-to-tail chain of its loop.
            AddFace(p1, IwVector3d.UnitX, IwVector3d.UnitZ, new IwVector2d(dL, dH), new List<EdgeUseInfo> { new EdgeUseInfo(IwOrientationType.SameOrientation, e10), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e1), new EdgeUseInfo(IwOrientationType.OppositeOrientation, e8), new EdgeUseInfo(IwOrientationType.SameOrientation, e0) });


            ShellInfo shell = new ShellInfo(faces, true);

            return ExternalToBrepTranslation.TranslateNoCleanup(shell, tol);
        }

        /// <summary>
        /// Takes eight corners indexed [x, y, z], where 0 is the low side and 1 the high side, and
        /// makes six quads for one shell; only indices 0 and 1 are read, and a smaller array throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static IwPolyBrep CreatePolyBox(in IwVector3d[,,] vertices, double? tol = null)
        {
            IwVector3d p0 = vertices[0, 0, 0];
            IwVector3d p1 = vertices[0, 0, 1];
            IwVector3d p2 = vertices[0, 1, 0];
            IwVector3d p3 = vertices[0, 1, 1];
            IwVector3d p4 = vertices[1, 0, 0];
            IwVector3d p5 = vertices[1, 0, 1];
            IwVector3d p6 = vertices[1, 1, 0];
            IwVector3d p7 = vertices[1, 1, 1];

            List<PolyFaceInfo> polyfaces = new();
            // With the sign layout used by the public overload, every quad's right-hand vertex
            // order gives an outward normal; for example this bottom face p0→p2→p6→p4 is clockwise
            // seen from +Z, so its normal is -Z.
            polyfaces.Add(new PolyFaceInfo(new List<IwVector3d>(new IwVector3d[] { p0, p2, p6, p4 }), null));
            polyfaces.Add(new PolyFaceInfo(new List<IwVector3d>(new IwVector3d[] { p2, p3, p7, p6 }), null));
            polyfaces.Add(new PolyFaceInfo(new List<IwVector3d>(new IwVector3d[] { p6, p7, p5, p4 }), null));
            polyfaces.Add(new PolyFaceInfo(new List<IwVector3d>(new IwVector3d[] { p4, p5, p1, p0 }), null));
            polyfaces.Add(new PolyFaceInfo(new List<IwVector3d>(new IwVector3d[] { p0, p1, p3, p2 }), null));
            polyfaces.Add(new PolyFaceInfo(new List<IwVector3d>(new IwVector3d[] { p1, p5, p7, p3 }), null));

            List<List<PolyFaceInfo>> shells = new()
            {
                polyfaces
            };

            // A null tol uses Translate; a given tol uses TranslateGivenTolNoCleanup with that
            // value.
            return tol == null
                ? ExternalToPolyBrepTranslation.Translate(shells, false)
                : ExternalToPolyBrepTranslation.TranslateGivenTolNoCleanup(shells, (double)tol);
        }

        /// <summary>
        /// Poly version of the centred box: it builds the corner array and passes it to the indexed
        /// overload.
        /// </summary>
        public static IwPolyBrep CreatePolyBox(double dL, 
                double dW, 
                double dH,
                double? tol = null)
        {
            double dx = 0.5 * dL;
            double dy = 0.5 * dW;
            double dz = 0.5 * dH;

            // v[i, j, k] has -d on an axis where the index is 0 and +d where it is 1, which is the
            // layout the indexed overload's face windings expect.
            IwVector3d[,,] v =
            {
                {
                    { new IwVector3d(-dx, -dy, -dz), new IwVector3d(-dx, -dy,  dz) },
                    { new IwVector3d(-dx,  dy, -dz), new IwVector3d(-dx,  dy,  dz) }
                },
                {
                    { new IwVector3d( dx, -dy, -dz), new IwVector3d( dx, -dy,  dz) },
                    { new IwVector3d(dx,  dy,  -dz), new IwVector3d( dx,  dy,   dz) }
                }
            };

            return CreatePolyBox(in v, tol);
        }

        public static IwBrep CreateBox(
            double length,
            double width,
            double height,
            IwAxis2Placement refFrame,
            double? tol = null)
        {
            // The frame's origin and three axes go to CreateShearedBox, so the box takes that
            // frame's position and axes.
            return CreateShearedBox(length, width, height, refFrame.Origin, refFrame.XAxis, refFrame.YAxis, refFrame.ZAxis, tol);
        }

        /// <summary>
        /// Makes a circular arc, with angles in degrees, in the plane of xAxis and yAxis about
        /// origin.
        /// </summary>
        private static IwCurve CreateCircle(in IwVector3d origin,
            in IwVector3d xAxis,
            in IwVector3d yAxis,
            double startAngleInDegrees,
            double endAngleInDegrees,
            double radius,
            GeometryType geomType,
            double? periodShift = null)
        {
            IwCurve genCurve;

            switch (geomType)
            {
                case GeometryType.PureSpline:
                    // PureSpline gives a degree-3 B-spline arc; periodShift has no effect on this
                    // branch.
                    const byte degree = 3;
                    IwAxis2Placement pl = new IwAxis2Placement(origin, xAxis, yAxis);
                    genCurve = IwBSplineCurve.CreateCircleSegment(degree,
                        in pl,
                        radius,
                        startAngleInDegrees,
                        endAngleInDegrees,
                        IwNurbCircleParam.Quadric);
                    break;
                case GeometryType.PureAnalytic:
                case GeometryType.ApproxWithPureSpline:
                    // periodShift moves both angles by the same amount, so 0..180 with a shift of
                    // 360 becomes 360..540 and the arc covers the same span.
                    genCurve = new IwCircle(in origin, in xAxis, in yAxis,
                        periodShift is null ? startAngleInDegrees : startAngleInDegrees + (double)periodShift,
                        periodShift is null ? endAngleInDegrees : endAngleInDegrees + (double)periodShift,
                        radius, 3);
                    break;
                default:
                    throw new NotSupportedException();
            }

            return genCurve;
        }

        /// <summary>
        /// Makes an elliptical arc with radius xRadius along xAxis and yRadius along yAxis, as a
        /// degree-3 B-spline for PureSpline and as an analytic ellipse otherwise.
        /// </summary>
        private static IwCurve CreateEllipse(in IwVector3d origin,
            in IwVector3d xAxis,
            in IwVector3d yAxis,
            double startAngleInDegrees,
            double endAngleInDegrees,
            double xRadius,
            double yRadius, 
            GeometryType geomType)
        {
            IwCurve genCurve;
            
            switch (geomType)
            {
                case GeometryType.PureSpline:
                    genCurve =
                        IwBSplineCurve.CreateEllipseSegment(3, new IwAxis2Placement(origin, xAxis, yAxis), xRadius, yRadius, 
                        startAngleInDegrees, endAngleInDegrees, IwNurbCircleParam.Quadric);

                    break;
                case GeometryType.PureAnalytic:
                case GeometryType.ApproxWithPureSpline:
                    genCurve = new IwEllipse(in origin, in xAxis, in yAxis, startAngleInDegrees, endAngleInDegrees,
                        xRadius, yRadius, 3);
                    break;
                default:
                    throw new NotSupportedException();
            }

            return genCurve;
        }

        /// <summary>
        /// Makes a B-spline sphere by revolving a circular profile; only the v interval of uvDomain
        /// is used, and u always sweeps a full 360 degrees.
        /// </summary>
        private static IwBSplineSurface CreatePureSplineSphere(in IwVector3d origin,
            in IwVector3d xAxis,
            in IwVector3d yAxis,
            double radius,
            in IwExtent2d uvDomain)
        {
            // The v interval is in degrees, for example -90..90, and adding 90 maps it to profile
            // angles 0..180.
            IwExtent1d vRange = uvDomain.GetYInterval();

            //Note, IGES spec says v domain is always -pi/2 to pi/2
            IwBSplineCurve circProf = IwBSplineCurve.CreateCircleSegment(
                3,
                new IwAxis2Placement(origin, -(xAxis.CrossProduct(yAxis)), xAxis),
                radius,
                vRange.Min + 90.0,
                vRange.Max + 90.0);

            // The revolution axis is the same negated normal, so both poles lie on the axis and
            // the 360-degree sweep closes the surface.
            return IwBSplineSurface.CreateSurfOfRevolution(circProf, origin,
                -(xAxis.CrossProduct(yAxis)), 360.0);
        }

        /// <summary>
        /// Makes a sphere surface: an analytic sphere on a periodic copy of uvDomain, or the
        /// revolved B-spline built above for PureSpline.
        /// </summary>
        private static IwSurface CreateSphere(
            in IwVector3d origin,
            in IwVector3d xAxis,
            in IwVector3d yAxis,
            double radius,
            in IwExtent2d uvDomain,
            GeometryType geomType)
        {
            IwSurface msrf; 

            switch (geomType)
            {
                case GeometryType.PureAnalytic:
                case GeometryType.ApproxWithPureSpline:
                    msrf = new IwSphere(origin, xAxis, yAxis, new IwPeriodicUVDomain(in uvDomain), radius, false, false);
                    break;
                case GeometryType.PureSpline:
                    msrf = CreatePureSplineSphere(in origin, in xAxis, in yAxis, radius, in uvDomain);
                    break;
                default: throw new NotSupportedException();
            }

            return msrf;
        }

        /// <summary>
        /// Makes the side surface of a cone, sweeping a full 360 degrees and going from
        /// bottomRadius to topRadius over height.
        /// </summary>
        private static IwSurface CreateCone(
            in IwVector3d origin,
            in IwVector3d xAxis,
            in IwVector3d yAxis,
            double bottomRadius,
            double topRadius,
            double height,
            GeometryType geomType)
        {
            IwSurface msrf;

            switch (geomType)
            {
                case GeometryType.PureAnalytic:
                case GeometryType.ApproxWithPureSpline:
                    msrf = new IwCone(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, bottomRadius, topRadius,
                        0.0, 360.0, height, false, false);
                    break;
                case GeometryType.PureSpline:
                    IwAxis2Placement refFrame = new IwAxis2Placement(origin, xAxis, yAxis); 
                    msrf = IwBSplineSurface.CreateConePatch(
                        in refFrame, 
                        bottomRadius, 
                        topRadius, 
                        0.0, 360.0, height);
                    break;
                default: throw new NotSupportedException();
            }

            return msrf;
        }

        /// <summary>
        /// Makes the side surface of a cylinder; for PureSpline it is a cone patch with equal
        /// bottom and top radii.
        /// </summary>
        private static IwSurface CreateCylinder(
            in IwVector3d origin,
            in IwVector3d xAxis,
            in IwVector3d yAxis,
            double radius,
            double height,
            GeometryType geomType)
        {
            IwSurface msrf;

            switch (geomType)
            {
                case GeometryType.PureAnalytic:
                case GeometryType.ApproxWithPureSpline:
                    msrf = new IwCylinder(origin, xAxis, yAxis, radius, 0.0, 360.0, height, false, false);
                    break;
                case GeometryType.PureSpline:
                    IwAxis2Placement refFrame = new IwAxis2Placement(origin, xAxis, yAxis); 
                    msrf = IwBSplineSurface.CreateConePatch(
                        in refFrame, 
                        radius, 
                        radius,
                        0.0, 360.0, height);
                    break;
                default: throw new NotSupportedException();
            }

            return msrf;
        }

        /// <summary>
        /// For the analytic torus the v range starts at majorSeamAngle; for example 90 gives v from
        /// 90 to 450 and u from 0 to 360. For PureSpline majorSeamAngle is not used.
        /// </summary>
        private static IwSurface CreateTorus(
            in IwVector3d origin,
            in IwVector3d xAxis,
            in IwVector3d yAxis,
            double majorRadius,
            double minorRadius,
            GeometryType geomType,
            double? majorSeamAngle = null)
        {
            IwSurface msrf;

            switch (geomType)
            {
                case GeometryType.PureAnalytic:
                case GeometryType.ApproxWithPureSpline:
                    msrf = new IwTorus(origin, xAxis, yAxis,
                        new IwPeriodicUVDomain(new IwVector2d(0, majorSeamAngle ?? 0.0),
                        new IwVector2d(360.0, (360.0 + majorSeamAngle) ?? 0.0)), majorRadius, minorRadius,
                        false, false);
                    break;
                case GeometryType.PureSpline:
                    msrf = CreatePureSplineFullTorus(in origin, in xAxis, in yAxis, majorRadius, minorRadius);
                    break;
                default: throw new NotSupportedException();
            }

            return msrf;
        }

        /// <summary>
        /// Revolves genCurve a full 360 degrees about the axis xAxis × yAxis through origin.
        /// </summary>
        private static IwSurface CreateSurfaceOfRevolution(
            IwCurve genCurve,
            in IwVector3d origin,
            in IwVector3d xAxis,
            in IwVector3d yAxis,
            GeometryType geomType)
        {
            IwSurface msrf;

            switch (geomType)
            {
                //For any other than 360 degree turn, must define new surface in the chosen domain
                case GeometryType.PureAnalytic:
                case GeometryType.ApproxWithPureSpline:
                    msrf = new IwSurfOfRevolution(genCurve, origin, xAxis, yAxis,
                        new IwPeriodicUVDomain(new IwVector2d(0, 0), new IwVector2d(360, 360)), false, false); //assumed to always be 360
                    break;
                case GeometryType.PureSpline:
                    // For PureSpline genCurve must be an IwBSplineCurve, because the "as" cast
                    // gives null for any other curve type.
                    IwBSplineCurve bSplineProfile = genCurve as IwBSplineCurve;
                    msrf = IwBSplineSurface.CreateSurfOfRevolution(bSplineProfile, origin,
                    xAxis.CrossProduct(yAxis), 360);
                    break;
                default: throw new NotSupportedException();
            }
            return msrf;
        }

        //Important note: following the example of Rhino, it is assumed that a circle is being revolved around the Z-axis
        //sample used: https://discourse.mcneel.com/t/is-there-a-way-to-create-a-sphere-using-brepsolidprimitives/10156

        public static IwBrep CreateSphere(double radius, double? tol = null, GeometryType geomType = GeometryType.PureAnalytic)
        {
            // Builds a sphere of the given radius centred on the origin, with one face bounded by
            // a single seam edge that the loop uses twice.
            IwVector3d sphereCenter = IwVector3d.Zero;
            IwVector3d axisDir = IwVector3d.UnitZ;

            // Generate the edge that forms half of the profile
            IwVector3d profileRefFrame1 = -axisDir;
            IwVector3d profileRefFrame2 = IwVector3d.UnitX;

            // The profile's x direction is -Z and its y direction is +X, so the 0..180 arc runs
            // from (0, 0, -r) through (r, 0, 0) to (0, 0, r); the arc passes through +X, which is
            // also the sphere's u reference below.
            IwCurve circle = CreateCircle(sphereCenter, profileRefFrame1, profileRefFrame2, 0.0, 180.0, radius, geomType);

            // The edge's vertices are the profile's own end points, which are the two poles.
            EdgeInfo e0 = new EdgeInfo(IwOrientationType.SameOrientation, circle, circle.StartPoint, circle.EndPoint);

            // Now we want to create the face defining information...

            List<EdgeUseInfo> allEdgeUses = new()
            {
                new(IwOrientationType.SameOrientation, e0),
                new(IwOrientationType.OppositeOrientation, e0),
            };

            IwVector3d sphCenter = IwVector3d.Zero;
            IwVector3d uRef = IwVector3d.UnitX;
            IwVector3d vRef = IwVector3d.UnitY;
            double radiusSph = radius;
            // The face covers the full u range 0..360 and the v range -90..90, from pole to pole.
            IwVector2d lc = new IwVector2d(0.0, -90.0);
            IwVector2d uc = new IwVector2d(360.0, 90.0);
            IwExtent2d uvRange = new IwExtent2d(lc, uc);

            IwSurface surface = CreateSphere(sphCenter, uRef, vRef, radiusSph, uvRange, geomType);
            List<FaceInfo> faceInfoList = new();

            // The spline sphere is revolved about the negated normal, so its surface normal points
            // inwards; its face takes the surface reversed.
            faceInfoList.Add(new FaceInfo(geomType == GeometryType.PureSpline ? IwOrientationType.OppositeOrientation : IwOrientationType.SameOrientation,
                surface, new LoopInfo(allEdgeUses, false), null));

            // And then we're ready to generate the shell!
            ShellInfo shell = new ShellInfo(faceInfoList, true);

            return ExternalToBrepTranslation.TranslateNoCleanup(shell, tol);

        }

        /// <summary>
        /// Builds a cone of the given height and radii from the side surface produced by the
        /// private CreateCone, which is then passed with the same dimensions to
        /// CreateRevolutionWithLids.
        /// </summary>
        public static IwBrep CreateCone(double height, double baseRadius, double topRadius, double? tol = null, GeometryType geomType = GeometryType.PureAnalytic)
        {
            IwVector3d origin = IwVector3d.Zero;
            IwVector3d xAxis = IwVector3d.UnitX;
            IwVector3d yAxis = IwVector3d.UnitY;
            return CreateRevolutionWithLids(height, baseRadius, topRadius, CreateCone(origin, xAxis, yAxis, baseRadius, topRadius, height, geomType), tol, geomType);
        }

        /// <summary>
        /// Builds a cylinder by passing the side surface from the private CreateCylinder to
        /// CreateRevolutionWithLids, with the radius used for both ends.
        /// </summary>
        public static IwBrep CreateCylinder(double height, double radius, double? tol = null, GeometryType geomType = GeometryType.PureAnalytic)
        {
            IwVector3d origin = IwVector3d.Zero;
            IwVector3d xAxis = IwVector3d.UnitX;
            IwVector3d yAxis = IwVector3d.UnitY;
            return CreateRevolutionWithLids(height, radius, radius, CreateCylinder(origin, xAxis, yAxis, radius, height, geomType), tol, geomType);

        }

        /// <summary>
        /// Builds a cylinder whose side is a full circle of the given radius in the XY plane,
        /// extruded along +Z by height, and then passes it to CreateRevolutionWithLids.
        /// </summary>
        public static IwBrep CreateCylinderByExtrusion(double height, double radius, double? tol = null, GeometryType geomType = GeometryType.PureAnalytic)
        {
            IwCurve? genCurve = null;
            IwSurface msrf;
            switch (geomType)
            {
                case GeometryType.PureAnalytic:
                case GeometryType.ApproxWithPureSpline:
                    // PureAnalytic and ApproxWithPureSpline use an analytic circle from 0 to 360
                    // degrees, and PureSpline uses a degree-3 B-spline circle; both lie in the
                    // same plane.
                    genCurve = new IwCircle(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY, 0.0, 360.0, radius, 3);
                    break;
                case GeometryType.PureSpline:
                    IwAxis2Placement pl = new IwAxis2Placement(IwVector3d.Zero, IwVector3d.UnitX, IwVector3d.UnitY);
                    genCurve = IwBSplineCurve.CreateCircleSegment(3, pl, radius, 0.0, 360.0,
                        IwNurbCircleParam.Quadric);
                    break;
            }
            msrf = CreateSurfaceOfExtrusion(genCurve!, IwVector3d.Zero, IwVector3d.UnitZ, height, geomType);

            return CreateRevolutionWithLids(height, radius, radius, msrf, tol, geomType);

        }

        /// <summary>
        /// Gives a point on the z = 0 plane; the angle is in radians, as Math.Cos and Math.Sin
        /// require, so an angle of π/2 with radius 2 gives (≈0, 2, 0).
        /// </summary>
        private static IwVector3d VertexByAngleAndRadius(double angle, double radius)
        {
            return new IwVector3d(radius * Math.Cos(angle), radius * Math.Sin(angle), 0.0);
        }

        /// <summary>
        /// Builds a right pyramid with a regular polygon base at z = 0, whose vertices lie at
        /// baseRadius from the origin, and an apex at (0, 0, height); the result is one shell made
        /// of the base and one triangle for each side.
        /// </summary>
        public static IwPolyBrep CreatePolyPyramid(double height, double baseRadius, double? tol = null, int numberOfSides = 4)
        {
            if (numberOfSides < 3) throw new ArgumentOutOfRangeException("Pyramid base must have more than 2 vertices.");

            // With 4 sides, delta is π/2, which puts the base vertices at (r,0,0), (0,r,0),
            // (-r,0,0) and (0,-r,0), counter-clockwise seen from +Z.
            double delta = 2.0 * Math.PI / numberOfSides;

            List<IwVector3d> baseVertices = new();
            for (int i = 0; i < numberOfSides; i++)
            {
                baseVertices.Add(VertexByAngleAndRadius(delta * i, baseRadius));
            }

            List<PolyFaceInfo> polyfaces = new()
            {
                new PolyFaceInfo(new List<IwVector3d>(baseVertices.Reverse<IwVector3d>()), null)
            };

            IwVector3d topPoint = new(0.0, 0.0, height);
            // prev starts at the last vertex, so the first triangle closes the ring between the
            // last and first base vertices.
            IwVector3d prev = baseVertices.Last();

            foreach (IwVector3d v in baseVertices)
            {
                // The order v, apex, prev gives an outward normal when height is positive; for i =
                // 0 with 4 sides the normal is (h·r, -h·r, r²), which points between v and prev
                // and away from the axis.
                polyfaces.Add(new PolyFaceInfo(new List<IwVector3d>()
                {
                    v, topPoint, prev
                }, null));
                prev = v;
            }

            List<List<PolyFaceInfo>> shells = new()
            {
                polyfaces
            };

            // The tolerance is handled the same way as for the poly box: Translate when tol is
            // null, otherwise TranslateGivenTolNoCleanup.
            return tol == null
                ? ExternalToPolyBrepTranslation.Translate(shells, false)
                : ExternalToPolyBrepTranslation.TranslateGivenTolNoCleanup(shells, (double)tol);
        }

    }
}
