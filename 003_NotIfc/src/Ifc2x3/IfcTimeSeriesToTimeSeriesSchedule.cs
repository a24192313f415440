/*
 * Defines in-memory records for an abstract time series, a relationship that points at one time
 * series together with a list of further references, and a time-series schedule, all stored in an
 * IfcDatabase and identified by IfcId. Each concrete class offers the same set of operations. It
 * can be parsed from a list of attribute strings, written back out by ToString, and list the ids
 * it references. It can also be copied into another database through an id map and compared or
 * hashed either shallowly (content hash, SameContent) or deeply (DeepHash, DeepEquals), where deep
 * comparison also takes in the objects attached as add-ons. Constructing with the public
 * constructors registers the object in its database immediately, while the private constructors
 * only fill fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Uuid = Obtevia.QGuid;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Abstract base holding the shared time-series attributes; concrete subclasses pass in the
	/// content hash, and this constructor does not register the object in the database.
	/// </summary>
	public abstract class IfcTimeSeries : IfcBase, IIfcMetricValueSelect, IIfcObjectReferenceSelect
	{
		/// <summary>
		/// Each Entry carries a Data tag plus a Value, and only a Data of DataEntry.Value means the
		/// Value is meaningful; the same convention applies to every Entry field below.
		/// </summary>
		public readonly Entry<IfcId> Name, Description, StartTime, EndTime;
		public readonly Entry<IfcTimeSeriesDataTypeEnum> TimeSeriesDataType;
		public readonly Entry<IfcDataOriginEnum> DataOrigin;
		public readonly Entry<IfcId> UserDefinedDataOrigin, Unit;

		protected IfcTimeSeries(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<IfcId> startTime_3, Entry<IfcId> endTime_4, Entry<IfcTimeSeriesDataTypeEnum> timeSeriesDataType_5, Entry<IfcDataOriginEnum> dataOrigin_6, Entry<IfcId> userDefinedDataOrigin_7, Entry<IfcId> unit_8, uint contentHash) : base(database, id, contentHash)
		{
			Name = name_1;
			Description = description_2;
			StartTime = startTime_3;
			EndTime = endTime_4;
			TimeSeriesDataType = timeSeriesDataType_5;
			DataOrigin = dataOrigin_6;
			UserDefinedDataOrigin = userDefinedDataOrigin_7;
			Unit = unit_8;
		}

		/// <summary>
		/// Yields only the id-typed attributes that hold a real, non-null id. The two enum
		/// attributes are never yielded because they reference nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Name.Data == DataEntry.Value && !(Name.Value.IsNull)) yield return Name.Value;
			if (Description.Data == DataEntry.Value && !(Description.Value.IsNull)) yield return Description.Value;
			if (StartTime.Data == DataEntry.Value && !(StartTime.Value.IsNull)) yield return StartTime.Value;
			if (EndTime.Data == DataEntry.Value && !(EndTime.Value.IsNull)) yield return EndTime.Value;
			if (UserDefinedDataOrigin.Data == DataEntry.Value && !(UserDefinedDataOrigin.Value.IsNull)) yield return UserDefinedDataOrigin.Value;
			if (Unit.Data == DataEntry.Value && !(Unit.Value.IsNull)) yield return Unit.Value;
		}

		/// <summary>
		/// Recomputed on each enumeration by scanning every IfcTimeSeriesReferenceRelationship in
		/// the database and keeping those whose ReferencedTimeSeries is set to this object's id, so
		/// the cost grows with the number of such relationships.
		/// </summary>
		public IEnumerable<IfcTimeSeriesReferenceRelationship> DocumentedBy => Database.GetAllEntitiesOfType(IfcClassId.IfcTimeSeriesReferenceRelationship).Select(x => (IfcTimeSeriesReferenceRelationship)x).Where(x => x.ReferencedTimeSeries.Data == DataEntry.Value && x.ReferencedTimeSeries.Value == IfcId);
	}

	/// <summary>
	/// Has no GlobalId or owner history, so identity is entirely its content, which is why Spawn
	/// reuses an existing equal instance instead of creating a duplicate.
	/// </summary>
	public sealed class IfcTimeSeriesReferenceRelationship : IfcBase
	{
		public readonly Entry<IfcId> ReferencedTimeSeries;
		/// <summary>
		/// A list of ids that is hashed and compared with the ExpressSet helpers, unlike
		/// ApplicableDates in IfcTimeSeriesSchedule.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> TimeSeriesReferences;
		
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTimeSeriesReferenceRelationship;
		}

		/// <summary>
		/// Public path used by import and copying: the content hash is computed first, then the
		/// object registers itself via AddToDatabase.
		/// </summary>
		public IfcTimeSeriesReferenceRelationship(IfcDatabase database, IfcId id, Entry<IfcId> referencedTimeSeries_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> timeSeriesReferences_2) : this(database, id, referencedTimeSeries_1, timeSeriesReferences_2, ComputeContentHash(referencedTimeSeries_1, timeSeriesReferences_2))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object, which lets Spawn build a throwaway probe with a null
		/// database and IfcId.Null purely for lookup.
		/// </summary>
		private IfcTimeSeriesReferenceRelationship(IfcDatabase database, IfcId id, Entry<IfcId> referencedTimeSeries_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> timeSeriesReferences_2, uint contentHash) : base(database, id, contentHash)
		{
			ReferencedTimeSeries = referencedTimeSeries_1;
			TimeSeriesReferences = timeSeriesReferences_2;
		}

		/// <summary>
		/// Deduplicates by content. The probe is passed to ExistingIfcId, and a non-null result
		/// means equal objects already exist, so the one with the smallest Id is returned.
		/// Otherwise the new object gets MaxIfcId()+1 and is registered explicitly, because the
		/// private constructor does not do it.
		/// </summary>
		public static IfcTimeSeriesReferenceRelationship Spawn(IfcDatabase db, Entry<IfcId> referencedTimeSeries_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> timeSeriesReferences_2)
		{
			uint wcontentHash = ComputeContentHash(referencedTimeSeries_1, timeSeriesReferences_2);
			IEnumerable<IfcId> xequals = db.ExistingIfcId(new IfcTimeSeriesReferenceRelationship(null, IfcId.Null, referencedTimeSeries_1, timeSeriesReferences_2, wcontentHash));
			if (xequals != null)
			{
				return (IfcTimeSeriesReferenceRelationship)db.GetObject(new IfcId(xequals.Select(x => x.Id).Min()));
			}
			else
			{
				IfcTimeSeriesReferenceRelationship o = new IfcTimeSeriesReferenceRelationship(db, new IfcId(db.MaxIfcId() + 1), referencedTimeSeries_1, timeSeriesReferences_2, wcontentHash);
				o.AddToDatabase();
				return o;
			}
		}

		/// <summary>
		/// Reads attributes by position, and a missing position is treated as "$". A parse failure
		/// logs a warning, substitutes a Null entry and clears success, but the object is still
		/// constructed and therefore still added to the database.
		/// </summary>
		public static (bool, IfcBase) TryTimeSeriesReferenceRelationshipFromIfcString(IfcDatabase database, IfcId id, Uuid c, List<string> data)
		{
			string str;
			bool success = true;
			str = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> vreferencedTimeSeries_1))
			{
				success = false;
				Obtevia.Messages.Handle(Messages.Type.Warning, "IfcTimeSeriesReferenceRelationship " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				vreferencedTimeSeries_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 1 < data.Count ? data[1] : "$";
			// The reference list is parsed with the SELECT parser, which needs the database; on
			// failure it falls back to the shared empty id collection rather than null.
			if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> vtimeSeriesReferences_2))
			{
				success = false;
				Obtevia.Messages.Handle(Messages.Type.Warning, "IfcTimeSeriesReferenceRelationship " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				vtimeSeriesReferences_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (success, new IfcTimeSeriesReferenceRelationship(database, id, vreferencedTimeSeries_1, vtimeSeriesReferences_2));
		}

		public override string ToString()
		{
			// Emits the attributes in the same order the parser reads them, index 0 then index 1,
			// so output can be read back in.
			return this.IfcId.ToIfcString() + "= IFCTIMESERIESREFERENCERELATIONSHIP(" + ReferencedTimeSeries.ToIfcString() + "," + TimeSeriesReferences.SelectToIfcString(Database) + ");";
		}

		/// <summary>
		/// Yields the single reference first, then each non-null id from the list. A list whose
		/// Data is not Value, or whose Value is null, contributes nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (ReferencedTimeSeries.Data == DataEntry.Value && !(ReferencedTimeSeries.Value.IsNull)) yield return ReferencedTimeSeries.Value;
			if (TimeSeriesReferences.Data == DataEntry.Value && TimeSeriesReferences.Value != null)
			{
				foreach (var item in TimeSeriesReferences.Value.Where(id => !id.IsNull))
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Every id, including this object's own, is translated through map before the copy is
		/// constructed in other, where the public constructor registers it.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId wid = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> wreferencedTimeSeries_1 = ReferencedTimeSeries.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> wtimeSeriesReferences_2 = TimeSeriesReferences.IfcIdCopy(map);
			new IfcTimeSeriesReferenceRelationship(other, wid, wreferencedTimeSeries_1, wtimeSeriesReferences_2);
		}

		/// <summary>
		/// With no GlobalId or owner history to check, data equality reduces to content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				IfcTimeSeriesReferenceRelationship vitem = item as IfcTimeSeriesReferenceRelationship;
				if (vitem != null)
				{
					return
					(ReferencedTimeSeries == vitem.ReferencedTimeSeries) &&
					TimeSeriesReferences.ContentEqualsExpressSet(vitem.TimeSeriesReferences);
				}
			}
			return false;
		}

		/// <summary>
		/// Must hash the same attributes that SameContent compares, so equal content gives equal
		/// hashes for the Spawn lookup.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> referencedTimeSeries_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> timeSeriesReferences_2)
		{
			Crc32 c = new Crc32();
			c.Add(referencedTimeSeries_1);
			c.AddExpressSet(timeSeriesReferences_2);
			return c.Inverse;
		}

		/// <summary>
		/// Marks this relationship as an add-on of the time series it references. With no
		/// referenced series it is attached to nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (ReferencedTimeSeries.Data == DataEntry.Value && !(ReferencedTimeSeries.Value.IsNull)) return new[] { ReferencedTimeSeries.Value };
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// When hashed as an add-on of the referenced series, that reference is skipped, matching
		/// DeepEquals. The hash then folds in this object's own add-ons, and z stays null when
		/// addOns is null or has no entry for this id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 w = new Crc32();
			if (!callAsAddOn) w.AddDeepHash(Database, ReferencedTimeSeries, addOns);
			w.AddDeepHashExpressSet(Database, TimeSeriesReferences, addOns);
			List<IfcId> z = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> zaddOns) ? zaddOns : null;
			w.Add(SharedDeepComparison.DeepHashExpressSet(Database, z, addOns, true));
			return w.Inverse;
		}

		/// <summary>
		/// Checks run in the same order as DeepHash and stop at the first mismatch. Each side's
		/// add-on list is looked up in its own dictionary, because the two objects may live in
		/// different databases with different ids.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			IfcTimeSeriesReferenceRelationship vitem = item as IfcTimeSeriesReferenceRelationship;
			if (vitem == null) return false;
			if (!callAsAddOn && !Database.DeepEquals(ReferencedTimeSeries, thisAddOns, vitem.Database, vitem.ReferencedTimeSeries, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(TimeSeriesReferences, thisAddOns, vitem.Database, vitem.TimeSeriesReferences, itemAddOns)) return false;
			List<IfcId> z = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> zaddOns) ? zaddOns : null;
			List<IfcId> zitem = itemAddOns != null && itemAddOns.TryGetValue(vitem.IfcId, out List<IfcId> zitemaddOns) ? zitemaddOns : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, z, thisAddOns, vitem.Database, zitem, itemAddOns, true);
		}
	}

	/// <summary>
	/// Unlike the relationship, identity comes from GlobalId, so two schedules with equal content
	/// but different GlobalIds are distinct objects.
	/// </summary>
	public sealed class IfcTimeSeriesSchedule : IfcControl
	{
		/// <summary>
		/// A list of ids compared with plain ContentEquals in SameContent and written out with the
		/// SELECT serializer.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> ApplicableDates;
		public readonly Entry<IfcTimeSeriesScheduleTypeEnum> TimeSeriesScheduleType;
		public readonly Entry<IfcId> TimeSeries;
		
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcTimeSeriesSchedule;
		}

		/// <summary>
		/// The content hash leaves out globalId and ownerHistory, so it reflects only descriptive
		/// content.
		/// </summary>
		public IfcTimeSeriesSchedule(IfcDatabase database, IfcId id, Uuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> applicableDates_6, Entry<IfcTimeSeriesScheduleTypeEnum> timeSeriesScheduleType_7, Entry<IfcId> timeSeries_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, applicableDates_6, timeSeriesScheduleType_7, timeSeries_8, ComputeContentHash(name_3, description_4, objectType_5, applicableDates_6, timeSeriesScheduleType_7, timeSeries_8))
		{
			AddToDatabase();
		}

		private IfcTimeSeriesSchedule(IfcDatabase database, IfcId id, Uuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> applicableDates_6, Entry<IfcTimeSeriesScheduleTypeEnum> timeSeriesScheduleType_7, Entry<IfcId> timeSeries_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
		{
			ApplicableDates = applicableDates_6;
			TimeSeriesScheduleType = timeSeriesScheduleType_7;
			TimeSeries = timeSeries_8;
		}

		public static IfcTimeSeriesSchedule Spawn(IfcDatabase db, Uuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> applicableDates_6, Entry<IfcTimeSeriesScheduleTypeEnum> timeSeriesScheduleType_7, Entry<IfcId> timeSeries_8)
		{
			// Refuses a GlobalId already in the database instead of reusing the existing object.
			// Otherwise the schedule gets MaxIfcId()+1 and is registered by the public
			// constructor.
			if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcTimeSeriesSchedule.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcTimeSeriesSchedule(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, applicableDates_6, timeSeriesScheduleType_7, timeSeries_8);
		}

		/// <summary>
		/// Index 0 is not read here because the GlobalId arrives already parsed as globalId_1, so
		/// parsing starts at index 1. As with the relationship, any failure still yields a
		/// registered object with Null fallbacks.
		/// </summary>
		public static (bool, IfcBase) TryTimeSeriesScheduleFromIfcString(IfcDatabase database, IfcId id, Uuid globalId_1, List<string> data)
		{
			string str;
			bool success = true;
			str = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> vownerHistory_2))
			{
				success = false;
				Obtevia.Messages.Handle(Messages.Type.Warning, "IfcTimeSeriesSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				vownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> vname_3))
			{
				success = false;
				Obtevia.Messages.Handle(Messages.Type.Warning, "IfcTimeSeriesSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				vname_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> vdescription_4))
			{
				success = false;
				Obtevia.Messages.Handle(Messages.Type.Warning, "IfcTimeSeriesSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				vdescription_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> vobjectType_5))
			{
				success = false;
				Obtevia.Messages.Handle(Messages.Type.Warning, "IfcTimeSeriesSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				vobjectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			str = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> vapplicableDates_6))
			{
				success = false;
				Obtevia.Messages.Handle(Messages.Type.Warning, "IfcTimeSeriesSchedule " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				vapplicableDates_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			str = 6 < data.Count ? data[6] : "$";
			// On failure the enum falls back to a Null entry carrying
			// IfcTimeSeriesScheduleTypeEnum.NULL.
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcTimeSeriesScheduleTypeEnum> vtimeSeriesScheduleType_7))
			{
				success = false;
				Obtevia.Messages.Handle(Messages.Type.Warning, "IfcTimeSeriesSchedule " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcTimeSeriesScheduleTypeEnum> from " + str);
				vtimeSeriesScheduleType_7 = new Entry<IfcTimeSeriesScheduleTypeEnum>(DataEntry.Null, IfcTimeSeriesScheduleTypeEnum.NULL);
			}
			str = 7 < data.Count ? data[7] : "$";
			if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> vtimeSeries_8))
			{
				success = false;
				Obtevia.Messages.Handle(Messages.Type.Warning, "IfcTimeSeriesSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
				vtimeSeries_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			return (success, new IfcTimeSeriesSchedule(database, id, globalId_1, vownerHistory_2, vname_3, vdescription_4, vobjectType_5, vapplicableDates_6, vtimeSeriesScheduleType_7, vtimeSeries_8));
		}

		public override string ToString()
		{
			// Attribute order here, GlobalId through TimeSeries, matches data indexes 0 to 7 in
			// the parser.
			return this.IfcId.ToIfcString() + "= IFCTIMESERIESSCHEDULE(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ApplicableDates.SelectToIfcString(Database) + "," + TimeSeriesScheduleType.ToIfcString() + "," + TimeSeries.ToIfcString() + ");";
		}

		/// <summary>
		/// Starts with the ids the IfcControl base reports, then adds the non-null applicable dates
		/// and finally the time series, if set.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds())
			{
				yield return item;
			}
			if (ApplicableDates.Data == DataEntry.Value && ApplicableDates.Value != null)
			{
				foreach (var item in ApplicableDates.Value.Where(id => !id.IsNull))
				{
					yield return item;
				}
			}
			if (TimeSeries.Data == DataEntry.Value && !(TimeSeries.Value.IsNull)) yield return TimeSeries.Value;
		}

		/// <summary>
		/// GlobalId and the schedule type are copied unchanged because they are not ids; every
		/// IfcId-valued attribute goes through map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId wid = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> wownerHistory_2 = OwnerHistory.IfcIdCopy(map);
			Entry<IfcId> wname_3 = Name.IfcIdCopy(map);
			Entry<IfcId> wdescription_4 = Description.IfcIdCopy(map);
			Entry<IfcId> wobjectType_5 = ObjectType.IfcIdCopy(map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> wapplicableDates_6 = ApplicableDates.IfcIdCopy(map);
			Entry<IfcId> wtimeSeries_8 = TimeSeries.IfcIdCopy(map);
			new IfcTimeSeriesSchedule(other, wid, GlobalId, wownerHistory_2, wname_3, wdescription_4, wobjectType_5, wapplicableDates_6, TimeSeriesScheduleType, wtimeSeries_8);
		}

		/// <summary>
		/// Data equality is content equality plus matching GlobalId and OwnerHistory.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item != null)
			{
				IfcTimeSeriesSchedule vitem = item as IfcTimeSeriesSchedule;
				if (vitem != null)
				{
					return
					(GlobalId == vitem.GlobalId) && 
					(OwnerHistory == vitem.OwnerHistory) && 
					SameContent(vitem);
				}
			}
			return false;
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				IfcTimeSeriesSchedule vitem = item as IfcTimeSeriesSchedule;
				if (vitem != null)
				{
					return
					(Name == vitem.Name) && 
					(Description == vitem.Description) && 
					(ObjectType == vitem.ObjectType) && 
					ApplicableDates.ContentEquals(vitem.ApplicableDates) && 
					(TimeSeriesScheduleType == vitem.TimeSeriesScheduleType) && 
					(TimeSeries == vitem.TimeSeries);
				}
			}
			return false;
		}

		/// <summary>
		/// The enum is hashed as its Data tag, followed by its value byte only when Data is Value.
		/// A Null entry adds one byte and a set entry adds two, so the placeholder value of an
		/// unset entry never affects the hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> applicableDates_6, Entry<IfcTimeSeriesScheduleTypeEnum> timeSeriesScheduleType_7, Entry<IfcId> timeSeries_8)
		{
			Crc32 c = new Crc32();
			c.Add(name_3);
			c.Add(description_4);
			c.Add(objectType_5);
			c.Add(applicableDates_6);
			c.Add((byte)timeSeriesScheduleType_7.Data);
			if (timeSeriesScheduleType_7.Data == DataEntry.Value) c.Add((byte)timeSeriesScheduleType_7.Value);
			c.Add(timeSeries_8);
			return c.Inverse;
		}

		/// <summary>
		/// A schedule is never an add-on of another object.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Same attribute set as ComputeContentHash, but each id is hashed through its referenced
		/// object, and the enum uses the same tag-then-value rule. callAsAddOn is not consulted
		/// because a schedule is never an add-on. The object's own add-ons are folded in last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 w = new Crc32();
			w.AddDeepHash(Database, Name, addOns);
			w.AddDeepHash(Database, Description, addOns);
			w.AddDeepHash(Database, ObjectType, addOns);
			w.AddDeepHash(Database, ApplicableDates, addOns);
			w.Add((byte)TimeSeriesScheduleType.Data);
			if (TimeSeriesScheduleType.Data == DataEntry.Value) w.Add((byte)TimeSeriesScheduleType.Value);
			w.AddDeepHash(Database, TimeSeries, addOns);
			List<IfcId> z = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> zaddOns) ? zaddOns : null;
			w.Add(SharedDeepComparison.DeepHashExpressSet(Database, z, addOns, true));
			return w.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			IfcTimeSeriesSchedule vitem = item as IfcTimeSeriesSchedule;
			if (vitem == null) return false;
			if (!Database.DeepEquals(Name, thisAddOns, vitem.Database, vitem.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, vitem.Database, vitem.Description, itemAddOns)) return false;
			if (!Database.DeepEquals(ObjectType, thisAddOns, vitem.Database, vitem.ObjectType, itemAddOns)) return false;
			if (!Database.DeepEquals(ApplicableDates, thisAddOns, vitem.Database, vitem.ApplicableDates, itemAddOns)) return false;
			// The enum has no referenced object, so it is compared directly as an entry rather
			// than through Database.DeepEquals.
			if (TimeSeriesScheduleType != vitem.TimeSeriesScheduleType) return false;
			if (!Database.DeepEquals(TimeSeries, thisAddOns, vitem.Database, vitem.TimeSeries, itemAddOns)) return false;
			// Own add-ons are compared last, each side looked up in its own dictionary by its own
			// id.
			List<IfcId> z = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> zaddOns) ? zaddOns : null;
			List<IfcId> zitem = itemAddOns != null && itemAddOns.TryGetValue(vitem.IfcId, out List<IfcId> zitemaddOns) ? zitemaddOns : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, z, thisAddOns, vitem.Database, zitem, itemAddOns, true);
		}
	}
}
