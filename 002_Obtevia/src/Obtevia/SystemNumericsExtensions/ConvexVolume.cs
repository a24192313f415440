/*
 * Declares a convex volume contract whose members fill a caller-supplied span with face normals,
 * edge directions, hull points or hull rays, and return spans.
 */
using System;
using System.Numerics;
using static System.Math;
using Numerics = System.Numerics;

namespace Obtevia.SystemNumericsExtensions
{
    public interface ConvexVolume
    {
        Span<Vector3Double> GetFaceNormals(Span<Vector3Double> buffer);
        Span<Vector3Double> GetEdgeDirections(Span<Vector3Double> buffer);
        Span<Vector3Double> GetHullPoints(Span<Vector3Double> buffer);
        Span<Vector3Ray> GetHullRays(Span<Vector3Ray> buffer);
    }
}
