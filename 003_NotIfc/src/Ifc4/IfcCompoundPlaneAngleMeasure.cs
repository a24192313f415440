/*
 * Wraps three or four integers as an inline derived measure value in an IfcDatabase, with
 * ValidData enforcing the range and sign rules for the components. Spawn reuses an equal item
 * already in the database before it adds a new one under a fresh lower id. The internal
 * constructor registers an imported item directly. Comparison and hashing use only the integer
 * list, since the value refers to no other item.
 */
namespace NotIfc.Ifc4 {
  public sealed class IfcCompoundPlaneAngleMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, ICompoundPlaneAngleMeasure {
    public readonly System.Collections.ObjectModel.ReadOnlyCollection<int> Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcCompoundPlaneAngleMeasure; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get => Obtevia.MicroIfc.DefinedTypeEnum.IfcCompoundPlaneAngleMeasure; }
    public System.Collections.ObjectModel.ReadOnlyCollection<int> GetData { get => Value; }

    public static bool ValidData(IfcDatabase database, System.Collections.ObjectModel.ReadOnlyCollection<int> value) {
      // Count is tested first, so the && short-circuits before value[1] and value[2] are indexed
      // on a short list, and value[3] is read only when Count is 4. The second and third entries
      // must be below 60 in magnitude, and an optional fourth below 1000000. All entries must
      // share one sign, while the first is only sign-checked. Examples: (10, 30, 15) and (-10,
      // -30, -15, -500000) pass, (10, -30, 15) fails, (0, 60, 0) fails, and (0, 0, 0) passes under
      // either sign branch.
      if (!(value.Count >= 3 && value.Count <= 4 && System.Math.Abs(value[1]) < 60 && System.Math.Abs(value[2]) < 60 && (value.Count == 3 ||
        System.Math.Abs(value[3]) < 1000000) && (value[0] >= 0 && value[1] >= 0 && value[2] >= 0 && (value.Count == 3 || value[3] >= 0) ||
        value[0] <= 0 && value[1] <= 0 && value[2] <= 0 && (value.Count == 3 || value[3] <= 0)))) { return false; }
      return true;
    }

    /// <summary>
    /// Import to database
    /// </summary>
    internal IfcCompoundPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<int> value) : this(db, ifcId, value, value.ContentHash()) { AddToDatabase(); }
    /// <summary>
    /// This constructor does not register the item, so Spawn can use it to build a comparison probe
    /// with a null database.
    /// </summary>
    IfcCompoundPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, System.Collections.ObjectModel.ReadOnlyCollection<int> value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }
    /// <summary>
    /// Instance as add-on or extracted from IFC model
    /// </summary>
    public static IfcCompoundPlaneAngleMeasure Spawn(IfcDatabase db, System.Collections.ObjectModel.ReadOnlyCollection<int> value) {
      uint contentHash = value.ContentHash();
      // A null result means no equal item exists. Otherwise the first matching id is returned, so
      // spawning the same list twice gives the same object.
      var match = db.ExistingIfcId(new IfcCompoundPlaneAngleMeasure(null, NotIfc.IfcId.Null, value, contentHash));
      if (match != null) { return (IfcCompoundPlaneAngleMeasure)db.GetObject(System.Linq.Enumerable.First(match)); }
      // The id is one below the database's smallest id. For example, a minimum of -1 yields -2.
      var item = new IfcCompoundPlaneAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      item.AddToDatabase();
      return item;
    }
    #region Export
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
      return System.Linq.Enumerable.Empty<IfcId>();
    }
    public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The internal constructor adds the copy to other, with this item's id translated through
      // map.
      _ = new IfcCompoundPlaneAngleMeasure(other, this.IfcId.IfcIdCopy(map), Value);
    }
    public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns,
      IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
      // An item reached twice in one deep copy is handled once, which also keeps map.Add from
      // throwing on a repeated key.
      if (map.ContainsKey(this.IfcId)) {
        return;
      }
      // The result may be an existing equal item in target rather than a new one.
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
    public override string ToString() => string.Concat("IFCCOMPOUNDPLANEANGLEMEASURE(", Value.ToIfcString(), ")");

    #region Equals and GetHashCode implementation
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }
    public override bool SameContent(IIfcBase item) {
      if (!(item is IfcCompoundPlaneAngleMeasure other)) { return false; }
      return Value.ContentEquals(other.Value);
    }

    public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

    /// <summary>
    /// This returns the hash taken at construction; no add-ons or references feed into it.
    /// </summary>
    public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) { return ContentHash; }

    public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item,
      System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
    #endregion
  }
}
