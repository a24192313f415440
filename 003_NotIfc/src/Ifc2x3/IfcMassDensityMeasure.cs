/*
 * Wraps one double as a mass-density value that an IfcDatabase keeps once per distinct number.
 * Spawn hashes the value, asks the database for a stored object with equal content and returns it
 * if there is one. Otherwise Spawn registers a new object under a fresh id. The value refers to no
 * other object, so the reference and add-on lists are empty. Deep hashing and deep equality come
 * down to the content hash and a plain value comparison.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcMassDensityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMassDensityMeasure; }
    
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcMassDensityMeasure; } }

    public double GetData { get { return Value; } }


    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    /// <summary>
    /// Computes the hash itself and registers the object straight away; AddCopyTo depends on this.
    /// </summary>
    private IfcMassDensityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    /// <summary>
    /// Builds the object without registering it, so Spawn can make a detached probe with a null
    /// database.
    /// </summary>
    private IfcMassDensityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcMassDensityMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      var exists = db.ExistingIfcId(new IfcMassDensityMeasure(null, IfcId.Null,  value, hash));
      if (exists != null) {
        return (IfcMassDensityMeasure) db.GetObject(exists.First());
      }
      // The new id is one below what MinIfcId returns, so a minimum of 3 gives the new object id
      // 2.
      var thisObject = new IfcMassDensityMeasure(db, new IfcId( db.MinIfcId() - 1 ),  value, hash);
      thisObject.AddToDatabase();
      return thisObject;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy = new IfcMassDensityMeasure(other, this.IfcId.IfcIdCopy(map),  Value);
    }
    
    public override string ToString() {
      return "IFCMASSDENSITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var itemType = item as IfcMassDensityMeasure;
      if (item != null && itemType != null) {
        // Uses plain double equality, so NaN never matches NaN, while 0.0 and -0.0 match.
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
      return SameContent(item);
    }
  }
}
