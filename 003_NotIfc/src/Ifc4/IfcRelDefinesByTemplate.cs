/*
 * Holds one relationship record that ties a list of property-set ids to one template id, stored in
 * an IfcDatabase under an IfcId. Records are created in three ways: by parsing string fields on
 * import, by Spawn for a new record with a fresh id, and by the copy methods that rebuild a record
 * in another database while filling a shared old-to-new id map. A content hash over name,
 * description, property sets and template is computed when a record is built and passed to the
 * base class. The deep copy uses it with a detached probe and DeepEquals to reuse an equal record
 * that already exists in the target. RespawnRelationship drops deprecated ids, then keeps, deletes
 * or replaces the record.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcRelDefinesByTemplate : IfcRelDefines
	{
		/// <summary>
		/// Computes the content hash, chains to the private constructor, then registers the object.
		/// As a result, every construction through this overload adds itself to the given database.
		/// </summary>
		public IfcRelDefinesByTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedPropertySets_5, Entry<IfcId> relatingTemplate_6)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedPropertySets_5, relatingTemplate_6, ComputeContentHash(name_3, description_4, relatedPropertySets_5, relatingTemplate_6))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object. This lets SpawnDeepCopyTo
		/// build an unregistered probe with a null database, and reuse one hash for both the probe
		/// and the result. Callers of this overload must call AddToDatabase themselves.
		/// </summary>
		private IfcRelDefinesByTemplate(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedPropertySets_5, Entry<IfcId> relatingTemplate_6, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatedPropertySets = relatedPropertySets_5;
			RelatingTemplate = relatingTemplate_6;
		}

		public static IfcRelDefinesByTemplate Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedPropertySets_5, Entry<IfcId> relatingTemplate_6)
		{
			// Throws if the guid is already in use. Otherwise the new id is one above the
			// database's current maximum, so a maximum of 41 gives id 42.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcRelDefinesByTemplate.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelDefinesByTemplate(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedPropertySets_5, relatingTemplate_6);
		}

		/// <summary>
		/// Reads fields 1 to 5 of data. Field 0 is not read here because the guid comes in as its
		/// own argument. On any parse failure the method logs an error, sets success to false and
		/// puts in a Null entry, so an object is still built. The caller then gets (false, object)
		/// instead of nothing.
		/// </summary>
		public static (bool, IfcBase) TryRelDefinesByTemplateFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string item;

			// A missing trailing field defaults to "$" and is parsed like any other field. For
			// example, a data list of 3 items reads fields 3, 4 and 5 as "$".
			item = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			item = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			item = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			item = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> relatedPropertySets_5))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				// The fallback for the set carries an empty collection with Data Null, not a null
				// collection.
				relatedPropertySets_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			item = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> relatingTemplate_6))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcRelDefinesByTemplate " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				relatingTemplate_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
			}

			// Uses the public constructor, so the object is registered in the database even when
			// success is false.
			return (success, new IfcRelDefinesByTemplate(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedPropertySets_5, relatingTemplate_6));
		}

		/// <summary>
		/// These fields are readonly, so changing the set means removing this record and building a
		/// new one, as RespawnRelationship does.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> RelatedPropertySets;
		public readonly Entry<IfcId> RelatingTemplate;

		public override IfcClassId ClassId() => IfcClassId.IfcRelDefinesByTemplate;

		public override string ToString()
		{
			// The attributes are written in the same order the parser reads them (guid, then
			// fields 1 to 5). Name and Description go through SelectToIfcString together with the
			// database, unlike the other attributes.
			return ImportIO.ToIfcString(IfcId) + "= " +
				"IFCRELDEFINESBYTEMPLATE(" +
				global::ImportIO.ToIfcString(GlobalId) + "," +
				ImportIO.ToIfcString(OwnerHistory) + "," +
				ImportIO.SelectToIfcString(Name, Database) + "," +
				ImportIO.SelectToIfcString(Description, Database) + "," +
				ImportIO.ToIfcString(RelatedPropertySets) + "," +
				ImportIO.ToIfcString(RelatingTemplate) + ");";
		}

		public override IfcId GetRelatingObjectId() => RelatingTemplate.Value;

		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Yields nothing unless the set holds a value, and skips null ids inside it.
			if (RelatedPropertySets.Data == DataEntry.Value && RelatedPropertySets.Value != null)
				foreach (var id in RelatedPropertySets.Value.Where(id => !id.IsNull))
					yield return id;
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields base references first, then the property-set ids, then the template if it is
			// set and non-null. Duplicates are not filtered out.
			foreach (var id in base.ReferencedIfcIds())
				yield return id;
			if (RelatedPropertySets.Data == DataEntry.Value && RelatedPropertySets.Value != null)
				foreach (var id in RelatedPropertySets.Value.Where(id => !id.IsNull))
					yield return id;
			if (RelatingTemplate.Data == DataEntry.Value)
			{
				var nonnull_6 = RelatingTemplate.Value;
				if (!nonnull_6.IsNull)
					yield return RelatingTemplate.Value;
			}
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Every id reference is remapped through map. GlobalId is kept as it is. The public
			// constructor registers the copy in other, and there is no duplicate check and no map
			// update here.
			var this_IfcId_copy = this.IfcId.IfcIdCopy(map);
			var ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
			var name_3_copy = Name.IfcIdCopy(map);
			var description_4_copy = Description.IfcIdCopy(map);
			var relatedPropertySets_5_copy = RelatedPropertySets.IfcIdCopy(map);
			var relatingTemplate_6_copy = RelatingTemplate.IfcIdCopy(map);

			new IfcRelDefinesByTemplate(other, this_IfcId_copy, GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, relatedPropertySets_5_copy, relatingTemplate_6_copy);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Returning early for an id that is already mapped makes repeated or cyclic visits do
			// nothing.
			if (map.ContainsKey(this.IfcId))
				return;
			// Referenced objects are spawned before this record so that their target ids are
			// known.
			var spawned_ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var spawned_name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var spawned_description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var spawned_relatedPropertySets_5 = RelatedPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var spawned_relatingTemplate_6 = RelatingTemplate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			// Keeps the source guid unless the target already uses it, in which case a fresh one
			// is generated.
			var spawned_guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;

			var contentHash = ComputeContentHash(spawned_name_3, spawned_description_4, spawned_relatedPropertySets_5, spawned_relatingTemplate_6);
			// An unregistered probe (null database, Null id) that is used only to ask the target
			// for matching candidates.
			var existing = target.ExistingIfcId(new IfcRelDefinesByTemplate(null, NotIfc.IfcId.Null, spawned_guid, spawned_ownerHistory_2, spawned_name_3, spawned_description_4, spawned_relatedPropertySets_5, spawned_relatingTemplate_6, contentHash));
			if (existing != null)
			{
				// Candidates are tried in ascending id order, so the lowest-id deep-equal record
				// is the one reused. Passing false compares the property sets as well.
				foreach (var existingIfcId in existing.OrderBy(x => x.Id))
				{
					var candidate = (IfcRelDefinesByTemplate)target.GetObject(existingIfcId);
					if (DeepEquals(thisAddOns, candidate, targetAddOns, false))
					{
						map.Add(this.IfcId, existingIfcId);
						return;
					}
				}
			}

			// When nothing matches, the new record gets max id + 1 and is registered explicitly,
			// because the private constructor does not register it.
			var result = new IfcRelDefinesByTemplate(target, new IfcId(target.MaxIfcId() + 1), spawned_guid, spawned_ownerHistory_2, spawned_name_3, spawned_description_4, spawned_relatedPropertySets_5, spawned_relatingTemplate_6, contentHash);
			result.AddToDatabase();
			map.Add(this.IfcId, result.IfcId);

			// Add-ons attached to the source record are spawned only after the result exists,
			// hooked to the result's new id.
			if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOns) && addOns != null)
				foreach (var addOn in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
					addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
			// Copies this record as an add-on of hookId. Its property-set list becomes just the
			// hookId, and it always gets a fresh guid. Spawn assigns the id and checks the guid.
			// The result is then appended to targetAddOns under hookId, and the list is created if
			// it is missing.
			if (map.ContainsKey(this.IfcId))
				return;
			var spawned_ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var spawned_name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var spawned_description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var spawned_relatedPropertySets_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(new[] { hookId }));
			var spawned_relatingTemplate_6 = RelatingTemplate.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var spawned_guid = target.SpawnGuid();

			var result = Spawn(target, spawned_guid, spawned_ownerHistory_2, spawned_name_3, spawned_description_4, spawned_relatedPropertySets_5, spawned_relatingTemplate_6);

			map.Add(this.IfcId, result.IfcId);

			if (targetAddOns.TryGetValue(hookId, out List<IfcId> targetHookAddOns))
				targetHookAddOns.Add(result.IfcId);
			else
				targetAddOns.Add(hookId, new List<IfcId>() { result.IfcId });
		}

		/// <remarks>
		/// if some refs are valid, respawn for these
		/// if no remaining refs remove itself
		/// </remarks>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			// Returns IfcId.Null when the record is deleted, null when nothing changed, and the
			// new id when it is rebuilt. Example: with sets {5,7}, deprecations {7} and template 9
			// not deprecated, the record is removed and a new one with {5} is created. With
			// deprecations {5,7} the record is deleted and Null is returned.
			var entryChanged = false;
			if (RelatedPropertySets.Data != DataEntry.Value || RelatedPropertySets.Value == null || RelatedPropertySets.Value.Count == 0 || RelatedPropertySets.Value.All(id => deprecations.Contains(id)))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			var nonDeprecated_RelatedPropertySets_5 = RelatedPropertySets;
			if (RelatedPropertySets.Value.Any(id => deprecations.Contains(id)))
			{
				nonDeprecated_RelatedPropertySets_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedPropertySets.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				entryChanged = true;
			}
			// The template is checked after the set. A missing, null or deprecated template
			// deletes the record even if some sets are still valid.
			if (RelatingTemplate.Data != DataEntry.Value || RelatingTemplate.Value.IsNull || deprecations.Contains(RelatingTemplate.Value))
			{
				Database.RemoveObject(IfcId);
				return NotIfc.IfcId.Null;
			}
			if (entryChanged == false)
				return null;
			Database.RemoveObject(IfcId);
			// The replacement reuses GlobalId, OwnerHistory, Name, Description and the template,
			// and gets id max + 1.
			return new IfcRelDefinesByTemplate(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, nonDeprecated_RelatedPropertySets_5, RelatingTemplate).IfcId;
		}

		/// <summary>
		/// Adds GlobalId and OwnerHistory to the attributes that SameContent compares.
		/// </summary>
		public override bool SameData(IIfcBase item) => item is IfcRelDefinesByTemplate t && GlobalId == t.GlobalId && OwnerHistory == t.OwnerHistory && SameContent(t);

		public override bool SameContent(IIfcBase item)
		{
			var typedItem = item as IfcRelDefinesByTemplate;
			// The property sets are compared with ContentEqualsExpressSet, which pairs with
			// AddExpressSet in ComputeContentHash.
			return typedItem != null
				&& Name == typedItem.Name
				&& Description == typedItem.Description
				&& RelatedPropertySets.ContentEqualsExpressSet(typedItem.RelatedPropertySets)
				&& RelatingTemplate == typedItem.RelatingTemplate;
		}


		/// <summary>
		/// Hashes the same four attributes that SameContent compares and leaves out GlobalId and
		/// OwnerHistory. Records that differ only in those two attributes get equal hashes.
		/// Changing the order of the Add calls changes every hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedPropertySets_5, Entry<IfcId> relatingTemplate_6)
		{
			var crc32 = new Crc32();
			crc32.Add(name_3);
			crc32.Add(description_4);
			crc32.AddExpressSet(relatedPropertySets_5);
			crc32.Add(relatingTemplate_6);
			return crc32.Inverse;
		}

		/// <summary>
		/// The ids this record attaches to as an add-on are its non-null property-set ids.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => RelatedPropertySets.Data == DataEntry.Value && RelatedPropertySets.Value != null ? RelatedPropertySets.Value.Where(id => !id.IsNull) : Enumerable.Empty<IfcId>();

		/// <summary>
		/// When callAsAddOn is true the property sets are skipped. As an add-on they point back at
		/// the hook, and SpawnAddOnTo replaces them with hookId. The add-ons attached to this
		/// record are then folded into the hash.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			if (!callAsAddOn)
				crc32.AddDeepHashExpressSet(Database, RelatedPropertySets, addOns);
			crc32.AddDeepHash(Database, RelatingTemplate, addOns);
			List<IfcId> hookAddOns = null;
			if (addOns != null)
				addOns.TryGetValue(this.IfcId, out hookAddOns);
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, hookAddOns, addOns, true));
			return crc32.Inverse;
		}

		/// <summary>
		/// Follows the same attribute order and callAsAddOn skip rule as DeepHash, then compares
		/// the add-on lists of both records. A missing dictionary or entry leaves that list null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcRelDefinesByTemplate typedItem))
				return false;

			if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
				return false;
			if (!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
				return false;
			if (!callAsAddOn && !Database.DeepEqualsExpressSet(RelatedPropertySets, thisAddOns, typedItem.Database, typedItem.RelatedPropertySets, itemAddOns))
				return false;
			if (!Database.DeepEquals(RelatingTemplate, thisAddOns, typedItem.Database, typedItem.RelatingTemplate, itemAddOns))
				return false;
			List<IfcId> hookAddOns = null;
			if (thisAddOns != null)
				thisAddOns.TryGetValue(this.IfcId, out hookAddOns);
			List<IfcId> itemHookAddOns = null;
			if (itemAddOns != null)
				itemAddOns.TryGetValue(typedItem.IfcId, out itemHookAddOns);
			if (!SharedDeepComparison.DeepEqualsExpressSet(Database, hookAddOns, thisAddOns, typedItem.Database, itemHookAddOns, itemAddOns, true))
				return false;
			return true;
		}
	}
}
