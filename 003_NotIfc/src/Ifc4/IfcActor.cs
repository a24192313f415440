/*
 * Models an IFC4 actor in an IfcDatabase: the object attributes plus TheActor, a select entry that
 * refers to another entity. It is parsed from STEP arguments, written back as a STEP line, copied,
 * and deep-copied into another database, reusing a deep-equal entity already there when one
 * exists. The class is not sealed, and its protected constructor takes a precomputed hash without
 * registering, so subclasses can chain to it. SameContent and DeepEquals also require the other
 * item's ClassId to be IfcActor. IsActingUpon finds the assignment relationships that point at
 * this actor by scanning the database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// An actor: an object that refers to the person or organization acting in the model.
    /// The assignments it acts upon are found through IsActingUpon.
    /// </summary>
    public class IfcActor : IfcObject
    {
        #region properties
        /// <summary>
        /// Parsed with TrySelectFromIfcString and written with SelectToIfcString; it counts as a
        /// reference only when set and not a null id.
        /// </summary>
        public readonly Entry<IfcId> TheActor; //Actor : IfcActorSelect :
        #endregion

        #region constructor, factory
        /// <summary>
        /// The comparisons below test the other item's ClassId against this value, so an instance
        /// reporting a different ClassId never matches a plain actor.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcActor;

        /// <summary>
        /// Hashes name, description, object type and TheActor, then always adds the instance to the
        /// given database.
        /// </summary>
        public IfcActor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6) :
            this(database, id, globalId_1, ownerHistory_2, name_3,
                description_4, objectType_5, theActor_6, 
                ComputeContentHash(name_3,
                description_4, objectType_5, theActor_6))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Adds nothing to the database, so SpawnDeepCopyTo can use it for an unregistered probe
        /// and register new instances itself.
        /// </summary>
        protected IfcActor(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3,
            description_4, objectType_5, contentHash)
        {
            TheActor = theActor_6;
        }

        /// <summary>
        /// Throws when db already holds the guid; otherwise the actor takes the id one past the
        /// current maximum.
        /// </summary>
        public static IfcActor Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3,
            Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> theActor_6)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcActor.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcActor(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6);
        }

        /// <summary>
        /// Index 0 of data is the already parsed guid; a missing argument is read as "$". A failed
        /// attribute logs an error, becomes Null and clears valid, but the actor is still
        /// constructed and registered.
        /// </summary>
        public static (bool, IfcBase) TryActorFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var valid = true;
            string str;
            str = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!str.TryFromIfcString(out ownerHistory_2))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!str.TryFromIfcString(out name_3))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!str.TryFromIfcString(out description_4))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!str.TryFromIfcString(out objectType_5))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = data.Count > 5 ? data[5] : "$";
            Entry<IfcId> theActor_6;
            // Unlike the plain references above, the select form is given the database while
            // parsing.
            if (!str.TrySelectFromIfcString(database, out theActor_6))
            {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcActor " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + str);
                theActor_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (valid, new IfcActor(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theActor_6));
        }

        #endregion

        #region database
        /// <summary>
        /// Writes "#id= IFCACTOR(...);" with the six arguments in schema order.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCACTOR(" + GlobalId.ToIfcString()
                + "," + OwnerHistory.ToIfcString()
                + "," + Name.SelectToIfcString(Database)
                + "," + Description.SelectToIfcString(Database)
                + "," + ObjectType.SelectToIfcString(Database)
                + "," + TheActor.SelectToIfcString(Database)
                + ");";
        }

        /// <summary>
        /// Base class references come first, followed by TheActor when set and not null.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
            {
                yield return id;
            }
            if (TheActor.Data == DataEntry.Value)
            {
                var id = TheActor.Value;
                if (!id.IsNull)
                    yield return TheActor.Value;
            }
        }

        /// <summary>
        /// Every id is translated through map and GlobalId is kept; map itself is not updated, and
        /// the public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var theActor_6 = TheActor.IfcIdCopy(map);

            new IfcActor(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, theActor_6);
            return;
        }

        /// <summary>
        /// References are spawned into target first, and the guid is replaced only when target
        /// already uses it. The lowest-id deep-equal match in target is reused and mapped;
        /// otherwise a new actor is added with the next free id. The mapping is recorded before
        /// this actor's add-ons are respawned onto the new id.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId)) return;
            var ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var theActor_6 = TheActor.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            var guid = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
            var hash = ComputeContentHash(name_3, description_4, objectType_5, theActor_6);
            // find matching existing one
            var existing = target.ExistingIfcId(new IfcActor(null, IfcId.Null, guid, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, hash));
            if (existing != null)
            {
                foreach(var id in existing.OrderBy(x => x.Id))
                {
                    var item = (IfcActor)target.GetObject(id);
                    if(DeepEquals(thisAddOns, item, targetAddOns, false))
                    {
                        map.Add(IfcId, id);
                        return;
                    }
                }
            }
            var newInstance = new IfcActor(target, new IfcId(target.MaxIfcId() + 1), guid, ownerHistory_2, name_3, description_4, objectType_5, theActor_6, hash);
            newInstance.AddToDatabase();
            map.Add(IfcId, newInstance.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out var items))
            {
                if(items != null)
                {
                    foreach(var i in items.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        i.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, newInstance.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// An actor does nothing when spawned as another entity's add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {}

        /// <summary>
        /// Guid and owner history must match before SameContent checks the remaining attributes.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcActor typed && GlobalId == typed.GlobalId && OwnerHistory == typed.OwnerHistory)
                return SameContent(typed);
            return false;
        }

        /// <summary>
        /// The ClassId test stops an instance whose ClassId differs from IfcActor from counting as
        /// equal, even when it is an IfcActor by type.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcActor typed && IfcClassId.IfcActor == typed.ClassId()
                && Name == typed.Name && Description == typed.Description && ObjectType == typed.ObjectType && TheActor == typed.TheActor)
                return true;
            return false;
        }

        /// <summary>
        /// Covers the same attributes that SameContent compares, leaving out guid and owner
        /// history.
        /// </summary>
        static private uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> theActor_6)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(theActor_6);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        #endregion

        #region deep comparison
        /// <summary>
        /// Referenced entities contribute their deep hash, and the add-on set for this id is hashed
        /// last; it is null when there is no entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, TheActor, addOns);
            List<IfcId> addOnList = null;
            if (addOns != null && addOns.TryGetValue(IfcId, out var v))
            {
                addOnList = v;
            }
            crc.Add(Database.DeepHashExpressSet(addOnList, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// The checks run in order: null, type, ClassId, then each reference across the two
        /// databases, and finally the add-on lists, which are null where absent.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var typed = item as IfcActor;
            if (typed == null)
                return false;
            if (IfcClassId.IfcActor != typed.ClassId())
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(TheActor, thisAddOns, typed.Database, typed.TheActor, itemAddOns))
                return false;
            {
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

        #region inverses
        /// <summary>
        /// Each enumeration scans every IfcRelAssignsToActor in the database, so it reflects the
        /// database at that moment. Only relationships whose RelatingActor is set and equal to this
        /// IfcId are returned.
        /// </summary>
        public IEnumerable<IfcRelAssignsToActor> IsActingUpon => Database.GetAllEntitiesOfType(IfcClassId.IfcRelAssignsToActor).Select(x => (IfcRelAssignsToActor)x)
            .Where(x => x.RelatingActor.Data == DataEntry.Value && x.RelatingActor.Value == IfcId);
        #endregion

    }
}
