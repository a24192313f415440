/*
 * Adds the face removal type to the local operation entry that LocalOperationReplay builds.
 */
using Newtonsoft.Json.Linq;
using OblaVio.LocalOperations;

namespace Obtevia
{
    public class RemoveFacesReplay : LocalOperationReplay
    {
        public RemoveFacesReplay(QLogLevel level, QLogArea area) : base(level, area)
        {
        }

        public new static string Name => "RemoveFaces";

        public override string GetFactoryName() => Name;
        public FaceRemovalType Type { get; set; }

        public override void AddLocalOperationReplayDataImpl(JObject result)
        {

            // Written as the enum member name under OperationData, next to the Faces field that
            // the base class wrote.
            JProperty typeJson = new JProperty(ReplayUtils.OperationTypeAttr, Type.ToString());


            JObject operationJson = new JObject(new JProperty(ReplayUtils.OperationData, new JObject(typeJson)));

            result.Merge(operationJson);
        }
    }
}
