/*
 * Wraps a strictly positive length as a double-valued record that Spawn reuses per value within an
 * IfcDatabase. Spawn hashes the value and probes the database with an unregistered instance. It
 * returns the first match, or else registers a new instance under an id one below MinIfcId(). The
 * record holds no ids of other records, so copying remaps only its own id. Deep hashing and deep
 * equality reduce to the content hash and an exact value match.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3;

public sealed class IfcPositiveLengthMeasure : IfcBase, IIfcInline, IIfcHatchLineDistanceSelect, IIfcMeasureValue, IIfcSizeSelect, IReal
{
    public readonly double Value;

    public override IfcClassId ClassId() { return IfcClassId.IfcPositiveLengthMeasure; }
    public DefinedTypeEnum DefinedType => DefinedTypeEnum.IfcPositiveLengthMeasure;

    public double GetData => Value;

    public static bool ValidData(IfcDatabase database, double value)
    {
        // The check is strict: 0, negative numbers and NaN give false. Spawn does not call this
        // method, so the rule holds only where callers call it before spawning.
        return value > 0;
    }

    private IfcPositiveLengthMeasure(IfcDatabase db, IfcId ifcId, double value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    private IfcPositiveLengthMeasure(IfcDatabase db, IfcId ifcId, double value, uint contentHash) : base(db, ifcId,
        contentHash)
    {
        Value = value;
    }

    public static IfcPositiveLengthMeasure Spawn(IfcDatabase db, double value)
    {
        var hash = ImportIO.ContentHash(value);
        // The probe is built through the four-argument constructor with a null database and
        // IfcId.Null. It is never registered and serves only as the lookup key.
        var existing = db.ExistingIfcId(new IfcPositiveLengthMeasure(null, IfcId.Null, value, hash));
        if (existing != null)
        {
            return (IfcPositiveLengthMeasure)db.GetObject(existing.First());
        }

        var newItem = new IfcPositiveLengthMeasure(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        new IfcPositiveLengthMeasure(other, SharedExtensions.IfcIdCopy(IfcId, map), Value);
    }

    public override string ToString()
    {
        // Produces IFCPOSITIVELENGTHMEASURE(x), where x is the value as formatted by
        // ImportIO.ToIfcString.
        return "IFCPOSITIVELENGTHMEASURE(" + ImportIO.ToIfcString(Value) + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcPositiveLengthMeasure other)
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
