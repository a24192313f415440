/*
 * Stores a material definition representation, meaning a product representation's name,
 * description and representation list plus one reference to a material, as an entity in an
 * IfcDatabase. Entities come from parsing positional attribute strings, from Spawn (which reuses
 * an entity with equal content before allocating a new id), or from copying into another database.
 * During copies, one id map is shared by all the calls. It maps source ids to target ids, so each
 * source entity is copied at most once. Deep hashing and deep equality follow references and
 * add-on lists, and leave out the material reference when the entity is treated as an add-on.
 */
using Obtevia;

using static System.Collections.Specialized.BitVector32;
using System.Collections.ObjectModel;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace NotIfc.Ifc4
{
	public sealed class IfcMaterialDefinitionRepresentation : IfcProductRepresentation
	{
		/// <summary>
		/// The referenced material. When it holds a non-null value, AddOnTo reports this entity as
		/// an add-on attached to that material.
		/// </summary>
		public readonly Entry<IfcId> RepresentedMaterial;	//	IfcMaterial

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcMaterialDefinitionRepresentation;
		}

		/// <summary>
		/// Computes the content hash from the four entries and then registers the new object in the
		/// database. Every object built through this constructor is therefore stored, including
		/// parsed and copied ones.
		/// </summary>
		public IfcMaterialDefinitionRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4)
			: this(database, id, name_1, description_2, representations_3, representedMaterial_4, ComputeContentHash(name_1, description_2, representations_3, representedMaterial_4)) {
			AddToDatabase();
        }

		/// <summary>
		/// Takes an already computed hash and does not register the object. Spawn and
		/// SpawnDeepCopyTo use it for unregistered lookup probes and for objects they add
		/// themselves.
		/// </summary>
		private IfcMaterialDefinitionRepresentation(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4, uint contentHash)
			: base(database, id, name_1, description_2, representations_3, contentHash)
		{
			RepresentedMaterial = representedMaterial_4;
		}

		public static IfcMaterialDefinitionRepresentation Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4) {
			uint spawnHash = ComputeContentHash(name_1, description_2, representations_3, representedMaterial_4);
			// The probe has a null database and a Null id. It exists only so the database can look
			// up entities whose content matches, and it is never added.
			var existing = db.ExistingIfcId(new IfcMaterialDefinitionRepresentation(null, IfcId.Null, name_1, description_2, representations_3, representedMaterial_4, spawnHash));
			if (existing != null)
				return (IfcMaterialDefinitionRepresentation)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));	// Always return the objects with the lowest IfcId
			// When nothing matches, the id is one past the current maximum. For example, if the
			// largest id is #120, the new entity gets #121.
			var spawn = new IfcMaterialDefinitionRepresentation(db, new IfcId(db.MaxIfcId()+1), name_1, description_2, representations_3, representedMaterial_4, spawnHash);
			spawn.AddToDatabase();
			return spawn;
		}

		/// <summary>
		/// Reads attributes by position: name, description, representations and material. Missing
		/// trailing positions are read as "$". Each unparsable attribute logs a warning, clears ok
		/// and falls back to a Null entry (an empty id collection for representations). An object
		/// is still built and registered even when ok is false.
		/// </summary>
		public static (bool, IfcBase) TryMaterialDefinitionRepresentationFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			bool ok = true;

			string s = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_1))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcMaterialDefinitionRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_2))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcMaterialDefinitionRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				description_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representations_3))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcMaterialDefinitionRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				representations_3 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			s = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representedMaterial_4))
			{
				ok = false;
				Messages.Handle(Messages.Type.Warning, "IfcMaterialDefinitionRepresentation " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				representedMaterial_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (ok,
				new IfcMaterialDefinitionRepresentation(database, id, name_1, description_2, representations_3, representedMaterial_4)
				);
		}

		/// <summary>
		/// Writes one entity line. Name and Description are formatted with the database passed in.
		/// Representations and the material reference use the plain formatter.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCMATERIALDEFINITIONREPRESENTATION("
				+ ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(Representations) + "," + ImportIO.ToIfcString(RepresentedMaterial) + ");";
		}

		/// <summary>
		/// Yields the base class's references first, then the material only when it holds an actual
		/// non-null value.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var e in base.ReferencedIfcIds())
				yield return e;
			if (RepresentedMaterial.Data == DataEntry.Value && !RepresentedMaterial.Value.IsNull)
				yield return RepresentedMaterial.Value;
		}

		/// <summary>
		/// Translates this id and every reference through map, then builds the copy with the public
		/// constructor, which adds it to other. It does not check for duplicates.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var copyThisId = IfcId.IfcIdCopy(map);
			var copyName1 = Name.IfcIdCopy(map);
			var copyDescription2 = Description.IfcIdCopy(map);
			var copyRepresentations3 = Representations.IfcIdCopy(map);
			var copyRepresentedMaterial4 = RepresentedMaterial.IfcIdCopy(map);
			new IfcMaterialDefinitionRepresentation(other,
				copyThisId, copyName1, copyDescription2, copyRepresentations3, copyRepresentedMaterial4);
		}


		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// A source id already in map has already been copied, so repeated visits do nothing.
			if (!map.ContainsKey(IfcId)) {
				// Referenced entities are spawned first, because the content hash and the
				// duplicate check need their target ids.
				var spawnName1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var spawnDescription2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var spawnRepresentations3 = Representations.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var spawnRepresentedMaterial4 = RepresentedMaterial.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var spawnContentHash = ComputeContentHash(spawnName1, spawnDescription2, spawnRepresentations3, spawnRepresentedMaterial4);
				var existing = target.ExistingIfcId(new IfcMaterialDefinitionRepresentation(null, IfcId.Null, spawnName1, spawnDescription2, spawnRepresentations3, spawnRepresentedMaterial4, spawnContentHash));
				if (existing != null)
				{
					foreach (var spawnExisting in existing.OrderBy(x => x.Id))	// Check that we are selecteing the object with the lowest IfcId
					{
						// Candidates share the content hash and are checked in ascending id order.
						// The first candidate that is also deeply equal, add-ons included, is
						// reused.
						var irfcObjectDefinition = (IfcMaterialDefinitionRepresentation)target.GetObject(spawnExisting);
						if (DeepEquals(thisAddOns, irfcObjectDefinition, targetAddOns, false)) {
							map.Add(IfcId, spawnExisting);
							return;
						}
					}
				}
				// With no deep match, a new entity gets the next free id in the target.
				var spawn = new IfcMaterialDefinitionRepresentation(target, new IfcId(target.MaxIfcId() + 1),
					spawnName1, spawnDescription2, spawnRepresentations3, spawnRepresentedMaterial4, spawnContentHash);
				spawn.AddToDatabase();
				// The mapping is recorded before add-ons are spawned. Any later path that reaches
				// this source id then finds it in map and stops.
				map.Add(IfcId, spawn.IfcId);
				// The source's add-ons are spawned onto the new target entity. Ids that the source
				// database cannot resolve are skipped.
				if (thisAddOns.TryGetValue(IfcId, out var value) && value != null) {
					foreach (var addOnId in value.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOnId.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
				}
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			if (!map.ContainsKey(IfcId))
			{
				// As an add-on, this entity keeps its own attributes but points its material
				// reference at hookId instead of copying the original reference.
				var spawnName1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var spawnDescription2 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var spawnRepresentations3 = Representations.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var spawnRepresentedMaterial4 = new Entry<IfcId>(DataEntry.Value, hookId);
				// Spawn reuses the lowest-id target entity with matching content, if one exists.
				var spawn = Spawn(target, spawnName1, spawnDescription2, spawnRepresentations3, spawnRepresentedMaterial4);
				map.Add(IfcId, spawn.IfcId);
				// Records the result under the hook's add-on list in the target, creating the list
				// the first time.
				if (targetAddOns.TryGetValue(hookId, out var value))
					value.Add(spawn.IfcId);
				else
					targetAddOns.Add(hookId, new List<IfcId> { spawn.IfcId });
			}
		}

		/// <summary>
		/// For this type, data equality is the same as content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// The representation list is compared by content. The other three entries are compared
		/// with the Entry equality operator.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			return
				item != null
				&& item is IfcMaterialDefinitionRepresentation obj
				&& Name == obj.Name
				&& Description == obj.Description
				&& Representations.ContentEquals(obj.Representations)
				&& RepresentedMaterial == obj.RepresentedMaterial;
		}

		/// <summary>
		/// Computes a CRC32 over the four entries in a fixed order. Spawn, the lookup probes and
		/// the constructors all use this same function, so equal content gives equal hashes.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> description_2, Entry<ReadOnlyCollection<IfcId>> representations_3, Entry<IfcId> representedMaterial_4)
		{
			Crc32 hash = new();
			ImportIO.Add(hash, name_1);
			ImportIO.Add(hash, description_2);
			ImportExtensions.Add(hash, representations_3);
			ImportIO.Add(hash, representedMaterial_4);
			return hash.Inverse;
		}

		/// <summary>
		/// Returns either a one-element sequence holding the material, or an empty sequence when
		/// the reference is absent or Null.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo()
		{
			if (RepresentedMaterial.Data == DataEntry.Value && !RepresentedMaterial.Value.IsNull)
				return new[] { RepresentedMaterial.Value };
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes the referenced structure rather than the raw ids. When callAsAddOn is set, the
		/// material (the host reference) is left out, matching DeepEquals. This entity's own add-on
		/// list is then folded in, and it is treated as empty when there is no dictionary or no
		/// entry.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
		{
			Crc32 hash = new();
			ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
			ImportDeepComparison.AddDeepHash(hash, Database, Representations, addOns);
			if (!callAsAddOn)
				ImportDeepComparison.AddDeepHash(hash, Database, RepresentedMaterial, addOns);
			var a = addOns != null && addOns.TryGetValue(IfcId, out var value) ? value : null;
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, a, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Compares field by field and stops at the first difference. The material is skipped when
		/// callAsAddOn is set. Finally the two add-on lists are compared as sets, each looked up
		/// under its own object's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcMaterialDefinitionRepresentation)) return false;
			var compareItem = (IfcMaterialDefinitionRepresentation)item;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, compareItem.Database, compareItem.Name, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, compareItem.Database, compareItem.Description, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, Representations, thisAddOns, compareItem.Database, compareItem.Representations, itemAddOns))
				return false;
			if (!callAsAddOn && !ImportDeepComparison.DeepEquals(Database, RepresentedMaterial, thisAddOns, compareItem.Database, compareItem.RepresentedMaterial, itemAddOns))
				return false;
			var a = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var valueA) ? valueA : null;
			var b = itemAddOns != null && itemAddOns.TryGetValue(compareItem.IfcId, out var valueB) ? valueB : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, a, thisAddOns, compareItem.Database, b, itemAddOns, true);
		}
	}
}
