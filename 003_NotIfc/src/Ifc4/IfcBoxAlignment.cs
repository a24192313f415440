/*
 * Holds one box alignment value as a reference to a string object in the database, and checks that
 * string against nine fixed alignment words. Instances are shared: Spawn returns an existing
 * object with the same content before it creates a new one. A deep copy spawns the referenced
 * string into the target first, so the new value points at the target's text. Within one database,
 * equality compares string ids, while deep hash and deep equality compare the text itself, so
 * values from different databases can match.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
  public sealed class IfcBoxAlignment : IfcBase, IIfcInline {
    public readonly IfcId Value;

    /// <summary>
    /// Reads the text through the database on each access instead of keeping a copy in this object.
    /// </summary>
    public string String { get { return Database.GetString(Value); } }

    public override IfcClassId ClassId() { return IfcClassId.IfcBoxAlignment; }
    /// <summary>
    /// Matched with the default string comparer, so case and spacing must be exact: "center"
    /// passes, while "Center" or " center" does not.
    /// </summary>
    public static readonly HashSet<string> Options = new HashSet<string> {
      "top-left", 
      "top-middle", 
      "top-right", 
      "middle-left", 
      "center", 
      "middle-right", 
      "bottom-left", 
      "bottom-middle", 
      "bottom-right"};
    /// <summary>
    /// Passes only when the id passes IfcLabel's own check and its text is also one of the Options.
    /// </summary>
    public static bool ValidData(IfcDatabase database, IfcId value) {
      return (IfcLabel.ValidData(database, value) && Options.Contains(database.GetString(value)));
    }

    /// <summary>
    /// Chains to the private constructor to get the content hash of the string id, then registers
    /// the object in db.
    /// </summary>
    internal IfcBoxAlignment(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

    /// <summary>
    /// Does not register itself, which lets Spawn build a probe with a null database just for the
    /// lookup.
    /// </summary>
    private IfcBoxAlignment(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
    /// <summary>
    /// If the database already holds an equal value, returns the first id listed. Otherwise creates
    /// the object with an id one below the smallest id in use and registers it.
    /// </summary>
    public static IfcBoxAlignment Spawn(IfcDatabase db, IfcId value) {
      uint cHash = ImportIO.ContentHash(value);
      var existing = db.ExistingIfcId(new IfcBoxAlignment(null, NotIfc.IfcId.Null, value, cHash));
      if (existing != null) return (IfcBoxAlignment)db.GetObject(existing.First());
      var newItem = new IfcBoxAlignment(db, new IfcId(db.MinIfcId() - 1), value, cHash);
      newItem.AddToDatabase();
      return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() { return new List<IfcId>() { Value }; }

    /// <summary>
    /// Translates both this object's id and the string id through map, then registers the copy in
    /// other through the internal constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcBoxAlignment(other, this.IfcId.IfcIdCopy(map), Value.IfcIdCopy(map)); }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      // A map entry means this value was already spawned in the target. The string is
      // spawned first, so the value refers to the target copy of the text.
      if (map.ContainsKey(IfcId)) return;
      var newValue = Value.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
      map.Add(IfcId, Spawn(target, newValue).IfcId);
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
      // A value is never an add-on of another object, so there is nothing to hook.
    }

    public override string ToString() { var str = Database.GetObject(Value); return "IFCBOXALIGNMENT(" + str.ToString() + ")"; }
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var other = item as IfcBoxAlignment;
      if (other == null) return false;
      return Value == other.Value;
    }
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Hashes the text rather than the id, so equal text in two databases gives the same deep hash,
    /// in line with DeepEquals below.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) { return String.ContentHash(); }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      if (item == null) return false;
      var other = item as IfcBoxAlignment;
      if (other == null) return false;
      return String == other.String;
    }
  }
}
