using System;
using Teltazo.SolidsSharp.Core;

namespace OblaVio.BrepTranslation
{
    public partial struct PolyFaceInfo
    {
        /// <summary>
        /// Draws the segment from start to end and, when the orientation is drawn, an arrow head
        /// at its end: two short strokes turned back by 30 degrees either way in the plane of the
        /// face (the plane through the segment and the normal, or any plane without a normal).
        /// </summary>
        private static void DrawLineArrow(IwVector3d start, IwVector3d end, IwVector3d? normal, bool drawOrientation)
        {
            Gfx.DrawLine(start, end);
            if (!drawOrientation)
                return;

            var direction = end - start;
            var length = direction.Length();
            if (length <= 0)
                return;
            direction = direction / length;

            IwVector3d side;
            if (normal.HasValue && !normal.Value.CrossProduct(direction).IsZeroVector(1e-12))
                side = normal.Value.CrossProduct(direction).Normalize();
            else
                direction.MakeUnitOrthoVectors(null, out _, out side, out _);

            var headLength = 0.15 * length;
            var back = -Math.Cos(Math.PI / 6) * direction;
            var across = Math.Sin(Math.PI / 6) * side;
            Gfx.DrawLine(end, end + headLength * (back + across));
            Gfx.DrawLine(end, end + headLength * (back - across));
        }
    }
}
