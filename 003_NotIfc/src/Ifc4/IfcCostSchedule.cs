/*
 * Represents one IFCCOSTSCHEDULE entity inside an IfcDatabase. It holds four attributes of its own
 * on top of those it inherits from IfcControl. An entity can be created fresh, parsed from STEP
 * attribute strings, written back as a STEP line, or copied into another database. The public
 * constructor registers the entity in its database, while the private constructor builds an
 * unregistered instance that serves as a lookup probe. Copying between databases goes through a
 * shared map from source to target ids: referenced entities are spawned first, and a content hash
 * plus a deep comparison decide whether an existing target entity can be reused.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Obtevia;


namespace NotIfc.Ifc4
{
    /// <summary>
    /// Only PredefinedType holds an enum. The other three fields store IfcId entries, which
    /// ReferencedIfcIds, AddCopyTo and SpawnDeepCopyTo treat as references to other entities.
    /// </summary>
    public sealed class IfcCostSchedule : IfcControl
    {
        /// <summary>
        /// Refers to no entity, so it is compared by value in DeepEquals and is carried over
        /// unchanged when copying.
        /// </summary>
        public readonly Entry<IfcCostScheduleTypeEnum> PredefinedType;

        /// <summary>
        /// An entry pointing at another entity, like SubmittedOn and UpdateDate; ReferencedIfcIds
        /// yields it only when it carries a non-null value.
        /// </summary>
        public readonly Entry<IfcId>                   Status;

        public readonly Entry<IfcId>                   SubmittedOn;

        public readonly Entry<IfcId>                   UpdateDate;


        public override IfcClassId ClassId() => IfcClassId.IfcCostSchedule;


        /// <summary>
        /// Computes the content hash from attributes 3 to 10 before chaining, so GlobalId and
        /// OwnerHistory stay out of the hash and two entities that differ only in those share a
        /// hash.
        /// </summary>
        public IfcCostSchedule(IfcDatabase         database,
                               IfcId               id,
                               QGuid               globalId_1,
                               Entry<IfcId>        ownerHistory_2,
                               Entry<IfcId>        name_3,
                               Entry<IfcId>        description_4,
                               Entry<IfcId>        objectType_5,
                               Entry<IfcId>        identification_6,
                               Entry<IfcCostScheduleTypeEnum> predefinedType_7,
                               Entry<IfcId>        status_8,
                               Entry<IfcId>        submittedOn_9,
                               Entry<IfcId>        updateDate_10)

            : this(database, id, globalId_1,
                   ownerHistory_2, name_3, description_4, objectType_5, identification_6,
                   predefinedType_7, status_8, submittedOn_9, updateDate_10,
                   computeContentHash:   IfcCostSchedule.ComputeContentHash(name_3, description_4, objectType_5, identification_6,
                                                                            predefinedType_7, status_8, submittedOn_9, updateDate_10))
        {
            // Runs after the chained constructor has assigned every field, so the database
            // receives a complete entity.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not call AddToDatabase. This lets SpawnDeepCopyTo
        /// build a probe with a null database and IfcId.Null without registering it, and reuse the
        /// same hash for the entity it finally creates.
        /// </summary>
        IfcCostSchedule(IfcDatabase         database,
                        IfcId               id,
                        QGuid               globalId_1,
                        Entry<IfcId>        ownerHistory_2,
                        Entry<IfcId>        name_3,
                        Entry<IfcId>        description_4,
                        Entry<IfcId>        objectType_5,
                        Entry<IfcId>        identification_6,
                        Entry<IfcCostScheduleTypeEnum> predefinedType_7,
                        Entry<IfcId>        status_8,
                        Entry<IfcId>        submittedOn_9,
                        Entry<IfcId>        updateDate_10,
                        uint computeContentHash)
            : base( database, id, globalId_1,
                    ownerHistory_2, name_3, description_4, objectType_5, identification_6,
                    computeContentHash)
        {
            PredefinedType  = predefinedType_7;
            Status          = status_8;
            SubmittedOn     = submittedOn_9;
            UpdateDate      = updateDate_10;
        }

        public static IfcCostSchedule Spawn(IfcDatabase         db,
                                      QGuid               globalId_1,
                                      Entry<IfcId>        ownerHistory_2,
                                      Entry<IfcId>        name_3,
                                      Entry<IfcId>        description_4,
                                      Entry<IfcId>        objectType_5,
                                      Entry<IfcId>        identification_6,
                                      Entry<IfcCostScheduleTypeEnum> predefinedType_7,
                                      Entry<IfcId>        status_8,
                                      Entry<IfcId>        submittedOn_9,
                                      Entry<IfcId>        updateDate_10) 
        {
            // A guid may appear only once per database, so a duplicate throws instead of creating
            // a second entity.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcCostSchedule.Spawn : database already contains guid "+ globalId_1.IfcGuid);

            // The new id is one above the current maximum: a database whose largest id is 41 gives
            // this entity id 42. The public constructor then adds it to db.
            return new IfcCostSchedule( db, new IfcId( db.MaxIfcId() + 1), globalId_1,
                                  ownerHistory_2, name_3, description_4, objectType_5, identification_6,  
                                  predefinedType_7, status_8, submittedOn_9, updateDate_10);
        } 

        /// <summary>
        /// Reads attributes 2 to 10 from data[1] to data[9]; data[0] is not read here because the
        /// guid arrives already parsed as globalId_1. Each attribute is parsed on its own, so one
        /// bad value does not stop the rest.
        /// </summary>
        public static ValueTuple<bool, IfcBase> TryCostScheduleFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string d;
            var result = true;

            // An index past the end of data is read as "$", the STEP null. For example, with
            // data.Count of 5 the attributes at indices 5 to 9 are all parsed from "$".
            d = (1 < data.Count) ? data[1] : "$";
            Entry<IfcId>        ownerHistory_2;
            if (!ImportIO.TryFromIfcString(d, out ownerHistory_2))
            {
                // A parse failure reports an error and substitutes a null entry, but the entity is
                // still built. The caller learns of the failure only through the false first item
                // of the returned tuple.
                result = false;
                Messages.Handle( Messages.Type.Error, "IfcCostSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            } 

            d = (2 < data.Count) ? data[2] : "$";
            Entry<IfcId>        name_3;
            if (!ImportIO.TryFromIfcString(d, out name_3))
            {
                result = false;
                Messages.Handle( Messages.Type.Error, "IfcCostSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            } 

            d = (3 < data.Count) ? data[3] : "$";
            Entry<IfcId>        description_4;
            if (!ImportIO.TryFromIfcString(d, out description_4))
            {
                result = false;
                Messages.Handle( Messages.Type.Error, "IfcCostSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            } 

            d = (4 < data.Count) ? data[4] : "$";
            Entry<IfcId>        objectType_5;
            if (!ImportIO.TryFromIfcString(d, out objectType_5))
            {
                result = false;
                Messages.Handle( Messages.Type.Error, "IfcCostSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            } 

            d = (5 < data.Count) ? data[5] : "$";
            Entry<IfcId>        identification_6;
            if (!ImportIO.TryFromIfcString(d, out identification_6))
            {
                result = false;
                Messages.Handle( Messages.Type.Error, "IfcCostSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                identification_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            } 

            d = (6 < data.Count) ? data[6] : "$";
            Entry<IfcCostScheduleTypeEnum>        predefinedType_7;
            if (!ImportIO.TryFromIfcString(d, out predefinedType_7))
            {
                result = false;
                Messages.Handle( Messages.Type.Error, "IfcCostSchedule " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcCostScheduleTypeEnum> from " + d);
                // The enum falls back to its NULL member, just as the reference attributes fall
                // back to IfcId.Null.
                predefinedType_7 = new Entry<IfcCostScheduleTypeEnum>(DataEntry.Null, IfcCostScheduleTypeEnum.NULL);
            } 

            d = (7 < data.Count) ? data[7] : "$";
            Entry<IfcId>        status_8;
            if (!ImportIO.TryFromIfcString(d, out status_8))
            {
                result = false;
                Messages.Handle( Messages.Type.Error, "IfcCostSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                status_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            } 

            d = (8 < data.Count) ? data[8] : "$";
            Entry<IfcId>        submittedOn_9;
            if (!ImportIO.TryFromIfcString(d, out submittedOn_9))
            {
                result = false;
                Messages.Handle( Messages.Type.Error, "IfcCostSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                submittedOn_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            } 

            d = (9 < data.Count) ? data[9] : "$";
            Entry<IfcId>        updateDate_10;
            if (!ImportIO.TryFromIfcString(d, out updateDate_10))
            {
                result = false;
                Messages.Handle( Messages.Type.Error, "IfcCostSchedule " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + d);
                updateDate_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            } 

            // Uses the public constructor, so the entity is added to the database even when result
            // is false.
            var c = new IfcCostSchedule( database, id, globalId_1,
                                      ownerHistory_2, name_3, description_4, objectType_5, identification_6,
                                      predefinedType_7, status_8, submittedOn_9, updateDate_10);
            return (result, c);
        }

        public override string ToString()
        {
            // Emits attributes in STEP order. GlobalId, OwnerHistory and the enum are written with
            // ToIfcString, while the other attributes go through SelectToIfcString with the
            // database passed in.
            return this.IfcId.ToIfcString() + "= IFCCOSTSCHEDULE("
                    + GlobalId.           ToIfcString()                    + ","
                    + OwnerHistory.       ToIfcString()                    + ","
                    + Name.               SelectToIfcString(Database)      + ","
                    + Description.        SelectToIfcString(Database)      + ","
                    + ObjectType.         SelectToIfcString(Database)      + ","
                    + Identification.     SelectToIfcString(Database)      + ","
                    + PredefinedType.     ToIfcString()                    + ","
                    + Status.             SelectToIfcString(Database)      + ","
                    + SubmittedOn.        SelectToIfcString(Database)      + ","
                    + UpdateDate.         SelectToIfcString(Database)      + ");";
        }

        /// <summary>
        /// Yields the inherited references first, then the three own reference attributes in
        /// declaration order. Entries that are not in the Value state, or that hold a null IfcId,
        /// are skipped.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var i in base.ReferencedIfcIds()) yield return i;

            IfcId z;
            if ( Status.Data == DataEntry.Value) { z = Status.Value; if (!(z.IsNull)) yield return Status.Value; }
            if ( SubmittedOn.Data == DataEntry.Value) { z = SubmittedOn.Value; if (!(z.IsNull)) yield return SubmittedOn.Value; }
            if ( UpdateDate.Data == DataEntry.Value) { z = UpdateDate.Value; if (!(z.IsNull)) yield return UpdateDate.Value; }
            yield break;
        }

        /// <summary>
        /// Translates the own id and each reference entry through map via IfcIdCopy. The guid and
        /// the enum are carried over unchanged, and the public constructor adds the copy to other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var i = IfcId.IfcIdCopy(map);
            var p1  = OwnerHistory.IfcIdCopy(map);
            var p2  = Name.IfcIdCopy(map);
            var p3  = Description.IfcIdCopy(map);
            var p4  = ObjectType.IfcIdCopy(map);
            var p5  = Identification.IfcIdCopy(map);
            var p6  = Status.IfcIdCopy(map);
            var p7  = SubmittedOn.IfcIdCopy(map);
            var p8  = UpdateDate.IfcIdCopy(map);
            new IfcCostSchedule( other, i, GlobalId,
                                  p1, p2, p3, p4, p5,
                                  PredefinedType, p6, p7, p8);
        }


        public override void SpawnDeepCopyTo( Dictionary<IfcId, IfcId> map,
                                              Dictionary<IfcId, List<IfcId>> thisAddOns,
                                              IfcDatabase target,
                                              Dictionary<IfcId, List<IfcId>> targetAddOns )
        {
            // Returning early when this entity is already mapped keeps an entity reached through
            // several referrers from being copied twice.
            if ( map.ContainsKey(this.IfcId) ) return;

            // Referenced entities are spawned before this one, so p1 to p8 already hold
            // target-side ids. The content hash and the deep comparison below depend on that.
            var p1 = OwnerHistory.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var p2 = Name.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var p3 = Description.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var p4 = ObjectType.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var p5 = Identification.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var p6 = Status.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var p7 = SubmittedOn.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );
            var p8 = UpdateDate.IfcIdSpawn( Database, thisAddOns, target, targetAddOns, map );

            // When the target already uses this guid, a guid from target.SpawnGuid is used
            // instead, keeping guids unique in the target.
            var guid = (target.GetIfcIdForGuid(GlobalId).HasValue)
                        ? target.SpawnGuid()
                        : GlobalId;
            // The hash is taken over the translated ids, so it lines up with target entities whose
            // references are those same target ids.
            var ch = IfcCostSchedule.ComputeContentHash( p2, p3, p4, p5, PredefinedType, p6, p7, p8);
            // The probe has a null database and a null id and is never registered. It only carries
            // the hash and attributes that ExistingIfcId needs to return candidate ids; the code
            // also handles a null result.
            var matches = target.ExistingIfcId(
                    new IfcCostSchedule(null, NotIfc.IfcId.Null, guid, p1, p2, p3, p4, p5,  PredefinedType, p6, p7, p8, computeContentHash: ch) );
                    
            if (matches != null)
                // Sorting is to ensure consistency with entity generation order in STEP file
                foreach (var i in matches.OrderBy(x => x.Id))
                {
                    IfcCostSchedule isMatch = (IfcCostSchedule) target.GetObject(i);
                    // Compares this source entity, including its add-ons, against the candidate in
                    // the target. The first match in ascending id order is reused, and then
                    // neither a new entity nor any add-on is spawned.
                    if (this.DeepEquals( thisAddOns, isMatch, targetAddOns ))
                    {
                        map.Add( this.IfcId, i);
                        return;
                    }
                }

            // No candidate matched, so a new entity takes the next free id in the target and
            // reuses the precomputed hash.
            var created = new IfcCostSchedule(target, new IfcId(target.MaxIfcId() + 1), guid,
                                              p1, p2, p3, p4, p5, PredefinedType, p6, p7, p8, computeContentHash: ch);
            created.AddToDatabase();

            // The mapping is recorded before add-ons are spawned, so any add-on that looks this
            // entity up in map finds its target id.
            map.Add( this.IfcId, created.IfcId);

            // Each add-on id listed for this entity that resolves to an object in the source
            // database is spawned into the target and hooked onto the new entity's id. Ids that
            // resolve to null are skipped.
            if (thisAddOns.TryGetValue( this.IfcId, out List<IfcId> addOns) && null != addOns)
            {
                foreach (var i in addOns.Select((id) => this.Database.GetObject(id)).Where((x) => null != x))
                    i.SpawnAddOnTo( map, thisAddOns, target, targetAddOns, created.IfcId);
            }
        }

        /// <summary>
        /// Left empty, and AddOnTo yields no ids, so this entity does nothing when asked to spawn
        /// as an add-on of another entity.
        /// </summary>
        public override void SpawnAddOnTo( Dictionary<IfcId, IfcId> map,
                                            Dictionary<IfcId, List<IfcId>> thisAddOns,
                                            IfcDatabase target,
                                            Dictionary<IfcId, List<IfcId>> targetAddOns,
                                            IfcId hookId )
        {
        }

        /// <summary>
        /// Adds guid and owner history on top of SameContent. Two entities with identical
        /// attributes but different guids are therefore SameContent but not SameData.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (null == item) return false;

            var b = item as IfcCostSchedule;
            return ((null != b)
                /* properies of IIfcBase */
                && GlobalId         == b.GlobalId
                && OwnerHistory     == b.OwnerHistory
                && SameContent(b));
        }
        /// <summary>
        /// Compares the same eight attributes that ComputeContentHash feeds, using entry equality
        /// without following references into the referenced entities.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (null == item) return false;

            var b = item as IfcCostSchedule;
            return ((null != b)
                /* properies of IfcRoot */
                && Name                 == b.Name
                && Description          == b.Description
                && ObjectType           == b.ObjectType
                && Identification       == b.Identification
                 /* properies of IfcCostSchedule */
                && PredefinedType       == b.PredefinedType
                && Status               == b.Status
                && SubmittedOn          == b.SubmittedOn
                && UpdateDate           == b.UpdateDate);
        }

        /// <summary>
        /// Feeds the attributes in the same order that SameContent compares them, and leaves out
        /// GlobalId and OwnerHistory.
        /// </summary>
        static uint ComputeContentHash( Entry<IfcId>        name_3,
                                      Entry<IfcId>        description_4,
                                      Entry<IfcId>        objectType_5,
                                      Entry<IfcId>        identification_6,
                                        Entry<IfcCostScheduleTypeEnum> predefinedType_7,
                                      Entry<IfcId>        status_8,
                                      Entry<IfcId>        submittedOn_9,
                                      Entry<IfcId>        updateDate_10)
        {
            var crc32 = new Crc32();

            crc32.Add( name_3);
            crc32.Add( description_4);
            crc32.Add( objectType_5);
            crc32.Add( identification_6);
            // The enum entry is hashed as its Data state as a byte, plus the enum value as a byte
            // only when Data is Value. An omitted or null enum therefore contributes only its
            // state.
            crc32.Add((byte) predefinedType_7.Data);
            if ( predefinedType_7.Data == DataEntry.Value) crc32.Add((byte) predefinedType_7.Value);
            crc32.Add( status_8);
            crc32.Add( submittedOn_9);
            crc32.Add( updateDate_10);
            return crc32.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() {return Enumerable.Empty<IfcId>();}

        
        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference through the database via
        /// AddDeepHash. It then folds in a hash of this entity's add-on list, taken from addOns by
        /// IfcId, or null when addOns is null or has no entry.
        /// </summary>
        public override uint DeepHash( Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            crc32.AddDeepHash( Database, Name, addOns);
            crc32.AddDeepHash( Database, Description, addOns);
            crc32.AddDeepHash( Database, ObjectType, addOns);
            crc32.AddDeepHash( Database, Identification, addOns);
            crc32.Add((byte) PredefinedType.Data);
            // The enum is treated as in ComputeContentHash: the state byte, then the value byte
            // only when a value is present.
            if ( PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            crc32.AddDeepHash( Database, Status, addOns);
            crc32.AddDeepHash( Database, SubmittedOn, addOns);
            crc32.AddDeepHash( Database, UpdateDate, addOns);
            // The add-on list is hashed with recursion through addOns, and with the flag set so
            // the method is called on the Ifc entities themselves.
            crc32.Add( SharedDeepComparison.DeepHashExpressSet(
              this.Database, 
              ( (addOns != null) && addOns.TryGetValue(this.IfcId, out List<IfcId> list) ) ? list : null,
              addOns, /* recurse in deepHash         */
              true /* call method on Ifc entities */));

            return crc32.Inverse;
        }
        
        /// <summary>
        /// Checks the same attributes in the same order as DeepHash and returns false at the first
        /// difference. When adding an attribute, keep both methods in step so that deeply equal
        /// entities also hash alike.
        /// </summary>
        public override bool DeepEquals(    Dictionary<IfcId, List<IfcId>> thisAddOns,
                                            IIfcBase item,
                                            Dictionary<IfcId, List<IfcId>> itemAddOns,
                                            bool callAsAddOn = false)
        {
            if ( item == null) return false;

            var b = item as IfcCostSchedule;
            if ( null == b) return false;

            // References are compared through each side's own database, so the two entities may
            // live in different databases under different ids.
            if (! Database.DeepEquals( Name, thisAddOns, b.Database, b.Name, itemAddOns)) return false;
            if (! Database.DeepEquals( Description, thisAddOns, b.Database, b.Description, itemAddOns)) return false;
            if (! Database.DeepEquals( ObjectType, thisAddOns, b.Database, b.ObjectType, itemAddOns)) return false;
            if (! Database.DeepEquals( Identification, thisAddOns, b.Database, b.Identification, itemAddOns)) return false;
            // The enum refers to no entity, so plain entry equality is enough here.
            if ( PredefinedType != b.PredefinedType) return false;
            if (! Database.DeepEquals( Status, thisAddOns, b.Database, b.Status, itemAddOns)) return false;
            if (! Database.DeepEquals( SubmittedOn, thisAddOns, b.Database, b.SubmittedOn, itemAddOns)) return false;
            if (! Database.DeepEquals( UpdateDate, thisAddOns, b.Database, b.UpdateDate, itemAddOns)) return false;
            // Compares the add-on lists last. Each list is taken from its own side's add-on map by
            // that side's IfcId, or null when the map is null or has no entry.
            if (! SharedDeepComparison.DeepEqualsExpressSet(
              this.Database,
              ( (thisAddOns != null) && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisList) ) ? thisList : null,
              thisAddOns,
              b.Database,
              ( (itemAddOns != null) && itemAddOns.TryGetValue(b.IfcId, out List<IfcId> itemList) ) ? itemList : null,
              itemAddOns,
              true /* call method on Ifc entities */)) return false;

            // Reached only when every attribute and the add-on lists matched.
            return true;
        }
    }
}
