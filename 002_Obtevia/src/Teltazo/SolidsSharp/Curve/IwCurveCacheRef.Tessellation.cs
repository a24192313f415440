/*
 * Cuts the cache's interval into spans and fills the segment list, the span knots and the
 * continuity at each knot, then builds the span tree with BuildTree. A curve that is an
 * IwBSplineCurve with a NurbsCurve is cut into Bezier pieces at its knots, each piece halved by de
 * Casteljau while it breaks a tolerance, and all final pieces are packed into one NURBS that every
 * segment refers to by control point offset. Any other curve cuts itself through
 * SubdivideToTolerances into analytic intervals. Both paths record one more knot than spans, with
 * Discontinuous at the first and last knot.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// The tessellation of IwCurveCacheRef: the curve's interval is cut into spans that meet the
    /// cache's tolerances and the span tree is built over them. A B-spline curve is decomposed into
    /// Bezier spans (split further by de Casteljau where needed), each referring to its control
    /// points in one decomposed NURBS; other curves are cut by SubdivideToTolerances into analytic
    /// spans.
    /// </summary>
    public partial class IwCurveCacheRef
    {
        /// <summary>The curve the cache is built on.</summary>
        public IwCurve Curve => m_crCurve;

        /// <summary>
        /// Cap on pieces for the Bezier splitting: once the finished and pending pieces reach it,
        /// every remaining piece is accepted unsplit.
        /// </summary>
        private const int MaxSpans = 100000;

        /// <summary>
        /// Cuts the curve into spans and builds the tree. Returns false when no span could be made.
        /// </summary>
        public bool Tessellate()
        {
            // All four lists are cleared first, so a repeated Tessellate replaces the previous
            // spans instead of appending to them.
            m_sSegmentMgr.Clear();
            m_nodeIvlMgr.Clear();
            m_sKnots.Clear();
            m_pContinuities.Clear();

            if (m_crCurve is IwBSplineCurve bspline && bspline.NurbsCurve != null)
                my_tessellate_bezier(bspline.NurbsCurve);
            else
            {
                var intervals = new List<IwExtent1d>();
                var angles = new List<double>();
                var chords = new List<double>();
                var lengths = new List<double>();
                m_crCurve.SubdivideToTolerances(this, intervals, angles, chords, lengths);
                OutputAnalyticSegments(intervals, angles, chords, lengths);
                // n intervals give n+1 knots; the interior knots are MathContinuityInfinity.
                // Example: intervals [0,1] and [1,2] give knots 0, 1, 2 with Discontinuous,
                // MathContinuityInfinity, Discontinuous.
                for (int i = 0; i < intervals.Count; i++)
                {
                    if (i == 0)
                    {
                        m_sKnots.Add(intervals[i].Min);
                        m_pContinuities.Add(IwContinuityType.Discontinuous);
                    }
                    m_sKnots.Add(intervals[i].Max);
                    m_pContinuities.Add(i + 1 == intervals.Count ? IwContinuityType.Discontinuous : IwContinuityType.MathContinuityInfinity);
                }
            }

            // Without a single segment there is nothing to build a tree over.
            if (m_sSegmentMgr.Count == 0)
                return false;
            return BuildTree();
        }

        /// <summary>
        /// Leaf boxes of analytic spans: the curve's box over each span.
        /// </summary>
        private void CalculateCacheLeavesBoundingBoxes(IwCurve curve)
        {
            // Leaf node i of the tree is given the box of segment i, so leaves and segments share
            // their numbering.
            for (int i = 0; i < m_sSegmentMgr.Count; i++)
            {
                IwExtent3d? box = curve.CalculateBoundingBox(m_sSegmentMgr[i].Interval);
                // When the curve yields no box, the node's box is left as it was.
                if (box.HasValue)
                    m_pTree.SetNodeBBox(i, box.Value);
            }
        }

        /// <summary>
        /// One Bezier span: its homogeneous control points, its parameter interval and the
        /// continuity at each end.
        /// </summary>
        private struct BezierPiece
        {
            public IwVector4d[] Points;
            public IwExtent1d Interval;
            public IwContinuityType LeftContinuity;
            public IwContinuityType RightContinuity;
        }

        /// <summary>
        /// Works on the control polygon after HomMap: length is the polygon length, chordHeight the
        /// largest distance of a control point from the line through the end points (from the first
        /// point when the ends coincide), and turningDeg the sum of angles between consecutive
        /// non-zero edges. Example: (0,0), (1,1), (2,0) give length about 2.83, chord height 1 and
        /// turning 90.
        /// </summary>
        private static void my_measure(IwVector4d[] points, out double length, out double chordHeight, out double turningDeg)
        {
            length = 0.0;
            chordHeight = 0.0;
            turningDeg = 0.0;
            IwVector3d first = points[0].HomMap();
            IwVector3d last = points[points.Length - 1].HomMap();
            IwVector3d chord = last - first;
            double chordLength = chord.Length();
            IwVector3d? previous = null;
            for (int i = 0; i < points.Length; i++)
            {
                IwVector3d p = points[i].HomMap();
                if (i > 0)
                {
                    IwVector3d edge = p - points[i - 1].HomMap();
                    length += edge.Length();
                    // Zero-length edges are skipped for the angle, so repeated control points add
                    // no turning.
                    if (!edge.IsZeroVector(1e-14))
                    {
                        if (previous.HasValue)
                            turningDeg += previous.Value.AngleBetweenInDegrees(edge);
                        previous = edge;
                    }
                }
                IwVector3d off = p - first;
                double d = chordLength > 0.0 ? off.CrossProduct(chord).Length() / chordLength : off.Length();
                chordHeight = Math.Max(chordHeight, d);
            }
        }

        /// <summary>
        /// De Casteljau subdivision of the homogeneous points at t: level r of the triangle gives
        /// left[r] from its first entry and right[n-r] from its last. Example, degree 2 at 0.5:
        /// left = P0, (P0+P1)/2, (P0+2P1+P2)/4 and right = (P0+2P1+P2)/4, (P1+P2)/2, P2.
        /// </summary>
        private static void my_split(IwVector4d[] points, double t, out IwVector4d[] left, out IwVector4d[] right)
        {
            int n = points.Length - 1;
            // The working copy is overwritten level by level, so the caller's array stays intact.
            var work = (IwVector4d[])points.Clone();
            left = new IwVector4d[n + 1];
            right = new IwVector4d[n + 1];
            left[0] = work[0];
            right[n] = work[n];
            for (int r = 1; r <= n; r++)
            {
                for (int i = 0; i <= n - r; i++)
                    work[i] = work[i] * (1.0 - t) + work[i + 1] * t;
                left[r] = work[0];
                right[n - r] = work[n - r];
            }
        }

        private bool my_needs_split(in BezierPiece piece, double totalLength, int count)
        {
            my_measure(piece.Points, out double length, out double chordHeight, out double turning);
            // The minimum parametric ratio is checked first and overrides every other tolerance: a
            // piece already that short is never split. Each tolerance takes part only when it is
            // positive.
            if (m_dMinimumParametricRatio > 0.0 && piece.Interval.Length < m_sInterval.Length * m_dMinimumParametricRatio)
                return false;
            if (m_dChordHeightTolerance > 0.0 && chordHeight > m_dChordHeightTolerance)
                return true;
            if (m_dAngleToleranceDeg > 0.0 && turning > m_dAngleToleranceDeg)
                return true;
            if (m_dMax3DDistance > 0.0 && length > m_dMax3DDistance)
                return true;
            // Splits while fewer pieces than the minimum exist and this piece exceeds an equal
            // share of the total. Example: total length 10 and minimum 4 split any piece longer
            // than 2.5 while the count is below 4.
            if (m_lMinimumNumberOfSegments > 0 && count < m_lMinimumNumberOfSegments &&
                length > totalLength / m_lMinimumNumberOfSegments)
                return true;
            return false;
        }

        private void my_tessellate_bezier(IwNurbsCurve source)
        {
            // Works on a copy so that trimming and knot insertion leave the curve's own NURBS
            // unchanged.
            var nurb = new IwNurbsCurve(source);
            IwExtent1d natural = nurb.NaturalInterval;
            // Trims only when the cache interval is narrower than the natural interval by more
            // than 1e-12 at either end.
            if (m_sInterval.Min > natural.Min + 1e-12 || m_sInterval.Max < natural.Max - 1e-12)
                nurb.Trim(m_sInterval);
            int p = nurb.Degree;

            // Decompose into Bezier spans over the domain.
            var distinct = new List<double>();
            var mults = new List<int>();
            nurb.GetKnots(distinct, mults);
            var domainKnots = new List<double>();
            foreach (double k in distinct)
            {
                if (k >= m_sInterval.Min - 1e-12 && k <= m_sInterval.Max + 1e-12)
                    domainKnots.Add(k);
            }
            // With fewer than two knots inside the interval, the whole interval becomes a single
            // span.
            if (domainKnots.Count < 2)
            {
                domainKnots.Clear();
                domainKnots.Add(m_sInterval.Min);
                domainKnots.Add(m_sInterval.Max);
            }
            var decomposed = new IwNurbsCurve(nurb);
            // Raising each interior knot to multiplicity p makes every span between knots a Bezier
            // segment; the end knots are not touched.
            for (int i = 1; i + 1 < domainKnots.Count; i++)
            {
                int mult = decomposed.FindKnotMult(domainKnots[i]);
                if (mult < p)
                    decomposed.InsertKnot(domainKnots[i], p - mult);
            }
            // Neighbouring Bezier segments share their end control point, so segment s starts p
            // points after segment s-1. Example, p = 3: the segments use points 0..3, 3..6 and
            // 6..9 from firstIndex.
            int firstIndex = decomposed.FindSpan(domainKnots[0], true) - p;

            var pieces = new List<BezierPiece>();
            for (int s = 0; s + 1 < domainKnots.Count; s++)
            {
                var points = new IwVector4d[p + 1];
                for (int i = 0; i <= p; i++)
                    points[i] = decomposed.GetHomCtrlPt(firstIndex + s * p + i);
                IwContinuityType left = IwContinuityType.Discontinuous, right = IwContinuityType.Discontinuous;
                // Only interior knots ask the original curve for continuity; the outer ends of the
                // first and last piece stay Discontinuous.
                if (s > 0)
                    nurb.ContinuityAtParameter(domainKnots[s], out left);
                if (s + 2 < domainKnots.Count)
                    nurb.ContinuityAtParameter(domainKnots[s + 1], out right);
                pieces.Add(new BezierPiece
                {
                    Points = points,
                    Interval = new IwExtent1d(domainKnots[s], domainKnots[s + 1]),
                    LeftContinuity = left,
                    RightContinuity = right,
                });
            }

            // The sum of all control polygon lengths, used by the minimum segment count rule in
            // my_needs_split.
            double totalLength = 0.0;
            foreach (BezierPiece piece in pieces)
            {
                my_measure(piece.Points, out double length, out _, out _);
                totalLength += length;
            }

            // Split pieces at their middle until each meets the tolerances.
            var done = new List<BezierPiece>();
            var stack = new Stack<BezierPiece>();
            // Pushed in reverse so the first piece pops first; because a split pushes its right
            // half before its left, done stays in parameter order.
            for (int i = pieces.Count - 1; i >= 0; i--)
                stack.Push(pieces[i]);
            while (stack.Count > 0)
            {
                BezierPiece piece = stack.Pop();
                // Degree 0 pieces are never split. The count passed includes the piece being
                // examined.
                if (p >= 1 && done.Count + stack.Count < MaxSpans && my_needs_split(piece, totalLength, done.Count + stack.Count + 1))
                {
                    my_split(piece.Points, 0.5, out IwVector4d[] a, out IwVector4d[] b);
                    // The parameter midpoint matches the de Casteljau split at 0.5 because a
                    // Bezier span maps its interval linearly onto [0,1].
                    double mid = piece.Interval.Evaluate(0.5);
                    stack.Push(new BezierPiece
                    {
                        Points = b,
                        Interval = new IwExtent1d(mid, piece.Interval.Max),
                        LeftContinuity = IwContinuityType.MathContinuityInfinity,
                        RightContinuity = piece.RightContinuity,
                    });
                    stack.Push(new BezierPiece
                    {
                        Points = a,
                        Interval = new IwExtent1d(piece.Interval.Min, mid),
                        LeftContinuity = piece.LeftContinuity,
                        RightContinuity = IwContinuityType.MathContinuityInfinity,
                    });
                    continue;
                }
                done.Add(piece);
            }

            // One NURBS holding every span: interior knots of full multiplicity, neighbouring
            // spans sharing their end point (scaled to the same weight).
            var knots = new List<double>();
            var controlPoints = new List<IwVector4d>();
            // Knots are clamped: p+1 at the start, p at each interior boundary and p+1 at the end.
            // Example: two cubic spans over [0,1] and [1,2] give knots 0,0,0,0,1,1,1,2,2,2,2 and
            // 1+3+3 = 7 control points.
            for (int i = 0; i <= p; i++)
                knots.Add(done[0].Interval.Min);
            for (int s = 0; s < done.Count; s++)
            {
                IwVector4d[] pts = done[s].Points;
                double scale = 1.0;
                // For every span after the first, its first point is dropped as the shared end of
                // the previous span, and the rest are scaled so that the shared point has the
                // previous span's weight; scaling a homogeneous point does not move it in space. A
                // zero weight leaves the scale at 1.
                if (s == 0)
                    controlPoints.Add(pts[0]);
                else if (pts[0].w != 0.0)
                    scale = controlPoints[controlPoints.Count - 1].w / pts[0].w;
                for (int i = 1; i <= p; i++)
                    controlPoints.Add(pts[i] * scale);
                int mult = s + 1 == done.Count ? p + 1 : p;
                for (int i = 0; i < mult; i++)
                    knots.Add(done[s].Interval.Max);
            }
            // Degree 0 is rebuilt as one control point per span and one knot per span boundary,
            // which replaces the lists built above.
            if (p == 0)
            {
                // A degree 0 curve is one point per span.
                controlPoints.Clear();
                knots.Clear();
                knots.Add(done[0].Interval.Min);
                foreach (BezierPiece piece in done)
                {
                    controlPoints.Add(piece.Points[0]);
                    knots.Add(piece.Interval.Max);
                }
            }
            var spanNurb = new IwNurbsCurve(p, knots, controlPoints, false);

            m_sKnots.Add(done[0].Interval.Min);
            m_pContinuities.Add(IwContinuityType.Discontinuous);
            for (int s = 0; s < done.Count; s++)
            {
                BezierPiece piece = done[s];
                my_measure(piece.Points, out double length, out double chordHeight, out double turning);
                // The offset s*p follows the shared-point layout of spanNurb (s for degree 0); the
                // chord height is handed to OutputSegment squared.
                var reference = new IwNurbsCurve_ref(p, p == 0 ? s : s * p, p + 1, spanNurb, piece.Interval, s);
                OutputSegment(reference, length, chordHeight * chordHeight, turning,
                    piece.Interval.Min, piece.Interval.Max, piece.LeftContinuity, piece.RightContinuity);
                m_sKnots.Add(piece.Interval.Max);
                m_pContinuities.Add(piece.RightContinuity);
            }
        }
    }
}
