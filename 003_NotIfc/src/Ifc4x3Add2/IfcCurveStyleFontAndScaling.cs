/*
 * Holds a curve font reference together with a scaling factor. It implements the same
 * font-or-scaled-font select interface as IfcCurveStyleFont. Like its neighbours, it is parsed
 * from a STEP line, spawned with reuse of an equal record, copied between databases, and compared
 * shallowly or deeply. Name and CurveStyleFont are ids into the owning database and follow
 * references in every step. CurveFontScaling is a plain number that is copied, hashed and compared
 * by value, never remapped or resolved. A field added here must be reflected in parsing, writing,
 * hashing, copying and both comparisons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcCurveStyleFontAndScaling : IfcPresentationItem, IIfcCurveFontOrScaledCurveFontSelect
  {
    public readonly Entry<IfcId> /*IfcLabel*/ Name;
    public readonly Entry<IfcId> /*IfcCurveStyleFontSelect*/ CurveStyleFont;
    /// <summary>
    /// Holds a number rather than an id. It is therefore left out of ReferencedIfcIds and passed
    /// through unchanged by AddCopyTo.
    /// </summary>
    public readonly Entry<double> /*IfcPositiveRatioMeasure*/ CurveFontScaling;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcCurveStyleFontAndScaling;
    }

    public IfcCurveStyleFontAndScaling(IfcDatabase database,
      IfcId id,
      Entry<IfcId> /*IfcLabel*/ name,
      Entry<IfcId> /*IfcCurveStyleFontSelect*/ curveStyleFont,
      Entry<double> /*IfcPositiveRatioMeasure*/ curveFontScaling) : this(database, id, name, curveStyleFont, curveFontScaling, ComputeContentHash(name, curveStyleFont, curveFontScaling))
    {
      // Every public construction registers the record, including the ones made by parsing and
      // AddCopyTo.
      AddToDatabase();
    }

    private IfcCurveStyleFontAndScaling(IfcDatabase database,
      IfcId id,
      Entry<IfcId> /*IfcLabel*/ name,
      Entry<IfcId> /*IfcCurveStyleFontSelect*/ curveStyleFont,
      Entry<double> /*IfcPositiveRatioMeasure*/ curveFontScaling,
      uint contentHash) : base(database, id, contentHash)
    {
      Name = name;
      CurveStyleFont = curveStyleFont;
      CurveFontScaling = curveFontScaling;
    }

    public static IfcCurveStyleFontAndScaling Spawn(IfcDatabase db, 
      Entry<IfcId> /*IfcLabel*/ name,
      Entry<IfcId> /*IfcCurveStyleFontSelect*/ curveStyleFont,
      Entry<double> /*IfcPositiveRatioMeasure*/ curveFontScaling)
    {
      uint hash = ComputeContentHash(name, curveStyleFont, curveFontScaling);
      // The probe is built with a null database and IfcId.Null through the private constructor, so
      // it is never registered.
      var matches = db.ExistingIfcId(new IfcCurveStyleFontAndScaling(null, IfcId.Null, name, curveStyleFont, curveFontScaling, hash));
      if (matches != null)
      {
        // With matches #12 and #7, #7 is returned.
        return (IfcCurveStyleFontAndScaling)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
      }

      // With #41 as the highest id, the new record becomes #42. It is then registered explicitly.
      IfcCurveStyleFontAndScaling s = new IfcCurveStyleFontAndScaling(db, new IfcId(db.MaxIfcId()+1), name, curveStyleFont, curveFontScaling, hash);
      s.AddToDatabase();
      return s;
    }

    /// <summary>
    /// Reads name, font and scaling from positions 0, 1 and 2 of the argument list. An absent
    /// position is read as "$". Each failure is logged and clears the returned flag, but the record
    /// is still built and registered.
    /// </summary>
    public static (bool, IfcBase) TryCurveStyleFontAndScalingFromIfcString(IfcDatabase database, IfcId id, QGuid dummyGuid, List<string> data)
    {
      string s;
      bool result = true;
      s = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> /*IfcLabel*/ plName1))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyleFontAndScaling {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        plName1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> /*IfcCurveStyleFontSelect*/ plCurveStyleFont2))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyleFontAndScaling {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}");
        plCurveStyleFont2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<double> /*IfcPositiveRatioMeasure*/ plCurveFontScaling3))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyleFontAndScaling {id.ToIfcString()} : Cannot parse Entry<double> from {s}");
        // The 0.0 sits in an entry marked Null, so readers must check Data before using Value.
        plCurveFontScaling3 = new Entry<double>(DataEntry.Null, 0.0);
      }
      return (result, new IfcCurveStyleFontAndScaling(database, id, plName1, plCurveStyleFont2, plCurveFontScaling3));
    }

    public override string ToString()
    {
      // Argument order must match the positions the parser reads, so written text parses back into
      // the same fields.
      return $"{this.IfcId.ToIfcString()}= IFCCURVESTYLEFONTANDSCALING({ImportIO.SelectToIfcString(this.Name, this.Database)},{ImportIO.SelectToIfcString(this.CurveStyleFont, this.Database)},{ImportIO.ToIfcString(this.CurveFontScaling)});";
    }

    /// <summary>
    /// Only Name and CurveStyleFont can contribute, and only when in the Value state with a
    /// non-null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Name.Data == DataEntry.Value)
      {
        if (!Name.Value.IsNull)
          yield return Name.Value;
      }
      if (CurveStyleFont.Data == DataEntry.Value)
      {
        if (!CurveStyleFont.Value.IsNull)
          yield return CurveStyleFont.Value;
      }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
    {
      IfcId myId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> /*IfcLabel*/ plName = this.Name.IfcIdCopy(map);
      Entry<IfcId> /*IfcCurveStyleFontSelect*/ plCurveStyleFont = this.CurveStyleFont.IfcIdCopy(map);
      // Only the two id fields are remapped through map. The scaling is passed as is.
      _ = new IfcCurveStyleFontAndScaling(other, myId, plName, plCurveStyleFont, this.CurveFontScaling);
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      IfcCurveStyleFontAndScaling o = item as IfcCurveStyleFontAndScaling;
      if (o == null)
        return false;
      // Compares entries with their own operator, without resolving references through the
      // database.
      return Name == o.Name
        && CurveStyleFont == o.CurveStyleFont
        && CurveFontScaling == o.CurveFontScaling;
    }

    private static uint ComputeContentHash(Entry<IfcId> /*IfcLabel*/ name,
      Entry<IfcId> /*IfcCurveStyleFontSelect*/ curveStyleFont,
      Entry<double> /*IfcPositiveRatioMeasure*/ curveFontScaling)
    {
      Crc32 r = new Crc32();
      r.Add(name);
      r.Add(curveStyleFont);
      // The scaling is part of the content hash, so records differing only in scaling hash
      // independently.
      r.Add(curveFontScaling);
      return r.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// The two references are resolved through the database, while the scaling is hashed by value.
    /// The add-on set registered under this id comes last, and a null addOns leaves it null.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 r = new Crc32();
      r.AddDeepHash(Database, this.Name, addOns);
      r.AddDeepHash(Database, this.CurveStyleFont, addOns);
      r.Add(CurveFontScaling);
      List<IfcId> addDbExp = null;
      addOns?.TryGetValue(this.IfcId, out addDbExp);
      r.Add(SharedDeepComparison.DeepHashExpressSet(Database, addDbExp, addOns, true));

      return r.Inverse;
    }

    /// <summary>
    /// Checks fields in DeepHash's order: name, font, scaling, then the add-on sets of both sides.
    /// Each add-on set is looked up by its side's own id, and each lookup tolerates a null
    /// dictionary.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      var o = item as IfcCurveStyleFontAndScaling;
      if (o == null)
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, CurveStyleFont, thisAddOns, o.Database, o.CurveStyleFont, itemAddOns))
        return false;
      if (CurveFontScaling != o.CurveFontScaling)
        return false;
      List<IfcId> thisAddDbExp = null;
      thisAddOns?.TryGetValue(this.IfcId, out thisAddDbExp);
      List<IfcId> itemAddDbExp = null;
      itemAddOns?.TryGetValue(o.IfcId, out itemAddDbExp);
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddDbExp, thisAddOns, o.Database, itemAddDbExp, itemAddOns, true);
    }

  }
}
