/*
 * Represents one IFCCONSTRUCTIONPRODUCTRESOURCETYPE record in an IfcDatabase. It adds an optional
 * PredefinedType enum to the inherited construction resource type attributes, and it provides the
 * parsing, STEP-style writing, copying, comparison and hashing for this class. Spawn, the parser
 * and AddCopyTo all go through the public constructor. That constructor first computes a CRC32
 * content hash over every attribute except GlobalId and OwnerHistory, then registers the object
 * with AddToDatabase. SameContent, ComputeContentHash, DeepHash and DeepEquals walk the same
 * attributes in the same order, so a change to one of them must be copied into the others.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Obtevia;
using NotIfc;

namespace NotIfc.Ifc4x3Add2 {

#nullable disable
    public sealed class IfcConstructionProductResourceType : IfcConstructionResourceType {

        /// <summary>
        /// PredefinedType: OPTIONAL IfcConstructionProductResourceTypeEnum;
        /// </summary>
        public readonly Entry<IfcConstructionProductResourceTypeEnum> PredefinedType;

        /// <summary>
        /// Fixed tag that identifies this concrete class, whatever static type the instance is held
        /// as.
        /// </summary>
        public override IfcClassId ClassId() {
            return IfcClassId.IfcConstructionProductResourceType;
        }

        /// <summary>
        /// Computes the content hash from the content attributes (everything except id, GlobalId
        /// and OwnerHistory) and passes it to the private constructor, so the hash exists before
        /// the object does.
        /// </summary>
        public IfcConstructionProductResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionProductResourceTypeEnum> predefinedType_12)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12)) {
            // Registration runs only after the chained constructor has assigned every field,
            // including PredefinedType, so the database receives a fully built instance.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object. Because it is private, no
        /// outside caller can pair fields with a hash that does not match them.
        /// </summary>
        private IfcConstructionProductResourceType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionProductResourceTypeEnum> predefinedType_12, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, contentHash) {
            PredefinedType = predefinedType_12;
        }

        /// <summary>
        /// Creates a new entity with the next free id, MaxIfcId() + 1; for example, 42 when the
        /// highest id in db is 41. The GUID check runs first, so a duplicate GUID throws before any
        /// id is computed.
        /// </summary>
        public static IfcConstructionProductResourceType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionProductResourceTypeEnum> predefinedType_12) {
           // Rejects a second entity with the same GlobalId; the exception message shows the GUID
           // in its IFC text form.
           if (db.GetIfcIdForGuid(globalId_1).HasValue)
              throw new System.Exception("IfcConstructionProductResourceType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcConstructionProductResourceType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12);
        }


#nullable restore
        /// <summary>
        /// Builds an instance from the already split attribute strings of one record. Index 0 is
        /// not read, because the GlobalId arrives already parsed as globalId_1; indices 1 to 11 map
        /// to attributes 2 to 12. A bad attribute does not stop parsing: it logs an error, clears
        /// success and falls back to a null entry, so one call reports every problem.
        /// </summary>
        public static (bool success, IfcBase instance) TryConstructionProductResourceTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data) {
            string s;
            bool success = true;
            // A list shorter than the attribute count is padded with "$", the STEP marker for an
            // unset value. With only 5 strings, indices 5 to 11 all read as "$".
            s = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> ownerHistory_2)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "  + s);
                 // The fallback keeps the attribute a well-formed null entry so that parsing and
                 // construction can continue.
                 ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> name_3)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "  + s);
                 name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> description_4)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "  + s);
                 description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> applicableOccurrence_5)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "  + s);
                 applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "  + s);
                 // Collection attributes fall back to the shared empty collection, so a null
                 // collection entry still carries a collection object as its Value.
                 hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> identification_7)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "  + s);
                 identification_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> longDescription_8)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "  + s);
                 longDescription_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> resourceType_9)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "  + s);
                 resourceType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 9 < data.Count ? data[9] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<ReadOnlyCollection<IfcId>> baseCosts_10)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from "  + s);
                 baseCosts_10 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            s = 10 < data.Count ? data[10] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcId> baseQuantity_11)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from "  + s);
                 baseQuantity_11 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            s = 11 < data.Count ? data[11] : "$";
            if (!ImportIO.TryFromIfcString(s, out Entry<IfcConstructionProductResourceTypeEnum> predefinedType_12)) {
                 success = false;
                 Messages.Handle(Messages.Type.Error, "IfcConstructionProductResourceType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcConstructionProductResourceTypeEnum> from "  + s);
                 // The enum fallback uses its NULL member; ComputeContentHash ignores the value
                 // anyway when Data is not DataEntry.Value.
                 predefinedType_12 = new Entry<IfcConstructionProductResourceTypeEnum>(DataEntry.Null, IfcConstructionProductResourceTypeEnum.NULL);
            }
            // This uses the public constructor, so the parsed entity is hashed and added to the
            // database here even when success is false; the caller receives the flag alongside the
            // registered instance.
            return (success, new IfcConstructionProductResourceType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, predefinedType_12));
        }

        /// <summary>
        /// Writes the record as a single STEP line, with the attributes in the same order the
        /// parser reads them. Name, Description and the other attributes written together with
        /// Database go through SelectToIfcString, which receives the database as context. Direct
        /// references, collections, the GUID and the enum use ToIfcString.
        /// </summary>
        public override string ToString() {
            return ImportIO.ToIfcString(IfcId) + "= IFCCONSTRUCTIONPRODUCTRESOURCETYPE(" +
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
                ImportIO.ToIfcString(PredefinedType) + ");";
        }

        /// <summary>
        /// Adds nothing of its own: PredefinedType is an enum rather than a reference, and
        /// IfcConstructionResourceType already yields BaseCosts and BaseQuantity.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() {
            return base.ReferencedIfcIds();
        }

        /// <summary>
        /// Recreates this entity in another database, translating every id through map, including
        /// its own id and each referenced one. GlobalId and PredefinedType carry no ids and are
        /// reused as they are. The content hash is recomputed from the remapped entries.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other) {
            IfcId ifcId = IfcId.IfcIdCopy(map);
            Entry<IfcId> ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            Entry<IfcId> name_3 = Name.IfcIdCopy(map);
            Entry<IfcId> description_4 = Description.IfcIdCopy(map);
            Entry<IfcId> applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            Entry<IfcId> identification_7 = Identification.IfcIdCopy(map);
            Entry<IfcId> longDescription_8 = LongDescription.IfcIdCopy(map);
            Entry<IfcId> resourceType_9 = ResourceType.IfcIdCopy(map);
            Entry<ReadOnlyCollection<IfcId>> baseCosts_10 = BaseCosts.IfcIdCopy(map);
            Entry<IfcId> baseQuantity_11 = BaseQuantity.IfcIdCopy(map);
            // The instance is not kept here; the constructor itself registers it in other.
            new IfcConstructionProductResourceType(other, ifcId, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, identification_7, longDescription_8, resourceType_9, baseCosts_10, baseQuantity_11, PredefinedType);
        }

        /// <summary>
        /// Identity check: GlobalId and OwnerHistory must match, then SameContent compares the
        /// remaining attributes. A null item, or an item of another class, yields false.
        /// </summary>
        public override bool SameData(IIfcBase item) {
            if (!(item is null)) {
                if (item is IfcConstructionProductResourceType itemCast) {
                    if (GlobalId == itemCast.GlobalId) {
                        if (OwnerHistory == itemCast.OwnerHistory) {
                            return SameContent(itemCast);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Compares the content attributes by their stored ids, not by the entities those ids point
        /// to. HasPropertySets uses ContentEqualsExpressSet while BaseCosts uses ContentEquals;
        /// ComputeContentHash draws the same line with AddExpressSet and Add.
        /// </summary>
        public override bool SameContent(IIfcBase item) {
            if (!(item is null)) {
                if (item is IfcConstructionProductResourceType itemCast) {
                    if (Name == itemCast.Name) {
                        if (Description == itemCast.Description) {
                            if (ApplicableOccurrence == itemCast.ApplicableOccurrence) {
                                if (HasPropertySets.ContentEqualsExpressSet(itemCast.HasPropertySets)) {
                                    if (Identification == itemCast.Identification) {
                                        if (LongDescription == itemCast.LongDescription) {
                                            if (ResourceType == itemCast.ResourceType) {
                                                if (BaseCosts.ContentEquals(itemCast.BaseCosts)) {
                                                    if (BaseQuantity == itemCast.BaseQuantity) {
                                                        if (PredefinedType == itemCast.PredefinedType) {
                                                            return true;
                                                        }
                                                    }
                                                }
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
        /// CRC32 over the attributes that SameContent compares, in the same order. GlobalId and
        /// OwnerHistory are left out, so two entities that differ only in those get the same hash.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<IfcId> identification_7, Entry<IfcId> longDescription_8, Entry<IfcId> resourceType_9, Entry<ReadOnlyCollection<IfcId>> baseCosts_10, Entry<IfcId> baseQuantity_11, Entry<IfcConstructionProductResourceTypeEnum> predefinedType_12) {
            Crc32 crc = new Crc32();
            crc.Add(name_3);
            crc.Add(description_4);
            crc.Add(applicableOccurrence_5);
            crc.AddExpressSet(hasPropertySets_6);
            crc.Add(identification_7);
            crc.Add(longDescription_8);
            crc.Add(resourceType_9);
            crc.Add(baseCosts_10);
            crc.Add(baseQuantity_11);
            // The enum entry is hashed by hand: first its Data state as one byte, then its value
            // as one byte only when a value is present. A null entry therefore hashes the same
            // whatever placeholder sits in Value.
            crc.Add((byte)predefinedType_12.Data);
            if (predefinedType_12.Data == DataEntry.Value) {
                crc.Add((byte)predefinedType_12.Value);
            }
            return crc.Inverse;
        }

        /// <summary>
        /// Returns no ids; this type names no entity that it attaches to as an add-on.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() {
            return System.Linq.Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Structural hash that follows referenced ids into Database through ImportDeepComparison,
        /// so equal content stored under different ids hashes alike. GlobalId, OwnerHistory and
        /// callAsAddOn do not enter it. After the attributes, the add-ons registered under this
        /// IfcId are folded in as one set hash.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>>? addOns, bool callAsAddOn) {
            Crc32 crc = new Crc32();
            ImportDeepComparison.AddDeepHash(crc, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ApplicableOccurrence, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(crc, Database, HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, Identification, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, LongDescription, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, ResourceType, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, BaseCosts, addOns);
            ImportDeepComparison.AddDeepHash(crc, Database, BaseQuantity, addOns);
            crc.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) {
                crc.Add((byte)PredefinedType.Value);
            }
            // A null dictionary and a missing key both yield null here, and that null is what
            // DeepHashExpressSet receives as the add-on collection.
            var addOnCollection = addOns is not null && addOns.TryGetValue(IfcId, out var AddOnIds) ? AddOnIds : null;
            crc.Add(SharedDeepComparison.DeepHashExpressSet(Database, addOnCollection, addOns, true));
            return crc.Inverse;
        }

        /// <summary>
        /// Deep counterpart of SameContent: it checks attributes in the same order as DeepHash and
        /// stops at the first difference. Each side resolves its references in its own Database, so
        /// the two entities may live in different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>>? thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>>? itemAddOns, bool callAsAddOn) { //no comparison to callAsAddOn required
            if (item is null) {
                return false;
            }
            if (item is not IfcConstructionProductResourceType itemAsThis) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, itemAsThis.Database, itemAsThis.Name, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, itemAsThis.Database, itemAsThis.Description, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, itemAsThis.Database, itemAsThis.ApplicableOccurrence, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, itemAsThis.Database, itemAsThis.HasPropertySets, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, itemAsThis.Database, itemAsThis.Identification, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, LongDescription, thisAddOns, itemAsThis.Database, itemAsThis.LongDescription, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, ResourceType, thisAddOns, itemAsThis.Database, itemAsThis.ResourceType, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, BaseCosts, thisAddOns, itemAsThis.Database, itemAsThis.BaseCosts, itemAddOns)) {
                return false;
            }
            if (!ImportDeepComparison.DeepEquals(Database, BaseQuantity, thisAddOns, itemAsThis.Database, itemAsThis.BaseQuantity, itemAddOns)) {
                return false;
            }
            // PredefinedType holds no reference, so plain entry comparison is enough.
            if (PredefinedType != itemAsThis.PredefinedType) {
                return false;
            }
            // Each side's add-ons are looked up in its own dictionary under its own IfcId, because
            // the two ids need not be equal.
            var thisAddOnCollection = thisAddOns is not null && thisAddOns.TryGetValue(IfcId, out var AddOnIds) ? AddOnIds : null;
            var itemAddOnCollection = itemAddOns is not null && itemAddOns.TryGetValue(itemAsThis.IfcId, out var AddOnIds2) ? AddOnIds2 : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOnCollection, thisAddOns, itemAsThis.Database, itemAddOnCollection, itemAddOns, true);
        }

    }

}
