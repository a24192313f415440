using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;
using OblaVio.BrepVariants;
using OblaVio.Tessellation;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Obtevia
{
    public class TessellationReplayPlayer : SolidsReplayPlayer
    {
        public double Tolerance;
        public Brep? BlankBrep;

        /// <summary>
        /// Each entry holds a mesh, an optional face index and a material index.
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

            // Meshing is done for the whole blank body at the given tolerance.
            Tessellator tessellator = new Tessellator(BlankBrep.Value, Tolerance);

            _result = tessellator.TrianglesPerMaterial();

            return false;
        }

        public override bool ValidateResult()
        {
            if(BlankBrep == null)
            {
                return false;
            }

            // References are matched by face index only, and a null index matches another null.
            foreach (var tess in _result)
            {
                (TriangleMeshOutput, int?, int)? refTess = RefOutput.Find(elem => elem.Item2 == tess.Item2);

                if (refTess == null)
                {
                    return false;
                }

                TriangleMeshOutputValidator.AreMeshesSimilar(tess.Item1,
                    refTess.Value.Item1,
                    BlankBrep.Value.GetTolerance());
            }

            return false;
        }
    }
}
