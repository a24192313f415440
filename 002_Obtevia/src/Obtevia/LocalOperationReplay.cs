/*
 * Base class for face-based local operations such as face offset and face removal. It stores the
 * input and result breps as strings along with the chosen face indices, and writes them in a fixed
 * layout. Each subclass then adds its own settings through the hook.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public abstract class LocalOperationReplay : SolidsReplay
    {
        public LocalOperationReplay(QLogLevel level, QLogArea area) : base(level, area)
        {
        }

        protected override void GetReplayDataImpl(JObject result)
        {
            JProperty inputBrepAttr = new JProperty(ReplayUtils.InputAttr, _inputBrep);
            JProperty brepResultAttr = new JProperty(ReplayUtils.ReferenceAttr, _resultBrep);
            // Face indices are comma-joined, so faces 0, 4 and 5 give 0,4,5. The list must be set,
            // since string.Join throws on null.
            JProperty facesJson = new JProperty(ReplayUtils.Faces, string.Join(",", OperatedFacesIndices));


            JProperty operationJson = new JProperty(ReplayUtils.OperationData, new JObject(facesJson));
            JProperty breps =
                new JProperty(ReplayUtils.InputAttr,
                    new JObject(inputBrepAttr));
            JProperty bReps = new JProperty(ReplayUtils.Breps,
                new JObject(breps, brepResultAttr));

            JObject combinedJson = new JObject(operationJson, bReps);
            result.Merge(combinedJson);
            // The hook runs once the shared data is in result. A subclass that writes
            // OperationData has its fields merged into the object that already holds Faces.
            AddLocalOperationReplayDataImpl(result);
        }

        public abstract void AddLocalOperationReplayDataImpl(JObject result);

        public List<int> OperatedFacesIndices { get; set; }

        private string _inputBrep;
        private string _resultBrep;


        public void SetInputBrep(OblaVio.BrepVariants.Brep? blankBrep) =>
            _inputBrep = SaveBrepToStringImpl(blankBrep, "brep");

        public void SetResult(OblaVio.BrepVariants.Brep? resultBrep) =>
            _resultBrep = SaveBrepToStringImpl(resultBrep, nameof(resultBrep));
    }
}
