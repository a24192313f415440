/*
 * Holds a curve presentation style: a label, font, width and colour, each kept as an IfcId into
 * the owning database, plus a model-or-draughting flag. Records enter a database in three ways:
 * from a parsed STEP line, through Spawn (which reuses an existing record with equal content), or
 * by copying from another database. Each of these ends in AddToDatabase. ComputeContentHash and
 * SameContent cover the same five fields, and DeepHash and DeepEquals cover them in the same
 * order, so all four must change together when a field is added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcCurveStyle : IfcPresentationStyle
  {
    /// <summary>
    /// The three reference fields are parsed with the select parser and written with
    /// SelectToIfcString. ModelOrDraughting holds no id, so it is never remapped or listed as a
    /// reference.
    /// </summary>
    public readonly Entry<IfcId> /*IfcCurveFontOrScaledCurveFontSelect*/ CurveFont;
    public readonly Entry<IfcId> /*IfcSizeSelect*/ CurveWidth;
    public readonly Entry<IfcId> /*IfcColour*/ CurveColour;
    public readonly Entry<bool> ModelOrDraughting;
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcCurveStyle;
    }

    /// <summary>
    /// Computes the content hash from the arguments, then registers the record. Parsing and
    /// AddCopyTo both construct through here, so their results are always added to the given
    /// database.
    /// </summary>
    public IfcCurveStyle(IfcDatabase database,
      IfcId id,
      Entry<IfcId> /*IfcLabel*/ name,
      Entry<IfcId> /*IfcCurveFontOrScaledCurveFontSelect*/ curveFont,
      Entry<IfcId> /*IfcSizeSelect*/ curveWidth,
      Entry<IfcId> /*IfcColour*/ curveColour,
      Entry<bool> modelOrDraughting) : this(database, id, name, curveFont, curveWidth, curveColour, modelOrDraughting, ComputeContentHash(name, curveFont, curveWidth, curveColour, modelOrDraughting))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Stores the fields and hash without registering. This lets Spawn build a probe with a null
    /// database and IfcId.Null that never enters any database.
    /// </summary>
    private IfcCurveStyle(IfcDatabase database,
      IfcId id,
      Entry<IfcId> /*IfcLabel*/ name,
      Entry<IfcId> /*IfcCurveFontOrScaledCurveFontSelect*/ curveFont,
      Entry<IfcId> /*IfcSizeSelect*/ curveWidth,
      Entry<IfcId> /*IfcColour*/ curveColour,
      Entry<bool> modelOrDraughting,
      uint contentHash) : base(database, id, name, contentHash)
    {
      CurveFont = curveFont;
      CurveWidth = curveWidth;
      CurveColour = curveColour;
      ModelOrDraughting = modelOrDraughting;
    }

    public static IfcCurveStyle Spawn(IfcDatabase db, 
      Entry<IfcId> /*IfcLabel*/ name,
      Entry<IfcId> /*IfcCurveFontOrScaledCurveFontSelect*/ curveFont,
      Entry<IfcId> /*IfcSizeSelect*/ curveWidth,
      Entry<IfcId> /*IfcColour*/ curveColour,
      Entry<bool> modelOrDraughting)
    {
      uint hash = ComputeContentHash(name, curveFont, curveWidth, curveColour, modelOrDraughting);
      var matches = db.ExistingIfcId(new IfcCurveStyle(null, IfcId.Null, name, curveFont, curveWidth, curveColour, modelOrDraughting, hash));
      if (matches != null)
      {
        // When several records match, the lowest id wins. For example, matches #12 and #7 return
        // #7, so repeated Spawn calls with the same content give the same record.
        return (IfcCurveStyle)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
      }

      // A new id follows the current maximum: with #41 highest, this record becomes #42.
      // AddToDatabase is called explicitly because the private constructor skips it.
      IfcCurveStyle s = new IfcCurveStyle(db, new IfcId(db.MaxIfcId()+1), name, curveFont, curveWidth, curveColour, modelOrDraughting, hash);
      s.AddToDatabase();
      return s;
    }

    /// <summary>
    /// Reads five positional arguments in order. A missing trailing argument is read as "$", so a
    /// list of three strings parses positions 3 and 4 from "$". A field that fails to parse is
    /// logged, replaced by a Null entry, and sets the returned flag to false. The record is still
    /// built and registered, so one bad field does not drop the others.
    /// </summary>
    public static (bool, IfcBase) TryCurveStyleFromIfcString(IfcDatabase database, IfcId id, QGuid dummyGuid, List<string> data)
    {
      string s;
      bool result = true;
      s = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> /*IfcLabel*/ plName1))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyle {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        plName1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> /*IfcCurveFontOrScaledCurveFontSelect*/ plCurveFont2))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyle {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}");
        plCurveFont2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> /*IfcSizeSelect*/ plCurveWidth3))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyle {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}");
        plCurveWidth3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> /*IfcColour*/ plCurveColour4))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyle {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {s}");
        plCurveColour4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 4 ? data[4] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<bool> plModelOrDraughting5))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyle {id.ToIfcString()} : Cannot parse Entry<bool> from {s}");
        plModelOrDraughting5 = new Entry<bool>(DataEntry.Null, false);
      }
      return (result, new IfcCurveStyle(database, id, plName1, plCurveFont2, plCurveWidth3, plCurveColour4, plModelOrDraughting5));
    }

    public override string ToString()
    {
      // The output order (name, font, width, colour, flag) must match the positions
      // TryCurveStyleFromIfcString reads, or written text would not parse back into the same
      // fields.
      return $"{this.IfcId.ToIfcString()}= IFCCURVESTYLE({ImportIO.SelectToIfcString(this.Name, this.Database)},{ImportIO.SelectToIfcString(this.CurveFont, this.Database)},{ImportIO.SelectToIfcString(this.CurveWidth, this.Database)},{ImportIO.SelectToIfcString(this.CurveColour, this.Database)},{ImportIO.ToIfcString(this.ModelOrDraughting)});";
    }

    /// <summary>
    /// Yields the base references first, then each reference field only when its entry is in the
    /// Value state with a non-null id.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var i in base.ReferencedIfcIds())
        yield return i;

      if (CurveFont.Data == DataEntry.Value)
      {
        if (!CurveFont.Value.IsNull)
          yield return CurveFont.Value;
      }
      if (CurveWidth.Data == DataEntry.Value)
      {
        if (!CurveWidth.Value.IsNull)
          yield return CurveWidth.Value;
      }
      if (CurveColour.Data == DataEntry.Value)
      {
        if (!CurveColour.Value.IsNull)
          yield return CurveColour.Value;
      }
    }

    /// <summary>
    /// Remaps this record's own id and each reference through map, then builds the copy in other.
    /// The flag is passed unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
    {
      IfcId myId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> /*IfcLabel*/ plName = this.Name.IfcIdCopy(map);
      Entry<IfcId> /*IfcCurveFontOrScaledCurveFontSelect*/ plCurveFont = this.CurveFont.IfcIdCopy(map);
      Entry<IfcId> /*IfcSizeSelect*/ plCurveWidth = this.CurveWidth.IfcIdCopy(map);
      Entry<IfcId> /*IfcColour*/ plCurveColour = this.CurveColour.IfcIdCopy(map);
      _ = new IfcCurveStyle(other, myId, plName, plCurveFont, plCurveWidth, plCurveColour, this.ModelOrDraughting);
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    /// <summary>
    /// Compares the stored entries directly with ==, without following references into the database
    /// as DeepEquals does.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      IfcCurveStyle o = item as IfcCurveStyle;
      if (o == null)
        return false;
      return Name == o.Name
        && CurveFont == o.CurveFont
        && CurveWidth == o.CurveWidth
        && CurveColour == o.CurveColour
        && ModelOrDraughting == o.ModelOrDraughting;
    }

    /// <summary>
    /// Feeds the fields into a CRC32 in constructor order and returns its Inverse. Changing the
    /// order or the set of fields changes the hash of every record.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> /*IfcLabel*/ name,
      Entry<IfcId> /*IfcCurveFontOrScaledCurveFontSelect*/ curveFont,
      Entry<IfcId> /*IfcSizeSelect*/ curveWidth,
      Entry<IfcId> /*IfcColour*/ curveColour,
      Entry<bool> modelOrDraughting)
    {
      Crc32 r = new Crc32();
      r.Add(name);
      r.Add(curveFont);
      r.Add(curveWidth);
      r.Add(curveColour);
      r.Add(modelOrDraughting);
      return r.Inverse;
    }

    /// <summary>
    /// Attaches to no other record as an add-on.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// References go through AddDeepHash against the owning database, while the flag is hashed by
    /// value. The add-on set registered under this id is mixed in last. When addOns is null,
    /// addDbExp stays null.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 r = new Crc32();
      r.AddDeepHash(Database, this.Name, addOns);
      r.AddDeepHash(Database, this.CurveFont, addOns);
      r.AddDeepHash(Database, this.CurveWidth, addOns);
      r.AddDeepHash(Database, this.CurveColour, addOns);
      r.Add(ModelOrDraughting);
      List<IfcId> addDbExp = null;
      addOns?.TryGetValue(this.IfcId, out addDbExp);
      r.Add(SharedDeepComparison.DeepHashExpressSet(Database, addDbExp, addOns, true));

      return r.Inverse;
    }

    /// <summary>
    /// Checks fields in DeepHash's order and returns at the first mismatch. Add-on sets are looked
    /// up by each side's own id, and each lookup tolerates a null dictionary.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      var o = item as IfcCurveStyle;
      if (o == null)
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, CurveFont, thisAddOns, o.Database, o.CurveFont, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, CurveWidth, thisAddOns, o.Database, o.CurveWidth, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, CurveColour, thisAddOns, o.Database, o.CurveColour, itemAddOns))
        return false;
      if (ModelOrDraughting != o.ModelOrDraughting)
        return false;
      List<IfcId> thisAddDbExp = null;
      thisAddOns?.TryGetValue(this.IfcId, out thisAddDbExp);
      List<IfcId> itemAddDbExp = null;
      itemAddOns?.TryGetValue(o.IfcId, out itemAddDbExp);
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddDbExp, thisAddOns, o.Database, itemAddDbExp, itemAddOns, true);
    }

  }
}
