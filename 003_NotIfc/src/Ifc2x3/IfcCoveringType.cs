/*
 * Holds one covering-type record of the IFC 2x3 schema inside an IfcDatabase, keeping the
 * predefined covering kind on top of the attributes handled by IfcBuildingElementType. New records
 * come from Spawn, from STEP text through TryCoveringTypeFromIfcString, or from AddCopyTo into
 * another database, and all three go through the public constructor, which hashes the content and
 * then calls AddToDatabase. ToString writes the attributes back in the same positional order the
 * parser reads them. SameData and SameContent compare attribute values directly, while DeepHash
 * and DeepEquals follow referenced ids through each record's own database and also take in add-on
 * lists keyed by IfcId.
 */
namespace NotIfc.Ifc2x3
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Collections.ObjectModel;
    using Obtevia;
    
    public sealed class IfcCoveringType : IfcBuildingElementType
    {
        /// <summary>
        /// Tenth and last attribute. It is assigned only in the private constructor and is read by
        /// ToString, SameContent, ComputeContentHash, DeepHash and DeepEquals.
        /// </summary>
        public readonly Entry< IfcCoveringTypeEnum > PredefinedType;

        /// <summary>
        /// Returns the enum tag for this class, so callers can tell the record type without a type
        /// test.
        /// </summary>
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCoveringType;
        } 

        /// <summary>
        /// Computes the content hash from attributes 3 to 10 before chaining to the private
        /// constructor. GlobalId and OwnerHistory are left out of the hash, just as SameContent
        /// leaves them out, so two records differing only in those two get equal hashes.
        /// </summary>
        public IfcCoveringType(IfcDatabase database, IfcId id
             , Obtevia.QGuid globalId_1
             , Entry< IfcId > ownerHistory_2
             , Entry< IfcId > name_3
             , Entry< IfcId > description_4
             , Entry< IfcId > applicableOccurrence_5
             , Entry< ReadOnlyCollection< IfcId > > hasPropertySets_6
             , Entry< ReadOnlyCollection< IfcId > > representationMaps_7
             , Entry< IfcId > tag_8
             , Entry< IfcId > elementType_9
             , Entry< IfcCoveringTypeEnum > predefinedType_10
         ) : this(database, id, 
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
             ComputeContentHash(
             name_3,
             description_4,
             applicableOccurrence_5,
             hasPropertySets_6,
             representationMaps_7,
             tag_8,
             elementType_9,
             predefinedType_10)
         ) 
        {
            // The private constructor's body, including the PredefinedType assignment, has already
            // run at this point, so the record is fully set before AddToDatabase sees it.
            AddToDatabase();   
        }
        
        /// <summary>
        /// Reached only through the public constructor, which supplies the precomputed hash. The
        /// base constructor stores the inherited attributes and the hash, and this body adds the
        /// one attribute of its own.
        /// </summary>
        private IfcCoveringType(IfcDatabase database, IfcId id
             , Obtevia.QGuid globalId_1
             , Entry< IfcId > ownerHistory_2
             , Entry< IfcId > name_3
             , Entry< IfcId > description_4
             , Entry< IfcId > applicableOccurrence_5
             , Entry< ReadOnlyCollection< IfcId > > hasPropertySets_6
             , Entry< ReadOnlyCollection< IfcId > > representationMaps_7
             , Entry< IfcId > tag_8
             , Entry< IfcId > elementType_9
             , Entry< IfcCoveringTypeEnum > predefinedType_10
             , UInt32 contentHash
         ) : base
        (database, id, 
             globalId_1,
             ownerHistory_2,
             name_3,
             description_4,
             applicableOccurrence_5,
             hasPropertySets_6,
             representationMaps_7,
             tag_8,
             elementType_9,
             contentHash) 
        {
            // Stored as given, with no check on whether it holds a value or a null marker.
            this.PredefinedType = predefinedType_10;
        }
        
        /// <summary>
        /// Spawns a new IfcCoveringType and adds it to the database.
        /// </summary>
        
        public static new IfcCoveringType Spawn(IfcDatabase db
             , Obtevia.QGuid globalId_1
             , Entry< IfcId > ownerHistory_2
             , Entry< IfcId > name_3
             , Entry< IfcId > description_4
             , Entry< IfcId > applicableOccurrence_5
             , Entry< ReadOnlyCollection< IfcId > > hasPropertySets_6
             , Entry< ReadOnlyCollection< IfcId > > representationMaps_7
             , Entry< IfcId > tag_8
             , Entry< IfcId > elementType_9
             , Entry< IfcCoveringTypeEnum > predefinedType_10)
        {
            // A guid may appear only once per database. Spawning a duplicate throws before any id
            // is taken or anything is added.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new Exception("IfcCoveringType.Spawn : database already contains guid " + globalId_1.IfcGuid);

            // The new id is one above the current maximum. For example, if MaxIfcId() returns 41,
            // the record gets id 42. The public constructor then adds it to db.
            return new IfcCoveringType(db, new IfcId(db.MaxIfcId()+1), 
                globalId_1,
                ownerHistory_2,
                name_3,
                description_4,
                applicableOccurrence_5,
                hasPropertySets_6,
                representationMaps_7,
                tag_8,
                elementType_9,
                predefinedType_10);
        }

        /// <summary>
        /// Tries to construct an IfcCoveringType from STEP data. 
        /// If construction fails, the reason is added to the messages.
        /// </summary>
        
        public static new (bool, IfcBase) TryCoveringTypeFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<String> data)
        {
            // Turns false if any attribute fails to parse. Parsing still goes on, so every bad
            // attribute gets its own error message.
            var can = true;

            Entry<IfcId> ownerHistory_2;
            // data holds the STEP attributes by position. Index 0 would be GlobalId, which the
            // caller has already parsed into globalId_1, so attribute n is read from index n-1. A
            // short list falls back to "$", the STEP unset marker. With four entries, for example,
            // every attribute from index 4 on is read as "$".
            String o_2 = (1 < data.Count) ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(o_2, out ownerHistory_2))
            {
                can = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o_2);
                // On failure the attribute becomes a null entry, so a record can still be built
                // and the remaining attributes parsed.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            
            Entry<IfcId> name_3;
            String o_3 = (2 < data.Count) ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(o_3, out name_3))
            {
                can = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o_3);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            
            Entry<IfcId> description_4;
            String o_4 = (3 < data.Count) ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(o_4, out description_4))
            {
                can = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o_4);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            
            Entry<IfcId> applicableOccurrence_5;
            String o_5 = (4 < data.Count) ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(o_5, out applicableOccurrence_5))
            {
                can = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o_5);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6;
            String o_6 = (5 < data.Count) ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(o_6, out hasPropertySets_6))
            {
                can = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + o_6);
                // Collection attributes fall back to a null entry around the shared empty id
                // collection rather than a null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7;
            String o_7 = (6 < data.Count) ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(o_7, out representationMaps_7))
            {
                can = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + o_7);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            
            Entry<IfcId> tag_8;
            String o_8 = (7 < data.Count) ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(o_8, out tag_8))
            {
                can = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o_8);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            
            Entry<IfcId> elementType_9;
            String o_9 = (8 < data.Count) ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(o_9, out elementType_9))
            {
                can = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + o_9);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            Entry<IfcCoveringTypeEnum> predefinedType_10;
            String o_10 = (9 < data.Count) ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(o_10, out predefinedType_10))
            {
                can = false;
                Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCoveringType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcCoveringTypeEnum> from " + o_10);
                // The enum attribute falls back to a null entry holding IfcCoveringTypeEnum.NULL.
                predefinedType_10 = new Entry<IfcCoveringTypeEnum>(DataEntry.Null, IfcCoveringTypeEnum.NULL);
            }
            
            // The record is constructed, and so added to the database through the public
            // constructor, even when can is false. The flag only tells the caller whether every
            // attribute parsed.
            return (can, new IfcCoveringType(database, id, 
             globalId_1,
             ownerHistory_2,
             name_3,
             description_4,
             applicableOccurrence_5,
             hasPropertySets_6,
             representationMaps_7,
             tag_8,
             elementType_9,
             predefinedType_10));
        }

        /// <summary>
        /// Writes one STEP instance line in the same attribute order TryCoveringTypeFromIfcString
        /// reads. Name, Description, ApplicableOccurrence, Tag and ElementType go through
        /// SelectToIfcString, which is also given the database, while the other attributes use
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return 
                ImportIO.ToIfcString(this.IfcId) + "= IFCCOVERINGTYPE(" +
                     global::ImportIO.ToIfcString(GlobalId) + "," +
                     ImportIO.ToIfcString(OwnerHistory) + "," +
                     ImportIO.SelectToIfcString(Name , Database) + "," +
                     ImportIO.SelectToIfcString(Description , Database) + "," +
                     ImportIO.SelectToIfcString(ApplicableOccurrence , Database) + "," +
                     ImportIO.ToIfcString(HasPropertySets) + "," +
                     ImportIO.ToIfcString(RepresentationMaps) + "," +
                     ImportIO.SelectToIfcString(Tag , Database) + "," +
                     ImportIO.SelectToIfcString(ElementType , Database) + "," +
                     ImportIO.ToIfcString(PredefinedType) +
                 ");";
        }
        
        /// <summary>
        /// Adds no ids of its own, because PredefinedType is an enum value and not a reference.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        
        /// <summary>
        /// Recreates this record in the other database. map carries old-to-new id pairs, so every
        /// id-valued attribute gets translated, or newly assigned and recorded, through the same
        /// map. GlobalId and PredefinedType are not ids and are passed through unchanged.
        /// Constructing the copy with other as its database adds it there.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = this.IfcId.IfcIdCopy(map); // copy + store in map
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map) ; // copy + store in map if needed
            var name_3 = Name.IfcIdCopy(map) ; // copy + store in map if needed
            var description_4 = Description.IfcIdCopy(map) ; // copy + store in map if needed
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map) ; // copy + store in map if needed
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map) ; // copy + store in map if needed
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map) ; // copy + store in map if needed
            var tag_8 = Tag.IfcIdCopy(map) ; // copy + store in map if needed
            var elementType_9 = ElementType.IfcIdCopy(map) ; // copy + store in map if needed

            // The result is not kept, because the public constructor adds the new record to other
            // itself.
            new IfcCoveringType(other, id,
             GlobalId,
             ownerHistory_2,
             name_3,
             description_4,
             applicableOccurrence_5,
             hasPropertySets_6,
             representationMaps_7,
             tag_8,
             elementType_9,
             PredefinedType) ;
        }
        
        /// <summary>
        /// Key data is GlobalId and OwnerHistory. They are checked first, and only if both match
        /// does the comparison go on to the content attributes.
        /// </summary>
        public override bool SameData(IIfcBase item) 
        {
            if (item == null)
                return false;
            if (!(item is IfcCoveringType))
                return false;
            var other = item as IfcCoveringType;
            
            // Compare all key data
            if (GlobalId != other.GlobalId)
                return false; 
            
            
            if (OwnerHistory != other.OwnerHistory)
                return false; 
            

            return SameContent(other);
        }
        
        /// <summary>
        /// Compares every attribute except GlobalId and OwnerHistory, so two records with different
        /// guids can still count as equal in content.
        /// </summary>
        public override bool SameContent(IIfcBase item) 
        {
            if (item == null)
                return false;
            if (!(item is IfcCoveringType))
                return false;
            var other = item as IfcCoveringType;
            
            // Compare all other attributes
            if (Name != other.Name)
                return false; 
            
            
            if (Description != other.Description)
                return false; 
            
            
            if (ApplicableOccurrence != other.ApplicableOccurrence)
                return false; 
            
            
            // HasPropertySets is compared with the set variant and RepresentationMaps with the
            // plain one. ComputeContentHash pairs the same variants, AddExpressSet and Add, with
            // these two attributes.
            if (!ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets))
                return false;
            
            if (!ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps))
                return false;
            
            
            if (Tag != other.Tag)
                return false; 
            
            
            if (ElementType != other.ElementType)
                return false; 
            
            
            if (PredefinedType != other.PredefinedType)
                return false; 

            return true; // Same content
        }
        
        /// <summary>
        /// Folds the content attributes into a CRC32 in the same order SameContent checks them.
        /// </summary>
        private static UInt32 ComputeContentHash(
             Entry< IfcId > name_3
             , Entry< IfcId > description_4
             , Entry< IfcId > applicableOccurrence_5
             , Entry< ReadOnlyCollection< IfcId > > hasPropertySets_6
             , Entry< ReadOnlyCollection< IfcId > > representationMaps_7
             , Entry< IfcId > tag_8
             , Entry< IfcId > elementType_9
             , Entry< IfcCoveringTypeEnum > predefinedType_10
        ) 
        {
            // The same hash object is passed to each step, so the order of the Add calls decides
            // the result.
            var hash_class = new Obtevia.Crc32();
             
            ImportIO.Add(hash_class, name_3);
                         
            ImportIO.Add(hash_class, description_4);
                         
            ImportIO.Add(hash_class, applicableOccurrence_5);
                         
            hash_class.AddExpressSet(hasPropertySets_6);
                         
            hash_class.Add(representationMaps_7);
                         
            ImportIO.Add(hash_class, tag_8);
                         
            ImportIO.Add(hash_class, elementType_9);
                         
                 
                 // First adds the Data byte of the enum entry, and adds the enum value byte only
                 // when Data is Value. A null or unset entry therefore hashes as its Data byte
                 // alone.
                 hash_class.Add((Byte)predefinedType_10.Data);
                 if (predefinedType_10.Data == DataEntry.Value)
                        hash_class.Add((Byte)predefinedType_10.Value);
        	
            // Returns the Inverse of the accumulated CRC, and this value is handed to the base
            // constructor as the content hash.
            return hash_class.Inverse;
        }
        
        /// <summary>
        /// Returns an empty sequence, so this record is not attached as an add-on to any other
        /// record.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }
        
        /// <summary>
        /// Unlike ComputeContentHash, this follows each referenced id through Database and mixes in
        /// the hash of what it points to, so records with equal content but different ids can hash
        /// alike. GlobalId and OwnerHistory are left out here too.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, Boolean callAsAddOn)
        {
            var hash = new Obtevia.Crc32();
            
            hash.AddDeepHash(Database, Name, addOns);
                         
            
            hash.AddDeepHash(Database, Description, addOns);
                         
            
            hash.AddDeepHash(Database, ApplicableOccurrence, addOns);
                         
            
            hash.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
                    
            
            hash.AddDeepHash(Database, RepresentationMaps, addOns);
                         
            
            hash.AddDeepHash(Database, Tag, addOns);
                         
            
            hash.AddDeepHash(Database, ElementType, addOns);
                    
            
            
             // Hashes the enum the same way as ComputeContentHash: the Data byte always, the value
             // byte only when Data is Value.
             hash.Add((Byte)PredefinedType.Data);
             if (PredefinedType.Data == DataEntry.Value)
                    hash.Add((Byte)PredefinedType.Value);
             // Looks up the add-on list stored under this record's own id. When addOns is null, or
             // has no key for this id, null is passed on.
             var addOn = addOns != null && addOns.TryGetValue(IfcId, out var addOn_) ? addOn_ : null; 
             // The add-on list is hashed with the set variant, and true is passed as the final
             // argument.
             hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOn, addOns, true));
                    
            return hash.Inverse;
        }
        
        
        /// <summary>
        /// Compares content deeply across two possibly different databases, resolving each side's
        /// references in its own database. Like DeepHash, it skips GlobalId and OwnerHistory.
        /// </summary>
        public override Boolean DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, Boolean callAsAddOn)
        {
            if (item == null)
                return false;
            if (!(item is IfcCoveringType))
                return false;

            var other = item as IfcCoveringType;
            
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns))
                return false; 
            
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns))
                return false; 
            
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns))
                return false; 
            
            
            // HasPropertySets again uses the set comparison, matching AddDeepHashExpressSet in
            // DeepHash.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
                return false;
                    
            if (!ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns))
                return false; 
            
            if (!ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns))
                return false; 
            
            if (!ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns))
                return false; 
            

            // The enum holds no references, so it is compared directly, without going through the
            // database.
            if (PredefinedType != other.PredefinedType)
                return false; 
            

            // Each side's add-on list is looked up by its own IfcId in its own dictionary. A
            // missing dictionary or key gives null for that side.
            var addOn = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var addOn_) ? addOn_ : null; 
            var otherAddOn = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out var otherAddOn_) ? otherAddOn_ : null; 
            // The final result comes from comparing the two add-on lists with the set comparison,
            // so a mismatch there alone makes the records unequal.
            return SharedDeepComparison.DeepEqualsExpressSet(Database, addOn, thisAddOns, other.Database, otherAddOn, itemAddOns, true);
        }
    }
}
