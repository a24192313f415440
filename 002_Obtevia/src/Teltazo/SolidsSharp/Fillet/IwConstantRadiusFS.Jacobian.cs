using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    public partial class IwConstantRadiusFS
    {
        /// <summary>
        /// Three equations: the centre on the rail side's offset surface (at the fixed radius)
        /// equals the centre on the other offset surface. The rail side is this solver's offset
        /// surface of lRailIndex (rpSurface1 is the surface the caller's (u, v) belongs to, with
        /// the same base); the other (u, v) is appended when rpSurface2 is null.
        /// </summary>
        public override void LoadJacobian(ref int rlNumEquations, ref int rlNumParameters, int lRailIndex, IwSurface rpSurface1,
            ref int rlSurf1Offset, IwSurface rpSurface2, ref int rlSurf2Offset, List<double> crX, List<double> rF,
            RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            ResolveFilletColumns(ref rlNumParameters, rpSurface2, ref rlSurf2Offset, 0, out _);
            int lRow = rlNumEquations;
            ClearFilletRows(lRow, 3, rF, pOptJacobian);
            IwFilletSide rail = EvaluateFilletSide(lRailIndex, new IwVector2d(crX[rlSurf1Offset], crX[rlSurf1Offset + 1]));
            IwFilletSide other = EvaluateFilletSide(1 - lRailIndex, new IwVector2d(crX[rlSurf2Offset], crX[rlSurf2Offset + 1]));
            LoadCentreRows(lRow, rail, rlSurf1Offset, other, rlSurf2Offset, rF, pOptJacobian);
            rlNumEquations += 3;
            rbFoundAnswer = FilletRowsSatisfied(lRow, 3, rF, rail.m_vCentre);
        }
    }
}
