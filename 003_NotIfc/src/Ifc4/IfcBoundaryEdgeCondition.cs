/*
 * Models a boundary edge condition with a name entry and six stiffness entries, each an
 * Entry<IfcId>, stored in an IfcDatabase. Instances come from the public constructor, from Spawn,
 * from TryBoundaryEdgeConditionFromIfcString when a file is read, and from the copy methods that
 * move objects between databases. A CRC content hash over the seven entries, always fed in the
 * same order, narrows the search for an equal object before a new one is created. Spawn and
 * SpawnDeepCopyTo reuse an equal object when they find one; otherwise they add a new one under the
 * target's largest id plus one.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
	public sealed class IfcBoundaryEdgeCondition : IfcBoundaryCondition
	{
		/// <summary>
		/// Each of the six entries carries a Data state and an IfcId Value; ReferencedIfcIds treats
		/// an entry as a reference only when Data is DataEntry.Value and the id is not null.
		/// </summary>
		public readonly Entry<IfcId> TranslationalStiffnessByLengthX;
		public readonly Entry<IfcId> TranslationalStiffnessByLengthY;
		public readonly Entry<IfcId> TranslationalStiffnessByLengthZ;
		public readonly Entry<IfcId> RotationalStiffnessByLengthX;
		public readonly Entry<IfcId> RotationalStiffnessByLengthY;
		public readonly Entry<IfcId> RotationalStiffnessByLengthZ;

		/// <summary>
		/// Tags the instance with its own class id, so callers can tell the type apart without a
		/// type test.
		/// </summary>
		public override IfcClassId ClassId() { return IfcClassId.IfcBoundaryEdgeCondition; }

		/// <summary>
		/// Every object built through this constructor registers itself in the given database.
		/// AddCopyTo and the parser both depend on that, since neither calls AddToDatabase itself.
		/// </summary>
		public IfcBoundaryEdgeCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByLengthX_2, Entry<IfcId> translationalStiffnessByLengthY_3, Entry<IfcId> translationalStiffnessByLengthZ_4, Entry<IfcId> rotationalStiffnessByLengthX_5, Entry<IfcId> rotationalStiffnessByLengthY_6, Entry<IfcId> rotationalStiffnessByLengthZ_7)
			: this(database, id, name_1, translationalStiffnessByLengthX_2, translationalStiffnessByLengthY_3, translationalStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7, 
				ComputeContentHash(name_1, translationalStiffnessByLengthX_2, translationalStiffnessByLengthY_3, translationalStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7))
		{
			// Runs after the private constructor has set every field, so the object is complete
			// when the database receives it.
			AddToDatabase();
		}

		/// <summary>
		/// Takes a precomputed hash and does not register the object. Spawn and SpawnDeepCopyTo use
		/// it for throwaway probe objects with a null database and IfcId.Null, and for new objects
		/// they add themselves.
		/// </summary>
		private IfcBoundaryEdgeCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByLengthX_2, Entry<IfcId> translationalStiffnessByLengthY_3, Entry<IfcId> translationalStiffnessByLengthZ_4, Entry<IfcId> rotationalStiffnessByLengthX_5, Entry<IfcId> rotationalStiffnessByLengthY_6, Entry<IfcId> rotationalStiffnessByLengthZ_7, uint contentHash)
			: base(database, id, name_1, contentHash)
		{
			TranslationalStiffnessByLengthX = translationalStiffnessByLengthX_2;
			TranslationalStiffnessByLengthY = translationalStiffnessByLengthY_3;
			TranslationalStiffnessByLengthZ = translationalStiffnessByLengthZ_4;
			RotationalStiffnessByLengthX = rotationalStiffnessByLengthX_5;
			RotationalStiffnessByLengthY = rotationalStiffnessByLengthY_6;
			RotationalStiffnessByLengthZ = rotationalStiffnessByLengthZ_7;
		}

		public static IfcBoundaryEdgeCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByLengthX_2, Entry<IfcId> translationalStiffnessByLengthY_3, Entry<IfcId> translationalStiffnessByLengthZ_4, Entry<IfcId> rotationalStiffnessByLengthX_5, Entry<IfcId> rotationalStiffnessByLengthY_6, Entry<IfcId> rotationalStiffnessByLengthZ_7)
		{
			// The probe object uses this id only to ask the database for content matches; it is
			// never stored.
			IfcId id = IfcId.Null;
			uint contentId = ComputeContentHash(name_1, translationalStiffnessByLengthX_2, translationalStiffnessByLengthY_3, translationalStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7);
			IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcBoundaryEdgeCondition(null, id, name_1, translationalStiffnessByLengthX_2, translationalStiffnessByLengthY_3, translationalStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7, contentId));
			// When matches exist, the one with the smallest numeric id is returned. For example,
			// matches 17 and 9 return object 9, so repeated Spawn calls with equal content return
			// the same object.
			if (existing != null) return (IfcBoundaryEdgeCondition)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
			// No match: the new id is one above the database's current largest id, e.g. largest 41
			// gives 42.
			IfcBoundaryEdgeCondition this_object = new IfcBoundaryEdgeCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, translationalStiffnessByLengthX_2, translationalStiffnessByLengthY_3, translationalStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7, contentId);
			// The private constructor skips registration, so it has to happen here before the
			// object is returned.
			this_object.AddToDatabase();
			return this_object;
		}

		/// <summary>
		/// Reads up to seven positional arguments from data; any entries past the seventh are
		/// ignored.
		/// </summary>
		public static (bool, IfcBase) TryBoundaryEdgeConditionFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
		{
			bool valid = true;
			// When data has fewer items than this position, "$", the STEP token for an unset
			// value, is parsed instead. A short argument list therefore fills the missing trailing
			// entries the same way as explicit "$".
			string argument = (0 < data.Count) ? data[0] : "$";
			// A parse failure does not stop the import: valid becomes false, an error naming the
			// object id and the bad text is reported, and the entry falls back to DataEntry.Null
			// with IfcId.Null. The remaining arguments are still read.
			if (!ImportIO.TryFromIfcString(argument, out Entry<IfcId> name_1)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + argument); name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			argument = (1 < data.Count) ? data[1] : "$";
			// The stiffness arguments go through TrySelectFromIfcString, which also receives the
			// database, whereas Name above uses TryFromIfcString without it.
			if (!ImportIO.TrySelectFromIfcString(argument, database, out Entry<IfcId> translationalStiffnessByLengthX_2)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + argument); translationalStiffnessByLengthX_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			argument = (2 < data.Count) ? data[2] : "$";
			if (!ImportIO.TrySelectFromIfcString(argument, database, out Entry<IfcId> translationalStiffnessByLengthY_3)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + argument); translationalStiffnessByLengthY_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			argument = (3 < data.Count) ? data[3] : "$";
			if (!ImportIO.TrySelectFromIfcString(argument, database, out Entry<IfcId> translationalStiffnessByLengthZ_4)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + argument); translationalStiffnessByLengthZ_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			argument = (4 < data.Count) ? data[4] : "$";
			if (!ImportIO.TrySelectFromIfcString(argument, database, out Entry<IfcId> rotationalStiffnessByLengthX_5)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + argument); rotationalStiffnessByLengthX_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			argument = (5 < data.Count) ? data[5] : "$";
			if (!ImportIO.TrySelectFromIfcString(argument, database, out Entry<IfcId> rotationalStiffnessByLengthY_6)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + argument); rotationalStiffnessByLengthY_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			argument = (6 < data.Count) ? data[6] : "$";
			if (!ImportIO.TrySelectFromIfcString(argument, database, out Entry<IfcId> rotationalStiffnessByLengthZ_7)) { valid = false; Messages.Handle(Messages.Type.Error, "IfcBoundaryEdgeCondition " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + argument); rotationalStiffnessByLengthZ_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
			// The object is built and, through the public constructor, added to the database even
			// when valid is false. The flag only tells the caller that one or more entries were
			// replaced by null fallbacks.
			return (valid, new IfcBoundaryEdgeCondition(database, id, name_1, translationalStiffnessByLengthX_2, translationalStiffnessByLengthY_3, translationalStiffnessByLengthZ_4, rotationalStiffnessByLengthX_5, rotationalStiffnessByLengthY_6, rotationalStiffnessByLengthZ_7));
		}

		/// <summary>
		/// Writes one STEP instance line with the seven entries in the same order as the parser's
		/// argument positions, each rendered against this object's database.
		/// </summary>
		public override string ToString() 
			=> ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYEDGECONDITION("
				+ ImportIO.SelectToIfcString(Name, Database) + ","
				+ ImportIO.SelectToIfcString(TranslationalStiffnessByLengthX, Database) + ","
				+ ImportIO.SelectToIfcString(TranslationalStiffnessByLengthY, Database) + ","
				+ ImportIO.SelectToIfcString(TranslationalStiffnessByLengthZ, Database) + ","
				+ ImportIO.SelectToIfcString(RotationalStiffnessByLengthX, Database) + ","
				+ ImportIO.SelectToIfcString(RotationalStiffnessByLengthY, Database) + ","
				+ ImportIO.SelectToIfcString(RotationalStiffnessByLengthZ, Database) + ");";

		/// <summary>
		/// Lazily yields the base class's ids first, then each stiffness entry that holds a real
		/// id, in field order. Entries in another Data state, or holding IfcId.Null, add nothing.
		/// </summary>
		public override IEnumerable<IfcId> ReferencedIfcIds()
		{
			foreach (var item in base.ReferencedIfcIds()) yield return item;
				if (TranslationalStiffnessByLengthX.Data == DataEntry.Value && !TranslationalStiffnessByLengthX.Value.IsNull) yield return TranslationalStiffnessByLengthX.Value;
				if (TranslationalStiffnessByLengthY.Data == DataEntry.Value && !TranslationalStiffnessByLengthY.Value.IsNull) yield return TranslationalStiffnessByLengthY.Value;
				if (TranslationalStiffnessByLengthZ.Data == DataEntry.Value && !TranslationalStiffnessByLengthZ.Value.IsNull) yield return TranslationalStiffnessByLengthZ.Value;
				if (RotationalStiffnessByLengthX.Data == DataEntry.Value && !RotationalStiffnessByLengthX.Value.IsNull) yield return RotationalStiffnessByLengthX.Value;
				if (RotationalStiffnessByLengthY.Data == DataEntry.Value && !RotationalStiffnessByLengthY.Value.IsNull) yield return RotationalStiffnessByLengthY.Value;
				if (RotationalStiffnessByLengthZ.Data == DataEntry.Value && !RotationalStiffnessByLengthZ.Value.IsNull) yield return RotationalStiffnessByLengthZ.Value;
		}

		/// <summary>
		/// Each entry and this object's own id are translated through map. The copy is created with
		/// the public constructor, which registers it in other, so it lands under the mapped id
		/// rather than a fresh one.
		/// </summary>
		public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
		{
			var thisId = IfcId.IfcIdCopy(map);
			var nameCopy_1 = Name.IfcIdCopy(map);
			var translationalStiffnessByLengthXCopy_2 = TranslationalStiffnessByLengthX.IfcIdCopy(map);
			var translationalStiffnessByLengthYCopy_3 = TranslationalStiffnessByLengthY.IfcIdCopy(map);
			var translationalStiffnessByLengthZCopy_4 = TranslationalStiffnessByLengthZ.IfcIdCopy(map);
			var rotationalStiffnessByLengthXCopy_5 = RotationalStiffnessByLengthX.IfcIdCopy(map);
			var rotationalStiffnessByLengthYCopy_6 = RotationalStiffnessByLengthY.IfcIdCopy(map);
			var rotationalStiffnessByLengthZCopy_7 = RotationalStiffnessByLengthZ.IfcIdCopy(map);
			IfcBoundaryEdgeCondition copy = new (other, thisId, nameCopy_1, translationalStiffnessByLengthXCopy_2, translationalStiffnessByLengthYCopy_3, translationalStiffnessByLengthZCopy_4, rotationalStiffnessByLengthXCopy_5, rotationalStiffnessByLengthYCopy_6, rotationalStiffnessByLengthZCopy_7);
		}

		/// <summary>
		/// Does nothing when this id is already in map, so an object reached twice during one deep
		/// copy is copied only once.
		/// </summary>
		public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
		{
			if (!map.ContainsKey(IfcId))
			{
				// Referenced objects are spawned first so their target ids are known; the content
				// hash and the equality search below need those target-side entries.
				var nameSpawn = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var translationalStiffnessByLengthXSpawn = TranslationalStiffnessByLengthX.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var translationalStiffnessByLengthYSpawn = TranslationalStiffnessByLengthY.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var translationalStiffnessByLengthZSpawn = TranslationalStiffnessByLengthZ.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var rotationalStiffnessByLengthXSpawn = RotationalStiffnessByLengthX.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var rotationalStiffnessByLengthYSpawn = RotationalStiffnessByLengthY.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				var rotationalStiffnessByLengthZSpawn = RotationalStiffnessByLengthZ.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
				uint contentId = ComputeContentHash(nameSpawn, translationalStiffnessByLengthXSpawn, translationalStiffnessByLengthYSpawn, translationalStiffnessByLengthZSpawn, rotationalStiffnessByLengthXSpawn, rotationalStiffnessByLengthYSpawn, rotationalStiffnessByLengthZSpawn);
				// Probes the target for objects whose content hash and entries match the spawned
				// entries.
				IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcBoundaryEdgeCondition(null, IfcId.Null, nameSpawn, translationalStiffnessByLengthXSpawn, translationalStiffnessByLengthYSpawn, translationalStiffnessByLengthZSpawn, rotationalStiffnessByLengthXSpawn, rotationalStiffnessByLengthYSpawn, rotationalStiffnessByLengthZSpawn, contentId));
				if (existing != null)
				{
					// Candidates are tried in ascending id order, and the first one that is also
					// deep-equal, including add-ons, is reused. For example, candidates 5 and 12
					// where only 12 has matching add-ons maps this object to 12.
					foreach (var itemId in existing.OrderBy(x => x.Id))
					{
						IfcBoundaryEdgeCondition item = (IfcBoundaryEdgeCondition)target.GetObject(itemId);
						// Compares this object, using the source-side add-on map, with the
						// candidate, using the target-side map. The candidate's own add-ons are
						// compared, so a reused match needs no add-on copying.
						if (DeepEquals(thisAddOns, item, targetAddOns, false))
						{
							// Reuse path: the mapping is recorded and the method returns without
							// creating anything or spawning add-ons.
							map.Add(IfcId, itemId);
							return;
						}
					}
				}
				// No reusable candidate, so a new object is created at the target's largest id
				// plus one and registered explicitly.
				IfcBoundaryEdgeCondition spawn = new IfcBoundaryEdgeCondition(target, new IfcId(target.MaxIfcId() + 1), nameSpawn, translationalStiffnessByLengthXSpawn, translationalStiffnessByLengthYSpawn, translationalStiffnessByLengthZSpawn, rotationalStiffnessByLengthXSpawn, rotationalStiffnessByLengthYSpawn, rotationalStiffnessByLengthZSpawn, contentId);
				spawn.AddToDatabase();
				// The mapping is recorded before add-ons are spawned, so any map lookup of this id
				// during that step already finds the new copy.
				map.Add(IfcId, spawn.IfcId);
				// Add-ons are the ids listed under this object in thisAddOns. A missing key or a
				// null list means there is nothing to attach.
				if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOns) && addOns != null)
				{
					// Each add-on id is resolved in the source database; ids that resolve to null
					// are skipped, and the rest are spawned into target hooked onto the new copy's
					// id.
					foreach (var add in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
					{
						add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, spawn.IfcId);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing: this type never acts as an add-on, which matches AddOnTo below returning
		/// an empty sequence.
		/// </summary>
		public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
		{
		}

		/// <summary>
		/// Data equality and content equality are the same test for this type: all seven entries
		/// compared with ==, Name included. An object of another type is never equal.
		/// </summary>
		public override bool SameData(IIfcBase item) => SameContent(item);
		public override bool SameContent(IIfcBase item) => item is IfcBoundaryEdgeCondition alt && Name == alt.Name && TranslationalStiffnessByLengthX == alt.TranslationalStiffnessByLengthX && TranslationalStiffnessByLengthY == alt.TranslationalStiffnessByLengthY && TranslationalStiffnessByLengthZ == alt.TranslationalStiffnessByLengthZ && RotationalStiffnessByLengthX == alt.RotationalStiffnessByLengthX && RotationalStiffnessByLengthY == alt.RotationalStiffnessByLengthY && RotationalStiffnessByLengthZ == alt.RotationalStiffnessByLengthZ;
		/// <summary>
		/// The CRC is fed the seven entries in constructor order, so two objects with equal entries
		/// get equal hashes. Every caller must pass the entries in this same order.
		/// </summary>
		private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByLengthX_2, Entry<IfcId> translationalStiffnessByLengthY_3, Entry<IfcId> translationalStiffnessByLengthZ_4, Entry<IfcId> rotationalStiffnessByLengthX_5, Entry<IfcId> rotationalStiffnessByLengthY_6, Entry<IfcId> rotationalStiffnessByLengthZ_7) { var crc = new Crc32(); ImportIO.Add(crc, name_1); ImportIO.Add(crc, translationalStiffnessByLengthX_2); ImportIO.Add(crc, translationalStiffnessByLengthY_3); ImportIO.Add(crc, translationalStiffnessByLengthZ_4); ImportIO.Add(crc, rotationalStiffnessByLengthX_5); ImportIO.Add(crc, rotationalStiffnessByLengthY_6); ImportIO.Add(crc, rotationalStiffnessByLengthZ_7); return crc.Inverse; }
		
		/// <summary>
		/// This object attaches to no other object, so it lists no hook targets.
		/// </summary>
		public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

		/// <summary>
		/// Unlike the content hash, each entry is hashed through the database, so referenced
		/// objects are hashed by their content rather than by their raw ids.
		/// </summary>
		public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
		{
			Crc32 contentHash = new Crc32();
			ImportDeepComparison.AddDeepHash(contentHash, Database, Name, addOns);
			ImportDeepComparison.AddDeepHash(contentHash, Database, TranslationalStiffnessByLengthX, addOns);
			ImportDeepComparison.AddDeepHash(contentHash, Database, TranslationalStiffnessByLengthY, addOns);
			ImportDeepComparison.AddDeepHash(contentHash, Database, TranslationalStiffnessByLengthZ, addOns);
			ImportDeepComparison.AddDeepHash(contentHash, Database, RotationalStiffnessByLengthX, addOns);
			ImportDeepComparison.AddDeepHash(contentHash, Database, RotationalStiffnessByLengthY, addOns);
			ImportDeepComparison.AddDeepHash(contentHash, Database, RotationalStiffnessByLengthZ, addOns);
			// The hash also covers this object's add-ons from the addOns map. A null map or a
			// missing key hashes as a null list.
			List<IfcId> addOnsList = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnsValue) ? addOnsValue : null;
			// The add-on set is hashed in a single call after the entries; callAsAddOn does not
			// affect the result here.
			contentHash.Add(Database.DeepHashExpressSet(addOnsList, addOns, true));
			return contentHash.Inverse;
		}
		/// <summary>
		/// Checks the type, then each entry in field order across the two objects' own databases,
		/// returning false at the first mismatch; only then are the add-on lists compared.
		/// </summary>
		public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
		{
			if (item == null) return false;
			if (!(item is IfcBoundaryEdgeCondition alt)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, alt.Database, alt.Name, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessByLengthX, thisAddOns, alt.Database, alt.TranslationalStiffnessByLengthX, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessByLengthY, thisAddOns, alt.Database, alt.TranslationalStiffnessByLengthY, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessByLengthZ, thisAddOns, alt.Database, alt.TranslationalStiffnessByLengthZ, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RotationalStiffnessByLengthX, thisAddOns, alt.Database, alt.RotationalStiffnessByLengthX, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RotationalStiffnessByLengthY, thisAddOns, alt.Database, alt.RotationalStiffnessByLengthY, itemAddOns)) return false;
			if (!ImportDeepComparison.DeepEquals(Database, RotationalStiffnessByLengthZ, thisAddOns, alt.Database, alt.RotationalStiffnessByLengthZ, itemAddOns)) return false;
			// Each side's add-on list is looked up in its own map under its own id. Ids can differ
			// between databases, so the two keys need not be equal.
			List<IfcId> tempAddOnList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tempAddOns) ? tempAddOns : null;
			List<IfcId> otherAddOnList = itemAddOns != null && itemAddOns.TryGetValue(alt.IfcId, out List<IfcId> otherAddOns) ? otherAddOns : null;
			return Database.DeepEqualsExpressSet(tempAddOnList, thisAddOns, alt.Database, otherAddOnList, itemAddOns, true);
		}
	}
}
