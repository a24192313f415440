using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Curve
{
    /// <summary>
    /// Affine map between the parameter of a procedural curve (an iso curve, an offset, a
    /// projection, a deformed curve, ...) and the parameter of the geometry it is evaluated from:
    /// source = Offset + Scale * t. Such curves cannot change their source, so Trim,
    /// EditParameterization and ReverseParameterization are done by editing this map. The
    /// default value is "not set": the identity over the source's own interval.
    /// </summary>
    internal struct IwCurveParameterMap
    {
        private bool m_bSet;
        private IwExtent1d m_vInterval;
        private double m_dOffset;
        private double m_dScale;

        /// <summary>True once the curve has been trimmed, reparameterized or reversed.</summary>
        public bool IsSet => m_bSet;

        /// <summary>ds/dt: 1 for the identity, negative once reversed.</summary>
        public double Scale => m_bSet ? m_dScale : 1.0;

        /// <summary>The curve's interval: the source interval until the map is set.</summary>
        public IwExtent1d Interval(in IwExtent1d sourceInterval) => m_bSet ? m_vInterval : sourceInterval;

        /// <summary>The source parameter of the curve parameter t.</summary>
        public double ToSource(double t) => m_bSet ? m_dOffset + m_dScale * t : t;

        /// <summary>The curve parameter of the source parameter s.</summary>
        public double FromSource(double s) => m_bSet ? (s - m_dOffset) / m_dScale : s;

        /// <summary>
        /// The side of a source knot that the curve's side bFromLeft is on: the sides swap when
        /// the map reverses the direction.
        /// </summary>
        public bool SourceFromLeft(bool bFromLeft) => Scale < 0.0 ? !bFromLeft : bFromLeft;

        /// <summary>The source interval the curve's interval covers.</summary>
        public IwExtent1d SourceInterval(in IwExtent1d sourceInterval)
        {
            if (!m_bSet)
                return sourceInterval;
            return new IwExtent1d(ToSource(m_vInterval.Min), ToSource(m_vInterval.Max), true);
        }

        /// <summary>
        /// Chain rule: the k-th derivative with respect to the curve parameter is the k-th source
        /// derivative times Scale^k.
        /// </summary>
        public void ScaleDerivatives(int lNumDerivatives, Span<IwVector3d> aPointAndDerivatives)
        {
            if (!m_bSet)
                return;
            double factor = 1.0;
            for (int k = 1; k <= lNumDerivatives; k++)
            {
                factor *= m_dScale;
                aPointAndDerivatives[k] = aPointAndDerivatives[k] * factor;
            }
        }

        private void EnsureSet(in IwExtent1d sourceInterval)
        {
            if (m_bSet)
                return;
            m_bSet = true;
            m_vInterval = sourceInterval;
            m_dOffset = 0.0;
            m_dScale = 1.0;
        }

        /// <summary>
        /// Restricts the curve to the part of crTrimInterval inside its interval; parameters keep
        /// their points. crTrimInterval receives the interval the curve ends up with.
        /// </summary>
        public void Trim(in IwExtent1d sourceInterval, ref IwExtent1d crTrimInterval)
        {
            EnsureSet(sourceInterval);
            IwExtent1d? overlap = m_vInterval.Intersect(crTrimInterval);
            IwAssert.IsTrue(overlap.HasValue);
            if (overlap.HasValue)
                m_vInterval = overlap.Value;
            crTrimInterval = m_vInterval;
        }

        /// <summary>
        /// Maps the curve's interval linearly onto crNewInterval; the ends keep their points.
        /// </summary>
        public void EditParameterization(in IwExtent1d sourceInterval, in IwExtent1d crNewInterval)
        {
            EnsureSet(sourceInterval);
            IwExtent1d old = m_vInterval;
            if (crNewInterval.Length <= 0.0 || old.Length <= 0.0)
            {
                IwAssert.Fails();
                return;
            }
            // t_old = old.Min + (t_new - new.Min) * ratio
            double ratio = old.Length / crNewInterval.Length;
            double newOffset = m_dOffset + m_dScale * (old.Min - crNewInterval.Min * ratio);
            m_dScale *= ratio;
            m_dOffset = newOffset;
            m_vInterval = crNewInterval;
        }

        /// <summary>
        /// Reverses the direction of the curve over its unchanged interval: the curve's new point
        /// at t is its old point at Min + Max - t. rNewInterval receives the image of
        /// crOldInterval.
        /// </summary>
        public void Reverse(in IwExtent1d sourceInterval, in IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            EnsureSet(sourceInterval);
            double sum = m_vInterval.Min + m_vInterval.Max;
            m_dOffset += m_dScale * sum;
            m_dScale = -m_dScale;
            rNewInterval = new IwExtent1d(sum - crOldInterval.Max, sum - crOldInterval.Min, true);
        }

        /// <summary>
        /// Follows a change of the source's own parameterization: the source point that was at s
        /// is now at offset + scale * s, so the curve keeps its points.
        /// </summary>
        public void ComposeSource(in IwExtent1d sourceInterval, double offset, double scale)
        {
            EnsureSet(sourceInterval);
            m_dOffset = offset + scale * m_dOffset;
            m_dScale = scale * m_dScale;
        }

        /// <summary>
        /// Turns the source's knots into the curve's: mapped, kept inside the curve's interval,
        /// ascending, and with the interval ends always present.
        /// </summary>
        public void MapKnots(in IwExtent1d sourceInterval, List<double> rKnots, List<int> pKnotMultiplicities)
        {
            if (!m_bSet)
                return;
            var knots = new List<(double t, int mult)>(rKnots.Count + 2);
            for (int i = 0; i < rKnots.Count; i++)
            {
                int mult = pKnotMultiplicities != null && i < pKnotMultiplicities.Count ? pKnotMultiplicities[i] : 1;
                double t = FromSource(rKnots[i]);
                if (m_vInterval.ContainsValueNotOnBoundary(t, 1e-12))
                    knots.Add((t, mult));
            }
            knots.Sort((a, b) => a.t.CompareTo(b.t));
            rKnots.Clear();
            pKnotMultiplicities?.Clear();
            rKnots.Add(m_vInterval.Min);
            pKnotMultiplicities?.Add(1);
            foreach (var knot in knots)
            {
                rKnots.Add(knot.t);
                pKnotMultiplicities?.Add(knot.mult);
            }
            rKnots.Add(m_vInterval.Max);
            pKnotMultiplicities?.Add(1);
        }

        /// <summary>
        /// Gives a spline parameterized like the source the curve's own parameterization: trimmed
        /// to the covered source interval, reversed when the map reverses, then mapped onto the
        /// curve's interval.
        /// </summary>
        public void ApplyToSpline(in IwExtent1d sourceInterval, IwBSplineCurve spline)
        {
            if (!m_bSet || spline == null)
                return;
            IwExtent1d covered = SourceInterval(sourceInterval);
            IwExtent1d splineInterval = spline.NaturalInterval;
            if (!splineInterval.IsContainedBy(covered, 1e-12))
                spline.Trim(ref covered);
            if (m_dScale < 0.0)
            {
                IwExtent1d trimmed = spline.NaturalInterval;
                IwExtent1d reversed = trimmed;
                spline.ReverseParameterization(trimmed, ref reversed);
            }
            spline.EditParameterization(m_vInterval);
        }
    }
}
