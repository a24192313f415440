/*
 * Replays a sweep of a curve along a 3D path. The player sweeps Curve along the stored path with
 * the reference direction, its fixed flag and Tolerance, converts the swept surface into a brep
 * and adds it as a body only if it is not empty. The reader creates one player on demand and adds
 * the path, converted to a brep, to the auxiliary input breps under "pathBrep".
 */
namespace Obtevia
{
  using System.Collections.Generic;
  using System.Threading.Tasks;
  using Teltazo.SolidsSharp.Core;
  using OblaVio.Sweeping;
  using BrepVariants = OblaVio.BrepVariants;

  public class Curve3DSweepCurveReplayPlayer : SweepCurveReplayPlayer
  {
    /// <summary>
    /// Holds the path and reference direction; Data() exposes it, and the reader reads the path
    /// through it.
    /// </summary>
    private Curve3DSweepData _data = new();

    public Curve3DSweepCurveReplayPlayer(ReplayReader reader) : base(reader) { }

    public override SweepReplayData Data() => _data;

    public override async Task<bool> RunReplay()
    {
      var surface = Curve3DSweeping.SweepAlong3DCurve(Curve, _data.Path, _data.ReferenceDir, _data.ReferenceDirFixed, Tolerance);
      var brep = new BrepVariants.Brep(OblaVio.BrepTranslation.ObjectsToBrepConvert.ConvertToBrep(surface));
      if (brep.IsEmpty()) return false;

      AddResultBody(brep);
      return true;
    }
  }

  public class Curve3DSweepCurveReplayReader : SweepCurveReplayReader
  {
    private Curve3DSweepCurveReplayPlayer? _replayPlayer;

    public Curve3DSweepCurveReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    protected override void GetAuxiliaryInputBreps(Dictionary<string, BrepVariants.Brep> dic)
    {
      base.GetAuxiliaryInputBreps(dic);
      // Looks the player up without creating it, so without a player only the base entries are
      // added.
      if (GetReplayPlayer(false) is Curve3DSweepCurveReplayPlayer player && player.Data() is Curve3DSweepData data)
      {
        // Overwrites any "pathBrep" entry the base method may have put in the dictionary.
        dic["pathBrep"] = new BrepVariants.Brep(OblaVio.BrepTranslation.ObjectsToBrepConvert.ConvertToBrep(data.Path));
      }
    }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      if (createIfNotExists && _replayPlayer is null)
      {
        _replayPlayer = new Curve3DSweepCurveReplayPlayer(this);
      }
      return _replayPlayer;
    }
  }
} // namespace Obtevia
