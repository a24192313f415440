/*
 * Models a linear placement: an object placement that adds a relative placement and a cartesian
 * position to the PlacementRelTo entry the base class holds. It supplies the per-class operations
 * the database calls: creation, parsing, STEP output, copying, and shallow and deep comparison and
 * hashing. It has no GlobalId, so Spawn deduplicates by content. It builds an unregistered probe
 * with the same hash and returns a matching object if the database holds one. All three entries
 * feed the content hash and both kinds of comparison.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcLinearPlacement : IfcObjectPlacement
{
    /// <summary>
    /// Yielded by ReferencedIfcIds only when Data is Value and the id is non-null; a null or unset
    /// entry is skipped.
    /// </summary>
    public readonly Entry<IfcId> RelativePlacement;
    /// <summary>
    /// Treated exactly like RelativePlacement in every method below.
    /// </summary>
    public readonly Entry<IfcId> CartesianPosition;
    
    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcLinearPlacement;
    }

	/// <summary>
	/// Hashes all three entries, PlacementRelTo included, then registers the object.
	/// </summary>
	public IfcLinearPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementRelTo, Entry<IfcId> relativePlacement, Entry<IfcId> cartesianPosition)
		: this(database, id, placementRelTo, relativePlacement, cartesianPosition, ComputeContentHash(placementRelTo,relativePlacement,cartesianPosition))
	{
		AddToDatabase();
	}

	/// <summary>
	/// Does not register the object, which lets Spawn build a probe with a null database and
	/// IfcId.Null without touching any database.
	/// </summary>
	private IfcLinearPlacement(IfcDatabase database, IfcId id, Entry<IfcId> placementRelTo, Entry<IfcId> relativePlacement, Entry<IfcId> cartesianPosition, uint contentHash)
		: base(database, id, placementRelTo, contentHash)
	{
        RelativePlacement = relativePlacement;
        CartesianPosition = cartesianPosition;
    }

	/// <summary>
	/// When objects with equal content exist, the one with the smallest id is returned: copies with
	/// ids 7 and 12 give 7. Otherwise the next id after MaxIfcId() is used, and AddToDatabase is
	/// called explicitly because the private constructor skips it.
	/// </summary>
	public static IfcLinearPlacement Spawn(IfcDatabase db, Entry<IfcId> placementRelTo, Entry<IfcId> relativePlacement, Entry<IfcId> cartesianPosition)
    {
        var contentHash = ComputeContentHash(placementRelTo,relativePlacement,cartesianPosition);
        var copies = db.ExistingIfcId(new IfcLinearPlacement(null, IfcId.Null, placementRelTo,relativePlacement,cartesianPosition,contentHash));
        if (copies != null)
            return (IfcLinearPlacement)db.GetObject(new IfcId(copies.Select(x => x.Id).Min()));
        var p = new IfcLinearPlacement(db, new IfcId(db.MaxIfcId() + 1), placementRelTo,relativePlacement,cartesianPosition, contentHash);
        p.AddToDatabase();
        return p;
	}

	/// <summary>
	/// The guid argument is discarded, and reading starts at data[0] because this record has no
	/// GlobalId. A missing position is read as "$". A failed parse is logged, nulled and clears ok,
	/// but the remaining fields are still parsed.
	/// </summary>
	public new static (bool, IfcBase) TryLinearPlacementFromIfcString(IfcDatabase database, IfcId id, QGuid _, List<string> data)
    {
        bool ok = true;
        string s;
        s = 0 < data.Count ? data[0] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> placementRelTo))
		{
			ok = false;
			Handle(Messages.Type.Error, "IfcLinearPlacement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			placementRelTo = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
        s = 1 < data.Count ? data[1] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> relativePlacement))
		{
			ok = false;
			Handle(Messages.Type.Error, "IfcLinearPlacement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			relativePlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
        s = 2 < data.Count ? data[2] : "$";
		if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> cartesianPosition))
		{
			ok = false;
			Handle(Messages.Type.Error, "IfcLinearPlacement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
			cartesianPosition = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
		}
		// Built and registered even when ok is false.
		return (ok, new IfcLinearPlacement(database,id,placementRelTo,relativePlacement,cartesianPosition));
    }

    public override string ToString()
    {
        return
            IfcId.ToIfcString() + "= IFCLINEARPLACEMENT(" +
            PlacementRelTo.ToIfcString() + "," +
            RelativePlacement.ToIfcString() + "," +
            CartesianPosition.ToIfcString() + ");";
    }

    /// <summary>
    /// Base references come first, then each own entry that carries a non-null value.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach (IfcId id in base.ReferencedIfcIds())
            yield return id;
        if (RelativePlacement.Data == DataEntry.Value && !RelativePlacement.Value.IsNull)
            yield return RelativePlacement.Value;
        if (CartesianPosition.Data == DataEntry.Value && !CartesianPosition.Value.IsNull)
            yield return CartesianPosition.Value;
    }

    /// <summary>
    /// Maps the id and all three references through map, then builds the copy in other, whose
    /// public constructor registers it. Unlike Spawn, no duplicate lookup runs here.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId ifcId = IfcId.IfcIdCopy(map);
		Entry<IfcId> placementRelTo = PlacementRelTo.IfcIdCopy(map);
		Entry<IfcId> relativePlacement = RelativePlacement.IfcIdCopy(map);
		Entry<IfcId> cartesianPosition = CartesianPosition.IfcIdCopy(map);
		var copy = new IfcLinearPlacement(other,ifcId,placementRelTo,relativePlacement,cartesianPosition);
    }

    /// <summary>
    /// With no GlobalId or owner history, identity comparison reduces to content comparison.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        return SameContent(item);
    }

    /// <summary>
    /// No ClassId check is needed because the class is sealed.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if(item is IfcLinearPlacement thisItem&&
            PlacementRelTo==thisItem.PlacementRelTo&&
            RelativePlacement==thisItem.RelativePlacement)
        return CartesianPosition==thisItem.CartesianPosition;
        return false;
    }
    
    /// <summary>
    /// CRC32 over the three entries in this order. Changing the order changes every hash produced.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> placementRelTo,Entry<IfcId> relativePlacement,Entry<IfcId> cartesianPosition)
    {
        var crc = new Crc32();
        crc.Add(placementRelTo);
        crc.Add(relativePlacement);
        crc.Add(cartesianPosition);
        return crc.Inverse;
    }

	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Unlike the product classes, PlacementRelTo is part of this hash. The add-on list owned by
	/// this id is folded in last, and is null when the map or the key is missing.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc = new Crc32();
		crc.AddDeepHash(Database ,PlacementRelTo, addOns);
		crc.AddDeepHash(Database ,RelativePlacement, addOns);
		crc.AddDeepHash(Database ,CartesianPosition, addOns);
        List<IfcId>? addOnsOwned = addOns != null && addOns.TryGetValue(IfcId, out var aoo) ? aoo : null;
        crc.Add(Database.DeepHashExpressSet(addOnsOwned, addOns, true));
        return crc.Inverse;
    }

	/// <summary>
	/// Compares the three entries in hash order, each side resolved in its own database, then the
	/// add-on lists each side's id owns.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null)
			return false;
		if (item is not IfcLinearPlacement i)
			return false;
		if (!Database.DeepEquals(PlacementRelTo, thisAddOns, i.Database, i.PlacementRelTo, itemAddOns))
            return false;
		if (!Database.DeepEquals(RelativePlacement, thisAddOns, i.Database, i.RelativePlacement, itemAddOns))
            return false;
		if (!Database.DeepEquals(CartesianPosition, thisAddOns, i.Database, i.CartesianPosition, itemAddOns))
            return false;
    	List<IfcId>? thisAddOnsOwned = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var taoo) ? taoo : null;
    	List<IfcId>? itemAddOnsOwned = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var iaoo) ? iaoo : null;
        return Database.DeepEqualsExpressSet(thisAddOnsOwned, thisAddOns, i.Database, itemAddOnsOwned, itemAddOns, true);
	}
}
}
