/*
 * Represents a curve tied to a basis surface and a reference curve, each held as an optional
 * entity reference inside an IfcDatabase. Instances come from parsing attribute strings, from
 * Spawn, or from copies into another database. Spawn returns an entity that ExistingIfcId reports
 * for a probe with the same attributes and hash, and only creates one when none is reported. A CRC
 * content hash over the two references is computed before construction and handed to the base
 * class. DeepHash and DeepEquals extend the comparison through referenced entities and registered
 * add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

// generated

namespace NotIfc.Ifc4
{
	/// <summary>
	/// ENTITY IfcPcurve;
	///	AttributeOrigin: IfcCurveOnSurface.BasisSurface (IIfcCurveOnSurface.BasisSurface).
	///	AttributeOrigin: IfcCurveOnSurface.ReferenceCurve (IIfcCurveOnSurface.ReferenceCurve).
	/// IfcCurve.IfcPcurve
	///	  BasisSurface, ReferenceCurve
	/// </summary>
	public sealed class IfcPcurve : IfcCurve, IIfcCurveOnSurface
	{
		/// <summary>
		/// Each Entry pairs a DataEntry state with an IfcId; the id counts as a live reference only
		/// when the state is DataEntry.Value and the id is not null, as ReferencedIfcIds checks.
		/// </summary>
		public readonly Entry<IfcId> BasisSurface;
		public readonly Entry<IfcId> ReferenceCurve;

		public override IfcClassId ClassId() => IfcClassId.IfcPcurve;
		/// <summary>
		/// Public construction always registers the entity through AddToDatabase, so code that only
		/// needs a probe object must use the private constructor instead.
		/// </summary>
		public IfcPcurve(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<IfcId> referenceCurve_2) :
			this(database, id, basisSurface_1, referenceCurve_2, ComputeContentHash(basisSurface_1, referenceCurve_2))
		{ AddToDatabase(); }
		/// <summary>
		/// Does not register the entity; Spawn and SpawnDeepCopyTo use it with a null database and
		/// IfcId.Null to build a lookup probe, and call AddToDatabase themselves for real entities.
		/// </summary>
		private IfcPcurve(IfcDatabase database, IfcId id, Entry<IfcId> basisSurface_1, Entry<IfcId> referenceCurve_2, uint contentHash) :
			base(database, id, contentHash)
		{
			BasisSurface = basisSurface_1;
			ReferenceCurve = referenceCurve_2;
		}
		public static IfcPcurve Spawn(IfcDatabase db, Entry<IfcId> basisSurface_1, Entry<IfcId> referenceCurve_2)
		{
			// The probe carries the same hash the new entity would have, so ExistingIfcId can look
			// for candidates already in db.
			uint contentHash = ComputeContentHash(basisSurface_1, referenceCurve_2);
			var q = db.ExistingIfcId(new IfcPcurve(null, IfcId.Null, basisSurface_1, referenceCurve_2, contentHash));
			if (q != null)
			{
				// Among reported ids the smallest wins, e.g. ids 9 and 4 give 4; that entity is
				// returned and nothing is added.
				return (IfcPcurve) db.GetObject(new IfcId(q.Select(x => x.Id).Min()));
			}
			// A new entity takes the next id after the current maximum, e.g. 42 when MaxIfcId
			// returns 41.
			var item = new IfcPcurve(db, new IfcId(db.MaxIfcId() + 1), basisSurface_1, referenceCurve_2, contentHash);
			item.AddToDatabase();
			return item;
		}
		/// <summary>
		/// Attributes are read by position; a missing position reads as "$", and a value that
		/// cannot be parsed logs a warning, becomes a null entry and clears success, yet the entity
		/// is still built and registered through the public constructor.
		/// </summary>
		public static (bool success, IfcBase ifcBase) TryPcurveFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
		{
			bool success = true;
			string s50 = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(s50, out Entry<IfcId> basisSurface_1))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcPcurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s50);
				basisSurface_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			s50 = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(s50, out Entry<IfcId> referenceCurve_2))
			{
				success = false;
				Messages.Handle(Messages.Type.Warning, "IfcPcurve " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s50);
				referenceCurve_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			return (success, new IfcPcurve(database, id, basisSurface_1, referenceCurve_2));
		}
		//Convert object to Ifc-string data.
		public override string ToString()
		{
			// Attributes are written after the entity's own id in declaration order, separated by
			// commas.
			return this.IfcId.ToIfcString() + "= IFCPCURVE(" 
				+ ImportIO.ToIfcString(BasisSurface)+","
				+ ImportIO.ToIfcString(ReferenceCurve)
				+ ");";
		}

		/// <summary>
		/// Sequence for recursive database destroy operation.
		/// </summary>
		/// <returns>All other entities that are immediately referenced by this instance. This information is stored in the database's entity nodes.</returns>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			if (BasisSurface.Data == DataEntry.Value && !BasisSurface.Value.IsNull) yield return BasisSurface.Value;
			if (ReferenceCurve.Data == DataEntry.Value && !ReferenceCurve.Value.IsNull) yield return ReferenceCurve.Value;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The entity's own id and both references are translated through map; the public
			// constructor registers the copy in other.
			IfcId otherId = SharedExtensions.IfcIdCopy(IfcId, map);
			Entry<IfcId> basisSurface_1 = ImportExtensions.IfcIdCopy(BasisSurface, map);
			Entry<IfcId> referenceCurve_2 = ImportExtensions.IfcIdCopy(ReferenceCurve, map);
			new IfcPcurve(other, otherId, basisSurface_1, referenceCurve_2);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already in map was handled earlier in this deep copy and is skipped;
			// Dictionary.Add below would throw on a repeated key.
			if (!map.ContainsKey(IfcId))
			{
				// References are spawned into target first so the content hash and probe are built
				// from target ids rather than source ids.
				Entry<IfcId> basisSurface_1 = ImportExtensions.IfcIdSpawn(BasisSurface, Database, thisAddOns, target, targetAddOns, map);
				Entry<IfcId> referenceCurve_2 = ImportExtensions.IfcIdSpawn(ReferenceCurve, Database, thisAddOns, target, targetAddOns, map);
				uint contentHash = ComputeContentHash(basisSurface_1, referenceCurve_2);
				var q = target.ExistingIfcId(new IfcPcurve(null, IfcId.Null, basisSurface_1, referenceCurve_2, contentHash));
				if (q != null)
				{
					// Candidates are checked in ascending id order and the first deep-equal one is
					// reused, since a matching CRC alone does not prove equal content.
					foreach (var qq in q.OrderBy(x => x.Id))
					{
						var t = (IfcPcurve)target.GetObject(qq);
						if (DeepEquals(thisAddOns, t, targetAddOns, false))
						{
							map.Add(IfcId, qq);
							return;
						}
					}
				}
				var qi = new IfcPcurve(target, new IfcId(target.MaxIfcId() + 1), basisSurface_1, referenceCurve_2, contentHash);
				qi.AddToDatabase();
				map.Add(IfcId, qi.IfcId);
				// Add-ons are carried over only for a newly created entity, each hooked to the new
				// id; a reused match keeps its own.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnIds) && addOnIds != null)
				{
					foreach (var addOnOfs in addOnIds.Select(id => Database.GetObject(id)).Where(x => x != null))
						addOnOfs.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, qi.IfcId);
				}
			}
		}

		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Bool function to compare with another instance.
		/// </summary>
		/// <param name="item">Object to compare with.</param>
		/// <returns>If all data elements are same.</returns>
		public override bool SameData(IIfcBase item)
		{
			// With no guid or owner data on this entity, data equality is the same as content
			// equality.
			return SameContent(item);
		}
		
		/// <summary>
		/// Bool function to compare data content equality with another instance..
		/// </summary>
		/// <param name="item">Object to compare with.</param>
		/// <returns>If all content elements are equal (non-recursive).</returns>
		public override bool SameContent(IIfcBase item)
		{
			// Entries are compared with ==, so both state and referenced id must match; the
			// referenced entities themselves are not inspected.
			return
				item is IfcPcurve item_Ifc &&
				BasisSurface == item_Ifc.BasisSurface &&
				ReferenceCurve == item_Ifc.ReferenceCurve;
		}
		/// <summary>
		/// The order of the Add calls fixes the hash, so every instance and probe must be hashed
		/// through this same method.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> basisSurface_1, Entry<IfcId> referenceCurve_2)
		{
			Crc32 crc = new Crc32();
			ImportIO.Add(crc, basisSurface_1);
			ImportIO.Add(crc, referenceCurve_2);
			return crc.Inverse;
		}
		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 crc32 = new Crc32();
			// Referenced entities are hashed by their content through the database, then the hash
			// of the add-on set for this id (null when it has none) is folded in.
			ImportDeepComparison.AddDeepHash(crc32, Database, BasisSurface, addOns);
			ImportDeepComparison.AddDeepHash(crc32, Database, ReferenceCurve, addOns);
			List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var thisAddOnsTemp)) ? thisAddOnsTemp : null;
			crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
			return crc32.Inverse;
		}
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcPcurve item_Ifc)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, BasisSurface, thisAddOns, item_Ifc.Database, item_Ifc.BasisSurface, itemAddOns))
				return false;
			if (!ImportDeepComparison.DeepEquals(Database, ReferenceCurve, thisAddOns, item_Ifc.Database, item_Ifc.ReferenceCurve, itemAddOns))
				return false;
			// Each side's add-on list is looked up under its own id and becomes null when the
			// dictionary or entry is missing.
			List<IfcId> thisAddOnsList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnsListTemp)) ? thisAddOnsListTemp : null;
			List<IfcId> itemAddOnsList = (itemAddOns != null && itemAddOns.TryGetValue(item_Ifc.IfcId, out var itemAddOnsListTemp)) ? itemAddOnsListTemp : null;
			return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnsList, thisAddOns, item_Ifc.Database, itemAddOnsList, itemAddOns, true);
		}
	}
}
