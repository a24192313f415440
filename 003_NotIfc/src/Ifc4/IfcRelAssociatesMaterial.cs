/*
 * Represents one material association: a relating material reference and a set of related object
 * ids, plus owner history, name and description, all held in an IfcDatabase. Objects come from
 * parsing STEP field strings, from Spawn with a fresh id, or from copying into another database,
 * and the public constructor registers the new object in its database. A CRC32 content hash over
 * name, description, related set and relating material lets a target database find candidate
 * duplicates, which DeepEquals confirms before a copy reuses one. Add-on copies hang the
 * relationship on a single hook object and record it in the target's add-on map.
 */
namespace NotIfc.Ifc4 {
using global::System;
using global::System.Collections.Generic;
using global::System.Collections.ObjectModel;
using global::System.Linq;
using global::System.Text;

    public sealed class IfcRelAssociatesMaterial : IfcRelAssociates, IRelAssociatesMaterial, IEquatable<IIfcBase> {
        /// <summary>
        /// GetRelatingMaterial and ReferencedIfcIds read Value only when Data is DataEntry.Value,
        /// so any other Data state counts as unset.
        /// </summary>
        public readonly Entry<IfcId> RelatingMaterial; // IfcMaterialSelect

        public override IfcClassId ClassId() { return IfcClassId.IfcRelAssociatesMaterial; }

        /// <summary>
        /// Yields null either when the entry is unset or when the stored object does not implement
        /// IMaterialSelect.
        /// </summary>
        public IMaterialSelect GetRelatingMaterial { get { return RelatingMaterial.Data == DataEntry.Value ? Database.GetObject(RelatingMaterial.Value) as IMaterialSelect : null; } }

        /// <summary>
        /// Computes the content hash from the four content fields, then registers the object with
        /// AddToDatabase, so constructing through this overload always adds the object to the
        /// database.
        /// </summary>
        public IfcRelAssociatesMaterial(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingMaterial_6, ComputeContentHash(name_3, description_4, relatedObjects_5, relatingMaterial_6)) {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register the object. SpawnDeepCopyTo relies on this to build a throwaway probe
        /// with a null database, and also to build a real entity that it then adds itself.
        /// </summary>
        IfcRelAssociatesMaterial(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, contentHash) {
            RelatingMaterial = relatingMaterial_6;
        }

        /// <summary>
        /// Refuses to create a second object with an existing guid, then takes the next id after
        /// the current maximum (for example, a maximum of 41 gives id 42) and registers the object
        /// through the public constructor.
        /// </summary>
        public static IfcRelAssociatesMaterial Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6) {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) {
                throw new Exception("IfcRelAssociatesMaterial.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcRelAssociatesMaterial(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingMaterial_6);
        }

        /// <summary>
        /// Parses fields 1 to 5 of an already split STEP record; the global id arrives separately
        /// and data[0] is not read here. A field that fails to parse is reported, set to a null
        /// placeholder and clears ok, so parsing carries on and all errors get reported.
        /// </summary>
        public static ValueTuple<bool,IfcBase> TryRelAssociatesMaterialFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
            var ok = true;
            // A missing trailing field is treated as "$", the STEP token for an unset value.
            var s_3 = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(s_3, out ownerHistory_2)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s_3 = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(s_3, out name_3)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s_3 = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(s_3, out description_4)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s_3);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s_3 = data.Count > 4 ? data[4] : "$";
            Entry<ReadOnlyCollection<IfcId>> relatedObjects_5;
            // Related objects and relating material are parsed as SELECT references with the
            // database, unlike the first three plain references.
            if (!ImportIO.TrySelectFromIfcString(s_3, database, out relatedObjects_5)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s_3);
                relatedObjects_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s_3 = data.Count > 5 ? data[5] : "$";
            Entry<IfcId> relatingMaterial_6;
            if (!ImportIO.TrySelectFromIfcString(s_3, database, out relatingMaterial_6)) {
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcRelAssociatesMaterial " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + s_3);
                relatingMaterial_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The object is built and registered even when ok is false, so the caller must check
            // the flag to tell a complete import from one with placeholders.
            return new ValueTuple<bool,IfcBase>(ok, new IfcRelAssociatesMaterial(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedObjects_5, relatingMaterial_6));
        }

        /// <summary>
        /// Writes the entity back as a STEP record in field order; every field except GlobalId and
        /// OwnerHistory goes through SelectToIfcString with the database.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCRELASSOCIATESMATERIAL("
                                               + global::ImportIO.ToIfcString(GlobalId) + ","
                                               + ImportIO.ToIfcString(OwnerHistory) + ","
                                               + ImportIO.SelectToIfcString(Name, Database) + ","
                                               + ImportIO.SelectToIfcString(Description, Database) + ","
                                               + ImportIO.SelectToIfcString(RelatedObjects, Database) + ","
                                               + ImportIO.SelectToIfcString(RelatingMaterial, Database) + ");";
        }

