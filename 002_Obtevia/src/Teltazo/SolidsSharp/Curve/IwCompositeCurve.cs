using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using OblaVio.MathUtilities;

namespace Teltazo.SolidsSharp.Curve
{
    public partial class IwCompositeCurve : IwCurve
    {
        private int m_lNumSegments; // The number of segments
        private IwCompositeCurveSegment[] m_paSegments; // List of curve segments.
        private bool m_bClosed; // whether curve should be expected to close

        /// <summary>
        /// The Composite Curve is really a sequence of curve segments starting at zero. IwCurve itself requires a
        /// more flexible LSI: The curve may not start at zero when part of a Surface. Accordingly whenever someone
        /// invokes the curve API on the LSI of the Composite we compute this offset and use it to convert incoming
        /// parameters in the LSI to the CompositeCurve LSI. Trimming may render this value to be non-zero.
        /// </summary>
        private double _compositeIntervalOffset = 0;

        /// <summary>
        /// Walks a linked chain of curve items and turns each run of connected items into a composite curve.
        /// </summary>
        /// <param name="pListHead">Head item of the chain. Its successors are consumed and the chain is emptied.</param>
        /// <param name="dTol">Largest gap that still counts as connected.</param>
        /// <param name="rComposites">Receives the composite curves that were built.</param>
        /// <returns>void</returns>
        public static void my_flush_curve(IwCurveItem pListHead, double dTol, bool bMakeCurvesHomogeneous, double dApproximationTolerance, double dSamePointTolerance, double dDistanceToAverage, double dDistanceToExtendTrim, double dDistanceToCreateLine, double dDistanceToCreateBlend, List<IwCompositeCurve> rComposites)
        {
            List<IwCurve> paCurves = new List<IwCurve>();
            List<bool> paSenses = new List<bool>();
            List<double> paGaps = new List<double>();
            IwCurveItem pItem = pListHead;
            double dDistance;
            IwCurveItem pFirstItem = null;

            // The chain is a singly linked list behind a dummy head. Each step moves to the next
            // item, and a run ends at an item whose gap to the next exceeds dTol, which includes
            // the last item, whose gap is assumed to be large.
            while (pItem.m_pNext != null)
            {
                IwCurveItem pNextItem = null;
                bool bFlush = false;
                bool bClosed = false;

                pItem = pItem.m_pNext;
                paCurves.Add(pItem.m_pCurve);
                paSenses.Add(pItem.m_bSense);

                if (paCurves.Count == 1)
                {
                    pFirstItem = pItem;
                };

                if (pItem.m_DistToNext > dTol)
                {
                    bFlush = true;

                    // A run of a single item shorter than dSamePointTolerance is discarded without
                    // producing a composite.
                    if (pFirstItem == pItem)
                    {
                        dDistance = pItem.m_pCurve.ApproximateLength(pItem.m_pCurve.NaturalInterval, 5);

                        if (dDistance < dSamePointTolerance)
                        {
                            paCurves.Clear();
                            paSenses.Clear();
                            paGaps.Clear();
                            continue;
                        };

                        // A single-item run records its gap here, and may record a second one
                        // below, so its gap list can hold two entries for one curve.
                        paGaps.Add(pItem.m_DistToNext);
                    };

                    // The closing gap is compared against the run's first start. When it is within
                    // dTol, the run is closed and the bridge logic below connects the end back to
                    // the first item.
                    if ((dDistance = pItem.m_End.DistanceBetween(pFirstItem.m_Start)) < dTol)
                    {
                        pItem.m_DistToNext = dDistance;
                        bClosed = true;
                        pNextItem = pFirstItem;
                    };
                }
                else
                {
                    pNextItem = pItem.m_pNext;
                };

                // The gap thresholds are tested in order: gaps at or above dSamePointTolerance,
                // dDistanceToAverage and dDistanceToExtendTrim but below dDistanceToCreateLine are
                // bridged by a line; every other gap is recorded as is, one entry per curve.
                if (pItem.m_DistToNext < dSamePointTolerance)
                {
                    paGaps.Add(pItem.m_DistToNext);
                }
                else if (pItem.m_DistToNext >= dDistanceToAverage && pItem.m_DistToNext >= dDistanceToExtendTrim)
                {
                    // pNextItem is null when a run ends open, so this branch expects a run end to
                    // be either closed or to have a gap below this band.
                    if (pItem.m_DistToNext < dDistanceToCreateLine)
                    {
                        // Bridge the gap with a straight line.
                        IwCurve pLine = IwCurve.CreateLineSegment(3, true, pItem.m_End, pNextItem.m_Start);

                        paGaps.Add(0);
                        paCurves.Add(pLine);
                        paSenses.Add(true);
                        paGaps.Add(0);
                    }
                    else
                    {
                        paGaps.Add(pItem.m_DistToNext);
                    };
                }
                else
                {
                    paGaps.Add(pItem.m_DistToNext);
                };

                if (bFlush)
                {
                    IwCompositeCurve pComposite = new IwCompositeCurve(3, paCurves, bClosed, paSenses, paGaps);
                    rComposites.Add(pComposite);

                    paCurves.Clear();
                    paSenses.Clear();
                    paGaps.Clear();
                };
            };

            // The whole list is consumed, so the caller can restart from the same head with an
            // empty chain.
            pListHead.m_pNext = null;
        }

