/*
 * Checks that an edge's evaluated end points agree with its vertices. On a closed edge the two
 * ends must meet within the vertex tolerances, and each end must lie within its own vertex's
 * tolerance of that vertex's point. Every failure uses the same defect type and differs only in
 * its message.
 */
using Teltazo.SolidsSharp.Brep;
using OblaVio.MathUtilities;
using System.Collections.Generic;
using System.Linq;

namespace OblaVio.BrepValidation.Edge
{
  internal class EdgeVerticesTolerancesValidator : ValidatorBase<IwEdge>
  {
    public EdgeVerticesTolerancesValidator(ValidatorOptions options) : base(options, DefectSeverity.Information) { }

    protected override IEnumerable<Defect> ProcessValidation(IwEdge edge)
    {
      // Parameters 0.0 and 1.0 give the edge's two ends, which all three checks below compare.
      edge.EvaluatePoint(0.0, out var storedStartPoint);
      edge.EvaluatePoint(1.0, out var storedEndPoint);

      // On a closed edge (one vertex at both ends), the end points must lie within the sum of the
      // two vertex tolerances, plus 1e-10 of slack. For example, tolerances of 0.001 and 0.002 allow
      // a gap of 0.003.
      if (edge.StartVertex == edge.EndVertex)
      {
        var distance = storedStartPoint.DistanceTo(storedEndPoint);
        if (DoubleCompare.Less(edge.StartVertex.Tolerance + edge.EndVertex.Tolerance, distance, 1e-10))
          yield return new Defect(DefectType.VertexToVertexDistanceIsTooLarge, edge, $"Distance between start and end points is {distance}, while the sum of tolerances is {edge.StartVertex.Tolerance + edge.EndVertex.Tolerance}");
      }

      // A vertex with zero tolerance is not checked against its point at all. With a tolerance of
      // 0.01, an end 0.012 away from the vertex is reported.
      if (edge.StartVertex.Tolerance > 0)
      {
        var distance = storedStartPoint.DistanceTo(edge.StartVertex.Point);
        if (DoubleCompare.Less(edge.StartVertex.Tolerance, distance, 1e-10))
          yield return new Defect(DefectType.VertexToVertexDistanceIsTooLarge, edge, $"Distance from start point to start vertex is {distance}, while vertex tolerance is {edge.StartVertex.Tolerance}");
      }

      if (edge.EndVertex.Tolerance > 0)
      {
        var distance = storedEndPoint.DistanceTo(edge.EndVertex.Point);
        if (DoubleCompare.Less(edge.EndVertex.Tolerance, distance, 1e-10))
          yield return new Defect(DefectType.VertexToVertexDistanceIsTooLarge, edge, $"Distance from end point to end vertex is {distance}, while vertex tolerance is {edge.EndVertex.Tolerance}");
      }
    }
  }
}
