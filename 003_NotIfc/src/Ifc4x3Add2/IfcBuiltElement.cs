/*
 * Represents one generic IFC built-element record in an IfcDatabase, adding no fields beyond the
 * element fields passed to IfcElement. The class is not sealed: a protected constructor accepts a
 * content hash from derived classes, and the public constructor computes that hash from the six
 * non-identity fields before calling AddToDatabase. Spawn, TryBuiltElementFromIfcString and
 * AddCopyTo all build through the public constructor. Equality and hashing follow the same plan as
 * the sibling entity classes, except that SameContent and DeepEquals also require the other
 * object's ClassId to be IfcBuiltElement.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;


namespace NotIfc.Ifc4x3Add2{
    /// <summary>
	/// Functions and Behaviour of IFC IfcBuiltElement entity.
	/// This is an auto-generated class.
	/// This file must not be modified. If it needs to be modified, please inherit this class, or include this class in an inherited class.
	/// </summary>
    public class IfcBuiltElement : IfcElement{

        public override IfcClassId ClassId() => IfcClassId.IfcBuiltElement;

        /// <summary>
        /// Hashes the argument values up front and passes the hash down the chain, so the stored
        /// hash matches the stored fields.
        /// </summary>
        public IfcBuiltElement(
            IfcDatabase database, 
            IfcId id, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, 
            Entry<IfcId> representation_7, 
            Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)){
            // Called only after every base constructor has run, so the database receives a
            // complete object.
            AddToDatabase();
        }

        /// <summary>
        /// Stores fields and hash without touching the database; only the public constructor calls
        /// AddToDatabase.
        /// </summary>
        protected IfcBuiltElement(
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
            uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash){
        }

        public static IfcBuiltElement Spawn(
            IfcDatabase db, 
            QGuid globalId_1, 
            Entry<IfcId> ownerHistory_2, 
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, 
            Entry<IfcId> representation_7, 
            Entry<IfcId> tag_8){
            // Rejects a GlobalId the database already maps to an id.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcBuiltElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is the current maximum plus one, e.g. 100 becomes 101.
            return new IfcBuiltElement(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary>
        /// Field 0 is skipped because the GlobalId arrives parsed; failed fields become Null
        /// entries, the flag turns false, and the object is still built and added.
        /// </summary>
        public static ValueTuple<bool, IfcBase> TryBuiltElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data){
            bool success = true;

            Entry<IfcId> ParseIdEntry(int index){
                // Absent trailing fields count as "$", e.g. a list of 6 items makes index 6 and 7
                // read "$".
                string text = index < data.Count ? data[index] : "$";
                if(ImportIO.TryFromIfcString(text, out Entry<IfcId> entry)) return entry;
                // Clearing success here, inside the local function, lets every failing field
                // report its own error while parsing continues.
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcBuiltElement " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                return new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            Entry<IfcId> ownerHistory = ParseIdEntry(1);
            Entry<IfcId> name = ParseIdEntry(2);
            Entry<IfcId> description = ParseIdEntry(3);
            Entry<IfcId> objectType = ParseIdEntry(4);
            Entry<IfcId> objectPlacement = ParseIdEntry(5);
            Entry<IfcId> representation = ParseIdEntry(6);
            Entry<IfcId> tag = ParseIdEntry(7);

            return new ValueTuple<bool, IfcBase>(success, new IfcBuiltElement(database, id, globalId_1, ownerHistory, name, description, objectType, objectPlacement, representation, tag));
        }

        /// <summary>
        /// Fields taken from the Select-style setters go through SelectToIfcString with the
        /// Database, the placement, representation and owner-history references through plain
        /// ToIfcString.
        /// </summary>
        public override string ToString(){
            return ImportIO.ToIfcString(IfcId) + "= IFCBUILTELEMENT("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ObjectType, Database) + ","
                + ImportIO.ToIfcString(ObjectPlacement) + ","
                + ImportIO.ToIfcString(Representation) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ");";
        }

        /// <summary>
        /// No fields beyond the base ones, so the base list is complete.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Every id, including this object's own, is remapped through map; GlobalId is kept
        /// unchanged in the other database.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other){
            IfcId copyId = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> objectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            Entry<IfcId> representation = ImportExtensions.IfcIdCopy(Representation, map);
            Entry<IfcId> tag = ImportExtensions.IfcIdCopy(Tag, map);
            new IfcBuiltElement(other, copyId, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag);
        }

        /// <summary>
        /// Identity fields GlobalId and OwnerHistory must match before content is compared.
        /// </summary>
        public override bool SameData(IIfcBase item){
            if(item is IfcBuiltElement sameClass 
                && GlobalId == sameClass.GlobalId
                && OwnerHistory == sameClass.OwnerHistory) return SameContent(sameClass);
            else return false;
        }

        /// <summary>
        /// The type test also accepts subclasses, so the ClassId check narrows matches to objects
        /// whose ClassId() reports IfcBuiltElement.
        /// </summary>
        public override bool SameContent(IIfcBase item){
            if(item is IfcBuiltElement sameClass
                && IfcClassId.IfcBuiltElement == sameClass.ClassId()
                && Name == sameClass.Name
                && Description == sameClass.Description
                && ObjectType == sameClass.ObjectType
                && ObjectPlacement == sameClass.ObjectPlacement
                && Representation == sameClass.Representation
                && Tag == sameClass.Tag) return true;
            else return false;
        }

        /// <summary>
        /// Covers the same six fields SameContent compares, leaving out GlobalId and OwnerHistory.
        /// </summary>
        private static uint ComputeContentHash(
            Entry<IfcId> name_3, 
            Entry<IfcId> description_4, 
            Entry<IfcId> objectType_5, 
            Entry<IfcId> objectPlacement_6, 
            Entry<IfcId> representation_7, 
            Entry<IfcId> tag_8){
            Crc32 crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            return crc.Inverse;
        }

        /// <summary>
        /// An empty sequence means this record attaches to no other object as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// References are hashed by what they point to through the database, not by id, and the
        /// add-on set found under this IfcId is folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn){
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);
            // A null dictionary or absent key yields a null list for the set hash.
            List<IfcId> ownAddOns = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> found) ? found : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field order and returns false at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn){
            if(!(item is IfcBuiltElement other)) return false;
            // Rejects subclass instances whose ClassId differs, matching the rule in SameContent.
            if(IfcClassId.IfcBuiltElement != other.ClassId()) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)other.Database, other.Representation, itemAddOns)) return false;
            if(!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
            // Each side looks up add-ons in its own dictionary under its own IfcId, since the two
            // may come from different databases.
            List<IfcId> ownAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> ownFound) ? ownFound : null;
            List<IfcId> otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherFound) ? otherFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
