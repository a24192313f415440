/*
 * Records a face-tweak local operation under the factory name TweakFaces, serializing all the
 * surfaces together into one string stored as surfaces under operationData.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace Obtevia
{
    public class TweakFacesReplay : LocalOperationReplay
    {
        public TweakFacesReplay(QLogLevel level, QLogArea area) : base(level, area) { }

        public List<IwSurface> Surfaces { get; set; }

        public static string Name => "TweakFaces";

        public override string GetFactoryName()
        {
            return Name;
        }

        public override void AddLocalOperationReplayDataImpl(JObject result)
        {
            // The surfaces are upcast because the serializer is given a list of IwObject.
            List<IwObject> surfaces = Surfaces.Select(surf => (IwObject)surf).ToList();
            // If serialization fails, the method returns early and the record gets no operation
            // data.
            if (!ObjectsSerializator.WriteToString(surfaces, out string resultString))
                return;

            JProperty resultAttr = new JProperty(ReplayUtils.SurfacesAttr, resultString);
            JObject opData = new JObject(new JProperty(ReplayUtils.OperationData, new JObject(resultAttr)));
            result.Merge(opData);
        }
    }
}
