/*
 * Holds an air-terminal product record in an IfcDatabase and builds it in five ways: from parsed
 * file attributes, as a freshly spawned record, as a geometry update, as an id-remapped copy, and
 * as a deduplicating deep copy into another database. ComputeContentHash, SameContent, DeepHash
 * and DeepEquals all cover the same attributes, Name through PredefinedType, and leave out
 * GlobalId and OwnerHistory. Two records that differ only in those two attributes therefore match
 * by content. A deep copy first spawns every referenced record into the target. It then reuses a
 * deep-equal record already there, or adds a new one and spawns this record's add-ons onto it.
 */
namespace NotIfc.Ifc4 {
	using System.Collections.Generic;
	using System.Linq;
	using System;
	using IfcId = NotIfc.IfcId;
	using IfcStr = ImportIO;

	public sealed class IfcAirTerminal : IfcFlowTerminal {
		/// <summary>
		/// Kept as an Entry so that an unset type, DataEntry.Null with IfcAirTerminalTypeEnum.NULL,
		/// stays distinct from a set value.
		/// </summary>
		public readonly Entry<IfcAirTerminalTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcAirTerminal; }

		/// <summary>
		/// The public constructor works out the content hash itself and registers the record
		/// through AddToDatabase. Parsing, Spawn, UpdateWithGeometry and AddCopyTo all go through
		/// it. The private overload takes the hash ready-made and does not register, so
		/// SpawnDeepCopyTo can build an unregistered probe and reuse one hash for the real
		/// instance.
		/// </summary>
		public IfcAirTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) {
			AddToDatabase();
		}

		IfcAirTerminal(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) {
			this.PredefinedType = predefinedType_9;
		}

		public static IfcAirTerminal Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalTypeEnum> predefinedType_9) {
			// A GlobalId the database already holds is rejected with an exception. The new id is
			// one past the current maximum, so a maximum of 41 gives 42.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcAirTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid); }
			return new IfcAirTerminal(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		public static (bool ok, IfcBase value) TryAirTerminalFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data) {
			var ok = true;
			// Attributes are read by position. Index 0 is not read here because the GlobalId
			// arrives already parsed, so OwnerHistory is data[1] and PredefinedType is data[8]. A
			// position past the end of data is parsed as if it held "$". A failed parse is
			// reported, sets ok to false and is replaced by a null entry, so the record is still
			// built and registered even when ok is false.
			var str = 1<data.Count ? data[1]:"$"; if (!IfcStr.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminal "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
			str = 2<data.Count ? data[2]:"$"; if (!IfcStr.TryFromIfcString(str, out Entry<IfcId> name_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminal "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
			str = 3<data.Count ? data[3]:"$"; if (!IfcStr.TryFromIfcString(str, out Entry<IfcId> description_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminal "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
			str = 4<data.Count ? data[4]:"$"; if (!IfcStr.TryFromIfcString(str, out Entry<IfcId> objectType_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminal "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
			str = 5<data.Count ? data[5]:"$"; if (!IfcStr.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminal "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
			str = 6<data.Count ? data[6]:"$"; if (!IfcStr.TryFromIfcString(str, out Entry<IfcId> representation_7)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminal "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str); representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
			str = 7<data.Count ? data[7]:"$"; if (!IfcStr.TryFromIfcString(str, out Entry<IfcId> tag_8)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminal "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+str); tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);}
			// For the enum attribute the fallback value is IfcAirTerminalTypeEnum.NULL, not a null
			// id.
			str = 8<data.Count ? data[8]:"$"; if (!IfcStr.TryFromIfcString(str, out Entry<IfcAirTerminalTypeEnum> predefinedType_9)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAirTerminal "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcAirTerminalTypeEnum> from "+str); predefinedType_9 = new Entry<IfcAirTerminalTypeEnum>(DataEntry.Null, IfcAirTerminalTypeEnum.NULL);}
			return (ok, (IfcBase)new IfcAirTerminal(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		/// <summary>
		/// Writes the STEP line in attribute order. Name, Description, ObjectType and Tag are
		/// written through SelectToIfcString with the database; OwnerHistory, ObjectPlacement and
		/// Representation use plain ToIfcString.
		/// </summary>
		public override string ToString() { return this.IfcId.ToIfcString()+"= IFCAIRTERMINAL("+global::ImportIO.ToIfcString(GlobalId)+","+this.OwnerHistory.ToIfcString()+","+this.Name.SelectToIfcString(Database)+","+this.Description.SelectToIfcString(Database)+","+this.ObjectType.SelectToIfcString(Database)+","+this.ObjectPlacement.ToIfcString()+","+this.Representation.ToIfcString()+","+this.Tag.SelectToIfcString(Database)+","+this.PredefinedType.ToIfcString()+");"; }

		/// <summary>
		/// Builds a new record with the same IfcId and GlobalId, replacing only placement and
		/// representation. A null id becomes a DataEntry.Null entry, and any other id becomes a
		/// Value entry. Because the public constructor is used, the replacement is also passed to
		/// AddToDatabase.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) {
			return new IfcAirTerminal(this.Database, this.IfcId, this.GlobalId, this.OwnerHistory, this.Name, this.Description, this.ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), this.Tag, this.PredefinedType);
		}

		/// <summary>
		/// PredefinedType is an enum value, not a record id, so the base list is returned
		/// unchanged.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Every id, this record's own included, is translated through map, while GlobalId and
			// PredefinedType are carried over as they are. The constructor registers the copy in
			// other.
			var id = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
			var name_3 = this.Name.IfcIdCopy(map);
			var description_4 = this.Description.IfcIdCopy(map);
			var objectType_5 = this.ObjectType.IfcIdCopy(map);
			var objectPlacement_6 = this.ObjectPlacement.IfcIdCopy(map);
			var representation_7 = this.Representation.IfcIdCopy(map);
			var tag_8 = this.Tag.IfcIdCopy(map);
			new IfcAirTerminal(other, id, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			// A record already in map was copied or matched before, so a repeated call does
			// nothing.
			if (!map.ContainsKey(IfcId)) {
				// Referenced records are spawned first so the ids returned are in the target's
				// numbering, which the hash and probe below need.
				var ownerHistory_2 = this.OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = this.Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = this.Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5 = this.ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_6 = this.ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_7 = this.Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = this.Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				
				// If the target already uses this GlobalId, a fresh one from SpawnGuid is used
				// instead.
				var globalId_1 = target.GetIfcIdForGuid(this.GlobalId).HasValue ? target.SpawnGuid() : this.GlobalId;
				var newContentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType);
				// The probe has a null database and a null id and goes through the private
				// constructor, so it is never registered. ExistingIfcId returns candidate ids, or
				// null when there are none.
				var existingIfcIds = target.ExistingIfcId(new IfcAirTerminal(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType, newContentHash));
				if (existingIfcIds != null) {
					// Candidates are tried in ascending id order, so the lowest-numbered
					// deep-equal record wins. A match is recorded in map, and no new record is
					// created.
					foreach(var existingId in existingIfcIds.OrderBy(x => x.Id)) {
						var existing = (IfcAirTerminal)target.GetObject(existingId);
						if(DeepEquals(thisAddOns, existing, targetAddOns, false)) { map.Add(this.IfcId, existingId); return; }
					}
				}
				// With no match, the new record takes the id after the target's maximum and is
				// registered explicitly.
				var newInstance = new IfcAirTerminal(target, new IfcId(target.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType, newContentHash);
				newInstance.AddToDatabase();
				// The map entry is added before the add-ons are spawned, so the mapping already
				// exists while they are copied.
				map.Add(this.IfcId, newInstance.IfcId);
				// Each add-on of the source record is spawned into the target and hooked to the
				// new id. Ids that resolve to no object are skipped.
				if(thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null) foreach(var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
			}
		}

		/// <summary>
		/// Does nothing, which matches AddOnTo returning an empty sequence.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

		/// <summary>
		/// Adds the GlobalId and OwnerHistory checks to those of SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item) { return (item != null && item is IfcAirTerminal item_2 && this.GlobalId == item_2.GlobalId && this.OwnerHistory == item_2.OwnerHistory && this.SameContent(item_2)); }

		/// <summary>
		/// Compares entries with ==, so two references match only when their ids are identical,
		/// unlike DeepEquals, which follows them.
		/// </summary>
		public override bool SameContent(IIfcBase item) { return (item != null && item is IfcAirTerminal item_2 && this.Name == item_2.Name && this.Description == item_2.Description && this.ObjectType == item_2.ObjectType && this.ObjectPlacement == item_2.ObjectPlacement && this.Representation == item_2.Representation && this.Tag == item_2.Tag && this.PredefinedType == item_2.PredefinedType); }

		/// <summary>
		/// Hashes exactly the attributes that SameContent compares.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalTypeEnum> predefinedType_9) {
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			// The enum adds its DataEntry state byte, plus its value byte only when the state is
			// Value. An unset type and a set type thus never feed the same bytes.
			crc.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

		/// <summary>
		/// Mirrors ComputeContentHash but follows each reference through the database with
		/// AddDeepHash. Records in different databases with different ids but equivalent content
		/// can therefore hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			// The add-on set is looked up by this record's own id; with no addOns map or no entry,
			// null is passed on.
			var addOnsList = addOns != null && addOns.TryGetValue(IfcId, out var l) ? l : null;
			crc.Add(Database.DeepHashExpressSet(addOnsList, addOns, true));

			return crc.Inverse;
		}

		/// <summary>
		/// Checks in the same order as DeepHash and returns false at the first difference.
		/// References are compared through each side's own database and the enum directly. Last,
		/// each side's add-on set is looked up by that side's own id and the two sets are compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if(item == null) return false; if(!(item is IfcAirTerminal item_2)) return false;
			if(!Database.DeepEquals(Name, thisAddOns, item_2.Database, item_2.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, item_2.Database, item_2.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectType, thisAddOns, item_2.Database, item_2.ObjectType, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, item_2.Database, item_2.ObjectPlacement, itemAddOns)) return false;
			if(!Database.DeepEquals(Representation, thisAddOns, item_2.Database, item_2.Representation, itemAddOns)) return false;
			if(!Database.DeepEquals(Tag, thisAddOns, item_2.Database, item_2.Tag, itemAddOns)) return false;
			if(PredefinedType != item_2.PredefinedType) return false;
			var thisAddOnsList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var l) ? l : null;
			var itemAddOnsList = itemAddOns != null && itemAddOns.TryGetValue(item_2.IfcId, out var l_2) ? l_2 : null;
			return Database.DeepEqualsExpressSet(thisAddOnsList, thisAddOns, item_2.Database, itemAddOnsList, itemAddOns, true);
		}
	}
}
