/*
 * Replays a revolution of a profile. The player spins Profile around the stored axis point and
 * direction through the stored angle with Tolerance, casts the result to a brep and adds it when
 * it is not empty. The reader only creates the player on demand.
 */
namespace Obtevia
{
  using System.Threading.Tasks;
  using OblaVio.Sweeping;
  using BrepVariants = OblaVio.BrepVariants;

  public class RevolveSweepProfileReplayPlayer : SweepProfileReplayPlayer
  {
    private RevolveSweepData _data = new();

    public RevolveSweepProfileReplayPlayer(ReplayReader reader) : base(reader) { }

    public override SweepReplayData Data() => _data;

    public override async Task<bool> RunReplay()
    {
      // The revolve result is cast directly to a brep, so only the emptiness check guards it.
      var brep = (BrepVariants.Brep)RevolutionSweeping.Revolve(Profile, _data.RotationAxisPoint, _data.RotationAxisDir, _data.RotationAngle, Tolerance);
      if (brep.IsEmpty()) return false;

      AddResultBody(brep);
      return true;
    }
  }

  public class RevolveSweepProfileReplayReader : SweepProfileReplayReader
  {
    private RevolveSweepProfileReplayPlayer? _replayPlayer;

    public RevolveSweepProfileReplayReader(Newtonsoft.Json.Linq.JObject replayData) : base(replayData) { }

    public override ReplayPlayer GetReplayPlayer(bool createIfNotExists)
    {
      if (createIfNotExists && _replayPlayer is null)
      {
        _replayPlayer = new RevolveSweepProfileReplayPlayer(this);
      }
      return _replayPlayer;
    }
  }
} // namespace Obtevia
