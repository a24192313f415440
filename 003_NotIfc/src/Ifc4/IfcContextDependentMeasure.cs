/*
 * Wraps a single double as an inline measure value in an IfcDatabase, and ValidData accepts every
 * double. Spawn reuses an equal item already present, or else registers a new one under an id
 * below the database's minimum. The internal constructor registers imported items as given.
 * Equality is plain == on the double, and every hash is the content hash taken at construction, so
 * no references or add-ons are involved.
 */
namespace NotIfc.Ifc4 {
  public sealed class IfcContextDependentMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcContextDependentMeasure; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get => Obtevia.MicroIfc.DefinedTypeEnum.IfcContextDependentMeasure; }
    public double GetData { get => Value; }

    /// <summary>
    /// There is no range rule, so NaN and the infinities pass as well.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    /// <summary>
    /// Import to database
    /// </summary>
    internal IfcContextDependentMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }
    /// <summary>
    /// This constructor leaves the item unregistered, so Spawn can use it as a probe built with a
    /// null database.
    /// </summary>
    IfcContextDependentMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }
    /// <summary>
    /// Instance as add-on or extracted from IFC model
    /// </summary>
    public static IfcContextDependentMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = value.ContentHash();
      // The probe is compared against the database's contents, and when a match is found the first
      // existing item is returned instead of a duplicate.
      var match = db.ExistingIfcId(new IfcContextDependentMeasure(null, NotIfc.IfcId.Null, value, contentHash));
      if (match != null) { return (IfcContextDependentMeasure)db.GetObject(System.Linq.Enumerable.First(match)); }
      // For example, a database minimum of -7 gives the new item id -8.
      var item = new IfcContextDependentMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      item.AddToDatabase();
      return item;
    }
    #region Export
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      return System.Linq.Enumerable.Empty<IfcId>();
    }
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The constructor registers the copy in other, and only this item's own id passes through
      // map.
      _ = new IfcContextDependentMeasure(other, this.IfcId.IfcIdCopy(map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // This prevents a second copy in the same pass, and a repeated map.Add would throw.
      if (map.ContainsKey(this.IfcId)) {
        return;
      }
      // Spawn may return an equal value already present in target.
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
    public override string ToString() => string.Concat("IFCCONTEXTDEPENDENTMEASURE(", Value.ToIfcString(), ")");

    #region Equals and GetHashCode implementation
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcContextDependentMeasure other)) { return false; }
      // Under ==, NaN is unequal even to itself, while 0.0 and -0.0 compare equal.
      return Value == other.Value;
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// This is the stored construction-time hash, and the add-on maps are not read.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
    #endregion
  }
}
