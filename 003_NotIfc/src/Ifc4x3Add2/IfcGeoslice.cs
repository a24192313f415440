/*
 * Models the IFCGEOSLICE entity as a record in an IfcDatabase, built the same way as the other
 * geotechnical assemblies. Spawn, TryGeosliceFromIfcString and AddCopyTo all end in the public
 * constructor, which hashes the content attributes and calls AddToDatabase. ToString mirrors the
 * parser's slot order. Equality runs from the shallow SameContent and SameData checks to DeepHash
 * and DeepEquals, which follow references and add-ons through the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

// ReSharper disable once CheckNamespace
namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Adds no attributes over IfcGeotechnicalAssembly; the class supplies only the entity name,
    /// parsing, output and comparison.
    /// </summary>
    public sealed class IfcGeoslice : IfcGeotechnicalAssembly
    {
        public override IfcClassId ClassId() => IfcClassId.IfcGeoslice;

        /// <summary>
        /// All creation paths arrive here. The content hash is computed from the six non-identity
        /// attributes before the base chain runs, then the object is registered in the database.
        /// </summary>
        public IfcGeoslice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8))
        {
            AddToDatabase();
        }

        /// <summary>
        /// This overload exists only to pass the precomputed hash down the base chain; it does not
        /// register the object.
        /// </summary>
        private IfcGeoslice(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {}

        /// <summary>
        /// Throws if the guid is already known to the database, otherwise assigns MaxIfcId plus
        /// one. For example, an empty database reporting 0 would give id 1.
        /// </summary>
        public static IfcGeoslice Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            if (db.GetIfcIdForGuid (globalId_1).HasValue) {
                #pragma warning disable CA2201 // Do not raise reserved exception types
                throw new Exception ("IfcGeoslice.Spawn : database already contains guid " + globalId_1.IfcGuid);
                #pragma warning restore CA2201 // Do not raise reserved exception types
            }
            var id = new IfcId (db.MaxIfcId () + 1);
            return new IfcGeoslice (db, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        /// <summary>
        /// Slot 0 holds the guid and is skipped. Every later slot is parsed separately, and a
        /// failure is logged, replaced with a null entry and recorded in the returned flag. The
        /// entity is constructed and registered even on failure.
        /// </summary>
        public static (bool, IfcBase) TryGeosliceFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool isParsable = true;
            string str;
            // globalId_1 is expected as 2nd argument and has been read by the caller
            str = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString (str, out Entry<IfcId> ownerHistory_2)) {
                isParsable = false;
                Messages.Handle(Messages.Type.Error, "IfcGeoslice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                // The null substitute keeps construction possible after a parse error.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString (str, out Entry<IfcId> name_3)) {
                isParsable = false;
                Messages.Handle(Messages.Type.Error, "IfcGeoslice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString (str, out Entry<IfcId> description_4)) {
                isParsable = false;
                Messages.Handle(Messages.Type.Error, "IfcGeoslice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString (str, out Entry<IfcId> objectType_5)) {
                isParsable = false;
                Messages.Handle(Messages.Type.Error, "IfcGeoslice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString (str, out Entry<IfcId> objectPlacement_6)) {
                isParsable = false;
                Messages.Handle(Messages.Type.Error, "IfcGeoslice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString (str, out Entry<IfcId> representation_7)) {
                isParsable = false;
                Messages.Handle(Messages.Type.Error, "IfcGeoslice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString (str, out Entry<IfcId> tag_8)) {
                isParsable = false;
                Messages.Handle(Messages.Type.Error, "IfcGeoslice " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // Constructing through the public constructor registers the object even when
            // isParsable is false.
            return (isParsable, new IfcGeoslice(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }

        public override string ToString()
        {
            // Attribute order matches the parser's slot order. The select-typed Name, Description,
            // ObjectType and Tag need Database to be written, while the other references are
            // written directly.
            return "" + ImportIO.ToIfcString(IfcId) + "= IFCGEOSLICE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.ToIfcString(ObjectPlacement) + "," + ImportIO.ToIfcString(Representation) + "," + ImportIO.SelectToIfcString(Tag, Database) + ");";
        }

        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
                                                                        
        /// <summary>
        /// Maps this entity's id and every reference through map, keeps the original GlobalId, and
        /// builds the copy in other, where the public constructor registers it.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy (map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy (map);
            var name_3 = Name.IfcIdCopy (map);
            var description_4 = Description.IfcIdCopy (map);
            var objectType_5 = ObjectType.IfcIdCopy (map);
            var objectPlacement_6 = ObjectPlacement.IfcIdCopy (map);
            var representation_7 = Representation.IfcIdCopy (map);
            var tag_8 = Tag.IfcIdCopy (map);
            var result = new IfcGeoslice(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8);
        }

        public override bool SameData (IIfcBase item)
        {
            if (item == null) {
                return false;
            }
            // Requires an IfcGeoslice with equal GlobalId, OwnerHistory and the SameContent
            // attributes.
            return (item is IfcGeoslice kindItem && GlobalId == kindItem.GlobalId && OwnerHistory == kindItem.OwnerHistory && SameContent(kindItem));
        }

        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
            {
                return false;
            }
            // Compares the six content attributes only, by reference value, ignoring identity and
            // ownership.
            return (item is IfcGeoslice kindItem && Name == kindItem.Name && Description == kindItem.Description && ObjectType == kindItem.ObjectType && ObjectPlacement == kindItem.ObjectPlacement && Representation == kindItem.Representation && Tag == kindItem.Tag);
        }

        /// <summary>
        /// Hashes the attributes SameContent compares, in the same order, so content-equal items
        /// share a hash. Changing one list without the other would break that.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8)
        {
            var h = new Crc32();
            h.Add (name_3);
            h.Add (description_4);
            h.Add (objectType_5);
            h.Add (objectPlacement_6);
            h.Add (representation_7);
            h.Add (tag_8);
            return h.Inverse;
        }

        /// <summary>
        /// An IfcGeoslice is never an add-on of another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        
        /// <summary>
        /// Attributes are hashed by what they reference in Database, not by id. The add-ons listed
        /// for this IfcId, or null when the map or the entry is absent, are folded in last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var result = new Obtevia.Crc32();
            result.AddDeepHash(Database, Name, addOns);
            result.AddDeepHash(Database, Description, addOns);
            result.AddDeepHash(Database, ObjectType, addOns);
            result.AddDeepHash(Database, ObjectPlacement, addOns);
            result.AddDeepHash(Database, Representation, addOns);
            result.AddDeepHash(Database, Tag, addOns);
            var addOnsIds = addOns != null && addOns.TryGetValue(IfcId, out var tmp) ? tmp : null;
            result.Add(Database.DeepHashExpressSet(addOnsIds, addOns, true));
            return result.Inverse;
        }
        
        /// <summary>
        /// Mirrors DeepHash: each attribute is compared through its own database, and the method
        /// stops at the first difference.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return (false);
            }
            if (!(item is IfcGeoslice kindItem))
            {
                return (false);
            }
            if (!Database.DeepEquals(Name, thisAddOns, kindItem.Database, kindItem.Name, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, kindItem.Database, kindItem.Description, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ObjectType, thisAddOns, kindItem.Database, kindItem.ObjectType, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, kindItem.Database, kindItem.ObjectPlacement, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Representation, thisAddOns, kindItem.Database, kindItem.Representation, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Tag, thisAddOns, kindItem.Database, kindItem.Tag, itemAddOns)) {
                return false;
            }
            var thisAddOnsIds = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmp) ? tmp : null;
            // Each side's add-ons are looked up under its own IfcId, since ids need not match
            // across databases.
            var itemAddOnsIds = itemAddOns != null && itemAddOns.TryGetValue(kindItem.IfcId, out var tmp2) ? tmp2 : null;
            return (Database.DeepEqualsExpressSet(thisAddOnsIds, thisAddOns, kindItem.Database, itemAddOnsIds, itemAddOns, true));
        }
    }
}
