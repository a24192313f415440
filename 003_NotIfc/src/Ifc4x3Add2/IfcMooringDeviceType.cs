/*
 * Represents one entity with a predefined-type enum on top of the inherited attributes, and builds
 * it from a parsed text record, from Spawn or as a copy into another database. Every path ends in
 * the public constructor. That constructor hashes the content attributes, stores them through the
 * private constructor and base, and only then registers the object with AddToDatabase.
 * SameContent, ComputeContentHash, DeepHash and DeepEquals look at the same attributes: every one
 * except GlobalId and OwnerHistory. SameData adds those two back. HasPropertySets goes through the
 * ExpressSet variants in all four, while RepresentationMaps uses the plain ones, so a change to
 * one method must be matched in the other three.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcMooringDeviceType : IfcBuiltElementType
    {
        /// <summary>
        /// The only attribute this class adds. It is an enum, not a reference, so it is never
        /// remapped on copy or followed by deep comparison.
        /// </summary>
        public readonly Entry<IfcMooringDeviceTypeEnum> PredefinedType;
        public override IfcClassId ClassId() { return IfcClassId.IfcMooringDeviceType; }
        /// <summary>
        /// ComputeContentHash runs as an argument of the chained call, before either constructor
        /// body, so the hash is ready when base receives it. It leaves out GlobalId and
        /// OwnerHistory, so two entities that differ only in those get equal hashes.
        /// </summary>
        public IfcMooringDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
                Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8,
                Entry<IfcId> elementType_9, Entry<IfcMooringDeviceTypeEnum> predefinedType_10) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // This runs after the private constructor has set PredefinedType, so the object is
            // complete when the database first sees it.
            AddToDatabase();
        }
        /// <summary>
        /// Skips registration; only the public constructor calls this, passing in its precomputed
        /// hash.
        /// </summary>
        private IfcMooringDeviceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9, Entry<IfcMooringDeviceTypeEnum> predefinedType_10, uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4,
                applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            PredefinedType = predefinedType_10;
        }
        public static IfcMooringDeviceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5,
        Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8,
        Entry<IfcId> elementType_9, Entry<IfcMooringDeviceTypeEnum> predefinedType_10)
        {
            // Rejects a duplicate GlobalId by throwing before any object exists, so the database
            // is left unchanged.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcMooringDeviceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current maximum; with MaxIfcId 41 the entity gets #42.
            return new IfcMooringDeviceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        /// <summary>
        /// Reads positions 1 to 9 of data into the attributes. GlobalId arrives already parsed as
        /// globalId_1, so data[0] is not read here. A field that fails to parse is logged as an
        /// error, sets ok to false and is replaced by a null entry. Parsing then goes on, so one
        /// call reports every bad field.
        /// </summary>
        public static (bool, IfcBase) TryMooringDeviceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string field;
            // A record shorter than expected is not an error by itself: each missing trailing
            // field is read as "$", the STEP unset marker.
            field = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDeviceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDeviceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDeviceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> applicableOccurrence_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDeviceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDeviceType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+field);
                // Collection attributes fall back to the shared empty id collection rather than a
                // null reference, so later set comparisons and hashing get a collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            field = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDeviceType {id.ToIfcString()} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "+field);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            field = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDeviceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcId> elementType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDeviceType {id.ToIfcString()} : Cannot parse Entry<IfcId> from "+field);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            field = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(field, out Entry<IfcMooringDeviceTypeEnum> predefinedType_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, $"IfcMooringDeviceType {id.ToIfcString()} : Cannot parse Entry<Ifc4x3Add2.IfcMooringDeviceTypeEnum> from "+field);
                predefinedType_10 = new Entry<IfcMooringDeviceTypeEnum>(DataEntry.Null, IfcMooringDeviceTypeEnum.NULL);
            }
            // The entity is built and registered even when ok is false, so callers must check the
            // flag to learn about substituted null fields.
            return (ok, new IfcMooringDeviceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        public override string ToString()
        {
            // Writes a STEP instance line with the attributes in the same order that the parser
            // reads them, GlobalId first and PredefinedType last. Reference-or-value attributes go
            // through SelectToIfcString with the database; OwnerHistory and the two collections
            // use plain ToIfcString.
            return IfcId.ToIfcString()+"= IFCMOORINGDEVICETYPE("+GlobalId.ToIfcString()+","+OwnerHistory.ToIfcString()+","+Name.SelectToIfcString(Database)+","+Description.SelectToIfcString(Database)+","+ApplicableOccurrence.SelectToIfcString(Database)+","+HasPropertySets.ToIfcString()+","+RepresentationMaps.ToIfcString()+","+Tag.SelectToIfcString(Database)+","+ElementType.SelectToIfcString(Database)+","+PredefinedType.ToIfcString()+");";
        }
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            // PredefinedType holds no id, so the inherited references are the complete set.
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Rewrites the own id and every id-bearing attribute through map. GlobalId and
        /// PredefinedType are carried over unchanged. The public constructor registers the copy in
        /// other, which is why nothing is returned.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var copy_id = IfcId.IfcIdCopy(map);
            var copy_ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var copy_name_3 = Name.IfcIdCopy(map);
            var copy_description_4 = Description.IfcIdCopy(map);
            var copy_applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var copy_hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var copy_representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var copy_tag_8 = Tag.IfcIdCopy(map);
            var copy_elementType_9 = ElementType.IfcIdCopy(map);
            new IfcMooringDeviceType(other, copy_id, GlobalId, copy_ownerHistory_2, copy_name_3, copy_description_4, copy_applicableOccurrence_5, copy_hasPropertySets_6, copy_representationMaps_7, copy_tag_8, copy_elementType_9, PredefinedType);
        }
        public override bool SameData(IIfcBase item)
        {
            // Identity first: GlobalId and OwnerHistory must match, then the content check
            // decides.
            if (item is IfcMooringDeviceType it && GlobalId == it.GlobalId && OwnerHistory == it.OwnerHistory) { return SameContent(it) ; }
            return false;
        }
        public override bool SameContent(IIfcBase item)
        {
            // HasPropertySets is compared with the set helper and RepresentationMaps with the
            // plain one, the same split ComputeContentHash uses.
            if (item is IfcMooringDeviceType it && Name == it.Name && Description == it.Description && ApplicableOccurrence == it.ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(it.HasPropertySets) && RepresentationMaps.ContentEquals(it.RepresentationMaps) && Tag == it.Tag && ElementType == it.ElementType && PredefinedType == it.PredefinedType) { return true; }
            return false;
        }
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcMooringDeviceTypeEnum> predefinedType_10)
        {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(representationMaps_7);
            crc.Add(tag_8);
            crc.Add(elementType_9);
            // The enum is hashed as the Data tag byte, then the value byte only when a value is
            // present. A null entry therefore adds one byte and a set entry two, which keeps the
            // two cases from hashing alike.
            crc.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                crc.Add((byte)predefinedType_10.Value);
            }
            return crc.Inverse;
        }
        /// <summary>
        /// Empty: this entity attaches to no other entity as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>();  }
        /// <summary>
        /// Hashes the same attributes as ComputeContentHash, but reference fields are hashed
        /// through Database by what they point at, not by id. So equal content in two databases
        /// with different numbering hashes alike. The add-on children recorded for this id are
        /// folded in last.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc = new Crc32();
            crc.AddDeepHash(Database, Name, addOns);
            crc.AddDeepHash(Database, Description, addOns);
            crc.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc.AddDeepHash(Database, RepresentationMaps, addOns);
            crc.AddDeepHash(Database, Tag, addOns);
            crc.AddDeepHash(Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc.Add((byte)PredefinedType.Value);
            }
            // With no addOns dictionary, or no entry for this id, the child list is null and that
            // null is hashed.
            List<IfcId> strictChildList = addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list) ? list : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, strictChildList, addOns, true));
            return crc.Inverse;
        }
        /// <summary>
        /// Compares attribute by attribute against an entity that may live in another database,
        /// resolving references on each side with its own add-on dictionary. It stops at the first
        /// mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
            {
                return false;
            }
            if (item is not IfcMooringDeviceType other)
            {
                return false;
            }
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) {
                return false;
            }
            if (!Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) {
                return false;
            }
            // The enum is compared directly, since there is nothing to resolve.
            if (PredefinedType != other.PredefinedType) {
                return false;
            }
            // Each side looks up its children under its own id in its own dictionary, so the two
            // ids may differ. The final result is the set comparison of those child lists.
            List<IfcId> strictChildList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> list) ? list : null;
            List<IfcId> otherStrictChildList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> otherList) ? otherList : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, strictChildList, thisAddOns, other.Database, otherStrictChildList, itemAddOns, true);
        }
    }
}
