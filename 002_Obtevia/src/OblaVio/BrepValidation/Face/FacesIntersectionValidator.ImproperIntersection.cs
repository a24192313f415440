using System.Linq;
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.BrepOperations;
using OblaVio.BrepAnalysis;

namespace OblaVio.BrepValidation.Face
{
  internal partial class FacesIntersectionValidator
  {
    /// <summary>
    /// True when a piece of the intersection curve of the two faces, as classified by the curve
    /// class, runs through the inside of both faces: its midpoint lies in the interior of one
    /// face, on the other face, and away from the edges the faces share. Faces that only meet
    /// along a common edge intersect properly.
    /// </summary>
    private static bool IsImproperIntersection(IwFace face, IwFace otherFace, IwCurveClass curveClass, double tolerance)
    {
      var curve = curveClass.Curve;
      var commonEdges = getCommonEdges(face, otherFace).ToList();
      foreach (var interval in curveClass.Intervals)
      {
        var midPoint = curve.EvaluatePoint(interval.Interval.Mid);
        if (commonEdges.Any(edge => edge.IsPointOnEdge(midPoint, tolerance)))
          continue;

        bool insideFace = face.IsPointOnFace(midPoint, false, tolerance);
        bool insideOtherFace = otherFace.IsPointOnFace(midPoint, false, tolerance);
        if (insideFace && otherFace.IsPointOnFace(midPoint, true, tolerance) ||
            insideOtherFace && face.IsPointOnFace(midPoint, true, tolerance))
          return true;
      }
      return false;
    }
  }
}
