/*
 * Represents one IFCFLOWINSTRUMENTTYPE record of an IFC 2x3 model: the nine attributes passed to
 * IfcDistributionControlElementType plus its own PredefinedType enum entry. Instances are made by
 * Spawn, by TryFlowInstrumentTypeFromIfcString during import, or by AddCopyTo into another
 * database. Each of these paths ends in the public constructor, which computes the content hash,
 * chains to the private constructor to store the fields, and then registers the instance. The
 * content hash, SameContent, DeepHash and DeepEquals all cover the eight attributes from Name to
 * PredefinedType and leave out GlobalId and OwnerHistory, so they must be kept in step.
 */
namespace NotIfc.Ifc2x3
{
    using Obtevia;

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;


    public sealed class IfcFlowInstrumentType : IfcDistributionControlElementType
    {
        /// <summary>
        /// Declared here rather than in the base; the entry pairs a DataEntry state with the enum
        /// value, and only the Value state lets the value itself into the hashes.
        /// </summary>
        public readonly Entry<IfcFlowInstrumentTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcFlowInstrumentType;
        /// <summary>
        /// Constructor for a new (non-copy) instance that is added to the database 
        /// </summary>
        public IfcFlowInstrumentType(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcFlowInstrumentTypeEnum> predefinedType_10)
            : this(database, id, 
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
                  ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Runs after the private constructor has stored PredefinedType, so the instance is
            // fully populated when it is registered.
            AddToDatabase();
        }
        
        /// <summary>
        /// Constructor to be used for copy.
        /// Passes the database instance to the other constructor, but does not add the instance to the database.
        /// </summary>
        private IfcFlowInstrumentType(IfcDatabase database, IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcFlowInstrumentTypeEnum> predefinedType_10,
            UInt32 contentHash)
            : base(database, id, 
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
            // The only place PredefinedType is assigned; being readonly it can be set only in a
            // constructor, and this body runs before the public constructor's AddToDatabase.
            this.PredefinedType = predefinedType_10;
        }
        
