/*
 * Models an IFC relationship that places a set of element ids inside one spatial structure id, and
 * handles its creation, STEP-style parsing and output, copying between databases, pruning and
 * comparison. The public constructor computes a content hash and registers the object, while the
 * private one only stores fields, so deep copying can build an unregistered probe before deciding
 * whether to register. Content equality and ComputeContentHash both cover Name, Description,
 * RelatedElements and RelatingStructure and leave out GlobalId and OwnerHistory. Deep copy and
 * deep equality also walk add-on lists keyed by IfcId.
 */
using Obtevia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcRelContainedInSpatialStructure : IfcRelConnects
    {
        /// <summary>
        /// Contained element ids; every reader first checks that Data is DataEntry.Value and the
        /// collection is non-null, then skips null ids.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedElements;
        /// <summary>
        /// The single containing structure; RespawnRelationship removes the relationship when this
        /// is unset, null or deprecated.
        /// </summary>
        public readonly Entry<IfcId> RelatingStructure;



        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelContainedInSpatialStructure;
        }



        /// <summary>
        /// Registers the new object in the database right after the field-storing constructor runs,
        /// so every caller of this overload adds an object.
        /// </summary>
        public IfcRelContainedInSpatialStructure(IfcDatabase database, IfcId id,
															Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
            : this(database, id,
														globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6, ComputeContentHash(name_3, description_4, relatedElements_5, relatingStructure_6))
		{ AddToDatabase(); }



	    /// <summary>
	    /// Stores fields without registering, which lets SpawnDeepCopyTo build a probe with a null
	    /// database and a precomputed hash.
	    /// </summary>
	    private IfcRelContainedInSpatialStructure(IfcDatabase database, IfcId id,
															Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6, uint contentHash)
            : base(database, id,
															globalId_1, ownerHistory_2, name_3, description_4, contentHash)
	    {
            RelatedElements = relatedElements_5;
            RelatingStructure = relatingStructure_6;
	    }



        /// <summary>
        /// Rejects a GlobalId the database already holds and takes the next id, e.g. MaxIfcId() 41
        /// gives 42.
        /// </summary>
        public static IfcRelContainedInSpatialStructure Spawn(IfcDatabase db,
															Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcRelContainedInSpatialStructure.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcRelContainedInSpatialStructure(db, new IfcId(db.MaxIfcId() + 1),
															globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
        }



        /// <summary>
        /// Reads fields from index 1 onward, since the GlobalId arrives already parsed; a token
        /// past the end of the list becomes "$", the STEP marker for an unset value.
        /// </summary>
        public static (bool success, IfcBase element) TryRelContainedInSpatialStructureFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            bool dataSuccess = true;

			string token;

			token = data.Count > 1 ? data[1] : "$";
			// A bad token does not stop parsing: the error is reported, a null entry is put in its
			// place and dataSuccess becomes false, yet the element is still built and registered.
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> ownerHistory_2)) { dataSuccess = false; Messages.Handle(Messages.Type.Error, "IfcRelContainedInSpatialStructure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			token = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> name_3)) { dataSuccess = false; Messages.Handle(Messages.Type.Error, "IfcRelContainedInSpatialStructure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			token = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> description_4)) { dataSuccess = false; Messages.Handle(Messages.Type.Error, "IfcRelContainedInSpatialStructure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			token = data.Count > 4 ? data[4] : "$";
			// The fallback here is an empty id collection instead of a null value, so later code
			// that reads the collection finds an empty list.
			if (!ImportIO.TryFromIfcString(token, out Entry<ReadOnlyCollection<IfcId>> relatedElements_5)) { dataSuccess = false; Messages.Handle(Messages.Type.Error, "IfcRelContainedInSpatialStructure " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + token); relatedElements_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			token = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(token, out Entry<IfcId> relatingStructure_6)) { dataSuccess = false; Messages.Handle(Messages.Type.Error, "IfcRelContainedInSpatialStructure " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + token); relatingStructure_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            return (dataSuccess, new IfcRelContainedInSpatialStructure(database, id,
															globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6));
        }



        public override string ToString()
        {
            // Name and Description use SelectToIfcString with the database, while the other fields
            // are written with plain ToIfcString.
            return IfcId.ToIfcString() + "= IFCRELCONTAINEDINSPATIALSTRUCTURE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + RelatedElements.ToIfcString() + "," + RelatingStructure.ToIfcString() + ");";
        }



        public override IfcId GetRelatingObjectId()
        {
            return RelatingStructure.Value;
        }



        public override IEnumerable<IfcId> GetRelatedObjectIds()
        {
            // Yields nothing when the list is unset or null, so callers get an empty sequence
            // rather than an exception.
            if (RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
			foreach (var id in RelatedElements.Value.Where(id => !id.IsNull))
                yield return id;
		}



        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first, then contained elements, then the structure, and null
            // ids are dropped at each step.
            foreach (var id in base.ReferencedIfcIds())
                yield return id;

            if (RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
			foreach (var id in RelatedElements.Value.Where(id => !id.IsNull))
                yield return id;

            if (RelatingStructure.Data == DataEntry.Value)
            {
	            var id = RelatingStructure.Value;
	            if (!id.IsNull) yield return RelatingStructure.Value;
			}
		}



        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this object's own id, is translated through map, so map must
            // already hold entries for all of them; the GlobalId is reused unchanged.
            var tmp_id = IfcId.IfcIdCopy(map);
			var tmp_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var tmp_name_3 = Name.IfcIdCopy(map);
			var tmp_description_4 = Description.IfcIdCopy(map);
			var tmp_relatedElements_5 = RelatedElements.IfcIdCopy(map);
			var tmp_relatingStructure_6 = RelatingStructure.IfcIdCopy(map);

			new IfcRelContainedInSpatialStructure(other, tmp_id,
															GlobalId, tmp_ownerHistory_2, tmp_name_3, tmp_description_4, tmp_relatedElements_5, tmp_relatingStructure_6);
        }



        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id that is already mapped was copied or matched before, so the method returns at
            // once and repeated or cyclic calls create no duplicate.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced objects are spawned first, so the fields below hold target-side ids
                // and the hash matches what a copy in the target would store.
                var tmp_ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tmp_name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tmp_description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tmp_relatedElements_5 = RelatedElements.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tmp_relatingStructure_6 = RelatingStructure.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // A clash with a GlobalId already in the target gets a fresh guid, so a copy never
                // reuses a guid the target holds.
                var tmp_guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
	            var tmp_contentHash = ComputeContentHash(tmp_name_3, tmp_description_4, tmp_relatedElements_5, tmp_relatingStructure_6);

				// The probe is built through the private constructor with no database, so it is
				// only used for the hash lookup and is never registered.
				var existing = target.ExistingIfcId(new IfcRelContainedInSpatialStructure(null,IfcId.Null,

                        tmp_guid, tmp_ownerHistory_2, tmp_name_3, tmp_description_4, tmp_relatedElements_5, tmp_relatingStructure_6, tmp_contentHash));
	            if (existing != null)
		            foreach (var id in existing.OrderBy(x => x.Id))
		            {
			            var other = (IfcRelContainedInSpatialStructure) target.GetObject(id);
			            if (DeepEquals(thisAddOns, other, targetAddOns, false))
			            {
				            map.Add(IfcId, id);
				            return;
			            }
		            }

				var spawned = new IfcRelContainedInSpatialStructure(target, new IfcId(target.MaxIfcId() + 1), tmp_guid,  tmp_ownerHistory_2, tmp_name_3, tmp_description_4, tmp_relatedElements_5, tmp_relatingStructure_6, tmp_contentHash);
				// Registration is explicit here because the private constructor skips it.
				spawned.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so an add-on that points
                // back at this object finds its target id in map.
                map.Add(IfcId, spawned.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                    foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
	                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
			}
        }



        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }



        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
        {
            // Returns IfcId.Null when the relationship is deleted, null when it is kept unchanged,
            // and the new id when it is rebuilt.
            var changed = false;

            // A relationship with no contained elements left is deleted, e.g. elements {7} with
            // deprecations {7}.
            if (RelatedElements.Data != DataEntry.Value || RelatedElements.Value == null || RelatedElements.Value.Count == 0 || RelatedElements.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            var tmpRelatedElements = RelatedElements;
            if (RelatedElements.Value.Any(id => deprecations.Contains(id)))
            {
                // Keeps only the ids that are not deprecated, e.g. elements {5,7} with
                // deprecations {7} become {5}.
                tmpRelatedElements = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedElements.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                changed = true;
            }

            // This check comes after the element filtering, so a deprecated structure deletes the
            // relationship even when the element list was also changed.
            if (RelatingStructure.Data != DataEntry.Value || RelatingStructure.Value.IsNull || deprecations.Contains(RelatingStructure.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }

            if (!changed) return null;

            // The old object is removed before its replacement is built with the same GlobalId, so
            // the database never holds both at once.
            Database.RemoveObject(IfcId);
            return new IfcRelContainedInSpatialStructure(Database, new IfcId(Database.MaxIfcId() + 1),
											GlobalId, OwnerHistory, Name, Description, tmpRelatedElements, RelatingStructure).IfcId;
        }



        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcRelContainedInSpatialStructure other)) return false;
            // SameData adds GlobalId and OwnerHistory to the fields checked by SameContent.
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;
            return SameContent(other);
        }



        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcRelContainedInSpatialStructure other)) return false;
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            // The element list goes through the express-set comparison, in the same way
            // ComputeContentHash uses AddExpressSet for it.
            if (!RelatedElements.ContentEqualsExpressSet(other.RelatedElements)) return false;
            if (RelatingStructure != other.RelatingStructure) return false;
            return true;
        }



        /// <summary>
        /// Hashes exactly the fields that SameContent compares, so objects that differ only in
        /// GlobalId or OwnerHistory share a hash and ExistingIfcId can offer them as candidates.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
        {
            var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.AddExpressSet(relatedElements_5);
			crc.Add(relatingStructure_6);
            return crc.Inverse;
        }



        public override IEnumerable<IfcId> AddOnTo()
        {
            // Returns an empty sequence, so this relationship never reports itself as an add-on to
            // another object.
            return Enumerable.Empty<IfcId>();
        }



        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();

            // Each reference is hashed through the objects it points to in Database, not through
            // its raw id.
            crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHashExpressSet(Database, RelatedElements, addOns);
			crc.AddDeepHash(Database, RelatingStructure, addOns);

            // When there is no add-on map, or no entry for this id, null is passed on as this
            // object's add-on list.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var found) ? found : null;
            crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));

            return crc.Inverse;
        }



        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcRelContainedInSpatialStructure other)) return false;

            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(RelatedElements, thisAddOns, other.Database, other.RelatedElements, itemAddOns)) return false;
            if (!Database.DeepEquals(RelatingStructure, thisAddOns, other.Database, other.RelatingStructure, itemAddOns)) return false;

            // Add-on lists are looked up by each side's own id, and the two lists are compared as
            // a set across the two databases.
            var leftnodes = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var left) ? left : null;
			var rightnodes = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var right) ? right : null;
			return Database.DeepEqualsExpressSet(leftnodes, thisAddOns, other.Database, rightnodes, itemAddOns, true);
        }



	}

}
