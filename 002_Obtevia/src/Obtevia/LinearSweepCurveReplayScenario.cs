/*
 * Replays a straight-line sweep of a curve. The player sweeps Curve along the stored linear path
 * with Tolerance, converts the surface into a brep and adds it as a body when it is not empty. The
 * reader creates the player on demand and adds the path, converted to a brep, under "pathBrep"
 * among the auxiliary inputs.
 */
namespace Obtevia
{
  using System.Collections.Generic;
  using System.Threading.Tasks;
  using OblaVio.Sweeping;
  using BrepVariants = OblaVio.BrepVariants;

  public class LinearSweepCurveReplayPlayer : SweepCurveReplayPlayer
  {
    private LinearSweepData _data = new();

    public LinearSweepCurveReplayPlayer(ReplayReader reader) : base(reader) { }

    public override SweepReplayData Data() => _data;

    public override async Task<bool> RunReplay()
    {
      // A missing curve fails before any sweeping is attempted.
      if (Curve is null) return false;

      var surface = LinearSweeping.SweepAlongLine(Curve, _data.Path, Tolerance);
      var brep = new BrepVariants.Brep(OblaVio.BrepTranslation.ObjectsToBrepConvert.ConvertToBrep(surface));
      if (brep.IsEmpty()) return false;

      AddResultBody(brep);
      return true;
    }
  }

  public class LinearSweepCurveReplayReader : SweepCurveReplayReader
  {
    private LinearSweepCurveReplayPlayer? _replayPlayer;

    public LinearSweepCurveReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    protected override void GetAuxiliaryInputBreps(Dictionary<string, BrepVariants.Brep> dic)
    {
      base.GetAuxiliaryInputBreps(dic);
      // Only an existing player is used; none is created here.
      if (GetReplayPlayer(false) is LinearSweepCurveReplayPlayer player && player.Data() is LinearSweepData data)
      {
        // The path is cast to IwCurve so it is converted as a curve.
        dic["pathBrep"] = new BrepVariants.Brep(OblaVio.BrepTranslation.ObjectsToBrepConvert.ConvertToBrep((Teltazo.SolidsSharp.Curve.IwCurve)data.Path));
      }
    }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      if (createIfNotExists && _replayPlayer is null)
      {
        _replayPlayer = new LinearSweepCurveReplayPlayer(this);
      }
      return _replayPlayer;
    }
  }
} // namespace Obtevia
