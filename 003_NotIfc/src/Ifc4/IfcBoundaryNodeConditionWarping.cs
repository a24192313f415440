/*
 * Models a boundary node condition that adds a warping stiffness entry to the name and six
 * stiffness entries kept by IfcBoundaryNodeCondition; all eight are Entry<IfcId>. Objects come
 * from parsing a text record, from Spawn (which reuses an equal object already in the database),
 * from a shallow copy through an id map, or from a deep copy that reuses a deep-equal object in
 * the target database. Before an instance is built, the code computes a CRC32 content hash over
 * the eight entries in a fixed order, and that hash travels with every lookup probe. ToString
 * writes the entries in the same order the parser reads them. The walk, equality and deep hash
 * methods visit them in that order too.
 */
namespace NotIfc.Ifc4
{
	using System.Collections.Generic;
	using System.Linq;
	using System;

	public sealed class IfcBoundaryNodeConditionWarping : IfcBoundaryNodeCondition
	{
		/// <summary>
		/// The only attribute this class adds. ReferencedIfcIds reports it only when its Data is
		/// DataEntry.Value and its id is not null.
		/// </summary>
		public readonly Entry<IfcId> WarpingStiffness;

		public override IfcClassId ClassId()
		{
			return IfcClassId.IfcBoundaryNodeConditionWarping;
		}

		/// <summary>
		/// Public constructor: it hashes the entries and then calls AddToDatabase, so building an
		/// object with a database adds it there. The caller chooses the id.
		/// </summary>
		public IfcBoundaryNodeConditionWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7, Entry<IfcId> warpingStiffness_8)
			: this(database, id, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8, ComputeContentHash(name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8))
		{
			AddToDatabase();
		}

		/// <summary>
		/// Stores the entries and the given hash but does not call AddToDatabase. Spawn and
		/// SpawnDeepCopyTo use it for lookup probes, which have a null database and IfcId.Null.
		/// They also use it for new objects, which they add themselves once the id is fixed.
		/// </summary>
		private IfcBoundaryNodeConditionWarping(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7, Entry<IfcId> warpingStiffness_8, uint contentHash)
			: base(database, id, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, contentHash)
		{
			WarpingStiffness = warpingStiffness_8;
		}

