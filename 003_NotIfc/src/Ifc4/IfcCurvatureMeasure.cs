/*
 * Wraps one double as an inline derived measure value in an IfcDatabase, and ValidData accepts
 * every double. Items come from the internal constructor, which registers at a given id, or from
 * Spawn, which returns an existing equal item when there is one. Otherwise Spawn registers a new
 * item one id below the database's minimum. Equality is == on the double, and the stored content
 * hash serves as the deep hash, since nothing is referenced.
 */
namespace NotIfc.Ifc4 {
  public sealed class IfcCurvatureMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcCurvatureMeasure; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get => Obtevia.MicroIfc.DefinedTypeEnum.IfcCurvatureMeasure; }
    public double GetData { get => Value; }

    /// <summary>
    /// No bounds apply, so negative, zero, NaN and infinite values all return true.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    /// <summary>
    /// Import to database
    /// </summary>
    internal IfcCurvatureMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }
    /// <summary>
    /// The item is not registered here, which is what lets Spawn build a probe with a null database
    /// and IfcId.Null.
    /// </summary>
    IfcCurvatureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }
    /// <summary>
    /// Instance as add-on or extracted from IFC model
    /// </summary>
    public static IfcCurvatureMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = value.ContentHash();
      // Spawn compares by content through this probe, so one database keeps a single item per
      // distinct value.
      var match = db.ExistingIfcId(new IfcCurvatureMeasure(null, NotIfc.IfcId.Null, value, contentHash));
      if (match != null) { return (IfcCurvatureMeasure)db.GetObject(System.Linq.Enumerable.First(match)); }
      // For example, a database whose smallest id is -10 gives the new item -11.
      var item = new IfcCurvatureMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      item.AddToDatabase();
      return item;
    }
    #region Export
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      return System.Linq.Enumerable.Empty<IfcId>();
    }
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // Because the constructor adds the copy to other itself, the reference is not kept.
      _ = new IfcCurvatureMeasure(other, this.IfcId.IfcIdCopy(map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // This guards against copying twice within one pass and against a duplicate-key exception
      // from map.Add.
      if (map.ContainsKey(this.IfcId)) {
        return;
      }
      // Spawn may return an equal item already in target, so two source ids can share one target
      // id.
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
    public override string ToString() => string.Concat("IFCCURVATUREMEASURE(", Value.ToIfcString(), ")");

    #region Equals and GetHashCode implementation
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcCurvatureMeasure other)) { return false; }
      // Under ==, a NaN value never matches, while 0.0 matches -0.0.
      return Value == other.Value;
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// The construction-time hash is returned without looking at add-ons.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
    #endregion
  }
}
