/*
 * Constant-radius assisted fillet surface that takes a single radius and a secant angle for one
 * edgeuse, and stores the angle in this class.
 */
using Teltazo.SolidsSharp.Brep;


namespace Teltazo.SolidsSharp.Fillet
{

    public class IwSecantConstantRadiusFS : IwConstantRadiusAssistedFS
    {
        private double m_dSecantAngle;
        /// <summary>
        /// dFilletRadius is passed to the base constructor as both radii, so the assisted fillet
        /// has the same radius on each side.
        /// </summary>
        public IwSecantConstantRadiusFS(double dApproximationTol,
                                          double dAngleTolerance,
                                          double dTangencyTolerance,
                                          double dFilletRadius,
                                          double dSecantAngle,
                                          IwEdgeuse pEdgeuse)
            : base(dApproximationTol, dAngleTolerance, dTangencyTolerance, dFilletRadius, dFilletRadius, pEdgeuse)
        {
            m_dSecantAngle = dSecantAngle;
        }
        public override void GetName(string pcMyName)
        {
            pcMyName = "IwSecantConstantRadiusFS";
        }
    }
}
