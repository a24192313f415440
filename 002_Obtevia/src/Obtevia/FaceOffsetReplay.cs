/*
 * Adds the face offset settings to the shared local operation entry. LocalOperationReplay writes
 * the faces and breps first and then calls this hook. The hook's OperationData object is merged
 * into the one already present, so all fields end up side by side.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class FaceOffsetReplay : LocalOperationReplay
    {
        public FaceOffsetReplay(QLogLevel level, QLogArea area) : base(level, area)
        {
        }

        public new static string Name => "FaceOffset";

        public override string GetFactoryName() => Name;

        /// <summary>
        /// Holds one value per offset, kept in list order. For 0.5 and 2, the written text is 0.5
        /// and 2 joined by DefSeparator.
        /// </summary>
        public List<double> Distances { get; set; }

        public bool AllowOpenEdges { get; set; }

        public bool LocalOpAttrsWereExternallyAttached { get; set; }

        public override void AddLocalOperationReplayDataImpl(JObject result)
        {
            // Distances must be set. Each value is written with the invariant culture, so the
            // decimal mark is always a point and the reader parses it the same way.
            string distances = string.Join(ReplayUtils.DefSeparator.ToString(),
                Distances.Select(dist => dist.ToString(CultureInfo.InvariantCulture)));

            JProperty distanceJson = new JProperty(ReplayUtils.DistanceAttr, distances);
            // Both flags are stored as bool.ToString text, True or False, and not as JSON
            // booleans.
            JProperty allowOpenEdgesJson = new JProperty(ReplayUtils.AllowOpenEdgesAttr, AllowOpenEdges.ToString());
            JProperty areLocalOpAttrsAttachedJson = new JProperty(ReplayUtils.LocalOpAttrsWereExternallyAttachedAttr,
                LocalOpAttrsWereExternallyAttached.ToString());

            JObject operationJson = new JObject(
                new JProperty(ReplayUtils.OperationData,
                    new JObject(distanceJson, allowOpenEdgesJson, areLocalOpAttrsAttachedJson)));

            result.Merge(operationJson);
        }
    }
}
