/*
 * Stores a modulus of subgrade reaction as one double that an IfcDatabase keeps once per distinct
 * value. Spawn hashes the value, probes the database with an unregistered instance and reuses the
 * first matching object. If there is no match, it registers a new object with the next lower id.
 * AddCopyTo carries the value into another database under an id mapped by IfcIdCopy. With no
 * references or add-ons, deep hashing returns the content hash and deep equality is the value
 * comparison.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcModulusOfSubgradeReactionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfSubgradeReactionMeasure; }
    
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcModulusOfSubgradeReactionMeasure; } }

    public double GetData { get { return Value; } }


    /// <summary>
    /// Always returns true; any double counts as valid data for this type.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    private IfcModulusOfSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    /// <summary>
    /// The hash is passed in so Spawn can reuse the one it already computed, and registration is
    /// left to the caller.
    /// </summary>
    private IfcModulusOfSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcModulusOfSubgradeReactionMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      var exists = db.ExistingIfcId(new IfcModulusOfSubgradeReactionMeasure(null, IfcId.Null,  value, hash));
      if (exists != null) {
        return (IfcModulusOfSubgradeReactionMeasure) db.GetObject(exists.First());
      }
      // The new id is MinIfcId minus one, so with a minimum of -2 the object gets -3.
      var thisObject = new IfcModulusOfSubgradeReactionMeasure(db, new IfcId( db.MinIfcId() - 1 ),  value, hash);
      thisObject.AddToDatabase();
      return thisObject;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy = new IfcModulusOfSubgradeReactionMeasure(other, this.IfcId.IfcIdCopy(map),  Value);
    }
    
    public override string ToString() {
      return "IFCMODULUSOFSUBGRADEREACTIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var itemType = item as IfcModulusOfSubgradeReactionMeasure;
      if (item != null && itemType != null) {
        // Compares only Value, and only when the item is this exact class; null or another class
        // gives false.
        return 
          Value == itemType.Value;
      } else {
        return false;
      }
    }

    public override IEnumerable<IfcId> AddOnTo() {
      return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
      return ContentHash;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      // Both add-on maps and the callAsAddOn flag are unused, since this type has nothing
      // attached.
      return SameContent(item);
    }
  }
}
