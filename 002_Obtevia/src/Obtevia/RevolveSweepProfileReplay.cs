/*
 * Records the inputs of a profile sweep around an axis for replay: the axis point, axis direction
 * and rotation angle live in one RevolveSweepData instance, which Data() hands to the
 * SweepProfileReplay base class. RevolveSweepProfileReplayCreator is constructed with the same
 * Name and builds either this replay for writing or a RevolveSweepProfileReplayReader for JSON
 * input.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;

namespace Obtevia
{
  public class RevolveSweepProfileReplay : SweepProfileReplay
  {
    public IwVector2d RotationAxisPoint
    {
      get => _data.RotationAxisPoint;
      set => _data.RotationAxisPoint = value;
    }

    public IwVector2d RotationAxisDir
    {
      get => _data.RotationAxisDir;
      set => _data.RotationAxisDir = value;
    }

    public double RotationAngle
    {
      get => _data.RotationAngle;
      set => _data.RotationAngle = value;
    }

    /// <summary>
    /// Created together with the replay, so the three properties can be set before any Data() call
    /// without a null check.
    /// </summary>
    private RevolveSweepData _data = new RevolveSweepData();

    public RevolveSweepProfileReplay(QLogLevel level, QLogArea area)
      : base(level, area) { }

    protected override SweepReplayData Data()
    {
      return _data;
    }

    public static string Name => "RevolveProfileSweep";

    public override string GetFactoryName()
    {
      return Name;
    }
  }

  public class RevolveSweepProfileReplayCreator : ReplayCreator
  {
    public RevolveSweepProfileReplayCreator()
      : base(RevolveSweepProfileReplay.Name) { }

    public override Replay MakeReplay(QLogLevel level, QLogArea area)
    {
      return new RevolveSweepProfileReplay(level, area) { ReplayName = RevolveSweepProfileReplay.Name };
    }

    public override ReplayReader MakeReplayReader(Newtonsoft.Json.Linq.JObject data)
    {
      return new RevolveSweepProfileReplayReader(data);
    }
  }
}
