/*
 * Holds a named set of properties attached to one material definition, and handles its
 * construction, parsing, text output, copying and comparison inside an IfcDatabase. The Material
 * field makes each instance an add-on of that material. AddOnTo reports that host, and
 * SpawnAddOnTo recreates the instance in a target database under the host's new id and records it
 * in the target's add-on dictionary. As in IfcMaterialProfileWithOffsets, Spawn and
 * SpawnDeepCopyTo use a content hash over all four fields to reuse an equal object before taking
 * the next free id. Deep hashing and deep comparison leave Material out when callAsAddOn is set.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Linq;

namespace NotIfc.Ifc4
{
	/// <summary>The IfcMaterialProperties entity provides a mean for specifying material properties (like mechanical, acoustical, thermal, fire-resistance properties).</summary>
	public sealed class IfcMaterialProperties : IfcExtendedProperties
	{
		/// <summary>The material for which the material properties constitute its characteristics in a particular application context.</summary>
		public readonly Entry<IfcId> Material; // IfcMaterialDefinition

		public override IfcClassId ClassId() { return IfcClassId.IfcMaterialProperties; }
		/// <summary>
		/// Public constructor: it computes the content hash and adds the object to the database at
		/// once, with no duplicate check.
		/// </summary>
		public IfcMaterialProperties(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1, // IfcLabel
			Entry<IfcId> description_2, // IfcText
			Entry<ReadOnlyCollection<IfcId>> properties_3, // IfcProperty
			Entry<IfcId> material_4) // IfcMaterialDefinition
			: this(database, id,
				name_1, // [1]
				description_2, // [2]
				properties_3, // [3]
				material_4,
				ComputeContentHash(name_1, description_2, properties_3, material_4))
		{
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields and a precomputed hash without registering the object; with a null
		/// database it builds the lookup probes used by Spawn and SpawnDeepCopyTo.
		/// </summary>
		private IfcMaterialProperties(IfcDatabase database, IfcId id,
			Entry<IfcId> name_1,
			Entry<IfcId> description_2,
			Entry<ReadOnlyCollection<IfcId>> properties_3,
			Entry<IfcId> material_4,
			uint contentHash)
			: base(database, id,
				name_1,
				description_2,
				properties_3,
				contentHash)
		{
			Material = material_4;
		}
		public static IfcMaterialProperties Spawn(IfcDatabase db,
			Entry<IfcId> name_1, // IfcLabel
			Entry<IfcId> description_2, // IfcText
			Entry<ReadOnlyCollection<IfcId>> properties_3, // IfcProperty
			Entry<IfcId> material_4) // IfcMaterialDefinition
		{
			uint newHash = ComputeContentHash(name_1, description_2, properties_3, material_4);
			var existingIds = db.ExistingIfcId(new IfcMaterialProperties(
				null, IfcId.Null,
				name_1,
				description_2,
				properties_3,
				material_4,
				newHash));
			// When equal content already exists, the matching object with the lowest id is
			// returned instead of a new one.
			if (existingIds != null) return (IfcMaterialProperties)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			var instance = new IfcMaterialProperties(db, new IfcId(db.MaxIfcId() + 1),
				name_1, // [1]
				description_2, // [2]
				properties_3, // [3]
				material_4,
				newHash);
			instance.AddToDatabase();
			return instance;
		}

		// === IO methods ===

		public static (bool, IfcBase) TryMaterialPropertiesFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			// Each of the four attributes falls back to "$" when absent and to a null entry when
			// unparsable. The object is always built and added, and result reports whether every
			// attribute parsed.
			bool result = true; string s;
			// [1]
			s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// [2]
			s = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// [3]
			s = 2 < data.Count ? data[2] : "$";
			// An unparsable property list becomes a shared empty id collection rather than null.
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> properties_3)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); properties_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			// [4]
			s = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> material_4)) { result = false; Messages.Handle(Messages.Type.Error, "IfcMaterialProperties " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s); material_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			return (result, new IfcMaterialProperties(database, id,
				name_1,
				description_2,
				properties_3,
				material_4));
		}
		public override string ToString()
		{
			return ($"{IfcId.ToIfcString()}= IFCMATERIALPROPERTIES("
				+ $"{Name.SelectToIfcString(Database)}," // [1]
				+ $"{Description.SelectToIfcString(Database)}," // [2]
				+ $"{Properties.ToIfcString()}," // [3]
				+ $"{Material.ToIfcString()});"); // [4]
		}
		/// <summary>
		/// Material is added to the inherited references only when its entry holds a value and that
		/// id is not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (Material.Data == DataEntry.Value) { var id = Material.Value; if (!id.IsNull) yield return Material.Value; }
		}
		/// <summary>
		/// Translates this object's own id and all four id-valued fields through map, then adds the
		/// copy to other through the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Fields
			IfcId id = IfcId.IfcIdCopy(map);
			Entry<IfcId> name_1 = Name.IfcIdCopy(map); // IfcLabel
			Entry<IfcId> description_2 = Description.IfcIdCopy(map); // IfcText
			Entry<ReadOnlyCollection<IfcId>> properties_3 = Properties.IfcIdCopy(map); // IfcProperty
			Entry<IfcId> material_4 = Material.IfcIdCopy(map); // IfcMaterialDefinition
			// Call other Constructor
			new IfcMaterialProperties(other, id,
				name_1,
				description_2,
				properties_3,
				material_4);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (map.ContainsKey(IfcId)) return;
			// Fields
			Entry<IfcId> name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcLabel
			Entry<IfcId> description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcText
			Entry<ReadOnlyCollection<IfcId>> properties_3 = Properties.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcProperty
			// Spawning Material also copies the host material into target, so the hash below uses
			// the host's target id.
			Entry<IfcId> material_4 = Material.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcMaterialDefinition
			uint newHash = ComputeContentHash(name_1, description_2, properties_3, material_4);
			var ids = target.ExistingIfcId(new IfcMaterialProperties(null, IfcId.Null,
				name_1,
				description_2,
				properties_3,
				material_4,
				newHash));
			// Candidates that share the hash are confirmed with DeepEquals in ascending id order,
			// and the first match is reused.
			if (ids != null) foreach (var x in ids.OrderBy(x => x.Id)) {
				if (DeepEquals(thisAddOns, (IfcMaterialProperties)target.GetObject(x), targetAddOns, false)) { map.Add(IfcId, x); return; }
			}
			var instance = new IfcMaterialProperties(target, new IfcId(target.MaxIfcId() + 1),
				name_1, // [1]
				description_2, // [2]
				properties_3, // [3]
				material_4,
				newHash);
			instance.AddToDatabase();
			map.Add(IfcId, instance.IfcId);
			// Add-ons listed for this object in the source are spawned onto the new instance only
			// after it has been mapped.
			if (thisAddOns.TryGetValue(IfcId, out var addOns0) && addOns0 != null) {
				foreach (var x in addOns0.Select(id => Database.GetObject(id)).Where(x => x != null)) x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, instance.IfcId);
			}
		}

		/// <summary>
		/// Called while the host material is being spawned into target, with hookId as the host's
		/// new id. Name, Description and Properties are spawned as usual, but Material is set
		/// directly to hookId instead of following the source reference.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			if (map.ContainsKey(IfcId)) return;
			// Fields
			Entry<IfcId> name_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcLabel
			Entry<IfcId> description_2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcText
			Entry<ReadOnlyCollection<IfcId>> properties_3 = Properties.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map); // IfcProperty
			Entry<IfcId> material_4 = new Entry<IfcId>(DataEntry.Value, hookId); // IfcMaterialDefinition
			// Spawn reuses an existing instance with equal content, so an identical property set
			// already hooked to hookId is not created a second time.
			var instance = Spawn(target,
				name_1, // [1]
				description_2, // [2]
				properties_3, // [3]
				material_4);
			map.Add(IfcId, instance.IfcId);
			// Add Second Link
			if (targetAddOns.TryGetValue(hookId, out var list)) { list.Add(instance.IfcId); return; }
			targetAddOns.Add(hookId, new List<IfcId>() { instance.IfcId });
		}
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			return SameContent(item);
		}
		/// <summary>
		/// Properties is compared through ContentEqualsExpressSet. Material is part of the
		/// comparison, so the same properties attached to two materials do not count as equal.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcMaterialProperties x)) return false;
			if (Name != x.Name) return false;
			if (Description != x.Description) return false;
			if (!Properties.ContentEqualsExpressSet(x.Properties)) return false;
			if (Material != x.Material) return false;
			return true;
		}
		private static uint ComputeContentHash(
			Entry<IfcId> name_1, // IfcLabel
			Entry<IfcId> description_2, // IfcText
			Entry<ReadOnlyCollection<IfcId>> properties_3, // IfcProperty
			Entry<IfcId> material_4) // IfcMaterialDefinition
		{
			var crc32 = new Crc32();
			// Fields
			ImportIO.Add(crc32, name_1); // [1] : IfcLabel
			ImportIO.Add(crc32, description_2); // [2] : IfcText
			// Properties is hashed with AddExpressSet, which pairs with the
			// ContentEqualsExpressSet comparison in SameContent.
			ImportExtensions.AddExpressSet(crc32, properties_3); // [3] : IfcProperty
			ImportIO.Add(crc32, material_4); // [4] : IfcMaterialDefinition
			return crc32.Inverse;
		}
		/// <summary>
		/// Names the host this object is an add-on of: its Material id when that entry holds a
		/// non-null value, otherwise nothing.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (Material.Data == DataEntry.Value) { var id = Material.Value; if (!id.IsNull) return new IfcId[] { Material.Value }; }
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns); // IfcLabel
			ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns); // IfcText
			ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, Properties, addOns); // IfcProperty
			// When callAsAddOn is set, Material is left out, so the link back to the host is not
			// followed while hashing.
			if (!callAsAddOn) ImportDeepComparison.AddDeepHash(crc32, Database, Material, addOns); // IfcMaterialDefinition
			// Add Data From AddOns
			var list = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
			// This object's own add-on list, if one is listed, is hashed last as one value.
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
			var h = crc32.Inverse;
			return h;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcMaterialProperties x)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false; // IfcLabel
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false; // IfcText
			if (!ImportDeepComparison.DeepEqualsExpressSet(Database, Properties, thisAddOns, x.Database, x.Properties, itemAddOns)) return false; // IfcProperty
			// Material is compared only outside add-on mode, matching DeepHash, so two property
			// sets hooked to different hosts can still be deep-equal as add-ons.
			if (!callAsAddOn) { if (!ImportDeepComparison.DeepEquals(Database, Material, thisAddOns, x.Database, x.Material, itemAddOns)) return false; } // IfcMaterialDefinition
			// Deep Check Lists
			var thisList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var t) ? t : null;
			// Each side's add-on list comes from its own dictionary under its own id.
			var itemList = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out var i) ? i : null;
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, x.Database, itemList, itemAddOns, true)) return false;
			return true;
		}
	}
}
