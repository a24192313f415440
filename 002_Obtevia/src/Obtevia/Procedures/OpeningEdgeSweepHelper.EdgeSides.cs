using System;
using OblaVio.BrepVariants;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Procedures
{
    public partial class OpeningEdgeSweepHelper
    {
        /// <summary>
        /// The direction a side of an opening faces, seen along the opening normal: up (the world
        /// up direction across the normal) for the top, down for the bottom, up × normal for the
        /// right and its opposite for the left; zero for the whole perimeter.
        /// </summary>
        private static IwVector3d SideToDirection(ESweepSide side, IwVector3d normal)
        {
            var n = normal.Normalize();
            var up = IwVector3d.UnitZ - n * IwVector3d.UnitZ.Dot(n);
            if (up.LengthSquared() < 1e-12)
                return IwVector3d.Zero;
            up = up.Normalize();
            var right = up.CrossProduct(n).Normalize();
            return side switch
            {
                ESweepSide.eTop => up,
                ESweepSide.eBottom => -up,
                ESweepSide.eRight => right,
                ESweepSide.eLeft => -right,
                _ => IwVector3d.Zero,
            };
        }

        /// <summary>
        /// An edge belongs to the side facing a direction when it runs more across that direction
        /// than along it (its chord makes more than 45 degrees with it); every edge belongs to the
        /// perimeter (zero direction).
        /// </summary>
        private static bool IsEdgeAppropriate(Edge edge, IwVector3d direction)
        {
            if (direction.LengthSquared() == 0)
                return true;
            var chord = edge.EvaluatePoint(1.0) - edge.EvaluatePoint(0.0);
            if (chord.LengthSquared() == 0)
                chord = edge.EvaluatePoint(0.5) - edge.EvaluatePoint(0.0);
            if (chord.LengthSquared() == 0)
                return false;
            return Math.Abs(chord.Normalize().Dot(direction.Normalize())) < Math.Cos(Math.PI / 4);
        }
    }
}
