using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwBrep
    {
        /// <summary>
        /// Creates the surface of a blend between two edges (the brep itself is not changed; the
        /// caller makes a face from the surface). The surface runs along the edges in U and from
        /// the first edge (V = 0) to the second (V = 1). U runs against the first edgeuse, so
        /// that where the blend leaves the first face outward, its normal is that faceuse's normal.
        /// The second edge is traversed in the direction whose ends lie nearer the first edge's.
        /// Cross sections follow crEEBlend's type: straight (Ruled; an exact ruled surface when
        /// m_bSkipSyncronizations), cubic leaving each face along its tangent plane (Tangent), or
        /// close to circular arcs tangent to both faces (ConstantRadius). Except for the exact
        /// ruled case the surface is a piecewise bicubic Hermite fit of the exact blend, sampled
        /// per m_eSurfaceInterpolation until its rails, cross sections and cross tangents are
        /// within m_dApproximationTol (or the brep tolerance) and m_dAngleTol. A NullBlend returns
        /// null.
        /// </summary>
        public void CreateEdgeEdgeBlend(IwEdgeEdgeBlend crEEBlend, IwEdgeuse cpEdgeuse1, IwEdgeuse cpEdgeuse2, out IwSurface rpBlendSurface)
        {
            rpBlendSurface = null;
            IwAssert.NotNull(crEEBlend);
            IwAssert.NotNull(cpEdgeuse1);
            IwAssert.NotNull(cpEdgeuse2);
            IwEdgeEdgeBlend.BlendType eType = (IwEdgeEdgeBlend.BlendType)crEEBlend.m_lBlendType;
            if (eType == IwEdgeEdgeBlend.BlendType.NullBlend)
            {
                return;
            }
            if (eType != IwEdgeEdgeBlend.BlendType.Ruled && eType != IwEdgeEdgeBlend.BlendType.Tangent
                && eType != IwEdgeEdgeBlend.BlendType.ConstantRadius)
            {
                IwAssert.Throw(IwThrowExceptions.InvalidData);
            }
            double dTol = crEEBlend.m_dApproximationTol > 0.0 ? crEEBlend.m_dApproximationTol : Tolerance;
            if (dTol <= 0.0)
            {
                dTol = 1.0e-6;
            }
            double dAngleTolDeg = crEEBlend.m_dAngleTol > 0.0 ? crEEBlend.m_dAngleTol : 1.0;
            bool bByArcLength = !crEEBlend.m_bSkipSyncronizations;

            // U runs against the first edgeuse: with T its direction and B = N x T its binormal
            // into the face, (-T) x (-B) = N.
            EdgeBlendRail sRail1 = new EdgeBlendRail(cpEdgeuse1,
                cpEdgeuse1.Orientation != IwOrientationType.OppositeOrientation, bByArcLength);
            EdgeBlendRail sRail2 = new EdgeBlendRail(cpEdgeuse2, false, bByArcLength);
            sRail1.Evaluate(0.0, out IwVector3d vA0, out _);
            sRail1.Evaluate(1.0, out IwVector3d vA1, out _);
            sRail2.Evaluate(0.0, out IwVector3d vB0, out _);
            sRail2.Evaluate(1.0, out IwVector3d vB1, out _);
            if (vA0.DistanceBetween(vB1) + vA1.DistanceBetween(vB0) < vA0.DistanceBetween(vB0) + vA1.DistanceBetween(vB1))
            {
                sRail2 = new EdgeBlendRail(cpEdgeuse2, true, bByArcLength);
            }
            if (sRail1.Length <= IwMath.ZERO_TOLERANCE && sRail2.Length <= IwMath.ZERO_TOLERANCE)
            {
                // Two points do not span a surface.
                IwAssert.Throw(IwThrowExceptions.InvalidData);
            }

            if (eType == IwEdgeEdgeBlend.BlendType.Ruled && !bByArcLength)
            {
                rpBlendSurface = CreateExactRuledEdgeBlend(sRail1, sRail2);
                return;
            }

            EdgeBlendSectionBuilder sBuilder = new EdgeBlendSectionBuilder(eType, sRail1, sRail2,
                crEEBlend.m_dStrengthEdge1, crEEBlend.m_dStrengthEdge2);
            List<double> vInitialU = InitialEdgeBlendSamples(crEEBlend.m_eSurfaceInterpolation, sRail1, sRail2);
            List<EdgeBlendSection> vSections = new List<EdgeBlendSection>(vInitialU.Count * 2);
            foreach (double dU in vInitialU)
            {
                vSections.Add(sBuilder.Section(dU));
            }
            bool bAdaptive = crEEBlend.m_eSurfaceInterpolation == IwSurfaceInterpolationType.Addaptive
                || crEEBlend.m_eSurfaceInterpolation == IwSurfaceInterpolationType.KnotsAddaptive
                || crEEBlend.m_eSurfaceInterpolation == IwSurfaceInterpolationType.UniformAddaptive;
            if (bAdaptive)
            {
                RefineEdgeBlendSections(sBuilder, vSections, dTol, dAngleTolDeg,
                    eType != IwEdgeEdgeBlend.BlendType.Ruled);
            }

            List<List<IwSurfacePointData>> vPointData = new List<List<IwSurfacePointData>>(vSections.Count);
            foreach (EdgeBlendSection sSection in vSections)
            {
                vPointData.Add(new List<IwSurfacePointData>(2)
                {
                    new IwSurfacePointData
                    {
                        m_vUV = new IwVector2d(sSection.m_dU, 0.0),
                        m_vP = sSection.m_vP1,
                        m_vDU = sSection.m_vDU1,
                        m_vDV = sSection.m_vD1,
                        m_vDUV = sSection.m_vDUV1,
                        m_twistComputed = true,
                    },
                    new IwSurfacePointData
                    {
                        m_vUV = new IwVector2d(sSection.m_dU, 1.0),
                        m_vP = sSection.m_vP2,
                        m_vDU = sSection.m_vDU2,
                        m_vDV = sSection.m_vD2,
                        m_vDUV = sSection.m_vDUV2,
                        m_twistComputed = true,
                    },
                });
            }
            IwSurfaceReconstructor.CreateSurfaceUsingHermite(vPointData, true, out IwBSplineSurface pSurface);
            rpBlendSurface = pSurface;
        }

        /// <summary>
        /// The ruled surface between the two rails as NURBS curves over their own
        /// parameterizations (planar, conical or NURBS), turned so that its normal agrees with
        /// (rail tangent) x (first rail to second rail) in the middle.
        /// </summary>
        private static IwSurface CreateExactRuledEdgeBlend(EdgeBlendRail sRail1, EdgeBlendRail sRail2)
        {
            IwBSplineCurve pCurve1 = sRail1.CreateDirectedCurve();
            IwBSplineCurve pCurve2 = sRail2.CreateDirectedCurve();
            IwSurface pSurface = IwRuledSurfaceCreator.CreateRuledSurface(pCurve1, pCurve2, IwSrfParamType.VDirection);
            IwAssert.NotNull(pSurface);
            sRail1.Evaluate(0.5, out IwVector3d vP1, out IwVector3d vDU1);
            sRail2.Evaluate(0.5, out IwVector3d vP2, out IwVector3d vDU2);
            IwVector3d vReference = (vDU1 + vDU2).CrossProduct(vP2 - vP1);
            IwVector3d vMid = (vP1 + vP2) * 0.5;
            if (!pSurface.DropPoint(vMid, out IwVector2d sUV))
            {
                sUV = pSurface.NaturalUVDomain.Mid;
            }
            IwVector3d vNormal = pSurface.EvaluateNormal(sUV);
            if (vNormal.Dot(vReference) < 0.0)
            {
                pSurface.Reverse(IwSrfParamType.UDirection);
            }
            return pSurface;
        }

        /// <summary>
        /// The U values the blend is first sampled at: the rails' knots (Knots, KnotsAddaptive)
        /// or uniform sections, at least four spans either way.
        /// </summary>
        private static List<double> InitialEdgeBlendSamples(IwSurfaceInterpolationType eInterpolation,
            EdgeBlendRail sRail1, EdgeBlendRail sRail2)
        {
            List<double> vU = new List<double> { 0.0, 1.0 };
            List<double> vKnotU1 = sRail1.KnotFractions();
            List<double> vKnotU2 = sRail2.KnotFractions();
            if (eInterpolation == IwSurfaceInterpolationType.Knots
                || eInterpolation == IwSurfaceInterpolationType.KnotsAddaptive)
            {
                vU.AddRange(vKnotU1);
                vU.AddRange(vKnotU2);
            }
            else
            {
                int lSpans = Math.Min(64, Math.Max(4, vKnotU1.Count + vKnotU2.Count + 2));
                for (int i = 1; i < lSpans; i++)
                {
                    vU.Add((double)i / lSpans);
                }
            }
            vU.Sort();
            List<double> vUnique = new List<double>(vU.Count);
            foreach (double dU in vU)
            {
                if (vUnique.Count == 0 || dU - vUnique[vUnique.Count - 1] > 1.0e-9)
                {
                    vUnique.Add(dU);
                }
            }
            vUnique[vUnique.Count - 1] = 1.0;
            // Fewer than four spans: halve the longest until there are four.
            while (vUnique.Count < 5)
            {
                int lLongest = 0;
                for (int i = 1; i < vUnique.Count - 1; i++)
                {
                    if (vUnique[i + 1] - vUnique[i] > vUnique[lLongest + 1] - vUnique[lLongest])
                    {
                        lLongest = i;
                    }
                }
                vUnique.Insert(lLongest + 1, 0.5 * (vUnique[lLongest] + vUnique[lLongest + 1]));
            }
            return vUnique;
        }

        /// <summary>
        /// Inserts sections midway between neighbours until the bicubic Hermite patch between each
        /// pair reproduces the exact blend at the middle of the span: both rail points and the
        /// cross section at V = 1/4, 1/2, 3/4 within dTol, and (bCheckTangents) the cross tangents
        /// within dAngleTolDeg.
        /// </summary>
        private static void RefineEdgeBlendSections(EdgeBlendSectionBuilder sBuilder, List<EdgeBlendSection> vSections,
            double dTol, double dAngleTolDeg, bool bCheckTangents)
        {
            const int lMaxSections = 4096;
            const double dMinSpan = 1.0e-7;
            int i = 0;
            while (i < vSections.Count - 1)
            {
                EdgeBlendSection sA = vSections[i];
                EdgeBlendSection sB = vSections[i + 1];
                double dSpan = sB.m_dU - sA.m_dU;
                if (vSections.Count >= lMaxSections || dSpan < dMinSpan)
                {
                    i++;
                    continue;
                }
                EdgeBlendSection sMid = sBuilder.Section(sA.m_dU + 0.5 * dSpan);
                if (EdgeBlendSpanFits(sA, sB, sMid, dTol, dAngleTolDeg, bCheckTangents))
                {
                    i++;
                }
                else
                {
                    vSections.Insert(i + 1, sMid);
                }
            }
        }

        private static bool EdgeBlendSpanFits(EdgeBlendSection sA, EdgeBlendSection sB, EdgeBlendSection sMid,
            double dTol, double dAngleTolDeg, bool bCheckTangents)
        {
            double dSpan = sB.m_dU - sA.m_dU;
            IwVector3d vP1 = HermitePoint(sA.m_vP1, sA.m_vDU1, sB.m_vP1, sB.m_vDU1, 0.5, dSpan);
            IwVector3d vP2 = HermitePoint(sA.m_vP2, sA.m_vDU2, sB.m_vP2, sB.m_vDU2, 0.5, dSpan);
            if (vP1.DistanceBetween(sMid.m_vP1) > dTol || vP2.DistanceBetween(sMid.m_vP2) > dTol)
            {
                return false;
            }
            IwVector3d vD1 = HermitePoint(sA.m_vD1, sA.m_vDUV1, sB.m_vD1, sB.m_vDUV1, 0.5, dSpan);
            IwVector3d vD2 = HermitePoint(sA.m_vD2, sA.m_vDUV2, sB.m_vD2, sB.m_vDUV2, 0.5, dSpan);
            for (int k = 1; k <= 3; k++)
            {
                double dV = 0.25 * k;
                IwVector3d vFitted = HermitePoint(vP1, vD1, vP2, vD2, dV, 1.0);
                IwVector3d vExact = HermitePoint(sMid.m_vP1, sMid.m_vD1, sMid.m_vP2, sMid.m_vD2, dV, 1.0);
                if (vFitted.DistanceBetween(vExact) > dTol)
                {
                    return false;
                }
            }
            if (bCheckTangents)
            {
                if (!CrossTangentsAgree(vD1, sMid.m_vD1, dAngleTolDeg) || !CrossTangentsAgree(vD2, sMid.m_vD2, dAngleTolDeg))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool CrossTangentsAgree(IwVector3d vFitted, IwVector3d vExact, double dAngleTolDeg)
        {
            // A vanishing tangent (the edges touch there) has no direction to compare.
            if (vFitted.IsZeroVector(IwMath.ZERO_TOLERANCE) || vExact.IsZeroVector(IwMath.ZERO_TOLERANCE))
            {
                return true;
            }
            return vFitted.AngleBetweenInDegrees(vExact) <= dAngleTolDeg;
        }

        /// <summary>
        /// The cubic Hermite interpolant at s in [0, 1] of a span of parameter length dSpan from
        /// (P0, D0) to (P1, D1), the D being derivatives with respect to the span's parameter.
        /// </summary>
        private static IwVector3d HermitePoint(IwVector3d vP0, IwVector3d vD0, IwVector3d vP1, IwVector3d vD1, double s, double dSpan)
        {
            double s2 = s * s;
            double s3 = s2 * s;
            double h00 = 2.0 * s3 - 3.0 * s2 + 1.0;
            double h10 = s3 - 2.0 * s2 + s;
            double h01 = -2.0 * s3 + 3.0 * s2;
            double h11 = s3 - s2;
            return vP0 * h00 + vD0 * (h10 * dSpan) + vP1 * h01 + vD1 * (h11 * dSpan);
        }

        /// <summary>
        /// The exact data of the blend at one U: the rail points and their U derivatives, the
        /// cross tangents (V derivatives) at both rails and their U derivatives (twists).
        /// </summary>
        private struct EdgeBlendSection
        {
            public double m_dU;
            public IwVector3d m_vP1, m_vDU1, m_vD1, m_vDUV1;
            public IwVector3d m_vP2, m_vDU2, m_vD2, m_vDUV2;
        }

        /// <summary>
        /// Evaluates the exact blend: rail points from the rails, cross tangents from the blend
        /// type, the faces' binormals and the strengths.
        /// </summary>
        private sealed class EdgeBlendSectionBuilder
        {
            private readonly IwEdgeEdgeBlend.BlendType m_eType;
            private readonly EdgeBlendRail m_sRail1;
            private readonly EdgeBlendRail m_sRail2;
            private readonly double m_dStrength1;
            private readonly double m_dStrength2;

            public EdgeBlendSectionBuilder(IwEdgeEdgeBlend.BlendType eType, EdgeBlendRail sRail1, EdgeBlendRail sRail2,
                double dStrength1, double dStrength2)
            {
                m_eType = eType;
                m_sRail1 = sRail1;
                m_sRail2 = sRail2;
                m_dStrength1 = dStrength1;
                m_dStrength2 = dStrength2;
            }

            public EdgeBlendSection Section(double dU)
            {
                EdgeBlendSection sSection = new EdgeBlendSection { m_dU = dU };
                m_sRail1.Evaluate(dU, out sSection.m_vP1, out sSection.m_vDU1);
                m_sRail2.Evaluate(dU, out sSection.m_vP2, out sSection.m_vDU2);
                CrossTangents(dU, sSection.m_vP1, sSection.m_vP2, out sSection.m_vD1, out sSection.m_vD2);
                // Twists by differences of the cross tangents along U, one-sided at the ends.
                const double h = 1.0e-5;
                double dLo = Math.Max(0.0, dU - h);
                double dHi = Math.Min(1.0, dU + h);
                m_sRail1.Evaluate(dLo, out IwVector3d vLo1, out _);
                m_sRail2.Evaluate(dLo, out IwVector3d vLo2, out _);
                m_sRail1.Evaluate(dHi, out IwVector3d vHi1, out _);
                m_sRail2.Evaluate(dHi, out IwVector3d vHi2, out _);
                CrossTangents(dLo, vLo1, vLo2, out IwVector3d vDLo1, out IwVector3d vDLo2);
                CrossTangents(dHi, vHi1, vHi2, out IwVector3d vDHi1, out IwVector3d vDHi2);
                double dInv = 1.0 / (dHi - dLo);
                sSection.m_vDUV1 = (vDHi1 - vDLo1) * dInv;
                sSection.m_vDUV2 = (vDHi2 - vDLo2) * dInv;
                return sSection;
            }

            private void CrossTangents(double dU, IwVector3d vP1, IwVector3d vP2, out IwVector3d rD1, out IwVector3d rD2)
            {
                IwVector3d vChord = vP2 - vP1;
                double dChord = vChord.Length();
                if (m_eType == IwEdgeEdgeBlend.BlendType.Ruled || dChord <= IwMath.ZERO_TOLERANCE)
                {
                    rD1 = vChord;
                    rD2 = vChord;
                    return;
                }
                // Out of the first face, into the second.
                IwVector3d vOut1 = -m_sRail1.Binormal(dU);
                IwVector3d vIn2 = m_sRail2.Binormal(dU);
                IwVector3d vChordDir = vChord * (1.0 / dChord);
                if (m_eType == IwEdgeEdgeBlend.BlendType.Tangent)
                {
                    rD1 = (m_dStrength1 > 0.0 && !vOut1.IsZeroVector()) ? vOut1 * (m_dStrength1 * dChord) : vChord;
                    rD2 = (m_dStrength2 > 0.0 && !vIn2.IsZeroVector()) ? vIn2 * (m_dStrength2 * dChord) : vChord;
                    return;
                }
                // ConstantRadius: a cubic with the tangent lengths of a circular arc turning from
                // the first direction to the second over the chord, 4 r tan(theta/4) with
                // r = chord / (2 sin(theta/2)); the chord itself when the directions agree.
                IwVector3d vDir1 = vOut1.IsZeroVector() ? vChordDir : vOut1;
                IwVector3d vDir2 = vIn2.IsZeroVector() ? vChordDir : vIn2;
                double dTheta = vDir1.AngleBetweenInRadians(vDir2);
                double dMagnitude = dChord;
                if (dTheta > 1.0e-8)
                {
                    dMagnitude = 2.0 * dChord * Math.Tan(0.25 * dTheta) / Math.Sin(0.5 * dTheta);
                }
                rD1 = vDir1 * dMagnitude;
                rD2 = vDir2 * dMagnitude;
            }
        }

        /// <summary>
        /// One edge of an edge blend as a function of the blend's U in [0, 1]: the edge's curve
        /// over its interval, traversed forwards or backwards, matched to U linearly or by
        /// fraction of arc length.
        /// </summary>
        private sealed class EdgeBlendRail
        {
            private const int ArcTableSpans = 256;
            private readonly IwEdgeuse m_pEdgeuse;
            private readonly IwCurve m_pCurve;
            private readonly IwExtent1d m_sInterval;
            private readonly bool m_bReversed;
            private readonly bool m_bByArcLength;
            private readonly double[] m_adArc;
            private readonly double m_dLength;

            public EdgeBlendRail(IwEdgeuse pEdgeuse, bool bReversed, bool bByArcLength)
            {
                m_pEdgeuse = pEdgeuse;
                m_pCurve = pEdgeuse.Edge.Curve;
                m_sInterval = pEdgeuse.Edge.Interval;
                m_bReversed = bReversed;
                // Cumulative arc length over the fraction w of the interval (in the rail's
                // direction), Simpson's rule per table span.
                m_adArc = new double[ArcTableSpans + 1];
                double dStep = 1.0 / ArcTableSpans;
                for (int k = 0; k < ArcTableSpans; k++)
                {
                    double w0 = k * dStep;
                    m_adArc[k + 1] = m_adArc[k] + dStep / 6.0 * (Speed(w0) + 4.0 * Speed(w0 + 0.5 * dStep) + Speed(w0 + dStep));
                }
                m_dLength = m_adArc[ArcTableSpans];
                m_bByArcLength = bByArcLength && m_dLength > IwMath.ZERO_TOLERANCE;
            }

            /// <summary>The length of the edge.</summary>
            public double Length => m_dLength;

            private double CurveParameter(double w)
            {
                return m_bReversed ? m_sInterval.Max - w * m_sInterval.Length : m_sInterval.Min + w * m_sInterval.Length;
            }

            /// <summary>|dC/dw| at the fraction w.</summary>
            private double Speed(double w)
            {
                Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
                m_pCurve.Evaluate(CurveParameter(w), 1, aDerivs);
                return aDerivs[1].Length() * m_sInterval.Length;
            }

            /// <summary>The fraction w of the interval at the blend's U, with dw/dU.</summary>
            private double Fraction(double dU, out double rdDwDu)
            {
                if (!m_bByArcLength)
                {
                    rdDwDu = 1.0;
                    return dU;
                }
                double dTarget = dU * m_dLength;
                int lLo = 0, lHi = ArcTableSpans;
                while (lHi - lLo > 1)
                {
                    int lMid = (lLo + lHi) / 2;
                    if (m_adArc[lMid] <= dTarget)
                    {
                        lLo = lMid;
                    }
                    else
                    {
                        lHi = lMid;
                    }
                }
                double dStep = 1.0 / ArcTableSpans;
                double dSpanArc = m_adArc[lHi] - m_adArc[lLo];
                double w = lLo * dStep + (dSpanArc > 0.0 ? (dTarget - m_adArc[lLo]) / dSpanArc * dStep : 0.0);
                // Newton on S(w) = target, S integrated from the table node by Simpson's rule.
                double dSpeed = Speed(w);
                for (int lIter = 0; lIter < 3 && dSpeed > IwMath.ZERO_TOLERANCE; lIter++)
                {
                    double w0 = lLo * dStep;
                    double dArc = m_adArc[lLo] + (w - w0) / 6.0 * (Speed(w0) + 4.0 * Speed(0.5 * (w0 + w)) + dSpeed);
                    double wNew = Math.Clamp(w - (dArc - dTarget) / dSpeed, lLo * dStep, lHi * dStep);
                    bool bDone = Math.Abs(wNew - w) < 1.0e-14;
                    w = wNew;
                    dSpeed = Speed(w);
                    if (bDone)
                    {
                        break;
                    }
                }
                rdDwDu = dSpeed > IwMath.ZERO_TOLERANCE ? m_dLength / dSpeed : 1.0;
                return w;
            }

            /// <summary>The rail point at U and its derivative with respect to U.</summary>
            public void Evaluate(double dU, out IwVector3d rPoint, out IwVector3d rDerivative)
            {
                double w = Fraction(Math.Clamp(dU, 0.0, 1.0), out double dDwDu);
                Span<IwVector3d> aDerivs = stackalloc IwVector3d[2];
                m_pCurve.Evaluate(CurveParameter(w), 1, aDerivs);
                rPoint = aDerivs[0];
                double dDtDu = (m_bReversed ? -m_sInterval.Length : m_sInterval.Length) * dDwDu;
                rDerivative = aDerivs[1] * dDtDu;
            }

            /// <summary>
            /// The edgeuse's unit binormal at U (in its face's tangent plane, perpendicular to the
            /// edge, pointing into the face); zero without a face.
            /// </summary>
            public IwVector3d Binormal(double dU)
            {
                if (m_pEdgeuse.Face?.Surface == null)
                {
                    return IwVector3d.Zero;
                }
                double w = Fraction(Math.Clamp(dU, 0.0, 1.0), out _);
                m_pEdgeuse.EvaluateBinormal(CurveParameter(w), false, out _, out IwVector3d vBinormal, out _, out _, out _);
                return vBinormal;
            }

            /// <summary>The U values of the curve's knots inside the edge interval.</summary>
            public List<double> KnotFractions()
            {
                List<double> vKnots = new List<double>();
                m_pCurve.GetKnots(vKnots);
                List<double> vU = new List<double>(vKnots.Count);
                double dLen = m_sInterval.Length;
                if (dLen <= 0.0)
                {
                    return vU;
                }
                foreach (double t in vKnots)
                {
                    double w = (t - m_sInterval.Min) / dLen;
                    if (m_bReversed)
                    {
                        w = 1.0 - w;
                    }
                    if (w <= 1.0e-9 || w >= 1.0 - 1.0e-9)
                    {
                        continue;
                    }
                    vU.Add(m_bByArcLength ? ArcFraction(w) : w);
                }
                return vU;
            }

            /// <summary>The fraction of arc length at the interval fraction w.</summary>
            private double ArcFraction(double w)
            {
                double dPos = w * ArcTableSpans;
                int k = Math.Min(ArcTableSpans - 1, (int)Math.Floor(dPos));
                double dArc = m_adArc[k] + (dPos - k) * (m_adArc[k + 1] - m_adArc[k]);
                return dArc / m_dLength;
            }

            /// <summary>
            /// The edge's curve trimmed to the edge as a NURBS curve running in the rail's
            /// direction.
            /// </summary>
            public IwBSplineCurve CreateDirectedCurve()
            {
                IwBSplineCurve pCurve = m_pEdgeuse.Edge.CreateNURBSTrimmedCurve();
                if (m_bReversed)
                {
                    pCurve.ReverseParameterization();
                }
                return pCurve;
            }
        }
    }
}
