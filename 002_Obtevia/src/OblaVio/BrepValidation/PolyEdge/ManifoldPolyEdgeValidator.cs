/*
 * Counts the edges returned by EnumerateAllRadials from the seed edge. A count of one is reported
 * as a lamina edge, and more than two as non-manifold. Counts of zero or two produce no defect.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Polygon;

namespace OblaVio.BrepValidation.PolyEdge
{
    internal class ManifoldPolyEdgeValidator : ValidatorBase<IwPolyEdge>
    {
        public ManifoldPolyEdgeValidator(ValidatorOptions options) :
            base(options, DefectSeverity.Information)
        {
        }

        protected override IEnumerable<Defect> ProcessValidation(IwPolyEdge radialSeed)
        {
            int count = 0;
            foreach (IwPolyEdge _ in radialSeed.EnumerateAllRadials())
            {
                count++;
            }

            if (count == 1)
                yield return new Defect(DefectType.EdgeIsLamina, radialSeed);
            if (count > 2)
                yield return new Defect(DefectType.EdgeIsNonManifold, radialSeed);
        }
    }
}
