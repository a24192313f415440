/*
 * Wraps a modulus-of-elasticity value as one double held once per IfcDatabase. Spawn computes the
 * content hash and builds an unregistered probe for the database lookup. It returns the existing
 * object on a match, or registers a new one with an id one below what MinIfcId returns. AddCopyTo
 * re-creates the value in another database through the constructor that hashes and registers. The
 * object references nothing, so deep hashing and equality need only its own value.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcModulusOfElasticityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcModulusOfElasticityMeasure; }
    
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcModulusOfElasticityMeasure; } }

    public double GetData { get { return Value; } }


    /// <summary>
    /// Places no limit on the double, so negative and zero moduli are accepted too.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    /// <summary>
    /// The chained constructor sets the fields first, so AddToDatabase runs on a fully built
    /// object.
    /// </summary>
    private IfcModulusOfElasticityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    private IfcModulusOfElasticityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcModulusOfElasticityMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      var exists = db.ExistingIfcId(new IfcModulusOfElasticityMeasure(null, IfcId.Null,  value, hash));
      if (exists != null) {
        // Takes the first of the reported ids and casts the stored object back to this sealed
        // type.
        return (IfcModulusOfElasticityMeasure) db.GetObject(exists.First());
      }
      var thisObject = new IfcModulusOfElasticityMeasure(db, new IfcId( db.MinIfcId() - 1 ),  value, hash);
      thisObject.AddToDatabase();
      return thisObject;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy = new IfcModulusOfElasticityMeasure(other, this.IfcId.IfcIdCopy(map),  Value);
    }
    
    public override string ToString() {
      return "IFCMODULUSOFELASTICITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var itemType = item as IfcModulusOfElasticityMeasure;
      if (item != null && itemType != null) {
        // Matches only another instance of this exact class with an equal double; a null item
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
      // The content hash already covers the whole state, since the value has no add-ons.
      return ContentHash;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
  }
}
