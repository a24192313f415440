/*
 * Supplies the factory for face-offset replays: it builds FaceOffsetReplay objects tagged with
 * FaceOffsetReplay.Name and wraps JSON data in a FaceOffsetReplayReader.
 */
namespace Obtevia
{
    public class FaceOffsetReplayCreator : ReplayCreator
    {
        public FaceOffsetReplayCreator() : base(FaceOffsetReplay.Name) {}
        
        public override Replay MakeReplay(QLogLevel level, QLogArea area) => new FaceOffsetReplay(level, area) { ReplayName = FaceOffsetReplay.Name };
        
        public override ReplayReader MakeReplayReader(Newtonsoft.Json.Linq.JObject data) => new FaceOffsetReplayReader(data);
    }
}
