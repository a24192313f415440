/*
 * Stores one planar-force double as a record of an IfcDatabase that holds no ids of other records.
 * Spawn hashes the value and looks for a stored record with the same content. If it finds one it
 * returns it; otherwise it adds a new record under a fresh id. Because the record holds no ids of
 * other records, its deep hash and deep equality reduce to its content hash and a plain value
 * comparison.
 */
using Obtevia.MicroIfc;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3;

public sealed class IfcPlanarForceMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
{
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcPlanarForceMeasure; }
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPlanarForceMeasure;

    public double GetData => Value;

    public static bool ValidData(IfcDatabase database, double value)
    {
        // Every double passes, including zero, negative values and NaN.
        return true;
    }

    private IfcPlanarForceMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    /// <summary>
    /// This constructor only sets fields and does not register the instance. That lets Spawn use it
    /// both for a detached lookup probe and for the new record, which Spawn then adds exactly once.
    /// </summary>
    private IfcPlanarForceMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,
        contentHash)
    {
        Value = value;
    }

    public static IfcPlanarForceMeasure Spawn(IfcDatabase db, double value)
    {
        var hash = ImportIO.ContentHash(value);
        var existing = db.ExistingIfcId(new IfcPlanarForceMeasure(null, IfcId.Null, value, hash));
        if (existing != null)
        {
            return (IfcPlanarForceMeasure)db.GetObject(existing.First());
        }

        // The new id is one below what MinIfcId returns. For example, if MinIfcId returns -5, the
        // spawned record gets -6.
        var newItem = new IfcPlanarForceMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        new IfcPlanarForceMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString()
    {
        return "IFCPLANARFORCEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcPlanarForceMeasure other)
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
        return SameContent(item);
    }
}
