/*
 * Turns IFC surface-style and index entities from three schema versions into read-only objects
 * that do not depend on the version, and creates new ones in a database. Each class has one public
 * constructor per supported schema type, which copies fields out of the library entity and passes
 * the version and IfcId to GeometryBase. It also has a static Spawn that switches on db.Version,
 * creates the entity in that version's database and wraps the new IfcId through a private
 * constructor. Where a schema lacks a type, Spawn throws for that version.
 */
using System;
using Obtevia.MicroIfc;

namespace NotIfc.Geometry
{
  using IfcVersion = Obtevia.MicroIfc.IfcVersion;

  #region entities and types
  public sealed class SurfaceColour : GeometryBase
  {
    /// <summary>
    /// A colour channel is null when no colour is referenced, when the reference does not resolve
    /// to an RGB colour, or when that channel itself is absent. Transparency is null when absent.
    /// </summary>
    public readonly double? Red;
    public readonly double? Green;
    public readonly double? Blue;
    public readonly double? Transparency;

    // construction
    public SurfaceColour(Ifc2x3.IfcSurfaceStyleShading item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId)
    {
      if (item.SurfaceColour.HasValue == true)
      {
        // The shading stores only an id. GetObject resolves it, and only an IfcColourRgb yields
        // channels, so any other colour kind leaves all three channels null.
        if (item.Database.GetObject(item.SurfaceColour.Value) is Ifc2x3.IfcColourRgb c)
        {
          // Channels are copied one by one, so a colour missing Green still sets Red and Blue.
          Red = c.Red.HasValue == true ? c.Red.Value : (double?)null;
          Green = c.Green.HasValue == true ? c.Green.Value : (double?)null;
          Blue = c.Blue.HasValue == true ? c.Blue.Value : (double?)null;
        }
        else
        {
          Red = Green = Blue = null;
        }
      }
      else
      {
        Red = Green = Blue = null;
      }

      // In this schema, transparency is read only from the rendering subtype. A plain shading item
      // leaves Transparency null.
      if (item is Ifc2x3.IfcSurfaceStyleRendering r)
      {
        Transparency = r.Transparency.HasValue == true ? r.Transparency.Value : (double?)null;
      }
      else
      {
        Transparency = null;
      }
    }
    public SurfaceColour(Ifc4.IfcSurfaceStyleShading item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
    {
      if (item.SurfaceColour.HasValue == true)
      {
        if (item.Database.GetObject(item.SurfaceColour.Value) is Ifc4.IfcColourRgb c)
        {
          Red = c.Red.HasValue == true ? c.Red.Value : (double?)null;
          Green = c.Green.HasValue == true ? c.Green.Value : (double?)null;
          Blue = c.Blue.HasValue == true ? c.Blue.Value : (double?)null;
        }
        else
        {
          Red = Green = Blue = null;
        }
      }
      else
      {
        Red = Green = Blue = null;
      }

      // Unlike the 2x3 constructor, transparency is read straight from the shading item without a
      // subtype test.
      Transparency = item.Transparency.HasValue == true ? item.Transparency.Value : (double?)null;
    }
    public SurfaceColour(Ifc4x3Add2.IfcSurfaceStyleShading item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
    {
      if (item.SurfaceColour.HasValue == true)
      {
        if (item.Database.GetObject(item.SurfaceColour.Value) is Ifc4x3Add2.IfcColourRgb c)
        {
          Red = c.Red.HasValue == true ? c.Red.Value : (double?)null;
          Green = c.Green.HasValue == true ? c.Green.Value : (double?)null;
          Blue = c.Blue.HasValue == true ? c.Blue.Value : (double?)null;
        }
        else
        {
          Red = Green = Blue = null;
        }
      }
      else
      {
        Red = Green = Blue = null;
      }

      Transparency = item.Transparency.HasValue == true ? item.Transparency.Value : (double?)null;
    }
    /// <summary>
    /// Channels are non-nullable here because Spawn always writes all three to the new colour.
    /// </summary>
    private SurfaceColour(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, double red, double green, double blue, double? transparency)
      : base(version, ifcId)
    {
      Red = red;
      Green = green;
      Blue = blue;
      Transparency = transparency;
    }
    /// <summary>
    /// Creates the colour first and then a shading entity that references it. The wrapper is built
    /// from the arguments and is not read back from the database. The returned IfcId is that of the
    /// shading or rendering entity, not of the colour.
    /// </summary>
    public static SurfaceColour Spawn(Database db, double red, double green, double blue, double? optTransparency)
    {
      Entry<double> trans;
      if (optTransparency.HasValue == true)
      {
        trans = new Entry<double>(DataEntry.Value, optTransparency.Value);
      }
      else
      {
        // The 0 is only a placeholder. DataEntry.Null marks the transparency as absent.
        trans = new Entry<double>(DataEntry.Null, 0);
      }
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          {
            var db2x3 = db.Database2x3;
            // The colour is spawned with a Null first entry, and the three channels are always
            // Value entries. Its IfcId is then passed to the shading.
            var b = Ifc2x3.IfcColourRgb.Spawn(db2x3, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<double>(DataEntry.Value, red), new Entry<double>(DataEntry.Value, green), new Entry<double>(DataEntry.Value, blue));
            Ifc2x3.IfcSurfaceStyleShading a;
            // trans was built as a Value entry exactly when optTransparency had a value, and the
            // 2x3 shading Spawn takes no transparency. Example: transparency 0.5 yields an
            // IfcSurfaceStyleRendering with 0.5, Null references and NOTDEFINED reflectance, while
            // null yields a plain IfcSurfaceStyleShading.
            if (trans.HasValue == true)
            {
              a = Ifc2x3.IfcSurfaceStyleRendering.Spawn(db2x3, new Entry<IfcId>(DataEntry.Value, b.IfcId), trans, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null),
              new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<Ifc2x3.IfcReflectanceMethodEnum>(DataEntry.Value, Ifc2x3.IfcReflectanceMethodEnum.NOTDEFINED));
            }
            else
            {
              a = Ifc2x3.IfcSurfaceStyleShading.Spawn(db2x3, new Entry<IfcId>(DataEntry.Value, b.IfcId));
            }
            return new SurfaceColour(db.Version, a.IfcId, red, green, blue, optTransparency);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          {
            var db4 = db.Database4;
            var b = Ifc4.IfcColourRgb.Spawn(db4, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<double>(DataEntry.Value, red), new Entry<double>(DataEntry.Value, green), new Entry<double>(DataEntry.Value, blue));
            // In IFC4, the shading Spawn takes the transparency entry directly, so no subtype is
            // needed.
            var a = Ifc4.IfcSurfaceStyleShading.Spawn(db4, new Entry<IfcId>(DataEntry.Value, b.IfcId), trans);
            return new SurfaceColour(db.Version, a.IfcId, red, green, blue, optTransparency);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          {
            var db2342 = db.Database4x3Add2;
            var b = Ifc4x3Add2.IfcColourRgb.Spawn(db2342, new Entry<IfcId>(DataEntry.Null, IfcId.Null), new Entry<double>(DataEntry.Value, red), new Entry<double>(DataEntry.Value, green), new Entry<double>(DataEntry.Value, blue));
            var a = Ifc4x3Add2.IfcSurfaceStyleShading.Spawn(db2342, new Entry<IfcId>(DataEntry.Value, b.IfcId), trans);
            return new SurfaceColour(db.Version, a.IfcId, red, green, blue, optTransparency);
          }
        default:
          // Any other version throws NotImplementedException carrying the version name.
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
  /// <summary>
  /// Wraps a read-only list of ints. It has constructors only for IFC4 and IFC4x3, because the type
  /// is absent from 2x3.
  /// </summary>
  public sealed class ArcIndex : GeometryBase, ISegmentIndexSelect
  {
    // IIfcSegmentIndexSelect
    public readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Value;

    // construction
    public ArcIndex(Ifc4.IfcArcIndex item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
    {
      Value = item.Value;
    }
    public ArcIndex(Ifc4x3Add2.IfcArcIndex item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
    {
      Value = item.Value;
    }
    private ArcIndex(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<int> value)
      : base(version, ifcId)
    {
      Value = value;
    }
    public static ArcIndex Spawn(Database db, System.Collections.ObjectModel.ReadOnlyCollection<int> value)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          // Throws a plain Exception, not NotImplementedException, so a handler catching only
          // NotImplementedException does not catch this case.
          throw new Exception("Ifc2x3Tc1.IfcArcIndex does not exist.");
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          {
            var a = Ifc4.IfcArcIndex.Spawn(db.Database4, value);
            return new ArcIndex(db.Version, a.IfcId, value);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          {
            var a = Ifc4x3Add2.IfcArcIndex.Spawn(db.Database4x3Add2, value);
            return new ArcIndex(db.Version, a.IfcId, value);
          }
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
  /// <summary>
  /// Built the same way as ArcIndex, with only IFC4 and IFC4x3 forms and the same throw for 2x3.
  /// </summary>
  public sealed class LineIndex : GeometryBase, ISegmentIndexSelect
  {
    // IIfcSegmentIndexSelect
    public readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Value;

    // construction
    public LineIndex(Ifc4.IfcLineIndex item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
    {
      Value = item.Value;
    }
    public LineIndex(Ifc4x3Add2.IfcLineIndex item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
    {
      Value = item.Value;
    }
    private LineIndex(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<int> value)
      : base(version, ifcId)
    {
      Value = value;
    }
    public static LineIndex Spawn(Database db, System.Collections.ObjectModel.ReadOnlyCollection<int> value)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          throw new Exception("Ifc2x3Tc1.IfcLineIndex does not exist.");
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          {
            var a = Ifc4.IfcLineIndex.Spawn(db.Database4, value);
            return new LineIndex(db.Version, a.IfcId, value);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          {
            var a = Ifc4x3Add2.IfcLineIndex.Spawn(db.Database4x3Add2, value);
            return new LineIndex(db.Version, a.IfcId, value);
          }
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
  /// <summary>
  /// Wraps a single double. The type exists in all three schemas, so Spawn throws only for a
  /// version outside them.
  /// </summary>
  public sealed class ParameterValue : GeometryBase, ITrimmingSelect
  {
    // IIfcTrimmingSelect
    public readonly double Value;

    // construction
    public ParameterValue(Ifc2x3.IfcParameterValue item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1, item.IfcId)
    {
      Value = item.Value;
    }
    public ParameterValue(Ifc4.IfcParameterValue item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1, item.IfcId)
    {
      Value = item.Value;
    }
    public ParameterValue(Ifc4x3Add2.IfcParameterValue item)
      : base(Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2, item.IfcId)
    {
      Value = item.Value;
    }
    private ParameterValue(Obtevia.MicroIfc.IfcVersion version, IfcId ifcId, double value)
      : base(version, ifcId)
    {
      Value = value;
    }
    public static ParameterValue Spawn(Database db, double value)
    {
      switch (db.Version)
      {
        case Obtevia.MicroIfc.IfcVersion.Ifc2x3Tc1:
          {
           var a = Ifc2x3.IfcParameterValue.Spawn(db.Database2x3, value);
           return new ParameterValue(db.Version, a.IfcId, value);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4Add2Tc1:
          {
            var a = Ifc4.IfcParameterValue.Spawn(db.Database4, value);
            return new ParameterValue(db.Version, a.IfcId, value);
          }
        case Obtevia.MicroIfc.IfcVersion.Ifc4x3Add2:
          {
            var a = Ifc4x3Add2.IfcParameterValue.Spawn(db.Database4x3Add2, value);
            return new ParameterValue(db.Version, a.IfcId, value);
          }
        default:
          throw new NotImplementedException(db.Version.ToString());
      }
    }
  }
  #endregion
}
