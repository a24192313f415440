/*
 * Represents a work calendar entity inside an IfcDatabase. It holds sets of working-time and
 * exception-time references and a predefined type, on top of the inherited control attributes.
 * Instances come from the public constructor, Spawn, STEP attribute parsing, AddCopyTo or
 * SpawnDeepCopyTo. All but the last register through the public constructor, which computes the
 * content hash before registering. ComputeContentHash and SameContent both leave out GlobalId and
 * OwnerHistory, so objects with equal content hash alike. SpawnDeepCopyTo uses that hash and
 * DeepEquals to reuse a matching object already in the target before creating a new one, and
 * ToString writes the entity back as one STEP line.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4

{
	/// <summary>
	/// One (or more) calendars can be allocated to any construction related project. It allows provision for defining different working time patterns for resources and determining valid working times for tasks. (IFC Documentation)
	/// </summary>
	/// <see cref="https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifckernel/lexical/ifcworkcalendar.htm"/>
	/// <seealso cref="IfcControl"/>
	public sealed class IfcWorkCalendar : IfcControl
	{
		/// <range>[1:#]</range>
		public readonly Entry<ReadOnlyCollection<IfcId>> WorkingTimes;
		/// <range>1:#</range>
		public readonly Entry<ReadOnlyCollection<IfcId>> ExceptionTimes;
		/// <range>.TYPICAL.</range>
		public readonly Entry<IfcWorkCalendarTypeEnum> PredefinedType;

		public override IfcClassId ClassId() { return IfcClassId.IfcWorkCalendar; }


		/// <summary>
		/// One (or more) calendars can be allocated to any construction related project. It allows provision for defining different working time patterns for resources and determining valid working times for tasks. (IFC Documentation)
		/// </summary>
		public IfcWorkCalendar(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<ReadOnlyCollection<IfcId>> workingTimes_7, Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8, Entry<IfcWorkCalendarTypeEnum> predefinedType_9)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, predefinedType_9))
		{
			// Only the public constructor registers the object. The private constructor does not,
			// so SpawnDeepCopyTo can build an unregistered probe with a null database and register
			// a real copy only when no match exists.
			AddToDatabase();
		}

		/// <summary>
		/// Takes an already computed content hash and skips registration, so callers that computed
		/// the hash once can reuse it.
		/// </summary>
		private IfcWorkCalendar(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<ReadOnlyCollection<IfcId>> workingTimes_7, Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8, Entry<IfcWorkCalendarTypeEnum> predefinedType_9, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash)
		{
			WorkingTimes = workingTimes_7;
			ExceptionTimes = exceptionTimes_8;
			PredefinedType = predefinedType_9;
		}

		public static new IfcWorkCalendar Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<ReadOnlyCollection<IfcId>> workingTimes_7, Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8, Entry<IfcWorkCalendarTypeEnum> predefinedType_9)
		{
			// A GlobalId may appear only once per database. The new id is one past the current
			// maximum, so with a maximum of 41 the calendar gets 42.
			if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcWorkCalendar.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcWorkCalendar(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, predefinedType_9);
		}

		/// <summary>
		/// Reads attributes by position, starting at data[1] for OwnerHistory. data[0] is not read
		/// here because the GlobalId arrives already parsed. A missing trailing attribute is read
		/// as the STEP unset marker "$". Each parse failure logs an error, puts a Null entry in
		/// that slot and continues. An object is therefore always built and registered through the
		/// public constructor, and success reports whether every attribute parsed.
		/// </summary>
		public static (bool, IfcBase) TryWorkCalendarFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;

			// OwnerHistory = Entry<IfcId>
			string str = 1 < data.Count ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWorkCalendar " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Name = Entry<IfcId>
			str = 2 < data.Count ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(str, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWorkCalendar " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Description = Entry<IfcId>
			str = 3 < data.Count ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(str, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWorkCalendar " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// ObjectType = Entry<IfcId>
			str = 4 < data.Count ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(str, out objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWorkCalendar " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Identification = Entry<IfcId>
			str = 5 < data.Count ? data[5] : "$";
			Entry<IfcId> identification_6;
			if (!ImportIO.TryFromIfcString(str, out identification_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWorkCalendar " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// WorkingTimes = Entry<ReadOnlyCollection<IfcId>>
			str = 6 < data.Count ? data[6] : "$";
			Entry<ReadOnlyCollection<IfcId>> workingTimes_7;
			if (!ImportIO.TryFromIfcString(str, out workingTimes_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWorkCalendar " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				// A failed set parse falls back to the shared empty collection rather than null,
				// so later enumeration of Value stays valid.
				workingTimes_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// ExceptionTimes = Entry<ReadOnlyCollection<IfcId>>
			str = 7 < data.Count ? data[7] : "$";
			Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8;
			if (!ImportIO.TryFromIfcString(str, out exceptionTimes_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWorkCalendar " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + str);
				exceptionTimes_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			// PredefinedType = Entry<IfcWorkCalendarTypeEnum>
			str = 8 < data.Count ? data[8] : "$";
			Entry<IfcWorkCalendarTypeEnum> predefinedType_9;
			if (!ImportIO.TryFromIfcString(str, out predefinedType_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcWorkCalendar " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWorkCalendarTypeEnum> from " + str);
				predefinedType_9 = new Entry<IfcWorkCalendarTypeEnum>(DataEntry.Null, IfcWorkCalendarTypeEnum.NULL);
			}
			return (success, new IfcWorkCalendar(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, predefinedType_9));
		}

		public override string ToString()
		{
			// Name, Description, ObjectType and Identification are written with SelectToIfcString
			// and the owning Database, while the sets and the enum use plain ToIfcString.
			return ImportIO.ToIfcString(IfcId) + "= IFCWORKCALENDAR("
					+ global::ImportIO.ToIfcString(GlobalId) + ","
					+ ImportIO.ToIfcString(OwnerHistory) + ","
					+ ImportIO.SelectToIfcString(Name, Database) + ","
					+ ImportIO.SelectToIfcString(Description, Database) + ","
					+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
					+ ImportIO.SelectToIfcString(Identification, Database) + ","
					+ ImportIO.ToIfcString(WorkingTimes) + ","
					+ ImportIO.ToIfcString(ExceptionTimes) + ","
					+ ImportIO.ToIfcString(PredefinedType) + ");";
		}

		/// <summary>
		/// Yields the inherited references first, then the members of both sets. It skips Null ids,
		/// and a set whose entry is not a Value contributes nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds())
				yield return item;
			if (WorkingTimes.Data == DataEntry.Value && WorkingTimes.Value != null)
				foreach (var item in WorkingTimes.Value.Where(id => !id.IsNull))
					yield return item;
			if (ExceptionTimes.Data == DataEntry.Value && ExceptionTimes.Value != null)
				foreach (var item in ExceptionTimes.Value.Where(id => !id.IsNull))
					yield return item;
		}

		/// <summary>
		/// Every reference, including this object's own id, is translated through map. GlobalId and
		/// PredefinedType are copied unchanged, and the public constructor registers the copy in
		/// other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyId = IfcId.IfcIdCopy(map);
			var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			var description_4 = Description.IfcIdCopy(map);
			var objectType_5 = ObjectType.IfcIdCopy(map);
			var identification_6 = Identification.IfcIdCopy(map);
			var workingTimes_7 = WorkingTimes.IfcIdCopy(map);
			var exceptionTimes_8 = ExceptionTimes.IfcIdCopy(map);
			new IfcWorkCalendar(other, copyId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, PredefinedType);
		}

		/// <summary>
		/// Does nothing when this id is already mapped, which stops repeated or cyclic visits.
		/// Referenced objects are spawned first so their target ids are known before the content
		/// hash is computed. The GlobalId is kept unless the target already uses it, in which case
		/// a new one is spawned.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var identification_6 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var workingTimes_7 = WorkingTimes.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var exceptionTimes_8 = ExceptionTimes.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var globalId_1 = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
				var contentHash = ComputeContentHash(name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, PredefinedType);
				// The probe has a null database and a Null id and is never registered. It serves
				// only to look up target objects whose content hash matches.
				var existing = target.ExistingIfcId(new IfcWorkCalendar(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, PredefinedType, contentHash));
				if (existing != null)
				{
					// Candidates are tried in ascending id order and the first deep-equal one is
					// reused, so the same inputs always map to the same target object.
					foreach (var id in existing.OrderBy(x => x.Id))
					{
						var existingObj = (IfcWorkCalendar)target.GetObject(id);
						if (DeepEquals(thisAddOns, existingObj, targetAddOns, false))
						{
							map.Add(IfcId, id);
							return;
						}
					}
				}
				// When no match is found, a new object is created with the next free id,
				// registered and mapped.
				var spawnedObject = new IfcWorkCalendar(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, workingTimes_7, exceptionTimes_8, PredefinedType, contentHash);
				spawnedObject.AddToDatabase();
				map.Add(IfcId, spawnedObject.IfcId);
				// Add-ons attached to this calendar are spawned after its map entry exists and are
				// hooked to the new id. Ids that resolve to no object in the source database are
				// skipped.
				if (thisAddOns.TryGetValue(IfcId, out var rels))
					if (rels != null)
						foreach (var item in rels.Select(id => Database.GetObject(id)).Where(x => x != null))
							item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawnedObject.IfcId);
			}
		}

		/// <summary>
		/// A calendar hooks onto nothing, matching the empty AddOnTo, so there is nothing to spawn
		/// when it is reached as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			//no souce to add on
		}

		/// <summary>
		/// Adds identity to content: GlobalId and OwnerHistory must both match before SameContent
		/// is checked.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			var obj = item as IfcWorkCalendar;
			if (obj == null) return false;
			if (GlobalId != obj.GlobalId) return false;
			if (OwnerHistory != obj.OwnerHistory) return false;
			return SameContent(obj);
		}

		/// <summary>
		/// Single references and the enum are compared directly. The two sets use the Express-set
		/// comparison, which pairs with AddExpressSet in ComputeContentHash, so objects judged
		/// equal here also hash alike there.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var obj = item as IfcWorkCalendar;
			if (obj == null) return false;
			if (Name != obj.Name) return false;
			if (Description != obj.Description) return false;
			if (ObjectType != obj.ObjectType) return false;
			if (Identification != obj.Identification) return false;
			if (!WorkingTimes.ContentEqualsExpressSet(obj.WorkingTimes)) return false;
			if (!ExceptionTimes.ContentEqualsExpressSet(obj.ExceptionTimes)) return false;
			if (PredefinedType != obj.PredefinedType) return false;
			return true;
		}

		/// <summary>
		/// Covers the same fields as SameContent. For PredefinedType it adds the DataEntry byte
		/// first and the value byte only when Data is Value. An unset entry and a derived entry
		/// therefore hash differently, and a value held without the Value flag is ignored.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<ReadOnlyCollection<IfcId>> workingTimes_7, Entry<ReadOnlyCollection<IfcId>> exceptionTimes_8, Entry<IfcWorkCalendarTypeEnum> predefinedType_9)
		{
			var crc = new Crc32();
			crc.Add(name_3);
			crc.Add(description_4);
			crc.Add(objectType_5);
			crc.Add(identification_6);
			crc.AddExpressSet(workingTimes_7);
			crc.AddExpressSet(exceptionTimes_8);
			crc.Add((byte)predefinedType_9.Data);
			if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Hashes the deep content of referenced objects rather than their ids, so equivalent
		/// calendars in different databases hash the same. The add-ons registered for this id in
		/// addOns are folded in and hashed as add-ons, and a missing list is passed as null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHash(Database, Description, addOns);
			crc.AddDeepHash(Database, ObjectType, addOns);
			crc.AddDeepHash(Database, Identification, addOns);
			crc.AddDeepHashExpressSet(Database, WorkingTimes, addOns);
			crc.AddDeepHashExpressSet(Database, ExceptionTimes, addOns);
			crc.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
			List<IfcId> rels = null;
			if (addOns != null && addOns.TryGetValue(IfcId, out var x)) rels = x;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, rels, addOns, callAsAddOn: true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field by field across the two databases. A side with no add-on list
		/// passes null to the add-on set comparison.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var obj = item as IfcWorkCalendar;
			if (obj == null) return false;
			if (!Database.DeepEquals(Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, obj.Database, obj.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, obj.Database, obj.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(Identification, thisAddOns, obj.Database, obj.Identification, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(WorkingTimes, thisAddOns, obj.Database, obj.WorkingTimes, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(ExceptionTimes, thisAddOns, obj.Database, obj.ExceptionTimes, itemAddOns)) return false;
			if (PredefinedType != obj.PredefinedType) return false;
			List<IfcId> rels1 = null, rels2 = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x1)) rels1 = x1;
			if (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var x2)) rels2 = x2;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, rels1, thisAddOns, obj.Database, rels2, itemAddOns, callAsAddOn: true)) return false;
			return true;
		}
	}
}
