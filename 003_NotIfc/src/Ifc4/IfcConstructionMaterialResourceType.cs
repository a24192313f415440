/*
 * Holds one IFC construction material resource type record in an IfcDatabase: the inherited
 * attributes plus one enum field, PredefinedType. Records are created by the public constructor,
 * which computes a content hash and registers the object; by Spawn, which assigns the next free
 * id; by parsing STEP attribute strings; or by copying from another database. ToString writes the
 * record back as a STEP instance line, in the same attribute order the parser reads. SameData and
 * SameContent compare stored ids directly. DeepHash and DeepEquals instead follow the references
 * through each object's database and also take in the add-on objects listed for this id.
 */
namespace NotIfc.Ifc4;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

public sealed class IfcConstructionMaterialResourceType : IfcConstructionResourceType
{
    /// <summary>
    /// Set only in the private constructor. It is an enum entry with no ids in it, so the copy
    /// methods pass it on unchanged, while the hash, equality checks and ToString all include it.
    /// </summary>
    public readonly Entry<IfcConstructionMaterialResourceTypeEnum> PredefinedType;

    public override IfcClassId ClassId() => IfcClassId.IfcConstructionMaterialResourceType;

    /// <summary>
    /// Computes the content hash from every attribute except globalId and ownerHistory, then
    /// registers the object. Two records that differ only in guid or owner history therefore get
    /// the same hash.
    /// </summary>
    public IfcConstructionMaterialResourceType(IfcDatabase? database, IfcId id, QGuid globalId, 
        Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<IfcId> identification, Entry<IfcId> longDescription, Entry<IfcId> resourceType, Entry<ReadOnlyCollection<IfcId>> baseCosts, Entry<IfcId> baseQuantity, 
        Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType) :
        this(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, identification, longDescription, resourceType, baseCosts, baseQuantity, predefinedType,
            ComputeContentHash(name, description, applicableOccurrence, hasPropertySets, identification, longDescription, resourceType, baseCosts, baseQuantity, predefinedType))
    {
        // Runs after the chained private constructor has set PredefinedType, so the object is
        // complete before it is registered. The private constructor never registers anything.
        AddToDatabase();
    }
    /// <summary>
    /// Takes an already computed hash and does not call AddToDatabase. SpawnDeepCopyTo relies on
    /// this twice: once for a detached probe object built with a null database, and once for a new
    /// object that it registers itself.
    /// </summary>
    private IfcConstructionMaterialResourceType(IfcDatabase? database, IfcId id, QGuid globalId, 
        Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<IfcId> identification, Entry<IfcId> longDescription, Entry<IfcId> resourceType, Entry<ReadOnlyCollection<IfcId>> baseCosts, Entry<IfcId> baseQuantity, 
        Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType, uint contentHash) :
        base(database, id, globalId, ownerHistory, name, description, applicableOccurrence, hasPropertySets, identification, longDescription, resourceType, baseCosts, baseQuantity, contentHash)
    {
        this.PredefinedType = predefinedType;
    }

    /// <summary>
    /// Creates and registers a new record in db. db must not be null, because it is dereferenced
    /// straight away.
    /// </summary>
    public static IfcConstructionMaterialResourceType Spawn(IfcDatabase? db, QGuid globalId,
        Entry<IfcId> ownerHistory, Entry<IfcId> name, Entry<IfcId> description, Entry<IfcId> applicableOccurrence, Entry<ReadOnlyCollection<IfcId>> hasPropertySets, Entry<IfcId> identification, Entry<IfcId> longDescription, Entry<IfcId> resourceType, Entry<ReadOnlyCollection<IfcId>> baseCosts, Entry<IfcId> baseQuantity, 
        Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType)
    {

        // Guids must be unique within a database, so a guid that already maps to an id is rejected
        // with an exception rather than reused.
        if (db!.GetIfcIdForGuid(globalId).HasValue)
        {
            throw new Exception("IfcConstructionMaterialResourceType.Spawn : database already contains guid " + globalId.IfcGuid);
        }
        // The new id is one past the database's current maximum. For example, if MaxIfcId()
        // returns 57, the record gets id 58. The public constructor then adds it to db.
        return new IfcConstructionMaterialResourceType(db, new IfcId(db.MaxIfcId() + 1), globalId, 
            ownerHistory, name, description, applicableOccurrence, hasPropertySets, identification, longDescription, resourceType, baseCosts, baseQuantity, 
            predefinedType);
    }

