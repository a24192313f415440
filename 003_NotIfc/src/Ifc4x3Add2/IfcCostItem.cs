/*
 * Holds one IFCCOSTITEM record in an IfcDatabase: the IfcControl attributes plus a type enum and
 * two lists of referenced entity ids. Spawn, TryCostItemFromIfcString and AddCopyTo all create
 * items through the public constructor. That constructor hashes the content attributes, lets the
 * private constructor fill the fields, and then registers the object through AddToDatabase.
 * ToString writes the record back as text. SameContent and SameData compare attributes without
 * following references, while DeepHash and DeepEquals follow references through the database and
 * include each item's add-on list.
 */
namespace NotIfc.Ifc4x3Add2
{
    using Obtevia;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;

    public sealed class IfcCostItem : IfcControl
    {

        // INSTANCE ATTRIBUTES
        public readonly Entry<IfcCostItemTypeEnum> PredefinedType;
        /// <summary>
        /// Each non-null entry is a reference: ReferencedIfcIds yields it and AddCopyTo remaps it,
        /// but only while Data is Value.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> CostValues;
        /// <summary>
        /// Handled like CostValues throughout, including element-wise comparison through
        /// ContentEquals in SameContent.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> CostQuantities;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCostItem;
        }

        /// <summary>
        /// Every creation path in this class passes through here, so building an IfcCostItem also
        /// adds it to database, after the hash and all fields are in place.
        /// </summary>
        public IfcCostItem(IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcCostItemTypeEnum> predefinedType_7,
            Entry<ReadOnlyCollection<IfcId>> costValues_8,
            Entry<ReadOnlyCollection<IfcId>> costQuantities_9)
            : this(database,
                id,
                 globalId_1,
                 ownerHistory_2,
                 name_3,
                 description_4,
                 objectType_5,
                 identification_6,
                 predefinedType_7,
                 costValues_8,
                 costQuantities_9,
                 ComputeContentHash(name_3,
                   description_4,
                   objectType_5,
                   identification_6,
                   predefinedType_7,
                   costValues_8,
                   costQuantities_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Takes the hash as an argument because ComputeContentHash runs in the constructor
        /// initializer, before any field is set, and the base constructor needs the value up front.
        /// </summary>
        private IfcCostItem(IfcDatabase database,
            IfcId id,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcCostItemTypeEnum> predefinedType_7,
            Entry<ReadOnlyCollection<IfcId>> costValues_8,
            Entry<ReadOnlyCollection<IfcId>> costQuantities_9,
            uint contentHash)
            : base(database,
                id,
                 globalId_1,
                 ownerHistory_2,
                 name_3,
                 description_4,
                 objectType_5,
                 identification_6,
                 contentHash)
        {
            PredefinedType = predefinedType_7;
            CostValues = costValues_8;
            CostQuantities = costQuantities_9;
        }

        /// <summary>
        /// A GUID that db already maps to an id makes this throw instead of adding a second entity
        /// with it. Otherwise the id is one above the current maximum: if MaxIfcId returns 41, the
        /// item gets 42.
        /// </summary>
        public static IfcCostItem Spawn(IfcDatabase db,
            QGuid globalId_1,
            Entry<IfcId> ownerHistory_2,
            Entry<IfcId> name_3,
            Entry<IfcId> description_4,
            Entry<IfcId> objectType_5,
            Entry<IfcId> identification_6,
            Entry<IfcCostItemTypeEnum> predefinedType_7,
            Entry<ReadOnlyCollection<IfcId>> costValues_8,
            Entry<ReadOnlyCollection<IfcId>> costQuantities_9)
        {
            if (db.GetIfcIdForGuid(globalId_1).HasValue) throw new Exception("IfcCostItem.Spawn : database already contains guid " + globalId_1.IfcGuid);

            return new IfcCostItem(db,
                new IfcId(1 + db.MaxIfcId()),
                 globalId_1,
                 ownerHistory_2,
                 name_3,
                 description_4,
                 objectType_5,
                 identification_6,
                 predefinedType_7,
                 costValues_8,
                 costQuantities_9);
        }

        /// <summary>
        /// Index 0 of data is not read here; the GUID comes in already parsed as globalId_1. A bad
        /// field does not stop parsing: it is logged, replaced by a Null entry, and clears good, so
        /// one pass reports every error in the record.
        /// </summary>
        public static (bool, IfcBase) TryCostItemFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, List<string> data)
        {
            string d;
            var good = true;

            // Positions past the end of data read as "$", the STEP unset marker, so a record of
            // only 7 items takes CostValues and CostQuantities from "$" rather than indexing out
            // of range.
            d = 1 < data.Count ? data[1] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> ownerHistory_2))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 2 < data.Count ? data[2] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> name_3))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 3 < data.Count ? data[3] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> description_4))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 4 < data.Count ? data[4] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> objectType_5))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 5 < data.Count ? data[5] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcId> identification_6))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + d);
                identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null);
            }

            d = 6 < data.Count ? data[6] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<IfcCostItemTypeEnum> predefinedType_7))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4x3Add2.IfcCostItemTypeEnum> from " + d);
                // With DataEntry.Null here, ComputeContentHash writes only the Data byte for this
                // attribute and ignores the NULL enum member.
                predefinedType_7 = new Entry<IfcCostItemTypeEnum>(DataEntry.Null, IfcCostItemTypeEnum.NULL);
            }

            d = 7 < data.Count ? data[7] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> costValues_8))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
                // With Data set to Null, ReferencedIfcIds skips this list whatever it holds.
                costValues_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            d = 8 < data.Count ? data[8] : "$";
            if (!ImportIO.TryFromIfcString(d, out Entry<ReadOnlyCollection<IfcId>> costQuantities_9))
            {
                good = false;
                Messages.Handle(Messages.Type.Error,
                  "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + d);
                costQuantities_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            // The object is returned even when good is false, and because this calls the public
            // constructor it is already in database, fallbacks included.
            return (good, new IfcCostItem(
                database,
                id,
                 globalId_1,
                 ownerHistory_2,
                 name_3,
                 description_4,
                 objectType_5,
                 identification_6,
                 predefinedType_7,
                 costValues_8,
                 costQuantities_9));
        }

        /// <summary>
        /// Attributes come out in the order the parser reads them. The four attributes passed with
        /// Database go through SelectToIfcString, while OwnerHistory, the enum and both lists use
        /// ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(this.IfcId) + "= IFCCOSTITEM(" + global::ImportIO.ToIfcString(GlobalId) + "," +
               ImportIO.ToIfcString(OwnerHistory) + "," +
               ImportIO.SelectToIfcString(Name, Database) + "," +
               ImportIO.SelectToIfcString(Description, Database) + "," +
               ImportIO.SelectToIfcString(ObjectType, Database) + "," +
               ImportIO.SelectToIfcString(Identification, Database) + "," +
               ImportIO.ToIfcString(PredefinedType) + "," +
               ImportIO.ToIfcString(CostValues) + "," +
               ImportIO.ToIfcString(CostQuantities) + ");";
        }

        /// <summary>
        /// Lazily yields the base class ids first, then the non-null ids of each list whose Data is
        /// Value. PredefinedType holds no reference and is never visited, and an id that appears
        /// twice is yielded twice.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var item in base.ReferencedIfcIds()) yield return item;

            if (this.CostValues.Data == DataEntry.Value && this.CostValues.Value != null)
                foreach (var item in CostValues.Value.Where(id => false == id.IsNull))
                    yield return item;

            if (this.CostQuantities.Data == DataEntry.Value && this.CostQuantities.Value != null)
                foreach (var item in CostQuantities.Value.Where(id => false == id.IsNull))
                    yield return item;
        }

        /// <summary>
        /// Rebuilds this item in other, with its own id and every referenced id translated through
        /// map. GlobalId and PredefinedType pass over unchanged since they are not IfcIds. The new
        /// object is not kept because its constructor has already registered it in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            var id_ = SharedExtensions.IfcIdCopy(this.IfcId, map);
            var ownerhistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            var name_3 = ImportExtensions.IfcIdCopy(Name, map);
            var description_4 = ImportExtensions.IfcIdCopy(Description, map);
            var objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            var identification_6 = ImportExtensions.IfcIdCopy(Identification, map);
            var costValues_8 = ImportExtensions.IfcIdCopy(CostValues, map);
            var costQuantities_9 = ImportExtensions.IfcIdCopy(CostQuantities, map);
            new IfcCostItem(
                other, id_, GlobalId, ownerhistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType, costValues_8, costQuantities_9);
        }

        public override bool SameData(IIfcBase item)
        {
            // Adds GlobalId and OwnerHistory to the SameContent test, so two items that differ
            // only in GUID share content but not data.
            return item is null ? false : (item is IfcCostItem comp ? (GlobalId == comp.GlobalId && OwnerHistory == comp.OwnerHistory && SameContent(comp)) : false);
        }

        public override bool SameContent(IIfcBase item)
        {
            // References are compared by Entry equality without following them into the database,
            // and the lists element by element. A null item or another type gives false.
            return item is null ? false : (item is IfcCostItem comp ? (Name == comp.Name && Description == comp.Description && ObjectType == comp.ObjectType && Identification == comp.Identification && PredefinedType == comp.PredefinedType && CostValues.ContentEquals(comp.CostValues) && CostQuantities.ContentEquals(comp.CostQuantities)) : false);
        }

        /// <summary>
        /// Covers the attributes SameContent compares, leaving out GlobalId and OwnerHistory, in a
        /// fixed order that shapes the resulting value.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3,
          Entry<IfcId> description_4,
          Entry<IfcId> objectType_5,
          Entry<IfcId> identification_6,
          Entry<IfcCostItemTypeEnum> predefinedType_7,
          Entry<ReadOnlyCollection<IfcId>> costValues_8,
          Entry<ReadOnlyCollection<IfcId>> costQuantities_9)
        {
            var crc32 = new Crc32();
            ImportIO.Add(crc32, name_3);
            ImportIO.Add(crc32, description_4);
            ImportIO.Add(crc32, objectType_5);
            ImportIO.Add(crc32, identification_6);
            // The Data tag goes in before the value, so an unset entry and a set one carrying the
            // same enum member still feed different bytes.
            crc32.Add((byte)predefinedType_7.Data);
            if (predefinedType_7.Data == DataEntry.Value) crc32.Add((byte)predefinedType_7.Value);
            crc32.Add(costValues_8);
            crc32.Add(costQuantities_9);
            return crc32.Inverse;
        }

        /// <summary>
        /// Returns an empty sequence: this item names no entity it is an add-on to.
        /// </summary>
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }

        /// <summary>
        /// Unlike ComputeContentHash, this follows each reference into Database, so referenced
        /// content counts rather than raw ids. It then mixes in the hash of this item's own add-on
        /// list from addOns, which is null when the dictionary is null or lacks this id.
        /// </summary>
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            var crc32 = new Crc32();
            ImportDeepComparison.AddDeepHash(crc32, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, Identification, addOns);
            crc32.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) crc32.Add((byte)PredefinedType.Value);
            ImportDeepComparison.AddDeepHash(crc32, Database, CostValues, addOns);
            ImportDeepComparison.AddDeepHash(crc32, Database, CostQuantities, addOns);
            var thisAddOns = addOns?.TryGetValue(this.IfcId, out var thisFound) == true ? thisFound : null;
            crc32.Add(SharedDeepComparison.DeepHashExpressSet(Database, thisAddOns, addOns, true));
            return crc32.Inverse;
        }

        /// <summary>
        /// Checks attributes in the order DeepHash feeds them and stops at the first mismatch. Each
        /// side resolves references in its own database, so the two items may sit in different
        /// IfcDatabase instances. PredefinedType is compared directly as a plain value.
        /// </summary>
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item is null) return false;
            if (!(item is IfcCostItem comp)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, comp.Database, comp.Name, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, comp.Database, comp.Description, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, comp.Database, comp.ObjectType, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, comp.Database, comp.Identification, itemAddOns))
                return false;
            if (PredefinedType != comp.PredefinedType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, CostValues, thisAddOns, comp.Database, comp.CostValues, itemAddOns))
                return false;
            if (!ImportDeepComparison.DeepEquals(Database, CostQuantities, thisAddOns, comp.Database, comp.CostQuantities, itemAddOns))
                return false;
            // Each side's add-on list is found by its own id in its own dictionary, and a missing
            // dictionary or key leaves null for that side.
            var thisAddOns_ = thisAddOns?.TryGetValue(this.IfcId, out var thisFound) == true ? thisFound : null;
            var compAddon_ = itemAddOns?.TryGetValue(comp.IfcId, out var compFound) == true ? compFound : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, thisAddOns_, thisAddOns, comp.Database, compAddon_, itemAddOns, true);
        }
    }
}
