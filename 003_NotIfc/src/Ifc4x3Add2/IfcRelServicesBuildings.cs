/*
 * Models a relation from one system reference to a collection of building references, held in an
 * IfcDatabase. Instances come from Spawn, from TryRelServicesBuildingsFromIfcString or from
 * AddCopyTo, and all of these end in the public constructor, which hashes the content fields and
 * calls AddToDatabase. ToString emits an IFCRELSERVICESBUILDINGS line. RespawnRelationship prunes
 * deprecated buildings or deletes the relation, and the comparison methods handle RelatedBuildings
 * through express-set helpers rather than plain equality.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcRelServicesBuildings : IfcRelConnects {
    public readonly Entry<IfcId> RelatingSystem;
    /// <summary>
    /// The building list is wrapped in an Entry, so it can be unset as well as empty; the code
    /// below checks Data, a null Value and Count separately.
    /// </summary>
    public readonly Entry<ReadOnlyCollection<IfcId>> RelatedBuildings;
    public override IfcClassId ClassId() => IfcClassId.IfcRelServicesBuildings;
    /// <summary>
    /// Only this constructor computes the content hash and calls AddToDatabase; the private one
    /// below just assigns fields.
    /// </summary>
    public IfcRelServicesBuildings(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSystem_5, relatedBuildings_6, ComputeContentHash(name_3, description_4, relatingSystem_5, relatedBuildings_6)) {
      AddToDatabase();
    }
    IfcRelServicesBuildings(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash) {
      RelatingSystem = relatingSystem_5;
      RelatedBuildings = relatedBuildings_6;
    }
    public static IfcRelServicesBuildings Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6) {
      // Spawn throws when the guid is already in the database, and otherwise assigns an id one
      // past the current maximum.
      if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcRelServicesBuildings.Spawn : database already contains guid " + globalId_1.IfcGuid);
      return new IfcRelServicesBuildings(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, relatingSystem_5, relatedBuildings_6);
    }
    /// <summary>
    /// Reads data indices 1 to 5, treating any missing index as "$"; index 0 is skipped because the
    /// guid is passed in already parsed. Each failing field logs an error, clears succeeded and
    /// gets a Null fallback, and the object is built and returned regardless.
    /// </summary>
    public static (bool succeeded, IfcBase result) TryRelServicesBuildingsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
      var succeeded = true;
      var s_0 = 1<data.Count?data[1]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> ownerHistory_2)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 2<data.Count?data[2]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> name_3)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 3<data.Count?data[3]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> description_4)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 4<data.Count?data[4]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<IfcId> relatingSystem_5)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_0);
        relatingSystem_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
      }
      s_0 = 5<data.Count?data[5]:"$";
      if (!ImportIO.TryFromIfcString(s_0, out Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6)) {
        succeeded = false;
        Messages.Handle(Messages.Type.Error, "IfcRelServicesBuildings " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_0);
        // An unparsable building list falls back to an unset entry over
        // ImportIO.EmptyIfcIdCollection.
        relatedBuildings_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
      }
      return (succeeded, new IfcRelServicesBuildings(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingSystem_5, relatedBuildings_6));
    }
    public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCRELSERVICESBUILDINGS(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatingSystem) + "," + ImportIO.ToIfcString(RelatedBuildings) + ");";
    public override IfcId GetRelatingObjectId() => RelatingSystem.Value;
    public override IEnumerable<IfcId> GetRelatedObjectIds() {
      // Yields every non-Null building id in stored order, and nothing when the list is unset or
      // its value is null.
      if (RelatedBuildings.Data == DataEntry.Value && RelatedBuildings.Value != null) foreach (var id in RelatedBuildings.Value.Where(id => id.IsNull != true)) yield return id;
    }
    /// <summary>
    /// Yields the base class's references, then RelatingSystem if it is set and non-Null, then the
    /// non-Null building ids.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
      foreach (var id in base.ReferencedIfcIds()) yield return id;
      {
        IfcId id;
        if (RelatingSystem.Data == DataEntry.Value) { id = RelatingSystem.Value; if (id.IsNull != true) yield return RelatingSystem.Value; }
        if (RelatedBuildings.Data == DataEntry.Value && RelatedBuildings.Value != null) foreach (var item in RelatedBuildings.Value.Where(relatedId => relatedId.IsNull != true)) yield return item;
      }
    }
    /// <summary>
    /// Translates the system reference and every id inside the building list through map. GlobalId
    /// is reused, and the copy is registered in other by the public constructor rather than
    /// returned.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var resultingIfcId = SharedExtensions.IfcIdCopy(IfcId, map);
      var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
      var newName_3 = Name.IfcIdCopy(map);
      var newDescription_4 = Description.IfcIdCopy(map);
      var newRelatingSystem_5 = RelatingSystem.IfcIdCopy(map);
      var newRelatedBuildings_6 = RelatedBuildings.IfcIdCopy(map);
      new IfcRelServicesBuildings(other, resultingIfcId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newRelatingSystem_5, newRelatedBuildings_6);
    }
    /// <summary>
    /// Returns the Null id after deleting the relation, null when no building is deprecated, or the
    /// id of a replacement with the deprecated buildings filtered out. The relation is deleted when
    /// RelatingSystem is unset, Null or deprecated, or when the building list is unset, null, empty
    /// or entirely deprecated.
    /// </summary>
    public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
      var changed = false;
      if (RelatingSystem.Data != DataEntry.Value || RelatingSystem.Value.IsNull || deprecations.Contains(RelatingSystem.Value)) { Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
      // Example: buildings [5, 7] with deprecations {5, 7} pass the All test, so the relation is
      // deleted rather than left with an empty list.
      if (RelatedBuildings.Data != DataEntry.Value || RelatedBuildings.Value == null || RelatedBuildings.Value.Count == 0 || RelatedBuildings.Value.All(id => deprecations.Contains(id))) { Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
      var newRelatedBuildings_6 = RelatedBuildings;
      // Example: buildings [5, 7, 9] with deprecations {7} become a set entry [5, 9], keeping the
      // remaining order, and changed is raised.
      if (RelatedBuildings.Value.Any(id => deprecations.Contains(id))) {
        newRelatedBuildings_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedBuildings.Value.Where(id => deprecations.Contains(id) == false).ToArray()));
        changed = true;
      }
      if (changed == false) return null;
      // The old object is removed before the replacement is created under a fresh id with the same
      // GlobalId.
      Database.RemoveObject(IfcId);
      return new IfcRelServicesBuildings(Database, new IfcId(Database.MaxIfcId()+1), GlobalId, OwnerHistory, Name, Description, RelatingSystem, newRelatedBuildings_6).IfcId;
    }
    /// <summary>
    /// SameData adds GlobalId and OwnerHistory to SameContent, which covers the same fields that
    /// ComputeContentHash hashes.
    /// </summary>
    public override bool SameData(IIfcBase item) => item != null && item is IfcRelServicesBuildings x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x);
    public override bool SameContent(IIfcBase item) => item != null && item is IfcRelServicesBuildings x && Name == x.Name && Description == x.Description && RelatingSystem == x.RelatingSystem && RelatedBuildings.ContentEqualsExpressSet(x.RelatedBuildings);
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingSystem_5, Entry<ReadOnlyCollection<IfcId>> relatedBuildings_6) {
      var crc = new Crc32();
      ImportIO.Add(crc, name_3);
      ImportIO.Add(crc, description_4);
      ImportIO.Add(crc, relatingSystem_5);
      // The building list uses the express-set hash helper, the counterpart of
      // ContentEqualsExpressSet in SameContent.
      ImportExtensions.AddExpressSet(crc, relatedBuildings_6);
      return crc.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
    /// <summary>
    /// Hashes referenced objects deeply in the order Name, Description, RelatingSystem, then the
    /// building list as a set, and finally the add-ons registered under this IfcId, passing null
    /// when there are none.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      var crc = new Crc32();
      ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
      ImportDeepComparison.AddDeepHash(crc, Database, RelatingSystem, addOns);
      ImportDeepComparison.AddDeepHashExpressSet(crc, Database, RelatedBuildings, addOns);
      var allAddOns = addOns != null && addOns.TryGetValue(IfcId, out var result) ? result : null;
      crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, allAddOns, addOns, true));
      return crc.Inverse;
    }
    /// <summary>
    /// Stops at the first differing field, in DeepHash's order. Add-on lists are fetched from each
    /// side's dictionary under its own IfcId, and a missing dictionary or entry is passed on as
    /// null.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (item == null) return false;
      var x = item as IfcRelServicesBuildings; if (x == null) return false;
      if (ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns) == false) return false;
      if (ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns) == false) return false;
      if (ImportDeepComparison.DeepEquals(Database, RelatingSystem, thisAddOns, x.Database, x.RelatingSystem, itemAddOns) == false) return false;
      if (ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedBuildings, thisAddOns, x.Database, x.RelatedBuildings, itemAddOns) == false) return false;
      var thisAllAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisResult) ? thisResult : null;
      var itemAllAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var itemResult) ? itemResult : null;
      if (SharedDeepComparison.DeepEqualsExpressSet(Database, thisAllAddOns, thisAddOns, x.Database, itemAllAddOns, itemAddOns, true) == false) return false;
      return true;
    }
  }
}
