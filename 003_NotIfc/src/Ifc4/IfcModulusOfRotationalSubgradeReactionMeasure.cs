/*
 * Holds one double as an immutable database object that is looked up and compared by that value
 * alone. Spawn hashes the value and probes the database with an unregistered instance. It then
 * returns the first match, or registers a new object under an id one below the current minimum.
 * The copy methods carry the value into another database, either directly under a mapped id or
 * deduplicated through Spawn, and record how the ids correspond. Hashing and equality ignore the
 * add-on maps, because the object refers to nothing else.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
  public sealed class IfcModulusOfRotationalSubgradeReactionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcModulusOfRotationalSubgradeReactionSelect, IReal
  {
    public readonly Double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfRotationalSubgradeReactionMeasure; }
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType => Obtevia.MicroIfc.DefinedTypeEnum.IfcModulusOfRotationalSubgradeReactionMeasure;
    public Double GetData => Value;
    /// <summary>
    /// Accepts every double, NaN and infinities included. `new` hides the base member of the same
    /// name.
    /// </summary>
    public static new Boolean ValidData(IfcDatabase database, Double value)
    {
      return true;
    }
    /// <summary>
    /// The chained constructor runs first and assigns Value, so the object is complete before
    /// AddToDatabase registers it.
    /// </summary>
    internal IfcModulusOfRotationalSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, Double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value))
    {
      AddToDatabase();
    }
    IfcModulusOfRotationalSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, Double value, UInt32 contentHash)
      : base(db, ifcId, contentHash)
    {
      Value = value;
    }
    public static IfcModulusOfRotationalSubgradeReactionMeasure Spawn(IfcDatabase db, Double value)
    {
      var contentHash = ImportIO.ContentHash(value);
      // The probe has no database and a null id. It exists only so that ExistingIfcId can match on
      // hash and content.
      var existing = db.ExistingIfcId(new IfcModulusOfRotationalSubgradeReactionMeasure(null, IfcId.Null, value, contentHash));
      if (existing != null)
        return (IfcModulusOfRotationalSubgradeReactionMeasure)db.GetObject(existing.First());
      // Spawned ids count downward: if MinIfcId returns -3, this object gets -4.
      var ifc = new IfcModulusOfRotationalSubgradeReactionMeasure(db, new IfcId(db.MinIfcId() - 1), value, contentHash);
      ifc.AddToDatabase();
      return ifc;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
      new IfcModulusOfRotationalSubgradeReactionMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    }
    /// <summary>
    /// The ContainsKey check makes repeat calls harmless, since Dictionary.Add would throw on a key
    /// that is already mapped.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
      if (!map.ContainsKey(this.IfcId))
      {
        var copy = IfcModulusOfRotationalSubgradeReactionMeasure.Spawn(target, Value);
        map.Add(this.IfcId, copy.IfcId);
      }
    }
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

    public override String ToString()
    {
      return "IFCMODULUSOFROTATIONALSUBGRADEREACTIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }
    public override Boolean SameData(IIfcBase item)
    {
      return SameContent(item);
    }
    public override Boolean SameContent(IIfcBase item)
    {
      if ((item != null) && (item is IfcModulusOfRotationalSubgradeReactionMeasure x))
         return Value == x.Value;
      return false;
    }
    public override IEnumerable<IfcId> AddOnTo()
    {
      return Enumerable.Empty<IfcId>();
    }
    public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
    {
      return this.ContentHash;
    }
    public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
    {
      return this.SameContent(item);
    }
  }
}
