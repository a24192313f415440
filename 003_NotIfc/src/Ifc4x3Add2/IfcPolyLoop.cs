/*
 * Represents a loop entity whose one attribute is a possibly null list of entity ids, held in an
 * IfcDatabase. Spawn reuses an existing object with equal content, while the public constructor,
 * the string parser and AddCopyTo build a new object and call AddToDatabase for it. The CRC32
 * content hash is computed before the base constructor runs, and SameContent, DeepHash and
 * DeepEquals offer flat and reference-following comparison.
 */
namespace NotIfc.Ifc4x3Add2 {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Obtevia;

	public sealed class IfcPolyLoop : IfcLoop {
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Polygon;
		public override IfcClassId ClassId() { return IfcClassId.IfcPolyLoop; }

		/// <summary>
		/// Calls AddToDatabase only after the private constructor has set every field.
		/// </summary>
		public IfcPolyLoop(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> polygon_1)
      : this(database, id, polygon_1, ComputeContentHash(polygon_1))
    {
      this.AddToDatabase();
    }
		/// <summary>
		/// Does not call AddToDatabase, which lets Spawn build a probe with a null database and
		/// IfcId.Null just to look for matches.
		/// </summary>
		private IfcPolyLoop(IfcDatabase database, IfcId id, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> polygon_1, uint contentHash)
      : base(database, id, contentHash)
		{
			this.Polygon = polygon_1;
		}
		public static IfcPolyLoop Spawn(IfcDatabase db, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> polygon_1) {
			uint contentHash = ComputeContentHash(polygon_1);
			IEnumerable<IfcId> existingList = db.ExistingIfcId(new IfcPolyLoop(null, IfcId.Null, polygon_1, contentHash));
			// When matches come back, the lowest id wins, so matches #12 and #5 give #5; otherwise
			// the new loop takes the id after the current maximum, e.g. 41 gives #42.
			if(existingList != null) { return (IfcPolyLoop)db.GetObject(new IfcId(existingList.Select(x => x.Id).Min())); }
			IfcPolyLoop spawn = new IfcPolyLoop(db, new IfcId(db.MaxIfcId() + 1), polygon_1, contentHash );
			spawn.AddToDatabase();
			return spawn;
		}
		public static (bool, IfcBase) TryPolyLoopFromIfcString(IfcDatabase database, IfcId id, QGuid queryGuid, List<string> data)
		{
			bool allCorrect = true;
			string w;
			// A missing first token is read as "$".
			w = data.Count > 0 ? data[0] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> polygon;
			// On a parse failure the error is logged, the result flag turns false and the
			// attribute falls back to a null entry with an empty list, so the loop is still built
			// and registered.
			if(!ImportIO.TryFromIfcString(w, out polygon)) { allCorrect = false; Messages.Handle(Obtevia.Messages.Type.Error, "IfcPolyLoop " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + w); polygon = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			return (allCorrect, new IfcPolyLoop(database, id, polygon));
		}
		public override System.String ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCPOLYLOOP(" +
				ImportIO.ToIfcString(Polygon) +
				");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if(Polygon.Data == DataEntry.Value && Polygon.Value != null)
			{
				// Null ids are skipped and repeated ids are yielded each time; nothing comes out
				// unless the entry holds a value and a list.
				foreach(IfcId id in Polygon.Value.Where((IfcId id) => { return !id.IsNull; })) { yield return id; }
			}
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The object's own id and every id in the polygon are translated through map, and the
			// public constructor registers the copy in other.
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> polygon = ImportExtensions.IfcIdCopy(Polygon, map);
			new IfcPolyLoop(other, id, polygon);
		}
		public override bool SameData(IIfcBase item) { return SameContent(item); }
		public override bool SameContent(IIfcBase item)
		{
			if(item == null) { return false; }
			if(!(item is IfcPolyLoop typedItem)) { return false; }
			// Only the polygon decides equality; the id and owning database take no part.
			if(!ImportExtensions.ContentEquals(Polygon, typedItem.Polygon)) { return false; }
			return true;
		}
		private static uint ComputeContentHash(Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> polygon_1) {
			Crc32 output = new Crc32();
			ImportExtensions.Add(output, polygon_1);
			return output.Inverse;
		}
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 c = new Crc32();
			// Follows the polygon's references through Database and addOns, then mixes in a hash
			// of this object's own add-on list, which is null when addOns is null or has no entry
			// for this id.
			ImportDeepComparison.AddDeepHash(c, Database, Polygon, addOns);
			c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> myAddOns) ? myAddOns : null, addOns, true));
			return c.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if(item == null) { return false; }
			if(!(item is IfcPolyLoop typedItem)) { return false; }
			if(!ImportDeepComparison.DeepEquals(Database, Polygon, thisAddOns, typedItem.Database, typedItem.Polygon, itemAddOns)) { return false; }
			if(!SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisMyAddOns) ? thisMyAddOns : null, thisAddOns, typedItem.Database, itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> itemMyAddOns) ? itemMyAddOns : null, itemAddOns, true)) { return false; }
			return true;
		}
	}
}
