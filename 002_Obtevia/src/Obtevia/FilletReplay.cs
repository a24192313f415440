/*
 * Records a fillet as a JSON replay entry. The input and result breps are turned into strings when
 * they are set. GetReplayDataImpl then writes them together with the edge indices and the radius.
 * OperatedEdgesIndices must be assigned first, because string.Join throws on a null list.
 */
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class FilletReplay : SolidsReplay
    {
        public FilletReplay(QLogLevel level, QLogArea area) : base(level, area)
        {
        }

        public new static string Name => "Fillet";

        public override string GetFactoryName() => Name;


        public List<int> OperatedEdgesIndices { get; set; }

        private string _inputBrep;
        private string _resultBrep;
        public double Radius { get; set; }

        protected override void GetReplayDataImpl(JObject result)
        {
            JProperty inputBrepAttr = new JProperty(ReplayUtils.InputAttr, _inputBrep);
            JProperty brepResultAttr = new JProperty(ReplayUtils.ReferenceAttr, _resultBrep);
            // Indices are comma-joined, so edges 3 and 7 become the text 3,7.
            JProperty edgesJson = 
                new JProperty(ReplayUtils.Edges, string.Join(",", OperatedEdgesIndices));
            // There is a single radius, so this writes its plain ToString text with no comma in
            // it.
            JProperty radiusJson =
                new JProperty(ReplayUtils.RadiusAttr,string.Join(",",Radius));

            JProperty operationJson = 
                new JProperty(ReplayUtils.OperationData, new JObject(edgesJson, radiusJson ));
            // The input brep sits under an Input key nested inside the Input key of Breps, next to
            // Reference for the result.
            JProperty breps = new JProperty(ReplayUtils.InputAttr,
                new JObject(inputBrepAttr));
            JProperty bReps = new JProperty(ReplayUtils.Breps,
                new JObject(breps, brepResultAttr));

            JObject combinedJson = new JObject(operationJson, bReps);

            result.Merge(combinedJson);
        }

        public void SetInputBrep(OblaVio.BrepVariants.Brep? brep) =>
            _inputBrep = SaveBrepToStringImpl(brep, nameof(brep));

        public void SetResult(OblaVio.BrepVariants.Brep? brep) =>
            _resultBrep = SaveBrepToStringImpl(brep, "resultBrep");
    }
}
