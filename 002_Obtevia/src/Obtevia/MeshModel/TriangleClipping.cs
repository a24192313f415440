using System;
using System.Collections.Generic;

namespace Obtevia.MeshModel
{
    /// <summary>
    /// Boolean difference of two triangles on an integer grid, for the occlusion tests: the part
    /// of one triangle that another does not cover, as triangles.
    /// </summary>
    internal static class TriangleClipping
    {
        public readonly struct Triangle2D
        {
            public readonly Vector2<uint> P1;
            public readonly Vector2<uint> P2;
            public readonly Vector2<uint> P3;

            public Triangle2D(Vector2<uint> p1, Vector2<uint> p2, Vector2<uint> p3)
            {
                P1 = p1;
                P2 = p2;
                P3 = p3;
            }

            /// <summary>
            /// Twice the signed area; positive for counter-clockwise triangles.
            /// </summary>
            public long DoubleSignedArea
                => ((long)P2.X - P1.X) * ((long)P3.Y - P1.Y) - ((long)P2.Y - P1.Y) * ((long)P3.X - P1.X);

            /// <summary>
            /// A triangle is valid when it is counter-clockwise and not degenerate.
            /// </summary>
            public bool Valid => DoubleSignedArea > 0;

            /// <summary>
            /// The same triangle in counter-clockwise order.
            /// </summary>
            public Triangle2D CounterClockwise() => DoubleSignedArea < 0 ? new Triangle2D(P1, P3, P2) : this;

            public bool BoundsDisjoint(in Triangle2D other)
            {
                uint minX = Math.Min(P1.X, Math.Min(P2.X, P3.X)), maxX = Math.Max(P1.X, Math.Max(P2.X, P3.X));
                uint minY = Math.Min(P1.Y, Math.Min(P2.Y, P3.Y)), maxY = Math.Max(P1.Y, Math.Max(P2.Y, P3.Y));
                uint oMinX = Math.Min(other.P1.X, Math.Min(other.P2.X, other.P3.X)), oMaxX = Math.Max(other.P1.X, Math.Max(other.P2.X, other.P3.X));
                uint oMinY = Math.Min(other.P1.Y, Math.Min(other.P2.Y, other.P3.Y)), oMaxY = Math.Max(other.P1.Y, Math.Max(other.P2.Y, other.P3.Y));
                return maxX < oMinX || oMaxX < minX || maxY < oMinY || oMaxY < minY;
            }
        }

        /// <summary>
        /// Writes into output the triangles covering left minus right and returns their number.
        /// The right triangle is convex, so the difference is the union of the pieces of left
        /// beyond each of right's edges (and inside the edges before it); each piece is convex and
        /// is fanned into triangles. Cut points are rounded to the grid. An invalid right
        /// triangle covers nothing (left comes back whole); an invalid left one leaves nothing.
        /// Throws when output is too small (12 triangles always suffice).
        /// </summary>
        public static int Subtract(in Triangle2D left, in Triangle2D right, Span<Triangle2D> output)
        {
            if (!left.Valid) return 0;
            if (!right.Valid || left.BoundsDisjoint(in right))
            {
                Put(output, 0, left);
                return 1;
            }

            List<(double X, double Y)> current = new() { (left.P1.X, left.P1.Y), (left.P2.X, left.P2.Y), (left.P3.X, left.P3.Y) };
            Vector2<uint>[] corners = { right.P1, right.P2, right.P3 };
            int count = 0;

            for (int e = 0; e < 3 && current.Count >= 3; e++)
            {
                Vector2<uint> q1 = corners[e];
                Vector2<uint> q2 = corners[(e + 1) % 3];
                List<(double X, double Y)> outside = Clip(current, q1, q2, keepLeft: false);
                List<(double X, double Y)> inside = Clip(current, q1, q2, keepLeft: true);

                for (int i = 1; i + 1 < outside.Count; i++)
                {
                    Triangle2D piece = new(Round(outside[0]), Round(outside[i]), Round(outside[i + 1]));
                    if (!piece.Valid) continue;
                    Put(output, count++, piece);
                }
                current = inside;
            }

            return count;
        }

        private static void Put(Span<Triangle2D> output, int index, in Triangle2D triangle)
        {
            if (index >= output.Length) throw new ArgumentException("TriangleClipping.Subtract: output span too small");
            output[index] = triangle;
        }

        private static Vector2<uint> Round((double X, double Y) p)
            => new((uint)Math.Max(0, Math.Round(p.X)), (uint)Math.Max(0, Math.Round(p.Y)));

        /// <summary>
        /// Sutherland–Hodgman clipping of a convex polygon by the line q1-q2: keeps the part on
        /// the left (counter-clockwise interior side) or on the right of the directed line.
        /// </summary>
        private static List<(double X, double Y)> Clip(List<(double X, double Y)> polygon, Vector2<uint> q1, Vector2<uint> q2, bool keepLeft)
        {
            double dx = (double)q2.X - q1.X;
            double dy = (double)q2.Y - q1.Y;
            double Side((double X, double Y) p) => dx * (p.Y - q1.Y) - dy * (p.X - q1.X);

            List<(double X, double Y)> result = new(polygon.Count + 2);
            for (int i = 0; i < polygon.Count; i++)
            {
                var a = polygon[i];
                var b = polygon[(i + 1) % polygon.Count];
                double sa = Side(a);
                double sb = Side(b);
                bool aIn = keepLeft ? sa >= 0 : sa <= 0;
                bool bIn = keepLeft ? sb >= 0 : sb <= 0;

                if (aIn) result.Add(a);
                // A vertex on the line counts as on both sides, so a crossing always has sa and sb
                // of opposite, nonzero signs.
                if (aIn != bIn)
                {
                    double t = sa / (sa - sb);
                    result.Add((a.X + t * (b.X - a.X), a.Y + t * (b.Y - a.Y)));
                }
            }
            return result;
        }
    }
}
