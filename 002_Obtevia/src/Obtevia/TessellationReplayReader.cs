/*
 * Parses a tessellation replay into a player created on the first parse. It reads the tolerance
 * from the operation data, the blank body from the input section, and the list of reference
 * meshes. Any missing key or malformed value throws inside the single try block and makes Parse
 * return false, possibly after some fields and reference meshes were already set.
 */
using Newtonsoft.Json.Linq;
using OblaVio.BrepVariants;
using OblaVio.Tessellation;
using System;
using System.Linq;

namespace Obtevia
{
    public class TessellationReplayReader : SolidsReplayReader
    {
        private TessellationReplayPlayer? _replayPlayer;
        public TessellationReplayReader(JObject replayData) : base(replayData) { }

        public override bool Parse()
        {
            var root = JsonObject;

            if (root is null) return false;

            var player = GetReplayPlayer(true) as TessellationReplayPlayer;

            try
            {
                // tolerance
                player!.Tolerance = (double)root[ReplayUtils.OperationData]![ReplayUtils.ToleranceAttr]!;

                // io format
                root[ReplayUtils.OperationData]![ReplayUtils.DataFormat]!.ToString()
                    .CompareTo(ReplayUtils.BinaryDataFormatAttr);

                // blank body
                string blankBodyData = root[ReplayUtils.Breps]![ReplayUtils.InputAttr]![ReplayUtils.BlankBrepAttr]!.ToString();

                // The blank body is read from a fixed key of the input section and becomes the
                // body tessellated by RunReplay.
                player.BlankBrep = ReplayUtils.ReadBrep(blankBodyData);

                // get reference result

                JToken resultData = JArray.Parse(root[ReplayUtils.TessellationResultAttr]!.ToString());

                // Each element must hold a mesh-output object with a material index and
                // tessellation data. The tessellation text may contain several meshes, but only
                // the first is kept.
                foreach (var refTess in resultData)
                {
                    (TriangleMeshOutput, int?, int) materializedTess;

                    // The face index is optional: an absent key, or the empty string the replay writes
                    // for a null index, becomes a null index.
                    var faceIdx = refTess[ReplayUtils.TriangleMeshOutputAttr]![ReplayUtils.FaceIndexAttr];
                    // For example, a value of 3 gives face index 3, while "" or an absent key
                    // gives null.
                    materializedTess.Item2 = string.IsNullOrEmpty(faceIdx?.ToString()) ? null : faceIdx.Value<int>();

                    // A missing material index throws and fails the whole parse.
                    materializedTess.Item3 = refTess[ReplayUtils.TriangleMeshOutputAttr]![ReplayUtils.MaterialIndexAttr]!.Value<int>();

                    materializedTess.Item1 =
                        TriangleMeshOutput.ReadTriangleMeshFromString(
                            refTess[ReplayUtils.TriangleMeshOutputAttr]![ReplayUtils.TessellationDataAttr]!.ToString()).First();

                    // Meshes are appended, so calling Parse twice on the same reader would
                    // duplicate the reference entries.
                    player.RefOutput.Add(materializedTess);
                }
            }
            catch (Exception ex)
            {
                return false;
            }

            return true;
        }

        public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
        {
            // The player is created once and reused, so Parse and later lookups share the same
            // instance.
            if (createIfNotExists && _replayPlayer == null)
            {
                _replayPlayer = new TessellationReplayPlayer(this);
            }

            return _replayPlayer;
        }
    }
}
