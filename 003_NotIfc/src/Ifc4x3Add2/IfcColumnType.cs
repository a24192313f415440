/*
 * Represents a column type record in an IfcDatabase and handles construction, registration, import
 * from split attribute strings, export as one text line, copying into another database, and
 * comparison at three depths. The public constructor computes a CRC32 content hash over all
 * attributes except GlobalId and OwnerHistory, passes it to the base class, and only then
 * registers the object. Two attributes are id collections. HasPropertySets always goes through the
 * ExpressSet variants of hashing and comparison, while RepresentationMaps uses the plain variants,
 * and this split is kept alike in ComputeContentHash, SameContent, DeepHash and DeepEquals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;
using System.Collections.ObjectModel;

namespace NotIfc.Ifc4x3Add2 {
    /// <summary>
    /// Adds only PredefinedType; the ten other attributes, including the two collections, are
    /// stored by IfcBuiltElementType.
    /// </summary>
    public sealed class IfcColumnType : IfcBuiltElementType {
        /// <summary>
        /// The DataEntry state and the enum value are kept together, and hashing looks at the value
        /// only when the state is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcColumnTypeEnum> PredefinedType;
    
        public override IfcClassId ClassId() { return IfcClassId.IfcColumnType; }

        /// <summary>
        /// The content hash is computed from the arguments in the constructor chain, before any
        /// field exists, and reaches the base constructor with them.
        /// </summary>
        public IfcColumnType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10)
        : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10)) {
            // Registration happens only after PredefinedType is assigned. Every object built
            // through this constructor is registered, including copies and records with failed
            // attributes.
            AddToDatabase();
        }

        /// <summary>
        /// Receives the finished hash and performs no registration; it is reached only through the
        /// public constructor.
        /// </summary>
        private IfcColumnType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash) {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a column type with a new id. It throws if db already maps globalId_1 to an id,
        /// so this path never registers a guid twice.
        /// </summary>
        public static IfcColumnType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10) {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) {
                throw new Exception("IfcColumnType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            }
            // The id is the largest existing id plus one: with MaxIfcId() at 99, the new object
            // gets id 100.
            return new IfcColumnType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Parses indices 1 to 9 of one record's attribute strings; index 0 is skipped because the
        /// guid is passed in already parsed. Each failed attribute is logged as an error, sets
        /// success to false and gets a null fallback. Parsing continues through the last attribute,
        /// and the object is always constructed and registered.
        /// </summary>
        public static (bool success, IfcBase item) TryColumnTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            bool success = true;
            string s;
            // A short list is padded with "$". For Count 7, indices 7, 8 and 9 read "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                // The collection fallback pairs the Null state with ImportIO.EmptyIfcIdCollection,
                // so the entry is marked unset while still holding a collection object.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> representationMaps_7)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> tag_8)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                tag_8 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> elementType_9)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcColumnTypeEnum> predefinedType_10)) {
                success = false;
                Messages.Handle(Messages.Type.Error, "IfcColumnType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcColumnTypeEnum> from " + s);
                // The enum fallback uses IfcColumnTypeEnum.NULL under the Null state. Only the
                // state byte of this entry enters the content hash.
                predefinedType_10 = new Entry<IfcColumnTypeEnum>(DataEntry.Null, IfcColumnTypeEnum.NULL);
            }
            // Even with success false, the returned item is a registered object carrying the
            // fallbacks.
            return (success, new IfcColumnType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes one record line: the id, "= IFCCOLUMNTYPE(", the ten attributes comma-separated
        /// in parse order, then ");". Name, Description, ApplicableOccurrence, Tag and ElementType
        /// go through SelectToIfcString with Database. The rest, the two collections included, are
        /// written from their own values.
        /// </summary>
        public override String ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCCOLUMNTYPE("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + ImportIO.ToIfcString(OwnerHistory) + ","
                + ImportIO.SelectToIfcString(Name, Database) + ","
                + ImportIO.SelectToIfcString(Description, Database) + ","
                + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + ","
                + ImportIO.ToIfcString(HasPropertySets) + ","
                + ImportIO.ToIfcString(RepresentationMaps) + ","
                + ImportIO.SelectToIfcString(Tag, Database) + ","
                + ImportIO.SelectToIfcString(ElementType, Database) + ","
                + ImportIO.ToIfcString(PredefinedType) + ");"; 
        }

        /// <summary>
        /// PredefinedType refers to no record, so this class adds nothing to the ids collected by
        /// the base class.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() { return base.ReferencedIfcIds(); }

        /// <summary>
        /// Creates an equivalent column type in other. Its own id, every single reference and each
        /// id inside HasPropertySets and RepresentationMaps are remapped through the shared map.
        /// GlobalId and PredefinedType are reused as they are, and registration in other happens in
        /// the constructor.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId ifcId_copy = this.IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_copy = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_copy = Name.IfcIdCopy(map);
            Entry<IfcId> description_copy = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_copy = ApplicableOccurrence.IfcIdCopy(map);
            // IfcIdCopy on a collection entry remaps the ids it contains through the same map used
            // for single references.
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_copy = HasPropertySets.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> representationMaps_copy = RepresentationMaps.IfcIdCopy(map);
            Entry<IfcId> tag_copy = Tag.IfcIdCopy(map);
            Entry<IfcId> elementType_copy = ElementType.IfcIdCopy(map);
            new IfcColumnType(
                other,
                ifcId_copy,
                GlobalId,
                ownerHistory_copy,
                name_copy,
                description_copy,
                applicableOccurrence_copy,
                hasPropertySets_copy,
                representationMaps_copy,
                tag_copy,
                elementType_copy,
                PredefinedType
                );
        }

        /// <summary>
        /// Returns true only when item is a column type with equal GlobalId and OwnerHistory and
        /// SameContent also holds; otherwise it returns false, null included.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (item != null) {
                if (item is IfcColumnType ifcColumnType) {
                    if (GlobalId == ifcColumnType.GlobalId) {
                        if (OwnerHistory == ifcColumnType.OwnerHistory) {
                            return SameContent(ifcColumnType);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the attributes that feed ComputeContentHash, stopping at the first mismatch.
        /// Single references are compared as stored ids, without resolving them.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (item != null) {
                if (item is IfcColumnType ifcColumnType) {
                    if(Name == ifcColumnType.Name) {
                        if(Description == ifcColumnType.Description) {
                            if(ApplicableOccurrence == ifcColumnType.ApplicableOccurrence) {
                                // HasPropertySets uses the ExpressSet comparison, while
                                // RepresentationMaps on the next line uses plain ContentEquals,
                                // matching how each is hashed.
                                if(HasPropertySets.ContentEqualsExpressSet(ifcColumnType.HasPropertySets)) {
                                    if(RepresentationMaps.ContentEquals(ifcColumnType.RepresentationMaps)) {
                                        if(Tag == ifcColumnType.Tag) {
                                            if(ElementType == ifcColumnType.ElementType) {
                                                return PredefinedType == ifcColumnType.PredefinedType;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Computes a CRC32 over the attributes SameContent compares, in declaration order. The
        /// result is handed to the base class as contentHash.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcColumnTypeEnum> predefinedType_10) {
            Crc32 digest = new Crc32();
            digest.Add(name_3);
            digest.Add(description_4);
            digest.Add(applicableOccurrence_5);
            // HasPropertySets enters through AddExpressSet, and RepresentationMaps below through
            // plain Add. Changing either one here means changing SameContent, DeepHash and
            // DeepEquals the same way.
            digest.AddExpressSet(hasPropertySets_6);
            digest.Add(representationMaps_7);
            digest.Add(tag_8);
            digest.Add(elementType_9);
            // Adds the state byte first and the value byte only for DataEntry.Value: Value
            // contributes two bytes, Null one.
            digest.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) {
                digest.Add((byte)predefinedType_10.Value);
            }
            return digest.Inverse;
        }

        /// <summary>
        /// A column type attaches to no other item as an add-on, so the sequence is empty.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() { return Enumerable.Empty<IfcId>(); }

        /// <summary>
        /// Computes a hash that resolves references through Database and the add-on map.
        /// HasPropertySets uses the ExpressSet variant, and PredefinedType is added as in
        /// ComputeContentHash. The hash of this id's own add-ons is added last. callAsAddOn is not
        /// read.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn) {
            Crc32 digest = new Crc32();
            digest.AddDeepHash(Database, Name, addOns);
            digest.AddDeepHash(Database, Description, addOns);
            digest.AddDeepHash(Database, ApplicableOccurrence, addOns);
            digest.AddDeepHashExpressSet(Database, HasPropertySets, addOns);
            digest.AddDeepHash(Database, RepresentationMaps, addOns);
            digest.AddDeepHash(Database, Tag, addOns);
            digest.AddDeepHash(Database, ElementType, addOns);
            digest.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) {
                digest.Add((byte)PredefinedType.Value);
            }
            // The list is null when addOns is null or has no key for this id, and null is passed
            // on unchanged.
            List<IfcId> thisadOnIds = (addOns != null && addOns.TryGetValue(IfcId, out List<IfcId> list)) ? list : null;
            digest.Add(Database.DeepHashExpressSet(thisadOnIds, addOns, true));
            return digest.Inverse;
        }

        /// <summary>
        /// Compares against item attribute by attribute, resolving references on each side through
        /// its own database and add-on map. HasPropertySets uses DeepEqualsExpressSet, and
        /// PredefinedType is compared directly. Finally the two objects' add-on lists are compared.
        /// Null, another type or any mismatch returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn) {
            if (item == null) { return false; }
            if (item is IfcColumnType item_columntype) {
                if(!Database.DeepEquals(Name, thisAddOns, item_columntype.Database, item_columntype.Name, itemAddOns)) { return false; }
                if(!Database.DeepEquals(Description, thisAddOns, item_columntype.Database, item_columntype.Description, itemAddOns)) { return false; }
                if(!Database.DeepEquals(ApplicableOccurrence, thisAddOns, item_columntype.Database, item_columntype.ApplicableOccurrence, itemAddOns)) { return false; }
                if(!Database.DeepEqualsExpressSet(HasPropertySets, thisAddOns, item_columntype.Database, item_columntype.HasPropertySets, itemAddOns)) { return false; }
                if(!Database.DeepEquals(RepresentationMaps, thisAddOns, item_columntype.Database, item_columntype.RepresentationMaps, itemAddOns)) { return false; }
                if(!Database.DeepEquals(Tag, thisAddOns, item_columntype.Database, item_columntype.Tag, itemAddOns)) { return false; }
                if(!Database.DeepEquals(ElementType, thisAddOns, item_columntype.Database, item_columntype.ElementType, itemAddOns)) { return false; }
                if (PredefinedType != item_columntype.PredefinedType) { return false; }
                // The add-on lists are looked up separately in thisAddOns and itemAddOns; a
                // missing map or key gives null on that side.
                List<IfcId> thisadOnIds = (thisAddOns != null && thisAddOns.TryGetValue(IfcId, out List<IfcId> thislist)) ? thislist : null;
                List<IfcId> itemadOnIds = (itemAddOns != null && itemAddOns.TryGetValue(item_columntype.IfcId, out List<IfcId> itemlist)) ? itemlist : null;
                return Database.DeepEqualsExpressSet(thisadOnIds, thisAddOns, item_columntype.Database, itemadOnIds, itemAddOns, true);
            }
            return false;
        }
    };
}
