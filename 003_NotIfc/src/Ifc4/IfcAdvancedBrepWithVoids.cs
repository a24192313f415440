/*
 * Represents an advanced boundary representation solid that holds an outer shell reference and a
 * collection of void references, stored in an IfcDatabase where equal content is looked up before
 * new objects are added. Objects come from import parsing, from Spawn, from plain copies into
 * another database, or from deep copies that reuse deep-equal objects already in the target. The
 * public constructor registers the object with its database. The private one skips that step, so
 * Spawn and SpawnDeepCopyTo can build probes with a null database for lookup and register new
 * objects explicitly. A CRC32 content hash over both attributes selects candidates, and
 * SameContent or DeepEquals confirms them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

#pragma warning disable CS0660,CS0661,CS1591

namespace NotIfc.Ifc4
{
    public sealed class IfcAdvancedBrepWithVoids : IfcAdvancedBrep
    {
        /// <summary>
        /// Void references, held in an Entry so that an absent value can be told apart from a
        /// present collection; ReferencedIfcIds reads the collection only when Data is
        /// DataEntry.Value.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> Voids;
        
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAdvancedBrepWithVoids;
        }
            
        /// <summary>
        /// Registers the new object with database right after construction, so import and AddCopyTo
        /// need no separate AddToDatabase call.
        /// </summary>
        public IfcAdvancedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2) 
            : this(database, id, outer_1, voids_2, ComputeContentHash(outer_1, voids_2))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register, so a probe with a null database and
        /// IfcId.Null can be handed to ExistingIfcId without entering any database.
        /// </summary>
        private IfcAdvancedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2, UInt32 contentHash) 
            : base(database, id, outer_1, contentHash)
        {
            Voids = voids_2;
        }

        /// <summary>
        /// Returns an existing object with equal content if db has one, otherwise registers a new
        /// one; if the lookup yields ids 12 and 40 it returns the object with id 12, and if nothing
        /// matches and MaxIfcId is 57 the new object gets id 58.
        /// </summary>
        public static IfcAdvancedBrepWithVoids Spawn(IfcDatabase db, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2)
        {
            var contentHash = ComputeContentHash(outer_1, voids_2);
            // The probe carries the same content hash as a real object would; a null result leads
            // to creating a new object.
            var ids = db.ExistingIfcId(new IfcAdvancedBrepWithVoids((IfcDatabase)null, IfcId.Null, outer_1, voids_2, contentHash));
            if (ids != null)
                return (IfcAdvancedBrepWithVoids)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            var newInstance = new IfcAdvancedBrepWithVoids(db, new IfcId(db.MaxIfcId() + 1), outer_1, voids_2, contentHash);
            newInstance.AddToDatabase();
            return newInstance;
        }

        /// <summary>
        /// Tries to create a function IfcAdvancedBrepWithVoids from an Ifc-string. The <paramref name="data"/> defines the attributes to be passed to the constructor.
        /// </summary>
        /// <param name="database">The NotIfc data service.</param>
        /// <param name="id">The id that is used for creating the object. This id will be returned by the property IfcId.</param>
        /// <param name="data">A list of strings that represents the attriubutes that are to be passed to the constructor.</param>
        /// <param name="c">A unique identifier that is passed to the constructor.</param>
        /// <returns></returns>
        public static (bool, IfcBase) TryAdvancedBrepWithVoidsFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            var success = true;
            string value;
            // Missing trailing attributes default to "$", so a list with one entry parses Voids
            // from "$" instead of indexing past the end.
            value = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> outer_1))
            {
                // A parse failure is logged and replaced by a null entry, so parsing continues and
                // the object is still created and registered; the caller sees the failure only
                // through the false first tuple item.
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAdvancedBrepWithVoids " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<ReadOnlyCollection<IfcId>> voids_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAdvancedBrepWithVoids " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
                voids_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            // Uses the registering constructor with the id taken from the input, so the imported
            // object keeps that id.
            return (success, new IfcAdvancedBrepWithVoids(database, id, outer_1, voids_2));
        }

        public override string ToString()
        {
            // Writes one line of the form id= IFCADVANCEDBREPWITHVOIDS(outer,voids); with
            // attributes in constructor order.
            return this.IfcId.ToIfcString() +
            "= IFCADVANCEDBREPWITHVOIDS(" +
                Outer.ToIfcString() + ","
                + Voids.ToIfcString()
            + ");";
        }

        /// <summary>
        /// Yields the base class references first, then each non-null void id; an absent or null
        /// Voids collection adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (Voids.Data == DataEntry.Value && Voids.Value != null)
                foreach (var id in Voids.Value.Where(id => !id.IsNull))
                    yield return id;
        }
        
        /// <summary>
        /// Translates its own id and both references through map and builds the copy in other; the
        /// constructor registers it there, so the new reference is discarded.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = IfcId.IfcIdCopy(map);
            var outer_1 = Outer.IfcIdCopy(map);
            var voids_2 = Voids.IfcIdCopy(map);
            var _ = new IfcAdvancedBrepWithVoids(other, idCopy, outer_1, voids_2);
        }

        /// <summary>
        /// Copies this object and what it references into target, reusing a deep-equal object there
        /// when one exists, and records source id to target id in map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Objects already handled are skipped; this also keeps map.Add below from throwing on
            // a duplicate key.
            if (map.ContainsKey(IfcId))
                return;
            // Referenced objects are spawned first, so outer_1 and voids_2 hold target ids and the
            // hash and probe describe the content as it will look in target.
            var outer_1 = Outer.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var voids_2 = Voids.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var contentHash = ComputeContentHash(outer_1, voids_2);
            var ids = target.ExistingIfcId(new IfcAdvancedBrepWithVoids((IfcDatabase)null, IfcId.Null, outer_1, voids_2, contentHash));
            if (ids != null)
            {
                // Candidates are tried in ascending id order and the first deep-equal one wins, so
                // the lowest matching id is reused, as in Spawn.
                foreach (IfcId id in ids.OrderBy(x => x.Id))
                {
                    var existing = (IfcAdvancedBrepWithVoids)target.GetObject(id);
                    // A matching hash alone is not enough; DeepEquals also compares referenced
                    // objects and add-on lists across the two databases.
                    if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            var newInstance = new IfcAdvancedBrepWithVoids(target, new IfcId( target.MaxIfcId()+1 ), outer_1, voids_2, contentHash);
            newInstance.AddToDatabase();
            map.Add(IfcId, newInstance.IfcId);
            // Once the new object exists, add-ons attached to the source object are spawned with
            // the new target id as their hook; ids that do not resolve in the source database are
            // skipped.
            if (thisAddOns.TryGetValue(IfcId, out var itemAddOns) && itemAddOns != null)
                foreach(var addOn in itemAddOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
        }
        
        /// <summary>
        /// Spawning this type as an add-on has no effect.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item) 
        {
            // Outer is compared with ==, while Voids goes through the ExpressSet comparison, which
            // matches the AddExpressSet call in ComputeContentHash.
            if (item == null || !(item is IfcAdvancedBrepWithVoids x) || Outer != x.Outer)
                return false;

            return Voids.ContentEqualsExpressSet(x.Voids);
        }
        
        /// <summary>
        /// Hashes outer first, then voids; Spawn and SpawnDeepCopyTo pass this hash with each probe
        /// to ExistingIfcId, so content that SameContent treats as equal must keep hashing equal.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.Add(outer_1);
            crc32.AddExpressSet(voids_2);
            return crc32.Inverse;
        }

        /// <summary>
        /// This type hooks onto no other object, so it yields no ids.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Combines deep hashes of Outer and Voids, resolved through Database, with a hash of the
        /// add-on list stored under this id, or null when addOns is null or has no entry.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32 ();
            crc32.AddDeepHash(Database, Outer, addOns);
            crc32.AddDeepHashExpressSet(Database, Voids, addOns);
            var itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks the type, then Outer, then Voids across both databases, and stops at the first
        /// mismatch; finally it compares the add-on lists stored under each object's own id in its
        /// own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null || !(item is IfcAdvancedBrepWithVoids x)) 
                return false;
            if (!Database.DeepEquals(Outer, thisAddOns, x.Database, x.Outer, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(Voids, thisAddOns, x.Database, x.Voids, itemAddOns))
                return false;
            var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var s) ? s : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var o) ? o : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, x.Database, otherAddOns, itemAddOns, true);
        }
    }
}
