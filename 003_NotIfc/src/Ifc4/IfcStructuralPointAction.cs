/*
 * Represents one structural point action record inside an IfcDatabase. It can be parsed from STEP
 * field strings, written back as a STEP line, rebuilt with new geometry, or copied into another
 * database. Copies either remap ids through a caller-supplied map, or are deep-spawned, which
 * reuses an existing target entity with the same content before creating a new one. The public
 * constructor registers the object in its database, and the private one does not. This lets deep
 * copying build unregistered probe objects for lookup and register a spawned object only once it
 * is complete. Identity fields (GlobalId, OwnerHistory) are kept out of the content hash and
 * SameContent, so copies that differ only in guid or owner history still match.
 */
namespace NotIfc.Ifc4
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static global::ImportIO;
    using Obtevia;
    using static SharedDeepComparison;

    public sealed class IfcStructuralPointAction : IfcStructuralAction
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcStructuralPointAction; }

        /// <summary>
        /// Computes the content hash from every field except globalId_1 and ownerHistory_2, then
        /// registers the instance through AddToDatabase. As a result, every caller of this
        /// constructor (parsing, Spawn, UpdateWithGeometry, AddCopyTo) ends up adding the object to
        /// the given database.
        /// </summary>
        public IfcStructuralPointAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10))
        {
			AddToDatabase();
        }

		/// <summary>
		/// Takes a precomputed hash and does not register. SpawnDeepCopyTo uses it with a null
		/// database for a lookup probe, and for a new target object that it registers explicitly
		/// afterwards.
		/// </summary>
		private IfcStructuralPointAction(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, contentHash)
        {
        }

        /// <summary>
        /// Throws if the guid is already present, so a database never gets two entities with one
        /// guid through this path. The new id is one past the current maximum: with MaxIfcId() at
        /// 41, the object gets id 42.
        /// </summary>
        public static IfcStructuralPointAction Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception($"{nameof(IfcStructuralPointAction)}.{nameof(Spawn)} : database already contains guid {globalId_1.IfcGuid}");
            }
            return new IfcStructuralPointAction(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10);
        }

        /// <summary>
        /// Field i of the STEP record is at data[i]. Index 0, the guid, is not read here because
        /// the caller passes it already parsed as globalId_1. Any index past the end of data is
        /// treated as "$", the unset marker, so a record with only 8 fields gets "$" for
        /// GlobalOrLocal and DestabilizingLoad. A field that fails to parse logs an error, sets
        /// success to false and falls back to a Null entry, so parsing continues through all
        /// fields.
        /// </summary>
        public static (Boolean, IfcBase) TryStructuralPointActionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
        {
            String entryString;
            var success = true;
            entryString = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(entryString, out ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcStructuralPointAction)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entryString}");
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entryString = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(entryString, out name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcStructuralPointAction)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entryString}");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entryString = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(entryString, out description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcStructuralPointAction)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entryString}");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entryString = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(entryString, out objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcStructuralPointAction)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entryString}");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entryString = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(entryString, out objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcStructuralPointAction)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entryString}");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entryString = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(entryString, out representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcStructuralPointAction)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entryString}");
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entryString = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> appliedLoad_8;
            if (!ImportIO.TryFromIfcString(entryString, out appliedLoad_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcStructuralPointAction)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {entryString}");
                appliedLoad_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            entryString = 8 < data.Count ? data[8] : "$";
            Entry<IfcGlobalOrLocalEnum> globalOrLocal_9;
            if (!ImportIO.TryFromIfcString(entryString, out globalOrLocal_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcStructuralPointAction)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcGlobalOrLocalEnum> from {entryString}");
                globalOrLocal_9 = new Entry<IfcGlobalOrLocalEnum>(DataEntry.Null, IfcGlobalOrLocalEnum.NULL);
            }
            entryString = 9 < data.Count ? data[9] : "$";
            Entry<bool> destabilizingLoad_10;
            if (!ImportIO.TryFromIfcString(entryString, out destabilizingLoad_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, $"{nameof(IfcStructuralPointAction)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {entryString}");
                destabilizingLoad_10 = new Entry<bool>(DataEntry.Null, false);
            }
            // The entity is constructed, and therefore registered, even when success is false. The
            // caller gets both the flag and the partially null object.
            return (success, new IfcStructuralPointAction(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10));
        }

        /// <summary>
        /// Writes the record as a STEP instance line in attribute order, starting with this
        /// entity's id. Name, Description and ObjectType go through SelectToIfcString with the
        /// database, unlike the other references, which format themselves directly.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALPOINTACTION(" +
				GlobalId.ToIfcString() + "," +
				OwnerHistory.ToIfcString() + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ObjectPlacement.ToIfcString() + "," +
				Representation.ToIfcString() + "," +
				AppliedLoad.ToIfcString() + "," +
				GlobalOrLocal.ToIfcString() + "," +
				DestabilizingLoad.ToIfcString() + ");";
        }

        /// <summary>
        /// Passing a null id yields a Null entry rather than a Value entry holding a null id. The
        /// new instance keeps this entity's IfcId and goes through the registering constructor, so
        /// AddToDatabase is called again with an existing id; its effect on the earlier instance
        /// depends on AddToDatabase.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcStructuralPointAction(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), AppliedLoad, GlobalOrLocal, DestabilizingLoad);
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

		/// <summary>
		/// Each reference is translated through map with IfcIdCopy, while the enum and bool values
		/// are copied unchanged. The GlobalId is reused as is, and unlike Spawn there is neither a
		/// guid check nor deduplication. The object is registered in other by the public
		/// constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map); 
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map); 
			var name_3 = Name.IfcIdCopy(map); 
			var description_4 = Description.IfcIdCopy(map); 
			var objectType_5 = ObjectType.IfcIdCopy(map); 
			var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map); 
			var representation_7 = Representation.IfcIdCopy(map); 
			var appliedLoad_8 = AppliedLoad.IfcIdCopy(map); 
			var globalOrLocal_9 = GlobalOrLocal; 
			var destabilizingLoad_10 = DestabilizingLoad; 
			new IfcStructuralPointAction(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10);
		}

		/// <summary>
		/// An entry in map means this entity was already copied or matched, so a repeated visit
		/// through shared references does nothing. Referenced entities are spawned first so that
		/// their target ids are known before the content hash is computed and candidates are
		/// compared.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if(!map.ContainsKey(IfcId))
			{
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); 
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); 
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); 
				var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); 
				var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); 
				var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); 
				var appliedLoad_8 = AppliedLoad.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); 
				var globalOrLocal_9 = GlobalOrLocal; 
				var destabilizingLoad_10 = DestabilizingLoad; 
				// A guid already used in the target gets replaced by a fresh one, keeping guids
				// distinct within the target database.
				var globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10);
                // This probe is built with a null database and a Null id through the
                // non-registering constructor. Its only purpose is to let ExistingIfcId look up
                // target entities with the same content.
                var sameContent = target.ExistingIfcId(new IfcStructuralPointAction(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, contentHash));
                if (sameContent != null)
                {
                    // Candidates are tried in ascending id order, so when several target entities
                    // match, the lowest id is reused every time. A matching content hash alone is
                    // not enough; DeepEquals must confirm the match before an existing entity is
                    // reused.
                    foreach (var candidate in sameContent.OrderBy(x => x.Id))
                    { 
                        var db = (IfcStructuralPointAction)target.GetObject(candidate);
                        if (DeepEquals(thisAddOns, db, targetAddOns, false))
                        {
                            map.Add(IfcId, candidate);
                            return;
                        }
                    }
                }
				// No equal entity exists, so a new one is created with the next free target id and
				// registered.
				var spawned = new IfcStructuralPointAction(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedLoad_8, globalOrLocal_9, destabilizingLoad_10, contentHash);
				spawned.AddToDatabase();
				map.Add(IfcId, spawned.IfcId);
				// The map entry is added before add-ons are spawned, so add-ons that refer back to
				// this entity resolve it to the new target id.
				if(thisAddOns.TryGetValue(IfcId, out var addOnList))
				{
					if(addOnList != null)
					{
						// Add-on ids that resolve to no object in the source database are skipped.
						foreach(var ifc in addOnList.Select(id => Database.GetObject(id)).Where(x => x != null))
						{
							ifc.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawned.IfcId);
						}
					}
				}
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Nothing to spawn
		}

		/// <summary>
		/// Two records are the same data only when guid and owner history both match and every
		/// content field matches as well.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if(item != null)
			{
				if(item is IfcStructuralPointAction other && ( GlobalId==other.GlobalId ) && ( OwnerHistory==other.OwnerHistory ))
				{
					return SameContent(other);
				}
			}
			return false;
		}

		/// <summary>
		/// Compares exactly the fields that feed ComputeContentHash, so objects equal here also get
		/// equal content hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if(item != null)
			{
				if(item is IfcStructuralPointAction other && ( Name==other.Name ) && ( Description==other.Description ) && ( ObjectType==other.ObjectType ) && ( ObjectPlacement==other.ObjectPlacement ) && ( Representation==other.Representation ) && ( AppliedLoad==other.AppliedLoad ) && ( GlobalOrLocal==other.GlobalOrLocal ) && ( DestabilizingLoad==other.DestabilizingLoad ))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// For GlobalOrLocal, the presence flag is always hashed, but the enum value is added only
		/// when the entry holds a value. Two unset entries therefore hash alike whatever
		/// placeholder they store.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedLoad_8, Entry<IfcGlobalOrLocalEnum> globalOrLocal_9, Entry<bool> destabilizingLoad_10)
		{
            Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(appliedLoad_8);
			crc.Add((byte)globalOrLocal_9.Data);
			if(globalOrLocal_9.Data == DataEntry.Value)
			{
				crc.Add((byte)globalOrLocal_9.Value);
			}
			crc.Add(destabilizingLoad_10);
			return crc.Inverse;
		}
		
		/// <summary>
		/// Returns an empty sequence, so this entity is never attached as an add-on to another
		/// entity. That matches SpawnAddOnTo doing nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, each reference contributes the deep hash of the entity it
		/// points to rather than its id. Equal structures held under different ids in different
		/// databases therefore hash alike. Add-ons registered for this entity in addOns are hashed
		/// through DeepHashExpressSet.
		/// </summary>
		public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, AppliedLoad, addOns);
			crc.Add((byte)GlobalOrLocal.Data);
			if(GlobalOrLocal.Data == DataEntry.Value)
			{
				crc.Add((byte)GlobalOrLocal.Value);
			}
			crc.Add(DestabilizingLoad);
			List<IfcId> used;
			// A null addOns dictionary, or no entry for this id, passes null as the add-on list.
			List<IfcId> addOnUsed = addOns != null && addOns.TryGetValue(IfcId, out used) ? used : null;
			crc.Add(Database.DeepHashExpressSet(addOnUsed, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Follows the same field order as DeepHash and returns false at the first difference. Each
		/// reference is resolved in its own database, this one in Database and the other in
		/// ifcItem.Database, so entities from two databases can be compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null)
			{
				return false;
			}
			if(!(item is IfcStructuralPointAction ifcItem))
			{
				return false;
			}
			if(!Database.DeepEquals(Name, thisAddOns, ifcItem.Database, ifcItem.Name, itemAddOns))
			{
				return false;
			}
			if(!Database.DeepEquals(Description, thisAddOns, ifcItem.Database, ifcItem.Description, itemAddOns))
			{
				return false;
			}
			if(!Database.DeepEquals(ObjectType, thisAddOns, ifcItem.Database, ifcItem.ObjectType, itemAddOns))
			{
				return false;
			}
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, ifcItem.Database, ifcItem.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if(!Database.DeepEquals(Representation, thisAddOns, ifcItem.Database, ifcItem.Representation, itemAddOns))
			{
				return false;
			}
			if(!Database.DeepEquals(AppliedLoad, thisAddOns, ifcItem.Database, ifcItem.AppliedLoad, itemAddOns))
			{
				return false;
			}
			// The enum and bool entries hold no references, so they are compared directly rather
			// than through the database.
			if(GlobalOrLocal != ifcItem.GlobalOrLocal)
			{
				return false;
			}
			if(DestabilizingLoad != ifcItem.DestabilizingLoad)
			{
				return false;
			}
			// The add-on lists are looked up under each side's own id, with a missing dictionary
			// or entry giving null, before both are compared by DeepEqualsExpressSet.
			List<IfcId> thisUsed;
			List<IfcId> thisAddOnUsed = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisUsed) ? thisUsed : null;
			List<IfcId> itemUsed;
			List<IfcId> itemAddOnUsed = itemAddOns != null && itemAddOns.TryGetValue(ifcItem.IfcId, out itemUsed) ? itemUsed : null;
			return Database.DeepEqualsExpressSet(thisAddOnUsed, thisAddOns, ifcItem.Database, itemAddOnUsed, itemAddOns, true);
		}
    }
}
