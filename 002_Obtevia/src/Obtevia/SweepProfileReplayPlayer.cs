/*
 * Sweep player that holds the 2D profile to be swept, set by SweepProfileReplayReader.Parse and
 * swept by the concrete subclasses.
 */
using OblaVio.Profiles;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;

namespace Obtevia
{
    public abstract class SweepProfileReplayPlayer: SweepReplayPlayer
    {
        public Profile2D? Profile { get; set; }

        protected SweepProfileReplayPlayer(ReplayReader reader): base(reader) {}

    }
}
