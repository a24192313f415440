/*
 * Models a surface rendering style that extends the shading style with six select-typed references
 * and a reflectance method, all held in read-only Entry fields. Objects reach a database in one of
 * two ways: the public constructor, used by the text importer and by copying, or Spawn, which
 * reuses an existing object with equal content. A CRC32 content hash over the nine attributes is
 * passed down the constructor chain to the base class. The database uses that hash to find
 * candidates for reuse. Parsing, ToString, SameContent and both hashes walk the attributes in the
 * same fixed order; DeepHash and DeepEquals go through the database instead of comparing raw ids.
 */
using System.Collections.Generic;
using Obtevia;
using Type = Obtevia.Messages.Type;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{

/// <summary>
/// Sealed, so a type pattern alone identifies this class in SameContent and DeepEquals; the base
/// class needs an extra ClassId check for the same purpose.
/// </summary>
public sealed class IfcSurfaceStyleRendering : IfcSurfaceStyleShading
{

    public override IfcClassId ClassId() => IfcClassId.IfcSurfaceStyleRendering;

    /// <summary>
    /// Each select-typed attribute holds an IfcId only when its Data state is DataEntry.Value.
    /// ReferencedIfcIds, AddCopyTo, DeepHash and DeepEquals treat these fields as references into
    /// the database.
    /// </summary>
    public readonly Entry<IfcId> DiffuseColour;
    public readonly Entry<IfcId> TransmissionColour;
    public readonly Entry<IfcId> DiffuseTransmissionColour;
    public readonly Entry<IfcId> ReflectionColour;
    public readonly Entry<IfcId> SpecularColour;
    public readonly Entry<IfcId> SpecularHighlight;
    /// <summary>
    /// An enum entry, not a reference, so AddCopyTo copies it unchanged, and the hashes add it as a
    /// state byte plus an optional value byte.
    /// </summary>
    public readonly Entry<IfcReflectanceMethodEnum> ReflectanceMethod;

    /// <summary>
    /// Computes the content hash, chains to the private constructor and then registers the object.
    /// The private constructor calls the protected base constructor, not the base's public one, so
    /// AddToDatabase runs exactly once per object.
    /// </summary>
    public IfcSurfaceStyleRendering(IfcDatabase database, IfcId id, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2, Entry<IfcId> diffuseColour_3, Entry<IfcId> transmissionColour_4, Entry<IfcId> diffuseTransmissionColour_5, Entry<IfcId> reflectionColour_6, Entry<IfcId> specularColour_7, Entry<IfcId> specularHighlight_8, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9) : this(database, id, surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9, ComputeContentHash(surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9))
    {
        this.AddToDatabase();
    }

    /// <summary>
    /// Only stores fields and passes the hash upward, without registering. This lets Spawn build a
    /// lookup probe with a null database and IfcId.Null.
    /// </summary>
    private IfcSurfaceStyleRendering(IfcDatabase database, IfcId id, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2, Entry<IfcId> diffuseColour_3, Entry<IfcId> transmissionColour_4, Entry<IfcId> diffuseTransmissionColour_5, Entry<IfcId> reflectionColour_6, Entry<IfcId> specularColour_7, Entry<IfcId> specularHighlight_8, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9, uint contentHash) : base(database, id, surfaceColour_1, transparency_2, contentHash)
    {
        this.DiffuseColour = diffuseColour_3;
        this.TransmissionColour = transmissionColour_4;
        this.DiffuseTransmissionColour = diffuseTransmissionColour_5;
        this.ReflectionColour = reflectionColour_6;
        this.SpecularColour = specularColour_7;
        this.SpecularHighlight = specularHighlight_8;
        this.ReflectanceMethod = reflectanceMethod_9;
    }

    public static IfcSurfaceStyleRendering Spawn(IfcDatabase db, Entry<IfcId> surfaceColour_1, Entry<double> transparency_2, Entry<IfcId> diffuseColour_3, Entry<IfcId> transmissionColour_4, Entry<IfcId> diffuseTransmissionColour_5, Entry<IfcId> reflectionColour_6, Entry<IfcId> specularColour_7, Entry<IfcId> specularHighlight_8, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9)
    {
        // The hash is computed once and shared by the probe and any new object, so both carry the
        // same value.
        uint contentHash = ComputeContentHash(surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9);

        var sameContent = db.ExistingIfcId(new IfcSurfaceStyleRendering(null,IfcId.Null, surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9, contentHash));
        // ExistingIfcId returns null when no stored object matches the probe, so this branch is
        // taken only on a content match.
        if (sameContent != null)
            return (IfcSurfaceStyleRendering)db.GetObject(new IfcId(sameContent.Select(x => x.Id).Min()));
        // The new id is one past the current maximum; for example, a maximum of 40 gives 41.
        var newObject = new IfcSurfaceStyleRendering(db, new IfcId(db.MaxIfcId()+1), surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9, contentHash);
        newObject.AddToDatabase();
        return newObject;
    }

    /// <summary>
    /// Parses the nine positional attribute strings of one record in order. A failed attribute is
    /// logged, replaced by a null entry and marked in allParsed, and parsing carries on with the
    /// next position.
    /// </summary>
    public new static (bool, IfcBase) TrySurfaceStyleRenderingFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
        bool allParsed = true;

        string s;
        // A missing position is read as "$", so a short list yields null-like entries instead of
        // an index error; with two items, positions 2 to 8 all read "$".
        s = 0 < data.Count ? data[0] : "$";
        Entry<IfcId> surfaceColour_1;
        // The surface colour is parsed as a plain id entry, while the six select attributes below
        // are parsed with the database passed in.
        if (!ImportIO.TryFromIfcString(s, out surfaceColour_1))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
            // The fallback keeps the constructor call valid; the failure is reported only through
            // allParsed and the message.
            surfaceColour_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 1 < data.Count ? data[1] : "$";
        Entry<double> transparency_2;
        if (!ImportIO.TryFromIfcString(s, out transparency_2))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + s);
            transparency_2 = new Entry<double>(DataEntry.Null, 0);
        }
        s = 2 < data.Count ? data[2] : "$";
        Entry<IfcId> diffuseColour_3;
        if (!ImportIO.TrySelectFromIfcString(s, database, out diffuseColour_3))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
            diffuseColour_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 3 < data.Count ? data[3] : "$";
        Entry<IfcId> transmissionColour_4;
        if (!ImportIO.TrySelectFromIfcString(s, database, out transmissionColour_4))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
            transmissionColour_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 4 < data.Count ? data[4] : "$";
        Entry<IfcId> diffuseTransmissionColour_5;
        if (!ImportIO.TrySelectFromIfcString(s, database, out diffuseTransmissionColour_5))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
            diffuseTransmissionColour_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 5 < data.Count ? data[5] : "$";
        Entry<IfcId> reflectionColour_6;
        if (!ImportIO.TrySelectFromIfcString(s, database, out reflectionColour_6))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
            reflectionColour_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 6 < data.Count ? data[6] : "$";
        Entry<IfcId> specularColour_7;
        if (!ImportIO.TrySelectFromIfcString(s, database, out specularColour_7))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
            specularColour_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 7 < data.Count ? data[7] : "$";
        Entry<IfcId> specularHighlight_8;
        if (!ImportIO.TrySelectFromIfcString(s, database, out specularHighlight_8))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
            specularHighlight_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 8 < data.Count ? data[8] : "$";
        Entry<IfcReflectanceMethodEnum> reflectanceMethod_9;
        if (!ImportIO.TryFromIfcString(s, out reflectanceMethod_9))
        {
            allParsed = false;
            Messages.Handle(Type.Error, "IfcSurfaceStyleRendering " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcReflectanceMethodEnum> from " + s);
            // An enum that fails to parse falls back to the enum's NULL member in a null-state
            // entry.
            reflectanceMethod_9 = new Entry<IfcReflectanceMethodEnum>(DataEntry.Null, IfcReflectanceMethodEnum.NULL);
        }

        // Goes through the public constructor, so the object is added to the database even when
        // allParsed is false.
        return (allParsed, new IfcSurfaceStyleRendering(database, id, surfaceColour_1, transparency_2, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, reflectanceMethod_9));
    }

    /// <summary>
    /// Writes the attributes in the same order the parser reads them; select attributes are written
    /// through SelectToIfcString with this object's database.
    /// </summary>
    public override string ToString()
        => ImportIO.ToIfcString(IfcId) + "= IFCSURFACESTYLERENDERING("
            + ImportIO.ToIfcString(SurfaceColour) + ","
            + ImportIO.ToIfcString(Transparency) + ","
            + ImportIO.SelectToIfcString(DiffuseColour, Database) + ","
            + ImportIO.SelectToIfcString(TransmissionColour, Database) + ","
            + ImportIO.SelectToIfcString(DiffuseTransmissionColour, Database) + ","
            + ImportIO.SelectToIfcString(ReflectionColour, Database) + ","
            + ImportIO.SelectToIfcString(SpecularColour, Database) + ","
            + ImportIO.SelectToIfcString(SpecularHighlight, Database) + ","
            + ImportIO.ToIfcString(ReflectanceMethod) + ");";

    /// <summary>
    /// Yields the base class's references first, then each select attribute. Transparency and
    /// ReflectanceMethod are values and are never yielded.
    /// </summary>
    public override IEnumerable<IfcId>  ReferencedIfcIds()
    {
        foreach (var x in base.ReferencedIfcIds())
            yield return x;
        IfcId id;
        // Both checks are needed: the entry must hold a value, and that value must not be
        // IfcId.Null.
        if (DiffuseColour.Data == DataEntry.Value)
        {
            id = DiffuseColour.Value;
            if (!id.IsNull)
                yield return DiffuseColour.Value;
        }
        if (TransmissionColour.Data == DataEntry.Value)
        {
            id = TransmissionColour.Value;
            if (!id.IsNull)
                yield return TransmissionColour.Value;
        }
        if (DiffuseTransmissionColour.Data == DataEntry.Value)
        {
            id = DiffuseTransmissionColour.Value;
            if (!id.IsNull)
                yield return DiffuseTransmissionColour.Value;
        }
        if (ReflectionColour.Data == DataEntry.Value)
        {
            id = ReflectionColour.Value;
            if (!id.IsNull)
                yield return ReflectionColour.Value;
        }
        if (SpecularColour.Data == DataEntry.Value)
        {
            id = SpecularColour.Value;
            if (!id.IsNull)
                yield return SpecularColour.Value;
        }
        if (SpecularHighlight.Data == DataEntry.Value)
        {
            id = SpecularHighlight.Value;
            if (!id.IsNull)
                yield return SpecularHighlight.Value;
        }
    }

    /// <summary>
    /// Rebuilds this object in another database, with its own id and every reference translated
    /// through the map. Transparency and ReflectanceMethod are copied as they are. The public
    /// constructor registers the copy in the other database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var newId = IfcId.IfcIdCopy(map);
        var surfaceColour_1 = SurfaceColour.IfcIdCopy(map);
        var diffuseColour_3 = DiffuseColour.IfcIdCopy(map);
        var transmissionColour_4 = TransmissionColour.IfcIdCopy(map);
        var diffuseTransmissionColour_5 = DiffuseTransmissionColour.IfcIdCopy(map);
        var reflectionColour_6 = ReflectionColour.IfcIdCopy(map);
        var specularColour_7 = SpecularColour.IfcIdCopy(map);
        var specularHighlight_8 = SpecularHighlight.IfcIdCopy(map);

        new IfcSurfaceStyleRendering(other, newId, surfaceColour_1, Transparency, diffuseColour_3, transmissionColour_4, diffuseTransmissionColour_5, reflectionColour_6, specularColour_7, specularHighlight_8, ReflectanceMethod);
    }

    /// <summary>
    /// Data equality is defined as content equality for this class.
    /// </summary>
    public override bool SameData(IIfcBase item) => this.SameContent(item);

    public override bool SameContent(IIfcBase item)
    {
        // Compares all nine attributes with ==, the two inherited ones included, so a match
        // requires every attribute to agree.
        if (item is IfcSurfaceStyleRendering typedItem)
        {
            return SurfaceColour == typedItem.SurfaceColour
                && Transparency == typedItem.Transparency
                && DiffuseColour == typedItem.DiffuseColour
                && TransmissionColour == typedItem.TransmissionColour
                && DiffuseTransmissionColour == typedItem.DiffuseTransmissionColour
                && ReflectionColour == typedItem.ReflectionColour
                && SpecularColour == typedItem.SpecularColour
                && SpecularHighlight == typedItem.SpecularHighlight
                && ReflectanceMethod == typedItem.ReflectanceMethod;
        }
        return false;
    }

    /// <summary>
    /// Adds the attributes in parameter order, so swapping two attributes changes the hash. The
    /// enum contributes its state byte, plus its value byte only when a value is present, so two
    /// null-state entries hash alike whatever value they store.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> surfaceColour_1, Entry<double> transparency_2, Entry<IfcId> diffuseColour_3, Entry<IfcId> transmissionColour_4, Entry<IfcId> diffuseTransmissionColour_5, Entry<IfcId> reflectionColour_6, Entry<IfcId> specularColour_7, Entry<IfcId> specularHighlight_8, Entry<IfcReflectanceMethodEnum> reflectanceMethod_9)
    {
        var c = new Crc32();
        c.Add(surfaceColour_1);c.Add(transparency_2);c.Add(diffuseColour_3);c.Add(transmissionColour_4);c.Add(diffuseTransmissionColour_5);c.Add(reflectionColour_6);c.Add(specularColour_7);c.Add(specularHighlight_8);
        c.Add((byte)reflectanceMethod_9.Data);
        if (reflectanceMethod_9.Data == DataEntry.Value)
            c.Add((byte)reflectanceMethod_9.Value);
        
        return c.Inverse;
    }

    /// <summary>
    /// No add-on targets are reported for this class; the enumeration is always empty.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        // ADDTO is not (properly) supported by NotIFC.

        // return empty
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Like the content hash, except that reference attributes go through AddDeepHash with the
    /// database and the add-on map, and the add-on list recorded for this object's id is hashed at
    /// the end.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc32 = new Crc32();
        crc32.AddDeepHash(Database, SurfaceColour, addOns);crc32.Add(Transparency);crc32.AddDeepHash(Database, DiffuseColour, addOns);crc32.AddDeepHash(Database, TransmissionColour, addOns);crc32.AddDeepHash(Database, DiffuseTransmissionColour, addOns);crc32.AddDeepHash(Database, ReflectionColour, addOns);crc32.AddDeepHash(Database, SpecularColour, addOns);crc32.AddDeepHash(Database, SpecularHighlight, addOns);
        crc32.Add((byte)ReflectanceMethod.Data);
        if (ReflectanceMethod.Data == DataEntry.Value)
            crc32.Add((byte)ReflectanceMethod.Value);
                {
            // The add-on list is null when no map is given or when this id has no entry.
            var input = addOns is not null && addOns.TryGetValue(IfcId, out var value) ? value : null;
            crc32.Add(Database.DeepHashExpressSet(input, addOns, true));
        }
        return crc32.Inverse;
    }

    /// <summary>
    /// Returns false at the first mismatch. References are compared through Database.DeepEquals
    /// against the other item's own database, so the two objects may live in different databases.
    /// Value attributes are compared with !=, and the two add-on lists are compared last.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item is null)
            return false;
        if (item is not IfcSurfaceStyleRendering typedItem)
            return false;
        if (!Database.DeepEquals(SurfaceColour, thisAddOns, typedItem.Database, typedItem.SurfaceColour, itemAddOns)) return false;
        if (Transparency != typedItem.Transparency) return false;
        if (!Database.DeepEquals(DiffuseColour, thisAddOns, typedItem.Database, typedItem.DiffuseColour, itemAddOns)) return false;
        if (!Database.DeepEquals(TransmissionColour, thisAddOns, typedItem.Database, typedItem.TransmissionColour, itemAddOns)) return false;
        if (!Database.DeepEquals(DiffuseTransmissionColour, thisAddOns, typedItem.Database, typedItem.DiffuseTransmissionColour, itemAddOns)) return false;
        if (!Database.DeepEquals(ReflectionColour, thisAddOns, typedItem.Database, typedItem.ReflectionColour, itemAddOns)) return false;
        if (!Database.DeepEquals(SpecularColour, thisAddOns, typedItem.Database, typedItem.SpecularColour, itemAddOns)) return false;
        if (!Database.DeepEquals(SpecularHighlight, thisAddOns, typedItem.Database, typedItem.SpecularHighlight, itemAddOns)) return false;
        if (ReflectanceMethod != typedItem.ReflectanceMethod) return false;
        {
            // Each side looks up its own id in its own add-on map, with null when either the map
            // or the entry is missing.
            var thisList = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var thisValue) ? thisValue : null;
            var itemList = itemAddOns is not null && itemAddOns.TryGetValue(typedItem.IfcId, out var itemValue) ? itemValue : null;
            if (!Database.DeepEqualsExpressSet(thisList, thisAddOns, typedItem.Database, itemList, itemAddOns, true))
                return false;
        }
        return true;
    }
}

}
