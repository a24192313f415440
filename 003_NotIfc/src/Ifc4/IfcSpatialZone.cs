/*
 * Represents a spatial zone entity held in an IfcDatabase, with a predefined type on top of the
 * spatial element attributes. The public constructor computes a content hash from the content
 * fields and registers the object, while the private one only stores fields and is used for
 * unregistered probes and for registration that is done later. Spawn creates new zones,
 * TrySpatialZoneFromIfcString rebuilds one from parsed attribute strings, and ToString writes it
 * back in the same attribute order. AddCopyTo and SpawnDeepCopyTo move a zone into another
 * database through a shared old-to-new IfcId map, and the deep-copy path reuses an existing
 * deep-equal target object instead of duplicating it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;

// ReSharper disable once CheckNamespace

#pragma warning disable 1591 // ignore not commented public methods

namespace NotIfc.Ifc4
{
	public sealed class IfcSpatialZone : NotIfc.Ifc4.IfcSpatialElement
	{
		/// <summary>
		/// Besides the enum value, the entry carries a DataEntry flag (Null or Value), so a missing
		/// type is kept apart from any enum member.
		/// </summary>
		public readonly Entry<NotIfc.Ifc4.IfcSpatialZoneTypeEnum> PredefinedType; 

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSpatialZone;
		}

		/// <summary>
		/// Hashes only the seven content attributes, leaving out GlobalId and OwnerHistory, and
		/// then registers the finished object, so every call adds an object to the database.
		/// </summary>
		public IfcSpatialZone(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5, Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7, Entry<NotIfc.IfcId> longName_8, Entry<NotIfc.Ifc4.IfcSpatialZoneTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9, ComputeContentHash
				(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9)
			)
		{
			// Runs only after the base and private constructors have set every field, including
			// PredefinedType, so the database sees a complete object.
			AddToDatabase();
		}

		/// <summary>
		/// Neither computes a hash nor registers anything, so callers must supply a hash that
		/// matches the fields and call AddToDatabase themselves if the object is to be stored.
		/// </summary>
		private IfcSpatialZone(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5, Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7, Entry<NotIfc.IfcId> longName_8, Entry<NotIfc.Ifc4.IfcSpatialZoneTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}

		/// <summary>
		/// The new id is one past the current maximum, so with a maximum of 41 the zone gets 42.
		/// </summary>
		public static IfcSpatialZone Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5, Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7, Entry<NotIfc.IfcId> longName_8, Entry<NotIfc.Ifc4.IfcSpatialZoneTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcSpatialZone.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcSpatialZone(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9
			);
		}

		/// <summary>
		/// Slot i of data holds attribute i, and slot 0 is never read because the GlobalId arrives
		/// already parsed. An instance is returned and registered even when some attributes fail to
		/// parse; the flag only reports whether all of them succeeded.
		/// </summary>
		public static (bool Success, IfcBase instance) TrySpatialZoneFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string str;
			var success = true;
			// Trailing attributes missing from a short list are read as "$", so with five entries,
			// slots 5 to 8 all become "$".
			str = 1 < data.Count ? data[1] : "$";
			Entry<NotIfc.IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcSpatialZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				// The error is logged and a null reference is used, so parsing goes on with the
				// remaining attributes instead of stopping.
				ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			Entry<NotIfc.IfcId> name_3;
			if (!ImportIO.TryFromIfcString(str, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcSpatialZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			Entry<NotIfc.IfcId> description_4;
			if (!ImportIO.TryFromIfcString(str, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcSpatialZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			Entry<NotIfc.IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(str, out objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcSpatialZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			Entry<NotIfc.IfcId> objectPlacement_6;
			if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcSpatialZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectPlacement_6 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 6 < data.Count ? data[6] : "$";
			Entry<NotIfc.IfcId> representation_7;
			if (!ImportIO.TryFromIfcString(str, out representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcSpatialZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				representation_7 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 7 < data.Count ? data[7] : "$";
			Entry<NotIfc.IfcId> longName_8;
			if (!ImportIO.TryFromIfcString(str, out longName_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcSpatialZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				longName_8 = new Entry<NotIfc.IfcId>(DataEntry.Null, IfcId.Null);
			}
			str = 8 < data.Count ? data[8] : "$";
			Entry<NotIfc.Ifc4.IfcSpatialZoneTypeEnum> predefinedType_9;
			if (!ImportIO.TryFromIfcString(str, out predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcSpatialZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSpatialZoneTypeEnum> from " + str);
				// The enum fallback uses the NULL member together with the Null flag.
				predefinedType_9 = new Entry<NotIfc.Ifc4.IfcSpatialZoneTypeEnum>(DataEntry.Null, IfcSpatialZoneTypeEnum.NULL);
			}
			return (success, new IfcSpatialZone(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, predefinedType_9)
			);
		}

		public override string ToString()
		{
			// Writes the attributes in the same order the parser reads them. Name, Description,
			// ObjectType and LongName are written with SelectToIfcString and the database, while
			// the other references are written directly.
			return ImportIO.ToIfcString(IfcId) + "= IFCSPATIALZONE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(LongName, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Add new object copy from current with changed Representation and ObjectPlacement
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			// Keeps IfcId and GlobalId and replaces only placement and representation. A null id
			// gives a Null-flagged entry. Because the public constructor runs, the hash is
			// recomputed and the new object is registered under the same IfcId.
			return new IfcSpatialZone(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), LongName, PredefinedType);
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// PredefinedType is an enum, not a reference, so no ids are added beyond the base
			// ones.
			return base.ReferencedIfcIds();
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every reference, including the zone's own id, is translated through the map, so the
			// entities it points to must already have map entries.
			var newIfcId = IfcId.IfcIdCopy(map);
			var newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var newName_3 = Name.IfcIdCopy(map);
			var newDescription_4 = Description.IfcIdCopy(map);
			var newObjectType_5 = ObjectType.IfcIdCopy(map);
			var newObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
			var newRepresentation_7 = Representation.IfcIdCopy(map);
			var newLongName_8 = LongName.IfcIdCopy(map);
			// The enum has no id to translate, so it is copied as is, and GlobalId is kept
			// unchanged.
			var newPredefinedType_9 = PredefinedType;
			new IfcSpatialZone(other, newIfcId, GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newLongName_8, newPredefinedType_9
			);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A zone that is already mapped has been copied or matched before, so repeated calls
			// do nothing.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced entities are spawned first so their target ids exist before the
				// content hash and the deep-equality match are computed.
				var newOwnerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newDescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newObjectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newObjectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newRepresentation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var newLongName_8 = LongName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// If the target already uses this GlobalId, a fresh one is generated so GUIDs in
				// the target stay unique.
				var newGuid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				var newContentHash = ComputeContentHash
				(newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newLongName_8, PredefinedType);
				// The probe has no database and a null id and is built with the private
				// constructor, so looking up candidates by content adds nothing to the target.
				var candidates = target.ExistingIfcId
				(new IfcSpatialZone(null, IfcId.Null, newGuid, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newLongName_8, PredefinedType, newContentHash));
				if (candidates != null)
				{
					// Candidates are tried in ascending id order, so when several match, the
					// lowest id is reused every time.
					foreach (var candidate in from x in candidates orderby x.Id select x)
					{
						if (!DeepEquals(thisAddOns, (IfcSpatialZone) target.GetObject(candidate), targetAddOns, false))
						{
							continue;
						}
						// A deep-equal existing object is reused: only the mapping is recorded,
						// and none of this zone's add-ons are copied.
						map.Add(IfcId, candidate);
						return;
					}
				}
				// The precomputed hash is passed on so the new object is not hashed a second time.
				var spatialZone = new IfcSpatialZone(target, new IfcId(target.MaxIfcId() + 1), newGuid, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newObjectPlacement_6, newRepresentation_7, newLongName_8, PredefinedType, newContentHash
				);
				spatialZone.AddToDatabase();
				// The zone is registered and mapped before its add-ons are spawned, and each
				// add-on receives the new zone id as its hook.
				map.Add(IfcId, spatialZone.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var itemsToCopy))
				{
					if (itemsToCopy != null)
					{
						// Add-on ids that no longer resolve to an object are skipped.
						foreach (var item in itemsToCopy.Select(id => Database.GetObject(id)).Where(x => x != null))
						{
							item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spatialZone.IfcId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Does nothing for spatial zones, which matches AddOnTo returning no hooks.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			if (item is IfcSpatialZone element)
			{
				// Identity and owner history are checked first, and the remaining attributes are
				// left to SameContent.
				return GlobalId == element.GlobalId && OwnerHistory == element.OwnerHistory && SameContent(element);
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcSpatialZone element)
			{
				// Compares exactly the fields that ComputeContentHash covers, so equal content
				// always produces equal hashes.
				return Name == element.Name && Description == element.Description && ObjectType == element.ObjectType && ObjectPlacement == element.ObjectPlacement && Representation == element.Representation && LongName == element.LongName && PredefinedType == element.PredefinedType;
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcSpatialZoneTypeEnum> predefinedType_9)
		{
			var hash = new Crc32();
			hash.Add(name_3);
			hash.Add(description_4);
			hash.Add(objectType_5);
			hash.Add(objectPlacement_6);
			hash.Add(representation_7);
			hash.Add(longName_8);
			// The flag byte is always hashed, but the enum byte only when a value is present, so
			// all Null entries hash alike whatever enum value they hold.
			hash.Add((byte) predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value)
			{
				hash.Add((byte) predefinedType_9.Value);
			}
			// Returns the finished CRC32 through Inverse, the same way DeepHash does.
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows each reference into the database instead of hashing raw ids, so matching
		/// structures in different databases can hash alike. GlobalId and OwnerHistory are left
		/// out, and the add-on set attached to this zone is included.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, ObjectPlacement, addOns);
			hash.AddDeepHash(Database, Representation, addOns);
			hash.AddDeepHash(Database, LongName, addOns);
			hash.Add((byte) PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				hash.Add((byte) PredefinedType.Value);
			}
			// A null dictionary or a missing entry gives a null list, which is passed on to
			// DeepHashExpressSet as is.
			var itemsToPatch = addOns != null && addOns.TryGetValue(IfcId, out var list) ? list : null;
			hash.Add(Database.DeepHashExpressSet(itemsToPatch, addOns, true));
			return hash.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			// Fields are compared one by one, and the first difference returns false at once.
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcSpatialZone itemInstance))
			{
				return false;
			}
			// Each reference is resolved in its own database, this zone's and the other item's, so
			// ids can differ as long as the referenced structures match.
			if (!Database.DeepEquals(Name, thisAddOns, itemInstance.Database, itemInstance.Name, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, itemInstance.Database, itemInstance.Description, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ObjectType, thisAddOns, itemInstance.Database, itemInstance.ObjectType, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ObjectPlacement, thisAddOns, itemInstance.Database, itemInstance.ObjectPlacement, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Representation, thisAddOns, itemInstance.Database, itemInstance.Representation, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(LongName, thisAddOns, itemInstance.Database, itemInstance.LongName, itemAddOns))
			{
				return false;
			}
			if (PredefinedType != itemInstance.PredefinedType)
			{
				return false;
			}
			// After all fields match, the add-on sets attached to each zone are compared as sets;
			// a missing entry is passed on as null.
			var itemsToPatch = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var list) ? list : null;
			var itemItemsToPatch = itemAddOns != null && itemAddOns.TryGetValue(itemInstance.IfcId, out var itemList) ? itemList : null;
			return Database.DeepEqualsExpressSet(itemsToPatch, thisAddOns, itemInstance.Database, itemItemsToPatch, itemAddOns, true);
		}
	}
}
