/*
 * Holds one duct segment record in an IfcDatabase and provides what the database needs from it:
 * creation, reading from a record's field strings, writing back to a text line, copying into
 * another database, and two kinds of comparison. Each object built through the public constructor
 * gets a CRC content hash over every field except GlobalId and OwnerHistory, and then registers
 * itself with AddToDatabase. SameData and SameContent compare stored field values directly.
 * DeepHash and DeepEquals instead follow referenced ids through the Database and fold in
 * caller-supplied add-on lists, so both must cover the same fields in the same order.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Obtevia;
    using QGuid = Obtevia.QGuid;

    public sealed class IfcDuctSegment : IfcFlowSegment
    {
        /// <summary>
        /// The only field this class adds to its base. It is written as the last output field, and
        /// it feeds the content hash, both shallow comparisons, DeepHash and DeepEquals.
        /// </summary>
        public readonly Entry<IfcDuctSegmentTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcDuctSegment; }

        /// <summary>
        /// The content hash is computed from the arguments before delegating, and AddToDatabase
        /// runs only after every field is set. Unlike Spawn, this does not check whether the
        /// GlobalId is already in the database.
        /// </summary>
        public IfcDuctSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSegmentTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9)) { AddToDatabase(); }
        /// <summary>
        /// Receives the precomputed hash and passes it to the base, which stores the inherited
        /// fields. This constructor does not register the object; only the public one calls
        /// AddToDatabase.
        /// </summary>
        private IfcDuctSegment(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSegmentTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }


        public static IfcDuctSegment Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSegmentTypeEnum> predefinedType_9)
        {
            // Spawn throws rather than add a second entity with a GlobalId the database already
            // maps to an id.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcDuctSegment.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum. For example, if MaxIfcId returns 41, the
            // segment gets id 42.
            return new IfcDuctSegment(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Index 0 of data is skipped because the GlobalId arrives already parsed; indices 1 to 8
        /// are the remaining attributes in output order. An index past the end of data is read as
        /// "$", so a list of 5 strings makes indices 5 to 8 all "$". A field that fails to parse is
        /// logged as an error, replaced by a Null entry and clears success. Parsing still
        /// continues, so every bad field is reported in one pass.
        /// </summary>
        public static (bool,IfcBase) TryDuctSegmentFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string raw;
            bool success = true;
            raw = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 8 < data.Count ? data[8] : "$";
            // The enum fallback uses IfcDuctSegmentTypeEnum.NULL, the enum's counterpart to
            // IfcId.Null.
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcDuctSegmentTypeEnum> predefinedType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegment " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDuctSegmentTypeEnum> from " + raw);
                predefinedType_9 = new Entry<IfcDuctSegmentTypeEnum>(DataEntry.Null, IfcDuctSegmentTypeEnum.NULL);
            }
            // The object is built through the public constructor, so it is added to the database
            // even when success is false; the caller decides what to do with a partial record.
            return (success,new IfcDuctSegment(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Fields are written in the same order the parser reads them, with GlobalId first. Name,
        /// Description, ObjectType and Tag go through SelectToIfcString with the Database; the
        /// other fields use plain ToIfcString.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(this.IfcId) + "= IFCDUCTSEGMENT(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + "," + ImportIO.SelectToIfcString(this.Name,this.Database) + "," + ImportIO.SelectToIfcString(this.Description,this.Database) + "," + ImportIO.SelectToIfcString(this.ObjectType,this.Database) + "," + ImportIO.ToIfcString(this.ObjectPlacement) + "," + ImportIO.ToIfcString(this.Representation) + "," + ImportIO.SelectToIfcString(this.Tag,this.Database) + "," + ImportIO.ToIfcString(this.PredefinedType) + ");"; }

        /// <summary>
        /// PredefinedType holds no id, so this class contributes nothing beyond the base's
        /// references.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Every id-bearing field, including the entity's own id, is remapped through map. GlobalId
        /// and PredefinedType carry over unchanged. The public constructor then registers the copy
        /// in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_1 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_2 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_3 = this.Description.IfcIdCopy(map);
            Entry<IfcId> objectType_4 = this.ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_5 = this.ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_6 = this.Representation.IfcIdCopy(map);
            Entry<IfcId> tag_7 = this.Tag.IfcIdCopy(map);
            new IfcDuctSegment(other, id, this.GlobalId, ownerHistory_1, name_2, description_3, objectType_4, objectPlacement_5, representation_6, tag_7, this.PredefinedType);
        }

        /// <summary>
        /// A SameData match also needs equal GlobalId and OwnerHistory; the remaining fields are
        /// left to SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (null != item)
            {
                IfcDuctSegment xother = item as IfcDuctSegment;
                if (null != xother && GlobalId == xother.GlobalId && OwnerHistory == xother.OwnerHistory)
                    return SameContent(xother);
            }

            return false;
        }

        /// <summary>
        /// Compares exactly the seven fields that ComputeContentHash covers, so content that
        /// compares equal here also produces equal content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (null != item)
            {
                IfcDuctSegment xother = item as IfcDuctSegment;
                if (null != xother && this.Name == xother.Name && this.Description == xother.Description && this.ObjectType == xother.ObjectType && this.ObjectPlacement == xother.ObjectPlacement && this.Representation == xother.Representation && this.Tag == xother.Tag && this.PredefinedType == xother.PredefinedType)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The order of the Add calls defines the hash, and reordering them would change every
        /// stored hash. For PredefinedType, the Data state byte is always added, but the enum value
        /// only when the state is Value. Two Null entries therefore hash alike whatever enum value
        /// they hold.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcDuctSegmentTypeEnum> predefinedType_9)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(objectType_5);
            crc.Add(objectPlacement_6);
            crc.Add(representation_7);
            crc.Add(tag_8);
            crc.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_9.Value);
            return crc.Inverse;
        }

        /// <summary>
        /// The empty sequence means a duct segment is never itself an add-on of another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Referenced fields are hashed through AddDeepHash, which works against this Database and
        /// the add-on map rather than on raw ids. PredefinedType is added with the same
        /// state-then-value rule as the content hash. The add-ons recorded under this entity's id
        /// are then hashed as one value and appended.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ObjectType, addOns);
            crc.AddDeepHash(Database, ObjectPlacement, addOns);
            crc.AddDeepHash(Database, Representation, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            // When addOns is null or has no entry for this id, myAddOns stays null and that null
            // is what gets hashed.
            List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnsValue) ? addOnsValue : null;
            crc.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Checks the same fields in the same order as DeepHash and returns false at the first
        /// mismatch. Each side's add-on list is looked up in its own dictionary, because the two
        /// entities can belong to different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            IfcDuctSegment xother = item as IfcDuctSegment;
            if (xother is null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, xother.Database, xother.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, xother.Database, xother.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, xother.Database, xother.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, xother.Database, xother.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, xother.Database, xother.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, xother.Database, xother.Tag, itemAddOns))
                return false;
            // PredefinedType holds no id, so it is compared by value instead of through
            // Database.DeepEquals.
            if (PredefinedType != xother.PredefinedType)
                return false;
            List<IfcId> myAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnsValue) ? addOnsValue : null;
            List<IfcId> itAddOns = itemAddOns != null && itemAddOns.TryGetValue(xother.IfcId, out List<IfcId> itemAddOnsValue) ? itemAddOnsValue : null;
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, xother.Database, itAddOns, itemAddOns, true);
        }

    }
}
