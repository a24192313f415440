/*
 * Holds one IFC recurrence pattern record (a recurrence type, three integer sets, three integers
 * and a list of time-period ids) and keeps it in an IfcDatabase, keyed by id and indexed by a
 * CRC32 content hash. Objects are made by parsing one record's argument strings, by Spawn (which
 * reuses an existing match) or by copying from another database through an old-to-new id map. Deep
 * copy, deep hash and deep equality follow the TimePeriods references into the owning database and
 * also take in any add-on objects listed for this id.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using static NotIfc.ImportIO;
using static NotIfc.ImportExtensions;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedExtensions;

namespace NotIfc.Ifc4
{
	public sealed class IfcRecurrencePattern : IfcBase
	{
		// IFC 4 definition : https://standards.buildingsmart.org/IFC/RELEASE/IFC4_3/HTML/lexical/IfcRecurrencePattern.htm
		// Vers.1.0.0.0
		public readonly Entry<IfcRecurrenceTypeEnum> RecurrenceType;
		/// <summary>
		/// The three component sets are compared and hashed with the ExpressSet helpers, not with
		/// plain sequence equality.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<int>> DayComponent;
		public readonly Entry<ReadOnlyCollection<int>> WeekdayComponent;
		public readonly Entry<ReadOnlyCollection<int>> MonthComponent;
		public readonly Entry<int> Position;
		public readonly Entry<int> Interval;
		public readonly Entry<int> Occurrences;
		/// <summary>
		/// Ids of other records in the same database; this is the only field that ReferencedIfcIds
		/// reports and the copy methods remap.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> TimePeriods;

		public override IfcClassId ClassId() { return IfcClassId.IfcRecurrencePattern; }

		/// <summary>
		/// Computes the content hash from the arguments, then registers the new object in the given
		/// database, so every object made through this constructor is added as soon as it is built.
		/// </summary>
		public IfcRecurrencePattern(IfcDatabase database, IfcId id, Entry<IfcRecurrenceTypeEnum> recurrenceType_1, Entry<ReadOnlyCollection<int>> dayComponent_2, Entry<ReadOnlyCollection<int>> weekdayComponent_3, Entry<ReadOnlyCollection<int>> monthComponent_4, Entry<int> position_5, Entry<int> interval_6, Entry<int> occurrences_7, Entry<ReadOnlyCollection<IfcId>> timePeriods_8) : this(database, id, recurrenceType_1, dayComponent_2, weekdayComponent_3, monthComponent_4, position_5, interval_6, occurrences_7, timePeriods_8, ComputeContentHash(recurrenceType_1, dayComponent_2, weekdayComponent_3, monthComponent_4, position_5, interval_6, occurrences_7, timePeriods_8))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Only assigns fields and never adds the object to a database; Spawn and SpawnDeepCopyTo
		/// use it with a null database and IfcId.Null to build probe objects for ExistingIfcId
		/// lookups.
		/// </summary>
		private IfcRecurrencePattern(IfcDatabase database, IfcId id, Entry<IfcRecurrenceTypeEnum> recurrenceType_1, Entry<ReadOnlyCollection<int>> dayComponent_2, Entry<ReadOnlyCollection<int>> weekdayComponent_3, Entry<ReadOnlyCollection<int>> monthComponent_4, Entry<int> position_5, Entry<int> interval_6, Entry<int> occurrences_7, Entry<ReadOnlyCollection<IfcId>> timePeriods_8, uint contentHash) : base(database, id, contentHash)
		{
			RecurrenceType = recurrenceType_1;
			DayComponent = dayComponent_2;
			WeekdayComponent = weekdayComponent_3;
			MonthComponent = monthComponent_4;
			Position = position_5;
			Interval = interval_6;
			Occurrences = occurrences_7;
			TimePeriods = timePeriods_8;
		}

		public static IfcRecurrencePattern Spawn(IfcDatabase db, Entry<IfcRecurrenceTypeEnum> recurrenceType_1, Entry<ReadOnlyCollection<int>> dayComponent_2, Entry<ReadOnlyCollection<int>> weekdayComponent_3, Entry<ReadOnlyCollection<int>> monthComponent_4, Entry<int> position_5, Entry<int> interval_6, Entry<int> occurrences_7, Entry<ReadOnlyCollection<IfcId>> timePeriods_8)
		{
			uint contentHash = ComputeContentHash(recurrenceType_1, dayComponent_2, weekdayComponent_3, monthComponent_4, position_5, interval_6, occurrences_7, timePeriods_8);
			// A non-null result holds the ids already registered under a matching hash; only
			// ExistingIfcId decides what counts as a match.
			var similarKeys = db.ExistingIfcId(new IfcRecurrencePattern(null, IfcId.Null, recurrenceType_1, dayComponent_2, weekdayComponent_3, monthComponent_4, position_5, interval_6, occurrences_7, timePeriods_8, contentHash));
			// When several ids match, the lowest one wins: for candidates 12 and 7, object 7 is
			// returned and nothing new is added.
			if (similarKeys != null) return (IfcRecurrencePattern)db.GetObject(new IfcId(similarKeys.Select(x => x.Id).Min()));
			// A new id is one past the current maximum, e.g. 41 when MaxIfcId() is 40.
			var obj = new IfcRecurrencePattern(db, new IfcId(db.MaxIfcId()+1), recurrenceType_1, dayComponent_2, weekdayComponent_3, monthComponent_4, position_5, interval_6, occurrences_7, timePeriods_8, contentHash);
			obj.AddToDatabase();
			return obj;
		}

		/// <summary>
		/// Argument strings are read by position 0 to 7; a parse failure never stops construction,
		/// it only logs a warning and clears the returned flag.
		/// </summary>
		public static (bool, IfcBase) TryRecurrencePatternFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool success = true;
			string p;
			// A missing position is treated as "$"; with only six strings, Occurrences and
			// TimePeriods both read "$".
			p = 0 < data.Count ? data[0] : "$";
			// On failure the field becomes a Null entry holding a default value, so later hashing
			// and equality treat it like any other Null entry.
			if (!ImportIO.TryFromIfcString(p, out Entry<IfcRecurrenceTypeEnum> recurrenceType)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRecurrencePattern " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcRecurrenceTypeEnum> from " + p); recurrenceType = new Entry<IfcRecurrenceTypeEnum>(DataEntry.Null, IfcRecurrenceTypeEnum.NULL); }
			p = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<int>> dayComponent)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRecurrencePattern " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + p); dayComponent = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
			p = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<int>> weekdayComponent)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRecurrencePattern " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + p); weekdayComponent = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
			p = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<int>> monthComponent)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRecurrencePattern " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<int>> from " + p); monthComponent = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection); }
			p = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<int> position)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRecurrencePattern " + id.ToIfcString() + " : Cannot parse Entry<int> from " + p); position = new Entry<int>(DataEntry.Null, 0); }
			p = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<int> interval)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRecurrencePattern " + id.ToIfcString() + " : Cannot parse Entry<int> from " + p); interval = new Entry<int>(DataEntry.Null, 0); }
			p = 6 < data.Count ? data[6] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<int> occurrences)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRecurrencePattern " + id.ToIfcString() + " : Cannot parse Entry<int> from " + p); occurrences = new Entry<int>(DataEntry.Null, 0); }
			p = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> timePeriods)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcRecurrencePattern " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p); timePeriods = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			// Goes through the public constructor, so the object is added to the database even
			// when success is false.
			return (success, new IfcRecurrencePattern(database, id, recurrenceType, dayComponent, weekdayComponent, monthComponent, position, interval, occurrences, timePeriods));
		}

		public override string ToString()
		{
			// Produces a record line of the form "#id= IFCRECURRENCEPATTERN(a,b,...);" with the
			// eight fields in the order they are parsed.
			return IfcId.ToIfcString() + "= IFCRECURRENCEPATTERN(" + RecurrenceType.ToIfcString() + "," + DayComponent.ToIfcString() + "," + WeekdayComponent.ToIfcString() + "," + MonthComponent.ToIfcString() + "," + Position.ToIfcString() + "," + Interval.ToIfcString() + "," + Occurrences.ToIfcString() + "," + TimePeriods.ToIfcString() + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields nothing when TimePeriods is Null or holds no list; null ids inside the list
			// are skipped.
			if (TimePeriods.Data == DataEntry.Value && TimePeriods.Value != null)
			{
				foreach (var referencedId in TimePeriods.Value.Where(id => !id.IsNull)) yield return referencedId;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Both the object's own id and every time-period id are translated through map; the
			// other fields are passed on unchanged.
			var id = IfcId.IfcIdCopy(map);
			var timePeriodsCopy = TimePeriods.IfcIdCopy(map);
			// The result is not kept because the public constructor already registers it in other.
			new IfcRecurrencePattern(other, id, RecurrenceType, DayComponent, WeekdayComponent, MonthComponent, Position, Interval, Occurrences, timePeriodsCopy);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map has been copied or matched earlier, so a second call does
			// nothing.
			if (!map.ContainsKey(IfcId))
			{
				// The referenced time periods are spawned in the target first, so the hash and the
				// probe below use target ids, as a target object would hold them.
				var copyTimePeriods = TimePeriods.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(RecurrenceType, DayComponent, WeekdayComponent, MonthComponent, Position, Interval, Occurrences, copyTimePeriods);
				var similar = target.ExistingIfcId(new IfcRecurrencePattern(null, IfcId.Null, RecurrenceType, DayComponent, WeekdayComponent, MonthComponent, Position, Interval, Occurrences, copyTimePeriods, contentHash));
				IfcRecurrencePattern recurrencePattern;
				if (similar != null)
				{
					// Candidates are tried in ascending id order, so the lowest id that passes
					// DeepEquals is reused.
					foreach (var otherIfcId in similar.OrderBy(x => x.Id))
					{
						var candidate = (IfcRecurrencePattern)target.GetObject(otherIfcId);
						// The check runs against the target's add-ons too, so a candidate with the
						// same fields but different add-ons is not reused.
						if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
						{
							// On reuse the method returns at once, so this object's add-ons are
							// not spawned into the target.
							map.Add(IfcId, otherIfcId);
							return;
						}
					}
				}
				recurrencePattern = new IfcRecurrencePattern(target, new IfcId(target.MaxIfcId()+1), RecurrenceType, DayComponent, WeekdayComponent, MonthComponent, Position, Interval, Occurrences, copyTimePeriods, contentHash);
				recurrencePattern.AddToDatabase();
				// The mapping is stored before the add-ons are spawned, so an add-on that looks up
				// this id in map during its own copy finds the new one.
				map.Add(IfcId, recurrencePattern.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var thisAddOnIds) && thisAddOnIds != null)
				{
					// Ids for which GetObject gives null are skipped.
					foreach (var addOn in thisAddOnIds.Select(id => Database.GetObject(id)).Where(x=> x != null)) 
					{
						// Each add-on is attached to the new object by passing its id as the hook.
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, recurrencePattern.IfcId);
					}
				}

			}
		}

		/// <summary>
		/// Empty because AddOnTo returns no hosts, so this type is never copied as an add-on of
		/// another object.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Uses the same field-by-field comparison as SameContent.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				// An object of any other type, or a null item, gives false.
				if (item is IfcRecurrencePattern x)
				{
					if (RecurrenceType != x.RecurrenceType) return false;
					if (!DayComponent.ContentEqualsExpressSet(x.DayComponent)) return false;
					if (!WeekdayComponent.ContentEqualsExpressSet(x.WeekdayComponent)) return false;
					if (!MonthComponent.ContentEqualsExpressSet(x.MonthComponent)) return false;
					if (Position != x.Position) return false;
					if (Interval != x.Interval) return false;
					if (Occurrences != x.Occurrences) return false;
					// Time periods are compared by their ids only, not by the records they point
					// to; DeepEquals compares those records.
					if (!TimePeriods.ContentEquals(x.TimePeriods)) return false;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Must stay in step with SameContent: fields that compare equal there should give the same
		/// hash here, or ExistingIfcId lookups can miss.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcRecurrenceTypeEnum> recurrenceType_1, Entry<ReadOnlyCollection<int>> dayComponent_2, Entry<ReadOnlyCollection<int>> weekdayComponent_3, Entry<ReadOnlyCollection<int>> monthComponent_4, Entry<int> position_5, Entry<int> interval_6, Entry<int> occurrences_7, Entry<ReadOnlyCollection<IfcId>> timePeriods_8)
		{
			var crc32 = new Crc32();
			// The Data flag is always hashed, but the enum value only when Data is Value, so Null
			// entries hash alike whatever default they hold.
			crc32.Add((byte) recurrenceType_1.Data);
			if (recurrenceType_1.Data == DataEntry.Value) crc32.Add((byte) recurrenceType_1.Value);
			crc32.AddExpressSet(dayComponent_2);
			crc32.AddExpressSet(weekdayComponent_3);
			crc32.AddExpressSet(monthComponent_4);
			crc32.Add(position_5);
			crc32.Add(interval_6);
			crc32.Add(occurrences_7);
			// The ids are hashed as they are, so the same pattern pointing at differently numbered
			// time periods gets a different hash.
			crc32.Add(timePeriods_8);
			return crc32.Inverse;
		}
		/// <summary>
		/// Returns no ids; this type has no host objects.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		/// <summary>
		/// Same field order as ComputeContentHash, except that time periods are hashed through the
		/// objects they point to and this object's add-ons are hashed in as well.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.Add((byte)RecurrenceType.Data); 
			if (RecurrenceType.Data == DataEntry.Value) 
				crc32.Add((byte)RecurrenceType.Value);
			crc32.AddExpressSet(DayComponent);
			crc32.AddExpressSet(WeekdayComponent);
			crc32.AddExpressSet(MonthComponent);
			crc32.Add(Position);
			crc32.Add(Interval);
			crc32.Add(Occurrences);
			ImportDeepComparison.AddDeepHash(crc32, Database, TimePeriods, addOns);
			// Uses no add-on list when addOns is null or has no entry for this id.
			if (addOns==null || !addOns.TryGetValue(IfcId, out var target))
				target = null;
			crc32.Add(Database.DeepHashExpressSet(target, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Checks the fields in the same order as SameContent, then the referenced time periods in
		/// each object's own database, and last the two add-on lists.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcRecurrencePattern otherCasted))
				return false;
			if (RecurrenceType != otherCasted.RecurrenceType)
				return false;
			if (!DayComponent.ContentEqualsExpressSet(otherCasted.DayComponent))
				return false;
			if (!WeekdayComponent.ContentEqualsExpressSet(otherCasted.WeekdayComponent))
				return false;
			if (!MonthComponent.ContentEqualsExpressSet(otherCasted.MonthComponent))
				return false;
			if (Position != otherCasted.Position)
				return false;
			if (Interval != otherCasted.Interval)
				return false;
			if (Occurrences != otherCasted.Occurrences)
				return false;
			// The referenced time periods are compared deeply across the two databases, so the ids
			// themselves may differ.
			if (!Database.DeepEquals(TimePeriods, thisAddOns, otherCasted.Database, otherCasted.TimePeriods, itemAddOns))
				return false;
			if (thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out var targetAddOns))
				targetAddOns = null;
			if (itemAddOns == null || !itemAddOns.TryGetValue(otherCasted.IfcId, out var itemTargetAdd))
				itemTargetAdd = null;
			// Add-on lists are compared as sets; a missing list on either side is passed on as
			// null.
			return Database.DeepEqualsExpressSet(targetAddOns, thisAddOns, otherCasted.Database, itemTargetAdd, itemAddOns, true);
		}
	}
}
