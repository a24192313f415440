/*
 * Checks the links an edge must hold: its curve, both vertices and at least one edgeuse. Unless
 * the edge is a wire, every edgeuse must also have a loopuse and a face.
 */
using Teltazo.SolidsSharp.Brep;
using System.Collections.Generic;

namespace OblaVio.BrepValidation.Edge
{
  internal class EdgePointersValidator : ValidatorBase<IwEdge>
  {
    public EdgePointersValidator(ValidatorOptions options) : base(options, DefectSeverity.Information) { }

    protected override IEnumerable<Defect> ProcessValidation(IwEdge edge)
    {
      if (edge.m_pCurve == null)
        yield return new Defect(DefectType.EdgeHasNoCurve, edge);

      if (edge.StartVertex == null)
        yield return new Defect(DefectType.EdgeHasNullStartVertex, edge);

      if (edge.EndVertex == null)
        yield return new Defect(DefectType.EdgeHasNullEndVertex, edge);

      if (edge.EdgeuseList.Count == 0)
      {
        yield return new Defect(DefectType.EdgeHasNoEdgeuses, edge);
        // Without edgeuses there is nothing further to check, so the curve and vertex defects
        // above are all that can be reported.
        yield break;
      }

      if (!edge.IsWire())
        foreach (var edgeuse in edge.EnumerateEdgeuses())
        {
          // The face is only checked once a loopuse exists, so each edgeuse yields at most one
          // defect.
          if (edgeuse.Loopuse == null)
            yield return new Defect(DefectType.EdgeuseHasNoLoop, edge);
          else if (edgeuse.Face == null)
            yield return new Defect(DefectType.EdgeuseHasNoFace, edge);
        }
    }
  }
}
