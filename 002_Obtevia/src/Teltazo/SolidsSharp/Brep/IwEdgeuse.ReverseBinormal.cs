using System;
using System.Collections.Generic;
using Obtevia.Utils;
using Teltazo.SolidsSharp.Construction;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwEdgeuse
    {
        /// <summary>
        /// The edgeuse's unit binormal (in its face, perpendicular to the edge, pointing into the
        /// face, as EvaluateBinormal gives it) at the edge parameter closest to the point; the
        /// middle of the edge when the closest point cannot be found.
        /// </summary>
        public void ReverseCalculateBinormal(IwVector3d crPoint, out IwVector3d rBinormal)
        {
            IwEdge pEdge = Edge;
            pEdge.ClosestPoint(crPoint, out bool bFound, out double dParameter, out _);
            if (!bFound)
            {
                dParameter = pEdge.Interval.Evaluate(0.5);
            }
            EvaluateBinormal(dParameter, false, out _, out rBinormal);
        }

        /// <summary>
        /// Appends the derivative vectors that IwDerivSurfDefinition.CreateSurfaceFromDerivVectors
        /// reads for a surface leaving this edgeuse across its face: one group of iTangDerivOrder
        /// vectors per station, crDS.m_lNumSamples stations (at least two) equally spaced over the
        /// base curve's natural interval. Each group holds [0] the unit faceuse normal at the face
        /// point of the base curve point (reversed for eNormalOrientation OppositeOrientation),
        /// [1] the base curve's tangent, [2..] the cross derivatives (iTangDerivOrder - 2 of them).
        /// The cross direction is the edgeuse binormal (into the face), or with bUseUVTangents the
        /// surface direction of the UV tangent interpolated from crUVTanStart to crUVTanEnd. With
        /// m_eSurfaceTangencyType UseTargetCurve and a tangent reference curve, the first cross
        /// derivative has that direction and the length of the vector from the base point to the
        /// reference curve's point at the same fraction of its interval, the higher ones are zero;
        /// otherwise they are the face surface's derivatives along the cross direction. The k-th
        /// derivative is scaled by dCrossDerivScalingFact^k and negated for odd k with
        /// bReverseCrossDirection (leaving the face); m_bFlipTangent negates the first,
        /// m_bFlipCurvature the second.
        /// </summary>
        public void MakeDerivVectors(IwDerivSurfDefinition crDS, double dCrossDerivScalingFact, IwCurve pBaseCurve,
            bool bReverseCrossDirection, IwOrientationType eNormalOrientation, IwVector2d crUVTanStart, IwVector2d crUVTanEnd,
            bool bUseUVTangents, int iTangDerivOrder, List<IwVector3d> rvVectors)
        {
            int lDerivs = Math.Max(0, iTangDerivOrder - 2);
            int lStations = Math.Max(2, crDS.m_lNumSamples);
            IwSurface pSurface = Face.Surface;
            IwCurve pTarget = crDS.m_eSurfaceTangencyType == IwSurfaceTangencyType.UseTargetCurve ? crDS.m_pTangentReference : null;
            IwExtent1d sBaseInterval = pBaseCurve.NaturalInterval;
            Span<IwVector3d> aCurve = stackalloc IwVector3d[2];
            Span<IwVector3d> aBuffer = stackalloc IwVector3d[16];
            for (int i = 0; i < lStations; i++)
            {
                double dFraction = (double)i / (lStations - 1);
                pBaseCurve.Evaluate(sBaseInterval.Evaluate(dFraction), 1, true, aCurve);
                IwVector3d vBasePoint = aCurve[0];
                IwVector3d vTangent = aCurve[1];
                Edge.ClosestPoint(vBasePoint, out bool bFound, out double dEdgeParameter, out _);
                if (!bFound)
                    dEdgeParameter = Edge.Interval.Evaluate(dFraction);
                EvaluateBinormal(dEdgeParameter, false, out _, out IwVector3d vBinormal, out _, out IwVector3d vNormal, out IwVector2d vUV);
                if (eNormalOrientation == IwOrientationType.OppositeOrientation)
                    vNormal = -vNormal;

                // The cross direction in UV: the given UV tangent, or the UV direction whose surface
                // direction is the binormal (Su a + Sv b = B in the least-squares sense).
                aBuffer.Clear();
                var aDerivs = new Span2d<IwVector3d>(aBuffer, 4, 4);
                pSurface.Evaluate(vUV, lDerivs, lDerivs, true, true, true, aDerivs);
                IwVector3d vSu = aDerivs[1, 0];
                IwVector3d vSv = aDerivs[0, 1];
                double gu, gv;
                if (bUseUVTangents)
                {
                    gu = crUVTanStart.x + (crUVTanEnd.x - crUVTanStart.x) * dFraction;
                    gv = crUVTanStart.y + (crUVTanEnd.y - crUVTanStart.y) * dFraction;
                }
                else
                {
                    double a11 = vSu.Dot(vSu), a12 = vSu.Dot(vSv), a22 = vSv.Dot(vSv);
                    double b1 = vSu.Dot(vBinormal), b2 = vSv.Dot(vBinormal);
                    double det = a11 * a22 - a12 * a12;
                    gu = det != 0.0 ? (b1 * a22 - b2 * a12) / det : 0.0;
                    gv = det != 0.0 ? (a11 * b2 - a12 * b1) / det : 0.0;
                }
                var aCross = new IwVector3d[lDerivs + 1];
                for (int k = 1; k <= lDerivs; k++)
                {
                    double dBinomial = 1.0;
                    IwVector3d d = IwVector3d.Zero;
                    for (int j = 0; j <= k; j++)
                    {
                        d = d + aDerivs[k - j, j] * (dBinomial * Math.Pow(gu, k - j) * Math.Pow(gv, j));
                        dBinomial = dBinomial * (k - j) / (j + 1);
                    }
                    aCross[k] = d;
                }
                if (pTarget != null && lDerivs >= 1)
                {
                    pTarget.EvaluatePoint(pTarget.NaturalInterval.Evaluate(dFraction), out IwVector3d vTargetPoint);
                    IwVector3d vDirection = aCross[1].IsZeroVector() ? vBinormal : aCross[1].Unit();
                    aCross[1] = vDirection * (vTargetPoint - vBasePoint).Length();
                    for (int k = 2; k <= lDerivs; k++)
                        aCross[k] = IwVector3d.Zero;
                }
                double dScale = 1.0;
                for (int k = 1; k <= lDerivs; k++)
                {
                    dScale *= bReverseCrossDirection ? -dCrossDerivScalingFact : dCrossDerivScalingFact;
                    aCross[k] = aCross[k] * dScale;
                }
                if (crDS.m_bFlipTangent && lDerivs >= 1)
                    aCross[1] = -aCross[1];
                if (crDS.m_bFlipCurvature && lDerivs >= 2)
                    aCross[2] = -aCross[2];
                rvVectors.Add(vNormal);
                rvVectors.Add(vTangent);
                for (int k = 1; k <= lDerivs; k++)
                    rvVectors.Add(aCross[k]);
            }
        }
    }
}
