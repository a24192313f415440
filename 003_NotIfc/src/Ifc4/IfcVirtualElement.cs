using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

// ReSharper disable once CheckNamespace
namespace NotIfc.Ifc4
{
    /// <summary>
    /// Element whose attributes are held as entries of ids. The content hash and SameContent cover
    /// Name through Tag only; GlobalId and OwnerHistory are checked by SameData.
    /// </summary>
    public sealed class IfcVirtualElement : IfcElement
    {
    /// <summary>
    /// Returns the ClassId of the entity
    /// </summary>
    public override IfcClassId ClassId()
        => IfcClassId.IfcVirtualElement;
    /// <summary>
    /// Constructs the instance and registers it in the database
    /// </summary>
    public IfcVirtualElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8))
        => AddToDatabase();
    /// <summary>
    /// Constructs the instance without registering it in the database
    /// </summary>
    private IfcVirtualElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash) { }
    /// <summary>
    /// Unlike content-based spawning, this never reuses an existing instance. The guid must be new
    /// to the database, and every call creates a fresh element.
    /// </summary>
    public static IfcVirtualElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
    {
        {
            // Any id found for the guid, whatever its content, counts as a clash and throws.
            IfcId? idForGuid = db.GetIfcIdForGuid(globalId_1);
            if (idForGuid != null)
                throw new Exception("IfcVirtualElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
        }
        // The new id is one above the current maximum, and the public constructor registers the
        // element.
        return new IfcVirtualElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
    }
    /// <summary>
    /// Position 0 is the global id, which is supplied already parsed; attributes are read from
    /// positions 1 to 7. A missing position is read as "$". A failed attribute is logged as an
    /// error and stored as a Null entry, and the element is still built and registered with ok set
    /// to false.
    /// </summary>
    public static ValueTuple<bool, IfcBase> TryVirtualElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
        bool ok = true;
        string ownerHistory_2Str = 1 < data.Count ? data[1] : "$"; 
        if (!ImportIO.TryFromIfcString(ownerHistory_2Str, out Entry<IfcId> ownerHistory_2))
        {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ownerHistory_2Str);
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string name_3Str = 2 < data.Count ? data[2] : "$"; 
        if (!ImportIO.TryFromIfcString(name_3Str, out Entry<IfcId> name_3))
        {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + name_3Str);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string description_4Str = 3 < data.Count ? data[3] : "$"; 
        if (!ImportIO.TryFromIfcString(description_4Str, out Entry<IfcId> description_4))
        {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + description_4Str);
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string objectType_5Str = 4 < data.Count ? data[4] : "$"; 
        if (!ImportIO.TryFromIfcString(objectType_5Str, out Entry<IfcId> objectType_5))
        {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectType_5Str);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string objectPlacement_6Str = 5 < data.Count ? data[5] : "$"; 
        if (!ImportIO.TryFromIfcString(objectPlacement_6Str, out Entry<IfcId> objectPlacement_6))
        {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + objectPlacement_6Str);
            objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string representation_7Str = 6 < data.Count ? data[6] : "$"; 
        if (!ImportIO.TryFromIfcString(representation_7Str, out Entry<IfcId> representation_7))
        {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + representation_7Str);
            representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        string tag_8Str = 7 < data.Count ? data[7] : "$"; 
        if (!ImportIO.TryFromIfcString(tag_8Str, out Entry<IfcId> tag_8))
        {
            ok = false;
            Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + tag_8Str);
            tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        return (ok, new IfcVirtualElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
    }
    /// <summary>
    /// Returns a version of the instance as a string of Ifc Syntax
    /// </summary>
    public override string ToString()
        => ImportIO.ToIfcString(IfcId) + "= IFCVIRTUALELEMENT(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + ");";
    /// <summary>
    /// Builds a new instance with the same IfcId, GlobalId and other attributes. A null id yields a
    /// Null entry rather than a Value entry holding a null id.
    /// </summary>
    public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        => new IfcVirtualElement(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag);
    public override IEnumerable<IfcId> ReferencedIfcIds()
        => base.ReferencedIfcIds();
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        // GlobalId is carried over unchanged; only id references go through the map.
        IfcId id = IfcId.IfcIdCopy(map);
        Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
        Entry<IfcId> name = Name.IfcIdCopy(map);
        Entry<IfcId> description = Description.IfcIdCopy(map);
        Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
        Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdCopy(map);
        Entry<IfcId> representation = Representation.IfcIdCopy(map);
        Entry<IfcId> tag = Tag.IfcIdCopy(map);
        new IfcVirtualElement(other, id, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag);
    }

    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        // An element already in the map has been copied and is skipped.
        if (!map.ContainsKey(IfcId))
        {
            // Referenced entities are spawned first so the entries hold target ids, which the hash
            // and the lookup below depend on.
            Entry<IfcId> ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            QGuid globalId;
            // A guid already used in the target is replaced by a fresh one, so guids stay unique
            // there.
            if (target.GetIfcIdForGuid(GlobalId).HasValue)
                globalId = target.SpawnGuid();
            else
                globalId = GlobalId;
            // The hash leaves out GlobalId and OwnerHistory, so a target element differing only in
            // those can be matched and reused.
            uint hash = ComputeContentHash(name, description, objectType, objectPlacement, representation, tag);
            {
                IEnumerable<IfcId> existingSimilarIds = target.ExistingIfcId(new IfcVirtualElement(null, IfcId.Null, globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, hash));
                if (existingSimilarIds != null)
                {
                    // Candidates are tried in ascending id order, so the lowest matching id always
                    // wins.
                    foreach (IfcId existingId in existingSimilarIds.OrderBy(x => x.Id))
                    {
                        IfcVirtualElement similar = (IfcVirtualElement)target.GetObject(existingId);
                        // A hash match alone is not enough; DeepEquals confirms the referenced
                        // content and add-ons.
                        if (DeepEquals(thisAddOns, similar, targetAddOns, false))
                        {
                            map.Add(IfcId, existingId);
                            return;
                        }
                    }
                }
            }
            // The private constructor does not register, so AddToDatabase is called explicitly.
            IfcVirtualElement copy = new IfcVirtualElement(target, new IfcId(target.MaxIfcId() + 1), globalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, hash);
            copy.AddToDatabase();
            // Mapped before add-ons are spawned, so an add-on that refers back to this element
            // finds it already copied instead of copying it again.
            map.Add(IfcId, copy.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnsForThis) && (addOnsForThis != null))
                foreach (IfcBase addOn in addOnsForThis.Select(id => Database.GetObject(id)).Where(x => x != null))
                    addOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
        }
    }

    /// <summary>
    /// Another element's add-on list can include this type; doing nothing here means it is never
    /// copied that way.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {

    }

    /// <summary>
    /// Adds GlobalId and OwnerHistory to the content comparison.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        if (item != null)
            if (item is IfcVirtualElement other)
                if (GlobalId == other.GlobalId)
                    if (OwnerHistory == other.OwnerHistory)
                        return SameContent(other);
        return false;
    }
    public override bool SameContent(IIfcBase item)
    {
        if (item != null)
            if (item is IfcVirtualElement other)
                if (Name == other.Name)
                    if (Description == other.Description)
                        if (ObjectType == other.ObjectType)
                            if (ObjectPlacement == other.ObjectPlacement)
                                if (Representation == other.Representation)
                                    return Tag == other.Tag;
        return false;
    }

    /// <summary>
    /// Order of the six additions matters: reordering changes every hash and breaks lookups against
    /// hashes computed earlier. Must cover the same attributes as SameContent.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3,Entry<IfcId> description_4,Entry<IfcId> objectType_5,Entry<IfcId> objectPlacement_6,Entry<IfcId> representation_7,Entry<IfcId> tag_8)
    {
        Crc32 theHash = new Crc32();
        theHash.Add(name_3);
        theHash.Add(description_4);
        theHash.Add(objectType_5);
        theHash.Add(objectPlacement_6);
        theHash.Add(representation_7);
        theHash.Add(tag_8);
        return theHash.Inverse;
    }

    /// <summary>
    /// This element is never an add-on to another.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

    /// <summary>
    /// Must hash exactly what DeepEquals compares, so deep-equal elements get equal hashes.
    /// GlobalId and OwnerHistory are left out of both.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 hash = new Crc32();

        hash.AddDeepHash(Database, Name, addOns);
        hash.AddDeepHash(Database, Description, addOns);
        hash.AddDeepHash(Database, ObjectType, addOns);
        hash.AddDeepHash(Database, ObjectPlacement, addOns);
        hash.AddDeepHash(Database, Representation, addOns);
        hash.AddDeepHash(Database, Tag, addOns);
        List<IfcId> addOnsForThis;
        // A null map or no entry means the element has no add-ons.
        if ((addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> ad))
            addOnsForThis = ad;
        else
            addOnsForThis = null;
        hash.Add(Database.DeepHashExpressSet(addOnsForThis, addOns, true));

        return hash.Inverse;
    }

    /// <summary>
    /// Compares the six content attributes through their references, then the add-on sets. Keep
    /// this in step with DeepHash.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null)
            return false;
        if (!(item is IfcVirtualElement other))
            return false;

        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns))
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns))
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns))
            return false;
        if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
            return false;
        List<IfcId> addOnsForThis;
        if ((thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> ad))
            addOnsForThis = ad;
        else
            addOnsForThis = null;
        List<IfcId> addOnsForItem;
        if ((itemAddOns != null) && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> ai))
            addOnsForItem = ai;
        else
            addOnsForItem = null;
        if (!Database.DeepEqualsExpressSet(addOnsForThis, thisAddOns, other.Database, addOnsForItem, itemAddOns, true))
            return false;

        return true;
    }
}
}
