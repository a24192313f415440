/*
 * Holds a record of three fields: an optional reference to another database object, an int and a
 * double, each wrapped in an Entry that carries its own DataEntry state. Objects come from three
 * paths: parsing text fields, Spawn, which reuses an equal object already in the database before
 * allocating a new id, and AddCopyTo, which rebuilds the object in another database with ids
 * remapped. A CRC32 content hash of the three entries is computed before construction and handed
 * to the base class. SameContent compares the raw entries, while DeepHash and DeepEquals resolve
 * the reference through the database and also take in any add-on objects listed for this id.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2;

public class IfcMaterialProfileSetUsage : IfcMaterialUsageDefinition, IMaterialProfileSetUsage
{
    public readonly Entry<IfcId> ForProfileSet;
    public readonly Entry<int> CardinalPoint;
    public readonly Entry<double> ReferenceExtent;

    public override IfcClassId ClassId() => IfcClassId.IfcMaterialProfileSetUsage;

    /// <summary>
    /// Yields null unless the entry holds an actual value, and also when the looked-up object is
    /// not an IMaterialProfileSet.
    /// </summary>
    public IMaterialProfileSet? ProfileSet => ForProfileSet.Data != DataEntry.Value ? null : Database.GetObject(ForProfileSet.Value) as IMaterialProfileSet;

    /// <summary>
    /// Each object built through this constructor is registered at once, so import and AddCopyTo
    /// need no separate AddToDatabase call.
    /// </summary>
    public IfcMaterialProfileSetUsage(IfcDatabase database, IfcId id, Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3) : this(database, id, forProfileSet_1, cardinalPoint_2, referenceExtent_3, ComputeContentHash(forProfileSet_1, cardinalPoint_2, referenceExtent_3))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Stores the fields without registering, which lets Spawn build a lookup probe with a null
    /// database; a subclass passes in a hash that also covers its extra fields.
    /// </summary>
    protected IfcMaterialProfileSetUsage(IfcDatabase database, IfcId id, Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3, uint contentHash) : base(database, id, contentHash)
    {
     	ForProfileSet = forProfileSet_1;
     	CardinalPoint = cardinalPoint_2;
     	ReferenceExtent = referenceExtent_3;
    }

    public static IfcMaterialProfileSetUsage Spawn(IfcDatabase db, Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3)
    {
        var hash = ComputeContentHash(forProfileSet_1, cardinalPoint_2, referenceExtent_3);
        // The probe carries IfcId.Null and the precomputed hash and is used only to search for
        // equal objects.
        var existing = db.ExistingIfcId(new IfcMaterialProfileSetUsage(null, IfcId.Null, forProfileSet_1, cardinalPoint_2, referenceExtent_3, hash));
        if (existing != null)
            return (IfcMaterialProfileSetUsage)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        
        // The new id is one past the current maximum, so a maximum of 41 gives 42; the protected
        // constructor does not register, hence the explicit call.
        var spawn = new IfcMaterialProfileSetUsage(db, new IfcId(db.MaxIfcId() + 1), forProfileSet_1, cardinalPoint_2, referenceExtent_3, hash);
        spawn.AddToDatabase();
        return spawn;
    }

    public static (bool success, IfcBase value) TryMaterialProfileSetUsageFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
    {
        var success = true;
        string dataValue;
        // A missing trailing field is read as "$". A failed field is reported, replaced by a Null
        // entry and clears success, yet the object is still built and registered.
        dataValue = 0 < data.Count ? data[0] : "$"; if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> forProfileSet_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSetUsage " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); forProfileSet_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
        dataValue = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(dataValue, out Entry<int> cardinalPoint_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSetUsage " + id.ToIfcString() + " : Cannot parse Entry<int> from " + dataValue); cardinalPoint_2 = new Entry<int>(DataEntry.Null, default); }
        dataValue = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(dataValue, out Entry<double> referenceExtent_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSetUsage " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataValue); referenceExtent_3 = new Entry<double>(DataEntry.Null, default); }
        return (success, new IfcMaterialProfileSetUsage(database, id, forProfileSet_1, cardinalPoint_2, referenceExtent_3));
    }

    /// <summary>
    /// Fields are written in the same order the import parser reads them.
    /// </summary>
    public override string ToString() => IfcId.ToIfcString() + "= IFCMATERIALPROFILESETUSAGE("
     + ForProfileSet.ToIfcString() + ","
     + CardinalPoint.ToIfcString() + ","
     + ReferenceExtent.ToIfcString() + ")" + ";";

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // Yields at most one id, and only when the entry holds a non-null value.
        if (ForProfileSet.Data == DataEntry.Value && !ForProfileSet.Value.IsNull) yield return ForProfileSet.Value;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // The object's own id and its reference are remapped through map; the int and double are
        // carried over unchanged.
        var id = IfcId.IfcIdCopy(map);
        var forProfileSet_1 = ForProfileSet.IfcIdCopy(map);
        new IfcMaterialProfileSetUsage(other, id, forProfileSet_1, CardinalPoint, ReferenceExtent);
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase? item)
    {
        if (item == null) return false;
        if (item is not IfcMaterialProfileSetUsage other) return false;
        // A tapering instance passes the type test but has a different class id, so it is never
        // equal to a plain usage.
        if (IfcClassId.IfcMaterialProfileSetUsage != other.ClassId()) return false;
        if (ForProfileSet != other.ForProfileSet) return false;
        if (CardinalPoint != other.CardinalPoint) return false;
        if (ReferenceExtent != other.ReferenceExtent) return false;
        return true;
    }

    private static uint ComputeContentHash(Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3)
    {
        // The hash depends on the order in which the fields are added, so changing that order
        // changes every hash.
        var crc = new Obtevia.Crc32();
        crc.Add(forProfileSet_1);
        crc.Add(cardinalPoint_2);
        crc.Add(referenceExtent_3);
        return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
        var crc = new Obtevia.Crc32();
        // The reference goes through AddDeepHash with the database and add-on map, while the two
        // plain values are hashed directly.
        crc.AddDeepHash(Database, ForProfileSet, addOns);
        crc.Add(CardinalPoint);
        crc.Add(ReferenceExtent);
        // The add-on list for this id is null when the map is null or has no entry for this id;
        // the resulting set hash is mixed in either way.
        var itemAddOns = addOns?.TryGetValue(IfcId, out var extra) == true ? extra : null;
        crc.Add(Database.DeepHashExpressSet(itemAddOns, addOns, true));
        return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        if (item is not IfcMaterialProfileSetUsage other) return false;
        if (IfcClassId.IfcMaterialProfileSetUsage != other.ClassId()) return false;
        if (!Database.DeepEquals(ForProfileSet, thisAddOns, other.Database, other.ForProfileSet, itemAddOns)) return false;
        if (CardinalPoint != other.CardinalPoint) return false;
        if (ReferenceExtent != other.ReferenceExtent) return false;
        // Each side's add-on list is looked up by that object's own id in its own map.
        var itemThisAddOns = thisAddOns?.TryGetValue(IfcId, out var extraThis) == true ? extraThis : null;
        var itemItemAddOns = itemAddOns?.TryGetValue(other.IfcId, out var extraItem) == true ? extraItem : null;
        return Database.DeepEqualsExpressSet(itemThisAddOns, thisAddOns, other.Database, itemItemAddOns, itemAddOns, true);
    }
}
