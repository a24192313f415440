/*
 * Holds one virtual element record in an IfcDatabase: it parses the record from STEP argument
 * strings, writes it back as a STEP line, copies it into another database, and compares or hashes
 * it at three depths. The public constructor computes the content hash from the six content
 * fields, passes it to the base through the private constructor, then calls AddToDatabase. Spawn,
 * the parser and AddCopyTo all build through that constructor. The class declares no fields, so
 * every attribute it reads is inherited.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// http://www.buildingsmart-tech.org/ifc/IFC2x3/TC1/html/ifcproductextension/lexical/ifcvirtualelement.htm
    /// Object Hierarchy:IfcVirtualElement <- IfcElement <- IfcProduct <- IfcObject <- IfcObjectDefinition <- IfcRoot <- --ENTITY--
    /// </summary>
    public sealed class IfcVirtualElement : IfcElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcVirtualElement; }
        /// <summary>
        /// GlobalId and OwnerHistory stay out of the content hash, which matches SameContent
        /// ignoring them too.
        /// </summary>
        public IfcVirtualElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) :
            this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            // Registration comes last, after the base has received every field.
            AddToDatabase();
        }
        /// <summary>
        /// This constructor is private so the hash handed to the base always comes from the same
        /// arguments. Its body is empty because the class adds no state.
        /// </summary>
        IfcVirtualElement(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : 
            base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        }
        public static IfcVirtualElement Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            // A GlobalId the database already holds causes a throw before any id is taken.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcVirtualElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id follows the current maximum, e.g. 7 when the largest id is 6.
            return new IfcVirtualElement(db, new IfcId(unchecked(db.MaxIfcId() + 1)), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }
        /// <summary>
        /// data[0] is the GlobalId, already parsed by the caller, so reading starts at data[1];
        /// data[1] to data[7] map to OwnerHistory through Tag. A failed field is logged, set to
        /// null and clears success, and parsing continues, so all bad fields of a record are
        /// reported in one pass.
        /// </summary>
        public static (bool success, IfcBase value) TryVirtualElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            string s;
            // An absent argument reads as "$", the STEP unset marker, so a record with fewer than
            // eight arguments parses to null entries.
            s = 1 < data.Count ? data[1] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                // The fallback is a DataEntry.Null entry holding IfcId.Null.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!s.TryFromIfcString(out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcVirtualElement " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The entity is built and registered even when success is false.
            return (success, new IfcVirtualElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }
        /// <summary>
        /// Attributes are written in the order the parser reads them. ObjectPlacement and
        /// Representation use plain ToIfcString; Name, Description, ObjectType and Tag go through
        /// SelectToIfcString with the database.
        /// </summary>
        public override string ToString() { return IfcId.ToIfcString() + "= IFCVIRTUALELEMENT(" + GlobalId.ToIfcString() + "," + OwnerHistory.ToIfcString() + "," + Name.SelectToIfcString(Database) + "," + Description.SelectToIfcString(Database) + "," + ObjectType.SelectToIfcString(Database) + "," + ObjectPlacement.ToIfcString() + "," + Representation.ToIfcString() + "," + Tag.SelectToIfcString(Database) + ");"; }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // This class declares no fields, so it adds no references.
            return base.ReferencedIfcIds();
        }
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each id, this entity's own included, is translated through map. GlobalId is reused
            // unchanged, so the copy keeps its identity in the other database.
            IfcId newId = IfcId.IfcIdCopy(map);
            Entry<IfcId> newOwnerHistory = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> newName = Name.IfcIdCopy(map);
            Entry<IfcId> newDescription = Description.IfcIdCopy(map);
            Entry<IfcId> newObjectType = ObjectType.IfcIdCopy(map);
            Entry<IfcId> newObjectPlacement = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> newRepresentation = Representation.IfcIdCopy(map);
            Entry<IfcId> newTag = Tag.IfcIdCopy(map);
            // The public constructor registers the copy in other; the returned object itself is
            // not kept.
            new IfcVirtualElement(other, newId, GlobalId, newOwnerHistory, newName, newDescription, newObjectType, newObjectPlacement, newRepresentation, newTag);
        }
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            IfcVirtualElement o = item as IfcVirtualElement;
            if (o == null) return false;
            // Identity fields are checked first, then the content comparison.
            if (GlobalId != o.GlobalId) return false;
            if (OwnerHistory != o.OwnerHistory) return false;
            return SameContent(o);
        }
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            IfcVirtualElement o = item as IfcVirtualElement;
            if (o == null) return false;
            if (Name != o.Name) return false;
            if (Description != o.Description) return false;
            if (ObjectType != o.ObjectType) return false;
            if (ObjectPlacement != o.ObjectPlacement) return false;
            if (Representation != o.Representation) return false;
            return Tag == o.Tag;
        }
        /// <summary>
        /// Hashes the same six fields in the same order as SameContent, so entities that compare
        /// equal there produce the same content hash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add(tag_8);
            return hash.Inverse;
        }
        /// <summary>
        /// Returns empty: this entity is never an add-on of another.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }
        /// <summary>
        /// Each reference field goes through AddDeepHash with the database and add-on map rather
        /// than being hashed as a raw entry. The hash of the add-ons stored under this entity's
        /// IfcId comes last; null is passed when there is no map or no entry.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.AddDeepHash(Database, Tag, addOns);
            var deepHashAddOn = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> tmp)) ? tmp : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, deepHashAddOn, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Mirrors DeepHash field by field, resolving this side in Database and the other in
        /// o.Database, and stops at the first difference. Add-on lists are looked up on each side
        /// under that entity's own id and compared last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var o = item as IfcVirtualElement;
            if (o == null) return false;
            if (!Database.DeepEquals(Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, o.Database, o.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, o.Database, o.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, o.Database, o.Tag, itemAddOns)) return false;
            var deepEqualsAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> tmp)) ? tmp : null;
            var deepEqualsOtherAddOn = (itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out List<IfcId> tmp2)) ? tmp2 : null;
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, deepEqualsAddOn, thisAddOns, o.Database, deepEqualsOtherAddOn, itemAddOns, true)) return false;
            return true;
        }
    }
}
