/*
 * Models a linear positioning element: a positioning element that declares no attributes of its
 * own and carries the product entries inherited through IfcPositioningElement. It supplies the
 * per-class operations the database calls: creation, parsing from a STEP record, writing back,
 * copying into another database, shallow comparison and hashing, and deep comparison and hashing
 * across references and add-ons. The public constructor registers each new object, so Spawn, the
 * parser and AddCopyTo all add what they build to their database. GlobalId and OwnerHistory take
 * part only in SameData, not in the content hash, SameContent or the deep operations.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using static Obtevia.Messages;
using static ImportIO;

namespace NotIfc.Ifc4x3Add2
{
public class IfcLinearPositioningElement :
    IfcPositioningElement
{
    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcLinearPositioningElement;
    }

    /// <summary>
    /// Hashes Name, Description, ObjectType, ObjectPlacement and Representation, then registers the
    /// object. The protected overload skips registration so a subclass can chain to it.
    /// </summary>
    public IfcLinearPositioningElement(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation)
        : this(database, id, globalId,ownerHistory,name,description,objectType,objectPlacement,representation, ComputeContentHash(name,description,objectType,objectPlacement,representation))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Forwards to the base without registering, so a caller using it must supply the hash and call
    /// AddToDatabase.
    /// </summary>
    protected IfcLinearPositioningElement(IfcDatabase database, IfcId id, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation, uint contentHash)
        : base(database, id, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, contentHash)
    {
    }

    /// <summary>
    /// Throws when the GlobalId is already in the database. Otherwise the element takes one more
    /// than the current maximum id: a maximum of 99 yields 100.
    /// </summary>
    public static IfcLinearPositioningElement Spawn(IfcDatabase db, QGuid globalId, Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> objectType, Entry<IfcId> objectPlacement, Entry<IfcId> representation)
    {
        if (db.GetIfcIdForGuid(globalId) != null)
            throw new Exception("IfcLinearPositioningElement.Spawn : database already contains guid " + globalId.IfcGuid);
        return new IfcLinearPositioningElement(db,new IfcId(db.MaxIfcId() + 1), globalId, ownerHistory, name, description, objectType, objectPlacement, representation);
    }

    /// <summary>
    /// Index 0 of data is the GlobalId, already parsed by the caller, so attributes are read from
    /// index 1 to 6. Any index at or beyond data.Count is read as "$", so a three-value list
    /// substitutes indices 3 to 6.
    /// </summary>
    public new static (bool, IfcBase) TryLinearPositioningElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId, List<string> data)
    {
        bool ok = true;
        string s; 
        s = 1 < data.Count ? data[1] : "$";
        // On a parse failure the field becomes a null entry, an error is logged and ok turns
        // false. Later fields are still parsed, so one call reports every bad field.
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearPositioningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearPositioningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearPositioningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearPositioningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            objectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearPositioningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            objectPlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation))
        {
            ok = false;
            Handle(Messages.Type.Error, "IfcLinearPositioningElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
            representation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        // Returned together with ok; the object exists and is registered whether or not parsing
        // succeeded.
        return (ok, new IfcLinearPositioningElement(database,id, globalId ,ownerHistory,name,description,objectType,objectPlacement,representation));
    }

    /// <summary>
    /// The three select-typed entries are resolved through SelectToIfcString with this database;
    /// GlobalId, OwnerHistory, ObjectPlacement and Representation are written directly.
    /// </summary>
    public override string ToString()
    {
        return
            IfcId.ToIfcString() + "= IFCLINEARPOSITIONINGELEMENT(" +
            GlobalId.ToIfcString() + "," +
            OwnerHistory.ToIfcString() + "," +
            Name.SelectToIfcString(Database) + "," +
            Description.SelectToIfcString(Database) + "," +
            ObjectType.SelectToIfcString(Database) + "," +
            ObjectPlacement.ToIfcString() + "," +
            Representation.ToIfcString() + ");";
    }

    /// <summary>
    /// Adds nothing to the references the base class yields.
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach (IfcId id in base.ReferencedIfcIds())
            yield return id;
    }

    /// <summary>
    /// Every reference and this id go through map before the element is built in other, whose
    /// public constructor registers it. GlobalId is kept unchanged.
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
        var copy = new IfcLinearPositioningElement(other,ifcId,GlobalId,ownerHistory,name,description,objectType,objectPlacement,representation);
    }

    /// <summary>
    /// Identity check: GlobalId and OwnerHistory must match first, then SameContent decides.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        if (item is IfcLinearPositioningElement thisItem&&
            GlobalId==thisItem.GlobalId&&
            OwnerHistory==thisItem.OwnerHistory)
            return SameContent(thisItem);
        return false;
    }

    /// <summary>
    /// The type test also admits subclasses, so the ClassId comparison is what rules out a derived
    /// instance. The five entries compared are exactly those the content hash covers.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if(item is IfcLinearPositioningElement thisItem&&
            ClassId()==thisItem.ClassId()&&
            Name==thisItem.Name&&
            Description==thisItem.Description&&
            ObjectType==thisItem.ObjectType&&
            ObjectPlacement==thisItem.ObjectPlacement)
        return Representation==thisItem.Representation;
        return false;
    }

    /// <summary>
    /// CRC32 over the five entries in this fixed order. Changing the order changes every hash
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
	/// Attaches to no other entity as an add-on.
	/// </summary>
	public override IEnumerable<IfcId> AddOnTo()
	{
		return Enumerable.Empty<IfcId>();
	}

	/// <summary>
	/// Adds the deep hash of each referenced entry, then the hash of the add-on list keyed by this
	/// id. A null map or a missing key passes null as the owned list.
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
	/// Mirrors DeepHash: the ClassId check, then the same five entries each resolved in its own
	/// database, stopping at the first mismatch, and finally the owned add-on lists.
	/// </summary>
	public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
	{
		if (item == null)
			return false;
		if (item is not IfcLinearPositioningElement i)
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
    	// Each side's owned list is looked up by its own id in its own map.
    	List<IfcId>? thisAddOnsOwned = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var taoo) ? taoo : null;
    	List<IfcId>? itemAddOnsOwned = itemAddOns != null && itemAddOns.TryGetValue(i.IfcId, out var iaoo) ? iaoo : null;
        return Database.DeepEqualsExpressSet(thisAddOnsOwned, thisAddOns, i.Database, itemAddOnsOwned, itemAddOns, true);
	}
}
}
