/*
 * Represents one IFCFLOWFITTING record of an IFC 2x3 model held in an IfcDatabase. It carries the
 * eight inherited attributes from GlobalId to Tag and declares none of its own. Instances are made
 * by Spawn with a fresh id, by TryFlowFittingFromIfcString during import, or by AddCopyTo when
 * copying into another database; each path ends in the public constructor, which computes the
 * content hash and registers the instance. ToString writes the record back in the same attribute
 * order the parser reads. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the
 * same six attributes, Name through Tag, and leave out GlobalId and OwnerHistory, so they must be
 * changed together.
 */
namespace NotIfc.Ifc2x3
{
    using Obtevia;

    using System;
    using System.Collections.Generic;
    using System.Linq;


    public sealed class IfcFlowFitting : IfcDistributionFlowElement
    {
        public override IfcClassId ClassId() => IfcClassId.IfcFlowFitting;
        /// <summary>
        /// Constructor for a new (non-copy) instance that is added to the database 
        /// </summary>
        public IfcFlowFitting(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8)
            : this(database, id, 
                  globalId_1, 
                  ownerHistory_2, 
                  name_3, 
                  description_4, 
                  objectType_5, 
                  objectPlacement_6, 
                  representation_7, 
                  tag_8, 
                  ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            // Runs only after the chained private constructor has passed every attribute and the
            // hash to the base, so the object is complete when it is registered; the private
            // constructor on its own never registers.
            AddToDatabase();
        }
        
        /// <summary>
        /// Constructor to be used for copy.
        /// Passes the database instance to the other constructor, but does not add the instance to the database.
        /// </summary>
        private IfcFlowFitting(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8,
            UInt32 contentHash)
            : base(database, id, 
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
        }
        
        /// <summary>
        /// Safe way to get a new instance of this type, checks that the guid is not yet in the database
        /// </summary>
        public static IfcFlowFitting Spawn(IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> objectPlacement_6,
            Entry<IfcId> representation_7,
            Entry<IfcId> tag_8)
        {
            // A non-null id for the guid means another record already owns it, and Spawn throws
            // rather than create a second record with the same GlobalId.
            var duplicate = db.GetIfcIdForGuid(globalId_1);
            if (duplicate != null)
                throw new Exception("IfcFlowFitting.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one past the current maximum, e.g. a database whose largest id is 41
            // gives 42.
            IfcId new_id = new IfcId(db.MaxIfcId() + 1);
            return new IfcFlowFitting(db, new_id, 
                  globalId_1, 
                  ownerHistory_2, 
                  name_3, 
                  description_4, 
                  objectType_5, 
                  objectPlacement_6, 
                  representation_7, 
                  tag_8);
        }

        /// <summary>
        /// The returned instance is added to the database
        /// </summary>
        public static (bool success, IfcBase item) TryFlowFittingFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // success starts true and is cleared by any attribute that fails to parse; parsing
            // still continues through every attribute, so all errors are reported and an instance
            // is always built.
            var success = true;
            string orig;
            // data[0] is not read here because the guid arrives separately as globalId_1; a list
            // shorter than an attribute's position, e.g. only 5 items, makes positions 5 to 7 read
            // as "$", the STEP marker for an unset value.
            orig = (1 < data.Count) ? data[1] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                // A failed attribute is replaced by a Null entry so construction can go on; the
                // caller learns of it only through the false success flag and the logged error.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (2 < data.Count) ? data[2] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (3 < data.Count) ? data[3] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (4 < data.Count) ? data[4] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> objectType_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (5 < data.Count) ? data[5] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> objectPlacement_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (6 < data.Count) ? data[6] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> representation_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (7 < data.Count) ? data[7] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowFitting " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The public constructor is used, so the parsed instance is registered in database
            // under the given id even when success is false.
            return (success, new IfcFlowFitting(database, id, 
                  globalId_1, 
                  ownerHistory_2, 
                  name_3, 
                  description_4, 
                  objectType_5, 
                  objectPlacement_6, 
                  representation_7, 
                  tag_8));
        }
        
