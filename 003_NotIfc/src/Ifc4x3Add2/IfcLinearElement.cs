/*
 * Models a linear element: a product, derived from IfcProduct, that declares no attributes of its
 * own. It supplies the per-class operations the database drives: creation, parsing from a STEP
 * record, writing back to that form, copying into another database, shallow comparison and
 * hashing, and deep comparison and hashing that follow references and add-ons. The public
 * constructor registers the new object in its database, so Spawn, the parser and AddCopyTo all add
 * what they build. The content hash and SameContent leave out GlobalId and OwnerHistory; SameData
 * checks both before it delegates to SameContent.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
public class IfcLinearElement :
    IfcProduct
{
    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcLinearElement;
    }

    /// <summary>
    /// Hashes only the five descriptive entries, then registers the object. Subclasses chain to the
    /// protected overload instead, which takes a precomputed hash and does not call AddToDatabase.
    /// </summary>
    public IfcLinearElement(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation)
        : this(database, id, globalId,ownerHistory,name,description,objectType,objectPlacement,representation, ComputeContentHash(name,description,objectType,objectPlacement,representation))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Passes everything to the base unchanged and does not register the object, so whoever calls
    /// it supplies the hash and must call AddToDatabase itself.
    /// </summary>
    protected IfcLinearElement(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, uint contentHash)
        : base(database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, contentHash)
    {
    }

    /// <summary>
    /// Rejects a GlobalId the database already maps, then takes the next id after the current
    /// maximum: with MaxIfcId() returning 41, the new element gets 42. Registration happens inside
    /// the public constructor.
    /// </summary>
    public static IfcLinearElement Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation)
    {
        if (db.GetIfcIdForGuid(globalId) != null)
            throw new Exception("IfcLinearElement.Spawn : database already contains guid " + globalId.IfcGuid);
        return new IfcLinearElement(db,new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, objectType, objectPlacement, representation);
    }

    /// <summary>
    /// data[0] holds the GlobalId, which arrives already parsed, so reading starts at index 1. A
    /// position past the end of data is read as "$": a list of four values has indices 4 to 6
    /// replaced.
    /// </summary>
    public new static (bool, IfcBase) TryLinearElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
    {
        bool ok = true;
        string s; 
        s = 1 < data.Count ? data[1] : "$";
        // A field that fails to parse is logged as an error, replaced by a null entry and clears
        // ok, but parsing goes on so every bad field in the record is reported.
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            objectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            objectPlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            representation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        // The object is built, and through the public constructor registered, even when ok is
        // false.
        return (ok, new IfcLinearElement(database,id, globalId ,ownerHistory,name,description,objectType,objectPlacement,representation));
    }

    /// <summary>
    /// Name, Description and ObjectType are written through SelectToIfcString with the database,
    /// while the other entries are written directly.
    /// </summary>
    public override string ToString()
    {
        return
            IfcId.ToIfcString() + "= IFCLINEARELEMENT(" +
            GlobalId.ToIfcString() + "," +
            OwnerHistory.ToIfcString() + "," +
            Name.SelectToIfcString(Database) + "," +
            Description.SelectToIfcString(Database) + "," +
            ObjectType.SelectToIfcString(Database) + "," +
            ObjectPlacement.ToIfcString() + "," +
            Representation.ToIfcString() + ");";
    }

    /// <summary>
    /// Reports no references beyond those the base class yields.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach (IfcId id in base.ReferencedIfcIds())
            yield return id;
    }

    /// <summary>
    /// Rewrites this id and each reference through map and builds the element in other, where the
    /// public constructor registers it. GlobalId is carried over unchanged, not remapped.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId ifcId = IfcId.IfcIdCopy(map);
        Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
        Entry<IfcId> name = Name.IfcIdCopy(map);
        Entry<IfcId> description = Description.IfcIdCopy(map);
        Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
        Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdCopy(map);
        Entry<IfcId> representation = Representation.IfcIdCopy(map);
        var copy = new IfcLinearElement(other,ifcId,GlobalId,ownerHistory,name,description,objectType,objectPlacement,representation);
    }

    /// <summary>
    /// GlobalId and OwnerHistory must both match before the content check runs.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        if (item is IfcLinearElement thisItem&&
            GlobalId==thisItem.GlobalId&&
            OwnerHistory==thisItem.OwnerHistory)
            return SameContent(thisItem);
        return false;
    }

    /// <summary>
    /// The pattern match also accepts subclasses, so the ClassId check is what keeps a derived
    /// instance from comparing equal. Only the five hashed entries are compared, the same set
    /// ComputeContentHash uses.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if(item is IfcLinearElement thisItem&&
            ClassId()==thisItem.ClassId()&&
            Name==thisItem.Name&&
            Description==thisItem.Description&&
            ObjectType==thisItem.ObjectType&&
            ObjectPlacement==thisItem.ObjectPlacement)
        return Representation==thisItem.Representation;
        return false;
    }

    /// <summary>
    /// CRC32 over the five entries in this fixed order. Reordering the Add calls changes every hash
    /// produced.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name,Entry<IfcId> description,Entry<IfcId> objectType,Entry<IfcId> objectPlacement,Entry<IfcId> representation)
    {
		var crc = new Crc32();
		crc.Add(name);
		crc.Add(description);
		crc.Add(objectType);
		crc.Add(objectPlacement);
		crc.Add(representation);
		return crc.Inverse;
    }

	/// <summary>
	/// This entity attaches to nothing as an add-on.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Folds in the deep hash of each referenced entry, then the hash of the add-on list recorded
	/// under this id. When addOns is null or lacks the id, null is passed as the owned list.
	/// </summary>
	public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc = new Crc32();
        crc.AddDeepHash(Database ,Name, addOns);
        crc.AddDeepHash(Database ,Description, addOns);
        crc.AddDeepHash(Database ,ObjectType, addOns);
        crc.AddDeepHash(Database ,ObjectPlacement, addOns);
        crc.AddDeepHash(Database ,Representation, addOns);
        List<IfcId>? addOnsOwned = addOns != null && addOns.TryGetValue(IfcId, out var aoo) ? aoo : null;
        crc.Add(Database.DeepHashExpressSet(addOnsOwned, addOns, true));
        return crc.Inverse;
    }

	/// <summary>
	/// Checks the entries DeepHash covers, in the same order, resolving each side in its own
	/// database, and returns false at the first mismatch. Add-on sets are compared last.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null)
			return false;
		if (item is not IfcLinearElement i)
			return false;
		if (ClassId() != i.ClassId())
			return false;
		if (!Database.DeepEquals(Name, thisAddOns, i.Database, i.Name, itemAddOns))
            return false;
		if (!Database.DeepEquals(Description, thisAddOns, i.Database, i.Description, itemAddOns))
            return false;
		if (!Database.DeepEquals(ObjectType, thisAddOns, i.Database, i.ObjectType, itemAddOns))
            return false;
		if (!Database.DeepEquals(ObjectPlacement, thisAddOns, i.Database, i.ObjectPlacement, itemAddOns))
            return false;
		if (!Database.DeepEquals(Representation, thisAddOns, i.Database, i.Representation, itemAddOns))
            return false;
    	// Each side looks up its own id in its own map, so the two lists may come from different
    	// databases.
    	List<IfcId>? thisAddOnsOwned = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var taoo) ? taoo : null;
    	List<IfcId>? itemAddOnsOwned = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var iaoo) ? iaoo : null;
        return Database.DeepEqualsExpressSet(thisAddOnsOwned, thisAddOns, i.Database, itemAddOnsOwned, itemAddOns, true);
	}
}
}
