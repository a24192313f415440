/*
 * Models a relationship that ties one element (RelatingElement) to a single feature element
 * (RelatedFeatureElement), and moves it between IFC text, the in-memory database and other
 * databases. New objects enter through the public constructor or Spawn, and parsed objects through
 * TryRelProjectsElementFromIfcString. ToString writes the same fields back in the order they are
 * parsed. The copy methods thread a shared old-to-new id map through recursive IfcIdSpawn calls,
 * so a referenced object is created in the target before this relationship points at it.
 * ComputeContentHash, SameContent, DeepHash and DeepEquals decide when an existing target object
 * can be reused instead of creating a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcRelProjectsElement : IfcRelDecomposes
    {
        /// <summary>
        /// Reference to the host element; AddOnTo reports it as the object this relationship hangs
        /// from, and SpawnAddOnTo replaces it with the hook id.
        /// </summary>
        public readonly Entry<IfcId> RelatingElement;
        public readonly Entry<IfcId> RelatedFeatureElement;

        public override IfcClassId ClassId() { return IfcClassId.IfcRelProjectsElement; }

        //Constructor for new entities
        public IfcRelProjectsElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6, ComputeContentHash(name_3, description_4, relatingElement_5, relatedFeatureElement_6))
        { 
            // Only this public constructor calls AddToDatabase; the private constructor does not,
            // which lets SpawnDeepCopyTo build a lookup probe without that call here.
            AddToDatabase();
        }
        //Constructor with a precomputed content hash
        private IfcRelProjectsElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
                {
                    RelatingElement = relatingElement_5;
                    RelatedFeatureElement = relatedFeatureElement_6;
                }

        /// <summary>
        /// Creates a brand-new relationship in db with the next free id, for example id 121 when
        /// MaxIfcId is 120.
        /// </summary>
        public static IfcRelProjectsElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6)
        {
            // Rejects a duplicate GlobalId by throwing, so callers that cannot guarantee
            // uniqueness must pass a fresh guid.
            if(db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcRelProjectsElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelProjectsElement(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6);
        }

        //From IFC-file
        public static (bool, IfcBase) TryRelProjectsElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {            
            var isOk = true;
            string s;

            // Slot 0 is the GlobalId, which the caller has already parsed and passes in as
            // globalId_1. A missing trailing field reads as "$", so a record with only four items
            // gets "$" for RelatingElement and RelatedFeatureElement.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                // On a parse error the message is logged, a null entry is used in its place, and
                // parsing goes on, so every bad field is reported in one pass.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingElement_5))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                relatingElement_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatedFeatureElement_6))
            {
                isOk = false;
                Messages.Handle(Messages.Type.Error, "IfcRelProjectsElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                relatedFeatureElement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			// The object is built and added even when isOk is false; the flag only tells the
			// caller that at least one field was replaced.
			return (isOk, new IfcRelProjectsElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6));
        }

        //To IFC-file string
        public override string ToString()
        {
            // Fields are written in the same order the parser reads slots 1 to 5, after the
            // GlobalId, so the output can be read back in.
            return IfcId.ToIfcString() + "= IFCRELPROJECTSELEMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatingElement.ToIfcString() + "," + RelatedFeatureElement.ToIfcString() + ");";
        }
		
		//IfcRelationship methods
		public override IfcId GetRelatingObjectId()
		{
			return RelatingElement.Value;
		}
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Yields nothing when the feature reference is unset or holds a null id, so callers
			// can get an empty sequence.
			if(RelatedFeatureElement.Data == DataEntry.Value && !RelatedFeatureElement.Value.IsNull) yield return RelatedFeatureElement.Value;
		}

		//IfcBase methods
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first, then the two relationship ends, each skipped when unset
            // or null.
            foreach (var id in base.ReferencedIfcIds()) yield return id;
			if(RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull) yield return RelatingElement.Value;
			if(RelatedFeatureElement.Data == DataEntry.Value && !RelatedFeatureElement.Value.IsNull) yield return RelatedFeatureElement.Value;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
			IfcId ifcId_0;
			Entry<IfcId> ownerHistory_2;
			Entry<IfcId> name_3;
			Entry<IfcId> description_4;
			Entry<IfcId> relatingElement_5;
			Entry<IfcId> relatedFeatureElement_6;
            // Every reference, including this object's own id, is translated through map, while
            // the GlobalId is kept unchanged in the other database.
            ifcId_0 = IfcId.IfcIdCopy(map);
            ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            name_3 = Name.IfcIdCopy(map);
            description_4 = Description.IfcIdCopy(map);
            relatingElement_5 = RelatingElement.IfcIdCopy(map);
            relatedFeatureElement_6 = RelatedFeatureElement.IfcIdCopy(map);
            // The public constructor recomputes the content hash from the mapped ids and adds the
            // copy to other.
            new IfcRelProjectsElement(other, ifcId_0, GlobalId, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // The map doubles as a visited set, so an object reached twice during recursion is
            // copied only once.
            if (map.ContainsKey(IfcId) == false)
            {
                // Each reference is spawned into the target first, so the new entries already hold
                // target ids.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatingElement_5 = RelatingElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedFeatureElement_6 = RelatedFeatureElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source GlobalId unless the target already uses it; in that case a new
                // guid is made.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var contentHash = ComputeContentHash(name_3, description_4, relatingElement_5, relatedFeatureElement_6);
                // A detached probe with a null database and IfcId.Null exists only to ask the
                // target for objects with matching content.
                var matches = target.ExistingIfcId(new IfcRelProjectsElement(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6, contentHash));
                if (matches != null)
                {
                    // Candidates are tried in ascending id order and the first deep-equal one is
                    // reused. This makes the choice repeatable when several match.
                    foreach (var x in matches.OrderBy(x=>x.Id))
                    {
                        var el = target.GetObject(x);
                        if (DeepEquals(thisAddOns, (IfcRelProjectsElement)el, targetAddOns, false))
                        {
                            map.Add(this.IfcId, x);
                            return;
                        }
                    }
                }
                // No match was found, so a new object with the next free id is created; the
                // private constructor reuses the computed hash.
                var newRelProjectsElement = new IfcRelProjectsElement(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6, contentHash);
                newRelProjectsElement.AddToDatabase();
                map.Add(this.IfcId, newRelProjectsElement.IfcId);
                // Add-ons attached to this object in the source are copied next, each hooked onto
                // the new target id.
                if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
                {
                    foreach (var el in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        el.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newRelProjectsElement.IfcId);
                    }
                }
            }
        }
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (map.ContainsKey(IfcId) == false)
            {
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // As an add-on, the relationship points at the hook object in the target instead
                // of a copy of its own host.
                var relatingElement_5 = new Entry<IfcId>(DataEntry.Value, hookId);
                var relatedFeatureElement_6 = RelatedFeatureElement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // A fresh guid is always used here, because Spawn would throw on a guid the target
                // already holds.
                var globalId_1 = target.SpawnGuid();
                var newRelProjectsElement = IfcRelProjectsElement.Spawn(target, globalId_1, ownerHistory_2, name_3, description_4, relatingElement_5, relatedFeatureElement_6);
                map.Add(this.IfcId, newRelProjectsElement.IfcId);
                // Records the new object under hookId in targetAddOns, creating the list on first
                // use.
                if (targetAddOns.TryGetValue(hookId, out var list))
                {
                    list.Add(newRelProjectsElement.IfcId);
                }
                else
                {
                    targetAddOns.Add(hookId, new List<IfcId>() { newRelProjectsElement.IfcId });
                }
            }
        }
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            var willRespawn = false;
            // The relationship is removed and IfcId.Null returned as soon as either end is unset,
            // null or listed in deprecations.
            if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull && !deprecations.Contains(RelatingElement.Value))
            {
            }
            else
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            if (RelatedFeatureElement.Data == DataEntry.Value && !RelatedFeatureElement.Value.IsNull && !deprecations.Contains(RelatedFeatureElement.Value))
            {
            }
            else
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            // When both ends survive, null is returned and the object stays in place.
            if (!willRespawn) return null;
            Database.RemoveObject(IfcId);
			Entry<IfcId> relatingElement_5;
			Entry<IfcId> relatedFeatureElement_6;
            relatingElement_5 = RelatingElement;
            relatedFeatureElement_6 = RelatedFeatureElement;
            var newObj = new IfcRelProjectsElement(Database, new IfcId(Database.MaxIfcId()+1), GlobalId, OwnerHistory, Name, Description, relatingElement_5, relatedFeatureElement_6);
            return newObj.IfcId;
        }
		//Comparison section
        public override bool SameData(IIfcBase item)
        {
            // SameData also compares GlobalId and OwnerHistory, while SameContent ignores both,
            // matching what ComputeContentHash covers.
            return item is IfcRelProjectsElement elem && GlobalId == elem.GlobalId && OwnerHistory == elem.OwnerHistory && SameContent(elem);
        }
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcRelProjectsElement elem && Name == elem.Name && Description == elem.Description && RelatingElement == elem.RelatingElement && RelatedFeatureElement == elem.RelatedFeatureElement;
        }
        /// <summary>
        /// Hashes only the content fields, leaving out GlobalId and OwnerHistory, so equal content
        /// in different databases can give equal hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> relatingElement_5, Entry<IfcId> relatedFeatureElement_6)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(relatingElement_5);
            crc.Add(relatedFeatureElement_6);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
			// The host element is the only thing this relationship attaches to; an unset or null
			// reference gives an empty sequence.
			if (RelatingElement.Data == DataEntry.Value && !RelatingElement.Value.IsNull)
			{
				return new IfcId[] { RelatingElement.Value };
			}
			return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            // When hashed as an add-on, the host reference is left out, so add-ons on different
            // hosts can still hash alike.
            if(!callAsAddOn ) crc.AddDeepHash(Database, RelatingElement, addOns);
            crc.AddDeepHash(Database, RelatedFeatureElement, addOns);
            // Add-ons attached to this object are folded into the hash as a set, so two objects
            // with differing add-ons hash differently.
            var addOnList = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
            crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Returns false for null or for any other class before any field is compared.
            if (item==null || !(item is IfcRelProjectsElement obj)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, obj.Database, obj.Description, itemAddOns)) return false;
            // Mirrors DeepHash: the host reference is only compared when the object is not being
            // matched as an add-on.
            if (!callAsAddOn && !Database.DeepEquals(RelatingElement, thisAddOns, obj.Database, obj.RelatingElement, itemAddOns)) return false;
            if (!Database.DeepEquals(RelatedFeatureElement, thisAddOns, obj.Database, obj.RelatedFeatureElement, itemAddOns)) return false;
            var list1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l1) ? l1  : null;
            var list2 = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var l2) ? l2  : null;
			// Finally, the add-on lists of both objects must match as sets; a missing entry in
			// either dictionary is passed on as null.
			return Database.DeepEqualsExpressSet(list1, thisAddOns, obj.Database, list2, itemAddOns, true);
        }
    }
}
