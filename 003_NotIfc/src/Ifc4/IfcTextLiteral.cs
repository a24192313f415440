/*
 * Holds a text literal item with three attributes, a literal reference, a placement reference and
 * a text path, inside an IfcDatabase. An object enters a database either through the public
 * constructor, which hashes and registers it, or through Spawn and SpawnDeepCopyTo. Those two
 * first probe with an unregistered instance, so an equal object already present is reused. Shallow
 * comparison and the content hash use the stored ids, while DeepHash and DeepEquals follow the
 * referenced objects and the add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public class IfcTextLiteral : IfcGeometricRepresentationItem
    {
        public readonly Entry<IfcId> Literal;
        public readonly Entry<IfcId> Placement;
        public readonly Entry<IfcTextPath> Path;
        public override IfcClassId ClassId() => IfcClassId.IfcTextLiteral;

        /// <summary>
        /// Registers the object. The protected constructor it chains to does not, so probes and
        /// subclasses built through that one stay out of the database until AddToDatabase is
        /// called.
        /// </summary>
        public IfcTextLiteral(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3)
            : this(database, id, literal_1, placement_2, path_3, ComputeContentHash(literal_1, placement_2, path_3))
        {
            AddToDatabase();
        }

        protected IfcTextLiteral(IfcDatabase database, IfcId id, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3, uint contentHash)
            : base(database, id, contentHash)
        {
            Literal = literal_1;
            Placement = placement_2;
            Path = path_3;
        }

        public static IfcTextLiteral Spawn(IfcDatabase db, Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3)
        {
            uint contentHash = ComputeContentHash(literal_1, placement_2, path_3);
            // The probe has no database and a null id, so the lookup cannot add it.
            var existing = db.ExistingIfcId(new IfcTextLiteral(null, IfcId.Null, literal_1, placement_2, path_3, contentHash));
            if (existing != null)
                return (IfcTextLiteral)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
            // New ids follow the current maximum, e.g. 41 gives 42.
            var res = new IfcTextLiteral(db, new IfcId(db.MaxIfcId() + 1), literal_1, placement_2, path_3, contentHash);
            res.AddToDatabase();
            return res;
        }

        /// <summary>
        /// Parses the attributes in order and returns an object even after errors, together with a
        /// flag that is false if any attribute failed.
        /// </summary>
        public static (bool, IfcBase) TryTextLiteralFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string temp;
            bool success = true;

            temp = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcId> literal_1))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);
                // A missing trailing attribute is read as "$". A failed one is logged, becomes a
                // null entry, and parsing goes on, so one call can log several errors.
                literal_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TrySelectFromIfcString(temp, database, out Entry<IfcId> placement_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + temp);
                placement_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            temp = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(temp, out Entry<IfcTextPath> path_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcTextLiteral " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTextPath> from " + temp);
                path_3 = new Entry<IfcTextPath>(DataEntry.Null, IfcTextPath.NULL);
            }
            return (success, new IfcTextLiteral(database, id, literal_1, placement_2, path_3));
        }

        public override string ToString() => $"{ImportIO.ToIfcString(IfcId)}= IFCTEXTLITERAL("
        + $"{ImportIO.SelectToIfcString(Literal, Database)},"
        + $"{ImportIO.SelectToIfcString(Placement, Database)},"
        + $"{ImportIO.ToIfcString(Path)});";

        /// <summary>
        /// Path is an enum, so at most the two references are yielded, each only when set and not
        /// null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Literal.Data == DataEntry.Value)
            {
                var id = Literal.Value;
                if (!id.IsNull)
                    yield return Literal.Value;
            }
            if (Placement.Data == DataEntry.Value)
            {
                var id = Placement.Value;
                if (!id.IsNull)
                    yield return Placement.Value;
            }
        }
        /// <summary>
        /// Translates the own id and both references through map and keeps Path as is. The public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy_IfcId = IfcId.IfcIdCopy(map);
            var copy_Literal = Literal.IfcIdCopy(map);
            var copy_Placement = Placement.IfcIdCopy(map);
            new IfcTextLiteral(other, copy_IfcId, copy_Literal, copy_Placement, Path);
        }

        /// <summary>
        /// Copies this object and its references into target, reusing a deep-equal object there
        /// when one exists, and records the source-to-target id pair in map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A mapped id was handled earlier in this run, which also stops repeated work on
            // shared references.
            if (!map.ContainsKey(IfcId))
            {
                // References go first so their target ids are known before the hash and lookup
                // below.
                var spawn_Literal = Literal.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawn_Placement = Placement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var spawnContentHash = ComputeContentHash(spawn_Literal, spawn_Placement, Path);
                var existing = target.ExistingIfcId(new IfcTextLiteral(null, IfcId.Null, spawn_Literal, spawn_Placement, Path, spawnContentHash));
                if (existing != null)
                {
                    // Hash matches may still differ deeply, so each is checked with DeepEquals
                    // from the lowest id up and the first equal one is reused.
                    foreach (var existingId in existing.OrderBy(x => x.Id))
                    {
                        var o = (IfcTextLiteral)target.GetObject(existingId);
                        if (DeepEquals(thisAddOns, o, targetAddOns, false))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                }
                var res = new IfcTextLiteral(target, new IfcId(target.MaxIfcId() + 1),
                                             spawn_Literal, spawn_Placement, Path,
                                             spawnContentHash);
                res.AddToDatabase();
                map.Add(IfcId, res.IfcId);
                // Only a newly created object receives this object's add-ons, each spawned onto
                // its new id. Add-on ids that resolve to no object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var addsOn))
                    if (addsOn != null)
                        foreach (var add in addsOn.Select(id => Database.GetObject (id)).Where(x => x != null))
                            add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, res.IfcId);
           }
        }

        /// <summary>
        /// Empty, since this type never hooks onto another object, and AddOnTo likewise returns no
        /// ids.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        public override bool SameData(IIfcBase item) => SameContent(item);

        public override bool SameContent(IIfcBase item)
        {
            // The class id check rejects subclass instances, so a literal with extent never equals
            // a plain one. References are compared by id, not followed.
            if (item is IfcTextLiteral o)
                if (IfcClassId.IfcTextLiteral == o.ClassId())
                    if (Literal == o.Literal)
                        if (Placement == o.Placement)
                            return Path == o.Path;
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> literal_1, Entry<IfcId> placement_2, Entry<IfcTextPath> path_3)
        {
            Crc32 ch = new Crc32();
            ch.Add(literal_1);
            ch.Add(placement_2);
            // The path tag is always hashed and its value only when set, so a null path does not
            // hash its placeholder.
            ch.Add((byte)path_3.Data);
            if (path_3.Data == DataEntry.Value)
                ch.Add((byte)path_3.Value);
            return ch.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Works like the content hash, except that each reference adds the deep hash of its
        /// target. This object's add-on set, or null when it has none, comes last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var ch = new Crc32();
            ch.AddDeepHash(Database, Literal, addOns);
            ch.AddDeepHash(Database, Placement, addOns);
            ch.Add((byte)Path.Data);
            if (Path.Data == DataEntry.Value)
                ch.Add((byte)Path.Value);
            var myAddOnsAll = addOns != null && addOns.TryGetValue(IfcId, out var myAddOnsAddsOn) ? myAddOnsAddsOn : null;
            ch.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOnsAll, addOns, true));
            return ch.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcTextLiteral o))
                return false;
            if (IfcClassId.IfcTextLiteral != o.ClassId())
                return false;
            if (!Database.DeepEquals(Literal, thisAddOns, o.Database, o.Literal, itemAddOns))
                return false;
            if (!Database.DeepEquals(Placement, thisAddOns, o.Database, o.Placement, itemAddOns))
                return false;
            if (Path != o.Path)
                return false;
            var myAddOnsAll = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var myAddOnsAddsOn) ? myAddOnsAddsOn : null;
            var otherAddOnsAll = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otherAddOnsAddsOn) ? otherAddOnsAddsOn : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOnsAll, thisAddOns, o.Database, otherAddOnsAll, itemAddOns, true);
        }
    }
}
