/*
 * Handles copying, deduplication and equality for IfcMappedItem, in the same pattern as the other
 * coordinate and representation types. A shallow copy remaps both references and the object's own
 * id through the map. A deep copy spawns the referenced objects into the target first and then
 * reuses a deep-equal object or creates a new one. Equality comes in a shallow form on entries and
 * a deep form that follows references and add-on sets.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
	public sealed partial class IfcMappedItem : IfcRepresentationItem {
		
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var newId = SharedExtensions.IfcIdCopy(IfcId,map);
			var m1 = ImportExtensions.IfcIdCopy(MappingSource, map);
			var m2 = ImportExtensions.IfcIdCopy(MappingTarget, map);
			new IfcMappedItem(other, newId, m1, m2);
		}
		
		
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>  thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>  targetAddOns) {
			// Skipping ids already in the map keeps a shared reference from being copied twice and
			// keeps map.Add from hitting a duplicate key.
			if (map.ContainsKey(IfcId)) return;

			// Both referenced objects are spawned before hashing, so the probe and the hash use
			// target ids.
			var m1 = ImportExtensions.IfcIdSpawn(MappingSource, Database, thisAddOns, target, targetAddOns, map);
			var m2 = ImportExtensions.IfcIdSpawn(MappingTarget, Database, thisAddOns, target, targetAddOns, map);
			var contentHash = ComputeContentHash(m1, m2);
			var queryResult = target.ExistingIfcId(new IfcMappedItem(null, IfcId.Null, m1, m2, contentHash));
			if (queryResult != null)
				foreach (var foundId in queryResult.OrderBy(x => x.Id)) {
					var found = (IfcMappedItem) target.GetObject(foundId);
					// A hash match is confirmed by DeepEquals, and ascending id order makes the
					// lowest matching id the one reused.
					if (DeepEquals(thisAddOns, found, targetAddOns, false)) {
						map.Add(IfcId, foundId);
						return;
					}
				}
			var newobj = new IfcMappedItem(target, new IfcId(target.MaxIfcId() + 1), m1, m2, contentHash);
			newobj.AddToDatabase();
			// Recorded before the add-ons run, so they can find the new id through the map.
			map.Add(IfcId, newobj.IfcId);

			List<IfcId> addOns;
			if (thisAddOns.TryGetValue(IfcId, out addOns) && addOns != null)
				foreach (var item in addOns.Select(Database.GetObject).Where(x => x != null))
					item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newobj.IfcId);
		}
				
		
		/// <summary>
		/// Left empty, because AddOnTo returns nothing and this type never hooks onto another
		/// object.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>  thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>  targetAddOns, IfcId hookId) {
		}

		
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
				
		/// <summary>
		/// Compares the two reference entries directly without following them. Deep comparison is
		/// left to DeepEquals.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			return (item != null &&
				item is IfcMappedItem x &&
				MappingSource == x.MappingSource && 
				MappingTarget == x.MappingTarget );
		}
		

		
		/// <summary>
		/// The hash covers both entries in declaration order. This order must match in every call
		/// for deduplication lookups to find equal items.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> mappingSource_1, Entry<IfcId> mappingTarget_2) {
			var crc32 = new Crc32();
			ImportIO.Add(crc32, mappingSource_1);
			ImportIO.Add(crc32, mappingTarget_2);
			return crc32.Inverse;
		}

		
		public override IEnumerable<IfcId> AddOnTo() {
			 return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// The referenced objects' deep hashes are used in place of their ids, and then the
		/// attached add-on set is hashed, with null when there is none.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var deepHash = new Crc32();
			ImportDeepComparison.AddDeepHash(deepHash, Database, MappingSource, addOns);
			ImportDeepComparison.AddDeepHash(deepHash, Database, MappingTarget, addOns);
			deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns != null && addOns.TryGetValue(IfcId, out var ao1) ? ao1 : null, addOns, true));
			return deepHash.Inverse;
		}
		
		
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null)
				return false;
			var otherItem = item as IfcMappedItem;
			if (otherItem == null)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, MappingSource, thisAddOns, otherItem.Database, otherItem.MappingSource, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, MappingTarget, thisAddOns, otherItem.Database, otherItem.MappingTarget, itemAddOns)) return false;
			// Reached only when both references are deeply equal, and the add-on sets of the two
			// objects decide the result.
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x1) ? x1 : null, thisAddOns, otherItem.Database, itemAddOns != null && itemAddOns.TryGetValue(otherItem.IfcId, out var x2) ? x2 : null, itemAddOns, true)
;
		}
	}
}
