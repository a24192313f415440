/*
 * Models a performance-history control record as an immutable entity registered in an IfcDatabase.
 * It also parses the record from split STEP attribute strings, writes it back as a STEP instance
 * line, copies it into another database, and compares or hashes it. Spawn, the parser and
 * AddCopyTo all call the public constructor. That constructor computes the content hash before the
 * private constructor runs and then calls AddToDatabase, so every instance created here is
 * registered at once. The content hash and SameContent cover the same six attributes and leave out
 * GlobalId and OwnerHistory, while DeepHash and DeepEquals also take the add-on maps into account.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the type tests in SameData, SameContent and DeepEquals match only this exact
    /// class.
    /// </summary>
    public sealed class IfcPerformanceHistory : IfcControl
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcPerformanceHistory; }
        /// <summary>
        /// Holds a reference to another entity by IfcId, or an entry that is not in the Value
        /// state; ReferencedIfcIds reports it only when it is a Value with a non-null id.
        /// </summary>
        public readonly Entry<IfcId> LifeCyclePhase;
        /// <summary>
        /// An enum entry that is hashed and compared locally and never resolved through the
        /// database.
        /// </summary>
        public readonly Entry<IfcPerformanceHistoryTypeEnum> PredefinedType;
        /// <summary>
        /// The content hash is computed from the arguments in the chaining call, so it is fixed
        /// before any field is assigned; GlobalId and OwnerHistory do not feed it.
        /// </summary>
        public IfcPerformanceHistory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> lifeCyclePhase_7, Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, predefinedType_8, ComputeContentHash(name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, predefinedType_8))
        {
            // Runs after the private constructor has assigned LifeCyclePhase and PredefinedType,
            // so the object is fully populated when it is registered.
            AddToDatabase();
        }
        /// <summary>
        /// Reached only through the public constructor, which derives contentHash from the same
        /// arguments; this constructor does not register the object itself.
        /// </summary>
        private IfcPerformanceHistory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> lifeCyclePhase_7, Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash)
        {
            LifeCyclePhase = lifeCyclePhase_7;
            PredefinedType = predefinedType_8;
        }
        public static IfcPerformanceHistory Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> lifeCyclePhase_7, Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8)
        {
            // Rejects a GlobalId that the database already maps to an id, before any new id is
            // allocated or object created.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcPerformanceHistory.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum; for example, MaxIfcId 41 gives id 42.
            return new IfcPerformanceHistory(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, predefinedType_8);
        }
        /// <summary>
        /// Index 0 of data is not read, because the global id arrives already parsed as globalId_1;
        /// attributes 1 to 7 follow in STEP order. A parse failure logs an error, substitutes a
        /// null entry and clears ok, but parsing continues for the remaining attributes.
        /// </summary>
        public static (bool, IfcBase) TryPerformanceHistoryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var ok = true;
            // Missing trailing attributes are read as the STEP unset marker "$"; for example, with
            // data.Count 5 the indices 5, 6 and 7 all fall back to it.
            var ifcstring = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> ownerHistory_2)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcstring = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> name_3)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcstring = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> description_4)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcstring = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> objectType_5)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcstring = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> identification_6)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcstring = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcId> lifeCyclePhase_7)) {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + ifcstring);
                lifeCyclePhase_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            ifcstring = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(ifcstring, out Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8)) {
                ok = false;
                // The message names the enum type with its namespace prefix, and the fallback uses
                // the enum's NULL member with a Null state.
                Messages.Handle(Messages.Type.Error, "IfcPerformanceHistory " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPerformanceHistoryTypeEnum> from " + ifcstring);
                predefinedType_8 = new Entry<IfcPerformanceHistoryTypeEnum>(DataEntry.Null, IfcPerformanceHistoryTypeEnum.NULL);
            }
            // Built through the public constructor even when ok is false, so a record that partly
            // failed to parse is still added to the database; callers must check the flag.
            return (ok, new IfcPerformanceHistory(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, predefinedType_8));
        }
        public override string ToString()
        {
            // Name, Description, ObjectType, Identification and LifeCyclePhase are written through
            // SelectToIfcString with the database, while OwnerHistory and PredefinedType use the
            // plain writer. The attribute order matches the parser's indices 1 to 7 after the
            // GlobalId.
            return ImportIO.ToIfcString(IfcId) + "= IFCPERFORMANCEHISTORY(" + global::ImportIO.ToIfcString(GlobalId) + ","
                                       + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(Identification, Database) + "," + ImportIO.SelectToIfcString(LifeCyclePhase, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var entry in base.ReferencedIfcIds()) yield return entry;
            // Base references come first, then LifeCyclePhase; a non-Value entry or a Value whose
            // id is null yields nothing extra.
            if (LifeCyclePhase.Data == DataEntry.Value) if (!LifeCyclePhase.Value.IsNull) yield return LifeCyclePhase.Value;
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing attribute, including this entity's own id, is translated through
            // map; GlobalId and the enum PredefinedType are carried over unchanged.
            var thisIfcId_1 = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var identification_6 = Identification.IfcIdCopy(map);
            var lifeCyclePhase_7 = LifeCyclePhase.IfcIdCopy(map);
            // The public constructor registers the copy in other, so nothing needs to be returned.
            new IfcPerformanceHistory(other, thisIfcId_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, lifeCyclePhase_7, PredefinedType);
        }
        public override bool SameData(IIfcBase item)
        {
            // Full equality compares the identity fields GlobalId and OwnerHistory and then
            // delegates the six content attributes to SameContent, without following any
            // references.
            return item != null && item is IfcPerformanceHistory obj
                                                                  && GlobalId == obj.GlobalId
                                                                  && OwnerHistory == obj.OwnerHistory
                                                                  && SameContent(obj);
        }
        public override bool SameContent(IIfcBase item)
        {
            // Compares the same attributes that feed ComputeContentHash, so content equality and
            // the content hash cover one attribute set.
            return item != null && item is IfcPerformanceHistory obj
                                                                  && Name == obj.Name
                                                                  && Description == obj.Description
                                                                  && ObjectType == obj.ObjectType
                                                                  && Identification == obj.Identification
                                                                  && LifeCyclePhase == obj.LifeCyclePhase
                                                                  && PredefinedType == obj.PredefinedType;
        }
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcId> lifeCyclePhase_7, Entry<IfcPerformanceHistoryTypeEnum> predefinedType_8)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, identification_6);
            ImportIO.Add(hash, lifeCyclePhase_7);
            // The state byte is always added and the enum byte only for a Value entry, so
            // non-Value entries hash alike whatever value they carry; a Null PredefinedType adds
            // one byte and a Value adds two.
            hash.Add((byte)predefinedType_8.Data);
            if (predefinedType_8.Data == DataEntry.Value) hash.Add((byte)predefinedType_8.Value);
            return hash.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo()
        {
            // Declares no entity that this one is an add-on to.
            return Enumerable.Empty<IfcId>();
        }
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Each referenced attribute goes to AddDeepHash with the database and the add-on map,
            // while PredefinedType is hashed locally in the same way as in ComputeContentHash.
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, LifeCyclePhase, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            // Looks up this entity's add-ons by its own IfcId; a null map or a missing key gives
            // null, and that null is passed on unchanged.
            var addons = (addOns != null && addOns.TryGetValue(IfcId, out var outAddOns))
                ? outAddOns
                : null;
            // The hash of the add-on set is appended after all attributes, so attribute order and
            // add-ons both affect the result.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addons, addOns, true));
            return hash.Inverse;
        }
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Null or another type is unequal at once; the checks below run in attribute order and
            // stop at the first difference.
            if (item == null) return false;
            if (!(item is IfcPerformanceHistory obj)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name,
                       itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, obj.Database, obj.Description,
                       itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, obj.Database, obj.ObjectType,
                       itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, obj.Database, obj.Identification,
                       itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LifeCyclePhase, thisAddOns, obj.Database, obj.LifeCyclePhase,
                       itemAddOns)) return false;
            // The enum is compared by entry equality with no database lookup.
            if (PredefinedType != obj.PredefinedType) return false;
            var addons = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var outAddOns))
                ? outAddOns
                : null;
            // The other item's add-ons are looked up in its own map by its own id, because its
            // attributes are resolved against obj.Database rather than this entity's database.
            var itemaddons = (itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out var outitemAddOns))
                ? outitemAddOns
                : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addons, thisAddOns, obj.Database,
                itemaddons, itemAddOns, true);
        }

    }
}
