/*
 * Holds an inventory group record that adds an inventory type, a jurisdiction, a collection of
 * responsible-person ids, and references to an update date and to current and original values on
 * top of the group base. It follows the same lifecycle as the other generated records: a content
 * hash is computed before the base constructor runs, and the public constructor adds the object to
 * its database. Spawn here keys on the global id and throws on a duplicate rather than reusing
 * matching content. The content hash and SameContent leave out the global id and owner history,
 * which only SameData checks. ResponsiblePersons is hashed and compared as an EXPRESS set, while
 * the other attributes use plain equality or single-reference deep comparison.
 */
using Obtevia;
using System.Collections.ObjectModel;
using System.Linq;

namespace NotIfc.Ifc2x3
{
    public sealed class IfcInventory : IfcGroup
    {
        /// <summary>
        /// Enum attribute; hashing adds its Data state byte and, when set, its value byte.
        /// </summary>
        public readonly Entry<IfcInventoryTypeEnum> InventoryType;
        /// <summary>
        /// A select-typed reference, parsed with the database-aware select parser and written with
        /// the select writer.
        /// </summary>
        public readonly Entry<IfcId> Jurisdiction;
        /// <summary>
        /// Collection of ids whose hashing and comparison go through the EXPRESS set helpers rather
        /// than plain equality; null ids inside it are skipped when references are listed.
        /// </summary>
        public readonly Entry<ReadOnlyCollection<IfcId>> ResponsiblePersons;
        public readonly Entry<IfcId> LastUpdateDate;
        public readonly Entry<IfcId> CurrentValue;
        public readonly Entry<IfcId> OriginalValue;

        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcInventory;
        } // ClassId()

