/*
 * Represents one IFCSUBCONTRACTRESOURCETYPE record held in an IfcDatabase. Its twelve attributes
 * are stored as Entry values: most are references to other records by IfcId, and PredefinedType is
 * an enumeration. Spawn, the string import and AddCopyTo all create instances through the public
 * constructor, which computes a CRC32 content hash and registers the object with AddToDatabase.
 * ToString writes the record back in the same comma-separated attribute order that the import
 * reads. SameContent, ComputeContentHash, DeepHash and DeepEquals all cover the same ten
 * attributes that follow GlobalId and OwnerHistory, so content comparison and hashing stay
 * consistent.
 */
namespace NotIfc.Ifc4x3Add2
{
    using Obtevia;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System;
    using System.Linq;
    /// <summary>
    /// Sealed subtype of IfcConstructionResourceType. The base class holds the first eleven
    /// attributes, from globalId to baseQuantity, and this class adds only PredefinedType.
    /// </summary>
    public sealed class
    IfcSubContractResourceType : IfcConstructionResourceType
    {
        /// <summary>
        /// Enumeration attribute that holds no IfcId, so AddCopyTo passes it on unchanged and
        /// ReferencedIfcIds adds nothing for it.
        /// </summary>
        public readonly Entry<IfcSubContractResourceTypeEnum> PredefinedType;

        //--------------------------------------------------
        #region IfcBase methods
        public override IfcClassId ClassId() { return IfcClassId.IfcSubContractResourceType; }
        #endregion

        //--------------------------------------------------
        #region Constructors
        public
        IfcSubContractResourceType(
          IfcDatabase database
        , IfcId id
        , QGuid globalId_1
        , Entry<IfcId> ownerHistory_2
        , Entry<IfcId> name_3
        , Entry<IfcId> description_4
        , Entry<IfcId> applicableOccurrence_5
        , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
        , Entry<IfcId> identification_7
        , Entry<IfcId> longDescription_8
        , Entry<IfcId> resourceType_9
        , Entry<ReadOnlyCollection<IfcId>> baseCosts_10
        , Entry<IfcId> baseQuantity_11
        , Entry<IfcSubContractResourceTypeEnum> predefinedType_12
        ) : this(
          database, id, globalId_1, ownerHistory_2, name_3, description_4
        , applicableOccurrence_5, hasPropertySets_6, identification_7
        , longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11
        , predefinedType_12, ComputeContentHash(
        name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12))
        {
            // Registration happens here and not in the private constructor, so every path through
            // the public constructor puts the object into its database as a side effect.
            AddToDatabase();
        }
        /// <summary>
        /// Takes the precomputed content hash and only assigns fields; it never calls
        /// AddToDatabase, so an object built only through it stays outside the database.
        /// </summary>
        private IfcSubContractResourceType(
            IfcDatabase database
          , IfcId id
          , QGuid globalId_1
          , Entry<IfcId> ownerHistory_2
          , Entry<IfcId> name_3
          , Entry<IfcId> description_4
          , Entry<IfcId> applicableOccurrence_5
          , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
          , Entry<IfcId> identification_7
          , Entry<IfcId> longDescription_8
          , Entry<IfcId> resourceType_9
          , Entry<ReadOnlyCollection<IfcId>> baseCosts_10
          , Entry<IfcId> baseQuantity_11
          , Entry<IfcSubContractResourceTypeEnum> predefinedType_12
          , uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4
          , applicableOccurrence_5, hasPropertySets_6, identification_7
          , longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11
          , contentHash)
        {
            PredefinedType = predefinedType_12;
        }

        /// <summary>
        /// Creates a brand new record in db. The guid must not already be present, and the id is
        /// one above the current largest: if MaxIfcId returns 57, the new record gets id 58.
        /// </summary>
        public static IfcSubContractResourceType
        Spawn(
          IfcDatabase db
        , QGuid globalId_1
        , Entry<IfcId> ownerHistory_2
        , Entry<IfcId> name_3
        , Entry<IfcId> description_4
        , Entry<IfcId> applicableOccurrence_5
        , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
        , Entry<IfcId> identification_7
        , Entry<IfcId> longDescription_8
        , Entry<IfcId> resourceType_9
        , Entry<ReadOnlyCollection<IfcId>> baseCosts_10
        , Entry<IfcId> baseQuantity_11
        , Entry<IfcSubContractResourceTypeEnum> predefinedType_12
        )
        {
            // A duplicate guid raises an exception carrying the guid text instead of returning the
            // existing record, unlike IfcSubedge.Spawn, which reuses a record with matching
            // content.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new Exception("IfcSubContractResourceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            return new IfcSubContractResourceType(
            db, new IfcId(db.MaxIfcId() + 1), globalId_1
            , ownerHistory_2, name_3, description_4
            , applicableOccurrence_5, hasPropertySets_6, identification_7
            , longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11
            , predefinedType_12);
        }

