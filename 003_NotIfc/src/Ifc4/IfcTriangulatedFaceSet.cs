/*
 * Holds a record with one coordinate reference (Coordinates, kept by the base class), nested lists
 * of doubles and ints, a bool and a flat int list, and moves it between text, an IfcDatabase and
 * other databases. It follows the same pattern as the profile record above: positional parsing
 * with per-attribute fallbacks, an IFCTRIANGULATEDFACESET output line, and lookup by CRC32 content
 * hash before a new id is allocated. Deep copying maps source ids to target ids and carries
 * add-ons along. The collection attributes are compared with ContentEquals wherever equality is
 * tested.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4 {
	public sealed class IfcTriangulatedFaceSet : IfcTessellatedFaceSet {
		
		/// <summary>
		/// These entries hold read-only collections; SameContent and DeepEquals compare them with
		/// ContentEquals, never with !=.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> Normals;
		public readonly Entry<bool> Closed;
		public readonly Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> CoordIndex;
		public readonly Entry<ReadOnlyCollection<int>> PnIndex;
		public override IfcClassId ClassId() => IfcClassId.IfcTriangulatedFaceSet;
		
		
		public IfcTriangulatedFaceSet(IfcDatabase database, IfcId id,
			Entry<IfcId> coordinates_1,
			Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> normals_2,
			Entry<bool> closed_3,
			Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> coordIndex_4,
			Entry<ReadOnlyCollection<int>> pnIndex_5)
		: this(database, id, coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, ComputeContentHash(coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5)) {
			AddToDatabase();
		}
		/// <summary>
		/// Only Coordinates goes to the base; the list and flag entries are stored here exactly as
		/// passed.
		/// </summary>
		private IfcTriangulatedFaceSet(IfcDatabase database, IfcId id,
			Entry<IfcId> coordinates_1,
			Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> normals_2,
			Entry<bool> closed_3,
			Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> coordIndex_4,
			Entry<ReadOnlyCollection<int>> pnIndex_5,
			uint contentHash)
		: base(database, id, coordinates_1, contentHash) {
			Normals = normals_2;
			Closed = closed_3;
			CoordIndex = coordIndex_4;
			PnIndex = pnIndex_5;
		}
		public static IfcTriangulatedFaceSet Spawn(IfcDatabase db,
			Entry<IfcId> coordinates_1,
			Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> normals_2,
			Entry<bool> closed_3,
			Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> coordIndex_4,
			Entry<ReadOnlyCollection<int>> pnIndex_5) {
			var contentHash = ComputeContentHash(coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5);
			// The probe has a null database and a null id and exists only to carry content and
			// hash into ExistingIfcId.
			var existing = db.ExistingIfcId(new IfcTriangulatedFaceSet(null!, IfcId.Null, coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, contentHash));
			// Among several equal records, the smallest id is returned, so equal input always
			// resolves to the same existing record.
			if (existing != null)
				return (IfcTriangulatedFaceSet)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			
			var item = new IfcTriangulatedFaceSet(db, new IfcId(db.MaxIfcId() + 1), coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5, contentHash);
			item.AddToDatabase();
			return item;
		}
		/// <summary>
		/// Each of the five positional strings is parsed independently. A failure logs an error,
		/// clears isFullyParsed and substitutes a Null entry, so one bad attribute never blocks the
		/// rest.
		/// </summary>
		public static (bool isFullyParsed,IfcBase) TryTriangulatedFaceSetFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) {
			var isFullyParsed = true;
			string data_0 = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(data_0, out Entry<IfcId> coordinates_1)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_0}");
				coordinates_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			string data_1 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(data_1, out Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> normals_2)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> from {data_1}");
				// Failed collection attributes carry ImportIO's empty collections as their value
				// rather than null.
				normals_2 = new Entry<ReadOnlyCollection<ReadOnlyCollection<double>>>(DataEntry.Null, ImportIO.EmptyDoubleCollectionCollection);
			}
			string data_2 = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(data_2, out Entry<bool> closed_3)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<bool> from {data_2}");
				// A failed Closed falls back to the bool default, false, marked Null.
				closed_3 = new Entry<bool>(DataEntry.Null, default);
			}
			string data_3 = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(data_3, out Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> coordIndex_4)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> from {data_3}");
				coordIndex_4 = new Entry<ReadOnlyCollection<ReadOnlyCollection<int>>>(DataEntry.Null, ImportIO.EmptyInt32CollectionCollection);
			}
			string data_4 = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(data_4, out Entry<ReadOnlyCollection<int>> pnIndex_5)){
				isFullyParsed = false;
				Messages.Handle(Messages.Type.Error, $"IfcTriangulatedFaceSet {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<int>> from {data_4}");
				pnIndex_5 = new Entry<ReadOnlyCollection<int>>(DataEntry.Null, ImportIO.EmptyInt32Collection);
			}
			// The public constructor adds the record under the given id even when parsing was
			// partial.
			return (isFullyParsed, new IfcTriangulatedFaceSet(database, id, coordinates_1, normals_2, closed_3, coordIndex_4, pnIndex_5));
		}

		public override string ToString() => $"{IfcId.ToIfcString()}= IFCTRIANGULATEDFACESET({Coordinates.ToIfcString()},{Normals.ToIfcString()},{Closed.ToIfcString()},{CoordIndex.ToIfcString()},{PnIndex.ToIfcString()});";
		public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
		/// <summary>
		/// Only the record id and Coordinates are remapped through map; the list and flag entries
		/// are passed unchanged, and the copy is registered without a duplicate check.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var ifcId_0 = this.IfcId.IfcIdCopy(map);
			var Coordinates_1 = this.Coordinates.IfcIdCopy(map);
			new IfcTriangulatedFaceSet(other, ifcId_0, Coordinates_1, Normals, Closed, CoordIndex, PnIndex);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns) {
			if (map.ContainsKey(this.IfcId))
				return;
			
			// Coordinates is copied first, so the hash and the lookup below use its target id.
			var Coordinates_0 = this.Coordinates.IfcIdSpawn(this.Database, thisAddOns, target, targetAddOns, map);
			var contentHash = ComputeContentHash(Coordinates_0, Normals, Closed, CoordIndex, PnIndex);
			var existing = target.ExistingIfcId(new IfcTriangulatedFaceSet(null!, IfcId.Null, Coordinates_0, Normals, Closed, CoordIndex, PnIndex, contentHash));
			if (existing != null){
				// Hash matches may collide, so each candidate is confirmed with DeepEquals in
				// ascending id order before being mapped.
				foreach (var existingId in existing.OrderBy(x => x.Id)) {
					IfcTriangulatedFaceSet other_1 = (IfcTriangulatedFaceSet)target.GetObject(existingId);
					if (DeepEquals(thisAddOns, other_1, targetAddOns, false)) {
						map.Add(IfcId, existingId);
						return;
					}
				}
			}

			var dup = new IfcTriangulatedFaceSet(target, new IfcId(target.MaxIfcId() + 1), Coordinates_0, Normals, Closed, CoordIndex, PnIndex, contentHash);
			dup.AddToDatabase();
			// The mapping is recorded before add-ons are spawned, so any add-on that refers back
			// to this record resolves to the new copy.
			map.Add(IfcId, dup.IfcId);
			if (thisAddOns.TryGetValue(this.IfcId, out var addOnIds) && addOnIds != null)
				foreach (var addOn in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, dup.IfcId);
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }
		
		public override bool SameData(IIfcBase item) => SameContent(item);
		/// <summary>
		/// Coordinates matches only on identical ids, while the three collection attributes go
		/// through ContentEquals.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			if (!(item is IfcTriangulatedFaceSet other))
				return false;
			if (Coordinates != other.Coordinates)
				return false;
			if (!Normals.ContentEquals(other.Normals))
				return false;
			if (Closed != other.Closed)
				return false;
			if (!CoordIndex.ContentEquals(other.CoordIndex))
				return false;
			if (!PnIndex.ContentEquals(other.PnIndex))
				return false;
			return true;
		}
		private static uint ComputeContentHash(Entry<IfcId> coordinates_1,
			Entry<ReadOnlyCollection<ReadOnlyCollection<double>>> normals_2,
			Entry<bool> closed_3,
			Entry<ReadOnlyCollection<ReadOnlyCollection<int>>> coordIndex_4,
			Entry<ReadOnlyCollection<int>> pnIndex_5) {
			// Coordinates is hashed by its id, so this hash only compares records within one
			// database. That is why SpawnDeepCopyTo recomputes it with the target id.
			var hash = new Crc32();
			hash.Add(coordinates_1);
			hash.Add(normals_2);
			hash.Add(closed_3);
			hash.Add(coordIndex_4);
			hash.Add(pnIndex_5);
			return hash.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() => System.Linq.Enumerable.Empty<IfcId>();
		/// <summary>
		/// Coordinates is hashed through the record it points to, and this id's add-on set is
		/// folded in, so the result does not depend on which database assigned the ids.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var hash = new Crc32();
			hash.AddDeepHash(this.Database, Coordinates, addOns);
			hash.Add(Normals);
			hash.Add(Closed);
			hash.Add(CoordIndex);
			hash.Add(PnIndex);
			List<IfcId>? callAsAddOnList = null;
			if (addOns != null && addOns.TryGetValue(this.IfcId, out var ids))
				callAsAddOnList = ids;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, callAsAddOnList, addOns, true));
			return hash.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
			if (!(item is IfcTriangulatedFaceSet other))
				return false;
			// The coordinate reference is compared by the content of the records it points to in
			// each database, not by id.
			if (!ImportDeepComparison.DeepEquals(this.Database, Coordinates, thisAddOns, other.Database, other.Coordinates, itemAddOns))
				return false;
			if (!Normals.ContentEquals(other.Normals))
				return false;
			if (Closed != other.Closed)
				return false;
			if (!CoordIndex.ContentEquals(other.CoordIndex))
				return false;
			if (!PnIndex.ContentEquals(other.PnIndex))
				return false;
			List<IfcId>? callAsAddOnList = null;
			if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ids))
				callAsAddOnList = ids;
			List<IfcId>? otherCallAsAddOnList = null;
			if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherIds))
				otherCallAsAddOnList = otherIds;
			// The add-on sets under each side's own id must also match. A missing map or key
			// passes a null list for that side.
			if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, callAsAddOnList, thisAddOns, other.Database, otherCallAsAddOnList, itemAddOns, true))
				return false;
			return true;
		}
	}
}
