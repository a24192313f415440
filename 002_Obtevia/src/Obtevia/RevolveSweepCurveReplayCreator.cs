/*
 * Defines the curve-sweep replay that revolves about an axis, together with its factory. The axis
 * is given by a 2D point and a 2D direction, plus a rotation angle. All three live in a
 * RevolveSweepData object, which Data() returns to the base class, so the properties here only
 * forward to it.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class RevolveSweepCurveReplay : SweepCurveReplay
    {
        public IwVector2d RotationAxisPoint { get => _data.RotationAxisPoint; set => _data.RotationAxisPoint = value; }

        public IwVector2d RotationAxisDir { get => _data.RotationAxisDir; set => _data.RotationAxisDir = value; }

        public double RotationAngle { get => _data.RotationAngle; set => _data.RotationAngle = value; }

        private RevolveSweepData _data = new RevolveSweepData();

        public RevolveSweepCurveReplay(QLogLevel level, QLogArea area) : base(level, area) {}

        protected override SweepReplayData Data() => _data;

        public static string Name => "RevolveCurveSweep";

        public override string GetFactoryName() => Name;
    }

    public class RevolveSweepCurveReplayCreator : ReplayCreator
    {
        public RevolveSweepCurveReplayCreator() : base(RevolveSweepCurveReplay.Name) {}
        
        /// <summary>
        /// ReplayName is set to the same Name the creator gives its base constructor.
        /// </summary>
        public override Replay MakeReplay(QLogLevel level, QLogArea area) => new RevolveSweepCurveReplay(level, area) { ReplayName = RevolveSweepCurveReplay.Name };
        
        public override ReplayReader MakeReplayReader(JObject data) => new RevolveSweepCurveReplayReader(data);
    }
}
