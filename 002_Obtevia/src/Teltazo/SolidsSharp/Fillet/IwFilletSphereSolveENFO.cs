/*
 * Holds the inputs for a sphere-based equation object: a sphere centre and radius, plane
 * coefficients, a plane-adjust flag and the fillet solver it reads from. The constructor seeds the
 * plane from the sphere values and leaves the flag false, and SetPlaneAdjusts changes that flag.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using System.Numerics;

namespace Teltazo.SolidsSharp.Fillet
{
    /// <summary>
    /// ＜summary＞
    /// An object with functions on which to do 3 variable nonlinear equations.
    /// ＜/summary＞
    /// </summary>
    public partial class IwFilletSphereSolveENFO : IwEvalNFunctionsObject
    {
        public IwVector3d m_vSphereCenter;
        public double m_dSphereRadius;
        public IwVector3d m_vPlaneABC;
        public double m_dPlaneD;
        public bool m_bPlaneAdjusts;
        public IwFilletSolver m_crFilletSolver;

        public IwFilletSphereSolveENFO(IwVector3d crSphereCenter, double dSphereRadius, IwFilletSolver crFilletSolver) : base()
        {
            m_vSphereCenter = crSphereCenter;
            m_dSphereRadius = dSphereRadius;
            // The plane coefficients start as copies of the sphere centre and radius, not of a
            // separate plane argument.
            m_vPlaneABC = crSphereCenter;
            m_dPlaneD = dSphereRadius;
            // The flag starts false, so plane adjustment is off unless SetPlaneAdjusts(true) is
            // called.
            m_bPlaneAdjusts = false;
            m_crFilletSolver = crFilletSolver;
        }

        public void SetPlaneAdjusts(bool  bPlaneAdjusts)
        {
            m_bPlaneAdjusts = bPlaneAdjusts;
        }
    };
}
