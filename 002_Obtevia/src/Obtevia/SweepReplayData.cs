/*
 * Defines the contract that sweep replays use to turn their inputs into JSON and back: GetData
 * merges fields into a result object, ReadData fills the properties and reports success, and
 * Parameters returns text lines. SurfaceSweepData stores a directrix curve and a reference surface
 * as strings from ReadWriteUtils under a single sweep object.
 */
using Teltazo.SolidsSharp.Core;
using Teltazo.SolidsSharp.Surface;
using System;
using Teltazo.SolidsSharp.Curve;
using Newtonsoft.Json.Linq;

namespace Obtevia
{
  public abstract class SweepReplayData
  {
    public abstract void GetData(JObject result);
    public abstract bool ReadData(JObject data);
    public abstract string Parameters();
  }

  public class SurfaceSweepData : SweepReplayData
  {
    public IwCurve Directrix { get; set; }
    public IwSurface RefSurface { get; set; }

    public override void GetData(JObject result)
    {
      SerializationOpts? opts = null;
      ReadWriteUtils.WriteToString(Directrix, out string dirStr, in opts);
      opts = null;
      ReadWriteUtils.WriteToString(RefSurface, out string refSurfStr, in opts);

      var directrix = new JProperty(ReplayUtils.DirectrixAttr, dirStr);
      var refSurface = new JProperty(ReplayUtils.RefSurfaceAttr, refSurfStr);
      var sweep = new JProperty(ReplayUtils.SweepAttr, new JObject(directrix, refSurface));
      result.Merge(new JObject(sweep));
    }

    public override bool ReadData(JObject data)
    {
      // Returns false instead of throwing on null input; a missing sweep object makes the indexer
      // below throw, and the catch turns that into false as well.
      if (data == null) return false;
      try
      {
        var directrixData = data[ReplayUtils.SweepAttr][ReplayUtils.DirectrixAttr]?.ToString();
        if (string.IsNullOrEmpty(directrixData)) return false;
        var refSurfaceData = data[ReplayUtils.SweepAttr][ReplayUtils.RefSurfaceAttr]?.ToString();
        if (string.IsNullOrEmpty(refSurfaceData)) return false;

        Directrix = ReadWriteUtils.ReadFromString<IwCurve>(directrixData);
        RefSurface = ReadWriteUtils.ReadFromString<IwSurface>(refSurfaceData);

        // Succeeds only when both strings deserialize to non-null geometry.
        return Directrix != null && RefSurface != null;
      }
      catch (Exception)
      {
        // nothing to do
      }

      return false;
    }

    public override string Parameters()
    {
      return string.Empty;
    }
  }
}
