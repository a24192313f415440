/*
 * Represents an Ifc2x3 zone inside an IfcDatabase and handles its import from a STEP line, export
 * back to one, copying into another database, and comparison. The public constructor CRC32-hashes
 * Name, Description and ObjectType, passes that hash to the IfcGroup base and registers the zone
 * with AddToDatabase; Spawn and TryZoneFromIfcString both build through it. SameData and
 * SameContent compare at identity and content level. DeepHash and DeepEquals resolve references in
 * the database and include any add-ons keyed by the zone's IfcId.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// A group of spatial structural elements typically corresponding to a functional zone.
    /// </summary>
    public sealed class IfcZone : IfcGroup
    {
        public override IfcClassId ClassId() => IfcClassId.IfcZone;

        /// <summary>
        /// Hashes the content before chaining, then registers the zone only after all constructor
        /// chaining has run.
        /// </summary>
        public IfcZone(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, ComputeContentHash(name_3, description_4, objectType_5)) { AddToDatabase(); }
        /// <summary>
        /// Takes a precomputed hash and does not register; only the public constructor above calls
        /// it.
        /// </summary>
        IfcZone(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) { }

        public static IfcZone Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
        {
            var old_id = db.GetIfcIdForGuid(globalId_1);
            // Refuses a guid that db already maps to an id, keeping guids unique within one
            // database.
            if (old_id != null) { throw new Exception("IfcZone.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // Takes the next id after db.MaxIfcId(): a maximum of 7 gives the zone id 8.
            return new IfcZone(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5);
        }

        /// <summary>
        /// Reads attributes 1 to 4 from data, with data[0] already parsed as globalId_1. A missing
        /// index counts as "$". A failed attribute logs a warning, sets parsed to false and becomes
        /// a null entry. The zone is still built and registered.
        /// </summary>
        public static (bool parsed, IfcBase value) TryZoneFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string data_string;
            bool parsed = true;
            data_string = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> ownerHistory_2))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcZone {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> name_3))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcZone {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> description_4))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcZone {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            data_string = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(data_string, out Entry<IfcId> objectType_5))
            { parsed = false; Obtevia.Messages.Handle(Messages.Type.Warning, $"IfcZone {id.ToIfcString()} : Cannot parse Entry<IfcId> from {data_string}"); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            return (parsed, new IfcZone(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5));
        }

        /// <summary>
        /// Writes the STEP line: GlobalId and OwnerHistory directly, the three content attributes
        /// through SelectToIfcString.
        /// </summary>
        public override string ToString() => $"{IfcId.ToIfcString()}= IFCZONE({GlobalId.ToIfcString()},{OwnerHistory.ToIfcString()},{Name.SelectToIfcString(Database)},{Description.SelectToIfcString(Database)},{ObjectType.SelectToIfcString(Database)});";

        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Copies the zone into other with its id and references translated through map and
        /// GlobalId unchanged. The constructor registers the copy there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var new_id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            new IfcZone(other, new_id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5);
        }

        /// <summary>
        /// Identity equality: GlobalId and OwnerHistory, then the content check.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcZone o)) return false;
            if (GlobalId != o.GlobalId) return false;
            if (OwnerHistory != o.OwnerHistory) return false;
            return SameContent(o);
        }
        /// <summary>
        /// Compares only Name, Description and ObjectType, the same attributes ComputeContentHash
        /// covers.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            if (!(item is IfcZone o)) return false;
            if (Name != o.Name) return false;
            if (Description != o.Description) return false;
            if (ObjectType != o.ObjectType) return false;
            return true;
        }
        /// <summary>
        /// CRC32 of the three content attributes in declaration order, returned as r.Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5)
        {
            var r = new Crc32();
            r.Add(name_3);
            r.Add(description_4);
            r.Add(objectType_5);
            return r.Inverse;
        }

        /// <summary>
        /// A zone is never an add-on to another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Hashes what the three references lead to through AddDeepHash, then the zone's own add-on
        /// list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var r = new Crc32();
            r.AddDeepHash(Database, Name, addOns);
            r.AddDeepHash(Database, Description, addOns);
            r.AddDeepHash(Database, ObjectType, addOns);
            // A null addOns dictionary or no entry for this IfcId gives null, which is passed on
            // to DeepHashExpressSet.
            var ao__ = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> ao___) ? ao___ : null;
            r.Add(Database.DeepHashExpressSet(ao__, addOns, true));
            return r.Inverse;
        }

        /// <summary>
        /// Compares the three references, each resolved in its own side's database with that side's
        /// add-on map, then compares the add-on lists each side looks up under its own IfcId.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            if (!(item is IfcZone o)) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            var ao_1 = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ao_1_) ? ao_1_ : null;
            var ao_2 = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> ao_2_) ? ao_2_ : null;
            return Database.DeepEqualsExpressSet(ao_1, thisAddOns, o.Database, ao_2, itemAddOns, true);
        }

    }
}
