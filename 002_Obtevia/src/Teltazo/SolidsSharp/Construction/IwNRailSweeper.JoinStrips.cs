using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.Construction
{
    public partial class IwNRailSweeper
    {
        /// <summary>
        /// Joins the swept pieces back into whole profiles: the strips are stored one after
        /// another, iStripSize curves each (one per rail parameter), and profile k is piece k of
        /// every strip joined end to end (smooth joints meet halfway, closing the gaps the separate
        /// sweeps leave; at kinks the piece is moved onto the joined end). A piece shorter than the
        /// tolerance is dropped.
        /// </summary>
        public void JoinAndCleanStrips(List<IwBSplineCurve> crSweptPieces, int iStripSize, List<IwContinuityType> crBreakContinuities,
            List<IwBSplineCurve> rSweptProfiles)
        {
            rSweptProfiles.Clear();
            if (iStripSize <= 0)
            {
                return;
            }
            int lStrips = crSweptPieces.Count / iStripSize;
            for (int k = 0; k < iStripSize; k++)
            {
                IwBSplineCurve pJoined = null;
                for (int s = 0; s < lStrips; s++)
                {
                    IwBSplineCurve pPiece = crSweptPieces[s * iStripSize + k];
                    if (pPiece == null || pPiece.IsDegenerate(m_d3DTolerance))
                    {
                        continue;
                    }
                    if (pJoined == null)
                    {
                        pJoined = new IwBSplineCurve(pPiece);
                        continue;
                    }
                    // Smooth joints (tangent or better) meet halfway; at a kink the joined curve's end
                    // stays where it is and the piece is moved onto it.
                    bool bSmooth = s < crBreakContinuities.Count && crBreakContinuities[s] >= IwContinuityType.GeometricContinuity1;
                    pJoined.JoinWith(1, pPiece, 0, bSmooth);
                }
                rSweptProfiles.Add(pJoined);
            }
        }
    }
}
