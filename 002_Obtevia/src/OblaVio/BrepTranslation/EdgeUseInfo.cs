/*
 * Pairs an EdgeInfo with the orientation in which a loop traverses it. Draw delegates to the edge
 * and ignores that orientation.
 */
namespace OblaVio.BrepTranslation
{
    using Teltazo.SolidsSharp.Core;

    public struct EdgeUseInfo
    {
        public readonly IwOrientationType OrientationInLoop;
        public readonly EdgeInfo Edge;

        public EdgeUseInfo(IwOrientationType orientationInLoop, EdgeInfo edge)
        {
            this.OrientationInLoop = orientationInLoop;
            this.Edge = edge;
        }

        public void Draw()
        {
            this.Edge.Draw();
        }
    }
}
