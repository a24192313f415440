/*
 * Defines the IFC2x3 sphere primitive, a CSG solid adding Radius to the inherited Position.
 * Spheres are deduplicated by content: Spawn hashes Position and Radius, probes the database with
 * an unregistered instance, and reuses the lowest-id match before creating a new one. Parsing and
 * copying go through the public constructor, which registers each object. SameData reduces to
 * SameContent because a sphere has no GlobalId or OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
	using Obtevia;
	using Messages = Obtevia.Messages;

	public sealed class IfcSphere : IfcCsgPrimitive3D
	{
		public readonly Entry<double> Radius;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcSphere;
		}

		public IfcSphere(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2) : this(database, id, position_1, radius_2, ComputeContentHash(position_1, radius_2))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Builds without registering, which lets Spawn create a throwaway probe with a null
		/// database and a null id.
		/// </summary>
		private IfcSphere(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> radius_2, uint contentHash) : base(database, id, position_1, contentHash)
		{
			this.Radius = radius_2;
		}
		public static IfcSphere Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> radius_2)
		{
			var contentHash = ComputeContentHash(position_1, radius_2);
			// When ExistingIfcId returns matches, the smallest id among them is returned, so
			// repeated spawns of the same sphere resolve to one object. For matches with ids 7 and
			// 12, object 7 comes back.
			var enumAe = db.ExistingIfcId(new IfcSphere(null, IfcId.Null, position_1, radius_2, contentHash));
			if (enumAe != null)
				return (IfcSphere)db.GetObject(new IfcId(enumAe.Select(x => x.Id).Min()));

			// With no match, the sphere takes the next free id and is registered here, because the
			// private constructor does not register.
			var _new = new IfcSphere(db, new IfcId(db.MaxIfcId() + 1), position_1, radius_2, contentHash);
			_new.AddToDatabase();
			return _new;
		}

		/// <summary>
		/// A sphere has no global id parameter, so Position is read from index 0 and Radius from
		/// index 1, with missing indices read as "$". A failed parse logs an error, sets success to
		/// false and substitutes a null entry (Radius 0). The sphere is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TrySphereFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string step_param;
            bool success = true;
			step_param = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<IfcId> position_1))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSphere " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + step_param);
				position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			step_param = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(step_param, out Entry<double> radius_2))
			{
				success = false;
				Messages.Handle(Messages.Type.ERROR, "IfcSphere " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + step_param);
				radius_2 = new Entry<double>(DataEntry.Null, 0);
			}

			return (success, new IfcSphere(database, id, position_1, radius_2));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSPHERE("
				 + ImportIO.ToIfcString(Position) + ","
				 + ImportIO.ToIfcString(Radius) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var _id = this.IfcId.IfcIdCopy(map);
			var _Position = Position.IfcIdCopy(map);
			_ = new IfcSphere(other, _id, _Position, this.Radius);
		}

		/// <summary>
		/// With no identity attributes, data equality is content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item != null)
			{
				var _item = item as IfcSphere;
				if (_item != null)
				{
					if (Position == _item.Position)
					{
						if (this.Radius == _item.Radius)
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		

		/// <summary>
		/// Hashes Position by its raw id together with Radius. Spawn's duplicate probe relies on
		/// this value.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> radius_2)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, position_1);
			ImportIO.Add(crc, radius_2);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Position is hashed through the database by what it references, and Radius directly as in
		/// the content hash. Add-ons listed under this IfcId are folded in last as a set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn = false)
		{
			var crc = new Crc32();
			crc.AddDeepHash(Database, Position, addOns);
			ImportIO.Add(crc, Radius);
			List<IfcId> look;
			List<IfcId> addOnsOfThis = addOns != null && addOns.TryGetValue(IfcId, out look) ? look : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsOfThis, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Mirrors DeepHash: Position is compared structurally across the two databases, Radius
		/// directly, then each object's own add-on list as a set.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn = false)
		{
			if (item == null)
				return false;
			var _item = item as IfcSphere;
			if (_item == null)
				return false;
			if (!Database.DeepEquals(Position, thisAddOns, _item.Database, _item.Position, itemAddOns))
				return false;
			if (this.Radius != _item.Radius)
				return false;
			List<IfcId> look;
			List<IfcId> thisAddOnsOfThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out look) ? look : null;
			List<IfcId> itemAddOnsOfThis = itemAddOns != null && itemAddOns.TryGetValue(_item.IfcId, out look) ? look : null;
			if (!Database.DeepEqualsExpressSet(thisAddOnsOfThis, thisAddOns, _item.Database, itemAddOnsOfThis, itemAddOns, true))
				return false;
			return true;
		}
	}
}
