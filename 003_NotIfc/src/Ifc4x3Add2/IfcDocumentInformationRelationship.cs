/*
 * Models a "consisting of" link in an IFC database between one relating document, a set of related
 * document ids and a relationship type, with Name and Description held by the base class.
 * Instances come from three routes: the public constructor (hashes the content and always
 * registers itself), Spawn (reuses an equal instance by content hash before creating one) and the
 * STEP parser, which feeds the public constructor. The content hash, SameContent, ToString and the
 * parser all walk the five attributes in the same order. DeepHash and DeepEquals follow ids
 * through the database and fold in add-ons; AddOnTo makes this entity an add-on of each related
 * document.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Obtevia;

    /// <summary>
    /// IfcDocumentInformationRelationship
    /// 
    /// An IfcDocumentInformationRelationship shall be used to express the relationship between parent and child documents, and shall be understood as a "consisting of" relationship.
    /// 
    /// NOTE: To express strict hierarchies of documents.
    /// 
    /// HISTORY New entity in IFC2x2.
    /// 
    /// </summary>
    
    public sealed class IfcDocumentInformationRelationship : IfcResourceLevelRelationship
    {
        /// <summary>
        /// Parent document id; ToString writes it with plain ToIfcString, unlike the select-typed
        /// attributes.
        /// </summary>
        public readonly Entry<IfcId> RelatingDocument;
        /// <summary>
        /// Child document ids; the Value may be null even when Data is DataEntry.Value, which
        /// ReferencedIfcIds and AddOnTo guard against.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> RelatedDocuments;
        public readonly Entry<IfcId> RelationshipType;

        public override IfcClassId ClassId() { return IfcClassId.IfcDocumentInformationRelationship; }

        /// <summary>
        /// Always registers a new instance under the given id, with no duplicate check; the parser
        /// and AddCopyTo use this path, while Spawn deduplicates.
        /// </summary>
        public IfcDocumentInformationRelationship(IfcDatabase database, IfcId id,
            Entry<IfcId> name_1, 
            Entry<IfcId> description_2, 
            Entry<IfcId> relatingDocument_3, 
            Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4, 
            Entry<IfcId> relationshipType_5) : this(        database, id,
            name_1,
            description_2,
            relatingDocument_3,
            relatedDocuments_4,
            relationshipType_5,
            ComputeContentHash(
            name_1,
            description_2,
            relatingDocument_3,
            relatedDocuments_4,
            relationshipType_5))
        {
            // Runs after the private constructor has filled every field, so the database only ever
            // sees a fully populated instance.
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the instance, which lets Spawn build a throwaway search key as well as
        /// the real instance it later adds itself.
        /// </summary>
        private IfcDocumentInformationRelationship(IfcDatabase database, IfcId id,
            Entry<IfcId> name_1, 
            Entry<IfcId> description_2, 
            Entry<IfcId> relatingDocument_3, 
            Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4, 
            Entry<IfcId> relationshipType_5
            , uint contentHash) 
            : base(database, id,
            name_1, 
            description_2, 
            contentHash)
        {
            // attributes
            RelatingDocument = relatingDocument_3;
            RelatedDocuments = relatedDocuments_4;
            RelationshipType = relationshipType_5;
        }

		
        // Returns the existing instance with the same content if the database has one (the lowest id wins),
        // otherwise creates a new instance in the database.
        public static IfcDocumentInformationRelationship Spawn(IfcDatabase db,
            Entry<IfcId> name_1, 
            Entry<IfcId> description_2, 
            Entry<IfcId> relatingDocument_3, 
            Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4, 
            Entry<IfcId> relationshipType_5)
        {
            // Computed once and passed to both the probe and the final instance, so the hash is
            // not recomputed.
            uint contentHash =  ComputeContentHash(
                name_1,
                description_2,
                relatingDocument_3,
                relatedDocuments_4,
                relationshipType_5);

            // The probe has no database and IfcId.Null; it serves only as the search key for
            // ExistingIfcId and is not added to any database here.
            IEnumerable<IfcId> idOfSameContent = db.ExistingIfcId(new IfcDocumentInformationRelationship(null,
                IfcId.Null,
                name_1,
                description_2,
                relatingDocument_3,
                relatedDocuments_4,
                relationshipType_5,
                contentHash));
            // Null means no instance with the same content exists. On a match the smallest id is
            // returned: if #12 and #7 match, Min picks 7 and the existing #7 is returned.
            if (idOfSameContent != null)
                return (IfcDocumentInformationRelationship)db.GetObject(new IfcId(idOfSameContent.Select(x => x.Id).Min()));

            // The new id is one above the current maximum, e.g. max 40 gives #41.
            IfcDocumentInformationRelationship result = new IfcDocumentInformationRelationship(db, new IfcId(db.MaxIfcId() + 1),
                name_1,
                description_2,
                relatingDocument_3,
                relatedDocuments_4,
                relationshipType_5,
                contentHash);

            // Needed because the private constructor does not register; without it the returned
            // object would be missing from the database.
            result.AddToDatabase();

            return result;
        }

        /// <summary>
        /// data holds the attribute strings in STEP order: Name, Description, RelatingDocument,
        /// RelatedDocuments, RelationshipType. A short list treats the missing trailing attributes
        /// as unset. A field that fails to parse logs an error, clears success and falls back to a
        /// null entry, and parsing continues. The instance is therefore always created and
        /// registered, even when parseSuccess is false.
        /// </summary>
        public static (bool parseSuccess, IfcBase value) TryDocumentInformationRelationshipFromIfcString (IfcDatabase database, IfcId id, QGuid cGuid, List<string> data)
        {
            string val;

            bool success = true;

            // "$" is the STEP marker for an unset attribute, used here when data has fewer than
            // one entry.
            val = data.Count > 0 ? data[0] : "$"; // Name
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> name_1)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            val = data.Count > 1 ? data[1] : "$"; // Description
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> description_2)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
                description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            val = data.Count > 2 ? data[2] : "$"; // RelatingDocument
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> relatingDocument_3)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
                relatingDocument_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            val = data.Count > 3 ? data[3] : "$"; // RelatedDocuments
            if (!ImportIO.TryFromIfcString(val, out Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + val);
                // Falls back to an empty collection rather than a null Value, so later enumeration
                // of the set has something to walk.
                relatedDocuments_4 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            val = data.Count > 4 ? data[4] : "$"; // RelationshipType
            if (!ImportIO.TryFromIfcString(val, out Entry<IfcId> relationshipType_5)) { 
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDocumentInformationRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + val);
                relationshipType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // The public constructor registers the instance under the id read from the file, not a
            // fresh one.
            IfcDocumentInformationRelationship result = new IfcDocumentInformationRelationship(database, id,
                name_1,
                description_2,
                relatingDocument_3,
                relatedDocuments_4,
                relationshipType_5);

            return (success, result);
        }

        /// <summary>
        /// STEP file representation of the entity instance.
        /// </summary>
        /// <returns>STEP file representation</returns>
        public override string ToString() {
            // The argument order must match the parser's index order so that written output can be
            // read back; the select-typed attributes resolve through the database.
            return IfcId.ToIfcString() + "= IFCDOCUMENTINFORMATIONRELATIONSHIP(" + 
                this.Name.SelectToIfcString(this.Database) + "," + 
                this.Description.SelectToIfcString(this.Database) + "," + 
                this.RelatingDocument.ToIfcString() + "," + 
                this.RelatedDocuments.ToIfcString() + "," + 
                this.RelationshipType.SelectToIfcString(this.Database) + ");";
        }

        // Iterate over the referenced ifc ids.
        public override IEnumerable<IfcId> ReferencedIfcIds ()
        {
            // Yields the base class ids first, then only those attributes whose Data is
            // DataEntry.Value and whose ids are not null.
            foreach (IfcId id in base.ReferencedIfcIds()) {
                yield return id;
            }
            if ((this.RelatingDocument.Data == DataEntry.Value)) {
                IfcId id = this.RelatingDocument.Value;
                if (!id.IsNull)
                    yield return this.RelatingDocument.Value;
            }
            if ((this.RelatedDocuments.Data == DataEntry.Value)) {
                // A Value of null is skipped, and null ids inside the set are filtered out.
                if ((this.RelatedDocuments.Value != null))
                    foreach (IfcId i in this.RelatedDocuments.Value.Where(id => !id.IsNull))
                        yield return i;
            }
            if ((this.RelationshipType.Data == DataEntry.Value)) {
                IfcId id = this.RelationshipType.Value;
                if (!id.IsNull)
                    yield return this.RelationshipType.Value;
            }
        }

        /// <summary>
        /// Adds a copy (with copied id numbers) of the instance to a database.
        /// </summary>
        /// <param name="map">A map containing all ids of the old ids to the new ids.</param>
        /// <param name="other">The database where the copy should be added.</param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The own id and every attribute id are remapped through map. The public constructor
            // adds the copy to other, so the local needs no further use.
            IfcId ifcId_1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> field1 = Name.IfcIdCopy(map);
            Entry<IfcId> field2 = Description.IfcIdCopy(map);
            Entry<IfcId> field3 = RelatingDocument.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> field4 = RelatedDocuments.IfcIdCopy(map);
            Entry<IfcId> field5 = RelationshipType.IfcIdCopy(map);

            IfcDocumentInformationRelationship result = new IfcDocumentInformationRelationship(other, ifcId_1,
                field1,
                field2,
                field3,
                field4,
                field5);
        }

        /// <summary>
        /// For this type, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
                        // Single ids are compared by entry inequality, and the related set goes
                        // through ContentEqualsExpressSet; the first difference returns false.
                        if (item == null)
                return false;
            IfcDocumentInformationRelationship c = item as IfcDocumentInformationRelationship;
            if (c == null)
                return false;

            if (Name != c.Name)
                return false;

            if (Description != c.Description)
                return false;

            if (RelatingDocument != c.RelatingDocument)
                return false;

            if (!RelatedDocuments.ContentEqualsExpressSet(c.RelatedDocuments))
                return false;

            if (RelationshipType != c.RelationshipType)
                return false;

            return true;
        }

        /// <summary>
        /// Uses the same attributes and order as SameContent, with the related set hashed through
        /// AddExpressSet. Reordering the Add calls changes every hash value that Spawn relies on.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_1, 
            Entry<IfcId> description_2, 
            Entry<IfcId> relatingDocument_3, 
            Entry<ReadOnlyCollection<IfcId>> relatedDocuments_4, 
            Entry<IfcId> relationshipType_5)
        {
            Crc32 crc32 = new Crc32();
            crc32.Add(name_1);
            crc32.Add(description_2);
            crc32.Add(relatingDocument_3);
            crc32.AddExpressSet(relatedDocuments_4);
            crc32.Add(relationshipType_5);
            return crc32.Inverse;
        }

        // If this entity must be added on to a matching entity, then this method return the ids that it applies to.
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Makes this relationship an add-on of each non-null related document id; a missing or
            // null set yields nothing.
            if (RelatedDocuments.Data == DataEntry.Value && RelatedDocuments.Value != null)
                return RelatedDocuments.Value.Where(id => !id.IsNull);
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Deep-hashes each attribute through the database, then folds in the hash of this
        /// instance's own add-on list, taken from addOns by its id, or null when it has none. When
        /// called as an add-on, RelatedDocuments is left out, because those ids are the entities
        /// this instance is attached to.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            crc32.AddDeepHash(Database, this.Name, addOns);
            crc32.AddDeepHash(Database, this.Description, addOns);
            crc32.AddDeepHash(Database, this.RelatingDocument, addOns);
            if (!callAsAddOn)
                crc32.AddDeepHashExpressSet(Database, RelatedDocuments, addOns);
            crc32.AddDeepHash(Database, this.RelationshipType, addOns);
            List<IfcId> addOns_1 = addOns != null && addOns.TryGetValue(this.IfcId, out var l1) ? l1 : null;
            crc32.Add(Database.DeepHashExpressSet(addOns_1, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash attribute by attribute, including skipping RelatedDocuments when
        /// callAsAddOn is set, and returns false at the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcDocumentInformationRelationship c = item as IfcDocumentInformationRelationship;
            if (c == null)
                return false;

            if (!this.Database.DeepEquals(this.Name, thisAddOns, c.Database, c.Name, itemAddOns))
                return false;

            if (!this.Database.DeepEquals(this.Description, thisAddOns, c.Database, c.Description, itemAddOns))
                return false;

            if (!this.Database.DeepEquals(this.RelatingDocument, thisAddOns, c.Database, c.RelatingDocument, itemAddOns))
                return false;

            if (!callAsAddOn)
            {
                if (!this.Database.DeepEqualsExpressSet(RelatedDocuments, thisAddOns, c.Database, c.RelatedDocuments, itemAddOns))
                    return false;
            }

            if (!this.Database.DeepEquals(this.RelationshipType, thisAddOns, c.Database, c.RelationshipType, itemAddOns))
                return false;

            // Each side's add-on list is looked up by its own id in its own map; an absent entry
            // becomes null before the set comparison.
            List<IfcId> thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> l1) ? l1 : null;
            List<IfcId> otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(c.IfcId, out List<IfcId> l2) ? l2 : null;
            if (!this.Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, c.Database, otherAddOn, itemAddOns, true))
                return false;

            return true;
        }


    }
}
