using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Surface;

namespace Teltazo.SolidsSharp.Fillet
{
    public abstract partial class IwFilletCorner
    {
        /// <summary>
        /// Whether the corner patch is made of analytic surfaces only (the executive makes pure
        /// analytic fillets and every corner surface computed is analytic), so the patch's face
        /// is made directly from them.
        /// </summary>
        public bool IsAnalyticCorner()
        {
            if (!m_pExecutive.UsePureAnalytics || m_vSurfaces.Count == 0)
            {
                return false;
            }
            foreach (IwSurface pSurface in m_vSurfaces)
            {
                if (pSurface is not IwAnalyticSurface)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Whether the side edge of the edgeuse (an unfilleted edge at the corner) is concave
        /// (not a convex radial sector); the face returned is the side edge's face that is not
        /// one of the solver's two faces (the face the fillet's rail is extended onto), null when
        /// the edge is convex.
        /// </summary>
        public static bool my_check_edge_concavity(IwFilletSolver pSolver, IwEdgeuse pSideEU, out IwFace? rpConcaveFace)
        {
            rpConcaveFace = null;
            if (pSideEU.IsConvexRadialSector(4, false))
            {
                return false;
            }
            var solverFaces = new List<IwFace?> { pSolver.GetEdgeuse(0)?.Face, pSolver.GetEdgeuse(1)?.Face };
            IwFace pFace = pSideEU.Face;
            IwFace pRadialFace = pSideEU.Radial.Face;
            rpConcaveFace = !solverFaces.Contains(pFace) ? pFace : !solverFaces.Contains(pRadialFace) ? pRadialFace : pFace;
            return true;
        }
    }
}
