/*
 * Keeps a mass-per-length value as one double, interned per IfcDatabase. Spawn is the only public
 * way in. It hashes the value, reuses the first equal object the database reports, and otherwise
 * registers a new instance with an id one below the current minimum. The value holds no
 * references, so the reference and add-on queries return empty sequences. Deep hash and deep
 * equality need only the value's own hash and content.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcMassPerLengthMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMassPerLengthMeasure; }
    
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcMassPerLengthMeasure; } }

    public double GetData { get { return Value; } }


    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    /// <summary>
    /// Registers the object at the end, after the chained constructor has set the id, hash and
    /// value.
    /// </summary>
    private IfcMassPerLengthMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    private IfcMassPerLengthMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcMassPerLengthMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      var exists = db.ExistingIfcId(new IfcMassPerLengthMeasure(null, IfcId.Null,  value, hash));
      if (exists != null) {
        return (IfcMassPerLengthMeasure) db.GetObject(exists.First());
      }
      // The id is derived from the database's minimum, so if MinIfcId returns -7 the new object
      // gets -8.
      var thisObject = new IfcMassPerLengthMeasure(db, new IfcId( db.MinIfcId() - 1 ),  value, hash);
      thisObject.AddToDatabase();
      return thisObject;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      var copy = new IfcMassPerLengthMeasure(other, this.IfcId.IfcIdCopy(map),  Value);
    }
    
    public override string ToString() {
      // Writes the type name in capitals, followed by the formatted value in parentheses.
      return "IFCMASSPERLENGTHMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var itemType = item as IfcMassPerLengthMeasure;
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
      return ContentHash;
    }
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
      // Ignores both add-on maps and callAsAddOn, and compares only the value.
      return SameContent(item);
    }
  }
}
