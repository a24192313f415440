/*
 * Starts the parse chain shared by all sweep readers. It creates the player, reads the tolerance
 * from the sweep section, and hands the JSON root to the player's data object to read its own
 * fields.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Obtevia
{
    public abstract class SweepReplayReader : SolidsReplayReader
    {
        public SweepReplayReader(JObject replayData) : base(replayData)
        {
        }

        public override bool Parse()
        {
            var root = JsonObject;

            if (root is null) return false;

            var player = GetReplayPlayer(true) as SweepReplayPlayer;

            try
            {
                // tolerance
                 player!.Tolerance = (double)root[ReplayUtils.SweepAttr]![ReplayUtils.ToleranceAttr]!;

                // The data object's own result decides the parse result. A missing tolerance key
                // or a non-numeric value throws and yields false.
                return player.Data().ReadData(root);
            }
            catch(Exception e)
            {
                return false;
            }
        }
    }
}
