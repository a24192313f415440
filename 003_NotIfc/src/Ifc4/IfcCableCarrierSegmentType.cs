/*
 * Holds one cable carrier segment type record inside an IfcDatabase, adding a PredefinedType entry
 * to the attributes stored by the base class. Records are created by the public constructor or
 * Spawn, parsed from string fields by TryCableCarrierSegmentTypeFromIfcString, or written back out
 * by ToString. AddCopyTo and SpawnDeepCopyTo copy a record into another database, rewriting its
 * references through a shared id map. A content hash over every attribute except GlobalId and
 * OwnerHistory goes to the base constructor. SameContent, DeepHash and DeepEquals compare the same
 * attributes in the same order as that hash.
 */
namespace NotIfc.Ifc4 {
    using System.Collections.ObjectModel;
    using System.Linq;
    using Obtevia;
    public sealed class IfcCableCarrierSegmentType : IfcFlowSegmentType {
        /// <summary>
        /// Set only in the private constructor. Because it is an enum and not a reference, both
        /// copy paths pass it across unchanged, while the hash and equality methods include it.
        /// </summary>
        public readonly Entry<IfcCableCarrierSegmentTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcCableCarrierSegmentType; }

        /// <summary>
        /// Computes the content hash from the attributes, chains to the private constructor, then
        /// registers the object with AddToDatabase. Every caller of this overload, including
        /// parsing and AddCopyTo, therefore puts the new object into the database it is given.
        /// </summary>
        public IfcCableCarrierSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
        /// <summary>
        /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo relies on
        /// this to build an unregistered probe with a null database and IfcId.Null, and to reuse
        /// that same hash for the object it finally adds.
        /// </summary>
        private IfcCableCarrierSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            PredefinedType = predefinedType_10;
        }

        public static IfcCableCarrierSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10) {
            // A GlobalId already mapped in the database aborts with an exception. Otherwise the
            // new id is one past the current maximum, so if MaxIfcId returns 41 the record gets id
            // 42.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcCableCarrierSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else return new IfcCableCarrierSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// The GlobalId arrives already parsed, so the remaining attributes are read from data[1]
        /// to data[9]. Each failed field logs an error, sets ok to false and falls back to a null
        /// entry, so an object is still built and registered even when ok comes back false.
        /// </summary>
        public static System.ValueTuple<bool, IfcBase> TryCableCarrierSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data) {
            var ok = true;
            System.String s;
            // An index past the end of data is read as "$". If data has only 5 items, indices 5 to
            // 9 all take that value.
            s = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (ImportIO.TryFromIfcString(s, out ownerHistory_2)) { }
            else { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (ImportIO.TryFromIfcString(s, out name_3)) { }
            else { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (ImportIO.TryFromIfcString(s, out description_4)) { }
            else { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (ImportIO.TryFromIfcString(s, out applicableOccurrence_5)) { }
            else { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (ImportIO.TryFromIfcString(s, out hasPropertySets_6)) { }
            else { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = 6 < data.Count ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (ImportIO.TryFromIfcString(s, out representationMaps_7)) { }
            else { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (ImportIO.TryFromIfcString(s, out tag_8)) { }
            else { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (ImportIO.TryFromIfcString(s, out elementType_9)) { }
            else { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 9 < data.Count ? data[9] : "$";
            Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10;
            if (ImportIO.TryFromIfcString(s, out predefinedType_10)) { }
            else { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableCarrierSegmentType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcCableCarrierSegmentTypeEnum> from " + s); predefinedType_10 = new Entry<IfcCableCarrierSegmentTypeEnum>(DataEntry.Null, IfcCableCarrierSegmentTypeEnum.NULL); }
            // Uses the public constructor, so the record is added to the database here, whatever
            // ok says.
            return (ok, new IfcCableCarrierSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString() {
            // Writes the attributes in the same order the parser reads them. Name, Description,
            // ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with the
            // Database. OwnerHistory, the two collections and the enum use plain ToIfcString.
            return IfcId.ToIfcString() + "= IFCCABLECARRIERSEGMENTTYPE("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + OwnerHistory.ToIfcString() + ","
            + Name.SelectToIfcString(Database) + ","
            + Description.SelectToIfcString(Database) + ","
            + ApplicableOccurrence.SelectToIfcString(Database) + ","
            + HasPropertySets.ToIfcString() + ","
            + RepresentationMaps.ToIfcString() + ","
            + Tag.SelectToIfcString(Database) + ","
            + ElementType.SelectToIfcString(Database) + ","
            + PredefinedType.ToIfcString() + ");";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
            // PredefinedType is an enum value, so this class adds no ids to the ones the base
            // reports.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Every id, including this record's own, is translated through map, and GlobalId is kept
        /// as it is. The object is built only so the public constructor registers it in other; the
        /// local is never used.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var id_1 = IfcId.IfcIdCopy(map);
            var ownerHistory_3 = OwnerHistory.IfcIdCopy(map);
            var name_4 = Name.IfcIdCopy(map);
            var description_5 = Description.IfcIdCopy(map);
            var applicableOccurrence_6 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_7 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_8 = RepresentationMaps.IfcIdCopy(map);
            var tag_9 = Tag.IfcIdCopy(map);
            var elementType_10 = ElementType.IfcIdCopy(map);
            var dummy = new IfcCableCarrierSegmentType(other, id_1, GlobalId, ownerHistory_3, name_4, description_5, applicableOccurrence_6, hasPropertySets_7, representationMaps_8, tag_9, elementType_10, PredefinedType);
        }

        /// <summary>
        /// Copies this record into target, reusing a matching object that already exists there when
        /// one is found. Referenced objects are spawned first, so the target-side ids are known
        /// before the hash is computed and before matches are looked up.
        /// </summary>
        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
            // An id already in map has been copied or matched before, so revisiting it through
            // another reference adds nothing.
            if (map.ContainsKey(IfcId)) return;
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var representationMaps_7 = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var elementType_9 = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // A GlobalId already used in target is replaced by a fresh one from SpawnGuid, so the
            // copy cannot collide with it.
            var globalId_10 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            // Hashed from the target-side ids, so it fits objects that live in target.
            var contentHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
            // This probe is never registered; its only job is to let target look up candidates
            // that have the same content.
            var test = new IfcCableCarrierSegmentType(null, IfcId.Null, globalId_10, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
            var existing = target.ExistingIfcId(test);
            // Candidates are tried in ascending id order, so when several match, the lowest id is
            // the one reused.
            if (existing != null) foreach (var id in existing.OrderBy(x => x.Id)) {
                    var item = (IfcCableCarrierSegmentType)target.GetObject(id);
                    // The source record is compared with the candidate across both databases and
                    // their add-on tables. On a match, the candidate's id is recorded in map and
                    // nothing new is created.
                    if (DeepEquals(thisAddOns, item, targetAddOns, false)) { map.Add(IfcId, id); return; }
                }
            // With no match, the new id is one past target's current maximum, and the private
            // constructor reuses the hash computed above.
            var value = new IfcCableCarrierSegmentType(target, new IfcId(target.MaxIfcId() + 1), globalId_10, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType, contentHash);
            value.AddToDatabase();
            map.Add(IfcId, value.IfcId);
            // Add-ons listed for this record in the source are spawned with the new id as their
            // hook. Ids that GetObject resolves to null are skipped.
            if (thisAddOns.TryGetValue(IfcId, out var addOnsList)) if (addOnsList != null) foreach (var item in addOnsList.Select(id => Database.GetObject(id)).Where(x => x != null)) item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, value.IfcId);
        }

        /// <summary>
        /// Has an empty body, matching AddOnTo returning nothing for this type.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
        }

        public override bool SameData(IIfcBase item) {
            if (item == null) return false;
            if (!(item is IfcCableCarrierSegmentType i)) return false;
            // Same as SameContent, plus GlobalId and OwnerHistory, which the content hash leaves
            // out.
            return GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory && SameContent(i);
        }

        public override bool SameContent(IIfcBase item) {
            if (item == null) return false;
            if (!(item is IfcCableCarrierSegmentType i)) return false;
            // Pairs each attribute with the same kind of comparison that ComputeContentHash uses
            // for it: the set variant for HasPropertySets and the plain one for
            // RepresentationMaps. This keeps equal content hashing to equal values.
            return Name == i.Name && Description == i.Description && ApplicableOccurrence == i.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets) && RepresentationMaps.ContentEquals(i.RepresentationMaps) && Tag == i.Tag && ElementType == i.ElementType && PredefinedType == i.PredefinedType;
        }

        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, so two records that differ only in those
        /// attributes get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10) {
            var crc32 = new Crc32();
            crc32.Add(name_3);
            crc32.Add(description_4);
            crc32.Add(applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            crc32.Add(tag_8);
            crc32.Add(elementType_9);
            // The entry kind is always added, but the enum byte only when Data is DataEntry.Value.
            // Two null entries therefore hash alike whatever value they carry.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }

        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference into Database, so the hash
        /// reflects the referenced objects rather than raw ids. It then folds in a hash of this
        /// record's add-on list.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc32.AddDeepHash(Database, RepresentationMaps, addOns);
            crc32.AddDeepHash(Database, Tag, addOns);
            crc32.AddDeepHash(Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            // addOns may be null, or may hold no entry for this id; in either case a null list is
            // hashed.
            var addOns_2 = addOns != null && addOns.TryGetValue(IfcId, out var _a) ? _a : null;
            crc32.Add(Database.DeepHashExpressSet(addOns_2, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks attributes in the same order as DeepHash and returns false at the first
        /// difference. Referenced objects are compared across the two databases, so the two records
        /// may live in different databases.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            if (!(item is IfcCableCarrierSegmentType i)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, i.Database, i.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, i.Database, i.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, i.Database, i.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, i.Database, i.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, i.Database, i.ElementType, itemAddOns)) return false;
            // Compared directly, because the enum needs no lookup in either database.
            if (PredefinedType != i.PredefinedType) return false;
            var thisAddOns_10 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var _a) ? _a : null;
            var itemAddOns_26 = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var _b) ? _b : null;
            // Add-on lists are looked up by each record's own id in its own table, with null when
            // absent, and compared last.
            if (!Database.DeepEqualsExpressSet(thisAddOns_10, thisAddOns, i.Database, itemAddOns_26, itemAddOns, true)) return false;
            return true;
        }
    }
}
