/*
 * Models a construction-material resource entity in an IfcDatabase: it adds one enum attribute,
 * PredefinedType, to the inherited construction-resource attributes. Instances come from Spawn,
 * which picks a fresh id, from TryConstructionMaterialResourceFromIfcString, which builds one from
 * already-split attribute strings, or from AddCopyTo, which rebuilds one in another database. Each
 * of these goes through the public constructor, which computes a content hash, passes it to the
 * base, and then calls AddToDatabase. ToString writes the attributes back in the order they are
 * parsed. SameData and SameContent compare stored values; DeepHash and DeepEquals compare through
 * the database's references and add-on lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2;

public sealed class IfcConstructionMaterialResource : IfcConstructionResource 
{
    /// <summary>
    /// Set only in the private constructor. As an enum it refers to no other entity, so
    /// ComputeContentHash, SameContent, DeepHash and DeepEquals all use its stored value directly
    /// instead of resolving it through the database.
    /// </summary>
    public readonly Entry<IfcConstructionMaterialResourceTypeEnum> PredefinedType;
    
    // implemented methods
    public override IfcClassId ClassId() 
    {
        return IfcClassId.IfcConstructionMaterialResource;
    }

    // constructor
    public IfcConstructionMaterialResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_11) 
      : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11, ComputeContentHash(name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11))
    {
        // Runs after the private constructor has set every field, so the instance is complete when
        // it is added. Every path in this class that creates an instance goes through this
        // constructor, so all of them add the new object to the database they were given.
        AddToDatabase();
    }
    /// <summary>
    /// Kept separate so that ComputeContentHash can run as a constructor argument before the base
    /// constructor, which needs the hash. GlobalId and OwnerHistory are left out of the hash, so
    /// two entities that differ only in those two get equal hashes.
    /// </summary>
    private IfcConstructionMaterialResource(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_11, uint contentHash)
      : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, contentHash)
    {
        PredefinedType = predefinedType_11;
    }
    
    // spawn 
    public static IfcConstructionMaterialResource Spawn(IfcDatabase db , QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_11   )
    {
        // A duplicate guid throws before any id is used. The new id is one above the current
        // maximum; for example, a maximum of 41 gives id 42.
        if( db.GetIfcIdForGuid(globalId_1).HasValue )
            throw new Exception("IfcConstructionMaterialResource.Spawn : database already contains guid " + globalId_1.IfcGuid);
        return new IfcConstructionMaterialResource(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11);
    }
    
    // serialization helpers 
    public static (bool success, IfcBase instance) TryConstructionMaterialResourceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
    {
        string s;
        var success = true;
        // Attributes are read from indices 1 through 10, and the global id is passed in
        // separately. A list that is too short is read as "$" for each missing index; for example,
        // with five entries, indices 5 to 10 all become "$". A failed parse logs a warning, clears
        // success and puts a Null entry in place, so an instance is still built.
        s = 1 < data.Count ? data[1] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        s = 2 < data.Count ? data[2] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        s = 3 < data.Count ? data[3] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        s = 4 < data.Count ? data[4] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        s = 5 < data.Count ? data[5] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_6)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); identification_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        s = 6 < data.Count ? data[6] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longDescription_7)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); longDescription_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        s = 7 < data.Count ? data[7] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> usage_8)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); usage_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        // Unlike the single-id attributes, a BaseCosts value that fails to parse falls back to an
        // empty id collection instead of a null id.
        s = 8 < data.Count ? data[8] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> baseCosts_9)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s); baseCosts_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);  }
        s = 9 < data.Count ? data[9] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> baseQuantity_10)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); baseQuantity_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null); }
        s = 10 < data.Count ? data[10] : "$"; if (!ImportIO.TryFromIfcString(s, out Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_11)) { success = false;  Messages.Handle(Messages.Type.Warning, "IfcConstructionMaterialResource " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcConstructionMaterialResourceTypeEnum> from " + s); predefinedType_11 = new Entry<IfcConstructionMaterialResourceTypeEnum>(DataEntry.Null, IfcConstructionMaterialResourceTypeEnum.NULL); }
        // The instance is created, and added to the database by the constructor, even when success
        // is false. The caller therefore gets a partially filled entity together with the flag.
        return (success, new IfcConstructionMaterialResource(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, longDescription_7, usage_8, baseCosts_9, baseQuantity_10, predefinedType_11  ));
    }
    
    // implemented methods
    public override string ToString() 
    {
        // The fields come out in the same order that TryConstructionMaterialResourceFromIfcString
        // reads them. Name through LongDescription are written through SelectToIfcString with the
        // Database; the other attributes are written through ToIfcString without it.
        return  ImportIO.ToIfcString(this.IfcId) + "= IFCCONSTRUCTIONMATERIALRESOURCE("
         + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name , Database) + "," + ImportIO.SelectToIfcString(Description , Database) + "," + ImportIO.SelectToIfcString(ObjectType , Database) + "," + ImportIO.SelectToIfcString(Identification , Database) + "," + ImportIO.SelectToIfcString(LongDescription , Database) + "," + ImportIO.ToIfcString(Usage) + "," +  ImportIO.ToIfcString(BaseCosts) +  "," + ImportIO.ToIfcString(BaseQuantity) +  "," + ImportIO.ToIfcString(PredefinedType)
         + ");";
    }

    /// <summary>
    /// This type adds no references beyond the base attributes, because PredefinedType is an enum.
    /// </summary>
    public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
    {
       return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Every id-bearing attribute and the entity's own id are translated through the map. GlobalId
    /// and PredefinedType are carried over unchanged. The new instance is not returned: the public
    /// constructor adds it to the other database.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        IfcId id = this.IfcId.IfcIdCopy(map);
        Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
        Entry<IfcId> name = Name.IfcIdCopy(map);
        Entry<IfcId> description = Description.IfcIdCopy(map);
        Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
        Entry<IfcId> identification = Identification.IfcIdCopy(map);
        Entry<IfcId> longDescription = LongDescription.IfcIdCopy(map);
        Entry<IfcId> usage = Usage.IfcIdCopy(map);
        Entry<ReadOnlyCollection<IfcId>> baseCosts = BaseCosts.IfcIdCopy(map);
        Entry<IfcId> baseQuantity = BaseQuantity.IfcIdCopy(map);
        new IfcConstructionMaterialResource(other, id, GlobalId, ownerHistory, name, description, objectType, identification, longDescription, usage, baseCosts, baseQuantity, PredefinedType);
    }

    /// <summary>
    /// Identity-level equality: on top of SameContent, GlobalId and OwnerHistory must also match.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        if (item == null)
            return false;
        if (!(item is IfcConstructionMaterialResource o))
            return false;
        if (GlobalId != o.GlobalId)
            return false;
        if (OwnerHistory != o.OwnerHistory)
            return false;
        return SameContent(o);
    }
    /// <summary>
    /// Compares the stored entries themselves, so two entities whose references point to equivalent
    /// entities under different ids still count as different. BaseCosts uses ContentEquals rather
    /// than the inequality operator used for the other fields.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item == null)
            return false;
        if (!(item is IfcConstructionMaterialResource o))
            return false;
        if (Name != o.Name)
            return false;
        if (Description != o.Description)
            return false;
        if (ObjectType != o.ObjectType)
            return false;
        if (Identification != o.Identification)
            return false;
        if (LongDescription != o.LongDescription)
            return false;
        if (Usage != o.Usage)
            return false;
        if (!BaseCosts.ContentEquals(o.BaseCosts))
            return false;
        if (BaseQuantity != o.BaseQuantity)
            return false;
        if (PredefinedType != o.PredefinedType)
            return false;
        return true;
    }

    /// <summary>
    /// Feeds the same attributes, in the same order, that SameContent compares, so equal content
    /// gives an equal hash.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> longDescription_7, Entry<IfcId> usage_8, Entry<ReadOnlyCollection<IfcId>> baseCosts_9, Entry<IfcId> baseQuantity_10, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_11)
    {
        var hc = new Crc32();
        hc.Add(name_3);
        hc.Add(description_4);
        hc.Add(objectType_5);
        hc.Add(identification_6);
        hc.Add(longDescription_7);
        hc.Add(usage_8);
        hc.Add(baseCosts_9);
        hc.Add(baseQuantity_10);
        // The entry's state byte goes in first, and the enum value only when a value is present.
        // An unset entry therefore adds one byte and a set entry adds two, which keeps a missing
        // value apart from any real value.
        hc.Add((byte)predefinedType_11.Data);
        if (predefinedType_11.Data == DataEntry.Value)
            hc.Add((byte)predefinedType_11.Value);
        return hc.Inverse;
    }

    /// <summary>
    /// An empty result means this entity is not an add-on to any other entity.
    /// </summary>
    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes the referenced content through the Database rather than the raw ids, so equivalent
    /// entities with different ids can hash the same. The enum is handled as in ComputeContentHash.
    /// The set of add-ons recorded for this entity is then folded in.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn  )
    {
        var crc = new Crc32();
        crc.AddDeepHash(Database, Name, addOns);
        crc.AddDeepHash(Database, Description, addOns);
        crc.AddDeepHash(Database, ObjectType, addOns);
        crc.AddDeepHash(Database, Identification, addOns);
        crc.AddDeepHash(Database, LongDescription, addOns);
        crc.AddDeepHash(Database, Usage, addOns);
        crc.AddDeepHash(Database, BaseCosts, addOns);
        crc.AddDeepHash(Database, BaseQuantity, addOns);
        crc.Add((byte)PredefinedType.Data);
        if (PredefinedType.Data == DataEntry.Value)
            crc.Add((byte)PredefinedType.Value);
        List<IfcId>? myAddOnEntry;
        // Gives null when there is no add-on map or no entry for this id, and that null is passed
        // on to DeepHashExpressSet.
        var thisMyAddOns = addOns != null && addOns.TryGetValue(IfcId, out myAddOnEntry) ? myAddOnEntry : null;
        crc.Add(Database.DeepHashExpressSet(thisMyAddOns, addOns , true)); 
        return crc.Inverse;
    }

    /// <summary>
    /// Checks the same attributes in the same order as DeepHash, each resolved in its own database.
    /// The add-on sets of both entities are compared last. A null or differently typed item fails
    /// the pattern test and returns false.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item , Dictionary<IfcId, List<IfcId>> itemAddOns , bool callAsAddOn  )
    {
        if (item is not IfcConstructionMaterialResource o)
            return false;
        if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns))
            return false;
        if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns))
            return false;
        if (!Database.DeepEquals(ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns))
            return false;
        if (!Database.DeepEquals(Identification, thisAddOns, o.Database, o.Identification, itemAddOns))
            return false;
        if (!Database.DeepEquals(LongDescription, thisAddOns, o.Database, o.LongDescription, itemAddOns))
            return false;
        if (!Database.DeepEquals(Usage, thisAddOns, o.Database, o.Usage, itemAddOns))
            return false;
        if (!Database.DeepEquals(BaseCosts, thisAddOns, o.Database, o.BaseCosts, itemAddOns))
            return false;
        if (!Database.DeepEquals(BaseQuantity, thisAddOns, o.Database, o.BaseQuantity, itemAddOns))
            return false;
        if (PredefinedType != o.PredefinedType)
            return false;
        List<IfcId>? myAddOnEntry;
        List<IfcId>? itemAddOnEntry;
        // Each side looks up its own add-on entry in its own dictionary. A missing dictionary or
        // entry gives null, which is passed to DeepEqualsExpressSet.
        var thisMyAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out myAddOnEntry) ? myAddOnEntry : null;
        var itemMyAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out itemAddOnEntry) ? itemAddOnEntry : null;
        return Database.DeepEqualsExpressSet(thisMyAddOns, thisAddOns, o.Database, itemMyAddOns, itemAddOns,true); 
    }
}
