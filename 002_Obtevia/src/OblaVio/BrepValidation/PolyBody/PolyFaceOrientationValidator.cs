/*
 * Reports adjacent faces whose orientations disagree, visiting each face of every shell of every
 * region once. TryMark marks a face on its first visit. Each face is compared only against
 * neighbours that have not been visited yet, so a given pair is reported from one side only.
 */
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;

namespace OblaVio.BrepValidation.PolyBody
{
    internal class PolyFaceOrientationValidator : ValidatorBase<IwPolyBrep>
    {
        public PolyFaceOrientationValidator(ValidatorOptions options) : base(options, DefectSeverity.Information)
        {
        }

        protected override IEnumerable<Defect> ProcessValidation(IwPolyBrep brep)
        {
            using var marker = IwTopology.GetMarker();

            foreach (var region in brep.EnumerateRegions())
            {
                foreach (var shell in region.EnumerateShells())
                {
                    foreach (var face in shell.EnumerateFaces())
                    {
                        if (!marker.TryMark(face))
                            continue;

                        foreach (var loop in face.EnumerateLoops())
                        {
                            foreach (var edge in loop.EnumerateEdges())
                            {
                                // Edges that fail IsManifold are skipped, so the single Radial
                                // neighbour is only read on edges that pass it.
                                if (!edge.IsManifold())
                                    continue;

                                var radial = edge.Radial;
                                // Consistently oriented neighbours run a shared edge in opposite
                                // directions, so equal start vertices mean one of the two faces is
                                // flipped.
                                if (!marker.IsMarked(radial.PolyFace) && edge.StartVertex == radial.StartVertex)
                                {
                                    yield return new Defect(DefectType.InconsistencyInFacesOrientation, face, radial.PolyFace);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
