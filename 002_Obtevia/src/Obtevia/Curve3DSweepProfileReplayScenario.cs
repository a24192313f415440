/*
 * Replays a sweep of a profile along a 3D path. When split sweeping is requested and the path is a
 * composite curve, the profile is swept piecewise with the split-by-plane and linear-miter
 * options, and every piece is added as its own body. Otherwise a single sweep with the
 * linear-miter option produces one body. The reader creates the player on demand and exposes the
 * path as the "pathBrep" auxiliary input.
 */
namespace Obtevia
{
  using System.Collections.Generic;
  using System.Threading.Tasks;
  using Teltazo.SolidsSharp.Core;
  using OblaVio.Sweeping;
  using BrepVariants = OblaVio.BrepVariants;

  public class Curve3DSweepProfileReplayPlayer : SweepProfileReplayPlayer
  {
    /// <summary>
    /// The split variant carries the SweepWithSplit, SplitByPlane and LinearMiters options read by
    /// RunReplay.
    /// </summary>
    private Curve3DSweepDataWithSplit _data = new();

    public Curve3DSweepProfileReplayPlayer(ReplayReader reader) : base(reader) { }

    public override SweepReplayData Data() => _data;

    public override async Task<bool> RunReplay()
    {
      // With SweepWithSplit set but a non-composite path, control falls through to the single
      // sweep below.
      if (_data.SweepWithSplit && _data.Path is Teltazo.SolidsSharp.Curve.IwCompositeCurve compPath)
      {
        var splitResult = Curve3DSweeping.SweepAlong3DCurveWithSplit(Profile, compPath, 
          _data.ReferenceDir, _data.ReferenceDirFixed, Tolerance, _data.SplitByPlane, _data.LinearMiters);
        // A null or empty piece list counts as failure, and no body is added.
        if (splitResult.IsNullOrEmpty()) 
          return false;

        foreach (var b in splitResult)
          AddResultBody((BrepVariants.Brep)b);

        return true;
      }

      // The single sweep's result is cast to a brep, so only the emptiness check guards it.
      var brep = (BrepVariants.Brep)Curve3DSweeping.SweepAlong3DCurve(Profile, _data.Path, 
        _data.ReferenceDir, _data.ReferenceDirFixed, Tolerance, _data.LinearMiters);
      if (brep.IsEmpty()) return false;

      AddResultBody(brep);
      return true;
    }
  }

  public class Curve3DSweepProfileReplayReader : SweepProfileReplayReader
  {
    private Curve3DSweepProfileReplayPlayer? _replayPlayer;

    public Curve3DSweepProfileReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    protected override void GetAuxiliaryInputBreps(Dictionary<string, BrepVariants.Brep> dic)
    {
      base.GetAuxiliaryInputBreps(dic);
      // pathBrep is added only when a player already exists and its data passes the
      // Curve3DSweepData type test.
      if (GetReplayPlayer(false) is Curve3DSweepProfileReplayPlayer player && player.Data() is Curve3DSweepData data)
      {
        dic["pathBrep"] = new BrepVariants.Brep(OblaVio.BrepTranslation.ObjectsToBrepConvert.ConvertToBrep(data.Path));
      }
    }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      if (createIfNotExists && _replayPlayer is null)
      {
        _replayPlayer = new Curve3DSweepProfileReplayPlayer(this);
      }
      return _replayPlayer;
    }
  }
} // namespace Obtevia
