/*
 * Represents a pump product in an IFC database. It holds the product attributes inherited from its
 * base plus one predefined-type enum entry. It can be created, parsed from a list of attribute
 * strings, written back as a STEP-style line, given new geometry, copied to another database, and
 * compared shallowly or deeply. Each construction computes a CRC32 content hash over every
 * attribute except the global id and owner history. The public constructor also calls
 * AddToDatabase; the private one does not. Deep copying uses that hash to find candidates in the
 * target, reuses the first deep-equal one, and records each source-to-target id pair in a shared
 * map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {

	public sealed class IfcPump : IfcFlowMovingDevice {
		/// <summary>
		/// The one attribute beyond the base class; it is an enum entry, not an id, so copying
		/// passes it through unchanged while hashing and equality still include it.
		/// </summary>
		public readonly Entry<IfcPumpTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcPump; 
		}
		
		/// <summary>
		/// Computes the content hash from the given attributes and then calls AddToDatabase, so
		/// Spawn, parsing, UpdateWithGeometry and AddCopyTo all place their result in the database
		/// they are given.
		/// </summary>
		public IfcPump(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPumpTypeEnum> predefinedType_9) 
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and skips AddToDatabase; SpawnDeepCopyTo uses it for a
		/// lookup-only object with a null database and for a copy it registers itself.
		/// </summary>
		private IfcPump(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPumpTypeEnum> predefinedType_9, uint contentHash) 
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		public static IfcPump Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcPumpTypeEnum> predefinedType_9)
		{

			// A global id already present in the database is rejected with an exception rather
			// than reused.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcPump.Spawn : database already contains guid " + globalId_1.IfcGuid);

			// The new id is one above the current maximum, e.g. a maximum of 120 gives 121.
			return new IfcPump(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}

		/// <summary>
		/// data is indexed by attribute position; data[0] is never read because the global id
		/// arrives as its own argument, so parsing starts at index 1.
		/// </summary>
		public static (bool successful, IfcBase item) TryPumpFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// A failed attribute clears this flag but parsing continues, so every bad attribute is
			// reported and an object is still built.
			var success = true;

			/* Entry<IfcId> ownerHistory_2 */ Entry<IfcId> ownerHistory_2;
			// Positions past the end of data are parsed as "$", so a short list still yields an
			// object, with the missing trailing attributes parsed from "$".
			var part_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(part_1, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + part_1);
				// Falls back to a null entry so construction below can proceed with the remaining
				// valid attributes.
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			/* Entry<IfcId> name_3 */ Entry<IfcId> name_3;
			var part_2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(part_2, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + part_2);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			/* Entry<IfcId> description_4 */ Entry<IfcId> description_4;
			var part_3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(part_3, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + part_3);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			/* Entry<IfcId> objectType_5 */ Entry<IfcId> objectType_5;
			var part_4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(part_4, out objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + part_4);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			/* Entry<IfcId> objectPlacement_6 */ Entry<IfcId> objectPlacement_6;
			var part_5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(part_5, out objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + part_5);
				objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			/* Entry<IfcId> representation_7 */ Entry<IfcId> representation_7;
			var part_6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(part_6, out representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + part_6);
				representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			/* Entry<IfcId> tag_8 */ Entry<IfcId> tag_8;
			var part_7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(part_7, out tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + part_7);
				tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			/* Entry<IfcPumpTypeEnum> predefinedType_9 */ Entry<IfcPumpTypeEnum> predefinedType_9;
			var part_8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(part_8, out predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcPump " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcPumpTypeEnum> from " + part_8);
				// The enum fallback uses IfcPumpTypeEnum.NULL together with the null data state.
				predefinedType_9 =  new Entry<IfcPumpTypeEnum>(DataEntry.Null, IfcPumpTypeEnum.NULL);
			}

			// The public constructor runs even when success is false, so a partly parsed pump is
			// still added to the database.
			return (success, new IfcPump(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Attributes are written in the same positional order the parser reads them; Name,
			// Description, ObjectType and Tag go through SelectToIfcString with the database,
			// while the rest format themselves.
			return IfcId.ToIfcString() + "= IFCPUMP("
				+ GlobalId.ToIfcString() + ","
				+ OwnerHistory.ToIfcString() + ","
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(Description, Database) + ","
				+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
				+ ObjectPlacement.ToIfcString() + ","
				+ Representation.ToIfcString() + ","
				+ ImportIO.SelectToIfcString(Tag, Database) + ","
				+ PredefinedType.ToIfcString() + ");";
		}

		/// <summary>
		/// Returns a new pump with the same IfcId and all other attributes kept; a null id for
		/// placement or representation becomes an entry in the null data state rather than a value.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcPump(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, 
				new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), 
				new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId),
				Tag, PredefinedType);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType holds no id, so nothing is added to the base class's references.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id-valued attribute, including this object's own id, is translated through
			// map; GlobalId and PredefinedType are carried over unchanged.
			var copyId = IfcId.IfcIdCopy(map);
			var copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
			var copyName = Name.IfcIdCopy(map);
			var copyDescription = Description.IfcIdCopy(map);
			var copyObjectType = ObjectType.IfcIdCopy(map);
			var copyObjectPlacement = ObjectPlacement.IfcIdCopy(map);
			var copyRepresentation = Representation.IfcIdCopy(map);
			var copyTag = Tag.IfcIdCopy(map);
			var copyPredefinedType = PredefinedType;

			new IfcPump(other, copyId, GlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, copyPredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object already in map is skipped, so a referenced object shared by several
			// sources is copied at most once.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first so their target ids are known before the
				// hash and lookup below.
				var copyOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var copyName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var copyDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var copyObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var copyObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var copyRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var copyTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// A fresh guid is drawn only when the target already uses this one.
				var copyGlobalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

				// The hash is taken over the translated references so it matches pumps already
				// stored in the target.
				var copyContentHash = ComputeContentHash(copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType);

				// Create tempObject to find existing objects with the same content and check deep-equal status
				var tempObject = new IfcPump(null, IfcId.Null, copyGlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType, copyContentHash);
				// A null result means the target has no pump with this content hash.
				var existingIds = target.ExistingIfcId(tempObject);
				if (existingIds != null)
				{
					// examine potential equal objects and map "this" to the first deep-equal one
					foreach (var existingId in existingIds.OrderBy(x=>x.Id))
					{
						var existingObject = (IfcPump)target.GetObject(existingId);
						// A matching content hash alone is not enough; the candidate must also be
						// deep-equal, add-ons included.
						if (this.DeepEquals(thisAddOns, existingObject, targetAddOns, false))
						{
							// On reuse the method returns at once, so this object's add-ons are
							// not spawned on this path.
							map.Add(IfcId, existingId);
							return;
						}
					}
					// none of the existing objects were deep-equal, the copy must be placed with a unique ifcid to the database
				}

				// Uses the private constructor with the precomputed hash, so AddToDatabase is
				// called explicitly on the next line.
				var copy = new IfcPump(target, new IfcId(target.MaxIfcId() + 1), copyGlobalId, copyOwnerHistory, copyName, copyDescription, copyObjectType, copyObjectPlacement, copyRepresentation, copyTag, PredefinedType, copyContentHash);
				copy.AddToDatabase();
				map.Add(IfcId, copy.IfcId);

				// Add-ons are spawned only after map holds this object's copy, and each is hooked
				// onto copy.IfcId.
				if (thisAddOns.TryGetValue(IfcId, out var addons) && addons != null)
					foreach (var it in addons.Select(id=>Database.GetObject(id)).Where(x => x != null))
						it.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
			}
		}

		/// <summary>
		/// Does nothing; AddOnTo below also returns no ids for a pump.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			// Requires matching GlobalId and OwnerHistory, then defers to SameContent for the
			// other attributes.
			if(item is IfcPump that)
			{
				if( this.GlobalId == that.GlobalId && this.OwnerHistory == that.OwnerHistory)
				return SameContent(that);
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if(item is IfcPump that)
			{

				// Compares entries with ==, so references match only when they hold the same ids;
				// DeepEquals instead compares what they point to.
				if(this.Name == that.Name && this.Description == that.Description && this.ObjectType == that.ObjectType && this.ObjectPlacement == that.ObjectPlacement && this.Representation == that.Representation && this.Tag == that.Tag && this.PredefinedType == that.PredefinedType)
				return true;
			}
			return false;
		}

		private static uint ComputeContentHash(
			Entry<IfcId> name_3,
			Entry<IfcId> description_4,
			Entry<IfcId> objectType_5,
			Entry<IfcId> objectPlacement_6,
			Entry<IfcId> representation_7,
			Entry<IfcId> tag_8,
			Entry<IfcPumpTypeEnum> predefinedType_9)
		{
			// Each entry goes in whole; for the enum, the data-state byte is always added but the
			// value only in the Value state, so two null entries hash alike whatever value they
			// hold.
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(objectPlacement_6);
			crc.Add(representation_7);
			crc.Add(tag_8);
			crc.Add((byte)predefinedType_9.Data);
			if(predefinedType_9.Data == DataEntry.Value)
				crc.Add((byte)predefinedType_9.Value);
			// The same scheme is repeated in DeepHash below with references followed instead of
			// ids.
			return crc.Inverse;
		}

		// deep comparison support
		public override IEnumerable<IfcId> AddOnTo()
		{
			// A pump is never an add-on of another object.
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// References are hashed through Database by content, so equal pumps in different
			// databases with different ids can hash alike.
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			crc32.AddDeepHash(Database, Representation, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if(PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)PredefinedType.Value);

			// Hash AddOns
			List<IfcId> thisAddOns = null;
			// The add-ons listed for this object, or null when addOns is null or has no entry for
			// it.
			thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out thisAddOns) ? thisAddOns : null;
			crc32.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));

			return crc32.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Attributes are checked in a fixed order and the first mismatch returns false.
			if (item == null) return false;
			if (!(item is IfcPump that)) return false;
			
			if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, that.Database, that.ObjectPlacement, itemAddOns)) return false;
			if (!Database.DeepEquals(Representation, thisAddOns, that.Database, that.Representation, itemAddOns)) return false;
			if (!Database.DeepEquals(Tag, thisAddOns, that.Database, that.Tag, itemAddOns)) return false;
			// The enum entry has no references, so it is compared directly.
			if (PredefinedType != that.PredefinedType) return false;

			// Compare AddOns
			List<IfcId> thisA = null, thatA = null;
			thisA = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisA) ? thisA : null;
			thatA = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out thatA) ? thatA : null;
			// Add-on sets are compared last, each looked up by its own object's id in its own
			// dictionary.
			return Database.DeepEqualsExpressSet(thisA, thisAddOns, that.Database, thatA, itemAddOns, true);
		}

	}
} // Ifc4
