/*
 * Represents a 2D offset curve that points to a basis curve and stores a distance and a
 * self-intersect flag, with no global id of its own. Spawn and SpawnDeepCopyTo both reuse existing
 * objects: Spawn takes the lowest id among content matches, while SpawnDeepCopyTo also requires
 * deep equality. The content hash covers all three fields, and SameData reduces to SameContent
 * because there are no identity fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcOffsetCurve2D : IfcCurve
	{
		public readonly Entry<IfcId> BasisCurve;
		public readonly Entry<double> Distance;
		public readonly Entry<LOGICAL> SelfIntersect;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcOffsetCurve2D;
		}
		/// <summary>
		/// Registering constructor; the hash covers all three fields.
		/// </summary>
		public IfcOffsetCurve2D(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3) : this(database, id, basisCurve_1, distance_2, selfIntersect_3, ComputeContentHash(basisCurve_1, distance_2, selfIntersect_3))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Unregistered constructor, used for lookup probes with a null database and for objects
		/// registered afterwards.
		/// </summary>
		private IfcOffsetCurve2D(IfcDatabase database, IfcId id, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3, uint contentHash) : base(database, id, contentHash)
		{
			BasisCurve = basisCurve_1;
			Distance = distance_2;
			SelfIntersect = selfIntersect_3;
		}
		/// <summary>
		/// Returns an existing object rather than creating a duplicate: any match for the probe is
		/// resolved to the smallest id, with no DeepEquals check. For example, matches with ids 12
		/// and 7 return object 7; with no match, a new object gets MaxIfcId() + 1.
		/// </summary>
		public static IfcOffsetCurve2D Spawn(IfcDatabase db, Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3)
		{
			var hash = ComputeContentHash(basisCurve_1, distance_2, selfIntersect_3);
			var existingIds = db.ExistingIfcId(new IfcOffsetCurve2D(null, IfcId.Null, basisCurve_1, distance_2, selfIntersect_3, hash));
			if (existingIds != null)
			{
				return (IfcOffsetCurve2D)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			}
			var newObject = new IfcOffsetCurve2D(db, new IfcId(db.MaxIfcId() + 1), basisCurve_1, distance_2, selfIntersect_3, hash);
			newObject.AddToDatabase();
			return newObject;
		}
		/// <summary>
		/// Reads data[0] to data[2]; globalId_1 is unused because this type has none. Missing
		/// positions count as "$". Each failed field is reported, replaced by a null entry (0 for
		/// the distance) and clears the success flag, while the object is still built.
		/// </summary>
		public static (bool, IfcBase) TryOffsetCurve2DFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			string optional;
			var success = true;
			optional = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(optional, out Entry<IfcId> basisCurve_1))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcOffsetCurve2D)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(IfcId)}> from {optional}");
				basisCurve_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			optional = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(optional, out Entry<double> distance_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcOffsetCurve2D)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<double> from {optional}");
				distance_2 = new Entry<double>(DataEntry.Null, 0d);
			}
			optional = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(optional, out Entry<LOGICAL> selfIntersect_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, $"{nameof(IfcOffsetCurve2D)} {ImportIO.ToIfcString(id)} : Cannot parse Entry<{nameof(LOGICAL)}> from {optional}");
				selfIntersect_3 = new Entry<LOGICAL>(DataEntry.Null, LOGICAL.NULL);
			}
			// The public constructor registers the result under the given id.
			return (success, new IfcOffsetCurve2D(database, id, basisCurve_1, distance_2, selfIntersect_3));
		}
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCOFFSETCURVE2D("
			+ ImportIO.ToIfcString(BasisCurve) + ","
			+ ImportIO.ToIfcString(Distance) + ","
			+ ImportIO.ToIfcString(SelfIntersect)
			+ ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Reported only when the basis curve holds a non-null value; Distance and
			// SelfIntersect hold no ids.
			if (BasisCurve.Data == DataEntry.Value && !BasisCurve.Value.IsNull) yield return BasisCurve.Value;
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> basisCurve_1 = ImportExtensions.IfcIdCopy(BasisCurve, map);
			// Distance and SelfIntersect are copied as they are; only the basis curve id is
			// translated through map.
			new IfcOffsetCurve2D(other, newId, basisCurve_1, Distance, SelfIntersect);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Skipped when already mapped, so each source object is spawned into the target at
			// most once per map.
			if (!map.ContainsKey(IfcId))
			{
				// The basis curve is spawned first so that the hash and the probe use its target
				// id.
				Entry<IfcId> basisCurve_1 = ImportExtensions.IfcIdSpawn(BasisCurve, Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(basisCurve_1, Distance, SelfIntersect);

				var existingIds = target.ExistingIfcId(new IfcOffsetCurve2D(null, IfcId.Null, basisCurve_1, Distance, SelfIntersect, contentHash));
				if (existingIds != null)
				{
					// Unlike Spawn, each candidate, taken in ascending id order, must also be
					// deep-equal before it is reused.
					foreach (var existingId in from x in existingIds orderby x.Id select x)
					{
						var existing = (IfcOffsetCurve2D)target.GetObject(existingId);
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							map.Add(IfcId, existingId);
							return;
						}
					}
				}
				// No match: the new object takes the next id, is registered and mapped, and then
				// its add-ons are spawned against it.
				var newT = new IfcOffsetCurve2D(target, new IfcId(target.MaxIfcId() + 1), basisCurve_1, Distance, SelfIntersect, contentHash);
				newT.AddToDatabase();
				map.Add(IfcId, newT.IfcId);

				if (thisAddOns.TryGetValue(IfcId, out var refs) && refs != null)
				{
					foreach (var item in refs.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newT.IfcId);
					}
				}
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// With no global id or owner history, identity is just content.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		/// <summary>
		/// Each field is compared with its Entry equality operator; this method applies no
		/// tolerance to the distance.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			return item switch
			{
				IfcOffsetCurve2D i when BasisCurve == i.BasisCurve && Distance == i.Distance && SelfIntersect == i.SelfIntersect => true,
				_ => false
			};
		}
		private static uint ComputeContentHash(Entry<IfcId> basisCurve_1, Entry<double> distance_2, Entry<LOGICAL> selfIntersect_3)
		{
			var crc32 = new Obtevia.Crc32();
			ImportIO.Add(crc32, basisCurve_1);
			ImportIO.Add(crc32, distance_2);
			ImportIO.Add(crc32, selfIntersect_3);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			// Only the basis curve is hashed deeply through the database; the distance and flag
			// are added directly, as in ComputeContentHash.
			ImportDeepComparison.AddDeepHash(crc, Database, BasisCurve, addOns);
			ImportIO.Add(crc, Distance);
			ImportIO.Add(crc, SelfIntersect);
			var thisAddOn = addOns != null && addOns.TryGetValue(IfcId, out var thisAddOnValue) ? thisAddOnValue : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOn, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			var that = item as IfcOffsetCurve2D;
			if (that == null)
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, BasisCurve, thisAddOns, that.Database, that.BasisCurve, itemAddOns))
			{
				return false;
			}
			// Distance is compared without tolerance here, which matches the direct hashing in
			// DeepHash.
			if (Distance != that.Distance)
			{
				return false;
			}
			if (SelfIntersect != that.SelfIntersect)
			{
				return false;
			}
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnValue) ? thisAddOnValue : null;
			var thatAddOn = itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var thatAddOnValue) ? thatAddOnValue : null;
			// The add-on sets are compared last, each looked up under its own object's id, and a
			// missing map or entry passes null.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, that.Database, thatAddOn, itemAddOns, true);
		}
	}
}
