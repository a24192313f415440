/*
 * Holds a day, month and year triple with no GUID, so records are identified purely by content.
 * Spawn reuses an existing record with equal content instead of adding a duplicate, and SameData
 * is the same test as SameContent. The file parser builds objects directly with their given ids
 * and always registers them. Since no attribute references another record, hashing and deep
 * comparison use the three integers plus any add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcCalendarDate : IfcBase, IIfcDateTimeSelect, IIfcMetricValueSelect, IIfcObjectReferenceSelect
	{
		public readonly Entry<Int32> DayComponent;
		public readonly Entry<Int32> MonthComponent;
		public readonly Entry<Int32> YearComponent;

		public override IfcClassId ClassId() => IfcClassId.IfcCalendarDate;

		/// <summary>
		/// Public construction always registers the object; the hash is computed first so it can be
		/// passed down to the base.
		/// </summary>
		public IfcCalendarDate(IfcDatabase database, IfcId id, Entry<Int32> dayComponent_1, Entry<Int32> monthComponent_2, Entry<Int32> yearComponent_3)
			: this(database, id, dayComponent_1, monthComponent_2, yearComponent_3, ComputeContentHash(dayComponent_1, monthComponent_2, yearComponent_3))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object. Spawn uses it both for an unregistered lookup probe and
		/// for the real new object.
		/// </summary>
		private IfcCalendarDate(IfcDatabase database, IfcId id, Entry<Int32> dayComponent_1, Entry<Int32> monthComponent_2, Entry<Int32> yearComponent_3, uint contentHash)
			: base(database, id, contentHash)
		{
			DayComponent = dayComponent_1;
			MonthComponent = monthComponent_2;
			YearComponent = yearComponent_3;
		}

		public static IfcCalendarDate Spawn(IfcDatabase db, Entry<Int32> dayComponent_1, Entry<Int32> monthComponent_2, Entry<Int32> yearComponent_3)
		{
			var contentHash = ComputeContentHash(dayComponent_1, monthComponent_2, yearComponent_3);
			// The probe has no database and a Null id and is never added. It only carries the
			// content and hash that ExistingIfcId matches against.
			var previouslySpawned = db.ExistingIfcId(new IfcCalendarDate(null, IfcId.Null, dayComponent_1, monthComponent_2, yearComponent_3, contentHash));
			if (previouslySpawned != null)
				return (IfcCalendarDate)db.GetObject(new IfcId(previouslySpawned.Select(x => x.Id).Min()));

			// Otherwise the next free id is used. Because the private constructor skipped
			// registration, the object is added explicitly on the next line.
			var item = new IfcCalendarDate(db, new IfcId(db.MaxIfcId() + 1), dayComponent_1, monthComponent_2, yearComponent_3, contentHash);
			item.AddToDatabase();
			return item;
		}

		/// <summary>
		/// globalId_0 is not used. data[0] to data[2] hold day, month and year, and each falls back
		/// to a Null entry with value 0 on a parse failure. The object is built and registered even
		/// when ok is false.
		/// </summary>
		public static (bool, IfcBase) TryCalendarDateFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_0, List<string> data)
		{
			bool ok = true;
			string s;

			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<Int32> dayComponent_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCalendarDate " + id.ToIfcString() + " : Cannot parse Entry<int> from " + s);
				dayComponent_1 = new Entry<Int32>(DataEntry.Null, 0);
			}

			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<Int32> monthComponent_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCalendarDate " + id.ToIfcString() + " : Cannot parse Entry<int> from " + s);
				monthComponent_2 = new Entry<Int32>(DataEntry.Null, 0);
			}

			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<Int32> yearComponent_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCalendarDate " + id.ToIfcString() + " : Cannot parse Entry<int> from " + s);
				yearComponent_3 = new Entry<Int32>(DataEntry.Null, 0);
			}

			return (ok, new IfcCalendarDate(database, id, dayComponent_1, monthComponent_2, yearComponent_3));
		}

		public override string ToString() => IfcId.ToIfcString() + "= IFCCALENDARDATE(" + DayComponent.ToIfcString() + "," + MonthComponent.ToIfcString() + "," + YearComponent.ToIfcString() + ");";

		/// <summary>
		/// None of the three integers refers to another record, so there is nothing to list.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Only this object's id goes through map; the three integers are copied as they are.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var myId_11 = IfcId.IfcIdCopy(map);
			new IfcCalendarDate(other, myId_11, DayComponent, MonthComponent, YearComponent);
		}

		/// <summary>
		/// With no GUID or owner history, identity and content are the same test.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcCalendarDate realItem)
				if (DayComponent == realItem.DayComponent)
					if (MonthComponent == realItem.MonthComponent)
						if (YearComponent == realItem.YearComponent)
							return true;

			return false;
		}

		private static uint ComputeContentHash(Entry<Int32> dayComponent_1, Entry<Int32> monthComponent_2, Entry<Int32> yearComponent_3)
		{
			var crc = new Crc32();
			crc.Add(dayComponent_1);
			crc.Add(monthComponent_2);
			crc.Add(yearComponent_3);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// There are no reference attributes, so the plain values are hashed directly, followed by
		/// the add-on hash; addOns may be null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.Add(DayComponent);
			crc.Add(MonthComponent);
			crc.Add(YearComponent);
			List<IfcId> addOn = null;
			addOns?.TryGetValue(this.IfcId, out addOn);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;

			if (!(item is IfcCalendarDate realItem))
				return false;

			if (DayComponent != realItem.DayComponent)
				return false;
			if (MonthComponent != realItem.MonthComponent)
				return false;
			if (YearComponent != realItem.YearComponent)
				return false;
			List<IfcId> thisAddOn = null;
			thisAddOns?.TryGetValue(this.IfcId, out thisAddOn);
			List<IfcId> itemAddOn = null;
			itemAddOns?.TryGetValue(realItem.IfcId, out itemAddOn);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, realItem.Database, itemAddOn, itemAddOns, true);
		}
	}
}
