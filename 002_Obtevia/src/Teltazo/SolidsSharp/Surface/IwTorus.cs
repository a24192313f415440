/*
 * Models a torus in canonical form, kept as radii, an inside-out flag and a periodic UV domain
 * whose two periods default to 360, so parameters are angles in degrees. The axis placement and
 * SwapUVFlag come from the analytic-surface base class. SwapUVFlag decides which stored interval
 * is the angular U and which is V, so most methods first map a direction or interval through that
 * flag. Methods that change the domain, flag or placement do so inside an EditScoper that stays
 * open until they return. Iso curves are circles, and bounding boxes gather extrema points along
 * chosen directions. WriteFields and ReadFields must keep the same field order.
 */
namespace Teltazo.SolidsSharp.Surface
{
  using System;
  using System.Collections.Generic;
  using Teltazo.SolidsSharp.Curve;
  using Teltazo.SolidsSharp.Core;
  using OblaVio.MathUtilities;
  using System.Diagnostics.CodeAnalysis;
  using static Teltazo.SolidsSharp.Core.IwGeometryUtilities;
  using static Obtevia.ManagedObjectPool;

  /// <summary>
  /// Represents a torus using canonical form.
  /// </summary>
  public partial class IwTorus : IwAnalyticSurface
  {
    #region Fields
    /// <summary>
    /// Checked to be above 1e-10 when constructed. A scale in TransformImpl multiplies it by the
    /// scale's x component.
    /// </summary>
    private double m_dMajorRadius;
    private double m_dMinorRadius;
    /// <summary>
    /// Toggled by each U or V reversal. The InsideOutFlag setter also inverts an angular interval
    /// whenever it changes this flag.
    /// </summary>
    private bool m_insideOut;

    /// <summary>
    /// Analytic UV domain.
    /// </summary>
    protected IwPeriodicUVDomain m_vAnalUVDomain;
    #endregion

    #region Construction
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="crOrigin">Origin of position.</param>
    /// <param name="crXAxis">X axis of position.</param>
    /// <param name="crYAxis">Y axis of position.</param>
    /// <param name="crAnalUVDomain">Analytic UV domain.</param>
    /// <param name="dMajorRadius">Major radius.</param>
    /// <param name="dMinorRadius">Minor radius.</param>
    /// <param name="bSwapUV">U and V directions are swapped.</param>
    /// <param name="insideOutFlag">Kept for mirrored surface.</param>

    public IwTorus(
      IwVector3d crOrigin,
      IwVector3d crXAxis,
      IwVector3d crYAxis,
      IwPeriodicUVDomain crAnalUVDomain,
      double dMajorRadius,
      double dMinorRadius,
      bool bSwapUV = false,
      bool insideOutFlag = false) :
      base(crOrigin, crXAxis, crYAxis, bSwapUV)
    {
      // LessOrEqual with a 1e-10 tolerance rejects zero, negative and near-zero radii. For
      // example, a minor radius of 1e-12 throws IwException.
      if (DoubleCompare.LessOrEqual(dMajorRadius, 0.0, 1e-10) ||
          DoubleCompare.LessOrEqual(dMinorRadius, 0.0, 1e-10))
        throw new IwException("Invalid values in IwTorus ctor");

      m_dMajorRadius = dMajorRadius;
      m_dMinorRadius = dMinorRadius;

      // The domain is given in unswapped order and is swapped here only after the 360 periods are
      // applied. This keeps the stored domain in the same order as SwapUVFlag.
      m_vAnalUVDomain = IwPeriodicUVDomain.WithDefaultPeriods(crAnalUVDomain, 360, 360);
      if (SwapUVFlag)
        m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
      m_insideOut = insideOutFlag;
    }

    /// <summary>
    /// Copy constructor.
    /// </summary>
    /// <param name="otherTorus">Torus to copy.</param>
    public IwTorus(IwTorus otherTorus) :
      base(otherTorus)
    {
      m_dMinorRadius = otherTorus.m_dMinorRadius;
      m_dMajorRadius = otherTorus.m_dMajorRadius;
      m_vAnalUVDomain = otherTorus.m_vAnalUVDomain;
      m_insideOut = otherTorus.InsideOutFlag;
    }
    #endregion

