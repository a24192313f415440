/*
 * Models a styled item record that attaches a set of style references and an optional name to an
 * optional item, with no guid of its own. Unlike guid-bearing records, Spawn reuses an existing
 * record with equal content instead of always creating one, matching on the content hash over all
 * three attributes. AddOnTo names Item as the record this one is attached to, and DeepHash and
 * DeepEquals skip Item when invoked through that attachment. Parsing, string output, copying and
 * comparison all follow one attribute order: Item, Styles, Name.
 */
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	public sealed class IfcStyledItem : IfcRepresentationItem
	{
		public readonly Entry<IfcId> Item; // [0:1]
		/// <summary>
		/// Compared and hashed through the ExpressSet helpers, not by plain collection equality.
		/// </summary>
		public readonly Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> Styles; // SET [1:?] OF IfcStyleAssignmentSelect
		public readonly Entry<IfcId> Name; // [0:1]

		public override IfcClassId ClassId() { return IfcClassId.IfcStyledItem; }

		public IfcStyledItem(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
				: this(database, id, item_1, styles_2, name_3, ComputeContentHash(item_1, styles_2, name_3)) 
		{ AddToDatabase(); }

		/// <summary>
		/// Stores fields without registering, which lets Spawn build a throwaway probe with a null
		/// database for its lookup.
		/// </summary>
		private IfcStyledItem(IfcDatabase database, IfcId id, Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3, uint contentHash)
				: base(database, id, contentHash)
		{
			this.Item = item_1;
			this.Styles = styles_2;
			this.Name = name_3;
		}

		// Factory method
		public static IfcStyledItem Spawn(IfcDatabase db, Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
		{
			var hash = ComputeContentHash(item_1, styles_2, name_3);
			// The probe is never added to db; it only carries the content and hash for
			// ExistingIfcId.
			var existing = db.ExistingIfcId(new IfcStyledItem(null, IfcId.Null, item_1, styles_2, name_3, hash));
			// When matches exist, the one with the smallest id wins: matches with ids 12 and 7
			// return record 7, so repeated Spawn calls with equal content return the same object.
			if (existing != null) return (IfcStyledItem)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// Built through the private constructor, so AddToDatabase is called exactly once, on
			// the next line.
			var A = new IfcStyledItem(db, new IfcId(db.MaxIfcId() + 1), item_1, styles_2, name_3, hash);
			A.AddToDatabase();
			return A;
		}

		/// <summary>
		/// With no guid attribute, data is read from index 0 and globalId is not used. Failures are
		/// logged, clear allOk and are replaced with Null entries, with Styles falling back to an
		/// empty collection.
		/// </summary>
		public static (bool, IfcBase) TryStyledItemFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId, System.Collections.Generic.List<string> data)
		{
			string s;
			bool allOk = true;
			s = (0 < data.Count) ? data[0] : "$";
			Entry<IfcId> item_1;
			if (!ImportIO.TryFromIfcString(s, out item_1)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStyledItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); item_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			s = (1 < data.Count) ? data[1] : "$";
			Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2;
			if (!ImportIO.TryFromIfcString(s, out styles_2)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStyledItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); styles_2 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			s = (2 < data.Count) ? data[2] : "$";
			Entry<IfcId> name_3;
			if (!ImportIO.TryFromIfcString(s, out name_3)) { allOk = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcStyledItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (allOk, new IfcStyledItem(database, id, item_1, styles_2, name_3));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCSTYLEDITEM(" + 
			ImportIO.ToIfcString(Item) + ","+
			ImportIO.ToIfcString(Styles) + ","+
			ImportIO.SelectToIfcString(Name, Database) + 
			");";
		}

		public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Null ids are skipped in all three attributes, and a Styles entry whose collection is
			// null yields nothing.
			if (Item.Data == DataEntry.Value) { var I = Item.Value; if (!I.IsNull) { yield return Item.Value; } }
			if (Styles.Data == DataEntry.Value && Styles.Value != null) foreach (var I in Styles.Value.Where(id => !id.IsNull)) yield return I;
			if (Name.Data == DataEntry.Value) { var I = Name.Value; if (!I.IsNull) { yield return Name.Value; } }
		}

		public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = IfcId.IfcIdCopy(map);
			var item_1 = Item.IfcIdCopy(map);
			var styles_2 = Styles.IfcIdCopy(map);
			var name_3 = Name.IfcIdCopy(map);
			new IfcStyledItem(other, ifcId, item_1, styles_2, name_3);
		}

		
		/// <summary>
		/// Without guid or owner history, same data and same content are one test.
		/// </summary>
		public override bool SameData(IIfcBase item) { return SameContent(item); }

		public override bool SameContent(IIfcBase item)
		{
			if (item is not null and IfcStyledItem A)
			{
				if (Item == A.Item) { if (Styles.ContentEqualsExpressSet(A.Styles)) { if (Name == A.Name) { return true; } } }
			}
			return false;
		}

		/// <summary>
		/// Covers every attribute, so Spawn's lookup matches on the whole record; Styles is hashed
		/// with AddExpressSet, in step with SameContent comparing it through
		/// ContentEqualsExpressSet.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> item_1, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> styles_2, Entry<IfcId> name_3)
		{
			var crc = new Obtevia.Crc32();
			crc.Add(item_1);
			crc.AddExpressSet(styles_2);
			crc.Add(name_3);
			return crc.Inverse;
		}

		// IIfcAddOn (Inverse references)
		public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
		{
			// An unset or null Item gives no owner, so the record is then an add-on of nothing.
			if (Item.Data == DataEntry.Value) { var I = Item.Value; if (!I.IsNull) { return new [] { Item.Value }; } }
			return System.Linq.Enumerable.Empty<IfcId>();
		}

		// IIfcDeepComparer (for testing)
		public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			// When hashed as an add-on, the caller is reached through Item, so hashing Item again
			// would lead back to that caller; Item is skipped only in that case.
			if (!callAsAddOn) ImportDeepComparison.AddDeepHash(crc, Database, Item, addOns);
			ImportDeepComparison.AddDeepHashExpressSet(crc, Database, Styles, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
			var AddOn = addOns != null && addOns.TryGetValue(IfcId, out var A) ? A : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, AddOn, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcStyledItem A)) return false;
			// Same rule as in DeepHash: Item is compared only when not called as an add-on.
			if (!callAsAddOn) if (!ImportDeepComparison.DeepEquals(Database, Item, thisAddOns, A.Database, A.Item, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Styles, thisAddOns, A.Database, A.Styles, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, A.Database, A.Name, itemAddOns)) return false;
			var AddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var B) ? B : null;
			var itemAddOn = itemAddOns != null && itemAddOns.TryGetValue(A.IfcId, out var C) ? C : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, AddOn, thisAddOns, A.Database, itemAddOn, itemAddOns, true);
		}
	}
}
