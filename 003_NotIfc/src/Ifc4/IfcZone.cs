/*
 * Defines IfcZone, a rooted entity with a global id, an owner history, name, description, object
 * type and long name. Unlike content-keyed entities, Spawn refuses a global id the database
 * already holds and never reuses an existing zone. When copying into another database, a zone is
 * matched against stored zones by content alone. The content hash, DeepHash and DeepEquals cover
 * only name, description, object type and long name (plus hosted add-ons for the deep forms),
 * leaving GlobalId and OwnerHistory out, while SameData additionally requires equal GlobalId and
 * OwnerHistory.
 */
namespace NotIfc.Ifc4
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using Obtevia;

    public sealed class IfcZone : IfcSystem
    {
        /// <summary>
        /// Optional reference; ReferencedIfcIds reports it only when Data is Value and the id is
        /// not null.
        /// </summary>
        public readonly Entry<IfcId> LongName;

        public override IfcClassId ClassId() { return IfcClassId.IfcZone; }

        /// <summary>
        /// Public constructor: it hashes only the four content fields and registers the zone in the
        /// database at once.
        /// </summary>
        public IfcZone(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6)
          : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, ComputeContentHash(name_3, description_4, objectType_5, longName_6))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Private constructor that skips registration. It is used for the lookup probe in
        /// SpawnDeepCopyTo and for the entity that SpawnDeepCopyTo then adds itself.
        /// </summary>
        private IfcZone(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, UInt32 contentHash)
          : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            LongName = longName_6;
        }

        /// <summary>
        /// Always creates a new zone at one past the current maximum id. It throws if the global id
        /// is already present, because that id must stay unique in the database.
        /// </summary>
        public static IfcZone Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcZone.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcZone(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6);
        }

        /// <summary>
        /// The global id arrives already parsed, so argument 0 is skipped and parsing starts at
        /// argument 1 (owner history). Arguments beyond the end are read as "$". A failed argument
        /// is logged and replaced with a Null entry, and the flag turns false, but the zone is
        /// still built and registered.
        /// </summary>
        public static (bool, IfcBase) TryZoneFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool cIsGood = true;
            string cArg;

            cArg = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cOwnerHistory_2))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cOwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            cArg = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cName_3))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cName_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            cArg = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cDescription_4))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cDescription_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            cArg = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cObjectType_5))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cObjectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            cArg = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(cArg, out Entry<IfcId> cLongName_6))
            {
                cIsGood = false;
                Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + cArg);
                cLongName_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            return (cIsGood, new IfcZone(database, id, globalId_1, cOwnerHistory_2, cName_3, cDescription_4, cObjectType_5, cLongName_6));
        }

        public override string ToString()
        {
            // Writes the record with the global id first and the remaining fields in parser order.
            // OwnerHistory uses ToIfcString, while the text-like fields use SelectToIfcString with
            // the database.
            return ImportIO.ToIfcString(IfcId) + "= IFCZONE(" +
              global::ImportIO.ToIfcString(GlobalId) + "," +
              ImportIO.ToIfcString(OwnerHistory) + "," +
              ImportIO.SelectToIfcString(Name, Database) + "," +
              ImportIO.SelectToIfcString(Description, Database) + "," +
              ImportIO.SelectToIfcString(ObjectType, Database) + "," +
              ImportIO.SelectToIfcString(LongName, Database) +
              ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // Base references come first; LongName is added only when it holds a non-null id.
            foreach (IfcId cId in base.ReferencedIfcIds()) yield return cId;
            if (LongName.Data == DataEntry.Value)
            {
                IfcId cId = LongName.Value;
                if (!cId.IsNull) yield return LongName.Value;
            }
        }

        /// <summary>
        /// Copies the zone with translated references but keeps the same GlobalId, and the public
        /// constructor registers it in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId cId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> cOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> cName_3 = Name.IfcIdCopy(map);
            Entry<IfcId> cDescription_4 = Description.IfcIdCopy(map);
            Entry<IfcId> cObjectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> cLongName_6 = LongName.IfcIdCopy(map);
            new IfcZone(other, cId, GlobalId, cOwnerHistory_2, cName_3, cDescription_4, cObjectType_5, cLongName_6);
        }

        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // Already-mapped zones are skipped, which also stops repeat work when the same zone is
            // reached again.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced entities, including the owner history, are spawned first so the new
                // zone's entries point at target ids.
                Entry<IfcId> cOwnerHistory_2 = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> cName_3 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> cDescription_4 = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> cObjectType_5 = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> cLongName_6 = LongName.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // The source global id is kept unless the target already uses it, in which case
                // the target issues a fresh one.
                QGuid cGlobalId_1 = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                // The hash leaves out the global id and owner history, so a stored zone that
                // differs only in those can still be found as a candidate and reused.
                UInt32 cHash = ComputeContentHash(cName_3, cDescription_4, cObjectType_5, cLongName_6);
                IEnumerable<IfcId> cMatches = target.ExistingIfcId(
                    new IfcZone(null, NotIfc.IfcId.Null, cGlobalId_1, cOwnerHistory_2, cName_3, cDescription_4, cObjectType_5, cLongName_6, cHash));
                if (cMatches != null)
                {
                    // Candidates are checked in ascending id order with DeepEquals, and the first
                    // match is only mapped: no new zone is created and no add-ons are spawned for
                    // it.
                    foreach (IfcId cTargetId in cMatches.OrderBy(x => x.Id))
                    {
                        IfcZone cCompare = (IfcZone)target.GetObject(cTargetId);
                        if (DeepEquals(thisAddOns, cCompare, targetAddOns, false))
                        {
                            map.Add(IfcId, cTargetId);
                            return;
                        }
                    }
                }
                // If nothing matches, a new zone takes the next free id, is recorded in map, and
                // then has each of its source add-ons spawned with the new id as hook.
                IfcZone cAny = new IfcZone(target, new IfcId(target.MaxIfcId() + 1), cGlobalId_1, cOwnerHistory_2, cName_3, cDescription_4, cObjectType_5, cLongName_6, cHash);
                cAny.AddToDatabase();
                map.Add(IfcId, cAny.IfcId);
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> cIds) && (cIds != null))
                {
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
        /// Data equality is stricter than content equality: GlobalId and OwnerHistory must match
        /// before the four content fields are checked.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcZone x)
                {
                    if (GlobalId != x.GlobalId) return false;
                    if (OwnerHistory != x.OwnerHistory) return false;
                    return SameContent(x);
                }
            }
            return false;
        }

        /// <summary>
        /// Compares only name, description, object type and long name as raw entries, so two zones
        /// with different global ids can have the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                if (item is IfcZone x)
                {
                    if (Name != x.Name) return false;
                    if (Description != x.Description) return false;
                    if (ObjectType != x.ObjectType) return false;
                    if (LongName != x.LongName) return false;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// CRC32 over the four content fields in a fixed order. Because global id and owner history
        /// are excluded, zones that differ only in those fields get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6)
        {
            Crc32 cCrc32 = new Crc32();
            ImportIO.Add(cCrc32, name_3);
            ImportIO.Add(cCrc32, description_4);
            ImportIO.Add(cCrc32, objectType_5);
            ImportIO.Add(cCrc32, longName_6);
            return cCrc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            // no add-on behaviour
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes the four content references through the entities they point to, then appends the
        /// hash of the add-on set hosted by this zone. Neither GlobalId nor OwnerHistory is
        /// included.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 cCrc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(cCrc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(cCrc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(cCrc32, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(cCrc32, Database, LongName, addOns);
            List<IfcId> cAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> cHostedBy)) ? cHostedBy : null;
            cCrc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, cAddOns, addOns, true));
            return cCrc32.Inverse;
        }

        /// <summary>
        /// Deep equality over the same four fields and the hosted add-on sets, each side resolved
        /// against its own database. A zone in another database with a different global id or owner
        /// history can still be equal.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcZone x)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, x.Database, x.LongName, itemAddOns)) return false;
            List<IfcId> cAddOnsA = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> cHostedByA)) ? cHostedByA : null;
            List<IfcId> cAddOnsB = (itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> cHostedByB)) ? cHostedByB : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, cAddOnsA, thisAddOns, x.Database, cAddOnsB, itemAddOns, true);
        }
    }
}