        /// <summary>
        /// The content hash covers name through original value but leaves out the global id and
        /// owner history, so two inventories differing only in those get the same hash;
        /// AddToDatabase runs after all fields are assigned.
        /// </summary>
        public IfcInventory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcInventoryTypeEnum> inventoryType_6, Entry<IfcId> jurisdiction_7, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8, Entry<IfcId> lastUpdateDate_9, Entry<IfcId> currentValue_10, Entry<IfcId> originalValue_11)
            : this(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, inventoryType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11, ComputeContentHash(name_3, description_4, objectType_5, inventoryType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11))
        {
            AddToDatabase();
        }


        /// <summary>
        /// Passes the shared group attributes and the hash to the base and stores the six
        /// inventory-specific attributes; it does not add the object to the database.
        /// </summary>
        private IfcInventory(IfcDatabase database, IfcId id, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcInventoryTypeEnum> inventoryType_6, Entry<IfcId> jurisdiction_7, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8, Entry<IfcId> lastUpdateDate_9, Entry<IfcId> currentValue_10, Entry<IfcId> originalValue_11, uint contentHash)
           : base(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, contentHash)
        {
            InventoryType = inventoryType_6;
            Jurisdiction = jurisdiction_7;
            ResponsiblePersons = responsiblePersons_8;
            LastUpdateDate = lastUpdateDate_9;
            CurrentValue = currentValue_10;
            OriginalValue = originalValue_11;
        }

        /// <summary>
        /// Unlike content-keyed Spawn methods, this one does not look for an equal object: a global
        /// id already known to the database is an error, and otherwise a new object is created with
        /// id one past the current maximum and added by the public constructor.
        /// </summary>
        public static IfcInventory Spawn(IfcDatabase db, QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcInventoryTypeEnum> inventoryType_6, Entry<IfcId> jurisdiction_7, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8, Entry<IfcId> lastUpdateDate_9, Entry<IfcId> currentValue_10, Entry<IfcId> originalValue_11)
        {

            // The lookup returns a nullable id, so HasValue means some object in the database
            // already uses this global id.
            if (db.GetIfcIdForGuid(globalId_1).HasValue)
                throw new System.Exception("IfcInventory.Spawn : database already contains guid " + globalId_1.IfcGuid);
            return new IfcInventory(db, new IfcId(db.MaxIfcId() + 1), globalId_1, ownerHistory_2, name_3, description_4, objectType_5, inventoryType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11);
        }

        /// <summary>
        /// The global id arrives already parsed as globalId_1, so reading begins at index 1 for the
        /// owner history; each index is one less than the attribute's numeric suffix. A missing
        /// field is read as "$", a failed field logs an error, becomes a Null entry and clears
        /// success, and the object is always built and added.
        /// </summary>
        public static (bool, IfcBase) TryInventoryFromIfcString(IfcDatabase database, IfcId id, QGuid globalId_1, System.Collections.Generic.List<string> data)
        {
            bool success = true;

            string px = 1 < data.Count ? data[1] : "$";
            Entry<IfcId> ownerHistory_2;
            if (!ImportIO.TryFromIfcString(px, out ownerHistory_2))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + px);
                ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            px = 2 < data.Count ? data[2] : "$";
            Entry<IfcId> name_3;
            if (!ImportIO.TryFromIfcString(px, out name_3))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + px);
                name_3 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            px = 3 < data.Count ? data[3] : "$";
            Entry<IfcId> description_4;
            if (!ImportIO.TryFromIfcString(px, out description_4))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + px);
                description_4 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            px = 4 < data.Count ? data[4] : "$";
            Entry<IfcId> objectType_5;
            if (!ImportIO.TryFromIfcString(px, out objectType_5))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + px);
                objectType_5 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            px = 5 < data.Count ? data[5] : "$";
            Entry<IfcInventoryTypeEnum> inventoryType_6;
            if (!ImportIO.TryFromIfcString(px, out inventoryType_6))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<Ifc2x3.IfcInventoryTypeEnum> from " + px);
                inventoryType_6 = new Entry<IfcInventoryTypeEnum>(DataEntry.Null, IfcInventoryTypeEnum.NULL);
            }

            px = 6 < data.Count ? data[6] : "$";
            Entry<IfcId> jurisdiction_7;
            // Jurisdiction is the one field parsed with the select parser, which also needs the
            // database.
            if (!ImportIO.TrySelectFromIfcString(px, database, out jurisdiction_7))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<SELECT (IfcId)> from " + px);
                jurisdiction_7 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            px = 7 < data.Count ? data[7] : "$";
            Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8;
            if (!ImportIO.TryFromIfcString(px, out responsiblePersons_8))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + px);
                // The fallback is the shared empty id collection, so the Null entry does not carry
                // a null collection.
                responsiblePersons_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection);
            }

            px = 8 < data.Count ? data[8] : "$";
            Entry<IfcId> lastUpdateDate_9;
            if (!ImportIO.TryFromIfcString(px, out lastUpdateDate_9))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + px);
                lastUpdateDate_9 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            px = 9 < data.Count ? data[9] : "$";
            Entry<IfcId> currentValue_10;
            if (!ImportIO.TryFromIfcString(px, out currentValue_10))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + px);
                currentValue_10 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }

            px = 10 < data.Count ? data[10] : "$";
            Entry<IfcId> originalValue_11;
            if (!ImportIO.TryFromIfcString(px, out originalValue_11))
            {
                success = false;
                Obtevia.Messages.Handle(Messages.Type.Error, "IfcInventory " + id.ToIfcString() + " : Cannot parse Entry<IfcId> from " + px);
                originalValue_11 = new Entry<IfcId>(DataEntry.Null, NotIfc.IfcId.Null);
            }


            return (success, new IfcInventory(database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, inventoryType_6, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11));
        }

        public override string ToString()
        {
            // Name, description, object type and jurisdiction go through the select writer with
            // the database, and the global id through the ImportIO writer; the rest use their own
            // ToIfcString, in attribute order.
            return IfcId.ToIfcString() + "= IFCINVENTORY("
                + global::ImportIO.ToIfcString(GlobalId) + ","
                + OwnerHistory.ToIfcString() + ","
                + Name.SelectToIfcString(Database) + ","
                + Description.SelectToIfcString(Database) + ","
                + ObjectType.SelectToIfcString(Database) + ","
                + InventoryType.ToIfcString() + ","
                + Jurisdiction.SelectToIfcString(Database) + ","
                + ResponsiblePersons.ToIfcString() + ","
                + LastUpdateDate.ToIfcString() + ","
                + CurrentValue.ToIfcString() + ","
                + OriginalValue.ToIfcString() + ");";
        }

        /// <summary>
        /// Yields the base class's ids, then jurisdiction, the non-null person ids, last update
        /// date, current value and original value, each only when its entry holds a value.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (var x in base.ReferencedIfcIds())
                yield return x;

            if (Jurisdiction.Data == DataEntry.Value)
            {
                var id = Jurisdiction.Value;
                if (!id.IsNull)
                    yield return Jurisdiction.Value;
            }

            // Also guards against a null collection even when the entry is marked as holding a
            // value.
            if (ResponsiblePersons.Data == DataEntry.Value && ResponsiblePersons.Value != null)
                foreach (var x in ResponsiblePersons.Value.Where(id => !id.IsNull))
                    yield return x;

            if (LastUpdateDate.Data == DataEntry.Value)
            {
                var id = LastUpdateDate.Value;
                if (!id.IsNull)
                    yield return LastUpdateDate.Value;
            }

            if (CurrentValue.Data == DataEntry.Value)
            {
                var id = CurrentValue.Value;
                if (!id.IsNull)
                    yield return CurrentValue.Value;
            }

            if (OriginalValue.Data == DataEntry.Value)
            {
                var id = OriginalValue.Value;
                if (!id.IsNull)
                    yield return OriginalValue.Value;
            }

        } // ReferencedIfcIds()

        /// <summary>
        /// Every id-bearing attribute, owner history included, is mapped through map, while the
        /// global id and inventory type are copied unchanged, so the copy in the other database
        /// keeps the same global id.
        /// </summary>
        public override void AddCopyTo(System.Collections.Generic.Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = IfcId.IfcIdCopy(map);
            var ownerHistory_2 = OwnerHistory.IfcIdCopy(map);
            var name_3 = Name.IfcIdCopy(map);
            var description_4 = Description.IfcIdCopy(map);
            var objectType_5 = ObjectType.IfcIdCopy(map);
            var jurisdiction_7 = Jurisdiction.IfcIdCopy(map);
            var responsiblePersons_8 = ResponsiblePersons.IfcIdCopy(map);
            var lastUpdateDate_9 = LastUpdateDate.IfcIdCopy(map);
            var currentValue_10 = CurrentValue.IfcIdCopy(map);
            var originalValue_11 = OriginalValue.IfcIdCopy(map);
            _ = new IfcInventory(other, id, GlobalId, ownerHistory_2, name_3, description_4, objectType_5, InventoryType, jurisdiction_7, responsiblePersons_8, lastUpdateDate_9, currentValue_10, originalValue_11);
        }

        /// <summary>
        /// Checks global id and owner history first and then the content attributes through
        /// SameContent.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item == null) return false;
            var o = item as IfcInventory;
            if (o == null) return false;

            return GlobalId == o.GlobalId
            && OwnerHistory == o.OwnerHistory
            && SameContent(o);
        } // SameData()

        public override bool SameContent(IIfcBase item)
        {
            if (item == null) return false;
            var o = item as IfcInventory;
            if (o == null) return false;

            // ResponsiblePersons goes through the EXPRESS set comparison while every other
            // attribute uses ==.
            return
            Name == o.Name
            && Description == o.Description
            && ObjectType == o.ObjectType
            && InventoryType == o.InventoryType
            && Jurisdiction == o.Jurisdiction
            && ResponsiblePersons.ContentEqualsExpressSet(o.ResponsiblePersons)
            && LastUpdateDate == o.LastUpdateDate
            && CurrentValue == o.CurrentValue
            && OriginalValue == o.OriginalValue;
        } // SameContent()
        /// <summary>
        /// Hashes the content attributes in declaration order, without global id or owner history;
        /// this matches the fields SameContent checks.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcInventoryTypeEnum> inventoryType_6, Entry<IfcId> jurisdiction_7, Entry<ReadOnlyCollection<IfcId>> responsiblePersons_8, Entry<IfcId> lastUpdateDate_9, Entry<IfcId> currentValue_10, Entry<IfcId> originalValue_11)
        {
            Crc32 tmpHash = new Crc32();
            tmpHash.Add(name_3);
            tmpHash.Add(description_4);
            tmpHash.Add(objectType_5);
            tmpHash.Add((byte)inventoryType_6.Data);
            if (inventoryType_6.Data == DataEntry.Value)
                tmpHash.Add((byte)inventoryType_6.Value);
            tmpHash.Add(jurisdiction_7);
            // The collection is hashed with the EXPRESS set helper, in line with the set
            // comparison in SameContent.
            tmpHash.AddExpressSet(responsiblePersons_8);
            tmpHash.Add(lastUpdateDate_9);
            tmpHash.Add(currentValue_10);
            tmpHash.Add(originalValue_11);

            return tmpHash.Inverse;
        } // ComputeContentHash()


        /// <summary>
        /// An inventory is not an add-on to any other object.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IfcId> AddOnTo()
        {
            return System.Linq.Enumerable.Empty<IfcId>();
        } // AddOnTo()


        /// <summary>
        /// Every reference is hashed by what it resolves to in the database, the person collection
        /// through the set variant, and the add-on list stored under this object's id is folded in
        /// last; global id and owner history are left out, as in the content hash.
        /// </summary>
        public override uint DeepHash(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> addOns, bool callAsAddOn)
        {
            Crc32 tmpHash = new Crc32();

            ImportDeepComparison.AddDeepHash(tmpHash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(tmpHash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(tmpHash, Database, ObjectType, addOns);
            tmpHash.Add((byte)InventoryType.Data);
            if (InventoryType.Data == DataEntry.Value)
                tmpHash.Add((byte)InventoryType.Value);
            ImportDeepComparison.AddDeepHash(tmpHash, Database, Jurisdiction, addOns);
            ImportDeepComparison.AddDeepHashExpressSet(tmpHash, Database, ResponsiblePersons, addOns);
            ImportDeepComparison.AddDeepHash(tmpHash, Database, LastUpdateDate, addOns);
            ImportDeepComparison.AddDeepHash(tmpHash, Database, CurrentValue, addOns);
            ImportDeepComparison.AddDeepHash(tmpHash, Database, OriginalValue, addOns);
            // A null dictionary or no entry for this id gives a null list for the set hash.
            var tmpAddOns = addOns != null && addOns.TryGetValue(IfcId, out var tmpAddOnRef) ? tmpAddOnRef : null;
            tmpHash.Add(SharedDeepComparison.DeepHashExpressSet(Database, tmpAddOns, addOns, true));

            return tmpHash.Inverse;
        } // DeepHash()

        /// <summary>
        /// Mirrors DeepHash field by field and returns false at the first mismatch; each side
        /// resolves its references in its own database with its own add-on dictionary, and the
        /// add-on lists of both objects are compared last.
        /// </summary>
        public override bool DeepEquals(System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> thisAddOns, IIfcBase item, System.Collections.Generic.Dictionary<IfcId, System.Collections.Generic.List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            if (item == null) return false;
            var o = item as IfcInventory;
            if (o == null) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, o.Database, o.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, o.Database, o.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, o.Database, o.ObjectType, itemAddOns)) return false;
            if (!(InventoryType == o.InventoryType)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Jurisdiction, thisAddOns, o.Database, o.Jurisdiction, itemAddOns)) return false;
            // The person collections are compared as sets through the deep set comparison.
            if (!ImportDeepComparison.DeepEqualsExpressSet(Database, ResponsiblePersons, thisAddOns, o.Database, o.ResponsiblePersons, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, LastUpdateDate, thisAddOns, o.Database, o.LastUpdateDate, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, CurrentValue, thisAddOns, o.Database, o.CurrentValue, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, OriginalValue, thisAddOns, o.Database, o.OriginalValue, itemAddOns)) return false;
            var tmpAddOns = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out var tmpAddOnRef) ? tmpAddOnRef : null;
            var otmpAddOns = itemAddOns != null && itemAddOns.TryGetValue(o.IfcId, out var otmpAddOnRef) ? otmpAddOnRef : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, tmpAddOns, thisAddOns, o.Database, otmpAddOns, itemAddOns, true);
        } // DeepEquals()

    } // IfcInventory
} // NotIfc.Ifc2x3
