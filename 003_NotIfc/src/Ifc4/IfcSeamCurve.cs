/*
 * Represents an IFCSEAMCURVE entity whose three attributes (a 3D curve reference, an
 * associated-geometry reference list and a master-representation enum) are held by the
 * IfcSurfaceCurve base. Entities enter an IfcDatabase in three ways: the registering constructor
 * used by the STEP parser and AddCopyTo, Spawn, which reuses a content-equal entity before
 * allocating an id, and SpawnDeepCopyTo, which copies from another database. ComputeContentHash
 * hashes the raw attribute entries and feeds ExistingIfcId lookups. DeepHash and DeepEquals
 * instead resolve references inside the database and also cover the entity's add-on set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NotIfc;

namespace NotIfc.Ifc4
{
	public sealed class IfcSeamCurve : IfcSurfaceCurve
	{
		public override IfcClassId ClassId() => IfcClassId.IfcSeamCurve;

		/// <summary>
		/// Computes the content hash from the attributes and registers the entity in database at
		/// once, so the parser and AddCopyTo get a stored object.
		/// </summary>
		public IfcSeamCurve(IfcDatabase database, IfcId id, Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3) : this(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Builds without registering. Spawn and SpawnDeepCopyTo use it for probe objects with a
		/// null database and IfcId.Null, and for new entities that they register themselves after
		/// choosing the id.
		/// </summary>
		private IfcSeamCurve(IfcDatabase database, IfcId id, Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3, uint contentHash) : base(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash)
		{
		}

		/// <summary>
		/// If ExistingIfcId reports matches, returns the one with the smallest id (matches #12 and
		/// #7 give #7). Otherwise takes one past the current maximum id (40 gives 41) and registers
		/// the new entity.
		/// </summary>
		public static IfcSeamCurve Spawn(IfcDatabase db, Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
		{
			uint contentHash = ComputeContentHash(curve3D_1, associatedGeometry_2, masterRepresentation_3);
			var ss = db.ExistingIfcId(new IfcSeamCurve(null, IfcId.Null, curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash));
			if (ss != null) return (IfcSeamCurve)db.GetObject(new IfcId(ss.Select(x => x.Id).Min()));

			var n = new IfcSeamCurve(db, new IfcId(db.MaxIfcId() + 1), curve3D_1, associatedGeometry_2, masterRepresentation_3, contentHash);
			n.AddToDatabase();
			return n;
		}

		public static (bool parseOk, IfcBase item) TrySeamCurveFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			string s;
			bool parseOk = true;
			// A position past the end of data is treated as if written "$", so a short attribute
			// list gives entries instead of an index error.
			s = (0 < data.Count) ? data[0] : "$";
			Entry<IfcId> curve3D_1; 
			if (!ImportIO.TryFromIfcString(s, out curve3D_1))
			{
				parseOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSeamCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
				// On failure the attribute becomes a Null entry and parsing goes on, so every bad
				// attribute is reported before returning.
				curve3D_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}

			s = (1 < data.Count) ? data[1] : "$";
			Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2; 
			if (!ImportIO.TryFromIfcString(s, out associatedGeometry_2))
			{
				parseOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSeamCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
				associatedGeometry_2 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
			}

			s = (2 < data.Count) ? data[2] : "$";
			Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3; 
			if (!ImportIO.TryFromIfcString(s, out masterRepresentation_3))
			{
				parseOk = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Warning, "IfcSeamCurve " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcPreferredSurfaceCurveRepresentation> from " + s);
				masterRepresentation_3 = new Entry<IfcPreferredSurfaceCurveRepresentation>(DataEntry.Null, IfcPreferredSurfaceCurveRepresentation.NULL);
			}

			// The entity is built and registered even when parseOk is false, so callers must check
			// the flag.
			return (parseOk, new IfcSeamCurve(database, id, curve3D_1, associatedGeometry_2, masterRepresentation_3));
		}

		/// <summary>
		/// Writes the attributes in the same order the parser reads them.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCSEAMCURVE(" + ImportIO.ToIfcString(Curve3D) + "," + ImportIO.ToIfcString(AssociatedGeometry) + "," + ImportIO.ToIfcString(MasterRepresentation) + ");";

		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Adds no references beyond those the base class reports.
			foreach (var i in base.ReferencedIfcIds()) yield return i;
		}

		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			// The own id and each referenced id are translated through map. The enum attribute
			// holds no reference and passes unchanged, and the public constructor registers the
			// copy in other.
			IfcId tid_0 = IfcId.IfcIdCopy(map);
			Entry<IfcId> curve3D_1_c = Curve3D.IfcIdCopy(map);
			Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2_c = AssociatedGeometry.IfcIdCopy(map);
			var x = new IfcSeamCurve(other, tid_0, curve3D_1_c, associatedGeometry_2_c, MasterRepresentation);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An entity already in map was handled on an earlier visit, so it is neither
			// duplicated nor revisited.
			if (map.ContainsKey(IfcId)) return;
			// Referenced entities are spawned first, so their target ids are known before the hash
			// and the comparisons below.
			Entry<IfcId> curve3D_1_c = Curve3D.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2_c = AssociatedGeometry.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			var contentHash = ComputeContentHash(curve3D_1_c, associatedGeometry_2_c, MasterRepresentation);
			var ss = target.ExistingIfcId(new IfcSeamCurve(null, IfcId.Null, curve3D_1_c, associatedGeometry_2_c, MasterRepresentation, contentHash));
			if (ss != null)
			{
				// Candidates are tried in ascending id order and the first deep match is reused,
				// so the same input picks the same target.
				foreach (var i in ss.OrderBy(x => x.Id))
				{
					var o = (IfcSeamCurve)target.GetObject(i);
					if (DeepEquals(thisAddOns, o, targetAddOns, false))
					{
						map.Add(IfcId, i);
						return;
					}
				}
			}
			// With no match, a new entity gets the next free id, is registered and is recorded in
			// map before its add-ons are copied.
			var x = new IfcSeamCurve(target, new IfcId(target.MaxIfcId() + 1), curve3D_1_c, associatedGeometry_2_c, MasterRepresentation, contentHash);
			x.AddToDatabase();
			map.Add(IfcId, x.IfcId);
			// Add-ons attached to this entity in the source are spawned onto the new target
			// entity, and ids that no longer resolve in Database are skipped.
			if (thisAddOns.TryGetValue(IfcId, out var addon) && addon != null)
			{
				var q = addon.Select(id => Database.GetObject(id)).Where(x => x != null);
				foreach (var y in q) y.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, x.IfcId);
			}
		}

		/// <summary>
		/// Does nothing, in line with AddOnTo returning no hook targets.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <summary>
		/// Compares the stored entries, not the entities they point to, so two curves referencing
		/// distinct but identical entities differ. The list is compared with ContentEquals rather
		/// than !=.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			var itemSeamCurve = item as IfcSeamCurve;
			if (itemSeamCurve == null) return false;
			if (Curve3D != itemSeamCurve.Curve3D) return false;
			if (!AssociatedGeometry.ContentEquals(itemSeamCurve.AssociatedGeometry)) return false;
			if (MasterRepresentation != itemSeamCurve.MasterRepresentation) return false;
			return true;
		}

		private static uint ComputeContentHash(Entry<IfcId> curve3D_1, Entry<ReadOnlyCollection<IfcId>> associatedGeometry_2, Entry<IfcPreferredSurfaceCurveRepresentation> masterRepresentation_3)
		{
			var crc = new Obtevia.Crc32();
			crc.Add(curve3D_1);
			crc.Add(associatedGeometry_2);
			// The state byte is always added and the enum value only in the Value state, so Null
			// entries hash alike whatever placeholder they carry.
			crc.Add((byte)masterRepresentation_3.Data);
			if (masterRepresentation_3.Data == DataEntry.Value)
			{
				crc.Add((byte)masterRepresentation_3.Value);
			}

			return crc.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo()
		{
			return Enumerable.Empty<IfcId>();
		}

		/// <summary>
		/// Unlike ComputeContentHash, follows both references into Database through AddDeepHash and
		/// mixes in the hash of this entity's add-on set. A null addOns leaves that set null.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var crc = new Obtevia.Crc32();
			crc.AddDeepHash(Database, Curve3D, addOns);
			crc.AddDeepHash(Database, AssociatedGeometry, addOns);
			crc.Add((byte)MasterRepresentation.Data);
			if (MasterRepresentation.Data == DataEntry.Value)
			{
				crc.Add((byte)MasterRepresentation.Value);
			}
			List<IfcId> addOn = null;
			if (addOns != null) addOns.TryGetValue(IfcId, out addOn);
			crc.Add(Database.DeepHashExpressSet(addOn, addOns, true));
			return crc.Inverse;
		}

		/// <summary>
		/// Compares across two databases: references by the entities they resolve to, the enum
		/// directly, then the add-on sets looked up under each entity's own id. A missing
		/// dictionary leaves its set null.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			var itemSeamCurve = item as IfcSeamCurve;
			if (itemSeamCurve == null) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Curve3D, thisAddOns, itemSeamCurve.Database, itemSeamCurve.Curve3D, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, AssociatedGeometry, thisAddOns, itemSeamCurve.Database, itemSeamCurve.AssociatedGeometry, itemAddOns)) return false;
			if (MasterRepresentation != itemSeamCurve.MasterRepresentation) return false;
			List<IfcId> ad, ai;
			ad = null;
			ai = null;
			if (thisAddOns != null) thisAddOns.TryGetValue(IfcId, out ad);
			if (itemAddOns != null) itemAddOns.TryGetValue(itemSeamCurve.IfcId, out ai);
			if (!Database.DeepEqualsExpressSet(ad, thisAddOns, itemSeamCurve.Database, ai, itemAddOns, true)) return false;
			return true;
		}
	}
}
