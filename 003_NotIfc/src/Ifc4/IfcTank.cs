/*
 * Represents a tank product entity that holds the inherited object attributes plus a predefined
 * type. The class parses a tank from positional string fields, writes it back as a text line,
 * creates tanks with a unique guid, replaces geometry, copies tanks into another database, and
 * hashes or compares them deeply with add-ons. The content hash covers every attribute except the
 * guid and owner history. As a result, SameContent and the hash-based lookup in SpawnDeepCopyTo
 * match tanks regardless of those two, while SameData also requires them to be equal. The public
 * constructor calls AddToDatabase; the private one does not and serves probes and explicit adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;


namespace NotIfc.Ifc4
{
    public sealed class IfcTank : IfcFlowStorageDevice
    {

        /// <summary>
        /// Stored as an Entry, so an unset type (Data not Value) stays distinct from any enum
        /// value. Hashing reads Value only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcTankTypeEnum> PredefinedType;
		


        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcTank;
        }
        
        /// <summary>
        /// Computes the content hash from seven of the nine attributes, leaving out globalId_1 and
        /// ownerHistory_2, and then calls AddToDatabase.
        /// </summary>
        public IfcTank(IfcDatabase database, IfcId id, 
			QGuid globalId_1, 
			Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> objectType_5, 
			Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcTankTypeEnum> predefinedType_9) : 
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, 
			objectPlacement_6, representation_7, tag_8, 
			predefinedType_9, ComputeContentHash(
			name_3, 
			description_4, 
			objectType_5, 
			objectPlacement_6, 
			representation_7, 
			tag_8, 
			predefinedType_9				
			))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Passes the inherited attributes and the precomputed hash to the base constructor. It
        /// does not call AddToDatabase, so probe objects can pass a null database and IfcId.Null.
        /// </summary>
        private IfcTank(IfcDatabase database, IfcId id, 
			QGuid globalId_1, 
			Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> objectType_5, 
			Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcTankTypeEnum> predefinedType_9, uint contentHash) : base(database, id, 
			globalId_1, ownerHistory_2, name_3, description_4, objectType_5, 
			objectPlacement_6, representation_7, tag_8, contentHash)
        {
			PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Unlike IfcTableRow.Spawn, this does no content deduplication. It throws if db already
        /// knows the guid; otherwise it creates a tank at MaxIfcId()+1 through the public
        /// constructor, which adds it.
        /// </summary>
        public static IfcTank Spawn(IfcDatabase db, 
			QGuid globalId_1, 
			Entry<IfcId> ownerHistory_2, 
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> objectType_5, 
			Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcTankTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcTank.Spawn : database already contains guid "+globalId_1.IfcGuid);
            }
            var result = new IfcTank(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, 
			name_3, description_4, objectType_5, 
			objectPlacement_6, representation_7, tag_8, 
			predefinedType_9);
            return result;
        }
        

        /// <summary>
        /// Skips data[0] because the guid arrives already parsed as globalId_1. Positions 1 to 8
        /// fill the remaining attributes, and any missing position reads as "$"; with five items in
        /// data, positions 5 to 8 are all parsed from "$". Each failed parse logs a warning naming
        /// the field type and the text, and substitutes a Null entry (IfcId.Null or
        /// IfcTankTypeEnum.NULL). It also makes the first tuple item false, but the tank is still
        /// constructed and added.
        /// </summary>
        public static (bool, IfcBase) TryTankFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var valid = true; 
			string text;
			text = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> ownerHistory_2))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTank " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			text = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTank " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			text = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> description_4))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTank " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			text = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> objectType_5))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTank " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			text = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> objectPlacement_6))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTank " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			text = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> representation_7))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTank " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			text = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> tag_8))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTank " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
			text = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(text, out Entry<Ifc4.IfcTankTypeEnum> predefinedType_9))
            {
                valid = false;
                Messages.Handle(Messages.Type.Warning, "IfcTank " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTankTypeEnum> from " + text);
                predefinedType_9 = new Entry<Ifc4.IfcTankTypeEnum>(DataEntry.Null, IfcTankTypeEnum.NULL);
            }
            return (valid, 
			new IfcTank(database, id,globalId_1, ownerHistory_2, name_3, description_4, objectType_5, 
			objectPlacement_6, representation_7, tag_8, 
			predefinedType_9)
			);

        }

        public override string ToString()
        {
            // Emits the guid and then the attributes in the order the parser reads them. Name,
            // Description, ObjectType and Tag go through SelectToIfcString with this database, and
            // the others go through ToIfcString.
            return ImportIO.ToIfcString(IfcId) + "= IFCTANK(" + global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.SelectToIfcString(ObjectType, Database) + "," +
			ImportIO.ToIfcString(ObjectPlacement) + "," +
			ImportIO.ToIfcString(Representation) + "," +
			ImportIO.SelectToIfcString(Tag, Database) + "," +
			ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Returns a new tank with the same IfcId and guid but with the given placement and
        /// representation. Each is marked DataEntry.Null when its id is null and DataEntry.Value
        /// otherwise. The public constructor recomputes the hash and calls AddToDatabase for the
        /// new object.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            return new IfcTank(Database, IfcId, 
			GlobalId, OwnerHistory, 
			Name, Description, 
			ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, 
			objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, 
			representationId), Tag, 
			PredefinedType);
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
		// A tank adds no references of its own; every reference comes from base.ReferencedIfcIds.
		foreach (var item in base.ReferencedIfcIds()) { yield return item; }
		}

        /// <summary>
        /// Remaps this id and every reference-valued attribute through map. GlobalId and
        /// PredefinedType are reused unchanged, and the public constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var mapId = IfcId.IfcIdCopy(map);
			var ownerHistory_3 = OwnerHistory.IfcIdCopy(map);
			var name_4 = Name.IfcIdCopy(map);
			var description_5 = Description.IfcIdCopy(map);
			var objectType_6 = ObjectType.IfcIdCopy(map);
			var objectPlacement_7 = ObjectPlacement.IfcIdCopy(map);
			var representation_8 = Representation.IfcIdCopy(map);
			var tag_9 = Tag.IfcIdCopy(map);
            new IfcTank(other, mapId,
			GlobalId, ownerHistory_3, name_4, description_5, objectType_6, 
			objectPlacement_7, representation_8, tag_9, 
			PredefinedType);
        }

        /// <summary>
        /// Does nothing if this tank is already mapped. Each reference is spawned into target
        /// first, so the hash and the probe carry target ids.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) { return; }

            var ownerHistory_3 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var name_4 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var description_5 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var objectType_6 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var objectPlacement_7 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var representation_8 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var tag_9 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the guid unless target already resolves it to an id. In that case a fresh guid
            // from target.SpawnGuid is used instead.
            var globalId_3 = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
            var contentHash = ComputeContentHash(
			name_4, 
			description_5, 
			objectType_6, 
			objectPlacement_7, 
			representation_8, 
			tag_9, 
			PredefinedType);
            // The probe is detached, with a null database and IfcId.Null. Candidates returned for
            // it are tried in ascending id order, and the first one DeepEquals accepts is reused.
            // A failed cast gives null, which DeepEquals rejects.
            var existings = target.ExistingIfcId(new IfcTank(null, IfcId.Null,globalId_3, ownerHistory_3, 
			name_4, description_5, objectType_6, 
			objectPlacement_7, representation_8, tag_9, 
			PredefinedType, contentHash));
            if (existings != null)
            {
                foreach (var id in existings.OrderBy(x => x.Id))
                {
                    var existing = target.GetObject(id) as IfcTank;
                    if (DeepEquals(thisAddOns, existing, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            // No match was found, so the tank gets MaxIfcId()+1 in target and is added. The
            // mapping is recorded before the add-ons are spawned, so map already points at the new
            // id while each add-on receives that id as its hook.
            var result = new IfcTank(target, new IfcId(target.MaxIfcId() + 1), globalId_3, ownerHistory_3, 
			name_4, description_5, objectType_6, 
			objectPlacement_7, representation_8, tag_9, 
			PredefinedType, contentHash);
            result.AddToDatabase();
            map.Add(IfcId, result.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns))
            {
                if (addOns != null)
                {
                    var references = addOns.Select(id => Database.GetObject(id)).Where(x => x != null).ToList();
                    foreach (var item in references)
                        item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        
        /// <summary>
        /// Requires a matching guid and owner history, then defers to SameContent for the remaining
        /// attributes. Two tanks that differ only in guid are SameContent but not SameData.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcTank t && 
			GlobalId == t.GlobalId &&
			OwnerHistory == t.OwnerHistory) { return SameContent(t); } 
            return false;
        }

        /// <summary>
        /// Compares each content attribute with the Entry == operator and does not follow
        /// references. DeepEquals, by contrast, goes through Database.DeepEquals.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcTank t && 
			Name == t.Name &&
			Description == t.Description &&
			ObjectType == t.ObjectType &&
			ObjectPlacement == t.ObjectPlacement &&
			Representation == t.Representation &&
			Tag == t.Tag && 
			PredefinedType == t.PredefinedType) { return true; } 
            return false;
        }

        /// <summary>
        /// Adds the six reference entries and then the enum as raw bytes: the Data flag every time,
        /// and the enum value only when Data is DataEntry.Value. A Null type therefore hashes as
        /// one byte and a set type as two. Two Null entries hash the same whatever Value they
        /// carry.
        /// </summary>
        private static uint ComputeContentHash(
			Entry<IfcId> name_3, 
			Entry<IfcId> description_4, 
			Entry<IfcId> objectType_5, 
			Entry<IfcId> objectPlacement_6, 
			Entry<IfcId> representation_7, 
			Entry<IfcId> tag_8, 
			Entry<IfcTankTypeEnum> predefinedType_9)
        {
            var contentHasher = new Crc32();
			contentHasher.Add(name_3);
			contentHasher.Add(description_4);
			contentHasher.Add(objectType_5);
			contentHasher.Add(objectPlacement_6);
			contentHasher.Add(representation_7);
			contentHasher.Add(tag_8);
            contentHasher.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) { contentHasher.Add((byte)predefinedType_9.Value); }
			
            return contentHasher.Inverse;
        }

            
        /// <summary>
        /// Returns no ids, so a tank reports no object that it is an add-on to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Covers the same seven attributes as ComputeContentHash, but hashes references deeply
        /// through the database and appends the add-on set for this id. With no entry for this id,
        /// DeepHashExpressSet receives null.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hasher = new Crc32();
            hasher.AddDeepHash(Database, Name, addOns);
			hasher.AddDeepHash(Database, Description, addOns);
			hasher.AddDeepHash(Database, ObjectType, addOns);
			hasher.AddDeepHash(Database, ObjectPlacement, addOns);
			hasher.AddDeepHash(Database, Representation, addOns);
			hasher.AddDeepHash(Database, Tag, addOns);
            hasher.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { hasher.Add((byte)PredefinedType.Value); }
			
            if (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ifcAddOns)) { hasher.Add(Database.DeepHashExpressSet(ifcAddOns, addOns, true)); }
            else { hasher.Add(Database.DeepHashExpressSet(null, addOns, true)); }
            
            return hasher.Inverse;
        }
	
        /// <summary>
        /// Checks the type, then compares each reference through Database.DeepEquals across both
        /// databases and the predefined type by value. Last, it compares both add-on sets, each
        /// looked up by its tank's own id. GlobalId and OwnerHistory are not compared, which
        /// matches the content hash.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcTank)) { return false; }
            var t = item as IfcTank;
            if (!Database.DeepEquals(Name, thisAddOns, t.Database, t.Name, itemAddOns)) { return false; }
			if (!Database.DeepEquals(Description, thisAddOns, t.Database, t.Description, itemAddOns)) { return false; }
			if (!Database.DeepEquals(ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns)) { return false; }
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, t.Database, t.ObjectPlacement, itemAddOns)) { return false; }
			if (!Database.DeepEquals(Representation, thisAddOns, t.Database, t.Representation, itemAddOns)) { return false; }
			if (!Database.DeepEquals(Tag, thisAddOns, t.Database, t.Tag, itemAddOns)) { return false; }
			if (PredefinedType != t.PredefinedType) { return false; }

            List<IfcId> thisIfcAddOns = null;
            List<IfcId> itemIfcAddOns = null;
            thisAddOns?.TryGetValue(IfcId, out thisIfcAddOns); 
            itemAddOns?.TryGetValue(t.IfcId, out itemIfcAddOns);
            if (!Database.DeepEqualsExpressSet(thisIfcAddOns,thisAddOns, t.Database, itemIfcAddOns,itemAddOns, true)) { return false; }
            return true;
        }
    }
}
