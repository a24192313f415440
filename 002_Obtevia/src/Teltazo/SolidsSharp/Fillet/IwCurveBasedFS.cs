/*
 * Base for fillet solvers that follow a single curve, keeping the original curve and, once one has
 * been made, an extended B-spline copy. EvaluateBaseCurve evaluates the extended copy when present
 * and otherwise the original. A parameter outside that curve's natural interval is first snapped
 * to the nearest end if it lies only slightly outside. Otherwise the curve is extended to reach
 * the parameter, and the extension is stored for later calls.
 */
using System;

using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Fillet
{
    public abstract class IwCurveBasedFS : IwFilletSolver
    {
        // member variables
        public IwCurve m_pOriginal;
        /// <summary>
        /// Set by EvaluateBaseCurve when it extends; later calls start from this curve instead of
        /// m_pOriginal.
        /// </summary>
        public IwBSplineCurve m_pExtended;

        //Allocates a temporary extended curve if needed
        public virtual void EvaluateBaseCurve(double dParameter, int lNumDerivatives,
                                              Span<IwVector3d> aPointAndDerivatives)
        {
            IwCurve pCurve = m_pOriginal;
            if (m_pExtended != null)
            {
                pCurve = m_pExtended;
            }

            IwExtent1d vInterval = pCurve.NaturalInterval;
            if (!vInterval.ContainsValue(dParameter, 1.0e-10))
            {
                // check for edge case where guess is off by numerical precision at the limits
                double dTol = 1.0e-10 * (1.0 + Math.Abs(vInterval.Min) + Math.Abs(vInterval.Max));
                if (dParameter < vInterval.Min && dParameter + dTol > vInterval.Min)
                {
                    dParameter = vInterval.Min;
                }

                if (dParameter > vInterval.Max && dParameter - dTol < vInterval.Max)
                {
                    dParameter = vInterval.Max;
                }

                if (!vInterval.ContainsValue(dParameter, 1.0e-10))
                {
                    // A line is turned into its NURBS form so the B-spline extension below applies
                    // to it; any other curve type reaches the failing assert.
                    if (pCurve is IwLine)
                    {
                        pCurve = (pCurve as IwLine).GetNURBS(false);
                    }

                    if (pCurve is IwBSplineCurve)
                    {
                        IwCurve pExtended = pCurve.CreateExtendedCurve(dParameter,
                            IwContinuityType.GeometricContinuity1, false);

                        // the extended curve currently gets garbage collected
                        m_pExtended = pExtended as IwBSplineCurve;
                        pCurve = pExtended;
                    }
                    else
                    {
                        IwAssert.Fails();
                    }
                }
            }

            pCurve.Evaluate(dParameter, lNumDerivatives, true, aPointAndDerivatives);
        }

        // constructor
        public IwCurveBasedFS(double dApproximationTol, double dAngleTolerance, double dTangencyTolerance) : base(dApproximationTol, dAngleTolerance, dTangencyTolerance)
        {
            m_pOriginal = null;
            m_pExtended = null;
        }

        // query
        public override void GetName(string pcMyName)
        {
            pcMyName = "IwCurveBasedFS";
        }

        public IwCurve GetOriginalCurve()
        {
            return this.m_pOriginal;
        }

        public override IwFilletSolverType SolverType
        {
            get { return IwFilletSolverType.CurveBased; }
        }

    }  // IwCurveBasedFS
} // Teltazo.SolidsSharp.Fillet
