using System;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepTranslation;
using OblaVio.CurveAnalysis;
using OblaVio.Geometry;
using OblaVio.Profiles;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.Sweeping
{
    public static partial class SweepingBasis
    {
        /// <summary>
        /// For each curve of the placed profile loop, the edge its side surface sweeps from the
        /// curve's start point, and whether the surface's normal points out of the solid (its
        /// orientation). Seen along the profile normal, the material lies to the left of the loop,
        /// so outward at a curve is its tangent crossed with that normal. Null when an edge cannot
        /// be found.
        /// </summary>
        private static (List<IwCurve>? sweptCurves, List<IwOrientationType>? orientations) CalculateSweptCurvesAndOrientations(
            List<IwCurve> profileLoop, List<IwSurface> loopSurfaces, List<IwSrfParamType> sweepDirs, IwVector3d profileNormal,
            double tol)
        {
            var sweptCurves = new List<IwCurve>(profileLoop.Count);
            var orientations = new List<IwOrientationType>(profileLoop.Count);
            for (int i = 0; i < profileLoop.Count; i++)
            {
                var curve = profileLoop[i];
                var (edgeCurve, surfaceNormal) = loopSurfaces[i].GetSweptEdgeCurveAndSurfaceNormal(curve.StartPoint, sweepDirs[i], tol);
                if (edgeCurve == null)
                    return (null, null);
                sweptCurves.Add(edgeCurve);

                curve.Evaluate1st(curve.NaturalInterval.Min, false, out _, out var tangent);
                var outward = tangent.CrossProduct(profileNormal);
                orientations.Add(surfaceNormal.Dot(outward) >= 0 ? IwOrientationType.SameOrientation : IwOrientationType.OppositeOrientation);
            }
            return (sweptCurves, orientations);
        }

        /// <summary>
        /// Builds the faces of one sweep into the last construction data: the side faces of every
        /// loop and, unless the sweep closes on itself or meets a neighbouring piece there, the
        /// caps at its start and end. A piece that follows another (a start miter plane is given)
        /// is mitred against it: in the same shell face by face, or, with multiple shells, against
        /// the previous shell with a cap between the two.
        /// </summary>
        private static bool AddShells(Profile3D startProfile, Profile3D? endProfile, in SideSurfaces sideSurfaces,
            in SweptCurvesAndOrientations sweptCurves, in SweepingOptions options, List<BrepConstructionData> data, double tol)
        {
            var next = data.Last();
            bool follows = options.StartMiterPlane != null;
            bool mitreInShell = follows && !options.MultiShells;
            bool closedSweep = endProfile == null;

            // The start profile runs reversed in the side faces' loops (GetSweptFace) when the
            // sweep runs against the profile normal; then the start cap keeps the profile's
            // orientation and the end cap is reversed. The sweep direction is the first swept
            // edge's tangent at its start (the path's), skipping edges that collapse to a point on
            // a revolution axis; its chord turns away from it on arcs of half a turn or more.
            var firstSwept = sweptCurves.OuterLoopSweptCurves.FirstOrDefault(c => c.ApproximateLength(3) >= tol)
                ?? sweptCurves.OuterLoopSweptCurves[0];
            firstSwept.Evaluate1st(firstSwept.NaturalInterval.Min, false, out _, out var sweepDirection);
            bool reverseStartProfile = sweepDirection.Dot(startProfile.Normal) < 0;

            var startLoops = new List<List<IwCurve>> { startProfile.OuterLoop };
            startLoops.AddRange(startProfile.InnerLoops);
            var endProfileLoops = endProfile ?? startProfile;
            var endLoops = new List<List<IwCurve>> { endProfileLoops.OuterLoop };
            endLoops.AddRange(endProfileLoops.InnerLoops);
            var sweptLoops = new List<List<IwCurve>> { sweptCurves.OuterLoopSweptCurves };
            sweptLoops.AddRange(sweptCurves.InnerLoopSweptCurves);
            var surfaceLoops = new List<List<IwSurface>> { sideSurfaces.OuterLoopSurfaces };
            surfaceLoops.AddRange(sideSurfaces.InnerLoopSurfaces);
            var orientationLoops = new List<List<IwOrientationType>> { sweptCurves.OuterLoopOrientations };
            orientationLoops.AddRange(sweptCurves.InnerLoopOrientations);

            if (!follows && !closedSweep)
            {
                var startCap = GetCapFace(startProfile, !reverseStartProfile, next.EdgeCache, tol);
                if (startCap == null)
                    return false;
                next.Shell.Faces.Add(startCap.Value);
            }

            // The previous piece's side faces of all loops sit at the tail of the shell, loop
            // after loop; each loop is mitred against its own run of them.
            int remainingPrevFaces = mitreInShell ? startLoops.Sum(loop => loop.Count) : 0;
            var newFaces = new List<FaceInfo>();
            for (int loop = 0; loop < startLoops.Count; loop++)
            {
                var (faces, _, extFacesB, _, _) = GetSweptLoopFacesAndCurves(startLoops[loop], endLoops[loop], sweptLoops[loop],
                    reverseStartProfile, surfaceLoops[loop], orientationLoops[loop], remainingPrevFaces, next, next,
                    options.StartMiterPlane, options.LinearMiters, tol);
                if (faces == null)
                    return false;
                newFaces.AddRange(extFacesB);
                newFaces.AddRange(faces);
                if (mitreInShell)
                    remainingPrevFaces -= startLoops[loop].Count;
            }
            next.Shell.Faces.AddRange(newFaces);

            if (follows && options.MultiShells && data.Count > 1)
            {
                var loops = startLoops.Select(l => new LoopInfo(l.Select(c =>
                    new EdgeUseInfo(IwOrientationType.SameOrientation, new EdgeInfo(IwOrientationType.SameOrientation, c, c.StartPoint, c.EndPoint))).ToList()));
                if (!CreateMitersForLoops(data[^2], next, loops, reverseStartProfile, true, options.StartMiterPlane,
                        options.LinearMiters, tol))
                    return false;
            }

            if (!closedSweep && options.EndMiterPlane == null)
            {
                var endCap = GetCapFace(endProfile!, reverseStartProfile, next.EdgeCache, tol);
                if (endCap == null)
                    return false;
                next.Shell.Faces.Add(endCap.Value);
            }
            return true;
        }

        /// <summary>
        /// A straight line segment over the same parameters when the curve is straight within a
        /// relative tolerance, else null.
        /// </summary>
        private static IwLine? ReplaceByLine(IwCurve curve)
        {
            if (curve is IwLine line)
                return line;
            var start = curve.StartPoint;
            var end = curve.EndPoint;
            var length = start.DistanceBetween(end);
            if (length <= 0)
                return null;
            var tol = 1e-9 * Math.Max(1.0, length);
            var direction = (end - start) / length;
            var interval = curve.NaturalInterval;
            for (int i = 1; i < 8; i++)
            {
                var point = curve.EvaluatePoint(interval.Evaluate(i / 8.0));
                var along = (point - start).Dot(direction);
                if ((point - (start + along * direction)).Length() > tol)
                    return null;
            }
            return new IwLine(start, direction, new IwExtent1d(interval.Min, interval.Max), length / interval.Length, 3);
        }

        /// <summary>
        /// Fills the miter curves of the two piece ends meeting at a corner: with a miter plane,
        /// each end's swept curves are cut back or lengthened to the plane and the end is closed
        /// along the plane (by a line when linear miters are asked for or the side is flat, else
        /// by the curve where its surface meets the plane); without a plane, or for linear
        /// miters, each end is closed straight across its swept curves' ends. False when a swept
        /// curve does not reach the plane.
        /// </summary>
        private static bool CreateMiterGeometry(MiterData[] ends, IwAxis2Placement? miterPlane, bool linearMiter, double distTol)
        {
            for (int i = 0; i < ends.Length; i++)
            {
                // The first end is the end of the previous piece, the second the start of the next.
                bool atStart = i == 1;
                var end = ends[i];
                if (miterPlane == null)
                {
                    if (end.SweptCurves.Length < 2)
                        return false;
                    end.CreateMiterLine(atStart);
                    continue;
                }

                var plane = miterPlane.Value;
                var points = new List<IwVector3d>();
                foreach (var swept in end.SweptCurves)
                {
                    if (!TrimToPlane(swept, plane, atStart, distTol, out var point))
                        return false;
                    points.Add(point);
                }

                if (end.SweptCurves.Length >= 2 && (linearMiter || end.Surface is IwPlane))
                {
                    end.CreateMiterLine(atStart);
                    continue;
                }

                var miterCurve = SurfacePlaneCurve(end.Surface, plane, points, distTol);
                if (miterCurve == null)
                {
                    if (end.SweptCurves.Length < 2)
                        return false;
                    end.CreateMiterLine(atStart);
                    continue;
                }
                GeometryUtilities.ExtendToIncludePoints(end.Surface, points);
                end.AddMiterCurve(miterCurve, false);
            }
            return true;
        }

        /// <summary>
        /// Cuts the curve at the plane, keeping the part after the cut for a piece start and the
        /// part before it for a piece end; a curve short of the plane is lengthened to it.
        /// </summary>
        private static bool TrimToPlane(IwCurve curve, in IwAxis2Placement plane, bool keepAfter, double tol, out IwVector3d point)
        {
            var normal = plane.ZAxis;
            var origin = plane.Origin;
            double Distance(double t) => (curve.EvaluatePoint(t) - origin).Dot(normal);

            var interval = curve.NaturalInterval;
            // The search runs over the curve's interval widened by its own length on each side, so
            // that a curve ending short of the plane is found too.
            double lo = interval.Min - interval.Length, hi = interval.Max + interval.Length;
            if (curve is not IwLine)
            {
                lo = interval.Min;
                hi = interval.Max;
            }
            const int steps = 64;
            double? root = null;
            double previousT = lo, previousD = Distance(lo);
            for (int s = 1; s <= steps && root == null; s++)
            {
                var t = lo + (hi - lo) * s / steps;
                var d = Distance(t);
                if (Math.Abs(previousD) <= tol)
                    root = previousT;
                else if (Math.Abs(d) <= tol || Math.Sign(d) != Math.Sign(previousD))
                {
                    // Bisection down to the tolerance.
                    double a = previousT, b = t, da = previousD;
                    for (int k = 0; k < 100 && b - a > 1e-14 * Math.Max(1.0, Math.Abs(b)); k++)
                    {
                        var m = 0.5 * (a + b);
                        var dm = Distance(m);
                        if (Math.Sign(dm) == Math.Sign(da)) { a = m; da = dm; }
                        else b = m;
                    }
                    root = 0.5 * (a + b);
                }
                previousT = t;
                previousD = d;
            }

            point = IwVector3d.Zero;
            if (root == null)
                return false;
            var cut = keepAfter ? new IwExtent1d(root.Value, interval.Max, true) : new IwExtent1d(interval.Min, root.Value, true);
            if (cut.Length <= 0)
                return false;
            curve.Trim(ref cut);
            point = curve.EvaluatePoint(root.Value);
            return true;
        }

        /// <summary>
        /// The piece of the curve where the surface meets the plane that runs through the given
        /// points, or null.
        /// </summary>
        private static IwCurve? SurfacePlaneCurve(IwSurface surface, in IwAxis2Placement plane, List<IwVector3d> points, double tol)
        {
            var box = new IwExtent3dBuilder();
            foreach (var p in points)
                box.AddPoint(p);
            var size = Math.Max(1.0, box.ToExtent()?.DiagonalVector.Length() ?? 1.0);
            var cutPlane = new IwPlane(plane.Origin, plane.XAxis, plane.YAxis, new IwVector2d(1, 1),
                new IwExtent2d(new IwVector2d(-10 * size, -10 * size), new IwVector2d(10 * size, 10 * size)));
            var curves = new List<IwCurve>();
            Span<bool> useSurfaceEdges = stackalloc bool[2];
            useSurfaceEdges[0] = true;
            useSurfaceEdges[1] = true;
            surface.GlobalSurfaceIntersect(surface.NaturalUVDomain, cutPlane, cutPlane.NaturalUVDomain, useSurfaceEdges, tol, null,
                curves, null, null, null, null);
            foreach (var curve in curves)
            {
                if (points.Count == 1)
                    return curve;
                var interval = curve.GetCurveInterval(points[0], points[1], tol, true);
                if (interval == null)
                    continue;
                var piece = interval.Value;
                curve.Trim(ref piece);
                return curve;
            }
            return null;
        }
    }
}
