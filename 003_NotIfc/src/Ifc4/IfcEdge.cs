/*
 * Stores a topological edge as two references to vertex records. It has no GUID or owner history,
 * so identity rests on content alone. Spawn, SpawnDeepCopyTo and the parser all build edges
 * through the same CRC32 hash of the two references. The class is not sealed, so content
 * comparisons also check the class id to keep subclasses out.
 */
using ImportIO = NotIfc.ImportIO;
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public class IfcEdge : IfcTopologicalRepresentationItem
	{
		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcEdge;
		}
		/// <summary>
		/// Start and end are hashed and compared by position, so an edge from #5 to #9 and one from
		/// #9 to #5 are different records.
		/// </summary>
		public readonly Entry<IfcId> EdgeStart;
		public readonly Entry<IfcId> EdgeEnd;

		/// <summary>
		/// The public constructor registers the edge. The protected one does not: Spawn and
		/// SpawnDeepCopyTo call AddToDatabase themselves after choosing an id, and the lookup
		/// probes are never registered.
		/// </summary>
		public IfcEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2)
			: this(database, id, edgeStart_1, edgeEnd_2, ComputeContentHash(edgeStart_1, edgeEnd_2))
		{
			this.AddToDatabase();
		}

		protected IfcEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, uint contentHash)
			: base(database, id, contentHash)
		{
			this.EdgeStart = edgeStart_1;
			this.EdgeEnd = edgeEnd_2;
		}

		/// <summary>
		/// Returns the lowest-id object with an equal content hash instead of creating one, so
		/// Spawn with the same vertices twice yields one edge. ExistingIfcId compares the fields too,
		/// not the hash alone.
		/// </summary>
		public static IfcEdge Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2)
		{
			uint contentHash = ComputeContentHash(edgeStart_1, edgeEnd_2);
			var existingCandidates = db.ExistingIfcId(new IfcEdge(null, NotIfc.IfcId.Null, edgeStart_1, edgeEnd_2, contentHash));
			if (existingCandidates != null)
			{
				return (IfcEdge)db.GetObject(new IfcId(existingCandidates.Select<IfcId, int>((x) => { return x.Id; }).Min()));
			}
			// No equal edge exists, so a new one is registered under MaxIfcId() + 1.
			IfcEdge result = new IfcEdge(db, new IfcId(db.MaxIfcId() + 1), edgeStart_1, edgeEnd_2, contentHash);
			result.AddToDatabase();
			return result;
		}

		/// <summary>
		/// An edge has no GUID attribute, so parsing starts at data[0]. A failed endpoint logs an
		/// error and becomes a Null entry, but the edge is still built and registered.
		/// </summary>
		public static (bool, IfcBase) TryEdgeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
		{
			bool ok = true;

			Entry<IfcId> edgeStart_1;
			{
				string s = 0 < data.Count ? data[0] : "$";
				if (!ImportIO.TryFromIfcString(s, out edgeStart_1)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); edgeStart_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			}

			Entry<IfcId> edgeEnd_2;
			{
				string s = 1 < data.Count ? data[1] : "$";
				if (!ImportIO.TryFromIfcString(s, out edgeEnd_2)) { ok = false; Messages.Handle(Messages.Type.Error, "IfcEdge " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
			}

			return (ok, new IfcEdge(database, id, edgeStart_1, edgeEnd_2));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(this.IfcId) + "= IFCEDGE("
				+ ImportIO.ToIfcString(EdgeStart) + ","
				+ ImportIO.ToIfcString(EdgeEnd) + ");";
		}

		/// <summary>
		/// Yields only endpoints that hold a value with a non-null id, start before end, so it
		/// returns between zero and two ids.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (EdgeStart.Data == DataEntry.Value)
			{
				IfcId _x = EdgeStart.Value;
				if (!_x.IsNull) { yield return EdgeStart.Value; }
			}
			if (EdgeEnd.Data == DataEntry.Value)
			{
				IfcId _x = EdgeEnd.Value;
				if (!_x.IsNull) { yield return EdgeEnd.Value; }
			}
			yield break;
		}

		/// <summary>
		/// Both endpoints are translated through map, and the public constructor registers the copy
		/// in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			IfcId id_x = this.IfcId.IfcIdCopy(map);
			Entry<IfcId> edgeStart_1 = this.EdgeStart.IfcIdCopy(map);
			Entry<IfcId> edgeEnd_2 = this.EdgeEnd.IfcIdCopy(map);
			new IfcEdge(other, id_x, edgeStart_1, edgeEnd_2);
		}

		/// <summary>
		/// Endpoints are spawned into the target first, so the content hash and the lookup below
		/// use target-side ids; an edge already in map is skipped.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(this.IfcId))
			{
				Entry<IfcId> edgeStart_1 = this.EdgeStart.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> edgeEnd_2 = this.EdgeEnd.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				uint contentHash = ComputeContentHash(edgeStart_1, edgeEnd_2);
				{
					var existingCandidates = target.ExistingIfcId(new IfcEdge(null, NotIfc.IfcId.Null, edgeStart_1, edgeEnd_2, contentHash));
					if (existingCandidates != null)
					{
						// The lowest-id deep-equal candidate is reused, so equal edges collapse
						// onto one target record.
						foreach (IfcId existingCandidate in existingCandidates.OrderBy((x) => { return x.Id; }))
						{
							IfcEdge existingObject = (IfcEdge)target.GetObject(existingCandidate);
							if (this.DeepEquals(thisAddOns, existingObject, targetAddOns, false))
							{
								map.Add(this.IfcId, existingCandidate);
								return;
							}
						}
					}
				}
				IfcEdge new_id = new IfcEdge(target, new IfcId(target.MaxIfcId() + 1), edgeStart_1, edgeEnd_2, contentHash);
				new_id.AddToDatabase();
				map.Add(this.IfcId, new_id.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out List<IfcId> xAddOns) && xAddOns != null)
				{
					foreach (IfcBase new_addId in xAddOns.Select((id) => { return Database.GetObject(id); }).Where((x) => { return x != null; }))
					{
						new_addId.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, new_id.IfcId);
					}
				}
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// An edge carries no GUID or owner history, so data equality and content equality
		/// coincide.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcEdge typedItem))
			{
				return false;
			}
			// typedItem may be a subclass of IfcEdge, since the class is not sealed; the class-id
			// check lets only plain edges match.
			if (IfcClassId.IfcEdge != typedItem.ClassId())
			{
				return false;
			}
			if (EdgeStart != typedItem.EdgeStart)
			{
				return false;
			}
			if (EdgeEnd != typedItem.EdgeEnd)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Only the two references feed the hash, start first, so swapping the endpoints gives a
		/// different hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, edgeStart_1);
			ImportIO.Add(crc, edgeEnd_2);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Hashes what the endpoints resolve to in the database, then the set of add-ons attached
		/// to this edge's id.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, EdgeStart, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, EdgeEnd, addOns);
			List<IfcId> filteredAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> baseAddons) ? baseAddons : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, filteredAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Endpoints are compared by the content they reference in each database, not by raw id,
		/// followed by the attached add-on sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcEdge typedItem))
			{
				return false;
			}
			if (IfcClassId.IfcEdge != typedItem.ClassId())
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, EdgeStart, thisAddOns, typedItem.Database, typedItem.EdgeStart, itemAddOns))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, EdgeEnd, thisAddOns, typedItem.Database, typedItem.EdgeEnd, itemAddOns))
			{
				return false;
			}
			List<IfcId> thisDetailAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tempThis) ? tempThis : null;
			List<IfcId> itemDetailAddOns = itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> tempOther) ? tempOther : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisDetailAddOns, thisAddOns, typedItem.Database, itemDetailAddOns, itemAddOns, true);
		}
	}
}
