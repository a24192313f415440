/*
 * Models a railing type record in an in-memory IFC database. It adds one enumerated PredefinedType
 * field to the fields inherited from IfcBuiltElementType. Records come from Spawn, which allocates
 * the next free id and rejects a reused GUID, or from TryRailingTypeFromIfcString, which parses
 * positional string fields. Both routes reach the public constructor, which hashes the content
 * fields and then registers the record with its database. The other methods write the record back
 * as an IFC line, copy it into another database, and compare or hash it shallowly or deeply, where
 * the deep forms follow references and add-on lists.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;





namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// Sealed, so the `as IfcRailingType` casts in the comparison methods match only this exact
    /// type.
    /// </summary>
    public sealed class IfcRailingType : IfcBuiltElementType
    {

        /// <summary>
        /// Readonly and assigned only in the private constructor. It holds no id, so AddCopyTo
        /// passes it through unchanged and ReferencedIfcIds has nothing extra to report.
        /// </summary>
        public readonly Entry<IfcRailingTypeEnum> PredefinedType;
        /// <summary>
        /// Returns the tag that identifies this record's class.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcRailingType;
        }

        /// <summary>
        /// The content hash is computed before chaining so the base constructor receives it.
        /// AddToDatabase runs only after the chained constructor has set PredefinedType, so the
        /// record is never registered half-built.
        /// </summary>
        public IfcRailingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailingTypeEnum> predefinedType_10
        ) : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10,
            ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        { AddToDatabase(); }

        /// <summary>
        /// Takes a precomputed hash and does not register the record. Callers inside this class
        /// always reach it through the public constructor.
        /// </summary>
        private IfcRailingType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailingTypeEnum> predefinedType_10
            , uint contentHash) : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a new record in db from already-parsed entries, giving it a fresh id rather than
        /// one read from a file.
        /// </summary>
        public static IfcRailingType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailingTypeEnum> predefinedType_10
        )
        {
            // A GUID already known to the database makes this throw instead of creating a second
            // record with the same GlobalId.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcRailingType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            
            // The id is one above the current maximum. For example, if the highest id in db is 41,
            // the new record gets 42.
            return new IfcRailingType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads fields 1 through 9 of data in declaration order. Index 0 is not read here because
        /// the GlobalId arrives as a separate argument. A field that fails to parse does not stop
        /// the import.
        /// </summary>
        public static (bool success, IfcBase item) TryRailingTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            // An index beyond the end of data is read as "$", so a short field list still yields
            // entries for every attribute.
            var dataItem = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataItem);
                // When parsing fails, ok becomes false, an error is logged, and the entry is
                // replaced by a null-state entry so construction can continue.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataItem = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataItem);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataItem = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataItem);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataItem = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcId> applicableOccurrence_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataItem);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataItem = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataItem);
                // Collection fields fall back to an empty collection in the null state, so later
                // code that enumerates them does not need a null check.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            dataItem = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + dataItem);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            dataItem = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataItem);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataItem = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcId> elementType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + dataItem);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            dataItem = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(dataItem, out Entry<IfcRailingTypeEnum> predefinedType_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Error, "IfcRailingType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcRailingTypeEnum> from " + dataItem);
                // The enum field falls back to IfcRailingTypeEnum.NULL in the null state.
                predefinedType_10 = new Entry<IfcRailingTypeEnum>(DataEntry.Null, IfcRailingTypeEnum.NULL);
            }
            // The record is built, and therefore added to the database, even when ok is false.
            // Callers must check success to know whether any field was replaced by a fallback.
            return (ok, new IfcRailingType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        public override string ToString()
        {
            // Fields are written in the same order TryRailingTypeFromIfcString reads them, with
            // GlobalId first. Name, Description, ApplicableOccurrence, Tag and ElementType are
            // formatted through SelectToIfcString with the database. OwnerHistory and the
            // collections are written from their own entries.
            return IfcId.ToIfcString() + "= IFCRAILINGTYPE(" 
            	+ GlobalId.ToIfcString() + "," 
            	+ OwnerHistory.ToIfcString() + ","
            	+ ImportIO.SelectToIfcString(Name, Database) + ","
            	+ ImportIO.SelectToIfcString(Description, Database) + ","
            	+ ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
            	+ HasPropertySets.ToIfcString() + ","
            	+ RepresentationMaps.ToIfcString() + ","
            	+ ImportIO.SelectToIfcString(Tag, Database) + ","
            	+ ImportIO.SelectToIfcString(ElementType, Database) + ","
            	+ PredefinedType.ToIfcString() + ");";
        }

        /// <summary>
        /// Adds nothing to the base list because PredefinedType is an enum and references no
        /// record.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // Every id-bearing entry, including this record's own id, is translated through map.
            // GlobalId is kept as is, so the copy in other carries the same GUID as this record.
            var newId = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> copyOwnerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> copyName_3 = Name.IfcIdCopy(map);
            Entry<IfcId> copyDescription_4 = Description.IfcIdCopy(map);
            Entry<IfcId> copyApplicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> copyHasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> copyRepresentationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> copyTag_8 = Tag.IfcIdCopy(map);
            Entry<IfcId> copyElementType_9 = ElementType.IfcIdCopy(map);
            
            // The public constructor registers the copy with other. The result therefore does not
            // need to be stored.
            new IfcRailingType(other, newId, GlobalId, copyOwnerHistory_2, copyName_3, copyDescription_4, copyApplicableOccurrence_5, copyHasPropertySets_6, copyRepresentationMaps_7, copyTag_8, copyElementType_9, PredefinedType);
        }

        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory must also be equal before the
        /// content fields are compared.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null)
                return false;

            var typedItem = item as IfcRailingType;
            if (typedItem != null
                && GlobalId == typedItem.GlobalId
                && OwnerHistory == typedItem.OwnerHistory
            )
            {

                return SameContent(typedItem);
            }

            return false;
        }

        /// <summary>
        /// Compares the same fields that ComputeContentHash hashes, leaving out GlobalId and
        /// OwnerHistory. Records that are equal here therefore get equal content hashes.
        /// HasPropertySets and RepresentationMaps use different comparison helpers, matching the
        /// AddExpressSet and Add split in the hash.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item == null)
                return false;

            var typedItem = item as IfcRailingType;
            if (typedItem != null
                && Name == typedItem.Name
                && Description == typedItem.Description
                && ApplicableOccurrence == typedItem.ApplicableOccurrence
                && HasPropertySets.ContentEqualsExpressSet(typedItem.HasPropertySets)
                && RepresentationMaps.ContentEquals(typedItem.RepresentationMaps)
                && Tag == typedItem.Tag
                && ElementType == typedItem.ElementType
                && PredefinedType == typedItem.PredefinedType
            )
                return true;

            return false;
        }

        /// <summary>
        /// Builds a CRC32 over the content fields in a fixed order. Reordering these calls changes
        /// every stored hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcRailingTypeEnum> predefinedType_10)
        {
            var h = new Crc32();
            h.Add(name_3);
            h.Add(description_4);
            h.Add(applicableOccurrence_5);
            h.AddExpressSet(hasPropertySets_6);
            h.Add(representationMaps_7);
            h.Add(tag_8);
            h.Add(elementType_9);
            // The entry state is always hashed, but the enum value is hashed only when the state
            // is Value. A null entry therefore hashes the same whatever placeholder value it
            // holds.
            h.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
                h.Add((byte)predefinedType_10.Value);

            return h.Inverse;
        }


        /// <summary>
        /// A railing type attaches itself as an add-on to no other record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Like the content hash, but each reference is hashed through Database by what it points
        /// to. Two records in different databases with different ids can therefore hash equal.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId,List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 hash = new Crc32();
            hash.AddDeepHash(Database, Name,addOns);
            hash.AddDeepHash(Database, Description,addOns);
            hash.AddDeepHash(Database, ApplicableOccurrence,addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets,addOns);
            hash.AddDeepHash(Database, RepresentationMaps,addOns);
            hash.AddDeepHash(Database, Tag,addOns);
            hash.AddDeepHash(Database, ElementType,addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
                hash.Add((byte)PredefinedType.Value);
            // This record's add-on list is found by its own id. It is null when addOns is null or
            // holds no entry for this id.
            List<IfcId> thisAddOns = (addOns != null && addOns.TryGetValue(IfcId, out var addOnValue)) ? addOnValue : null;
            // The add-on list is folded into the hash as a set, with true passed as the helper's
            // final argument.
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true)); 
            return hash.Inverse;
        }
        
            /// <summary>
            /// Checks fields in the same order and with the same set or list treatment as DeepHash,
            /// and returns false at the first mismatch.
            /// </summary>
            public override bool DeepEquals(Dictionary<IfcId,List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId,List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null)
                return false;

            var typedItem = item as IfcRailingType;
            if (typedItem == null)
                return false;
            // Each side resolves its references in its own database. This allows records from two
            // different databases to be compared.
            if (!Database.DeepEquals(Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
                return false;
            if (!Database.DeepEquals(Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
                return false;
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns))
                return false;
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns))
                return false;
            if (!Database.DeepEquals(RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns))
                return false;
            if (!Database.DeepEquals(Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))
                return false;
            if (!Database.DeepEquals(ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns))
                return false;
            // PredefinedType holds no reference, so the two entries are compared directly.
            if (PredefinedType != typedItem.PredefinedType)
                return false;
            // Each side's add-on list is looked up by that side's own id. Either list may be null,
            // and the two lists are then compared as sets.
            List<IfcId> thisAddOn = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var thisAddOnValue)) ? thisAddOnValue : null;
            List<IfcId> itemAddOn = (itemAddOns != null && itemAddOns.TryGetValue(typedItem.IfcId, out var itemAddOnValue)) ? itemAddOnValue : null;
            if (!Database.DeepEqualsExpressSet(thisAddOn, thisAddOns, typedItem.Database, itemAddOn, itemAddOns, true)) 
                return false;

            return true;
        }
    }
}
