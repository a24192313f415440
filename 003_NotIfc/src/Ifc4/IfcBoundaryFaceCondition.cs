/*
 * Models a named boundary condition with three area-stiffness references and moves it between
 * record text, an in-memory database and other databases. The public constructor, used by the
 * parser and AddCopyTo, registers the object at once. Spawn instead looks up an object with the
 * same content hash and reuses the lowest-numbered match. A CRC over the four entries is computed
 * once and handed to the base class, and SpawnDeepCopyTo recomputes it on remapped entries so that
 * target lookups compare like with like. DeepHash and DeepEquals extend comparison to referenced
 * objects and attached add-ons.
 */
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4;

public sealed class IfcBoundaryFaceCondition : IfcBoundaryCondition
{
	/// <summary>
	/// The entries are read-only, so the content hash taken at construction stays consistent with
	/// them; each stiffness holds an id or a non-value state given by its Data flag.
	/// </summary>
	public readonly Entry<IfcId> TranslationalStiffnessByAreaX;
	public readonly Entry<IfcId> TranslationalStiffnessByAreaY;
	public readonly Entry<IfcId> TranslationalStiffnessByAreaZ;

	public override IfcClassId ClassId()
	{
		return IfcClassId.IfcBoundaryFaceCondition;
	}
	/// <summary>
	/// Registers the object immediately, so the caller must supply an unused id; the hash is
	/// computed from the same four entries the private constructor then stores.
	/// </summary>
	public IfcBoundaryFaceCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, 
		Entry<IfcId> translationalStiffnessByAreaX_2, Entry<IfcId> translationalStiffnessByAreaY_3, Entry<IfcId> translationalStiffnessByAreaZ_4) : this(
		database, id, name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4, 
		ComputeContentHash(name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4))
	{
		AddToDatabase();
	}
	/// <summary>
	/// Stores fields without registering, which lets Spawn build a probe with a null database and
	/// null id purely for the duplicate lookup.
	/// </summary>
	private IfcBoundaryFaceCondition(IfcDatabase database, IfcId id, Entry<IfcId> name_1, 
		Entry<IfcId> translationalStiffnessByAreaX_2, Entry<IfcId> translationalStiffnessByAreaY_3, Entry<IfcId> translationalStiffnessByAreaZ_4, uint contentHash) : base(
		database, id, name_1, contentHash)
	{
		TranslationalStiffnessByAreaX = translationalStiffnessByAreaX_2;
		TranslationalStiffnessByAreaY = translationalStiffnessByAreaY_3;
		TranslationalStiffnessByAreaZ = translationalStiffnessByAreaZ_4;
	}
	public static IfcBoundaryFaceCondition Spawn(IfcDatabase db, Entry<IfcId> name_1, 
		Entry<IfcId> translationalStiffnessByAreaX_2, Entry<IfcId> translationalStiffnessByAreaY_3, Entry<IfcId> translationalStiffnessByAreaZ_4)
	{
		uint contentHash = ComputeContentHash(name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4);
		// The probe only carries entries and hash; a non-null result is treated as the ids of
		// objects with matching content.
		IEnumerable<IfcId> existing = db.ExistingIfcId(new IfcBoundaryFaceCondition(null, IfcId.Null, name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4, contentHash));
		if (existing != null)
		{
			// Picks the smallest numeric id, e.g. candidates 12 and 7 give object 7, so repeated
			// Spawn calls with equal entries return the same object.
			return (IfcBoundaryFaceCondition)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
		}
		// With no match, the new id is one past the current maximum, e.g. 41 when the highest is
		// 40, and registration follows construction.
		IfcBoundaryFaceCondition createdObj = new IfcBoundaryFaceCondition(db, new IfcId(db.MaxIfcId() + 1), name_1, 
			translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4, contentHash);
		createdObj.AddToDatabase();
		return createdObj;
	}
	/// <summary>
	/// Reads positional arguments: data[0] is the name and data[1] to data[3] are X, Y and Z; a
	/// missing position is read as "$". Each failed parse logs an error naming the record id,
	/// substitutes a null entry and clears the valid flag, but parsing goes on, so the object is
	/// still built and registered even when the flag returns false.
	/// </summary>
	public static (bool, IfcBase) TryBoundaryFaceConditionFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid c, List<string> data)
	{
		bool valid = true;
		string ifc;
		ifc = 0 < data.Count ? data[0] : "$";
		Entry<IfcId> name_1;
		if (!ImportIO.TryFromIfcString(ifc, out name_1))
		{
			valid = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryFaceCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifc);
			name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		ifc = 1 < data.Count ? data[1] : "$";
		Entry<IfcId> translationalStiffnessByAreaX_2;
		// Stiffness values go through the select parser with the database, unlike the name.
		if (!ImportIO.TrySelectFromIfcString(ifc, database, out translationalStiffnessByAreaX_2))
		{
			valid = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryFaceCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifc);
			translationalStiffnessByAreaX_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		ifc = 2 < data.Count ? data[2] : "$";
		Entry<IfcId> translationalStiffnessByAreaY_3;
		if (!ImportIO.TrySelectFromIfcString(ifc, database, out translationalStiffnessByAreaY_3))
		{
			valid = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryFaceCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifc);
			translationalStiffnessByAreaY_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		ifc = 3 < data.Count ? data[3] : "$";
		Entry<IfcId> translationalStiffnessByAreaZ_4;
		if (!ImportIO.TrySelectFromIfcString(ifc, database, out translationalStiffnessByAreaZ_4))
		{
			valid = false;
			Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBoundaryFaceCondition " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<SELECT (IfcId)> from " + ifc);
			translationalStiffnessByAreaZ_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		return (valid, new IfcBoundaryFaceCondition(database, id, name_1, translationalStiffnessByAreaX_2, translationalStiffnessByAreaY_3, translationalStiffnessByAreaZ_4));
	}
	/// <summary>
	/// Emits the id followed by the four entries, comma-separated, in the same order the parser
	/// reads them.
	/// </summary>
	public override string ToString()
	{
		return ImportIO.ToIfcString(IfcId) + "= IFCBOUNDARYFACECONDITION(" + 
			ImportIO.SelectToIfcString(Name, Database) + "," + 
			ImportIO.SelectToIfcString(TranslationalStiffnessByAreaX, Database) + "," + 
			ImportIO.SelectToIfcString(TranslationalStiffnessByAreaY, Database) + "," + 
			ImportIO.SelectToIfcString(TranslationalStiffnessByAreaZ, Database) + ");";
	}
	/// <summary>
	/// Base references come first; a stiffness id is yielded only when its entry holds a value and
	/// the id is not null.
	/// </summary>
	public override IEnumerable<IfcId> ReferencedIfcIds()
	{
		foreach (var item2 in base.ReferencedIfcIds())
		{
			yield return item2;
		}
		if (TranslationalStiffnessByAreaX.Data == DataEntry.Value)
		{
			IfcId v = TranslationalStiffnessByAreaX.Value;
			if (!v.IsNull)
			{
				yield return TranslationalStiffnessByAreaX.Value;
			}
		}
		if (TranslationalStiffnessByAreaY.Data == DataEntry.Value)
		{
			IfcId v2 = TranslationalStiffnessByAreaY.Value;
			if (!v2.IsNull)
			{
				yield return TranslationalStiffnessByAreaY.Value;
			}
		}
		if (TranslationalStiffnessByAreaZ.Data == DataEntry.Value)
		{
			IfcId v3 = TranslationalStiffnessByAreaZ.Value;
			if (!v3.IsNull)
			{
				yield return TranslationalStiffnessByAreaZ.Value;
			}
		}
	}
	/// <summary>
	/// Rebuilds this object in another database with its own id and every entry translated through
	/// the map; the public constructor registers it there.
	/// </summary>
	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
	{
		IfcId m = IfcId;
		IfcId mappedId = m.IfcIdCopy(map);
		Entry<IfcId> e = Name;
		Entry<IfcId> mappedName_1 = e.IfcIdCopy(map);
		e = TranslationalStiffnessByAreaX;
		Entry<IfcId> mappedTranslationalStiffnessByAreaX = e.IfcIdCopy(map);
		e = TranslationalStiffnessByAreaY;
		Entry<IfcId> mappedTranslationalStiffnessByAreaY = e.IfcIdCopy(map);
		e = TranslationalStiffnessByAreaZ;
		new IfcBoundaryFaceCondition(other, mappedId, mappedName_1, mappedTranslationalStiffnessByAreaX, mappedTranslationalStiffnessByAreaY, e.IfcIdCopy(map));
	}
	public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
	{
		// An id already in the map was copied earlier, so this check prevents duplicates and
		// repeated visits through shared references.
		if (!map.ContainsKey(IfcId))
		{
			// Referenced objects are spawned first so these entries carry target ids, which the
			// hash and lookup below require.
			Entry<IfcId> mappedName_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> mappedTranslationalStiffnessByAreaX = TranslationalStiffnessByAreaX.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> mappedTranslationalStiffnessByAreaY = TranslationalStiffnessByAreaY.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			Entry<IfcId> mappedTranslationalStiffnessByAreaZ = TranslationalStiffnessByAreaZ.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
			uint mappedContentHash = ComputeContentHash(mappedName_1, mappedTranslationalStiffnessByAreaX, mappedTranslationalStiffnessByAreaY, mappedTranslationalStiffnessByAreaZ);
			IEnumerable<IfcId> existing = target.ExistingIfcId(new IfcBoundaryFaceCondition(null, IfcId.Null, mappedName_1, mappedTranslationalStiffnessByAreaX, mappedTranslationalStiffnessByAreaY, mappedTranslationalStiffnessByAreaZ, mappedContentHash));
			if (existing != null)
			{
				// Candidates are tried in ascending id order, and the first that is deep-equal
				// with add-ons included is reused; a hash match alone is not enough.
				foreach (IfcId item in existing.OrderBy(x => x.Id))
				{
					IfcBoundaryFaceCondition obj = (IfcBoundaryFaceCondition)target.GetObject(item);
					if (DeepEquals(thisAddOns, obj, targetAddOns, callAsAddOn: false))
					{
						map.Add(IfcId, item);
						return;
					}
				}
			}
			IfcBoundaryFaceCondition createdObj = new IfcBoundaryFaceCondition(target, new IfcId(target.MaxIfcId() + 1), mappedName_1, 
				mappedTranslationalStiffnessByAreaX, mappedTranslationalStiffnessByAreaY, mappedTranslationalStiffnessByAreaZ, mappedContentHash);
			createdObj.AddToDatabase();
			// Recording the mapping makes any later visit to this source id stop at the first
			// check.
			map.Add(IfcId, createdObj.IfcId);
			// Only a newly created object receives the source's add-ons; ids that resolve to no
			// object are skipped.
			if (thisAddOns.TryGetValue(IfcId, out var val) && val != null)
			{
				foreach (IfcBase item2 in from x in val.Select(id => Database.GetObject(id))
					where x != null
					select x)
				{
					item2.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, createdObj.IfcId);
				}
			}
		}
	}
	public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
	{
	}
	/// <summary>
	/// Data equality equals content equality for this type.
	/// </summary>
	public override bool SameData(IIfcBase item)
	{
		return SameContent(item);
	}
	/// <summary>
	/// Compares type and the four entries by value only, without following references, so entries
	/// pointing at different but identical objects still differ.
	/// </summary>
	public override bool SameContent(IIfcBase item)
	{
		if (!(item is IfcBoundaryFaceCondition other))
		{
			return false;
		}
		if (Name != other.Name)
		{
			return false;
		}
		if (TranslationalStiffnessByAreaX != other.TranslationalStiffnessByAreaX)
		{
			return false;
		}
		if (TranslationalStiffnessByAreaY != other.TranslationalStiffnessByAreaY)
		{
			return false;
		}
		if (TranslationalStiffnessByAreaZ != other.TranslationalStiffnessByAreaZ)
		{
			return false;
		}
		return true;
	}
	/// <summary>
	/// Feeds the entries to a CRC in fixed order and returns its Inverse; every caller passes the
	/// same order, so equal entries give equal hashes.
	/// </summary>
	private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcId> translationalStiffnessByAreaX_2, Entry<IfcId> translationalStiffnessByAreaY_3, Entry<IfcId> translationalStiffnessByAreaZ_4)
	{
		Obtevia.Crc32 crc = new Obtevia.Crc32();
		ImportIO.Add(crc, name_1);
		ImportIO.Add(crc, translationalStiffnessByAreaX_2);
		ImportIO.Add(crc, translationalStiffnessByAreaY_3);
		ImportIO.Add(crc, translationalStiffnessByAreaZ_4);
		return crc.Inverse;
	}

	/// <summary>
	/// This type attaches to no other object as an add-on.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Hashes the deep content behind each entry, then this object's own add-on set; a null map or
	/// no entry for this id passes null as the set.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
	{
		Obtevia.Crc32 hash = new Obtevia.Crc32();
		ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, TranslationalStiffnessByAreaX, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, TranslationalStiffnessByAreaY, addOns);
		ImportDeepComparison.AddDeepHash(hash, Database, TranslationalStiffnessByAreaZ, addOns);
		List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out var val) ? val : null;
		hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
		return hash.Inverse;
	}
	/// <summary>
	/// Fails on null or another type, compares each entry by following references across the two
	/// databases, then compares the two add-on sets, each looked up in its own map by its own id.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null)
		{
			return false;
		}
		if (!(item is IfcBoundaryFaceCondition other))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessByAreaX, thisAddOns, other.Database, other.TranslationalStiffnessByAreaX, itemAddOns))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessByAreaY, thisAddOns, other.Database, other.TranslationalStiffnessByAreaY, itemAddOns))
		{
			return false;
		}
		if (!ImportDeepComparison.DeepEquals(Database, TranslationalStiffnessByAreaZ, thisAddOns, other.Database, other.TranslationalStiffnessByAreaZ, itemAddOns))
		{
			return false;
		}
		List<IfcId> ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisVal) ? thisVal : null;
		List<IfcId> otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherVal) ? otherVal : null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
	}

}
