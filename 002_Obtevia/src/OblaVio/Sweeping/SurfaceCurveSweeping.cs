using Teltazo.SolidsSharp;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Creation;
using OblaVio.BrepTranslation;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Profiles;
using OblaVio.Transformations;
using OblaVio.BrepVariants;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static OblaVio.Transformations.TransformationExtensions;

// ReSharper disable once CheckNamespace
namespace OblaVio.Sweeping
{
    public static partial class SurfaceCurveSweeping
    {
        /// <summary>
        /// Sweep a curve along a directrix and a reference surface. The directrix is the sweep curve.
        /// The reference surface determines a normal direction along the directrix, and therefore an orientation of the curve.
        /// See the example in the SolidSharp documentation. https://documentation.teltazo.com/SolidSharp/Extension/revsweep_surfcurve.html
        /// </summary>
        public static IwSurface SweepAlongSurfaceCurve(this IwCurve curve, IwCurve directrix, IwSurface referenceSurface, double tol)
        {
            // Composite directrices are not supported by the curve sweep and return null before
            // any replay is recorded.
            if (directrix is IwCompositeCurve) return null;

            using var replay = ReplayFactory.MakeReplay(SurfaceSweepCurveReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions)
                               as SurfaceSweepCurveReplay;
            if (replay != null)
            {
                replay.Curve = curve;
                replay.Tolerance = tol;
                replay.Directrix = directrix;
                replay.RefSurface = referenceSurface;
            }

            var result = SweepingBasis.SweepCurveToSurface(curve,
                new SurfaceCurveSweepAlgorithm(directrix, referenceSurface, tol));
            replay?.SetResult(result.ConvertToBrep());
            return result;
        }

        public static IwBrep SweepAlongSurfaceCurve(this Profile2D profile, IwCurve directrix, IwSurface referenceSurface, double tol)
        {
            using var replay = ReplayFactory.MakeReplay(SurfaceSweepProfileReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions)
                               as SurfaceSweepProfileReplay;
            if (replay != null)
            {
                replay.Profile = profile;
                replay.Tolerance = tol;
                replay.Directrix = directrix;
                replay.RefSurface = referenceSurface;
                replay.SweepWithSplit = false;
                replay.SplitByPlane = false;
            }
                
            // A composite directrix is handled only for a plane reference surface, where the plane
            // normal fixes the orientation and the 3D curve sweep is used instead.
            if (directrix is IwCompositeCurve)
            {
                if (referenceSurface is IwPlane refPlane)
                {
                    var brep = Curve3DSweeping.SweepAlong3DCurve(profile, directrix, refPlane.Normal, true, tol, false);
                    replay?.SetResult(brep);
                    return brep;
                }

                // For composite directrices on non-planar surfaces nothing is built and no replay
                // result is set.
                return null;
            }
            
            var sweep = SweepingBasis.SweepProfileToSolid(profile,
                new SurfaceCurveSweepAlgorithm(directrix, referenceSurface, tol));
            replay?.SetResult(sweep);
            return sweep;
        }

        /// <summary>
        /// Sweep a Profile2D along the directrix curve and the reference surface.
        /// If the curve does not lie on the reference surface it will first be projected onto that surface.
        /// The sweep algorithm will be split into smaller pieces using split curves along the directrix. In case the sweep is via cross section then we can use split by plane curves instead.
        /// In cast of a closed directrix, profiles will be divided evenly between the segments.
        /// </summary>
        public static List<IwBrep> SweepAlongSurfaceCurveWithSplit(this Profile2D profile, IwCompositeCurve directrix, IwSurface referenceSurface, double tol, bool splitByPlane = false)
        {
            using var replay = ReplayFactory.MakeReplay(SurfaceSweepProfileReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions)
                               as SurfaceSweepProfileReplay;
            if (replay != null)
            {
                replay.Profile = profile;
                replay.Tolerance = tol;
                replay.Directrix = directrix;
                replay.RefSurface = referenceSurface;
                replay.SweepWithSplit = true;
                replay.SplitByPlane = splitByPlane;
            }
           
            // Only a plane reference surface is supported; its normal gives the constant up
            // direction for the split sweep.
            if (referenceSurface is IwPlane refPlane)
            {
                var brepList = Curve3DSweeping.SweepAlong3DCurveWithSplit(profile, directrix, refPlane.Normal, true, tol, splitByPlane, false);
                replay?.SetResult(brepList);
                return brepList;
            }

            // Non-planar reference surfaces give null rather than an empty list.
            return null;
        }

