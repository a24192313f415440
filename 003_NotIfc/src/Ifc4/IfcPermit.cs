/*
 * Represents one IFC4 permit record inside an IfcDatabase and handles every way such a record is
 * made, read, written, compared and copied. Records come from a parsed attribute list
 * (TryPermitFromIfcString), from Spawn with a fresh id, or from copies into another database; each
 * route ends in a constructor that stores the entries and a content hash. ToString writes the
 * attributes back in the same order they are read. The deep copy resolves referenced records
 * through a shared id map before building the copy, and reuses a target record when it hashes and
 * compares equal, add-ons included.
 */
using System.Linq;

namespace NotIfc.Ifc4
{
    // @Unique     x        ENTITY IfcPermit
    // @PartOf     x        PREDEFINEDTYPE IfcPermitTypeEnum, 
    // @AttributeIn           STATUS IfcLabel, 
    // @AttributeIn           LONGDESCRIPTION IfcText, GlobalId, OwnerHistory, Name, Description, 
    // @AttributeIn           ObjectType IfcLabel, 
    // @AttributeIn           Identification IfcIdentifier
    public sealed class IfcPermit : IfcControl
    {
        /// <summary>
        /// Stored as an enum entry, not an id, so the copy methods pass it through unchanged and
        /// the hashes add it as raw bytes instead of following a reference.
        /// </summary>
        public readonly Entry<Ifc4.IfcPermitTypeEnum> PredefinedType;
        /// <summary>
        /// Holds the id of another record; ReferencedIfcIds reports it only when the entry carries
        /// a value and the id is not null.
        /// </summary>
        public readonly Entry<IfcId> Status;
        public readonly Entry<IfcId> LongDescription;
        public override IfcClassId ClassId()
        { return IfcClassId.IfcPermit; }

        /// <summary>
        /// Public route: computes the content hash from the attributes, excluding GlobalId and
        /// OwnerHistory, then registers the new record in the database, so every object built here
        /// is already in the database on return.
        /// </summary>
        public IfcPermit(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<Ifc4.IfcPermitTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9, ComputeContentHash(name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9))
        { AddToDatabase(); }

        /// <summary>
        /// Stores the fields only and never calls AddToDatabase; SpawnDeepCopyTo relies on this to
        /// build an unregistered probe object with a null database and a precomputed hash.
        /// </summary>
        private IfcPermit(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<Ifc4.IfcPermitTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash)
        {
            this.PredefinedType = predefinedType_7;
            this.Status = status_8;
            this.LongDescription = longDescription_9;
        }

        public static IfcPermit Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<Ifc4.IfcPermitTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
        {
            // Rejects a GUID the database already maps to an id, so two records never share one
            // GlobalId through this path.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new System.Exception("IfcPermit.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // The new id is one above the current maximum; for example, with a maximum of 41 the
            // permit gets 42.
            return new IfcPermit(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9);
        }

        /// <summary>
        /// Reads attributes 1 to 8 of a parsed entity line; position 0 is not read here because the
        /// GlobalId arrives already parsed. A field that fails to parse logs a warning, becomes a
        /// Null entry and clears the pass flag. The record is still built and registered, so the
        /// result is never null even when pass is false.
        /// </summary>
        public static (bool, IfcBase) TryPermitFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            // Set to false by the first failing field and never set back, so a single bad field
            // marks the whole record.
            bool pass = true;

