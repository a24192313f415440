/*
 * Stores a count as a double and exposes it as an int through GetData. Any double passes
 * ValidData. Spawn reuses an equal item already in the database, or else registers a new one under
 * an id below the database's minimum. Equality, hashing and ToString all work on the stored
 * double, not on the int view.
 */
namespace NotIfc.Ifc4 {
  public sealed class IfcCountMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IInteger {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcCountMeasure; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get => Obtevia.MicroIfc.DefinedTypeEnum.IfcCountMeasure; }
    /// <summary>
    /// The cast truncates toward zero, so a stored 2.9 reads as 2 and -2.9 reads as -2.
    /// </summary>
    public int GetData { get => (int)Value; }

    /// <summary>
    /// Non-whole values such as 2.5 are accepted, because nothing here checks for an integer.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    /// <summary>
    /// Import to database
    /// </summary>
    internal IfcCountMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }
    /// <summary>
    /// This constructor does not register the item, so Spawn can build a comparison probe with a
    /// null database.
    /// </summary>
    IfcCountMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }
    /// <summary>
    /// Instance as add-on or extracted from IFC model
    /// </summary>
    public static IfcCountMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = value.ContentHash();
      // A non-null result names existing equal items, and the first is returned instead of a new
      // one.
      var match = db.ExistingIfcId(new IfcCountMeasure(null, NotIfc.IfcId.Null, value, contentHash));
      if (match != null) { return (IfcCountMeasure)db.GetObject(System.Linq.Enumerable.First(match)); }
      // The id is one below the database's smallest. For example, a minimum of -3 gives -4.
      var item = new IfcCountMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      item.AddToDatabase();
      return item;
    }
    #region Export
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      return System.Linq.Enumerable.Empty<IfcId>();
    }
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The internal constructor registers the copy in other under the mapped id.
      _ = new IfcCountMeasure(other, this.IfcId.IfcIdCopy(map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // An item already mapped is skipped, which keeps map.Add from throwing on a duplicate key.
      if (map.ContainsKey(this.IfcId)) {
        return;
      }
      // Spawn may reuse an equal item already in target.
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
    public override string ToString() => string.Concat("IFCCOUNTMEASURE(", Value.ToIfcString(), ")");

    #region Equals and GetHashCode implementation
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcCountMeasure other)) { return false; }
      // The stored doubles are compared, so 2.0 and 2.9 differ here even though GetData returns 2
      // for both.
      return Value == other.Value;
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// This returns the hash computed once at construction, and the add-on maps are not used.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
    #endregion
  }
}
