/*
 * Models a composite curve on a surface that serves as a boundary and adds no fields of its own:
 * the segment list and self-intersect flag are passed to IfcCompositeCurveOnSurface. It follows
 * the same lifecycle as the boolean result type: parsing from a parameter list, Spawn with reuse
 * of a stored duplicate, and copying by AddCopyTo and SpawnDeepCopyTo. Comparison uses a CRC32
 * content hash and a shallow SameContent, while DeepHash and DeepEquals follow each segment id and
 * the add-on lists.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public class IfcBoundaryCurve : IfcCompositeCurveOnSurface
	{
		/// <summary>
		/// SameContent and DeepEquals check this value, so a subclass reporting a different id
		/// compares unequal.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcBoundaryCurve; }

		/// <summary>
		/// Registers the new object in database after the base constructor stores the fields. The
		/// protected overload does not register, so probes and Spawn can build unregistered
		/// instances.
		/// </summary>
		public IfcBoundaryCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
			: this(database, id, segments_1, selfIntersect_2, ComputeContentHash(segments_1, selfIntersect_2))
		{ AddToDatabase(); }

		protected IfcBoundaryCurve(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2, uint contentHash)
			: base(database, id, segments_1, selfIntersect_2, contentHash)
		{ }

		/// <summary>
		/// Among matching ids the smallest is returned. Only when there is no match is a new object
		/// added at MaxIfcId()+1.
		/// </summary>
		public static IfcBoundaryCurve Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
		{
			uint contentHash = ComputeContentHash(segments_1, selfIntersect_2);
			IEnumerable<IfcId> existsAlready = db.ExistingIfcId(new IfcBoundaryCurve(null, IfcId.Null, segments_1, selfIntersect_2, contentHash));
			if (existsAlready != null) return (IfcBoundaryCurve)db.GetObject(new IfcId(existsAlready.Select((IfcId x) => x.Id).Min()));

			var newInstance = new IfcBoundaryCurve(db, new IfcId(db.MaxIfcId() + 1), segments_1, selfIntersect_2, contentHash);
			newInstance.AddToDatabase();
			return newInstance;
		}


		/// <summary>
		/// Parameters are positional, with Segments first. A missing or unparsable one yields a
		/// Null entry, an error message and a false flag, but the object is still created and
		/// registered. A failed segment list falls back to ImportIO.EmptyIfcIdCollection rather
		/// than null, so code that reads the collection of a Null entry gets an empty collection.
		/// </summary>
		public static (bool, IfcBase) TryBoundaryCurveFromIfcString(IfcDatabase database, IfcId id, QGuid qGuid, List<string> data)
		{
			// (Segments,SelfIntersect)
			bool success = true;
			string p; // PARAMETER

			p = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<ReadOnlyCollection<IfcId>> segments_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcBoundaryCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + p);
				segments_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			p = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(p, out Entry<LOGICAL> selfIntersect_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcBoundaryCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<LOGICAL> from " + p);
				selfIntersect_2 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}

			return (success, new IfcBoundaryCurve(database, id, segments_1, selfIntersect_2));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= " + "IFCBOUNDARYCURVE" + "(" +
				ImportIO.ToIfcString(Segments) + "," +
				ImportIO.ToIfcString(SelfIntersect) + ");";
		}

		/// <summary>
		/// The segment ids are held by the base type, so its reference list is used unchanged.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
			=> base.ReferencedIfcIds();

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id = this.IfcId.IfcIdCopy(map);
			// Only Segments holds ids and needs remapping; SelfIntersect is a LOGICAL value copied
			// as is.
			var segments_temp = Segments.IfcIdCopy(map);
			var newInstance = new IfcBoundaryCurve(other, id, segments_temp, SelfIntersect);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				// Segments are spawned into target first, so the hash and the duplicate probe use
				// target ids.
				var segments = Segments.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				uint contentHash = ComputeContentHash(segments, SelfIntersect);
				IEnumerable<IfcId> existsAlready = target.ExistingIfcId(new IfcBoundaryCurve(null, IfcId.Null, segments, SelfIntersect, contentHash));
				// The first deeply equal candidate in ascending id order is reused and mapped, and
				// add-ons are then not spawned.
				if (existsAlready != null)
					foreach (var i in existsAlready.OrderBy(x => x.Id))
						if (DeepEquals(thisAddOns, (((IfcBoundaryCurve)target.GetObject(i))), targetAddOns, false))
						{ map.Add(this.IfcId, i); return; }

				var newInstance = new IfcBoundaryCurve(target, new IfcId(target.MaxIfcId() + 1), segments, SelfIntersect, contentHash);
				newInstance.AddToDatabase();
				map.Add(this.IfcId, newInstance.IfcId);

				// Add-ons are spawned only for a newly created object and hook onto its new id.
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnIds) && addOnIds != null)
					foreach (var addOn in addOnIds.Select((id) => Database.GetObject(id)).Where((x) => x != null))
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
			}
		}

		/// <summary>
		/// AddOnTo reports no hosts for this type, so there is nothing to attach.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{ }

		public override bool SameData(IIfcBase item) => SameContent(item);
		public override bool SameContent(IIfcBase item)
		{
			// Segments are compared through ContentEquals on the stored ids and SelfIntersect with
			// !=; neither comparison follows ids into the database.
			if (item == null
				|| !(item is IfcBoundaryCurve _item)
				|| IfcClassId.IfcBoundaryCurve != _item.ClassId()
				|| !Segments.ContentEquals(_item.Segments)
				|| SelfIntersect != _item.SelfIntersect
				)
				return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> segments_1, Entry<LOGICAL> selfIntersect_2)
		{
			// The segment entry is hashed with the Crc32.Add overload that takes the entry, and
			// SelfIntersect with ImportIO.Add, in the same field order that DeepHash uses.
			var crc32 = new Crc32();
			// Segments
			crc32.Add(segments_1);
			// SelfIntersect
			ImportIO.Add(crc32, selfIntersect_2);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			// Unlike ComputeContentHash, segments are hashed by the content they refer to in
			// Database, so equal curves in different databases with different ids can hash alike.
			// The add-on set is then folded in.
			var crc32 = new Crc32();
			// Segments
			ImportDeepComparison.AddDeepHash(crc32, Database, Segments, addOns);
			// SelfIntersect
			ImportIO.Add(crc32, SelfIntersect);

			List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> _thisAddOns)) ? _thisAddOns : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));

			return crc32.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null
				|| !(item is IfcBoundaryCurve _item)
				|| IfcClassId.IfcBoundaryCurve != _item.ClassId()
				|| !ImportDeepComparison.DeepEquals(Database, Segments, thisAddOns, _item.Database, _item.Segments, itemAddOns)
				|| SelfIntersect != _item.SelfIntersect
				)
				return false;

			// Each object's add-on list comes from its own map, and a missing map or entry yields
			// null before the sets are compared.
			List<IfcId> _thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> __thisAddOns)) ? __thisAddOns : null;
			List<IfcId> _itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out List<IfcId> __itemAddOns)) ? __itemAddOns : null;

			return SharedDeepComparison.DeepEqualsExpressSet(Database, _thisAddOns, thisAddOns, _item.Database, _itemAddOns, itemAddOns, true);
		}
	}
}
