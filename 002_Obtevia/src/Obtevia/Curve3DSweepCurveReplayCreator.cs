/*
 * Defines the curve-sweep replay whose sweep follows a 3D path, together with its factory. The
 * replay keeps no state of its own: its three properties read and write one Curve3DSweepData
 * instance, and the base class reaches that instance through Data().
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class Curve3DSweepCurveReplay : SweepCurveReplay
    {
        public IwVector3d ReferenceDir { get => _data.ReferenceDir; set => _data.ReferenceDir = value; }
        
        public bool ReferenceDirFixed { get => _data.ReferenceDirFixed; set => _data.ReferenceDirFixed = value; }

        public IwCurve Path { get => _data.Path; set => _data.Path = value; }

        /// <summary>
        /// This one instance backs every property and is what Data() returns, so values set through
        /// the properties are the ones the base class sees.
        /// </summary>
        private Curve3DSweepData _data = new Curve3DSweepData();

        public Curve3DSweepCurveReplay(QLogLevel level, QLogArea area) : base(level, area) {}

        public static string Name => "Curve3DCurveSweep";

        public override string GetFactoryName() => Name;

        protected override SweepReplayData Data() => _data;
    }

    public class Curve3DSweepCurveReplayCreator : ReplayCreator
    {
        public Curve3DSweepCurveReplayCreator() : base(Curve3DSweepCurveReplay.Name) {}
        
        public override Replay MakeReplay(QLogLevel level, QLogArea area) => new Curve3DSweepCurveReplay(level, area) { ReplayName = Curve3DSweepCurveReplay.Name };
        
        public override ReplayReader MakeReplayReader(JObject data) => new Curve3DSweepCurveReplayReader(data);
    }
}
