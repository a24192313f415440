/*
 * Extends the sweep parsing with the swept curve. After the base reads the tolerance and the
 * operation data, Parse reads the curve text from the sweep section into the player. The auxiliary
 * hook then exposes that curve as an input body named curveBrep.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;
using OblaVio.BrepVariants;
using System;
using System.Collections.Generic;
using OblaVio.BrepTranslation;

namespace Obtevia
{
    public abstract class SweepCurveReplayReader : SweepReplayReader
    {
        public SweepCurveReplayReader(JObject replayData) : base(replayData)
        {
        }

        protected override void GetAuxiliaryInputBreps(Dictionary<string, Brep> dic)
        {
            // The player is not created here, so nothing is added unless Parse has already run.
            if (GetReplayPlayer(false) is SweepCurveReplayPlayer player and not null)
            {
                dic["curveBrep"] = new Brep(ObjectsToBrepConvert.ConvertToBrep(player.Curve!)!);
            }
        }

        public override bool Parse()
        {
            // The base parse must succeed first, because it creates the player and reads the
            // tolerance; a failure there stops before the curve is read.
            if (!base.Parse())
                return false;

            var root = JsonObject;

            if (root is null) return false;

            var player = GetReplayPlayer(true) as SweepCurveReplayPlayer;

            try
            {
                // A missing sweep or curve key throws and is caught as a parse failure, and an
                // empty string is rejected explicitly.
                string curveStringData = root[ReplayUtils.SweepAttr]![ReplayUtils.CurveAttr]!.ToString();
                if (String.IsNullOrEmpty(curveStringData))
                {
                    return false;
                }

                player!.Curve = ReadWriteUtils.ReadFromString<IwCurve>(curveStringData);
            }
            catch(Exception )
            {
                return false;
            }

            return true;
        }
    }
}
