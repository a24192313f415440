/*
 * Holds a date as the id of a string item in the same IfcDatabase, and looks up the text through
 * Database.GetString when it is read. There are two levels of equality. SameContent and the Spawn
 * hash use the string id, while DeepHash and DeepEquals use the resolved text, so dates in
 * different databases can still match deeply. Copying either translates the string id through the
 * shared map or first spawns the string into the target.
 */
namespace NotIfc.Ifc4 {
  public sealed class IfcDate : IfcBase, IIfcInline, IIfcSimpleValue, IString {
    public readonly IfcId Value;
    /// <summary>
    /// The text is looked up on every read rather than held in this object.
    /// </summary>
    public string String { get => Database.GetString(Value); }

    public override IfcClassId ClassId() { return IfcClassId.IfcDate; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get => Obtevia.MicroIfc.DefinedTypeEnum.IfcDate; }
    public string GetData { get => String; }

    /// <summary>
    /// Nothing checks here that the id refers to a string item.
    /// </summary>
    public static bool ValidData(IfcDatabase database, IfcId value) {
      return true;
    }

    /// <summary>
    /// Import to database
    /// </summary>
    internal IfcDate(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }
    IfcDate(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }
    /// <summary>
    /// Instance as add-on or extracted from IFC model
    /// </summary>
    public static IfcDate Spawn(IfcDatabase db, IfcId value) {
      // The hash is taken from the id, not the text, so Spawn's duplicate check works per string
      // id.
      uint contentHash = value.ContentHash();
      var match = db.ExistingIfcId(new IfcDate(null, NotIfc.IfcId.Null, value, contentHash));
      if (match != null) { return (IfcDate)db.GetObject(System.Linq.Enumerable.First(match)); }
      var item = new IfcDate(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      item.AddToDatabase();
      return item;
    }
    #region Export
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      // The string id is yielded so that anything walking references reaches the string item.
      yield return Value;
    }
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Both this item's id and the referenced string id are translated through map.
      _ = new IfcDate(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map));
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      if (map.ContainsKey(this.IfcId)) {
        return;
      }
      // The string must be spawned or reused in target first, because the date's hash and lookup
      // depend on the string's id in target. This local variable shadows the field.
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
    /// The string item's own ToString is printed inside the parentheses, not the raw text from
    /// String.
    /// </summary>
    public override string ToString() => string.Concat("IFCDATE(", Database.GetObject(Value).ToString(), ")");

    #region Equals and GetHashCode implementation
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcDate other)) { return false; }
      // Only ids are compared, so two string ids holding the same text count as different here but
      // equal in DeepEquals.
      return Value == other.Value;
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
      // The resolved text is hashed, so the same text gives the same hash in any database, and the
      // add-on maps are unused.
      return String.ContentHash();
    }

    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      if (!(item is IfcDate other)) { return false; }
      // The text in both databases is compared, so the string ids may differ.
      return String == other.String;
    }
    #endregion
  }
}
