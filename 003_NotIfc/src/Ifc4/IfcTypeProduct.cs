using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// base type fo all definitions of physical building components. IfcTypeProduct contains the list of properties for
    ///  a list of occurrences of an element type.
    /// </summary>
    public class IfcTypeProduct : IfcTypeObject, IIfcProductSelect
    {
        /// <summary>
        /// Each Entry pairs a DataEntry state with a value; only when Data is DataEntry.Value is
        /// the value read as a reference elsewhere in this class.
        /// </summary>
        public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> RepresentationMaps;
        public readonly Entry<IfcId> Tag;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTypeProduct;
        }

        #region constructor

        /// <summary>
        /// constructor for IfcTypeProduct
        /// </summary>
        public IfcTypeProduct(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > representationMaps_7, Entry<IfcId> tag_8) :
            this(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8))
        {
            // Only this public constructor registers the item; the protected one leaves
            // registration to the caller, so a probe instance can be built for lookup without
            // entering any database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed content hash so callers that already computed it, such as the deep
        /// copy, do not hash the same fields twice.
        /// </summary>
        protected IfcTypeProduct(IfcDatabase database, IfcId id,
            Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > representationMaps_7, Entry<IfcId> tag_8, uint contentHash) :
            base(database, id,
            globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, contentHash)
        {
            RepresentationMaps = representationMaps_7;
            Tag = tag_8;
        }

        /// <summary>
        /// Creates a new item in db with the next free id, one above the current maximum; for
        /// example a maximum of 41 gives the new item id 42.
        /// </summary>
        public static IfcTypeProduct Spawn(IfcDatabase db,
            Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > representationMaps_7, Entry<IfcId> tag_8)
        {
            // A global id may appear only once per database, so a duplicate is rejected with an
            // exception instead of creating a second item.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcTypeProduct.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcTypeProduct(db, new IfcId(db.MaxIfcId() + 1),
                globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8);
        }

        /// <returns> valid: true or false, item</returns>
        public static (bool, IfcBase) TryTypeProductFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            // Parsing continues past a bad argument so every faulty field is reported; the item is
            // still built and returned with valid set to false.
            var valid = true;

            // Missing trailing arguments are read as "$", the exchange-file token for an unset
            // value, so a short argument list parses as nulls rather than failing on the index.
            var argString = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(argString, out ownerHistory_2))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTypeProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + argString);
                // On a parse failure the field falls back to a null entry so construction can
                // still proceed.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            argString = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(argString, out name_3))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTypeProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + argString);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            argString = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(argString, out description_4))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTypeProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + argString);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            argString = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(argString, out applicableOccurrence_5))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTypeProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + argString);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            argString = (5 < data.Count) ? data[5] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(argString, out hasPropertySets_6))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTypeProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + argString);
                // Collection fields fall back to an empty id collection rather than a null
                // reference, so later enumeration of the value does not meet null.
                hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> >(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            argString = (6 < data.Count) ? data[6] : "$";
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > representationMaps_7;
            if (!ImportIO.TryFromIfcString(argString, out representationMaps_7))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTypeProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + argString);
                representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> >(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            argString = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(argString, out tag_8))
            {
                valid = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcTypeProduct " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + argString);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (valid, new IfcTypeProduct(database, id,
                globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8));
        }

        #endregion constructor
        #region IfcData

        /// <summary>prints out the data in string-form so that it can be written into an ifc-file</summary>
        public override string ToString()
        {
            // The argument order here must match the order read by TryTypeProductFromIfcString,
            // since data[1] onward are read back in this same sequence.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCTYPEPRODUCT(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                ImportIO.ToIfcString(HasPropertySets) + "," +
                ImportIO.ToIfcString(RepresentationMaps) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + ");";
        }

        /// <summary>lists all ifcid references in this class</summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first, then the representation maps, then the tag; unset
            // entries and null ids are skipped.
            foreach (var El in base.ReferencedIfcIds())
                yield return El;
            if (RepresentationMaps.Data == DataEntry.Value)
            {
                if (RepresentationMaps.Value != null)
                {
                    foreach (var El in RepresentationMaps.Value.Where(id => id.IsNull == false))
                        yield return El;
                }
            }
            if (Tag.Data == DataEntry.Value)
            {
                var val = Tag.Value;
                if (!val.IsNull)
                    yield return Tag.Value;
            }
        }

        /// <summary>Add a copy of this data item to other using address map for the to be used new indentifiers</summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id is translated through map, so map must already hold entries for this item
            // and all items it refers to before the copy is made.
            var ifcId_1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            // The copy keeps the same global id and registers itself in other through the public
            // constructor.
            new IfcTypeProduct(other, ifcId_1,
                GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8);
        }

        /// <summary>Add a copy of this data item to the target database using address map to resolve id locations, new items will be added to target</summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId> > thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId> > targetAddOns)
        {
            // An item already in map has been copied or matched before, so it is skipped; this
            // also stops repeated work when several items share a reference.
            if (!map.ContainsKey(this.IfcId))
            {
                // Referenced items are spawned into the target first so their new ids are in map
                // before this item's fields are built from them.
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The source global id is kept unless the target already uses it, in which case a
                // fresh one is generated to keep ids unique.
                var newGuid = ((target.GetIfcIdForGuid(GlobalId)).HasValue) ? target.SpawnGuid() : GlobalId;
                uint hash = (ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8));
                // The probe is built with a null database and null id through the protected
                // constructor, so it is never registered; it serves only to find target items with
                // matching content.
                var existing = target.ExistingIfcId(new IfcTypeProduct(null, IfcId.Null, newGuid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, hash));
                if (existing != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is always the one chosen.
                    foreach (var El in existing.OrderBy(x => x.Id))
                    {
                        var e = (IfcTypeProduct) target.GetObject(El);
                        // A hash or shallow content match can still differ in referenced items, so
                        // a full deep comparison, including add-ons, decides the match.
                        if (DeepEquals(thisAddOns, e, targetAddOns,/*callAsAddOn*/false))
                        {
                            map.Add(this.IfcId, El);
                            //Map to already existing item.
                            return;
                        }
                    }
                }
                // No equal item exists, so a new one is created with the next free id in the
                // target and registered explicitly.
                var es = new IfcTypeProduct(target, new IfcId(target.MaxIfcId() + 1),
                    newGuid, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, hash);
                es.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so add-ons looking up
                // this item find its new id.
                map.Add(this.IfcId, es.IfcId);
                // Add-ons hooked onto the source item are copied and hooked onto the new item; ids
                // whose objects cannot be found are skipped.
                if (thisAddOns.TryGetValue(this.IfcId, out var addOns_this) && addOns_this != null)
                {
                    foreach (var El in addOns_this.Select(id => Database.GetObject(id)).Where(x => x != null))
                        El.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, es.IfcId);
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId> > thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId> > targetAddOns, IfcId hookId)
        {
            //No need to hook
        }

        /// <summary>
        /// Stricter than SameContent: the global id and owner history must also match.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            { 
                if (item is IfcTypeProduct t)
                    return (GlobalId == t.GlobalId && OwnerHistory == t.OwnerHistory) && SameContent(t);
            }
            return false;
        }

        /// <summary>Test if this and item have the same data content (without looking at their id's)</summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                // Property sets are compared as an unordered set, while representation maps are
                // compared in order.
                if (item is IfcTypeProduct t)
                    return IfcClassId.IfcTypeProduct == t.ClassId() && (Name == t.Name && Description == t.Description && ApplicableOccurrence == t.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(t.HasPropertySets) && RepresentationMaps.ContentEquals(t.RepresentationMaps) && Tag == t.Tag);
            }
            return false;
        }
        #endregion IfcData
        #region qlist and other support

        /// <summary>Compute a combined hash value for every property (except Id), used for efficient storage and comparison methods.
        /// Contrary to the general HASH-1 convention of (n*HashCode) + name_3.HashCode with n being a prime number (Jon Skeet)
        /// here we use a crc32 for a better distribution
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId> > representationMaps_7, Entry<IfcId> tag_8)
        {
            // Covers the same fields as SameContent and hashes them the same way, with property
            // sets unordered, so items equal by content get equal hashes; global id and owner
            // history are left out.
            var crc32 = new Obtevia.Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            return crc32.Inverse;
        }

        /// <summary>
        /// The related AddOn items onto which this item must be hooked to resolve the entire object-model (e.g. spatial-hierarchy) or empty IEnumerable if this item is not related to an AddOn entity
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            // A type product hooks onto nothing, which matches SpawnAddOnTo doing no hooking.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Get deep hash code for deep comparison, for _this and referenced object recursively, but not for hooked AddOns
        /// </summary>
        /// <param name="addOns">Dictionary of AddOns hooked onto this item to get a deep hash code for; pass null to not include any AddOns</param>
        /// <param name="callAsAddOn">Boolean to deep hash all (parent-side) AddOns if true, or all (this-side) AddOns for which this item is not the parent if false </param>
        /// <returns>0 for no differences within the tested ifcid-range, the deep hash value otherwise</returns>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId> > addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, Name, addOns); crc32.AddDeepHash(Database, Description, addOns); crc32.AddDeepHash(Database, ApplicableOccurrence, addOns); crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns); crc32.AddDeepHash(Database, RepresentationMaps, addOns); crc32.AddDeepHash(Database, Tag, addOns);
            // When addOns is null or has no entry for this item, a null list is passed on to the
            // add-on hash.
            List<IfcId> iaddOns_this = (addOns != null && addOns.TryGetValue(this.IfcId, out var addOns_this)) ? addOns_this : null;
            // Add-ons are hashed as an unordered set, parent to child, so their order does not
            // change the hash.
            crc32.Add(Database.DeepHashExpressSet(iaddOns_this, addOns, /*parentToChild*/true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Compare deep equality with item
        /// </summary>
        /// <param name="thisAddOns">Dictionary of AddOns (if any) hooked onto this item for deep comparison of _this</param>
        /// <param name="item">Other item to compare to</param>
        /// <param name="itemAddOns">Dictionary of AddOns (if any) hooked onto item for deep comparison of item</param>
        /// <param name="callAsAddOn">Boolean to deep compare all (parent-side) AddOns if true, or all (_this-side) AddOns for which _this item is not the parent if false </param>
        /// <returns>True if items are identical, false otherwise</returns>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId> > thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId> > itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            // Besides being an IfcTypeProduct, the class id must also equal IfcTypeProduct, so an
            // instance that reports a different class id never compares equal.
            if (item is IfcTypeProduct sp == false)
                return false;
            if (IfcClassId.IfcTypeProduct != sp.ClassId())
                return false;

            // Fields are compared in the same order as the hash and the first difference returns
            // false, before the add-ons are compared.
            if (Database.DeepEquals(Name, thisAddOns, sp.Database, sp.Name, itemAddOns) == false)
                return false;
            if (Database.DeepEquals(Description, thisAddOns, sp.Database, sp.Description, itemAddOns) == false)
                return false;
            if (Database.DeepEquals(ApplicableOccurrence, thisAddOns, sp.Database, sp.ApplicableOccurrence, itemAddOns) == false)
                return false;
            if (Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, sp.Database, sp.HasPropertySets, itemAddOns) == false)
                return false;
            if (Database.DeepEquals(RepresentationMaps, thisAddOns, sp.Database, sp.RepresentationMaps, itemAddOns) == false)
                return false;
            if (Database.DeepEquals(Tag, thisAddOns, sp.Database, sp.Tag, itemAddOns) == false)
                return false;

            List<IfcId> ithisAddOns_this = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOns_this)) ? thisAddOns_this : null;
            List<IfcId> iitemAddOns_sp = (itemAddOns != null && itemAddOns.TryGetValue(sp.IfcId, out var itemAddOns_sp)) ? itemAddOns_sp : null;
            // Add-on lists are compared as unordered sets; a missing entry on either side is
            // passed as null.
            return Database.DeepEqualsExpressSet(ithisAddOns_this, thisAddOns, sp.Database, iitemAddOns_sp, itemAddOns, /*parentToChild*/true);
        }
        #endregion qlist and other support

        #region Aggregations, References and Extensions

        /// <summary>
        /// Scans every IfcRelAssignsToProduct in the database on each access, so the cost grows
        /// with the number of those relations.
        /// </summary>
        public IEnumerable<IfcRelAssignsToProduct> ReferencedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToProduct).Select(x => (IfcRelAssignsToProduct) x).Where(x => x.RelatingProduct.Data == DataEntry.Value && x.RelatingProduct.Value == this.IfcId);

        #endregion Aggregations.. 
    }
}
