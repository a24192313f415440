/*
 * Parses the face offset fields after the shared local-operation parsing has filled the input brep
 * and face indices. The distances come as one separator-joined string, and the two flags are read
 * as booleans onto a player created on demand.
 */
namespace Obtevia
{
  using System;
  using System.Globalization;
  using System.Linq;

  public class FaceOffsetReplayReader : LocalOperationReplayReader
  {
    private FaceOffsetScenarioReplay? _replayPlayer;
    public FaceOffsetReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    public override bool ParseImpl()
    {
      var replay = JsonObject;
      var player = GetReplayPlayer(true) as FaceOffsetScenarioReplay;

      try
      {
        var distancesList = replay[ReplayUtils.OperationData].Value<string>(ReplayUtils.DistanceAttr);
        // Each entry is parsed with the invariant culture, so "0.5" reads as 0.5 on any machine; a
        // bad entry throws and parsing fails.
        player.Distances = distancesList.Split(ReplayUtils.DefSeparator).ToList().Select((s) => Convert.ToDouble(s, CultureInfo.InvariantCulture)).ToList();
        player.AllowOpenEdges = replay[ReplayUtils.OperationData].Value<bool>(ReplayUtils.AllowOpenEdgesAttr);
        player.LocalOpAttrsWereExternallyAttached = replay[ReplayUtils.OperationData].Value<bool>(ReplayUtils.LocalOpAttrsWereExternallyAttachedAttr);
      }
      catch (Exception)
      {
        // Distances parsed before the failure remain on the player.
        return false;
      }
      return true;
    }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      if (createIfNotExists && _replayPlayer == null)
      {
        _replayPlayer = new FaceOffsetScenarioReplay(this);
      }
      return _replayPlayer;
    }
  }
} // namespace Obtevia
