/*
 * Holds one humidifier type record in an IfcDatabase, adding a predefined-type enum to the fields
 * handled by the base type. Records come from Spawn, which takes the next free id after checking
 * that the guid is unused; from TryHumidifierTypeFromIfcString, which parses positional field
 * strings and substitutes null entries on failure; or from AddCopyTo and SpawnDeepCopyTo, which
 * carry a record into another database and remap its references through a shared id map. ToString
 * writes the fields back in parse order. ComputeContentHash, SameContent, DeepHash and DeepEquals
 * all cover the same fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcHumidifierType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Set only by the private constructor and never changed afterwards; an enum entry with no
        /// id references, so it is copied as-is when the record moves between databases.
        /// </summary>
        public readonly Entry<IfcHumidifierTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcHumidifierType;

        /// <summary>
        /// Computes the content hash from every field except global id and owner history, then
        /// registers the new instance through AddToDatabase, so each call to this constructor adds
        /// a record to the given database.
        /// </summary>
        public IfcHumidifierType(IfcDatabase database, IfcId id, QGuid 
            globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3
            , Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
            , Entry<IfcId> tag_8, Entry<IfcId> elementType_9
            , Entry<IfcHumidifierTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3
            , description_4, applicableOccurrence_5
            , hasPropertySets_6, representationMaps_7
            , tag_8, elementType_9, predefinedType_10, 
                ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }
        /// <summary>
        /// Takes an already computed hash and does not register the instance, which lets
        /// SpawnDeepCopyTo build an unregistered probe with a null database and reuse one hash for
        /// the probe and the final record.
        /// </summary>
        private IfcHumidifierType(IfcDatabase database, IfcId id, QGuid 
            globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3
            , Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
            , Entry<IfcId> tag_8, Entry<IfcId> elementType_9
            , Entry<IfcHumidifierTypeEnum> predefinedType_10, UInt32 contentHash)

            : base(database, id, globalId_1, ownerHistory_2, name_3
            , description_4, applicableOccurrence_5
            , hasPropertySets_6, representationMaps_7
            , tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Throws if db already maps this guid to an id; otherwise the id is one past the current
        /// maximum (max 41 gives 42), and the public constructor adds the record to db.
        /// </summary>
        public static IfcHumidifierType Spawn(IfcDatabase db, QGuid 
            globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3
            , Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5
            , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7
            , Entry<IfcId> tag_8, Entry<IfcId> elementType_9
            , Entry<IfcHumidifierTypeEnum> predefinedType_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcHumidifierType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcHumidifierType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// data holds the record's field strings by position; index 0 is not read because the
        /// global id arrives already parsed. A failed field logs an error, clears success and falls
        /// back to a null entry, so a record is still built and, through the public constructor,
        /// added to the database even when success is false.
        /// </summary>
        public static (bool, IfcBase) TryHumidifierTypeFromIfcString(IfcDatabase database, IfcId id, QGuid 
            globalId_1, List<string> data)
        {
            bool success = true;

            // A short list is padded with "$": with five items, indexes 5 to 9 are all read as
            // "$", the same as fields written out as $.
            string s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // A collection that fails to parse falls back to the shared empty id collection,
                // not a null reference, so later code can enumerate it.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 9 < data.Count ? data[9] : "$";
            // The enum fallback stores IfcHumidifierTypeEnum.NULL under a Null data state; the
            // hash and comparisons look at the data state first.
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcHumidifierTypeEnum> predefinedType_10))
            {
				success = false;
                Messages.Handle(Messages.Type.Error, "IfcHumidifierType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcHumidifierTypeEnum> from " + s);
                predefinedType_10 = new Entry<IfcHumidifierTypeEnum>(DataEntry.Null, IfcHumidifierTypeEnum.NULL);
            }
            // The caller receives the record together with the flag and must check the flag,
            // because a partly failed parse still yields a registered record.
            return (success, new IfcHumidifierType(database, id, globalId_1, ownerHistory_2
            , name_3, description_4, applicableOccurrence_5
            , hasPropertySets_6, representationMaps_7
            , tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes fields in the order the parser reads them. Name, description, applicable
        /// occurrence, tag and element type are written through SelectToIfcString with this
        /// record's database; the other fields use plain ToIfcString.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + 
            "= IFCHUMIDIFIERTYPE("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
            + ImportIO.ToIfcString(HasPropertySets) + ","
            + ImportIO.ToIfcString(RepresentationMaps) + ","
            + ImportIO.SelectToIfcString(Tag, Database) + ","
            + ImportIO.SelectToIfcString(ElementType, Database) + ","
            + ImportIO.ToIfcString(PredefinedType) + ");"
			;

        /// <summary>
        /// Adds nothing to the base list, because PredefinedType is the only field declared here
        /// and it holds no id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Remaps this record's id and each referenced id through map into the other database.
        /// GlobalId and PredefinedType are carried over unchanged. Calling the public constructor
        /// is what registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId cpy_ifcIfcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> cpy_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> cpy_name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> cpy_description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> cpy_applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> cpy_hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> cpy_representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> cpy_tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> cpy_elementType_9 = ElementType.IfcIdCopy(map);
            var cpy = new IfcHumidifierType(other, cpy_ifcIfcId, GlobalId, cpy_ownerHistory_2, cpy_name_3, cpy_description_4, cpy_applicableOccurrence_5, cpy_hasPropertySets_6, cpy_representationMaps_7, cpy_tag_8, cpy_elementType_9, PredefinedType);
        }

        /// <summary>
        /// map serves both as the result and as a visited set: an object already mapped is skipped,
        /// which stops repeated work when several records share a reference. Each referenced object
        /// is spawned into target first, so the new record can point at target ids.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(this.IfcId))
            {
                Entry<IfcId> spn_ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spn_name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spn_description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spn_applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> spn_hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> spn_representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spn_tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> spn_elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // Keeps the original guid unless target already uses it, in which case target
                // supplies a fresh one.
                QGuid spn_globalId_1 = (target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId);
                // Hashed from the spawned references, so it matches the hash of a target record
                // that points at the same target objects.
                var contentHash = ComputeContentHash(spn_name_3, spn_description_4, spn_applicableOccurrence_5, spn_hasPropertySets_6, spn_representationMaps_7, spn_tag_8, spn_elementType_9, PredefinedType);
                // Builds an unregistered probe with a null database and null id only so that
                // ExistingIfcId can look up target records with matching content; it returns null
                // when there are none.
                var alreadyExisting = target.ExistingIfcId(new IfcHumidifierType(null, IfcId.Null, spn_globalId_1, spn_ownerHistory_2, spn_name_3, spn_description_4, spn_applicableOccurrence_5, spn_hasPropertySets_6, spn_representationMaps_7, spn_tag_8, spn_elementType_9, PredefinedType, contentHash));
                if (alreadyExisting != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-numbered
                    // deep-equal record is always the one reused, and no new record is created.
                    foreach (var existingIfcId in alreadyExisting.OrderBy(x => x.Id))
                    {
                        var existing = (IfcHumidifierType)target.GetObject(existingIfcId);
                        if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existingIfcId);
                            return;
                        }
                    }
                }
                // Takes the next free id in target; the private constructor does not register,
                // hence the explicit AddToDatabase that follows.
                var spn = new IfcHumidifierType(target, new IfcId(target.MaxIfcId() + 1), spn_globalId_1, spn_ownerHistory_2, spn_name_3, spn_description_4, spn_applicableOccurrence_5, spn_hasPropertySets_6, spn_representationMaps_7, spn_tag_8, spn_elementType_9, PredefinedType, contentHash);
                spn.AddToDatabase();
                // The mapping is recorded before the add-ons are spawned, so map already holds the
                // new id while they run; each add-on receives spn.IfcId as its hook.
                map.Add(this.IfcId, spn.IfcId);
                if (thisAddOns.TryGetValue(this.IfcId, out var addOnIfcIdList) && (addOnIfcIdList != null))
                    foreach (var addonIfcObject in addOnIfcIdList.Select(id => Database.GetObject(id)).Where(x => x != null))
                        addonIfcObject.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spn.IfcId);
            }
        }

        /// <summary>
        /// Does nothing: nothing is spawned when this record is reached as another object's add-on,
        /// and AddOnTo below lists no hosts.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Stricter than SameContent: the global id and owner history must also be equal before the
        /// content fields are compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcHumidifierType other)
                if (GlobalId == other.GlobalId)
                    if (OwnerHistory == other.OwnerHistory)
                        return SameContent(other);
            return false;
        }

        /// <summary>
        /// Compares exactly the fields fed into ComputeContentHash, using the ExpressSet comparison
        /// for property sets and the plain one for representation maps; changing either method
        /// means changing the other to keep the hash consistent with equality.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcHumidifierType other)
                if (Name == other.Name)
                    if (Description == other.Description)
                        if (ApplicableOccurrence == other.ApplicableOccurrence)
                            if (HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
                                if (RepresentationMaps.ContentEquals(other.RepresentationMaps))
                                    if (Tag == other.Tag)
                                        if (ElementType == other.ElementType)
                                            return PredefinedType == other.PredefinedType;
            return false;
        }

        /// <summary>
        /// CRC32 over the content fields, using the ExpressSet variant for property sets. The enum
        /// adds its data-state byte, then its value byte only when the state is Value: a Null entry
        /// adds one byte whatever value it stores, and a set entry adds two.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHumidifierTypeEnum> predefinedType_10)
        {
            var contentHash = new Crc32();
            contentHash.Add(name_3);
            contentHash.Add(description_4);
            contentHash.Add(applicableOccurrence_5);
            contentHash.AddExpressSet(hasPropertySets_6);
            contentHash.Add(representationMaps_7);
            contentHash.Add(tag_8);
            contentHash.Add(elementType_9);
            contentHash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                contentHash.Add((byte)predefinedType_10.Value);
            return contentHash.Inverse;
        }

        /// <summary>
        /// Reports no host objects, since this record never attaches to another object as an
        /// add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, each reference is followed into Database through AddDeepHash,
        /// so records in different databases with equal referenced content hash alike. The add-ons
        /// registered for this id are hashed last, as a set.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.AddDeepHash(Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                hash.Add((byte)PredefinedType.Value);
            // Null when there is no add-on dictionary or no entry for this id; both cases are
            // passed on to DeepHashExpressSet in the same way.
            List<IfcId> addOn = (addOns == null || !addOns.TryGetValue(this.IfcId, out var _addOn)) ? null : _addOn;
            hash.Add(Database.DeepHashExpressSet(addOn, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares field by field across two databases, following references through
        /// Database.DeepEquals in the order DeepHash uses, and stops at the first difference; a
        /// null item or another type gives false.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcHumidifierType other))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
                return false;
            // Compared directly because the enum holds no reference to follow.
            if (PredefinedType != other.PredefinedType)
                return false;
            // A missing dictionary or missing entry becomes a null add-on list on either side
            // before the two lists are compared as sets.
            List<IfcId> addOnThis = (thisAddOns == null || !thisAddOns.TryGetValue(this.IfcId, out var _addOnThis)) ? null : _addOnThis;
            List<IfcId> addOnItem = (itemAddOns == null || !itemAddOns.TryGetValue(other.IfcId, out var _addOnItem)) ? null : _addOnItem;
            return Database.DeepEqualsExpressSet(addOnThis, thisAddOns, other.Database, addOnItem, itemAddOns, true);
        }
    }
}
