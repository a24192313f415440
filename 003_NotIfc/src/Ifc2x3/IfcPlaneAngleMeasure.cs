/*
 * Holds one plane-angle double as a record that Spawn reuses per value within an IfcDatabase.
 * Spawn looks for an equal record through a probe that has no database and uses IfcId.Null. It
 * creates and registers a record only when the lookup returns null. AddCopyTo copies a record into
 * another database by remapping its id. Hashing and equality depend only on the double, since no
 * other record is referenced.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3;

public sealed class IfcPlaneAngleMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IIfcOrientationSelect, IReal
{
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcPlaneAngleMeasure; }
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPlaneAngleMeasure;

    public double GetData => Value;

    public static bool ValidData(IfcDatabase database, double value)
    {
        return true;
    }

    /// <summary>
    /// This constructor hashes the value and registers the instance at once. AddCopyTo relies on
    /// that, because it discards the object it creates.
    /// </summary>
    private IfcPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    private IfcPlaneAngleMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,
        contentHash)
    {
        Value = value;
    }

    public static IfcPlaneAngleMeasure Spawn(IfcDatabase db, double value)
    {
        var hash = ImportIO.ContentHash(value);
        var existing = db.ExistingIfcId(new IfcPlaneAngleMeasure(null, IfcId.Null, value, hash));
        // A non-null result is read as holding at least one id. Only the first id is used, so any
        // further matches stay as they are.
        if (existing != null)
        {
            return (IfcPlaneAngleMeasure)db.GetObject(existing.First());
        }

        var newItem = new IfcPlaneAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        new IfcPlaneAngleMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString()
    {
        return "IFCPLANEANGLEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcPlaneAngleMeasure other)
        {
            // Comparison is exact ==. So 0.0 equals -0.0, and a NaN value never equals any value,
            // itself included.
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
