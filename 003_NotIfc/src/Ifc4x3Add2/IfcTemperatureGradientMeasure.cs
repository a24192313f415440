/*
 * Holds one double measure as an inline value and exposes it through the generic value interfaces
 * via DefinedType and GetData. Creation goes through Spawn, which hashes the number and asks the
 * database for an existing equal instance. It returns that instance, or else adds a new one with
 * the next lower id. AddCopyTo recreates the item in another database, mapping only its own id
 * because it references nothing. Equality, deep equality and deep hashing all reduce to the stored
 * double and its hash.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcTemperatureGradientMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IIfcValue, IIfcAppliedValueSelect, IIfcMetricValueSelect, IValue, IReal
  {
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcTemperatureGradientMeasure; }

    public DefinedTypeEnum DefinedType { get { return DefinedTypeEnum.IfcTemperatureGradientMeasure; } }

    public double GetData { get { return Value; } }

    public static bool ValidData(IfcDatabase database, double value) {
      // Any double is accepted, including negative values, infinities and NaN.
      return true;
    }

    private IfcTemperatureGradientMeasure(IfcDatabase db, IfcId ifcId, double value): this(db, ifcId, value, ImportIO.ContentHash(value)) {
      AddToDatabase();
    }

    private IfcTemperatureGradientMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash) {
      Value = value;
    }

    public static IfcTemperatureGradientMeasure Spawn(IfcDatabase db, double value) {
      uint contentHash = ImportIO.ContentHash(value);
      IEnumerable<IfcId> e = db.ExistingIfcId(new IfcTemperatureGradientMeasure(null, IfcId.Null, value, contentHash));
      // Only the first id returned is used; any further matches are ignored.
      if (e != null)
        return (IfcTemperatureGradientMeasure)db.GetObject(e.First());
      IfcTemperatureGradientMeasure item = new IfcTemperatureGradientMeasure(db, new IfcId(db.MinIfcId()-1), value, contentHash);
      item.AddToDatabase();
      return item;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds() {
      return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
      new IfcTemperatureGradientMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString() {
      return "IFCTEMPERATUREGRADIENTMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item) {
      return SameContent(item);
    }

    public override bool SameContent(IIfcBase item) {
      // Plain double comparison: 0.0 and -0.0 count as equal, while a NaN value never matches, not
      // even another NaN.
      return item != null && item is IfcTemperatureGradientMeasure v && Value == v.Value;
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
