/*
 * Represents one heat-exchanger occurrence held in an IfcDatabase. It can be parsed from file
 * fields, spawned under a fresh id or copied into another database, and each path goes through the
 * public constructor, which registers it. A content hash over every attribute except the global id
 * and owner history is fixed at construction, and SameContent compares that same set. ToString
 * writes the item back as one STEP-style line. DeepHash and DeepEquals follow referenced entities
 * and the add-ons keyed by this item's id, visiting the fields in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obtevia;

namespace NotIfc.Ifc4x3Add2
{
    public sealed class IfcHeatExchanger : IfcEnergyConversionDevice
    {
        /// <summary>
        /// Either a Null entry or a value of the enum; a field that fails to parse becomes a Null
        /// entry carrying IfcHeatExchangerTypeEnum.NULL.
        /// </summary>
        public readonly Entry<IfcHeatExchangerTypeEnum> PredefinedType;
        public override IfcClassId ClassId() => IfcClassId.IfcHeatExchanger;
        /// <summary>
        /// The hash is computed before the private constructor runs, and AddToDatabase is called
        /// only after it returns, so the item is registered with PredefinedType assigned and its
        /// hash final.
        /// </summary>
        public IfcHeatExchanger(
            IfcDatabase database,
            IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHeatExchangerTypeEnum> predefinedType_9)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9, ComputeContentHash(name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes the precomputed hash and does not register the item; only the public constructor
        /// does that.
        /// </summary>
        private IfcHeatExchanger(
            IfcDatabase database,
            IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHeatExchangerTypeEnum> predefinedType_9, uint contentHash)
            : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, contentHash)
        {
            PredefinedType = predefinedType_9;
        }

        /// <summary>
        /// Creates and registers a new heat exchanger under the next free id, and refuses a global
        /// id the database already holds.
        /// </summary>
        public static IfcHeatExchanger Spawn(
            IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHeatExchangerTypeEnum> predefinedType_9)
        {
            // A repeated guid throws rather than returning the existing item, so callers that may
            // repeat a guid should check GetIfcIdForGuid first.
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcHeatExchanger.Spawn : database already contains guid " + globalId_1.IfcGuid);
            // The new id is one above the current maximum: a database whose highest id is 41 gives
            // this item 42.
            return new IfcHeatExchanger(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9);
        }

        /// <summary>
        /// Reads the attribute strings by position, from data[1] for OwnerHistory to data[8] for
        /// PredefinedType; the global id arrives already parsed. A field that fails to parse logs a
        /// warning, clears ok and falls back to a Null entry. The item is therefore always built
        /// and registered, and the flag only reports whether every field was read.
        /// </summary>
        public static (bool, IfcBase) TryHeatExchangerFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            bool ok = true;
            string value;

            // An index past the end of data is replaced by "$". With only 5 strings, positions 5
            // to 8 get "$" instead of throwing.
            value = 1 < data.Count ? data[1] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> ownerHistory_2))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 2 < data.Count ? data[2] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> name_3))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 3 < data.Count ? data[3] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> description_4))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 4 < data.Count ? data[4] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> objectType_5))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 5 < data.Count ? data[5] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> objectPlacement_6))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                objectPlacement_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 6 < data.Count ? data[6] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> representation_7))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                representation_7 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 7 < data.Count ? data[7] : "$";
            if (!value.TryFromIfcString(out Entry<IfcId> tag_8))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + value);
                tag_8 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }
            value = 8 < data.Count ? data[8] : "$";
            if (!value.TryFromIfcString(out Entry<IfcHeatExchangerTypeEnum> predefinedType_9))
            {
                ok = false;
                Messages.Handle(Messages.Type.Warning, "IfcHeatExchanger " + id.ToIfcString() + " : Cannot parse Entry<Ifc4x3Add2.IfcHeatExchangerTypeEnum> from " + value);
                predefinedType_9 = new Entry<IfcHeatExchangerTypeEnum>(DataEntry.Null, IfcHeatExchangerTypeEnum.NULL);
            }
            // A false flag still comes with a constructed, registered item.
            return (ok, new IfcHeatExchanger(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, predefinedType_9));
        }

        /// <summary>
        /// Writes the id, the keyword and the nine attributes in the order the parser reads them.
        /// Name, Description, ObjectType and Tag go through SelectToIfcString with the database;
        /// the others use plain ToIfcString.
        /// </summary>
        public override string ToString() => this.IfcId.ToIfcString() + "= IFCHEATEXCHANGER("
              + GlobalId.ToIfcString() + ","
              + OwnerHistory.ToIfcString() + ","
              + Name.SelectToIfcString(Database) + ","
              + Description.SelectToIfcString(Database) + ","
              + ObjectType.SelectToIfcString(Database) + ","
              + ObjectPlacement.ToIfcString() + ","
              + Representation.ToIfcString() + ","
              + Tag.SelectToIfcString(Database) + ","
              + PredefinedType.ToIfcString() + ");";

        /// <summary>
        /// PredefinedType holds no entity id, so the referenced ids are exactly the base class's.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds() => base.ReferencedIfcIds();

        /// <summary>
        /// Translates this item's own id and every referenced id through map, while the guid and
        /// the enum are carried over unchanged.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var ifcId = this.IfcId.IfcIdCopy(map);
            var ownerHistory_2 = this.OwnerHistory.IfcIdCopy(map);
            var name_3 = this.Name.IfcIdCopy(map);
            var description_4 = this.Description.IfcIdCopy(map);
            var objectType_5 = this.ObjectType.IfcIdCopy(map);
            var objectPlacement_6 = this.ObjectPlacement.IfcIdCopy(map);
            var representation_7 = this.Representation.IfcIdCopy(map);
            var tag_8 = this.Tag.IfcIdCopy(map);
            // The public constructor registers the copy in other, so the returned reference is not
            // needed.
            _ = new IfcHeatExchanger(other, ifcId, this.GlobalId, ownerHistory_2, name_3, description_4, objectType_5, objectPlacement_6, representation_7, tag_8, this.PredefinedType);
        }

        /// <summary>
        /// Stricter than SameContent: the global id and owner history must also match.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            return item is IfcHeatExchanger other && this.GlobalId == other.GlobalId && this.OwnerHistory == other.OwnerHistory &&
                SameContent(other);
        }

        /// <summary>
        /// Compares exactly the attributes that ComputeContentHash folds in; keep both lists in
        /// step when adding a field.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            return item is IfcHeatExchanger other &&
                this.Name == other.Name &&
                this.Description == other.Description &&
                this.ObjectType == other.ObjectType &&
                this.ObjectPlacement == other.ObjectPlacement &&
                this.Representation == other.Representation &&
                this.Tag == other.Tag &&
                this.PredefinedType == other.PredefinedType;
        }

        /// <summary>
        /// Feeds each attribute into a CRC-32 in declaration order, then the enum, and returns the
        /// checksum's Inverse value.
        /// </summary>
        static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> objectPlacement_6, Entry<IfcId> representation_7, Entry<IfcId> tag_8, Entry<IfcHeatExchangerTypeEnum> predefinedType_9)
        {
            var crc32 = new Obtevia.Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, objectPlacement_6);
            ImportIO.Add(crc32, representation_7);
            ImportIO.Add(crc32, tag_8);
            // The entry-kind byte always goes in, but the enum byte only for a value entry, so two
            // Null entries hash alike whatever enum value they hold.
            crc32.Add((byte)predefinedType_9.Data);
            if (predefinedType_9.Data == DataEntry.Value) crc32.Add((byte)predefinedType_9.Value);
            return crc32.Inverse;
        }

        public override IEnumerable<IfcId> AddOnTo() => Enumerable.Empty<IfcId>();

        /// <summary>
        /// Hashes the structure reachable from this item rather than its raw ids: each referenced
        /// attribute is resolved through the database with the add-on map, then the enum is added,
        /// then the add-ons listed under this item's id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Obtevia.Crc32();
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.ObjectPlacement, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.Representation, addOns);
            ImportDeepComparison.AddDeepHash(crc32, (IfcDataStorage)Database, this.Tag, addOns);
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
            if (item == null || !(item is IfcHeatExchanger other))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Name, thisAddOns, (IfcDataStorage)other.Database, other.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Description, thisAddOns, (IfcDataStorage)other.Database, other.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.ObjectType, thisAddOns, (IfcDataStorage)other.Database, other.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.ObjectPlacement, thisAddOns, (IfcDataStorage)other.Database, other.ObjectPlacement, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Representation, thisAddOns, (IfcDataStorage)other.Database, other.Representation, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals((IfcDataStorage)Database, this.Tag, thisAddOns, (IfcDataStorage)other.Database, other.Tag, itemAddOns))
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
