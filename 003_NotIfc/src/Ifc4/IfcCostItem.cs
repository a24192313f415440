/*
 * Represents one cost item entity in an IFC4 model held by an IfcDatabase, adding a predefined
 * type and two optional id sets (cost values and cost quantities) to the fields inherited from
 * IfcControl. Instances come from three paths: Spawn for new items, TryCostItemFromIfcString for
 * parsed STEP records, and AddCopyTo or SpawnDeepCopyTo for copies into another database. Each
 * path ends in a constructor that computes a CRC32 content hash over every attribute except
 * GlobalId and OwnerHistory. ToString writes the record back as a STEP line. SameData,
 * SameContent, DeepHash and DeepEquals compare items shallowly by stored ids or deeply by
 * following references through the database, and the deep copy relies on the deep pair to reuse
 * matching items in the target.
 */
using Obtevia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ImportIO = NotIfc.ImportIO;
using SharedDeepComparison = NotIfc.SharedDeepComparison;
using SharedExtensions = NotIfc.SharedExtensions;

namespace NotIfc.Ifc4
{
    /**
	 * Construction management resource that describe the unit cost of resources and quantities of resources.
	 *
	 * The IfcCostItem specifies cost information either representing design or production cost estimate, or actual cost. The IfcCostItem is applied to a particular project cost specification, so that cost amount and quantities can be valued. IfcCostItem can be used to represent both a cost schedule, in which cost items are held within the cost schedule via the IfcRelAssignsToControl relationship, and for costs that are nested within other cost items, via the IfcRelNests relationship.
	 *
	 * Cost item 'type' should be used to provide a classification of use for the cost item, and can draw upon any industry recognized standard for system types in order to represent the location within a cost structure, such as MasterFormat, NRM1, etc. IfcCostItem puts no limitation on which standard is being used.
	 */

    public sealed class IfcCostItem : IfcControl
    {
        public override IfcClassId ClassId()
        {
            return IfcClassId.IfcCostItem;
        }

        public readonly Entry<IfcCostItemTypeEnum> PredefinedType; // 	: OPTIONAL IfcCostItemTypeEnum; The predefined type that identifies a predefined type from which this cost item type is derived.
        public readonly Entry<ReadOnlyCollection<IfcId>> CostValues; // : OPTIONAL SET [1:?] OF IfcCostValue; Included if the price of resulted by calculation.
        public readonly Entry<ReadOnlyCollection<IfcId>> CostQuantities; // : OPTIONAL SET [1:?] OF IfcPhysicalQuantity; Included if the quantities of the cost used by calculation.

        /// <summary>
        /// Yields the inherited references first, then the ids in each set. A set contributes only
        /// when its entry holds a value and the collection is non-null, and null ids inside it are
        /// skipped, so an unset or empty attribute yields nothing.
        /// </summary>
        public override IEnumerable<IfcId> ReferencedIfcIds()
        {
            foreach (IfcId id in base.ReferencedIfcIds()) yield return id;
            if (CostValues.Data == DataEntry.Value && CostValues.Value != null)
                foreach (IfcId id in CostValues.Value.Where(id => !id.IsNull))
                    yield return id;
            if (CostQuantities.Data == DataEntry.Value && CostQuantities.Value != null)
                foreach (IfcId id in CostQuantities.Value.Where(id => !id.IsNull))
                    yield return id;
        }

        /// <summary>
        /// Public constructor: derives the content hash from the content attributes and then
        /// registers the new object in the given database. Every caller of this overload therefore
        /// gets an object that is already stored.
        /// </summary>
        public IfcCostItem(IfcDatabase database, IfcId id,
    Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcCostItemTypeEnum> predefinedType_7, Entry<ReadOnlyCollection<IfcId>> costValues_8, Entry<ReadOnlyCollection<IfcId>> costQuantities_9)
    : this(database, id,
    globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, costValues_8, costQuantities_9,
    ComputeContentHash(name_3, description_4, objectType_5, identification_6, predefinedType_7, costValues_8, costQuantities_9))
        {
            AddToDatabase();
        }