        /// <summary>
        /// Builds composite curves by chaining curves whose ends are close to each other.
        /// </summary>
        /// <param name="crCurves">The curves to chain. Curves shorter than the largest tolerance are removed from the list.</param>
        /// <param name="rComposites">Receives the composite curves that were built.</param>
        /// <param name="dAngularTolerance">If given, curves are only joined where their tangents deviate less than this angle in radians.</param>
        /// <returns>void</returns>
        public static void BuildCompositesFromCurves(List<IwCurve> crCurves, bool bMakeCurvesHomogeneous, double dApproximationTolerance, double dSamePointTolerance, double dDistanceToAverage, double dDistanceToExtendTrim, double dDistanceToCreateLine, double dDistanceToCreateBlend, List<IwCompositeCurve> rComposites, double? dAngularTolerance = null)
        {
            // dTol is the largest of the non-negative tolerances, and is 0 if all are
            // non-positive. Curves shorter than this are removed from the caller's list before
            // chaining.
            double dTol = 0;

            if (dSamePointTolerance > dTol)
            {
                dTol = dSamePointTolerance;
            };

            if (dDistanceToAverage > dTol)
            {
                dTol = dDistanceToAverage;
            };

            if (dDistanceToExtendTrim > dTol)
            {
                dTol = dDistanceToExtendTrim;
            };

            if (dDistanceToCreateLine > dTol)
            {
                dTol = dDistanceToCreateLine;
            };

            if (dDistanceToCreateBlend > dTol)
            {
                dTol = dDistanceToCreateBlend;
            };

            rComposites.Clear();

            crCurves.RemoveAll(curve => curve.ApproximateLength(3) < dTol);

            int lNumCurves = crCurves.Count;

            if (lNumCurves == 0)
            {
                return;
            };

            IwCurveItem[] paItems = new IwCurveItem[lNumCurves];
            IwCurveItem pItem;
            double dDistance;

            for (int i = 0; i < lNumCurves; i++)
            {
                paItems[i] = new IwCurveItem();
                pItem = paItems[i];
                pItem.m_pCurve = crCurves[i];
                crCurves[i].GetEnds(out pItem.m_Start, out pItem.m_End);
            };

            IwCurveItem pListHead = new IwCurveItem();
            IwCurveItem pChainStart;
            IwCurveItem pChainEnd;
            bool bAtChainStart = true;
            bool bReverse = false;

            IwCurveItem.AppendSeg(pListHead, paItems[0]);
            paItems[0].m_bUsed = true;
            pChainStart = pChainEnd = paItems[0];

            bool bDone = false;
            // Each chain grows greedily from its end until nothing lies within dTol, then from its
            // start, and is only then flushed.
            int lPass = 0; // 0 extends the end of the chain, 1 extends its start.

            while (!bDone)
            {
                // Near the largest double, so any real distance beats it. A best distance left
                // above dTol is treated as no match.
                double dBestDistance = 1.7976931348623158e+307;
                IwCurveItem pBestItem = null;

                for (int i = 0; i < lNumCurves; i++)
                {
                    pItem = paItems[i];

                    if (pItem.m_bUsed)
                    {
                        continue;
                    };

                    if (lPass == 0 && pItem == pChainEnd)
                    {
                        continue;
                    };

                    if (lPass == 1 && pItem == pChainStart)
                    {
                        continue;
                    };

                    if (lPass == 0)
                    {
                        // At the chain end, a curve whose start touches is appended as is, and a
                        // curve whose end touches is appended reversed.
                        if ((dDistance = pItem.m_Start.DistanceBetween(pChainEnd.m_End)) < dBestDistance && HasMatchingTangent(pItem, pChainEnd, true, false))
                        {
                            bAtChainStart = false;
                            dBestDistance = dDistance;
                            bReverse = false;
                            pBestItem = pItem;
                        };

                        if ((dDistance = pItem.m_End.DistanceBetween(pChainEnd.m_End)) < dBestDistance && HasMatchingTangent(pItem, pChainEnd, false, false))
                        {
                            bAtChainStart = false;
                            dBestDistance = dDistance;
                            bReverse = true;
                            pBestItem = pItem;
                        };
                    }
                    else
                    {
                        // At the chain start, a curve whose end touches is prepended as is, and a
                        // curve whose start touches is prepended reversed.
                        if ((dDistance = pItem.m_Start.DistanceBetween(pChainStart.m_Start)) < dBestDistance && HasMatchingTangent(pItem, pChainStart, true, true))
                        {
                            bAtChainStart = true;
                            dBestDistance = dDistance;
                            bReverse = true;
                            pBestItem = pItem;
                        };

                        if ((dDistance = pItem.m_End.DistanceBetween(pChainStart.m_Start)) < dBestDistance && HasMatchingTangent(pItem, pChainStart, false, true))
                        {
                            bAtChainStart = true;
                            dBestDistance = dDistance;
                            bReverse = false;
                            pBestItem = pItem;
                        };
                    };
                };

                if (dBestDistance > dTol)
                {
                    pBestItem = null;
                };

                if (pBestItem == null && lPass == 0)
                {
                    lPass = 1;
                }
                else if (pBestItem == null && lPass == 1)
                {
                    my_flush_curve(pListHead, dTol, bMakeCurvesHomogeneous, dApproximationTolerance, dSamePointTolerance, dDistanceToAverage, dDistanceToExtendTrim, dDistanceToCreateLine, dDistanceToCreateBlend, rComposites);

                    // Start a new chain with the first unused curve.
                    for (int i = 0; i < lNumCurves; i++)
                    {
                        IwCurveItem pUnused = paItems[i];

                        if (!pUnused.m_bUsed)
                        {
                            pListHead.m_pNext = pUnused;
                            pUnused.m_bUsed = true;
                            pChainStart = pChainEnd = pUnused;
                            break;
                        };
                    };

                    // Chaining stops once every curve has been used, which is when no unused item
                    // was found to seed the next chain.
                    bDone = pListHead.m_pNext == null;
                    lPass = 0;
                }
                else
                {
                    if (bReverse)
                    {
                        // Reversing swaps the cached ends, so later distance tests use the
                        // oriented start and end.
                        pBestItem.m_bSense = false;
                        IwVector3d vSwap = pBestItem.m_Start;
                        pBestItem.m_Start = pBestItem.m_End;
                        pBestItem.m_End = vSwap;
                    };

                    pBestItem.m_bUsed = true;

                    if (bAtChainStart)
                    {
                        // Prepending puts the item directly after the head. Its gap to the old
                        // chain start is stored on it, because gaps belong to the item before each
                        // joint.
                        pBestItem.m_DistToNext = dBestDistance;
                        IwCurveItem.AppendSeg(pListHead, pBestItem);
                        pChainStart = pBestItem;
                    }
                    else
                    {
                        pChainEnd.m_DistToNext = dBestDistance;
                        IwCurveItem.AppendSeg(pChainEnd, pBestItem);
                        pChainEnd = pBestItem;
                    };
                };
            };

            // Without an angular tolerance every distance match is accepted.
            bool HasMatchingTangent(IwCurveItem item, IwCurveItem otherItem, bool takeStart, bool takeOtherStart)
            {
                if (!dAngularTolerance.HasValue)
                {
                    return true;
                };

                Span<IwVector3d> vTangents = stackalloc IwVector3d[2];

                for (int index = 0; index < 2; index++)
                {
                    IwCurveItem current = index == 0 ? item : otherItem;
                    // The sense flips which end of the underlying curve is meant. The resolved
                    // ends are written back so the same-end test below uses real curve ends.
                    bool bAtStart = !current.m_bSense ^ (index == 0 ? takeStart : takeOtherStart);
                    IwCurve curve = current.m_pCurve;

                    if (index == 0)
                    {
                        takeStart = bAtStart;
                    }
                    else
                    {
                        takeOtherStart = bAtStart;
                    };

                    // Tangents are taken one-sided at each end, from the left at the end and from
                    // the right at the start.
                    curve.Evaluate1st(curve.NaturalInterval.Evaluate(bAtStart ? 0 : 1), !bAtStart, out IwVector3d vPoint, out vTangents[index]);
                };

                double dAngle = vTangents[0].AngleBetweenInRadians(vTangents[1]);
                // Two curves meeting start-to-start or end-to-end have opposite tangents when
                // smooth, so the deviation is measured from pi there and directly otherwise.
                double dDeviation = takeStart == takeOtherStart ? Math.PI - dAngle : dAngle;

                return dDeviation < dAngularTolerance;
            }
        }

