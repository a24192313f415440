/*
 * Stores one immutable double as a vapor permeability value, shared within an IfcDatabase through
 * Spawn. It references no other object, so a copy only remaps its own id. Hashing and equality
 * work on the number alone, and the add-on maps are ignored.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;
namespace NotIfc.Ifc4x3Add2 {
  public sealed class IfcVaporPermeabilityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IValue, IReal {
    public readonly double Value;
    public override IfcClassId ClassId() => IfcClassId.IfcVaporPermeabilityMeasure;
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcVaporPermeabilityMeasure;
    public double GetData => Value;
    /// <summary>
    /// Accepts every double, so no range is enforced for this measure.
    /// </summary>
    public static bool ValidData(IfcDatabase database, double value)
      => true;
    IfcVaporPermeabilityMeasure(IfcDatabase db, IfcId ifcId, double value)
      : this(db, ifcId, value, ImportIO.ContentHash(value)) { AddToDatabase(); }
    IfcVaporPermeabilityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) :
      base(db, ifcId, contentHash) { Value = value;  }
    public static IfcVaporPermeabilityMeasure Spawn(IfcDatabase db, double value) {
      var hash = ImportIO.ContentHash(value);
      // ExistingIfcId gives null when nothing matches. Otherwise the first id it yields is fetched
      // and cast back, so repeated Spawn calls with one value return the object already stored.
      var existing = db.ExistingIfcId(new IfcVaporPermeabilityMeasure(null, IfcId.Null, value, hash));
      if (existing != null)
        return (IfcVaporPermeabilityMeasure)db.GetObject(existing.First());
      var n = new IfcVaporPermeabilityMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);
      n.AddToDatabase();
      return n;
    }
    public override IEnumerable<IfcId> ReferencedIfcIds()
      => Enumerable.Empty<IfcId>();
    /// <summary>
    /// The three-argument constructor recomputes the hash and registers the copy in other; the id
    /// is mapped and the number is copied as is.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
      => new IfcVaporPermeabilityMeasure(other, SharedExtensions.IfcIdCopy(this.IfcId, map), Value);
    public override string ToString() => $"IFCVAPORPERMEABILITYMEASURE({ImportIO.ToIfcString(Value)})";
    public override bool SameData(IIfcBase item) => SameContent(item);
    public override bool SameContent(IIfcBase item)
      => item is IfcVaporPermeabilityMeasure i &&
		Value == i.Value;
    public override IEnumerable<IfcId> AddOnTo()
      => Enumerable.Empty<IfcId>();
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
      => ContentHash;
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
      => SameContent(item);
  }
}
