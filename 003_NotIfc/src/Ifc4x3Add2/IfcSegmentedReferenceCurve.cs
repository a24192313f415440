/*
 * Holds one segmented reference curve inside an IfcDatabase: the inherited segment list and
 * self-intersection flag, plus references to a base curve and an end point. A record gets into a
 * database in one of three ways: through the public constructor, which hashes the content and
 * registers itself; through Spawn, which reuses the lowest-numbered record with equal content; or
 * through the string parser used on import. ToString writes the record back out. ReferencedIfcIds,
 * AddCopyTo, SameContent, DeepHash and DeepEquals let the database walk, copy, hash and compare
 * records, and they cover the inherited attributes as well as the two new ones.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4x3Add2
{
/// <summary>HEADER: IFCSEGMENTEDREFERENCECURVE
/// 
/// A segmented reference curve is a directed composite curve used for defining a reference to linear positioning, such as alignment and centrelines. In addition to the ordered segments (like a normal directed composite curve, e.g. an ordered connected set of line and circle segments), it also defines a base curve (a curve referenced by the segments), from which the segments derive their placements. If specified, an end point is also attached to facilitate correct "chain" or "station" measurement along the curve. Please note that the dimensionality of the base curve, the end point and the segments must all be the same.</summary>
  public sealed class IfcSegmentedReferenceCurve : IfcCompositeCurve
  {
    /// <summary> IfcCurve</summary>
    public readonly Entry<IfcId> BaseCurve;
    /// <summary> IfcPoint</summary>
    public readonly Entry<IfcId> EndPoint;

    /// <summary>
    /// Type tag the database uses to identify and group records of this class.
    /// </summary>
    public override IfcClassId ClassId() { return IfcClassId.IfcSegmentedReferenceCurve; }

    /// <summary>
    /// Registers the record under the caller's id with no duplicate check. The hash covers all four
    /// attributes, including the inherited ones.
    /// </summary>
    public IfcSegmentedReferenceCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, Entry<IfcId> baseCurve_3, Entry<IfcId> endPoint_4) : this(database, id, segments_1, selfIntersect_2, baseCurve_3, endPoint_4, ComputeContentHash(segments_1, selfIntersect_2, baseCurve_3, endPoint_4))
    {
      AddToDatabase();
    }

    /// <summary>
    /// Passes the segments and flag to the composite curve base and keeps only the two new
    /// references here. It does not register the object.
    /// </summary>
    private IfcSegmentedReferenceCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, Entry<IfcId> baseCurve_3, Entry<IfcId> endPoint_4, uint contentHash) : base(database, id, segments_1, selfIntersect_2, contentHash)
    {
      BaseCurve = baseCurve_3;
      EndPoint = endPoint_4;
    }

    public static IfcSegmentedReferenceCurve Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, Entry<IfcId> baseCurve_3, Entry<IfcId> endPoint_4)
    {
      uint hash = ComputeContentHash(segments_1, selfIntersect_2, baseCurve_3, endPoint_4);
      // Builds an unregistered probe with a null database and a null id, used only to look up
      // records with matching content.
      IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcSegmentedReferenceCurve(null, IfcId.Null, segments_1, selfIntersect_2, baseCurve_3, endPoint_4, hash));
      // Reuses the matching record with the smallest Id, so equal input always returns the same
      // object.
      if (existing != null) return (IfcSegmentedReferenceCurve)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // A new id is one above the current maximum, for example #42 when #41 is the highest.
      IfcSegmentedReferenceCurve obj = new IfcSegmentedReferenceCurve(db, new IfcId(db.MaxIfcId() + 1), segments_1, selfIntersect_2, baseCurve_3, endPoint_4, hash);
      obj.AddToDatabase();
      return obj;
    }

    /// <summary>
    /// Reads four attribute strings in schema order, reading a missing position as "$". Each
    /// failure logs a warning, substitutes a Null entry and clears the returned flag, but the curve
    /// is still built and registered.
    /// </summary>
    public static (bool, IfcBase) TrySegmentedReferenceCurveFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
    {
      bool hasOptionals = true;
      // Segments : LIST [1 : ?] OF IfcCompositeCurveSegment
      string item = data.Count > 0 ? data[0] : "$";
      // A failed segment list falls back to the shared empty id collection.
      if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> segments)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSegmentedReferenceCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item); segments = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); };
      // SelfIntersect : LOGICAL
      item = data.Count > 1 ? data[1] : "$";
      // A failed flag falls back to LOGICAL.NULL.
      if (!ImportIO.TryFromIfcString(item, out Entry<LOGICAL> selfIntersect)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSegmentedReferenceCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + item); selfIntersect = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL); };
      // BaseCurve : IfcCurve
      item = data.Count > 2 ? data[2] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> baseCurve)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSegmentedReferenceCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); baseCurve = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };
      // EndPoint : IfcPoint
      item = data.Count > 3 ? data[3] : "$";
      if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> endPoint)) { hasOptionals = false; Messages.Handle(Messages.Type.Warning, "IfcSegmentedReferenceCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); endPoint = new Entry<IfcId>(DataEntry.Null, IfcId.Null); };

      // The public constructor hashes the parsed values and registers the curve under the id from
      // the file.
      return (hasOptionals, (new IfcSegmentedReferenceCurve(database, id, segments, selfIntersect, baseCurve, endPoint)));
    }

    /// <summary>
    /// Writes the inherited attributes first, in the order the parser reads them.
    /// </summary>
    public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCSEGMENTEDREFERENCECURVE(" + ImportIO.ToIfcString(Segments) + "," + ImportIO.ToIfcString(SelfIntersect) + "," + ImportIO.ToIfcString(BaseCurve) + "," + ImportIO.ToIfcString(EndPoint) + ");"; }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
      // References gathered by the composite curve base come first, followed by the base curve and
      // the end point when they are set and not null.
      foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
      if (BaseCurve.Data == DataEntry.Value && !BaseCurve.Value.IsNull) yield return BaseCurve.Value;
      if (EndPoint.Data == DataEntry.Value && !EndPoint.Value.IsNull) yield return EndPoint.Value;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      IfcId idCopy = this.IfcId.IfcIdCopy(map);
      // Segment ids are remapped through map together with the two references.
      Entry<ReadOnlyCollection<IfcId>> segmentsCopy = Segments.IfcIdCopy(map);
      Entry<IfcId> baseCurveCopy = BaseCurve.IfcIdCopy(map);
      Entry<IfcId> endPointCopy = EndPoint.IfcIdCopy(map);
      // SelfIntersect holds no id, so it is reused unchanged.
      new IfcSegmentedReferenceCurve(other, idCopy, segmentsCopy, SelfIntersect, baseCurveCopy, endPointCopy);
    }

    public override bool SameData(IIfcBase item) { return SameContent(item); }

    public override bool SameContent(IIfcBase item)
    {
      if (item == null) return false;
      IfcSegmentedReferenceCurve obj = item as IfcSegmentedReferenceCurve;
      if (obj == null) return false;
      // Segments are compared with ContentEquals, not the set variant used for SET attributes. The
      // other fields are compared with != on raw ids.
      if (!Segments.ContentEquals(obj.Segments)) return false;
      if (SelfIntersect != obj.SelfIntersect) return false;
      if (BaseCurve != obj.BaseCurve) return false;
      if (EndPoint != obj.EndPoint) return false;
      return true;
    }

    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, Entry<IfcId> baseCurve_3, Entry<IfcId> endPoint_4)
    {
      Crc32 crc = new Crc32();
      // The segment list goes straight into the crc, while the other attributes are added through
      // ImportIO.Add.
      crc.Add(segments_1);
      ImportIO.Add(crc, selfIntersect_2);
      ImportIO.Add(crc, baseCurve_3);
      ImportIO.Add(crc, endPoint_4);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Segments and both references are hashed by following them through AddDeepHash. Then the
    /// add-ons for this id, or a null list when there are none, are folded in, as in the other
    /// record types.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
      Crc32 crc = new Crc32();
      crc.AddDeepHash(Database, Segments, addOns);
      ImportIO.Add(crc, SelfIntersect);
      crc.AddDeepHash(Database, BaseCurve, addOns);
      crc.AddDeepHash(Database, EndPoint, addOns);
      List<IfcId> addOn; if (addOns != null && addOns.TryGetValue(IfcId, out addOn)) crc.Add(Database.DeepHashExpressSet(addOn, addOns, true)); else crc.Add(Database.DeepHashExpressSet(null, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
      if (item == null) return false;
      IfcSegmentedReferenceCurve obj = item as IfcSegmentedReferenceCurve;
      if (obj == null) return false;
      // Every reference is followed in its own side's database using that side's add-on map. After
      // that, the two curves' add-on lists are compared as sets, with a missing map or key treated
      // as a null list.
      if (!Database.DeepEquals(Segments, thisAddOns, obj.Database, obj.Segments, itemAddOns)) return false;
      if (SelfIntersect != obj.SelfIntersect) return false;
      if (!Database.DeepEquals(BaseCurve, thisAddOns, obj.Database, obj.BaseCurve, itemAddOns)) return false;
      if (!Database.DeepEquals(EndPoint, thisAddOns, obj.Database, obj.EndPoint, itemAddOns)) return false;
      List<IfcId> thisAddOn; if (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out thisAddOn)) thisAddOn = null;
      List<IfcId> itemAddOn; if (itemAddOns == null || !itemAddOns.TryGetValue(obj.IfcId, out itemAddOn)) itemAddOn = null;
      if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, obj.Database, itemAddOn, itemAddOns, true)) return false;
      return true;
    }
  }
}
