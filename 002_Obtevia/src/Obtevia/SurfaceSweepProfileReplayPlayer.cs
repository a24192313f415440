/*
 * Replays sweeping a 2D profile along a directrix with a reference surface, optionally splitting
 * the swept result into several bodies. Parsing fills the profile, the tolerance and the split
 * settings on one lazily created player. RunReplay tries the split sweep when it is requested and
 * the directrix is a composite curve; otherwise it runs a single sweep. The reader adds the
 * directrix and the surface to the input bodies.
 */
using Newtonsoft.Json.Linq;
using OblaVio.Profiles;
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
    public class SurfaceSweepProfileReplayPlayer: SweepProfileReplayPlayer
    {
        /// <summary>
        /// Read by SweepReplayReader.Parse through Data().ReadData; its split flags choose the
        /// branch taken in RunReplay.
        /// </summary>
        private SurfaceSweepDataWithSplit _data = new();
        public SurfaceSweepProfileReplayPlayer(ReplayReader reader) : base(reader)
        {
        }

        public override async Task<bool> RunReplay()
        {
            if (_data.SweepWithSplit)
            {
                // Split sweeping needs a composite directrix. Any other curve type falls through
                // to the plain sweep below instead of failing.
                var directrix = _data.Directrix as IwCompositeCurve;

                if (directrix is not null)
                {
                    var iwBreps = SurfaceCurveSweeping.SweepAlongSurfaceCurveWithSplit(Profile!, directrix, _data.RefSurface!, 
                        Tolerance, _data.SplitByPlane);

                    // An empty list fails the replay. Otherwise each returned body is recorded as
                    // its own result in the returned order, which is the order matched against the
                    // reference bodies.
                    if (iwBreps?.Count == 0)
                    {
                        return false;
                    }

                    foreach (var b in iwBreps!)
                        AddResultBody((Brep)b);

                    return true;
                }
            }
            
            // fall back to sweeping with no split
            {
                // Reached when splitting is off or the directrix is not composite. The sweep
                // output is cast straight to Brep, and an empty body fails without recording a
                // result.
                var resultBody = (Brep)SurfaceCurveSweeping.SweepAlongSurfaceCurve(
                    Profile!, _data.Directrix!, _data.RefSurface!, Tolerance);

                if (resultBody.IsEmpty())
                {
                    return false;
                }

                AddResultBody(resultBody);

                return true;
            }
        }

        public override SweepReplayData Data()
        {
            return _data;
        }
    }

    public class SurfaceSweepProfileReplayReader : SweepProfileReplayReader
    {
        private SurfaceSweepProfileReplayPlayer? _replayPlayer;

        public SurfaceSweepProfileReplayReader(JObject replayData) : base(replayData)
        {

        }

        protected override void GetAuxiliaryInputBreps(Dictionary<string, Brep> dic)
        {
            base.GetAuxiliaryInputBreps(dic);

            // As in the curve variant, nothing is added before Parse has created the player; the
            // profile body comes from the base call.
            if (GetReplayPlayer(false) is SurfaceSweepProfileReplayPlayer player and not null)
            {
                var data = player.Data() as SurfaceSweepData;

                dic["directrixBrep"] = new Brep(ObjectsToBrepConvert.ConvertToBrep(data!.Directrix!)!);
                dic["refSurfaceBrep"] = new Brep(ObjectsToBrepConvert.ConvertToBrep(data.RefSurface!)!);
            }
        }

        public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
        {
            if (createIfNotExists && _replayPlayer == null)
            {
                _replayPlayer = new SurfaceSweepProfileReplayPlayer(this);
            }

            return _replayPlayer;
        }
    }
}
