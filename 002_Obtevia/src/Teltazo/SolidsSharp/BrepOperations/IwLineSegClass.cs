using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Obtevia;

namespace Teltazo.SolidsSharp.BrepOperations
{
    /// <summary>
    /// Classification information for line segment object.
    /// </summary>
    public partial class IwLineSegClass : IDisposable
    {
        // vars ////////////////////////////////////////////////////////////////////
        private CollectionPool<IwLineSegInterval, List<IwLineSegInterval>>.Checkout _checkout;

        /// <summary>
        /// A list of interval classifications
        /// </summary>
        public List<IwLineSegInterval> Intervals
        {
            get;
            // Assigned only in the constructor, so the list object stays the same for the life of
            // the instance even though its contents are split, merged and removed.
            private set;
        }

        /// <summary>
        /// The start position of the line segment
        /// </summary>
        public IwVector3d LineStart;

        /// <summary>
        /// The vector representing the line segment between LineStart and LineStart + LineVec
        /// </summary>
        public IwVector3d LineVec;

        /// <summary>
        /// The tolerance along LineVec in which two positive classifications of this line segment intersect.
        /// </summary>
        public double Tolerance;

        /// <summary>
        /// Constructor for IwLineSegClass
        /// </summary>
        /// <param name="lInitialCount">The estimated number of classifications this instance will contain.</param>
        /// <param name="crLineStart">Line Start point.</param>
        /// <param name="crLineVec">Line Vector.</param>
        /// <param name="dTolerance">SSX_EPSIS_GEOM</param>
        public IwLineSegClass(int lInitialCount, IwVector3d crLineStart, IwVector3d crLineVec, double dTolerance)
        {
            // Parameters along the segment run from 0 at LineStart to 1 at LineStart + LineVec, so
            // a parameter length times LineVec.Length() is a geometric length along the segment.
            LineStart = crLineStart;
            LineVec = crLineVec;
            Tolerance = dTolerance;
            // lInitialCount is only passed to the pool as the size request for the list; the list
            // still grows past it as intervals are split.
            _checkout = ObjectPool.CheckoutList<IwLineSegInterval>(lInitialCount, out var list);
            Intervals = list;
            // One interval spanning the full parameter range 0 to 1 is the starting state; every
            // later split, combine and squeeze edits this list, and it can become empty if its
            // last interval is squeezed away.
            Intervals.Add(new IwLineSegInterval(new IwExtent1d(0, 1, false)));
        }

        /// <summary>
        /// Releases all resources used by this <see cref="IwLineSegClass"/> instance.
        /// </summary>
        public void Dispose()
        {
            // Ends the pool checkout that supplied Intervals, so Dispose belongs after the last
            // use of Intervals.
            _checkout.Dispose();
        }

        /// <summary>
        /// Returns true if the input hypothesis that the endpoints of the interval are coincident might be true
        /// Gets the position of the coincidence if returning true.
        /// </summary>
        /// <param name="crOther">    The curve class to compare against.  This IwLineSegClass is assumed to already be fully conformal with it.</param>
        /// <param name="lIntervalIndex"> Index of the interval to check.</param>
        /// <param name="rePositionOfCoincidentMaybe">    If result is true, receives the position of interval indexed by lIntervalIndex within the other curve class crOther.</param>
        /// <returns>   True if endpoints are coincident maybe.</returns>
        public bool AreCoincidentMaybe(IwLineSegClass crOther, int lIntervalIndex, out IwPolyIntervalPosition rePositionOfCoincidentMaybe)
        {
            // Set before any check so the out value has a defined content when the method returns
            // false after all four tests.
            rePositionOfCoincidentMaybe = IwPolyIntervalPosition.InsideInterval;

            // The same index is read from both objects, so crOther must have at least
            // lIntervalIndex + 1 intervals and should already be aligned with this one by
            // Homogenize.
            IwLineSegInterval csiThis = Intervals[lIntervalIndex];
            IwLineSegInterval csiOther = crOther.Intervals[lIntervalIndex];
            var _vMid = csiThis.m_vMid;
            var _vMidOt = csiOther.m_vMid;
            var _vStart = csiThis.m_vStart;
            var _vStartOt = csiOther.m_vStart;
            var _vEnd = csiThis.m_vEnd;
            var _vEndOt = csiOther.m_vEnd;

            // Check whether the hypothesis that this interval's start point is coincident might be true.
            if (_vMid.PointClass == IwPolyPointClassType.OnEdge && _vStart.PointClass == IwPolyPointClassType.OnEdge)
            {
                // Reached only when this interval's start and middle both lie on an edge; the edge
                // is the object recorded for the start classification.
                double dEdgeLength = ( ( IwPolyEdge)_vStart.ObjectUsed).Length();
                // Geometric length of the interval: with Min 0.20, Max 0.25 and a segment of
                // length 4, this gives 0.05 × 4 = 0.2.
                double dIntevalLengthOnThis = (csiThis.m_vInterval.Max - csiThis.m_vInterval.Min) * LineVec.Length();
                // The interval counts as short only if it is both under a tenth of the edge length
                // and under ten times the summed edge and segment tolerances; for an edge of
                // length 5 with tolerance 0.001 and Tolerance 0.001, it must be below 0.5 and
                // below 0.02.
                if (dIntevalLengthOnThis < dEdgeLength / 10 && dIntevalLengthOnThis < ((( IwPolyEdge)_vStart.ObjectUsed).Tolerance + Tolerance) * 10)
                {
                    // Because && binds tighter than ||, this reads as (other start class equals
                    // other mid class and is OnEdge, OnFace, InRegion or Unknown) or (other mid is
                    // OnFace and other start is Unknown). When this holds, the other object does
                    // not record a distinct class at this start.
                    if (_vStartOt.PointClass == _vMidOt.PointClass && (_vStartOt.PointClass == IwPolyPointClassType.OnEdge || _vStartOt.PointClass == IwPolyPointClassType.OnFace || _vStartOt.PointClass == IwPolyPointClassType.InRegion || _vStartOt.PointClass == IwPolyPointClassType.Unknown) || _vMidOt.PointClass == IwPolyPointClassType.OnFace && _vStartOt.PointClass == IwPolyPointClassType.Unknown)
                    {
                        rePositionOfCoincidentMaybe = IwPolyIntervalPosition.OnStart;
                        return true;
                    }
                }
            }

            // Check whether the hypothesis that the other interval's start point is coincident might be true.
            if (_vMidOt.PointClass == IwPolyPointClassType.OnEdge && _vStartOt.PointClass == IwPolyPointClassType.OnEdge)
            {
                // Mirror of the first check with the roles swapped: the other interval's start and
                // middle lie on an edge, and this object's start and middle are tested.
                double dEdgeLength = ((IwPolyEdge)_vStartOt.ObjectUsed).Length();
                // The length is still measured from this interval's parameters and this LineVec,
                // not from the other object's.
                double dIntevalLengthOnThis = (csiThis.m_vInterval.Max - csiThis.m_vInterval.Min) * LineVec.Length();
                if (dIntevalLengthOnThis < dEdgeLength / 10 && dIntevalLengthOnThis < (((IwPolyEdge)_vStartOt.ObjectUsed).Tolerance + Tolerance) * 10)
                {
                    if (_vStart.PointClass == _vMid.PointClass && (_vStart.PointClass == IwPolyPointClassType.OnEdge || _vStart.PointClass == IwPolyPointClassType.OnFace || _vStart.PointClass == IwPolyPointClassType.InRegion || _vStart.PointClass == IwPolyPointClassType.Unknown) || _vMid.PointClass == IwPolyPointClassType.OnFace && _vStart.PointClass == IwPolyPointClassType.Unknown)
                    {
                        rePositionOfCoincidentMaybe = IwPolyIntervalPosition.OnStart;
                        return true;
                    }
                }
            }

            // Check whether the hypothesis that this interval's end point is coincident might be true.
            if (_vMid.PointClass == IwPolyPointClassType.OnEdge && _vEnd.PointClass == IwPolyPointClassType.OnEdge)
            {
                // Same test as for the start, applied to this interval's end boundary, so a match
                // reports OnEnd.
                double dEdgeLength = ((IwPolyEdge)_vEnd.ObjectUsed).Length();
                double dIntevalLengthOnThis = (csiThis.m_vInterval.Max - csiThis.m_vInterval.Min) * LineVec.Length();
                if (dIntevalLengthOnThis < dEdgeLength / 10 && dIntevalLengthOnThis < (((IwPolyEdge)_vEnd.ObjectUsed).Tolerance + Tolerance) * 10)
                {
                    // Same precedence as the start test: (other end class equals other mid class
                    // and is one of the four listed classes) or (other mid is OnFace and other end
                    // is Unknown).
                    if (_vEndOt.PointClass == _vMidOt.PointClass && (_vEndOt.PointClass == IwPolyPointClassType.OnEdge || _vEndOt.PointClass == IwPolyPointClassType.OnFace || _vEndOt.PointClass == IwPolyPointClassType.InRegion || _vEndOt.PointClass == IwPolyPointClassType.Unknown) || _vMidOt.PointClass == IwPolyPointClassType.OnFace && _vEndOt.PointClass == IwPolyPointClassType.Unknown)
                    {
                        rePositionOfCoincidentMaybe = IwPolyIntervalPosition.OnEnd;
                        return true;
                    }
                }
            }

            // Check whether the hypothesis that the other interval's end point is coincident might be true.
            if (_vMidOt.PointClass == IwPolyPointClassType.OnEdge && _vEndOt.PointClass == IwPolyPointClassType.OnEdge)
            {
                // Mirror of the end test with the other interval's end and middle on an edge.
                double dEdgeLength = ((IwPolyEdge)_vEndOt.ObjectUsed).Length();
                double dIntevalLengthOnThis = (csiThis.m_vInterval.Max - csiThis.m_vInterval.Min) * LineVec.Length();
                if (dIntevalLengthOnThis < dEdgeLength / 10 && dIntevalLengthOnThis < (((IwPolyEdge)_vEndOt.ObjectUsed).Tolerance + Tolerance) * 10)
                {
                    // The equality is written mid-first here, but it is the same comparison of
                    // this interval's middle and end classes as in the other three checks.
                    if (_vMid.PointClass == _vEnd.PointClass && (_vEnd.PointClass == IwPolyPointClassType.OnEdge || _vEnd.PointClass == IwPolyPointClassType.OnFace || _vEnd.PointClass == IwPolyPointClassType.InRegion || _vEnd.PointClass == IwPolyPointClassType.Unknown) || _vMid.PointClass == IwPolyPointClassType.OnFace && _vEnd.PointClass == IwPolyPointClassType.Unknown)
                    {
                        rePositionOfCoincidentMaybe = IwPolyIntervalPosition.OnEnd;
                        return true;
                    }
                }
            }

            // None of the four hypotheses passed; rePositionOfCoincidentMaybe keeps
            // InsideInterval.
            return false;
        }

