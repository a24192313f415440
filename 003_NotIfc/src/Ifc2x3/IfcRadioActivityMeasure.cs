/*
 * Wraps one radioactivity double as a record of an IfcDatabase that Spawn reuses per value. Spawn
 * probes with an unregistered instance and returns the first stored match. If there is no match,
 * it adds a new record under an id one below MinIfcId(). Since no other ids are referenced,
 * copying maps only the record's own id. Deep hashing and deep equality use the same data as the
 * shallow ones.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3;

public sealed class IfcRadioActivityMeasure : IfcBase, IIfcInline, IIfcDerivedMeasureValue, IReal
{
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcRadioActivityMeasure; }
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcRadioActivityMeasure;

    public double GetData => Value;

    public static bool ValidData(IfcDatabase database, double value)
    {
        // No range rule applies, so zero and negative values are accepted.
        return true;
    }

    private IfcRadioActivityMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    private IfcRadioActivityMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,
        contentHash)
    {
        Value = value;
    }

    /// <summary>
    /// Lookup comes before creation, so repeated calls with the same value return the stored record
    /// after the first one.
    /// </summary>
    public static IfcRadioActivityMeasure Spawn(IfcDatabase db, double value)
    {
        var hash = ImportIO.ContentHash(value);
        var existing = db.ExistingIfcId(new IfcRadioActivityMeasure(null, IfcId.Null, value, hash));
        if (existing != null)
        {
            return (IfcRadioActivityMeasure)db.GetObject(existing.First());
        }

        var newItem = new IfcRadioActivityMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // The three-argument constructor registers the copy in other under the id that map yields
        // for this record.
        new IfcRadioActivityMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString()
    {
        return "IFCRADIOACTIVITYMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcRadioActivityMeasure other)
        {
            // Values are compared exactly, with no tolerance: 1.0 and 1.0000001 are different.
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
