/*
 * Models an IFC4 task whose attributes are Entry values, each either a reference to another entity
 * by IfcId or a plain value. A CRC32 content hash over all attributes except global id and owner
 * history is fixed when the object is built. Tasks are created in three ways: by parsing a STEP
 * attribute list, by Spawn with a fresh id, or by copying into another IfcDatabase. ToString
 * writes the attributes back in the same order the parser reads them. The public constructor
 * registers the object in its database and the private one does not, so deep copy can build an
 * unregistered probe, look for an equal task in the target, and only then commit a new one.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static ImportIO;

namespace NotIfc.Ifc4
{
	public sealed class IfcTask : IfcProcess
	{


		#region Family member fields

		/// <summary>
		/// Status, WorkMethod and TaskTime hold entity references; they are the ones reported by
		/// ReferencedIfcIds and remapped when copying, while IsMilestone, Priority and
		/// PredefinedType are plain values copied as they are.
		/// </summary>
		public readonly Entry<IfcId> Status;
		public readonly Entry<IfcId> WorkMethod;
		public readonly Entry<bool> IsMilestone;
		public readonly Entry<int> Priority;
		public readonly Entry<IfcId> TaskTime;
		public readonly Entry<Ifc4.IfcTaskTypeEnum> PredefinedType;

		#endregion

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTask;
		}


		#region Constructors

		/// <summary>
		/// Computes the content hash from the eleven content attributes (not globalId or
		/// ownerHistory), then registers the finished object with the database.
		/// </summary>
		public IfcTask(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> status_8, Entry<IfcId> workMethod_9, Entry<bool> isMilestone_10, Entry<int> priority_11, Entry<IfcId> taskTime_12, Entry<Ifc4.IfcTaskTypeEnum> predefinedType_13)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, status_8, workMethod_9, isMilestone_10, priority_11, taskTime_12, predefinedType_13, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, status_8, workMethod_9, isMilestone_10, priority_11, taskTime_12, predefinedType_13))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Stores fields only and never calls AddToDatabase; callers that need registration must do
		/// it themselves, and a null database is accepted for probe objects.
		/// </summary>
		IfcTask(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> status_8, Entry<IfcId> workMethod_9, Entry<bool> isMilestone_10, Entry<int> priority_11, Entry<IfcId> taskTime_12, Entry<Ifc4.IfcTaskTypeEnum> predefinedType_13, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, contentHash)
		{
			Status = status_8;
			WorkMethod = workMethod_9;
			IsMilestone = isMilestone_10;
			Priority = priority_11;
			TaskTime = taskTime_12;
			PredefinedType = predefinedType_13;
		}

		/// <summary>
		/// Rejects a global id that already maps to an IfcId in db, then takes the next id after
		/// the current maximum, e.g. MaxIfcId 41 gives id 42.
		/// </summary>
		public static IfcTask Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> status_8, Entry<IfcId> workMethod_9, Entry<bool> isMilestone_10, Entry<int> priority_11, Entry<IfcId> taskTime_12, Entry<Ifc4.IfcTaskTypeEnum> predefinedType_13)
		{

			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcTask.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}
			var id = new IfcId(db.MaxIfcId() + 1);

			return new IfcTask(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, status_8, workMethod_9, isMilestone_10, priority_11, taskTime_12, predefinedType_13);
		}

		/// <summary>
		/// Attribute 0 is not read here because the global id arrives already parsed; indices 1 to
		/// 12 map in order to owner history through predefined type.
		/// </summary>
		public static (bool success,IfcBase ifc) TryTaskFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			// Stays true only if every attribute parses; any failure sets it to false but parsing
			// continues, and a task is still built and returned.
			bool success = true;


			string s_;
			// An index past the end of data is read as "$", the STEP unset token, so a list with 8
			// items gives "$" for indices 8 through 12.
			s_ = (1 < data.Count) ? data[1] : "$";
			Entry<IfcId> ownerHistory_2;
			if (!ImportIO.TryFromIfcString(s_, out ownerHistory_2))
			{
				// On a parse failure the message is logged at Info level and the attribute falls
				// back to a Null entry, so one bad field does not abort the object.
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_ = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s_, out name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_ = (3 < data.Count) ? data[3] : "$";
			Entry<IfcId> description_4;
			if (!ImportIO.TryFromIfcString(s_, out description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_ = (4 < data.Count) ? data[4] : "$";
			Entry<IfcId> objectType_5;
			if (!ImportIO.TryFromIfcString(s_, out objectType_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
				objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_ = (5 < data.Count) ? data[5] : "$";
			Entry<IfcId> identification_6;
			if (!ImportIO.TryFromIfcString(s_, out identification_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
				identification_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_ = (6 < data.Count) ? data[6] : "$";
			Entry<IfcId> longDescription_7;
			if (!ImportIO.TryFromIfcString(s_, out longDescription_7))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
				longDescription_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_ = (7 < data.Count) ? data[7] : "$";
			Entry<IfcId> status_8;
			if (!ImportIO.TryFromIfcString(s_, out status_8))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
				status_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_ = (8 < data.Count) ? data[8] : "$";
			Entry<IfcId> workMethod_9;
			if (!ImportIO.TryFromIfcString(s_, out workMethod_9))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
				workMethod_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_ = (9 < data.Count) ? data[9] : "$";
			Entry<bool> isMilestone_10;
			if (!ImportIO.TryFromIfcString(s_, out isMilestone_10))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<bool> from {s_}");
				// For value types the fallback carries a default of false, 0 or
				// IfcTaskTypeEnum.NULL alongside DataEntry.Null.
				isMilestone_10 = new Entry<bool>(DataEntry.Null, false);
			}

			s_ = (10 < data.Count) ? data[10] : "$";
			Entry<int> priority_11;
			if (!ImportIO.TryFromIfcString(s_, out priority_11))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<int> from {s_}");
				priority_11 = new Entry<int>(DataEntry.Null, 0);
			}

			s_ = (11 < data.Count) ? data[11] : "$";
			Entry<IfcId> taskTime_12;
			if (!ImportIO.TryFromIfcString(s_, out taskTime_12))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s_}");
				taskTime_12 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			s_ = (12 < data.Count) ? data[12] : "$";
			Entry<Ifc4.IfcTaskTypeEnum> predefinedType_13;
			if (!ImportIO.TryFromIfcString(s_, out predefinedType_13))
			{
				success = false;
				Messages.Handle(Messages.Type.Info, $"IfcTask {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4.IfcTaskTypeEnum> from {s_}");
				predefinedType_13 = new Entry<Ifc4.IfcTaskTypeEnum>(DataEntry.Null, Ifc4.IfcTaskTypeEnum.NULL);
			}


			// Goes through the public constructor, so the parsed task is added to the database
			// even when success is false.
			IfcBase ifc = new IfcTask(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, status_8, workMethod_9, isMilestone_10, priority_11, taskTime_12, predefinedType_13);
			return (success, ifc);
		}

		#endregion
				#region ToString

		/// <summary>
		/// Produces the STEP line for this task: the IfcId, "= IFCTASK(", the 13 attributes in
		/// parse order separated by commas, and ");". Name through WorkMethod are written with
		/// SelectToIfcString, which is also given the Database, while the other attributes use
		/// plain ToIfcString.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCTASK("
				+ global::ImportIO.ToIfcString(GlobalId) + ","
+ ImportIO.ToIfcString(OwnerHistory) + ","
+ ImportIO.SelectToIfcString(Name, Database) + ","
+ ImportIO.SelectToIfcString(Description, Database) + ","
+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
+ ImportIO.SelectToIfcString(Identification, Database) + ","
+ ImportIO.SelectToIfcString(LongDescription, Database) + ","
+ ImportIO.SelectToIfcString(Status, Database) + ","
+ ImportIO.SelectToIfcString(WorkMethod, Database) + ","
+ ImportIO.ToIfcString(IsMilestone) + ","
+ ImportIO.ToIfcString(Priority) + ","
+ ImportIO.ToIfcString(TaskTime) + ","
+ ImportIO.ToIfcString(PredefinedType)
			+ ");";

		}

		#endregion

		#region Referenced IDs

		/// <summary>
		/// Yields the base class's referenced ids first, then Status, WorkMethod and TaskTime, each
		/// only when it holds a value that is not the null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var i in base.ReferencedIfcIds())
			{
				yield return i;
			}
			IfcId id;
			if (Status.Data == DataEntry.Value)
			{
				id = Status.Value;
				if (!id.IsNull)
				{
					yield return Status.Value;
				}
			}
			if (WorkMethod.Data == DataEntry.Value)
			{
				id = WorkMethod.Value;
				if (!id.IsNull)
				{
					yield return WorkMethod.Value;
				}
			}
			if (TaskTime.Data == DataEntry.Value)
			{
				id = TaskTime.Value;
				if (!id.IsNull)
				{
					yield return TaskTime.Value;
				}
			}
		}

		#endregion


		#region Copy methods

		/// <summary>
		/// Rebuilds this task in other, with its own id and every reference translated through map;
		/// plain values and GlobalId are passed unchanged, and the public constructor registers the
		/// copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId,IfcId> map, IfcDatabase other)
		{

			var id = this.IfcId.IfcIdCopy(map);
			var OwnerHistory_ = OwnerHistory.IfcIdCopy(map);
			var Name_ = Name.IfcIdCopy(map);
			var Description_ = Description.IfcIdCopy(map);
			var ObjectType_ = ObjectType.IfcIdCopy(map);
			var Identification_ = Identification.IfcIdCopy(map);
			var LongDescription_ = LongDescription.IfcIdCopy(map);
			var Status_ = Status.IfcIdCopy(map);
			var WorkMethod_ = WorkMethod.IfcIdCopy(map);
			var TaskTime_ = TaskTime.IfcIdCopy(map);
			var copy = new IfcTask(other, id, GlobalId, OwnerHistory_, Name_, Description_, ObjectType_, Identification_, LongDescription_, Status_, WorkMethod_, IsMilestone, Priority, TaskTime_, PredefinedType);
		}

		/// <summary>
		/// Returns at once if this task is already mapped, which stops repeated work when several
		/// objects reference it. The referenced entities are spawned into target first, so their
		/// target ids are known before this task is hashed and compared.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(this.IfcId)) return;
			var OwnerHistory_cp = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var Name_cp = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var Description_cp = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var ObjectType_cp = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var Identification_cp = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var LongDescription_cp = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var Status_cp = Status.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var WorkMethod_cp = WorkMethod.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var TaskTime_cp = TaskTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Keeps the source global id unless target already uses it, in which case target
			// supplies a new one.
			var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
			var ch = ComputeContentHash(Name_cp, Description_cp, ObjectType_cp, Identification_cp, LongDescription_cp, Status_cp, WorkMethod_cp, IsMilestone, Priority, TaskTime_cp, PredefinedType);
			// Builds an unregistered probe with a null database and null id, so ExistingIfcId can
			// offer candidates without this task entering target.
			var candidates = target.ExistingIfcId(new IfcTask(null, NotIfc.IfcId.Null, globalId, OwnerHistory_cp, Name_cp, Description_cp, ObjectType_cp, Identification_cp, LongDescription_cp, Status_cp, WorkMethod_cp, IsMilestone, Priority, TaskTime_cp, PredefinedType, ch));
			if (candidates != null)
			{
				// Candidates are checked in ascending id order, so the lowest-numbered deep-equal
				// task in target is the one reused; a match is recorded in map and nothing new is
				// created.
				foreach (var cId in candidates.OrderBy(x => x.Id))
				{
					IfcTask t = (IfcTask)target.GetObject(cId);
					if (DeepEquals(thisAddOns, t, targetAddOns, false))
					{
						map.Add(this.IfcId, cId);
						return;
					}
				}
			}
			// When nothing matches, a new task is created with the next free id in target and then
			// registered explicitly, because the private constructor does not register it.
			var copy = new IfcTask(target, new IfcId(target.MaxIfcId() + 1), globalId, OwnerHistory_cp, Name_cp, Description_cp, ObjectType_cp, Identification_cp, LongDescription_cp, Status_cp, WorkMethod_cp, IsMilestone, Priority, TaskTime_cp, PredefinedType, ch);
			copy.AddToDatabase();
			// The mapping is recorded before add-ons are spawned, so their spawn calls already
			// find this task's target id in map.
			map.Add(this.IfcId, copy.IfcId);
			// Each add-on listed for this task in the source is looked up in Database, ids that
			// resolve to null are skipped, and the rest are spawned onto the new copy's id as
			// their hook.
			if (thisAddOns.TryGetValue(this.IfcId, out var addOnsList) && addOnsList != null)
			{
				foreach (var addOn in addOnsList.Select(id => Database.GetObject(id)).Where(x => x != null))
				{
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
				}
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId,IfcId> map, Dictionary<IfcId,List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId,List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		#endregion

		#region Same methods

		/// <summary>
		/// Matches when global id, owner history and every content attribute are equal; references
		/// are compared as raw IfcId entries, not by the entities they point to.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is null) { return false; }
			if (!(item is IfcTask t)) { return false; }
			if (GlobalId != t.GlobalId) { return false; }
			if (OwnerHistory != t.OwnerHistory) { return false; }
			return SameContent(t);
		}

		/// <summary>
		/// Compares the same eleven attributes that feed the content hash, so tasks equal here also
		/// have equal content hashes.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is null) { return false; }
			if (!(item is IfcTask t)) { return false; }
			if (Name != t.Name) { return false; }
			if (Description != t.Description) { return false; }
			if (ObjectType != t.ObjectType) { return false; }
			if (Identification != t.Identification) { return false; }
			if (LongDescription != t.LongDescription) { return false; }
			if (Status != t.Status) { return false; }
			if (WorkMethod != t.WorkMethod) { return false; }
			if (IsMilestone != t.IsMilestone) { return false; }
			if (Priority != t.Priority) { return false; }
			if (TaskTime != t.TaskTime) { return false; }
			return PredefinedType == t.PredefinedType;
		}

		#endregion

		#region ContentHash

		/// <summary>
		/// Hashes entries in constructor order; the enum contributes its DataEntry byte and, only
		/// when a value is present, the value as a byte (0 to 14 fits), so unset entries hash
		/// without a value.
		/// </summary>
		private static uint ComputeContentHash(
						  Entry<IfcId> name_3
						, Entry<IfcId> description_4
						, Entry<IfcId> objectType_5
						, Entry<IfcId> identification_6
						, Entry<IfcId> longDescription_7
						, Entry<IfcId> status_8
						, Entry<IfcId> workMethod_9
						, Entry<bool> isMilestone_10
						, Entry<int> priority_11
						, Entry<IfcId> taskTime_12
						, Entry<Ifc4.IfcTaskTypeEnum> predefinedType_13
						)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.Add(objectType_5);
			crc32.Add(identification_6);
			crc32.Add(longDescription_7);
			crc32.Add(status_8);
			crc32.Add(workMethod_9);
			crc32.Add(isMilestone_10);
			crc32.Add(priority_11);
			crc32.Add(taskTime_12);
			crc32.Add((byte)predefinedType_13.Data);
			if (predefinedType_13.Data == DataEntry.Value)
			{
				crc32.Add((byte)predefinedType_13.Value);
			}
			return crc32.Inverse;
		}

		#endregion

		#region Deep Comparison

		/// <summary>
		/// Returns no hook ids, so a task never attaches to another object as an add-on.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike the content hash, references are hashed through AddDeepHash with Database and
		/// addOns instead of by raw id; the add-on set keyed by this task's IfcId is folded in
		/// last, and a null set is passed when there are none.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHash(Database, ObjectType, addOns);
			crc32.AddDeepHash(Database, Identification, addOns);
			crc32.AddDeepHash(Database, LongDescription, addOns);
			crc32.AddDeepHash(Database, Status, addOns);
			crc32.AddDeepHash(Database, WorkMethod, addOns);
			crc32.Add(IsMilestone);
			crc32.Add(Priority);
			crc32.AddDeepHash(Database, TaskTime, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value) { crc32.Add((byte)PredefinedType.Value); }
			List<IfcId> list;
			var myAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out list)) ? list : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash field by field: references are compared through the entities they
		/// resolve to in each side's own database, plain values are compared directly, and the
		/// add-on sets of both tasks are compared last.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null) { return false; }
			if (!(item is IfcTask t)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, t.Database, t.Name, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, t.Database, t.Description, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, t.Database, t.ObjectType, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, t.Database, t.Identification, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, t.Database, t.LongDescription, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, Status, thisAddOns, t.Database, t.Status, itemAddOns)) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, WorkMethod, thisAddOns, t.Database, t.WorkMethod, itemAddOns)) { return false; }
			if (IsMilestone != t.IsMilestone) { return false; }
			if (Priority != t.Priority) { return false; }
			if (!ImportDeepComparison.DeepEquals(Database, TaskTime, thisAddOns, t.Database, t.TaskTime, itemAddOns)) { return false; }
			if (PredefinedType != t.PredefinedType) { return false; }
			List<IfcId> list, list_t;
			var myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out list)) ? list : null;
			var itAddOns = (itemAddOns != null && itemAddOns.TryGetValue(t.IfcId, out list_t)) ? list_t : null;
			return SharedDeepComparison.DeepEqualsExpressSet(this.Database, myAddOns, thisAddOns, t.Database, itAddOns, itemAddOns, true);
		}

		#endregion
	}

}
