/*
 * Adds a 2D profile to a sweep replay record by writing it as text under the sweep section, after
 * the base data.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json.Linq;
using OblaVio.Profiles;

namespace Obtevia
{
    public abstract class SweepProfileReplay : SweepReplay
    {
        public Profile2D Profile { get; set; }

        public SweepProfileReplay(QLogLevel level, QLogArea area) : base (level, area) { }


        protected override void GetReplayDataImpl(JObject result)
        {
            base.GetReplayDataImpl(result);

            Profile2D profile = Profile;
            string profileString;
            profile.WriteToString(out profileString);

            JProperty profileAttr = new JProperty(ReplayUtils.ProfileAttr, profileString);
            JProperty sweepAttr = new JProperty(ReplayUtils.SweepAttr, new JObject(profileAttr));
            JObject sweepProps = new JObject(sweepAttr);
            // Merge joins this sweep object with the one the base wrote, so the tolerance and the
            // profile sit side by side.
            result.Merge(sweepProps);
        }
    }
}