        /// <summary>
        /// Stores the attributes but does not register the object. SpawnDeepCopyTo uses this
        /// overload twice: once with a null database to build a lookup probe that is never stored,
        /// and once for a real copy that it adds itself.
        /// </summary>
        private IfcCostItem(IfcDatabase database, IfcId id,
    Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcCostItemTypeEnum> predefinedType_7, Entry<ReadOnlyCollection<IfcId>> costValues_8, Entry<ReadOnlyCollection<IfcId>> costQuantities_9,
    uint contentHash)
    : base(database, id,
    globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, contentHash)
        {
            PredefinedType = predefinedType_7;
            CostValues = costValues_8;
            CostQuantities = costQuantities_9;
        }

        /// <summary>
        /// Creates a new item with the next free id. For example, if MaxIfcId returns 41, the item
        /// gets id 42. Throws if the guid is already used in the database, so the caller must
        /// supply a fresh guid.
        /// </summary>
        public static IfcCostItem Spawn(IfcDatabase db,
    Obtevia.QGuid globalId_1, Entry<IfcId> ownerHistory_2, Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcCostItemTypeEnum> predefinedType_7, Entry<ReadOnlyCollection<IfcId>> costValues_8, Entry<ReadOnlyCollection<IfcId>> costQuantities_9             )
        {
            if (db.GetIfcIdForGuid(globalId_1) != null) { throw new Exception("IfcCostItem.Spawn : database already contains guid " + globalId_1.IfcGuid); }
            return new IfcCostItem(db, new IfcId(db.MaxIfcId() + 1),
    globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, costValues_8, costQuantities_9
             );
        }

