using System.Collections.Generic;

using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwSurfaceReconstructor
    {
        /// <summary>
        /// Writes the Bezier control points that one Hermite node (a grid sample) determines in
        /// the piecewise bicubic surface: the node itself at (iU, iV), the points one third of a
        /// span along U and V on each side the node has a neighbour (P ± DU·Δu/3, P ± DV·Δv/3) and
        /// the inner corner points of the patches around it (P ± DU·Δu/3 ± DV·Δv/3 plus the twist
        /// term ± DUV·Δu·Δv/9). Δ are the spans to the neighbours (sUVMinus: towards lower
        /// indices, sUVPlus: towards higher), as the derivatives are taken with respect to the
        /// grid's parameters. Every control point of the surface belongs to exactly one node.
        /// </summary>
        private static void FillBezierPoints(int iU, int iV,
            bool bUMinus, bool bUPlus, bool bVMinus, bool bVPlus,
            IwSurfacePointData sNode, IwVector2d sUVMinus, IwVector2d sUVPlus,
            IwVector3d[,] hermiteVectors)
        {
            IwVector3d vP = sNode.m_vP;
            hermiteVectors[iU, iV] = vP;
            IwVector3d vUMinus = sNode.m_vDU * (sUVMinus.x / 3.0);
            IwVector3d vUPlus = sNode.m_vDU * (sUVPlus.x / 3.0);
            IwVector3d vVMinus = sNode.m_vDV * (sUVMinus.y / 3.0);
            IwVector3d vVPlus = sNode.m_vDV * (sUVPlus.y / 3.0);
            if (bUMinus)
            {
                hermiteVectors[iU - 1, iV] = vP - vUMinus;
            }
            if (bUPlus)
            {
                hermiteVectors[iU + 1, iV] = vP + vUPlus;
            }
            if (bVMinus)
            {
                hermiteVectors[iU, iV - 1] = vP - vVMinus;
            }
            if (bVPlus)
            {
                hermiteVectors[iU, iV + 1] = vP + vVPlus;
            }
            // Twist term of the inner corner point: DUV·du·dv/9 with the signed spans.
            IwVector3d vTwist = sNode.m_vDUV * (1.0 / 9.0);
            if (bUMinus && bVMinus)
            {
                hermiteVectors[iU - 1, iV - 1] = vP - vUMinus - vVMinus + vTwist * (sUVMinus.x * sUVMinus.y);
            }
            if (bUMinus && bVPlus)
            {
                hermiteVectors[iU - 1, iV + 1] = vP - vUMinus + vVPlus - vTwist * (sUVMinus.x * sUVPlus.y);
            }
            if (bUPlus && bVMinus)
            {
                hermiteVectors[iU + 1, iV - 1] = vP + vUPlus - vVMinus - vTwist * (sUVPlus.x * sUVMinus.y);
            }
            if (bUPlus && bVPlus)
            {
                hermiteVectors[iU + 1, iV + 1] = vP + vUPlus + vVPlus + vTwist * (sUVPlus.x * sUVPlus.y);
            }
        }

        /// <summary>
        /// Tests one grid segment (between two samples along eParType) against the surface: the
        /// cubic Hermite curve through the two samples' points with their derivatives along the
        /// segment must stay within d3DTolerance of the surface's isoline at the normalized
        /// segment parameters aCriticalTs (the surface evaluated at the same fractions of the
        /// segment's UV step). A segment of no parameter length passes, as splitting it would not
        /// end.
        /// </summary>
        private static void TestSegment(IwSrfParamType eParType,
            IwSurfacePointData sTail, IwSurfacePointData sTip,
            IwSurface pSurf, double d3DTolerance, List<double> aCriticalTs, out bool bSegmentOK)
        {
            IwVector2d sDelta = sTip.m_vUV - sTail.m_vUV;
            double dSpan = eParType == IwSrfParamType.UDirection ? sDelta.x : sDelta.y;
            if (dSpan <= 0.0)
            {
                bSegmentOK = true;
                return;
            }
            IwVector3d vD0 = sTail.GetVectorInDirection(eParType);
            IwVector3d vD1 = sTip.GetVectorInDirection(eParType);
            bSegmentOK = true;
            foreach (double s in aCriticalTs)
            {
                double s2 = s * s;
                double s3 = s2 * s;
                IwVector3d vHermite = sTail.m_vP * (2.0 * s3 - 3.0 * s2 + 1.0)
                    + vD0 * ((s3 - 2.0 * s2 + s) * dSpan)
                    + sTip.m_vP * (-2.0 * s3 + 3.0 * s2)
                    + vD1 * ((s3 - s2) * dSpan);
                IwVector2d sUV = new IwVector2d(sTail.m_vUV.x + s * sDelta.x, sTail.m_vUV.y + s * sDelta.y);
                IwVector3d vExact = pSurf.EvaluatePoint(sUV);
                if (vHermite.DistanceBetween(vExact) > d3DTolerance)
                {
                    bSegmentOK = false;
                    return;
                }
            }
        }
    }
}
