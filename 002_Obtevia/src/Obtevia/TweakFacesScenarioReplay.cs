/*
 * Replays replacing the surfaces of chosen faces of a body. ParseImpl reads the serialized
 * surfaces into the player, which also carries the input body and the face indices. RunReplay
 * pairs the i-th face index with the i-th surface and applies them in one call with a mixed move.
 * The auxiliary hook exposes each surface as an input body named after its face.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Teltazo.SolidsSharp.Brep;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using OblaVio.BrepTranslation;
using OblaVio.BrepVariants;
using OblaVio.LocalOperations;

namespace Obtevia
{
    public class TweakFacesScenarioReplay: LocalOperationReplayPlayer
    {
        public List<IwSurface>? Surfaces { get; set; }
        public TweakFacesScenarioReplay(ReplayReader reader): base(reader)
        {
        }

        public override async Task<bool> RunReplay()
        {
            // Rejects an empty body, missing faces, missing surfaces or a count mismatch; for
            // example, two face indices with three surfaces fail here before any geometry work.
            if (InputBrep.IsEmpty() || OperatedFacesIndices == null ||
                OperatedFacesIndices.Count == 0 ||
                Surfaces == null || Surfaces!.Count == 0 ||
                OperatedFacesIndices!.Count != Surfaces!.Count)
            {
                return false;
            }

            Dictionary<int, IwSurface?> faceSurfaceDict = new();

            for (int i = 0; i < OperatedFacesIndices!.Count && i < Surfaces!.Count; ++i)
            {
                // Dictionary.Add throws on a repeated face index, so each face may appear only
                // once, and the exception is not caught here.
                faceSurfaceDict.Add(OperatedFacesIndices![i], Surfaces![i]);
            }

            // The face-to-surface map is passed to SetSurf in one call, and an empty returned body
            // fails the replay.
            var newBrep = SetSurface.SetSurf(InputBrep, faceSurfaceDict!, MoveType.Mixed);

            if (newBrep.IsEmpty())
            {
                return false;
            }

            AddResultBody(newBrep);

            return true;
        }
    }

    public class TweakFacesReplayReader: LocalOperationReplayReader
    {
        private TweakFacesScenarioReplay? _replayPlayer;

        public TweakFacesReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData)
        {
        }

        public override bool ParseImpl()
        {
            var root = JsonObject;
            var player = GetReplayPlayer(true) as TweakFacesScenarioReplay;

            try
            {
                // surface
                if (!ObjectsSerializator.ReadFromString(
                    root![ReplayUtils.OperationData]!.Value<string>(ReplayUtils.SurfacesAttr)!,
                    out var iwObjets))
                {
                    return false;
                }

                // Non-surface objects are dropped, which can make the surface count differ from
                // the face count and so make RunReplay fail.
                player!.Surfaces = iwObjets!
                    .Where(obj => obj is IwSurface)
                    .Select(obj => (IwSurface)obj)
                    .ToList();
            }
            catch(Exception ex)
            {
                // Missing operation data or missing surfaces text throws and becomes false.
                return false;
            }

            return true;
        }

        public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
        {
            if (createIfNotExists && _replayPlayer == null)
            {
                _replayPlayer = new TweakFacesScenarioReplay(this);
            }

            return _replayPlayer;
        }

        protected override void GetAuxiliaryInputBreps(Dictionary<string, Brep> dic)
        {
            base.GetAuxiliaryInputBreps(dic);
            
            if (GetReplayPlayer(false) is TweakFacesScenarioReplay player and not null)
            {
                int index = 0;
                // Each surface is named by the face index at the same position, e.g. faces [4, 7]
                // give surface_4 and surface_7; surfaces beyond the number of indices are skipped.
                foreach (var iwSurface in player.Surfaces!)
                {
                    if (index < player.OperatedFacesIndices!.Count)
                    {
                        var name = string.Format("surface_{0}", player.OperatedFacesIndices[index++]);
                        dic![name] = new Brep(ObjectsToBrepConvert.ConvertToBrep(iwSurface)!);
                    }
                }
            }
        }
    }
}
