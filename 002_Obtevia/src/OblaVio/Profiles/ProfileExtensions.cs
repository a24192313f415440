using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Creation;
using OblaVio.CurveAnalysis;
using OblaVio.DebugUtilities;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Profiles
{
    public static class ProfileExtensions
    {
        /// <summary>
        /// Calculate the bounding box of the profile.
        /// </summary>
        /// <remarks>
        /// Since the outer curve loop is defined to bound the inner curve loops,
        /// we can limit our computations to the outer curve loop only.
        /// </remarks>
        public static IwExtent2d? CalculateBoundingBox(this Profile2D profile)
        {
            IwExtent2dBuilder builder = new IwExtent2dBuilder();

            // Only the outer loop is visited because it bounds the inner loops; an empty outer
            // loop leaves the builder empty.
            foreach (IwCurve curve in profile.OuterLoop)
            {
                // The domain of a 2D curve is used as its planar extent.
                IwExtent2d? curveBBox =  curve.CalculateDomain();
                builder.AddExtent(curveBBox);
            }

            return builder.ToExtent();
        }

        /// <summary>
        /// Like the 2D version, only the outer loop contributes, since it encloses every inner
        /// loop.
        /// </summary>
        public static IwExtent3d? CalculateBoundingBox(this Profile3D profile)
        {
            IwExtent3dBuilder builder = new IwExtent3dBuilder();

            foreach (IwCurve curve in profile.OuterLoop)
            {
                IwExtent3d? curveBBox = curve.CalculateBoundingBox(false);
                builder.AddExtent(curveBBox);
            }

            return builder.ToExtent(0);
        }

        public static IwPlane GetProfilePlane(this Profile3D profile)
        {
            // Each curve is sampled without its end point, because the next curve starts there; at
            // least three samples per curve give the plane fit enough points.
            List<IwVector3d> sampledPoints = profile.OuterLoop
                .SelectMany(c => c.SampleCurve(c.NaturalInterval, includeStart: true, includeEnd: false, reverse: false, numberCurvedEdgeSamples: 3))
                .ToList();

            // Throws when the outer loop yields no samples, so the profile must have at least one
            // curve.
            var refPoint = sampledPoints[0];
            var refNormal = profile.Normal;

            // The plane keeps the profile normal, passes through the first sample and its domain
            // takes in all samples.
            var plane = SurfaceCreation.CreatePlaneWithSamples(
               pointOnPlane: refPoint,
               planeNormal: refNormal,
               samples: sampledPoints);

            return plane;
        }

        /// <summary>
        /// Draw the curves of the profile, and display the orientation of each curve on the display using visible arrows.
        /// </summary>
        public static void DrawWithOrientation(this Profile2D profile)
        {
            IwExtent2d? extent = CalculateBoundingBox(profile);

            // A profile without an extent has nothing to draw, so no scale can be derived.
            if (extent is null) return;

            // The arrow size is one hundredth of the diagonal: a 300 by 400 box has diagonal 500
            // and arrows of scale 5.
            double diag = extent.Value.DiagonalVector.Length();

            // The bounding box of the profile is a good indicator of the size of the profile.
            // We use this as a scale to draw the curve arrow, such that they always appear
            // in a similar size over different profiles.

            double scaleArrow = diag / 100;

            for (int i = 0; i < profile.OuterLoop.Count; i++)
            {
                // Curves are numbered by their position in the loop, so the drawing shows the loop
                // order.
                profile.OuterLoop[i].DrawWithNumberAndOrientation(i, scaleArrow, IwVector3d.UnitX, IwVector3d.UnitY);
            }

            foreach (List<IwCurve> innerloop in profile.InnerLoops)
            {
                for (int i = 0; i < innerloop.Count; i++)
                {
                    // Numbering restarts at zero for each inner loop.
                    innerloop[i].DrawWithNumberAndOrientation(i, scaleArrow, IwVector3d.UnitX, IwVector3d.UnitY);
                }
            }
        }

        /// <summary>
        /// The maximum tolerance to ensure closedness for the profile, taken over the outer
        /// loop and all inner loops.
        /// </summary>
        public static double ClosedNessTolProfile(this Profile2D profile)
        {
            // The outer loop tolerance is the starting maximum, so a profile without inner loops
            // returns just that value.
            double largestTol = profile.OuterLoop.ClosedNessTolCurveLoop();

            foreach (var curveLoop in profile.InnerLoops)
            {
                double curveLoopTol = curveLoop.ClosedNessTolCurveLoop();

                if (curveLoopTol > largestTol)
                {
                    largestTol = curveLoopTol;
                }
            }

            return largestTol;
        }

        public static double ClosedNessTolProfile(this Profile3D profile)
        {
            // Same rule as the 2D overload, shared through the list-based helper.
            return ClosedNessTolCurveLoops(profile.OuterLoop, profile.InnerLoops);
        }

        public static double ClosedNessTolCurveLoops(List<IwCurve> outerLoop, List<List<IwCurve>> innerLoops)
        {
            // The result is the largest closing gap over all loops, so a single loose loop sets
            // the tolerance for the whole profile.
            double largestTol = outerLoop.ClosedNessTolCurveLoop();

            foreach (var curveLoop in innerLoops)
            {
                double curveLoopTol = curveLoop.ClosedNessTolCurveLoop();

                if (curveLoopTol > largestTol)
                {
                    largestTol = curveLoopTol;
                }
            }

            return largestTol;
        }

        /// <summary>
        /// The maximum tolerance to ensure closedness between two successive start 
        /// and end points in the curve loop.
        /// The closedness tolerance is defined as the maximum distance, multiplied
        /// by 1.01 to ensure a small margin.
        /// </summary>
        private static double ClosedNessTolCurveLoop(this List<IwCurve> curveLoop)
        {
            double maxDistance = 0;

            for (int i = 0; i < curveLoop.Count; i++)
            {
                // For the first curve the previous curve is the last one, which also checks the
                // joint that closes the loop.
                var end = i == 0 ? curveLoop[curveLoop.Count - 1].EndPoint : curveLoop[i - 1].EndPoint;
                double distance = curveLoop[i].StartPoint.DistanceBetween(end);

                if (distance > maxDistance)
                {
                    maxDistance = distance;
                }
            }

            // The 1% margin keeps the largest gap itself within tolerance: a gap of 0.2 gives
            // 0.202. An empty loop returns 0.
            return 1.01 * maxDistance;
        }

    }
}
