/*
 * Represents a relationship that ties a set of element ids to one spatial-structure id inside an
 * IfcDatabase, with each attribute wrapped in an Entry that records whether it holds a value.
 * Instances come from the public constructor, from Spawn, or from the text parser, and all three
 * paths register the object through AddToDatabase. A CRC-based content hash over name,
 * description, related elements and relating structure is fixed at construction. The copy,
 * deep-copy, respawn, equality and hashing methods all work over those same four attributes, with
 * GlobalId and OwnerHistory added only where identity matters.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcRelReferencedInSpatialStructure : IfcRelConnects
	{
		/// <summary>
		/// Compared and hashed through the ExpressSet helpers, and null ids inside it are skipped
		/// whenever ids are enumerated.
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> RelatedElements;
		public readonly Entry<IfcId> RelatingStructure;
		public override IfcClassId ClassId() { return IfcClassId.IfcRelReferencedInSpatialStructure; }

		/// <summary>
		/// Chains to the private constructor so every field is assigned before AddToDatabase runs.
		/// </summary>
		public IfcRelReferencedInSpatialStructure(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
			: this(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6, ComputeContentHash(name_3, description_4, relatedElements_5, relatingStructure_6))
		{ AddToDatabase(); }
		/// <summary>
		/// Does not register the object, which lets SpawnDeepCopyTo build an unregistered probe
		/// with a null database, or add the object itself later.
		/// </summary>
		private IfcRelReferencedInSpatialStructure(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6, uint contentHash)
			: base(database, id, globalId_1, ownerHistory_2, name_3, description_4, contentHash)
		{
			RelatedElements = relatedElements_5;
			RelatingStructure = relatingStructure_6;
		}
		public static IfcRelReferencedInSpatialStructure Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
		{
			// A GlobalId already present in the database is rejected, and the new object's id is
			// one past the current maximum, so a maximum of 41 gives 42.
			if (db.GetIfcIdForGuid(globalId_1).HasValue)
				throw new Exception("IfcRelReferencedInSpatialStructure.Spawn : database already contains guid " + globalId_1.IfcGuid);
			return new IfcRelReferencedInSpatialStructure(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6);
		}
		/// <summary>
		/// Index 0 of data is not read here, because the global id arrives already parsed. A failed
		/// attribute logs an error, sets success to false and falls back to a null entry. The
		/// object is still constructed and registered, so a false result still leaves an item in
		/// the database.
		/// </summary>
		public static (bool success, IfcBase item) TryRelReferencedInSpatialStructureFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			string stringData;
			bool success = true;
			// A missing position is parsed as "$". With three strings, for example, only indices 1
			// and 2 come from the input, and indices 3 to 5 all parse "$".
			stringData = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(stringData, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringData = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(stringData, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringData = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(stringData, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			stringData = 4 < data.Count ? data[4] : "$";
			// The fallback holds an empty collection rather than a null reference, so code that
			// reads Value gets a collection.
			if (!ImportIO.TryFromIfcString(stringData, out Entry<ReadOnlyCollection<IfcId>> relatedElements_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + stringData); relatedElements_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
			stringData = 5 < data.Count ? data[5] : "$";
			if (!ImportIO.TryFromIfcString(stringData, out Entry<IfcId> relatingStructure_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcRelReferencedInSpatialStructure " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData); relatingStructure_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			return (success, new IfcRelReferencedInSpatialStructure(database, id, globalId_1, ownerHistory_2, name_3, description_4, relatedElements_5, relatingStructure_6));
		}

		/// <summary>
		/// Name and Description are written with SelectToIfcString and the database, while the
		/// other attributes use plain ToIfcString.
		/// </summary>
		public override string ToString() { return ImportIO.ToIfcString(IfcId) + "= IFCRELREFERENCEDINSPATIALSTRUCTURE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.ToIfcString(RelatedElements) + "," + ImportIO.ToIfcString(RelatingStructure) + ");"; }

		/// <summary>
		/// Returns Value without checking Data, so an unset structure yields whatever id the entry
		/// carries.
		/// </summary>
		public override IfcId GetRelatingObjectId() { return RelatingStructure.Value; }
		public override IEnumerable<IfcId> GetRelatedObjectIds()
		{
			// Yields nothing unless the entry actually has a value, and drops null ids.
			if (RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
				foreach (var id in RelatedElements.Value.Where(id => !id.IsNull))
					yield return id;
		}

		/// <summary>
		/// Yields the base ids first, then the elements, then the structure, and does not remove
		/// duplicates.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (IfcId id in base.ReferencedIfcIds())
				yield return id;
			if (RelatedElements.Data == DataEntry.Value && RelatedElements.Value != null)
				foreach (IfcId id in RelatedElements.Value.Where(id => !id.IsNull))
					yield return id;
			if (RelatingStructure.Data == DataEntry.Value)
			{
				IfcId id = RelatingStructure.Value;
				if (!id.IsNull) yield return RelatingStructure.Value;
			}
		}
		/// <summary>
		/// Each id, including this object's own, is translated through map while GlobalId is kept,
		/// and the public constructor registers the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var c_0 = this.IfcId.IfcIdCopy(map);
			var c_2 = OwnerHistory.IfcIdCopy(map);
			var c_3 = Name.IfcIdCopy(map);
			var c_4 = Description.IfcIdCopy(map);
			var c_5 = RelatedElements.IfcIdCopy(map);
			var c_6 = RelatingStructure.IfcIdCopy(map);
			_ = new IfcRelReferencedInSpatialStructure(other, c_0, GlobalId, c_2, c_3, c_4, c_5, c_6);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An object that is already mapped is skipped, so repeated calls for the same source
			// add nothing.
			if (!map.ContainsKey(IfcId))
			{
				// From Entrys
				var c_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var c_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var c_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var c_5 = RelatedElements.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var c_6 = RelatingStructure.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

				// From other fields
				QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
				uint contentHash = ComputeContentHash(c_3, c_4, c_5, c_6);

				// The probe carries the target-side ids and hash but no database, and is used only
				// to ask the target for candidate matches.
				var existing = target.ExistingIfcId(new IfcRelReferencedInSpatialStructure(null, NotIfc.IfcId.Null, globalId_1, c_2, c_3, c_4, c_5, c_6, contentHash));
				if (existing != null)
					foreach (IfcId x in existing.OrderBy(x => x.Id))
					{
						IfcRelReferencedInSpatialStructure tx = (IfcRelReferencedInSpatialStructure)target.GetObject(x);
						if (!DeepEquals(thisAddOns, tx, targetAddOns, false)) continue;
						map.Add(IfcId, x);
						return;
					}
				// No match was found, so a new object is added at max+1 and mapped before add-ons
				// are spawned, which gives the add-ons a hook id.
				var newItem = new IfcRelReferencedInSpatialStructure(target, new IfcId(target.MaxIfcId() + 1), globalId_1, c_2, c_3, c_4, c_5, c_6, contentHash);
				newItem.AddToDatabase();
				map.Add(this.IfcId, newItem.IfcId);
				// Add-on ids that no longer resolve to an object are ignored.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
					foreach (var addOnId in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOnId.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
			}
		}
		/// <summary>
		/// Does nothing, matching AddOnTo, which reports no hosts for this type.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId) { }

		/// <summary>
		/// Returns a null IfcId after removing this object, null when nothing changed, or the id of
		/// a replacement. With elements {5,7,9} and deprecations {7}, a replacement holding {5,9}
		/// is created. With deprecations {5,7,9}, the object is removed.
		/// </summary>
		public override IfcId? RespawnRelationship(HashSet<IfcId> deprecations)
		{
			bool split_5 = false;
			if (RelatedElements.Data != DataEntry.Value || RelatedElements.Value == null || RelatedElements.Value.Count == 0 || RelatedElements.Value.All(id => deprecations.Contains(id)))
			{ Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
			var c_5 = RelatedElements;
			if (RelatedElements.Value.Any(id => deprecations.Contains(id)))
			{
				c_5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Value, new ReadOnlyCollection<IfcId>(RelatedElements.Value.Where(id => !deprecations.Contains(id)).ToArray()));
				split_5 = true;
			}
			// A missing, null or deprecated structure also removes the relationship.
			if (RelatingStructure.Data != DataEntry.Value)
			{ Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; }
			else { IfcId id = RelatingStructure.Value; if (id.IsNull || deprecations.Contains(RelatingStructure.Value)) { Database.RemoveObject(IfcId); return NotIfc.IfcId.Null; } }
			if (!split_5) return null;
			// split
			Database.RemoveObject(IfcId);
			var result = new IfcRelReferencedInSpatialStructure(Database, new IfcId(Database.MaxIfcId() + 1), GlobalId, OwnerHistory, Name, Description, c_5, RelatingStructure);
			return result.IfcId;
		}
		public override bool SameData(IIfcBase item)
		{
			// Adds GlobalId and OwnerHistory to the content comparison.
			if (item is IfcRelReferencedInSpatialStructure r && GlobalId == r.GlobalId && OwnerHistory == r.OwnerHistory) return SameContent(r);
			return false;
		}
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcRelReferencedInSpatialStructure r && Name == r.Name && Description == r.Description && RelatedElements.ContentEqualsExpressSet(r.RelatedElements) && RelatingStructure == r.RelatingStructure) return true;
			return false;
		}
		/// <summary>
		/// Leaves out GlobalId and OwnerHistory in the same way SameContent does, so content-equal
		/// objects share a hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<ReadOnlyCollection<IfcId>> relatedElements_5, Entry<IfcId> relatingStructure_6)
		{
			Crc32 c = new Crc32();
			ImportIO.Add(c, name_3);
			ImportIO.Add(c, description_4);
			ImportExtensions.AddExpressSet(c, relatedElements_5);
			ImportIO.Add(c, relatingStructure_6);
			return c.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
		/// <summary>
		/// Follows referenced objects through the database and mixes in the hash of this object's
		/// own add-ons, taken from the addOns map.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();
			crc32.AddDeepHash(Database, Name, addOns);
			crc32.AddDeepHash(Database, Description, addOns);
			crc32.AddDeepHashExpressSet(Database, RelatedElements, addOns);
			crc32.AddDeepHash(Database, RelatingStructure, addOns);
			List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> currentAddOns) ? currentAddOns : null;
			crc32.Add(Database.DeepHashExpressSet(ownAddOns, addOns, true));
			return crc32.Inverse;
		}
		/// <summary>
		/// Compares the same attributes in the same order as DeepHash, then compares the two
		/// objects' add-on lists with the ExpressSet comparison.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (!(item is IfcRelReferencedInSpatialStructure)) return false;
			var i = (IfcRelReferencedInSpatialStructure)item;
			if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns)) return false;
			if (!Database.DeepEqualsExpressSet(RelatedElements, thisAddOns, i.Database, i.RelatedElements, itemAddOns)) return false;
			if (!Database.DeepEquals(RelatingStructure, thisAddOns, i.Database, i.RelatingStructure, itemAddOns)) return false;
			var ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> currentAddOns) ? currentAddOns : null;
			var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out List<IfcId> currentItemAddOns) ? currentItemAddOns : null;
			return Database.DeepEqualsExpressSet(ownAddOns, thisAddOns, i.Database, otherAddOns, itemAddOns, true);
		}
	}
}
