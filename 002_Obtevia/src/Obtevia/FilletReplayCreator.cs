/*
 * Supplies the factory for fillet replays: it builds FilletReplay objects tagged with
 * FilletReplay.Name and wraps JSON data in a FilletReplayReader.
 */
namespace Obtevia
{
    public class FilletReplayCreator : ReplayCreator
    {
        public FilletReplayCreator() : base(FilletReplay.Name) {}
        
        public override Replay MakeReplay(QLogLevel level, QLogArea area) => new FilletReplay(level, area) { ReplayName = FilletReplay.Name };
        
        public override ReplayReader MakeReplayReader(Newtonsoft.Json.Linq.JObject data) => new FilletReplayReader(data);
    }
}
