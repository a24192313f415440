/*
 * IfcProjectionElement is an element identified by a GlobalId, with owner history, naming,
 * placement, representation and tag entries held by its base and one enum entry, PredefinedType,
 * of its own. Its content hash, SameContent and DeepHash cover every attribute except GlobalId and
 * OwnerHistory, which only SameData checks. Spawn refuses a GlobalId already in the database
 * instead of reusing an object. The parser receives the GlobalId already decoded and reads the
 * remaining attributes by position. Copying into another database remaps every id reference but
 * keeps GlobalId and PredefinedType unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcProjectionElement : IfcFeatureElementAddition
    {
        public readonly Entry<IfcProjectionElementTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcProjectionElement;
        /// <summary>
        /// The content hash covers name through predefined type but not globalId or ownerHistory,
        /// so two elements differing only in those two still hash alike; the object registers
        /// itself after construction.
        /// </summary>
        public IfcProjectionElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProjectionElementTypeEnum> predefinedType_9) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Assigns only PredefinedType and passes the hash to the base; registration is left to the
        /// public constructor.
        /// </summary>
        private IfcProjectionElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProjectionElementTypeEnum> predefinedType_9, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }
        /// <summary>
        /// Throws when the GlobalId is already mapped to an id, so GlobalIds stay unique within one
        /// database; otherwise the new object takes the id one above the current maximum and
        /// registers through the public constructor.
        /// </summary>
        public static IfcProjectionElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProjectionElementTypeEnum> predefinedType_9)
        {
            if (db.GetIfcIdForGuid(globalId_1) != null)
            {
                throw new Exception("IfcProjectionElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcProjectionElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// Position 0 holds the GlobalId, which arrives already parsed as globalId_1, so reading
        /// begins at index 1; each failed attribute is reported, replaced by a null entry and marks
        /// the result unsuccessful.
        /// </summary>
        public static (bool, IfcBase) TryProjectionElementFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var success = true;
            string e;
            // A missing trailing item is parsed from "$"; with seven items, tag and predefined
            // type are both parsed from "$".
            e = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> representation_7))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcId> tag_8))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + id.ToIfcString() + " : " + "Cannot parse Entry<IfcId> from " + e);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            e = (8 < data.Count) ? data[8] : "$";
            // A failed enum gets both a null Data flag and the enum's NULL member, so hashing and
            // comparison see the same value for every failed parse.
            if (!ImportIO.TryFromIfcString(e, out Entry<IfcProjectionElementTypeEnum> predefinedType_9))
            {
                success = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcProjectionElement " + id.ToIfcString() + " : " + "Cannot parse Entry<Ifc4x3Add2.IfcProjectionElementTypeEnum> from " + e);
                predefinedType_9 = new Entry<IfcProjectionElementTypeEnum>(DataEntry.Null, IfcProjectionElementTypeEnum.NULL);
            }
            return (success, new IfcProjectionElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        /// <summary>
        /// The output order matches the parser's indices; GlobalId, OwnerHistory, ObjectPlacement,
        /// Representation and PredefinedType use plain ToIfcString, the rest SelectToIfcString with
        /// the database.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCPROJECTIONELEMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + PredefinedType.ToIfcString() + ");";
        /// <summary>
        /// PredefinedType is an enum rather than an id, so this type adds no references beyond its
        /// base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        /// <summary>
        /// Id references go through map; GlobalId and PredefinedType are passed as they are, so the
        /// copy keeps the same GlobalId in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var thisIfcId = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            new IfcProjectionElement(other, thisIfcId, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }
        /// <summary>
        /// Requires equal GlobalId and OwnerHistory before delegating to SameContent for the
        /// remaining attributes.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcProjectionElement that)
                if (GlobalId == that.GlobalId)
                    if (OwnerHistory == that.OwnerHistory)
                        if (SameContent(that))
                            return true;
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcProjectionElement that)
                if (Name == that.Name)
                    if (Description == that.Description)
                        if (ObjectType == that.ObjectType)
                            if (ObjectPlacement == that.ObjectPlacement)
                                if (Representation == that.Representation)
                                    if (Tag == that.Tag)
                                        if (PredefinedType == that.PredefinedType)
                                            return true;
            return false;
        }

        /// <summary>
        /// The enum is hashed as its Data flag byte, and its value byte only when Data is
        /// DataEntry.Value, so an unset entry hashes the same whatever Value it holds.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcProjectionElementTypeEnum> predefinedType_9)
        {
            var c = new Obtevia.Crc32();
            c.Add(name_3);
            c.Add(description_4);
            c.Add(objectType_5);
            c.Add(objectPlacement_6);
            c.Add(representation_7);
            c.Add(tag_8);
            c.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value)
            {
                {
                    c.Add((byte)predefinedType_9.Value);
                }
            }
            return c.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Mirrors the content hash, but reference entries are hashed through the objects they
        /// point to, and this element's add-on set, looked up by its own id, is added last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var c = new Obtevia.Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ObjectType, addOns);
            c.AddDeepHash(Database, ObjectPlacement, addOns);
            c.AddDeepHash(Database, Representation, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                {
                    c.Add((byte)PredefinedType.Value);
                }
            }
            var addOns1 = (addOns != null && addOns.TryGetValue(IfcId, out var addOns2)) ? addOns2 : null;
            c.Add(Database.DeepHashExpressSet(addOns1, addOns, true));
            return c.Inverse;
        }
        /// <summary>
        /// Returns false for null or another type, then compares each reference through both
        /// databases, then the enum, then the add-on sets.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            var that = item as IfcProjectionElement;
            if (that == null)
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, that.Database, that.Name, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, that.Database, that.Description, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(ObjectType, thisAddOns, that.Database, that.ObjectType, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, that.Database, that.ObjectPlacement, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Representation, thisAddOns, that.Database, that.Representation, itemAddOns))
            {
                return false;
            }
            if (!Database.DeepEquals(Tag, thisAddOns, that.Database, that.Tag, itemAddOns))
            {
                return false;
            }
            // The enum holds no reference, so a direct value comparison is enough here.
            if (PredefinedType != that.PredefinedType)
            {
                return false;
            }
            var thisAddOns1 = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOns2)) ? thisAddOns2 : null;
            var itemAddOns1 = (itemAddOns != null && itemAddOns.TryGetValue(that.IfcId, out var itemAddOns2)) ? itemAddOns2 : null;
            return Database.DeepEqualsExpressSet(thisAddOns1, thisAddOns, that.Database, itemAddOns1, itemAddOns, true);
        }
    }
}
