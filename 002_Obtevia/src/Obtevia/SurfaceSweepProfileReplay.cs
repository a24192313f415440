/*
 * Records a profile sweep along a directrix over a reference surface, with two flags that choose
 * whether and how the sweep is split. All four properties write through to one
 * SurfaceSweepDataWithSplit, which Data() returns to the SweepProfileReplay base. Its JSON
 * therefore holds the directrix, the surface and both flags in one sweep object.
 */
using Teltazo.SolidsSharp.Curve;
using Teltazo.SolidsSharp.Surface;

namespace Obtevia
{
  public class SurfaceSweepProfileReplay : SweepProfileReplay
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

    public bool SweepWithSplit
    {
      get => _data.SweepWithSplit;
      set => _data.SweepWithSplit = value;
    }

    public bool SplitByPlane
    {
      get => _data.SplitByPlane;
      set => _data.SplitByPlane = value;
    }

    /// <summary>
    /// Uses the split-aware data type instead of plain SurfaceSweepData, and that type is what
    /// carries the two extra flags.
    /// </summary>
    private SurfaceSweepDataWithSplit _data = new SurfaceSweepDataWithSplit();

    public SurfaceSweepProfileReplay(QLogLevel level, QLogArea area)
      : base(level, area) { }


    public static string Name => "SurfaceProfileSweep";

    public override string GetFactoryName()
    {
      return Name;
    }

    protected override SweepReplayData Data()
    {
      return _data;
    }
  }

  public class SurfaceSweepProfileReplayCreator : ReplayCreator
  {
    public SurfaceSweepProfileReplayCreator()
      : base(SurfaceSweepProfileReplay.Name) { }

    public override Replay MakeReplay(QLogLevel level, QLogArea area)
    {
      return new SurfaceSweepProfileReplay(level, area) { ReplayName = SurfaceSweepProfileReplay.Name };
    }

    public override ReplayReader MakeReplayReader(Newtonsoft.Json.Linq.JObject data)
    {
      return new SurfaceSweepProfileReplayReader(data);
    }
  }
}
