using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepAnalysis;
using OblaVio.Creation;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.SurfaceExtensions
{
    public static partial class SurfaceExtensionTools
    {
        /// <summary>
        /// Passed to BrepSampling.SampleOuterFaceEdges when a face's outer edges are sampled.
        /// </summary>
        public const int NCurvedEdgeSamplePoints = 4; //number of sample points per curved edge of the surface to extend

        /// <summary>
        /// Applies this.Inflate(inflateOffsetDist, NCurvedEdgeSamplePoints) but adds the given additional sample vertices into consideration during the resulting surface computation
        /// </summary>
        /// <param name="faceToInclude">list of sample points (beside samples of the face outer edge) for plane extension</param>
        /// <param name="extensionsToInclude">all outer edge points of this surface shall be included for extension</param>
        /// <returns></returns>
        public static IwSurface? GetExtendedSurface(this IwSurface surface, IwFace? faceToInclude, List<PointExtension> extensionsToInclude, double inflateFactor, double tol)
        {
            // Surface types with no case here give null, so callers must handle a missing
            // extension.
            IwSurface? newSurf = surface switch
            {
                IwPlane plane => ExtendPlane(plane, extensionsToInclude, inflateFactor, tol),
                IwCone cone => ExtendCone(cone, faceToInclude, extensionsToInclude, inflateFactor, tol),
                IwSphere sphere => ExtendSphere(sphere, faceToInclude, extensionsToInclude, inflateFactor, tol),
                IwTorus torus => ExtendTorus(torus, faceToInclude, extensionsToInclude, inflateFactor, tol),
                IwBSplineSurface spline => ExtendSplineSurface(spline, extensionsToInclude, inflateFactor, tol),
                IwSurfOfExtrusion extrusion => ExtendSurfOfExtrusion(extrusion, extensionsToInclude, inflateFactor, tol),
                IwSurfOfRevolution revolution => ExtendSurfOfRevolution(revolution, extensionsToInclude, inflateFactor, tol),
                _ => null,
            };
            
            return newSurf;
        }

        /// <summary>
        /// Creates and offsets surfaces of this one, extending them 
        /// </summary>
        public static List<SurfaceOffsetInfo> OffsetSurface(this IwSurface surface, double offsetDist, double tol)
        {
            // Cones, spheres and tori are offset analytically. Every other type goes through
            // CreateOffsetSurface and may yield several surfaces.
            switch (surface)
            {
                case IwCone cone:
                    return OffsetAndTruncateCone(cone, offsetDist, tol);
                case IwSphere sphere:
                    return OffsetSphere(sphere, offsetDist, tol);
                case IwTorus torus:
                    return OffsetTorus(torus, offsetDist, tol);
                default:
                    List<IwSurface> surfs = new();
                    surface.CreateOffsetSurface(offsetDist, tol, surfs);

                    // flip is determined by sign of rotation from parent surface normal to offset surface normal
                    surface.EvaluateNormal(surface.NaturalUVDomain.Mid, true, true, out IwVector3d surfNorm);
                    // Each offset is compared at its own domain midpoint against the parent normal
                    // at the parent's midpoint.
                    return surfs.Select(offsetSurface =>
                    {
                        offsetSurface.EvaluateNormal(offsetSurface.NaturalUVDomain.Mid, true, true, out IwVector3d offsetSurfNorm);
                        // Counts as flipped only when the dot product is negative beyond 1e-10.
                        // Perpendicular normals are treated as not flipped.
                        return new SurfaceOffsetInfo(offsetSurface, DoubleCompare.Negative(offsetSurfNorm.Dot(surfNorm), 1e-10));
                    }).ToList();
            }
        }

        /// <summary>
        /// Combines surface offsetting and surface extension, ensuring extended offsets have appropriate sample points
        /// for there to be sufficient UV domain extension for all outer points
        /// </summary>
        /// <returns></returns>
        public static List<SurfaceOffsetInfo> OffsetAndExtendSurface(this IwSurface surface, double offsetDist, List<PointExtension> extensionsToInclude, double inflateFactor, double tol)
        {
            // The flip flags found here are kept unchanged after the surfaces are extended.
            List<SurfaceOffsetInfo> offsetSurfaces = surface.OffsetSurface(offsetDist, tol);
            return offsetSurfaces.Select(s =>
            {
                // exception case only valid for tori
                if(s.OffsetSurface is not IwOffsetSurface)
                {
                    // The extension can return null, in which case the entry carries a null
                    // surface.
                    return new SurfaceOffsetInfo(
                        offsetSurface: s.OffsetSurface.GetExtendedSurface(faceToInclude: null, extensionsToInclude, inflateFactor, tol),
                        normalFlipped: s.NormalFlipped);
                }

                // handle offset surface edge case
                ((IwOffsetSurface)s.OffsetSurface).CreateExplicitOffset(tol, out IwBSplineSurface? offsetBSpline);
                // Knot removal is skipped when no explicit B-spline was produced, and the
                // unextended offset is then returned.
                offsetBSpline?.RemoveKnots(tol, true, true);
                if (offsetBSpline is null)
                {
                    return s;
                }
               
                return new SurfaceOffsetInfo(
                    offsetSurface: offsetBSpline.GetExtendedSurface(faceToInclude: null, extensionsToInclude: extensionsToInclude, inflateFactor, tol),
                    normalFlipped: s.NormalFlipped);
            }).ToList();
        }

        /// <summary>
        /// Extends the surface of this face with the samples on the face outer
        /// boundary
        /// </summary>
        /// <param name="face"></param>
        public static void ExtendSurfaceOfFace(this IwFace face, double inflateFactor, double tol)
        {
            // An empty extension list means only the inflate factor grows the surface.
            IwSurface? newSurface = face.Surface.GetExtendedSurface(faceToInclude: null, extensionsToInclude: new List<PointExtension>(), inflateFactor, tol);
            if(newSurface is null)
            {
                // Unsupported surface types leave the face unchanged.
                return;
            }
            // Boundaries and edge directions are kept, so the existing edges must still lie on the
            // new surface.
            face.Brep.ReplaceSurface(face, newSurface, false, null, false, false, true);
        }

        /// <summary>
        /// Extends this surface in order that intersection between the surface and this inflated surface contains all sample points from this given surface.
        /// <para>Receives the extension distance of the sample points, this surface must be the result of a intersection operation between two surfaces.</para>
        /// </summary>
        /// <param name="dist3d">3d distance by which the UV domain shall be extended</param>
        public static void Extend(this IwSurface surface, double dist3d)
        {
            switch(surface)
            {
                case IwPlane plane:
                    // dist3d is turned into parameter units using the plane's UV scale on each
                    // axis.
                    plane.AdjustSTEPUVDomain(plane.NaturalUVDomain.GetAbsoluteExpanded(dist3d / plane.UVScale.x, dist3d / plane.UVScale.y));
                    break;
                case IwCylinder cylinder:
                    // An arc of length dist3d spans dist3d / radius in angle, e.g. 2 / 4 = 0.5.
                    // The axial direction is extended by dist3d itself.
                    var uvDistToExtend = dist3d / cylinder.Radius;
                    (double uDistToExtend, double vDistToExtend) = 
                        cylinder.SwapUVFlag ? (dist3d, uvDistToExtend) : (uvDistToExtend, dist3d);
                    cylinder.AdjustSTEPUVDomain(
                        cylinder.PeriodicUVDomain.GetAbsoluteExpanded(uDistToExtend, vDistToExtend));
                    break;
                default:
                    // All other surface types are left unchanged.
                    break;
            }
        }

        /// <summary>
        /// Inflates a torus enough to include all necessary samples
        /// If there are no samples, then a false torus is returned
        /// </summary>
        /// <param name="originalTorus"></param>
        /// <param name="faceToInclude"></param>
        /// <param name="extensionsToInclude"></param>
        /// <param name="tol"></param>
        /// <returns></returns>
        private static IwSurface? ExtendTorus(IwTorus originalTorus, IwFace? faceToInclude, List<PointExtension> extensionsToInclude, double inflateFactor, double tol)
        {
            // no samples given
            if (faceToInclude is null && !extensionsToInclude.Any() && DoubleCompare.Zero(inflateFactor, 1e-10))
            {
                // Nothing to include and no inflation, so the same torus instance is returned.
                return originalTorus;
            }

            IwAxis2Placement placement = originalTorus.RefPosition;

            List<IwVector3d> edgePoints = faceToInclude is not null
                ? BrepSampling.SampleOuterFaceEdges(faceToInclude, NCurvedEdgeSamplePoints)
                : new List<IwVector3d>();
            // Each point is pushed tol along its vector, so it lies beyond the edge rather than on
            // it.
            edgePoints.AddRange(extensionsToInclude.Select(ext => ext.StartPoint + tol * ext.Vector)); // use a dist greater than tol to avoid precision issues

            if (!edgePoints.Any())
            {
                // With no points, only the existing STEP domain is inflated.
                return SurfaceCreation.CreateTorusWithSTEPDomain(in placement, originalTorus.MajorRadius, originalTorus.MinorRadius, originalTorus.STEPUVDomain, inflateFactor, tol);
            }

            return SurfaceCreation.CreateTorusWithSamples(in placement, originalTorus.MajorRadius, originalTorus.MinorRadius, edgePoints, inflateFactor, tol);
        }

        private static List<SurfaceOffsetInfo> OffsetSphere(IwSphere sphere, double offsetDist, double tol)
        {
            // When exactly one of InsideOut or SwapUV is set the normal points inward, so the
            // radius shrinks for a positive offset.
            offsetDist = sphere.InsideOutFlag ^ sphere.SwapUVFlag
                ? -offsetDist
                : offsetDist;
            double newRadius = sphere.Radius + offsetDist;

            // if new radius is negative or invalid, then all we have is an infinitely small sphere
            if(DoubleCompare.LessOrEqual(newRadius, 0, tol))
            {
                // An empty list means no offset surface exists; callers get nothing to extend.
                return new(); // empty, no offset
            }

            IwAxis2Placement placement = sphere.Position;
            var offsetSurface = new IwSphere(placement.Origin, placement.XAxis, placement.YAxis, sphere.PeriodicUVDomain, newRadius, sphere.SwapUVFlag, sphere.InsideOutFlag);
            // The radius changes along the existing normal, so the normal is never reported as
            // flipped.
            return new List<SurfaceOffsetInfo>() { new SurfaceOffsetInfo(offsetSurface, false) };
        }

        private static List<SurfaceOffsetInfo> OffsetTorus(IwTorus torus, double offsetDist, double tol)
        {
            offsetDist = torus.InsideOutFlag ^ torus.SwapUVFlag
                ? -offsetDist
                : offsetDist;
            double newMinorRadius = torus.MinorRadius + offsetDist;

            // if new minor radius is non-positive, then the 'torus' is redundant
            if (DoubleCompare.LessOrEqual(newMinorRadius, 0, tol))
            {
                // A minor radius at or below tolerance leaves no tube.
                return new(); // empty, no offset
            }

            // otherwise, the domain may only include values for which the elevation
            // is still at least slightly positive, if the maximum latitude
            // is 'too low (negative)' there is no valid offset
            if (DoubleCompare.Greater(newMinorRadius, torus.MajorRadius, tol))
            {
                // A point at elevation angle e lies at distance major + minor*cos(e) from the
                // axis. When cos(max elevation) < -major/minor that distance goes negative, e.g.
                // major 2, minor 4 needs cos > -0.5.
                if (DoubleCompare.Less(Math.Cos(IwMath.DegreesToRadians(torus.STEPUVDomain.Max.y)), -torus.MajorRadius / newMinorRadius, 1e-10))
                {
                    return new(); // empty, no offset
                }
            }
            

            IwAxis2Placement placement = torus.Position;
            var offsetSurface = new IwTorus(placement.Origin, placement.XAxis, placement.YAxis, torus.PeriodicUVDomain, torus.MajorRadius, newMinorRadius, torus.SwapUVFlag, torus.InsideOutFlag);
            return new List<SurfaceOffsetInfo>() { new SurfaceOffsetInfo(offsetSurface, false) };
        }

        /// <summary>
        /// Condenses all azimuth angles corresponding to surface samples into a small range of angles 
        /// </summary>
        /// <returns></returns>
        private static AngleInterval GetAzimuthInterval(IwAxis2Placement placement, List<IwVector3d> samplePoints)
        {
            List<IwVector2d> projectedPoints = samplePoints.Select(p => placement.PlaneDropPoint(p)).ToList();
            AngleInterval? orderedAngleInterval = AngleUtilities.IntervalOfOrderedPoints(projectedPoints, 0.01);
            // A null interval is handled by building a tiny 0.02 degree interval around the first
            // point. This assumes samplePoints is not empty.
            if (orderedAngleInterval is null) // no interval, so we have some number of points
            {
                // will never extend fully around
                double zeroIntvAngle = projectedPoints.First().PolarAngleDegrees();
                orderedAngleInterval = new AngleInterval(zeroIntvAngle - 0.01, zeroIntvAngle + 0.01, angleTol: 0.01);
            }

            return orderedAngleInterval.Value;
        }

        /// <summary>
        /// Retrieves all valid UV coordinate points (those with non-zero U or V coordinate)
        /// along a UV line from uvStart to uvEnd, between which nSteps intermediate steps are taken.
        /// </summary>
        /// <param name="surface"></param>
        /// <param name="uvStart"></param>
        /// <param name="uvEnd"></param>
        /// <param name="nSteps"></param>
        /// <returns></returns>
        private static IEnumerable<PointExtension> SampleUVLine(this IwSurface surface, IwVector2d uvStart, IwVector2d uvEnd, int nSteps)
        {
            // The step length is the UV distance, and the position scales uvVec by stepU / totalU.
            // Each step therefore moves an equal fraction of the full vector.
            double totalU = uvStart.Dist(uvEnd);
            IwVector2d uvVec = uvEnd - uvStart;
            
            // Floating-point accumulation may drop the final endpoint. When nSteps is zero the
            // step is zero and the loop never advances.
            for(double stepU = 0; DoubleCompare.LessOrEqual(stepU, totalU); stepU += totalU / nSteps)
            {
                IwVector2d uv = uvStart + (stepU / totalU) * uvVec;

                // only consider valid points
                if (new[] { uv.x, uv.y }.Any(p => !DoubleCompare.Zero(p)))
                {
                    // return the surface point on this UV parameter
                    // and its normal, indicating the direction of extension
                    yield return new PointExtension(surface.PointAt(uv.x, uv.y), surface.NormalAt(uv.x, uv.y));
                }
            }
        }

        private static IwExtent2d DomainFromAzimuthAndEvelationIntervals(AngleInterval azimuthIntv, IwExtent1d elevationIntv)
        {
            IwPeriodicExtent1d azimuthDom = new IwPeriodicExtent1d(azimuthIntv.StartAngle, azimuthIntv.EndAngle, period: 360);
            // The periodic azimuth range is converted into a plain interval that may start at a
            // negative angle, so it can straddle 0 degrees.
            IwExtent1d adjustedAzimuthDom = azimuthDom.ToNegativeNonPeriodic();
            return new IwExtent2d(adjustedAzimuthDom, elevationIntv);
        }
    }
}
