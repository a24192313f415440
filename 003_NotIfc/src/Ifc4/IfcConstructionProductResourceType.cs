/*
 * Represents one IFC4 construction product resource type entity held in an IfcDatabase, adding a
 * PredefinedType enum to the attributes it inherits from IfcConstructionResourceType. Objects
 * enter a database through Spawn, the parse method or the copy methods; the public constructor
 * registers the object itself, while the private constructor only builds it and leaves
 * registration to the caller. ToString writes the attributes in the same order that the parser
 * reads them, from data[1] to data[11]. A CRC32 content hash over everything except GlobalId and
 * OwnerHistory is computed at construction, and SpawnDeepCopyTo uses it to find candidate equal
 * objects in a target database, which DeepEquals then confirms.
 */
using System.Collections.Generic;
using System.Linq;
using ImportIO = global::ImportIO;

namespace NotIfc.Ifc4 {
#pragma warning disable
    public sealed class IfcConstructionProductResourceType : IfcConstructionResourceType {
        /// <summary>ENTITY IfcConstructionProductResourceType</summary>
        public readonly Entry<IfcConstructionProductResourceTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcConstructionProductResourceType; }

        /// <summary>
        /// Computes the content hash from the attributes, hands everything to the private
        /// constructor, and then registers the object through AddToDatabase. Every call through
        /// this constructor therefore puts the object into database under the id it is given.
        /// </summary>
        public IfcConstructionProductResourceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionProductResourceTypeEnum> predefinedType_12)
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12)) {
            AddToDatabase();
        }

        /// <summary>
        /// Builds the object without registering it. SpawnDeepCopyTo uses it twice: once with a
        /// null database for a throwaway probe, and once with a precomputed hash for the real copy,
        /// which it then registers itself.
        /// </summary>
        private IfcConstructionProductResourceType(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionProductResourceTypeEnum> predefinedType_12, uint contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, contentHash) {
            PredefinedType = predefinedType_12;
        }

        public static IfcConstructionProductResourceType Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionProductResourceTypeEnum> predefinedType_12) {
            // Rejects a guid that the database already maps to an id, so Spawn never creates a
            // second object under an existing GlobalId.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new System.Exception("IfcConstructionProductResourceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the largest id in use; for example, a database whose highest
            // id is 41 gives the new object id 42.
            return new IfcConstructionProductResourceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);
        }

        /// <summary>Parse constructor FromIfcString</summary>
        public static System.ValueTuple<bool, IfcBase> TryConstructionProductResourceTypeFromIfcString(NotIfc.Ifc4.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, System.Collections.Generic.List<string> data) {
            // ok stays true only if all eleven fields parse. A failed field is logged as an error
            // and replaced by a null entry, and parsing goes on, so an object is still built, and
            // registered by the public constructor, even when ok ends up false.
            var ok = true;
            string s;
            // data[0] is not read here because the guid arrives already parsed as globalId_1. When
            // the list is shorter than a field's index, that field is read as "$", so trailing
            // attributes may be missing from data.
            s = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> ownerHistory_2)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> name_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> description_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> applicableOccurrence_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); applicableOccurrence_5 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (5 < data.Count) ? data[5] : "$";
            // A failed collection field falls back to a Null entry holding
            // ImportIO.EmptyIfcIdCollection rather than a null collection.
            if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> hasPropertySets_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> identification_7)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); identification_7 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> longDescription_8)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); longDescription_8 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> resourceType_9)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); resourceType_9 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>> baseCosts_10)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); baseCosts_10 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<NotIfc.IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s = (10 < data.Count) ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> baseQuantity_11)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); baseQuantity_11 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
            s = (11 < data.Count) ? data[11] : "$";
            // The enum fallback is IfcConstructionProductResourceTypeEnum.NULL with Data set to
            // Null.
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc4.IfcConstructionProductResourceTypeEnum> predefinedType_12)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcConstructionProductResourceTypeEnum> from " + s); predefinedType_12 = new Entry<IfcConstructionProductResourceTypeEnum>(DataEntry.Null, Ifc4.IfcConstructionProductResourceTypeEnum.NULL); }
            // The first item of the tuple tells the caller whether every field parsed; the object
            // is returned in either case.
            return (ok, new IfcConstructionProductResourceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12));
        }

        public override string ToString() {
            // Writes the entity as one exchange-file line: the id, "=", the upper-case entity
            // name, then the attributes in parse order. Name, Description, ApplicableOccurrence,
            // Identification, LongDescription and ResourceType go through SelectToIfcString, which
            // is also given the Database; the other attributes are written from their own values
            // alone.
            return $"{ImportIO.ToIfcString(this.IfcId)}= IFCCONSTRUCTIONPRODUCTRESOURCETYPE("
                + $"{(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)}"
                + $",{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)}"
                + $",{ImportIO.ToIfcString(HasPropertySets)}"
                + $",{ImportIO.SelectToIfcString(Identification, Database)}"
                + $",{ImportIO.SelectToIfcString(LongDescription, Database)}"
                + $",{ImportIO.SelectToIfcString(ResourceType, Database)}"
                + $",{ImportIO.ToIfcString(BaseCosts)},{ImportIO.ToIfcString(BaseQuantity)}"
                // IfcConstructionProductResourceType
                + $",{ImportIO.ToIfcString(PredefinedType)});";
        }

        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds() {
            // PredefinedType is an enum and holds no ids, so this override adds nothing to the ids
            // gathered by the base class.
            foreach (var referencedIfcId in base.ReferencedIfcIds()) yield return referencedIfcId;
        }

        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // Every reference, including this object's own id, is translated through map by
            // IfcIdCopy; GlobalId and PredefinedType are carried over unchanged.
            IfcId copy_1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> copy_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> copy_3 = Name.IfcIdCopy(map);
            Entry<IfcId> copy_4 = Description.IfcIdCopy(map);
            Entry<IfcId> copy_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copy_6 = HasPropertySets.IfcIdCopy(map);
            Entry<IfcId> copy_7 = Identification.IfcIdCopy(map);
            Entry<IfcId> copy_8 = LongDescription.IfcIdCopy(map);
            Entry<IfcId> copy_9 = ResourceType.IfcIdCopy(map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> copy_10 = BaseCosts.IfcIdCopy(map);
            Entry<IfcId> copy_11 = BaseQuantity.IfcIdCopy(map);
            // The public constructor recomputes the content hash and registers the copy in other,
            // so the new object needs no local variable.
            new IfcConstructionProductResourceType(other, copy_1, GlobalId, copy_2, copy_3, copy_4, copy_5, copy_6, copy_7, copy_8, copy_9, copy_10, copy_11, PredefinedType);
        }

        public override void SpawnDeepCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns) {
            if (map.ContainsKey(this.IfcId)) return;//already deep-copied

            // Each referenced entity is deep-copied first, so its id in target is known before
            // this object is built. These calls add entries to map, and the map check above stops
            // an object reached more than once from being copied again.
            Entry<IfcId> deepCopy_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> deepCopy_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> deepCopy_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> deepCopy_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> deepCopy_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> deepCopy_7 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> deepCopy_8 = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> deepCopy_9 = ResourceType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> deepCopy_10 = BaseCosts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> deepCopy_11 = BaseQuantity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the source GlobalId unless target already uses it; in that case a fresh guid
            // from target is used instead.
            Obtevia.QGuid guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

            // The hash is taken over the already-copied references, so it is expressed in target's
            // ids like the hashes of objects already stored there.
            var contentHash = ComputeContentHash(deepCopy_3, deepCopy_4, deepCopy_5, deepCopy_6, deepCopy_7, deepCopy_8, deepCopy_9, deepCopy_10, deepCopy_11, PredefinedType);
            // The probe has no database and a null id and is never registered. It only carries the
            // candidate data and hash into ExistingIfcId, which returns null when there is nothing
            // to check.
            var existingMatches = target.ExistingIfcId(new IfcConstructionProductResourceType(globalId_1: guid, ownerHistory_2: deepCopy_2, name_3: deepCopy_3, description_4: deepCopy_4, applicableOccurrence_5: deepCopy_5, hasPropertySets_6: deepCopy_6, identification_7: deepCopy_7, longDescription_8: deepCopy_8, resourceType_9: deepCopy_9, baseCosts_10: deepCopy_10, baseQuantity_11: deepCopy_11, predefinedType_12: PredefinedType, database: null, id: NotIfc.IfcId.Null, contentHash: contentHash));
            if (existingMatches != null) {
                // Candidates are tried in ascending id order, so a given source always maps to the
                // lowest-id object that DeepEquals accepts. When a match is found it is reused,
                // and neither a copy nor any add-ons are made.
                foreach (var existingMatchId in existingMatches.OrderBy(x => x.Id)) {
                    IfcConstructionProductResourceType existingMatch = (IfcConstructionProductResourceType)target.GetObject(existingMatchId);
                    if (DeepEquals(thisAddOns, existingMatch, targetAddOns, false)) {
                        map.Add(this.IfcId, existingMatchId);
                        return;
                    }
                }
            }
            // No equal object was found, so the copy gets the next free id in target and reuses
            // the hash computed above; for example, a highest id of 99 gives 100.
            IfcConstructionProductResourceType deepCopy = new IfcConstructionProductResourceType(target, new IfcId(target.MaxIfcId() + 1), guid, deepCopy_2, deepCopy_3, deepCopy_4, deepCopy_5, deepCopy_6, deepCopy_7, deepCopy_8, deepCopy_9, deepCopy_10, deepCopy_11, PredefinedType, contentHash);
            deepCopy.AddToDatabase();
            // The map entry is added before the add-ons are spawned, so the spawning below already
            // sees this object as copied.
            map.Add(this.IfcId, deepCopy.IfcId);

            List<IfcId> addOns;
            // Add-ons listed for this id in thisAddOns are looked up in the source Database, and
            // ids that yield no object are skipped. Each remaining add-on is attached to the new
            // copy through SpawnAddOnTo, with the copy's id as the hook.
            if (thisAddOns.TryGetValue(this.IfcId, out addOns)) {
                if (addOns != null) {
                    foreach (var add in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) {
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, deepCopy.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// This type takes no action when it is asked to attach itself as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IfcDatabase target, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> targetAddOns, IfcId hookId) {
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory to the attributes that SameContent compares; a null item
        /// or an item of another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item != null && item is IfcConstructionProductResourceType o) { 
                return GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && SameContent(o);
            }
            return false;
        }

        public override bool SameContent(IIfcBase item) {
            if (item is IfcConstructionProductResourceType o) { 
                // HasPropertySets uses the express-set comparison and BaseCosts the plain
                // ContentEquals, which is the same split that ComputeContentHash makes with
                // AddExpressSet and Add.
                return Name == o.Name && Description == o.Description && ApplicableOccurrence == o.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(o.HasPropertySets) && Identification == o.Identification && LongDescription == o.LongDescription && ResourceType == o.ResourceType && BaseCosts.ContentEquals(o.BaseCosts) && BaseQuantity == o.BaseQuantity && PredefinedType == o.PredefinedType;
            }
            return false;
        }

        /// <summary>
        /// Covers the same attributes, in the same order, that SameContent compares. GlobalId and
        /// OwnerHistory are left out, so objects that differ only in those two attributes get the
        /// same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionProductResourceTypeEnum> predefinedType_12) {
            var hash = new Obtevia.Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            ImportIO.Add(hash, identification_7);
            ImportIO.Add(hash, longDescription_8);
            ImportIO.Add(hash, resourceType_9);
            hash.Add(baseCosts_10);
            ImportIO.Add(hash, baseQuantity_11);
            // The Data byte goes in first and the enum value only when Data is Value, so an unset
            // entry never feeds its value into the hash.
            hash.Add((byte)predefinedType_12.Data);
            if (predefinedType_12.Data == DataEntry.Value) hash.Add((byte)predefinedType_12.Value);
            return hash.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this type reports itself as an add-on of no other object.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the same attributes that DeepEquals compares, in the same order. Database and
        /// addOns are passed to each AddDeepHash call along with the attribute.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn) {
            var hash = new Obtevia.Crc32();

            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash(Database, Identification, addOns);
            hash.AddDeepHash(Database, LongDescription, addOns);
            hash.AddDeepHash(Database, ResourceType, addOns);
            hash.AddDeepHash(Database, BaseCosts, addOns);
            hash.AddDeepHash(Database, BaseQuantity, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            // The add-ons recorded for this id are hashed as a set and added as one more value.
            // The list is null when addOns is null or holds no entry for this id.
            var addOnTo = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> l) ? l : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnTo, addOns, true));
            
            return hash.Inverse;
        }

        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn) {
            // Returns false at the first attribute that differs. Each reference is compared using
            // both objects' own databases, so this and item may belong to different databases.
            if (item == null) return false;
            if (!(item is IfcConstructionProductResourceType o)) return false;

            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, o.Database, o.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, o.Database, o.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(Identification, thisAddOns, o.Database, o.Identification, itemAddOns)) return false;
            if (!Database.DeepEquals(LongDescription, thisAddOns, o.Database, o.LongDescription, itemAddOns)) return false;
            if (!Database.DeepEquals(ResourceType, thisAddOns, o.Database, o.ResourceType, itemAddOns)) return false;
            if (!Database.DeepEquals(BaseCosts, thisAddOns, o.Database, o.BaseCosts, itemAddOns)) return false;
            if (!Database.DeepEquals(BaseQuantity, thisAddOns, o.Database, o.BaseQuantity, itemAddOns)) return false;
            // PredefinedType is compared by value because it refers to no other object.
            if (PredefinedType != o.PredefinedType) return false;
            // Finally, the add-on lists of both objects, each looked up by its own id in its own
            // dictionary, must match as sets; a missing list is passed as null.
            var addOnTo = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> l) ? l : null;
            var otherAddOnTo = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> ol) ? ol : null;
            return Database.DeepEqualsExpressSet(addOnTo, thisAddOns, o.Database, otherAddOnTo, itemAddOns, true);
        }
    }
#pragma warning restore
}