            // read Entry<IfcId> from string (1)
            var itemdata_2 = (1 < data.Count) ? data[1] : "$";
            // Missing trailing positions are read as "$", the STEP unset marker; with only 7
            // items, positions 7 and 8 both become "$".
            if (!ImportIO.TryFromIfcString(itemdata_2, out Entry<IfcId> ownerHistory_2))
            {
                pass = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + itemdata_2);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // read Entry<IfcId> from string (2)
            var itemdata_3 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(itemdata_3, out Entry<IfcId> name_3))
            {
                pass = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + itemdata_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // read Entry<IfcId> from string (3)
            var itemdata_4 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(itemdata_4, out Entry<IfcId> description_4))
            {
                pass = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + itemdata_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // read Entry<IfcId> from string (4)
            var itemdata_5 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(itemdata_5, out Entry<IfcId> objectType_5))
            {
                pass = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + itemdata_5);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // read Entry<IfcId> from string (5)
            var itemdata_6 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(itemdata_6, out Entry<IfcId> identification_6))
            {
                pass = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + itemdata_6);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // read Entry<Ifc4.IfcPermitTypeEnum> from string (6)
            var itemdata_7 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(itemdata_7, out Entry<Ifc4.IfcPermitTypeEnum> predefinedType_7))
            {
                pass = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPermitTypeEnum> from " + itemdata_7);
                // The enum fallback uses its NULL member with a Null tag, which is the same
                // pairing the hash functions treat as "no value".
                predefinedType_7 = new Entry<Ifc4.IfcPermitTypeEnum>(DataEntry.Null, Ifc4.IfcPermitTypeEnum.NULL);
            }

            // read Entry<IfcId> from string (7)
            var itemdata_8 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(itemdata_8, out Entry<IfcId> status_8))
            {
                pass = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + itemdata_8);
                status_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // read Entry<IfcId> from string (8)
            var itemdata_9 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(itemdata_9, out Entry<IfcId> longDescription_9))
            {
                pass = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcPermit " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + itemdata_9);
                longDescription_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            // Uses the public constructor, so even a partly failed record is hashed and added to
            // the database here.
            IfcBase result = new IfcPermit(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9);
            return (pass, result);
        }
        public override string ToString()
        {
            // The attribute order must match the indices read in TryPermitFromIfcString, or a
            // written line would read back into the wrong fields.
            return ImportIO.ToIfcString(IfcId) + "= IFCPERMIT(" +
               global::ImportIO.ToIfcString(GlobalId) + "," +
               ImportIO.ToIfcString(OwnerHistory) + "," +
               ImportIO.SelectToIfcString(Name, Database) + "," +
               ImportIO.SelectToIfcString(Description, Database) + "," +
               ImportIO.SelectToIfcString(ObjectType, Database) + "," +
               ImportIO.SelectToIfcString(Identification, Database) + "," +
               ImportIO.ToIfcString(PredefinedType) + "," +
               ImportIO.SelectToIfcString(Status, Database) + "," +
               ImportIO.SelectToIfcString(LongDescription, Database) + ");";
        }
        /// <summary>
        /// Yields the base class references first, then only those entries of this class that point
        /// at real records; PredefinedType is left out because it holds no id.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var c in base.ReferencedIfcIds()) { yield return c; }
            if (Status.Data == DataEntry.Value) { if (!Status.Value.IsNull) { yield return Status.Value; } }
            if (LongDescription.Data == DataEntry.Value) { if (!LongDescription.Value.IsNull) { yield return LongDescription.Value; } }
        }

        // COPY TO OTHER DATABASE METHODS 

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id, this record's own included, is translated through the map, so every
            // referenced record must already have a map entry before this copy is made.
            var id_ = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var identification_6 = Identification.IfcIdCopy(map);
            var status_8 = Status.IfcIdCopy(map);
            var longDescription_9 = LongDescription.IfcIdCopy(map);

            // Keeps the GlobalId unchanged and relies on the public constructor to rehash and
            // register the copy in the other database.
            new IfcPermit(other, id_, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType, status_8, longDescription_9);
        }

        // SPAWN DEEP COPY TO OTHER DATABASE METHODS

        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // Returns at once for a record that is already mapped; this stops repeat copies when
            // several records share one reference.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced records are spawned first, so these results are ids in the target
                // database and the map already holds their entries.
                var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var identification_6 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var status_8 = Status.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var longDescription_9 = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the GUID unless the target already uses it, and in that case takes a fresh
                // one from the target.
                var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

                var newContentHash = ComputeContentHash(name_3, description_4, objectType_5, identification_6, PredefinedType, status_8, longDescription_9);

                // An unregistered probe, built only so the target can look up candidates that
                // share its content.
                var newObj = new IfcPermit(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType, status_8, longDescription_9, newContentHash);
                // A null result means no candidate exists, and execution drops through to creating
                // a new record.
                var maybeIfcIds = target.ExistingIfcId(newObj);
                if (maybeIfcIds != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest id is reused and the outcome does not depend on the target's internal
                    // order.
                    foreach (var ifcId in maybeIfcIds.OrderBy(x => x.Id))
                    {
                        var thatObj = (IfcPermit)target.GetObject(ifcId);
                        // Compares the source record with the candidate, including add-ons on both
                        // sides, because sharing the hash alone does not prove the two are equal.
                        if (DeepEquals(thisAddOns, thatObj, targetAddOns, false))
                        {
                            // Reusing an existing record returns before the add-on step, so this
                            // record's add-ons are not copied again onto the match.
                            map.Add(this.IfcId, ifcId); // for items referenced from here
                            return;
                        }
                    }
                }

                // Built with the private constructor and the hash already computed, so
                // AddToDatabase must be called explicitly on the next line.
                var by = new IfcPermit(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType, status_8, longDescription_9, newContentHash);
                by.AddToDatabase();

                // The mapping is recorded before the add-ons are spawned, so add-ons that refer
                // back to this record can resolve it.
                map.Add(this.IfcId, by.IfcId);

                // Each add-on id is looked up in the source database and skipped when absent; the
                // rest are spawned and hooked onto the new record's id.
                if (thisAddOns.TryGetValue(this.IfcId, out var thisAddOn))
                {
                    if (thisAddOn != null)
                    {
                        foreach (var source in thisAddOn.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            source.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, by.IfcId);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Has an empty body, so a permit reached as another record's add-on produces nothing in
        /// the target.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }


        public override bool SameData(IIfcBase item)
        {
            if (item == null) { return false; }
            var other = item as IfcPermit;
            // SameData is SameContent plus GlobalId and OwnerHistory, the two attributes that the
            // content hash and SameContent leave out.
            return (other != null) && (GlobalId == other.GlobalId) && (OwnerHistory == other.OwnerHistory) && SameContent(other);
        }

        /// <summary>
        /// Compares the entries themselves, so two records with equal content stored under
        /// different ids are not equal here; DeepEquals is the method that follows references.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }
            var other = item as IfcPermit;
            return
                (other != null) &&
                (Name == other.Name) && (Description == other.Description) && (ObjectType == other.ObjectType) && (Identification == other.Identification) && (PredefinedType == other.PredefinedType) && (Status == other.Status) && (LongDescription == other.LongDescription);
        }

        /// <summary>
        /// Covers the same attributes as SameContent, so records that are equal under SameContent
        /// produce the same hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<Ifc4.IfcPermitTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
        {
            var hasher = new Obtevia.Crc32();
            hasher.Add(name_3);
            hasher.Add(description_4);
            hasher.Add(objectType_5);
            hasher.Add(identification_6);
            // The presence tag is always hashed, while the enum value is added only when the tag
            // is Value. A Null entry therefore adds one byte, and a value that is left over in an
            // unset entry cannot change the hash.
            hasher.Add((byte)predefinedType_7.Data);
            if (predefinedType_7.Data == DataEntry.Value) { hasher.Add((byte)predefinedType_7.Value); }
            hasher.Add(status_8);
            hasher.Add(longDescription_9);
            return hasher.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors ComputeContentHash but hashes the referenced records' content through the
        /// database instead of their ids, so equal structures in different databases hash the same.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            hasher.AddDeepHash(Database, Name, addOns);
            hasher.AddDeepHash(Database, Description, addOns);
            hasher.AddDeepHash(Database, ObjectType, addOns);
            hasher.AddDeepHash(Database, Identification, addOns);
            hasher.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { hasher.Add((byte)PredefinedType.Value); }
            hasher.AddDeepHash(Database, Status, addOns);
            hasher.AddDeepHash(Database, LongDescription, addOns);
            // A record with no add-on list, or a null dictionary, hashes a null set, in the same
            // way as DeepEquals looks up its add-ons.
            var thisAddOn = (addOns != null && addOns.TryGetValue(IfcId, out var a)) ? a : null;
            hasher.Add(Database.DeepHashExpressSet(thisAddOn, addOns, true));
            return hasher.Inverse;
        }

        /// <summary>
        /// Checks fields in the same order as DeepHash, with the cheap type check first; references
        /// are compared across the two databases, and the add-on sets are compared last.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            var other = item as IfcPermit;
            if (other == null) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Identification, thisAddOns, other.Database, other.Identification, itemAddOns)) { return false; }
            // Compared as an entry, so the presence tag and the value both have to agree.
            if (PredefinedType != other.PredefinedType) { return false; }
            if (!Database.DeepEquals(Status, thisAddOns, other.Database, other.Status, itemAddOns)) { return false; }
            if (!Database.DeepEquals(LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns)) { return false; }
            // Each side looks up its add-ons under its own id in its own dictionary, because the
            // two records usually have different ids.
            var thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var a)) ? a : null;
            var itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var p)) ? p : null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
        }


    }
}
