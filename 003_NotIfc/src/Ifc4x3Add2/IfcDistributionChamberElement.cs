/*
 * Represents one distribution chamber element inside an Ifc4x3Add2 database and covers its whole
 * life cycle: creating it fresh with Spawn, rebuilding it from parsed attribute strings, writing
 * it back as a text line, copying it into another database, and comparing or hashing it. Every
 * construction path goes through the public constructor, which computes a content hash from the
 * non-identity attributes, hands it to the base class and then registers the object with
 * AddToDatabase. Equality comes in two strengths: SameData and SameContent compare stored entries
 * directly, while DeepHash and DeepEquals follow references through the database and include the
 * add-on lists the caller supplies.
 */
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using static Obtevia.Messages;
using static NotIfc.SharedDeepComparison;
using static NotIfc.ImportDeepComparison;
using static NotIfc.SharedExtensions;
using static NotIfc.ImportIO;
using static NotIfc.ImportExtensions;
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// IfcDistributionChamberElement (defined in Ifc4x3Add2)
    /// </summary>
    public sealed class IfcDistributionChamberElement : IfcDistributionFlowElement
    {
        /// <summary>
        /// The only attribute declared in this class; the rest come from the base class. It takes
        /// part in ToString, the content hash, SameContent, DeepHash and DeepEquals, but not in
        /// ReferencedIfcIds, because it holds an enum value rather than a reference to another
        /// entity.
        /// </summary>
        public readonly Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDistributionChamberElement;
        }

        /// <summary>
        /// The content hash is computed from every attribute except the id, GlobalId and
        /// OwnerHistory before the base constructor runs, so two entities that differ only in those
        /// three share a content hash.
        /// </summary>
        public IfcDistributionChamberElement(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id,Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5, Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7, Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_9) :
            this(database,id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, 
                ComputeContentHash( name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            // Runs after the private constructor has assigned PredefinedType, so the object is
            // complete when the database first sees it.
            AddToDatabase();
        }
        /// <summary>
        /// Only sets fields and does not register the object; in this class it is reached only
        /// through the public constructor.
        /// </summary>
        private IfcDistributionChamberElement(NotIfc.Ifc4x3Add2.IfcDatabase database, NotIfc.IfcId id, Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5, Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7, Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            (PredefinedType) = (predefinedType_9);
        }

        /// <summary>
        /// IfcDistributionChamberElement.Spawn a new identity in Ifc4x3Add2
        /// </summary>
        public static IfcDistributionChamberElement Spawn(IfcDatabase db,Obtevia.QGuid globalId_1, Entry<NotIfc.IfcId> ownerHistory_2, Entry<NotIfc.IfcId> name_3, Entry<NotIfc.IfcId> description_4, Entry<NotIfc.IfcId> objectType_5, Entry<NotIfc.IfcId> objectPlacement_6, Entry<NotIfc.IfcId> representation_7, Entry<NotIfc.IfcId> tag_8, Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_9)
        {
            // A GlobalId may appear once per database; the check runs before an id is allocated,
            // so a rejected call leaves the database untouched.
            if (db.GetIfcIdForGuid( globalId_1).HasValue)
                throw new System.Exception("IfcDistributionChamberElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current highest, e.g. a maximum of 41 yields 42; the
            // public constructor then adds the entity to db.
            return new IfcDistributionChamberElement(db, new IfcId(db.MaxIfcId()+1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }
        /// <summary>
        /// IfcDistributionChamberElement from IfcString conversion.
        /// Supports undefined attribute as "$".
        /// </summary>
        public static (bool, IfcBase) TryDistributionChamberElementFromIfcString(IfcDatabase database, IfcId id,Obtevia.QGuid globalId_1, List<string> data)
        {
            string attributeString;
            // Starts true and only ever turns false, so a single unparsable attribute marks the
            // whole result as failed.
            bool ok = true;
            // Slot 0 is not read here because the GlobalId arrives already parsed as globalId_1;
            // slots 1 to 8 map to the remaining attributes in the order ToString writes them. A
            // short list is padded with "$", so with data.Count of 5 the slots 5 through 8 read as
            // undefined instead of throwing.
            attributeString =(1 < data.Count) ? data[1] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> ownerHistory_2))
            {
                // A failure does not stop parsing: the error is reported, a Null entry is
                // substituted and the remaining attributes are still tried, so one pass reports
                // every bad slot.
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                ownerHistory_2 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(2 < data.Count) ? data[2] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> name_3))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                name_3 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(3 < data.Count) ? data[3] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> description_4))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                description_4 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(4 < data.Count) ? data[4] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> objectType_5))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                objectType_5 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(5 < data.Count) ? data[5] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> objectPlacement_6))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                objectPlacement_6 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(6 < data.Count) ? data[6] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> representation_7))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                representation_7 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(7 < data.Count) ? data[7] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.IfcId> tag_8))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + attributeString );
                tag_8 = new Entry<NotIfc.IfcId>(DataEntry.Null,NotIfc.IfcId.Null);
            }
            attributeString =(8 < data.Count) ? data[8] : "$";
            if( !ImportIO.TryFromIfcString( attributeString, out Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_9))
            {
                ok = false;
                Handle(Type.Error, "IfcDistributionChamberElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> from " + attributeString );
                // The enum fallback pairs DataEntry.Null with the enum's NULL member, matching the
                // IfcId.Null used for the reference attributes.
                predefinedType_9 = new Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum>(DataEntry.Null,NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum.NULL);
            }
            // The entity is built and registered even when ok is false, so callers must check the
            // flag, not the returned object, to know whether the input parsed cleanly.
            return (ok, new IfcDistributionChamberElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }
        /// <summary>
        /// ToString conversion.
        /// Converts to IfcString syntax.
        /// </summary>
        public override string ToString()
        {
            // Writes attributes in the same order the parser reads them, GlobalId first; Name,
            // Description, ObjectType and Tag go through SelectToIfcString with the database,
            // while the other attributes use the plain writer.
            return ImportIO.ToIfcString(IfcId) 
                + "= IFCDISTRIBUTIONCHAMBERELEMENT(" 
                +global::ImportIO.ToIfcString(GlobalId) + ","
+ ImportIO.ToIfcString(OwnerHistory) + ","
+ ImportIO.SelectToIfcString(Name, Database) + ","
+ ImportIO.SelectToIfcString(Description, Database) + ","
+ ImportIO.SelectToIfcString(ObjectType, Database) + ","
+ ImportIO.ToIfcString(ObjectPlacement) + ","
+ ImportIO.ToIfcString(Representation) + ","
+ ImportIO.SelectToIfcString(Tag, Database) + ","
+ ImportIO.ToIfcString(PredefinedType) + ");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType contributes no ids, so the referenced ids are exactly those the base
            // class gathers.
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Add a copy of self to other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id, including the entity's own, is translated through map into the id space of
            // other; GlobalId and PredefinedType are passed on unchanged because they are not
            // database references.
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            // The public constructor is used so the copy registers itself in other; the new object
            // itself is not returned.
            new IfcDistributionChamberElement(other,id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, PredefinedType);
        }

        /// <summary>
        /// Comparing references only.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            // The nested checks reach SameContent only when GlobalId and OwnerHistory both match;
            // a mismatch or a different class falls through to false.
            if (item is IfcDistributionChamberElement x)
                if( GlobalId == x.GlobalId)
                    if( OwnerHistory == x.OwnerHistory)
                    return SameContent(x);
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            // Entries are compared directly, so references count as equal only when they hold the
            // same ids, not merely equivalent content; GlobalId and OwnerHistory are left out
            // here.
            if (item is IfcDistributionChamberElement x)
                if (Name == x.Name)
                    if (Description == x.Description)
                        if (ObjectType == x.ObjectType)
                            if (ObjectPlacement == x.ObjectPlacement)
                                if (Representation == x.Representation)
                                    if (Tag == x.Tag)
                                        if (PredefinedType == x.PredefinedType)
                    return true;
            return false;
        }
        /// <summary>
        /// Hashes the same attributes SameContent compares, so entities that SameContent treats as
        /// equal get the same content hash.
        /// </summary>
        private static uint ComputeContentHash( Entry<NotIfc.IfcId> name_3,Entry<NotIfc.IfcId> description_4,Entry<NotIfc.IfcId> objectType_5,Entry<NotIfc.IfcId> objectPlacement_6,Entry<NotIfc.IfcId> representation_7,Entry<NotIfc.IfcId> tag_8,Entry<NotIfc.Ifc4x3Add2.IfcDistributionChamberElementTypeEnum> predefinedType_9)
        {
            Crc32 h = new Crc32();
            h.Add(name_3);
            h.Add(description_4);
            h.Add(objectType_5);
            h.Add(objectPlacement_6);
            h.Add(representation_7);
            h.Add(tag_8);
            // The presence flag is hashed first and the enum value only when one is set, so an
            // unset entry hashes the same whatever value it carries: a Null entry adds one byte, a
            // set entry two.
            h.Add( (byte) predefinedType_9.Data);
            if( predefinedType_9.Data == DataEntry.Value)
                h.Add((byte) predefinedType_9.Value);
            return h.Inverse;
        }
        /// <summary>
        /// An empty sequence means this entity is not attached as an add-on to any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        /// <summary>
        /// Unlike the content hash, each reference is hashed by what it points to in Database, so
        /// equivalent entities stored under different ids can hash alike.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 h = new Crc32();
            h.AddDeepHash(Database, Name, addOns);
            h.AddDeepHash(Database, Description, addOns);
            h.AddDeepHash(Database, ObjectType, addOns);
            h.AddDeepHash(Database, ObjectPlacement, addOns);
            h.AddDeepHash(Database, Representation, addOns);
            h.AddDeepHash(Database, Tag, addOns);
            h.Add((byte) PredefinedType.Data);
            if( PredefinedType.Data == DataEntry.Value)
                h.Add((byte) PredefinedType.Value);
            List<IfcId> ao;
            // A null dictionary and a missing entry for this id both yield a null list, which is
            // passed on as is.
            ao = (null != addOns) && addOns.TryGetValue( IfcId, out List<IfcId> y) ? y : null;
            h.Add(Database.DeepHashExpressSet( ao, addOns, true));
            return h.Inverse; // So that comparing 0 to none gives diffrent results
        }
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Cheap null and type checks run first; attributes are then compared in the same order
            // DeepHash hashes them, stopping at the first mismatch.
            if (item is null)
                return false;
            if (!(item is IfcDistributionChamberElement x))
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns))
                return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns))
                return false;
            if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, x.Database, x.Tag, itemAddOns))
                return false;
            // The enum is compared by value because it refers to no other entity.
            if (PredefinedType != x.PredefinedType)
                return false;
            List<IfcId> thisAddOn;
            // Each side's add-on list is looked up in its own dictionary under its own id, since
            // the two entities may live in different databases with different ids.
            thisAddOn = ((null != thisAddOns) && thisAddOns.TryGetValue(IfcId, out List<IfcId> q)) ?
                q : null;
            List<IfcId> addOn;
            addOn = ((null != itemAddOns) && itemAddOns.TryGetValue(x.IfcId, out List<IfcId> w)) ?
                w : null;
            return Database.DeepEqualsExpressSet(thisAddOn, thisAddOns,
                x.Database, addOn, itemAddOns, true);
        }
    } // gen IfcDistributionChamberElement

} // namespace
