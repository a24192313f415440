/*
 * Represents an advanced face with a set of bounds, a face surface reference and a same-sense
 * flag, all held by the base face-surface class and stored in an IfcDatabase where equal content
 * is looked up before new objects are added. Objects come from import parsing, from Spawn, from
 * plain copies into another database, or from deep copies that reuse deep-equal objects in the
 * target. The public constructor registers the object with the database and the private one does
 * not, so lookups can use unregistered probes with a null database. A CRC32 content hash over the
 * three attributes selects candidates, and SameContent or DeepEquals confirms them. SameSense is a
 * plain value and is copied unchanged wherever references are remapped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

#pragma warning disable CS0660,CS0661,CS1591

namespace NotIfc.Ifc4
{
    public sealed class IfcAdvancedFace : IfcFaceSurface
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcAdvancedFace;
        }
            
        /// <summary>
        /// Computes the content hash and registers the object, so import and AddCopyTo create
        /// registered objects in one step.
        /// </summary>
        public IfcAdvancedFace(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3) 
            : this(database, id, bounds_1, faceSurface_2, sameSense_3, ComputeContentHash(bounds_1, faceSurface_2, sameSense_3))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Passes all attributes and the precomputed hash to the base class and skips registration;
        /// this serves probes and instances that are registered explicitly afterwards.
        /// </summary>
        private IfcAdvancedFace(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3, UInt32 contentHash) 
            : base(database, id, bounds_1, faceSurface_2, sameSense_3, contentHash)
        {
        }

        /// <summary>
        /// Returns the lowest-id object in db with matching content, or registers a new one at
        /// MaxIfcId plus one; with matches at ids 7 and 3 it returns 3, and with no match and
        /// MaxIfcId 100 it creates id 101.
        /// </summary>
        public static IfcAdvancedFace Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
        {
            var contentHash = ComputeContentHash(bounds_1, faceSurface_2, sameSense_3);
            // The probe has a null database and a null id and carries only the content and hash
            // for the lookup.
            var ids = db.ExistingIfcId(new IfcAdvancedFace((IfcDatabase)null, IfcId.Null, bounds_1, faceSurface_2, sameSense_3, contentHash));
            if (ids != null)
                return (IfcAdvancedFace)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            var newInstance = new IfcAdvancedFace(db, new IfcId(db.MaxIfcId() + 1), bounds_1, faceSurface_2, sameSense_3, contentHash);
            newInstance.AddToDatabase();
            return newInstance;
        }

        /// <summary>
        /// Tries to create a function IfcAdvancedFace from an Ifc-string. The <paramref name="data"/> defines the attributes to be passed to the constructor.
        /// </summary>
        /// <param name="database">The NotIfc data service.</param>
        /// <param name="id">The id that is used for creating the object. This id will be returned by the property IfcId.</param>
        /// <param name="data">A list of strings that represents the attriubutes that are to be passed to the constructor.</param>
        /// <param name="c">A unique identifier that is passed to the constructor.</param>
        /// <returns></returns>
        public static (bool, IfcBase) TryAdvancedFaceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            var success = true;
            string value;
            // Absent positions default to "$"; if data has two entries, SameSense is parsed from
            // "$".
            value = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<ReadOnlyCollection<IfcId>> bounds_1))
            {
                // Each failed attribute is logged as an error and replaced by a null entry, and
                // the remaining attributes are still parsed, so one call can report several
                // errors.
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAdvancedFace " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
                bounds_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            value = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> faceSurface_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAdvancedFace " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                faceSurface_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<bool> sameSense_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAdvancedFace " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + value);
                sameSense_3 = new Entry<bool>(DataEntry.Null, false);
            }
            // The object is built and registered under the given id even when success is false.
            return (success, new IfcAdvancedFace(database, id, bounds_1, faceSurface_2, sameSense_3));
        }

        public override string ToString()
        {
            // Produces one line of the form id= IFCADVANCEDFACE(bounds,faceSurface,sameSense); in
            // attribute order.
            return this.IfcId.ToIfcString() +
            "= IFCADVANCEDFACE(" +
                Bounds.ToIfcString() + ","
                + FaceSurface.ToIfcString() + ","
                + SameSense.ToIfcString()
            + ");";
        }

        /// <summary>
        /// Adds no references of its own, so the result is exactly the base class references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
        }
        
        /// <summary>
        /// Bounds and FaceSurface are translated through map, while SameSense is passed through
        /// because it holds no id.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var idCopy = IfcId.IfcIdCopy(map);
            var bounds_1 = Bounds.IfcIdCopy(map);
            var faceSurface_2 = FaceSurface.IfcIdCopy(map);
            var _ = new IfcAdvancedFace(other, idCopy, bounds_1, faceSurface_2, SameSense);
        }

        /// <summary>
        /// Returns early for objects already in map, which also keeps map.Add from throwing on a
        /// duplicate key. It spawns referenced objects first so the hash is computed over target
        /// ids, reuses the first deep-equal candidate in ascending id order, and otherwise
        /// registers a new object at MaxIfcId plus one.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId))
                return;
            var bounds_1 = Bounds.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var faceSurface_2 = FaceSurface.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // SameSense is hashed as it is, since it has the same value in both databases.
            var contentHash = ComputeContentHash(bounds_1, faceSurface_2, SameSense);
            var ids = target.ExistingIfcId(new IfcAdvancedFace((IfcDatabase)null, IfcId.Null, bounds_1, faceSurface_2, SameSense, contentHash));
            if (ids != null)
            {
                foreach (IfcId id in ids.OrderBy(x => x.Id))
                {
                    var existing = (IfcAdvancedFace)target.GetObject(id);
                    // A candidate found through the hash is accepted only if DeepEquals also
                    // matches its referenced objects and add-on lists.
                    if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            var newInstance = new IfcAdvancedFace(target, new IfcId( target.MaxIfcId()+1 ), bounds_1, faceSurface_2, SameSense, contentHash);
            newInstance.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, and each add-on that resolves in
            // the source database receives the new id directly as its hook.
            map.Add(IfcId, newInstance.IfcId);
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
            // Bounds use the ExpressSet comparison that matches AddExpressSet in the hash, while
            // FaceSurface and SameSense are compared with ==.
            if (item == null || !(item is IfcAdvancedFace x) || !Bounds.ContentEqualsExpressSet(x.Bounds) || !(FaceSurface == x.FaceSurface) || !(SameSense == x.SameSense))
                return false;

            return true;
        }
        
        /// <summary>
        /// Hash order is bounds, face surface, then sense; Spawn and SpawnDeepCopyTo pass this hash
        /// with each probe to ExistingIfcId, so content that SameContent treats as equal must keep
        /// hashing equal.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> bounds_1, Entry<IfcId> faceSurface_2, Entry<bool> sameSense_3)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddExpressSet(bounds_1);
            crc32.Add(faceSurface_2);
            crc32.Add(sameSense_3);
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
        /// Hashes Bounds and FaceSurface deeply through Database and SameSense by value, then the
        /// add-on list stored under this id, or null when addOns is null or has no entry.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32 ();
            crc32.AddDeepHashExpressSet(Database, Bounds, addOns);
            crc32.AddDeepHash(Database, FaceSurface, addOns);
            crc32.Add(SameSense);
            var itemAddOns = addOns != null && addOns.TryGetValue(IfcId, out var a) ? a : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compares in the same order as DeepHash and returns false at the first difference; add-on
        /// lists are looked up under each object's own id in its own dictionary.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null || !(item is IfcAdvancedFace x)) 
                return false;
            if (!Database.DeepEqualsExpressSet(Bounds, thisAddOns, x.Database, x.Bounds, itemAddOns))
                return false;
            if (!Database.DeepEquals(FaceSurface, thisAddOns, x.Database, x.FaceSurface, itemAddOns))
                return false;
            // SameSense holds no reference, so plain equality is enough.
            if (!(SameSense == x.SameSense))
                return false;
            var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var s) ? s : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var o) ? o : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, selfAddOns, thisAddOns, x.Database, otherAddOns, itemAddOns, true);
        }
    }
}
