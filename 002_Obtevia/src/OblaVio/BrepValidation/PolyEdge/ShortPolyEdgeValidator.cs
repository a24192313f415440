/*
 * Flags a polygon edge as too short when its length falls below its body's tolerance.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.MathUtilities;

namespace OblaVio.BrepValidation.PolyEdge
{
    internal class ShortPolyEdgeValidator : ValidatorBase<IwPolyEdge>
    {
        public ShortPolyEdgeValidator(ValidatorOptions options) : base(options, DefectSeverity.Information)
        {
        }

        protected override IEnumerable<Defect> ProcessValidation(IwPolyEdge edge)
        {
            // Edges missing either vertex are skipped before Length is called, and the test is
            // strict, so with a tolerance of 0.001 a length of 0.0005 is reported but exactly
            // 0.001 is not.
            if (edge.StartVertex != null && edge.EndVertex != null && edge.Length() < edge.PolyBrep.Tolerance)
            {
                yield return new Defect(DefectType.EdgeIsTooShort, edge);
            }
        }
    }
}
