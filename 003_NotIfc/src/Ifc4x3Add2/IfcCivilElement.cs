/*
 * Defines the civil-element entity of the model database: an element that holds a guid, an
 * owner-history reference and six further entries, all handed to the IfcElement base. Objects are
 * created by the public constructor, which Spawn uses for new data, the string importer uses for
 * parsed file records and AddCopyTo uses for copies into another database. Each of these paths
 * registers the new object in its database. The six entries from Name to Tag feed the content
 * hash, SameContent, the deep hash and the deep comparison, while GlobalId and OwnerHistory take
 * part only in SameData and export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the `is IfcCivilElement` tests in the comparison methods match exactly this class
    /// and no subclass.
    /// </summary>
    public sealed class IfcCivilElement : IfcElement
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcCivilElement; }
        #region constructing and initializing

        /// <summary>
        /// Every construction path goes through this constructor. It computes the content hash from
        /// the six content entries before chaining, then registers the finished object, so calling
        /// it always adds the object to database.
        /// </summary>
        public IfcCivilElement(
                IfcDatabase database
                , IfcId id
                , QGuid globalId_1
                , Entry<IfcId> ownerHistory_2
                , Entry<IfcId> name_3
                , Entry<IfcId> description_4
                , Entry<IfcId> objectType_5
                , Entry<IfcId> objectPlacement_6
                , Entry<IfcId> representation_7
                , Entry<IfcId> tag_8
            )
            : this(database, id
                , globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8
                , ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8)
            )
        {
            // Runs after both chained constructors have stored the attributes, so the database
            // receives a fully initialised object.
            AddToDatabase();
        }

        /// <summary>
        /// Private so that no caller can pass a content hash that disagrees with the entries; only
        /// the public constructor reaches it.
        /// </summary>
        private IfcCivilElement(
                IfcDatabase database
                , IfcId id
                , QGuid globalId_1
                , Entry<IfcId> ownerHistory_2
                , Entry<IfcId> name_3
                , Entry<IfcId> description_4
                , Entry<IfcId> objectType_5
                , Entry<IfcId> objectPlacement_6
                , Entry<IfcId> representation_7
                , Entry<IfcId> tag_8
            , uint contentHash
            )
            : base(database, id
          , globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8
                , contentHash
            )

        { }

        /// <summary>
        /// Creates an element with a fresh id one above the current maximum: if MaxIfcId() returns
        /// 41, the new element gets id 42. It throws when the guid is already known to db, so this
        /// path never creates a second object for the same guid.
        /// </summary>
        public static IfcCivilElement Spawn(
                IfcDatabase db
                , QGuid globalId_1
                , Entry<IfcId> ownerHistory_2
                , Entry<IfcId> name_3
                , Entry<IfcId> description_4
                , Entry<IfcId> objectType_5
                , Entry<IfcId> objectPlacement_6
                , Entry<IfcId> representation_7
                , Entry<IfcId> tag_8
            )
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCivilElement.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcCivilElement(db
                    , new IfcId(db.MaxIfcId() + 1)
                    , globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8
                );
        }

        /// <summary>
        /// Builds an element from the split attribute list of one file record. Index 0 is not read
        /// here, because the guid arrives already parsed as globalId_1. An attribute that fails to
        /// parse is logged as an error and replaced by a null entry, and succeeded is cleared, but
        /// the element is still constructed and added to database, so callers must check succeeded.
        /// </summary>
        public static (bool succeeded, IfcBase result) TryCivilElementFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var succeeded = true;
            string str;
            Entry<IfcId> ownerHistory_2;
            // An index past the end of data reads as "$", so a short list behaves as if its
            // trailing attributes were written that way; with data.Count 5, indices 5, 6 and 7 all
            // fall back to it.
            str = 1<data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                // The fallback keeps the element constructible after a parse error; it is marked
                // with DataEntry.Null and carries IfcId.Null.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> name_3;
            str = 2<data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out name_3))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> description_4;
            str = 3<data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out description_4))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> objectType_5;
            str = 4<data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out objectType_5))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> objectPlacement_6;
            str = 5<data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out objectPlacement_6))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> representation_7;
            str = 6<data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out representation_7))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                representation_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> tag_8;
            str = 7<data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out tag_8))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElement {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // This constructor call registers the object in database even when succeeded is false.
            return (succeeded, new IfcCivilElement(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8));
        }

        #endregion
        #region export-import

        /// <summary>
        /// Writes one record whose attributes follow the same order the importer reads by index,
        /// from GlobalId through Tag. Name, Description, ObjectType and Tag are written with
        /// SelectToIfcString against Database, while OwnerHistory, ObjectPlacement and
        /// Representation use plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return
                $"{ImportIO.ToIfcString(IfcId)}= IFCCIVILELEMENT("
                + $@"{GlobalId.ToIfcString()},"
                + $"{OwnerHistory.ToIfcString()},"
                + $"{Name.SelectToIfcString(Database)},"
                + $"{Description.SelectToIfcString(Database)},"
                + $"{ObjectType.SelectToIfcString(Database)},"
                + $"{ObjectPlacement.ToIfcString()},"
                + $"{Representation.ToIfcString()},"
                + $"{Tag.SelectToIfcString(Database)}"
                + ");";
        }
        #endregion
        #region navigating
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        #endregion
        #region copying

        /// <summary>
        /// Recreates this element in other, passing its own id and every referenced id through map;
        /// GlobalId is carried over unchanged. The copy is not returned, because the public
        /// constructor already registers it in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> objectType_5 = ObjectType.IfcIdCopy(map);
            Entry<IfcId> objectPlacement_6 = ObjectPlacement.IfcIdCopy(map);
            Entry<IfcId> representation_7 = Representation.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            new IfcCivilElement(other
                , id
                , GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8
            );
        }

        #endregion
        #region comparing

        /// <summary>
        /// Full equality requires a matching guid and owner history, then the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcCivilElement wItem)
            {
                if (GlobalId != wItem.GlobalId) return false;
                if (OwnerHistory != wItem.OwnerHistory) return false;
                return SameContent(wItem);
            }
            return false;
        }
        /// <summary>
        /// Compares exactly the six entries that ComputeContentHash covers. Keep the two lists in
        /// step, or objects that compare equal here could carry different content hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcCivilElement wItem)
            {
                if (Name != wItem.Name) return false;
                if (Description != wItem.Description) return false;
                if (ObjectType != wItem.ObjectType) return false;
                if (ObjectPlacement != wItem.ObjectPlacement) return false;
                if (Representation != wItem.Representation) return false;
                if (Tag != wItem.Tag) return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Folds the six content entries into a CRC-32 accumulator in a fixed order, so reordering
        /// the Add calls changes every stored hash. The accumulator's Inverse is the result.
        /// </summary>
        static uint ComputeContentHash(
                Entry<IfcId> name_3
                , Entry<IfcId> description_4
                , Entry<IfcId> objectType_5
                , Entry<IfcId> objectPlacement_6
                , Entry<IfcId> representation_7
                , Entry<IfcId> tag_8
            )
        {
            var c = new Crc32();
            c.Add(name_3);
            c.Add(description_4);
            c.Add(objectType_5);
            c.Add(objectPlacement_6);
            c.Add(representation_7);
            c.Add(tag_8);
            return c.Inverse;
        }

        #endregion
        #region deep

        /// <summary>
        /// Empty, because a civil element never attaches itself as an add-on to another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }


        /// <summary>
        /// Unlike ComputeContentHash, this passes each entry through AddDeepHash together with
        /// Database and addOns. The add-ons recorded for this IfcId are then hashed with
        /// DeepHashExpressSet and folded in last.
        /// </summary>
        public override uint DeepHash(
                Dictionary<IfcId, List<IfcId>> addOns
                , bool callAsAddOn
            )
        {
            var c = new Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ObjectType, addOns);
            c.AddDeepHash(Database, ObjectPlacement, addOns);
            c.AddDeepHash(Database, Representation, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            // The null-conditional yields null when addOns is null, so comparing with true covers
            // both a null dictionary and a missing key; in either case null is passed on.
            var addOns_ = addOns?.TryGetValue(IfcId, out List<IfcId> x) == true ? x : null;
            c.Add(Database.DeepHashExpressSet(addOns_, addOns, callAsAddOn: true));
            return c.Inverse;
        }

        /// <summary>
        /// Compares the six entries pairwise, each side resolved in its own database with its own
        /// add-on map, and returns false at the first mismatch. A non-civil-element item fails at
        /// once.
        /// </summary>
        public override bool DeepEquals(
                Dictionary<IfcId, List<IfcId>> thisAddOns
                , IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns
                , bool callAsAddOn
            )
        {
            if (!(item is IfcCivilElement wItem)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, wItem.Database, wItem.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, wItem.Database, wItem.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectType, thisAddOns, wItem.Database, wItem.ObjectType, itemAddOns)) return false;
            if (!Database.DeepEquals(ObjectPlacement, thisAddOns, wItem.Database, wItem.ObjectPlacement, itemAddOns)) return false;
            if (!Database.DeepEquals(Representation, thisAddOns, wItem.Database, wItem.Representation, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, wItem.Database, wItem.Tag, itemAddOns)) return false;
            
            // Each side looks up add-ons under its own IfcId; a null map or a missing key gives
            // null. The two lists are then compared with DeepEqualsExpressSet.
            var thisAddOns_ = thisAddOns?.TryGetValue(IfcId, out List<IfcId> x) == true ? x : null;
            var itemAddOns_ = itemAddOns?.TryGetValue(wItem.IfcId, out List<IfcId> y) == true ? y : null;
            if (!Database.DeepEqualsExpressSet(thisAddOns_, thisAddOns, wItem.Database, itemAddOns_, itemAddOns, true)) return false;

            return true;
        }

        #endregion
    }
}
