/*
 * Replays an edge fillet. The reader takes the input brep, a comma-separated edge index list and a
 * radius from JSON onto a player it creates on demand. The player rounds those edges with the
 * radius and adds the result as a body only when it is not empty. The run needs a non-empty input,
 * at least one edge and a positive radius.
 */
namespace Obtevia
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;
  using OblaVio.Filleting;
  using BrepVariants = OblaVio.BrepVariants;

  public class FilletReplayPlayer : SolidsReplayPlayer
  {
    public double Radius;
    public FilletReplayPlayer(ReplayReader reader) : base(reader) { }
    
    public BrepVariants.Brep InputBrep { get; set; }
    public List<int> OperatedEdgesIndices { get; set; }

    public override async Task<bool> RunReplay()
    {
      // A zero or negative radius fails here before the fillet routine is called.
      if (InputBrep.IsEmpty() || OperatedEdgesIndices == null || OperatedEdgesIndices.Count == 0 || Radius <= 0)
        return false;

      var fillet = FilletCreator.FilletEdges(InputBrep, OperatedEdgesIndices, Radius);
      if (fillet.IsEmpty())
        return false;

      AddResultBody(fillet);
      return true;
    }
  }

  public class FilletReplayReader : SolidsReplayReader
  {
    /// <summary>
    /// Shared with GetReplayPlayer so both refer to the same player.
    /// </summary>
    protected FilletReplayPlayer Scenario;

    public FilletReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    public override bool Parse()
    {
      var replay = JsonObject;
      if (replay is null) return false;

      Scenario = GetReplayPlayer(true) as FilletReplayPlayer;
      try
      {
        // The input brep sits under the input key nested twice inside the breps node.
        var brep = replay[ReplayUtils.Breps][ReplayUtils.InputAttr][ReplayUtils.InputAttr]?.ToString();
        Scenario.InputBrep = ReplayUtils.ReadBrep(brep);
        // "1,4,9" gives [1, 4, 9]; a missing Edges node makes the whole chain null, which
        // RunReplay rejects, and a non-integer entry throws.
        Scenario.OperatedEdgesIndices = replay[ReplayUtils.OperationData][ReplayUtils.Edges]?.ToString().Split(',').Select(int.Parse).ToList();
        Scenario.Radius = replay[ReplayUtils.OperationData].Value<double>(ReplayUtils.RadiusAttr);
      }
      catch (Exception)
      {
        // Values set before the exception stay on the player.
        return false;
      }
      return true;
    }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      if (createIfNotExists && Scenario is null)
      {
        Scenario = new FilletReplayPlayer(this);
      }
      return Scenario;
    }
  }
} // namespace Obtevia