        // fixes the problem by removing intervals which claiming coincidences but are actually wrong
        /// <summary>
        /// clean up and validate.
        /// </summary>
        /// <param name="rOther">Compare against this.</param>
        public void CleanupAndValidate(IwLineSegClass rOther)
        {
            // Repeats full scans until one finds nothing to squeeze, because each squeeze shifts
            // every later index and the current scan cannot simply go on.
            bool bDoneChecking = false;
            while (!bDoneChecking)
            {
                // Assume this pass is the last; a found coincidence below clears the flag and
                // restarts the scan from index 0.
                bDoneChecking = true;
                int lNumIntervals = Intervals.Count;
                for (int index = 0; index < lNumIntervals; ++index)
                {
                    IwPolyIntervalPosition eCoincidencePosition;
                    // rOther is indexed by the same index inside AreCoincidentMaybe, so both lists
                    // need equal counts, as Homogenize leaves them.
                    if (AreCoincidentMaybe(rOther, index, out eCoincidencePosition))
                    {
                        // Both objects squeeze the same index at the same end with removal of ends
                        // allowed. Each such call removes exactly one interval from each list, so
                        // counts stay equal and the loop ends after at most Count + 1 passes.
                        SqueezeInterval(index, eCoincidencePosition, true);
                        rOther.SqueezeInterval(index, eCoincidencePosition, true);
                        // Stop this pass, since Count and the indexes after the squeezed one have
                        // changed.
                        bDoneChecking = false;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any classification is positive and intersects positive on the other classification.
        /// </summary>
        /// <param name="rOther"></param>
        /// <returns></returns>
        public bool ClassificationsIntersect(IwLineSegClass rOther)
        {
            // rOther is read at every index of this list, so it must have at least as many
            // intervals.
            int lIterations = Intervals.Count;
            for (int index = 0; index < lIterations; ++index)
            {
                IwLineSegInterval csiThis = Intervals[index];
                IwLineSegInterval csiOther = rOther.Intervals[index];
                // The midpoint of this interval must lie within the other interval, with 1e-10
                // slack, and the next check tests the reverse. An index whose intervals do not
                // overlap this way is reported and skipped, not counted.
                if (!csiOther.m_vInterval.ContainsValue(csiThis.m_vInterval.Evaluate(0.5), 1e-10))
                {
                    IwAssert.Message("Possible Problem");
                    continue;
                }
                if (!csiThis.m_vInterval.ContainsValue(csiOther.m_vInterval.Evaluate(0.5), 1e-10))
                {
                    IwAssert.Message("Possible Problem");
                    continue;
                }
                // Only the middle classes decide; end classes are not considered here.
                IwPolyPointClassType eThisCenter = csiThis.m_vMid.PointClass;
                IwPolyPointClassType eOtherCenter = csiOther.m_vMid.PointClass;
                // Both middles must be OnEdge or OnFace; for example OnFace here and OnEdge there
                // returns true, while InRegion on either side does not.
                if ((eThisCenter == IwPolyPointClassType.OnEdge || eThisCenter == IwPolyPointClassType.OnFace) && (eOtherCenter == IwPolyPointClassType.OnEdge || eOtherCenter == IwPolyPointClassType.OnFace))
                {
                    return true;
                }
            }
            // Reached when no aligned pair had both middles on an edge or face, including when the
            // list is empty.
            return false;
        }

        /// <summary>
        /// Gets the line segment object.
        /// </summary>
        /// <param name="rLineStart">The line start.</param>
        /// <param name="rLineVec">The line vec.</param>
        public void GetLineSeg(out IwVector3d rLineStart, out IwVector3d rLineVec)
        {
            // Returns the same values held in LineStart and LineVec.
            rLineStart = LineStart;
            rLineVec = LineVec;
        }

        /// <summary>
        /// Gets the best end point of the interval to squeeze.
        /// </summary>
        /// <param name="lIndex">Index of the inerval.</param>
        /// <returns></returns>
        public IwPolyIntervalPosition FindBestSqueezeEnd(int lIndex)
        {
            // Chooses which end SqueezeInterval should fold away. Squeezing OnStart keeps the
            // interval's end class and drops its start class, and squeezing OnEnd keeps its start
            // class.
            IwLineSegInterval csiInt = Intervals[lIndex];
            var _vStart = csiInt.m_vStart;
            var _vEnd = csiInt.m_vEnd;

            var eClassStart = _vStart.PointClass;
            var eClassEnd = _vEnd.PointClass;

            // Comparison uses the underlying enum values of IwPolyPointClassType, so the end whose
            // class has the smaller value is the one squeezed and the other end's class survives.
            if (eClassStart < eClassEnd)
            {
                if (lIndex == 0)
                    _vStart = _vEnd;
                return IwPolyIntervalPosition.OnStart;
            }
            // Mirror case: the end has the smaller class value, so the end is squeezed and the
            // start class is kept.
            if (eClassStart > eClassEnd)
            {
                if (lIndex == Intervals.Count - 1)
                    _vEnd = _vStart;
                return IwPolyIntervalPosition.OnEnd;
            }
            // With equal classes, the end with the larger Deviation is dropped; with start
            // deviation 0.003 and end deviation 0.001 this returns OnStart, keeping the 0.001 end.
            if (_vStart.Deviation > _vEnd.Deviation)
                return IwPolyIntervalPosition.OnStart;
            return IwPolyIntervalPosition.OnEnd;
        }

        /// <summary>
        /// Repairs lists that still differ in count after Homogenize. Each interval of rCurveClass
        /// is located in rCurveClassOther by its Min and Max. If it spans two or more intervals
        /// there, one interval of the other object is squeezed. If both ends land on the same
        /// boundary of one interval, this interval is squeezed in rCurveClass and the scan restarts
        /// by recursion.
        /// </summary>
        private void my_fix_problems_by_squeezing(IwLineSegClass rCurveClass, IwLineSegClass rCurveClassOther)
        {
            // The bound is re-read on every iteration, since both lists can lose intervals inside
            // the loop.
            for (int i = 0; i < rCurveClass.Intervals.Count; ++i)
            {
                IwLineSegInterval csiInt = rCurveClass.Intervals[i];

                int lIndexOnOtherMin;
                int lIndexOnOtherMax;

                IwPolyIntervalPosition eOnOtherMin;
                IwPolyIntervalPosition eOnOtherMax;
                try
                {
                    // The lookup tolerance is the larger of the start class's own tolerance and
                    // this object's Tolerance. Any exception from the lookup skips the interval,
                    // leaving it unrepaired.
                    rCurveClassOther.FindInterval(csiInt.m_vInterval.Min, 1.7976931348623158e+307, Math.Max(csiInt.m_vStart.GetTolerance(), rCurveClass.Tolerance), out lIndexOnOtherMin, out var dTolerance, out eOnOtherMin);
                }
                catch
                {
                    // Just move on to the next interval
                    continue;
                }

                // Same lookup for the interval's Max, using the end class's tolerance.
                try
                {
                    rCurveClassOther.FindInterval(csiInt.m_vInterval.Max, 1.7976931348623158e+307, Math.Max(csiInt.m_vEnd.GetTolerance(), rCurveClass.Tolerance), out lIndexOnOtherMax, out var dTolerance, out eOnOtherMax);
                }
                catch
                {
                    // Just move on to the next interval
                    continue;
                }

                // The start of an interval and the end of the previous one are the same parameter.
                // When Max landed on the start of a later interval, it is moved to the end of the
                // one before; Max on the start of interval 3 with Min in interval 1 becomes the
                // end of interval 2.
                if (eOnOtherMax == IwPolyIntervalPosition.OnStart && lIndexOnOtherMax > lIndexOnOtherMin)
                {
                    eOnOtherMax = IwPolyIntervalPosition.OnEnd;
                    lIndexOnOtherMax--;
                }

                // Symmetric move for Min: the end of an interval before Max's becomes the start of
                // the next, so both ends are expressed within the narrowest span.
                if (eOnOtherMin == IwPolyIntervalPosition.OnEnd && lIndexOnOtherMin < lIndexOnOtherMax)
                {
                    eOnOtherMin = IwPolyIntervalPosition.OnStart;
                    lIndexOnOtherMin++;
                }

                // After that move, different indexes mean this one interval still covers two or
                // more intervals of the other object.
                if (lIndexOnOtherMin != lIndexOnOtherMax)
                {
                    IwLineSegInterval csiIntMin = rCurveClassOther.Intervals[lIndexOnOtherMin];
                    IwLineSegInterval csiIntMax = rCurveClassOther.Intervals[lIndexOnOtherMax];
                    // Only the first and last intervals of the span are compared, by parameter
                    // length, and the shorter one is squeezed away in the other object. Ends are
                    // kept (false), so its first and last intervals are folded into a neighbour
                    // rather than dropped.
                    if (csiIntMin.m_vInterval.Length < csiIntMax.m_vInterval.Length)
                    {
                        IwPolyIntervalPosition eSqueezeEnd = rCurveClassOther.FindBestSqueezeEnd(lIndexOnOtherMin);
                        rCurveClassOther.SqueezeInterval(lIndexOnOtherMin, eSqueezeEnd, false);
                    }
                    else
                    {
                        IwPolyIntervalPosition eSqueezeEnd = rCurveClassOther.FindBestSqueezeEnd(lIndexOnOtherMax);
                        rCurveClassOther.SqueezeInterval(lIndexOnOtherMax, eSqueezeEnd, false);
                    }
                }
                else if (eOnOtherMin == eOnOtherMax && eOnOtherMin != IwPolyIntervalPosition.InsideInterval)
                {
                    // Both ends fell on the same boundary of one other interval, so this interval
                    // has no matching length in the other object and is squeezed here with removal
                    // of ends allowed.
                    IwPolyIntervalPosition eSqueezeEnd = rCurveClass.FindBestSqueezeEnd(i);
                    // Squeeze the end that lies along the other interval into this one
                    rCurveClass.SqueezeInterval(i, eSqueezeEnd, true);
                    // The squeeze shifted this list, so the scan restarts from the start by
                    // recursion; after it returns, the outer loop continues with its current index
                    // and the updated counts.
                    my_fix_problems_by_squeezing(rCurveClass, rCurveClassOther);
                }
            }
        }

        /// <summary>
        /// Create same number of intervals according to position on this (rOther will split to do so).
        /// Also, insert classification information into rOther that differs between the two
        /// </summary>
        /// <param name="rOther"></param>
        public void Homogenize(IwLineSegClass rOther)
        {
            // Two passes follow: every boundary of this list is made to exist in rOther, then
            // every boundary of rOther is made to exist here. Each pass only inserts into the list
            // it does not iterate, so the loop bounds captured at the start of each pass stay
            // valid.
            double dBaseTolerance = Tolerance;
            double dBaseToleranceOther = rOther.Tolerance;

            // Make it so that all of our point classifications exist in the other.
            double dLastMin = 1.7976931348623158e+307;
            // lIndex runs over Count + 1 boundaries. Index Count is the end of the last interval,
            // as PointClassIndex defines it.
            for (int lIndex = 0, lMaxIndexPlusOne = Intervals.Count; lIndex <= lMaxIndexPlusOne; ++lIndex)
            {
                // dCurrentParameter receives the Min of interval lIndex, or the Max of the last
                // interval when lIndex equals Count.
                var pcCurrent = PointClassIndex(lIndex, out double dCurrentParameter);

                // The lookup tolerance is never below this object's Tolerance, even for a point
                // class with a tighter tolerance of its own.
                double dCurrentTolerance = Math.Max(pcCurrent.GetTolerance(), dBaseTolerance);

                bool bForceInsertion = false;

                // The previous boundary parameter is passed as the second argument; the first call
                // of each pass gets the large constant instead.
                rOther.FindInterval(dCurrentParameter, dLastMin, dCurrentTolerance, out var lIntervalIndex, out var dTolerance, out var eFoundPosition);

                // Remembered for the next lookup, so each search gets the parameter of the
                // boundary just handled.
                dLastMin = dCurrentParameter;

                // if we didn't find it, lets check the neighbors to see if its possible we just
                //  rounded off the doubles slightly differently
                if (eFoundPosition == IwPolyIntervalPosition.OnStart || eFoundPosition == IwPolyIntervalPosition.InsideInterval)
                {
                    // Near-duplicate check: when rOther's found interval starts at the same Min as
                    // this list's previous interval, there is no boundary between the two in
                    // rOther. The current boundary must then be inserted as a split, forced.
                    if (lIndex > 0)
                    {
                        IwExtent1d csiExtentThisPrior = Intervals[lIndex - 1].m_vInterval;
                        IwExtent1d csiExtentOther = rOther.Intervals[lIntervalIndex].m_vInterval;
                        // IwMath.AreSame is used instead of ==, so Mins that differ only by
                        // rounding still count as equal.
                        if (IwMath.AreSame(csiExtentThisPrior.Min, csiExtentOther.Min))
                        {
                            eFoundPosition = IwPolyIntervalPosition.InsideInterval;
                            bForceInsertion = true;
                        }
                    }
                }
                // When the lookup matched the start of a rOther interval but with a match
                // tolerance above a 1e-5 share of the current tolerance, the match may be loose.
                // If that interval's Min is actually this list's previous boundary, a forced split
                // is made instead; with a current tolerance of 1e-6 the threshold is 1e-11.
                if (lIndex > 0 && dTolerance > dCurrentTolerance / 100000.0 && eFoundPosition == IwPolyIntervalPosition.OnStart)
                {
                    IwLineSegInterval csiIntOther = rOther.Intervals[lIntervalIndex];
                    double dIntervalMinOther = csiIntOther.m_vInterval.Min;
                    PointClassIndex(lIndex - 1, out double dMinParameterOther);
                    // PointClassIndex is called only for its parameter output; its returned class
                    // is not used.
                    if (IwMath.AreSame(dIntervalMinOther, dMinParameterOther))
                    {
                        eFoundPosition = IwPolyIntervalPosition.InsideInterval;
                        bForceInsertion = true;
                    }
                }
                // Mirror check for an OnEnd match: if the found rOther interval ends at this
                // list's next boundary, the current parameter lies inside it and needs a forced
                // split.
                if (lIndex < Intervals.Count - 1 && dTolerance > dCurrentTolerance / 100000.0 && eFoundPosition == IwPolyIntervalPosition.OnEnd)
                {
                    IwLineSegInterval csiIntervalOther = rOther.Intervals[lIntervalIndex];
                    double dIntervalMaxOther = csiIntervalOther.m_vInterval.Max;
                    // For lIndex + 1 equal to Count this returns the Max of the last interval,
                    // otherwise the Min of the next interval.
                    PointClassIndex(lIndex + 1, out double dMinParameterOther);
                    if (IwMath.AreSame(dIntervalMaxOther, dMinParameterOther))
                    {
                        eFoundPosition = IwPolyIntervalPosition.InsideInterval;
                        bForceInsertion = true;
                    }
                }

                // OutsideInterval means the parameter lies beyond rOther's range and is only
                // asserted; the pass goes on to the next boundary.
                if (eFoundPosition == IwPolyIntervalPosition.OutsideInterval)
                    IwAssert.Fails();

                // Insert it if this is required
                if (eFoundPosition == IwPolyIntervalPosition.InsideInterval)
                {
                    // The new boundary in rOther gets rOther's own middle class of the split
                    // interval, not this list's class, because the point lies in that interval's
                    // interior on the rOther side.
                    var pcInsert = rOther.Intervals[lIntervalIndex].m_vMid;
                    // A refused insertion (the middle class conflicts with the point's object) is
                    // asserted below; rOther then keeps one boundary fewer and the counts can
                    // differ.
                    rOther.InsertPointClass(pcInsert, dCurrentParameter, bForceInsertion, out var bInsertionMade);
                    if (!bInsertionMade)
                        IwAssert.Fails();
                }
            }

            // Now, make it so that all of their point classifications exist in our interval
            dLastMin = 1.7976931348623158e+307;
            // Second pass: the same steps with the roles of the two objects swapped, now inserting
            // into this list.
            for (int lIndex = 0, lMaxIndexPlusOne = rOther.Intervals.Count; lIndex <= lMaxIndexPlusOne; ++lIndex)
            {
                var pcCurrent = rOther.PointClassIndex(lIndex, out double dCurrentParameter);

                double dCurrentTolerance = Math.Max(pcCurrent.GetTolerance(), dBaseToleranceOther);

                bool bForceInsertion = false;

                // The lookup searches this list for rOther's boundary, with a tolerance of at
                // least rOther's Tolerance.
                FindInterval(dCurrentParameter, dLastMin, dCurrentTolerance, out var lIntervalIndex, out var dTolerance, out var eFoundPosition);
                dLastMin = dCurrentParameter;

                // if we didn't find it, lets check the neighbors to see if its possible we just
                //  rounded off the doubles differently
                if (eFoundPosition == IwPolyIntervalPosition.OnStart || eFoundPosition == IwPolyIntervalPosition.InsideInterval)
                {
                    // Near-duplicate check mirrored from the first pass: rOther's previous
                    // interval and this list's found interval starting together means a forced
                    // split here.
                    if (lIndex > 0)
                    {
                        IwExtent1d csiExtentOtherPrior = rOther.Intervals[lIndex - 1].m_vInterval;
                        IwExtent1d csiExtentThis = Intervals[lIntervalIndex].m_vInterval;
                        if (IwMath.AreSame(csiExtentOtherPrior.Min, csiExtentThis.Min))
                        {
                            eFoundPosition = IwPolyIntervalPosition.InsideInterval;
                            bForceInsertion = true;
                        }
                    }
                }
                // Loose OnStart match mirrored from the first pass, compared against rOther's
                // previous boundary.
                if (lIndex > 0 && dTolerance > dCurrentTolerance / 100000.0 && eFoundPosition == IwPolyIntervalPosition.OnStart)
                {
                    IwLineSegInterval csiInterval = Intervals[lIntervalIndex];
                    double dIntervalMin = csiInterval.m_vInterval.Min;
                    rOther.PointClassIndex(lIndex - 1, out double dMinParameterOther);
                    if (IwMath.AreSame(dIntervalMin, dMinParameterOther))
                    {
                        eFoundPosition = IwPolyIntervalPosition.InsideInterval;
                        bForceInsertion = true;
                    }
                }
                // Loose OnEnd match compared against rOther's next boundary; lIndex + 1 can reach
                // Count here, which PointClassIndex maps to the Max of rOther's last interval.
                if (lIndex < rOther.Intervals.Count && dTolerance > dCurrentTolerance / 100000.0 && eFoundPosition == IwPolyIntervalPosition.OnEnd)
                {
                    IwLineSegInterval csiInterval = Intervals[lIntervalIndex];
                    double dIntervalMax = csiInterval.m_vInterval.Max;
                    rOther.PointClassIndex(lIndex + 1, out double dMinParameterOther);
                    if (IwMath.AreSame(dIntervalMax, dMinParameterOther))
                    {
                        eFoundPosition = IwPolyIntervalPosition.InsideInterval;
                        bForceInsertion = true;
                    }
                }

                // As in the first pass, an OutsideInterval result is asserted and not inserted.
                if (eFoundPosition == IwPolyIntervalPosition.OutsideInterval)
                    IwAssert.Fails();

                // Insert it if this is required
                if (eFoundPosition == IwPolyIntervalPosition.InsideInterval)
                {
                    // The new boundary here gets this list's own middle class of the split
                    // interval.
                    var pcInsert = Intervals[lIntervalIndex].m_vMid;
                    InsertPointClass(pcInsert, dCurrentParameter, bForceInsertion, out var bInsertionMade);
                    if (!bInsertionMade)
                        IwAssert.Fails();
                }
            }

            // Sometimes the intervals couldn't align because it would alter the results
            //  incorrectly
            // We think this should only happen for questionable border cases!
            if (Intervals.Count != rOther.Intervals.Count)
            {
                // First the intervals of this list are located in rOther and rOther is trimmed or
                // this list squeezed; the reverse direction runs only if counts still differ.
                my_fix_problems_by_squeezing(this, rOther);
                // The second call swaps the roles, so rOther's intervals are located in this list.
                if (Intervals.Count != rOther.Intervals.Count)
                    my_fix_problems_by_squeezing(rOther, this);
                // These are real problems - assert as fail.
                if (Intervals.Count != rOther.Intervals.Count)
                    IwAssert.Fails();
            }
        }

        /// <summary>
        /// Insert the line segment seg interval.
        /// </summary>
        /// <param name="crLineSegInterval">The line seg interval.</param>
        public void InsertLineSegInterval(IwLineSegInterval crLineSegInterval)
        {
            // Need to insert the starting point, and the ending point
            double dTol1 = Math.Max(crLineSegInterval.m_vStart.GetTolerance(), Tolerance);
            // Locates the inserted interval's Min in this list, with a tolerance of at least
            // Tolerance and the start class's own tolerance.
            FindInterval(crLineSegInterval.m_vInterval.Min, 1.7976931348623158e+307, dTol1, out var lMinInterval, out var dTolerance1, out var eClassificationAtMin);
            IwAssert.IsTrue(eClassificationAtMin != IwPolyIntervalPosition.OutsideInterval);

            // Same lookup for Max, using the end class's tolerance.
            double dTol2 = Math.Max(crLineSegInterval.m_vEnd.GetTolerance(), Tolerance);
            FindInterval(crLineSegInterval.m_vInterval.Max, 1.7976931348623158e+307, dTol2, out var lMaxInterval, out var dTolerance2, out var etClassificationAtMax);
            IwAssert.IsTrue(etClassificationAtMax != IwPolyIntervalPosition.OutsideInterval);

            // Same boundary move as in my_fix_problems_by_squeezing: Max on the start of a later
            // interval becomes the end of the interval before it.
            if (etClassificationAtMax == IwPolyIntervalPosition.OnStart)
            {
                if (lMaxInterval > lMinInterval)
                {
                    etClassificationAtMax = IwPolyIntervalPosition.OnEnd;
                    lMaxInterval--;
                }
            }

            // Min on the end of an earlier interval becomes the start of the next one.
            if (eClassificationAtMin == IwPolyIntervalPosition.OnEnd && lMinInterval < lMaxInterval)
            {
                eClassificationAtMin = IwPolyIntervalPosition.OnStart;
                lMinInterval++;
            }

            // Squeeze the interior intervals to prepare for insertion
            if (lMinInterval != lMaxInterval)
            {
                // From here on l1 is the interval holding Min and l2 the interval holding Max,
                // whichever order the lookups gave.
                int l1 = Math.Min(lMinInterval, lMaxInterval);
                int l2 = Math.Max(lMinInterval, lMaxInterval);
                // A span of three or more intervals is not handled: a warning is raised and
                // nothing is inserted.
                if (l2 - l1 > 1)
                {
                    IwAssert.Warning("Really Bad Interval");
                    return;
                }

                // Exactly two neighbouring intervals remain, sharing the boundary at the end of
                // l1.
                IwLineSegInterval csiIntervalMin = Intervals[l1];
                IwLineSegInterval csiIntervalMax = Intervals[l2];
                // When that shared boundary is on a vertex and only one side has its middle on an
                // edge, the insertion goes wholly into the side whose middle is not on an edge,
                // with no squeeze.
                if (csiIntervalMin.m_vEnd.PointClass == IwPolyPointClassType.OnVertex)
                {
                    // l1's middle is on an edge and l2's is not, so l2 alone takes the insertion.
                    if (csiIntervalMin.m_vMid.PointClass == IwPolyPointClassType.OnEdge && csiIntervalMax.m_vMid.PointClass != IwPolyPointClassType.OnEdge)
                    {
                        lMinInterval = l2;
                        lMaxInterval = l2;
                    }
                    else if (csiIntervalMin.m_vMid.PointClass != IwPolyPointClassType.OnEdge && csiIntervalMax.m_vMid.PointClass == IwPolyPointClassType.OnEdge)
                    {
                        lMinInterval = l1;
                        lMaxInterval = l1;
                    }
                    else
                    {
                        // Both or neither side's middle is on an edge, so l1 is folded into l2.
                        // The merged interval then sits at index l1, which becomes the one target.
                        SqueezeInterval(l1, IwPolyIntervalPosition.OnEnd, false);
                        lMinInterval = l1;
                        lMaxInterval = l1;
                    }
                }
                else
                {
                    // A shared boundary that is not on a vertex is always removed by folding l1
                    // into l2.
                    SqueezeInterval(l1, IwPolyIntervalPosition.OnEnd, false);
                    lMinInterval = l1;
                    lMaxInterval = l1;
                }
            }

            // lMinInterval is now the single interval where the new one is inserted.
            IwLineSegInterval csiMin = Intervals[lMinInterval];
            // Both ends land on the same boundary, so the inserted interval has no length here;
            // both its end classes are combined into that one boundary and its middle class is not
            // used.
            if (eClassificationAtMin == etClassificationAtMax)
            {
                // Only this interval's copy of the boundary is updated in this case; the
                // neighbouring interval's matching class is left as it was.
                if (eClassificationAtMin == IwPolyIntervalPosition.OnStart || eClassificationAtMin == IwPolyIntervalPosition.OnEnd)
                {
                    if (eClassificationAtMin == IwPolyIntervalPosition.OnStart)
                    {
                        csiMin.m_vStart = csiMin.m_vStart.Combine(crLineSegInterval.m_vStart);
                        csiMin.m_vStart = csiMin.m_vStart.Combine(crLineSegInterval.m_vEnd);
                    }
                    else
                    {
                        csiMin.m_vEnd = csiMin.m_vEnd.Combine(crLineSegInterval.m_vStart);
                        csiMin.m_vEnd = csiMin.m_vEnd.Combine(crLineSegInterval.m_vEnd);
                    }
                    Intervals[lMinInterval] = csiMin;
                    return;
                }
            }

            // The start is handled first: OnStart combines into the existing start, and
            // InsideInterval splits at Min.
            if (eClassificationAtMin == IwPolyIntervalPosition.OnStart)
            {
                csiMin.m_vStart = csiMin.m_vStart.Combine(crLineSegInterval.m_vStart);
                Intervals[lMinInterval] = csiMin;
            }
            else if (eClassificationAtMin == IwPolyIntervalPosition.InsideInterval)
            {
                // If the split is refused because the middle class conflicts, the method stops
                // with nothing more inserted.
                InsertPointClass(crLineSegInterval.m_vStart, crLineSegInterval.m_vInterval.Min, false, out var bInsertionMade);
                if (!bInsertionMade)
                    return;

                // else
                lMinInterval++;
            }
            else
                IwAssert.Fails();

            // After a split at Min, lMinInterval was advanced, so this is the piece that now
            // starts at the inserted Min.
            IwLineSegInterval csiMax = Intervals[lMinInterval];
            // OnEnd combines the inserted end class into this interval's end; only this interval's
            // copy is updated.
            if (etClassificationAtMax == IwPolyIntervalPosition.OnEnd)
            {
                csiMax.m_vEnd = csiMax.m_vEnd.Combine(crLineSegInterval.m_vEnd);
                Intervals[lMinInterval] = csiMax;
            }
            else if (etClassificationAtMax == IwPolyIntervalPosition.InsideInterval)
            {
                // The split at Min shifted indexes, so Max is looked up again; if it is no longer
                // strictly inside an interval, the method stops without combining the middle
                // class.
                FindInterval(crLineSegInterval.m_vInterval.Max, 1.7976931348623158e+307, dTol2, out var lIntervalForPoint, out var dToleranceForPoint, out var eClassificationForPoint);
                if (eClassificationForPoint != IwPolyIntervalPosition.InsideInterval)
                    return;

                // else
                InsertPointClass(crLineSegInterval.m_vEnd, crLineSegInterval.m_vInterval.Max, false, out var bInsertionMade);
            }

            // After a split at Max, the piece from Min to Max stays at lMinInterval. Starting from
            // [0,1], inserting [0.3,0.6] with both splits accepted gives
            // [0,0.3],[0.3,0.6],[0.6,1], and the middle class is combined into [0.3,0.6].
            IwLineSegInterval csiMid = Intervals[lMinInterval];
            csiMid.m_vMid = csiMid.m_vMid.Combine(crLineSegInterval.m_vMid);
            Intervals[lMinInterval] = csiMid;
        }

        /// <summary>
        /// Inserts a point classification to the line segment object if it doesn't already exist.
        /// </summary>
        /// <param name="crPointClass">The point class.</param>
        /// <param name="dParameter">The parameter in which to insert the point.</param>
        /// <param name="bForceInsertion">Force insert the point</param>
        /// <param name="rbInsertionMade">true if insertion is made.</param>
        public void InsertPointClass(IwPolyPointClass crPointClass, double dParameter, bool bForceInsertion, out bool rbInsertionMade)
        {
            // Stays false when the split is refused or the classification is OutsideInterval.
            rbInsertionMade = false;

            // The tolerance is the largest of the point's tolerance, this object's Tolerance and
            // the point's Deviation, so a point with deviation 0.01 is matched to boundaries
            // within 0.01.
            double dTolerance = Math.Max(crPointClass.GetTolerance(), Tolerance);
            dTolerance = Math.Max(dTolerance, crPointClass.Deviation);
            // dTolerance2 is the second tolerance output of the lookup; only the OnStart and OnEnd
            // branches read it below.
            FindInterval(dParameter, 1.7976931348623158e+307, dTolerance, out var lIndexOfBestInterval, out var dTolerance2, out var eClassification);
            IwAssert.IsTrue(eClassification != IwPolyIntervalPosition.OutsideInterval);

            // The interval's extent and classes as they were before any change; every change below
            // goes through a copy written back into Intervals.
            IwLineSegInterval csiInterval = Intervals[lIndexOfBestInterval];

            // A parameter that matched an existing start boundary is normally combined into it.
            // The checks below instead force a split when the existing boundary describes a
            // different feature at a parameter that is not the same.
            if (eClassification == IwPolyIntervalPosition.OnStart)
            {
                // If we're on a region that intervals might care about we need to check
                if (csiInterval.m_vStart.PointClass == IwPolyPointClassType.OnEdge && crPointClass.PointClass == IwPolyPointClassType.OnEdge && csiInterval.m_vStart.ObjectUsed != crPointClass.ObjectUsed && !IwMath.AreSame(csiInterval.m_vInterval.Min, dParameter))
                    bForceInsertion = true;
                // Two different vertices at parameters that differ also force a split rather than
                // being combined into one boundary.
                if (csiInterval.m_vStart.PointClass == IwPolyPointClassType.OnVertex && crPointClass.PointClass == IwPolyPointClassType.OnVertex)
                {
                    if ((IwPolyVertex)(csiInterval.m_vStart.ObjectUsed) != (IwPolyVertex)(crPointClass.ObjectUsed) && !IwMath.AreSame(csiInterval.m_vInterval.Min, dParameter))
                        bForceInsertion = true;
                }

                // The first interval's start with an Unknown class is split off when the match
                // distance is above 1% of the lookup tolerance, so a point only loosely near
                // parameter Min is not merged into it.
                if (lIndexOfBestInterval == 0 && csiInterval.m_vStart.PointClass == IwPolyPointClassType.Unknown && dTolerance2 > dTolerance / 100.0)
                {
                    bForceInsertion = true;
                }

                bool bPointOnVertex = false;
                IwPolyEdge pEdge = null;
                IwPolyVertex pVert = null;

                // Vertex against edge, in either order: pVert and pEdge are set so the vertex can
                // be tested against the edge's two end vertices.
                if (csiInterval.m_vStart.PointClass == IwPolyPointClassType.OnVertex && crPointClass.PointClass == IwPolyPointClassType.OnEdge)
                {
                    bPointOnVertex = true;
                    pVert = (IwPolyVertex)csiInterval.m_vStart.ObjectUsed;
                    pEdge = (IwPolyEdge)crPointClass.ObjectUsed;
                }
                if (csiInterval.m_vStart.PointClass == IwPolyPointClassType.OnEdge && crPointClass.PointClass == IwPolyPointClassType.OnVertex)
                {
                    bPointOnVertex = true;
                    pVert = (IwPolyVertex)crPointClass.ObjectUsed;
                    pEdge = (IwPolyEdge)csiInterval.m_vStart.ObjectUsed;
                }

                // A vertex that is neither end vertex of the edge, at a parameter that differs,
                // forces a split.
                if (bPointOnVertex)
                {
                    IwPolyVertex pVertStart = pEdge.StartVertex;
                    IwPolyVertex pVertEnd = pEdge.EndVertex;
                    if (pVert != pVertStart && pVert != pVertEnd && !IwMath.AreSame(csiInterval.m_vInterval.Min, dParameter))
                    {
                        bForceInsertion = true;
                    }
                }
                // The start tolerance is 1e-10 times the summed sizes of Min and Max; with Min 0.2
                // and Max 0.4 the bound is 6e-11.
                double dStartTolerance = 0.0000000001 * (Math.Abs(csiInterval.m_vInterval.Min) + Math.Abs(csiInterval.m_vInterval.Max));
                if (csiInterval.m_vStart.PointClass == IwPolyPointClassType.Unknown && dParameter > csiInterval.m_vInterval.Min + dStartTolerance)
                {
                    bForceInsertion = true;
                }
            }
            // Same rules for a match at the end boundary, testing m_vEnd, interval Max and the
            // last interval.
            if (eClassification == IwPolyIntervalPosition.OnEnd)
            {
                if (csiInterval.m_vEnd.PointClass == IwPolyPointClassType.OnEdge && crPointClass.PointClass == IwPolyPointClassType.OnEdge && csiInterval.m_vEnd.ObjectUsed != crPointClass.ObjectUsed && !IwMath.AreSame(csiInterval.m_vInterval.Max, dParameter))
                    bForceInsertion = true;
                if (csiInterval.m_vEnd.PointClass == IwPolyPointClassType.OnVertex && crPointClass.PointClass == IwPolyPointClassType.OnVertex)
                {
                    if ((IwPolyVertex)(csiInterval.m_vEnd.ObjectUsed) != (IwPolyVertex)(crPointClass.ObjectUsed) && !IwMath.AreSame(csiInterval.m_vInterval.Max, dParameter))
                        bForceInsertion = true;
                }

                // The last interval's Unknown end is split off when the match distance exceeds 1%
                // of the lookup tolerance.
                if (lIndexOfBestInterval == Intervals.Count - 1 && csiInterval.m_vEnd.PointClass == IwPolyPointClassType.Unknown && dTolerance2 > dTolerance / 100.0)
                {
                    bForceInsertion = true;
                }

                bool bPointOnVertex = false;
                IwPolyEdge pEdge = null;
                IwPolyVertex pVert = null;

                if (csiInterval.m_vEnd.PointClass == IwPolyPointClassType.OnVertex && crPointClass.PointClass == IwPolyPointClassType.OnEdge)
                {
                    bPointOnVertex = true;
                    pVert = (IwPolyVertex)csiInterval.m_vEnd.ObjectUsed;
                    pEdge = (IwPolyEdge)crPointClass.ObjectUsed;
                }
                if (csiInterval.m_vEnd.PointClass == IwPolyPointClassType.OnEdge && crPointClass.PointClass == IwPolyPointClassType.OnVertex)
                {
                    bPointOnVertex = true;
                    pVert = (IwPolyVertex)crPointClass.ObjectUsed;
                    pEdge = (IwPolyEdge)csiInterval.m_vEnd.ObjectUsed;
                }

                if (bPointOnVertex)
                {
                    IwPolyVertex pVertStart = pEdge.StartVertex;
                    IwPolyVertex pVertEnd = pEdge.EndVertex;
                    if (pVert != pVertStart && pVert != pVertEnd && !IwMath.AreSame(csiInterval.m_vInterval.Max, dParameter))
                    {
                        bForceInsertion = true;
                    }
                }
                // The slack here scales with the parameter itself rather than with the interval's
                // bounds; for dParameter 0.5 it is 5e-11, so an Unknown end is split off only if
                // the parameter is more than 5e-11 below Max.
                double dEndTolerance = 0.0000000001 * Math.Abs(dParameter);
                if (csiInterval.m_vEnd.PointClass == IwPolyPointClassType.Unknown && dParameter < csiInterval.m_vInterval.Max - dEndTolerance)
                {
                    bForceInsertion = true;
                }
            }

            // A single | evaluates both operands, with the same boolean result as ||.
            if (eClassification == IwPolyIntervalPosition.InsideInterval | bForceInsertion)
            {
                // A split is refused, with nothing changed, when the interval's middle is
                // classified and refers to a different object than the point. The point would then
                // lie inside a region classed as something else.
                if (csiInterval.m_vMid.PointClass != IwPolyPointClassType.Unknown && csiInterval.m_vMid.ObjectUsed != crPointClass.ObjectUsed)
                {
                    rbInsertionMade = false;
                    return;
                }

                // The interval is split at dParameter: with [0.2,0.8] and dParameter 0.5 it
                // becomes [0.2,0.5], ending at the new point, followed by [0.5,0.8], starting at
                // it; both pieces keep the original middle class.
                rbInsertionMade = true;
                IwLineSegInterval csiExisting = Intervals[lIndexOfBestInterval];
                IwLineSegInterval csiMin = csiExisting;
                IwLineSegInterval csiMax = csiExisting;
                // Each piece is edited as its own copy of the original before both are stored.
                csiMin.m_vEnd = crPointClass;
                csiMin.m_vInterval = new IwExtent1d(csiExisting.m_vInterval.Min, dParameter, false);
                csiMax.m_vStart = crPointClass;
                csiMax.m_vInterval = new IwExtent1d(dParameter, csiExisting.m_vInterval.Max, false);
                // The first piece replaces the original in place and the second is inserted right
                // after it, so the order of parameters is kept.
                Intervals[lIndexOfBestInterval] = csiMin;
                Intervals.Insert(lIndexOfBestInterval + 1, csiMax);
                return;
            }
            // No split: the point is combined into the matched boundary. The neighbouring
            // interval's copy of the same boundary is updated too, so both copies agree.
            if (eClassification == IwPolyIntervalPosition.OnStart)
            {
                csiInterval.m_vStart = csiInterval.m_vStart.Combine(crPointClass);
                Intervals[lIndexOfBestInterval] = csiInterval;
                rbInsertionMade = true;
                // The first interval has no previous neighbour, so only its own start is updated.
                if (lIndexOfBestInterval > 0)
                {
                    IwLineSegInterval csiOther = Intervals[lIndexOfBestInterval - 1];
                    csiOther.m_vEnd = csiOther.m_vEnd.Combine(crPointClass);
                    Intervals[lIndexOfBestInterval - 1] = csiOther;
                }
            }
            else if (eClassification == IwPolyIntervalPosition.OnEnd)
            {
                // Same for an end match, updating the next interval's start when there is one.
                csiInterval.m_vEnd = csiInterval.m_vEnd.Combine(crPointClass);
                Intervals[lIndexOfBestInterval] = csiInterval;
                rbInsertionMade = true;
                // The last interval has no next neighbour, so only its own end is updated.
                if (lIndexOfBestInterval < Intervals.Count - 1)
                {
                    IwLineSegInterval csiOther = Intervals[lIndexOfBestInterval + 1];
                    csiOther.m_vStart = csiOther.m_vStart.Combine(crPointClass);
                    Intervals[lIndexOfBestInterval + 1] = csiOther;
                }
            }
        }

        /// <summary>
        /// Merges the classification information of the given line segment into this object 
        /// </summary>
        /// <param name="rOther">The instance.</param>
        /// <param name="pOptNewFaces">The new faces of this instance to classify against.</param>
        /// <param name="pOptNewFacesOther">The new faces of the second instance.</param>
        /// <param name="pOptNewEdges">The new edges of this instance to classify against</param>
        /// <param name="pOptNewEdgesOther">The new edges of the second instance.</param>
        public void MergeClassifications(IwLineSegClass rOther, List<IwPolyFace> pOptNewFaces, List<IwPolyFace> pOptNewFacesOther, List<IwPolyEdge> pOptNewEdges, List<IwPolyEdge> pOptNewEdgesOther)
        {
            // The output lists are optional; a null list is skipped, and any list given is emptied
            // before results are appended.
            pOptNewFaces?.Clear();
            pOptNewFacesOther?.Clear();
            pOptNewEdges?.Clear();
            pOptNewEdgesOther?.Clear();

            // The count of this list bounds the walk, and rOther is read at each index, so it
            // needs at least as many intervals.
            int lCount1 = Intervals.Count;
            // Four pooled scratch lists are checked out. Each sits in its own try/finally, so all
            // four checkouts are disposed even if a merge throws partway.
            var _ff1 = ObjectPool.CheckoutList<IwPolyFace>(lCount1, out var foundFaces1);
            try
            {
                var _ff2 = ObjectPool.CheckoutList<IwPolyFace>(lCount1, out var foundFaces2);
                try
                {
                    var _ef1 = ObjectPool.CheckoutList<IwPolyEdge>(lCount1, out var foundEdges1);
                    try
                    {
                        var _ef2 = ObjectPool.CheckoutList<IwPolyEdge>(lCount1, out var foundEdges2);
                        try
                        {
                            // Intervals are walked in order by index, and each aligned pair is
                            // merged on both objects.
                            for (int index = 0; index < lCount1; ++index)
                            {
                                IwLineSegInterval csiThis = Intervals[index];
                                IwLineSegInterval csiOther = rOther.Intervals[index];

                                // Same alignment checks as ClassificationsIntersect: each midpoint
                                // must lie in the other interval within 1e-10, or the pair is
                                // reported and skipped.
                                if (!csiOther.m_vInterval.ContainsValue(csiThis.m_vInterval.Evaluate(0.5), 1e-10))
                                {
                                    IwAssert.Message("Possible Problem");
                                    continue;
                                }

                                if (!csiThis.m_vInterval.ContainsValue(csiOther.m_vInterval.Evaluate(0.5), 1e-10))
                                {
                                    IwAssert.Message("Possible Problem");
                                    continue;
                                }

                                IwPolyPointClassType eThisCenter = csiThis.m_vMid.PointClass;
                                IwPolyPointClassType eOtherCenter = csiOther.m_vMid.PointClass;
                                // Only pairs whose middles are both on an edge or face are merged,
                                // the same pairs ClassificationsIntersect counts.
                                if ((eThisCenter == IwPolyPointClassType.OnEdge || eThisCenter == IwPolyPointClassType.OnFace) && (eOtherCenter == IwPolyPointClassType.OnEdge || eOtherCenter == IwPolyPointClassType.OnFace))
                                {
                                    // MergeInterval works on this object with the first pair of
                                    // scratch lists; whatever those lists hold afterwards is
                                    // appended to the caller's lists.
                                    MergeInterval(index, foundFaces1, foundEdges1);

                                    // Appending happens after every merged pair, so the caller's
                                    // lists collect results across all indexes.
                                    pOptNewFaces?.AddRange(foundFaces1);
                                    pOptNewEdges?.AddRange(foundEdges1);

                                    // The other object is merged at the same index with its own
                                    // scratch lists, and its results go to the Other output lists.
                                    rOther.MergeInterval(index, foundFaces2, foundEdges2);

                                    pOptNewFacesOther?.AddRange(foundFaces2);
                                    pOptNewEdgesOther?.AddRange(foundEdges2);
                                }
                            }
                        }
                        finally
                        {
                            _ef2.Dispose();
                        }
                    }
                    finally
                    {
                        _ef1.Dispose();
                    }
                }
                finally
                {
                    _ff2.Dispose();
                }
            }
            finally
            {
                _ff1.Dispose();
            }
        }

        /// <summary>
        /// Gets the interval point class and parameter.
        /// one extra beyond the interval count will return the end point class of the end interval at the max parameter
        /// </summary>
        /// <param name="lPointClassIndex">Index of the interval point class.</param>
        /// <param name="rdParameter">The rd parameter.</param>
        /// <returns></returns>
        public IwPolyPointClass PointClassIndex(int lPointClassIndex, out double rdParameter)
        {
            // Boundary indexes run from 0 to Count; anything larger is asserted.
            IwAssert.IsTrue(lPointClassIndex <= Intervals.Count);
            // Index Count addresses the end of the last interval. With [0,0.4],[0.4,1], index 0
            // gives 0, index 1 gives 0.4 and index 2 gives 1.
            if (lPointClassIndex == Intervals.Count)
            {
                IwLineSegInterval csiInterval = Intervals[Intervals.Count - 1];
                rdParameter = csiInterval.m_vInterval.Max;
                return csiInterval.m_vEnd;
            }

            // else
            IwLineSegInterval csiIntervalOld = Intervals[lPointClassIndex];
            // Any other index gives the start class of interval lPointClassIndex and its Min. The
            // previous interval's end class at the same parameter is its mate, read by
            // PointClassMate.
            rdParameter = csiIntervalOld.m_vInterval.Min;
            return csiIntervalOld.m_vStart;
        }

        /// <summary>
        /// Sets the point class. 
        /// one extra beyond the interval count will set the end point class of the end interval
        /// </summary>
        /// <param name="lPointClassIndex">Index of the interval point class.</param>
        /// <param name="pointClass">The point class.</param>
        public void SetPointClass(int lPointClassIndex, IwPolyPointClass pointClass)
        {
            // Sets a boundary by the same indexes PointClassIndex reads, with Count meaning the
            // end of the last interval.
            IwAssert.IsTrue(lPointClassIndex <= Intervals.Count);
            if (lPointClassIndex == Intervals.Count)
            {
                var csiInterval = Intervals[Intervals.Count - 1];
                csiInterval.m_vEnd = pointClass;
                Intervals[Intervals.Count - 1] = csiInterval;
                return;
            }

            // Both copies of an inner boundary are set, the start of this interval and the end of
            // the previous one, so they stay equal.
            var csiIntervalOld = Intervals[lPointClassIndex];
            csiIntervalOld.m_vStart = pointClass;
            // Boundary 0 has no previous interval, so only the first interval's start is set.
            if (lPointClassIndex > 0)
            {
                var csiIntervalPrev = Intervals[lPointClassIndex - 1];
                csiIntervalPrev.m_vEnd = pointClass;
                Intervals[lPointClassIndex - 1] = csiIntervalPrev;
            }

            Intervals[lPointClassIndex] = csiIntervalOld;
        }


        /// <summary>
        /// Gets the point class mate for the given point class index.
        /// </summary>
        /// <param name="lPointClassIndex">Index of the interval point class.</param>
        /// <param name="fails">true if the index was out of range.</param>
        /// <returns></returns>
        public IwPolyPointClass PointClassMate(int lPointClassIndex, out bool fails)
        {
            // The mate of boundary k is the end class of interval k - 1, the second copy of the
            // same parameter.
            IwAssert.IsTrue(lPointClassIndex <= Intervals.Count);
            // The outer boundaries 0 and Count have no second copy: fails is set and the first
            // interval's start class is returned.
            if (lPointClassIndex == Intervals.Count || lPointClassIndex == 0)
            {
                fails = true;
                return Intervals[0].m_vStart;
            }

            // else
            fails = false;
            // For inner boundaries, the end of the interval before; for example boundary 1 returns
            // the end of interval 0.
            return Intervals[lPointClassIndex - 1].m_vEnd;
        }

        /// <summary>
        /// Sets the point class mate for the given point class index.
        /// </summary>
        /// <param name="lPointClassIndex">Index of the interval point class.</param>
        /// <param name="sNewMate">The new point class mate.</param>
        public void SetPointClassMate(int lPointClassIndex, IwPolyPointClass sNewMate)
        {
            // Sets only the second copy of a boundary. Unlike SetPointClass, the start of interval
            // k is left unchanged, so the two copies can then differ.
            IwAssert.IsTrue(lPointClassIndex <= Intervals.Count);
            // The outer boundaries have no mate, so the call does nothing.
            if (lPointClassIndex == Intervals.Count || lPointClassIndex == 0)
            {
                return;
            }

            // Read, change and store back, the same pattern used for every interval edit in this
            // class.
            IwLineSegInterval csiIntervalPrev = Intervals[lPointClassIndex - 1];
            csiIntervalPrev.m_vEnd = sNewMate;
            Intervals[lPointClassIndex - 1] = csiIntervalPrev;
        }

        /// <summary>
        /// Replaces the reference to vertex in the line segment with a new one.
        /// </summary>
        /// <param name="pDeletedV">The vertex to be removed.</param>
        /// <param name="pNewV">The vertex to replace.</param>
        public void ReplaceVertex(IwPolyVertex pDeletedV, IwPolyVertex pNewV)
        {
            // Every start and end class that refers to pDeletedV is switched to pNewV by reference
            // comparison; middle classes are not examined.
            int lCount = Intervals.Count;
            for (int index = 0; index < lCount; ++index)
            {
                IwLineSegInterval csiInterval = Intervals[index];
                // Both boundary copies are visited, since each interval holds its own start and
                // end.
                if (csiInterval.m_vStart.ObjectUsed == pDeletedV)
                    csiInterval.m_vStart.ObjectUsed = pNewV;
                if (csiInterval.m_vEnd.ObjectUsed == pDeletedV)
                    csiInterval.m_vEnd.ObjectUsed = pNewV;
                // Stored back for every index, changed or not.
                Intervals[index] = csiInterval;
            }
        }

        /// <summary>
        /// Shrink an interval so that it has no length, unless it is the first or last interval.
        /// </summary>
        /// <param name="lIntervalIndex">Index of the interval.</param>
        /// <param name="eEndToSqueeze">The end of the interval to squeeze.</param>
        /// <param name="bAllowRemovalOfEnds"></param>
        public void SqueezeInterval(int lIntervalIndex, IwPolyIntervalPosition eEndToSqueeze, bool bAllowRemovalOfEnds)
        {
            // Pin the end so we don't destroy the starting or ending
            if (lIntervalIndex >= Intervals.Count)
                IwAssert.Fails();

            // With bAllowRemovalOfEnds false, an end interval squeezed at its outer side is
            // redirected to its inner side, so its range is folded into its neighbour rather than
            // dropped. A single interval is flipped both ways and still ends up removed.
            if (!bAllowRemovalOfEnds)
            {
                // Squeezing the first interval's start would drop parameter 0's range, so its end
                // is squeezed instead.
                if (eEndToSqueeze == IwPolyIntervalPosition.OnStart && lIntervalIndex == 0)
                {
                    eEndToSqueeze = IwPolyIntervalPosition.OnEnd;
                }
                // Squeezing the last interval's end would drop the final range, so its start is
                // squeezed instead.
                if (eEndToSqueeze == IwPolyIntervalPosition.OnEnd && lIntervalIndex == Intervals.Count - 1)
                {
                    eEndToSqueeze = IwPolyIntervalPosition.OnStart;
                }
            }

            // If this is an end interval, we can just remove it.
            if ((eEndToSqueeze == IwPolyIntervalPosition.OnStart && lIntervalIndex == 0) || (eEndToSqueeze == IwPolyIntervalPosition.OnEnd && lIntervalIndex == Intervals.Count - 1))
            {
                // The interval is dropped with its range. Removing the first one means the list
                // now begins at the next interval's Min.
                Intervals.RemoveAt(lIntervalIndex);
                return;
            }

            // OnStart: the previous interval takes in this interval's Max and its end class. With
            // [0,0.3],[0.3,0.31],[0.31,1], squeezing index 1 gives [0,0.31],[0.31,1], and the
            // class at 0.3 is lost.
            if (eEndToSqueeze == IwPolyIntervalPosition.OnStart)
            {
                IwLineSegInterval csiInterval = Intervals[lIntervalIndex];
                var csiIntervalPrev = Intervals[lIntervalIndex - 1];
                // The previous extent gets the removed interval's Max added to it, so it reaches
                // the removed interval's end.
                csiIntervalPrev.m_vInterval = csiIntervalPrev.m_vInterval.GetWithAddedValue(csiInterval.m_vInterval.Max);
                csiIntervalPrev.m_vEnd = csiInterval.m_vEnd;
                Intervals[lIntervalIndex - 1] = csiIntervalPrev;
                // Removing after the write-back keeps lIntervalIndex - 1 pointing at the neighbour
                // that was just updated.
                Intervals.RemoveAt(lIntervalIndex);
            }
            else if (eEndToSqueeze == IwPolyIntervalPosition.OnEnd)
            {
                // OnEnd: the next interval takes in this interval's Min and its start class, and
                // this interval's end class is lost.
                IwLineSegInterval csiInterval = Intervals[lIntervalIndex];
                var csiIntervalNext = Intervals[lIntervalIndex + 1];
                // The next extent gets the removed interval's Min added, so it starts where the
                // removed interval started.
                csiIntervalNext.m_vInterval = csiIntervalNext.m_vInterval.GetWithAddedValue(csiInterval.m_vInterval.Min);
                csiIntervalNext.m_vStart = csiInterval.m_vStart;
                Intervals[lIntervalIndex + 1] = csiIntervalNext;
                Intervals.RemoveAt(lIntervalIndex);
            }
        }

        #region IW_INTERNAL

        /// <summary>
        /// Fills edgesToCheck with the edges on face that touch otherPointClass. For a vertex these
        /// are the vertex's poly edges whose PolyFace is face, for an edge it is that edge, and for
        /// any other class the list is left empty.
        /// </summary>
        internal static void GetEdgesToCheck(IwPolyPointClass pointClassOnFaceOrUnknown, IwPolyPointClass otherPointClass, IwPolyFace face, List<IwPolyEdge> edgesToCheck)
        {
            edgesToCheck.Clear();
            // edgesToCheck is cleared first, so it holds only this call's results.
            if (otherPointClass.PointClass == IwPolyPointClassType.OnVertex)
            {
                var vertex = otherPointClass.ObjectUsed as IwPolyVertex;
                var checkout = ObjectPool.CheckoutList<IwPolyEdge>(0, out var edges);
                try
                {
                    // Only edges belonging to the given face are kept, which drops the edges of
                    // other faces that meet at the same vertex.
                    foreach (var edge in vertex.EnumeratePolyEdges())
                    {
                        if (edge.PolyFace == face)
                            edgesToCheck.Add(edge);
                    }
                }
                finally
                {
                    checkout.Dispose();
                }
            }
            else if (otherPointClass.PointClass == IwPolyPointClassType.OnEdge)
            {
                // The as cast yields null if ObjectUsed is not an IwPolyEdge, and that null would
                // be added.
                edgesToCheck.Add(otherPointClass.ObjectUsed as IwPolyEdge);
            }
        }

        /// <summary>
        /// Marks the middle and one end of intv as lying on edge, with distToEdge as their
        /// Deviation. Because intv is passed by ref, a caller that passes a list element's copy
        /// must still store it back.
        /// </summary>
        internal static void SetIntervalOnEdge(ref IwLineSegInterval intv, bool onStart, IwPolyEdge edge, double distToEdge)
        {
            // The middle is always set; onStart picks whether the start or the end boundary is set
            // with it.
            intv.m_vMid.PointClass = IwPolyPointClassType.OnEdge;
            intv.m_vMid.ObjectUsed = edge;
            intv.m_vMid.Deviation = distToEdge;

            // The other end keeps its previous classification.
            if (onStart)
            {
                intv.m_vStart.PointClass = IwPolyPointClassType.OnEdge;
                intv.m_vStart.ObjectUsed = edge;
                intv.m_vStart.Deviation = distToEdge;
            }
            else
            {
                intv.m_vEnd.PointClass = IwPolyPointClassType.OnEdge;
                intv.m_vEnd.ObjectUsed = edge;
                intv.m_vEnd.Deviation = distToEdge;
            }
        }

        /// <summary>
        /// Sets the neighbour's copy of the boundary that SetIntervalOnEdge marks: for onStart the
        /// previous interval's end, otherwise the next interval's start. Returns false and changes
        /// nothing when that neighbour does not exist.
        /// </summary>
        bool SetAdjacentPointOnEdge(int intervalIndex, bool onStart, IwPolyEdge edge, double distToEdge)
        {
            // onStart steps back to the previous interval, otherwise forward to the next one.
            int prevOrNextIndex = onStart ? intervalIndex - 1 : intervalIndex + 1;
            if (prevOrNextIndex < 0 || prevOrNextIndex >= Intervals.Count)
                return false;

            // Changes are made on a copy and stored back below.
            IwLineSegInterval intv = Intervals[prevOrNextIndex];
            if (onStart)
            {
                intv.m_vEnd.PointClass = IwPolyPointClassType.OnEdge;
                intv.m_vEnd.ObjectUsed = edge;
                intv.m_vEnd.Deviation = distToEdge;
            }
            else
            {
                intv.m_vStart.PointClass = IwPolyPointClassType.OnEdge;
                intv.m_vStart.ObjectUsed = edge;
                intv.m_vStart.Deviation = distToEdge;
            }
            // Stored back so the change reaches the list.
            Intervals[prevOrNextIndex] = intv;
            return true;
        }

        #endregion
    }
}
