/*
 * Sweeps a curve or a 2D profile along a 3D path curve. The public extension methods record their
 * inputs in a debug replay and pass a Curve3DSweepAlgorithm to the shared sweeping code. The
 * algorithm samples the path, builds one profile frame per sample, and returns the profile placed
 * at each frame as lofting sections. Frames are either built independently against the reference
 * direction or carried forward from the previous frame. GetCurvesForLofting must run before
 * CheckAccuracyAndUpdate, because it fills the sample parameters that the accuracy check refines.
 * SegmentStreamer splits a composite path into its lines and circles and merged runs of the other
 * segments.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepTranslation;
using OblaVio.BrepValidation;
using OblaVio.BrepVariants;
using OblaVio.CurveAnalysis;
using OblaVio.MathUtilities;
using OblaVio.Profiles;
using OblaVio.Transformations;
using Obtevia;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.Sweeping;

public static partial class Curve3DSweeping
{
    private partial class Curve3DSweepAlgorithm : ISweepAlgorithm
    {
        private readonly double _tol;
        private readonly IwCurve _sweepCurve;
        /// <summary>
        /// Unitized in the constructor, so later frame code can rely on a unit reference direction.
        /// </summary>
        private IwVector3d _referenceDir;
        /// <summary>
        /// When true, every frame is built directly against the reference direction. When false,
        /// only the first frame is, and each later frame is derived from the one before it.
        /// </summary>
        private readonly bool _referenceDirFixed;
        /// <summary>
        /// Sample parameters on the path, kept in the same order as _profileTransforms. Null until
        /// GetCurvesForLofting runs for the first time.
        /// </summary>
        private List<double>? _parameters;
        /// <summary>
        /// One frame per entry of _parameters. Set to null whenever any frame cannot be built.
        /// </summary>
        private List<TransformSRT>? _profileTransforms;

        public Curve3DSweepAlgorithm(IwCurve sweepCurve, IwVector3d referenceDir, bool referenceDirFixed, double tol)
        {
            _referenceDir = referenceDir;
            _referenceDir.Unitize();
            _referenceDirFixed = referenceDirFixed;
            _tol = tol;
            _sweepCurve = sweepCurve;
        }


        public bool IsClosedSweep()
        {
            return _sweepCurve.IsClosed();
        }

        public bool HasAnalyticSweep(IwCurve curve)
        {
            // A line is always accepted. A circle is accepted when the frame may follow the path,
            // or when the fixed reference direction is parallel or antiparallel to the circle's
            // axis. Every other curve is rejected.
            bool CanBeSweptAnalytically(IwCurve sweepCurve)
            {
                if (sweepCurve.IsLine())
                {
                    return true;
                }

                if (sweepCurve.IsCircle(out var circlePl, out _, out var startAngle, out var endAngle))
                {
                    return !_referenceDirFixed || VectorCompare.IsBiparallel(_referenceDir, circlePl.ZAxis);
                }
                return false;
            }

            // check all of its segments for one that can't be swept analytically
            if (_sweepCurve is IwCompositeCurve comp)
            {
                // A composite path qualifies only if every segment's underlying curve does, so one
                // spline segment rejects the whole path.
                for (int i = 0; i < comp.GetNumSegments(); i++)
                {
                    if (!CanBeSweptAnalytically(comp.GetCurveSegment(i).m_pParentCurve!))
                    {
                        return false;
                    }
                }
                return true;
            }
            return CanBeSweptAnalytically(_sweepCurve);
        }

        public IwPlane? SweepToPlane(IwCurve curve)
        {
            return null;
        }

        public (IwSurface?, IwSrfParamType) SweepWithoutLofting(IwBSplineCurve curve)
        {
            return (null, IwSrfParamType.UDirection);
        }

        public List<IwBSplineCurve> GetCurvesForLofting(IwBSplineCurve profileCurve)
        {
            // Sampling and frame building happen only on the first call. Later calls reuse the
            // cached frames, including frames rebuilt by CheckAccuracyAndUpdate.
            if (_profileTransforms == null)
            {
                _parameters = CurveAnalysis.CurveAnalysis.SampleCurveParams(_sweepCurve, _sweepCurve.NaturalInterval, true, true, false, 50).ToList();
                CalculateTransforms();
            }

            // If CalculateTransforms could not build a frame, _profileTransforms stays null and
            // null is returned, so the caller gives up lofting.
            if (_profileTransforms == null)
            {
                return null!;
            }
            // Each frame produces one section. A transformed result that is not a B-spline is
            // dropped, so the list can be shorter than the number of frames.
            return new List<IwBSplineCurve>(_profileTransforms.Select(t => profileCurve.GetTransformed(t) as IwBSplineCurve).Where(c => c != null));
        }

        public TransformSRT? GetFirstTransform()
        {
            if (_profileTransforms != null)
            {
                return _profileTransforms.First();
            }

            // Before any frames are cached, the start frame is computed against the reference
            // direction at the start of the path's natural interval.
            return CalculateTranformFixedRef(_sweepCurve.NaturalInterval.Min);
        }

        public TransformSRT? GetLastTransform()
        {
            if (_profileTransforms == null)
            {
                if (_referenceDirFixed || _sweepCurve.IsLine())
                {
                    // With a fixed reference, or along a line, the end frame needs no propagation
                    // and is computed directly at the end of the interval.
                    return CalculateTranformFixedRef(_sweepCurve.NaturalInterval.Max);
                }

                if (_sweepCurve.IsCircle(out IwAxis2Placement circlePl, out _, out var startAngle, out var endAngle))
                {
                    var startTransform = CalculateTranformFixedRef(_sweepCurve.NaturalInterval.Min);
                    if (!startTransform.HasValue)
                    {
                        return null;
                    }
                    // On a circle, the end frame is the start frame rotated about the circle axis
                    // by the swept angle. For example, a start angle of 0 and an end angle of π/2
                    // gives a quarter-turn rotation.
                    return startTransform.Value.ConcatenateBefore(TransformCreator.RotationAroundAxis(circlePl.Origin, circlePl.ZAxis, endAngle - startAngle));
                }
            }
            return _profileTransforms!.Last();
        }

        public Profile3D? PositionProfileAtEnd(Profile2D profile, SweepEnd end)
        {
            // Returns null when no frame can be built for the requested end.
            var transform = end == SweepEnd.Start ? GetFirstTransform() : GetLastTransform();
            if (transform.HasValue)
            {
                return profile.GetTransformed3D(transform.Value);
            }
            return null;
        }

        public bool CheckAccuracyAndUpdate(IwSurface loftedSurface, IwCurve profileCurve)
        {
            // Above 1000 sample positions, refinement stops and the current loft is accepted as
            // accurate.
            if (_parameters!.Count > 1000)
            {
                IwAssert.Warning("Exceeding maximum number of profile positions. Not checking accuracy");
                return true;
            }

            // Returns new parameters when the lofted surface departs from the sweep by more than
            // _tol, and null otherwise. Intermediate frames for the check come from
            // CalculateIntermediateTransform.
            var refinedParams = SweepAlgorithmUtilities.GetRefinedSweepParameters(_parameters!, _sweepCurve.NaturalInterval,
                loftedSurface, profileCurve, (p, u) => SweepAlgorithmUtilities.FindParameterOnSweepCurve(_sweepCurve, p, u),
                p => CalculateIntermediateTransform(p), _tol);

            if (refinedParams != null)
            {
                // Refined positions replace the samples and the frames are rebuilt. Returning
                // false asks for another loft, which the next GetCurvesForLofting call builds from
                // these frames.
                _parameters = refinedParams;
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
            // Fixed-reference frames are independent of each other. If any one fails, the whole
            // list becomes null rather than leaving a gap that would misalign frames with
            // _parameters.
            if (_referenceDirFixed)
            {
                _profileTransforms = new List<TransformSRT>();
                foreach (var param in _parameters!)
                {
                    var t = CalculateTranformFixedRef(param);
                    if (!t.HasValue)
                    {
                        _profileTransforms = null;
                        return;
                    }
                    _profileTransforms.Add(t.Value);
                }
                return;
            }

            // The moving frame starts from the reference-based frame at the first sample, so
            // _parameters must be non-empty.
            var firstTransform = CalculateTranformFixedRef(_parameters![0]);
            if (!firstTransform.HasValue)
            {
                _profileTransforms = null;
                return;
            }
            _profileTransforms = new List<TransformSRT>(new[] { firstTransform.Value });
            for (int i = 1; i < _parameters!.Count; i++)
            {
                // Each frame is propagated from the one just added, so the samples must stay in
                // ascending order along the path.
                _profileTransforms.Add(CalculateTransformIncremental(_parameters[i], _profileTransforms.Last()));
            }
        }

        private TransformSRT CalculateTransformIncremental(double param, TransformSRT prevTransf)
        {
            // The new frame sits at the path point and is oriented from the path tangent combined
            // with the previous frame's Y axis. Its orientation therefore depends on the earlier
            // frames, not on the global reference.
            _sweepCurve.Evaluate1st(param, true, out var loc, out var tangent);
            tangent.MakeUnitOrthoVectors(prevTransf.YAxis, out _, out var xDir, out var zDir);
            // The z direction is negated before the frame is built.
            zDir = -zDir;
            return new TransformSRT(loc, zDir, xDir);
        }
        private TransformSRT CalculateIntermediateTransform(double param)
        {
            TransformSRT? transform = null;
            // A fixed reference gives the frame directly. If that fails, the propagation branch
            // below serves as the fallback.
            if (_referenceDirFixed)
            {
                transform = CalculateTranformFixedRef(param);
            }

            if (!transform.HasValue)
            {
                // Finds the first sample at or after param and propagates from the sample before
                // it. For example, with samples [0, 0.5, 1] and param 0.7, index 2 is found and
                // the frame at 0.5 is propagated.
                var paramOnSweepCurve = _parameters!.FindIndex(p => DoubleCompare.GreaterOrEqual(p, param));
                if (paramOnSweepCurve == -1)
                {
                    // A parameter past the last sample is propagated from the last frame.
                    transform = CalculateTransformIncremental(param, _profileTransforms!.Last());
                }
                else if (paramOnSweepCurve == 0)
                {
                    // A parameter at or before the first sample reuses the first frame unchanged.
                    transform = _profileTransforms![0];
                }
                else
                {
                    transform = CalculateTransformIncremental(param, _profileTransforms![paramOnSweepCurve - 1]);
                }
            }
            return transform.Value;
        }
    }

    public static IwSurface? SweepAlong3DCurve(this IwCurve curve, IwCurve sweepCurve, IwVector3d referenceDir,
        bool referenceDirFixed, double tol)
    {
        // A composite path whose segments do not meet tangentially is rejected with null.
        if (sweepCurve is IwCompositeCurve compositeCurve)
        {
            if (!compositeCurve.CompositeCurveIsTangent())
            {
                return null;
            }
        }

        // The replay object is created only when the factory supports it. The following type
        // checks skip recording when it is absent.
        using var replay = ReplayFactory.MakeReplay(Curve3DSweepCurveReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions);
        if (replay is Curve3DSweepCurveReplay curve3dSweepReplay)
        {
            curve3dSweepReplay.Curve = curve;
            curve3dSweepReplay.Path = sweepCurve;
            curve3dSweepReplay.Tolerance = tol;
            curve3dSweepReplay.ReferenceDir = referenceDir;
            curve3dSweepReplay.ReferenceDirFixed = referenceDirFixed;
        }

        var result = SweepingBasis.SweepCurveToSurface(curve, new Curve3DSweepAlgorithm(sweepCurve, referenceDir, referenceDirFixed, tol));
        (replay as SweepReplay)?.SetResult(result.ConvertToBrep());

        return result;
    }

    public static IwBrep? SweepAlong3DCurve(this Profile2D profile, IwCurve sweepCurve, IwVector3d referenceDir, bool referenceDirFixed, double tol, bool linearMiters = false)
    {
        using var replay = ReplayFactory.MakeReplay(Curve3DSweepProfileReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions);
        if (replay is Curve3DSweepProfileReplay sweepProfileReplay)
        {
            sweepProfileReplay.Profile = profile;
            sweepProfileReplay.Path = sweepCurve;
            sweepProfileReplay.Tolerance = tol;
            sweepProfileReplay.ReferenceDir = referenceDir;
            sweepProfileReplay.ReferenceDirFixed = referenceDirFixed;
            sweepProfileReplay.SweepWithSplit = false;
            sweepProfileReplay.SplitByPlane = false;
            sweepProfileReplay.LinearMiters = linearMiters;
        }

        List<BrepConstructionData> data = new() { new BrepConstructionData(tol) };
        SweepingOptions options = SweepingOptions.Default();
        // Segments are combined when the path is a single curve or a tangent composite.
        options.CombineCurves = sweepCurve is not IwCompositeCurve comp || comp.CompositeCurveIsTangent();
        options.LinearMiters = linearMiters;

        // AddToSweep works on a copy of the profile, not on the caller's profile, and fills the
        // construction data list.
        if (!profile.Copy().AddToSweep(sweepCurve, referenceDir, referenceDirFixed, tol, options, data))
        {
            return null;
        }
        var sweepResult = data.Last().MakeBrep();

        // A closed path that was swept segment by segment, with a profile that has holes, needs
        // its shells and regions rebuilt.
        if (!options.CombineCurves && sweepCurve.IsClosed() && profile.InnerLoops.Any())
        {
            BrepRepairer.RecreateShellsAndRegions(sweepResult);
        }

        (replay as SweepReplay)?.SetResult(sweepResult);

        return sweepResult;
    }

    /// <summary>
    /// Exposed functions without "options" parameter.
    /// </summary>
    public static List<IwBrep>? SweepAlong3DCurveWithSplit(this Profile2D profile, IwCompositeCurve sweepCurve, IwVector3d referenceDir, bool referenceDirFixed, double tol, bool splitByPlane = false, bool linearMiters = false)
    {
        using var replay = ReplayFactory.MakeReplay(Curve3DSweepProfileReplay.Name, QLogLevel.Debug, QLogArea.SolidsExtensions);
        if (replay is Curve3DSweepProfileReplay sweepProfileReplay)
        {
            sweepProfileReplay.Profile = profile;
            sweepProfileReplay.Path = sweepCurve;
            sweepProfileReplay.Tolerance = tol;
            sweepProfileReplay.ReferenceDir = referenceDir;
            sweepProfileReplay.ReferenceDirFixed = referenceDirFixed;
            sweepProfileReplay.SweepWithSplit = true;
            sweepProfileReplay.SplitByPlane = splitByPlane;
            sweepProfileReplay.LinearMiters = linearMiters;
        }

        List<BrepConstructionData> data = new() { new BrepConstructionData(tol) };
        SweepingOptions options = SweepingOptions.Default();
        // A null path counts as tangent here. MultiShells together with the split options lets the
        // sweep fill several construction data entries.
        options.CombineCurves = sweepCurve?.CompositeCurveIsTangent() ?? true;
        options.LinearMiters = linearMiters;
        options.MultiShells = true;
        options.SplitByPlane = splitByPlane;

        if (!profile.Copy().AddToSweep(sweepCurve, referenceDir, referenceDirFixed, tol, options, data))
        {
            return null;
        }

        var result = new List<IwBrep>();
        // Each construction data entry becomes its own Brep, in list order.
        foreach (var constructionData in data)
        {
            result.Add(constructionData.MakeBrep());
        }

        (replay as SweepReplay)?.SetResult(result);
        return result;
    }

    internal static IEnumerable<IwCurve> SegmentStreamer(IwCompositeCurve compCurve)
    {
        var splineCurves = new List<IwCurve>();
        var senses = new List<bool>();
        IwBSplineCurve? combinedCurve = null;

        // Merges the pending non-analytic segments into one NURBS curve, all with forward sense,
        // and empties the buffers. It returns false when nothing is pending, so no empty curve is
        // yielded.
        bool CombineCurves(ref IwBSplineCurve? spline)
        {
            if (splineCurves.Count > 0)
            {
                var c = new IwCompositeCurve(IwKnotVectorGenerationType.RelativeChordLengthAverage, splineCurves, true,
                    senses);
                c.MakeCompositeNurb(out spline);
                splineCurves.Clear();
                senses.Clear();
                return true;
            }

            return false;
        }

        for (int i = 0; i < compCurve.GetNumSegments(); i++)
        {
            IwCompositeCurveSegment? segment = compCurve.GetCurveSegment(i);

            var curve = segment.m_pParentCurve;
            // Lines and circles pass through unchanged. Before one is yielded, any pending spline
            // run is flushed, so segment order is kept. For example, segments [A, B, line, C]
            // yield merged(A, B), the line, then C.
            if (curve is IwLine || curve is IwCircle)
            {
                if (CombineCurves(ref combinedCurve))
                {
                    yield return combinedCurve!;
                }

                yield return curve;
            }
            else
            {
                // Non-analytic segments are converted to NURBS and buffered until the next line or
                // circle, or the end.
                splineCurves.Add(curve.GetNURBS());
                senses.Add(true);
            }
        }

        // Flushes a spline run that ends the path.
        if (CombineCurves(ref combinedCurve))
        {
            yield return combinedCurve!;
        }

    }

}
