/*
 * Models a reference to an external document: location, identification and name kept by the base
 * class, plus its own description and referenced document, all held as IfcId entries into an
 * IfcDatabase. Objects are created from parsed text fields, through Spawn (which returns an
 * existing content-equal entity), or by copying into another database either one-to-one or with
 * deep deduplication. A CRC32 content hash with SameContent, and DeepHash with DeepEquals, decide
 * whether two references match. The reference never attaches to a hook itself, but add-ons
 * registered against it are carried over during deep copies. DocumentRefForObjects finds the
 * association relationships that point at it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcDocumentReference : IfcExternalReference, IIfcDocumentSelect
    {
        /// <summary>
        /// These attributes add to those stored by IfcExternalReference. Both are Entry values
        /// whose IfcId is read only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> ReferencedDocument;

        public override IfcClassId ClassId() { return IfcClassId.IfcDocumentReference; }

        /// <summary>
        /// The public constructor hashes the content and registers the object in its database,
        /// which both the parser and AddCopyTo depend on.
        /// </summary>
        public IfcDocumentReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> referencedDocument_5) :
        this(database, id, location_1, identification_2, name_3, description_4, referencedDocument_5, ComputeContentHash(location_1, identification_2, name_3, description_4, referencedDocument_5)) { AddToDatabase(); }

        /// <summary>
        /// This constructor does not register the object, so Spawn and SpawnDeepCopyTo can build
        /// probe objects with a null database for ExistingIfcId lookups.
        /// </summary>
        private IfcDocumentReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> referencedDocument_5, uint contentHash) :
			base(database, id, location_1, identification_2, name_3, contentHash)
        { Description = description_4; ReferencedDocument = referencedDocument_5; }

        /// <summary>
        /// If no entity matches and MaxIfcId returns 7, the new reference gets id 8. Among several
        /// matches, the one with the lowest id is returned.
        /// </summary>
        public static IfcDocumentReference Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> referencedDocument_5)
        {
            uint contentHash = ComputeContentHash(location_1, identification_2, name_3, description_4, referencedDocument_5);
            IEnumerable<IfcId> existingIds = db.ExistingIfcId(new IfcDocumentReference(null, IfcId.Null, location_1, identification_2, name_3, description_4, referencedDocument_5, contentHash));
            if (existingIds != null) { return (IfcDocumentReference)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min())); }
            IfcDocumentReference newObj = new IfcDocumentReference(db, new IfcId(db.MaxIfcId() + 1), location_1, identification_2, name_3, description_4, referencedDocument_5, contentHash);
            newObj.AddToDatabase();
            return newObj;
        }

        /// <summary>
        /// Fields beyond the supplied list default to "$". Each failure logs an error naming this
        /// id and the raw field, clears success and uses a null entry, and the object is built and
        /// registered regardless.
        /// </summary>
        public static (bool, IfcBase) TryDocumentReferenceFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            bool success = true;
            string field;

            field = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> location_1)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field); location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            field = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> identification_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field); identification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            field = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            field = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            field = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> referencedDocument_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcDocumentReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + field); referencedDocument_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

			return (success, new IfcDocumentReference(database, id, location_1, identification_2, name_3, description_4, referencedDocument_5));
        }

        /// <summary>
        /// The first four attributes use the select formatter with the database, while
        /// ReferencedDocument is written directly by id.
        /// </summary>
        public override string ToString()
        {
            return
                ImportIO.ToIfcString(IfcId) + "= IFCDOCUMENTREFERENCE(" +
                ImportIO.SelectToIfcString(Location, Database) + "," +
                ImportIO.SelectToIfcString(Identification, Database) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.ToIfcString(ReferencedDocument) +
                ");";
        }


        /// <summary>
        /// Yields the base class references, then Description and ReferencedDocument when they hold
        /// a non-null id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds()) { yield return item; }
			if (Description.Data == DataEntry.Value && !Description.Value.IsNull) { yield return Description.Value; }
			if (ReferencedDocument.Data == DataEntry.Value && !ReferencedDocument.Value.IsNull) { yield return ReferencedDocument.Value; }
		}

        /// <summary>
        /// A one-to-one copy: ids are translated through map and the public constructor registers
        /// the copy in other, with no lookup for an existing equal entity.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> new_location_1 = ImportExtensions.IfcIdCopy(Location, map);
            Entry<IfcId> new_identification_2 = ImportExtensions.IfcIdCopy(Identification, map);
            Entry<IfcId> new_name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> new_description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> new_referencedDocument_5 = ImportExtensions.IfcIdCopy(ReferencedDocument, map);
            new IfcDocumentReference(other, newId, new_location_1, new_identification_2, new_name_3, new_description_4, new_referencedDocument_5);
        }

        /// <summary>
        /// Follows the same deduplicating flow as other entities. Referenced entities are spawned
        /// into target, a probe is matched by content hash, and the lowest-id candidate that is
        /// deep-equal is reused; otherwise a new entity is created with MaxIfcId() + 1.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) { return; } // Must have been visited already
            Entry<IfcId> new_location_1 = ImportExtensions.IfcIdSpawn(Location, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> new_identification_2 = ImportExtensions.IfcIdSpawn(Identification, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> new_name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> new_description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> new_referencedDocument_5 = ImportExtensions.IfcIdSpawn(ReferencedDocument, Database, thisAddOns, target, targetAddOns, map);
            uint contentHash = ComputeContentHash(new_location_1, new_identification_2, new_name_3, new_description_4, new_referencedDocument_5);
            IEnumerable<IfcId> existingIds = target.ExistingIfcId(new IfcDocumentReference(null, IfcId.Null, new_location_1, new_identification_2, new_name_3, new_description_4, new_referencedDocument_5, contentHash));
            if (existingIds != null)
            {
                foreach (IfcId id in existingIds.OrderBy(x => x.Id))
                {
                    IfcDocumentReference other = (IfcDocumentReference)target.GetObject(id);
                    if (DeepEquals(thisAddOns, other, targetAddOns, callAsAddOn: false)) { map.Add(IfcId, id); return; } // Found identical, re-use it!
                }
            }
            IfcDocumentReference newObj = new IfcDocumentReference(target, new IfcId(target.MaxIfcId() + 1), new_location_1, new_identification_2, new_name_3, new_description_4, new_referencedDocument_5, contentHash);
            newObj.AddToDatabase();
            // Recording the mapping before spawning add-ons means any add-on path that comes back
            // to this source id returns early at the map guard.
            map.Add(IfcId, newObj.IfcId);
            // Add-ons registered for this reference in thisAddOns are spawned into target and
            // hooked to the new id, skipping ids that no longer resolve to an object.
            if ((thisAddOns.TryGetValue(IfcId, out List<IfcId> list)) && (list != null))
            {
                foreach (IfcBase addOn in list.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newObj.IfcId); // Hook to us
                }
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
        /// Compares all five entries directly; Location, Identification and Name come from the base
        /// class.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }
            if (!(item is IfcDocumentReference other)) { return false; }
            if (Location != other.Location) { return false; }
            if (Identification != other.Identification) { return false; }
            if (Name != other.Name) { return false; }
            if (Description != other.Description) { return false; }
            if (ReferencedDocument != other.ReferencedDocument) { return false; }
            return true;
        }

        /// <summary>
        /// Hashes the five attributes in declaration order. This must cover the same attributes
        /// SameContent compares, so content-equal references produce the same probe hash in Spawn.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> referencedDocument_5)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, location_1);
            ImportIO.Add(hash, identification_2);
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, referencedDocument_5);
			return hash.Inverse;
        }

        /// <summary>
        /// A document reference never attaches to a hook, so it reports no add-on targets.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// All five attributes are always hashed, followed by the add-ons registered for this id as
        /// a set. callAsAddOn does not change the result because this entity has no hook attribute.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();

            ImportDeepComparison.AddDeepHash(hash, Database, Location, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ReferencedDocument, addOns);

            List<IfcId> addOnHooks = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> xlist)) ? xlist : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnHooks, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash: it compares the five attributes through their referenced content, then
        /// compares the registered add-on lists of both ids as sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcDocumentReference other)) { return false; }

            if (!ImportDeepComparison.DeepEquals(Database, Location, thisAddOns, other.Database, other.Location, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, other.Database, other.Identification, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ReferencedDocument, thisAddOns, other.Database, other.ReferencedDocument, itemAddOns)) { return false; }

            List<IfcId> thisAddOnHooks = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> xlist)) ? xlist : null;
            List<IfcId> otherAddOnHooks = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherlist)) ? otherlist : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnHooks, thisAddOns, other.Database, otherAddOnHooks, itemAddOns, true);
        }

        /// <inheritdoc/>
        public IEnumerable<IfcRelAssociatesDocument> DocumentRefForObjects
        {
            get
            {
                // Scans every IfcRelAssociatesDocument in the database and keeps those whose
                // RelatingDocument holds a value equal to this id. The query is lazy, so it runs
                // again on each enumeration and reflects the database at that time.
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesDocument).Select(x => (IfcRelAssociatesDocument)x).Where(x => x.RelatingDocument.Data == DataEntry.Value && x.RelatingDocument.Value == IfcId);
            }
        }

    }
}
