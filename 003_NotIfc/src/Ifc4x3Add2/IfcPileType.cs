/*
 * Defines a pile type entity that lives in an IfcDatabase and can be built directly, spawned with
 * a fresh id, parsed from a list of attribute strings, or copied into another database. Every one
 * of those paths goes through the public constructor, which adds the finished instance to its
 * database. That constructor first computes a CRC32 content hash over all attributes except
 * GlobalId and OwnerHistory and passes it to the base class. SameContent, ComputeContentHash,
 * DeepHash and DeepEquals walk the same attributes in the same order, so a change to one must be
 * mirrored in the others.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    /// <summary>
    /// &lt;p&gt;A pile is a relatively long, slim, foundation member that is embedded into the ground with the primary purpose of transferring ground surface loads to a lower level in the ground than would otherwise be possible.&lt;/p&gt;
    /// </summary>
    public sealed class IfcPileType : IfcDeepFoundationType {
        /// <summary>
        /// Enum-valued attribute that carries no IfcId, so AddCopyTo passes it over unchanged and
        /// DeepEquals compares it by value instead of resolving it through the database.
        /// </summary>
        public readonly Entry<IfcPileTypeEnum> PredefinedType;

        public override IfcClassId ClassId() { return IfcClassId.IfcPileType; }

        /// <summary>
        /// Hashes the attributes before anything is stored and then chains to the private
        /// constructor. AddToDatabase runs only after that constructor has set PredefinedType, so
        /// the database never receives a half-built instance.
        /// </summary>
        public IfcPileType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPileTypeEnum> predefinedType_10)
            :this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }
        /// <summary>
        /// Does not register the instance; it only forwards the precomputed hash to the base and
        /// stores PredefinedType, which is why every creation path calls the public constructor
        /// instead.
        /// </summary>
        private IfcPileType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPileTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        public static IfcPileType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPileTypeEnum> predefinedType_10)
        {
            // A GlobalId already known to db is refused with an exception before any id is taken.
            if(db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcPileType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The new id is one past the current maximum; for example, with MaxIfcId() returning
            // 41 the pile type gets id 42.
            return new IfcPileType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads positions 1 to 9 of data in constructor order; data[0] is never read here because
        /// the GlobalId arrives as its own argument. A position past the end of data is read as
        /// "$", so a list of 5 strings has positions 5 to 9 parsed from "$". Each failed parse logs
        /// an error, clears ret and substitutes a Null entry, and parsing continues so every bad
        /// field is reported.
        /// </summary>
        public static (bool, IfcBase) TryPileTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string temp;
            bool ret = true;
            temp = 1 < data.Count ? data[1] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> ownerHistory_2))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPileType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 2 < data.Count ? data[2] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> name_3))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPileType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 3 < data.Count ? data[3] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> description_4))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPileType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 4 < data.Count ? data[4] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> applicableOccurrence_5))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPileType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 5 < data.Count ? data[5] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPileType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp);                
                // Collection attributes fall back to ImportIO.EmptyIfcIdCollection under a Null
                // tag rather than to IfcId.Null.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            temp = 6 < data.Count ? data[6] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPileType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + temp);                
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            temp = 7 < data.Count ? data[7] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> tag_8))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPileType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 8 < data.Count ? data[8] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcId> elementType_9))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPileType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + temp);                
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            temp = 9 < data.Count ? data[9] : "$";
            if(!ImportIO.TryFromIfcString(temp, out Entry<IfcPileTypeEnum> predefinedType_10))
            {
                ret = false;
                Messages.Handle(Messages.Type.Error, "IfcPileType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcPileTypeEnum> from " + temp);                
                // The enum attribute falls back to IfcPileTypeEnum.NULL under a Null tag.
                predefinedType_10 = new Entry<IfcPileTypeEnum>(DataEntry.Null, IfcPileTypeEnum.NULL);
            }
            // The object is built and, through the public constructor, added to the database even
            // when ret is false, so callers must check the flag and not just the returned object.
            return (ret, new IfcPileType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes one line of the form id= IFCPILETYPE(...); with the ten attributes in the order
        /// TryPileTypeFromIfcString reads them. Name, Description, ApplicableOccurrence, Tag and
        /// ElementType go through SelectToIfcString with the database, while the other attributes
        /// are written directly.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCPILETYPE(" + 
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
        }

        /// <summary>
        /// Adds nothing to the base list because PredefinedType holds no IfcId.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }
       
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            // The object's own id and each IfcId-bearing attribute are translated through map,
            // including both id collections.
            IfcId ifc_id = IfcId.IfcIdCopy(map);Entry<IfcId> owner__history_2 = OwnerHistory.IfcIdCopy(map);Entry<IfcId> name_3 = Name.IfcIdCopy(map);Entry<IfcId> description_4 = Description.IfcIdCopy(map);Entry<IfcId> applicable_occurrence_5 = ApplicableOccurrence.IfcIdCopy(map);Entry<ReadOnlyCollection<IfcId>> has_property_sets_6 = HasPropertySets.IfcIdCopy(map);Entry<ReadOnlyCollection<IfcId>> representation_maps_7 = RepresentationMaps.IfcIdCopy(map);Entry<IfcId> tag_8 = Tag.IfcIdCopy(map);Entry<IfcId> element_type_9 = ElementType.IfcIdCopy(map);
            // The new object is not kept here: its public constructor adds it to other, which is
            // how the copy lands there with the same GlobalId and PredefinedType.
            new IfcPileType(other, ifc_id, GlobalId, owner__history_2, name_3, description_4, applicable_occurrence_5, has_property_sets_6, representation_maps_7, tag_8, element_type_9, PredefinedType);
        }

        /// <summary>
        /// Stricter than SameContent: GlobalId and OwnerHistory must also match, and neither of
        /// those two enters the content hash.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if(item == null) return false;
            if(!(item is IfcPileType other)) return false;
            return other.GlobalId == GlobalId && other.OwnerHistory == OwnerHistory && SameContent(other);
        }

        public override bool SameContent(IIfcBase item) {
            if(item == null) return false;
            if(!(item is IfcPileType other)) return false;
            // Compares the stored entries without following references; HasPropertySets uses the
            // set comparison and RepresentationMaps uses ContentEquals, the same split
            // ComputeContentHash makes between AddExpressSet and Add.
            return other.Name == Name && other.Description == Description && other.ApplicableOccurrence == ApplicableOccurrence && HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) && RepresentationMaps.ContentEquals(other.RepresentationMaps) && other.Tag == Tag && other.ElementType == ElementType && other.PredefinedType == PredefinedType;
        }

        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcPileTypeEnum> predefinedType_10)
        {
            var hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            ImportIO.Add(hash, tag_8);
            ImportIO.Add(hash, elementType_9);
            // The data tag is always hashed but the enum value only when the tag is Value, so two
            // entries with the same non-Value tag hash alike whatever enum value they hold.
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) {
                hash.Add((byte)predefinedType_10.Value);
            }
            return hash.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence, so this type names no entity that it attaches to as an
        /// add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, each referenced attribute is resolved through the database
        /// with addOns passed down, so the result depends on the referenced data and not only on
        /// the stored ids.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 hash = new Crc32();
            hash.AddDeepHash((IfcDataStorage)Database, Name, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, Description, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, RepresentationMaps, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, Tag, addOns);
            hash.AddDeepHash((IfcDataStorage)Database, ElementType, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) {
                hash.Add((byte)PredefinedType.Value);
            }
            List<IfcId> thisAddOns;
            // When addOns is null or has no list for this id, null is passed to DeepHashExpressSet
            // in place of a list.
            thisAddOns = addOns != null && addOns.TryGetValue(IfcId, out thisAddOns) ? thisAddOns : null;
            hash.Add(Database.DeepHashExpressSet(thisAddOns, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Compares against another pile type that may live in a different database, attribute by
        /// attribute in the same order as DeepHash, returning false at the first mismatch.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if(item == null) return false;
            if(!(item is IfcPileType other)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns)) return false;
            if(!((IfcDataStorage)Database).DeepEquals(ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns)) return false;
            // The enum has nothing to resolve, so it is compared by value.
            if(PredefinedType != other.PredefinedType) return false;
            List<IfcId> thisAddOnsAddOn;
            // Each side looks up its add-on list under its own id in its own dictionary; a missing
            // dictionary or entry becomes null before the final set comparison.
            thisAddOnsAddOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out thisAddOnsAddOn) ? thisAddOnsAddOn : null;
            List<IfcId> itemAddOnsAddOn;
            itemAddOnsAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out itemAddOnsAddOn) ? itemAddOnsAddOn : null;
            return Database.DeepEqualsExpressSet(thisAddOnsAddOn, thisAddOns, other.Database, itemAddOnsAddOn, itemAddOns, true);
        }
    }
}
