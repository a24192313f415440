/*
 * Defines the civil-element-type entity of the model database: a type object that holds a guid, an
 * owner-history reference, scalar entries and two id collections, all handed to the IfcElementType
 * base. Objects are created by the public constructor, which Spawn, the string importer and
 * AddCopyTo all use, and each path registers the object in its database. Of the two collections,
 * HasPropertySets is handled with the ExpressSet variants in hashing, content comparison and deep
 * comparison, while RepresentationMaps uses the plain variants. The seven entries from Name to
 * ElementType form the content, and GlobalId and OwnerHistory count only in SameData and export.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the `is IfcCivilElementType` tests below match exactly this class.
    /// </summary>
    public sealed class IfcCivilElementType : IfcElementType
    {
        public override IfcClassId ClassId() { return IfcClassId.IfcCivilElementType; }
        #region constructing and initializing

        /// <summary>
        /// Every construction path goes through this constructor. It computes the content hash from
        /// the seven content entries, including both collections, before chaining, then adds the
        /// object to database.
        /// </summary>
        public IfcCivilElementType(
                IfcDatabase database
                , IfcId id
                , QGuid globalId_1
                , Entry<IfcId> ownerHistory_2
                , Entry<IfcId> name_3
                , Entry<IfcId> description_4
                , Entry<IfcId> applicableOccurrence_5
                , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
                , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
                , Entry<IfcId> tag_8
                , Entry<IfcId> elementType_9
            )
            : this(database, id
                , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9
                , ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9)
            )
        {
            // Runs after both chained constructors have stored the attributes, so the database
            // receives a complete object.
            AddToDatabase();
        }

        /// <summary>
        /// Private so that a content hash can only come from ComputeContentHash over the same
        /// entries.
        /// </summary>
        private IfcCivilElementType(
                IfcDatabase database
                , IfcId id
                , QGuid globalId_1
                , Entry<IfcId> ownerHistory_2
                , Entry<IfcId> name_3
                , Entry<IfcId> description_4
                , Entry<IfcId> applicableOccurrence_5
                , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
                , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
                , Entry<IfcId> tag_8
                , Entry<IfcId> elementType_9
            , uint contentHash
            )
            : base(database, id
          , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9
                , contentHash
            )

        { }

        /// <summary>
        /// Assigns the id one above the current maximum: if MaxIfcId() returns 99, the type gets id
        /// 100. It throws before creating anything if the guid is already in db.
        /// </summary>
        public static IfcCivilElementType Spawn(
                IfcDatabase db
                , QGuid globalId_1
                , Entry<IfcId> ownerHistory_2
                , Entry<IfcId> name_3
                , Entry<IfcId> description_4
                , Entry<IfcId> applicableOccurrence_5
                , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
                , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
                , Entry<IfcId> tag_8
                , Entry<IfcId> elementType_9
            )
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCivilElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcCivilElementType(db
                    , new IfcId(db.MaxIfcId() + 1)
                    , globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9
                );
        }

        /// <summary>
        /// Parses indices 1 to 8 of one file record; the guid arrives separately as globalId_1 and
        /// index 0 is not read. A failed attribute is logged, replaced by a null fallback and
        /// clears succeeded, yet the object is still built and added to database, so callers must
        /// check succeeded.
        /// </summary>
        public static (bool succeeded, IfcBase result) TryCivilElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var succeeded = true;
            string str;
            Entry<IfcId> ownerHistory_2;
            // An index past the end of data reads as "$". For example, with data.Count 6, indices
            // 6, 7 and 8 (RepresentationMaps, Tag and ElementType) take that fallback.
            str = 1<data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(str, out ownerHistory_2))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElementType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> name_3;
            str = 2<data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(str, out name_3))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElementType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> description_4;
            str = 3<data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(str, out description_4))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElementType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> applicableOccurrence_5;
            str = 4<data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(str, out applicableOccurrence_5))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElementType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            // The two collection attributes use a separate parse overload and a different fallback
            // from the single-id entries.
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            str = 5<data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(str, out hasPropertySets_6))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElementType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+str);
                // A failed collection falls back to DataEntry.Null with an empty id collection
                // rather than a null reference, so later code that walks the list sees zero items.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            str = 6<data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(str, out representationMaps_7))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElementType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+str);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            Entry<IfcId> tag_8;
            str = 7<data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(str, out tag_8))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElementType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            Entry<IfcId> elementType_9;
            str = 8<data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(str, out elementType_9))
            {
                succeeded = false;
                Messages.Handle(Messages.Type.Error, $"IfcCivilElementType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from "+str);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            // Built and registered in database regardless of succeeded.
            return (succeeded, new IfcCivilElementType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9));
        }

        #endregion
        #region export-import

        /// <summary>
        /// Writes attributes in the same order the importer reads them by index, nine in all after
        /// the id. The two collections use plain ToIfcString, as do GlobalId and OwnerHistory,
        /// while the select-typed entries are written against Database.
        /// </summary>
        public override string ToString()
        {
            return
                $"{ImportIO.ToIfcString(IfcId)}= IFCCIVILELEMENTTYPE("
                + $@"{GlobalId.ToIfcString()},"
                + $"{OwnerHistory.ToIfcString()},"
                + $"{Name.SelectToIfcString(Database)},"
                + $"{Description.SelectToIfcString(Database)},"
                + $"{ApplicableOccurrence.SelectToIfcString(Database)},"
                + $"{HasPropertySets.ToIfcString()},"
                + $"{RepresentationMaps.ToIfcString()},"
                + $"{Tag.SelectToIfcString(Database)},"
                + $"{ElementType.SelectToIfcString(Database)}"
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
        /// Recreates this type in other with its own id and all referenced ids, including both
        /// collections, remapped through map, and keeps GlobalId unchanged. The copy registers
        /// itself in other through the constructor, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_9 = ElementType.IfcIdCopy(map);
            new IfcCivilElementType(other
                , id
                , GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9
            );
        }

        #endregion
        #region comparing

        /// <summary>
        /// Full equality adds guid and owner history to the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcCivilElementType wItem)
            {
                if (GlobalId != wItem.GlobalId) return false;
                if (OwnerHistory != wItem.OwnerHistory) return false;
                return SameContent(wItem);
            }
            return false;
        }
        /// <summary>
        /// Covers the same seven entries as ComputeContentHash, and the collection comparisons must
        /// match the hashing choices. HasPropertySets uses ContentEqualsExpressSet, paired with
        /// AddExpressSet, while RepresentationMaps uses ContentEquals, paired with plain Add.
        /// Changing one side of a pair without the other breaks the link between equal content and
        /// equal hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcCivilElementType wItem)
            {
                if (Name != wItem.Name) return false;
                if (Description != wItem.Description) return false;
                if (ApplicableOccurrence != wItem.ApplicableOccurrence) return false;
                if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, wItem.HasPropertySets)) return false;
                if (!ImportExtensions.ContentEquals(RepresentationMaps, wItem.RepresentationMaps)) return false;
                if (Tag != wItem.Tag) return false;
                if (ElementType != wItem.ElementType) return false;
                return true;
            }
            return false;
        }
        /// <summary>
        /// The CRC-32 covers the content entries in declaration order; GlobalId and OwnerHistory
        /// are excluded, so two types that differ only there share a content hash.
        /// </summary>
        static uint ComputeContentHash(
                Entry<IfcId> name_3
                , Entry<IfcId> description_4
                , Entry<IfcId> applicableOccurrence_5
                , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
                , Entry<ReadOnlyCollection<IfcId>> representationMaps_7
                , Entry<IfcId> tag_8
                , Entry<IfcId> elementType_9
            )
        {
            var c = new Crc32();
            c.Add(name_3);
            c.Add(description_4);
            c.Add(applicableOccurrence_5);
            // HasPropertySets goes through AddExpressSet, matching ContentEqualsExpressSet in
            // SameContent.
            c.AddExpressSet(hasPropertySets_6);
            c.Add(representationMaps_7);
            c.Add(tag_8);
            c.Add(elementType_9);
            return c.Inverse;
        }

        #endregion
        #region deep

        /// <summary>
        /// Empty, because this type never registers as an add-on to another object.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }


        /// <summary>
        /// Mirrors ComputeContentHash but goes through AddDeepHash with Database and addOns for
        /// each entry. HasPropertySets again takes the ExpressSet variant. The add-ons stored under
        /// this IfcId are folded in last.
        /// </summary>
        public override uint DeepHash(
                Dictionary<IfcId, List<IfcId>> addOns
                , bool callAsAddOn
            )
        {
            var c = new Crc32();
            c.AddDeepHash(Database, Name, addOns);
            c.AddDeepHash(Database, Description, addOns);
            c.AddDeepHash(Database, ApplicableOccurrence, addOns);
            c.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            c.AddDeepHash(Database, RepresentationMaps, addOns);
            c.AddDeepHash(Database, Tag, addOns);
            c.AddDeepHash(Database, ElementType, addOns);
            // Null when addOns is null or has no entry for this IfcId; DeepHashExpressSet receives
            // that null.
            var addOns_ = addOns?.TryGetValue(IfcId, out List<IfcId> x) == true ? x : null;
            c.Add(Database.DeepHashExpressSet(addOns_, addOns, callAsAddOn: true));
            return c.Inverse;
        }

        /// <summary>
        /// Checks the seven entries pairwise across the two databases, each side with its own
        /// add-on map, in the same order and with the same set-versus-list choices as DeepHash. It
        /// returns false at the first mismatch or when item is another class.
        /// </summary>
        public override bool DeepEquals(
                Dictionary<IfcId, List<IfcId>> thisAddOns
                , IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns
                , bool callAsAddOn
            )
        {
            if (!(item is IfcCivilElementType wItem)) return false;
            if (!Database.DeepEquals(Name, thisAddOns, wItem.Database, wItem.Name, itemAddOns)) return false;
            if (!Database.DeepEquals(Description, thisAddOns, wItem.Database, wItem.Description, itemAddOns)) return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, wItem.Database, wItem.ApplicableOccurrence, itemAddOns)) return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, wItem.Database, wItem.HasPropertySets, itemAddOns)) return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, wItem.Database, wItem.RepresentationMaps, itemAddOns)) return false;
            if (!Database.DeepEquals(Tag, thisAddOns, wItem.Database, wItem.Tag, itemAddOns)) return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, wItem.Database, wItem.ElementType, itemAddOns)) return false;
            
            // Each side's add-on list is looked up under its own IfcId, because the two objects
            // may live in different databases with different ids. A missing key or a null map
            // gives null.
            var thisAddOns_ = thisAddOns?.TryGetValue(IfcId, out List<IfcId> x) == true ? x : null;
            var itemAddOns_ = itemAddOns?.TryGetValue(wItem.IfcId, out List<IfcId> y) == true ? y : null;
            if (!Database.DeepEqualsExpressSet(thisAddOns_, thisAddOns, wItem.Database, itemAddOns_, itemAddOns, true)) return false;

            return true;
        }

        #endregion
    }
}
