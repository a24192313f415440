/*
 * Turns a contour of edges lying on a middle surface into swept solids. EdgesContour bundles the
 * edges with that surface, a normal, a centroid and a thickness. SweepContour moves the surface
 * and every edge curve by one shared translation along the normal and optionally lengthens
 * straight edges. It then sweeps the profile along each placed curve against the moved surface,
 * collecting one Brep for each edge that sweeps.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json;
using OblaVio.BrepVariants;
using System.Collections.Generic;
using System.Linq;
using OblaVio.Profiles;
using OblaVio.Sweeping;
using OblaVio.Transformations;

namespace Obtevia.GeometryOperations
{
    public static class OpeningEdgeSweepUtilities
    {
        public struct EdgesContour
        {
            public readonly IwVector3d Centroid;
            public readonly IwVector3d Normal;
            public readonly IwSurface MiddleSurface;
            public readonly double Thickness;

            public readonly List<OblaVio.BrepVariants.Edge> ContourEdges;

            public EdgesContour(IwVector3d centroid, IwVector3d normal, IwSurface middleSurface, List<OblaVio.BrepVariants.Edge> contourEdges, double thickness)
            {
                Centroid = centroid;
                Normal = normal;
                MiddleSurface = middleSurface;
                ContourEdges = contourEdges;
                Thickness = thickness;
            }
        }

        /// <summary>
        /// The profile swept along every edge of the contour, each placed on the contour's middle
        /// surface moved by the offset along the contour normal; straight edges are lengthened by
        /// the extension at both ends. Edges that cannot be swept are left out.
        /// </summary>
        public static List<Brep> SweepContour(EdgesContour contour, double offset, double extension, in Profile2D profile)
        {
            var result = new List<Brep>();
            // A null edge list or surface gives an empty list rather than an exception.
            if (contour.ContourEdges == null || contour.MiddleSurface == null)
                return result;

            // A zero-length normal gives no shift, so a zero vector is never normalized. A
            // negative offset moves the other way along the normal.
            var shift = contour.Normal.LengthSquared() > 0 ? contour.Normal.Normalize() * offset : IwVector3d.Zero;
            var placement = TransformCreator.Translation(shift);
            // The surface and the curves get the same translation, so each curve keeps its
            // position relative to the reference surface used for sweeping.
            var referenceSurface = contour.MiddleSurface.GetTransformed(placement);

            foreach (var edge in contour.ContourEdges)
            {
                // Edges without a curve are skipped, and the trim below acts on the result of Copy
                // rather than on the edge's own curve.
                var directrix = edge.GetEdgeCurve()?.Copy();
                if (directrix == null)
                    continue;
                // The tolerance is the largest vertex tolerance of the edge, or 1e-5 if the edge
                // has no vertices.
                double tol = edge.EnumerateVertices().Select(v => v.GetTolerance()).DefaultIfEmpty(1e-5).Max();

                if (directrix is IwLine line && extension > 0)
                {
                    // Speed is length per parameter unit, which turns the extension distance into
                    // a parameter step. With speed 2 and extension 0.5, the interval [0, 1] widens
                    // to [-0.25, 1.25]. Lines with zero speed and curved edges are swept
                    // unchanged.
                    double speed = line.Scale * line.LineVector.Length();
                    if (speed > 0)
                    {
                        var interval = line.NaturalInterval;
                        var longer = new IwExtent1d(interval.Min - extension / speed, interval.Max + extension / speed);
                        line.Trim(ref longer);
                    }
                }

                var placed = directrix.GetTransformed(placement);
                var swept = profile.SweepAlongSurfaceCurve(placed, referenceSurface, tol);
                if (swept != null)
                    result.Add(swept);
            }
            return result;
        }
    }
}
