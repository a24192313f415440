using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.Geometry
{
    /// <summary>
    /// A point where two or more extendable curves meet, with each curve's half connection. An
    /// overlap of two curves is a range intersection, from Point to its other point.
    /// </summary>
    public readonly struct CurvesIntersection
    {
        private readonly List<HalfConnection> _edges;

        public IEnumerable<HalfConnection> Edges => _edges;

        public readonly IwVector3d Point;

        /// <summary>
        /// The far end of an overlap; null for a point intersection.
        /// </summary>
        public readonly IwVector3d? OtherPoint;

        public bool RangeIntersection => OtherPoint != null;

        public CurvesIntersection(HalfConnection connection, HalfConnection otherConnection, IwVector3d point,
            IwVector3d? otherPoint)
        {
            _edges = new List<HalfConnection> { connection, otherConnection };
            Point = point;
            OtherPoint = otherPoint;
        }

        /// <summary>
        /// A point intersection of all the given half connections.
        /// </summary>
        public CurvesIntersection(IEnumerable<HalfConnection> connections, IwVector3d point)
        {
            _edges = connections.ToList();
            Point = point;
            OtherPoint = null;
        }

        /// <summary>
        /// The half connection of the given curve, or null when the curve is not part of this
        /// intersection.
        /// </summary>
        public HalfConnection? GetConnectionFromEdge(ExtendableCurve extCurve)
        {
            foreach (var connection in _edges)
            {
                if (ReferenceEquals(connection.ExtCurve, extCurve))
                    return connection;
            }
            return null;
        }
    }
}
