/*
 * Maps EdgeInfo descriptions to the IwEdge built for them. EdgeInfo does not override equality, so
 * keys match by reference. Adding a key again replaces its edge, and a missing key yields null.
 */
namespace OblaVio.BrepTranslation
{
    using System.Collections.Generic;
    using Teltazo.SolidsSharp.Brep;
    using Teltazo.SolidsSharp.Core;

    public class EdgeCache
    {
        private Dictionary<EdgeInfo, IwEdge> infoToEdge;

        public EdgeCache()
        {
            this.infoToEdge = new Dictionary<EdgeInfo, IwEdge>();
        }

        public void AddEdge(EdgeInfo edgeInfo, IwEdge edge)
        {
            this.infoToEdge[edgeInfo] = edge;
        }

        public IwEdge GetEdge(EdgeInfo edgeInfo)
        {
            IwEdge edge;
            if (this.infoToEdge.TryGetValue(edgeInfo, out edge))
            {
                return edge;
            }

            return null;
        }
    }
}
