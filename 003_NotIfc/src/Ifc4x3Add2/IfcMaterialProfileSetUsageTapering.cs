/*
 * Extends the profile set usage with a second reference and a second int, so every member that
 * lists fields repeats them here with five fields instead of three. Creation follows the same
 * paths as the base: text import, Spawn reusing the lowest-id equal object or allocating the next
 * id, and AddCopyTo into another database. The private constructor forwards a hash over all five
 * fields to the base's protected constructor, so the base's own three-field hash is never used for
 * this type. ReferencedIfcIds builds on the base result, while SameContent, DeepHash and
 * DeepEquals check all five fields themselves.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2;

public sealed class IfcMaterialProfileSetUsageTapering : IfcMaterialProfileSetUsage
{
    public readonly Entry<IfcId> ForProfileEndSet;
    public readonly Entry<int> CardinalEndPoint;

    /// <summary>
    /// Differs from the base class id, so the base's SameContent and DeepEquals reject this type
    /// when compared from the base side.
    /// </summary>
    public override IfcClassId ClassId() => IfcClassId.IfcMaterialProfileSetUsageTapering;

    /// <summary>
    /// Chaining to this(...) rather than to the base public constructor keeps the base from
    /// registering early; registration happens once, here, after both extra fields are set.
    /// </summary>
    public IfcMaterialProfileSetUsageTapering(IfcDatabase database, IfcId id, Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3, Entry<IfcId> forProfileEndSet_4, Entry<int> cardinalEndPoint_5) : this(database, id, forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5, ComputeContentHash(forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Private and non-registering; Spawn uses it both for the null-database probe and for the
    /// object it then registers itself.
    /// </summary>
    private IfcMaterialProfileSetUsageTapering(IfcDatabase database, IfcId id, Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3, Entry<IfcId> forProfileEndSet_4, Entry<int> cardinalEndPoint_5, uint contentHash) : base(database, id, forProfileSet_1, cardinalPoint_2, referenceExtent_3, contentHash)
    {
     	ForProfileEndSet = forProfileEndSet_4;
     	CardinalEndPoint = cardinalEndPoint_5;
    }

    public static IfcMaterialProfileSetUsageTapering Spawn(IfcDatabase db, Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3, Entry<IfcId> forProfileEndSet_4, Entry<int> cardinalEndPoint_5)
    {
        var hash = ComputeContentHash(forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5);
        // The probe's hash covers all five fields, so it only matches objects whose end set and
        // end point also agree.
        var existing = db.ExistingIfcId(new IfcMaterialProfileSetUsageTapering(null, IfcId.Null, forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5, hash));
        if (existing != null)
            return (IfcMaterialProfileSetUsageTapering)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        
        // The next id is the current maximum plus one, e.g. 41 becomes 42.
        var spawn = new IfcMaterialProfileSetUsageTapering(db, new IfcId(db.MaxIfcId() + 1), forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5, hash);
        spawn.AddToDatabase();
        return spawn;
    }

    public static (bool success, IfcBase value) TryMaterialProfileSetUsageTaperingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
    {
        var success = true;
        string dataValue;
        // Missing trailing fields read as "$", so a record with only three fields leaves the end
        // reference and end point to be parsed from "$". Failures are reported, the field becomes
        // a Null entry and success turns false, but the object is still built and registered.
        dataValue = 0 < data.Count ? data[0] : "$"; if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> forProfileSet_1)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSetUsageTapering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); forProfileSet_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
        dataValue = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(dataValue, out Entry<int> cardinalPoint_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSetUsageTapering " + id.ToIfcString() + " : Cannot parse Entry<int> from " + dataValue); cardinalPoint_2 = new Entry<int>(DataEntry.Null, default); }
        dataValue = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(dataValue, out Entry<double> referenceExtent_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSetUsageTapering " + id.ToIfcString() + " : Cannot parse Entry<double> from " + dataValue); referenceExtent_3 = new Entry<double>(DataEntry.Null, default); }
        dataValue = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> forProfileEndSet_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSetUsageTapering " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataValue); forProfileEndSet_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
        dataValue = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(dataValue, out Entry<int> cardinalEndPoint_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcMaterialProfileSetUsageTapering " + id.ToIfcString() + " : Cannot parse Entry<int> from " + dataValue); cardinalEndPoint_5 = new Entry<int>(DataEntry.Null, default); }
        return (success, new IfcMaterialProfileSetUsageTapering(database, id, forProfileSet_1, cardinalPoint_2, referenceExtent_3, forProfileEndSet_4, cardinalEndPoint_5));
    }

    /// <summary>
    /// The two extra fields follow the three base fields, matching the import order.
    /// </summary>
    public override string ToString() => IfcId.ToIfcString() + "= IFCMATERIALPROFILESETUSAGETAPERING("
     + ForProfileSet.ToIfcString() + ","
     + CardinalPoint.ToIfcString() + ","
     + ReferenceExtent.ToIfcString() + ","
     + ForProfileEndSet.ToIfcString() + ","
     + CardinalEndPoint.ToIfcString() + ")" + ";";

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // The base yields ForProfileSet first; if both references hold the same id, that id is
        // yielded twice.
        foreach (var id in base.ReferencedIfcIds()) yield return id;
        if (ForProfileEndSet.Data == DataEntry.Value && !ForProfileEndSet.Value.IsNull) yield return ForProfileEndSet.Value;
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var id = IfcId.IfcIdCopy(map);
        var forProfileSet_1 = ForProfileSet.IfcIdCopy(map);
        // Both references are remapped through map along with the object's own id; the ints and
        // double are copied as they are.
        var forProfileEndSet_4 = ForProfileEndSet.IfcIdCopy(map);
        new IfcMaterialProfileSetUsageTapering(other, id, forProfileSet_1, CardinalPoint, ReferenceExtent, forProfileEndSet_4, CardinalEndPoint);
    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase? item)
    {
        if (item == null) return false;
        // The class is sealed, so the type test alone ensures an exact match and no class-id check
        // is needed.
        if (item is not IfcMaterialProfileSetUsageTapering other) return false;
        if (ForProfileSet != other.ForProfileSet) return false;
        if (CardinalPoint != other.CardinalPoint) return false;
        if (ReferenceExtent != other.ReferenceExtent) return false;
        if (ForProfileEndSet != other.ForProfileEndSet) return false;
        if (CardinalEndPoint != other.CardinalEndPoint) return false;
        return true;
    }

    private static uint ComputeContentHash(Entry<IfcId> forProfileSet_1, Entry<int> cardinalPoint_2, Entry<double> referenceExtent_3, Entry<IfcId> forProfileEndSet_4, Entry<int> cardinalEndPoint_5)
    {
        var crc = new Obtevia.Crc32();
        // Order fixes the hash: the three base fields first, then the two extra fields.
        crc.Add(forProfileSet_1);
        crc.Add(cardinalPoint_2);
        crc.Add(referenceExtent_3);
        crc.Add(forProfileEndSet_4);
        crc.Add(cardinalEndPoint_5);
        return crc.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
        // No add-on targets.
        return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
        var crc = new Obtevia.Crc32();
        // Both references go through AddDeepHash in field order, with the plain values hashed
        // directly between and after them.
        crc.AddDeepHash(Database, ForProfileSet, addOns);
        crc.Add(CardinalPoint);
        crc.Add(ReferenceExtent);
        crc.AddDeepHash(Database, ForProfileEndSet, addOns);
        crc.Add(CardinalEndPoint);
        // The add-on list is null when the map is null or lacks this id; its set hash is mixed in
        // either way.
        var itemAddOns = addOns?.TryGetValue(IfcId, out var extra) == true ? extra : null;
        crc.Add(Database.DeepHashExpressSet(itemAddOns, addOns, true));
        return crc.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        // As in SameContent, sealing makes the type test sufficient.
        if (item is not IfcMaterialProfileSetUsageTapering other) return false;
        if (!Database.DeepEquals(ForProfileSet, thisAddOns, other.Database, other.ForProfileSet, itemAddOns)) return false;
        if (CardinalPoint != other.CardinalPoint) return false;
        if (ReferenceExtent != other.ReferenceExtent) return false;
        // The end reference is compared through the databases the same way as the first reference.
        if (!Database.DeepEquals(ForProfileEndSet, thisAddOns, other.Database, other.ForProfileEndSet, itemAddOns)) return false;
        if (CardinalEndPoint != other.CardinalEndPoint) return false;
        // Each side's add-on list is taken from its own map under its own id before the sets are
        // compared.
        var itemThisAddOns = thisAddOns?.TryGetValue(IfcId, out var extraThis) == true ? extraThis : null;
        var itemItemAddOns = itemAddOns?.TryGetValue(other.IfcId, out var extraItem) == true ? extraItem : null;
        return Database.DeepEqualsExpressSet(itemThisAddOns, thisAddOns, other.Database, itemItemAddOns, itemAddOns, true);
    }
}
