/*
 * Models one switching-device record held in an IfcDatabase, and moves it between IFC text, the
 * database and other databases. TrySwitchingDeviceFromIfcString parses the attribute strings into
 * entries and builds the object, and ToString writes it back as an IFCSWITCHINGDEVICE line.
 * Objects built through the public constructor register themselves; those built through the
 * private one do not, and receive a precomputed content hash. SpawnDeepCopyTo copies referenced
 * records first and then reuses an equal record in the target or adds a new one. The shared map of
 * source id to target id records each copy, and later lookups and add-on copies depend on it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
public sealed class IfcSwitchingDevice 
 : IfcFlowController
{

    /// <summary>
    /// Set only in the private constructor. It takes part in the content hash, the deep hash, both
    /// equality checks and the written text.
    /// </summary>
    public readonly Entry<IfcSwitchingDeviceTypeEnum> PredefinedType;

    public override IfcClassId ClassId() { return IfcClassId.IfcSwitchingDevice; }



    /// <summary>
    /// Default constructor that adds instance to the database
    /// </summary>
    /// <param name="database"></param>
    /// <param name="id"></param>
    /// <param name="globalId_1"></param>
    /// <param name="ownerHistory_2"></param>
    /// <param name="name_3"></param>
    /// <param name="description_4"></param>
    /// <param name="objectType_5"></param>
    /// <param name="objectPlacement_6"></param>
    /// <param name="representation_7"></param>
    /// <param name="tag_8"></param>
    /// <param name="predefinedType_9"></param>
    public IfcSwitchingDevice(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
    {
        // Only this constructor registers the object. The private one skips this step so that
        // SpawnDeepCopyTo can build an unregistered lookup probe and a copy it registers itself.
        AddToDatabase();
    }
    /// <summary>
    /// Takes the content hash ready-made and hands it to the base, so callers that already computed
    /// it, such as SpawnDeepCopyTo, do not hash twice.
    /// </summary>
    IfcSwitchingDevice(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
    {
        PredefinedType = predefinedType_9;
    }

    /// <summary>
    /// Builds a new device under the next free id, for example 42 when MaxIfcId() returns 41, and
    /// registers it through the public constructor.
    /// </summary>
    public static IfcSwitchingDevice Spawn(IfcDatabase/*!*/ db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9)
    {
        // A GlobalId may appear only once per database, so a duplicate throws instead of creating
        // a second record.
        if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcSwitchingDevice.Spawn : database already contains guid " + globalId_1.IfcGuid);
        return new IfcSwitchingDevice(db, new IfcId(db.MaxIfcId()+1),  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
    }
    /// <summary>
    /// Reads attributes 1 to 8 of data; index 0 is not read here, because the GlobalId arrives
    /// already parsed as globalId_1. The object is built and registered even when parsing fails,
    /// and the returned flag tells the caller whether every field parsed.
    /// </summary>
    public static (bool, IfcBase) TrySwitchingDeviceFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string>/*!*/ data)
    {
        bool result = true;
        string str;
        // A list that is too short is padded with "$", the STEP unset marker. For example, with 5
        // strings, indices 5 to 8 all read "$".
        str = (1 < data.Count) ? data[1] : "$";
        Entry<IfcId> ownerHistory_2;
        if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
        {
            result = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSwitchingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
            // A field that fails to parse is logged and replaced by a Null entry, and parsing goes
            // on, so one call reports every bad field.
            ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        str = (2 < data.Count) ? data[2] : "$";
        Entry<IfcId> name_3;
        if (!ImportIO.TryFromIfcString(str, out name_3))
        {
            result = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSwitchingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
            name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        str = (3 < data.Count) ? data[3] : "$";
        Entry<IfcId> description_4;
        if (!ImportIO.TryFromIfcString(str, out description_4))
        {
            result = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSwitchingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
            description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        str = (4 < data.Count) ? data[4] : "$";
        Entry<IfcId> objectType_5;
        if (!ImportIO.TryFromIfcString(str, out objectType_5))
        {
            result = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSwitchingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
            objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        str = (5 < data.Count) ? data[5] : "$";
        Entry<IfcId> objectPlacement_6;
        if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
        {
            result = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSwitchingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
            objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        str = (6 < data.Count) ? data[6] : "$";
        Entry<IfcId> representation_7;
        if (!ImportIO.TryFromIfcString(str, out representation_7))
        {
            result = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSwitchingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
            representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        str = (7 < data.Count) ? data[7] : "$";
        Entry<IfcId> tag_8;
        if (!ImportIO.TryFromIfcString(str, out tag_8))
        {
            result = false;
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSwitchingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
            tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
        }
        str = (8 < data.Count) ? data[8] : "$";
        Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9;
        if (!ImportIO.TryFromIfcString(str, out predefinedType_9))
        {
            result = false;
            // The enum field falls back to IfcSwitchingDeviceTypeEnum.NULL inside a Null entry,
            // not to IfcId.Null.
            Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcSwitchingDevice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcSwitchingDeviceTypeEnum> from " + str);
            predefinedType_9 = new Entry<IfcSwitchingDeviceTypeEnum>(DataEntry.Null, IfcSwitchingDeviceTypeEnum.NULL);
        }
        // Uses the public constructor, so the result is added to the database whatever the value
        // of result.
        return (result, new IfcSwitchingDevice(database, id, globalId_1,
                ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
    }

    public override string ToString()
    {
        // Attributes are written in the same order as they are parsed. Name, Description,
        // ObjectType and Tag go through SelectToIfcString with the Database, while the other
        // references are written directly.
        return ImportIO.ToIfcString(this.IfcId) + "= IFCSWITCHINGDEVICE(" + global::ImportIO.ToIfcString(GlobalId) + "," +
			ImportIO.ToIfcString(OwnerHistory) + "," +
			ImportIO.SelectToIfcString(Name, Database) + "," +
			ImportIO.SelectToIfcString(Description, Database) + "," +
			ImportIO.SelectToIfcString(ObjectType, Database) + "," +
			ImportIO.ToIfcString(ObjectPlacement) + "," +
			ImportIO.ToIfcString(Representation) + "," +
			ImportIO.SelectToIfcString(Tag, Database) + "," +
			ImportIO.ToIfcString(PredefinedType) + ");";
    }

    /// <summary>
    /// Returns a new object under the same IfcId, with the new placement and representation. A null
    /// id becomes a Null entry and any other id becomes a Value entry. The public constructor also
    /// calls AddToDatabase for it.
    /// </summary>
    public override IfcProduct/*!*/ UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
    {
        return new IfcSwitchingDevice(Database, this.IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, (objectPlacementId.IsNull ? new Entry<IfcId>(DataEntry.Null, objectPlacementId) : new Entry<IfcId>(DataEntry.Value, objectPlacementId)), (representationId.IsNull ? new Entry<IfcId>(DataEntry.Null, representationId) : new Entry<IfcId>(DataEntry.Value, representationId)), Tag, PredefinedType);
    }

    /// <summary>
    /// Adds nothing to the base references, because PredefinedType is an enum value, not a
    /// reference.
    /// </summary>
    public override /*non-null*/IEnumerable<IfcId> ReferencedIfcIds()
    {
        foreach (var id in base.ReferencedIfcIds()) yield return id;
    }

    /// <summary>
    /// Maps this object's id and every reference through map, keeps GlobalId and PredefinedType as
    /// they are, and registers the result in other through the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId>/*!*/ map, IfcDatabase/*!*/ other)
    {
        var newId = this.IfcId.IfcIdCopy(map);
        var newOwnerHistory = OwnerHistory.IfcIdCopy(map);
        var newName = Name.IfcIdCopy(map);
        var newDescription = Description.IfcIdCopy(map);
        var newObjectType = ObjectType.IfcIdCopy(map);
        var newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
        var newRepresentation = Representation.IfcIdCopy(map);
        var newTag = Tag.IfcIdCopy(map);
        
        new IfcSwitchingDevice(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
    }
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId>/*!*/ map, Dictionary<IfcId, List<IfcId>>/*!*/ thisAddOns, IfcDatabase/*!*/ target, Dictionary<IfcId, List<IfcId>>/*!*/ targetAddOns)
    {
        // An object already in map has been copied or matched, so repeated or cyclic visits do
        // nothing.
        if (!map.ContainsKey(this.IfcId))
        {
            //first deepcopy references
            var newOwnerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var newName = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var newDescription = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var newObjectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var newObjectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var newRepresentation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var newTag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            
            // If the target already uses this GlobalId, the copy gets a freshly spawned one so
            // that GlobalIds stay unique there.
            var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            // Hashed over the target-side ids, so it is comparable with the hashes of records
            // already in the target.
            var contentHash = ComputeContentHash(newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
            // Builds a probe with a null database and IfcId.Null through the private constructor,
            // so it is never registered. It serves only to ask the target for records with
            // matching content.
            var existing = target.ExistingIfcId(new IfcSwitchingDevice(null, IfcId.Null, globalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType, contentHash));
            if (existing != null)
            {
                // Walks the candidates in ascending id order, so when several match, the lowest id
                // is reused every time.
                foreach (var exIfcId in from x in existing orderby x.Id select x)
                {
                    var ex = (IfcSwitchingDevice)target.GetObject(exIfcId);
                    // The hash match is then confirmed by a deep comparison, which takes add-ons
                    // into account, before an existing record is reused.
                    if (DeepEquals(thisAddOns, ex, targetAddOns, false))
                    {
                        // Records the existing target id for this source id and stops. No add-ons
                        // are copied in this case.
                        map.Add(this.IfcId, exIfcId);
                        return;
                    }
                }
            }
            //add the copy
            var copy = new IfcSwitchingDevice(target, new IfcId(target.MaxIfcId()+1), globalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType, contentHash);
            // The copy was built with the private constructor and the next free target id, so it
            // is registered explicitly here.
            copy.AddToDatabase();
            // The mapping is recorded before the add-ons are copied, so add-ons that refer back to
            // this object resolve to the copy.
            map.Add(this.IfcId, copy.IfcId);
            
            // Add-ons are objects listed under this id in thisAddOns. Ids that do not resolve to
            // an object in this database are dropped.
            if (thisAddOns.TryGetValue(this.IfcId, out var addOns) && addOns != null)
            {
                foreach (var h in from x in (from id in addOns select this.Database.GetObject(id)) where x != null select x)
                {
                    // Each add-on is copied into the target and hooked onto the new copy's id.
                    h.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing, because this type never acts as an add-on; AddOnTo likewise yields no hooks.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId>/*!*/ map, Dictionary<IfcId, List<IfcId>>/*!*/ thisAddOns, IfcDatabase/*!*/ target, Dictionary<IfcId, List<IfcId>>/*!*/ targetAddOns, IfcId hookId) {}

    /// <summary>
    /// Compares identity first (GlobalId and OwnerHistory) and then defers to SameContent for the
    /// rest of the fields.
    /// </summary>
    public override bool SameData(IIfcBase item)
    {
        if (item == null) return false;
        if (!(item is IfcSwitchingDevice x)) return false;
        //check if same GlobalId and Ownerhistory
        if (this.GlobalId != x.GlobalId) return false;
        if (this.OwnerHistory != x.OwnerHistory) return false;
        //the rest
        return SameContent(x);
    }

    /// <summary>
    /// Compares the remaining fields by direct entry equality, so references match only when their
    /// ids match. These are the same fields that ComputeContentHash covers, so objects it calls
    /// equal also hash equally.
    /// </summary>
    public override bool SameContent(IIfcBase item)
    {
        if (item == null) return false;
        if (!(item is IfcSwitchingDevice x)) return false;
        if (this.Name != x.Name) return false;
        if (this.Description != x.Description) return false;
        if (this.ObjectType != x.ObjectType) return false;
        if (this.ObjectPlacement != x.ObjectPlacement) return false;
        if (this.Representation != x.Representation) return false;
        if (this.Tag != x.Tag) return false;
        if (this.PredefinedType != x.PredefinedType) return false;
        return true;
    }

    /// <summary>
    /// Hashes everything except GlobalId and OwnerHistory, in attribute order. SpawnDeepCopyTo uses
    /// the result to find existing records with the same content.
    /// </summary>
    static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcSwitchingDeviceTypeEnum> predefinedType_9)
    {
        var crc = new Crc32();
        ImportIO.Add(crc, name_3);
        ImportIO.Add(crc, description_4);
        ImportIO.Add(crc, objectType_5);
        ImportIO.Add(crc, objectPlacement_6);
        ImportIO.Add(crc, representation_7);
        ImportIO.Add(crc, tag_8);
        // Adds the Data kind byte first and the enum value only when the kind is Value. A Null
        // entry therefore contributes one byte and a set entry two.
        crc.Add((byte) (predefinedType_9.Data));
        if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte) predefinedType_9.Value);
        return crc.Inverse;
    }




    public override /*non-null*/IEnumerable<IfcId> AddOnTo() 
    {
        yield break;
    }

    /// <summary>
    /// Mirrors ComputeContentHash but follows each reference into the database, so equal structures
    /// under different ids give the same hash. It then folds in the hash of this object's add-on
    /// set.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var  crc = new Crc32();
        ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
        ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
        ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
        ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
        ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
        ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
        crc.Add((byte) (PredefinedType.Data));
        if (PredefinedType.Data == DataEntry.Value) crc.Add((byte) PredefinedType.Value);
        // The add-on list is null when no map is supplied or this id has no entry.
        var addOnIds = addOns != null && addOns.TryGetValue(this.IfcId, out var ids) ? ids : null;
        crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
        
        return crc.Inverse;
    }

    /// <summary>
    /// Compares referenced content across the two databases, not raw ids, so records in different
    /// databases can be equal. PredefinedType is compared directly, and the add-on sets of both
    /// sides must also match.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase/*!*/ item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
    {
        if (item == null) return false;
        var item1 = item as IfcSwitchingDevice;
        if (item1 == null) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, item1.Database, item1.Name, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, item1.Database, item1.Description, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, item1.Database, item1.ObjectType, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, item1.Database, item1.ObjectPlacement, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, item1.Database, item1.Representation, itemAddOns)) return false;
        if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, item1.Database, item1.Tag, itemAddOns)) return false;
        if (this.PredefinedType != item1.PredefinedType) return false;
        // Each side's add-ons are looked up in its own map under its own id, and a missing map or
        // entry yields null.
        var thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisIds) ? thisIds : null;
        var itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(item1.IfcId, out var itemIds) ? itemIds : null;
        return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, item1.Database, itemAddOnIds, itemAddOns, true);
    }
}
}
