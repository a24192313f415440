/*
 * Represents one IFCRAILWAY record in an IfcDatabase, adding a PredefinedType enum to the
 * attributes that IfcFacility handles, among them the CompositionType enum. Objects come from
 * Spawn, TryRailwayFromIfcString or AddCopyTo, and each of these calls the public constructor,
 * which hashes the content attributes and registers the object. The string parser and ToString
 * share one attribute order. SameContent, ComputeContentHash, DeepHash and DeepEquals all walk the
 * same eight attributes, so changing or adding an attribute means changing each of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NotIfc;  using NotIfc.Ifc4x3Add2;
using Obtevia;

namespace NotIfc.Ifc4x3Add2 {
    public sealed class IfcRailway : IfcFacility {
        /// <summary>
        /// Assigned only in the private constructor. Being an enum, it is compared and hashed by
        /// value, and AddCopyTo copies it unchanged.
        /// </summary>
        public readonly Entry<IfcRailwayTypeEnum> PredefinedType;

        public override IfcClassId ClassId() {
            return IfcClassId.IfcRailway;
        }

        /// <summary>
        /// Hashes the content attributes before chaining, because the base constructor needs the
        /// hash. GlobalId and OwnerHistory are left out, so two railways that differ only in those
        /// get the same content hash.
        /// </summary>
        public IfcRailway(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcRailwayTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10))
        {
            // Reached after the base and private constructor bodies have set every field, so the
            // railway is complete when AddToDatabase makes it visible.
            AddToDatabase();
        }

        /// <summary>
        /// Assigns PredefinedType and leaves registration to the public constructor, which is its
        /// only caller.
        /// </summary>
        private IfcRailway(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcRailwayTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Returns a new NotIfc.Ifc4x3Add2.IfcRailway object that is associated to a database. After this method the IfcRailway can be accessed from its database.
        /// </summary>
        public static IfcRailway Spawn(IfcDatabase db, QGuid globalId_1,
            Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4,
            Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7,
            Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcRailwayTypeEnum> predefinedType_10)
        {
            // Rejects a guid that the database already maps to an id, throwing before an id is
            // allocated, so nothing is added.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcRailway.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Takes the next id above MaxIfcId; for example, 100 becomes 101. Construction then
            // adds the railway to db.
            return new IfcRailway(db, new IfcId(db.MaxIfcId() + 1), globalId_1,
                ownerHistory_2, name_3, description_4,
                objectType_5, objectPlacement_6, representation_7,
                longName_8, compositionType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads attribute i from data[i] for i from 1 to 9 and leaves data[0] unread, because the
        /// guid is passed in already parsed. Short lists are padded with "$"; for example, with 8
        /// strings both CompositionType and PredefinedType are parsed from "$". Each failed field
        /// is reported through Messages, replaced with a null entry and clears valid. The remaining
        /// fields are still parsed, so all errors are reported together.
        /// </summary>
        public static (bool, IfcBase) TryRailwayFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<String> data)
        {
            string stringData;
            bool valid = true;

            stringData = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(stringData, out ownerHistory_2)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailway " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(stringData, out name_3)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailway " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(stringData, out description_4)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailway " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(stringData, out objectType_5)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailway " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 5 ? data[5] : "$";
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(stringData, out objectPlacement_6)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailway " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 6 ? data[6] : "$";
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(stringData, out representation_7)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailway " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 7 ? data[7] : "$";
            Entry<IfcId> longName_8;
            if (!ImportIO.TryFromIfcString(stringData, out longName_8)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailway " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + stringData);
                longName_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            stringData = data.Count > 8 ? data[8] : "$";
            Entry<IfcElementCompositionEnum> compositionType_9;
            if (!ImportIO.TryFromIfcString(stringData, out compositionType_9)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailway " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcElementCompositionEnum> from " + stringData);
                // An unparsable enum becomes a Null entry holding the NULL member, so
                // ComputeContentHash adds only its state byte.
                compositionType_9 = new Entry<IfcElementCompositionEnum>(DataEntry.Null, IfcElementCompositionEnum.NULL);
            }
            stringData = data.Count > 9 ? data[9] : "$";
            Entry<IfcRailwayTypeEnum> predefinedType_10;
            if (!ImportIO.TryFromIfcString(stringData, out predefinedType_10)) {
                valid = false;
                Messages.Handle(Messages.Type.Error, "IfcRailway " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcRailwayTypeEnum> from " + stringData);
                predefinedType_10 = new Entry<IfcRailwayTypeEnum>(DataEntry.Null, IfcRailwayTypeEnum.NULL);
            }
            // Returned with the flag even when invalid, by which point the public constructor has
            // already placed the railway in the database.
            return (valid, new IfcRailway(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, compositionType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes attributes in the order the parser reads them. Name, Description, ObjectType and
        /// LongName are written through SelectToIfcString with the database. The guid,
        /// OwnerHistory, ObjectPlacement, Representation and both enums use plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCRAILWAY(" +
                global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(LongName, Database) + "," + ImportIO.ToIfcString(CompositionType) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Neither enum holds an id, so the base list of referenced ids is returned unchanged.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Builds the copy in other, translating this object's id and each id attribute through
        /// map. GlobalId, CompositionType and PredefinedType pass through as they are. The public
        /// constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id_1 = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> longName_8 = LongName.IfcIdCopy(map);
            new IfcRailway(other, id_1, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, longName_8, CompositionType, PredefinedType);
        }

        /// <summary>
        /// Checks GlobalId and OwnerHistory first, then hands the rest to SameContent. A null item
        /// or one that is not a railway is never equal.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            var typed = item as IfcRailway;
            if (typed == null)
                return false;
            if (GlobalId != typed.GlobalId)
                return false;
            if (OwnerHistory != typed.OwnerHistory)
                return false;
            return SameContent(typed);
        }

        /// <summary>
        /// Compares the eight content attributes one by one and excludes GlobalId and OwnerHistory,
        /// just as ComputeContentHash does. Unlike DeepEquals, it compares the stored entries
        /// directly and does not look up the objects they refer to.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            var typed = item as IfcRailway;
            if (typed == null)
                return false;
            if (Name != typed.Name)
                return false;
            if (Description != typed.Description)
                return false;
            if (ObjectType != typed.ObjectType)
                return false;
            if (ObjectPlacement != typed.ObjectPlacement)
                return false;
            if (Representation != typed.Representation)
                return false;
            if (LongName != typed.LongName)
                return false;
            if (CompositionType != typed.CompositionType)
                return false;
            if (PredefinedType != typed.PredefinedType)
                return false;
            return true;
        }

        /// <summary>
        /// Adds the six id attributes, then each enum as a state byte followed by its value byte
        /// only when the state is DataEntry.Value. For example, a set CompositionType adds two
        /// bytes and a Null one adds one byte. The result is crc.Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> longName_8, Entry<IfcElementCompositionEnum> compositionType_9, Entry<IfcRailwayTypeEnum> predefinedType_10)
        {
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, longName_8);
            crc.Add((byte)compositionType_9.Data);
            if (compositionType_9.Data == DataEntry.Value)
                crc.Add((byte)compositionType_9.Value);
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// Empty, because a railway is not an add-on of any other object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Follows the order of ComputeContentHash, but passes each reference through AddDeepHash
        /// together with the database. It then mixes in the hash of the add-ons listed under this
        /// object's id. When there is no addOns dictionary or no entry for this id, null is hashed
        /// as the list.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, LongName, addOns);
            crc.Add((byte)CompositionType.Data);
            if (CompositionType.Data == DataEntry.Value)
                crc.Add((byte)CompositionType.Value);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            List<IfcId> addOns_ = (addOns != null && addOns.TryGetValue(this.IfcId, out var value)) ? value : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOns_, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Stops at the first difference. The six reference attributes are compared across both
        /// databases with DeepEquals and the two enums by value. Last, the add-on lists that each
        /// side holds under its own id must match, each taken as null when absent.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            var typed = item as IfcRailway;
            if (typed == null)
                return false;
            if (!Database.DeepEquals(this.Name, thisAddOns, typed.Database, typed.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.Description, thisAddOns, typed.Database, typed.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.ObjectType, thisAddOns, typed.Database, typed.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.ObjectPlacement, thisAddOns, typed.Database, typed.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.Representation, thisAddOns, typed.Database, typed.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(this.LongName, thisAddOns, typed.Database, typed.LongName, itemAddOns))
                return false;
            if (this.CompositionType != typed.CompositionType)
                return false;
            if (this.PredefinedType != typed.PredefinedType)
                return false;
            List<IfcId> thisAddOns_ = (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var value)) ? value : null;
            List<IfcId> itemAddOns_ = (itemAddOns != null && itemAddOns.TryGetValue(typed.IfcId, out var value_)) ? value_ : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(this.Database, thisAddOns_, thisAddOns, typed.Database, itemAddOns_, itemAddOns, true))
                return false;
            return true;
        }
    }
}