		/// SPAWN
		public static IfcBoundaryNodeConditionWarping Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7, Entry<IfcId> warpingStiffness_8)
		{
			// The probe below carries this hash, computed from the same eight entries in the same
			// order as every stored object's hash.
			var hash = ComputeContentHash(name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8);
			// The probe is built through the private constructor, so it is not added to db. A null
			// result means no matching object was found.
			var existing = db.ExistingIfcId(new IfcBoundaryNodeConditionWarping(null, IfcId.Null, name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8, hash));
			if (existing != null)
			{
				// Several matches resolve to the lowest id, so repeated calls return the same
				// object. For example, with matches #12 and #7 the result is #7.
				return (IfcBoundaryNodeConditionWarping)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			}
			// A new id is one past the current maximum, so a maximum of 41 gives 42. The object is
			// added only after its id is fixed.
			var obj = new IfcBoundaryNodeConditionWarping(db, new IfcId(db.MaxIfcId() + 1), name_1, translationalStiffnessX_2, translationalStiffnessY_3, translationalStiffnessZ_4, rotationalStiffnessX_5, rotationalStiffnessY_6, rotationalStiffnessZ_7, warpingStiffness_8, hash);
			obj.AddToDatabase();
			return obj;
		}
		/// SPAWN

		/// PARSE
		public static (bool, IfcBase) TryBoundaryNodeConditionWarpingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
		{
			// Parsing does not stop at the first bad attribute. Each failure is reported, clears
			// the flag and leaves a null entry, so the caller always gets the flag together with a
			// fully built object.
			bool successfull = true;
			Entry<IfcId> attr_0;
			string str;
			// A record with fewer than eight fields is padded with "$". For example, data with 3
			// items reads entries 3 to 7 from that default.
			str = data.Count > 0 ? data[0] : "$";
			// Only the first attribute uses the plain parser. The other seven go through the
			// select parser, which also takes the database.
			if (!ImportIO.TryFromIfcString(str, out attr_0))
			{
				successfull = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
				attr_0 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> attr_1;
			str = data.Count > 1 ? data[1] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out attr_1))
			{
				successfull = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				attr_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> attr_2;
			str = data.Count > 2 ? data[2] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out attr_2))
			{
				successfull = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				attr_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> attr_3;
			str = data.Count > 3 ? data[3] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out attr_3))
			{
				successfull = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				attr_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> attr_4;
			str = data.Count > 4 ? data[4] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out attr_4))
			{
				successfull = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				attr_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> attr_5;
			str = data.Count > 5 ? data[5] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out attr_5))
			{
				successfull = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				attr_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> attr_6;
			str = data.Count > 6 ? data[6] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out attr_6))
			{
				successfull = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				attr_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			Entry<IfcId> attr_7;
			str = data.Count > 7 ? data[7] : "$";
			if (!ImportIO.TrySelectFromIfcString(str, database, out attr_7))
			{
				successfull = false;
				Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryNodeConditionWarping " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
				attr_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
			}
			// The public constructor is used here, so the object is added to the database under
			// the id from the record, whatever the flag says.
			return (successfull, new IfcBoundaryNodeConditionWarping(database, id, attr_0, attr_1, attr_2, attr_3, attr_4, attr_5, attr_6, attr_7));
		}
		/// PARSE

		/// EXPORT
		public override string ToString()
		{
			// Writes the id, the entity keyword and the eight entries, comma separated, in parse
			// order. When the line is read back, Name lands in field 0 and WarpingStiffness in
			// field 7.
			return ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYNODECONDITIONWARPING("
+ ImportIO.SelectToIfcString(Name, Database) + ","
+ ImportIO.SelectToIfcString(TranslationalStiffnessX, Database) + ","
+ ImportIO.SelectToIfcString(TranslationalStiffnessY, Database) + ","
+ ImportIO.SelectToIfcString(TranslationalStiffnessZ, Database) + ","
+ ImportIO.SelectToIfcString(RotationalStiffnessX, Database) + ","
+ ImportIO.SelectToIfcString(RotationalStiffnessY, Database) + ","
+ ImportIO.SelectToIfcString(RotationalStiffnessZ, Database) + ","
+ ImportIO.SelectToIfcString(WarpingStiffness, Database) + ");";
		}
		/// EXPORT

		/// WALK
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			// Base references come first, then the warping stiffness. An entry that is not a
			// value, or that holds a null id, contributes nothing.
			foreach (var item in base.ReferencedIfcIds()) yield return item;
			if (WarpingStiffness.Data == DataEntry.Value)
			{
				var id = WarpingStiffness.Value;
				if (!(id.IsNull)) yield return WarpingStiffness.Value;
			}
		}

		/// <summary>
		/// Shallow copy: every id, including this object's own, is translated through map, and the
		/// public constructor adds the result to other. This method does not change map.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var id = this.IfcId.IfcIdCopy(map);
			var attr_0 = Name.IfcIdCopy(map);
			var attr_1 = TranslationalStiffnessX.IfcIdCopy(map);
			var attr_2 = TranslationalStiffnessY.IfcIdCopy(map);
			var attr_3 = TranslationalStiffnessZ.IfcIdCopy(map);
			var attr_4 = RotationalStiffnessX.IfcIdCopy(map);
			var attr_5 = RotationalStiffnessY.IfcIdCopy(map);
			var attr_6 = RotationalStiffnessZ.IfcIdCopy(map);
			var attr_7 = WarpingStiffness.IfcIdCopy(map);
			new IfcBoundaryNodeConditionWarping(other, id, attr_0, attr_1, attr_2, attr_3, attr_4, attr_5, attr_6, attr_7);
		}

		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map
			, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			// An id already in map was copied or matched earlier, so nothing is done. This avoids
			// repeated work when several objects share a reference.
			if (!map.ContainsKey(this.IfcId))
			{
				// Referenced objects are spawned first so their target ids are known. The hash and
				// lookup below use these translated entries, not the source ones.
				var attr_0 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var attr_1 = TranslationalStiffnessX.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var attr_2 = TranslationalStiffnessY.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var attr_3 = TranslationalStiffnessZ.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var attr_4 = RotationalStiffnessX.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var attr_5 = RotationalStiffnessY.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var attr_6 = RotationalStiffnessZ.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var attr_7 = WarpingStiffness.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var hash = ComputeContentHash(attr_0, attr_1, attr_2, attr_3, attr_4, attr_5, attr_6, attr_7);
				var candidates = target.ExistingIfcId(new IfcBoundaryNodeConditionWarping(null, IfcId.Null, attr_0, attr_1, attr_2, attr_3, attr_4, attr_5, attr_6, attr_7, hash));
				if (candidates != null)
				{
					// Candidates are tried in ascending id order and the first deep-equal one
					// wins, so a match reuses the lowest equal id, as Spawn does. A hash match
					// alone is not enough to reuse an object.
					foreach (var existing in candidates.OrderBy(x => x.Id))
					{
						var existingItem = (IfcBoundaryNodeConditionWarping)target.GetObject(existing);
						if (DeepEquals(thisAddOns, existingItem, targetAddOns, false))
						{
							map.Add(this.IfcId, existing);
							return;
						}
					}
				}
				// No deep-equal object was found, so a fresh one gets the next free id in target
				// and is then added.
				var item = new IfcBoundaryNodeConditionWarping(target, new IfcId(target.MaxIfcId() + 1), attr_0, attr_1, attr_2, attr_3, attr_4, attr_5, attr_6, attr_7, hash);
				item.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so this object's new id is
				// already in map while they are processed.
				map.Add(this.IfcId, item.IfcId);
				if (thisAddOns.TryGetValue(this.IfcId, out var adds))
				{
					if(adds != null)
					{
						// Add-on ids that do not resolve in the source database are skipped. Each
						// remaining add-on is hooked to the new item's id.
						foreach (var addOn in adds.Select(id => Database.GetObject(id)).Where(x => x != null))
						{
							addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
						}
					}
				}
			}
		}

		/// <summary>
		/// Empty body: asking this type to spawn as an add-on of another object does nothing.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map
			, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// For this type, data equality is the same as content equality.
		/// </summary>
		public override bool SameData(IIfcBase item)
		{
			return SameContent(item);
		}

		/// <summary>
		/// Shallow comparison: the eight entries are compared with == as stored, without following
		/// the ids they hold. DeepEquals is the comparison that follows them.
		/// </summary>
		public override bool SameContent(IIfcBase item)
		{
			if (item == null) return false;
			if (!(item is IfcBoundaryNodeConditionWarping other)) return false;
			return Name == other.Name
				&& TranslationalStiffnessX == other.TranslationalStiffnessX
				&& TranslationalStiffnessY == other.TranslationalStiffnessY
				&& TranslationalStiffnessZ == other.TranslationalStiffnessZ
				&& RotationalStiffnessX == other.RotationalStiffnessX
				&& RotationalStiffnessY == other.RotationalStiffnessY
				&& RotationalStiffnessZ == other.RotationalStiffnessZ
				&& WarpingStiffness == other.WarpingStiffness;
		}

		/// <summary>
		/// Feeds the eight entries into CRC32 in attribute order and returns its Inverse. Order
		/// matters, so swapping the X and Y translational entries gives a different hash. The
		/// constructors, Spawn and SpawnDeepCopyTo all use this method, which keeps stored hashes
		/// and probe hashes comparable.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessX_2, Entry<IfcId> translationalStiffnessY_3, Entry<IfcId> translationalStiffnessZ_4, Entry<IfcId> rotationalStiffnessX_5, Entry<IfcId> rotationalStiffnessY_6, Entry<IfcId> rotationalStiffnessZ_7, Entry<IfcId> warpingStiffness_8)
		{
			var hash = new Obtevia.Crc32();
			hash.Add(name_1);
			hash.Add(translationalStiffnessX_2);
			hash.Add(translationalStiffnessY_3);
			hash.Add(translationalStiffnessZ_4);
			hash.Add(rotationalStiffnessX_5);
			hash.Add(rotationalStiffnessY_6);
			hash.Add(rotationalStiffnessZ_7);
			hash.Add(warpingStiffness_8);
			return hash.Inverse;
		}

		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Folds in a deep hash of each referenced entry from this database. It then adds the hash
		/// of the add-on list recorded for this id, using null when addOns is null or has no entry
		/// for it.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			var hash = new Obtevia.Crc32();
			hash.AddDeepHash(Database, Name, addOns);
			hash.AddDeepHash(Database, TranslationalStiffnessX, addOns);
			hash.AddDeepHash(Database, TranslationalStiffnessY, addOns);
			hash.AddDeepHash(Database, TranslationalStiffnessZ, addOns);
			hash.AddDeepHash(Database, RotationalStiffnessX, addOns);
			hash.AddDeepHash(Database, RotationalStiffnessY, addOns);
			hash.AddDeepHash(Database, RotationalStiffnessZ, addOns);
			hash.AddDeepHash(Database, WarpingStiffness, addOns);
			var candidates = (addOns != null && addOns.TryGetValue(this.IfcId, out var h)) ? h : null;
			hash.Add(Database.DeepHashExpressSet(candidates, addOns, true));
			return hash.Inverse;
		}

		/// <summary>
		/// Compares the entries pairwise across the two databases and stops at the first
		/// difference. It then compares the add-on lists of both objects, passing null for a
		/// missing dictionary or entry.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcBoundaryNodeConditionWarping other)) return false;
			if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
			if (!Database.DeepEquals(TranslationalStiffnessX, thisAddOns, other.Database, other.TranslationalStiffnessX, itemAddOns)) return false;
			if (!Database.DeepEquals(TranslationalStiffnessY, thisAddOns, other.Database, other.TranslationalStiffnessY, itemAddOns)) return false;
			if (!Database.DeepEquals(TranslationalStiffnessZ, thisAddOns, other.Database, other.TranslationalStiffnessZ, itemAddOns)) return false;
			if (!Database.DeepEquals(RotationalStiffnessX, thisAddOns, other.Database, other.RotationalStiffnessX, itemAddOns)) return false;
			if (!Database.DeepEquals(RotationalStiffnessY, thisAddOns, other.Database, other.RotationalStiffnessY, itemAddOns)) return false;
			if (!Database.DeepEquals(RotationalStiffnessZ, thisAddOns, other.Database, other.RotationalStiffnessZ, itemAddOns)) return false;
			if (!Database.DeepEquals(WarpingStiffness, thisAddOns, other.Database, other.WarpingStiffness, itemAddOns)) return false;
			var sc = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var sad)) ? sad : null;
			var oc = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var oad)) ? oad : null;
			return Database.DeepEqualsExpressSet(sc, thisAddOns, other.Database, oc, itemAddOns, true);
		}
	}
}
