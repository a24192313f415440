/*
 * Represents a loop item with no attributes of its own, so every plain loop has identical content
 * and the content hash is a constant. Construction, spawning, copying and deep copying follow the
 * same pattern as other records: the public constructor registers itself, while the protected one
 * only forwards the hash. Because field content never differs, lookups return all loops with that
 * hash. DeepHash and DeepEquals then reduce to the class id check and the comparison of attached
 * add-on sets.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public class IfcLoop : IfcTopologicalRepresentationItem
	{
		#region Header
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLoop;
		}
		/// <summary>
		/// Registers the new loop in the database right after construction.
		/// </summary>
		public IfcLoop(IfcDatabase database, IfcId id)
			: this(database, id, ComputeContentHash())
		{
			this.AddToDatabase();
		}
		/// <summary>
		/// Does not register; derived types pass their own hash through here.
		/// </summary>
		protected IfcLoop(IfcDatabase database, IfcId id, uint contentHash) : base(database, id, contentHash)
		{
		}
		public static IfcLoop Spawn(IfcDatabase db)
		{
			uint contentHash = IfcLoop.ComputeContentHash();
			// Every plain loop shares the constant hash, so any existing loop is a candidate and
			// the smallest id is reused.
			IEnumerable<IfcId> ifcIds = db.ExistingIfcId(new IfcLoop(null, IfcId.Null, contentHash));
			if (ifcIds != null)
				return (IfcLoop)db.GetObject(new IfcId(ifcIds.Select(x => x.Id).Min()));

			IfcLoop newItem = new IfcLoop(db, new IfcId(db.MaxIfcId() + 1), contentHash);
			newItem.AddToDatabase();
			return newItem;
		}
		public static (bool success, IfcBase value) TryLoopFromIfcString(IfcDatabase database
			, IfcId id, QGuid guid, List<string> data)
		{
			// Loops carry no fields, so data and guid are ignored and parsing always succeeds.
			return (true, new IfcLoop(database, id));
		}
		#endregion Header
		public override string ToString()
		{
			// Written with an empty parameter list.
			return this.IfcId.ToIfcString()+ "= IFCLOOP(" + ")" + ";";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId newIfcId = this.IfcId.IfcIdCopy(map);
			new IfcLoop(other, newIfcId);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns
			, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if(!map.ContainsKey(this.IfcId))
			{
				uint contentHash = ComputeContentHash();
				// Since every loop's content hash is equal, only the add-on comparison in
				// DeepEquals tells candidates apart.
				IEnumerable<IfcId> ifcIds = target.ExistingIfcId(new IfcLoop(null, IfcId.Null, contentHash));

				if (ifcIds != null)
				{
					foreach (IfcId x in ifcIds.OrderBy(x => x.Id))
					{
						IfcLoop existing = (IfcLoop)target.GetObject(x);
						if (this.DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							map.Add(this.IfcId, x);
							return;
						}
					}
				}
				IfcLoop newItem = new IfcLoop(target, new IfcId(target.MaxIfcId() + 1), contentHash);
				newItem.AddToDatabase();
				map.Add(this.IfcId, newItem.IfcId);
				// The new loop's add-ons are resolved in this database, null objects are dropped,
				// and each is spawned onto the new loop.
				if(thisAddOns.TryGetValue(IfcId, out var addOns))
				{
					if(addOns != null)
					{
						IEnumerable<IfcBase> bases = from id in addOns
													 select Database.GetObject(id) into x
													 where x != null
													 select x;
						foreach (IfcBase b in bases)
							b.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newItem.IfcId);
					}
				}
			}
		}
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns
			, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}
		public override bool SameContent(IIfcBase item)
		{
			// The class id check rejects derived types whose ClassId differs.
			if (item != null && item is IfcLoop x)
				return IfcClassId.IfcLoop == x.ClassId();

			return false;
		}
		private static uint ComputeContentHash()
		{
			// Constant because there is no field data to hash.
			return uint.MaxValue;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();

			// The hash depends only on this loop's add-on set, which is null when addOns is null
			// or has no entry for this id.
			List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> temp2) ? temp2 : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcLoop other))
				return false;
			// A derived loop type with a different class id is never deep-equal to a plain loop.
			if (IfcClassId.IfcLoop != other.ClassId())
				return false;
			List<IfcId> addOns1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> temp1) ? temp1 : null;
			List<IfcId> addOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> temp2) ? temp2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, other.Database, addOns2, itemAddOns, true);
		}

	}
}