        /// <summary>
        /// Instantiates IwCompositeCurve from a list of IwCurves
        /// </summary>
        /// <param name="lDimension">Dimension of the object. 2 or 3.</param>
        /// <param name="crCurves">The curve segments.</param>
        /// <param name="bIsClosed">TRUE means curve ends equal.</param>
        /// <param name="cpSenses">NULL means all true. Otherwise, indicates whether the corresponding curve should be reversed or not.</param>
        /// <param name="cpGaps">NULL pointer means all NO_GAP. Otherwise, describes the minimum continuity class at the start and end of a curve.</param>
        public IwCompositeCurve(byte lDimension, List<IwCurve> crCurves, bool bIsClosed = false, List<bool> cpSenses = null, List<double> cpGaps = null)
            : base(lDimension)
        {
            // Each list is indexed in step with crCurves, so cpSenses and cpGaps must have at
            // least as many entries as there are curves.
            m_bClosed = bIsClosed;
            m_lNumSegments = crCurves.Count;

            m_paSegments = new IwCompositeCurveSegment[m_lNumSegments];
            for (int i = 0; i < m_lNumSegments; ++i)
            {
                // A false sense reverses the caller's curve object in place before it is wrapped.
                // The caller's list therefore changes too.
                if (cpSenses != null && !cpSenses[i])
                {
                    crCurves[i].ReverseParameterization();
                };

                m_paSegments[i] = new IwCompositeCurveSegment(crCurves[i], 0.0, 0.0);
            };

            if (cpGaps != null)
            {
                double dGap;

                // The first segment's start gap is the last segment's end gap when the curve is
                // closed, since the two meet. On an open curve it is a near-maximum value that
                // marks no neighbour.
                if (bIsClosed)
                {
                    dGap = (double)cpGaps[m_lNumSegments - 1];
                }
                else
                {
                    dGap = 1.7976931348623158e+307;
                };

                for (int i = 0; i < m_lNumSegments; ++i)
                {
                    m_paSegments[i].m_dGapStart = dGap;
                    // Each end gap becomes the next segment's start gap, so cpGaps[i] describes
                    // the joint after segment i.
                    m_paSegments[i].m_dGapEnd = dGap = (double)cpGaps[i];
                };
            };
        }

        /// <summary>
        /// Instantiates IwCompositeCurve Object.
        /// </summary>
        /// <param name="crSourceCurve">The source curve.</param>
        public IwCompositeCurve(IwCompositeCurve crSourceCurve)
            : base(crSourceCurve)
        {
            m_bClosed = crSourceCurve.m_bClosed;
            m_lNumSegments = crSourceCurve.m_lNumSegments;

            m_paSegments = new IwCompositeCurveSegment[m_lNumSegments];
            for (int i = 0; i < m_lNumSegments; ++i)
            {
                m_paSegments[i] = new IwCompositeCurveSegment(crSourceCurve.m_paSegments[i]);
            };

            // The offset is copied so a copy of a trimmed curve keeps the same parameter range.
            _compositeIntervalOffset = crSourceCurve._compositeIntervalOffset;
        }

        protected override IwObject CloneImpl(CloneUtils.CloneOpts? opts = null)
        {
            return new IwCompositeCurve(this);
        }

        public override void WriteFields(IwObjectsWriter writer, in SerializationOpts opts)
        {
            base.WriteFields(writer, opts);

            writer.Write(m_bClosed);
            writer.Write(m_lNumSegments);

            for (int i = 0; i < m_lNumSegments; ++i)
            {
                m_paSegments[i].WriteFields(writer, opts);
            };

            // The offset is written only for format version 2 and later. ReadFields mirrors the
            // same condition, so both sides must stay in step.
            if (opts.ObjVersion(SerializationType.eCompositeCurve) >= 2)
            {
                writer.Write(_compositeIntervalOffset);
            }
        }

        public override void ReadFields(IwObjectsReader reader, in SerializationOpts opts)
        {
            base.ReadFields(reader, opts);

            m_bClosed = reader.ReadBoolean();
            m_lNumSegments = reader.ReadInt32();

            m_paSegments = new IwCompositeCurveSegment[m_lNumSegments];
            for (int i = 0; i < m_lNumSegments; ++i)
            {
                m_paSegments[i] = new IwCompositeCurveSegment();
                m_paSegments[i].ReadFields(reader, opts);
            };

            // Older data carries no offset, so it stays 0 and the curve starts at parameter zero.
            if (opts.ObjVersion(SerializationType.eCompositeCurve) >= 2)
            {
                _compositeIntervalOffset = reader.ReadDouble();
            }
        }
        public override SerializationType ObjectType()
        {
            return SerializationType.eCompositeCurve;
        }

        internal IwCompositeCurve()
        {
        }

        public static IwObject Read(IwObjectsReader reader, in SerializationOpts opts)
        {
            return new IwCompositeCurve().Init(reader, opts);
        }

        /// <summary>
        /// Retrieves the curve associated with a given segment.
        /// </summary>
        /// <param name="lSegmentIndex">The zero-based segment index.</param>
        /// <returns>The curve associated with a given segment, or NULL if the segment index is invalid.</returns>
        public IwCompositeCurveSegment GetCurveSegment(int lSegmentIndex)
        {
            // Only the upper bound is checked. A negative index still reaches the array and
            // throws.
            if (lSegmentIndex >= m_lNumSegments)
            {
                IwAssert.Message("Possible Problem");
                return null;
            };

            return m_paSegments[lSegmentIndex];
        }

        /// <summary>
        /// Returns the number of segments in a composite curve.
        /// </summary>
        /// <returns>The number of segments in a composite curve.</returns>
        public int GetNumSegments()
        {
            return m_lNumSegments;
        }

        /// <summary>
        /// Tests if a curve is closed over a given interval.
        /// </summary>
        /// <param name="crInterval">Curve parameter interval over which you what to test closedness.</param>
        /// <returns>
        /// TRUE if the curve closed flag is true.
        /// FALSE otherwise.
        /// </returns>
        public override bool IsClosed(IwExtent1d crInterval)
        {
            return m_bClosed;
        }

        /// <summary>
        /// Returns a NURBS curve that exactly represents a composite curve.
        /// </summary>
        /// <param name="rpCompositeNurb">Outputs the NURBS curve that exactly represents the composite curve.</param>
        /// <returns>void</returns>
        public void MakeCompositeNurb(out IwBSplineCurve rpCompositeNurb)
        {
            using var _sp = ObjectPool.CheckoutList<IwBSplineCurve>(m_lNumSegments, out var pNurbsCurveArray);
            using var _sp2 = ObjectPool.CheckoutList<bool>(m_lNumSegments, out var paOrientationArray);

            for (int i = 0; i < m_lNumSegments; ++i)
            {
                var pNurbsCurve = m_paSegments[i].m_pParentCurve.GetNURBS(true); // Get the NURBS representation for the ith segment of the composite curve.

                pNurbsCurveArray.Add(pNurbsCurve); // Build an array of curves to give to CreateByJoining.
                // Segments were already reversed at construction where needed, so every
                // orientation given to the join is forward.
                paOrientationArray.Add(true); // Build an array of orientations to give to CreateByJoining.
            }

            my_apply_knot_generation(pNurbsCurveArray);
            rpCompositeNurb = IwBSplineCurve.CreateByJoining(pNurbsCurveArray, paOrientationArray); // Create a NURBS curve from an array of curve segments.
        }

