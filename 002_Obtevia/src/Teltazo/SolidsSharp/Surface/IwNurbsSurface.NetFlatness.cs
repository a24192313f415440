/*
 * Measures how far a rectangular window of a control net is from flat, separately along u and
 * along v. ComputePartialNetConstants clamps the window to the net, then in two passes turns each
 * row or column into Euclidean points through GetEuclideanControlPoint and keeps the largest chord
 * height and turning angle found. my_chord_height and my_turning_angle each measure one such
 * polygon, and the one polygon list is cleared and refilled for every row or column.
 */
using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;

namespace Teltazo.SolidsSharp.Surface
{
    public partial class IwNurbsSurface
    {
        /// <summary>
        /// Flatness of the sub-net u0..u1 x v0..v1 of a control net (weighted points with their
        /// weights, or Euclidean points when weights is null). The chord heights are the largest
        /// distances of the net's points from the chords joining the ends of their u rows and v
        /// columns; the angles are the largest total turning (in degrees) of those polygons.
        /// </summary>
        internal static void ComputePartialNetConstants(int u0, int v0, int u1, int v1,
            List<List<IwVector3d>> controlPoints, List<List<double>> weights, bool doChordHeight, bool doAngles,
            out double uChordHeight, out double vChordHeight, out double uAngleDeg, out double vAngleDeg)
        {
            // Results start at zero, so a measure whose flag is off reports 0, and the maxima
            // below grow from there.
            uChordHeight = vChordHeight = uAngleDeg = vAngleDeg = 0.0;
            u0 = Math.Max(u0, 0);
            v0 = Math.Max(v0, 0);
            u1 = Math.Min(u1, controlPoints.Count - 1);
            // The v bound comes from the first row's count, so all rows are taken to be that long.
            v1 = Math.Min(v1, controlPoints[0].Count - 1);
            var polygon = new List<IwVector3d>();
            for (int pass = 0; pass < 2; pass++)
            {
                // Pass 0 walks u rows, one per v index; pass 1 walks v columns, one per u index.
                bool alongU = pass == 0;
                int outerCount = alongU ? v1 - v0 + 1 : u1 - u0 + 1;
                double chord = 0.0, angle = 0.0;
                for (int o = 0; o < outerCount; o++)
                {
                    polygon.Clear();
                    if (alongU)
                        for (int i = u0; i <= u1; i++)
                            polygon.Add(GetEuclideanControlPoint(controlPoints, weights, i, v0 + o));
                    else
                        for (int j = v0; j <= v1; j++)
                            polygon.Add(GetEuclideanControlPoint(controlPoints, weights, u0 + o, j));
                    if (doChordHeight)
                        chord = Math.Max(chord, my_chord_height(polygon));
                    if (doAngles)
                        angle = Math.Max(angle, my_turning_angle(polygon));
                }
                if (alongU)
                {
                    uChordHeight = chord;
                    uAngleDeg = angle;
                }
                else
                {
                    vChordHeight = chord;
                    vAngleDeg = angle;
                }
            }
        }

        private static double my_chord_height(List<IwVector3d> polygon)
        {
            IwVector3d a = polygon[0], b = polygon[polygon.Count - 1];
            IwVector3d ab = b - a;
            double lenSq = ab.LengthSquared();
            double max = 0.0;
            // Only interior points are measured, since the two ends lie on the chord.
            for (int i = 1; i < polygon.Count - 1; i++)
            {
                IwVector3d ap = polygon[i] - a;
                // The distance to the line through the ends is |ap x ab| / |ab|; when the ends
                // coincide it is the distance from the first point. For (0,0,0), (1,1,0), (2,0,0)
                // the middle point is 1 from the chord.
                double d = lenSq > 0.0 ? ap.CrossProduct(ab).Length() / Math.Sqrt(lenSq) : ap.Length();
                max = Math.Max(max, d);
            }
            return max;
        }

        private static double my_turning_angle(List<IwVector3d> polygon)
        {
            double total = 0.0;
            IwVector3d? previous = null;
            for (int i = 1; i < polygon.Count; i++)
            {
                IwVector3d edge = polygon[i] - polygon[i - 1];
                // Repeated points give edges with no direction, so they are skipped and the angle
                // is taken between the edges around them.
                if (edge.IsZeroVector(1e-12))
                    continue;
                // The angles between successive edges add up: for the same three points the edges
                // (1,1,0) and (1,-1,0) give 90 degrees, and a straight polygon gives 0.
                if (previous.HasValue)
                    total += previous.Value.AngleBetweenInDegrees(edge);
                previous = edge;
            }
            return total;
        }
    }
}
