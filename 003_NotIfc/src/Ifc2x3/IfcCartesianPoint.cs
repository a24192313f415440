/*
 * Stores a point as a list of coordinate doubles and, like other GUID-less records, is
 * deduplicated by content. Spawn returns the lowest-id existing point whose content matches before
 * it creates a new one. The parser always builds and registers the point, falling back to a Null
 * entry with an empty coordinate list. Hashing and comparisons look only at Coordinates and the
 * add-on list, because the point references no other record.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcCartesianPoint : IfcPoint, IIfcTrimmingSelect
	{
		public readonly Entry<ReadOnlyCollection<Double>> Coordinates;

		public override IfcClassId ClassId() => IfcClassId.IfcCartesianPoint;

		public IfcCartesianPoint(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<Double>> coordinates_1)
			: this(database, id, coordinates_1, ComputeContentHash(coordinates_1))
		{
			AddToDatabase();
		}

		private IfcCartesianPoint(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<Double>> coordinates_1, uint contentHash)
			: base(database, id, contentHash)
		{
			Coordinates = coordinates_1;
		}

		public static IfcCartesianPoint Spawn(IfcDatabase db, Entry<ReadOnlyCollection<Double>> coordinates_1)
		{
			var contentHash = ComputeContentHash(coordinates_1);
			// This probe object has no database and is used only to look up an equal point; it is
			// never registered.
			var previouslySpawned = db.ExistingIfcId(new IfcCartesianPoint(null, IfcId.Null, coordinates_1, contentHash));
			if (previouslySpawned != null)
				return (IfcCartesianPoint)db.GetObject(new IfcId(previouslySpawned.Select(x => x.Id).Min()));

			// A new point gets the id after the current maximum. It is registered here because the
			// private constructor skips that step.
			var item = new IfcCartesianPoint(db, new IfcId(db.MaxIfcId() + 1), coordinates_1, contentHash);
			item.AddToDatabase();
			return item;
		}

		public static (bool, IfcBase) TryCartesianPointFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_0, List<string> data)
		{
			bool ok = true;
			string s;

			s = 0 < data.Count ? data[0] : "$";
			// Only data[0] is read, and an absent entry is parsed as $.
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<Double>> coordinates_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Error, "IfcCartesianPoint " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s);
				coordinates_1 = new Entry<ReadOnlyCollection<Double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection);
			}

			return (ok, new IfcCartesianPoint(database, id, coordinates_1));
		}

		public override string ToString() => IfcId.ToIfcString() + "= IFCCARTESIANPOINT(" + Coordinates.ToIfcString() + ");";

		public override IEnumerable<IfcId> ReferencedIfcIds() => Enumerable.Empty<IfcId>();

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var myId_11 = IfcId.IfcIdCopy(map);
			new IfcCartesianPoint(other, myId_11, Coordinates);
		}

		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item)
		{
			// Equality depends only on the coordinate list compared with ContentEquals.
			if (item is IfcCartesianPoint realItem)
				if (Coordinates.ContentEquals(realItem.Coordinates))
					return true;

			return false;
		}

		private static uint ComputeContentHash(Entry<ReadOnlyCollection<Double>> coordinates_1)
		{
			var crc = new Crc32();
			crc.Add(coordinates_1);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			crc.Add(Coordinates);
			List<IfcId> addOn = null;
			addOns?.TryGetValue(this.IfcId, out addOn);
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;

			if (!(item is IfcCartesianPoint realItem))
				return false;

			// Coordinates are numbers, not references, so deep equality uses the same
			// ContentEquals as SameContent.
			if (!Coordinates.ContentEquals(realItem.Coordinates))
				return false;
			List<IfcId> thisAddOn = null;
			thisAddOns?.TryGetValue(this.IfcId, out thisAddOn);
			List<IfcId> itemAddOn = null;
			itemAddOns?.TryGetValue(realItem.IfcId, out itemAddOn);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, realItem.Database, itemAddOn, itemAddOns, true);
		}
	}
}
