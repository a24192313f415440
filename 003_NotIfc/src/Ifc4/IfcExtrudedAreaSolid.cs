/*
 * Holds one extruded area solid record in an IfcDatabase and handles parsing it from attribute
 * strings, writing it back as an entity line, and copying it into other databases. It stores two
 * inherited references, a reference to the extrusion direction and a depth. Spawn and
 * SpawnDeepCopyTo first build a probe with a null database and ask the target for records with the
 * same content hash. They then reuse a matching record or add a new one at MaxIfcId() + 1.
 * SameContent and ComputeContentHash compare the entries as stored, while DeepHash and DeepEquals
 * follow references through the database and also cover the record's add-on set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public class IfcExtrudedAreaSolid : IfcSweptAreaSolid
	{
		/// <summary>
		/// Reference to the direction record; ReferencedIfcIds reports it only when it holds a
		/// non-null value.
		/// </summary>
		public readonly Entry<IfcId> ExtrudedDirection;
		/// <summary>
		/// Plain number that is never followed as a reference; it is copied unchanged and compared
		/// with exact double equality.
		/// </summary>
		public readonly Entry<double> Depth;
		public override IfcClassId ClassId() => IfcClassId.IfcExtrudedAreaSolid;

		/// <summary>
		/// Computes the content hash and calls AddToDatabase, so every path using this constructor,
		/// including parsing and AddCopyTo, adds the object to the given database.
		/// </summary>
		public IfcExtrudedAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4) 
			: this(database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4, ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4)) 
		{ 
			AddToDatabase();
		}
		/// <summary>
		/// Stores the fields without calling AddToDatabase, so Spawn can build a probe with a null
		/// database and the tapered subclass can chain here and add the object only once.
		/// </summary>
		protected IfcExtrudedAreaSolid(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, uint contentHash) 
			: base(database, id, sweptArea_1, position_2, contentHash)
		{
			ExtrudedDirection = extrudedDirection_3;
			Depth = depth_4;
		}
		/// <summary>
		/// Reuses a record with the same content when the database reports any, picking the
		/// smallest id: candidates 40 and 17 give 17. Otherwise the new object gets MaxIfcId() + 1
		/// and is added explicitly, because the protected constructor does not add it.
		/// </summary>
		public static IfcExtrudedAreaSolid Spawn(IfcDatabase db, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4)
		{
			var contentHash = ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4);
			var existing = db.ExistingIfcId(new IfcExtrudedAreaSolid(null, IfcId.Null, sweptArea_1, position_2, extrudedDirection_3, depth_4, contentHash));
			if (existing != null) {
				return (IfcExtrudedAreaSolid)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			var c = new IfcExtrudedAreaSolid(db, new IfcId(db.MaxIfcId() + 1), sweptArea_1, position_2, extrudedDirection_3, depth_4, contentHash);
			c.AddToDatabase();
			return c;
		}

		/// <summary>
		/// Reads the four attributes by position, and missing positions read as "$": with two
		/// strings, ExtrudedDirection and Depth are both parsed from "$". A failed parse logs an
		/// error, substitutes a null entry and clears the flag, yet the object is still built and
		/// added to database.
		/// </summary>
		public static (bool, IfcBase) TryExtrudedAreaSolidFromIfcString(IfcDatabase database, IfcId id, QGuid qConnectGuid, List<string> data)
		{
			string ifcString;
			bool copy = true;
			ifcString = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> sweptArea_1)) {
				copy = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				sweptArea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
			}
			ifcString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> position_2)) {
				copy = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
			}
			ifcString = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> extrudedDirection_3)) {
				copy = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				extrudedDirection_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
			}
			ifcString = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> depth_4)) {
				copy = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolid " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString);
				depth_4 = new Entry<double>(DataEntry.Null, 0d);
			}
			return (copy, new IfcExtrudedAreaSolid(database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4));
		}

		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCEXTRUDEDAREASOLID(" + ImportIO.ToIfcString(SweptArea) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(ExtrudedDirection) + "," + ImportIO.ToIfcString(Depth) + ");";

		/// <summary>
		/// Yields the inherited references first, then ExtrudedDirection only when it holds a
		/// non-null value.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds()) {
				yield return item;
			}
			if (ExtrudedDirection.Data == DataEntry.Value && !ExtrudedDirection.Value.IsNull) {
				yield return ExtrudedDirection.Value;
			}
		}

		/// <summary>
		/// Translates this id and every reference through map, keeps Depth as is, and relies on the
		/// public constructor to add the copy to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var sweptArea_1 = SweptArea.IfcIdCopy(map);
			var position_2 = Position.IfcIdCopy(map);
			var extrudedDirection_3 = ExtrudedDirection.IfcIdCopy(map);
			var depth_4 = Depth;
			var copy = new IfcExtrudedAreaSolid(other, id, sweptArea_1, position_2, extrudedDirection_3, depth_4);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Already-mapped objects are skipped, so a record reached through several references
			// is copied once.
			if (!map.ContainsKey(IfcId)) {
				// References are spawned into target first, so the hash and probe below are built
				// from target ids.
				var sweptArea_1 = SweptArea.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var position_2 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var extrudedDirection_3 = ExtrudedDirection.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var depth_4 = Depth;
				var contentHash = ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4);
				var existing = target.ExistingIfcId(new IfcExtrudedAreaSolid(null, IfcId.Null, sweptArea_1, position_2, extrudedDirection_3, depth_4, contentHash));

				// Candidates sharing the hash are confirmed with DeepEquals in ascending id order,
				// so a hash collision or different add-ons cannot cause a wrong reuse; the first
				// full match is mapped and nothing new is created.
				if (existing != null) {
					foreach (var existingIfcId in existing.OrderBy(x => x.Id)) {
						var other = (IfcExtrudedAreaSolid)target.GetObject(existingIfcId);
						if (DeepEquals(thisAddOns, other, targetAddOns, false)) {
							map.Add(IfcId, existingIfcId);
							return;
						}
					}
				}
				var copy = new IfcExtrudedAreaSolid(target, new IfcId(target.MaxIfcId() + 1), sweptArea_1, position_2, extrudedDirection_3, depth_4, contentHash);
				copy.AddToDatabase();
				// The mapping is recorded before the add-ons are spawned, so they see this
				// object's target id in map; that id is also passed to them as the hook.
				map.Add(IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var add) && add != null) {
					foreach (var addOn in add.Select(id => Database.GetObject(id)).Where(x => x != null)) {
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing, consistent with AddOnTo returning no ids.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		public override bool SameData(IIfcBase item) => SameContent(item);

		/// <summary>
		/// The class id check rejects subclasses that pass the cast: a tapered solid with the same
		/// four entries is not equal to a plain one.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item != null) {
				var c = item as IfcExtrudedAreaSolid;
				if (c != null && IfcClassId.IfcExtrudedAreaSolid == c.ClassId() &&
					SweptArea == c.SweptArea &&
					Position == c.Position &&
					ExtrudedDirection == c.ExtrudedDirection &&
					Depth == c.Depth) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// CRC32 over the four entries in this fixed order; references contribute their stored ids
		/// and are not followed.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4)
		{
			var hash = new Crc32();
			hash.Add(sweptArea_1);
			hash.Add(position_2);
			hash.Add(extrudedDirection_3);
			hash.Add(depth_4);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// References contribute the deep hash of what they point to, and the hash of this object's
		/// own add-on set comes last; a null addOns map or a missing entry gives a null set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();

			hash.AddDeepHash(Database, SweptArea, addOns);
			hash.AddDeepHash(Database, Position, addOns);
			hash.AddDeepHash(Database, ExtrudedDirection, addOns);
			hash.Add(Depth);

			var ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out var token) ? token : null;
			hash.Add(Database.DeepHashExpressSet(ownAddOns, addOns, true));

			return hash.Inverse;
		}

		/// <summary>
		/// Checks stop at the first difference, and references are compared across the two
		/// databases, so equal records under different ids can match. Depth must be exactly equal:
		/// 2.0 and 2.0000001 differ.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var other = item as IfcExtrudedAreaSolid;
			if (other == null)
				return false;
			if (IfcClassId.IfcExtrudedAreaSolid != other.ClassId())
				return false;
			if (!Database.DeepEquals(SweptArea, thisAddOns, other.Database, other.SweptArea, itemAddOns))
				return false;
			if (!Database.DeepEquals(Position, thisAddOns, other.Database, other.Position, itemAddOns))
				return false;
			if (!Database.DeepEquals(ExtrudedDirection, thisAddOns, other.Database, other.ExtrudedDirection, itemAddOns))
				return false;
			if (Depth != other.Depth)
				return false;

			var thisOwnAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisToken) ? thisToken : null;
			var otherOwnAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherToken) ? otherToken : null;
			return Database.DeepEqualsExpressSet(thisOwnAddOns, thisAddOns, other.Database, otherOwnAddOns, itemAddOns, true);
		}
	}
}
