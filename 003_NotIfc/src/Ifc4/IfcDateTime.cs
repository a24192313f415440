/*
 * Holds a date-time as the id of a string item in the same IfcDatabase, and reads the text back
 * through Database.GetString. SameContent and the Spawn hash work on that id, while DeepHash and
 * DeepEquals work on the resolved text, which lets values from separate databases compare equal.
 * Copying either maps the string id through the shared map or spawns the string into the target
 * before the date-time itself.
 */
namespace NotIfc.Ifc4 {
  public sealed class IfcDateTime : IfcBase, IIfcInline, IIfcSimpleValue, IString {
    public readonly IfcId Value;
    /// <summary>
    /// The string is fetched from the database on each access and is not cached.
    /// </summary>
    public string String { get => Database.GetString(Value); }

    public override IfcClassId ClassId() { return IfcClassId.IfcDateTime; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get => Obtevia.MicroIfc.DefinedTypeEnum.IfcDateTime; }
    public string GetData { get => String; }

    /// <summary>
    /// Every id passes, including one that does not refer to a string item.
    /// </summary>
    public static bool ValidData(IfcDatabase database, IfcId value) {
      return true;
    }

    /// <summary>
    /// Import to database
    /// </summary>
    internal IfcDateTime(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }
    /// <summary>
    /// This constructor does not register the item, so Spawn can use it as a probe with a null
    /// database.
    /// </summary>
    IfcDateTime(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }
    /// <summary>
    /// Instance as add-on or extracted from IFC model
    /// </summary>
    public static IfcDateTime Spawn(IfcDatabase db, IfcId value) {
      // The content hash comes from the string id, so duplicates are detected per id and not per
      // text.
      uint contentHash = value.ContentHash();
      var match = db.ExistingIfcId(new IfcDateTime(null, NotIfc.IfcId.Null, value, contentHash));
      // When an equal item exists, its first id is returned and nothing new is added.
      if (match != null) { return (IfcDateTime)db.GetObject(System.Linq.Enumerable.First(match)); }
      var item = new IfcDateTime(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      item.AddToDatabase();
      return item;
    }
    #region Export
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      // The one referenced id is yielded, so reference traversal includes the string item.
      yield return Value;
    }
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Both ids go through map, so the copy refers to the string's id in other.
      _ = new IfcDateTime(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      if (map.ContainsKey(this.IfcId)) {
        return;
      }
      // The string is placed in target first, because Spawn below hashes and matches on the
      // string's target id. This local variable shadows the field.
      var Value = this.Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      var newObj = Spawn(target, Value);
      map.Add(this.IfcId, newObj.IfcId);
    }
    #endregion
    #region AddOns
    /// <summary> Lets item create add-on items and call item.AddAddOn(add-on item) </summary>
    public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
    }
    #endregion
    /// <summary>
    /// This delegates to the string item's ToString inside IFCDATETIME(...).
    /// </summary>
    public override string ToString() => string.Concat("IFCDATETIME(", Database.GetObject(Value).ToString(), ")");

    #region Equals and GetHashCode implementation
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcDateTime other)) { return false; }
      // Id comparison only, so the same text under two ids is unequal here.
      return Value == other.Value;
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
      // The hash is computed from the resolved text, so it is stable across databases and
      // independent of ids.
      return String.ContentHash();
    }

    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (!(item is IfcDateTime other)) { return false; }
      // Equality holds when the resolved texts match, even if the ids differ.
      return String == other.String;
    }
    #endregion
  }
}