    #region IwAObject/IwObject overrides
    /// <inheritdoc/>
    public override void TrimWithDomain(IwExtent2d trimUVDomain)
    {
      // The edit scope is disposed at method exit, after the domain assignment below.
      using var scope = new EditScoper(this);

      // The trim extent replaces the whole stored domain as given, with 360-degree periods in both
      // directions.
      var newDomain = IwPeriodicUVDomain.WithDefaultPeriods(trimUVDomain, 360, 360);

      m_vAnalUVDomain = newDomain;
    }

    /// <inheritdoc/>
    public override IwExtent2d NaturalUVDomain => m_vAnalUVDomain.ConvertToExtent2d();

    /// <inheritdoc/>
    public override IwPeriodicUVDomain PeriodicUVDomain => m_vAnalUVDomain;

    /// <inheritdoc/>
    public override IwExtent2d GetUnboundDomain()
    {
      // When swapped, the stored X interval holds V, so each minimum is read from the opposite
      // axis to get the unswapped U and V starts.
      double uMin = SwapUVFlag ? NaturalUVDomain.GetYInterval().Min : NaturalUVDomain.GetXInterval().Min;
      double vMin = !SwapUVFlag ? NaturalUVDomain.GetYInterval().Min : NaturalUVDomain.GetXInterval().Min;
      // Both directions span a full 360 from their starting angle. For example, an unswapped
      // natural domain [30,90]x[10,20] yields [30,390]x[10,380].
      var uvDomain = new IwExtent2d(
        new IwVector2d(uMin, vMin),
        new IwVector2d(360.0 + uMin, 360.0 + vMin));

      // Swaps the result back into stored order when needed.
      return SwapUVFlag ? uvDomain.GetSwapped() : uvDomain;
    }

    /// <summary>
    /// The clone opts are not used; the copy constructor does all the copying.
    /// </summary>
    protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null) => new IwTorus(this);

    /// <inheritdoc/>
    public override void SwapUV()
    {
      using var scope = new EditScoper(this);

      // The domain and the flag are swapped together, so the stored interval order keeps matching
      // SwapUVFlag.
      m_vAnalUVDomain = m_vAnalUVDomain.GetWithSwappedUV();
      SwapUVFlag = !SwapUVFlag;
    }

    /// <inheritdoc/>
    protected override void TransformImpl(IwAxis2Placement rotateNMove, IwVector3d? optScale)
    {
      // Rotation and translation leave the radii unchanged here, so without a scale there is
      // nothing to do.
      if (optScale is null)
        return;

      // Both radii use only the scale's x component. A scale of (2,2,2) doubles both radii, and
      // the y and z components are never read.
      m_dMajorRadius *= optScale.Value.x;
      m_dMinorRadius *= optScale.Value.x;
    }

