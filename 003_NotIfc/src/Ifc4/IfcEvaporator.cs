/*
 * Defines an immutable IFC4 evaporator entity held in an IfcDatabase. It can be built directly,
 * spawned with a fresh id after a guid check, parsed from STEP attribute strings, written back as
 * a STEP line, rebuilt with new geometry, or copied into another database. The public constructor
 * hashes every attribute except the global id and owner history, then registers the instance with
 * AddToDatabase. The private constructor takes a precomputed hash and does not register, so
 * SpawnDeepCopyTo uses it both for an unregistered probe and for a copy it registers itself. Deep
 * copying maps referenced entities first, reuses an equal object already in the target if one
 * exists, and then copies add-ons hooked to this entity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    /// <summary>
    /// Every field is readonly, so changes such as new geometry produce a new instance rather than
    /// mutating this one.
    /// </summary>
    public sealed class IfcEvaporator : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Takes part in the content hash, the deep hash and both comparisons, and is written as
        /// the last STEP attribute.
        /// </summary>
        public readonly Entry<IfcEvaporatorTypeEnum> PredefinedType;

        /// <summary>
        /// Lets callers identify the concrete entity kind without type tests.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcEvaporator;
        }

        //////////////////////////////////////////////////////////////////////////
        // constructor by setting all fields
        public IfcEvaporator(
            IfcDatabase database, IfcId id, QGuid /*1*/ globalId,
            Entry<IfcId> /*1*/ ownerHistory, Entry<IfcId> /*1*/ name,
            Entry<IfcId> /*1*/ description, Entry<IfcId> /*1*/ objectType,
            Entry<IfcId> /*1*/ objectPlacement, Entry<IfcId> /*1*/ representation,
            Entry<IfcId> /*1*/ tag, Entry<IfcEvaporatorTypeEnum> /*1*/ predefinedType)
            : this(database, id, globalId,
                  ownerHistory, name, description,
                  objectType, objectPlacement, representation,
                  tag, predefinedType,
                  ComputeContentHash(
                      name, description,
                      objectType, objectPlacement, representation,
                      tag, predefinedType))
        {
            // Runs only after the chained constructors have set every field and the content hash,
            // so the database receives a fully initialised object.
            AddToDatabase();
        }

        // private constructor for internal other constructors
        IfcEvaporator(
            IfcDatabase database, IfcId id, QGuid /*1*/ globalId,
            Entry<IfcId> /*1*/ ownerHistory, Entry<IfcId> /*1*/ name,
            Entry<IfcId> /*1*/ description, Entry<IfcId> /*1*/ objectType,
            Entry<IfcId> /*1*/ objectPlacement, Entry<IfcId> /*1*/ representation,
            Entry<IfcId> /*1*/ tag, Entry<IfcEvaporatorTypeEnum> /*1*/ predefinedType,
            UInt32 contentHash)
            : base(database, id, globalId,
                  ownerHistory, name, description,
                  objectType, objectPlacement, representation,
                  tag, contentHash)
        {
            // Set after the base constructor returns; the base has already stored the content hash
            // that includes this value.
            PredefinedType = predefinedType;
        }

        //////////////////////////////////////////////////////////////////////////
        // check availability of guid in database, then create and return instance
        public static IfcEvaporator Spawn(
            IfcDatabase db, QGuid /*1*/ globalId,
            Entry<IfcId> /*1*/ ownerHistory, Entry<IfcId> /*1*/ name,
            Entry<IfcId> /*1*/ description, Entry<IfcId> /*1*/ objectType,
            Entry<IfcId> /*1*/ objectPlacement, Entry<IfcId> /*1*/ representation,
            Entry<IfcId> /*1*/ tag, Entry<IfcEvaporatorTypeEnum> /*1*/ predefinedType)
        {
            // check if database already contains guid
            if (db.GetIfcIdForGuid(globalId).HasValue)
                throw new Exception("IfcEvaporator.Spawn : database already contains guid " + globalId.IfcGuid);
            // The id is one past the database's current maximum; for example, if the highest id is
            // 41, the new evaporator gets 42.
            return new IfcEvaporator(
                    db, new IfcId(db.MaxIfcId() + 1), globalId,
                    ownerHistory, name, description,
                    objectType, objectPlacement, representation,
                    tag, predefinedType);
        }

        //////////////////////////////////////////////////////////////////////////
        // create instance by importing from IFC string
        public static (bool, IfcBase ifcBase) TryEvaporatorFromIfcString(
            IfcDatabase database, IfcId id, QGuid /*1*/ globalId, List<string> data)
        {
            // Stays true only if all eight attributes parse; every attribute is still attempted
            // after a failure, so each bad one is reported.
            bool success = true;
            string e;
            // Index 0 is skipped because the global id arrives separately; a list too short for an
            // index yields "$", the STEP unset marker, instead of throwing.
            e = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory;
            if (!e.TryFromIfcString(out ownerHistory))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcEvaporator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e);
                // The Null fallback lets construction go ahead with the remaining attributes after
                // the error is logged.
                ownerHistory = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name;
            if (!e.TryFromIfcString(out name))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcEvaporator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e);
                // Same pattern as above: log the error, clear the flag and fall back to a Null
                // entry.
                name = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description;
            if (!e.TryFromIfcString(out description))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcEvaporator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e);
                description = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType;
            if (!e.TryFromIfcString(out objectType))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcEvaporator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e);
                objectType = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = 5 < data.Count ? data[5] : "$";
            Entry<IfcId> objectPlacement;
            if (!e.TryFromIfcString(out objectPlacement))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcEvaporator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e);
                objectPlacement = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> representation;
            if (!e.TryFromIfcString(out representation))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcEvaporator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e);
                representation = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = 7 < data.Count ? data[7] : "$";
            Entry<IfcId> tag;
            if (!e.TryFromIfcString(out tag))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcEvaporator " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + e);
                tag = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = 8 < data.Count ? data[8] : "$";
            Entry<IfcEvaporatorTypeEnum> predefinedType;
            // The enum attribute uses its own parse overload, and its fallback value is
            // IfcEvaporatorTypeEnum.NULL.
            if (!e.TryFromIfcString(out predefinedType))
            {
                success = false;
                Messages.Handle(Messages.Type.Error,
                    "IfcEvaporator " + id.ToIfcString() + " : " +
                    "Cannot parse Entry<Ifc4.IfcEvaporatorTypeEnum> from " + e);
                predefinedType = new Entry<IfcEvaporatorTypeEnum>(DataEntry.Null, IfcEvaporatorTypeEnum.NULL);
            }

            // The instance is returned and, through the public constructor, registered even when
            // success is false; callers must check the flag.
            return (success, new IfcEvaporator(database, id, globalId,
                ownerHistory, name, description,
                objectType, objectPlacement, representation,
                tag, predefinedType));
        }
        //////////////////////////////////////////////////////////////////////////
        // operations
        public override string ToString()
        {
            // The select-typed attributes (Name, Description, ObjectType and Tag) are serialised
            // through the database, while plain references use their own ToIfcString.
            return
                IfcId.ToIfcString() + "= IFCEVAPORATOR(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ObjectType.SelectToIfcString(Database) + "," +
                ObjectPlacement.ToIfcString() + "," +
                Representation.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() +
                ");";
        }

        /// <summary>
        /// Keeps the same IfcId and GlobalId and replaces only placement and representation; a null
        /// id becomes a Null entry rather than a Value entry holding a null id.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        {
            // Built with the public constructor, so the replacement is hashed again and added to
            // Database.
            return new IfcEvaporator(Database,
                IfcId, GlobalId,
                OwnerHistory, Name, Description, ObjectType,
                new Entry<IfcId>(
                    objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value,
                    objectPlacementId),
                new Entry<IfcId>(
                    representationId.IsNull ? DataEntry.Null : DataEntry.Value,
                    representationId),
                Tag, PredefinedType);
        }

        /// <summary>
        /// Only the inherited references are listed, because PredefinedType is an enum and refers
        /// to no other entity.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
        }

        /// <summary>
        /// part of "export"
        /// </summary>
        /// <param name="map"></param>
        /// <param name="other"></param>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, including this entity's own, is translated through the map before the copy
            // is built in the other database.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name = Name.IfcIdCopy(map);
            Entry<IfcId> description = Description.IfcIdCopy(map);
            Entry<IfcId> objectType = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation = Representation.IfcIdCopy(map);
            Entry<IfcId> tag = Tag.IfcIdCopy(map);

            // The result is discarded because the public constructor already registers the copy in
            // other.
            new IfcEvaporator(other, id, GlobalId,
                ownerHistory, name, description, objectType,
                objectPlacement, representation, tag,
                PredefinedType);
        }

        /// <summary>
        /// spawn a deep copy of this, add it to target, and add it to the map
        /// </summary>
        /// <param name="map"></param>
        /// <param name="thisAddOns"></param>
        /// <param name="target"></param>
        /// <param name="targetAddOns"></param>
        public override void SpawnDeepCopyTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A mapped id means this entity was already copied or matched, so repeated visits add
            // nothing.
            if (map.ContainsKey(IfcId))
            {
                return;
            }

            // Referenced entities are spawned first, so these entries hold target-database ids,
            // which the hash and the duplicate probe below need.
            Entry<IfcId> ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> description =
                Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> objectPlacement =
                ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> representation =
                Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
            Entry<IfcId> tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

            // Keeps the source guid unless the target already uses it, in which case the target
            // issues a new one.
            QGuid id = (target.GetIfcIdForGuid(GlobalId) != null) ? target.SpawnGuid() : GlobalId;
            // The hash is computed from the target-side entries so it can match hashes of objects
            // already stored there.
            UInt32 hash = ComputeContentHash(
                                 name, description,
                                 objectType, objectPlacement, representation,
                                 tag, PredefinedType);
            // The probe has a null database and a Null id and is never registered; it only serves
            // as the lookup key for matching candidates.
            IEnumerable<IfcId> candidates = target.ExistingIfcId(
                new IfcEvaporator(null, IfcId.Null,
                id, ownerHistory, name, description, objectType, objectPlacement,
                representation, tag, PredefinedType, hash));

            if (candidates != null)
            {
                // Sorting by id makes the choice repeatable: the lowest-numbered deep-equal
                // candidate wins.
                foreach (IfcId cid in candidates.OrderBy(x => x.Id))
                {
                    IfcEvaporator c = (IfcEvaporator)target.GetObject(cid);
                    // A hash match alone is not enough; the candidate must also be deep-equal,
                    // including its add-ons in the target.
                    if (DeepEquals(thisAddOns, c, targetAddOns, false))
                    {
                        // The source id is mapped to the existing object, so no new object is
                        // created.
                        map.Add(IfcId, cid);
                        return;
                    }
                }
            }

            // The private constructor reuses the hash computed above, so AddToDatabase must be
            // called explicitly.
            IfcEvaporator other = new IfcEvaporator(target, new IfcId(target.MaxIfcId() + 1), id,
                ownerHistory, name, description, objectType, objectPlacement,
                representation, tag, PredefinedType, hash);
            other.AddToDatabase();

            // The mapping is recorded before add-ons are spawned, so add-ons that refer back to
            // this entity resolve to the new id.
            map.Add(IfcId, other.IfcId);
            if (thisAddOns.TryGetValue(IfcId, out var addOns))
            {
                if (addOns != null)
                {
                    // Add-on ids are resolved in the source database, and ids with no object there
                    // are skipped.
                    foreach (IfcBase targAddOn in from addOnId in addOns select Database.GetObject(addOnId)
                             into addOn
                             where addOn != null
                             select addOn)
                    {
                        // Each add-on is attached to the new target object rather than to this
                        // source entity.
                        targAddOn.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, other.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing, so an evaporator listed as an add-on copies nothing; AddOnTo below
        /// likewise returns no hooks.
        /// </summary>
        public override void SpawnAddOnTo(
            Dictionary<IfcId, IfcId> map,
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IfcDatabase target,
            Dictionary<IfcId, List<IfcId>> targetAddOns,
            IfcId hookId)
        {
        }

        /// <summary>
        /// compare method
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool SameData(IIfcBase item)
        {
            // Shallow identity check: guid and owner history must match, then all remaining
            // attributes must match through SameContent.
            if (item != null)
            {
                if (item is IfcEvaporator other)
                {
                    if (GlobalId == other.GlobalId)
                        if (OwnerHistory == other.OwnerHistory) return SameContent(other);
                }
            }

            return false;
        }

        /// <summary>
        /// compare method
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcEvaporator other)
                {
                    // Entries are compared by value, so references match only when they hold the
                    // same ids, not when they point to equal content; these are the same
                    // attributes the content hash covers.
                    return (
                        Name == other.Name &&
                        Description == other.Description &&
                        ObjectType == other.ObjectType &&
                        ObjectPlacement == other.ObjectPlacement &&
                        Representation == other.Representation &&
                        Tag == other.Tag &&
                        PredefinedType == other.PredefinedType
                    );
                }
            }

            return false;
        }

        /// <summary>
        /// Hashes the same attributes that SameContent compares, so equal content gives equal
        /// hashes; the argument order must stay fixed.
        /// </summary>
        static UInt32 ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcEvaporatorTypeEnum> predefinedType_9)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The presence flag is always hashed, but the enum value only when it is set, so two
            // Null entries hash alike whatever value they hold.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            // The finished CRC value is returned in its inverted form.
            return crc.Inverse;
        }

        /// <summary>
        /// An evaporator is never hooked onto another entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Hashes the content of referenced entities rather than their ids, so equal structures
            // in different databases give the same value.
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);

            List<IfcId> refs;
            // A missing dictionary or no entry for this id gives null, which is passed on to the
            // set hash.
            List<IfcId> addOnRefs = addOns != null && addOns.TryGetValue(IfcId, out refs) ? refs : null;
            // Add-ons are hashed as a set, so their order in the list does not affect the result.
            crc.Add(
                Database.DeepHashExpressSet(addOnRefs, addOns, true) );

            return crc.Inverse;
        }

        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            // A null item or an item of another entity type is never deep-equal.
            if (item == null)
            {
                return false;
            }

            if (!(item is IfcEvaporator other))
            {
                return false;
            }

            // Each reference is compared deeply across the two databases, and the method stops at
            // the first mismatch.
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;

            // The enum entry has nothing to resolve, so it is compared directly.
            if (PredefinedType != other.PredefinedType) return false;

            // refAddOns
            List<IfcId> refs;
            // Each side's add-ons are looked up under its own id in its own dictionary, since the
            // two objects usually have different ids.
            List<IfcId> addOnRefs = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out refs) ? refs : null;

            List<IfcId> otherRefs;
            List<IfcId> otherAddOnRefs = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out otherRefs) ? otherRefs : null;

            // The add-on lists are compared as sets across both databases, so their order does not
            // matter.
            return Database.DeepEqualsExpressSet(addOnRefs, thisAddOns, other.Database, otherAddOnRefs, itemAddOns, true);
        }
    }
}