        /// <summary>
        /// Determines if a curve is too close to one of the curves in a list of curves.
        /// </summary>
        /// <param name="crBSC">The curve to test against the curves in the list.</param>
        /// <param name="dOffsetDistance">It represents the minimum distance between curves.</param>
        /// <param name="crOrigCurves">The list of curves to test against.</param>
        /// <param name="rbKeepCurve">If TRUE, the curve is not too close to any of the test curves. If FALSE, it is.</param>
        /// <returns>void</returns>
        public static void my_curve_classify(IwCurve crBSC, double dOffsetDistance, double dApproxTol, List<IwBSplineCurve> crOrigCurves, out bool rbKeepCurve)
        {
            double dTol, dClassificationValue;
            IwVector3d vPoint = new();
            List<IwSolution> pSolutionsArray;

            // With a zero offset every curve is kept.
            if (IwMath.IsZero(dOffsetDistance))
            {
                rbKeepCurve = true;
                return;
            };

            // The margin factor shrinks as the approximation tolerance grows relative to the
            // offset: 3 by default, 1.1 above 1%, and 1.02 above 10%. Example: offset 1 with
            // tolerance 0.05 gives 1.1, so the rejection distance is 1 - 0.055 = 0.945.
            dClassificationValue = 3;

            if (dApproxTol > 0.01 * dOffsetDistance)
            {
                dClassificationValue = 1.1;
            }

            if (dApproxTol > 0.1 * dOffsetDistance)
            {
                dClassificationValue = 1.02;
            }

            dTol = dOffsetDistance + 2 * dApproxTol;

            using var _sp = ObjectPool.CheckoutList(4, out pSolutionsArray);

            rbKeepCurve = true;

            for (int i = 0; i < crOrigCurves.Count; i++)
            {
                var pCompare = crOrigCurves[i];

                IwExtent1d rInterval = crBSC.NaturalInterval;

                // Only the points at 10%, 50% and 90% of the curve are probed. A curve is rejected
                // if any probe lies closer than the reduced offset to any original curve.
                crBSC.EvaluatePoint(rInterval.Evaluate(0.1), out vPoint);

                pCompare.GlobalPointSolve(pCompare.NaturalInterval, IwSolverOperationType.Minimize, vPoint, dApproxTol * dClassificationValue, dTol, null, IwSolutionRequestedType.Single, pSolutionsArray);

                if (pSolutionsArray.Count > 0 && pSolutionsArray[0].m_vStart.m_dSolutionValue < (dOffsetDistance - dClassificationValue * dApproxTol))
                {
                    rbKeepCurve = false;
                    return;
                }

                crBSC.EvaluatePoint(rInterval.Evaluate(0.5), out vPoint);

                pCompare.GlobalPointSolve(pCompare.NaturalInterval, IwSolverOperationType.Minimize, vPoint, dApproxTol * dClassificationValue, dTol, null, IwSolutionRequestedType.Single, pSolutionsArray);

                if (pSolutionsArray.Count > 0 && pSolutionsArray[0].m_vStart.m_dSolutionValue < (dOffsetDistance - dClassificationValue * dApproxTol))
                {
                    rbKeepCurve = false;
                    return;
                }

                crBSC.EvaluatePoint(rInterval.Evaluate(0.9), out vPoint);

                pCompare.GlobalPointSolve(pCompare.NaturalInterval, IwSolverOperationType.Minimize, vPoint, dApproxTol * dClassificationValue, dTol, null, IwSolutionRequestedType.Single, pSolutionsArray);

                if (pSolutionsArray.Count > 0 && pSolutionsArray[0].m_vStart.m_dSolutionValue < (dOffsetDistance - dClassificationValue * dApproxTol))
                {
                    rbKeepCurve = false;
                    return;
                }
            };
        }
        /// <summary>
        /// Maps a composite interval to a half-open segment range [lStartSegment, lEndSegment) plus
        /// the local sub-intervals to use on the first and last segments. A null sub-interval means
        /// that end is not cut, so the whole segment is used.
        /// </summary>
        private (int lStartSegment, IwExtent1d? oStartSegmentInterval, int lEndSegment, IwExtent1d? oEndSegmentInterval) ActiveSegments(in IwExtent1d interval)
        {
            int? peakSegmentFrom = null;
            IwExtent1d? fromSegmentInterval = null;

            // The start bound looks up its segment without fromLeft, so a start on a joint selects
            // the following segment and no zero-length piece is produced.
            if (GetSegmentByParam(interval.Min) is (IwCurve fromSegment, double fromPeakLocal, var segmentFrom) peakFromResult)
            {
                peakSegmentFrom = segmentFrom;
                fromSegmentInterval = new(fromPeakLocal, fromSegment.NaturalInterval.Max);
            }

            int? peakSegmentTo = null;
            IwExtent1d? toSegmentInterval = null;
            // The end bound uses fromLeft, so an end on a joint stays in the segment that ends
            // there.
            if (GetSegmentByParam(interval.Max, true) is (IwCurve toSegment, double toPeakLocal, var segmentTo))
            {
                peakSegmentTo = segmentTo;
                toSegmentInterval = new(toSegment.NaturalInterval.Min, toPeakLocal);
                // When both bounds fall in one segment, its start sub-interval ends at the end bound.
                if (segmentTo == peakSegmentFrom)
                    fromSegmentInterval = new(fromSegmentInterval.Value.Min, toPeakLocal);
            }

            int fromIndex = peakSegmentFrom ?? 0;
            // The end index is exclusive, hence the +1. If the end cannot be resolved, the range
            // runs to the last segment.
            int toIndex = (peakSegmentTo ?? (m_lNumSegments - 1)) + 1;

            return (fromIndex, fromSegmentInterval, toIndex, toSegmentInterval);
        }

        public override IwExtent3d? CalculateBoundingBox(in IwExtent1d interval, bool tightBBox = false)
        {
            (int startSegment, IwExtent1d? startSegmentInterval, int endSegment, IwExtent1d? endSegmentInterval) segmentRangeResult = ActiveSegments(interval);

            IwExtent3dBuilder bBoxBuilder = new ();
            for (int index = segmentRangeResult.startSegment; index < segmentRangeResult.endSegment; index++)
            {
                IwExtent3d? curveBBox;
                // When the range is one segment, its start sub-interval already ends at the end
                // bound.
                if (index == segmentRangeResult.startSegment && segmentRangeResult.startSegmentInterval is IwExtent1d startInter)
                {
                    curveBBox = m_paSegments[index].m_pParentCurve.CalculateBoundingBox(startInter, tightBBox: tightBBox);
                    bBoxBuilder.AddExtent(curveBBox);
                    continue;
                }

                // This branch is reached only when the last segment differs from the first, or
                // when the first had no start sub-interval.
                if (index + 1 == segmentRangeResult.endSegment && segmentRangeResult.endSegmentInterval is IwExtent1d endInter)
                {
                    curveBBox = m_paSegments[index].m_pParentCurve.CalculateBoundingBox(endInter, tightBBox: tightBBox);
                    bBoxBuilder.AddExtent(curveBBox);
                    continue;
                }

                curveBBox = m_paSegments[index].m_pParentCurve.CalculateBoundingBox(tightBBox: tightBBox);
                bBoxBuilder.AddExtent(curveBBox);
            }


            return bBoxBuilder.ToExtent();
        }

