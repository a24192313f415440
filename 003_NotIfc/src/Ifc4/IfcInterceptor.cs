/*
 * Models an IFC4 interceptor entity held in an IfcDatabase, on top of the flow treatment device
 * attributes it inherits. Instances come from three places: the public constructor, Spawn for a
 * fresh id and guid check, or TryInterceptorFromIfcString when parsing a record. ToString writes
 * the entity back as one record line. AddCopyTo and SpawnDeepCopyTo move the entity into another
 * database through an old-to-new id map. SpawnDeepCopyTo reuses an existing target entity when it
 * has the same content, found by content hash and then DeepEquals. SameData, SameContent, DeepHash
 * and DeepEquals give shallow and deep comparisons over the same attributes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcInterceptor : IfcFlowTreatmentDevice
	{
		/// <summary>
		/// The only attribute added to the inherited ones; it is part of the content hash, the deep
		/// hash and both equality checks.
		/// </summary>
		public readonly Entry<IfcInterceptorTypeEnum> PredefinedType;
		

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcInterceptor;
		}
		
		/// <summary>
		/// Computes the content hash from the attributes from name onward (not guid or owner
		/// history), then registers the new object in the database, so every call through this
		/// constructor adds an entity.
		/// </summary>
		public IfcInterceptor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcInterceptorTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register, which lets SpawnDeepCopyTo build a
		/// lookup probe with a null database and decide later whether to add the real copy.
		/// </summary>
		IfcInterceptor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcInterceptorTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
		{
			PredefinedType = predefinedType_9;
		}
		
		/// <summary>
		/// Throws if the guid is already present; otherwise the new id is one past the current
		/// maximum, e.g. a maximum of 41 gives id 42.
		/// </summary>
		public static IfcInterceptor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcInterceptorTypeEnum> predefinedType_9)
		{
			if (db.GetIfcIdForGuid(globalId_1) != null)
			{
				throw new Exception("IfcInterceptor.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcInterceptor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
		}
		
		/// <summary>
		/// Reads attributes from positions 1 to 8 of data; position 0 is not read here because the
		/// guid arrives already parsed. Each failed parse logs an error, substitutes a null entry
		/// and clears success, but the object is still built and registered, so the caller gets
		/// (false, entity) rather than nothing.
		/// </summary>
		public static (bool,IfcBase) TryInterceptorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string temp;
			bool success = true;
			// Missing trailing items are read as "$" and go through the same parser; with five
			// items, positions 5 to 8 all fall back.
			temp = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> temp_ownerHistory_2;
			if (!ImportIO.TryFromIfcString(temp, out temp_ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcInterceptor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				temp_ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> temp_name_3;
			if (!ImportIO.TryFromIfcString(temp, out temp_name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcInterceptor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				temp_name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> temp_description_4;
			if (!ImportIO.TryFromIfcString(temp, out temp_description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcInterceptor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				temp_description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> temp_objectType_5;
			if (!ImportIO.TryFromIfcString(temp, out temp_objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcInterceptor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				temp_objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> temp_objectPlacement_6;
			if (!ImportIO.TryFromIfcString(temp, out temp_objectPlacement_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcInterceptor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				temp_objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 6 < data.Count ? data[6] : "$";
			Entry<IfcId> temp_representation_7;
			if (!ImportIO.TryFromIfcString(temp, out temp_representation_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcInterceptor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				temp_representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 7 < data.Count ? data[7] : "$";
			Entry<IfcId> temp_tag_8;
			if (!ImportIO.TryFromIfcString(temp, out temp_tag_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcInterceptor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + temp);
				temp_tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			temp = 8 < data.Count ? data[8] : "$";
			Entry<IfcInterceptorTypeEnum> temp_predefinedType_9;
			if (!ImportIO.TryFromIfcString(temp, out temp_predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcInterceptor " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcInterceptorTypeEnum> from " + temp);
				temp_predefinedType_9 = new Entry<IfcInterceptorTypeEnum>(DataEntry.Null, IfcInterceptorTypeEnum.NULL);
			}
			return (success, new IfcInterceptor(database, id, globalId_1, temp_ownerHistory_2, temp_name_3, temp_description_4, temp_objectType_5, temp_objectPlacement_6, temp_representation_7, temp_tag_8, temp_predefinedType_9));
		}

		/// <summary>
		/// Emits the id, the entity keyword and nine attributes in declaration order. Name,
		/// Description, ObjectType and Tag go through SelectToIfcString, which also receives the
		/// database; the others are written directly.
		/// </summary>
		public override string ToString()
		{
			return IfcId.ToIfcString() + "= IFCINTERCEPTOR(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}
		
		/// <summary>
		/// Builds a new entity with the same id, guid and other attributes, replacing only
		/// placement and representation. A null id becomes a Null entry and any other id a Value
		/// entry, and the public constructor registers the result.
		/// </summary>
		public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
		{
			return new IfcInterceptor(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
		}
		
		/// <summary>
		/// PredefinedType holds no id, so the base list of referenced ids is already complete.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Maps its own id and every id-valued attribute through map; GlobalId and PredefinedType
		/// are carried over unchanged, and the constructor registers the copy in other.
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
			var tag_8 = Tag.IfcIdCopy(map);
			new IfcInterceptor(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
		}

		/// <summary>
		/// Does nothing if this entity is already mapped, so repeated or cyclic visits copy it
		/// once.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// Referenced entities are spawned first so their target ids are known before this
				// entity's hash and lookup use them.
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// Keeps the guid unless the target already has it, in which case a new guid is
				// spawned to avoid a clash.
				var globalId_1 = target.GetIfcIdForGuid(GlobalId) == null ? GlobalId : target.SpawnGuid();
				var contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
				// The probe has no database and is never registered; it only carries the mapped
				// attributes and hash for ExistingIfcId to find candidates.
				var existingIds = target.ExistingIfcId(new IfcInterceptor(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
				if (existingIds != null)
					foreach (var id in existingIds.OrderBy(x => x.Id))
					{
						var existingA = (IfcInterceptor)target.GetObject(id);
						if (DeepEquals(thisAddOns, existingA, targetAddOns, false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				// No match: the copy gets the next free id in the target and is registered
				// explicitly, since the private constructor does not do so.
				var newA = new IfcInterceptor(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
				newA.AddToDatabase();
				// The map entry is made before the add-ons are spawned, so they are handed the new
				// id as their hook and see this entity as already copied.
				map.Add(IfcId, newA.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
				{
					foreach (var id in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) id.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newA.IfcId);
				}
			}
		}
		
		/// <summary>
		/// Left empty because this entity hooks onto nothing, matching the empty AddOnTo.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Adds the guid and owner history checks to SameContent, so two entities match only if
		/// they agree on all attributes.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is IfcInterceptor objectA && GlobalId == objectA.GlobalId && OwnerHistory == objectA.OwnerHistory)
				return SameContent(objectA);
			return false;
		}
		
		/// <summary>
		/// Compares exactly the attributes that ComputeContentHash covers, leaving out GlobalId and
		/// OwnerHistory.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcInterceptor objectA && Name == objectA.Name && Description == objectA.Description && ObjectType == objectA.ObjectType && ObjectPlacement == objectA.ObjectPlacement && Representation == objectA.Representation && Tag == objectA.Tag && PredefinedType == objectA.PredefinedType)
				return true;
			return false;
		}
		
		/// <summary>
		/// Feeds the six id entries, then the entry kind as a byte, and the enum byte only when the
		/// kind is Value. A Null entry therefore hashes the same whatever enum value it stores.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcInterceptorTypeEnum> predefinedType_9)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(objectPlacement_6);
			crc32.Add(representation_7);
			crc32.Add(tag_8);
			crc32.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value);
			
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		
		/// <summary>
		/// Hashes referenced entities through AddDeepHash instead of by raw id, so equal structures
		/// in databases with different ids can hash alike. The add-ons attached to this id are then
		/// hashed as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, ObjectPlacement, addOns);
			crc32.AddDeepHash(Database, Representation, addOns);
			crc32.AddDeepHash(Database, Tag, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
			// With no add-on map or no entry for this id, null is passed on as the add-on set.
			var addOnEntry = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnEntries)) ? addOnEntries : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnEntry, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Compares referenced attributes deeply across the two objects' own databases,
		/// PredefinedType directly, and finally the add-on sets. GlobalId and OwnerHistory are not
		/// compared, so a copy with a new guid can still match.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcInterceptor entityA))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, entityA.Database, entityA.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, entityA.Database, entityA.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, entityA.Database, entityA.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, entityA.Database, entityA.ObjectPlacement, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, entityA.Database, entityA.Representation, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, entityA.Database, entityA.Tag, itemAddOns))
				return false;
			if (PredefinedType != entityA.PredefinedType)
				return false;
			List<IfcId> thisAddOnEntry = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisAddOnEntries)) ? thisAddOnEntries : null;
			List<IfcId> itemAddOnEntry = (itemAddOns != null && itemAddOns.TryGetValue(entityA.IfcId, out List<IfcId> itemAddOnEntries)) ? itemAddOnEntries : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnEntry, thisAddOns, entityA.Database, itemAddOnEntry, itemAddOns, true))
				return false;
			return true;
		}
	}
}
