using System;
using System.Collections.Generic;
using Obtevia.Utils;
using OblaVio.MathUtilities;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Surface
{
    /// <summary>
    /// Evaluation, inversion, grid knots, spline form, bounding placements and recognition of the
    /// surface of revolution. In the reference frame the point at revolution angle u (degrees) and
    /// generator parameter v is O + Rot_Z(phi)(G(v) - O), with phi = u (-u when inside out): the
    /// generator G sits at angle 0, in the half plane of X; the angle is u and the generator
    /// parameter v, swapped when SwapUVFlag.
    /// </summary>
    public partial class IwSurfOfRevolution
    {
        private double AngleSign => m_insideOut ? -1.0 : 1.0;

        /// <summary>
        /// The vector w rotated about the frame's Z axis by psi radians, its Z component dropped
        /// (the part of w that turns with the angle).
        /// </summary>
        private IwVector3d my_rotate_radial(in IwVector3d w, double psi)
        {
            IwAxis2Placement frame = m_vPosition;
            double wx = w.Dot(frame.XAxis);
            double wy = w.Dot(frame.YAxis);
            double c = Math.Cos(psi), s = Math.Sin(psi);
            return frame.XAxis * (wx * c - wy * s) + frame.YAxis * (wx * s + wy * c);
        }

        /// <summary>
        /// The intrinsic derivatives D[i, j] (i in the angle, j along the generator): the radial
        /// part of the generator's j-th derivative turns with the angle (each angle derivative
        /// turns it a further quarter turn and multiplies by the sign times pi/180), the axial
        /// part only enters the pure generator derivatives.
        /// </summary>
        private void EvaluateIntrinsic(double angle, double genParam, int numU, int numV, bool vFromLeft, Span2d<IwVector3d> d)
        {
            IwAxis2Placement frame = m_vPosition;
            Span<IwVector3d> gen = stackalloc IwVector3d[numV + 1];
            m_pGenCurve.Evaluate(genParam, numV, vFromLeft, gen);
            double s = AngleSign;
            double k = Math.PI / 180.0;
            double phi = s * angle * k;
            for (int j = 0; j <= numV; j++)
            {
                IwVector3d w = j == 0 ? gen[0] - frame.Origin : gen[j];
                double axial = w.Dot(frame.ZAxis);
                double factor = 1.0;
                for (int i = 0; i <= numU; i++)
                {
                    IwVector3d value = my_rotate_radial(w, phi + i * 0.5 * Math.PI) * factor;
                    if (i == 0)
                        value = value + frame.ZAxis * axial;
                    if (i == 0 && j == 0)
                        value = value + frame.Origin;
                    d[i, j] = value;
                    factor *= s * k;
                }
            }
        }

        /// <inheritdoc/>
        public override void EvaluatePoint(IwVector2d crUV, out IwVector3d rPoint)
        {
            double angle = SwapUVFlag ? crUV.y : crUV.x;
            double genParam = SwapUVFlag ? crUV.x : crUV.y;
            m_pGenCurve.EvaluatePoint(genParam, out IwVector3d genPoint);
            IwAxis2Placement frame = m_vPosition;
            IwVector3d w = genPoint - frame.Origin;
            rPoint = frame.Origin + my_rotate_radial(w, IwMath.DegreesToRadians(AngleSign * angle)) + frame.ZAxis * w.Dot(frame.ZAxis);
        }

        /// <inheritdoc/>
        public override void Evaluate(IwVector2d crUV, int lHighestUDeriv, int lHighestVDeriv, bool bUFromLeft, bool bVFromLeft,
            bool bOnlyUpperHalf, Span2d<IwVector3d> aDerivatives)
        {
            double angle = SwapUVFlag ? crUV.y : crUV.x;
            double genParam = SwapUVFlag ? crUV.x : crUV.y;
            int numU = SwapUVFlag ? lHighestVDeriv : lHighestUDeriv;
            int numV = SwapUVFlag ? lHighestUDeriv : lHighestVDeriv;
            bool genFromLeft = SwapUVFlag ? bUFromLeft : bVFromLeft;
            Span<IwVector3d> data = stackalloc IwVector3d[(numU + 1) * (numV + 1)];
            var d = new Span2d<IwVector3d>(data, numU + 1, numV + 1);
            EvaluateIntrinsic(angle, genParam, numU, numV, genFromLeft, d);
            for (int i = 0; i <= lHighestUDeriv; i++)
                for (int j = 0; j <= lHighestVDeriv; j++)
                    aDerivatives[i, j] = SwapUVFlag ? d[j, i] : d[i, j];
        }

        /// <summary>
        /// Rotates the point about the axis into the half plane of the generator (angle 0, the
        /// side of the X axis) and gives the angles (u values, so negated when inside out) that
        /// rotate that plane onto the point: every such angle within the domain's angle interval
        /// when bOnlyInDomain (an angle and the one 360 degrees on when the interval is a full
        /// turn and the point on its seam), else the single one in [start, start + 360). A point
        /// on the axis stays where it is and gets the start angle. rlNumAngles is the count
        /// written to adAnglesDeg (at most its length).
        /// </summary>
        public virtual void TransformPointToStartPlane(IwPeriodicUVDomain crDomain, IwVector3d crPointToTransform,
            out IwVector3d rTransformedPoint, out int rlNumAngles, Span<double> adAnglesDeg, bool bOnlyInDomain)
        {
            IwAxis2Placement frame = m_vPosition;
            IwVector3d local = frame.InvertPoint3d(crPointToTransform);
            double radius = Math.Sqrt(local.x * local.x + local.y * local.y);
            IwPeriodicExtent1d angleInterval = SwapUVFlag ? crDomain.VInterval : crDomain.UInterval;
            rlNumAngles = 0;
            if (radius <= 1e-12 * (1.0 + Math.Abs(local.z)))
            {
                rTransformedPoint = crPointToTransform;
                if (adAnglesDeg.Length > 0)
                    adAnglesDeg[rlNumAngles++] = angleInterval.Min;
                return;
            }
            rTransformedPoint = frame.Origin + frame.XAxis * radius + frame.ZAxis * local.z;
            double angle = AngleSign * IwMath.RadiansToDegrees(Math.Atan2(local.y, local.x));
            double min = angleInterval.Min;
            angle -= Math.Floor((angle - min) / 360.0) * 360.0;
            // One millionth of a degree decides whether an angle sits on an end of the interval.
            const double angleTol = 1e-6;
            if (angle > min + 360.0 - angleTol)
                angle -= 360.0;
            if (!bOnlyInDomain)
            {
                if (adAnglesDeg.Length > 0)
                    adAnglesDeg[rlNumAngles++] = angle;
                return;
            }
            for (double candidate = angle; candidate <= angleInterval.Max + angleTol && rlNumAngles < adAnglesDeg.Length; candidate += 360.0)
            {
                if (candidate >= min - angleTol)
                    adAnglesDeg[rlNumAngles++] = candidate;
            }
        }

        /// <summary>
        /// The generator parameter of the point of the generator closest to the meridian point
        /// (distance from the axis, height) over the interval: sampled per knot span, then
        /// refined by golden-section search around the best sample. Returns the meridian
        /// distance; rotationDeg is the angle (degrees, about Z from X) of the generator point.
        /// </summary>
        private double my_meridian_closest(in IwExtent1d interval, double radius, double height, out double parameter, out double rotationDeg)
        {
            IwAxis2Placement frame = m_vPosition;
            double Distance(double t, out double rot)
            {
                m_pGenCurve.EvaluatePoint(t, out IwVector3d g);
                IwVector3d local = frame.InvertPoint3d(g);
                double r = Math.Sqrt(local.x * local.x + local.y * local.y);
                rot = r > 0.0 ? IwMath.RadiansToDegrees(Math.Atan2(local.y, local.x)) : 0.0;
                double dr = r - radius, dz = local.z - height;
                return Math.Sqrt(dr * dr + dz * dz);
            }
            var knots = new List<double>();
            m_pGenCurve.GetKnots(knots, null);
            var breaks = new List<double> { interval.Min };
            foreach (double knot in knots)
                if (knot > interval.Min && knot < interval.Max && knot > breaks[^1])
                    breaks.Add(knot);
            breaks.Add(interval.Max);
            // Sixteen samples per span.
            const int samplesPerSpan = 16;
            double best = double.MaxValue, bestT = interval.Min, step = 0.0;
            for (int span = 0; span + 1 < breaks.Count; span++)
            {
                double a = breaks[span], b = breaks[span + 1];
                for (int i = 0; i <= samplesPerSpan; i++)
                {
                    double t = a + (b - a) * i / samplesPerSpan;
                    double dist = Distance(t, out _);
                    if (dist < best)
                    {
                        best = dist;
                        bestT = t;
                        step = (b - a) / samplesPerSpan;
                    }
                }
            }
            double lo = Math.Max(interval.Min, bestT - step), hi = Math.Min(interval.Max, bestT + step);
            double ratio = (Math.Sqrt(5.0) - 1.0) / 2.0;
            double x1 = hi - ratio * (hi - lo), x2 = lo + ratio * (hi - lo);
            double f1 = Distance(x1, out _), f2 = Distance(x2, out _);
            for (int iter = 0; iter < 100 && hi - lo > 1e-14 * (1.0 + Math.Abs(lo) + Math.Abs(hi)); iter++)
            {
                if (f1 < f2)
                {
                    hi = x2; x2 = x1; f2 = f1;
                    x1 = hi - ratio * (hi - lo);
                    f1 = Distance(x1, out _);
                }
                else
                {
                    lo = x1; x1 = x2; f1 = f2;
                    x2 = lo + ratio * (hi - lo);
                    f2 = Distance(x2, out _);
                }
            }
            double refined = 0.5 * (lo + hi);
            double refinedDist = Distance(refined, out double refinedRot);
            if (refinedDist <= best)
            {
                parameter = refined;
                rotationDeg = refinedRot;
                return refinedDist;
            }
            parameter = bestT;
            Distance(bestT, out rotationDeg);
            return best;
        }

        /// <summary>
        /// The generator interval of the domain, within the generator's natural interval.
        /// </summary>
        private IwExtent1d my_generator_interval(in IwPeriodicUVDomain domain)
        {
            IwPeriodicExtent1d genInterval = SwapUVFlag ? domain.UInterval : domain.VInterval;
            IwExtent1d natural = m_pGenCurve.NaturalInterval;
            double min = Math.Max(genInterval.Min, natural.Min);
            double max = Math.Min(genInterval.Max, natural.Max);
            return min <= max ? new IwExtent1d(min, max) : natural;
        }

        /// <summary>
        /// Inversion: the point's distance from the axis and height give its meridian point;
        /// the generator parameter is that of the closest generator point (a planar generator
        /// is dropped on from both sides of the axis, any other generator searched in the
        /// meridian plane), the angle the one turning the generator point onto the test point,
        /// brought into the domain's angle interval. The location is Pole on the axis, USeam
        /// (VSeam when swapped) on the seam of a full turn, VSeam (USeam when swapped) at the
        /// ends of a closed generator, UVSeam on both.
        /// </summary>
        public override void STEPInversion(IwPeriodicUVDomain crAnalUVDomain, IwVector3d crPointOnSurf, double dDistanceTolerance,
            out IwVector2d rdAnalUVParameter, out IwLocationType reLocation)
        {
            reLocation = IwLocationType.Interior;
            IwAxis2Placement frame = m_vPosition;
            IwVector3d local = frame.InvertPoint3d(crPointOnSurf);
            double radius = Math.Sqrt(local.x * local.x + local.y * local.y);
            double pointAngle = radius > 0.0 ? IwMath.RadiansToDegrees(Math.Atan2(local.y, local.x)) : 0.0;
            IwExtent1d genInterval = my_generator_interval(crAnalUVDomain);
            IwPeriodicExtent1d angleInterval = SwapUVFlag ? crAnalUVDomain.VInterval : crAnalUVDomain.UInterval;
            double tol = Math.Max(dDistanceTolerance, 1e-10);

            double genParam, rotation;
            if (m_bPlanarGenerator)
            {
                IwVector3d plus = frame.Origin + frame.XAxis * radius + frame.ZAxis * local.z;
                m_pGenCurve.DropPoint(genInterval, plus, null, tol, null, out bool okPlus, out double tPlus, out double dPlus);
                IwVector3d minus = frame.Origin - frame.XAxis * radius + frame.ZAxis * local.z;
                m_pGenCurve.DropPoint(genInterval, minus, null, tol, null, out bool okMinus, out double tMinus, out double dMinus);
                // A point off the surface is not dropped within the tolerance; its closest generator
                // point then comes from the global solve.
                if (!okPlus)
                {
                    tPlus = genInterval.ClampValue(m_pGenCurve.ClosestPoint(plus, tol));
                    dPlus = (m_pGenCurve.EvaluatePoint3d(tPlus) - plus).Length();
                }
                if (!okMinus)
                {
                    tMinus = genInterval.ClampValue(m_pGenCurve.ClosestPoint(minus, tol));
                    dMinus = (m_pGenCurve.EvaluatePoint3d(tMinus) - minus).Length();
                }
                bool usePlus = dPlus <= dMinus;
                genParam = usePlus ? tPlus : tMinus;
                rotation = usePlus ? 0.0 : 180.0;
            }
            else
            {
                my_meridian_closest(genInterval, radius, local.z, out genParam, out rotation);
            }

            IwVector3d genPoint = frame.InvertPoint3d(m_pGenCurve.EvaluatePoint3d(genParam));
            double genRadius = Math.Sqrt(genPoint.x * genPoint.x + genPoint.y * genPoint.y);
            double angle;
            if (radius <= tol && genRadius <= tol)
            {
                reLocation = IwLocationType.Pole;
                angle = angleInterval.Min;
            }
            else
            {
                angle = AngleSign * (pointAngle - rotation);
                double min = angleInterval.Min;
                angle -= Math.Floor((angle - min) / 360.0) * 360.0;
                double angleTol = IwMath.RadiansToDegrees(tol / Math.Max(radius, tol));
                if (angle > angleInterval.Max + angleTol && angle - 360.0 >= min - angleTol)
                    angle -= 360.0;
                bool fullTurn = angleInterval.Max - angleInterval.Min >= 360.0 - angleTol;
                bool onAngleSeam = fullTurn && (Math.Abs(angle - min) <= angleTol || Math.Abs(angle - angleInterval.Max) <= angleTol
                    || Math.Abs(angle - min - 360.0) <= angleTol);
                if (Math.Abs(angle - min - 360.0) <= angleTol)
                    angle = min;
                bool closedGenerator = m_pGenCurve.IsClosed();
                double paramTol = 1e-9 * (1.0 + genInterval.Length);
                bool onGenSeam = closedGenerator && (Math.Abs(genParam - genInterval.Min) <= paramTol || Math.Abs(genParam - genInterval.Max) <= paramTol);
                if (onAngleSeam && onGenSeam)
                    reLocation = IwLocationType.UVSeam;
                else if (onAngleSeam)
                    reLocation = SwapUVFlag ? IwLocationType.VSeam : IwLocationType.USeam;
                else if (onGenSeam)
                    reLocation = SwapUVFlag ? IwLocationType.USeam : IwLocationType.VSeam;
            }
            rdAnalUVParameter = SwapUVFlag ? new IwVector2d(genParam, angle) : new IwVector2d(angle, genParam);
        }

        /// <summary>
        /// Grid knots: the generator direction takes the parameters of the generator's
        /// tessellation (chord height, angle and maximum side length), the angle direction
        /// uniform steps small enough that the widest circle (largest distance of the
        /// generator from the axis) meets the chord height, the angle and the maximum side
        /// length, and large enough for the minimum side length.
        /// </summary>
        internal override void ComputeGridKnots(TessellationTolerances pTolerances, List<double> uGridKnots, List<double> vGridKnots)
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            IwExtent1d angleRange = canonical.GetXInterval();
            IwExtent1d genRange = canonical.GetYInterval();

            double angleTolDeg = pTolerances.AngleInRadians > 0.0 ? IwMath.RadiansToDegrees(pTolerances.AngleInRadians) : 0.0;
            var genParams = new List<double>();
            var genPoints = new List<IwVector3d>();
            m_pGenCurve.TessellateByBisection(genRange, null, IwSrfParamType.UDirection, 0.0, pTolerances.ChordHeight,
                angleTolDeg, pTolerances.MaximumSideLength3D, false, genParams, genPoints);
            if (genParams.Count < 2)
            {
                genParams.Clear();
                genParams.Add(genRange.Min);
                genParams.Add(genRange.Max);
                genPoints.Clear();
                genPoints.Add(m_pGenCurve.EvaluatePoint3d(genRange.Min));
                genPoints.Add(m_pGenCurve.EvaluatePoint3d(genRange.Max));
            }

            IwAxis2Placement frame = m_vPosition;
            double maxRadius = 0.0, minRadius = double.MaxValue;
            foreach (var p in genPoints)
            {
                IwVector3d local = frame.InvertPoint3d(p);
                double r = Math.Sqrt(local.x * local.x + local.y * local.y);
                maxRadius = Math.Max(maxRadius, r);
                minRadius = Math.Min(minRadius, r);
            }

            double stepDeg = double.MaxValue;
            if (angleTolDeg > 0.0)
                stepDeg = angleTolDeg;
            double chord = pTolerances.ChordHeight;
            if (chord > 0.0 && maxRadius > chord)
                stepDeg = Math.Min(stepDeg, IwMath.RadiansToDegrees(2.0 * Math.Acos((maxRadius - chord) / maxRadius)));
            if (pTolerances.MaximumSideLength3D > 0.0 && maxRadius > 0.0)
                stepDeg = Math.Min(stepDeg, IwMath.RadiansToDegrees(pTolerances.MaximumSideLength3D / maxRadius));
            // Without any limit a quarter turn per step keeps the grid from collapsing.
            if (stepDeg == double.MaxValue)
                stepDeg = 90.0;
            int angleSegments = Math.Max(1, (int)Math.Ceiling(angleRange.Length / stepDeg - 1e-9));
            if (pTolerances.MinimumSideLength3D > 0.0 && minRadius > 0.0)
            {
                double minStepDeg = IwMath.RadiansToDegrees(pTolerances.MinimumSideLength3D / minRadius);
                int maxSegments = Math.Max(1, (int)Math.Floor(angleRange.Length / minStepDeg));
                angleSegments = Math.Min(angleSegments, maxSegments);
            }

            var angleKnots = new List<double>();
            angleRange.SampleIntervalUniformly(angleSegments, angleKnots);
            uGridKnots.Clear();
            vGridKnots.Clear();
            uGridKnots.AddRange(SwapUVFlag ? genParams : angleKnots);
            vGridKnots.AddRange(SwapUVFlag ? angleKnots : genParams);
        }

        /// <summary>
        /// The exact spline form: the generator's spline over its interval, turned to the first
        /// angle, revolved through the angles (the other way round when inside out), then given
        /// the surface's domain and parameter order.
        /// </summary>
        public override IwBSplineSurface GetSplineRepresentation()
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            var generator = new IwBSplineCurve(m_pGenCurve.GetNURBS(true));
            IwExtent1d genRange = canonical.GetYInterval();
            IwExtent1d splineRange = generator.NaturalInterval;
            if (genRange.Min > splineRange.Min || genRange.Max < splineRange.Max)
            {
                var trim = new IwExtent1d(Math.Max(genRange.Min, splineRange.Min), Math.Min(genRange.Max, splineRange.Max));
                generator.Trim(ref trim);
            }
            IwAxis2Placement frame = m_vPosition;
            double startRotation = AngleSign * canonical.Min.x;
            if (startRotation != 0.0)
            {
                var rotation = new IwAxis2Placement(false);
                rotation.RotateAboutAxisAtPointDegrees(startRotation, frame.Origin, frame.ZAxis);
                generator.Transform(rotation);
            }
            var spline = IwBSplineSurface.CreateSurfOfRevolution(generator, frame.Origin, frame.ZAxis * AngleSign,
                canonical.Max.x - canonical.Min.x, false);
            spline.Reparameterize(canonical);
            if (SwapUVFlag)
                spline.SwapUV();
            return spline;
        }

        /// <summary>
        /// The generator interval limited to where the generator meets the axis: from the
        /// generator's unbounded interval (its natural one when it has none), the parts beyond
        /// the first crossings of the axis on either side of the surface's generator interval
        /// are cut away, as the surface would pass through itself there.
        /// </summary>
        private IwExtent1d FindIntervalIntersectionWithAxis()
        {
            IwExtent1d unbound = (m_pGenCurve as IwAnalyticCurve)?.GetUnboundInterval() ?? m_pGenCurve.NaturalInterval;
            double lower = unbound.Min, upper = unbound.Max;
            double genMin = GetGeneratorStartParam(), genMax = GetGeneratorEndParam();

            IwAxis2Placement frame = m_vPosition;
            IwExtent3d? box = m_pGenCurve.CalculateBoundingBox(unbound, false);
            double reach = 1.0;
            if (box is IwExtent3d b)
                reach += b.Min.DistanceBetween(frame.Origin) + b.Max.DistanceBetween(frame.Origin) + b.Min.DistanceBetween(b.Max);
            var axis = new IwLine(frame.Origin, frame.ZAxis, new IwExtent1d(-reach, reach), 1.0, IwConstants.IW_SP_3D);
            var crossings = new List<IwSolution>();
            double tol = 1e-8 * reach;
            m_pGenCurve.GlobalCurveIntersect(unbound, axis, axis.NaturalInterval, tol, crossings);
            double paramTol = 1e-9 * (1.0 + Math.Abs(genMin) + Math.Abs(genMax));
            foreach (var crossing in crossings)
            {
                double first = crossing.m_vStart[0];
                double last = crossing.m_eSolutionType == IwSolutionType.RangeOfValues ? crossing.m_vEnd[0] : first;
                if (last <= genMin + paramTol)
                    lower = Math.Max(lower, last);
                if (first >= genMax - paramTol)
                    upper = Math.Min(upper, first);
            }
            return new IwExtent1d(lower, upper);
        }

        /// <summary>
        /// The union of the revolution-angle intervals of two surfaces about (nearly) the same
        /// axis, as an angle interval of each: both intervals are taken to angles about the first
        /// surface's axis from its X axis (the second's offset by the angle between the X axes,
        /// and mirrored when the axes are opposite; inside-out surfaces run the other way), united
        /// as arcs (the smallest arc holding both), and brought back to each surface's own angle,
        /// next to its current interval. Each result has period 360.
        /// </summary>
        public static (IwPeriodicExtent1d thisFrameUnion, IwPeriodicExtent1d otherFrameUnion) UnionCanonicalUIntervals(
            IwAnalyticSurface first, IwAnalyticSurface second)
        {
            IwAxis2Placement a = first.Position, b = second.Position;
            double sa = first.InsideOutFlag ? -1.0 : 1.0;
            double sb = second.InsideOutFlag ? -1.0 : 1.0;
            IwPeriodicExtent1d ua = my_angle_interval(first);
            IwPeriodicExtent1d ub = my_angle_interval(second);
            double sigma = a.ZAxis.Dot(b.ZAxis) < 0.0 ? -1.0 : 1.0;
            IwVector3d bx = b.XAxis;
            double offset = IwMath.RadiansToDegrees(Math.Atan2(bx.Dot(a.YAxis), bx.Dot(a.XAxis)));

            // Physical angles (about the first axis from its X axis).
            (double lo, double hi) PhysicalA(double u0, double u1) => sa > 0 ? (u0, u1) : (-u1, -u0);
            var (pa0, pa1) = PhysicalA(ua.Min, ua.Max);
            var (pb0, pb1) = sb > 0 ? (ub.Min, ub.Max) : (-ub.Max, -ub.Min);
            var (qb0, qb1) = sigma > 0 ? (offset + pb0, offset + pb1) : (offset - pb1, offset - pb0);

            var arcA = my_arc(pa0, pa1);
            var arcB = my_arc(qb0, qb1);
            AngleInterval union = arcA.ConvexUnion(arcB);
            double start = union.StartAngle, length = union.Length;

            // Back to the first surface's angles.
            double firstMin = sa > 0 ? start : -(start + length);
            // Back to the second surface's physical angles, then its angles.
            var (rb0, rb1) = sigma > 0 ? (start - offset, start + length - offset) : (offset - start - length, offset - start);
            double secondMin = sb > 0 ? rb0 : -rb1;

            firstMin = my_near(firstMin, ua.Min, length);
            secondMin = my_near(secondMin, ub.Min, length);
            return (new IwPeriodicExtent1d(firstMin, firstMin + length, 360.0),
                    new IwPeriodicExtent1d(secondMin, secondMin + length, 360.0));
        }

        /// <summary>The revolution-angle interval of an analytic surface of revolution type.</summary>
        private static IwPeriodicExtent1d my_angle_interval(IwAnalyticSurface surface)
        {
            IwPeriodicUVDomain domain = surface.PeriodicUVDomain;
            return surface.SwapUVFlag ? domain.VInterval : domain.UInterval;
        }

        /// <summary>An arc of angles; an interval of a whole turn or more is the full circle.</summary>
        private static AngleInterval my_arc(double min, double max)
        {
            if (max - min >= 360.0 - AngleUtilities.AngleTolDegrees)
                return new AngleInterval(min, min, AngleUtilities.AngleTolDegrees);
            return new AngleInterval(min, max, AngleUtilities.AngleTolDegrees);
        }

        /// <summary>
        /// The start moved by whole turns so the interval [start, start + length] holds the
        /// reference value (the old start), or starts just below it.
        /// </summary>
        private static double my_near(double start, double reference, double length)
        {
            double turns = Math.Floor((reference - start) / 360.0 + 1e-9);
            double moved = start + turns * 360.0;
            if (moved + length < reference - AngleUtilities.AngleTolDegrees)
                moved += 360.0;
            return moved;
        }

        /// <summary>
        /// Placements that, applied one after another to a copy of the generator, take it to
        /// every angle where the swept surface can reach its extent along the basis directions:
        /// the two ends of the angle range and, inside it, the angles where the circle of
        /// revolution is extreme along a basis direction (the radial direction parallel to that
        /// direction's part across the axis, either way). The boxes of the copies together bound
        /// the surface over the range. Each placement turns the copy from the previous angle to
        /// the next (the first from the generator's own angle 0).
        /// </summary>
        private void GetBoundingCurvesTransfs(IwExtent1d angleRange, IwExtent1d generatorRange, in IwBasis basis, List<IwAxis2Placement> transforms)
        {
            transforms.Clear();
            IwAxis2Placement frame = m_vPosition;
            double s = AngleSign;
            var angles = new List<double> { angleRange.Min, angleRange.Max };
            for (int axisIndex = 0; axisIndex < 3; axisIndex++)
            {
                IwVector3d direction = basis[axisIndex];
                double dx = direction.Dot(frame.XAxis), dy = direction.Dot(frame.YAxis);
                if (Math.Sqrt(dx * dx + dy * dy) <= 1e-12 * (1.0 + direction.Length()))
                    continue;
                double extreme = IwMath.RadiansToDegrees(Math.Atan2(dy, dx));
                for (int side = 0; side < 2; side++)
                {
                    // The angle u with rotation s*u equal to the extreme (or its opposite).
                    double u = s * (extreme + 180.0 * side);
                    u -= Math.Floor((u - angleRange.Min) / 360.0) * 360.0;
                    if (u > angleRange.Min && u < angleRange.Max)
                        angles.Add(u);
                }
            }
            angles.Sort();
            double previousRotation = 0.0;
            foreach (double u in angles)
            {
                double rotation = s * u;
                var step = new IwAxis2Placement(false);
                step.RotateAboutAxisAtPointDegrees(rotation - previousRotation, frame.Origin, frame.ZAxis);
                transforms.Add(step);
                previousRotation = rotation;
            }
        }

        /// <summary>
        /// Samples of the generator over its interval in the surface's frame (x, y, z
        /// relative to the origin): the ends, the knots and sixteen points per span.
        /// </summary>
        private List<IwVector3d> my_meridian_samples(IwExtent1d genRange)
        {
            IwAxis2Placement frame = m_vPosition;
            var knots = new List<double>();
            m_pGenCurve.GetKnots(knots, null);
            var breaks = new List<double> { genRange.Min };
            foreach (double knot in knots)
                if (knot > genRange.Min && knot < genRange.Max && knot > breaks[^1])
                    breaks.Add(knot);
            breaks.Add(genRange.Max);
            var samples = new List<IwVector3d>();
            for (int span = 0; span + 1 < breaks.Count; span++)
            {
                for (int i = 0; i < 16; i++)
                {
                    double t = breaks[span] + (breaks[span + 1] - breaks[span]) * i / 16.0;
                    samples.Add(frame.InvertPoint3d(m_pGenCurve.EvaluatePoint3d(t)));
                }
            }
            samples.Add(frame.InvertPoint3d(m_pGenCurve.EvaluatePoint3d(genRange.Max)));
            return samples;
        }

        /// <summary>
        /// The frame for a recognised surface: the X axis turned to the side of the axis where
        /// the generator lies (sideSign -1 for the far side), the Z axis along or against the
        /// axis (axisSign) so that the new height or angle grows along the generator; the Y axis
        /// completes it, and the inside-out flag flips with the axis so that the angles keep
        /// their meaning.
        /// </summary>
        private void my_recognised_frame(IwVector3d origin, double sideSign, double axisSign, out IwVector3d x, out IwVector3d y, out bool insideOut)
        {
            IwAxis2Placement frame = m_vPosition;
            x = frame.XAxis * sideSign;
            y = frame.YAxis * (sideSign * axisSign);
            insideOut = axisSign > 0 ? m_insideOut : !m_insideOut;
        }

        /// <summary>
        /// The angle interval with the period 360 and the generator-direction interval, in the
        /// surface's canonical (angle first) order.
        /// </summary>
        private IwPeriodicUVDomain my_recognised_domain(IwExtent1d secondInterval)
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent2d canonical = SwapUVFlag ? domain.GetSwapped() : domain;
            return new IwPeriodicUVDomain(new IwVector2d(canonical.Min.x, secondInterval.Min), new IwVector2d(canonical.Max.x, secondInterval.Max), 360.0, null);
        }

        /// <summary>
        /// The surface as a cone (or a cylinder when allowed) when the generator over the
        /// surface's interval is a straight segment in a plane through the axis, not crossing
        /// the axis and not perpendicular to it, within the distance tolerance; otherwise null.
        /// The cone has the same points, angles and orientation, its other parameter being the
        /// height along the generator's direction.
        /// </summary>
        public IwAnalyticSurface ToCone(bool allowCylinder, double distTol)
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent1d genRange = (SwapUVFlag ? domain.GetSwapped() : domain).GetYInterval();
            var samples = my_meridian_samples(genRange);
            IwVector3d p0 = samples[0], p1 = samples[^1];
            foreach (var p in samples)
                if (Math.Abs(p.y) > distTol)
                    return null;
            IwVector3d chord = p1 - p0;
            double chordLength = chord.Length();
            if (chordLength <= distTol)
                return null;
            IwVector3d unit = chord * (1.0 / chordLength);
            foreach (var p in samples)
            {
                IwVector3d offset = p - p0;
                IwVector3d across = offset - unit * offset.Dot(unit);
                if (across.Length() > distTol)
                    return null;
            }
            double dz = p1.z - p0.z;
            if (Math.Abs(dz) <= distTol)
                return null;
            if (p0.x * p1.x < 0.0 && Math.Abs(p0.x) > distTol && Math.Abs(p1.x) > distTol)
                return null;
            double sideSign = (p0.x + p1.x) < 0.0 ? -1.0 : 1.0;
            double axisSign = dz < 0.0 ? -1.0 : 1.0;
            double bottom = Math.Abs(p0.x), top = Math.Abs(p1.x);
            bool cylinder = Math.Abs(top - bottom) <= distTol;
            if (cylinder && !allowCylinder)
                return null;
            IwAxis2Placement frame = m_vPosition;
            IwVector3d origin = frame.Origin + frame.ZAxis * p0.z;
            my_recognised_frame(origin, sideSign, axisSign, out var x, out var y, out bool insideOut);
            IwPeriodicUVDomain coneDomain = my_recognised_domain(new IwExtent1d(0.0, Math.Abs(dz)));
            if (cylinder)
                return new IwCylinder(origin, x, y, 0.5 * (bottom + top), coneDomain, SwapUVFlag, insideOut);
            return new IwCone(origin, x, y, bottom, top, coneDomain, SwapUVFlag, insideOut);
        }

        /// <summary>
        /// The circle in the meridian plane (x, z) through three samples: centre and radius,
        /// or false when they are (nearly) on a line.
        /// </summary>
        private static bool my_circle_through(in IwVector3d a, in IwVector3d b, in IwVector3d c, out double cx, out double cz, out double radius)
        {
            double bx = b.x - a.x, bz = b.z - a.z, qx = c.x - a.x, qz = c.z - a.z;
            double det = 2.0 * (bx * qz - bz * qx);
            double scale = Math.Max(bx * bx + bz * bz, qx * qx + qz * qz);
            cx = cz = radius = 0.0;
            if (Math.Abs(det) <= 1e-12 * scale)
                return false;
            double b2 = bx * bx + bz * bz, q2 = qx * qx + qz * qz;
            double ux = (qz * b2 - bz * q2) / det;
            double uz = (bx * q2 - qx * b2) / det;
            cx = a.x + ux;
            cz = a.z + uz;
            radius = Math.Sqrt(ux * ux + uz * uz);
            return true;
        }

        /// <summary>
        /// The generator over the surface's interval as a circular arc in a plane through the
        /// axis (within the tolerance): centre (distance from the axis along X, height) and
        /// radius, and the arc's angles about its centre (degrees, from the X direction towards
        /// Z, continuous along the generator).
        /// </summary>
        private bool my_meridian_arc(double distTol, out double cx, out double cz, out double radius, out double startAngle, out double endAngle)
        {
            IwExtent2d domain = NaturalUVDomain;
            IwExtent1d genRange = (SwapUVFlag ? domain.GetSwapped() : domain).GetYInterval();
            var samples = my_meridian_samples(genRange);
            startAngle = endAngle = 0.0;
            cx = cz = radius = 0.0;
            foreach (var p in samples)
                if (Math.Abs(p.y) > distTol)
                    return false;
            if (!my_circle_through(samples[0], samples[samples.Count / 2], samples[^1], out cx, out cz, out radius)
                && !my_circle_through(samples[0], samples[samples.Count / 3], samples[2 * samples.Count / 3], out cx, out cz, out radius))
                return false;
            double previous = 0.0;
            for (int i = 0; i < samples.Count; i++)
            {
                var p = samples[i];
                double dx = p.x - cx, dzz = p.z - cz;
                if (Math.Abs(Math.Sqrt(dx * dx + dzz * dzz) - radius) > distTol)
                    return false;
                double angle = IwMath.RadiansToDegrees(Math.Atan2(dzz, dx));
                if (i == 0)
                    startAngle = angle;
                else
                    angle = previous + Math.IEEERemainder(angle - previous, 360.0);
                previous = angle;
            }
            endAngle = previous;
            return Math.Abs(endAngle - startAngle) > 1e-9;
        }

        /// <summary>
        /// The surface as a sphere when the generator over its interval is a circular arc centred
        /// on the axis, on one side of it (within the distance tolerance); otherwise null. The
        /// sphere has the same points, angles (moved to start in [0, 360)) and orientation, its
        /// latitude growing along the generator.
        /// </summary>
        public IwAnalyticSurface ToSphere(double distTol)
        {
            if (!my_meridian_arc(distTol, out double cx, out double cz, out double radius, out double start, out double end))
                return null;
            if (Math.Abs(cx) > distTol)
                return null;
            // Angles about the centre from +X; latitude is the angle itself on the +X side and
            // 180 minus it on the -X side.
            double mid = 0.5 * (start + end);
            double sideSign = Math.Cos(IwMath.DegreesToRadians(mid)) < 0.0 ? -1.0 : 1.0;
            double lat0 = sideSign > 0 ? start : 180.0 - start;
            double lat1 = sideSign > 0 ? end : 180.0 - end;
            lat0 = Math.IEEERemainder(lat0, 360.0);
            lat1 = lat0 + (sideSign > 0 ? end - start : start - end);
            if (Math.Min(lat0, lat1) < -90.0 - 1e-9 || Math.Max(lat0, lat1) > 90.0 + 1e-9)
                return null;
            double axisSign = lat1 >= lat0 ? 1.0 : -1.0;
            double v0 = Math.Clamp(axisSign * lat0, -90.0, 90.0), v1 = Math.Clamp(axisSign * lat1, -90.0, 90.0);
            IwAxis2Placement frame = m_vPosition;
            IwVector3d origin = frame.Origin + frame.ZAxis * cz;
            my_recognised_frame(origin, sideSign, axisSign, out var x, out var y, out bool insideOut);
            IwPeriodicUVDomain sphereDomain = my_recognised_domain(new IwExtent1d(v0, v1));
            // The sphere takes longitudes in [0, 360]: the frame turns by whole starts if needed.
            double u0 = sphereDomain.Min.x, u1 = sphereDomain.Max.x;
            double shift = Math.Floor(u0 / 360.0) * 360.0;
            u0 -= shift;
            u1 -= shift;
            if (u1 > 360.0 + 1e-9)
            {
                double turn = (insideOut ? -1.0 : 1.0) * u0;
                var rotation = IwAxis2Placement.Rotation(turn, x.CrossProduct(y));
                x = rotation.TransformVector(x);
                y = rotation.TransformVector(y);
                u1 -= u0;
                u0 = 0.0;
            }
            var longitudes = new IwPeriodicUVDomain(new IwVector2d(u0, v0), new IwVector2d(Math.Min(u1, 360.0), v1), 360.0, null);
            return new IwSphere(origin, x, y, longitudes, radius, SwapUVFlag, insideOut);
        }

        /// <summary>
        /// The surface as a torus when the generator over its interval is a circular arc whose
        /// centre is off the axis by more than the tolerance; otherwise null. The torus has the
        /// same points, angles and orientation, its tube angle growing along the generator.
        /// </summary>
        public IwAnalyticSurface ToTorus(double distTol)
        {
            if (!my_meridian_arc(distTol, out double cx, out double cz, out double radius, out double start, out double end))
                return null;
            if (Math.Abs(cx) <= distTol)
                return null;
            double sideSign = cx < 0.0 ? -1.0 : 1.0;
            // The tube angle from the radial direction of the torus (sideSign X) towards Z.
            double t0 = sideSign > 0 ? start : 180.0 - start;
            double t1 = sideSign > 0 ? end : 180.0 - end;
            double axisSign = t1 >= t0 ? 1.0 : -1.0;
            double v0 = axisSign * t0, v1 = axisSign * t1;
            double shift = Math.Floor(v0 / 360.0) * 360.0;
            v0 -= shift;
            v1 -= shift;
            IwAxis2Placement frame = m_vPosition;
            IwVector3d origin = frame.Origin + frame.ZAxis * cz;
            my_recognised_frame(origin, sideSign, axisSign, out var x, out var y, out bool insideOut);
            IwPeriodicUVDomain torusDomain = my_recognised_domain(new IwExtent1d(v0, v1));
            torusDomain = new IwPeriodicUVDomain(torusDomain, 360.0, 360.0);
            return new IwTorus(origin, x, y, torusDomain, Math.Abs(cx), radius, SwapUVFlag, insideOut);
        }
    }
}
