/*
 * Holds a named curve font whose patterns are kept as a collection of IfcIds. It follows the same
 * cycle as the other presentation records: parsed from a STEP line, spawned with reuse of an equal
 * record, copied between databases, and compared shallowly or deeply. Name is treated as a
 * reference throughout, so it is remapped on copy and yielded by ReferencedIfcIds. The pattern
 * list is handled as one entry in hashing, remapping and comparison.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcCurveStyleFont : IfcPresentationItem, IIfcCurveStyleFontSelect, IIfcCurveFontOrScaledCurveFontSelect
  {
    public readonly Entry<IfcId> /*IfcLabel*/ Name;
    public readonly Entry<ReadOnlyCollection<IfcId>> PatternList; // IfcCurveStyleFontPattern; optional
    public override IfcClassId ClassId()
    {
      return IfcClassId.IfcCurveStyleFont;
    }

    public IfcCurveStyleFont(IfcDatabase database,
      IfcId id,
      Entry<IfcId> /*IfcLabel*/ name,
      Entry<ReadOnlyCollection<IfcId>> /*IfcCurveStyleFontPattern optional*/ patternList) : this(database, id, name, patternList, ComputeContentHash(name, patternList))
    {
      AddToDatabase();
    }

    /// <summary>
    /// The base receives only the database, id and hash. Name is stored in this class.
    /// </summary>
    private IfcCurveStyleFont(IfcDatabase database,
      IfcId id,
      Entry<IfcId> /*IfcLabel*/ name,
      Entry<ReadOnlyCollection<IfcId>> /*IfcCurveStyleFontPattern optional*/ patternList,
      uint contentHash) : base(database, id, contentHash)
    {
      Name = name;
      PatternList = patternList;
    }

    public static IfcCurveStyleFont Spawn(IfcDatabase db, 
      Entry<IfcId> /*IfcLabel*/ name,
      Entry<ReadOnlyCollection<IfcId>> patternList)
    {
      uint hash = ComputeContentHash(name, patternList);
      // Builds an unregistered probe through the private constructor to look for an existing
      // record with equal content.
      var matches = db.ExistingIfcId(new IfcCurveStyleFont(null, IfcId.Null, name, patternList, hash));
      if (matches != null)
      {
        // When several records match, the lowest matching id is returned.
        return (IfcCurveStyleFont)db.GetObject(new IfcId(matches.Select(x => x.Id).Min()));
      }

      // With no match, the record takes MaxIfcId()+1 and must be registered explicitly.
      IfcCurveStyleFont s = new IfcCurveStyleFont(db, new IfcId(db.MaxIfcId()+1), name, patternList, hash);
      s.AddToDatabase();
      return s;
    }

    /// <summary>
    /// Reads the name from position 0 and the pattern list from position 1. An absent position is
    /// read as "$". A failed step is logged and clears the returned flag, but the record is still
    /// created.
    /// </summary>
    public static (bool, IfcBase) TryCurveStyleFontFromIfcString(IfcDatabase database, IfcId id, QGuid dummyGuid, List<string> data)
    {
      string s;
      bool result = true;
      s = data.Count > 0 ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> /*IfcLabel*/ plName1))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyleFont {id.ToIfcString()} : Cannot parse Entry<IfcId> from {s}");
        plName1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      s = data.Count > 1 ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> /*IfcCurveStyleFontPattern optional*/ plPatternList2))
      {
        result = false;
        Messages.Handle(Messages.Type.Error, $"IfcCurveStyleFont {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        // A failed list parse falls back to a Null entry holding an empty collection rather than
        // null.
        plPatternList2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection );
      }
      return (result, new IfcCurveStyleFont(database, id, plName1, plPatternList2));
    }

    public override string ToString()
    {
      return $"{this.IfcId.ToIfcString()}= IFCCURVESTYLEFONT({ImportIO.SelectToIfcString(this.Name, this.Database)},{ImportIO.ToIfcString(this.PatternList)});";
    }

    /// <summary>
    /// Each non-null id in the list is yielded in list order. A Value entry whose collection is
    /// null is skipped.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      if (Name.Data == DataEntry.Value)
      {
        if (!Name.Value.IsNull)
          yield return Name.Value;
      }
      if (PatternList.Data == DataEntry.Value && PatternList.Value != null)
      {
        foreach (var i in PatternList.Value.Where(id => !id.IsNull))
          yield return i;
      }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
    {
      IfcId myId = this.IfcId.IfcIdCopy(map);
      Entry<IfcId> /*IfcLabel*/ plName = this.Name.IfcIdCopy(map);
      // The whole list is remapped in one call.
      Entry<ReadOnlyCollection<IfcId>> plPatternList = this.PatternList.IfcIdCopy(map);
      _ = new IfcCurveStyleFont(other, myId, plName, plPatternList);
    }

    public override bool SameData(IIfcBase item)
    {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null)
        return false;
      IfcCurveStyleFont o = item as IfcCurveStyleFont;
      if (o == null)
        return false;
      // The list is compared through ContentEquals, unlike the == used for Name.
      return Name == o.Name
        && PatternList.ContentEquals(o.PatternList);
    }

    /// <summary>
    /// Hashes the same two fields SameContent compares, in constructor order.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> /*IfcLabel*/ name,
      Entry<ReadOnlyCollection<IfcId>> /*IfcCurveStyleFontPattern optional*/ patternList)
    {
      Crc32 r = new Crc32();
      r.Add(name);
      r.Add(patternList);
      return r.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Both fields go through AddDeepHash against the owning database, followed by the add-on set
    /// for this id. DeepEquals checks the same fields in the same order.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 r = new Crc32();
      r.AddDeepHash(Database, this.Name, addOns);
      r.AddDeepHash(Database, this.PatternList, addOns);
      List<IfcId> addDbExp = null;
      addOns?.TryGetValue(this.IfcId, out addDbExp);
      r.Add(SharedDeepComparison.DeepHashExpressSet(Database, addDbExp, addOns, true));

      return r.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
        return false;
      var o = item as IfcCurveStyleFont;
      if (o == null)
        return false;
      // Returns at the first differing field. The add-on sets of both sides are compared last.
      if (!ImportDeepComparison.DeepEquals(this.Database, Name, thisAddOns, o.Database, o.Name, itemAddOns))
        return false;
      if (!ImportDeepComparison.DeepEquals(this.Database, PatternList, thisAddOns, o.Database, o.PatternList, itemAddOns))
        return false;
      List<IfcId> thisAddDbExp = null;
      thisAddOns?.TryGetValue(this.IfcId, out thisAddDbExp);
      List<IfcId> itemAddDbExp = null;
      itemAddOns?.TryGetValue(o.IfcId, out itemAddDbExp);
      return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddDbExp, thisAddOns, o.Database, itemAddDbExp, itemAddOns, true);
    }

  }
}
