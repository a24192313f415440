/*
 * Holds one duct segment type record and gives it the same creation, reading, writing, copying and
 * comparison routines as the occurrence class. It has ten attributes after GlobalId.
 * HasPropertySets and RepresentationMaps are lists of ids, and they are treated differently.
 * HasPropertySets always goes through the ExpressSet variants (ContentEqualsExpressSet,
 * AddExpressSet, AddDeepHashExpressSet, DeepEqualsExpressSet). RepresentationMaps always uses the
 * plain ContentEquals, Add, AddDeepHash and DeepEquals. Each list must keep its pairing across
 * SameContent, ComputeContentHash, DeepHash and DeepEquals, or objects that compare equal could
 * hash differently.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Obtevia;
    using QGuid = Obtevia.QGuid;

    public sealed class IfcDuctSegmentType : IfcFlowSegmentType
    {
        /// <summary>
        /// The only field added to the base. It feeds the content hash, both comparisons, the deep
        /// routines and the last output position.
        /// </summary>
        public readonly Entry<IfcDuctSegmentTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcDuctSegmentType; }

        /// <summary>
        /// The hash is computed from eight fields before delegating. AddToDatabase runs only after
        /// PredefinedType is set, and no GlobalId duplicate check happens on this path.
        /// </summary>
        public IfcDuctSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) { AddToDatabase(); }
        /// <summary>
        /// Receives the precomputed hash. The base stores the other ten fields, including both
        /// collections, and this constructor does not register the object.
        /// </summary>
        private IfcDuctSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }


        public static IfcDuctSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10)
        {
            // Spawn throws rather than reuse a GlobalId the database already maps to an id.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcDuctSegmentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is MaxIfcId plus one. For example, with a current maximum of 7 the type
            // gets id 8.
            return new IfcDuctSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads indices 1 to 9 of data; index 0 is skipped because GlobalId is passed in already
        /// parsed. An index past the end is read as "$". Each failure logs an error, substitutes a
        /// Null entry, clears success and moves on to the next field.
        /// </summary>
        public static (bool,IfcBase) TryDuctSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string raw;
            bool success = true;
            raw = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 5 < data.Count ? data[5] : "$";
            // The two collection fields parse as Entry<ReadOnlyCollection<IfcId>>. On failure they
            // fall back to a Null entry wrapping ImportIO.EmptyIfcIdCollection rather than a null
            // reference.
            if (!ImportIO.TryFromIfcString(raw, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + raw);
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            raw = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + raw);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            raw = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            raw = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + raw);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // PredefinedType sits at index 9 here, one later than in the occurrence class, because
            // this record also carries ElementType at index 8.
            raw = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(raw, out Entry<IfcDuctSegmentTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcDuctSegmentType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcDuctSegmentTypeEnum> from " + raw);
                predefinedType_10 = new Entry<IfcDuctSegmentTypeEnum>(DataEntry.Null, IfcDuctSegmentTypeEnum.NULL);
            }
            // Built through the public constructor, so the type is registered in the database even
            // when some fields failed to parse.
            return (success,new IfcDuctSegmentType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Output order matches the parse indices, with GlobalId first. Name, Description,
        /// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString; OwnerHistory and
        /// both collections use ToIfcString.
        /// </summary>
        public override string ToString() { return ImportIO.ToIfcString(this.IfcId) + "= IFCDUCTSEGMENTTYPE(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(this.OwnerHistory) + "," + ImportIO.SelectToIfcString(this.Name,this.Database) + "," + ImportIO.SelectToIfcString(this.Description,this.Database) + "," + ImportIO.SelectToIfcString(this.ApplicableOccurrence,this.Database) + "," + ImportIO.ToIfcString(this.HasPropertySets) + "," + ImportIO.ToIfcString(this.RepresentationMaps) + "," + ImportIO.SelectToIfcString(this.Tag,this.Database) + "," + ImportIO.SelectToIfcString(this.ElementType,this.Database) + "," + ImportIO.ToIfcString(this.PredefinedType) + ");"; }

        /// <summary>
        /// PredefinedType holds no id, so references come only from the base fields.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Every id field and both id collections are remapped through map, while GlobalId and
        /// PredefinedType are copied unchanged. The public constructor then registers the copy in
        /// other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_1 = this.OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_2 = this.Name.IfcIdCopy(map);
            Entry<IfcId> description_3 = this.Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_4 = this.ApplicableOccurrence.IfcIdCopy(map);
            // Each collection is remapped whole through its own IfcIdCopy, not id by id in this
            // method.
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_5 = this.HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_6 = this.RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_7 = this.Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_8 = this.ElementType.IfcIdCopy(map);
            new IfcDuctSegmentType(other, id, this.GlobalId, ownerHistory_1, name_2, description_3, applicableOccurrence_4, hasPropertySets_5, representationMaps_6, tag_7, elementType_8, this.PredefinedType);
        }

        /// <summary>
        /// A SameData match also needs equal GlobalId and OwnerHistory before the content fields
        /// are checked.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (null != item)
            {
                IfcDuctSegmentType xother = item as IfcDuctSegmentType;
                if (null != xother && GlobalId == xother.GlobalId && OwnerHistory == xother.OwnerHistory)
                    return SameContent(xother);
            }

            return false;
        }

        public override bool SameContent(IIfcBase item)
        {
            if (null != item)
            {
                IfcDuctSegmentType xother = item as IfcDuctSegmentType;
                // HasPropertySets uses ContentEqualsExpressSet while RepresentationMaps uses
                // ContentEquals. This mirrors the AddExpressSet and Add split in
                // ComputeContentHash, so content that compares equal also hashes alike.
                if (null != xother && this.Name == xother.Name && this.Description == xother.Description && this.ApplicableOccurrence == xother.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(xother.HasPropertySets) && this.RepresentationMaps.ContentEquals(xother.RepresentationMaps) && this.Tag == xother.Tag && this.ElementType == xother.ElementType && this.PredefinedType == xother.PredefinedType)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The content hash covers the eight fields SameContent compares, and the order of the Add
        /// calls is part of the hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcDuctSegmentTypeEnum> predefinedType_10)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            // The set variant is used here for HasPropertySets, matching ContentEqualsExpressSet
            // in SameContent.
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The Data state byte is always added, and the enum byte only when the state is Value.
            // A Null PredefinedType therefore hashes the same whatever enum it holds.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)predefinedType_10.Value);
            return crc.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Fields are hashed in the same order as ComputeContentHash, but referenced ids are
        /// resolved through Database and the add-on map instead of being hashed as raw ids. The
        /// hash of this entity's own add-on list is appended last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            // HasPropertySets keeps its set handling here as well, matching DeepEqualsExpressSet
            // in DeepEquals.
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            // When addOns is null or lacks this id, a null list is hashed.
            List<IfcId> myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> addOnsValue) ? addOnsValue : null;
            crc.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Follows DeepHash's field order and returns false at the first difference. The final step
        /// compares the two add-on lists, each fetched from its own side's dictionary, since the
        /// two types can live in different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
                return false;
            IfcDuctSegmentType xother = item as IfcDuctSegmentType;
            if (xother is null)
                return false;
            if (!Database.DeepEquals(Name, thisAddOns, xother.Database, xother.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, xother.Database, xother.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, xother.Database, xother.ApplicableOccurrence, itemAddOns))
                return false;
            // The set comparison here pairs with AddDeepHashExpressSet in DeepHash.
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, xother.Database, xother.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, xother.Database, xother.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, xother.Database, xother.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, xother.Database, xother.ElementType, itemAddOns))
                return false;
            // PredefinedType holds no id and is compared by value.
            if (PredefinedType != xother.PredefinedType)
                return false;
            List<IfcId> myAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> addOnsValue) ? addOnsValue : null;
            List<IfcId> itAddOns = itemAddOns != null && itemAddOns.TryGetValue(xother.IfcId, out List<IfcId> itemAddOnsValue) ? itemAddOnsValue : null;
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, xother.Database, itAddOns, itemAddOns, true);
        }

    }
}
