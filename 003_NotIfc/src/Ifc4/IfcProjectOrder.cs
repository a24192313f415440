/*
 * Defines the project-order entity, which adds an optional predefined type, status and long
 * description to the fields it inherits from IfcControl. The public constructor computes a content
 * hash from the non-identity fields and then registers the object. Spawn and the string parser
 * both build objects through that constructor. ToString writes the entity back out as a text line.
 * AddCopyTo moves the object into another database with its ids remapped. SpawnDeepCopyTo copies
 * the object and everything it references into a target database, reusing an existing object there
 * when content hash and deep comparison both match. SameData, SameContent and DeepEquals give
 * three levels of equality, and DeepHash is the deep counterpart of the content hash.
 */
#nullable enable
// Generated on 2025-08-08 21:46:15 UTC
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4
{
    /****** Entity ******/
    public sealed class IfcProjectOrder : IfcControl
    {
        // declare explicit members
        public readonly Entry<IfcProjectOrderTypeEnum> PredefinedType; //  : OPTIONAL
        /// <summary>
        /// Held as the id of another stored item rather than as text; ToString resolves it through
        /// Database when writing.
        /// </summary>
        public readonly Entry<IfcId> Status; // IfcLabel : OPTIONAL
        public readonly Entry<IfcId> LongDescription; // IfcText : OPTIONAL

        /// <summary>
        /// Fixed type tag returned for every instance of this entity.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcProjectOrder;

        /// <summary>
        /// The hash is built only from name through long description, so two orders that differ
        /// only in global id or owner history get the same content hash.
        /// </summary>
        public IfcProjectOrder(IfcDatabase database, IfcId id, QGuid globalId_1 /*IfcGloballyUniqueId*/, Entry<IfcId> ownerHistory_2 /*IfcOwnerHistory*/, Entry<IfcId> name_3 /*IfcLabel*/, Entry<IfcId> description_4 /*IfcText*/, Entry<IfcId> objectType_5 /*IfcLabel*/, Entry<IfcId> identification_6 /*IfcIdentifier*/, Entry<IfcProjectOrderTypeEnum> predefinedType_7 /*IfcProjectOrderTypeEnum*/, Entry<IfcId> status_8 /*IfcLabel*/, Entry<IfcId> longDescription_9 /*IfcText*/)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9, ComputeContentHash(name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9))
        {
            // Runs after the private constructor has assigned every field, so the object is
            // registered fully built.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object, which lets SpawnDeepCopyTo
        /// build an unregistered probe with a null database and register its real copy explicitly.
        /// </summary>
        private IfcProjectOrder(IfcDatabase database, IfcId id, QGuid globalId_1 /*IfcGloballyUniqueId*/, Entry<IfcId> ownerHistory_2 /*IfcOwnerHistory*/, Entry<IfcId> name_3 /*IfcLabel*/, Entry<IfcId> description_4 /*IfcText*/, Entry<IfcId> objectType_5 /*IfcLabel*/, Entry<IfcId> identification_6 /*IfcIdentifier*/, Entry<IfcProjectOrderTypeEnum> predefinedType_7 /*IfcProjectOrderTypeEnum*/, Entry<IfcId> status_8 /*IfcLabel*/, Entry<IfcId> longDescription_9 /*IfcText*/, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash)
        {
            // transfer constructor parameters to readonly public members (well, if necessary)
            PredefinedType = predefinedType_7;
            Status = status_8;
            LongDescription = longDescription_9;
        }


        /// <summary>
        /// Creates and registers a new order under a fresh id, refusing a global id the database
        /// already knows.
        /// </summary>
        public static IfcProjectOrder Spawn(IfcDatabase db, QGuid globalId_1 /*IfcGloballyUniqueId*/, Entry<IfcId> ownerHistory_2 /*IfcOwnerHistory*/, Entry<IfcId> name_3 /*IfcLabel*/, Entry<IfcId> description_4 /*IfcText*/, Entry<IfcId> objectType_5 /*IfcLabel*/, Entry<IfcId> identification_6 /*IfcIdentifier*/, Entry<IfcProjectOrderTypeEnum> predefinedType_7 /*IfcProjectOrderTypeEnum*/, Entry<IfcId> status_8 /*IfcLabel*/, Entry<IfcId> longDescription_9 /*IfcText*/)
        {
            // A duplicate guid throws instead of creating a second object with the same global id.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcProjectOrder.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, e.g. a database whose highest id is 120
            // gives 121; the public constructor then registers the object.
            return new IfcProjectOrder(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9);
        }

        /// <summary>
        /// Position 0 of data belongs to the global id, which arrives as a parameter, so data[i]
        /// holds attribute i+1. Any trailing field beyond data.Count is read as "$"; e.g. with 5
        /// entries, indices 5 to 8 all become "$". A field that fails to parse is logged and
        /// replaced by a null entry. Parsing continues, so the entity is still built and
        /// registered, and the returned flag is false if any field failed.
        /// </summary>
        public static (bool , IfcBase ) TryProjectOrderFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1 /*IfcGloballyUniqueId*/, List<String> data)
        {
            // use max (number of constructor parameters of the entity and all its supertypes) for computation of minimum number of fields (even if some parameters are supplied by constructor)

            var isCorrectlyParsed = true;
            // 1: globalId_1 : from parameter list
            // 2: ownerHistory_2 : 1 from argument list
            var arg2 = (1 < data.Count) ? data[1] : "$";
            // The error path sets the flag, logs the raw text and gives the field a null entry so
            // construction can still proceed.
            if (!ImportIO.TryFromIfcString(arg2, out Entry<IfcId> ownerHistory_2))
            {
                isCorrectlyParsed = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg2);
                ownerHistory_2 = new(DataEntry.Null, IfcId.Null);
            }

            // 3: name_3 : 2 from argument list
            var arg3 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(arg3, out Entry<IfcId> name_3))
            {
                isCorrectlyParsed = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg3);
                name_3 = new(DataEntry.Null, IfcId.Null);
            }

            // 4: description_4 : 3 from argument list
            var arg4 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(arg4, out Entry<IfcId> description_4))
            {
                isCorrectlyParsed = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg4);
                description_4 = new(DataEntry.Null, IfcId.Null);
            }

            // 5: objectType_5 : 4 from argument list
            var arg5 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(arg5, out Entry<IfcId> objectType_5))
            {
                isCorrectlyParsed = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg5);
                objectType_5 = new(DataEntry.Null, IfcId.Null);
            }

            // 6: identification_6 : 5 from argument list
            var arg6 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(arg6, out Entry<IfcId> identification_6))
            {
                isCorrectlyParsed = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg6);
                identification_6 = new(DataEntry.Null, IfcId.Null);
            }

            // 7: predefinedType_7 : 6 from argument list
            var arg7 = (6 < data.Count) ? data[6] : "$";
            // The enum field uses its own parser overload, and on failure it falls back to the
            // enum's NULL member instead of IfcId.Null.
            if (!ImportIO.TryFromIfcString(arg7, out Entry<IfcProjectOrderTypeEnum> predefinedType_7))
            {
                isCorrectlyParsed = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcProjectOrderTypeEnum> from " + arg7);
                predefinedType_7 = new(DataEntry.Null, IfcProjectOrderTypeEnum.NULL);
            }

            // 8: status_8 : 7 from argument list
            var arg8 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(arg8, out Entry<IfcId> status_8))
            {
                isCorrectlyParsed = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg8);
                status_8 = new(DataEntry.Null, IfcId.Null);
            }

            // 9: longDescription_9 : 8 from argument list
            var arg9 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(arg9, out Entry<IfcId> longDescription_9))
            {
                isCorrectlyParsed = false;
                Messages.Handle(Messages.Type.Error, "IfcProjectOrder " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + arg9);
                longDescription_9 = new(DataEntry.Null, IfcId.Null);
            }
            // assemble entity
            return (isCorrectlyParsed, new IfcProjectOrder(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9));
        }

        /// <summary>
        /// Fields are written in constructor order, so the output lines up with the positions
        /// TryProjectOrderFromIfcString reads; reference-typed text fields are resolved through
        /// Database.
        /// </summary>
        public override string ToString()
           => ImportIO.ToIfcString(IfcId) + "= IFCPROJECTORDER(" +
                        global::ImportIO.ToIfcString(GlobalId) + "," +
                        ImportIO.ToIfcString(OwnerHistory) + "," +
                        ImportIO.SelectToIfcString(Name, Database) + "," +
                        ImportIO.SelectToIfcString(Description, Database) + "," +
                        ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                        ImportIO.SelectToIfcString(Identification, Database) + "," +
                        ImportIO.ToIfcString(PredefinedType) + "," +
                        ImportIO.SelectToIfcString(Status, Database) + "," +
                        ImportIO.SelectToIfcString(LongDescription, Database) + ");";

        /// <summary>
        /// Base references come first, then Status and LongDescription, but only when each is set
        /// and holds a non-null id. PredefinedType is an enum value, not a reference, so it is
        /// never yielded.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            if (Status.Data == DataEntry.Value && !Status.Value.IsNull) 
                yield return Status.Value;
            if (LongDescription.Data == DataEntry.Value && !LongDescription.Value.IsNull) 
                yield return LongDescription.Value;
        }

        /// <summary>
        /// Translates this object's id and every reference through map, while GlobalId and
        /// PredefinedType are kept as they are. The public constructor registers the result in
        /// other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var nId = IfcId.IfcIdCopy(map);
            var nOwnerHistory = OwnerHistory.IfcIdCopy(map);
            var nName = Name.IfcIdCopy(map);
            var nDescription = Description.IfcIdCopy(map);
            var nObjectType = ObjectType.IfcIdCopy(map);
            var nIdentification = Identification.IfcIdCopy(map);
            var nStatus = Status.IfcIdCopy(map);
            var nLongDescription = LongDescription.IfcIdCopy(map);

            // The instance is discarded here because construction alone adds it to the other
            // database.
            _ = new IfcProjectOrder(other, nId, GlobalId, nOwnerHistory, nName, nDescription, nObjectType, nIdentification, PredefinedType, nStatus, nLongDescription);
        }
        /// <summary>
        /// Referenced items are copied first so their target ids are known before this object's
        /// hash is computed and its duplicate check runs.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An object that has already been mapped is skipped, which stops shared or repeated
            // references from being copied twice.
            if (map.ContainsKey(IfcId))
                return;

            // Copy references without registering new objects at source
            var nOwnerHistory = OwnerHistory.IfcIdSpawn(Database,thisAddOns, target,targetAddOns, map);
            var nName = Name.IfcIdSpawn(Database,thisAddOns, target,targetAddOns, map);
            var nDescription = Description.IfcIdSpawn(Database,thisAddOns, target,targetAddOns, map);
            var nObjectType = ObjectType.IfcIdSpawn(Database,thisAddOns, target,targetAddOns, map);
            var nIdentification = Identification.IfcIdSpawn(Database,thisAddOns, target,targetAddOns, map);
            var nStatus = Status.IfcIdSpawn(Database,thisAddOns, target,targetAddOns, map);
            var nLongDescription = LongDescription.IfcIdSpawn(Database,thisAddOns, target,targetAddOns, map);

            // Following code would be similar for all objects using deep copy
            var nGuid = (target.GetIfcIdForGuid(GlobalId) == null) ? GlobalId : target.SpawnGuid();
            // The hash uses the remapped target ids, so it can match objects that already live in
            // the target.
            var nContentHash = ComputeContentHash(nName, nDescription, nObjectType, nIdentification, PredefinedType, nStatus, nLongDescription);
            // Check if object at target already exists
            var existing = target.ExistingIfcId(new IfcProjectOrder(null, IfcId.Null, nGuid, nOwnerHistory, nName, nDescription, nObjectType, nIdentification, PredefinedType, nStatus, nLongDescription, nContentHash));
            // Candidates are checked in ascending id order, and the first one that is deep-equal
            // is reused and mapped instead of creating a copy.
            if (existing != null)
                foreach (var id in from x in existing orderby x.Id select x)
                {
                    var item = (IfcProjectOrder)target.GetObject(id);
                    if (DeepEquals(thisAddOns, item, targetAddOns, false))
                    {
                        // item at target already exists
                        map.Add(IfcId, id);
                        return;
                    }
                }
            // make a copy in target
            var copy = new IfcProjectOrder(target, new IfcId(target.MaxIfcId() + 1), nGuid, nOwnerHistory, nName, nDescription, nObjectType, nIdentification, PredefinedType, nStatus, nLongDescription, nContentHash);
            copy.AddToDatabase();
            // The mapping must exist before add-ons are copied, since they attach to copy.IfcId.
            map.Add(IfcId, copy.IfcId);

            // Copy add-ons
            if (thisAddOns.TryGetValue(IfcId, out var v) && v != null)
                foreach (var item in from id in v select Database.GetObject(id) into x where x != null select x)
                    item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
        }
        
        /// <summary>
        /// Does nothing, because a project order is never attached as an add-on to another object.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // IfcProjectOrder does not add add-on items itself
            return;
        }
        /// <summary>
        /// Stricter than SameContent: global id and owner history must also be equal.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;

            if (item is not IfcProjectOrder subitem)
                return false;

            if (GlobalId != subitem.GlobalId)
                return false;

            if (OwnerHistory != subitem.OwnerHistory)
                return false;

            return SameContent(subitem);
        }

        /// <summary>
        /// Entries are compared directly, so references count as equal only when they hold the same
        /// ids, not merely equivalent content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;

            if (item is not IfcProjectOrder subitem)
                return false;

            if (Name != subitem.Name)
                return false;

            if (Description != subitem.Description)
                return false;

            if (ObjectType != subitem.ObjectType)
                return false;

            if (Identification != subitem.Identification)
                return false;

            if( PredefinedType != subitem.PredefinedType ) return false;

            if( Status != subitem.Status ) return false;

            if( LongDescription != subitem.LongDescription ) return false;

            return true;
        }

        
        /// <summary>
        /// Feeds the content fields to CRC-32 in constructor order. The enum contributes its Data
        /// tag byte, plus its value byte only when Data is Value, so an unset enum hashes the same
        /// whatever placeholder it holds.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3 /*IfcLabel*/, Entry<IfcId> description_4 /*IfcText*/, Entry<IfcId> objectType_5 /*IfcLabel*/, Entry<IfcId> identification_6 /*IfcIdentifier*/, Entry<IfcProjectOrderTypeEnum> predefinedType_7 /*IfcProjectOrderTypeEnum*/, Entry<IfcId> status_8 /*IfcLabel*/, Entry<IfcId> longDescription_9 /*IfcText*/)
        {
            var c = new Crc32();
            c.Add(name_3);
            c.Add(description_4);
            c.Add(objectType_5);
            c.Add(identification_6);
            c.Add((byte)predefinedType_7.Data);
            if (predefinedType_7.Data == DataEntry.Value)
                c.Add((byte)predefinedType_7.Value);
            c.Add(status_8);
            c.Add(longDescription_9);
            return c.Inverse;
        }

        /// <summary>
        /// An empty result means a project order never hooks onto another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>(); // IfcProjectOrder does not have AddOnTo relations
        }
        
        /// <summary>
        /// Mirrors ComputeContentHash's field order, but each reference goes through AddDeepHash
        /// with Database and addOns instead of being added as a raw entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn)
        {
            var c = new Crc32();
            
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ObjectType, addOns);
            c.AddDeepHash(Database, Identification, addOns);
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                c.Add((byte)PredefinedType.Value);
            c.AddDeepHash(Database, Status, addOns);
            c.AddDeepHash(Database, LongDescription, addOns);
            // The add-ons registered under this id, or null if there are none or addOns is null,
            // are hashed as a set and folded into the result.
            c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns is not null && addOns.TryGetValue(IfcId, out var l)? l:null, addOns, true));

            return c.Inverse;
        }

        /// <summary>
        /// References are compared through Database.DeepEquals across the two databases, the enum
        /// is compared directly, and the add-on sets are compared last, each looked up under its
        /// own object's id.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            if (item is not IfcProjectOrder subitem)
                return false;

            if (Database.DeepEquals(Name, thisAddOns, subitem.Database, subitem.Name, itemAddOns) == false)
                return false;
            if (Database.DeepEquals(Description, thisAddOns, subitem.Database, subitem.Description, itemAddOns) == false)
                return false;
            if (Database.DeepEquals(ObjectType, thisAddOns, subitem.Database, subitem.ObjectType, itemAddOns) == false)
                return false;
            if (Database.DeepEquals(Identification, thisAddOns, subitem.Database, subitem.Identification, itemAddOns) == false)
                return false;
            if( PredefinedType != subitem.PredefinedType ) return false;
            if (Database.DeepEquals(Status, thisAddOns, subitem.Database, subitem.Status, itemAddOns) == false)
                return false;
            if (Database.DeepEquals(LongDescription, thisAddOns, subitem.Database, subitem.LongDescription, itemAddOns) == false)
                return false;
            if (SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var l)?l:null, thisAddOns, subitem.Database, itemAddOns is not null && itemAddOns.TryGetValue(subitem.IfcId, out var r)? r:null, itemAddOns, true) == false)
                return false;

            return true;
        }

    }
}
