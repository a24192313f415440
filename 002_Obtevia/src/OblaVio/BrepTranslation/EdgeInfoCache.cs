/*
 * Looks up EdgeInfo records either by a source edge object of type E or by an ordered pair of
 * end-point objects of type P. AddEdgeInfo and AddStraightEdgeInfo fill the two dictionaries
 * independently, and a later add replaces an earlier one for the same key.
 */
namespace OblaVio.BrepTranslation
{
    using System.Collections.Generic;
    using System.Linq;
    using Teltazo.SolidsSharp.Brep;
    using Teltazo.SolidsSharp.Core;
    using Teltazo.SolidsSharp.Curve;
    using OblaVio.MathUtilities;

    public class EdgeInfoCache<E, P>
        where E : class
        where P : class
    {
        private Dictionary<E, EdgeInfo> EdgeToInfo;
        /// <summary>
        /// Keys are ordered pairs, so (a, b) and (b, a) are separate entries.
        /// </summary>
        private Dictionary<(P, P), EdgeInfo> endPointsToInfo;

        public EdgeInfoCache()
        {
            this.EdgeToInfo = new Dictionary<E, EdgeInfo>();
            this.endPointsToInfo = new Dictionary<(P, P), EdgeInfo>();
        }

        public void AddEdgeInfo(E edge, EdgeInfo edgeInfo)
        {
            this.EdgeToInfo[edge] = edgeInfo;
        }

        public EdgeInfo GetEdgeInfo(E edge)
        {
            EdgeInfo edgeInfo;
            if (this.EdgeToInfo.TryGetValue(edge, out edgeInfo))
            {
                return edgeInfo;
            }

            return null;
        }

        /// <summary>
        /// This scans every entry added by AddEdgeInfo, not the end-point map. It matches only
        /// straight edges that run in the same direction as the line within distTol, and with no
        /// match the default pair's null value is returned.
        /// </summary>
        public EdgeInfo GetStraightEdgeInfo(IwLine line, double distTol)
        {
            return this.EdgeToInfo.FirstOrDefault((pair) =>
                 pair.Value.IsStraight &&
                 VectorCompare.Equal(pair.Value.StartPoint, line.StartPoint, distTol) &&
                 pair.Value.EndPoint != null && VectorCompare.Equal(pair.Value.EndPoint.GetValueOrDefault(), line.EndPoint, distTol)).Value;
        }

        public void AddStraightEdgeInfo(P endPt1, P endPt2, EdgeInfo edgeInfo)
        {
            this.endPointsToInfo[(endPt1, endPt2)] = edgeInfo;
        }

        public EdgeInfo GetStraightEdgeInfo(P startPt, P endPt)
        {
            EdgeInfo edgeInfo;
            if (this.endPointsToInfo.TryGetValue((startPt, endPt), out edgeInfo))
            {
                return edgeInfo;
            }

            return null;
        }
    }
}
