/*
 * Holds an Ifc2x3 curtain wall type record whose only own attribute is PredefinedType; every other
 * attribute comes from IfcBuildingElementType. Records enter a database in three ways: Spawn
 * creates a new one under a fresh id, TryCurtainWallTypeFromIfcString builds one from the parsed
 * fields of a STEP line, and AddCopyTo rebuilds one in another database with its ids remapped.
 * Each of these paths ends in the public constructor, which computes the content hash and
 * registers the object. ComputeContentHash, SameContent, DeepHash and DeepEquals cover the
 * attributes from Name onward, and SameData adds GlobalId and OwnerHistory.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    /// <summary>
    /// Sealed leaf type; ClassId reports IfcClassId.IfcCurtainWallType for it.
    /// </summary>
    public sealed class IfcCurtainWallType : IfcBuildingElementType
    {
        /// <summary>
        /// Entry pairs a DataEntry tag with an enum value; the value only enters the hashes when
        /// the tag is DataEntry.Value.
        /// </summary>
        public readonly Entry<IfcCurtainWallTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcCurtainWallType;

        /// <summary>
        /// Computes the content hash before chaining, using only the content attributes and not
        /// GlobalId or OwnerHistory, then registers the finished object in database.
        /// </summary>
        public IfcCurtainWallType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCurtainWallTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            // Runs after both chained constructors, so PredefinedType is already set when the
            // object is added to the database.
            AddToDatabase();
        }

        /// <summary>
        /// Takes a precomputed hash and does not register the object; here only the public
        /// constructor reaches it.
        /// </summary>
        private IfcCurtainWallType(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCurtainWallTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates a brand-new record with the next free id and, unlike IfcCurveBoundedPlane.Spawn,
        /// never hands back an existing object with the same content, because the GlobalId
        /// identifies it.
        /// </summary>
        public static IfcCurtainWallType Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCurtainWallTypeEnum> predefinedType_10)
        {
            // A GlobalId already present in db throws instead of returning the existing record, so
            // callers have to supply a GUID that db does not yet hold.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) { throw new Exception("IfcCurtainWallType.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            // The new id is one past db.MaxIfcId(), for example 41 when the highest id is 40; the
            // public constructor then adds the object to db.
            return new IfcCurtainWallType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Rebuilds the record from the split attribute strings of one STEP line. globalId_1
        /// arrives already parsed, so reading starts at data[1]. A parse failure is logged,
        /// replaced by a Null-tagged entry and clears success, yet the object is still built and
        /// registered, so a caller can keep partial data.
        /// </summary>
        public static (bool success, IfcBase item) TryCurtainWallTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool success = true;
            // An absent position reads as "$" instead of indexing out of range; with data.Count of
            // 4, positions 4 to 9 all get "$".
            var s0 = 1 < data.Count ? data[1] : "$";
            // Each attribute follows this pattern: parse, and on failure record an error that
            // names the entity id and the raw text, then fall back to an entry tagged
            // DataEntry.Null.
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> ownerHistory_2)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s0 = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> name_3)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s0 = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> description_4)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s0 = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> applicableOccurrence_5)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0); applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s0 = 5 < data.Count ? data[5] : "$";
            // Collection attributes fall back to ImportIO.EmptyIfcIdCollection as their value
            // rather than a null reference.
            if (!ImportIO.TryFromIfcString(s0, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s0); hasPropertySets_6 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s0 = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(s0, out Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + s0); representationMaps_7 = new Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            s0 = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> tag_8)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0); tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s0 = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcId> elementType_9)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + s0); elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            s0 = 9 < data.Count ? data[9] : "$";
            // The enum fallback is IfcCurtainWallTypeEnum.NULL under the Null tag.
            if (!ImportIO.TryFromIfcString(s0, out Entry<IfcCurtainWallTypeEnum> predefinedType_10)) { success = false; Messages.Handle(Messages.Type.Error, "IfcCurtainWallType " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc2x3.IfcCurtainWallTypeEnum> from " + s0); predefinedType_10 = new Entry<IfcCurtainWallTypeEnum>(DataEntry.Null, IfcCurtainWallTypeEnum.NULL); }
            // The given id is used as is; nothing here checks it against ids already in the
            // database.
            return (success, new IfcCurtainWallType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the STEP instance line with the attributes in schema order; Name, Description,
        /// ApplicableOccurrence, Tag and ElementType go through SelectToIfcString with Database,
        /// and the rest go through ToIfcString.
        /// </summary>
        public override string ToString() => ImportIO.ToIfcString(IfcId) + "= IFCCURTAINWALLTYPE(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ApplicableOccurrence, Database) + "," + ImportIO.ToIfcString(HasPropertySets) + "," + ImportIO.ToIfcString(RepresentationMaps) + "," + ImportIO.SelectToIfcString(Tag, Database) + "," + ImportIO.SelectToIfcString(ElementType, Database) + "," + ImportIO.ToIfcString(PredefinedType) + ");";
        /// <summary>
        /// PredefinedType holds no ids, so the base list is the whole answer.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Copies this record into other and passes every id-valued attribute through map, while
        /// GlobalId and PredefinedType carry over unchanged. The public constructor registers the
        /// copy in other, so the new object needs no further handling here.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            // The record's own id goes through the same map as its references.
            var id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var applicableOccurrence_5 = ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = RepresentationMaps.IfcIdCopy(map);
            var tag_8 = Tag.IfcIdCopy(map);
            var elementType_9 = ElementType.IfcIdCopy(map);
            var ifcCurtainWallType = new IfcCurtainWallType(other, id, GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, PredefinedType);
        }

        /// <summary>
        /// Full equality checks GlobalId and OwnerHistory first, then the content comparison.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcCurtainWallType other)) return false;
            if (GlobalId != other.GlobalId) return false;
            if (OwnerHistory != other.OwnerHistory) return false;
            return SameContent(other);
        }

        /// <summary>
        /// Compares only the attributes that feed ComputeContentHash, so two records can match here
        /// and still differ in GlobalId or OwnerHistory.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is null) return false;
            if (!(item is IfcCurtainWallType other)) return false;
            if (Name != other.Name) return false;
            if (Description != other.Description) return false;
            if (ApplicableOccurrence != other.ApplicableOccurrence) return false;
            // HasPropertySets uses the set comparison and RepresentationMaps the plain one,
            // matching AddExpressSet and Add in ComputeContentHash.
            if (!HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets)) return false;
            if (!RepresentationMaps.ContentEquals(other.RepresentationMaps)) return false;
            if (Tag != other.Tag) return false;
            if (ElementType != other.ElementType) return false;
            if (PredefinedType != other.PredefinedType) return false;
            return true;
        }

        /// <summary>
        /// Folds the content attributes into a CRC-32 in a fixed order, the same attributes that
        /// SameContent compares; a change to the order or to the set of fields changes every hash
        /// it produces.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<System.Collections.ObjectModel.ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcCurtainWallTypeEnum> predefinedType_10)
        {
            Crc32 crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
            ImportExtensions.Add(crc32, representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            // The enum goes in as its tag byte, followed by its value byte only when the tag is
            // DataEntry.Value, so an unset entry adds one byte and a set one adds two.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) { crc32.Add((byte)predefinedType_10.Value); }
            // The result is the Inverse of the accumulated CRC.
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns no ids.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Unlike ComputeContentHash, each id-valued attribute is hashed through Database together
        /// with addOns, so the result follows the referenced records rather than raw id numbers;
        /// GlobalId and OwnerHistory are again left out. The hash of this record's own add-on list
        /// is folded in after the attributes.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 crc32 = new Crc32();
            NotIfc.ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            NotIfc.ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            NotIfc.ImportDeepComparison.AddDeepHash(crc32, Database, ApplicableOccurrence, addOns);
            NotIfc.ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, HasPropertySets, addOns);
            NotIfc.ImportDeepComparison.AddDeepHash(crc32, Database, RepresentationMaps, addOns);
            NotIfc.ImportDeepComparison.AddDeepHash(crc32, Database, Tag, addOns);
            NotIfc.ImportDeepComparison.AddDeepHash(crc32, Database, ElementType, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) { crc32.Add((byte)PredefinedType.Value); }
            // Looks up this record's add-on list; aoi is null when addOns is null or has no entry
            // for IfcId.
            var aoi = addOns is not null ? addOns.TryGetValue(this.IfcId, out var aoil) ? aoil : null : null;
            // The add-on list is hashed with the set variant, and that hash is added to the
            // running CRC as a single value.
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, aoi, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks structural equality across two databases: each id-valued attribute is resolved in
        /// its own database with its own add-on map, PredefinedType is compared directly, and last
        /// the two records' add-on lists are compared as sets. The first difference returns false.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcCurtainWallType other)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, other.Database, other.Name, itemAddOns)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, other.Database, other.Description, itemAddOns)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEquals(Database, ApplicableOccurrence, thisAddOns, other.Database, other.ApplicableOccurrence, itemAddOns)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEqualsExpressSet(Database, HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEquals(Database, RepresentationMaps, thisAddOns, other.Database, other.RepresentationMaps, itemAddOns)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEquals(Database, Tag, thisAddOns, other.Database, other.Tag, itemAddOns)) return false;
            if (!NotIfc.ImportDeepComparison.DeepEquals(Database, ElementType, thisAddOns, other.Database, other.ElementType, itemAddOns)) return false;
            if (this.PredefinedType != other.PredefinedType) return false;
            // Same null-safe lookup as in DeepHash, done once for each side because the two
            // records can sit in different databases under different ids.
            var thisAddOni = thisAddOns is not null ? thisAddOns.TryGetValue(this.IfcId, out var thisAddOnl) ? thisAddOnl : null : null;
            var itemAddOni = itemAddOns is not null ? itemAddOns.TryGetValue(other.IfcId, out var itemAddOnl) ? itemAddOnl : null : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOni, thisAddOns, other.Database, itemAddOni, itemAddOns, true);
        }
    }

}
