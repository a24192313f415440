/*
 * Represents one solar device type entity inside an IfcDatabase: the fields its base type carries
 * plus a predefined type enum. Objects come from parsing a file's attribute strings, from Spawn,
 * from AddCopyTo, or from SpawnDeepCopyTo into another database. Every path ends in the private
 * constructor, which receives a content hash built from all fields except global id and owner
 * history. SameContent, ComputeContentHash, DeepHash and DeepEquals walk the same fields in the
 * same order, so they must be kept in step when a field changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcSolarDeviceType : IfcEnergyConversionDeviceType
	{
		/// <summary>
		/// The only field added here; set once in the private constructor, compared directly in
		/// SameContent and DeepEquals, and hashed as its state byte followed by its value byte only
		/// when it holds a value.
		/// </summary>
		public readonly Entry<IfcSolarDeviceTypeEnum> PredefinedType;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSolarDeviceType;
		}

		/// <summary>
		/// Computes the content hash from the eight content fields, chains to the private
		/// constructor, then registers the object, so every object built through here (parse,
		/// Spawn, AddCopyTo) ends up in its database.
		/// </summary>
		public IfcSolarDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSolarDeviceTypeEnum> predefinedType_10)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
		{
			// Runs after the private constructor has set PredefinedType, so the object is complete
			// when the database sees it.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object, which lets SpawnDeepCopyTo
		/// build an unregistered probe and register a real copy only when no match exists.
		/// </summary>
		private IfcSolarDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSolarDeviceTypeEnum> predefinedType_10, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
		{
			PredefinedType = predefinedType_10;
		}

		/// <summary>
		/// Creates a new object with the next free id: if MaxIfcId() is 41, the new object gets 42.
		/// </summary>
		public static IfcSolarDeviceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSolarDeviceTypeEnum> predefinedType_10)
		{
			// A value here means the guid is already in use; throwing keeps one object per guid in
			// the database.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcSolarDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			return new IfcSolarDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
		}

		/// <summary>
		/// Reads data positions 1 to 9 as owner history through predefined type; position 0 is not
		/// read, the global id arrives as globalId_1. A position missing from a short list is read
		/// as "$". Each field that fails to parse is logged, clears the flag and gets a null entry,
		/// so an object is still built and registered even when result is false.
		/// </summary>
		public static (bool result, IfcBase item) TrySolarDeviceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool flag = true;
			// With data.Count of 1, the test 1 >= 1 is true and s becomes "$", handled exactly
			// like an explicit null attribute.
			string s = ((1 >= data.Count) ? "$" : data[1]);
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> result))
			{
				flag = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				result = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = ((2 >= data.Count) ? "$" : data[2]);
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> result2))
			{
				flag = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				result2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = ((3 >= data.Count) ? "$" : data[3]);
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> result3))
			{
				flag = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				result3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = ((4 >= data.Count) ? "$" : data[4]);
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> result4))
			{
				flag = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				result4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = ((5 >= data.Count) ? "$" : data[5]);
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> result5))
			{
				flag = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				// Collection fields fall back to the shared empty id collection rather than a null
				// reference.
				result5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = ((6 >= data.Count) ? "$" : data[6]);
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> result6))
			{
				flag = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				result6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = ((7 >= data.Count) ? "$" : data[7]);
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> result7))
			{
				flag = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				result7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = ((8 >= data.Count) ? "$" : data[8]);
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> result8))
			{
				flag = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				result8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			s = ((9 >= data.Count) ? "$" : data[9]);
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcSolarDeviceTypeEnum> result9))
			{
				flag = false;
				Messages.Handle(Messages.Type.Error, "IfcSolarDeviceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSolarDeviceTypeEnum> from " + s);
				// The enum falls back to its NULL member, paired with a null entry state.
				result9 = new Entry<IfcSolarDeviceTypeEnum>(DataEntry.Null, IfcSolarDeviceTypeEnum.NULL);
			}
			// The item is always non-null; callers must check result to know whether every field
			// parsed.
			return (result: flag, item: new IfcSolarDeviceType(database, id, globalId_1, result, result2, result3, result4, result5, result6, result7, result8, result9));
		}

		/// <summary>
		/// Writes the entity as one line: id, "= IFCSOLARDEVICETYPE(", then the ten attributes in
		/// file order. Name, Description, ApplicableOccurrence, Tag and ElementType are formatted
		/// with the database passed along; the other attributes are formatted on their own.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSOLARDEVICETYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Adds no ids of its own, since PredefinedType is an enum, not a reference.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return base.ReferencedIfcIds();
		}

		/// <summary>
		/// Maps this object's id and each reference through map, keeps the guid and enum unchanged,
		/// and builds the copy in other; the public constructor registers it there.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId = IfcId.IfcIdCopy(map);
			Entry<IfcId> ownerHistory_ = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> name_ = Name.IfcIdCopy(map);
			Entry<IfcId> description_ = Description.IfcIdCopy(map);
			Entry<IfcId> applicableOccurrence_ = ApplicableOccurrence.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> hasPropertySets_ = HasPropertySets.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> representationMaps_ = RepresentationMaps.IfcIdCopy(map);
			Entry<IfcId> tag_ = Tag.IfcIdCopy(map);
			Entry<IfcId> elementType_ = ElementType.IfcIdCopy(map);
			new IfcSolarDeviceType(other, ifcId, GlobalId, ownerHistory_, name_, description_, applicableOccurrence_, hasPropertySets_, representationMaps_, tag_, elementType_, PredefinedType);
		}

		/// <summary>
		/// map links source ids to target ids. References are spawned first so the copy points at
		/// target ids. The method then either reuses an equal object already in target or creates
		/// and registers a new one and copies its add-ons.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Already copied, for example when several objects share this one; returning avoids a
			// second copy.
			if (map.ContainsKey(IfcId))
			{
				return;
			}
			Entry<IfcId> vOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> vName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> vDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> vApplicableOccurrence = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> vHasPropertySets = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> vRepresentationMaps = RepresentationMaps.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> vTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> vElementType = ElementType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// If target already uses this guid, a fresh one is drawn so no two objects in target
			// share it.
			QGuid globalId_ = (target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId);
			uint num = ComputeContentHash(vName, vDescription, vApplicableOccurrence, vHasPropertySets, vRepresentationMaps, vTag, vElementType, PredefinedType);
			// The probe has no database and a null id and is never registered; it only serves as
			// the lookup key, carrying the hash and the fields.
			IEnumerable<IfcId> other = target.ExistingIfcId(new IfcSolarDeviceType(null, NotIfc.IfcId.Null, globalId_, vOwnerHistory, vName, vDescription, vApplicableOccurrence, vHasPropertySets, vRepresentationMaps, vTag, vElementType, PredefinedType, num));
			if (other != null)
			{
				// Sorting by id makes the choice deterministic: when several candidates are
				// deep-equal, the one with the lowest id is reused.
				foreach (IfcId item in from x in other
					orderby x.Id
					select x)
				{
					IfcSolarDeviceType ifcSolarDeviceType = (IfcSolarDeviceType)target.GetObject(item);
					// Candidates match only if referenced data and add-ons are deep-equal, not
					// just the content hash.
					if (DeepEquals(thisAddOns, ifcSolarDeviceType, targetAddOns, false))
					{
						map.Add(IfcId, item);
						return;
					}
				}
			}
			IfcSolarDeviceType ifcSolarDeviceType2 = new IfcSolarDeviceType(target, new IfcId(target.MaxIfcId() + 1), globalId_, vOwnerHistory, vName, vDescription, vApplicableOccurrence, vHasPropertySets, vRepresentationMaps, vTag, vElementType, PredefinedType, num);
			// Registration is explicit here because the private constructor does not register the
			// object.
			ifcSolarDeviceType2.AddToDatabase();
			// Recorded before add-ons are copied, so any re-entry for this id hits the early
			// return instead of creating a second copy.
			map.Add(IfcId, ifcSolarDeviceType2.IfcId);
			// Add-ons listed under this id are spawned onto the new object; ids that resolve to no
			// object are skipped.
			if (thisAddOns.TryGetValue(IfcId, out var value) && value != null)
			{
				foreach (IfcBase item2 in from x in from id in value
					select Database.GetObject(id)
					where x != null
					select x)
				{
					item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcSolarDeviceType2.IfcId);
				}
			}
		}

		/// <summary>
		/// Does nothing, which is consistent with AddOnTo returning no hook ids for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Like SameContent but also requires equal global id and owner history; null or another
		/// type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				IfcSolarDeviceType ifcSolarDeviceType = item as IfcSolarDeviceType;
				if (ifcSolarDeviceType != null && GlobalId == ifcSolarDeviceType.GlobalId && OwnerHistory == ifcSolarDeviceType.OwnerHistory)
				{
					return SameContent(ifcSolarDeviceType);
				}
			}
			return false;
		}

		/// <summary>
		/// Compares every content field but not global id or owner history, which is the same set
		/// that goes into ComputeContentHash. HasPropertySets uses the express-set comparison and
		/// RepresentationMaps the plain one, matching how the hash adds each.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				IfcSolarDeviceType ifcSolarDeviceType = item as IfcSolarDeviceType;
				if (ifcSolarDeviceType != null && Name == ifcSolarDeviceType.Name && Description == ifcSolarDeviceType.Description && ApplicableOccurrence == ifcSolarDeviceType.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(ifcSolarDeviceType.HasPropertySets) && RepresentationMaps.ContentEquals(ifcSolarDeviceType.RepresentationMaps) && Tag == ifcSolarDeviceType.Tag && ElementType == ifcSolarDeviceType.ElementType)
				{
					return PredefinedType == ifcSolarDeviceType.PredefinedType;
				}
			}
			return false;
		}

		/// <summary>
		/// Feeds the fields into a CRC32 in a fixed order and returns crc.Inverse. Reordering these
		/// steps changes every hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcSolarDeviceTypeEnum> predefinedType_10)
		{
			Crc32 crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(applicableOccurrence_5);
			crc.AddExpressSet(hasPropertySets_6);
			crc.Add(representationMaps_7);
			crc.Add(tag_8);
			crc.Add(elementType_9);
			// Adding the state byte before the value makes an entry with no value hash differently
			// from one holding a value.
			crc.Add((byte)predefinedType_10.Data);
			if (predefinedType_10.Data == DataEntry.Value)
			{
				crc.Add((byte)predefinedType_10.Value);
			}
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes referenced fields through the database rather than by id, then appends a set hash
		/// of this object's add-ons, computed with callAsAddOn true.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
			crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
			crc.AddDeepHash(Database, RepresentationMaps, addOns);
			crc.AddDeepHash(Database, Tag, addOns);
			crc.AddDeepHash(Database, ElementType, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
			{
				crc.Add((byte)PredefinedType.Value);
			}
			List<IfcId> value = null;
			// A null dictionary or an id with no entry gives a null list, which is passed on as
			// is.
			List<IfcId> value2 = ((addOns != null) ? (addOns.TryGetValue(IfcId, out value) ? value : null) : null);
			crc.Add(Database.DeepHashExpressSet(value2, addOns, callAsAddOn: true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares the same fields in the same order as DeepHash and stops at the first mismatch.
		/// Each side's add-ons are then looked up under its own id, because ids differ between the
		/// two databases.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcSolarDeviceType ifcSolarDeviceType))
			{
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, ifcSolarDeviceType.Database, ifcSolarDeviceType.Name, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Description, thisAddOns, ifcSolarDeviceType.Database, ifcSolarDeviceType.Description, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, ifcSolarDeviceType.Database, ifcSolarDeviceType.ApplicableOccurrence, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, ifcSolarDeviceType.Database, ifcSolarDeviceType.HasPropertySets, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(RepresentationMaps, thisAddOns, ifcSolarDeviceType.Database, ifcSolarDeviceType.RepresentationMaps, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(Tag, thisAddOns, ifcSolarDeviceType.Database, ifcSolarDeviceType.Tag, itemAddOns))
			{
				return false;
			}
			if (!Database.DeepEquals(ElementType, thisAddOns, ifcSolarDeviceType.Database, ifcSolarDeviceType.ElementType, itemAddOns))
			{
				return false;
			}
			// The enum is compared directly, state and value together through the Entry equality.
			if (PredefinedType != ifcSolarDeviceType.PredefinedType)
			{
				return false;
			}
			List<IfcId> value = null;
			List<IfcId> thisAddOns2 = ((thisAddOns != null) ? (thisAddOns.TryGetValue(IfcId, out value) ? value : null) : null);
			List<IfcId> value2 = null;
			List<IfcId> itemAddOns2 = ((itemAddOns != null) ? (itemAddOns.TryGetValue(ifcSolarDeviceType.IfcId, out value2) ? value2 : null) : null);
			// Add-on lists are compared as sets, each side resolved in its own database.
			return Database.DeepEqualsExpressSet(thisAddOns2, thisAddOns, ifcSolarDeviceType.Database, itemAddOns2, itemAddOns, callAsAddOn: true);
		}
	}
}
