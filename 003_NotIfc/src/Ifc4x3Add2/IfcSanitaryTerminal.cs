/*
 * Represents a sanitary terminal in an IfcDatabase: the flow terminal's attributes plus a
 * predefined type enum, with creation, parsing, serialization, copying and comparison. It is
 * identified by a global id, and Spawn throws for a guid the database already holds instead of
 * reusing a matching entity. The content hash, SameContent, DeepHash and DeepEquals cover the
 * seven attributes from name to predefined type. They leave out the global id and owner history,
 * which only SameData compares. The public constructor hashes and registers the object, while the
 * private one only stores a ready hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2
{
    [EntityProperties(
        IsDefinedType =  false,
        IsInstanceType = true,
        IsResource =     false,
        IsAbstract =     false
    )]
    public sealed class IfcSanitaryTerminal : IfcFlowTerminal
    {
        /// <summary>
        /// Kept as an Entry, so its state travels with the enum value; hashing reads the value only
        /// when that state is Value.
        /// </summary>
        public readonly Entry<IfcSanitaryTerminalTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSanitaryTerminal;

}

        /// <summary>
        /// Used by Spawn, parsing and copying. The hash passed down is built from the seven content
        /// attributes only, so terminals that differ just in guid or owner history get the same
        /// content hash.
        /// </summary>
        public IfcSanitaryTerminal(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9
            )
            : this(
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9,
                ComputeContentHash(name_3,description_4,objectType_5,objectPlacement_6,representation_7,tag_8,predefinedType_9)
            )
        {
            // Runs after the private constructor has stored PredefinedType, so the database
            // receives a fully built object.
            AddToDatabase();
        }

        //! Constructor to call when contentHash has already been computed
        private IfcSanitaryTerminal(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9,
            uint contentHash
            )
            : base(
                database,
                id,
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                contentHash
            )
        {
            // The base receives the eight inherited attributes, plus a hash that already includes
            // this value.
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Always creates a new terminal and never looks up existing ones by content. A guid
        /// already in the database makes it throw rather than return the existing entity.
        /// </summary>
        public static IfcSanitaryTerminal Spawn(
            IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9
            )
        {
            // A null result means the guid is not yet in this database.
            var id = db.GetIfcIdForGuid(globalId_1);
            if (id != null)
            {
                throw new Exception("IfcSanitaryTerminal.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            else
            {
                // Takes the next id above the current maximum. The public constructor registers
                // the object, so no separate AddToDatabase call is needed here.
                return new IfcSanitaryTerminal(
                    db,
                    new IfcId(db.MaxIfcId() + 1),
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    objectType_5,
                    objectPlacement_6,
                    representation_7,
                    tag_8,
                    predefinedType_9
                    );
            }
        }

        /// <summary>
        /// Builds a terminal from one record's split attribute strings. data[0] is skipped because
        /// the global id arrives already parsed as globalId_1, so owner history through predefined
        /// type come from data[1] through data[8]. Each failed attribute is logged, sets success to
        /// false and becomes a Null entry, and the object is constructed and registered regardless.
        /// </summary>
        public static (bool, IfcBase) TrySanitaryTerminalFromIfcString(
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            List<string> data
            )
        {
            string str;
            bool success = true;
            // Positions past the end read as "$". With seven strings, for example, tag and
            // predefined type are both parsed from "$".
            str = (1 < data.Count ? data[1] : "$");
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcSanitaryTerminal { id.ToIfcString() } : Cannot parse Entry<IfcId> from { str }");
                // Reference fallbacks carry a Null state and IfcId.Null.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = (2 < data.Count ? data[2] : "$");
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(str, out name_3))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcSanitaryTerminal { id.ToIfcString() } : Cannot parse Entry<IfcId> from { str }");
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = (3 < data.Count ? data[3] : "$");
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(str, out description_4))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcSanitaryTerminal { id.ToIfcString() } : Cannot parse Entry<IfcId> from { str }");
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = (4 < data.Count ? data[4] : "$");
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(str, out objectType_5))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcSanitaryTerminal { id.ToIfcString() } : Cannot parse Entry<IfcId> from { str }");
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = (5 < data.Count ? data[5] : "$");
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcSanitaryTerminal { id.ToIfcString() } : Cannot parse Entry<IfcId> from { str }");
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = (6 < data.Count ? data[6] : "$");
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(str, out representation_7))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcSanitaryTerminal { id.ToIfcString() } : Cannot parse Entry<IfcId> from { str }");
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = (7 < data.Count ? data[7] : "$");
            Entry<IfcId> tag_8;
            if (!ImportIO.TryFromIfcString(str, out tag_8))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcSanitaryTerminal { id.ToIfcString() } : Cannot parse Entry<IfcId> from { str }");
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            str = (8 < data.Count ? data[8] : "$");
            Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9;
            if (!ImportIO.TryFromIfcString(str, out predefinedType_9))
            {
                success = false;
                Messages.Handle(Obtevia.Messages.Type.Error,
                    $"IfcSanitaryTerminal { id.ToIfcString() } : Cannot parse Entry<Ifc4x3Add2.IfcSanitaryTerminalTypeEnum> from { str }");
                // The enum fallback pairs a Null state with the NULL member, so the object can
                // still be constructed.
                predefinedType_9 = new Entry<IfcSanitaryTerminalTypeEnum>(DataEntry.Null, IfcSanitaryTerminalTypeEnum.NULL);
            }

            // The public constructor registers the parsed terminal whatever the value of success.
            return (
                success,
                new IfcSanitaryTerminal(
                    database,
                    id,
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    objectType_5,
                    objectPlacement_6,
                    representation_7,
                    tag_8,
                    predefinedType_9
                    )
            );
        }

        /// <summary>
        /// Writes one record line: the id, the entity keyword, the global id, then the eight
        /// remaining attributes in schema order. Name, Description, ObjectType and Tag go through
        /// SelectToIfcString with the database, while the other references are written directly.
        /// </summary>
        public override string ToString()
        {
            return
                IfcId.ToIfcString() + "= IFCSANITARYTERMINAL(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ObjectType, Database) + "," +
                ImportIO.ToIfcString(ObjectPlacement) + "," +
                ImportIO.ToIfcString(Representation) + "," +
                ImportIO.SelectToIfcString(Tag, Database) + "," +
                ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Adds no ids of its own, since every reference attribute is inherited from the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this terminal in another database. Its own id and all seven references, owner
        /// history through tag, are translated through map, while GlobalId and PredefinedType are
        /// reused unchanged. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory = OwnerHistory.IfcIdCopy(map);
            var name = Name.IfcIdCopy(map);
            var description = Description.IfcIdCopy(map);
            var objectType = ObjectType.IfcIdCopy(map);
            var objectPlacement = ObjectPlacement.IfcIdCopy(map);
            var representation = Representation.IfcIdCopy(map);
            var tag = Tag.IfcIdCopy(map);
            new IfcSanitaryTerminal(other, id, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag, PredefinedType);
        }

        /// <summary>
        /// Adds the guid and owner history to the content comparison. Two terminals that differ
        /// only in guid therefore pass SameContent but fail SameData.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcSanitaryTerminal thatTyped
                && GlobalId == thatTyped.GlobalId
                && OwnerHistory == thatTyped.OwnerHistory
                )
            {
                return SameContent(thatTyped);
            }

            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            // References are compared as stored entries, not resolved to the entities they point
            // to as in DeepEquals.
            if (item is IfcSanitaryTerminal thatTyped
                && Name == thatTyped.Name
                && Description == thatTyped.Description
                && ObjectType == thatTyped.ObjectType
                && ObjectPlacement == thatTyped.ObjectPlacement
                && Representation == thatTyped.Representation
                && Tag == thatTyped.Tag
                )
            {
                return
                    PredefinedType == thatTyped.PredefinedType;
            }

            return false;
        }

        /// <summary>
        /// Leaves out the global id and owner history. The six references are hashed directly in
        /// attribute order, then the enum's state byte, and its value byte only when the state is
        /// Value.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcSanitaryTerminalTypeEnum> predefinedType_9
            )
        {
            var cc = new Crc32();
            cc.Add(name_3);
            cc.Add(description_4);
            cc.Add(objectType_5);
            cc.Add(objectPlacement_6);
            cc.Add(representation_7);
            cc.Add(tag_8);
            cc.Add((byte)predefinedType_9.Data);
            if(predefinedType_9.Data == DataEntry.Value)
            {
                cc.Add((byte)predefinedType_9.Value);
            }
            return cc.Inverse;
        }


        /// <summary>
        /// Returns an empty sequence, so this terminal reports no ids here.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Structural hash that pairs with DeepEquals. The six references are hashed through
        /// AddDeepHash using Database and addOns, the enum as in the content hash, and the guid and
        /// owner history are not hashed at all. The add-on set recorded for this id is hashed last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var cc = new Crc32();

            cc.AddDeepHash(Database, Name, addOns);
            cc.AddDeepHash(Database, Description, addOns);
            cc.AddDeepHash(Database, ObjectType, addOns);
            cc.AddDeepHash(Database, ObjectPlacement, addOns);
            cc.AddDeepHash(Database, Representation, addOns);
            cc.AddDeepHash(Database, Tag, addOns);
            cc.Add((byte)PredefinedType.Data);
            if(PredefinedType.Data == DataEntry.Value)
            {
                cc.Add((byte)PredefinedType.Value);
            }


            // A null map or a missing key gives null, and that null is still passed on and hashed.
            var thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out var addOndV) ? addOndV : null;
            cc.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return cc.Inverse;
        }

        /// <summary>
        /// Compares in the same order as DeepHash and returns at the first mismatch. Each reference
        /// is resolved in its own side's database, and the guid and owner history are never
        /// compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is not IfcSanitaryTerminal thatTyped) { return false; }

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, thatTyped.Database, thatTyped.Name, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, thatTyped.Database, thatTyped.Description, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, thatTyped.Database, thatTyped.ObjectType, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, ObjectPlacement, thisAddOns, thatTyped.Database, thatTyped.ObjectPlacement, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Representation, thisAddOns, thatTyped.Database, thatTyped.Representation, itemAddOns)) { return false; }
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, thatTyped.Database, thatTyped.Tag, itemAddOns)) { return false; }
            if (PredefinedType != thatTyped.PredefinedType) { return false; }

            // Each side's add-on list comes from its own map under its own id, so the two
            // terminals may carry different ids and still compare equal.
            var thisAddons1 = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisAddonsV) ? thisAddonsV : null;
            var thatAddons1 = itemAddOns != null && itemAddOns.TryGetValue(thatTyped.IfcId, out var thatAddonsV) ? thatAddonsV : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddons1, thisAddOns, thatTyped.Database, thatAddons1, itemAddOns, true);

        }
    }
}
