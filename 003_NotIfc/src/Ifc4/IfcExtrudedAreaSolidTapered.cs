/*
 * Holds a tapered extruded area solid: everything the plain extruded solid stores, plus a fifth
 * entry referencing the end profile. The class is sealed and overrides the parsing, output,
 * hashing, comparison and copying members of its base, so that EndSweptArea takes part in each of
 * them. As in the base, Spawn and SpawnDeepCopyTo query the database with an unregistered probe
 * carrying the content hash. They reuse a match or else add a new object at MaxIfcId() + 1. Deep
 * hashing and deep equality follow references and include the record's add-on set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
	public sealed class IfcExtrudedAreaSolidTapered : IfcExtrudedAreaSolid
	{
		/// <summary>
		/// Reference to the end profile record; it is reported, remapped, spawned and deep-compared
		/// like the other references.
		/// </summary>
		public readonly Entry<IfcId> EndSweptArea;
		public override IfcClassId ClassId() => IfcClassId.IfcExtrudedAreaSolidTapered;

		/// <summary>
		/// Hashes all five entries with this class's own ComputeContentHash and then calls
		/// AddToDatabase once for the finished object.
		/// </summary>
		public IfcExtrudedAreaSolidTapered(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, Entry<IfcId> endSweptArea_5) 
			: this(database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5, ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5)) 
		{
			AddToDatabase();
		}
		/// <summary>
		/// Chains to the base's protected constructor, which does not add the object, so probes
		/// stay out of the database and Spawn decides when to add.
		/// </summary>
		private IfcExtrudedAreaSolidTapered(IfcDatabase database, IfcId id, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, Entry<IfcId> endSweptArea_5, uint contentHash) 
			: base(database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4, contentHash)
		{
			EndSweptArea = endSweptArea_5;
		}

		/// <summary>
		/// Same lookup as the base Spawn, but the hash and probe cover five entries; when several
		/// records match, the smallest id is returned.
		/// </summary>
		public static IfcExtrudedAreaSolidTapered Spawn(IfcDatabase db, Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, Entry<IfcId> endSweptArea_5)
		{
			var contentHash = ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5);
			var existing = db.ExistingIfcId(new IfcExtrudedAreaSolidTapered(null, IfcId.Null, sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5, contentHash));
			if (existing != null) {
				return (IfcExtrudedAreaSolidTapered)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			var c = new IfcExtrudedAreaSolidTapered(db, new IfcId(db.MaxIfcId() + 1), sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5, contentHash);
			c.AddToDatabase();
			return c;
		}

		/// <summary>
		/// Parses five attributes by position, and a missing one reads as "$": with four strings,
		/// EndSweptArea is parsed from "$". A failure logs an error, sets the flag to false and
		/// substitutes a null entry; Depth gets null data with 0. The object is still created and
		/// added.
		/// </summary>
		public static (bool, IfcBase) TryExtrudedAreaSolidTaperedFromIfcString(IfcDatabase database, IfcId id, QGuid qConnectGuid, List<string> data)
		{
			string ifcString;
			bool copy = true;
			ifcString = 0 < data.Count ? data[0] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> sweptArea_1)) {
				copy = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				sweptArea_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
			}
			ifcString = 1 < data.Count ? data[1] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> position_2)) {
				copy = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				position_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
			}
			ifcString = 2 < data.Count ? data[2] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> extrudedDirection_3)) {
				copy = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				extrudedDirection_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
			}
			ifcString = 3 < data.Count ? data[3] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<double> depth_4)) {
				copy = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + ifcString);
				depth_4 = new Entry<double>(DataEntry.Null, 0d);
			}
			ifcString = 4 < data.Count ? data[4] : "$";
			if (!ImportIO.TryFromIfcString(ifcString, out Entry<IfcId> endSweptArea_5)) {
				copy = false;
				Messages.Handle(Messages.Type.Error, "IfcExtrudedAreaSolidTapered " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcString);
				endSweptArea_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); 
			}
			return (copy, new IfcExtrudedAreaSolidTapered(database, id, sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5));
		}

		/// <summary>
		/// Writes the attributes in the order the parser reads them, with EndSweptArea last.
		/// </summary>
		public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCEXTRUDEDAREASOLIDTAPERED(" + ImportIO.ToIfcString(SweptArea) + "," + ImportIO.ToIfcString(Position) + "," + ImportIO.ToIfcString(ExtrudedDirection) + "," + ImportIO.ToIfcString(Depth) + "," + ImportIO.ToIfcString(EndSweptArea) + ");";

		/// <summary>
		/// The base enumeration already covers the inherited references and ExtrudedDirection; only
		/// a non-null EndSweptArea is added here.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds()) {
				yield return item;
			}
			if (EndSweptArea.Data == DataEntry.Value && !EndSweptArea.Value.IsNull) {
				yield return EndSweptArea.Value;
			}
		}

		/// <summary>
		/// Remaps every reference, EndSweptArea included, through map; the public constructor adds
		/// the copy to other.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = IfcId.IfcIdCopy(map);
			var sweptArea_1 = SweptArea.IfcIdCopy(map);
			var position_2 = Position.IfcIdCopy(map);
			var extrudedDirection_3 = ExtrudedDirection.IfcIdCopy(map);
			var depth_4 = Depth;
			var endSweptArea_5 = EndSweptArea.IfcIdCopy(map);
			var copy = new IfcExtrudedAreaSolidTapered(other, id, sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// Skips objects already in map, so shared references are spawned once per copy run.
			if (!map.ContainsKey(IfcId)) {
				var sweptArea_1 = SweptArea.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var position_2 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var extrudedDirection_3 = ExtrudedDirection.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var depth_4 = Depth;
				// EndSweptArea is spawned before hashing, like the other references, so the probe
				// carries target ids.
				var endSweptArea_5 = EndSweptArea.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var contentHash = ComputeContentHash(sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5);
				var existing = target.ExistingIfcId(new IfcExtrudedAreaSolidTapered(null, IfcId.Null, sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5, contentHash));

				// Hash matches are confirmed with DeepEquals in ascending id order; the first
				// confirmed one is recorded in map and reused.
				if (existing != null) {
					foreach (var existingIfcId in existing.OrderBy(x => x.Id)) {
						var other = (IfcExtrudedAreaSolidTapered)target.GetObject(existingIfcId);
						if (DeepEquals(thisAddOns, other, targetAddOns, false)) {
							map.Add(IfcId, existingIfcId);
							return;
						}
					}
				}
				// With no confirmed match, a new record takes MaxIfcId() + 1 in target and must be
				// added explicitly, since the private constructor does not add it.
				var copy = new IfcExtrudedAreaSolidTapered(target, new IfcId(target.MaxIfcId() + 1), sweptArea_1, position_2, extrudedDirection_3, depth_4, endSweptArea_5, contentHash);
				copy.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so they can resolve this
				// object's new id, which they also receive as the hook.
				map.Add(IfcId, copy.IfcId);
				if (thisAddOns.TryGetValue(IfcId, out var add) && add != null) {
					foreach (var addOn in add.Select(id => Database.GetObject(id)).Where(x => x != null)) {
						addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Empty, consistent with AddOnTo returning no ids.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}
		public override bool SameData(IIfcBase item) => SameContent(item);

		public override bool SameContent(IIfcBase item)
		{
			if (item != null) {
				var c = item as IfcExtrudedAreaSolidTapered;
				// No class id check is needed because the class is sealed: a successful cast means
				// the exact type, and a plain extruded solid fails the cast.
				if (c != null &&
					SweptArea == c.SweptArea &&
					Position == c.Position &&
					ExtrudedDirection == c.ExtrudedDirection &&
					Depth == c.Depth &&
					EndSweptArea == c.EndSweptArea) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// A separate five-entry hash, since the base's version is private. EndSweptArea is folded
		/// in last, so reordering these calls would change every content hash this class computes.
		/// </summary>
		static uint ComputeContentHash(Entry<IfcId> sweptArea_1, Entry<IfcId> position_2, Entry<IfcId> extrudedDirection_3, Entry<double> depth_4, Entry<IfcId> endSweptArea_5)
		{
			var hash = new Crc32();
			hash.Add(sweptArea_1);
			hash.Add(position_2);
			hash.Add(extrudedDirection_3);
			hash.Add(depth_4);
			hash.Add(endSweptArea_5);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// References, EndSweptArea included, contribute the deep hash of their targets and Depth
		/// its raw value. The hash of the own add-on set comes last, and a missing addOns map or
		/// entry gives a null set.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Crc32();

			hash.AddDeepHash(Database, SweptArea, addOns);
			hash.AddDeepHash(Database, Position, addOns);
			hash.AddDeepHash(Database, ExtrudedDirection, addOns);
			hash.Add(Depth);
			hash.AddDeepHash(Database, EndSweptArea, addOns);

			var ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out var token) ? token : null;
			hash.Add(Database.DeepHashExpressSet(ownAddOns, addOns, true));

			return hash.Inverse;
		}

		/// <summary>
		/// Stops at the first difference. EndSweptArea is compared deeply after Depth, which must
		/// match exactly. Finally each object's add-on set, looked up by its own id in its own map,
		/// is compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null)
				return false;
			var other = item as IfcExtrudedAreaSolidTapered;
			if (other == null)
				return false;
			if (!Database.DeepEquals(SweptArea, thisAddOns, other.Database, other.SweptArea, itemAddOns))
				return false;
			if (!Database.DeepEquals(Position, thisAddOns, other.Database, other.Position, itemAddOns))
				return false;
			if (!Database.DeepEquals(ExtrudedDirection, thisAddOns, other.Database, other.ExtrudedDirection, itemAddOns))
				return false;
			if (Depth != other.Depth)
				return false;
			if (!Database.DeepEquals(EndSweptArea, thisAddOns, other.Database, other.EndSweptArea, itemAddOns))
				return false;

			var thisOwnAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisToken) ? thisToken : null;
			var otherOwnAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherToken) ? otherToken : null;
			return Database.DeepEqualsExpressSet(thisOwnAddOns, thisAddOns, other.Database, otherOwnAddOns, itemAddOns, true);
		}
	}
}
