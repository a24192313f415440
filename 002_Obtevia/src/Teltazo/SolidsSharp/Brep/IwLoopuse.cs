/*
 * Manages a loop's use on a face side, which holds either a ring of edgeuses joined by their CCW
 * links or a single vertexuse in m_pEUorVU, with m_tLoopuseType telling the two apart. The loopuse
 * sits in an intrusive list whose owner is its faceuse. Most queries walk the ring from the stored
 * edgeuse along m_pCCW until they reach it again; they return either filled lists, deduplicated
 * lazy sequences or a non-allocating struct enumerator. CreateTrimCurves gives each edgeuse a UV
 * trim curve on the face surface by keeping, guessing or dropping one, measures the gaps and can
 * raise edge and vertex tolerances. After deserialization, OnInitReferences restores the type tag
 * and the edgeuse back-pointers, which CollectEdgeuses also sets when a ring is built.
 */
using OblaVio.MathUtilities;
using System;
using System.Collections;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwLoopuse : IwTopology, IIntrusiveListNode<IwLoopuse, IwFaceuse>
    {
        //! @private
        internal IwLoop m_pL;
        /// <summary>
        /// Returned by OtherLoopuse, which asserts that it has been set.
        /// </summary>
        internal IwLoopuse m_pLUMate;
        /// <summary>
        /// Tells whether m_pEUorVU is an edgeuse ring or a lone vertexuse; set by CollectEdgeuses
        /// and OnInitReferences, and every traversal checks it through IsVertexLoopuse before
        /// casting.
        /// </summary>
        internal IwTopologyType m_tLoopuseType;
        /// <summary>
        /// Holds the starting edgeuse of the CCW ring or the single vertexuse; Edgeuse and
        /// Vertexuse each return null when it holds the other kind.
        /// </summary>
        internal IwTopology m_pEUorVU;

        /// <summary>
        /// Stays unknown until SetOrientation or ReadFields assigns it.
        /// </summary>
        internal IwOrientationType m_eLoopOrientation = IwOrientationType.UnknownOrientation;

        /// <summary>
        /// Intrusive list links; the list's Owner is what Faceuse returns, so a loopuse outside any
        /// list has no faceuse.
        /// </summary>
        public IntrusiveList<IwLoopuse, IwFaceuse> List { get; set; }
        public IwLoopuse NextListNode { get; set; }
        public IwLoopuse PreviousListNode { get; set; }

        public override void Dispose()
        {
            // The guard stops a second Dispose from unlinking the node again.
            if (!IsDisposed)
            {
                // Unlinks this node from its faceuse's list before the base teardown.
                IntrusiveListExtensions.Dispose<IwLoopuse, IwFaceuse>(this);
                base.Dispose();
            }
        }

        #region Accessors
        public IwEdgeuse Edgeuse
        {
            get {
                return m_pEUorVU as IwEdgeuse;
            }
        }
        public IwVertexuse Vertexuse
        {
            get {
                return m_pEUorVU as IwVertexuse;
            }
        }
        #endregion

        public IwLoopuse()
        {
        }

        /// <summary>
        /// Unions the UV domain of every edgeuse whose CalculateDomain returns a value. rBBox is
        /// left unchanged when no domain was added, and also for a vertex loopuse, which asserts
        /// and returns.
        /// </summary>
        public void CalculateUVBoundingBox(ref IwExtent2d rBBox)
        {
            if (IsVertexLoopuse())
            {
                IwAssert.Fails();
                return;
            }

            IwExtent2dBuilder bboxUV = new IwExtent2dBuilder();
            // 64 is only the starting capacity; GetEdgeuses clears the list and fills it with the
            // whole ring.
            List<IwEdgeuse> aEUs = new List<IwEdgeuse>(64);
            this.GetEdgeuses(aEUs);
            for (int i = 0; i < aEUs.Count; i++)
            {
                IwEdgeuse pEU = aEUs[i];
                var pDomain = pEU.CalculateDomain();
                if (pDomain.HasValue)
                {
                    IwExtent2d tmp = pDomain.Value;
                    bboxUV.AddExtent(in tmp);
                }
            }
            var extent = bboxUV.ToExtent();
            if (extent != null)
                rBBox = extent.Value;
        }

        // Requires that "this" is the only Loopuse on its Face which needs trim curves.
        // if (bAdjustTolerances) then tighten tolerances as needed; else widen them to accommodate.
        public void CreateTrimCurves(bool bAdjustTolerances, List<IwCurve> cpOptUVCurves, List<IwOrientationType> cpOptOrientations,
            out int rlTotalDropped, out double rdMeanCurveSurfaceGap, out double rdMaxCurveSurfaceGap, out double rdMean3DVertexGap, out double rdMax3DVertexGap,
            out double rdMeanPSCurveCurveGap, out double rdMaxPSCurveCurveGap, out bool success)
        {
            // Outputs are zeroed first, so the early return on a failed evaluation leaves them all
            // at zero with success false.
            success = false;
            rlTotalDropped = 0;
            rdMeanCurveSurfaceGap = 0.0;
            rdMaxCurveSurfaceGap = 0.0;
            rdMean3DVertexGap = 0.0;
            rdMax3DVertexGap = 0.0;
            rdMeanPSCurveCurveGap = 0.0;
            rdMaxPSCurveCurveGap = 0.0;

            IwFace pF = Faceuse.Face;
            IwSurface pS = pF.Surface;
            IwExtent2d boxUV = pF.UVDomain;

            var aEUs = new List<IwEdgeuse>();
            // The caller's candidate curves are copied, and only the copy is passed to
            // my_find_best_uv_curve.
            var currentSetOfAttemptedCurves = new List<IwCurve>();
            if (cpOptUVCurves != null)
                currentSetOfAttemptedCurves.AddRange(cpOptUVCurves);
            try
            {
                double dTotalGap = 0.0;
                double dMaxGap = 0.0;
                double dTotalPSC_CGap = 0.0;
                double dMaxPSC_CGap = 0.0;
                double dTotalV3DGap = 0.0;
                double dMaxV3DGap = 0.0;
                GetEdgeuses(aEUs);

                // The edgeuse count is the divisor for the three means at the end, and it is reset
                // to zero on success.
                rlTotalDropped = aEUs.Count;
                // An edge loopuse that yields no edgeuses is reported as a computation error; a
                // vertex loopuse is allowed to be empty.
                if (rlTotalDropped == 0 && m_tLoopuseType != IwTopologyType.IwVertexuse)
                    IwAssert.Throw(IwThrowExceptions.ComputationError);
                for (int j = 0; j < aEUs.Count; j++)
                {
                    IwEdgeuse pEU = aEUs[j];
                    IwEdge pE = pEU.Edge;
                    IwBSplineCurve pC = pE.Curve as IwBSplineCurve;
                    IwExtent1d t_intervalE = pE.Interval;

                    double dCurrentDist;
                    IwCurve pPSCurve;

                    // An existing UV trim curve is kept when both ends evaluate inside the face UV
                    // domain within 1e-10. Such an edgeuse is skipped entirely, so its gap never
                    // enters the totals. Otherwise the local reference is cleared and the edgeuse
                    // is handled as if it had no curve.
                    IwCurve pOptUVCrv = pEU.UVTrimCurve;
                    if (pOptUVCrv != null)
                    {
                        var result = pEU.NormalizedEvaluate(0.0, true, out var t1);
                        var result2 = pEU.NormalizedEvaluate(1.0, true, out var t2);
                        if (result != IwStatus.Success || result2 != IwStatus.Success)
                        {
                            success = false;
                            return;
                        }
                        IwVector2d v1 = new IwVector2d(t1);
                        if (boxUV.ContainsPoint2d(in v1, 1e-10))
                        {
                            IwVector2d v2 = new IwVector2d(t2);
                            if (boxUV.ContainsPoint2d(in v2, 1e-10))
                                continue;
                        }
                        pOptUVCrv = null;
                    }

                    // A curve is guessed from the caller's candidates only when none was kept;
                    // orientations must then be supplied as well.
                    if (cpOptUVCurves != null && pOptUVCrv == null)
                    {
                        IwAssert.NotNull(cpOptOrientations);

                        // currentSetOfAttemptedCurves guesses the UVTrimCurve from the list of CageCurves from other EUs
                        // try to reuse Edgeuse's for same Edge instead.
                        my_find_best_uv_curve(pS, pEU, currentSetOfAttemptedCurves, cpOptOrientations, out pOptUVCrv);
                        if (pOptUVCrv != null)
                        {
                            pEU.SetUVTrimCurve(pOptUVCrv, 0.0);
                            // A guessed curve is accepted without measuring when tolerances are
                            // not being adjusted or the edge curve is already an IwCrvOnSurf;
                            // otherwise it is measured below.
                            if (!bAdjustTolerances || pC is IwCrvOnSurf)
                                continue;
                        } 
                    }

                    if (pOptUVCrv != null)
                    {
                        // Lifts the UV curve onto the surface so that it can be compared with the
                        // 3D edge curve over the edge interval.
                        IwCrvOnSurf pPS = new IwCrvOnSurf(pOptUVCrv, pS);
                        IwCurve pEdgeCrv = pE.Curve;
                        pEdgeCrv.CurveMaxDistanceBetween(t_intervalE, pPS, pPS.NaturalInterval.Min, pPS.NaturalInterval.Max, 8, null, out dCurrentDist);
                        // Example: with a Brep tolerance of 1e-3, a gap under 1e-6 skips the
                        // second, closer measurement.
                        bool bFortunateMatch = dCurrentDist < pE.Brep.Tolerance / 1000;   // fortunate match, no closer inspection needed

                        // with tight tolerances a curve(t) vs. UV(t) relation that isn't linear can make the coarse
                        // check above misjudge the gap, so close matches get a more thorough evaluation.
                        bool bDidTheBoxSmackDown = false;

                        // A curve counts as a near match within 100 times the Brep tolerance, or
                        // otherwise within a tenth of the edge's approximate length. With
                        // tolerance 1e-3, a gap of 0.05 passes at once. On an edge 10 long, a gap
                        // of 0.5 passes (under 1) but a gap of 2 fails and falls through to a full
                        // drop.
                        if (dCurrentDist < pE.Brep.Tolerance * 100)
                            bDidTheBoxSmackDown = true;
                        else
                        {
                            double curve_length = pEdgeCrv.ApproximateLength(t_intervalE, 10);

                            if (dCurrentDist < curve_length / 10)
                                bDidTheBoxSmackDown = true;
                        }

                        if (bDidTheBoxSmackDown)
                        {
                            if (!bFortunateMatch)
                            {
                                // do a more in depth close inspection since these values are so small..
                                pEdgeCrv.CurveMaxDistanceBetween(t_intervalE, pPS, pPS.NaturalInterval.Min, pPS.NaturalInterval.Max, 0, null, out dCurrentDist);
                            }

                            dTotalGap += dCurrentDist;
                            dMaxGap = Math.Max(dMaxGap, dCurrentDist);
                            // The matched curve is kept unless tolerances are being adjusted and
                            // the edge tolerance is below twice the gap. Example: gap 0.004 with
                            // tolerance 0.005 gives 0.005 < 0.008, so a fresh drop is tried.
                            if (!bAdjustTolerances || !(pE.Tolerance < 2.0 * dCurrentDist))
                                continue;

                            // a fresh drop may fit much better than the reused curve
                            pEU.CreateUVTrimCurve(out double dDropDist, out IwCurve pDropCrv, pS);
                            // The drop replaces the reused curve only if it is more than twice as
                            // close: gap 0.004 against a drop of 0.001 gives 0.004 > 0.002. The
                            // curves on this edgeuse and its mate are cleared first, and in this
                            // case both gaps are added to the totals.
                            if (dCurrentDist > dDropDist * 2.0)
                            {
                                pEU.SetUVTrimCurve(null, 0.0);
                                pEU.Mate.SetUVTrimCurve(null, 0.0);
                                dTotalGap += dDropDist;
                                dMaxGap = Math.Max(dMaxGap, dDropDist);
                                pEU.SetUVTrimCurve(pDropCrv, dDropDist);
                                continue;
                            }
                            // If the drop is not markedly better, the edge tolerance is widened to
                            // cover the reused curve, for example to 0.008 for a gap of 0.004.
                            pE.Tolerance = 2.0 * dCurrentDist;
                            continue;
                        }
                        // A rejected curve is removed from the edgeuse before the full drop below.
                        pEU.SetUVTrimCurve(null, 0.0);
                    }

                    // not a match; do complete drop

                    // drop to surface and create an appropriate PSC
                    pEU.CreateUVTrimCurve(out dCurrentDist, out pPSCurve, pS);
                    if (pPSCurve == null)
                    {
                        IwAssert.Message("Using Fallback Point Dropping to Drop Curve To Surface");

                        pEU.CreateUVTrimCurveByPointDropping(out dCurrentDist, out pPSCurve, pS);
                    }

                    dTotalGap += dCurrentDist;
                    dMaxGap = Math.Max(dMaxGap, dCurrentDist);
                    // Without tolerance adjustment the curve is stored with a distance of 0 rather
                    // than the measured gap, although the gap still counts in the statistics.
                    if (!bAdjustTolerances)
                        dCurrentDist = 0.0;
                    pEU.SetUVTrimCurve(pPSCurve, dCurrentDist);
                }

                // now adjust 3d vertex tolerances
                for (int j = 0; j < aEUs.Count; j++)
                {
                    // For each junction this finds the UV gap between this edgeuse's start and its
                    // CW neighbour's end, and the 3D gap between its start and its vertex.
                    // Junctions where both edgeuses share the same edge are skipped.
                    IwEdgeuse pEU = aEUs[j];
                    IwVertex pV = pEU.Vertexuse.Vertex;
                    IwEdgeuse pCW = pEU.CWEdgeuse;

                    double dCurrentDist;
                    if (pEU.Edge != pCW.Edge)
                    {
                        pEU.NormalizedEvaluate(0.0, true, out var t1);
                        pCW.NormalizedEvaluate(1.0, true, out var t2);

                        dCurrentDist = t1.DistanceBetween(t2);
                        dTotalPSC_CGap += dCurrentDist;
                        dMaxPSC_CGap = Math.Max(dMaxPSC_CGap, dCurrentDist);

                        pEU.NormalizedEvaluate(0.0, false, out t1);
                        var t = pV.Point;
                        dCurrentDist = t1.DistanceBetween(t);
                        dTotalV3DGap += dCurrentDist;
                        dMaxV3DGap = Math.Max(dMaxV3DGap, dCurrentDist);
                        if (bAdjustTolerances)
                        {
                            // A vertex tolerance is only ever raised, to twice the gap: gap 0.003
                            // with tolerance 0.005 becomes 0.006.
                            if (pV.Tolerance < 2.0 * dCurrentDist)
                                pV.Tolerance = 2.0 * dCurrentDist;
                        }
                    }
                }
                success = true;

                // The means divide by all edgeuses, including kept curves that were skipped and
                // contributed nothing.
                rdMeanCurveSurfaceGap = dTotalGap / rlTotalDropped;
                rdMaxCurveSurfaceGap = dMaxGap;
                rdMean3DVertexGap = dTotalV3DGap / rlTotalDropped;
                rdMax3DVertexGap = dMaxV3DGap;
                rdMeanPSCurveCurveGap = dTotalPSC_CGap / rlTotalDropped;
                rdMaxPSCurveCurveGap = dMaxPSC_CGap;
                rlTotalDropped = 0;
            }
            catch
            {
                // Any exception gives success false and zeroed outputs; trim curves and tolerances
                // already changed on earlier edgeuses keep their new values.
                success = false;
                rlTotalDropped = 0;
                rdMeanCurveSurfaceGap = 0.0;
                rdMaxCurveSurfaceGap = 0.0;
                rdMean3DVertexGap = 0.0;
                rdMax3DVertexGap = 0.0;
                rdMeanPSCurveCurveGap = 0.0;
                rdMaxPSCurveCurveGap = 0.0;
            }
        }

        /// <summary>
        /// All three flags start true and each is cleared at the first junction that fails it; a
        /// vertex loopuse has no edgeuses and so reports all three as true. In 3D, each edgeuse's
        /// end is compared with its CCW successor's start.
        /// </summary>
        public void IsClosed(out bool is3dClosed, out bool isCCW2dClosed, out bool isCW2dClosed)
        {
            is3dClosed = isCCW2dClosed = isCW2dClosed = true;
            var enumerator = EnumerateEdgeuses();
            foreach (var pEdgeuse in enumerator)
            {
                if (is3dClosed)
                {
                    pEdgeuse.NormalizedEvaluate(1.0, false, out var p1);
                    pEdgeuse.CCWEdgeuse.NormalizedEvaluate(0.0, false, out var p2);
                    // The tolerance is the larger of twice the shared vertex tolerance and the sum
                    // of the two edge tolerances. Example: vertex 0.001 and edges 0.002 and 0.003
                    // give max(0.002, 0.005) = 0.005.
                    double dTol = Math.Max(2.0 * (pEdgeuse.CCWEdgeuse.Vertexuse.Vertex.Tolerance), (pEdgeuse.Edge.Tolerance + (pEdgeuse.CCWEdgeuse.Edge.Tolerance)));

                    if (!DoubleCompare.Zero(p1.DistanceBetween(in p2), dTol))
                        is3dClosed = false;
                }
                // In UV, the same end point is tested against both the CCW successor and the CW
                // neighbour, so either winding direction can close.
                pEdgeuse.NormalizedEvaluate(1.0, true, out var t);
                if (isCCW2dClosed)
                    isCCW2dClosed = IsItNextEU(in t, pEdgeuse.CCWEdgeuse);
                if (isCW2dClosed)
                    isCW2dClosed = IsItNextEU(in t, pEdgeuse.CWEdgeuse);
            }
        }

        /// <summary>
        /// Compares start points in UV with a tolerance of a tenth of the face domain diagonal on
        /// each axis. Example: a domain of 1 by 2 gives tolU 0.1 and tolV 0.2.
        /// </summary>
        static bool IsItNextEU(in IwVector3d refUV, IwEdgeuse candidate)
        {
            candidate.NormalizedEvaluate(0.0, true, out var candidateUV);
            IwVector2d suppDomain = candidate.Face.UVDomain.DiagonalVector;
            double tolU = suppDomain.x / 10.0;
            double tolV = suppDomain.y / 10.0;

            if (!DoubleCompare.Equal(refUV.x, candidateUV.x, tolU) || !DoubleCompare.Equal(refUV.y, candidateUV.y, tolV))
            {
                // avoid falsing closed-chains on the u-isoparametric of a SPH/TOR/SWP @ the dateline pole
                IwVector2d diffP = new IwVector2d(refUV);
                // A mismatch is still accepted at a surface singularity, except that a UDirection
                // singularity still needs v to match and a VDirection singularity still needs u to
                // match. Other singularity types accept the point outright.
                if (!candidate.Face.Surface.IsSingularity(diffP, candidate.Face.Tolerance, out var paramType) ||
                    (paramType == IwSrfParamType.UDirection && !DoubleCompare.Equal(refUV.y, candidateUV.y, tolV)) ||
                    (paramType == IwSrfParamType.VDirection && !DoubleCompare.Equal(refUV.x, candidateUV.x, tolU)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Clears the list, then adds the distinct edges in order of first appearance around the
        /// ring, so an edge used twice in the loop appears once. A vertex loopuse gives an empty
        /// list.
        /// </summary>
        public void GetEdges(List<IwEdge> rEdges)
        {
            HashSet<IwEdge> added = new HashSet<IwEdge>();
            rEdges.Clear();
            if (IsVertexLoopuse())
                return;

            IwEdgeuse pEU0 = (IwEdgeuse)m_pEUorVU;
            IwAssert.IsTrue(pEU0 != null);
            IwEdgeuse pEU = pEU0;
            do
            {
                IwEdge pE = pEU.Edge;
                if (!added.Contains(pE))
                {
                    added.Add(pE);
                    rEdges.Add(pE);
                }
                pEU = pEU.m_pCCW;
                IwAssert.IsTrue(pEU != null);
            } while (pEU != pEU0);

        }

        /// <summary>
        /// A lazy form of GetEdges that dedups through a topology marker; the marker is held until
        /// the enumeration finishes or is disposed.
        /// </summary>
        public IEnumerable<IwEdge> EnumerateEdges()
        {
            using (var marker = IwTopology.GetMarker())
            {
                var enumerator = EnumerateEdgeuses();
                foreach (var pEU in enumerator)
                {
                    IwEdge pE = pEU.Edge;
                    if (marker.TryMark(pE))
                    {
                        yield return pE;
                    }
                }
            }
        }
        // Get a list of references to Edge owned Edgeuses.  This is the preferred route when the
        // order of EU's is important.
        public List<IwEdgeuse> GetEdgeuses()
        {
            List<IwEdgeuse> rEdgeuses = new List<IwEdgeuse>();
            GetEdgeuses(rEdgeuses);
            return rEdgeuses;
        }

        /// <summary>
        /// Lists every edgeuse, duplicates included, in CCW order starting from the stored edgeuse.
        /// </summary>
        public void GetEdgeuses(List<IwEdgeuse> rEdgeuses)
        {
            rEdgeuses.Clear();
            if (IsVertexLoopuse())
                return;

            IwEdgeuse pEU0 = (IwEdgeuse)m_pEUorVU;
            IwAssert.IsTrue(pEU0 != null);
            IwEdgeuse pEU = pEU0;
            do
            {
                rEdgeuses.Add(pEU);
                pEU = pEU.m_pCCW;
                IwAssert.IsTrue(pEU != null);
            } while (pEU != pEU0);
        }

        // When possible, use the enumerator version of this function, as it won't trigger an ALLOCATION
        public EdgeuseEnumerator GetEdgeuseEnumerator()
        {
            // For a vertex loopuse the start is null, so the enumerator yields nothing.
            return new EdgeuseEnumerator(m_pEUorVU as IwEdgeuse);
        }

        public struct EdgeuseEnumerator : IEnumerator<IwEdgeuse>
        {
            IwEdgeuse _start;
            IwEdgeuse _current;

            public EdgeuseEnumerator(IwEdgeuse start)
            {
                _start = start;
                _current = null;
            }

            public IwEdgeuse Current => _current;
            object IEnumerator.Current => _current;

            public void Dispose()
            { }

            /// <summary>
            /// The first call yields the start; later calls follow CCWEdgeuse and stop before
            /// returning to the start, or when a link is null.
            /// </summary>
            public bool MoveNext()
            {
                if (_current == null)
                {
                    if (_start == null)
                        return false;
                    _current = _start;
                    return true;
                }
                if (_current.CCWEdgeuse == _start)
                    return false;// No need to iterate the beginning again.
                _current = _current.CCWEdgeuse;
                return _current != null;
            }
            public void Reset()
            {
                _current = null;
            }
        }

        // When possible, use the structure version of this function, as it won't trigger an ALLOCATION
        public EdgeuseEnumerable EnumerateEdgeuses()
        {
            // The struct lets foreach bind to the struct GetEnumerator without boxing; the
            // interface implementations box it.
            return new EdgeuseEnumerable(this);
        }

        public struct EdgeuseEnumerable : IEnumerable<IwEdgeuse>
        {
            IwLoopuse _lu;

            public EdgeuseEnumerable(IwLoopuse lu)
            {
                _lu = lu;
            }

            public EdgeuseEnumerator GetEnumerator() => _lu.GetEdgeuseEnumerator();
            IEnumerator<IwEdgeuse> IEnumerable<IwEdgeuse>.GetEnumerator()
                => _lu.GetEdgeuseEnumerator();
            IEnumerator IEnumerable.GetEnumerator()
                => _lu.GetEdgeuseEnumerator();
        }

        /// <summary>
        /// Counts by walking the ring, so the cost grows with the loop length.
        /// </summary>
        public int EdgeusesCount()
        {
            if (IsVertexLoopuse())
                return 0;
            int count = 0;
            using var enumerator = GetEdgeuseEnumerator();
            while (enumerator.MoveNext())
                count++;
            return count;
        }

        /// <summary>
        /// Adds each edgeuse's vertexuse in ring order, without removing duplicates; a vertex
        /// loopuse gives its single vertexuse.
        /// </summary>
        public void GetVertexuses(List<IwVertexuse> rVertexuses)
        {
            rVertexuses.Clear();
            if (IsVertexLoopuse())
            {
                IwVertexuse pVU = (IwVertexuse)m_pEUorVU;
                IwAssert.IsTrue(pVU != null);
                rVertexuses.Add(pVU);
                return;
            }
            IwEdgeuse pEU0 = (IwEdgeuse)m_pEUorVU;
            IwAssert.IsTrue(pEU0 != null);
            IwEdgeuse pEU = pEU0;
            do
            {
                IwVertexuse pVU = pEU.Vertexuse;
                rVertexuses.Add(pVU);
                pEU = pEU.m_pCCW;
                IwAssert.IsTrue(pEU != null);
            } while (pEU != pEU0);
        }
        /// <summary>
        /// A lazy form of GetVertexuses; a vertex loopuse yields its vertexuse only when the stored
        /// object really is one.
        /// </summary>
        public IEnumerable<IwVertexuse> EnumerateVertexuses()
        {
            if (IsVertexLoopuse())
            {
                if (m_pEUorVU is IwVertexuse pVU)
                    yield return pVU;
                yield break;
            }
            var enumerable = EnumerateEdgeuses();
            foreach (var item in enumerable)
            {
                yield return item.Vertexuse;
            }
        }

        public IwFaceuse Faceuse => List?.Owner;

        public IwLoop Loop
        {
            get {
                // Asserts that the loop has been assigned before returning it.
                IwAssert.IsTrue(m_pL != null);
                return m_pL;
            }
        }
        public IwOrientationType Orientation
        {
            get { return m_eLoopOrientation; }
        }
        public void SetOrientation(IwOrientationType eNewOrientation)
        {
            m_eLoopOrientation = eNewOrientation;
        }

        public IwLoopuse OtherLoopuse
        {
            get {
                IwAssert.IsTrue(m_pLUMate != null);
                return m_pLUMate;
            }
        }

        /// <summary>
        /// Null when the loopuse is not in any faceuse list.
        /// </summary>
        public override IwShell Shell => Faceuse?.Shell;

        /// <summary>
        /// Collects the vertex of both each edgeuse and its mate, deduplicated by a hash set and
        /// kept in order of first appearance.
        /// </summary>
        public void GetVertices(List<IwVertex> rVertices)
        {
            rVertices.Clear();

            if (IsVertexLoopuse())
            {
                IwVertexuse pVU = (IwVertexuse)m_pEUorVU;
                IwAssert.IsTrue(pVU != null);
                IwVertex pV = pVU.Vertex;
                rVertices.Add(pV);
                return;
            }
            IwEdgeuse pEU0 = (IwEdgeuse)m_pEUorVU;
            IwAssert.IsTrue(pEU0 != null);
            IwEdgeuse pEU = pEU0;
            HashSet<IwVertex> added = new HashSet<IwVertex>(); ;
            do
            {
                IwVertex pV = pEU.Vertexuse.Vertex;
                if (!added.Contains(pV))
                {
                    added.Add(pV);
                    rVertices.Add(pV);
                }
                IwVertex pVMate = pEU.Mate.Vertexuse.Vertex;
                if (!added.Contains(pVMate))
                {
                    added.Add(pVMate);
                    rVertices.Add(pVMate);
                }
                pEU = pEU.m_pCCW;
                IwAssert.IsTrue(pEU != null);
            } while (pEU != pEU0);
        }

        /// <summary>
        /// Unlike GetVertices, this uses only each edgeuse's own vertexuse, not the mate's, and
        /// skips null vertices; a marker removes duplicates.
        /// </summary>
        public IEnumerable<IwVertex> EnumerateVertices()
        {
            using (var marker = IwTopology.GetMarker())
            {
                var enumerator = EnumerateVertexuses();
                foreach (var pVU in enumerator)
                {
                    IwVertex pV = pVU.Vertex;
                    if (pV is not null)
                    {
                        if (marker.TryMark(pV))
                        {
                            yield return pV;
                        }
                    }
                }
            }
        }


        public bool IsVertexLoopuse()
        {
            return m_tLoopuseType == IwTopologyType.IwVertexuse;
        }

        /// <summary>
        /// Makes pEdgeuse the ring start and points every ring member back at this loopuse. Each
        /// member is tagged before the loop tests whether its CCW link returns to the start, so the
        /// last member is included too.
        /// </summary>
        public void CollectEdgeuses(IwEdgeuse pEdgeuse)
        {
            IwAssert.NotNull(pEdgeuse);
            m_tLoopuseType = IwTopologyType.IwEdgeuse;
            m_pEUorVU = pEdgeuse;
            IwEdgeuse pEU = pEdgeuse;
            int iSafe = 0;
            do
            {
                pEU.m_tEdgeuseType = IwTopologyType.IwLoopuse;
                pEU.m_pSorLU = this;
                if (pEU.m_pCCW == m_pEUorVU)
                    break;

                // Asserts that the CW and CCW links are mutual at every step.
                IwAssert.IsTrue(pEU.m_pCCW.m_pCW == pEU);
                IwAssert.IsTrue(pEU.m_pCW.m_pCCW == pEU);
                pEU = pEU.m_pCCW;
                iSafe++;
                // iSafe catches a ring that never returns to its start; past 100000 steps
                // IwAssert.Fails is called.
                if (iSafe > 100000)
                    IwAssert.Fails();
            } while (true);
        }

        public override void Draw()
        {
            List<IwEdgeuse> aEUs = new List<IwEdgeuse>();
            if (IsVertexLoopuse())
            {
                IwVertexuse pVU = (IwVertexuse)m_pEUorVU;
                IwVertex pV = pVU.Vertex;
                pV.Draw();
                return;
            }
            GetEdgeuses(aEUs);
            for (int i = 0; i < aEUs.Count; i++)
            {
                IwEdgeuse pEU = aEUs[i];
                IwEdge pE = pEU.Edge;
                // Colors are picked in order manifold, lamina, wire, and blue for anything else,
                // so an edge that meets several tests takes the first.
                if (pE.IsManifold())
                    Gfx.Black();
                else if (pE.IsLamina())
                    Gfx.Red();
                else if (pE.IsWire())
                    Gfx.Cyan();
                else
                    Gfx.Blue();
                pEU.Draw();
            }
        }

        //! @private  
        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, in opts);

            // The order here (reference first, then orientation as one byte) must match
            // ReadFields. The type tag and back-pointers are not written.
            writer.WriteReference(m_pEUorVU, ERefType.eSoft);
            writer.Write((byte)m_eLoopOrientation);
        }

        //! @private  
        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, in opts);

            // The reference is resolved later through _setEUorVU; OnInitReferences then rebuilds
            // what was not serialized.
            reader.ReadReference(this, _setEUorVU);
            m_eLoopOrientation = (IwOrientationType)reader.ReadByte();
        }

        //! @private  
        public override SerializationType ObjectType()
        {
            return SerializationType.eLoopuse;
        }

        //! @private  
        public override bool OnInitReferences()
        {
            if (!base.OnInitReferences())
                return (false);
            // If the stored object is neither an edgeuse nor a vertexuse, the type tag is left
            // unchanged and true is still returned.
            switch (m_pEUorVU)
            {
                case IwEdgeuse _:
                    m_tLoopuseType = IwTopologyType.IwEdgeuse;
                    foreach (var pEU in EnumerateEdgeuses())
                    {
                        pEU.m_tEdgeuseType = IwTopologyType.IwLoopuse;
                        pEU.m_pSorLU = this;
                    }
                    break;
                case IwVertexuse pVU:
                    m_tLoopuseType = IwTopologyType.IwVertexuse;
                    pVU.m_tVertexuseType = IwTopologyType.IwLoopuse;
                    pVU.m_pSorLUorEU = this;
                    break;
            }

            return true;
        }

        //! @private
        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            // Creates an empty loopuse that Init fills from the reader.
            IwLoopuse pLoop = new IwLoopuse();
            return pLoop.Init(reader, in opts);
        }      
        /// <summary>
        /// An object that is not an IwTopology leaves m_pEUorVU null.
        /// </summary>
        private static Action<IwObject, IwObject> _setEUorVU = delegate (IwObject loopUse, IwObject obj) { ((IwLoopuse)loopUse).m_pEUorVU = obj as IwTopology; };
    }
}
