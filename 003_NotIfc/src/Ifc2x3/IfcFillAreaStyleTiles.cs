/*
 * Represents a tiled fill style kept in an IfcDatabase: a reference to a tiling pattern, a
 * collection of tile references and a scale. Construction, parsing and Spawn's reuse of the
 * lowest-numbered equal record follow the same flow as the single-reference entities. The Tiles
 * collection goes through set helpers wherever it is hashed or compared, so ComputeContentHash,
 * SameContent, DeepHash and DeepEquals treat it the same way. ReferencedIfcIds merges the pattern
 * and each tile into one sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Entity IfcFillAreaStyleTiles.<para/>
	/// </summary>
	public sealed class IfcFillAreaStyleTiles : IfcGeometricRepresentationItem, IIfcFillStyleSelect, IIfcBase, IEquatable<IIfcBase>
	{
		public readonly Entry<IfcId> TilingPattern;
		/// <summary>
		/// A read-only collection wrapped in an Entry; after a failed parse it is a Null entry
		/// holding an empty collection.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Tiles;
		public readonly Entry<double> TilingScale;
		public override IfcClassId ClassId() => IfcClassId.IfcFillAreaStyleTiles;

		public IfcFillAreaStyleTiles(IfcDatabase database, IfcId id, Entry<IfcId> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3)
			:this(database,id,tilingPattern_1,tiles_2,tilingScale_3, ComputeContentHash(tilingPattern_1,tiles_2,tilingScale_3)) { AddToDatabase(); }
		private IfcFillAreaStyleTiles(IfcDatabase database, IfcId id, Entry<IfcId> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3, uint contentHash)
			:base(database,id,contentHash)
		{
			TilingPattern = tilingPattern_1;
			Tiles = tiles_2;
			TilingScale = tilingScale_3;
		}

		public static IfcFillAreaStyleTiles Spawn(IfcDatabase db, Entry<IfcId> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3)
		{
			uint contentHash = ComputeContentHash(tilingPattern_1, tiles_2, tilingScale_3); // Compute the content hash early
			// A probe built only for the lookup, with no database and no id.
			var existing = db.ExistingIfcId(new IfcFillAreaStyleTiles(null, IfcId.Null, tilingPattern_1,tiles_2,tilingScale_3,contentHash));
			if (existing != null)
			{
				// Equal records #9 and #4, for example, give #4.
				int min = Enumerable.Min(existing.Select(x=>x.Id));
				return (IfcFillAreaStyleTiles)db.GetObject(new IfcId(min));
			}
			// The next free id is MaxIfcId() + 1, registered explicitly because the private
			// constructor does not.
			var newI = new IfcFillAreaStyleTiles(db, new IfcId(db.MaxIfcId() + 1), tilingPattern_1,tiles_2,tilingScale_3, contentHash);
			newI.AddToDatabase();
			return newI;
		}

		public static (bool, IfcBase) TryFillAreaStyleTilesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) 
		{
			bool success = true; string d; 
			d = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> tilingPattern_1)) { success = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcFillAreaStyleTiles)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d}"); tilingPattern_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// Tiles is parsed as a collection of SELECT values with the database; on failure it
			// falls back to a Null entry over ImportIO.EmptyIfcIdCollection, not to null.
			d = data.Count > 1 ? data[1] : "$"; if (!ImportIO.TrySelectFromIfcString(d, database, out Entry<ReadOnlyCollection<IfcId>> tiles_2)) { success = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcFillAreaStyleTiles)} {id.ToIfcString()} : Cannot parse Entry<SELECT (IfcId)> from {d}"); tiles_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			// The scale falls back to a Null entry holding 0, and the instance is still built and
			// registered.
			d = data.Count > 2 ? data[2] : "$"; if (!ImportIO.TryFromIfcString(d, out Entry<double> tilingScale_3)) { success = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcFillAreaStyleTiles)} {id.ToIfcString()} : Cannot parse Entry<double> from {d}"); tilingScale_3 = new Entry<double>(DataEntry.Null, 0); }
			return (success, new IfcFillAreaStyleTiles(database, id, tilingPattern_1,tiles_2,tilingScale_3));
		}

		public override string ToString()
		{
			// Writes attributes in parse order; the tile collection needs Database because its
			// items are SELECT values.
			return $"{this.IfcId.ToIfcString()}= IFCFILLAREASTYLETILES({TilingPattern.ToIfcString()},{Tiles.SelectToIfcString(Database)},{TilingScale.ToIfcString()});";
		}

		/// <summary>
		/// Returns all referenced ifc ids, the list is not unique.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (TilingPattern.Data == DataEntry.Value && !TilingPattern.Value.IsNull) { yield return TilingPattern.Value; }
			// Checks the collection itself for null, then yields each non-null tile id; repeated
			// tiles repeat in the output.
			if (Tiles.Data == DataEntry.Value && Tiles.Value!=null) { foreach (var id in Tiles.Value.Where(id=>!id.IsNull)) yield return id; }
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
		{
			IfcId newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> tilingPattern_1 = ImportExtensions.IfcIdCopy(this.TilingPattern, map);
			// Each tile id is remapped through map; the scale holds no id and is passed unchanged.
			Entry<ReadOnlyCollection<IfcId>> tiles_2 = ImportExtensions.IfcIdCopy(this.Tiles, map);
			new IfcFillAreaStyleTiles(other, newId, tilingPattern_1,tiles_2, this.TilingScale);
		}

		public override bool SameData(IIfcBase item) => this.SameContent(item);
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcFillAreaStyleTiles i)
			if (this.TilingPattern == i.TilingPattern)
			if (this.Tiles.ContentEqualsExpressSet(i.Tiles))
			if (this.TilingScale == i.TilingScale)
			return true;
			return false;
		}
        private static uint ComputeContentHash(Entry<IfcId> tilingPattern_1, Entry<ReadOnlyCollection<IfcId>> tiles_2, Entry<double> tilingScale_3)
        {
		var hash = new Obtevia.Crc32();
		ImportIO.Add(hash, tilingPattern_1);
		// The collection goes in through the set helper, in step with the set comparison in
		// SameContent.
		ImportExtensions.AddExpressSet(hash, tiles_2);
		ImportIO.Add(hash, tilingScale_3);
            return hash.Inverse;
        }

		public override IEnumerable<IfcId> AddOnTo() 
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hash, Database, TilingPattern, addOns);
			// Tiles goes through the set variant of the deep hash, matching DeepEqualsExpressSet
			// in DeepEquals.
			ImportDeepComparison.AddDeepHashExpressSet(hash,Database, Tiles, addOns);
			ImportIO.Add(hash, TilingScale);
			List<IfcId> thisHasAddOns = null; if (addOns == null || !addOns.TryGetValue(this.IfcId, out thisHasAddOns)) { thisHasAddOns = null; }
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisHasAddOns, addOns, true));
			return hash.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcFillAreaStyleTiles i)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.TilingPattern, thisAddOns, i.Database, i.TilingPattern, itemAddOns)) { return false; }
			// Tiles is compared with the set variant, in step with DeepHash.
			if (!ImportDeepComparison.DeepEqualsExpressSet(this.Database, Tiles, thisAddOns, i.Database, i.Tiles, itemAddOns)) { return false; }
			if (this.TilingScale != i.TilingScale) { return false; }
			List<IfcId> thisHasAddOns = null; if (thisAddOns == null || !thisAddOns.TryGetValue(this.IfcId, out thisHasAddOns)) { thisHasAddOns = null; }
			List<IfcId> itemHasAddOns = null; if (itemAddOns == null || !itemAddOns.TryGetValue(i.IfcId, out itemHasAddOns)) { itemHasAddOns = null; }
			// The add-on lists of both ids, null when absent, must also match.
			if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisHasAddOns, thisAddOns, i.Database, itemHasAddOns, itemAddOns, true)) { return false; }
			return true;
		}
	}
}
