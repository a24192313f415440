namespace Obtevia
{
    /// <summary>
    /// Factory for face removal replays, registered under RemoveFacesReplay.Name so stored replays
    /// map back to it.
    /// </summary>
    public class RemoveFacesReplayCreator : ReplayCreator
    {
        public RemoveFacesReplayCreator() : base(RemoveFacesReplay.Name) {}
        
        public override Replay MakeReplay(QLogLevel level, QLogArea area) => new RemoveFacesReplay(level, area) { ReplayName = RemoveFacesReplay.Name };
        
        public override ReplayReader MakeReplayReader(Newtonsoft.Json.Linq.JObject data) => new RemoveFacesReplayReader(data);
    }
}
