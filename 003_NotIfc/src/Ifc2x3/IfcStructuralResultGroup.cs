/*
 * Models a structural result group: the group attributes plus an analysis theory type, a reference
 * to a load group and a linearity flag. Instances come from three paths, each ending in the public
 * constructor, which computes a content hash and registers the object in its database. Those paths
 * are Spawn for new objects, a tolerant parser for STEP argument lists, and AddCopyTo for copying
 * into another database through an id map. The rest serialises the entity, lists the ids it
 * references, and compares or hashes it. The shallow checks use raw entries, while the deep ones
 * pass the database and add-on maps to shared helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using Entry_ST = NotIfc.Entry<string>;
using Entry_ID = NotIfc.Entry<NotIfc.IfcId>;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcStructuralResultGroup : IfcGroup
    {
        /// <summary>
        /// Each Entry pairs a Data state with a Value, and the code below reads Value only after
        /// checking that Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcAnalysisTheoryTypeEnum> TheoryType;
        public readonly Entry_ID ResultForLoadGroup;
        public readonly Entry<bool> IsLinear;

        public override IfcClassId ClassId() => IfcClassId.IfcStructuralResultGroup;

        /// <summary>
        /// Computes the content hash from every attribute except GlobalId and OwnerHistory, the
        /// same set SameContent compares. It then runs the private constructor before registering.
        /// </summary>
        public IfcStructuralResultGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry_ID ownerHistory_2, Entry_ID name_3, Entry_ID description_4, Entry_ID objectType_5, Entry<IfcAnalysisTheoryTypeEnum> theoryType_6, Entry_ID resultForLoadGroup_7, Entry<bool> isLinear_8) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theoryType_6, resultForLoadGroup_7, isLinear_8, ComputeContentHash(name_3, description_4, objectType_5, theoryType_6, resultForLoadGroup_7, isLinear_8))
        {
            // Runs after the private constructor has assigned all fields, so the database never
            // receives a half-initialised object.
            AddToDatabase();
        }

        /// <summary>
        /// Takes the hash already computed and only stores fields; it does not register, so callers
        /// must go through the public constructor.
        /// </summary>
        IfcStructuralResultGroup(IfcDatabase database, IfcId id, QGuid globalId_1, Entry_ID ownerHistory_2, Entry_ID name_3, Entry_ID description_4, Entry_ID objectType_5, Entry<IfcAnalysisTheoryTypeEnum> theoryType_6, Entry_ID resultForLoadGroup_7, Entry<bool> isLinear_8, uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            TheoryType = theoryType_6;
            ResultForLoadGroup = resultForLoadGroup_7;
            IsLinear = isLinear_8;
        }

        public static IfcStructuralResultGroup Spawn(IfcDatabase db, QGuid globalId_1, Entry_ID ownerHistory_2, Entry_ID name_3, Entry_ID description_4, Entry_ID objectType_5, Entry<IfcAnalysisTheoryTypeEnum> theoryType_6, Entry_ID resultForLoadGroup_7, Entry<bool> isLinear_8)
        {
            // A GUID already in the database is an error rather than a lookup, so Spawn never
            // returns an existing object.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcStructuralResultGroup.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, for example 41 gives #42. This assumes
            // ids are allocated only here or are otherwise kept below the maximum.
            return new IfcStructuralResultGroup(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theoryType_6, resultForLoadGroup_7, isLinear_8);
        }
        
        /// <summary>
        /// Reads attributes from positions 1 to 7 of data. Position 0 is not read, because the GUID
        /// arrives already parsed. A short list, or a token that fails to parse, yields a Null
        /// entry instead of aborting: the failure is reported, successful becomes false, and an
        /// object is still built.
        /// </summary>
        public static (bool, IfcBase) TryStructuralResultGroupFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool successful = true;

            // A missing position counts as "$", the STEP unset marker; with three elements,
            // positions 3 to 7 all parse as "$".
            var str_ownerHistory_2 = data.Count > 1 ? data[1] : "$";
            Entry_ID ownerHistory_2;
            if (!ImportIO.TryFromIfcString(str_ownerHistory_2, out ownerHistory_2))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralResultGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_ownerHistory_2);
                ownerHistory_2 = new Entry_ID(DataEntry.Null, IfcId.Null);
            }

            var str_name_3 = data.Count > 2 ? data[2] : "$";
            Entry_ID name_3;
            if (!ImportIO.TryFromIfcString(str_name_3, out name_3))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralResultGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_name_3);
                name_3 = new Entry_ID(DataEntry.Null, IfcId.Null);
            }

            var str_description_4 = data.Count > 3 ? data[3] : "$";
            Entry_ID description_4;
            if (!ImportIO.TryFromIfcString(str_description_4, out description_4))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralResultGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_description_4);
                description_4 = new Entry_ID(DataEntry.Null, IfcId.Null);
            }

            var str_objectType_5 = data.Count > 4 ? data[4] : "$";
            Entry_ID objectType_5;
            if (!ImportIO.TryFromIfcString(str_objectType_5, out objectType_5))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralResultGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_objectType_5);
                objectType_5 = new Entry_ID(DataEntry.Null, IfcId.Null);
            }

            var str_theoryType_6 = data.Count > 5 ? data[5] : "$";
            Entry<IfcAnalysisTheoryTypeEnum> theoryType_6;
            if (!ImportIO.TryFromIfcString(str_theoryType_6, out theoryType_6))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralResultGroup " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcAnalysisTheoryTypeEnum> from " + str_theoryType_6);
                // The enum fallback pairs DataEntry.Null with IfcAnalysisTheoryTypeEnum.NULL, so
                // hashing and equality treat it like any other unset entry.
                theoryType_6 = new Entry<IfcAnalysisTheoryTypeEnum>(DataEntry.Null, IfcAnalysisTheoryTypeEnum.NULL);
            }

            var str_resultForLoadGroup_7 = data.Count > 6 ? data[6] : "$";
            Entry_ID resultForLoadGroup_7;
            if (!ImportIO.TryFromIfcString(str_resultForLoadGroup_7, out resultForLoadGroup_7))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralResultGroup " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str_resultForLoadGroup_7);
                resultForLoadGroup_7 = new Entry_ID(DataEntry.Null, IfcId.Null);
            }

            var str_isLinear_8 = data.Count > 7 ? data[7] : "$";
            Entry<bool> isLinear_8;
            if (!ImportIO.TryFromIfcString(str_isLinear_8, out isLinear_8))
            {
                successful = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralResultGroup " + id.ToIfcString() + " : Cannot parse Entry<bool> from " + str_isLinear_8);
                isLinear_8 = new Entry<bool>(DataEntry.Null, false);
            }

            // Even when successful is false, the object goes through the public constructor and is
            // therefore added to the database.
            return (successful, new IfcStructuralResultGroup(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, theoryType_6, resultForLoadGroup_7, isLinear_8));
        }

        public override string ToString()
        {
            // Emits attributes in the same order the parser reads them, so the output can be
            // parsed back. Name, Description and ObjectType go through SelectToIfcString with the
            // database; the other attributes serialise themselves.
            return IfcId.ToIfcString()
                + "= IFCSTRUCTURALRESULTGROUP("
                + GlobalId.ToIfcString() + ","
                + OwnerHistory.ToIfcString() + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + TheoryType.ToIfcString() + ","
                + ResultForLoadGroup.ToIfcString() + ","
                + IsLinear.ToIfcString() + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var id in base.ReferencedIfcIds())
                yield return id;
            // Only a set, non-null load-group reference is reported; TheoryType and IsLinear hold
            // no ids.
            if (ResultForLoadGroup.Data == DataEntry.Value)
            {
                var i = ResultForLoadGroup.Value;
                if (!i.IsNull)
                    yield return ResultForLoadGroup.Value;
            }
        }

        /// <summary>
        /// Every id-bearing attribute, including this entity's own id, is translated through map.
        /// GlobalId, TheoryType and IsLinear are copied unchanged. The constructor registers the
        /// copy in other, so nothing needs to be returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            Entry_ID ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry_ID name_3 = Name.IfcIdCopy(map);
            Entry_ID description_4 = Description.IfcIdCopy(map);
            Entry_ID objectType_5 = ObjectType.IfcIdCopy(map);
            Entry_ID resultForLoadGroup_7 = ResultForLoadGroup.IfcIdCopy(map);

            new IfcStructuralResultGroup(other, newIfcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, TheoryType, resultForLoadGroup_7, IsLinear);
        }

        public override bool SameData(IIfcBase item)
        {
            // Identity fields must match first; the rest is delegated to SameContent.
            if (item is IfcStructuralResultGroup other)
                if (GlobalId == other.GlobalId && OwnerHistory == other.OwnerHistory)
                    return SameContent(other);
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares the same six attributes that feed ComputeContentHash, so equal content
            // gives equal hashes.
            if (item is IfcStructuralResultGroup other)
                if (Name == other.Name && Description == other.Description && ObjectType == other.ObjectType && TheoryType == other.TheoryType && ResultForLoadGroup == other.ResultForLoadGroup && IsLinear == other.IsLinear)
                    return true;
            return false;
        }

        static uint ComputeContentHash(Entry_ID name_3, Entry_ID description_4, Entry_ID objectType_5, Entry<IfcAnalysisTheoryTypeEnum> theoryType_6, Entry_ID resultForLoadGroup_7, Entry<bool> isLinear_8)
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            // The Data byte is always added and the enum byte only when set. A Null entry and a
            // set entry therefore hash differently, and a stale Value behind a Null flag is
            // ignored.
            crc.Add((byte)theoryType_6.Data);
            if (theoryType_6.Data == DataEntry.Value)
                crc.Add((byte)theoryType_6.Value);
            ImportIO.Add(crc, resultForLoadGroup_7);
            ImportIO.Add(crc, isLinear_8);
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids, so this entity never registers itself as an add-on of another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Mirrors ComputeContentHash field by field, but id-bearing attributes go through
        /// AddDeepHash with the database and add-on map instead of hashing the entries directly.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            hash.Add((byte)TheoryType.Data);
            if (TheoryType.Data == DataEntry.Value)
                hash.Add((byte)TheoryType.Value);
            ImportDeepComparison.AddDeepHash(hash, Database, ResultForLoadGroup, addOns);
            ImportIO.Add(hash, IsLinear);

            // The add-on ids registered under this entity's id are folded in. When there are none,
            // or no map is given, null is passed.
            List<IfcId> addOnIds = addOns != null && addOns.TryGetValue(IfcId, out var ids) ? ids : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnIds, addOns, true));
            return hash.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks run in the same order as DeepHash and return at the first mismatch; the enum
            // and bool attributes are compared directly.
            if (item == null) return false;
            if (!(item is IfcStructuralResultGroup other)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (TheoryType != other.TheoryType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ResultForLoadGroup, thisAddOns, other.Database, other.ResultForLoadGroup, itemAddOns)) return false;
            if (IsLinear != other.IsLinear) return false;

            // Each side looks up its add-ons by its own id in its own map, because the two objects
            // may sit in different databases with different ids.
            List<IfcId> thisAddOnIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisIds) ? thisIds : null;
            List<IfcId> itemAddOnIds = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemIds) ? itemIds : null;

            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnIds, thisAddOns, other.Database, itemAddOnIds, itemAddOns, true);
        }

        /// <summary>
        /// Scans every IfcStructuralAnalysisModel on each enumeration and keeps those whose
        /// HasResults is set, non-null and contains this entity's IfcId.
        /// </summary>
        public IEnumerable<IfcStructuralAnalysisModel> ResultGroupFor => from x in Database.GetAllEntitiesOfType(IfcClassId.IfcStructuralAnalysisModel).Select(x => (IfcStructuralAnalysisModel) x) where x.HasResults.Data == DataEntry.Value && x.HasResults.Value != null && x.HasResults.Value.Contains(IfcId) select x;
    }
}
