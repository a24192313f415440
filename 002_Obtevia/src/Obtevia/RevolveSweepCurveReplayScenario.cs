/*
 * Replays a revolution of a curve. The player spins Curve around the axis given by a point and
 * direction, through the stored angle with Tolerance, then converts the surface into a brep and
 * adds it only when it is not empty. The reader only creates the player on demand and adds no
 * auxiliary input of its own.
 */
namespace Obtevia
{
  using System.Threading.Tasks;
  using OblaVio.Sweeping;
  using BrepVariants = OblaVio.BrepVariants;

  public class RevolveSweepCurveReplayPlayer : SweepCurveReplayPlayer
  {
    private RevolveSweepData _data = new();

    public RevolveSweepCurveReplayPlayer(ReplayReader reader) : base(reader) { }

    public override SweepReplayData Data() => _data;

    public override async Task<bool> RunReplay()
    {
      // The axis point, direction and angle all come from the revolve data returned by Data().
      var surface = RevolutionSweeping.Revolve(Curve, _data.RotationAxisPoint, _data.RotationAxisDir, _data.RotationAngle, Tolerance);
      var brep = new BrepVariants.Brep(OblaVio.BrepTranslation.ObjectsToBrepConvert.ConvertToBrep(surface));
      if (brep.IsEmpty()) return false;

      AddResultBody(brep);
      return true;
    }
  }

  public class RevolveSweepCurveReplayReader : SweepCurveReplayReader
  {
    private RevolveSweepCurveReplayPlayer? _replayPlayer;

    public RevolveSweepCurveReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      if (createIfNotExists && _replayPlayer is null)
      {
        _replayPlayer = new RevolveSweepCurveReplayPlayer(this);
      }
      return _replayPlayer;
    }
  }
} // namespace Obtevia
