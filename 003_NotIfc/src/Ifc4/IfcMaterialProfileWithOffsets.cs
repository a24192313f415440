/*
 * Holds a material profile entry extended with a list of longitudinal offset values, and handles
 * its construction, parsing, text output, copying and comparison inside an IfcDatabase. A content
 * hash over all seven fields drives construction: Spawn and SpawnDeepCopyTo use it to look for an
 * existing equal object before taking the next free id, while the public constructor adds a new
 * object with no lookup. Shallow comparison checks field values and referenced ids as they are.
 * Deep hashing and deep comparison follow referenced ids into the database and include the add-ons
 * listed for this object. This type never attaches itself as an add-on to another object.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	// === Defining types ===

	/// <summary>The IfcMaterialProfileWithOffsets entity defines a profile material that is longitudinally offset from a reference profile.</summary>
	public sealed class IfcMaterialProfileWithOffsets : IfcMaterialProfile
	{
		/// <summary>An ordered list of longitudinal offsets to the layers.</summary>
		public readonly Entry<ReadOnlyCollection<double>> OffsetValues; // IfcLengthMeasure

		public override IfcClassId ClassId() { return IfcClassId.IfcMaterialProfileWithOffsets; }
		/// <summary>
		/// Public constructor used by parsing and copying. It computes the content hash from the
		/// seven fields and registers the object in the database straight away, without checking
		/// whether equal content already exists there.
		/// </summary>
		public IfcMaterialProfileWithOffsets(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1, // IfcLabel
			Entry<IfcId> description_2, // IfcText
			Entry<IfcId> material_3, // IfcMaterial
			Entry<IfcId> profile_4, // IfcProfileDef
			Entry<int> priority_5, // IfcInteger
			Entry<IfcId> category_6, // IfcLabel
			Entry<ReadOnlyCollection<double>> offsetValues_7)
			: this(database, id,
				name_1, // [1]
				description_2, // [2]
				material_3, // [3]
				profile_4, // [4]
				priority_5, // [5]
				category_6, // [6]
				offsetValues_7,
				ComputeContentHash(name_1, description_2, material_3, profile_4, priority_5, category_6, offsetValues_7))
		{
			// Runs only after the private constructor has stored every field, so the object is
			// complete, OffsetValues included, when it is added.
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields and a precomputed hash without touching the database. Spawn and
		/// SpawnDeepCopyTo call it with a null database to build probe objects for ExistingIfcId.
		/// </summary>
		private IfcMaterialProfileWithOffsets(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<IfcId> material_3,
			Entry<IfcId> profile_4,
			Entry<int> priority_5,
			Entry<IfcId> category_6,
			Entry<ReadOnlyCollection<double>> offsetValues_7,
			uint contentHash)
			: base(database, id,
				name_1,
				description_2,
				material_3,
				profile_4,
				priority_5,
				category_6,
				contentHash)
		{
			// OffsetValues is the only field this class adds; the base class stores the other six.
			OffsetValues = offsetValues_7;
		}
		/// <summary>
		/// Returns an object already in the database with the same content if there is one,
		/// otherwise creates and adds a new one, so repeated calls with equal arguments yield a
		/// single object.
		/// </summary>
		public static IfcMaterialProfileWithOffsets Spawn(IfcDatabase db,
			Entry<IfcId> name_1, // IfcLabel
			Entry<IfcId> description_2, // IfcText
			Entry<IfcId> material_3, // IfcMaterial
			Entry<IfcId> profile_4, // IfcProfileDef
			Entry<int> priority_5, // IfcInteger
			Entry<IfcId> category_6, // IfcLabel
			Entry<ReadOnlyCollection<double>> offsetValues_7/* IfcLengthMeasure*/)
		{
			// The hash is computed once and reused for both the probe and the new instance, so the
			// two carry the same value.
			uint newHash = ComputeContentHash(name_1, description_2, material_3, profile_4, priority_5, category_6, offsetValues_7);
			// The probe has a null database and IfcId.Null and goes through the private
			// constructor, so it is never added; only its fields and hash serve the lookup.
			var existingIds = db.ExistingIfcId(new IfcMaterialProfileWithOffsets(
				null, IfcId.Null,
				name_1,
				description_2,
				material_3,
				profile_4,
				priority_5,
				category_6,
				offsetValues_7,
				newHash));
			// When several stored objects match, the smallest id wins: matches 12 and 7 return
			// object 7.
			if (existingIds != null) return (IfcMaterialProfileWithOffsets)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			// A new id is one above the current largest id, so with a largest id of 41 the new
			// object gets 42.
			var instance = new IfcMaterialProfileWithOffsets(db, new IfcId(db.MaxIfcId() + 1),
				name_1, // [1]
				description_2, // [2]
				material_3, // [3]
				profile_4, // [4]
				priority_5, // [5]
				category_6, // [6]
				offsetValues_7,
				newHash);
			// Registration is explicit here because the private constructor never adds to the
			// database.
			instance.AddToDatabase();
			return instance;
		}

		// === IO methods ===

		public static (bool, IfcBase) TryMaterialProfileWithOffsetsFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			// result stays true only if every attribute parses. A failure is logged and a null
			// entry is substituted, so the object is still built from the remaining attributes.
			bool result = true; string s;
			// [1]
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProfileWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// [2]
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProfileWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// [3]
			s = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> material_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProfileWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); material_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// [4]
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> profile_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProfileWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); profile_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// [5]
			s = 4 < data.Count ? data[4] : "$";
			// Priority has no id to null out, so its fallback keeps the int default together with
			// the Null data flag.
			if (!ImportIO.TryFromIfcString(s, out Entry<int> priority_5)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProfileWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<int> from " + s); priority_5 = new Entry<int>(DataEntry.Null, default); }
			// [6]
			s = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> category_6)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProfileWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); category_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// [7]
			s = 6 < data.Count ? data[6] : "$";
			// An unparsable offset list falls back to a shared empty collection rather than null,
			// so later hashing and ContentEquals calls still receive a collection.
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<double>> offsetValues_7)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProfileWithOffsets " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<double>> from " + s); offsetValues_7 = new Entry<ReadOnlyCollection<double>>(DataEntry.Null, ImportIO.EmptyDoubleCollection); }
			// Uses the public constructor, so the parsed object is added to the database even when
			// result is false.
			return (result, new IfcMaterialProfileWithOffsets(database, id,
				name_1,
				description_2,
				material_3,
				profile_4,
				priority_5,
				category_6,
				offsetValues_7));
		}
		public override string ToString()
		{
			// Name, Description and Category are written through SelectToIfcString with the
			// database passed in, while Material and Profile are written as plain id references.
			return ($"{IfcId.ToIfcString()}= IFCMATERIALPROFILEWITHOFFSETS("
				+ $"{Name.SelectToIfcString(Database)}," // [1]
				+ $"{Description.SelectToIfcString(Database)}," // [2]
				+ $"{Material.ToIfcString()}," // [3]
				+ $"{Profile.ToIfcString()}," // [4]
				+ $"{Priority.ToIfcString()}," // [5]
				+ $"{Category.SelectToIfcString(Database)}," // [6]
				+ $"{OffsetValues.ToIfcString()});"); // [7]
		}
		/// <summary>
		/// Only the inherited references are reported; OffsetValues holds numbers, not ids, so it
		/// adds none.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
		}
		/// <summary>
		/// Translates this object's own id and every id-valued field through map, and reuses
		/// Priority and OffsetValues unchanged. The public constructor adds the copy to other with
		/// no duplicate lookup.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Fields
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_1 = Name.IfcIdCopy(map); // IfcLabel
			Entry<IfcId> description_2 = Description.IfcIdCopy(map); // IfcText
			Entry<IfcId> material_3 = Material.IfcIdCopy(map); // IfcMaterial
			Entry<IfcId> profile_4 = Profile.IfcIdCopy(map); // IfcProfileDef
			Entry<IfcId> category_6 = Category.IfcIdCopy(map); // IfcLabel
			// Call other Constructor
			new IfcMaterialProfileWithOffsets(other, id,
				name_1,
				description_2,
				material_3,
				profile_4,
				Priority,
				category_6,
				OffsetValues);
		}
		/// <summary>
		/// Copies this object and everything it references into target, reusing an equal object
		/// already there if one exists. map records source-to-target ids, and the guard below stops
		/// a second visit to the same object.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(IfcId)) return;
			// Fields
			Entry<IfcId> name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcLabel
			Entry<IfcId> description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcText
			Entry<IfcId> material_3 = Material.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcMaterial
			Entry<IfcId> profile_4 = Profile.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcProfileDef
			Entry<IfcId> category_6 = Category.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcLabel
			uint newHash = ComputeContentHash(name_1, description_2, material_3, profile_4, Priority, category_6, OffsetValues);
			var ids = target.ExistingIfcId(new IfcMaterialProfileWithOffsets(null, IfcId.Null,
				name_1,
				description_2,
				material_3,
				profile_4,
				Priority,
				category_6,
				OffsetValues,
				newHash));
			// Hash matches are only candidates. Each one is checked with DeepEquals in ascending
			// id order, and the first full match is mapped and returned, so a hash collision never
			// merges different objects.
			if (ids != null) foreach (var x in ids.OrderBy(x => x.Id)) {
				if (DeepEquals(thisAddOns, (IfcMaterialProfileWithOffsets)target.GetObject(x), targetAddOns, false)) { map.Add(IfcId, x); return; }
			}
			var instance = new IfcMaterialProfileWithOffsets(target, new IfcId(target.MaxIfcId() + 1),
				name_1, // [1]
				description_2, // [2]
				material_3, // [3]
				profile_4, // [4]
				Priority, // [5]
				category_6, // [6]
				OffsetValues,
				newHash);
			instance.AddToDatabase();
			// The map entry is written before add-ons are spawned, so any later SpawnDeepCopyTo
			// call for this object returns at the guard.
			map.Add(IfcId, instance.IfcId);
			// Add-ons listed under this id in the source are spawned onto the new instance; listed
			// ids that no longer resolve to an object are skipped.
			if (thisAddOns.TryGetValue(IfcId, out var addOns0) && addOns0 != null) {
				foreach (var x in addOns0.Select(id => Database.GetObject(id)).Where(x => x != null)) x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, instance.IfcId);
			}
		}

		/// <summary>
		/// Empty because this type is never an add-on of another object, which matches the empty
		/// AddOnTo below.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		/// <summary>
		/// Delegates to SameContent; no other state is compared.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			return SameContent(item);
		}
		/// <summary>
		/// Shallow equality: an id field matches only when both objects refer to the same id, not
		/// when the referenced objects merely look alike.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcMaterialProfileWithOffsets x)) return false;
			if (Name != x.Name) return false;
			if (Description != x.Description) return false;
			if (Material != x.Material) return false;
			if (Profile != x.Profile) return false;
			if (Priority != x.Priority) return false;
			if (Category != x.Category) return false;
			// OffsetValues is compared with ContentEquals instead of the != used for the other
			// fields.
			if (!OffsetValues.ContentEquals(x.OffsetValues)) return false;
			return true;
		}
		/// <summary>
		/// CRC32 over the seven fields in declaration order. It must cover the same fields
		/// SameContent compares, or Spawn's lookup could miss an equal object.
		/// </summary>
		private static uint ComputeContentHash(
			Entry<IfcId> name_1, // IfcLabel
			Entry<IfcId> description_2, // IfcText
			Entry<IfcId> material_3, // IfcMaterial
			Entry<IfcId> profile_4, // IfcProfileDef
			Entry<int> priority_5, // IfcInteger
			Entry<IfcId> category_6, // IfcLabel
			Entry<ReadOnlyCollection<double>> offsetValues_7/* IfcLengthMeasure*/)
		{
			var crc32 = new Crc32();
			// Fields
			ImportIO.Add(crc32, name_1); // [1] : IfcLabel
			ImportIO.Add(crc32, description_2); // [2] : IfcText
			ImportIO.Add(crc32, material_3); // [3] : IfcMaterial
			ImportIO.Add(crc32, profile_4); // [4] : IfcProfileDef
			ImportIO.Add(crc32, priority_5); // [5] : IfcInteger
			ImportIO.Add(crc32, category_6); // [6] : IfcLabel
			ImportExtensions.Add(crc32, offsetValues_7); // [7] : IfcLengthMeasure
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Follows referenced ids into Database and folds in this object's add-ons, so objects in
		/// two databases hash alike when their referenced graphs match. callAsAddOn changes nothing
		/// here because no field points to a host.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns); // IfcLabel
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns); // IfcText
			ImportDeepComparison.AddDeepHash(crc32, Database, Material, addOns); // IfcMaterial
			ImportDeepComparison.AddDeepHash(crc32, Database, Profile, addOns); // IfcProfileDef
			ImportIO.Add(crc32, Priority); // IfcInteger
			ImportDeepComparison.AddDeepHash(crc32, Database, Category, addOns); // IfcLabel
			ImportExtensions.Add(crc32, OffsetValues); // IfcLengthMeasure
			// Add Data From AddOns
			var list = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
			// The add-ons listed under this id are hashed as one value and appended last; null is
			// passed when none are listed.
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			var h = crc32.Inverse;
			return h;
		}
		/// <summary>
		/// Mirrors DeepHash field by field. Referenced ids are compared structurally across the two
		/// databases, plain values directly, and then the add-on lists of both objects.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcMaterialProfileWithOffsets x)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false; // IfcLabel
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false; // IfcText
			if (!ImportDeepComparison.DeepEquals(Database, Material, thisAddOns, x.Database, x.Material, itemAddOns)) return false; // IfcMaterial
			if (!ImportDeepComparison.DeepEquals(Database, Profile, thisAddOns, x.Database, x.Profile, itemAddOns)) return false; // IfcProfileDef
			if (Priority != x.Priority) return false; // IfcInteger
			if (!ImportDeepComparison.DeepEquals(Database, Category, thisAddOns, x.Database, x.Category, itemAddOns)) return false; // IfcLabel
			if (!OffsetValues.ContentEquals(x.OffsetValues)) return false; // IfcLengthMeasure
			// Deep Check Lists
			var thisList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var t) ? t : null;
			// Each side's add-on list is looked up in its own dictionary under its own id, since
			// the two objects usually have different ids.
			var itemList = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var i) ? i : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, x.Database, itemList, itemAddOns, true)) return false;
			return true;
		}
	}
}
