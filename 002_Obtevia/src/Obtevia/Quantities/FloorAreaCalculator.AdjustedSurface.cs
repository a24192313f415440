using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Obtevia.Quantities
{
    public partial class FloorAreaCalculator
    {
        /// <summary>
        /// Share of the lead faces' size by which a wall's lead plane reaches beyond them, so
        /// that the planes of walls meeting at a corner still cut each other in the section.
        /// </summary>
        private const double LeadPlaneMargin = 0.5;

        /// <summary>
        /// A lead plane limited to the region of its lead faces (placed in the world by their
        /// breps' transforms), widened on every side by half the size of those faces; other
        /// surfaces, and planes without lead faces, are returned as they are.
        /// </summary>
        private static IwSurface AdjustedSurface(IwSurface surface, IEnumerable<(LabeledBrep lb, IList<Face> faces)> leadFaces)
        {
            if (surface is not IwPlane plane)
                return surface;
            // The lead plane comes bounded to its faces and a trim can't widen a domain, so an
            // unbounded plane through it (uv in model units) is the one trimmed.
            var adjusted = new IwPlane(plane.Point, plane.Normal);

            var points = leadFaces
                .SelectMany(item => item.faces.SelectMany(face => face.EnumerateVertices()
                    .Select(vertex => item.lb.Transformation.TransformPoint(vertex.GetPoint()))))
                .ToList();
            if (points.Count == 0)
                return surface;

            var worldBox = new IwExtent3dBuilder();
            var uvBox = new IwExtent2dBuilder();
            foreach (var point in points)
            {
                worldBox.AddPoint(point);
                var uv = adjusted.DropPoint(point);
                if (uv.HasValue)
                    uvBox.AddPoint(uv.Value);
            }
            var box = worldBox.ToExtent();
            var domain = uvBox.ToExtent();
            if (box == null || domain == null)
                return surface;

            double margin = LeadPlaneMargin * box.Value.DiagonalVector.Length();
            var widened = new IwExtent2d(domain.Value.Min - new IwVector2d(margin, margin), domain.Value.Max + new IwVector2d(margin, margin));

            adjusted.TrimWithDomain(widened);
            return adjusted;
        }
    }
}
