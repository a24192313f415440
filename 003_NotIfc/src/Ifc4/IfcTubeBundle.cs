/*
 * Models a tube-bundle object in an in-memory database of numbered objects: the inherited product
 * references plus one enumerated predefined type. Objects enter a database through Spawn (new id
 * is the current maximum plus one, and the guid must be unused), through parsing a list of record
 * fields, or by copying from another database, and ToString writes one back as a record line. A
 * content hash over every field except the guid and owner history is computed during construction.
 * SameContent, DeepHash and DeepEquals compare those same fields, the deep forms by following
 * references and add-on lists. SpawnDeepCopyTo copies referenced objects first, reuses an
 * identical object already in the target, and records old-to-new ids in a shared map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcTubeBundle : IfcEnergyConversionDevice
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTubeBundle;
        }
        
        #region Entries
        
        /// <summary>
        /// Set only in the private constructor and never changed. Unlike the other fields it holds
        /// an enum value rather than a reference id; the entry's Data flag says whether a value is
        /// present.
        /// </summary>
        public readonly Entry<IfcTubeBundleTypeEnum> PredefinedType;

        #endregion
        
        #region Construction
        
        /// <summary>
        /// Computes the content hash from every field except the guid and owner history, hands it
        /// to the private constructor, then calls AddToDatabase. Every object built through this
        /// overload is therefore registered in the given database.
        /// </summary>
        public IfcTubeBundle(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTubeBundleTypeEnum> predefinedType_9) 
			: this(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
			AddToDatabase();
        }
        
        /// <summary>
        /// Takes a precomputed hash and does not call AddToDatabase. SpawnDeepCopyTo relies on this
        /// to build an unregistered probe with a null database, and to register the real copy only
        /// after the duplicate search.
        /// </summary>
        IfcTubeBundle(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTubeBundleTypeEnum> predefinedType_9, uint contentHash)
            : base(database,id,globalId_1,ownerHistory_2,name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        
        /// <summary>
        /// Spawn a new rooted value. Throws if the database already contains the given guid.
        /// </summary>
        public static IfcTubeBundle Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTubeBundleTypeEnum> predefinedType_9)
        {
            // Is there an existing rooted object?
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                // The guid is checked before an id is chosen. The new id is MaxIfcId() + 1, so if
                // the largest id is 41 the bundle gets 42.
                throw new Exception("IfcTubeBundle.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }

            // Create a new one.
            return new IfcTubeBundle(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        
        /// <summary>
        /// Index 0 of data is skipped because the guid arrives already parsed as globalId_1. Fields
        /// run from 1 to 8 in record order. A field that fails to parse logs an error, clears
        /// success and is replaced by a Null entry, so an object is always built and returned. The
        /// public constructor calls AddToDatabase on it even when success is false.
        /// </summary>
        public static (bool success, IfcBase result) TryTubeBundleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Convert all.
            string str;
            // Starts true and can only be switched to false, so one bad field marks the whole
            // result as failed.
            bool success = true;
			// Fields past the end of the list are read as "$". With six items, for example,
			// representation, tag and predefined type are all parsed from "$".
			str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			str = data.Count > 8 ? data[8] : "$";
			// The enum fallback pairs a Null flag with IfcTubeBundleTypeEnum.NULL.
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcTubeBundleTypeEnum> predefinedType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcTubeBundle " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcTubeBundleTypeEnum> from " + str); predefinedType_9 = new Entry<IfcTubeBundleTypeEnum>(DataEntry.Null, IfcTubeBundleTypeEnum.NULL); }
            
			// Spawn result.
			return (success, new IfcTubeBundle(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

		#endregion
		
		#region Public Functions
		
		public override string ToString()
        {
			// Writes the fields in the same order the parser reads them. Name, Description,
			// ObjectType and Tag go through SelectToIfcString with the database, while the other
			// references are written directly.
			return IfcId.ToIfcString() + "= IFCTUBEBUNDLE(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ObjectType.SelectToIfcString(Database) + "," +
                ObjectPlacement.ToIfcString() + "," +
                Representation.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() + ");";
		}
		
		#endregion

		#region Overrides / Implementation
		
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Returns a new object that keeps this IfcId, guid and every other field, and replaces
            // only placement and representation. A null id becomes a Null-flagged entry and any
            // other id a Value entry. The constructor's parameter order puts placement before
            // representation, the reverse of this method's parameters.
            return new IfcTubeBundle(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
        }
        
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Adds nothing to the base set because PredefinedType is an enum, not a reference.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // This object's own id and every reference are translated through the map, while the
            // guid is kept unchanged. The public constructor then registers the copy in other.
            IfcId newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> newName_3 = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription_4 = Description.IfcIdCopy(map);
            Entry<IfcId> newObjectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> newRepresentation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> newTag_8 = Tag.IfcIdCopy(map);
            new IfcTubeBundle(other,newId,GlobalId,newOwnerHistory_2,newName_3,newDescription_4,newObjectType_5,newObjectPlacement_6,newRepresentation_7,newTag_8, PredefinedType);
        }
        
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Only acts when this object has not yet been mapped, so a repeated call with the same
            // map does nothing.
            if (!map.ContainsKey(IfcId))
            {
                // References are copied into the target first, so their new ids are known before
                // the hash and the probe object are built. Each call may add entries to the map.
                Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newDescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newObjectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newObjectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newRepresentation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> newTag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                
                // Replace guid if already in database
                QGuid newGlobalId = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
                // The hash leaves out the guid and owner history, so a target object with a
                // different guid can still count as a candidate.
                uint contentHash = ComputeContentHash(newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newTag_8, PredefinedType);
                
                // Test identical existing object.
                var existings = target.ExistingIfcId(new IfcTubeBundle(null, IfcId.Null, newGlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newTag_8, PredefinedType, contentHash));
                // A null result means no target object shares this content hash, and the copy is
                // created.
                if (existings != null)
                {
                    // Candidates are tried in ascending id order, so when several match, the
                    // lowest-numbered one is reused.
                    foreach (IfcId existing in existings.OrderBy(x => x.Id))
                    {
                        var o = (IfcTubeBundle) target.GetObject(existing);
                        // Compares this source object, following its references in the source
                        // database, with the candidate in the target, add-on sets included. On a
                        // match the id is mapped to the existing object and no add-ons are copied.
                        if (DeepEquals(thisAddOns, o, targetAddOns, false))
                        {
                            map.Add(this.IfcId, existing);
                            return;
                        }
                    }
                }
                
                // Create
                var newItem = new IfcTubeBundle(target,new IfcId(target.MaxIfcId() + 1),newGlobalId,newOwnerHistory_2,newName_3,newDescription_4,newObjectType_5,newObjectPlacement_6,newRepresentation_7,newTag_8, PredefinedType, contentHash);
                // Registration is explicit here because the private constructor does not register
                // the object.
                newItem.AddToDatabase();
                // The mapping is recorded before add-ons are copied, so the map already holds this
                // object's new id while they run.
                map.Add(this.IfcId, newItem.IfcId);
                
                // Spawn addons.
                if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisAddOnsForThis))
                {
                     // A present but null add-on list is skipped.
                     if (thisAddOnsForThis != null)
                    {
                        // Ids that the source database cannot resolve are dropped; each remaining
                        // add-on attaches itself to the new item's id.
                        foreach (IfcBase addOn in thisAddOnsForThis.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// A tube bundle never copies itself as an add-on of another object, which matches AddOnTo
        /// returning nothing.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        public override bool SameData(IIfcBase item)
        {
            // Same as SameContent, plus matching guid and owner history.
            return item != null && item is IfcTubeBundle rootedItem && GlobalId == rootedItem.GlobalId && OwnerHistory == rootedItem.OwnerHistory && SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // A shallow comparison: references are compared as entries and are not followed into
            // the objects they point to.
            return item != null && item is IfcTubeBundle x && Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag && PredefinedType == x.PredefinedType;
        }

        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTubeBundleTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
			// The enum adds its flag byte, and its value byte only when the flag is Value. Two
			// Null entries therefore hash alike whatever value they store.
			ImportIO.Add(crc, name_3); ImportIO.Add(crc, description_4); ImportIO.Add(crc, objectType_5); ImportIO.Add(crc, objectPlacement_6); ImportIO.Add(crc, representation_7); ImportIO.Add(crc, tag_8); crc.Add((byte)predefinedType_9.Data); if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
			// Uses the same field order as ComputeContentHash, but each reference is hashed
			// through the objects it reaches, with add-ons taken from the given dictionary.
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns); ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns); ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns); ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns); ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns); ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns); crc.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            List<IfcId> thisAddOns;
            // A null dictionary, or no entry for this id, gives a null add-on list.
            thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            // The hash of this object's add-on set is folded in, so identical fields with
            // different add-ons hash differently.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc.Inverse;
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Check null
            if (item == null) return false;
            // Only another IfcTubeBundle can be equal.
            if (!(item is IfcTubeBundle x)) return false;
            
            // Check data
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			// Each reference is resolved in its own object's database, which lets source and
			// target objects be compared.
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
			// The enum needs no resolving, so it is compared as an entry.
			if (PredefinedType != x.PredefinedType) return false;
            List<IfcId> thisAddOn;
            // Each add-on list is looked up by the object's own id in its own dictionary; a
            // missing entry gives null.
            thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnsForThis) ? thisAddOnsForThis : null;
            List<IfcId> itemAddOn;
            itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> itemAddOnsForItem) ? itemAddOnsForItem : null;
            // The add-on sets are compared last, after every field check has passed.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, x.Database, itemAddOn, itemAddOns, true)) return false;
            return true;
        }

		#endregion
    }
}
