/*
 * Holds one double as a mass-flow-rate value that a database stores only once per distinct number.
 * Spawn hashes the number and asks the database for an object with equal content, returning it if
 * found. If none is found, Spawn builds and registers a new one. Because the value refers to
 * nothing, ReferencedIfcIds and AddOnTo yield nothing. DeepHash returns the stored content hash,
 * and DeepEquals falls back to SameContent.
 */
using System.Linq;
using System.Collections.Generic;

namespace NotIfc.Ifc2x3 {
  public sealed class IfcMassFlowRateMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IValue, IReal {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcMassFlowRateMeasure; }
    
    public Obtevia.MicroIfc.DefinedTypeEnum DefinedType { get { return Obtevia.MicroIfc.DefinedTypeEnum.IfcMassFlowRateMeasure; } }

    public double GetData { get { return Value; } }


    /// <summary>
    /// Accepts every double, including NaN and infinities.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value) {
      return true;
    }

    private IfcMassFlowRateMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }
    private IfcMassFlowRateMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcMassFlowRateMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      // The probe has a null database and a null id and is never registered; it exists only so the
      // lookup can compare hash and content.
      var exists = db.ExistingIfcId(new IfcMassFlowRateMeasure(null, IfcId.Null,  value, hash));
      if (exists != null) {
        return (IfcMassFlowRateMeasure) db.GetObject(exists.First());
      }
      var thisObject = new IfcMassFlowRateMeasure(db, new IfcId( db.MinIfcId() - 1 ),  value, hash);
      thisObject.AddToDatabase();
      return thisObject;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      // The three-argument constructor adds the copy to the other database under the id that
      // IfcIdCopy derives from the map.
      var copy = new IfcMassFlowRateMeasure(other, this.IfcId.IfcIdCopy(map),  Value);
    }
    
    public override string ToString() {
      return "IFCMASSFLOWRATEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      var itemType = item as IfcMassFlowRateMeasure;
      // The cast yields null for a null item or for any other class, and both cases return false.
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
      return SameContent(item);
    }
  }
}
