/*
 * Classifies an edge by how many edgeuses it has, which the code counts as two per adjacent face.
 */
using Teltazo.SolidsSharp.Brep;
using System.Collections.Generic;

namespace OblaVio.BrepValidation.Edge
{
  internal class ManifoldEdgesValidator : ValidatorBase<IwEdge>
  {
    public ManifoldEdgesValidator(ValidatorOptions options) : base(options, DefectSeverity.Information) { }

    protected override IEnumerable<Defect> ProcessValidation(IwEdge edge)
    {
      var attachmentCount = edge.EdgeuseList.Count;
      // For example, 6 edgeuses are reported as 3 faces and non-manifold, 2 on a non-wire edge is
      // a lamina, and exactly 4 passes.
      if (attachmentCount > 4)
        yield return new Defect(DefectType.EdgeIsNonManifold, edge, $"Edge has {attachmentCount / 2} adjacent faces");
      if (attachmentCount > 0 && attachmentCount < 4 && !edge.IsWire())
        yield return new Defect(DefectType.EdgeIsLamina, edge);
      if (attachmentCount == 0)
        yield return new Defect(DefectType.EdgeHasNoAdjacentFaces, edge);
    }
  }
}
