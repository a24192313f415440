/*
 * Extends the surface sweep data with two flags, SweepWithSplit and SplitByPlane, which are
 * written into and read back from the same sweep object as the directrix and surface.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
  public class SurfaceSweepDataWithSplit : SurfaceSweepData
  {
    public bool SweepWithSplit { get; set; }
    public bool SplitByPlane { get; set; }

    public override void GetData(JObject result)
    {
      base.GetData(result);
      var sweepWithSplit = new JProperty(ReplayUtils.SweepWithSplitAttr, SweepWithSplit);
      var splitByPlane = new JProperty(ReplayUtils.SplitByPlaneAttr, SplitByPlane);
      var sweep = new JProperty(ReplayUtils.SweepAttr, new JObject(sweepWithSplit, splitByPlane));
      // Merge combines nested objects, so the sweep object written by the base keeps its directrix
      // and surface and gains the two flags.
      result.Merge(new JObject(sweep));
    }

    public override bool ReadData(JObject data)
    {
      if (!base.ReadData(data)) return false;
      try
      {
        SweepWithSplit = data[ReplayUtils.SweepAttr].Value<bool>(ReplayUtils.SweepWithSplitAttr);
        SplitByPlane = data[ReplayUtils.SweepAttr].Value<bool>(ReplayUtils.SplitByPlaneAttr);
      }
      catch (Exception)
      {
        // Any lookup or conversion failure reports the data as unreadable instead of throwing.
        return false;
      }

      return true;
    }

    public override string Parameters()
    {
      return $"  Sweep with split: {SweepWithSplit}{Environment.NewLine}" +
             $"  Split by plane: {SplitByPlane}{Environment.NewLine}";
    }
  }
}
