/*
 * Holds a performance history entity: the guid and owner history inherited from IfcControl, name,
 * description, object type and identification references, a life cycle phase reference and a
 * predefined-type enum. It is created by parsing, by Spawn, by a copy that remaps ids through a
 * map, or by a deep copy that may reuse a matching entity in the target. The content hash and
 * SameContent cover everything except GlobalId and OwnerHistory, so entities differing only in
 * those count as the same content; SameData adds those two. DeepHash and DeepEquals also compare
 * referenced entities and registered add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

// generated

namespace NotIfc.Ifc4
{
	/// <summary>
	/// ENTITY IfcPerformanceHistory;
	/// IfcControl.IfcPerformanceHistory
	///	  GlobalId, OwnerHistory, Name, Description, ObjectType, Identification, LifeCyclePhase, PredefinedType
	/// </summary>
	public sealed class IfcPerformanceHistory : IfcControl
	{
		/// <summary>
		/// LifeCyclePhase is an optional entity reference like the inherited ones; PredefinedType
		/// holds an enum value with its DataEntry state and never refers to another entity.
		/// </summary>
		public readonly Entry<IfcId> LifeCyclePhase;
		public readonly Entry<IfcPerformanceHistoryTypeEnum> PredefinedType;

		public override IfcClassId ClassId() => IfcClassId.IfcPerformanceHistory;
		/// <summary>
		/// Registers itself via AddToDatabase; the content hash is built from the six content
		/// attributes only, leaving out the guid and owner history.
		/// </summary>
		public IfcPerformanceHistory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> lifeCyclePhase_7, Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8) :
			this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, predefinedType_8, ComputeContentHash(name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, predefinedType_8))
		{ AddToDatabase(); }
		/// <summary>
		/// Passes the guid, owner history and four inherited references to the base constructor and
		/// does not register, which lets SpawnDeepCopyTo build an unregistered probe.
		/// </summary>
		private IfcPerformanceHistory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> lifeCyclePhase_7, Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8, uint contentHash) :
			base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash)
		{
			LifeCyclePhase = lifeCyclePhase_7;
			PredefinedType = predefinedType_8;
		}
		public static IfcPerformanceHistory Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> lifeCyclePhase_7, Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8)
		{
			// A guid already present in db makes Spawn throw rather than return that entity; no
			// ExistingIfcId lookup is done here.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcPerformanceHistory.Spawn : database already contains guid " + globalId_1.IfcGuid);
			// The new id is one above the database's current maximum, e.g. 18 when MaxIfcId
			// returns 17.
			return new IfcPerformanceHistory(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, predefinedType_8);
		}
		public static (bool success, IfcBase ifcBase) TryPerformanceHistoryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Index 0 is not read because the guid is passed in as globalId_1; positions past the
			// end of data read as "$".
			string s10 = 1 < data.Count ? data[1] : "$";
			bool success = true;
			// A failed parse logs a warning, substitutes a null entry and clears success, but
			// parsing carries on so one bad attribute does not stop the rest.
			if (!ImportIO.TryFromIfcString(s10, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcPerformanceHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s10);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s10 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s10, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcPerformanceHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s10);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s10 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s10, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcPerformanceHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s10);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s10 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(s10, out Entry<IfcId> objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcPerformanceHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s10);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s10 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s10, out Entry<IfcId> identification_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcPerformanceHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s10);
				identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s10 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(s10, out Entry<IfcId> lifeCyclePhase_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcPerformanceHistory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s10);
				lifeCyclePhase_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s10 = 7 < data.Count ? data[7] : "$";
			// The enum falls back to a null entry holding IfcPerformanceHistoryTypeEnum.NULL.
			if (!ImportIO.TryFromIfcString(s10, out Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcPerformanceHistory " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcPerformanceHistoryTypeEnum> from " + s10);
				predefinedType_8 = new Entry<IfcPerformanceHistoryTypeEnum>(DataEntry.Null, IfcPerformanceHistoryTypeEnum.NULL);
			}
			// The entity is constructed and registered even when success is false.
			return (success, new IfcPerformanceHistory(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, predefinedType_8));
		}
		//Convert object to Ifc-string data.
		public override string ToString()
		{
			// The five id-based content attributes go through SelectToIfcString with the database,
			// while the guid, owner history and enum use ToIfcString.
			return this.IfcId.ToIfcString() + "= IFCPERFORMANCEHISTORY(" 
				+ global::ImportIO.ToIfcString(GlobalId)+","
				+ ImportIO.ToIfcString(OwnerHistory)+","
				+ ImportIO.SelectToIfcString(Name,Database)+","
				+ ImportIO.SelectToIfcString(Description,Database)+","
				+ ImportIO.SelectToIfcString(ObjectType,Database)+","
				+ ImportIO.SelectToIfcString(Identification,Database)+","
				+ ImportIO.SelectToIfcString(LifeCyclePhase,Database)+","
				+ ImportIO.ToIfcString(PredefinedType)
				+ ");";
		}

		/// <summary>
		/// Sequence for recursive database destroy operation.
		/// </summary>
		/// <returns>All other entities that are immediately referenced by this instance. This information is stored in the database's entity nodes.</returns>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Inherited references come first, then LifeCyclePhase when it holds a non-null id;
			// PredefinedType is a value and is never yielded.
			foreach (var a in base.ReferencedIfcIds()) yield return a;
			if (LifeCyclePhase.Data == DataEntry.Value && !LifeCyclePhase.Value.IsNull) yield return LifeCyclePhase.Value;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Only ids are remapped through map; GlobalId and PredefinedType are copied as they
			// are, so the copy in other keeps the same guid.
			IfcId otherId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
			Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
			Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
			Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
			Entry<IfcId> identification_6 = ImportExtensions.IfcIdCopy(Identification, map);
			Entry<IfcId> lifeCyclePhase_7 = ImportExtensions.IfcIdCopy(LifeCyclePhase, map);
			new IfcPerformanceHistory(other, otherId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, PredefinedType);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// All references are spawned into target before hashing so the hash and probe use
				// target ids; OwnerHistory is spawned too although neither the hash nor DeepEquals
				// looks at it.
				Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> objectType_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> identification_6 = ImportExtensions.IfcIdSpawn(Identification, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> lifeCyclePhase_7 = ImportExtensions.IfcIdSpawn(LifeCyclePhase, Database, thisAddOns, target, targetAddOns, map);
				// The source guid is kept unless target already holds it, in which case a fresh
				// guid is spawned so the new entity does not collide.
				QGuid guid = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, PredefinedType);
				// The probe carries the chosen guid, but its hash depends on content only, so
				// candidates with another guid can still be reported.
				var q = target.ExistingIfcId(new IfcPerformanceHistory(null, IfcId.Null, guid, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, PredefinedType, contentHash));
				if (q != null)
				{
					// Candidates are tried in ascending id order; the first deep-equal one,
					// add-ons included, is mapped and nothing new is created. Since DeepEquals
					// ignores GlobalId and OwnerHistory, the reused entity may differ in both.
					foreach (var qq in q.OrderBy(x => x.Id))
					{
						var t = (IfcPerformanceHistory)target.GetObject(qq);
						if (DeepEquals(thisAddOns, t, targetAddOns, false))
						{
							map.Add(IfcId, qq);
							return;
						}
					}
				}
				// With no match, a new entity gets the next free id and the guid chosen above, and
				// is registered explicitly because the private constructor does not do so.
				var qi = new IfcPerformanceHistory(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, PredefinedType, contentHash);
				qi.AddToDatabase();
				map.Add(IfcId, qi.IfcId);
				// Add-ons of the source entity are spawned only for a new entity, each attached to
				// its new id via SpawnAddOnTo.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds) && addOnIds != null)
				{
					foreach (var addOnOfs in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOnOfs.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, qi.IfcId);
				}
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Bool function to compare with another instance.
		/// </summary>
		/// <param name="item">Object to compare with.</param>
		/// <returns>If all data elements are same.</returns>
		public override bool SameData(IIfcBase item)
		{
			// Adds the guid and owner history to the content comparison done by SameContent.
			return
				item is IfcPerformanceHistory item_Ifc &&
				GlobalId == item_Ifc.GlobalId &&
				OwnerHistory == item_Ifc.OwnerHistory &&
				SameContent(item_Ifc);
		}
		
		/// <summary>
		/// Bool function to compare data content equality with another instance..
		/// </summary>
		/// <param name="item">Object to compare with.</param>
		/// <returns>If all content elements are equal (non-recursive).</returns>
		public override bool SameContent(IIfcBase item)
		{
			// Entries are compared by ==, covering both state and value; referenced entities are
			// not followed.
			return
				item is IfcPerformanceHistory item_Ifc &&
				Name == item_Ifc.Name &&
				Description == item_Ifc.Description &&
				ObjectType == item_Ifc.ObjectType &&
				Identification == item_Ifc.Identification &&
				LifeCyclePhase == item_Ifc.LifeCyclePhase &&
				PredefinedType == item_Ifc.PredefinedType;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> lifeCyclePhase_7, Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, name_3);
			ImportIO.Add(crc, description_4);
			ImportIO.Add(crc, objectType_5);
			ImportIO.Add(crc, identification_6);
			ImportIO.Add(crc, lifeCyclePhase_7);
			// The enum adds its state byte, and its value byte only when the state is
			// DataEntry.Value; so a DataEntry.Null entry hashes the same whatever enum value it
			// stores.
			crc.Add((byte)predefinedType_8.Data); if (predefinedType_8.Data == DataEntry.Value) { crc.Add((byte)predefinedType_8.Value); };
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();
			// Referenced content is hashed through the database rather than by id, the enum as in
			// ComputeContentHash, and the add-on set of this id last; GlobalId and OwnerHistory
			// are left out.
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, LifeCyclePhase, addOns);
			crc32.Add((byte)PredefinedType.Data); if (PredefinedType.Data == DataEntry.Value) { crc32.Add((byte)PredefinedType.Value); };
			List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var thisAddOnsTemp)) ? thisAddOnsTemp : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcPerformanceHistory item_Ifc)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item_Ifc.Database, item_Ifc.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item_Ifc.Database, item_Ifc.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item_Ifc.Database, item_Ifc.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, item_Ifc.Database, item_Ifc.Identification, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, LifeCyclePhase, thisAddOns, item_Ifc.Database, item_Ifc.LifeCyclePhase, itemAddOns))
				return false;
			// PredefinedType is a plain value, so it is compared directly instead of through
			// ImportDeepComparison.
			if (PredefinedType != item_Ifc.PredefinedType)
				return false;
			// Each side's add-on list is looked up under its own id and becomes null when the
			// dictionary or entry is missing.
			List<IfcId> thisAddOnsList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnsListTemp)) ? thisAddOnsListTemp : null;
			List<IfcId> itemAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(item_Ifc.IfcId, out var itemAddOnsListTemp)) ? itemAddOnsListTemp : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, item_Ifc.Database, itemAddOnsList, itemAddOns, true);
		}
	}
}