        /// <summary>
        /// Builds an item from the attribute strings of one STEP record. Positions 1 to 8 of data
        /// map to OwnerHistory through CostQuantities, while the guid at position 0 is passed in
        /// already parsed. A missing position is read as "$". A value that fails to parse is logged
        /// as an error, clears success and is replaced by a Null entry. The item is still
        /// constructed and, through the public constructor, added to the database, so the flag is
        /// the only sign of a bad record.
        /// </summary>
        public static (bool, IfcBase) TryCostItemFromIfcString(IfcDatabase database, IfcId id, Obtevia.QGuid globalId_1, List<string> data)
        {
            string item;
            bool success = true;

            item = 1 < data.Count ? data[1] : "$"; //1: Entry<IfcId> OwnerHistory, Entry<IfcId> optional;
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> ownerHistory_2)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); ownerHistory_2 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            item = 2 < data.Count ? data[2] : "$"; //2: Entry<IfcId> Name, Entry<IfcId> optional;
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> name_3)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); name_3 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            item = 3 < data.Count ? data[3] : "$"; //3: Entry<IfcId> Description, Entry<IfcId> optional;
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> description_4)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); description_4 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            item = 4 < data.Count ? data[4] : "$"; //4: Entry<IfcId> ObjectType, Entry<IfcId> optional;
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> objectType_5)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); objectType_5 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            item = 5 < data.Count ? data[5] : "$"; //5: Entry<IfcId> Identification, Entry<IfcId> optional;
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcId> identification_6)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<IfcId> from " + item); identification_6 = new Entry<IfcId>(DataEntry.Null, IfcId.Null); }
            item = 6 < data.Count ? data[6] : "$"; //6: Entry<IfcCostItemTypeEnum> PredefinedType, Entry<IfcCostItemTypeEnum> optional;
            if (!ImportIO.TryFromIfcString(item, out Entry<IfcCostItemTypeEnum> predefinedType_7)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<Ifc4.IfcCostItemTypeEnum> from " + item); predefinedType_7 = new Entry<IfcCostItemTypeEnum>(DataEntry.Null, IfcCostItemTypeEnum.NULL); }
            item = 7 < data.Count ? data[7] : "$"; //7: Entry<SET> CostValues, Entry<SET> optional;
            if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> costValues_8)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item); costValues_8 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }
            item = 8 < data.Count ? data[8] : "$"; //8: Entry<SET> CostQuantities, Entry<SET> optional;
            if (!ImportIO.TryFromIfcString(item, out Entry<ReadOnlyCollection<IfcId>> costQuantities_9)) { success = false; Obtevia.Messages.Handle(Obtevia.Messages.Type.Error, "IfcCostItem " + ImportIO.ToIfcString(id) + " : Cannot parse Entry<ReadOnlyCollection<IfcId>> from " + item); costQuantities_9 = new Entry<ReadOnlyCollection<IfcId>>(DataEntry.Null, ImportIO.EmptyIfcIdCollection); }

            // Uses the public constructor, so the item is hashed and registered even when some
            // attributes were replaced by Null entries.
            return (success, new IfcCostItem(
    database, id, globalId_1, ownerHistory_2, name_3, description_4, objectType_5, identification_6, predefinedType_7, costValues_8, costQuantities_9
            ));
        }

        /// <summary>
        /// Produces the STEP line "#id= IFCCOSTITEM(...);" in attribute order. Name, Description,
        /// ObjectType and Identification are written through SelectToIfcString with the database,
        /// while the plain references, the enum and the sets use ToIfcString.
        /// </summary>
        public override string ToString()
        {
            return ImportIO.ToIfcString(IfcId) + "= IFCCOSTITEM(" + global::ImportIO.ToIfcString(GlobalId) + "," + ImportIO.ToIfcString(OwnerHistory) + "," + ImportIO.SelectToIfcString(Name, Database) + "," + ImportIO.SelectToIfcString(Description, Database) + "," + ImportIO.SelectToIfcString(ObjectType, Database) + "," + ImportIO.SelectToIfcString(Identification, Database) + "," + ImportIO.ToIfcString(PredefinedType) + "," + ImportIO.ToIfcString(CostValues) + "," + ImportIO.ToIfcString(CostQuantities) + ");"
            ;
        }
        /// <summary>
        /// Copies the item into another database, translating its own id and every referenced id
        /// through map. The map must already hold entries for these ids. GlobalId and
        /// PredefinedType are copied unchanged because they contain no ids. The public constructor
        /// both creates and registers the copy in other.
        /// </summary>
        public override void AddCopyTo(Dictionary<IfcId, IfcId> map, IfcDatabase other)
        {
            IfcId id = SharedExtensions.IfcIdCopy(IfcId, map);
            Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdCopy(OwnerHistory, map);
            Entry<IfcId> name_3 = ImportExtensions.IfcIdCopy(Name, map);
            Entry<IfcId> description_4 = ImportExtensions.IfcIdCopy(Description, map);
            Entry<IfcId> objectType_5 = ImportExtensions.IfcIdCopy(ObjectType, map);
            Entry<IfcId> identification_6 = ImportExtensions.IfcIdCopy(Identification, map);
            Entry<ReadOnlyCollection<IfcId>> costValues_8 = ImportExtensions.IfcIdCopy(CostValues, map);
            Entry<ReadOnlyCollection<IfcId>> costQuantities_9 = ImportExtensions.IfcIdCopy(CostQuantities, map);
            new IfcCostItem(other, id,
    GlobalId, ownerHistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType, costValues_8, costQuantities_9
            );
        }

        /// <summary>
        /// Does nothing if this item is already in map. Otherwise it first copies every referenced
        /// entity into the target, so the remapped ids exist there before this item is compared or
        /// created. It then reuses an equal target item if one exists, or creates a new one.
        /// </summary>
        public override void SpawnDeepCopyTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns)
        {
            if (!map.ContainsKey(IfcId))
            {
                Entry<IfcId> ownerHistory_2 = ImportExtensions.IfcIdSpawn(OwnerHistory, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> name_3 = ImportExtensions.IfcIdSpawn(Name, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> description_4 = ImportExtensions.IfcIdSpawn(Description, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> objectType_5 = ImportExtensions.IfcIdSpawn(ObjectType, Database, thisAddOns, target, targetAddOns, map);
                Entry<IfcId> identification_6 = ImportExtensions.IfcIdSpawn(Identification, Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> costValues_8 = ImportExtensions.IfcIdSpawn(CostValues, Database, thisAddOns, target, targetAddOns, map);
                Entry<ReadOnlyCollection<IfcId>> costQuantities_9 = ImportExtensions.IfcIdSpawn(CostQuantities, Database, thisAddOns, target, targetAddOns, map);

                // A guid that is already taken in the target is replaced by a newly generated one,
                // so the copy never collides with an existing object.
                Obtevia.QGuid newguid = target.GetIfcIdForGuid(GlobalId) != null ? target.SpawnGuid() : GlobalId;

                // The hash is computed from the remapped target ids, not the source ids, so it can
                // match items already stored in the target.
                uint cheque = ComputeContentHash(name_3, description_4, objectType_5, identification_6, PredefinedType, costValues_8, costQuantities_9);

                // The probe has a null database and a null id. It only carries the content and
                // hash that ExistingIfcId uses to find candidate items with the same content.
                var candidates = target.ExistingIfcId(new IfcCostItem(null, IfcId.Null,
    newguid, ownerHistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType, costValues_8, costQuantities_9, cheque
                ));

                if (candidates != null)
                {
                    // Candidates are tried in ascending id order, so the same existing item is
                    // chosen on every run when several match. The first item that passes the deep
                    // comparison is recorded in map, and no new item is created.
                    foreach (IfcId cand in candidates.OrderBy(x => x.Id))
                    {
                        IfcCostItem other = (IfcCostItem)target.GetObject(cand);
                        if (DeepEquals(thisAddOns, other, targetAddOns, false))
                        {
                            map.Add(IfcId, cand);
                            return;
                        }
                    }
                }
                // No equal item exists, so a new one is created with the next free target id and
                // the hash computed above. This constructor does not register the item, which is
                // why AddToDatabase follows.
                IfcCostItem item = new IfcCostItem(
    target, new IfcId(target.MaxIfcId() + 1),
    newguid, ownerHistory_2, name_3, description_4, objectType_5, identification_6, PredefinedType, costValues_8, costQuantities_9, cheque
                );
                item.AddToDatabase();
                // The mapping is recorded before the add-ons are processed, so a nested call that
                // reaches this item again finds it in map and does not copy it twice.
                map.Add(IfcId, item.IfcId);

                // Each add-on attached to this item in the source is copied onto the new item,
                // using its target id as the hook. Ids that do not resolve to an object are
                // skipped.
                if (thisAddOns.TryGetValue(IfcId, out List<IfcId> actives) && actives != null)
                    foreach (IfcBase add in actives.Select(id => Database.GetObject(id)).Where(x => x != null))
                        add.SpawnAddOnTo(map, thisAddOns, target, targetAddOns, item.IfcId);
            }
        }

        public override void SpawnAddOnTo(Dictionary<IfcId, IfcId> map, Dictionary<IfcId, List<IfcId>> thisAddOns, IfcDatabase target, Dictionary<IfcId, List<IfcId>> targetAddOns, IfcId hookId)
        {
        }

        /// <summary>
        /// Shallow identity check: requires the same GlobalId and OwnerHistory id, then defers to
        /// SameContent. Referenced entities are compared by id only, not followed.
        /// </summary>
        public override bool SameData(IIfcBase item)
        {
            if (item is IfcCostItem nitem)
                if (GlobalId == nitem.GlobalId)
                    if (OwnerHistory == nitem.OwnerHistory)
                        return SameContent(nitem);
            return false;
        }

        /// <summary>
        /// Compares the content attributes that feed the content hash. The two sets are compared
        /// with ContentEquals instead of ==, while the single ids and the enum are compared
        /// directly.
        /// </summary>
        public override bool SameContent(IIfcBase item)
        {
            if (item is IfcCostItem nitem)
                if (Name == nitem.Name)
                    if (Description == nitem.Description)
                        if (ObjectType == nitem.ObjectType)
                            if (Identification == nitem.Identification)
                                if (PredefinedType == nitem.PredefinedType)
                                    if (ImportExtensions.ContentEquals(CostValues, nitem.CostValues))
                                        if (ImportExtensions.ContentEquals(CostQuantities, nitem.CostQuantities))
                                            return true;
            return false;
        }

        /// <summary>
        /// Feeds a CRC32 with each attribute in declaration order. For the enum, the entry state
        /// byte is always added but the value byte only when the state is Value. This keeps Null
        /// and unset entries distinct and ignores any value stored in a non-value entry. The result
        /// is hash.Inverse.
        /// </summary>
        private static uint ComputeContentHash(Entry<IfcId> name_3, Entry<IfcId> description_4, Entry<IfcId> objectType_5, Entry<IfcId> identification_6, Entry<IfcCostItemTypeEnum> predefinedType_7, Entry<ReadOnlyCollection<IfcId>> costValues_8, Entry<ReadOnlyCollection<IfcId>> costQuantities_9)
        {
            Crc32 hash = new Crc32();
            ImportIO.Add(hash, name_3);
            ImportIO.Add(hash, description_4);
            ImportIO.Add(hash, objectType_5);
            ImportIO.Add(hash, identification_6);
            hash.Add((byte)predefinedType_7.Data);
            if (predefinedType_7.Data == DataEntry.Value) hash.Add((byte)predefinedType_7.Value);
            ImportExtensions.Add(hash, costValues_8);
            ImportExtensions.Add(hash, costQuantities_9);
            return hash.Inverse;
        }

        // Tools which need to be accessed from other classes
        /**
		 * Should be overwritten to return all IfcIds this element should be an addition to.
		 *
		 * \returns An empty list
		 */
        public override IEnumerable<IfcId> AddOnTo()
        {
            return Enumerable.Empty<IfcId>();
        }


        /**
		 * Computes a hash over the data of the entity and the data it refers to.
		 *
		 * \param callAsAddOn should be false. Only used in internal calls
		 * \returns the hash of the entity
		 */
        public override uint DeepHash(Dictionary<IfcId, List<IfcId>> addOns, bool callAsAddOn)
        {
            // Hashes the content attributes by following their references through the database, so
            // items that point to equal data in different databases hash alike. GlobalId and
            // OwnerHistory are left out, matching DeepEquals.
            Obtevia.Crc32 hash = new Obtevia.Crc32();

            ImportDeepComparison.AddDeepHash(hash, Database, Name, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Description, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, ObjectType, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, Identification, addOns);
            hash.Add((byte)PredefinedType.Data);
            if (PredefinedType.Data == DataEntry.Value) hash.Add((byte)PredefinedType.Value);
            ImportDeepComparison.AddDeepHash(hash, Database, CostValues, addOns);
            ImportDeepComparison.AddDeepHash(hash, Database, CostQuantities, addOns);

            // The add-ons hosted by this item, found by its id, are hashed as one set. If no
            // add-on map is given or the item has no entry, null is passed instead.
            List<IfcId> hostedAddOns = addOns != null && addOns.TryGetValue(IfcId, out hostedAddOns) ? hostedAddOns : null;
            hash.Add(SharedDeepComparison.DeepHashExpressSet(Database, hostedAddOns, addOns, true));

            return hash.Inverse;
        }

        /**
		 * Compares the data of the entity and the data it refers to with another item.
		 *
		 * \param item : the item to test itself versus
		 * \param thisAddOns : the addons of the current item
		 * \param itemAddOns : the addons of the item tested against
		 * \param callAsAddOn : true if the method is called recursively
		 * \returns true if both items hold deeply equal data
		 */
        public override bool DeepEquals(Dictionary<IfcId, List<IfcId>> thisAddOns, IIfcBase item, Dictionary<IfcId, List<IfcId>> itemAddOns, bool callAsAddOn)
        {
            // Mirrors DeepHash: the same attributes in the same order, each resolved through its
            // own database. Because GlobalId and OwnerHistory are not compared, two items that
            // differ only in those fields are deep-equal.
            if (item == null) return false;
            if (!(item is IfcCostItem obj)) return false;

            if (!ImportDeepComparison.DeepEquals(Database, Name, thisAddOns, obj.Database, obj.Name, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Description, thisAddOns, obj.Database, obj.Description, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, ObjectType, thisAddOns, obj.Database, obj.ObjectType, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, Identification, thisAddOns, obj.Database, obj.Identification, itemAddOns)) return false;
            // PredefinedType holds no reference, so its entries are compared directly instead of
            // through the database.
            if (PredefinedType != obj.PredefinedType) return false;
            if (!ImportDeepComparison.DeepEquals(Database, CostValues, thisAddOns, obj.Database, obj.CostValues, itemAddOns)) return false;
            if (!ImportDeepComparison.DeepEquals(Database, CostQuantities, thisAddOns, obj.Database, obj.CostQuantities, itemAddOns)) return false;

            // Each side looks up its hosted add-ons in its own map by its own id. A missing map or
            // entry becomes null before the two add-on sets are compared.
            List<IfcId> hostedThis = thisAddOns != null && thisAddOns.TryGetValue(IfcId, out hostedThis) ? hostedThis : null;
            List<IfcId> hostedItem = itemAddOns != null && itemAddOns.TryGetValue(obj.IfcId, out hostedItem) ? hostedItem : null;
            return SharedDeepComparison.DeepEqualsExpressSet(Database, hostedThis, thisAddOns, obj.Database, hostedItem, itemAddOns, true);
        }

    }
}
