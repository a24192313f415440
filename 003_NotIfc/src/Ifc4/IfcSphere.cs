/*
 * Represents an IFC4 sphere primitive held in an IfcDatabase: a placement reference inherited from
 * IfcCsgPrimitive3D plus a radius. There is no global id, so identity rests on content alone.
 * Spawn returns a record that the database's ExistingIfcId lookup reports instead of adding a
 * duplicate, and SameData is simply SameContent. A CRC32 over position and radius is the content
 * hash. DeepHash and DeepEquals follow the position into the database and include the sphere's
 * add-ons.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using ValueTupleBoolAndIfcBase = System.ValueTuple<bool, NotIfc.Ifc4.IfcBase>;

namespace NotIfc.Ifc4
{
	public sealed class IfcSphere : IfcCsgPrimitive3D
	{
		/// <summary>
		/// A plain number, copied unchanged by AddCopyTo and SpawnDeepCopyTo and compared directly
		/// rather than through the database.
		/// </summary>
		public readonly Entry<double> Radius;
		public sealed override IfcClassId ClassId() { return IfcClassId.IfcSphere; }
		public IfcSphere(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2) : this(database, id, position_1, radius_2, ComputeContentHash(position_1, radius_2)) { AddToDatabase(); }
		private IfcSphere(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2, uint contentHash) : base(database, id, position_1, contentHash) { Radius = radius_2; }
		public static IfcSphere Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> radius_2)
		{
			var contentHash = ComputeContentHash(position_1, radius_2);
			// A probe with no database and a null id asks db for records whose content matches.
			var existing = db.ExistingIfcId(new IfcSphere(null, IfcId.Null, position_1, radius_2, contentHash));
			// If any match, the one with the smallest id is returned and nothing is added; for
			// example, matches 12 and 7 give record 7. No DeepEquals check is made here, unlike
			// SpawnDeepCopyTo.
			if (existing != null) { return (IfcSphere)db.GetObject(new IfcId(existing.Select(x => x.Id).Min())); }
			// Otherwise the new record takes one past the highest id in db.
			var result = new IfcSphere(db, new IfcId(db.MaxIfcId() + 1), position_1, radius_2, contentHash);
			result.AddToDatabase();
			return result;
		}
		/// <summary>
		/// Reads position from slot 0 and radius from slot 1. A missing slot reads as "$", and a
		/// failed parse logs an error, clears successful and substitutes a null entry, with 0.0 for
		/// the radius.
		/// </summary>
		public static ValueTupleBoolAndIfcBase TrySphereFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string s;
			bool successful = true;
			s = 0 < data.Count ? data[0] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> position_1)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSphere " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<double> radius_2)) { successful = false; Messages.Handle(Messages.Type.Error, "IfcSphere " + id.ToIfcString() + " : Cannot parse Entry<double> from " + s); radius_2 = new Entry<double>(DataEntry.Null, 0.0); }
			return new ValueTupleBoolAndIfcBase(successful, new IfcSphere(database, id, position_1, radius_2));
		}
		public sealed override string ToString() { return "" + IfcId.ToIfcString() + "= IFCSPHERE(" + Position.ToIfcString() + "," + Radius.ToIfcString() + ");"; }
		/// <summary>
		/// Adds no references of its own; only what the base reports, including the position, is
		/// returned.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
		public sealed override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId ifcId_1 = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> position_2 = Position.IfcIdCopy(map);

			// Position is translated through map and Radius is copied as is; the public
			// constructor registers the copy in other.
			new IfcSphere(other, ifcId_1, position_2, Radius);
		}
		public sealed override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// If the sphere is not yet mapped, its position is spawned into target first. The
			// lowest-id candidate that DeepEquals this sphere is reused; otherwise a new record is
			// added at MaxIfcId()+1, recorded in map, and its add-ons are copied with it as hook.
			if (!map.ContainsKey(this.IfcId))
			{
				Entry<IfcId> position_2 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var targetContentHash = ComputeContentHash(position_2, Radius);
				var existing = target.ExistingIfcId(new IfcSphere(null, IfcId.Null, position_2, Radius, targetContentHash));
				if (existing != null)
				{
					foreach (var ex in existing.OrderBy(x => x.Id))
					{
						var ifcB = (IfcSphere)target.GetObject(ex);
						if (DeepEquals(thisAddOns, ifcB, targetAddOns, false)) { map.Add(this.IfcId, ex); return; }
					}
				}
				var result = new IfcSphere(target, new IfcId(target.MaxIfcId() + 1), position_2, Radius, targetContentHash);
				result.AddToDatabase();
				map.Add(this.IfcId, result.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null) 
				{
					foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null)) { addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId); }
				}
			}
		}
		public sealed override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// With no global id or owner history, data equality is content equality.
		/// </summary>
		public sealed override bool SameData(IIfcBase item) { return SameContent(item); }
		public sealed override bool SameContent(IIfcBase item) { if (item != null) { if (item is IfcSphere other) { if (this.Position == other.Position) { if (this.Radius == other.Radius) { return true; } } } } return false; }
		private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> radius_2) { Crc32 acc = new Crc32(); acc.Add(position_1); acc.Add(radius_2); return acc.Inverse; }
		public sealed override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 acc = new Crc32();
			acc.AddDeepHash(Database, Position, addOns);
			acc.Add(Radius);
			var addOn = addOns != null && addOns.TryGetValue(IfcId, out var ao) ? ao : null;
			// The add-on list under this id is hashed as a set, so add-ons also affect the deep
			// hash.
			acc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
			return acc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcSphere other)) { return false; }
			if (!Database.DeepEquals(Position, thisAddOns, other.Database, other.Position, itemAddOns)) { return false; }
			// Radius is compared directly, after the position has been followed into each side's
			// database. The add-on lists are compared last as sets.
			if (Radius != other.Radius) { return false; }
			var thisAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tao) ? tao : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var oao) ? oao : null;
			return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, other.Database, itemAddOn, itemAddOns, true);
		}
	}
}
