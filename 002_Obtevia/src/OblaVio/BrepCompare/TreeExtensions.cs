/*
 * Builds and queries a spatial tree that stores each key under a small box around its point, and
 * computes the transformed bounding box of a vertex set.
 */
using Teltazo.SolidsSharp.Core;
using OblaVio.BrepVariants;
using OblaVio.Transformations;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepCompare
{
    public static class TreeExtensions
    {
        public static IwTree<T> BuildTree<T>(Dictionary<T, IwVector3d> boundingBoxPoints, double expansion = 0.00001)
        {
            var builder = new IwExtent3dBuilder();

            foreach(var point in boundingBoxPoints.Values)
            {
                builder.AddPoint(point);
            }

            var extent = builder.ToExtent();
            // No points give a null extent and an empty tree.
            if (extent == null)
            {
                return new IwTree<T>();
            }

            var overallExtent = extent.Value;
            // The root extent is padded by a fixed 0.00001, whatever expansion is passed.
            overallExtent = overallExtent.GetAbsoluteExpanded(0.00001);

            var tree = new IwTree<T>(overallExtent);
            foreach (var (value, vertex) in boundingBoxPoints)
            {
                IwExtent3d bb = new(vertex);
                // Each point becomes a box expanded by expansion, so a query box near the point
                // still finds it.
                bb = bb.GetAbsoluteExpanded(expansion);

                // Add value to tree
                tree.AddToSpatialTree(bb, value);
            }

            return tree;
        }

        public static IEnumerable<T> EnumerateObjectsInBox<T>(IwTree<T> tree, IwVector3d location, double boxSize)
        {
            IwExtent3d roi = new IwExtent3d(location);
            // The query box is the location expanded by boxSize.
            roi = roi.GetAbsoluteExpanded(boxSize);

            return tree.EnumerateObjectsInBox(roi);
        }

        public static IwExtent3d? BoundingBoxFromVerticesOnly(LabeledVertices vertices)
        {
            var builder = new IwExtent3dBuilder();

            foreach(var point in vertices.Vertices.Select(v => v.GetPoint()))
            {
                builder.AddPoint(point);
            }

            // The extent is built from untransformed points and then transformed as a whole; the
            // result is null when there are no vertices.
            return builder.ToExtent()?.GetTransformed(vertices.Transformation);
        }
    }
}
