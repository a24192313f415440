/**********************************************************

                    Class IwDirectedSilhouette

--------------------------------------------------------------

    A directed line consists of a bunch of IwDSSpans  each
    represents a curve or surface in the facet set plus
    a range in [0,1] of how far along the directed line it
    spans.   The m_pStartSpan is the the list of spans   in order of Left to right
    and m_pEndSpan is the same list in order of Right to Left.


**********************************************************/

using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Construction
{
    /// <summary>
    /// Sweeps the curves from left to right along m_vLeftRightVector and records, for each stretch
    /// of the sweep, which curve span projects frontmost. m_pStartSpans, m_pEndSpans and
    /// m_pFrontSpans must be non-null before use.
    /// </summary>
    public class IwDirectedSilhouette
    {
        public double m_d3DTolerance;

        public IwVector3d m_vPlaneNormal;
        public IwVector3d m_vViewingDirection;
        public IwVector3d m_vLeftRightVector;

        // Manages memory for the spans.
        List<IwDSSpan> m_vSpanMgr = new List<IwDSSpan>();

        public List<IwDSSpan> m_pStartSpans;
        public List<IwDSSpan> m_pEndSpans;
        public List<IwDSSpan> m_pFrontSpans;

        /// <summary>
        /// Keeps arr ascending. A value equal to existing entries goes after them, so duplicate
        /// split parameters are kept and later give zero-length intervals that CreateSpans skips.
        /// </summary>
        private void InsertDataToSortedArray(List<double> arr, double value)
        {
            int length = arr.Count;
            for (int i = 0; i < arr.Count; i++)
            {
                if (value < arr[i])
                {
                    length = i;
                    break;
                }
            }

            // An empty list, or a value not below any entry, appends at the end.
            arr.Insert(length, value);
        }

        /// <summary>
        /// Splits each curve at its ends, at points where it turns back relative to the left-right
        /// direction, and at its projected crossings with every other curve. The resulting spans
        /// are then sorted by left end and by right end.
        /// </summary>
        public void CreateSpans(List<IwBSplineCurve> crCurves)
        {
            int iNumCrCurves = crCurves.Count;
            using (Obtevia.ObjectPool.CheckoutList<IwSolution>(10, out var solutionList))
            {
                IwBSplineCurve pCurve1 = null, pCurve2 = null;
                List<double>[] pAllParams = new List<double>[iNumCrCurves];
                for (int i = 0; i < iNumCrCurves; i++)
                    pAllParams[i] = new List<double>();

                for (int i = 0; i < iNumCrCurves; i++)
                {
                    pCurve1 = crCurves[i];

                    /*--------------------------------------------------------------
                      Set up the end points, then check for tangents along the
                      viewing direction.
                    --------------------------------------------------------------*/
                    IwExtent1d sNaturalInterval = pCurve1.NaturalInterval;
                    // The natural interval ends come first so every curve gives at least one span
                    // even with no turns or crossings.
                    InsertDataToSortedArray(pAllParams[i], sNaturalInterval.Min);
                    InsertDataToSortedArray(pAllParams[i], sNaturalInterval.Max);

                    pCurve1.GlobalPropertyAnalysis(sNaturalInterval,
                        IwCurvePropertyType.PerpendicularToVector,
                        0.0, m_vLeftRightVector,
                        m_d3DTolerance, solutionList);

                    for (int j = 0; j < solutionList.Count; j++)
                    {
                        IwSolution pSolution = solutionList[j];
                        // Index 0 of the solution is the parameter on pCurve1.
                        InsertDataToSortedArray(pAllParams[i], pSolution.m_vStart[0]);
                    }


                    /*--------------------------------------------------------------
                      Find curve - curve intersections
                    --------------------------------------------------------------*/
                    for (int j = i + 1; j < iNumCrCurves; j++)
                    {
                        pCurve2 = crCurves[j];

                        IwVector3d[] projectionPlanes = { m_vPlaneNormal };
                        // Intersections are taken in projection onto the plane with normal
                        // m_vPlaneNormal, so curves that only cross in the view still split each
                        // other.
                        pCurve1.GlobalCurveSolve(sNaturalInterval,
                            pCurve2, pCurve2.NaturalInterval,
                            IwSolverOperationType.ProjectedIntersect,
                            1e-05,
                            null,
                            projectionPlanes,
                            IwSolutionRequestedType.All, solutionList);

                        for (int k = 0; k < solutionList.Count; k++)
                        {
                            // Project the paramter values into spans
                            IwSolution pSolution = solutionList[k];
                            InsertDataToSortedArray(pAllParams[i], pSolution.m_vStart[0]);
                            // Index 1 is the parameter on pCurve2.
                            InsertDataToSortedArray(pAllParams[j], pSolution.m_vStart[1]);
                        }
                    }
                }


                /*-------------------------------
                  Set up the splits into spans
                -------------------------------*/
                ArrayListUtils.SetDataSize(m_pStartSpans, 2 * iNumCrCurves);
                ArrayListUtils.SetDataSize(m_pEndSpans, 2 * iNumCrCurves);
                IwExtent1d sInterval = new IwExtent1d();
                for (int i = 0; i < iNumCrCurves; i++)
                {
                    pCurve1 = crCurves[i];
                    for (int j = 1; j < pAllParams[i].Count; j++)
                    {
                        sInterval = new IwExtent1d(pAllParams[i][j - 1], pAllParams[i][j], false);

                        // Lets not add very small dumb ones....
                        if ((sInterval.Max - sInterval.Min) < 1e-05)
                            continue;

                        IwDSSpan pDSSpan = new IwDSSpan();
                        pDSSpan.Init(this, pCurve1, sInterval);
                        // The same span object goes into both lists. The start list is ordered by
                        // left parameter and the end list by right parameter.
                        InsertSpanIntoList(pDSSpan, false, m_pStartSpans);
                        InsertSpanIntoList(pDSSpan, true, m_pEndSpans);
                        m_vSpanMgr.Add(pDSSpan);
                    }
                }
            }
        }

        /// <summary>
        /// Inserts before the first span with a strictly greater parameter, so spans with equal
        /// keys keep their insertion order.
        /// </summary>
        public void InsertSpanIntoList(IwDSSpan pSpan,
                                            bool bDoingRightEnd,
                                            List<IwDSSpan> rSortedSpans)
        {
            double dLRParam = pSpan.GetLRParameter(bDoingRightEnd);
            int iInsertBefore = rSortedSpans.Count;
            for (int i = 0; i < rSortedSpans.Count; i++)
            {
                double dCompLRParam = rSortedSpans[i].GetLRParameter(bDoingRightEnd);
                if (dLRParam < dCompLRParam)
                {
                    iInsertBefore = i;
                    break;
                }
            }
            rSortedSpans.Insert(iInsertBefore, pSpan);
        }

        /// <summary>
        /// The tolerance must be set before CreateSpans, which uses it in the turning-point
        /// analysis.
        /// </summary>
        public void FindVisibleSegments(List<IwBSplineCurve> crCurves, double d3DTolerance)
        {
            m_d3DTolerance = d3DTolerance;

            // Ok. Now build up those spans...
            CreateSpans(crCurves);

            // Next, figure out what the actual spans are....
            FindFrontmostSpans();
        }

        /// <summary>
        /// Valid only after FindVisibleSegments has filled m_pFrontSpans.
        /// </summary>
        public void ExtractVisibleSegments(List<IwBSplineCurve> rVisibleSegments)
        {
            for (int i = 0; i < m_pFrontSpans.Count; i++)
            {
                IwDSSpan pDSSpan = m_pFrontSpans[i];
                IwAssert.NotNull(pDSSpan);

                // Copy out the sub curve
                IwBSplineCurve pTrimmedCurve = new IwBSplineCurve(pDSSpan.m_pCurve);
                IwAssert.NotNull(pTrimmedCurve);

                // Skip degenerate intervals
                double dMinLength = 1e-10 * (1.0 + Math.Abs(pDSSpan.m_sInterval.Min) + Math.Abs(pDSSpan.m_sInterval.Max));
                if (pDSSpan.m_sInterval.Length < dMinLength)
                    continue;

                // Trim it! Notice that the Trim function changes the input parameter interval!!
                pTrimmedCurve.Trim(ref pDSSpan.m_sInterval);
                rVisibleSegments.Add(pTrimmedCurve);
            }
        }

        /// <summary>
        /// Event sweep: each pass handles the next group of span starts or ends. It then re-picks
        /// the frontmost living span and emits a front span whenever the frontmost one changes.
        /// </summary>
        public void FindFrontmostSpans()
        {
            // Keep track of all the currently living spans (spans we are actually doing some work on)
            List<IwDSSpan> currentlyLivingSpans = new List<IwDSSpan>();
            IwDSSpan pFrontmostSpan = null;

            // holds the parameter at which we transition from one frontmost span to the next...
            double dTransitionParam = -1.7976931348623158e+307;

            // Holds current span parameters.
            double dCurrentSpanEnd = -1.7976931348623158e+307;

            List<IwDSSpan> spansToAdd = new List<IwDSSpan>();
            List<IwDSSpan> spansToRemove = new List<IwDSSpan>();

            // Runs until every span has been both started and ended.
            while ((m_pStartSpans.Count != 0) || m_pEndSpans.Count != 0)
            {
                // Move to the first "event". An event would be either a section getting added,
                // or a currently living span finishing.

                // The first event is either going to be at "pFirstStartSpan" or at "pFirstEndSpan"
                // or tied at both
                double dStartValue = 1.7976931348623158e+307;
                double dEndValue = 1.7976931348623158e+307;

                GetNextStartSpans(spansToAdd, dStartValue);
                GetNextEndSpans(spansToRemove, dEndValue);
                if (spansToAdd.Count != 0)
                    dStartValue = spansToAdd[0].GetLRParameter(false);
                if (spansToRemove.Count != 0)
                    dEndValue = spansToRemove[0].GetLRParameter(true);

                // Starts and ends within tolerance of each other count as one event, so both
                // branches run. The end value then sets dCurrentSpanEnd.
                if (Math.Abs(dStartValue - dEndValue) < m_d3DTolerance || dStartValue < dEndValue)
                {
                    // Needs to be added
                    dCurrentSpanEnd = dStartValue;
                    // The group found by GetNextStartSpans is always the head of m_pStartSpans, so
                    // removing that many from the front drops exactly those spans.
                    m_pStartSpans.RemoveRange(0, spansToAdd.Count);
                    currentlyLivingSpans.AddRange(spansToAdd);
                }
                if (Math.Abs(dStartValue - dEndValue) < m_d3DTolerance || dEndValue < dStartValue)
                {
                    // Needs to be removed
                    dCurrentSpanEnd = dEndValue;
                    m_pEndSpans.RemoveRange(0, spansToRemove.Count);
                    for (int i = 0; i < spansToRemove.Count; i++)
                    {
                        currentlyLivingSpans.Remove(spansToRemove[i]);
                    }
                }

                IwDSSpan pMinYSpan = null;
                double dMinSpanParam = 1.7976931348623158e+307;
                // Spans are compared slightly right of the event, at ten times the tolerance.
                // Spans that meet at the event point then compare where they have already
                // separated, not at the shared point.
                double dSpanRightLRParam = dCurrentSpanEnd + m_d3DTolerance * 10.0;
                for (int i = 0; i < currentlyLivingSpans.Count; i++)
                {
                    IwDSSpan pComparisonSpan = currentlyLivingSpans[i];
                    double dCompCurveParam;
                    pComparisonSpan.LeftRightToCurveParameter(dSpanRightLRParam, out dCompCurveParam);
                    IwVector2d workVector = new IwVector2d();
                    pComparisonSpan.EvaluateProjection(dCompCurveParam, workVector);
                    // The smallest projected y counts as frontmost.
                    if (workVector.y < dMinSpanParam)
                    {
                        dMinSpanParam = workVector.y;
                        pMinYSpan = pComparisonSpan;
                    }
                }

                // A front span is emitted only when the frontmost span changes. It covers the
                // sweep from the previous transition to this event.
                if (pFrontmostSpan != null && pMinYSpan != pFrontmostSpan)
                {
                    // Flush out the span we're finishing up with
                    FlushFrontSpan(pFrontmostSpan, dTransitionParam, dCurrentSpanEnd);

                    // The target being passed out is no longer the focus, so learn the new one
                    pFrontmostSpan = pMinYSpan;
                    dTransitionParam = dCurrentSpanEnd;
                }
                else if (pFrontmostSpan == null)
                {
                    pFrontmostSpan = pMinYSpan;
                    dTransitionParam = dCurrentSpanEnd;
                }
            }
        }

        /// <summary>
        /// Collects the leading spans whose left parameter lies within tolerance of the first one.
        /// The list is left empty when no starts remain.
        /// </summary>
        public void GetNextStartSpans(List<IwDSSpan> rNextStartSpans, double rdSpanStartValue)
        {
            rNextStartSpans.Clear();
            if (m_pStartSpans.Count == 0)
                return;

            IwDSSpan pFirstStart = m_pStartSpans[0];
            rNextStartSpans.Add(pFirstStart);
            rdSpanStartValue = pFirstStart.GetLRParameter(false);

            for (int i = 1; i < m_pStartSpans.Count; i++)
            {
                IwDSSpan pNextStart = m_pStartSpans[i];
                // Tolerance is measured against the first span of the group, not chained from span
                // to span.
                if (Math.Abs(pNextStart.GetLRParameter(false) - rdSpanStartValue) > m_d3DTolerance)
                    break;
                rNextStartSpans.Add(pNextStart);
            }
        }

        /// <summary>
        /// Same as GetNextStartSpans, but over right ends in m_pEndSpans.
        /// </summary>
        public void GetNextEndSpans(List<IwDSSpan> rNextEndSpans, double rdSpanEndValue)
        {
            rNextEndSpans.Clear();
            if (m_pEndSpans.Count == 0)
                return;

            IwDSSpan pFirstEnd = m_pEndSpans[0];
            rNextEndSpans.Add(pFirstEnd);
            rdSpanEndValue = pFirstEnd.GetLRParameter(true);

            for (int i = 1; i < m_pEndSpans.Count; i++)
            {
                IwDSSpan pNextEnd = m_pEndSpans[i];
                if (Math.Abs(pNextEnd.GetLRParameter(true) - rdSpanEndValue) > m_d3DTolerance)
                    break;
                rNextEndSpans.Add(pNextEnd);
            }
        }

        /// <summary>
        /// Maps the sweep range back onto the span's own curve parameters and stores a new span
        /// over that range.
        /// </summary>
        public void FlushFrontSpan(IwDSSpan pSpanToFlush,
                                        double dStartLRParam,
                                        double dEndLRParam)
        {
            // Figure out where this span is occurring
            double dStartInterval;
            pSpanToFlush.LeftRightToCurveParameter(dStartLRParam, out dStartInterval);
            double dEndInterval;
            pSpanToFlush.LeftRightToCurveParameter(dEndLRParam, out dEndInterval);

            // Allocate the span, with the correct interval
            IwExtent1d sInterval = new IwExtent1d(dStartInterval, dEndInterval, true);
            IwDSSpan pTempSpan = new IwDSSpan();
            pTempSpan.Init(this, pSpanToFlush.m_pCurve, sInterval);

            m_pFrontSpans.Add(pTempSpan);
        }
    }
}