        private partial class SurfaceCurveSweepAlgorithm : ISweepAlgorithm
        {
            private IwCurve directrix;
            private IwSurface referenceSurface;
            private List<double>? parameters;
            private List<TransformSRT>? profileTransforms;
            private double tol;

            public SurfaceCurveSweepAlgorithm(IwCurve directrix, IwSurface referenceSurface, double tol)
            {
                this.directrix = directrix;
                this.referenceSurface = referenceSurface;
                // Initial positions are 50 samples over the directrix's natural interval,
                // including both ends.
                parameters = directrix.SampleCurveParams(directrix.NaturalInterval, true, true, false, 50).ToList();
                // Transforms are computed here because lofting and end positioning read them
                // directly and assume they exist.
                CalculateTransforms();
                this.tol = tol;
            }

            /// <summary>
            /// Returns true if the directrix is a closed curve.
            /// </summary>
            public bool IsClosedSweep() => directrix.IsClosed();

            /// <summary>
            /// This sweep is always done by lofting; it offers no analytic, planar or direct
            /// surface path.
            /// </summary>
            public bool HasAnalyticSweep(IwCurve curve) => false;
            public IwPlane? SweepToPlane(IwCurve curve) => null;

            /// <summary>
            /// Analytic sweeps are not supported for this sweep; no surface is returned.
            /// </summary>
            public (IwSurface? surface, IwSrfParamType direction) SweepAnalytic(IwCurve curve)
            {
                return (null, IwSrfParamType.UDirection);
            }
    
            public (IwSurface? surface, IwSrfParamType direction) SweepWithoutLofting(IwBSplineCurve curve)
            {
                return (null, IwSrfParamType.UDirection);
            }
    
            public List<IwBSplineCurve> GetCurvesForLofting(IwBSplineCurve profileCurve)
            {
                // Transformed curves that are not B-splines are dropped from the loft input.
                return new List<IwBSplineCurve>(profileTransforms!.Select(t => profileCurve.GetTransformed(t) as IwBSplineCurve).Where(c => c != null));
            }

            /// <summary>
            /// Computes the profile at the start or end of the sweep.
            /// </summary>
            public Profile3D PositionProfileAtEnd(Profile2D profile, SweepEnd end)
            {
                // Both ends come from cached transforms, so the profile is placed by the first and
                // last sampled directrix positions.
                return profile.GetTransformed3D(end == SweepEnd.Start ? profileTransforms!.First() : profileTransforms!.Last());
            }

            /// <summary>
            /// Computes end of the sweep. This is used in case of a miter corner.
            /// </summary>
            public IwVector3d GetEndPoint(SweepEnd end)
            {
                // End points are the directrix's own ends, unlike the revolve, which rotates a
                // reference point.
                return end == SweepEnd.Start ? directrix.StartPoint : directrix.EndPoint;
            }

            /// <summary>
            /// Computes curvature with sample points on the sweep surface. Checks whether the deviation of these
            /// points to the correspondng points on the profile is less than the surface tolerance everywhere.
            /// If this check fails it adds additional profile positions halfway between existing ones on the failed
            /// interval and returns false. This function will be called until the accuracy is matched or until it
            /// has added too many profle positions.
            /// </summary>
            public bool CheckAccuracyAndUpdate(IwSurface loftedSurface, IwCurve profileCurve)
            {
                // Above 1000 positions refinement stops and the current loft is accepted to bound
                // the number of passes.
                if (parameters!.Count > 1000) 
                {
                    IwAssert.Warning("Exceeding maximum number of profile positions. Not checking accuracy");
                    return true;
                }

                // Surface points are projected onto the directrix, using the interval midpoint as
                // the starting guess.
                var refinedParameters = SweepAlgorithmUtilities.GetRefinedSweepParameters(parameters, directrix.NaturalInterval, loftedSurface, profileCurve,
                    (p, u) => SweepAlgorithmUtilities.FindParameterOnSweepCurve(directrix, p, u), (p) => CalculateTransform(p), tol);
                if (refinedParameters is not null)
                {
                    parameters = refinedParameters;
                    CalculateTransforms();
                    return false;
                }
                
                return true;
            }
			
            public double GetTol()
            {
                return tol;
            }
    
            private void CalculateTransforms()
            {
                profileTransforms = parameters!.Select(p => CalculateTransform(p)).ToList();
            }
        }
    }
}