        /// <summary>
        /// Builds an instance from the attribute strings of one parsed record and returns a success
        /// flag with it. The guid arrives separately, so parsing starts at data[1] and data[0] is
        /// not read here. Each attribute that fails to parse is logged as an error and replaced by
        /// a Null entry, so an object is created and registered in every case, and the flag tells
        /// whether all attributes parsed.
        /// </summary>
        public static (bool, IfcBase)
        TrySubContractResourceTypeFromIfcString(
          IfcDatabase database
        , IfcId id, QGuid globalId_1, List<string> data)
        {
            var isValid = true;

            // A missing position is read as "$", the STEP token for an unset value, instead of
            // indexing past the list. For example, with data.Count equal to 6, positions 6 to 11
            // all fall back to "$".
            var data1 = (1 < data.Count ? data[1] : "$");
            if (!ImportIO.TryFromIfcString(data1, out Entry<IfcId> ownerHistory_2))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data1));
                // This fallback keeps construction possible: the entry is marked DataEntry.Null
                // and carries IfcId.Null as its payload.
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data2 = (2 < data.Count ? data[2] : "$");
            if (!ImportIO.TryFromIfcString(data2, out Entry<IfcId> name_3))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data2));
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data3 = (3 < data.Count ? data[3] : "$");
            if (!ImportIO.TryFromIfcString(data3, out Entry<IfcId> description_4))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data3));
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data4 = (4 < data.Count ? data[4] : "$");
            if (!ImportIO.TryFromIfcString(data4, out Entry<IfcId> applicableOccurrence_5))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data4));
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data5 = (5 < data.Count ? data[5] : "$");
            if (!ImportIO.TryFromIfcString(data5, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data5));
                // List-valued attributes fall back to an empty collection instead of a null id.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            var data6 = (6 < data.Count ? data[6] : "$");
            if (!ImportIO.TryFromIfcString(data6, out Entry<IfcId> identification_7))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data6));
                identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data7 = (7 < data.Count ? data[7] : "$");
            if (!ImportIO.TryFromIfcString(data7, out Entry<IfcId> longDescription_8))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data7));
                longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data8 = (8 < data.Count ? data[8] : "$");
            if (!ImportIO.TryFromIfcString(data8, out Entry<IfcId> resourceType_9))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data8));
                resourceType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data9 = (9 < data.Count ? data[9] : "$");
            if (!ImportIO.TryFromIfcString(data9, out Entry<ReadOnlyCollection<IfcId>> baseCosts_10))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + data9));
                baseCosts_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            var data10 = (10 < data.Count ? data[10] : "$");
            if (!ImportIO.TryFromIfcString(data10, out Entry<IfcId> baseQuantity_11))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + data10));
                baseQuantity_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            var data11 = (11 < data.Count ? data[11] : "$");
            if (!ImportIO.TryFromIfcString(data11, out Entry<IfcSubContractResourceTypeEnum> predefinedType_12))
            {
                isValid = false;
                Messages.Handle(Messages.Type.Error, "IfcSubContractResourceType " + (ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcSubContractResourceTypeEnum> from " + data11));
                // The enum fallback pairs DataEntry.Null with the enum's NULL member.
                predefinedType_12 = new Entry<IfcSubContractResourceTypeEnum>(DataEntry.Null, IfcSubContractResourceTypeEnum.NULL);
            }


            // The object is constructed, and therefore registered, even when isValid is false, so
            // the caller must decide from the flag what to do with it.
            return (isValid, new IfcSubContractResourceType(
              database, id, globalId_1, ownerHistory_2, name_3, description_4
            , applicableOccurrence_5, hasPropertySets_6, identification_7
            , longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11
            , predefinedType_12));
        }

        #endregion

        /// <summary>
        /// Produces the form "id= IFCSUBCONTRACTRESOURCETYPE(attributes);", with attributes in the
        /// same order the import reads them.
        /// </summary>
        public override string ToString()
        {
            // Name, Description, ApplicableOccurrence, Identification, LongDescription and
            // ResourceType are written through SelectToIfcString with the database, while the
            // remaining references use plain ToIfcString.
            return ImportIO.ToIfcString(IfcId) +
                "= IFCSUBCONTRACTRESOURCETYPE(" +
                global::ImportIO.ToIfcString(GlobalId) + "," +
                ImportIO.ToIfcString(OwnerHistory) + "," +
                ImportIO.SelectToIfcString(Name, Database) + "," +
                ImportIO.SelectToIfcString(Description, Database) + "," +
                ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," +
                ImportIO.ToIfcString(HasPropertySets) + "," +
                ImportIO.SelectToIfcString(Identification, Database) + "," +
                ImportIO.SelectToIfcString(LongDescription, Database) + "," +
                ImportIO.SelectToIfcString(ResourceType, Database) + "," +
                ImportIO.ToIfcString(BaseCosts) + "," +
                ImportIO.ToIfcString(BaseQuantity) + "," +
                ImportIO.ToIfcString(PredefinedType) +
                ");";
        }

        /// <summary>
        /// Adds no ids of its own, since PredefinedType is not a reference; the referenced ids all
        /// come from the base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this record in another database. Its own id and every reference are translated
        /// through map with IfcIdCopy, while GlobalId and PredefinedType are carried over as they
        /// are.
        /// </summary>
        public override void
        AddCopyTo(
          Dictionary<IfcId, IfcId> map
        , IfcDatabase other
        )
        {
            var ifcId = IfcId.IfcIdCopy(map);
            var OwnerHistory_0 = OwnerHistory.IfcIdCopy(map);
            var Name_1 = Name.IfcIdCopy(map);
            var Description_2 = Description.IfcIdCopy(map);
            var ApplicableOccurrence_3 = ApplicableOccurrence.IfcIdCopy(map);
            var HasPropertySets_4 = HasPropertySets.IfcIdCopy(map);
            var Identification_5 = Identification.IfcIdCopy(map);
            var LongDescription_6 = LongDescription.IfcIdCopy(map);
            var ResourceType_7 = ResourceType.IfcIdCopy(map);
            var BaseCosts_8 = BaseCosts.IfcIdCopy(map);
            var BaseQuantity_9 = BaseQuantity.IfcIdCopy(map);
            // The new object registers itself in other through the public constructor, so
            // discarding the reference loses nothing.
            _ = new IfcSubContractResourceType(
              other, ifcId, GlobalId
            , OwnerHistory_0, Name_1, Description_2
            , ApplicableOccurrence_3, HasPropertySets_4, Identification_5
            , LongDescription_6, ResourceType_7, BaseCosts_8, BaseQuantity_9
            , PredefinedType);
        }

        /// <summary>
        /// Full equality: GlobalId and OwnerHistory must match in addition to everything
        /// SameContent checks.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item != null && item is IfcSubContractResourceType i && GlobalId == i.GlobalId && OwnerHistory == i.OwnerHistory && SameContent(i);
        }

        /// <summary>
        /// Compares only the ten content attributes and ignores GlobalId and OwnerHistory, so two
        /// records with different guids can still have the same content. An item of any other type
        /// gives false.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcSubContractResourceType i)
            {
                // HasPropertySets goes through ContentEqualsExpressSet while BaseCosts goes
                // through ContentEquals, the same split that ComputeContentHash makes with
                // AddExpressSet and Add.
                return
                    Name == i.Name &&
                    Description == i.Description &&
                    ApplicableOccurrence == i.ApplicableOccurrence &&
                    HasPropertySets.ContentEqualsExpressSet(i.HasPropertySets) &&
                    Identification == i.Identification &&
                    LongDescription == i.LongDescription &&
                    ResourceType == i.ResourceType &&
                    BaseCosts.ContentEquals(i.BaseCosts) &&
                    BaseQuantity == i.BaseQuantity &&
                    PredefinedType == i.PredefinedType;
            }
            return false;
        }

        /// <summary>
        /// CRC32 over the same attributes that SameContent compares, in the same order. GlobalId
        /// and OwnerHistory are left out, so the hash tracks content only.
        /// </summary>
        private static uint ComputeContentHash(
          Entry<IfcId> name_3
        , Entry<IfcId> description_4
        , Entry<IfcId> applicableOccurrence_5
        , Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6
        , Entry<IfcId> identification_7
        , Entry<IfcId> longDescription_8
        , Entry<IfcId> resourceType_9
        , Entry<ReadOnlyCollection<IfcId>> baseCosts_10
        , Entry<IfcId> baseQuantity_11
        , Entry<IfcSubContractResourceTypeEnum> predefinedType_12
        )
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            crc32.AddExpressSet(hasPropertySets_6);
            ImportIO.Add(crc32, identification_7);
            ImportIO.Add(crc32, longDescription_8);
            ImportIO.Add(crc32, resourceType_9);
            crc32.Add(baseCosts_10);
            ImportIO.Add(crc32, baseQuantity_11);
            // The enum is hashed as its DataEntry state byte, followed by its value byte only when
            // a value is present. An unset entry therefore adds one byte and a set entry adds two.
            crc32.Add((byte)predefinedType_12.Data);
            if (predefinedType_12.Data == DataEntry.Value)
            {
                crc32.Add((byte)predefinedType_12.Value);
            }
            return crc32.Inverse;
        }
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Structural hash. Instead of hashing raw ids as ComputeContentHash does, each reference
        /// goes through AddDeepHash with Database and addOns. The enum is mixed in as in
        /// ComputeContentHash, and the hash of the add-on list stored for this IfcId comes last.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            crc32.AddDeepHash(Database, Name, addOns);
            crc32.AddDeepHash(Database, Description, addOns);
            crc32.AddDeepHash(Database, ApplicableOccurrence, addOns);
            crc32.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            crc32.AddDeepHash(Database, Identification, addOns);
            crc32.AddDeepHash(Database, LongDescription, addOns);
            crc32.AddDeepHash(Database, ResourceType, addOns);
            crc32.AddDeepHash(Database, BaseCosts, addOns);
            crc32.AddDeepHash(Database, BaseQuantity, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value)
            {
                crc32.Add((byte)PredefinedType.Value);
            }
            List<IfcId> AddOns;
            // If addOns is null or has no entry for this IfcId, AddOns stays null, and
            // DeepHashExpressSet is then called with null.
            AddOns = addOns != null && addOns.TryGetValue(this.IfcId, out AddOns) ? AddOns : null;
            crc32.Add(Database.DeepHashExpressSet(AddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash and returns false at the first mismatch. Each reference is compared
        /// through Database.DeepEquals against the other object's database, PredefinedType is
        /// compared directly, and the add-on lists for both sides are compared last.
        /// </summary>
        public override bool DeepEquals(
          Dictionary<IfcId, List<IfcId>> thisAddOns
        , IIfcBase item
        , Dictionary<IfcId, List<IfcId>> itemAddOns
        , bool callAsAddOn)
        {
            // A null item or an item of another type is never equal.
            if (item == null) { return false; }
            if (!(item is IfcSubContractResourceType))
            {
                return false;
            }
            var other = item as IfcSubContractResourceType;
            if (!Database.DeepEquals(Name, thisAddOns, other.Database, other.Name, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Description, thisAddOns, other.Database, other.Description, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) { return false; }
            // HasPropertySets uses the set variant here, as it does in DeepHash and SameContent.
            if (!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) { return false; }
            if (!Database.DeepEquals(Identification, thisAddOns, other.Database, other.Identification, itemAddOns)) { return false; }
            if (!Database.DeepEquals(LongDescription, thisAddOns, other.Database, other.LongDescription, itemAddOns)) { return false; }
            if (!Database.DeepEquals(ResourceType, thisAddOns, other.Database, other.ResourceType, itemAddOns)) { return false; }
            if (!Database.DeepEquals(BaseCosts, thisAddOns, other.Database, other.BaseCosts, itemAddOns)) { return false; }
            if (!Database.DeepEquals(BaseQuantity, thisAddOns, other.Database, other.BaseQuantity, itemAddOns)) { return false; }
            if (PredefinedType != other.PredefinedType) { return false; }
            List<IfcId> AddOns;
            // Each side looks up its add-ons in its own dictionary by its own id, and gets null
            // when the dictionary or the key is missing.
            AddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out AddOns) ? AddOns : null;
            List<IfcId> OthersAddOns;
            OthersAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out OthersAddOns) ? OthersAddOns : null;
            return Database.DeepEqualsExpressSet(AddOns, thisAddOns, other.Database, OthersAddOns, itemAddOns, true);
        }
    }
}
