/*
 * Defines the profile-sweep replay along a 3D path, together with its factory. Unlike the curve
 * variant, it is backed by Curve3DSweepDataWithSplit. Besides the reference direction, its fixed
 * flag and the path, it therefore also exposes the split, split-by-plane and linear-miter flags.
 * Every property forwards to that one data object, which Data() hands to the base class.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class Curve3DSweepProfileReplay : SweepProfileReplay
    {
        public IwVector3d ReferenceDir { get => _data.ReferenceDir; set => _data.ReferenceDir = value; }
        
        public bool ReferenceDirFixed { get => _data.ReferenceDirFixed; set => _data.ReferenceDirFixed = value; }

        public IwCurve Path { get => _data.Path; set => _data.Path = value; }

        public bool SweepWithSplit { get => _data.SweepWithSplit; set => _data.SweepWithSplit = value; }

        public bool SplitByPlane { get => _data.SplitByPlane; set => _data.SplitByPlane = value; }

        public bool LinearMiters { get => _data.LinearMiters; set => _data.LinearMiters = value; }

        private Curve3DSweepDataWithSplit _data = new Curve3DSweepDataWithSplit();

        public Curve3DSweepProfileReplay(QLogLevel level, QLogArea area) : base(level, area) {}

        public static string Name => "Curve3DProfileSweep";

        public override string GetFactoryName() => Name;

        protected override SweepReplayData Data() => _data;
    }

    public class Curve3DSweepProfileReplayCreator : ReplayCreator
    {
        public Curve3DSweepProfileReplayCreator() : base(Curve3DSweepProfileReplay.Name) {}
        
        /// <summary>
        /// The creator sets ReplayName to the same Name it passed to its base constructor, so the
        /// factory name and the replay name match.
        /// </summary>
        public override Replay MakeReplay(QLogLevel level, QLogArea area) => new Curve3DSweepProfileReplay(level, area) { ReplayName = Curve3DSweepProfileReplay.Name };
        
        public override ReplayReader MakeReplayReader(JObject data) => new Curve3DSweepProfileReplayReader(data);
    }
}
