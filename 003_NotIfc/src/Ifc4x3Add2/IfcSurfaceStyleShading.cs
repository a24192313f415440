/*
 * Models a surface shading style with an optional surface colour reference and a transparency
 * value, and serves as the base of the rendering style. The rendering style passes its own content
 * hash through the protected constructor. Objects are created by the public constructor, which
 * registers them with the database, or by Spawn, which first looks for an object with equal
 * content and reuses the one with the lowest id. Parsing, text output, copying, equality and
 * hashing all handle the two attributes in the same order.
 */
using System.Collections.Generic;
using Obtevia;
using Type = Obtevia.Messages.Type;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{

public class IfcSurfaceStyleShading : IfcPresentationItem , IIfcSurfaceStyleElementSelect
{

    public override IfcClassId ClassId() => IfcClassId.IfcSurfaceStyleShading;

    public readonly Entry<IfcId> SurfaceColour;
    public readonly Entry<double> Transparency;

    /// <summary>
    /// Registers the object after construction. Subclasses chain to the protected constructor
    /// instead, so they register only once, themselves.
    /// </summary>
    public IfcSurfaceStyleShading(IfcDatabase database, IfcId id, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2) : this(database, id, surfaceColour_1, transparency_2, ComputeContentHash(surfaceColour_1, transparency_2))
    {
        this.AddToDatabase();
    }

    /// <summary>
    /// Stores the fields and forwards the hash without registering. Spawn uses it for its probe,
    /// and subclasses use it to supply their own hash.
    /// </summary>
    protected IfcSurfaceStyleShading(IfcDatabase database, IfcId id, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2, uint contentHash) : base(database, id, contentHash)
    {
        this.SurfaceColour = surfaceColour_1;
        this.Transparency = transparency_2;
    }

    public static IfcSurfaceStyleShading Spawn(IfcDatabase db, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2)
    {
        uint contentHash = ComputeContentHash(surfaceColour_1, transparency_2);

        // The probe has no database and IfcId.Null; it only carries the content and hash used for
        // the lookup.
        var sameContent = db.ExistingIfcId(new IfcSurfaceStyleShading(null,IfcId.Null, surfaceColour_1, transparency_2, contentHash));
        if (sameContent != null)
            return (IfcSurfaceStyleShading)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));
        var newObject = new IfcSurfaceStyleShading(db, new IfcId(db.MaxIfcId()+1), surfaceColour_1, transparency_2, contentHash);
        newObject.AddToDatabase();
        return newObject;
    }

    public new static (bool, IfcBase) TrySurfaceStyleShadingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
        bool allParsed = true;

        string s;
        // A missing position reads as "$", so an empty list yields two null-like entries.
        s = 0 < data.Count ? data[0] : "$";
        Entry<IfcId> surfaceColour_1;
        if (!ImportIO.TryFromIfcString(s, out surfaceColour_1))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleShading " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            surfaceColour_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 1 < data.Count ? data[1] : "$";
        Entry<double> transparency_2;
        if (!ImportIO.TryFromIfcString(s, out transparency_2))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleShading " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
            transparency_2 = new Entry<double>(DataEntry.Null, 0);
        }

        // Built with the public constructor, so the object is registered even after a parse
        // failure.
        return (allParsed, new IfcSurfaceStyleShading(database, id, surfaceColour_1, transparency_2));
    }

    public override string ToString()
        => ImportIO.ToIfcString(IfcId) + "= IFCSURFACESTYLESHADING("
            + ImportIO.ToIfcString(SurfaceColour) + ","
            + ImportIO.ToIfcString(Transparency) + ");";

    /// <summary>
    /// Only the surface colour can be a reference, and it is yielded only when present and not
    /// IfcId.Null.
    /// </summary>
    public override IEnumerable<IfcId>  ReferencedIfcIds()
    {
        if (SurfaceColour.Data == DataEntry.Value)
        {
            var id = SurfaceColour.Value;
            if (!id.IsNull)
            yield return SurfaceColour.Value;
        }
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var newId = IfcId.IfcIdCopy(map);
        var surfaceColour_1 = SurfaceColour.IfcIdCopy(map);

        // Transparency is a value, so it is copied untranslated; the public constructor registers
        // the copy in the other database.
        new IfcSurfaceStyleShading(other, newId, surfaceColour_1, Transparency);
    }

    public override bool SameData(IIfcBase item) => this.SameContent(item);

    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcSurfaceStyleShading typedItem)
        {
            // The type pattern also matches the rendering subclass, so the ClassId check keeps a
            // rendering with the same colour and transparency from counting as equal.
            return typedItem.ClassId() == (IfcClassId.IfcSurfaceStyleShading)
                && SurfaceColour == typedItem.SurfaceColour
                && Transparency == typedItem.Transparency;
        }
        return false;
    }

    static uint ComputeContentHash(Entry<IfcId> surfaceColour_1, Entry<double> transparency_2)
    {
        var c = new Crc32();
        // The colour comes first, then the transparency.
        c.Add(surfaceColour_1);c.Add(transparency_2);
        return c.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
        // ADDTO is not (properly) supported by NotIFC.

        // return empty
        return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc32 = new Crc32();
        // The colour goes through AddDeepHash; transparency is added directly; then the add-on
        // list for this id is hashed.
        crc32.AddDeepHash(Database, SurfaceColour, addOns);crc32.Add(Transparency);
                {
            var input = addOns is not null && addOns.TryGetValue(IfcId, out var value) ? value : null;
            crc32.Add(Database.DeepHashExpressSet(input, addOns, true));
        }
        return crc32.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item is null)
            return false;
        if (item is not IfcSurfaceStyleShading typedItem)
            return false;
        // Same reason as in SameContent: this rejects rendering objects that pass the type
        // pattern.
        if (typedItem.ClassId() != IfcClassId.IfcSurfaceStyleShading)
            return false;
        if (!Database.DeepEquals(SurfaceColour, thisAddOns, typedItem.Database, typedItem.SurfaceColour, itemAddOns)) return false;
        if (Transparency != typedItem.Transparency) return false;
        {
            var thisList = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var thisValue) ? thisValue : null;
            var itemList = itemAddOns is not null && itemAddOns.TryGetValue(typedItem.IfcId, out var itemValue) ? itemValue : null;
            if (!Database.DeepEqualsExpressSet(thisList, thisAddOns, typedItem.Database, itemList, itemAddOns, true))
                return false;
        }
        return true;
    }
}

}
