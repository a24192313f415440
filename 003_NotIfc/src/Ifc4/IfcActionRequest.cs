/*
 * Models an IFC4 action request held in an IfcDatabase: three optional attributes added to the
 * control attributes, read from STEP argument strings, written back as a STEP line, and copied or
 * deep-copied into another database. The public constructor computes a CRC32 content hash over
 * every attribute except GlobalId and OwnerHistory, then calls AddToDatabase. The private
 * constructor takes a ready hash and adds nothing, so SpawnDeepCopyTo can build an unregistered
 * probe for duplicate lookup and register new instances itself. Equality has three levels:
 * SameData adds guid and owner history to SameContent's attribute check, and DeepEquals follows
 * references and add-ons across databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// An action request: a control with an optional predefined type, status and long description.
    /// </summary>
    /// <remarks>
    /// Definition from step file schema:
    /// ENTITY IfcActionRequest
    ///SUBTYPE OF (IfcControl);
    ///	PredefinedType	:	OPTIONAL IfcActionRequestTypeEnum;
    ///	Status	:	OPTIONAL IfcLabel;
    ///	LongDescription	:	OPTIONAL IfcText;
    ///END_ENTITY;
    /// </remarks>
    public sealed class IfcActionRequest : IfcControl
    {
        #region properties
        /// <summary>
        /// Each Entry pairs a DataEntry state with a value, and the code reads the value only when
        /// Data is DataEntry.Value. PredefinedType carries an enum member itself, while Status and
        /// LongDescription carry an IfcId and are written with SelectToIfcString.
        /// </summary>
        public readonly Entry<IfcActionRequestTypeEnum> PredefinedType; //IfcActionRequestTypeEnum : OPTIONAL :
        public readonly Entry<IfcId> Status; //IfcLabel : OPTIONAL :
        public readonly Entry<IfcId> LongDescription; //IfcText : OPTIONAL :
        #endregion

        #region constructor, factory
        public override IfcClassId ClassId() => IfcClassId.IfcActionRequest;

        /// <summary>
        /// Hashes attributes 3 to 9 first, so two requests that differ only in id, guid or owner
        /// history get the same content hash; the instance is then always added to the given
        /// database.
        /// </summary>
        public IfcActionRequest(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcActionRequestTypeEnum> predefinedType_7,
            Entry<IfcId> status_8, Entry<IfcId> longDescription_9) :
            this(database, id, globalId_1, ownerHistory_2, name_3,
                description_4, objectType_5, identification_6, predefinedType_7,
                status_8, longDescription_9,
                ComputeContentHash(name_3,
                description_4, objectType_5, identification_6, predefinedType_7,
                status_8, longDescription_9))
        {
            // Runs after the chained constructor has assigned all three fields, so the database
            // receives a fully initialised instance.
            AddToDatabase();
        }
        /// <summary>
        /// Adds nothing to the database; callers that want the instance stored must call
        /// AddToDatabase themselves, as SpawnDeepCopyTo does.
        /// </summary>
        private IfcActionRequest(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcActionRequestTypeEnum> predefinedType_7,
            Entry<IfcId> status_8, Entry<IfcId> longDescription_9, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3,
            description_4, objectType_5, identification_6, contentHash)
        {
            PredefinedType = predefinedType_7;
            Status = status_8;
            LongDescription = longDescription_9;
        }

        /// <summary>
        /// Throws rather than reuse a guid already present in db; the new id is one past the
        /// current maximum, so with #41 as the highest id the request becomes #42.
        /// </summary>
        public static IfcActionRequest Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, 
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcActionRequestTypeEnum> predefinedType_7, 
            Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcActionRequest.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcActionRequest(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, status_8, longDescription_9);
        }

        /// <summary>
        /// Index 0 of data is the guid, which the caller has already parsed into globalId_1, so
        /// parsing starts at index 1. An attribute that fails to parse logs an error, falls back to
        /// a Null entry and clears valid. Parsing still continues, and the instance is built and
        /// registered either way.
        /// </summary>
        public static (bool, IfcBase) TryActionRequestFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var valid = true;
            string str;
            // Missing trailing arguments count as "$": with only five elements in data, predefined
            // type, status and long description are all parsed from "$".
            str = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!str.TryFromIfcString(out ownerHistory_2))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!str.TryFromIfcString(out name_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!str.TryFromIfcString(out description_4))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!str.TryFromIfcString(out objectType_5))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 5 ? data[5] : "$";
            Entry<IfcId> identification_6;
            if (!str.TryFromIfcString(out identification_6))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 6 ? data[6] : "$";
            Entry<IfcActionRequestTypeEnum> predefinedType_7;
            // The enum uses the same generic TryFromIfcString; on failure it falls back to
            // IfcActionRequestTypeEnum.NULL in a Null entry.
            if (!str.TryFromIfcString(out predefinedType_7))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcActionRequestTypeEnum> from " + str);
                predefinedType_7 = new Entry<IfcActionRequestTypeEnum>(DataEntry.Null, IfcActionRequestTypeEnum.NULL);
            }
            str = data.Count > 7 ? data[7] : "$";
            Entry<IfcId> status_8;
            if (!str.TryFromIfcString(out status_8))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                status_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 8 ? data[8] : "$";
            Entry<IfcId> longDescription_9;
            if (!str.TryFromIfcString(out longDescription_9))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActionRequest " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                longDescription_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The public constructor registers the instance even when valid is false, so the
            // caller receives a stored, partly Null record together with the flag.
            return (valid, new IfcActionRequest(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7,
                status_8, longDescription_9));
        }

        #endregion

        #region database
        /// <summary>
        /// Writes the STEP line in schema argument order, for example "#12=
        /// IFCACTIONREQUEST(...);". Guid, owner history and the enum use ToIfcString, and the other
        /// entries use SelectToIfcString, which is given the database.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCACTIONREQUEST(" +
                GlobalId.ToIfcString()
                + "," + OwnerHistory.ToIfcString()
                + "," + Name.SelectToIfcString(Database)
                + "," + Description.SelectToIfcString(Database)
                + "," + ObjectType.SelectToIfcString(Database)
                + "," + Identification.SelectToIfcString(Database)
                + "," + PredefinedType.ToIfcString()
                + "," + Status.SelectToIfcString(Database)
                + "," + LongDescription.SelectToIfcString(Database)
                + ");";
        }

        /// <summary>
        /// Yields the base class references first, then Status and LongDescription, each only when
        /// set and not a null id; PredefinedType is an enum value and contributes none.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach(var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if(Status.Data == DataEntry.Value)
            {
                var id = Status.Value;
                if (!id.IsNull)
                    yield return Status.Value;
            }
            if (LongDescription.Data == DataEntry.Value)
            {
                var id = LongDescription.Value;
                if (!id.IsNull)
                    yield return LongDescription.Value;
            }
        }

        /// <summary>
        /// Translates this id and every reference through map while keeping GlobalId and
        /// PredefinedType unchanged. The public constructor registers the copy in other, but map
        /// itself is not updated here and no duplicate check is made.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var identification_6 = Identification.IfcIdCopy(map);
            var status_8 = Status.IfcIdCopy(map);
            var longDescription_9 = LongDescription.IfcIdCopy(map);

            new IfcActionRequest(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType,
                status_8, longDescription_9);
            return;
        }
        /// <summary>
        /// Copies this entity into target, or reuses an equal one, and records the old-to-new id
        /// pair in map.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity already in map has been handled, so it is never copied twice.
            if (map.ContainsKey(IfcId)) return;
            // Referenced entities are spawned first, so the new instance and its hash are built
            // from target-side ids.
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var identification_6 = Identification.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var status_8 = Status.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var longDescription_9 = LongDescription.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            // Keeps the guid unless target already uses it, in which case target supplies a fresh
            // one.
            var guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            // Hashed from the target-side entries, matching what the public constructor would
            // compute for the same values.
            var hash = ComputeContentHash(name_3, description_4, objectType_5, identification_6, PredefinedType,
                status_8, longDescription_9);
            // find matching existing one
            var existing = target.ExistingIfcId(new IfcActionRequest(null, IfcId.Null, guid, ownerHistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType,
                status_8, longDescription_9, hash));
            // Candidates with a matching hash are checked in ascending id order, so the lowest
            // deep-equal id in target wins and is mapped instead of creating a new entity.
            if (existing != null)
            {
                foreach(var id in existing.OrderBy(x => x.Id))
                {
                    var item = (IfcActionRequest)target.GetObject(id);
                    if(DeepEquals(thisAddOns, item, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            // No equal entity exists in target, so a new one takes the next free id there and must
            // be registered explicitly, because the private constructor skips AddToDatabase.
            var newInstance = new IfcActionRequest(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType,
                status_8, longDescription_9, hash);
            newInstance.AddToDatabase();
            // The mapping is recorded before add-ons are spawned, so add-ons spawned next can
            // already find this entity's new id in map.
            map.Add(IfcId, newInstance.IfcId);
            // Add-ons listed for this id in the source are respawned onto the new instance; null
            // lists and ids that no longer resolve in the source database are skipped.
            if (thisAddOns.TryGetValue(IfcId, out var items))
            {
                if (items != null)
                {
                    foreach (var i in items.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        i.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// An action request does nothing when spawned as another entity's add-on, and AddOnTo
        /// below reports no hook entities.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {}

        /// <summary>
        /// Requires equal guid and owner history first, then defers to SameContent for the other
        /// attributes.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcActionRequest typed && GlobalId == typed.GlobalId && OwnerHistory == typed.OwnerHistory)
                return SameContent(typed);
            return false;
        }

        /// <summary>
        /// Compares entries with ==, without following referenced entities; guid and owner history
        /// are ignored here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcActionRequest typed 
                && Name == typed.Name && Description == typed.Description && ObjectType == typed.ObjectType && Identification == typed.Identification
                && PredefinedType == typed.PredefinedType && Status == typed.Status && LongDescription == typed.LongDescription)
                return true;
            return false;
        }

        /// <summary>
        /// The state byte of the enum entry is always hashed, but its value only when set, so two
        /// unset entries hash alike whatever value they hold. The result is taken from crc.Inverse.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, 
            Entry<IfcActionRequestTypeEnum> predefinedType_7, Entry<IfcId> status_8, Entry<IfcId> longDescription_9)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(identification_6);
            crc.Add((byte)predefinedType_7.Data);
            if (predefinedType_7.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_7.Value);
            crc.Add(status_8);
            crc.Add(longDescription_9);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        #endregion

        #region deep comparison
        /// <summary>
        /// Follows the same attribute order as ComputeContentHash, but referenced entities
        /// contribute their own deep hash. The hash of this entity's add-on set is added last; it
        /// is null when addOns is null or has no entry for this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, Identification, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            crc.AddDeepHash(Database, Status, addOns);
            crc.AddDeepHash(Database, LongDescription, addOns);
            List<IfcId> addOnList = null;
            if(addOns != null && addOns.TryGetValue(IfcId, out var v))
            {
                addOnList = v;
            }
            crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Stops at the first attribute that differs. Each referenced attribute is compared across
        /// the two databases, while PredefinedType is compared directly as a value.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var typed = item as IfcActionRequest;
            if (typed == null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(Identification, thisAddOns, typed.Database, typed.Identification, itemAddOns))
                return false;
            if (PredefinedType != typed.PredefinedType)
                return false;
            if (!Database.DeepEquals(Status, thisAddOns, typed.Database, typed.Status, itemAddOns))
                return false;
            if (!Database.DeepEquals(LongDescription, thisAddOns, typed.Database, typed.LongDescription, itemAddOns))
                return false;
            {
                // A missing add-on dictionary or entry leaves its list null before
                // DeepEqualsExpressSet compares the two sides.
                List<IfcId> a = null, b = null;
                if (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var v1))
                {
                    a = v1;
                }
                if (itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var v2))
                {
                    b = v2;
                }
                return Database.DeepEqualsExpressSet(a, thisAddOns, typed.Database, b, itemAddOns, true);
            }
        }
        #endregion
    }
}
