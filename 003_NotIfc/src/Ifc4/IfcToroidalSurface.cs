/*
 * Represents a toroidal surface entity in an IfcDatabase as an immutable record of a position
 * reference and two radii. A CRC32 content hash over those three entries is computed at
 * construction. The database uses it to find candidate duplicates, which Spawn and SpawnDeepCopyTo
 * reuse instead of adding new rows. Objects come from parsing a parameter list, from Spawn, or
 * from copying between databases through an id map. The shallow checks (SameContent) and the deep
 * checks (DeepHash, DeepEquals) back that reuse.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4 {
public sealed class IfcToroidalSurface : IfcElementarySurface {
    /// <summary>
    /// The radii are plain value entries, not ids, so every copy path passes them through
    /// unchanged.
    /// </summary>
    public readonly Entry<double> MajorRadius;
    public readonly Entry<double> MinorRadius;

    public override IfcClassId ClassId() => IfcClassId.IfcToroidalSurface;

    /// <summary>
    /// Computes the content hash from the arguments and, unlike the private constructor, registers
    /// the new object with AddToDatabase.
    /// </summary>
    public IfcToroidalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> majorRadius_2, Entry<double> minorRadius_3)
    : this(database, id, position_1, majorRadius_2, minorRadius_3, ComputeContentHash(position_1, majorRadius_2, minorRadius_3))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Does not call AddToDatabase, so Spawn and SpawnDeepCopyTo can build unregistered probe
    /// objects (null database, IfcId.Null) for duplicate lookup.
    /// </summary>
    private IfcToroidalSurface(IfcDatabase database, IfcId id, Entry<IfcId> position_1, Entry<double> majorRadius_2, Entry<double> minorRadius_3, uint contentHash)
    : base(database, id, position_1, contentHash)
    {
        MajorRadius = majorRadius_2;
        MinorRadius = minorRadius_3;
    }

    public static IfcToroidalSurface Spawn(IfcDatabase db, Entry<IfcId> position_1, Entry<double> majorRadius_2, Entry<double> minorRadius_3)
    {
        uint hashValue = ComputeContentHash(position_1, majorRadius_2, minorRadius_3);
        var existing = db.ExistingIfcId(new IfcToroidalSurface(null, IfcId.Null, position_1, majorRadius_2, minorRadius_3, hashValue));
        // When matches exist, the one with the smallest id is returned, so repeated Spawn calls
        // with equal content yield the same object.
        if (existing != null) return (IfcToroidalSurface)db.GetObject(new IfcId(existing.Select(x => x.Id).Min()));
        // A new id is one past the current maximum, e.g. a maximum of 41 gives 42.
        var result = new IfcToroidalSurface(db, new IfcId(db.MaxIfcId() + 1), position_1, majorRadius_2, minorRadius_3, hashValue);
        result.AddToDatabase();
        return result;
    }

    public static (bool, IfcBase) TryToroidalSurfaceFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
    {
        var success = true;

		string parameter;
		// A missing trailing parameter is read as the unset marker "$".
		parameter = data.Count > 0 ? data[0] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<IfcId> position_1))
		{
			// A parse failure is logged and replaced by a null entry rather than stopping, so the
			// remaining parameters are still parsed.
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcToroidalSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + parameter);
			position_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}

		parameter = data.Count > 1 ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<double> majorRadius_2))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcToroidalSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parameter);
			majorRadius_2 = new Entry<double>(DataEntry.Null, 0);
		}

		parameter = data.Count > 2 ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(parameter, out Entry<double> minorRadius_3))
		{
			success = false;
			Messages.Handle(Messages.Type.Error, "IfcToroidalSurface " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<double> from " + parameter);
			minorRadius_3 = new Entry<double>(DataEntry.Null, 0);
		}

		// The object is built and registered even when success is false, so callers must check the
		// flag.
		return (success, new IfcToroidalSurface(database, id, position_1, majorRadius_2, minorRadius_3));
    }

    public override string ToString()
    {
        return $"{ImportIO.ToIfcString(IfcId)}= IFCTOROIDALSURFACE(" +
        $"{ImportIO.ToIfcString(Position)}," +
        $"{ImportIO.ToIfcString(MajorRadius)}," +
        $"{ImportIO.ToIfcString(MinorRadius)});";
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // The radii hold no ids, so nothing is added to the base class's references.
        return base.ReferencedIfcIds();
    }

	public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // The object's own id and its position are remapped through map, and the public
        // constructor registers the copy in other.
        IfcId new_id_0 = IfcId.IfcIdCopy(map);
        Entry<IfcId> position_1 = Position.IfcIdCopy(map);
        _ = new IfcToroidalSurface(
        other, new_id_0, position_1, MajorRadius, MinorRadius);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary <IfcId, List <IfcId>>thisAddOns, IfcDatabase target, Dictionary <IfcId, List <IfcId>>targetAddOns)
    {
		// Objects already in map are skipped, so a shared reference is copied only once.
		if (map.ContainsKey(IfcId)) return;

        // The position is copied first because the hash and the probe below need its id in target.
        Entry<IfcId> position_1 = Position.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

        var hashValue = ComputeContentHash(position_1, MajorRadius, MinorRadius);
        var existing = target.ExistingIfcId(new IfcToroidalSurface(null, IfcId.Null, position_1, MajorRadius, MinorRadius, hashValue));
        if (existing != null) {
            // Candidates are tried in id order, so the lowest-id deep match wins; a hash match
            // whose content differs fails DeepEquals and is passed over.
            foreach (var e in existing.OrderBy(x => x.Id)) {
                var existingObject = (IfcToroidalSurface)target.GetObject(e);
                if (DeepEquals(thisAddOns, existingObject, targetAddOns, false)) {
                    map.Add(IfcId, e);
                    return;
                }
            }
        }
        IfcToroidalSurface result = new IfcToroidalSurface(
            target,
            new IfcId(target.MaxIfcId() + 1),
            position_1, MajorRadius, MinorRadius,
            hashValue);
        // Needed because the private constructor does not register the object.
        result.AddToDatabase();
        // The mapping is recorded before add-ons are spawned so that they can hook onto the new
        // id.
        map.Add(IfcId, result.IfcId);

		if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addIds) && addIds != null)
		{
			foreach (IfcBase addon in addIds.Select(id => Database.GetObject(id)).Where(x => x != null))
			{
				addon.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, result.IfcId);
			}
		}
    }

    /// <summary>
    /// Has no body: this type attaches to nothing as an add-on, in line with the empty AddOnTo.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary <IfcId, List <IfcId>>thisAddOns, IfcDatabase target, Dictionary <IfcId, List <IfcId>>targetAddOns, IfcId hookId)
    {
    }

    public override bool SameData(IIfcBase item)
    {
        // With no global id on this type, data equality and content equality are the same check.
        return SameContent(item);
    }

    public override bool SameContent(IIfcBase item)
    {
        if (item == null) return false;
        if (!(item is IfcToroidalSurface x)) return false;
        // Shallow check: Position matches only when the stored id is the same, not when the
        // referenced content is equal.
        if (Position != x.Position) return false;
        if (MajorRadius != x.MajorRadius) return false;
        if (MinorRadius != x.MinorRadius) return false;
        return true;
    }

    /// <summary>
    /// Hashes the same three entries that SameContent compares, in a fixed order; changing the set
    /// or the order changes the hash values.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> position_1, Entry<double> majorRadius_2, Entry<double> minorRadius_3)
    {
		Crc32 hasher = new Crc32();
		ImportIO.Add(hasher, position_1);
		ImportIO.Add(hasher, majorRadius_2);
		ImportIO.Add(hasher, minorRadius_3);
		return hasher.Inverse;
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
		return Enumerable.Empty<IfcId>();
    }

    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
		Crc32 hasher = new Crc32();
		ImportDeepComparison.AddDeepHash(hasher, Database, Position, addOns);
		ImportIO.Add(hasher, MajorRadius);
		ImportIO.Add(hasher, MinorRadius);
		// Sets add to this object's add-on list when addOns holds one, otherwise to null.
		if (!(addOns == null || !addOns.TryGetValue(IfcId, out List<IfcId> add))) { }
		else add = null;
		// Folds in the hash of the add-on set, so surfaces with equal data but different add-ons
		// can hash apart.
		hasher.Add(SharedDeepComparison.DeepHashExpressSet(Database, add, addOns, true));
		return hasher.Inverse;
    }

	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null) return false;
		if (!(item is IfcToroidalSurface x)) return false;
		// Position is compared by referenced content across the two databases, while the radii
		// need exact equality.
		if (!ImportDeepComparison.DeepEquals(Database, Position, thisAddOns, x.Database, x.Position, itemAddOns)) return false;
		if (MajorRadius != x.MajorRadius) return false;
		if (MinorRadius != x.MinorRadius) return false;
		if (!(thisAddOns == null || !thisAddOns.TryGetValue(IfcId, out List<IfcId> badd))) { }
		else badd = null;
		if (!(itemAddOns == null || !itemAddOns.TryGetValue(x.IfcId, out List<IfcId> iadd))) { }
		else iadd = null;
		return SharedDeepComparison.DeepEqualsExpressSet(Database, badd, thisAddOns, x.Database, iadd, itemAddOns, true);
	}
}
}
