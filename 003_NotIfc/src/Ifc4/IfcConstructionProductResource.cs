    /*
     * Holds one construction product resource record in an IfcDatabase: it is the base
     * IfcConstructionResource's attributes plus one PredefinedType value. Records come from
     * parsing a STEP attribute list, from Spawn with a fresh id, or from copying out of another
     * database. Each path ends in a constructor that takes or computes a CRC32 content hash over
     * every attribute except GlobalId and OwnerHistory. SameContent compares that same set of
     * attributes, and SameData adds GlobalId and OwnerHistory to it. DeepHash and DeepEquals
     * follow references and attached add-ons, so SpawnDeepCopyTo can reuse an equal record already
     * in the target instead of creating a duplicate.
     */
    using System;
using System.Collections.Generic;
using System.Collections.ObjectModel; // for ReadOnlyCollection
using System.Linq;                    // for Linq functions
using Obtevia;
using NotIfc;
namespace NotIfc.Ifc4
{
    /**
     * Resources that are fabricated or constructed, such as hardware and accessories.
     * ..HISTORY.. New entity in Ifc4
     * @param PredefinedType Defines the type of construction product resource..
     */

    public sealed class IfcConstructionProductResource : IfcConstructionResource
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcConstructionProductResource; }


        /// <summary>
        /// The only attribute this class adds, set once in the private constructor. As an Entry it
        /// carries a DataEntry state along with the enum value. It is hashed, compared and written
        /// as the eleventh attribute.
        /// </summary>
        public readonly Entry<IfcConstructionProductResourceTypeEnum> PredefinedType;

        // Constructor for creating new handle by reading
        public IfcConstructionProductResource(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcId> longDescription_7,
            Entry<IfcId> usage_8,
            Entry<ReadOnlyCollection<IfcId>> baseCosts_9,
            Entry<IfcId> baseQuantity_10,
            Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11)
            : this(database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                identification_6,
                longDescription_7,
                usage_8,
                baseCosts_9,
                baseQuantity_10,
                predefinedType_11,
                ComputeContentHash(
                    name_3,
                    description_4,
                    objectType_5,
                    identification_6,
                    longDescription_7,
                    usage_8,
                    baseCosts_9,
                    baseQuantity_10,
                    predefinedType_11)
                )
        {
            // Building through this constructor always registers the record in the database. The
            // private constructor does not register anything, which lets SpawnDeepCopyTo build an
            // unregistered probe object first and register only when no match exists.
            AddToDatabase();
        }


        // Constructor for creating by reading (or copying) where identical content has been detected
        private IfcConstructionProductResource(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcId> longDescription_7,
            Entry<IfcId> usage_8,
            Entry<ReadOnlyCollection<IfcId>> baseCosts_9,
            Entry<IfcId> baseQuantity_10,
            Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11,
            uint contentHash)
            : base(database,
                  id,
                  globalId_1,
                  ownerHistory_2,
                  name_3,
                  description_4,
                  objectType_5,
                  identification_6,
                  longDescription_7,
                  usage_8,
                  baseCosts_9,
                  baseQuantity_10,
                  contentHash)
        {
            // The base constructor has already stored the other attributes and the content hash,
            // so this field is the only thing left to set.
            PredefinedType = predefinedType_11;
        }

        // spawn is meant for internal use reading step file
        public static IfcConstructionProductResource Spawn(
            IfcDatabase db,

            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcId> longDescription_7,
            Entry<IfcId> usage_8,
            Entry<ReadOnlyCollection<IfcId>> baseCosts_9,
            Entry<IfcId> baseQuantity_10,
            Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11)
        {
            // The guid must be new to the database. The id is one past the current maximum, so
            // with a maximum of 41 the new record gets 42.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcConstructionProductResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The public constructor computes the hash and adds the record to db, so Spawn returns
            // a record that is already registered.
            return new IfcConstructionProductResource(
                db,
                new IfcId(db.MaxIfcId() + 1),
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                identification_6,
                longDescription_7,
                usage_8,
                baseCosts_9,
                baseQuantity_10,
                predefinedType_11);
        }

        /// <summary>
        /// data holds the record's positional attributes. Index 0 is never read because the guid
        /// arrives already parsed as globalId_1, so attributes 2 to 11 come from data[1] to
        /// data[10]. A short list is padded with "$", the STEP unset marker: with only 5 items,
        /// indices 5 to 10 all parse "$". A failed parse logs an error, clears ok, puts a Null
        /// entry in place and moves on, so every attribute is tried.
        /// </summary>
        public static (bool success, IfcBase value) TryConstructionProductResourceFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            List<string> data)
        {
            string s;
            bool ok = true;

            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<IfcId> from " + s);
                // This Null fallback keeps construction possible after a bad token. The same
                // pattern repeats for each attribute below.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }


            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }


            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }


            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }


            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<IfcId> from " + s);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }


            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longDescription_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<IfcId> from " + s);
                longDescription_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }


            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> usage_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<IfcId> from " + s);
                usage_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }


            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> baseCosts_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // The collection fallback uses an empty collection rather than null, so later
                // ContentEquals, hashing and copying do not see a null list.
                baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }


            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> baseQuantity_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<IfcId> from " + s);
                baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }


            s = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcConstructionProductResource " + ImportIO.ToIfcString(id) +
                    " : Cannot parse Entry<Ifc4.IfcConstructionProductResourceTypeEnum> from " + s);
                // The enum fallback pairs a Null state with the enum's NULL member.
                // ComputeContentHash then hashes only the state byte for it.
                predefinedType_11 = new Entry<IfcConstructionProductResourceTypeEnum>(DataEntry.Null, IfcConstructionProductResourceTypeEnum.NULL);
            }

            // The record is built and registered through the public constructor even when ok is
            // false, so callers must check success to learn whether any attribute was replaced by
            // a Null fallback.
            return (ok, new IfcConstructionProductResource(
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                identification_6,
                longDescription_7,
                usage_8,
                baseCosts_9,
                baseQuantity_10,
                predefinedType_11));
        }

        public override string ToString()
        {
            // Writes attributes in the same positional order that
            // TryConstructionProductResourceFromIfcString reads them, so output can be parsed
            // back. Name through LongDescription are written via SelectToIfcString with the
            // database, while the remaining entries use ToIfcString.
            return
                ImportIO.ToIfcString(IfcId) + "= IFCCONSTRUCTIONPRODUCTRESOURCE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ObjectType.SelectToIfcString(Database) + "," +
                Identification.SelectToIfcString(Database) + "," +
                LongDescription.SelectToIfcString(Database) + "," +
                Usage.ToIfcString() + "," +
                BaseCosts.ToIfcString() + "," +
                BaseQuantity.ToIfcString() + "," +
                PredefinedType.ToIfcString() + ");";
        }


        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum value, not a reference, so the base class's list of
            // referenced ids is already complete.
            return base.ReferencedIfcIds();
        }


        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id is translated through map from source ids to ids in other. The entries that
            // are copied must already have been mapped before this call. GlobalId and
            // PredefinedType are copied as they are, since neither is an id.
            IfcId thisId = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> identification_6 = Identification.IfcIdCopy(map);
            Entry<IfcId> longDescription_7 = LongDescription.IfcIdCopy(map);
            Entry<IfcId> usage_8 = Usage.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> baseCosts_9 = BaseCosts.IfcIdCopy(map);
            Entry<IfcId> baseQuantity_10 = BaseQuantity.IfcIdCopy(map);

            // Create the pending Ifc
            new IfcConstructionProductResource(
                other,
                thisId,
                GlobalId,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                identification_6,
                longDescription_7,
                usage_8,
                baseCosts_9,
                baseQuantity_10,
                PredefinedType);
        }


        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns
        )
        {
            // The map doubles as a visited set, so each source record is copied at most once
            // however many records refer to it. Each IfcIdSpawn call below copies or reuses the
            // referenced record first, so the entries returned already hold target ids.
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> identification_6 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> longDescription_7 = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> usage_8 = Usage.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> baseCosts_9 = BaseCosts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> baseQuantity_10 = BaseQuantity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);


                // The source guid is kept when the target does not use it yet; otherwise the
                // target issues a new guid so guids stay unique there.
                QGuid guid =
                    target.GetIfcIdForGuid(GlobalId) == null ?
                        GlobalId :
                        target.SpawnGuid();

                // The hash is computed from the translated references, so it describes the record
                // as it would exist in the target.
                uint contentHash = ComputeContentHash(
                    name_3,
                    description_4,
                    objectType_5,
                    identification_6,
                    longDescription_7,
                    usage_8,
                    baseCosts_9,
                    baseQuantity_10,
                    PredefinedType);

                // This probe has a null database and a Null id and is never registered. It only
                // serves to ask the target for ids of records whose content may match, and
                // ExistingIfcId yields null when there are none.
                var existing =
                    target.ExistingIfcId(
                        new IfcConstructionProductResource(
                            null,
                            IfcId.Null,
                            guid,
                            ownerHistory_2,
                            name_3,
                            description_4,
                            objectType_5,
                            identification_6,
                            longDescription_7,
                            usage_8,
                            baseCosts_9,
                            baseQuantity_10,
                            PredefinedType,
                            contentHash));

                if (existing != null)
                {
                    // Candidates are checked in ascending id order, so when several match, the
                    // lowest id is chosen every time. The first one that is also deep-equal,
                    // add-ons included, is mapped and the method returns, so no new record is
                    // created and no add-ons are copied.
                    foreach (var existingId in existing.OrderBy(x => x.Id))
                    {
                        var existingHandle = (IfcConstructionProductResource)target.GetObject(existingId);
                        if (DeepEquals(thisAddOns, existingHandle, targetAddOns, false))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                }

                // Uses the private constructor with the hash computed above, so the hash is not
                // recomputed, and the id is one past the target's current maximum.
                var newHandle = new IfcConstructionProductResource(
                        target,
                        new IfcId(target.MaxIfcId() + 1),
                        guid,
                        ownerHistory_2,
                        name_3,
                        description_4,
                        objectType_5,
                        identification_6,
                        longDescription_7,
                        usage_8,
                        baseCosts_9,
                        baseQuantity_10,
                        PredefinedType,
                        contentHash);

                // Registration is explicit here because the private constructor does not register
                // the record.
                newHandle.AddToDatabase();

                // The mapping is added before add-ons are copied, so add-ons that refer back to
                // this record resolve to newHandle.
                map.Add(IfcId, newHandle.IfcId);

                // thisAddOns maps a source id to the ids of records attached to it. A missing key
                // or a null list means there is nothing to carry over. Ids that no longer resolve
                // in the source database are skipped, and each remaining one is copied and
                // attached to the new record's id.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> _thisAddOns))
                {
                    if (_thisAddOns != null)
                    {
                        foreach (var ifc in _thisAddOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            ifc.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newHandle.IfcId);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// AddOnTo returns nothing for this class, so it never hangs off another record and there
        /// is no hook to attach.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {

            // Nothing to do, IfcConstructionProductResource is not attached to any Ifc
        }


        public override bool SameData(IIfcBase item)
        {
            // SameData is SameContent plus identity: the guid and owner history must also match.
            if (item != null && item is IfcConstructionProductResource ifc)
            {
                if (GlobalId == ifc.GlobalId &&
                    OwnerHistory == ifc.OwnerHistory &&
                    SameContent(ifc))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcConstructionProductResource ifc)
            {
                // This is the same set of attributes that ComputeContentHash covers. Entries
                // holding single ids use ==, while the BaseCosts collection entry goes through
                // ContentEquals.
                if (Name == ifc.Name &&
                    Description == ifc.Description &&
                    ObjectType == ifc.ObjectType &&
                    Identification == ifc.Identification &&
                    LongDescription == ifc.LongDescription &&
                    Usage == ifc.Usage &&
                    BaseCosts.ContentEquals(ifc.BaseCosts) &&
                    BaseQuantity == ifc.BaseQuantity &&
                    PredefinedType == ifc.PredefinedType)
                {
                    return true;
                }
            }
            return false;
        }



        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcId> longDescription_7,
            Entry<IfcId> usage_8,
            Entry<ReadOnlyCollection<IfcId>> baseCosts_9,
            Entry<IfcId> baseQuantity_10,
            Entry<IfcConstructionProductResourceTypeEnum> predefinedType_11)
        {
            // The order in which attributes are fed into the CRC32 is part of the hash, so it must
            // not change. Otherwise, records built through different paths with equal content
            // would get different hashes.
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(identification_6);
            crc32.Add(longDescription_7);
            crc32.Add(usage_8);
            crc32.Add(baseCosts_9);
            crc32.Add(baseQuantity_10);
            // The enum entry adds its state byte, and adds its value only when the state is Value.
            // Two Null entries therefore hash the same whatever enum value they store.
            crc32.Add((byte)predefinedType_11.Data);
            if (predefinedType_11.Data == DataEntry.Value) crc32.Add((byte)predefinedType_11.Value);
            return crc32.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            // No record ever lists this one as its add-on, which is why SpawnAddOnTo has no work
            // to do.
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Instead of raw ids, each reference adds the deep hash of the record it points to in
            // Database. Equal structures in different databases, or under different ids, therefore
            // hash the same. GlobalId and OwnerHistory are left out, as in ComputeContentHash.
            var crc = new Crc32();
            {
                crc.AddDeepHash(Database, Name, addOns);
                crc.AddDeepHash(Database, Description, addOns);
                crc.AddDeepHash(Database, ObjectType, addOns);
                crc.AddDeepHash(Database, Identification, addOns);
                crc.AddDeepHash(Database, LongDescription, addOns);
                crc.AddDeepHash(Database, Usage, addOns);
                crc.AddDeepHash(Database, BaseCosts, addOns);
                crc.AddDeepHash(Database, BaseQuantity, addOns);
                crc.Add((byte)PredefinedType.Data);
                if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            }
            // With no add-on map, or no entry for this id, a null set is hashed, so records with
            // no add-ons contribute alike.
            List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out thisAddOns) ? thisAddOns : null;
            // The attached add-ons are hashed as a set, so the same add-ons hash alike whatever
            // order they are listed in.
            crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return crc.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Stops at the first difference. References are compared through each side's own
            // database, while PredefinedType holds no reference and is compared directly.
            if (item == null) return false;
            if (!(item is IfcConstructionProductResource itemHandle)) return false;
            {
                if (!Database.DeepEquals(Name, thisAddOns, itemHandle.Database, itemHandle.Name, itemAddOns)) return false;
                if (!Database.DeepEquals(Description, thisAddOns, itemHandle.Database, itemHandle.Description, itemAddOns)) return false;
                if (!Database.DeepEquals(ObjectType, thisAddOns, itemHandle.Database, itemHandle.ObjectType, itemAddOns)) return false;
                if (!Database.DeepEquals(Identification, thisAddOns, itemHandle.Database, itemHandle.Identification, itemAddOns)) return false;
                if (!Database.DeepEquals(LongDescription, thisAddOns, itemHandle.Database, itemHandle.LongDescription, itemAddOns)) return false;
                if (!Database.DeepEquals(Usage, thisAddOns, itemHandle.Database, itemHandle.Usage, itemAddOns)) return false;
                if (!Database.DeepEquals(BaseCosts, thisAddOns, itemHandle.Database, itemHandle.BaseCosts, itemAddOns)) return false;
                if (!Database.DeepEquals(BaseQuantity, thisAddOns, itemHandle.Database, itemHandle.BaseQuantity, itemAddOns)) return false;
                if (PredefinedType != itemHandle.PredefinedType) return false;
            }
            // Each side's add-on list comes from its own map keyed by its own id. A missing map or
            // entry gives null, and the two sets must then compare equal for the records to match.
            List<IfcId> thisAttachments = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAttachments) ? thisAttachments : null;
            List<IfcId> itemAttachments = itemAddOns != null && itemAddOns.TryGetValue(itemHandle.IfcId, out itemAttachments) ? itemAttachments : null;
            if (!Database.DeepEqualsExpressSet(thisAttachments, thisAddOns, itemHandle.Database, itemAttachments, itemAddOns, true)) return false;
            return true;
        }
    }
}