        /// <summary>
        /// Returns the stored Value without checking Data, so an unset entry gives back whatever id
        /// it holds.
        /// </summary>
        public override IfcId GetRelatingObjectId() { return RelatingMaterial.Value; }
	    /// <summary>
	    /// Yields nothing when the set is unset or null, and skips null ids inside it.
	    /// </summary>
	    public override IEnumerable<IfcId> GetRelatedObjectIds() {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) {
                foreach (var id in RelatedObjects.Value.Where(id => !id.IsNull)) {
                    yield return id;
                }
            }
        }

        /// <summary>
        /// Adds the relating material to the base references only when it is set and not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            foreach (var idx in base.ReferencedIfcIds()) { yield return idx; }
            if (RelatingMaterial.Data == DataEntry.Value) { var id = RelatingMaterial.Value; if (!id.IsNull) yield return RelatingMaterial.Value; }
        }
        /// <summary>
        /// Maps each reference through map and keeps the same GlobalId. The public constructor
        /// registers the copy in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            var ifcId_13 = IfcId.IfcIdCopy(map);
            var ownerHistory_13 = OwnerHistory.IfcIdCopy(map);
            var name_13 = Name.IfcIdCopy(map);
            var description_13 = Description.IfcIdCopy(map);
            var relatedObjects_13 = RelatedObjects.IfcIdCopy(map);
            var relatingMaterial_13 = RelatingMaterial.IfcIdCopy(map);
            new IfcRelAssociatesMaterial(other, ifcId_13, GlobalId, ownerHistory_13, name_13, description_13, relatedObjects_13, relatingMaterial_13);
        }
        /// <summary>
        /// The ContainsKey guard makes repeated or re-entrant calls for an already copied entity do
        /// nothing. Referenced entities are spawned first, so the new fields hold target ids.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
            if (!map.ContainsKey(IfcId)) {
                var ownerHistory_14 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_14 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_14 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects_14 = RelatedObjects.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatingMaterial_14 = RelatingMaterial.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // A guid already present in the target is replaced by a fresh one; otherwise the
                // original is kept.
                var globalId_14 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId; // Avoid guid clash with existing in target
                var contentHash = ComputeContentHash(name_14, description_14, relatedObjects_14, relatingMaterial_14);
                // The probe has a null database and IfcId.Null, and it goes through the
                // non-registering constructor, so it only serves ExistingIfcId as a lookup key and
                // is never added. A null result is treated as no matches.
                var matches = target.ExistingIfcId(new IfcRelAssociatesMaterial(null, IfcId.Null, globalId_14, ownerHistory_14, name_14, description_14, relatedObjects_14, relatingMaterial_14, contentHash)) ?? Enumerable.Empty<IfcId>();
                // Candidates are checked in ascending id order, so when several deep-equal objects
                // exist the lowest id is reused. A match is mapped and the method returns without
                // creating anything.
                foreach (var existing in matches.OrderBy(x => x.Id)) { var same = (IfcRelAssociatesMaterial)target.GetObject(existing); if (DeepEquals(thisAddOns, same, targetAddOns, false)) { map.Add(IfcId, existing); return; } }
                var entity = new IfcRelAssociatesMaterial(target, new IfcId(target.MaxIfcId() + 1), globalId_14, ownerHistory_14, name_14, description_14, relatedObjects_14, relatingMaterial_14, contentHash);
                entity.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so any re-entrant request
                // for this entity hits the guard and does not create a second copy.
                map.Add(IfcId, entity.IfcId);
                List<IfcId> addOns;
                // Each add-on of the source entity is copied and hooked onto the new target
                // entity. Ids that no longer resolve to an object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out addOns) && addOns != null) {
                    foreach (var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, entity.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// Copies this relationship as an add-on of hookId. The related set becomes exactly
        /// {hookId}, the guid is always fresh, and no search for an existing duplicate is made.
        /// Spawn assigns the next id and registers the object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {
            if (!map.ContainsKey(IfcId)) {
                var ownerHistory_15 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_15 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_15 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var relatedObjects_15 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new[] { hookId }));
                var relatingMaterial_15 = RelatingMaterial.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var globalId_15 = target.SpawnGuid();
                var entity = Spawn(target, globalId_15, ownerHistory_15, name_15, description_15, relatedObjects_15, relatingMaterial_15);
                map.Add(IfcId, entity.IfcId);
                List<IfcId> l;
                // Appends to the hook's existing add-on list, or starts a new list for it.
                if (targetAddOns.TryGetValue(hookId, out l)) {
                    l.Add(entity.IfcId);
                }
                else {
                    targetAddOns.Add(hookId, new List<IfcId>{entity.IfcId});
                }
            }
        }
        /// <summary>
        /// Returns IfcId.Null when the relationship is deleted, a new id when it is rebuilt, and
        /// null when nothing changed. For example, related {5,6,7} with deprecations {6} removes
        /// this object and creates one with related {5,7}, the same GlobalId and id max+1.
        /// </summary>
        public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations) {
            var isModified = false;
            // An unset, null or empty related set, or one made entirely of deprecated ids, leaves
            // nothing to relate, so the object is removed.
            if (RelatedObjects.Data != DataEntry.Value ||  RelatedObjects.Value == null || RelatedObjects.Value.Count == 0 || RelatedObjects.Value.All(id => deprecations.Contains(id))) {
                Database.RemoveObject(IfcId);
                return IfcId.Null; // This relationship was removed, all related objects were deprecated
            }
	        var relatedObjects = RelatedObjects;
            if (RelatedObjects.Value.Any(id => deprecations.Contains(id))) {
                relatedObjects = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedObjects.Value.Where(id => !deprecations.Contains(id)).ToArray()));
                isModified = true;
            }
            // The material check runs after the related set is filtered, but it removes the whole
            // object, so the filtered set is discarded in this case.
            if (RelatingMaterial.Data != DataEntry.Value || RelatingMaterial.Value.IsNull || deprecations.Contains(RelatingMaterial.Value)) {
                Database.RemoveObject(IfcId);
                return IfcId.Null; // This relationship was removed, the relating object was deprecated
            }

            // The old object is removed before the replacement is constructed and registered,
            // because the replacement reuses the same GlobalId.
            if (isModified) {
                Database.RemoveObject(IfcId);
                return new IfcRelAssociatesMaterial(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, relatedObjects, RelatingMaterial).IfcId;
            }
            return null;
        }

        /// <summary>
        /// Identical data means GlobalId and OwnerHistory match and the content matches too.
        /// </summary>
        public override bool SameData(IIfcBase item) { if (item != null) { var x = item as IfcRelAssociatesMaterial; if (x != null && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory) return SameContent(x); } return false; }
        /// <summary>
        /// Related objects are compared with the EXPRESS set comparison instead of ==, while the
        /// other fields use entry equality.
        /// </summary>
        public override bool SameContent(IIfcBase item) { if (item != null) { var x = item as IfcRelAssociatesMaterial; if (x != null && Name == x.Name && Description == x.Description && RelatedObjects.ContentEqualsExpressSet(x.RelatedObjects) && RelatingMaterial == x.RelatingMaterial) return true; } return false; }

        /// <summary>
        /// Covers the same four fields as SameContent and leaves out GlobalId and OwnerHistory, so
        /// copies with different guids or owner histories can still share a hash. The related set
        /// is added with the set routine, matching the set comparison.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedObjects_5, Entry<IfcId> relatingMaterial_6) {
            var contentHash = new Obtevia.Crc32();
            ImportIO.Add(contentHash, name_3);
            ImportIO.Add(contentHash, description_4);
            ImportExtensions.AddExpressSet(contentHash, relatedObjects_5);
            ImportIO.Add(contentHash, relatingMaterial_6);
            return contentHash.Inverse;
        }

        /// <summary>
        /// Returns the same non-null related ids as GetRelatedObjectIds, but as an eager filtered
        /// sequence; this object counts as an add-on of each of them.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() {
            if (RelatedObjects.Data == DataEntry.Value && RelatedObjects.Value != null) { return RelatedObjects.Value.Where(id => !id.IsNull); }
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes fields in the same order that DeepEquals compares them. When callAsAddOn is set,
        /// the related set is skipped, because in the add-on role it only names the hook, as in
        /// SpawnAddOnTo. The hash of this object's own add-on list is mixed in last, or a null list
        /// when it has none.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            var deepHash = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(deepHash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(deepHash, Database, Description, addOns);
            if (!callAsAddOn) {
                ImportDeepComparison.AddDeepHashExpressSet(deepHash, Database, RelatedObjects, addOns);
            }
            ImportDeepComparison.AddDeepHash(deepHash, Database, RelatingMaterial, addOns);
            List<IfcId> context;
            context = addOns != null && addOns.TryGetValue(IfcId, out context) ? context : null;

            deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, context, addOns, true));
            return deepHash.Inverse;
        }

        /// <summary>
        /// Follows the same field order and add-on handling as DeepHash, stops at the first
        /// difference, and skips the related set in the add-on role. Its last step compares the
        /// add-on lists registered for each object in its own map.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) { return false; } // item is null
            var that = item as IfcRelAssociatesMaterial;
            if (that == null) { return false; } // item is wrong type
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, that.Database, that.Name, itemAddOns)) {
                return false; // Name not same
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, that.Database, that.Description, itemAddOns)) {
                return false; // Description not same
            }
            if (!callAsAddOn) {
                if (!ImportDeepComparison.DeepEqualsExpressSet(Database, RelatedObjects, thisAddOns, that.Database, that.RelatedObjects, itemAddOns)) { return false; } // RelatedObjects not same
            }
            if (!ImportDeepComparison.DeepEquals(Database, RelatingMaterial, thisAddOns, that.Database, that.RelatingMaterial, itemAddOns)) {
                return false; // RelatingMaterial not same
            }
            List<IfcId> ctx1;
            ctx1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out ctx1) ? ctx1 : null;
            List<IfcId> ctx2;
            ctx2 = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out ctx2) ? ctx2 : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database, ctx1, thisAddOns, that.Database, ctx2, itemAddOns, true);
        }
    }
} // namespace NotIfc