        public override void GetKnots(List<double> knots)
        {
            knots.Clear();
            // Knots are reported in composite parameters. The first knot is the offset, and each
            // segment's first knot is skipped because it equals the previous segment's last knot
            // after the shift.
            double runningIntervalStart = _compositeIntervalOffset;

            using var _sp = ObjectPool.CheckoutList<double>(10, out var otherKnots);

            knots.Add(_compositeIntervalOffset);
            for (int i = 0; i < m_lNumSegments; ++i)
            {
                otherKnots.Clear();
                m_paSegments[i].m_pParentCurve.GetKnots(otherKnots);

                IwExtent1d componentInterval = m_paSegments[i].m_pParentCurve.NaturalInterval;
                double componentStart = componentInterval.Min;

                for (int index = 0; index < otherKnots.Count; index++)
                {
                    // Convert params from the coordinate of the individual curve to the Composite Curve coordinate
                    otherKnots[index] = runningIntervalStart + otherKnots[index] - componentStart;
                }

                runningIntervalStart += componentInterval.Length;

                // Skip(1) assumes each segment reports its start knot first. Example: segments
                // [0,2] with knots 0,1,2 and [5,8] with knots 5,8 give 0,1,2,5.
                knots.AddRange(otherKnots.Skip(1));
            }
        }

        public override void Tessellate(IwExtent1d interval, double chordHeightTolerance, double angleToleranceDeg, int minimumNumberOfSegments, List<double> parameters, List<IwVector3d> points)
        {
            parameters.Clear();
            points.Clear();
            using var _sp = ObjectPool.CheckoutList<double>(minimumNumberOfSegments, out var otherParams);
            using var _sp2 = ObjectPool.CheckoutList(minimumNumberOfSegments, out List<IwVector3d> otherPoints);

            var active = ActiveSegments(interval);

            double runningIntervalStart = _compositeIntervalOffset;
            // Sums the lengths of the skipped leading segments so local parameters convert into
            // composite parameters consistently with GetSegmentByParam.
            for (int i = 0; i < active.lStartSegment; i++)
            {
                runningIntervalStart += m_paSegments[i].m_pParentCurve.NaturalInterval.Length;
            };

            for (int i = active.lStartSegment; i < active.lEndSegment; ++i)
            {
                IwExtent1d componentInterval = m_paSegments[i].m_pParentCurve.NaturalInterval;

                // Same start-before-end precedence as in CalculateBoundingBox; a single-segment
                // range is tessellated from the start bound to the end bound.
                if (i == active.lStartSegment && active.oStartSegmentInterval is IwExtent1d oStart)
                {
                    componentInterval = oStart;
                }
                else if (i + 1 == active.lEndSegment && active.oEndSegmentInterval is IwExtent1d oEnd)
                {
                    componentInterval = oEnd;
                }

                m_paSegments[i].m_pParentCurve.Tessellate(componentInterval, chordHeightTolerance, angleToleranceDeg, minimumNumberOfSegments, otherParams, otherPoints);

                IwExtent1d originalComponentInterval = m_paSegments[i].m_pParentCurve.NaturalInterval;
                double componentStart = originalComponentInterval.Min;

                for (int index = 0; index < otherParams.Count; index++)
                {
                    // Shifts by the segment's natural start, not by the trimmed sub-interval
                    // start, because local parameters remain in the segment's own natural
                    // coordinates.
                    otherParams[index] = runningIntervalStart + otherParams[index] - componentStart;
                }

                if (i == active.lStartSegment)
                {
                    parameters.AddRange(otherParams);
                    points.AddRange(otherPoints);
                }
                else
                {
                    // Each later segment's first sample repeats the previous segment's last one at
                    // the shared joint, so it is dropped to keep parameters strictly ascending.
                    parameters.AddRange(otherParams.Skip(1));
                    points.AddRange(otherPoints.Skip(1));
                }

                // Advances by the full natural length even when only a sub-interval was
                // tessellated, so the next segment's offset stays correct.
                runningIntervalStart += originalComponentInterval.Length;
            }
        }

        public override void SubdivideToTolerances(IwExtent1d interval, double angleToleranceDeg,
            double chordHeightTolerance, double max3DDistance,
            int minimumNumberOfSegments, double offAxisTolerance, double minimumParametricRatio,
            List<IwExtent1d> splits, List<double> optMaxTurningAngles, List<double> optMaxChordHeights,
            List<double> optMaxLengths)
        {
            splits.Clear();
            optMaxTurningAngles?.Clear();
            optMaxChordHeights?.Clear();
            optMaxLengths?.Clear();
            using var _sp = ObjectPool.CheckoutList<IwExtent1d>(minimumNumberOfSegments, out var otherSplits);
            using var _sp2 = ObjectPool.CheckoutList<double>(minimumNumberOfSegments, out var otherTurningAngles);
            using var _sp3 = ObjectPool.CheckoutList<double>(minimumNumberOfSegments, out var otherChordHeights);
            using var _sp4 = ObjectPool.CheckoutList<double>(minimumNumberOfSegments, out var otherLengths);

            var active = ActiveSegments(interval);

            double runningIntervalStart = _compositeIntervalOffset;
            // Same skipped-segment offset as in Tessellate. Split extents are converted the same
            // way, but every split is kept because extents do not share a duplicate sample.
            for (int i = 0; i < active.lStartSegment; i++)
            {
                runningIntervalStart += m_paSegments[i].m_pParentCurve.NaturalInterval.Length;
            };

            for (int i = active.lStartSegment; i < active.lEndSegment; ++i)
            {
                IwExtent1d componentInterval = m_paSegments[i].m_pParentCurve.NaturalInterval;

                if (i == active.lStartSegment && active.oStartSegmentInterval is IwExtent1d oStart)
                {
                    componentInterval = oStart;
                }
                else if (i + 1 == active.lEndSegment && active.oEndSegmentInterval is IwExtent1d oEnd)
                {
                    componentInterval = oEnd;
                }

                m_paSegments[i].m_pParentCurve.SubdivideToTolerances(
                    componentInterval,
                    angleToleranceDeg,
                    chordHeightTolerance,
                    max3DDistance,
                    minimumNumberOfSegments,
                    offAxisTolerance,
                    minimumParametricRatio,
                    otherSplits,
                    otherTurningAngles,
                    otherChordHeights,
                    otherLengths);
                
                IwExtent1d originalComponentInterval = m_paSegments[i].m_pParentCurve.NaturalInterval;
                double componentStart = originalComponentInterval.Min;

                for (int index = 0; index < otherSplits.Count; index++)
                {
                    otherSplits[index] = new IwExtent1d(
                        runningIntervalStart + otherSplits[index].Min - componentStart,
                        runningIntervalStart + otherSplits[index].Max - componentStart);
                }

                splits.AddRange(otherSplits);

                optMaxTurningAngles?.AddRange(otherTurningAngles);
                optMaxChordHeights?.AddRange(otherChordHeights);
                optMaxLengths?.AddRange(otherLengths);

                runningIntervalStart += m_paSegments[i].m_pParentCurve.NaturalInterval.Length;
            }
        }

