using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.Creation;
using OblaVio.CurveAnalysis;
using OblaVio.Profiles;
using OblaVio.Transformations;

namespace OblaVio.Sweeping;

public static partial class Curve3DSweeping
{
    private partial class Curve3DSweepAlgorithm
    {
        /// <summary>
        /// Along a straight path the profile curve extrudes (along V) and along a circular path it
        /// revolves about the circle's axis (along U), both from its place at the path start; any
        /// other path has no analytic sweep.
        /// </summary>
        public (IwSurface? surface, IwSrfParamType direction) SweepAnalytic(IwCurve curve)
        {
            var first = GetFirstTransform();
            if (!first.HasValue)
                return (null, IwSrfParamType.UDirection);

            if (_sweepCurve.IsLine())
            {
                var placed = curve.GetTransformed(first.Value);
                var path = _sweepCurve.EndPoint - _sweepCurve.StartPoint;
                var extrusion = new IwSurfOfExtrusion(placed, path.Normalize(),
                    new IwPeriodicUVDomain(new IwVector2d(placed.STEPInterval.Min, 0), new IwVector2d(placed.STEPInterval.Max, path.Length())),
                    false);
                return (extrusion, IwSrfParamType.VDirection);
            }

            if (_sweepCurve.IsCircle(out IwAxis2Placement circle, out _, out var startAngle, out var endAngle))
            {
                if (_referenceDirFixed && !MathUtilities.VectorCompare.IsBiparallel(_referenceDir, circle.ZAxis))
                    return (null, IwSrfParamType.UDirection);
                var placed = curve.GetTransformed(first.Value);
                var xAxis = (_sweepCurve.StartPoint - circle.Origin).Normalize();
                var yAxis = circle.ZAxis.CrossProduct(xAxis);
                var origin = circle.Origin;
                return (SurfaceCreation.CreateSurfOfRevolution(placed, in origin, in xAxis, in yAxis, 0, endAngle - startAngle,
                    GeometryType.PureAnalytic), IwSrfParamType.UDirection);
            }

            return (null, IwSrfParamType.UDirection);
        }

        /// <summary>
        /// The frame of the profile at a path parameter for the reference direction: the profile's
        /// plane normal goes along the path and its y-axis along the reference direction made
        /// orthogonal to the path. None where the path runs along the reference direction.
        /// </summary>
        private TransformSRT? CalculateTranformFixedRef(double param)
        {
            _sweepCurve.Evaluate1st(param, true, out var location, out var tangent);
            if (tangent.IsZeroVector())
                return null;
            var unitTangent = tangent.Normalize();
            var across = _referenceDir - _referenceDir.Dot(unitTangent) * unitTangent;
            if (across.Length() < 1e-10)
                return null;
            tangent.MakeUnitOrthoVectors(_referenceDir, out _, out var yDir, out var zDir);
            return new TransformSRT(location, -zDir, yDir);
        }
    }

    /// <summary>
    /// Adds the sweep of the profile along the path to the construction data. A path whose
    /// curves are combined is swept at once; otherwise the pieces of a composite path (lines,
    /// circles and runs of other curves) are swept one after another and mitred where they meet,
    /// into the same shell or, with multiple shells, each into its own.
    /// </summary>
    public static bool AddToSweep(this Profile2D profile, IwCurve sweepCurve, IwVector3d referenceDir, bool referenceDirFixed,
        double tol, in SweepingOptions options, List<BrepConstructionData> data)
    {
        if (sweepCurve == null)
            return false;
        if (options.CombineCurves || sweepCurve is not IwCompositeCurve composite)
            return SweepingBasis.AddToSweep(profile, new Curve3DSweepAlgorithm(sweepCurve, referenceDir, referenceDirFixed, tol),
                in options, data);

        var segments = SegmentStreamer(composite).ToList();
        for (int i = 0; i < segments.Count; i++)
        {
            var segmentOptions = options;
            segmentOptions.StartMiterPlane = i > 0 ? MiterPlane(segments[i - 1], segments[i]) : null;
            segmentOptions.EndMiterPlane = i < segments.Count - 1 ? MiterPlane(segments[i], segments[i + 1]) : null;
            if (i > 0 && options.MultiShells)
                data.Add(new BrepConstructionData(tol));
            if (!SweepingBasis.AddToSweep(profile, new Curve3DSweepAlgorithm(segments[i], referenceDir, referenceDirFixed, tol),
                    in segmentOptions, data))
                return false;
        }
        return true;
    }

    /// <summary>
    /// The plane halving the corner where one path piece ends and the next starts: through the
    /// corner, normal to the sum of the two unit tangents there.
    /// </summary>
    private static IwAxis2Placement MiterPlane(IwCurve previous, IwCurve next)
    {
        var corner = previous.EndPoint;
        var incoming = previous.GetTangentDirAtEnd(false);
        var outgoing = next.GetTangentDirAtEnd(true);
        var normal = incoming + outgoing;
        if (normal.IsZeroVector(1e-9))
            normal = incoming;
        return new IwAxis2Placement(corner, normal.Normalize());
    }
}
