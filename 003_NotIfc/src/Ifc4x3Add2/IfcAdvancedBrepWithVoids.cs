/*
 * Adds a Voids id collection to the advanced B-rep and covers it in every operation the base
 * defines. Parsing reads it as the second field and output writes it after Outer. Hashing,
 * equality, copying and reference listing handle both attributes. As in the base, Spawn reuses an
 * existing instance with equal content and SameData equals SameContent, and Voids uses the
 * ExpressSet helpers in both hashing and equality.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using NotIfc;
#nullable enable

namespace NotIfc.Ifc4x3Add2 {
  ///<summary>IfcAdvancedBrepWithVoids is fully defined.</summary>
  public sealed class IfcAdvancedBrepWithVoids :  IfcAdvancedBrep {
    public readonly Entry<ReadOnlyCollection<IfcId>> Voids;
    public override IfcClassId ClassId() => IfcClassId.IfcAdvancedBrepWithVoids;

    /// <summary>
    /// Hashes Outer and Voids together, then registers once every field is set.
    /// </summary>
    public IfcAdvancedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2) : this(database, id, outer_1, voids_2, ComputeContentHash(outer_1, voids_2)) {
      AddToDatabase();
    }
  
    /// <summary>
    /// Chains to the base's protected constructor with this class's hash. The base's public
    /// constructor would instead hash Outer alone and register the object before Voids is assigned.
    /// </summary>
    IfcAdvancedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2, uint contentHash) : base(database, id, outer_1, contentHash) {
      this.Voids = voids_2;
    }

    /// <summary>
    /// Same reuse rule as the base: the unregistered probe finds equal content, the smallest
    /// matching id is returned, and otherwise a new instance is made and registered.
    /// </summary>
    public static IfcAdvancedBrepWithVoids Spawn(IfcDatabase db, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2) {
      uint contentHash = ComputeContentHash(outer_1, voids_2);
      var existing = db.ExistingIfcId(new IfcAdvancedBrepWithVoids(null!, IfcId.Null, outer_1, voids_2, contentHash));
      if (existing != null) return (IfcAdvancedBrepWithVoids)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      var inst = new IfcAdvancedBrepWithVoids(db, new IfcId(db.MaxIfcId() + 1), outer_1, voids_2, contentHash);
      inst.AddToDatabase();
      return inst;
    }
    
    public static (bool, IfcBase) TryAdvancedBrepWithVoidsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      bool success = true;
      string s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> outer_1)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcAdvancedBrepWithVoids {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      // Voids falls back to the shared empty id collection with a Null flag when it cannot be
      // parsed.
      s = 1 < data.Count ? data[1] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> voids_2)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcAdvancedBrepWithVoids {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {s}");
        voids_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      return (success, new IfcAdvancedBrepWithVoids(database, id, outer_1, voids_2));
    }
    
    public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCADVANCEDBREPWITHVOIDS({ImportIO.ToIfcString(Outer)},{ImportIO.ToIfcString(Voids)});";

    /// <summary>
    /// Yields the base references, then each non-null id in Voids; when Voids is unset or its
    /// collection is null, only the base ids come out.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (var x in base.ReferencedIfcIds()) yield return x;
      if (Voids.Data == DataEntry.Value && Voids.Value != null) {
        foreach (var x in Voids.Value.Where(id => !id.IsNull)) yield return x;
      }
    }

    /// <summary>
    /// Both Outer and each id in Voids are translated through map before the copy registers itself
    /// in other.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> outer6 = ImportExtensions.IfcIdCopy(this.Outer, map);
      Entry<ReadOnlyCollection<IfcId>> voids7 = ImportExtensions.IfcIdCopy(this.Voids, map);
      new IfcAdvancedBrepWithVoids(other, id, outer6, voids7);
    }

    public override bool SameData(IIfcBase? item) {
      return SameContent(item);
    }

    /// <summary>
    /// No class id check is needed here: the class is sealed, so the as cast matches only this
    /// exact type.
    /// </summary>
    public override bool SameContent(IIfcBase? item) {
      if (item == null) return false;
      IfcAdvancedBrepWithVoids? other = item as IfcAdvancedBrepWithVoids;
      if (other == null) return false;
      return Outer == other.Outer && ImportExtensions.ContentEqualsExpressSet(Voids, other.Voids);
    }

    /// <summary>
    /// Outer is added first and Voids second; the set helper must stay paired with
    /// ContentEqualsExpressSet in SameContent.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2) {
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, outer_1);
      ImportExtensions.AddExpressSet(crc32, voids_2);
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Outer, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, Voids, addOns);
      List<IfcId>? thisAddOnTo = addOns == null ? null : addOns.TryGetValue(this.IfcId, out var v) ? v : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnTo, addOns, true));
      return crc32.Inverse;
    }
  
    /// <summary>
    /// Checks Outer and then Voids across both databases, then the add-on lists each side keeps
    /// under its own id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      IfcAdvancedBrepWithVoids? other = item as IfcAdvancedBrepWithVoids;
      if (other == null) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Outer, thisAddOns, other.Database, other.Outer, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Voids, thisAddOns, other.Database, other.Voids, itemAddOns)) return false;
      List<IfcId>? thisAddOnTo = thisAddOns == null ? null : thisAddOns.TryGetValue(this.IfcId, out var v) ? v : null;
      List<IfcId>? otherAddOnTo = itemAddOns == null ? null : itemAddOns.TryGetValue(other.IfcId, out var w) ? w : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, other.Database, otherAddOnTo, itemAddOns, true)) return false;
      return true;
    }
  }
}
