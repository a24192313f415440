/*
 * Represents one work-schedule record held in an IfcDatabase, adding a PredefinedType entry to
 * what IfcWorkControl carries. A record enters a database in one of four ways: by parsing a
 * positional list of text fields, through Spawn with a fresh id, as a copy whose references are
 * remapped, or as a deep copy that first reuses an equal record already in the target.
 * Construction computes a content hash over every attribute except GlobalId and OwnerHistory and
 * hands it to the base. SameContent, ComputeContentHash, DeepHash and DeepEquals walk those same
 * attributes in the same order. ToString writes the fields back in the order the parser reads
 * them.
 */
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections;
using System.Linq;
namespace NotIfc.Ifc4
{
	public sealed class IfcWorkSchedule : IfcWorkControl
	{
		/// <summary>
		/// Held as an Entry so it can carry a null data state as well as a value. Being an enum, it
		/// names no other record, so the copy methods pass it through unchanged.
		/// </summary>
		public readonly Entry<IfcWorkScheduleTypeEnum> PredefinedType;
	#region Class information
		public override IfcClassId ClassId() => IfcClassId.IfcWorkSchedule;
	#endregion
	#region Constructors
		/// <summary>
		/// Derives the content hash from the twelve content arguments, runs the private
		/// constructor, then registers the object with AddToDatabase. The parser, Spawn and
		/// AddCopyTo all build through here, so their objects land in the database as soon as they
		/// exist.
		/// </summary>
		public IfcWorkSchedule(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkScheduleTypeEnum> predefinedType_14) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14, ComputeContentHash(name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14)){ AddToDatabase(); }
		/// <summary>
		/// Takes a precomputed hash and does not register the object. This lets SpawnDeepCopyTo
		/// build a probe with a null database just for lookup, and call AddToDatabase itself only
		/// for a copy it keeps.
		/// </summary>
		private IfcWorkSchedule(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkScheduleTypeEnum> predefinedType_14, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, contentHash) { PredefinedType = predefinedType_14; }
		/// <summary>
		/// Gives the new record the id one past the database's current maximum. For example, with
		/// MaxIfcId 41 the schedule gets id 42.
		/// </summary>
		public static IfcWorkSchedule Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkScheduleTypeEnum> predefinedType_14)
		{
			// Rejects a GUID the database already maps to an id, so callers must supply an unused
			// GUID.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new System.Exception("IfcWorkSchedule.Spawn : database already contains guid " + globalId_1.IfcGuid);
			else
				return new IfcWorkSchedule(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, creationDate_7, creators_8, purpose_9, duration_10, totalFloat_11, startTime_12, finishTime_13, predefinedType_14);
		}
		/// <summary>
		/// Builds a schedule from positional text fields, with globalId_1 arriving separately.
		/// data[1] becomes OwnerHistory and data[13] becomes PredefinedType, and data[0] is not
		/// read here. The object is always constructed and added to the database. The returned bool
		/// only reports whether every field parsed.
		/// </summary>
		public static (bool, IfcBase) TryWorkScheduleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			
			// Becomes false at the first field that fails and stays false. Parsing carries on so
			// each bad field gets its own warning.
			bool isValid = true;
			
			// A list too short for this index supplies "$" instead. With 5 items in data, fields 5
			// through 13 are all read from "$".
			string dat1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(dat1, out Entry<IfcId> par1))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat1);
				// The fallback keeps construction possible: a null-state entry pointing at
				// IfcId.Null.
				par1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(dat2, out Entry<IfcId> par2))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat2);
				par2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(dat3, out Entry<IfcId> par3))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat3);
				par3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(dat4, out Entry<IfcId> par4))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat4);
				par4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat5 = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(dat5, out Entry<IfcId> par5))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat5);
				par5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat6 = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(dat6, out Entry<IfcId> par6))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat6);
				par6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat7 = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(dat7, out Entry<ReadOnlyCollection<IfcId>> par7))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dat7);
				// The collection fallback wraps ImportIO.EmptyIfcIdCollection in a null-state
				// entry instead of leaving the list reference null.
				par7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			
			string dat8 = 8 < data.Count ? data[8] : "$";
			if (!ImportIO.TryFromIfcString(dat8, out Entry<IfcId> par8))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat8);
				par8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat9 = 9 < data.Count ? data[9] : "$";
			if (!ImportIO.TryFromIfcString(dat9, out Entry<IfcId> par9))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat9);
				par9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat10 = 10 < data.Count ? data[10] : "$";
			if (!ImportIO.TryFromIfcString(dat10, out Entry<IfcId> par10))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat10);
				par10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat11 = 11 < data.Count ? data[11] : "$";
			if (!ImportIO.TryFromIfcString(dat11, out Entry<IfcId> par11))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat11);
				par11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat12 = 12 < data.Count ? data[12] : "$";
			if (!ImportIO.TryFromIfcString(dat12, out Entry<IfcId> par12))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + dat12);
				par12 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			
			string dat13 = 13 < data.Count ? data[13] : "$";
			if (!ImportIO.TryFromIfcString(dat13, out Entry<IfcWorkScheduleTypeEnum> par13))
			{
				isValid = false;
				Messages.Handle(Messages.Type.Warning, "IfcWorkSchedule " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcWorkScheduleTypeEnum> from " + dat13);
				// The enum fallback is the NULL member with the null data state.
				par13 = new Entry<IfcWorkScheduleTypeEnum>(DataEntry.Null, IfcWorkScheduleTypeEnum.NULL);
			}
			
			// Goes through the public constructor, so even a record with parse failures is
			// registered in the database.
			IfcBase result = new IfcWorkSchedule(database, id, globalId_1, par1, par2, par3, par4, par5, par6, par7, par8, par9, par10, par11, par12, par13);
			return (isValid, result);
		}
	#endregion
	#region Read methods
		public override string ToString()
		{
			// Field order mirrors the constructor and the parser's index order, so text written
			// here lines up with TryWorkScheduleFromIfcString when read back. OwnerHistory,
			// Creators and PredefinedType use ToIfcString. The attributes from Name onward, except
			// Creators, go through SelectToIfcString with the owning Database.
			return ImportIO.ToIfcString(this.IfcId) + "= IFCWORKSCHEDULE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.SelectToIfcString(ObjectType, Database) + "," +
				ImportIO.SelectToIfcString(Identification, Database) + "," +
				ImportIO.SelectToIfcString(CreationDate, Database) + "," +
				ImportIO.ToIfcString(Creators) + "," +
				ImportIO.SelectToIfcString(Purpose, Database) + "," +
				ImportIO.SelectToIfcString(Duration, Database) + "," +
				ImportIO.SelectToIfcString(TotalFloat, Database) + "," +
				ImportIO.SelectToIfcString(StartTime, Database) + "," +
				ImportIO.SelectToIfcString(FinishTime, Database) + "," +
				ImportIO.ToIfcString(PredefinedType) + ");";
		}
		/// <summary>
		/// PredefinedType is an enum and adds no references, so the result is the base list as it
		/// stands.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
	#endregion
	#region Copy methods
		/// <summary>
		/// Copies into another database using an existing old-to-new id map. The object's own id
		/// and every reference are translated through map. GlobalId and PredefinedType, which are
		/// not references, pass through as they are. The public constructor recomputes the hash
		/// from the remapped entries and adds the copy to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var ownerHistory = OwnerHistory.IfcIdCopy(map);
			var name = Name.IfcIdCopy(map);
			var description = Description.IfcIdCopy(map);
			var objectType = ObjectType.IfcIdCopy(map);
			var identification = Identification.IfcIdCopy(map);
			var creationDate = CreationDate.IfcIdCopy(map);
			var creators = Creators.IfcIdCopy(map);
			var purpose = Purpose.IfcIdCopy(map);
			var duration = Duration.IfcIdCopy(map);
			var totalFloat = TotalFloat.IfcIdCopy(map);
			var startTime = StartTime.IfcIdCopy(map);
			var finishTime = FinishTime.IfcIdCopy(map);
			new IfcWorkSchedule(other, id, GlobalId, ownerHistory, name, description, objectType, identification, creationDate, creators, purpose, duration, totalFloat, startTime, finishTime, PredefinedType);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map was copied or matched earlier, so the call does nothing. This
			// keeps a record reached through several references from being duplicated.
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first, so their target ids exist before the
				// remapped entries below are hashed and compared.
				var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var identification = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var creationDate = CreationDate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var creators = Creators.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var purpose = Purpose.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var duration = Duration.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var totalFloat = TotalFloat.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var startTime = StartTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var finishTime = FinishTime.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				// A GUID already used in the target is swapped for one spawned by the target, so
				// the copy does not reuse that GUID.
				var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				// Hashed from the remapped entries, giving the same value the public constructor
				// would compute for them.
				var contentHash = ComputeContentHash(name, description, objectType, identification, creationDate, creators, purpose, duration, totalFloat, startTime, finishTime, PredefinedType);
				// The probe has no database and a null id. It exists only to be passed to
				// ExistingIfcId, which returns candidate ids in the target, or null when there are
				// none.
				var existing = target.ExistingIfcId(new IfcWorkSchedule(null, IfcId.Null, globalId, ownerHistory, name, description, objectType, identification, creationDate, creators, purpose, duration, totalFloat, startTime, finishTime, PredefinedType, contentHash));
				if (existing is not null)
				{
					// Candidates are tried in ascending id order, so when several deep-equal the
					// source, the lowest id is reused. On a match only the mapping is recorded:
					// nothing new is created and this object's add-ons are not spawned.
					foreach (IfcId other in existing.OrderBy(x => (x.Id)))
					{
						var otherIfcWorkSchedule = (IfcWorkSchedule)target.GetObject(other);
						if (DeepEquals(thisAddOns, otherIfcWorkSchedule, targetAddOns, false))
						{
							// Recording the match lets later references to this source id resolve
							// to the existing target record.
							map.Add(IfcId, other);
							return;
						}
					}
				}
				// No equal record was found, so the copy is created under the target's max id plus
				// one and registered explicitly, because the private constructor does not
				// register. The mapping is added before the add-ons are spawned, which lets them
				// resolve this record's new id through map. Add-on ids that do not resolve in the
				// source database are skipped, and each remaining add-on is hooked to the new id.
				var to = new IfcWorkSchedule(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory, name, description, objectType, identification, creationDate, creators, purpose, duration, totalFloat, startTime, finishTime, PredefinedType, contentHash);
				to.AddToDatabase();
				map.Add(IfcId, to.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOnIds))
					if (addOnIds is not null)
						foreach (IfcBase addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x is not null)) addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, to.IfcId);
			}
		}
		/// <summary>
		/// Does nothing when asked to spawn as an add-on. This matches AddOnTo, which reports no
		/// hook ids for a schedule.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
	#endregion
	#region Comparison methods
		/// <summary>
		/// Identity plus content: GlobalId and OwnerHistory must match before SameContent decides.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item is not null)
				if (item is IfcWorkSchedule ifcWorkSchedule)
					if (GlobalId == ifcWorkSchedule.GlobalId)
						if (OwnerHistory == ifcWorkSchedule.OwnerHistory)
							return SameContent(ifcWorkSchedule);
			return false;
		}
		/// <summary>
		/// Checks the attributes ComputeContentHash covers, leaving out GlobalId and OwnerHistory.
		/// Creators uses the express-set comparison, which pairs with AddExpressSet in the hash.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is not null)
				if (item is IfcWorkSchedule ifcWorkSchedule)
					if (Name == ifcWorkSchedule.Name)
						if (Description == ifcWorkSchedule.Description)
							if (ObjectType == ifcWorkSchedule.ObjectType)
								if (Identification == ifcWorkSchedule.Identification)
									if (CreationDate == ifcWorkSchedule.CreationDate)
										if (Creators.ContentEqualsExpressSet(ifcWorkSchedule.Creators))
											if (Purpose == ifcWorkSchedule.Purpose)
												if (Duration == ifcWorkSchedule.Duration)
													if (TotalFloat == ifcWorkSchedule.TotalFloat)
														if (StartTime == ifcWorkSchedule.StartTime)
															if (FinishTime == ifcWorkSchedule.FinishTime)
																return PredefinedType == ifcWorkSchedule.PredefinedType;
			return false;
		}
		/// <summary>
		/// Feeds each content attribute into a Crc32 accumulator in declaration order and returns
		/// its Inverse. For PredefinedType, the data-state byte goes in first and the enum byte
		/// only when the state is Value. A null entry therefore hashes the same whatever member it
		/// holds.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> creationDate_7, Entry<ReadOnlyCollection<IfcId>> creators_8, Entry<IfcId> purpose_9, Entry<IfcId> duration_10, Entry<IfcId> totalFloat_11, Entry<IfcId> startTime_12, Entry<IfcId> finishTime_13, Entry<IfcWorkScheduleTypeEnum> predefinedType_14)
		{
			var crc32 = new Crc32();
			ImportIO.Add(crc32, name_3);
			ImportIO.Add(crc32, description_4);
			ImportIO.Add(crc32, objectType_5);
			ImportIO.Add(crc32, identification_6);
			ImportIO.Add(crc32, creationDate_7);
			crc32.AddExpressSet(creators_8);
			ImportIO.Add(crc32, purpose_9);
			ImportIO.Add(crc32, duration_10);
			ImportIO.Add(crc32, totalFloat_11);
			ImportIO.Add(crc32, startTime_12);
			ImportIO.Add(crc32, finishTime_13);
			crc32.Add((byte)predefinedType_14.Data);
			if (predefinedType_14.Data == DataEntry.Value)
				crc32.Add((byte)predefinedType_14.Value);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		/// <summary>
		/// Covers the same attributes as ComputeContentHash, but each reference is hashed by
		/// following it in Database, together with add-ons, rather than by its id. Equal structures
		/// stored under different ids can therefore hash alike. The record's own add-ons are then
		/// folded in as one set hash. With a null addOns map, or no entry for this id, ownAddOns is
		/// null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Identification, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, CreationDate, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, Creators, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Purpose, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, Duration, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, TotalFloat, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, StartTime, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, FinishTime, addOns);
			crc32.Add((byte)PredefinedType.Data);
			if (PredefinedType.Data == DataEntry.Value)
				crc32.Add((byte)PredefinedType.Value);
			var ownAddOns = (addOns is not null) && addOns.TryGetValue(IfcId, out var ownAddOnsFound) ? ownAddOnsFound : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Stops at the first attribute that differs, checking in the same order DeepHash uses.
		/// References are resolved in each side's own database, so the two records may use
		/// different ids.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item is null)
				return false;
			if (item is not IfcWorkSchedule dat)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, dat.Database, dat.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, dat.Database, dat.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, dat.Database, dat.ObjectType, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, dat.Database, dat.Identification, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, CreationDate, thisAddOns, dat.Database, dat.CreationDate, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Creators, thisAddOns, dat.Database, dat.Creators, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Purpose, thisAddOns, dat.Database, dat.Purpose, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Duration, thisAddOns, dat.Database, dat.Duration, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, TotalFloat, thisAddOns, dat.Database, dat.TotalFloat, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, StartTime, thisAddOns, dat.Database, dat.StartTime, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, FinishTime, thisAddOns, dat.Database, dat.FinishTime, itemAddOns))
				return false;
			if (PredefinedType != dat.PredefinedType)
				return false;
			// Each side's add-on list is looked up under its own id in its own dictionary, and the
			// two lists are compared as sets.
			var thisAddOnsOwn = (thisAddOns is not null) && thisAddOns.TryGetValue(IfcId, out var thisAddOnsOwnFound) ? thisAddOnsOwnFound : null;
			var itemAddOnsOwn = (itemAddOns is not null) && itemAddOns.TryGetValue(dat.IfcId, out var itemAddOnsOwnFound) ? itemAddOnsOwnFound : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsOwn, thisAddOns, dat.Database, itemAddOnsOwn, itemAddOns, true);
		}
	#endregion
	}
}
