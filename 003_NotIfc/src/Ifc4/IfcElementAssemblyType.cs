/*
 * Holds one IFC4 element-assembly-type record in an IfcDatabase, adding a predefined-type enum to
 * the inherited element-type attributes. Objects come from Spawn for new records, from
 * TryElementAssemblyTypeFromIfcString for parsed ones, and from AddCopyTo or SpawnDeepCopyTo when
 * moving data into another database. The public constructor computes a CRC content hash and
 * registers the object through AddToDatabase. The private constructor takes a ready hash and
 * registers nothing, which SpawnDeepCopyTo uses to build a lookup probe. SameContent,
 * ComputeContentHash, DeepHash and DeepEquals cover the same attributes, Name through
 * PredefinedType, so any change to that set has to be made in all four.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcElementAssemblyType : IfcElementType
    {
        /// <summary>
        /// An Entry holds a presence state (Data) alongside the enum value; the hashes include the
        /// Value only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcElementAssemblyTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcElementAssemblyType; }
        /// <summary>
        /// Computes the content hash from attributes 3 to 10 before delegating, then registers the
        /// object. GlobalId and OwnerHistory are not part of the hash.
        /// </summary>
        public IfcElementAssemblyType(
          IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
          Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
          Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
          : this (
          database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
          ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }

        /// <summary>
        /// Stores the caller's hash as given and does not register the object. SpawnDeepCopyTo uses
        /// this for an unregistered probe with a null database, and for the real copy, which it
        /// registers itself afterwards.
        /// </summary>
        private IfcElementAssemblyType(
          IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
          Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
          Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10, uint contentHash)
          : base (
          database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        { PredefinedType = predefinedType_10; }

        /// <summary>
        /// Creates and registers a new record whose id is one above the database's current maximum.
        /// For example, if the highest id is 41, the new record gets 42.
        /// </summary>
        public static IfcElementAssemblyType Spawn(
          IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
          Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9,
          Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
        {
            // Rejects a guid already mapped in db, keeping guids unique per database; the
            // referenced ids are not checked.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcElementAssemblyType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcElementAssemblyType(
                db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
                predefinedType_10);
        }

        /// <summary>
        /// Maps the positional attribute strings of one record onto the constructor. Index 0 is not
        /// read here, because the guid arrives separately as globalId_1; indexes 1 to 9 fill
        /// attributes 2 to 10. A failed field is reported through Messages, replaced with a null
        /// entry and clears ok. Parsing then continues, so every bad field is reported in one pass.
        /// </summary>
        public static (bool, IfcBase) TryElementAssemblyTypeFromIfcString(
          IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            bool ok = true;
            // Missing trailing entries are replaced by "$", the STEP unset token, so a short
            // record parses as unset fields instead of failing on the index.
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // List fields fall back to the shared empty collection instead of a null
                // reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcElementAssemblyTypeEnum> predefinedType_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcElementAssemblyType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcElementAssemblyTypeEnum> from " + s);
                // The enum fallback uses its NULL member together with DataEntry.Null.
                predefinedType_10 = new Entry<IfcElementAssemblyTypeEnum>(DataEntry.Null, IfcElementAssemblyTypeEnum.NULL);
            }
            // The object is always built, and so registered by the public constructor, even when
            // ok is false. Callers have to check the flag to know whether any field was replaced.
            return (ok, new IfcElementAssemblyType(
                database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the record as one STEP line in attribute order. Select-valued attributes (Name,
        /// Description, ApplicableOccurrence, Tag, ElementType) are formatted with the Database
        /// passed in. GlobalId, OwnerHistory, the two lists and PredefinedType are written from
        /// their own values.
        /// </summary>
        public override string ToString()
        { return (this.IfcId).ToIfcString() + "= IFCELEMENTASSEMBLYTYPE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ApplicableOccurrence.SelectToIfcString(Database) + "," + HasPropertySets.ToIfcString() + "," + RepresentationMaps.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ElementType.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }

        /// <summary>
        /// PredefinedType is an enum, so this type adds no references beyond those of the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        { return base.ReferencedIfcIds(); }
        /// <summary>
        /// Rebuilds this object in other, with its own id and every id-valued attribute remapped
        /// through map. GlobalId and PredefinedType are carried over unchanged, and the public
        /// constructor registers the result in other. Unlike Spawn and SpawnDeepCopyTo, no guid or
        /// duplicate check is made.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            new IfcElementAssemblyType(
                other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Copies this object into target, after spawning everything it references through
        /// IfcIdSpawn, and records old-to-new ids in map. Referenced attributes are spawned first
        /// so their target ids are known before the hash and the probe are built.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An existing map entry means this object was already copied or matched, so objects
            // reached by several paths are handled once.
            if (map.ContainsKey(this.IfcId))
                return;
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source guid unless target already uses it; in that case a new one is taken
            // from SpawnGuid.
            QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            // The hash covers only the remapped content attributes. A target object with a
            // different guid or owner history can therefore still be picked up as a candidate.
            var hash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
            // This probe lives only for ExistingIfcId to find target objects with a matching
            // content hash. It has no database and IfcId.Null, and is never registered.
            var testDuplicate = new IfcElementAssemblyType(
              null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, hash);
            IEnumerable<IfcId> existing = target.ExistingIfcId(testDuplicate);
            // Candidates are tried in ascending id order, so among several deep-equal matches the
            // lowest id is always chosen. On a match the existing object is reused, no copy is
            // made and this object's add-ons are not spawned.
            if (existing != null)
                foreach (var existingId in existing.OrderBy(x => x.Id))
                {
                    var existingObject = (IfcElementAssemblyType)target.GetObject(existingId);
                    // Compares this object, in its source database with thisAddOns, against the
                    // candidate in target with targetAddOns, not as an add-on.
                    if (DeepEquals(thisAddOns, existingObject, targetAddOns, false))
                    {
                        map.Add(this.IfcId, existingId);
                        return;
                    }
                }
            // No equal object exists, so a new one is made with the next free id in target. The
            // private constructor reuses the hash computed above.
            IfcElementAssemblyType copy = new IfcElementAssemblyType(
              target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9,
              PredefinedType, hash);
            // The private constructor does not register, so registration has to happen here,
            // before the id is published in map.
            copy.AddToDatabase();
            // The mapping is recorded before the add-ons are processed below.
            map.Add(IfcId, copy.IfcId);
            // Add-ons listed for this object in thisAddOns are resolved in the source database,
            // and ids that resolve to null are skipped. Each remaining add-on attaches itself to
            // the new copy through SpawnAddOnTo, with copy.IfcId as the hook.
            if (thisAddOns.TryGetValue(this.IfcId, out var addOns))
                if (addOns != null)
                    foreach (IfcBase ob in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                        ob.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
        }
        /// <summary>
        /// Left empty because this type is never an add-on of another object, matching the empty
        /// AddOnTo below.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Same as SameContent, plus equal GlobalId and OwnerHistory. A null item or any other type
        /// gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
                if (item is IfcElementAssemblyType casted)
                    if (GlobalId == casted.GlobalId)
                        if (OwnerHistory == casted.OwnerHistory)
                            return SameContent(casted);
            return false;
        }

        /// <summary>
        /// Shallow comparison with ==, on the stored entries and ids rather than the objects they
        /// point to. HasPropertySets uses the set comparison ContentEqualsExpressSet and
        /// RepresentationMaps the plain ContentEquals, the same split ComputeContentHash makes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
                if (item is IfcElementAssemblyType casted)
                    if (Name == casted.Name)
                        if (Description == casted.Description)
                            if (ApplicableOccurrence == casted.ApplicableOccurrence)
                                if (HasPropertySets.ContentEqualsExpressSet(casted.HasPropertySets))
                                    if (RepresentationMaps.ContentEquals(casted.RepresentationMaps))
                                        if (Tag == casted.Tag)
                                            if (ElementType == casted.ElementType)
                                                return PredefinedType == casted.PredefinedType;
            return false;
        }

        /// <summary>
        /// CRC32 over the attributes SameContent compares, hashed the same way: set hashing for
        /// HasPropertySets, plain hashing for RepresentationMaps. The enum contributes its Data
        /// byte, then its Value byte only when Data is DataEntry.Value. An unset enum therefore
        /// hashes the same whatever value it holds.
        /// </summary>
        private static uint ComputeContentHash(
          Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
          Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcElementAssemblyTypeEnum> predefinedType_10)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// An empty list marks this type as never attached to another object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Hashes the referenced objects through AddDeepHash, which is given the Database and the
        /// add-on map, instead of hashing the raw ids. The enum is hashed as in ComputeContentHash.
        /// The deep hash of this object's own add-ons, treated as a set, is mixed in last, so
        /// attached add-ons affect the result.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            // A null addOns map, or no entry for this id, passes a null list on to the set hash.
            List<IfcId> thisAddOnTo = (addOns != null && addOns.TryGetValue(this.IfcId, out var t)) ? t : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOnTo, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Walks the attributes in the same order as DeepHash and returns false at the first
        /// difference. References are compared across the two databases through
        /// Database.DeepEquals, with DeepEqualsExpressSet used for HasPropertySets. The enum is
        /// compared directly.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            IfcElementAssemblyType casted = item as IfcElementAssemblyType;
            if (casted == null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, casted.Database, casted.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, casted.Database, casted.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, casted.Database, casted.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, casted.Database, casted.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, casted.Database, casted.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, casted.Database, casted.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, casted.Database, casted.ElementType, itemAddOns))
                return false;
            if (PredefinedType != casted.PredefinedType)
                return false;
            // Each side looks up its add-ons in its own map, using null when the map or the entry
            // is missing. The two lists are then compared as sets.
            List<IfcId> thisAddOnTo = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var tto)) ? tto : null;
            List<IfcId> itemAddOnTo = (itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out var iao)) ? iao : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnTo, thisAddOns, casted.Database, itemAddOnTo, itemAddOns, true);
        }
    }
}
