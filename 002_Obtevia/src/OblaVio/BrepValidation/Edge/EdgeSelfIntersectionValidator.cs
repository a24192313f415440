/*
 * Reports an edge whose curve crosses itself within the edge's interval, using the curve's global
 * self-intersection search at the edge tolerance.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Obtevia;
using System.Collections.Generic;

namespace OblaVio.BrepValidation.Edge
{
  internal class EdgeSelfIntersectionValidator : ValidatorBase<IwEdge>
  {
    public EdgeSelfIntersectionValidator(ValidatorOptions options) : base(options, DefectSeverity.Information) { }

    protected override IEnumerable<Defect> ProcessValidation(IwEdge edge)
    {
      // The pooled list stays checked out until enumeration finishes or the enumerator is
      // disposed, because the yield sits inside the using block.
      using (ObjectPool.CheckoutList<IwSolution>(4, out var solutions))
      {
        edge.Curve.GlobalCurveSelfIntersect(edge.Interval, edge.Tolerance, solutions);
        if (solutions.Count > 1)
        {
          yield return new Defect(DefectType.EdgeIsSelfIntersecting, edge);
        }
        else if (solutions.Count == 1)
        {
          // A lone solution counts only if one of its two parameters lies strictly inside the
          // interval, so a meeting of the interval's two ends, as on a closed edge, is not
          // reported.
          var param1 = solutions[0].m_vStart[0];
          var param2 = solutions[0].m_vStart[1];
          if (edge.Interval.ContainsValueNotOnBoundary(param1, 1e-10) || edge.Interval.ContainsValueNotOnBoundary(param2, 1e-10))
            yield return new Defect(DefectType.EdgeIsSelfIntersecting, edge);
        }
      }
    }
  }
}
