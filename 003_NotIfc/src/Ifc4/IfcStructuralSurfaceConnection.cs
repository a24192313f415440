/*
 * Holds one IFC4 structural surface connection record in an IfcDatabase, and covers how it is
 * parsed, written out, copied between databases and compared. Records come from parsed STEP
 * attribute strings via TryStructuralSurfaceConnectionFromIfcString, or are created fresh by
 * Spawn; the public constructor registers each new instance with its database. A CRC32 content
 * hash over the six attributes other than GlobalId and OwnerHistory is computed when the record is
 * built and passed to the base class. SpawnDeepCopyTo copies the records this one references
 * first, then reuses an equal record already in the target or adds a new one, recording old-to-new
 * ids in the shared map.
 */
#nullable enable
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    public sealed class IfcStructuralSurfaceConnection : IfcStructuralConnection
    {
        public override IfcClassId ClassId() => IfcClassId.IfcStructuralSurfaceConnection;
        
        /// <summary>
        /// Computes the content hash from the six content attributes, then registers the instance,
        /// so every caller of this constructor (Spawn, the import method, UpdateWithGeometry,
        /// AddCopyTo) inserts its result into the database.
        /// </summary>
        public IfcStructuralSurfaceConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8))
        {
            // Registration runs only after the base constructor has stored all attributes and the
            // hash, so the database never sees a half-built record.
            AddToDatabase();
        }
        
        /// <summary>
        /// Takes a precomputed hash and does not register; SpawnDeepCopyTo uses it both for an
        /// unregistered lookup probe and for a new record that it then registers itself.
        /// </summary>
        IfcStructuralSurfaceConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, contentHash)
        {
        }
        
        /// <summary>
        /// Refuses a GlobalId the database already holds, then takes the next id after the current
        /// maximum, e.g. a highest id of 41 gives the new record 42.
        /// </summary>
        public static IfcStructuralSurfaceConnection Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new System.Exception("IfcStructuralSurfaceConnection.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcStructuralSurfaceConnection(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8);
        }
        
        /// <summary>
        /// Index 0 of data is the GlobalId, which the caller has already turned into globalId_1, so
        /// attribute parsing starts at index 1. A list that is too short is padded with the STEP
        /// unset marker "$", e.g. with three entries, indices 3 to 7 all read as "$". A failed
        /// attribute is logged, set to a null entry and clears b, but parsing carries on, so the
        /// caller gets a record plus a flag saying whether every attribute parsed.
        /// </summary>
        public static (bool, IfcBase) TryStructuralSurfaceConnectionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var b = true;
            
            var value_2 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(value_2, out Entry<IfcId> ownerHistory_2))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_2);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            var value_3 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(value_3, out Entry<IfcId> name_3))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            var value_4 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(value_4, out Entry<IfcId> description_4))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            var value_5 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(value_5, out Entry<IfcId> objectType_5))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_5);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            var value_6 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(value_6, out Entry<IfcId> objectPlacement_6))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_6);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            var value_7 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(value_7, out Entry<IfcId> representation_7))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_7);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            var value_8 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(value_8, out Entry<IfcId> appliedCondition_8))
            {
                b = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value_8);
                appliedCondition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            
            // The record is built and registered even when b is false, so a partly failed parse
            // still leaves an entry in the database.
            return (b, new IfcStructuralSurfaceConnection(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8));
        }
        
        /// <summary>
        /// Writes the attributes in schema order: GlobalId, OwnerHistory, Name, Description,
        /// ObjectType, ObjectPlacement, Representation, AppliedCondition. Name, Description and
        /// ObjectType go through SelectToIfcString, which also takes the Database; the others use
        /// plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId)
                + "= IFCSTRUCTURALSURFACECONNECTION("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + ImportIO.ToIfcString(ObjectPlacement) + ","
                + ImportIO.ToIfcString(Representation) + ","
                + ImportIO.ToIfcString(AppliedCondition)
                + ");";
        }
        
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // This returns a new instance with the same IfcId, which the constructor stores in place of this one.
            // A null id is stored as a null entry so it writes out as "$".
            return new IfcStructuralSurfaceConnection(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, objectPlacementId.IsNull ? new Entry<IfcId>(DataEntry.Null, objectPlacementId) : new Entry<IfcId>(DataEntry.Value, objectPlacementId), representationId.IsNull ? new Entry<IfcId>(DataEntry.Null, representationId) : new Entry<IfcId>(DataEntry.Value, representationId), AppliedCondition);
        }
        
        #nullable disable
        /// <summary>
        /// Adds no references beyond those the base class reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        #nullable enable
        
        /// <summary>
        /// Rewrites every id through map, keeps the GlobalId unchanged and builds the record in
        /// other through the public constructor, which registers it there. Unlike SpawnDeepCopyTo,
        /// it does no GlobalId clash check, does not look for an existing equal record and does not
        /// add to map.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_copy = OwnerHistory.IfcIdCopy(map);
            var name_copy = Name.IfcIdCopy(map);
            var description_copy = Description.IfcIdCopy(map);
            var objectType_copy = ObjectType.IfcIdCopy(map);
            var objectPlacement_copy = ObjectPlacement.IfcIdCopy(map);
            var representation_copy = Representation.IfcIdCopy(map);
            var appliedCondition_copy = AppliedCondition.IfcIdCopy(map);
            new IfcStructuralSurfaceConnection(other, id, GlobalId, ownerHistory_copy, name_copy, description_copy, objectType_copy, objectPlacement_copy, representation_copy, appliedCondition_copy);
        }
        
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been copied or matched earlier, so shared references and
            // repeated visits produce only one copy.
            if (map.ContainsKey(IfcId)) return;
            
            // Referenced records are spawned before this one, so each obj_ entry holds an id that
            // is valid in target.
            var obj_ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var obj_name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var obj_description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var obj_objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var obj_objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var obj_representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var obj_appliedCondition = AppliedCondition.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // A GlobalId already used in target is replaced with a fresh one, so a copy into a
            // database that holds the original gets a new guid.
            var globalId_copy = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
            // The hash is recomputed from the target-side entries because the referenced ids
            // usually differ from those in the source database.
            var contentHash_copy = ComputeContentHash(obj_name, obj_description, obj_objectType, obj_objectPlacement, obj_representation, obj_appliedCondition);
            // The probe is built with a null database through the private constructor, so it is
            // never registered; it only carries the hash and attributes that ExistingIfcId looks
            // up.
            var possibleCopies = target.ExistingIfcId(new IfcStructuralSurfaceConnection(null, IfcId.Null, globalId_copy, obj_ownerHistory, obj_name, obj_description, obj_objectType, obj_objectPlacement, obj_representation, obj_appliedCondition, contentHash_copy));
            if (possibleCopies != null)
            {
                // Candidates are tried in ascending id order, so when several are deeply equal the
                // lowest id is reused every time.
                foreach (var id in possibleCopies.OrderBy(x => x.Id))
                {
                    var copy = (IfcStructuralSurfaceConnection)target.GetObject(id);
                    if (DeepEquals(thisAddOns, copy, targetAddOns, false))
                    {
                        // When a match is reused, only the map entry is added; this record's
                        // add-ons are not copied in this path.
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            
            var spawned = new IfcStructuralSurfaceConnection(target, new IfcId(target.MaxIfcId() + 1), globalId_copy, obj_ownerHistory, obj_name, obj_description, obj_objectType, obj_objectPlacement, obj_representation, obj_appliedCondition, contentHash_copy);
            // Needed because the private constructor does not register the instance.
            spawned.AddToDatabase();
            // The map entry exists before add-ons are spawned, so any add-on that reaches this
            // record again through map finds the copy instead of spawning another.
            map.Add(IfcId, spawned.IfcId);
            // Add-on ids are resolved in the source Database; ids that resolve to no object are
            // skipped, and each add-on is hooked onto the new record's id.
            if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
            {
                foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                {
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
                }
            }
        }
        
        /// <summary>
        /// Does nothing, which matches AddOnTo returning no hooks: this type is never copied as an
        /// add-on of another record.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {}
        
        /// <summary>
        /// Extends SameContent with the two identity attributes, GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return (item is IfcStructuralSurfaceConnection entry
                && GlobalId == entry.GlobalId
                && OwnerHistory == entry.OwnerHistory
                && SameContent(entry)
            );
        }
        
        /// <summary>
        /// Compares the same six attributes that ComputeContentHash covers, using the entries
        /// themselves rather than following them into the database as DeepEquals does.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return (item is IfcStructuralSurfaceConnection entry
                && Name == entry.Name
                && Description == entry.Description
                && ObjectType == entry.ObjectType
                && ObjectPlacement == entry.ObjectPlacement
                && Representation == entry.Representation
                && AppliedCondition == entry.AppliedCondition
            );
        }
        
        /// <summary>
        /// Keep the attribute set aligned with SameContent: the content hash must cover only the
        /// attributes compared there, or equal content could produce different hashes. Changing the
        /// order of the Add calls also changes every hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, objectPlacement_6);
            ImportIO.Add(crc32, representation_7);
            ImportIO.Add(crc32, appliedCondition_8);
            return crc32.Inverse;
        }
        
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Follows each referenced record through the Database, so the hash reflects referenced
        /// content rather than raw ids, then adds the hash of this record's add-on list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ObjectType, addOns);
            crc32.AddDeepHash(Database, ObjectPlacement, addOns);
            crc32.AddDeepHash(Database, Representation, addOns);
            crc32.AddDeepHash(Database, AppliedCondition, addOns);
            // A null addOns dictionary or a missing entry for this id passes null, so a record
            // with no add-ons still hashes.
            List<IfcId>? thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOns_) ? thisAddOns_ : null;
            crc32.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return crc32.Inverse;
        }
        
        /// <summary>
        /// Stops at the first attribute whose referenced content differs between the two databases,
        /// then compares the add-on lists. GlobalId and OwnerHistory are not compared, so a copy
        /// that SpawnDeepCopyTo gave a new guid can still match its source.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            
            if (item is not IfcStructuralSurfaceConnection casted) return false;
            
            if (!Database.DeepEquals(Name, thisAddOns, casted.Database, casted.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, casted.Database, casted.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, casted.Database, casted.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, casted.Database, casted.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, casted.Database, casted.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(AppliedCondition, thisAddOns, casted.Database, casted.AppliedCondition, itemAddOns)) return false;
            // Each side's add-ons are looked up by its own id in its own dictionary, because the
            // two records usually carry different ids.
            List<IfcId>? firstAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var firstAddOns_) ? firstAddOns_ : null;
            List<IfcId>? secondAddOns = itemAddOns != null && itemAddOns.TryGetValue(casted.IfcId, out var secondAddOns_) ? secondAddOns_ : null;
            return Database.DeepEqualsExpressSet(firstAddOns, thisAddOns, casted.Database, secondAddOns, itemAddOns, true);
        }
    }
}
