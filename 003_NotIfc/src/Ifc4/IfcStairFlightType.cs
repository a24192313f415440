/*
 * Holds one stair-flight type record inside an IfcDatabase: the inherited building-element-type
 * attributes plus a PredefinedType enum entry. Records come from the public constructor, which
 * registers itself, from Spawn, which also assigns a fresh id and checks that the guid is unused,
 * or from the text parser, which builds through that same public constructor. A content hash over
 * every attribute except guid and owner history is computed once and passed to the private
 * constructor. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover that same
 * attribute set, so records with equal content can be matched across databases. SpawnDeepCopyTo
 * and AddCopyTo copy records into another database and translate ids through a shared old-to-new
 * map.
 */
namespace NotIfc.Ifc4 {
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    /// <summary>
    /// Sealed leaf type; apart from PredefinedType, every stored attribute is held by the base
    /// class.
    /// </summary>
    public sealed class IfcStairFlightType : IfcBuildingElementType {
        /// <summary>
        /// Enum attribute wrapped in an Entry, so it can be unset (Data other than Value) as well
        /// as carry an enum value.
        /// </summary>
        public readonly Entry<IfcStairFlightTypeEnum> PredefinedType;

        public override IfcClassId ClassId() => IfcClassId.IfcStairFlightType;

        /// <summary>
        /// Computes the content hash from the nine attributes that follow globalId and
        /// ownerHistory, passes it to the private constructor, then registers the finished object
        /// in the database.
        /// </summary>
        public IfcStairFlightType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
            // Runs only after the whole constructor chain has completed, so PredefinedType and the
            // hash are already set when the database sees the object.
            this.AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object, so callers can build lookup
        /// probes or delay registration; SpawnDeepCopyTo uses it both ways.
        /// </summary>
        IfcStairFlightType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates and registers a new record under the next free id; the guid must not already be
        /// in the database.
        /// </summary>
        public static IfcStairFlightType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10) {
            // A duplicate guid throws before any object is built, so the database is left
            // unchanged.
            if (db.GetIfcIdForGuid(globalId_1) is not null)
                throw new System.Exception("IfcStairFlightType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // New id is one above the current maximum, e.g. a maximum of 41 gives id 42.
            return new IfcStairFlightType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Parses the attribute list of one stored record; data[0] is not read here because the
        /// guid arrives already parsed as globalId_1. Each bad attribute logs an error, falls back
        /// to an unset entry and clears result, but parsing goes on, so an object is still built
        /// and registered even when false is returned.
        /// </summary>
        public static (bool, IfcBase) TryStairFlightTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
            var result = true;
            string v;
            // Missing trailing fields are read as the STEP unset marker "$"; with data.Count == 5,
            // indices 5 to 9 all read "$".
            v = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            // Fallback values keep the constructor call valid after a parse failure.
            if (!ImportIO.TryFromIfcString(v, out ownerHistory_2)) {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            v = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(v, out name_3)) {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            v = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(v, out description_4)) {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            v = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> applicableOccurrence_5;
            if (!ImportIO.TryFromIfcString(v, out applicableOccurrence_5)) {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            v = 5 < data.Count ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            if (!ImportIO.TryFromIfcString(v, out hasPropertySets_6)) {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + v);
                // Collection attributes fall back to the shared empty collection rather than a
                // null value, so later code that walks the collection still has something to
                // iterate.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            v = 6 < data.Count ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            if (!ImportIO.TryFromIfcString(v, out representationMaps_7)) {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + v);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            v = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(v, out tag_8)) {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            v = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> elementType_9;
            if (!ImportIO.TryFromIfcString(v, out elementType_9)) {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + v);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            v = 9 < data.Count ? data[9] : "$";
            Entry<IfcStairFlightTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(v, out predefinedType_10)) {
                result = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStairFlightType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcStairFlightTypeEnum> from " + v);
                // Enum fallback pairs DataEntry.Null with the NULL enum member.
                predefinedType_10 = new Entry<IfcStairFlightTypeEnum>(DataEntry.Null, IfcStairFlightTypeEnum.NULL);
            }
            // Uses the registering constructor, so the parsed object enters the database whatever
            // result says.
            return (result, new IfcStairFlightType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the attributes in the same order the parser reads them; select-typed attributes
        /// go through SelectToIfcString with the database, so the referenced object can be looked
        /// up while formatting.
        /// </summary>
        public override string ToString() => "" + ImportIO.ToIfcString(this.IfcId) + "= IFCSTAIRFLIGHTTYPE(" + 
         global::ImportIO.ToIfcString(this.GlobalId) + "," + 
         ImportIO.ToIfcString(this.OwnerHistory) + "," + 
         ImportIO.SelectToIfcString(this.Name, this.Database) + "," + 
         ImportIO.SelectToIfcString(this.Description, this.Database) + "," + 
         ImportIO.SelectToIfcString(this.ApplicableOccurrence, this.Database) + "," + 
         ImportIO.ToIfcString(this.HasPropertySets) + "," + 
         ImportIO.ToIfcString(this.RepresentationMaps) + "," + 
         ImportIO.SelectToIfcString(this.Tag, this.Database) + "," + 
         ImportIO.SelectToIfcString(this.ElementType, this.Database) + "," + 
         ImportIO.ToIfcString(this.PredefinedType) + ");";

        /// <summary>
        /// PredefinedType is an enum, not a reference, so the base class already yields every
        /// referenced id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Copies this record into other, translating its own id and every reference through map;
        /// guid and PredefinedType are copied unchanged, and the public constructor registers the
        /// copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId id_1;
            id_1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2;
            ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3;
            name_3 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_4;
            description_4 = this.Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5;
            applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            representationMaps_7 = this.RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8;
            tag_8 = this.Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9;
            elementType_9 = this.ElementType.IfcIdCopy(map);
            new IfcStairFlightType(other, id_1, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType);
        }

        /// <summary>
        /// Deep-copies this record into target, reusing an equivalent existing record when one is
        /// found, and records the source-to-target id pair in map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            // Already-mapped records are skipped, so an object reached through several references
            // is copied only once.
            if (!map.ContainsKey(this.IfcId)) {
                Entry<IfcId> ownerHistory_2;
                // Referenced objects are spawned first, so their target ids are known before the
                // content hash and the lookup below.
                ownerHistory_2 = this.OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3;
                name_3 = this.Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4;
                description_4 = this.Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> applicableOccurrence_5;
                applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
                hasPropertySets_6 = this.HasPropertySets.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
                representationMaps_7 = this.RepresentationMaps.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> tag_8;
                tag_8 = this.Tag.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> elementType_9;
                elementType_9 = this.ElementType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
                // Keeps the source guid unless target already uses it, in which case a new guid is
                // generated.
                var item_1 = target.GetIfcIdForGuid(this.GlobalId) == null ? this.GlobalId : target.SpawnGuid();
                // The hash excludes guid and owner history, so an existing target record can match
                // even when those differ.
                var objHash = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType);
                // Probe object with a null database and IfcId.Null, never registered, used only to
                // look up target records with matching content.
                var other = target.ExistingIfcId(new IfcStairFlightType(null, IfcId.Null, item_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType, objHash));
                if (other is not null)
                    foreach (var other_index in other.OrderBy(x => x.Id)) {
                        var other_object = (IfcStairFlightType)target.GetObject(other_index);
                        // A hash match alone is not enough; DeepEquals confirms contents and
                        // add-ons before reuse.
                        if (DeepEquals(thisAddOns, other_object, targetAddOns, false)) {
                            // map contains equivalent existing product
                            map.Add(this.IfcId, other_index);
                            return;
                        }
                    }
                // no product matches, we need to spawn a new one
                var result = new IfcStairFlightType(target, new IfcId(target.MaxIfcId() + 1), item_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType, objHash);
                // Registration is explicit here because the private constructor does not register.
                result.AddToDatabase();
                map.Add(this.IfcId, result.IfcId);

                // Source add-ons hooked to this record are spawned onto the new target id; this
                // only happens when a new record is created, not when an existing one is reused.
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns is not null)
                    foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x is not null)) addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
            }
        }

        /// <summary>
        /// Does nothing; AddOnTo below also reports no hook, so this type is never attached to
        /// another record as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
        }

        /// <summary>
        /// Same data means equal guid and owner history plus SameContent; a null item or an item of
        /// another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item is not null) {
                var item_1 = item as IfcStairFlightType;
                if (item_1 is not null && this.GlobalId == item_1.GlobalId && this.OwnerHistory == item_1.OwnerHistory) return this.SameContent(item_1);
            }
            return false;
        }

        /// <summary>
        /// Shallow comparison: references are compared by id, not by what they point to.
        /// HasPropertySets uses the ExpressSet comparison while RepresentationMaps uses
        /// ContentEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item is not null) {
                var item_1 = item as IfcStairFlightType;
                if (item_1 is not null && this.Name == item_1.Name && this.Description == item_1.Description && this.ApplicableOccurrence == item_1.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(item_1.HasPropertySets) && this.RepresentationMaps.ContentEquals(item_1.RepresentationMaps) && this.Tag == item_1.Tag && this.ElementType == item_1.ElementType) return this.PredefinedType == item_1.PredefinedType;
            }
            return false;
        }

        /// <summary>
        /// Covers exactly the attributes that SameContent compares, with the same split between
        /// ExpressSet and plain handling, so records SameContent treats as equal get the same hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcStairFlightTypeEnum> predefinedType_10) {
            var crc = new Obtevia.Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The Data tag is always hashed, and the enum value only when set, so an unset entry
            // hashes the same whatever value it happens to carry.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc.Add((byte)predefinedType_10.Value);
            // Returns the CRC's Inverse rather than its running value.
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, follows each reference into the database through AddDeepHash,
        /// so the result depends on the referenced content rather than on ids; callAsAddOn is not
        /// used here.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var result = new Obtevia.Crc32();
            result.AddDeepHash(this.Database, this.Name, addOns);
            result.AddDeepHash(this.Database, this.Description, addOns);
            result.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
            result.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
            result.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
            result.AddDeepHash(this.Database, this.Tag, addOns);
            result.AddDeepHash(this.Database, this.ElementType, addOns);
            result.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value) result.Add((byte)this.PredefinedType.Value);
            // add-ons
            List<IfcId> addOns_item_currentAddOns;
            // A null dictionary or a missing entry both give a null add-on list, which is still
            // passed to the add-on hash.
            var addOns_item = (addOns is not null && addOns.TryGetValue(this.IfcId, out addOns_item_currentAddOns)) ? addOns_item_currentAddOns : null;
            // Add-ons are hashed with the ExpressSet helper and folded in as one value, marked
            // with true as being hashed as add-ons.
            result.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOns_item, addOns, true));
            return result.Inverse;
        }

        /// <summary>
        /// Compares attribute by attribute across two databases and returns false at the first
        /// mismatch; a null item or an item of another type gives false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) return false;
            var otherItem = item as IfcStairFlightType;
            if (otherItem is null) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Name, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Description, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.ApplicableOccurrence, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.ApplicableOccurrence, itemAddOns)) return false;
            // HasPropertySets uses the ExpressSet variant, matching how SameContent and both
            // hashes treat it.
            if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, this.HasPropertySets, thisAddOns, otherItem.Database, otherItem.HasPropertySets, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.RepresentationMaps, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.RepresentationMaps, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.Tag, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.Tag, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)this.Database, this.ElementType, thisAddOns, (IfcDataStorage)otherItem.Database, otherItem.ElementType, itemAddOns)) return false;
            // PredefinedType is compared directly because it holds no reference to follow.
            if (this.PredefinedType != otherItem.PredefinedType) return false;
            // add-ons
            List<IfcId> addOns_item_thisAddOns;
            // Each side looks up its add-ons under its own id in its own dictionary, since the ids
            // differ between databases.
            var addOns_item_thisAddOns_item = (thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out addOns_item_thisAddOns)) ? addOns_item_thisAddOns : null;
            List<IfcId> addOns_item_itemAddOns;
            var addOns_item_itemAddOns_item = (itemAddOns is not null && itemAddOns.TryGetValue(otherItem.IfcId, out addOns_item_itemAddOns)) ? addOns_item_itemAddOns : null;
            // Add-on lists are compared with the ExpressSet helper, flagged with true as being
            // compared as add-ons.
            return SharedDeepComparison.DeepEqualsExpressSet(this.Database, addOns_item_thisAddOns_item, thisAddOns, otherItem.Database, addOns_item_itemAddOns_item, itemAddOns, true);
        }
    }
} // end namespace NotIfc.Ifc4
