/*
 * Stores one single-displacement structural load in an IfcDatabase: a name reference, three
 * translational displacements and three rotational ones, each held as an Entry. The public
 * constructor hashes the seven attributes and registers the object, while Spawn reuses a stored
 * record with equal content when one exists and otherwise adds a new one with the next free id.
 * TryStructuralLoadSingleDisplacementFromIfcString reads the attributes positionally from strings,
 * and ToString writes them in that same order. SameContent, ComputeContentHash, DeepHash and
 * DeepEquals all cover the same seven attributes, and the deep forms also follow the name
 * reference and any add-on objects. Because the class is not sealed, its equality checks also
 * compare ClassId.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2;

/// <summary>
/// Not sealed and with a protected field-storing constructor, so derived classes can reuse its
/// storage; this is why the equality methods check ClassId.
/// </summary>
public class IfcStructuralLoadSingleDisplacement
    : IfcStructuralLoadStatic
{
    /// <summary>
    /// The translational components hold their values as Entry, which can also carry a null state;
    /// failed parsing stores a null entry with value 0.
    /// </summary>
    public readonly Entry<double> DisplacementX; // DOUBLE
    public readonly Entry<double> DisplacementY; // DOUBLE
    public readonly Entry<double> DisplacementZ; // DOUBLE
    /// <summary>
    /// The rotational components use the same Entry form and are hashed, compared and written after
    /// the three translational ones.
    /// </summary>
    public readonly Entry<double> RotationalDisplacementRX; // DOUBLE
    public readonly Entry<double> RotationalDisplacementRY; // DOUBLE
    public readonly Entry<double> RotationalDisplacementRZ; // DOUBLE

    public override IfcClassId ClassId() => IfcClassId.IfcStructuralLoadSingleDisplacement;

    /// <summary>
    /// Hashes all seven attributes before delegating to the field-storing constructor, then
    /// registers the object; nothing registers before the fields are set.
    /// </summary>
    public IfcStructuralLoadSingleDisplacement(
        IfcDatabase database, IfcId id
        , Entry<IfcId> name_1
        , Entry<double> displacementX_2
        , Entry<double> displacementY_3
        , Entry<double> displacementZ_4
        , Entry<double> rotationalDisplacementRX_5
        , Entry<double> rotationalDisplacementRY_6
        , Entry<double> rotationalDisplacementRZ_7
    )
        : this(database, id
            , name_1
            , displacementX_2
            , displacementY_3
            , displacementZ_4
            , rotationalDisplacementRX_5
            , rotationalDisplacementRY_6
            , rotationalDisplacementRZ_7
            , ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7)
        )
    {
        AddToDatabase();
    }

    /// <summary>
    /// Protected rather than private, so derived types can build an instance without registering
    /// it; Spawn relies on it for both its probe and its new object.
    /// </summary>
    protected IfcStructuralLoadSingleDisplacement(IfcDatabase database, IfcId id
        , Entry<IfcId> name_1
        , Entry<double> displacementX_2
        , Entry<double> displacementY_3
        , Entry<double> displacementZ_4
        , Entry<double> rotationalDisplacementRX_5
        , Entry<double> rotationalDisplacementRY_6
        , Entry<double> rotationalDisplacementRZ_7
        , uint contentHash
    )
        : base(database, id, name_1, contentHash)
    {
        DisplacementX = displacementX_2;
        DisplacementY = displacementY_3;
        DisplacementZ = displacementZ_4;
        RotationalDisplacementRX = rotationalDisplacementRX_5;
        RotationalDisplacementRY = rotationalDisplacementRY_6;
        RotationalDisplacementRZ = rotationalDisplacementRZ_7;
    }

    public static IfcStructuralLoadSingleDisplacement Spawn(IfcDatabase db
        , Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7
    )
    {
        // The hash must be computed with the same function the constructors use, or the probe
        // would not match stored records.
        var contentHash = ComputeContentHash(name_1, displacementX_2, displacementY_3, displacementZ_4, rotationalDisplacementRX_5, rotationalDisplacementRY_6, rotationalDisplacementRZ_7);
        // The probe has a null database and a null id and is never added; it exists only to let
        // the database search by hash and content.
        var existing = db.ExistingIfcId(new IfcStructuralLoadSingleDisplacement(null, IfcId.Null
            , name_1
            , displacementX_2
            , displacementY_3
            , displacementZ_4
            , rotationalDisplacementRX_5
            , rotationalDisplacementRY_6
            , rotationalDisplacementRZ_7
            , contentHash
        ));
        // Several equal records may exist, for example from direct constructor calls; the smallest
        // id among them is returned, so matches 9 and 15 yield 9.
        if (existing != null)
            return (IfcStructuralLoadSingleDisplacement)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        // With no match, the new id is the current maximum plus one, so with a maximum of 100 the
        // new object gets 101.
        var newObject = new IfcStructuralLoadSingleDisplacement(db, new IfcId(db.MaxIfcId() + 1)
            , name_1
            , displacementX_2
            , displacementY_3
            , displacementZ_4
            , rotationalDisplacementRX_5
            , rotationalDisplacementRY_6
            , rotationalDisplacementRZ_7
            , contentHash
        );
        // The field-storing constructor does not register, so this explicit add is what makes the
        // new object visible to later lookups.
        newObject.AddToDatabase();
        return newObject;
    }

    public static (bool, IfcBase) TryStructuralLoadSingleDisplacementFromIfcString(
        IfcDatabase database, IfcId id, Obtevia.QGuid c
        , List<string> data
    )
    {
        string head;
        var ok = true;
        // Attributes are read by position; with only four strings, indexes 4 to 6 read as '$', the
        // STEP unset token, instead of throwing.
        head = 0 < data.Count ? data[0] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<IfcId> attribute_name))
        {
            // On failure, the error is logged with the object's id and the raw text, ok is cleared
            // and a null entry is substituted; every attribute is still tried.
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<IfcId> from " + head);
            attribute_name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        head = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<double> attribute_displacementX))
        {
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<double> from " + head);
            attribute_displacementX = new Entry<double>(DataEntry.Null, 0);
        }
        head = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<double> attribute_displacementY))
        {
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<double> from " + head);
            attribute_displacementY = new Entry<double>(DataEntry.Null, 0);
        }
        head = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<double> attribute_displacementZ))
        {
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<double> from " + head);
            attribute_displacementZ = new Entry<double>(DataEntry.Null, 0);
        }
        // The rotational attributes follow the same fallback, so a single bad value does not stop
        // the rest from being read.
        head = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<double> attribute_rotationalDisplacementRX))
        {
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<double> from " + head);
            attribute_rotationalDisplacementRX = new Entry<double>(DataEntry.Null, 0);
        }
        head = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<double> attribute_rotationalDisplacementRY))
        {
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<double> from " + head);
            attribute_rotationalDisplacementRY = new Entry<double>(DataEntry.Null, 0);
        }
        head = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(head, out Entry<double> attribute_rotationalDisplacementRZ))
        {
            ok = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error,
                "IfcStructuralLoadSingleDisplacement " + ImportIO.ToIfcString(id)
                    + " : Cannot parse Entry<double> from " + head);
            attribute_rotationalDisplacementRZ = new Entry<double>(DataEntry.Null, 0);
        }
        // Either branch builds and registers an instance through the public constructor, fallbacks
        // included; the boolean alone reports whether all seven attributes parsed.
        return ok
            ? (true, new IfcStructuralLoadSingleDisplacement(database, id, attribute_name, attribute_displacementX, attribute_displacementY, attribute_displacementZ, attribute_rotationalDisplacementRX, attribute_rotationalDisplacementRY, attribute_rotationalDisplacementRZ))
            : (false, new IfcStructuralLoadSingleDisplacement(database, id, attribute_name, attribute_displacementX, attribute_displacementY, attribute_displacementZ, attribute_rotationalDisplacementRX, attribute_rotationalDisplacementRY, attribute_rotationalDisplacementRZ));
    }

    /// <summary>
    /// The output order matches the parse order, so a written record reads back into the same
    /// fields; Name is resolved with the database because it holds an id.
    /// </summary>
    public override string ToString() =>
        ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALLOADSINGLEDISPLACEMENT("
        + ImportIO.SelectToIfcString(Name, Database) + ","
        + ImportIO.ToIfcString(DisplacementX) + ","
        + ImportIO.ToIfcString(DisplacementY) + ","
        + ImportIO.ToIfcString(DisplacementZ) + ","
        + ImportIO.ToIfcString(RotationalDisplacementRX) + ","
        + ImportIO.ToIfcString(RotationalDisplacementRY) + ","
        + ImportIO.ToIfcString(RotationalDisplacementRZ) + ");";

    /// <summary>
    /// None of the six displacement fields holds an id, so the base's references are the whole set.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // The object's own id and its name reference are translated through map into the target
        // database's ids, while the six doubles are copied as they are; the public constructor
        // registers the copy in other.
        var newid = IfcId.IfcIdCopy(map);
        var name = Name.IfcIdCopy(map);
        new IfcStructuralLoadSingleDisplacement(other, newid
            , name
            , DisplacementX
            , DisplacementY
            , DisplacementZ
            , RotationalDisplacementRX
            , RotationalDisplacementRY
            , RotationalDisplacementRZ
        );
    }

    public override bool SameData(IIfcBase item) => SameContent(item);

    /// <summary>
    /// Shallow comparison: Name is compared by id, not by what it refers to, and the fields match
    /// the ones ComputeContentHash uses, which Spawn's duplicate lookup depends on.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item is not IfcStructuralLoadSingleDisplacement _item) return false;
        // The type test also accepts derived classes, so items that report a different ClassId are
        // rejected here.
        if (IfcClassId.IfcStructuralLoadSingleDisplacement != _item.ClassId()) return false;
        return Name == _item.Name
            && DisplacementX == _item.DisplacementX
            && DisplacementY == _item.DisplacementY
            && DisplacementZ == _item.DisplacementZ
            && RotationalDisplacementRX == _item.RotationalDisplacementRX
            && RotationalDisplacementRY == _item.RotationalDisplacementRY
            && RotationalDisplacementRZ == _item.RotationalDisplacementRZ;
    }

    /// <summary>
    /// Must cover exactly the fields SameContent compares, in a fixed order, or equal records would
    /// hash differently.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_1, Entry<double> displacementX_2, Entry<double> displacementY_3, Entry<double> displacementZ_4, Entry<double> rotationalDisplacementRX_5, Entry<double> rotationalDisplacementRY_6, Entry<double> rotationalDisplacementRZ_7)
    {
        // Fields are added in declaration order; swapping two Add calls changes the hash of every
        // record.
        var crc = new Obtevia.Crc32();
        crc.Add(name_1);
        crc.Add(displacementX_2);
        crc.Add(displacementY_3);
        crc.Add(displacementZ_4);
        crc.Add(rotationalDisplacementRX_5);
        crc.Add(rotationalDisplacementRY_6);
        crc.Add(rotationalDisplacementRZ_7);
        return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
        // Returns no ids, so this type is never treated as an add-on of another object.
        return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc = new Obtevia.Crc32();
        // The name reference is hashed through ImportDeepComparison with the database and add-on
        // map rather than as its raw id, and the six doubles follow directly.
        ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
        crc.Add(DisplacementX);
        crc.Add(DisplacementY);
        crc.Add(DisplacementZ);
        crc.Add(RotationalDisplacementRX);
        crc.Add(RotationalDisplacementRY);
        crc.Add(RotationalDisplacementRZ);
        // Looks up this object's add-ons and falls back to null when the map is null or has no
        // entry; their set hash goes into the CRC last.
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
        if (item is not IfcStructuralLoadSingleDisplacement _item) return false;
        // The same ClassId guard as SameContent, so a derived-class item never deep-equals a plain
        // one.
        if (IfcClassId.IfcStructuralLoadSingleDisplacement != _item.ClassId()) return false;
        // Compares the name references across the two databases with their add-on maps, so
        // differing ids can still match.
        if (!Database.DeepEquals(Name, thisAddOns, _item.Database, _item.Name, itemAddOns)) return false;
        if (DisplacementX != _item.DisplacementX) return false;
        if (DisplacementY != _item.DisplacementY) return false;
        if (DisplacementZ != _item.DisplacementZ) return false;
        if (RotationalDisplacementRX != _item.RotationalDisplacementRX) return false;
        if (RotationalDisplacementRY != _item.RotationalDisplacementRY) return false;
        if (RotationalDisplacementRZ != _item.RotationalDisplacementRZ) return false;
        // Add-ons are looked up by each object's own id in its own map and compared as sets, only
        // after every field has matched.
        var thisAddOnsOfThis = thisAddOns?.TryGetValue(IfcId, out var thisFnd) == true ? thisFnd : null;
        var itemAddOnsOfItem = itemAddOns?.TryGetValue(_item.IfcId, out var itemFnd) == true ? itemFnd : null;
        return Database.DeepEqualsExpressSet(thisAddOnsOfThis, thisAddOns, _item.Database, itemAddOnsOfItem, itemAddOns, true);
    }
}
