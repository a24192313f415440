/*
 * Represents one electric appliance record and keeps it in an IfcDatabase. The public constructor
 * computes a CRC content hash over every attribute except GlobalId and OwnerHistory, then
 * registers the finished object. Objects enter through Spawn, the text parser or AddCopyTo, and
 * all three end in that public constructor. ToString writes the attributes back as one IFC text
 * line. Two families of checks compare objects: SameData and SameContent compare the stored IfcIds
 * directly, while DeepHash and DeepEquals follow the referenced objects and also fold in any
 * add-on objects listed for this IfcId.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

/// <summary>
/// Implementation of IFC4X3_ADD2
/// </summary>
/// <preliminary>
/// An electric appliance is a device that uses electricity to perform a particular task.  Example are: cookers, dish washers. refrigerators, washing machines.
/// </preliminary>
namespace NotIfc.Ifc4x3Add2
{
public sealed class IfcElectricAppliance : IfcFlowTerminal
{
    /// <summary>
    /// Holds both a DataEntry state and an enum value; the hash and comparison code reads the value
    /// only when the state is DataEntry.Value.
    /// </summary>
    public readonly Entry <IfcElectricApplianceTypeEnum> PredefinedType;
    public override IfcClassId ClassId() => IfcClassId.IfcElectricAppliance;
    /// <summary>
    /// The content hash is computed here from Name through PredefinedType and passed to the private
    /// constructor, so it is fixed once, before the object is registered.
    /// </summary>
    public IfcElectricAppliance(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry <IfcId> ownerHistory_2,
            Entry <IfcId> name_3,
            Entry <IfcId> description_4,
            Entry <IfcId> objectType_5,
            Entry <IfcId> objectPlacement_6,
            Entry <IfcId> representation_7,
            Entry <IfcId> tag_8,
            Entry <IfcElectricApplianceTypeEnum> predefinedType_9) 
    : this(
            database,
            id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            objectType_5,
            objectPlacement_6,
            representation_7,
            tag_8,
            predefinedType_9,
            ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)
    ) {
        // Runs after the private constructor has assigned PredefinedType, so the database only
        // ever receives a fully populated object.
        AddToDatabase();
    }
    /// <summary>
    /// Builds the object without calling AddToDatabase; only the public constructor registers it.
    /// </summary>
    private IfcElectricAppliance(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry <IfcId> ownerHistory_2,
            Entry <IfcId> name_3,
            Entry <IfcId> description_4,
            Entry <IfcId> objectType_5,
            Entry <IfcId> objectPlacement_6,
            Entry <IfcId> representation_7,
            Entry <IfcId> tag_8,
            Entry <IfcElectricApplianceTypeEnum> predefinedType_9,
            uint contentHash) 
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
        PredefinedType = predefinedType_9;
    }
    /// <summary>
    /// Adds an object to the database with the given parameters. If an object is already present with the same GUID, an exception is thrown.
    /// </summary>
    public static IfcElectricAppliance Spawn(
            IfcDatabase db,
            QGuid globalId_1,
            Entry <IfcId> ownerHistory_2,
            Entry <IfcId> name_3,
            Entry <IfcId> description_4,
            Entry <IfcId> objectType_5,
            Entry <IfcId> objectPlacement_6,
            Entry <IfcId> representation_7,
            Entry <IfcId> tag_8,
            Entry <IfcElectricApplianceTypeEnum> predefinedType_9) {
        // Duplicates are detected by GUID only; two appliances with identical content but
        // different GUIDs are both accepted.
        if (db.GetIfcIdForGuid(globalId_1).HasValue) {
            throw new Exception("IfcElectricAppliance.Spawn : database already contains guid " + globalId_1.IfcGuid);
        }
        // The new id is one past the current maximum, e.g. a database whose highest IfcId is 41
        // gives the new object 42. The public constructor then adds it to db.
        return new IfcElectricAppliance(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    /// <summary>
    /// In the file, the values are separated by commas. Take a substring per value, then parse the substring depending upon the type of value. Check the results for null, due to unsupported values, etc.
    /// </summary>
    public static (bool, IfcBase) TryElectricApplianceFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            List<string> data
    ) {
        // r stays true only if every attribute parses. On a failure the error is logged, a Null
        // entry is substituted and parsing continues, so an object is still built.
        var r = true;
        string s;
        // Index 0 is skipped because GlobalId arrives already parsed as globalId_1. A short list
        // falls back to "$", the IFC text token for an unset value; with five items, for example,
        // indices 5 to 8 all read "$".
        s = 1 < data.Count ? data[1] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry <IfcId> ownerHistory_2)) {
            r = false;
            Messages.Handle(Messages.Type.Error, $"IfcElectricAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            ownerHistory_2 = new Entry <IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 2 < data.Count ? data[2] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry <IfcId> name_3)) {
            r = false;
            Messages.Handle(Messages.Type.Error, $"IfcElectricAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            name_3 = new Entry <IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 3 < data.Count ? data[3] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry <IfcId> description_4)) {
            r = false;
            Messages.Handle(Messages.Type.Error, $"IfcElectricAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            description_4 = new Entry <IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 4 < data.Count ? data[4] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry <IfcId> objectType_5)) {
            r = false;
            Messages.Handle(Messages.Type.Error, $"IfcElectricAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            objectType_5 = new Entry <IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 5 < data.Count ? data[5] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry <IfcId> objectPlacement_6)) {
            r = false;
            Messages.Handle(Messages.Type.Error, $"IfcElectricAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            objectPlacement_6 = new Entry <IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 6 < data.Count ? data[6] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry <IfcId> representation_7)) {
            r = false;
            Messages.Handle(Messages.Type.Error, $"IfcElectricAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            representation_7 = new Entry <IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 7 < data.Count ? data[7] : "$";
        if (!ImportIO.TryFromIfcString(s, out Entry <IfcId> tag_8)) {
            r = false;
            Messages.Handle(Messages.Type.Error, $"IfcElectricAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {s}");
            tag_8 = new Entry <IfcId>(DataEntry.Null, IfcId.Null);
        }
        s = 8 < data.Count ? data[8] : "$";
        // A failed enum parse falls back to the NULL enum member with a DataEntry.Null state,
        // matching the null substitutions used for the IfcId attributes above.
        if (!ImportIO.TryFromIfcString(s, out Entry <IfcElectricApplianceTypeEnum> predefinedType_9)) {
            r = false;
            Messages.Handle(Messages.Type.Error, $"IfcElectricAppliance {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc4x3Add2.IfcElectricApplianceTypeEnum> from {s}");
            predefinedType_9 = new Entry <IfcElectricApplianceTypeEnum>(DataEntry.Null, IfcElectricApplianceTypeEnum.NULL);
        }
        // This goes through the public constructor, so the object is added to database even when r
        // is false; callers must check the flag themselves.
        return (r, new IfcElectricAppliance(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }
    /// <summary>
    /// Produce IFC text equivalent
    /// </summary>
    public override string ToString() {
        // Attributes are written in the same order that TryElectricApplianceFromIfcString reads
        // data indices 0 to 8. Name, Description, ObjectType and Tag are written through
        // SelectToIfcString, which also receives the database.
        return IfcId.ToIfcString() + "= IFCELECTRICAPPLIANCE("
            + $"{(global::ImportIO.ToIfcString(this.GlobalId))},"
            + $"{ImportIO.ToIfcString(this.OwnerHistory)},"
            + $"{ImportIO.SelectToIfcString(this.Name, this.Database)},"
            + $"{ImportIO.SelectToIfcString(this.Description, this.Database)},"
            + $"{ImportIO.SelectToIfcString(this.ObjectType, this.Database)},"
            + $"{ImportIO.ToIfcString(this.ObjectPlacement)},"
            + $"{ImportIO.ToIfcString(this.Representation)},"
            + $"{ImportIO.SelectToIfcString(this.Tag, this.Database)},"
            + $"{ImportIO.ToIfcString(this.PredefinedType)});";
    }
    /// <summary>
    /// Referenced entities which must exist for this item to be valid
    /// </summary>
    public override IEnumerable<IfcId> ReferencedIfcIds() {
        // Adds no ids of its own, because PredefinedType is an enum and every IfcId attribute is
        // declared on a base type.
        return base.ReferencedIfcIds();
    }//ReferencedIfcIds
    /// <summary>
    /// The object's own id and each IfcId attribute are translated through map, so every referenced
    /// object must already have an entry there. GlobalId and PredefinedType hold no ids and are
    /// passed unchanged, so the copy registered in other keeps the same GUID.
    /// </summary>
    public override void AddCopyTo(
            Dictionary<IfcId ,IfcId> map, 
            IfcDatabase other) {
        IfcId cId = IfcId.IfcIdCopy(map);
        Entry <IfcId> ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
        Entry <IfcId> name_3 = this.Name.IfcIdCopy(map);
        Entry <IfcId> description_4 = this.Description.IfcIdCopy(map);
        Entry <IfcId> objectType_5 = this.ObjectType.IfcIdCopy(map);
        Entry <IfcId> objectPlacement_6 = this.ObjectPlacement.IfcIdCopy(map);
        Entry <IfcId> representation_7 = this.Representation.IfcIdCopy(map);
        Entry <IfcId> tag_8 = this.Tag.IfcIdCopy(map);
        new IfcElectricAppliance(other, cId, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType);
    }//AddCopyTo
    /// <summary>
    /// Are contained data the same, independent of contained IfcIds
    /// </summary>
    public override bool SameData(IIfcBase item) {
        // Adds a check of GlobalId and OwnerHistory, the two attributes that SameContent and the
        // content hash leave out, and then defers to SameContent for the rest.
        if (item is IfcElectricAppliance typedItem)
        {
            if (this.GlobalId ==  typedItem.GlobalId ) {
                if (this.OwnerHistory ==  typedItem.OwnerHistory ) {
                    return SameContent(typedItem);
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Is same content as other item. 
    /// See also IfcBase.SameData() - checks GlobalId's are equal; 
    /// Or simpler test: IfcId.SameIfcId()
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item is IfcElectricAppliance typedItem)
        {
            // Uses == on the stored entries, so the referenced objects must have identical IfcIds.
            // DeepEquals follows the references instead and can match equal content stored under
            // different ids.
            return
                   this.Name ==  typedItem.Name 
                && this.Description ==  typedItem.Description 
                && this.ObjectType ==  typedItem.ObjectType 
                && this.ObjectPlacement ==  typedItem.ObjectPlacement 
                && this.Representation ==  typedItem.Representation 
                && this.Tag ==  typedItem.Tag 
                && this.PredefinedType ==  typedItem.PredefinedType 
            ;
        }
        return false;
    }

    /// <summary>
    /// Attributes are added in a fixed order and GlobalId and OwnerHistory are excluded, so two
    /// appliances that differ only in those attributes get the same hash.
    /// </summary>
    private static uint ComputeContentHash(
            Entry <IfcId> name_3,
            Entry <IfcId> description_4,
            Entry <IfcId> objectType_5,
            Entry <IfcId> objectPlacement_6,
            Entry <IfcId> representation_7,
            Entry <IfcId> tag_8,
            Entry <IfcElectricApplianceTypeEnum> predefinedType_9) {
        var crc = new Crc32();
        crc.Add(name_3);
        crc.Add(description_4);
        crc.Add(objectType_5);
        crc.Add(objectPlacement_6);
        crc.Add(representation_7);
        crc.Add(tag_8);
        // The state byte is always added, while the value byte is added only for DataEntry.Value,
        // so a null entry hashes the same whatever enum value it happens to carry.
        crc.Add((byte) predefinedType_9.Data);
        if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte) predefinedType_9.Value);
        return crc.Inverse;
    }
    public override IEnumerable<IfcId> AddOnTo() {
        return Enumerable.Empty<IfcId>();
    }
    /// <summary>
    /// Each reference is hashed through AddDeepHash with the same addOns map, which follows the
    /// referenced objects rather than their ids. PredefinedType is then hashed the same way as in
    /// ComputeContentHash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        Crc32 crc = new Crc32();
        crc.AddDeepHash(this.Database, this.Name, addOns);
        crc.AddDeepHash(this.Database, this.Description, addOns);
        crc.AddDeepHash(this.Database, this.ObjectType, addOns);
        crc.AddDeepHash(this.Database, this.ObjectPlacement, addOns);
        crc.AddDeepHash(this.Database, this.Representation, addOns);
        crc.AddDeepHash(this.Database, this.Tag, addOns);
        crc.Add((byte) this.PredefinedType.Data);
        if (this.PredefinedType.Data == DataEntry.Value) crc.Add((byte) this.PredefinedType.Value);
        // The add-on list is null when addOns is null or has no entry for this IfcId; either case
        // is still passed on to DeepHashExpressSet.
        var aggregationAddons = addOns != null 
             && addOns.TryGetValue(this.IfcId, out var v1)
                ? v1
                : null;
        crc.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, aggregationAddons, addOns, true));
        return crc.Inverse;
    }
    //DeepHash
    public override bool DeepEquals(
        Dictionary<IfcId, List<IfcId>> thisAddOns,
        IIfcBase item, 
        Dictionary<IfcId, List<IfcId>> itemAddOns, 
        bool callAsAddOn)
    {
        // Attributes are checked in the same order DeepHash uses, and the method returns at the
        // first mismatch.
        if (item == null) {
            return false;
        }
        if (!(item is IfcElectricAppliance))
        {
            return false;
        }
        IfcElectricAppliance typedItem = (IfcElectricAppliance)item;
        if (! ImportDeepComparison.DeepEquals(this.Database, this.Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
        {
            return false;
        }
        if (! ImportDeepComparison.DeepEquals(this.Database, this.Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
        {
            return false;
        }
        if (! ImportDeepComparison.DeepEquals(this.Database, this.ObjectType, thisAddOns, typedItem.Database, typedItem.ObjectType, itemAddOns))
        {
            return false;
        }
        if (! ImportDeepComparison.DeepEquals(this.Database, this.ObjectPlacement, thisAddOns, typedItem.Database, typedItem.ObjectPlacement, itemAddOns))
        {
            return false;
        }
        if (! ImportDeepComparison.DeepEquals(this.Database, this.Representation, thisAddOns, typedItem.Database, typedItem.Representation, itemAddOns))
        {
            return false;
        }
        if (! ImportDeepComparison.DeepEquals(this.Database, this.Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))
        {
            return false;
        }
        // Compared directly, because the enum entry holds no references to follow.
        if (this.PredefinedType != typedItem.PredefinedType)
        {
            return false;
        }
        var aggregationAddons = thisAddOns != null 
            && thisAddOns.TryGetValue(this.IfcId, out var v1)
            ? v1
            : null;
        var typedItemAggregationAddons = itemAddOns != null
            && itemAddOns.TryGetValue(typedItem.IfcId, out var v2)
            ? v2
            : null;
        // The add-on lists of both objects, looked up by their own IfcIds, must also match as a
        // set before the objects are counted as equal.
        return SharedDeepComparison.DeepEqualsExpressSet(this.Database, aggregationAddons, thisAddOns, typedItem.Database, typedItemAggregationAddons, itemAddOns, true);
    }
    //DeepEquals
}//IfcElectricAppliance
} //namespace
