using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System;
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;

namespace Obtevia.CalculationBasis
{
    public partial class OpeningFacesDetector
    {
        /// <summary>
        /// Whether the flood fill of opening faces may cross an edge: any edge that is not convex,
        /// and a convex edge only when it is at least the minimum length (a share of the wall
        /// thickness) and runs along the lead surfaces (within the configured deviation), as the
        /// rim edges of a reveal do.
        /// </summary>
        private bool isConvexEdgeAllowed(Edge edge)
        {
            if (edge.GetEdgeConvexity() != EConvexity.eConvex)
                return true;

            const int samples = 8;
            double length = 0;
            var previous = edge.EvaluatePoint(0.0);
            for (int i = 1; i <= samples; i++)
            {
                var next = edge.EvaluatePoint((double)i / samples);
                length += previous.DistanceBetween(next);
                previous = next;
            }
            if (length * Math.Abs(_toWorldStudiedFsp.Scale) < _convexEdgeAllowedMinLength)
                return false;

            var tangent = _toWorldStudiedFsp.TransformVector(edge.EvaluatePoint(0.55) - edge.EvaluatePoint(0.45));
            if (tangent.LengthSquared() == 0)
                return false;
            var normal = _leadSurfaces.GetOutwardRefNormal();
            double sine = Math.Abs(tangent.Normalize().Dot(normal.Normalize()));
            return sine <= Math.Sin(IwMath.DegreesToRadians(Options.ConvexEdgeMaxDeviationFromLeadSurfDegree));
        }
    }

    public static class FaceGroupExtensions
    {
        /// <summary>
        /// Copies of the faces placed in the world, one brep per source brep holding its faces of
        /// the group.
        /// </summary>
        public static List<Brep> MakeBrepFromFaceGroup(this IEnumerable<Face> faces, TransformSRT toWorld)
        {
            var result = new List<Brep>();
            foreach (var group in faces.Where(f => !f.IsNull()).GroupBy(f => f.Brep))
            {
                var copy = BrepAnalysis.CopyFaces(group.Key, group.ToList());
                if (copy.IsEmpty())
                    continue;
                copy.Transform(toWorld);
                result.Add(copy);
            }
            return result;
        }
    }
}
