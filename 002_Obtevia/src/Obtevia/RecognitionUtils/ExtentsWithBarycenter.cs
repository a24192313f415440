/*
 * Accumulates a bounding extent and a point-averaged center over faces, breps or references to
 * them. Each Compute overload starts from an empty struct, feeds every source's bounding box to an
 * extent builder and every point sampled on its edges to a running point total. Where a source
 * carries a transformation, both boxes and points are mapped by it first, so all sources share one
 * coordinate frame. Extents and Barycenter only read the accumulated state, so they are meant to
 * be called after feeding ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using static Obtevia.GeometryTable;
using Teltazo.SolidsSharp.Core;
using Obtevia.GeometryOperations;
using OblaVio.BrepVariants;
using OblaVio.Transformations;

namespace Obtevia.RecognitionUtils
{
    public partial struct ExtentsWithBarycenter
    {
        /// <summary>
        /// Merges every extent passed to AddExtent into one enclosing box.
        /// </summary>
        IwExtent3dBuilder _builder;
        /// <summary>
        /// Running vector that Barycenter divides by _nbPoints; the seeding constructor stores a
        /// single center here with a count of one.
        /// </summary>
        IwVector3d _barycenter;
        int _nbPoints;

        /// <summary>
        /// Gives the empty state: no extent, zero vector and zero points, the same as the
        /// parameterless struct default used by Compute.
        /// </summary>
        public ExtentsWithBarycenter(bool initialize)
        {
            _builder = default;
            _barycenter = default;
            _nbPoints = 0;
        }

        /// <summary>
        /// Treats center as one point of weight one, so Barycenter returns center as long as
        /// nothing else is accumulated.
        /// </summary>
        public ExtentsWithBarycenter(in IwExtent3d extents, in IwVector3d center)
        {
            _builder = new IwExtent3dBuilder(extents);
            _barycenter = center;
            _nbPoints = 1;
        }

        public void AddExtent(in IwExtent3d? extentToAdd)
        {
            _builder.AddExtent(extentToAdd);
        }

        /// <summary>
        /// Computes the extents of the given faces, together with the barycenter of the points sampled on their edges.
        /// </summary>
        public static ExtentsWithBarycenter Compute(IEnumerable<Face> faces)
        {
            var result = new ExtentsWithBarycenter();
            foreach (var face in faces)
            {
                var extents = face.CalculateBoundingBox();
                result.AddExtent(extents);

                // Only the point of each sample is used; the parameters that come with it are
                // ignored.
                foreach (var pointAndParams in DetectionUtilities.SampleEdges(face))
                {
                    var point = pointAndParams.Item1;
                    result.AddPoint(point);
                }
            }
            return result;
        }

        public static ExtentsWithBarycenter Compute(IEnumerable<Brep> breps)
        {
            var result = new ExtentsWithBarycenter();
            foreach (var brep in breps)
            {
                var extents = brep.CalculateBoundingBox();
                result.AddExtent(extents);

                foreach (var pointAndParams in DetectionUtilities.SampleEdges(brep))
                {
                    var point = pointAndParams.Item1;
                    result.AddPoint(point);
                }
            }
            return result;
        }

        public static ExtentsWithBarycenter Compute(IEnumerable<LabeledBrep> lbreps)
        {
            var result = new ExtentsWithBarycenter();
            foreach (var lbrep in lbreps)
            {
                var extents = lbrep.Brep.CalculateBoundingBox();
                // A brep with no bounding box is skipped entirely, edge points included.
                if (extents is not null)
                {
                    // The box is mapped into the brep's placed frame so that boxes from
                    // differently placed breps can be merged.
                    var extentsTransformed = extents.Value.GetTransformed(lbrep.Transformation);
                    result.AddExtent(extentsTransformed);

                    foreach (var pointAndParams in DetectionUtilities.SampleEdges(lbrep.Brep))
                    {
                        var point = pointAndParams.Item1;
                        // Points get the same transformation as the box, keeping the barycenter in
                        // the same frame as Extents.
                        var pointTransformed = lbrep.Transformation.TransformPoint(point);
                        result.AddPoint(pointTransformed);
                    }
                }

            }
            return result;
        }


        public static async Task<ExtentsWithBarycenter> Compute(IEnumerable<FullSubentPath> faces)
        {
            var result = new ExtentsWithBarycenter();
            foreach (var path in faces)
            {
                // Paths are awaited one at a time, so accumulation follows the order of the
                // sequence.
                var labeledBrep = await path.GetBrep();

                // SubentId.Id is used directly as an index into the brep's face list.
                var face = labeledBrep.Brep.GetFaces()[path.SubentId.Id];
                var transformation = labeledBrep.Transformation;

                // Unlike the brep overloads, a face with no bounding box still contributes its
                // edge points; only its null extent reaches AddExtent.
                var extents = face.CalculateBoundingBox()?.GetTransformed(transformation);
                result.AddExtent(extents);

                foreach (var pointAndParams in DetectionUtilities.SampleEdges(face))
                {
                    var point = pointAndParams.Item1;
                    var pointTransformed = transformation.TransformPoint(point);
                    result.AddPoint(pointTransformed);
                }
            }

            return result;
        }

        public static async Task<ExtentsWithBarycenter> Compute(IEnumerable<InstancePath> paths)
        {
            var result = new ExtentsWithBarycenter();
            foreach (var path in paths)
            {
                var labeledBrep = await path.GetBrep();
                var transformation = labeledBrep.Transformation;

                var extents = labeledBrep.Brep.CalculateBoundingBox();
                // Same skip rule as the LabeledBrep overload.
                if (extents is not null)
                {
                    var extentsTransformed = extents.Value.GetTransformed(transformation);
                    result.AddExtent(extentsTransformed);

                    foreach (var pointAndParams in DetectionUtilities.SampleEdges(labeledBrep.Brep))
                    {
                        var point = pointAndParams.Item1;
                        var pointTransformed = transformation.TransformPoint(point);
                        result.AddPoint(pointTransformed);
                    }
                }
            }

            return result;
        }


        public IwExtent3d? Extents => _builder.ToExtent(0);
        /// <summary>
        /// Divides the accumulated vector by the point count, for example (6,0,0) over 3 points
        /// gives (2,0,0); with zero points the divisor is clamped to 1, so an empty result yields
        /// the zero vector instead of dividing by zero.
        /// </summary>
        public IwVector3d Barycenter => _barycenter / Math.Max(_nbPoints, 1);
    }
}
