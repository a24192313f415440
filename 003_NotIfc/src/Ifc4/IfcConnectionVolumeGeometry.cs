/*
 * Models a connection geometry made of two optional entity references: a volume on the relating
 * element and a volume on the related element. The class parses these from IFC string data, writes
 * them back, deduplicates them and copies them between databases. A content hash over both
 * references is computed once and handed to the base constructor. Spawn and SpawnDeepCopyTo first
 * probe the target database with a detached instance and reuse a match. Only when nothing matches
 * do they take the next id after MaxIfcId and call AddToDatabase. Deep hashing and deep comparison
 * follow the references and include any add-ons listed under this entity's id.
 */
using NotIfc;

using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcConnectionVolumeGeometry : IfcConnectionGeometry {
    public readonly Entry<IfcId> VolumeOnRelatingElement;
    public readonly Entry<IfcId> VolumeOnRelatedElement;

    public override IfcClassId ClassId() { return IfcClassId.IfcConnectionVolumeGeometry; }

    /// <summary>
    /// The public constructor registers the instance at once through AddToDatabase. The private
    /// constructor does not, which is what lets Spawn build a probe without touching any database.
    /// </summary>
    public IfcConnectionVolumeGeometry(IfcDatabase database, IfcId id, Entry<IfcId> volumeOnRelatingElement_1, Entry<IfcId> volumeOnRelatedElement_2) : this(database, id, volumeOnRelatingElement_1, volumeOnRelatedElement_2, ComputeContentHash(volumeOnRelatingElement_1, volumeOnRelatedElement_2)) { AddToDatabase(); }

    private IfcConnectionVolumeGeometry(IfcDatabase database, IfcId id, Entry<IfcId> volumeOnRelatingElement_1, Entry<IfcId> volumeOnRelatedElement_2, uint contentHash) : base(database, id, contentHash) {
      VolumeOnRelatingElement = volumeOnRelatingElement_1;
      VolumeOnRelatedElement = volumeOnRelatedElement_2;
    }

    /// <summary>
    /// If an identical instance is already in the database this will be returned instead.
    /// Otherwise a new instance will be inserted and added to the database.
    /// </summary>
    public static IfcConnectionVolumeGeometry Spawn(IfcDatabase db, Entry<IfcId> volumeOnRelatingElement_1, Entry<IfcId> volumeOnRelatedElement_2) {
      var contentHash = ComputeContentHash(volumeOnRelatingElement_1, volumeOnRelatedElement_2);
      // The probe has a null database and IfcId.Null and is never added; only its content and hash
      // matter. When several ids match, the smallest is returned, so matches 12 and 7 give entity
      // 7.
      var alreadyIn = db.ExistingIfcId(new IfcConnectionVolumeGeometry(null, IfcId.Null, volumeOnRelatingElement_1, volumeOnRelatedElement_2, contentHash));
      if (alreadyIn != null) return (IfcConnectionVolumeGeometry)db.GetObject(new IfcId(alreadyIn.Select(x => x.Id).Min()));
      // The new id is one past the current maximum, so a maximum of 41 gives 42.
      var result = new IfcConnectionVolumeGeometry(db, new IfcId(db.MaxIfcId() + 1), volumeOnRelatingElement_1, volumeOnRelatedElement_2, contentHash);
      result.AddToDatabase();
      return result;
    }

    /// <summary>
    /// A position missing from data is read as "$", the unset marker, so short lists still parse. A
    /// failed parse reports an error, falls back to a null entry and clears notProblem. An instance
    /// is still built and, through the public constructor, added to the database.
    /// </summary>
    public static (bool notProblem, IfcBase value) TryConnectionVolumeGeometryFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
      var notProblem = true;
      Entry<IfcId> volumeOnRelatingElement_1;
      Entry<IfcId> volumeOnRelatedElement_2;
      { var str = 0 < data.Count ? data[0] : "$"; if (!ImportIO.TrySelectFromIfcString(str, database, out volumeOnRelatingElement_1)) { notProblem = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConnectionVolumeGeometry " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str); volumeOnRelatingElement_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } }
      { var str = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TrySelectFromIfcString(str, database, out volumeOnRelatedElement_2)) { notProblem = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConnectionVolumeGeometry " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str); volumeOnRelatedElement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); } }
      return (notProblem, new IfcConnectionVolumeGeometry(database, id, volumeOnRelatingElement_1, volumeOnRelatedElement_2));
    }

    public override string ToString() { return IfcId.ToIfcString() + "= IFCCONNECTIONVOLUMEGEOMETRY(" + VolumeOnRelatingElement.SelectToIfcString(Database) + "," + VolumeOnRelatedElement.SelectToIfcString(Database) + ");"; }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      // Only fields that hold a value with a non-null id are yielded, so the sequence has zero,
      // one or two ids.
      if (VolumeOnRelatingElement.Data == DataEntry.Value) { var id = VolumeOnRelatingElement.Value; if (!id.IsNull) yield return VolumeOnRelatingElement.Value; }
      if (VolumeOnRelatedElement.Data == DataEntry.Value) { var id = VolumeOnRelatedElement.Value; if (!id.IsNull) yield return VolumeOnRelatedElement.Value; }
    }

    /// <summary>
    /// This method remaps this entity's id and both references through map, then creates the copy
    /// directly in other without the existing-instance lookup that Spawn performs.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var id = IfcId.IfcIdCopy(map);
      var volumeOnRelatingElement_1 = VolumeOnRelatingElement.IfcIdCopy(map);
      var volumeOnRelatedElement_2 = VolumeOnRelatedElement.IfcIdCopy(map);
      new IfcConnectionVolumeGeometry(other, id, volumeOnRelatingElement_1, volumeOnRelatedElement_2);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
      // If the id is already in map, this entity was already handled. Returning here avoids a
      // second copy when several entities share this reference.
      if (!map.ContainsKey(IfcId)) {
        // The references are spawned first, so their target ids exist before the hash and the
        // probe are built from them.
        var volumeOnRelatingElement_1 = VolumeOnRelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var volumeOnRelatedElement_2 = VolumeOnRelatedElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        uint contentHash = ComputeContentHash(volumeOnRelatingElement_1, volumeOnRelatedElement_2);
        var alreadyIn = target.ExistingIfcId(new IfcConnectionVolumeGeometry(null, IfcId.Null, volumeOnRelatingElement_1, volumeOnRelatedElement_2, contentHash));
        // Candidates are checked in ascending id order, and the first that is deeply equal,
        // including its add-ons, is mapped and reused.
        if (alreadyIn != null)
          foreach (var id in alreadyIn.OrderBy(x => x.Id)) {
            var x = (IfcConnectionVolumeGeometry)target.GetObject(id);
            if (DeepEquals(thisAddOns, x, targetAddOns, false)) {
              map.Add(IfcId, id);
              return;
            }
          }
        var tmp = new IfcConnectionVolumeGeometry(target, new IfcId(target.MaxIfcId() + 1), volumeOnRelatingElement_1, volumeOnRelatedElement_2, contentHash);
        tmp.AddToDatabase();
        map.Add(IfcId, tmp.IfcId);
        // Add-ons of this entity are copied only when a new target entity was created, and they
        // are hooked to that new id. A reused match keeps its own add-ons.
        if (thisAddOns.TryGetValue(IfcId, out var thisAddOn) && thisAddOn != null)
          foreach (var add in thisAddOn.Select(id => Database.GetObject(id)).Where(x => x != null))
            add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, tmp.IfcId);
      }
    }

    /// <summary>
    /// The body is empty, so this type contributes nothing when it is reached as an add-on.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
    }

    public override bool SameData(IIfcBase item) { return SameContent(item); }

    public override bool SameContent(IIfcBase item) {
      // Only the two entries are compared; database and id are ignored, and SameData delegates
      // here.
      if (item is IfcConnectionVolumeGeometry x && VolumeOnRelatingElement == x.VolumeOnRelatingElement && VolumeOnRelatedElement == x.VolumeOnRelatedElement) return true;
      return false;
    }

    /// <summary>
    /// Both entries are fed to the CRC in a fixed order, so the same pair passed in swapped order
    /// is a different input.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> volumeOnRelatingElement_1, Entry<IfcId> volumeOnRelatedElement_2) {
      Obtevia.Crc32 crc = new Obtevia.Crc32();
      crc.Add(volumeOnRelatingElement_1);
      crc.Add(volumeOnRelatedElement_2);
      return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Obtevia.Crc32();
      crc.AddDeepHash(Database, VolumeOnRelatingElement, addOns);
      crc.AddDeepHash(Database, VolumeOnRelatedElement, addOns);
      // The add-on list may be missing, or addOns may be null; in either case null is passed on to
      // DeepHashExpressSet.
      var thisAddOn = (addOns != null && addOns.TryGetValue(IfcId, out var list)) ? list : null;
      crc.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));
      return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      // The type is checked first, then each reference is compared across the two databases. The
      // add-on sets are compared last.
      if (!(item is IfcConnectionVolumeGeometry)) return false;
      var x = (IfcConnectionVolumeGeometry)item;
      if (!ImportDeepComparison.DeepEquals(Database, VolumeOnRelatingElement, thisAddOns, x.Database, x.VolumeOnRelatingElement, itemAddOns)) return false;
      if (!ImportDeepComparison.DeepEquals(Database, VolumeOnRelatedElement, thisAddOns, x.Database, x.VolumeOnRelatedElement, itemAddOns)) return false;
      var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list)) ? list : null;
      var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var list2)) ? list2 : null;
      if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, x.Database, itemAddOn, itemAddOns, true)) return false;
      return true;
    }

  } // IfcConnectionVolumeGeometry
}
