/*
 * Passes its three arguments unchanged to the IwFilletSphereSolveENFO base constructor and adds no
 * behaviour of its own.
 */
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Fillet
{
    public class IwGuessSphereSolveENFO : IwFilletSphereSolveENFO
    {
        public IwGuessSphereSolveENFO(IwVector3d crSphereCenter, double dSphereRadius, IwFilletSolver crFilletSolver)
            : base(crSphereCenter, dSphereRadius, crFilletSolver)
        {
        }
    }
}
