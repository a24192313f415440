/*
 * Builds, parses, writes, copies and compares one kind of structural connection entity held in an
 * IfcDatabase, adding no attributes of its own to the eight it passes to its base class. Entities
 * are created by Spawn, which picks the next free id, or by the parser
 * TryStructuralSurfaceConnectionFromIfcString. Both end in the public constructor, which hashes
 * the six content attributes and registers the object in the database. ToString writes the
 * attributes back in the order the parser reads them. SameData and SameContent compare stored
 * entries directly, while DeepHash and DeepEquals follow references through the database together
 * with add-on maps.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Sealed, so the type tests in SameContent and DeepEquals can only match this exact class, and
    /// no ClassId check is needed after them.
    /// </summary>
    public sealed class IfcStructuralSurfaceConnection : IfcStructuralConnection
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcStructuralSurfaceConnection; }

        /// <summary>
        /// Constructor by parameter values
        /// </summary>
        /// <param name="database">Reference to database managing the data</param>
        /// <param name="id">#-ID</param>
        /// <param name="globalId">GlobalId</param>
        /// <param name="ownerHistory">OwnerHistory</param>
        /// <param name="name">Optional Name</param>
        /// <param name="description">Optional Description</param>
        /// <param name="objectType">Optional ObjectType</param>
        /// <param name="objectPlacement">Optional ObjectPlacement</param>
        /// <param name="representation">Optional Representation</param>
        /// <param name="appliedCondition">Optional AppliedCondition</param>
        public IfcStructuralSurfaceConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8))
        {
            // Registration happens only here, after the chained constructor has stored every
            // attribute and the content hash, so the database receives the object fully built; the
            // private overload skips this step.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed content hash and only forwards everything to the base class without
        /// registering the object; within this class it is reached only through the public
        /// constructor, which computes the hash first.
        /// </summary>
        private IfcStructuralSurfaceConnection(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8,
            uint contentHash) :
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8, contentHash)
        {
        }

        /// <summary>
        /// Static constructor that checks if database contains guid
        /// </summary>
        /// <param name="db">Reference to database managing the data</param>
        /// <param name="globalId">GlobalId</param>
        /// <param name="ownerHistory">OwnerHistory</param>
        /// <param name="name">Optional Name</param>
        /// <param name="description">Optional Description</param>
        /// <param name="objectType">Optional ObjectType</param>
        /// <param name="objectPlacement">Optional ObjectPlacement</param>
        /// <param name="representation">Optional Representation</param>
        /// <param name="appliedCondition">Optional AppliedCondition</param>
        public static IfcStructuralSurfaceConnection Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
        {
            // A GlobalId already known to the database throws instead of returning the existing
            // entity, so callers that may pass duplicates must check GetIfcIdForGuid themselves.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcStructuralSurfaceConnection.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current highest, e.g. a database whose largest id is 41
            // gives 42.
            IfcId id = new IfcId(db.MaxIfcId() + 1);
            return new IfcStructuralSurfaceConnection(db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, appliedCondition_8);
        }


        /// <summary>
        /// Position 0 of data is skipped because the GlobalId arrives already parsed in globalId_1,
        /// and positions 1 to 7 are read in the order ToString writes them. A list shorter than 8
        /// is padded with "$", the STEP mark for an unset value, so a list of 5 items reads
        /// positions 5, 6 and 7 as "$". Parsing never stops early: each failure logs an error,
        /// clears success and substitutes a Null entry, and the returned flag reports whether every
        /// attribute parsed.
        /// </summary>
        public static (bool, IfcBase) TryStructuralSurfaceConnectionFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string str;
            bool success = true;
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                // A Null entry holding IfcId.Null keeps the object constructible; each attribute
                // below uses the same fallback.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out Entry<IfcId> appliedCondition_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcStructuralSurfaceConnection " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                appliedCondition_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Goes through the public constructor, so the entity is added to the database even
            // when success is false.
            IfcStructuralSurfaceConnection result = new IfcStructuralSurfaceConnection(database, id, globalId_1, ownerHistory_2, name_3, description_4,
                 objectType_5, objectPlacement_6, representation_7, appliedCondition_8);
            return (success, result);
        }

        /// <summary>
        /// Produces one STEP data line: the id, the entity keyword and the eight attributes in
        /// parse order, closed by ");". Name, Description and ObjectType are written by
        /// SelectToIfcString, which is also handed the database, while the other references use
        /// ToIfcString on the entry alone.
        /// </summary>
        public override string ToString()
        {
            string str = ImportIO.ToIfcString(IfcId) + "= IFCSTRUCTURALSURFACECONNECTION(";
            str += global::ImportIO.ToIfcString(GlobalId) + ",";
            str += ImportIO.ToIfcString(OwnerHistory) + ",";
            str += ImportIO.SelectToIfcString(Name, Database) + ",";
            str += ImportIO.SelectToIfcString(Description, Database) + ",";
            str += ImportIO.SelectToIfcString(ObjectType, Database) + ",";
            str += ImportIO.ToIfcString(ObjectPlacement) + ",";
            str += ImportIO.ToIfcString(Representation) + ",";
            str += ImportIO.ToIfcString(AppliedCondition) + ");";
            return str;
        }
        /// <summary>
        /// Reports only what the base class reports, since this class stores no attributes of its
        /// own.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this entity in another database: its own id and every reference are translated
        /// through map by IfcIdCopy, while GlobalId is kept unchanged. The constructor registers
        /// the copy in other, so the result needs no further handling here.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id_2 = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2_ = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3_2__ = Name.IfcIdCopy(map);
            Entry<IfcId> description_4__ = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5_____ = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6______ = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7_______ = Representation.IfcIdCopy(map);
            Entry<IfcId> appliedCondition_8________ = AppliedCondition.IfcIdCopy(map);
            _ = new IfcStructuralSurfaceConnection(other, id_2, GlobalId,
                ownerHistory_2_, name_3_2__, description_4__, objectType_5_____, objectPlacement_6______, representation_7_______, appliedCondition_8________);
        }

        /// <summary>
        /// Full equality adds GlobalId and OwnerHistory to the SameContent check; every comparison
        /// is on stored entries, so two entities pointing at equal but separately stored objects
        /// count as different here.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcStructuralSurfaceConnection)) { return false; }
            IfcStructuralSurfaceConnection other = item as IfcStructuralSurfaceConnection;
            return (GlobalId == other.GlobalId
           && (OwnerHistory == other.OwnerHistory)
                && SameContent(other));
        }


        /// <summary>
        /// Compares the same six attributes ComputeContentHash hashes, leaving out GlobalId and
        /// OwnerHistory; keep both lists in step when attributes change.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcStructuralSurfaceConnection)) { return false; }
            IfcStructuralSurfaceConnection other = item as IfcStructuralSurfaceConnection;
            return (
                Name == other.Name
                && Description == other.Description
                && ObjectType == other.ObjectType
                && ObjectPlacement == other.ObjectPlacement
                && Representation == other.Representation
                && AppliedCondition == other.AppliedCondition
                );
        }

        /// <summary>
        /// Hashes the six attributes SameContent compares in a fixed order; GlobalId and
        /// OwnerHistory stay out, so two entities differing only in those get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> appliedCondition_8)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(appliedCondition_8);
            return hash.Inverse;
        }
        /// <summary>
        /// This entity attaches to no other entity as an add-on, so the sequence is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Each reference is hashed by following it into the database, with addOns passed down so
        /// referenced entities can include their own add-ons. The hash of this entity's add-on list
        /// is mixed in last; that list is looked up by IfcId and is null when addOns is null or has
        /// no entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();

            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, AppliedCondition, addOns);

            List<IfcId> thisAddOns = (addOns != null) && addOns.TryGetValue(IfcId, out List<IfcId> theAddOns) ? theAddOns : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Comparison that may span two databases: each reference is resolved in its own database
        /// with its own add-on map, and the first mismatch returns false. It covers the same
        /// attributes as DeepHash, with the add-on lists compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) { return false; }
            if (!(item is IfcStructuralSurfaceConnection)) { return false; }
            IfcStructuralSurfaceConnection other = item as IfcStructuralSurfaceConnection;

            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) { return false; }
            if (!Database.DeepEquals(AppliedCondition, thisAddOns, other.Database, other.AppliedCondition, itemAddOns)) { return false; }


            // A missing map or missing entry gives null on that side, which DeepEqualsExpressSet
            // receives as is.
            List<IfcId> thisAddOns_2 = (thisAddOns != null) && thisAddOns.TryGetValue(IfcId, out List<IfcId> theAddOns) ? theAddOns : null;
            List<IfcId> itemAddOns_2 = (itemAddOns != null) && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherAddOns) ? otherAddOns : null;
            if (!Database.DeepEqualsExpressSet(thisAddOns_2, thisAddOns, other.Database, itemAddOns_2, itemAddOns, true)) { return false; }

            return true;
        }
    }
}
