using System.Collections.Generic;
using System.Linq;
using OblaVio.Profiles;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.Procedures
{
    public sealed partial class AddBaseboardHelper
    {
        private sealed partial class ProfileAnalyzer
        {
            /// <summary>
            /// A placed profile variant is usable when it lies in the corner in front of the wall
            /// and above the floor: its transformed outline points have no negative coordinate
            /// (x runs away from the wall, y up from the floor), and, placed at the corner edge
            /// along the surface normals, they stay on one side of both surfaces.
            /// </summary>
            private bool IsValidTransform(Profile2D profile, TransformSRT2D transform)
            {
                var points = profile.OuterLoop
                    .SelectMany(curve => new[] { curve.StartPoint, curve.EndPoint })
                    .Select(p => transform.TransformPoint(new IwVector2d(p.x, p.y)))
                    .ToList();
                if (points.Count == 0)
                    return false;
                if (points.Any(p => p.x < -_tolerance || p.y < -_tolerance))
                    return false;

                var placed = new List<IwVector3d>(points.Count);
                foreach (var p in points)
                    placed.Add(_edgePosition + _wallSurfaceNormal * p.x + _floorSurfaceNormal * p.y);

                return AreAllPointsFromOneSideOfSurface(placed, _floorSurface, _tolerance)
                    && AreAllPointsFromOneSideOfSurface(placed, _wallSurface, _tolerance);
            }
        }
    }
}
