using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using OblaVio.BrepVariants;
using OblaVio.MathUtilities;
using OblaVio.Transformations;

namespace Obtevia.Procedures
{
  public sealed partial class LayersConnectionHelper
  {
    private sealed partial class VerticalVerticalIntersectionCalculator
    {
      /// <summary>
      /// The move of the vertex onto the hit point: it must follow the direction (a vertex
      /// already on the result surface moves by zero).
      /// </summary>
      internal static bool TryToFindProjectVector(Face face, Vertex vertex, IwVector3d resPoint, IwVector3d direction, out IwVector3d distance)
      {
        distance = resPoint - vertex.GetPoint();
        double tol = face.IsNull() ? vertex.GetTolerance() : face.GetTolerance();
        if (distance.Length() <= tol)
        {
          distance = IwVector3d.Zero;
          return true;
        }
        if (direction.LengthSquared() == 0)
          return false;
        return VectorCompare.IsParallel(distance.Normalize(), direction.Normalize(), 1e-3);
      }
    }

    private sealed partial class VerticalHorizontalIntersectionCalculator
    {
      /// <summary>
      /// As for two vertical elements, the vertex is moved along the direction onto the result
      /// surface; the place of the hit is measured along the intersection curve of the two
      /// elements (its parameter there) instead of by height.
      /// </summary>
      public override (bool breakLoop, double distance, double distanceFromReference) CalculateDistanceAndParameter(Face face, IwSurface resSurface, Vertex vertex, IwVector3d direction,
        TransformSRT transf)
      {
        if (!VerticalVerticalIntersectionCalculator.TryToFindIntersection(resSurface, vertex, direction, out var resPoint))
          return default;

        if (!VerticalVerticalIntersectionCalculator.TryToFindProjectVector(face, vertex, resPoint, direction, out var distance))
          return default;

        if (!transf.IsIdentity)
        {
          distance = transf.TransformVector(distance);
          resPoint = transf.TransformPoint(resPoint);
        }

        double parameter = _intersectionCurve.ClosestPoint(resPoint, vertex.GetTolerance());
        return (true, distance.Length(), parameter);
      }
    }
  }
}
