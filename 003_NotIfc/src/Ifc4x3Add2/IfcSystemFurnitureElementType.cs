/*
 * Holds one system furniture element type record in an IfcDatabase: the inherited furnishing type
 * fields plus a PredefinedType enum entry. Records are created three ways: Spawn makes a new one
 * with a fresh id and an unused guid, TrySystemFurnitureElementTypeFromIfcString builds one from
 * positional text fields, and AddCopyTo rebuilds one in another database. All three go through the
 * public constructor, which computes a content hash and registers the object. ToString writes the
 * record back as one text entity line. ComputeContentHash, SameContent, DeepHash and DeepEquals
 * walk Name through PredefinedType in the same order, so a change to one must be mirrored in the
 * others.
 */
namespace NotIfc.Ifc4x3Add2
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;


    using Obtevia;

    /// <summary>
    /// Sealed, so the ClassId, hashing and comparison overrides here are final for this entity.
    /// </summary>
    public sealed class IfcSystemFurnitureElementType : IfcFurnishingElementType
    {
        /// <summary>
        /// Tagged value: Data says whether an enum value is present. ComputeContentHash and
        /// DeepHash read Value only when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcSystemFurnitureElementTypeEnum> PredefinedType;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcSystemFurnitureElementType;
        }
        /// <summary>
        /// Public construction path. It hashes the content fields before the object exists, passes
        /// the hash to the private constructor, then registers the finished object. GlobalId and
        /// OwnerHistory are left out of the hash, so two records that differ only in those share a
        /// content hash.
        /// </summary>
        public IfcSystemFurnitureElementType
        (
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_10
        )  : this
        (
            database,
            id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            applicableOccurrence_5,
            hasPropertySets_6,
            representationMaps_7,
            tag_8,
            elementType_9,
            predefinedType_10,
            ComputeContentHash
            (
                name_3,
                description_4,
                applicableOccurrence_5,
                hasPropertySets_6,
                representationMaps_7,
                tag_8,
                elementType_9,
                predefinedType_10
            )
        )
        {
            // Registration runs in the body, after both chained constructors have assigned every
            // field, PredefinedType included.
            AddToDatabase();
        }

        /// <summary>
        /// Assigns fields without registering. The public constructor supplies the precomputed hash
        /// here and registers afterwards.
        /// </summary>
        private IfcSystemFurnitureElementType
        (
            IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_10,
            uint contentHash
        ) : base
        (
            database,
            id,
            globalId_1,
            ownerHistory_2,
            name_3,
            description_4,
            applicableOccurrence_5,
            hasPropertySets_6,
            representationMaps_7,
            tag_8,
            elementType_9,
            contentHash
        )
        {
            // The only field this type adds; all other fields are held by the base type.
            this.PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates and registers a new record with the next id after the current maximum; for
        /// example, if MaxIfcId() returns 41, the new record gets id 42.
        /// </summary>
        public static IfcSystemFurnitureElementType Spawn
        (
            IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_10
        )
        {
            // A guid that already maps to an id in this database raises an exception rather than
            // creating a second record with the same guid.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcSystemFurnitureElementType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            else
                return new IfcSystemFurnitureElementType
                (
                    db,
                    new IfcId(db.MaxIfcId() + 1),
                    globalId_1,
                    ownerHistory_2,
                    name_3,
                    description_4,
                    applicableOccurrence_5,
                    hasPropertySets_6,
                    representationMaps_7,
                    tag_8,
                    elementType_9,
                    predefinedType_10
                );
        }
        /// <summary>
        /// Builds a record from the positional text fields of one entity. data[0] is not read here,
        /// because the guid arrives already parsed as globalId_1, so data[1] through data[9] map to
        /// fields 2 through 10. Each field that fails to parse is logged as an error, replaced by a
        /// null entry, and clears the returned flag. The object is still constructed and
        /// registered, so the caller gets (false, object) rather than no object.
        /// </summary>
        public static (bool, IfcBase) TrySystemFurnitureElementTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            var res = true;
            // Positions past the end of data read as "$". For example, with data.Count == 4,
            // indexes 4 to 9 all take "$" and go through the same parser as present fields.
            var obj02 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(obj02, out Entry<IfcId> parObj02))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + obj02);
                // The fallback is a null entry carrying IfcId.Null, so the constructor call below
                // still gets a value for this field.
                parObj02 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var obj03 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(obj03, out Entry<IfcId> parObj03))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + obj03);
                parObj03 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var obj04 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(obj04, out Entry<IfcId> parObj04))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + obj04);
                parObj04 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var obj05 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(obj05, out Entry<IfcId> parObj05))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + obj05);
                parObj05 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var obj06 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(obj06, out Entry<ReadOnlyCollection<IfcId>> parObj06))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + obj06);
                // Collection fields fall back to ImportIO.EmptyIfcIdCollection, not a null
                // collection.
                parObj06 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            var obj07 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(obj07, out Entry<ReadOnlyCollection<IfcId>> parObj07))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + obj07);
                parObj07 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            var obj08 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(obj08, out Entry<IfcId> parObj08))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + obj08);
                parObj08 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var obj09 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(obj09, out Entry<IfcId> parObj09))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + obj09);
                parObj09 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            var obj10 = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(obj10, out Entry<IfcSystemFurnitureElementTypeEnum> parObj10))
            {
                res = false;
                Messages.Handle(Messages.Type.Error, "IfcSystemFurnitureElementType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSystemFurnitureElementTypeEnum> from " + obj10);
                // The enum fallback pairs DataEntry.Null with the NULL member.
                parObj10 = new Entry<IfcSystemFurnitureElementTypeEnum>(DataEntry.Null, IfcSystemFurnitureElementTypeEnum.NULL);
            }

            // Always returns an object; res only reports whether all nine parsed fields succeeded.
            return (res, new IfcSystemFurnitureElementType
            (
                database,
                id,
                globalId_1,
                parObj02,
                parObj03,
                parObj04,
                parObj05,
                parObj06,
                parObj07,
                parObj08,
                parObj09,
                parObj10
            ));
        }

        /// <summary>
        /// Writes one entity line: the id, then "= IFCSYSTEMFURNITUREELEMENTTYPE(", then all ten
        /// fields in constructor order separated by commas, then ");". Name, Description,
        /// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString, which is given
        /// the database.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCSYSTEMFURNITUREELEMENTTYPE(" + global::ImportIO.ToIfcString(this.GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// PredefinedType is an enum and holds no ids, so the referenced ids are exactly those the
        /// base type reports.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this record in another database. Every id-valued field, this object's own id
        /// included, is translated through map, while GlobalId and PredefinedType carry over
        /// unchanged. The public constructor registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copyIfcId = this.IfcId.IfcIdCopy(map);
            var copyOwnerHistory = OwnerHistory.IfcIdCopy(map);
            var copyName = Name.IfcIdCopy(map);
            var copyDescription = Description.IfcIdCopy(map);
            var copyApplicableOccurrence = ApplicableOccurrence.IfcIdCopy(map);
            var copyHasPropertySets = HasPropertySets.IfcIdCopy(map);
            var copyRepresentationMaps = RepresentationMaps.IfcIdCopy(map);
            var copyTag = Tag.IfcIdCopy(map);
            var copyElementType = ElementType.IfcIdCopy(map);
            var copy = new IfcSystemFurnitureElementType
            (
                other,
                copyIfcId,
                GlobalId,
                copyOwnerHistory,
                copyName,
                copyDescription,
                copyApplicableOccurrence,
                copyHasPropertySets,
                copyRepresentationMaps,
                copyTag,
                copyElementType,
                PredefinedType
            );
        }

        /// <summary>
        /// Full equality: the guid and owner history must match, then the content fields via
        /// SameContent. A null item or an item of another type gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null)
            {
                var other = item as IfcSystemFurnitureElementType;
                if (other != null)
                {
                    if (GlobalId != other.GlobalId)
                        return false;
                    if (OwnerHistory != other.OwnerHistory)
                        return false;
                    return SameContent(other);
                }
            }
            return false;
        }

        /// <summary>
        /// Content equality over the same fields ComputeContentHash uses, without GlobalId and
        /// OwnerHistory. Records equal here must hash alike, so keep the two in step.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null)
            {
                var other = item as IfcSystemFurnitureElementType;
                if (other != null)
                {
                    if (Name != other.Name)
                        return false;
                    if (Description != other.Description)
                        return false;
                    if (ApplicableOccurrence != other.ApplicableOccurrence)
                        return false;
                    // HasPropertySets uses the set comparison and RepresentationMaps the plain
                    // one. This mirrors AddExpressSet and Add in ComputeContentHash and the same
                    // split in DeepHash and DeepEquals.
                    if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets))
                        return false;
                    if (!RepresentationMaps.ContentEquals(other.RepresentationMaps))
                        return false;
                    if (Tag != other.Tag)
                        return false;
                    if (ElementType != other.ElementType)
                        return false;
                    if (PredefinedType != other.PredefinedType)
                        return false;
                    return true; // success
                }
            }
            return false;
        }
        /// <summary>
        /// Feeds the content fields into a CRC-32 in a fixed order and returns its Inverse.
        /// </summary>
        static private uint ComputeContentHash
        (
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcSystemFurnitureElementTypeEnum> predefinedType_10
        )
        {
            var crc = new Crc32();
            ImportIO.Add(crc, name_3);
            ImportIO.Add(crc, description_4);
            ImportIO.Add(crc, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc, hasPropertySets_6);
            ImportExtensions.Add(crc, representationMaps_7);
            ImportIO.Add(crc, tag_8);
            ImportIO.Add(crc, elementType_9);
            // The enum field hashes its Data tag byte first and its value byte only when a value
            // is present. For example, a null entry contributes one byte and a set entry two.
            crc.Add((byte)(predefinedType_10.Data));
            if (predefinedType_10.Data == DataEntry.Value)
                crc.Add((byte)(predefinedType_10.Value));
            return crc.Inverse;
        }

        /// <summary>
        /// This type attaches itself to no other record as an add-on, so the list is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Works like ComputeContentHash, but referenced fields are hashed through the objects they
        /// point to in Database rather than by raw id. Equal structures in different databases can
        /// therefore hash alike. The last step folds in a hash of the add-ons listed for this
        /// IfcId.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var sum = new Crc32();
            ImportDeepComparison.AddDeepHash(sum, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(sum, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(sum, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(sum, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(sum, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(sum, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(sum, Database, ElementType, addOns);
            sum.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                sum.Add((byte)PredefinedType.Value);
            // Looks up this record's own add-ons; a null addOns dictionary or a missing key passes
            // null.
            sum.Add(SharedDeepComparison.DeepHashExpressSet(Database,
                (addOns != null && addOns.TryGetValue(this.IfcId, out var thisAddOns)
                    ? thisAddOns
                    : null),
                addOns,
                true));
            return sum.Inverse;
        }

        /// <summary>
        /// Structural equality with item, which may live in another database. Fields are checked in
        /// the same order as DeepHash, and each side resolves its references in its own database
        /// with its own add-on map. PredefinedType is compared directly because it holds no
        /// reference.
        /// </summary>
        public override bool DeepEquals
        (
            Dictionary<IfcId, List<IfcId>> thisAddOns,
            IIfcBase item,
            Dictionary<IfcId, List<IfcId>> itemAddOns,
            bool callAsAddOn
        )
        {
            if (item == null)
                return false;
            var other = item as IfcSystemFurnitureElementType;
            if (other == null)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
                return false;
            if (PredefinedType != other.PredefinedType)
                return false;
            // Finally, both records' own add-on lists must match, each looked up by that record's
            // id in its own dictionary.
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database,
                    (thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out var thisOtherAddOns)
                        ? thisOtherAddOns
                        : null),
                    thisAddOns,
                    other.Database,
                    (itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var itemOtherAddOns)
                        ? itemOtherAddOns
                        : null),
                    itemAddOns,
                    true
                )
            )
                return false;
            return true;
        }
    } // class
} // namespace
