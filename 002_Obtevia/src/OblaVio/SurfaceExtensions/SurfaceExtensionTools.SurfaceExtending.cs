using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.MathUtilities;

namespace OblaVio.SurfaceExtensions
{
    public static partial class SurfaceExtensionTools
    {
        /// <summary>
        /// Extension points that make a surface extended with them cover the box: its eight
        /// corners, and for a curved surface also the midpoints of its edges and faces and its
        /// centre, since a curved surface may bend away between corners. The points are reached
        /// as they are, whatever the offset (zero vectors).
        /// </summary>
        public static List<PointExtension> GetBBoxExtensions(this IwExtent3d bbox, IwSurface surface)
        {
            var min = bbox.Min;
            var max = bbox.Max;
            int steps = surface is IwPlane ? 1 : 2;
            var extensions = new List<PointExtension>((steps + 1) * (steps + 1) * (steps + 1));
            for (int i = 0; i <= steps; i++)
                for (int j = 0; j <= steps; j++)
                    for (int k = 0; k <= steps; k++)
                    {
                        var point = new IwVector3d(
                            min.x + (max.x - min.x) * i / steps,
                            min.y + (max.y - min.y) * j / steps,
                            min.z + (max.z - min.z) * k / steps);
                        extensions.Add(new PointExtension(point, IwVector3d.Zero));
                    }
            return extensions;
        }

        private static IwSurface? ExtendPlane(IwPlane plane, List<PointExtension> extensionsToInclude, double inflateFactor, double tol)
            => ExtendAnalyticSurface(plane, ExtensionSamples(null, extensionsToInclude, tol), inflateFactor);

        private static IwSurface? ExtendCone(IwCone cone, IwFace? faceToInclude, List<PointExtension> extensionsToInclude, double inflateFactor, double tol)
            => ExtendAnalyticSurface(cone, ExtensionSamples(faceToInclude, extensionsToInclude, tol), inflateFactor);

        private static IwSurface? ExtendSphere(IwSphere sphere, IwFace? faceToInclude, List<PointExtension> extensionsToInclude, double inflateFactor, double tol)
            => ExtendAnalyticSurface(sphere, ExtensionSamples(faceToInclude, extensionsToInclude, tol), inflateFactor);

        private static IwSurface? ExtendSurfOfExtrusion(IwSurfOfExtrusion extrusion, List<PointExtension> extensionsToInclude, double inflateFactor, double tol)
            => ExtendAnalyticSurface(extrusion, ExtensionSamples(null, extensionsToInclude, tol), inflateFactor);

        private static IwSurface? ExtendSurfOfRevolution(IwSurfOfRevolution revolution, List<PointExtension> extensionsToInclude, double inflateFactor, double tol)
            => ExtendAnalyticSurface(revolution, ExtensionSamples(null, extensionsToInclude, tol), inflateFactor);

        /// <summary>
        /// Extends a B-spline surface by a distance on all four sides (G1, as far as the kernel's
        /// distance extension goes): the inflate factor times the size of the surface, and at least
        /// so far that every extension point (pushed tol past its start) is reached.
        /// </summary>
        private static IwSurface? ExtendSplineSurface(IwBSplineSurface spline, List<PointExtension> extensionsToInclude, double inflateFactor, double tol)
        {
            var samples = ExtensionSamples(null, extensionsToInclude, tol);
            double distance = 0.0;
            var box = spline.CalculateBoundingBox(spline.NaturalUVDomain);
            if (box.HasValue)
                distance = inflateFactor * box.Value.Min.DistanceBetween(box.Value.Max);
            foreach (var sample in samples)
            {
                if (spline.DropPoint(sample, out IwVector2d _, out double gap) && gap > tol)
                    distance = Math.Max(distance, 1.1 * gap);
            }
            if (!DoubleCompare.Positive(distance, tol))
                return spline;
            return spline.CreateExtendedSurface(distance, IwContinuityType.GeometricContinuity1);
        }

