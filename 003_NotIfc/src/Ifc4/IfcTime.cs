/*
 * Wraps an IfcId that points at a string held in the IfcDatabase, making an immutable inline value
 * whose text is read through Database.GetString. Spawn deduplicates by that referenced id, reusing
 * a stored object that wraps the same id. Deep copying first carries the referenced string into
 * the target database and only then spawns the wrapper around the new id, recording the pair in
 * map. Shallow comparison uses the ids, while deep hashing and deep equality use the resolved
 * text, so wrappers from different databases compare equal when their strings match.
 */
using System;
using System.Linq;
namespace NotIfc.Ifc4 {
  public sealed class IfcTime: IfcBase, IIfcAppliedValueSelect, IIfcInline, IIfcMetricValueSelect, IIfcSimpleValue, IString {
    /// <summary>
    /// The id of the stored string, not the text itself; it is the one entry ReferencedIfcIds
    /// reports.
    /// </summary>
    public readonly IfcId Value;
    /// <summary>
    /// Looked up on each access, so it depends on Database and on Value still resolving there.
    /// </summary>
    public string String => Database.GetString(Value);
    public override IfcClassId ClassId() => IfcClassId.IfcTime;
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcTime;
    public string GetData => String;
    public static bool ValidData(IfcDatabase database, IfcId value) => true;
    /// <summary>
    /// Hashes the referenced id, not the text, and registers the object in db at once.
    /// </summary>
    internal IfcTime(IfcDatabase db, IfcId ifcId, IfcId value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    /// <summary>
    /// Creates the object without registering it, letting Spawn build a search probe with a null
    /// database.
    /// </summary>
    IfcTime(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash): base(db, ifcId, contentHash) {
      Value = value;
    }
    public static IfcTime Spawn(IfcDatabase db, IfcId value) {
      var contentHash = ImportIO.ContentHash(value);
      // The probe holds the same id and hash, so only an object wrapping that exact string id
      // counts as a match.
      var existIds = db.ExistingIfcId(new IfcTime(null, IfcId.Null, value, contentHash));
      if (existIds != null) return (IfcTime) db.GetObject(existIds.First());
      // No match found: the new id is one below db.MinIfcId(), so 5 becomes 4.
      var result = new IfcTime(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      result.AddToDatabase();
      return result;
    }
    /// <summary>
    /// Exposes the string id so code that walks references can reach it.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() => new[] {Value};
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Both this object's id and the referenced string id are translated through map, so the
      // string needs its own entry in map for the copy to point at the matching target string.
      new IfcTime(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      if (!map.ContainsKey(IfcId)) {
        // The referenced string must exist in target before the wrapper, because the wrapper is
        // spawned around the id this call returns.
        var newIfcId = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var newIfcObject = Spawn(target, newIfcId);
        map.Add(IfcId, newIfcObject.IfcId);
      }
    }
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId){
    }
    public override string ToString() {
      // Resolves the referenced object and embeds its own ToString output in the text.
      var value = Database.GetObject(Value);
      return $"IFCTIME({value.ToString()})";
    }
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item) {
      var item1 = item as IfcTime;
      // Compares ids only; equal text stored under two different ids does not match here.
      return item1 != null && Value == item1.Value;
    }
    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
    /// <summary>
    /// Hashes the resolved text, so equal strings hash alike whatever ids they sit under.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) => String.ContentHash();
    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      var item0 = item as IfcTime;
      // Compares the resolved strings, which is what lets objects from different databases match.
      return item0 != null && String == item0.String;
    }
  }
}
