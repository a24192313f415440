/*
 * Holds one cable-fitting occurrence of an IfcDatabase and moves it between STEP text, the
 * database and other databases. The public constructor computes a content hash from every
 * attribute except GlobalId and OwnerHistory, passes it through the private constructor to the
 * base, and then registers the entity with AddToDatabase. Spawn gives a new entity the next free
 * id, and TryCableFittingFromIfcString builds one from a parsed argument list. ToString writes the
 * attributes back in the same order. AddCopyTo rebuilds the entity in another database with
 * remapped references, while SameData, SameContent, DeepHash and DeepEquals compare entities,
 * either shallowly by id or by following references.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// entity IfcCableFitting
    /// see http://www.buildingsmart-tech.org/ifc/IFC4x3/add2/html/schema/ifcproductresource/lexical/ifccablefitting.htm
    /// </summary>
    public sealed class IfcCableFitting : IfcFlowFitting
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcCableFitting; }
        /// <summary>
        /// Carries both a state (Data) and an enum value; hashing reads the value only when Data is
        /// DataEntry.Value, so a Null entry hashes the same whatever enum it stores.
        /// </summary>
        public readonly Entry<IfcCableFittingTypeEnum> PredefinedType;
        /// <summary>
        /// The hash is computed before the base constructor runs and covers the same attributes
        /// that SameContent compares, so two fittings that differ only in GlobalId or OwnerHistory
        /// get equal content hashes. AddToDatabase runs in this body after the chained
        /// constructors, so PredefinedType is already assigned when the entity is registered.
        /// </summary>
        public IfcCableFitting(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcCableFittingTypeEnum> predefinedType_9
        ) : this(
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
            ComputeContentHash(
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                predefinedType_9
            )
        )
        { AddToDatabase(); }
        /// <summary>
        /// Takes the precomputed hash and does not call AddToDatabase, so an entity is registered
        /// only when it is built through the public constructor.
        /// </summary>
        private IfcCableFitting(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcCableFittingTypeEnum> predefinedType_9,
            uint contentHash
        ) : base(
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
            PredefinedType = predefinedType_9;
        }
        #region Create

        /// <summary>
        /// Creates and registers a new fitting under a fresh id; callers supply every attribute
        /// except the id.
        /// </summary>
        public static IfcCableFitting Spawn(
            IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcCableFittingTypeEnum> predefinedType_9
        )
        {
            // A GlobalId already known to the database is rejected with an exception instead of
            // returning the existing entity.
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcCableFitting.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The id is one above the database's current maximum, so if the highest id is 41 the
            // new fitting gets 42.
            return new IfcCableFitting(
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
        /// <summary>
        /// Parses the argument list of an IFCCABLEFITTING record, with index 1 as OwnerHistory
        /// through index 8 as PredefinedType. Index 0 is not read here because the GlobalId arrives
        /// already parsed as globalId_1.
        /// </summary>
        public static (bool success, IfcBase value) TryCableFittingFromIfcString(
            IfcDatabase database,
            IfcId id,
            Obtevia.QGuid globalId_1,
            List<string> data
        )
        {
            // Becomes false if any attribute fails to parse, but an entity is still built and
            // returned with that attribute set to Null.
            var success = true;
            string s;

            // A missing trailing argument is read as "$", the STEP unset marker. For example, with
            // 5 items in data, indices 5 through 8 all become "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                // A Null fallback lets construction continue after the error has been reported
                // through Messages.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcCableFittingTypeEnum> predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCableFitting " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcCableFittingTypeEnum> from " + s);
                // The enum attribute falls back to a Null entry holding
                // IfcCableFittingTypeEnum.NULL.
                predefinedType_9 = new Entry<IfcCableFittingTypeEnum>(DataEntry.Null, IfcCableFittingTypeEnum.NULL);
            }

            // The public constructor is used, so the entity is added to the database even when
            // success is false.
            return
            (
                success,
                new IfcCableFitting(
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
        #endregion
        #region ExpressSedName

        /// <summary>
        /// Writes the attributes in the same order TryCableFittingFromIfcString reads them. Name,
        /// Description, ObjectType and Tag are written through SelectToIfcString with the Database,
        /// while the other references use ToIfcString alone.
        /// </summary>
        public override string ToString()
        {
            return
                IfcId.ToIfcString() +
                "= IFCCABLEFITTING(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ObjectType.SelectToIfcString(Database) + "," +
                ObjectPlacement.ToIfcString() + "," +
                Representation.ToIfcString() + "," +
                Tag.SelectToIfcString(Database) + "," +
                PredefinedType.ToIfcString() + ");";
        }
        #endregion
        #region CrossReference

        /// <summary>
        /// PredefinedType is an enum and not a reference, so this entity adds no ids beyond those
        /// the base reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }
        #endregion
        #region Copy

        /// <summary>
        /// Each reference is translated through map, while GlobalId and PredefinedType are carried
        /// over unchanged, so the copy in other keeps the same guid. The copy registers itself in
        /// other through the public constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyId = IfcId.IfcIdCopy(map);
            var copyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var copyName_3 = Name.IfcIdCopy(map);
            var copyDescription_4 = Description.IfcIdCopy(map);
            var copyObjectType_5 = ObjectType.IfcIdCopy(map);
            var copyObjectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var copyRepresentation_7 = Representation.IfcIdCopy(map);
            var copyTag_8 = Tag.IfcIdCopy(map);
            var copy = new IfcCableFitting(
                other,
                copyId,
                GlobalId,
                copyOwnerHistory_2,
                copyName_3,
                copyDescription_4,
                copyObjectType_5,
                copyObjectPlacement_6,
                copyRepresentation_7,
                copyTag_8,
                PredefinedType
            );
        }
        #endregion
        #region SameData

        /// <summary>
        /// Identity-level equality: GlobalId and OwnerHistory must match before the content
        /// comparison runs.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var t = item as IfcCableFitting;
            if (t == null) return false;
            if (GlobalId != t.GlobalId) return false;
            if (OwnerHistory != t.OwnerHistory) return false;
            return SameContent(t);
        }
        /// <summary>
        /// Compares references as ids, so two fittings pointing at separate but identical entities
        /// are not equal here; DeepEquals covers that case.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var t = item as IfcCableFitting;
            if (t == null) return false;
            if (Name != t.Name) return false;
            if (Description != t.Description) return false;
            if (ObjectType != t.ObjectType) return false;
            if (ObjectPlacement != t.ObjectPlacement) return false;
            if (Representation != t.Representation) return false;
            if (Tag != t.Tag) return false;
            if (PredefinedType != t.PredefinedType) return false;
            return true;
        }
        #endregion
        #region EntryHash

        /// <summary>
        /// Feeds a CRC32 over exactly the attributes that SameContent compares, in a fixed order,
        /// so any attribute added to one method must also be added to the other to keep equal
        /// content hashing equal.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            Entry<IfcCableFittingTypeEnum> predefinedType_9
        )
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            // The state byte is always added, so a Null entry and a valued entry hash differently
            // even when they store the same enum.
            hash.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) hash.Add((byte)predefinedType_9.Value);
            return hash.Inverse;
        }
        #endregion
        #region DeepHash

        /// <summary>
        /// Returns no targets, so this fitting is never attached to another entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Hashes referenced entities through their own deep hashes instead of their ids, so the
        /// same structure stored under different ids in different databases hashes alike. The
        /// add-ons listed for this entity's id are then folded in.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            // Without a map, or without an entry for this id, the add-on list is null.
            var selfAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
            hash.Add(Database.DeepHashExpressSet(selfAddOns, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Checks attributes in the same order as DeepHash and resolves each side's references in
        /// its own Database. It stops at the first difference and compares this entity's add-on
        /// lists last.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn
        )
        {
            if (item == null) return false;
            var other = item as IfcCableFitting;
            if (other == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (PredefinedType != other.PredefinedType) return false;
            var selfAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> a) ? a : null;
            // The other side's add-ons are looked up under its own id in itemAddOns, because the
            // ids of the two databases need not match.
            var itemAddOnsAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> b) ? b : null;
            return Database.DeepEqualsExpressSet(selfAddOns, thisAddOns, other.Database, itemAddOnsAddOns, itemAddOns, true);
        }
        #endregion
    }
}
