/*
 * Holds one pressure value as a double-valued record of an IfcDatabase. Spawn looks up an existing
 * record with the same content and returns the first id's object when one exists. Otherwise it
 * builds and registers a new record with an id one below MinIfcId(). With no references to other
 * records, deep hashing and deep equality reduce to the stored hash and an exact comparison of the
 * double.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3;

public sealed class IfcPressureMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
{
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcPressureMeasure; }
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPressureMeasure;

    public double GetData => Value;

    public static bool ValidData(IfcDatabase database, double value)
    {
        return true;
    }

    /// <summary>
    /// This constructor derives the hash from the value and registers immediately. It is the path
    /// AddCopyTo uses.
    /// </summary>
    private IfcPressureMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    private IfcPressureMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,
        contentHash)
    {
        Value = value;
    }

    public static IfcPressureMeasure Spawn(IfcDatabase db, double value)
    {
        var hash = ImportIO.ContentHash(value);
        // The probe has no database and a null id, so it is not stored anywhere.
        var existing = db.ExistingIfcId(new IfcPressureMeasure(null, IfcId.Null, value, hash));
        if (existing != null)
        {
            return (IfcPressureMeasure)db.GetObject(existing.First());
        }

        var newItem = new IfcPressureMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        new IfcPressureMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString()
    {
        // The output has the form IFCPRESSUREMEASURE(x), where x comes from ImportIO.ToIfcString.
        return "IFCPRESSUREMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcPressureMeasure other)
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
        // The addOns argument is unused, because this record has nothing attached to hash.
        return ContentHash;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
        Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        return SameContent(item);
    }
}
