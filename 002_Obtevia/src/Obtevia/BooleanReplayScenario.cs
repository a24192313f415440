/*
 * Replays a recorded boolean operation from JSON and checks it against a stored reference result.
 * The reader creates one player on first use and fills it with the operation type, the optional
 * linear and angular tolerances, the IG-boolean flag and mode, and the blank, tool and reference
 * breps. RunReplay combines the blank with all tools in one call, either through the IG boolean or
 * through BooleanOperations.DoBoolean, and adds the outcome as a result body. ValidateResult then
 * compares the first result body with the reference at exact match level. Parse must succeed
 * before RunReplay can do anything, because the blank and tools are only set there.
 */
namespace Obtevia
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Threading.Tasks;
  using OblaVio.BrepCompare;
  using OblaVio.Booleans.IntersectionGraph;
  using BrepVariants = OblaVio.BrepVariants;

  public class BooleanReplayPlayer : SolidsReplayPlayer
  {
    /// <summary>
    /// Stays Region unless the JSON holds a string mode that parses to an IGBooleanMode member.
    /// </summary>
    public IGBooleanMode OperationMode = IGBooleanMode.Region;
    public BooleanReplayPlayer(ReplayReader reader) : base(reader) { }
    public BrepVariants.Brep? BlankBrep;
    public List<BrepVariants.Brep>? ToolBreps;
    public BrepVariants.Brep? RefResultBrep;
    /// <summary>
    /// Stays null unless the JSON value is a float token; null is passed straight to both boolean
    /// paths.
    /// </summary>
    public double? Tolerance;
    public double? AngularToleranceRadians;
    
    public Teltazo.SolidsSharp.BrepOperations.IwBooleanOperationType OperationType;
    /// <summary>
    /// Defaults to false, which sends RunReplay down the DoBoolean path.
    /// </summary>
    public bool IsIGBoolean;
    
    public override async Task<bool> RunReplay()
    {
      // An empty tool anywhere makes the replay fail, but an empty ToolBreps list passes this
      // check.
      if (BlankBrep == null || ToolBreps == null || ToolBreps.Any(tool => tool.IsEmpty()))
        return false;

      // Builds a separate list, so the boolean call never receives the player's own ToolBreps
      // list.
      var toolBreps = new List<BrepVariants.Brep>(ToolBreps.Count);
      toolBreps.AddRange(ToolBreps.Select(tool => tool));
      BrepVariants.Brep brepOpResult;
      if (IsIGBoolean)
      {
        // OperationType is converted to its IG form, and a null result is turned into an empty
        // brep so both paths end with a value.
        var brep = BlankBrep.Value.Boolean(toolBreps, OperationType.ToIG(), OperationMode, Tolerance, AngularToleranceRadians);
        brepOpResult = brep ?? BrepVariants.Brep.Empty();

      }
      else
      {
        brepOpResult = OblaVio.Booleans.BooleanOperations.DoBoolean(BlankBrep.Value, toolBreps, OperationType, Tolerance);
      }

      // The result is added even when it is empty, so ResultBreps can hold an empty body after a
      // failed run.
      AddResultBody(brepOpResult);
      return !brepOpResult.IsEmpty();
    }

    public override bool ValidateResult()
    {
      // Fails when nothing was produced, the first slot has no value, or the reference is missing
      // or empty.
      if (ResultBreps.Count == 0 || !ResultBreps[0].HasValue || !RefResultBrep.HasValue || RefResultBrep.Value.IsEmpty())
        return false;

      return RefResultBrep.Value.Equal(ResultBreps[0].Value, MatchLevelType.Exact, null, null, false);
    }
  }

  public class BooleanReplayReader : SolidsReplayReader
  {
    /// <summary>
    /// Shared with GetReplayPlayer, so Parse and the caller work on the same player instance.
    /// </summary>
    protected BooleanReplayPlayer Scenario;
    public BooleanReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    public override bool Parse()
    {
      var replay = JsonObject;
      if (replay == null) return false;

      Scenario = GetReplayPlayer(true) as BooleanReplayPlayer;
      try
      {
        // The operation type is the only required field; a missing OperationData node throws
        // inside the try and Parse returns false.
        if (!Enum.TryParse(replay[ReplayUtils.OperationData][ReplayUtils.OperationTypeAttr].ToString(), out Scenario.OperationType))
          return false;

        var tolerance = replay[ReplayUtils.OperationData][ReplayUtils.ToleranceAttr];
        // Only a float token is taken; an integer such as 1 has token type Integer, so Tolerance
        // stays null.
        if (tolerance != null && tolerance.Type == Newtonsoft.Json.Linq.JTokenType.Float)
        {
          Scenario.Tolerance = (double)tolerance;
        }

        var angularTolRadians = replay[ReplayUtils.OperationData][ReplayUtils.AngularToleranceRadiansAttr];
        if (angularTolRadians != null && angularTolRadians.Type == Newtonsoft.Json.Linq.JTokenType.Float)
        {
          Scenario.AngularToleranceRadians = (double)angularTolRadians;
        }

        var igBoolean = replay[ReplayUtils.OperationData][ReplayUtils.IsIGBooleanAttr];
        if (igBoolean != null && igBoolean.Type == Newtonsoft.Json.Linq.JTokenType.Boolean)
        {
          Scenario.IsIGBoolean = (bool)igBoolean;
        }

        var opMode = replay[ReplayUtils.OperationData][ReplayUtils.IGBooleanModeAttr];
        if (opMode != null && opMode.Type == Newtonsoft.Json.Linq.JTokenType.String)
        {
          // Case-insensitive, so "region" selects Region; an unknown name leaves the default mode.
          if (Enum.TryParse(opMode?.ToString(), true, out IGBooleanMode mode))
          {
            Scenario.OperationMode = mode;
          }
        }

        var blankBrepData = replay[ReplayUtils.Breps][ReplayUtils.InputAttr][ReplayUtils.BlankBrepAttr]?.ToString();
        var toolBrepsData = new List<string>();

        // An array gives one tool per element, a single string gives one tool, and any other token
        // type leaves the tool list empty; a missing node throws and Parse fails.
        var tools = replay[ReplayUtils.Breps][ReplayUtils.InputAttr][ReplayUtils.ToolBrepAttr];
        if (tools.Type == Newtonsoft.Json.Linq.JTokenType.Array)
        {
          foreach (var tool in (Newtonsoft.Json.Linq.JArray)tools)
          {
            toolBrepsData.Add(tool.ToString());
          }
        }
        else if (tools.Type == Newtonsoft.Json.Linq.JTokenType.String)
        {
          toolBrepsData.Add(tools.ToString());
        }

        // The reference is read with a null-conditional, so a missing reference node gives null
        // data instead of throwing.
        var refResultBrepData =
          replay[ReplayUtils.Breps][ReplayUtils.ReferenceAttr]?.ToString();

        Scenario.BlankBrep = ReplayUtils.ReadBrep(blankBrepData);
        Scenario.ToolBreps = ReplayUtils.ReadBreps(toolBrepsData);
        Scenario.RefResultBrep = ReplayUtils.ReadBrep(refResultBrepData);
      }
      catch (Exception)
      {
        // Fields assigned before the exception stay set on the player even though Parse reports
        // failure.
        return false;
      }

      return true;
    }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      // With createIfNotExists false this returns null until a player has been made.
      if (createIfNotExists && Scenario is null)
      {
        Scenario = new BooleanReplayPlayer(this);
      }
      return Scenario;
    }
  }
} // namespace Obtevia
