/*
 * Represents a tile symbol as a single entity reference kept in an IfcDatabase. It follows the
 * same flow as the hatching entity: the public constructor registers at once, and Spawn reuses an
 * equal record or adds one under the next id. The parser builds an instance even when its one
 * argument fails. The content hash and SameContent look only at the Symbol entry, while DeepHash
 * and DeepEquals resolve it through the database and include any add-ons recorded for this id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc2x3
{
	/// <summary>
	/// Entity IfcFillAreaStyleTileSymbolWithStyle.<para/>
	/// </summary>
	public sealed class IfcFillAreaStyleTileSymbolWithStyle : IfcGeometricRepresentationItem, IIfcFillAreaStyleTileShapeSelect, IIfcBase, IEquatable<IIfcBase>
	{
		/// <summary>
		/// The only attribute, and so the only id ReferencedIfcIds can yield.
		/// </summary>
		public readonly Entry<IfcId> Symbol;
		public override IfcClassId ClassId() => IfcClassId.IfcFillAreaStyleTileSymbolWithStyle;

		/// <summary>
		/// Hashes symbol_1 and registers the object at once through AddToDatabase.
		/// </summary>
		public IfcFillAreaStyleTileSymbolWithStyle(IfcDatabase database, IfcId id, Entry<IfcId> symbol_1)
			:this(database,id,symbol_1, ComputeContentHash(symbol_1)) { AddToDatabase(); }
		private IfcFillAreaStyleTileSymbolWithStyle(IfcDatabase database, IfcId id, Entry<IfcId> symbol_1, uint contentHash)
			:base(database,id,contentHash)
		{
			Symbol = symbol_1;
		}

		public static IfcFillAreaStyleTileSymbolWithStyle Spawn(IfcDatabase db, Entry<IfcId> symbol_1)
		{
			uint contentHash = ComputeContentHash(symbol_1); // Compute the content hash early
			// A probe with a null database and a Null id, used only to look up an equal record.
			var existing = db.ExistingIfcId(new IfcFillAreaStyleTileSymbolWithStyle(null, IfcId.Null, symbol_1, contentHash));
			if (existing != null)
			{
				// Among duplicates the smallest id is returned, e.g. #15 and #3 give #3.
				int min = Enumerable.Min(existing.Select(x=>x.Id));
				return (IfcFillAreaStyleTileSymbolWithStyle)db.GetObject(new IfcId(min));
			}
			// The new id is MaxIfcId() + 1; the private constructor does not register, hence the
			// explicit AddToDatabase.
			var newI = new IfcFillAreaStyleTileSymbolWithStyle(db, new IfcId(db.MaxIfcId() + 1), symbol_1, contentHash);
			newI.AddToDatabase();
			return newI;
		}

		public static (bool, IfcBase) TryFillAreaStyleTileSymbolWithStyleFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data) 
		{
			bool success = true; string d; 
			// A missing argument reads as "$"; a failed parse logs an error and stores a Null
			// entry, and the object is still created.
			d = data.Count > 0 ? data[0] : "$"; if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> symbol_1)) { success = false; Messages.Handle(Messages.Type.Error, $"{nameof(IfcFillAreaStyleTileSymbolWithStyle)} {id.ToIfcString()} : Cannot parse Entry<IfcId> from {d}"); symbol_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (success, new IfcFillAreaStyleTileSymbolWithStyle(database, id, symbol_1));
		}

		public override string ToString()
		{
			return $"{this.IfcId.ToIfcString()}= IFCFILLAREASTYLETILESYMBOLWITHSTYLE({Symbol.ToIfcString()});";
		}

		/// <summary>
		/// Returns all referenced ifc ids, the list is not unique.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (Symbol.Data == DataEntry.Value && !Symbol.Value.IsNull) { yield return Symbol.Value; }
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) 
		{
			IfcId newId = SharedExtensions.IfcIdCopy(this.IfcId, map);
			Entry<IfcId> symbol_1 = ImportExtensions.IfcIdCopy(this.Symbol, map);
			// Built only for its side effect: the public constructor registers the copy in other
			// under the remapped id.
			new IfcFillAreaStyleTileSymbolWithStyle(other, newId, symbol_1);
		}

		public override bool SameData(IIfcBase item) => this.SameContent(item);
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcFillAreaStyleTileSymbolWithStyle i)
			if (this.Symbol == i.Symbol)
			return true;
			return false;
		}
        private static uint ComputeContentHash(Entry<IfcId> symbol_1)
        {
		var hash = new Obtevia.Crc32();
		ImportIO.Add(hash, symbol_1);
            return hash.Inverse;
        }

		public override IEnumerable<IfcId> AddOnTo() 
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			// Symbol is hashed by the content it points to, so the result does not depend on id
			// numbers.
			ImportDeepComparison.AddDeepHash(hash, Database, Symbol, addOns);
			List<IfcId> thisHasAddOns = null; if (addOns == null || !addOns.TryGetValue(this.IfcId, out thisHasAddOns)) { thisHasAddOns = null; }
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisHasAddOns, addOns, true));
			return hash.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) { return false; }
			if (!(item is IfcFillAreaStyleTileSymbolWithStyle i)) { return false; }
			if (!ImportDeepComparison.DeepEquals(this.Database, this.Symbol, thisAddOns, i.Database, i.Symbol, itemAddOns)) { return false; }
			// A null dictionary or an absent key leaves the add-on list null for that side.
			List<IfcId> thisHasAddOns = null; if (thisAddOns == null || !thisAddOns.TryGetValue(this.IfcId, out thisHasAddOns)) { thisHasAddOns = null; }
			List<IfcId> itemHasAddOns = null; if (itemAddOns == null || !itemAddOns.TryGetValue(i.IfcId, out itemHasAddOns)) { itemHasAddOns = null; }
			if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisHasAddOns, thisAddOns, i.Database, itemHasAddOns, itemAddOns, true)) { return false; }
			return true;
		}
	}
}
