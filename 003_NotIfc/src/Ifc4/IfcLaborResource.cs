/*
 * Represents an IFC4 labor resource held in an IfcDatabase and moves it in and out of that
 * database. It is built from parsed STEP attribute strings, by Spawn, or by deep copy, and
 * ToString writes it back as an IFCLABORRESOURCE line. The public constructor computes a CRC32
 * content hash over every attribute except GlobalId and OwnerHistory and then calls AddToDatabase.
 * The private constructor takes a precomputed hash and does not register the object. AddCopyTo
 * translates references through an id map, while SpawnDeepCopyTo reuses a deeply equal object
 * already in the target or creates one and then carries over its add-ons.
 */
using System;
using System.Collections.Generic;
using Obtevia;
using System.Collections.ObjectModel;
using System.Linq;



namespace NotIfc.Ifc4
{
    /// <summary>
    /// Adds only PredefinedType to the attributes inherited from IfcConstructionResource; every
    /// other attribute is passed through to the base constructor.
    /// </summary>
    public sealed class IfcLaborResource : IfcConstructionResource
    {
        /// <summary>
        /// Wrapped in an Entry so it can hold either a value or a null state; it is hashed as the
        /// state byte plus, only when a value is present, the enum byte.
        /// </summary>
        public readonly Entry<IfcLaborResourceTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcLaborResource;

