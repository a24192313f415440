/*
 * Holds a two-dimensional placement made of a location reference and a reference-direction
 * reference, and is also usable as an IIfcAxis2Placement. Spawn hashes both ids and returns the
 * lowest-id stored match, or else builds a new object at the next free id.
 * TryAxis2Placement2DFromIfcString turns two attribute strings into entries for the importer, and
 * ToString emits them in the same order. SameContent and the content hash compare stored ids,
 * while DeepHash and DeepEquals resolve the references in their own databases and include any
 * add-on list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Implementing IIfcAxis2Placement lets this type be passed wherever that interface is
	/// accepted, alongside its IfcPlacement base.
	/// </summary>
	public sealed class IfcAxis2Placement2D : IfcPlacement, NotIfc.Ifc2x3.IIfcAxis2Placement
	{

		public readonly Entry<IfcId> RefDirection;
		
		public override IfcClassId ClassId()
        {
			return IfcClassId.IfcAxis2Placement2D;
        }

        /// <summary>
        /// Computes the content hash and calls AddToDatabase right away, so any object built with
        /// this constructor is registered under id.
        /// </summary>
        public IfcAxis2Placement2D(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> refDirection_2)
            : this(database, id, location_1, refDirection_2, ComputeContentHash(location_1, refDirection_2))
        {
			AddToDatabase();
        }
        
        /// <summary>
        /// Leaves the database untouched, which Spawn relies on to build a probe with a null
        /// database and IfcId.Null.
        /// </summary>
        private IfcAxis2Placement2D( IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> refDirection_2, uint contentHash) 
            : base(database, id, location_1, contentHash)
        {
			RefDirection = refDirection_2;
		}

        public static IfcAxis2Placement2D Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> refDirection_2)
        {
			// Existance check
			var ch = ComputeContentHash(location_1, refDirection_2);
			// ex is null when no stored object matches the probe's hash and content.
			var ex = db.ExistingIfcId(new Ifc2x3.IfcAxis2Placement2D(null, IfcId.Null, location_1, refDirection_2, ch));
			if (ex != null)
            {
				// With several matches the smallest id is returned, so matches #5 and #9 give #5.
				return (Ifc2x3.IfcAxis2Placement2D)db.GetObject(new IfcId(ex.Select(x => x.Id).Min()));
            }
			// A fresh object gets MaxIfcId()+1 and is added explicitly, since the private
			// constructor does not add it.
			var n = new Ifc2x3.IfcAxis2Placement2D(db, new IfcId(db.MaxIfcId() + 1), location_1, refDirection_2, ch);
			n.AddToDatabase();
			return n;
        }

		/// <summary>
		/// Used by importer
		/// </summary>
		public static (bool, IfcBase) TryAxis2Placement2DFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
			var success = true;

			// Missing positions read as "$"; each parse failure logs an error, clears success and
			// falls back to a Null entry, and parsing carries on.
			var Location_1str = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(Location_1str, out Entry<IfcId> Location_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAxis2Placement2D {id.ToIfcString()} : Cannot parse Entry<IfcId> from {Location_1str}");
				Location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var RefDirection_2str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(RefDirection_2str, out Entry<IfcId> RefDirection_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAxis2Placement2D {id.ToIfcString()} : Cannot parse Entry<IfcId> from {RefDirection_2str}");
				RefDirection_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// Uses the public constructor, so the object is added to the database even when
			// success is false.
			return (success, new IfcAxis2Placement2D(database, id, Location_1, RefDirection_2));
		}
		
        public override string ToString()
        {
            return $"{IfcId.ToIfcString()}= IFCAXIS2PLACEMENT2D("+
			$"{Location.ToIfcString()},"+
			$"{RefDirection.ToIfcString()}"+
			");";
        }
		
		#region Refence-related
		
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
                yield return x;
			// RefDirection is yielded only when it holds a value and the id is not null, so an
			// unset direction adds nothing.
			if (RefDirection.Data == DataEntry.Value && !(RefDirection.Value.IsNull))
                yield return RefDirection.Value;
        }
		#endregion
		
		#region Merge-related
		
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
			var IfcId_0 = this.IfcId.IfcIdCopy(map);
			var Location_1 = this.Location.IfcIdCopy(map);
			// Both references and the object's own id are translated through map; the public
			// constructor then registers the copy in other.
			var RefDirection_2 = this.RefDirection.IfcIdCopy(map);
            var item = new Ifc2x3.IfcAxis2Placement2D(other, IfcId_0, Location_1, RefDirection_2);
        }

        public override bool SameData(IIfcBase item)
        {
			return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
			// Compares the ids as stored, so references to distinct but equal objects do not count
			// as the same content.
			if (item != null && item is Ifc2x3.IfcAxis2Placement2D other &&
				this.Location == other.Location && 
				this.RefDirection == other.RefDirection)
				return true;
			return false;
        }
		private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> refDirection_2)
        {
			var h = new Crc32();
			// Hashes the ids in the same order SameContent checks them, which Spawn's existence
			// lookup depends on.
			h.Add(location_1);
			h.Add(refDirection_2);
			return h.Inverse;
		}

		#endregion

		#region Deep comparison

		public override IEnumerable<IfcId> AddOnTo()
        {
			return Enumerable.Empty<IfcId>();
		}

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
			var h = new Crc32();

			// Both references are hashed through AddDeepHash with the database and addOns instead
			// of by their ids.
			h.AddDeepHash(Database, Location, addOns);
			h.AddDeepHash(Database, RefDirection, addOns);

			// A null map or a missing entry leaves x null before the add-on list is hashed.
			var x = (addOns != null && addOns.TryGetValue(this.IfcId, out var y) ? y : null);
			h.Add(Database.DeepHashExpressSet(x, addOns, true));
			return h.Inverse;
		}

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
			if (item == null) return false;
			var o = item as Ifc2x3.IfcAxis2Placement2D;
			if (o == null) return false;
			if (!Database.DeepEquals(Location, thisAddOns, o.Database, o.Location, itemAddOns)) return false;
			if (!Database.DeepEquals(RefDirection, thisAddOns, o.Database, o.RefDirection, itemAddOns)) return false;

			// Each object's add-on list comes from its own map under its own id, then
			// DeepEqualsExpressSet compares the two lists across both databases.
			var x = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var y) ? y : null);
			var z = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var q) ? q : null);
			return Database.DeepEqualsExpressSet(x, thisAddOns, o.Database, z, itemAddOns, true);
		}
		
		#endregion
	}
}
