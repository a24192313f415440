/*
 * Represents one heat-exchanger type object held in an IfcDatabase. It can be parsed from file
 * fields, spawned under a fresh id or copied into another database, and each path goes through the
 * public constructor, which registers it. Besides single references it carries two id collections.
 * HasPropertySets goes through the set variants of the compare and hash helpers, and
 * RepresentationMaps through the plain ones, consistently in all four places. A content hash over
 * every attribute except the global id and owner history is fixed at construction. DeepHash and
 * DeepEquals follow referenced entities and this item's add-ons in the same field order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcHeatExchangerType : IfcEnergyConversionDeviceType
    {
        /// <summary>
        /// Either a Null entry or a value of the enum; a field that fails to parse becomes a Null
        /// entry carrying IfcHeatExchangerTypeEnum.NULL.
        /// </summary>
        public readonly Entry<IfcHeatExchangerTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcHeatExchangerType;
        /// <summary>
        /// The hash is computed before the private constructor runs, and AddToDatabase is called
        /// only after it returns, so registration sees PredefinedType assigned and the hash final.
        /// </summary>
        public IfcHeatExchangerType(
            IfcDatabase database,
            IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHeatExchangerTypeEnum> predefinedType_10)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10, ComputeContentHash(name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes the precomputed hash and does not register the item; only the public constructor
        /// does that.
        /// </summary>
        private IfcHeatExchangerType(
            IfcDatabase database,
            IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHeatExchangerTypeEnum> predefinedType_10, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, contentHash)
        {
            PredefinedType = predefinedType_10;
        }

        /// <summary>
        /// Creates and registers a new type object under the next free id, and refuses a global id
        /// the database already holds.
        /// </summary>
        public static IfcHeatExchangerType Spawn(
            IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHeatExchangerTypeEnum> predefinedType_10)
        {
            // A repeated guid throws rather than returning the existing item, so callers that may
            // repeat a guid should check GetIfcIdForGuid first.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcHeatExchangerType.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum: a highest id of 99 gives this item 100.
            return new IfcHeatExchangerType(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10);
        }

        /// <summary>
        /// Reads the attribute strings by position, from data[1] for OwnerHistory to data[9] for
        /// PredefinedType; the global id arrives already parsed. A field that fails to parse logs a
        /// warning, clears ok and falls back to a Null entry. The item is therefore always built
        /// and registered, and the flag only reports whether every field was read.
        /// </summary>
        public static (bool, IfcBase) TryHeatExchangerTypeFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string value;

            // An index past the end of data is replaced by "$". With only 6 strings, positions 6
            // to 9 get "$" instead of throwing.
            value = 1 < data.Count ? data[1] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchangerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 2 < data.Count ? data[2] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchangerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 3 < data.Count ? data[3] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchangerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 4 < data.Count ? data[4] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> applicableOccurrence_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchangerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                applicableOccurrence_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 5 < data.Count ? data[5] : "$";
            if (!value.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchangerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
                // A collection that fails to parse falls back to a Null entry wrapping
                // ImportIO.EmptyIfcIdCollection rather than a null reference.
                hasPropertySets_6 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            value = 6 < data.Count ? data[6] : "$";
            if (!value.TryFromIfcString(out Entry<ReadOnlyCollection<IfcId>> representationMaps_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchangerType " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + value);
                representationMaps_7 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }
            value = 7 < data.Count ? data[7] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchangerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 8 < data.Count ? data[8] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> elementType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchangerType " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                elementType_9 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 9 < data.Count ? data[9] : "$";
            if (!value.TryFromIfcString(out Entry<IfcHeatExchangerTypeEnum> predefinedType_10))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchangerType " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcHeatExchangerTypeEnum> from " + value);
                predefinedType_10 = new Entry<IfcHeatExchangerTypeEnum>(DataEntry.Null, IfcHeatExchangerTypeEnum.NULL);
            }
            // A false flag still comes with a constructed, registered item.
            return (ok, new IfcHeatExchangerType(database, id, globalId_1, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, predefinedType_10));
        }

        /// <summary>
        /// Writes the id, the keyword and the ten attributes in the order the parser reads them.
        /// Name, Description, ApplicableOccurrence, Tag and ElementType go through
        /// SelectToIfcString with the database; the others use plain ToIfcString.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCHEATEXCHANGERTYPE("
              + GlobalId.ToIfcString() + ","
              + OwnerHistory.ToIfcString() + ","
              + Name.SelectToIfcString(Database) + ","
              + Description.SelectToIfcString(Database) + ","
              + ApplicableOccurrence.SelectToIfcString(Database) + ","
              + HasPropertySets.ToIfcString() + ","
              + RepresentationMaps.ToIfcString() + ","
              + Tag.SelectToIfcString(Database) + ","
              + ElementType.SelectToIfcString(Database) + ","
              + PredefinedType.ToIfcString() + ");";

        /// <summary>
        /// PredefinedType holds no entity id, so the referenced ids, including those in both
        /// collections, are exactly the base class's.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Translates this item's own id, every single reference and every id in both collections
        /// through map, while the guid and the enum are carried over unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            var name_3 = this.Name.IfcIdCopy(map);
            var description_4 = this.Description.IfcIdCopy(map);
            var applicableOccurrence_5 = this.ApplicableOccurrence.IfcIdCopy(map);
            var hasPropertySets_6 = this.HasPropertySets.IfcIdCopy(map);
            var representationMaps_7 = this.RepresentationMaps.IfcIdCopy(map);
            var tag_8 = this.Tag.IfcIdCopy(map);
            var elementType_9 = this.ElementType.IfcIdCopy(map);
            // The public constructor registers the copy in other, so the returned reference is not
            // needed.
            _ = new IfcHeatExchangerType(other, ifcId, this.GlobalId, ownerHistory_2, name_3, description_4, applicableOccurrence_5, hasPropertySets_6, representationMaps_7, tag_8, elementType_9, this.PredefinedType);
        }

        /// <summary>
        /// Stricter than SameContent: the global id and owner history must also match.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item is IfcHeatExchangerType other && this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory &&
                SameContent(other);
        }

        /// <summary>
        /// Compares exactly the attributes that ComputeContentHash folds in. HasPropertySets uses
        /// the set comparison and RepresentationMaps the plain ContentEquals, the same pairing as
        /// in the hash; change them together.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcHeatExchangerType other &&
                this.Name == other.Name &&
                this.Description == other.Description &&
                this.ApplicableOccurrence == other.ApplicableOccurrence &&
                this.HasPropertySets.ContentEqualsExpressSet(other.HasPropertySets) &&
                this.RepresentationMaps.ContentEquals(other.RepresentationMaps) &&
                this.Tag == other.Tag &&
                this.ElementType == other.ElementType &&
                this.PredefinedType == other.PredefinedType;
        }

        /// <summary>
        /// Feeds each attribute into a CRC-32 in declaration order, then the enum, and returns the
        /// checksum's Inverse value.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> applicableOccurrence_5, Entry<ReadOnlyCollection<IfcId>> hasPropertySets_6, Entry<ReadOnlyCollection<IfcId>> representationMaps_7, Entry<IfcId> tag_8, Entry<IfcId> elementType_9, Entry<IfcHeatExchangerTypeEnum> predefinedType_10)
        {
            var crc32 = new Obtevia.Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, applicableOccurrence_5);
            // Set helper for HasPropertySets and plain helper for RepresentationMaps, matching the
            // comparisons in SameContent.
            ImportExtensions.AddExpressSet(crc32, hasPropertySets_6);
            ImportExtensions.Add(crc32, representationMaps_7);
            ImportIO.Add(crc32, tag_8);
            ImportIO.Add(crc32, elementType_9);
            // The entry-kind byte always goes in, but the enum byte only for a value entry, so two
            // Null entries hash alike whatever enum value they hold.
            crc32.Add((byte)predefinedType_10.Data);
            if (predefinedType_10.Data == DataEntry.Value) crc32.Add((byte)predefinedType_10.Value);
            return crc32.Inverse;
        }

        /// <summary>
        /// Type objects do not attach to any other item as add-ons.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes the structure reachable from this item rather than its raw ids: each reference or
        /// collection is resolved through the database with the add-on map, then the enum is added,
        /// then the add-ons listed under this item's id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.ApplicableOccurrence, addOns);
            // HasPropertySets takes the set-specific deep hash, the same split that DeepEquals
            // uses for this field.
            ImportDeepComparison.AddDeepHashExpressSet(crc32, Database, this.HasPropertySets, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.RepresentationMaps, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.Tag, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.ElementType, addOns);
            crc32.Add((byte)this.PredefinedType.Data);
            if (this.PredefinedType.Data == DataEntry.Value)
                crc32.Add((byte)this.PredefinedType.Value);
            var myAddOns = addOns != null && addOns.TryGetValue(this.IfcId, out List<IfcId> theseAddOns) ? theseAddOns : null;
            crc32.Add(Database.DeepHashExpressSet(myAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Mirrors DeepHash field by field. Each side resolves its references through its own
        /// database, so the two items may come from different databases.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null || !(item is IfcHeatExchangerType other))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.ApplicableOccurrence, thisAddOns, (IfcDataStorage)other.Database, other.ApplicableOccurrence, itemAddOns))
                return false;
            // Uses the set-specific deep comparison, matching AddDeepHashExpressSet in DeepHash;
            // the other fields use the plain form.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, this.HasPropertySets, thisAddOns, other.Database, other.HasPropertySets, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.RepresentationMaps, thisAddOns, (IfcDataStorage)other.Database, other.RepresentationMaps, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.ElementType, thisAddOns, (IfcDataStorage)other.Database, other.ElementType, itemAddOns))
                return false;
            // The enum holds no reference, so it is compared with == rather than deeply.
            if (this.PredefinedType != other.PredefinedType) return false;


            // Each side's add-ons are looked up under its own id in its own map; a null map or a
            // missing key yields null.
            var myAddOns = thisAddOns != null && thisAddOns.TryGetValue(this.IfcId, out List<IfcId> theseAddOns) ? theseAddOns : null;
            var otherAddOns = itemAddOns != null && itemAddOns.TryGetValue(other.IfcId, out List<IfcId> theirAddOns) ? theirAddOns : null;
            return Database.DeepEqualsExpressSet(myAddOns, thisAddOns, other.Database, otherAddOns, itemAddOns, true);
        }
    }
}
