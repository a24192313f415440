/*
 * Finds groups of faces that share all of their edges, and reports a pair as duplicate faces when
 * their normals match. For each face not yet marked, it intersects, edge by edge, the sets of
 * unmarked faces found on that edge's radials. Faces that survive every intersection are marked
 * together, so no later face reconsiders them.
 */
using System.Collections.Generic;
using System.Linq;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Polygon;
using OblaVio.MathUtilities;

namespace OblaVio.BrepValidation.PolyBody
{
    internal class DuplicatePolyFacesValidator : ValidatorBase<IwPolyBrep>
    {
        public DuplicatePolyFacesValidator(ValidatorOptions options) : base(options, DefectSeverity.Information)
        {
        }

        protected override IEnumerable<Defect> ProcessValidation(IwPolyBrep brep)
        {
            var overlappingFaces = new HashSet<IwPolyFace>();
            var commonFaces = new List<IwPolyFace>(4);
            using var marker = IwTopology.GetMarker();

            foreach (var f in brep.EnumerateFaces())
            {
                if (marker.IsMarked(f))
                    continue;

                overlappingFaces.Clear();

                foreach (var edge in f.EnumerateEdges())
                {
                    commonFaces.Clear();

                    foreach (var radial in edge.EnumerateAllRadials())
                    {
                        if (!marker.IsMarked(radial.PolyFace))
                            commonFaces.Add(radial.PolyFace);
                    }

                    if (overlappingFaces.Count == 0)
                    {
                        // The first edge seeds the candidate set; each later edge keeps only the
                        // faces it shares with the earlier ones.
                        overlappingFaces.UnionWith(commonFaces);
                    }
                    else
                    {
                        overlappingFaces.IntersectWith(commonFaces);
                    }

                    if (overlappingFaces.Count == 1)
                    {
                        // A single remaining face cannot form a pair, so the rest of the edges are
                        // skipped.
                        break;
                    }
                }

                if (overlappingFaces.Count > 1)
                {
                    //2 faces overlapping on each other with same normal vector
                    var o = overlappingFaces.ToList();
                    o.ForEach(face => marker.Mark(face));

                    // Only the first two faces of the set are compared, and their normals must
                    // match within 1e-10 per component.
                    if (VectorCompare.Equal(o[0].m_vNormal, o[1].m_vNormal, 1e-10))
                    {
                        yield return new Defect(DefectType.DuplicateFaces, o[0], o[1]);
                    }
                }
                else
                {
                    // Marking the lone face removes it from the candidate lists that later faces
                    // build from their edges.
                    marker.Mark(f);
                }
            }
        }
    }
}
