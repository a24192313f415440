/*
 * Provides copying, deduplication and equality for IfcMapConversion. AddCopyTo is a shallow copy
 * that only remaps ids. SpawnDeepCopyTo first copies the referenced CRS objects into the target,
 * looks for a deep-equal object to reuse and otherwise creates one, then carries attached add-ons
 * along. The shared map records each source id's target id and stops repeated copying.
 * ComputeContentHash gives the fast lookup key. DeepHash and DeepEquals follow references and
 * add-on sets for the full comparison.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4 {
	public sealed partial class IfcMapConversion : IfcCoordinateOperation {
		
		
		/// <summary>
		/// Builds the copy through the public constructor, so it registers itself in the other
		/// database. Numeric entries are reused as they are, and only ids go through the map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
			var newId = SharedExtensions.IfcIdCopy(IfcId,map);
			var c1 = ImportExtensions.IfcIdCopy(SourceCRS, map);
			var c2 = ImportExtensions.IfcIdCopy(TargetCRS, map);
			new IfcMapConversion(other, newId, c1, c2, Eastings, Northings, OrthogonalHeight, XAxisAbscissa, XAxisOrdinate, Scale);
		}
		
		
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>  thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>  targetAddOns) {
			// An object already in the map was copied earlier. Returning here also keeps the later
			// map.Add from throwing on a duplicate key.
			if (map.ContainsKey(IfcId)) return;

			// The references are spawned first, so the hash and the equality probe are built from
			// target-database ids and not source ids.
			var c1 = ImportExtensions.IfcIdSpawn(SourceCRS, Database, thisAddOns, target, targetAddOns, map);
			var c2 = ImportExtensions.IfcIdSpawn(TargetCRS, Database, thisAddOns, target, targetAddOns, map);
			var contentHash = ComputeContentHash(c1, c2, Eastings, Northings, OrthogonalHeight, XAxisAbscissa, XAxisOrdinate, Scale);
			// An equal content hash only narrows the candidates. Each candidate is still confirmed
			// with DeepEquals before it is reused.
			var queryResult = target.ExistingIfcId(new IfcMapConversion(null, IfcId.Null, c1, c2, Eastings, Northings, OrthogonalHeight, XAxisAbscissa, XAxisOrdinate, Scale, contentHash));
			if (queryResult != null)
				foreach (var foundId in queryResult.OrderBy(x => x.Id)) {
					var found = (IfcMapConversion) target.GetObject(foundId);
					if (DeepEquals(thisAddOns, found, targetAddOns, false)) {
						map.Add(IfcId, foundId);
						return;
					}
				}
			// No candidate matched, so a new object is created under the next free id in the
			// target.
			var newobj = new IfcMapConversion(target, new IfcId(target.MaxIfcId() + 1), c1, c2, Eastings, Northings, OrthogonalHeight, XAxisAbscissa, XAxisOrdinate, Scale, contentHash);
			newobj.AddToDatabase();
			// The mapping is recorded before the add-ons are spawned, so their copies can resolve
			// this object's new id.
			map.Add(IfcId, newobj.IfcId);

			List<IfcId> addOns;
			// Add-ons listed for this object are spawned onto the new copy, and ids that resolve
			// to no object are skipped. A reused match takes no add-ons from here.
			if (thisAddOns.TryGetValue(IfcId, out addOns) && addOns != null)
				foreach (var item in addOns.Select(Database.GetObject).Where(x => x != null))
					item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newobj.IfcId);
		}
				
		
		/// <summary>
		/// Does nothing, since AddOnTo returns no hooks and this type is never attached as an
		/// add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>>  thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>>  targetAddOns, IfcId hookId) {
		}

		
		public override bool SameData(IIfcBase item) {
			return SameContent(item);
		}
				
		/// <summary>
		/// A shallow comparison: references are compared as entries, not followed, so two objects
		/// pointing at different but equal CRS objects are not the same here.
		/// </summary>
		public override bool SameContent(IIfcBase item) {
			return (item != null &&
				item is IfcMapConversion x &&
				SourceCRS == x.SourceCRS && 
				TargetCRS == x.TargetCRS && 
				Eastings == x.Eastings && 
				Northings == x.Northings && 
				OrthogonalHeight == x.OrthogonalHeight && 
				XAxisAbscissa == x.XAxisAbscissa && 
				XAxisOrdinate == x.XAxisOrdinate && 
				Scale == x.Scale );
		}
		

		
		/// <summary>
		/// A CRC32 over all eight attributes in a fixed order. Spawn and SpawnDeepCopyTo rely on
		/// every call feeding the same order, so equal content gives the same lookup key.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> sourceCRS_1, Entry<IfcId> targetCRS_2, Entry<double> eastings_3, Entry<double> northings_4, Entry<double> orthogonalHeight_5, Entry<double> xAxisAbscissa_6, Entry<double> xAxisOrdinate_7, Entry<double> scale_8) {
			var crc32 = new Crc32();
			ImportIO.Add(crc32, sourceCRS_1);
			ImportIO.Add(crc32, targetCRS_2);
			ImportIO.Add(crc32, eastings_3);
			ImportIO.Add(crc32, northings_4);
			ImportIO.Add(crc32, orthogonalHeight_5);
			ImportIO.Add(crc32, xAxisAbscissa_6);
			ImportIO.Add(crc32, xAxisOrdinate_7);
			ImportIO.Add(crc32, scale_8);
			return crc32.Inverse;
		}

		
		public override IEnumerable<IfcId> AddOnTo() {
			 return Enumerable.Empty<IfcId>();
		}
		
		/// <summary>
		/// Unlike the content hash, references contribute the deep hash of what they point to, so
		/// equal content under different ids hashes alike. Numbers are hashed by value.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
			var deepHash = new Crc32();
			ImportDeepComparison.AddDeepHash(deepHash, Database, SourceCRS, addOns);
			ImportDeepComparison.AddDeepHash(deepHash, Database, TargetCRS, addOns);
			ImportIO.Add(deepHash, Eastings);
			ImportIO.Add(deepHash, Northings);
			ImportIO.Add(deepHash, OrthogonalHeight);
			ImportIO.Add(deepHash, XAxisAbscissa);
			ImportIO.Add(deepHash, XAxisOrdinate);
			ImportIO.Add(deepHash, Scale);
			// The add-on set attached to this object is folded in last. If there is no add-on map
			// or no entry, null is passed.
			deepHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns != null && addOns.TryGetValue(IfcId, out var ao1) ? ao1 : null, addOns, true));
			return deepHash.Inverse;
		}
		
		
		/// <summary>
		/// Checks, in order: the type, both references compared deeply across the two databases,
		/// the six numbers by value, and finally the add-on sets. The first mismatch returns false.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
			if (item == null)
				return false;
			var otherItem = item as IfcMapConversion;
			if (otherItem == null)
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, SourceCRS, thisAddOns, otherItem.Database, otherItem.SourceCRS, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, TargetCRS, thisAddOns, otherItem.Database, otherItem.TargetCRS, itemAddOns)) return false;
			if (Eastings != otherItem.Eastings) return false;
			if (Northings != otherItem.Northings) return false;
			if (OrthogonalHeight != otherItem.OrthogonalHeight) return false;
			if (XAxisAbscissa != otherItem.XAxisAbscissa) return false;
			if (XAxisOrdinate != otherItem.XAxisOrdinate) return false;
			if (Scale != otherItem.Scale) return false;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x1) ? x1 : null, thisAddOns, otherItem.Database, itemAddOns != null && itemAddOns.TryGetValue(otherItem.IfcId, out var x2) ? x2 : null, itemAddOns, true)
;
		}
	}
}