        /// <summary>
        /// Creates a data structure that contains all sides of a closed area of a set of curves that, if offset and can be trimmed properly, provides loops that can fill in offsets of bounded areas.
        /// </summary>
        /// <param name="d3DApproximationTol">The 3D approximation tolerance.</param>
        /// <param name="crOffsetPlaneNormal">A vector that is normal to the offset plane in which offsets are created.</param>
        /// <param name="eOffsetCornerType">Corner type of the offset.</param>
        /// <param name="eOffsetDirection">Direction the curve is offset.</param>
        /// <param name="bTrimResults">TRUE means curves will be returned in a series of NURBS curves. FALSE means that a series of composite curves will instead be returned.</param>
        /// <param name="dOffsetDistance">The distance from the curve by which to offset the curve.</param>
        /// <param name="rTrimmedOffsets">The array of newly created offsets. NOTE: You must destroy the curves referenced.</param>
        /// <returns>void</returns>
        public void CreateTrimmedOffsets(double d3DApproximationTol, IwVector3d crOffsetPlaneNormal,
           IwOffsetCornerType eOffsetCornerType, IwOffsetDirectionType eOffsetDirection, bool bTrimResults,
           double dOffsetDistance, List<IwBSplineCurve> rTrimmedOffsets)
        {
            rTrimmedOffsets.Clear();
            // This curve is handed to the multi-curve path as a single chain. The direction codes
            // are 1 for the left side, 2 for the right side, and 3 otherwise.
            List<IwCompositeCurve> paCurveChains = new List<IwCompositeCurve>(){this};
            List<int> paOffsetDirections = new List<int>();

            if (eOffsetDirection == IwOffsetDirectionType.LeftHandSide)
                paOffsetDirections.Add(1);
            else if (eOffsetDirection == IwOffsetDirectionType.RightHandSide)
                paOffsetDirections.Add(2);
            else
                paOffsetDirections.Add(3);

            CreateOffsetsOfManyCurves(paCurveChains, paOffsetDirections, d3DApproximationTol, crOffsetPlaneNormal, eOffsetCornerType, bTrimResults, dOffsetDistance, rTrimmedOffsets);
        }

        /// <summary>
        /// Takes a list of curves and forms a closed bounded working cell.
        /// </summary>
        /// <param name="crOffsets">List of curves that represent an offset portion of a total number of curves.</param>
        /// <param name="dOffsetDistance">The distance from the curve by which to offset the curve.</param>
        /// <param name="d3DApproximationTol">The 3D approximation tolerance.</param>
        /// <param name="crTotalOriginalCurves">The original curve.</param>
        /// <param name="rTrimmedOffsets">Contains the newly trimmed offset. NOTE: You must destroy the curves referenced.</param>
        /// <returns>void</returns>
        public static void IntersectAndTrimOffsets(List<IwBSplineCurve> crOffsets, double dOffsetDistance, double d3DApproximationTol, List<IwBSplineCurve> crTotalOriginalCurves, List<IwBSplineCurve> rTrimmedOffsets)
        {
            List<IwBSplineCurve> paCurves = new List<IwBSplineCurve>();
            List<double> dpParams = new List<double>();

            using var _sp = ObjectPool.CheckoutList<IwSolution>(4, out var paSolutionsArray);

            for (int j = 0; j < crOffsets.Count; j++)
            {
                var pCurve = crOffsets[j];

                IwExtent1d originalParamExtent = pCurve.NaturalInterval;

                dpParams.Clear();

                dpParams.Add(originalParamExtent.Min);
                dpParams.Add(originalParamExtent.Max);

                for (int i = 0; i < crOffsets.Count; i++)
                {
                    var pNeighbor = crOffsets[i];

                    // Each piece is also intersected with itself, so self-intersections add both
                    // parameters of every crossing to the split list.
                    pCurve.GlobalCurveIntersect(pCurve.NaturalInterval, pNeighbor, pNeighbor.NaturalInterval, d3DApproximationTol / 1000, paSolutionsArray);

                    for (int k = 0; k < paSolutionsArray.Count; k++)
                    {
                        var oSolution = paSolutionsArray[k];

                        double dParam = oSolution.m_vStart[0];

                        Misc.InsertIntoSortedArray(dpParams, dParam);

                        if (pNeighbor == pCurve)
                        {
                            dParam = oSolution.m_vStart[1];

                            Misc.InsertIntoSortedArray(dpParams, dParam);
                        }

                        if (oSolution.m_eSolutionType == IwSolutionType.RangeOfValues)
                        {
                            dParam = oSolution.m_vEnd[0];
                            Misc.InsertIntoSortedArray(dpParams, dParam);

                            if (pNeighbor == pCurve)
                            {
                                dParam = oSolution.m_vEnd[1];
                                Misc.InsertIntoSortedArray(dpParams, dParam);
                            };
                        };
                    };
                };

                for (int k = 1; k < dpParams.Count; k++)
                {
                    double dParam = dpParams[k - 1];
                    double dNextParam = dpParams[k];

                    // Split parameters closer than 1e-5 are treated as one, and pieces shorter
                    // than a hundredth of the tolerance are released.
                    if ((dNextParam - dParam) < 1e-5)
                    {
                        continue;
                    };

                    IwExtent1d oSpan = new IwExtent1d(dParam, dNextParam);

                    var pParamPiece = new IwBSplineCurve(pCurve);

                    pParamPiece.Trim(ref oSpan);

                    if (pParamPiece.ApproximateLength(oSpan, 5) < d3DApproximationTol / 100.0)
                    {
                        pParamPiece.Unlink();

                        continue;
                    };

                    paCurves.Add(pParamPiece);
                };
            };

            // Create List of classified offsets.
            var pClassifiedCurves = new List<IwBSplineCurve>();

            for (int i = 0; i < paCurves.Count; i++)
            {
                var pTestCurve = paCurves[i];

                // Pieces shorter than twice the tolerance are dropped before the distance test.
                if (pTestCurve.ApproximateLength(pTestCurve.NaturalInterval, 10) < d3DApproximationTol * 2)
                {
                    continue;
                };

                my_curve_classify(pTestCurve, dOffsetDistance, d3DApproximationTol, crTotalOriginalCurves, out bool bSelect);

                if (bSelect)
                {
                    var newCurve = new IwBSplineCurve(pTestCurve);
                    pClassifiedCurves.Add(newCurve);
                }
            };

            rTrimmedOffsets.AddRange(pClassifiedCurves);
        }

