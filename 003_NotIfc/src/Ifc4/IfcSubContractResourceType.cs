/*
 * Defines one entity type of a building-model database: an immutable record of twelve attributes
 * that can be parsed from attribute strings, written back as a text line, copied or deep-copied
 * into another database, and compared or hashed by content. The public constructor hashes the
 * content and registers the object; the private constructor only stores values, which lets
 * SpawnDeepCopyTo build an unregistered probe. SpawnDeepCopyTo uses a shared map from source ids
 * to target ids, spawning referenced objects first and reusing an existing equal target object
 * when one is found. ComputeContentHash, SameContent, DeepHash and DeepEquals all walk the same
 * attributes in the same order, leaving out GlobalId and OwnerHistory.
 */
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcSubContractResourceType : IfcConstructionResourceType
    {
        /// <summary>
        /// Holds an enum value rather than an id, so copying never remaps it. It is set only in the
        /// private constructor and takes part in the content hash, the deep hash, both equality
        /// checks and the twelfth output attribute.
        /// </summary>
        public readonly Entry<Ifc4.IfcSubContractResourceTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcSubContractResourceType; }
        /// <summary>
        /// Computes the content hash from every attribute except GlobalId and OwnerHistory before
        /// delegating, so two objects that differ only in those two attributes get the same hash.
        /// </summary>
        public IfcSubContractResourceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<Ifc4.IfcSubContractResourceTypeEnum> predefinedType_12) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12))
        {
            // Only this constructor registers the object, so every path through it (Spawn,
            // parsing, AddCopyTo) ends with the object in the given database.
            AddToDatabase();
        }
        /// <summary>
        /// Takes an already computed hash and does not register the object; SpawnDeepCopyTo relies
        /// on this both for a probe with a null database and to reuse a hash it has already
        /// computed.
        /// </summary>
        private IfcSubContractResourceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<Ifc4.IfcSubContractResourceTypeEnum> predefinedType_12, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, contentHash)
        {
            this.PredefinedType = predefinedType_12;
        }
        /// <summary>
        /// Creates a new object with a fresh id one above the database's current maximum; for
        /// example, if MaxIfcId returns 41, the object gets id 42. It is registered through the
        /// public constructor.
        /// </summary>
        public static IfcSubContractResourceType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<Ifc4.IfcSubContractResourceTypeEnum> predefinedType_12)
        {
            // A guid already known to the database aborts with an exception instead of creating a
            // second object with the same guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcSubContractResourceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else
                return new IfcSubContractResourceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);
        }
        /// <summary>
        /// Builds the object from a list of attribute strings in which index k holds attribute k+1;
        /// index 0 is not read here because the guid arrives already parsed. Each attribute that
        /// fails to parse is logged, replaced by a Null entry, and parsing continues, so one call
        /// reports every bad attribute. An object is always created and registered; the returned
        /// flag says whether all eleven attributes parsed.
        /// </summary>
        public static (bool, IfcBase) TrySubContractResourceTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            // Starts true and is only ever set to false, so a single failed attribute is enough to
            // make the result false.
            bool ifcSuccess = true;
            string value;
            // Indices past the end of the list read as "$", so a short list is accepted. For
            // example, with 5 strings, indices 5 to 11 all become "$".
            value = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> ownerHistory_1))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                // The fallback keeps the object constructible after a parse error; the error has
                // already been logged above.
                ownerHistory_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> name_2))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                name_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> description_3))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                description_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> applicableOccurrence_4))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                applicableOccurrence_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_5))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
                // Collection attributes fall back to an empty collection rather than null, so
                // later code that walks the collection still has something to iterate.
                hasPropertySets_5 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            value = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> identification_6))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> longDescription_7))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                longDescription_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> resourceType_8))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                resourceType_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_9))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
                baseCosts_9 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            value = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> baseQuantity_10))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
                baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 11 < data.Count ? data[11] : "$";
            // The last attribute is an enum, so a failed parse falls back to its NULL member
            // together with a Null data tag.
            if (!ImportIO.TryFromIfcString(value, out Entry<Ifc4.IfcSubContractResourceTypeEnum> predefinedType_11))
            {
                ifcSuccess = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSubContractResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSubContractResourceTypeEnum> from " + value);
                predefinedType_11 = new Entry<Ifc4.IfcSubContractResourceTypeEnum>(DataEntry.Null, Ifc4.IfcSubContractResourceTypeEnum.NULL);
            }
            // Goes through the public constructor, so the object is hashed and added to the
            // database even when the flag is false.
            return (ifcSuccess, new IfcSubContractResourceType(database, id, globalId_1, ownerHistory_1, name_2, description_3, applicableOccurrence_4, hasPropertySets_5, identification_6, longDescription_7, resourceType_8, baseCosts_9, baseQuantity_10, predefinedType_11));
        }

        public override string ToString()
        {
            // Writes the attributes in the same order the parser reads them, so output attribute
            // k+1 matches parse index k. Select-typed attributes are resolved against Database,
            // while plain references, collections and the enum are written without it.
            return ImportIO.ToIfcString(IfcId) + "= IFCSUBCONTRACTRESOURCETYPE("
              // 1 : GlobalId
              + global::ImportIO.ToIfcString(GlobalId) + ","
              // 2 : OwnerHistory
              + ImportIO.ToIfcString(OwnerHistory) + ","
              // 3 : Name
              + ImportIO.SelectToIfcString(Name, Database) + ","
              // 4 : Description
              + ImportIO.SelectToIfcString(Description, Database) + ","
              // 5 : ApplicableOccurrence
              + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
              // 6 : HasPropertySets
              + ImportIO.ToIfcString(HasPropertySets) + ","
              // 7 : Identification
              + ImportIO.SelectToIfcString(Identification, Database) + ","
              // 8 : LongDescription
              + ImportIO.SelectToIfcString(LongDescription, Database) + ","
              // 9 : ResourceType
              + ImportIO.SelectToIfcString(ResourceType, Database) + ","
              // 10 : BaseCosts
              + ImportIO.ToIfcString(BaseCosts) + ","
              // 11 : BaseQuantity
              + ImportIO.ToIfcString(BaseQuantity) + ","
              // 12 : PredefinedType
              + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Adds nothing to the base list, because the only attribute declared here is an enum and
        /// holds no reference.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Copies the object into another database with every reference translated through map.
        /// GlobalId and PredefinedType are kept as they are, since neither is an id. The public
        /// constructor then recomputes the hash from the translated values and registers the copy.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId copiedId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> copiedOwnerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> copiedName = Name.IfcIdCopy(map);
            Entry<IfcId> copiedDescription = Description.IfcIdCopy(map);
            Entry<IfcId> copiedApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copiedHasPropertySets = HasPropertySets.IfcIdCopy(map);
            Entry<IfcId> copiedIdentification = Identification.IfcIdCopy(map);
            Entry<IfcId> copiedLongDescription = LongDescription.IfcIdCopy(map);
            Entry<IfcId> copiedResourceType = ResourceType.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copiedBaseCosts = BaseCosts.IfcIdCopy(map);
            Entry<IfcId> copiedBaseQuantity = BaseQuantity.IfcIdCopy(map);

            // The new object is not stored in a variable because the constructor has already
            // registered it in other.
            new IfcSubContractResourceType(other, copiedId, GlobalId, copiedOwnerHistory, copiedName
        , copiedDescription
        , copiedApplicableOccurrence
        , copiedHasPropertySets
        , copiedIdentification
        , copiedLongDescription
        , copiedResourceType
        , copiedBaseCosts
        , copiedBaseQuantity
        , PredefinedType
        );
        }

        /// <summary>
        /// Copies this object into target under a new or reused id and records the translation in
        /// map. Referenced objects are spawned first, then an existing equal object in target is
        /// reused if one exists; otherwise a new object is added and its add-ons are spawned after
        /// it.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns)
        {
            // An id already in map has already been spawned or matched, so a second call does
            // nothing and cannot create a duplicate.
            if (!map.ContainsKey(IfcId))
            {
                // Each reference is spawned before this object is built, so the entries below
                // carry target-side ids. OwnerHistory is spawned here too, even though it is left
                // out of the hash.
                Entry<IfcId> spawnedOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawnedName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawnedDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawnedApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> spawnedHasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawnedIdentification = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawnedLongDescription = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawnedResourceType = ResourceType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> spawnedBaseCosts = BaseCosts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spawnedBaseQuantity = BaseQuantity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // Re-use old guid if possible
                Obtevia.QGuid spawnGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // Hashing the spawned, target-side values makes the hash comparable with objects
                // already stored in target.
                uint spawnHash = ComputeContentHash(spawnedName
          , spawnedDescription
          , spawnedApplicableOccurrence
          , spawnedHasPropertySets
          , spawnedIdentification
          , spawnedLongDescription
          , spawnedResourceType
          , spawnedBaseCosts
          , spawnedBaseQuantity
          , PredefinedType);

                // Check if there is already an inserted item we can use
                var equalIds = target.ExistingIfcId(new IfcSubContractResourceType(null, IfcId.Null, spawnGuid
          , spawnedOwnerHistory
          , spawnedName
          , spawnedDescription
          , spawnedApplicableOccurrence
          , spawnedHasPropertySets
          , spawnedIdentification
          , spawnedLongDescription
          , spawnedResourceType
          , spawnedBaseCosts
          , spawnedBaseQuantity
          , PredefinedType
          , spawnHash));
                // The probe above comes from the private constructor with a null database and is
                // never registered; it only carries values and the hash for the lookup. A null
                // result goes straight to creating a new object.
                if (!(equalIds is null))
                {
                    // Trying candidates in ascending id order makes the choice repeatable. For
                    // example, if candidates 17 and 9 both deep-equal this object, 9 is reused.
                    var orderedEqualIds = equalIds.OrderBy(x => x.Id);
                    foreach (var id in orderedEqualIds)
                    {
                        // The cast assumes that every candidate returned for this probe is of this
                        // same type.
                        IfcSubContractResourceType alreadyThere = (IfcSubContractResourceType)target.GetObject(id);
                        // Do a deep equals to really be sure about if they are the same
                        if (DeepEquals(thisAddOns, alreadyThere, targetAddOns, false))
                        {
                            // This object already exists in the target database, no need to add it
                            // Also no need to add any add-ons to the object, this will be done
                            // when the same add-ons is spawned from the original entity.
                            map.Add(IfcId, id);
                            // Returns without registering anything new; map now points at the
                            // existing object.
                            return;
                        }
                    }
                }

                // Make unique in target database by claiming a new IfcId
                var spawned = new IfcSubContractResourceType(target, new IfcId(target.MaxIfcId() + 1), spawnGuid
          , spawnedOwnerHistory
          , spawnedName
          , spawnedDescription
          , spawnedApplicableOccurrence
          , spawnedHasPropertySets
          , spawnedIdentification
          , spawnedLongDescription
          , spawnedResourceType
          , spawnedBaseCosts
          , spawnedBaseQuantity
          , PredefinedType
          , spawnHash);
                // Needed because the private constructor does not register; the hash already
                // computed is passed in rather than recomputed.
                spawned.AddToDatabase();
                // Recorded before the add-ons are spawned, and spawned.IfcId is handed to them as
                // the hook.
                map.Add(this.IfcId, spawned.IfcId);

                // A missing entry and a null list both mean there are no add-ons to spawn.
                if (thisAddOns.TryGetValue(this.IfcId, out var itemAddOns) && !(itemAddOns is null))
                {
                    // Add-on ids for which Database.GetObject returns null are skipped.
                    foreach (var add in itemAddOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing when called; AddOnTo below reports no host for this type either.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Matches only when the other object is of the same type with the same GlobalId and
        /// OwnerHistory, and then defers to SameContent. For example, two objects with equal
        /// content but different guids are not the same data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                if (item is IfcSubContractResourceType other)
                    if (GlobalId == other.GlobalId)
                        if (OwnerHistory == other.OwnerHistory)
                            return SameContent(other);
            return false;
        }
        /// <summary>
        /// Compares exactly the attributes that ComputeContentHash feeds, in the same order.
        /// HasPropertySets uses the ExpressSet comparison and BaseCosts uses ContentEquals,
        /// matching AddExpressSet and Add in the hash; keep each comparison paired with its hash
        /// call so that equal objects hash alike.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
                if (item is IfcSubContractResourceType other)
                    if (Name == other.Name)
                        if (Description == other.Description)
                            if (ApplicableOccurrence == other.ApplicableOccurrence)
                                if (ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets))
                                    if (Identification == other.Identification)
                                        if (LongDescription == other.LongDescription)
                                            if (ResourceType == other.ResourceType)
                                                if (BaseCosts.ContentEquals(other.BaseCosts))
                                                    if (BaseQuantity == other.BaseQuantity)
                                                        if (PredefinedType == other.PredefinedType)
                                                            return true;
            return false;
        }

        /// <summary>
        /// Feeds the attributes into a CRC in a fixed order, so changing the order changes every
        /// hash. For the enum, the data tag byte is always added, but the value byte is added only
        /// when the tag is Value. An unset enum therefore hashes the same whatever value it stores.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<Ifc4.IfcSubContractResourceTypeEnum> predefinedType_12)
        {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            hasher.Add(name_3);
            hasher.Add(description_4);
            hasher.Add(applicableOccurrence_5);
            hasher.AddExpressSet(hasPropertySets_6);
            hasher.Add(identification_7);
            hasher.Add(longDescription_8);
            hasher.Add(resourceType_9);
            hasher.Add(baseCosts_10);
            hasher.Add(baseQuantity_11);
            hasher.Add((byte)predefinedType_12.Data);
            if (predefinedType_12.Data == DataEntry.Value)
                hasher.Add((byte)predefinedType_12.Value);

            return hasher.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence: this type is never attached to another object as an add-on.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Hashes the referenced objects through Database instead of hashing their raw ids. Equal
        /// structures stored under different ids, for example in two databases, can therefore hash
        /// the same. The hash of this object's add-on list is mixed in last.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 hasher = new Obtevia.Crc32();
            hasher.AddDeepHash(Database, Name, addOns);
            hasher.AddDeepHash(Database, Description, addOns);
            hasher.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hasher.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hasher.AddDeepHash(Database, Identification, addOns);
            hasher.AddDeepHash(Database, LongDescription, addOns);
            hasher.AddDeepHash(Database, ResourceType, addOns);
            hasher.AddDeepHash(Database, BaseCosts, addOns);
            hasher.AddDeepHash(Database, BaseQuantity, addOns);
            hasher.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                hasher.Add((byte)PredefinedType.Value);

            System.Collections.Generic.List<IfcId> sub;
            // A null dictionary or a missing entry both give null, which is passed on as no
            // add-ons.
            var itemAddons = addOns != null && addOns.TryGetValue(IfcId, out sub) ? sub : null;
            hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, itemAddons, addOns, true));
            return hasher.Inverse;
        }
        /// <summary>
        /// Walks the same attributes as DeepHash and returns false at the first mismatch. Each
        /// side's references are resolved in its own database, so objects from different databases
        /// can compare equal.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            if (!(item is IfcSubContractResourceType other))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(Identification, thisAddOns, other.Database, other.Identification, itemAddOns))
                return false;
            if (!Database.DeepEquals(LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns))
                return false;
            if (!Database.DeepEquals(ResourceType, thisAddOns, other.Database, other.ResourceType, itemAddOns))
                return false;
            if (!Database.DeepEquals(BaseCosts, thisAddOns, other.Database, other.BaseCosts, itemAddOns))
                return false;
            if (!Database.DeepEquals(BaseQuantity, thisAddOns, other.Database, other.BaseQuantity, itemAddOns))
                return false;
            // The enum holds no reference, so a direct comparison is enough here.
            if (PredefinedType != other.PredefinedType)
                return false;

            System.Collections.Generic.List<IfcId> sub;
            // Each side's add-on list is looked up by its own IfcId in its own dictionary; a
            // missing dictionary or entry gives null.
            var thisItemAddons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out sub) ? sub : null;
            System.Collections.Generic.List<IfcId> otherSub;
            var otherItemAddons = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out otherSub) ? otherSub : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisItemAddons, thisAddOns, other.Database, otherItemAddons, itemAddOns, true);
        }
    }
}
