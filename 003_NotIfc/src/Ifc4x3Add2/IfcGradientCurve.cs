/*
 * Represents a gradient curve, a composite curve with two more reference attributes, BaseCurve and
 * EndPoint. It has no GUID, so Spawn deduplicates by content: it builds an unregistered probe,
 * asks the database for entities with matching content, and reuses the lowest matching id or else
 * creates and registers a new one. Parsing, ToString, copying and the comparisons follow the
 * pattern of the other entity classes, with Segments handled as a list of ids.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
#pragma warning disable CS1591
namespace NotIfc.Ifc4x3Add2
{
  public sealed class IfcGradientCurve : IfcCompositeCurve
  {
    #region Schema
    #region Attributes
    /// <summary>
    /// Reported by ReferencedIfcIds only when the entry holds a value and the id is not null.
    /// </summary>
    public readonly Entry<IfcId> BaseCurve;
    public readonly Entry<IfcId> EndPoint;
    #endregion Attributes
    #region IIfcGradientCurve
    #endregion IIfcGradientCurve
    #endregion Schema
    #region Constructor
    public override IfcClassId ClassId() { return IfcClassId.IfcGradientCurve; }
    public IfcGradientCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, Entry<IfcId> baseCurve_3, Entry<IfcId> endPoint_4)
    : this(database, id, segments_1, selfIntersect_2, baseCurve_3, endPoint_4, ComputeContentHash(segments_1, selfIntersect_2, baseCurve_3, endPoint_4))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Does not register the object. Spawn uses it for a probe with a null database and a null id,
    /// and for the new curve it then registers itself.
    /// </summary>
    private IfcGradientCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, Entry<IfcId> baseCurve_3, Entry<IfcId> endPoint_4, uint contentHash)
    : base(database, id, segments_1, selfIntersect_2, contentHash)
    {
      BaseCurve = baseCurve_3;
      EndPoint = endPoint_4;
    }
    #endregion Constructor
    #region Value Semantic
    public static IfcGradientCurve Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, Entry<IfcId> baseCurve_3, Entry<IfcId> endPoint_4)
    {
      var contentHash = ComputeContentHash(segments_1, selfIntersect_2, baseCurve_3, endPoint_4);
      // The probe is never added to any database; it exists only to carry the content and the
      // precomputed hash for the lookup.
      var existing = db.ExistingIfcId(new IfcGradientCurve(null, IfcId.Null, segments_1, selfIntersect_2, baseCurve_3, endPoint_4, contentHash));
      if (existing is object)
      {
        // Among several matches the smallest id wins, so matches 12 and 30 return entity 12.
        return (IfcGradientCurve)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      }
      else
      {
        // Reuses the hash already computed instead of computing it again in the public
        // constructor, and registers the curve explicitly because the private constructor does
        // not.
        var spawned = new IfcGradientCurve(db, new IfcId(db.MaxIfcId() + 1), segments_1, selfIntersect_2, baseCurve_3, endPoint_4, contentHash);
        spawned.AddToDatabase();
         return spawned;
      }
    }
    /// <summary>
    /// Fields start at index 0, since this entity carries no GUID attribute. Missing trailing
    /// fields read as "$", and each failure logs, clears success, and substitutes a null entry.
    /// </summary>
    public static (bool, IfcBase) TryGradientCurveFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool success = true;

      string i_0Txt = (0 < data.Count) ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(i_0Txt, out Entry<ReadOnlyCollection<IfcId>> i_0)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGradientCurve " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + i_0Txt);
        // A Segments entry that fails to parse becomes a null entry over the shared empty id
        // collection.
        i_0 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null,  ImportIO.EmptyIfcIdCollection);
      }

      string i_1Txt = (1 < data.Count) ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(i_1Txt, out Entry<LOGICAL> i_1)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGradientCurve " + id.ToIfcString() + " : Cannot parse Entry<LOGICAL> from " + i_1Txt);
        i_1 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
      }

      string i_2Txt = (2 < data.Count) ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(i_2Txt, out Entry<IfcId> i_2)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGradientCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_2Txt);
        i_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      string i_3Txt = (3 < data.Count) ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(i_3Txt, out Entry<IfcId> i_3)) // optional entry
      {
        success = false;
        Messages.Handle(Messages.Type.Error, "IfcGradientCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + i_3Txt);
        i_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }

      // Built through the public constructor, so it is stored in the database even when a field
      // failed to parse.
      return (success, new IfcGradientCurve(database, id, i_0, i_1, i_2, i_3));
    }
    #endregion Value Semantic
    #region To String
    public override string ToString()
    {
      return this.IfcId.ToIfcString() + "= IFCGRADIENTCURVE(" + Segments.ToIfcString() + "," + SelfIntersect.ToIfcString() + "," + BaseCurve.ToIfcString() + "," + EndPoint.ToIfcString() + ");";
    }
    #endregion To String
    #region Inverse and other set support
    /// <summary>
    /// Adds BaseCurve and then EndPoint after the inherited references, skipping unset entries and
    /// null ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      foreach (var item in base.ReferencedIfcIds())
      {
        yield return item;
      }
      if (BaseCurve.Data == DataEntry.Value)
      {
        var refId = BaseCurve.Value;
        if (!refId.IsNull)
          yield return BaseCurve.Value;
      }
      if (EndPoint.Data == DataEntry.Value)
      {
        var refId = EndPoint.Value;
        if (!refId.IsNull)
          yield return EndPoint.Value;
      }
      yield break;
    }
    #endregion Inverse and other set support
    #region Copy To
    /// <summary>
    /// Segments, BaseCurve, EndPoint and the curve's own id are remapped through map. SelfIntersect
    /// is a LOGICAL value and is copied unchanged.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      var copy_IfcId = this.IfcId.IfcIdCopy(map);
      var copy_Segments = Segments.IfcIdCopy(map);
      var copy_BaseCurve = BaseCurve.IfcIdCopy(map);
      var copy_EndPoint = EndPoint.IfcIdCopy(map);
      new IfcGradientCurve(other, copy_IfcId, copy_Segments, SelfIntersect, copy_BaseCurve, copy_EndPoint);
    }
    #endregion Copy To
    #region Entity Equals
    /// <summary>
    /// The curve has no identity attributes beyond its content, so data equality is the same as
    /// content equality.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
      return this.SameContent(item);
    }
    public override bool SameContent(IIfcBase item)
    {
      if (item != null && item is IfcGradientCurve other)
      {
        // Segments uses ContentEquals, comparing the lists item by item, while the other
        // attributes are compared with !=.
        if (!Segments.ContentEquals(other.Segments) || SelfIntersect != other.SelfIntersect || BaseCurve != other.BaseCurve || EndPoint != other.EndPoint)
        {
          return false;
        }

        return true;
      }
      return false;
    }
    #endregion Entity Equals
    #region Hash
    /// <summary>
    /// The order of the additions is part of the hash, and it must cover the same attributes that
    /// Spawn's content lookup relies on.
    /// </summary>
    static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, Entry<IfcId> baseCurve_3, Entry<IfcId> endPoint_4)
    {
      Crc32 hash = new Crc32();
      hash.Add(segments_1);
      hash.Add(selfIntersect_2);
      hash.Add(baseCurve_3);
      hash.Add(endPoint_4);
      return hash.Inverse;
    }
    #endregion Hash
    #region Add on support
    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
    #endregion Add on support
    #region DeepCompare
    /// <summary>
    /// Segments, BaseCurve and EndPoint are resolved through the database, and SelfIntersect is
    /// hashed as a plain value. The add-on set for this id is then mixed in.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 loc_hash = new Crc32();
      loc_hash.AddDeepHash(Database, Segments, addOns);
      loc_hash.Add(SelfIntersect);
      loc_hash.AddDeepHash(Database, BaseCurve, addOns);
      loc_hash.AddDeepHash(Database, EndPoint, addOns);
      var hasAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var o_addOns)) ? o_addOns : null;
      loc_hash.Add(Database.DeepHashExpressSet(hasAddOns, addOns, true));
      return loc_hash.Inverse;
    }

    /// <summary>
    /// Same order as DeepHash, stopping at the first mismatch. The add-on lists are looked up
    /// separately for each side by that side's own id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null)
      {
        return false;
      }
      if (!(item is IfcGradientCurve ent))
      {
        return false;
      }
      if (!Database.DeepEquals(Segments, thisAddOns, ent.Database, ent.Segments, itemAddOns))
      {
        return false;
      }
      if (SelfIntersect != ent.SelfIntersect)
      {
        return false;
      }
      if (!Database.DeepEquals(BaseCurve, thisAddOns, ent.Database, ent.BaseCurve, itemAddOns))
      {
        return false;
      }
      if (!Database.DeepEquals(EndPoint, thisAddOns, ent.Database, ent.EndPoint, itemAddOns))
      {
        return false;
      }
      var hasThisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var o_thisAddOns)) ? o_thisAddOns : null;
      var hasItemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(ent.IfcId, out var o_itemAddOns)) ? o_itemAddOns : null;
      return Database.DeepEqualsExpressSet(hasThisAddOns, thisAddOns, ent.Database, hasItemAddOns, itemAddOns, true);
    }
    #endregion DeepCompare
  }
}
