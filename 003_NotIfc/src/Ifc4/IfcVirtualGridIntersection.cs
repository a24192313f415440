using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

// ReSharper disable once CheckNamespace
namespace NotIfc.Ifc4
{
    /// <summary>
    /// Equality and the content hash cover only IntersectingAxes and OffsetDistances, so Spawn
    /// treats two instances with the same values as duplicates.
    /// </summary>
    public sealed class IfcVirtualGridIntersection : IfcBase, IIfcGridPlacementDirectionSelect
    {
        public readonly Entry<ReadOnlyCollection<IfcId>> IntersectingAxes;
        public readonly Entry<ReadOnlyCollection<double>> OffsetDistances;
    /// <summary>
    /// Returns the ClassId of the entity
    /// </summary>
    public override IfcClassId ClassId()
        => IfcClassId.IfcVirtualGridIntersection;
    /// <summary>
    /// Constructs the instance and registers it in the database
    /// </summary>
    public IfcVirtualGridIntersection(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2)
        : this(database, id, intersectingAxes_1, offsetDistances_2, ComputeContentHash(intersectingAxes_1,offsetDistances_2))
        => AddToDatabase();
    /// <summary>
    /// Constructs the instance without registering it in the database
    /// </summary>
    private IfcVirtualGridIntersection(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2, uint contentHash)
        : base(database, id, contentHash)
    {
        IntersectingAxes = intersectingAxes_1;
        OffsetDistances = offsetDistances_2;
    }
    public static IfcVirtualGridIntersection Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2)
    {
        uint hash = ComputeContentHash(intersectingAxes_1, offsetDistances_2);
        {
            // The probe uses the private constructor with no database, so the duplicate lookup
            // never registers anything. When matches exist the lowest id is returned: 12 out of 57
            // and 12.
            IEnumerable<IfcId> existingSimilarIds = db.ExistingIfcId(new IfcVirtualGridIntersection(null, IfcId.Null, intersectingAxes_1, offsetDistances_2, hash));
            if (existingSimilarIds != null)
                return (IfcVirtualGridIntersection)db.GetObject(new IfcId(existingSimilarIds.Select(x => x.Id).Min()));
        }
        IfcVirtualGridIntersection created = new IfcVirtualGridIntersection(db, new IfcId(db.MaxIfcId() + 1), intersectingAxes_1, offsetDistances_2, hash);
        created.AddToDatabase();
        return created;
    }
    public static ValueTuple<bool, IfcBase> TryVirtualGridIntersectionFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
    {
        bool ok = true;
        // A position missing from data is read as the token "$".
        string intersectingAxes_1Str = 0 < data.Count ? data[0] : "$"; 
        if (!ImportIO.TryFromIfcString(intersectingAxes_1Str, out Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1))
        {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcVirtualGridIntersection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + intersectingAxes_1Str);
            intersectingAxes_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }
        string offsetDistances_2Str = 1 < data.Count ? data[1] : "$"; 
        if (!ImportIO.TryFromIfcString(offsetDistances_2Str, out Entry<ReadOnlyCollection<double>> offsetDistances_2))
        {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcVirtualGridIntersection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + offsetDistances_2Str);
            offsetDistances_2 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
        }
        // This goes through the public constructor, so the instance is registered even when ok is
        // false. A field that failed to parse holds a null entry with an empty collection.
        return (ok, new IfcVirtualGridIntersection(database, id, intersectingAxes_1, offsetDistances_2));
    }
    /// <summary>
    /// Returns a version of the instance as a string of Ifc Syntax
    /// </summary>
    public override string ToString()
        => ImportIO.ToIfcString(IfcId) + "= IFCVIRTUALGRIDINTERSECTION(" + ImportIO.ToIfcString(IntersectingAxes) + "," + ImportIO.ToIfcString(OffsetDistances) + ");";
    /// <summary>
    /// References are yielded only when the axes hold a present value, and null ids are skipped.
    /// Offset distances never contribute references.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        if (IntersectingAxes.Data == DataEntry.Value && IntersectingAxes.Value != null)
            foreach (IfcId id in IntersectingAxes.Value.Where(id => !id.IsNull))
                yield return id;
    }
    /// <summary>
    /// The copy is registered in other through the public constructor, with its own id and its axes
    /// translated through map. Offset distances are passed on as the same entry.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId id = IfcId.IfcIdCopy(map);
        Entry<ReadOnlyCollection<IfcId>> intersectingAxes = IntersectingAxes.IfcIdCopy(map);
        new IfcVirtualGridIntersection(other, id, intersectingAxes, OffsetDistances);
    }

    /// <summary>
    /// Copies this entity into target unless map already holds its id. Axes are spawned first so
    /// that the hash and the duplicate lookup both see target-side ids. An existing equal entity in
    /// target is reused rather than duplicated.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        if (!map.ContainsKey(IfcId))
        {
            Entry<ReadOnlyCollection<IfcId>> intersectingAxes = IntersectingAxes.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // The hash covers the raw axis ids, so it must come from the remapped axes. Hashing
            // the source ids would miss equal entities already in target.
            uint hash = ComputeContentHash(intersectingAxes, OffsetDistances);
            {
                IEnumerable<IfcId> existingSimilarIds = target.ExistingIfcId(new IfcVirtualGridIntersection(null, IfcId.Null, intersectingAxes, OffsetDistances, hash));
                if (existingSimilarIds != null)
                {
                    // Candidates are tried in ascending id order and the first deep match wins, so
                    // the choice is repeatable. When one is reused, this entity's add-ons are not
                    // copied.
                    foreach (IfcId existingId in existingSimilarIds.OrderBy(x => x.Id))
                    {
                        IfcVirtualGridIntersection similar = (IfcVirtualGridIntersection)target.GetObject(existingId);
                        if (DeepEquals(thisAddOns, similar, targetAddOns, false))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                }
            }
            // The new id is one above the current maximum, e.g. 42 when MaxIfcId returns 41. It is
            // added to map only after the copy is registered.
            IfcVirtualGridIntersection copy = new IfcVirtualGridIntersection(target, new IfcId(target.MaxIfcId() + 1), intersectingAxes, OffsetDistances, hash);
            copy.AddToDatabase();
            map.Add(IfcId, copy.IfcId);
            // Add-on ids that no longer resolve to an object are skipped. Each remaining add-on is
            // hooked to the copy's new id.
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnsForThis) && (addOnsForThis != null))
                foreach (IfcBase addOn in addOnsForThis.Select(id => Database.GetObject(id)).Where(x => x != null))
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
        }
    }

    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {

    }

    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }
    /// <summary>
    /// Only the two entries are compared, not the id or the database. A null item or another type
    /// gives false.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item != null)
            if (item is IfcVirtualGridIntersection other)
                if (IntersectingAxes.ContentEquals(other.IntersectingAxes))
                    return OffsetDistances.ContentEquals(other.OffsetDistances);
        return false;
    }

    /// <summary>
    /// Axes are added before distances, and the order changes the result. The hash depends on the
    /// ids themselves, so it has to be recomputed whenever the axes are remapped.
    /// </summary>
    private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1,Entry<ReadOnlyCollection<double>> offsetDistances_2)
    {
        Crc32 theHash = new Crc32();
        theHash.Add(intersectingAxes_1);
        theHash.Add(offsetDistances_2);
        return theHash.Inverse;
    }

    /// <summary>
    /// Reports no hosts, which matches the empty SpawnAddOnTo above.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Axes are hashed through the objects they reference, not their ids, so equal content in
    /// different databases hashes alike. The add-on set for this id is folded in last, and a null
    /// map counts as no add-ons.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 hash = new Crc32();

        hash.AddDeepHash(Database, IntersectingAxes, addOns);
        hash.Add(OffsetDistances);
        List<IfcId> addOnsForThis;
        if ((addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> ad))
            addOnsForThis = ad;
        else
            addOnsForThis = null;
        hash.Add(Database.DeepHashExpressSet(addOnsForThis, addOns, true));

        return hash.Inverse;
    }

    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null)
            return false;
        if (!(item is IfcVirtualGridIntersection other))
            return false;

        // Axes are compared by following them in each side's own database, so the ids may differ
        // between the two instances.
        if (!ImportDeepComparison.DeepEquals(Database, IntersectingAxes, thisAddOns, other.Database, other.IntersectingAxes, itemAddOns))
            return false;
        if (!OffsetDistances.ContentEquals(other.OffsetDistances))
            return false;
        List<IfcId> addOnsForThis;
        if ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> ad))
            addOnsForThis = ad;
        else
            addOnsForThis = null;
        List<IfcId> addOnsForItem;
        if ((itemAddOns != null) && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> ai))
            addOnsForItem = ai;
        else
            addOnsForItem = null;
        if (!Database.DeepEqualsExpressSet(addOnsForThis, thisAddOns, other.Database, addOnsForItem, itemAddOns, true))
            return false;

        return true;
    }
}
}