    /// <inheritdoc/>
    public override bool UnionCoincidenceDomains(IwSurface surface)
    {
      // Any surface that is not a torus falls back to the base implementation.
      if (surface is not IwTorus otherTorus)
        return base.UnionCoincidenceDomains(surface);

      // The first interval of the pair becomes this torus's non-angular interval, and the second
      // becomes the other torus's.
      var (unionUInterval, unionVInterval) = IwSurfOfRevolution.UnionCanonicalUIntervals(this, otherTorus);
      // The tolerance is in degrees, because the angular intervals live in a 360 period.
      const double tol = 0.01; // Tolerance for [0-360] interval

      // This is the V interval in unswapped order: stored Y when not swapped, X when swapped.
      var thisInterval = SwapUVFlag
        ? NaturalUVDomain.GetXInterval()
        : NaturalUVDomain.GetYInterval();
      var thisAngleInterval = new AngleInterval(thisInterval.Min, thisInterval.Max, tol);

      var otherInterval = otherTorus.SwapUVFlag
        ? otherTorus.NaturalUVDomain.GetXInterval()
        : otherTorus.NaturalUVDomain.GetYInterval();
      var otherAngleInterval = new AngleInterval(otherInterval.Min, otherInterval.Max, tol);

      // When the two Z axes point in opposite directions, the other torus's angles are shifted by
      // 180 into this torus's frame before the union. For example, [0,90] becomes [180,270].
      bool doChange = (m_vPosition.ZAxis.Dot(otherTorus.m_vPosition.ZAxis) < 0);
      if (doChange)
        otherAngleInterval = new AngleInterval(180.0 + otherAngleInterval.StartAngle, 180.0 + otherAngleInterval.EndAngle, tol);

      // The union is shifted back by 180 afterwards, so the other torus receives it in its own
      // angular frame.
      var unionInterval = AngleUtilities.ConvexUnion(thisAngleInterval, otherAngleInterval);
      var localInterval = doChange ? new AngleInterval(unionInterval.StartAngle - 180.0, unionInterval.EndAngle - 180.0, tol) : unionInterval;

      // The end is built as start plus length, so it may go past 360. For example, start 300 with
      // length 120 gives [300,420] with period 360.
      var periodicU = new IwPeriodicExtent1d(unionInterval.StartAngle, unionInterval.StartAngle + unionInterval.Length, 360.0);

      // Both tori are rewritten below, so each one gets its own edit scope.
      using var thisScope = new EditScoper(this);
      using var otherScope = new EditScoper(otherTorus);

      // In swapped order the angular interval is stored first.
      m_vAnalUVDomain = SwapUVFlag
        ? new IwPeriodicUVDomain(periodicU, unionUInterval)
        : new IwPeriodicUVDomain(unionUInterval, periodicU);

      // The other torus gets the union in its own frame, in the order set by its own SwapUVFlag.
      var periodicLocalU = new IwPeriodicExtent1d(localInterval.StartAngle, localInterval.StartAngle + localInterval.Length, 360.0);
      otherTorus.m_vAnalUVDomain = otherTorus.SwapUVFlag
        ? new IwPeriodicUVDomain(periodicLocalU, unionVInterval)
        : new IwPeriodicUVDomain(unionVInterval, periodicLocalU);

      // In the torus case the method returns true in every path.
      return true;
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Create a torus in its canonical form (Axis is z-axis).
    /// </summary>
    /// <param name="position">axis placement of torus</param>
    /// <param name="majorRadius">Major radius.</param>
    /// <param name="minorRadius">Minor radius.</param>
    /// <returns>Torus in canonical form.</returns>
    public static IwTorus CreateCanonical(in IwAxis2Placement position, double majorRadius, double minorRadius)
    {
      // The domain is the full [0,360]x[0,360] in both directions.
      static IwPeriodicUVDomain GetUVDomainIn360()
      {
        var min = new IwVector2d(0.0, 0.0);
        var max = new IwVector2d(360.0, 360.0);
        return new IwPeriodicUVDomain(min, max);
      }

      // The canonical torus is never swapped and never inside out.
      return new IwTorus(position.Origin, position.XAxis, position.YAxis, GetUVDomainIn360(), majorRadius, minorRadius, bSwapUV: false, insideOutFlag: false);
    }

    /// <summary>
    /// Reverse the U direction.
    /// </summary>
    private void ReverseUDirection()
    {
      // The U domain values stay as they are. Instead, the placement is turned about its own Z
      // axis by the sum of the U bounds, so [30,90] gives 120.
      m_insideOut = !m_insideOut;

      double m = m_vAnalUVDomain.Max.x + m_vAnalUVDomain.Min.x;
      var move1 = IwAxis2Placement.Translation(-m_vPosition.Origin);
      var rotate = IwAxis2Placement.Rotation(m, m_vPosition.ZAxis);
      var move2 = IwAxis2Placement.Translation(m_vPosition.Origin);

      // Translating to the origin, rotating and translating back makes the turn happen about the
      // torus axis line rather than the world origin.
      m_vPosition = m_vPosition.TransformAxis2Placement(move1).TransformAxis2Placement(rotate).TransformAxis2Placement(move2);
    }

    /// <summary>
    /// Reverse the V direction.
    /// </summary>
    private void ReverseVDirection(bool assert)
    {
      m_insideOut = !m_insideOut;

      // Negating the Y axis flips the V direction, so the V bounds are negated and exchanged. For
      // example, [10,20] becomes [-20,-10].
      m_vPosition.SetCanonical(m_vPosition.Origin, m_vPosition.XAxis, -m_vPosition.YAxis);
      m_vAnalUVDomain = m_vAnalUVDomain.GetWithNewInterval(1, -m_vAnalUVDomain.Max.y, -m_vAnalUVDomain.Min.y);

      if (assert)
        IwAssert.Fails("V interval of the sphere was changed during Reverse");
    }

    /// <inheritdoc/>
    public override void Reverse(IwSrfParamType surfParam)
    {
      // Every value other than UDirection takes the V branch, which Reverse calls with assert set
      // to true.
      using var scope = new EditScoper(this);

      if (surfParam == IwSrfParamType.UDirection)
        ReverseUDirection();
      else
        ReverseVDirection(true);
    }

    /// <inheritdoc/>
    public override IwSurface CreateMirrorSurface(in IwAxis2Placement mirrorPlane)
    {
      var origin = mirrorPlane.MirrorPoint(m_vPosition.Origin);
      var xAxis = mirrorPlane.MirrorVector(m_vPosition.XAxis);
      var yAxis = mirrorPlane.MirrorVector(m_vPosition.YAxis);

      (var periodicU, var periodicV) = (PeriodicUVDomain.UInterval, PeriodicUVDomain.VInterval);
      // Mirroring flips the handedness of one parameter direction, so the interval of the stored V
      // (or U when swapped) is inverted to keep points matching. The domain is passed in unswapped
      // order, as the constructor swaps it.
      if (SwapUVFlag)
        periodicU = periodicU.GetInvertedInterval();
      else
        periodicV = periodicV.GetInvertedInterval();
      var analUVDomain = SwapUVFlag ? new IwPeriodicUVDomain(periodicV, periodicU) : new IwPeriodicUVDomain(periodicU, periodicV);

      // The mirrored torus keeps both radii, the swap flag and the inside-out flag.
      return new IwTorus(origin, xAxis, yAxis, analUVDomain, MajorRadius, MinorRadius, SwapUVFlag, InsideOutFlag);
    }

    /// <inheritdoc/>
    public override void CreateIsoParametricCurve(
      IwSrfParamType surfParamType,
      double isoParam,
      double tol3d,
      [NotNull] out IwCurve isoCurve,
      IwExtent2d? optDomain)
    {
      // The computed circle data is passed straight to the circle constructor, with the angle
      // interval as its start and end.
      ComputeParamsOfIsoParametricCurve(surfParamType, isoParam, optDomain, out var center, out var pnt, out var axis, out var uInterval, out var angularTolDeg);
      isoCurve = new IwCircle(center, pnt, axis, uInterval.Min, uInterval.Max, angularTolDeg, 3);
    }

    /// <summary>
    /// Get canonical form of torus data.
    /// </summary>
    /// <param name="rOrigin">Position of torus.</param>
    /// <param name="rdMajorRadius">Major radius.</param>
    /// <param name="rdMinorRadius">Minor radius.</param>
    public void GetCanonical(
      ref IwAxis2Placement rOrigin,
      out double rdMajorRadius,
      out double rdMinorRadius)
    {
      // Any placement passed in through rOrigin is overwritten.
      rOrigin = m_vPosition;
      rdMajorRadius = m_dMajorRadius;
      rdMinorRadius = m_dMinorRadius;
    }

    /// <summary>
    /// Create a rotated instance of this torus about the z-axis.
    /// </summary>
    /// <param name="dAngleDeg">rotation angle in degree.</param>
    /// <returns>a new rotated torus</returns>
    public IwTorus RotationAboutAxisZ(double dAngleDeg)
    {
      var rotAxis = new IwAxis2Placement(false);
      // The rotation is in degrees, about this torus's Z axis through its origin.
      rotAxis.RotateAboutAxisAtPointDegrees(dAngleDeg, m_vPosition.Origin, m_vPosition.ZAxis);

      var newPos = new IwAxis2Placement(false);
      m_vPosition.TransformAxis2Placement(rotAxis, ref newPos);

      // The rotated torus starts with a full 360x360 domain, and its STEP domain is then copied
      // from this torus.
      var retVal = CreateCanonical(newPos, m_dMajorRadius, m_dMinorRadius);
      retVal.AdjustSTEPUVDomain(STEPUVDomain);
      return retVal;
    }

    public double MajorRadius => m_dMajorRadius;

    public double MinorRadius => m_dMinorRadius;

    /// <inheritdoc/>
    public override int GetDegree(IwSrfParamType eSurfParam) => 2;
    #endregion

    #region Internal methods
    /// <summary>
    /// Segment counts in each direction come from the tighter of two angular limits: the angle
    /// tolerance in degrees, and an angle derived from the chord height on a circle of the major
    /// radius. Optional 3D side lengths and a UV ratio can then change these counts.
    /// </summary>
    internal override void ComputeGridKnots(TessellationTolerances pTolerances, List<double> uGridKnots, List<double> vGridKnots)
    {
      double angleRadians = pTolerances.AngleInRadians;
      double chordHeight = pTolerances.ChordHeight;

      // A zero angle tolerance maps to a huge value, which in effect removes this limit.
      double majorAngularToleranceDegrees = (angleRadians == 0.0) ? 1.7976931348623158e+307 : (angleRadians * 180.0 / System.Math.PI);

      double R = m_dMajorRadius;

      // A chord height larger than the major radius is treated as zero, which disables the chord
      // limit.
      if (chordHeight > R)
        chordHeight = 0.0;

      // This is the angle between the endpoints of a chord with sagitta h on radius R. For
      // example, R=2 and h=1 give 2*acos(0.5), which is 120 degrees.
      double angleBetweenZDirNormals = 2.0 * System.Math.Acos((R - chordHeight) / R);

      double minorAngularToleranceDegrees = (chordHeight == 0.0) ? 1.7976931348623158e+307 :
        (angleBetweenZDirNormals * 180.0 / System.Math.PI);

      double xRange = NaturalUVDomain.DiagonalVector.x;
      double yRange = NaturalUVDomain.DiagonalVector.y;
      // With a 10-degree angle tolerance, no chord limit and an x range of 360, this gives 36
      // segments. If both limits are off, the divisor is huge and a positive range yields 1
      // segment.
      int xSegments = (int)System.Math.Ceiling(xRange / System.Math.Min(majorAngularToleranceDegrees, minorAngularToleranceDegrees));
      int ySegments = (int)System.Math.Ceiling(yRange / System.Math.Min(majorAngularToleranceDegrees, minorAngularToleranceDegrees));

      // With no length or ratio limits set, the angular counts are used directly.
      if (pTolerances.MaximumSideLength3D == 0.0 &&
          pTolerances.MinimumSideLength3D == 0.0 &&
          pTolerances.MinimumSideLengthRatioUV == 0.0)
      {
        NaturalUVDomain.GetXInterval().SampleIntervalUniformly(xSegments, uGridKnots);
        NaturalUVDomain.GetYInterval().SampleIntervalUniformly(ySegments, vGridKnots);
        return;
      }

      // otherwise, check max lengths
      double dV = yRange / ySegments;
      double dU = xRange / xSegments;
      // The 3D lengths of one u step and one v step are measured at the domain minimum corner.
      EvaluatePoint(NaturalUVDomain.Min, out var p00);
      EvaluatePoint(new IwVector2d(NaturalUVDomain.Min.x + dU, NaturalUVDomain.Min.y), out var p10);
      EvaluatePoint(new IwVector2d(NaturalUVDomain.Min.x, NaturalUVDomain.Min.y + dV), out var p01);

      double du = p00.DistanceBetween(p10);
      double maxLengthInU = (pTolerances.MaximumSideLength3D == 0.0) ? du : pTolerances.MaximumSideLength3D;
      // Clamps the u step length between the minimum and maximum. If the length changes, the
      // parameter step is scaled by the same factor. For example, du=4 with a maximum of 1 makes
      // newU a quarter of dU, so there are about four times as many segments.
      double lengthInU = System.Math.Max(pTolerances.MinimumSideLength3D, System.Math.Min(maxLengthInU, du));
      if (lengthInU != du)
      {
        double newU = dU * lengthInU / du;
        xSegments = (int)System.Math.Ceiling(xRange / newU);
      }

      double dv = p00.DistanceBetween(p01);
      // The maximum is shared with V. When there is no maximum, dv stands in for it, so only the
      // minimum can change the V count.
      if (pTolerances.MaximumSideLength3D == 0.0)
        maxLengthInU = dv;

      double lengthInV = System.Math.Max(pTolerances.MinimumSideLength3D, System.Math.Min(maxLengthInU, dv));
      if (lengthInV != dv)
      {
        double newV = dV * lengthInV / dv;
        ySegments = (int)System.Math.Ceiling(yRange / newV);
      }

      // for UV ratio
      if (pTolerances.MinimumSideLengthRatioUV != 0.0)
      {
        // The ratio caps both counts at its reciprocal. For example, 0.1 limits each direction to
        // 10 segments.
        var segments = (int)(1.0 / pTolerances.MinimumSideLengthRatioUV);
        xSegments = System.Math.Min(xSegments, segments);
        ySegments = System.Math.Min(ySegments, segments);
      }

      NaturalUVDomain.GetXInterval().SampleIntervalUniformly(xSegments, uGridKnots);
      NaturalUVDomain.GetYInterval().SampleIntervalUniformly(ySegments, vGridKnots);
    }

    /// <inheritdoc/>
    public override IwExtent3d? CalculateBoundingBox(in IwExtent2d domain, bool tightBBox = false)
    {
      var bboxBuilder = new IwExtent3dBuilder();

      // The box is the hull of the extrema candidates along the world X, Y and Z axes. tightBBox
      // is not read, and no tolerance is added.
      Span<IwVector3d> directions = stackalloc IwVector3d[3] { IwVector3d.UnitX, IwVector3d.UnitY, IwVector3d.UnitZ };
      foreach (var direction in directions)
      {
        AddExtremaPoints(domain, direction, (pt) => bboxBuilder.AddPoint(pt));
      }

      return bboxBuilder.ToExtent(tol: 0.0);
    }

    /// <inheritdoc/>
    public override IwPseudoBox? CalculatePseudoBox(in IwExtent2d domain, bool tightBBox, in IwBasis basis)
    {
      var builder = new IwPseudoBoxBuilder(basis);
      Action<IwVector3d> addPoint = p => builder.AddPoint(p);
      // Works the same way as CalculateBoundingBox, but collects extrema along each direction of
      // the given basis.
      foreach (var dir in basis.Enumerate())
        AddExtremaPoints(domain, dir, addPoint);

      return builder.ToPseudoBox(0.0);
    }

    /// <summary>
    /// Adds critial points to the action, that can be extrema points with respect to the given direction.
    /// These points might be unnecessary.
    /// </summary>
    private void AddCandidatesUsingIsoCurve(double uPrm, IwExtent2d uvDomain, IwVector3d dir, Action<IwVector3d> addPoint)
    {
      // The iso curve is taken at uPrm in the unswapped U direction, so the flag picks the stored
      // direction. Up to three candidate points on the resulting arc are passed to addPoint.
      ComputeParamsOfIsoParametricCurve(SwapUVFlag ? IwSrfParamType.VDirection : IwSrfParamType.UDirection, uPrm, uvDomain, out var center, out var pnt, out var axis, out var uInterval, out var angularTolDeg);
      Span<IwVector3d> points = stackalloc IwVector3d[3];
      ExtremaCandidatePointsOfCircularArc(center, pnt, axis, angularTolDeg, uInterval, dir, out var count, points);
      for (int i = 0; i < count; ++i)
        addPoint(points[i]);
    }

    /// <inheritdoc/>
    public override void CalculateContinuities(IwSrfParamType surfParam, out IwContinuityType minContinuityInSurfaceKnot, List<IwContinuityType> continuitiesAtKnots)
    {
      // Maps the requested direction into stored order before choosing the interval.
      if (SwapUVFlag)
        IwSrfParamTypeUtils.Swap(ref surfParam);

      var periodicInterval = surfParam == IwSrfParamType.UDirection ? PeriodicUVDomain.UInterval : PeriodicUVDomain.VInterval;
      // A full 360 period gives GeometricContinuity1And2 and a partial interval gives
      // MathContinuity0. The same value is appended twice, and the list is not cleared first.
      minContinuityInSurfaceKnot = periodicInterval.IsFullPeriod ? IwContinuityType.GeometricContinuity1And2 : IwContinuityType.MathContinuity0;
      continuitiesAtKnots.Add(minContinuityInSurfaceKnot);
      continuitiesAtKnots.Add(minContinuityInSurfaceKnot);
    }

    /// <inheritdoc/>
    public override void AdjustSTEPUVDomain(IwPeriodicUVDomain crNewSTEPUVDomain)
    {
      using var scope = new EditScoper(this);
      // The STEP domain becomes the analytic domain, with 360-degree default periods.
      m_vAnalUVDomain = IwPeriodicUVDomain.WithDefaultPeriods(crNewSTEPUVDomain, 360, 360);
    }
    /// <inheritdoc/>
    public override void AdjustSTEPUVDomain(IwExtent2d newSTEPUVDomain)
    {
      // Wraps the extent as a periodic domain and delegates to the overload above.
      var domain = new IwPeriodicUVDomain(newSTEPUVDomain);
      AdjustSTEPUVDomain(domain);
    }

    public override bool InsideOutFlag
    {
      get => m_insideOut;
      set
      {
        // Setting the flag to its current value does nothing, so the interval is never inverted
        // twice by repeated sets.
        if (m_insideOut != value)
        {
          using var scope = new EditScoper(this);
          m_insideOut = value;
          // Inverts the unswapped U interval, which is stored at index 1 when swapped and index 0
          // otherwise.
          var periodicInterval = (SwapUVFlag ? m_vAnalUVDomain.VInterval : m_vAnalUVDomain.UInterval).GetInvertedInterval();
          m_vAnalUVDomain = m_vAnalUVDomain.GetWithNewInterval(SwapUVFlag ? 1 : 0, periodicInterval);
        }
      }
    }

    /// <inheritdoc/>
    public override IwExtent2d PeriodicUVDomainUnbounded
    {
      get
      {
        // Uses the domain's trim bounds as they are.
        var minPoint = m_vAnalUVDomain.TrimMin;
        var maxPoint = m_vAnalUVDomain.TrimMax;
        return new IwExtent2d(minPoint, maxPoint);
      }
    }

    /// <inheritdoc/>
    public override void STEPInversion(
      IwPeriodicUVDomain crAnalUVDomain,
      IwVector3d crPointOnSurf,
      double d3DTolerance,
      out IwVector2d rdAnalUVParameter,
      out IwLocationType reLocation)
    {
      // The domain and tolerance are not read. The location is always Interior, and the parameter
      // comes only from ConvertToSingleUV.
      reLocation = IwLocationType.Interior;
      rdAnalUVParameter = ConvertToSingleUV(crPointOnSurf);
    }

    #endregion

    #region Serialization
    public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
    {
      // The field order here must match ReadFields: base fields, major radius, minor radius,
      // inside-out flag, then the domain.
      base.WriteFields(writer, opts);
      writer.Write(m_dMajorRadius);
      writer.Write(m_dMinorRadius);
      writer.Write(m_insideOut);
      SerializationUtilities.Write(writer, m_vAnalUVDomain);
    }

    public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
    {
      base.ReadFields(reader, opts);
      m_dMajorRadius = reader.ReadDouble();
      m_dMinorRadius = reader.ReadDouble();
      m_insideOut = reader.ReadBoolean();
      m_vAnalUVDomain = SerializationUtilities.ReadPeriodicUVDomain(reader);
    }

    public override SerializationType ObjectType() => SerializationType.eTorus;

    /// <summary>
    /// Read creates an empty torus with this constructor and passes it to Init together with the
    /// reader.
    /// </summary>
    private IwTorus() { }  // for reading

    public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
      => new IwTorus().Init(reader, opts);
    #endregion

    #region object pool methods
    /// <inheritdoc/>
    public override Checkout PooledCreateIsoParametricCurve(
      IwSrfParamType surfParamType,
      double isoParam,
      double tol3d,
      [NotNull] out IwCurve isoCurve,
      IwExtent2d? optDomain)
    {
      ComputeParamsOfIsoParametricCurve(surfParamType, isoParam, optDomain, out var center, out var pnt, out var axis, out var uInterval, out var angularTolDeg);
      // Uses the same circle data as CreateIsoParametricCurve, but the circle is created through
      // the pool and its checkout is returned to the caller.
      var checkout = IwCircle.PooledCreate(center, pnt, axis, uInterval.Min, uInterval.Max, angularTolDeg, 3, out var curve);

      isoCurve = curve;
      return checkout;
    }
    #endregion
  }
}
