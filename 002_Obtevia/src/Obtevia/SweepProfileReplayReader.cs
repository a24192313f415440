/*
 * Mirrors the curve reader for profiles. After the base sweep parse succeeds, Parse reads the
 * serialized 2D profile from the sweep section into the player. The auxiliary hook converts that
 * profile into an input body named profileBrep.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;
using OblaVio.BrepVariants;
using OblaVio.Profiles;
using System;
using System.Collections.Generic;
using OblaVio.BrepTranslation;

namespace Obtevia
{
    public abstract class SweepProfileReplayReader : SweepReplayReader
    {
        public SweepProfileReplayReader(JObject replayData) : base(replayData)
        {
        }

        protected override void GetAuxiliaryInputBreps(Dictionary<string, Brep> dic)
        {
            if (GetReplayPlayer(false) is SweepProfileReplayPlayer player and not null)
            {
                // The profile is converted with an extra false argument, and nothing is added
                // until Parse has created the player.
                dic["profileBrep"] = new Brep(ObjectsToBrepConvert.ConvertToBrep(player.Profile!, false)!);
            }
        }

        public override bool Parse()
        {
            if (!base.Parse())
                return false;

            var root = JsonObject;

            if (root is null) return false;

            var player = GetReplayPlayer(true) as SweepProfileReplayPlayer;

            try
            {
                // A missing key throws and yields false, and an empty profile string is rejected
                // before deserializing. Either way the player keeps a null Profile.
                string profileStringData = root[ReplayUtils.SweepAttr]![ReplayUtils.ProfileAttr]!.ToString();
                if (String.IsNullOrEmpty(profileStringData))
                {
                    return false;
                }

                player!.Profile = ReadWriteUtils.ReadFromString<Profile2D>(profileStringData);
            }
            catch(Exception )
            {
                return false;
            }

            return true;
        }
    }
}
