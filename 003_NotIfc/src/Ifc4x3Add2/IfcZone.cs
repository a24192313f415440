/*
 * Models a zone carrying a GlobalId, an owner-history reference, a name, a description, an object
 * type and a long name. Identity rests on the GlobalId: Spawn refuses a GUID already in the
 * database instead of returning a match. The content hash, SameContent, DeepHash and DeepEquals
 * look only at the four descriptive attributes, while SameData also compares GlobalId and
 * OwnerHistory. The parser, ToString and AddCopyTo carry the same six attributes between STEP
 * text, this database and another database.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2 {

    /// <summary>
    /// A zone is an aggregate of spatial elements or spaces that serves a special function within the building. A zone may be extended to be represented as structures to represent its boundaries.
    /// </summary>
    public sealed class IfcZone : IfcSystem {

        /// <summary>
        /// IfcLabel: An optional descriptive (localized) long name for the zone.
        /// </summary>
        public readonly Entry<IfcId> LongName;

        /// <inheritdoc/>
        public override IfcClassId ClassId() => IfcClassId.IfcZone;

        /// <summary>
        /// Constructs IfcZone from the readonly attributes of the IFC schema (in the specified order).
        /// </summary>
        public IfcZone(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6, ComputeContentHash(name_3, description_4, objectType_5, longName_6)) { AddToDatabase(); }

        /// <summary>
        /// [Deduplicates] Constructs IfcZone from the readonly attributes of the IFC schema (in the specified order), with an explicit contentHash.
        /// </summary>
        private IfcZone(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash) {
            // Only LongName is stored here; the other attributes and the hash go to the base
            // constructor. This overload does not register the object.
            LongName = longName_6;
        }

        /// <summary>
        /// Creates a new, frozen IfcZone and adds it to the database (GlobalId constructor must be used for other direction, however deferencing works in both direction).
        /// </summary>
        public static IfcZone Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6) {
            // A GUID that already maps to an id is rejected with an exception, and no existing
            // object is returned.
            if (db.GetIfcIdForGuid(globalId_1) != null) throw new Exception("IfcZone.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum (41 gives 42). The public constructor
            // computes the hash and registers the zone.
            return new IfcZone(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6);
        }
        
        /// <summary>
        /// [Parses] Tries to read the IFC spf data as an IfcZone.
        /// </summary>
        public static (bool, IfcBase) TryZoneFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            // Index 0 is not read here because the GlobalId arrives as globalId_1. Fields 1 to 5
            // follow, and any missing one is read as "$".
            var allOk = true;
            string s;
            s = 1 < data.Count ? data[1] : "$";
            // Each failed field logs an error, clears allOk and falls back to a Null entry, so one
            // bad field does not stop the rest.
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longName_6)) { allOk = false; Messages.Handle(Messages.Type.Error, "IfcZone " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s); longName_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            // The zone is built and registered under the caller's id even if some field failed;
            // the returned flag reports that.
            return (allOk, new IfcZone(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, longName_6));
        }

        /// <inheritdoc/>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCZONE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(LongName, Database) + ");";

        /// <inheritdoc/>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            // Base references come first, then LongName when it holds a non-null id.
            foreach (var refId in base.ReferencedIfcIds()) yield return refId;
            if (LongName.Data == DataEntry.Value) { var tmp = LongName.Value; if (!tmp.IsNull) yield return LongName.Value; }
        }

        /// <inheritdoc/>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // The object's own id and all references are remapped through map. GlobalId is passed
            // unchanged, so the copy keeps the same GUID.
            var newId = SharedExtensions.IfcIdCopy(IfcId, map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var longName_6 = LongName.IfcIdCopy(map);
            // The public constructor registers the copy in other.
            new IfcZone(other, newId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, longName_6);
        }

        /// <inheritdoc/>
        public override bool SameData(IIfcBase item) => item is IfcZone o && GlobalId == o.GlobalId && OwnerHistory == o.OwnerHistory && SameContent((IIfcBase)o);

        /// <inheritdoc/>
        public override bool SameContent(IIfcBase item) => item is IfcZone o && Name == o.Name && Description == o.Description && ObjectType == o.ObjectType && LongName == o.LongName;

        /// <summary>
        /// Only the four descriptive attributes are hashed, in parameter order. GlobalId and
        /// OwnerHistory are left out, so zones that differ only in those share a content hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> longName_6) {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, longName_6);
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override IEnumerable<IfcId> AddOnTo() {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <inheritdoc/>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            // Each descriptive attribute is hashed by what it references in Database rather than
            // by id, and GlobalId and OwnerHistory play no part.
            Crc32 hash = new Crc32();
            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, LongName, addOns);
            // This zone's add-ons, found by its own id, are hashed last. A null map or a missing
            // key passes null to the set hash.
            var myAddOns = addOns != null && addOns.TryGetValue(IfcId, out var x) ? x : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, myAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <inheritdoc/>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            // Attributes are compared in the DeepHash order, returning false at the first
            // difference.
            if (!(item is IfcZone o)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LongName, thisAddOns, o.Database, o.LongName, itemAddOns)) return false;
            // Add-on lists are looked up by each object's own id in its own map, so the two zones
            // may sit in different databases under different ids.
            var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var x) ? x : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var y) ? y : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, myAddOns, thisAddOns, o.Database, otherAddOns, itemAddOns, true);
        }
    }

}
