/*
 * Models a member element as a record in an IfcDatabase: a predefined-type entry on top of the
 * fields the base stores, with ways to build, parse, write, copy and compare it. Spawn, the parser
 * and AddCopyTo all create objects through the public constructor. That constructor computes a
 * content hash from the non-identity fields and registers the object with its database.
 * SameContent and ComputeContentHash cover the same seven fields, and SameData adds GlobalId and
 * OwnerHistory. DeepHash and DeepEquals follow referenced ids through each database and fold in
 * the add-on lists keyed by this object's id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMember : IfcBuiltElement
    {
        // Attributes

        public readonly Entry<IfcMemberTypeEnum> PredefinedType;

        // Ifc methods

        public override IfcClassId ClassId() => IfcClassId.IfcMember;

        // IfcObject handling

        public IfcMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMemberTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Registration happens only in the public constructor, after the private constructor
            // has set PredefinedType, so the database sees a complete object; calling the private
            // constructor alone never registers anything.
            AddToDatabase();
        }

        /// <summary>
        /// The hash is computed from the arguments by a static method before this constructor runs,
        /// because the fields are not yet assigned when the base constructor needs it.
        /// </summary>
        private IfcMember(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMemberTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates a new member with the next free id; for example, if MaxIfcId() returns 41, the
        /// new object gets id 42.
        /// </summary>
        public static IfcMember Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMemberTypeEnum> predefinedType_9)
        {
            // A guid that already maps to an id raises an exception before any object is built, so
            // Spawn never adds a second object for a known guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcMember.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcMember(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        // IfcMember members

        public static (bool, IfcBase) TryMemberFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Slot 0 of data is never read here because the GlobalId arrives already parsed as
            // globalId_1; slots 1 to 8 hold the remaining attributes in declaration order.
            string param;
            // success becomes false on the first failure and stays false, but parsing continues,
            // so every bad slot is reported and filled.
            bool success = true;

            // OwnerHistory
            param = (1 < data.Count) ? data[1] : "$";
            // The slot read above falls back to "$" when data is short; with 5 items, slots 5 to 8
            // all become "$", and how "$" parses is left to TryFromIfcString.
            if (!param.TryFromIfcString(out Entry<IfcId> entryOwnerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                // A failed attribute becomes a null entry so that the object can still be built.
                entryOwnerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Name
            param = (2 < data.Count) ? data[2] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryName_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryName_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Description
            param = (3 < data.Count) ? data[3] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryDescription_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryDescription_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // ObjectType
            param = (4 < data.Count) ? data[4] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryObjectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryObjectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // ObjectPlacement
            param = (5 < data.Count) ? data[5] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryObjectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryObjectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Representation
            param = (6 < data.Count) ? data[6] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryRepresentation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryRepresentation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Tag
            param = (7 < data.Count) ? data[7] : "$";
            if (!param.TryFromIfcString(out Entry<IfcId> entryTag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + param);
                entryTag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // PredefinedType
            param = (8 < data.Count) ? data[8] : "$";
            // The enum slot uses its own parser and falls back to IfcMemberTypeEnum.NULL instead
            // of IfcId.Null.
            if (!param.TryFromIfcString(out Entry<IfcMemberTypeEnum> entryPredefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcMember " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcMemberTypeEnum> from " + param);
                entryPredefinedType_9 = new Entry<IfcMemberTypeEnum>(DataEntry.Null, IfcMemberTypeEnum.NULL);
            }
            // The object is built and registered even when success is false, so callers receive a
            // partly null record together with the flag.
            return (success, new IfcMember(database, id, globalId_1, entryOwnerHistory_2, entryName_3, entryDescription_4, entryObjectType_5, entryObjectPlacement_6, entryRepresentation_7, entryTag_8, entryPredefinedType_9));
        }

        // IfcRoot handling

        public override string ToString()
        {
            // Attributes are written in the order the parser reads them. Name, Description,
            // ObjectType and Tag go through SelectToIfcString with the database, while the other
            // references use plain ToIfcString.
            string result = IfcId.ToIfcString() + "= IFCMEMBER(";
            result += GlobalId.ToIfcString() + ",";
            result += OwnerHistory.ToIfcString() + ",";
            result += Name.SelectToIfcString(Database) + ",";
            result += Description.SelectToIfcString(Database) + ",";
            result += ObjectType.SelectToIfcString(Database) + ",";
            result += ObjectPlacement.ToIfcString() + ",";
            result += Representation.ToIfcString() + ",";
            result += Tag.SelectToIfcString(Database) + ",";
            // PredefinedType closes the list and the statement.
            result += PredefinedType.ToIfcString() + ");";
            return result;
        }

        // IfcDataStorage handling

        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType holds no id, so this type adds no references to those the base
            // reports.
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id, this object's own included, is translated through map before the copy is
            // built, so map is expected to cover them; what happens for an absent key depends on
            // IfcIdCopy.
            IfcId newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> newName = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription = Description.IfcIdCopy(map);
            Entry<IfcId> newObjectType = ObjectType.IfcIdCopy(map);
            Entry<IfcId> newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> newRepresentation = Representation.IfcIdCopy(map);
            Entry<IfcId> newTag = Tag.IfcIdCopy(map);
            // GlobalId and PredefinedType are carried over unchanged, and the public constructor
            // registers the copy in other; nothing is returned.
            new IfcMember(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, PredefinedType);
        }

        // Equality and hashing

        public override bool SameData(IIfcBase item)
        {
            // SameData is SameContent plus the two identity fields GlobalId and OwnerHistory.
            if (item is IfcMember that)
                return GlobalId == that.GlobalId && OwnerHistory == that.OwnerHistory && SameContent(that);
            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // Compares exactly the fields fed to ComputeContentHash, so objects equal here get
            // equal content hashes; keep both field lists in step.
            if (item is IfcMember that)
                return Name == that.Name
                    && Description == that.Description
                    && ObjectType == that.ObjectType
                    && ObjectPlacement == that.ObjectPlacement
                    && Representation == that.Representation
                    && Tag == that.Tag
                    && PredefinedType == that.PredefinedType;
            return false;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcMemberTypeEnum> predefinedType_9)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            // The enum adds its Data state byte, and adds its value byte only when Data is Value,
            // so two null entries hash alike whatever value they hold.
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc.Add((byte)predefinedType_9.Value);
            // The inverse of the running CRC becomes the content hash handed to the base.
            return crc.Inverse;
        }

        // Deep comparison

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike the content hash, each reference here is hashed through what it points to in
        /// Database, so members in different databases with equivalent referenced data can hash
        /// alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc.Add((byte)PredefinedType.Value);
            // Add-ons are looked up under this object's own id; a null dictionary or a missing
            // entry passes null on to the set hash.
            List<IfcId> ownAddOns = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> found)) ? found : null;
            // The add-on set's hash is folded in last, after every attribute.
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Checks run in the same order as DeepHash and return false at the first mismatch.
            if (!(item is IfcMember that))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, that.Database, that.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, that.Database, that.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, that.Database, that.ObjectPlacement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, that.Database, that.Representation, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, that.Database, that.Tag, itemAddOns))
                return false;
            // PredefinedType holds no reference, so a plain comparison suffices.
            if (PredefinedType != that.PredefinedType)
                return false;
            // Each side takes its add-ons from its own dictionary under its own id, since the two
            // objects can sit in different databases.
            List<IfcId> thisOwnAddOns = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisFound)) ? thisFound : null;
            List<IfcId> itemOwnAddOns = (itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out List<IfcId> itemFound)) ? itemFound : null;
            // The attributes all matched, so the result rests on the two add-on sets.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisOwnAddOns, thisAddOns, that.Database, itemOwnAddOns, itemAddOns, true);
        }
    }
}
