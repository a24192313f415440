/*
 * Models a flow fitting entity held in an IfcDatabase. Parsing from text fields and ToString
 * convert it to and from its IFC line form, and the other members copy, compare and hash it. The
 * public constructor computes a content hash over six attributes and registers the object, while
 * the protected one takes a hash and registers nothing. That lets SpawnDeepCopyTo build an
 * unregistered probe. A deep copy first spawns the referenced entities, then reuses a deep-equal
 * match in the target if there is one, and otherwise creates a new entity and then its add-ons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4;

public class IfcFlowFitting : IfcDistributionFlowElement
{
    /// <summary>
    /// SameContent and DeepEquals check this value on the other object, so a subclass that returns
    /// a different id never matches an IfcFlowFitting.
    /// </summary>
    public override IfcClassId ClassId()
    {
        return IfcClassId.IfcFlowFitting;
    }

    /// <summary>
    /// Hashes the six content attributes (not GlobalId or OwnerHistory) before chaining, then
    /// registers the finished object. Objects made by parsing, Spawn, UpdateWithGeometry and
    /// AddCopyTo all come through here and so are added to the database passed in.
    /// </summary>
    public IfcFlowFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
        Entry<IfcId> representation_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3,
        description_4, objectType_5, objectPlacement_6, representation_7, tag_8,
        ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
    {
        AddToDatabase();
    }

    /// <summary>
    /// Takes a ready hash and does not call AddToDatabase, so a caller that wants the object stored
    /// must register it itself, as SpawnDeepCopyTo does.
    /// </summary>
    protected IfcFlowFitting(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
        Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6,
            representation_7, tag_8, contentHash)
    {
    }

    /// <summary>
    /// Throws if db already holds the GlobalId, then takes the id after the current maximum: a
    /// maximum of 41 gives id 42. The public constructor registers the result.
    /// </summary>
    public static IfcFlowFitting Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2,
        Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6,
        Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
        if (db.GetIfcIdForGuid(globalId_1).HasValue)
            throw new Exception("IfcFlowFitting.Spawn : database already contains guid " + globalId_1.IfcGuid);
        return new IfcFlowFitting(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4,
            objectType_5, objectPlacement_6, representation_7, tag_8);
    }

    /// <summary>
    /// data holds the attribute texts in order. Index 0 is not read because the GlobalId arrives
    /// already parsed; indices 1 to 7 give OwnerHistory through Tag. A field that fails to parse is
    /// reported through Messages, replaced by a Null entry and makes the first tuple item false.
    /// Parsing still goes on, so one call reports every bad field and still returns a built object.
    /// </summary>
    public static (bool, IfcBase) TryFlowFittingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1,
        List<string> data)
    {
        var result = true;
        // A position past the end of data is read as "$". For example, a list of 3 items makes
        // positions 3 to 7 use "$" here and below.
        var value = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> ownerHistory_))
        {
            result = false;
            Messages.Handle(Messages.Type.Error,
                "IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
            ownerHistory_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        value = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> name_))
        {
            result = false;
            Messages.Handle(Messages.Type.Error,
                "IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
            name_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        value = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> description_))
        {
            result = false;
            Messages.Handle(Messages.Type.Error,
                "IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
            description_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        value = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> objectType_))
        {
            result = false;
            Messages.Handle(Messages.Type.Error,
                "IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
            objectType_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        value = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> objectPlacement_))
        {
            result = false;
            Messages.Handle(Messages.Type.Error,
                "IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
            objectPlacement_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        value = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> representation_))
        {
            result = false;
            Messages.Handle(Messages.Type.Error,
                "IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
            representation_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        value = 7 < data.Count ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(value, out Entry<IfcId> tag_))
        {
            result = false;
            Messages.Handle(Messages.Type.Error,
                "IfcFlowFitting " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + value);
            tag_ = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }

        // Built through the public constructor, so the object is added to the database even when
        // result is false.
        IfcBase item = new IfcFlowFitting(database, id, globalId_1, ownerHistory_, name_, description_, objectType_,
            objectPlacement_, representation_, tag_);
        return (result, item);
    }

    /// <summary>
    /// Writes the id, then = IFCFLOWFITTING( with the attributes in the order the parser reads
    /// them, and ends with );. Name, Description, ObjectType and Tag go through SelectToIfcString
    /// with the database; the other references go through ToIfcString.
    /// </summary>
    public override string ToString()
    {
        return ImportIO.ToIfcString(IfcId) + "= IFCFLOWFITTING(" + global::ImportIO.ToIfcString(GlobalId) + "," +
               ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," +
               ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) +
               "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," +
               ImportIO.SelectToIfcString(Tag, Database) + ");";
    }

    /// <summary>
    /// Keeps the IfcId, GlobalId and all other attributes but swaps in the given placement and
    /// representation. A null id becomes a Null entry and any other id a Value entry. The public
    /// constructor recomputes the hash and calls AddToDatabase for the new object.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
        return new IfcFlowFitting(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType,
            new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId),
            new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag);
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        return base.ReferencedIfcIds();
    }

    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // Each reference, including this object's own id, is translated through map; the GlobalId
        // is kept as is.
        var ifcId = IfcId.IfcIdCopy(map);
        var ownerHistory_ = OwnerHistory.IfcIdCopy(map);
        var name_ = Name.IfcIdCopy(map);
        var description_ = Description.IfcIdCopy(map);
        var objectType_ = ObjectType.IfcIdCopy(map);
        var objectPlacement_ = ObjectPlacement.IfcIdCopy(map);
        var representation_ = Representation.IfcIdCopy(map);
        var tag_ = Tag.IfcIdCopy(map);
        // The reference is not kept because the public constructor already registers the copy in
        // other.
        new IfcFlowFitting(other, ifcId, GlobalId, ownerHistory_, name_, description_, objectType_, objectPlacement_,
            representation_, tag_);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
        IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        // An entity already in map was copied earlier in this run, so a shared or repeated
        // reference leads to one target entity.
        if (map.ContainsKey(IfcId)) return;
        // Referenced entities are spawned into target first, which gives the target ids these
        // attributes need.
        var ownerHistory_ = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var name_ = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var description_ = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var objectType_ = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var objectPlacement_ = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var representation_ = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        var tag_ = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
        // Keeps the GlobalId unless target already uses it; in that case target supplies a new
        // one.
        var globalId_ = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;
        var contentHash_ = ComputeContentHash(name_, description_, objectType_, objectPlacement_, representation_, tag_);
        // The probe has no database and a Null id, and is made with the protected constructor so
        // it is not registered. Target uses it to find entities with matching content.
        var otherIds = target.ExistingIfcId(new IfcFlowFitting(null, IfcId.Null, globalId_, ownerHistory_, name_,
            description_, objectType_, objectPlacement_, representation_, tag_, contentHash_));
        if (otherIds != null)
            foreach (var otherId in otherIds.OrderBy(x => x.Id))
            {
                var item = (IfcFlowFitting)target.GetObject(otherId);
                if (!DeepEquals(thisAddOns, item, targetAddOns, false)) continue;
                map.Add(IfcId, otherId);
                return;
            }

        // No match was found, so the entity is created at the next free id (maximum 57 gives 58).
        // It is registered explicitly because the protected constructor does not do it.
        var ifcFlowFitting = new IfcFlowFitting(target, new IfcId(target.MaxIfcId() + 1), globalId_,
            ownerHistory_, name_, description_, objectType_, objectPlacement_, representation_, tag_, contentHash_);
        ifcFlowFitting.AddToDatabase();
        // The mapping is stored before the add-ons are spawned, so reaching this entity again
        // through them stops at the guard above.
        map.Add(IfcId, ifcFlowFitting.IfcId);
        // Each add-on listed for this entity in the source is looked up in Database and skipped if
        // missing. The others are spawned into target and hooked onto the new id.
        if (thisAddOns.TryGetValue(IfcId, out var addOnIds) && addOnIds != null)
            foreach (var item2 in addOnIds.Select(id => Database!.GetObject(id)).Where(x => x != null))
                item2!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcFlowFitting.IfcId);
    }

    /// <summary>
    /// When asked to copy itself as an add-on, this entity copies nothing, which fits AddOnTo
    /// listing no hosts.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns,
        IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Stricter than SameContent: the GlobalId and OwnerHistory must also be equal.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        if (item == null) return false;
        return item is IfcFlowFitting other && GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory &&
               SameContent(other);
    }

    /// <summary>
    /// Compares the six content attributes by their entries and does not follow the referenced
    /// entities. GlobalId and OwnerHistory are ignored, so two objects that differ only in those
    /// count as equal.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item == null) return false;
        return item is IfcFlowFitting other && IfcClassId.IfcFlowFitting == other.ClassId() && Name == other.Name &&
               Description == other.Description && ObjectType == other.ObjectType &&
               ObjectPlacement == other.ObjectPlacement && Representation == other.Representation &&
               Tag == other.Tag;
    }

    /// <summary>
    /// Adds the same six attributes that SameContent compares to a CRC, in a fixed order, so
    /// objects with equal content get equal hashes.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5,
        Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
        var crc = new Crc32();
        ImportIO.Add(crc, name_3);
        ImportIO.Add(crc, description_4);
        ImportIO.Add(crc, objectType_5);
        ImportIO.Add(crc, objectPlacement_6);
        ImportIO.Add(crc, representation_7);
        ImportIO.Add(crc, tag_8);
        return crc.Inverse;
    }

    /// <summary>
    /// Returns no ids, so this entity is not an add-on of any other entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Unlike ComputeContentHash, this follows each reference into the database, so equal
    /// structures in different databases can hash alike. It then mixes in the hash of this entity's
    /// add-on set, which is null when addOns is null or has no entry for it. OwnerHistory and
    /// GlobalId are left out, as in DeepEquals.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
    {
        var crc = new Crc32();
        crc.AddDeepHash(Database!, Name, addOns);
        crc.AddDeepHash(Database!, Description, addOns);
        crc.AddDeepHash(Database!, ObjectType, addOns);
        crc.AddDeepHash(Database!, ObjectPlacement, addOns);
        crc.AddDeepHash(Database!, Representation, addOns);
        crc.AddDeepHash(Database!, Tag, addOns);
        var addOn = addOns != null && addOns.TryGetValue(IfcId, out var element) ? element : null;
        crc.Add(Database!.DeepHashExpressSet(addOn, addOns, true));
        return crc.Inverse;
    }

    /// <summary>
    /// Checks the type and class id first, then each of the six attributes by resolving references
    /// in both databases, and returns false at the first difference. Last, it compares the two
    /// add-on sets; each is null when its map is null or lacks that entity's id.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item,
        Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        if (!(item is IfcFlowFitting ifcFlowFitting)) return false;
        if (IfcClassId.IfcFlowFitting != ifcFlowFitting.ClassId()) return false;
        if (!Database!.DeepEquals(Name, thisAddOns, ifcFlowFitting.Database, ifcFlowFitting.Name, itemAddOns))
            return false;
        if (!Database!.DeepEquals(Description, thisAddOns, ifcFlowFitting.Database, ifcFlowFitting.Description,
                itemAddOns)) return false;
        if (!Database!.DeepEquals(ObjectType, thisAddOns, ifcFlowFitting.Database, ifcFlowFitting.ObjectType,
                itemAddOns)) return false;
        if (!Database!.DeepEquals(ObjectPlacement, thisAddOns, ifcFlowFitting.Database, ifcFlowFitting.ObjectPlacement,
                itemAddOns)) return false;
        if (!Database!.DeepEquals(Representation, thisAddOns, ifcFlowFitting.Database, ifcFlowFitting.Representation,
                itemAddOns)) return false;
        if (!Database!.DeepEquals(Tag, thisAddOns, ifcFlowFitting.Database, ifcFlowFitting.Tag, itemAddOns)) return false;
        var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var element) ? element : null;
        var ifcAddOn = itemAddOns != null && itemAddOns.TryGetValue(ifcFlowFitting.IfcId, out var element2) ? element2 : null;
        return Database!.DeepEqualsExpressSet(addOn, thisAddOns, ifcFlowFitting.Database, ifcAddOn, itemAddOns, true);
    }
}
