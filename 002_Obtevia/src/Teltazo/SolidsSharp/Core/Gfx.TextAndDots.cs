using System.Collections.Generic;

namespace Teltazo.SolidsSharp.Core
{
    /// <summary>
    /// The stroke text of the debug window: characters are polylines in a unit cell (width
    /// 0..0.4, capitals 0..1), placed at a point in the text placement's frame and scaled.
    /// </summary>
    public partial class Gfx
    {
        /// <summary>Horizontal advance from one character cell to the next, in cell units.</summary>
        private const double CharacterAdvance = 0.5;

        /// <summary>Vertical advance from one line to the next, in cell units.</summary>
        private const double LineAdvance = 1.5;

        /// <summary>
        /// Draws the string from the point (in the text placement's frame) with the scale:
        /// characters one cell advance apart, a new line for '\n' back at the starting point's
        /// x and one line advance down.
        /// </summary>
        public static void DrawString(string str, IwVector3d point, double scale)
        {
            if (string.IsNullOrEmpty(str))
                return;
            IwVector3d lineStart = point;
            IwVector3d position = point;
            foreach (char ch in str)
            {
                if (ch == '\n')
                {
                    lineStart = lineStart + new IwVector3d(0.0, -LineAdvance * scale, 0.0);
                    position = lineStart;
                    continue;
                }
                DrawCharacter(ch, position, scale);
                position = position + new IwVector3d(CharacterAdvance * scale, 0.0, 0.0);
            }
        }

        /// <summary>
        /// Draws one stroke of a character: the cell coordinates scaled, moved to the point and
        /// taken through the text placement, as a polyline.
        /// </summary>
        public static void DrawPartialCharacter(IwVector3d point, double scale, List<IwVector3d> curve)
        {
            if (curve == null || curve.Count == 0)
                return;
            IwAxis2Placement frame = TextPlacement();
            var world = new List<IwVector3d>(curve.Count);
            foreach (IwVector3d cellPoint in curve)
                world.Add(frame.TransformPoint(point + cellPoint * scale));
            if (world.Count == 1)
                DrawPoint(world[0]);
            else
                DrawPolyLine(world);
        }

        /// <summary>
        /// Draws a dot: the square of a tenth of the cell whose lower-left corner is at the cell
        /// position, outlined and crossed so it reads as filled.
        /// </summary>
        public static void DrawDot(IwVector3d cellPosition, IwVector3d point, double scale)
        {
            const double size = 0.1;
            IwVector3d a = cellPosition;
            IwVector3d b = cellPosition + new IwVector3d(size, 0.0, 0.0);
            IwVector3d c = cellPosition + new IwVector3d(size, size, 0.0);
            IwVector3d d = cellPosition + new IwVector3d(0.0, size, 0.0);
            DrawPartialCharacter(point, scale, new List<IwVector3d> { a, b, c, d, a, c });
            DrawPartialCharacter(point, scale, new List<IwVector3d> { b, d });
        }

        /// <summary>
        /// Adds to the stroke the closed right-hand half-loop of B, P and R based at the point:
        /// along the bottom to x 0.3, round the right side (x 0.4) to the top at half a cell up,
        /// and back down the stem at x 0.
        /// </summary>
        public static void SemiCircleRight(IwVector3d basePoint, List<IwVector3d> curve)
        {
            curve.Add(basePoint);
            curve.Add(basePoint + new IwVector3d(0.3, 0.0, 0.0));
            curve.Add(basePoint + new IwVector3d(0.4, 0.1, 0.0));
            curve.Add(basePoint + new IwVector3d(0.4, 0.4, 0.0));
            curve.Add(basePoint + new IwVector3d(0.3, 0.5, 0.0));
            curve.Add(basePoint + new IwVector3d(0.0, 0.5, 0.0));
            curve.Add(basePoint);
        }
    }
}
