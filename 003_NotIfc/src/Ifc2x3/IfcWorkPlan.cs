/*
 * Represents one work-plan record in an IfcDatabase. Instances are built from parsed text fields,
 * from a freshly allocated id, or as a copy into another database, and ToString writes them back
 * as text. The public constructor computes a content hash from every field except the global id
 * and owner history, passes it through the private constructor to the base class, and then calls
 * AddToDatabase. Comparison comes in three strengths. SameContent checks the hashed fields,
 * SameData also checks global id and owner history, and DeepHash/DeepEquals follow referenced ids
 * through each database and include add-on children taken from the supplied maps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Declares no stored fields of its own. All values live in IfcWorkControl, and this type
	/// supplies the class id, parsing, writing, copying, hashing and comparison for the IFCWORKPLAN
	/// record.
	/// </summary>
	public sealed class IfcWorkPlan : IfcWorkControl
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcWorkPlan;
		}

		/// <summary>
		/// Chains to the private constructor with the content hash computed as an argument
		/// expression. This way the hash is ready before the base constructor runs. Spawn,
		/// TryWorkPlanFromIfcString and AddCopyTo all construct through here.
		/// </summary>
		public IfcWorkPlan(IfcDatabase database, IfcId id,
			Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identifier_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<double> duration_10, Entry<double> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkControlTypeEnum> workControlType_14, Entry<IfcId> userDefinedControlType_15)
			: this(database, id,
				  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15,
				  ComputeContentHash(name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15))
		{
			// Runs only after the whole constructor chain has finished, so the instance is
			// complete when AddToDatabase is called. The private constructor never calls it by
			// itself.
			AddToDatabase();
		}

		/// <summary>
		/// Exists only so the hash can be passed as an extra argument from the public constructor.
		/// It does nothing beyond forwarding to the base class.
		/// </summary>
		IfcWorkPlan(IfcDatabase database, IfcId id,
			Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identifier_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<double> duration_10, Entry<double> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkControlTypeEnum> workControlType_14, Entry<IfcId> userDefinedControlType_15,
			uint contentHash)
			: base(database, id,
				  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15,
				  contentHash)
		{ }

		/// <summary>
		/// Creates a new plan in db under the id one past the current maximum. For example, if
		/// MaxIfcId returns 41, the new plan gets id 42.
		/// </summary>
		public static IfcWorkPlan Spawn(IfcDatabase db,
			Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identifier_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<double> duration_10, Entry<double> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkControlTypeEnum> workControlType_14, Entry<IfcId> userDefinedControlType_15)
		{
			// Throws rather than creating a second entity under a guid the database already
			// resolves to an id.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
			{
				throw new Exception("IfcWorkPlan.Spawn : database already contains guid " + globalId_1.IfcGuid);
			}

			return new IfcWorkPlan(db, new IfcId(db.MaxIfcId()+1),
				globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15);
		}

		/// <summary>
		/// data holds the record's fields in file order. Index 0 is the global id, which the caller
		/// has already parsed into globalId_1, so reading starts at index 1. Each field is tried
		/// independently. A failure logs an error, substitutes a Null entry and clears ok, but
		/// parsing continues. The entity is still constructed, and therefore added to the database,
		/// so the caller gets both the flag and a possibly partial plan.
		/// </summary>
		public static (bool, IfcBase) TryWorkPlanFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1,
			List<string> data)
		{
			bool ok = true;

			// A list too short for this index is read as "$", the unset marker in STEP text. For
			// example, a list of 10 items gives indexes 10 to 14 the "$" text.
			string item = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = (4 < data.Count ? data[4] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectType_5))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = (5 < data.Count ? data[5] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> identifier_6))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				identifier_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = (6 < data.Count ? data[6] : "$");
			// Creation date, start time and finish time are parsed as SELECT values. These are the
			// only parse calls here that are given the database.
			if (!ImportIO.TrySelectFromIfcString(item, database, out Entry<IfcId> creationDate_7))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + item);
				creationDate_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = (7 < data.Count ? data[7] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> creators_8))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				// Falls back to the shared empty id collection rather than a null reference, with
				// the entry still flagged Null.
				creators_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			item = (8 < data.Count ? data[8] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> purpose_9))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				purpose_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = (9 < data.Count ? data[9] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<double> duration_10))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
				// The 0.0 is only a placeholder. The Null flag is what ComputeContentHash and the
				// enum handling check before using a value.
				duration_10 = new Entry<double>(DataEntry.Null, 0.0);
			}
			item = (10 < data.Count ? data[10] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<double> totalFloat_11))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + item);
				totalFloat_11 = new Entry<double>(DataEntry.Null, 0.0);
			}
			item = (11 < data.Count ? data[11] : "$");
			if (!ImportIO.TrySelectFromIfcString(item, database, out Entry<IfcId> startTime_12))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + item);
				startTime_12 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = (12 < data.Count ? data[12] : "$");
			if (!ImportIO.TrySelectFromIfcString(item, database, out Entry<IfcId> finishTime_13))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + item);
				finishTime_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = (13 < data.Count ? data[13] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcWorkControlTypeEnum> workControlType_14))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcWorkControlTypeEnum> from " + item);
				// The enum fallback uses its NULL member together with the Null flag, so hashing
				// later adds only the flag byte for it.
				workControlType_14 = new Entry<IfcWorkControlTypeEnum>(DataEntry.Null, IfcWorkControlTypeEnum.NULL);
			}
			item = (14 < data.Count ? data[14] : "$");
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> userDefinedControlType_15))
			{
				ok = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcWorkPlan " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				userDefinedControlType_15 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			// Goes through the public constructor, so the plan is hashed and added to the database
			// even when ok is false.
			return (ok, new IfcWorkPlan(database, id,
				globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identifier_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, workControlType_14, userDefinedControlType_15 ));
		}

		/// <summary>
		/// Writes the record in the same field order the parser reads: the id, "= IFCWORKPLAN(", 15
		/// comma-separated fields, then ");". Name, description, object type, identifier, purpose,
		/// the dates and the user-defined type are written through SelectToIfcString with the
		/// database. Owner history, creators, the two doubles and the enum use the plain overloads.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCWORKPLAN(" + global::ImportIO.ToIfcString(GlobalId) + ","
				+ ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(Identifier, Database) + "," + ImportIO.SelectToIfcString(CreationDate, Database) + "," + ImportIO.ToIfcString(Creators) + ","
				+ ImportIO.SelectToIfcString(Purpose, Database) + "," + ImportIO.ToIfcString(Duration) + "," + ImportIO.ToIfcString(TotalFloat) + "," + ImportIO.SelectToIfcString(StartTime, Database) + "," + ImportIO.SelectToIfcString(FinishTime, Database) + "," + ImportIO.ToIfcString(WorkControlType) + "," + ImportIO.SelectToIfcString(UserDefinedControlType, Database) + ");";
		}

		/// <summary>
		/// Contributes no ids beyond the base class's list and passes that list through unchanged.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId item in base.ReferencedIfcIds())
			{
				yield return item;
			}
		}

		/// <summary>
		/// Remaps every id-valued field through map to the ids used in other, then constructs the
		/// copy there, which adds it to that database. Duration, TotalFloat, WorkControlType and
		/// GlobalId are copied unchanged, so the copy keeps the same guid as this plan.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newIfcId_1 = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> newOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> newName_3 = Name.IfcIdCopy(map);
			Entry<IfcId> newDescription_4 = Description.IfcIdCopy(map);
			Entry<IfcId> newObjectType_5 = ObjectType.IfcIdCopy(map);
			Entry<IfcId> newIdentifier_6 = Identifier.IfcIdCopy(map);
			Entry<IfcId> newCreationDate_7 = CreationDate.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> newCreators_8 = Creators.IfcIdCopy(map);
			Entry<IfcId> newPurpose_9 = Purpose.IfcIdCopy(map);
			Entry<IfcId> newStartTime_12 = StartTime.IfcIdCopy(map);
			Entry<IfcId> newFinishTime_13 = FinishTime.IfcIdCopy(map);
			Entry<IfcId> newUserDefinedControlType_15 = UserDefinedControlType.IfcIdCopy(map);
			new IfcWorkPlan(other, newIfcId_1,
				GlobalId, newOwnerHistory_2, newName_3, newDescription_4, newObjectType_5, newIdentifier_6, newCreationDate_7, newCreators_8, newPurpose_9, Duration, TotalFloat, newStartTime_12, newFinishTime_13, WorkControlType, newUserDefinedControlType_15);
		}

		/// <summary>
		/// Strictest shallow check: global id and owner history must match, on top of everything
		/// SameContent compares. Null or any other type gives false.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcWorkPlan typed)
				{
					return GlobalId == typed.GlobalId && OwnerHistory == typed.OwnerHistory && SameContent(typed);
				}
			}

			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				if (item is IfcWorkPlan typed)
				{
					// Id fields are compared by id value, not by what they reference; DeepEquals
					// does the latter. Creators uses ContentEqualsExpressSet instead of ==,
					// matching the set-based AddExpressSet in ComputeContentHash.
					return Name == typed.Name && Description == typed.Description && ObjectType == typed.ObjectType && Identifier == typed.Identifier && CreationDate == typed.CreationDate && Creators.ContentEqualsExpressSet(typed.Creators) && Purpose == typed.Purpose && Duration == typed.Duration && TotalFloat == typed.TotalFloat && StartTime == typed.StartTime && FinishTime == typed.FinishTime && WorkControlType == typed.WorkControlType && UserDefinedControlType == typed.UserDefinedControlType;
				}
			}

			return false;
		}

		/// <summary>
		/// Feeds the same fields SameContent compares, in declaration order, into a CRC32. When a
		/// field is added to or removed from one of these methods, the other must change too, or
		/// equal plans could hash differently.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identifier_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<double> duration_10, Entry<double> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkControlTypeEnum> workControlType_14, Entry<IfcId> userDefinedControlType_15)
		{
			var hash = new Obtevia.Crc32();
			ImportIO.Add(hash, name_3);
			ImportIO.Add(hash, description_4);
			ImportIO.Add(hash, objectType_5);
			ImportIO.Add(hash, identifier_6);
			ImportIO.Add(hash, creationDate_7);
			hash.AddExpressSet(creators_8);
			ImportIO.Add(hash, purpose_9);
			ImportIO.Add(hash, duration_10);
			ImportIO.Add(hash, totalFloat_11);
			ImportIO.Add(hash, startTime_12);
			ImportIO.Add(hash, finishTime_13);
			// Adds the enum's flag byte first and its value byte only when the flag is Value. A
			// Null entry adds one byte whatever placeholder it carries, while a set value adds
			// two.
			hash.Add((byte)workControlType_14.Data);
			if (workControlType_14.Data == DataEntry.Value)
				hash.Add((byte)workControlType_14.Value);
			ImportIO.Add(hash, userDefinedControlType_15);
			return hash.Inverse;
		}

		/// <summary>
		/// Returns an empty sequence: this plan names no other entity in this role.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Array.Empty<IfcId>();
		}

		/// <summary>
		/// Mirrors ComputeContentHash, but id fields are hashed through AddDeepHash against the
		/// database and addOns instead of by raw id value. The add-on children recorded for this
		/// plan are hashed last. Duration, TotalFloat and the enum are still hashed by value, as in
		/// the content hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, Description, addOns);
			hash.AddDeepHash(Database, ObjectType, addOns);
			hash.AddDeepHash(Database, Identifier, addOns);
			hash.AddDeepHash(Database, CreationDate, addOns);
			hash.AddDeepHashExpressSet(Database, Creators, addOns);
			hash.AddDeepHash(Database, Purpose, addOns);
			ImportIO.Add(hash, Duration);
			ImportIO.Add(hash, TotalFloat);
			hash.AddDeepHash(Database, StartTime, addOns);
			hash.AddDeepHash(Database, FinishTime, addOns);
			hash.Add((byte)WorkControlType.Data);
			if (WorkControlType.Data == DataEntry.Value)
				hash.Add((byte)WorkControlType.Value);
			hash.AddDeepHash(Database, UserDefinedControlType, addOns);
			// Since ?? binds tighter than ?:, this yields null when addOns is null or has no entry
			// for this plan's id, and the stored list otherwise.
			List<IfcId> childAddOns = addOns?.TryGetValue(IfcId, out var childAddOns_) ?? false ? childAddOns_ : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, childAddOns, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Compares fields in the same order DeepHash hashes them and returns false at the first
		/// mismatch. Each side's ids are resolved in its own database with its own add-on map, so
		/// plans held in different databases can compare equal. The two doubles and the enum are
		/// compared directly with !=.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns,
			bool callAsAddOn)
		{
			// Null and any other entity type fail this pattern and return false.
			if (!(item is IfcWorkPlan cItem))
				return false;

			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, cItem.Database, cItem.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, cItem.Database, cItem.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, cItem.Database, cItem.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Identifier, thisAddOns, cItem.Database, cItem.Identifier, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, CreationDate, thisAddOns, cItem.Database, cItem.CreationDate, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Creators, thisAddOns, cItem.Database, cItem.Creators, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, cItem.Database, cItem.Purpose, itemAddOns))
				return false;
			if (Duration != cItem.Duration)
				return false;
			if (TotalFloat != cItem.TotalFloat)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, StartTime, thisAddOns, cItem.Database, cItem.StartTime, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, FinishTime, thisAddOns, cItem.Database, cItem.FinishTime, itemAddOns))
				return false;
			if (WorkControlType != cItem.WorkControlType)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, UserDefinedControlType, thisAddOns, cItem.Database, cItem.UserDefinedControlType, itemAddOns))
				return false;
			// Looks up each side's add-on children with its own id and map. A missing map or entry
			// gives null, which is then passed on to the set comparison.
			List<IfcId> thisChildAddOns = thisAddOns?.TryGetValue(IfcId, out var thisChildAddOns_) ?? false ? thisChildAddOns_ : null;
			List<IfcId> itemChildAddOns = itemAddOns?.TryGetValue(cItem.IfcId, out var itemChildAddOns_) ?? false ? itemChildAddOns_ : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisChildAddOns, thisAddOns, cItem.Database, itemChildAddOns, itemAddOns, true))
				return false;

			return true;
		}
	}
}
