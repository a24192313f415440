/*
 * Represents a relationship that ties a set of related objects to one relating resource, stored in
 * an IfcDatabase. Objects are created in three ways: the public constructor hashes the content and
 * registers the object, Spawn does the same with a fresh id, and the parser builds an object from
 * STEP attribute strings. A content hash covers every attribute except GlobalId and OwnerHistory.
 * SpawnDeepCopyTo passes a detached object carrying that hash to ExistingIfcId on the target, then
 * checks each candidate with DeepEquals before creating a new object. RespawnRelationship removes
 * or rebuilds the relationship when referenced ids are deprecated.
 */
using Obtevia;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Linq;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Obtevia;

namespace NotIfc.Ifc4
    {
    /// <summary>
    /// Sealed IfcRelAssigns subtype whose one extra attribute, RelatingResource, is the seventh
    /// STEP attribute after the six inherited ones.
    /// </summary>
    public sealed class IfcRelAssignsToResource : IfcRelAssigns
    {
        /// <summary>
        /// Holds both a DataEntry state and an id; GetRelatingObjectId returns its Value without
        /// looking at the state.
        /// </summary>
        public readonly Entry<IfcId> RelatingResource;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelAssignsToResource;
        }

        /// <summary>
        /// The hash is computed from the raw arguments before delegating, and AddToDatabase runs
        /// only after every field is set.
        /// </summary>
        public IfcRelAssignsToResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingResource_7)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingResource_7,
                  ComputeContentHash(name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingResource_7))
        {
            // The private constructor never calls AddToDatabase, so it builds a detached object;
            // SpawnDeepCopyTo relies on this for its lookup probe.
            AddToDatabase();
        }

        /// <summary>
        /// Sets fields only and accepts a null database, as in the probe built by SpawnDeepCopyTo.
        /// </summary>
        private IfcRelAssignsToResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingResource_7, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, contentHash)
        {
            RelatingResource = relatingResource_7;
        }

        public static IfcRelAssignsToResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingResource_7)
        {
            // A GlobalId already in the database is rejected before any id is allocated; otherwise
            // the new id is one above the current maximum, e.g. a maximum of 41 gives 42.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcRelAssignsToResource.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcRelAssignsToResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatedObjectsType_6, relatingResource_7);
        }

        /// <summary>
        /// Reads attributes by STEP position: data[0] is not read here because the GlobalId arrives
        /// as globalId_1, and indices 1 to 6 map to OwnerHistory, Name, Description,
        /// RelatedObjects, RelatedObjectsType and RelatingResource. Each failed parse logs an
        /// error, substitutes a Null entry and clears the flag. The object is still built and
        /// returned together with false.
        /// </summary>
        public static (bool, IfcBase) TryRelAssignsToResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            
        var  ok_RelAssignsToResource = true;

        // An index past the end of data is read as "$", an unset attribute; with data.Count 4, s_3
        // and every later string become "$".
        var  s_0 = 1 < data.Count ? data[1] : "$";
        Entry<IfcId> entry_0;
        if (!ImportIO.TryFromIfcString(s_0, out entry_0))
        {
            ok_RelAssignsToResource = false;
            Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_0);
            entry_0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        var  s_1 = 2 < data.Count ? data[2] : "$";
        Entry<IfcId> entry_1;
        if (!ImportIO.TryFromIfcString(s_1, out entry_1))
        {
            ok_RelAssignsToResource = false;
            Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_1);
            entry_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        var  s_2 = 3 < data.Count ? data[3] : "$";
        Entry<IfcId> entry_2;
        if (!ImportIO.TryFromIfcString(s_2, out entry_2))
        {
            ok_RelAssignsToResource = false;
            Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s_2);
            entry_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        var  s_3 = 4 < data.Count ? data[4] : "$";
        Entry<ReadOnlyCollection<IfcId>> entry_3;
        if (!ImportIO.TryFromIfcString(s_3, out entry_3))
        {
            ok_RelAssignsToResource = false;
            Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s_3);
            // A failed set parse falls back to a shared empty collection, not null, so later reads
            // of Value see no items.
            entry_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
        }

        var  s_4 = 5 < data.Count ? data[5] : "$";
        Entry<IfcObjectTypeEnum> entry_4;
        if (!ImportIO.TryFromIfcString(s_4, out entry_4))
        {
            ok_RelAssignsToResource = false;
            Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcObjectTypeEnum> from " + s_4);
            entry_4 = new Entry<IfcObjectTypeEnum>(DataEntry.Null, IfcObjectTypeEnum.NULL);
        }

        var  s_5 = 6 < data.Count ? data[6] : "$";
        Entry<IfcId> entry_5;
        // Only RelatingResource is parsed as a SELECT, which needs the database to resolve it.
        if (!ImportIO.TrySelectFromIfcString(s_5, database, out entry_5))
        {
            ok_RelAssignsToResource = false;
            Obtevia.Messages.Handle(Messages.Type.Error, "IfcRelAssignsToResource " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s_5);
            entry_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        // The public constructor is used, so even a partly failed parse adds the object to the
        // database.
        return (ok_RelAssignsToResource, new IfcRelAssignsToResource(database, id, globalId_1, entry_0, entry_1, entry_2, entry_3, entry_4, entry_5));

        }

        public override string ToString()
        {
            // Name, Description and RelatingResource are written through SelectToIfcString with
            // the database; the other attributes are written directly.
            return this.IfcId.ToIfcString() + "= IFCRELASSIGNSTORESOURCE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatedObjects.ToIfcString() + "," + RelatedObjectsType.ToIfcString() + "," + RelatingResource.SelectToIfcString(Database) + ");";
        }

        public override IfcId GetRelatingObjectId()
        {
            return RelatingResource.Value;
        }

        /// <summary>
        /// Yields nothing when RelatedObjects is unset or holds a null collection, and skips null
        /// ids inside the set.
        /// </summary>
        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            if (RelatedObjects.Data == DataEntry.Value)
            {
                if (RelatedObjects.Value != null)
                {
                    foreach (var item in RelatedObjects.Value.Where(id => !id.IsNull))
                    {
                        yield return item;
                    }
                }
            }
        }

        /// <summary>
        /// Appends RelatingResource to the ids reported by the base, but only when it holds a value
        /// that is not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() 
        { 
            foreach (var referenced in base.ReferencedIfcIds()) 
            {
			    yield return referenced;
		    }

        
            if (RelatingResource.Data == DataEntry.Value) 
            {
                var item = RelatingResource.Value;
                if (!item.IsNull) 
                {
                    yield return RelatingResource.Value;
                }
            }
        
        }
        

        

        /// <summary>
        /// Every reference is remapped through map, while GlobalId and RelatedObjectsType are
        /// carried over unchanged; the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects.IfcIdCopy(map);
            Entry<IfcId> relatingResource_7 = RelatingResource.IfcIdCopy(map);

            new IfcRelAssignsToResource(other, id, GlobalId, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingResource_7);
        }

        /// <summary>
        /// The map also serves as a visited set, so each source object is copied at most once.
        /// Referenced entries are spawned first so that their target ids exist for the hash and the
        /// comparison. An equal object already in the target is reused; only when none matches is a
        /// new one added and this object's add-ons spawned onto it.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(this.IfcId))
                return;

            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> relatingResource_7 = RelatingResource.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            // The source GlobalId is kept if the target lacks it; otherwise a fresh guid is used
            // so the target never holds the same guid twice.
            QGuid qGuid = (target.GetIfcIdForGuid(GlobalId) == null) ? GlobalId : target.SpawnGuid();

            uint contentHash = ComputeContentHash(name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingResource_7);

            // The probe has a null database and IfcId.Null and is never registered; it only
            // carries the attributes and hash for the lookup.
            var ifcIds = target.ExistingIfcId(new IfcRelAssignsToResource(null, IfcId.Null, qGuid, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingResource_7, contentHash));

            if (ifcIds != null)
            {
                // Ordering by Id makes the choice deterministic when several target objects match,
                // e.g. ids 12 and 9 are tried as 9, then 12.
                foreach (var id in ifcIds.OrderBy(x => x.Id))
                {
                    var obj = (IfcRelAssignsToResource)target.GetObject(id);
                    if (DeepEquals(thisAddOns, obj, targetAddOns, false))
                    {
                        // The first deep match wins and its id becomes the mapping, so no new
                        // object is created.
                        map.Add(this.IfcId, id);
                        return;
                    }
                }
            }
            
            // Uses the private constructor with the hash already computed, so registration has to
            // be done explicitly on the next line.
            IfcRelAssignsToResource item = new IfcRelAssignsToResource(target, new IfcId(target.MaxIfcId() + 1), qGuid, ownerHistory_2, name_3, description_4, relatedObjects_5, RelatedObjectsType, relatingResource_7, contentHash);
            item.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so recursive spawns that reach
            // this id find it in map and stop.
            map.Add(this.IfcId, item.IfcId);

            List<IfcId> list;
            if (thisAddOns.TryGetValue(this.IfcId, out list))
            {
                if (list != null)
                {
                    // Add-on ids that no longer resolve in the source database are skipped.
                    foreach (var obj in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        obj.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing; AddOnTo reports no hooks for this type either.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        { }

        /// <summary>
        /// Returns IfcId.Null when the relationship is removed with no replacement, null when it is
        /// left untouched, and a new id when it is rebuilt. For example, related {5,6,7} with
        /// deprecations {6} gives removal and recreation with {5,7}, the same GlobalId and the id
        /// max+1. An unset or empty set, a fully deprecated set, or an unset, null or deprecated
        /// RelatingResource removes it.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            bool objectsDeleted = false;
            if (RelatedObjects.Data != DataEntry.Value || RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }

            var objects = RelatedObjects;
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id)))
            {
                // Builds the filtered set as a new collection, leaving the original entry
                // unchanged.
                objects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                objectsDeleted = true;
            }
            if (RelatingResource.Data != DataEntry.Value || RelatingResource.Value.IsNull || deprecations.Contains(RelatingResource.Value))
            {
                Database.RemoveObject(this.IfcId);
                return IfcId.Null;
            }

            if (!objectsDeleted)
                return null;
            // The old object is removed first; the replacement keeps every attribute except
            // RelatedObjects, which holds the filtered set.
            Database.RemoveObject(this.IfcId);
            return new IfcRelAssignsToResource(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, objects, RelatedObjectsType, RelatingResource).IfcId;
        }


        /// <summary>
        /// Requires equal GlobalId and OwnerHistory and then defers to SameContent; the braceless
        /// nested ifs fall through to false on the first mismatch.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcRelAssignsToResource pi)
                {
                    if (GlobalId == pi.GlobalId)
                    if (OwnerHistory == pi.OwnerHistory)
                    return SameContent(pi);
                }
            }
            return false;
        }

        /// <summary>
        /// RelatedObjects is compared as an EXPRESS set and the other fields with ==; the fields
        /// match those covered by ComputeContentHash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcRelAssignsToResource ci)
                {
                    if (Name == ci.Name)
                    if (Description == ci.Description)
                    if (RelatedObjects.ContentEqualsExpressSet(ci.RelatedObjects))
                    if (RelatedObjectsType == ci.RelatedObjectsType)
                    if (RelatingResource == ci.RelatingResource)
                    return true;
                }
            }
            return false;
        }




        

        /// <summary>
        /// Covers the same fields as SameContent. The enum is hashed as its state byte, plus the
        /// value byte only when a value is present, so a Null or unset entry never contributes a
        /// value byte.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcObjectTypeEnum> relatedObjectsType_6, Entry<IfcId> relatingResource_7)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            crc.AddExpressSet(relatedObjects_5);
            crc.Add((byte)relatedObjectsType_6.Data);
            if (relatedObjectsType_6.Data == DataEntry.Value)
                crc.Add((byte)relatedObjectsType_6.Value);
            ImportIO.Add(crc, relatingResource_7);
            return crc.Inverse;
        }

        /// <summary>
        /// This relationship is never attached to another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        { 
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors DeepEquals field by field, then mixes in a hash of the add-ons attached to this
        /// id, so objects that differ only in their add-ons hash differently.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHashExpressSet(Database, RelatedObjects, addOns);
            crc.Add((byte)RelatedObjectsType.Data);
            if (RelatedObjectsType.Data == DataEntry.Value)
                crc.Add((byte)RelatedObjectsType.Value);
			crc.AddDeepHash(Database, RelatingResource, addOns);

			List<IfcId> tList;
			// A null addOns dictionary or a missing entry passes a null list to the add-on hash.
			var tref = addOns != null && addOns.TryGetValue(this.IfcId, out tList) ? tList : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, tref, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Compares the same attributes as DeepHash, resolving references within each side's own
        /// database, and then compares both add-on lists as sets. GlobalId and OwnerHistory are not
        /// compared, so a copy with a new guid can still match.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
          
            var obj = item as IfcRelAssignsToResource;
            if (obj == null)
                return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, obj.Database, obj.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, obj.Database, obj.RelatedObjects, itemAddOns)) return false;
            // The enum holds no references, so it is compared directly.
            if (RelatedObjectsType != obj.RelatedObjectsType) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RelatingResource, thisAddOns, obj.Database, obj.RelatingResource, itemAddOns)) return false;

			List<IfcId> tList;
			var tref = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out tList) ? tList : null;
			List<IfcId> iList;
			var iref = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out iList) ? iList : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, tref, thisAddOns, obj.Database, iref, itemAddOns, true)) return false;

            return true;
        }
    }

}
