/*
 * Represents a transformer product entity in an IfcDatabase, made of a global id, an owner
 * history, several entity references and a predefined type enum. Spawn rejects a guid that is
 * already present and does no content deduplication. The content hash, SameContent, DeepHash and
 * DeepEquals all leave out GlobalId and OwnerHistory, and only SameData checks them.
 * SpawnDeepCopyTo first copies every reference into a target database, swaps in a fresh guid if
 * the guid clashes, and reuses an existing target object when one is deeply equal.
 * UpdateWithGeometry rebuilds the object under the same IfcId with a new placement and
 * representation.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
public sealed class IfcTransformer : IfcEnergyConversionDevice {
    /// <summary>
    /// Hashed by its Data state and, only when that state is Value, by its value as well.
    /// </summary>
    public readonly Entry<IfcTransformerTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcTransformer;

    /// <summary>
    /// globalId_1 and ownerHistory_2 are left out of the content hash, so two transformers that
    /// differ only in those share a hash.
    /// </summary>
    public IfcTransformer(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransformerTypeEnum> predefinedType_9)
    : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Does not register the object, so it can build lookup probes as well as results that are
    /// registered explicitly.
    /// </summary>
    private IfcTransformer(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransformerTypeEnum> predefinedType_9, uint contentHash)
    : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
        PredefinedType = predefinedType_9;
    }

    public static IfcTransformer Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransformerTypeEnum> predefinedType_9)
    {
        // A guid already in db is an error here, and content-equal transformers with other guids
        // are not looked up.
        if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcTransformer.Spawn : database already contains guid " + globalId_1.IfcGuid);
        // The public constructor registers the object, so no AddToDatabase call follows.
        var result = new IfcTransformer(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        return result;
    }

    /// <summary>
    /// globalId_1 arrives already parsed, so data[0] is not read and the remaining attributes start
    /// at index 1.
    /// </summary>
    public static (bool, IfcBase) TryTransformerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
        var success = true;

		string parameter;
		// An absent trailing attribute is read as the unset marker "$".
		parameter = data.Count > 1 ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> ownerHistory_2))
		{
			// Each failure is logged and replaced by a null entry so later attributes are still
			// parsed; a failed enum becomes IfcTransformerTypeEnum.NULL.
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
			ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		parameter = data.Count > 2 ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> name_3))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
			name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		parameter = data.Count > 3 ? data[3] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> description_4))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
			description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		parameter = data.Count > 4 ? data[4] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> objectType_5))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
			objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		parameter = data.Count > 5 ? data[5] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> objectPlacement_6))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
			objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		parameter = data.Count > 6 ? data[6] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> representation_7))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
			representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		parameter = data.Count > 7 ? data[7] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> tag_8))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
			tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		parameter = data.Count > 8 ? data[8] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<Ifc4.IfcTransformerTypeEnum> predefinedType_9))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcTransformer " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcTransformerTypeEnum> from " + parameter);
			predefinedType_9 = new Entry<Ifc4.IfcTransformerTypeEnum>(DataEntry.Null, IfcTransformerTypeEnum.NULL);
		}

		// Built and registered even if success is false.
		return (success, new IfcTransformer(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    public override string ToString()
    {
        // Name, Description, ObjectType and Tag are written through SelectToIfcString with
        // Database, the rest through ToIfcString, in the same attribute order the parser reads.
        return $"{ImportIO.ToIfcString(IfcId)}= IFCTRANSFORMER(" +
        $"{(global::ImportIO.ToIfcString(GlobalId))}," +
        $"{ImportIO.ToIfcString(OwnerHistory)}," +
        $"{ImportIO.SelectToIfcString(Name, Database)}," +
        $"{ImportIO.SelectToIfcString(Description, Database)}," +
        $"{ImportIO.SelectToIfcString(ObjectType, Database)}," +
        $"{ImportIO.ToIfcString(ObjectPlacement)}," +
        $"{ImportIO.ToIfcString(Representation)}," +
        $"{ImportIO.SelectToIfcString(Tag, Database)}," +
        $"{ImportIO.ToIfcString(PredefinedType)});";
    }

	public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
	{
		// Keeps the IfcId and GlobalId and replaces only placement and representation; a null id
		// becomes a Null entry and any other id a Value entry. The public constructor then runs
		// AddToDatabase under the existing IfcId.
		return new IfcTransformer(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);
	}

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // The transformer adds no references beyond those the base collects.
        return base.ReferencedIfcIds();
    }

	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // The id and every reference entry go through map, while GlobalId and PredefinedType are
        // copied as they are.
        IfcId new_id_0 = IfcId.IfcIdCopy(map);
        Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
        Entry<IfcId> name_3 = Name.IfcIdCopy(map);
        Entry<IfcId> description_4 = Description.IfcIdCopy(map);
        Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
        Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
        Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
        Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
        _ = new IfcTransformer(
        other, new_id_0, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary <IfcId, List <IfcId>>thisAddOns, IfcDatabase target, Dictionary <IfcId, List <IfcId>>targetAddOns)
    {
		// Objects already in map are skipped, so shared references are copied only once.
		if (map.ContainsKey(IfcId)) return;

        // All references are spawned in target before hashing because the hash and the probe need
        // their target ids.
        Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

		var newGuid = GlobalId;
		// A guid that already exists in target is replaced by one from SpawnGuid, since Spawn
		// rejects a duplicate guid.
		if (target.GetIfcIdForGuid(newGuid).HasValue) newGuid = target.SpawnGuid();

        // The guid and owner history do not enter the hash, so candidates are found by content
        // alone.
        var hashValue = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        var existing = target.ExistingIfcId(new IfcTransformer(null, IfcId.Null, newGuid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, hashValue));
        if (existing != null) {
            // Candidates are tried lowest id first, and the first deep match is reused whatever
            // its guid or owner history, since DeepEquals compares neither.
            foreach (var e in existing.OrderBy(x => x.Id)) {
                var existingObject = (IfcTransformer)target.GetObject(e);
                if (DeepEquals(thisAddOns, existingObject, targetAddOns, false)) {
                    map.Add(IfcId, e);
                    return;
                }
            }
        }
        // A new id is one past the target's maximum, e.g. 120 gives 121.
        IfcTransformer result = new IfcTransformer(
            target,
            new IfcId(target.MaxIfcId() + 1),
            newGuid, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType,
            hashValue);
        // Required because the private constructor does not register the object.
        result.AddToDatabase();
        // Recorded before add-ons spawn so that they can hook onto the new id.
        map.Add(IfcId, result.IfcId);

		// Each add-on of this object that resolves in the source database is spawned onto the new
		// result; ids that resolve to null are skipped.
		if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addIds) && addIds != null)
		{
			foreach (IfcBase addon in addIds.Select(id => Database.GetObject(id)).Where(x => x != null))
			{
				addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
			}
		}
    }

    /// <summary>
    /// Has no body: a transformer hooks onto nothing, as AddOnTo is empty.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary <IfcId, List <IfcId>>thisAddOns, IfcDatabase target, Dictionary <IfcId, List <IfcId>>targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Full equality: GlobalId and OwnerHistory are checked on top of SameContent.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        if (item == null) return false;
        if (!(item is IfcTransformer x)) return false;
        if (GlobalId != x.GlobalId) return false;
        if (OwnerHistory != x.OwnerHistory) return false;
        if (!SameContent(x)) return false;
        return true;
    }

    /// <summary>
    /// Shallow check: a reference is equal only when the stored ids match.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item == null) return false;
        if (!(item is IfcTransformer x)) return false;
        if (Name != x.Name) return false;
        if (Description != x.Description) return false;
        if (ObjectType != x.ObjectType) return false;
        if (ObjectPlacement != x.ObjectPlacement) return false;
        if (Representation != x.Representation) return false;
        if (Tag != x.Tag) return false;
        if (PredefinedType != x.PredefinedType) return false;
        return true;
    }

    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcTransformerTypeEnum> predefinedType_9)
    {
		Crc32 hasher = new Crc32();
		ImportIO.Add(hasher, name_3);
		ImportIO.Add(hasher, description_4);
		ImportIO.Add(hasher, objectType_5);
		ImportIO.Add(hasher, objectPlacement_6);
		ImportIO.Add(hasher, representation_7);
		ImportIO.Add(hasher, tag_8);
		// The Data byte goes in first and the value byte only when Data is Value, so a Null entry
		// hashes the same whatever value it holds.
		hasher.Add((byte)predefinedType_9.Data);
		if (predefinedType_9.Data == DataEntry.Value)
		{
			hasher.Add((byte)predefinedType_9.Value);
		}
		return hasher.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
		return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes referenced content instead of ids, so equal entities in different databases can hash
    /// alike, then mixes in the add-on set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
		Crc32 hasher = new Crc32();
		ImportDeepComparison.AddDeepHash(hasher, Database, Name, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, Description, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, ObjectType, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, ObjectPlacement, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, Representation, addOns);
		ImportDeepComparison.AddDeepHash(hasher, Database, Tag, addOns);
		hasher.Add((byte)PredefinedType.Data);
		if (PredefinedType.Data == DataEntry.Value)
		{
			hasher.Add((byte)PredefinedType.Value);
		}
		// add is this object's add-on list when addOns holds one, otherwise null.
		if (!(addOns == null || !addOns.TryGetValue(IfcId, out List<IfcId> add))) { }
		else add = null;
		hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
		return hasher.Inverse;
    }

	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null) return false;
		if (!(item is IfcTransformer x)) return false;
		// Each reference is compared by its content across the two databases, and GlobalId and
		// OwnerHistory are left out.
		if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
		if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
		// The enum entry needs exact equality.
		if (PredefinedType != x.PredefinedType) return false;
		if (!(thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> badd))) { }
		else badd = null;
		if (!(itemAddOns == null || !itemAddOns.TryGetValue(x.IfcId, out List<IfcId> iadd))) { }
		else iadd = null;
		// Finally, the two add-on sets, each looked up under its own object's IfcId, must match.
		return SharedDeepComparison.DeepEqualsExpressSet(Database, badd, thisAddOns, x.Database, iadd, itemAddOns, true);
	}
}
}
