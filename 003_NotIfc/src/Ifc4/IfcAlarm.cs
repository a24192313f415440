/*
 * Defines the alarm entity of an IFC4 model database: it is built from parsed file fields or
 * created fresh, written back as a STEP line, and copied between databases. The public constructor
 * computes a content hash over everything except the guid and owner history, then registers the
 * object. The private constructor stores fields only, so it can build unregistered probe objects
 * or accept a precomputed hash. Deep copying first spawns referenced entities into the target,
 * then reuses an equivalent target alarm when one deep-compares equal, otherwise clones and
 * attaches this alarm's add-ons. DeepHash and DeepEquals walk the same fields in the same order,
 * including add-on sets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4
{
    public sealed class IfcAlarm : IfcDistributionControlElement
    {
        /// <summary>
        /// Only attribute beyond the inherited product fields; it is a plain enum entry rather than
        /// an id, so copy and spawn paths pass it through unchanged.
        /// </summary>
        public readonly Entry<IfcAlarmTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcAlarm;

        /// <summary>
        /// Every instance built through this constructor is added to its database once construction
        /// finishes, so callers must not register it again.
        /// </summary>
        public IfcAlarm(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAlarmTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
            => AddToDatabase();

        /// <summary>
        /// Does not call AddToDatabase, which lets SpawnDeepCopyTo build a probe object with a null
        /// database and build its clone with a hash it has already computed.
        /// </summary>
        private IfcAlarm(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAlarmTypeEnum> predefinedType_9, uint contentHash)
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Allocates the next free id, e.g. a database whose MaxIfcId is 41 gives the alarm id 42;
        /// throws instead when the guid is already used in that database.
        /// </summary>
        public static IfcAlarm Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAlarmTypeEnum> predefinedType_9)
        {
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcAlarm.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcAlarm(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Field 0 holds the guid, passed in already parsed, so attributes are read from indices 1
        /// to 8; a short list such as Count 5 makes indices 5 to 8 fall back to "$", the STEP
        /// notation for an unset attribute.
        /// </summary>
        public static (bool, IfcBase) TryAlarmFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string s;
            // A field that fails to parse is reported, replaced by a null entry and marks the
            // result not ok, but parsing continues so every bad field is reported and an object is
            // still returned.
            s = data.Count > 1 ? data[1] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 2 ? data[2] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 3 ? data[3] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 4 ? data[4] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 5 ? data[5] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 6 ? data[6] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 7 ? data[7] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = data.Count > 8 ? data[8] : "$"; if(!ImportIO.TryFromIfcString(s, out Entry<IfcAlarmTypeEnum> predefinedType_9)) { ok = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcAlarm " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcAlarmTypeEnum> from " + s); predefinedType_9 = new Entry<IfcAlarmTypeEnum>(DataEntry.Null, IfcAlarmTypeEnum.NULL); }
            // The object is built and registered even when ok is false, so callers must check the
            // flag themselves.
            return (ok, new IfcAlarm(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }


        /// <summary>
        /// Writes the entity as a STEP data line; the select-typed fields go through
        /// SelectToIfcString with the database, while plain references and the enum are written
        /// directly.
        /// </summary>
        public override string ToString() =>
              ImportIO.ToIfcString(IfcId) + "= IFCALARM("
            + global::ImportIO.ToIfcString(GlobalId) + ","
            + ImportIO.ToIfcString(OwnerHistory) + ","
            + ImportIO.SelectToIfcString(Name, Database) + ","
            + ImportIO.SelectToIfcString(Description, Database) + ","
            + ImportIO.SelectToIfcString(ObjectType, Database) + ","
            + ImportIO.ToIfcString(ObjectPlacement) + ","
            + ImportIO.ToIfcString(Representation) + ","
            + ImportIO.SelectToIfcString(Tag, Database) + ","
            + ImportIO.ToIfcString(PredefinedType) + ");";

        /// <summary>
        /// Builds a replacement with the same id, guid and other fields, registering it again
        /// through the public constructor; a null id yields an entry flagged DataEntry.Null rather
        /// than a value entry holding a null id.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
        => new IfcAlarm(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull ? DataEntry.Null : DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull ? DataEntry.Null : DataEntry.Value, representationId), Tag, PredefinedType);

        /// <summary>
        /// Adds no references of its own, since PredefinedType is an enum and not an id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Remaps every id field, including the alarm's own id, through the map, then builds the
        /// copy in the other database through the public constructor, which registers it there; the
        /// guid is kept as it is.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            new IfcAlarm(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // A source id already in the map was copied or matched earlier, so each source alarm
            // is handled at most once per map.
            if(!map.ContainsKey(IfcId))
            {
                 // Referenced entities are spawned first so their target ids are known before the
                 // content hash and equivalence lookup use them.
                 Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                 Entry<IfcId> name_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                 Entry<IfcId> description_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                 Entry<IfcId> objectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                 Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                 Entry<IfcId> representation_7 = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                 Entry<IfcId> tag_8 = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                 // Keeps the guid unless the target already uses it, in which case a fresh guid is
                 // spawned to keep guids unique there.
                 QGuid globalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                 uint contentHash = ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
                // The probe is built with a null database and null id through the private
                // constructor, so it is only a lookup key and is never registered.
                var equivalents = target.ExistingIfcId(new IfcAlarm(null, IfcId.Null, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash));
                if(equivalents != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-numbered target
                    // alarm that deep-compares equal is reused and nothing new is created.
                    foreach(var id in equivalents.OrderBy(x => x.Id))
                    {
                        var equivalent = (IfcAlarm) target.GetObject(id);
                        if(DeepEquals(thisAddOns, equivalent, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                // Reaching this point means no equivalent exists; the private constructor is used
                // with the hash computed above, so registration happens explicitly on the next
                // line.
                IfcAlarm clone = new IfcAlarm(target, new IfcId(target.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType, contentHash);
                clone.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so they can resolve this
                // alarm's target id.
                map.Add(IfcId, clone.IfcId);
                if(thisAddOns.TryGetValue(IfcId, out List<IfcId> addons))
                {
                    if(addons != null)
                    {
                        // Add-on ids that no longer resolve to an object in the source database
                        // are skipped; each remaining add-on is hooked onto the clone.
                        foreach(IfcBase item in addons.Select(id => Database.GetObject(id)).Where(x => x != null))
                        {
                            item.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, clone.IfcId);
                        }
                    }
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
             // Leaf entity: Not addon.
        }

        /// <summary>
        /// Extends SameContent with the guid and owner history, the two fields the content hash
        /// leaves out.
        /// </summary>
        public override bool SameData(IIfcBase item)
        => item != null && (item is IfcAlarm other) && other.GlobalId == GlobalId && other.OwnerHistory == OwnerHistory && SameContent(other);

        /// <summary>
        /// Compares stored entries by value only, without following references into the database;
        /// DeepEquals is the comparison that looks through them.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        => item != null && (item is IfcAlarm other) && other.Name == Name && other.Description == Description && other.ObjectType == ObjectType && other.ObjectPlacement == ObjectPlacement && other.Representation == Representation && other.Tag == Tag && other.PredefinedType == PredefinedType;

        /// <summary>
        /// The guid and owner history are excluded, so alarms differing only in those collide on
        /// purpose and can be found as equivalents. The enum adds its DataEntry tag byte and, only
        /// when it holds a value, the value byte, so a null entry and a value entry hash
        /// differently.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcAlarmTypeEnum> predefinedType_9)
        {
            Obtevia.Crc32 h = new Obtevia.Crc32();
            ImportIO.Add(h, name_3);
            ImportIO.Add(h, description_4);
            ImportIO.Add(h, objectType_5);
            ImportIO.Add(h, objectPlacement_6);
            ImportIO.Add(h, representation_7);
            ImportIO.Add(h, tag_8);
            h.Add((byte)predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value) h.Add((byte)predefinedType_9.Value);
            return h.Inverse;
        }



        /// <summary>
        /// An alarm never hooks onto another entity as an add-on, matching the empty SpawnAddOnTo.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Array.Empty<IfcId>();

        /// <summary>
        /// Hashes through referenced entities rather than their ids, so structurally equal alarms
        /// in different databases can share a hash; the add-on list registered for this id, or null
        /// when there is none, is hashed in as well.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 code = new Obtevia.Crc32();
            code.AddDeepHash(Database, Name, addOns);
            code.AddDeepHash(Database, Description, addOns);
            code.AddDeepHash(Database, ObjectType, addOns);
            code.AddDeepHash(Database, ObjectPlacement, addOns);
            code.AddDeepHash(Database, Representation, addOns);
            code.AddDeepHash(Database, Tag, addOns);
            code.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value) code.Add((byte)PredefinedType.Value);
            List<IfcId> c = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l)) ? l : null;
            code.Add(Database.DeepHashExpressSet(c, addOns, true));
            return code.Inverse;
        }

            /// <summary>
            /// Follows the same field order as DeepHash; each reference is compared structurally
            /// across the two databases, the enum entry by value, and the add-on sets of both
            /// alarms last.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if(item == null || !(item is IfcAlarm other)) return false;
            if(!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if(PredefinedType != other.PredefinedType) return false;
            List<IfcId> c = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l)) ? l : null;
            List<IfcId> otherC = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherL)) ? otherL : null;
            return Database.DeepEqualsExpressSet(c, thisAddOns, other.Database, otherC, itemAddOns, true);
            }
    }
}
