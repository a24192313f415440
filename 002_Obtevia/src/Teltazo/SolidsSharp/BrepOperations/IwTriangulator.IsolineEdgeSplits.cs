using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;

namespace Teltazo.SolidsSharp.BrepOperations
{
    public partial class IwTriangulator
    {
        /// <summary>
        /// For an edgeuse whose trim curve is a straight UV line, the normalized edge parameters
        /// (0 and 1 included, ascending) where that line crosses the grid's iso lines, so the
        /// edge's tessellation has a vertex on every grid line it crosses. The trim curve is
        /// parameterized like the edge, so the fraction along the UV segment is the normalized
        /// edge parameter. Null when the trim curve is not a line, is degenerate, or crosses no
        /// grid line (the edge is then tessellated on its own).
        /// </summary>
        private static List<double>? GetEdgeSplitsAccordingToIsolines(IwEdgeuse edgeuse, ISurfaceTessellationGrid grid)
        {
            if (edgeuse.UVTrimCurve is not IwLine uvLine)
            {
                return null;
            }
            IwExtent1d edgeInterval = edgeuse.Edge.Interval;
            uvLine.EvaluatePoint(edgeInterval.Min, out IwVector3d uvStart);
            uvLine.EvaluatePoint(edgeInterval.Max, out IwVector3d uvEnd);
            IwVector3d uvVector = uvEnd - uvStart;
            uvVector.z = 0.0;
            if (uvVector.IsZeroVector())
            {
                return null;
            }
            var splits = new List<double>();
            grid.FindIsoLineSplits(uvStart, uvVector, new IwExtent1d(0.0, 1.0), splits);
            return splits.Count > 2 ? splits : null;
        }
    }
}
