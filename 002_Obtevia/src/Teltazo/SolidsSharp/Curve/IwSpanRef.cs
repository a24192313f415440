/*
 * Abstract base for a reference to one span of a curve, bounded by the global knot indices m_lLeft
 * and m_lRight. It stores the continuity at each end, size estimates and a cached pseudo box.
 * Subclasses supply the span's box, end points, interval and curve. The base class only reads
 * those estimates and end points to give a quick point distance.
 */
using System;
using Teltazo.SolidsSharp.Core;
using static Obtevia.ManagedObjectPool;

namespace Teltazo.SolidsSharp.Curve
{
    public abstract class IwSpanRef
    {
        #region classvar
        protected IwPseudoBox? m_sPseudoBox = null;

        internal IwContinuityType m_aeConts0;
        internal IwContinuityType m_aeConts1;

        internal int m_lLeft, m_lRight;                 // global knot index of left and right knots
        internal double m_dMaxLength;                   // Max span length (estimate)
        internal double m_dMaxChordHeightSquared;       // Max chord height squared (estimate)
        internal double m_dMaxTurningAngleDeg;          // Max turning angle

        #endregion classvar

        /// <summary>
        /// Computes the box on first access. It throws IwException if the subclass's
        /// ComputePseudoBox leaves the box null.
        /// </summary>
        public IwPseudoBox PseudoBox
        {
            get
            {
                if (m_sPseudoBox == null)
                {
                    ComputePseudoBox();
                }

                if (m_sPseudoBox == null)
                {
                    throw new IwException("Cannot calculate pseudo box");
                }

                return (IwPseudoBox)m_sPseudoBox;
            }
        }

        public bool IsPseudoBoxComputed => m_sPseudoBox != null;

        /// <summary>
        /// Clearing the box makes the next PseudoBox access recompute it. The length, chord height
        /// and angle estimates are left unchanged.
        /// </summary>
        public void Init()
        {
            m_lLeft = m_lRight = 0;
            m_sPseudoBox = null;
            m_aeConts0 = m_aeConts1 = IwContinuityType.MathContinuity0;
            return;
        }

        public IwSpanRef()
        {
            Init();
            return;
        }

        /// <summary>
        /// Takes the distance to the straight chord between the span ends, then subtracts the chord
        /// height. For example, a chord distance of 5 and a squared height of 4 give 5 - 2 = 3. The
        /// result can be negative.
        /// </summary>
        public double GetMinimumPointDistance(
            IwVector3d testPnt,
            IwCurveCacheRef curveCache)
        {
            IwVector3d startPnt = new IwVector3d();
            IwVector3d endPnt = new IwVector3d();
            IwExtent1d spanExt = new IwExtent1d();
            double dDstSqr;
            double dParam;

            GetEnds(curveCache, ref startPnt, ref endPnt, ref spanExt);

            IwGeometryUtilities.SegmentPointDistanceSquared(startPnt, endPnt, testPnt, out dDstSqr, out dParam);

            return Math.Sqrt(dDstSqr) - Math.Sqrt(m_dMaxChordHeightSquared);
        }

        public abstract void ComputePseudoBox();
        public abstract void GetEnds(IwCurveCacheRef rCurveCache, ref IwVector3d rStart, ref IwVector3d rEnd, ref IwExtent1d rIvl);

        public abstract IwExtent1d Interval { get; }

        public abstract IwCurve Curve { get; }

        public abstract Checkout GetPooledCurve(out IwCurve curve);
    }
}
