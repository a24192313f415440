/*
 * Models an air terminal box entity in an IFC4-style database: building it, parsing it from
 * attribute strings, writing it back as a STEP-style line, and copying or comparing it across
 * databases. Both constructors take a CRC content hash of every attribute except GlobalId and
 * OwnerHistory; only the public one registers the object with its database. Spawn and
 * SpawnDeepCopyTo allocate ids as MaxIfcId()+1. SpawnDeepCopyTo copies referenced entities into
 * the target first, then either reuses a deep-equal entity already there or adds a new one,
 * recording the old-to-new id in the shared map. SameData and SameContent compare stored entries
 * directly, while DeepHash and DeepEquals follow references and add-ons through the database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using NotIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcAirTerminalBox : IfcFlowController
	{
		public override IfcClassId ClassId() { return IfcClassId.IfcAirTerminalBox; }
		/// <summary>
		/// Holds a data flag and a value; the hash uses the value only when the flag is
		/// DataEntry.Value, so an unset type and a set one hash differently.
		/// </summary>
		public readonly Entry<IfcAirTerminalBoxTypeEnum> PredefinedType;

		/// <summary>
		/// Every object built through this constructor is registered via AddToDatabase, including
		/// those made by parsing, UpdateWithGeometry and AddCopyTo.
		/// </summary>
		public IfcAirTerminalBox(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }
		/// <summary>
		/// Takes a precomputed hash and does not register the object, so SpawnDeepCopyTo can build
		/// an unregistered probe for lookup and add the final copy itself.
		/// </summary>
		IfcAirTerminalBox(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { PredefinedType = predefinedType_9; }
	
		public static new IfcAirTerminalBox Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9)
		{
			// A duplicate guid throws before any id is allocated, so the database is left
			// unchanged.
			if(db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcAirTerminalBox.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id follows the current maximum; with MaxIfcId() at 41 the box gets id 42.
			return new IfcAirTerminalBox(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		/// <summary>
		/// Index 0 of data is skipped because the guid arrives already parsed; indices 1 to 8 fill
		/// the remaining attributes in declaration order. A field that fails to parse logs an
		/// error, clears success and falls back to a null entry, and parsing goes on so every bad
		/// field is reported.
		/// </summary>
		public static (bool success, IfcBase b) TryAirTerminalBoxFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			Entry<IfcId> ownerHistory_2;
			{
				// Missing trailing fields read as "$", the STEP unset marker; with three items in
				// data, fields 3 to 8 all become "$".
				var s = data.Count > 1 ? data[1] : "$";
				if(!ImportIO.TryFromIfcString(s, out ownerHistory_2))
				{
					success = false;
					Messages.Handle(Messages.Type.Error, "IfcAirTerminalBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
					ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> name_3;
			{
				var s = data.Count > 2 ? data[2] : "$";
				if(!ImportIO.TryFromIfcString(s, out name_3))
				{
					success = false;
					Messages.Handle(Messages.Type.Error, "IfcAirTerminalBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
					name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> description_4;
			{
				var s = data.Count > 3 ? data[3] : "$";
				if(!ImportIO.TryFromIfcString(s, out description_4))
				{
					success = false;
					Messages.Handle(Messages.Type.Error, "IfcAirTerminalBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
					description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> objectType_5;
			{
				var s = data.Count > 4 ? data[4] : "$";
				if(!ImportIO.TryFromIfcString(s, out objectType_5))
				{
					success = false;
					Messages.Handle(Messages.Type.Error, "IfcAirTerminalBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
					objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> objectPlacement_6;
			{
				var s = data.Count > 5 ? data[5] : "$";
				if(!ImportIO.TryFromIfcString(s, out objectPlacement_6))
				{
					success = false;
					Messages.Handle(Messages.Type.Error, "IfcAirTerminalBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
					objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> representation_7;
			{
				var s = data.Count > 6 ? data[6] : "$";
				if(!ImportIO.TryFromIfcString(s, out representation_7))
				{
					success = false;
					Messages.Handle(Messages.Type.Error, "IfcAirTerminalBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
					representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcId> tag_8;
			{
				var s = data.Count > 7 ? data[7] : "$";
				if(!ImportIO.TryFromIfcString(s, out tag_8))
				{
					success = false;
					Messages.Handle(Messages.Type.Error, "IfcAirTerminalBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
					tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
				}
			}
			Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9;
			{
				var s = data.Count > 8 ? data[8] : "$";
				if(!ImportIO.TryFromIfcString(s, out predefinedType_9))
				{
					success = false;
					Messages.Handle(Messages.Type.Error, "IfcAirTerminalBox " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcAirTerminalBoxTypeEnum> from " + s);
					// The enum fallback uses the NULL member rather than IfcId.Null, matching the
					// field's type.
					predefinedType_9 = new Entry<IfcAirTerminalBoxTypeEnum>(DataEntry.Null, IfcAirTerminalBoxTypeEnum.NULL);
				}
			}
			// The object is built and registered even when success is false, so the caller must
			// check the flag.
			return (success, new IfcAirTerminalBox(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		/// <summary>
		/// Attributes are written in the same order parsing reads them; Name, Description,
		/// ObjectType and Tag go through SelectToIfcString with the database, and the rest are
		/// written directly.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCAIRTERMINALBOX(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");"; } 
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) 
		{ 
			// Returns a new instance with the same id and attributes but the given placement and
			// representation; a null id becomes a Null-flagged entry. The current object itself is
			// not changed.
			return new IfcAirTerminalBox(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}
		/// <summary>
		/// Adds no references beyond those the base class reports.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
		{ 
				// Every reference is remapped through map; PredefinedType holds no ids and is
				// copied as is, and GlobalId is reused without checking the target for it.
				var newIfcId = IfcId.IfcIdCopy(map); 
				var OwnerHistory_map = OwnerHistory.IfcIdCopy(map);
				var Name_map = Name.IfcIdCopy(map);
				var Description_map = Description.IfcIdCopy(map);
				var ObjectType_map = ObjectType.IfcIdCopy(map);
				var ObjectPlacement_map = ObjectPlacement.IfcIdCopy(map);
				var Representation_map = Representation.IfcIdCopy(map);
				var Tag_map = Tag.IfcIdCopy(map);
				var newItem = new IfcAirTerminalBox(other, newIfcId, GlobalId, OwnerHistory_map, Name_map, Description_map, ObjectType_map, ObjectPlacement_map, Representation_map, Tag_map, PredefinedType); 
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) 
		{ 
			// An id already in map was copied earlier, so it is skipped; this also stops repeated
			// visits through shared references.
			if(!map.ContainsKey(IfcId)) 
			{ 
				// References are spawned first so their target ids are known before the hash and
				// the lookup.
				var OwnerHistory_map = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var Name_map = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var Description_map = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var ObjectType_map = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var ObjectPlacement_map = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var Representation_map = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var Tag_map = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// The original guid is kept unless the target already uses it, in which case a
				// fresh one is spawned.
				var newGlobalId = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
				var newContentHash = ComputeContentHash(Name_map, Description_map, ObjectType_map, ObjectPlacement_map, Representation_map, Tag_map, PredefinedType);
				// The probe has a null database and a null id and is never registered; it only
				// serves to find candidates with matching content.
				var existing = target.ExistingIfcId(new IfcAirTerminalBox(null, IfcId.Null, newGlobalId, OwnerHistory_map, Name_map, Description_map, ObjectType_map, ObjectPlacement_map, Representation_map, Tag_map, PredefinedType, newContentHash));
				if(existing != null)
				foreach(var e in existing.OrderBy(x => x.Id))
				{
					var eb = (IfcAirTerminalBox)target.GetObject(e);
						if(DeepEquals(thisAddOns, eb, targetAddOns , false))
						{
							// Reusing a match returns early, so this object's add-ons are not
							// spawned again.
							map.Add(IfcId, e);
							return;
						}
				}
				var newItem = new IfcAirTerminalBox(target, new IfcId(target.MaxIfcId() + 1), newGlobalId, OwnerHistory_map, Name_map, Description_map, ObjectType_map, ObjectPlacement_map, Representation_map, Tag_map, PredefinedType, newContentHash);
				// Registration is explicit because the private constructor does not do it.
				newItem.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so add-ons that point back
				// at this box find its new id.
				map.Add(IfcId, newItem.IfcId);
				// Only add-ons that resolve to existing objects in the source database are
				// spawned, each hooked onto the new box.
				if(thisAddOns.TryGetValue(IfcId, out var al) && al != null)
				foreach(var a in al.Select(id => Database.GetObject(id)).Where(x => x != null))
				{
					a.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
				}
			} 
		} 
		/// <summary>
		/// Left empty because this entity hangs on nothing, consistent with AddOnTo returning no
		/// ids.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) 
		{ 
		}
		public override bool SameData(IIfcBase item)
		{
			// SameData also requires equal GlobalId and OwnerHistory, then defers the remaining
			// attributes to SameContent.
			if(item == null) return false;
			if(!(item is IfcAirTerminalBox t)) return false;
			if(GlobalId != t.GlobalId) return false;
			if(OwnerHistory != t.OwnerHistory) return false;
			return SameContent(t);
		}
		/// <summary>
		/// Same except for ids pointing differently, e.g. useful during comparions of two databases.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			// Entries are compared as stored, ids included, so references to equal content under
			// different ids count as different here.
			if(item == null) return false;
			if(!(item is IfcAirTerminalBox t)) return false;
			if(Name != t.Name) return false;
			if(Description != t.Description) return false;
			if(ObjectType != t.ObjectType) return false;
			if(ObjectPlacement != t.ObjectPlacement) return false;
			if(Representation != t.Representation) return false;
			if(Tag != t.Tag) return false;
			if(PredefinedType != t.PredefinedType) return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAirTerminalBoxTypeEnum> predefinedType_9)
		{
			// The order of the Add calls is part of the hash, so reordering them changes every
			// stored content hash.
			var crc = new Obtevia.Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			// The flag byte is always added and the value byte only when set, so an unset type
			// differs from any set type.
			crc.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value)
			crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}
		/// <summary>
		/// This entity attaches to no other entity.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Unlike ComputeContentHash, each reference is hashed through the database by the content
		/// it points to, so equal structures in different databases hash alike; GlobalId and
		/// OwnerHistory are left out.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) 
		{ 
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, ObjectPlacement, addOns);
			crc.AddDeepHash(Database, Representation, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
			crc.Add((byte)PredefinedType.Value);
			// With no add-on map, or no entry for this id, null is passed as the add-on set.
			var addOnsToThis = addOns != null && addOns.TryGetValue(IfcId, out var c) ? c : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, true));
			return crc.Inverse; 
		} 
		/// <summary>
		/// Each referenced attribute is compared through both databases and the first mismatch
		/// returns false; the enum is compared directly, and the add-on sets of the two objects are
		/// compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) 
		{ 
			if(item == null) return false;
			if(!(item is IfcAirTerminalBox x)) return false;
			if(!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
			if(!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
			if(!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
			if(!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
			if(!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
			if(PredefinedType != x.PredefinedType) return false;
			var addOnsTo = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var ato) ? ato : null;
			var itemAddOnsTo = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var iao) ? iao : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsTo, thisAddOns, x.Database, itemAddOnsTo, itemAddOns, true);
		} 
	}
}
