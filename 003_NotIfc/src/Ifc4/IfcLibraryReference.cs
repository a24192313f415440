/*
 * Models an IFC library reference with six attributes: Location, Identification and Name go to the
 * base class, and Description, Language and ReferencedLibrary are held here. Every instance
 * carries a CRC32 content hash over all six entries in declaration order. Spawn and
 * SpawnDeepCopyTo use that hash to look up matching entities in a database before registering a
 * new one under the next id above the database maximum. Parsing reads six positional strings,
 * logging failures and substituting null entries, and ToString writes the entity back out.
 * SameContent compares the stored ids directly, while DeepHash and DeepEquals resolve references
 * through the database and also cover add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// EXPRESS IfcLibraryReference
    /// </summary>
    public sealed class IfcLibraryReference : IfcExternalReference, IIfcLibrarySelect
    {
        /// <summary>
        /// Each entry pairs a DataEntry kind with an id. Only entries whose kind is Value and whose
        /// id is not null count as references in ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> Description;
        public readonly Entry<IfcId> Language;
        public readonly Entry<IfcId> ReferencedLibrary;

        public override IfcClassId ClassId() => IfcClassId.IfcLibraryReference;

        /// <summary>
        /// Computes the content hash and then registers itself through AddToDatabase, so the caller
        /// decides the id. Parsing and AddCopyTo both use this path.
        /// </summary>
        public IfcLibraryReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2,
             Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> language_5, Entry<IfcId> referencedLibrary_6)
             : this(database, id, location_1, identification_2,
                   name_3, description_4, language_5, referencedLibrary_6,
                   ComputeContentHash(location_1, identification_2,
                   name_3, description_4, language_5, referencedLibrary_6))
             => AddToDatabase();

        /// <summary>
        /// Does not register itself. Spawn and SpawnDeepCopyTo use it for a throwaway probe with a
        /// null database, and for new entities that they register explicitly afterwards.
        /// </summary>
        private IfcLibraryReference(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> identification_2,
             Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> language_5, Entry<IfcId> referencedLibrary_6, uint contentHash)
             : base(database, id, location_1, identification_2, name_3, contentHash)
        {
            Description = description_4;
            Language = language_5;
            ReferencedLibrary = referencedLibrary_6;
        }

        /// <summary>
        /// Returns an existing entity when the hash lookup finds any, otherwise creates and
        /// registers a new one. For example, if the lookup returns ids 12 and 7, entity 7 is
        /// returned; with no match and MaxIfcId() at 40, the new entity gets id 41.
        /// </summary>
        public static IfcLibraryReference Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> identification_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> language_5, Entry<IfcId> referencedLibrary_6)
        {
            uint contentHash = ComputeContentHash(location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6);
            // The probe has no database and a null id; it only carries the attributes and hash
            // that ExistingIfcId matches against. The code treats a null result as no match.
            var hashLookUp = db.ExistingIfcId(new IfcLibraryReference(null, IfcId.Null, location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6, contentHash));

            // Several candidates can share a hash, and Min makes the lowest id win every time.
            if (hashLookUp != null) return (IfcLibraryReference)db.GetObject(new IfcId(hashLookUp.Select(x => x.Id).Min()));

            // Register explicitly, because the private constructor used here does not add the
            // entity.
            var entity = new IfcLibraryReference(db, new IfcId(db.MaxIfcId() + 1), location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6, contentHash);
            entity.AddToDatabase();
            return entity;
        }


        #region Ifc String handling

        /// <summary>
        /// Maps positional fields 0 to 5 onto the six attributes in declaration order; the QGuid
        /// argument is not read. A field that fails to parse is logged as an error and replaced by
        /// a Null-kind entry, and the flag turns false. The entity is still constructed, and
        /// therefore added to the database, whatever the flag says.
        /// </summary>
        public static (bool, IfcBase) TryLibraryReferenceFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
        {
            bool ok = true;
            string s;

            // Missing trailing fields read as "$". For example, with four items in data, Language
            // and ReferencedLibrary are parsed from "$".
            s = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> location_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcLibraryReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcLibraryReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); identification_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcLibraryReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcLibraryReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> language_5)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcLibraryReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); language_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> referencedLibrary_6)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcLibraryReference " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); referencedLibrary_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }

            return (ok, new IfcLibraryReference(database, id, location_1, identification_2, name_3, description_4, language_5, referencedLibrary_6));
        }

        /// <summary>
        /// Emits the id, then the six attributes in parse order, comma-separated and closed with
        /// ");". The first five go through SelectToIfcString with the database, while
        /// ReferencedLibrary is written from the entry alone.
        /// </summary>
        public override string ToString() =>
            ImportIO.ToIfcString(IfcId) + "= IFCLIBRARYREFERENCE(" +
            ImportIO.SelectToIfcString(Location, Database) + "," +
            ImportIO.SelectToIfcString(Identification, Database) + "," +
            ImportIO.SelectToIfcString(Name, Database) + "," +
            ImportIO.SelectToIfcString(Description, Database) + "," +
            ImportIO.SelectToIfcString(Language, Database) + "," +
            ImportIO.ToIfcString(ReferencedLibrary) + ");";

        /// <summary>
        /// Yields the base class references first, then each own attribute that holds a non-null
        /// id. Entries of any other kind are skipped.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var c in base.ReferencedIfcIds()) yield return c;
            if (Description.Data == DataEntry.Value && !Description.Value.IsNull) yield return Description.Value;
            if (Language.Data == DataEntry.Value && !Language.Value.IsNull) yield return Language.Value;
            if (ReferencedLibrary.Data == DataEntry.Value && !ReferencedLibrary.Value.IsNull) yield return ReferencedLibrary.Value;
        }

        #endregion


        #region IfcClone

        /// <summary>
        /// Copies without deduplication: the own id and every attribute id are translated through
        /// map. The public constructor then adds the copy to the other database under the
        /// translated id.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map); Entry<IfcId> location_1 = Location.IfcIdCopy(map); Entry<IfcId> identification_2 = Identification.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map); Entry<IfcId> description_4 = Description.IfcIdCopy(map); Entry<IfcId> language_5 = Language.IfcIdCopy(map);
            Entry<IfcId> referencedLibrary_6 = ReferencedLibrary.IfcIdCopy(map);
            _ = new IfcLibraryReference(other, id, location_1, identification_2,
             name_3, description_4, language_5, referencedLibrary_6);
        }

        /// <summary>
        /// Does nothing when this entity is already mapped. Otherwise it spawns every attribute
        /// into the target first, so the hash is computed over target-side ids. It then reuses an
        /// existing deep-equal entity, or creates one, and finally spawns this entity's add-ons
        /// onto whichever new entity it created.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> location_1 = Location.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> identification_2 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> language_5 = Language.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> referencedLibrary_6 = ReferencedLibrary.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                uint newhash = ComputeContentHash(location_1, identification_2,
                             name_3, description_4, language_5, referencedLibrary_6);
                // The probe's hash is built from the remapped entries, so it matches entities
                // already stored in the target.
                var hashLookUp = target.ExistingIfcId(new IfcLibraryReference(null, IfcId.Null, location_1, identification_2,
                                                          name_3, description_4, language_5, referencedLibrary_6,
                                                          newhash));
                if (hashLookUp != null)
                {
                    // Candidates are tried in ascending id order, so the lowest deep-equal id is
                    // reused. A hash match alone is not accepted; DeepEquals must confirm it
                    // against the target's add-ons.
                    foreach (var id in hashLookUp.OrderBy(x => x.Id))
                    {
                        var x = (IfcLibraryReference)target.GetObject(id);
                        if (DeepEquals(thisAddOns, x, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // No candidate matched, so the entity is created with id MaxIfcId()+1 in the
                // target.
                var y = new IfcLibraryReference(target, new IfcId(target.MaxIfcId() + 1), location_1, identification_2,
                                                          name_3, description_4, language_5, referencedLibrary_6,
                                                          newhash);
                y.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, and each add-on is then
                // hooked to y.IfcId.
                map.Add(IfcId, y.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out var addOns))
                {
                    if (addOns != null)
                    {
                        // Add-on ids that GetObject resolves to null are skipped, as is a null
                        // add-on list.
                        foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, y.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Intentionally empty: this type never hooks onto another entity as an add-on, which
        /// matches AddOnTo returning nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        #endregion


        #region SameData

        public override bool SameData(IIfcBase item) =>
            SameContent(item);

        /// <summary>
        /// Compares entries with ==, so referenced ids must be identical, not merely equivalent. A
        /// null item or an item of a different type gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcLibraryReference x)
                {
                    return
                        Location == x.Location &&
                        Identification == x.Identification &&
                        Name == x.Name &&
                        Description == x.Description &&
                        Language == x.Language &&
                        ReferencedLibrary == x.ReferencedLibrary;
                }
            }
            return false;
        }

        #endregion


        #region Ifc Content Hash

        /// <summary>
        /// The order of the Add calls is part of the hash. Reordering them would change every hash
        /// and break lookups against existing entities.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> identification_2,
             Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> language_5, Entry<IfcId> referencedLibrary_6)
        {
            var contentHash = new Crc32();
            ImportIO.Add(contentHash, location_1);
            ImportIO.Add(contentHash, identification_2);
            ImportIO.Add(contentHash, name_3);
            ImportIO.Add(contentHash, description_4);
            ImportIO.Add(contentHash, language_5);
            ImportIO.Add(contentHash, referencedLibrary_6);
            return contentHash.Inverse;
        }

        #endregion


        #region Ifc Deep comparison

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes each attribute by following its reference into Database together with the add-on
        /// map. It then mixes in the hash of this entity's own add-on list, which is null when the
        /// map is null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Location, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Language, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ReferencedLibrary, addOns);
            var addOn = addOns != null && addOns.TryGetValue(IfcId, out var addOnLast) ? addOnLast : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Returns false at the first attribute that is not deep-equal. After that, each side's
        /// add-on list is taken from its own map, keyed by its own id, and the two are compared as
        /// sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is IfcLibraryReference y)
            {
                if (!ImportDeepComparison.DeepEquals(Database, Location, thisAddOns, y.Database, y.Location, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, y.Database, y.Identification, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, y.Database, y.Name, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, y.Database, y.Description, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, Language, thisAddOns, y.Database, y.Language, itemAddOns)) return false;
                if (!ImportDeepComparison.DeepEquals(Database, ReferencedLibrary, thisAddOns, y.Database, y.ReferencedLibrary, itemAddOns)) return false;
                var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnLast) ? thisAddOnLast : null;
                var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(y.IfcId, out var itemAddOnLast) ? itemAddOnLast : null;
                return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, y.Database, itemAddOn, itemAddOns, true);
            }
            return false;
        }
        #endregion


        #region IfcLibraryReference

        /// <summary>
        /// Evaluated lazily, and it rescans every IfcRelAssociatesLibrary in the database on each
        /// enumeration. A relation is yielded when its RelatingLibrary holds a value equal to this
        /// id.
        /// </summary>
        public IEnumerable<IfcRelAssociatesLibrary> LibraryRefForObjects => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssociatesLibrary).Select(x => (IfcRelAssociatesLibrary)x).Where(x => x.RelatingLibrary.Data == DataEntry.Value && x.RelatingLibrary.Value == IfcId);

        #endregion
    }
}
