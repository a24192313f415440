/*
 * Adds the face-removal type to the shared local-operation parsing. The player is created on
 * demand, and the operation type string must parse to a FaceRemovalType value.
 */
namespace Obtevia
{
  using System;
  using OblaVio.LocalOperations;

  public class RemoveFacesReplayReader : LocalOperationReplayReader
  {
    private RemoveFacesScenarioReplay? _scenario;
    public RemoveFacesReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    public override bool ParseImpl()
    {
      try
      {
        _scenario = GetReplayPlayer(true) as RemoveFacesScenarioReplay;
        // Returns false if the created player is not a RemoveFacesScenarioReplay.
        if (_scenario is null) return false;

        // Enum.TryParse is case-sensitive here and also accepts a numeric string.
        return Enum.TryParse(JsonObject[ReplayUtils.OperationData][ReplayUtils.OperationTypeAttr].ToString(), out _scenario.Type);
      }
      catch (Exception)
      {
        return false;
      }
    }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      if (createIfNotExists && _scenario is null)
      {
        _scenario = new RemoveFacesScenarioReplay(this);
      }
      return _scenario;
    }
  }
} // namespace Obtevia
