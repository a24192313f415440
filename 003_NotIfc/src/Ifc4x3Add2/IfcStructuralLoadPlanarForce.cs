/*
 * Stores one planar-force structural load in an IfcDatabase as a name reference plus three force
 * components, each held as an Entry. Records enter the database through the public constructor,
 * which registers itself at once, or through Spawn, which first looks for a content-equal record
 * by hash and reuses it. TryStructuralLoadPlanarForceFromIfcString builds an instance from
 * attribute strings, and ToString writes the attributes back in the same order. The content hash
 * covers the same four fields that SameContent compares, while DeepHash and DeepEquals also follow
 * the name reference and any add-on objects.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2;

/// <summary>
/// Sealed, so the type test in SameContent and DeepEquals is enough and no ClassId check is needed.
/// </summary>
public sealed class IfcStructuralLoadPlanarForce
    : IfcStructuralLoadStatic
{
    /// <summary>
    /// Each component is an Entry rather than a bare double, so an unset or unparsable value can be
    /// held; the parser falls back to a null entry with value 0.
    /// </summary>
    public readonly Entry<double> PlanarForceX; // DOUBLE
    public readonly Entry<double> PlanarForceY; // DOUBLE
    public readonly Entry<double> PlanarForceZ; // DOUBLE

    public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadPlanarForce;

    /// <summary>
    /// Computes the content hash from the four attributes and then registers the object, so every
    /// caller gets an object already added to the database, including the parser and AddCopyTo.
    /// </summary>
    public IfcStructuralLoadPlanarForce(
        IfcDatabase database, IfcId id
        , Entry<IfcId> name_1
        , Entry<double> planarForceX_2
        , Entry<double> planarForceY_3
        , Entry<double> planarForceZ_4
    )
        : this(database, id
            , name_1
            , planarForceX_2
            , planarForceY_3
            , planarForceZ_4
            , ComputeContentHash(name_1, planarForceX_2, planarForceY_3, planarForceZ_4)
        )
    {
        AddToDatabase();
    }

    /// <summary>
    /// Stores fields without registering; Spawn uses it both for a detached probe with no database
    /// and a null id and for the new object it then adds itself.
    /// </summary>
    private IfcStructuralLoadPlanarForce(IfcDatabase database, IfcId id
        , Entry<IfcId> name_1
        , Entry<double> planarForceX_2
        , Entry<double> planarForceY_3
        , Entry<double> planarForceZ_4
        , uint contentHash
    )
        : base(database, id, name_1, contentHash)
    {
        PlanarForceX = planarForceX_2;
        PlanarForceY = planarForceY_3;
        PlanarForceZ = planarForceZ_4;
    }

    public static IfcStructuralLoadPlanarForce Spawn(IfcDatabase db
        , Entry<IfcId> name_1, Entry<double> planarForceX_2, Entry<double> planarForceY_3, Entry<double> planarForceZ_4
    )
    {
        var contentHash = ComputeContentHash(name_1, planarForceX_2, planarForceY_3, planarForceZ_4);
        // The probe carries the precomputed hash so the database can look for content-equal
        // records; the probe itself is never added.
        var existing = db.ExistingIfcId(new IfcStructuralLoadPlanarForce(null, IfcId.Null
            , name_1
            , planarForceX_2
            , planarForceY_3
            , planarForceZ_4
            , contentHash
        ));
        // When there are matches, the smallest id wins: matches 12 and 7 return object 7, so
        // repeated Spawn calls with equal data keep returning the same object.
        if (existing != null)
            return (IfcStructuralLoadPlanarForce)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        // The new id is one above the current maximum, so a maximum of 40 gives 41.
        var newObject = new IfcStructuralLoadPlanarForce(db, new IfcId(db.MaxIfcId() + 1)
            , name_1
            , planarForceX_2
            , planarForceY_3
            , planarForceZ_4
            , contentHash
        );
        // Required because the private constructor does not register the object.
        newObject.AddToDatabase();
        return newObject;
    }

    public static (bool, IfcBase) TryStructuralLoadPlanarForceFromIfcString(
        IfcDatabase database, IfcId id, Obtevia.QGuid c
        , List<string> data
    )
    {
        string head;
        var ok = true;
        // An index past the end reads as '$', the STEP unset token, so a short list never throws.
        head = 0 < data.Count ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<IfcId> attribute_name))
        {
            // A failed attribute logs an error, clears ok and falls back to a null entry; parsing
            // then continues, so every bad attribute is reported in one pass.
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadPlanarForce " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + head);
            attribute_name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        head = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<double> attribute_planarForceX))
        {
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadPlanarForce " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<double> from " + head);
            attribute_planarForceX = new Entry<double>(DataEntry.Null, 0);
        }
        head = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<double> attribute_planarForceY))
        {
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadPlanarForce " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<double> from " + head);
            attribute_planarForceY = new Entry<double>(DataEntry.Null, 0);
        }
        head = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<double> attribute_planarForceZ))
        {
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadPlanarForce " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<double> from " + head);
            attribute_planarForceZ = new Entry<double>(DataEntry.Null, 0);
        }
        // Both branches construct and register the same object, and only the flag tells the caller
        // whether any attribute failed.
        return ok
            ? (true, new IfcStructuralLoadPlanarForce(database, id, attribute_name, attribute_planarForceX, attribute_planarForceY, attribute_planarForceZ))
            : (false, new IfcStructuralLoadPlanarForce(database, id, attribute_name, attribute_planarForceX, attribute_planarForceY, attribute_planarForceZ));
    }

    /// <summary>
    /// Writes attributes in the order the parser reads them; Name goes through SelectToIfcString
    /// with the database because it holds an id, not a literal.
    /// </summary>
    public override string ToString() =>
        ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLOADPLANARFORCE("
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.ToIfcString(PlanarForceX) + ","
        + ImportIO.ToIfcString(PlanarForceY) + ","
        + ImportIO.ToIfcString(PlanarForceZ) + ");";

    /// <summary>
    /// The force components hold no ids, so only the base's references are reported.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // The object's own id and its name reference are remapped through map, and the doubles
        // carry over unchanged; the public constructor adds the copy to other, so the result is
        // not kept.
        var newid = IfcId.IfcIdCopy(map);
        var name = Name.IfcIdCopy(map);
        new IfcStructuralLoadPlanarForce(other, newid
            , name
            , PlanarForceX
            , PlanarForceY
            , PlanarForceZ
        );
    }

    public override bool SameData(IIfcBase item) => SameContent(item);

    public override bool SameContent(IIfcBase item)
    {
        // Compares Name by id and the components by Entry equality, the same fields that
        // ComputeContentHash hashes; the two must stay in step for Spawn's lookup to find equal
        // records.
        if (item is not IfcStructuralLoadPlanarForce _item) return false;
        return Name == _item.Name
            && PlanarForceX == _item.PlanarForceX
            && PlanarForceY == _item.PlanarForceY
            && PlanarForceZ == _item.PlanarForceZ;
    }

    static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> planarForceX_2, Entry<double> planarForceY_3, Entry<double> planarForceZ_4)
    {
        // The CRC runs over the fields in declaration order, so reordering the Add calls changes
        // every hash.
        var crc = new Obtevia.Crc32();
        crc.Add(name_1);
        crc.Add(planarForceX_2);
        crc.Add(planarForceY_3);
        crc.Add(planarForceZ_4);
        return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
        // This type attaches to no other object as an add-on.
        return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc = new Obtevia.Crc32();
        // Name is handed to ImportDeepComparison together with the database and add-on map, not
        // added as a raw id; the components are added directly.
        ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
        crc.Add(PlanarForceX);
        crc.Add(PlanarForceY);
        crc.Add(PlanarForceZ);
        // The add-ons of this object are null when the map is null or has no entry for it; they
        // are hashed as a set and folded in last.
        var addOnsOfThis = addOns?.TryGetValue(IfcId, out var fnd) == true ? fnd : null;
        crc.Add(Database.DeepHashExpressSet(addOnsOfThis, addOns, true));
        return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns
        , IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns
        , bool callAsAddOn
    )
    {
        if (item == null) return false;
        if (item is not IfcStructuralLoadPlanarForce _item) return false;
        // Name is compared across the two databases rather than by id; each check returns false at
        // the first difference, and add-on sets are compared only after all fields match.
        if (!Database.DeepEquals(Name, thisAddOns, _item.Database, _item.Name, itemAddOns)) return false;
        if (PlanarForceX != _item.PlanarForceX) return false;
        if (PlanarForceY != _item.PlanarForceY) return false;
        if (PlanarForceZ != _item.PlanarForceZ) return false;
        var thisAddOnsOfThis = thisAddOns?.TryGetValue(IfcId, out var thisFnd) == true ? thisFnd : null;
        var itemAddOnsOfItem = itemAddOns?.TryGetValue(_item.IfcId, out var itemFnd) == true ? itemFnd : null;
        return Database.DeepEqualsExpressSet(thisAddOnsOfThis, thisAddOns, _item.Database, itemAddOnsOfItem, itemAddOns, true);
    }
}
