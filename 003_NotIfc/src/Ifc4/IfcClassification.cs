/*
 * Represents a classification system as an entity in an IfcDatabase. Its seven attributes are
 * stored as entries of database ids, and the text values are read back through Database.GetString.
 * Instances come from three places: parsing a STEP argument list, the deduplicating Spawn factory,
 * or copies into another database. A CRC of the seven attributes is computed before construction
 * and handed to the base class with the id. The deep hash and deep equality follow referenced
 * entities and add-ons, and SpawnDeepCopyTo uses them to reuse a matching entity in the target
 * database instead of creating a duplicate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Not completed EXPRESS Definition
    /// </summary>
    [Serializable]
    public sealed class IfcClassification : IfcExternalInformation
                                         , IIfcClassificationReferenceSelect
                                         , IIfcClassificationSelect
                                         , IClassification 
    {
            /// <summary>
            /// Each attribute is an Entry whose Data says whether a value is present, and only when
            /// it equals DataEntry.Value is Value read. Even the text attributes hold a database id
            /// rather than the string itself.
            /// </summary>
            public readonly Entry<IfcId> Source; // OPTIONAL label
            public readonly Entry<IfcId> Edition; // OPTIONAL label
            public readonly Entry<IfcId> EditionDate; // OPTIONAL label
            public readonly Entry<IfcId> Name; // label
            public readonly Entry<IfcId> Description; // OPTIONAL text
            public readonly Entry<IfcId> Location; // OPTIONAL URIReference
            public readonly Entry<ReadOnlyCollection<IfcId>> ReferenceTokens; // LIST [0:?] OF label

        public override IfcClassId ClassId() => IfcClassId.IfcClassification;

        /// <summary>
        /// Each getter returns null when the entry is not set. Otherwise it looks up the stored
        /// string by its id in the owning database.
        /// </summary>
        public string GetSource => Source.Data == DataEntry.Value ? Database.GetString(Source.Value) : null;

        public string GetEdition => Edition.Data == DataEntry.Value ? Database.GetString(Edition.Value) : null;

        public string GetEditionDate => EditionDate.Data == DataEntry.Value ? Database.GetString(EditionDate.Value) : null;

        public string GetName => Name.Data == DataEntry.Value ? Database.GetString(Name.Value) : null;

        public string GetDescription => Description.Data == DataEntry.Value ? Database.GetString(Description.Value) : null;

        /// <summary>
        /// Reads the Location entry.
        /// </summary>
        public string GetSpecification => Location.Data == DataEntry.Value ? Database.GetString(Location.Value) : null;

        #region IfcClassification

        /// <summary>
        /// Public construction computes the content hash from the arguments and then registers the
        /// entity in the given database, so every use of this constructor adds to that database.
        /// </summary>
        public IfcClassification(IfcDatabase database, IfcId id, Entry<IfcId> source_1, Entry<IfcId> edition_2, Entry<IfcId> editionDate_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> location_6, Entry<ReadOnlyCollection<IfcId>> referenceTokens_7) : this(database, id, source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7, ComputeContentHash(source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7))
        {
             AddToDatabase();
        }

        /// <summary>
        /// Assigns fields only and never calls AddToDatabase, which lets callers build an
        /// unregistered probe with a null database for lookups.
        /// </summary>
        private IfcClassification(IfcDatabase database, IfcId id, Entry<IfcId> source_1, Entry<IfcId> edition_2, Entry<IfcId> editionDate_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> location_6, Entry<ReadOnlyCollection<IfcId>> referenceTokens_7, uint contentHash) : base(database, id, contentHash)
        {
            Source = source_1;
            Edition = edition_2;
            EditionDate = editionDate_3;
            Name = name_4;
            Description = description_5;
            Location = location_6;
            ReferenceTokens = referenceTokens_7;
        }

        /// <summary>
        /// Returns an existing entity with the same content when one is found, and otherwise
        /// creates and registers a new one with the next free id.
        /// </summary>
        public static IfcClassification Spawn(IfcDatabase db, Entry<IfcId> source_1, Entry<IfcId> edition_2, Entry<IfcId> editionDate_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> location_6, Entry<ReadOnlyCollection<IfcId>> referenceTokens_7)
        {
            uint contentHash = ComputeContentHash(source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7);

            // The probe is built with a null database and IfcId.Null through the private
            // constructor, so it is never added anywhere. It only carries the fields and hash for
            // the lookup.
            var ids = db.ExistingIfcId(new IfcClassification(null, IfcId.Null, source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7, contentHash));

            if (ids != null)
            {
                // Among the matches, the lowest id wins. If ExistingIfcId reports ids 12 and 7,
                // entity 7 is returned, without any deep comparison.
                return (IfcClassification)db.GetObject(new IfcId(ids.Select(x => x.Id).Min()));
            }
            else
            {    
                // The new id is one past the current maximum. With MaxIfcId at 40, the entity gets
                // id 41.
                IfcClassification ent = new IfcClassification(db, new IfcId(db.MaxIfcId() + 1), source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7, contentHash);
                ent.AddToDatabase();
                return ent;
            }
        }

        /// <summary>
        /// Parses the seven positional STEP arguments in declaration order. A failure is logged,
        /// the attribute becomes an unset entry, and parsing continues. An entity is therefore
        /// always constructed and registered, and the bool tells the caller whether every attribute
        /// parsed.
        /// </summary>
        public static (bool,IfcBase) TryClassificationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
        {
            bool success = true;

            // Arguments missing from the end of the list are read as "$", the STEP marker for an
            // unset attribute. A list of three items leaves Name through ReferenceTokens unset.
            string value_1 = 0 < data.Count ? data[0] : "$";

            if (!ImportIO.TryFromIfcString(value_1, out Entry<IfcId> source_1))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_1);
                // The substituted entry has Data set to DataEntry.Null, so the getters return null
                // and ReferencedIfcIds skips it.
                source_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            value_1 = 1 < data.Count ? data[1] : "$";

            if (!ImportIO.TryFromIfcString(value_1, out Entry<IfcId> edition_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_1);
                edition_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            value_1 = 2 < data.Count ? data[2] : "$";

            if (!ImportIO.TryFromIfcString(value_1, out Entry<IfcId> editionDate_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_1);
                editionDate_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            value_1 = 3 < data.Count ? data[3] : "$";

            if (!ImportIO.TryFromIfcString(value_1, out Entry<IfcId> name_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_1);
                name_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            value_1 = 4 < data.Count ? data[4] : "$";

            if (!ImportIO.TryFromIfcString(value_1, out Entry<IfcId> description_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_1);
                description_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            value_1 = 5 < data.Count ? data[5] : "$";

            if (!ImportIO.TryFromIfcString(value_1, out Entry<IfcId> location_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_1);
                location_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            value_1 = 6 < data.Count ? data[6] : "$";

            if (!ImportIO.TryFromIfcString(value_1, out Entry<ReadOnlyCollection<IfcId>> referenceTokens_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcClassification " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value_1);
                // The list attribute falls back to a shared empty id collection rather than null.
                referenceTokens_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            return (success,new IfcClassification(database, id, source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7));
        }

        /// <summary>
        /// Inverse relation computed on demand: it scans every IfcRelAssociatesClassification in
        /// the database and keeps those whose set RelatingClassification points to this id. The
        /// cost grows with the number of such entities on each enumeration.
        /// </summary>
        public IEnumerable<IfcRelAssociatesClassification> ClassificationForObjects => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesClassification).Select(x => (IfcRelAssociatesClassification)x).Where(x => x.RelatingClassification.Data == DataEntry.Value && x.RelatingClassification.Value == IfcId);

        /// <summary>
        /// Inverse relation built the same way from every IfcClassificationReference whose set
        /// ReferencedSource points to this id.
        /// </summary>
        public IEnumerable<IfcClassificationReference> HasReferences => Database.GetAllEntitiesOfType(IfcClassId.IfcClassificationReference).Select(x => (IfcClassificationReference)x).Where(x => x.ReferencedSource.Data == DataEntry.Value && x.ReferencedSource.Value == IfcId);
        #endregion

        /// <summary>
        /// Writes the attributes in the same order that TryClassificationFromIfcString reads them
        /// (data[0] to data[6]). Reordering either side breaks round-tripping.
        /// </summary>
        public override string ToString() =>
            $"{ImportIO.ToIfcString(IfcId)}= IFCCLASSIFICATION" +
            $"({ImportIO.SelectToIfcString(Source, Database)}," +
            $"{ImportIO.SelectToIfcString(Edition, Database)}," +
            $"{ImportIO.SelectToIfcString(EditionDate, Database)}," +
            $"{ImportIO.SelectToIfcString(Name, Database)}," +
            $"{ImportIO.SelectToIfcString(Description, Database)}," +
            $"{ImportIO.SelectToIfcString(Location, Database)}," +
            $"{ImportIO.SelectToIfcString(ReferenceTokens, Database)});"; 

        /// <summary>
        /// Lazily yields every id this entity points to, including the ids behind its text
        /// attributes. Entries that are unset or hold a null id are skipped, and so are null ids
        /// inside the token list.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            if (Source.Data == DataEntry.Value && !Source.Value.IsNull) yield return Source.Value;

            if (Edition.Data == DataEntry.Value && !Edition.Value.IsNull) yield return Edition.Value;

            if (EditionDate.Data == DataEntry.Value && !EditionDate.Value.IsNull) yield return EditionDate.Value;

            if (Name.Data == DataEntry.Value && !Name.Value.IsNull) yield return Name.Value;

            if (Description.Data == DataEntry.Value && !Description.Value.IsNull) yield return Description.Value;

            if (Location.Data == DataEntry.Value && !Location.Value.IsNull) yield return Location.Value;

            if (ReferenceTokens.Data == DataEntry.Value && ReferenceTokens.Value != null)
            {
                foreach (var id in ReferenceTokens.Value.Where(id => !id.IsNull))
                {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// Translates the own id and every reference through map, then builds the copy in the other
        /// database with the public constructor, which registers it there. No check is made for an
        /// existing equal entity.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);

            Entry<IfcId> source_1 = Source.IfcIdCopy(map);

            Entry<IfcId> edition_2 = Edition.IfcIdCopy(map);

            Entry<IfcId> editionDate_3 = EditionDate.IfcIdCopy(map);

            Entry<IfcId> name_4 = Name.IfcIdCopy(map);

            Entry<IfcId> description_5 = Description.IfcIdCopy(map);

            Entry<IfcId> location_6 = Location.IfcIdCopy(map);

            Entry<ReadOnlyCollection<IfcId>> referenceTokens_7 = ReferenceTokens.IfcIdCopy(map);

            new IfcClassification(other, id, source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7);
        }

        /// <summary>
        /// Returns at once if this entity is already mapped, so shared or repeated references
        /// produce one target entity. Each attribute is first spawned into the target, which may
        /// recurse into referenced entities, so the hash and lookup use target ids.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> source_1 = Source.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<IfcId> edition_2 = Edition.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<IfcId> editionDate_3 = EditionDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<IfcId> name_4 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<IfcId> description_5 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<IfcId> location_6 = Location.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                Entry<ReadOnlyCollection<IfcId>> referenceTokens_7 = ReferenceTokens.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                uint contentHash = ComputeContentHash(source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7);
                // The unregistered probe carries the translated attributes and their hash for the
                // lookup in the target.
                var ids = target.ExistingIfcId(new IfcClassification(null, IfcId.Null, source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7, contentHash));
                if (ids != null)
                {
                    // Candidates are tried in ascending id order, and the first one that is deeply
                    // equal, add-ons included, is reused and recorded in map.
                    foreach (var other in ids.OrderBy(x => x.Id))
                    {
                        IfcClassification otherEntity = (IfcClassification)target.GetObject(other);
                        if (DeepEquals(thisAddOns, otherEntity, targetAddOns, false))
                        {
                            map.Add(IfcId, other);

                            return;
                        }
                    }
                }

                // No match was found: the entity is created with the target's next id, registered,
                // and mapped before its add-ons are spawned, so add-ons resolving this id find the
                // mapping.
                IfcClassification entity = new IfcClassification(target, new IfcId(target.MaxIfcId() + 1), source_1, edition_2, editionDate_3, name_4, description_5, location_6, referenceTokens_7, contentHash);
                entity.AddToDatabase();

                map.Add(IfcId, entity.IfcId);

                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> idsOut) && idsOut != null)
                {
                    // Add-on ids that no longer resolve to an object in the source database are
                    // skipped. Each remaining add-on is hooked onto the new entity's id.
                    foreach (IfcBase addOn in idsOut.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, entity.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Has no effect for this type; AddOnTo yields no hook ids for it.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {

        }

        /// <summary>
        /// Data equality is the same as content equality here.
        /// </summary>
        public override bool SameData(IIfcBase item) => SameContent(item);

        /// <summary>
        /// Compares only the stored entries, not the entities they point to. Two classifications
        /// whose names sit under different string ids differ here even with the same text. The list
        /// is compared with ContentEquals rather than ==.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcClassification ent && Source == ent.Source
                                                                 && Edition == ent.Edition
                                                                 && EditionDate == ent.EditionDate
                                                                 && Name == ent.Name
                                                                 && Description == ent.Description
                                                                 && Location == ent.Location
                                                                 && ReferenceTokens.ContentEquals(ent.ReferenceTokens))
                                                                 return true;
                return false;
        }

        /// <summary>
        /// Feeds the seven entries into a CRC in declaration order, so the hash depends on order as
        /// well as values. The private constructor, Spawn and SpawnDeepCopyTo all compute it with
        /// this one method.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> source_1, Entry<IfcId> edition_2, Entry<IfcId> editionDate_3, Entry<IfcId> name_4, Entry<IfcId> description_5, Entry<IfcId> location_6, Entry<ReadOnlyCollection<IfcId>> referenceTokens_7)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();

            crc.Add(source_1);

            crc.Add(edition_2);

            crc.Add(editionDate_3);

            crc.Add(name_4);

            crc.Add(description_5);

            crc.Add(location_6);

            crc.Add(referenceTokens_7);

            return crc.Inverse;
        }

        #region Deep Comparison and Hash
        /// <summary>
        /// A classification is never an add-on of another entity, so there is nothing to hook onto.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, each attribute contributes a hash of what it refers to, so
        /// equal text under different ids can hash alike. The hash of this entity's own add-on set
        /// is folded in last. A null addOns dictionary is treated as having no add-ons.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();

            crc.AddDeepHash(Database, Source, addOns);

            crc.AddDeepHash(Database, Edition, addOns);

            crc.AddDeepHash(Database, EditionDate, addOns);

            crc.AddDeepHash(Database, Name, addOns);

            crc.AddDeepHash(Database, Description, addOns);

            crc.AddDeepHash(Database, Location, addOns);

            crc.AddDeepHash(Database, ReferenceTokens, addOns);

            List<IfcId> addOnIdsThis = null;
            if (addOns != null) addOns.TryGetValue(IfcId, out addOnIdsThis);
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIdsThis, addOns, true));

            return crc.Inverse;
        }

        /// <summary>
        /// Returns false for null or for items of another type. The attributes are compared across
        /// both databases in declaration order, returning at the first difference, and the two
        /// add-on sets are compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;

            IfcClassification other = item as IfcClassification;
            if (other == null) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Source, thisAddOns, other.Database, other.Source, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Edition, thisAddOns, other.Database, other.Edition, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, EditionDate, thisAddOns, other.Database, other.EditionDate, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Location, thisAddOns, other.Database, other.Location, itemAddOns)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, ReferenceTokens, thisAddOns, other.Database, other.ReferenceTokens, itemAddOns)) return false;

            List<IfcId> addOnIdsThis = null;
            // Either dictionary may be null, which leaves the corresponding add-on list null.
            if (thisAddOns != null) thisAddOns.TryGetValue(IfcId, out addOnIdsThis);
            List<IfcId> addOnIdsOther = null;
            if (itemAddOns != null) itemAddOns.TryGetValue(other.IfcId, out addOnIdsOther);

            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIdsThis, thisAddOns, other.Database, addOnIdsOther, itemAddOns, true);
        }

        #endregion
    }
}
