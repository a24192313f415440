/*
 * Adds the swept curve to a sweep replay record in two forms: as its own text under sweep, and
 * converted to a brep as the input profile under breps. The base data is written first and this
 * part is merged on top of it.
 */
using Teltazo.SolidsSharp.Brep;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json.Linq;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;

namespace Obtevia
{
    public abstract class SweepCurveReplay : SweepReplay
    {
        public IwCurve Curve { get; set; }

        public SweepCurveReplay(QLogLevel level, QLogArea area) : base (level, area) { }

        protected override void GetReplayDataImpl(JObject result)
        {
            base.GetReplayDataImpl(result);

            IwCurve curve = Curve;
            curve.WriteToString(out string curveString);
            // The profile entry ends up empty when the converted brep is empty, because the save
            // helper returns an empty string in that case.
            Brep brep = new Brep(ObjectsToBrepConvert.ConvertToBrep(Curve));
            string brepString = SaveBrepToStringImpl(brep, "curveBrep");

            JProperty curveAttr = new JProperty(ReplayUtils.CurveAttr, curveString);
            JProperty sweepAttr = new JProperty(ReplayUtils.SweepAttr, new JObject(curveAttr));
            JProperty profileAttr = new JProperty(ReplayUtils.InputAttr, new JObject(new JProperty(ReplayUtils.ProfileAttr, brepString)));
            JProperty breps = new JProperty(ReplayUtils.Breps, new JObject(profileAttr));
            JObject sweepProps = new JObject(sweepAttr, breps);
            result.Merge(sweepProps);
        }
    }
}