        /// <summary>
        /// Emits the attributes in the same order and count as the parser reads them from data[0]
        /// to data[7], with a space after '=' before the type name; Name, Description, ObjectType
        /// and Tag go through SelectToIfcString with the database, the others through plain
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + '=' + " IFCFLOWFITTING" + '(' 
                + global::ImportIO.ToIfcString(GlobalId) + ',' 
                + ImportIO.ToIfcString(OwnerHistory) + ',' 
                + ImportIO.SelectToIfcString(Name, Database) + ',' 
                + ImportIO.SelectToIfcString(Description, Database) + ',' 
                + ImportIO.SelectToIfcString(ObjectType, Database) + ',' 
                + ImportIO.ToIfcString(ObjectPlacement) + ',' 
                + ImportIO.ToIfcString(Representation) + ',' 
                + ImportIO.SelectToIfcString(Tag, Database) + ");";
        }
        
        /// <summary>
        /// Adds no references of its own, since this class declares no attributes beyond those
        /// passed to the base.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Each id, including this record's own, is translated through map by IfcIdCopy before the
        /// copy is built, while GlobalId is reused unchanged. Because the public constructor is
        /// called, the copy's hash is recomputed from the translated entries and the copy is
        /// registered in other rather than returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            var representation_7 = Representation.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            new IfcFlowFitting(other, id, 
                  GlobalId, 
                  ownerHistory_2, 
                  name_3, 
                  description_4, 
                  objectType_5, 
                  objectPlacement_6, 
                  representation_7, 
                  tag_8);
        }
        /// <summary>
        /// Full equality: GlobalId and OwnerHistory first, then the content attributes via
        /// SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item != null 
                && item is IfcFlowFitting other
                && GlobalId == other.GlobalId
                && OwnerHistory == other.OwnerHistory
                && SameContent(other);
        }
        /// <summary>
        /// Compares the six content attributes, the same ones ComputeContentHash folds in, so two
        /// records with different guids or owner histories can still count as the same content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item != null 
                && item is IfcFlowFitting other
                && Name == other.Name
                && Description == other.Description
                && ObjectType == other.ObjectType
                && ObjectPlacement == other.ObjectPlacement
                && Representation == other.Representation
                && Tag == other.Tag;
        }
        
        /// <summary>
        /// Feeds the six content attributes into a CRC32 in declaration order and returns its
        /// Inverse; reordering the Add calls changes every computed hash. GlobalId and OwnerHistory
        /// are left out so the hash matches SameContent.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var sha = new Crc32();
            ImportIO.Add(sha, name_3);
            ImportIO.Add(sha, description_4);
            ImportIO.Add(sha, objectType_5);
            ImportIO.Add(sha, objectPlacement_6);
            ImportIO.Add(sha, representation_7);
            ImportIO.Add(sha, tag_8);
            return sha.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence: this record names no other record that it attaches to as an
        /// add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Each attribute is hashed by AddDeepHash, given the database and the add-on map, rather
        /// than by ImportIO.Add as in ComputeContentHash, keeping the same attribute order.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, 
            bool callAsAddOn)
        {
            var sha = new Crc32();
            sha.AddDeepHash(Database, Name, addOns);
            sha.AddDeepHash(Database, Description, addOns);
            sha.AddDeepHash(Database, ObjectType, addOns);
            sha.AddDeepHash(Database, ObjectPlacement, addOns);
            sha.AddDeepHash(Database, Representation, addOns);
            sha.AddDeepHash(Database, Tag, addOns);
            // The records listed in addOns under this id are hashed as one set and folded in last;
            // a null map or a missing key passes null as the list.
            var list = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
            sha.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return sha.Inverse;
        }
        
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns, 
            bool callAsAddOn)
        {
            // Checks run in the same attribute order as DeepHash and stop at the first mismatch;
            // the two records may live in different databases, so each side resolves its
            // references in its own Database.
            if (item == null) return false;
            if (!(item is IfcFlowFitting other)) return false;
            if (false == Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (false == Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (false == Database.DeepEquals(ObjectType, thisAddOns, other.Database, other.ObjectType, itemAddOns)) return false;
            if (false == Database.DeepEquals(ObjectPlacement, thisAddOns, other.Database, other.ObjectPlacement, itemAddOns)) return false;
            if (false == Database.DeepEquals(Representation, thisAddOns, other.Database, other.Representation, itemAddOns)) return false;
            if (false == Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            // Each side looks up its add-on list under its own IfcId in its own map; a null map or
            // a missing key gives null, and the two lists are then compared as sets.
            var thisList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
            var itemList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemFound) ? itemFound : null;
            if (false == SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, itemList, itemAddOns, true)) return false;
            return true;
        }
    }
}
