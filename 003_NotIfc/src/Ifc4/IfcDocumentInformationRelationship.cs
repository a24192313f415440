/*
 * Models a relationship that links one relating document to a set of related documents, with an
 * optional name, description and relationship type, stored in an IfcDatabase as an entity that
 * refers to other entities by IfcId. Objects come from parsed text fields, from Spawn (which
 * returns an existing content-equal entity when there is one), or from copies into another
 * database. A CRC32 content hash together with SameContent decides content identity. DeepHash and
 * DeepEquals instead compare through the referenced entities and the add-on lists. The
 * relationship acts as an add-on of each related document: AddOnTo reports those documents as
 * hooks, and SpawnAddOnTo rewrites RelatedDocuments to the single hook in the target database.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcDocumentInformationRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// Each attribute is an Entry pairing a DataEntry state with an IfcId, and the IfcId is
        /// only read when Data is DataEntry.Value, as ReferencedIfcIds and AddOnTo do.
        /// </summary>
        public readonly Entry<IfcId> RelatingDocument;
        /// <summary>
        /// Ids of the related documents, hashed and compared as a set. When this object is spawned
        /// as an add-on, it holds only the hook id.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedDocuments;
        public readonly Entry<IfcId> RelationshipType;

        public override IfcClassId ClassId() { return IfcClassId.IfcDocumentInformationRelationship; }

        /// <summary>
        /// The public constructor hashes the content and then registers the object through
        /// AddToDatabase, so every call with a real database adds an entity. The parser and
        /// AddCopyTo rely on this registration.
        /// </summary>
        public IfcDocumentInformationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDocument_3, Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4, Entry<IfcId> relationshipType_5) :
        this(database, id, name_1, description_2, relatingDocument_3, relatedDocuments_4, relationshipType_5, ComputeContentHash(name_1, description_2, relatingDocument_3, relatedDocuments_4, relationshipType_5)) { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. This lets Spawn and
        /// SpawnDeepCopyTo build probe objects with a null database and IfcId.Null, used only to
        /// query ExistingIfcId.
        /// </summary>
        private IfcDocumentInformationRelationship(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDocument_3, Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4, Entry<IfcId> relationshipType_5, uint contentHash) :
			base(database, id, name_1, description_2, contentHash)
        { RelatingDocument = relatingDocument_3; RelatedDocuments = relatedDocuments_4; RelationshipType = relationshipType_5; }

        /// <summary>
        /// Returns an existing content-equal entity when the database has one, otherwise creates
        /// and registers a new one. For example, if ExistingIfcId yields ids 17 and 9, the entity
        /// with id 9 is returned; if nothing matches and MaxIfcId is 41, the new entity gets id 42.
        /// </summary>
        public static IfcDocumentInformationRelationship Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDocument_3, Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4, Entry<IfcId> relationshipType_5)
        {
            uint contentHash = ComputeContentHash(name_1, description_2, relatingDocument_3, relatedDocuments_4, relationshipType_5);
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcDocumentInformationRelationship(null, IfcId.Null, name_1, description_2, relatingDocument_3, relatedDocuments_4, relationshipType_5, contentHash));
            // A null result means no match. Among several matches the lowest id wins, so repeated
            // calls with the same content pick the same entity.
            if (existingIds != null) { return (IfcDocumentInformationRelationship)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min())); }
            IfcDocumentInformationRelationship newObj = new IfcDocumentInformationRelationship(db, new IfcId(db.MaxIfcId() + 1), name_1, description_2, relatingDocument_3, relatedDocuments_4, relationshipType_5, contentHash);
            // AddToDatabase is called explicitly because the private constructor used here does
            // not register.
            newObj.AddToDatabase();
            return newObj;
        }

        /// <summary>
        /// Parses the five positional attribute strings of a text record, and a missing position is
        /// read as "$". For example, a list of three fields leaves RelatedDocuments and
        /// RelationshipType parsed from "$". Each failure logs an error with the id and raw field,
        /// clears success and substitutes a null entry, so an object is still built and registered;
        /// the bool tells the caller whether any field failed.
        /// </summary>
        public static (bool, IfcBase) TryDocumentInformationRelationshipFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool success = true;
            string field;

            field = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> name_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            field = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> description_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            field = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> relatingDocument_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field); relatingDocument_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            field = (3 < data.Count) ? data[3] : "$";
			// A failed list falls back to a null entry holding the shared empty id collection
			// rather than a null reference.
			if (!ImportIO.TryFromIfcString(field, out Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + field); relatedDocuments_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            field = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> relationshipType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field); relationshipType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

			return (success, new IfcDocumentInformationRelationship(database, id, name_1, description_2, relatingDocument_3, relatedDocuments_4, relationshipType_5));
        }

        /// <summary>
        /// Writes the entity as one record line with attributes in constructor order. Name,
        /// Description and RelationshipType go through the select formatter with the database,
        /// while RelatingDocument and the related set are written directly by id.
        /// </summary>
        public override string ToString()
        {
            return
                ImportIO.ToIfcString(IfcId) + "= IFCDOCUMENTINFORMATIONRELATIONSHIP(" +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.ToIfcString(RelatingDocument) + "," +
                ImportIO.ToIfcString(RelatedDocuments) + "," +
                ImportIO.SelectToIfcString(RelationshipType, Database) +
                ");";
        }


        /// <summary>
        /// Yields the base class references first, then every non-null id held by this object's own
        /// attributes. It skips entries whose Data is not Value and null ids inside the related
        /// set.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds()) { yield return item; }
			if (RelatingDocument.Data == DataEntry.Value && !RelatingDocument.Value.IsNull) { yield return RelatingDocument.Value; }
            if (RelatedDocuments.Data == DataEntry.Value && (RelatedDocuments.Value != null)) {
                foreach (var item in RelatedDocuments.Value.Where(id => !id.IsNull)) { yield return item; }
            }
			if (RelationshipType.Data == DataEntry.Value && !RelationshipType.Value.IsNull) { yield return RelationshipType.Value; }
		}

        /// <summary>
        /// Copies into another database without deduplication. Its own id and every referenced id
        /// are translated through map by the IfcIdCopy helpers, and the public constructor
        /// registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> new_name_1 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> new_description_2 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> new_relatingDocument_3 = ImportExtensions.IfcIdCopy(RelatingDocument, map);
            Entry<ReadOnlyCollection<IfcId>> new_relatedDocuments_4 = ImportExtensions.IfcIdCopy(RelatedDocuments, map);
            Entry<IfcId> new_relationshipType_5 = ImportExtensions.IfcIdCopy(RelationshipType, map);
            new IfcDocumentInformationRelationship(other, newId, new_name_1, new_description_2, new_relatingDocument_3, new_relatedDocuments_4, new_relationshipType_5);
        }

        /// <summary>
        /// Deep-copies this entity into target, reusing an equal entity there when one exists, and
        /// records the source-to-target id pair in map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) { return; } // Must have been visited already
            // Referenced entities are spawned into target first so the new attributes hold target
            // ids. The content hash and lookup below are computed from these translated values.
            Entry<IfcId> new_name_1 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> new_description_2 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> new_relatingDocument_3 = ImportExtensions.IfcIdSpawn(RelatingDocument, Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> new_relatedDocuments_4 = ImportExtensions.IfcIdSpawn(RelatedDocuments, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> new_relationshipType_5 = ImportExtensions.IfcIdSpawn(RelationshipType, Database, thisAddOns, target, targetAddOns, map);
            uint contentHash = ComputeContentHash(new_name_1, new_description_2, new_relatingDocument_3, new_relatedDocuments_4, new_relationshipType_5);
            IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcDocumentInformationRelationship(null, IfcId.Null, new_name_1, new_description_2, new_relatingDocument_3, new_relatedDocuments_4, new_relationshipType_5, contentHash));
            if (existingIds != null)
            {
                // Candidates only share the content hash, so each is confirmed with DeepEquals as
                // a full entity rather than as an add-on. They are tried in ascending id order, so
                // the lowest deep-equal id is the one reused.
                foreach (IfcId id in existingIds.OrderBy(x => x.Id))
                {
                    IfcDocumentInformationRelationship other = (IfcDocumentInformationRelationship)target.GetObject(id);
                    if (DeepEquals(thisAddOns, other, targetAddOns, callAsAddOn: false)) { map.Add(IfcId, id); return; } // Found identical, re-use it!
                }
            }
            // No deep match was found, so a new entity is created with id MaxIfcId() + 1.
            IfcDocumentInformationRelationship newObj = new IfcDocumentInformationRelationship(target, new IfcId(target.MaxIfcId() + 1), new_name_1, new_description_2, new_relatingDocument_3, new_relatedDocuments_4, new_relationshipType_5, contentHash);
            newObj.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so any path that reaches this
            // source id again stops at the map guard at the start of the method.
            map.Add(IfcId, newObj.IfcId);
            // Add-ons registered against this source id are spawned next and hooked to the new
            // target id. Ids that no longer resolve to an object are skipped.
            if ((thisAddOns.TryGetValue(IfcId, out List<IfcId> list)) && (list != null))
            {
                foreach (IfcBase addOn in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId); // Hook to us
                }
            }
        }

        /// <summary>
        /// Spawns this relationship as an add-on of hookId in target. RelatedDocuments is not
        /// translated but replaced by a one-element set holding hookId, and Spawn reuses a
        /// content-equal entity if one exists. The resulting id is appended to targetAddOns under
        /// hookId, creating the list on first use.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            if (map.ContainsKey(IfcId)) { return; } // Must have been visited already
            Entry<IfcId> new_name_1 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> new_description_2 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> new_relatingDocument_3 = ImportExtensions.IfcIdSpawn(RelatingDocument, Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> new_relatedDocuments_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new IfcId[] { hookId })); // Generate attribute as if transient add-on for that hook
            Entry<IfcId> new_relationshipType_5 = ImportExtensions.IfcIdSpawn(RelationshipType, Database, thisAddOns, target, targetAddOns, map);
            IfcDocumentInformationRelationship newObj = Spawn(target, new_name_1, new_description_2, new_relatingDocument_3, new_relatedDocuments_4, new_relationshipType_5);
            map.Add(IfcId, newObj.IfcId);
            if (targetAddOns.TryGetValue(hookId, out List<IfcId> list)) { list.Add(newObj.IfcId); }
            else { targetAddOns.Add(hookId, new List<IfcId> { newObj.IfcId }); }
        }

        /// <summary>
        /// For this entity, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Compares attributes directly by entry value without following references. The related
        /// set goes through the set comparison so it agrees with how ComputeContentHash hashes it.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }
            if (!(item is IfcDocumentInformationRelationship other)) { return false; }
            if (Name != other.Name) { return false; }
            if (Description != other.Description) { return false; }
            if (RelatingDocument != other.RelatingDocument) { return false; }
            if (!ImportExtensions.ContentEqualsExpressSet(RelatedDocuments, other.RelatedDocuments)) { return false; }
            if (RelationshipType != other.RelationshipType) { return false; }
            return true;
        }

        /// <summary>
        /// Feeds each attribute into a CRC32 in declaration order and returns the inverted value.
        /// Any attribute that SameContent compares must also be hashed here, because Spawn looks up
        /// matches with a probe carrying this hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> relatingDocument_3, Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4, Entry<IfcId> relationshipType_5)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_1);
            ImportIO.Add(hash, description_2);
            ImportIO.Add(hash, relatingDocument_3);
            ImportExtensions.AddExpressSet(hash, relatedDocuments_4);
            ImportIO.Add(hash, relationshipType_5);
			return hash.Inverse;
        }

        /// <summary>
        /// Reports the hooks this relationship attaches to: every non-null id in RelatedDocuments
        /// when it holds a value, otherwise an empty sequence.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            if (RelatedDocuments.Data == DataEntry.Value && (RelatedDocuments.Value != null))
            {
                return RelatedDocuments.Value.Where(id => !id.IsNull);
            }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the referenced content rather than raw ids, plus the add-ons registered for this
        /// id. When callAsAddOn is true the related set is left out, because in that role it only
        /// names the hook, which SpawnAddOnTo rewrites to the target hook.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();

            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, RelatingDocument, addOns);
            if (!callAsAddOn) { ImportDeepComparison.AddDeepHashExpressSet(hash, Database, RelatedDocuments, addOns); }
            ImportDeepComparison.AddDeepHash(hash, Database, RelationshipType, addOns);

            // A missing addOns map or an absent entry gives a null list, which is passed on as is.
            List<IfcId> addOnHooks = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> xlist)) ? xlist : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnHooks, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Must stay in step with DeepHash: it checks the same attributes and skips the related set
        /// when callAsAddOn is true. It then compares the add-on lists registered for this id and
        /// for the other id as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcDocumentInformationRelationship other)) { return false; }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, RelatingDocument, thisAddOns, other.Database, other.RelatingDocument, itemAddOns)) { return false; }
            if (!callAsAddOn)
            {
                if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedDocuments, thisAddOns, other.Database, other.RelatedDocuments, itemAddOns)) { return false; }
            }
            if (!ImportDeepComparison.DeepEquals(Database, RelationshipType, thisAddOns, other.Database, other.RelationshipType, itemAddOns)) { return false; }

            List<IfcId> thisAddOnHooks = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> xlist)) ? xlist : null;
            List<IfcId> otherAddOnHooks = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherlist)) ? otherlist : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnHooks, thisAddOns, other.Database, otherAddOnHooks, itemAddOns, true);
        }
    }
}