        //===========================================================================================================
        //                                             Constructors
        //===========================================================================================================
        public IfcLaborResource(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcLaborResourceTypeEnum> predefinedType_11)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11))
        {
            // Add to database
            AddToDatabase();
        }
		//---------------------------------------------- Constructor without hash
        private IfcLaborResource(IfcDatabase database, IfcId id,
            QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcLaborResourceTypeEnum> predefinedType_11, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, contentHash)
        {
            // The caller has already folded predefinedType_11 into contentHash, so the hash and
            // this field must come from the same argument.
            PredefinedType = predefinedType_11;
        }
		//---------------------------------------------- Spawn
        public static new IfcLaborResource Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcLaborResourceTypeEnum> predefinedType_11)
        {
            // A GlobalId may appear only once per database, so a duplicate guid throws here before
            // any id is allocated.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcLaborResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the database's current maximum; for example, a database whose
            // highest id is 41 gives 42. The public constructor then computes the hash and
            // registers the object.
            return new IfcLaborResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11);
        }


		//---------------------------------------------- Constructor from string(s)
        public static (bool ok, IfcBase value) TryLaborResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // ok is cleared by any failed attribute, but parsing goes on so that every bad
            // attribute gets its own error message and the object is still built with null
            // placeholders.
            bool ok = true;
            string dataStr;
            // Index 0 holds the GlobalId, which the caller has already parsed into globalId_1.
            // Missing trailing positions fall back to the STEP unset token "$", so a list of 9
            // strings reads indices 9 and 10 as "$" and does not throw.
            dataStr = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> ownerHistory_2)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> name_3)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> description_4)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> objectType_5)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}"); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> identification_6)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}"); identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> longDescription_7)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}"); longDescription_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> usage_8)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}"); usage_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = (8 < data.Count) ? data[8] : "$";
            // On failure BaseCosts falls back to a shared empty id collection instead of a null
            // id, because the entry holds a list.
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<ReadOnlyCollection<IfcId>> baseCosts_9)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {dataStr}"); baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            dataStr = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcId> baseQuantity_10)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<IfcId> from {dataStr}"); baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            dataStr = (10 < data.Count) ? data[10] : "$";
            // The enum fallback uses the enum's NULL member together with a null entry state.
            if (!ImportIO.TryFromIfcString(dataStr, out Entry<IfcLaborResourceTypeEnum> predefinedType_11)) { ok = false; Messages.Handle(Messages.Type.Error, $"IfcLaborResource {id.ToIfcString()} : Cannot parse Entry<Ifc4.IfcLaborResourceTypeEnum> from {dataStr}"); predefinedType_11 = new Entry<IfcLaborResourceTypeEnum>(DataEntry.Null, IfcLaborResourceTypeEnum.NULL); }
            // The object is created and registered through the public constructor even when ok is
            // false; the caller decides what to do with a partly parsed entity.
            return (ok, new IfcLaborResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11));
        }

        //---------------------------------------------- Export
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCLABORRESOURCE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)},{Identification.SelectToIfcString(Database)},{LongDescription.SelectToIfcString(Database)},{Usage.ToIfcString()},{BaseCosts.ToIfcString()},{BaseQuantity.ToIfcString()},{PredefinedType.ToIfcString()});";

        /// <summary>
        /// PredefinedType is an enum and not a reference, so this class adds no ids to those the
        /// base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        //---------------------------------------------- Deep copy
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each reference, including the object's own id, is translated through map. GlobalId
            // and PredefinedType are copied unchanged, and the public constructor recomputes the
            // hash and registers the copy in other.
            var newId = SharedExtensions.IfcIdCopy(IfcId, map);
            var newOwnerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var newName = ImportExtensions.IfcIdCopy(Name, map);
            var newDescription = ImportExtensions.IfcIdCopy(Description, map);
            var newObjectType = ImportExtensions.IfcIdCopy(ObjectType, map);
            var newIdentification = ImportExtensions.IfcIdCopy(Identification, map);
            var newLongDescription = ImportExtensions.IfcIdCopy(LongDescription, map);
            var newUsage = ImportExtensions.IfcIdCopy(Usage, map);
            var newBaseCosts = ImportExtensions.IfcIdCopy(BaseCosts, map);
            var newBaseQuantity = ImportExtensions.IfcIdCopy(BaseQuantity, map);
            // Construct new
            new IfcLaborResource(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newIdentification, newLongDescription, newUsage, newBaseCosts, newBaseQuantity, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object that is already in map was copied earlier, so repeated visits through
            // shared references do not create duplicates.
            if (!map.ContainsKey(IfcId))
            {
                // Sister copy
                var newOwnerHistory = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                // Referenced objects are spawned into the target first so that their target ids
                // are known before the hash and the equality probe are built.
                var newName = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                var newDescription = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                var newObjectType = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
                var newIdentification = ImportExtensions.IfcIdSpawn(Identification, Database, thisAddOns, target, targetAddOns, map);
                var newLongDescription = ImportExtensions.IfcIdSpawn(LongDescription, Database, thisAddOns, target, targetAddOns, map);
                var newUsage = ImportExtensions.IfcIdSpawn(Usage, Database, thisAddOns, target, targetAddOns, map);
                var newBaseCosts = ImportExtensions.IfcIdSpawn(BaseCosts, Database, thisAddOns, target, targetAddOns, map);
                var newBaseQuantity = ImportExtensions.IfcIdSpawn(BaseQuantity, Database, thisAddOns, target, targetAddOns, map);
                // The source guid is kept unless the target already uses it, in which case the
                // target issues a fresh one.
                var newGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // The hash is taken from the translated references so that it is comparable with
                // objects already stored in the target.
                var newContentHash = IfcLaborResource.ComputeContentHash(newName, newDescription, newObjectType, newIdentification, newLongDescription, newUsage, newBaseCosts, newBaseQuantity, PredefinedType);
                // The probe is made with the private constructor, a null database and a null id,
                // so it is never registered; it serves only as the lookup key for existing target
                // objects.
                var existingList = target.ExistingIfcId(new IfcLaborResource(null, IfcId.Null, newGuid, newOwnerHistory, newName, newDescription, newObjectType, newIdentification, newLongDescription, newUsage, newBaseCosts, newBaseQuantity, PredefinedType, newContentHash));
                if (!(existingList is null))
                {
                    // Sorting by id makes the choice repeatable: when several target objects
                    // match, the one with the lowest id is reused.
                    foreach (var candidateId in existingList.OrderBy(x => x.Id)) // Order for determinism
                    {
                        var candidate = (IfcLaborResource)target.GetObject(candidateId);
                        // A match maps this id to the existing candidate and returns at once, so
                        // this object's add-ons are not spawned again.
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(IfcId, candidateId);
                            return;
                        }
                    }
                }
                // Spawn
                var newValue = new IfcLaborResource(target, new IfcId(target.MaxIfcId() + 1), newGuid, newOwnerHistory, newName, newDescription, newObjectType, newIdentification, newLongDescription, newUsage, newBaseCosts, newBaseQuantity, PredefinedType, newContentHash);
                // The private constructor does not register, so AddToDatabase is called explicitly
                // after the id is assigned as the target maximum plus one.
                newValue.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so add-ons that point
                // back at this object resolve to the new id.
                map.Add(IfcId, newValue.IfcId);
                // Add-ons are looked up by source id, ids that no longer resolve to an object are
                // skipped, and each remaining add-on is hooked onto the new object's id.
                if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && !(addOnIds is null))
                    foreach (var addOn in from ad in addOnIds select Database.GetObject(ad) into add where !(add is null) select add)
                        addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newValue.IfcId);
            }
        }

        /// <summary>
        /// AddOnTo returns nothing for this type, so a call that treats it as an add-on does
        /// nothing.
        /// </summary>
        override public void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

        /// <summary>
        /// Extends SameContent with GlobalId and OwnerHistory. References are compared as ids and
        /// are not followed into the objects they name.
        /// </summary>
        public override bool SameData(IIfcBase item) => !(item is null) && item is IfcLaborResource ifcLaborResource && GlobalId == ifcLaborResource.GlobalId && OwnerHistory == ifcLaborResource.OwnerHistory && SameContent(ifcLaborResource); // Version non optimisée

        /// <summary>
        /// Covers the same attributes that ComputeContentHash covers; BaseCosts is compared with
        /// ContentEquals and not with ==, unlike the other attributes.
        /// </summary>
        public override bool SameContent(IIfcBase item) => !(item is null) && item is IfcLaborResource ifcLaborResource && Name == ifcLaborResource.Name && Description == ifcLaborResource.Description && ObjectType == ifcLaborResource.ObjectType && Identification == ifcLaborResource.Identification && LongDescription == ifcLaborResource.LongDescription && Usage == ifcLaborResource.Usage && (BaseCosts.ContentEquals(ifcLaborResource.BaseCosts)) && BaseQuantity == ifcLaborResource.BaseQuantity && PredefinedType == ifcLaborResource.PredefinedType; // Version non optimisée

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory so that objects which differ only in those
        /// attributes get the same hash, in line with SameContent. Changing the order of the Add
        /// calls would change every hash computed from here on.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcLaborResourceTypeEnum> predefinedType_11)
        {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(objectType_5);
            crc32.Add(identification_6);
            crc32.Add(longDescription_7);
            crc32.Add(usage_8);
            crc32.Add(baseCosts_9);
            crc32.Add(baseQuantity_10);
            // The state byte is always added and the value byte only for DataEntry.Value, so null
            // entries hash alike whatever placeholder value they carry.
            crc32.Add((byte)predefinedType_11.Data); if (predefinedType_11.Data == DataEntry.Value) crc32.Add((byte)predefinedType_11.Value);
            return crc32.Inverse;
        }

        /// <summary>
        /// A labor resource never attaches to another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// References are followed through AddDeepHash, so equivalent objects in different
        /// databases with different ids can hash alike. The set of add-ons attached to this object
        /// is also folded in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ObjectType, addOns);
            crc32.AddDeepHash(Database, Identification, addOns);
            crc32.AddDeepHash(Database, LongDescription, addOns);
            crc32.AddDeepHash(Database, Usage, addOns);
            crc32.AddDeepHash(Database, BaseCosts, addOns);
            crc32.AddDeepHash(Database, BaseQuantity, addOns);
            crc32.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            // A null dictionary or a missing entry both pass a null add-on list to the set hash.
            var addOnTo = (addOns is null || !addOns.TryGetValue(IfcId, out var l)) ? null : l;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnTo, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks the attributes in the same order and with the same coverage as DeepHash, so that
        /// deeply equal objects also hash alike. It returns false at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcLaborResource c)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, c.Database, c.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, c.Database, c.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, c.Database, c.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, c.Database, c.Identification, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, c.Database, c.LongDescription, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Usage, thisAddOns, c.Database, c.Usage, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, c.Database, c.BaseCosts, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, c.Database, c.BaseQuantity, itemAddOns)) return false;
            // The enum is compared directly as a whole entry, including its null state.
            if (PredefinedType != c.PredefinedType) return false;
            var thisAddOnTo = (thisAddOns is null || !thisAddOns.TryGetValue(IfcId, out var l1)) ? null : l1;
            var itemAddOnTo = (itemAddOns is null || !itemAddOns.TryGetValue(c.IfcId, out var l2)) ? null : l2;
            // The add-on lists of both objects are compared last, after all attributes have
            // matched; a missing entry on either side is passed as null.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, c.Database, itemAddOnTo, itemAddOns, true)) return false;
            return true;
        }

    }
}
