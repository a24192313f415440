/*
 * Supplies the factory for boolean replays: it builds BooleanReplay objects tagged with
 * BooleanReplay.Name, and BooleanReplayReader objects over their JSON data.
 */
namespace Obtevia
{
    public class BooleanReplayCreator : ReplayCreator
    {
        public BooleanReplayCreator() : base(BooleanReplay.Name) {}
        
        public override Replay MakeReplay(QLogLevel level, QLogArea area) => new BooleanReplay(level, area) { ReplayName = BooleanReplay.Name };
        
        public override ReplayReader MakeReplayReader(Newtonsoft.Json.Linq.JObject data) => new BooleanReplayReader(data);
    }
}
