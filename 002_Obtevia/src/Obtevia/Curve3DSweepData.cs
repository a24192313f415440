/*
 * Holds the parameters of a sweep along a 3D curve and converts them to and from a nested JSON
 * object keyed by ReplayUtils.SweepAttr. GetData builds that object and merges it into the
 * caller's JObject, and ReadData reads it back, reporting failure as false instead of throwing.
 * The subclass adds three split flags by calling the base first, so both layers share one sweep
 * object.
 */
using System;
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
    public class Curve3DSweepData : SweepReplayData
    {
        public IwVector3d ReferenceDir { get; set; }

        public bool ReferenceDirFixed { get; set; }

        public IwCurve Path { get; set; }

        public override void GetData(JObject result)
        {
            JProperty referenceDirAttr = new JProperty(ReplayUtils.RefDirAttr, ReferenceDir.ToString());
            JProperty referenceDirFixedAttr = new JProperty(ReplayUtils.RefDirFixedAttr, ReferenceDirFixed);
            // The curve becomes a string through ReadWriteUtils and is stored as a plain string
            // property, not as nested JSON.
            ReadWriteUtils.WriteToString(Path, out string pathString);
            JProperty pathAttr = new JProperty(ReplayUtils.PathAttr, pathString);
            JProperty sweepAttr = new JProperty(ReplayUtils.SweepAttr, new JObject(referenceDirAttr, referenceDirFixedAttr, pathAttr));

            // Merging lets a subclass call this first and then merge more keys: Newtonsoft merges
            // nested objects property by property, so the sweep object grows instead of being
            // replaced.
            result.Merge(new JObject(sweepAttr));
        }

        public override bool ReadData(JObject data)
        {
            if (data == null) return false;
            try
            {
                // A direction string that fails to parse ends the read with false, and a missing
                // sweep object throws and is caught below.
                if (!SerializationUtilities.ReadVector3d(data[ReplayUtils.SweepAttr].Value<String>(ReplayUtils.RefDirAttr), out var vecData)) return false;
                // ReferenceDir and ReferenceDirFixed are assigned before the path is checked, so a
                // later false return can leave them already updated.
                ReferenceDir = vecData;
                ReferenceDirFixed = data[ReplayUtils.SweepAttr].Value<bool>(ReplayUtils.RefDirFixedAttr);

                string pathString = data[ReplayUtils.SweepAttr][ReplayUtils.PathAttr]?.ToString();
                if (string.IsNullOrEmpty(pathString)) return false;
                Path = ReadWriteUtils.ReadFromString<IwCurve>(pathString);
            }
            catch (Exception)
            {
                return false;
            }
            // Success also requires the curve reader to have produced an object; a null result
            // counts as failure.
            return Path != null;
        }

        public override string Parameters() => $"  ReferenceDir: {ReferenceDir.ToStringDecimals(2)}{Environment.NewLine}" + $"  ReferenceDirFixed: {ReferenceDirFixed}{Environment.NewLine}";

    }

    public class Curve3DSweepDataWithSplit : Curve3DSweepData
    {
        public bool SweepWithSplit { get; set; }

        public bool SplitByPlane { get; set; }

        public bool LinearMiters { get; set; }
        
        public override void GetData(JObject result)
        {
            // The base writes first, and the merge below then adds these flags to the sweep object
            // it created, so that object ends up with the base's three keys plus these three.
            base.GetData(result);
            JProperty sweepWithSplitAttr = new JProperty(ReplayUtils.SweepWithSplitAttr, SweepWithSplit);
            JProperty splitByPlaneAttr = new JProperty(ReplayUtils.SplitByPlaneAttr, SplitByPlane);
            JProperty linearMitersAttr = new JProperty(ReplayUtils.LinearMitersAttr, LinearMiters);
            JProperty sweepAttr = new JProperty(ReplayUtils.SweepAttr, new JObject(sweepWithSplitAttr, splitByPlaneAttr, linearMitersAttr));

            result.Merge(new JObject(sweepAttr));
        }

        public override bool ReadData(JObject data)
        {
            // If the base fails, the method returns here, so the flags are read only after the
            // direction and path were read successfully.
            if (!base.ReadData(data)) return false;
            try
            {
                SweepWithSplit = data[ReplayUtils.SweepAttr].Value<bool>(ReplayUtils.SweepWithSplitAttr);
                SplitByPlane = data[ReplayUtils.SweepAttr].Value<bool>(ReplayUtils.SplitByPlaneAttr);
                LinearMiters = data[ReplayUtils.SweepAttr].Value<bool>(ReplayUtils.LinearMitersAttr);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public override string Parameters() => base.Parameters() +
                                               $"  Sweep with split: {SweepWithSplit}{Environment.NewLine}" +
                                               $"  Split by plane: {SplitByPlane}{Environment.NewLine}" +
                                               $"  Linear miters: {LinearMiters}{Environment.NewLine}";
    }
}
