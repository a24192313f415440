/*
 * Stores one double rate measure as an inline value that is reused per database, reporting its
 * kind through DefinedType and its number through GetData. Spawn computes the content hash first,
 * so the same hash feeds both the lookup probe and the new instance. When no match exists, the new
 * item takes an id one below db.MinIfcId() and is then registered. Copies into another database
 * reuse the value and map the item's own id through the given map.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcTemperatureRateOfChangeMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
  {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcTemperatureRateOfChangeMeasure; }

    public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcTemperatureRateOfChangeMeasure; } }

    public double GetData { get { return Value; } }

    public static bool ValidData(IfcDatabase database, double value) {
      // No range restriction applies here; every double passes, unlike the 0 to 1 check on
      // IfcSpecularRoughness.
      return true;
    }

    private IfcTemperatureRateOfChangeMeasure(IfcDatabase db, IfcId ifcId, double value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }

    private IfcTemperatureRateOfChangeMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcTemperatureRateOfChangeMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = ImportIO.ContentHash(value);
      // The probe is built with a null database and IfcId.Null. It exists only to carry the value
      // and hash into ExistingIfcId.
      IEnumerable<IfcId> e = db.ExistingIfcId(new IfcTemperatureRateOfChangeMeasure(null, IfcId.Null, value, contentHash));
      if (e != null)
        return (IfcTemperatureRateOfChangeMeasure)db.GetObject(e.First());
      IfcTemperatureRateOfChangeMeasure item = new IfcTemperatureRateOfChangeMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
      item.AddToDatabase();
      return item;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      new IfcTemperatureRateOfChangeMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString() {
      // The output is the upper-case type keyword wrapping the value as formatted by
      // ImportIO.ToIfcString.
      return "IFCTEMPERATURERATEOFCHANGEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      return item != null && item is IfcTemperatureRateOfChangeMeasure v && Value == v.Value;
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
