/*
 * Represents a mass as one double shared within a database, so equal values resolve to one
 * registered object. Creation goes through Spawn, which hashes the value and looks for a match. It
 * returns the match, or else registers a fresh object with an id one below what MinIfcId returns.
 * AddCopyTo copies into another database through the registering constructor, with ids translated
 * through the caller's map. Comparison and hashing use only the value.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcMassMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcValue, IValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMassMeasure; }
    
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcMassMeasure; } }

    /// <summary>
    /// Exposes the stored value through the real-valued interface.
    /// </summary>
    public double GetData { get { return Value; } }


    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    private IfcMassMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    private IfcMassMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcMassMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      var exists = db.ExistingIfcId(new IfcMassMeasure(null, IfcId.Null,  value, hash));
      // A non-null result means an equal object is already stored; its first id is fetched and
      // cast back, so no duplicate is added.
      if (exists != null) {
        return (IfcMassMeasure) db.GetObject(exists.First());
      }
      var thisObject = new IfcMassMeasure(db, new IfcId( db.MinIfcId() - 1 ),  value, hash);
      thisObject.AddToDatabase();
      return thisObject;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy = new IfcMassMeasure(other, this.IfcId.IfcIdCopy(map),  Value);
    }
    
    public override string ToString() {
      return "IFCMASSMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var itemType = item as IfcMassMeasure;
      if (item != null && itemType != null) {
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
      // Ignores add-ons because this value has none, so the result is the content hash set at
      // construction.
      return ContentHash;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      return SameContent(item);
    }
  }
}
