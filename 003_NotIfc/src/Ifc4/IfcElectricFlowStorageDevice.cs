/*
 * Represents one IFC4 electric flow storage device record and moves it between text, databases and
 * comparisons. An instance is built by parsing a record's fields, by Spawn under the next free id,
 * or by copying from another database. Its content hash is computed once at construction from
 * every field except GlobalId and OwnerHistory, and SameContent compares that same set. Deep
 * copying first copies the referenced records, then reuses an existing equal record in the target
 * or creates a new one and its add-ons. The map shared across these calls records which source id
 * became which target id.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcElectricFlowStorageDevice : IfcFlowStorageDevice
	{
		/// <summary>
		/// Enum field stored with its null/value flag; unlike the reference fields it is copied
		/// unchanged between databases because it holds no id.
		/// </summary>
		public readonly Entry<IfcElectricFlowStorageDeviceTypeEnum> PredefinedType;
		public override IfcClassId ClassId() { return IfcClassId.IfcElectricFlowStorageDevice; }
		/// <summary>
		/// Computes the content hash from the fields and then registers the new object in the
		/// database; every caller of this constructor therefore adds the object to a database.
		/// </summary>
		public IfcElectricFlowStorageDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { this.AddToDatabase(); }
		
		/// <summary>
		/// Does not register the object, so it can build an unregistered probe (database null) or
		/// an object that is registered later by an explicit AddToDatabase call.
		/// </summary>
		private  IfcElectricFlowStorageDevice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			this.PredefinedType = predefinedType_9;
		}
		
		/// <summary>
		/// Throws instead of creating a second record with a GUID the database already maps to an
		/// id. The new id is one above the current maximum, e.g. a maximum of 41 yields id 42.
		/// </summary>
		public static IfcElectricFlowStorageDevice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcElectricFlowStorageDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcElectricFlowStorageDevice(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// Reads attributes from positions 1 to 8 of data, with position 0 left to the caller, who
		/// supplies the GUID. A missing trailing position reads as "$", so a list of 5 items gives
		/// "$" for positions 5 to 8. A field that fails to parse is logged, replaced by a null
		/// entry and sets ok to false, but parsing goes on and the object is still built and
		/// registered.
		/// </summary>
		public static (bool, IfcBase) TryElectricFlowStorageDeviceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string str_1 = "$";
			bool ok = true;
			str_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str_1, out  Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_1);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str_1 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str_1, out  Entry<IfcId> name_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_1);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str_1 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str_1, out  Entry<IfcId> description_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_1);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str_1 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str_1, out  Entry<IfcId> objectType_5))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_1);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str_1 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(str_1, out  Entry<IfcId> objectPlacement_6))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_1);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str_1 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(str_1, out  Entry<IfcId> representation_7))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_1);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str_1 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str_1, out  Entry<IfcId> tag_8))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_1);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			str_1 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(str_1, out  Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcElectricFlowStorageDevice " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcElectricFlowStorageDeviceTypeEnum> from " + str_1);
				predefinedType_9 = new Entry<IfcElectricFlowStorageDeviceTypeEnum>(DataEntry.Null, IfcElectricFlowStorageDeviceTypeEnum.NULL);
			}
			// Built through the registering constructor even when ok is false, so a partly parsed
			// record still enters the database.
			return (ok, new IfcElectricFlowStorageDevice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}
		/// <summary>
		/// Writes the attributes in the same order they are parsed. Name, Description, ObjectType
		/// and Tag go through SelectToIfcString with the database, while the other references are
		/// written as plain ids.
		/// </summary>
		public override string ToString() { return this.IfcId.ToIfcString() + "= IFCELECTRICFLOWSTORAGEDEVICE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");"; }
		
		
		/// <summary>
		/// Returns a new object under the same id and GUID with only placement and representation
		/// replaced. A null id becomes a null entry rather than a value entry.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId) { return new IfcElectricFlowStorageDevice(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>((objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value), objectPlacementId), new Entry<IfcId>((representationId.IsNull ? DataEntry.Null : DataEntry.Value), representationId), Tag, PredefinedType); }
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		/// <summary>
		/// Each id is rewritten through map and the copy registers itself in the other database.
		/// GlobalId and PredefinedType are carried over unchanged.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId_0 = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> entry_268 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> entry_269 = Name.IfcIdCopy(map);
			Entry<IfcId> entry_270 = Description.IfcIdCopy(map);
			Entry<IfcId> entry_271 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> entry_272 = ObjectPlacement.IfcIdCopy(map);
			Entry<IfcId> entry_273 = Representation.IfcIdCopy(map);
			Entry<IfcId> entry_274 = Tag.IfcIdCopy(map);
			new IfcElectricFlowStorageDevice(other, ifcId_0, GlobalId, entry_268, entry_269, entry_270, entry_271, entry_272, entry_273, entry_274, PredefinedType);
		}
		/// <summary>
		/// Does nothing if this id is already in map, which keeps the object from being copied
		/// twice when several paths reach it.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced records are spawned first so their target ids exist before the
				// content hash and the equality search use them.
				Entry<IfcId> entry = OwnerHistory.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> entry1 = Name.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> entry2 = Description.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> entry3 = ObjectType.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> entry4 = ObjectPlacement.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> entry5 = Representation.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> entry6 = Tag.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
				// If the GUID is already taken in the target, the copy gets a fresh GUID so that
				// GUIDs stay unique there.
				QGuid qGuid = (target.GetIfcIdForGuid(this.GlobalId) != null ? target.SpawnGuid() : this.GlobalId);
				uint num = IfcElectricFlowStorageDevice.ComputeContentHash(entry1, entry2, entry3, entry4, entry5, entry6, this.PredefinedType);
				// An unregistered probe with a null database, used only to ask the target which
				// ids already hold the same content.
				IEnumerable<IfcId> ifcIds = target.ExistingIfcId(new IfcElectricFlowStorageDevice(null, IfcId.Null, qGuid, entry, entry1, entry2, entry3, entry4, entry5, entry6, PredefinedType, num));
				if (ifcIds != null)
				{
					// Candidates are tried in ascending id order, so when several match, the
					// lowest id is reused.
					foreach (IfcId source in from x in ifcIds
											 orderby x.Id
											 select x)
					{
						// Compares this source object, with its add-ons, deeply against the target
						// candidate; a match maps to the existing record and creates nothing,
						// add-ons included.
						if (DeepEquals(thisAddOns, (IfcElectricFlowStorageDevice)target.GetObject(source), targetAddOns, false))
						{
							map.Add(this.IfcId, source);
							return;
						}
					}
				}
				{
					// No equal record exists, so a new one is created with the next free id and
					// then registered explicitly, because the private constructor does not
					// register it.
					var device = new IfcElectricFlowStorageDevice(target, new IfcId(target.MaxIfcId() + 1), qGuid, entry, entry1, entry2, entry3, entry4, entry5, entry6, PredefinedType, num);
					device.AddToDatabase();
					map.Add(this.IfcId, device.IfcId);

					// Add-ons are spawned only after this object is mapped, and they hook onto the
					// new target id; source ids that resolve to no object are skipped.
					if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> ids) && ids is not null)
					{
						foreach (var addon in ids.Select(id => Database.GetObject(id)).Where(x => x is not null))
						{
							addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, device.IfcId);
						}
					}
				}
			}
		}
		/// <summary>
		/// Left empty because this type is not an add-on of another record; AddOnTo likewise
		/// returns nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) {}
		/// <summary>
		/// Adds GlobalId and OwnerHistory to the content comparison.
		/// </summary>
		public override  bool SameData(IIfcBase item) { return item is IfcElectricFlowStorageDevice x && GlobalId == x.GlobalId && OwnerHistory == x.OwnerHistory && SameContent(x); }
		public override bool SameContent(IIfcBase item) { return item is IfcElectricFlowStorageDevice x && Name == x.Name && Description == x.Description && ObjectType == x.ObjectType && ObjectPlacement == x.ObjectPlacement && Representation == x.Representation && Tag == x.Tag && PredefinedType == x.PredefinedType; }
		/// <summary>
		/// Takes the same fields that SameContent compares, leaving out GlobalId and OwnerHistory,
		/// so records that differ only in those hash alike.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricFlowStorageDeviceTypeEnum> predefinedType_9)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, objectPlacement_6);
			ImportIO.Add(crc, representation_7);
			ImportIO.Add(crc, tag_8);
			// The flag byte is always hashed but the enum byte only when a value is present, so a
			// null entry and a value entry hash differently.
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike the content hash, referenced entries are hashed by the content they lead to
		/// through Database rather than by raw id, so equal structures in different databases can
		/// hash alike.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);


			// With no add-on table, or no entry for this id, a null list is passed and hashed as
			// an empty set.
			List<IfcId> l = addOns is not null && addOns.TryGetValue(this.IfcId, out List<IfcId> l_) ? l_ : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, l, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Checks fields in declaration order and returns at the first mismatch. Reference fields
		/// are resolved in each object's own database. GlobalId and OwnerHistory are not compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null)
				return false;
			IfcElectricFlowStorageDevice i = item as IfcElectricFlowStorageDevice;
			if (i is null)
				return false;

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, i.Database, i.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, i.Database, i.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, i.Database, i.Representation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, i.Database, i.Tag, itemAddOns))
				return false;
			if (PredefinedType != i.PredefinedType)
				return false;

			// Add-on lists are looked up by each object's own id in its own table; a missing table
			// or entry counts as an empty set.
			List<IfcId> l1 = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> l1_) ? l1_ : null;
			List<IfcId> l2 = itemAddOns is not null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> l2_) ? l2_ : null;

			return SharedDeepComparison.DeepEqualsExpressSet(Database, l1, thisAddOns, i.Database, l2, itemAddOns, true);
		}
	}
}
