/*
 * Represents a ratio of any sign as a double-valued record of an IfcDatabase. Spawn hashes the
 * value and returns the first stored record whose content matches. If there is none, it creates a
 * record with an id one below MinIfcId() and registers it. Because no other records are
 * referenced, deep hashing and deep equality reduce to the content hash and SameContent.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3;

public sealed class IfcRatioMeasure : IfcBase, IIfcInline, IIfcAppliedValueSelect, IIfcMeasureValue, IIfcSizeSelect, IReal
{
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcRatioMeasure; }
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcRatioMeasure;

    public double GetData => Value;

    public static bool ValidData(IfcDatabase database, double value)
    {
        // Unlike IfcPositiveRatioMeasure, this check also accepts zero and negative ratios.
        return true;
    }

    private IfcRatioMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    private IfcRatioMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
    {
        Value = value;
    }

    public static IfcRatioMeasure Spawn(IfcDatabase db, double value)
    {
        var hash = ImportIO.ContentHash(value);
        var existing = db.ExistingIfcId(new IfcRatioMeasure(null, IfcId.Null, value, hash));
        if (existing != null)
        {
            return (IfcRatioMeasure)db.GetObject(existing.First());
        }

        // For example, if MinIfcId() returns -1, the new id is -2.
        var newItem = new IfcRatioMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        new IfcRatioMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString()
    {
        return "IFCRATIOMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        // The type test keeps IfcPositiveRatioMeasure records holding the same number from
        // matching.
        if (item is IfcRatioMeasure other)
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
        return ContentHash;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
        Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        // Both add-on maps and callAsAddOn are ignored, and only the stored value decides the
        // result.
        return SameContent(item);
    }
}
