/*
 * Defines the curve-sweep replay along a straight line, together with its factory. Its only
 * parameter, Path, is an IwLine kept in a LinearSweepData object, which Data() exposes to the base
 * class.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class LinearSweepCurveReplay : SweepCurveReplay
    {
        public IwLine Path { get => _data.Path; set => _data.Path = value; }

        private LinearSweepData _data = new LinearSweepData();

        public LinearSweepCurveReplay(QLogLevel level, QLogArea area) : base(level, area) {}

        protected override SweepReplayData Data() => _data;

        /// <summary>
        /// The same string serves as GetFactoryName, as the creator's base name and as the
        /// ReplayName set at creation.
        /// </summary>
        public static string Name => "LinearCurveSweep";

        public override string GetFactoryName() => Name;
    }

    public class LinearSweepCurveReplayCreator : ReplayCreator
    {
        public LinearSweepCurveReplayCreator() : base(LinearSweepCurveReplay.Name) {}
        
        public override Replay MakeReplay(QLogLevel level, QLogArea area) => new LinearSweepCurveReplay(level, area) { ReplayName = LinearSweepCurveReplay.Name };
        
        public override ReplayReader MakeReplayReader(JObject data) => new LinearSweepCurveReplayReader(data);
    }
}
