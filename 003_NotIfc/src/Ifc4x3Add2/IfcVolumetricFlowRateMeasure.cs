/*
 * Represents a volumetric flow rate as one immutable double inside an IfcDatabase. Spawn first
 * looks for an equal instance and creates and registers a new one, under a fresh id below the
 * lowest, only when none is found. Copies into another database keep the number and remap the id.
 * Comparison and hashing, shallow or deep, depend on the value alone.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcVolumetricFlowRateMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcVolumetricFlowRateMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcVolumetricFlowRateMeasure;
    public double GetData => Value;
    public static bool ValidData(IfcDatabase database, double value)
      => true;
    /// <summary>
    /// AddToDatabase runs in the body, after the chained constructor has assigned Value and the
    /// content hash.
    /// </summary>
    IfcVolumetricFlowRateMeasure(IfcDatabase db, IfcId ifcId, double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
    IfcVolumetricFlowRateMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
      base(db, ifcId, contentHash) { Value = value;  }
    public static IfcVolumetricFlowRateMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      // The probe has a null database and IfcId.Null and is never registered; it only carries the
      // value and hash for the lookup.
      var existing = db.ExistingIfcId(new IfcVolumetricFlowRateMeasure(null, IfcId.Null, value, hash));
      if (existing != null)
        return (IfcVolumetricFlowRateMeasure)db.GetObject(existing.First());
      var n = new IfcVolumetricFlowRateMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
      n.AddToDatabase();
      return n;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => Enumerable.Empty<IfcId>();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcVolumetricFlowRateMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    public override string ToString() => $"IFCVOLUMETRICFLOWRATEMEASURE({ImportIO.ToIfcString(Value)})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    /// <summary>
    /// Another type fails the pattern and compares unequal, even another double measure with the
    /// same number.
    /// </summary>
    public override bool SameContent(IIfcBase item)
      => item is IfcVolumetricFlowRateMeasure i &&
		Value == i.Value;
    public override IEnumerable<IfcId> AddOnTo()
      => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => SameContent(item);
  }
}