        /// <summary>
        /// Safe way to get a new instance of this type, checks that the guid is not yet in the database
        /// </summary>
        public static IfcFlowInstrumentType Spawn(IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> applicableOccurrence_5,
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6,
            Entry<ReadOnlyCollection<IfcId>> representationMaps_7,
            Entry<IfcId> tag_8,
            Entry<IfcId> elementType_9,
            Entry<IfcFlowInstrumentTypeEnum> predefinedType_10)
        {
            // A guid that already maps to an id makes Spawn throw instead of adding a second
            // record with the same GlobalId.
            var duplicate = db.GetIfcIdForGuid(globalId_1);
            if (duplicate != null)
                throw new Exception("IfcFlowInstrumentType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // Largest existing id plus one, e.g. a maximum of 117 gives 118.
            IfcId new_id = new IfcId(db.MaxIfcId() + 1);
            return new IfcFlowInstrumentType(db, new_id, 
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
        /// The returned instance is added to the database
        /// </summary>
        public static (bool success, IfcBase item) TryFlowInstrumentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            // Each of the nine remaining attributes is parsed from its own position, data[1] to
            // data[9]; a failure logs an error, clears success and substitutes a Null entry, and
            // parsing goes on so one bad attribute does not hide the others.
            var success = true;
            string orig;
            // Positions past the end of data read as "$", the STEP unset marker; with only 7
            // items, data[7] to data[9] all become "$".
            orig = (1 < data.Count) ? data[1] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> ownerHistory_2))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowInstrumentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (2 < data.Count) ? data[2] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> name_3))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowInstrumentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (3 < data.Count) ? data[3] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> description_4))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowInstrumentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (4 < data.Count) ? data[4] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> applicableOccurrence_5))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowInstrumentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (5 < data.Count) ? data[5] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowInstrumentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + orig);
                // A collection attribute that fails falls back to a Null entry around
                // ImportIO.EmptyIfcIdCollection rather than a null collection.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            orig = (6 < data.Count) ? data[6] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowInstrumentType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + orig);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            orig = (7 < data.Count) ? data[7] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> tag_8))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowInstrumentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (8 < data.Count) ? data[8] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcId> elementType_9))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowInstrumentType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + orig);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            orig = (9 < data.Count) ? data[9] : "$";
            if (false == ImportIO.TryFromIfcString(orig, out Entry<IfcFlowInstrumentTypeEnum> predefinedType_10))
            {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcFlowInstrumentType " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcFlowInstrumentTypeEnum> from " + orig);
                // A failed enum falls back to IfcFlowInstrumentTypeEnum.NULL with the Null state;
                // the message names the enum type with its namespace prefix.
                predefinedType_10 = new Entry<IfcFlowInstrumentTypeEnum>(DataEntry.Null, IfcFlowInstrumentTypeEnum.NULL);
            }
            // Built through the public constructor, so the instance is registered in database even
            // when success is false.
            return (success, new IfcFlowInstrumentType(database, id, 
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
        /// Writes the attributes in the order the parser reads them, PredefinedType last; Name,
        /// Description, ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with
        /// the database, while the two collections and the enum go through plain ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return IfcId.ToIfcString() + '=' + " IFCFLOWINSTRUMENTTYPE" + '(' 
                + global::ImportIO.ToIfcString(GlobalId) + ',' 
                + ImportIO.ToIfcString(OwnerHistory) + ',' 
                + ImportIO.SelectToIfcString(Name, Database) + ',' 
                + ImportIO.SelectToIfcString(Description, Database) + ',' 
                + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ',' 
                + ImportIO.ToIfcString(HasPropertySets) + ',' 
                + ImportIO.ToIfcString(RepresentationMaps) + ',' 
                + ImportIO.SelectToIfcString(Tag, Database) + ',' 
                + ImportIO.SelectToIfcString(ElementType, Database) + ',' 
                + ImportIO.ToIfcString(PredefinedType) + ");";
        }
        
        /// <summary>
        /// Declares no reference beyond the base's, since PredefinedType holds an enum, not an id.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }
        /// <summary>
        /// Every id-bearing attribute, and the record's own id, is translated through map; GlobalId
        /// and PredefinedType are carried over unchanged because neither is an id. The public
        /// constructor then recomputes the hash and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            new IfcFlowInstrumentType(other, id, 
                  GlobalId, 
                  ownerHistory_2, 
                  name_3, 
                  description_4, 
                  applicableOccurrence_5, 
                  hasPropertySets_6, 
                  representationMaps_7, 
                  tag_8, 
                  elementType_9, 
                  PredefinedType);
        }
        /// <summary>
        /// Extends SameContent with GlobalId and OwnerHistory.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item != null 
                && item is IfcFlowInstrumentType other
                && GlobalId == other.GlobalId
                && OwnerHistory == other.OwnerHistory
                && SameContent(other);
        }
        /// <summary>
        /// HasPropertySets is compared with the ExpressSet variant and RepresentationMaps with
        /// plain ContentEquals; the same pairing appears in ComputeContentHash, DeepHash and
        /// DeepEquals and must stay consistent so that records counted equal also hash equal.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item != null 
                && item is IfcFlowInstrumentType other
                && Name == other.Name
                && Description == other.Description
                && ApplicableOccurrence == other.ApplicableOccurrence
                && ImportExtensions.ContentEqualsExpressSet(HasPropertySets, other.HasPropertySets)
                && ImportExtensions.ContentEquals(RepresentationMaps, other.RepresentationMaps)
                && Tag == other.Tag
                && ElementType == other.ElementType
                && PredefinedType == other.PredefinedType;
        }
        
        /// <summary>
        /// Adds the eight content attributes to a CRC32 in declaration order and returns Inverse;
        /// GlobalId and OwnerHistory are left out to match SameContent.
        /// </summary>
        private static UInt32 ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcFlowInstrumentTypeEnum> predefinedType_10)
        {
            var sha = new Crc32();
            ImportIO.Add(sha, name_3);
            ImportIO.Add(sha, description_4);
            ImportIO.Add(sha, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(sha, hasPropertySets_6);
            ImportExtensions.Add(sha, representationMaps_7);
            ImportIO.Add(sha, tag_8);
            ImportIO.Add(sha, elementType_9);
            // The DataEntry state goes in first as a byte, and the enum value, also cast to byte,
            // goes in only when the state is Value; an entry in any other state hashes the same
            // whatever value it carries.
            sha.Add((byte)predefinedType_10.Data);
            if (DataEntry.Value == predefinedType_10.Data)
                sha.Add((byte)predefinedType_10.Value);
            return sha.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence: this type attaches to no other record as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Uses the same attribute order as ComputeContentHash, but each reference is hashed by
        /// AddDeepHash or AddDeepHashExpressSet with the database and the add-on map;
        /// PredefinedType is hashed directly because it refers to nothing.
        /// </summary>
        public override UInt32 DeepHash(Dictionary<IfcId, List<IfcId>> addOns, 
            bool callAsAddOn)
        {
            var sha = new Crc32();
            sha.AddDeepHash(Database, Name, addOns);
            sha.AddDeepHash(Database, Description, addOns);
            sha.AddDeepHash(Database, ApplicableOccurrence, addOns);
            sha.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            sha.AddDeepHash(Database, RepresentationMaps, addOns);
            sha.AddDeepHash(Database, Tag, addOns);
            sha.AddDeepHash(Database, ElementType, addOns);
            sha.Add((byte)PredefinedType.Data);
            if (DataEntry.Value == PredefinedType.Data)
                sha.Add((byte)PredefinedType.Value);
            // The add-on list stored under this id, or null when the map is null or has no such
            // key, is hashed as a set and added last.
            var list = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> found) ? found : null;
            sha.Add(SharedDeepComparison.DeepHashExpressSet(Database, list, addOns, true));
            return sha.Inverse;
        }
        
        /// <summary>
        /// Stops at the first differing attribute, checked in the DeepHash order; each side
        /// resolves its references in its own Database and add-on map, so the two records may come
        /// from different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, 
            IIfcBase item, 
            Dictionary<IfcId, List<IfcId>> itemAddOns, 
            bool callAsAddOn)
        {
            if (item == null) return false;
            if (!(item is IfcFlowInstrumentType other)) return false;
            if (false == Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (false == Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (false == Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (false == Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (false == Database.DeepEquals(RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (false == Database.DeepEquals(Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (false == Database.DeepEquals(ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            // The enum entry holds no reference, so it is compared directly instead of through the
            // database.
            if (PredefinedType != other.PredefinedType) return false;
            // Each record's add-on list is looked up under its own id in its own map, is null when
            // absent, and the two lists are compared as sets as the final check.
            var thisList = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> thisFound) ? thisFound : null;
            var itemList = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> itemFound) ? itemFound : null;
            if (false == SharedDeepComparison.DeepEqualsExpressSet(Database, thisList, thisAddOns, other.Database, itemList, itemAddOns, true)) return false;
            return true;
        }
    }
}