        /// <summary>
        /// Transforms the given curve using the transformation and scalars given.
        /// </summary>
        /// <param name="crRotateNMove">The position and orientation of the transformation.</param>
        /// <param name="cpOptScale">The scale of the transformation in x, y, and z.</param>
        /// <returns>void</returns>
        public override void Transform(IwAxis2Placement crRotateNMove, IwVector3d? cpOptScale)
        {
            for (int i = 0; i < m_lNumSegments; ++i)
            {
                m_paSegments[i].m_pParentCurve.Transform(crRotateNMove, cpOptScale);
            }
        }

        /// <summary>
        /// A getter for the natural interval of this curve
        /// </summary>
        public override IwExtent1d NaturalInterval
        {
            // The length is the sum of the segment lengths, regardless of how each segment is
            // parameterized. With no segments the interval degenerates to the single point at the
            // offset.
            get
            {
                double maxParam = 0;

                foreach (IwCompositeCurveSegment seg in m_paSegments)
                {
                    maxParam += seg.m_pParentCurve.NaturalInterval.Length;
                }

                return new IwExtent1d(_compositeIntervalOffset, maxParam + _compositeIntervalOffset);
            }
        }

        /// <summary>
        /// The composite of the segments' mirror images, with the same gaps, closedness and
        /// parameter offset.
        /// </summary>
        public override IwCurve CreateMirrorCurve(in IwAxis2Placement mirrorPlane)
        {
            var mirrored = new IwCompositeCurve(this);
            for (int i = 0; i < m_lNumSegments; ++i)
                mirrored.m_paSegments[i].m_pParentCurve = m_paSegments[i].m_pParentCurve.CreateMirrorCurve(mirrorPlane);
            return mirrored;
        }

        private (IwCurve component, double peakLocalParam, int index)? GetSegmentByParam(double param, bool fromLeft = false)
        {
            // A negative parameter is rejected before the offset is considered, so a curve whose
            // offset is negative cannot be addressed below zero.
            if (DoubleCompare.Negative(param) || m_lNumSegments == 0)
            {
                return null;
            }

            // The exact start and end are resolved directly, so rounding in the running sum below
            // cannot push them into the wrong segment or past the last one.
            if (DoubleCompare.Equal(param, _compositeIntervalOffset))
            {
                IwExtent1d curveParamInterval = m_paSegments[0].m_pParentCurve.NaturalInterval;
                return (m_paSegments[0].m_pParentCurve, curveParamInterval.Min, 0);
            }

            if (DoubleCompare.Equal(param, NaturalInterval.Max))
            {
                IwCompositeCurveSegment[] segments = m_paSegments;
                IwExtent1d curveParamInterval = segments[segments.Length - 1].m_pParentCurve.NaturalInterval;
                return (segments[segments.Length - 1].m_pParentCurve, curveParamInterval.Max, m_paSegments.Length - 1);
            }


            // Running bounds in composite parameters: pastEdgeComponentEnd is where segment i
            // starts and componentEnd where it ends. Segments are laid end to end, each taking its
            // own natural interval length, starting at _compositeIntervalOffset.
            double pastEdgeComponentEnd = _compositeIntervalOffset;
            double componentEnd = _compositeIntervalOffset;

            for (int i = 0; i < m_lNumSegments; ++i)
            {
                IwCompositeCurveSegment seg = m_paSegments[i];
                IwExtent1d componentInterval = seg.m_pParentCurve.NaturalInterval;
                componentEnd += componentInterval.Length;

                // With fromLeft a parameter that falls exactly on a joint belongs to the segment
                // that ends there, otherwise to the one that starts there. Example: segments of
                // length 2 and 3 with offset 0 map 2.0 to the end of segment 0 when fromLeft is
                // set and to the start of segment 1 when it is not.
                if (fromLeft ? param <= componentEnd : param < componentEnd)
                {
                    // Converts to the segment's own parameter. Example: offset 0, segment 0 on
                    // [0,2], segment 1 on [5,8], param 3.5 gives 5 + 3.5 - 2 = 6.5 on segment 1.
                    return (seg.m_pParentCurve, componentInterval.Min + param - pastEdgeComponentEnd, i);
                }

                pastEdgeComponentEnd = componentEnd;
            }

            // Reached only when param lies beyond the summed lengths. Callers then fall back to
            // the first or last segment, or Evaluate leaves the output untouched.
            return null;
        }

        public override void Evaluate(double parameter, int numDerivatives, bool fromLeft, Span<IwVector3d> pointAndDerivatives)
        {
            if (GetSegmentByParam(parameter, fromLeft) is not (IwCurve curve, double localParam, _))
            {
                return;
            }

            curve.Evaluate(localParam, numDerivatives, fromLeft, pointAndDerivatives);
        }

        /// <summary>
        /// Returns a NURBS representation of the curve, over the composite interval as in PooledGetNURBS.
        /// </summary>
        /// <param name="bAnalytic">TRUE: Computed exactly with no error. FALSE: Approximated from the control polygon/Bezier segments.</param>
        /// <returns>The NURBS representation of the curve.</returns>
        public override IwBSplineCurve GetNURBS(bool bAnalytic)
        {
            this.MakeCompositeNurb(out var newNURBS);
            newNURBS?.EditParameterization(NaturalInterval);

            return newNURBS;
        }

        /// <summary>
        /// Reverses the direction: the segments are taken in the opposite order, each reversed,
        /// their start and end gaps exchanged; the composite keeps its interval, so rNewInterval
        /// is the mirror image of crOldInterval in it (t becomes a + b - t).
        /// </summary>
        public override void ReverseParameterization(IwExtent1d crOldInterval, ref IwExtent1d rNewInterval)
        {
            IwExtent1d whole = NaturalInterval;
            var reversed = new IwCompositeCurveSegment[m_lNumSegments];
            for (int i = 0; i < m_lNumSegments; ++i)
            {
                IwCompositeCurveSegment segment = m_paSegments[m_lNumSegments - 1 - i];
                segment.m_pParentCurve.ReverseParameterization();
                (segment.m_dGapStart, segment.m_dGapEnd) = (segment.m_dGapEnd, segment.m_dGapStart);
                reversed[i] = segment;
            }
            m_paSegments = reversed;
            double sum = whole.Min + whole.Max;
            rNewInterval = new IwExtent1d(sum - crOldInterval.Max, sum - crOldInterval.Min);
        }

        /// <summary>Moves the start point of the first segment or the end point of the last.</summary>
        public override bool EditEndPoint(IwVector3d newEndPoint, bool editStartPoint, double? optWeight, double tol = 1e-10)
        {
            if (m_lNumSegments == 0)
                return false;
            IwCurve curve = editStartPoint ? m_paSegments[0].m_pParentCurve : m_paSegments[m_lNumSegments - 1].m_pParentCurve;
            return curve.EditEndPoint(newEndPoint, editStartPoint, optWeight, tol);
        }

