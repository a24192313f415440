using System.Threading.Tasks;
using Teltazo.SolidsSharp.Core;
using Obtevia.CalculationBasis;

namespace Obtevia;

public static partial class Procs
{
    public partial class ConnectLayersProcedure
    {
        /// <summary>
        /// The horizontal direction a vertical layer faces: the outward normal of its reference
        /// lead surface with the vertical part removed, unit length. Null without lead surfaces or
        /// when that normal is vertical.
        /// </summary>
        private static async Task<IwVector3d?> GetHorizontalNormalProjection(QGuid layer, Model model, ScopeFilter scopeFilter)
        {
            var (leadSurfaces, _, error) = await layer.GetLeadSurfacesWithBreps(model, scopeFilter);
            if (error != null || leadSurfaces == null)
                return null;
            var normal = leadSurfaces.GetOutwardRefNormal();
            var horizontal = new IwVector3d(normal.x, normal.y, 0);
            if (horizontal.Length() < 1e-6)
                return null;
            return horizontal.Normalize();
        }
    }
}
