/*
 * Represents a strictly positive plane angle as a double-valued record that Spawn reuses per value
 * within an IfcDatabase. Spawn hashes the value, asks the database for a record with equal
 * content, and returns the first hit. Only when there is no hit does it add a new record with an
 * id one below MinIfcId(). No other ids are referenced, so deep comparison is the same as
 * SameContent.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3;

public sealed class IfcPositivePlaneAngleMeasure : IfcBase, IIfcInline, IIfcMeasureValue, IReal
{
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcPositivePlaneAngleMeasure; }
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPositivePlaneAngleMeasure;

    public double GetData => Value;

    public static bool ValidData(IfcDatabase database, double value)
    {
        // The range is open at zero: 0.001 passes, while 0, -1 and NaN fail. Spawn does not run
        // this check.
        return value > 0;
    }

    private IfcPositivePlaneAngleMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    private IfcPositivePlaneAngleMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,
        contentHash)
    {
        Value = value;
    }

    /// <summary>
    /// Steps run in order: hash, probe lookup, then creation. A record is added to the database
    /// only on the last step.
    /// </summary>
    public static IfcPositivePlaneAngleMeasure Spawn(IfcDatabase db, double value)
    {
        var hash = ImportIO.ContentHash(value);
        var existing = db.ExistingIfcId(new IfcPositivePlaneAngleMeasure(null, IfcId.Null, value, hash));
        if (existing != null)
        {
            return (IfcPositivePlaneAngleMeasure)db.GetObject(existing.First());
        }

        var newItem = new IfcPositivePlaneAngleMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // Only the record's own id passes through map. Value is copied unchanged because it
        // references nothing.
        new IfcPositivePlaneAngleMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString()
    {
        return "IFCPOSITIVEPLANEANGLEMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcPositivePlaneAngleMeasure other)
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
        // addOns and callAsAddOn are ignored. The content hash already covers everything this
        // record holds.
        return ContentHash;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
        Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        return SameContent(item);
    }
}
