/*
 * Adds the sweep tolerance and the operation-specific parameters to the replay description. Every
 * sweep player must expose its parameter object through Data; the readers fill that object and the
 * subclasses read it when sweeping.
 */
using Teltazo.SolidsSharp.Core;
using Newtonsoft.Json.Linq;
using OblaVio.BrepCompare;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.Profiles;
using System;

namespace Obtevia
{
    public abstract class SweepReplayPlayer : SolidsReplayPlayer
    {
        public double Tolerance { get; set; }

        protected SweepReplayPlayer(ReplayReader reader) : base(reader)
        {
        }

        public override string ReplayDataContents()
        {
            string contents = base.ReplayDataContents();

            contents += System.Environment.NewLine + System.Environment.NewLine;
            contents += "Sweep parameters:" + System.Environment.NewLine;
            // The tolerance line follows the base text after a blank line, and Data().Parameters()
            // then appends the subclass parameters unchanged.
            contents += string.Format("  Tolerance: {0}{1}", Tolerance, System.Environment.NewLine);

            contents += Data().Parameters();

            return contents;
        }

        public abstract SweepReplayData Data();
    }
}
