/*
 * Constant-radius assisted fillet surface that takes two fillet radii and a tower angle for one
 * edgeuse. The tolerances, both radii and the edgeuse go straight to the assisted base class, and
 * the tower angle is held in this class.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    /**
     * @brief All of these fillet surfaces will use the constant radius assister as their principle
     */
    public class IwEiffelTowerFS : IwConstantRadiusAssistedFS
    {
        private double m_dTowerAngle;

        /// <summary>
        /// Unlike the secant variant, the two radii are passed separately, so the two sides of the
        /// fillet may take different radii.
        /// </summary>
        public IwEiffelTowerFS(double dApproximationTol,
                               double dAngleTolerance,
                               double dTangencyTolerance,
                               double dFilletRadius1,
                               double dFilletRadius2,
                               double dTowerAngle,
                               IwEdgeuse pEdgeuse)
            : base(dApproximationTol,
                   dAngleTolerance,
                   dTangencyTolerance,
                   dFilletRadius1,
                   dFilletRadius2,
                   pEdgeuse)
        {
            m_dTowerAngle = dTowerAngle;
        }

        public override void GetName(string pcMyName)
        {
            pcMyName = "IwEffleTowerFS";
        }
    }
}
