/*
 * Replays a straight-line sweep of a profile. The player sweeps Profile along the stored linear
 * path with Tolerance and adds the result as a body when it is not empty. The reader creates the
 * player on demand and exposes the path, converted to a brep, under "pathBrep" among the auxiliary
 * inputs.
 */
namespace Obtevia
{
  using System.Collections.Generic;
  using System.Threading.Tasks;
  using OblaVio.Sweeping;
  using BrepVariants = OblaVio.BrepVariants;

  public class LinearSweepProfileReplayPlayer : SweepProfileReplayPlayer
  {
    private LinearSweepData _data = new();

    public LinearSweepProfileReplayPlayer(ReplayReader reader) : base(reader) { }

    public override SweepReplayData Data() => _data;

    public override async Task<bool> RunReplay()
    {
      // A missing profile fails before any sweeping is attempted.
      if (Profile is null) return false;

      // The sweep result is cast directly to a brep, leaving the emptiness check as the only
      // guard.
      var brep = (BrepVariants.Brep)LinearSweeping.SweepAlongLine(Profile, _data.Path, Tolerance);
      if (brep.IsEmpty()) return false;

      AddResultBody(brep);
      return true;
    }
  }

  public class LinearSweepProfileReplayReader : SweepProfileReplayReader
  {
    private LinearSweepProfileReplayPlayer? _replayPlayer;

    public LinearSweepProfileReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    protected override void GetAuxiliaryInputBreps(Dictionary<string, BrepVariants.Brep> dic)
    {
      base.GetAuxiliaryInputBreps(dic);
      if (GetReplayPlayer(false) is LinearSweepProfileReplayPlayer player && player.Data() is LinearSweepData data)
      {
        // The path is cast to IwCurve before conversion, the same as in the curve-sweep reader.
        dic["pathBrep"] = new BrepVariants.Brep(OblaVio.BrepTranslation.ObjectsToBrepConvert.ConvertToBrep((Teltazo.SolidsSharp.Curve.IwCurve)data.Path));
      }
    }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      if (createIfNotExists && _replayPlayer is null)
      {
        _replayPlayer = new LinearSweepProfileReplayPlayer(this);
      }
      return _replayPlayer;
    }
  }
} // namespace Obtevia
