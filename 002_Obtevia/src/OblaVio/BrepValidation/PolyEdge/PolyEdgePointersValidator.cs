/*
 * Checks each edge around the seed's radial cycle for missing start and end vertices, a missing
 * loop, or a missing face. The face is checked only when a loop exists, so an edge lacking a loop
 * yields one loop defect rather than both.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Polygon;

namespace OblaVio.BrepValidation.PolyEdge
{
    internal class PolyEdgePointersValidator : ValidatorBase<IwPolyEdge>
    {
        public PolyEdgePointersValidator(ValidatorOptions options) :
            base(options, DefectSeverity.Information)
        {
        }

        protected override IEnumerable<Defect> ProcessValidation(IwPolyEdge radialSeed)
        {
            foreach (IwPolyEdge edge in radialSeed.EnumerateAllRadials())
            {
                if (edge.StartVertex == null)
                    yield return new Defect(DefectType.EdgeHasNullStartVertex, edge);
                if (edge.EndVertex == null)
                    yield return new Defect(DefectType.EdgeHasNullEndVertex, edge);

                if (edge.PolyLoop == null)
                    yield return new Defect(DefectType.EdgeuseHasNoLoop, edge);
                else if (edge.PolyFace == null)
                    yield return new Defect(DefectType.EdgeuseHasNoFace, edge);
            }
        }
    }
}
