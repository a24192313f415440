using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Fillet
{
    public partial class IwFilletSphereSolveENFO
    {
        /// <summary>
        /// The fillet solver's equations (unknowns u1, v1, u2, v2 and its extras, surface 0 being
        /// the rail side) plus one more: the ball's centre lies on the plane ABC·P + D = 0. Once
        /// the plane adjusts (SetPlaneAdjusts(true), the retry after a failed solve) the midpoint
        /// of the two contact points lies on the plane instead, which keeps the cross section
        /// near the plane where the centre alone cannot reach it. Returns false (the evaluation
        /// never fails by itself); rbFoundAnswer when every equation holds within the solver's
        /// conversion tolerance.
        /// </summary>
        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            IwFilletSolver pSolver = m_crFilletSolver;
            int lRows = 0;
            int lParams = 4;
            int lSurf1 = 0;
            int lSurf2 = 2;
            pSolver.LoadJacobian(ref lRows, ref lParams, 0, pSolver.GetSurface(0), ref lSurf1, pSolver.GetSurface(1), ref lSurf2,
                crX, rF, pOptJacobian, out bool bSolverFound);

            if (!pOptJacobian.IsEmpty)
            {
                for (int j = 0; j < pOptJacobian.NumberOfColumns; j++)
                {
                    pOptJacobian[lRows, j] = 0.0;
                }
            }

            double dPlaneValue;
            IwVector2d uv0 = new IwVector2d(crX[0], crX[1]);
            if (!m_bPlaneAdjusts)
            {
                Span<IwVector3d> aBuffer = stackalloc IwVector3d[4];
                var aDerivs = new Obtevia.Utils.Span2d<IwVector3d>(aBuffer, 2, 2);
                pSolver.GetSurface(0).Evaluate(uv0, 1, 1, true, true, true, aDerivs);
                dPlaneValue = m_vPlaneABC.Dot(aDerivs[0, 0]) + m_dPlaneD;
                if (!pOptJacobian.IsEmpty)
                {
                    pOptJacobian[lRows, 0] = m_vPlaneABC.Dot(aDerivs[1, 0]);
                    pOptJacobian[lRows, 1] = m_vPlaneABC.Dot(aDerivs[0, 1]);
                }
            }
            else
            {
                IwVector2d uv1 = new IwVector2d(crX[2], crX[3]);
                Span<IwVector3d> aBuffer = stackalloc IwVector3d[4];
                var aDerivs = new Obtevia.Utils.Span2d<IwVector3d>(aBuffer, 2, 2);
                pSolver.GetSurface(0).BaseSurface.Evaluate(uv0, 1, 1, true, true, true, aDerivs);
                IwVector3d vContact0 = aDerivs[0, 0];
                double dU0 = 0.5 * m_vPlaneABC.Dot(aDerivs[1, 0]);
                double dV0 = 0.5 * m_vPlaneABC.Dot(aDerivs[0, 1]);
                aBuffer.Clear();
                pSolver.GetSurface(1).BaseSurface.Evaluate(uv1, 1, 1, true, true, true, aDerivs);
                IwVector3d vMiddle = (vContact0 + aDerivs[0, 0]) * 0.5;
                dPlaneValue = m_vPlaneABC.Dot(vMiddle) + m_dPlaneD;
                if (!pOptJacobian.IsEmpty)
                {
                    pOptJacobian[lRows, 0] = dU0;
                    pOptJacobian[lRows, 1] = dV0;
                    pOptJacobian[lRows, 2] = 0.5 * m_vPlaneABC.Dot(aDerivs[1, 0]);
                    pOptJacobian[lRows, 3] = 0.5 * m_vPlaneABC.Dot(aDerivs[0, 1]);
                }
            }
            rF[lRows] = dPlaneValue;
            rbFoundAnswer = bSolverFound && Math.Abs(dPlaneValue) < pSolver.ConversionTol * (1.0 + Math.Abs(m_dPlaneD));
            return false;
        }
    }
}
