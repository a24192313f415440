using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Fillet
{
    public partial class IwFilletInterface
    {
        /// <summary>
        /// The edgeuse a fillet of the edge would be built on (IwFilletExecutive.GetFilletEdgeuse
        /// with the least blend angle, one degree), or null when the edge cannot be filleted;
        /// used to drop targets that no longer name a fillet edge.
        /// </summary>
        public static IwEdgeuse? my_get_fillet_edgeuse2(IwEdge pEdge)
        {
            return IwFilletExecutive.GetFilletEdgeuse(pEdge, IwMath.DegreesToRadians(1.0));
        }
    }
}
