/*
 * Models one grid placement record in an IfcDatabase: the inherited relative placement plus a
 * location entry and a reference-direction entry, each of which may be unset or point at another
 * record. Records enter either from text parsing, which tolerates bad fields, or from Spawn, which
 * reuses a stored record the database reports as matching before allocating a new id. A CRC32
 * content hash is computed once at construction and passed to the base class. DeepHash and
 * DeepEquals instead follow the references into the database and include any add-ons registered
 * under this record's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcGridPlacement : IfcObjectPlacement {
		public readonly Entry<IfcId> PlacementLocation;
		public readonly Entry<IfcId> PlacementRefDirection;
		public override IfcClassId ClassId() { return IfcClassId.IfcGridPlacement; }
		/// <summary>
		/// Only this constructor calls AddToDatabase. The private one builds an unregistered
		/// instance, so code using it must register the object itself, as Spawn does.
		/// </summary>
		public IfcGridPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementRelTo_1, Entry<IfcId> placementLocation_2, Entry<IfcId> placementRefDirection_3) : this(database, id, placementRelTo_1, placementLocation_2, placementRefDirection_3, ComputeContentHash(placementRelTo_1, placementLocation_2, placementRefDirection_3)) { AddToDatabase(); }
		private IfcGridPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementRelTo_1, Entry<IfcId> placementLocation_2, Entry<IfcId> placementRefDirection_3, uint contentHash) : base(database, id, placementRelTo_1, contentHash) {
			PlacementLocation = placementLocation_2;
			PlacementRefDirection = placementRefDirection_3;
		}
		
		public static IfcGridPlacement Spawn(IfcDatabase db, Entry<IfcId> placementRelTo_1, Entry<IfcId> placementLocation_2, Entry<IfcId> placementRefDirection_3) {
			var contentHash = ComputeContentHash(placementRelTo_1, placementLocation_2, placementRefDirection_3);
			// The candidate has a null database and a null id and is never added. It serves only
			// as the key passed to ExistingIfcId.
			var existingIfcId = db.ExistingIfcId(new IfcGridPlacement(null, IfcId.Null, placementRelTo_1, placementLocation_2, placementRefDirection_3, contentHash));
			// When several stored records match, the one with the smallest numeric id wins. For
			// example, matches 14 and 9 return record 9.
			if (existingIfcId != null) return (IfcGridPlacement)db.GetObject(new IfcId(existingIfcId.Select(x => x.Id).Min()));
			// The new id is one above the current maximum, so with ids up to 41 the placement gets
			// 42.
			var item = new IfcGridPlacement(db, new IfcId(db.MaxIfcId()+1), placementRelTo_1, placementLocation_2, placementRefDirection_3, contentHash);
			item.AddToDatabase();
			return item;
		}
		
		/// <summary>
		/// Attributes are read by position from data[0..2], and a missing position reads as "$". A
		/// field that fails to parse is logged, replaced by a Null entry and clears success. The
		/// record is still built and registered, so the caller gets an object either way.
		/// </summary>
		public static (bool, IfcBase) TryGridPlacementFromIfcString(IfcDatabase database, IfcId id, QGuid _g, List<string> data) {
			string s;
			var success = true;
			s = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> placementRelTo_1)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcGridPlacement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); 
				placementRelTo_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> placementLocation_2)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcGridPlacement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<IfcId> from "+s); 
				placementLocation_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> placementRefDirection_3)) {
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcGridPlacement "+ImportIO.ToIfcString(id)+" : Cannot parse Entry<SELECT (IfcId)> from "+s); 
				placementRefDirection_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (success, new IfcGridPlacement(database, id, placementRelTo_1, placementLocation_2, placementRefDirection_3));
		}

		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCGRIDPLACEMENT(" +
				ImportIO.ToIfcString(PlacementRelTo) + "," +
				ImportIO.ToIfcString(PlacementLocation) + "," +
				ImportIO.SelectToIfcString(PlacementRefDirection, Database) 
				+ ");";
		}

		/// <summary>
		/// Inherited references come first. Each own entry is yielded only when it holds a value
		/// that is not the null id.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds() { 
			foreach (var referencedId in base.ReferencedIfcIds()) yield return referencedId;
			if (PlacementLocation.Data == DataEntry.Value) { var id = PlacementLocation.Value; if (!id.IsNull) yield return PlacementLocation.Value; }
			if (PlacementRefDirection.Data == DataEntry.Value) { var id = PlacementRefDirection.Value; if (!id.IsNull) yield return PlacementRefDirection.Value; }
		}

		/// <summary>
		/// This record's id and every referenced id are translated through map. The public
		/// constructor then registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var ifcIdCopy = IfcId.IfcIdCopy(map);
			var placementRelTo_1Copy = PlacementRelTo.IfcIdCopy(map);
			var placementLocation_2Copy = PlacementLocation.IfcIdCopy(map);
			var placementRefDirection_3Copy = PlacementRefDirection.IfcIdCopy(map);
			new IfcGridPlacement(other, ifcIdCopy, placementRelTo_1Copy, placementLocation_2Copy, placementRefDirection_3Copy);
		}
		public override bool SameData(IIfcBase item) { return SameContent(item); }

		/// <summary>
		/// Simple shallow content comparison. Does not check reference values. 
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			// The class is sealed, so the type test alone fixes the class. Entries are compared as
			// stored and are not followed.
			if (item == null) return false;
			if (!(item is IfcGridPlacement t)) return false;
			if (PlacementRelTo != t.PlacementRelTo) return false;
			if (PlacementLocation != t.PlacementLocation) return false;
			if (PlacementRefDirection != t.PlacementRefDirection) return false;
			return true;
		}

		/// <summary>
		/// The entries are fed to the CRC32 in attribute order, so reordering them changes every
		/// hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> placementRelTo_1, Entry<IfcId> placementLocation_2, Entry<IfcId> placementRefDirection_3) {
			var crc32 = new Crc32();
			ImportIO.Add(crc32, placementRelTo_1);
			ImportIO.Add(crc32, placementLocation_2);
			ImportIO.Add(crc32, placementRefDirection_3);
			return crc32.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		
		/// <summary>
		/// Each reference is hashed by what it points at. Add-ons listed for this id are folded in
		/// last, and a null dictionary or a missing key counts as none.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, PlacementRelTo, addOns); 
			ImportDeepComparison.AddDeepHash(crc32, Database, PlacementLocation, addOns); 
			ImportDeepComparison.AddDeepHash(crc32, Database, PlacementRefDirection, addOns); 
			var addOnIds = (addOns != null) && addOns.TryGetValue(IfcId, out var addOnValues) ? addOnValues : null; crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
			return crc32.Inverse; 
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null) return false;
			if (!(item is IfcGridPlacement t)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, PlacementRelTo, thisAddOns, t.Database, t.PlacementRelTo, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, PlacementLocation, thisAddOns, t.Database, t.PlacementLocation, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, PlacementRefDirection, thisAddOns, t.Database, t.PlacementRefDirection, itemAddOns)) return false;
			var addOnIds = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var addOnValues) ? addOnValues : null; 
			var itemAddOnIds = (itemAddOns != null) && itemAddOns.TryGetValue(t.IfcId, out var itemAddOnValues) ? itemAddOnValues : null; 
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, addOnIds, thisAddOns, t.Database, itemAddOnIds, itemAddOns, true)) return false;
			return true; }
	}
}
