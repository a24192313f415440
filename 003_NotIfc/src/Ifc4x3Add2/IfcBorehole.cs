/*
 * Represents a borehole: a global id, an owner history reference and six other attribute entries,
 * held in an IfcDatabase through IfcGeotechnicalAssembly. Identity rests on the global id. Spawn
 * refuses a guid the database already holds and does not look for equal content. The content hash,
 * SameContent, DeepHash and DeepEquals cover only the six attributes after the owner history, so
 * two boreholes with different guids or owner histories can still match on content. SameData adds
 * the guid and the owner history to that comparison. The parser, the text form and the copy all
 * pass the same eight values in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcBorehole : IfcGeotechnicalAssembly
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcBorehole;
        }

        /// <summary>
        /// The content hash uses only the six attribute entries; the global id and the owner
        /// history are left out of it. The object is registered after the chained constructor
        /// returns.
        /// </summary>
        public IfcBorehole(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Does not register; it only passes the values and the precomputed hash to the base
        /// constructor.
        /// </summary>
        private IfcBorehole(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
        }

        public static IfcBorehole Spawn(IfcDatabase db, Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            // Any existing entity with this guid makes Spawn throw, so a guid is never reused in
            // one database. Equal content under a new guid is still accepted.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcBorehole.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one past the current maximum, for example 42 after 41. The public
            // constructor both hashes and registers the entity.
            return new IfcBorehole(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        public static (bool, IfcBase) TryBoreholeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            var ok = true;

            // Each call reads one position, treats a missing item as "$", and on failure logs the
            // entity id, clears ok and returns a null entry. Parsing therefore continues through
            // every field.
            Entry<IfcId> Read(int index)
            {
                var text = index < data.Count ? data[index] : "$";
                if (ImportIO.TryFromIfcString(text, out Entry<IfcId> entry))
                    return entry;
                ok = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcBorehole " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + text);
                return new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // Position 0 is not read here because the global id arrives already parsed as
            // globalId_1. The remaining fields follow at positions 1 to 7, so a list of four items
            // leaves positions 4 to 7 as "$".
            var ownerHistory = Read(1);
            var name = Read(2);
            var description = Read(3);
            var objectType = Read(4);
            var objectPlacement = Read(5);
            var representation = Read(6);
            var tag = Read(7);

            // The entity is built and registered even when ok is false, with null entries in place
            // of the fields that failed.
            return (ok, new IfcBorehole(database, id, globalId_1, ownerHistory, name, description, objectType, objectPlacement, representation, tag));
        }

        public override string ToString()
        {
            // The owner history, object placement and representation are written as plain
            // references. Name, description, object type and tag go through the select writer,
            // which is given the database.
            return ImportIO.ToIfcString(this.IfcId) + "= IFCBOREHOLE("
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
        /// Defers wholly to the base class, since no fields are added here.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Each reference is remapped through map, while the GlobalId is kept as it is. The
            // copy therefore shares its guid with the source, and the constructor registers it in
            // the other database.
            var id = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var ownerHistory = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name = ImportExtensions.IfcIdCopy(Name, map);
            var description = ImportExtensions.IfcIdCopy(Description, map);
            var objectType = ImportExtensions.IfcIdCopy(ObjectType, map);
            var objectPlacement = ImportExtensions.IfcIdCopy(ObjectPlacement, map);
            var representation = ImportExtensions.IfcIdCopy(Representation, map);
            var tag = ImportExtensions.IfcIdCopy(Tag, map);
            new IfcBorehole(other, id, GlobalId, ownerHistory, name, description, objectType, objectPlacement, representation, tag);
        }

        public override bool SameData(IIfcBase item)
        {
            // Adds the guid and owner history on top of SameContent, which compares only the six
            // content attributes.
            return item is IfcBorehole other
                && GlobalId == other.GlobalId
                && OwnerHistory == other.OwnerHistory
                && SameContent(other);
        }

        public override bool SameContent(IIfcBase item)
        {
            // The class is sealed, so the type test alone fixes the exact class.
            return item is IfcBorehole other
                && Name == other.Name
                && Description == other.Description
                && ObjectType == other.ObjectType
                && ObjectPlacement == other.ObjectPlacement
                && Representation == other.Representation
                && Tag == other.Tag;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            // The six entries are added in declaration order. Swapping two of them changes the
            // hash even when they hold the same values.
            var crc = new Obtevia.Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, objectType_5);
            ImportIO.Add(crc, objectPlacement_6);
            ImportIO.Add(crc, representation_7);
            ImportIO.Add(crc, tag_8);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Obtevia.Crc32();
            // Follows the references in the same order as the content hash and leaves out the guid
            // and the owner history. Boreholes that differ only in those fields share a deep hash.
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc, (IfcDataStorage)Database, Tag, addOns);

            List<IfcId> ownAddOns = null;
            // The own add-on list is looked up by this entity's id and stays null when there is
            // none.
            if (addOns != null && addOns.TryGetValue(this.IfcId, out var found))
                ownAddOns = found;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, ownAddOns, addOns, true));
            return crc.Inverse;
        }

        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcBorehole other))
                return false;
            // Each attribute is compared through what it references, in the same order as the deep
            // hash, and the method returns false at the first mismatch.
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, ObjectPlacement, thisAddOns, (IfcDataStorage)other.Database, other.ObjectPlacement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Representation, thisAddOns, (IfcDataStorage)other.Database, other.Representation, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns))
                return false;

            List<IfcId> ownAddOns = null;
            if (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var ownFound))
                ownAddOns = ownFound;
            // Each side's add-on list is looked up under its own id, because the two databases may
            // number equal entities differently.
            List<IfcId> otherAddOns = null;
            if (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherFound))
                otherAddOns = otherFound;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, ownAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
