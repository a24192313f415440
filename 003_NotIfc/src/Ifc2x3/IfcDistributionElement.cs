/*
 * Models a distribution element with eight attributes, used both as a concrete entity and as the
 * base of IfcDistributionControlElement. The public constructor computes a CRC content hash and
 * calls AddToDatabase, while the protected constructor only passes a hash on. A subclass therefore
 * calls AddToDatabase once, after setting its own fields. Parsing, Spawn and AddCopyTo all build
 * through the public constructor, and the comparison methods require an exact class match, so a
 * subclass instance never equals a plain distribution element.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    
    public class IfcDistributionElement : IfcElement
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDistributionElement;
        }

        /// <summary>
        /// Hashes the six content attributes from the raw arguments, then hands the finished object
        /// to AddToDatabase.
        /// </summary>
        public IfcDistributionElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
            : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            AddToDatabase();
        }

        /// <summary>
        /// For subclasses, which pass their own wider content hash. Nothing is added to the
        /// database here; that is left to the subclass's public constructor.
        /// </summary>
        protected IfcDistributionElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) :
            base(database, id,  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        }

        /// <summary>
        /// Throws when the global id is already in the database. Otherwise the new element takes
        /// the id one above MaxIfcId, so a database whose highest id is 7 gives the element id 8.
        /// </summary>
        public static IfcDistributionElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) { 
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcDistributionElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcDistributionElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary>
        /// Reads indexes 1 to 7 of the record's attribute strings as owner history, name,
        /// description, object type, placement, representation and tag; index 0 is not read because
        /// the global id is passed in parsed. An absent index is parsed as "$". A field that fails
        /// to parse is logged, set to a null entry and clears allOk, yet the element is still built
        /// and passed to AddToDatabase.
        /// </summary>
        public static (bool, IfcBase) TryDistributionElementFromIfcString(
            IfcDatabase database, 
            IfcId id, 
            Obtevia.QGuid globalId_1, 
            List<string> data)
        {
            var allOk = true;
            var valueString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> ownerHistory_2))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> name_3))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> description_4))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> objectType_5))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> objectPlacement_6))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> representation_7))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> tag_8))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (allOk, new IfcDistributionElement(database, id,  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }

        /// <summary>
        /// Prints the entity id, the class keyword and the eight attributes in declaration order.
        /// Owner history, placement and representation use ToIfcString, and the rest use
        /// SelectToIfcString against this database.
        /// </summary>
        public override string ToString()
        {
            return (IfcId.ToIfcString() + "= IFCDISTRIBUTIONELEMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + ");");
        }

        /// <summary>
        /// Adds no references beyond those of the base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Each id is translated through map while GlobalId stays the same. The new element is
        /// constructed against other, and the public constructor's AddToDatabase call places it
        /// there.
        /// </summary>
        public override void AddCopyTo(
            Dictionary<IfcId, IfcId> map,
            IfcDatabase other)
        {
            var newIfcId = IfcId.IfcIdCopy(map);
            var newOwnerHistory = OwnerHistory.IfcIdCopy(map);
            var newName = Name.IfcIdCopy(map);
            var newDescription = Description.IfcIdCopy(map);
            var newObjectType = ObjectType.IfcIdCopy(map);
            var newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            var newRepresentation = Representation.IfcIdCopy(map);
            var newTag = Tag.IfcIdCopy(map);
            var newIfcDistributionElement = new IfcDistributionElement(other, newIfcId,  GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag);
        }

        /// <summary>
        /// GlobalId and OwnerHistory must match first; the remaining attributes and the class check
        /// are left to SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcDistributionElement dummy)) return false;
            if (GlobalId != dummy.GlobalId) return false;
            if (OwnerHistory != dummy.OwnerHistory) return false;
            return SameContent(dummy);
        }

        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcDistributionElement dummy)) return false;
            // A subclass instance also passes the is test, so this class id check keeps, for
            // example, an IfcDistributionControlElement from matching a plain distribution
            // element.
            if (dummy.ClassId() != IfcClassId.IfcDistributionElement) return false;
            if (Name != dummy.Name) return false;
            if (Description != dummy.Description) return false;
            if (ObjectType != dummy.ObjectType) return false;
            if (ObjectPlacement != dummy.ObjectPlacement) return false;
            if (Representation != dummy.Representation) return false;
            if (Tag != dummy.Tag) return false;
            return true;
        }

        /// <summary>
        /// CRC32 over the six content attributes in a fixed order, leaving out GlobalId and
        /// OwnerHistory just as SameContent does. Subclasses pass their own hash instead of this
        /// one.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            return hash.Inverse;
        }
        /// <summary>
        /// Not an add-on of any other entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Combines the deep hash of each content attribute with the set hash of the add-on list
        /// stored under this IfcId. A null list is used when addOns is null or holds no entry.
        /// </summary>
        public override uint DeepHash(
            Dictionary<IfcId, List<IfcId>> addOns,
            bool callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            var list = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            hash.Add(Database.DeepHashExpressSet(list, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Returns false for a null item, for any other class including subclasses, or at the first
        /// attribute whose deep comparison across the two databases fails. Otherwise the add-on
        /// sets found under each element's own IfcId decide the result.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDistributionElement ifcitem)) return false;
            if (ifcitem.ClassId() != IfcClassId.IfcDistributionElement) return false;
            if (!Database.DeepEquals(Name, thisAddOns, ifcitem.Database, ifcitem.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, ifcitem.Database, ifcitem.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, ifcitem.Database, ifcitem.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, ifcitem.Database, ifcitem.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, ifcitem.Database, ifcitem.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, ifcitem.Database, ifcitem.Tag, itemAddOns)) return false;
            var thisas = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l1) ? l1 : null;
            var itemas = itemAddOns != null && itemAddOns.TryGetValue(ifcitem.IfcId, out List<IfcId> l2) ? l2 : null;
            return Database.DeepEqualsExpressSet(thisas, thisAddOns, ifcitem.Database, itemas, itemAddOns, true);
        }
    }
}
