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
    public static partial class RevolutionSweeping
    {
        
        
        /// <summary>
        /// Revolve a curve about an axis. 
        /// The curve can lie in the axis, but the axis will not be extended beyond the domain of the input curve. It is assumed that the axis lies in the plane of the curve. 
        /// The revolution axis direction is allowed to correspond to the +Y or -Y axis in the XY plane; or be perpendicular to the XY plane. 
        /// </summary>
        public static IwSurface Revolve(this IwCurve curve, IwVector2d rotationAxisPoint, IwVector2d rotationAxisDir, double rotationAngle, double tol)
        {
            // The replay is created only when debug logging is on for this area; every use below
            // is null-guarded so the sweep runs the same either way.
            using var replay = ReplayFactory.MakeReplay(RevolveSweepCurveReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions)
                               as RevolveSweepCurveReplay;
            if(replay != null)
            {
                replay.Curve = curve;
                replay.Tolerance = tol;
                replay.RotationAxisPoint = rotationAxisPoint;
                replay.RotationAxisDir = rotationAxisDir;
                replay.RotationAngle = rotationAngle;
            }
            // A null start point is passed, so the revolution starts from the axis system's
            // default origin.
            var result = SweepingBasis.SweepCurveToSurface(curve, new RevolutionSweepAlgorithm(rotationAxisPoint, rotationAxisDir, rotationAngle, tol, null));
            // The replay stores a brep, so the surface is converted only for recording; the caller
            // still gets the surface.
            replay?.SetResult(result.ConvertToBrep());
            return result;
        }

        public static IwBrep Revolve(this Profile2D profile, IwVector2d rotationAxisPoint, IwVector2d rotationAxisDir, double rotationAngle, double tol)
        {
            using var replay = ReplayFactory.MakeReplay(RevolveSweepProfileReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions)
                               as RevolveSweepProfileReplay;
            if (replay != null)
            {
                replay.Profile = profile;
                replay.Tolerance = tol;
                replay.RotationAxisPoint = rotationAxisPoint;
                replay.RotationAxisDir = rotationAxisDir;
                replay.RotationAngle = rotationAngle;
            }
            // The list is seeded with one construction data entry; the sweep appends to it and the
            // last entry holds the finished brep.
            var sweepData = new List<BrepConstructionData> { new BrepConstructionData(tol) }; 
            // A failed sweep returns null before the replay receives a result.
            if (!profile.AddToSweep(rotationAxisPoint, rotationAxisDir, rotationAngle, tol, SweepingOptions.Default(), sweepData))
            {
                return null;
            }
            var result = sweepData.Last().MakeBrep();
            replay?.SetResult(result);
            return result;
        }
        
        public static bool AddToSweep(this Profile2D profile, IwVector2d rotationAxisPoint, IwVector2d rotationAxisDir,
            double rotationAngle, double tol, in SweepingOptions options, List<BrepConstructionData> data, IwVector3d? startPoint = null)
        {
            // The algorithm is created through the interface so the same instance is passed to the
            // shared sweep code, and cast back only to reach AdjustProfile.
            ISweepAlgorithm sweepAlgorithm = new RevolutionSweepAlgorithm(rotationAxisPoint, rotationAxisDir,
                rotationAngle, tol, startPoint);
            var adjustedSweep = ((RevolutionSweepAlgorithm)sweepAlgorithm).AdjustProfile(profile);
            // Only a single adjusted profile is swept; any other count reports failure without
            // adding to the data.
            return adjustedSweep.Count == 1 && SweepingBasis.AddToSweep(adjustedSweep[0], sweepAlgorithm, options, data);
        }

        private partial class RevolutionSweepAlgorithm : ISweepAlgorithm
        {
            private IwAxis2Placement _revolutionSystem;
            private readonly double _rotationAngle;
            private List<double>? _parameters;
            private List<TransformSRT>? _profileTransforms;
            private readonly double _tol;
            private IwVector3d _startPoint;
    
            /// <summary>
            /// Adjust the profile before using Add(Profile2D).
            /// </summary>
            public List<Profile2D> AdjustProfile(Profile2D profile)
            {
                // Each curve may be replaced by several adjusted curves, so loops are rebuilt
                // curve by curve while keeping the outer and inner loop structure.
                var adjusted = new List<Profile2D>();
                var outerCurves = new List<IwCurve>();
                foreach (var curve in profile.OuterLoop)
                {
                    outerCurves.AddRange(AdjustCurve(curve));
                }
                
                var innerLoops = new List<List<IwCurve>>();
                foreach (var innerLoop in profile.InnerLoops)
                {
                    var adjustedInner = new List<IwCurve>();
                    foreach (var innerCurve in innerLoop)
                    {
                        adjustedInner.AddRange(AdjustCurve(innerCurve));
                    }
                    innerLoops.Add(adjustedInner);
                }
                
                adjusted.Add(new Profile2D(outerCurves, innerLoops));
                return adjusted;
            }

            /// <summary>
            /// Returns true if this is a revolve for 360 degrees.
            /// </summary>
            public bool IsClosedSweep() => DoubleCompare.Equal(_rotationAngle, 360, 1e-10);

            /// <summary>
            /// Returns true if the sweep curve is a line or circle that can be revolved about the axis analytically.
            /// A line qualifies if it is not perpendicular to the axis,
            /// and a circle qualifies if its axis is not parallel to the revolution axis.
            /// </summary>
            public bool HasAnalyticSweep(IwCurve curve)
            {
                if (curve is IwLine line)
                {
                    var lineVec = line.LineVector;
                    // A line perpendicular to the axis sweeps a flat disc or ring, so it is left
                    // to lofting; the 0.01 tolerance is angular.
                    return !lineVec.IsPerpendicularTo(_revolutionSystem.ZAxis, 0.01);
                }

                if (curve.IsCircle(out var circlePos, out _, out _, out _))
                {
                    var circleAxis = circlePos.ZAxis;
                    // A circle whose axis is parallel to the revolution axis would only slide over
                    // itself, so it is not treated as analytic.
                    return !circleAxis.IsParallelTo(_revolutionSystem.ZAxis, 0.01);
                }

                return false;
            }
    
            public (IwSurface surface, IwSrfParamType direction) SweepWithoutLofting(IwBSplineCurve curve)
            {
                var profileCurve = curve;
                var origin = _revolutionSystem.Origin;
                var xDir = _revolutionSystem.XAxis;
                var yDir = _revolutionSystem.YAxis;
                // The angle runs from 0 to the rotation angle about the axis system's X/Y plane;
                // the revolve runs along U, matching the U direction used by accuracy checks.
                return (SurfaceCreation.CreateSurfOfRevolution(profileCurve, in origin, in xDir, in yDir, 0, _rotationAngle,
                    GeometryType.PureAnalytic), IwSrfParamType.UDirection);
            }
    
            /// <summary>
            /// Generates profile positions for the sweep.
            /// </summary>
            public List<IwBSplineCurve> GetCurvesForLofting(IwBSplineCurve profileCurve)
            {
                int maxIntervals = 50;
                // Fifty equal steps give the starting positions; 360 degrees gives 7.2 degrees per
                // step and 51 parameters including both ends.
                double step = _rotationAngle / maxIntervals;
                
                _parameters = new List<double>(maxIntervals + 1);
                for (int i = 0; i <= maxIntervals; i++)
                {
                    _parameters.Add(i * step);
                }
        
                CalculateTransforms();
                // Transformed curves that are not B-splines are dropped, so the result can hold
                // fewer than 51 curves.
                return new List<IwBSplineCurve>(_profileTransforms.Select(t => profileCurve.GetTransformed(t) as IwBSplineCurve).Where(c => c != null));
            }

            /// <summary>
            /// Computes the profile at the start or end of the sweep.
            /// </summary>
            public Profile3D PositionProfileAtEnd(Profile2D profile, SweepEnd end)
            {
                // The start profile stays untransformed because the revolve begins at angle 0.
                return profile.GetTransformed3D(end == SweepEnd.Start ? TransformSRT.Identity() : GetLastTransform());
            }

            /// <summary>
            /// Computes end of the sweep. This is used in case of a miter corner.
            /// </summary>
            public IwVector3d GetEndPoint(SweepEnd end)
            {
                // The sweep's start point is used as the reference point; the end point is that
                // point rotated by the last transform.
                return end == SweepEnd.Start ? _startPoint : GetLastTransform().TransformPoint(_startPoint);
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
                // Beyond 1000 positions refinement stops and the current loft is accepted, so the
                // caller's loop always ends.
                if (_parameters!.Count > 1000)
                {
                    IwAssert.Warning("Exceeding maximum number of profile positions. Not checking accuracy");
                    return true;
                }

                // The surface point is mapped back to an angle through its polar angle around the
                // axis; the profile parameter guess is not needed here.
                var refinedParameters = SweepAlgorithmUtilities.GetRefinedSweepParameters(_parameters, new IwExtent1d(0, _rotationAngle, false), loftedSurface, profileCurve,
                    (p, u) => CalculateSweepParameter(p), (p) => CalculateTransform(p), _tol);
                if (refinedParameters != null)
                {
                    _parameters = refinedParameters;
                    // Transforms must be rebuilt after the parameters change, because lofting and
                    // end positioning read them.
                    CalculateTransforms();
                    return false;
                }
                
                return true;
            }
			
            public double GetTol()
            {
                return _tol;
            }

            private void CalculateTransforms()
            {
                _profileTransforms = _parameters!.Select(p => CalculateTransform(p)).ToList();
            }
    
            private TransformSRT CalculateTransform(double parameter)
            {
                return TransformCreator.RotationAroundAxis(_revolutionSystem.Origin, _revolutionSystem.ZAxis, parameter);
            }
            
            private double? CalculateSweepParameter(IwVector3d point)
            {
                // The point is expressed in the revolution axis system and its polar angle in the
                // local XY plane gives the sweep angle in degrees.
                return _revolutionSystem.InvertPoint2d(point).PolarAngleDegrees();
            }

            private TransformSRT GetLastTransform()
            {
                // Before lofting has run there are no cached transforms, so the end rotation is
                // computed directly from the full angle.
                return _profileTransforms != null ? _profileTransforms.Last() : CalculateTransform(_rotationAngle);
            }
        }
    }
}
