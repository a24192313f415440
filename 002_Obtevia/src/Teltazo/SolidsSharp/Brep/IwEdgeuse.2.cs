using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwEdgeuse
    {
        /// <summary>
        /// Draws the edge's curve over its interval and the start point of this use, so the
        /// direction of the use shows.
        /// </summary>
        public override void Draw()
        {
            var pEdge = Edge;
            if (pEdge == null)
                return;
            pEdge.Draw();
            var pStart = Orientation == IwOrientationType.OppositeOrientation ? pEdge.EndVertex : pEdge.StartVertex;
            pStart?.Draw();
        }
    }
}
