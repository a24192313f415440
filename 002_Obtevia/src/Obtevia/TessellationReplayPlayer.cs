/*
 * Replays the tessellation of one input body. RunReplay meshes BlankBrep per material at the
 * parsed tolerance. ValidateResult accepts the run only if every produced mesh has a similar
 * reference mesh with the same face index. Results are kept in _result rather than in ResultBreps.
 */
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;
using OblaVio.BrepVariants;
using OblaVio.Tessellation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Obtevia
{
    public class TessellationReplayPlayer : SolidsReplayPlayer
    {
        public double Tolerance;
        public Brep? BlankBrep;

        /// <summary>
        /// Each tuple holds a mesh, an optional face index, and an integer that the reader fills
        /// from the material index; RefOutput uses the same layout.
        /// </summary>
        private IEnumerable<(TriangleMeshOutput, int?, int)>? _result = null;

        public List<(TriangleMeshOutput, int?, int)> RefOutput = new();
        public TessellationReplayPlayer(ReplayReader reader) : base(reader)
        {

        }

        public override async Task<bool> RunReplay()
        {
            if (BlankBrep == null)
            {
                return false;
            }

            Tessellator tessellator = new Tessellator(BlankBrep.Value, Tolerance);

            // Materialized with ToList so that ValidateResult can enumerate the meshes without
            // running the tessellator again.
            _result = tessellator.TrianglesPerMaterial().ToList();

            return true;
        }

        public override bool ValidateResult()
        {
            if(BlankBrep == null)
            {
                return false;
            }

            // Each mesh needs a similar reference mesh of the same face index; a whole-body
            // tessellation gives one mesh per face, all with a null face index.
            foreach (var tess in _result)
            {
                // Similarity uses the body's own tolerance, not the replay Tolerance. The material
                // index in Item3 is not compared, and reference meshes left unmatched do not fail
                // validation.
                if (!RefOutput.Any(elem => elem.Item2 == tess.Item2 &&
                    TriangleMeshOutputValidator.AreMeshesSimilar(tess.Item1, elem.Item1, BlankBrep.Value.GetTolerance())))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
