/*
 * Sweep player that holds the curve to be swept, set by SweepCurveReplayReader.Parse.
 */
using Teltazo.SolidsSharp.Curve;

namespace Obtevia
{
    public abstract class SweepCurveReplayPlayer: SweepReplayPlayer
    {
        public IwCurve? Curve { get; set; }

        protected SweepCurveReplayPlayer(ReplayReader reader): base(reader) {}
    }
}
