/*
 * Compares two curves from the Teltazo.SolidsSharp geometry model and returns true when they match
 * within this comparer's tolerances; the first argument is the actual value and the second the
 * expected one. The public Compare method dispatches on the runtime type of the actual curve to a
 * protected method for that curve family. Those methods descend into subtypes, into nested curves
 * (by calling Compare again) and into underlying surfaces (through a SurfaceCompare built from
 * this instance). Every level stops at the first difference and writes a message to Reporter when
 * one is set, so one mismatch yields a chain of messages from the innermost check outward.
 * IsAnalyticTolerant() replaces several exact parameter checks with CompareGeometry run in both
 * argument orders, and it also accepts ellipses with swapped radii or angles shifted by multiples
 * of 90 degrees.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using OblaVio.MathUtilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepCompare
{
    public partial class CurveCompare: CompareBase
    {
        #region Constructors

        /// <summary>
        /// Creates a comparer through CompareBase's parameterless constructor.
        /// </summary>
        public CurveCompare()
        {
        }
        /// <summary>
        /// Passes other to the CompareBase constructor; CompareCrvOnSurf uses this overload to
        /// build a nested CurveCompare from the current instance.
        /// </summary>
        public CurveCompare(CompareBase other) : base(other)
        {
        }
        #endregion

        #region Public Methods -----------------------------------------------------------------
        /// <summary>
        /// Checks nulls first, then dimension, then dispatches on type. The reference is cast with
        /// `as` to the actual curve's type, so a reference of another kind becomes null and the
        /// type method fails with its "Null reference" message. Example: an IwBSplineCurve against
        /// an IwLine reaches CompareBSplineCurves with otherCurve null, which reports
        /// "IwBSplineCurve: Null reference"; this method then adds "IwCurve: BSpline curves are
        /// different!".
        /// </summary>
        public bool Compare(IwCurve curve, IwCurve reference)
        {
            // Identical arguments, including two nulls, count as equal without further checks or
            // messages.
            if (curve == reference)
                return true;
            // Reached only when exactly one side is null.
            if (!(curve != null && reference != null))
            {
                Reporter?.Report("IwCurve: Null reference");
                return false;
            }
            // Curves of different dimension are rejected before their type is looked at, so no
            // type-specific method sees them.
            if (curve.Dimension != reference.Dimension)
            {
                Reporter?.Report($"IwCurve: Dimension actual={curve.Dimension}, expected={reference.Dimension}");
                return false;
            }
            // The is-tests run in this order and the first match wins, so a curve is handled by
            // the earliest listed class it derives from.
            if (curve is IwAnalyticCurve cA)
            {
                if (!CompareAnalyticCurves(cA, reference as IwAnalyticCurve))
                {
                    Reporter?.Report("IwCurve: Analytic curves are different!");
                    return false;
                }
            }
            else if (curve is IwBSplineCurve cBS)
            {
                if (!CompareBSplineCurves(cBS, reference as IwBSplineCurve))
                {
                    Reporter?.Report("IwCurve: BSpline curves are different!");
                    return false;
                }
            }
            else if (curve is IwCompositeCurve cC)
            {
                if (!CompareCompositeCurves(cC, reference as IwCompositeCurve))
                {
                    Reporter?.Report("IwCurve: Composite curves are different!");
                    return false;
                }
            }
            else if (curve is IwConic cBC)
            {
                if (!CompareConic(cBC, reference as IwConic))
                {
                    Reporter?.Report("IwCurve: Conic curves are different!");
                    return false;
                }
            }
            else if (curve is IwHermiteCurve cH)
            {
                if (!CompareHermiteCurves(cH, reference as IwHermiteCurve))
                {
                    Reporter?.Report("IwCurve: Hermite curves are different!");
                    return false;
                }
            }
            else if (curve is IwIsoCurve cI)
            {
                if (!CompareIsoCurves(cI, reference as IwIsoCurve))
                {
                    Reporter?.Report("IwCurve: Iso curves are different!");
                    return false;
                }
            }
            else if (curve is IwNURBSRefCurve cNRC)
            {
                if (!CompareNURBSRefCurves(cNRC, reference as IwNURBSRefCurve))
                {
                    Reporter?.Report("IwCurve: NURBSRef curves are different!");
                    return false;
                }
            }
            else if (curve is IwUVCompositeCurve cUVC)
            {
                if (!CompareUVCompositeCurves(cUVC, reference as IwUVCompositeCurve))
                {
                    Reporter?.Report("IwCurve: UVComposite curves are different!");
                    return false;
                }
            }
            else if (curve.GetType().BaseType == typeof(IwCurve))
                throw new NotImplementedException("Comparison for " + curve.GetType().Name + " is not implemented");
            // Reached when the matched type method passed, or when the curve matches no listed
            // type and its direct base class is not IwCurve. Only an unlisted type whose direct
            // base is IwCurve throws NotImplementedException.
            return true;
        }
        #endregion

        #region Protected Methods -----------------------------------------------------------------
        /// <summary>
        /// Checks the analytic interval unless analytic tolerance is on, then hands planar curves
        /// and lines to their own methods. The same fall-through rule as in Compare applies, with
        /// IwAnalyticCurve as the base class whose direct unlisted subtypes throw.
        /// </summary>
        protected bool CompareAnalyticCurves(IwAnalyticCurve curve, IwAnalyticCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwAnalyticCurve: Null reference");
                return false;
            }
            // In tolerant mode the interval is not compared. For planar curves the CompareGeometry
            // calls in ComparePlanarCurves take its place.
            if (!IsAnalyticTolerant() && !CurveCompareUtils.Equal(curve.AnalyticInterval, otherCurve.AnalyticInterval, this))
            {
                Reporter?.Report("IwAnalyticCurve: Analytic intervals are different!");
                return false;
            }

            if (curve is IwPlanarCurve cP)
            {
                if (!ComparePlanarCurves(cP, otherCurve as IwPlanarCurve))
                {
                    Reporter?.Report("IwAnalyticCurve: Planar curves are different!");
                    return false;
                }
            }
            else if (curve is IwLine cL)
            {
                if (!CompareLines(cL, otherCurve as IwLine))
                {
                    Reporter?.Report("IwAnalyticCurve: Lines are different!");
                    return false;
                }
            }
            else if (curve.GetType().BaseType == typeof(IwAnalyticCurve))
                throw new NotImplementedException("Comparison for " + curve.GetType().Name + " is not implemented");
            return true;
        }


        /// <summary>
        /// Position is compared only in non-tolerant mode. In tolerant mode the curves must instead
        /// pass CompareGeometry in both argument orders. The subtype checks for radius, axes and
        /// focal distance run in both modes.
        /// </summary>
        protected bool ComparePlanarCurves(IwPlanarCurve curve, IwPlanarCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwPlanarCurve: Null reference");
                return false;
            }
            if (!IsAnalyticTolerant() && !CurveCompareUtils.Equal(curve.Position, otherCurve.Position, this))
            {
                Reporter?.Report("IwPlanarCurve: Position is different!");
                return false;
            }
            if (IsAnalyticTolerant())
            {
                // Both argument orders must pass. This branch adds no message of its own when it
                // fails.
                if (!CompareGeometry(curve, otherCurve) || !CompareGeometry(otherCurve, curve))
                    return false;
            }
            // Uses the same first-match dispatch and fall-through rule as Compare, with
            // IwPlanarCurve as the base class that triggers NotImplementedException.
            if (curve is IwEllipse cE)
            {
                if (!CompareEllipses(cE, otherCurve as IwEllipse))
                {
                    Reporter?.Report("IwPlanarCurve: Ellipses are different!");
                    return false;
                }
            }
            else if (curve is IwHyperbola cH)
            {
                if (!CompareHyperbolas(cH, otherCurve as IwHyperbola))
                {
                    Reporter?.Report("IwPlanarCurve: Hyperbolas are different!");
                    return false;
                }
            }
            else if (curve is IwParabola cP)
            {
                if (!CompareParabolas(cP, otherCurve as IwParabola))
                {
                    Reporter?.Report("IwPlanarCurve: Parabolas are different!");
                    return false;
                }
            }
            else if (curve.GetType().BaseType == typeof(IwPlanarCurve))
                throw new NotImplementedException("Comparison for " + curve.GetType().Name + " is not implemented");
            return true;
        }

        /// <summary>
        /// Compares the radii, then the start and end angles, then the circle radius for circles.
        /// Lengths use the linear tolerance and angles use the angular tolerance in degrees.
        /// </summary>
        protected bool CompareEllipses(IwEllipse ellipse, IwEllipse otherEllipse)
        {
            if (ellipse == otherEllipse)
                return true;
            if (ellipse == null || otherEllipse == null)
            {
                Reporter?.Report("IwEllipse: Null reference");
                return false;
            }
            // In tolerant mode, a radius that misses its counterpart may match the other axis
            // instead, which accepts an ellipse described with its axes swapped. Example: actual
            // radii X=2, Y=3 against expected X=3, Y=2 pass, because 2 equals the expected Y and 3
            // equals the expected X.
            if (!DoubleCompare.Equal(ellipse.XRadius, otherEllipse.XRadius, Tolerance.Linear))
            {
                if (!IsAnalyticTolerant() || !DoubleCompare.Equal(ellipse.XRadius, otherEllipse.YRadius, Tolerance.Linear))
                {
                    // The message gives the difference from the expected X radius, even when the
                    // swapped test was also tried.
                    Reporter?.Report($"IwEllipse: XRadius actual={ellipse.XRadius}, expected={otherEllipse.XRadius}, " +
                                   $"tolerance={Tolerance.Linear}, difference={Math.Abs(ellipse.XRadius - otherEllipse.XRadius)}");
                    return false;
                }
            }
            if (!DoubleCompare.Equal(ellipse.YRadius, otherEllipse.YRadius, Tolerance.Linear))
            {
                if (!IsAnalyticTolerant() || !DoubleCompare.Equal(ellipse.YRadius, otherEllipse.XRadius, Tolerance.Linear))
                {
                    Reporter?.Report($"IwEllipse: YRadius actual={ellipse.YRadius}, expected={otherEllipse.YRadius}, " +
                                   $"tolerance={Tolerance.Linear}, difference={Math.Abs(ellipse.YRadius - otherEllipse.YRadius)}");
                    return false;
                }
            }
            // In tolerant mode an angle difference is accepted when it is a multiple of 90 degrees
            // within the angular tolerance. Math.IEEERemainder(d, 90) returns d minus the nearest
            // multiple of 90. Start angles 10 and 100 give d=90 and remainder 0, so they are
            // accepted. Start angles 10 and 40 give d=30 and remainder 30, so they are rejected.
            if (!DoubleCompare.Equal(ellipse.StartAngleInDegrees, otherEllipse.StartAngleInDegrees, Tolerance.AngularDegrees))
            {
                bool angular = false;

                if (IsAnalyticTolerant())
                    angular = DoubleCompare.Zero(Math.IEEERemainder(Math.Abs(ellipse.StartAngleInDegrees - otherEllipse.StartAngleInDegrees), 90), Tolerance.AngularDegrees);
                if (!IsAnalyticTolerant() || !angular)
                {
                    Reporter?.Report($"IwEllipse: StartAngleInDegrees actual={ellipse.StartAngleInDegrees}, expected={otherEllipse.StartAngleInDegrees}, " +
                                   $"tolerance={Tolerance.AngularDegrees}, difference={Math.Abs(ellipse.StartAngleInDegrees - otherEllipse.StartAngleInDegrees)}");
                    return false;
                }
            }
            // Applies the same rule to the end angle, tested apart from the start angle, so start
            // and end may be shifted by different multiples of 90.
            if (!DoubleCompare.Equal(ellipse.EndAngleInDegrees, otherEllipse.EndAngleInDegrees, Tolerance.AngularDegrees))
            {
                bool angular = false;
                if (IsAnalyticTolerant())
                    angular = DoubleCompare.Zero(Math.IEEERemainder(Math.Abs(ellipse.EndAngleInDegrees - otherEllipse.EndAngleInDegrees), 90), Tolerance.AngularDegrees);
                if (!IsAnalyticTolerant() || !angular)
                {
                    Reporter?.Report($"IwEllipse: EndAngleInDegrees actual={ellipse.EndAngleInDegrees}, expected={otherEllipse.EndAngleInDegrees}, " +
                                   $"tolerance={Tolerance.AngularDegrees}, difference={Math.Abs(ellipse.EndAngleInDegrees - otherEllipse.EndAngleInDegrees)}");
                    return false;
                }
            }

            // Only the actual side decides whether the circle check runs. An actual circle against
            // a non-circle expected ellipse fails with a "Null reference" message. A non-circle
            // actual against an expected circle is judged by the ellipse checks alone.
            if (ellipse is IwCircle circle)
            {
                if (!(otherEllipse is IwCircle otherCircle))
                {
                    Reporter?.Report("IwCircle: Null reference");
                    return false;
                }
                if (!DoubleCompare.Equal(circle.Radius, otherCircle.Radius, Tolerance.Linear))
                {
                    Reporter?.Report($"IwCircle: Radius actual={circle.Radius}, expected={otherCircle.Radius}, " +
                                        $"tolerance={Tolerance.Linear}, difference={Math.Abs(circle.Radius - otherCircle.Radius)}");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Compares the values from GetSemiAxis and GetSemiImageAxis at linear tolerance and
        /// IsBounded exactly. Unlike ellipses, no axis swap is accepted in tolerant mode. Each
        /// getter is called again while building its message.
        /// </summary>
        protected bool CompareHyperbolas(IwHyperbola hyperbola, IwHyperbola otherHyperbola)
        {
            if (hyperbola == otherHyperbola)
                return true;
            if (hyperbola == null || otherHyperbola == null)
            {
                Reporter?.Report("IwHyperbola: Null reference");
                return false;
            }
            if (!DoubleCompare.Equal(hyperbola.GetSemiAxis(), otherHyperbola.GetSemiAxis(), Tolerance.Linear))
            {
                Reporter?.Report($"IwHyperbola: GetSemiAxis() actual={hyperbola.GetSemiAxis()}, expected={otherHyperbola.GetSemiAxis()}, " +
                                    $"tolerance={Tolerance.Linear}, difference={Math.Abs(hyperbola.GetSemiAxis() - otherHyperbola.GetSemiAxis())}");
                return false;
            }
            if (!DoubleCompare.Equal(hyperbola.GetSemiImageAxis(), otherHyperbola.GetSemiImageAxis(), Tolerance.Linear))
            {
                Reporter?.Report($"IwHyperbola: GetSemiImageAxis() actual={hyperbola.GetSemiImageAxis()}, expected={otherHyperbola.GetSemiImageAxis()}, " +
                                    $"tolerance={Tolerance.Linear}, difference={Math.Abs(hyperbola.GetSemiImageAxis() - otherHyperbola.GetSemiImageAxis())}");
                return false;
            }
            if (hyperbola.IsBounded != otherHyperbola.IsBounded)
            {
                Reporter?.Report($"IwHyperbola: IsBounded actual={hyperbola.IsBounded}, expected={otherHyperbola.IsBounded}");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Compares only FocalDist, at linear tolerance. ComparePlanarCurves handles position, or
        /// CompareGeometry in tolerant mode, before this method runs.
        /// </summary>
        protected bool CompareParabolas(IwParabola parabola, IwParabola otherParabola)
        {
            if (parabola == otherParabola)
                return true;
            if (parabola == null || otherParabola == null)
            {
                Reporter?.Report("IwParabola: Null reference");
                return false;
            }
            if (!DoubleCompare.Equal(parabola.FocalDist, otherParabola.FocalDist, Tolerance.Linear))
            {
                Reporter?.Report($"IwParabola: Scale actual={parabola.FocalDist}, expected={otherParabola.FocalDist}, " +
                                    $"tolerance={Tolerance.Linear}, difference={Math.Abs(parabola.FocalDist - otherParabola.FocalDist)}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// In non-tolerant mode the NurbsCurve objects must match through CompareNurbsCurves and
        /// the natural intervals must agree. In tolerant mode both checks are skipped and
        /// CompareGeometry in both orders is used instead. IsRational is compared in both modes.
        /// Curves on surfaces then get the extra checks in CompareCrvOnSurf.
        /// </summary>
        protected bool CompareBSplineCurves(IwBSplineCurve curve, IwBSplineCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwBSplineCurve: Null reference");
                return false;
            }
            if (!IsAnalyticTolerant() && !CompareNurbsCurves(curve.NurbsCurve, otherCurve.NurbsCurve))
            {
                Reporter?.Report("IwBSplineCurve: Nurbs curves are different!");
                return false;
            }

            if (IsAnalyticTolerant())
            {
                // This branch adds no message of its own when it fails; IsRational is checked only
                // after it passes.
                if (!CompareGeometry(curve, otherCurve) || !CompareGeometry(otherCurve, curve))
                    return false;
            }
            if (curve.IsRational != otherCurve.IsRational)
            {
                Reporter?.Report($"IwBSplineCurve: IsRational actual={curve.IsRational}, expected={otherCurve.IsRational}");
                return false;
            }
            if (!IsAnalyticTolerant() && 
                !CurveCompareUtils.Equal(curve.NaturalInterval, otherCurve.NaturalInterval, Tolerance))
            {
                // The reported difference is the larger of the two endpoint gaps: [0, 1] against
                // [0.1, 1.05] gives max(0.1, 0.05) = 0.1.
                Reporter?.Report($"IwBSplineCurve: NaturalInterval actual={curve.NaturalInterval}," +
                               $" expected={otherCurve.NaturalInterval}," +
                               $" difference={Math.Max(Math.Abs(curve.NaturalInterval.Min-otherCurve.NaturalInterval.Min), Math.Abs(curve.NaturalInterval.Max - otherCurve.NaturalInterval.Max))}," +
                               $" tolerance={Tolerance}");
                return false;
            }
            // Uses the same dispatch and fall-through rule as Compare, with IwBSplineCurve as the
            // base class that triggers NotImplementedException.
            if (curve is IwCrvOnSurf cOS)
            {
                if (!CompareCrvOnSurf(cOS, otherCurve as IwCrvOnSurf))
                {
                    Reporter?.Report("IwCrvOnSurf: curves are different!");
                    return false;
                }
            }
            else if (curve.GetType().BaseType == typeof(IwBSplineCurve))
                throw new NotImplementedException("Comparison for " + curve.GetType().Name + " is not implemented");
            return true;
        }

        /// <summary>
        /// Compares the bounded flag, then the base surface, then the UV parameter curve. The UV
        /// curve goes through a full Compare, so the dimension check and type dispatch apply to it
        /// as well.
        /// </summary>
        protected bool CompareCrvOnSurf(IwCrvOnSurf curve, IwCrvOnSurf otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwCrvOnSurf: Null reference");
                return false;
            }
            if (curve.IsBounded != otherCurve.IsBounded)
            {
                Reporter?.Report($"IwCrvOnSurf: IsBounded actual={curve.IsBounded}, expected={otherCurve.IsBounded}");
                return false;
            }

            // Both comparers here are built from this instance, so they share this instance's
            // Reporter and tolerance settings.
            SurfaceCompare surfComp = new SurfaceCompare(this);
            if (!surfComp.Compare(curve.BaseSurface, otherCurve.BaseSurface))
            {
                Reporter?.Report("IwCrvOnSurf: BaseSurfaces are different");
                return false;
            }

            CurveCompare curveComp = new CurveCompare(this);
            if (!curveComp.Compare(curve.UVCurve, otherCurve.UVCurve))
            {
                Reporter?.Report("IwCrvOnSurf: UVCurves are different");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Segment counts must match, and segments are then compared pairwise by index. The same
        /// segments in a different order therefore count as different. GetNumSegments is called
        /// again on each loop pass.
        /// </summary>
        protected bool CompareCompositeCurves(IwCompositeCurve curve, IwCompositeCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwCompositeCurve: Null reference");
                return false;
            }
            if (curve.GetNumSegments() != otherCurve.GetNumSegments())
            {
                Reporter?.Report($"IwComposeteCurve: GetNumSegments() actual={curve.GetNumSegments()}, expected={otherCurve.GetNumSegments()}");
                return false;
            }
            for (int i = 0; i < curve.GetNumSegments(); i++)
            {
                // The first differing segment ends the loop, so the message names only the lowest
                // failing index.
                if (!CompareCompositeCurveSegments(curve.GetCurveSegment(i), otherCurve.GetCurveSegment(i)))
                {
                    Reporter?.Report($"IwCompositeCurve: CurveSegment({i}): Segments are different!");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the start and end gaps at linear tolerance, then the curve held in
        /// m_pParentCurve through Compare, which applies the full type dispatch to it.
        /// </summary>
        protected bool CompareCompositeCurveSegments(IwCompositeCurveSegment segment, IwCompositeCurveSegment otherSegment)
        {
            if (segment == otherSegment)
                return true;
            if (!DoubleCompare.Equal(segment.m_dGapStart, otherSegment.m_dGapStart, Tolerance.Linear))
            {
                Reporter?.Report($"IwCompositeCurveSegment: m_dGapStart actual={segment.m_dGapStart}, expected={otherSegment.m_dGapStart}, " +
                                    $"tolerance={Tolerance.Linear}, difference={Math.Abs(segment.m_dGapStart - otherSegment.m_dGapStart)}");
                return false;
            }
            if (!DoubleCompare.Equal(segment.m_dGapEnd, otherSegment.m_dGapEnd, Tolerance.Linear))
            {
                Reporter?.Report($"IwCompositeCurveSegment: m_dGapEnd actual={segment.m_dGapEnd}, expected={otherSegment.m_dGapEnd}, " +
                                    $"tolerance={Tolerance.Linear}, difference={Math.Abs(segment.m_dGapEnd - otherSegment.m_dGapEnd)}");
                return false;
            }
            if(!Compare(segment.m_pParentCurve, otherSegment.m_pParentCurve))
            {
                Reporter?.Report($"IwCompositeCurveSegment: Segments are geometrically different!");
                return false;
            }
            return true;
        }
        protected bool CompareConic(IwConic conic, IwConic otherConic)
        {
            if (conic == otherConic)
                return true;
            if (conic == null || otherConic == null)
            {
                Reporter?.Report("IwConic: Null reference");
                return false;
            }
            throw new NotSupportedException();
        }


        /// <summary>
        /// Reduces each Hermite curve to the four points from GetBezierPoints and compares them in
        /// order with VectorCompare.Equal at linear tolerance. The same points in reverse order
        /// therefore fail at index 0 unless the first and last points coincide.
        /// </summary>
        protected bool CompareHermiteCurves(IwHermiteCurve curve, IwHermiteCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwHermiteCurve: Null reference");
                return false;
            }
            // The arrays let the loop below index the four out parameters.
            IwVector3d[] actual = new IwVector3d[4];
            curve.GetBezierPoints(out actual[0],
                                  out actual[1],
                                  out actual[2],
                                  out actual[3]);

            IwVector3d[] expected = new IwVector3d[4];
            otherCurve.GetBezierPoints(out expected[0],
                                  out expected[1],
                                  out expected[2],
                                  out expected[3]);
            for (int i = 0; i < 4; i++)
            {
                if (!VectorCompare.Equal(actual[i], expected[i], Tolerance.Linear))
                {
                    Reporter?.Report($"IwHermiteCurve: BezierPoint[{i}] actual={actual[i]}, expected={expected[i]}");
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Checks the natural interval with this comparer's tolerance, then the knot lists from
        /// GetKnots. Knot values are compared at linear tolerance and multiplicities exactly.
        /// Example: knots {0, 0.5, 1} with multiplicities {3, 1, 3} against knots {0, 1} with {4,
        /// 4} fail on the knot count (3 against 2) before any value is read.
        /// </summary>
        protected bool CompareIsoCurves(IwIsoCurve curve, IwIsoCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwIsoCurve: Null reference");
                return false;
            }
            if (!CurveCompareUtils.Equal(curve.NaturalInterval, otherCurve.NaturalInterval, Tolerance))
            {
                Reporter?.Report($"IwIsoCurve: AnalDomain actual={curve.NaturalInterval}," +
                               $" expected={otherCurve.NaturalInterval}, tolerance={Tolerance}");
                return false;
            }
            // GetKnots fills the lists it is given, so each curve gets its own pair of empty
            // lists.
            List<double> knotsA = new List<double>();
            List<int> knotMultiplicitiesA = new List<int>();
            curve.GetKnots(knotsA, knotMultiplicitiesA);
            List<double> knotsE = new List<double>();
            List<int> knotMultiplicitiesE = new List<int>();
            otherCurve.GetKnots(knotsE, knotMultiplicitiesE);
            // Both counts are checked before the loops, so indexing the expected lists with the
            // actual lists' indices stays in range.
            if (knotsA.Count != knotsE.Count)
            {
                Reporter?.Report($"IwIsoCurve: knots.Count actual={knotsA.Count}, expected={knotsE.Count}");
                return false;
            }
            if (knotMultiplicitiesA.Count != knotMultiplicitiesE.Count)
            {
                Reporter?.Report($"IwIsoCurve: knotMultiplicities.Count actual={knotMultiplicitiesA.Count}, " +
                                   $"expected={knotMultiplicitiesE.Count}");
                return false;
            }
            for (int i = 0; i < knotsA.Count; i++)
            {
                if (!DoubleCompare.Equal(knotsA[i], knotsE[i], Tolerance.Linear))
                {
                    Reporter?.Report($"IwIsoCurve: knots[{i}] actual={knotsA[i]}, expected={knotsE[i]}");
                    return false;
                }
            }
            for (int i = 0; i < knotMultiplicitiesA.Count; i++)
            {
                if (knotMultiplicitiesA[i] != knotMultiplicitiesE[i])
                {
                    Reporter?.Report($"IwIsoCurve: knotMultiplicities[{i}] actual={knotMultiplicitiesA[i]}, " +
                                   $"expected={knotMultiplicitiesE[i]}");
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Compares the fields of m_nurbRef in order. The interval uses this comparer's tolerance.
        /// Span and the start and end indices are compared with != and no tolerance. The referenced
        /// NURBS data is compared last, through CompareNurbsCurves.
        /// </summary>
        protected bool CompareNURBSRefCurves(IwNURBSRefCurve curve, IwNURBSRefCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwNURBSRefCurve: Null reference");
                return false;
            }
            if (!CurveCompareUtils.Equal(curve.m_nurbRef.m_interval, otherCurve.m_nurbRef.m_interval, Tolerance))
            {
                Reporter?.Report($"IwNURBSRefCurve: m_interval actual={curve.m_nurbRef.m_interval}," +
                               $" expected={otherCurve.m_nurbRef.m_interval}, tolerance={Tolerance}");
                return false;
            }
            if (curve.m_nurbRef.m_span != otherCurve.m_nurbRef.m_span)
            {
                Reporter?.Report($"IwNURBSRefCurve: m_span actual={curve.m_nurbRef.m_span}, expected={otherCurve.m_nurbRef.m_span}");
                return false;
            }
            if (curve.m_nurbRef.m_startIndex != otherCurve.m_nurbRef.m_startIndex)
            {
                Reporter?.Report($"IwNURBSRefCurve: m_startIndex actual={curve.m_nurbRef.m_startIndex}, " +
                               $"expected={otherCurve.m_nurbRef.m_startIndex}");
                return false;
            }
            if (curve.m_nurbRef.m_endIndex != otherCurve.m_nurbRef.m_endIndex)
            {
                Reporter?.Report($"IwNURBSRefCurve: m_endIndex actual={curve.m_nurbRef.m_endIndex}, " +
                               $"expected={otherCurve.m_nurbRef.m_endIndex}");
                return false;
            }
            if (!CompareNurbsCurves(curve.m_nurbRef.m_nurb, otherCurve.m_nurbRef.m_nurb))
            {
                Reporter?.Report("IwNURBSRefCurve: Nurbs are different!");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks IsSeam and the component count first. Each component is then compared pairwise
        /// through CompareUVComponentCurve. Orientation, the period-change flag, the natural
        /// interval and finally the surface follow. The count check before the loop makes it read
        /// the same number of components from both curves.
        /// </summary>
        protected bool CompareUVCompositeCurves(IwUVCompositeCurve curve, IwUVCompositeCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwUVCompositeCurve: Null reference");
                return false;
            }
            if (curve.IsSeam != otherCurve.IsSeam)
            {
                Reporter?.Report($"IwUVCompositeCurve: IsSeam actual={curve.IsSeam}, expected={otherCurve.IsSeam}");
                return false;
            }
            if (curve.NumComponents != otherCurve.NumComponents)
            {
                Reporter?.Report($"IwUVCompositeCurve: NumComponents actual={curve.NumComponents}, expected={otherCurve.NumComponents}");
                return false;
            }
            for (int i = 0; i < curve.NumComponents; i++)
            {
                if (!CompareUVComponentCurve(curve.Components[i], otherCurve.Components[i]))
                {
                    Reporter?.Report($"IwUVCompositeCurve: Components[i] is different!");
                    return false;
                }
            }
            // Orientation is tested after the components, so a component mismatch is the one
            // reported even when the orientations also differ.
            if (curve.Orientation != otherCurve.Orientation)
            {
                Reporter?.Report($"IwUVCompositeCurve: Orientation actual={curve.Orientation}, expected={otherCurve.Orientation}");
                return false;
            }
            if (curve.PeriodChangeAtEndPoints != otherCurve.PeriodChangeAtEndPoints)
            {
                Reporter?.Report($"IwUVCompositeCurve: PeriodChangeAtEndPoints actual={curve.PeriodChangeAtEndPoints}," +
                               $" expected={otherCurve.PeriodChangeAtEndPoints}");
                return false;
            }
            if (!CurveCompareUtils.Equal(curve.NaturalInterval, otherCurve.NaturalInterval, Tolerance))
            {
                Reporter?.Report($"IwUVCompositeCurve: NaturalInterval actual={curve.NaturalInterval}," +
                               $" expected={otherCurve.NaturalInterval}, tolerance={Tolerance}");
                return false;
            }
            // Like the comparers in CompareCrvOnSurf, this SurfaceCompare is built from this
            // instance, so it shares this instance's settings.
            SurfaceCompare sc = new SurfaceCompare(this);
            if (!sc.Compare(curve.Surface, otherCurve.Surface))
            {
                Reporter?.Report("IwUVCompositeCurve: Surface is different!");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Compares index, orientation, the interval offset at linear tolerance, and the U and V
        /// periods with != and no tolerance. It then compares the component's own curve through
        /// Compare and finally its CurveInterval. Because the curve goes through Compare, a
        /// component holding a composite or a curve on a surface gets the full check for that type.
        /// </summary>
        protected bool CompareUVComponentCurve(IwUVComponentCurve curve, IwUVComponentCurve otherCurve)
        {
            if (curve == otherCurve)
                return true;
            if (curve == null || otherCurve == null)
            {
                Reporter?.Report("IwUVComponentCurve: Null reference");
                return false;
            }
            if (curve.Index != otherCurve.Index)
            {
                Reporter?.Report($"IwUVComponentCurve: Index actual={curve.Index}, expected={otherCurve.Index}");
                return false;
            }
            if (curve.Orientation != otherCurve.Orientation)
            {
                Reporter?.Report($"IwUVComponentCurve: Orientation actual={curve.Orientation}, expected={otherCurve.Orientation}");
                return false;
            }
            if (!DoubleCompare.Equal(curve.CompositeIntervalOffset, otherCurve.CompositeIntervalOffset, Tolerance.Linear))
            {
                Reporter?.Report($"IwUVComponentCurve: CompositeIntervalOffset actual={curve.CompositeIntervalOffset}, expected={otherCurve.CompositeIntervalOffset}, " +
                                    $"tolerance={Tolerance.Linear}, difference={Math.Abs(curve.CompositeIntervalOffset - otherCurve.CompositeIntervalOffset)}");
                return false;
            }
            if (curve.UPeriod != otherCurve.UPeriod)
            {
                Reporter?.Report($"IwUVComponentCurve: UPeriod actual={curve.UPeriod}, expected={otherCurve.UPeriod}");
                return false;
            }
            if (curve.VPeriod != otherCurve.VPeriod)
            {
                Reporter?.Report($"IwUVComponentCurve: VPeriod actual={curve.VPeriod}, expected={otherCurve.VPeriod}");
                return false;
            }
            // A failure inside the nested Compare leaves that method's messages ahead of this one,
            // so the report reads from the innermost check outward.
            if (!Compare(curve.Curve, otherCurve.Curve))
            {
                Reporter?.Report("IwUVComponentCurve: curves are different!");
                return false;
            }
            if (!CurveCompareUtils.Equal(curve.CurveInterval, otherCurve.CurveInterval, Tolerance))
            {
                Reporter?.Report($"IwUVComponentCurve: CurveInterval actual={curve.CurveInterval}," +
                               $" expected={otherCurve.CurveInterval}, tolerance={Tolerance}");
                return false;
            }
            return true;
        }
        #endregion
    }
}
