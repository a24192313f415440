/*
 * Replays sweeping a curve along a directrix with a reference surface. The reader's parse chain
 * fills the curve, the tolerance and the SurfaceSweepData on one lazily created player. RunReplay
 * sweeps and stores the converted body, and the reader adds the directrix and the surface as extra
 * input bodies.
 */
using Newtonsoft.Json.Linq;
using OblaVio.BrepVariants;
using System.Collections.Generic;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;
using System.Threading.Tasks;
using OblaVio.Sweeping;
using OblaVio.BrepTranslation;

namespace Obtevia
{
    public class SurfaceSweepCurveReplayPlayer: SweepCurveReplayPlayer
    {
        /// <summary>
        /// Filled by SweepReplayReader.Parse through Data().ReadData; RunReplay relies on its
        /// directrix and surface being set.
        /// </summary>
        private SurfaceSweepData _data = new();
        public SurfaceSweepCurveReplayPlayer(ReplayReader reader) : base(reader)
        {
        }

        public override async Task<bool> RunReplay()
        {
            var resultBody = SurfaceCurveSweeping.SweepAlongSurfaceCurve(Curve!, _data.Directrix!, _data.RefSurface!, Tolerance);
            // The sweep output is converted to a Brep. An empty body fails the replay without
            // recording a result, so ValidateResult would then see zero bodies.
            Brep newBrep = new(ObjectsToBrepConvert.ConvertToBrep(resultBody!)!);

            if (newBrep.IsEmpty())
            {
                return false;
            }

            AddResultBody(newBrep);

            return true;
        }

        public override SweepReplayData Data()
        {
            return _data;
        }
    }

    public class SurfaceSweepCurveReplayReader : SweepCurveReplayReader
    {
        private SurfaceSweepCurveReplayPlayer? _replayPlayer;

        public SurfaceSweepCurveReplayReader(JObject replayData) : base(replayData)
        {

        }

        protected override void GetAuxiliaryInputBreps(Dictionary<string, Brep> dic)
        {
            base.GetAuxiliaryInputBreps(dic);

            // The player is looked up without creating it, so before Parse has run no directrix or
            // surface bodies are added.
            if (GetReplayPlayer(false) is SurfaceSweepCurveReplayPlayer player and not null)
            {
                var data = player.Data() as SurfaceSweepData;

                // These are added after the curve body from the base override, under fixed names
                // that replace any JSON input of the same name.
                dic["directrixBrep"] = new Brep(ObjectsToBrepConvert.ConvertToBrep(data!.Directrix!)!);
                dic["refSurfaceBrep"] = new Brep(ObjectsToBrepConvert.ConvertToBrep(data.RefSurface!)!);
            }
        }

        public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
        {
            if (createIfNotExists && _replayPlayer == null)
            {
                _replayPlayer = new SurfaceSweepCurveReplayPlayer(this);
            }

            return _replayPlayer;
        }
    }
}
