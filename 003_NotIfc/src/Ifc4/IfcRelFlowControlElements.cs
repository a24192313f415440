/*
 * Defines the flow-control relationship record, which links one relating flow element to a set of
 * related control elements by IfcId. Records come from three places: parsed STEP attribute lists,
 * Spawn with a fresh id, or copies made into another database. Every public-constructor path
 * computes a CRC content hash and registers the record in its database. Copying remaps ids through
 * a shared old-to-new map and reuses a matching record in the target before creating one.
 * RespawnRelationship rebuilds or deletes the record when the ids it points to are deprecated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcRelFlowControlElements : IfcRelConnects
    {
        /// <summary>
        /// Only ids inside an entry whose Data is DataEntry.Value count as related objects; null
        /// ids in the collection are skipped wherever it is enumerated.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedControlElements;
        public readonly Entry<IfcId> RelatingFlowElement;
  
		public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRelFlowControlElements;
        }

        /// <summary>
        /// Hashes Name, Description, the related set and the relating element, but not GlobalId or
        /// OwnerHistory. It then registers the record, so every caller of this constructor gets a
        /// record that is already in the database.
        /// </summary>
        public IfcRelFlowControlElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedControlElements_5, Entry<IfcId> relatingFlowElement_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedControlElements_5, relatingFlowElement_6, ComputeContentHash(name_3,description_4,relatedControlElements_5,relatingFlowElement_6)) 
        { 
			AddToDatabase();		
		}

        /// <summary>
        /// Does not register the record. SpawnDeepCopyTo uses it to build a probe that is never
        /// added, and to build a copy that it adds explicitly.
        /// </summary>
        private IfcRelFlowControlElements(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedControlElements_5, Entry<IfcId> relatingFlowElement_6, UInt32 contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
        {           
            RelatedControlElements = relatedControlElements_5;
            RelatingFlowElement = relatingFlowElement_6;
        }

		/// <summary>
		/// The new id is one above the current maximum. A GUID that is already present throws
		/// instead of creating a second record with it.
		/// </summary>
		public static IfcRelFlowControlElements Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedControlElements_5, Entry<IfcId> relatingFlowElement_6) 
        { 
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
				throw new Exception("IfcRelFlowControlElements.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

			return new IfcRelFlowControlElements(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, relatedControlElements_5, relatingFlowElement_6);
		}

		/// <summary>
		/// Index 0 of data is not read here; the GlobalId arrives already parsed. Indices 1 to 5
		/// fill the other attributes, and a missing index is read as "$". A parse failure logs an
		/// error, substitutes a null entry and sets success to false. The record is still built and
		/// registered with whatever parsed, so the caller gets both the flag and the object.
		/// </summary>
		public static ValueTuple<bool,IfcBase> TryRelFlowControlElementsFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool success = true;

            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) 
			{
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) 
			{
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) 
			{
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> relatedControlElements_5)) 
			{
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // A failed set parse falls back to the empty id collection rather than a null
                // reference, so later code that reads Value still sees a collection.
                relatedControlElements_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            
            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relatingFlowElement_6)) 
			{
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcRelFlowControlElements " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                relatingFlowElement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

			// The public constructor adds the record to the database.
			return new ValueTuple<bool,IfcBase>(success, new IfcRelFlowControlElements(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedControlElements_5, relatingFlowElement_6));
		}

		/// <summary>
		/// Emits a STEP instance line with the attributes in the same order the parser reads them.
		/// Name and Description are written through the database because they are select-typed
		/// references.
		/// </summary>
		public override string ToString()
		{
			return this.IfcId.ToIfcString() + "= IFCRELFLOWCONTROLELEMENTS(" + GlobalId.ToIfcString() + ","
											+ OwnerHistory.ToIfcString() + "," 
											+ Name.SelectToIfcString(Database) + "," 
											+ Description.SelectToIfcString(Database) + "," 
											+ RelatedControlElements.ToIfcString() + "," 
											+ RelatingFlowElement.ToIfcString() + ");";
		}

		public override IfcId GetRelatingObjectId()
		{
			return RelatingFlowElement.Value;
        } 
		
		/// <summary>
		/// Yields nothing when the set entry is not a value or its collection is null.
		/// </summary>
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
            if (RelatedControlElements.Data == DataEntry.Value && RelatedControlElements.Value != null)
            {
                foreach(IfcId id in RelatedControlElements.Value.Where(id => id.IsNull == false))
                {
                    yield return id;
                }
            }
        }

		/// <summary>
		/// Base references come first, then the related ids, then the relating element. Null ids
		/// from any of them are left out.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
            foreach(IfcId id in base.ReferencedIfcIds())
            {
				yield return id;
            }

            if (RelatedControlElements.Data == DataEntry.Value && RelatedControlElements.Value != null)
            {
                foreach(IfcId id in RelatedControlElements.Value.Where(id => id.IsNull == false))
                {
                    yield return id;
                }
            }

            if (RelatingFlowElement.Data == DataEntry.Value)
            {
                IfcId relatingFlowElement = RelatingFlowElement.Value;
                if (relatingFlowElement.IsNull == false) 
                {
                    yield return RelatingFlowElement.Value;
                }
            }
        }

		/// <summary>
		/// Every id, including this record's own, is translated through map. The GlobalId is kept
		/// unchanged, and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2Copy = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3Copy = Name.IfcIdCopy(map);
            Entry<IfcId> description_4Copy = Description.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> relatedControlElements_5Copy = RelatedControlElements.IfcIdCopy(map);
            Entry<IfcId> relatingFlowElement_6Copy = RelatingFlowElement.IfcIdCopy(map);

            new IfcRelFlowControlElements(other, id, GlobalId, ownerHistory_2Copy, name_3Copy, description_4Copy, relatedControlElements_5Copy, relatingFlowElement_6Copy);
        }

		/// <summary>
		/// A record already present in map is skipped, which stops repeat work when several objects
		/// reach it. Referenced objects are spawned first, so their ids are in map before this
		/// record's entries are built from them.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId)) 
			{
				Entry<IfcId> ownerHistory_2Copy = OwnerHistory.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
				Entry<IfcId> name_3Copy = Name.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
				Entry<IfcId> description_4Copy = Description.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
				Entry<ReadOnlyCollection<IfcId>> relatedControlElements_5Copy = RelatedControlElements.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
				Entry<IfcId> relatingFlowElement_6Copy = RelatingFlowElement.IfcIdSpawn(Database,thisAddOns,target,targetAddOns,map);
                // The source GlobalId is kept unless the target already uses it, in which case the
                // target issues a new one.
                QGuid globalIdCopy = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();

                UInt32 contentHash = ComputeContentHash(name_3Copy, description_4Copy, relatedControlElements_5Copy, relatingFlowElement_6Copy);
                // The probe has no database and a null id and exists only to look up target
                // records with the same content hash. Candidates are tried in ascending id order,
                // so the lowest-numbered deep match is reused and no new record or add-ons are
                // made.
                if (target.ExistingIfcId(new IfcRelFlowControlElements(null, NotIfc.IfcId.Null, globalIdCopy, ownerHistory_2Copy, name_3Copy, description_4Copy, relatedControlElements_5Copy, relatingFlowElement_6Copy, contentHash)) is IEnumerable<IfcId> existing)
                {
                    foreach(IfcId otherId in existing.OrderBy(x => x.Id))
                    {
                        IfcRelFlowControlElements other = (IfcRelFlowControlElements)target.GetObject(otherId);
                        if (DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            map.Add(IfcId, otherId);
                            return;
                        }
                    }
                }
                // With no match, the copy takes the next free id in the target and is mapped
                // before add-ons are spawned. Each add-on is then hooked onto copy.IfcId.
                IfcRelFlowControlElements copy = new IfcRelFlowControlElements(target, new IfcId(target.MaxIfcId() + 1), globalIdCopy, ownerHistory_2Copy, name_3Copy, description_4Copy, relatedControlElements_5Copy, relatingFlowElement_6Copy, contentHash);
                copy.AddToDatabase();
                map.Add(IfcId,copy.IfcId);

                if(thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
                {
                    foreach(IfcBase addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map,thisAddOns,target,targetAddOns,copy.IfcId);
                    }
                }
			}
		}

		/// <summary>
		/// Does nothing, and AddOnTo yields nothing, so this relationship never hangs off another
		/// object as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId)
		{
        }

		/// <summary>
		/// Returns IfcId.Null when the record is deleted, the new id when it is rebuilt, and null
		/// when nothing changed. The record is deleted if its related set is absent, empty or
		/// entirely deprecated, or if its relating element is absent, null or deprecated.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) 
		{
			bool somethingChanged = false;
            if (RelatedControlElements.Data != DataEntry.Value || RelatedControlElements.Value == null || RelatedControlElements.Value.Count == 0 || RelatedControlElements.Value.All(id => deprecations.Contains(id)))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            Entry<ReadOnlyCollection<IfcId>> replaceRelatedControlElements_5 = RelatedControlElements;
            // For example, related {#10,#11} with #11 deprecated becomes {#10}. The set is
            // filtered before the relating element is checked, but a rebuild still waits for that
            // check to pass.
            if(RelatedControlElements.Value.Any(id => deprecations.Contains(id)))
            {
                replaceRelatedControlElements_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedControlElements.Value.Where(id => deprecations.Contains(id) == false).ToArray()));
                somethingChanged =  true;
            }

            if (RelatingFlowElement.Data != DataEntry.Value || RelatingFlowElement.Value.IsNull == true || deprecations.Contains(RelatingFlowElement.Value))
            {
                Database.RemoveObject(IfcId);
                return IfcId.Null;
            }
            if (somethingChanged == true)
            {
                Database.RemoveObject(IfcId);
                // The old record is removed before the replacement is created. The replacement
                // keeps the GlobalId, OwnerHistory, Name and Description and takes id Max+1.
                return new IfcRelFlowControlElements(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, replaceRelatedControlElements_5, RelatingFlowElement).IfcId;
            }
            return null;
        }

		/// <summary>
		/// Adds the GlobalId and OwnerHistory checks to SameContent; ids are compared directly, not
		/// the objects behind them.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			IfcRelFlowControlElements other = item as IfcRelFlowControlElements;
			if (other == null || GlobalId != other.GlobalId || OwnerHistory != other.OwnerHistory) {
				return false;
			}
			return SameContent(other);
		}

		public override bool SameContent(IIfcBase item)
		{
			IfcRelFlowControlElements other = item as IfcRelFlowControlElements;
			// The related ids go through the set comparison, matching the set hashing in
			// ComputeContentHash, so records that compare equal here also hash equally.
			if (other == null || Name != other.Name || Description != other.Description || !RelatedControlElements.ContentEqualsExpressSet(other.RelatedControlElements) || RelatingFlowElement != other.RelatingFlowElement) {
				return false;
			}
			return true;
		}

        /// <summary>
        /// Covers exactly the fields SameContent compares. Records that differ only in GlobalId or
        /// OwnerHistory therefore share a hash and must be told apart by comparison.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedControlElements_5, Entry<IfcId> relatingFlowElement_6)
        {
            Crc32 checksum = new Crc32();
            ImportIO.Add(checksum, name_3);
            ImportIO.Add(checksum, description_4);
            ImportExtensions.AddExpressSet(checksum, relatedControlElements_5);
            ImportIO.Add(checksum, relatingFlowElement_6);
            return checksum.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the objects behind the referenced ids rather than the id numbers, plus this
        /// record's own add-ons looked up in addOns. Equal structures in different databases can
        /// therefore hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 checksum =  new Crc32();
            ImportDeepComparison.AddDeepHash(checksum, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(checksum, Database, Description, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(checksum, Database, RelatedControlElements, addOns);
            ImportDeepComparison.AddDeepHash(checksum, Database, RelatingFlowElement, addOns);

			List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
			checksum.Add(SharedDeepComparison.DeepHashExpressSet(Database,  myAddOns, addOns, true));

            return checksum.Inverse;
        }

        /// <summary>
        /// Works field by field in the same order as DeepHash and stops at the first difference.
        /// The add-on lists of both records are compared last, and a missing dictionary or key
        /// counts as no add-ons.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcRelFlowControlElements other))
            {
                return false;
            }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedControlElements, thisAddOns, other.Database, other.RelatedControlElements, itemAddOns))
            {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, RelatingFlowElement, thisAddOns, other.Database, other.RelatingFlowElement, itemAddOns))
            {
                return false;
            }

			List<IfcId> thisAddOnsList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisList) ? thisList : null);
			List<IfcId> itemAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemList) ? itemList : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database,thisAddOnsList, thisAddOns, other.Database, itemAddOnsList, itemAddOns, true);
        }
	}
}
