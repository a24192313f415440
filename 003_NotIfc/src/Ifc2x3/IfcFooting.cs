/*
 * Models a footing entity from the Ifc2x3 schema that is stored in an IfcDatabase and identified
 * both by an IfcId and by a GlobalId. There are three ways to build one: the public constructor,
 * which computes a content hash and registers the object; Spawn, which rejects a GlobalId the
 * database already holds and assigns the next free id; and a parser that reads attribute strings
 * by position. Registered objects can be written back as text, copied into another database with
 * their ids remapped, and compared either shallowly, field by field, or deeply, through the
 * database. The content hash and SameContent both cover the attributes from Name onward and leave
 * out GlobalId and OwnerHistory.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcFooting : IfcBuildingElement
    {
        /// <summary>
        /// Ninth attribute, the only one this class adds to its base. Hashing encodes it as its
        /// Data byte, plus its Value byte only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<Ifc2x3.IfcFootingTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcFooting;
        }

        /// <summary>
        /// ComputeContentHash is evaluated inside the constructor chain, before the private
        /// constructor runs, and only over attributes 3 to 9. Two footings that differ only in
        /// GlobalId or OwnerHistory therefore get the same content hash.
        /// </summary>
        public IfcFooting(
            IfcDatabase database,
            NotIfc.IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<NotIfc.IfcId> ownerHistory_2,
            Entry<NotIfc.IfcId> name_3,
            Entry<NotIfc.IfcId> description_4,
            Entry<NotIfc.IfcId> objectType_5,
            Entry<NotIfc.IfcId> objectPlacement_6,
            Entry<NotIfc.IfcId> representation_7,
            Entry<NotIfc.IfcId> tag_8,
            Entry<Ifc2x3.IfcFootingTypeEnum> predefinedType_9)
            : this(database,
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
                    predefinedType_9))
        {
            // The chained constructors have already assigned every field by this point, including
            // PredefinedType. The object is therefore complete when it is registered in the
            // database.
            AddToDatabase();
        }

        /// <summary>
        /// Assigns the fields but does not register the object. Every path into the database goes
        /// through the public constructor, which adds the AddToDatabase call.
        /// </summary>
        private IfcFooting(
            IfcDatabase database,
            NotIfc.IfcId id,
            Obtevia.QGuid globalId_1,
            Entry<NotIfc.IfcId> ownerHistory_2,
            Entry<NotIfc.IfcId> name_3,
            Entry<NotIfc.IfcId> description_4,
            Entry<NotIfc.IfcId> objectType_5,
            Entry<NotIfc.IfcId> objectPlacement_6,
            Entry<NotIfc.IfcId> representation_7,
            Entry<NotIfc.IfcId> tag_8,
            Entry<Ifc2x3.IfcFootingTypeEnum> predefinedType_9,
            uint contentHash)
            : base(database,
                  id,
                  globalId_1,
                  ownerHistory_2,
                  name_3,
                  description_4,
                  objectType_5,
                  objectPlacement_6,
                  representation_7,
                  tag_8,
                  contentHash)
        {
            this.PredefinedType = predefinedType_9;
        }

        public static Ifc2x3.IfcFooting Spawn(
            IfcDatabase db,
            Obtevia.QGuid globalId_1,
            Entry<NotIfc.IfcId> ownerHistory_2,
            Entry<NotIfc.IfcId> name_3,
            Entry<NotIfc.IfcId> description_4,
            Entry<NotIfc.IfcId> objectType_5,
            Entry<NotIfc.IfcId> objectPlacement_6,
            Entry<NotIfc.IfcId> representation_7,
            Entry<NotIfc.IfcId> tag_8,
            Entry<Ifc2x3.IfcFootingTypeEnum> predefinedType_9)
        {
            // A GlobalId that is already present causes Spawn to throw instead of creating a
            // second object with that GlobalId.
            NotIfc.IfcId? id = db.GetIfcIdForGuid(globalId_1);
            if (id.HasValue) throw new Exception("IfcFooting.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the database's current maximum; for example, a maximum of 120
            // gives 121. The public constructor registers the object itself, so Spawn does not
            // call AddToDatabase again.
            var res = new IfcFooting(
                    db,
                    new NotIfc.IfcId(db.MaxIfcId() + 1),
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    objectType_5,
                    objectPlacement_6,
                    representation_7,
                    tag_8,
                    predefinedType_9);              
            return res;
        }

        /// <summary>
        /// Reads attributes by their position in data, starting at index 1 because the GlobalId
        /// arrives already parsed. Each failed parse logs an error, substitutes a Null entry and
        /// clears the returned flag, but an object is still built and registered. For example, a
        /// list of 5 strings leaves indices 5 to 8 missing, and each of those is read from "$"
        /// instead.
        /// </summary>
        public static (bool, IfcBase) TryFootingFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string s;
            bool b = true;
            // An index past the end of data is treated as the text "$" rather than raising an
            // out-of-range error.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> ownerHistory_2))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFooting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> name_3))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFooting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> description_4))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFooting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> objectType_5))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFooting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> objectPlacement_6))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFooting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> representation_7))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFooting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<NotIfc.IfcId> tag_8))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFooting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<NotIfc.IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            // The enum fallback uses IfcFootingTypeEnum.NULL as its value, alongside
            // DataEntry.Null.
            if (!ImportIO.TryFromIfcString(s, out Entry<Ifc2x3.IfcFootingTypeEnum> predefinedType_9))
            {
                b = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcFooting " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcFootingTypeEnum> from " + s);
                predefinedType_9 = new Entry<Ifc2x3.IfcFootingTypeEnum>(DataEntry.Null, Ifc2x3.IfcFootingTypeEnum.NULL);
            }
            // The object is returned even when the flag is false, so callers must check the flag
            // to learn whether any attribute was replaced by a fallback.
            return (b, new IfcFooting(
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
                    predefinedType_9));
        }

        /// <summary>
        /// Writes the attributes in constructor order, comma separated. Name, Description,
        /// ObjectType and Tag go through SelectToIfcString with the database, while OwnerHistory,
        /// ObjectPlacement and Representation are written directly.
        /// </summary>
        public override String ToString()
        {
            return "" +
                this.IfcId.ToIfcString() + "= IFCFOOTING(" +  
                GlobalId.ToIfcString() + "," + 
                OwnerHistory.ToIfcString() + "," + 
                Name.SelectToIfcString(Database) + "," + 
                Description.SelectToIfcString(Database) + "," + 
                ObjectType.SelectToIfcString(Database) + "," + 
                ObjectPlacement.ToIfcString() + "," + 
                Representation.ToIfcString() + "," + 
                Tag.SelectToIfcString(Database) + "," + 
                PredefinedType.ToIfcString() + 
                ");";
        }

        public override IEnumerable<NotIfc.IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Every id-valued attribute and the object's own id are translated through the map.
        /// GlobalId and PredefinedType are reused unchanged. The public constructor registers the
        /// copy in the other database, so the discarded result is still stored there.
        /// </summary>
        public override void AddCopyTo(Dictionary<NotIfc.IfcId, NotIfc.IfcId> map, IfcDatabase other)
        {
            NotIfc.IfcId id = IfcId.IfcIdCopy(map);
            Entry<NotIfc.IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<NotIfc.IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<NotIfc.IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<NotIfc.IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<NotIfc.IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<NotIfc.IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<NotIfc.IfcId> tag_8 = Tag.IfcIdCopy(map);
            _ = new Ifc2x3.IfcFooting(
                other,
                id,
                this.GlobalId,
                ownerHistory_2,
                name_3,
                description_4,
                objectType_5,
                objectPlacement_6,
                representation_7,
                tag_8,
                this.PredefinedType);
        }

        /// <summary>
        /// Adds GlobalId and OwnerHistory equality to the checks made by SameContent. The two
        /// methods together therefore cover every attribute.
        /// </summary>
        public override bool SameData(NotIfc.IIfcBase item)
        {
            if(item is IfcFooting Item && this.GlobalId == Item.GlobalId && this.OwnerHistory == Item.OwnerHistory )
            {
                return SameContent(Item);
            }
            return false;
        }

        /// <summary>
        /// Compares Name through PredefinedType with entry equality, that is, on the stored ids
        /// rather than on the objects they refer to. This matches the attribute set hashed by
        /// ComputeContentHash.
        /// </summary>
        public override bool SameContent(NotIfc.IIfcBase item)
        {
            if(item is IfcFooting Item && this.Name == Item.Name && this.Description == Item.Description && this.ObjectType == Item.ObjectType && this.ObjectPlacement == Item.ObjectPlacement && this.Representation == Item.Representation && this.Tag == Item.Tag && this.PredefinedType == Item.PredefinedType)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a CRC32 over attributes 3 to 9 and returns its Inverse value. The enum
        /// contributes its Data byte, and its Value byte only when Data is Value. Any two Null enum
        /// entries therefore hash the same whatever value they carry.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<NotIfc.IfcId> name_3,            
            Entry<NotIfc.IfcId> description_4,
            Entry<NotIfc.IfcId> objectType_5,
            Entry<NotIfc.IfcId> objectPlacement_6,
            Entry<NotIfc.IfcId> representation_7,
            Entry<NotIfc.IfcId> tag_8,
            Entry<Ifc2x3.IfcFootingTypeEnum> predefinedType_9)
        {
            Obtevia.Crc32 crc = new Obtevia.Crc32();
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
        /// A footing names no object to attach to, so it never shows up as an add-on of another
        /// object.
        /// </summary>
        public override IEnumerable<NotIfc.IfcId> AddOnTo()
        {
            return Enumerable.Empty<NotIfc.IfcId>();
        }

        /// <summary>
        /// Unlike the content hash, each referenced attribute is hashed through the database by
        /// AddDeepHash, so the result depends on the referenced data rather than on raw ids.
        /// GlobalId and OwnerHistory are still left out.
        /// </summary>
        public override uint DeepHash(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> addOns, bool callAsAddOn)
        {
            Obtevia.Crc32 c = new Obtevia.Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ObjectType, addOns);
            c.AddDeepHash(Database, ObjectPlacement, addOns);
            c.AddDeepHash(Database, Representation, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                c.Add((byte)PredefinedType.Value);
            // Add-ons are looked up under this object's IfcId. A null dictionary, or no entry for
            // this id, gives a null list, which is passed on as is.
            List<IfcId> masterList = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> theList) ? theList : null;
            c.Add(Database.DeepHashExpressSet(masterList, addOns, true));
            return c.Inverse;
        }

        /// <summary>
        /// Checks the same attributes, in the same order, as DeepHash, so deeply equal footings
        /// hash alike. It returns false at the first mismatch and compares the add-on sets last.
        /// </summary>
        public override bool DeepEquals(Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> thisAddOns, NotIfc.IIfcBase item, Dictionary<NotIfc.IfcId, List<NotIfc.IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcFooting Item))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, Item.Database, Item.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, Item.Database, Item.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, Item.Database, Item.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, Item.Database, Item.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, Item.Database, Item.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, Item.Database, Item.Tag, itemAddOns))
                return false;
            // The enum is compared directly because it holds no reference that would need
            // resolving through a database.
            if (PredefinedType != Item.PredefinedType)
                return false;
            List<IfcId> thisMasterList = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thisTheList) ? thisTheList : null;
            // The other item's add-ons are keyed by that item's own IfcId in its own dictionary,
            // since the two objects may live in different databases.
            List<IfcId> itemMasterList = itemAddOns != null && itemAddOns.TryGetValue(Item.IfcId, out List<IfcId> itemTheList) ? itemTheList : null;
            return Database.DeepEqualsExpressSet(thisMasterList, thisAddOns, Item.Database, itemMasterList, itemAddOns, true);
        }

    }
}
