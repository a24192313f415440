/*
 * Evaluates the equations that make two fillet rails meet, each rail taken from its own fillet
 * solver. When a Jacobian is given, Evaluate first zeroes every Jacobian entry and the matching
 * residual rows. It then has each solver load its rail's rows through LoadJacobian. The row index
 * and row count are passed by reference, so the second load continues from where the first one
 * left them. The solution state is reported only through rbFoundAnswer.
 */
using System.Buffers;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Fillet
{
    using IwSurface = Surface.IwSurface;
    using RefMatrix = Core.RefMatrix;
    using Teltazo.SolidsSharp.Performance;

    /// <summary>
    /// ＜summary＞
    /// The Intersect object for Surface / Surface.
    /// ＜/summary＞
    /// </summary>
    public class IwRailRailIntersectENFO : IwEvalNFunctionsObject
    {
        private int m_lRailIndex;
        private IwFilletSolver m_crFilletSolver;

        private int m_lOtherRailIndex;
        private IwFilletSolver m_crOtherFilletSolver;

        public IwRailRailIntersectENFO(int lRailIndex, IwFilletSolver crFilletSolver, int lOtherRailIndex, IwFilletSolver crOtherFilletSolver) : base()
        {
            m_lRailIndex = lRailIndex;
            m_crFilletSolver = crFilletSolver;
            m_lOtherRailIndex = lOtherRailIndex;
            m_crOtherFilletSolver = crOtherFilletSolver;
        }

        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            rbFoundAnswer = false;
            // Zeroing happens only when a Jacobian is supplied, and rF is cleared only for as many
            // rows as the Jacobian has. With an empty Jacobian, the residuals keep whatever values
            // they came in with until the loads overwrite them.
            if (!pOptJacobian.IsEmpty)
            {
                // Set the DF/DU, DF/DV, and DF/DT to zero.
                for (int i = 0; i < pOptJacobian.NumberOfRows; i++)
                {
                    for (int j = 0; j < pOptJacobian.NumberOfColumns; j++)
                    {
                        pOptJacobian[i, j] = 0.0;
                    }
                    rF[i] = 0.0;
                }
            }

            // Get the 2 points on the surfaces and give that point as the left
            // hand side of the equation.  
            int lFirstIndex = 0;
            // The first solver's rows start at row 0 and span two rows.
            int lRowCount = 2;
            IwSurface pUsedSurface = m_crFilletSolver.GetSurface(m_lRailIndex);
            int lCurveParamCount = 0;
            IwSurface vDummyArray = null;
            int lDummyUVCurveIndex = 0;
            m_crFilletSolver.LoadJacobian(ref lFirstIndex, ref lRowCount, m_lRailIndex, pUsedSurface, ref lCurveParamCount, vDummyArray, ref lDummyUVCurveIndex, crX, rF, pOptJacobian, out bool fOkay1);

            vDummyArray = null;
            // The counters changed by the first load feed this call, so the other rail's rows
            // follow the first rail's rows instead of overwriting them.
            m_crOtherFilletSolver.LoadJacobian(ref lFirstIndex, ref lRowCount, m_lOtherRailIndex, pUsedSurface, ref lCurveParamCount, vDummyArray, ref lDummyUVCurveIndex, crX, rF, pOptJacobian, out bool fOkay2);
            if (fOkay1 == true && fOkay2 == true)
            {
                rbFoundAnswer = true;
            }
            // The return value is false on every path; only rbFoundAnswer tells whether both loads
            // succeeded.
            return false;
        }
    };
}
