/*
 * Samples points and parameters along face loops, body edges and single edge uses. All point
 * sampling goes through SampleEdgeUseParams, which asks the edge curve for parameters over the
 * edge's interval, reversed when the edge use runs against the edge. SampleLoopUse clears and
 * refills a caller's list, and the face methods build on it, including one that drops the samples
 * onto the surface to get a UV box.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Performance;
using Obtevia;
using System.Collections.Generic;
using System.Linq;
using OblaVio.CurveAnalysis;

namespace OblaVio.BrepAnalysis {
    public static class BrepSampling {
        public static List<IwVector3d> SampleOuterFaceEdges(this IwFace face, int numberCurvedEdgeSamples) {
            // Get modelspace edge points
            var loopUse = face.UpwardFaceuse.LoopuseList.ListHead;
            var samplePoints = new List<IwVector3d>();
            SampleLoopUse(loopUse, numberCurvedEdgeSamples, samplePoints);

            return samplePoints;
        }

        public static List<IwVector3d> SampleFaceEdges(this IwFace face, int numberCurvedEdgeSamples) {
            // Get modelspace edge points
            var samplePoints = new List<IwVector3d>();
            // SampleLoopUse clears this scratch list on each call, so its contents are copied into
            // the result before the next loop overwrites them.
            var tempSamplePoints = new List<IwVector3d>();
            foreach (var loopUse in face.UpwardFaceuse.EnumerateLoopuses()) {
                SampleLoopUse(loopUse, numberCurvedEdgeSamples, tempSamplePoints);
                samplePoints.AddRange(tempSamplePoints);
            }

            return samplePoints;
        }

        public static List<IwVector3d> SampleBrepEdges(this IwBrep brep, int numberCurvedEdgeSamples) {
            // Each edge is sampled once through its primary edge use with both ends included, so a
            // vertex shared by several edges appears once per edge.
            return brep.EnumerateEdges().SelectMany(e => SampleEdgeUse(e.PrimaryEdgeuse, true, true, numberCurvedEdgeSamples)).ToList();
        }

        public static IEnumerable<IwVector3d> SampleEdgeUse(this IwEdgeuse edgeUse, bool includeStart, bool includeEnd, int numberCurvedEdgeSamples) {
            var curve = edgeUse.Edge.Curve;
            // The points are produced lazily and are evaluated only when the sequence is
            // enumerated.
            return SampleEdgeUseParams(edgeUse, includeStart, includeEnd, numberCurvedEdgeSamples)
                .Select(p => {
                    curve.EvaluatePoint(p, out IwVector3d point);
                    return point;
                });
        }

        public static List<(IwVector3d Point, IwVector3d Binormal)> SampleBinormals(this IwEdgeuse edgeUse, bool includeStart, bool includeEnd, int numberCurvedEdgeSamples) {
            return SampleEdgeUseParams(edgeUse, includeStart, includeEnd, numberCurvedEdgeSamples)
                .Select(p => {
                    edgeUse.EvaluateBinormal(p, false, out var point, out var binormal);
                    return (point, binormal);
                }).ToList();
        }

        public static IEnumerable<double> SampleEdgeUseParams(this IwEdgeuse edgeUse, bool includeStart, bool includeEnd, int numberCurvedEdgeSamples) {
            // The reverse flag is set when the edge use is oppositely oriented, so parameters
            // follow the edge use's direction rather than the curve's.
            return edgeUse.Edge.Curve.SampleCurveParams(edgeUse.Edge.Interval, includeStart, includeEnd, edgeUse.Orientation == IwOrientationType.OppositeOrientation, numberCurvedEdgeSamples);
        }

        /// <summary>
        /// Samples the edges of a face to create a UV interval that contains all edges points.
        /// </summary>
        public static IwExtent2d? GetFaceUVDomainFromEdgeSamples(this IwFace face, int numberCurvedEdgeSamples) {
            // Get modelspace edge points
            var loopUse = face.UpwardFaceuse.LoopuseList.ListHead;
            var samplePoints = new List<IwVector3d>();
            SampleLoopUse(loopUse, numberCurvedEdgeSamples, samplePoints);

            IwExtent2dBuilder uvExtentBuilder = new IwExtent2dBuilder();
            foreach (var point in samplePoints) {
                // Points that cannot be dropped onto the surface are left out of the UV box.
                var uv = face.Surface.DropPoint(point);
                if (uv.HasValue) {
                    var uv_ = uv.Value;
                    uvExtentBuilder.AddPoint(in uv_);
                }
            }

            return uvExtentBuilder.ToExtent();
        }

        public static void SampleLoopUse(this IwLoopuse loopUse, int numberCurvedEdgeSamples, List<IwVector3d> samplePoints) {
            // The list is cleared first, so earlier contents are lost.
            samplePoints.Clear();
            foreach (var edgeUse in loopUse.EnumerateEdgeuses()) {
                // Each edge use contributes its start but not its end; in a loop the end of one
                // edge use is the start of the next, so shared corners are not repeated.
                samplePoints.AddRange(SampleEdgeUse(edgeUse, true, false, numberCurvedEdgeSamples));
            }
        }
    }
}
