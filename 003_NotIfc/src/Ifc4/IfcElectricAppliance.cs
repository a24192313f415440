/*
 * Represents one electric appliance record whose fields are mostly ids of other records in an
 * IfcDatabase, plus a predefined type enum. Records are made by Spawn, by parsing a list of string
 * fields, by a translated copy into another database or by a deep copy that reuses equal records.
 * The public constructor computes a CRC32 content hash over every field except GlobalId and
 * OwnerHistory and then registers the record with AddToDatabase. Equality comes in three
 * strengths: SameContent compares ids directly, SameData also checks GlobalId and OwnerHistory,
 * and DeepEquals follows references across databases.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;
namespace NotIfc.Ifc4
{
    /// <summary>
    /// IfcElectricAppliance
    /// </summary>
    public sealed class IfcElectricAppliance : IfcFlowTerminal
    {
        #region Fields
        /// <summary>
        /// Read-only like the inherited fields, so changing a record means building a new instance;
        /// it feeds the content hash, both deep comparisons and the last field of ToString.
        /// </summary>
        public readonly Entry<IfcElectricApplianceTypeEnum> PredefinedType;
        #endregion
        #region Constructors
        public override IfcClassId ClassId() => IfcClassId.IfcElectricAppliance;
        /// <summary>
        /// The hash is computed before the private constructor runs, and every record built through
        /// this overload registers itself in its database.
        /// </summary>
        public IfcElectricAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricApplianceTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Takes a precomputed hash and does not register, so SpawnDeepCopyTo can build an
        /// unregistered probe with a null database, or a copy whose hash it already has.
        /// </summary>
        private IfcElectricAppliance(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricApplianceTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        public static IfcElectricAppliance Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricApplianceTypeEnum> predefinedType_9)
        { 
            // A guid may appear only once per database, so a repeat throws rather than creating a
            // second record.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcElectricAppliance.Spawn : database already contains guid "+globalId_1.IfcGuid);
            // The new id is one past the current maximum; with a maximum of 41 the record gets id
            // 42.
            return new IfcElectricAppliance(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        public static (bool, IfcBase) TryElectricApplianceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string dataValue;
            // Index 0 is not read here because the global id arrives separately as globalId_1, so
            // data[1] is OwnerHistory. Missing trailing fields become "$", the exchange format's
            // unset marker, instead of causing an index error.
            dataValue = data.Count > 1 ? data[1] : "$";
            // On a parse failure the field becomes a null entry, a warning is logged and parsing
            // goes on, so one bad field does not hide problems in later ones.
            if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> a))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricAppliance "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+dataValue);
                a = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataValue = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> b))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricAppliance "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+dataValue);
                b = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataValue = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> c))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricAppliance "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+dataValue);
                c = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataValue = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> d))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricAppliance "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+dataValue);
                d = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataValue = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> e))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricAppliance "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+dataValue);
                e = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataValue = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> f))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricAppliance "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+dataValue);
                f = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataValue = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcId> g))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricAppliance "+id.ToIfcString()+" : Cannot parse Entry<IfcId> from "+dataValue);
                g = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataValue = data.Count > 8 ? data[8] : "$";
            // The enum field falls back to a null entry holding IfcElectricApplianceTypeEnum.NULL.
            if (!ImportIO.TryFromIfcString(dataValue, out Entry<IfcElectricApplianceTypeEnum> h))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcElectricAppliance "+id.ToIfcString()+" : Cannot parse Entry<Ifc4.IfcElectricApplianceTypeEnum> from "+dataValue);
                h = new Entry<IfcElectricApplianceTypeEnum>(DataEntry.Null, IfcElectricApplianceTypeEnum.NULL);
            }
            // The record is built and registered even when success is false; the caller decides
            // what a partial parse means.
            return (success, new IfcElectricAppliance(database, id, globalId_1, a, b, c, d, e, f, g, h));
        }
        #endregion
        #region Internals
        public override string ToString()
        {
            // Fields are written in the same order the parser reads them. Name, Description,
            // ObjectType and Tag go through SelectToIfcString with the database, while the other
            // references are written as plain ids.
            return IfcId.ToIfcString()+"= IFCELECTRICAPPLIANCE("+global::ImportIO.ToIfcString(GlobalId)+","+OwnerHistory.ToIfcString()+","+Name.SelectToIfcString(Database)+","+Description.SelectToIfcString(Database)+","+ObjectType.SelectToIfcString(Database)+","+ObjectPlacement.ToIfcString()+","+Representation.ToIfcString()+","+Tag.SelectToIfcString(Database)+","+PredefinedType.ToIfcString()+");";
        }
        /// <summary>
        /// Returns a new instance with the same IfcId and GlobalId; only placement and
        /// representation change. A null id gives a Null entry, any other id a Value entry, and the
        /// content hash is recomputed.
        /// </summary>
        public override IfcProduct UpdateWithGeometry(IfcId representationId, IfcId objectPlacementId)
         => new IfcElectricAppliance(Database, IfcId, GlobalId, OwnerHistory, Name, Description, ObjectType, new Entry<IfcId>(objectPlacementId.IsNull?DataEntry.Null:DataEntry.Value, objectPlacementId), new Entry<IfcId>(representationId.IsNull?DataEntry.Null:DataEntry.Value, representationId), Tag, PredefinedType);
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // This type adds no references beyond those the base reports.
            return base.ReferencedIfcIds();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id is translated through map, which must already hold every referenced id.
            // GlobalId and PredefinedType are copied unchanged, and the public constructor
            // registers the result in other.
            var ifcId = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var objectType = ObjectType.IfcIdCopy(map);
            var objectPlacement = ObjectPlacement.IfcIdCopy(map);
            var representation = Representation.IfcIdCopy(map);
            var tag = Tag.IfcIdCopy(map);
            new IfcElectricAppliance(other, ifcId, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType);
        }
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            // An id already in map has been copied, so shared records are copied only once.
            if (!map.ContainsKey(IfcId))
            {
                // Referenced records are spawned first so that their target ids exist before the
                // hash and duplicate search use them.
                var ownerHistory = OwnerHistory.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var name = Name.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var description = Description.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectType = ObjectType.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var objectPlacement = ObjectPlacement.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var representation = Representation.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                var tag = Tag.IfcIdSpawn(Database, thisAddOns, target, targetAddOns, map);
                // If the target already uses this guid, a fresh one is taken so that the target's
                // one-record-per-guid rule holds.
                var guidToUse = target.GetIfcIdForGuid(GlobalId).HasValue ? target.SpawnGuid() : GlobalId;
                var hashToUse = ComputeContentHash(name, description, objectType, objectPlacement, representation, tag, PredefinedType);
                // The probe has a null database and a Null id. It exists only so the target can
                // look up existing records matching this content.
                var duplicates = target.ExistingIfcId(new IfcElectricAppliance(null, IfcId.Null, guidToUse, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType, hashToUse));
                if (duplicates != null)
                {
                    // Candidates are tried in ascending id order, so the lowest-numbered
                    // deep-equal record is reused and no copy is made.
                    foreach (var duplicateId in duplicates.OrderBy(x => x.Id))
                    {
                        var duplicate = (IfcElectricAppliance)target.GetObject(duplicateId);
                        if (DeepEquals(thisAddOns, duplicate, targetAddOns, false))
                        {
                            map.Add(IfcId, duplicateId);
                            return;
                        }
                    }
                }
                // The private constructor does not register, so AddToDatabase is called explicitly
                // with the hash already computed.
                var copy = new IfcElectricAppliance(target, new IfcId(target.MaxIfcId()+1), guidToUse, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType, hashToUse);
                copy.AddToDatabase();
                // The mapping is recorded before add-ons are spawned, so add-ons that point back
                // at this record resolve to the copy.
                map.Add(IfcId, copy.IfcId);
                // Add-ons of the source record are attached to the new copy; ids that no longer
                // resolve to an object are skipped.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnTo) && addOnTo != null)
                {
                    foreach (var x in from id in addOnTo select Database.GetObject(id) into x where x != null select x)
                    {
                        x.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, copy.IfcId);
                    }
                }
            }
        }
        /// <summary>
        /// Empty, because this type is never attached to another record as an add-on, matching the
        /// empty AddOnTo.
        /// </summary>
        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }
        /// <summary>
        /// Adds GlobalId and OwnerHistory to the content checks, so two records with equal content
        /// but different guids are not the same data.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (item is IfcElectricAppliance x)
            {
                if (GlobalId != x.GlobalId) return false;
                if (OwnerHistory != x.OwnerHistory) return false;
                return SameContent(x);
            }
            return false;
        }
        /// <summary>
        /// Compares ids, not the records they point to, so equal content stored under different ids
        /// counts as different here. GlobalId and OwnerHistory are left out, as in the content
        /// hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (item is IfcElectricAppliance x)
            {
                if (Name != x.Name) return false;
                if (Description != x.Description) return false;
                if (ObjectType != x.ObjectType) return false;
                if (ObjectPlacement != x.ObjectPlacement) return false;
                if (Representation != x.Representation) return false;
                if (Tag != x.Tag) return false;
                if (PredefinedType != x.PredefinedType) return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Must cover the same fields that SameContent compares, or records that compare equal
        /// could hash apart.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcElectricApplianceTypeEnum> predefinedType_9)
        {
            var crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The entry's state byte is always added, but the enum value only for a Value entry.
            // Two null entries therefore hash the same whatever enum value they happen to hold.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Hashes what the referenced records contain, not their ids, so equal structures in
        /// different databases or under different ids get the same hash. The hash of this record's
        /// add-on set is mixed in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // With no add-on dictionary, or no entry for this id, the add-on set is passed as
            // null.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> x) ? x : null;
            crc.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Each reference is compared through the databases, so the two records may live in
        /// different databases with different ids. The enum is compared directly, and the add-on
        /// lists are compared as sets, so their order does not matter.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            if (item is IfcElectricAppliance x)
            {
                if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) return false;
                if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) return false;
                if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) return false;
                if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) return false;
                if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) return false;
                if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns)) return false;
                if (PredefinedType != x.PredefinedType) return false;
                var first = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> y) ? y : null;
                var second = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> z) ? z : null;
                return Database.DeepEqualsExpressSet(first, thisAddOns, x.Database, second, itemAddOns, true);
            }
            return false;
        }
        #endregion
    }
}
