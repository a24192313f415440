/*
 * Builds the equations that tie a point on a UV curve to a fillet rail's point on a surface. The
 * unknowns are x0 for the curve parameter and x1, x2 for u and v. Rows 0 and 1 hold the curve
 * point minus (u, v), and the fillet solver then loads its rail equations from row 2 onward. A
 * solution counts as found only when the solver's load succeeds and both curve residuals fall
 * inside a tolerance scaled by the point's size.
 */
using System;
using System.Buffers;
using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Fillet
{
    using IwSurface = Surface.IwSurface;
    using IwMatrix = Core.IwMatrix;
    using IwExtent1d = Core.IwExtent1d;
    using IwVector3d = Core.IwVector3d;
    using IwCurve = Curve.IwCurve;
    using RefMatrix = Core.RefMatrix;
    using Teltazo.SolidsSharp.Performance;

    /// <summary>
    /// ＜summary＞
    /// The Intersect object for Surface / UVCurve.
    /// ＜/summary＞
    /// </summary>
    public class IwRailUVCurveIntersectENFO : IwEvalNFunctionsObject
    {
        IwCurve m_crUVCurve; // a referenced UVCurve.
        IwExtent1d m_vInterval;// the interval of parameter in UVCurve.
        IwSurface m_crSurfaceOfCurve; // the parent of the UVCurve.
        int m_lRailIndex;
        IwFilletSolver m_crFilletSolver;

        public IwRailUVCurveIntersectENFO(IwCurve crUVCurve, IwExtent1d crInterval, IwSurface crSurfaceOfCurve, int lRailIndex, IwFilletSolver crFilletSolver) : base()
        {
            m_crUVCurve = crUVCurve;
            m_vInterval = crInterval;
            m_crSurfaceOfCurve = crSurfaceOfCurve;
            m_lRailIndex = lRailIndex;
            m_crFilletSolver = crFilletSolver;
        }

        public override bool Evaluate(List<double> crX, List<double> rF, RefMatrix pOptJacobian, out bool rbFoundAnswer)
        {
            rbFoundAnswer = false;

            // Get the point on the UVCurve and give that point as the left
            // hand side of the equation.  
            Span<IwVector3d> deriv = stackalloc IwVector3d[2] { new IwVector3d(), new IwVector3d() };
            // Asking for one derivative fills deriv[0] with the point and deriv[1] with its first
            // derivative. The residuals are x(t) - u and y(t) - v.
            m_crUVCurve.Evaluate(crX[0], 1, true, deriv);
            rF[0] = (deriv[0].x - crX[1]);
            rF[1] = (deriv[0].y - crX[2]);
            if (!pOptJacobian.IsEmpty)
            {
                // These are the partial derivatives of those residuals: the curve tangent with
                // respect to t, and -1 with respect to u or v. Columns 3 onward do not appear in
                // these two rows, so they stay zero.
                pOptJacobian[0, 0] = (deriv[1].x);
                pOptJacobian[0, 1] = (-1.0);
                pOptJacobian[0, 2] = (0.0);
                pOptJacobian[1, 0] = (deriv[1].y);
                pOptJacobian[1, 1] = (0.0);
                pOptJacobian[1, 2] = (-1.0);
                for (int i = 3; i < pOptJacobian.NumberOfColumns; i++)
                {
                    pOptJacobian[0, i] = 0.0;
                    pOptJacobian[1, i] = 0.0;
                }
                // Every row below the first two is cleared before the solver fills them.
                for (int i = 2; i < pOptJacobian.NumberOfRows; ++i)
                {
                    for (int j = 0; j < pOptJacobian.NumberOfColumns; ++j)
                    {
                        pOptJacobian[i, j] = 0.0;
                    }
                    rF[i] = 0.0;
                }
            }

            // Rail rows start at row 2, after the two curve rows, and the count passed in is 3.
            int lFirstIndex = 2;
            int lRowCount = 3;
            IwSurface pUsedSurface = m_crFilletSolver.GetSurface(m_lRailIndex);
            int lUVCurveCount = 1;
            IwSurface pUVCurveSurface = null;
            int lUVCurveIndex = 0;
            m_crFilletSolver.LoadJacobian(ref lFirstIndex, ref lRowCount, m_lRailIndex, pUsedSurface, ref lUVCurveCount, pUVCurveSurface, ref lUVCurveIndex, crX, rF, pOptJacobian, out bool fOkay);
            if (fOkay == true)
            {
                // Check the answers. 
                double dTol = m_crFilletSolver.ConversionTol * (1.0 + deriv[0].MaxDimension);
                if (System.Math.Abs(rF[0]) < dTol && System.Math.Abs(rF[1]) < dTol)
                    rbFoundAnswer = true;
            }
            // The return value is false on every path; rbFoundAnswer carries the result.
            return false;
        }
    };
}
