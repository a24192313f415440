/*
 * Registers TweakFacesReplay under its Name and builds either the replay, with ReplayName set to
 * that Name, or a TweakFacesReplayReader for JSON data.
 */
namespace Obtevia
{
  public class TweakFacesReplayCreator : ReplayCreator
  {
    public TweakFacesReplayCreator()
      : base(TweakFacesReplay.Name) { }

    public override Replay MakeReplay(QLogLevel level, QLogArea area)
    {
      return new TweakFacesReplay(level, area) { ReplayName = TweakFacesReplay.Name };
    }

    public override ReplayReader MakeReplayReader(Newtonsoft.Json.Linq.JObject data)
    {
      return new TweakFacesReplayReader(data);
    }

  }
}
