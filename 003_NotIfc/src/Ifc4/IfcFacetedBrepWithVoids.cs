/*
 * Models a faceted boundary-representation entity that holds one outer reference and a collection
 * of void references, and keeps it in an IfcDatabase. Objects come from three places. The public
 * constructor hashes and registers at once. Spawn returns the lowest-id object the database
 * already reports for the same content. The parser turns positional parameter strings into an
 * object. ComputeContentHash supplies the hash that Spawn and SpawnDeepCopyTo use for their
 * lookups. Deep copying into another database spawns the referenced entities first, reuses a
 * deep-equal target object if one exists, and records each old-to-new id in the shared map.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// Entity IfcFacetedBrepWithVoids
	/// </summary>
	public sealed class IfcFacetedBrepWithVoids : IfcFacetedBrep
	{
		/// <summary>
		/// Order #0:
		/// </summary>
		public readonly Entry<ReadOnlyCollection<IfcId>> Voids;
		
		public override IfcClassId ClassId() => IfcClassId.IfcFacetedBrepWithVoids;
		
		/// <summary>
		/// Computes the content hash before chaining, so the stored hash matches what Spawn
		/// computes for the same arguments, then registers the object in the database.
		/// </summary>
		public IfcFacetedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2) : this(database, id, outer_1, voids_2, ComputeContentHash(outer_1, voids_2))
		{
			// This piece of code is copied to every constructor
			AddToDatabase();
		}
		
		/// <summary>
		/// Does not register, so it can build detached lookup probes with a null database, and lets
		/// Spawn and SpawnDeepCopyTo register only after assigning an id.
		/// </summary>
		private IfcFacetedBrepWithVoids(IfcDatabase database, IfcId id, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2, uint contentHash) : base(database, id, outer_1, contentHash)
		{
			Voids = voids_2;
		}
		
		public static IfcFacetedBrepWithVoids Spawn(IfcDatabase db, Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2)
		{
			var hash = ComputeContentHash(outer_1, voids_2);
			// The probe has no database and a null id, so asking ExistingIfcId about it adds
			// nothing to db.
			var os = db.ExistingIfcId(new IfcFacetedBrepWithVoids(null, IfcId.Null, outer_1, voids_2, hash));
			// When several matches exist, the smallest id wins, so repeated Spawn calls with equal
			// arguments return the same object.
			if (os != null)
				return (IfcFacetedBrepWithVoids)db.GetObject(new IfcId(os.Select(x => x.Id).Min()));
			// This piece of code is copied to every spawn function
			var x0 = new IfcFacetedBrepWithVoids(db, new IfcId(db.MaxIfcId() + 1), outer_1, voids_2, hash);
			// The new id is one past the current maximum (a maximum of 41 gives 42), and
			// registration happens here because the private constructor skipped it.
			x0.AddToDatabase();
			return x0;
		}
		
		/// <summary>
		/// Position 0 of data is the outer reference and position 1 the voids; a missing position
		/// reads as "$". Each parse failure logs an error, clears the success flag and substitutes
		/// a Null entry, but an object is still built and registered through the public
		/// constructor.
		/// </summary>
		public static (bool, IfcBase) TryFacetedBrepWithVoidsFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			var success = true;
			var param = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<IfcId> outer_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFacetedBrepWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + param);
				outer_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			param = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(param, out Entry<ReadOnlyCollection<IfcId>> voids_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcFacetedBrepWithVoids " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + param);
				// The fallback uses an empty id collection marked Null rather than a null list.
				voids_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (success, new IfcFacetedBrepWithVoids(database, id, outer_1, voids_2));
		}
		
		/// <summary>
		/// Writes the id, the entity keyword and both attributes in declaration order, ending with
		/// ");".
		/// </summary>
		public override string ToString() =>
			ImportIO.ToIfcString(IfcId) + "= IFCFACETEDBREPWITHVOIDS(" + ImportIO.ToIfcString(Outer) + "," + ImportIO.ToIfcString(Voids) + ");";
		
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds())
				yield return x;
			// Voids only contribute when the entry holds a value and its list is non-null, and
			// null ids inside the list are skipped.
			if (Voids.Data == DataEntry.Value && Voids.Value != null)
				foreach (var x in Voids.Value.Where(id => !id.IsNull))
					yield return x;
		}
		
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var ifcId = IfcId.IfcIdCopy(map);
			var outer_1 = Outer.IfcIdCopy(map);
			// Each id is translated through map before the public constructor registers the copy
			// in other.
			var voids_2 = Voids.IfcIdCopy(map);
			var c0 = new IfcFacetedBrepWithVoids(other, ifcId, outer_1, voids_2);
		}
		
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entry for this id means it was already copied, which stops duplicates and
			// repeated work on shared references.
			if (map.ContainsKey(IfcId))
				return;
			// Referenced entities are spawned first so their target ids feed the hash and the
			// lookup below.
			var outer_1 = Outer.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var voids_2 = Voids.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var hash0 = ComputeContentHash(outer_1, voids_2);
			var os = target.ExistingIfcId(new IfcFacetedBrepWithVoids(null, IfcId.Null, outer_1, voids_2, hash0));
			// Candidates are tried in ascending id order, and the first deep-equal one is mapped
			// and reused.
			if (os != null)
				foreach (var x in os.OrderBy(x => x.Id))
				{
					var y = (IfcFacetedBrepWithVoids)target.GetObject(x);
					if (DeepEquals(thisAddOns, y, targetAddOns, false))
					{
						map.Add(IfcId, x);
						return;
					}
				}
			var x0 = new IfcFacetedBrepWithVoids(target, new IfcId(target.MaxIfcId() + 1), outer_1, voids_2, hash0);
			x0.AddToDatabase();
			map.Add(IfcId, x0.IfcId);
			// Add-ons are only spawned when a new object was created, hooked to its new id.
			if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns)) // hookId = x0.IfcId
				if (addOns != null)
					foreach (var x in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
						x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, x0.IfcId);
		}
		
		/// <summary>
		/// This function is never called, because every referenced entity is an addOn
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		
		public override bool SameData(IIfcBase item) => SameContent(item);
		
		/// <summary>
		/// Outer must match by ==, Voids by the set comparison, and any other type gives false.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item is IfcFacetedBrepWithVoids e)
				return
					Outer == e.Outer &&
					Voids.ContentEqualsExpressSet(e.Voids);
			return false;
		}
		
		private static uint ComputeContentHash(Entry<IfcId> outer_1, Entry<ReadOnlyCollection<IfcId>> voids_2)
		{
			var c = new Crc32();
			c.Add(outer_1);
			c.AddExpressSet(voids_2);
			return c.Inverse;
		}
		
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
		
		/// <summary>
		/// Deep hashes of the outer and void entities are folded in, then the hash of the add-on
		/// list stored under this id (null when there is none).
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var c = new Crc32();
			c.AddDeepHash(Database, Outer, addOns);
			c.AddDeepHashExpressSet(Database, Voids, addOns);
			var y = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
			c.Add(Database.DeepHashExpressSet(y, addOns, true));
			return c.Inverse;
		}
		
		/// <summary>
		/// Stops at the first mismatch among type, outer and voids, then compares the add-on lists,
		/// each looked up under its own object's id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcFacetedBrepWithVoids e))
				return false;
			if (!Database.DeepEquals(Outer, thisAddOns, e.Database, e.Outer, itemAddOns))
				return false;
			if (!Database.DeepEqualsExpressSet(Voids, thisAddOns, e.Database, e.Voids, itemAddOns))
				return false;
			var x = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> y) ? y : null;
			var z = itemAddOns != null && itemAddOns.TryGetValue(e.IfcId, out List<IfcId> w) ? w : null;
			return Database.DeepEqualsExpressSet(x, thisAddOns, e.Database, z, itemAddOns, true);
		}
	}
}
