/*
 * Models a classification system entry whose seven attributes are stored as database ids, and
 * moves it between a positional text record, a CRC32 content hash and structural comparisons. An
 * instance is built by the public constructor, which registers it in the database at once, or by
 * Spawn, which first looks for an existing entity with equal content and reuses it.
 * TryClassificationFromIfcString parses the attribute strings by position, ToString writes them
 * back in the same order, and AddCopyTo rebuilds the entity in another database through an id map.
 * The hash, equality and deep-comparison methods walk the attributes in that same fixed order, and
 * two properties scan the database for relationship and reference entities that point back at this
 * one.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcClassification : IfcExternalInformation, IIfcClassificationReferenceSelect, IIfcClassificationSelect, IClassificationSelect, IClassification
    {
        /// <summary>
        /// Each attribute is an Entry whose Data says whether a value is present and whose Value is
        /// the IfcId that Database.GetString resolves to the text; the trailing comments name the
        /// schema type.
        /// </summary>
        public readonly Entry<IfcId> Source; // IfcLabel
        public readonly Entry<IfcId> Edition; // IfcLabel
        public readonly Entry<IfcId> EditionDate; // IfcDate
        public readonly Entry<IfcId> Name; // IfcLabel
        public readonly Entry<IfcId> Description; // IfcText
        public readonly Entry<IfcId> Specification; // IfcLabel
        /// <summary>
        /// Set of identifier ids; after a parse failure it is a Null entry wrapping
        /// ImportIO.EmptyIfcIdCollection, and ReferencedIfcIds skips a null collection as well as
        /// null ids inside it.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> ReferenceTokens; // SET [0 : ?] OF  IfcIdentifier

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcClassification;
        }

        /// <summary>
        /// Returns null whenever the entry is not DataEntry.Value, so callers cannot tell an unset
        /// attribute from any other non-value state; the other Get properties follow the same rule.
        /// </summary>
        public string GetSource
        {
            get
            {
                if (Source.Data != DataEntry.Value)
                    return null;
                return Database.GetString(Source.Value);
            }
        }

        public string GetEdition
        {
            get
            {
                if (Edition.Data != DataEntry.Value)
                    return null;
                return Database.GetString(Edition.Value);
            }
        }

        public string GetEditionDate
        {
            get
            {
                if (EditionDate.Data != DataEntry.Value)
                    return null;
                return Database.GetString(EditionDate.Value);
            }
        }

        public string GetName
        {
            get
            {
                if (Name.Data != DataEntry.Value)
                    return null;
                return Database.GetString(Name.Value);
            }
        }

        public string GetDescription
        {
            get
            {
                if (Description.Data != DataEntry.Value)
                    return null;
                return Database.GetString(Description.Value);
            }
        }

        public string GetSpecification
        {
            get
            {
                if (Specification.Data != DataEntry.Value)
                    return null;
                return Database.GetString(Specification.Value);
            }
        }

        /// <summary>
        /// Computes the content hash from the attributes before chaining to the private
        /// constructor, then registers the entity, so it is in the database as soon as this
        /// constructor returns.
        /// </summary>
        public IfcClassification(IfcDatabase database, IfcId id,
            Entry<IfcId> source_1, // IfcLabel
            Entry<IfcId> edition_2, // IfcLabel
            Entry<IfcId> editionDate_3, // IfcDate
            Entry<IfcId> name_4, // IfcLabel
            Entry<IfcId> description_5, // IfcText
            Entry<IfcId> specification_6, // IfcLabel
            Entry<ReadOnlyCollection<IfcId>> referenceTokens_7) // SET [0 : ?] OF  IfcIdentifier
            : this(database, id, source_1, edition_2, editionDate_3, name_4, description_5, specification_6, referenceTokens_7,
                  ComputeContentHash(source_1, edition_2, editionDate_3, name_4, description_5, specification_6, referenceTokens_7))
        {
            // Registration runs only after the private constructor has set every field and passed
            // the hash to the base, so the database receives a fully populated entity.
            AddToDatabase();
        }

        /// <summary>
        /// Assigns fields without registering, which lets Spawn build an unregistered probe with a
        /// null database and IfcId.Null, and lets each caller decide when AddToDatabase runs.
        /// </summary>
        private IfcClassification(IfcDatabase database, IfcId id,
            Entry<IfcId> source_1,
            Entry<IfcId> edition_2,
            Entry<IfcId> editionDate_3,
            Entry<IfcId> name_4,
            Entry<IfcId> description_5,
            Entry<IfcId> specification_6,
            Entry<ReadOnlyCollection<IfcId>> referenceTokens_7,
            uint contentHash) : base(database, id, contentHash)
        {
            Source = source_1;
            Edition = edition_2;
            EditionDate = editionDate_3;
            Name = name_4;
            Description = description_5;
            Specification = specification_6;
            ReferenceTokens = referenceTokens_7;
        }

        /// <summary>
        /// Returns an existing entity with the same content if the database has one; otherwise
        /// creates and registers a new one under the next id.
        /// </summary>
        public static IfcClassification Spawn(IfcDatabase db, Entry<IfcId> source_1, Entry<IfcId> edition_2, Entry<IfcId> editionDate_3,
            Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> specification_6, Entry<ReadOnlyCollection<IfcId>> referenceTokens_7)
        {
            uint contentHash = ComputeContentHash(source_1, edition_2, editionDate_3, name_4, description_5, specification_6, referenceTokens_7);
            // The probe carries only the attributes and the hash; it is never added to any
            // database and exists only for ExistingIfcId to compare against.
            var probe = new IfcClassification(null, NotIfc.IfcId.Null, source_1, edition_2, editionDate_3, name_4, description_5, specification_6, referenceTokens_7, contentHash);
            IEnumerable<IfcId> existing = db.ExistingIfcId(probe);
            // Only a null result counts as no match here; when several entities match, the one
            // with the smallest numeric Id is returned, so matches 12 and 7 give entity 7.
            if (existing != null)
                return (IfcClassification)db.GetObject(new IfcId(existing.Min(x => x.Id)));

            // The new id is one above the current maximum, e.g. MaxIfcId 41 gives 42; this
            // constructor does not register, so AddToDatabase must run before another Spawn reads
            // MaxIfcId, or both would get 42.
            var spawned = new IfcClassification(db, new IfcId(db.MaxIfcId() + 1), source_1, edition_2, editionDate_3, name_4, description_5, specification_6, referenceTokens_7, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// Turns the positional attribute strings of one record into a registered entity, returning
        /// false alongside it when any attribute could not be parsed.
        /// </summary>
        public static (bool, IfcBase) TryClassificationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool success = true;
            string text;

            // A missing position is read as "$", so a list of only three strings leaves attributes
            // four to seven as whatever ImportIO parses "$" into instead of failing.
            text = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> source))
            {
                // A failure does not stop parsing: a warning naming the entity id and the bad text
                // is logged, the attribute falls back to a Null entry, and later attributes are
                // still read, so one call can log up to seven warnings.
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                source = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> edition))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                edition = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> editionDate))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                editionDate = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> description))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                description = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> specification))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                specification = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 6 < data.Count ? data[6] : "$";
            // The token set uses the collection overload, and its fallback wraps the shared empty
            // collection rather than a null id.
            if (!ImportIO.TryFromIfcString(text, out Entry<ReadOnlyCollection<IfcId>> referenceTokens))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + text);
                referenceTokens = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The entity is built and registered through the public constructor even when success
            // is false, so the caller gets a partly null entity in that case too.
            return (success, new IfcClassification(database, id, source, edition, editionDate, name, description, specification, referenceTokens));
        }

        /// <summary>
        /// Writes the attributes in declaration order, the same positions
        /// TryClassificationFromIfcString reads, each through the database so stored ids are turned
        /// back into their text form.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCCLASSIFICATION(" +
                ImportIO.SelectToIfcString(Source, Database) + "," +
                ImportIO.SelectToIfcString(Edition, Database) + "," +
                ImportIO.SelectToIfcString(EditionDate, Database) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(Specification, Database) + "," +
                ImportIO.SelectToIfcString(ReferenceTokens, Database) + ");";
        }

        /// <summary>
        /// Yields the ids this entity depends on, which include the ids under which its label
        /// strings are stored; entries without a value and null ids are skipped, attributes first
        /// and tokens last.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Source.Data == DataEntry.Value && !Source.Value.IsNull)
                yield return Source.Value;
            if (Edition.Data == DataEntry.Value && !Edition.Value.IsNull)
                yield return Edition.Value;
            if (EditionDate.Data == DataEntry.Value && !EditionDate.Value.IsNull)
                yield return EditionDate.Value;
            if (Name.Data == DataEntry.Value && !Name.Value.IsNull)
                yield return Name.Value;
            if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
                yield return Description.Value;
            if (Specification.Data == DataEntry.Value && !Specification.Value.IsNull)
                yield return Specification.Value;
            // The collection itself is checked for null as well as the flag, since an entry marked
            // as a value may still wrap no collection.
            if (ReferenceTokens.Data == DataEntry.Value && ReferenceTokens.Value != null)
            {
                foreach (IfcId token in ReferenceTokens.Value.Where(tokenId => !tokenId.IsNull))
                    yield return token;
            }
        }

        /// <summary>
        /// Its own id and every attribute id are translated through map by the IfcIdCopy helpers,
        /// so what map holds for each referenced id decides what the copy points at in the other
        /// database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copyId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> source = ImportExtensions.IfcIdCopy(Source, map);
            Entry<IfcId> edition = ImportExtensions.IfcIdCopy(Edition, map);
            Entry<IfcId> editionDate = ImportExtensions.IfcIdCopy(EditionDate, map);
            Entry<IfcId> name = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> specification = ImportExtensions.IfcIdCopy(Specification, map);
            Entry<ReadOnlyCollection<IfcId>> referenceTokens = ImportExtensions.IfcIdCopy(ReferenceTokens, map);
            // The object is not kept: registration inside the public constructor is the only
            // effect needed.
            new IfcClassification(other, copyId, source, edition, editionDate, name, description, specification, referenceTokens);
        }

        /// <summary>
        /// For this entity data equality and content equality are the same test.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// Shallow check: attribute entries are compared with == and the token sets with
        /// ImportExtensions.ContentEquals, on ids only, whereas DeepEquals resolves them through
        /// each database.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var classification = item as IfcClassification;
            return classification != null &&
                Source == classification.Source &&
                Edition == classification.Edition &&
                EditionDate == classification.EditionDate &&
                Name == classification.Name &&
                Description == classification.Description &&
                Specification == classification.Specification &&
                ImportExtensions.ContentEquals(ReferenceTokens, classification.ReferenceTokens);
        }

        /// <summary>
        /// CRC32 over the seven attributes in declaration order, with the token set added through
        /// its collection overload; reordering these calls changes the hash of every entity.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> source_1, Entry<IfcId> edition_2, Entry<IfcId> editionDate_3, Entry<IfcId> name_4,
            Entry<IfcId> description_5, Entry<IfcId> specification_6, Entry<ReadOnlyCollection<IfcId>> referenceTokens_7)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, source_1);
            ImportIO.Add(crc, edition_2);
            ImportIO.Add(crc, editionDate_3);
            ImportIO.Add(crc, name_4);
            ImportIO.Add(crc, description_5);
            ImportIO.Add(crc, specification_6);
            ImportExtensions.Add(crc, referenceTokens_7);
            return crc.Inverse;
        }

        /// <summary>
        /// This entity attaches itself to no other entity as an add-on, so it contributes nothing
        /// to any add-on map.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Each attribute is hashed structurally through this entity's database and the add-on map,
        /// then the hash of the add-ons listed under this entity's id is folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Source, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Edition, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, EditionDate, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Specification, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ReferenceTokens, addOns);
            // With no add-on map, or no entry for this id, null is passed on to DeepHashExpressSet
            // as is.
            List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Compares attributes in the same order as DeepHash and stops at the first difference;
        /// each side resolves through its own database, so entities from two databases can be
        /// compared, and add-on sets are checked only when all seven attributes match.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            var classification = item as IfcClassification;
            if (classification == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Source, thisAddOns, classification.Database, classification.Source, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Edition, thisAddOns, classification.Database, classification.Edition, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, EditionDate, thisAddOns, classification.Database, classification.EditionDate, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, classification.Database, classification.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, classification.Database, classification.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Specification, thisAddOns, classification.Database, classification.Specification, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ReferenceTokens, thisAddOns, classification.Database, classification.ReferenceTokens, itemAddOns))
                return false;
            List<IfcId> ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ownFound) ? ownFound : null;
            List<IfcId> otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(classification.IfcId, out List<IfcId> otherFound) ? otherFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, classification.Database, otherAddOns, itemAddOns, true);
        }

        /// <summary>
        /// Scans every relationship of that type on each enumeration and keeps those whose
        /// RelatingClassification is set to this id; the query is lazy, so it reflects the database
        /// when enumerated, not when read.
        /// </summary>
        public IEnumerable<IfcRelAssociatesClassification> ClassificationForObjects
        {
            get
            {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesClassification)
                    .Select(entity => (IfcRelAssociatesClassification)entity)
                    .Where(item => item.RelatingClassification.Data == DataEntry.Value && item.RelatingClassification.Value == this.IfcId);
            }
        }

        /// <summary>
        /// Finds classification references whose ReferencedSource is set to this entity's id, with
        /// the same full scan on each enumeration.
        /// </summary>
        public IEnumerable<IfcClassificationReference> HasReferences
        {
            get
            {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcClassificationReference)
                    .Select(entity => (IfcClassificationReference)entity)
                    .Where(mbr => mbr.ReferencedSource.Data == DataEntry.Value && mbr.ReferencedSource.Value == this.IfcId);
            }
        }
    }
}
