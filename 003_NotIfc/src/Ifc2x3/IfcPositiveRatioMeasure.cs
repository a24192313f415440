/*
 * Keeps a strictly positive ratio as a double-valued record within an IfcDatabase. Spawn reuses a
 * stored record with equal content when the database reports one. Otherwise it creates a record
 * with an id one below MinIfcId() and registers it explicitly. Copying to another database
 * registers the copy through the three-argument constructor. Hashes and equality depend only on
 * the value.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3;

public sealed class IfcPositiveRatioMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcSizeSelect, IReal
{
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcPositiveRatioMeasure; }
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPositiveRatioMeasure;

    public double GetData => Value;

    public static bool ValidData(IfcDatabase database, double value)
    {
        // Strictly positive: 0.5 passes, while 0 and negative values fail. Spawn does not consult
        // this method.
        return value > 0;
    }

    private IfcPositiveRatioMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    /// <summary>
    /// This constructor assigns Value without registering, so callers must call AddToDatabase
    /// themselves when the instance is meant to be stored.
    /// </summary>
    private IfcPositiveRatioMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,
        contentHash)
    {
        Value = value;
    }

    public static IfcPositiveRatioMeasure Spawn(IfcDatabase db, double value)
    {
        var hash = ImportIO.ContentHash(value);
        var existing = db.ExistingIfcId(new IfcPositiveRatioMeasure(null, IfcId.Null, value, hash));
        if (existing != null)
        {
            return (IfcPositiveRatioMeasure)db.GetObject(existing.First());
        }

        var newItem = new IfcPositiveRatioMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // The created object is not kept here, because the three-argument constructor has already
        // added it to other.
        new IfcPositiveRatioMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString()
    {
        return "IFCPOSITIVERATIOMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcPositiveRatioMeasure other)
        {
            return Value == other.Value;
        }

        return false;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        // This is the same as the content hash, because the record has no referenced ids that
        // could contribute.
        return ContentHash;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
        Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        return SameContent(item);
    }
}
