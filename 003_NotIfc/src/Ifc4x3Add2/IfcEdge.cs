/*
 * Holds a topological edge given by start and end vertex references, and serves as the base of
 * IfcEdgeCurve. It has no GlobalId, so Spawn deduplicates by content. It builds an unregistered
 * probe carrying the computed hash, asks the database for matching ids, and either returns the
 * lowest match or registers a new edge. SameContent and DeepEquals require the exact class
 * IfcEdge, so a derived edge with the same vertices does not count as equal to a plain one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	#region EXPRESS identifier short name definitions

	// IfcEdge = IfcTopologicalRepresentationItem
	// IfcTopologicalRepresentationItem = IfcRepresentationItem

	// IfcEdge.EdgeStart : IfcVertex
	// IfcEdge.EdgeEnd : IfcVertex
	#endregion

	public class IfcEdge : IfcTopologicalRepresentationItem
	{
		// EdgeStart
		public readonly Entry<IfcId> EdgeStart;
		// EdgeEnd
		public readonly Entry<IfcId> EdgeEnd;

		#region IIfcBase implementation
		public override IfcClassId ClassId() { return IfcClassId.IfcEdge; }
		#endregion

		#region Constructor, ToString, and hashing

		#region Constructor
		/// <summary>
		/// Chains to the protected constructor and then registers. Derived types call the protected
		/// constructor instead, so registration happens once, in the public constructor of the
		/// concrete type.
		/// </summary>
		public IfcEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2)
			: this(database, id, edgeStart_1, edgeEnd_2, ComputeContentHash(edgeStart_1, edgeEnd_2))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Does not register the object. This lets Spawn build a throw-away probe with a null
		/// database, and lets subclasses pass a hash covering their own fields.
		/// </summary>
		protected IfcEdge(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, uint contentHash)
			: base(database, id, contentHash)
		{
			EdgeStart = edgeStart_1;
			EdgeEnd = edgeEnd_2;
		}
		#endregion

		#region Spawn
		// Spawn new objects with fresh Ids where necessary, re-using an existing similar object when possible.
		public static IfcEdge Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2)
		{
			// Check whether an object with the same data already exist in the database
			uint hash = ComputeContentHash(edgeStart_1, edgeEnd_2);
			// The probe only carries the hash and field values into ExistingIfcId. It has no
			// database and no id, and it is never added.
			IEnumerable<IfcId> ns = db.ExistingIfcId(new IfcEdge(null, IfcId.Null, edgeStart_1, edgeEnd_2, hash));
			// When several objects match, the smallest id wins; for example, matches 12 and 7
			// return object 7, so repeated calls return the same object.
			if (ns != null) return (IfcEdge) db.GetObject(new IfcId(ns.Select(x => x.Id).Min()));

			// We did not find a match so lets create a new item
			IfcId id = new IfcId(db.MaxIfcId() + 1);
			// Uses the protected constructor with the hash already computed and registers
			// explicitly, which avoids hashing a second time through the public constructor.
			IfcEdge added = new IfcEdge(db, id, edgeStart_1, edgeEnd_2, hash);
			added.AddToDatabase();
			return added;
		}
		#endregion

		#region FromString
		/// <summary>
		/// Edges have no GlobalId, so the fields start at index 0. Failures follow the same
		/// log-and-null pattern, and the edge is built and registered even when success is false.
		/// </summary>
		public static (bool, IfcBase) TryEdgeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string s;

			s = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeStart_1))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEdge " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeEnd_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEdge " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			return (success, (IfcBase)new IfcEdge(database, id, edgeStart_1, edgeEnd_2));
		}
		#endregion

		#region ToString
		public override string ToString() { return IfcId.ToIfcString() + "= IFCEDGE(" + EdgeStart.ToIfcString() + "," + EdgeEnd.ToIfcString() + ");"; }
		#endregion

		#region Referenced ID's
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Yields a vertex id only when the entry holds a value and that id is not the null id,
			// so null attributes add nothing.
			if (EdgeStart.Data == DataEntry.Value) { IfcId x = EdgeStart.Value; if (!x.IsNull) yield return EdgeStart.Value; }
			if (EdgeEnd.Data == DataEntry.Value) { IfcId x = EdgeEnd.Value; if (!x.IsNull) yield return EdgeEnd.Value; }
		}
		#endregion

		#region AddCopyTo
		/// <summary>
		/// Maps the edge's own id and both vertex references through map, then lets the public
		/// constructor register the copy in other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Create a modified new object for the item this is a copy of
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> edgeStart_1 = ImportExtensions.IfcIdCopy(EdgeStart, map);
			Entry<IfcId> edgeEnd_2 = ImportExtensions.IfcIdCopy(EdgeEnd, map);

			new IfcEdge(other, id, edgeStart_1, edgeEnd_2);
		}
		#endregion

		#region IIfcBase ExpressData
		/// <summary>
		/// With no GlobalId or OwnerHistory to check, a full data comparison is the same as a
		/// content comparison.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			return SameContent(item);
		}
		#endregion

		/// <summary>
		/// The as cast also accepts an IfcEdgeCurve. The class id test that follows then rejects
		/// it, which keeps plain edges and edge curves with equal vertices apart.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcEdge typedItem = item as IfcEdge;
			if (typedItem == null) return false;
			// Equally typed instances are not considered on purpose
			if (typedItem.ClassId() != IfcClassId.IfcEdge) return false;
			if (EdgeStart != typedItem.EdgeStart) return false;
			if (EdgeEnd != typedItem.EdgeEnd) return false;

			return true;
		}
		#region ExpressHash
		/// <summary>
		/// Hashes the two vertex references in order, so swapping start and end changes the bytes
		/// fed to the CRC.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			ImportIO.Add(hash, edgeStart_1);
			ImportIO.Add(hash, edgeEnd_2);
			return hash.Inverse;
		}
		#endregion

		/// <summary>
		/// Edges name no object that they are add-ons to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {return Enumerable.Empty<IfcId>();}
		/// <summary>
		/// Hashes both vertex references through ImportDeepComparison with the database. The add-on
		/// set stored under this edge's id, if any, is added afterwards.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, EdgeStart, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, EdgeEnd, addOns);
			List<IfcId> _addOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null);
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, _addOns, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Applies the same class restriction as SameContent. The references are then compared
		/// across the two objects' databases, followed by each side's add-on list, looked up under
		/// its own id.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			IfcEdge typedItem = item as IfcEdge;
			if (typedItem == null) return false;
			// Equally typed instances are not considered on purpose
			if (typedItem.ClassId() != IfcClassId.IfcEdge) return false;

			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, EdgeStart, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.EdgeStart, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, EdgeEnd, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.EdgeEnd, itemAddOns)) return false;
			List<IfcId> _thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null), _itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> b) ? b : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, _thisAddOns, thisAddOns, typedItem.Database, _itemAddOns, itemAddOns, true);

		}

		#endregion
	}
}
