/*
 * Models the IfcAdvancedBrep entity, whose only attribute, Outer, comes from the base class.
 * Having no GlobalId, instances are identified by content alone: Spawn reuses an existing equal
 * instance and SameData is SameContent. The class stays open for IfcAdvancedBrepWithVoids, so its
 * comparisons check the exact class id to keep subclass instances from matching.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Collections.Generic;
using Obtevia;
using NotIfc;
#nullable enable

namespace NotIfc.Ifc4x3Add2 {
  ///<summary>IfcAdvancedBrep is fully defined.</summary>
  public class IfcAdvancedBrep : IfcManifoldSolidBrep {
    public override IfcClassId ClassId() => IfcClassId.IfcAdvancedBrep;

    public IfcAdvancedBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1) : this(database, id, outer_1, ComputeContentHash(outer_1)) {
      AddToDatabase();
    }
  
    protected IfcAdvancedBrep(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, uint contentHash) : base(database, id, outer_1, contentHash) {
    }

    /// <summary>
    /// Returns an existing instance with the same content if there is one, otherwise registers a
    /// new one with id MaxIfcId() + 1. The probe is built with a null database and a null id
    /// through the protected constructor, so it is never registered. Of several matches the
    /// smallest id wins: 12 and 7 give 7.
    /// </summary>
    public static IfcAdvancedBrep Spawn(IfcDatabase db, Entry<IfcId> outer_1) {
      uint contentHash = ComputeContentHash(outer_1);
      var existing = db.ExistingIfcId(new IfcAdvancedBrep(null!, IfcId.Null, outer_1, contentHash));
      if (existing != null) return (IfcAdvancedBrep)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
      // The protected constructor does not register, hence the explicit AddToDatabase.
      var inst = new IfcAdvancedBrep(db, new IfcId(db.MaxIfcId() + 1), outer_1, contentHash);
      inst.AddToDatabase();
      return inst;
    }
    
    /// <summary>
    /// Reads Outer from index 0, with a missing index read as "$". A parse failure is logged and a
    /// null entry used, and the instance is still built and registered.
    /// </summary>
    public static (bool, IfcBase) TryAdvancedBrepFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      bool success = true;
      string s = 0 < data.Count ? data[0] : "$";
      if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> outer_1)) {
        success = false;
        Messages.Handle(Messages.Type.Error, $"IfcAdvancedBrep {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
        outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
      }
      return (success, new IfcAdvancedBrep(database, id, outer_1));
    }
    
    public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCADVANCEDBREP({ImportIO.ToIfcString(Outer)});";

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      IfcId id = SharedExtensions.IfcIdCopy(this.IfcId, map);
      Entry<IfcId> outer6 = ImportExtensions.IfcIdCopy(this.Outer, map);
      new IfcAdvancedBrep(other, id, outer6);
    }

    /// <summary>
    /// With no GlobalId or owner data, identity comparison is content comparison.
    /// </summary>
    public override bool SameData(IIfcBase? item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase? item) {
      if (item == null) return false;
      IfcAdvancedBrep? other = item as IfcAdvancedBrep;
      if (other == null) return false;
      // The as cast also accepts IfcAdvancedBrepWithVoids, and this check makes such an instance
      // unequal even when it has the same Outer.
      if (IfcClassId.IfcAdvancedBrep != other.ClassId()) return false;
      return Outer == other.Outer;
    }

    static uint ComputeContentHash(Entry<IfcId> outer_1) {
      Crc32 crc32 = new Crc32();
      ImportIO.Add(crc32, outer_1);
      return crc32.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Hashes the entity Outer references, then this entity's add-on list from addOns, if any.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
      Crc32 crc32 = new Crc32();
      ImportDeepComparison.AddDeepHash(crc32, Database, Outer, addOns);
      List<IfcId>? thisAddOnTo = addOns == null ? null : addOns.TryGetValue(this.IfcId, out var v) ? v : null;
      crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnTo, addOns, true));
      return crc32.Inverse;
    }
  
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      IfcAdvancedBrep? other = item as IfcAdvancedBrep;
      if (other == null) return false;
      if (IfcClassId.IfcAdvancedBrep != other.ClassId()) return false;
      if (!ImportDeepComparison.DeepEquals(Database, Outer, thisAddOns, other.Database, other.Outer, itemAddOns)) return false;
      List<IfcId>? thisAddOnTo = thisAddOns == null ? null : thisAddOns.TryGetValue(this.IfcId, out var v) ? v : null;
      List<IfcId>? otherAddOnTo = itemAddOns == null ? null : itemAddOns.TryGetValue(other.IfcId, out var w) ? w : null;
      if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, other.Database, otherAddOnTo, itemAddOns, true)) return false;
      return true;
    }
  }
}
