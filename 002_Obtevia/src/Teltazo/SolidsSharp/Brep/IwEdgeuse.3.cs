using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Brep
{
    public partial class IwEdgeuse
    {
        /// <summary>
        /// The edgeuse's unit binormal (in its face, perpendicular to the edge, pointing into the
        /// face, as EvaluateBinormal gives it) at the edge parameter closest to the point; the
        /// middle of the edge when the closest point cannot be found.
        /// </summary>
        public void ReverseCalculateBinormal(IwVector3d crPoint, out IwVector3d rBinormal)
        {
            IwEdge pEdge = Edge;
            pEdge.ClosestPoint(crPoint, out bool bFound, out double dParameter, out _);
            if (!bFound)
            {
                dParameter = pEdge.Interval.Evaluate(0.5);
            }
            EvaluateBinormal(dParameter, false, out _, out rBinormal);
        }
    }
}