    /// <summary>
    /// data holds the raw STEP attribute strings of one instance. Index 0 is not read here, because
    /// the guid arrives already parsed as globalId. Indices 1 to 11 map in order to the eleven
    /// attributes. A field that fails to parse is logged, marks the result as not all good, and is
    /// replaced by a null entry. Parsing then carries on, so every bad field in the line is
    /// reported.
    /// </summary>
    public static (bool, IfcBase) TryConstructionMaterialResourceTypeFromIfcString(IfcDatabase? database, IfcId id, QGuid globalId, List<string> data)
    {
        string ifcData;
        bool allGood = true;
       
            // If the list is too short, the missing trailing attributes are read as "$", the STEP
            // null marker. For example, with five items, indices 5 to 11 all parse as "$".
            ifcData = data.Count > 1 ? data[1] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<IfcId> ownerHistory_2 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcData = data.Count > 2 ? data[2] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<IfcId> name_3 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcData = data.Count > 3 ? data[3] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<IfcId> description_4 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcData = data.Count > 4 ? data[4] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<IfcId> applicableOccurrence_5 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcData = data.Count > 5 ? data[5] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcData);
                // Collection attributes fall back to a shared empty collection rather than a null
                // reference, so later set comparisons and hashing still have a list to work on.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            ifcData = data.Count > 6 ? data[6] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<IfcId> identification_7 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcData = data.Count > 7 ? data[7] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<IfcId> longDescription_8 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcData = data.Count > 8 ? data[8] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<IfcId> resourceType_9 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                resourceType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcData = data.Count > 9 ? data[9] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<ReadOnlyCollection<IfcId>> baseCosts_10 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + ifcData);
                baseCosts_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            ifcData = data.Count > 10 ? data[10] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<IfcId> baseQuantity_11 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + ifcData);
                baseQuantity_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcData = data.Count > 11 ? data[11] : "$" ;
            
            if (false == ImportIO.TryFromIfcString(ifcData, out Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_12 ))
            {
                allGood = false;
                Messages.Handle(Messages.Type.Error, "IfcConstructionMaterialResourceType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcConstructionMaterialResourceTypeEnum> from " + ifcData);
                // The enum fallback uses the enum's own NULL member paired with DataEntry.Null.
                predefinedType_12 = new Entry<IfcConstructionMaterialResourceTypeEnum>(DataEntry.Null, IfcConstructionMaterialResourceTypeEnum.NULL);
            }

        // The public constructor is used, so the object is added to the database even when allGood
        // is false. Callers must check the flag themselves.
        return (allGood, new IfcConstructionMaterialResourceType(database, id, globalId, 
            ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, 
            predefinedType_12));
    }

    public override string ToString()
    {
        // The attribute order here must match indices 1 to 11 in
        // TryConstructionMaterialResourceTypeFromIfcString, or a written line would not read back
        // into the same fields. Select-typed attributes are written with SelectToIfcString and the
        // owning Database. Plain references and lists use ToIfcString.
        return this.IfcId.ToIfcString() + "= " + "IFCCONSTRUCTIONMATERIALRESOURCETYPE" + "("
            + GlobalId.ToIfcString() + ","
            + OwnerHistory.ToIfcString() + ","
            + Name.SelectToIfcString(Database) + ","
            + Description.SelectToIfcString(Database) + ","
            + ApplicableOccurrence.SelectToIfcString(Database) + ","
            + HasPropertySets.ToIfcString() + ","
            + Identification.SelectToIfcString(Database) + ","
            + LongDescription.SelectToIfcString(Database) + ","
            + ResourceType.SelectToIfcString(Database) + ","
            + BaseCosts.ToIfcString() + ","
            + BaseQuantity.ToIfcString() + ","
            + PredefinedType.ToIfcString()
            + ");"
            ;
    }

    public override IEnumerable<IfcId> ReferencedIfcIds()
    {
        // Adds nothing to the base list, because the only attribute declared here is an enum with
        // no ids.
        return base.ReferencedIfcIds();
    }

    /// <summary>
    /// Recreates this record in other. Its own id and every referenced id are first passed through
    /// map, while GlobalId and PredefinedType are kept as they are. The new object registers itself
    /// in other through the public constructor.
    /// </summary>
    public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
    {
        var ifcId = this.IfcId.IfcIdCopy(map);
        var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
        var name_3 = Name.IfcIdCopy(map);
        var description_4 = Description.IfcIdCopy(map);
        var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
        var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
        var identification_7 = Identification.IfcIdCopy(map);
        var longDescription_8 = LongDescription.IfcIdCopy(map);
        var resourceType_9 = ResourceType.IfcIdCopy(map);
        var baseCosts_10 = BaseCosts.IfcIdCopy(map);
        var baseQuantity_11 = BaseQuantity.IfcIdCopy(map);
        new IfcConstructionMaterialResourceType(other, ifcId, GlobalId, 
            ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, 
            PredefinedType);
    }

    /// <summary>
    /// Copies this record into target unless the map already has an entry for its id, in which case
    /// the call does nothing. The map doubles as the record of work already done, so a record
    /// reached by several paths is copied only once.
    /// </summary>
    public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
    {
        if (map.ContainsKey(this.IfcId) == false) // This Id is not mapped yet
        {
            // Referenced objects are spawned first, so their ids in target are known before the
            // content hash and the duplicate search need them.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var hasPropertySets_6 = HasPropertySets.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var identification_7 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var longDescription_8 = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var resourceType_9 = ResourceType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var baseCosts_10 = BaseCosts.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var baseQuantity_11 = BaseQuantity.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            // The guid is kept unless target already uses it. In that case a fresh guid is
            // generated, so target keeps unique guids.
            var globalId = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            var ch = ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, PredefinedType);
            // This probe object has no database and a Null id and is never registered. It exists
            // only to let target look up existing records with the same content hash.
            var candidates = target.ExistingIfcId(new IfcConstructionMaterialResourceType(null, IfcId.Null, globalId, 
                ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, 
                PredefinedType, ch));
            if (candidates != null)
            {
                // Candidates are tried in ascending id order, so when several match, the lowest id
                // is always the one chosen.
                foreach (var candidate in candidates.OrderBy(x => x.Id))
                {
                    var obj = (IfcConstructionMaterialResourceType)target.GetObject(candidate);
                    if (DeepEquals(thisAddOns, obj, targetAddOns, false ))
                    {
                        // An existing equal record in target is reused: this id is mapped to it
                        // and the method returns. No new object is created and the add-ons are not
                        // copied.
                        map.Add(this.IfcId, candidate );
                        return;
                    }
                }
            }

            // No match was found, so a real record is built with the next free id in target and
            // the hash already computed.
            var created = new IfcConstructionMaterialResourceType(target, new IfcId(target.MaxIfcId() + 1), globalId, 
                ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, 
                PredefinedType, ch);
            created.AddToDatabase();

            // The mapping is added before the add-ons are spawned, so add-ons that look this id up
            // in map find the new record.
            map.Add(this.IfcId, created.IfcId);

            // Add-ons listed for this id in the source are copied after it, each hooked to the
            // created record's id. Entries that resolve to no object are skipped.
            if (thisAddOns.TryGetValue(this.IfcId,out var _addOnIds) && _addOnIds != null)
            {
                foreach (var addOn in _addOnIds.Select(id => Database.GetObject(id)).Where(x=> x != null))
                {
                    addOn!.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, created.IfcId);
                }
            }
        }
    }

    /// <summary>
    /// Does nothing, which fits AddOnTo returning no ids: this type never acts as an add-on to
    /// another record.
    /// </summary>
    public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
    {
    }

    /// <summary>
    /// Unlike SameContent, this also requires equal GlobalId and OwnerHistory.
    /// </summary>
    public override bool SameData(IIfcBase? item)
    {
        if (item != null && item is IfcConstructionMaterialResourceType other)
        {
            if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
            {
                return SameContent(other);
            }
        }
        return false;
    }
    /// <summary>
    /// Compares the same attributes that ComputeContentHash covers. Referenced ids are compared
    /// directly, with no lookup into the database. HasPropertySets is compared as an EXPRESS set,
    /// while BaseCosts uses ContentEquals, matching how each is fed into the hash.
    /// </summary>
    public override bool SameContent(IIfcBase? item)
    {
        if (item != null && item is IfcConstructionMaterialResourceType other)
        {
            if (Name == other.Name &&
            Description == other.Description &&
            ApplicableOccurrence == other.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) &&
            Identification == other.Identification &&
            LongDescription == other.LongDescription &&
            ResourceType == other.ResourceType &&
            BaseCosts.ContentEquals(other.BaseCosts) &&
            BaseQuantity == other.BaseQuantity)
                return PredefinedType == other.PredefinedType;
        }
        return false;
    }

    /// <summary>
    /// Covers the same attributes as SameContent and leaves out globalId and ownerHistory.
    /// HasPropertySets is hashed as a set and BaseCosts with a plain Add, in line with the way each
    /// is compared.
    /// </summary>
    private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionMaterialResourceTypeEnum> predefinedType_12)
    {
        var crc = new Crc32();
        crc.Add(name_3);
        crc.Add(description_4);
        crc.Add(applicableOccurrence_5);
        crc.AddExpressSet(hasPropertySets_6);
        crc.Add(identification_7);
        crc.Add(longDescription_8);
        crc.Add(resourceType_9);
        crc.Add(baseCosts_10);
        crc.Add(baseQuantity_11);
        // The entry's state byte is always added. The enum value's byte is added only when a value
        // is present, so an unset PredefinedType contributes one byte and a set one contributes
        // two.
        crc.Add((Byte) predefinedType_12.Data);
        if (predefinedType_12.Data == DataEntry.Value)
            crc.Add((Byte) predefinedType_12.Value);
        return crc.Inverse;
        
    }

    public override IEnumerable<IfcId> AddOnTo()
    {
        return Enumerable.Empty<IfcId>();
    }

    /// <summary>
    /// Hashes the attributes by following each reference into Database through addOns, rather than
    /// hashing raw ids. Records that live in different databases can therefore be compared.
    /// OwnerHistory and GlobalId are left out, as in the content hash.
    /// </summary>
    public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
    {
        var crc = new Crc32();
        crc.AddDeepHash(Database, Name, addOns);
        crc.AddDeepHash(Database, Description, addOns);
        crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
        crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
        crc.AddDeepHash(Database, Identification, addOns);
        crc.AddDeepHash(Database, LongDescription, addOns);
        crc.AddDeepHash(Database, ResourceType, addOns);
        crc.AddDeepHash(Database, BaseCosts, addOns);
        crc.AddDeepHash(Database, BaseQuantity, addOns);
        crc.Add((byte)PredefinedType.Data);
        if (PredefinedType.Data == DataEntry.Value)
            crc.Add((byte)PredefinedType.Value);
        
        // addOns may be null, or may have no entry for this id. Either way, null is passed on as
        // this record's add-on list.
        var thisAddOns = addOns is not null && addOns.TryGetValue(this.IfcId, out var theseAddOns) ? theseAddOns : null;
        // The add-on objects listed for this id are hashed as a set and folded into the record's
        // hash, so records that differ only in their add-ons hash differently.
        crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
        
        return crc.Inverse;
    }

    /// <summary>
    /// Checks the same attributes as DeepHash in the same order, each one resolved through its own
    /// database. It returns at the first difference. The add-on lists of both records are compared
    /// last, as sets.
    /// </summary>
    public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase? item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
    {
        // A null item also fails this pattern test, so it returns false.
        if (item is not  IfcConstructionMaterialResourceType other) return false;
        if (false == ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name,  itemAddOns)) return false;
        if (false == ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description,  itemAddOns)) return false;
        if (false == ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence,  itemAddOns)) return false;
        if (false == ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
        if (false == ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, other.Database, other.Identification,  itemAddOns)) return false;
        if (false == ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, other.Database, other.LongDescription,  itemAddOns)) return false;
        if (false == ImportDeepComparison.DeepEquals(Database, ResourceType, thisAddOns, other.Database, other.ResourceType,  itemAddOns)) return false;
        if (false == ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, other.Database, other.BaseCosts,  itemAddOns)) return false;
        if (false == ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, other.Database, other.BaseQuantity,  itemAddOns)) return false;
        // PredefinedType holds no ids, so it is compared by value rather than through the
        // databases.
        if (PredefinedType != other.PredefinedType) return false;
        
        // Either dictionary may be null, or may lack an entry for the id. A missing list is passed
        // on as null for that side.
        var thisAddOn = thisAddOns is not null &&    thisAddOns.TryGetValue(this.IfcId, out var _thisAddOn) ? _thisAddOn : null;
        var otherAddOn = itemAddOns is not null && itemAddOns.TryGetValue(other.IfcId, out var _otherAddOn) ? _otherAddOn : null; 
        return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
    }
}
