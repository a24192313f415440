/*
 * Holds a modulus of linear subgrade reaction as one double, stored once per distinct value in an
 * IfcDatabase. Spawn hashes the value and probes with a detached instance whose database and id
 * are null. It returns the first equal stored object, or else registers a new instance under an id
 * one below the current minimum. No other objects are referenced, so ReferencedIfcIds and AddOnTo
 * are empty. DeepHash and DeepEquals use just the content hash and SameContent.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcModulusOfLinearSubgradeReactionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfLinearSubgradeReactionMeasure; }
    
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcModulusOfLinearSubgradeReactionMeasure; } }

    public double GetData { get { return Value; } }


    /// <summary>
    /// Every double passes, so Spawn accepts any value it is given.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    /// <summary>
    /// Used by AddCopyTo; it hashes the value and registers the object in the given database.
    /// </summary>
    private IfcModulusOfLinearSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    private IfcModulusOfLinearSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcModulusOfLinearSubgradeReactionMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      var exists = db.ExistingIfcId(new IfcModulusOfLinearSubgradeReactionMeasure(null, IfcId.Null,  value, hash));
      if (exists != null) {
        return (IfcModulusOfLinearSubgradeReactionMeasure) db.GetObject(exists.First());
      }
      // If MinIfcId returns 0, the new object receives id -1, below every id already present.
      var thisObject = new IfcModulusOfLinearSubgradeReactionMeasure(db, new IfcId( db.MinIfcId() - 1 ),  value, hash);
      thisObject.AddToDatabase();
      return thisObject;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The id is translated through the caller's map by IfcIdCopy before the copy is registered
      // in the other database.
      var copy = new IfcModulusOfLinearSubgradeReactionMeasure(other, this.IfcId.IfcIdCopy(map),  Value);
    }
    
    public override string ToString() {
      return "IFCMODULUSOFLINEARSUBGRADEREACTIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var itemType = item as IfcModulusOfLinearSubgradeReactionMeasure;
      if (item != null && itemType != null) {
        // A NaN value never equals itself here, so two NaN objects do not compare equal.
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
    /// <summary>
    /// Deep equality ignores both add-on maps because the value carries nothing beyond its number.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
  }
}
