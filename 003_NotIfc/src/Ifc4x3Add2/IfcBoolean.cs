/*
 * Wraps one bool as an inline value in an IfcDatabase and deduplicates it when created. Spawn
 * hashes the value and probes the database with an instance that is never registered. It returns
 * the existing object when one is found and otherwise registers a new one. AddCopyTo recreates the
 * value in another database under the id found through the map. Hashing and equality at every
 * level depend only on the stored bool, so each database needs at most two instances when Spawn is
 * used.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcBoolean : IfcBase, IIfcInline, IIfcRotationalStiffnessSelect, IIfcTranslationalStiffnessSelect, IIfcWarpingStiffnessSelect, IIfcModulusOfSubgradeReactionSelect, IIfcModulusOfTranslationalSubgradeReactionSelect, IIfcModulusOfRotationalSubgradeReactionSelect, IIfcSimpleValue, IIfcMetricValueSelect, IIfcAppliedValueSelect, IBoolean {
    public readonly bool Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcBoolean; }

    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcBoolean; } }

    public bool GetData { get { return Value; } }

    /// <summary>
    /// Both bool values are valid.
    /// </summary>
    public static bool ValidData(IfcDatabase database, bool value) { return true; }

    /// <summary>
    /// AddCopyTo calls this constructor. Value is set by the chained constructor before
    /// AddToDatabase runs in the body.
    /// </summary>
    private IfcBoolean(IfcDatabase db, IfcId ifcId, bool value) : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }

    private IfcBoolean(IfcDatabase db, IfcId ifcId, bool value, uint contentHash) : base(db, ifcId, contentHash) { Value = value; }
    public static IfcBoolean Spawn(IfcDatabase db, bool value) {
      uint cHash = ImportIO.ContentHash(value);
      // The probe is built with a null database and the Null id and is never added, so only the
      // lookup uses it.
      var existing = db.ExistingIfcId(new IfcBoolean(null, NotIfc.IfcId.Null, value, cHash));
      if (existing != null) return (IfcBoolean)db.GetObject(existing.First());
      // The new id is one below db.MinIfcId(): a result of 0 gives -1.
      var newItem = new IfcBoolean(db, new IfcId(db.MinIfcId() - 1), value, cHash);
      newItem.AddToDatabase();
      return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() { return System.Linq.Enumerable.Empty<IfcId>(); }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) { new IfcBoolean(other, this.IfcId.IfcIdCopy(map), Value); }
    public override string ToString() { return "IFCBOOLEAN(" + Value.ToIfcString() + ")"; }
    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      if (item == null) return false;
      var other = item as IfcBoolean;
      if (other == null) return false;
      return Value == other.Value;
    }
    public override IEnumerable<IfcId> AddOnTo() { return System.Linq.Enumerable.Empty<IfcId>(); }

    /// <summary>
    /// Add-on maps play no part; the hash cached at construction is enough because the value has no
    /// references.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false) { return ContentHash; }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false) {
      return SameContent(item);
    }
  }
}