        /// <summary>
        /// The cone offset along its normal by the distance: the same axis and semi-angle with the
        /// radius at the origin grown by distance / cos(semi-angle), its height range moved by
        /// -distance * sin(semi-angle) and cut where the offset would pass the apex. Empty when
        /// nothing of it remains (a cylinder or cone shrunk to nothing).
        /// </summary>
        private static List<SurfaceOffsetInfo> OffsetAndTruncateCone(IwCone cone, double offsetDist, double tol)
        {
            // As for spheres: with exactly one of the two flags set the normal points to the axis.
            offsetDist = cone.InsideOutFlag ^ cone.SwapUVFlag ? -offsetDist : offsetDist;
            double semiAngle = IwMath.DegreesToRadians(cone.SemiAngle);
            double newRadius = cone.BottomRadius + offsetDist / Math.Cos(semiAngle);
            double shift = -offsetDist * Math.Sin(semiAngle);

            var domain = cone.PeriodicUVDomain;
            var angular = cone.SwapUVFlag ? domain.VInterval : domain.UInterval;
            var height = cone.SwapUVFlag ? domain.UInterval : domain.VInterval;
            double hMin = height.Min + shift;
            double hMax = height.Max + shift;

            if (cone is IwCylinder || Math.Abs(semiAngle) < 1e-12)
            {
                if (DoubleCompare.LessOrEqual(newRadius, 0.0, tol))
                    return new();
            }
            else
            {
                // The radius is newRadius + h * tan(semi-angle); it must stay positive.
                double apexHeight = -newRadius / Math.Tan(semiAngle);
                if (Math.Tan(semiAngle) > 0.0)
                    hMin = Math.Max(hMin, apexHeight + tol);
                else
                    hMax = Math.Min(hMax, apexHeight - tol);
                if (!DoubleCompare.Greater(hMax, hMin, tol))
                    return new();
            }

            var position = cone.Position;
            IwCone offset = cone is IwCylinder
                ? new IwCylinder(position.Origin, position.XAxis, position.YAxis, newRadius, cone.SwapUVFlag, cone.InsideOutFlag)
                : new IwCone(position.Origin, position.XAxis, position.YAxis, newRadius, cone.SemiAngle, cone.SwapUVFlag, cone.InsideOutFlag);
            var newHeight = new IwPeriodicExtent1d(hMin, hMax);
            offset.AdjustSTEPUVDomain(cone.SwapUVFlag
                ? new IwPeriodicUVDomain(newHeight, angular)
                : new IwPeriodicUVDomain(angular, newHeight));
            return new List<SurfaceOffsetInfo> { new SurfaceOffsetInfo(offset, false) };
        }

        /// <summary>
        /// The points a surface extension has to reach: samples of the face's outer edges, and the
        /// extension points pushed tol past their starts along their vectors.
        /// </summary>
        private static List<IwVector3d> ExtensionSamples(IwFace? faceToInclude, List<PointExtension> extensionsToInclude, double tol)
        {
            var samples = faceToInclude is not null
                ? BrepSampling.SampleOuterFaceEdges(faceToInclude, NCurvedEdgeSamplePoints)
                : new List<IwVector3d>();
            samples.AddRange(extensionsToInclude.Select(ext => ext.StartPoint + tol * ext.Vector));
            return samples;
        }

        /// <summary>
        /// A copy of the analytic surface whose domain takes in its current domain and the uv
        /// parameters of all samples (found on the unbounded surface), grown on each side by the
        /// inflate factor times its length, within the surface's unbounded domain. Angular
        /// (periodic) directions grow the shorter way round to each sample and become a full turn
        /// when they reach it. Without samples and inflation the surface itself is returned.
        /// </summary>
        private static IwSurface ExtendAnalyticSurface(IwAnalyticSurface surface, List<IwVector3d> samples, double inflateFactor)
        {
            if (samples.Count == 0 && DoubleCompare.Zero(inflateFactor, 1e-10))
                return surface;

            var domain = surface.PeriodicUVDomain;
            var unbound = surface.GetUnboundDomain();
            var probe = (IwAnalyticSurface)surface.Copy();
            probe.AdjustSTEPUVDomain(unbound);

            var us = new List<double>();
            var vs = new List<double>();
            foreach (var sample in samples)
            {
                if (probe.DropPoint(sample, out IwVector2d uv, out double _))
                {
                    us.Add(uv.x);
                    vs.Add(uv.y);
                }
            }

            var u = ExtendDirection(domain.UInterval, unbound.GetXInterval(), us, inflateFactor);
            var v = ExtendDirection(domain.VInterval, unbound.GetYInterval(), vs, inflateFactor);
            var result = (IwAnalyticSurface)surface.Copy();
            result.AdjustSTEPUVDomain(new IwPeriodicUVDomain(u, v));
            return result;
        }

        private static IwPeriodicExtent1d ExtendDirection(IwPeriodicExtent1d current, IwExtent1d unbound, List<double> values, double inflateFactor)
        {
            if (current.IsPeriodic && current.Period.HasValue)
            {
                double period = current.Period.Value;
                double scale = 360.0 / period;
                var interval = current.GetLength() >= period - 1e-10
                    ? new AngleInterval(0.0, 360.0)
                    : new AngleInterval(current.Min * scale, current.Max * scale);
                foreach (var value in values)
                    interval = interval.ExtendToInclude(value * scale);
                if (!interval.IsFull())
                    interval = interval.Inflate(interval.Length * inflateFactor);
                if (interval.IsFull())
                    return new IwPeriodicExtent1d(current.Min, current.Min + period, period);
                // The start is taken in the turn that keeps the old domain's start in the new one.
                double start = interval.StartAngle / scale;
                while (start > current.Min + 1e-10)
                    start -= period;
                while (start + period <= current.Min - 1e-10)
                    start += period;
                return new IwPeriodicExtent1d(start, start + interval.Length / scale, period);
            }

            double min = current.Min;
            double max = current.Max;
            foreach (var value in values)
            {
                min = Math.Min(min, value);
                max = Math.Max(max, value);
            }
            double grow = (max - min) * inflateFactor;
            min = Math.Max(min - grow, unbound.Min);
            max = Math.Min(max + grow, unbound.Max);
            return new IwPeriodicExtent1d(min, max, current.Period);
        }
    }
}
