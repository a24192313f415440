/*
 * Represents a text value that points at another record by IfcId instead of holding the string.
 * Spawn reuses records by that id: the content hash comes from the id, and SameContent compares
 * ids. DeepHash and DeepEquals instead resolve the id through Database.GetString and compare the
 * text. As a result, two records pointing at different string records with equal text are
 * deep-equal but do not share content. ReferencedIfcIds reports the pointed-to id.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia.MicroIfc;

namespace NotIfc.Ifc2x3;

public sealed class IfcPresentableText : IfcBase, IIfcInline
{
    public readonly IfcId Value;
    /// <summary>
    /// The string is looked up in the owning database on every read and is not cached.
    /// </summary>
    public string String => Database.GetString(Value);

    public override IfcClassId ClassId() { return IfcClassId.IfcPresentableText; }

    public static bool ValidData(IfcDatabase database, IfcId value)
    {
        return true;
    }

    private IfcPresentableText(IfcDatabase db, IfcId ifcId, IfcId value) : this(db, ifcId, value,
        ImportIO.ContentHash(value))
    {
        AddToDatabase();
    }

    private IfcPresentableText(IfcDatabase db, IfcId ifcId, IfcId value, uint contentHash) : base(db, ifcId,
        contentHash)
    {
        Value = value;
    }

    public static IfcPresentableText Spawn(IfcDatabase db, IfcId value)
    {
        var hash = ImportIO.ContentHash(value);
        var existing = db.ExistingIfcId(new IfcPresentableText(null, IfcId.Null, value, hash));
        if (existing != null)
        {
            return (IfcPresentableText)db.GetObject(existing.First());
        }

        var newItem = new IfcPresentableText(db, new IfcId(db.MinIfcId() - 1), value, hash);

        newItem.AddToDatabase();

        return newItem;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // Exposing Value here makes walks over references reach the string record.
        return new[] { Value };
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // The record's own id and the referenced id pass through the same map, so the copy in
        // other points at the mapped id of the string record.
        new IfcPresentableText(other, SharedExtensions.IfcIdCopy(IfcId, map), SharedExtensions.IfcIdCopy(Value, map));
    }

    public override string ToString()
    {
        // The output wraps whatever the referenced object's own ToString produces.
        var value = Database.GetObject(Value);
        return "IFCPRESENTABLETEXT(" + value.ToString() + ")";
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcPresentableText other)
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
        // This hash is built from the resolved text, not the id, so it can differ from the content
        // hash used for lookups.
        var str = String;
        return SharedExtensions.ContentHash(str);
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item,
        Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item is IfcPresentableText other)
        {
            return String == other.String;
        }

        return false;
    }
}
