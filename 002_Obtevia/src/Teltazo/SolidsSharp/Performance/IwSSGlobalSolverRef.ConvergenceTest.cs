using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Performance
{
    public partial class IwSSGlobalSolverRef
    {
        /// <summary>
        /// Whether a local surface-surface answer is a real one: the points coincide within the
        /// solver tolerance, or the segment joining them is normal to both surfaces (within a
        /// degree), as a distance extremum must be.
        /// </summary>
        private bool PassSurfaceSurfaceConvergenceTest(IwSurface crSurface0, IwVector2d crUV0, IwSurface crSurface1, IwVector2d crUV1)
        {
            crSurface0.EvaluateNormal(crUV0, true, true, out IwVector3d vPoint0, out IwVector3d vNormal0);
            crSurface1.EvaluateNormal(crUV1, true, true, out IwVector3d vPoint1, out IwVector3d vNormal1);
            IwVector3d w = vPoint1 - vPoint0;
            double dDistance = w.Length();
            if (dDistance <= Math.Max(m_d3dTolerance, 1e-12 * (1.0 + vPoint0.MaxDimension)))
                return true;
            if (vNormal0.Unitize() != IwStatus.Success || vNormal1.Unitize() != IwStatus.Success)
                return false;
            double dCosLimit = Math.Cos(Math.PI / 180.0);
            w /= dDistance;
            return Math.Abs(w.Dot(vNormal0)) >= dCosLimit && Math.Abs(w.Dot(vNormal1)) >= dCosLimit;
        }
    }
}
