/*
 * Defines the IFC 2x3 cable carrier segment type entity, which holds the inherited type fields
 * plus a predefined-type enum entry, and is registered in an IfcDatabase when built through its
 * public constructor. Instances come from Spawn, from STEP attribute parsing in
 * TryCableCarrierSegmentTypeFromIfcString, or from AddCopyTo into another database. ToString
 * writes the entity back as a STEP line. The comparison members come in two tiers: SameData,
 * SameContent and ComputeContentHash look only at this entity's own fields, while DeepHash and
 * DeepEquals follow referenced ids through the database and also take in the add-on lists keyed by
 * this entity's id.
 */
namespace NotIfc.Ifc2x3
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Obtevia;
    using static ImportIO;

    public sealed class IfcCableCarrierSegmentType : IfcFlowSegmentType
    {
        /// <summary>
        /// Enum entry whose Data flag tells a set value from an unset one, so the hash and compare
        /// code below check Data before Value.
        /// </summary>
        public readonly Entry<IfcCableCarrierSegmentTypeEnum> PredefinedType;

        #region StaticHelpers
        /// <summary>
        /// Class id for this concrete entity, used in place of runtime type checks wherever the id
        /// is read.
        /// </summary>
        public override IfcClassId ClassId() => IfcClassId.IfcCableCarrierSegmentType;
        #endregion

        #region Constructor
        /// <summary>
        /// Computes the content hash from the content fields before chaining, then registers the
        /// new instance with AddToDatabase. Every caller of this constructor therefore adds an
        /// entity to the database, including the parser and AddCopyTo.
        /// </summary>
        public IfcCableCarrierSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
            {
                AddToDatabase();
            }
        /// <summary>
        /// Does not register with the database; it only stores the fields and hands the precomputed
        /// hash to the base.
        /// </summary>
        private IfcCableCarrierSegmentType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            this.PredefinedType = predefinedType_10;
        }
        /// <summary>
        /// Creates and registers a new entity with a fresh id one above the database's current
        /// maximum. For example, if MaxIfcId returns 41, the new entity gets id 42.
        /// </summary>
        public static IfcCableCarrierSegmentType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10)
        {
            // A GlobalId already in the database makes this throw before any id is taken or
            // anything is added.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
            {
                throw new System.Exception($"IfcCableCarrierSegmentType.Spawn : database already contains guid {globalId_1.IfcGuid}");
            }

            return new IfcCableCarrierSegmentType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }
        #endregion

        #region Static Import/Export
        /// <summary>
        /// Parses positional STEP attributes. Index 0 is skipped because the GlobalId arrives
        /// already parsed, so indices 1 to 9 map to owner history through predefined type. A
        /// missing trailing index is read as "$", the STEP unset marker. For example, a list of 6
        /// items fills indices 6 to 9 with "$". A parse failure logs an error, puts in an unset
        /// entry and sets the flag false. The entity is still built and registered, so the caller
        /// gets a partial object together with the false flag.
        /// </summary>
        public static (bool, IfcBase) TryCableCarrierSegmentTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool result = true;
            var data1 = data.Count > 1 ? data[1] : "$";
            Entry<IfcId> element1;
            if (!ImportIO.TryFromIfcString(data1, out element1))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcCableCarrierSegmentType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data1}");
                element1 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data2 = data.Count > 2 ? data[2] : "$";
            Entry<IfcId> element2;
            if (!ImportIO.TryFromIfcString(data2, out element2))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcCableCarrierSegmentType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data2}");
                element2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data3 = data.Count > 3 ? data[3] : "$";
            Entry<IfcId> element3;
            if (!ImportIO.TryFromIfcString(data3, out element3))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcCableCarrierSegmentType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data3}");
                element3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data4 = data.Count > 4 ? data[4] : "$";
            Entry<IfcId> element4;
            if (!ImportIO.TryFromIfcString(data4, out element4))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcCableCarrierSegmentType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data4}");
                element4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data5 = data.Count > 5 ? data[5] : "$";
            Entry<ReadOnlyCollection<IfcId>> element5;
            if (!ImportIO.TryFromIfcString(data5, out element5))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcCableCarrierSegmentType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {data5}");
                // Uses the shared empty id collection rather than null, so later set comparison
                // and hashing never see a null list.
                element5 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var data6 = data.Count > 6 ? data[6] : "$";
            Entry<ReadOnlyCollection<IfcId>> element6;
            if (!ImportIO.TryFromIfcString(data6, out element6))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcCableCarrierSegmentType {ImportIO.ToIfcString(id)} : Cannot parse Entry<ReadOnlyCollection<IfcId>> from {data6}");
                element6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            var data7 = data.Count > 7 ? data[7] : "$";
            Entry<IfcId> element7;
            if (!ImportIO.TryFromIfcString(data7, out element7))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcCableCarrierSegmentType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data7}");
                element7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data8 = data.Count > 8 ? data[8] : "$";
            Entry<IfcId> element8;
            if (!ImportIO.TryFromIfcString(data8, out element8))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcCableCarrierSegmentType {ImportIO.ToIfcString(id)} : Cannot parse Entry<IfcId> from {data8}");
                element8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            var data9 = data.Count > 9 ? data[9] : "$";
            Entry<IfcCableCarrierSegmentTypeEnum> element9;
            if (!ImportIO.TryFromIfcString(data9, out element9))
            {
                result = false;
                Messages.Handle(Messages.Type.Error, $"IfcCableCarrierSegmentType {ImportIO.ToIfcString(id)} : Cannot parse Entry<Ifc2x3.IfcCableCarrierSegmentTypeEnum> from {data9}");
                // NULL enum member with Data marked Null, matching how an unset predefined type is
                // hashed and compared.
                element9 = new Entry<IfcCableCarrierSegmentTypeEnum>(DataEntry.Null, IfcCableCarrierSegmentTypeEnum.NULL);
            }
            // Element order here must match the constructor's parameter order, because every
            // element before the enum has the same Entry type and a swap would still compile.
            return (result, new IfcCableCarrierSegmentType(database, id, globalId_1, element1, element2, element3, element4, element5, element6, element7, element8, element9));
        }
        #endregion

        #region Export
        /// <summary>
        /// Select-typed attributes go through SelectToIfcString with the database, while plain
        /// references, sets and the enum use ToIfcString. Attribute order follows the parse order
        /// in TryCableCarrierSegmentTypeFromIfcString.
        /// </summary>
        public override string ToString() => $"{ImportIO.ToIfcString(this.IfcId)}= IFCCABLECARRIERSEGMENTTYPE({(global::ImportIO.ToIfcString(GlobalId))},{ImportIO.ToIfcString(OwnerHistory)},{ImportIO.SelectToIfcString(Name, Database)},{ImportIO.SelectToIfcString(Description, Database)},{ImportIO.SelectToIfcString(ApplicableOccurrence, Database)},{ImportIO.ToIfcString(HasPropertySets)},{ImportIO.ToIfcString(RepresentationMaps)},{ImportIO.SelectToIfcString(Tag, Database)},{ImportIO.SelectToIfcString(ElementType, Database)},{ImportIO.ToIfcString(PredefinedType)});";

        /// <summary>
        /// Defers entirely to the base class, since the only field added here is an enum that
        /// refers to no entity.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();
        #endregion

        #region CopyTo
        /// <summary>
        /// Maps the entity's own id and every id-bearing field through the map, then builds the
        /// copy with the public constructor, which registers it in the other database. GlobalId and
        /// PredefinedType are passed unchanged because they hold no database id.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var newId = this.IfcId.IfcIdCopy(map);
            var newOwnerHistory = this.OwnerHistory.IfcIdCopy(map);
            var newName = this.Name.IfcIdCopy(map);
            var newDescription = this.Description.IfcIdCopy(map);
            var newApplicableOccurrence = this.ApplicableOccurrence.IfcIdCopy(map);
            var newHasPropertySets = this.HasPropertySets.IfcIdCopy(map);
            var newRepresentationMaps = this.RepresentationMaps.IfcIdCopy(map);
            var newTag = this.Tag.IfcIdCopy(map);
            var newElementType = this.ElementType.IfcIdCopy(map);
            new IfcCableCarrierSegmentType(other, newId, this.GlobalId, newOwnerHistory, newName, newDescription, newApplicableOccurrence, newHasPropertySets, newRepresentationMaps, newTag, newElementType, this.PredefinedType);
        }

        #endregion

        #region Compare
        /// <summary>
        /// Full equality: GlobalId and OwnerHistory plus everything SameContent checks, comparing
        /// ids as they stand without following them.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item != null && item is IfcCableCarrierSegmentType typedItem)
            {
                return this.GlobalId == typedItem.GlobalId && this.OwnerHistory == typedItem.OwnerHistory && this.SameContent(typedItem);
            }
            return false;
        }
        /// <summary>
        /// Leaves out GlobalId and OwnerHistory, so two entities that differ only in identity or
        /// ownership count as equal. HasPropertySets uses set comparison and RepresentationMaps
        /// uses ContentEquals; ComputeContentHash uses the same split so that equal content yields
        /// equal hashes.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item != null && item is IfcCableCarrierSegmentType typedItem)
            {
                return this.Name == typedItem.Name && this.Description == typedItem.Description && this.ApplicableOccurrence == typedItem.ApplicableOccurrence && this.HasPropertySets.ContentEqualsExpressSet(typedItem.HasPropertySets) && this.RepresentationMaps.ContentEquals(typedItem.RepresentationMaps) && this.Tag == typedItem.Tag && this.ElementType == typedItem.ElementType && this.PredefinedType == typedItem.PredefinedType;
            }
            return false;
        }

        /// <summary>
        /// Hashes the same fields that SameContent compares, in declaration order. A set entry and
        /// an unset one differ by the Data byte. For example, a set value and an unset entry are
        /// told apart by that byte even when the stored enum value is the same.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCableCarrierSegmentTypeEnum> predefinedType_10)
        {
            var hash = new Crc32();
            hash.Add(name_3);
            hash.Add(description_4);
            hash.Add(applicableOccurrence_5);
            hash.AddExpressSet(hasPropertySets_6);
            hash.Add(representationMaps_7);
            hash.Add(tag_8);
            hash.Add(elementType_9);
            hash.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value)
            {
                hash.Add((byte)predefinedType_10.Value);
            }
            return hash.Inverse;
        }
        /// <summary>
        /// An entity of this type is never an add-on to another entity.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();
        /// <summary>
        /// Unlike ComputeContentHash, this hashes each reference through the database, so
        /// structurally equal graphs with different ids hash alike. It also folds in this entity's
        /// add-on list as a set. When the dictionary is null or has no entry for this id, a null
        /// list is hashed.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var hash = new Crc32();
            hash.AddDeepHash(this.Database, this.Name, addOns);
            hash.AddDeepHash(this.Database, this.Description, addOns);
            hash.AddDeepHash(this.Database, this.ApplicableOccurrence, addOns);
            hash.AddDeepHashExpressSet(this.Database, this.HasPropertySets, addOns);
            hash.AddDeepHash(this.Database, this.RepresentationMaps, addOns);
            hash.AddDeepHash(this.Database, this.Tag, addOns);
            hash.AddDeepHash(this.Database, this.ElementType, addOns);
            hash.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value)
            {
                hash.Add((byte)this.PredefinedType.Value);
            }
            List<IfcId> addOnsForThis;
            // The null check comes first because TryGetValue on a null dictionary would throw.
            addOnsForThis = addOns is not null && addOns.TryGetValue(this.IfcId, out var thisAddOns) ? thisAddOns : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(this.Database, addOnsForThis, addOns, true));
            return hash.Inverse;
        }

        /// <summary>
        /// Deep counterpart of SameContent, and the equality that DeepHash must agree with. It
        /// returns at the first field whose referenced graphs differ across the two databases. The
        /// enum is compared directly because it holds no reference. GlobalId and OwnerHistory are
        /// not compared.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null)
            {
                return false;
            }
            if (item is not IfcCableCarrierSegmentType typedItem)
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.Name, thisAddOns, typedItem.Database, typedItem.Name, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.Description, thisAddOns, typedItem.Database, typedItem.Description, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.ApplicableOccurrence, thisAddOns, typedItem.Database, typedItem.ApplicableOccurrence, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEqualsExpressSet(this.HasPropertySets, thisAddOns, typedItem.Database, typedItem.HasPropertySets, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.RepresentationMaps, thisAddOns, typedItem.Database, typedItem.RepresentationMaps, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.Tag, thisAddOns, typedItem.Database, typedItem.Tag, itemAddOns))
            {
                return false;
            }
            if (!this.Database.DeepEquals(this.ElementType, thisAddOns, typedItem.Database, typedItem.ElementType, itemAddOns))
            {
                return false;
            }
            if (this.PredefinedType != typedItem.PredefinedType)
            {
                return false;
            }
            // Looks up each side's add-ons in its own dictionary by its own id, because the two
            // entities can live in different databases with different ids.
            var addOnsForThis = thisAddOns is not null && thisAddOns.TryGetValue(this.IfcId, out var thisAddOnsVal) ? thisAddOnsVal : null;
            var addOnsForItem = itemAddOns is not null && itemAddOns.TryGetValue(typedItem.IfcId, out var itemAddOnsVal) ? itemAddOnsVal : null;
            // The add-on lists are compared as sets, matching the set hashing at the end of
            // DeepHash.
            return this.Database.DeepEqualsExpressSet(addOnsForThis, thisAddOns, typedItem.Database, addOnsForItem, itemAddOns, true);
        }
        #endregion
    }
}
