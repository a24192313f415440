/*
 * Wraps a list of one or two doubles as an inline measure value kept in an IfcDatabase; the value
 * refers to no other item. An item enters a database in one of two ways. The internal constructor
 * registers it under a given id. Spawn first asks the database for an item with equal content and
 * reuses it, or else registers a new item with a fresh id. Equality and hashing depend only on the
 * list contents, so copying and deep comparison never consult add-on maps.
 */
namespace NotIfc.Ifc4 {
  public sealed class IfcComplexNumber : IfcBase, IIfcInline, IIfcMeasureValue, IComplexNumber {
    /// <summary>
    /// ValidData accepts one or two entries, but the constructors store whatever list they receive
    /// and do not call it.
    /// </summary>
    public readonly System.Collections.ObjectModel.ReadOnlyCollection<double> Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcComplexNumber; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get => Obtevia.MicroIfc.DefinedTypeEnum.IfcComplexNumber; }
    public System.Collections.ObjectModel.ReadOnlyCollection<double> GetData { get => Value; }

    public static bool ValidData(IfcDatabase database, System.Collections.ObjectModel.ReadOnlyCollection<double> value) {
      // Only a count of one or two passes: an empty list gives false, and so does a list of three.
      // The database argument is not read.
      if (!(value.Count >= 1 && !(value.Count > 2))) { return false; }
      return true;
    }

    /// <summary>
    /// Import to database
    /// </summary>
    internal IfcComplexNumber(IfcDatabase db, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<double> value) : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }
    /// <summary>
    /// This constructor does not register the item. That lets Spawn build a probe with a null
    /// database and IfcId.Null that is used only for comparison.
    /// </summary>
    IfcComplexNumber(IfcDatabase db, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<double> value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }
    /// <summary>
    /// Instance as add-on or extracted from IFC model
    /// </summary>
    public static IfcComplexNumber Spawn(IfcDatabase db, System.Collections.ObjectModel.ReadOnlyCollection<double> value) {
      // The hash is computed once and then shared by the probe and, if one is created, by the new
      // item.
      uint contentHash = value.ContentHash();
      // The database returns the ids of items whose content matches the probe. A non-null result
      // means an equal value already exists, and its first id is reused, so repeated Spawn calls
      // with the same list give one item.
      var match = db.ExistingIfcId(new IfcComplexNumber(null, NotIfc.IfcId.Null, value, contentHash));
      if (match != null) { return (IfcComplexNumber)db.GetObject(System.Linq.Enumerable.First(match)); }
      // A new item takes an id one below the database's current minimum. For example, a minimum of
      // -4 gives -5, so the new id sits below every id the database reports.
      var item = new IfcComplexNumber(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      item.AddToDatabase();
      return item;
    }
    #region Export
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      return System.Linq.Enumerable.Empty<IfcId>();
    }
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The internal constructor registers the new item in other, so the reference is discarded.
      // Only this item's own id needs mapping, because the list holds no ids.
      _ = new IfcComplexNumber(other, this.IfcId.IfcIdCopy(map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // This skips an item already copied in the current pass; without it, map.Add would throw on
      // the duplicate key.
      if (map.ContainsKey(this.IfcId)) {
        return;
      }
      // Spawn may return an equal item that already exists in target, so several source items can
      // map to one target id.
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
    public override string ToString() => string.Concat("IFCCOMPLEXNUMBER(", Value.ToIfcString(), ")");

    #region Equals and GetHashCode implementation
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcComplexNumber other)) { return false; }
      return Value.ContentEquals(other.Value);
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// The add-on maps and the flag are ignored; the hash stored at construction fully describes
    /// the value.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
    #endregion
  }
}
