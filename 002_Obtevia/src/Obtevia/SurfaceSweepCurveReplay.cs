/*
 * Records a curve sweep along a directrix curve over a reference surface for replay. Both
 * properties write through to one SurfaceSweepData, which Data() exposes to the SweepCurveReplay
 * base for serialization. The creator registers under the replay's Name and returns either a new
 * replay, with ReplayName set to that Name, or a SurfaceSweepCurveReplayReader for parsed JSON.
 */
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Obtevia
{
  public class SurfaceSweepCurveReplay : SweepCurveReplay
  {
    public IwCurve Directrix
    {
      get => _data.Directrix;
      set => _data.Directrix = value;
    }

    public IwSurface RefSurface
    {
      get => _data.RefSurface;
      set => _data.RefSurface = value;
    }

    private SurfaceSweepData _data = new SurfaceSweepData();

    public SurfaceSweepCurveReplay(QLogLevel level, QLogArea area)
      : base(level, area) { }


    public static string Name => "SurfaceCurveSweep";

    public override string GetFactoryName()
    {
      return Name;
    }

    protected override SweepReplayData Data()
    {
      return _data;
    }
  }

  public class SurfaceSweepCurveReplayCreator : ReplayCreator
  {
    public SurfaceSweepCurveReplayCreator()
      : base(SurfaceSweepCurveReplay.Name) { }

    public override Replay MakeReplay(QLogLevel level, QLogArea area)
    {
      return new SurfaceSweepCurveReplay(level, area) { ReplayName = SurfaceSweepCurveReplay.Name };
    }

    public override ReplayReader MakeReplayReader(Newtonsoft.Json.Linq.JObject data)
    {
      return new SurfaceSweepCurveReplayReader(data);
    }
  }
}
