/*
 * Holds one annotation in an IfcDatabase: the product attributes passed to the base class plus a
 * predefined-type enum. An object comes from three places. The public constructor hashes and
 * registers. Spawn refuses a global id already in the database and takes the next free id. The
 * parser reads attributes from string positions 1 to 7, with the global id supplied separately.
 * The content hash and SameContent leave out GlobalId and OwnerHistory, while SameData checks
 * those two first. ContainedInStructure finds containment relations by scanning the database on
 * each enumeration.
 */
#pragma warning disable CS0105 // Using directive - not everything in this file is used, but many of its name spaces are 
using NotIfc;
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;
#pragma warning restore CS0105

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// The base product class receives the global id, owner history, name, description, object
    /// type, placement, representation and content hash.
    /// </summary>
    public sealed class IfcAnnotation : IfcProduct
    {
        /// <summary>
        /// Hashed as the byte of its Data state, then the byte of its Value only when a value is
        /// present.
        /// </summary>
        public readonly Entry<IfcAnnotationTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcAnnotation; }

        /// <summary>
        /// The hash covers only name through predefined type, so annotations differing just in
        /// global id or owner history share a content hash.
        /// </summary>
        public IfcAnnotation(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcAnnotationTypeEnum> predefinedType_8)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8
        , ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8)
        ){
            AddToDatabase();
        }

        /// <summary>
        /// Assigns the one attribute this class adds; registration is left to the public
        /// constructor.
        /// </summary>
        private IfcAnnotation(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcAnnotationTypeEnum> predefinedType_8, uint contentHash) 
        : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, contentHash)
        {
            PredefinedType = predefinedType_8;
        }

        /// <summary>
        /// Unlike a content-keyed factory, this does no lookup by content; uniqueness is enforced
        /// only on the global id.
        /// </summary>
        public static IfcAnnotation Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcAnnotationTypeEnum> predefinedType_8)
        {
            // Throws instead of returning the existing object when the global id is already in
            // use.
            if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcAnnotation.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // The public constructor registers the object, so no separate AddToDatabase call
            // follows.
            return new IfcAnnotation(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8);
        }

        /// <summary>
        /// Position 0 is never read here; the already-parsed global id arrives as globalId_1.
        /// Positions 1 to 7 fill owner history through predefined type. A failure logs an error,
        /// clears the flag and substitutes a Null entry, and the object is still created.
        /// </summary>
        public static (bool, IfcBase) TryAnnotationFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool t = true;
            string str;
            // Missing positions are read as "$"; with Count 5, positions 5 to 7 are all "$".
            str = (1 < data.Count ? data[1] : "$");
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (2 < data.Count ? data[2] : "$");
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(str, out name_3))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (3 < data.Count ? data[3] : "$");
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(str, out description_4))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (4 < data.Count ? data[4] : "$");
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(str, out objectType_5))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (5 < data.Count ? data[5] : "$");
            Entry<IfcId> objectPlacement_6;
            if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (6 < data.Count ? data[6] : "$");
            Entry<IfcId> representation_7;
            if (!ImportIO.TryFromIfcString(str, out representation_7))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            str = (7 < data.Count ? data[7] : "$");
            Entry<IfcAnnotationTypeEnum> predefinedType_8;
            if (!ImportIO.TryFromIfcString(str, out predefinedType_8))
            {
                t = false; Messages.Handle(Messages.Type.Error, "IfcAnnotation " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcAnnotationTypeEnum> from " + str);
                // Enum fallback is DataEntry.Null with the enum's NULL member.
                predefinedType_8 = new Entry<IfcAnnotationTypeEnum>(DataEntry.Null, IfcAnnotationTypeEnum.NULL);
            }
            // The flag is false if any of the seven attributes failed to parse.
            return (t, new IfcAnnotation(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, predefinedType_8));
        }

        /// <summary>
        /// Name, Description and ObjectType are written through the database with
        /// SelectToIfcString; the other references use plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + "= IFCANNOTATION(" +
                GlobalId.ToIfcString() + "," +
                OwnerHistory.ToIfcString() + "," +
                Name.SelectToIfcString(Database) + "," +
                Description.SelectToIfcString(Database) + "," +
                ObjectType.SelectToIfcString(Database) + "," +
                ObjectPlacement.ToIfcString() + "," +
                Representation.ToIfcString() + "," +
                PredefinedType.ToIfcString() + ");";
        }

        // Visit all IfcIds referenced by this function
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType is an enum, so no ids are added beyond the base's.
            return base.ReferencedIfcIds();
        }

        // Copy this object to its matching object in another database (just make a new one on the other database).
        // (Create the structure of the other database to match this one, but unpopulated).
        // Called prior to Populate() when an object that is not the root is to be copied.
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every reference and this object's id go through the map; GlobalId and PredefinedType
            // are copied unchanged, so the copy keeps the same global id in the other database.
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> TI_ownerHistory_2_1_0 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> TI_name_3_1_0 = Name.IfcIdCopy(map);
            Entry<IfcId> TI_description_4_1_0 = Description.IfcIdCopy(map);
            Entry<IfcId> TI_objectType_5_1_0 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> TI_objectPlacement_6_1_0 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> TI_representation_7_1_0 = Representation.IfcIdCopy(map);
            new IfcAnnotation(other, id, GlobalId, TI_ownerHistory_2_1_0, TI_name_3_1_0, TI_description_4_1_0, TI_objectType_5_1_0, TI_objectPlacement_6_1_0, TI_representation_7_1_0, PredefinedType);
        }

        /// <summary>
        /// Adds the two attributes that SameContent leaves out, then falls through to the content
        /// comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) { return false; }
            IfcAnnotation x = item as IfcAnnotation; if (x == null) { return false; }
            if (GlobalId != x.GlobalId) { return false; }
            if (OwnerHistory != x.OwnerHistory) { return false; }
            return SameContent(x);
        }

        // Check whether all the data in this is in the item, except IfcIds, globalid, and ownerhistory.
        public override bool SameContent(IIfcBase item)
        {
            if (item == null) { return false; }
            IfcAnnotation x = item as IfcAnnotation;
            if (x == null) { return false; }
            // References are compared as id entries, not by the objects they point to.
            if (Name != x.Name) { return false; }
            if (Description != x.Description) { return false; }
            if (ObjectType != x.ObjectType) { return false; }
            if (ObjectPlacement != x.ObjectPlacement) { return false; }
            if (Representation != x.Representation) { return false; }
            if (PredefinedType != x.PredefinedType) { return false; }
            return true;
        }

        // Note that the hash is supposed to be inverted at the end.
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcAnnotationTypeEnum> predefinedType_8)
        {
            // CRC over the same six attributes the public constructor passes in, in the same
            // order.
            Crc32 hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(objectType_5);
            hash.Add(objectPlacement_6);
            hash.Add(representation_7);
            hash.Add((byte)predefinedType_8.Data);
            if (predefinedType_8.Data == DataEntry.Value) { hash.Add((byte)predefinedType_8.Value); }
            return hash.Inverse;
        }

        // The IfcIds of the objects that are "Add onned" to this object. See DeepHash.
        public override IEnumerable<IfcId> AddOnTo()
        {
            // No object is an add-on of this one.
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// The five references are hashed by the content they point to through the database, then
        /// the enum, then this object's recorded add-on set. GlobalId and OwnerHistory stay out, as
        /// in the content hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(Database, Name, addOns);
            hash.AddDeepHash(Database, Description, addOns);
            hash.AddDeepHash(Database, ObjectType, addOns);
            hash.AddDeepHash(Database, ObjectPlacement, addOns);
            hash.AddDeepHash(Database, Representation, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { hash.Add((byte)PredefinedType.Value); }
            List<IfcId> list;
            // A null dictionary or an absent key yields a null add-on list.
            var thisAddons = addOns != null && addOns.TryGetValue(IfcId, out list) ? list : null;
            hash.Add(Database.DeepHashExpressSet(thisAddons, addOns, true));
            return hash.Inverse;
        }
        /// <summary>
        /// Same attribute order as DeepHash; references are compared across the two databases, and
        /// the add-on sets, looked up by each side's own id, come last.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) { return false; }
            IfcAnnotation x = item as IfcAnnotation;
            if (x == null) { return false; }
            if (!Database.DeepEquals(Name, thisAddOns, x.Database, x.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, x.Database, x.Description, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectType, thisAddOns, x.Database, x.ObjectType, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, x.Database, x.ObjectPlacement, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Representation, thisAddOns, x.Database, x.Representation, itemAddOns)) { return false; }
            if (PredefinedType != x.PredefinedType) { return false; }
            List<IfcId> xlist, ylist;
            var thisAddons = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out xlist) ? xlist : null;
            var itemAddons = itemAddOns != null && itemAddOns.TryGetValue(x.IfcId, out ylist) ? ylist : null;
            return Database.DeepEqualsExpressSet(thisAddons, thisAddOns, x.Database, itemAddons, itemAddOns, true);
        }
        /// <summary>
        /// Deferred query: each enumeration scans every IfcRelContainedInSpatialStructure in the
        /// database and keeps those whose RelatedElements has a value, is non-null and contains
        /// this object's id. The result is empty when no relation lists it.
        /// </summary>
        public IEnumerable<IfcRelContainedInSpatialStructure> ContainedInStructure => Database.GetAllEntitiesOfType(IfcClassId.IfcRelContainedInSpatialStructure).Select(x => (IfcRelContainedInSpatialStructure)x).Where(x => x.RelatedElements.Data == DataEntry.Value && x.RelatedElements.Value != null && x.RelatedElements.Value.Contains(IfcId));
    }
}
