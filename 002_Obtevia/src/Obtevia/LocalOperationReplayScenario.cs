/*
 * Shared base for operations on selected faces of one brep. The player holds the input brep and
 * the face indices. The reader's Parse fills both from JSON, then hands over to the subclass's
 * ParseImpl for the operation's own fields, so ParseImpl only runs after this common part
 * succeeds.
 */
namespace Obtevia
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using BrepVariants = OblaVio.BrepVariants;

  public abstract class LocalOperationReplayPlayer : SolidsReplayPlayer
  {
    protected LocalOperationReplayPlayer(ReplayReader reader) : base(reader) { }

    public BrepVariants.Brep InputBrep { get; set; }
    public List<int> OperatedFacesIndices { get; set; }
  }

  public abstract class LocalOperationReplayReader : SolidsReplayReader
  {
    /// <summary>
    /// Reads the subclass's own fields; its result becomes the result of Parse.
    /// </summary>
    public abstract bool ParseImpl();

    public LocalOperationReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    public override bool Parse()
    {
      var replay = JsonObject;
      if (replay is null) return false;

      // A subclass whose player is not a LocalOperationReplayPlayer yields null here, and the
      // assignments below throw and make Parse fail.
      var player = GetReplayPlayer(true) as LocalOperationReplayPlayer;

      try
      {
        var inputBrepData = replay[ReplayUtils.Breps][ReplayUtils.InputAttr][ReplayUtils.InputAttr]?.ToString();
        var refResultBrepData = replay[ReplayUtils.Breps][ReplayUtils.ReferenceAttr]?.ToString();

        // "0,5" gives [0, 5]; a missing Faces node leaves the indices null, which the players
        // reject at run time.
        player.OperatedFacesIndices = replay[ReplayUtils.OperationData][ReplayUtils.Faces]?.ToString().Split(',').Select(s => int.Parse(s)).ToList();
        player.InputBrep = ReplayUtils.ReadBrep(inputBrepData);
      }
      catch (Exception)
      {
        return false;
      }

      return ParseImpl();
    }
  }
} // namespace Obtevia
