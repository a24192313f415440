/*
 * Stores one power value as a double-valued record of an IfcDatabase. Spawn first checks whether
 * the database already holds a record of this class with an equal value and returns it if so.
 * Otherwise it creates a record under an id one below MinIfcId() and adds it. With no referenced
 * ids, the deep hash and deep equality use the content hash and SameContent.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3;

public sealed class IfcPowerMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
{
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcPowerMeasure; }
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPowerMeasure;

    public double GetData => Value;

    public static bool ValidData(IfcDatabase database, double value)
    {
        return true;
    }

    private IfcPowerMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    /// <summary>
    /// This constructor does not call AddToDatabase, which keeps the Spawn probe out of the
    /// database.
    /// </summary>
    private IfcPowerMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId, contentHash)
    {
        Value = value;
    }

    public static IfcPowerMeasure Spawn(IfcDatabase db, double value)
    {
        var hash = ImportIO.ContentHash(value);
        var existing = db.ExistingIfcId(new IfcPowerMeasure(null, IfcId.Null, value, hash));
        if (existing != null)
        {
            return (IfcPowerMeasure)db.GetObject(existing.First());
        }

        // For example, if MinIfcId() returns -12, the new record gets id -13.
        var newItem = new IfcPowerMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // The empty result means that walks over references never go further from this record.
        return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        new IfcPowerMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString()
    {
        return "IFCPOWERMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        // A record of another class with the same number, such as an IfcPressureMeasure holding 5,
        // is not equal because of this type test.
        if (item is IfcPowerMeasure other)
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
