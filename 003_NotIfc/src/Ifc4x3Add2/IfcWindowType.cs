/*
 * Represents a window type entity in an in-memory IFC database, with the four window-specific
 * attributes on top of those the base class holds. An instance comes from one of three places:
 * parsing STEP attribute strings, Spawn with a fresh id, or copying into another database. In
 * every case the public constructor computes a Crc32 content hash and then registers the object.
 * Content hashing and SameContent leave out GlobalId and OwnerHistory, while SameData adds them
 * back. DeepHash and DeepEquals follow references through the owning database and fold in the
 * add-on lists keyed by IfcId, and ToString writes the attributes in the same order the parser
 * reads them.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed leaf type: the hashing, comparison, copying and serialization below cover the full
    /// attribute list, inherited attributes included, so adding an attribute means touching every
    /// one of these methods.
    /// </summary>
    public sealed class IfcWindowType : IfcBuiltElementType
    {
        /// <summary>
        /// Lets callers identify the entity kind without a type test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcWindowType;
        }

        /// <summary>
        /// Each attribute is an Entry, whose Data tells an actual value apart from the non-value
        /// states; Value is only meaningful when Data is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcWindowTypeEnum> PredefinedType;
        public readonly Entry<IfcWindowTypePartitioningEnum> PartitioningType;
        public readonly Entry<bool> ParameterTakesPrecedence;
        /// <summary>
        /// Held as an IfcId reference, so it is resolved through Database when written, hashed
        /// deeply or compared deeply.
        /// </summary>
        public readonly Entry<IfcId> UserDefinedPartitioningType;

        /// <summary>
        /// The hash is computed inside the constructor chain because it must be passed to the base
        /// constructor. AddToDatabase runs in this body, after the private constructor has assigned
        /// all four fields, so the object is complete when it is registered.
        /// </summary>
        public IfcWindowType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWindowTypeEnum> predefinedType_10, Entry<IfcWindowTypePartitioningEnum> partitioningType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedPartitioningType_13) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, partitioningType_11, parameterTakesPrecedence_12, userDefinedPartitioningType_13, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, partitioningType_11, parameterTakesPrecedence_12, userDefinedPartitioningType_13))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes an already computed hash. The base receives the inherited attributes and the hash,
        /// and this body stores only the window-specific ones.
        /// </summary>
        private IfcWindowType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWindowTypeEnum> predefinedType_10, Entry<IfcWindowTypePartitioningEnum> partitioningType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedPartitioningType_13, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
            PartitioningType = partitioningType_11;
            ParameterTakesPrecedence = parameterTakesPrecedence_12;
            UserDefinedPartitioningType = userDefinedPartitioningType_13;
        }

        /// <summary>
        /// Creates and registers a brand-new entity in db. The id is one above the current maximum,
        /// so if MaxIfcId returns 41, the new entity gets id 42.
        /// </summary>
        public static IfcWindowType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWindowTypeEnum> predefinedType_10, Entry<IfcWindowTypePartitioningEnum> partitioningType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedPartitioningType_13)
        {
            // A GlobalId may appear only once per database, so a duplicate is rejected before any
            // id is allocated or object created.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcWindowType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcWindowType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, partitioningType_11, parameterTakesPrecedence_12, userDefinedPartitioningType_13);
        }

        /// <summary>
        /// Parses the attribute strings of one STEP record; data[0] is not read here because the
        /// global id arrives already parsed as globalId_1. Each attribute is parsed on its own. A
        /// failure logs a warning, substitutes a Null entry and clears success, but parsing carries
        /// on, so every bad attribute is reported. Even on failure an object is built and
        /// registered in the database, and the caller gets it together with success set to false.
        /// </summary>
        public static (bool, IfcBase) TryWindowTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string s;
            var success = true;
            // An index past the end of data is read as "$", so a short record parses as if its
            // trailing attributes had been written as "$" rather than raising an index error.
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                // The fallback is a Null entry with a null id, so ReferencedIfcIds will not report
                // it as a reference.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // Collection attributes fall back to an empty collection rather than a null one,
                // so later enumeration and hashing need no null checks.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcWindowTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcWindowTypeEnum> from " + s);
                // Enum attributes fall back to their NULL member paired with DataEntry.Null.
                predefinedType_10 = new Entry<IfcWindowTypeEnum>(DataEntry.Null, IfcWindowTypeEnum.NULL);
            }
            s = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcWindowTypePartitioningEnum> partitioningType_11))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcWindowTypePartitioningEnum> from " + s);
                partitioningType_11 = new Entry<IfcWindowTypePartitioningEnum>(DataEntry.Null, IfcWindowTypePartitioningEnum.NULL);
            }
            s = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<bool> parameterTakesPrecedence_12))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<bool> from " + s);
                // The bool fallback value is default (false), but Data is Null, so comparisons and
                // hashing still see it as distinct from an explicit false.
                parameterTakesPrecedence_12 = new Entry<bool>(DataEntry.Null, default);
            }
            s = 12 < data.Count ? data[12] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> userDefinedPartitioningType_13))
            {
                success = false;
                Messages.Handle(Messages.Type.Warning, "IfcWindowType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                userDefinedPartitioningType_13 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            // The private-chain public constructor is used, so the parsed entity is hashed and
            // added to database here.
            return (success, new IfcWindowType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, partitioningType_11, parameterTakesPrecedence_12, userDefinedPartitioningType_13));
        }

        /// <summary>
        /// Writes one STEP line, "#id= IFCWINDOWTYPE(...);", with the attributes comma-separated in
        /// the same order TryWindowTypeFromIfcString reads them. Select-typed attributes go through
        /// SelectToIfcString with Database, while plain references, collections, enums and the bool
        /// use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            string x = ImportIO.ToIfcString(IfcId) + "= IFCWINDOWTYPE("
            + global::ImportIO.ToIfcString(GlobalId) + ',' + ImportIO.ToIfcString(OwnerHistory) + ',' + ImportIO.SelectToIfcString(Name, Database) + ',' + ImportIO.SelectToIfcString(Description, Database) + ',' + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ',' + ImportIO.ToIfcString(HasPropertySets) + ',' + ImportIO.ToIfcString(RepresentationMaps) + ',' + ImportIO.SelectToIfcString(Tag, Database) + ',' + ImportIO.SelectToIfcString(ElementType, Database) + ',' + ImportIO.ToIfcString(PredefinedType) + ',' + ImportIO.ToIfcString(PartitioningType) + ',' + ImportIO.ToIfcString(ParameterTakesPrecedence) + ',' + ImportIO.SelectToIfcString(UserDefinedPartitioningType, Database) + ");";
            return x;
        }

        /// <summary>
        /// Yields the inherited references first, then this type's only extra reference. The enums
        /// and the bool refer to nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            var baseRefs = base.ReferencedIfcIds();
            foreach (var baseRef in baseRefs)
            {
                yield return baseRef;
            }
            // The attribute counts as a reference only when it holds a value and that value is not
            // the null id; unset or Null entries are skipped.
            if (UserDefinedPartitioningType.Data == DataEntry.Value && !UserDefinedPartitioningType.Value.IsNull)
                yield return UserDefinedPartitioningType.Value;
        }

        /// <summary>
        /// Builds an equivalent entity in other. The own id and every reference are translated
        /// through map, so the map must already carry the ids this entity points at. GlobalId, the
        /// enums and the bool are copied unchanged. The new object registers itself in other
        /// through the public constructor, so nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId_copy = IfcId.IfcIdCopy(map);
            var ownerHistory_2_copy = OwnerHistory.IfcIdCopy(map);
            var name_3_copy = Name.IfcIdCopy(map);
            var description_4_copy = Description.IfcIdCopy(map);
            var applicableOccurrence_5_copy = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6_copy = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7_copy = RepresentationMaps.IfcIdCopy(map);
            var tag_8_copy = Tag.IfcIdCopy(map);
            var elementType_9_copy = ElementType.IfcIdCopy(map);
            var userDefinedPartitioningType_13_copy = UserDefinedPartitioningType.IfcIdCopy(map);
            new IfcWindowType(other, ifcId_copy,  GlobalId, ownerHistory_2_copy, name_3_copy, description_4_copy, applicableOccurrence_5_copy, hasPropertySets_6_copy, representationMaps_7_copy, tag_8_copy, elementType_9_copy, PredefinedType, PartitioningType, ParameterTakesPrecedence, userDefinedPartitioningType_13_copy);
        }

        /// <summary>
        /// Full equality: identity attributes first, then the same content check SameContent
        /// performs. A non-IfcWindowType argument always gives false.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcWindowType other) {
                // GlobalId and OwnerHistory are checked here and not in SameContent, so two
                // entities with different GlobalIds can still have the same content.
                if (GlobalId != other.GlobalId)
                    return false;
                if (OwnerHistory != other.OwnerHistory)
                    return false;
                return SameContent(other);
            }
            return false;
        }
        /// <summary>
        /// Compares everything except GlobalId and OwnerHistory, by direct Entry comparison, so
        /// references match only when the ids themselves are equal. HasPropertySets uses the
        /// ExpressSet helper while RepresentationMaps uses plain ContentEquals, mirroring
        /// ComputeContentHash. The two methods must stay in step so that equal content always gives
        /// equal hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcWindowType other) {
                if (Name != other.Name)
                    return false;
                if (Description != other.Description)
                    return false;
                if (ApplicableOccurrence != other.ApplicableOccurrence)
                    return false;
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
                if (PartitioningType != other.PartitioningType)
                    return false;
                if (ParameterTakesPrecedence != other.ParameterTakesPrecedence)
                    return false;
                if (UserDefinedPartitioningType != other.UserDefinedPartitioningType)
                    return false;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Hashes the same attributes SameContent compares, in a fixed order. GlobalId and
        /// OwnerHistory are left out, so entities differing only there share a hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcWindowTypeEnum> predefinedType_10, Entry<IfcWindowTypePartitioningEnum> partitioningType_11, Entry<bool> parameterTakesPrecedence_12, Entry<IfcId> userDefinedPartitioningType_13)
        {
            var crc32c = new Crc32();
            ImportIO.Add(crc32c, name_3);
            ImportIO.Add(crc32c, description_4);
            ImportIO.Add(crc32c, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc32c, hasPropertySets_6);
            ImportExtensions.Add(crc32c, representationMaps_7);
            ImportIO.Add(crc32c, tag_8);
            ImportIO.Add(crc32c, elementType_9);
            // For the enums, the Data state byte is always added, and the value byte only when
            // Data is Value. A set enum therefore contributes two bytes and an unset one only one,
            // and any non-value state ignores the stored enum value.
            crc32c.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc32c.Add((byte)predefinedType_10.Value);
            crc32c.Add((byte)partitioningType_11.Data);
            if (partitioningType_11.Data == DataEntry.Value)
                crc32c.Add((byte)partitioningType_11.Value);
            ImportIO.Add(crc32c, parameterTakesPrecedence_12);
            ImportIO.Add(crc32c, userDefinedPartitioningType_13);
            // Inverse gives the finished hash value that is stored through the base constructor.
            return crc32c.Inverse;
        }

        /// <summary>
        /// Returns no ids, so a window type never acts as an add-on attached to another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, references are hashed through Database by what they point at
        /// rather than by id, so equivalent graphs in different databases can hash alike. Direct
        /// attributes (enums and the bool) are hashed the same way as in the content hash. Last,
        /// the add-ons registered for this entity's IfcId are folded in as a set.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32c = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32c, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32c, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32c, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc32c, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc32c, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc32c, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc32c, Database, ElementType, addOns);
            crc32c.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc32c.Add((byte)PredefinedType.Value);
            crc32c.Add((byte)PartitioningType.Data);
            if (PartitioningType.Data == DataEntry.Value)
                crc32c.Add((byte)PartitioningType.Value);
            ImportIO.Add(crc32c, ParameterTakesPrecedence);
            ImportDeepComparison.AddDeepHash(crc32c, Database, UserDefinedPartitioningType, addOns);
            List<IfcId> addOnsStart;
            // An entity with no entry in addOns, or a null addOns dictionary, passes null on as
            // its add-on list.
            addOnsStart = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> addOnsThis) ? addOnsThis : null;
            crc32c.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnsStart, addOns, true));
            return crc32c.Inverse;
        }

        /// <summary>
        /// Deep counterpart of SameContent: references are compared by following them in each
        /// side's own database with that side's add-on map. The enums and the bool are compared
        /// directly, and GlobalId and OwnerHistory are not compared at all. The attribute order
        /// matches DeepHash, and the first mismatch returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (!(item is IfcWindowType other))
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
            if (PartitioningType != other.PartitioningType)
                return false;
            if (ParameterTakesPrecedence != other.ParameterTakesPrecedence)
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, UserDefinedPartitioningType, thisAddOns, other.Database, other.UserDefinedPartitioningType, itemAddOns))
                return false;
            List<IfcId> addOnsStart, otherAddOnsStart;
            // Each side looks up its add-ons under its own IfcId in its own map, since the two
            // entities may live in different databases with different ids.
            addOnsStart = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> addOnsThis) ? addOnsThis : null;
            otherAddOnsStart = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> addOnsOther) ? addOnsOther : null;
            // The final step compares the two add-on lists as sets, each resolved in its own
            // database. A missing list on either side is passed as null.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOnsStart, thisAddOns, other.Database, otherAddOnsStart, itemAddOns, true);
        }
    }
}
