/*
 * Models an IFC fill area style record, which has no GlobalId or OwnerHistory, so its identity
 * rests on content alone. Spawn reuses an existing record with the same content before creating
 * one, the importer parses three attributes and always registers the result, and ToString writes
 * it back in STEP form. ReferencedIfcIds adds the non-null fill style ids to the base ones,
 * AddCopyTo remaps ids into another database, and the hash, SameContent and deep comparison all
 * treat FillStyles as a set.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {
	/// <remarks>https://standards.buildingsmart.org/IFC/RELEASE/IFC4/ADD2_TC1/HTML/schema/ifcpresentationappearanceresource/lexical/ifcfillareastyle.htm</remarks>
	public sealed class IfcFillAreaStyle : IfcPresentationStyle {
		/// <summary>
		/// Parsed and written through the Select helpers, which are given the database, unlike the
		/// other attributes.
		/// </summary>
		public readonly Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> FillStyles;
		public readonly Entry<bool> ModelOrDraughting;
		public override IfcClassId ClassId() {
			return IfcClassId.IfcFillAreaStyle;
		}
		/// <summary>Use for a new record. It will be added to database. ContentHash is computed from instance values.</summary>
		public IfcFillAreaStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fillStyles_2, Entry<bool> modelOrDraughting_3) : this (database, id, name_1, fillStyles_2, modelOrDraughting_3, ComputeContentHash(name_1, fillStyles_2, modelOrDraughting_3)) {
			// The chained private constructor does not register, so this is where the fully built
			// record, hash included, enters the database.
			AddToDatabase();
		}
		private IfcFillAreaStyle(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fillStyles_2, Entry<bool> modelOrDraughting_3, uint contentHash) : base (database, id, name_1, contentHash) {
			FillStyles = fillStyles_2;
			ModelOrDraughting = modelOrDraughting_3;
		}
		/// <summary>Use for a new record. Returns the existing instance if database already contains same information, otherwise creates one and calls AddToDatabase().</summary>
		public static IfcFillAreaStyle Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fillStyles_2, Entry<bool> modelOrDraughting_3) {
			// The probe built below has a null database and IfcId.Null and comes from the private
			// constructor, so it is never registered; it only carries the values and hash for
			// ExistingIfcId to match.
			var contentHash = ComputeContentHash(name_1, fillStyles_2, modelOrDraughting_3);
			var candidates = db.ExistingIfcId(new IfcFillAreaStyle(null!, IfcId.Null, name_1, fillStyles_2, modelOrDraughting_3, contentHash));
			if (candidates != null) {
				// When several records match, the smallest IfcId wins, e.g. candidates 12 and 7
				// return record 7, so repeated Spawn calls with the same values return the same
				// record.
				return (IfcFillAreaStyle)db.GetObject(new IfcId(candidates.Select(x => x.Id).Min()));
			}
			else {
				// The private constructor does not register, so AddToDatabase is called here; the
				// id is one past the current maximum.
				IfcFillAreaStyle spawned = new IfcFillAreaStyle(db, new IfcId(db.MaxIfcId() + 1), name_1, fillStyles_2, modelOrDraughting_3, contentHash);
				spawned.AddToDatabase();
				return spawned;
			}
		}
		/// <summary>
		/// The QGuid argument is ignored, as this record has no GlobalId, so attributes start at
		/// position 0 of data. Missing positions read as "$"; each failure logs an error, clears
		/// fullyInit and falls back to a Null entry, and the record is built and registered
		/// regardless.
		/// </summary>
		public static (bool, IfcBase) TryFillAreaStyleFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid _, List<string> data) {
			string text;
			var fullyInit = true;
			text = (0 < data.Count) ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<IfcId> name_1)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFillAreaStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
				name_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}
			text = (1 < data.Count) ? data[1] : "$";
			if (!ImportIO.TrySelectFromIfcString(text, database, out Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fillStyles_2)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFillAreaStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + text);
				fillStyles_2 = new Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			text = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(text, out Entry<bool> modelOrDraughting_3)) {
				fullyInit = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFillAreaStyle " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + text);
				// A failed flag gets a Null tag with false as its placeholder value.
				modelOrDraughting_3 = new Entry<bool>(DataEntry.Null, default);
			}
			return (fullyInit, new IfcFillAreaStyle(database, id, name_1, fillStyles_2, modelOrDraughting_3));
		}
		public override string ToString() {
			return ImportIO.ToIfcString(IfcId) + "= IFCFILLAREASTYLE("
			+ ImportIO.SelectToIfcString(Name, Database) + ","
			+ ImportIO.SelectToIfcString(FillStyles, Database) + ","
			+ ImportIO.ToIfcString(ModelOrDraughting) + ");";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds() {
			foreach (var baseId in base.ReferencedIfcIds()) {
				yield return baseId;
			}
			// A Null entry or a null list contributes nothing, and Null ids inside the list are
			// dropped.
			if ((FillStyles.Data == DataEntry.Value) && (FillStyles.Value != null)) {
				foreach (var fillStyleId in FillStyles.Value.Where(id => !id.IsNull)) {
					yield return fillStyleId;
				}
			}
		}
		/// <remarks>IfcIds have to be added to map with AddCopyTo() prior to calling this method.</remarks>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			// Name and FillStyles are remapped through map; ModelOrDraughting is a plain flag and
			// is copied as is.
			var myIfcId = IfcId.IfcIdCopy(map);
			var name_1 = Name.IfcIdCopy(map);
			var fillStyles_2 = FillStyles.IfcIdCopy(map);
			new IfcFillAreaStyle(other, myIfcId, name_1, fillStyles_2, ModelOrDraughting);
		}
		public override bool SameData(IIfcBase item) {
			// With no GlobalId or OwnerHistory there is no identity to check first, so same data
			// means same content.
			return SameContent(item);
		}
		public override bool SameContent(IIfcBase item) {
			if (item is IfcFillAreaStyle other) {
				if (Name == other.Name) {
					// FillStyles is compared as a set, matching AddExpressSet in
					// ComputeContentHash and the set variants in the deep comparison, so equal
					// content keeps equal hashes.
					if (FillStyles.ContentEqualsExpressSet(other.FillStyles)) {
						if (ModelOrDraughting == other.ModelOrDraughting) {
							return true;
						}
					}
				}
			}
			return false;
		}
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<global::System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> fillStyles_2, Entry<bool> modelOrDraughting_3) {
			var crc = new Obtevia.Crc32();
			ImportIO.Add(crc, name_1);
			crc.AddExpressSet(fillStyles_2);
			ImportIO.Add(crc, modelOrDraughting_3);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() {
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Name, addOns);
			crc.AddDeepHashExpressSet(Database, FillStyles, addOns);
			// ModelOrDraughting holds no ids to follow, so it is hashed exactly as in
			// ComputeContentHash.
			ImportIO.Add(crc, ModelOrDraughting);
			List<IfcId> ifcIds;
			// Add-ons listed under this IfcId, or null when addOns is null or lacks the id, are
			// hashed as one set.
			ifcIds = ((addOns != null) && addOns.TryGetValue(IfcId, out var value)) ? value : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ifcIds, addOns, true));
			return crc.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) {
			if (item == null) {
				return false;
			}
			if (!(item is IfcFillAreaStyle i)) {
				return false;
			}
			if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) {
				return false;
			}
			if (!Database.DeepEqualsExpressSet(FillStyles, thisAddOns, i.Database, i.FillStyles, itemAddOns)) {
				return false;
			}
			if (ModelOrDraughting != i.ModelOrDraughting) {
				return false;
			}
			List<IfcId> thisIfcIds;
			// Each side reads its add-ons under its own IfcId from its own map before the two
			// lists are compared as sets.
			thisIfcIds = ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out var thisValue)) ? thisValue : null;
			List<IfcId> otherIfcIds;
			otherIfcIds = ((itemAddOns != null) && itemAddOns.TryGetValue(i.IfcId, out var otherValue)) ? otherValue : null;
			return Database.DeepEqualsExpressSet(thisIfcIds, thisAddOns, i.Database, otherIfcIds, itemAddOns, true);
		}
	}
}
