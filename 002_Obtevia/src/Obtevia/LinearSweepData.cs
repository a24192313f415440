/*
 * Stores the straight line of a linear sweep and round-trips it through a sweep object in JSON,
 * where the line is held as a string produced by ReadWriteUtils.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class LinearSweepData : SweepReplayData
    {
        public IwLine Path { get; set; }

        public override void GetData(JObject result)
        {
            ReadWriteUtils.WriteToString(Path, out string pathString);
            JProperty pathAttr = new JProperty(ReplayUtils.PathAttr, pathString);
            JProperty sweepAttr = new JProperty(ReplayUtils.SweepAttr, new JObject(pathAttr));

            result.Merge(new JObject(sweepAttr));
        }

        public override bool ReadData(JObject data)
        {
            if (data == null) return false;
            try
            {
                string pathString = data[ReplayUtils.SweepAttr][ReplayUtils.PathAttr]?.ToString();
                // A missing or empty path string fails the read before any parsing is tried.
                if (string.IsNullOrEmpty(pathString)) return false;
                Path = ReadWriteUtils.ReadFromString<IwLine>(pathString);
            }
            catch (System.Exception)
            {
                return false;
            }
            // Only a parsed, non-null line counts as success; parse errors are caught above and
            // also give false.
            return Path != null;
        }

        public override string Parameters() => $"  Path: ({Path.StartPoint.ToStringDecimals(2)}) - ({Path.EndPoint.ToStringDecimals(2)}){System.Environment.NewLine}";
    }
}
