/*
 * Declares a spatial selection query in two modes, strictly inside or inside-or-intersect. It
 * classifies bounds, tests triangles as inside or outside, and yields a query under an inverse
 * transform.
 */
using Teltazo.SolidsSharp.Core;
using Obtevia.GeometryOperations;
using Obtevia.SystemNumericsExtensions;

namespace Obtevia
{
    public enum SelectionQueryType
    {
        StrictlyInside,
        InsideOrIntersect
    }

    public interface SelectionQuery
    {
        SelectionQuery InverseTransformed(in Transformation transform);

        BoundsClassification ClassifyBounds(in Vector3Bounds bounds);

        bool IsTriangleInside(in Vector3Double v1, in Vector3Double v2, in Vector3Double v3);

        bool IsTriangleOutside(in Vector3Double v1, in Vector3Double v2, in Vector3Double v3);
    }
}
