/*
 * Holds an IFC local placement: two id-valued entries, the placement it is relative to and the
 * relative placement, stored in an IfcDatabase. A record is created in one of three ways: by the
 * public constructor, which adds itself to the database; by Spawn, which reuses a matching
 * existing record; or by parsing the two fields of an imported line. Before construction, a CRC32
 * content hash over both entries is computed and passed to the base. A probe built with a null
 * database is used to query the database for existing matches. Deep copy spawns the referenced
 * entries first, then maps this record to a deep-equal target record or to a new one.
 */
using Obtevia;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4
{
	public sealed class IfcLocalPlacement : IfcObjectPlacement
	{

		#region Header

		/// <summary>
		/// Id-valued entry; ReferencedIfcIds yields it only when its Data flag is Value and the id
		/// is not null.
		/// </summary>
		public readonly Entry<IfcId> PlacementRelTo;
		public readonly Entry<IfcId> RelativePlacement;
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcLocalPlacement;
		}
		/// <summary>
		/// Computes the content hash, then registers the finished object in the database, so it
		/// must not be used for throwaway probes.
		/// </summary>
		public IfcLocalPlacement(IfcDatabase database, IfcId id
			, Entry<IfcId> placementRelTo_1, Entry<IfcId> relativePlacement_2) : this(database, id
			, placementRelTo_1, relativePlacement_2
			 , ComputeContentHash(placementRelTo_1, relativePlacement_2))
		{
			this.AddToDatabase();
		}
		/// <summary>
		/// Only stores the fields; callers that need the object registered call AddToDatabase
		/// themselves.
		/// </summary>
		private IfcLocalPlacement(IfcDatabase database, IfcId id
			, Entry<IfcId> placementRelTo_1, Entry<IfcId> relativePlacement_2
			, uint contentHash) : base(database, id, contentHash)
		{
			this.PlacementRelTo = placementRelTo_1;
			this.RelativePlacement = relativePlacement_2;
		}
		public static IfcLocalPlacement Spawn(IfcDatabase db
			, Entry<IfcId> placementRelTo_1, Entry<IfcId> relativePlacement_2)		{
			uint contentHash = IfcLocalPlacement.ComputeContentHash(placementRelTo_1, relativePlacement_2);
			// The probe has a null database and IfcId.Null and is never added; it only carries the
			// content for the lookup.
			IEnumerable<IfcId> ifcIds = db.ExistingIfcId(new IfcLocalPlacement(null, IfcId.Null, placementRelTo_1, relativePlacement_2
				, contentHash));
			// When matches come back, the smallest id is reused; for example, candidates 12 and 7
			// return record 7.
			if (ifcIds != null)
				return (IfcLocalPlacement)db.GetObject(new IfcId(ifcIds.Select(x => x.Id).Min()));

			// A new record gets one past the current maximum id; for example, a maximum of 40
			// gives id 41.
			IfcLocalPlacement newItem = new IfcLocalPlacement(db, new IfcId(db.MaxIfcId() + 1), placementRelTo_1, relativePlacement_2
				, contentHash);
			newItem.AddToDatabase();
			return newItem;
		}
		public static (bool success, IfcBase value) TryLocalPlacementFromIfcString(IfcDatabase database
			, IfcId id, QGuid guid, List<string> data)
		{
			bool success = true;
			// A missing position is parsed as the STEP unset marker "$".
			string s = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> placementRelTo))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLocalPlacement "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from " + s);
				placementRelTo = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s = 1 < data.Count ? data[1] : "$";
			// The second field goes through select parsing, which needs the database; the first is
			// parsed as a plain id entry.
			if (!ImportIO.TrySelectFromIfcString(s, database, out Entry<IfcId> relativePlacement))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcLocalPlacement " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
				relativePlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The record is built and registered even when a field failed, with that entry set to
			// a null entry and success set to false.
			return (success, new IfcLocalPlacement(database, id, placementRelTo, relativePlacement
				));
		}

		#endregion Header
		public override string ToString()
		{
			// Writes the id, the class keyword and both entries separated by a comma; the second
			// entry is written in select form.
			return this.IfcId.ToIfcString()+"= IFCLOCALPLACEMENT("
				+ PlacementRelTo.ToIfcString()+ ","
				+ RelativePlacement.SelectToIfcString(Database)+ ")" + ";";
		}
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if(PlacementRelTo.Data == DataEntry.Value)
			{
				IfcId id = PlacementRelTo.Value;
				if(!id.IsNull)
					yield return PlacementRelTo.Value;
			}
			if(RelativePlacement.Data == DataEntry.Value)
			{
				IfcId id = RelativePlacement.Value;
				if(!id.IsNull)
					yield return RelativePlacement.Value;
			}
			yield break;
		}
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Remaps the own id and both entries through map and registers the copy in other,
			// without any lookup for an existing equal record.
			IfcId newIfcId = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> newPlacementRelTo = PlacementRelTo.IfcIdCopy(map);
			Entry<IfcId> newRelativePlacement = RelativePlacement.IfcIdCopy(map);
			new IfcLocalPlacement(other, newIfcId, newPlacementRelTo, newRelativePlacement);
		}
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns
			, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An already-mapped record is skipped, so a placement shared by many objects is copied
			// once.
			if(!map.ContainsKey(this.IfcId))
			{
				// Referenced entries are spawned into the target first, so the hash and lookup use
				// their target ids.
				Entry<IfcId> newPlacementRelTo = PlacementRelTo.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> newRelativePlacement = RelativePlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				uint contentHash = ComputeContentHash(newPlacementRelTo, newRelativePlacement);
				IEnumerable<IfcId> ifcIds = target.ExistingIfcId(new IfcLocalPlacement(null, IfcId.Null, newPlacementRelTo, newRelativePlacement
					, contentHash));

				if (ifcIds != null)
				{
					// Candidates are tried in ascending id order; the first deep-equal one is
					// mapped and nothing is created.
					foreach (IfcId x in ifcIds.OrderBy(x => x.Id))
					{
						IfcLocalPlacement existing = (IfcLocalPlacement)target.GetObject(x);
						if (this.DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							map.Add(this.IfcId, x);
							return;
						}
					}
				}
				IfcLocalPlacement newItem = new IfcLocalPlacement(target, new IfcId(target.MaxIfcId() + 1), newPlacementRelTo, newRelativePlacement
					, contentHash);
				newItem.AddToDatabase();
				map.Add(this.IfcId, newItem.IfcId);
				// The new record's add-ons are looked up in this database, missing objects are
				// skipped, and each is spawned with the new id as its hook.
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
		/// <summary>
		/// A local placement has no behaviour when attached as an add-on.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns
			, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		public override bool SameData(IIfcBase item)
		{
			return this.SameContent(item);
		}
		/// <summary>
		/// Requires the same type and both entries equal; SameData delegates here.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null && item is IfcLocalPlacement x )
				return this.PlacementRelTo == x.PlacementRelTo
					&& this.RelativePlacement == x.RelativePlacement;

			return false;
		}
		/// <summary>
		/// Hashes placementRelTo and then relativePlacement, so the same ids in swapped roles feed
		/// a different sequence.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> placementRelTo_1, Entry<IfcId> relativePlacement_2)
		{
			Crc32 crc32 = new Crc32();
			ImportIO.Add(crc32, placementRelTo_1);
			ImportIO.Add(crc32, relativePlacement_2);
			return crc32.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();

			ImportDeepComparison.AddDeepHash(crc32, Database, this.PlacementRelTo, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, this.RelativePlacement, addOns);

			// A missing addOns map or entry gives a null add-on list to the set hash.
			List<IfcId> thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> temp2) ? temp2 : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			if (!(item is IfcLocalPlacement other))
				return false;
			// Each entry is compared across the two databases by content; the add-on sets are
			// compared last.
			if (!ImportDeepComparison.DeepEquals(Database, this.PlacementRelTo, thisAddOns, other.Database, other.PlacementRelTo, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, this.RelativePlacement, thisAddOns, other.Database, other.RelativePlacement, itemAddOns))
				return false;
			List<IfcId> addOns1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> temp1) ? temp1 : null;
			List<IfcId> addOns2 = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> temp2) ? temp2 : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, addOns1, thisAddOns, other.Database, addOns2, itemAddOns, true);
		}

	}
}
