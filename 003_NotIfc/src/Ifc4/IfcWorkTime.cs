/*
 * Defines IfcWorkTime, a scheduling-time entity that holds a recurrence pattern, a start and a
 * finish as optional references alongside the inherited name and data-origin fields. Instances
 * enter a database in three ways: parsed from positional text arguments, created through Spawn
 * (which reuses an identical existing entity), or copied from another database. For reuse, a CRC32
 * content hash over all six fields lets the database narrow down the candidates. Deep copies
 * translate each reference into the target first, then compare candidates with DeepHash and
 * DeepEquals, which follow references and hosted add-on sets rather than comparing raw ids.
 */
namespace NotIfc.Ifc4
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Obtevia;

    public sealed class IfcWorkTime : IfcSchedulingTime
    {
        /// <summary>
        /// Optional reference; ReferencedIfcIds reports it only when Data is Value and the id is
        /// not null, and the same holds for Start and Finish.
        /// </summary>
        public readonly Entry<IfcId> RecurrencePattern;
        public readonly Entry<IfcId> Start;
        public readonly Entry<IfcId> Finish;

        public override IfcClassId ClassId() { return IfcClassId.IfcWorkTime; }

        /// <summary>
        /// Public constructor: it computes the content hash from the given fields and registers the
        /// new entity in the database at once, so every caller gets a stored object.
        /// </summary>
        public IfcWorkTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> recurrencePattern_4, Entry<IfcId> start_5, Entry<IfcId> finish_6)
          : this(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, start_5, finish_6, ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, start_5, finish_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Private constructor that sets the fields but does not register the entity. Spawn and
        /// SpawnDeepCopyTo use it with a null database and IfcId.Null to build lookup probes for
        /// ExistingIfcId.
        /// </summary>
        private IfcWorkTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> recurrencePattern_4, Entry<IfcId> start_5, Entry<IfcId> finish_6, UInt32 contentHash)
          : base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash)
        {
            RecurrencePattern = recurrencePattern_4;
            Start = start_5;
            Finish = finish_6;
        }

        /// <summary>
        /// Returns an existing entity with the same content if the database has one, otherwise
        /// creates and registers a new one.
        /// </summary>
        public static IfcWorkTime Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> recurrencePattern_4, Entry<IfcId> start_5, Entry<IfcId> finish_6)
        {
            // The hash is computed once here and passed both to the probe and to any new entity,
            // so the two always agree.
            UInt32 cHash = ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, start_5, finish_6);
            IEnumerable<IfcId> cMatches = db.ExistingIfcId(
                new IfcWorkTime(null, NotIfc.IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, start_5, finish_6, cHash));
            if (cMatches != null)
            {
                // When several stored entities match, the lowest id wins; for matches 7 and 12,
                // entity 7 is returned.
                int cLowestId = cMatches.Select(x => x.Id).Min();
                return (IfcWorkTime)db.GetObject(new IfcId(cLowestId));
            }
            // A new id is one past the database's current maximum, so a database whose maximum is
            // 41 gives the new entity id 42.
            IfcWorkTime cAny = new IfcWorkTime(db, new IfcId(db.MaxIfcId() + 1), name_1, dataOrigin_2, userDefinedDataOrigin_3, recurrencePattern_4, start_5, finish_6, cHash);
            cAny.AddToDatabase();
            return cAny;
        }

        /// <summary>
        /// Builds an entity from positional arguments in schema order (name, data origin,
        /// user-defined origin, recurrence, start, finish). A bad argument does not stop parsing:
        /// it is logged, replaced by a Null entry, and the returned flag becomes false, so the
        /// caller still gets an entity, already registered by the public constructor.
        /// </summary>
        public static (bool, IfcBase) TryWorkTimeFromIfcString(IfcDatabase database, IfcId id, QGuid c, List<string> data)
        {
            bool cIsGood = true;
            string cArg;

            // Missing trailing arguments are read as "$". With three arguments, positions 3 to 5
            // all receive "$".
            cArg = 0 < data.Count ? data[0] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cName_1))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cName_1 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            cArg = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcDataOriginEnum> cDataOrigin_2))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcDataOriginEnum> from " + cArg);
                cDataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
            }

            cArg = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cUserDefinedDataOrigin_3))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cUserDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            cArg = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cRecurrencePattern_4))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cRecurrencePattern_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            cArg = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cStart_5))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cStart_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            cArg = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cFinish_6))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcWorkTime " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cFinish_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            return (cIsGood, new IfcWorkTime(database, id, cName_1, cDataOrigin_2, cUserDefinedDataOrigin_3, cRecurrencePattern_4, cStart_5, cFinish_6));
        }

        public override string ToString()
        {
            // Writes the entity as one text record with its id and six fields in the same order
            // the parser reads them. DataOrigin and RecurrencePattern use ToIfcString, while the
            // other fields use SelectToIfcString with the database.
            return ImportIO.ToIfcString(IfcId) + "= IFCWORKTIME(" +
              ImportIO.SelectToIfcString(Name, Database) + "," +
              ImportIO.ToIfcString(DataOrigin) + "," +
              ImportIO.SelectToIfcString(UserDefinedDataOrigin, Database) + "," +
              ImportIO.ToIfcString(RecurrencePattern) + "," +
              ImportIO.SelectToIfcString(Start, Database) + "," +
              ImportIO.SelectToIfcString(Finish, Database) +
              ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base-class references come first, then this class's three own references in field
            // order.
            foreach (IfcId cId in base.ReferencedIfcIds()) yield return cId;
            if (RecurrencePattern.Data == DataEntry.Value)
            {
                IfcId cId = RecurrencePattern.Value;
                if (!cId.IsNull) yield return RecurrencePattern.Value;
            }
            if (Start.Data == DataEntry.Value)
            {
                IfcId cId = Start.Value;
                if (!cId.IsNull) yield return Start.Value;
            }
            if (Finish.Data == DataEntry.Value)
            {
                IfcId cId = Finish.Value;
                if (!cId.IsNull) yield return Finish.Value;
            }
        }

        /// <summary>
        /// Recreates this entity in another database, with its own id and every reference
        /// translated through map. DataOrigin is an enum entry rather than a reference, so it is
        /// passed through unchanged. The public constructor registers the copy in the other
        /// database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId cId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> cName_1 = Name.IfcIdCopy(map);
            Entry<IfcId> cUserDefinedDataOrigin_3 = UserDefinedDataOrigin.IfcIdCopy(map);
            Entry<IfcId> cRecurrencePattern_4 = RecurrencePattern.IfcIdCopy(map);
            Entry<IfcId> cStart_5 = Start.IfcIdCopy(map);
            Entry<IfcId> cFinish_6 = Finish.IfcIdCopy(map);
            new IfcWorkTime(other, cId, cName_1, DataOrigin, cUserDefinedDataOrigin_3, cRecurrencePattern_4, cStart_5, cFinish_6);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An entity already in map has been copied or matched earlier, so a repeat visit does
            // nothing.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities are spawned into the target first, so the entries below hold
                // target ids and the hash and probe describe the entity as it would look in the
                // target.
                Entry<IfcId> cName_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> cUserDefinedDataOrigin_3 = UserDefinedDataOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> cRecurrencePattern_4 = RecurrencePattern.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> cStart_5 = Start.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> cFinish_6 = Finish.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                UInt32 cHash = ComputeContentHash(cName_1, DataOrigin, cUserDefinedDataOrigin_3, cRecurrencePattern_4, cStart_5, cFinish_6);
                IEnumerable<IfcId> cMatches = target.ExistingIfcId(
                    new IfcWorkTime(null, NotIfc.IfcId.Null, cName_1, DataOrigin, cUserDefinedDataOrigin_3, cRecurrencePattern_4, cStart_5, cFinish_6, cHash));
                if (cMatches != null)
                {
                    // Candidates are tried in ascending id order, and the first one that is
                    // deep-equal is reused. Reuse only records the mapping; add-ons are not
                    // spawned for it.
                    foreach (IfcId cTargetId in cMatches.OrderBy(x => x.Id))
                    {
                        IfcWorkTime cCompare = (IfcWorkTime)target.GetObject(cTargetId);
                        if (DeepEquals(thisAddOns, cCompare, targetAddOns, false))
                        {
                            map.Add(IfcId, cTargetId);
                            return;
                        }
                    }
                }
                // If no candidate matches, a new entity is created at the next free id. It is
                // recorded in map before its add-ons are spawned, so the mapping already exists
                // while they are copied.
                IfcWorkTime cAny = new IfcWorkTime(target, new IfcId(target.MaxIfcId() + 1), cName_1, DataOrigin, cUserDefinedDataOrigin_3, cRecurrencePattern_4, cStart_5, cFinish_6, cHash);
                cAny.AddToDatabase();
                map.Add(IfcId, cAny.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> cIds) && (cIds != null))
                {
                    // Each add-on hosted by this entity in the source is spawned into the target
                    // with the new entity's id as its hook. Ids that do not resolve to an object
                    // are skipped.
                    foreach (IfcBase cEntity in cIds.Select(id => Database.GetObject(id)).Where(x => x != null))
                        cEntity.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, cAny.IfcId);
                }
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
            // no add-on behaviour
        }

        /// <summary>
        /// With no global id or owner history, data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        public override bool SameContent(IIfcBase item)
        {
            // Shallow equality: a null item or any other class returns false. Reference fields are
            // compared as raw entries, so equal ids in different databases count as equal here.
            if (item != null)
            {
                if (item is IfcWorkTime x)
                {
                    if (Name != x.Name) return false;
                    if (DataOrigin != x.DataOrigin) return false;
                    if (UserDefinedDataOrigin != x.UserDefinedDataOrigin) return false;
                    if (RecurrencePattern != x.RecurrencePattern) return false;
                    if (Start != x.Start) return false;
                    if (Finish != x.Finish) return false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// CRC32 over all six fields in a fixed order. The data-origin field adds its Data state
        /// byte and adds the enum byte only when a value is present, so a missing origin and a
        /// present one hash differently without reading an undefined value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> recurrencePattern_4, Entry<IfcId> start_5, Entry<IfcId> finish_6)
        {
            Crc32 cCrc32 = new Crc32();
            ImportIO.Add(cCrc32, name_1);
            cCrc32.Add((byte)dataOrigin_2.Data);
            if (dataOrigin_2.Data == DataEntry.Value)
                cCrc32.Add((byte)dataOrigin_2.Value);
            ImportIO.Add(cCrc32, userDefinedDataOrigin_3);
            ImportIO.Add(cCrc32, recurrencePattern_4);
            ImportIO.Add(cCrc32, start_5);
            ImportIO.Add(cCrc32, finish_6);
            return cCrc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // no add-on behaviour
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, each reference is hashed through the entity it points to in
        /// this database, and the set of add-ons hosted by this entity is appended. Entities with
        /// different ids but equivalent structure can therefore hash alike.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 cCrc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(cCrc32, Database, Name, addOns);
            cCrc32.Add((byte)DataOrigin.Data);
            if (DataOrigin.Data == DataEntry.Value)
                cCrc32.Add((byte)DataOrigin.Value);
            ImportDeepComparison.AddDeepHash(cCrc32, Database, UserDefinedDataOrigin, addOns);
            ImportDeepComparison.AddDeepHash(cCrc32, Database, RecurrencePattern, addOns);
            ImportDeepComparison.AddDeepHash(cCrc32, Database, Start, addOns);
            ImportDeepComparison.AddDeepHash(cCrc32, Database, Finish, addOns);
            // An entity with no entry in addOns, or a null addOns, contributes a null add-on list
            // to the set hash.
            List<IfcId> cAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> cHostedBy)) ? cHostedBy : null;
            cCrc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, cAddOns, addOns, true));
            return cCrc32.Inverse;
        }

        /// <summary>
        /// Structural equality across two databases. References are compared deeply, each against
        /// its own database and add-on map, while DataOrigin is compared directly. After that, the
        /// two add-on sets must also be deep-equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcWorkTime x)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
            if (DataOrigin != x.DataOrigin) return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, x.Database, x.UserDefinedDataOrigin, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, RecurrencePattern, thisAddOns, x.Database, x.RecurrencePattern, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Start, thisAddOns, x.Database, x.Start, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Finish, thisAddOns, x.Database, x.Finish, itemAddOns)) return false;
            List<IfcId> cAddOnsA = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> cHostedByA)) ? cHostedByA : null;
            List<IfcId> cAddOnsB = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> cHostedByB)) ? cHostedByB : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, cAddOnsA, thisAddOns, x.Database, cAddOnsB, itemAddOns, true);
        }
    }
}
