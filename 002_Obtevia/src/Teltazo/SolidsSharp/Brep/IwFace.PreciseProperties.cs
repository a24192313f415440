using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwFace
    {
        /// <summary>
        /// Number of surface integrals <see cref="IntegrateProperties"/> returns: [0] area,
        /// [1] volume 1/3 ∫ p·n dA, [2..4] first moments ∫x, ∫y, ∫z dV, [5..7] second moments
        /// ∫x², ∫y², ∫z² dV, [8..10] products ∫xy, ∫yz, ∫zx dV, all with p relative to the origin
        /// and the volume terms taken with the surface normal (divergence theorem), so a closed
        /// set of outward oriented faces sums to the enclosed volume's integrals.
        /// </summary>
        internal const int PropertyCount = 11;

        private static readonly double[] s_adGaussNodes =
        {
            -0.9602898564975363, -0.7966664774136267, -0.5255324099163290, -0.1834346424956498,
            0.1834346424956498, 0.5255324099163290, 0.7966664774136267, 0.9602898564975363
        };

        private static readonly double[] s_adGaussWeights =
        {
            0.1012285362903763, 0.2223810344533745, 0.3137066458778873, 0.3626837833783620,
            0.3626837833783620, 0.3137066458778873, 0.2223810344533745, 0.1012285362903763
        };

        /// <summary>
        /// Area, volume of the cone to the origin and the moments of the face (see
        /// <see cref="PropertyCount"/>) with the normal of the faceuse of orientation
        /// eOrientation, to the relative accuracy asked; dReferenceArea (e.g. the squared box
        /// diagonal) keeps the accuracy test meaningful for faces of tiny area. A face thickness
        /// above zero makes the volume area times thickness. rMoments gets the second moments and
        /// the products.
        /// </summary>
        public void ComputePreciseProperties(IwOrientationType eOrientation, double dRelativeAccuracy,
            IwVector3d crOriginOfComputation, double dReferenceArea, double dFaceThickness, out double rdArea,
            out double rdVolume, List<IwVector3d> rMoments)
        {
            Span<double> aSums = stackalloc double[PropertyCount];
            IntegrateProperties(crOriginOfComputation, dRelativeAccuracy, aSums, dReferenceArea);
            double dSign = eOrientation == IwOrientationType.OppositeOrientation ? -1.0 : 1.0;
            rdArea = aSums[0];
            rdVolume = dFaceThickness > 0.0 ? rdArea * dFaceThickness : dSign * aSums[1];
            if (rMoments == null)
                return;
            rMoments.Clear();
            rMoments.Add(new IwVector3d(aSums[5], aSums[6], aSums[7]) * dSign);
            rMoments.Add(new IwVector3d(aSums[8], aSums[9], aSums[10]) * dSign);
        }

        /// <summary>
        /// The surface integrals of the trimmed face (see <see cref="PropertyCount"/>). The
        /// integral over the trimmed UV region is turned into integrals along the trim loops
        /// (Green's theorem: ∬ f du dv = -∮ G du with G(u,v) = ∫ f(u,t) dt from the bottom of the
        /// domain, or ∮ F dv with F integrated along u when loops run around a period in v), each
        /// evaluated on the exact surface and trim curves by composite Gauss-Legendre rules that
        /// are refined until area and volume agree to the relative accuracy.
        /// </summary>
        internal void IntegrateProperties(IwVector3d crOrigin, double dRelativeAccuracy, Span<double> rSums,
            double dReferenceArea = 0.0)
        {
            var aLoops = my_collect_trim_loops();
            Span<double> aPrevious = stackalloc double[PropertyCount];
            double dAccuracy = Math.Max(dRelativeAccuracy, 1e-12);
            for (int lLevel = 0; lLevel < 5; lLevel++)
            {
                rSums.Clear();
                my_integrate_level(aLoops, crOrigin, 1 << lLevel, rSums);
                if (lLevel > 0)
                {
                    double dArea = Math.Abs(rSums[0]) + dReferenceArea * dAccuracy;
                    double dScale = Math.Abs(rSums[1]) + dArea * Math.Sqrt(dArea);
                    if (Math.Abs(rSums[0] - aPrevious[0]) <= dAccuracy * dArea &&
                        Math.Abs(rSums[1] - aPrevious[1]) <= dAccuracy * dScale)
                        return;
                }
                rSums.CopyTo(aPrevious);
            }
        }

        /// <summary>One edgeuse of a trim loop, traversed along the loop from t0 to t1, with the
        /// whole periods its UV points are shifted by to continue the previous edgeuse; or, with
        /// no curve, the straight UV segment from m_vShift to m_vTo (t from 0 to 1) that joins
        /// two edgeuses meeting in 3D only (along a pole of the surface).</summary>
        private struct TrimPiece
        {
            public IwCurve m_pUVCurve;
            public double m_dT0, m_dT1;
            public IwVector2d m_vShift;
            public IwVector2d m_vTo;
            public bool m_bIsLine;
        }

        private static TrimPiece my_join_piece(IwVector2d vFrom, IwVector2d vTo) =>
            new TrimPiece { m_dT0 = 0.0, m_dT1 = 1.0, m_vShift = vFrom, m_vTo = vTo, m_bIsLine = true };

        private sealed class TrimLoop
        {
            public List<TrimPiece> m_aPieces = new List<TrimPiece>();
            public bool m_bOuter;
            public IwVector2d m_vDisplacement;
        }

        private List<TrimLoop> my_collect_trim_loops()
        {
            var aLoops = new List<TrimLoop>();
            bool bTrimsCreated = false;
            var sPeriodic = Surface.PeriodicUVDomain;
            double dUPeriod = sPeriodic.UPeriod ?? 0.0, dVPeriod = sPeriodic.VPeriod ?? 0.0;
            bool bFirstLoop = true;
            double dJoinTolerance = 1e-9 * (1.0 + UVDomain.DiagonalVector.Length());
            foreach (var pLoopuse in EnumerateUpwardLoopuses())
            {
                if (pLoopuse.IsVertexLoopuse())
                    continue;
                var pLoop = new TrimLoop { m_bOuter = bFirstLoop };
                bFirstLoop = false;
                IwVector2d vShift = default, vStart = default, vPrevEnd = default;
                bool bFirst = true;
                // An edge the loop runs along twice is a seam: its two sides must lie a period
                // apart in UV. When the second side comes out on the first (trim curves that are
                // alike, or unwrapped onto each other), it is moved one period on, and the loop
                // is closed by segments along the poles the sides end at.
                var aSeamSides = new Dictionary<IwEdge, IwVector2d>();
                bool bSeamShifted = false;
                foreach (var pEdgeuse in pLoopuse.EnumerateEdgeuses())
                {
                    if (pEdgeuse.UVTrimCurve == null && !bTrimsCreated)
                    {
                        CreateTrimCurves(false, null, null, out _, out _, out _, out _, out _, out _);
                        bTrimsCreated = true;
                    }
                    IwCurve pUVCurve = pEdgeuse.UVTrimCurve;
                    if (pUVCurve == null || pEdgeuse.Edge == null)
                        continue;
                    IwExtent1d sInterval = pEdgeuse.Edge.Interval;
                    bool bForward = pEdgeuse.Orientation != IwOrientationType.OppositeOrientation;
                    var sPiece = new TrimPiece
                    {
                        m_pUVCurve = pUVCurve,
                        m_dT0 = bForward ? sInterval.Min : sInterval.Max,
                        m_dT1 = bForward ? sInterval.Max : sInterval.Min,
                        m_bIsLine = pUVCurve is IwLine,
                    };
                    pUVCurve.EvaluatePoint(sPiece.m_dT0, out IwVector2d vPieceStart);
                    pUVCurve.EvaluatePoint(sPiece.m_dT1, out IwVector2d vPieceEnd);
                    if (bFirst)
                        vStart = vPieceStart;
                    else
                    {
                        // Continue the previous piece in the unwrapped plane across a seam (a gap
                        // of whole periods); any other gap is joined along a pole as it is.
                        IwVector2d vGap = vPieceStart + vShift - vPrevEnd;
                        if (my_is_whole_periods(vGap.x, dUPeriod))
                            vShift.x -= Math.Round(vGap.x / dUPeriod) * dUPeriod;
                        if (my_is_whole_periods(vGap.y, dVPeriod))
                            vShift.y -= Math.Round(vGap.y / dVPeriod) * dVPeriod;
                    }
                    IwVector2d vMid = (vPieceStart + vPieceEnd) * 0.5 + vShift;
                    if (aSeamSides.TryGetValue(pEdgeuse.Edge, out IwVector2d vOtherSide))
                    {
                        if (vMid.DistanceBetween(vOtherSide) <= dJoinTolerance)
                        {
                            // Back toward its own trim curve when the unwrapping moved it onto the first side.
                            IwVector2d vOwnMid = (vPieceStart + vPieceEnd) * 0.5;
                            if (dUPeriod > 0.0 && Math.Abs(vPieceEnd.x - vPieceStart.x) <= dJoinTolerance)
                                vShift.x += vOwnMid.x < vMid.x - dJoinTolerance ? -dUPeriod : dUPeriod;
                            else if (dVPeriod > 0.0)
                                vShift.y += vOwnMid.y < vMid.y - dJoinTolerance ? -dVPeriod : dVPeriod;
                            bSeamShifted = true;
                        }
                    }
                    else
                        aSeamSides[pEdgeuse.Edge] = vMid;
                    if (!bFirst && (vPieceStart + vShift - vPrevEnd).Length() > dJoinTolerance)
                        pLoop.m_aPieces.Add(my_join_piece(vPrevEnd, vPieceStart + vShift));
                    bFirst = false;
                    sPiece.m_vShift = vShift;
                    vPrevEnd = vPieceEnd + vShift;
                    pLoop.m_aPieces.Add(sPiece);
                }
                if (pLoop.m_aPieces.Count == 0)
                    continue;
                // A loop that ends apart from its start, not a period on, closes along a pole.
                IwVector2d vGapToStart = vPrevEnd - vStart;
                bool bAroundPeriod = (my_is_whole_periods(vGapToStart.x, dUPeriod) && Math.Abs(vGapToStart.x) > 0.5 * dUPeriod) ||
                    (my_is_whole_periods(vGapToStart.y, dVPeriod) && Math.Abs(vGapToStart.y) > 0.5 * dVPeriod);
                if ((bSeamShifted || !bAroundPeriod) && vGapToStart.Length() > dJoinTolerance)
                {
                    pLoop.m_aPieces.Add(my_join_piece(vPrevEnd, vStart));
                    vPrevEnd = vStart;
                }
                pLoop.m_vDisplacement = vPrevEnd - vStart;
                aLoops.Add(pLoop);
            }
            return aLoops;
        }

        /// <summary>Whether a UV gap is (within a hundredth of one) whole periods of a periodic direction.</summary>
        private static bool my_is_whole_periods(double dGap, double dPeriod) =>
            dPeriod > 0.0 && Math.Abs(Math.IEEERemainder(dGap, dPeriod)) < 0.01 * dPeriod;

        private IwVector2d my_wrap_to_surface(IwVector2d vUV)
        {
            var sPeriodic = Surface.PeriodicUVDomain;
            double x = vUV.x, y = vUV.y;
            if (sPeriodic.UPeriod is double dU && dU > 0.0)
                x = my_shift_into(x, sPeriodic.MinU, sPeriodic.MaxU, dU);
            if (sPeriodic.VPeriod is double dV && dV > 0.0)
                y = my_shift_into(y, sPeriodic.MinV, sPeriodic.MaxV, dV);
            return new IwVector2d(x, y);
        }

        /// <summary>Adds w times the integrands of <see cref="PropertyCount"/> at a UV point.</summary>
        private void my_add_integrand(IwVector2d vUV, in IwVector3d crOrigin, double dWeight, Span<double> rSums)
        {
            Surface.Evaluate1stDerivatives(my_wrap_to_surface(vUV), true, true, out IwVector3d vPoint,
                out IwVector3d vDU, out IwVector3d vDV);
            IwVector3d N = vDU.CrossProduct(vDV);
            IwVector3d p = vPoint - crOrigin;
            rSums[0] += dWeight * N.Length();
            rSums[1] += dWeight * p.Dot(N) / 3.0;
            rSums[2] += dWeight * 0.5 * p.x * p.x * N.x;
            rSums[3] += dWeight * 0.5 * p.y * p.y * N.y;
            rSums[4] += dWeight * 0.5 * p.z * p.z * N.z;
            rSums[5] += dWeight * p.x * p.x * p.x * N.x / 3.0;
            rSums[6] += dWeight * p.y * p.y * p.y * N.y / 3.0;
            rSums[7] += dWeight * p.z * p.z * p.z * N.z / 3.0;
            rSums[8] += dWeight * 0.5 * p.x * p.x * p.y * N.x;
            rSums[9] += dWeight * 0.5 * p.y * p.y * p.z * N.y;
            rSums[10] += dWeight * 0.5 * p.z * p.z * p.x * N.z;
        }

        /// <summary>
        /// Adds w times the integral of the integrands along the straight UV segment from vFrom to
        /// vTo (the inner integral of Green's formula), with lPieces Gauss pieces.
        /// </summary>
        private void my_add_segment_integral(IwVector2d vFrom, IwVector2d vTo, int lPieces, in IwVector3d crOrigin,
            double dWeight, Span<double> rSums)
        {
            IwVector2d vStep = (vTo - vFrom) / lPieces;
            double dLength = vStep.Length();
            if (dLength == 0.0)
                return;
            for (int k = 0; k < lPieces; k++)
            {
                IwVector2d vMid = vFrom + vStep * (k + 0.5);
                for (int g = 0; g < s_adGaussNodes.Length; g++)
                {
                    IwVector2d vUV = vMid + vStep * (0.5 * s_adGaussNodes[g]);
                    my_add_integrand(vUV, crOrigin, dWeight * 0.5 * dLength * s_adGaussWeights[g], rSums);
                }
            }
        }

        private void my_integrate_level(List<TrimLoop> aLoops, in IwVector3d crOrigin, int lRefine, Span<double> rSums)
        {
            IwExtent2d sDomain = UVDomain;
            var sPeriodic = Surface.PeriodicUVDomain;
            double dUPeriod = sPeriodic.UPeriod ?? 0.0, dVPeriod = sPeriodic.VPeriod ?? 0.0;
            if (aLoops.Count == 0)
            {
                // An untrimmed face: tensor Gauss over its UV domain, as segments along v.
                int lPieces = 2 * lRefine;
                double dWidth = sDomain.DiagonalVector.x;
                for (int k = 0; k < lPieces; k++)
                {
                    for (int g = 0; g < s_adGaussNodes.Length; g++)
                    {
                        double u = sDomain.Min.x + dWidth * (k + 0.5 + 0.5 * s_adGaussNodes[g]) / lPieces;
                        my_add_segment_integral(new IwVector2d(u, sDomain.Min.y), new IwVector2d(u, sDomain.Max.y),
                            lPieces, crOrigin, 0.5 * dWidth / lPieces * s_adGaussWeights[g], rSums);
                    }
                }
                return;
            }

            // A loop running once around the v period needs the form integrating along u.
            bool bAlongU = false;
            foreach (var pLoop in aLoops)
                if (dVPeriod > 0.0 && Math.Abs(pLoop.m_vDisplacement.y) > 0.5 * dVPeriod)
                    bAlongU = true;
            double dBase = bAlongU ? sDomain.Min.x : sDomain.Min.y;
            double dSpan = Math.Max(bAlongU ? sDomain.DiagonalVector.x : sDomain.DiagonalVector.y, 1e-300);
            Span<double> aLoopSums = stackalloc double[PropertyCount];
            Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
            foreach (var pLoop in aLoops)
            {
                aLoopSums.Clear();
                double dUVArea = 0.0;
                foreach (var sPiece in pLoop.m_aPieces)
                {
                    int lPieces = (sPiece.m_bIsLine ? 1 : 4) * lRefine;
                    double dStep = (sPiece.m_dT1 - sPiece.m_dT0) / lPieces;
                    for (int k = 0; k < lPieces; k++)
                    {
                        for (int g = 0; g < s_adGaussNodes.Length; g++)
                        {
                            double t = sPiece.m_dT0 + dStep * (k + 0.5 + 0.5 * s_adGaussNodes[g]);
                            IwVector2d vUV;
                            if (sPiece.m_pUVCurve == null)
                            {
                                IwVector2d vChord = sPiece.m_vTo - sPiece.m_vShift;
                                vUV = sPiece.m_vShift + vChord * t;
                                aDerivs[1] = new IwVector3d(vChord.x, vChord.y, 0.0);
                            }
                            else
                            {
                                sPiece.m_pUVCurve.Evaluate(t, 1, aDerivs);
                                vUV = new IwVector2d(aDerivs[0].x, aDerivs[0].y) + sPiece.m_vShift;
                            }
                            double dW = 0.5 * dStep * s_adGaussWeights[g];
                            // Green: -G du (inner integral along v) or +F dv (inner along u).
                            double dOuter = bAlongU ? aDerivs[1].y * dW : -aDerivs[1].x * dW;
                            double dInner = (bAlongU ? vUV.x : vUV.y) - dBase;
                            dUVArea += dOuter * dInner;
                            if (dOuter == 0.0 || dInner == 0.0)
                                continue;
                            int lInnerPieces = Math.Max(1, (int)Math.Ceiling(2.0 * lRefine * Math.Abs(dInner) / dSpan));
                            var vFrom = bAlongU ? new IwVector2d(dBase, vUV.y) : new IwVector2d(vUV.x, dBase);
                            my_add_segment_integral(vFrom, vUV, lInnerPieces, crOrigin, dOuter * Math.Sign(dInner), aLoopSums);
                        }
                    }
                }
                double dLoopSign;
                double dPeriodDisplacement = bAlongU ? pLoop.m_vDisplacement.y : pLoop.m_vDisplacement.x;
                double dPeriod = bAlongU ? dVPeriod : dUPeriod;
                if (dPeriod > 0.0 && Math.Abs(dPeriodDisplacement) > 0.5 * dPeriod)
                {
                    // A loop around the period bounds the face like a side of the domain's
                    // rectangle: run forward along the period it must have the face above it (in
                    // v) or to its left (in u), the counterclockwise sense.
                    bool bFaceOnBaseSide = my_face_beside_loop(pLoop, bAlongU);
                    dLoopSign = Math.Sign(dPeriodDisplacement) * (bAlongU ? (bFaceOnBaseSide ? 1.0 : -1.0) : (bFaceOnBaseSide ? -1.0 : 1.0));
                }
                else
                {
                    // A closed loop: outer loops enclose positive UV area, holes negative.
                    dLoopSign = Math.Sign(dUVArea) * (pLoop.m_bOuter ? 1.0 : -1.0);
                }
                for (int i = 0; i < PropertyCount; i++)
                    rSums[i] += dLoopSign * aLoopSums[i];
            }
        }

        /// <summary>
        /// Whether the face lies on the side of the loop toward the base of the inner integral:
        /// below it in v (bAlongU false) or left of it in u (bAlongU true), tested by classifying
        /// a point a little off the middle of the loop's first piece.
        /// </summary>
        private bool my_face_beside_loop(TrimLoop pLoop, bool bAlongU)
        {
            var sPiece = pLoop.m_aPieces[0];
            sPiece.m_pUVCurve.EvaluatePoint(0.5 * (sPiece.m_dT0 + sPiece.m_dT1), out IwVector2d vMid);
            IwExtent2d sDomain = UVDomain;
            double dSpan = bAlongU ? sDomain.DiagonalVector.x : sDomain.DiagonalVector.y;
            // The nearest offset that leaves the boundary's tolerance decides.
            for (double dFraction = 1e-4; dFraction < 0.2; dFraction *= 4.0)
            {
                double dOffset = dFraction * dSpan;
                var vTest = bAlongU ? new IwVector2d(vMid.x - dOffset, vMid.y) : new IwVector2d(vMid.x, vMid.y - dOffset);
                IwPointClass sClass = default;
                PointClassify(vTest, false, true, ref sClass);
                if (sClass.PointClass == IwPointClassType.Face)
                    return true;
                if (sClass.PointClass == IwPointClassType.Outside)
                    return false;
            }
            return false;
        }
    }
}
