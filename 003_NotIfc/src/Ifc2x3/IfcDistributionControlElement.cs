/*
 * Models a distribution control element: a distribution element with one extra reference,
 * ControlElementId. It covers creation by Spawn or from parsed attribute strings, text output,
 * copying into another database, and comparison. Every creation path ends in the public
 * constructor, which hashes seven content attributes, chains through the private and base
 * constructors, and then calls AddToDatabase once. SameData and SameContent compare attributes
 * directly, while DeepHash and DeepEquals follow referenced entities and the add-on lists keyed by
 * IfcId. AssignedToFlowElement finds the relations that point back at this element.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    
    public sealed class IfcDistributionControlElement : IfcDistributionElement
    {
        /// <summary>
        /// The ninth attribute. Its Data tells whether a value is present, and only a present,
        /// non-null id counts as a reference in ReferencedIfcIds.
        /// </summary>
        public readonly Entry<IfcId> ControlElementId;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcDistributionControlElement;
        }

        /// <summary>
        /// The content hash is computed from the raw arguments before the object exists, which is
        /// why ComputeContentHash is static. AddToDatabase runs here rather than in the private
        /// constructor, so the instance is passed to it once, after every field including
        /// ControlElementId is set.
        /// </summary>
        public IfcDistributionControlElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> controlElementId_9)
            : this (database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, controlElementId_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, controlElementId_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and calls no AddToDatabase; the base constructor it chains to
        /// with a hash argument does not call it either.
        /// </summary>
        IfcDistributionControlElement(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> controlElementId_9, uint contentHash) :
            base(database, id,  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            ControlElementId = controlElementId_9; 
        }

        /// <summary>
        /// Creates an element with a fresh id one above the database's current maximum; if MaxIfcId
        /// returns 41, the new element gets id 42.
        /// </summary>
        public static IfcDistributionControlElement Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> controlElementId_9) { 
            // A global id may appear only once per database, so a duplicate throws before anything
            // is created.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcDistributionControlElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcDistributionControlElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, controlElementId_9);
        }

        /// <summary>
        /// Builds an element from the attribute strings of one record. Index 0 is never read
        /// because the global id arrives already parsed, and indexes 1 to 8 map in order to owner
        /// history through ControlElementId. Parsing never stops early: a bad field is logged as an
        /// error, replaced by a null entry and clears allOk, and the element is still created and
        /// passed to AddToDatabase.
        /// </summary>
        public static (bool, IfcBase) TryDistributionControlElementFromIfcString(
            IfcDatabase database, 
            IfcId id, 
            Obtevia.QGuid globalId_1, 
            List<string> data)
        {
            var allOk = true;
            // A short list is tolerated because each missing position is read as "$"; with five
            // strings, indexes 5 to 8 are all parsed from "$".
            var valueString = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> ownerHistory_2))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> name_3))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> description_4))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> objectType_5))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> objectPlacement_6))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> representation_7))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> tag_8))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            valueString = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(valueString, out Entry<IfcId> controlElementId_9))
            {
                allOk = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcDistributionControlElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + valueString);
                controlElementId_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            return (allOk, new IfcDistributionControlElement(database, id,  globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, controlElementId_9));
        }

        /// <summary>
        /// Writes one record in attribute order. Owner history, placement and representation are
        /// printed directly, while the other attributes go through SelectToIfcString with this
        /// element's database.
        /// </summary>
        public override string ToString()
        {
            return (IfcId.ToIfcString() + "= IFCDISTRIBUTIONCONTROLELEMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + "," + ControlElementId.SelectToIfcString(Database) + ");");
        }

        /// <summary>
        /// Lazy iterator: the base references come first, then ControlElementId only when it holds
        /// a value whose id is not null, so an unset or null reference adds nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var referencedId in base.ReferencedIfcIds()) { yield return referencedId; }
            if (ControlElementId.Data == DataEntry.Value) { var id = ControlElementId.Value; if (!id.IsNull) { yield return ControlElementId.Value; } }
            yield break;
        }

        /// <summary>
        /// Translates this element's own id and every reference through map with IfcIdCopy, while
        /// GlobalId is passed on unchanged. The copy is built with the public constructor, so its
        /// AddToDatabase call is what places the new element with other as its database.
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
            var newControlElementId = ControlElementId.IfcIdCopy(map);
            var newIfcDistributionControlElement = new IfcDistributionControlElement(other, newIfcId,  GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag, newControlElementId);
        }

        /// <summary>
        /// Full equality requires this sealed type and the same GlobalId and OwnerHistory;
        /// SameContent then decides.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (!(item is IfcDistributionControlElement dummy)) return false;
            if (GlobalId != dummy.GlobalId) return false;
            if (OwnerHistory != dummy.OwnerHistory) return false;
            return SameContent(dummy);
        }

        /// <summary>
        /// Compares the same seven attributes that feed ComputeContentHash and leaves out GlobalId
        /// and OwnerHistory, so two elements that differ only in those two still match here.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (!(item is IfcDistributionControlElement dummy)) return false;
            if (Name != dummy.Name) return false;
            if (Description != dummy.Description) return false;
            if (ObjectType != dummy.ObjectType) return false;
            if (ObjectPlacement != dummy.ObjectPlacement) return false;
            if (Representation != dummy.Representation) return false;
            if (Tag != dummy.Tag) return false;
            if (ControlElementId != dummy.ControlElementId) return false;
            return true;
        }

        /// <summary>
        /// CRC32 over the content attributes in a fixed order, so reordering the Add calls changes
        /// every resulting hash. The value returned is the CRC's Inverse property.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcId> controlElementId_9)
        {
            var hash = new Obtevia.Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            hash.Add(controlElementId_9);
            return hash.Inverse;
        }
        /// <summary>
        /// This element is never an add-on of another entity, so it names no targets.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Hashes referenced content rather than raw ids. Each attribute contributes its deep hash
        /// from this database, and then the add-on list stored under this element's IfcId is hashed
        /// as a set. When addOns is null or has no entry for this element, a null list goes to
        /// DeepHashExpressSet.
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
            hash.AddDeepHash(Database, ControlElementId, addOns);
            var list = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> l) ? l : null;
            hash.Add(Database.DeepHashExpressSet(list, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Structural equality that can span two databases. Each attribute is compared through both
        /// databases with their own add-on maps, in the same order as DeepHash, and the first
        /// mismatch returns false. Finally, the add-on lists found under each element's own IfcId
        /// are compared as sets; a missing map or entry gives a null list.
        /// </summary>
        public override bool DeepEquals(
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcDistributionControlElement ifcitem)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, ifcitem.Database, ifcitem.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, ifcitem.Database, ifcitem.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, ifcitem.Database, ifcitem.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, ifcitem.Database, ifcitem.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, ifcitem.Database, ifcitem.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, ifcitem.Database, ifcitem.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ControlElementId, thisAddOns, ifcitem.Database, ifcitem.ControlElementId, itemAddOns)) return false;
            var thisas = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> l1) ? l1 : null;
            var itemas = itemAddOns != null && itemAddOns.TryGetValue(ifcitem.IfcId, out List<IfcId> l2) ? l2 : null;
            return Database.DeepEqualsExpressSet(thisas, thisAddOns, ifcitem.Database, itemas, itemAddOns, true);
        }
        /// <summary>
        /// Scans every flow-control relation in the database on each access and keeps those whose
        /// RelatedControlElements is present, not null and contains this element's IfcId. The cost
        /// therefore grows with the number of such relations.
        /// </summary>
        public System.Collections.Generic.IEnumerable<IfcRelFlowControlElements> AssignedToFlowElement
        {
            get {return Database.GetAllEntitiesOfType(IfcClassId.IfcRelFlowControlElements).Select(x=>(IfcRelFlowControlElements)x).Where(x=>x.RelatedControlElements.Data == DataEntry.Value && x.RelatedControlElements.Value != null && x.RelatedControlElements.Value.Contains(IfcId));}
        }
    }
}
