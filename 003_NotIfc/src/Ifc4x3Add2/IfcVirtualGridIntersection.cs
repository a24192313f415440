/*
 * Holds a grid intersection built from a list of axis references and a list of offset distances.
 * It can create the object with reuse of equal content, parse it from argument text and write it
 * back, copy it into another database with new ids, and compare it shallowly or deeply. Both
 * constructors store the two attributes, but only the public one registers the object, so Spawn
 * registers explicitly while the parser registers through the public constructor. Content hashing
 * and SameContent look at the two attributes as stored. DeepHash and DeepEquals follow the axis
 * references through the database and also include add-ons keyed by this object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;


namespace NotIfc.Ifc4x3Add2 {
	public sealed class IfcVirtualGridIntersection : IfcBase, IIfcGridPlacementDirectionSelect {
		public readonly Entry<ReadOnlyCollection<IfcId>> IntersectingAxes;
		public readonly Entry<ReadOnlyCollection<double>> OffsetDistances;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcVirtualGridIntersection;
		}
		/// <summary>
		/// Computes the content hash from both attributes before delegating, then registers the
		/// object, so every caller of this constructor adds to the given database.
		/// </summary>
		public IfcVirtualGridIntersection(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2) : this(database, id, intersectingAxes_1, offsetDistances_2, ComputeContentHash(intersectingAxes_1, offsetDistances_2)) {
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields without registering, which lets Spawn build a detached probe (null
		/// database, null id) or an object it registers itself.
		/// </summary>
		IfcVirtualGridIntersection(IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2, uint contentHash) : base(database, id, contentHash) {
			this.IntersectingAxes = intersectingAxes_1;
			this.OffsetDistances = offsetDistances_2;
		}
		public static IfcVirtualGridIntersection Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2) {
			uint contentHash = ComputeContentHash(intersectingAxes_1, offsetDistances_2);
			// A probe with the same content is looked up, and when the database reports matches
			// the existing object with the smallest numeric id is reused, e.g. matches 12 and 7
			// return object 7.
			if (db.ExistingIfcId(new IfcVirtualGridIntersection(null, IfcId.Null, intersectingAxes_1, offsetDistances_2, contentHash)) is IEnumerable<IfcId> offers) {
				return (IfcVirtualGridIntersection)(db.GetObject(new IfcId(offers.Select(x => x.Id).Min())));
			} else {
				// With no match, the new object takes the id one past the current maximum and is
				// registered here, because the private constructor does not register.
				var result = new IfcVirtualGridIntersection(db, new IfcId(db.MaxIfcId() + 1), intersectingAxes_1, offsetDistances_2, contentHash);
				result.AddToDatabase();
				return result;
			}
		}
		public static (bool, IfcBase) TryVirtualGridIntersectionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data) {
			var valid = true;
			string arg;
			// An argument past the end of data is parsed as "$", so a short list leaves the
			// attribute unset instead of failing on the index.
			arg = (0 < data.Count) ? data[0] : "$";
			Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1;
			// On a parse failure the error is reported, valid is cleared, and a null entry with an
			// empty collection is used so that construction can still go ahead.
			if (!ImportIO.TryFromIfcString(arg, out intersectingAxes_1)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVirtualGridIntersection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + arg); intersectingAxes_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			arg = (1 < data.Count) ? data[1] : "$";
			Entry<ReadOnlyCollection<double>> offsetDistances_2;
			if (!ImportIO.TryFromIfcString(arg, out offsetDistances_2)) { valid = false; global::Obtevia.Messages.Handle(global::Obtevia.Messages.Type.Error, "IfcVirtualGridIntersection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + arg); offsetDistances_2 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
			// The object is built and registered even when valid is false, so callers must check
			// the flag.
			return (valid, new IfcVirtualGridIntersection(database, id, intersectingAxes_1, offsetDistances_2));
		}
		public override string ToString() {
			return string.Concat(string.Concat(ImportIO.ToIfcString(IfcId) + "= IFCVIRTUALGRIDINTERSECTION(", ImportIO.ToIfcString(IntersectingAxes), ","), ImportIO.ToIfcString(OffsetDistances), ");");
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			// Only an axis list that holds a value contributes, and null ids inside it are
			// skipped; offsets hold no references.
			if (IntersectingAxes.Data == DataEntry.Value && IntersectingAxes.Value != null) {
				foreach (var id in IntersectingAxes.Value.Where(id => !id.IsNull)) { yield return id; }
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var new_id = SharedExtensions.IfcIdCopy(IfcId, map);
			var copy_1 = ImportExtensions.IfcIdCopy(IntersectingAxes, map);
			// Axis ids are remapped through map and offsets are passed unchanged; the public
			// constructor registers the copy in other.
			var item = new IfcVirtualGridIntersection(other, new_id, copy_1, OffsetDistances);
		}
		/// <summary>
		/// The entity has no identity attributes beyond its content, so data equality and content
		/// equality are the same check.
		/// </summary>
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item) {
			if (item is IfcVirtualGridIntersection i) {
				if (!IntersectingAxes.ContentEquals(i.IntersectingAxes)) return false;
				if (!OffsetDistances.ContentEquals(i.OffsetDistances)) return false;
				return true;
			}
			return false;
		}
		/// <summary>
		/// CRC32 over both attributes in declaration order; Spawn finds duplicates by this value,
		/// so it must agree with SameContent.
		/// </summary>
		static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> intersectingAxes_1, Entry<ReadOnlyCollection<double>> offsetDistances_2) {
			var crc = new global::Obtevia.Crc32();
			ImportExtensions.Add(crc, intersectingAxes_1);
			ImportExtensions.Add(crc, offsetDistances_2);
			return crc.Inverse;
		}
		/// <summary>
		/// Never attaches to another object, so it yields nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var crc = new global::Obtevia.Crc32();
			// Axes are hashed through the database so that what they reference, not their id
			// numbers, counts; offsets are hashed directly.
			ImportDeepComparison.AddDeepHash(crc, Database, IntersectingAxes, addOns);
			ImportExtensions.Add(crc, OffsetDistances);
			// Add-ons keyed by this id, or null when there are none or addOns is null, are hashed
			// as a set and folded in.
			var addOnsToThis = (addOns is not null && addOns.TryGetValue(IfcId, out var l)) ? l : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsToThis, addOns, callAsAddOn: true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item is null) return false;
			if (item is not IfcVirtualGridIntersection i) return false;
			// Mirrors DeepHash: axes are compared through each side's database, offsets by
			// content, then the add-on sets keyed by each object's id.
			if (!ImportDeepComparison.DeepEquals(Database, IntersectingAxes, thisAddOns, i.Database, i.IntersectingAxes, itemAddOns)) return false;
			if (!OffsetDistances.ContentEquals(i.OffsetDistances)) return false;
			var addOnsToThis = (thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var l)) ? l : null;
			var addOnsToItem = (itemAddOns is not null && itemAddOns.TryGetValue(i.IfcId, out var m)) ? m : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsToThis, thisAddOns, i.Database, addOnsToItem, itemAddOns, callAsAddOn: true);
		}
	}
}
