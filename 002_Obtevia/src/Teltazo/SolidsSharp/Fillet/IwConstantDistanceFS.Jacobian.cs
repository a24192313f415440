using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    public partial class IwConstantDistanceFS
    {
        /// <summary>
        /// Four equations in the two (u, v) pairs and the common offset distance r (the extra
        /// unknown, appended after the other surface's (u, v)): both offset surfaces, at r times
        /// their orientation, meet in the centre (three rows), and the two contact points are
        /// the blend's distance apart (chord length minus distance).
        /// </summary>
        public override void LoadJacobian(ref int rlNumEquations, ref int rlNumParameters, int lRailIndex, IwSurface rpSurface1,
            ref int rlSurf1Offset, IwSurface rpSurface2, ref int rlSurf2Offset, List<double> crX, List<double> rF,
            RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            ResolveFilletColumns(ref rlNumParameters, rpSurface2, ref rlSurf2Offset, 1, out int lOffsetColumn);
            double dOffset = crX[lOffsetColumn];
            m_pSurfaces[0].SetOffsetDistance(dOffset * m_dOrientations[0]);
            m_pSurfaces[1].SetOffsetDistance(dOffset * m_dOrientations[1]);

            int lRow = rlNumEquations;
            ClearFilletRows(lRow, 4, rF, pOptJacobian);
            IwFilletSide rail = EvaluateFilletSide(lRailIndex, new IwVector2d(crX[rlSurf1Offset], crX[rlSurf1Offset + 1]));
            IwFilletSide other = EvaluateFilletSide(1 - lRailIndex, new IwVector2d(crX[rlSurf2Offset], crX[rlSurf2Offset + 1]));
            LoadCentreRows(lRow, rail, rlSurf1Offset, other, rlSurf2Offset, rF, pOptJacobian);

            IwVector3d vChord = rail.m_vContact - other.m_vContact;
            double dChord = vChord.Length();
            rF[lRow + 3] = dChord - m_dDistance;
            if (!pOptJacobian.IsEmpty)
            {
                IwVector3d vOffsetDerivative = rail.m_vOffsetDir - other.m_vOffsetDir;
                for (int i = 0; i < 3; i++)
                {
                    pOptJacobian[lRow + i, lOffsetColumn] = vOffsetDerivative[i];
                }
                if (dChord > 0.0)
                {
                    IwVector3d vUnit = vChord * (1.0 / dChord);
                    pOptJacobian[lRow + 3, rlSurf1Offset] = vUnit.Dot(rail.m_vContactU);
                    pOptJacobian[lRow + 3, rlSurf1Offset + 1] = vUnit.Dot(rail.m_vContactV);
                    pOptJacobian[lRow + 3, rlSurf2Offset] = -vUnit.Dot(other.m_vContactU);
                    pOptJacobian[lRow + 3, rlSurf2Offset + 1] = -vUnit.Dot(other.m_vContactV);
                }
            }
            rlNumEquations += 4;
            rbFoundAnswer = FilletRowsSatisfied(lRow, 4, rF, rail.m_vCentre);
        }
    }
}
