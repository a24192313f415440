/*
 * Models one structural point reaction held in an IfcDatabase and covers its whole life: building
 * it, parsing it from a list of STEP field strings, writing it back as a STEP line, replacing its
 * geometry, and copying it into another database. The public constructor computes a CRC32 content
 * hash over the seven content fields, leaving out GlobalId and OwnerHistory, and registers the
 * object with its database. The deep copy spawns referenced entities first and then looks for an
 * equal entity already in the target. It reuses that entity if one is found and otherwise adds a
 * new one, recording the source-to-target id in the map. SameContent, ComputeContentHash, DeepHash
 * and DeepEquals all work over the same seven fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;


namespace NotIfc.Ifc4
{
    public sealed class IfcStructuralPointReaction : IfcStructuralReaction
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcStructuralPointReaction; }

        /// <summary>
        /// Builds the content hash from every field except globalId and ownerHistory and passes it
        /// to the private constructor. Every object built through this constructor therefore ends
        /// up registered in the database.
        /// </summary>
        public IfcStructuralPointReaction(IfcDatabase database,IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)
            : this(database,id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9))
        {
            // Runs only after the chained constructor has stored all fields and the hash, so the
            // database receives a complete object.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. SpawnDeepCopyTo uses it for a
        /// lookup probe with a null database, and for a copy that it then adds explicitly.
        /// </summary>
        private IfcStructuralPointReaction(IfcDatabase database,IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, uint contentHash)
            : base(database,id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, contentHash)
        {
        }

        /// <summary>
        /// Rejects a GlobalId already present in db, then takes the next free id. For example, if
        /// MaxIfcId() is 41 the new entity gets id 42.
        /// </summary>
        public static IfcStructuralPointReaction Spawn(IfcDatabase db,QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)
        {
            // See whether the database already has this entity
            if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcStructuralPointReaction.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // The public constructor called here adds the new entity to db.
            return new IfcStructuralPointReaction(db,new IfcId(db.MaxIfcId() + 1),globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9);
        }

        /// <summary>
        /// Field strings are read from index 1 onward, so data[0] is not read here; the GlobalId
        /// arrives already parsed as globalId_1. A field that fails to parse is logged, sets ok to
        /// false and is replaced by a null entry, but the object is still built and returned.
        /// </summary>
        public static (bool ok,IfcBase newObject) TryStructuralPointReactionFromIfcString(IfcDatabase database,IfcId id,QGuid globalId_1, List<string> data)
        {
            var ok = true;
            // A list shorter than the field index yields the STEP unset marker "$". With
            // data.Count of 3, fields 3 through 8 are all parsed from "$".
            var ifcString = data.Count > 1 ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = data.Count > 2 ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = data.Count > 3 ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = data.Count > 4 ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = data.Count > 5 ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> objectPlacement_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = data.Count > 6 ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> representation_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = data.Count > 7 ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> appliedLoad_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcString);
                appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcString = data.Count > 8 ? data[8] : "$";
            // The last field is an enum, so the fallback on failure uses the enum's NULL member
            // rather than IfcId.Null.
            if(!ImportIO.TryFromIfcString(ifcString, out Entry<IfcGlobalOrLocalEnum> globalOrLocal_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralPointReaction " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcGlobalOrLocalEnum> from " + ifcString);
                globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
            }
            // Goes through the public constructor, so the entity is added to the database even
            // when ok is false.
            return (ok, new IfcStructuralPointReaction(database,id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9));
        }

        /// <summary>
        /// Emits one STEP data line of the form "#id= IFCSTRUCTURALPOINTREACTION(...);" with the
        /// nine attributes in schema order. Name, Description and ObjectType are given the database
        /// when they are written, while the other references are written directly.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCSTRUCTURALPOINTREACTION(" + global::ImportIO.ToIfcString(GlobalId)
                + "," + this.OwnerHistory.ToIfcString()
                + "," + this.Name.SelectToIfcString(this.Database)
                + "," + this.Description.SelectToIfcString(this.Database)
                + "," + this.ObjectType.SelectToIfcString(this.Database)
                + "," + this.ObjectPlacement.ToIfcString()
                + "," + this.Representation.ToIfcString()
                + "," + this.AppliedLoad.ToIfcString()
                + "," + this.GlobalOrLocal.ToIfcString()
                + ");";
        }

        /// <summary>
        /// Produces a new object with the same IfcId and GlobalId, in which only ObjectPlacement
        /// and Representation are replaced. A null id becomes a Null entry instead of a Value
        /// entry. The parameters arrive as representation first, but the constructor takes
        /// placement first, so the arguments are swapped below to match.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcStructuralPointReaction(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
                new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
                new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
                AppliedLoad, GlobalOrLocal);
        }

        /// <summary>
        /// Returns all entities that this IFC entity is explicitly referring to
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds no references of its own beyond those the base classes report.
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Translates every referenced id, including this entity's own id, through map; GlobalId
        /// and GlobalOrLocal are copied unchanged. The public constructor registers the result in
        /// other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId_N1 = IfcId.IfcIdCopy(map);
            var ownerHistory_N1 = OwnerHistory.IfcIdCopy(map);
            var name_N1 = Name.IfcIdCopy(map);
            var description_N1 = Description.IfcIdCopy(map);
            var objectType_N1 = ObjectType.IfcIdCopy(map);
            var objectPlacement_N1 = ObjectPlacement.IfcIdCopy(map);
            var representation_N1 = Representation.IfcIdCopy(map);
            var appliedLoad_N1 = AppliedLoad.IfcIdCopy(map);
            new IfcStructuralPointReaction(other, ifcId_N1, GlobalId, ownerHistory_N1, name_N1, description_N1, objectType_N1, objectPlacement_N1, representation_N1, appliedLoad_N1, GlobalOrLocal);
        }

        /// <summary>
        /// Copies this entity into target only if its id is not already mapped. A later call for
        /// the same entity is therefore a no-op.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned before this one, so their target ids are known
                // when the copy's fields and hash are built.
                var ownerHistory_N1 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name_N1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description_N1 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType_N1 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement_N1 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation_N1 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var appliedLoad_N1 = AppliedLoad.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                // Keeps the GlobalId unless target already uses it, in which case a fresh one is
                // generated.
                var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var contentHash = ComputeContentHash(name_N1, description_N1, objectType_N1, objectPlacement_N1, representation_N1, appliedLoad_N1, GlobalOrLocal);

                // The probe has a null database and is never added to target; it only serves as a
                // lookup key built from the translated fields and the hash.
                var similar = target.ExistingIfcId(new IfcStructuralPointReaction(null, IfcId.Null, globalId, ownerHistory_N1, name_N1, description_N1, objectType_N1, objectPlacement_N1, representation_N1, appliedLoad_N1, GlobalOrLocal, contentHash));
                if (similar != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the one
                    // with the lowest id is reused.
                    foreach (var ifcId in similar.OrderBy(x => x.Id))
                    {
                        var candidate = (IfcStructuralPointReaction)target.GetObject(ifcId);
                        // Compares this source entity, with its add-ons, against the target
                        // candidate. GlobalId is not part of this comparison, so a candidate can
                        // match even when the guid was regenerated above.
                        if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
                        {
                            map.Add(IfcId, ifcId);
                            return;
                        }
                    }
                }

                // Uses the private constructor, so the AddToDatabase call on the next line is what
                // registers the copy.
                var ifcStructuralPointReactionCopy = new IfcStructuralPointReaction(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory_N1, name_N1, description_N1, objectType_N1, objectPlacement_N1, representation_N1, appliedLoad_N1, GlobalOrLocal, contentHash);
                ifcStructuralPointReactionCopy.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, and it also makes the check
                // at the top skip this entity on any later call.
                map.Add(IfcId, ifcStructuralPointReactionCopy.IfcId);
                // Add-ons of the source entity are copied, with the new copy's id as their hook.
                // Ids in the list that no longer resolve to an object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out var hook) && hook != null)
                {
                    foreach (var item in hook.Select(id => Database.GetObject(id))
                    .Where(x => x != null))
                    {
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcStructuralPointReactionCopy.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// This entity adds nothing when it is copied as another entity's add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Equal data requires the same type, GlobalId and OwnerHistory, plus equal content fields.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcStructuralPointReaction candidate)
            {
                if (GlobalId != candidate.GlobalId) return false;
                if (OwnerHistory != candidate.OwnerHistory) return false;
                if(SameContent(candidate)) return true;
            }
            return false;
        }
        /// <summary>
        /// Compares exactly the seven fields that feed ComputeContentHash, so objects with the same
        /// content here also get the same hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcStructuralPointReaction candidate)
                if (Name != candidate.Name) return false;
                else if (Description != candidate.Description) return false;
                else if (ObjectType != candidate.ObjectType) return false;
                else if (ObjectPlacement != candidate.ObjectPlacement) return false;
                else if (Representation != candidate.Representation) return false;
                else if (AppliedLoad != candidate.AppliedLoad) return false;
                else if (GlobalOrLocal != candidate.GlobalOrLocal) return false;
                else return true;
            return false;
        }
        /// <summary>
        /// The enum contributes its Data flag byte, and its value byte only when Data is Value. A
        /// null enum entry therefore hashes the same whatever value it stores.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9)
        {
            var c = new Crc32();
            c.Add(name_3);
            c.Add(description_4);
            c.Add(objectType_5);
            c.Add(objectPlacement_6);
            c.Add(representation_7);
            c.Add(appliedLoad_8);
            c.Add((byte)globalOrLocal_9.Data); if (globalOrLocal_9.Data == DataEntry.Value) { c.Add((byte)globalOrLocal_9.Value); }
            return c.Inverse;
        }

        /// <summary>
        /// This entity hooks onto no other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Each reference is hashed through the database together with the add-on map, and the enum
        /// is hashed as in ComputeContentHash. GlobalId and OwnerHistory are left out, matching
        /// DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ObjectType, addOns);
            c.AddDeepHash(Database, ObjectPlacement, addOns);
            c.AddDeepHash(Database, Representation, addOns);
            c.AddDeepHash(Database, AppliedLoad, addOns);
            c.Add((byte)GlobalOrLocal.Data); if (GlobalOrLocal.Data == DataEntry.Value) { c.Add((byte)GlobalOrLocal.Value); }
            // When the add-on map is null or has no entry for this id, a null list is passed as
            // this entity's add-on set.
            var list = addOns != null && addOns.TryGetValue(IfcId, out var result) ? result : null;
            c.Add(Database.DeepHashExpressSet(list, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Compares each reference across the two entities' own databases, compares the enum
        /// directly, and finally compares the two add-on sets. GlobalId and OwnerHistory are not
        /// compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcStructuralPointReaction candidate)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, candidate.Database, candidate.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, candidate.Database, candidate.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, candidate.Database, candidate.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, candidate.Database, candidate.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, candidate.Database, candidate.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(AppliedLoad, thisAddOns, candidate.Database, candidate.AppliedLoad, itemAddOns)) return false;
            if (GlobalOrLocal != candidate.GlobalOrLocal) return false;
            var list1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var result1) ? result1 : null;
            var list2 = itemAddOns != null && itemAddOns.TryGetValue(candidate.IfcId, out var result2) ? result2 : null;
            if (!Database.DeepEqualsExpressSet(list1, thisAddOns, candidate.Database, list2, itemAddOns, true)) return false;
            return true;
        }
    }
}
