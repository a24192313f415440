/*
 * Sweeps a curve or a 2D profile along a straight line. Lines nearly perpendicular to the Z axis
 * are rejected before any sweep is attempted. LinearSweepAlgorithm builds the result without
 * lofting: the profile is translated to the line start and extruded along the line. End profiles
 * are positioned by translation alone. The extension methods record their inputs in a debug replay
 * and pass the algorithm to the shared sweeping code.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.Profiles;
using OblaVio.Transformations;
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Sweeping;

public static partial class LinearSweeping
{
    private partial class LinearSweepAlgorithm : ISweepAlgorithm
    {
        /// <summary>
        /// Its length sets the extent of the extrusion along the V parameter.
        /// </summary>
        private IwVector3d _sweepVec;
        private IwVector3d _lineStart;
        private IwVector3d _lineEnd;
        /// <summary>
        /// Direction passed to the extruded surface.
        /// </summary>
        private IwVector3d _sweepDir;
        private readonly double _tol;

       
        #region void members

        /// <summary>
        /// A linear sweep has no lofting positions, so reaching either lofting member trips an
        /// assertion.
        /// </summary>
        public bool CheckAccuracyAndUpdate(IwSurface loftedSurface, IwCurve profileCurve)
        {
            IwAssert.Fails();
            return true;
        }

        public List<IwBSplineCurve> GetCurvesForLofting(IwBSplineCurve profileCurve)
        {
            IwAssert.Fails();
            return null!;
        }

        public double GetTol()
        {
            return _tol;
        }

        #endregion

        public bool IsClosedSweep()
        {
            // A line path never closes on itself.
            return false;
        }

        public Profile3D? PositionProfileAtEnd(Profile2D profile, SweepEnd end)
        {
            // Only a translation is applied, so the profile keeps its orientation at both ends.
            var transform = end == SweepEnd.Start
                ? TransformCreator.Translation(_lineStart)
                : TransformCreator.Translation(_lineEnd);

            return profile.GetTransformed3D(transform);
        }

        public (IwSurface?, IwSrfParamType) SweepWithoutLofting(IwBSplineCurve 
            profileCurve)
        {
            // no lofting needed for linear sweeps
            var transformedProfile = profileCurve.GetTransformed(TransformCreator.Translation(_lineStart));
            // U follows the profile's parameter interval and V runs from 0 to the sweep vector's
            // length. For example, a path of length 10 gives V in [0, 10].
            IwSurfOfExtrusion extrudedSrf = new(transformedProfile, _sweepDir,
                new IwPeriodicUVDomain(new IwVector2d(transformedProfile.STEPInterval.Min, 0), new IwVector2d(transformedProfile.STEPInterval.Max, _sweepVec.Length()), null,
                    null), false);

            return (extrudedSrf, IwSrfParamType.VDirection);
        }
    }

    public static IwSurface? SweepAlongLine(this IwCurve curve, IwLine line, double tol)
    {
        // A line within 0.01 of perpendicular to Z yields no surface.
        if (line.LineVector.IsPerpendicularTo(IwVector3d.UnitZ, 0.01))
        {
            return null;
        }

        using var replay = ReplayFactory.MakeReplay(LinearSweepCurveReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions);
        if (replay is LinearSweepCurveReplay sweepReplay)
        {
            sweepReplay.Curve = curve;
            sweepReplay.Path = line;
            sweepReplay.Tolerance = tol;
        }

        var result = SweepingBasis.SweepCurveToSurface(curve, new LinearSweepAlgorithm(line, tol));
        (replay as SweepReplay)?.SetResult(result.ConvertToBrep());
        return result;
    }

    public static IwBrep? SweepAlongLine(this Profile2D profile, IwLine line, double tol)
    {
        using var replay = ReplayFactory.MakeReplay(LinearSweepProfileReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions);
        if (replay is LinearSweepProfileReplay sweepProfileReplay)
        {
            sweepProfileReplay.Profile = profile;
            sweepProfileReplay.Path = line;
            sweepProfileReplay.Tolerance = tol;
        }

        List<BrepConstructionData> data = new() { new BrepConstructionData(tol) };
        // The line check is done inside AddToSweep, which returns false for a rejected line, so
        // this method returns null.
        if (!profile.AddToSweep(line, tol, SweepingOptions.Default(), data))
        {
            return null;
        }
        var sweepResult = data.Last().MakeBrep();
        (replay as SweepReplay)?.SetResult(sweepResult);
        return sweepResult;
    }

    public static bool AddToSweep(this Profile2D profile, IwLine line, double tol, in SweepingOptions options, List<BrepConstructionData> data)
    {
        if (line.LineVector.IsPerpendicularTo(IwVector3d.UnitZ, 0.01))
        {
            return false;
        }
            
        // Unlike the 3D-curve sweep, the caller's profile is passed through without being copied.
        return SweepingBasis.AddToSweep(profile, new LinearSweepAlgorithm(line, tol), in options, data);
    }
}
