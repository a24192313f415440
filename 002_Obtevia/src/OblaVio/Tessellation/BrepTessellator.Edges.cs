/*
 * Turns each brep edge that has a curve into a polyline: points sampled along the edge's interval
 * go into one shared point list, and each two consecutive points of an edge form a segment as an
 * index pair.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace OblaVio.Tessellation
{
    public partial class BrepTessellator
    {
        /// <summary>
        /// The edges of the brep as line segments: each edge curve over its interval, tessellated
        /// to the chord-height tolerance.
        /// </summary>
        public EdgeMeshOutput Edges()
        {
            var points = new List<IwVector3d>();
            var vertexIndices = new List<int>();
            var edgePoints = new List<IwVector3d>();
            foreach (var edge in _brep.EnumerateEdges())
            {
                if (edge.Curve == null)
                    continue;
                // The buffer is reused for every edge, so it must be emptied before each
                // tessellation.
                edgePoints.Clear();
                edge.Curve.TessellateByBisection(edge.Interval, null, IwSrfParamType.UDirection, 0.0, _chordHeightTol, 20.0, 0.0,
                    false, null, edgePoints);
                for (int i = 0; i < edgePoints.Count; i++)
                {
                    // An edge's first point opens no segment, so no segment links it to the
                    // previous edge's last point; five samples give four segments, eight indices.
                    // Points shared by edges are added once per edge.
                    if (i > 0)
                    {
                        vertexIndices.Add(points.Count - 1);
                        vertexIndices.Add(points.Count);
                    }
                    points.Add(edgePoints[i]);
                }
            }
            return new EdgeMeshOutput(vertexIndices, points);
        }
    }
}
