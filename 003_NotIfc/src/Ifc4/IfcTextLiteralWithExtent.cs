/*
 * Extends the text literal item with two more reference attributes, an extent and a box alignment,
 * and follows the same lifecycle as its base. A public constructor hashes and registers, Spawn and
 * SpawnDeepCopyTo probe for an equal object before creating one, and the parser returns an object
 * even after errors. Members that walk attributes handle the three inherited ones first, in the
 * base order, then Extent and BoxAlignment. The class is sealed, so its comparisons rest on the
 * type test alone.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcTextLiteralWithExtent : IfcTextLiteral
    {
        public readonly Entry<IfcId> Extent;
        public readonly Entry<IfcId> BoxAlignment;
        public override IfcClassId ClassId() => IfcClassId.IfcTextLiteralWithExtent;

        /// <summary>
        /// Chains through the private constructor to the base constructor that does not register,
        /// so AddToDatabase runs once, here, with the five-attribute hash.
        /// </summary>
        public IfcTextLiteralWithExtent(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, Entry<IfcId> extent_4, Entry<IfcId> boxAlignment_5)
            : this(database, id, literal_1, placement_2, path_3, extent_4, boxAlignment_5, ComputeContentHash(literal_1, placement_2, path_3, extent_4, boxAlignment_5))
        {
            AddToDatabase();
        }

        /// <summary>
        /// The base constructor it calls sets up the inherited part with this five-attribute hash
        /// but does not register, which keeps probes out of the database.
        /// </summary>
        private IfcTextLiteralWithExtent(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, Entry<IfcId> extent_4, Entry<IfcId> boxAlignment_5, uint contentHash)
            : base(database, id, literal_1, placement_2, path_3, contentHash)
        {
            Extent = extent_4;
            BoxAlignment = boxAlignment_5;
        }

        public static IfcTextLiteralWithExtent Spawn(IfcDatabase db, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, Entry<IfcId> extent_4, Entry<IfcId> boxAlignment_5)
        {
            uint contentHash = ComputeContentHash(literal_1, placement_2, path_3, extent_4, boxAlignment_5);
            // The unregistered probe, with no database and a null id, carries all five attributes
            // into the lookup.
            var existing = db.ExistingIfcId(new IfcTextLiteralWithExtent(null, IfcId.Null, literal_1, placement_2, path_3, extent_4, boxAlignment_5, contentHash));
            if (existing != null)
                return (IfcTextLiteralWithExtent)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // Otherwise the next id after the current maximum is used and the object is registered
            // explicitly, since the private constructor does not do it.
            var res = new IfcTextLiteralWithExtent(db, new IfcId(db.MaxIfcId() + 1), literal_1, placement_2, path_3, extent_4, boxAlignment_5, contentHash);
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Reads five positional attributes, and a missing one counts as "$". A failed one is
        /// logged, set to a null entry and clears the flag, and the object is still built and
        /// registered from the rest.
        /// </summary>
        public static (bool, IfcBase) TryTextLiteralWithExtentFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string temp;
            bool success = true;

            temp = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> literal_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteralWithExtent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                literal_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 1 < data.Count ? data[1] : "$";
            // Placement alone is read as a select, with the database passed in.
            if (!ImportIO.TrySelectFromIfcString(temp, database, out Entry<IfcId> placement_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteralWithExtent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + temp);
                placement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcTextPath> path_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteralWithExtent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTextPath> from " + temp);
                path_3 = new Entry<IfcTextPath>(DataEntry.Null, IfcTextPath.NULL);
            }
            temp = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> extent_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteralWithExtent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                extent_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> boxAlignment_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteralWithExtent " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                boxAlignment_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (success, new IfcTextLiteralWithExtent(database, id, literal_1, placement_2, path_3, extent_4, boxAlignment_5));
        }

        /// <summary>
        /// Writes the id, the entity keyword and the five attributes in the order the parser reads
        /// them.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCTEXTLITERALWITHEXTENT("
        + $"{ImportIO.SelectToIfcString(Literal, Database)},"
        + $"{ImportIO.SelectToIfcString(Placement, Database)},"
        + $"{ImportIO.ToIfcString(Path)},"
        + $"{ImportIO.ToIfcString(Extent)},"
        + $"{ImportIO.SelectToIfcString(BoxAlignment, Database)});";

        /// <summary>
        /// Base references come first, then Extent and BoxAlignment, each only when set and not
        /// null, so at most four ids are yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (Extent.Data == DataEntry.Value)
            {
                var id = Extent.Value;
                if (!id.IsNull)
                    yield return Extent.Value;
            }
            if (BoxAlignment.Data == DataEntry.Value)
            {
                var id = BoxAlignment.Value;
                if (!id.IsNull)
                    yield return BoxAlignment.Value;
            }
        }

        /// <summary>
        /// Translates the own id and all four references through map. Path is reused as is, and the
        /// public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy_IfcId = IfcId.IfcIdCopy(map);
            var copy_Literal = Literal.IfcIdCopy(map);
            var copy_Placement = Placement.IfcIdCopy(map);
            var copy_Extent = Extent.IfcIdCopy(map);
            var copy_BoxAlignment = BoxAlignment.IfcIdCopy(map);
            new IfcTextLiteralWithExtent(other, copy_IfcId, copy_Literal, copy_Placement, Path, copy_Extent, copy_BoxAlignment);
        }

        /// <summary>
        /// Works as in the base class, with the two extra references spawned alongside the
        /// inherited ones before anything is hashed.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map was copied or matched before, so the call returns at once and
            // shared references are not handled twice.
            if (!map.ContainsKey(IfcId))
            {
                var spawn_Literal = Literal.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawn_Placement = Placement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawn_Extent = Extent.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawn_BoxAlignment = BoxAlignment.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The hash uses target-side ids, so it can match objects that already exist in
                // target.
                var spawnContentHash = ComputeContentHash(spawn_Literal, spawn_Placement, Path, spawn_Extent, spawn_BoxAlignment);
                var existing = target.ExistingIfcId(new IfcTextLiteralWithExtent(null, IfcId.Null, spawn_Literal, spawn_Placement, Path, spawn_Extent, spawn_BoxAlignment, spawnContentHash));
                if (existing != null)
                {
                    // Candidates are checked with DeepEquals from the lowest id up. The first
                    // equal one is mapped and no object is created.
                    foreach (var existingId in existing.OrderBy(x => x.Id))
                    {
                        var o = (IfcTextLiteralWithExtent)target.GetObject(existingId);
                        if (DeepEquals(thisAddOns, o, targetAddOns, false))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                }
                var res = new IfcTextLiteralWithExtent(target, new IfcId(target.MaxIfcId() + 1),
                                                       spawn_Literal, spawn_Placement, Path, spawn_Extent, spawn_BoxAlignment,
                                                       spawnContentHash);
                // The new object is registered and mapped before its add-ons are spawned onto its
                // id.
                res.AddToDatabase();
                map.Add(IfcId, res.IfcId);
                // Add-on ids that resolve to no object in this database are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addsOn))
                    if (addsOn != null)
                        foreach (var add in addsOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                            add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, res.IfcId);
            }
        }

        /// <summary>
        /// Empty, since this type never hooks onto another object, and AddOnTo returns no ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            // The sealed type makes a class id check unnecessary, and a plain IfcTextLiteral never
            // matches. All five attributes must match, with references compared by id.
            if (item is IfcTextLiteralWithExtent o)
                if (Literal == o.Literal)
                    if (Placement == o.Placement)
                        if (Path == o.Path)
                            if (Extent == o.Extent)
                                return BoxAlignment == o.BoxAlignment;
            return false;
        }

        /// <summary>
        /// Private to this class, so calls here use this five-attribute version. The first three
        /// steps match the base hash, then Extent and BoxAlignment follow.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, Entry<IfcId> extent_4, Entry<IfcId> boxAlignment_5)
        {
            Crc32 ch = new Crc32();
            ch.Add(literal_1);
            ch.Add(placement_2);
            ch.Add((byte)path_3.Data);
            if (path_3.Data == DataEntry.Value)
                ch.Add((byte)path_3.Value);
            ch.Add(extent_4);
            ch.Add(boxAlignment_5);
            return ch.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors the base deep hash, with Extent and BoxAlignment hashed through their targets
        /// after Path and before the add-on set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var ch = new Crc32();
            ch.AddDeepHash(Database, Literal, addOns);
            ch.AddDeepHash(Database, Placement, addOns);
            ch.Add((byte)Path.Data);
            if (Path.Data == DataEntry.Value)
                ch.Add((byte)Path.Value);
            ch.AddDeepHash(Database, Extent, addOns);
            ch.AddDeepHash(Database, BoxAlignment, addOns);
            // With no add-on map, or no entry for this id, a null set is hashed.
            var myAddOnsAll = addOns != null && addOns.TryGetValue(IfcId, out var myAddOnsAddsOn) ? myAddOnsAddsOn : null;
            ch.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOnsAll, addOns, true));
            return ch.Inverse;
        }

        /// <summary>
        /// Compares objects that may live in different databases, returning false at the first
        /// difference. The four references are followed in each, Path is compared by value, then
        /// both add-on sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            // A null item or any other type, including a plain IfcTextLiteral, is never equal.
            if (!(item is IfcTextLiteralWithExtent o))
                return false;
            if (!Database.DeepEquals(Literal, thisAddOns, o.Database, o.Literal, itemAddOns))
                return false;
            if (!Database.DeepEquals(Placement, thisAddOns, o.Database, o.Placement, itemAddOns))
                return false;
            if (Path != o.Path)
                return false;
            if (!Database.DeepEquals(Extent, thisAddOns, o.Database, o.Extent, itemAddOns))
                return false;
            if (!Database.DeepEquals(BoxAlignment, thisAddOns, o.Database, o.BoxAlignment, itemAddOns))
                return false;
            // Either side without an add-on entry is compared as a null set.
            var myAddOnsAll = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var myAddOnsAddsOn) ? myAddOnsAddsOn : null;
            var otherAddOnsAll = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherAddOnsAddsOn) ? otherAddOnsAddsOn : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOnsAll, thisAddOns, o.Database, otherAddOnsAll, itemAddOns, true);
        }
    }
}
