/*
 * Holds a compressor type record inside an IfcDatabase. A record is built by Spawn under a fresh
 * id, by the string factory from a record's attribute strings, or by AddCopyTo in another
 * database. The guid is the key: Spawn refuses a guid that is already present and never reuses an
 * existing record. The content hash fixed at construction covers every field except the guid and
 * owner history, which matches what SameContent compares, while SameData also checks those two.
 * DeepHash and DeepEquals walk the same fields in the same order through referenced objects, then
 * fold in the add-ons registered for this id.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;
using ImportIO = NotIfc.ImportIO;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Compressor type entity. Adds PredefinedType to the inherited type fields, and that field takes
    /// part in the content hash, equality and deep comparison.
    /// </summary>
    public sealed class IfcCompressorType : IfcFlowMovingDeviceType
    {
        /// <summary>
        /// Enum field with no ids, so ReferencedIfcIds can simply defer to the base class.
        /// </summary>
        public readonly Entry<IfcCompressorTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcCompressorType; }
        
        /// <summary>
        /// Computes the content hash from the fields SameContent compares and then registers the
        /// object, so every object built through this constructor ends up in database.
        /// </summary>
        public IfcCompressorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }

        /// <summary>
        /// Passes the hash to the base class and does not register the object; only the public
        /// constructor registers.
        /// </summary>
        private IfcCompressorType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        { PredefinedType = predefinedType_10; }
        
        /// <summary>
        /// Creates a compressor type under a new id one above the database's current maximum. It throws
        /// if the guid is already present, because a guid must map to one entity only.
        /// </summary>
        public static IfcCompressorType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10)
        {
            // A non-null lookup result means the guid is already mapped to an entity.
            if (db.GetIfcIdForGuid(globalId_1) != null)
                throw new Exception("IfcCompressorType.Spawn : database already contains guid "+globalId_1.IfcGuid);
            // The new id is one above the current maximum; for example, if the maximum is 12, the
            // new id is 13.
            return new IfcCompressorType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        
        
        /// <summary>
        /// Parses the attribute list of one compressor type record. A field that fails to parse is
        /// reported and replaced with a null entry, so an object is always built. The bool is false
        /// if any field failed.
        /// </summary>
        public static (bool, IfcBase) TryCompressorTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Slot 0 is not read here, because the guid arrives already parsed as globalId_1.
            // Parsing starts at slot 1, and a missing slot is read as "$".
            bool success = true;
            
            string d = data.Count > 1 ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> ownerHistory_2))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            d = data.Count > 2 ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> name_3))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            d = data.Count > 3 ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> description_4))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            d = data.Count > 4 ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> applicableOccurrence_5))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            d = data.Count > 5 ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d); hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            d = data.Count > 6 ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d); representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            d = data.Count > 7 ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> tag_8))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            d = data.Count > 8 ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> elementType_9))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            d = data.Count > 9 ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcCompressorTypeEnum> predefinedType_10))
            { success = false; Messages.Handle(Messages.Type.Error, "IfcCompressorType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcCompressorTypeEnum> from " + d); predefinedType_10 = new Entry<IfcCompressorTypeEnum>(DataEntry.Null, IfcCompressorTypeEnum.NULL); }
            // The public constructor registers the object under the caller's id and guid, even
            // when some fields failed to parse.
            return (success, new IfcCompressorType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }
        
        
        public override string ToString()
        {
            // Writes the record back in file form. Field order must match the parse order in
            // TryCompressorTypeFromIfcString, or a round trip would shift every field. Select-typed
            // fields need the database to resolve how they are written.
            string d =
              ImportIO.ToIfcString(this.IfcId) + "= IFCCOMPRESSORTYPE(" +
              global::ImportIO.ToIfcString(GlobalId) + "," +
              ImportIO.ToIfcString(OwnerHistory) + "," +
              ImportIO.SelectToIfcString(Name, Database) + "," +
              ImportIO.SelectToIfcString(Description, Database) + "," +
              ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
              ImportIO.ToIfcString(HasPropertySets) + "," +
              ImportIO.ToIfcString(RepresentationMaps) + "," +
              ImportIO.SelectToIfcString(Tag, Database) + "," +
              ImportIO.SelectToIfcString(ElementType, Database) + "," +
              ImportIO.ToIfcString(PredefinedType) + ");";
            return d;
        }

        /// <summary>
        /// The only field this class adds is PredefinedType, an enum with no ids, so there is
        /// nothing to add to the base list.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Ids are remapped through map. GlobalId and PredefinedType are passed on unchanged
            // because they hold no ids.
            IfcId ifcId_1 = SharedExtensions.IfcIdCopy(this.IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(this.OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(this.Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(this.Description, map);
            Entry<IfcId> applicableOccurrence_5 = ImportExtensions.IfcIdCopy(this.ApplicableOccurrence, map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = ImportExtensions.IfcIdCopy(this.HasPropertySets, map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7 = ImportExtensions.IfcIdCopy(this.RepresentationMaps, map);
            Entry<IfcId> tag_8 = ImportExtensions.IfcIdCopy(this.Tag, map);
            Entry<IfcId> elementType_9 = ImportExtensions.IfcIdCopy(this.ElementType, map);
            // The object is not returned: the public constructor registers it in other.
            new IfcCompressorType(other, ifcId_1, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType);
        }

        /// <summary>
        /// Requires GlobalId and OwnerHistory to match, then all content fields. These two are the
        /// fields that SameContent and the content hash leave out.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;
            if (item is IfcCompressorType p)
            {
                if (GlobalId != p.GlobalId)
                    return false;
                if (OwnerHistory != p.OwnerHistory)
                    return false;
                return SameContent(p);
            }
            return false;
        }

        /// <summary>
        /// Compares every field except GlobalId and OwnerHistory, so two records that differ only
        /// in guid or owner history count as equal content.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;
            if (item is IfcCompressorType p)
            {
                if (Name != p.Name)
                    return false;
                if (Description != p.Description)
                    return false;
                if (ApplicableOccurrence != p.ApplicableOccurrence)
                    return false;
                // HasPropertySets uses the set comparison, but RepresentationMaps uses plain
                // ContentEquals. The content hash follows the same split with AddExpressSet and
                // Add, and the two must stay in step.
                if (!HasPropertySets.ContentEqualsExpressSet(p.HasPropertySets))
                    return false;
                if (!RepresentationMaps.ContentEquals(p.RepresentationMaps))
                    return false;
                if (Tag != p.Tag)
                    return false;
                if (ElementType != p.ElementType)
                    return false;
                return PredefinedType == p.PredefinedType;
            }
            return false;
        }

        /// <summary>
        /// Leaves out the guid and owner history, so records equal under SameContent get equal
        /// hashes.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCompressorTypeEnum> predefinedType_10)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            crc32.Add(representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            // The Data byte is always added and the enum byte only when Data is Value, so an unset
            // entry hashes the same whatever placeholder it holds.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns nothing: this entity is never an add-on to another.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Resolves referenced ids through Database so that the hash reflects the referenced
        /// objects. The guid and owner history are left out, as in DeepEquals.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            // RepresentationMaps uses the plain AddDeepHash rather than the set variant, matching
            // the plain DeepEquals used for it in DeepEquals.
            ImportDeepComparison.AddDeepHash(crc, Database, RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ElementType, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                crc.Add((byte)PredefinedType.Value);
            // Stays null when addOns is null or has no entry for this id, and null is then passed
            // on as the add-on list.
            List<IfcId> x = null;
            if (addOns != null)
            {
                if (addOns.TryGetValue(IfcId, out var z))
                    x = z;
            }
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, x, addOns, true));            
            return crc.Inverse;
        }

        /// <summary>
        /// Walks the fields in the same order as DeepHash, comparing referenced objects across the
        /// two databases. It then compares the add-on lists looked up for each id, where a missing
        /// list is passed as null.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false; if (!(item is IfcCompressorType b)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, b.Database, b.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, b.Database, b.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, b.Database, b.ApplicableOccurrence, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, b.Database, b.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, b.Database, b.RepresentationMaps, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, b.Database, b.Tag, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, b.Database, b.ElementType, itemAddOns))
                return false;
            // PredefinedType is compared directly because it references no objects.
            if (PredefinedType != b.PredefinedType)
                return false;
            List<IfcId> thisTmp = null;
            if (thisAddOns != null) { if (thisAddOns.TryGetValue(IfcId, out var thisTmp2)) thisTmp = thisTmp2; }
            List<IfcId> tmp = null;
            if (itemAddOns != null) { if (itemAddOns.TryGetValue(b.IfcId, out var tmp2)) tmp = tmp2; }
            if (!SharedDeepComparison.DeepEqualsExpressSet(Database, thisTmp, thisAddOns, b.Database, tmp, itemAddOns, true))
                return false;            
            return true;
        }

    }
}
