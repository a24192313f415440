using System;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using Teltazo.SolidsSharp.Surface;
using Obtevia.Utils;
using OblaVio.BrepAnalysis;
using OblaVio.BrepVariants;

namespace OblaVio.BrepCompare
{
    public partial class BrepTolerantCompare
    {
        // Samples per uv direction when the inside of a face is compared.
        private const int FaceSamplesPerDirection = 5;

        /// <summary>
        /// Two faces (each seen through its model's transformation) are equal when points inside
        /// each lie on the other's surface, within the sum of the face tolerances (at least a
        /// billionth of the face diagonal), and the outward normals there agree. Their boundaries
        /// have already been matched through vertices and edges by the caller.
        /// </summary>
        private bool CompareFaces(Face face, Face faceRef)
        {
            if (face.Is<IwFace>() != faceRef.Is<IwFace>())
                return false;

            double tolerance = face.GetTolerance() + faceRef.GetTolerance();
            tolerance = Math.Max(tolerance, 1e-9 * Math.Max(GetDiagonal(face, LabeledVertices), GetDiagonal(faceRef, LabeledVerticesRef)));

            return FaceLiesOn(face, LabeledVertices, faceRef, LabeledVerticesRef, tolerance) &&
                   FaceLiesOn(faceRef, LabeledVerticesRef, face, LabeledVertices, tolerance);
        }

        private double GetDiagonal(Face face, LabeledVertices vertices)
        {
            return _faceToDiagonal.GetValueCreateIfNotExist(face, f =>
            {
                var box = f.CalculateBoundingBox();
                if (!box.HasValue)
                    return 0.0;
                var min = vertices.Transformation.TransformPoint(box.Value.Min);
                var max = vertices.Transformation.TransformPoint(box.Value.Max);
                return min.DistanceBetween(max);
            });
        }

        // Whether sample points of the face (transformed) lie on the other face's surface with the
        // same outward normal.
        private static bool FaceLiesOn(Face face, LabeledVertices vertices, Face other, LabeledVertices otherVertices, double tolerance)
        {
            var otherSurface = other.GetSurface(true);
            if (otherSurface is null)
                return false;
            otherSurface = otherVertices.Transformation.GetTransformedSurface(otherSurface);
            bool otherOutward = other.SurfaceNormalIsOutward();

            foreach (var (point, normal) in SampleFace(face, vertices))
            {
                if (!otherSurface.DropPoint(point, out IwVector2d uv, out double distance) || distance > tolerance)
                    return false;
                otherSurface.EvaluateNormal(uv, true, true, out IwVector3d _, out IwVector3d otherNormal);
                if (!otherOutward)
                    otherNormal = -otherNormal;
                if (normal.Length() > 1e-12 && otherNormal.Length() > 1e-12 && normal.Dot(otherNormal) <= 0.0)
                    return false;
            }
            return true;
        }

        // Transformed points inside the face with the outward normal there. For a face of a brep
        // they come from a grid over its uv domain, keeping the points that are on the face (all
        // of them when none is); for a poly face, from its vertices' mean on its plane.
        private static IEnumerable<(IwVector3d Point, IwVector3d Normal)> SampleFace(Face face, LabeledVertices vertices)
        {
            var transformation = vertices.Transformation;
            if (face.Get() is IwFace iwFace)
            {
                var surface = iwFace.Surface;
                var transformed = transformation.GetTransformedSurface(surface);
                bool outward = iwFace.SurfaceNormalIsOutward();
                var domain = iwFace.UVDomain;
                var uInterval = domain.GetXInterval();
                var vInterval = domain.GetYInterval();
                var onFace = new List<IwVector2d>();
                var all = new List<IwVector2d>();
                for (int i = 0; i < FaceSamplesPerDirection; i++)
                {
                    for (int j = 0; j < FaceSamplesPerDirection; j++)
                    {
                        // Cell centres, so no sample sits on the border of the domain.
                        var uv = new IwVector2d(uInterval.Evaluate((i + 0.5) / FaceSamplesPerDirection),
                                                vInterval.Evaluate((j + 0.5) / FaceSamplesPerDirection));
                        all.Add(uv);
                        if (iwFace.IsPointOnFace(surface.EvaluatePoint(uv), false, iwFace.Tolerance))
                            onFace.Add(uv);
                    }
                }
                foreach (var uv in onFace.Count > 0 ? onFace : all)
                {
                    transformed.EvaluateNormal(uv, true, true, out IwVector3d point, out IwVector3d normal);
                    yield return (point, outward ? normal : -normal);
                }
            }
            else if (face.Get() is IwPolyFace polyFace)
            {
                var sum = IwVector3d.Zero;
                int count = 0;
                foreach (var vertex in polyFace.EnumerateVertices())
                {
                    sum = sum + vertex.Point;
                    count++;
                }
                if (count == 0)
                    yield break;
                var mean = (1.0 / count) * sum;
                var plane = face.GetSurface(true);
                var point = mean;
                var normal = transformation.TransformVector(polyFace.GetNormal());
                if (plane is not null && plane.DropPoint(mean, out IwVector2d uv, out double _))
                    point = plane.EvaluatePoint(uv);
                yield return (transformation.TransformPoint(point), normal);
            }
        }
    }
}
