/*
 * Defines the profile-sweep replay along a straight line, together with its factory. It mirrors
 * the linear curve-sweep replay and has the same LinearSweepData type behind its Path property. It
 * differs in its base class and in its name, which serves as both the factory name and the
 * ReplayName.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class LinearSweepProfileReplay : SweepProfileReplay
    {
        public IwLine Path { get => _data.Path; set => _data.Path = value; }

        private LinearSweepData _data = new LinearSweepData();

        public LinearSweepProfileReplay(QLogLevel level, QLogArea area) : base(level, area) {}

        protected override SweepReplayData Data() => _data;

        public static string Name => "LinearProfileSweep";

        public override string GetFactoryName() => Name;
    }

    public class LinearSweepProfileReplayCreator : ReplayCreator
    {
        public LinearSweepProfileReplayCreator() : base(LinearSweepProfileReplay.Name) {}
        
        public override Replay MakeReplay(QLogLevel level, QLogArea area) => new LinearSweepProfileReplay(level, area) { ReplayName = LinearSweepProfileReplay.Name };
        
        public override ReplayReader MakeReplayReader(JObject data) => new LinearSweepProfileReplayReader(data);
    }
}
