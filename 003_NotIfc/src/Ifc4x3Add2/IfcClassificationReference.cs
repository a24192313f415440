/*
 * Models a reference into a classification, adding a select-typed source, a description and a sort
 * key to the location, identification and name held by the base class. Construction, Spawn's reuse
 * of equal-content entities, positional parsing, text output, id-mapped copying, hashing and
 * comparison all walk the six attributes in one fixed order, with the three inherited ones first.
 * The public constructor registers at once, while Spawn probes the database with an unregistered
 * instance and registers a new one only when nothing matches. The source attribute is parsed as a
 * select against the database and is the link that the HasReferences queries search for, so a
 * reference can point at a classification or at another reference.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcClassificationReference : IfcExternalReference, IIfcClassificationReferenceSelect, IIfcClassificationSelect, IClassificationSelect, IClassificationReference
    {
        /// <summary>
        /// Id of the entity this reference draws from; the HasReferences queries of both classes
        /// match on it, so it can name a classification or another reference.
        /// </summary>
        public readonly Entry<IfcId> ReferencedSource; // IfcClassificationReferenceSelect
        public readonly Entry<IfcId> Description; // IfcText
        public readonly Entry<IfcId> Sort; // IfcIdentifier

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcClassificationReference;
        }

        /// <summary>
        /// Identification, Name and Location are inherited fields; like the ones declared here,
        /// their getters give null unless the entry is DataEntry.Value.
        /// </summary>
        public string GetIdentification
        {
            get
            {
                if (Identification.Data != DataEntry.Value)
                    return null;
                return Database.GetString(Identification.Value);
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

        public string GetName
        {
            get
            {
                if (Name.Data != DataEntry.Value)
                    return null;
                return Database.GetString(Name.Value);
            }
        }

        public string GetLocation
        {
            get
            {
                if (Location.Data != DataEntry.Value)
                    return null;
                return Database.GetString(Location.Value);
            }
        }

        /// <summary>
        /// The content hash covers all six attributes, the inherited ones included, and the entity
        /// is registered once every field is set.
        /// </summary>
        public IfcClassificationReference(IfcDatabase database, IfcId id, // inherited
            Entry<IfcId> location_1, // IfcURIReference: inherited
            Entry<IfcId> identification_2, // IfcIdentifier: inherited
            Entry<IfcId> name_3, // IfcLabel: inherited
            Entry<IfcId> referencedSource_4, // IfcClassificationReferenceSelect
            Entry<IfcId> description_5, // IfcText
            Entry<IfcId> sort_6) // IfcIdentifier
            : this(database, id, location_1, identification_2, name_3, referencedSource_4, description_5, sort_6,
                  ComputeContentHash(location_1, identification_2, name_3, referencedSource_4, description_5, sort_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Hands the inherited three attributes and the hash to the base constructor and sets only
        /// the three declared here; nothing is registered, which Spawn relies on for its probe.
        /// </summary>
        private IfcClassificationReference(IfcDatabase database, IfcId id,
            Entry<IfcId> location_1,
            Entry<IfcId> identification_2,
            Entry<IfcId> name_3,
            Entry<IfcId> referencedSource_4,
            Entry<IfcId> description_5,
            Entry<IfcId> sort_6,
            uint contentHash) : base(database, id, location_1, identification_2, name_3, contentHash)
        {
            ReferencedSource = referencedSource_4;
            Description = description_5;
            Sort = sort_6;
        }

        /// <summary>
        /// Returns an existing entity with equal content if the database holds one; otherwise
        /// builds one under MaxIfcId plus one, e.g. 42 after 41, and registers it before returning.
        /// </summary>
        public static IfcClassificationReference Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3,
            Entry<IfcId> referencedSource_4, Entry<IfcId> description_5, Entry<IfcId> sort_6)
        {
            uint contentHash = ComputeContentHash(location_1, identification_2, name_3, referencedSource_4, description_5, sort_6);
            var probe = new IfcClassificationReference(null, NotIfc.IfcId.Null, location_1, identification_2, name_3, referencedSource_4, description_5, sort_6, contentHash);
            IEnumerable<IfcId> existing = db.ExistingIfcId(probe);
            // Only null counts as no match; among several matches the smallest numeric Id wins, so
            // matches 9 and 15 give entity 9.
            if (existing != null)
                return (IfcClassificationReference)db.GetObject(new IfcId(existing.Min(x => x.Id)));

            var spawned = new IfcClassificationReference(db, new IfcId(db.MaxIfcId() + 1), location_1, identification_2, name_3, referencedSource_4, description_5, sort_6, contentHash);
            spawned.AddToDatabase();
            return spawned;
        }

        /// <summary>
        /// Parses six positional strings, inherited attributes first; a missing position is read as
        /// "$", and each failure logs a warning, sets the attribute to a Null entry and clears
        /// success without stopping the remaining attributes.
        /// </summary>
        public static (bool, IfcBase) TryClassificationReferenceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid guid, List<string> data)
        {
            bool success = true;
            string text;

            text = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> location))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                location = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> identification))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                identification = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                name = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 3 < data.Count ? data[3] : "$";
            // The source is a select, so it is parsed with the database-aware
            // TrySelectFromIfcString instead of the plain overload used for the other attributes.
            if (!ImportIO.TrySelectFromIfcString(text, database, out Entry<IfcId> referencedSource))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + text);
                referencedSource = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> description))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                description = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            text = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> sort))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcClassificationReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                sort = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // The entity is constructed, and therefore registered, even when some attribute
            // failed, so the caller receives it together with the false flag.
            return (success, new IfcClassificationReference(database, id, location, identification, name, referencedSource, description, sort));
        }

        /// <summary>
        /// Writes the attributes in the positions the parser reads, inherited three first, each
        /// resolved through the database into its text form.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCCLASSIFICATIONREFERENCE(" +
                ImportIO.SelectToIfcString(Location, Database) + "," +
                ImportIO.SelectToIfcString(Identification, Database) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(ReferencedSource, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(Sort, Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base-class ids come first, then the three declared here, each only when it holds a
            // value that is not a null id.
            foreach (IfcId inherited in base.ReferencedIfcIds())
                yield return inherited;
            if (ReferencedSource.Data == DataEntry.Value && !ReferencedSource.Value.IsNull)
                yield return ReferencedSource.Value;
            if (Description.Data == DataEntry.Value && !Description.Value.IsNull)
                yield return Description.Value;
            if (Sort.Data == DataEntry.Value && !Sort.Value.IsNull)
                yield return Sort.Value;
        }

        /// <summary>
        /// Its own id and all six attribute ids are translated through map, and the public
        /// constructor registers the copy in the other database; the object itself is not kept.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copyId = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> location = ImportExtensions.IfcIdCopy(Location, map);
            Entry<IfcId> identification = ImportExtensions.IfcIdCopy(Identification, map);
            Entry<IfcId> name = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> referencedSource = ImportExtensions.IfcIdCopy(ReferencedSource, map);
            Entry<IfcId> description = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> sort = ImportExtensions.IfcIdCopy(Sort, map);
            new IfcClassificationReference(other, copyId, location, identification, name, referencedSource, description, sort);
        }

        /// <summary>
        /// Data equality is the same test as content equality here.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// <summary>
        /// All six attributes are single entries, so each is compared with == on ids alone, without
        /// resolving them through the database.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            var reference = item as IfcClassificationReference;
            return reference != null &&
                Location == reference.Location &&
                Identification == reference.Identification &&
                Name == reference.Name &&
                ReferencedSource == reference.ReferencedSource &&
                Description == reference.Description &&
                Sort == reference.Sort;
        }

        /// <summary>
        /// CRC32 over the six attributes in the order the constructor receives them; changing that
        /// order changes the hash of every entity.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3,
            Entry<IfcId> referencedSource_4, Entry<IfcId> description_5, Entry<IfcId> sort_6)
        {
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, location_1);
            ImportIO.Add(crc, identification_2);
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, referencedSource_4);
            ImportIO.Add(crc, description_5);
            ImportIO.Add(crc, sort_6);
            return crc.Inverse;
        }

        /// <summary>
        /// This entity is never an add-on to another, so nothing is returned.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes every attribute structurally through this entity's database and the add-on map,
        /// then folds in the hash of the add-ons stored under this id, or null when there are none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Location, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ReferencedSource, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Sort, addOns);
            List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Stops at the first attribute that differs, comparing each side within its own database,
        /// and compares the two add-on sets only once all six attributes have matched.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            var reference = item as IfcClassificationReference;
            if (reference == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Location, thisAddOns, reference.Database, reference.Location, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, reference.Database, reference.Identification, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, reference.Database, reference.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ReferencedSource, thisAddOns, reference.Database, reference.ReferencedSource, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, reference.Database, reference.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Sort, thisAddOns, reference.Database, reference.Sort, itemAddOns))
                return false;
            List<IfcId> ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ownFound) ? ownFound : null;
            List<IfcId> otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(reference.IfcId, out List<IfcId> otherFound) ? otherFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, reference.Database, otherAddOns, itemAddOns, true);
        }

        /// <summary>
        /// Scans all relationships of that type on each enumeration for those whose
        /// RelatingClassification is this reference; the same attribute is matched by the
        /// classification entity's query, so one relationship names either kind.
        /// </summary>
        public IEnumerable<IfcRelAssociatesClassification> ClassificationRefForObjects
        {
            get
            {
                return Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesClassification)
                    .Select(entity => (IfcRelAssociatesClassification)entity)
                    .Where(item => item.RelatingClassification.Data == DataEntry.Value && item.RelatingClassification.Value == this.IfcId);
            }
        }

        /// <summary>
        /// Finds references whose ReferencedSource is this reference, one step of a chain of
        /// references; the lazy full scan reflects the database at enumeration time.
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
