/*
 * Represents an IFC4 lag time entity in an IfcDatabase: a scheduling time that adds a lag value,
 * held as a reference to a select member, and a task duration enum. TryLagTimeFromIfcString builds
 * instances from the split attribute strings of a file line, and the public constructor registers
 * each result in its database. Spawn and SpawnDeepCopyTo first compute a CRC-based content hash,
 * then probe the target database with an unregistered instance, so an equal existing entry is
 * reused instead of duplicated. ToString writes the entity back as a STEP line, while SameContent,
 * DeepHash and DeepEquals compare instances either field by field or through the entries they
 * reference.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc4
{
    /// 
    /// Source : IFC4_ADD2.exp
    /// 
    /// ENTITY IfcLagTime
    ///  SUBTYPE OF (IfcSchedulingTime);
    ///  LagValue : IfcTimeOrRatioSelect;
    ///  DurationType : IfcTaskDurationEnum;
    /// END_ENTITY;
    /// 
    public sealed class IfcLagTime : IfcSchedulingTime
    {

        /// 
        /// Database reference for members of a select
        /// 
        public readonly Entry<IfcId> LagValue;
        /// <summary>
        /// Enum-valued attribute stored inline, so copies carry it over unchanged while the
        /// id-valued fields are remapped.
        /// </summary>
        public readonly Entry<IfcTaskDurationEnum> DurationType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcLagTime;
        }

        /// 
        /// Called by the file reader.
        /// 
        public IfcLagTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> lagValue_4, Entry<IfcTaskDurationEnum> durationType_5) : this(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5, IfcLagTime.ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5))
        {
            // Only the public constructor registers the instance; the private one below skips
            // this, so probe objects built with a null database never enter any database.
            AddToDatabase();
        }

        /// 
        /// Called by IfcLagTime.Spawn and IfcLagTime.SpawnDeepCopyTo
        /// 
        private IfcLagTime(IfcDatabase database, IfcId id, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> lagValue_4, Entry<IfcTaskDurationEnum> durationType_5, uint contentHash) : base(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, contentHash)
        {
            // The base constructor has already received the precomputed content hash, so callers
            // of the private constructor must compute it with ComputeContentHash over these same
            // arguments.
            LagValue = lagValue_4;
            DurationType = durationType_5;
        }
    
        /// <summary>
        /// Returns an existing equal entry instead of adding a duplicate. A throwaway instance with
        /// a null database and IfcId.Null is passed to ExistingIfcId, and a non-null result is
        /// treated as the set of matching ids.
        /// </summary>
        public static IfcLagTime Spawn(IfcDatabase db, Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> lagValue_4, Entry<IfcTaskDurationEnum> durationType_5)
        {
            uint contentHash = IfcLagTime.ComputeContentHash(name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5);

            IEnumerable<IfcId> existingIfcId = db.ExistingIfcId(new IfcLagTime(null, IfcId.Null, name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5, contentHash));
            if (existingIfcId != null)
            {
                // When several ids match, the smallest is chosen; for matches 12 and 5, the object
                // with id 5 is returned.
                return (IfcLagTime)db.GetObject(new IfcId(existingIfcId.Select(x => x.Id).Min()));
            }

            // A fresh id is one past the current maximum, e.g. 42 when MaxIfcId returns 41. The
            // private constructor reuses the hash already computed, so registration has to follow
            // explicitly.
            IfcLagTime ifcLagTime = new IfcLagTime(db, new IfcId(db.MaxIfcId() + 1), name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5, contentHash);
            ifcLagTime.AddToDatabase();
            return ifcLagTime;
        }

        /// <summary>
        /// Parses the five attributes from their positional strings. A failing attribute is
        /// reported, replaced by a null entry and clears parseOk, but parsing continues, so every
        /// problem is reported and an object is still returned.
        /// </summary>
        public static (bool, IfcBase) TryLagTimeFromIfcString(IfcDatabase database, IfcId id, QGuid guid, List<string> data)
        {
            string s;
            bool parseOk = true;

            // A missing trailing position is read as "$", the STEP marker for an unset attribute,
            // rather than raising an index error.
            s = (0 < data.Count ? data[0] : "$");
            Entry<IfcId> name_1;
            if (!(ImportIO.TryFromIfcString(s, out name_1)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLagTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (1 < data.Count ? data[1] : "$");
            Entry<IfcDataOriginEnum> dataOrigin_2;
            if (!(ImportIO.TryFromIfcString(s, out dataOrigin_2)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLagTime " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcDataOriginEnum> from " + s);
                dataOrigin_2 = new Entry<IfcDataOriginEnum>(DataEntry.Null, IfcDataOriginEnum.NULL);
            }

            s = (2 < data.Count ? data[2] : "$");
            Entry<IfcId> userDefinedDataOrigin_3;
            if (!(ImportIO.TryFromIfcString(s, out userDefinedDataOrigin_3)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLagTime " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                userDefinedDataOrigin_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (3 < data.Count ? data[3] : "$");
            Entry<IfcId> lagValue_4;
            // The lag value is a select, so unlike the plain id and enum attributes its parser
            // also receives the database.
            if (!(ImportIO.TrySelectFromIfcString(s, database, out lagValue_4)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLagTime " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + s);
                lagValue_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            s = (4 < data.Count ? data[4] : "$");
            Entry<IfcTaskDurationEnum> durationType_5;
            if (!(ImportIO.TryFromIfcString(s, out durationType_5)))
            {
                parseOk = false;
                Messages.Handle(Messages.Type.Error, "IfcLagTime " + id.ToIfcString() + " : Cannot parse Entry<Ifc4.IfcTaskDurationEnum> from " + s);
                durationType_5 = new Entry<IfcTaskDurationEnum>(DataEntry.Null, IfcTaskDurationEnum.NULL);
            }

            // The public constructor is used here, so the result is registered in the database
            // even when parseOk is false.
            return (parseOk, new IfcLagTime(database, id, name_1, dataOrigin_2, userDefinedDataOrigin_3, lagValue_4, durationType_5));
        }

        /// <summary>
        /// Writes attributes in schema order. Id-typed attributes go through SelectToIfcString with
        /// the owning database, while the two enums use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString()
                        + "= IFCLAGTIME(" + Name.SelectToIfcString(Database)
                        + "," + DataOrigin.ToIfcString()
                        + "," + UserDefinedDataOrigin.SelectToIfcString(Database)
                        + "," + LagValue.SelectToIfcString(Database)
                        + "," + DurationType.ToIfcString()
                        + ");";
        }

        // Get referenced ids which are needed by ToString
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            // LagValue contributes an id only when it holds a value and that id is not null, so an
            // unset or empty lag adds nothing after the inherited ids.
            if (LagValue.Data == DataEntry.Value)
            {
                var value = LagValue.Value;
                if (!value.IsNull)
                    yield return LagValue.Value;
            }
        }

        /// <summary>
        /// Builds a copy in another database by passing each id-valued attribute, including the
        /// entry's own id, through IfcIdCopy with map. The enum attributes are kept as they are,
        /// and the new object registers itself via the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var copyName_1 = Name.IfcIdCopy(map);
            var copyUserDefinedDataOrigin_3 = UserDefinedDataOrigin.IfcIdCopy(map);
            var copyLagValue_4 = LagValue.IfcIdCopy(map);
            new IfcLagTime(other, copyId, copyName_1, DataOrigin, copyUserDefinedDataOrigin_3, copyLagValue_4, DurationType);
        }

      /// <summary>
      /// Spawns the referenced entries into target first, so their mapped ids are known, then
      /// either reuses a matching target entry or adds a new one. The map check makes repeated
      /// calls for the same source id do nothing.
      /// </summary>
      public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (map.ContainsKey(IfcId) == false)
            {
                var copyName_1 = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var copyUserDefinedDataOrigin_3 = UserDefinedDataOrigin.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var copyLagValue_4 = LagValue.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);

                uint contentHash = ComputeContentHash(copyName_1, DataOrigin, copyUserDefinedDataOrigin_3, copyLagValue_4, DurationType);
                var existingIfcId = target.ExistingIfcId(new IfcLagTime(null, IfcId.Null, copyName_1, DataOrigin, copyUserDefinedDataOrigin_3, copyLagValue_4, DurationType, contentHash));
                if (existingIfcId != null)
                {
                    // Candidates are tried in ascending id order. The first one that is DeepEquals
                    // to this object, add-ons included, is recorded in map and no new entry is
                    // made, so a hit from ExistingIfcId alone is not enough.
                    foreach (var id in existingIfcId.OrderBy(x => x.Id))
                    {
                        IfcLagTime test = (IfcLagTime)target.GetObject(id);
                        if (DeepEquals(thisAddOns, test, targetAddOns, false))
                        {
                            map.Add(IfcId, id);
                            return;
                        }
                    }
                }
                
                var ifcLagTime = new IfcLagTime(target, new IfcId(target.MaxIfcId() + 1), copyName_1, DataOrigin, copyUserDefinedDataOrigin_3, copyLagValue_4, DurationType, contentHash);
                ifcLagTime.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so it is already in map when
                // they run with the new id as their hook.
                map.Add(IfcId, ifcLagTime.IfcId);
                // Add any AddOns
                if (thisAddOns.TryGetValue(IfcId, out var addOns) && addOns != null)
                {
                    foreach (var value in addOns.Select(id => Database.GetObject(id)).Where(x => x != null))
                    {
                        value.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, ifcLagTime.IfcId);
                    }
                }
            }
        }

        /// <summary>
        /// Empty: this entity does nothing when asked to attach itself as an add-on.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// With no global id or owner history, full data equality is the same as content equality.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return SameContent(item);
        }

        /// 
        /// Two items are "same content" if they can be represented by a single ifc entry.
        /// 
        public override bool SameContent(IIfcBase item)
        {
            var other = (item as IfcLagTime);
            if ((other != null)
                && Name == other.Name
                && DataOrigin == other.DataOrigin
                && UserDefinedDataOrigin == other.UserDefinedDataOrigin
                && LagValue == other.LagValue
                && DurationType == other.DurationType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes all five attributes in declaration order, with id entries going through
        /// ImportIO.Add. Each enum contributes its presence byte and, only when it holds a value, a
        /// second byte with the enum value, so an unset enum adds one byte and a set one adds two.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_1, Entry<IfcDataOriginEnum> dataOrigin_2, Entry<IfcId> userDefinedDataOrigin_3, Entry<IfcId> lagValue_4, Entry<IfcTaskDurationEnum> durationType_5)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_1);
            crc.Add((byte)dataOrigin_2.Data);
            if (dataOrigin_2.Data == DataEntry.Value)
                crc.Add((byte)dataOrigin_2.Value);
            ImportIO.Add(crc, userDefinedDataOrigin_3);
            ImportIO.Add(crc, lagValue_4);
            crc.Add((byte)durationType_5.Data);
            if (durationType_5.Data == DataEntry.Value)
                crc.Add((byte)durationType_5.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Lists no entries that this one attaches to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, id attributes are hashed through the entries they reference.
        /// The hash of this entry's own add-on list, looked up by IfcId and null when absent, is
        /// mixed in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            crc.Add((byte)DataOrigin.Data);
            if (DataOrigin.Data == DataEntry.Value)
                crc.Add((byte)DataOrigin.Value);
            ImportDeepComparison.AddDeepHash(crc, Database, UserDefinedDataOrigin, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LagValue, addOns);
            crc.Add((byte)DurationType.Data);
            if (DurationType.Data == DataEntry.Value)
                crc.Add((byte)DurationType.Value);
            var list = (addOns != null && addOns.TryGetValue(IfcId, out var ifcIdAddOns)) ? ifcIdAddOns : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same fields in the same order as DeepHash and returns false at the first
        /// difference. Enums are compared directly and references through ImportDeepComparison
        /// across the two databases, and each side's add-on list is looked up by its own IfcId
        /// before the set comparison.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            var other = (item as IfcLagTime);
            if (other is null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (DataOrigin != other.DataOrigin)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedDataOrigin, thisAddOns, other.Database, other.UserDefinedDataOrigin, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, LagValue, thisAddOns, other.Database, other.LagValue, itemAddOns))
                return false;
            if (DurationType != other.DurationType)
                return false;
            var thisList = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisIfcIdAddOns)) ? thisIfcIdAddOns : null;
            var itemList = (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemIfcIdAddOns)) ? itemIfcIdAddOns : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, itemList, itemAddOns, true);
        }
    }
}
