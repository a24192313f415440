using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using OblaVio.Attributes;
using OblaVio.MathUtilities;
using OblaVio.SurfaceAnalysis;

namespace OblaVio.BrepVariants
{
    public static partial class VariantExtensions
    {
        /// <summary>
        /// Area of the closed polygon through the points, which lie in a plane: half the length of
        /// the sum of the cross products of consecutive points.
        /// </summary>
        private static double CalculatePolygonArea(List<IwVector3d> polygon)
        {
            if (polygon.Count < 3)
                return 0;
            var sum = IwVector3d.Zero;
            for (int i = 0; i < polygon.Count; i++)
                sum = sum + polygon[i].CrossProduct(polygon[(i + 1) % polygon.Count]);
            return 0.5 * sum.Length();
        }

        /// <summary>
        /// The attribute tag under which TagFaces numbers faces.
        /// </summary>
        private const string FaceTagAttrId = "faceTagAttrId";

        /// <summary>
        /// Numbers the faces of the brep with startIndex plus their index (only the faces whose
        /// index is in onlyFaces, when given). The numbers are attributes, so they go along when a
        /// face is copied or split, as in a boolean: the faces of a result can be told by where
        /// they came from.
        /// </summary>
        public static void TagFaces(this Brep brep, int startIndex, IEnumerable<int>? onlyFaces = null)
        {
            var only = onlyFaces != null ? new HashSet<int>(onlyFaces) : null;
            var faces = brep.GetFaces();
            for (int index = 0; index < faces.Count; index++)
            {
                if (only == null || only.Contains(index))
                    faces[index].Get().AddIntAttribute(FaceTagAttrId, startIndex + index);
            }
        }

        /// <summary>
        /// Sorts the faces of the brep by the numbers TagFaces gave: a tagged face goes into
        /// faceToTag with its number (when faceToTag is given), a face without a number (one that
        /// came from an untagged operand) into untaggedFaces.
        /// </summary>
        public static void MapFacesToTags(this Brep brep, IDictionary<Face, int>? faceToTag, HashSet<Face> untaggedFaces)
        {
            foreach (var face in brep.EnumerateFaces())
            {
                var tag = IwTaggedIntAttribute.FindValue(face.Get(), FaceTagAttrId);
                if (tag == null)
                    untaggedFaces.Add(face);
                else if (faceToTag != null)
                    faceToTag[face] = tag.Value;
            }
        }

        /// <summary>
        /// Takes the numbers TagFaces gave off all faces of the brep.
        /// </summary>
        public static void RemoveTags(this Brep brep)
        {
            foreach (var face in brep.EnumerateFaces())
                face.Get().RemoveAttributes<IwTaggedIntAttribute>(attribute => attribute.Tag == FaceTagAttrId);
        }

        /// <summary>
        /// Length of the edge approximated by the polyline through the given number of points,
        /// spread evenly over its normalized parameter.
        /// </summary>
        public static double ApproximateLength(this Edge edge, int numberOfSamples = 10)
        {
            var samples = Math.Max(2, numberOfSamples);
            var length = 0.0;
            var previous = edge.EvaluatePoint(0.0);
            for (int i = 1; i < samples; i++)
            {
                var next = edge.EvaluatePoint((double)i / (samples - 1));
                length += previous.DistanceBetween(next);
                previous = next;
            }
            return length;
        }

        /// <summary>
        /// Samples with tangents along the boundary of the face's parameter rectangle, for faces
        /// whose outer loop has coedges that are not sampled themselves (the seams and poles of
        /// spheres, the outer rim of tori). Its four sides are quasi edges, walked round the
        /// rectangle; each side gets a share of the 2 * samplesPerDimension budget in proportion to
        /// its length against the accepted coedges' length, and its samples are marked so that no
        /// two samples of one side are paired.
        /// </summary>
        private static void AddQuasiEdgeSamples(Face face, int samplesPerDimension, double lengthAccepted,
            Dictionary<IwVector3d, int> pointsToProhibitSelfSampling, List<(IwVector3d point, IwVector3d normal)> edgeSamples)
        {
            if (face.Get() is not IwFace iwFace)
                return;
            bool hasRejected = false;
            foreach (var coEdge in face.OuterLoop.EnumerateCoEdges())
            {
                if (!coEdge.AcceptCoEdge())
                {
                    hasRejected = true;
                    break;
                }
            }
            if (!hasRejected)
                return;

            var surface = iwFace.Surface;
            var domain = iwFace.UVDomain;
            var corners = new[]
            {
                domain.Min, new IwVector2d(domain.Max.x, domain.Min.y), domain.Max, new IwVector2d(domain.Min.x, domain.Max.y)
            };

            // Lengths of the four sides, measured on a coarse polyline.
            const int lengthSamples = 8;
            var sideLengths = new double[4];
            for (int side = 0; side < 4; side++)
            {
                var previous = surface.EvaluatePoint(corners[side]);
                for (int i = 1; i <= lengthSamples; i++)
                {
                    var uv = corners[side] + ((double)i / lengthSamples) * (corners[(side + 1) % 4] - corners[side]);
                    var next = surface.EvaluatePoint(uv);
                    sideLengths[side] += previous.DistanceBetween(next);
                    previous = next;
                }
            }

            var quasiLength = sideLengths[0] + sideLengths[1] + sideLengths[2] + sideLengths[3];
            if (quasiLength <= face.GetTolerance())
                return;
            var budget = 2 * samplesPerDimension * quasiLength / (quasiLength + lengthAccepted);
            var tol = face.GetTolerance();

            for (int side = 0; side < 4; side++)
            {
                // A side that collapses to a point, such as a pole, has no tangent to sample.
                if (sideLengths[side] <= tol)
                    continue;
                var count = Math.Max(1, (int)Math.Round(budget * sideLengths[side] / quasiLength));
                var step = corners[(side + 1) % 4] - corners[side];
                for (int i = 1; i <= count; i++)
                {
                    var t = (double)i / (count + 1);
                    var point = surface.EvaluatePoint(corners[side] + t * step);
                    var ahead = surface.EvaluatePoint(corners[side] + Math.Min(1.0, t + 1e-4) * step);
                    var behind = surface.EvaluatePoint(corners[side] + Math.Max(0.0, t - 1e-4) * step);
                    var tangent = ahead - behind;
                    if (tangent.IsZeroVector(1e-14))
                        continue;
                    edgeSamples.Add((point, tangent.Normalize()));
                    if (!pointsToProhibitSelfSampling.ContainsKey(point))
                        pointsToProhibitSelfSampling.Add(point, HashCode.Combine(iwFace, side));
                }
            }
        }

        /// <summary>
        /// The edges the two faces share (each once, in the order the first face lists them).
        /// </summary>
        public static List<Edge> GetCommonEdges(this Face face, Face otherFace)
        {
            var otherEdges = new HashSet<Edge>(otherFace.EnumerateEdges());
            var common = new List<Edge>();
            var seen = new HashSet<Edge>();
            foreach (var edge in face.EnumerateEdges())
            {
                if (otherEdges.Contains(edge) && seen.Add(edge))
                    common.Add(edge);
            }
            return common;
        }
    }
}
