using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.MathUtilities;

namespace OblaVio.BrepValidation.PolyBody
{
    internal class DuplicatePolyVerticesValidator : ValidatorBase<IwPolyBrep>
    {
        public DuplicatePolyVerticesValidator(ValidatorOptions options) : base(options, DefectSeverity.Information)
        {
        }

        protected override IEnumerable<Defect> ProcessValidation(IwPolyBrep brep)
        {
            var cache = brep.GetCache(true);
            using var marker = IwTopology.GetMarker();

            foreach (var v in brep.EnumerateVertices())
            {
                if (marker.IsMarked(v))
                    continue;

                // The box around the vertex comes from the cache's tolerance handling, so nearby
                // vertices count as coincident.
                var boundingBox = v.CalculateBoundingBox(true);

                using var overlappingVertices = cache.VertexTree.EnumerateObjectsInBox(boundingBox).GetEnumerator();

                // At most two vertices are taken from the box query; a lone hit is v itself and
                // means no duplicate.
                var v1 = overlappingVertices.MoveNext() ? overlappingVertices.Current : null;
                var v2 = overlappingVertices.MoveNext() ? overlappingVertices.Current : null;

                // Reported only when at least one of the pair was not marked before, so each
                // coincident pair is reported once. The | does not short-circuit, so both vertices
                // are always marked.
                if (v1 != null && v2 != null && (marker.TryMark((IwPolyVertex)(object)v1) | marker.TryMark((IwPolyVertex)(object)v2)))
                {
                    yield return new Defect(DefectType.DuplicateVertices, v1, v2);
                }
            }
        }
    }
}
