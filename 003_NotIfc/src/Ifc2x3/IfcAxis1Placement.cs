/*
 * Holds a placement made of a location reference and an axis reference, as an object with
 * read-only fields in an IfcDatabase. Spawn hashes both ids and reuses the lowest-id stored match,
 * or else assigns the next free id. TryAxis1PlacementFromIfcString parses two attribute strings
 * for the importer, and ToString writes them back in the same order. The plain comparisons use ids
 * as stored, while DeepHash and DeepEquals resolve both references and the add-on list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	public sealed class IfcAxis1Placement : IfcPlacement
    {

		public readonly Entry<IfcId> Axis;
		
		public override IfcClassId ClassId()
        {
			return IfcClassId.IfcAxis1Placement;
        }

        /// <summary>
        /// Computes the content hash and registers the object immediately, so importer and merge
        /// copies land in the database as soon as they are built.
        /// </summary>
        public IfcAxis1Placement(IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> axis_2)
            : this(database, id, location_1, axis_2, ComputeContentHash(location_1, axis_2))
        {
			AddToDatabase();
        }
        
        private IfcAxis1Placement( IfcDatabase database, IfcId id, Entry<IfcId> location_1, Entry<IfcId> axis_2, uint contentHash) 
            : base(database, id, location_1, contentHash)
        {
			Axis = axis_2;
		}

        public static IfcAxis1Placement Spawn(IfcDatabase db, Entry<IfcId> location_1, Entry<IfcId> axis_2)
        {
			// Existance check
			var ch = ComputeContentHash(location_1, axis_2);
			// The probe is built with the private constructor and a null database so the lookup
			// itself adds nothing; with no match Spawn creates the object as id MaxIfcId()+1.
			var ex = db.ExistingIfcId(new Ifc2x3.IfcAxis1Placement(null, IfcId.Null, location_1, axis_2, ch));
			if (ex != null)
            {
				return (Ifc2x3.IfcAxis1Placement)db.GetObject(new IfcId(ex.Select(x => x.Id).Min()));
            }
			var n = new Ifc2x3.IfcAxis1Placement(db, new IfcId(db.MaxIfcId() + 1), location_1, axis_2, ch);
			n.AddToDatabase();
			return n;
        }

		/// <summary>
		/// Used by importer
		/// </summary>
		public static (bool, IfcBase) TryAxis1PlacementFromIfcString(IfcDatabase database, IfcId id, QGuid g, List<string> data)
        {
			var success = true;

			// Missing positions read as "$"; a parse failure logs an error, clears success and
			// substitutes a Null entry, and the object is still built and added under id.
			var Location_1str = data.Count > 0 ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(Location_1str, out Entry<IfcId> Location_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAxis1Placement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {Location_1str}");
				Location_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			var Axis_2str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(Axis_2str, out Entry<IfcId> Axis_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, $"IfcAxis1Placement {id.ToIfcString()} : Cannot parse Entry<IfcId> from {Axis_2str}");
				Axis_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (success, new IfcAxis1Placement(database, id, Location_1, Axis_2));
		}
		
        public override string ToString()
        {
            // Location comes first and Axis second, matching the importer's positions 0 and 1.
            return $"{IfcId.ToIfcString()}= IFCAXIS1PLACEMENT("+
			$"{Location.ToIfcString()},"+
			$"{Axis.ToIfcString()}"+
			");";
        }
		
		#region Refence-related
		
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
                yield return x;
			// Axis is yielded only when it holds a value that is not a null id, so an unset axis
			// adds nothing to the base's references.
			if (Axis.Data == DataEntry.Value && !(Axis.Value.IsNull))
                yield return Axis.Value;
        }
		#endregion
		
		#region Merge-related
		
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
			var IfcId_0 = this.IfcId.IfcIdCopy(map);
			// Both references and the object's own id go through map, so the copy points at ids of
			// the target database.
			var Location_1 = this.Location.IfcIdCopy(map);
			var Axis_2 = this.Axis.IfcIdCopy(map);
            var item = new Ifc2x3.IfcAxis1Placement(other, IfcId_0, Location_1, Axis_2);
        }

        public override bool SameData(IIfcBase item)
        {
			return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
			// Compares ids only; two placements referring to distinct but equal points are not the
			// same content here.
			if (item != null && item is Ifc2x3.IfcAxis1Placement other &&
				this.Location == other.Location && 
				this.Axis == other.Axis)
				return true;
			return false;
        }
		private static uint ComputeContentHash(Entry<IfcId> location_1, Entry<IfcId> axis_2)
        {
			var h = new Crc32();
			// Hashes the ids themselves, in the same order SameContent checks them.
			h.Add(location_1);
			h.Add(axis_2);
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
			// of by raw id.
			h.AddDeepHash(Database, Location, addOns);
			h.AddDeepHash(Database, Axis, addOns);

			// A null map or a missing entry leaves x null, so an object without add-ons still
			// hashes consistently.
			var x = (addOns != null && addOns.TryGetValue(this.IfcId, out var y) ? y : null);
			h.Add(Database.DeepHashExpressSet(x, addOns, true));
			return h.Inverse;
		}

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
			if (item == null) return false;
			var o = item as Ifc2x3.IfcAxis1Placement;
			if (o == null) return false;
			if (!Database.DeepEquals(Location, thisAddOns, o.Database, o.Location, itemAddOns)) return false;
			if (!Database.DeepEquals(Axis, thisAddOns, o.Database, o.Axis, itemAddOns)) return false;

			// Add-on lists are looked up by each object's own id in its own map before the set
			// comparison.
			var x = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var y) ? y : null);
			var z = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var q) ? q : null);
			return Database.DeepEqualsExpressSet(x, thisAddOns, o.Database, z, itemAddOns, true);
		}
		
		#endregion
	}
}
