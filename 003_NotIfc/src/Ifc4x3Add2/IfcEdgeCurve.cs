/*
 * Holds an edge that also carries a curve geometry reference and a SameSense flag; it extends
 * IfcEdge and implements IIfcCurveOrEdgeCurve. A single hash covering all four attributes is
 * passed up through IfcEdge's protected constructor. The base therefore sets the inherited start
 * and end but does not register the object. Spawn, parsing, copying and the comparison methods
 * follow the IfcEdge pattern, each extended with the two extra attributes, which come after the
 * inherited ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
	#region EXPRESS identifier short name definitions

	// IfcEdgeCurve = IfcEdge, IfcCurveOrEdgeCurve

	// IfcEdgeCurve = IfcEdge
	// IfcEdge : IfcTopologicalRepresentationItem
	// IfcTopologicalRepresentationItem : IfcRepresentationItem


	// IfcEdgeCurve.EdgeGeometry : IfcCurve
	// IfcEdgeCurve.SameSense : IfcBoolean
	#endregion

	public sealed class IfcEdgeCurve : IfcEdge, IIfcCurveOrEdgeCurve
	{
		// EdgeGeometry
		public readonly Entry<IfcId> EdgeGeometry;
		// SameSense
		public readonly Entry<bool> SameSense;

		#region IIfcBase implementation
		/// <summary>
		/// Replaces IfcEdge's class id, and that difference is what makes IfcEdge's comparisons
		/// reject edge curves.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcEdgeCurve; }
        #endregion

		#region Constructor, ToString, and hashing

		#region Constructor
		/// <summary>
		/// Computes the combined hash of all four attributes before chaining, then registers. The
		/// private constructor does not register, so the parser and AddCopyTo depend on this call.
		/// </summary>
		public IfcEdgeCurve(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4)
			: this(database, id, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4,
				ComputeContentHash(edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4)) 
		{
			AddToDatabase();
		}

		/// <summary>
		/// Calls IfcEdge's protected constructor, so the base neither recomputes a hash from the
		/// two vertices alone nor adds the object to the database early.
		/// </summary>
		private IfcEdgeCurve(IfcDatabase database, IfcId id, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4, uint contentHash)
			: base(database, id, edgeStart_1, edgeEnd_2, contentHash)
		{
			EdgeGeometry = edgeGeometry_3;
			SameSense = sameSense_4;
		}
		#endregion

		#region Spawn
		// Spawn new objects with fresh Ids where necessary, re-using an existing similar object when possible.
		public static IfcEdgeCurve Spawn(IfcDatabase db, Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4)
		{
			// Check whether an object with the same data already exist in the database
			uint hash = ComputeContentHash(edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4);
			// As in IfcEdge.Spawn, an unregistered probe carries the hash and fields to
			// ExistingIfcId, and the match with the lowest id is returned.
			IEnumerable<IfcId> ns = db.ExistingIfcId(new IfcEdgeCurve(null, IfcId.Null, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4, hash));
			if (ns != null) return (IfcEdgeCurve) db.GetObject(new IfcId(ns.Select(x => x.Id).Min()));

			// We did not find a match so lets create a new item
			IfcId id = new IfcId(db.MaxIfcId() + 1);
			// Registered explicitly because the private constructor used here does not register.
			IfcEdgeCurve added = new IfcEdgeCurve(db, id, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4, hash);
			added.AddToDatabase();
			return added;
		}
		#endregion

		#region FromString
		/// <summary>
		/// Reads four fields starting at index 0 with the same log-and-null fallback. An unparsable
		/// SameSense becomes a Null entry holding false.
		/// </summary>
		public static (bool, IfcBase) TryEdgeCurveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
		{
			bool success = true;
			string s;

			s = (0 < data.Count ? data[0] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeStart_1))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEdgeCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				edgeStart_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (1 < data.Count ? data[1] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeEnd_2))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEdgeCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				edgeEnd_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (2 < data.Count ? data[2] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> edgeGeometry_3))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEdgeCurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
				edgeGeometry_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (3 < data.Count ? data[3] : "$");
			if (!ImportIO.TryFromIfcString(s, out Entry<bool> sameSense_4))
			{
				success = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcEdgeCurve " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + s);
				sameSense_4 = new Entry<bool>(DataEntry.Null, false);
			}

			return (success, (IfcBase) new IfcEdgeCurve(database, id, edgeStart_1, edgeEnd_2, edgeGeometry_3, sameSense_4));
		}
		#endregion

		#region ToString
		public override string ToString() { return IfcId.ToIfcString() + "= IFCEDGECURVE(" + EdgeStart.ToIfcString() + "," + EdgeEnd.ToIfcString() + "," + EdgeGeometry.ToIfcString() + "," + SameSense.ToIfcString() + ");"; }
		#endregion

		#region Referenced ID's
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var x in base.ReferencedIfcIds()) yield return x;
			// The base yields the vertices first, then the geometry curve id when it is present
			// and not null. SameSense is a flag and contributes no reference.
			if (EdgeGeometry.Data == DataEntry.Value) { IfcId x = EdgeGeometry.Value; if (!x.IsNull) yield return EdgeGeometry.Value; }
		}
		#endregion

		#region AddCopyTo
		/// <summary>
		/// The flag is copied unchanged, while the id and all three references are translated
		/// through map. Registration happens in the public constructor.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// Create a modified new object for the item this is a copy of
			IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> edgeStart_1 = ImportExtensions.IfcIdCopy(EdgeStart, map);
			Entry<IfcId> edgeEnd_2 = ImportExtensions.IfcIdCopy(EdgeEnd, map);
			Entry<IfcId> edgeGeometry_3 = ImportExtensions.IfcIdCopy(EdgeGeometry, map);
			// SameSense

			new IfcEdgeCurve(other, id, edgeStart_1, edgeEnd_2, edgeGeometry_3, SameSense);
		}
		#endregion

		#region IIfcBase ExpressData
		/// <summary>
		/// There is no GlobalId or OwnerHistory, so the data comparison reduces to the content
		/// comparison.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			if (item == null) return false;
			return SameContent(item);
		}
		#endregion

		/// <summary>
		/// No class id check is needed here: the class is sealed, so a successful cast means the
		/// exact type.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			IfcEdgeCurve typedItem = item as IfcEdgeCurve;
			if (typedItem == null) return false;
			if (EdgeStart != typedItem.EdgeStart) return false;
			if (EdgeEnd != typedItem.EdgeEnd) return false;
			if (EdgeGeometry != typedItem.EdgeGeometry) return false;
			if (SameSense != typedItem.SameSense) return false;

			return true;
		}
		#region ExpressHash
		/// <summary>
		/// Feeds all four attributes, inherited ones first, matching the order in which SameContent
		/// compares them.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> edgeStart_1, Entry<IfcId> edgeEnd_2, Entry<IfcId> edgeGeometry_3, Entry<bool> sameSense_4)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			ImportIO.Add(hash, edgeStart_1);
			ImportIO.Add(hash, edgeEnd_2);
			ImportIO.Add(hash, edgeGeometry_3);
			ImportIO.Add(hash, sameSense_4);

			return hash.Inverse;
		}
		#endregion

		/// <summary>
		/// Edge curves name no object that they are add-ons to.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() {return Enumerable.Empty<IfcId>();}
		/// <summary>
		/// References go through deep hashing with the database, while SameSense is added as a
		/// plain value with ImportIO.Add. The add-on set stored under this id is added last.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Obtevia.Crc32 hash = new Obtevia.Crc32();
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, EdgeStart, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, EdgeEnd, addOns);
			ImportDeepComparison.AddDeepHash(hash, (IfcDataStorage)Database, EdgeGeometry, addOns);
			ImportIO.Add(hash, SameSense);
			List<IfcId> _addOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null);
			hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, _addOns, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Follows the same structure as DeepHash. The three references are compared across the two
		/// databases and the flag is compared directly. Each side's add-on list, found under its
		/// own id, is then compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			IfcEdgeCurve typedItem = item as IfcEdgeCurve;
			if (typedItem == null) return false;

			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, EdgeStart, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.EdgeStart, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, EdgeEnd, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.EdgeEnd, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, EdgeGeometry, thisAddOns, (IfcDataStorage)typedItem.Database, typedItem.EdgeGeometry, itemAddOns)) return false;
			if (SameSense != typedItem.SameSense) return false;
			List<IfcId> _thisAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null), _itemAddOns = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out List<IfcId> b) ? b : null);
			return SharedDeepComparison.DeepEqualsExpressSet(Database, _thisAddOns, thisAddOns, typedItem.Database, _itemAddOns, itemAddOns, true);

		}
		#endregion
	}


}
