/*
 * Defines two entity types held in an IfcDatabase under an IfcId. The first is an edge with start
 * and end vertex references, a geometry reference and a sense flag. The second is a loop holding a
 * list of edge ids. Both types share one lifecycle: they are parsed from positional string fields,
 * written back by ToString, and spawned with reuse of an existing entity whose CRC32 content hash
 * and fields match. They are copied into another database either as a plain id-remapped copy or as
 * a deep copy that reuses a structurally equal target entity. The public constructors register the
 * entity, while the private ones only set fields, so Spawn and SpawnDeepCopyTo can build
 * unregistered probe instances with a null database for the duplicate lookup.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace NotIfc.Ifc4
{
	/// <summary>
	/// EdgeCurve
	/// 
	/// 
	/// </summary>
	/// <param name="EdgeStart">Reference to vertex at start of edge.</param>
	/// <param name="EdgeEnd">Reference to vertex at end of edge</param>
	/// <param name="EdgeGeometry">Reference to the curve geometry bounded at start and end by the edge entities.</param>
	/// <param name="SameSense">Directed or conceptual edge, determines whether a cross-over (true=FALSE) or smooth-transition (true=TRUE, default) is implied at the edge element boundaries.</param>
	public sealed class IfcEdgeCurve : IfcEdge, IIfcCurveOrEdgeCurve
	{
		/// <inheritdoc cref="EdgeCurve.EdgeGeometry"/>
		public readonly Entry<IfcId> EdgeGeometry;

		/// <inheritdoc cref="EdgeCurve.SameSense"/>
		public readonly Entry<bool> SameSense;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcEdgeCurve;
		}

		/// <summary>
		/// Computes the content hash from the fields and calls AddToDatabase only after the private
		/// constructor has set every field. It does no duplicate check, so parsing and AddCopyTo,
		/// which bring their own id, always register a new entity.
		/// </summary>
		public IfcEdgeCurve (IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4) : this(database, id, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4, ComputeContentHash(edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4)) { AddToDatabase(); }

		/// <summary>
		/// Takes an already computed hash and passes start, end and hash to the base, without
		/// registering. Callers can therefore hash once and reuse the value for both the probe and
		/// the real entity.
		/// </summary>
		private IfcEdgeCurve (IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4, uint contentHash) : base(database, id, edgeStart_1, edgeEnd_2, contentHash) {
			EdgeGeometry = edgeGeometry_3;
			SameSense = sameSense_4;
		}

		/// <returns>
		/// A newly created <c>IfcEdgeCurve</c>, or the equal existing duplicate which is lowest in id.
		/// </returns>
		public static IfcEdgeCurve Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4)
		{
			uint contentHash = ComputeContentHash(edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4);
			// The probe has no database and a null id and is never added. It only carries the
			// fields and hash that ExistingIfcId is given to look up.
			var existingIds = db.ExistingIfcId(new IfcEdgeCurve(null, IfcId.Null, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4, contentHash));
			if (existingIds != null)
			{
				// When several matches exist, the numerically lowest id wins, so repeated Spawn
				// calls with equal content return the same entity. For example, matches 12 and 7
				// give 7.
				return (IfcEdgeCurve)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			}
			// New ids are one past the database maximum, so a database whose highest id is 41 gets
			// 42.
			var entity = new IfcEdgeCurve(db, new IfcId(db.MaxIfcId() + 1), edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4, contentHash);
			entity.AddToDatabase();
			return entity;
		}

		/// <summary>
		/// Reads the four fields by position. A failed field logs an error, clears success and is
		/// replaced by a Null entry, so an entity is still constructed and registered. The returned
		/// flag is the only sign of bad input, and the parameter c is not read.
		/// </summary>
		public static (bool success, IfcBase entity) TryEdgeCurveFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string item;
			var success = true;
			// A missing position is read as "$". For example, a list of two items yields "$" for
			// both geometry and sense.
			item = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> edgeStart_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEdgeCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> edgeEnd_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEdgeCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> edgeGeometry_3))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEdgeCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item);
				edgeGeometry_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			item = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<bool> sameSense_4))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEdgeCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + item);
				sameSense_4 = new Entry<bool>(DataEntry.Null, default);
			}
			return (success, new IfcEdgeCurve(database, id, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4));
		}

		/// <summary>
		/// Writes the fields in the same positional order the parser reads them: start, end,
		/// geometry, sense.
		/// </summary>
		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCEDGECURVE("
				+ ImportIO.ToIfcString(EdgeStart) + ","
				+ ImportIO.ToIfcString(EdgeEnd) + ","
				+ ImportIO.ToIfcString(EdgeGeometry) + ","
				+ ImportIO.ToIfcString(SameSense) + ");";
		}

		/// <summary>
		/// Yields the inherited references first, then the geometry id, but only when its entry
		/// holds a value that is not null.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var id in base.ReferencedIfcIds())
			{
				yield return id;
			}
			if (EdgeGeometry.Data == DataEntry.Value)
			{
				var eVal = EdgeGeometry.Value;
				if (!eVal.IsNull)
				{
					yield return EdgeGeometry.Value;
				}
			}
		}

		/// <summary>
		/// Remaps this entity's id and every reference through the map and builds the copy through
		/// the public constructor, which registers it in the other database. SameSense is not a
		/// reference and is copied unchanged. No duplicate check is done here.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var iEdgeStart = EdgeStart.IfcIdCopy(map);
			var iEdgeEnd = EdgeEnd.IfcIdCopy(map);
			var iEdgeGeometry = EdgeGeometry.IfcIdCopy(map);
			new IfcEdgeCurve(other, id, iEdgeStart, iEdgeEnd, iEdgeGeometry, SameSense);
		}

		/// <summary>
		/// The map doubles as a visited set, so an entity already copied is skipped. References are
		/// spawned first so the hash and equality checks work on target ids. Candidates are tried
		/// in ascending id order and the first deep-equal one is reused. Otherwise a new entity is
		/// created and this entity's add-ons are spawned, hooked to the new id.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				var iEdgeStart = EdgeStart.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var iEdgeEnd = EdgeEnd.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var iEdgeGeometry = EdgeGeometry.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(iEdgeStart, iEdgeEnd, iEdgeGeometry, SameSense);
				var existingIds = target.ExistingIfcId(new IfcEdgeCurve(null, IfcId.Null, iEdgeStart, iEdgeEnd, iEdgeGeometry, SameSense, contentHash));
				if (existingIds != null)
				{
					foreach (var eId in existingIds.OrderBy(x => x.Id))
					{
						var existing = (IfcEdgeCurve)target.GetObject(eId);
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							// Recording the reused id lets later references to this source entity
							// resolve to eId without another search.
							map.Add(IfcId, eId);
							return;
						}
					}
				}
				var entity = new IfcEdgeCurve(target, new IfcId(target.MaxIfcId() + 1), iEdgeStart, iEdgeEnd, iEdgeGeometry, SameSense, contentHash);
				entity.AddToDatabase();
				// The map entry is added before the add-ons are spawned, so add-ons that refer
				// back to this entity find its new id.
				map.Add(IfcId, entity.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null)
				{
					foreach (var item in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, entity.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Empty because AddOnTo yields nothing, so an edge curve never hooks onto another entity.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Data and content are the same notion for this type.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// Compares the four entries with ==, so references are compared as raw ids, not by
			// following them into the database.
			if (item != null && item is IfcEdgeCurve edgeCurve
				&& EdgeStart == edgeCurve.EdgeStart
				&& EdgeEnd == edgeCurve.EdgeEnd
				&& EdgeGeometry == edgeCurve.EdgeGeometry
				&& SameSense == edgeCurve.SameSense
            )
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Entries are fed in field order, so swapping start and end generally changes the hash.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4)
		{
			var crc = new Crc32();
			ImportIO.Add(crc, edgeStart_1);
			ImportIO.Add(crc, edgeEnd_2);
			ImportIO.Add(crc, edgeGeometry_3);
			ImportIO.Add(crc, sameSense_4);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Referenced entities are hashed through AddDeepHash, SameSense is added directly, and the
		/// hash of this entity's add-on set is appended. callAsAddOn is not read.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			ImportDeepComparison.AddDeepHash(crc, Database, EdgeStart, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, EdgeEnd, addOns);
			ImportDeepComparison.AddDeepHash(crc, Database, EdgeGeometry, addOns);
			ImportIO.Add(crc, SameSense);
			// With no add-on dictionary or no entry for this id, null is passed as the set.
			var myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var mao)) ? mao : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Rejects null and other types first, then compares each reference within its own
		/// database, which allows comparing across two databases. It returns at the first
		/// difference and finishes by comparing the two add-on sets.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcEdgeCurve o))
			{
				return false;
			}
			if (!ImportDeepComparison.DeepEquals(Database, EdgeStart, thisAddOns, o.Database, o.EdgeStart, itemAddOns)) {  return false;  }
			if (!ImportDeepComparison.DeepEquals(Database, EdgeEnd, thisAddOns, o.Database, o.EdgeEnd, itemAddOns)) {  return false;  }
			if (!ImportDeepComparison.DeepEquals(Database, EdgeGeometry, thisAddOns, o.Database, o.EdgeGeometry, itemAddOns)) {  return false;  }
			if (!(SameSense == o.SameSense)) { return false; }
			var myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var mao)) ? mao : null;
			var otherAddOns = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var oao)) ? oao : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, o.Database, otherAddOns, itemAddOns, true);
		}
	}

	/// <summary>
	/// EdgeLoop
	/// 
	/// 
	/// </summary>
	/// <param name="EdgeList">oriented edges describing the loop</param>
	public sealed class IfcEdgeLoop : IfcLoop
	{
		/// <inheritdoc cref="EdgeLoop.EdgeList"/>
		public readonly Entry<ReadOnlyCollection<IfcId>> EdgeList;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcEdgeLoop;
		}

		/// <summary>
		/// Follows the same pattern as the edge constructor: hash first, then register once the
		/// list is set.
		/// </summary>
		public IfcEdgeLoop (IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> edgeList_1) : this(database, id, edgeList_1, ComputeContentHash(edgeList_1)) { AddToDatabase(); }

		/// <summary>
		/// Does not register, so Spawn and SpawnDeepCopyTo can build probes and reuse a precomputed
		/// hash.
		/// </summary>
		private IfcEdgeLoop (IfcDatabase database, IfcId id, Entry<ReadOnlyCollection<IfcId>> edgeList_1, uint contentHash) : base(database, id, contentHash) {
			EdgeList = edgeList_1;
		}

		/// <returns>
		/// A newly created <c>IfcEdgeLoop</c>, or the equal existing duplicate which is lowest in id.
		/// </returns>
		public static IfcEdgeLoop Spawn(IfcDatabase db, Entry<ReadOnlyCollection<IfcId>> edgeList_1)
		{
			// Hashes the list once and reuses the hash for both the probe and the created entity.
			uint contentHash = ComputeContentHash(edgeList_1);
			var existingIds = db.ExistingIfcId(new IfcEdgeLoop(null, IfcId.Null, edgeList_1, contentHash));
			if (existingIds != null)
			{
				// Chooses the lowest id among matches, as in the edge Spawn.
				return (IfcEdgeLoop)db.GetObject(new IfcId(existingIds.Select(x => x.Id).Min()));
			}
			var entity = new IfcEdgeLoop(db, new IfcId(db.MaxIfcId() + 1), edgeList_1, contentHash);
			entity.AddToDatabase();
			return entity;
		}

		/// <summary>
		/// Parses the single list field. On failure it logs an error and substitutes a Null entry
		/// holding ImportIO.EmptyIfcIdCollection, so the entity is still registered.
		/// </summary>
		public static (bool success, IfcBase entity) TryEdgeLoopFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			string item;
			var success = true;
			item = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> edgeList_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Error, "IfcEdgeLoop " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item);
				edgeList_1 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}
			return (success, new IfcEdgeLoop(database, id, edgeList_1));
		}

		public override string ToString()
		{
			return ImportIO.ToIfcString(IfcId) + "= IFCEDGELOOP("
				+ ImportIO.ToIfcString(EdgeList) + ");";
		}

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields only non-null ids, in list order. An id that appears twice in the list is
			// yielded twice.
			if (EdgeList.Data == DataEntry.Value && EdgeList.Value is ReadOnlyCollection<IfcId> ids)
			{
				foreach (var item in ids.Where(id => !id.IsNull))
				{
					yield return item;
				}
			}
		}

		/// <summary>
		/// Remaps the whole list through the map and registers the copy in the other database with
		/// no duplicate check.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var iEdgeList = EdgeList.IfcIdCopy(map);
			new IfcEdgeLoop(other, id, iEdgeList);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// Spawns the whole edge list into the target first, so the hash and probe use
				// target ids.
				var iEdgeList = EdgeList.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(iEdgeList);
				var existingIds = target.ExistingIfcId(new IfcEdgeLoop(null, IfcId.Null, iEdgeList, contentHash));
				if (existingIds != null)
				{
					// Candidates are tried in ascending id order, and the first deep-equal one is
					// reused.
					foreach (var eId in existingIds.OrderBy(x => x.Id))
					{
						var existing = (IfcEdgeLoop)target.GetObject(eId);
						if (DeepEquals(thisAddOns, existing, targetAddOns, false))
						{
							map.Add(IfcId, eId);
							return;
						}
					}
				}
				var entity = new IfcEdgeLoop(target, new IfcId(target.MaxIfcId() + 1), iEdgeList, contentHash);
				entity.AddToDatabase();
				// Adds the map entry before the add-ons are spawned, so they can resolve this
				// loop's new id.
				map.Add(IfcId, entity.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null)
				{
					foreach (var item in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, entity.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Empty because an edge loop is never an add-on, as AddOnTo yields nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		public override bool SameContent(IIfcBase item)
		{
			// Uses ContentEquals rather than ==, since the entry wraps a collection.
			if (item != null && item is IfcEdgeLoop edgeLoop
				&& EdgeList.ContentEquals(edgeLoop.EdgeList)
            )
			{
				return true;
			}
			return false;
		}

		private static uint ComputeContentHash(Entry<ReadOnlyCollection<IfcId>> edgeList_1)
		{
			var crc = new Crc32();
			// The list entry is hashed through ImportExtensions.Add rather than ImportIO.Add.
			ImportExtensions.Add(crc, edgeList_1);
			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Crc32();
			// Follows the listed edges through the database, so two loops with different ids but
			// equal edges can hash alike.
			ImportDeepComparison.AddDeepHash(crc, Database, EdgeList, addOns);
			var myAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var mao)) ? mao : null;
			crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
			return crc.Inverse;
		}

		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
			{
				return false;
			}
			if (!(item is IfcEdgeLoop o))
			{
				return false;
			}
			// Returns early when the edge lists differ, before comparing the add-on sets.
			if (!ImportDeepComparison.DeepEquals(Database, EdgeList, thisAddOns, o.Database, o.EdgeList, itemAddOns)) {  return false;  }
			var myAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var mao)) ? mao : null;
			var otherAddOns = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var oao)) ? oao : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, o.Database, otherAddOns, itemAddOns, true);
		}
	}
}
