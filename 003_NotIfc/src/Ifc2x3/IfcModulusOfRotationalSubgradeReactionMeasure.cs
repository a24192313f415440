/*
 * Represents a modulus of rotational subgrade reaction as one double that an IfcDatabase shares
 * between all users of the same number. Spawn hashes the value and asks the database whether an
 * equal object exists, returning that object if so. Otherwise it creates and registers a new one
 * whose id is one below what MinIfcId returns. The object holds no links to others, so its
 * reference and add-on lists stay empty. Deep hashing and comparison look only at the stored
 * value.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcModulusOfRotationalSubgradeReactionMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfRotationalSubgradeReactionMeasure; }
    
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcModulusOfRotationalSubgradeReactionMeasure; } }

    /// <summary>
    /// Returns the same double that Value holds, for callers that see the object as a real number.
    /// </summary>
    public double GetData { get { return Value; } }


    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    /// <summary>
    /// Chains to the hashing constructor, then adds itself to the database; this is the path copies
    /// take.
    /// </summary>
    private IfcModulusOfRotationalSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    private IfcModulusOfRotationalSubgradeReactionMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcModulusOfRotationalSubgradeReactionMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      // The probe is passed only to the lookup and is never added to any database.
      var exists = db.ExistingIfcId(new IfcModulusOfRotationalSubgradeReactionMeasure(null, IfcId.Null,  value, hash));
      if (exists != null) {
        return (IfcModulusOfRotationalSubgradeReactionMeasure) db.GetObject(exists.First());
      }
      var thisObject = new IfcModulusOfRotationalSubgradeReactionMeasure(db, new IfcId( db.MinIfcId() - 1 ),  value, hash);
      thisObject.AddToDatabase();
      // The returned object is already registered, so a later Spawn with the same value finds it.
      return thisObject;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy = new IfcModulusOfRotationalSubgradeReactionMeasure(other, this.IfcId.IfcIdCopy(map),  Value);
    }
    
    public override string ToString() {
      // Uses ImportIO.ToIfcString for the number, wrapped in the capitalised type name and
      // parentheses.
      return "IFCMODULUSOFROTATIONALSUBGRADEREACTIONMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var itemType = item as IfcModulusOfRotationalSubgradeReactionMeasure;
      if (item != null && itemType != null) {
        // Exact double comparison, so 1.0 and 1.0000001 count as different content.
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
      // DeepHash equals ContentHash, so it matches the hash Spawn computed for the same value.
      return ContentHash;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
  }
}