        /// <summary>
        /// Maps the composite interval linearly onto the new one: every segment keeps its start
        /// parameter and gets its length times the ratio of the new length to the old, and the
        /// offset becomes the new start.
        /// </summary>
        public override void EditParameterization(IwExtent1d crNewParameterization)
        {
            IwExtent1d whole = NaturalInterval;
            if (!(whole.Length > 0.0))
                return;
            double ratio = crNewParameterization.Length / whole.Length;
            if (ratio != 1.0)
            {
                for (int i = 0; i < m_lNumSegments; ++i)
                {
                    IwCurve curve = m_paSegments[i].m_pParentCurve;
                    IwExtent1d interval = curve.NaturalInterval;
                    curve.EditParameterization(new IwExtent1d(interval.Min, interval.Min + interval.Length * ratio));
                }
            }
            _compositeIntervalOffset = crNewParameterization.Min;
        }

        public override void Trim(ref IwExtent1d trimInterval)
        {
            IwExtent1d interval = NaturalInterval;

            // A trim that covers the whole curve changes nothing, including the offset.
            if (interval.IsContainedBy(trimInterval))
            {
                return;
            }

            int? peakSegmentFrom = null;
            IwExtent1d? fromSegmentInterval = null;

            // A start before the curve's start cuts nothing, so the curve's start is kept.
            double start = Math.Max(trimInterval.Min, interval.Min);
            if (GetSegmentByParam(start) is (IwCurve fromSegment, double fromPeakLocal, var segmentFrom))
            {
                peakSegmentFrom = segmentFrom;
                fromSegmentInterval = new(fromPeakLocal, fromSegment.NaturalInterval.Max);
            }

            int? peakSegmentTo = null;
            IwExtent1d? toSegmentInterval = null;
            if (GetSegmentByParam(trimInterval.Max, true) is (IwCurve toSegment, double toPeakLocal, var segmentTo))
            {
                peakSegmentTo = segmentTo;
                // When both bounds fall in one segment, the end trim keeps the start trim's start.
                toSegmentInterval = new(segmentTo == peakSegmentFrom ? fromSegmentInterval.Value.Min : toSegment.NaturalInterval.Min, toPeakLocal);
            }

            int fromIndex = peakSegmentFrom ?? 0;
            int toIndex = (peakSegmentTo ?? (m_lNumSegments - 1)) + 1;

            // Segments outside the trim are dropped first, so index 0 and m_lNumSegments - 1 below
            // refer to the new first and last segments.
            m_lNumSegments = toIndex - fromIndex;
            m_paSegments = m_paSegments.Skip(fromIndex).Take(m_lNumSegments).ToArray();

            // The start and end trims are applied to the shared segment curve objects in place.
            // When both bounds fall in one segment, both trims are applied to it in turn, and the
            // end trim starts where the start trim cut.
            if (fromSegmentInterval is IwExtent1d startInter)
            {
                m_paSegments[0].m_pParentCurve.Trim(ref startInter);
            }

            if (toSegmentInterval is IwExtent1d endInter)
            {
                m_paSegments[m_lNumSegments - 1].m_pParentCurve.Trim(ref endInter);
            }

            // After trimming the curve starts at the requested parameter, or at its old start when
            // the request begins before it, so callers keep the same parameters for unchanged
            // points. The caller's interval is replaced with the resulting natural interval.
            _compositeIntervalOffset = start;
            trimInterval = NaturalInterval;
        }

        /// <summary>
        /// The composite of the segments' projections, with the same gaps, closedness and
        /// parameter offset.
        /// </summary>
        public override void CreatePlaneProjection(IwProjectionType eProjectionType, IwVector3d rProjectionPlanePoint,
                         IwVector3d rProjectionPlaneNormal, IwVector3d rProjDirOrCenterOfProj, out IwCurve rpProjectedCurve)
        {
            var projected = new IwCompositeCurve(this);
            for (int i = 0; i < m_lNumSegments; ++i)
            {
                m_paSegments[i].m_pParentCurve.CreatePlaneProjection(eProjectionType, rProjectionPlanePoint, rProjectionPlaneNormal,
                    rProjDirOrCenterOfProj, out IwCurve segment);
                projected.m_paSegments[i].m_pParentCurve = segment;
            }
            rpProjectedCurve = projected;
        }

        public override ManagedObjectPool.Checkout PooledCopy(out IwCurve copy)
        {
            var manager = ObjectPool.CheckoutObject<IwCompositeCurve>();
            IwCompositeCurve result = null;

            if (manager.Object == null)
            {
                manager.Object = result = new ();
            }
            else
            {
                result = manager.Get<IwCompositeCurve>();
            }

            // Reinitializes the base state of a pooled instance before the fields are overwritten.
            result.PooledInit(m_lDim);

            result.m_lNumSegments = m_lNumSegments;
            result.m_bClosed = m_bClosed;
            result._compositeIntervalOffset = _compositeIntervalOffset;

            // A pooled instance's segment array is reused only when its length matches. Each slot
            // is still refilled with a new segment copy so nothing from a previous use is kept.
            if (result.m_paSegments == null || result.m_paSegments.Length != m_lNumSegments)
            {
                result.m_paSegments = new IwCompositeCurveSegment[m_lNumSegments];
            }
            
            for (int i = 0; i < m_lNumSegments; i++)
            {
                result.m_paSegments[i] = new (m_paSegments[i]);
            }

            copy = result;
            return manager;
        }

        public override ManagedObjectPool.Checkout PooledGetNURBS(bool bAnalytic, out IwBSplineCurve spline)
        {
            using var spline1 = ObjectPool.CheckoutList(m_lNumSegments, out List<bool> paOrientationArray);
            using var splines = ObjectPool.CheckoutList<IwBSplineCurve>(m_lNumSegments, out var pNurbsCurveArray);

            using var _sp2 = ObjectPool.CheckoutList(m_lNumSegments, out List<ManagedObjectPool.Checkout> children);

            for (int i = 0; i < m_lNumSegments; ++i)
            {
                var pNurbsCurve = m_paSegments[i].m_pParentCurve.PooledGetNURBS(bAnalytic, out var other); // Get the NURBS representation for the ith segment of the composite curve.

                pNurbsCurveArray.Add(other); // Build an array of curves to give to CreateByJoining.
                paOrientationArray.Add(true); // Build an array of orientations to give to CreateByJoining.

                // The per-segment checkouts are kept alive until the join has consumed the spline
                // they own, and are released when children is disposed.
                children.Add(pNurbsCurve);
            }

            var result = IwBSplineCurve.PooledCreateByJoining(pNurbsCurveArray, paOrientationArray, out spline); // Create a NURBS curve from an array of curve segments.
            // The joined spline is given the composite interval, so its parameters match this
            // curve, including a nonzero offset after a trim.
            spline.EditParameterization(NaturalInterval);

            return result;
        }
    }
}
